using System;

namespace ZusiMeter.ZusiMeterGaugesLib.Interfaces;

/// <summary>
/// A control placed in a layout; Device is the gauge inside it that gets the data (or the control
/// itself).
/// </summary>
public interface IGaugeControl
{
    IGauge Device { get; }

    string GaugeName { get; }

    /// <summary>
    /// Raised when a setting that is saved with the layout changed.
    /// </summary>
    event EventHandler Dirty;
}
