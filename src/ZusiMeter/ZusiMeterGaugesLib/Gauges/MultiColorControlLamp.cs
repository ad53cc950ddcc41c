namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using Enumerations;
    using Interfaces;

    /// <summary>
    /// One ControlLamp that can have multiple colors
    /// </summary>
    public class MultiColorControlLamp : ControlLamp
    {
        /// <summary>Caption</summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(MultiColorControlLamp), new PropertyMetadata(null));

        /// <summary>Colors</summary>
        public static readonly DependencyProperty ColorsProperty =
                    DependencyProperty.Register(nameof(Colors), typeof(List<ControlLampColor>), typeof(MultiColorControlLamp),
                    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Value als int</summary>
        public static readonly DependencyProperty ValueProperty =
                    DependencyProperty.Register("Value", typeof(uint), typeof(MultiColorControlLamp),
                    new PropertyMetadata((uint)0, OnValueChanged));


        /// <summary>
        /// Caption
        /// </summary>
        [Category("ControlLamp")]
        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        /// <summary>
        /// Colors
        /// </summary>
        [Category("ControlLamp")]
        public List<ControlLampColor> Colors
        {
            get => (List<ControlLampColor>)GetValue(ColorsProperty);
            set => SetValue(ColorsProperty, value);
        }

        /// <summary>
        /// Wert (int) zur Bestimmung der LED-Farbe
        /// </summary>
        [Category("ControlLamp")]
        public uint Value
        {
            get => (uint)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string GaugeName => "Melder " + Caption;

        /// <summary>
        /// Initializes static members of the <see cref="MultiColorControlLamp"/> class.
        /// </summary>
        static MultiColorControlLamp()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base
            // class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiColorControlLamp),
                new FrameworkPropertyMetadata(typeof(MultiColorControlLamp)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColorControlLamp"/> class.
        /// </summary>
        public MultiColorControlLamp()
        {
            // Each instance gets its own list as a local value; a metadata default would be
            // shared.
            Colors = new List<ControlLampColor>();
            Loaded += (s, e) => DidLoad();
        }

        /// <summary>
        /// Updates the maximum
        /// </summary>
        /// <param name="value">Value</param>
        public static void OnSelectedMaximumChanged(uint value)
        {
        }

        /// <summary>ValueProperty changed</summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MultiColorControlLamp)?.OnValueChanged((uint)e.NewValue);
        }

        /// <summary>ValueProperty changed</summary>
        private void OnValueChanged(uint value)
        {
            // Colors has no change handler. Filling the list after Value was set takes effect only
            // at the next Value change.
            if (Colors != null && Colors.Count > 0)
            {
                // Value 0 switches the lamp off, and nonzero values pick a colour cyclically. With
                // 3 colours, 4 gives Colors[1], and 3 gives Colors[0] while the lamp stays lit.
                On = (value != 0);
                Color = Colors[(int)(value % Colors.Count)];
            }
            else
            {
                // Without colours the lamp stays off and keeps its previous Color.
                On = false;
            }
        }
    }
}
