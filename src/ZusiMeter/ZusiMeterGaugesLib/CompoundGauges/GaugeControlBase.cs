using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using Sovoma.WPF;

namespace ZusiMeter.ZusiMeterGaugesLib.CompoundGauges
{
    /// <summary>
    /// Provides a base class for zusi gauges
    /// </summary>
    public class GaugeControlBase : UserControl, IGaugeControl
    {
        #region TemplateDefinitions
        #region CountVariantsProperty

        /// <summary>Identifies the CountVariants property</summary>
        public static readonly DependencyProperty CountVariantsProperty = DependencyProperty.Register("CountVariants", typeof(UInt32), typeof(GaugeControlBase), new PropertyMetadata((UInt32)0, (d, e) => (d as GaugeControlBase).HasVariants = (UInt32)e.NewValue > 0));

        /// <summary>Number of variants to display</summary>
        [Category("Instrument")]
        public UInt32 CountVariants
        {
            get { return (UInt32)GetValue(CountVariantsProperty); }
            set { SetValue(CountVariantsProperty, value); }
        }
        #endregion
        #region HasSteuerwagenButtonProperty

        /// <summary>Identifies the HasSteuerwagenButton property</summary>
        public static readonly DependencyProperty HasSteuerwagenButtonProperty = DependencyProperty.Register("HasSteuerwagenButton", typeof(Boolean), typeof(GaugeControlBase), new PropertyMetadata(true));

        /// <summary>Display a steuerwagen toggle button, if enabled</summary>
        [Category("Instrument")]
        public Boolean HasSteuerwagenButton
        {
            get { return (Boolean)GetValue(HasSteuerwagenButtonProperty); }
            set { SetValue(HasSteuerwagenButtonProperty, value); }
        }
        #endregion
        #region HasVariantsProperty

        /// <summary>
        /// Read-only key: HasVariants is only set from the CountVariants callback, so it follows
        /// CountVariants and cannot be set from outside.
        /// </summary>
        private static readonly DependencyPropertyKey _keyHasVariants = DependencyProperty.RegisterReadOnly(
                        "HasVariants", typeof(Boolean), typeof(GaugeControlBase),
            new PropertyMetadata(false));

        /// <summary>Identifies the HasVariants property</summary>
        public static readonly DependencyProperty HasVariantsProperty = _keyHasVariants.DependencyProperty;

        /// <summary>If true the gauge has variants</summary>
        public Boolean HasVariants
        {
            get { return (Boolean)GetValue(HasVariantsProperty); }
            private set { SetValue(_keyHasVariants, value); }
        }
        #endregion
        #region IsSteuerwagenProperty

        /// <summary>Identifies the IsSteuerwagen property</summary>
        public static readonly DependencyProperty IsSteuerwagenProperty = DependencyProperty.Register("IsSteuerwagen", typeof(Boolean), typeof(GaugeControlBase), new PropertyMetadata(false, new PropertyChangedCallback(OnIsSteuerwagenChanged)));
                private static void OnIsSteuerwagenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
                {
                    (d as GaugeControlBase).OnIsSteuerwagenChanged((Boolean)e.NewValue);
                }

        /// <summary>Determines if the instrument is steuerwagen or not</summary>
        [Category("Instrument")]
        public Boolean IsSteuerwagen
        {
            get { return (Boolean)GetValue(IsSteuerwagenProperty); }
            set { SetValue(IsSteuerwagenProperty, value); }
        }
        #endregion
        #region SelectedVariantProperty

        /// <summary>Identifies the SelectedVariant property</summary>
        public static readonly DependencyProperty SelectedVariantProperty = DependencyProperty.Register("SelectedVariant", typeof(uint), typeof(GaugeControlBase), new PropertyMetadata((UInt32)0, new PropertyChangedCallback(OnSelectedVariantChanged)));
                private static void OnSelectedVariantChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
                {
                    (d as GaugeControlBase).OnSelectedVariantChanged((UInt32)e.NewValue);
                }

        /// <summary>
        /// Get or set the selected variant
        /// </summary>
        [Category("Instrument")]
        public UInt32 SelectedVariant
        {
            get { return (UInt32)GetValue(SelectedVariantProperty); }
            set { SetValue(SelectedVariantProperty, value); }
        }
        #endregion
        #endregion

