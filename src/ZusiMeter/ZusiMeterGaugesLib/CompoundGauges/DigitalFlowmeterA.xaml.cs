/*
 * Switches a digital flow gauge between up to six additional IDs and sets a label for each pair of
 * values, refreshing the reading only when the chosen ID is not None.
 */
using System;
using System.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalFlowmeterA.xaml
    /// </summary>
    public partial class DigitalFlowmeterA : DigitalGaugeControlBase
    {
        public DigitalFlowmeterA()
        {
            InitializeComponent();
        }

        protected override void UpdateDevice(uint value)
        {
            // Values above 5 are clamped, so 7 still reads index 5, the sixth additional ID.
            uint index = Math.Min(value, 5);
            ZFtdID newId = device.GetAdditionalIDs().ElementAt((int)index);
            device.FtdID = newId;
            // Halving groups the values in pairs (0–1, 2–3, 4–5) for the three labels; 6 and above
            // match no case and keep the previous name.
            switch (value >> 1)
            {
                case 0:
                    device.GaugeName = "Motorlast";
                    break;
                case 1:
                    device.GaugeName = "Zug-/Bremskraftsoll";
                    break;
                case 2:
                    device.GaugeName = "Zug-/Bremskraftsoll absolut";
                    break;
            }
            // A None entry is still stored as FtdID but is not passed to UpdateValue.
            if (newId != ZFtdID.None)
            {
                device.UpdateValue(newId);
            }
        }
    }
}
