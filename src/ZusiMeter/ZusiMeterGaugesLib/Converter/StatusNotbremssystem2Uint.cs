namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows.Data;

/// <summary>
/// The emergency brake system's status byte (0 NBÜ aus … 6 dauer-aktiviert) as uint, e.g. for
/// a multi-colour lamp's Value.
/// </summary>
[ValueConversion(typeof(byte), typeof(uint))]
public class StatusNotbremssystem2Uint : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => System.Convert.ToUInt32(value);

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => System.Convert.ToByte(value);
}
