/*
 * Holds the Sifa state with change notification. Constructing from received nodes keeps their
 * children and applies them through Update(this). A long-lived instance then takes each new
 * reading via Update, where only IDs present in the source overwrite properties, and the setters
 * raise PropertyChanged on change.
 */
namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Status Sifa (node 100): Bauart, lamp, horn and the main switch (1 off, 2 on).
    /// </summary>
    public class Sifa : ZusiRemoteObject
    {
        private string _bauart;
        private bool _lmSifa;
        private StatusSifaHupe _hupe;
        private bool? _hauptschalter;

        public string Bauart { get => _bauart; private set => SetValue(ref _bauart, value); }
        public bool LMSifa { get => _lmSifa; private set => SetValue(ref _lmSifa, value); }
        public StatusSifaHupe Hupe { get => _hupe; private set => SetValue(ref _hupe, value); }
        public bool? Hauptschalter { get => _hauptschalter; private set => SetValue(ref _hauptschalter, value); }

        public Sifa() { }

        internal Sifa(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes) { }

        public override void Update(IUpdateable source)
        {
            // Any source that is not a Sifa is ignored.
            if (source is not Sifa other)
                return;
            foreach (var item in other._receivedData)
            {
                if (item is not ZusiRemoteControlCommonAttribute a)
                    continue;
                switch (a.ID)
                {
                    case 1: Bauart = a.GetValue<string>(); break;
                    case 2: LMSifa = a.GetValue<bool>(); break;
                    // The horn byte is cast to StatusSifaHupe without a range check, so unknown
                    // values pass through as numbers.
                    case 3: Hupe = (StatusSifaHupe)a.GetValue<byte>(); break;
                    case 4: Hauptschalter = a.GetValue<bool?>(); break;
                }
            }
        }
    }
}
