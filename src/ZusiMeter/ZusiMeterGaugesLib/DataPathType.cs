namespace ZusiMeter.ZusiMeterGaugesLib;

/// <summary>
/// Zusi 3's data directories: Official holds the installed data, DataDir the user's own.
/// </summary>
public enum DataPathType
{
    Official,
    DataDir
}
