// Stand-in for an online-tile map control (map tiles from an online map service, drawn by a map
// library; neither can be had here): a plain control that shows the marker's position as text.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OsmMap;

public class OsmMapControl : Border
{
    private readonly TextBlock _position = new TextBlock
    {
        Text = "Karte: keine Position",
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center
    };

    public OsmMapControl()
    {
        Background = Brushes.Beige;
        Child = _position;
    }

    /// <summary>Puts the marker at the latitude and longitude (degrees, WGS84).</summary>
    public void UpdateMarkerPosition(double lat, double lon)
    {
        _position.Text = string.Format(CultureInfo.InvariantCulture, "Karte: Zug bei {0:F5}°, {1:F5}°", lat, lon);
    }
}
