/*
 * Shows a brake setting as a short label by using the enum's numeric value as an index into a
 * fixed table, and turns a label back into a setting by searching that table.
 */
using System;
using System.Windows.Data;
using ZusiKlassenLib.Vehicle;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(Bremsstellung), typeof(string))]
public class Bremsstellung2StringConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Anything that is not a Bremsstellung falls back to 0, which is shown as "---".
		var bs = (value is Bremsstellung b) ? b : 0;
		return _strings[(int)bs];
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (value is string text)
		{
			for (int pos = 0; pos < _strings.Length; pos++)
			{
				if (string.Compare(_strings[pos], text) == 0)
				{
					return (Bremsstellung)pos;
				}
			}
		}

		// A label that is not in the table, or a value that is not a string, gives setting 0.
		return (Bremsstellung)0;
	}

	/// <summary>
	/// A position in this table equals the enum's numeric value in both directions, so the order
	/// must follow the enum.
	/// </summary>
	private static readonly string[] _strings = new string[]
	{
		"---",
		"G",
		"P",
		"P+Mg",
		"R",
		"R+Mg",
	};
}
