/*
 * Holds the emergency brake system state with change notification. The internal constructor keeps
 * the received node's children and fills the properties through Update(this). A long-lived
 * instance later calls Update with a freshly received one to copy values over, and each setter
 * raises PropertyChanged only on change.
 */
namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Status Notbremssystem (node 34): Bauart, state and the two lamps.
    /// </summary>
    public class Notbremssystem : ZusiRemoteObject
    {
        private string _bauart;
        private byte _status;
        private StatusMelder _lmSystemBereit;
        private StatusMelder _lmNotbremsung;

        public string Bauart { get => _bauart; private set => SetValue(ref _bauart, value); }
        /// <summary>0 NBÜ off, 1 NBÜ ready, 2 emergency brake pulled, 3 brake acts (NBÜ ready), 4 NBÜ activated, 5 brake acts (NBÜ off), 6 permanently activated.</summary>
        public byte Status { get => _status; private set => SetValue(ref _status, value); }
        public StatusMelder LMSystemBereit { get => _lmSystemBereit; private set => SetValue(ref _lmSystemBereit, value); }
        public StatusMelder LMNotbremsung { get => _lmNotbremsung; private set => SetValue(ref _lmNotbremsung, value); }

        public Notbremssystem() { }

        internal Notbremssystem(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes) { }

        public override void Update(IUpdateable source)
        {
            // A source of another type is ignored, leaving all properties unchanged.
            if (source is not Notbremssystem other)
                return;
            // Only IDs present in the source are applied, so a partial message leaves the other
            // properties at their previous values.
            foreach (var item in other._receivedData)
            {
                if (item is not ZusiRemoteControlCommonAttribute a)
                    continue;
                switch (a.ID)
                {
                    case 1: Bauart = a.GetValue<string>(); break;
                    case 2: Status = a.GetValue<byte>(); break;
                    case 6: LMSystemBereit = (StatusMelder)a.GetValue<byte>(); break;
                    case 7: LMNotbremsung = (StatusMelder)a.GetValue<byte>(); break;
                }
            }
        }
    }
}
