using System;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NVorbis;

namespace OggPlayer;

/// <summary>
/// Plays sounds on the default output: single .ogg sounds (decoded by NVorbis), and one looping
/// sound at a time whose volume can be changed while it plays.
/// </summary>
public static class OggSoundPlayer
{
    private static readonly object _lock = new object();
    private static WaveOutEvent _loopOut;
    private static SampleChannel _loopChannel;

    /// <summary>
    /// Plays an .ogg stream once at the given volume (0..1); the stream is closed when it ends.
    /// </summary>
    public static void PlaySound(Stream oggStream, double volume)
    {
        var reader = new VorbisReader(oggStream, true);
        var output = new WaveOutEvent();
        try
        {
            var provider = new VolumeSampleProvider(new VorbisSampleProvider(reader)) { Volume = (float)volume };
            output.Init(provider);
            output.PlaybackStopped += (s, e) =>
            {
                output.Dispose();
                reader.Dispose();
            };
            output.Play();
        }
        catch
        {
            output.Dispose();
            reader.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Starts the looping sound on the given output device (-1 is the system default), replacing
    /// one that plays already.
    /// </summary>
    public static void PlaySoundLoop(WaveStream stream, double volume, int deviceNumber)
    {
        lock (_lock)
        {
            StopSoundLoop();
            _loopChannel = new SampleChannel(stream) { Volume = (float)volume };
            _loopOut = new WaveOutEvent { DeviceNumber = deviceNumber };
            _loopOut.Init(_loopChannel);
            _loopOut.Play();
        }
    }

    public static void StopSoundLoop()
    {
        lock (_lock)
        {
            _loopOut?.Stop();
            _loopOut?.Dispose();
            _loopOut = null;
            _loopChannel = null;
        }
    }

    /// <summary>
    /// Changes the volume (0..1) of the looping sound, if one plays.
    /// </summary>
    public static void SetVolume(float volume)
    {
        lock (_lock)
        {
            if (_loopChannel != null) _loopChannel.Volume = volume;
        }
    }

    /// <summary>
    /// Hands NVorbis' decoded float samples to NAudio.
    /// </summary>
    private sealed class VorbisSampleProvider : ISampleProvider
    {
        private readonly VorbisReader _reader;

        public VorbisSampleProvider(VorbisReader reader)
        {
            _reader = reader;
            WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(reader.SampleRate, reader.Channels);
        }

        public WaveFormat WaveFormat { get; }

        public int Read(float[] buffer, int offset, int count) => _reader.ReadSamples(buffer, offset, count);
    }
}
