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
            uint i = 0;
            var o = (StatusSeitenwahlschalter)value;
            // The numbers do not follow enum order: Right is 1, Both is 2, Left is 3, and every
            // other state, including Closed, is 0. ConvertBack must mirror this mapping.
            switch (o)
            {
                case StatusSeitenwahlschalter.Left:
                    i = 3;
                    break;
                case StatusSeitenwahlschalter.Right:
                    i = 1;
                    break;
                case StatusSeitenwahlschalter.Both:
                    i = 2;
                    break;
                default:
                    i = 0;
                    break;
            }
            return i;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StatusSeitenwahlschalter i;
            var o = (uint)value;
            // A non-uint value throws on unboxing. Any number other than 1 to 3 maps back to
            // Closed.
            switch (o)
            {
                case 1:
                    i = StatusSeitenwahlschalter.Right;
                    break;
                case 2:
                    i = StatusSeitenwahlschalter.Both;
                    break;
                case 3:
                    i = StatusSeitenwahlschalter.Left;
                    break;
                default:
                    i = StatusSeitenwahlschalter.Closed;
                    break;
            }
            return i;
        }
    }
}
