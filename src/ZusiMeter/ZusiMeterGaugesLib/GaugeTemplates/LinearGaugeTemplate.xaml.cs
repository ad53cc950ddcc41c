using Sovoma;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

/// <summary>
/// Adds alternative data IDs read from AltID child elements, and saves the theme when the colours
/// still match it.
/// </summary>
public abstract class LinearGaugeTemplate : AnalogTemplateBase
{
    private readonly List<ZFtdID> _altIds = new List<ZFtdID>();

    public LinearGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        foreach (var el in x.Elements("AltID"))
        {
            // Enum.Parse throws for unknown names, so one bad AltID makes the whole template fail
            // to load.
            _altIds.Add((ZFtdID)System.Enum.Parse(typeof(ZFtdID), el.Value));
        }
    }

    public override void ApplyTemplate(object obj)
    {
        base.ApplyTemplate(obj);

        if (obj is Gauge gauge)
        {
            gauge.SetAdditionalIDs(_altIds);
        }
    }

    protected override void WriteChildren(XmlWriter writer)
    {
        base.WriteChildren(writer);

        foreach (ZFtdID altId in _altIds)
        {
            writer.WriteElementString("AltID", altId.ToString());
        }
    }

    protected override void WriteAttributes(XmlWriter writer, IGauge g)
    {
        base.WriteAttributes(writer, g);

        var theme = GaugeThemeManager.GetTheme(g as DependencyObject);
        // The theme is applied before the colours on reload, and a colour is written only where
        // it differs from the theme's, so the theme is kept even when the user changed a colour.
        if (theme != GaugeTheme.Default && theme != GaugeTheme.Unset)
        {
            writer.WriteAttribute("Theme", theme);
        }
    }
}
