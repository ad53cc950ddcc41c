/*
 * Points a digital pressure gauge at one of six fixed pressure sources with a matching label,
 * chosen by the halved value, and reads it at once; values past the known cases leave the gauge
 * untouched.
 */
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalManometer.xaml
    /// </summary>
    public partial class DigitalManometer : DigitalGaugeControlBase
    {
        public DigitalManometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Starts as None so a value outside the cases changes neither FtdID nor name and
            // triggers no update.
            ZFtdID newId = ZFtdID.None;
            // Each pair of values picks one source, e.g. 6 or 7 → 6 >> 1 = 3 → brake cylinder
            // pressure labelled Bremszylinder; from 12 on no case matches.
            switch (value >> 1)
            {
                case 0:
                    device.FtdID = newId = ZFtdID.PressureBC;
                    device.GaugeName = "HLL";
                    break;
                case 1:
                    device.FtdID = newId = ZFtdID.PressureBP;
                    device.GaugeName = "HBL";
                    break;
                case 2:
                    device.FtdID = newId = ZFtdID.PressureHBB;
                    device.GaugeName = "Hilfsluftbehälter";
                    break;
                case 3:
                    device.FtdID = newId = ZFtdID.PressureZYL1;
                    device.GaugeName = "Bremszylinder";
                    break;
                case 4:
                    device.FtdID = newId = ZFtdID.PressureZB;
                    device.GaugeName = "Zeitbehälter";
                    break;
                case 5:
                    device.FtdID = newId = ZFtdID.PressureRef;
                    device.GaugeName = "Soll HLL";
                    break;
            }
            // Only a matched case sets newId, so UpdateValue runs just after a real switch.
            if (newId != ZFtdID.None)
            {
                device.UpdateValue(newId);
            }
        }
    }
}
