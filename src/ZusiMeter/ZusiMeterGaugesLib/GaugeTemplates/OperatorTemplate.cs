/*
 * Stands apart from GaugeTemplateBase and implements IGaugeTemplate directly for Operator
 * elements. It reads the position, size, class name and volume, creates the named class on demand,
 * and attaches itself through the base's attached property. It sets the volume only on a
 * RailRunner, and on save it writes the runner's current volume rather than the one read.
 */
using Sovoma;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ZusiMeter.ZusiMeterGaugesLib;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.TheRailRunner;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public class OperatorTemplate : DependencyObject, IGaugeTemplate
{
    private readonly string _displayName;
    private readonly string _typeName;
    private readonly double _volume;
    private int _column;
    private int _row;
    private readonly int _sizeX;
    private readonly int _sizeY;

    public int Column => _column;

    public string DisplayName => _displayName;

    public int Row => _row;
    public int SizeX => _sizeX;
    public int SizeY => _sizeY;

    /// <summary>
    /// As in the base template, version 1.0 or lower doubles the column and width, e.g. col 2 and
    /// sizeX 3 become 4 and 6.
    /// </summary>
    public OperatorTemplate(XNamespace ns, XElement x, float version)
    {
        var col = x.GetAttrValue("col", 0);
        var sizeX = x.GetAttrValue("sizeX", 0);
        if (version <= 1.0f)
        {
            col += col;
            sizeX += sizeX;
        }

        _column = col;
        _row = x.GetAttrValue("row", 0);
        _sizeX = sizeX;
        _sizeY = x.GetAttrValue("sizeY", 0);
        _displayName = x.GetAttrValue("displayName", string.Empty);
        _typeName = x.GetAttrValue("type", string.Empty);
        // NaN marks a missing volume, so ApplyTemplate keeps the runner's own value.
        _volume = x.GetAttrValue("volume", double.NaN);
    }

    public void ApplyTemplate(object obj)
    {
        if (obj is RailRunner runner)
        {
            runner.SetPropertyValueIf("Volume", _volume, !double.IsNaN(_volume));
        }
    }

    /// <summary>
    /// Operators have no default class: without a "type" attribute, or with one that names no
    /// class of the program, nothing is created and null is returned.
    /// </summary>
    public object GetGauge()
    {
        if (!string.IsNullOrEmpty(_typeName))
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.FullName.StartsWith("ZusiMeter,"))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.Name == _typeName)
                .FirstOrDefault();
            if (type == null)
            {
                return null;
            }
            var op = Activator.CreateInstance(type);

            // The base's attached property is used, so GetGaugeTemplate finds operator templates
            // too.
            GaugeTemplateBase.SetGaugeTemplate(op as DependencyObject, this);

            return op;
        }

        return null;
    }

    public void Save(XmlWriter writer, IGaugeControl gc, int column, int row)
    {
        // The position from the caller replaces the one read, so a moved operator is saved at its
        // new cell.
        _column = column;
        _row = row;

        BeginSave(writer);
        WriteAttributes(writer, gc);
        writer.WriteEndElement();
    }

    protected void BeginSave(XmlWriter writer)
    {
        writer.WriteStartElement("Operator");
    }

    protected void WriteAttributes(XmlWriter writer, IGaugeControl gc)
    {
        // Unlike the base template, col and row are always written, even when 0.
        writer.WriteAttribute("col", _column);
        writer.WriteAttribute("row", _row);
        writer.WriteAttribute("sizeX", _sizeX);
        writer.WriteAttribute("sizeY", _sizeY);
        writer.WriteAttributeString("type", _typeName);

        if (gc is RailRunner runner)
        {
            // The runner's live volume is written and is left out when it is exactly 0.5.
            writer.WriteAttributeDoubleIf(runner.Volume != 0.5, "volume", runner.Volume, 3);
        }
    }
}
