/*
 * Decodes Zusi remote protocol messages that are built as nested byte trees with the ProtocolBytes
 * helpers (Node, Attr, Text, Word, Byte, Single), and feeds the results into panel models. Read
 * wraps the bytes in a BinaryReader to build a root node. Ftd nests items under nodes 2 and 10 and
 * returns the decoded FtdData values. Etcs builds on Ftd to produce an ATC object for a given
 * level. Most tests then check which PropertyChanged names a model raises on first, repeated and
 * changed updates. Other tests cover partial parser input, path IDs, writing attributes and
 * reading a Buchfahrplan carried in program data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZusiFahrpultLib.ATC;
using ZusiFahrpultLib.ZusiRemote;
using static ZusiFahrpultLib.Tests.ProtocolBytes;
using Fahrplan = ZusiKlassenLib.Buchfahrplan;

namespace ZusiFahrpultLib.Tests;

public class ProtocolDecodingTests
{
    private static ZusiRemoteControlNode Read(byte[] bytes) => new ZusiRemoteControlNode(new BinaryReader(new MemoryStream(bytes)));

    private static IEnumerable<FtdIdValuePair> Ftd(params byte[][] items) => new FtdData(Read(Node(2, Node(10, items)))).Values;

    /// <summary>
    /// Node 101 carries the text "ETCS" in attribute 1 and the level word in attribute 1 of child
    /// node 5. Exactly one value must come back.
    /// </summary>
    private static AtcObject Etcs(ushort level) =>
        (AtcObject)Ftd(Node(101, Attr(1, Text("ETCS")), Node(5, Attr(1, Word(level))))).Single().Value;

    [Fact]
    public void Message_in_two_parts_is_parsed_once_complete()
    {
        byte[] msg = Node(2, Node(10, Attr(1, Single(3f))));
        using var parser = new ZusiRemoteParser();

        // Only the first 9 bytes are present, so TryParse reports 0 and EndParse(false) consumes
        // nothing. The second TryParse can only return the full length if those 9 bytes were kept.
        parser.Append(msg, 0, 9);
        parser.BeginParse();
        Assert.Equal(0, parser.TryParse());
        parser.EndParse(false);

        parser.Append(msg, 9, msg.Length - 9);
        parser.BeginParse();
        Assert.Equal(msg.Length, parser.TryParse());
        var root = parser.Parse();
        parser.EndParse(true);

        var pair = new FtdData(root).Values.Single();
        // A Single 3 in attribute 1 under 2.10 decodes as Geschwindigkeit.
        Assert.Equal((ZFtdID.Geschwindigkeit, 3f), (pair.ID, pair.GetValue<float>()));
    }

    [Fact]
    public void Path_ids_compare_by_path_and_find_nested_nodes()
    {
        Assert.True(new ZusiRemoteID(2, 10) == ZusiRemoteID.FtdData);
        Assert.True(ZusiRemoteID.FromString("2.10").Equals(ZusiRemoteID.FtdData));
        // The order of the path parts matters: 10.2 is not 2.10.
        Assert.False(new ZusiRemoteID(10, 2) == ZusiRemoteID.FtdData);

        // AtcETCS finds its running data by the path 2.10.101.5 below the root.
        var root = Read(Node(2, Node(10, Node(101, Node(4), Node(5, Attr(1, Word(4)))))));
        var etcs = new AtcETCS("ETCS", new[] { root });
        // The empty node 4 is passed over, and word 4 in node 5 reads as Level2.
        Assert.Equal(ETCSLevel.Level2, ((AtcETCSRunningData)etcs.RunningData).Level);
    }

    [Fact]
    public void Hello_reads_back_its_client_type()
    {
        Assert.Equal(ZusiRemoteClientType.Zusi, new ZusiRemoteHello(ZusiRemoteClientType.Zusi, "Zusi", "3.5").ClientType);
    }

    [Fact]
    public void String_attribute_without_value_writes_an_empty_record()
    {
        var ms = new MemoryStream();
        new ZusiRemoteControlAttributeString(3).Write(new BinaryWriter(ms));
        // With no value, only the attribute header for ID 3 is written, with an empty payload.
        Assert.Equal(Attr(3, new byte[0]), ms.ToArray());
    }

    [Fact]
    public void Fahrzeug_update_raises_only_changed_properties()
    {
        var fahrzeug = new Fahrzeug();
        var raised = new List<string>();
        fahrzeug.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
        // Node 141 with word 1 in attribute 1 and the Fahrschalter byte in attribute 3.
        IUpdateable Received(byte fahrschalter) => (IUpdateable)Ftd(Node(141, Attr(1, Word(1)), Attr(3, Byte(fahrschalter)))).Single().Value;

        fahrzeug.Update(Received(2));
        // The first update raises NullstellungsZwang before Fahrschalter. An identical update
        // raises nothing. Byte 1 changes only Fahrschalter, which now reads false, so byte 2 had
        // set it true.
        Assert.Equal(new[] { "NullstellungsZwang", "Fahrschalter" }, raised);
        raised.Clear();
        fahrzeug.Update(Received(2));
        Assert.Empty(raised);
        fahrzeug.Update(Received(1));
        Assert.Equal(new[] { "Fahrschalter" }, raised);
        Assert.False(fahrzeug.Fahrschalter);
    }

    [Fact]
    public void Panel_lamps_stay_dark_until_Zusi_reports_them()
    {
        var tueren = new Tueren();
        // Only attribute 8 is sent, as byte 1.
        tueren.Update((IUpdateable)Ftd(Node(102, Attr(8, Byte(1)))).Single().Value);

        // Only LMLinks is switched on; the other lamps keep their Off start. A fresh
        // Notbremssystem also starts with every lamp Off.
        Assert.Equal((StatusMelder.On, StatusMelder.Off, StatusMelder.Off), (tueren.LMLinks, tueren.LMRechts, tueren.LMZwangsschliessen));
        var notbremse = new Notbremssystem();
        Assert.Equal((StatusMelder.Off, StatusMelder.Off), (notbremse.LMSystemBereit, notbremse.LMNotbremsung));
    }

    [Fact]
    public void AtcETCS_update_raises_only_on_change()
    {
        var atc = new AtcObject(new AtcETCSSettings(), new AtcETCSRunningData());
        var raised = new List<string>();
        atc.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

        atc.Update(Etcs(3));
        // The first ETCS update raises Bauart and then RunningData. Level 5 changes only
        // RunningData and reads as Level3.
        Assert.Equal(new[] { "Bauart", "RunningData" }, raised);
        raised.Clear();
        atc.Update(Etcs(3));
        Assert.Empty(raised);
        atc.Update(Etcs(5));
        Assert.Equal(new[] { "RunningData" }, raised);
        Assert.Equal(ETCSLevel.Level3, ((AtcETCSRunningData)atc.RunningData).Level);
    }

    [Fact]
    public void Two_panels_taking_the_same_PZB_data_both_see_its_change()
    {
        // A PZB object uses node 3 instead of ETCS's node 5, with the 1000 Hz lamp byte in
        // attribute 5.
        IUpdateable Pzb(byte lm1000Hz) => (IUpdateable)Ftd(Node(101, Attr(1, Text("PZB90 V2.0")), Node(3, Attr(5, Byte(lm1000Hz))))).Single().Value;
        var panels = new[] { new AtcObject(), new AtcObject() };
        var raised = new List<string>();
        foreach (var p in panels)
            p.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

        var first = Pzb(0);
        foreach (var p in panels) p.Update(first);
        // Events from the first update are cleared so only the change from 0 to 1 is counted.
        raised.Clear();
        var second = Pzb(1);
        foreach (var p in panels) p.Update(second);

        // The same decoded object is applied to both panels, and each raises RunningData once.
        Assert.Equal(new[] { "RunningData", "RunningData" }, raised);
        Assert.All(panels, p => Assert.True(((AtcRunningData)p.RunningData).LM1000Hz));
    }

    [Fact]
    public void Buchfahrplan_xml_gives_its_rows()
    {
        const string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Zusi><Info DateiTyp=\"Buchfahrplan\"/>"
            + "<Buchfahrplan Gattung=\"RB\" Nummer=\"14202\" Masse=\"270000\" Bremsh=\"1.42\" Laenge=\"105.5\">"
            + "<FplZeile FplLaufweg=\"1000\"><FplName FplNameText=\"Adorf\"/><FplAbf Abf=\"2024-06-20 08:00:00\"/></FplZeile>"
            + "<FplZeile FplLaufweg=\"5000\" FplRglGgl=\"2\"><FplName FplNameText=\"Bedorf\"/>"
            + "<FplAnk Ank=\"2024-06-20 08:05:00\"/><FplAbf Abf=\"2024-06-20 08:06:00\"/></FplZeile>"
            + "<FplZeile FplLaufweg=\"7000\"><Fplkm km=\"7.0\"/></FplZeile>"
            + "</Buchfahrplan></Zusi>";
        // The file starts with a UTF-8 byte order mark, which the decoder must accept.
        byte[] file = Cat(new byte[] { 0xEF, 0xBB, 0xBF }, Encoding.UTF8.GetBytes(xml));

        // Node 12 under 2 holds the train file name in attribute 1 and the raw file bytes in
        // attribute 4.
        var values = new ProgData(Read(Node(2, Node(12, Attr(1, Text("Zuege\\RB14202.trn")), Attr(4, file))))).Values.ToList();

        Assert.Equal("Zuege\\RB14202.trn", values.Single(v => v.ID == ZProgID.Zugdatei).Value);
        var plan = Assert.IsType<Fahrplan.Buchfahrplan>(values.Single(v => v.ID == ZProgID.Buchfahrplan).Value);
        // Bremsh "1.42" comes back as 142, while Masse and Laenge stay as doubles.
        Assert.Equal((142, 270000d, 105.5d, 3), (plan.BremsH, plan.Mass, plan.Length, plan.FplZeilen.Count));
        var pass = plan.FplZeilen[0];
        // A row with only a departure has no arrival, and its departure is marked Durchfahrt.
        Assert.Equal(("Adorf", 1000d, null, Fahrplan.FplEintrag.Durchfahrt), (pass.Name.Text, pass.Laufweg, pass.Ankunft, pass.Abfahrt.FplEintrag));
        var stop = plan.FplZeilen[1];
        // FplRglGgl "2" maps to Rgl.
        Assert.Equal(("Bedorf", Fahrplan.FplRglGgl.Rgl, new System.DateTime(2024, 6, 20, 8, 5, 0)), (stop.Name.Text, stop.RglGgl, stop.Ankunft.Time.Value));
        // A row holding only a kilometre entry has no name.
        Assert.Null(plan.FplZeilen[2].Name);
    }
}
