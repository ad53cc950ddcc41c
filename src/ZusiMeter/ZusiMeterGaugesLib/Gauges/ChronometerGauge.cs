/*
 * Clock gauge that shows the local time until simulator data arrives, ticked once a second by a
 * System.Timers.Timer, and from then on the simulator's time of day and date. SetFtdData splits
 * the day fraction in Value into Second, Minute and Hour. Their coerce callbacks reduce each to
 * whole numbers, and their change callbacks turn them into needle angles in degrees. TimeString
 * shows either HH:mm:ss or the date, chosen by WatchDisplay, and is rebuilt when the time, the
 * date entry or WatchDisplay changes. DidLoad restarts the timer only while _showRealtime is still
 * true.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Uhr")]
    public class ChronometerGauge : Gauge
    {
        /// <summary>
        /// Display names; DidLoad picks one at random on every load.
        /// </summary>
        private static readonly string[] _gaugeNameParodies;
        private static readonly ZFtdID[] _ids;
        /// <summary>
        /// Interval in milliseconds; Elapsed fires on a thread-pool thread, hence the
        /// Dispatcher.Invoke in RealtimeTimer_Elapsed.
        /// </summary>
        private readonly Timer _realtimeTimer = new Timer(1000);
        /// <summary>
        /// Cleared in SetFtdData only when data arrives while the timer is running; nothing sets it
        /// back to true.
        /// </summary>
        private bool _showRealtime = true;

        /// <summary>
        /// Read-only registration: only this class can write through the key, and everyone else
        /// reads through the public DependencyProperty.
        /// </summary>
        private static readonly DependencyPropertyKey _keyNeedlePosHour;
        public static readonly DependencyProperty NeedlePosHourProperty;
        public double NeedlePosHour
        {
            get => (double)GetValue(NeedlePosHourProperty);
            private set => SetValue(_keyNeedlePosHour, value);
        }

        private static readonly DependencyPropertyKey _keyNeedlePosMinute;
        public static readonly DependencyProperty NeedlePosMinuteProperty;
        public double NeedlePosMinute
        {
            get => (double)GetValue(NeedlePosMinuteProperty);
            private set => SetValue(_keyNeedlePosMinute, value);
        }

        public static readonly DependencyProperty NeedleColorHourProperty;
        public System.Windows.Media.Brush NeedleColorHour
        {
            get => (System.Windows.Media.Brush)GetValue(NeedleColorHourProperty);
            set => SetValue(NeedleColorHourProperty, value);
        }

        public static readonly DependencyProperty NeedleColorMinuteProperty;
        public System.Windows.Media.Brush NeedleColorMinute
        {
            get => (System.Windows.Media.Brush)GetValue(NeedleColorMinuteProperty);
            set => SetValue(NeedleColorMinuteProperty, value);
        }

        public static readonly DependencyProperty HourProperty;
        [Category("Uhr")]
        public double Hour
        {
            get => (double)GetValue(HourProperty);
            set => SetValue(HourProperty, value);
        }

        public static readonly DependencyProperty MinuteProperty;
        [Category("Uhr")]
        public double Minute
        {
            get => (double)GetValue(MinuteProperty);
            set => SetValue(MinuteProperty, value);
        }

        public static readonly DependencyProperty SecondProperty;
        [Category("Uhr")]
        public double Second
        {
            get => (double)GetValue(SecondProperty);
            set => SetValue(SecondProperty, value);
        }

        private static readonly DependencyPropertyKey _keyTimeString;
        public static readonly DependencyProperty TimeStringProperty;
        public string TimeString
        {
            get => (string)GetValue(TimeStringProperty);
            protected set => SetValue(_keyTimeString, value);
        }

        public static readonly DependencyProperty WatchDisplayProperty;
        [Category("Uhr")]
        public WatchDisplayType WatchDisplay
        {
            get => (WatchDisplayType)GetValue(WatchDisplayProperty);
            set => SetValue(WatchDisplayProperty, value);
        }

        static ChronometerGauge()
        {
            _gaugeNameParodies =
            [
                "Pateck Fielipp",
                "A.Kurze & Enkel",
                "Groibel Forsei",
                "Brägätt",
                "Rohlecks",
                "Odemahr Pigätt",
                "Wascherong Konstantin",
                "Kahtjee",
                "Glaslaube Kopie",
                "Roschee Dübys",
                "Fielipp Düfuhr",
                "Ärohwatsch",
                "Hund & Pferd",
                "Blangpehn",
                "Schoppart",
                "Edocks",
                "Altpaul",
                "Moriess Lakroa"
            ];

            _ids = [ZFtdID.LM_Uhrzeit, ZFtdID.Datum];

            _keyNeedlePosHour = DependencyProperty.RegisterReadOnly(nameof(NeedlePosHour), typeof(double), typeof(ChronometerGauge),
                new PropertyMetadata(0.0));
            NeedlePosHourProperty = _keyNeedlePosHour.DependencyProperty;

            _keyNeedlePosMinute = DependencyProperty.RegisterReadOnly(nameof(NeedlePosMinute), typeof(double), typeof(ChronometerGauge),
                new PropertyMetadata(0.0));
            NeedlePosMinuteProperty = _keyNeedlePosMinute.DependencyProperty;

            NeedleColorHourProperty = DependencyProperty.Register(nameof(NeedleColorHour), typeof(System.Windows.Media.Brush), typeof(ChronometerGauge),
                new PropertyMetadata(System.Windows.Media.Brushes.Black));

            NeedleColorMinuteProperty = DependencyProperty.Register(nameof(NeedleColorMinute), typeof(System.Windows.Media.Brush), typeof(ChronometerGauge),
                new PropertyMetadata(System.Windows.Media.Brushes.Black));

            // Coerce runs before the value is stored, so Hour, Minute and Second hold whole
            // numbers reduced modulo 24 or 60, and the changed callbacks receive the coerced
            // value.
            HourProperty = DependencyProperty.Register(nameof(Hour), typeof(double), typeof(ChronometerGauge),
                new PropertyMetadata(0.0, OnHourChanged, OnCoerceHour));

            MinuteProperty = DependencyProperty.Register(nameof(Minute), typeof(double), typeof(ChronometerGauge),
                new PropertyMetadata(0.0, OnMinuteChanged, OnCoerceMinute));

            SecondProperty = DependencyProperty.Register(nameof(Second), typeof(double), typeof(ChronometerGauge),
                new PropertyMetadata(0.0, OnSecondChanged, OnCoerceSecond));

            // Default text, shown until SetRealtime or UpdateTimeString first writes TimeString.
            _keyTimeString = DependencyProperty.RegisterReadOnly(nameof(TimeString), typeof(string), typeof(ChronometerGauge),
                new PropertyMetadata("30.12.99"));
            TimeStringProperty = _keyTimeString.DependencyProperty;

            WatchDisplayProperty = DependencyProperty.Register(nameof(WatchDisplay), typeof(WatchDisplayType), typeof(ChronometerGauge),
                new PropertyMetadata(WatchDisplayType.Date, OnWatchDisplayChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChronometerGauge),
                new FrameworkPropertyMetadata(typeof(ChronometerGauge)));
        }

        public ChronometerGauge()
        {
            // AutoReset makes the timer repeat every second instead of firing once.
            _realtimeTimer.AutoReset = true;
            _realtimeTimer.Elapsed += RealtimeTimer_Elapsed;
            // Stopped while unloaded; DidLoad starts it again as long as no simulator data came.
            Unloaded += (s, e) => _realtimeTimer.Stop();

            SetAdditionalIDs(_ids);
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            var result = base.SetFtdData(e);

            // The first packet that arrives while the timer runs switches the clock to simulator
            // time for the rest of this instance's life.
            if (_realtimeTimer.Enabled)
            {
                _realtimeTimer.Stop();
                _showRealtime = false;
            }

            foreach (var pair in e.Values)
            {
                if (pair.ID == FtdID)
                {
                    // Value is a fraction of a day. For example, 45296 s (Value about 0.52426)
                    // gives Second 56, then 754 min gives Minute 34, then 12 h gives 12:34:56. The
                    // int cast drops fractional seconds.
                    int elapsedSecondsToday = (int)(Value * 24 * 60 * 60);

                    // Seconds go first so that the Minute and Hour change callbacks, which read
                    // Second (and, for Hour, Minute), compute their angles from the new values.
                    this.Second = elapsedSecondsToday % 60;
                    elapsedSecondsToday /= 60;
                    this.Minute = elapsedSecondsToday % 60;
                    elapsedSecondsToday /= 60;
                    this.Hour = elapsedSecondsToday % 24;
                    // OnValueChanged ran before the new time was split up, so the text is built
                    // again from it.
                    if (this.WatchDisplay == WatchDisplayType.Time)
                    {
                        UpdateTimeString();
                    }
                }
                else if (pair.ID == _ids[1])
                {
                    // _ids[1] is ZFtdID.Datum, so this branch depends on the order of the array in
                    // the static constructor.
                    UpdateTimeString();
                }
            }

            return result;
        }

        public override void DidLoad()
        {
            base.DidLoad();

            // Randomizer.Next has an exclusive upper bound, so any name in the array can be drawn
            // and the index never runs past the end.
            GaugeName = _gaugeNameParodies[Solnetro.Randomizer.Next(0, _gaugeNameParodies.Length)];

            if (_showRealtime)
            {
                // Sets the face at once so it does not show old values until the first tick a
                // second later.
                SetRealtime();
                _realtimeTimer.Start();
            }
        }

        /// <summary>
        /// Only the Time display depends on Value; in Date mode TimeString is rebuilt when the
        /// Datum entry arrives.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (this.WatchDisplay == WatchDisplayType.Time)
            {
                UpdateTimeString();
            }
        }

        private void SetRealtime()
        {
            DateTime time = DateTime.Now;

            Second = time.Second;
            Minute = time.Minute;
            Hour = time.Hour;
            // Any WatchDisplay other than Date or Time leaves TimeString unchanged.
            if (this.WatchDisplay == WatchDisplayType.Date)
                this.TimeString = time.ToString("dd.MM.yy");
            else if (this.WatchDisplay == WatchDisplayType.Time)
                this.TimeString = time.ToString("HH:mm:ss");
        }

        private void UpdateTimeString()
        {
            if (this.WatchDisplay == WatchDisplayType.Time)
                this.TimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)Hour, (int)Minute, (int)Second);
            else
            {
                // The Datum entry is read as an OLE Automation date and shown as day, month and
                // two-digit year.
                DateTime date = DateTime.FromOADate(_additionalIDs[ZFtdID.Datum]);
                this.TimeString = date.ToString("dd.MM.yy");
            }
        }

        /// <summary>
        /// Unboxes the double, truncates it to int and hands it to the int overload; for example,
        /// 25.7 becomes 25, then 1.
        /// </summary>
        private static object OnCoerceHour(DependencyObject d, object baseValue)
        {
            var time = (int)(double)baseValue;
            return OnCoerceHour(time);
        }

        private static object OnCoerceMinute(DependencyObject d, object baseValue)
        {
            var time = (int)(double)baseValue;
            return OnCoerceMinute(time);
        }

        private static object OnCoerceSecond(DependencyObject d, object baseValue)
        {
            var time = (int)(double)baseValue;
            return OnCoerceSecond(time);
        }

        private static object OnCoerceHour(int baseValue)
        {
            // Boxed back as double to match the registered property type.
            return (double)(baseValue % 24);
        }

        private static object OnCoerceMinute(int baseValue)
        {
            return (double)(baseValue % 60);
        }

        private static object OnCoerceSecond(int baseValue)
        {
            return (double)(baseValue % 60);
        }

        /// <summary>
        /// Static callbacks forward to instance methods; d is a ChronometerGauge because the
        /// properties are registered on this type.
        /// </summary>
        private static void OnHourChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChronometerGauge).OnHourChanged((double)e.NewValue);
        }

        private static void OnMinuteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChronometerGauge).OnMinuteChanged((double)e.NewValue);
        }

        private static void OnSecondChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChronometerGauge).OnSecondChanged((double)e.NewValue);
        }

        private void OnHourChanged(double value)
        {
            // Folds the 24-hour value onto a 12-hour dial at 30 degrees per hour, plus 0.5 per
            // minute and 1/120 per second; 12:34:56 gives 0 + 17 + 0.47, about 17.47 degrees.
            int hour = (int)value % 12;

            this.NeedlePosHour = hour * 30 + this.Minute * 0.5 + this.Second / 120;
        }

        private void OnMinuteChanged(double value)
        {
            // 6 degrees per minute plus 0.1 per second; 34 min 56 s gives 204 + 5.6 = 209.6
            // degrees.
            this.NeedlePosMinute = value * 6 + this.Second * 0.1;
        }

        private void OnSecondChanged(double value)
        {
            // NeedlePos carries the second hand at 6 degrees per second. Each new second moves all
            // three hands, because Minute and Hour raise their callbacks only when they themselves
            // change.
            this.NeedlePos = value * 6;
            this.NeedlePosMinute = this.Minute * 6 + value * 0.1;
            this.NeedlePosHour = this.Hour * 30 + this.Minute * 0.5 + value / 120;
        }

        private static void OnWatchDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChronometerGauge).OnWatchDisplayChanged();
        }

        private void OnWatchDisplayChanged()
        {
            UpdateTimeString();
        }

        /// <summary>
        /// Runs on a thread-pool thread; Invoke moves SetRealtime onto the UI thread, which owns
        /// the dependency properties.
        /// </summary>
        private void RealtimeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Any exception from the dispatch is dropped; AutoReset keeps the timer going, so the
            // next tick tries again.
            try
            {
                Dispatcher.Invoke(() => SetRealtime());
            }
            catch
            {
            }
        }
    }
}
