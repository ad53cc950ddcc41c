namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using Sovoma.WPF.MathEx;
    using Utils;

    /// <summary>
    /// Represents a knob that can have discrete steps
    /// </summary>
    public class Knob : Control
    {
        /// <summary>Handle brush</summary>
        public static readonly DependencyProperty HandleBrushProperty =
            DependencyProperty.Register("HandleBrush", typeof(Brush), typeof(Knob),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Label brush</summary>
        public static readonly DependencyProperty LabelBrushProperty =
            DependencyProperty.Register("LabelBrush", typeof(Brush), typeof(Knob),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Lit brush</summary>
        public static readonly DependencyProperty LitBrushProperty =
            DependencyProperty.Register("LitBrush", typeof(Brush), typeof(Knob),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>LockedLabelBrush</summary>
        public static readonly DependencyProperty LockedLabelBrushProperty =
            DependencyProperty.Register("LockedLabelBrush", typeof(Brush), typeof(Knob),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>SelectedLabelBrush</summary>
        public static readonly DependencyProperty SelectedLabelBrushProperty =
            DependencyProperty.Register("SelectedLabelBrush", typeof(Brush), typeof(Knob),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>AutoGenerateNotches</summary>
        public static readonly DependencyProperty AutoGenerateNotchesProperty =
            DependencyProperty.Register(nameof(AutoGenerateNotches), typeof(bool), typeof(Knob),
                new FrameworkPropertyMetadata(true,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnAutoGenerateNotchesChanged));

        /// <summary>CanRoundAbout</summary>
        public static readonly DependencyProperty CanRoundAboutProperty =
            DependencyProperty.Register(nameof(CanRoundAbout), typeof(bool), typeof(Knob), new PropertyMetadata(true));

        /// <summary>FirstNotch</summary>
        public static readonly DependencyProperty FirstNotchProperty =
            DependencyProperty.Register(nameof(FirstNotch), typeof(double), typeof(Knob),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnFirstNotchChanged));

        /// <summary>IsInteractive</summary>
        public static readonly DependencyProperty IsInteractiveProperty =
            DependencyProperty.Register(nameof(IsInteractive), typeof(bool), typeof(Knob), new PropertyMetadata(true));

        /// <summary>
        /// KnobLeft and KnobTop are read-only and written only during measure. They give the
        /// template the top-left corner of the knob disc inside the enlarged control.
        /// </summary>
        private static readonly DependencyPropertyKey _knobLeftKey =
            DependencyProperty.RegisterReadOnly(nameof(KnobLeft), typeof(double), typeof(Knob),
                new FrameworkPropertyMetadata(0.0));

        /// <summary>KnobLeft</summary>
        public static readonly DependencyProperty KnobLeftProperty = _knobLeftKey.DependencyProperty;

        /// <summary>
        /// Knob Size
        /// <para>The minimum width and height of the control</para>
        /// </summary>
        public static readonly DependencyProperty KnobSizeProperty =
            DependencyProperty.Register(nameof(KnobSize), typeof(double), typeof(Knob),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure, OnKnobSizeChanged));

        private static readonly DependencyPropertyKey _knobTopKey =
            DependencyProperty.RegisterReadOnly(nameof(KnobTop), typeof(double), typeof(Knob),
                new FrameworkPropertyMetadata(0.0));

        /// <summary>KnobTop</summary>
        public static readonly DependencyProperty KnobTopProperty = _knobTopKey.DependencyProperty;

        /// <summary>
        /// Lit
        /// <para>Gets or sets whether current notch is lit</para>
        /// </summary>
        public static readonly DependencyProperty LitProperty =
            DependencyProperty.Register(nameof(Lit), typeof(bool), typeof(Knob), new PropertyMetadata(false));

        /// <summary>
        /// Internally updates the visual notch position
        /// </summary>
        public static readonly DependencyProperty NotchPosProperty =
            DependencyProperty.Register(nameof(NotchPos), typeof(double), typeof(Knob), new PropertyMetadata(0.0));

        /// <summary>
        /// Notches
        /// <para>Gets or sets the notch collection</para>
        /// </summary>
        public static readonly DependencyProperty NotchesProperty =
            DependencyProperty.Register(nameof(Notches), typeof(ObservableCollection<Notch>), typeof(Knob),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Selected Notch
        /// <para>Gets or sets the selected notches position</para>
        /// </summary>
        public static readonly DependencyProperty SelectedNotchProperty =
            DependencyProperty.Register(nameof(SelectedNotch), typeof(uint), typeof(Knob),
                new FrameworkPropertyMetadata((uint)0,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnSelectedNotchChanged, OnCoerceSelectedNotch));

        /// <summary>
        /// Turn direction of the last click: 1 for right, -1 for left, 0 for a selection set from
        /// code. It is written just before SelectedNotch is assigned and cleared by the change
        /// handler, so only that one change is unwrapped.
        /// </summary>
        private int _direction = 0;
        /// <summary>
        /// Knob centre in control coordinates. MeasureOverride computes it and OnRender reuses the
        /// values from the latest measure pass.
        /// </summary>
        private double _knobCenterX = 0;
        private double _knobCenterY = 0;

        /// <summary>
        /// Raised when the selected notch changes
        /// </summary>
        public event SelectedNotchEventHandler SelectedNotchChanged;

        /// <summary>
        /// Gets or sets the brush for the handle (ex "White")
        /// </summary>
        public Brush HandleBrush
        {
            get => (Brush)GetValue(HandleBrushProperty);
            set => SetValue(HandleBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the brush for the labels
        /// </summary>
        [Obsolete("Use Foreground instead")]
        public Brush LabelBrush
        {
            get => (Brush)GetValue(LabelBrushProperty);
            set => SetValue(LabelBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the brush for lit notches
        /// </summary>
        public Brush LitBrush
        {
            get => (Brush)GetValue(LitBrushProperty);
            set => SetValue(LitBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the brush for locked label
        /// </summary>
        /// <value>The locked label brush.</value>
        public Brush LockedLabelBrush
        {
            get => (Brush)GetValue(LockedLabelBrushProperty);
            set => SetValue(LockedLabelBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the brush for selected label
        /// </summary>
        /// <value>The selected label brush.</value>
        public Brush SelectedLabelBrush
        {
            get => (Brush)GetValue(SelectedLabelBrushProperty);
            set => SetValue(SelectedLabelBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets whether notches should be distributed equally in
        /// with the first notch using <see cref="FirstNotch"/> and the rest equallyly
        /// positioned
        /// <para>Default : true</para>
        /// </summary>
        [Category("Knob")]
        public bool AutoGenerateNotches
        {
            get => (bool)GetValue(AutoGenerateNotchesProperty);
            set => SetValue(AutoGenerateNotchesProperty, value);
        }

        /// <summary>
        /// Gets or sets if the knob can rotate from last to first notch and vice versa
        /// </summary>
        [Category("Knob")]
        public bool CanRoundAbout
        {
            get => (bool)GetValue(CanRoundAboutProperty);
            set => SetValue(CanRoundAboutProperty, value);
        }

        /// <summary>
        /// Gets or sets the first notch offset in degrees
        /// </summary>
        [Category("Knob")]
        public double FirstNotch
        {
            get => (double)GetValue(FirstNotchProperty);
            set => SetValue(FirstNotchProperty, value);
        }

        /// <summary>
        /// Gets or sets Is Interactive
        /// </summary>
        [Category("Knob")]
        public bool IsInteractive
        {
            get => (bool)GetValue(IsInteractiveProperty);
            set => SetValue(IsInteractiveProperty, value);
        }

        /// <summary>
        /// Gets knob position left, in logical units
        /// </summary>
        public double KnobLeft
        {
            get => (double)GetValue(KnobLeftProperty);
            private set => SetValue(_knobLeftKey, value);
        }

        /// <summary>
        /// Gets or sets the size of the visible knob
        /// </summary>
        [Category("Knob")]
        public double KnobSize
        {
            get => (double)GetValue(KnobSizeProperty);
            set => SetValue(KnobSizeProperty, value);
        }

        /// <summary>
        /// Gets knob top position, in logical units
        /// </summary>
        public double KnobTop
        {
            get => (double)GetValue(KnobTopProperty);
            private set => SetValue(_knobTopKey, value);
        }

        /// <summary>
        /// Gets or sets whether current notch is lit
        /// </summary>
        [Category("Knob")]
        public bool Lit
        {
            get => (bool)GetValue(LitProperty);
            set => SetValue(LitProperty, value);
        }

        /// <summary>
        /// Internally updates the visual notch position
        /// </summary>
        [Browsable(false)]
        public double NotchPos
        {
            get => (double)GetValue(NotchPosProperty);
            set => SetValue(NotchPosProperty, value);
        }

        /// <summary>
        /// Gets or sets the notch collection
        /// </summary>
        [Category("Knob")]
        public ObservableCollection<Notch> Notches
        {
            get => (ObservableCollection<Notch>)GetValue(NotchesProperty);
            set => SetValue(NotchesProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected notch index
        /// </summary>
        [Category("Knob")]
        public uint SelectedNotch
        {
            get => (uint)GetValue(SelectedNotchProperty);
            set => SetValue(SelectedNotchProperty, value);
        }

        /// <summary>
        /// Initializes static members of the <see cref="Knob"/> class.
        /// </summary>
        static Knob()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base
            // class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Knob), new FrameworkPropertyMetadata(typeof(Knob)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Knob"/> class.
        /// </summary>
        public Knob()
        {
            // Each knob gets its own collection as a local value. A collection given as the
            // metadata default would be shared by every instance.
            var notches = new ObservableCollection<Notch>();
            SetValue(NotchesProperty, notches);
            MouseLeftButtonDown += Knob_MouseLeftButtonDown;
            MouseRightButtonDown += Knob_MouseRightButtonDown;
            // CollectionChanged is subscribed at Loaded, on whatever collection Notches holds at
            // that moment, and only once however often the knob is loaded again.
            Loaded += Knob_Loaded;
        }

        private void Knob_Loaded(object sender, RoutedEventArgs e)
        {
            if (Notches != null)
            {
                Notches.CollectionChanged -= Notches_CollectionChanged;
                Notches.CollectionChanged += Notches_CollectionChanged;
            }

            // Positions the notches and brings NotchPos and Lit in line with the current selection
            // once the control is loaded.
            UpdateNotches();
        }

        /// <summary>
        /// Changes the inner knob diameter, enlarging the control if
        /// it is smaller
        /// </summary>
        private static void OnKnobSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Knob)?.OnKnobSizeChanged((double)e.NewValue);
        }

        /// <summary>
        /// Changes the inner knob diameter, enlarging the control if
        /// it is smaller
        /// </summary>
        private void OnKnobSizeChanged(double value)
        {
            // Zero or negative sizes are ignored. Width and Height are only ever raised, never
            // lowered. When left at Auto (NaN) they stay untouched, because any comparison with
            // NaN is false.
            if (value > 0)
            {
                if (Width < value) Width = value;
                if (Height < value) Height = value;
            }
        }

        private void Notches_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateNotches();
        }

        /// <summary>
        /// Initializes the notch positions
        /// </summary>
        private void UpdateNotches()
        {
            // With a null or empty collection no positions change, but the selection handler below
            // still runs and resets the knob to unlit at 0°.
            if (Notches != null && Notches.Count > 0)
            {
                if (AutoGenerateNotches)
                {
                    int n = Notches.Count;

                    for (int i = 0; i < n; i++)
                    {
                        // Notches are spread evenly clockwise from FirstNotch, in degrees, with 0
                        // meaning straight up. Four notches with FirstNotch 0 give 0, 90, 180 and
                        // 270.
                        double val = i * 360.0 / n + FirstNotch;

                        // Folds into the -180..180 range that label placement expects: 270 becomes
                        // -90, while 180 stays 180. One subtraction is enough only for FirstNotch
                        // in (-180, 180].
                        if (val > 180) { val -= 360; }

                        Notches[i].Position = val;
                    }
                }

                // Label positions decide the control's extents, so layout must be redone.
                InvalidateMeasure();
            }

            // Runs on every refresh so Lit and NotchPos follow the new positions. This also raises
            // SelectedNotchChanged each time.
            OnSelectedNotchChanged(SelectedNotch);
        }

        /// <summary>
        /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for
        /// the <see cref="T:System.Windows.FrameworkElement" />-derived class.
        /// </summary>
        /// <param name="constraint">The available size that parent element can give to the child elements.</param>
        /// <returns>
        /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // The starting size is the knob disc, capped by what the parent offers. Labels may
            // enlarge the result past the constraint below.
            var size = new Size(Math.Min(KnobSize, constraint.Width), Math.Min(KnobSize, constraint.Height));
            var halfKnobSize = KnobSize * 0.5;

            if (Notches == null || Notches.Count == 0)
            {
                // Without notches the disc sits at the top-left corner.
                _knobCenterX = _knobCenterY = halfKnobSize;

                return size;
            }

            // Sentinels. If no notch has a label they stay untouched, left and top then clamp to
            // 0, and the knob disc alone sets the size.
            var left = double.MaxValue;
            var right = double.MinValue;
            var top = double.MaxValue;
            var bottom = double.MinValue;

            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            var centerX = halfKnobSize;
            var centerY = halfKnobSize;
            // Labels are anchored 6 units outside the disc radius.
            var tickSize = halfKnobSize + 6;

            for (int i = 0; i < Notches.Count; i++)
            {
                Notch notch = Notches[i];
                double notchPos = notch.Position;
                // Notch 0° points up and angles grow clockwise; subtracting 90° maps this onto
                // screen angles, where y grows downward. Position 0 gives cos 0, sin -1 (above the
                // centre); position 90 gives cos 1, sin 0 (right of it).
                double rad = Math2D.Radians(notchPos - 90);
                double cos = Math.Cos(rad);
                double sin = Math.Sin(rad);
                double notchX = centerX + cos * tickSize;
                double notchY = centerY + sin * tickSize;

                if (!string.IsNullOrEmpty(notch.Label))
                {
                    // The brush does not matter here; the text is built only to get its width and
                    // height.
                    FormattedText ftext = new FormattedText(notch.Label,
                        CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Brushes.Black,
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);

                    // Labels at 0° or 180° are centred on the anchor. Labels on the left half end
                    // at it, and labels on the right half start at it. Vertically, a label at the
                    // top (sin -1) is lifted by 0.8 of its height and one at the bottom (sin 1)
                    // not at all.
                    if (Math.Abs(notchPos) % 180 == 0)
                    {
                        notchX -= ftext.Width * 0.5;
                    }
                    else if (notchPos < 0)
                    {
                        notchX -= ftext.Width;
                    }

                    // no vertical adjustment for position == +/-90
                    notchY += ftext.Height * (sin - 1) * 0.4;

                    double labelRight = notchX + ftext.Width;
                    double labelBottom = notchY + ftext.Height;

                    // The label box widens the bounds. Values go negative when a label reaches
                    // past the disc's top or left edge.
                    if (notchX < left) left = notchX;
                    if (labelRight > right) right = labelRight;
                    if (notchY < top) top = notchY;
                    if (labelBottom > bottom) bottom = labelBottom;
                }
            }

            // normalize left and top
            left = Math.Min(left, 0);
            top = Math.Min(top, 0);

            // adjust center
            _knobCenterX = centerX - left;
            // Labels reaching past the top or left push the disc inward: with left = -10 the
            // centre moves 10 units right, so all drawing stays at non-negative coordinates.
            // Clamping to 0 above keeps the disc's own corner inside the bounds.
            _knobCenterY = centerY - top;

            KnobLeft = _knobCenterX - halfKnobSize;
            KnobTop = _knobCenterY - halfKnobSize;

            // The result covers the labels, the shifted disc and at least the capped knob size.
            double width = Math.Max(size.Width, Math.Max(right - left, _knobCenterX + halfKnobSize));
            double height = Math.Max(size.Height, Math.Max(bottom - top, _knobCenterY + halfKnobSize));

            return new Size(width, height);
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations
        /// that are directed by the layout system.
        /// The rendering instructions for this element are not used directly when
        /// this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="dc">The drawing context to use.</param>
        protected override void OnRender(DrawingContext dc)
        {
            if (Notches == null || Notches.Count == 0) return;

            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            // Must equal the anchor radius in MeasureOverride, or labels are drawn outside the
            // measured area.
            double tickSize = KnobSize * 0.5 + 6;

            for (int i = 0; i < Notches.Count; i++)
            {
                Notch notch = Notches[i];

                if (string.IsNullOrEmpty(notch.Label))
                {
                    continue;
                }

                double notchPos = notch.Position;
                double rad = Math2D.Radians(notchPos - 90);
                double cos = Math.Cos(rad);
                double sin = Math.Sin(rad);
                Brush brush = null;

                // A locked notch takes precedence over the selected one. A disabled knob draws
                // every label in Foreground, as does any notch whose special brush is null.
                if (IsEnabled)
                {
                    if (notch.IsLocked)
                    {
                        brush = LockedLabelBrush;
                    }
                    else if (i == (int)SelectedNotch)
                    {
                        brush = SelectedLabelBrush;
                    }
                }

                if (brush == null)
                {
                    brush = Foreground;
                }

                // Uses the centre from the last measure pass, which already includes the shift for
                // labels reaching past the top or left.
                double notchX = _knobCenterX + cos * tickSize;
                double notchY = _knobCenterY + sin * tickSize;

                if (!string.IsNullOrEmpty(notch.Label))
                {
                    FormattedText ftext = new FormattedText(
                        notch.Label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, brush,
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);

                    // This placement repeats MeasureOverride exactly. Any change here needs the
                    // same change there, or text falls outside the measured size.
                    if (Math.Abs(notchPos) % 180 == 0)
                    {
                        notchX -= ftext.Width * 0.5;
                    }
                    else if (notchPos < 0)
                    {
                        notchX -= ftext.Width;
                    }

                    // no vertical adjustment for position == +/-90
                    notchY += ftext.Height * (sin - 1) * 0.4;
                    dc.DrawText(ftext, new Point(notchX, notchY));
                }
            }
        }

        /// <summary>
        /// First Notch property change handler
        /// </summary>
        private static void OnFirstNotchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Knob)?.OnFirstNotchChanged();
        }

        /// <summary>
        /// First Notch property change handler
        /// </summary>
        private void OnFirstNotchChanged()
        {
            UpdateNotches();
        }

        /// <summary>
        /// Spreads the notches evenly if true, otherwise their
        /// positions should be set manually
        /// </summary>
        private static void OnAutoGenerateNotchesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Knob)?.OnAutoGenerateNotchesChanged();
        }

        /// <summary>
        /// Spreads the notches evenly if true, otherwise their
        /// positions should be set manually
        /// </summary>
        /// <remarks>Refresh notches</remarks>
        private void OnAutoGenerateNotchesChanged()
        {
            UpdateNotches();
        }

        /// <summary>
        /// Selected Notch Coerce Handler
        /// </summary>
        private static object OnCoerceSelectedNotch(DependencyObject d, object baseValue)
        {
            // A sender that is not a Knob coerces to 0.
            return (uint)((d as Knob)?.OnCoerceSelectedNotch((uint)baseValue) ?? 0);
        }

        /// <summary>
        /// Selected Notch Coerce Handler
        /// </summary>
        private uint OnCoerceSelectedNotch(uint baseValue)
        {
            // Wraps out-of-range indexes: with 4 notches, 5 becomes 1, and an empty collection
            // forces 0. Coercion runs only when SelectedNotch is set, not when the collection
            // changes.
            return (uint)((Notches == null || Notches.Count == 0)
                ? 0
                : (int)baseValue % Notches.Count);
        }

        /// <summary>
        /// Selected Notch property change handler.
        /// </summary>
        private static void OnSelectedNotchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Knob).OnSelectedNotchChanged((uint)e.NewValue);
        }

        /// <summary>
        /// Selected Notch property change handler.
        /// </summary>
        private void OnSelectedNotchChanged(uint value)
        {
            double curVal = 0;

            // The index is wrapped again here because removing notches does not re-coerce
            // SelectedNotch.
            if (Notches != null && Notches.Count > 0)
            {
                //value given must be from 0 to Notches.Count - 1

                int index = (int)value % Notches.Count;
                // The previous visual angle, which can lie outside -180..180 after earlier
                // unwrapping.
                double oldPos = NotchPos;
                curVal = Notches[index].Position;

                // Unwraps the target so the visual angle keeps moving in the turn direction.
                // Turning right from 170 to -170 yields 190; turning left from -170 to 170 yields
                // -190. With no direction the raw notch position is used. Repeated turns one way
                // keep growing the angle.
                if (_direction != 0)
                {
                    if (_direction > 0)
                    {
                        //turning right
                        while (curVal < oldPos) curVal += 360;
                    }
                    else
                    {
                        //turning left
                        while (curVal > oldPos) curVal -= 360;
                    }

                    // Cleared so a later selection set from code jumps straight to the notch.
                    _direction = 0;
                }

                Lit = Notches[index].IsLit;
            }
            else
            {
                // Nothing to show, so the knob is unlit and the angle returns to 0.
                Lit = false;
            }

            NotchPos = curVal;
            // Raised with the value as given, not the wrapped index. It fires on every
            // UpdateNotches call, not only on a real change.
            SelectedNotchChanged?.Invoke(this, new SelectedNotchEventArgs((int)value));
        }

        /// <summary>
        /// Knob_MouseRightButtonDown
        /// </summary>
        private void Knob_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click steps clockwise to the next unlocked notch. The simulator window is
            // brought to the front even when the knob is not interactive.
            RightButtonDown();
            AppHelper.BringZusiToFront();
        }

        /// <summary>RightButtonDown</summary>
        protected virtual void RightButtonDown()
        {
            // Virtual so derived controls can replace the click behaviour. The bring-to-front in
            // the handler still happens.
            if (IsInteractive)
            {
                TurnKnobRight(SelectedNotch);
            }
        }

        private void Knob_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LeftButtonDown();
            AppHelper.BringZusiToFront();
        }

        /// <summary>LeftButtonDown</summary>
        protected virtual void LeftButtonDown()
        {
            if (IsInteractive)
            {
                TurnKnobLeft(SelectedNotch);
            }
        }

        /// <summary>
        /// Turn the knob right
        /// </summary>
        private void TurnKnobRight(uint origin)
        {
            if (Notches.Count > 0)
            {
                // Searches clockwise for the next unlocked notch. It gives up when it reaches
                // origin, or at the last notch when CanRoundAbout is off.
                var val = (int)SelectedNotch;

                do
                {
                    val++;

                    // Wraps past the last notch to 0 only when CanRoundAbout is set; otherwise the
                    // knob stays put.
                    if (val >= Notches.Count)
                    {
                        if (!CanRoundAbout)
                        {
                            return;
                        }

                        val = 0;
                    }

                    if (val == origin)
                    {
                        //can't turn
                        return;
                    }
                } while (Notches[val].IsLocked);

                // Must be set before SelectedNotch, because the change handler reads it
                // synchronously to unwrap the angle.
                _direction = 1;
                SelectedNotch = (uint)val;
            }
        }

        /// <summary>
        /// Turn the knob left
        /// </summary>
        private void TurnKnobLeft(uint origin)
        {
            if (Notches.Count > 0)
            {
                var val = (int)SelectedNotch;

                do
                {
                    val--;

                    // Mirrors the right turn: going below 0 wraps to the last notch, and only when
                    // CanRoundAbout is set.
                    if (val < 0)
                    {
                        if (!CanRoundAbout)
                        {
                            return;
                        }

                        val = Notches.Count - 1;
                    }

                    if (val == origin)
                    {
                        //can't turn
                        return;
                    }
                } while (Notches[val].IsLocked);

                // Set before SelectedNotch for the same reason as in TurnKnobRight.
                _direction = -1;
                SelectedNotch = (uint)val;
            }
        }
    }
}
