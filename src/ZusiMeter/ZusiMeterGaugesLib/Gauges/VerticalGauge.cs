/*
 * A linear gauge whose needle moves vertically, with Maximum at the top of its trench.
 */
using System;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class VerticalGauge : LinearGaugeBase
    {
        static VerticalGauge()
        {
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalGauge),
                new FrameworkPropertyMetadata(typeof(VerticalGauge)));
        }

        protected override double CalcNeedlePos(double value)
        {
            double pos = (value - Minimum) / (Maximum - Minimum);
            // Overflow is set here for out-of-range values, which are then clamped to the nearer
            // end.
            if (pos < 0 || pos > 1) Overflow = true;
            pos = 1 - Math.Max(0, Math.Min(1, pos));
            return _trench != null ? (_trench.ActualHeight - 4.5) * pos : 0;
        }
    }
}
