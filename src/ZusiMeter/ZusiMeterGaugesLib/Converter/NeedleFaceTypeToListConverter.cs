namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// The display names of all needle faces in enum order ("einfach", "VDO", "Deuta"), for a list
/// whose selected index is bound through NeedleFaceTypeToIntConverter.
/// </summary>
public class NeedleFaceTypeToListConverter : IValueConverter
{
    private static readonly object _names = new NeedleFaceTypeConverter().ConvertFrom(null, null, typeof(NeedleFaceType));

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => _names;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
