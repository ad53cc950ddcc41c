/*
 * Configures a voltmeter gauge that registers four line and motor voltage IDs, for the vehicle and
 * the control car, as additional IDs. UpdateValue copies the stored value for the given ID into
 * the gauge's Value.
 */
using System.ComponentModel;
using ZusiFahrpultLib;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Voltmeter")]
    public class VoltmeterGauge : Gauge
    {
        private static readonly ZFtdID[] _ids = new[]
                    {
                        ZFtdID.Fahrleitungsspannung,
                        ZFtdID.SteuerwagenFahrleitungsspannung,
                        ZFtdID.Motorspannung,
                        ZFtdID.SteuerwagenMotorspannung
                    };


        static VoltmeterGauge()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VoltmeterGauge), new FrameworkPropertyMetadata(typeof(VoltmeterGauge)));
        }


        public VoltmeterGauge()
        {            
            SetAdditionalIDs(_ids);            
        }


        public void UpdateValue(ZFtdID id)
        {
            // An ID absent from _additionalIDs leaves Value unchanged instead of throwing.
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
