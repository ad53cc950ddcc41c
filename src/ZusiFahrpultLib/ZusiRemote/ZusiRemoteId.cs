/*
 * Stores a path of item IDs that identifies an item in the message tree, leaf-first, in a fixed
 * array of 16 slots. A path is built either from root-first numbers, which the constructor
 * reverses, or by appending IDs while walking from an item to the root. Equality and hashing use a
 * CRC-32 of the stored IDs, cached until the next Append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sovoma;

namespace ZusiFahrpultLib.ZusiRemote
{
    public class ZusiRemoteID : IEquatable<ZusiRemoteID>
    {
        private readonly int[] _idPath = new int[16];
        private int _position;
        private int? _hash;

        public static ZusiRemoteID FromString(string uid)
        {
            var list = new List<int>();

            var values = uid.Split('.');

            if (values != null && values.Length > 0)
            {
                foreach (var x in values)
                {
                    if (!int.TryParse(x, out var id))
                    {
                        throw new ArgumentException($"invalid value '{uid}'");
                    }
                    list.Add(id);
                }
            }

            return new ZusiRemoteID(list.ToArray());
        }

        /// <summary>
        /// Reverses the passed array in place, then keeps at most 16 entries. Example: 20
        /// root-first IDs, once reversed and cut to 16, keep the 16 IDs nearest the leaf. Null or
        /// empty input gives an empty path.
        /// </summary>
        public ZusiRemoteID(params int[] ids)
        {
            if (ids != null && ids.Length > 0)
            {
                int max = Math.Min(_idPath.Length, ids.Length);
                Array.Reverse(ids);
                Array.Copy(ids, 0, _idPath, 0, max);
                _position = max;
            }
        }

        /// <summary>
        /// Throws once all 16 slots are used. Clears the cached hash, because the path has changed.
        /// </summary>
        public void Append(int id)
        {
            if (_position == _idPath.Length)
            {
                throw new OverflowException("id path too long");
            }
            _idPath[_position++] = id;
            _hash = null;
        }

        public void Append(IZusiRemoteControlItem i)
        {
            Append(i.ID);
        }

        /// <summary>
        /// Two different instances count as equal when their CRC-32 hashes match.
        /// </summary>
        public bool Equals(ZusiRemoteID other)
        {
            return other is not null && (ReferenceEquals(this, other) || GetHashCode() == other.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            return obj != null && (this == obj || (GetHashCode() == obj.GetHashCode()));
        }

        public override int GetHashCode()
        {
            if (!_hash.HasValue)
            {
                // Only the used slots are hashed, 4 bytes per ID, so unused slots never affect
                // equality.
                var dat = new byte[_position * 4];
                Buffer.BlockCopy(_idPath, 0, dat, 0, dat.Length);
                _hash = CRC.Crc32(dat);
            }
            return _hash.Value;
        }

        /// <summary>
        /// Writes the path root-first with each ID in hexadecimal, so (2, 10, 101, 4) prints as
        /// "2.A.65.4".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            bool needsSeparator = false;

            for (int i = _position - 1; i >= 0; i--)
            {
                if (needsSeparator)
                {
                    sb.Append('.');
                }
                sb.AppendFormat("{0:X}", _idPath[i]);
                needsSeparator = true;
            }

            return sb.ToString();
        }

        // ------------------------------------------------------------------

        public static bool operator ==(ZusiRemoteID obj1, ZusiRemoteID obj2)
        {
            // Two nulls are equal, and null never equals a non-null path.
            return obj1 is null ? obj2 is null : obj1.Equals(obj2);
        }

        public static bool operator !=(ZusiRemoteID obj1, ZusiRemoteID obj2)
        {
            return !(obj1 == obj2);
        }

        // ------------------------------------------------------------------

        public static readonly ZusiRemoteID AckHello = new ZusiRemoteID(1, 2);
        public static readonly ZusiRemoteID AckNeededData = new ZusiRemoteID(2, 4);
        public static readonly ZusiRemoteID FtdData = new ZusiRemoteID(2, 10);
        public static readonly ZusiRemoteID Operation = new ZusiRemoteID(2, 11);
        public static readonly ZusiRemoteID ProgData = new ZusiRemoteID(2, 12);
    }
}
