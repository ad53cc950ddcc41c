namespace ZusiFahrpultLib
{
    /// <summary>
    /// Ids of the program data (DATA_PROG) with the protocol's numbers.
    /// </summary>
    public enum ZProgID
    {
        Zugdatei = 1,
        Zugnummer = 2,
        Buchfahrplan = 4
    }
}
