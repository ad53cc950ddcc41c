/*
 * Switches a dial gauge between two current readings. For each one it sets the caption, dial
 * scale, range, tick spacing and unit, then refreshes the value for the chosen additional ID
 * unless that ID is None.
 */
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class Amperemeter : GaugeControlBase
    {
        public Amperemeter()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            ZFtdID id = ZFtdID.None;

            device.ClearOverflow();

            // The ID index uses the full selector while the dial setup below uses value >> 1; for
            // example, selector 3 reads ID index 3 and gets the Motorstrom setup.
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)value);

            switch (value >> 1)
            {
                case 0: // Oberstrom
                    device.GaugeName = "Oberstrom";
                    device.DialScale = 1;
                    device.Minimum = -10;
                    device.Maximum = 600;
                    device.TickFrequency = 100;
                    device.SmallTickFrequency = 10;
                    device.Unit = MeasuringUnit.Current;
                    break;

                case 1: // Motorstrom
                    device.GaugeName = "Motorstrom";
                    // Motorstrom pairs a 0–14000 range with DialScale 1000 and the Currentx1000
                    // unit; selectors of 4 and above match no case and leave the previous setup in
                    // place.
                    device.DialScale = 1000;
                    device.Minimum = 0;
                    device.Maximum = 14000;
                    device.TickFrequency = 1000;
                    device.SmallTickFrequency = 500;
                    device.Unit = MeasuringUnit.Currentx1000;
                    break;
            }

            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
    }
}
