/*
 * Torque gauge whose variant number selects which of device's additional IDs it shows.
 * UpdateDevice clears any overflow, makes the value-th additional ID the FtdID and refreshes the
 * value for it.
 */
using ZusiFahrpultLib;
using System.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für Torquemeter.xaml
    /// </summary>
    public partial class Torquemeter : GaugeControlBase
    {
        public Torquemeter()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            ZFtdID fid = ZFtdID.None;
            device.ClearOverflow();
            // ElementAt throws when value is not below the number of additional IDs.
            device.FtdID = fid = device.GetAdditionalIDs().ElementAt((int)value);
            device.UpdateValue(fid);
        }
    }
}
