/*
 * Switches a digital torque gauge between its first two additional IDs and reads the chosen one at
 * once.
 */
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

        protected override void UpdateDevice(uint value)
        {
            // Any value of 1 or more selects index 1; here, unlike the flow gauges, the ID is
            // passed to UpdateValue even if it is None.
            uint index = Math.Min(value, 1);
            ZFtdID newId = device.GetAdditionalIDs().ElementAt((int)index);
            device.FtdID = newId;
            device.UpdateValue(newId);
        }
    }
}
