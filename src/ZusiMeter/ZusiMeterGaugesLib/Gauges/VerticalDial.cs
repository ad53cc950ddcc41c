/*
 * Draws a vertical scale for a linear gauge: a spine along the right edge, unlabelled small ticks
 * and labelled major ticks. The labels count down from Maximum at the top. A new Renderer is built
 * for each OnRender call and reads all sizes, ranges, tick settings and font from the dial at that
 * moment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class VerticalDial : Dial
    {
        class Renderer
        {
            #region Members

            private readonly VerticalDial _dial;
            private readonly DrawingContext _dc;
            private readonly Typeface _typeface;

            #endregion

            public Renderer(VerticalDial dial, DrawingContext dc)
            {
                _dial = dial;
                _dc = dc;
                _typeface = new Typeface(_dial.FontFamily, _dial.FontStyle,
                    _dial.FontWeight, _dial.FontStretch);
            }

            public void Render()
            {
                double pos, dist;
                // The scale runs from y1 to y2, 13 pixels inside the top and bottom edges, and the
                // spine extends one pixel further at each end.
                double x1 = _dial.ActualWidth - 1;
                double x2;
                double y1 = 13;
                double y2 = _dial.ActualHeight - 13;

                Pen pen = new Pen(_dial.Foreground, _dial.StrokeThickness);
                Pen penSmall = new Pen(_dial.Foreground, 1);

                _dc.DrawLine(pen, new Point(x1, 12), new Point(x1, _dial.ActualHeight - 12));

                if (_dial.SmallTickFrequency != 0)
                {
                    // The spacing is the tick interval as a share of the range, times the drawn
                    // height. Small ticks start one step below the top and stop before y2. The
                    // dist > 0 check stops the loop when the range or height gives no spacing.
                    pos = _dial.SmallTickFrequency / (_dial.Maximum - _dial.Minimum);
                    dist = (y2 - y1) * pos;
                    x2 = x1 - _dial.SmallTickLength;
                    for (double y = y1 + dist; dist > 0 && y < y2; y += dist)
                    {
                        _dc.DrawLine(penSmall, new Point(x1, y), new Point(x2, y));
                    }
                }

                // The width of three digits is used to right-align every label to the same edge
                // after InscriptionOffset.
                double width = (new FormattedText("888", System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, _typeface, _dial.FontSize, _dial.Foreground,
                        VisualTreeHelper.GetDpi(_dial).PixelsPerDip)).Width;
                double step = _dial.TickFrequency / _dial.Scale;
                double val = _dial.Maximum / _dial.Scale;
                int i = 0;


                pos = _dial.TickFrequency / (_dial.Maximum - _dial.Minimum);
                dist = (y2 - y1) * pos;
                if (dist <= 0) return;
                // Half a step of slack keeps the last tick at y2 drawn when rounding leaves y
                // slightly above it. For example, a height of 213 and a range of 0..100 with
                // TickFrequency 20 give dist 37.4. The ticks then fall at 13, 50.4 … 200 and, with
                // Scale 1, are labelled 100 down to 0.
                double yBottom = y2 + dist * 0.5;
                x2 = x1 - _dial.TickLength;
                for (double y = y1; y < yBottom; y += dist)
                {
                    _dc.DrawLine(pen, new Point(x1, y), new Point(x2, y));
                    FormattedText labelText;
                    // LabelingFrequency 0 disables labels; otherwise every n-th tick, counted from
                    // the top, is labelled.
                    if (_dial.LabelingFrequency > 0 && i % _dial.LabelingFrequency == 0)
                    {
                        // Uses the default number format when the step is at least 1 or the value
                        // is exactly 0, and one decimal in the current culture otherwise.
                        if (val == 0 || step >= 1)
                        {
                            labelText = new FormattedText(val.ToString(),
                                System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                _typeface, _dial.FontSize, _dial.Foreground,
                                VisualTreeHelper.GetDpi(_dial).PixelsPerDip);
                        }
                        else
                        {
                            labelText = new FormattedText(val.ToString("N1"),
                                System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, _typeface,
                                _dial.FontSize, _dial.Foreground, VisualTreeHelper.GetDpi(_dial).PixelsPerDip);
                        }
                        _dc.DrawText(labelText, new Point(_dial.InscriptionOffset + width - labelText.Width, y - labelText.Height * 0.5));
                    }
                    val -= step;
                    i++;
                }
                // Draws end marks at both ends of the scale, two pixels longer than the major
                // ticks.
                x2 = x1 - _dial.TickLength - 2;
                _dc.DrawLine(pen, new Point(x1, y1), new Point(x2, y1));
                _dc.DrawLine(pen, new Point(x1, y2), new Point(x2, y2));
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            Renderer renderer = new Renderer(this, dc);
            renderer.Render();
        }
    }
}
