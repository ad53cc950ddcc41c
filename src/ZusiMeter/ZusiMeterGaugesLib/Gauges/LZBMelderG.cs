namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    /// <summary>
    /// LZB control lamp G
    /// </summary>
    public class LZBMelderG : ControlLamp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LZBMelderG"/> class.
        /// </summary>
        public LZBMelderG()
        {
        }
    }
}
