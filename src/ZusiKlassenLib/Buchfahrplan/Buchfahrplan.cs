using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZusiKlassenLib.Buchfahrplan;

/// <summary>
/// A train's Buchfahrplan as Zusi writes it (<c>Zusi/Buchfahrplan</c> with its <c>FplZeile</c> rows).
/// </summary>
public class Buchfahrplan
{
    public string Gattung { get; private set; }
    public string Nummer { get; private set; }
    /// <summary>Bremshundertstel in percent (the file's fraction 1.42 gives 142).</summary>
    public int BremsH { get; private set; }
    /// <summary>Train mass in kg.</summary>
    public double Mass { get; private set; }
    /// <summary>Train length in m.</summary>
    public double Length { get; private set; }
    /// <summary>Rows in route order.</summary>
    public List<FplZeile> FplZeilen { get; } = new List<FplZeile>();

    /// <summary>
    /// Reads the Buchfahrplan XML from a stream (a byte order mark is allowed).
    /// </summary>
    public static Buchfahrplan Load(Stream stream)
    {
        var fpl = XDocument.Load(stream).Root?.Element("Buchfahrplan")
            ?? throw new InvalidDataException("no Buchfahrplan element");

        var ret = new Buchfahrplan
        {
            Gattung = (string)fpl.Attribute("Gattung"),
            Nummer = (string)fpl.Attribute("Nummer"),
            BremsH = (int)Math.Round(ReadDouble(fpl, "Bremsh") * 100),
            Mass = ReadDouble(fpl, "Masse"),
            Length = ReadDouble(fpl, "Laenge"),
        };
        ret.FplZeilen.AddRange(fpl.Elements("FplZeile").Select(FplZeile.Read));
        return ret;
    }

    internal static double ReadDouble(XElement e, string name)
    {
        var a = e?.Attribute(name);
        return a != null && double.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0.0;
    }
}
