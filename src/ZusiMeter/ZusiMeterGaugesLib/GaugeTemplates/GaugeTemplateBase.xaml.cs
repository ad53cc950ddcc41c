/*
 * Turns one gauge element of a layout XML into a reusable description and back again. The
 * constructor reads the shared attributes once. GetGauge builds the control, either from a class
 * named in the "type" attribute or through the subclass's CreateGauge, and tags it with this
 * template through an attached property; ApplyTemplate then copies the stored values onto the
 * control. Save reverses the path: the subclass opens the element, attributes are written from the
 * live control and its device, and the children follow. Subclasses add their own attributes by
 * overriding these steps and calling the base first.
 */
using log4net;
using Sovoma;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;

namespace ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;

public abstract class GaugeTemplateBase : DependencyObject, IGaugeTemplate
{
    // ExtraGaugeStyle <-> FrameworkElement Style
    private static readonly Dictionary<ExtraGaugeStyle, Style> _resStyles = new Dictionary<ExtraGaugeStyle, Style>();

    private static readonly ILog _log = LogManager.GetLogger(typeof(GaugeTemplateBase));

    // these property names require special handling while writing the attributes
    private static readonly string[] _controlAttributeNames = new[] { "IsSteuerwagen", "SelectedVariant", "Indicator" };
    /// <summary>
    /// Unlike the names above, these are read from the control's Device property, so a compound
    /// control stores the settings of the gauge inside it.
    /// </summary>
    private static readonly string[] _deviceAttributeNames = new[] { "FtdID", "Unit", "ValueMultiplier" };

    /// <summary>
    /// GetGauge attaches it to every object it creates, so code holding only the control can reach
    /// its template through GetGaugeTemplate.
    /// </summary>
    public static readonly DependencyProperty GaugeTemplateProperty =
        DependencyProperty.RegisterAttached("GaugeTemplate", typeof(IGaugeTemplate), typeof(GaugeTemplateBase),
            new PropertyMetadata(null));

    private int _column;
    /// <summary>
    /// Null when the layout has no IsSteuerwagen attribute, so ApplyTemplate leaves the control's
    /// own value untouched.
    /// </summary>
    private readonly bool? _isSteuerwagen;

    private readonly string _displayGroup;
    private readonly string _displayName;

    // the name for the (linear) gauge
    private readonly string _gaugeName;
    private readonly MeasuringUnit _unit;
    private readonly uint _selectedVariant;
    private int _row;
    /// <summary>
    /// Protected so a subclass can replace the width after reading, as TextControlLampTemplate does
    /// for version 1.1 layouts.
    /// </summary>
    protected int _sizeX;
    private readonly int _sizeY;
    private readonly string _typeName;

    private readonly double _valueMultiplier;
    protected ZFtdID _ftdId;

    /// <summary>
    /// Zero means not given; ApplyTemplate then leaves an IDialRange control's maximum alone.
    /// </summary>
    protected uint _selectedMaximum;

    protected string TypeName => _typeName;

    public int Column => _column;
    public string DisplayGroup => _displayGroup;

    /// <summary>
    /// Falls back to the Name attribute when displayName is missing or empty.
    /// </summary>
    public string DisplayName => string.IsNullOrEmpty(_displayName) ? _gaugeName : _displayName;

    public int Row => _row;
    public int SizeX => _sizeX;
    public int SizeY => _sizeY;

