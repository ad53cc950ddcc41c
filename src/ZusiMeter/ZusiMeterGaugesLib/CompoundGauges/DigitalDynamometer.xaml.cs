/*
 * Chooses which force reading a digital gauge shows. It takes the value from the device's
 * additional IDs and one of five captions from the selector, then refreshes the value unless the
 * ID is None.
 */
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

        protected override void UpdateDevice(uint value)
        {
            // The ID index is capped at 8, while the name uses value >> 1; values above 9
            // keep the previous name.
            uint alternative = Math.Min(value, 8);

            ZFtdID id;
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)alternative);

            // Example: selector 7 reads ID index 7 and, since 7 >> 1 = 3, gets the caption of case
            // 3.
            switch (value >> 1)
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
