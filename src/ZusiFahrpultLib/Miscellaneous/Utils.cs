/*
 * Provides shared helpers: a Windows-1252 encoding created once in the static constructor, and
 * hex-dump writers. The writers print a byte array, short or int as one line of space-separated
 * two-digit hex values, indented by three spaces per level.
 */
using System;
using System.IO;
using System.Text;

namespace ZusiFahrpultLib.Miscellaneous
{
    public static class Utils
    {
        private static readonly Encoding _encoding1252;
        public static Encoding Encoding1252 { get => _encoding1252; }

        static Utils()
        {
            // On .NET Core and later, code page 1252 is available only after the code-pages
            // provider is registered; without it GetEncoding(1252) throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _encoding1252 = Encoding.GetEncoding(1252);
        }

        public static void Dump(this byte[] b, StreamWriter writer, int indent)
        {
            var sb = new StringBuilder();

            if (indent > 0)
            {
                sb.Append(' ', indent * 3);
            }

            int i = 0;
            foreach (var value in b)
            {
                if (i > 0) sb.Append(' ');
                sb.AppendFormat($"{value:X2}");
                i++;
            }

            sb.AppendLine();

            writer.Write(sb.ToString());
        }

        /// <summary>
        /// Bytes come out in BitConverter's machine order, so on a little-endian machine the int 5
        /// prints as "05 00 00 00".
        /// </summary>
        public static void Dump(this short s, StreamWriter writer, int indent)
        {
            BitConverter.GetBytes(s).Dump(writer, indent);
        }

        public static void Dump(this int i, StreamWriter writer, int indent)
        {
            BitConverter.GetBytes(i).Dump(writer, indent);
        }
    }
}
