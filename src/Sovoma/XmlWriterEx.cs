using System;
using System.Globalization;
using System.Xml;

namespace Sovoma;

/// <summary>
/// Writes attribute values of any type in invariant culture, optionally only under a condition.
/// </summary>
public static class XmlWriterEx
{
    /// <summary>
    /// null is written as an empty attribute; enums by name, numbers as "0.5".
    /// </summary>
    public static void WriteAttribute(this XmlWriter writer, string name, object value)
    {
        writer.WriteAttributeString(name, Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
    }

    public static void WriteAttributeIf(this XmlWriter writer, bool condition, string name, object value)
    {
        if (condition) writer.WriteAttribute(name, value);
    }

    public static void WriteAttributeStringIfNotEmpty(this XmlWriter writer, string name, string value)
    {
        if (!string.IsNullOrEmpty(value)) writer.WriteAttributeString(name, value);
    }

    /// <summary>
    /// Rounds to the given number of decimals, e.g. 0.12345 with 3 gives "0.123".
    /// </summary>
    public static void WriteAttributeDoubleIf(this XmlWriter writer, bool condition, string name, double value, int decimals)
    {
        if (condition) writer.WriteAttributeString(name, Math.Round(value, decimals).ToString(CultureInfo.InvariantCulture));
    }
}
