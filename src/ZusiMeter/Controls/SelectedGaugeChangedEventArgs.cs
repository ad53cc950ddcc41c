/*
 * Event data for a change of the selected gauge control.
 */
using System;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;

namespace ZusiMeter.Controls
{
    public class SelectedGaugeChangedEventArgs : EventArgs
    {
        public IGauge Gauge { get; private set; }
        public IGaugeControl SelectedControl { get; private set; }

        public SelectedGaugeChangedEventArgs(IGaugeControl control)
        {
            SelectedControl = control;
            // A control that is itself an IGauge is used directly, otherwise its Device; a null
            // control yields a null Gauge.
            Gauge = control as IGauge ?? control?.Device;
        }
    }
}
