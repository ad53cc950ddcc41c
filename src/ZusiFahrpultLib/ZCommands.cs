namespace ZusiFahrpultLib
{
    /// <summary>
    /// Command nodes a cab sends under root 2.
    /// </summary>
    public enum ZCommands
    {
        Input = 0x010A,
        Control = 0x010B
    }
}
