namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System;
using System.Windows;

/// <summary>
/// Event Arguments mit Notch.
/// </summary>
public class SelectedNotchEventArgs : EventArgs
{
    /// <summary>
    /// Gets the selected notch.
    /// </summary>
    /// <value>
    /// The selected notch.
    /// </value>
    public int SelectedNotch { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectedNotchEventArgs"/> class.
    /// </summary>
    /// <param name="sel">The selected notch.</param>
    public SelectedNotchEventArgs(int sel)
    {
        SelectedNotch = sel;
    }
}

/// <summary>
/// Handles <see cref="Knob.SelectedNotchChanged"/>.
/// </summary>
public delegate void SelectedNotchEventHandler(object sender, SelectedNotchEventArgs e);

/// <summary>
/// Represents a Notch
/// (useable as an item for the Items property in SlaveAnalogGauges).
/// </summary>
public class Notch
{
    /// <summary>
    /// Gets or sets a value indicating whether this instance is lit.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is lit; otherwise, <c>false</c>.
    /// </value>
    public bool IsLit { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is locked.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is locked; otherwise, <c>false</c>.
    /// </value>
    public bool IsLocked { get; set; }

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>
    /// The label.
    /// </value>
    public string Label { get; set; }

    /// <summary>
    /// Gets or sets the meter position.
    /// </summary>
    /// <value>
    /// The meter position.
    /// </value>
    public double Position { get; set; }
}
