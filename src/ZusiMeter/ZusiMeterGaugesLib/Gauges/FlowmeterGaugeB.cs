/*
 * Registers the LuftstromFbv and LuftstromZbv IDs with the base Gauge. UpdateValue then copies the
 * stored entry for one of them into Value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [System.ComponentModel.DisplayName("Flowmeter")]
    public class FlowmeterGaugeB : Gauge
    {
        private static readonly ZusiFahrpultLib.ZFtdID[] _ids =
        {
            ZusiFahrpultLib.ZFtdID.LuftstromFbv, ZusiFahrpultLib.ZFtdID.LuftstromZbv,
        };

        static FlowmeterGaugeB()
        {
            // Gives this type its own default style key instead of the base Gauge one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlowmeterGaugeB), new FrameworkPropertyMetadata(typeof(FlowmeterGaugeB)));
        }

        public FlowmeterGaugeB()
        {
            SetAdditionalIDs(_ids);
        }

        public void UpdateValue(ZusiFahrpultLib.ZFtdID id)
        {
            // Unknown IDs are skipped, so Value keeps its last reading.
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
