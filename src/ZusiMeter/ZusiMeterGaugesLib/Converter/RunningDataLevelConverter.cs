/*
 * Picks a relative icon path for the current ETCS level so a binding can show the level symbol;
 * Undefined and any unlisted level use the undefined-level icon.
 */
using System;
using System.Windows.Data;
using ZusiFahrpultLib.ATC;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(ETCSLevel), typeof(string))]
    public class RunningDataLevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string icon = "";
            // The value must be a boxed ETCSLevel; null throws when it is unboxed.
            switch ((ETCSLevel)value)
            {
                case ETCSLevel.Undefined:
                    icon = "Icons/Levelundefined.png";
                    break;

                case ETCSLevel.STM:
                    icon = "Icons/LevelSTM.png";
                    break;

                case ETCSLevel.Level0:
                    icon = "Icons/Level0.png";
                    break;

                case ETCSLevel.Level1:
                    icon = "Icons/Level1.png";
                    break;

                case ETCSLevel.Level2:
                    icon = "Icons/Level2.png";
                    break;

                case ETCSLevel.Level3:
                    icon = "Icons/Level3.png";
                    break;

                // Numbers without a named case still yield a path, so the result is never empty.
                default:
                    icon = "Icons/Levelundefined.png";
                    break;
            }
            return icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, so the binding must stay one-way.
            throw new NotImplementedException();
        }
    }
}
