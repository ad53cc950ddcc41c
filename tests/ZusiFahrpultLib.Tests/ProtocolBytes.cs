using System;
using System.IO;
using System.Linq;
using System.Text;

namespace ZusiFahrpultLib.Tests;

/// <summary>
/// Lays out protocol messages byte by byte: node = int32 0, int16 id, children, int32 -1;
/// attribute = int32 length (id + data), int16 id, data. Little-endian.
/// </summary>
internal static class ProtocolBytes
{
    public static byte[] Node(int id, params byte[][] children) =>
        Cat(new[] { BitConverter.GetBytes(0), BitConverter.GetBytes((short)id) }.Concat(children).Append(BitConverter.GetBytes(-1)).ToArray());

    public static byte[] Attr(int id, byte[] data) => Cat(BitConverter.GetBytes(data.Length + 2), BitConverter.GetBytes((short)id), data);

    public static byte[] Byte(byte v) => new[] { v };
    public static byte[] Word(ushort v) => BitConverter.GetBytes(v);
    public static byte[] Single(float v) => BitConverter.GetBytes(v);
    public static byte[] Text(string v) => Encoding.ASCII.GetBytes(v);

    public static byte[] Cat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();

    /// <summary>
    /// Reads one complete top-level node from the stream and returns its bytes.
    /// </summary>
    public static byte[] ReadNode(Stream s)
    {
        var copy = new MemoryStream();
        var br = new BinaryReader(s);
        int depth = 0;
        do
        {
            int len = br.ReadInt32();
            copy.Write(BitConverter.GetBytes(len));
            if (len == 0)
            {
                copy.Write(br.ReadBytes(2));
                depth++;
            }
            else if (len < 0)
            {
                depth--;
            }
            else
            {
                copy.Write(br.ReadBytes(len));
            }
        } while (depth > 0);
        return copy.ToArray();
    }
}
