/*
 * WPF component that shows train-protection state from a single AtcObject built with ETCS settings
 * and running data. That object is the control's DataContext, so its template binds to it.
 * SetFtdData merges each incoming StatusZugbeeinflussung AtcObject into the held instance through
 * Update. The instance's PropertyChanged notifications are logged, and a RunningData change is
 * forwarded to UpdateFlashingLights.
 */
using ZusiFahrpultLib;
using ZusiFahrpultLib.ATC;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using System.ComponentModel;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Zugbeeinflussung")]
    public class ComponentETCS : ComponentControl
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ComponentETCS));
        public static readonly DependencyProperty FtdIDProperty;

        private readonly AtcObject _atc = new AtcObject(new AtcETCSSettings(), new AtcETCSRunningData());

        [Category("Component")]
        public override ZFtdID FtdID
        {
            get => (ZFtdID)GetValue(FtdIDProperty);
            set => SetValue(FtdIDProperty, value);
        }

        static ComponentETCS()
        {
            FtdIDProperty = DependencyProperty.Register(nameof(FtdID), typeof(ZFtdID), typeof(ComponentETCS), new PropertyMetadata(ZFtdID.StatusZugbeeinflussung));

            // Points the default style key at this type so WPF looks up the style defined for
            // ComponentETCS rather than its base's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentETCS), new FrameworkPropertyMetadata(typeof(ComponentETCS)));
        }

        public ComponentETCS()
        {
            DataContext = _atc;
            _atc.PropertyChanged += ATC_PropertyChanged;
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (var pair in e.Values)
            {
                if (pair.ID == ZFtdID.StatusZugbeeinflussung && pair.Value is AtcObject atc)
                {
                    // Updating in place instead of replacing keeps the DataContext the same
                    // object, so existing bindings stay attached; pairs with other IDs or value
                    // types are skipped.
                    _atc.Update(atc);
                }
            }

            return false;
        }
        private void ATC_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            _log.Debug("ATC_PropertyChanged:" + e.PropertyName);
            if (e.PropertyName == nameof(_atc.RunningData)) {
                UpdateFlashingLights();
            }
        }

        private void UpdateFlashingLights() {
            _log.Debug("UpdateFlashingLights");
            // The as cast yields null when RunningData is not AtcETCSRunningData, so other
            // running-data types are passed over.
            AtcETCSRunningData rd = _atc.RunningData as AtcETCSRunningData;
            if (rd != null) {
            }
        }
    }
}
