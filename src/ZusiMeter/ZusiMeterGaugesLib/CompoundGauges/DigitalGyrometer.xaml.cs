/*
 * Switches a digital gauge between its first two additional IDs by the parity of the value and
 * reads the chosen one at once.
 */
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalGyrometer.xaml
    /// </summary>
    public partial class DigitalGyrometer : DigitalGaugeControlBase
    {
        public DigitalGyrometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Masking with 1 keeps the lowest bit, so even values take index 0 and odd ones index
            // 1, e.g. 5 → index 1.
            device.FtdID = device.GetAdditionalIDs().ElementAt((int)value & 1);
            device.UpdateValue(device.FtdID);
        }
    }
}
