/*
 * Exposes a solid brush as its colour and wraps a colour in a new solid brush; other brushes give
 * Transparent, and a non-colour value gives null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(SolidColorBrush), typeof(Color))]
public class Brush2ColorConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return (value as SolidColorBrush)?.Color ?? Colors.Transparent;
	}

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return (value is Color c) ? new SolidColorBrush(c) : null;
	}
}
