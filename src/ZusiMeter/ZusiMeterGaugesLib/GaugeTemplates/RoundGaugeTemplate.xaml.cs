using Sovoma;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class RoundGaugeTemplate : AnalogTemplateBase
{
    /// <summary>
    /// Saved only when different from their defaults, using the base WriteAttributes filter.
    /// </summary>
    private static readonly string[] _propertyNames = new[]
    {
        "GaugeNameFontSize", "ClassicStyle", "NeedleFace", "HasDigitalDisplay",
        "HasPassepartout", "NumDecimals", "SuppressFirstTickLabel",
        "DialEndAngle", "DialStartAngle", "DialStrokeThickness"
    };

    private readonly bool? _classicStyle;

    private readonly double _dialEndAngle;
    private readonly double _dialStartAngle;
    private readonly double _dialStrokeThickness;
    private readonly double _gaugeNameFontSize;

    private readonly bool? _hasDigitalDisplay;
    private readonly bool? _hasPassepartout;
    private readonly NeedleFaceType _needleFace;
    private readonly uint _numDecimals;

    private readonly bool? _suppresFirstTickLabel;

    public RoundGaugeTemplate(XNamespace ns, XElement x, float version) : base(ns, x, version)
    {
        _classicStyle = x.GetAttrValue<bool?>("ClassicStyle", null);
        _gaugeNameFontSize = x.GetAttrValue("GaugeNameFontSize", double.NaN);
        _hasDigitalDisplay = x.GetAttrValue<bool?>("HasDigitalDisplay", null);
        _hasPassepartout = x.GetAttrValue<bool?>("HasPassepartout", null);
        _needleFace = x.GetAttrEnum("NeedleFace", NeedleFaceType.Simple);
        // This one attribute is read in namespace ns, while the others are unqualified, so
        // NumDecimals without that namespace is ignored.
        _numDecimals = x.GetAttrValue(ns + "NumDecimals", 0u);
        _suppresFirstTickLabel = x.GetAttrValue<bool?>("SuppressFirstTickLabel", null);
        _dialEndAngle = x.GetAttrValue("DialEndAngle", double.NaN);
        _dialStartAngle = x.GetAttrValue("DialStartAngle", double.NaN);
        _dialStrokeThickness = x.GetAttrValue("DialStrokeThickness", double.NaN);
    }

    protected override void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("RoundGauge");
    }

    protected override IGauge CreateGauge() => new Gauge();

    protected override void WriteAttributes(XmlWriter writer, IGauge g)
    {
        base.WriteAttributes(writer, g);

        WriteAttributes(writer, g, _propertyNames);
    }
}
