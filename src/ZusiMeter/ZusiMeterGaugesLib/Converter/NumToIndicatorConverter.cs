/*
 * Turns an int or uint from a binding into an IndicatorType by casting, and rejects null and every
 * other type with NotSupportedException.
 */
using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(object), typeof(IndicatorType))]
    public class NumToIndicatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                throw new NotSupportedException("NumToIndicatorConverter: Nullable is not supported.");
            }

            if (value is int i)
            {
                // The cast accepts any number, so 7 yields an IndicatorType of 7 whether or not a
                // member has that value.
                return (IndicatorType)i;
            }
            else if (value is uint u)
            {
                return (IndicatorType)u;
            }
            else
            {
                throw new NotSupportedException($"NumToIndicatorConverter: {value.GetType()} is not supported (yet).");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, so only one-way bindings work.
            throw new NotImplementedException();
        }
    }
}
