namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Order as listed by NeedleFaceTypeConverter; NeedleFaceTypeToInt uses the number.
/// </summary>
public enum NeedleFaceType
{
    Simple,
    VDO,
    Deuta
}
