namespace ZusiFahrpultLib
{
    /// <summary>
    /// One operation of the driver that Zusi reports (DATA_OPERATION).
    /// </summary>
    public interface IOperation
    {
    }
}
