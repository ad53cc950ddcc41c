namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Positions of the drive lever.
/// </summary>
public enum DriveLeverState
{
    Neutral,
    Drive,
    Brake,
    EmergencyBrake,
    SettingNeutral,
    SettingMaximum
}
