/*
 * Gives the German display text for the drive lever state in the first bound value. States without
 * a text give null, which leaves the text empty.
 */
using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

public class DriveLeverState2TextConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The unboxing cast throws unless the first value is a boxed DriveLeverState.
		var state = (DriveLeverState)values[0];

		return state switch
		{
			DriveLeverState.Brake => "Bremsen",
			DriveLeverState.Drive => "Fahren",
			DriveLeverState.EmergencyBrake => "Schnellbremsung",
			DriveLeverState.SettingMaximum => "höchste Schaltstufe",
			DriveLeverState.SettingNeutral => "Schaltstufe neutral",
			_ => null,
		};
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
