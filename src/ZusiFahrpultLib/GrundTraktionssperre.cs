namespace ZusiFahrpultLib
{
    /// <summary>
    /// Reason of a traction lock (Status Fahrzeug, attribute 2, word).
    /// </summary>
    public enum GrundTraktionssperre : ushort
    {
        Nichts = 0,
        Federspeicherbremse = 1,
        Tuersystem = 2,
        BremsprobeLaeuft = 3,
        SifaAusgeschaltet = 4
    }
}
