namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// What a tachometer's extra display shows.
/// </summary>
public enum TachometerExtraSource
{
    None,
    KilometerCounter,
    TrackMaxSpeed,
    AFBTargetSpeed
}
