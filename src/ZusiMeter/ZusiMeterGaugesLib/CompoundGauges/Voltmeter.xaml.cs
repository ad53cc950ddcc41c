/*
 * Voltmeter whose variant number selects two things: the source ID, as an index into device's
 * additional IDs, and the dial layout that goes with it.
 */
using ZusiFahrpultLib;
using System.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für Voltmeter.xaml
    /// </summary>
    public partial class Voltmeter : GaugeControlBase
    {
        public Voltmeter()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            ZFtdID fid = ZFtdID.None;
            device.ClearOverflow();
            // ElementAt throws when value is not below the number of additional IDs.
            device.FtdID = fid = device.GetAdditionalIDs().ElementAt((int)value);
            // Shifting by one selects the dial. Values 0–1 set up Fahrleitung, running to 18000
            // with DialScale 1000, and 2–3 set up Motor, running to 600. Higher values set the ID
            // but leave the dial as it was.
            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Fahrleitung";
                    device.DialScale = 1000;
                    device.Maximum = 18000;
                    device.LabelingFrequency = 2;
                    device.TickFrequency = 1000;
                    device.SmallTickFrequency = 500;
                    device.Unit = ZusiMeter.ZusiMeterGaugesLib.Enumerations.MeasuringUnit.Voltagex1000;
                    break;
                case 1:
                    device.GaugeName = "Motor";
                    device.DialScale = 1;
                    device.Maximum = 600;
                    device.LabelingFrequency = 1;
                    device.TickFrequency = 100;
                    device.SmallTickFrequency = 20;
                    device.Unit = ZusiMeter.ZusiMeterGaugesLib.Enumerations.MeasuringUnit.Voltage;
                    break;
            }

            // A None entry still receives the dial settings but gets no value refresh.
            if (fid != ZFtdID.None) {
                device.UpdateValue(fid);
            }
        }
    }
}
