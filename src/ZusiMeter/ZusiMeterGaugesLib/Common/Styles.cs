using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// Keys of the extra gauge styles; each ExtraGaugeStyle value X other than Default has a key
    /// XStyleKey here, found by name when a layout element asks for style="X".
    /// </summary>
    public class Styles
    {
        public static ComponentResourceKey ControlLampTextStyleKey
        {
            get { return new ComponentResourceKey(typeof(Styles), "ControlLampTextStyle"); }
        }

        public static ComponentResourceKey DigitalTextGaugeStyleKey
        {
            get { return new ComponentResourceKey(typeof(Styles), "DigitalTextGaugeStyle"); }
        }
    }
}
