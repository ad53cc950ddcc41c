/*
 * Supplies the property-grid editor for a Gauge's boolean property. Classic-style gauges get a
 * disabled TextBlock, bound one way, that shows the value as German "present" or "absent" text.
 * Other gauges get a CheckBox bound two ways, so the user can toggle the value. Both controls bind
 * to the PropertyItem's Value rather than to the gauge itself.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Editors
{
    public class HasDigitalDisplayEditor : ITypeEditor
    {
        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // Any other instance type, null included, throws instead of producing an editor.
            if (!(propertyItem.Instance is Gauge))
                throw new InvalidOperationException("This editor can be used on objects of type Gauge only");

            FrameworkElement fe;
            Binding bind = new Binding("Value")
                {
                    Source = propertyItem,
                };

            // ClassicStyle is read once, when the editor is resolved; a later change does not swap
            // the control.
            if ((propertyItem.Instance as Gauge).ClassicStyle)
            {
                fe = new TextBlock()
                {
                    IsEnabled = false
                };
                bind.Mode = BindingMode.OneWay;
                bind.Converter = _bool2StrConverter;
                BindingOperations.SetBinding(fe, TextBlock.TextProperty, bind);
            }
            else
            {
                fe = new CheckBox();
                bind.Mode = BindingMode.TwoWay;
                BindingOperations.SetBinding(fe, CheckBox.IsCheckedProperty, bind);
            }

            fe.Margin = new Thickness(5, 0, 0, 0);

            return fe;
        }


        private static readonly Bool2StrConverter _bool2StrConverter = new Bool2StrConverter();

        private class Bool2StrConverter : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The unboxing cast needs a bool value; a null Value would throw here.
                return (bool)value ? "vorhanden" : "nicht vorhanden";
            }


            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }
    }
}
