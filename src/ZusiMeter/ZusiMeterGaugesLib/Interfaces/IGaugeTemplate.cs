using System.Xml;

namespace ZusiMeter.ZusiMeterGaugesLib.Interfaces;

/// <summary>
/// One element of a layout file: its grid cell, the control it builds, the settings it hands to
/// that control, and how it is written back.
/// </summary>
public interface IGaugeTemplate
{
    int Column { get; }
    int Row { get; }
    int SizeX { get; }
    int SizeY { get; }

    string DisplayName { get; }

    object GetGauge();

    /// <summary>
    /// Hands the settings read from the layout to obj (the control or its device).
    /// </summary>
    void ApplyTemplate(object obj);

    void Save(XmlWriter writer, IGaugeControl gc, int column, int row);
}
