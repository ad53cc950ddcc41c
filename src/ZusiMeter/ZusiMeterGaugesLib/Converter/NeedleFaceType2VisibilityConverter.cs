namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Visible when the needle face is the one named by the parameter (e.g. "Simple").
/// </summary>
[ValueConversion(typeof(NeedleFaceType), typeof(Visibility))]
public class NeedleFaceType2VisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is NeedleFaceType t && t.ToString() == parameter as string ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
