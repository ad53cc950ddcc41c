/*
 * Shows traction-force quantities on one inner gauge, chosen by the packed value the base control
 * passes to UpdateDevice: its high bits pick one of six variants and its low bit picks the train
 * or the control car. The method first maps that value to an index into the gauge's additional
 * IDs. It then applies the variant's name, dial scale, range, ticks and unit, and only after that
 * asks the gauge to refresh from the chosen ID. Variants above 5 still pick an ID (index 8) but
 * leave the previous scale settings in place.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt die Zugkraft-Anzeigen
    /// </summary>
    [DisplayName("Dynamometer")]
    public partial class Dynamometer : GaugeControlBase
    {
        #region Fields

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public Dynamometer()
        {
            InitializeComponent();
        }

        #endregion

        #region GaugeControlBase

        /// <summary>
        /// Worked example: variant 2 on the control car arrives as 2 &lt;&lt; 1 | 1 = 5, so index 5
        /// and case 2 apply. Variant 5 on the train arrives as 10, so the index is 10 &amp; 1 = 0.
        /// </summary>
        protected override void UpdateDevice(uint value)
        {
            var id = ZFtdID.None;

            device.ClearOverflow();

            // The braking variant 5 reads the total traction force, which is negative while the
            // electric brake acts, of the train or the control car; the autopilot variant 4 has
            // one source for both, so 9 reads value 8's ID.
            var index = (value >> 1) == 5 ? value & 1 : Math.Min(value, 8u);

            // ElementAt throws ArgumentOutOfRangeException when the gauge lists fewer IDs than the
            // index needs, so at least nine additional IDs must exist to cover indexes 0 to 8.
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)index);

            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Zugkraft Gesamt";
                    device.DialScale = 1000;
                    device.Maximum = 300000;
                    device.SmallTickFrequency = 10000;
                    device.TickFrequency = 50000;
                    device.Unit = MeasuringUnit.Kraftx1000;
                    break;

                case 1:
                    device.GaugeName = "Zugkraft pro Achse";
                    device.DialScale = 100;
                    device.Maximum = 10000;
                    device.SmallTickFrequency = 500;
                    device.TickFrequency = 1000;
                    device.Unit = MeasuringUnit.Kraftx100;
                    break;

                case 2:
                    device.GaugeName = "Zugkraftsoll Gesamt";
                    device.DialScale = 1000;
                    device.Maximum = 300000;
                    device.SmallTickFrequency = 10000;
                    device.TickFrequency = 50000;
                    device.Unit = MeasuringUnit.Kraftx1000;
                    break;

                case 3:
                    device.GaugeName = "Zugkraftsoll pro Achse";
                    device.DialScale = 100;
                    device.Maximum = 10000;
                    device.SmallTickFrequency = 500;
                    device.TickFrequency = 1000;
                    device.Unit = MeasuringUnit.Kraftx100;
                    break;

                case 4:
                    device.GaugeName = "Zugkraftvor. Autopilot";
                    device.DialScale = 1000;
                    device.Maximum = 300000;
                    device.SmallTickFrequency = 10000;
                    device.TickFrequency = 50000;
                    device.Unit = MeasuringUnit.Kraftx1000;
                    break;

                case 5:
                    device.GaugeName = "E-Bremskraft";
                    // All scale values are negative, so the dial runs from zero down to -100000 to
                    // fit the negative force reading.
                    device.DialScale = -1000;
                    device.Maximum = -100000;
                    device.SmallTickFrequency = -5000;
                    device.TickFrequency = -10000;
                    device.Unit = MeasuringUnit.Kraftx1000;
                    break;
            }

            // The refresh is skipped when the chosen list entry is ZFtdID.None.
            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }

        #endregion
    }
}
