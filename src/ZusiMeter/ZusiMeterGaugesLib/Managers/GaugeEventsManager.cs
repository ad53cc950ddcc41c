using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Managers;

public static class GaugeEventsManager
{
    /// <summary>
    /// Raised by a gauge when it is loaded, with the gauge as source; it bubbles up to the window
    /// that feeds the gauges with data.
    /// </summary>
    public static readonly RoutedEvent RegisterGaugeEvent = EventManager.RegisterRoutedEvent("RegisterGauge",
        RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GaugeEventsManager));
}
