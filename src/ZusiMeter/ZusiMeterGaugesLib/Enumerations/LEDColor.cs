namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Colours of the LED_Color*Brush resources.
/// </summary>
public enum LEDColor
{
    Off,
    Red,
    Yellow,
    Green,
    Blue
}
