/*
 * Shows one of two air-flow readings on one inner gauge, with a fixed ID per variant.
 */
using System.ComponentModel;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt die Luftstrom-Anzeigen nach Flowmeter-Type B
    /// </summary>
    [DisplayName("Flowmeter B")]
    public partial class FlowmeterB
    {
        #region Fields

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public FlowmeterB()
        {
            InitializeComponent();
        }

        #endregion

        #region GaugeControlBase

        protected override void UpdateDevice(uint value)
        {
            var id = ZFtdID.None;
            device.ClearOverflow();

            // Dropping the control-car bit makes the train and the control car read the same ID;
            // for example, value 3 becomes variant 1.
            value >>= 1;
            switch (value)
            {
                case 0:
                    device.FtdID = id = ZFtdID.Luftstrombremse;
                    device.GaugeName = "Luftstrom Fbv";
                    break;

                case 1:
                    device.FtdID = id = ZFtdID.Luftstromzuschlag;
                    device.GaugeName = "Luftstrom Zbv";
                    break;
            }

            // Variants above 1 leave id at None, so FtdID and name keep their previous values and
            // no refresh happens.
            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }

        #endregion
    }
}
