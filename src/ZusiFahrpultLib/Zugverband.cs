namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;
    using ZusiKlassenLib.Vehicle;

    /// <summary>
    /// Status Zugverband (node 142): the vehicles in train order and the effective brake setting.
    /// </summary>
    public class Zugverband : ZusiRemoteObject
    {
        private List<ZugverbandFahrzeug> _fahrzeuge = new List<ZugverbandFahrzeug>();
        private Bremsstellung _effectiveBrakeSetting;

        public IReadOnlyList<ZugverbandFahrzeug> Fahrzeuge => _fahrzeuge;
        public Bremsstellung EffectiveBrakeSetting { get => _effectiveBrakeSetting; private set => SetValue(ref _effectiveBrakeSetting, value); }

        public Zugverband() { }

        internal Zugverband(IEnumerable<IZusiRemoteControlItem> nodes) : base(nodes) { }

        /// <summary>
        /// Takes the brake setting, and the vehicle list when the source has one that differs.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is not Zugverband other)
                return;
            foreach (var a in other._receivedData.OfType<ZusiRemoteControlCommonAttribute>())
            {
                if (a.ID == 3)
                    EffectiveBrakeSetting = (Bremsstellung)a.GetValue<ushort>();
            }

            var fahrzeuge = other._receivedData.OfType<ZusiRemoteControlNode>().Where(n => n.ID == 1).Select(n => new ZugverbandFahrzeug(n)).ToList();
            if (fahrzeuge.Count > 0 && !fahrzeuge.Select(f => (f.Datei, f.Length)).SequenceEqual(_fahrzeuge.Select(f => (f.Datei, f.Length))))
            {
                _fahrzeuge = fahrzeuge;
                RaisePropertyChanged(nameof(Fahrzeuge));
            }
        }
    }

    /// <summary>
    /// One vehicle of the Zugverband: its file and length (m).
    /// </summary>
    public class ZugverbandFahrzeug
    {
        public string Datei { get; }
        public float Length { get; }

        internal ZugverbandFahrzeug(ZusiRemoteControlNode node)
        {
            foreach (var a in node.Children.OfType<ZusiRemoteControlCommonAttribute>())
            {
                switch (a.ID)
                {
                    case 1: Datei = a.GetValue<string>(); break;
                    case 0x11: Length = a.GetValue<float>(); break;
                }
            }
        }
    }
}
