/*
 * Maps a background mode to a visibility for the editor UI. Any BackgroundMode other than Text
 * gives Visible, while Text or a value that is not a BackgroundMode (null included) gives
 * Collapsed. Conversion works one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Common;

namespace ZusiMeter.ZusiMeterGaugesLib.Editors
{
    [ValueConversion(typeof(BackgroundMode), typeof(Visibility))]
    public class BackgroundMode2VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is BackgroundMode mode
                && mode != BackgroundMode.Text ? Visibility.Visible : Visibility.Collapsed;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
