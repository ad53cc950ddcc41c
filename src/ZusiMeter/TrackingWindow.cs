using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using log4net;
using OsmMap;
using ZusiCLIProject.Routegraph2;
using ZusiKlassenLib.Strecke;
using ZusiMeter.Data;
using ZusiMeter.ZusiMeterGaugesLib;

namespace ZusiMeter;

/// <summary>
/// Shows the train on the route graph of its timetable and on the map. While it is open, its
/// two controls are DataManager's routeGraph2Control and osmGmapControl.
/// </summary>
public class TrackingWindow : Window
{
    private static readonly ILog _log = LogManager.GetLogger(typeof(TrackingWindow));

    private readonly RouteGraph2Control _routeGraph = new RouteGraph2Control();
    private readonly OsmMapControl _map = new OsmMapControl();

    public TrackingWindow()
    {
        Title = "ZusiMeter – Tracking";
        Width = 1000;
        Height = 600;
        var grid = new Grid();
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition());
        Grid.SetColumn(_map, 1);
        grid.Children.Add(_routeGraph);
        grid.Children.Add(_map);
        Content = grid;

        DataManager.Instance.routeGraph2Control = _routeGraph;
        DataManager.Instance.osmGmapControl = _map;
        Closed += (s, e) =>
        {
            DataManager.Instance.routeGraph2Control = null;
            DataManager.Instance.osmGmapControl = null;
        };
        if (DataManager.Instance.routeGraphOpenFile != null)
        {
            LoadTimetable(DataManager.Instance.routeGraphOpenFile);
        }
    }

    /// <summary>
    /// Draws the route of the timetable (.fpn); its route modules are looked for in Zusi's data
    /// directories. A timetable that cannot be read leaves the route graph as it was.
    /// </summary>
    public void LoadTimetable(string fpnPath)
    {
        try
        {
            _routeGraph.LoadRoute(Streckennetz.LiesFahrplan(fpnPath, Zusi.DataPath[DataPathType.DataDir], Zusi.DataPath[DataPathType.Official]));
            Title = "ZusiMeter – Tracking – " + Path.GetFileNameWithoutExtension(fpnPath);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is InvalidDataException || ex is FormatException)
        {
            _log.Warn($"Timetable {fpnPath} not read", ex);
        }
    }
}
