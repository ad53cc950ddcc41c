namespace ZusiMeter.ZusiMeterGaugesLib.Interfaces;

/// <summary>
/// A gauge whose scale end is chosen from a list; SelectedMaximum is the index into it.
/// </summary>
public interface IDialRange
{
    uint SelectedMaximum { get; set; }
}
