/*
 * Shows train-protection status through a control whose template binds to one AtcObject held as
 * the DataContext. SetFtdData merges each incoming StatusZugbeeinflussung value into that local
 * object. The object's PropertyChanged event then calls UpdateFlashingLights whenever RunningData
 * changes. That method turns the running data into ten read-only boolean lamp flags, which the
 * template can bind to for flashing. Only the class itself can set these flags; outside code can
 * only read them.
 */
using System.ComponentModel;
using log4net;
using System.Windows;
using ZusiFahrpultLib;
using ZusiFahrpultLib.ATC;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Zugbeeinflussung")]
    public class ComponentLZB : ComponentControl
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ComponentLZB));

        #region Dependency properties

        /// <summary>
        /// Registered so the ID can be set from XAML or a style; it defaults to
        /// StatusZugbeeinflussung.
        /// </summary>
        public static readonly DependencyProperty FtdIDProperty =
            DependencyProperty.Register(
                "FtdID",
                typeof(ZFtdID),
                typeof(ComponentLZB),
                new PropertyMetadata(ZFtdID.StatusZugbeeinflussung));

        [Category("Component")]
        public override ZFtdID FtdID { get => (ZFtdID)GetValue(FtdIDProperty); set => SetValue(FtdIDProperty, value); }

        /// <summary>
        /// Each lamp flag follows the read-only pattern. The private key is needed to write the
        /// value, and only the private setter holds it. The public DependencyProperty field is what
        /// bindings and GetValue use. Every flag starts at false, so no lamp flashes until running
        /// data has been processed.
        /// </summary>
        private static readonly DependencyPropertyKey _lmFlashE40Key =
            DependencyProperty.RegisterReadOnly(
                "LmFlashE40",
                typeof(bool),
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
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
                typeof(ComponentLZB),
                new PropertyMetadata(false));

        public static readonly DependencyProperty LmFlashStoerProperty = _lmFlashStoerKey.DependencyProperty;

        public bool LmFlashStoer
        {
            get => (bool)GetValue(LmFlashStoerProperty);
            private set => SetValue(_lmFlashStoerKey, value);
        }

        #endregion

        /// <summary>
        /// The one ATC object the template binds to. It is created once and updated in place by
        /// SetFtdData, so the DataContext and the PropertyChanged subscription stay attached for
        /// the control's lifetime.
        /// </summary>
        private readonly AtcObject _atc = new AtcObject();

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLZB"/> class.
        /// </summary>
        public ComponentLZB() : base()
        {
            // Bindings in the template resolve against the ATC object, not against this control.
            DataContext = _atc;
            // Changes raised by _atc.Update arrive through this handler, which is the only path
            // from new FTD data to the lamp flags.
            _atc.PropertyChanged += ATC_PropertyChanged;
        }

        static ComponentLZB()
        {
            // Makes WPF look up the default style and template keyed by this type rather than by
            // ComponentControl.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentLZB), new FrameworkPropertyMetadata(typeof(ComponentLZB)));
        }

        /// <summary>
        /// Scans every pair in the batch and merges each AtcObject sent under
        /// StatusZugbeeinflussung into the local object. The match uses that fixed ID, not the
        /// FtdID property. Pairs with other IDs or other value types are skipped, and several
        /// matching pairs are applied one after another. The method always returns false.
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

        private void ATC_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a RunningData change recomputes the lamps; other property names are ignored
            // here.
            if (e.PropertyName == nameof(AtcObject.RunningData))
            {
                UpdateFlashingLights();
            }
        }

        private void UpdateFlashingLights()
        {
            _log.Debug("UpdateFlashingLights");
            // If RunningData is null or not an AtcRunningData, the flags keep their previous
            // values.
            if (_atc.RunningData is AtcRunningData rd)
            {
                bool anyFlashing;
                bool ueFlashing;
                // A transmission failure in the Ue-flashing state takes precedence over the
                // function check. Only Ue flashes and every other lamp is switched off, whatever
                // FunctionCheck says.
                if (rd.TransmissionFailure != null && rd.TransmissionFailure.Status == AtcLZBTransmissionFailureStatus.UeFlashing)
                {
                    anyFlashing = false;
                    ueFlashing = true;
                }
                else
                {
                    // The property pattern is false when FunctionCheck is null, so a missing check
                    // means nothing flashes; a check that asks for it flashes every lamp, Ue too.
                    anyFlashing = rd.FunctionCheck is { AllFlashing: true };
                    ueFlashing = anyFlashing;
                }
                // Every flag is written on each pass, so a lamp that flashed is switched off once
                // its condition is gone. Example: AllFlashing true with no Ue-flashing failure
                // sets all ten flags true; a failure in that state sets only LmFlashUe true.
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
            }
        }
    }
}
