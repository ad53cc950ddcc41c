using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalTorquemeter.xaml
    /// </summary>
    public partial class DigitalTorquemeter : DigitalGaugeControlBase
    {
        public DigitalTorquemeter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Variant 0 uses the first additional ID and every higher variant the second.
        /// </summary>
        protected override void UpdateDevice(uint value)
        {
            uint id = Math.Min(value, 1);
            ZFtdID newId = device.GetAdditionalIDs().ElementAt((int)id);
            device.FtdID = newId;
            device.UpdateValue(newId);
        }
    }
}
