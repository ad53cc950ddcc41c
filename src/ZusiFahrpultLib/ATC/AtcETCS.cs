/*
 * Turns received remote-protocol data for ETCS into wrapper objects. AtcETCS looks in each given
 * node for the item at each of two fixed unique-ID paths. It passes all settings items and all
 * running-data items it finds to their own wrapper objects. AtcETCSELOrder and
 * AtcETCSFunctionCheck each turn one received one-byte attribute into an enum property. Each of
 * these two classes changes its value only inside Update, which reads the attributes held by
 * another instance of the same type.
 */
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcETCS : AtcObject
    {
        /// <summary>
        /// The path is given root-first and is matched against each child's full UniqueID. Only an
        /// item with its own ID 4, reached through nodes 2, 10 and 101, qualifies.
        /// </summary>
        private static readonly ZusiRemoteID _uidETCSSettings = new ZusiRemoteID(2, 10, 101, 4);
        private static readonly ZusiRemoteID _uidETCSRunningData = new ZusiRemoteID(2, 10, 101, 5);

        public AtcETCS(string bauart, IEnumerable<ZusiRemoteControlNode> nodes) :
            base(bauart)
        {
            // The subtree search runs twice per node, once in Where and once in Select. Nodes that
            // lack the item are dropped rather than passed on as null.
            _settings = new AtcETCSSettings(nodes.Where(n => n[_uidETCSSettings] != null).Select(n => n[_uidETCSSettings]));
            _runningData = new AtcETCSRunningData(nodes.Where(n => n[_uidETCSRunningData] != null).Select(n => n[_uidETCSRunningData]));
        }
    }

    public class AtcETCSELOrder : ZusiRemoteObject
    {
        private ETCSELOrder _order;

        public ETCSELOrder Order
        {
            get => _order;
            // Only Update changes the value, and the equality check keeps repeated identical
            // updates from raising PropertyChanged.
            private set
            {
                if (_order != value)
                {
                    _order = value;
                    RaisePropertyChanged(nameof(Order));
                }
            }
        }

        public AtcETCSELOrder()
        {
        }

        internal AtcETCSELOrder(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

        /// <summary>
        /// A source of any other type is ignored without notice. Every attribute with ID 1
        /// overwrites Order, so with duplicates the last one wins, and other IDs and non-attribute
        /// items are skipped. An empty payload reads as byte 0, which becomes the enum's zero
        /// value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSELOrder other)
            {
                foreach (var i in other._receivedData)
                {
                    if (i is ZusiRemoteControlCommonAttribute a)
                    {
                        switch (a.ID)
                        {
                            case 1: // ELOrder
                                Order = (ETCSELOrder)a.GetValue<byte>();
                                break;
                        }
                    }
                }
            }
        }
    }

    public class AtcETCSFunctionCheck : ZusiRemoteObject
    {
        private ETCSFunctionCheckStatus _status;

        public ETCSFunctionCheckStatus Status
        {
            get => _status;
            private set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        public AtcETCSFunctionCheck()
        {
        }

        internal AtcETCSFunctionCheck(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

        /// <summary>
        /// Uses the same rules as AtcETCSELOrder.Update: only a source of the same type counts, the
        /// last attribute with ID 1 wins, and an empty payload maps to the enum's zero value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSFunctionCheck other)
            {
                foreach (var i in other._receivedData)
                {
                    if (i is ZusiRemoteControlCommonAttribute a)
                    {
                        switch (a.ID)
                        {
                            case 1: // FunctionCheckStatus
                                Status = (ETCSFunctionCheckStatus)a.GetValue<byte>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
