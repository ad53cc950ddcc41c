namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// Marks the items that carry a value rather than children.
    /// </summary>
    public interface IZusiRemoteControlAttribute : IZusiRemoteControlItem
    {
    }
}
