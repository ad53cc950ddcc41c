// Stand-in for Extended.Wpf.Toolkit's PropertyGrid (not served by any registry here). It lists the
// browsable properties of SelectedObject, sorted by category and name. A property whose
// [Editor(typeof(X), …)] names an ITypeEditor gets what X.ResolveEditor returns; any other gets a
// text box that converts with the property's TypeConverter. A value changed through an editor
// raises PropertyValueChanged; [RefreshProperties(All)] builds all rows anew when its value changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject",
            typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).BuildRows()));

        public static readonly RoutedEvent PropertyValueChangedEvent = EventManager.RegisterRoutedEvent("PropertyValueChanged",
            RoutingStrategy.Bubble, typeof(PropertyValueChangedEventHandler), typeof(PropertyGrid));

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public event PropertyValueChangedEventHandler PropertyValueChanged
        {
            add { AddHandler(PropertyValueChangedEvent, value); }
            remove { RemoveHandler(PropertyValueChangedEvent, value); }
        }

        private readonly List<PropertyItem> _items = new List<PropertyItem>();

        private void BuildRows()
        {
            _items.ForEach(i => i.Detach());
            _items.Clear();
            var obj = SelectedObject;
            if (obj is null)
            {
                Content = null;
                return;
            }

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            string category = null;
            var properties = TypeDescriptor.GetProperties(obj, new Attribute[] { BrowsableAttribute.Yes })
                .Cast<PropertyDescriptor>()
                .OrderBy(p => p.Category).ThenBy(p => p.DisplayName);
            foreach (var descriptor in properties)
            {
                if (descriptor.Category != category)
                {
                    category = descriptor.Category;
                    AddRow(grid, new TextBlock { Text = category, FontWeight = FontWeights.Bold, Margin = new Thickness(2, 6, 2, 2) }, null);
                }
                var item = new PropertyItem(obj, descriptor);
                item.Edited += (oldValue, newValue) =>
                    RaiseEvent(new PropertyValueChangedEventArgs(PropertyValueChangedEvent, item, oldValue, newValue));
                // [RefreshProperties(All)]: other rows may depend on this value, so all are built anew.
                if (descriptor.Attributes[typeof(RefreshPropertiesAttribute)] is RefreshPropertiesAttribute r && r.RefreshProperties == RefreshProperties.All)
                    item.ValueChanged += () => Dispatcher.BeginInvoke(new Action(BuildRows));
                _items.Add(item);
                AddRow(grid, new TextBlock { Text = descriptor.DisplayName, ToolTip = descriptor.Description, Margin = new Thickness(2) }, CreateEditor(item));
            }
            Content = new ScrollViewer { Content = grid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private static void AddRow(Grid grid, FrameworkElement label, FrameworkElement editor)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(label, grid.RowDefinitions.Count - 1);
            grid.Children.Add(label);
            if (editor is null)
            {
                Grid.SetColumnSpan(label, 2);
                return;
            }
            Grid.SetRow(editor, grid.RowDefinitions.Count - 1);
            Grid.SetColumn(editor, 1);
            grid.Children.Add(editor);
        }

        private static FrameworkElement CreateEditor(PropertyItem item)
        {
            var attribute = item.PropertyDescriptor.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            var editorType = attribute is null ? null : Type.GetType(attribute.EditorTypeName);
            if (editorType is not null && typeof(ITypeEditor).IsAssignableFrom(editorType))
                return ((ITypeEditor)Activator.CreateInstance(editorType)).ResolveEditor(item);

            // Every property without an ITypeEditor gets a text box in this stub; the toolkit's
            // PropertyGrid instead picks a default editor by the property's type, such as a check
            // box for bool and a combo box for an enum.
            var textBox = new TextBox { IsReadOnly = item.PropertyDescriptor.IsReadOnly, Margin = new Thickness(5, 0, 0, 0) };
            BindingOperations.SetBinding(textBox, TextBox.TextProperty, new Binding(nameof(PropertyItem.Value))
            {
                Source = item,
                Mode = item.PropertyDescriptor.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                Converter = new TextConverter(item.PropertyDescriptor)
            });
            return textBox;
        }

        /// <summary>
        /// Text in the current culture both ways; text the converter rejects leaves the value as it is,
        /// a value it cannot write shows as ToString.
        /// </summary>
        private class TextConverter : IValueConverter
        {
            private readonly TypeConverter _converter;
            private readonly Type _type;

            public TextConverter(PropertyDescriptor descriptor)
            {
                _converter = descriptor.Converter;
                _type = descriptor.PropertyType;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                try
                {
                    return _converter.ConvertToString(null, CultureInfo.CurrentCulture, value);
                }
                catch (Exception)
                {
                    return value?.ToString();
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                try
                {
                    // A property of type object (a control's Content) takes the text itself.
                    return _type == typeof(object) ? value : _converter.ConvertFromString(null, CultureInfo.CurrentCulture, (string)value);
                }
                catch (Exception)
                {
                    return Binding.DoNothing;
                }
            }
        }
    }

    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        public object OldValue { get; }
        public object NewValue { get; }

        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
