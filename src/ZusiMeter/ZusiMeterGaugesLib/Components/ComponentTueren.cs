/*
 * Door panel that binds to a Tueren object updated from StatusTueren values. It turns presses of
 * the door release and force-closing buttons, and turns of the side-selector knob, into DoorButton
 * and DoorSideSwitchPositionChanged events. From speed values it maintains RememberDoorRelease.
 * After speed has passed a threshold that depends on the door system, slowing to that threshold
 * while still moving with the side selector closed sets the flag. The flag is then cleared after
 * ten seconds, at standstill, on release of the door button, or when a non-closed side is chosen.
 * Template parts are looked up in OnApplyTemplate, and any missing part stays unwired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using Timer = System.Timers.Timer;

#pragma warning disable CS1591 // Fehlender Sichtbarkeitsmodifizierer oder XML-Kommentar

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [TemplatePart(Name = "PART_BtnForceClosing", Type = typeof(PushButton))]
    [TemplatePart(Name = "PART_BtnDoorRelease", Type = typeof(PushButton))]
    [TemplatePart(Name = "PART_Knob", Type = typeof(Knob))]
    [DisplayName("Baugruppe Türen")]
    public class ComponentTueren : ComponentControl
    {
        private PushButton _btnForceClosing;
        private PushButton _btnDoorRelease;
        private Knob _knob;

        /// <summary>
        /// Converts km/h to m/s (1 / 3.6), so 20 km/h becomes about 5.556.
        /// </summary>
        private const double Factor_M_S = 0.2777777777777778d;
        /// <summary>
        /// Maps the Seitenwahlschalter status index to a switch position: 0→0, 1→3, 2→1, 3→2.
        /// </summary>
        private static readonly int[] _positionMap = new int[] { 0, 3, 1, 2 };
        /// <summary>
        /// Speed is requested in addition to the door status so the remember logic can run.
        /// </summary>
        private static readonly ZFtdID[] _zFtdIDs = new ZFtdID[] { ZFtdID.Geschwindigkeit };

        private readonly Tueren _tueren = new Tueren();
        /// <summary>
        /// Infinity until a known door system arrives, so speed never exceeds it and the remember
        /// logic is never armed.
        /// </summary>
        private double _speedThreshold = double.PositiveInfinity;
        /// <summary>
        /// Armed once speed has exceeded the threshold, and used up when the release is remembered,
        /// so each run above the threshold sets the flag at most once.
        /// </summary>
        private bool _canRememberDoorRelease;
        /// <summary>
        /// One-shot 10000 ms timer: each Start raises Elapsed once unless Stop comes first.
        /// </summary>
        private readonly Timer _rememberDoorReleaseTimer = new Timer(10000) { AutoReset = false };

        public static readonly DependencyProperty FtdIDProperty;
        public static readonly DependencyProperty RememberDoorReleaseProperty;
        public static readonly DependencyProperty SeitenwahlschalterProperty;
        public static readonly DependencyProperty TextColorProperty;

        public event DoorButtonEventHandler DoorButton;
        public event DoorSideSwitchPositionChangedEventHandler DoorSideSwitchPositionChanged;

        public ComponentTueren() : base()
        {
            DataContext = _tueren;

            // Keeps the Seitenwahlschalter property in step with the data object, mapped through
            // _positionMap.
            _tueren.PropertyChanged += Tueren_PropertyChanged;

            _rememberDoorReleaseTimer.Elapsed += RememberDoorReleaseTimer_Elapsed;
        }

        #region Properties

        /// <summary>Gibt den <see cref="ZFtdID"/> des Wertes an, der von diesem <see cref="ComponentControl"/> abgefragt wird.</summary>
        [Category("Component")]
        public override ZFtdID FtdID
        {
            get { return (ZFtdID)GetValue(FtdIDProperty); }
            // Assignments are discarded, so the value stays the registered default, StatusTueren.
            set { }
        }

        [Category("Component")]
        public bool RememberDoorRelease
        {
            get => (bool)GetValue(RememberDoorReleaseProperty);
            set => SetValue(RememberDoorReleaseProperty, value);
        }

        /// <summary>
        /// Holds the mapped switch position, not the raw status index.
        /// </summary>
        public uint Seitenwahlschalter
        {
            get => (uint)GetValue(SeitenwahlschalterProperty);
            set => SetValue(SeitenwahlschalterProperty, value);
        }

        [Category("Component")]
        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        #endregion Properties

        #region Constructors

        static ComponentTueren()
        {
            FtdIDProperty = DependencyProperty.Register("FtdID",
                typeof(ZFtdID),
                typeof(ComponentTueren),
                new PropertyMetadata(ZFtdID.StatusTueren));

            RememberDoorReleaseProperty = DependencyProperty.Register("RememberDoorRelease",
                typeof(bool),
                typeof(ComponentTueren),
                new PropertyMetadata(false));

            SeitenwahlschalterProperty = DependencyProperty.Register("Seitenwahlschalter",
                typeof(uint),
                typeof(ComponentTueren),
                new PropertyMetadata(0u));

            TextColorProperty = DependencyProperty.Register("TextColor",
                typeof(Brush),
                typeof(ComponentTueren),
                new PropertyMetadata(null));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentTueren), new FrameworkPropertyMetadata(typeof(ComponentTueren)));
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (var v in e.Values)
            {
                if (v.ID == FtdID && v.Value is Tueren t)
                {
                    _tueren.Update(t);

                    // Example: DB_SBahn gives 2 × 0.2778 ≈ 0.556; a door system not listed gives
                    // infinity and disables the remember logic.
                    _speedThreshold = _tueren.DoorSystem switch
                    {
                        ZusiKlassenLib.Vehicle.DoorSystem.Double_Sided_Closing_Up_To_DoorSpeed_lt_5kmh or
                        ZusiKlassenLib.Vehicle.DoorSystem.Double_Sided_Closing_Up_To_DoorSpeed_ge_5kmh => 20.0d * Factor_M_S,
                        ZusiKlassenLib.Vehicle.DoorSystem.Right_Sided_Closing => 30.0d * Factor_M_S,
                        ZusiKlassenLib.Vehicle.DoorSystem.DB_MainLine => 3.0d * Factor_M_S,
                        ZusiKlassenLib.Vehicle.DoorSystem.DB_SBahn => 2.0d * Factor_M_S,
                        ZusiKlassenLib.Vehicle.DoorSystem.SNCF => 8.0d * Factor_M_S,
                        _ => double.PositiveInfinity,
                    };
                }
                else if (v.ID == ZFtdID.Geschwindigkeit)
                {
                    double speed = v.GetValue<double>();

                    // Speeding past the threshold clears the flag and arms it for the next
                    // slowdown.
                    if (speed > _speedThreshold)
                    {
                        RememberDoorRelease = false;
                        _canRememberDoorRelease = true;

                        _rememberDoorReleaseTimer.Stop();
                    }
                    else
                    {
                        if (speed > 0.0d)
                        {
                            // Sets the flag only once per arming, and only while the side selector
                            // status is Closed.
                            if (_canRememberDoorRelease && _tueren.Seitenwahlschalter == StatusSeitenwahlschalter.Closed)
                            {
                                RememberDoorRelease = true;
                                _canRememberDoorRelease = false;

                                _rememberDoorReleaseTimer.Start();
                            }
                        }
                        else
                        {
                            // At standstill, or with a speed of zero or less, the flag is cleared
                            // and disarmed; speed must pass the threshold again before it can be
                            // set.
                            RememberDoorRelease = false;
                            _canRememberDoorRelease = false;

                            _rememberDoorReleaseTimer.Stop();
                        }
                    }
                }
            }
            return false;
        }

        #endregion Constructors

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The gauge template is applied before the named parts are looked up.
            IGaugeTemplate gaugeTemplate = GaugeTemplateBase.GetGaugeTemplate(this);
            if (gaugeTemplate is not null)
            {
                gaugeTemplate.ApplyTemplate(this);
            }

            // A missing or wrongly typed part leaves the field null, and no handler is attached
            // for it.
            _btnDoorRelease = Template.FindName("PART_BtnDoorRelease", this) as PushButton;
            if (_btnDoorRelease is not null)
            {
                _btnDoorRelease.PushedChanged += BtnDoorRelease_PushedChanged;
            }

            _btnForceClosing = Template.FindName("PART_BtnForceClosing", this) as PushButton;
            if (_btnForceClosing is not null)
            {
                _btnForceClosing.PushedChanged += BtnForceClosing_PushedChanged;
            }

            _knob = Template.FindName("PART_Knob", this) as Knob;
            if (_knob is not null)
            {
                _knob.SelectedNotchChanged += Knob_SelectedNotchChanged;
            }
        }

        public override IEnumerable<ZFtdID> GetAdditionalIDs() => _zFtdIDs;

        protected override string GetGaugeName() => "Baugruppe Türen";

        private void OnDoorButton(DoorButtonType type, bool pressed)
        {
            DoorButton?.Invoke(this, new DoorButtonEventArgs(type, pressed));
        }

        private void OnDoorSideSwitchPositionChanged(int desiredValue)
        {
            // The current position is the mapped status; the desired position is the knob's notch
            // as received.
            DoorSideSwitchPositionChanged?.Invoke(this, new DoorSideSwitchPositionEventArg(_positionMap[(int)_tueren.Seitenwahlschalter], desiredValue));

            // Choosing any side other than Closed cancels the remembered release.
            if (desiredValue != (int)DoorSideSwitchPosition.Closed)
            {
                RememberDoorRelease = false;
            }
        }

        #region Event Handlers

        private void BtnDoorRelease_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            OnDoorButton(DoorButtonType.DoorRelease, e.Pushed);

            // Letting go of the door release button ends the remembered release.
            if (!e.Pushed)
            {
                RememberDoorRelease = false;
            }
        }

        private void BtnForceClosing_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            OnDoorButton(DoorButtonType.ForceClosing, e.Pushed);
        }

        private void Knob_SelectedNotchChanged(object sender, SelectedNotchEventArgs e)
        {
            OnDoorSideSwitchPositionChanged(e.SelectedNotch);
        }

        private void RememberDoorReleaseTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer raises Elapsed on a pool thread, so the dependency property is set through
            // the control's Dispatcher.
            Dispatcher.Invoke(() => RememberDoorRelease = false);
        }

        private void Tueren_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_tueren.Seitenwahlschalter))
            {
                // Example: status index 1 sets Seitenwahlschalter to 3.
                Seitenwahlschalter = (uint)_positionMap[(int)_tueren.Seitenwahlschalter];
            }
        }

        #endregion Event Handlers

        #endregion Methods
    }

    #region Event Args

    public class DoorButtonEventArgs : EventArgs
    {
        public DoorButtonType ButtonType { get; private set; }

        public bool IsPressed { get; private set; }

        internal DoorButtonEventArgs(DoorButtonType type, bool pressed)
        {
            ButtonType = type;
            IsPressed = pressed;
        }
    }

    /// <summary>
    /// CurrentPosition comes from _positionMap; DesiredPosition is the knob notch as received.
    /// </summary>
    public class DoorSideSwitchPositionEventArg : EventArgs
    {
        public int CurrentPosition { get; private set; }

        public int DesiredPosition { get; private set; }

        internal DoorSideSwitchPositionEventArg(int current, int desired)
        {
            CurrentPosition = current;
            DesiredPosition = desired;
        }
    }

    #endregion Event Args
}

#pragma warning restore CS1591 // Fehlender Sichtbarkeitsmodifizierer oder XML-Kommentar
