namespace ZusiKlassenLib.Vehicle;

/// <summary>
/// Door system of a vehicle. Unknown is the default when the door system's name is not one of
/// these.
/// </summary>
public enum DoorSystem
{
    Unknown = 0,
    Double_Sided_Closing_Up_To_DoorSpeed_lt_5kmh,
    Double_Sided_Closing_Up_To_DoorSpeed_ge_5kmh,
    Right_Sided_Closing,
    DB_MainLine,
    DB_SBahn,
    SNCF
}
