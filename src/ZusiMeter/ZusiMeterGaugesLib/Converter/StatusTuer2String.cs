namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

using System;
using System.Windows.Data;

/// <summary>
/// A door side's status byte as text; unknown values show their number.
/// </summary>
[ValueConversion(typeof(byte), typeof(string))]
public class StatusTuer2String : IValueConverter
{
    private static readonly string[] _texts = { "zu", "öffnend", "offen", "Fahrgastwechsel abgeschlossen", "schließend", "gestört", "blockiert" };

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        int status = System.Convert.ToInt32(value);
        return status >= 0 && status < _texts.Length ? _texts[status] : status.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
