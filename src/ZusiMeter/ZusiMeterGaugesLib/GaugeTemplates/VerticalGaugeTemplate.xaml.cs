/*
 * Template for vertical linear gauges: it builds a VerticalGauge and saves itself as a VertGauge
 * element.
 */
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class VerticalGaugeTemplate : LinearGaugeTemplate
{
    public VerticalGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
    }

    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("VertGauge");
    }

    protected override IGauge CreateGauge() => new VerticalGauge();
}
