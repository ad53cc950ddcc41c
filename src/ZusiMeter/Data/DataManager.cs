using OsmMap;
using ZusiCLIProject.Routegraph2;

namespace ZusiMeter.Data;

/// <summary>
/// What the main window, the tracking window and the gauges share.
/// </summary>
public sealed class DataManager
{
    public static DataManager Instance { get; } = new DataManager();

    private DataManager() { }

    public MainWindow main_window;

    /// <summary>The tracking window's route graph; null while no tracking window is open.</summary>
    public RouteGraph2Control routeGraph2Control;

    /// <summary>The tracking window's map; null while no tracking window is open.</summary>
    public OsmMapControl osmGmapControl;

    /// <summary>The timetable (.fpn) of the current train, loaded when a tracking window opens.</summary>
    public string routeGraphOpenFile;
}
