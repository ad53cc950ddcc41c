using NAudio.Wave;

namespace OggPlayer;

/// <summary>
/// Plays a wave stream over and over: at its end reading starts again from the beginning, so the
/// stream never ends.
/// </summary>
public class LoopStream : WaveStream
{
    private readonly WaveStream _source;

    public LoopStream(WaveStream source)
    {
        _source = source;
        // Each loop starts at the beginning, even when the source was played before.
        _source.Position = 0;
    }

    public override WaveFormat WaveFormat => _source.WaveFormat;

    public override long Length => _source.Length;

    public override long Position
    {
        get => _source.Position;
        set => _source.Position = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int total = 0;
        while (total < count)
        {
            int read = _source.Read(buffer, offset + total, count - total);
            if (read == 0)
            {
                // An empty source would loop forever without data.
                if (_source.Position == 0) break;
                _source.Position = 0;
            }
            total += read;
        }
        return total;
    }
}
