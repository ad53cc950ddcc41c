/*
 * Supplies resource keys for gauge color themes as background and foreground brush pairs. Each key
 * combines the GaugeThemeColors type with a string id equal to the property name minus "Key".
 * There are 13 prefixes, and each appears exactly twice, once with Background and once with
 * Foreground, for 26 keys in all. Getters allocate a new ComponentResourceKey on every read.
 * Because WPF matches keys by type and id, every read still resolves to the same dictionary entry.
 */
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// These keys carry GaugeThemeColors as their type, so they never match an entry keyed by
    /// GaugeColors, even when the id strings look alike. The two classes form separate key spaces.
    /// </summary>
    public class GaugeThemeColors
    {
        #region public static ComponentResourceKey properties

        /// <summary>
        /// The first two pairs are named by color scheme, white on black and black on white. The
        /// later pairs are named after a gauge kind.
        /// </summary>
        public static ComponentResourceKey WhiteOnBlackBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "WhiteOnBlackBackgroundBrush"); }
        }

        public static ComponentResourceKey WhiteOnBlackForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "WhiteOnBlackForegroundBrush"); }
        }

        public static ComponentResourceKey BlackOnWhiteBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "BlackOnWhiteBackgroundBrush"); }
        }

        public static ComponentResourceKey BlackOnWhiteForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "BlackOnWhiteForegroundBrush"); }
        }

        public static ComponentResourceKey DigitalBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "DigitalBackgroundBrush"); }
        }

        public static ComponentResourceKey DigitalForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "DigitalForegroundBrush"); }
        }

        /// <summary>
        /// The id is matched as an exact, case-sensitive string, so an entry must spell
        /// "SteuerwagenBackgroundBrush" exactly as written here.
        /// </summary>
        public static ComponentResourceKey SteuerwagenBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "SteuerwagenBackgroundBrush"); }
        }

        public static ComponentResourceKey SteuerwagenForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "SteuerwagenForegroundBrush"); }
        }

        /// <summary>
        /// From here on, each pair is named after an instrument. A new instrument theme needs both
        /// a Background and a Foreground property, plus a matching dictionary entry for each.
        /// </summary>
        public static ComponentResourceKey TachometerBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "TachometerBackgroundBrush"); }
        }

        public static ComponentResourceKey TachometerForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "TachometerForegroundBrush"); }
        }

        public static ComponentResourceKey ManometerBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "ManometerBackgroundBrush"); }
        }

        public static ComponentResourceKey ManometerForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "ManometerForegroundBrush"); }
        }

        public static ComponentResourceKey DynamometerBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "DynamometerBackgroundBrush"); }
        }

        public static ComponentResourceKey DynamometerForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "DynamometerForegroundBrush"); }
        }

        public static ComponentResourceKey AmperemeterBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "AmperemeterBackgroundBrush"); }
        }

        public static ComponentResourceKey AmperemeterForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "AmperemeterForegroundBrush"); }
        }

        public static ComponentResourceKey VoltmeterBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "VoltmeterBackgroundBrush"); }
        }

        public static ComponentResourceKey VoltmeterForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "VoltmeterForegroundBrush"); }
        }

        public static ComponentResourceKey GyrometerBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "GyrometerBackgroundBrush"); }
        }

        public static ComponentResourceKey GyrometerForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "GyrometerForegroundBrush"); }
        }

        public static ComponentResourceKey TorquemeterBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "TorquemeterBackgroundBrush"); }
        }

        public static ComponentResourceKey TorquemeterForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "TorquemeterForegroundBrush"); }
        }

        public static ComponentResourceKey AccelerometerBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "AccelerometerBackgroundBrush"); }
        }

        public static ComponentResourceKey AccelerometerForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "AccelerometerForegroundBrush"); }
        }

        /// <summary>
        /// This is the last of the 13 Background/Foreground pairs.
        /// </summary>
        public static ComponentResourceKey FlowmeterBackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "FlowmeterBackgroundBrush"); }
        }

        public static ComponentResourceKey FlowmeterForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeThemeColors), "FlowmeterForegroundBrush"); }
        }

        #endregion //public static ComponentResourceKey properties
    }
}
