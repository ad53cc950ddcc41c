using System.Windows;
using System.Windows.Input;
using ZusiMeter.Data;

namespace ZusiMeter;

/// <summary>
/// The tracking window: opened from the menu or by a click on the tracking component; the
/// route graph shows the timetable of the train Zusi reports.
/// </summary>
public partial class MainWindow
{
    public static readonly RoutedUICommand TrackingCommand = new RoutedUICommand("_Tracking…", "Tracking", typeof(MainWindow));

    /// <summary>The open tracking window, null while none is open.</summary>
    private TrackingWindow _trackingWindow;

    private void InitializeTracking()
    {
        DataManager.Instance.main_window = this;
        CommandBindings.Add(new CommandBinding(TrackingCommand, OnOpenTrackingWindow));
    }

    /// <summary>
    /// Opens the tracking window, or brings the open one to the front.
    /// </summary>
    public void OnOpenTrackingWindow(object sender, ExecutedRoutedEventArgs e)
    {
        if (_trackingWindow == null)
        {
            _trackingWindow = new TrackingWindow { Owner = this };
            _trackingWindow.Closed += (s, a) => _trackingWindow = null;
            _trackingWindow.Show();
        }
        _trackingWindow.Activate();
    }

    /// <summary>
    /// Draws the timetable's (.fpn) route in the open tracking window.
    /// </summary>
    public void UpdateRouteGraph2(string fpnPath)
    {
        _trackingWindow?.LoadTimetable(fpnPath);
    }
}
