/*
 * Registers six normalized IDs with the base Gauge: motor load, target brake force and absolute
 * target brake force, each in a plain and a Steuerwagen form. UpdateValue then copies the stored
 * entry for a given ID into Value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [System.ComponentModel.DisplayName("Flowmeter")]
    public class FlowmeterGaugeA : Gauge
    {
        private static readonly ZusiFahrpultLib.ZFtdID[] _ids = 
        {
            ZusiFahrpultLib.ZFtdID.MotorlastNormiert, ZusiFahrpultLib.ZFtdID.SteuerwagenMotorlastNormiert,
            ZusiFahrpultLib.ZFtdID.ZugBremskraftSollNormiert, ZusiFahrpultLib.ZFtdID.SteuerwagenZugBremskraftSollNormiert,
            ZusiFahrpultLib.ZFtdID.ZugBremskraftSollAbsolutNormiert, ZusiFahrpultLib.ZFtdID.SteuerwagenZugBremskraftSollAbsolutNormiert,
        };
        
        static FlowmeterGaugeA()
        {
            // Makes WPF look up a style keyed to this type instead of using the base Gauge style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlowmeterGaugeA), new FrameworkPropertyMetadata(typeof(FlowmeterGaugeA)));
        }

        public FlowmeterGaugeA()
        {
            SetAdditionalIDs(_ids);
        }

        public void UpdateValue(ZusiFahrpultLib.ZFtdID id)
        {
            // IDs not in the map are ignored, so Value keeps its previous reading.
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
