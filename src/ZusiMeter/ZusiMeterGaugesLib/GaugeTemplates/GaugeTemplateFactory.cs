/*
 * Maps the element name of a layout entry to its template class and builds that class through its
 * (XNamespace, XElement, float) constructor. Unknown element names yield null. Each key matches
 * the element name that template's BeginSave writes, so a saved layout reads back into the same
 * template class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public static class GaugeTemplateFactory
{
    private static readonly Dictionary<string, Type> _templateTypes = new Dictionary<string, Type>
    {
        { "RoundGauge", typeof(RoundGaugeTemplate) },
        { "HorzGauge", typeof(HorizontalGaugeTemplate) },
        { "VertGauge", typeof(VerticalGaugeTemplate) },
        { "DigitalGauge", typeof(DigitalGaugeTemplate) },
        { "TextGauge", typeof(TextGaugeTemplate) },
        { "ControlLamp", typeof(ControlLampTemplate) },
        { "TextControlLamp", typeof(TextControlLampTemplate) },
        { "Component", typeof(ComponentTemplate) },
        { "TextComponent", typeof(TextComponentTemplate) },
        { "Operator", typeof(OperatorTemplate) }
    };

    public static IGaugeTemplate CreateTemplate(XNamespace ns, XElement x, float version)
    {
        if (_templateTypes.ContainsKey(x.Name.LocalName))
        {
            return (IGaugeTemplate)Activator.CreateInstance(_templateTypes[x.Name.LocalName], ns, x, version);
        }

        return null;
    }
}
