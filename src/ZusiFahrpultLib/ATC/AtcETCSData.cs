/*
 * Holds the ETCS settings and running data. Each object is filled by Update from a source of its
 * own type that carries the received protocol items. Attribute IDs choose the property, and word
 * values are cast to ETCSLevel. Running data also passes its sub-nodes 0x17 and 0x18 to EL-order
 * and function-check objects, which are created once and kept for the object's lifetime.
 */
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// ETCS settings (101.4): the level.
    /// </summary>
    public class AtcETCSSettings : ZusiRemoteObject
    {
        private ETCSLevel _level;

        public ETCSLevel Level { get => _level; private set => SetValue(ref _level, value); }

        public AtcETCSSettings()
        {
        }

        public AtcETCSSettings(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes)
        {
        }

        /// <summary>
        /// Only a source of the same type is read. Other attribute IDs and all nodes are skipped,
        /// so a value that is not received keeps its previous state.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSSettings other)
            {
                foreach (var i in other._receivedData)
                {
                    if (i is ZusiRemoteControlCommonAttribute a)
                    {
                        switch (a.ID)
                        {
                            case 0x0B: Level = (ETCSLevel)a.GetValue<ushort>(); break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// ETCS running data (101.5): active level, target distance, EL order and function
    /// check.
    /// </summary>
    public class AtcETCSRunningData : ZusiRemoteObject
    {
        private ETCSLevel _level;
        private float _zielweg;

        public ETCSLevel Level { get => _level; private set => SetValue(ref _level, value); }
        /// <summary>m</summary>
        public float Zielweg { get => _zielweg; private set => SetValue(ref _zielweg, value); }
        public AtcETCSELOrder ELOrder { get; } = new AtcETCSELOrder();
        public AtcETCSFunctionCheck FunctionCheck { get; } = new AtcETCSFunctionCheck();

        public AtcETCSRunningData()
        {
        }

        public AtcETCSRunningData(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes)
        {
        }

        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSRunningData other)
            {
                foreach (var i in other._receivedData)
                {
                    if (i is ZusiRemoteControlCommonAttribute a)
                    {
                        switch (a.ID)
                        {
                            // In running data the level comes under attribute 1, whereas the
                            // settings carry it under 0x0B.
                            case 1: Level = (ETCSLevel)a.GetValue<ushort>(); break;
                            case 0x0A: Zielweg = a.GetValue<float>(); break;
                        }
                    }
                    else if (i is ZusiRemoteControlNode n && n.ID == 0x17)
                    {
                        // The node is wrapped in a new object and merged into the existing
                        // ELOrder, so the reference handed out by the get-only property never
                        // changes.
                        ELOrder.Update(new AtcETCSELOrder(n));
                    }
                    else if (i is ZusiRemoteControlNode f && f.ID == 0x18)
                    {
                        // Node 0x18 is merged in place the same way; if a node has any other ID,
                        // or there are several nodes with these IDs, each one is handled in turn.
                        FunctionCheck.Update(new AtcETCSFunctionCheck(f));
                    }
                }
            }
        }
    }
}
