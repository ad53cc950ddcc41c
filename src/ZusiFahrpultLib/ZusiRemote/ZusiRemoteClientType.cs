namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// Client type sent in HELLO (attribute 2, word).
    /// </summary>
    public enum ZusiRemoteClientType : ushort
    {
        Zusi = 1,
        Fahrpult = 2
    }
}
