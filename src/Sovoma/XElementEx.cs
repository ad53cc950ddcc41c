using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Sovoma;

/// <summary>
/// Reads typed attribute values from an XElement; a missing or unreadable attribute gives the
/// default passed in.
/// </summary>
public static class XElementEx
{
    /// <summary>
    /// Numbers are read with invariant culture ("0.5"); Nullable targets read their underlying
    /// type, so "true" gives (bool?)true and a missing attribute the default (e.g. null).
    /// </summary>
    public static T GetAttrValue<T>(this XElement x, XName name, T defaultValue = default)
    {
        var attr = x.Attribute(name);
        if (attr == null) return defaultValue;

        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        try
        {
            if (type == typeof(string)) return (T)(object)attr.Value;
            if (type.IsEnum) return (T)Enum.Parse(type, attr.Value, true);
            return (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString(attr.Value.Trim());
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Enum names are matched ignoring case; a number is taken as the enum's value.
    /// </summary>
    public static T GetAttrEnum<T>(this XElement x, XName name, T defaultValue = default) where T : struct, Enum
    {
        var attr = x.Attribute(name);
        return attr != null && Enum.TryParse(attr.Value, true, out T value) ? value : defaultValue;
    }
}
