namespace ZusiFahrpultLib
{
    /// <summary>
    /// A state object that takes over the values of a freshly received one.
    /// </summary>
    public interface IUpdateable
    {
        void Update(IUpdateable source);
    }
}
