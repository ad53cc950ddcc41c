/*
 * Implements a switch control with three positions, 0 to 2, stored in Indicator: a left click
 * steps it down and a right click steps it up, and each step is clamped at the ends. Every change
 * to Indicator, whether from a click, code or a binding, goes through the change callback, which
 * recomputes HandlePos. Both mouse handlers are registered at class level and receive clicks even
 * when inner elements already handled them.
 */
namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Utils;

/// <summary>
/// Represents an IndicatorSwitch control.
/// </summary>
public class IndicatorSwitch : Control
{
    /// <summary>
    /// Identifies the <see cref="HandlePos"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HandlePosProperty;

    public static readonly DependencyProperty IndicatorProperty;
    public static readonly DependencyProperty OrientationProperty;

    /// <summary>
    /// Gets or sets the Locomotive IndicatorSwitch position.
    /// </summary>
    /// <value>
    /// The position .
    /// </value>
    [System.ComponentModel.Category("IndicatorSwitch")]
    public double HandlePos
    {
        get => (double)GetValue(HandlePosProperty);
        set => SetValue(HandlePosProperty, value);
    }

    /// <summary>
    /// Gets or sets the indicator.
    /// </summary>
    /// <value>
    /// The indicator.
    /// </value>
    [System.ComponentModel.Category("IndicatorSwitch")]
    public IndicatorType Indicator
    {
        get => (IndicatorType)GetValue(IndicatorProperty);
        set => SetValue(IndicatorProperty, value);
    }

    /// <summary>
    /// Gets or sets the orientation.
    /// </summary>
    /// <value>
    /// The orientation.
    /// </value>
    [System.ComponentModel.Category("Darstellung")]
    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    /// <summary>
    /// Initializes the <see cref="IndicatorSwitch"/> class.
    /// </summary>
    static IndicatorSwitch()
    {
        HandlePosProperty = DependencyProperty.Register(
            "HandlePos", typeof(double), typeof(IndicatorSwitch), new PropertyMetadata(0.0));

        // Starts at Off; the change callback keeps HandlePos in step with every later Indicator
        // value.
        IndicatorProperty = DependencyProperty.Register(
            "Indicator", typeof(IndicatorType), typeof(IndicatorSwitch),
            new PropertyMetadata(IndicatorType.Off, OnIndicatorChanged));

        OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(IndicatorSwitch), new PropertyMetadata(default(Orientation)));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(IndicatorSwitch),
                    new FrameworkPropertyMetadata(typeof(IndicatorSwitch)));

        // The last argument true lets the handler run for events already marked handled, so clicks
        // on template parts still reach the switch.
        EventManager.RegisterClassHandler(
            typeof(IndicatorSwitch), MouseLeftButtonDownEvent, new MouseButtonEventHandler(MouseLeftButtonDownEventHandler), true);

        EventManager.RegisterClassHandler(
            typeof(IndicatorSwitch), MouseRightButtonDownEvent, new MouseButtonEventHandler(MouseRightButtonDownEventHandler), true);
    }

    private static void OnIndicatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        (d as IndicatorSwitch).OnIndicatorChanged((IndicatorType)e.NewValue);
    }

    private void OnIndicatorChanged(IndicatorType value)
    {
        // HandlePos is the position index times 19, e.g. index 2 gives 38.
        HandlePos = (int)value * 19.0d;
    }

    // static methods
    private static void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
    {
        (sender as IndicatorSwitch).LeftClick();
        // The Zusi window is brought to front after each click, and Handled stops further routing
        // of the event.
        AppHelper.BringZusiToFront();
        e.Handled = true;
    }

    private static void MouseRightButtonDownEventHandler(object sender, MouseButtonEventArgs e)
    {
        (sender as IndicatorSwitch).RightClick();
        AppHelper.BringZusiToFront();
        e.Handled = true;
    }

    private void LeftClick()
    {
        // Position 0 is the lower bound: a left click there changes nothing, so Indicator never
        // drops below index 0.
        if ((int)Indicator > 0)
        {
            Indicator--;
        }
    }

    private void RightClick()
    {
        // Position 2 is the upper bound: a right click there is ignored.
        if ((int)Indicator < 2)
        {
            Indicator++;
        }
    }
}
