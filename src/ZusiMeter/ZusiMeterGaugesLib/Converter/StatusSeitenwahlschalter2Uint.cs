/*
 * Translates a StatusSeitenwahlschalter to a uint and back for WPF bindings through two matching
 * switches: Right is 1, Both is 2, Left is 3 and everything else is 0. Zero and unknown numbers
 * return as Closed, so Closed survives a round trip.
 */
using System;
using System.Windows.Data;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(StatusSeitenwahlschalter), typeof(uint))]
    public class StatusSeitenwahlschalter2Uint : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            uint number = 0;
            var state = (StatusSeitenwahlschalter)value;
            switch (state)
            {
                case StatusSeitenwahlschalter.Left:
                    number = 3;
                    break;
                case StatusSeitenwahlschalter.Right:
                    number = 1;
                    break;
                case StatusSeitenwahlschalter.Both:
                    number = 2;
                    break;
                // Closed and any other state share 0, so after ConvertBack they all read as
                // Closed.
                default:
                    number = 0;
                    break;
            }
            return number;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StatusSeitenwahlschalter state;
            // Unboxing needs an exact boxed uint, so a boxed int throws InvalidCastException.
            var number = (uint)value;
            switch (number)
            {
                case 1:
                    state = StatusSeitenwahlschalter.Right;
                    break;
                case 2:
                    state = StatusSeitenwahlschalter.Both;
                    break;
                case 3:
                    state = StatusSeitenwahlschalter.Left;
                    break;
                default:
                    state = StatusSeitenwahlschalter.Closed;
                    break;
            }
            return state;
        }
    }
}
