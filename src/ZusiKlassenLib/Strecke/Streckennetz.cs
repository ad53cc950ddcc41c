using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZusiKlassenLib.Strecke;

/// <summary>A piece of track from the g point to the b point of a StrElement, in UTM km.</summary>
public record Gleisstueck(double X1, double Y1, double X2, double Y2);

/// <summary>A station name (Signal@NameBetriebsstelle) and where to write it, in UTM km.</summary>
public record Betriebsstelle(string Name, double X, double Y);

/// <summary>
/// The route of a timetable (.fpn) for drawing: the tracks and station names of all its route
/// modules (.st3), placed by each module's UTM point.
/// </summary>
public class Streckennetz
{
    private const int Vorsignal = 6;

    public List<Gleisstueck> Gleise { get; } = new List<Gleisstueck>();
    public List<Betriebsstelle> Betriebsstellen { get; } = new List<Betriebsstelle>();

    /// <summary>
    /// Reads the timetable's StrModul files. Paths are resolved against Zusi's user data
    /// directory first, then the official one; a missing module is left out.
    /// </summary>
    public static Streckennetz LiesFahrplan(string fpnPfad, string datenVerzeichnis, string datenVerzeichnisOffiziell)
    {
        var netz = new Streckennetz();
        var signale = new Dictionary<string, (double MinX, double MinY, double MaxX, double MaxY)>();
        var fahrplan = XDocument.Load(fpnPfad).Root?.Element("Fahrplan")
            ?? throw new InvalidDataException("no Fahrplan element");
        foreach (var modul in fahrplan.Elements("StrModul"))
        {
            var datei = (string)modul.Element("Datei")?.Attribute("Dateiname");
            if (string.IsNullOrEmpty(datei))
            {
                continue;
            }
            var st3 = PfadAufloesen(datei, fpnPfad, datenVerzeichnis, datenVerzeichnisOffiziell);
            if (File.Exists(st3))
            {
                netz.LiesModul(st3, signale);
            }
        }
        foreach (var s in signale)
        {
            netz.Betriebsstellen.Add(new Betriebsstelle(s.Key, (s.Value.MinX + s.Value.MaxX) / 2, (s.Value.MinY + s.Value.MaxY) / 2));
        }
        return netz;
    }

    /// <summary>
    /// A path as written in a Zusi file: without a backslash it names a file beside the file
    /// that contains it, otherwise it is relative to the data directory (user data first, then
    /// the official data).
    /// </summary>
    public static string PfadAufloesen(string dateiname, string bezugsdatei, string datenVerzeichnis, string datenVerzeichnisOffiziell)
    {
        if (!dateiname.Contains('\\'))
        {
            return Path.Combine(Path.GetDirectoryName(bezugsdatei) ?? "", dateiname);
        }
        var relativ = dateiname.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar);
        var pfad = Path.Combine(datenVerzeichnis ?? "", relativ);
        return File.Exists(pfad) ? pfad : Path.Combine(datenVerzeichnisOffiziell ?? "", relativ);
    }

    private void LiesModul(string st3Pfad, Dictionary<string, (double MinX, double MinY, double MaxX, double MaxY)> signale)
    {
        var strecke = XDocument.Load(st3Pfad).Root?.Element("Strecke");
        if (strecke == null)
        {
            return;
        }
        var utm = strecke.Element("UTM");
        double utmWE = Zahl(utm, "UTM_WE");
        double utmNS = Zahl(utm, "UTM_NS");

        (double X, double Y) Punkt(XElement p) => (utmWE + Zahl(p, "X") / 1000.0, utmNS + Zahl(p, "Y") / 1000.0);

        foreach (var element in strecke.Elements("StrElement"))
        {
            var g = Punkt(element.Element("g"));
            var b = Punkt(element.Element("b"));
            Gleise.Add(new Gleisstueck(g.X, g.Y, b.X, b.Y));

            // A signal stands at the end of its direction: b in norm direction, g against it.
            var richtungen = new[] { (Info: "InfoNormRichtung", Ort: b), (Info: "InfoGegenRichtung", Ort: g) };
            foreach (var (info, ort) in richtungen)
            {
                foreach (var signal in element.Elements(info).Elements("Signal"))
                {
                    var name = (string)signal.Attribute("NameBetriebsstelle");
                    if (string.IsNullOrEmpty(name) || Zahl(signal, "SignalTyp") == Vorsignal)
                    {
                        continue;
                    }
                    signale[name] = signale.TryGetValue(name, out var r)
                        ? (Math.Min(r.MinX, ort.X), Math.Min(r.MinY, ort.Y), Math.Max(r.MaxX, ort.X), Math.Max(r.MaxY, ort.Y))
                        : (ort.X, ort.Y, ort.X, ort.Y);
                }
            }
        }
    }

    /// <summary>A numeric attribute; Zusi leaves out attributes that hold 0.</summary>
    private static double Zahl(XElement e, string name)
    {
        var a = e?.Attribute(name);
        return a == null ? 0 : double.Parse(a.Value, CultureInfo.InvariantCulture);
    }
}
