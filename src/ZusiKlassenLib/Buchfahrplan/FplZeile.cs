/*
 * Turns each FplZeile element of a Buchfahrplan into a row holding distance, track use, station
 * name and arrival and departure times. Buchfahrplan.Load calls Read once per row, and Read builds
 * both times through ReadZeit, which marks a departure as Durchfahrt whenever the row has no
 * FplAnk element.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace ZusiKlassenLib.Buchfahrplan;

/// <summary>
/// One row of the Buchfahrplan. A row with a departure but no arrival is a pass.
/// </summary>
public class FplZeile
{
    /// <summary>Distance from the train's start in m.</summary>
    public double Laufweg { get; private set; }
    public FplRglGgl RglGgl { get; private set; }
    public FplName Name { get; private set; }
    public FplZeit Ankunft { get; private set; }
    public FplZeit Abfahrt { get; private set; }

    internal static FplZeile Read(XElement e)
    {
        var name = e.Element("FplName");
        var ank = e.Element("FplAnk");
        var abf = e.Element("FplAbf");
        // A missing FplName, FplAnk or FplAbf element leaves Name, Ankunft or Abfahrt null, while
        // a missing FplLaufweg or FplRglGgl reads as 0.
        return new FplZeile
        {
            Laufweg = Buchfahrplan.ReadDouble(e, "FplLaufweg"),
            RglGgl = (FplRglGgl)(int)Buchfahrplan.ReadDouble(e, "FplRglGgl"),
            Name = name != null ? new FplName((string)name.Attribute("FplNameText")) : null,
            Ankunft = ank != null ? ReadZeit(ank, "Ank", false) : null,
            Abfahrt = abf != null ? ReadZeit(abf, "Abf", ank == null) : null,
        };
    }

    private static FplZeit ReadZeit(XElement e, string attribute, bool durchfahrt)
    {
        // A missing attribute or one that does not parse as a time gives a null Time rather than
        // an error.
        DateTime? time = DateTime.TryParse((string)e.Attribute(attribute), CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : null;
        var eintrag = durchfahrt ? FplEintrag.Durchfahrt : (FplEintrag)(int)Buchfahrplan.ReadDouble(e, "FplEintrag");
        return new FplZeit(time, eintrag);
    }
}

public class FplName
{
    public string Text { get; }

    public FplName(string text) => Text = text;
}

public class FplZeit
{
    public DateTime? Time { get; }
    public FplEintrag FplEintrag { get; }

    public FplZeit(DateTime? time, FplEintrag eintrag)
    {
        Time = time;
        FplEintrag = eintrag;
    }
}
