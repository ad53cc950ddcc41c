// Stand-in for Extended.Wpf.Toolkit's PropertyItem (not served by any registry here): one row of the
// PropertyGrid. Value follows the property of Instance; a Value set by an editor is written to the
// property, and only such a write counts as an edit.
using System;
using System.ComponentModel;
using System.Windows;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyItem : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(object), typeof(PropertyItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((PropertyItem)d).OnValueChanged(e.OldValue, e.NewValue)));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public string DisplayName => PropertyDescriptor.DisplayName;

        /// <summary>
        /// Raised after an editor's value was written to the property: (old value, new value).
        /// </summary>
        internal event Action<object, object> Edited;

        /// <summary>
        /// Raised on every change of Value, whether an editor or the property made it.
        /// </summary>
        internal event Action ValueChanged;

        private bool _fromSource;

        public PropertyItem(object instance, PropertyDescriptor descriptor)
        {
            Instance = instance;
            PropertyDescriptor = descriptor;
            ReadSource(null, EventArgs.Empty);
            descriptor.AddValueChanged(instance, ReadSource);
        }

        internal void Detach() => PropertyDescriptor.RemoveValueChanged(Instance, ReadSource);

        private void ReadSource(object sender, EventArgs e)
        {
            _fromSource = true;
            Value = PropertyDescriptor.GetValue(Instance);
            _fromSource = false;
        }

        private void OnValueChanged(object oldValue, object newValue)
        {
            ValueChanged?.Invoke();
            if (_fromSource)
                return;
            try
            {
                PropertyDescriptor.SetValue(Instance, newValue);
            }
            catch (Exception)
            {
                // A value the property refuses puts the editor back to the property's value.
                ReadSource(null, EventArgs.Empty);
                return;
            }
            Edited?.Invoke(oldValue, newValue);
        }
    }
}
