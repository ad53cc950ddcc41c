/*
 * Shows one of seven brake-air pressures on a single inner gauge, chosen by the variant bits.
 * UpdateDevice discards the control-car bit. Each case then assigns a fixed ID together with the
 * full set of dial angles, name, labeling, maximum, ticks and passepartout flag, so switching
 * between known variants leaves no setting from the previous one. The gauge is refreshed only once
 * an ID has been assigned.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Kapselt alle Manometer.
    /// </summary>
    [DisplayName("Manometer")]
    public partial class Manometer
    {
        #region Fields

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public Manometer()
        {
            InitializeComponent();
        }

        #endregion

        #region GaugeControlBase

        protected override void UpdateDevice(uint value)
        {
            var id = ZFtdID.None;
            device.ClearOverflow();

            // Shifting out the control-car bit means a change of IsSteuerwagen re-runs the same
            // case; for example, value 7 (variant 3, control car) gives 3.
            value >>= 1;
            switch (value)
            {
                // Variants 0, 1, 2 and 5 share the full dial: a 270-degree arc from -135 to 135,
                // maximum 12, a minor tick every 0.2 and a major tick every 1.
                case 0:
                    device.FtdID = id = ZFtdID.HLL;
                    device.DialStartAngle = -135;
                    device.DialEndAngle = 135;
                    device.GaugeName = "HLL";
                    device.LabelingFrequency = 1;
                    device.Maximum = 12;
                    device.SmallTickFrequency = 0.2;
                    device.TickFrequency = 1;
                    device.HasPassepartout = false;
                    break;

                case 1:
                    device.FtdID = id = ZFtdID.HBL;
                    device.DialStartAngle = -135;
                    device.DialEndAngle = 135;
                    device.GaugeName = "HBL";
                    device.LabelingFrequency = 1;
                    device.Maximum = 12;
                    device.SmallTickFrequency = 0.2;
                    device.TickFrequency = 1;
                    device.HasPassepartout = false;
                    break;

                case 2:
                    device.FtdID = id = ZFtdID.HilfsluftBehaelter;
                    device.DialStartAngle = -135;
                    device.DialEndAngle = 135;
                    device.GaugeName = "Hilfsluft behälter";
                    device.LabelingFrequency = 1;
                    device.Maximum = 12;
                    device.SmallTickFrequency = 0.2;
                    device.TickFrequency = 1;
                    device.HasPassepartout = false;
                    break;

                case 3:
                    // Variants 3 and 4 read the same brake-cylinder ID. Variant 3 uses a
                    // 156-degree arc with maximum 4 and a passepartout, while variant 4 uses the
                    // full 270-degree dial with maximum 12.
                    device.FtdID = id = ZFtdID.BremszylinderZug;
                    device.DialStartAngle = -78;
                    device.DialEndAngle = 78;
                    device.GaugeName = "Bremszylinder";
                    device.LabelingFrequency = 1;
                    device.Maximum = 4;
                    device.SmallTickFrequency = 0.1;
                    device.TickFrequency = 1;
                    device.HasPassepartout = true;
                    break;

                case 4:
                    device.FtdID = id = ZFtdID.BremszylinderZug;
                    device.DialStartAngle = -135;
                    device.DialEndAngle = 135;
                    device.GaugeName = "Bremszylinder";
                    device.LabelingFrequency = 1;
                    device.Maximum = 12;
                    device.SmallTickFrequency = 0.2;
                    device.TickFrequency = 1;
                    device.HasPassepartout = false;
                    break;

                case 5:
                    device.FtdID = id = ZFtdID.HLLSollDruck;
                    device.DialStartAngle = -135;
                    device.DialEndAngle = 135;
                    device.GaugeName = "Solldruck HLL";
                    device.LabelingFrequency = 1;
                    device.Maximum = 12;
                    device.SmallTickFrequency = 0.2;
                    device.TickFrequency = 1;
                    device.HasPassepartout = false;
                    break;

                case 6:
                    // Like variant 3, this uses the 156-degree arc with a passepartout, here with
                    // maximum 2, minor ticks every 0.1 and major ticks every 0.2.
                    device.FtdID = id = ZFtdID.Zeitbehaelter;
                    device.DialStartAngle = -78;
                    device.DialEndAngle = 78;
                    device.GaugeName = "Zeitbehälter";
                    device.LabelingFrequency = 2;
                    device.Maximum = 2;
                    device.SmallTickFrequency = 0.1;
                    device.TickFrequency = 0.2;
                    device.HasPassepartout = true;
                    break;
            }

            // Variants 7 and above leave id at None, so nothing is assigned or refreshed and the
            // gauge keeps its last settings, apart from the cleared overflow.
            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
        #endregion
    }
}
