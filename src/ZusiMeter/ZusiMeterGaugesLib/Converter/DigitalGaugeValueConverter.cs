/*
 * Formats a gauge value as text from three inputs: the value, the number of decimals, and the
 * scale divisor.
 */
using System;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

public class DigitalGaugeValueConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (values.Length != 3 ||
			values[0] is not double value || double.IsNaN(value) ||
			values[1] is not uint numDecimals ||
			values[2] is not double scale)
		{
			// A wrong count or type, or a NaN value, gives an empty display instead of throwing.
			return string.Empty;
		}

		double scaledValue = value / scale;

		if (numDecimals == 0)
		{
			// Math.Round rounds halves to even by default, so 2.5 shows "2".
			return ((int)Math.Round(scaledValue)).ToString();
		}
		else
		{
			// The N format uses the current culture with group separators, e.g. 1234.5 with scale
			// 1000 and 2 decimals shows "1.23".
			return scaledValue.ToString(string.Format("N{0}", numDecimals));
		}
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
