/*
 * Template for a DigitalGauge element. It reads decimals, dial scale and volume, and applies them
 * to a Gauge or a DigitalNextStopGauge. On save it writes them from the control's device. 0 and
 * NaN stand for missing values.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Sovoma;
using ZusiMeter.ZusiMeterGaugesLib.DigitalGauges;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates
{
	public class DigitalGaugeTemplate : GaugeTemplateBase
	{
		public DigitalGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
		{
			_numDecimals = x.GetAttrValue<uint>("NumDecimals");
			_dialScale = x.GetAttrValue<double>("DialScale", double.NaN);
			_volume = x.GetAttrValue<double>("volume", double.NaN);
		}
		public override void ApplyTemplate(object obj)
		{
			base.ApplyTemplate(obj);
			var nextStopGauge = obj as DigitalNextStopGauge;
			if (nextStopGauge != null)
			{
				nextStopGauge.SetPropertyValueIf("Volume", _volume, !double.IsNaN(_volume));
			}
			var gauge = obj as Gauge;
			if (gauge != null)
			{
				gauge.SetPropertyValueIf("DialScale", _dialScale, !double.IsNaN(_dialScale));
				// 0 is the missing marker, so a layout giving NumDecimals 0 leaves the gauge's own
				// setting.
				gauge.SetPropertyValueIf("NumDecimals", _numDecimals, _numDecimals != 0);
			}
		}
		protected override void BeginSave(XmlWriter writer)
		{
			writer.WriteStartElement("DigitalGauge");
		}

		protected override IGauge CreateGauge() => new DigitalGauge();
		protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
		{
			base.WriteAttributes(writer, gc);
			// Without a device, only the base attributes are written.
			if (gc.Device != null)
			{
				var names = new List<string>(new[]{
				"NumDecimals",
				"DialScale"
			});
				var nextStopGauge = gc.Device as DigitalNextStopGauge;
				if (nextStopGauge != null)
				{
					names.Add("volume");
					// Volume is written only when it is not 0.5.
					writer.WriteAttributeDoubleIf(nextStopGauge.Volume != 0.5, "volume", nextStopGauge.Volume, 3);
				}
				// These names are read from the device, not from the control.
				WriteAttributes(writer, gc.Device, names.ToArray());
			}
		}

		private readonly uint _numDecimals;
		private readonly double _dialScale;
		private readonly double _volume;
	}
}
