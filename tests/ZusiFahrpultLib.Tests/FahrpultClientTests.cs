/*
 * These tests run the client against raw sockets in the test itself, which read its output with
 * ProtocolBytes.ReadNode. In the returned bytes, bytes 0–3 are the int32 0 that opens a node and
 * byte 4 is the low byte of the root id, so [4] == 1 identifies a hello. They cover reconnecting
 * after a reset, name resolution, Close while reconnecting and beacon autodetect. Every socket
 * wait is capped by the ten-second Timeout.
 */
using System;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Sovoma.Network;
using static ZusiFahrpultLib.Tests.ProtocolBytes;

namespace ZusiFahrpultLib.Tests;

/// <summary>
/// The client against a loopback peer that answers with bytes laid out here.
/// </summary>
public class FahrpultClientTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task Reset_connection_reconnects_and_reports_one_disconnect()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0") { WaitLoopTime = 100 };
        int disconnects = 0;
        client.Disconnected += (s, e) => Interlocked.Increment(ref disconnects);

        client.OpenAsync("localhost", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (var first = await listener.AcceptSocketAsync().WaitAsync(Timeout))
        {
            // Reading the hello first makes sure the client's connection is established before the
            // socket is closed with a reset.
            ReadNode(new NetworkStream(first));
            first.LingerState = new LingerOption(true, 0);  // close with a reset
        }

        using var second = await listener.AcceptSocketAsync().WaitAsync(Timeout);
        listener.Stop();
        Assert.Equal(1, ReadNode(new NetworkStream(second))[4]);  // a new hello
        // The delay gives any extra Disconnected event time to be raised, so the count shows the
        // reset was reported once, not once per failure path.
        await Task.Delay(300);
        Assert.Equal(1, Volatile.Read(ref disconnects));
    }
    [Fact]
    public void OpenAsync_with_an_unknown_host_throws_to_the_caller()
    {
        using var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0");

        // The .invalid domain never resolves, and the SocketException is expected to be thrown by
        // OpenAsync itself rather than lost on a background task.
        Assert.ThrowsAny<SocketException>(() => client.OpenAsync("unknown.invalid", 1436));
    }

    [Fact]
    public async Task Connects_to_an_IP_address_that_has_no_host_name()
    {
        // The client is expected to connect by the literal loopback address even though no host
        // name maps to 127.0.0.2.
        var listener = new TcpListener(IPAddress.Parse("127.0.0.2"), 0);
        listener.Start();
        using var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0");

        client.OpenAsync("127.0.0.2", ((IPEndPoint)listener.LocalEndpoint).Port);

        using var sock = await listener.AcceptSocketAsync().WaitAsync(Timeout);
        listener.Stop();
        Assert.Equal(1, ReadNode(new NetworkStream(sock))[4]);  // the hello
    }

    [Fact]
    public async Task Close_while_reconnecting_ends_Run()
    {
        using var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        // A backlog of 0 keeps the listener's queue as short as the OS allows, so one extra
        // pending connection is enough to stall the client's reconnect.
        listener.Listen(0);
        var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0") { WaitLoopTime = 100 };
        var disconnected = new SemaphoreSlim(0);
        client.Disconnected += (s, e) => disconnected.Release();

        client.OpenAsync("localhost", ((IPEndPoint)listener.LocalEndPoint).Port);
        using var waiting = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        using (var first = await listener.AcceptAsync().WaitAsync(Timeout))
        {
            ReadNode(new NetworkStream(first));
            waiting.Connect(listener.LocalEndPoint);  // fills the backlog, so the reconnect waits
        }
        // The first Disconnected comes from the closed first connection. The client's reconnect
        // then waits behind the full backlog for 500 ms before Close. A second Disconnected within
        // Timeout is taken as the sign that Run ended.
        Assert.True(await disconnected.WaitAsync(Timeout));
        await Task.Delay(500);
        client.Close();

        Assert.True(await disconnected.WaitAsync(Timeout), "Run did not end");
    }

    [Fact]
    public async Task Autodetect_connects_to_the_port_of_the_beacon()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var unused = new TcpListener(IPAddress.Loopback, 0);
        unused.Start();
        // This port was just freed by stopping a listener, so a direct connect to it fails and the
        // client can reach the real listener only through the beacon.
        int closedPort = ((IPEndPoint)unused.LocalEndpoint).Port;
        unused.Stop();
        using var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0") { Autodetect = true, WaitLoopTime = 100 };

        client.OpenAsync("localhost", closedPort);
        var accept = listener.AcceptSocketAsync();
        using var udp = new UdpClient();
        byte[] beacon = Encoding.UTF8.GetBytes($"ZusiSim/{((IPEndPoint)listener.LocalEndpoint).Port}");
        // The beacon "ZusiSim/<port>", the same form SimServer.StartBeacon sends, is repeated
        // every 100 ms, up to 100 times, until the accept completes. Repeating it covers the case
        // where the client's receiver starts listening after the first sends.
        for (int i = 0; i < 100 && !accept.IsCompleted; i++)
        {
            udp.Send(beacon, beacon.Length, new IPEndPoint(IPAddress.Loopback, BeaconReceiver.BeaconPort));
            await Task.WhenAny(accept, Task.Delay(100));
        }

        using var sock = await accept.WaitAsync(Timeout);
        listener.Stop();
        Assert.Equal(1, ReadNode(new NetworkStream(sock))[4]);  // the hello
    }
}
