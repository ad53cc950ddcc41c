/*
 * A WPF gauge control whose Value arrives through SetFtdData, is scaled by ValueMultiplier and is
 * mapped by CalcNeedlePos onto a needle angle between DialStartAngle and DialEndAngle. The change
 * callbacks for Value, IndicatorValue, Minimum, Maximum and the dial angles keep NeedlePos and
 * IndicatorPos current. A reading outside the scale latches the read-only Overflow flag until
 * ClearOverflow is called. Changes to appearance properties such as HasDigitalDisplay, NeedleFace,
 * NeedleColor, Background or Foreground raise the Dirty event. ClassicStyle switches a RoundDial
 * template part between two preset looks, saving and restoring HasDigitalDisplay on the way. On
 * Loaded both angles are recomputed and a registration routed event is raised, while
 * OnApplyTemplate hands the control to its gauge template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using ZusiMeter.ZusiMeterGaugesLib.Editors;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Managers;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    /// <summary>
    /// Implements both IGauge and IGaugeControl, and Device returns this same instance, so one
    /// object acts as the visual control and as the receiver of simulator data.
    /// </summary>
    public class Gauge : Control, IGauge, IGaugeControl
    {
        /// <summary>
        /// A change of ClassicStyle only has an effect once OnApplyTemplate has found a RoundDial
        /// as PART_Dial; while _dial is null or another dial type, the callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ClassicStyleProperty = DependencyProperty.Register("ClassicStyle", typeof(bool), typeof(Gauge), new PropertyMetadata(false, new PropertyChangedCallback(OnClassicStyleChanged)));
        public static readonly DependencyProperty ExtraProperty = DependencyProperty.Register("Extra", typeof(double), typeof(Gauge), new PropertyMetadata(0.0));
        public static readonly DependencyProperty GaugeNameProperty = DependencyProperty.Register("GaugeName", typeof(string), typeof(Gauge), new PropertyMetadata("Gauge"));
        public static readonly DependencyProperty GaugeNameFontSizeProperty = DependencyProperty.Register("GaugeNameFontSize", typeof(double), typeof(Gauge), new PropertyMetadata(12.0));
        /// <summary>
        /// Properties registered with OnPropertyDirty (HasDigitalDisplay, HasOverflowLED,
        /// NeedleFace, NumDecimals, and Background and Foreground via the static constructor) raise
        /// Dirty on every change, including changes made by the two style methods.
        /// </summary>
        public static readonly DependencyProperty HasDigitalDisplayProperty = DependencyProperty.Register("HasDigitalDisplay", typeof(bool), typeof(Gauge), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyDirty)));
        public static readonly DependencyProperty HasExtraProperty = DependencyProperty.Register("HasExtra", typeof(bool), typeof(Gauge), new PropertyMetadata(false));
        public static readonly DependencyProperty HasOverflowLEDProperty = DependencyProperty.Register("HasOverflowLED", typeof(bool), typeof(Gauge), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyDirty)));
        public static readonly DependencyProperty HasPassepartoutProperty = DependencyProperty.Register("HasPassepartout", typeof(bool), typeof(Gauge), new PropertyMetadata(false));
        public static readonly DependencyProperty IndicatorProperty = DependencyProperty.Register("Indicator", typeof(IndicatorType), typeof(Gauge), new PropertyMetadata(IndicatorType.Off, new PropertyChangedCallback(OnIndicatorChanged)));
        public static readonly DependencyProperty IndicatorColorProperty = DependencyProperty.Register("IndicatorColor", typeof(Brush), typeof(Gauge), new PropertyMetadata());
        /// <summary>
        /// IndicatorValue gets its own angle, IndicatorPos, computed by the same CalcNeedlePos as
        /// the needle, so an indicator value outside the scale also latches Overflow.
        /// </summary>
        public static readonly DependencyProperty IndicatorValueProperty = DependencyProperty.Register("IndicatorValue", typeof(double), typeof(Gauge), new PropertyMetadata(0.0, new PropertyChangedCallback(OnIndicatorValueChanged)));
        public static readonly DependencyProperty IndicatorPosProperty = DependencyProperty.Register("IndicatorPos", typeof(double), typeof(Gauge), new PropertyMetadata(0.0));
        public static readonly DependencyProperty IsSteuerwagenProperty = DependencyProperty.Register("IsSteuerwagen", typeof(bool), typeof(Gauge), new PropertyMetadata(false, new PropertyChangedCallback(OnIsSteuerwagenChanged)));
        public static readonly DependencyProperty LabelingFrequencyProperty = DependencyProperty.Register("LabelingFrequency", typeof(uint), typeof(Gauge), new PropertyMetadata(1u));
        /// <summary>
        /// Minimum and Maximum default to 0 and 100; their callbacks pull Value and IndicatorValue
        /// into the new range and recompute both angles.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(Gauge), new PropertyMetadata(100.0, new PropertyChangedCallback(OnMaximumChanged)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(Gauge), new PropertyMetadata(0.0, new PropertyChangedCallback(OnMinimumChanged)));
        public static readonly DependencyProperty NeedleColorProperty = DependencyProperty.Register("NeedleColor", typeof(Brush), typeof(Gauge), new PropertyMetadata(Brushes.Yellow, new PropertyChangedCallback(OnNeedleColorChanged)));
        public static readonly DependencyProperty NeedleFaceProperty = DependencyProperty.Register("NeedleFace", typeof(NeedleFaceType), typeof(Gauge), new PropertyMetadata(NeedleFaceType.Simple, new PropertyChangedCallback(OnPropertyDirty)));
        /// <summary>
        /// NeedlePos is an output holding the angle in degrees that CalcNeedlePos derived from
        /// Value; it is overwritten on each Value, range or angle change. Its default 0.0 is not
        /// the angle for the default Value 0 (which is -135), which is why DidLoad recomputes it.
        /// </summary>
        public static readonly DependencyProperty NeedlePosProperty = DependencyProperty.Register("NeedlePos", typeof(double), typeof(Gauge), new PropertyMetadata(0.0));
        public static readonly DependencyProperty NumDecimalsProperty = DependencyProperty.Register("NumDecimals", typeof(uint), typeof(Gauge), new PropertyMetadata((uint)0, new PropertyChangedCallback(OnPropertyDirty)));
        /// <summary>
        /// The key stays private, so only this class writes Overflow: CalcNeedlePos sets it to true
        /// and ClearOverflow resets it to false.
        /// </summary>
        private static readonly DependencyPropertyKey _keyOverflow = DependencyProperty.RegisterReadOnly("Overflow", typeof(bool), typeof(Gauge), new PropertyMetadata(false));
        public static readonly DependencyProperty OverflowProperty = _keyOverflow.DependencyProperty;
        public static readonly DependencyProperty SmallTickFrequencyProperty = DependencyProperty.Register("SmallTickFrequency", typeof(double), typeof(Gauge), new PropertyMetadata(0.0));
        public static readonly DependencyProperty SuppressFirstTickLabelProperty = DependencyProperty.Register("SuppressFirstTickLabel", typeof(bool), typeof(Gauge), new PropertyMetadata(false));
        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register("TickFrequency", typeof(double), typeof(Gauge), new PropertyMetadata(10.0));
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(MeasuringUnit), typeof(Gauge), new PropertyMetadata(MeasuringUnit.None));
        /// <summary>
        /// ValueMultiplier is applied in SetFtdData before Value is assigned, so a Value set
        /// directly or through a binding is shown unscaled.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Gauge), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
        public static readonly DependencyProperty ValueMultiplierProperty = DependencyProperty.Register("ValueMultiplier", typeof(double), typeof(Gauge), new PropertyMetadata(1.0));

        public static readonly DependencyProperty DialColorProperty = DependencyProperty.Register("DialColor", typeof(Brush), typeof(Gauge), new PropertyMetadata(Brushes.WhiteSmoke));
        public static readonly DependencyProperty DialScaleProperty = DependencyProperty.Register("DialScale", typeof(double), typeof(Gauge), new PropertyMetadata(1.0));
        /// <summary>
        /// The defaults -135 and 135 give a 270 degree sweep; changing either end recomputes both
        /// angles without touching Value or IndicatorValue.
        /// </summary>
        public static readonly DependencyProperty DialStartAngleProperty = DependencyProperty.Register("DialStartAngle", typeof(double), typeof(Gauge), new PropertyMetadata(-135.0, new PropertyChangedCallback(OnDialAngleChanged)));
        public static readonly DependencyProperty DialEndAngleProperty = DependencyProperty.Register("DialEndAngle", typeof(double), typeof(Gauge), new PropertyMetadata(135.0, new PropertyChangedCallback(OnDialAngleChanged)));
        public static readonly DependencyProperty DialStrokeThicknessProperty = DependencyProperty.Register("DialStrokeThickness", typeof(double), typeof(Gauge), new PropertyMetadata(2.0));
        public static readonly DependencyProperty DrawDialRangeProperty = DependencyProperty.Register("DrawDialRange", typeof(bool), typeof(Gauge), new PropertyMetadata(true));
        public static readonly DependencyProperty LabelPositionProperty = DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(Gauge), new PropertyMetadata(LabelPosition.Outside));
        public static readonly DependencyProperty SmallTickLengthProperty = DependencyProperty.Register("SmallTickLength", typeof(double), typeof(Gauge), new PropertyMetadata(4.0));
        public static readonly DependencyProperty TickLengthProperty = DependencyProperty.Register("TickLength", typeof(double), typeof(Gauge), new PropertyMetadata(6.0));

        /// <summary>
        /// SetFtdData compares the ID of each received pair against this value to pick the pair
        /// that drives Value.
        /// </summary>
        public static readonly DependencyProperty FtdIDProperty = DependencyProperty.Register("FtdID", typeof(ZFtdID), typeof(Gauge), new PropertyMetadata(ZFtdID.None));

        /// <summary>
        /// Of the four read-only layout properties below, three are written by ApplyClassicStyle
        /// and ApplyDefaultStyle, and their defaults equal what ApplyDefaultStyle sets, so a gauge
        /// that never switched looks like one switched back; UnitDisplayAlignment is set by neither
        /// and stays Bottom.
        /// </summary>
        private static readonly DependencyPropertyKey _gaugeNameAlignmentKey = DependencyProperty.RegisterReadOnly("GaugeNameAlignment", typeof(VerticalAlignment), typeof(Gauge), new PropertyMetadata(VerticalAlignment.Top));
        public static readonly DependencyProperty GaugeNameAlignmentProperty = _gaugeNameAlignmentKey.DependencyProperty;
        private static readonly DependencyPropertyKey _gaugeNameMarginKey = DependencyProperty.RegisterReadOnly("GaugeNameMargin", typeof(Thickness), typeof(Gauge), new PropertyMetadata(new Thickness(0, 55, 0, 0)));
        public static readonly DependencyProperty GaugeNameMarginProperty = _gaugeNameMarginKey.DependencyProperty;
        private static readonly DependencyPropertyKey _unitDisplayAlignmentKey = DependencyProperty.RegisterReadOnly("UnitDisplayAlignment", typeof(VerticalAlignment), typeof(Gauge), new PropertyMetadata(VerticalAlignment.Bottom));
        public static readonly DependencyProperty UnitDisplayAlignmentProperty = _unitDisplayAlignmentKey.DependencyProperty;
        private static readonly DependencyPropertyKey _unitDisplayMarginKey = DependencyProperty.RegisterReadOnly("UnitDisplayMargin", typeof(Thickness), typeof(Gauge), new PropertyMetadata(new Thickness(0, 0, 0, 20)));
        public static readonly DependencyProperty UnitDisplayMarginProperty = _unitDisplayMarginKey.DependencyProperty;

        /// <summary>
        /// The DefaultStyleKey override makes WPF look up the theme style keyed by typeof(Gauge).
        /// Background and Foreground get Gauge metadata whose only addition is the OnPropertyDirty
        /// callback, so colour changes raise Dirty.
        /// </summary>
        static Gauge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Gauge), new FrameworkPropertyMetadata(typeof(Gauge)));
            BackgroundProperty.AddOwner(typeof(Gauge), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyDirty)));
            ForegroundProperty.AddOwner(typeof(Gauge), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyDirty)));
        }

        /// <summary>
        /// Maps each extra data ID to its last received value, scaled by ValueMultiplier like
        /// Value; entries start at 0 and every SetAdditionalIDs call resets them to 0.
        /// </summary>
        protected Dictionary<ZFtdID, double> _additionalIDs = new Dictionary<ZFtdID, double>();

        private Dial _dial;
        /// <summary>
        /// Null until ApplyClassicStyle first runs; after that it holds HasDigitalDisplay as it was
        /// at the latest switch to classic style, for ApplyDefaultStyle to restore.
        /// </summary>
        private bool? _bakHasDigitalDisplay;

        public Gauge()
        {
            // Loaded fires again each time the control re-enters a loaded tree, so DidLoad and its
            // registration event can run more than once for the same gauge.
            Loaded += (s, e) => DidLoad();
        }

        [Category("Instrument"), DisplayName("alternativer Stil"),
		Description("Skala mit außen liegender Teilung und innen liegender Beschriftung"),
		RefreshProperties(RefreshProperties.All)]		
        public bool ClassicStyle
        {
            get => (bool)GetValue(ClassicStyleProperty);
            set => SetValue(ClassicStyleProperty, value);
        }

        [Category("Instrument")]
        public double Extra
        {
            get => (double)GetValue(ExtraProperty);
            set => SetValue(ExtraProperty, value);
        }

        [Category("Instrument")]
        public string GaugeName
        {
            get => (string)GetValue(GaugeNameProperty);
            set => SetValue(GaugeNameProperty, value);
        }

        [Category("Instrument")]
        public double GaugeNameFontSize
        {
            get => (double)GetValue(GaugeNameFontSizeProperty);
            set => SetValue(GaugeNameFontSizeProperty, value);
        }

        [Category("Instrument"), DisplayName("Digitalanzeige"),
		Description("Instrument hat eine zusätzliche Digitalanzeige"),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(HasDigitalDisplayEditor), typeof(HasDigitalDisplayEditor))]
        public bool HasDigitalDisplay
        {
            get => (bool)GetValue(HasDigitalDisplayProperty);
            set => SetValue(HasDigitalDisplayProperty, value);
        }

        [Category("Instrument")]
        public bool HasExtra
        {
            get => (bool)GetValue(HasExtraProperty);
            set => SetValue(HasExtraProperty, value);
        }

        [Category("Instrument"), DisplayName("Überlauf-LED"),
		Description("LED zur Anzeige, dass der Wert den Skalenbereich über- oder unterschritten hat")]
		
        public bool HasOverflowLED
        {
            get => (bool)GetValue(HasOverflowLEDProperty);
            set => SetValue(HasOverflowLEDProperty, value);
        }

        [Category("Instrument")]
        public bool HasPassepartout
        {
            get { return (bool)GetValue(HasPassepartoutProperty); }
            set { SetValue(HasPassepartoutProperty, value); }
        }

        [Category("Instrument")]
        public IndicatorType Indicator
        {
            get { return (IndicatorType)GetValue(IndicatorProperty); }
            set { SetValue(IndicatorProperty, value); }
        }

        [Category("Instrument")]
        public Brush IndicatorColor
        {
            get { return (Brush)GetValue(IndicatorColorProperty); }
            set { SetValue(IndicatorColorProperty, value); }
        }

        [Category("Instrument")]
        public double IndicatorValue
        {
            get { return (double)GetValue(IndicatorValueProperty); }
            set { SetValue(IndicatorValueProperty, value); }
        }

        [Browsable(false)]
        public double IndicatorPos
        {
            get { return (double)GetValue(IndicatorPosProperty); }
            set { SetValue(IndicatorPosProperty, value); }
        }

        [Category("Instrument")]
        public bool IsSteuerwagen
        {
            get { return (bool)GetValue(IsSteuerwagenProperty); }
            set { SetValue(IsSteuerwagenProperty, value); }
        }

        [Category("Instrument")]
        public uint LabelingFrequency
        {
            get { return (uint)GetValue(LabelingFrequencyProperty); }
            set { SetValue(LabelingFrequencyProperty, value); }
        }

        [Category("Instrument")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [Category("Instrument")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        [Category("Farben"), DisplayName("Zeigerfarbe"), Description("Die Farbe des Zeigers")]
        public Brush NeedleColor
        {
            get { return (Brush)GetValue(NeedleColorProperty); }
            set { SetValue(NeedleColorProperty, value); }
        }

        [Category("Instrument"), DisplayName("Zeigertyp"), Description("Ändert das Aussehen des Zeigers")]
        public NeedleFaceType NeedleFace
        {
            get => (NeedleFaceType)GetValue(NeedleFaceProperty);
            set => SetValue(NeedleFaceProperty, value);
        }

        [Browsable(false)]
        public double NeedlePos
        {
            get { return (double)GetValue(NeedlePosProperty); }
            set { SetValue(NeedlePosProperty, value); }
        }

        [Category("Instrument"), DisplayName("Nachkommastellen"), Description("Anzahl der Nachkommastellen der Digitalanzeige"),
		Editor(typeof(NumDecimalsEditor), typeof(NumDecimalsEditor))]
        public uint NumDecimals
        {
            get { return (uint)GetValue(NumDecimalsProperty); }
            set { SetValue(NumDecimalsProperty, value); }
        }

        public bool Overflow
        {
            get { return (bool)GetValue(OverflowProperty); }
            protected set { SetValue(_keyOverflow, value); }
        }

        [Category("Instrument")]
        public double SmallTickFrequency
        {
            get { return (double)GetValue(SmallTickFrequencyProperty); }
            set { SetValue(SmallTickFrequencyProperty, value); }
        }

        [Category("Instrument")]
        public bool SuppressFirstTickLabel
        {
            get { return (bool)GetValue(SuppressFirstTickLabelProperty); }
            set { SetValue(SuppressFirstTickLabelProperty, value); }
        }

        [Category("Instrument")]
        public double TickFrequency
        {
            get { return (double)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        [Category("Instrument")]
        public MeasuringUnit Unit
        {
            get => (MeasuringUnit)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        [Category("Instrument")]
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        [Category("Instrument")]
        public double ValueMultiplier
        {
            get { return (double)GetValue(ValueMultiplierProperty); }
            set { SetValue(ValueMultiplierProperty, value); }
        }

        public Brush DialColor
        {
            get { return (Brush)GetValue(DialColorProperty); }
            set { SetValue(DialColorProperty, value); }
        }

        [Category("Instrument")]
        public double DialScale
        {
            get { return (double)GetValue(DialScaleProperty); }
            set { SetValue(DialScaleProperty, value); }
        }

        [Category("Instrument")]
        public double DialStartAngle
        {
            get { return (double)GetValue(DialStartAngleProperty); }
            set { SetValue(DialStartAngleProperty, value); }
        }

        [Category("Instrument")]
        public double DialEndAngle
        {
            get { return (double)GetValue(DialEndAngleProperty); }
            set { SetValue(DialEndAngleProperty, value); }
        }

        [Category("Instrument")]
        public double DialStrokeThickness
        {
            get { return (double)GetValue(DialStrokeThicknessProperty); }
            set { SetValue(DialStrokeThicknessProperty, value); }
        }

        [Category("Dial")]
        public bool DrawDialRange
        {
            get { return (bool)GetValue(DrawDialRangeProperty); }
            set { SetValue(DrawDialRangeProperty, value); }
        }

        [Category("Dial")]
        public LabelPosition LabelPosition
        {
            get { return (LabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }

        [Category("Instrument")]
        public double SmallTickLength
        {
            get { return (double)GetValue(SmallTickLengthProperty); }
            set { SetValue(SmallTickLengthProperty, value); }
        }

        [Category("Instrument")]
        public double TickLength
        {
            get { return (double)GetValue(TickLengthProperty); }
            set { SetValue(TickLengthProperty, value); }
        }

        [Category("Instrument")]
        public ZFtdID FtdID
        {
            get { return (ZFtdID)GetValue(FtdIDProperty); }
            set { SetValue(FtdIDProperty, value); }
        }

        public VerticalAlignment GaugeNameAlignment
        {
            get => (VerticalAlignment)GetValue(GaugeNameAlignmentProperty);
            private set => SetValue(_gaugeNameAlignmentKey, value);
        }

        public Thickness GaugeNameMargin
        {
            get => (Thickness)GetValue(GaugeNameMarginProperty);
            private set => SetValue(_gaugeNameMarginKey, value);
        }

        public VerticalAlignment UnitDisplayAlignment
        {
            get => (VerticalAlignment)GetValue(UnitDisplayAlignmentProperty);
            private set => SetValue(_unitDisplayAlignmentKey, value);
        }

        public Thickness UnitDisplayMargin
        {
            get => (Thickness)GetValue(UnitDisplayMarginProperty);
            private set => SetValue(_unitDisplayMarginKey, value);
        }

        /// <summary>
        /// This is the only place that resets the Overflow latch; if Value is still outside the
        /// range, Overflow stays false until the next CalcNeedlePos call sets it again.
        /// </summary>
        public void ClearOverflow()
        {
            Overflow = false;
        }

        public IGauge Device => this;

        /// <summary>
        /// Raised through OnDirty with EventArgs.Empty, so a handler learns that the gauge changed
        /// but not which property.
        /// </summary>
        public event EventHandler Dirty;

        public virtual IEnumerable<ZFtdID> GetAdditionalIDs()
        {
            // Returns the dictionary's live key collection, not a copy, so later SetAdditionalIDs
            // calls show up in what the caller holds.
            return _additionalIDs.Keys;
        }

        public virtual IEnumerable<ZProgID> GetProgIDs()
        {
            // The base gauge asks for no program IDs, and its SetProgData ignores everything;
            // subclasses override the two together.
            return Array.Empty<ZProgID>();
        }

        public virtual void ResetValue()
        {
            // Value property can be bound to train network value, which must be reset (e.g. while loading)
            Binding b = BindingOperations.GetBinding(this, ValueProperty);
            MultiBinding mb = BindingOperations.GetMultiBinding(this, ValueProperty);

            // Assigning Value here would replace a one-way binding with a local value. When it
            // does run, OnValueChanged moves NeedlePos to the angle for 0, and with Minimum above
            // 0 this also latches Overflow.
            if (b == null && mb == null)
                Value = 0.0;
        }

        /// <summary>
        /// Merges the existing keys with the new ones, drops duplicates and rebuilds the map with
        /// every value at 0. For example, stored {A: 5} plus the collection [A, B] gives {A: 0, B:
        /// 0}, so earlier readings are lost.
        /// </summary>
        public void SetAdditionalIDs(IEnumerable<ZFtdID> collection)
        {
            List<ZFtdID> ids = new List<ZFtdID>(_additionalIDs.Keys);
            ids.AddRange(collection);
            _additionalIDs.Clear();
            foreach (var id in ids.Distinct())
            {
                _additionalIDs[id] = 0;
            }
        }

        /// <summary>
        /// Returns true when at least one additional ID received a value; an update of the main
        /// Value alone returns false. A pair whose ID is both FtdID and an additional ID updates
        /// both. With ValueMultiplier 3.6 and a received 10, Value becomes 36.
        /// </summary>
        public virtual bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            bool additionalValueIsChanged = false;
            foreach (var pair in e.Values)
            {
                if (pair.ID == FtdID)
                {
                    try
                    {
                        // A dependency property skips its change callback when the new value
                        // equals the old one, so NeedlePos is recomputed only on a real change. If
                        // the conversion throws, Value keeps its previous reading.
                        Value = pair.GetValue<float>() * ValueMultiplier;
                    }
                    catch
                    {
                        // Ignoriere ungültige Werte
                    }
                }

                if (_additionalIDs.ContainsKey(pair.ID))
                {
                    // Additional values are stored with the same ValueMultiplier scaling as the
                    // main Value, and a conversion failure is swallowed the same way.
                    try
                    {
                        _additionalIDs[pair.ID] = pair.GetValue<float>() * ValueMultiplier;
                        // Set on any successful conversion, even when the stored number is the
                        // same, so a true result means a value was received, not that it differs.
                        additionalValueIsChanged = true;
                    }
                    catch
                    {
                        // Ignoriere ungültige Werte
                    }
                }
            }

            return additionalValueIsChanged;
        }

        public virtual void SetProgData(ProgDataReceivedEventArgs e)
        {
        }

        public virtual void DidLoad()
        {
            // Default property values never fire change callbacks, so both angles are computed
            // here once, from the values in place at load time.
            IndicatorPos = CalcNeedlePos(IndicatorValue);
            NeedlePos = CalcNeedlePos(Value);
            // Raised with this gauge as the source, so elements above it in the tree can register
            // it; GaugeEventsManager defines the event.
            RaiseEvent(new RoutedEventArgs(GaugeEventsManager.RegisterGaugeEvent, this));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // _dial stays null when the template has no element named PART_Dial or that element is
            // not a Dial; the ClassicStyle handling then does nothing.
            if (Template != null)
                _dial = Template.FindName("PART_Dial", this) as Dial;

            IGaugeTemplate template = GaugeTemplateBase.GetGaugeTemplate(this);

            // When GetGaugeTemplate finds no gauge template for this control, the
            // template-specific setup is skipped.
            if (template == null) return;
            
            template.ApplyTemplate(this);
        }

        protected virtual string GetGaugeName()
        {
            // The inherit flag also finds a DisplayNameAttribute declared on a base class, so a
            // subclass without its own attribute reports its base's display name; with none
            // anywhere, the runtime class name is used.
            if (GetType().GetCustomAttributes(typeof(DisplayNameAttribute), true).FirstOrDefault() is DisplayNameAttribute att)
            {
                return att.DisplayName;
            }
            else
            {
                return GetType().Name;
            }
        }

        protected void OnDirty()
        {
            Dirty?.Invoke(this, EventArgs.Empty);
        }

        private static void OnClassicStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge)?.OnClassicStyleChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Each property that the style methods assign with a dirty callback already raises Dirty
        /// on its own; the OnDirty call below adds one more, which also covers changes that have no
        /// callback.
        /// </summary>
        private void OnClassicStyleChanged(bool value)
        {
            if (_dial is RoundDial)
            {
                if (value) ApplyClassicStyle();
                else ApplyDefaultStyle();

                OnDirty();
            }
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnMaximumChanged((double)e.NewValue);
        }

        /// <summary>
        /// Example: Maximum drops from 100 to 80 while Value is 90. Value is set to 80,
        /// OnValueChanged runs, and NeedlePos becomes the end angle 135 with the default sweep.
        /// </summary>
        protected virtual void OnMaximumChanged(double value)
        {
            // Clamping Value fires OnValueChanged, which already recalculates NeedlePos; it sets the
            // current value, so a binding on Value stays. The else branch covers the case where
            // Value stays the same but the scale, and with it the needle angle, changed.
            // IndicatorValue follows the same rule.
            if (Value > value)
                SetCurrentValue(ValueProperty, value);
            else
                NeedlePos = CalcNeedlePos(Value);
            if (IndicatorValue > value)
                SetCurrentValue(IndicatorValueProperty, value);
            else
                IndicatorPos = CalcNeedlePos(IndicatorValue);
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnMinimumChanged((double)e.NewValue);
        }

        /// <summary>
        /// Mirror of OnMaximumChanged for the lower bound. Example: Minimum rises from 0 to 20
        /// while Value is 10. Value becomes 20 and NeedlePos the start angle -135.
        /// </summary>
        protected virtual void OnMinimumChanged(double value)
        {
            if (Value < value)
                SetCurrentValue(ValueProperty, value);
            else
                NeedlePos = CalcNeedlePos(Value);
            if (IndicatorValue < value)
                SetCurrentValue(IndicatorValueProperty, value);
            else
                IndicatorPos = CalcNeedlePos(IndicatorValue);
        }

        private static void OnIndicatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnIndicatorChanged((IndicatorType)e.NewValue);
        }

        /// <summary>
        /// Empty in the base gauge; a hook for subclasses that react to the indicator type.
        /// </summary>
        protected virtual void OnIndicatorChanged(IndicatorType value)
        {
        }

        private static void OnIndicatorValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnIndicatorValueChanged((double)e.NewValue);
        }

        /// <summary>
        /// Unlike a Minimum or Maximum change, this does not clamp IndicatorValue: an out-of-range
        /// value is kept, only its angle is clamped, and Overflow latches.
        /// </summary>
        protected void OnIndicatorValueChanged(double newValue)
        {
            IndicatorPos = CalcNeedlePos(newValue);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnValueChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// An override that does not call this base method must set NeedlePos itself, or the needle
        /// stops following Value.
        /// </summary>
        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            NeedlePos = CalcNeedlePos(newValue);
        }

        private static void OnDialAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnDialAngleChanged();
        }

        private void OnDialAngleChanged()
        {
            // Value and IndicatorValue stay unchanged; only their angles follow the new sweep, for
            // example Value 50 on a scale from 0 to 100 moves to the middle of the new arc.
            NeedlePos = CalcNeedlePos(Value);
            IndicatorPos = CalcNeedlePos(IndicatorValue);
        }

        private static void OnIsSteuerwagenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge).OnIsSteuerwagenChanged((bool)e.NewValue);
        }

        /// <summary>
        /// In the base gauge this change only raises Dirty; subclasses can override it to change
        /// the look as well.
        /// </summary>
        protected virtual void OnIsSteuerwagenChanged(bool value)
        {
            OnDirty();
        }

        /// <summary>
        /// Shared callback for every property whose change only needs to mark the gauge dirty.
        /// </summary>
        private static void OnPropertyDirty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge)?.OnDirty();
        }

        /// <summary>
        /// Switches the RoundDial to inside labels with no range arc, a white-on-black theme, a red
        /// VDO-type needle, long ticks and the name at the bottom.
        /// </summary>
        private void ApplyClassicStyle()
        {
            if (_dial is RoundDial rd)
            {
                // These write to the dial object itself, not to the Gauge properties of the same
                // names, so the Gauge's own DrawDialRange and LabelPosition keep their values.
                rd.DrawDialRange = false;
                rd.LabelPosition = LabelPosition.Inside;

                GaugeThemeManager.ApplyTheme(this, GaugeTheme.WhiteOnBlack);

                // The backup must come before HasDigitalDisplay is forced to false; in the other
                // order ApplyDefaultStyle would restore false.
                _bakHasDigitalDisplay = HasDigitalDisplay;
                HasDigitalDisplay = false;
                HasOverflowLED = false;

                // FindResource throws when the key is not found, and the as cast yields null when
                // the resource is not a Brush.
                NeedleColor = Application.Current.FindResource(GaugeColors.Needle_RedBrushKey) as Brush;
                NeedleFace = NeedleFaceType.VDO;

                Padding = new Thickness(2);

                // Classic ticks are 16 and 19 long, against 4 and 6 in the default style.
                SmallTickLength = 16;
                TickLength = 19;

                GaugeNameAlignment = VerticalAlignment.Bottom;
                GaugeNameMargin = new Thickness(0, 0, 0, 16);

                UnitDisplayMargin = new Thickness(0, 0, 0, 60);
            }
        }

        private void ApplyDefaultStyle()
        {
            if (_dial is RoundDial rd)
            {
                rd.DrawDialRange = true;
                // Reverses ApplyClassicStyle: range arc on, labels outside, the gauge's default
                // theme, a yellow simple needle, short ticks and the name at the top with a
                // 55-unit top margin.
                rd.LabelPosition = LabelPosition.Outside;

                // GetDefaultTheme picks the theme for this gauge, so the theme restored here can
                // differ from the WhiteOnBlack one used in classic style.
                GaugeThemeManager.ApplyTheme(this, GaugeThemeManager.GetDefaultTheme(this));

                // Without a backup the classic style was never applied, and the flag stays.
                HasDigitalDisplay = _bakHasDigitalDisplay ?? HasDigitalDisplay;

                Padding = new Thickness(40);

                NeedleColor = Application.Current.FindResource(GaugeColors.Needle_YellowBrushKey) as Brush;
                NeedleFace = NeedleFaceType.Simple;

                SmallTickLength = 4;
                TickLength = 6;

                GaugeNameAlignment = VerticalAlignment.Top;
                GaugeNameMargin = new Thickness(0, 55, 0, 0);

                UnitDisplayMargin = new Thickness(0, 0, 0, 20);
            }
        }

        protected virtual double CalcNeedlePos(double value)
        {
            // Maps value linearly onto the sweep. With the defaults, Value 50 gives ratio 0.5 and
            // angle -135 + 270 * 0.5 = 0; Value 120 gives ratio 1.2, which latches Overflow and is
            // clamped to 1, so the angle is 135.
            double ratio = (value - Minimum) / (Maximum - Minimum);

            // Overflow is only switched on here, never off, so it stays set after the value
            // returns into range until ClearOverflow runs.
            if (ratio < 0.0 || ratio > 1.0)
                Overflow = true;

            // Clamping keeps the needle at the dial's ends for out-of-range values, so a value
            // below Minimum rests at DialStartAngle.
            ratio = Math.Max(0.0, Math.Min(1.0, ratio));
            return DialStartAngle + (DialEndAngle - DialStartAngle) * ratio;
        }

        private static void OnNeedleColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Gauge)?.OnNeedleColorChanged();
        }

        private void OnNeedleColorChanged()
        {
            // A needle colour change, including the ones made by the two style methods, only
            // raises Dirty here.
            OnDirty();
        }

    }
}
