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
            string l = "";
            // A non-ETCSLevel value throws on unboxing. Undefined and unknown levels both get the
            // undefined icon, so a new level needs its own case.
            switch ((ETCSLevel)value)
            {
                case ETCSLevel.Undefined:
                    // The icon paths are relative, so the Icons folder must resolve from wherever
                    // the binding consumer loads images.
                    l = "Icons/Levelundefined.png";
                    break;

                case ETCSLevel.STM:
                    l = "Icons/LevelSTM.png";
                    break;

                case ETCSLevel.Level0:
                    l = "Icons/Level0.png";
                    break;

                case ETCSLevel.Level1:
                    l = "Icons/Level1.png";
                    break;

                case ETCSLevel.Level2:
                    l = "Icons/Level2.png";
                    break;

                case ETCSLevel.Level3:
                    l = "Icons/Level3.png";
                    break;

                default:
                    l = "Icons/Levelundefined.png";
                    break;
            }
            return l;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
