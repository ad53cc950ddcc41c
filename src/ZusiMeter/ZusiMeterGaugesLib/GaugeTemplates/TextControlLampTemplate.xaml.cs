/*
 * Control lamp template with a text style: the "style" attribute defaults to ControlLampText, the
 * style is applied after the lamp is built, and the element is saved as TextControlLamp.
 */
using Sovoma;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class TextControlLampTemplate : ControlLampTemplate
{
    private readonly ExtraGaugeStyle _gaugeStyle;

    public TextControlLampTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        _gaugeStyle = x.GetAttrEnum("style", ExtraGaugeStyle.ControlLampText);
        // Layouts of version 1.1 get a width of 1, whatever sizeX says.
        if (version == 1.1f)
        {
            _sizeX = 1;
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
        writer.WriteStartElement("TextControlLamp");
    }

    protected override void WriteAttributes(XmlWriter writer, IGaugeControl gc)
    {
        base.WriteAttributes(writer, gc);
        // Written only when it differs from the reading default, so a reload gives the same style.
        writer.WriteAttributeIf(_gaugeStyle != ExtraGaugeStyle.ControlLampText, "style", _gaugeStyle);
    }
}
