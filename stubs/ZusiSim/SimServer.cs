// Stand-in for Zusi 3's TCP server: accepts one client at a time on 127.0.0.1, answers HELLO and
// NEEDED_DATA, plays the script and prints every message the client sends as a decoded tree.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZusiSim;

public sealed class SimServer : IDisposable
{
    private readonly SimScript _script;
    private readonly TcpListener _listener;
    private readonly TextWriter _log;
    private readonly CancellationTokenSource _stop = new();
    private readonly object _sendLock = new();
    private Timer _beacon;
    private int _cursor;

    /// <summary>With Reject set, ACK_HELLO carries a non-zero result and the connection is closed.</summary>
    public bool Reject { get; set; }
    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
    /// <summary>Every message the client has sent, in order.</summary>
    public BlockingCollection<SimNode> Received { get; } = new();

    /// <summary>Port 0 picks a free port.</summary>
    public SimServer(SimScript script, int port, TextWriter log)
    {
        _script = script;
        _log = TextWriter.Synchronized(log);
        _listener = new TcpListener(IPAddress.Loopback, port);
    }

    public SimServer Start()
    {
        _listener.Start();
        _log.WriteLine($"ZusiSim listening on 127.0.0.1:{Port}");
        Task.Run(AcceptLoop);
        return this;
    }

    /// <summary>Sends the UDP beacon "ZusiSim/&lt;port&gt;" to 127.0.0.1:udpPort once a second.</summary>
    public void StartBeacon(int udpPort)
    {
        var udp = new UdpClient();
        var data = Encoding.ASCII.GetBytes($"ZusiSim/{Port}");
        var target = new IPEndPoint(IPAddress.Loopback, udpPort);
        _beacon = new Timer(_ => { try { udp.Send(data, data.Length, target); } catch (SocketException) { } }, null, 0, 1000);
        _log.WriteLine($"beacon ZusiSim/{Port} to 127.0.0.1:{udpPort}");
    }

    /// <summary>Waits for the next message the client sends that matches; null after the timeout.</summary>
    public SimNode Next(Func<SimNode, bool> match, int timeoutMs = 5000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (Received.TryTake(out var n, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
            if (match(n))
                return n;
        return null;
    }

    public void Dispose()
    {
        _stop.Cancel();
        _beacon?.Dispose();
        _listener.Stop();
    }

    private async Task AcceptLoop()
    {
        while (!_stop.IsCancellationRequested)
        {
            Socket client;
            try
            {
                client = await _listener.AcceptSocketAsync(_stop.Token);
            }
            catch (Exception) when (_stop.IsCancellationRequested)
            {
                return;
            }
            _log.WriteLine($"client {client.RemoteEndPoint} connected");
            using (client)
            using (_stop.Token.Register(() => client.Close()))
                Serve(client);
            _log.WriteLine("client disconnected");
        }
    }

    private void Serve(Socket client)
    {
        using var playing = new CancellationTokenSource();
        var stream = new NetworkStream(client);
        var reader = new BinaryReader(stream);
        try
        {
            while (true)
            {
                var msg = SimNode.Read(reader);
                msg.Print(_log, "<- ");
                Received.Add(msg);
                if (msg.Id == 1 && msg.Find(1) != null)
                {
                    // The version text sent in ACK_HELLO is fixed here, whereas Zusi 3 reports its
                    // own version. The result byte is 1 when Reject is set and 0 otherwise.
                    Send(client, new SimNode(1, [new SimNode(2, [
                        new SimNode(1, SimNode.Text1252.GetBytes("3.5.0.0 (ZusiSim)")),
                        new SimNode(2, SimNode.Text1252.GetBytes("0")),
                        new SimNode(3, [Reject ? (byte)1 : (byte)0])])]));
                    if (Reject)
                    {
                        _log.WriteLine("hello rejected, closing");
                        client.Shutdown(SocketShutdown.Both);
                        return;
                    }
                }
                else if (msg.Id == 2 && msg.Find(3) is SimNode needed)
                {
                    var ftd = needed.Find(0x0A)?.Children.Select(c => $"{c.Word} (0x{c.Word:X2})") ?? [];
                    var prog = needed.Find(0x0C)?.Children.Select(c => c.Word.ToString()) ?? [];
                    _log.WriteLine($"   FTD ids: {string.Join(", ", ftd)}");
                    _log.WriteLine($"   program ids: {string.Join(", ", prog)}");
                    _log.WriteLine($"   operation data: {(needed.Find(0x0B) != null ? "yes" : "no")}");
                    Send(client, new SimNode(2, [new SimNode(4, [new SimNode(1, [(byte)0])])]));
                    Task.Run(() => Play(client, playing.Token));
                }
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException or ObjectDisposedException or SocketException or InvalidDataException)
        {
            if (e is InvalidDataException)
                _log.WriteLine($"protocol error: {e.Message}");
        }
        finally
        {
            playing.Cancel();
        }
    }

    private void Play(Socket client, CancellationToken token)
    {
        try
        {
            int i = _cursor;
            _cursor = 0;
            for (; i < _script.Steps.Count && !token.IsCancellationRequested; i++)
            {
                var step = _script.Steps[i];
                _log.WriteLine($"-> {(step.Line.Length > 100 ? step.Line[..100] + "…" : step.Line)}");
                if (step.Message != null)
                    Send(client, step.Message);
                else if (step.Kind == "pause")
                    token.WaitHandle.WaitOne(step.Millis);
                else if (step.Kind == "drop")
                {
                    _cursor = i + 1;
                    client.Shutdown(SocketShutdown.Both);
                    client.Close();
                    return;
                }
            }
            _log.WriteLine("script done");
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
        }
    }

    private void Send(Socket client, SimNode msg)
    {
        var bytes = msg.ToBytes();
        lock (_sendLock)
            client.Send(bytes);
    }
}
