namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Round scale of the analog gauges: ticks run inward from the circle that fits the control, from
/// StartAngle (Minimum) to EndAngle (Maximum), 0° pointing up and angles growing clockwise, the
/// way the gauge turns its needle.
/// </summary>
public class RoundDial : Dial
{
    public static readonly DependencyProperty DrawDialRangeProperty = DependencyProperty.Register(nameof(DrawDialRange), typeof(bool), typeof(RoundDial),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty LabelPositionProperty = DependencyProperty.Register(nameof(LabelPosition), typeof(LabelPosition), typeof(RoundDial),
        new FrameworkPropertyMetadata(LabelPosition.Outside, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(nameof(StartAngle), typeof(double), typeof(RoundDial),
        new FrameworkPropertyMetadata(-135.0, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register(nameof(EndAngle), typeof(double), typeof(RoundDial),
        new FrameworkPropertyMetadata(135.0, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>Draws the arc that joins the ticks.</summary>
    public bool DrawDialRange
    {
        get => (bool)GetValue(DrawDialRangeProperty);
        set => SetValue(DrawDialRangeProperty, value);
    }

    /// <summary>Labels outside the tick circle or inside the ticks.</summary>
    public LabelPosition LabelPosition
    {
        get => (LabelPosition)GetValue(LabelPositionProperty);
        set => SetValue(LabelPositionProperty, value);
    }

    public double StartAngle
    {
        get => (double)GetValue(StartAngleProperty);
        set => SetValue(StartAngleProperty, value);
    }

    public double EndAngle
    {
        get => (double)GetValue(EndAngleProperty);
        set => SetValue(EndAngleProperty, value);
    }

    protected override void OnRender(DrawingContext dc)
    {
        double r = Math.Min(ActualWidth, ActualHeight) * 0.5;
        double range = Maximum - Minimum;
        // Steps run from Minimum toward Maximum in their own direction, so a range may fall, e.g.
        // 0 to -100000 in steps of -10000. A zero range or step, or a step leading away from
        // Maximum, would divide by zero or never end the tick loop.
        if (r <= 0 || range == 0 || TickFrequency * range <= 0) return;
        double direction = Math.Sign(range);

        var c = new Point(ActualWidth * 0.5, ActualHeight * 0.5);
        var pen = new Pen(Foreground, StrokeThickness);
        var penSmall = new Pen(Foreground, 1);
        var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
        double sweep = EndAngle - StartAngle;
        double AngleOf(double value) => StartAngle + sweep * (value - Minimum) / range;

        if (DrawDialRange)
        {
            var arc = new StreamGeometry();
            using (var ctx = arc.Open())
            {
                ctx.BeginFigure(At(c, StartAngle, r), false, false);
                ctx.ArcTo(At(c, EndAngle, r), new Size(r, r), 0, Math.Abs(sweep) > 180,
                    sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);
            }
            dc.DrawGeometry(null, pen, arc);
        }

        if (SmallTickFrequency * range > 0)
        {
            for (double v = Minimum + SmallTickFrequency; (Maximum - v) * direction > 0; v += SmallTickFrequency)
            {
                dc.DrawLine(penSmall, At(c, AngleOf(v), r), At(c, AngleOf(v), r - SmallTickLength));
            }
        }

        // Labels show values divided by Scale, as on the linear dials.
        double labelStep = TickFrequency / Scale;
        double labelValue = Minimum / Scale;
        int tickIndex = 0;

        // Half a step of slack lets floating-point drift still draw the tick at Maximum.
        for (double v = Minimum; (Maximum + TickFrequency * 0.5 - v) * direction > 0; v += TickFrequency)
        {
            double angle = AngleOf(v);
            dc.DrawLine(pen, At(c, angle, r), At(c, angle, r - TickLength));

            if (LabelingFrequency > 0u && tickIndex % LabelingFrequency == 0 && !(tickIndex == 0 && SuppressFirstTickLabel))
            {
                // A zero divided by a negative scale is -0, which would print as "-0".
                string text = labelValue == 0d ? "0" : Math.Abs(labelStep) >= 1.0d ? labelValue.ToString() : labelValue.ToString("N1");
                var ft = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground,
                    VisualTreeHelper.GetDpi(this).PixelsPerDip);
                // The label's centre keeps half its larger side clear of the tick circle.
                double half = Math.Max(ft.Width, ft.Height) * 0.5;
                double distance = LabelPosition == LabelPosition.Inside
                    ? r - TickLength - 2 - InscriptionOffset - half
                    : r + 4 + InscriptionOffset + half;
                Point p = At(c, angle, distance);
                dc.DrawText(ft, new Point(p.X - ft.Width * 0.5, p.Y - ft.Height * 0.5));
            }

            labelValue += labelStep;
            tickIndex++;
        }
    }

    /// <summary>The point at the given angle (0° up, clockwise) and distance from the centre.</summary>
    private static Point At(Point c, double degrees, double distance)
    {
        double rad = degrees * Math.PI / 180;
        return new Point(c.X + Math.Sin(rad) * distance, c.Y - Math.Cos(rad) * distance);
    }
}
