// The library's short example: connects to Zusi 3 (or the stand-in stubs/ZusiSim), asks for a few cab
// values, the Zugdatei, the Buchfahrplan and the operations, prints every event, sends one keyboard
// command and one control command, then closes.
//   dotnet run --project examples/FahrpultClientExample -- [host [port]]
//   dotnet run --project examples/FahrpultClientExample -- --autodetect
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using ZusiFahrpultLib;

bool autodetect = args.Length > 0 && args[0] == "--autodetect";
string host = args.Length > 0 && !autodetect ? args[0] : "localhost";
int port = args.Length > 1 ? int.Parse(args[1]) : FahrpultClient.ZusiDefaultPort;

using var client = new FahrpultClient(ParsingMode.Internal, "FahrpultClientExample", "1.0");
var connected = new ManualResetEventSlim();
var disconnected = new ManualResetEventSlim();

client.ClientConnected += (s, e) =>
{
    Console.WriteLine($"ClientConnected: Zusi {e.AckHello.ZusiVersion}, accepted {e.AckHello.Accepted}, " +
                      $"needed data {(e.AckNeededData?.Accepted == true ? "accepted" : "not accepted")}");
    (e.AckNeededData != null ? connected : disconnected).Set();
};
client.FtdDataReceived += (s, e) =>
{
    foreach (var p in e.Values)
        Console.WriteLine($"FtdDataReceived: {p.ID} = {Describe(p.Value)}");
};
client.ProgDataReceived += (s, e) =>
{
    foreach (var p in e.Values)
        Console.WriteLine($"ProgDataReceived: {p.ID} = {Describe(p.Value)}");
};
client.OperationReceived += (s, e) =>
{
    foreach (var op in e.Operation.Operations)
        Console.WriteLine($"OperationReceived: {op.GetType().Name} {Describe(op)}");
};
client.Disconnected += (s, e) =>
{
    Console.WriteLine("Disconnected");
    disconnected.Set();
};

client.SetNeededData(
    new[] { ZFtdID.Geschwindigkeit, ZFtdID.DruckHauptluftleitung, ZFtdID.Datum, ZFtdID.StatusSifa, ZFtdID.StatusTueren, ZFtdID.StatusZugbeeinflussung },
    new[] { ZProgID.Zugdatei, ZProgID.Buchfahrplan },
    true);

if (autodetect)
{
    // Listens for the stand-in's beacon and retries every second until it is found.
    client.Autodetect = true;
    client.WaitLoopTime = 1000;
    client.OpenAsync();
}
else
    client.OpenAsync(host, port);

if (WaitHandle.WaitAny(new[] { connected.WaitHandle, disconnected.WaitHandle }, 30000) != 0)
{
    Console.WriteLine("no connection");
    return 1;
}

// Give the data a moment to arrive, then send the commands.
disconnected.Wait(2000);
Console.WriteLine("sending keyboard command Sifa_Down and control command Pause (toggle)");
client.SendKeyboardCommand(new KeyboardCommand(KbdAssignment.Sifa, KbdCommand.Sifa_Down, KbdAction.Down));
client.SendControlCommand(ControlCommand.Pause, ControlCommandValue.Toggle);
Thread.Sleep(500);
client.Close();
return 0;

// Scalars, strings and lists as they are; the library's objects as their public properties.
static string Describe(object v)
{
    if (v == null || v is Enum || v is KeyboardCommandGeneric<float> || v.GetType().Namespace?.StartsWith("Zusi") != true)
        return v is ICollection c ? $"[{c.Count}]" : $"{v}";
    return "{" + string.Join(", ", v.GetType().GetProperties()
        .Where(p => p.GetIndexParameters().Length == 0)
        .Select(p => $"{p.Name}={Describe(p.GetValue(v))}")) + "}";
}
