/*
 * Casts StatusSifaHupe to uint and back for WPF bindings with no lookup; ConvertBack needs an
 * exact boxed uint, or it throws InvalidCastException.
 */
using System;
using System.Windows.Data;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(StatusSifaHupe), typeof(uint))]
    public class StatusSifaHupe2Uint : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (uint)(StatusSifaHupe)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (StatusSifaHupe)(uint)value;
        }
    }
}
