namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Sovoma;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// State decoded from a received node. _receivedData holds the node's children (attributes and
    /// sub-nodes); a long-lived instance takes over a received one through Update, which raises
    /// PropertyChanged only for values that change.
    /// </summary>
    public abstract class ZusiRemoteObject : ObservableObject, IUpdateable
    {
        protected IEnumerable<IZusiRemoteControlItem> _receivedData = Enumerable.Empty<IZusiRemoteControlItem>();

        protected ZusiRemoteObject()
        {
        }

        /// <summary>
        /// Keeps the children of the given nodes and fills the properties from them.
        /// </summary>
        protected ZusiRemoteObject(IEnumerable<IZusiRemoteControlItem> items)
        {
            _receivedData = items.Where(i => i?.Children != null).SelectMany(i => i.Children).ToList();
            Update(this);
        }

        public abstract void Update(IUpdateable source);

        /// <summary>
        /// Sets a property's field and raises PropertyChanged when the value differs.
        /// </summary>
        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                RaisePropertyChanged(propertyName);
            }
        }
    }
}
