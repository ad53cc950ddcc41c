using System.Windows;
using System.Windows.Threading;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class DigitalFahrschalter : DigitalGaugeControlBase
    {
        #region Constants

        /// <summary>
        /// Milliseconds a settings press must be held to count as a long press.
        /// </summary>
        private const int _settingsInterval = 1500;

        #endregion Constants

        #region Dependency Properties

        // Using a DependencyProperty as the backing store for Value.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(DigitalFahrschalter), new PropertyMetadata(8.0));

        #endregion DependencyProperties

        #region Members

        private readonly DispatcherTimer _timerSettings;
        private bool _longPress;
        private int _settingsMode;

        #endregion Members

        #region Properties

        // Die aktuelle Settings Kerbe wird vom Fahrzeug aus direkt gesteuert
        // Dazu wird als Rückfahrwert des Fahrschalters spezieller Wert zurückgegeben,
        // der die PushButtons (+ und -) auf der bildlosen Führerstandanzeige aktiviert.
        private bool IsSettingsMode
        {
            get { return device.IsSettingsMode; }
            set { device.IsSettingsMode = value; }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion Properties

        #region Constructor

        public DigitalFahrschalter()
        {
            InitializeComponent();

            // The timer is started on press and stopped either on an early release or on its own
            // first tick, so it fires at most once per press.
            _timerSettings = new DispatcherTimer() { Interval = new System.TimeSpan(IntEx.MillisecondsToTicks(_settingsInterval)) };
            _timerSettings.Tick += TimerSettings_Timeout;

            // The wheel is consumed only in settings mode; otherwise the event passes on.
            MouseWheel += DigitalFahrschalter_MouseWheel;
        }

        #endregion Constructor

        #region Event Handlers

        private void DigitalFahrschalter_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (IsSettingsMode)
            {
                // Im Einstellmodus innerhalb des Zählerbereichs mit dem Mausrad die Einstellung ändern
                device.ChangeSetting(e.Delta > 0);
                e.Handled = true;
            }
        }

        private void PB_Settings_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed)
            {
                // Starte den Timer um zwischen normalem Druck und längerem Druck zu unterscheiden
                _timerSettings.Start();
            }
            else
            {
                // Entweder war kein langer Druck oder er kam zum Ziel
                // Bei kurzem Druck die Einstellung im lesenden Modus einen weiter schalten
                if (!_longPress)
                {
                    // Stopping here keeps a short press from also counting as a long one.
                    _timerSettings.Stop();
                    device.ChangeSetting(true);
                }

                // Reset on every release, so the next press is judged afresh.
                _longPress = false;
            }
        }

        private void PB_Minus_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed && IsSettingsMode)
            {
                device.ChangeSetting(false);
            }
        }

        // Ein langer Druck schaltet alle Modi durch (Lesen, Schreiben, Neutral)
        private void TimerSettings_Timeout(object sender, System.EventArgs e)
        {
            _timerSettings.Stop();

            // Toggle Modus
            _settingsMode = ++_settingsMode % 3;

            switch (_settingsMode)
            {
                case 0:
                    IsSettingsMode = false;
                    break;

                case 1:
                    IsSettingsMode = true;
                    break;

                case 2: // Neutral
                    // Neutral leaves IsSettingsMode as mode 1 set it.
                    device.SetSettingsModeNeutral();
                    break;
            }

            // Tells the release handler that this press was already handled as long, so it does
            // not also step the setting.
            _longPress = true;
        }

        #endregion Event Handlers
    }
}
