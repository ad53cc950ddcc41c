/*
 * Shows a rotational speed on one inner gauge. The control-car bit alone picks one of two
 * additional IDs, and the variant bits pick between two scales.
 */
using System.ComponentModel;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt die Drehzahlanzeige.
    /// </summary>
    [DisplayName("Gyrometer")]
    public partial class Gyrometer
    {
        #region Fields

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public Gyrometer()
        {
            InitializeComponent();
        }

        #endregion

        #region GaugeControlBase

        protected override void UpdateDevice(uint value)
        {
            var id = ZFtdID.None;
            device.ClearOverflow();

            // The cast binds before the mask, so (int)value & 1 yields 0 for the train and 1 for
            // the control car, whatever the variant.
            id = device.GetAdditionalIDs().ElementAt((int)value & 1);
            device.FtdID = id;

            switch (value >> 1)
            {
                // Variant 0 goes up to 2600 with DialScale 100 and the x100 unit, while variant 1
                // goes up to 50 with no dial scaling.
                case 0:
                    device.DialScale = 100.0f;
                    device.Maximum = 2600.0f;
                    device.TickFrequency = 200.0f;
                    device.SmallTickFrequency = 100.0f;
                    device.Unit = MeasuringUnit.Drehzahlx100;
                    break;

                case 1:
                    device.DialScale = 1.0f;
                    device.Maximum = 50.0f;
                    device.TickFrequency = 10.0f;
                    device.SmallTickFrequency = 1.0f;
                    device.Unit = MeasuringUnit.Drehzahl;
                    break;
            }

            // Variants above 1 keep the previous scale but still refresh from the chosen ID.
            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }

        #endregion
    }
}
