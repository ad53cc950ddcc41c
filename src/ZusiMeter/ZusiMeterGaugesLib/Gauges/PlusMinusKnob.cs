namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZusiMeter.ZusiMeterGaugesLib.Utils;

/// <summary>
/// Arguments of <see cref="PlusMinusKnob.Tick"/>: Upwards is true for "+".
/// </summary>
public class PlusMinusKnobEventArgs : EventArgs
{
    public bool Upwards { get; }

    public PlusMinusKnobEventArgs(bool upwards)
    {
        Upwards = upwards;
    }
}

/// <summary>
/// A small "+/-" knob: a click on its upper half or a wheel turn up ticks upwards, a click on the
/// lower half or a wheel turn down ticks downwards.
/// </summary>
public class PlusMinusKnob : Control
{
    static PlusMinusKnob()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PlusMinusKnob), new FrameworkPropertyMetadata(typeof(PlusMinusKnob)));
    }

    public event EventHandler<PlusMinusKnobEventArgs> Tick;

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);
        e.Handled = true;
        OnTick(e.GetPosition(this).Y < ActualHeight * 0.5);
    }

    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
        base.OnMouseWheel(e);
        e.Handled = true;
        OnTick(e.Delta > 0);
    }

    private void OnTick(bool upwards)
    {
        Tick?.Invoke(this, new PlusMinusKnobEventArgs(upwards));
        AppHelper.BringZusiToFront();
    }
}
