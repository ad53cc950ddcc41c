namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    using System.ComponentModel;
    using System.Windows;
    using ZusiFahrpultLib;

    /// <summary>
    /// Pressure Gauge
    /// </summary>
    [DisplayName("Manometer")]
    public class ManometerGauge : Gauge
    {
        /// <summary>Ids</summary>
        private static readonly ZFtdID[] _ids = new[] { ZFtdID.DruckBremszylinder, ZFtdID.DruckHauptLuftBehaelter, ZFtdID.DruckHauptluftleitung,
            ZFtdID.DruckHilfsluftbehaelter, ZFtdID.Solldruck_Hauptluftleitung};

        /// <summary>
        /// Initializes static members of the <see cref="ManometerGauge"/> class.
        /// </summary>
        static ManometerGauge()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than
            // its base class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ManometerGauge),
                new FrameworkPropertyMetadata(typeof(ManometerGauge)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManometerGauge"/> class.
        /// </summary>
        public ManometerGauge()
        {
            // Registers the five pressure readings so their values are kept and UpdateValue can
            // switch between them.
            SetAdditionalIDs(_ids);
        }

        /// <summary>UpdateValue</summary>
        public void UpdateValue(ZFtdID id)
        {
            // IDs outside the registered set are ignored, and the current display stays.
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
