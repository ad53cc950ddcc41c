/*
 * Converts IndicatorType values to unsigned integers and back for WPF bindings using only casts,
 * with no lookup table.
 */
using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(IndicatorType), typeof(uint))]
    public class Indicator2UIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (uint)(IndicatorType)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs an exact boxed uint, so a boxed int throws InvalidCastException.
            return (IndicatorType)(uint)value;
        }
    }
}
