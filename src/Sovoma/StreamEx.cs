using System.IO;

namespace Sovoma;

public static class StreamEx
{
    /// <summary>
    /// Moves to the start; the data is kept.
    /// </summary>
    public static void Rewind(Stream s) => s.Position = 0;

    /// <summary>
    /// Moves to the start and drops all data.
    /// </summary>
    public static void Reset(Stream s)
    {
        s.Position = 0;
        s.SetLength(0);
    }

    /// <summary>
    /// Bytes between the position and the end.
    /// </summary>
    public static long Remain(this Stream s) => s.Length - s.Position;
}
