/*
 * Scales a size by a factor from the converter parameter, e.g. to derive a corner radius.
 */
using Sovoma;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(double), typeof(double))]
public class CornerRadiusConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (!(value is double))
			return 0d;

		// The factor can be a double or a string parsed with en-US rules, e.g. "0.25" applied to
		// 40 gives 10. A string that does not parse leaves the factor 0, so the result is 0.
		double param = (parameter is double p) ? p : 0d;
		if (parameter is string text && !string.IsNullOrEmpty(text))
			double.TryParse(text, NumberStyles.Float, Cultures.EnUS, out param);

		return (((double)value) * param);
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
