/*
 * Switches a digital voltage gauge between up to four additional IDs, labels it by the halved
 * value, and reads the chosen ID when it is not None.
 */
using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalVoltmeter.xaml
    /// </summary>
    public partial class DigitalVoltmeter : DigitalGaugeControlBase
    {
        public DigitalVoltmeter()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Clamped at 3, so indices 0 to 3 are reachable and larger values stay on index 3.
            uint index = Math.Min(value, 3);
            ZFtdID newId = device.GetAdditionalIDs().ElementAt((int)index);
            device.FtdID = newId;
            // The index is not halved but the label is, so each label covers two IDs: 0–1
            // Fahrleitung, 2–3 Motor, e.g. 3 → Motor with index 3.
            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Fahrleitung";
                    break;
                case 1:
                    device.GaugeName = "Motor";
                    break;
            }
            if (newId != ZFtdID.None)
            {
                device.UpdateValue(newId);
            }
        }
    }
}
