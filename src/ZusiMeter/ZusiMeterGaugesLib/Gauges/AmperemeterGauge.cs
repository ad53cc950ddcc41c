/*
 * Gauge whose displayed Value can be switched among four extra ZFtdIDs, which each instance
 * registers from one shared static array.
 */
using System.ComponentModel;
using System.Windows;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Amperemeter")]
    public class AmperemeterGauge : Gauge
    {
        private static readonly ZFtdID[] ids;

        public AmperemeterGauge()
        {
            SetAdditionalIDs(ids);
        }

        static AmperemeterGauge()
        {
            ids = [ZFtdID.Oberstrom, ZFtdID.SteuerwagenOberstrom, ZFtdID.Motorstrom, ZFtdID.SteuerwagenMotorstrom];
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AmperemeterGauge), new FrameworkPropertyMetadata(typeof(AmperemeterGauge)));
        }

        /// <summary>
        /// Copies the stored reading for id into Value; an id not present in _additionalIDs leaves
        /// Value unchanged.
        /// </summary>
        public void UpdateValue(ZFtdID id)
        {
            if (_additionalIDs.ContainsKey(id))
                Value = _additionalIDs[id];
        }
    }
}
