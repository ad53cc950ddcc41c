/*
 * Computes a CRC-32 over a byte array using a 256-entry table that is built once when the type is
 * initialised; Crc32 looks up one table entry per input byte. Empty data gives 0.
 */
namespace Sovoma;

/// <summary>
/// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320).
/// </summary>
public static class CRC
{
    private static readonly uint[] _table = CreateTable();

    public static int Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (var b in data)
        {
            crc = _table[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        // The inverted register is reinterpreted as a signed int, so checksums with the top bit
        // set come out negative.
        return unchecked((int)~crc);
    }

    private static uint[] CreateTable()
    {
        var table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            table[i] = c;
        }
        return table;
    }
}
