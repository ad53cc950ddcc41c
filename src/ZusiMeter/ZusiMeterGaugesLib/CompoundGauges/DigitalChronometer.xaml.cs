/*
 * Toggles a digital clock display between date and time.
 */
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class DigitalChronometer : DigitalGaugeControlBase
    {
        public DigitalChronometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Only bit 1 of the selector counts: 2, 3, 6 and 7 show the time, while 0, 1, 4 and 5
            // show the date.
            switch ((value >> 1) & 0x01)
            {
                case 0: device.WatchDisplay = WatchDisplayType.Date; break;
                case 1: device.WatchDisplay = WatchDisplayType.Time; break;
            }
        }
    }
}
