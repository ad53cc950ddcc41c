/*
 * Route-kilometre gauge that adds no logic beyond loading its XAML and what
 * DigitalGaugeControlBase provides.
 */
using ZusiMeter.ZusiMeterGaugesLib.DigitalGauges;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für DigitalStreckenKm.xaml
    /// </summary>
    public partial class DigitalStreckenKm : DigitalGaugeControlBase
    {
        public DigitalStreckenKm()
        {
            InitializeComponent();
        }
    }
}
