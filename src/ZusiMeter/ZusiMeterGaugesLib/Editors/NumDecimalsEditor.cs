/*
 * Property grid editor for a gauge's decimal count. For gauges with a digital display it returns
 * an integer spinner bound two-way to the grid item's value through the uint/int converter.
 * Otherwise it returns a disabled text saying the setting is not available.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.Editors;

public class NumDecimalsEditor : ITypeEditor
{
	/// <summary>
	/// Bridges the uint property to the int-typed IntegerUpDown. A negative or emptied value leaves
	/// the property as it is.
	/// </summary>
	private static readonly UInt2IntConverter _uint2IntConverter = new();

	private class UInt2IntConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (int)(uint)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value is int i && i >= 0 ? (uint)i : Binding.DoNothing;
		}
	}

	public FrameworkElement ResolveEditor(PropertyItem propertyItem)
	{
		// Only Gauge instances are handled; any other object shown in the grid makes this throw.
		if (propertyItem.Instance is not Gauge gauge)
			throw new InvalidOperationException("This editor can be used on objects of type Gauge only");

		FrameworkElement res;
		if (gauge.HasDigitalDisplay)
		{
			Binding binding = new Binding(nameof(propertyItem.Value))
			{
				Source = propertyItem,
				Converter = _uint2IntConverter,
				Mode = BindingMode.TwoWay
			};
			res = new Xceed.Wpf.Toolkit.IntegerUpDown();
			BindingOperations.SetBinding(res, Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty, binding);
		}
		else
		{
			res = new TextBlock()
			{
				IsEnabled = false,
				Text = "nicht verfügbar"
			};
		}
		// Applied to either result, so both line up the same way in the grid.
		res.Margin = new Thickness(5, 0, 0, 0);

		return res;
	}
}
