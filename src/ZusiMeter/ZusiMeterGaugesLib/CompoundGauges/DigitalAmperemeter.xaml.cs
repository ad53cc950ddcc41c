/*
 * Picks one of the device's additional IDs for a digital current display and names it Oberstrom or
 * Motorstrom.
 */
using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class DigitalAmperemeter : DigitalGaugeControlBase
    {
        public DigitalAmperemeter()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            ZFtdID id;

            // The ID index is the unshifted selector capped at 3; selector 5 reads index 3, while
            // 5 >> 1 = 2 matches no case and leaves the caption unchanged.
            uint alternativeValue = Math.Min(value, 3);
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)alternativeValue);

            switch (value >> 1)
            {
                case 0: device.GaugeName = "Oberstrom"; break;
                case 1: device.GaugeName = "Motorstrom"; break;
            }

            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
    }
}
