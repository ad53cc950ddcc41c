namespace ZusiFahrpultLib
{
    /// <summary>
    /// State of an indicator lamp as the protocol sends it (byte); Unknown is the state before any data.
    /// </summary>
    public enum StatusMelder
    {
        Unknown = -1,
        Off = 0,
        On = 1,
        Flashing = 2
    }
}
