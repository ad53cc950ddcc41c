/*
 * Train-information display that passes the halved value to UpdateDisplay.
 */
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalZugInfo.xaml
    /// </summary>
    public partial class DigitalZugInfo : DigitalGaugeControlBase
    {
        public DigitalZugInfo()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Halving pairs the values, so 0–1 give display 0 and 2–3 give 1.
            device.UpdateDisplay(value >> 1);
        }
    }
}
