/*
 * Switches a dial gauge between six acceleration readings. UpdateDevice halves the incoming
 * selector value and uses the result twice: to pick an entry from the device's additional IDs and
 * to set the caption and unit. It then refreshes the displayed value when that ID isn't None.
 */
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class Accelerometer : GaugeControlBase
    {
        public Accelerometer()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            device.ClearOverflow();

            // Two consecutive selector values map to one reading: 0 and 1 give 0, 2 and 3 give 1,
            // 11 gives 5; results above 5 keep the previous caption and unit.
            value >>= 1;

            ZFtdID id;
            device.FtdID = id = device.GetAdditionalIDs().ElementAt((int)value);

            switch (value)
            {
                case 0: device.GaugeName = "Fahren Bremsen"; device.Unit = Enumerations.MeasuringUnit.Beschleunigung; break;
                case 1: device.GaugeName = "Seitenbeschl."; device.Unit = Enumerations.MeasuringUnit.Beschleunigung; break;
                case 2: device.GaugeName = "Vertikal- beschl."; device.Unit = Enumerations.MeasuringUnit.Beschleunigung; break;
                case 3: device.GaugeName = "Drehbeschl. X-Achse"; device.Unit = Enumerations.MeasuringUnit.Drehbeschleunigung; break;
                case 4: device.GaugeName = "Drehbeschl. Y-Achse"; device.Unit = Enumerations.MeasuringUnit.Drehbeschleunigung; break;
                case 5: device.GaugeName = "Drehbeschl. Z-Achse"; device.Unit = Enumerations.MeasuringUnit.Drehbeschleunigung; break;
            }

            if (id != ZFtdID.None)
            {
                device.UpdateValue(id);
            }
        }
    }
}
