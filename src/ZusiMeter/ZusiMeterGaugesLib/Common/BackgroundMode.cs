namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// Kind of window background; the lower-case names are the "mode" values of a layout's
    /// Background element.
    /// </summary>
    public enum BackgroundMode
    {
        Burlwood,
        UserImage,
        Color,
        Text
    }
}
