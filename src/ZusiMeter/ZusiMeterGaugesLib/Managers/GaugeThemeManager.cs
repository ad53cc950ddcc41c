using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Managers;

/// <summary>
/// Colour themes of gauges: a theme sets a control's Background and Foreground from the
/// GaugeThemeColors resources. Theme is the one chosen in the layout; DefaultTheme the one a
/// gauge type comes with, used while Theme is Unset.
/// </summary>
public static class GaugeThemeManager
{
    public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(GaugeTheme), typeof(GaugeThemeManager),
        new PropertyMetadata(GaugeTheme.Unset, OnThemeChanged));

    public static readonly DependencyProperty DefaultThemeProperty = DependencyProperty.RegisterAttached("DefaultTheme", typeof(GaugeTheme), typeof(GaugeThemeManager),
        new PropertyMetadata(GaugeTheme.Unset, OnThemeChanged));

    public static GaugeTheme GetTheme(DependencyObject d) => (GaugeTheme)d.GetValue(ThemeProperty);

    public static void SetTheme(DependencyObject d, GaugeTheme value) => d.SetValue(ThemeProperty, value);

    public static GaugeTheme GetDefaultTheme(DependencyObject d) => (GaugeTheme)d.GetValue(DefaultThemeProperty);

    public static void SetDefaultTheme(DependencyObject d, GaugeTheme value) => d.SetValue(DefaultThemeProperty, value);

    /// <summary>
    /// Sets the theme's brushes on the control; Unset and Default have none and change nothing.
    /// </summary>
    public static void ApplyTheme(DependencyObject d, GaugeTheme theme)
    {
        var bg = GetBackground(theme);
        var fg = GetForeground(theme);
        if (bg != null) d.SetValue(Control.BackgroundProperty, bg);
        if (fg != null) d.SetValue(Control.ForegroundProperty, fg);
    }

    /// <summary>
    /// The theme's background brush, e.g. Manometer gives ManometerBackgroundBrush; null for
    /// Unset and Default or when the resource is missing.
    /// </summary>
    public static Brush GetBackground(GaugeTheme theme) => FindBrush(theme, "Background");

    public static Brush GetForeground(GaugeTheme theme) => FindBrush(theme, "Foreground");

    private static Brush FindBrush(GaugeTheme theme, string part)
    {
        var keyProp = typeof(GaugeThemeColors).GetProperty($"{theme}{part}BrushKey");
        if (keyProp == null || Application.Current == null) return null;
        return Application.Current.TryFindResource(keyProp.GetValue(null)) as Brush;
    }

    /// <summary>
    /// A chosen theme wins; while none is chosen the default theme is applied.
    /// </summary>
    private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var theme = GetTheme(d);
        ApplyTheme(d, theme != GaugeTheme.Unset ? theme : GetDefaultTheme(d));
    }
}
