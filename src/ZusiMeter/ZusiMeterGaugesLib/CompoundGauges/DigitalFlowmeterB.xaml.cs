/*
 * Switches a digital air-flow gauge between two additional IDs with matching labels, halving the
 * value first so each pair of values selects one source.
 */
using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalFlowmeterB.xaml
    /// </summary>
    public partial class DigitalFlowmeterB : DigitalGaugeControlBase
    {
        public DigitalFlowmeterB()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // After halving, 0–1 select the first ID and label and 2–3 the second; from 4 on the
            // ID stays the second but no case matches, so the name is left as it was.
            value >>= 1;
            uint index = Math.Min(value, 1);
            ZFtdID newId = device.GetAdditionalIDs().ElementAt((int)index);
            device.FtdID = newId;
            switch (value)
            {
                case 0:
                    device.GaugeName = "Luftstrom Fbv";
                    break;
                case 1:
                    device.GaugeName = "Luftstrom Zbv";
                    break;
            }
            // A None ID is stored but not read.
            if (newId != ZFtdID.None)
            {
                device.UpdateValue(newId);
            }
        }
    }
}
