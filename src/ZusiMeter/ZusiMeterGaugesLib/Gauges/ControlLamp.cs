/*
 * WPF lamp that lights from boolean simulator values and can follow two sources: the main FtdID in
 * slot 0 and an optional SteuerwagenID in slot 1. SetFtdData stores each incoming value in its
 * slot but drives On only from the slot selected by _curOn. A left click swaps that selection,
 * marks slot 1 through MiddleFrameLit and raises Dirty. With FtdID set to StatusSifa, the lamp
 * instead follows the LMSifa flag of a Sifa object fed from the packets. On Loaded it raises a
 * register event, and an attached GaugeTemplate is applied after the control template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;
using ZusiMeter.ZusiMeterGaugesLib.Utils;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class ControlLamp : ContentControl, IGauge, IGaugeControl
    {
        /// <summary>
        /// Last value seen per source, index 0 for FtdID and 1 for SteuerwagenID; the hidden slot
        /// is kept current so a toggle can show it at once.
        /// </summary>
        private bool[] _status = new bool[2];
        /// <summary>
        /// Receives every StatusSifa packet through Update; only its LMSifa is read.
        /// </summary>
        private Sifa _sifa = new Sifa();
        /// <summary>
        /// Index of the slot currently shown in On; flips between 0 and 1 on each toggling click.
        /// </summary>
        private int _curOn = 0;
        private ControlLamp _dependentLamp;
        /// <summary>
        /// Set on left-button down and cleared on button up or mouse leave, so a second down
        /// without an up does not toggle again.
        /// </summary>
        protected bool _lmbDown;

        /// <summary>
        /// Written only by OnStatusChanged through the key; the default true matches the default
        /// Unknown status.
        /// </summary>
        private static readonly DependencyPropertyKey _keyCanOn;
        public static readonly DependencyProperty CanOnProperty;
        public bool CanOn
        {
            get { return (bool)GetValue(CanOnProperty); }
            protected set { SetValue(_keyCanOn, value); }
        }

        public static readonly DependencyProperty ColorProperty;
        [Category("ControlLamp")]
        public ControlLampColor Color
        {
            get { return (ControlLampColor)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty;
        [Category("ControlLamp")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty FtdIDProperty;
        [Category("ControlLamp")]
        public ZFtdID FtdID
        {
            get { return (ZFtdID)GetValue(FtdIDProperty); }
            set { SetValue(FtdIDProperty, value); }
        }

        public static readonly DependencyProperty InnerFrameThicknessProperty;
        [Category("ControlLamp")]
        public Thickness InnerFrameThickness
        {
            get { return (Thickness)GetValue(InnerFrameThicknessProperty); }
            set { SetValue(InnerFrameThicknessProperty, value); }
        }

        public static readonly DependencyProperty InnerFrameCornerRadiusProperty;
        [Category("ControlLamp")]
        public CornerRadius InnerFrameCornerRadius
        {
            get { return (CornerRadius)GetValue(InnerFrameCornerRadiusProperty); }
            set { SetValue(InnerFrameCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty MiddleFrameThicknessProperty;
        [Category("ControlLamp")]
        public Thickness MiddleFrameThickness
        {
            get { return (Thickness)GetValue(MiddleFrameThicknessProperty); }
            set { SetValue(MiddleFrameThicknessProperty, value); }
        }

        public static readonly DependencyProperty MiddleFrameCornerRadiusProperty;
        [Category("ControlLamp")]
        public CornerRadius MiddleFrameCornerRadius
        {
            get { return (CornerRadius)GetValue(MiddleFrameCornerRadiusProperty); }
            set { SetValue(MiddleFrameCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty MiddleFrameLitProperty;
        [Category("ControlLamp")]
        public bool MiddleFrameLit
        {
            get { return (bool)GetValue(MiddleFrameLitProperty); }
            set { SetValue(MiddleFrameLitProperty, value); }
        }

        public static readonly DependencyProperty OffBrushProperty;
        public Brush OffBrush
        {
            get { return (Brush)GetValue(OffBrushProperty); }
            set { SetValue(OffBrushProperty, value); }
        }

        public static readonly DependencyProperty OffBackgroundBrushProperty;
        public Brush OffBackgroundBrush
        {
            get { return (Brush)GetValue(OffBackgroundBrushProperty); }
            set { SetValue(OffBackgroundBrushProperty, value); }
        }

        /// <summary>
        /// Nullable, but the code here only ever writes true or false.
        /// </summary>
        public static readonly DependencyProperty OnProperty;
        [Category("ControlLamp")]
        public bool? On
        {
            get { return (bool?)GetValue(OnProperty); }
            set { SetValue(OnProperty, value); }
        }

        public static readonly DependencyProperty StatusProperty;
        [Category("ControlLamp")]
        public StatusMelder Status
        {
            get { return (StatusMelder)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        public static readonly DependencyProperty StatusMelderFtdIDProperty;
        [Category("ControlLamp")]
        public ZFtdID StatusMelderFtdID
        {
            get { return (ZFtdID)GetValue(StatusMelderFtdIDProperty); }
            set { SetValue(StatusMelderFtdIDProperty, value); }
        }

        public static readonly DependencyProperty SteuerwagenIDProperty;
        [Category("ControlLamp")]
        public ZFtdID SteuerwagenID
        {
            get { return (ZFtdID)GetValue(SteuerwagenIDProperty); }
            set { SetValue(SteuerwagenIDProperty, value); }
        }

        public static readonly DependencyProperty TextModeProperty;
        [Category("ControlLamp")]
        public bool TextMode
        {
            get { return (bool)GetValue(TextModeProperty); }
            set { SetValue(TextModeProperty, value); }
        }

        static ControlLamp()
        {
            _keyCanOn = DependencyProperty.RegisterReadOnly(nameof(CanOn),
                 typeof(bool), typeof(ControlLamp),
                 new PropertyMetadata(true));
            CanOnProperty = _keyCanOn.DependencyProperty;

            // The only property whose change raises Dirty; the other appearance properties here
            // raise nothing.
            ColorProperty = DependencyProperty.Register(nameof(Color),
                 typeof(ControlLampColor), typeof(ControlLamp),
                 new PropertyMetadata(ControlLampColor.White, (d, e) => (d as ControlLamp).OnDirty()));

            CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius),
                typeof(CornerRadius), typeof(ControlLamp),
                new PropertyMetadata(new CornerRadius(6.0)));

            FtdIDProperty = DependencyProperty.Register(nameof(FtdID),
                 typeof(ZFtdID), typeof(ControlLamp),
                 new PropertyMetadata(ZFtdID.None));

            InnerFrameThicknessProperty = DependencyProperty.Register(nameof(InnerFrameThickness),
                typeof(Thickness), typeof(ControlLamp),
                new PropertyMetadata(new Thickness(1.0)));

            InnerFrameCornerRadiusProperty = DependencyProperty.Register(nameof(InnerFrameCornerRadius),
                typeof(CornerRadius), typeof(ControlLamp),
                new PropertyMetadata(new CornerRadius(2.0)));

            MiddleFrameThicknessProperty = DependencyProperty.Register(nameof(MiddleFrameThickness),
                typeof(Thickness), typeof(ControlLamp),
                new PropertyMetadata(new Thickness(1.0)));

            MiddleFrameCornerRadiusProperty = DependencyProperty.Register(nameof(MiddleFrameCornerRadius),
                typeof(CornerRadius), typeof(ControlLamp),
                new PropertyMetadata(new CornerRadius(3.0)));

            MiddleFrameLitProperty = DependencyProperty.Register(nameof(MiddleFrameLit),
                typeof(bool), typeof(ControlLamp),
                new PropertyMetadata(false));

            // Registered without metadata, so both brushes default to null until a style or caller
            // sets them.
            OffBrushProperty = DependencyProperty.Register(nameof(OffBrush),
                typeof(Brush), typeof(ControlLamp));

            OffBackgroundBrushProperty = DependencyProperty.Register(nameof(OffBackgroundBrush),
                typeof(Brush), typeof(ControlLamp));

            OnProperty = DependencyProperty.Register(nameof(On),
                 typeof(bool?), typeof(ControlLamp),
                 new PropertyMetadata(false));

            // Status changes are mapped to CanOn in OnStatusChanged.
            StatusProperty = DependencyProperty.Register(nameof(Status), typeof(StatusMelder), typeof(ControlLamp),
                new PropertyMetadata(StatusMelder.Unknown, OnStatusChanged));

            StatusMelderFtdIDProperty = DependencyProperty.Register(nameof(StatusMelderFtdID), typeof(ZFtdID), typeof(ControlLamp),
                new PropertyMetadata(ZFtdID.None));

            SteuerwagenIDProperty = DependencyProperty.Register(nameof(SteuerwagenID),
                 typeof(ZFtdID), typeof(ControlLamp),
                 new PropertyMetadata(ZFtdID.None));

            TextModeProperty = DependencyProperty.Register(nameof(TextMode),
                typeof(bool), typeof(ControlLamp),
                new PropertyMetadata(false));

            // Points the default style key at this type so WPF looks up the ControlLamp style
            // rather than the one for ContentControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlLamp),
                new FrameworkPropertyMetadata(typeof(ControlLamp)));
        }

        public ControlLamp()
        {
            // Loaded can fire again when the lamp re-enters the visual tree, and each time the
            // register event is raised anew.
            this.Loaded += (s, e) => DidLoad();
            this.MouseLeftButtonDown += ControlLamp_MouseLeftButtonDown;
            this.MouseLeftButtonUp += ControlLamp_MouseLeftButtonUp;
            // A button released outside the lamp sends no up event here, so leaving it ends the press.
            this.MouseLeave += (s, e) => _lmbDown = false;
        }

        public virtual IEnumerable<ZFtdID> GetAdditionalIDs()
        {
            // Requests the cab-car ID only when one is configured; None yields an empty sequence.
            return SteuerwagenID != ZFtdID.None ? new List<ZFtdID>() { SteuerwagenID } : Array.Empty<ZFtdID>();
        }

        /// <summary>
        /// The lamp uses no prog data, so it requests no ZProgIDs and SetProgData ignores
        /// everything.
        /// </summary>
        public IEnumerable<ZProgID> GetProgIDs() => Array.Empty<ZProgID>();

        public virtual void DidLoad()
        {
            // Raises a routed event with this lamp as its source, so a handler along the event
            // route can pick the lamp up.
            RaiseEvent(new RoutedEventArgs(GaugeEventsManager.RegisterGaugeEvent, this));
        }

        public virtual void ResetValue()
        {
            // A local SetValue on a bound property would replace the binding, so a bound On is
            // left to its source.
            var binding = BindingOperations.GetBinding(this, OnProperty);
            if (binding != null)
                return;
            // Clears both slots along with On; _curOn and MiddleFrameLit keep their state, so a
            // lamp toggled to slot 1 stays there.
            On = _status[0] = _status[1] = false;
        }

        public virtual bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (var pair in e.Values)
            {
                // The Sifa path sets both slots, so switching between sources does not change what
                // the lamp shows.
                if (this.FtdID == ZFtdID.StatusSifa && pair.ID == this.FtdID)
                {
                    _sifa.Update(pair.Value as Sifa);
                    On = _status[0] = _status[1] = _sifa.LMSifa;
                }
                else
                {
                    // Maps the pair to a slot: the main ID first, the cab-car ID second, and
                    // anything else is skipped. If FtdID and SteuerwagenID are equal, slot 0 wins.
                    int ind = pair.ID == FtdID ? 0 : pair.ID == SteuerwagenID ? 1 : -1;
                    if (ind < 0) continue;

                    bool val = pair.GetValue<bool>();
                    _status[ind] = val;
                    // A value for the hidden slot is only stored. For example, with _curOn at 1, a
                    // true for FtdID sets _status[0], but On changes only after the next toggle.
                    if (_curOn == ind)
                        On = val;
                }
            }
            // Always reports false to the caller, whatever was updated.
            return false;
        }

        public void SetProgData(ProgDataReceivedEventArgs e)
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Applies the GaugeTemplate attached to this lamp once the control template is in
            // place; without one, nothing more happens.
            IGaugeTemplate template = GaugeTemplateBase.GetGaugeTemplate(this);
            if (template == null) return;
            template.ApplyTemplate(this);
        }

        /// <summary>
        /// Interpolates Content through its ToString; a null Content gives just the prefix and a
        /// space.
        /// </summary>
        public string GaugeName => $"Melder {Content}";

        public ControlLamp DependentLamp
        {
            get { return _dependentLamp; }
            set { _dependentLamp = value; }
        }
        public IGauge Device => this;

        public event EventHandler Dirty;
        protected void OnDirty()
        {
            // Copies the delegate first, so an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var h = Dirty;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        private static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ControlLamp).OnStatusChanged((StatusMelder)e.NewValue);
        }

        private void OnStatusChanged(StatusMelder status)
        {
            // Off is the only status that forbids lighting; Unknown, On and Flashing allow it, and
            // any other value leaves CanOn unchanged.
            switch (status)
            {
                case StatusMelder.Unknown:
                case StatusMelder.On:
                    this.CanOn = true;
                    break;
                case StatusMelder.Off:
                    this.CanOn = false;
                    break;
                case StatusMelder.Flashing:
                    this.CanOn = true;
                    break;
            }
        }

        private void ControlLamp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_lmbDown)
            {
                _lmbDown = true;
                // Toggling only happens when a cab-car ID is configured.
                if (SteuerwagenID != ZFtdID.None)
                {
                    // Incrementing and then masking with 1 flips 0 to 1 and 1 back to 0, never
                    // going past the two slots.
                    _curOn++;
                    _curOn &= 0x1;
                    // Shows the stored value of the newly selected source at once instead of
                    // waiting for the next packet.
                    On = _status[_curOn];
                    MiddleFrameLit = _curOn == 1;
                    OnDirty();
                    // Marked handled only when a toggle happened; otherwise the press continues
                    // along its route.
                    e.Handled = true;
                }
            }
            // Runs on every left-button down, including those blocked by _lmbDown or made without
            // a cab-car ID.
            AppHelper.BringZusiToFront();
        }

        private void ControlLamp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clears the guard so the next press can toggle again.
            _lmbDown = false;
        }
    }
}
