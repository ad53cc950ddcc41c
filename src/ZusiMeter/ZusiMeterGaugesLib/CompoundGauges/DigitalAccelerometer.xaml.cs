/*
 * Selects one of six acceleration readings for a digital display. The selector is halved and the
 * ID index is capped at 5, while the caption and unit follow the uncapped half. The value is
 * refreshed when the chosen ID isn't None.
 */
using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class DigitalAccelerometer : DigitalGaugeControlBase
    {
        public DigitalAccelerometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            value >>= 1;

            // Capping keeps ElementAt within six entries; selector 14 halves to 7, reads ID index
            // 5 (the Z axis) but matches no case, so the caption and unit stay as before.
            uint alternativeValue = Math.Min(value, 5);

            ZFtdID id;
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)alternativeValue);

            switch (value)
            {
                case 0: device.GaugeName = "Fahren/Bremsen"; device.Unit = MeasuringUnit.Beschleunigung; break;
                case 1: device.GaugeName = "Seitenbeschl."; device.Unit = MeasuringUnit.Beschleunigung; break;
                case 2: device.GaugeName = "Vertikalbeschl."; device.Unit = MeasuringUnit.Beschleunigung; break;
                case 3: device.GaugeName = "Drehbeschl. X-Achse"; device.Unit = MeasuringUnit.Drehbeschleunigung; break;
                case 4: device.GaugeName = "Drehbeschl. Y-Achse"; device.Unit = MeasuringUnit.Drehbeschleunigung; break;
                case 5: device.GaugeName = "Drehbeschl. Z-Achse"; device.Unit = MeasuringUnit.Drehbeschleunigung; break;
            }

            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
    }
}
