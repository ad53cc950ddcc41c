/*
 * Holds the Fahrsperre state. Update reads the Bauart attribute, plus the lamp and forced-braking
 * flags, from a source AtcFahrsperre that was built around one received node.
 */
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Status Zugbeeinflussung of the Bauart Fahrsperre (101): lamp and forced braking from the
    /// running-data node 0x0B.
    /// </summary>
    public class AtcFahrsperre : ZusiRemoteObject
    {
        private string _bauart;
        private bool _melder;
        private bool _zwangsbremsung;

        public string Bauart { get => _bauart; private set => SetValue(ref _bauart, value); }
        public bool Melder { get => _melder; private set => SetValue(ref _melder, value); }
        public bool Zwangsbremsung { get => _zwangsbremsung; private set => SetValue(ref _zwangsbremsung, value); }

        public AtcFahrsperre()
        {
        }

        internal AtcFahrsperre(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

        public override void Update(IUpdateable source)
        {
            // A source of any other type leaves this object unchanged.
            if (source is not AtcFahrsperre other)
                return;

            foreach (var i in other._receivedData)
            {
                if (i is ZusiRemoteControlCommonAttribute a && a.ID == 1)
                {
                    // Attribute 1 at the outer level is the Bauart as text; it is distinct from
                    // attribute 1 inside node 0x0B.
                    Bauart = a.GetValue<string>();
                }
                else if (i is ZusiRemoteControlNode n && n.ID == 0x0B)
                {
                    // Only attributes directly under node 0x0B are read. ID 1 sets Melder, ID 2
                    // sets Zwangsbremsung, other IDs are ignored, and a missing attribute leaves
                    // its flag as it was.
                    foreach (var b in n.Children.OfType<ZusiRemoteControlCommonAttribute>())
                    {
                        if (b.ID == 1)
                            Melder = b.GetValue<bool>();
                        else if (b.ID == 2)
                            Zwangsbremsung = b.GetValue<bool>();
                    }
                }
            }
        }
    }
}
