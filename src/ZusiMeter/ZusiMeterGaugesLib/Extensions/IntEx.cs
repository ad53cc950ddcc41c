/*
 * Converts between 100-nanosecond ticks and milliseconds at 10,000 ticks each; ticks are
 * truncated, so 15,000 gives 1.
 */
namespace ZusiMeter.ZusiMeterGaugesLib.Extensions
{
    public static class IntEx
    {
        public static int TicksToMilliseconds(this int ticks) {
            return ticks / 10000;
        }

        public static int MillisecondsToTicks(this int milliseconds) {
            return milliseconds * 10000;
        }

    }
}
