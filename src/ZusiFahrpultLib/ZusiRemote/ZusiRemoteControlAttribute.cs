/*
 * Defines a typed attribute of the message tree and its wire form. Write emits a 4-byte length
 * that counts the 2-byte ID plus the value, then the ID as a short, then the value. Subclasses
 * change only how the value is sized and written, by overriding GetValueSize and WriteValue.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZusiFahrpultLib.ZusiRemote
{
    [Serializable]
    public class ZusiRemoteControlAttribute<T> : ZusiRemoteControlItem, IZusiRemoteControlAttribute
    {
        public T Value { get; set; }

        public ZusiRemoteControlAttribute(int id) :
            base(id)
        {
        }

        public ZusiRemoteControlAttribute(int id, T value) :
            base(id)
        {
            Value = value;
        }

        /// <summary>
        /// Example: ZusiRemoteControlAttribute&lt;ushort&gt;(1, 2) writes the int 4, the short 1
        /// and the ushort 2, 8 bytes in all. The ID is cut to 16 bits.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            bw.Write(GetValueSize() + 2);
            bw.Write((short)_id);

            WriteValue(bw);
        }

        /// <summary>
        /// A type not found in the table has size 0, and WriteValue writes nothing for it. Such an
        /// attribute goes out as length 2 and its ID only.
        /// </summary>
        protected virtual int GetValueSize()
        {
            return _typeSizes.TryGetValue(typeof(T), out var s) ? s() : 0;
        }

        protected virtual void WriteValue(BinaryWriter bw)
        {
            // T has no numeric constraint, so each branch boxes Value and unboxes it as the tested
            // type before it picks the matching BinaryWriter overload.
            var type = typeof(T);
            if (type == typeof(sbyte))
            {
                bw.Write((sbyte)(object)Value);
            }
            else if (type == typeof(byte))
            {
                bw.Write((byte)(object)Value);
            }
            else if (type == typeof(short))
            {
                bw.Write((short)(object)Value);
            }
            else if (type == typeof(ushort))
            {
                bw.Write((ushort)(object)Value);
            }
            else if (type == typeof(int))
            {
                bw.Write((int)(object)Value);
            }
            else if (type == typeof(uint))
            {
                bw.Write((uint)(object)Value);
            }
            else if (type == typeof(long))
            {
                bw.Write((long)(object)Value);
            }
            else if (type == typeof(float))
            {
                bw.Write((float)(object)Value);
            }
            else if (type == typeof(double))
            {
                bw.Write((double)(object)Value);
            }
        }

        /// <summary>
        /// Sizes are in bytes and match what the BinaryWriter overloads in WriteValue write for
        /// each type. A new type must be added both here and in WriteValue, or the length prefix
        /// and the payload disagree.
        /// </summary>
        private static readonly Dictionary<Type, Func<int>> _typeSizes = new Dictionary<Type, Func<int>>
        {
            { typeof(sbyte),   () => 1 },
            { typeof(byte),    () => 1 },
            { typeof(short),   () => 2 },
            { typeof(ushort),  () => 2 },
            { typeof(int),     () => 4 },
            { typeof(uint),    () => 4 },
            { typeof(long),    () => 8 },
            { typeof(float),   () => 4 },
            { typeof(double),  () => 8 }
        };
    }
}
