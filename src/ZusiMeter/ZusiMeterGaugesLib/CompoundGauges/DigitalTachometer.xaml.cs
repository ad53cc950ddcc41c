/*
 * Sets the label and the extra reading of a digital speed gauge by the halved value, leaving its
 * main data source as it is.
 */
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalTachometer.xaml
    /// </summary>
    public partial class DigitalTachometer : DigitalGaugeControlBase
    {
        public DigitalTachometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Pairs of values pick the extra reading and its label: 0–1 none, 2–3 kilometre
            // counter, 4–5 track maximum speed, 6–7 AFB target speed; 8 and above match no case
            // and leave both unchanged.
            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Geschwindigkeit";
                    device.ExtraSource = TachometerExtraSource.None;
                    break;
                case 1:
                    device.GaugeName = "Geschw./Weg";
                    device.ExtraSource = TachometerExtraSource.KilometerCounter;
                    break;
                case 2:
                    device.GaugeName = "Geschw./max. Geschw.";
                    device.ExtraSource = TachometerExtraSource.TrackMaxSpeed;
                    break;
                case 3:
                    device.GaugeName = "Geschw./AFB-Sollgeschw.";
                    device.ExtraSource = TachometerExtraSource.AFBTargetSpeed;
                    break;
            }
        }
    }
}
