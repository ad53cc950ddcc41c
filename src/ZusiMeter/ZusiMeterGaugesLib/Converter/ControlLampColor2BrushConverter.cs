/*
 * Turns a control lamp colour into the matching themed brush from the application resources. An
 * unknown or out-of-range value shows the lamp's off background instead.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Common;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter;

[ValueConversion(typeof(ControlLampColor), typeof(Brush))]
public class ControlLampColor2BrushConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The range check stops an enum value outside the table, including a negative one, from
		// indexing past the array.
		if ((value is ControlLampColor lampColor) && (lampColor >= 0) &&
			((int)lampColor < _brushes.Length))
		{
			return _brushes[(int)lampColor];
		}
		else
		{
			return _brushOff;
		}
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Looked up once, when the type is first used, so Application.Current must exist then. An
	/// entry is null when its key is not found. The position of each entry equals the
	/// ControlLampColor value it stands for.
	/// </summary>
	private static readonly Brush[] _brushes = new Brush[]
	{
		Application.Current.TryFindResource(GaugeColors.ControlLamp_RedBrushKey) as Brush,
		Application.Current.TryFindResource(GaugeColors.ControlLamp_YellowBrushKey) as Brush,
		Application.Current.TryFindResource(GaugeColors.ControlLamp_GreenBrushKey) as Brush,
		Application.Current.TryFindResource(GaugeColors.ControlLamp_BlueBrushKey) as Brush,
		Application.Current.TryFindResource(GaugeColors.ControlLamp_WhiteBrushKey) as Brush,
	};

	private static readonly Brush _brushOff = Application.Current.TryFindResource(GaugeColors.ControlLamp_BkgndOffBrushKey) as Brush;
}
