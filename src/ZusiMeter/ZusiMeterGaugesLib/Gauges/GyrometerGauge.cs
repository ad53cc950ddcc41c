namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

using System.ComponentModel;
using System.Windows;

using ZusiFahrpultLib;

/// <summary>
/// Represents a gyrometer speed gauge control.
/// </summary>
/// <seealso cref="Gauge" />
[DisplayName("Gyrometer")]
public class GyrometerGauge : Gauge
{
    /// <summary>
    /// Data IDs shared by every instance; both engine-speed IDs are registered so either one can
    /// drive the needle.
    /// </summary>
    private static readonly ZFtdID[] ids;

    /// <summary>
    /// Initializes the <see cref="GyrometerGauge"/> class.
    /// </summary>
    static GyrometerGauge()
    {
        ids = new[]
        {
            ZFtdID.Motordrehzahl,
            ZFtdID.SteuerwagenMotordrehzahl
        };

        DefaultStyleKeyProperty.OverrideMetadata(typeof(GyrometerGauge),
            new FrameworkPropertyMetadata(typeof(GyrometerGauge)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GyrometerGauge"/> class.
    /// </summary>
    public GyrometerGauge()
    {
        SetAdditionalIDs(ids);
    }

    /// <summary>
    /// Updates the value.
    /// </summary>
    /// <param name="id">The ZusiFahrtdatenID.</param>
    public void UpdateValue(ZFtdID id)
    {
        // Only IDs registered through SetAdditionalIDs are present, so an unrelated ID leaves
        // Value unchanged instead of throwing.
        if (_additionalIDs.ContainsKey(id))
        {
            Value = _additionalIDs[id];
        }
    }
}
