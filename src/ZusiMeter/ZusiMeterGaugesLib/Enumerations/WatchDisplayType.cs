namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// What a chronometer shows.
/// </summary>
public enum WatchDisplayType
{
    Time,
    Date
}
