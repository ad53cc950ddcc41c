using System.Windows;
using System.Windows.Media;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// A background as mode plus colour or file name, used to initialise a LayoutBackground.
    /// </summary>
    public class BackgroundSetting
    {
        private static readonly SolidColorBrush _defaultTextBackground = CreateTextBackground();

        public BackgroundSetting(BackgroundMode mode, Color? color = null, string filename = null)
        {
            BackgroundMode = mode;
            Color = color;
            Filename = filename;
        }

        public BackgroundMode BackgroundMode { get; set; }

        public Color? Color { get; set; }

        public string Filename { get; set; }

        /// <summary>
        /// The wood texture of the dial layouts from the resources; plain burlywood while they are
        /// not loaded.
        /// </summary>
        public static Brush BurlwoodBackground =>
            Application.Current?.TryFindResource(GaugeColors.BurlwoodBrushKey) as Brush ?? Brushes.BurlyWood;

        /// <summary>
        /// Background of text layouts without a colour of their own.
        /// </summary>
        public static Brush DefaultTextBackground => _defaultTextBackground;

        private static SolidColorBrush CreateTextBackground()
        {
            var brush = new SolidColorBrush(Colors.Black);
            brush.Freeze();
            return brush;
        }
    }
}
