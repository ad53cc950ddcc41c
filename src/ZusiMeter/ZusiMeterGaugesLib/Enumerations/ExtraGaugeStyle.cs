namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Each value other than Default names a style key Styles.&lt;value&gt;StyleKey.
/// </summary>
public enum ExtraGaugeStyle
{
    Default,
    ControlLampText,
    DigitalTextGauge
}
