using System.Collections.Generic;
using System.IO;

namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// An element of a message tree: a node or an attribute.
    /// </summary>
    public interface IZusiRemoteControlItem
    {
        int ID { get; }
        ZusiRemoteID UniqueID { get; }
        IZusiRemoteControlItem Parent { get; set; }
        bool HasChildren { get; }
        IEnumerable<IZusiRemoteControlItem> Children { get; }

        void Write(BinaryWriter bw);
        void GetUniqueID(ZusiRemoteID uniqueID);
    }
}
