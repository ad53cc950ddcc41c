using System;
using System.Linq;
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

    private static byte[] AckHello(byte result) =>
        Node(1, Node(2, Attr(1, Text("3.6.0.0")), Attr(2, Text("0")), Attr(3, Byte(result))));

    private static async Task<(FahrpultClient client, NetworkStream peer, ClientConnectedEventArgs connected)> Connect(byte helloResult)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0");
        client.SetNeededData(new[] { ZFtdID.Geschwindigkeit, ZFtdID.StatusSifa });
        var connected = new TaskCompletionSource<ClientConnectedEventArgs>();
        client.ClientConnected += (s, e) => connected.TrySetResult(e);

        client.OpenAsync("localhost", ((IPEndPoint)listener.LocalEndpoint).Port);
        var peer = new NetworkStream(await listener.AcceptSocketAsync().WaitAsync(Timeout), true);
        listener.Stop();

        byte[] hello = ReadNode(peer);
        Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 }, hello.Take(12));  // root 1, HELLO 1
        peer.Write(AckHello(helloResult));
        if (helloResult == 0)
        {
            byte[] needed = ReadNode(peer);
            Assert.Equal(Node(2, Node(3, Node(10, Attr(1, Word(1)), Attr(1, Word(100))))), needed);
            peer.Write(Node(2, Node(4, Attr(1, Byte(0)))));
        }
        return (client, peer, await connected.Task.WaitAsync(Timeout));
    }

    [Fact]
    public async Task Handshake_and_cab_data_are_decoded()
    {
        var (client, peer, connected) = await Connect(0);
        using (client)
        using (peer)
        {
            Assert.True(connected.AckHello.Accepted);
            Assert.Equal("3.6.0.0", connected.AckHello.ZusiVersion);
            Assert.True(connected.AckNeededData.Accepted);

            var ftd = new TaskCompletionSource<FtdDataReceivedEventArgs>();
            client.FtdDataReceived += (s, e) => ftd.TrySetResult(e);
            peer.Write(Node(2, Node(10, Attr(1, Single(12.5f)), Node(100, Attr(2, Byte(1)), Attr(3, Byte(1))))));

            var values = (await ftd.Task.WaitAsync(Timeout)).Values.ToList();
            Assert.Equal(12.5f, values.Single(v => v.ID == ZFtdID.Geschwindigkeit).GetValue<float>());
            var sifa = Assert.IsType<Sifa>(values.Single(v => v.ID == ZFtdID.StatusSifa).Value);
            Assert.True(sifa.LMSifa);
            Assert.Equal(StatusSifaHupe.Warnung, sifa.Hupe);
        }
    }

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
            ReadNode(new NetworkStream(first));
            first.LingerState = new LingerOption(true, 0);  // close with a reset
        }

        using var second = await listener.AcceptSocketAsync().WaitAsync(Timeout);
        listener.Stop();
        Assert.Equal(1, ReadNode(new NetworkStream(second))[4]);  // a new hello
        await Task.Delay(300);
        Assert.Equal(1, Volatile.Read(ref disconnects));
    }
    [Fact]
    public async Task Autodetect_connects_to_the_port_of_the_beacon()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var unused = new TcpListener(IPAddress.Loopback, 0);
        unused.Start();
        int closedPort = ((IPEndPoint)unused.LocalEndpoint).Port;
        unused.Stop();
        using var client = new FahrpultClient(ParsingMode.Internal, "Test", "1.0") { Autodetect = true, WaitLoopTime = 100 };

        client.OpenAsync("localhost", closedPort);
        var accept = listener.AcceptSocketAsync();
        using var udp = new UdpClient();
        byte[] beacon = Encoding.UTF8.GetBytes($"ZusiSim/{((IPEndPoint)listener.LocalEndpoint).Port}");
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
