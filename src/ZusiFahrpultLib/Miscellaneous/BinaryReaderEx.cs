/*
 * Provides extension methods that read the length-prefixed node format from a BinaryReader and
 * report short input instead of throwing. Dump walks one top-level item and writes each length
 * word, ID and attribute payload as a hex line. It recurses into sub-nodes with deeper
 * indentation. The Try* readers check Remain() on the base stream before reading and return false
 * when too few bytes are left. ReadString decodes a fixed number of bytes and drops a leading
 * UTF-8 byte-order mark.
 */
using System.IO;
using System.Text;
using Sovoma;

namespace ZusiFahrpultLib.Miscellaneous
{
    public static class BinaryReaderEx
    {
        /// <summary>
        /// Returns false as soon as a length, ID or payload is incomplete, and keeps the output
        /// already written. A length of 0 marks a sub-node, and a positive length marks an
        /// attribute whose length counts its 2-byte ID plus payload. A negative length ends the
        /// current node. At level 0 only one item is handled, so the caller loops for further
        /// top-level items.
        /// </summary>
        public static bool Dump(this BinaryReader br, StreamWriter writer, int indent, int level)
        {
            if (!br.TryReadInt32(out var len)) return false;
            len.Dump(writer, indent);

            while (len >= 0)
            {
                if (len == 0)
                {
                    // sub-node
                    if (!br.TryReadInt16(out var id)) return false;
                    id.Dump(writer, indent);

                    // recursively dump sub-node
                    if (!br.Dump(writer, indent + 1, level + 1)) return false;
                }
                else
                {
                    // attribute
                    if (!br.TryReadInt16(out var id))
                    {
                        return false;
                    }
                    id.Dump(writer, indent);

                    // attribute's data
                    if (len < 2 || br.BaseStream.Remain() < len - 2) return false;
                    var attr = new byte[len - 2];
                    br.Read(attr, 0, len - 2);
                    attr.Dump(writer, indent);
                }

                // Inside a node the next length word decides whether another item follows. The
                // negative end marker is printed one step less indented, so it lines up with the
                // sub-node's opening 0 and ID.
                if (level > 0)
                {
                    if (!br.TryReadInt32(out len))
                    {
                        return false;
                    }

                    if (len < 0)
                    {
                        indent--;
                    }

                    len.Dump(writer, indent);
                }
                else
                {
                    break;
                }
            }
            return true;
        }

        public static string ReadString(this BinaryReader r, int len) => ReadString(r, len, Encoding.UTF8);

        /// <summary>
        /// Returns null, not an empty string, for a len of 0 or less. ReadBytes may return fewer
        /// than len bytes at the end of the stream, and only the bytes actually read are decoded.
        /// </summary>
        public static string ReadString(this BinaryReader r, int len, Encoding encoding)
        {
            string ret = null;

            if (len > 0)
            {
                var bytes = r.ReadBytes(len);

                if (bytes.Length > 3)
                {
                    // UTF8
                    if (bytes[0] == 239 && bytes[1] == 187 && bytes[2] == 191)
                    {
                        // skip BOM
                        ret = encoding.GetString(bytes, 3, bytes.Length - 3);
                    }
                    else
                    {
                        ret = encoding.GetString(bytes);
                    }
                }
                else
                {
                    ret = encoding.GetString(bytes);
                }
            }

            return ret;
        }

        /// <summary>
        /// Seeks relative to the current position, so the base stream must support seeking.
        /// </summary>
        public static void Skip(this BinaryReader r, int len)
        {
            r.BaseStream.Seek(len, SeekOrigin.Current);
        }

        /// <summary>
        /// A null buffer reads the bytes and drops them.
        /// </summary>
        public static bool TryReadBuffer(this BinaryReader r, byte[] buffer, int index, int count)
        {
            // If too few bytes remain, nothing is read and false is returned. A null buffer is
            // allocated with index + count bytes, so the write at index fits.
            if (r.BaseStream.Remain() >= count)
            {
                buffer ??= new byte[index + count];
                r.Read(buffer, index, count);
                return true;
            }
            return false;
        }

        /// <summary>
        /// On failure value is 0 and the stream position is unchanged. The same holds for
        /// TryReadInt32.
        /// </summary>
        public static bool TryReadInt16(this BinaryReader r, out short value)
        {
            if (r.BaseStream.Remain() >= 2)
            {
                value = r.ReadInt16();
                return true;
            }

            value = 0;
            return false;
        }

        public static bool TryReadInt32(this BinaryReader r, out int value)
        {
            if (r.BaseStream.Remain() >= 4)
            {
                value = r.ReadInt32();
                return true;
            }

            value = 0;
            return false;
        }
    }
}
