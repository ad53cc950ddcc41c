/*
 * Rounds a float distance to a display integer: negatives become 0, values up to 4000 round to
 * whole units, and larger ones snap to steps of 200.
 */
using System;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(float), typeof(int))]
    public class RunningDataDistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is float f)
            {
                if (f < 0)
                {
                    return 0;
                }
                else if (f > 4000)
                {
                    int i = (int)(f - 4000);
                    // The excess is truncated, then rounded to a multiple of 200, with remainders
                    // above 100 going up: 4150.7 gives 150, then 249 / 200 = 1, so the result is
                    // 4200.
                    return (((i + 99) / 200) * 200) + 4000;
                }
                else
                {
                    // Math.Round rounds halves to even here, so 2.5 becomes 2 and 3.5 becomes 4.
                    return (int)Math.Round(f, 0);
                }
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
