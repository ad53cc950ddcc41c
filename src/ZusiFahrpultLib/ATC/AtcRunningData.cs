/*
 * Keeps the PZB/LZB running data. Update copies the lamp and Melderbild attributes from a source
 * AtcRunningData and turns its nodes 0x13 and 0x28 into small immutable objects.
 * AtcLZBTransmissionFailure and AtcLZBFunctionCheck each read one value from their node through a
 * static helper. The running data compares that value with the current object before building a
 * replacement, so the two properties change identity only when their state changes.
 */
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// PZB/LZB running data (101.3): the lamps, the Melderbild, an LZB transmission failure (node
    /// 0x13) and a running function check (node 0x28); both are null while Zusi does not send them.
    /// </summary>
    public class AtcRunningData : ZusiRemoteObject
    {
        private bool _lm1000Hz;
        private bool _lmu;
        private bool _lmm;
        private bool _lmo;
        private ATCMelderbild _info;
        private AtcLZBTransmissionFailure _transmissionFailure;
        private AtcLZBFunctionCheck _functionCheck;

        public bool LM1000Hz { get => _lm1000Hz; private set => SetValue(ref _lm1000Hz, value); }
        public bool LMU { get => _lmu; private set => SetValue(ref _lmu, value); }
        public bool LMM { get => _lmm; private set => SetValue(ref _lmm, value); }
        public bool LMO { get => _lmo; private set => SetValue(ref _lmo, value); }
        public ATCMelderbild Info { get => _info; private set => SetValue(ref _info, value); }
        public AtcLZBTransmissionFailure TransmissionFailure { get => _transmissionFailure; private set => SetValue(ref _transmissionFailure, value); }
        public AtcLZBFunctionCheck FunctionCheck { get => _functionCheck; private set => SetValue(ref _functionCheck, value); }

        public AtcRunningData()
        {
        }

        internal AtcRunningData(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

        public override void Update(IUpdateable source)
        {
            // Any other source type is ignored.
            if (source is not AtcRunningData other)
                return;

            // Attributes are taken in received order, so an ID seen twice leaves the last value,
            // and lamps that are not sent keep their previous state.
            foreach (var a in other._receivedData.OfType<ZusiRemoteControlCommonAttribute>())
            {
                switch (a.ID)
                {
                    case 5: LM1000Hz = a.GetValue<bool>(); break;
                    case 6: LMU = a.GetValue<bool>(); break;
                    case 7: LMM = a.GetValue<bool>(); break;
                    case 8: LMO = a.GetValue<bool>(); break;
                    case 0x0C: Info = (ATCMelderbild)a.GetValue<byte>(); break;
                }
            }

            // A new object replaces the old one only when the state differs, so PropertyChanged
            // tells of real changes.
            var nodes = other._receivedData.OfType<ZusiRemoteControlNode>();
            // Only the first node with each ID counts; later duplicates are ignored.
            var failure = nodes.FirstOrDefault(n => n.ID == 0x13);
            var check = nodes.FirstOrDefault(n => n.ID == 0x28);
            var status = failure == null ? (AtcLZBTransmissionFailureStatus?)null : AtcLZBTransmissionFailure.ReadStatus(failure);
            // This is a lifted comparison of nullable enums: null against a present failure, or
            // two different states, both count as a change. For example, Normal received while
            // Status is already Normal creates nothing.
            if (status != TransmissionFailure?.Status)
                TransmissionFailure = status == null ? null : new AtcLZBTransmissionFailure(status.Value);
            // A check node that is present but has no child with ID 1 gives false rather than
            // null, so FunctionCheck then becomes an object with AllFlashing false.
            bool? allFlashing = check == null ? null : AtcLZBFunctionCheck.IsAllFlashing(check);
            if (allFlashing != FunctionCheck?.AllFlashing)
                FunctionCheck = allFlashing == null ? null : new AtcLZBFunctionCheck(allFlashing.Value);
        }
    }

    /// <summary>
    /// LZB transmission failure (101.3.0x13): its state.
    /// </summary>
    public class AtcLZBTransmissionFailure
    {
        public AtcLZBTransmissionFailureStatus Status { get; }

        internal AtcLZBTransmissionFailure(AtcLZBTransmissionFailureStatus status) => Status = status;

        internal static AtcLZBTransmissionFailureStatus ReadStatus(ZusiRemoteControlNode node)
        {
            var a = node.Children.OfType<ZusiRemoteControlCommonAttribute>().FirstOrDefault(x => x.ID == 2);
            // A failure node without attribute 2 is read as Normal, so it still produces a
            // non-null TransmissionFailure.
            return a != null ? (AtcLZBTransmissionFailureStatus)a.GetValue<ushort>() : AtcLZBTransmissionFailureStatus.Normal;
        }
    }

    /// <summary>
    /// LZB function check (101.3.0x28): AllFlashing while its sub-node 1 is present.
    /// </summary>
    public class AtcLZBFunctionCheck
    {
        public bool AllFlashing { get; }

        internal AtcLZBFunctionCheck(bool allFlashing) => AllFlashing = allFlashing;

        /// <summary>
        /// Any child with ID 1 counts, whether it is an attribute or a node.
        /// </summary>
        internal static bool IsAllFlashing(ZusiRemoteControlNode node) => node.Children.Any(c => c.ID == 1);
    }
}
