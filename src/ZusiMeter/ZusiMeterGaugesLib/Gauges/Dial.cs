/*
 * Declares a dial control's settings as dependency properties and has no drawing code of its own;
 * its look comes from the default style keyed to Dial, which the static constructor selects. Every
 * property except AdditionalLabels is registered with AffectsRender, so changing a range, tick or
 * label setting invalidates rendering. The constructor gives each instance its own label
 * collection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	public class Dial : Control
	{
		/// <summary>
		/// The identifiers are assigned in the static constructor. Each one backs the same-named
		/// CLR property below, which only forwards to GetValue and SetValue.
		/// </summary>
		public static readonly DependencyProperty AdditionalLabelsProperty;
		public static readonly DependencyProperty InscriptionOffsetProperty;
		public static readonly DependencyProperty LabelingFrequencyProperty;
		public static readonly DependencyProperty MaximumProperty;
		public static readonly DependencyProperty MinimumProperty;
		public static readonly DependencyProperty ScaleProperty;
		public static readonly DependencyProperty SmallTickFrequencyProperty;
		public static readonly DependencyProperty StrokeThicknessProperty;
		public static readonly DependencyProperty SmallTickLengthProperty;
		public static readonly DependencyProperty SuppressFirstTickLabelProperty;
		public static readonly DependencyProperty TickFrequencyProperty;
		public static readonly DependencyProperty TickLengthProperty;

		static Dial()
		{
			// AdditionalLabels has no default value and no AffectsRender flag. Replacing the
			// collection, or adding and removing items, therefore does not invalidate rendering
			// through this metadata.
			AdditionalLabelsProperty = DependencyProperty.Register("AdditionalLabels", typeof(ObservableCollection<AdditionalLabel>), typeof(Dial),new FrameworkPropertyMetadata((PropertyChangedCallback)null));
			// The defaults give a 0 to 100 range, a major tick every 10 and a small-tick frequency
			// of 0. No validation or coercion callbacks are registered, so nothing here keeps
			// Minimum below Maximum or the frequencies positive.
			InscriptionOffsetProperty = DependencyProperty.Register("InscriptionOffset", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
			// The default is boxed as uint on purpose. A plain 1 would box as int, and Register
			// rejects a default whose type does not match the property type.
			LabelingFrequencyProperty = DependencyProperty.Register("LabelingFrequency", typeof(uint), typeof(Dial), new FrameworkPropertyMetadata((uint)1, FrameworkPropertyMetadataOptions.AffectsRender));
			MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsRender));
			MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
			ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
			SmallTickFrequencyProperty = DependencyProperty.Register("SmallTickFrequency", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
			StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(2.0, FrameworkPropertyMetadataOptions.AffectsRender));
			SmallTickLengthProperty = DependencyProperty.Register("SmallTickLength", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(4.0, FrameworkPropertyMetadataOptions.AffectsRender));
			SuppressFirstTickLabelProperty = DependencyProperty.Register("SuppressFirstTickLabel", typeof(bool), typeof(Dial), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			TickFrequencyProperty = DependencyProperty.Register("TickFrequency", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsRender));
			TickLengthProperty = DependencyProperty.Register("TickLength", typeof(double), typeof(Dial), new FrameworkPropertyMetadata(6.0, FrameworkPropertyMetadataOptions.AffectsRender));
			// Points the implicit style lookup at Dial instead of Control, so the theme resource
			// keyed by this type supplies the template.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Dial), new FrameworkPropertyMetadata(typeof(Dial)));
		}

		[Category("Dial")]
		public ObservableCollection<AdditionalLabel> AdditionalLabels
		{
			get { return (ObservableCollection<AdditionalLabel>)GetValue(AdditionalLabelsProperty); }
			set { SetValue(AdditionalLabelsProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double InscriptionOffset
		{
			get { return (double)GetValue(InscriptionOffsetProperty); }
			set { SetValue(InscriptionOffsetProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public uint LabelingFrequency
		{
			get { return (uint)GetValue(LabelingFrequencyProperty); }
			set { SetValue(LabelingFrequencyProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double SmallTickFrequency
		{
			get { return (double)GetValue(SmallTickFrequencyProperty); }
			set { SetValue(SmallTickFrequencyProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double SmallTickLength
		{
			get { return (double)GetValue(SmallTickLengthProperty); }
			set { SetValue(SmallTickLengthProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public bool SuppressFirstTickLabel
		{
			get { return (bool)GetValue(SuppressFirstTickLabelProperty); }
			set { SetValue(SuppressFirstTickLabelProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double TickFrequency
		{
			get { return (double)GetValue(TickFrequencyProperty); }
			set { SetValue(TickFrequencyProperty, value); }
		}

		[Browsable(true), Category("Dial")]
		public double TickLength
		{
			get { return (double)GetValue(TickLengthProperty); }
			set { SetValue(TickLengthProperty, value); }
		}

		public Dial()
		{
			// A collection is created per instance because a collection given as the metadata
			// default would be one object shared by every Dial. XAML items added through the
			// getter then land in this instance's own list.
			this.AdditionalLabels = new ObservableCollection<AdditionalLabel>();
		}
	}
}
