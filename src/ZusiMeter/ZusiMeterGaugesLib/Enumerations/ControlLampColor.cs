namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Order of the brush table in ControlLampColor2BrushConverter.
/// </summary>
public enum ControlLampColor
{
    Red,
    Yellow,
    Green,
    Blue,
    White
}
