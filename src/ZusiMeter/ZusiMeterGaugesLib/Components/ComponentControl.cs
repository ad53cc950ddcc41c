/*
 * Abstract base for WPF gauge components that receive simulator data. When loaded, it raises the
 * RegisterGaugeEvent routed event with itself as source. After its control template is applied, it
 * looks up a gauge template for itself and applies it. Subclasses must supply FtdID and
 * SetFtdData, while additional IDs, program IDs, resets and variant handling default to empty
 * results or no-ops. GaugeName and SelectedVariant go through protected virtual methods that
 * subclasses may override, and subclasses call OnDirty to raise Dirty.
 */
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.GaugeTemplates;
using ZusiMeter.ZusiMeterGaugesLib.Interfaces;
using ZusiMeter.ZusiMeterGaugesLib.Managers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    public abstract class ComponentControl : Control, IGauge, IGaugeControl
    {
        public abstract ZFtdID FtdID { get; set; }

        public IGauge Device => this;
        public string GaugeName => GetGaugeName();

        [DefaultValue(typeof(uint), "0")]
        public uint SelectedVariant {
            get => GetSelectedVariant();
            set => SetSelectedVariant(value);
        }

        public event EventHandler Dirty;

        public ComponentControl()
        {
            // WPF raises Loaded each time the element enters a loaded tree, so DidLoad, and with
            // it the registration event, can run more than once for one instance.
            Loaded += (s, e) => DidLoad();
        }

        public virtual void DidLoad()
        {
            // An override of DidLoad that does not call the base skips this registration event.
            RaiseEvent(new RoutedEventArgs(GaugeEventsManager.RegisterGaugeEvent, this));
        }

        public virtual IEnumerable<ZFtdID> GetAdditionalIDs()
        {
            return Enumerable.Empty<ZFtdID>();
        }
        public virtual IEnumerable<ZProgID> GetProgIDs()
        {
            return Enumerable.Empty<ZProgID>();
        }

        public abstract bool SetFtdData(FtdDataReceivedEventArgs e);

        public virtual void OnSelectedMaximumChanged(uint value) { }

        public virtual void ResetValue() { }

        public virtual void SetProgData(ProgDataReceivedEventArgs e) { }

        protected virtual string GetGaugeName()
        {
            // Example: ComponentFahrtrichtung carries DisplayName "Baugruppe Fahrtrichtung" and
            // gets that text, while a direct subclass without the attribute gets its bare type
            // name.
            var displayName = GetType().GetCustomAttributes(typeof(DisplayNameAttribute), true).FirstOrDefault() as DisplayNameAttribute;
            if (displayName != null)
            {
                return displayName.DisplayName;
            }
            return GetType().Name;
        }
        /// <summary>
        /// With these defaults SelectedVariant reads as 0 and ignores writes unless a subclass
        /// overrides both methods.
        /// </summary>
        protected virtual uint GetSelectedVariant() => 0u;
        protected virtual void SetSelectedVariant(uint value) { }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // When no gauge template comes back (null), nothing beyond the base template is
            // applied.
            var template = GaugeTemplateBase.GetGaugeTemplate(this);
            template?.ApplyTemplate(this);
        }
        protected void OnDirty() {
            Dirty?.Invoke(this, EventArgs.Empty);
        }
    }
}
