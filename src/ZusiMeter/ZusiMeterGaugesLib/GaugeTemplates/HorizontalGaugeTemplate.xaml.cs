/*
 * Template for horizontal linear gauges: it builds a HorizontalGauge and saves itself as a
 * HorzGauge element.
 */
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class HorizontalGaugeTemplate(XNamespace ns, XElement x, float version) : LinearGaugeTemplate(ns, x, version)
{
    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("HorzGauge");
    }

    protected override IGauge CreateGauge() => new HorizontalGauge();
}
