/*
 * Compound gauge control with no behavior beyond loading its XAML layout.
 */
namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public partial class BrakeManometer : GaugeControlBase
    {
        public BrakeManometer()
        {
            InitializeComponent();
        }
    }
}
