namespace ZusiFahrpultLib
{
    /// <summary>
    /// Tastaturaktion of a keyboard operation, with the protocol's numbers.
    /// </summary>
    public enum KbdAction : short
    {
        Default = 0,
        Down = 1,
        Up = 2,
        AufDown = 3,
        AufUp = 4,
        AbDown = 5,
        AbUp = 6,
        Absolut = 7,
        Absolut1000er = 8
    }
}
