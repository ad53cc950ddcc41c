/*
 * Shows a combined PZB and LZB train-protection panel whose template binds to one local AtcObject.
 * SetFtdData merges incoming StatusZugbeeinflussung values into that object, and the object's
 * PropertyChanged event drives two paths. A RunningData change recomputes the LZB lamp flags, the
 * U, M and O flash flags and the lamp pairings. A Bauart change picks a display mode and resets
 * the pairings and the LZB flags. Clicking the border part cycles DisplayMode, which is also
 * exposed as the selected variant, and the lamp pairing needs the template parts that
 * OnApplyTemplate finds.
 */
using System.ComponentModel;
using System.Linq;
using log4net;
using System.Windows;
using ZusiFahrpultLib;
using ZusiFahrpultLib.ATC;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using Sovoma.WPF;
using System.Windows.Controls;
using ZusiMeter.ZusiMeterGaugesLib.Utils;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Zugbeeinflussung PZB_LZB")]
    [TemplatePart(Name = "PART_Brd", Type = typeof(Border))]
    [TemplatePart(Name = "PART_ZAU", Type = typeof(ControlLamp))]
    [TemplatePart(Name = "PART_ZAM", Type = typeof(ControlLamp))]
    [TemplatePart(Name = "PART_ZAO", Type = typeof(ControlLamp))]
    public class ComponentPZB_LZB : ComponentControl
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ComponentPZB_LZB));

        /// <summary>
        /// Clickable border from the template. It stays null when no PART_Brd is found, and then
        /// clicks cannot change the mode.
        /// </summary>
        private Border _border;

        /// <summary>
        /// The three lamp parts whose DependentLamp links are rewritten on updates. They are null
        /// until OnApplyTemplate finds them, so every use checks for null first.
        /// </summary>
        private ControlLamp _clZAU;
        private ControlLamp _clZAM;
        private ControlLamp _clZAO;

        #region Dependency properties

        /// <summary>
        /// Registered so the ID can be set from XAML or a style; it defaults to
        /// StatusZugbeeinflussung.
        /// </summary>
        public static readonly DependencyProperty FtdIDProperty =
            DependencyProperty.Register(
                "FtdID",
                typeof(ZFtdID),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(ZFtdID.StatusZugbeeinflussung));

        [Category("Component")]
        public override ZFtdID FtdID { get => (ZFtdID)GetValue(FtdIDProperty); set => SetValue(FtdIDProperty, value); }

        /// <summary>
        /// Read-only flag pattern: only the private key can write the value, and only the private
        /// setter holds it. Bindings read through the public property field, and each flag starts
        /// at false.
        /// </summary>
        private static readonly DependencyPropertyKey _lmFlashE40Key =
            DependencyProperty.RegisterReadOnly(
                "LmFlashE40",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashE40Property = _lmFlashE40Key.DependencyProperty;

        public bool LmFlashE40
        {
            get => (bool)GetValue(LmFlashE40Property);
            private set => SetValue(_lmFlashE40Key, value);
        }

        private static readonly DependencyPropertyKey _lmFlashEndeKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashEnde",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashEndeProperty = _lmFlashEndeKey.DependencyProperty;

        public bool LmFlashEnde
        {
            get => (bool)GetValue(LmFlashEndeProperty);
            private set => SetValue(_lmFlashEndeKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashUeKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashUe",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashUeProperty = _lmFlashUeKey.DependencyProperty;

        public bool LmFlashUe
        {
            get => (bool)GetValue(LmFlashUeProperty);
            private set => SetValue(_lmFlashUeKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashBKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashB",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashBProperty = _lmFlashBKey.DependencyProperty;

        public bool LmFlashB
        {
            get => (bool)GetValue(LmFlashBProperty);
            private set => SetValue(_lmFlashBKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashGKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashG",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashGProperty = _lmFlashGKey.DependencyProperty;

        public bool LmFlashG
        {
            get => (bool)GetValue(LmFlashGProperty);
            private set => SetValue(_lmFlashGKey, value);
        }
        private static readonly DependencyPropertyKey _lmFlashV40Key =
            DependencyProperty.RegisterReadOnly(
                "LmFlashV40",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashV40Property = _lmFlashV40Key.DependencyProperty;

        public bool LmFlashV40
        {
            get => (bool)GetValue(LmFlashV40Property);
            private set => SetValue(_lmFlashV40Key, value);
        }

        private static readonly DependencyPropertyKey _lmFlashBefehlKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashBefehl",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashBefehlProperty = _lmFlashBefehlKey.DependencyProperty;

        public bool LmFlashBefehl
        {
            get => (bool)GetValue(LmFlashBefehlProperty);
            private set => SetValue(_lmFlashBefehlKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashHKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashH",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashHProperty = _lmFlashHKey.DependencyProperty;

        public bool LmFlashH
        {
            get => (bool)GetValue(LmFlashHProperty);
            private set => SetValue(_lmFlashHKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashSKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashS",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashSProperty = _lmFlashSKey.DependencyProperty;

        public bool LmFlashS
        {
            get => (bool)GetValue(LmFlashSProperty);
            private set => SetValue(_lmFlashSKey, value);
        }

        private static readonly DependencyPropertyKey _lmFlashStoerKey =
            DependencyProperty.RegisterReadOnly(
                "LmFlashStoer",
                typeof(bool),
                typeof(ComponentPZB_LZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashStoerProperty = _lmFlashStoerKey.DependencyProperty;

        public bool LmFlashStoer
        {
            get => (bool)GetValue(LmFlashStoerProperty);
            private set => SetValue(_lmFlashStoerKey, value);
        }

        /// <summary>
        /// Selects the panel layout. Clicking the border steps it 0, 1, 2, 3 and back to 0. An
        /// Indusi Bauart from the list forces 3, and GetSelectedVariant reports this value.
        /// </summary>
        [Category("Component")]
        public int DisplayMode { get => (int)GetValue(DisplayModeProperty); set => SetValue(DisplayModeProperty, value); }
        public static readonly DependencyProperty DisplayModeProperty
            = DependencyProperty.Register(nameof(DisplayMode), typeof(int), typeof(ComponentPZB_LZB), new PropertyMetadata(0));

        /// <summary>
        /// U, M and O flash flags, written by UpdateFlashingLights. Unlike the LZB flags, a Bauart
        /// change does not reset them.
        /// </summary>
        private static readonly DependencyPropertyKey _keyLmFlashU
            = DependencyProperty.RegisterReadOnly("LmFlashU", typeof(bool), typeof(ComponentPZB_LZB), new PropertyMetadata(false));
        public static readonly DependencyProperty LmFlashUProperty = _keyLmFlashU.DependencyProperty;
        public bool LmFlashU { get { return (bool)GetValue(LmFlashUProperty); } private set { SetValue(_keyLmFlashU, value); } }


        private static readonly DependencyPropertyKey _keyLmFlashM
            = DependencyProperty.RegisterReadOnly("LmFlashM", typeof(bool), typeof(ComponentPZB_LZB), new PropertyMetadata(false));
        public static readonly DependencyProperty LmFlashMProperty = _keyLmFlashM.DependencyProperty;
        public bool LmFlashM { get { return (bool)GetValue(LmFlashMProperty); } private set { SetValue(_keyLmFlashM, value); } }

        private static readonly DependencyPropertyKey _keyLmFlashO
            = DependencyProperty.RegisterReadOnly("LmFlashO", typeof(bool), typeof(ComponentPZB_LZB), new PropertyMetadata(false));
        public static readonly DependencyProperty LmFlashOProperty = _keyLmFlashO.DependencyProperty;
        public bool LmFlashO { get { return (bool)GetValue(LmFlashOProperty); } private set { SetValue(_keyLmFlashO, value); } }


        private static readonly DependencyPropertyKey _keyLmFlash500Hz
            = DependencyProperty.RegisterReadOnly("LmFlash500Hz", typeof(bool), typeof(ComponentPZB_LZB), new PropertyMetadata(false));
        public static readonly DependencyProperty LmFlash500HzProperty = _keyLmFlash500Hz.DependencyProperty;
        public bool LmFlash500Hz { get { return (bool)GetValue(LmFlash500HzProperty); } private set { SetValue(_keyLmFlash500Hz, value); } }

        /// <summary>
        /// Cleared on every running-data update and on every Bauart change.
        /// </summary>
        private static readonly DependencyPropertyKey _keyLmFlash1000Hz
            = DependencyProperty.RegisterReadOnly("LmFlash1000Hz", typeof(bool), typeof(ComponentPZB_LZB), new PropertyMetadata(false));
        public static readonly DependencyProperty LmFlash1000HzProperty = _keyLmFlash1000Hz.DependencyProperty;
        public bool LmFlash1000Hz { get { return (bool)GetValue(LmFlash1000HzProperty); } private set { SetValue(_keyLmFlash1000Hz, value); } }

        #endregion


        /// <summary>
        /// The one ATC object the template binds to; it is updated in place, so the DataContext and
        /// the event subscription stay attached.
        /// </summary>
        private readonly AtcObject _atc = new AtcObject();

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentPZB_LZB"/> class.
        /// </summary>
        public ComponentPZB_LZB() : base()
        {
            // Template bindings resolve against the ATC object, not against this control.
            DataContext = _atc;
            _atc.PropertyChanged += ATC_PropertyChanged;
        }

        static ComponentPZB_LZB()
        {
            // Makes WPF use the default style and template keyed by this type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentPZB_LZB), new FrameworkPropertyMetadata(typeof(ComponentPZB_LZB)));
        }

        /// <summary>
        /// Merges each AtcObject sent under the fixed StatusZugbeeinflussung ID into the local
        /// object, whatever FtdID is set to. Other pairs are ignored, and the method always returns
        /// false.
        /// </summary>
        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (FtdIdValuePair pair in e.Values)
            {
                if (pair.ID == ZFtdID.StatusZugbeeinflussung && pair.Value is AtcObject atc)
                {
                    _atc.Update(atc);
                }
            }
            return false;
        }

        /// <summary>
        /// WPF calls this when the template is applied. It wires the click handler and caches the
        /// lamp parts that the update and Bauart handlers pair together.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Without a template there are no parts to look up, so the fields keep whatever they
            // held before.
            if (Template != null)
            {
                _border = Template.FindName("PART_Brd", this) as Border;

                if (_border != null)
                {
                    _border.MouseLeftButtonUp += (s, e) =>
                    {
                        // Advances the mode and wraps at four: (3 + 1) % 4 = 0.
                        DisplayMode = (DisplayMode + 1) % 4;
                        OnDirty();
                        AppHelper.BringZusiToFront();
                    };
                }

                // Found by name through FindMandatoryTemplatePart; the pairing code still checks
                // each field for null before use.
                _clZAM = Template.FindMandatoryTemplatePart<ControlLamp>("PART_ZAM", this);
                _clZAO = Template.FindMandatoryTemplatePart<ControlLamp>("PART_ZAO", this);
                _clZAU = Template.FindMandatoryTemplatePart<ControlLamp>("PART_ZAU", this);
            }
        }

        /// <summary>
        /// The variant is DisplayMode cast to uint, and SetSelectedVariant casts it back, so mode 2
        /// becomes 2u and returns as 2.
        /// </summary>
        protected override uint GetSelectedVariant() => (uint)DisplayMode;

        protected override void SetSelectedVariant(uint value)
        {
            DisplayMode = (int)value;
        }

        /// <summary>
        /// Only RunningData and Bauart changes are handled; any other property name does nothing.
        /// </summary>
        private void ATC_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AtcObject.RunningData))
            {
                UpdateFlashingLights();
            }
            else if (e.PropertyName == nameof(AtcObject.Bauart))
            {
                // Only these Bauarten select mode 3, by exact name; an empty or missing Bauart does
                // not.
                if (new[] { "Indusi I54", "Indusi I60", "Indusi I60DR", "Indusi I60M" }.Contains(_atc.Bauart))
                {
                    // Mode 3 is set even if the user had clicked to another mode.
                    DisplayMode = 3;

                }
                else
                {
                    // A Bauart outside the list undoes only the forced mode 3. A mode 0 to 2
                    // chosen by clicking stays in place.
                    if (DisplayMode == 3)
                        DisplayMode = 0;
                }
                // A Bauart change drops all three lamp pairings and switches off the LZB and 1000
                // Hz flags. The U, M and O flags keep their values until the next RunningData
                // update.
                if (_clZAU != null)
                    _clZAU.DependentLamp = null;
                if (_clZAM != null)
                    _clZAM.DependentLamp = null;
                if (_clZAO != null)
                    _clZAO.DependentLamp = null;
                LmFlashB = false;
                LmFlashBefehl = false;
                LmFlashE40 = false;
                LmFlashH = false;
                LmFlashEnde = false;
                LmFlashG = false;
                LmFlashS = false;
                LmFlashStoer = false;
                LmFlashUe = false;
                LmFlashV40 = false;
                LmFlash1000Hz = false;
            }
        }

        private void UpdateFlashingLights()
        {
            _log.Debug("UpdateFlashingLights");
            // When RunningData is null or of another type, the pairings and flags keep their last
            // values.
            if (_atc.RunningData is AtcRunningData rd)
            {
                bool anyFlashing;
                bool ueFlashing;
                // A transmission failure in the Ue-flashing state takes precedence over the
                // function check: only Ue flashes and the other LZB lamps are switched off.
                if (rd.TransmissionFailure != null && rd.TransmissionFailure.Status == AtcLZBTransmissionFailureStatus.UeFlashing)
                {
                    anyFlashing = false;
                    ueFlashing = true;
                }
                else
                {
                    // A function check that asks for it flashes every lamp, Ue too.
                    anyFlashing = rd.FunctionCheck is { AllFlashing: true };
                    ueFlashing = anyFlashing;
                }
                // All LZB flags are rewritten on every pass, so a cleared condition turns its lamp
                // off. The 1000 Hz flag is always cleared here.
                LmFlashB = anyFlashing;
                LmFlashBefehl = anyFlashing;
                LmFlashE40 = anyFlashing;
                LmFlashH = anyFlashing;
                LmFlashEnde = anyFlashing;
                LmFlashG = anyFlashing;
                LmFlashS = anyFlashing;
                LmFlashStoer = anyFlashing;
                LmFlashUe = ueFlashing;
                LmFlashV40 = anyFlashing;
                LmFlash1000Hz = false;
                // Lamp pairing is removed first; a restrictive indication pairs its lamp again.
                if (_clZAU != null)
                    _clZAU.DependentLamp = null;
                if (_clZAM != null)
                    _clZAM.DependentLamp = null;
                if (_clZAO != null)
                    _clZAO.DependentLamp = null;
                // In a restrictive indication only the first active lamp in U, M, O order flashes
                // and is paired with a partner lamp; the others stop flashing.
                if (rd.Info == ATCMelderbild.Restrictive || rd.Info == ATCMelderbild.Restrictive_1000Hz ||
                    rd.Info == ATCMelderbild.Restrictive_500Hz)
                {
                    // Example: LMU false, LMM true and LMO true give LmFlashU false, LmFlashM true
                    // and LmFlashO false, with ZAM paired to ZAU. With none of the three lamps on,
                    // all three flags are false and no pairing is made.
                    LmFlashU = rd.LMU;
                    LmFlashM = rd.LMM && !rd.LMU;
                    LmFlashO = rd.LMO && !rd.LMU && !rd.LMM;
                    // The pairings are ZAU to ZAM, ZAM to ZAU and ZAO to ZAM. Only the branch for
                    // the first active lamp runs, and setting its flag true matches the value
                    // computed just above.
                    if (rd.LMU)
                    {
                        if (_clZAU != null)
                            _clZAU.DependentLamp = _clZAM;
                        LmFlashU = true;
                    }
                    else if (rd.LMM)
                    {
                        if (_clZAM != null)
                            _clZAM.DependentLamp = _clZAU;
                        LmFlashM = true;
                    }
                    else if (rd.LMO)
                    {
                        if (_clZAO != null)
                            _clZAO.DependentLamp = _clZAM;
                        LmFlashO = true;
                    }
                }
                else
                {
                    // Outside a restrictive indication, a lamp flashes only when it is on, the
                    // 1000 Hz lamp is on, and Info is None or _1000HzAfter700m. Example: LM1000Hz
                    // and LMO true with Info None flash O, while the same lamps with any other
                    // non-restrictive Info flash nothing. No pairing is made in this branch, so
                    // the lamps stay unpaired after the reset above.
                    bool f1000Hz = rd.LM1000Hz && (rd.Info == ATCMelderbild.None || rd.Info == ATCMelderbild._1000HzAfter700m);
                    LmFlashO = rd.LMO && f1000Hz;
                    LmFlashM = rd.LMM && f1000Hz;
                    LmFlashU = rd.LMU && f1000Hz;
                }
            }
        }
    }
}
