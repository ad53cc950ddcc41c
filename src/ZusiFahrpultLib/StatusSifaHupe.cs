namespace ZusiFahrpultLib
{
    /// <summary>
    /// Sifa horn (Status Sifa, attribute 3, byte).
    /// </summary>
    public enum StatusSifaHupe : uint
    {
        Aus = 0,
        Warnung = 1,
        Zwangsbremsung = 2
    }
}
