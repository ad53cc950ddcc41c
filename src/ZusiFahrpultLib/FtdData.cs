/*
 * Turns the first child of a cab-data message into a list of id/value pairs in received order.
 * Plain attributes become floats, except the two pantograph IDs, which become Stromabnehmer
 * objects. Status nodes go to DecodeNode, which builds the matching state object, and DecodeAtc
 * picks the train-control class from its Bauart text. Items with an unhandled node ID give null
 * and are dropped.
 */
namespace ZusiFahrpultLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZusiFahrpultLib.ATC;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Decoded cab data (2.10): each scalar attribute becomes a float, each status node the object
    /// that holds its state.
    /// </summary>
    public class FtdData
    {
        private readonly List<FtdIdValuePair> _values = new List<FtdIdValuePair>();

        public IEnumerable<FtdIdValuePair> Values => _values;

        public FtdData(ZusiRemoteControlNode root)
        {
            foreach (var item in root[0]?.Children ?? Enumerable.Empty<IZusiRemoteControlItem>())
            {
                // The cast accepts any number, so IDs without an enum member still pass through as
                // plain float attributes.
                var id = (ZFtdID)item.ID;
                object value = item switch
                {
                    ZusiRemoteControlCommonAttribute a when id == ZFtdID.Stromabnehmer1 || id == ZFtdID.Stromabnehmer2
                        => new Stromabnehmer(a.GetValue<float>()),
                    ZusiRemoteControlCommonAttribute a => a.GetValue<float>(),
                    ZusiRemoteControlNode n => DecodeNode(id, n),
                    _ => null
                };
                if (value != null)
                    _values.Add(new FtdIdValuePair(id, value));
            }
        }

        private static object DecodeNode(ZFtdID id, ZusiRemoteControlNode node)
        {
            // The state classes take a sequence of nodes and keep their children, so the single
            // node is wrapped; Fahrzeug and the ATC path take the node itself.
            var nodes = new IZusiRemoteControlItem[] { node };
            switch (id)
            {
                case ZFtdID.StatusSifa: return new Sifa(nodes);
                case ZFtdID.StatusTueren: return new Tueren(nodes);
                case ZFtdID.StatusNotbremssystem: return new Notbremssystem(nodes);
                case ZFtdID.StatusFahrzeug: return new Fahrzeug(node);
                case ZFtdID.StatusZugverband: return new Zugverband(nodes);
                case ZFtdID.StatusZugbeeinflussung: return DecodeAtc(node);
                default: return null;
            }
        }

        /// <summary>
        /// The train control's Bauart (attribute 1) chooses the object: ETCS, Fahrsperre, or else
        /// PZB/LZB with the running data of sub-node 3.
        /// </summary>
        private static object DecodeAtc(ZusiRemoteControlNode node)
        {
            // A missing Bauart becomes empty text, which matches neither check and falls to the
            // PZB/LZB path.
            string bauart = node.Children.OfType<ZusiRemoteControlCommonAttribute>().FirstOrDefault(a => a.ID == 1)?.GetValue<string>() ?? string.Empty;

            if (bauart.Contains("ETCS", StringComparison.OrdinalIgnoreCase))
                return new AtcETCS(bauart, new[] { node });
            if (bauart.Contains("Fahrsperre", StringComparison.OrdinalIgnoreCase))
                return new AtcFahrsperre(node);

            var running = node.Children.OfType<ZusiRemoteControlNode>().FirstOrDefault(n => n.ID == 3);
            return new AtcObject(bauart, null, running != null ? new AtcRunningData(running) : null);
        }
    }
}
