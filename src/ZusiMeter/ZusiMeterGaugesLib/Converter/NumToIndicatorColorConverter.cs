/*
 * Picks the indicator background brush for a numeric state in WPF bindings by looking up an int or
 * uint in a three-entry table.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(object), typeof(Brush))]
    public class NumToIndicatorColorConverter : IValueConverter
    {
        private static readonly Brush?[] _brushes =
        {
            null,   // N = 0: schwarzer Hintergrund gewünscht => null ergibt "Schwarz"
            Brushes.OrangeRed,          // R = 1: rot
            Brushes.MediumSeaGreen,     // G = 2: grün
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is rejected before the type checks, with its own message.
            if (value == null)
            {
                throw new NotSupportedException("NumToIndicatorColorConverter: Nullable is not supported.");
            }

            // A boxed enum such as IndicatorType matches neither pattern and ends in
            // NotSupportedException.
            if (value is int i)
            {
                // Indexes directly, so 2 gives MediumSeaGreen, while negatives or values above 2
                // throw IndexOutOfRangeException.
                return _brushes[i];
            }
            else if (value is uint u)
            {
                return _brushes[u];
            }
            else
            {
                throw new NotSupportedException($"NumToIndicatorColorConverter: {value.GetType()} is not supported (yet).");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
