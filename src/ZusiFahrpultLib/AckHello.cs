/*
 * Reads Zusi's hello reply from the root's first child by attribute ID; a missing child leaves all
 * three properties at their defaults, and a repeated ID overwrites the earlier value.
 */
namespace ZusiFahrpultLib
{
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Zusi's answer to the hello (1.2): version, connection info and the result byte (0 = accepted).
    /// </summary>
    public class AckHello
    {
        public string ZusiVersion { get; }
        public string ConnectionInfo { get; }
        public bool Accepted { get; }

        public AckHello(ZusiRemoteControlNode root)
        {
            foreach (var a in (root[0]?.Children ?? Enumerable.Empty<IZusiRemoteControlItem>()).OfType<ZusiRemoteControlCommonAttribute>())
            {
                switch (a.ID)
                {
                    case 1: ZusiVersion = a.GetValue<string>(); break;
                    case 2: ConnectionInfo = a.GetValue<string>(); break;
                    // An empty result attribute is read as rejected rather than decoded.
                    case 3: Accepted = a.DataSize > 0 && a.GetValue<byte>() == 0; break;
                }
            }
        }
    }
}
