/*
 * Gauge that registers six acceleration IDs, for the three linear and the three rotational axes,
 * as additional IDs when it is created. UpdateValue copies the stored entry for one of them into
 * Value and ignores IDs it does not hold.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges;

[DisplayName("Accelerometer")]
public class AccelerometerGauge : Gauge
{
    private static readonly ZFtdID[] ids;

    static AccelerometerGauge()
    {
        ids = new[]
        {
            ZFtdID.BeschleunigungX,
            ZFtdID.BeschleunigungY,
            ZFtdID.BeschleunigungZ,
            ZFtdID.DrehBeschleunigungX,
            ZFtdID.DrehBeschleunigungY,
            ZFtdID.DrehBeschleunigungZ
        };

        // Overriding the default style key makes WPF look for a style keyed by this type instead
        // of Gauge's.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(AccelerometerGauge),
            new FrameworkPropertyMetadata(typeof(AccelerometerGauge)));
    }

    public AccelerometerGauge()
    {
        SetAdditionalIDs(ids);
    }

    public void UpdateValue(ZFtdID id)
    {
        if (_additionalIDs.ContainsKey(id))
        {
            Value = _additionalIDs[id];
        }
    }
}
