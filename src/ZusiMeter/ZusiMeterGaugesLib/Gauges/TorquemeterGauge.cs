/*
 * A gauge that registers the engine torque and the cab-car engine torque as extra IDs. UpdateValue
 * copies whichever of them is asked for from _additionalIDs into Value and ignores any ID that is
 * not registered.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Torquemeter")]
    public class TorquemeterGauge : Gauge
    {
        #region Static properties

        /// <summary>
        /// Shared by every instance and registered by each constructor.
        /// </summary>
        private static readonly ZFtdID[] _ids;
        #endregion

        #region Constructors

        static TorquemeterGauge()
        {
            _ids = new ZFtdID[]
                       {
                           ZFtdID.Motordrehmoment,
                           ZFtdID.SteuerwagenMotordrehmoment
                       };
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TorquemeterGauge),
                new FrameworkPropertyMetadata(typeof(TorquemeterGauge)));
        }

        public TorquemeterGauge()
        {
            SetAdditionalIDs(_ids);
        }
        #endregion

        public void UpdateValue(ZFtdID id)
        {
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
