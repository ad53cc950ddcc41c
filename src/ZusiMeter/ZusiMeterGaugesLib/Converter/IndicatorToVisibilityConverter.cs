namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Shows the indicator mark unless the indicator is switched off.
/// </summary>
[ValueConversion(typeof(IndicatorType), typeof(Visibility))]
public class IndicatorToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is IndicatorType t && t != IndicatorType.Off ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
