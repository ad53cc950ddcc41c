namespace ZusiMeter.Classes
{
    /// <summary>
    /// What an UndoItem takes back.
    /// </summary>
    public enum UndoActionType
    {
        /// <summary>
        /// A property changed in the property grid; the item's state holds the property and its
        /// previous value.
        /// </summary>
        PropertyChanged
    }
}