    public GaugeTemplateBase(XNamespace ns, XElement x, float version)
    {
        _displayGroup = x.GetAttrValue("displayGroup", string.Empty);
        _displayName = x.GetAttrValue("displayName", string.Empty);

        // In layouts of version 1.0 or lower, the column and width are doubled, e.g. col 3 and
        // sizeX 2 become 6 and 4; the row and height are kept.
        var col = x.GetAttrValue("col", 0);
        if (version <= 1.0f) col += col;
        _column = col;
        _row = x.GetAttrValue("row", 0);
        var sizeX = x.GetAttrValue("sizeX", 0);
        _sizeX = version <= 1.0f ? sizeX + sizeX : sizeX;
        _sizeY = x.GetAttrValue("sizeY", 0);
        _typeName = x.GetAttrValue("type", string.Empty);

        _ftdId = x.GetAttrEnum("FtdID", ZFtdID.None);
        _gaugeName = x.GetAttrValue("Name", string.Empty);
        _unit = x.GetAttrEnum("Unit", MeasuringUnit.None);
        _valueMultiplier = x.GetAttrValue("ValueMultiplier", double.NaN);
        _isSteuerwagen = x.GetAttrValue<bool?>("IsSteuerwagen", null);
        _selectedVariant = x.GetAttrValue("SelectedVariant", 0u);
        _selectedMaximum = x.GetAttrValue("SelectedMaximum", 0u);
    }

    /// <summary>
    /// Hands the shared attributes to the control or its device; each one is set only where the
    /// object has that property and the layout gave a value (None, NaN and null mean not given).
    /// </summary>
    public virtual void ApplyTemplate(object obj)
    {
        obj.SetPropertyValueIf("FtdID", _ftdId, _ftdId != ZFtdID.None);
        obj.SetPropertyValueIf("GaugeName", _gaugeName, !string.IsNullOrEmpty(_gaugeName));
        obj.SetPropertyValueIf("Unit", _unit, _unit != MeasuringUnit.None);
        obj.SetPropertyValueIf("ValueMultiplier", _valueMultiplier, !double.IsNaN(_valueMultiplier));
        obj.SetPropertyValueIf("IsSteuerwagen", _isSteuerwagen.GetValueOrDefault(), _isSteuerwagen.HasValue);
        // Set even when the attribute is absent, so a missing SelectedVariant puts the control on
        // variant 0.
        obj.SetPropertyValueIf("SelectedVariant", _selectedVariant, true);
        if (obj is IDialRange dialRange && _selectedMaximum != 0)
        {
            dialRange.SelectedMaximum = _selectedMaximum;
        }
    }

    public static IGaugeTemplate GetGaugeTemplate(DependencyObject d)
    {
        return (IGaugeTemplate)d.GetValue(GaugeTemplateProperty);
    }

    public static void SetGaugeTemplate(DependencyObject d, IGaugeTemplate value)
    {
        d.SetValue(GaugeTemplateProperty, value);
    }

