/*
 * Template for a ControlLamp element. It reads the lamp id, caption, colour, two further ids and a
 * sound volume, and sets them on a ControlLamp or SoundedMelderSifa. On save it writes them back
 * from the live control. ZFtdID.None and NaN stand for missing attributes.
 */
using System.Xml;
using System.Xml.Linq;
using Sovoma;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates
{
	public class ControlLampTemplate : GaugeTemplateBase
	{
		public ControlLampTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
		{
			_id = x.GetAttrEnum<ZFtdID>("id", ZFtdID.None);
			_caption = x.GetAttrValue<string>("caption", "");
			// This one caption value is stored in a spaced form before it reaches the lamp's
			// Content.
			if (_caption == "Federspeicherbremse") _caption = "Federspeicher bremse";
			_color = x.GetAttrEnum<ControlLampColor>("color", ControlLampColor.White);
			_statusmelder = x.GetAttrEnum<ZFtdID>("statusmelder", ZFtdID.None);
			_steuerwagenId = x.GetAttrEnum<ZFtdID>("steuerwagenid", ZFtdID.None);
			_volume = x.GetAttrValue<float>("volume", float.NaN);
		}
		public override void ApplyTemplate(object obj)
		{
			base.ApplyTemplate(obj);
			var cl = obj as ControlLamp;
			if (cl != null)
			{
				// Id, caption and colour are always set, falling back to None, empty and White
				// when missing; the two other ids are set only when given.
				cl.FtdID = _id;
				cl.Content = _caption;
				cl.Color = _color;
				cl.SetPropertyValueIf("StatusMelderFtdID", _statusmelder, _statusmelder != ZFtdID.None);
				cl.SetPropertyValueIf("SteuerwagenID", _steuerwagenId, _steuerwagenId != ZFtdID.None);
			}
			var sifa = obj as SoundedMelderSifa;
			if (sifa != null)
			{
				// Volume is applied only to a SoundedMelderSifa.
				sifa.SetPropertyValueIf("Volume", _volume, !float.IsNaN(_volume));
			}
		}
		private static readonly string[] _propertyNames =
		{
			"caption",
			"color",
			"statusmelder",
			"steuerwagenid"
		};
		protected override void BeginSave(XmlWriter writer)
		{
			writer.WriteStartElement("ControlLamp");
		}

		protected override IGauge CreateGauge() => new ControlLamp();
		protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
		{
			var cl = gc as ControlLamp;
			// FtdID is set to None while the base writer runs and then set back, so the base
			// writer sees None. When gc is not a ControlLamp, _id is what gets set afterwards. The
			// id attribute is written below from the lamp itself.
			var ftdId = cl?.FtdID ?? _id;
			gc.SetPropertyValueIf("FtdID", ZFtdID.None, true);
			base.WriteAttributes(writer, gc);
			gc.SetPropertyValueIf("FtdID", ftdId, true);

			if (cl != null)
			{
				writer.WriteAttribute("id", cl.FtdID);
				writer.WriteAttribute("caption", cl.Content);
				writer.WriteAttribute("color", cl.Color);
				writer.WriteAttributeIf(cl.StatusMelderFtdID != ZFtdID.None, "statusmelder", cl.StatusMelderFtdID);
				writer.WriteAttributeIf(cl.SteuerwagenID != ZFtdID.None, "steuerwagenid", cl.SteuerwagenID);
			}
			var sifa = gc as SoundedMelderSifa;
			if (sifa != null)
			{
				// A volume of 0.5 is not written.
				writer.WriteAttributeDoubleIf(sifa.Volume != 0.5, "volume", sifa.Volume, 3);
			}
		}

		private readonly string _caption;
		private readonly ControlLampColor _color;
		private readonly ZFtdID _id;
		private readonly ZFtdID _statusmelder;
		private readonly ZFtdID _steuerwagenId;
		private readonly float _volume;
	}
}
