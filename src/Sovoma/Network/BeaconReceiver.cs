using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Sovoma.Network;

/// <summary>
/// Listens for UDP beacon datagrams on BeaconPort and hands each one to BeaconSignalReceived
/// until a handler accepts it.
/// </summary>
public class BeaconReceiver : Disposable
{
    public const int BeaconPort = 1437;

    private UdpClient _udp;
    private bool _disposed;

    public event EventHandler<BeaconSignalReceivedEventArgs> BeaconSignalReceived;

    public bool IsListening { get; private set; }
    public IPEndPoint RemoteEndPoint { get; private set; }

    /// <summary>
    /// Completes with true once a handler sets IsValid, with false when the receiver is disposed
    /// or the port cannot be opened.
    /// </summary>
    public async Task<bool> ReceiveAsync()
    {
        if (_disposed || IsListening)
            return false;

        IsListening = true;
        try
        {
            _udp = new UdpClient();
            _udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _udp.Client.Bind(new IPEndPoint(IPAddress.Any, BeaconPort));

            while (!_disposed)
            {
                var result = await _udp.ReceiveAsync();
                var e = new BeaconSignalReceivedEventArgs(Encoding.UTF8.GetString(result.Buffer), result.RemoteEndPoint.Address);
                BeaconSignalReceived?.Invoke(this, e);
                if (e.IsValid)
                {
                    RemoteEndPoint = e.RemoteEndPoint;
                    return true;
                }
            }
        }
        catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
        {
        }
        finally
        {
            IsListening = false;
            _udp?.Dispose();
            _udp = null;
        }
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _disposed = true;
            _udp?.Dispose();
        }
    }
}