    public virtual object GetGauge()
    {
        object g;

        // A non-empty type overrides the subclass's default class: the first type with that simple
        // name in a loaded assembly whose full name starts with "ZusiMeter," is created through
        // its parameterless constructor.
        if (!string.IsNullOrEmpty(_typeName))
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.FullName.StartsWith("ZusiMeter,"))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.Name == _typeName)
                .FirstOrDefault();
            g = Activator.CreateInstance(type);
        }
        else
        {
            g = CreateGauge();
        }

        SetGaugeTemplate(g as DependencyObject, this);

        return g;
    }

    public void Save(XmlWriter writer, IGaugeControl gc, int column, int row)
    {
        // The position comes from the caller, so a gauge moved in the editor is saved at its new
        // cell, and Column and Row report it afterwards.
        _column = column;
        _row = row;

        // XmlWriter accepts attributes only before any child content, so the order start element,
        // attributes, children, end element must be kept; an attribute written after WriteChildren
        // would throw.
        BeginSave(writer);
        WriteAttributes(writer, gc);
        WriteChildren(writer);
        writer.WriteEndElement();
    }

    protected static void ApplyStyle(object obj, ExtraGaugeStyle styleType)
    {
        if (styleType != ExtraGaugeStyle.Default)
        {
            Style style;
            try
            {
                if (!_resStyles.ContainsKey(styleType))
                {
                    // Styles must expose a public static property named after the enum value plus
                    // StyleKey, e.g. ControlLampText gives ControlLampTextStyleKey; that
                    // property's value is the resource key.
                    var stylePropName = $"{styleType}StyleKey";
                    var styleProp = typeof(Styles).GetProperty(stylePropName, BindingFlags.Public | BindingFlags.Static);
                    if (styleProp == null)
                    {
                        throw new Exception($"Styles has no property for style type {styleType}.");
                    }

                    style = Application.Current.FindResource(styleProp.GetValue(null)) as Style;
                    _resStyles[styleType] = style;
                }
                else
                {
                    style = _resStyles[styleType];
                }
            }
            catch (Exception ex)
            {
                // A missing key property or resource is logged and the object keeps its current
                // style; nothing is cached, so the next call tries again.
                _log.Fatal(ex.Message);
                return;
            }

            // Set by reflection, so any object with a Style property works and objects without one
            // are left as they are.
            var styleProperty = obj.GetType().GetProperty("Style");
            styleProperty?.SetValue(obj, style);
        }
    }

    protected abstract IGauge CreateGauge();

    protected virtual void WriteAttributes(XmlWriter writer, IGaugeControl gc)
    {
        // A column or row of 0 is left out and reads back as the default 0, while both sizes are
        // always written.
        writer.WriteAttributeIf(_column > 0, "col", _column);
        writer.WriteAttributeIf(_row > 0, "row", _row);
        writer.WriteAttribute("sizeX", _sizeX);
        writer.WriteAttribute("sizeY", _sizeY);
        writer.WriteAttributeStringIfNotEmpty("type", _typeName);
        // A gauge's name may have been changed in the editor since it was read; the editor shows
        // a compound control's device.
        writer.WriteAttributeStringIfNotEmpty("Name", gc.Device is Gauge gauge ? gauge.GaugeName : _gaugeName);

        // Control-level attributes come from gc itself; the device's are read only when gc has a
        // Device property holding an IGauge.
        WriteAttributes(writer, gc, _controlAttributeNames);

        var deviceProperty = gc.GetType().GetProperty("Device");
        if (deviceProperty != null)
        {
            var device = deviceProperty.GetValue(gc) as IGauge;
            if (device != null)
            {
                WriteAttributes(writer, device);
            }
        }
    }

    protected virtual void WriteAttributes(XmlWriter writer, IGauge g) => WriteAttributes(writer, g, _deviceAttributeNames);

    protected static void WriteAttributes(XmlWriter writer, object obj, string[] propertyNames)
    {
        var type = obj.GetType();

        // PropertyFilterOptions.All also lists properties that still have their unset default, so
        // each name in the list can be found.
        var properties = TypeDescriptor.GetProperties(obj, new Attribute[]
        {
            new PropertyFilterAttribute(PropertyFilterOptions.All)
        });

        foreach (PropertyDescriptor property in properties)
        {
            if (propertyNames.Contains(property.Name))
            {
                // A dependency property takes its default from its metadata, a plain property from
                // its DefaultValueAttribute; only properties with a public CLR property of the
                // same name are written.
                var dpDescriptor = DependencyPropertyDescriptor.FromProperty(property);
                PropertyInfo nativePropInfo;
                object defaultValue = null;
                string attributeName;
                if (dpDescriptor != null)
                {
                    attributeName = dpDescriptor.Name;
                    var dependencyProperty = dpDescriptor.DependencyProperty;
                    var metadata = dependencyProperty.DefaultMetadata;
                    nativePropInfo = type.GetProperty(dependencyProperty.Name);
                    if (nativePropInfo != null)
                    {
                        defaultValue = metadata.DefaultValue;
                    }
                }
                else
                {
                    attributeName = property.Name;
                    nativePropInfo = type.GetProperty(property.Name);
                    if (nativePropInfo != null)
                    {
                        defaultValue = nativePropInfo.GetCustomAttribute<DefaultValueAttribute>()?.Value;
                    }
                }

                if (nativePropInfo != null)
                {
                    var value = nativePropInfo.GetValue(obj);
                    // Left out only when a default is known and equals the value, e.g. a bool
                    // dependency property with default false and value false; without a known
                    // default the value is always written.
                    var skip = defaultValue?.Equals(value);
                    writer.WriteAttributeIf(!(skip ?? false), attributeName, value);
                }
            }
        }
    }

    protected virtual void WriteChildren(XmlWriter writer)
    {
    }

    protected abstract void BeginSave(XmlWriter writer);
}
