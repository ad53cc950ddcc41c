/*
 * Shared base for the digital compound gauges: it adds a bindable Style property and two
 * push-button handlers that flip IsSteuerwagen or step SelectedVariant on a press, calling
 * AppHelper.BringZusiToFront after each.
 */
using System.Windows;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Utils;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    public class DigitalGaugeControlBase : GaugeControlBase
    {
        public Style GaugeStyle
        {
            get => (Style)GetValue(GaugeStyleProperty);
            set => SetValue(GaugeStyleProperty, value);
        }
        /// <summary>
        /// Registered with a null default, so GaugeStyle stays null until a style is set.
        /// </summary>
        public static readonly DependencyProperty GaugeStyleProperty =
            DependencyProperty.Register(nameof(GaugeStyle), typeof(Style), typeof(DigitalGaugeControlBase), new PropertyMetadata(null));

        public DigitalGaugeControlBase()
        {
        }

        /// <summary>
        /// Acts on the press only (Pushed true), not on the release, so one press flips
        /// IsSteuerwagen once.
        /// </summary>
        protected void PB_Steuerwagen_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed)
            {
                IsSteuerwagen = !IsSteuerwagen;
                AppHelper.BringZusiToFront();
            }
        }

        protected void PB_Variants_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            if (e.Pushed)
            {
                uint count = CountVariants;
                // Wraps round modulo CountVariants, e.g. with 3 variants 0→1→2→0; a count of 0
                // leaves SelectedVariant as it is and avoids a division by zero.
                if (count is not 0) SelectedVariant = (SelectedVariant + 1) % count;
                AppHelper.BringZusiToFront();
            }
        }
    }
}
