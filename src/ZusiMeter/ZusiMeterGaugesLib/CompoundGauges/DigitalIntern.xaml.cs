/*
 * Lets a digital gauge show an internal value chosen by the halved variant value, and cycles its
 * decimal places 0 to 4 and back on each button press.
 */
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalIntern.xaml
    /// </summary>
    public partial class DigitalIntern : DigitalGaugeControlBase
    {
        /// <summary>
        /// Sweep direction for the decimal count, kept between presses so the count bounces between
        /// 0 and 4.
        /// </summary>
        private bool _upwards = true;

        public DigitalIntern()
        {
            InitializeComponent();
        }

        public void PB_NumDecimals_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed)
            {
                uint value = device.NumDecimals;
                // Ping-pong step: at 4 while rising the direction flips and the loop runs again to
                // step down to 3; at 0 while falling it flips and steps up to 1. Presses from 3
                // give 4, 3, 2, 1, 0, 1.
                while (true)
                {
                    if (_upwards)
                    {
                        if (value < 4)
                        {
                            value += 1;
                            break;
                        }
                        else
                            _upwards = false;
                    }
                    if (!_upwards)
                    {
                        if (value != 0)
                        {
                            value -= 1;
                            break;
                        }
                        else
                            _upwards = true;
                    }
                }
                device.NumDecimals = value;
            }
        }

        protected override void UpdateDevice(uint value)
        {
            // Halving pairs the values, so 0–1 give internal ID 0 and 2–3 give 1.
            device.SetupInternalID(value >> 1);
        }
    }
}
