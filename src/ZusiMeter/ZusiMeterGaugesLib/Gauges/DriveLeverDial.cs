/*
 * Draws a drive lever indicator directly in OnRender. It paints a filled wedge across the lower
 * half, whose tall side flips at Neutral, and a downward-pointing needle triangle in the upper
 * half at x coordinate NeedlePos. Both shapes use one shared Pen, which the Stroke and
 * StrokeThickness change callbacks update in place. Every property except HasFastBrake is
 * registered with AffectsRender, so changing it redraws the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	public class DriveLeverDial : Control
	{
		public static readonly DependencyProperty FillProperty;
		public static readonly DependencyProperty HasFastBrakeProperty;
		public static readonly DependencyProperty MaximumProperty;
		public static readonly DependencyProperty NeedlePosProperty;
		public static readonly DependencyProperty NeutralProperty;
		public static readonly DependencyProperty StrokeProperty;
		public static readonly DependencyProperty StrokeThicknessProperty;
		public static readonly DependencyProperty ValueProperty;

		static DriveLeverDial()
		{
			FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(DriveLeverDial), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));
			HasFastBrakeProperty = DependencyProperty.Register("HasFastBrake", typeof(bool), typeof(DriveLeverDial), new PropertyMetadata(true));
			MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(DriveLeverDial), new FrameworkPropertyMetadata(22.0, FrameworkPropertyMetadataOptions.AffectsRender));
			NeedlePosProperty = DependencyProperty.Register("NeedlePos", typeof(double), typeof(DriveLeverDial), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
			NeutralProperty = DependencyProperty.Register("Neutral", typeof(double), typeof(DriveLeverDial), new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.AffectsRender));
			StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(DriveLeverDial), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender, OnStrokeChanged));
			StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(DriveLeverDial), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender, OnStrokeThicknessChanged));
			ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(DriveLeverDial), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
		}

		public Brush Fill
		{
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		public bool HasFastBrake
		{
			get { return (bool)GetValue(HasFastBrakeProperty); }
			set { SetValue(HasFastBrakeProperty, value); }
		}

		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		public double NeedlePos
		{
			get { return (double)GetValue(NeedlePosProperty); }
			set { SetValue(NeedlePosProperty, value); }
		}

		public double Neutral
		{
			get { return (double)GetValue(NeutralProperty); }
			set { SetValue(NeutralProperty, value); }
		}

		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}

		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}


		protected override void OnRender(DrawingContext dc)
		{
			PointCollection points = new PointCollection();

			// The wedge starts one pixel below the middle, e.g. ActualHeight 30 gives 16. The
			// needle tip further down ends one pixel above the middle at 14, which leaves a gap
			// between the two shapes.
			double offset = Math.Round(ActualHeight * 0.5) + 1.0;
			StreamGeometry geometry = new StreamGeometry();
			points.Clear();
			using (StreamGeometryContext sgc = geometry.Open())
			{
				// Below Neutral the tall edge is on the left and the wedge narrows to the right;
				// at or above Neutral it is mirrored, with the tall edge on the right.
				if (Value < Neutral)
				{
					// The 4.5 side margins match the needle's half-width, and the .5 coordinates
					// put the 1-pixel pen on pixel centres so its edges stay sharp.
					sgc.BeginFigure(new Point(4.5, offset), true, true);
					points.Add(new Point(ActualWidth - 4.5, ActualHeight - 0.5));
					points.Add(new Point(4.5, ActualHeight - 0.5));
				}
				else
				{
					sgc.BeginFigure(new Point(4.5, ActualHeight - 0.5), true, true);
					points.Add(new Point(ActualWidth - 4.5, offset));
					points.Add(new Point(ActualWidth - 4.5, ActualHeight - 0.5));
				}
				// The figure was begun as filled and closed, so PolyLineTo only adds the two
				// remaining corners; the edge back to the start point is implicit.
				sgc.PolyLineTo(points, true, true);
				dc.DrawGeometry(this.Fill, _pen, geometry);
			}

			StreamGeometry streamGeometry = new StreamGeometry();
			points.Clear();
			offset = Math.Round(ActualHeight * 0.5) - 1;

			using (StreamGeometryContext sgc = streamGeometry.Open())
			{
				// NeedlePos is used as a raw x coordinate with no scaling, so the caller must pass
				// pixels. The triangle's base spans NeedlePos ± 4.5 along the top edge.
				sgc.BeginFigure(new Point(this.NeedlePos - 4.5, 0.5), true, true);
				points.Add(new Point(this.NeedlePos + 4.5, 0.5));
				points.Add(new Point(this.NeedlePos, offset));
				sgc.PolyLineTo(points, true, true);
				dc.DrawGeometry(this.Fill, _pen, streamGeometry);
			}
		}


		/// <summary>
		/// Starts with the same black brush and thickness 1 as the Stroke and StrokeThickness
		/// defaults. The change callbacks fire only on real changes and never for defaults, so this
		/// is where the defaults take effect.
		/// </summary>
		private readonly Pen _pen = new Pen(Brushes.Black, 1.0);

		private static void OnStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DriveLeverDial).OnStrokeChanged((Brush)e.NewValue);
		}

		private void OnStrokeChanged(Brush value)
		{
			UpdatePen(value, StrokeThickness);
		}

		private static void OnStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DriveLeverDial).OnStrokeThicknessChanged((double)e.NewValue);
		}

		private void OnStrokeThicknessChanged(double value)
		{
			UpdatePen(Stroke, value);
		}

		/// <summary>
		/// Changes the one Pen in place rather than replacing it. The AffectsRender flag on both
		/// properties then causes a redraw that uses the new values.
		/// </summary>
		private void UpdatePen(Brush brush, double thickness)
		{
			_pen.Brush = brush;
			_pen.Thickness = thickness;
		}
	}

}
