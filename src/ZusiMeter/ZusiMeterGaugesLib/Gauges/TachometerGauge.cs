/*
 * A round speed gauge that, besides the value handled by Gauge, listens for three extra simulator
 * IDs: total distance travelled, track speed limit and AFB target speed. SetFtdData keeps the
 * kilometer counter current. Depending on the Indicator and ExtraSource settings, it also copies
 * the speed limit or target speed into the indicator needle or the extra field. The template's
 * digital display is bound either to KilometerCounter in decimal mode or to Value in integer mode,
 * according to HasKilometerCounter. Because the template part exists only after OnApplyTemplate,
 * that binding is built there as well as on every change of the flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Tachometer")]
    [TemplatePart(Name = "PART_DigitalDisplay", Type = typeof(DigitalDisplay))]
    public class TachometerGauge : Gauge
    {
        #region Static properties

        /// <summary>
        /// Shared by every instance. It is set once in the static constructor and passed to
        /// SetAdditionalIDs, so each gauge also receives these IDs.
        /// </summary>
        private static readonly ZFtdID[] _ids;
        #endregion
        #region Control templates

        private DigitalDisplay _digitalDisplay;
        #endregion

        #region Dependency properties

        public static readonly DependencyProperty ExtraSourceProperty =
            DependencyProperty.Register("ExtraSource",
                typeof(TachometerExtraSource),
                typeof(TachometerGauge),
                new PropertyMetadata(TachometerExtraSource.None, OnExtraSourceChanged));

        public static readonly DependencyProperty HasKilometerCounterProperty =
            DependencyProperty.Register("HasKilometerCounter",
                typeof(bool),
                typeof(TachometerGauge),
                new PropertyMetadata(true, OnHasKilometerCounterChanged));

        /// <summary>
        /// Holds the last total distance received, in the simulator's unit. SetFtdData writes it,
        /// and the digital display shows it while HasKilometerCounter is true.
        /// </summary>
        public static readonly DependencyProperty KilometerCounterProperty =
            DependencyProperty.Register("KilometerCounter",
                typeof(double),
                typeof(TachometerGauge),
                new PropertyMetadata(0.0));
        #endregion

        #region Properties

        [Category("Tachometer")]
        public TachometerExtraSource ExtraSource
        {
            get { return (TachometerExtraSource)GetValue(ExtraSourceProperty); }
            set { SetValue(ExtraSourceProperty, value); }
        }

        [Category("Tachometer")]
        public bool HasKilometerCounter
        {
            get { return (bool)GetValue(HasKilometerCounterProperty); }
            set { SetValue(HasKilometerCounterProperty, value); }
        }

        [Category("Tachometer")]
        public double KilometerCounter
        {
            get { return (double)GetValue(KilometerCounterProperty); }
            set { SetValue(KilometerCounterProperty, value); }
        }
        #endregion

        #region Constructors

        static TachometerGauge()
        {
            _ids = new ZFtdID[]
                       {
                           ZFtdID.ZurueckgelegterGesamtweg,
                           ZFtdID.StreckenMaxGeschwindigkeit,
                           ZFtdID.AFBSollgeschwindigkeit
                       };
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TachometerGauge),
                new FrameworkPropertyMetadata(typeof(TachometerGauge)));
        }

        public TachometerGauge()
        {
            // Registers the extra IDs whose _additionalIDs entries SetFtdData, UpdateExtra and
            // OnIndicatorChanged then read directly by ID.
            SetAdditionalIDs(_ids);
        }
        #endregion

        #region Overrideable methods

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // The base handles the gauge's own ID first. Its result is returned unchanged after
            // the extra IDs have been processed.
            bool ret = base.SetFtdData(e);

            foreach (FtdIdValuePair pair in e.Values)
            {
                switch (pair.ID)
                {
                    case ZFtdID.ZurueckgelegterGesamtweg:
                        // The distance is stored both in the dictionary and in KilometerCounter,
                        // and the latter updates the bound digital display.
                        _additionalIDs[pair.ID] = KilometerCounter = pair.GetValue<float>();
                        if (ExtraSource == TachometerExtraSource.KilometerCounter)
                        {
                            // Shown in thousands with one decimal: 12345 gives 123.45, which
                            // rounds to 123, times 0.1 gives 12.3. Math.Round rounds halves to
                            // even, so 250 gives 2.5, then 2, then 0.2.
                            Extra = Math.Round(KilometerCounter * 0.01) * 0.1;
                        }
                        break;
                    case ZFtdID.StreckenMaxGeschwindigkeit:
                        if (Indicator == IndicatorType.TrackMaxSpeed)
                        {
                            // Unlike the distance case, the speed IDs take their value from
                            // _additionalIDs rather than from pair.
                            IndicatorValue = _additionalIDs[pair.ID];
                        }
                        if (ExtraSource == TachometerExtraSource.TrackMaxSpeed)
                        {
                            Extra = _additionalIDs[pair.ID];
                        }
                        break;
                    case ZFtdID.AFBSollgeschwindigkeit:
                        if (Indicator == IndicatorType.AFBTargetSpeed)
                        {
                            IndicatorValue = _additionalIDs[pair.ID];
                        }
                        if (ExtraSource == TachometerExtraSource.AFBTargetSpeed)
                        {
                            Extra = _additionalIDs[pair.ID];
                        }
                        break;
                }
            }

            return ret;
        }
        #endregion

        #region Apply template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Template == null) return;

            // FindName yields null when the template lacks this part, and the binding update below
            // then does nothing.
            _digitalDisplay = Template.FindName("PART_DigitalDisplay", this) as DigitalDisplay;

            // damit das passt muß hier k.c. aufgerufen werden,
            // da die default-Initialisierung weiter oben nicht auf dioe Template-Teile zugreifen kann
            OnHasKilometerCounterChanged(HasKilometerCounter);
        }
        #endregion

        public override void DidLoad()
        {
            base.DidLoad();

            // Recomputes the needle position from IndicatorValue after the base load step, using
            // the scale in force at that point.
            IndicatorPos = CalcNeedlePos(IndicatorValue);
        }

        /// <summary>
        /// Sets HasExtra and Extra for the chosen source. None hides the extra field and leaves
        /// Extra as it was. The kilometer case uses the same rounding as SetFtdData, so both paths
        /// show the same figure.
        /// </summary>
        public void UpdateExtra(TachometerExtraSource value)
        {
            switch (value)
            {
                case TachometerExtraSource.None:
                    HasExtra = false;
                    break;
                case TachometerExtraSource.KilometerCounter:
                    HasExtra = true;
                    Extra = Math.Round(KilometerCounter * 0.01) * 0.1;
                    break;
                case TachometerExtraSource.TrackMaxSpeed:
                    HasExtra = true;
                    // Uses the last stored value, so the field shows a number at once instead of
                    // only after the next update for that ID.
                    Extra = _additionalIDs[ZFtdID.StreckenMaxGeschwindigkeit];
                    break;
                case TachometerExtraSource.AFBTargetSpeed:
                    HasExtra = true;
                    Extra = _additionalIDs[ZFtdID.AFBSollgeschwindigkeit];
                    break;
            }
        }

        #region Event handling

        protected override void OnIndicatorChanged(IndicatorType value)
        {
            // Only the two speed sources are filled here. For any other indicator type
            // IndicatorValue is left unchanged, and the base override is not called.
            switch (value)
            {
                case IndicatorType.TrackMaxSpeed:
                    IndicatorValue = _additionalIDs[ZFtdID.StreckenMaxGeschwindigkeit];
                    break;
                case IndicatorType.AFBTargetSpeed:
                    IndicatorValue = _additionalIDs[ZFtdID.AFBSollgeschwindigkeit];
                    break;
            }
        }

        protected override void OnMaximumChanged(double value)
        {
            base.OnMaximumChanged(value);

            // A maximum below 140 labels every tick, while 140 or more labels every second tick:
            // 120 gives 1 and 160 gives 2.
            LabelingFrequency = (uint)(value < 140 ? 1 : 2);
        }

        private static void OnHasKilometerCounterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TachometerGauge).OnHasKilometerCounterChanged((bool)e.NewValue);
        }

        private void OnHasKilometerCounterChanged(bool value)
        {
            if (_digitalDisplay != null)
            {
                BindingOperations.ClearBinding(_digitalDisplay, DigitalDisplay.ValueProperty);
                // The binding is one-way from this gauge, so the display reads KilometerCounter or
                // Value but never writes it.
                Binding binding = new Binding(value ? "KilometerCounter" : "Value")
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(_digitalDisplay, DigitalDisplay.ValueProperty, binding);
                // The kilometer figure is shown with decimals and the speed Value as an integer.
                UpdateDigitalDisplayMode(value ? DigitalDisplayMode.Decimal : DigitalDisplayMode.Integer);
            }
        }

        private static void OnExtraSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TachometerGauge).OnExtraSourceChanged((TachometerExtraSource)e.NewValue);
        }

        private void OnExtraSourceChanged(TachometerExtraSource value)
        {
            UpdateExtra(value);
        }
        #endregion

        private void UpdateDigitalDisplayMode(DigitalDisplayMode mode)
        {
            // Does nothing while the template part is missing.
            _digitalDisplay?.SetValue(DigitalDisplay.ModeProperty, mode);
        }
    }
}
