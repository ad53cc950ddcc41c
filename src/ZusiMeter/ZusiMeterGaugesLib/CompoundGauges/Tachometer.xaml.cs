/*
 * Speedometer control that wraps an inner device gauge; SelectedMaximum is an index into the
 * Maxima list. Every change of that index passes through coercion, which clamps it into the list,
 * and then a change callback. The callback raises Dirty and copies the chosen value into
 * device.Maximum. Changes can come from the plus/minus knob, a binding or the reconciliation on
 * load. On load the gauge template is applied to both the wrapper and device, and the index is
 * moved to match the maximum the device already has.
 */
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Interaktionslogik für Tachometer.xaml
    /// </summary>
    public partial class Tachometer : IGaugeControl, IDialRange
    {
        /// <summary>
        /// Default Maxima, the selectable top speeds in km/h order; SelectedMaximum is an index
        /// into Maxima, so with these index 0 is 100 and index 6 is 300.
        /// </summary>
        private static readonly double[] _maxima = [100, 120, 140, 160, 200, 250, 300];

        public static readonly DependencyProperty HasKilometerCounterProperty = DependencyProperty.Register(nameof(HasKilometerCounter), typeof(bool), typeof(Tachometer), new PropertyMetadata(false));
        public static readonly DependencyProperty IndicatorProperty = DependencyProperty.Register(nameof(Indicator), typeof(IndicatorType), typeof(Tachometer), new PropertyMetadata(IndicatorType.Off));
        /// <summary>
        /// WPF shares one default value across all instances, so every Tachometer left on the
        /// default uses the same list object; coercion replaces null or empty lists with a fresh
        /// copy of the defaults.
        /// </summary>
        public static readonly DependencyProperty MaximaProperty = DependencyProperty.Register(nameof(Maxima), typeof(List<double>), typeof(Tachometer), new PropertyMetadata(_maxima.ToList(), OnMaximaChanged, OnCoerceMaxima));
        /// <summary>
        /// Coercion runs before the change callback, so the callback receives an index inside
        /// Maxima.
        /// </summary>
        public static readonly DependencyProperty SelectedMaximumProperty = DependencyProperty.Register(nameof(SelectedMaximum), typeof(uint), typeof(Tachometer), new PropertyMetadata(0u, OnSelectedMaximumChanged, OnCoerceSelectedMaximum));
        /// <summary>
        /// A variant change only raises Dirty and does not touch device here.
        /// </summary>
        public static readonly DependencyProperty SelectedVariantProperty = DependencyProperty.Register(nameof(SelectedVariant), typeof(uint), typeof(Tachometer), new PropertyMetadata(0u, (d, e) => (d as Tachometer).OnDirty()));

        [Category("Tachometer")]
        public bool HasKilometerCounter
        {
            get { return (bool)GetValue(HasKilometerCounterProperty); }
            set { SetValue(HasKilometerCounterProperty, value); }
        }

        [Category("Tachometer")]
        public IndicatorType Indicator
        {
            get { return (IndicatorType)GetValue(IndicatorProperty); }
            set { SetValue(IndicatorProperty, value); }
        }

        [Category("Tachometer")]
        public List<double> Maxima
        {
            get { return (List<double>)GetValue(MaximaProperty); }
            set { SetValue(MaximaProperty, value); }
        }

        [Category("Tachometer")]
        public uint SelectedMaximum
        {
            get { return (uint)GetValue(SelectedMaximumProperty); }
            set { SetValue(SelectedMaximumProperty, value); }
        }
        public uint SelectedVariant
        {
            get { return (uint)GetValue(SelectedVariantProperty); }
            set { SetValue(SelectedVariantProperty, value); }
        }

        public IGauge Device => device;
        public string GaugeName => "Tachometer";
        public bool IsSelected { get; set; }

        public event EventHandler Dirty;

        public Tachometer()
        {
            InitializeComponent();
            // Template application and maximum reconciliation wait for Loaded, after
            // InitializeComponent has run.
            Loaded += (s, e) => DidLoad();
        }
        protected void OnDirty() {
            Dirty?.Invoke(this, EventArgs.Empty);
        }

        private void KnobVariants_SelectedNotchChanged(object sender, SelectedNotchEventArgs e)
        {
            // Notch 0 shows the kilometer counter; every other notch hides it.
            device.HasKilometerCounter = e.SelectedNotch == 0;
        }

        private void PlusMinusKnob_Tick(object sender, PlusMinusKnobEventArgs e)
        {
            // Every knob press clears the device overflow, even when the index is already at an
            // end and nothing else changes.
            device.ClearOverflow();

            if (e.Upwards)
            {
                // Stops at the last entry of Maxima; pressing up at 300 does nothing.
                if (SelectedMaximum < Maxima.Count - 1)
                {
                    // The prefix increment writes SelectedMaximum, whose change callback already
                    // sets device.Maximum, so this assignment repeats the same value. Example:
                    // index 2 (140) becomes 3, giving 160.
                    device.Maximum = Maxima[(int)++SelectedMaximum];
                }
            }
            else
            {
                if (SelectedMaximum != 0)
                {
                    // Stops at index 0. Example: index 1 (120) becomes 0, giving 100.
                    device.Maximum = Maxima[(int)--SelectedMaximum];
                }
            }
        }
        private void DidLoad()
        {
            IGaugeTemplate template = GaugeTemplates.GaugeTemplateBase.GetGaugeTemplate(this);
            template?.ApplyTemplate(this);
            // The same template is applied to device as well, so both the wrapper and the inner
            // gauge carry its settings.
            template?.ApplyTemplate(device);

            var value = device.Maximum;
            // A device maximum that is already set wins over the stored index. Example: with 160
            // on the device and index 0, the loop finds 160 at index 3 and moves the index there,
            // which re-sets the same maximum through the callback.
            if (value != Maxima[(int)SelectedMaximum])
            {
                bool found = false;
                for (int i = 0; i < Maxima.Count; i++)
                {
                    if (Maxima[i] == value)
                    {
                        SelectedMaximum = (uint)i;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // A maximum not in the list falls back to its first entry, and the index
                    // with it.
                    SelectedMaximum = 0;
                    // Set explicitly because assigning 0 when the index is already 0 raises no
                    // change callback, so device.Maximum would otherwise keep the unlisted value.
                    device.Maximum = Maxima[0];
                }
            }
        }

        private static void OnMaximaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Tachometer).OnMaximaChanged(e.NewValue as List<double>);
        }
        private void OnMaximaChanged(List<double> value)
        {
            // Keeps the index on the last entry when the new list is shorter, so index 5 with a
            // three-entry list becomes 2; coercion guarantees at least one entry, so Count - 1 is
            // never negative.
            if (SelectedMaximum >= value.Count)
                SelectedMaximum = (uint)Math.Max(0, value.Count - 1);
        }

        private static object OnCoerceMaxima(DependencyObject d, object baseValue)
        {
            return OnCoerceMaxima((List<double>)baseValue);
        }
        private static List<double> OnCoerceMaxima(List<double> baseValue)
        {
            // A null or empty list would leave no index to select, so it falls back to a new copy
            // of the defaults.
            return baseValue is null || baseValue.Count < 1 ? _maxima.ToList() : baseValue;
        }

        private static object OnCoerceSelectedMaximum(DependencyObject d, object baseValue)
        {
            return (d as Tachometer).OnCoerceSelectedMaximum((uint)baseValue);
        }
        private uint OnCoerceSelectedMaximum(uint baseValue)
        {
            // Clamps into 0..Count-1 using int arithmetic: 9 with seven entries becomes 6, and
            // values above int.MaxValue turn negative in the cast and clamp to 0.
            return (uint)Math.Max(0, Math.Min(Maxima.Count - 1, (int)baseValue));
        }

        private static void OnSelectedMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Tachometer).OnSelectedMaximumChanged((uint)e.NewValue);
        }
        private void OnSelectedMaximumChanged(uint value)
        {
            OnDirty();
            // The index has already been coerced, so this lookup stays inside Maxima.
            device.Maximum = Maxima[(int)value];
        }
    }
}
