/*
 * These tests run a FahrpultClient against the in-process SimServer on a loopback port that the OS
 * picks. Each test scripts what the server sends, then checks either the client's events or the
 * trees the server received. The constructor feeds ClientConnected into a blocking queue. Connect
 * starts the server, opens the client and waits on that queue. Since SimServer plays a script only
 * after the client's needed-data request, no scripted message can arrive before the client is
 * ready. Every wait is bounded by Timeout, so a missing event fails an assertion instead of
 * hanging the run.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZusiFahrpultLib.ATC;
using ZusiFahrpultLib.Miscellaneous;
using ZusiFahrpultLib.ZusiRemote;
using ZusiSim;

namespace ZusiFahrpultLib.Tests;

/// <summary>
/// FahrpultClient against the stand-in ZusiSim, started in-process on a free loopback port.
/// </summary>
public class FahrpultClientEndToEndTests : IDisposable
{
    private const int Timeout = 5000;
    private readonly FahrpultClient _client = new(ParsingMode.Internal, "Tests", "1.0");
    private readonly BlockingCollection<ClientConnectedEventArgs> _connected = new();
    /// <summary>
    /// Set by StartSim, so it stays null in any test that never starts a server, which Dispose
    /// allows for.
    /// </summary>
    private SimServer _sim;

    public FahrpultClientEndToEndTests()
    {
        // Queuing each event lets a test wait for it on its own thread. The reconnect test takes a
        // second event from this queue after the drop.
        _client.ClientConnected += (s, e) => _connected.Add(e);
    }

    public void Dispose()
    {
        _client.Dispose();
        _sim?.Dispose();
    }

    /// <summary>
    /// The script's base folder is the test output folder, so file: items find
    /// Buchfahrplan.timetable.xml there. Port 0 lets the OS choose a free port, which is read back
    /// through Port, and TextWriter.Null silences the server log.
    /// </summary>
    private SimServer StartSim(params string[] script)
        => _sim = new SimServer(SimScript.Parse(script, AppContext.BaseDirectory), 0, TextWriter.Null).Start();

    private ClientConnectedEventArgs Connect(FahrpultClient client, params string[] script)
    {
        StartSim(script);
        // The OpenAsync call is not awaited. The connection is instead judged complete by the
        // ClientConnected event that arrives within Timeout.
        client.OpenAsync("127.0.0.1", _sim.Port);
        Assert.True(_connected.TryTake(out var e, Timeout), "no ClientConnected");
        return e;
    }

    private static T Take<T>(BlockingCollection<T> events)
    {
        // On a miss, the failure message names the queue's type, for example "no
        // FtdDataReceivedEventArgs".
        Assert.True(events.TryTake(out var e, Timeout), $"no {typeof(T).Name}");
        return e;
    }

    [Fact]
    public void AcceptedHello_RaisesClientConnected_AndAsksForTheNeededData()
    {
        // This asks for two FTD ids, one program id and operation data. The asserts below check
        // that the server received them: Geschwindigkeit and StatusSifa as words 1 and 0x64 under
        // node 0x0A, Buchfahrplan as 4 under 0x0C, and node 0x0B present.
        _client.SetNeededData(new[] { ZFtdID.Geschwindigkeit, ZFtdID.StatusSifa }, new[] { ZProgID.Buchfahrplan }, true);

        var e = Connect(_client);

        Assert.True(e.AckHello.Accepted);
        Assert.True(e.AckNeededData.Accepted);
        // This picks the first received message with a child 3, the same test SimServer uses to
        // recognise NEEDED_DATA. If none comes, Next returns null and the chained Find throws
        // instead of asserting.
        var needed = _sim.Next(m => m.Find(3) != null).Find(3);
        Assert.Equal(new ushort[] { 1, 0x64 }, needed.Find(0x0A).Children.Select(c => c.Word));
        Assert.NotNull(needed.Find(0x0B));
        Assert.Equal(new ushort[] { 4 }, needed.Find(0x0C).Children.Select(c => c.Word));
    }

    [Fact]
    public async Task RejectedHello_RaisesClientConnectedWithoutAckNeededData_AndRunEnds()
    {
        StartSim();
        // Reject is set before the client connects, so the hello is answered with result 1 and the
        // server then shuts the socket down.
        _sim.Reject = true;

        // Open is expected to return only once the connection is over, so it runs on a pool task.
        // WhenAny against a Timeout delay then shows whether it returned.
        var run = Task.Run(() => _client.Open("127.0.0.1", _sim.Port));

        var e = Take(_connected);
        Assert.False(e.AckHello.Accepted);
        Assert.Null(e.AckNeededData);
        Assert.True(await Task.WhenAny(run, Task.Delay(Timeout)) == run, "Run did not end");
    }

    [Fact]
    public void FtdData_CarriesTheScriptsValues()
    {
        var ftd = new BlockingCollection<FtdDataReceivedEventArgs>();
        _client.FtdDataReceived += (s, e) => ftd.Add(e);

        // Each ftd line becomes one DATA_FTD message and one FtdDataReceived event, taken below in
        // script order. They are the two scalar floats 1 and 2, then the Sifa node 0x64 and door
        // node 0x66, then the ATC node 0x65 with nested node 3. The quotes keep the spaces in
        // "Sifa 86" and "PZB90 V2.0".
        Connect(_client,
            "ftd 1=f:22.5 2=f:4.8",
            "ftd 0x64{1=s:\"Sifa 86\" 2=b:1 3=b:0} 0x66{1=s:TAV 2=b:0 3=b:2 5=b:2}",
            "ftd 0x65{1=s:\"PZB90 V2.0\" 3{5=b:1 0x0C=b:2}}");

        var scalars = Take(ftd).Values.ToList();
        Assert.Equal(new[] { ZFtdID.Geschwindigkeit, ZFtdID.DruckHauptluftleitung }, scalars.Select(p => p.ID));
        Assert.Equal(22.5f, scalars[0].GetValue<float>());
        Assert.Equal(4.8f, scalars[1].GetValue<float>());

        var nodes = Take(ftd).Values.ToList();
        Assert.True(nodes.Single(p => p.ID == ZFtdID.StatusSifa).GetValue<Sifa>().LMSifa);
        Assert.Equal(StatusSeitenwahlschalter.Right, nodes.Single(p => p.ID == ZFtdID.StatusTueren).GetValue<Tueren>().Seitenwahlschalter);

        var atc = Assert.IsType<AtcObject>(Take(ftd).Values.Single().Value);
        Assert.Equal("PZB90 V2.0", atc.Bauart);
        var running = Assert.IsType<AtcRunningData>(atc.RunningData);
        Assert.True(running.LM1000Hz);
        Assert.Equal(ATCMelderbild.Restrictive, running.Info);
    }

    [Fact]
    public void ProgData_CarriesZugdateiAndBuchfahrplan()
    {
        var prog = new BlockingCollection<ProgDataReceivedEventArgs>();
        _client.ProgDataReceived += (s, e) => prog.Add(e);

        // The C# escape leaves a single backslash in the script's string. The file step sends the
        // raw bytes of the timetable beside the test assembly, and the client must parse them into
        // a Buchfahrplan to give number 20000, BremsH 142 and three rows.
        Connect(_client, "prog 1=s:\"Trains\\RB20000.trn\"", "prog 4=file:Buchfahrplan.timetable.xml");

        Assert.Equal("Trains\\RB20000.trn", Take(prog).Values.Single(p => p.ID == ZProgID.Zugdatei).Value as string);
        var fpl = Take(prog).Values.Single(p => p.ID == ZProgID.Buchfahrplan).GetValue<ZusiKlassenLib.Buchfahrplan.Buchfahrplan>();
        Assert.Equal("20000", fpl.Nummer);
        Assert.Equal(142, fpl.BremsH);
        Assert.Equal(3, fpl.FplZeilen.Count);
    }

    [Fact]
    public void Operation_CarriesKeyboardAndCombiSwitchOperations()
    {
        var ops = new BlockingCollection<OperationReceivedEventArgs>();
        _client.OperationReceived += (s, e) => ops.Add(e);

        // One op step carries two nodes. Node 1 (words 16, 57, 1) is expected as a Sifa key
        // pressed down. Node 2 is expected as the combi switch Fahrschalter at position -2 of
        // maximum 6, with a single function of type 1.
        Connect(_client, "op 1{1=w:16 2=w:57 3=w:1 4=i:0 5=f:0} 2{1=s:Fahrschalter 2{1=w:1 2=f:0} 3=i:-2 4=i:0 5=i:6}");

        var list = Take(ops).Operation.Operations.ToList();
        var kbd = Assert.IsType<KeyboardCommand>(list[0]);
        Assert.Equal((KbdAssignment.Sifa, KbdCommand.Sifa_Down, KbdAction.Down), (kbd.Assignment, kbd.Command, kbd.Action));
        var combi = Assert.IsType<CombiSwitchOperation>(list[1]);
        Assert.Equal(("Fahrschalter", (short)-2, (short)6), (combi.Name, combi.Position, combi.Maximum));
        Assert.Equal((CombiSwitchFunctionType)1, combi.Functions.Single());
    }

    [Fact]
    public void ExternalParsing_RaisesDataReceivedWithTheRawPackets()
    {
        // This second client is disposed by its using. The shared _client is never opened in this
        // test and is disposed by Dispose.
        using var client = new FahrpultClient(ParsingMode.External, "Tests", "1.0");
        client.ClientConnected += (s, e) => _connected.Add(e);
        var raw = new BlockingCollection<byte[]>();
        int inside = 0, overlaps = 0;
        // The handler stays inside for 100 ms while counting concurrent entries. If the second
        // packet's event started before the first returned, inside would reach 2 and overlaps
        // would become non-zero.
        client.DataReceived += (s, e) =>
        {
            if (Interlocked.Increment(ref inside) > 1)
                Interlocked.Increment(ref overlaps);
            Thread.Sleep(100);
            Interlocked.Decrement(ref inside);
            raw.Add(e.Data);
        };
        var script = new[] { "ftd 1=f:22.5", "op 1{1=w:16 2=w:57 3=w:1 4=i:0 5=f:0}" };

        Connect(client, script);

        // Parsing the same lines again gives exactly the bytes the server wrote, since Send writes
        // Message.ToBytes(). The "." base folder does no harm because neither line has a file
        // item.
        var sent = SimScript.Parse(script, ".").Steps.Select(s => s.Message.ToBytes()).ToList();
        var got = new[] { Take(raw), Take(raw) };
        // One packet after the other, in the order they came.
        Assert.Equal(sent, got);
        Assert.Equal(0, overlaps);
    }

    /// <summary>
    /// Each row holds a name for the failure message, the client call, and the expected tree in
    /// script notation, which SimScript.Message wraps in root 2. For example, SendSifa(2, 1) must
    /// arrive as 2 &gt; 0x010A &gt; 4 &gt; attribute 2 of byte 1.
    /// </summary>
    public static TheoryData<string, Action<FahrpultClient>, string> Commands => new()
    {
        { "keyboard", c => c.SendKeyboardCommand(new KeyboardCommand(KbdAssignment.Sifa, KbdCommand.Sifa_Down, KbdAction.Down)),
            "0x010A{1{1=w:16 2=w:57 3=w:1 4=i:0 5=f:0}}" },
        { "combi switch", c => c.SendCombiSwitchCommand(new CombiSwitchCommand(KbdAssignment.Fahrschalter, 3)),
            "0x010A{1{1=w:1 2=w:0 3=w:7 4=i:3 5=f:0}}" },
        { "control time jump", c => c.SendControlCommand(ControlCommand.TimeJump, ControlCommandValue.Toggle), "0x010B{7{1=i:-1}}" },
        { "control start train", c => c.SendControlCommand(ControlCommand.StartTrain, "RB 20000", "Zug.trn"),
            "0x010B{3{1=s:\"RB 20000\" 2=s:Zug.trn}}" },
        { "sifa", c => c.SendSifa(2, 1), "0x010A{4{2=b:1}}" },
        { "train control", c => c.SendTrainControl(8, 2), "0x010A{2{2{8=b:2}}}" },
        { "train radio", c => c.SendTrainRadioStatus(TrainRadioStatus.Notruf), "0x010A{3{1=b:1}}" },
        { "file", c => c.SendInputFileContent(Path.Combine(AppContext.BaseDirectory, "Buchfahrplan.timetable.xml"), 0x0D),
            "0x010A{0x0D=file:Buchfahrplan.timetable.xml}" },
    };

    [Theory]
    [MemberData(nameof(Commands))]
    public void Commands_ArriveAsTheProtocolsTrees(string name, Action<FahrpultClient> send, string expected)
    {
        Connect(_client);

        send(_client);

        // Only client commands have a child id above 0x100, such as 0x010A or 0x010B, so this
        // skips the hello and the needed-data request. Comparing serialized bytes checks ids,
        // order and attribute sizes in one step.
        var got = _sim.Next(m => m.Id == 2 && m.Children.Single().Id > 0x100);
        Assert.True(got != null, name);
        Assert.Equal(SimScript.Message(expected, AppContext.BaseDirectory).ToBytes(), got.ToBytes());
    }

    [Fact]
    public void WithWaitLoopTime_ClientConnectsAgainAfterTheConnectionDrops()
    {
        var ftd = new BlockingCollection<float>();
        _client.FtdDataReceived += (s, e) => ftd.Add(e.Values.Single().GetValue<float>());
        // A non-zero WaitLoopTime makes the client connect again after the drop. The server
        // resumes its script after the drop line, so the value 2 can only arrive on the second
        // connection, after a second ClientConnected.
        _client.WaitLoopTime = 100;

        Connect(_client, "ftd 1=f:1", "drop", "ftd 1=f:2");

        Assert.Equal(1f, Take(ftd));
        Assert.NotNull(Take(_connected).AckNeededData);
        Assert.Equal(2f, Take(ftd));
    }

    [Fact]
    public async Task WithoutWaitLoopTime_RunEndsWhenTheConnectionDrops()
    {
        // WaitLoopTime keeps its default here, and the same drop is expected to end Open rather
        // than start a new connection.
        StartSim("ftd 1=f:1", "drop", "ftd 1=f:2");

        var run = Task.Run(() => _client.Open("127.0.0.1", _sim.Port));

        Assert.NotNull(Take(_connected).AckNeededData);
        Assert.True(await Task.WhenAny(run, Task.Delay(Timeout)) == run, "Run did not end");
    }

    [Fact]
    public void RecordedFile_LoadsAndDumpsAsHexTree()
    {
        var recorded = new MemoryStream();
        // Dump may be raised on the client's thread, so writes and the later ToArray share one
        // lock.
        _client.Dump += (s, e) => { lock (recorded) recorded.Write(e.Data, 0, e.Length); };
        var ftd = new BlockingCollection<FtdDataReceivedEventArgs>();
        _client.FtdDataReceived += (s, e) => ftd.Add(e);
        Connect(_client, "ftd 1=f:22.5");
        // Waiting for the FTD event means the client has received that message, so the recording
        // is expected to hold the three messages parsed below.
        Take(ftd);
        var file = Path.GetTempFileName();
        lock (recorded) File.WriteAllBytes(file, recorded.ToArray());

        using (var parser = ZusiRemoteParser.Load(file))
        {
            var ids = new[] { ZusiRemoteID.AckHello, ZusiRemoteID.AckNeededData, ZusiRemoteID.FtdData };
            foreach (var id in ids)
            {
                // The parser reads the recording from its start. TryParse must report a complete
                // message before each Parse, and the messages must come as ACK_HELLO,
                // ACK_NEEDED_DATA and FTD data.
                Assert.True(parser.TryParse() > 0);
                Assert.Equal(id, parser.Parse().Children.Single().UniqueID);
            }
        }

        var text = new MemoryStream();
        using (var fs = File.OpenRead(file))
        using (var writer = new StreamWriter(text, Encoding.ASCII, 1024, true))
            fs.Dump(writer, "Rx");
        File.Delete(file);
        var dump = Encoding.ASCII.GetString(text.ToArray());
        // The header line is "---- Rx " followed by 31 dashes. In the expected lines below, each
        // level of nesting indents by three spaces.
        Assert.StartsWith("---- Rx " + new string('-', 31) + Environment.NewLine, dump);
        // The FTD message: node 2, node 0A, attribute 1 (length 6) holding 22.5f, both node ends.
        Assert.Contains(string.Join(Environment.NewLine, "00 00 00 00", "02 00", "   00 00 00 00", "   0A 00",
            "      06 00 00 00", "      01 00", "      00 00 B4 41", "   FF FF FF FF", "FF FF FF FF"), dump);
    }
}
