/*
 * Pairs a text label with a numeric value, both freely settable.
 */
namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public struct AdditionalLabel
    {
        public string Label { get; set; }
        public double Value { get; set; }
    }
}
