namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System;
using System.Windows;

/// <summary>
/// Represents a horizontal gauge.
/// </summary>
/// <seealso cref="LinearGaugeBase" />
public class HorizontalGauge : LinearGaugeBase
{
    /// <summary>
    /// Initializes the <see cref="HorizontalGauge" /> class.
    /// </summary>
    static HorizontalGauge()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalGauge),
            new FrameworkPropertyMetadata(typeof(HorizontalGauge)));
    }

    /// <summary>
    /// Calculates the NeedlePosition using the LayoutSizeProperies and environment
    /// </summary>
    /// <param name="value">The value to calculate the position for.</param>
    /// <returns>The position depending on value.</returns>
    protected override double CalcNeedlePos(double value)
    {
        // Relative position from 0 at Minimum to 1 at Maximum; e.g. 60 on 0..120 gives 0.5.
        double relval = (value - Minimum) / (Maximum - Minimum);
        // Overflow is only ever set here, never cleared, so it stays true once a value has left
        // the range.
        if (relval < 0.0 || relval > 1.0) Overflow = true;

        // Clamped so the needle stops at the scale ends instead of leaving the track.
        relval = Math.Max(0.0, Math.Min(1.0, relval));

        // 4.5 px is kept back from the track width, so 1.0 lands that far short of the right edge;
        // without a template part the position is 0.
        return _trench != null ? (_trench.ActualWidth - 4.5d) * relval : 0.0;
    }
}