        #region Fields

        /// <summary>
        /// Stays null until DidLoad or OnApplyTemplate runs, and again if neither finds a child
        /// named "device".
        /// </summary>
        private IGauge _device = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the control.
        /// </summary>
        public GaugeControlBase()
        {
            // Named children are not reachable in the constructor, so device lookup waits for
            // Loaded.
            Loaded += (s, e) => DidLoad();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Informs listeners that the value of the control changed
        /// </summary>
        public event EventHandler Dirty;

        #endregion

        #region GaugeControlBase

        #region protected virtual

        /// <summary>
        /// Called after OnLoad - no inner controls available on .ctor so do it here
        /// </summary>
        protected virtual void DidLoad()
        {
            // Applies a template attached to this control both to itself and to its inner gauge;
            // if no template is attached, only the device is looked up.
            var template = GaugeTemplateBase.GetGaugeTemplate(this);

            template?.ApplyTemplate(this);

            // Subclasses depend on the XAML child being named "device"; renaming it leaves Device
            // null.
            var device = this.FindNamedChild("device") as IGauge;

            if (device != null) template?.ApplyTemplate(device);
            // Loaded can run more than once; each run repeats the template and overwrites Device.
            Device = device;
        }

        /// <summary>
        /// Called by framework
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A control without a template ends with Device null, even if DidLoad found one
            // earlier.
            IGauge device = null;

            base.OnApplyTemplate();

            if (Template != null)
            {
                var template = GaugeTemplateBase.GetGaugeTemplate(this);

                template?.ApplyTemplate(this);

                device = Template.FindName("device", this) as IGauge;

                if (device != null) template?.ApplyTemplate(device);
            }

            Device = device;
        }

        /// <summary>
        /// Returns the gauge name
        /// </summary>
        /// <returns></returns>
        protected virtual String GetGaugeName()
        {
            // Prefers the DisplayName of the inner gauge type, then falls back to this control's
            // type name.
            if (Device != null)
            {
                if (Device.GetType().GetCustomAttributes(typeof(DisplayNameAttribute), true).FirstOrDefault() is DisplayNameAttribute attribute)
                {
                    return attribute.DisplayName;
                }
            }

            return GetType().Name;
        }

        /// <summary>
        /// Triggers
        /// </summary>
        protected void OnDirty() => Dirty?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Called after setting SelectedVariant OR IsSteuerwagen
        /// </summary>
        /// <param name="value">
        /// MSB:    position in flowmeter
        /// LSB:    steuerwagen yes/no
        /// </param>
        protected virtual void UpdateDevice(UInt32 value) { }

        #endregion
        #endregion

        #region IGaugeControl Members
        /// <summary>
        /// Gets the device
        /// </summary>
        public IGauge Device
        {
            // Private setter: only template application assigns the device.
            get { return _device; }
            private set { _device = value; }
        }

        /// <summary>
        /// Returns the gauge name
        /// </summary>
        public String GaugeName => GetGaugeName();
        #endregion

        #region PropertyChangedCallback

        /// <summary>
        /// Called after IsSteuerwagen has changed -- call UpdateDevice dependent on value
        /// </summary>
        /// <param name="value"></param>
        private void OnIsSteuerwagenChanged(Boolean value)
        {
            // Listeners are told before the device is updated, so they may see the old state.
            OnDirty();
            // Combines the stored variant with the new flag, e.g. variant 3 with control car on
            // gives 3 << 1 | 1 = 7.
            UpdateDevice(SelectedVariant << 1 | (uint)(value ? 1 : 0));
        }

        /// <summary>
        /// Called after SelectedVariant has changed -- call UpdateDevice dependent on value
        /// </summary>
        /// <param name="value"></param>
        private void OnSelectedVariantChanged(UInt32 value)
        {
            // Variants are limited to 31 bits; the top bit is lost in the shift.
            OnDirty();
            // Reuses the current control-car flag, so switching variants keeps the mode.
            UpdateDevice(value << 1 | (uint)(IsSteuerwagen ? 1 : 0));
        }
        #endregion
    }
}
