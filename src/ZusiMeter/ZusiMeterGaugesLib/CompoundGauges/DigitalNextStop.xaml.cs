/*
 * Next-stop display whose button toggles SetupVolume and whose value sets IsGegengleis.
 */
using ZusiMeter.ZusiMeterGaugesLib.DigitalGauges;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalNextStop.xaml
    /// </summary>
    public partial class DigitalNextStop : DigitalGaugeControlBase
    {
        public DigitalNextStop()
        {
            InitializeComponent();
        }

        private void PB_SetupVolume_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed)
            {
                // Acts on the press only, so one press toggles SetupVolume once.
                device.SetupVolume = !device.SetupVolume;
            }
        }

        protected override void UpdateDevice(uint value)
        {
            // Any nonzero value sets IsGegengleis; the value is not halved here, so 1 already
            // counts.
            device.IsGegengleis = value is not 0;
        }
    }
}
