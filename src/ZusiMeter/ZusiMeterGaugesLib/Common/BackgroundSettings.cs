namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// The backgrounds a layout gets when it has no Background element: one for dial layouts and
    /// one for text layouts.
    /// </summary>
    public static class BackgroundSettings
    {
        public static BackgroundSetting DefaultDialBackground { get; set; } = new BackgroundSetting(BackgroundMode.Burlwood);

        public static BackgroundSetting DefaultTextBackground { get; set; } = new BackgroundSetting(BackgroundMode.Text);
    }
}
