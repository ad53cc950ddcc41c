/*
 * Holds the door system state with change notification. The internal constructor keeps the
 * received node's children and fills the properties through Update(this), and a long-lived
 * instance takes later readings through Update. Each property changes, and raises PropertyChanged,
 * only when the source carries its ID with a different value, so missing IDs keep old values.
 */
namespace ZusiFahrpultLib
{
    using System;
    using System.Collections.Generic;
    using ZusiFahrpultLib.ZusiRemote;
    using ZusiKlassenLib.Vehicle;

    /// <summary>
    /// Status Türen (node 102). The door system is taken from the Bauart name; names that are not a
    /// DoorSystem member give DoorSystem.Unknown.
    /// </summary>
    public class Tueren : ZusiRemoteObject
    {
        private string _bauart;
        /// <summary>
        /// Derived from Bauart rather than received directly; it is set together with Bauart in
        /// Update.
        /// </summary>
        private DoorSystem _doorSystem;
        private byte _statusLinks;
        private byte _statusRechts;
        private bool _traktionssperre;
        private StatusSeitenwahlschalter _seitenwahlschalter;
        private StatusMelder _lmLinks;
        private StatusMelder _lmRechts;
        private StatusMelder _lmZwangsschliessen;

        public string Bauart { get => _bauart; private set => SetValue(ref _bauart, value); }
        public DoorSystem DoorSystem { get => _doorSystem; private set => SetValue(ref _doorSystem, value); }
        /// <summary>0 closed, 1 opening, 2 open, 3 boarding finished, 4 closing, 5 failed, 6 blocked.</summary>
        public byte StatusLinks { get => _statusLinks; private set => SetValue(ref _statusLinks, value); }
        public byte StatusRechts { get => _statusRechts; private set => SetValue(ref _statusRechts, value); }
        public bool Traktionssperre { get => _traktionssperre; private set => SetValue(ref _traktionssperre, value); }
        public StatusSeitenwahlschalter Seitenwahlschalter { get => _seitenwahlschalter; private set => SetValue(ref _seitenwahlschalter, value); }
        public StatusMelder LMLinks { get => _lmLinks; private set => SetValue(ref _lmLinks, value); }
        public StatusMelder LMRechts { get => _lmRechts; private set => SetValue(ref _lmRechts, value); }
        public StatusMelder LMZwangsschliessen { get => _lmZwangsschliessen; private set => SetValue(ref _lmZwangsschliessen, value); }

        public Tueren() { }

        internal Tueren(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes) { }

        public override void Update(IUpdateable source)
        {
            if (source is not Tueren other)
                return;
            // Attributes are applied in received order, so if ID 1 repeats, the last Bauart and
            // its DoorSystem win; sub-nodes are skipped.
            foreach (var item in other._receivedData)
            {
                if (item is not ZusiRemoteControlCommonAttribute a)
                    continue;
                switch (a.ID)
                {
                    case 1:
                        // Bauart is set first because the next line parses the new value.
                        Bauart = a.GetValue<string>();
                        // A null or unmatched name gives DoorSystem.Unknown. The parse ignores
                        // case and also accepts numeric text, so a Bauart of "3" yields the enum
                        // value 3 whether or not such a member is defined.
                        DoorSystem = Enum.TryParse(Bauart, true, out DoorSystem ds) ? ds : DoorSystem.Unknown;
                        break;
                    case 2: StatusLinks = a.GetValue<byte>(); break;
                    case 3: StatusRechts = a.GetValue<byte>(); break;
                    case 4: Traktionssperre = a.GetValue<bool>(); break;
                    case 5: Seitenwahlschalter = (StatusSeitenwahlschalter)a.GetValue<byte>(); break;
                    case 8: LMLinks = (StatusMelder)a.GetValue<byte>(); break;
                    case 9: LMRechts = (StatusMelder)a.GetValue<byte>(); break;
                    // 0x0B is 11; IDs 6, 7 and 10 are not read here.
                    case 0x0B: LMZwangsschliessen = (StatusMelder)a.GetValue<byte>(); break;
                }
            }
        }
    }
}
