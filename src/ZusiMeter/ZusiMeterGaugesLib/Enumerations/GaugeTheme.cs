namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Colour themes; each one except Unset and Default has a background and foreground brush in GaugeThemeColors.
/// </summary>
public enum GaugeTheme
{
    Unset,
    Default,
    WhiteOnBlack,
    BlackOnWhite,
    Digital,
    Steuerwagen,
    Tachometer,
    Manometer,
    Dynamometer,
    Amperemeter,
    Voltmeter,
    Gyrometer,
    Torquemeter,
    Accelerometer,
    Flowmeter
}
