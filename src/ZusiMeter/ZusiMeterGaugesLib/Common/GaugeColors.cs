/*
 * Provides the resource keys for the gauge library's shared brushes and colors as static
 * properties. Each key pairs the GaugeColors type with a fixed string id. Every getter builds a
 * new ComponentResourceKey on each read. WPF compares these keys by type and id rather than by
 * reference, so a fresh instance still finds the dictionary entry declared with the same pair. The
 * class holds no state and needs no call order; callers read a property and pass the key to a
 * resource lookup. Changing an id string without changing the matching dictionary entry leaves
 * that lookup without a match.
 */
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// The class has no instance members. It only supplies the type half of every key below, so a
    /// dictionary entry must name GaugeColors itself, not another class, for these keys to match
    /// it.
    /// </summary>
    public class GaugeColors
    {
        #region public static ComponentResourceKey properties

        /// <summary>
        /// Returns a key with id "BurlwoodBrush". Two reads give distinct objects that compare
        /// equal under ComponentResourceKey equality, so callers may cache the key or fetch it
        /// again.
        /// </summary>
        public static ComponentResourceKey BurlwoodBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "BurlwoodBrush"); }
        }

        public static ComponentResourceKey TileBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "TileBrush"); }
        }

        public static ComponentResourceKey BorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "BorderBrush"); }
        }

        /// <summary>
        /// The three border layers each have their own id. MiddleBorderOn below is a separate id as
        /// well, so an on-state border needs its own dictionary entry.
        /// </summary>
        public static ComponentResourceKey InnerBorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "InnerBorderBrush"); }
        }

        public static ComponentResourceKey MiddleBorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "MiddleBorderBrush"); }
        }

        public static ComponentResourceKey MiddleBorderOnBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "MiddleBorderOnBrush"); }
        }

        /// <summary>
        /// The control-lamp keys start with an off/on background pair, followed by one key per lamp
        /// color: red, yellow, green, blue and white. Each id is the property name without the
        /// trailing "Key".
        /// </summary>
        public static ComponentResourceKey ControlLamp_BkgndOffBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_BkgndOffBrush"); }
        }

        public static ComponentResourceKey ControlLamp_BkgndOnBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_BkgndOnBrush"); }
        }

        public static ComponentResourceKey ControlLamp_RedBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_RedBrush"); }
        }

        public static ComponentResourceKey ControlLamp_YellowBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_YellowBrush"); }
        }

        public static ComponentResourceKey ControlLamp_GreenBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_GreenBrush"); }
        }

        public static ComponentResourceKey ControlLamp_BlueBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_BlueBrush"); }
        }
        public static ComponentResourceKey ControlLamp_WhiteBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "ControlLamp_WhiteBrush"); }
        }

        public static ComponentResourceKey DigitalDisplay_BackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "DigitalDisplay_BackgroundBrush"); }
        }

        public static ComponentResourceKey DigitalDisplay_BorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "DigitalDisplay_BorderBrush"); }
        }

        /// <summary>
        /// Only a night foreground id exists for the digital display; there is no day variant among
        /// these keys.
        /// </summary>
        public static ComponentResourceKey DigitalDisplay_ForegroundNightBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "DigitalDisplay_ForegroundNightBrush"); }
        }

        /// <summary>
        /// The DigitalGauge ids are separate from the DigitalDisplay ids above, so the two groups
        /// resolve to different entries even where their roles have similar names.
        /// </summary>
        public static ComponentResourceKey DigitalGauge_BackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "DigitalGauge_BackgroundBrush"); }
        }

        public static ComponentResourceKey DigitalGauge_ForegroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "DigitalGauge_ForegroundBrush"); }
        }

        /// <summary>
        /// Only red and yellow needle brushes have keys in this class.
        /// </summary>
        public static ComponentResourceKey Needle_RedBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Needle_RedBrush"); }
        }

        public static ComponentResourceKey Needle_YellowBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Needle_YellowBrush"); }
        }

        public static ComponentResourceKey IndicatorSwitch_BackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "IndicatorSwitch_BackgroundBrush"); }
        }

        public static ComponentResourceKey IndicatorSwitch_BorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "IndicatorSwitch_BorderBrush"); }
        }

        public static ComponentResourceKey IndicatorSwitch_ForegroundHintBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "IndicatorSwitch_ForegroundHintBrush"); }
        }

        /// <summary>
        /// The SlideSwitch ids drop the "Brush" suffix that the property names carry; for example,
        /// SlideSwitch_BackgroundBrushKey maps to id "SlideSwitch_Background". The dictionary entry
        /// must use the id string, not the property name.
        /// </summary>
        public static ComponentResourceKey SlideSwitch_BackgroundBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "SlideSwitch_Background"); }
        }

        public static ComponentResourceKey SlideSwitch_BackgroundHandleBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "SlideSwitch_BackgroundHandle"); }
        }

        public static ComponentResourceKey SlideSwitch_BorderBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "SlideSwitch_Border"); }
        }

        public static ComponentResourceKey SlideSwitch_ForegroundHintBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "SlideSwitch_ForegroundHint"); }
        }

        /// <summary>
        /// This id is "Knob_DefaultColor", a Color name among brush keys. The key carries no value
        /// type, so the dictionary entry alone decides what object is stored under it.
        /// </summary>
        public static ComponentResourceKey Knob_DefaultColorKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Knob_DefaultColor"); }
        }

        public static ComponentResourceKey Knob_DefaultBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Knob_DefaultBrush"); }
        }

        public static ComponentResourceKey Knob_LitOffBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Knob_LitOffBrush"); }
        }

        public static ComponentResourceKey Knob_LitOnBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Knob_LitOnBrush"); }
        }

        public static ComponentResourceKey Knob_HandleBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "Knob_HandleBrush"); }
        }

        /// <summary>
        /// The LED keys cover an off state plus four colors. Unlike the control lamps, there is no
        /// white LED key.
        /// </summary>
        public static ComponentResourceKey LED_ColorOffBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "LED_ColorOffBrush"); }
        }

        public static ComponentResourceKey LED_ColorRedBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "LED_ColorRedBrush"); }
        }

        public static ComponentResourceKey LED_ColorYellowBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "LED_ColorYellowBrush"); }
        }

        public static ComponentResourceKey LED_ColorGreenBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "LED_ColorGreenBrush"); }
        }

        public static ComponentResourceKey LED_ColorBlueBrushKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "LED_ColorBlueBrush"); }
        }

        /// <summary>
        /// The push-button ids have no "Brush" suffix. Each of the two colors, white and red, has
        /// three ids: base, Off and Pushed.
        /// </summary>
        public static ComponentResourceKey PushButton_BackgroundWhiteKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundWhite"); }
        }
        public static ComponentResourceKey PushButton_BackgroundWhiteOffKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundWhiteOff"); }
        }
        public static ComponentResourceKey PushButton_BackgroundWhitePushedKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundWhitePushed"); }
        }
        public static ComponentResourceKey PushButton_BackgroundRedKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundRed"); }
        }
        public static ComponentResourceKey PushButton_BackgroundRedOffKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundRedOff"); }
        }
        public static ComponentResourceKey PushButton_BackgroundRedPushedKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "PushButton_BackgroundRedPushed"); }
        }

        /// <summary>
        /// The volume-dial ids also lack the "Brush" suffix. The dial has an inner id and an
        /// outer-frame-on id. The button has four ids: On and Off, each with a Down variant. Marker
        /// and Ticks ids close the list.
        /// </summary>
        public static ComponentResourceKey VolumeDial_Dial_InnerKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Dial_Inner"); }
        }
        public static ComponentResourceKey VolumeDial_Dial_OuterFrameOnKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Dial_OuterFrameOn"); }
        }
        public static ComponentResourceKey VolumeDial_Button_OnKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Button_On"); }
        }
        public static ComponentResourceKey VolumeDial_Button_OnDownKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Button_OnDown"); }
        }
        public static ComponentResourceKey VolumeDial_Button_OffKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Button_Off"); }
        }
        public static ComponentResourceKey VolumeDial_Button_OffDownKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Button_OffDown"); }
        }
        public static ComponentResourceKey VolumeDial_MarkerKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Marker"); }
        }
        public static ComponentResourceKey VolumeDial_TicksKey
        {
            get { return new ComponentResourceKey(typeof(GaugeColors), "VolumeDial_Ticks"); }
        }

        #endregion //public static ComponentResourceKey properties
    }
}
