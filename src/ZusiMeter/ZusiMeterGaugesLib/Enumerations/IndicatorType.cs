namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// The marker a gauge shows besides its needle; NumToIndicator* converters index by the number (0 none, 1 red, 2 green).
/// </summary>
public enum IndicatorType
{
    Off,
    TrackMaxSpeed,
    AFBTargetSpeed
}
