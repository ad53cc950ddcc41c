/*
 * Provides stream helpers for copying a stream and for writing a hex dump of every top-level item
 * it holds, under a caption line about 40 characters wide.
 */
using System.IO;
using System.Text;

namespace ZusiFahrpultLib.Miscellaneous
{
    public static class StreamEx
    {
        /// <summary>
        /// A MemoryStream writes its whole content whatever its Position is. Any other stream is
        /// copied from its current position, and only if its Length is above zero.
        /// </summary>
        public static void WriteTo(this Stream s, Stream destination)
        {
            if (s is MemoryStream mStream)
            {
                mStream.WriteTo(destination);
            }
            else if (s.Length > 0)
            {
                s.CopyTo(destination);
            }
        }

        /// <summary>
        /// Each loop pass dumps one top-level item with a fresh reader that is left open on the
        /// stream. A protocol error stops the dump and adds a note.
        /// </summary>
        public static void Dump(this Stream s, StreamWriter writer, string caption)
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrEmpty(caption))
            {
                sb.Append('-', 4);
                sb.Append(' ');
                sb.Append(caption);
                // Example: caption "abc" gives "---- abc" (8 characters), then a space and 30
                // dashes, 39 characters in all. A caption of 34 or more characters gets no
                // trailing dashes.
                if (39 - sb.Length > 0)
                {
                    sb.Append(' ');
                    sb.Append('-', (40 - sb.Length) - 1);
                }
            }
            else
            {
                sb.Append('-', 40);
            }

            writer.WriteLine(sb.ToString());

            while (s.Position < s.Length)
            {
                using var br = new BinaryReader(s, Encoding.UTF8, true);
                if (!br.Dump(writer, 0, 0))
                {
                    writer.WriteLine("cancelled due to protocol error");
                    break;
                }
            }
        }
    }
}
