/*
 * Turns a numeric Value into display text in one of two modes. Changes to Mode, NumDecimals or
 * Value all go through one static callback to UpdateDisplay. UpdateDisplay writes the read-only
 * Display and DecilePlace properties through their private keys. TextAlignment has no callback and
 * does not change the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	public class DigitalDisplay : Control
	{
		/// <summary>
		/// The keys are private so only this class can set Display and DecilePlace; other code
		/// reads them through the public identifiers taken from the keys.
		/// </summary>
		private static readonly DependencyPropertyKey _keyDisplay;
		public static readonly DependencyProperty DisplayProperty;
		public static readonly DependencyProperty ModeProperty;
		public static readonly DependencyProperty TextAlignmentProperty;
		private static readonly DependencyPropertyKey _keyDecilePlace;
		public static readonly DependencyProperty DecilePlaceProperty;
		public static readonly DependencyProperty NumDecimalsProperty;
		public static readonly DependencyProperty ValueProperty;

		static DigitalDisplay()
		{
			_keyDisplay = DependencyProperty.RegisterReadOnly("Display", typeof(string), typeof(DigitalDisplay), new PropertyMetadata("0"));
			DisplayProperty = _keyDisplay.DependencyProperty;
			ModeProperty = DependencyProperty.Register("Mode", typeof(DigitalDisplayMode), typeof(DigitalDisplay), new PropertyMetadata(DigitalDisplayMode.Normal, new PropertyChangedCallback(OnDisplayChanged)));
			TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(DigitalDisplay), new FrameworkPropertyMetadata(TextAlignment.Right));
			_keyDecilePlace = DependencyProperty.RegisterReadOnly("DecilePlace", typeof(string), typeof(DigitalDisplay), new FrameworkPropertyMetadata("0"));
			DecilePlaceProperty = _keyDecilePlace.DependencyProperty;
			NumDecimalsProperty = DependencyProperty.Register("NumDecimals", typeof(uint), typeof(DigitalDisplay), new FrameworkPropertyMetadata((uint)0, new PropertyChangedCallback(OnDisplayChanged)));
			ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(DigitalDisplay), new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(OnDisplayChanged)));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DigitalDisplay), new FrameworkPropertyMetadata(typeof(DigitalDisplay)));
		}

		public string Display
		{
			get { return (string)GetValue(DisplayProperty); }
			private set { SetValue(_keyDisplay, value); }
		}

		public DigitalDisplayMode Mode
		{
			get { return (DigitalDisplayMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		public string DecilePlace
		{
			get { return (string)GetValue(DecilePlaceProperty); }
			private set { SetValue(_keyDecilePlace, value); }
		}

		public uint NumDecimals
		{
			get { return (uint)GetValue(NumDecimalsProperty); }
			set { SetValue(NumDecimalsProperty, value); }
		}

		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}


		/// <summary>
		/// The same callback serves all three properties. Which one changed does not matter,
		/// because UpdateDisplay rebuilds the text from the current values.
		/// </summary>
		private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DigitalDisplay).UpdateDisplay();
		}

		private void UpdateDisplay()
		{
			if (Mode == DigitalDisplayMode.Normal)
			{
				if (NumDecimals != 0)
				{
					// Format N uses the current culture and adds group separators, e.g. 1234.567
					// with NumDecimals 2 gives 1,234.57 under an English culture.
					string format = string.Format("N{0}", NumDecimals);
					Display = Value.ToString(format);
				}
				else
				{
					// Math.Round here rounds halves to even, so 2.5 shows 2 and 3.5 shows 4, with
					// no separators.
					Display = ((int)Math.Round(Value)).ToString();
				}
			}
			else
			{
				// Any mode other than Normal shows whole thousands as five digits plus one further
				// digit. For example 12345.6 gives 12, shown as 00012, and floor(123.456) = 123
				// gives DecilePlace 3. DecilePlace is written only in this branch, so in Normal
				// mode it keeps its last value.
				int ml = (int)(Value * 0.001);
				Display = ml.ToString("D5");

				ml = ((int)Math.Floor(Value * 0.01)) % 10;
				DecilePlace = ml.ToString();
			}
		}
	}
}
