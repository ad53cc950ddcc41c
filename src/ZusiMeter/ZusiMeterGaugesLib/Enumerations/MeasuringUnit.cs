namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Numbers fixed by the text table of MeasuringUnit2String.
/// </summary>
public enum MeasuringUnit
{
    None,
    Reserved,
    Pressure,
    MeterPerSecond,
    KilometerPerHour,
    MilesPerHour,
    Voltage,
    Voltagex1000,
    Current,
    Currentx100,
    Currentx1000,
    Drehzahl,
    Drehzahlx100,
    Drehzahlx1000,
    Kraft,
    Kraftx100,
    Kraftx1000,
    Kraftx10000,
    Beschleunigung,
    Drehbeschleunigung,
    Drehmoment,
    Percent,
    Length,
    Lengthx1000,
    Mass_g,
    Mass_kg,
    Mass_t
}
