/*
 * Turns MeasuringUnit values into unit labels for WPF bindings and back, through one static table
 * whose position equals the enum's number. Convert indexes the table directly, while ConvertBack
 * scans it for a matching label. Both directions agree only while the table and the enum keep the
 * same order.
 */
using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(MeasuringUnit), typeof(string))]
    public class MeasuringUnit2String : IValueConverter
    {
        // entspricht Reihenfolge und Element in enum MeasuringUnit!
        private static readonly string[] _texts =
        {
            "",
            "© 2021 Jan Beispiel", //  1
            "bar", //  2
            "m/s", //  3
            "km/h", //  4
            "mph", //  5
            "V", //  6
            "kV", //  7
            "A", //  8
            "A x 100", //  9
            "kA", // 10
            "1/min", // 11
            "1/min x 100", // 12
            "1/min x 1000", // 13
            "N", // 14
            "N x 100", // 15
            "kN", // 16
            "kN x 10", // 17
            "m/s^2", // 18
            "rad/s^2", // 19
            "Nm", // 20
            "%", // 21
            "m", // 22
            "km", // 23
            "g", // 24
            "kg", // 25
            "t", // 26
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int id = (int)(MeasuringUnit)value;
            // Numbers outside 0 to 26 fall back to their digits, so a value of 30 displays as
            // "30".
            return (id >= 0 && id < _texts.Length) ? _texts[id] : id.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string? text = value as string;
            // Null, non-string or empty input skips the scan and yields None; otherwise the first
            // equal label wins, so "km/h" gives 4.
            if (!string.IsNullOrEmpty(text))
            {
                for (int i = 0; i < _texts.Length; i++)
                {
                    if (_texts[i] == text)
                        return (MeasuringUnit)i;
                }
            }
            return MeasuringUnit.None;
        }
    }
}
