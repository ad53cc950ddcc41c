namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Enumerations;

    /// <summary>
    /// Represents an LED element
    /// </summary>
    public class LED : Control
    {
        /// <summary>LED color</summary>
        public static DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(LEDColor), typeof(LED),
                new FrameworkPropertyMetadata(LEDColor.Red,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>LED status</summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(bool), typeof(LED), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the LED color
        /// </summary>
        [Category("LED")]
        public LEDColor Color
        {
            // The look comes entirely from the type-keyed default style, so Color and Status take
            // effect only through it.
            get => (LEDColor)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the LED display status
        /// </summary>
        [Category("LED")]
        public bool Status
        {
            // Unlike Color, Status carries no render flag. A change shows only through bindings or
            // triggers in the style.
            get => (bool)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Initializes static members of the <see cref="LED"/> class.
        /// </summary>
        static LED()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base
            // class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LED), new FrameworkPropertyMetadata(typeof(LED)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LED"/> class.
        /// </summary>
        public LED()
        {
        }
    }
}
