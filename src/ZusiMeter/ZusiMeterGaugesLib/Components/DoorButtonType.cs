namespace ZusiMeter.ZusiMeterGaugesLib.Components;

/// <summary>
/// The push buttons of the door component.
/// </summary>
public enum DoorButtonType
{
    DoorRelease,
    ForceClosing
}
