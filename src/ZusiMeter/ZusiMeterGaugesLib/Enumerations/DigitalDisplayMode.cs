namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// How a digital display formats its value.
/// </summary>
public enum DigitalDisplayMode
{
    Normal,
    Decimal,
    Integer
}
