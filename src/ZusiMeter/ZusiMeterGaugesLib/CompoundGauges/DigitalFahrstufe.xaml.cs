/*
 * Points a digital notch gauge at a new data source: the value given to UpdateDevice indexes the
 * device's additional IDs, and the chosen ID becomes FtdID and is read at once.
 */
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalFahrstufe.xaml
    /// </summary>
    public partial class DigitalFahrstufe : DigitalGaugeControlBase
    {
        public DigitalFahrstufe()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // The value is used unshifted and unclamped, so n picks the n-th additional ID, and
            // ElementAt throws if n exceeds the list.
            device.FtdID = device.GetAdditionalIDs().ElementAt((int)value);
            device.UpdateValue(device.FtdID);
        }
    }
}
