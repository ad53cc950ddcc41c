/*
 * Provides the base for linear gauges. When the template is applied, it finds an optional
 * plus/minus knob part, whose ticks go to the virtual StepMaximum hook, and a trench rectangle
 * part that the template must contain. Any gauge template attached to the control then applies
 * itself. Each change to the AltIDs collection is passed on to SetAdditionalIDs. A left click
 * switches between two additional IDs, but only when exactly two are present.
 */
using System.Linq;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using GaugeTemplates;
    using Interfaces;
    using Sovoma.WPF;
    using Utils;
    using ZusiFahrpultLib;

    /// <summary>
    /// Base class for linear gauges
    /// </summary>
    [TemplatePart(Name = "PART_Trench", Type = typeof(Rectangle))]
    [TemplatePart(Name = "PART_PlusMinusKnob", Type = typeof(PlusMinusKnob))]
    public class LinearGaugeBase : Gauge
    {
        /// <summary>AltIDs</summary>
        public static readonly DependencyProperty AltIDsProperty =
            DependencyProperty.Register(nameof(AltIDs), typeof(ObservableCollection<ZFtdID>), typeof(LinearGaugeBase),
                new PropertyMetadata(null));

        /// <summary>HasUpDown</summary>
        public static readonly DependencyProperty HasUpDownProperty =
            DependencyProperty.Register(nameof(HasUpDown), typeof(bool), typeof(LinearGaugeBase),
                new PropertyMetadata(false));

        /// <summary>
        /// Index, 0 or 1, of the additional ID now shown; each qualifying left click flips it.
        /// </summary>
        private uint _curIndex = 0;
        /// <summary>Plus/minus knob template part</summary>
        protected PlusMinusKnob _plusMinusKnob = null;
        /// <summary>Trench</summary>
        protected Rectangle _trench = null;

        /// <summary>
        /// AltIDs
        /// </summary>
        [Category("Instrument")]
        public ObservableCollection<ZFtdID> AltIDs
        {
            get => (ObservableCollection<ZFtdID>)GetValue(AltIDsProperty);
            set => SetValue(AltIDsProperty, value);
        }

        /// <summary>
        /// HasUp or Down
        /// </summary>
        [Category("Instrument")]
        public bool HasUpDown
        {
            get => (bool)GetValue(HasUpDownProperty);
            set => SetValue(HasUpDownProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGaugeBase"/> class.
        /// </summary>
        public LinearGaugeBase()
        {
            var ids = new ObservableCollection<ZFtdID>();
            // Only this initial collection is subscribed here; each add or remove in it passes the
            // whole AltIDs collection again to SetAdditionalIDs.
            ids.CollectionChanged += (s, e) => { SetAdditionalIDs(AltIDs); };
            SetValue(AltIDsProperty, ids);

            MouseLeftButtonDown += LinearGaugeBase_MouseLeftButtonDown;
        }

        /// <summary>OnApplyTemplate</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var template = Template;
            if (template != null)
            {
                // The plus/minus knob is optional; when present, its ticks are forwarded to
                // StepMaximum.
                _plusMinusKnob = template.FindName("PART_PlusMinusKnob", this) as PlusMinusKnob;
                if (_plusMinusKnob != null)
                {
                    _plusMinusKnob.Tick += PlusMinusKnob_Tick;
                }

                // Unlike the knob above, the trench is looked up as a mandatory template part.
                _trench = ControlTemplateEx.FindMandatoryTemplatePart<Rectangle>(template, "PART_Trench", this);
            }

            // This runs even when Template is null, after any template parts have been resolved.
            IGaugeTemplate t = GaugeTemplateBase.GetGaugeTemplate(this);

            if (t == null) return;
            t.ApplyTemplate(this);
        }

        /// <summary>Steps the selectable maximum up or down</summary>
        protected virtual void StepMaximum(bool upwards)
        {
        }

        private void LinearGaugeBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With any other count of additional IDs the click does nothing.
            if (_additionalIDs.Count == 2)
            {
                // Masking with 1 makes the index alternate: 0 becomes 1, and 1 becomes 2 & 1 = 0.
                _curIndex = (_curIndex + 1) & 1;
                FtdID = _additionalIDs.Keys.ElementAt((int)_curIndex);
                // Value is read under the same key that was just assigned to FtdID.
                Value = _additionalIDs[_additionalIDs.Keys.ElementAt((int)_curIndex)];
                // Selecting the second key sets IsSteuerwagen to true; the first key sets it back
                // to false.
                IsSteuerwagen = _curIndex == 1;
                AppHelper.BringZusiToFront();
            }
        }

        private void PlusMinusKnob_Tick(object sender, PlusMinusKnobEventArgs e)
        {
            // Tick direction is passed straight to StepMaximum, which does nothing unless a
            // subclass overrides it.
            StepMaximum(e.Upwards);
        }
    }
}
