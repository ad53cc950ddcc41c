using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZusiFahrpultLib;
using ZusiMeter.About;
using ZusiMeter.ZusiMeterGaugesLib.Components;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;

namespace ZusiMeter;

public partial class MainWindow : Window
{
    private readonly FahrpultClient _client =
        new FahrpultClient(ParsingMode.Internal, "ZusiMeter", typeof(MainWindow).Assembly.GetName().Version.ToString());

    /// <summary>
    /// The gauges of the layout that get Zusi's data, each once (Loaded, and with it the
    /// registration, can come several times).
    /// </summary>
    private readonly List<IGauge> _gauges = new List<IGauge>();

    private readonly string _host;
    private readonly int _port;

    /// <summary>
    /// Command line: [layout.zml] [host] [port]. Without a .zml the layout shipped in Layouts is
    /// shown; host and port default to localhost and Zusi's port. The connection is opened once
    /// the layout's gauges have registered, because Zusi gets the needed ids with the hello; the
    /// client retries every 5 s until Zusi answers.
    /// </summary>
    public MainWindow()
    {
        InitializeComponent();

        _client.WaitLoopTime = 5000;
        _client.ClientConnected += Client_ClientConnected;
        _client.Disconnected += Client_Disconnected;
        _client.FtdDataReceived += Client_FtdDataReceived;
        _client.ProgDataReceived += Client_ProgDataReceived;
        Closed += (s, e) => _client.Close();

        var args = Environment.GetCommandLineArgs().Skip(1).ToList();
        string layoutFile = Path.Combine(AppContext.BaseDirectory, "Layouts", "Standard.zml");
        if (args.Count > 0 && args[0].EndsWith(".zml", StringComparison.OrdinalIgnoreCase))
        {
            layoutFile = args[0];
            args.RemoveAt(0);
        }
        _host = args.Count > 0 ? args[0] : "localhost";
        _port = args.Count > 1 && int.TryParse(args[1], out int p) ? p : FahrpultClient.ZusiDefaultPort;

        Layout.AddHandler(GaugeEventsManager.RegisterGaugeEvent, new RoutedEventHandler(Layout_RegisterGauge));
        InitializeEditing();
        InitializeTracking();
        Loaded += (s, e) => ShowLayout(layoutFile);
    }

    /// <summary>
    /// Shown once the window has its size, so the layout's zoom fits it. The connection waits at
    /// ContextIdle priority until the new gauges have been loaded and have registered.
    /// </summary>
    private void ShowLayout(string layoutFile)
    {
        try
        {
            _undoManager.Clear();
            Layout.ShowPreview(layoutFile);
            _layoutFile = layoutFile;
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"Das Layout {layoutFile} kann nicht gelesen werden:\n{ex.Message}", Title,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
        Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(Connect));
    }

    /// <summary>
    /// Asks Zusi for the ids the registered gauges need (each gauge's FtdID and additional ids,
    /// and their program data ids) and opens the connection.
    /// </summary>
    private void Connect()
    {
        var ftdIds = _gauges.Select(g => g.GetPropertyValue<ZFtdID>("FtdID"))
            .Concat(_gauges.SelectMany(g => g.GetAdditionalIDs()))
            .Where(id => id != ZFtdID.None)
            .Distinct()
            .ToList();
        var progIds = _gauges.SelectMany(g => g.GetProgIDs()).Distinct().ToList();

        _client.SetNeededData(ftdIds, progIds, false);
        _client.OpenAsync(_host, _port);
    }

    private void Layout_RegisterGauge(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is IGauge gauge && !_gauges.Contains(gauge))
        {
            _gauges.Add(gauge);

            if (gauge is ComponentTueren tueren)
            {
                tueren.DoorButton += Tueren_DoorButton;
                tueren.DoorSideSwitchPositionChanged += Tueren_DoorSideSwitchPositionChanged;
            }
        }
    }

    #region Data from Zusi

    // The client raises its events on its receive thread; gauges are touched on the UI thread.
    private void Client_FtdDataReceived(object sender, FtdDataReceivedEventArgs e)
    {
        Dispatcher.BeginInvoke(() =>
        {
            foreach (var gauge in _gauges) gauge.SetFtdData(e);
        });
    }

    private void Client_ProgDataReceived(object sender, ProgDataReceivedEventArgs e)
    {
        Dispatcher.BeginInvoke(() =>
        {
            foreach (var gauge in _gauges) gauge.SetProgData(e);
        });
    }

    private void Client_ClientConnected(object sender, ClientConnectedEventArgs e)
    {
        string text = e.AckHello.Accepted && e.AckNeededData?.Accepted == true
            ? $"Zusi {e.AckHello.ZusiVersion}: verbunden"
            : "Zusi: Verbindung abgelehnt";
        Dispatcher.BeginInvoke(() => ConnectionStatus.Text = text);
    }

    private void Client_Disconnected(object sender, EventArgs e)
    {
        Dispatcher.BeginInvoke(() =>
        {
            ConnectionStatus.Text = "Zusi: nicht verbunden";
            foreach (var gauge in _gauges) gauge.ResetValue();
        });
    }

    #endregion

    #region Commands to Zusi

    /// <summary>
    /// The door buttons act like Zusi's door keys: pressing sends the key's Down, releasing its Up.
    /// </summary>
    private void Tueren_DoorButton(object sender, DoorButtonEventArgs e)
    {
        KbdCommand command = e.ButtonType == DoorButtonType.DoorRelease
            ? (e.IsPressed ? KbdCommand.TuerenTaster_Down : KbdCommand.TuerenTaster_Up)
            : (e.IsPressed ? KbdCommand.TuerenZu_Down : KbdCommand.TuerenZu_Up);
        SendDoorKey(command, e.IsPressed ? KbdAction.Down : KbdAction.Up);
    }

    /// <summary>
    /// The side switch is turned with Zusi's door keys: left, right, both (left and right) or
    /// closed. Nothing is sent when the knob already shows Zusi's position.
    /// </summary>
    private void Tueren_DoorSideSwitchPositionChanged(object sender, DoorSideSwitchPositionEventArg e)
    {
        if (e.DesiredPosition == e.CurrentPosition) return;

        switch ((DoorSideSwitchPosition)e.DesiredPosition)
        {
            case DoorSideSwitchPosition.Left:
                PressDoorKey(KbdCommand.TuerenLi_Down, KbdCommand.TuerenLi_Up);
                break;
            case DoorSideSwitchPosition.Right:
                PressDoorKey(KbdCommand.TuerenRe_Down, KbdCommand.TuerenRe_Up);
                break;
            case DoorSideSwitchPosition.Both:
                PressDoorKey(KbdCommand.TuerenLi_Down, KbdCommand.TuerenLi_Up);
                PressDoorKey(KbdCommand.TuerenRe_Down, KbdCommand.TuerenRe_Up);
                break;
            case DoorSideSwitchPosition.Closed:
                PressDoorKey(KbdCommand.TuerenZu_Down, KbdCommand.TuerenZu_Up);
                break;
        }
    }

    private void PressDoorKey(KbdCommand down, KbdCommand up)
    {
        SendDoorKey(down, KbdAction.Down);
        SendDoorKey(up, KbdAction.Up);
    }

    private void SendDoorKey(KbdCommand command, KbdAction action)
    {
        _client.SendKeyboardCommand(new KeyboardCommand(KbdAssignment.Tueren, command, action));
    }

    #endregion

    private void MenuAbout_Click(object sender, RoutedEventArgs e)
    {
        new AboutDlg { Owner = this }.ShowDialog();
    }
}
