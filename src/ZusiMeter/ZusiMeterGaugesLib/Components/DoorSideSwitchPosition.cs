namespace ZusiMeter.ZusiMeterGaugesLib.Components;

/// <summary>
/// Notches of the door side switch knob, clockwise; ComponentTueren maps Zusi's
/// StatusSeitenwahlschalter (Closed, Left, Right, Both) onto them.
/// </summary>
public enum DoorSideSwitchPosition
{
    Closed = 0,
    Right = 1,
    Both = 2,
    Left = 3
}
