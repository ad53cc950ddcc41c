using System;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter;

public partial class MainWindow : Window
{
    private readonly FahrpultClient _client =
        new FahrpultClient(ParsingMode.Internal, "ZusiMeter", typeof(MainWindow).Assembly.GetName().Version.ToString());

    /// <summary>
    /// Connects to Zusi on the host and port of the command line (default localhost and Zusi's
    /// port); the client retries every 5 s until Zusi answers.
    /// </summary>
    public MainWindow()
    {
        InitializeComponent();

        _client.WaitLoopTime = 5000;
        _client.ClientConnected += Client_ClientConnected;
        _client.Disconnected += Client_Disconnected;
        Closed += (s, e) => _client.Close();

        string[] args = Environment.GetCommandLineArgs();
        string host = args.Length > 1 ? args[1] : "localhost";
        int port = args.Length > 2 && int.TryParse(args[2], out int p) ? p : FahrpultClient.ZusiDefaultPort;
        _client.OpenAsync(host, port);
    }

    // The client raises its events on pool threads; the text is set on the UI thread.
    private void Client_ClientConnected(object sender, ClientConnectedEventArgs e)
    {
        string text = e.AckHello.Accepted && e.AckNeededData?.Accepted == true
            ? $"Zusi {e.AckHello.ZusiVersion}: verbunden"
            : "Zusi: Verbindung abgelehnt";
        Dispatcher.BeginInvoke(() => ConnectionStatus.Text = text);
    }

    private void Client_Disconnected(object sender, EventArgs e)
    {
        Dispatcher.BeginInvoke(() => ConnectionStatus.Text = "Zusi: nicht verbunden");
    }
}
