/*
 * Reads the shared analog-gauge scale, theme and colour attributes from a layout element, applies
 * the ones given to a gauge, and writes them back on save. The constructor turns each missing
 * attribute into a marker value: NaN, Off, Unset, 0 or null. ApplyTemplate tests for that marker
 * and skips the attribute when it finds it. Saving reads the live gauge, not the stored fields. It
 * also compares the colours with the gauge's active theme, so only colours that differ from the
 * theme are written.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using Sovoma;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;


namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates
{
	public abstract class AnalogTemplateBase : GaugeTemplateBase
	{
		public AnalogTemplateBase(XNamespace ns, XElement x, float version) : base(ns, x, version)
		{
			// Nullable, so a missing attribute (null) stays apart from an explicit false;
			// ApplyTemplate tests HasValue for the same reason.
			_hasOverflowLED = x.GetAttrValue<bool?>("HasOverflowLED");
			_indicator = x.GetAttrEnum<IndicatorType>("Indicator", IndicatorType.Off);
			_labelingFrequency = x.GetAttrValue<uint>("LabelingFrequency");
			_maximum = x.GetAttrValue<double>("Maximum", double.NaN);
			_minimum = x.GetAttrValue<double>("Minimum", double.NaN);
			_smallTickFrequency = x.GetAttrValue<double>("SmallTickFrequency", double.NaN);
			_tickFrequency = x.GetAttrValue<double>("TickFrequency", double.NaN);
			_defaultTheme = x.GetAttrEnum<GaugeTheme>("DefaultTheme", GaugeTheme.Unset);
			_theme = x.GetAttrEnum<GaugeTheme>("Theme", GaugeTheme.Unset);
			// NaN marks a missing number here and in the lines above, since 0 can be a real
			// minimum or scale.
			_dialScale = x.GetAttrValue<double>("DialScale", double.NaN);

			// An empty or missing colour gives a null brush, which ApplyTemplate treats as not
			// given.
			var converter = new BrushConverter();
			var s = x.GetAttrValue<string>("Background", "");
			_background = string.IsNullOrEmpty(s) ? null : converter.ConvertFromString(s) as Brush;
			s = x.GetAttrValue<string>("Foreground", "");
			_foreground = string.IsNullOrEmpty(s) ? null : converter.ConvertFromString(s) as Brush;
			s = x.GetAttrValue<string>("NeedleColor", "");
			_needleColor = string.IsNullOrEmpty(s) ? null : converter.ConvertFromString(s) as Brush;
		}

		/// <summary>
		/// Hands the scale and colour attributes on; themes and brushes go to the gauge (the
		/// device) only, not to a compound control around it.
		/// </summary>
		public override void ApplyTemplate(object obj)
		{
			base.ApplyTemplate(obj);
			// Each setter gets its marker test, so the gauge keeps its own value for any attribute
			// the layout leaves out.
			obj.SetPropertyValueIf("HasOverflowLED", _hasOverflowLED.GetValueOrDefault(), _hasOverflowLED.HasValue);
			obj.SetPropertyValueIf("Indicator", _indicator, _indicator != IndicatorType.Off);
			obj.SetPropertyValueIf("LabelingFrequency", _labelingFrequency, _labelingFrequency != 0);
			obj.SetPropertyValueIf("Minimum", _minimum, !double.IsNaN(_minimum));
			obj.SetPropertyValueIf("Maximum", _maximum, !double.IsNaN(_maximum));
			obj.SetPropertyValueIf("SmallTickFrequency", _smallTickFrequency, !double.IsNaN(_smallTickFrequency));
			obj.SetPropertyValueIf("TickFrequency", _tickFrequency, !double.IsNaN(_tickFrequency));
			obj.SetPropertyValueIf("DialScale", _dialScale, !double.IsNaN(_dialScale));
			obj.SetPropertyValueIf("NeedleColor", _needleColor, _needleColor != null);

			// Theme and brushes go only to an object that is both IGauge and DependencyObject,
			// since GaugeThemeManager is called with the DependencyObject.
			if (obj is IGauge && obj is DependencyObject d)
			{
				// The theme comes first, so colours given in the layout win over it.
				if (_defaultTheme != GaugeTheme.Unset) GaugeThemeManager.SetDefaultTheme(d, _defaultTheme);
				if (_theme != GaugeTheme.Unset) GaugeThemeManager.SetTheme(d, _theme);
				obj.SetPropertyValueIf("Background", _background, _background != null);
				obj.SetPropertyValueIf("Foreground", _foreground, _foreground != null);
			}
		}

		/// <summary>
		/// Names handed to the generic attribute writer; the theme and the two brushes are written
		/// separately below.
		/// </summary>
		private static readonly string[] _propertyNames = {
			"HasOverflowLED",
			"LabelingFrequency",
			"Maximum",
			"Minimum",
			"SmallTickFrequency",
			"TickFrequency",
			"DialScale",
			"NeedleColor"
		};

		protected override void WriteAttributes(XmlWriter writer, IGauge g)
		{
			base.WriteAttributes(writer, g);
			WriteAttributes(writer, g, _propertyNames);

			// GaugeTheme
			var field = typeof(GaugeThemeManager).GetMember("ThemeProperty")[0] as FieldInfo;
			var dp = field.GetValue((DependencyObject)g) as DependencyProperty;
			var theme = (GaugeTheme)((DependencyObject)g).GetValue(dp);
			if (theme == GaugeTheme.Unset)
			{
				field = typeof(GaugeThemeManager).GetMember("DefaultThemeProperty")[0] as FieldInfo;
				dp = field.GetValue((DependencyObject)g) as DependencyProperty;
				theme = (GaugeTheme)((DependencyObject)g).GetValue(dp);
			}
			var bg = g.GetPropertyValue<Brush>("Background");
			var fg = g.GetPropertyValue<Brush>("Foreground");
			// With no theme, both brushes are written as they are.
			if (theme == GaugeTheme.Unset)
			{
				writer.WriteAttribute("Background", bg);
				writer.WriteAttribute("Foreground", fg);
				return;
			}
			// Example: a gauge whose Background is its theme's own background brush gets no
			// Background attribute, while a Foreground changed away from the theme's foreground is
			// written.
			var themeBrush = GaugeThemeManager.GetBackground(theme);
			// A brush is written only when it differs from the theme's brush; a null brush counts
			// as equal to a null theme brush.
			writer.WriteAttributeIf(!Equals(bg, themeBrush), "Background", bg);
			themeBrush = GaugeThemeManager.GetForeground(theme);
			writer.WriteAttributeIf(!Equals(fg, themeBrush), "Foreground", fg);
		}

		private readonly Brush _background;
		private readonly GaugeTheme _defaultTheme;
		private readonly double _dialScale;
		private readonly Brush _foreground;
		private readonly bool? _hasOverflowLED;
		private readonly IndicatorType _indicator;
		private readonly uint _labelingFrequency;
		private readonly double _maximum;
		private readonly double _minimum;
		private readonly Brush _needleColor;
		private readonly double _smallTickFrequency;
		private readonly GaugeTheme _theme;
		private readonly double _tickFrequency;
	}
}
