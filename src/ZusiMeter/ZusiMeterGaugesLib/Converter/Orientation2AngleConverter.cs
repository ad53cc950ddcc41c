namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows.Controls;
using System.Windows.Data;

/// <summary>
/// Turns a horizontally drawn part upright: Vertical gives -90°, Horizontal 0°.
/// </summary>
[ValueConversion(typeof(Orientation), typeof(double))]
public class Orientation2AngleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is Orientation.Vertical ? -90.0 : 0.0;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
