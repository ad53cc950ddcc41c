/*
 * Template for a Component element, which has no built-in gauge type. It builds the gauge the base
 * way, then applies the style read from "style". On save it writes that style back.
 */
using System.Xml;
using System.Xml.Linq;
using Sovoma;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates
{
	public class ComponentTemplate : GaugeTemplateBase
	{
		public ComponentTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
		{
			_gaugeStyle = x.GetAttrEnum<ExtraGaugeStyle>("style", ExtraGaugeStyle.Default);
		}
		public override object GetGauge()
		{
			object res = base.GetGauge();
			ApplyStyle(res, _gaugeStyle);
			return res;
		}

		/// <summary>
		/// Components have no default class; their element must name one with "type".
		/// </summary>
		protected override IGauge CreateGauge()
		{
			throw new System.InvalidOperationException("A Component element needs a type attribute.");
		}

		protected override void BeginSave(XmlWriter writer)
		{
			writer.WriteStartElement("Component");
		}
		protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
		{
			base.WriteAttributes(writer, gc);
			// Default and DigitalTextGauge are left out, so a gauge with either style saves with
			// no style attribute and reloads as Default.
			writer.WriteAttributeIf(_gaugeStyle != ExtraGaugeStyle.Default && _gaugeStyle != ExtraGaugeStyle.DigitalTextGauge, "style", _gaugeStyle);
		}

		private readonly ExtraGaugeStyle _gaugeStyle;
	}
}
