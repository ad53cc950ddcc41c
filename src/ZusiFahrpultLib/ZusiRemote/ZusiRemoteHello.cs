/*
 * Builds the handshake node with ID 1, holding the protocol version 2, client type, client name
 * and client version as attributes 1 to 4. The properties read children by zero-based position, so
 * index 1 is attribute 2, the client type, and indices 2 and 3 are the name and version strings.
 */
using System;

namespace ZusiFahrpultLib.ZusiRemote
{
    internal sealed class ZusiRemoteHello : ZusiRemoteControlNode
    {
        public ZusiRemoteClientType ClientType => (ZusiRemoteClientType)GetValue<UInt16>(1);
        public string ClientName => GetValue<string>(2);
        public string ClientVersion => GetValue<string>(3);

        /// <summary>
        /// Uses ZusiRemoteClientType.Fahrpult as the client type.
        /// </summary>
        public ZusiRemoteHello(string clientName, string clientVersion) :
            this(ZusiRemoteClientType.Fahrpult, clientName, clientVersion)
        { }

        public ZusiRemoteHello(ZusiRemoteClientType clientType, string clientName, string clientVersion) :
            base(1)
        {
            AddChild(new ZusiRemoteControlAttribute<UInt16>(1, 2)); // Protokollversion, aktuell "2"
            AddChild(new ZusiRemoteControlAttribute<UInt16>(2, (ushort)clientType));
            AddChild(new ZusiRemoteControlAttributeString(3, clientName));
            AddChild(new ZusiRemoteControlAttributeString(4, clientVersion));
        }
    }
}
