namespace ZusiKlassenLib.Vehicle;

/// <summary>
/// Brake setting with the protocol's numbers (Bremsart): 0 unknown, 1 G … 9 E160.
/// </summary>
public enum Bremsstellung
{
    Unbekannt = 0,
    G = 1,
    P = 2,
    P_Mg = 3,
    R = 4,
    R_Mg = 5,
    BremseAus = 6,
    H = 7,
    E = 8,
    E160 = 9
}
