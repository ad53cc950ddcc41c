// Stand-in for Zusi 3's TCP server, so that ZusiFahrpultLib and its example can run without the simulator.
//   dotnet run --project stubs/ZusiSim -- [--port 1436] [--script FILE] [--reject] [--beacon]
using System;
using System.IO;
using System.Threading;

namespace ZusiSim;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 1436;
        string script = Path.Combine(AppContext.BaseDirectory, "example.zsim");
        bool reject = false, beacon = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--script": script = args[++i]; break;
                case "--reject": reject = true; break;
                case "--beacon": beacon = true; break;
                default:
                    Console.Error.WriteLine("usage: ZusiSim [--port 1436] [--script FILE] [--reject] [--beacon]");
                    return 2;
            }
        }

        using var server = new SimServer(SimScript.Load(script), port, Console.Out) { Reject = reject }.Start();
        if (beacon)
            server.StartBeacon(Sovoma.Network.BeaconReceiver.BeaconPort);
        Console.WriteLine("Ctrl+C ends the stand-in.");
        var quit = new ManualResetEvent(false);
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; quit.Set(); };
        quit.WaitOne();
        return 0;
    }
}
