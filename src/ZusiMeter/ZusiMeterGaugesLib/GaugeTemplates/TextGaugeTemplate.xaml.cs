/*
 * Digital gauge template that adds a text style and extra data IDs. AltID children are read into a
 * list, handed to the Gauge after the base settings, and written back as AltID children after the
 * base's children. The "style" attribute defaults to DigitalTextGauge, is applied once the gauge
 * is built, and is written only when it differs from that default.
 */
using Sovoma;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class TextGaugeTemplate : DigitalGaugeTemplate
{
    private readonly List<ZFtdID> _altIds = new List<ZFtdID>();
    private readonly ExtraGaugeStyle _gaugeStyle;

    public TextGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        foreach (var el in x.Elements("AltID"))
        {
            // Enum.Parse throws on a name that is not a ZFtdID member, so one bad AltID stops
            // reading the whole template.
            _altIds.Add((ZFtdID)System.Enum.Parse(typeof(ZFtdID), el.Value));
        }

        _gaugeStyle = x.GetAttrEnum("style", ExtraGaugeStyle.DigitalTextGauge);
    }

    public override void ApplyTemplate(object obj)
    {
        base.ApplyTemplate(obj);

        if (obj is Gauge gauge)
        {
            // Runs after the base has set the main FtdID, so the extra IDs are added on top of it.
            gauge.SetAdditionalIDs(_altIds);
        }
    }

    public override object GetGauge()
    {
        var obj = base.GetGauge();

        ApplyStyle(obj, _gaugeStyle);

        return obj;
    }

    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("TextGauge");
    }

    protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
    {
        base.WriteAttributes(writer, gc);

        writer.WriteAttributeIf(_gaugeStyle != ExtraGaugeStyle.DigitalTextGauge, "style", _gaugeStyle);
    }

    protected override void WriteChildren(XmlWriter writer)
    {
        base.WriteChildren(writer);

        foreach (ZFtdID altId in _altIds)
        {
            writer.WriteElementString("AltID", altId.ToString());
        }
    }
}
