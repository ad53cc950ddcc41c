/*
 * Reduces a path to the bare file name without folder or extension, e.g. "a\b\Lok.xml" gives
 * "Lok"; null, empty or non-string input gives null.
 */
using System;
using System.IO;
using System.Windows.Data;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(string), typeof(string))]
public class ExtractFilenameConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return (!string.IsNullOrEmpty(value as string)) ? Path.GetFileNameWithoutExtension(value as string) : null;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
