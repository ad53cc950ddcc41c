namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows.Data;
using System.Windows.Media;

/// <summary>
/// Parses path markup ("M0,0 L10,10 …") into a geometry; an empty string gives none.
/// </summary>
[ValueConversion(typeof(string), typeof(Geometry))]
public class String2GeometryConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is string s && s.Length > 0 ? Geometry.Parse(s) : null;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
