/*
 * Forms the base of every item in the message tree. It holds the item ID and a parent link and
 * builds a unique ID path by walking from the item up through its parents. Leaf items have no
 * children; nodes override Children and HasChildren.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZusiFahrpultLib.ZusiRemote
{
    [Serializable]
    public abstract class ZusiRemoteControlItem : IZusiRemoteControlItem
    {
        private IZusiRemoteControlItem _parent;
        protected int _id;

        public abstract void Write(BinaryWriter bw);

        public virtual IEnumerable<IZusiRemoteControlItem> Children => null;

        public virtual bool HasChildren => false;

        public int ID => _id;

        public ZusiRemoteID UniqueID => GetUniqueID();

        /// <summary>
        /// ZusiRemoteControlNode.AddChild sets this. An item never added to a node has no parent,
        /// so its UniqueID is its own ID alone.
        /// </summary>
        public IZusiRemoteControlItem Parent { get => _parent; set => _parent = value; }

        public ZusiRemoteControlItem(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Appends this item's ID first and then each ancestor's, so the path is stored leaf-first.
        /// Example: attribute 4 in node 101 in node 10 in node 2 appends 4, 101, 10, 2. That path
        /// equals new ZusiRemoteID(2, 10, 101, 4), because that constructor reverses its arguments.
        /// </summary>
        public void GetUniqueID(ZusiRemoteID uniqueID)
        {
            uniqueID.Append(this);
            _parent?.GetUniqueID(uniqueID);
        }

        private ZusiRemoteID GetUniqueID()
        {
            // A new path is built on every UniqueID access; nothing is cached.
            var ret = new ZusiRemoteID(Array.Empty<int>());
            GetUniqueID(ret);
            return ret;
        }
    }
}
