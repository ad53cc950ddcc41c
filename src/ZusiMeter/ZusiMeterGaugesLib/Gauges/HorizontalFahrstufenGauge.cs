namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System.Windows;

/// <summary>
/// Represents a horizontal gauge.
/// </summary>
/// <seealso cref="HorizontalGauge" />
public class HorizontalFahrstufenGauge : HorizontalGauge
{
    /// <summary>
    /// Initializes the <see cref="HorizontalFahrstufenGauge" /> class.
    /// </summary>
    static HorizontalFahrstufenGauge()
    {
        // Points the default style key at this type so its own template in the theme is used
        // instead of HorizontalGauge's.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalFahrstufenGauge),
            new FrameworkPropertyMetadata(typeof(HorizontalFahrstufenGauge)));
    }
}
