namespace ZusiFahrpultLib
{
    /// <summary>
    /// Zugfunk emergency call byte (INPUT 3, attribute 1).
    /// </summary>
    public enum TrainRadioStatus : byte
    {
        Aus = 0,
        Notruf = 1
    }
}
