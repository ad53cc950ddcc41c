/*
 * Shows the current notch on one inner gauge and lets a plus/minus knob widen or narrow its range.
 * Each knob tick steps the maximum by 2 within 2 to 100, then sets the tick spacing for the
 * resulting range. UpdateDevice uses the packed variant value directly as an index into the
 * gauge's additional IDs.
 */
using System.ComponentModel;
using System.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt das Fahrstufen-Instrument
    /// </summary>
    [DisplayName("Fahrstufe")]
    public partial class Fahrstufe
    {
        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public Fahrstufe()
        {
            InitializeComponent();
        }

        #endregion

        #region Event callbacks

        #region PlusMinusKnob

        private void PlusMinusKnob_Tick(object sender, Gauges.PlusMinusKnobEventArgs e)
        {
            device.ClearOverflow();

            var maximum = device.Maximum;

            // Example: a maximum of 50 ticked upwards becomes 52, which selects major ticks every
            // 2 and minor ticks every 1. At 100 or 2 the maximum stays put, but the tick spacing
            // is still reapplied.
            if (e.Upwards)
            {
                if (maximum + 2 <= 100)
                {
                    maximum += 2;
                    device.Maximum = maximum;
                }
            }
            else if (maximum - 2 >= 2)
            {
                maximum -= 2;
                device.Maximum = maximum;
            }

            if (maximum > 50)
            {
                device.TickFrequency = 2;
                device.SmallTickFrequency = 1;
            }
            else
            {
                device.TickFrequency = 1;
                device.SmallTickFrequency = 0;
            }
        }

        #endregion

        #endregion

        #region GaugeControlBase

        protected override void UpdateDevice(uint value)
        {
            var id = ZusiFahrpultLib.ZFtdID.None;

            device.ClearOverflow();

            // The whole packed value is the index, so variant 1 on the control car (value 3) reads
            // the fourth ID, and the IDs are read as train/control-car pairs per variant.
            id = device.GetAdditionalIDs().ElementAt((int)value);
            device.FtdID = id;

            device.UpdateValue(id);
        }

        #endregion
    }
}
