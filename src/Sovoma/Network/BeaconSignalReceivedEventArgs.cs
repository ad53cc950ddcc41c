using System;
using System.Net;

namespace Sovoma.Network;

/// <summary>
/// One received beacon datagram. A handler that accepts it sets IsValid and the endpoint to use.
/// </summary>
public class BeaconSignalReceivedEventArgs : EventArgs
{
    public string SignalData { get; }
    public IPAddress Source { get; }
    public IPEndPoint RemoteEndPoint { get; set; }
    public bool IsValid { get; set; }

    public BeaconSignalReceivedEventArgs(string signalData, IPAddress source)
    {
        SignalData = signalData;
        Source = source;
    }
}
