namespace ZusiFahrpultLib
{
    /// <summary>
    /// Tastaturzuordnung (word) of a keyboard operation, with the protocol's numbers.
    /// </summary>
    public enum KbdAssignment : ushort
    {
        Keine = 0,
        Fahrschalter = 1,
        DynamischeBremse = 2,
        Fuehrerbremsventil = 4,
        Zusatzbremsventil = 5,
        Richtungsschalter = 7,
        Tueren = 10,
        Pfeife = 12,
        Zugbeeinflussung = 15,
        Sifa = 16,
        Hauptschalter = 17
    }
}
