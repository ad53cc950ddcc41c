/*
 * Shows motor load or set-point force on one inner gauge. The ID comes from the gauge's additional
 * IDs at the packed value, and the displayed name comes from the variant bits alone.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt die Zugkraft-Anzeigen nach Flowmeter-Type A
    /// </summary>
    [DisplayName("Flowmeter A")]
    public partial class FlowmeterA
    {
        #region Fields

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public FlowmeterA()
        {
            InitializeComponent();
        }

        #endregion

        #region GaugeControlBase

        protected override void UpdateDevice(uint value)
        {
            var id = ZFtdID.None;
            device.ClearOverflow();

            // The index is variant * 2 plus the control-car bit; for example, variant 2 on the
            // train gives index 4.
            id = device.GetAdditionalIDs().ElementAt((int)value);
            device.FtdID = id;

            // Variants above 2 keep the previously set name.
            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Motorlast";
                    break;

                case 1:
                    device.GaugeName = "Zug/Brems- kraftsoll";
                    break;

                case 2:
                    device.GaugeName = "Zug/Brems- kraftsoll abs.";
                    break;
            }

            // No refresh happens when the list entry is None.
            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
        #endregion
    }
}
