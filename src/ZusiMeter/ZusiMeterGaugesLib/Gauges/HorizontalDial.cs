namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

using ZusiMeter.ZusiMeterGaugesLib.Utils;

/// <summary>
/// Represents a horizontal dial control.
/// </summary>
/// <seealso cref="Dial" />
public class HorizontalDial : Dial
{
    /// <summary>
    /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
    /// </summary>
    /// <param name="dc">The drawing instructions for a specific element. This context is provided to the layout system.</param>
    protected override void OnRender(DrawingContext dc)
    {
        var renderer = new Renderer(this, dc);
        renderer.Render();
    }

    /// <summary>
    /// Renderer.
    /// </summary>
    private class Renderer
    {
        private readonly HorizontalDial _dial;
        private readonly DrawingContext _dc;
        private readonly Typeface _typeface;

        /// <summary>
        /// Initializes a new instance of the <see cref="Renderer"/> class.
        /// </summary>
        /// <param name="dial">The dial.</param>
        /// <param name="dc">DrawingContext.</param>
        public Renderer(HorizontalDial dial, DrawingContext dc)
        {
            _dial = dial;
            _dc = dc;

            _typeface = new Typeface(
                _dial.FontFamily, _dial.FontStyle, _dial.FontWeight, _dial.FontStretch);
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        public void Render()
        {
            // One pixel is taken off so the baseline drawn at this y stays inside the control.
            var height = _dial.ActualHeight - 1.0d;
            // The scale runs 13 px in from each side, leaving room for half a label at the end
            // ticks; the baseline overhangs by one more pixel.
            var left = 13.0d;
            var right = _dial.ActualWidth - 13.0d;
            var pen = new Pen(_dial.Foreground, _dial.StrokeThickness);
            var penSmall = new Pen(_dial.Foreground, 1);

            _dc.DrawLine(pen, new Point(12.0d, height), new Point(_dial.ActualWidth - 12.0d, height));

            // A zero frequency turns small ticks off; it would otherwise give zero spacing and the
            // loop below would never end.
            if (_dial.SmallTickFrequency != 0)
            {
                var smallTickRatio = _dial.SmallTickFrequency / (_dial.Maximum - _dial.Minimum);
                var smallTickSpacing = (right - left) * smallTickRatio;
                var top = height - _dial.SmallTickLength;

                // Starts one spacing in and stops before right, because the major tick loop draws
                // the end positions. The spacing > 0 check stops an endless loop when the dial is
                // narrower than its insets or Maximum is not above Minimum.
                for (double smallTickX = left + smallTickSpacing; smallTickSpacing > 0 && smallTickX < right; smallTickX += smallTickSpacing)
                {
                    _dc.DrawLine(penSmall, new Point(smallTickX, height), new Point(smallTickX, top));
                }
            }

            // Labels show values divided by Scale, e.g. Minimum 0, TickFrequency 10, Scale 10
            // gives labels 0, 1, 2.
            var labelStep = _dial.TickFrequency / _dial.Scale;
            var labelValue = _dial.Minimum / _dial.Scale;
            int tickIndex = 0;
            var tickRatio = _dial.TickFrequency / (_dial.Maximum - _dial.Minimum);
            var tickSpacing = (right - left) * tickRatio;

            // Zero or negative spacing, from a zero TickFrequency or Maximum not above Minimum,
            // would loop forever or never advance.
            if (tickSpacing <= 0)
            {
                return; // skip this rendering step
            }

            // Half a spacing of slack lets floating-point drift still draw the tick at right; e.g.
            // spacing 25 runs the loop until right + 12.5.
            var end = right + tickSpacing * 0.5;
            var tickTop = height - _dial.TickLength;

            for (double tickX = left; tickX < end; tickX += tickSpacing)
            {
                _dc.DrawLine(pen, new Point(tickX, height), new Point(tickX, tickTop));

                // LabelingFrequency 0 means no labels; otherwise every n-th tick, counted from the
                // first, gets one.
                if (_dial.LabelingFrequency > 0u && tickIndex % _dial.LabelingFrequency == 0L)
                {
                    FormattedText formattedText;

                    // Whole steps and exact zero print as is; fractional steps get one decimal so
                    // accumulated sums show as 0.5 rather than long fractions.
                    if (labelValue == 0d || labelStep >= 1.0d)
                    {
                        formattedText = new FormattedText(
                            labelValue.ToString(),
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            _typeface,
                            _dial.FontSize,
                            _dial.Foreground,
                            VisualTreeHelper.GetDpi(_dial).PixelsPerDip);
                    }
                    else
                    {
                        formattedText = new FormattedText(
                            labelValue.ToString("N1"),
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            _typeface,
                            _dial.FontSize,
                            _dial.Foreground,
                            VisualTreeHelper.GetDpi(_dial).PixelsPerDip);
                    }

                    // Centres the label horizontally on its tick.
                    var textLeft = tickX - formattedText.Width * 0.5d;
                    _dc.DrawText(formattedText, new Point(textLeft, _dial.InscriptionOffset));
                }

                labelValue += labelStep;
                tickIndex++;
            }

            // End ticks are 2 px longer so the scale ends stand out from the regular ticks.
            tickTop = height - _dial.TickLength - 2.0d;
            _dc.DrawLine(pen, new Point(left, height), new Point(left, tickTop));
            _dc.DrawLine(pen, new Point(right, height), new Point(right, tickTop));
        }
    }
}
