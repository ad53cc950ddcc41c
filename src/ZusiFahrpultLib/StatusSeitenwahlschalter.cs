namespace ZusiFahrpultLib
{
    /// <summary>
    /// Door side switch (Status Türen, attribute 5, byte).
    /// </summary>
    public enum StatusSeitenwahlschalter : byte
    {
        Closed = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
