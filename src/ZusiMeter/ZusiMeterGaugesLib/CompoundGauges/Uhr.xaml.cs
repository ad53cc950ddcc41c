/*
 * Clock gauge whose variant number sets the digital display of its inner device.
 */
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für Uhr.xaml
    /// </summary>
    public partial class Uhr : GaugeControlBase
    {
        public Uhr()
        {
            InitializeComponent();
        }
        protected override void UpdateDevice(uint value)
        {
            // The lowest bit is dropped and the rest taken modulo 3. Values 0–1 turn the display
            // off, 2–3 show the date, 4–5 show the time, and 6–7 wrap back to off.
            switch ((value >> 1) % 3)
            {
                default:
                    device.HasDigitalDisplay = false;
                    break;
                case 1:
                    device.HasDigitalDisplay = true;
                    device.WatchDisplay = WatchDisplayType.Date;
                    break;
                case 2:
                    device.HasDigitalDisplay = true;
                    device.WatchDisplay = WatchDisplayType.Time;
                    break;
            }
        }
    }
}
