/*
 * Reads a timetable's route modules into a Streckennetz with track pieces in UTM kilometres,
 * resolves module paths, and converts UTM coordinates to latitude and longitude. Each file test
 * builds a random temp folder with user and official data directories and deletes it in finally.
 */
using System.IO;
using System.Linq;
using Xunit;
using ZusiKlassenLib.Strecke;
using ZusiMeter.Miscellaneous;

namespace ZusiFahrpultLib.Tests;

public class StreckennetzTests
{
    [Fact]
    public void ReadsTheTimetablesModulesIntoUtmKilometres()
    {
        var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var user = Path.Combine(root, "user");
        var official = Path.Combine(root, "official");
        Directory.CreateDirectory(Path.Combine(user, "Timetables"));
        Directory.CreateDirectory(Path.Combine(official, "Routes", "Test"));
        try
        {
            var fpn = Path.Combine(user, "Timetables", "Test.fpn");
            // The first module path has a leading backslash and lies in the official data. The
            // second module file is never written, and the net is still built from the first
            // alone.
            File.WriteAllText(fpn, """
                <?xml version="1.0" encoding="UTF-8"?>
                <Zusi><Info DateiTyp="Fahrplan" Version="A.1" MinVersion="A.1"/>
                <Fahrplan><StrModul><Datei Dateiname="\Routes\Test\Modul.st3"/><p/><phi/></StrModul>
                <StrModul><Datei Dateiname="Routes\Test\Fehlt.st3"/></StrModul></Fahrplan></Zusi>
                """);
            // Element 1 has an empty start point, so it sits at the UTM origin 526/5772 km. Its
            // end at X 100, Y -50 metres gives 526.1/5771.95.
            File.WriteAllText(Path.Combine(official, "Routes", "Test", "Modul.st3"), """
                <?xml version="1.0" encoding="UTF-8"?>
                <Zusi><Info DateiTyp="Strecke" Version="A.1" MinVersion="A.1"/>
                <Strecke><UTM UTM_WE="526" UTM_NS="5772" UTM_Zone="32" UTM_Zone2="U"/>
                <StrElement Nr="1"><g/><b X="100" Y="-50"/>
                  <InfoNormRichtung><Signal NameBetriebsstelle="Hameln" SignalTyp="7"/></InfoNormRichtung>
                  <InfoGegenRichtung><Signal NameBetriebsstelle="Hameln" SignalTyp="9"/><Signal NameBetriebsstelle="Vorher" SignalTyp="6"/></InfoGegenRichtung></StrElement>
                <StrElement Nr="2"><g X="100" Y="-50"/><b X="300" Y="-50"/></StrElement></Strecke></Zusi>
                """);

            var netz = Streckennetz.LiesFahrplan(fpn, user, official);

            Assert.Equal(new[] { new Gleisstueck(526, 5772, 526.1, 5771.95), new Gleisstueck(526.1, 5771.95, 526.3, 5771.95) }, netz.Gleise);
            // Hameln is reported only once, although it appears in both directions; Vorher is left
            // out. Its position is the midpoint of element 1: (526 + 526.1) / 2 = 526.05 and (5772
            // + 5771.95) / 2 = 5771.975.
            var hameln = Assert.Single(netz.Betriebsstellen);
            Assert.Equal("Hameln", hameln.Name);
            Assert.Equal(526.05, hameln.X, 9);
            Assert.Equal(5771.975, hameln.Y, 9);
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void PathsAreResolvedBesideTheFileOrInTheUserDataBeforeTheOfficialData()
    {
        var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var user = Path.Combine(root, "user");
        var official = Path.Combine(root, "official");
        Directory.CreateDirectory(Path.Combine(user, "Routes"));
        // An empty A.st3 exists only under the user data's Routes folder.
        File.WriteAllText(Path.Combine(user, "Routes", "A.st3"), "");
        try
        {
            var fpn = Path.Combine(root, "Timetables", "Test.fpn");

            // A bare name resolves beside the timetable, although neither that folder nor the file
            // exists.
            Assert.Equal(Path.Combine(root, "Timetables", "A.st3"), Streckennetz.PfadAufloesen("A.st3", fpn, user, official));
            Assert.Equal(Path.Combine(user, "Routes", "A.st3"), Streckennetz.PfadAufloesen("Routes\\A.st3", fpn, user, official));
            // B.st3 exists nowhere, so the official data path is returned.
            Assert.Equal(Path.Combine(official, "Routes", "B.st3"), Streckennetz.PfadAufloesen("Routes\\B.st3", fpn, user, official));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void UtmInZone32GivesLatitudeAndLongitudeInGermany()
    {
        // The result is checked to six decimals against 52.1 N and 9.36 E.
        UTM.UtmToLatLon(524659.0497, 5772221.7218, 32, 1, out var lat, out var lon);

        Assert.Equal(52.1, lat, 6);
        Assert.Equal(9.36, lon, 6);
    }
}
