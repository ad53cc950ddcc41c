/*
 * Builds the control the way ComponentTemplate does, then applies the extra style named by the
 * "style" attribute, and saves itself as a TextComponent element.
 */
using Sovoma;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class TextComponentTemplate : ComponentTemplate
{
    private readonly ExtraGaugeStyle _gaugeStyle;

    public TextComponentTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        _gaugeStyle = x.GetAttrEnum("style", ExtraGaugeStyle.Default);
    }

    public override object GetGauge()
    {
        var obj = base.GetGauge();

        // With the Default style ApplyStyle leaves the control unchanged.
        ApplyStyle(obj, _gaugeStyle);

        return obj;
    }

    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("TextComponent");
    }

    protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
    {
        base.WriteAttributes(writer, gc);
    }
}
