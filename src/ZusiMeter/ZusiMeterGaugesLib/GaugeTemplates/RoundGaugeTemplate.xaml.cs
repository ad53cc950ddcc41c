/*
 * Describes a round dial gauge. It reads the dial's look from its layout element, builds a plain
 * Gauge, and applies these settings on top of the shared ones. On save it writes them back through
 * the base's generic property writer, which drops values equal to the property's default, and then
 * adds the theme.
 */
using Sovoma;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class RoundGaugeTemplate : AnalogTemplateBase
{
    /// <summary>
    /// Names the base's reflection writer reads from the device; a name with no matching public
    /// property on the device is skipped.
    /// </summary>
    private static readonly string[] _propertyNames = new[]
    {
        "GaugeNameFontSize", "ClassicStyle", "NeedleFace", "HasDigitalDisplay",
        "HasPassepartout", "NumDecimals", "SuppressFirstTickLabel",
        "DialEndAngle", "DialStartAngle", "DialStrokeThickness"
    };

    /// <summary>
    /// Bools are nullable and doubles default to NaN, so an absent attribute can be told apart from
    /// an explicit value.
    /// </summary>
    private readonly bool? _classicStyle;

    private readonly double _dialEndAngle;
    private readonly double _dialStartAngle;
    private readonly double _dialStrokeThickness;
    private readonly double _gaugeNameFontSize;

    private readonly bool? _hasDigitalDisplay;
    private readonly bool? _hasPassepartout;
    private readonly NeedleFaceType _needleFace;
    private readonly uint _numDecimals;

    private readonly bool? _suppressFirstTickLabel;

    public RoundGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        _classicStyle = x.GetAttrValue<bool?>("ClassicStyle", null);
        _gaugeNameFontSize = x.GetAttrValue("GaugeNameFontSize", double.NaN);
        _hasDigitalDisplay = x.GetAttrValue<bool?>("HasDigitalDisplay", null);
        _hasPassepartout = x.GetAttrValue<bool?>("HasPassepartout", null);
        // Simple and 0 double as not given, so a layout value of Simple or 0 is never applied over
        // the control's current value.
        _needleFace = x.GetAttrEnum("NeedleFace", NeedleFaceType.Simple);
        _numDecimals = x.GetAttrValue("NumDecimals", 0u);
        _suppressFirstTickLabel = x.GetAttrValue<bool?>("SuppressFirstTickLabel", null);
        _dialEndAngle = x.GetAttrValue("DialEndAngle", double.NaN);
        _dialStartAngle = x.GetAttrValue("DialStartAngle", double.NaN);
        _dialStrokeThickness = x.GetAttrValue("DialStrokeThickness", double.NaN);
    }

    /// <summary>
    /// The classic style is set first, because switching it changes the needle face and other
    /// settings that the layout may give explicitly.
    /// </summary>
    public override void ApplyTemplate(object obj)
    {
        obj.SetPropertyValueIf("ClassicStyle", _classicStyle.GetValueOrDefault(), _classicStyle.HasValue);
        base.ApplyTemplate(obj);
        obj.SetPropertyValueIf("GaugeNameFontSize", _gaugeNameFontSize, !double.IsNaN(_gaugeNameFontSize));
        obj.SetPropertyValueIf("HasDigitalDisplay", _hasDigitalDisplay.GetValueOrDefault(), _hasDigitalDisplay.HasValue);
        obj.SetPropertyValueIf("HasPassepartout", _hasPassepartout.GetValueOrDefault(), _hasPassepartout.HasValue);
        obj.SetPropertyValueIf("NeedleFace", _needleFace, _needleFace != NeedleFaceType.Simple);
        obj.SetPropertyValueIf("NumDecimals", _numDecimals, _numDecimals != 0);
        obj.SetPropertyValueIf("SuppressFirstTickLabel", _suppressFirstTickLabel.GetValueOrDefault(), _suppressFirstTickLabel.HasValue);
        obj.SetPropertyValueIf("DialStartAngle", _dialStartAngle, !double.IsNaN(_dialStartAngle));
        obj.SetPropertyValueIf("DialEndAngle", _dialEndAngle, !double.IsNaN(_dialEndAngle));
        obj.SetPropertyValueIf("DialStrokeThickness", _dialStrokeThickness, !double.IsNaN(_dialStrokeThickness));
    }

    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("RoundGauge");
    }

    protected override IGauge CreateGauge() => new Gauge();

    protected override void WriteAttributes(XmlWriter writer, IGauge g)
    {
        base.WriteAttributes(writer, g);

        // Runs after the shared device attributes, still inside the open RoundGauge element.
        WriteAttributes(writer, g, _propertyNames);
        // The colours are left out where they equal the theme's, so the theme itself is kept.
        var theme = GaugeThemeManager.GetTheme((DependencyObject)g);
        // Unlike the linear gauges, the Default theme is written as well; only Unset is left out.
        writer.WriteAttributeIf(theme != GaugeTheme.Unset, "Theme", theme);
    }
}
