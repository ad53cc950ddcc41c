/*
 * Decodes the first child of a program-data message into id/value pairs in received order.
 * Zugdatei and Zugnummer are read as strings, the Buchfahrplan bytes are loaded as XML through
 * ReadBuchfahrplan, and every other ID keeps its raw byte array.
 */
namespace ZusiFahrpultLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using log4net;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Decoded program data (2.12): Zugdatei and Zugnummer as strings, the Buchfahrplan parsed from
    /// its XML, anything else as raw bytes.
    /// </summary>
    public class ProgData
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ProgData));
        private readonly List<ProgIdValuePair> _values = new List<ProgIdValuePair>();

        public IEnumerable<ProgIdValuePair> Values => _values;

        public ProgData(ZusiRemoteControlNode root)
        {
            foreach (var a in (root[0]?.Children ?? Enumerable.Empty<IZusiRemoteControlItem>()).OfType<ZusiRemoteControlCommonAttribute>())
            {
                // Unknown IDs are cast without a check and fall to the raw-bytes branch.
                var id = (ZProgID)a.ID;
                object value = id switch
                {
                    ZProgID.Zugdatei or ZProgID.Zugnummer => a.GetValue<string>(),
                    ZProgID.Buchfahrplan => ReadBuchfahrplan(a.Value),
                    _ => a.Value
                };
                _values.Add(new ProgIdValuePair(id, value));
            }
        }

        private static ZusiKlassenLib.Buchfahrplan.Buchfahrplan ReadBuchfahrplan(byte[] xml)
        {
            try
            {
                using var ms = new MemoryStream(xml);
                return ZusiKlassenLib.Buchfahrplan.Buchfahrplan.Load(ms);
            }
            catch (Exception ex)
            {
                // A load failure is logged and yields null, so the pair is still added with a null
                // value instead of stopping the whole message.
                _log.Error("Buchfahrplan could not be read: " + ex.Message);
                return null;
            }
        }
    }
}
