/*
 * Formats three doubles, hours, minutes and seconds, as a clock text. Each part is truncated, not
 * rounded, so 9.7, 5 and 3.2 give "09:05:03".
 */
using System;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

public class DigitalChronometerValueConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Each value must be a boxed double, or the unboxing cast throws.
		int hrs = (int)(double)values[0];
		int mins = (int)(double)values[1];
		int secs = (int)(double)values[2];

		return string.Format("{0:D2}:{1:D2}:{2:D2}", hrs, mins, secs);
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
