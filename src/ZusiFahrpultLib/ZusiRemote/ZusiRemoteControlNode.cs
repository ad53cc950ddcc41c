/*
 * Represents a node of the length-prefixed message tree, holding child nodes and attributes. On
 * the wire a node is the int 0, its ID as a short, its children in order, and the int -1. An
 * attribute is its length (ID plus payload), its ID and the payload. The BinaryReader constructor
 * parses this format recursively and Write produces it. AddChild sets each child's parent so that
 * unique-ID paths work, and lookups find items by position or by full unique ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZusiFahrpultLib.ZusiRemote
{
    [Serializable]
    public class ZusiRemoteControlNode : ZusiRemoteControlItem
    {
        private readonly List<IZusiRemoteControlItem> _children = new List<IZusiRemoteControlItem>();
        private const int BEGIN_NODE = 0;
        private const int END_NODE = -1;

        public override IEnumerable<IZusiRemoteControlItem> Children => _children;
        public override bool HasChildren => _children.Count > 0;

        /// <summary>
        /// Searches the whole subtree, not only the direct children.
        /// </summary>
        internal IZusiRemoteControlItem this[ZusiRemoteID id]
        {
            get => GetChild(id);
        }

        internal IZusiRemoteControlItem this[int index]
        {
            // Returns null only when the node has no children. Otherwise an index out of range
            // throws from the list.
            get => _children.Count > 0 ? _children[index] : null;
        }

        public ZusiRemoteControlNode(int id)
            : base(id)
        {
        }

        public ZusiRemoteControlNode(BinaryReader br)
            : base(GetID(br))
        {
            Read(this, br);
        }

        public void AddChild(IZusiRemoteControlItem child)
        {
            // Null children are ignored.
            if (child != null)
            {
                child.Parent = this;
                _children.Add(child);
            }
        }

        /// <summary>
        /// Searches depth-first in child order: a child is tested before its descendants, and the
        /// first match wins. Each comparison builds that child's UniqueID afresh by walking up to
        /// the root.
        /// </summary>
        internal IZusiRemoteControlItem GetChild(ZusiRemoteID uid)
        {
            foreach (var c in _children)
            {
                if (c.UniqueID == uid)
                {
                    return c;
                }

                if (c is ZusiRemoteControlNode node)
                {
                    var res = node[uid];
                    if (res != null)
                    {
                        return res;
                    }
                }
            }

            return null;
        }

        public override void Write(BinaryWriter bw)
        {
            bw.Write(BEGIN_NODE);
            bw.Write((short)_id);

            _children.ForEach(c => c.Write(bw));

            bw.Write(END_NODE);
        }

        /// <summary>
        /// Matches only a child that is a ZusiRemoteControlAttribute&lt;T&gt; for the same T.
        /// Parsed children are byte-array attributes, so on a parsed node only
        /// GetValue&lt;byte[]&gt; returns data. An out-of-range index or another type gives
        /// default.
        /// </summary>
        public T GetValue<T>(int index)
        {
            var child = index >= 0 && index < _children.Count ? _children[index] : null;
            return child is ZusiRemoteControlAttribute<T> item ? item.Value : default;
        }

        public byte GetSimpleValue()
        {
            // Example: a first child with payload 05 gives 5. A node with no children, or whose
            // first child is not a parsed attribute, gives 0.
            return _children.Count > 0 && _children[0] is ZusiRemoteControlCommonAttribute a ? a.GetValue<byte>() : (byte)0;
        }

        public void SetValue<T>(int index, T value)
        {
            // An out-of-range index or a type mismatch is ignored without notice.
            var child = index >= 0 && index < _children.Count ? _children[index] : null;
            if (child is ZusiRemoteControlAttribute<T> item)
            {
                item.Value = value;
            }
        }

        /// <summary>
        /// Reads the opening length and ID before the base constructor runs. The assert runs only
        /// in debug builds; in release builds a non-zero length is accepted and read past.
        /// </summary>
        private static int GetID(BinaryReader br)
        {
            var len = br.ReadInt32();
            Debug.Assert(len == BEGIN_NODE, "node expected (len == 0)");
            return br.ReadInt16();
        }

        /// <summary>
        /// Reads items until a negative length, which is the node's end marker and is consumed. A
        /// length of 0 starts a child node that is read recursively. A positive length is an
        /// attribute whose ID takes 2 of its bytes. An incomplete stream throws from BinaryReader,
        /// so callers check completeness first, as ZusiRemoteParser.TryParse does.
        /// </summary>
        private void Read(ZusiRemoteControlNode parent, BinaryReader br)
        {
            for (int len = br.ReadInt32(); len >= 0; len = br.ReadInt32())
            {
                var id = br.ReadInt16();

                if (len == BEGIN_NODE)
                {
                    // The child is created with the ID constructor, because its opening length and
                    // ID are already read, and it is added only after its whole subtree has been
                    // read.
                    var node = new ZusiRemoteControlNode(id);
                    node.Read(this, br);
                    AddChild(node);
                }
                else
                {
                    AddChild(new ZusiRemoteControlCommonAttribute(id, br, (len - 2)));
                }

                if (parent == null)
                {
                    break;
                }
            }
        }
    }
}
