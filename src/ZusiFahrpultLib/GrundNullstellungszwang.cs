namespace ZusiFahrpultLib
{
    /// <summary>
    /// Bestimmung des Nullstellungszwangs = Zwang zum "Ausschalten" des Fahrschalters
    /// </summary>
    public enum GrundNullstellungszwang : int
    {
        /// <summary>
        /// Nichts = 0 is the default; the other reasons follow as 1 to 3.
        /// </summary>
        Nichts,
        HLLniedrig, // Hauptluftleitung niedriger Druck
        DynamischeBremse,
        Traktionssperre
    }
}
