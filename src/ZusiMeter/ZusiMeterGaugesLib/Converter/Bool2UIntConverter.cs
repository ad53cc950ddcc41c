/*
 * Maps a bool to the uint 1 or 0 for bindings that need a number, and maps back so that any
 * non-zero uint becomes true.
 */
using System;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(bool), typeof(uint))]
public class Bool2UIntConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		=> (uint)((bool)value ? 1 : 0);

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		=> (uint)value != 0u;
}
