namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// A Textblock that adjusts a bit when the configured font is to big.
/// </summary>
/// <seealso cref="TextBlock" />
public class Inscription : TextBlock
{
    /// <summary>
    /// Identifies the <see cref="AutoAdjust"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoAdjustProperty;

    static Inscription()
    {
        // Registered with Gauge as owner type although it is used on Inscription.
        AutoAdjustProperty = DependencyProperty.Register(
            "AutoAdjust", typeof(bool), typeof(Gauge),
            new PropertyMetadata(true, OnAutoAdjustChanged));

        // Adds a change callback to Text so every new text is measured again.
        TextProperty.AddOwner(typeof(Inscription), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnTextChanged)));
    }

    /// <summary>
    /// Text set before layout is measured again once the control has its size.
    /// </summary>
    public Inscription()
    {
        Loaded += (s, e) => Adjust(Text, AutoAdjust);
    }

    [System.ComponentModel.Category("Allgemein")]
    public bool AutoAdjust
    {
        get => (bool)GetValue(AutoAdjustProperty);
        set => SetValue(AutoAdjustProperty, value);
    }

    /// <summary>
    /// Same fit test as Adjust, for text set before layout; it only tightens the lines and never
    /// resets them.
    /// </summary>
    private void Inscription_Loaded(object sender, RoutedEventArgs e)
    {
        if (!string.IsNullOrEmpty(Text))
        {
            // Measured at normal weight, so bold text can be wider than the measure says.
            var typeface = new Typeface(FontFamily, FontStyle, FontWeights.Normal, FontStretch);
            var formattedText = new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);

            if (formattedText.Width > ActualWidth || formattedText.Height > ActualHeight)
            {
                LineHeight = FontSize;
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            }
        }
    }

    private static void OnAutoAdjustChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        (d as Inscription).OnAutoAdjustChanged((bool)e.NewValue);
    }

    private void OnAutoAdjustChanged(bool value)
    {
        Adjust(Text, value);
    }

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        (d as Inscription).OnTextChanged((string)e.NewValue);
    }

    private void OnTextChanged(string value)
    {
        Adjust(value, AutoAdjust);
    }

    /// <summary>
    /// Text wider or taller than the control gets line height tied to the font size, squeezing
    /// spacing; text that fits, disabled or empty text restores automatic line height. Before
    /// layout ActualWidth is 0, so any text counts as too big until Loaded measures it again.
    /// </summary>
    private void Adjust(string text, bool enabled)
    {
        if (enabled && !string.IsNullOrEmpty(text))
        {
            var typeface = new Typeface(FontFamily, FontStyle, FontWeights.Normal, FontStretch);
            var formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);

            if (formattedText.Width > ActualWidth || formattedText.Height > ActualHeight)
            {
                LineHeight = FontSize;
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
                return;
            }
        }
        LineHeight = double.NaN;
        LineStackingStrategy = LineStackingStrategy.MaxHeight;
    }
}
