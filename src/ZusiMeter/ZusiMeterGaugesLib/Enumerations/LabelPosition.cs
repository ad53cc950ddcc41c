namespace ZusiMeter.ZusiMeterGaugesLib.Enumerations;

/// <summary>
/// Where a round dial writes its tick labels.
/// </summary>
public enum LabelPosition
{
    Outside,
    Inside
}
