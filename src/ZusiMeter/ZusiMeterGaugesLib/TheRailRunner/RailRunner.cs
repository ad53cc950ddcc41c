using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.ZusiMeterGaugesLib.TheRailRunner;

/// <summary>
/// A sound operator placed in a layout by an Operator element; it gets no data of its own, so its
/// Device is null. Its Volume (0..1, default 0.5) is saved with the layout.
/// </summary>
public class RailRunner : Control, IGaugeControl
{
    public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register(nameof(Volume), typeof(double), typeof(RailRunner),
        new PropertyMetadata(0.5, (d, e) => (d as RailRunner).Dirty?.Invoke(d, EventArgs.Empty)));

    [Category("Instrument")]
    public double Volume
    {
        get => (double)GetValue(VolumeProperty);
        set => SetValue(VolumeProperty, value);
    }

    public IGauge Device => null;

    public string GaugeName => nameof(RailRunner);

    public event EventHandler Dirty;
}
