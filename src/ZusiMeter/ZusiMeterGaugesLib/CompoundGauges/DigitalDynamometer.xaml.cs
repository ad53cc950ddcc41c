using System;
using System.Linq;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class DigitalDynamometer : DigitalGaugeControlBase
    {
        public DigitalDynamometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint selectedNotch)
        {
            // The ID index is capped at 8, while the name uses selectedNotch >> 1; notches above 9
            // keep the previous name.
            uint alternative = Math.Min(selectedNotch, 8);

            ZFtdID id;
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)alternative);

            switch (selectedNotch >> 1)
            {
                case 0: device.GaugeName = "Zugkraft Gesamt"; break;
                case 1: device.GaugeName = "Zugkraft pro Achse"; break;
                case 2: device.GaugeName = "Zug-/Bremskraftsoll Gesamt"; break;
                case 3: device.GaugeName = "Zug-/Bremskraftsoll pro Achse"; break;
                case 4: device.GaugeName = "Zugkraftvorschlag Autopilot"; break;
            }

            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
    }
}
