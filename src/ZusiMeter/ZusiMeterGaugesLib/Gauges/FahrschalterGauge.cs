/*
 * Sorts a lever position Value into a DriveLeverState relative to Neutral and maps it to a needle
 * x coordinate. It also has a settings mode for editing Maximum and Neutral. Turning
 * IsSettingsMode on enters SettingMaximum, SetSettingsModeNeutral moves on to SettingNeutral, and
 * ChangeSetting steps the value being edited by one, with ValueString mirroring it. Turning the
 * mode off reruns the sorting with the current Value.
 */
using System;
using System.Linq;
using System.Windows;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	public class FahrschalterGauge : FahrstufenGauge
	{
		public static readonly DependencyProperty HasFastBrakeProperty;
		public static readonly DependencyProperty NeutralProperty;
		public static readonly DependencyProperty IsSettingsModeProperty;
		private static readonly DependencyPropertyKey _keyState;
		public static readonly DependencyProperty StateProperty;
		private static readonly DependencyPropertyKey _keyValueString;
		public static readonly DependencyProperty ValueStringProperty;

		static FahrschalterGauge()
		{
			HasFastBrakeProperty = DependencyProperty.Register("HasFastBrake", typeof(bool), typeof(FahrschalterGauge), new PropertyMetadata(true));
			NeutralProperty = DependencyProperty.Register("Neutral", typeof(double), typeof(FahrschalterGauge), new PropertyMetadata(8.0, OnNeutralChanged, OnCoerceNeutral));
			IsSettingsModeProperty = DependencyProperty.Register("IsSettingsMode", typeof(bool), typeof(FahrschalterGauge), new PropertyMetadata(false, OnIsSettingsModeChanged));
			_keyState = DependencyProperty.RegisterReadOnly("State", typeof(DriveLeverState), typeof(FahrschalterGauge), new PropertyMetadata(DriveLeverState.Neutral));
			StateProperty = _keyState.DependencyProperty;
			_keyValueString = DependencyProperty.RegisterReadOnly("ValueString", typeof(string), typeof(FahrschalterGauge), new PropertyMetadata());
			ValueStringProperty = _keyValueString.DependencyProperty;
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FahrschalterGauge), new FrameworkPropertyMetadata(typeof(FahrschalterGauge)));
		}

		public bool HasFastBrake
		{
			get { return (bool)GetValue(HasFastBrakeProperty); }
			set { SetValue(HasFastBrakeProperty, value); }
		}

		public double Neutral
		{
			get { return (double)GetValue(NeutralProperty); }
			set { SetValue(NeutralProperty, value); }
		}

		public bool IsSettingsMode
		{
			get { return (bool)GetValue(IsSettingsModeProperty); }
			set { SetValue(IsSettingsModeProperty, value); }
		}

		public DriveLeverState State
		{
			get { return (DriveLeverState)GetValue(StateProperty); }
			private set { SetValue(_keyState, value); }
		}

		public string ValueString
		{
			get { return (string)GetValue(ValueStringProperty); }
			private set { SetValue(_keyValueString, value); }
		}


		/// <summary>
		/// Acts only in the two setting states. Maximum stays within 2..100 and Neutral within
		/// 1..Maximum-1, e.g. with Maximum 22 Neutral can rise to 21.
		/// </summary>
		public void ChangeSetting(bool increase)
		{
			if (State == DriveLeverState.SettingMaximum)
			{
				if (increase)
				{
					if (Maximum < 100)
					{
						Maximum += 1.0;
					}
				}
				else
				{
					if (Maximum > 2)
					{
						Maximum -= 1.0;
					}
				}
			}
			else if (State == DriveLeverState.SettingNeutral)
			{
				if (increase)
				{
					if (Neutral < Maximum - 1)
					{
						Neutral += 1.0;
					}
				}
				else
				{
					if (Neutral > 1)
					{
						Neutral -= 1.0;
					}
				}
			}
		}

		/// <summary>
		/// Has no effect outside settings mode, so it must follow setting IsSettingsMode to true.
		/// ValueString then switches to showing Neutral.
		/// </summary>
		public void SetSettingsModeNeutral()
		{
			if (IsSettingsMode)
			{
				State = DriveLeverState.SettingNeutral;
				ValueString = Neutral.ToString();
			}
		}


		protected override double CalcNeedlePos(double value)
		{
			double position = 0.0;
			// Braking maps 0..Neutral-1 onto 0..1; with Neutral at 1 the one brake notch 0 stays at
			// the left.
			if (State == DriveLeverState.EmergencyBrake || State == DriveLeverState.Brake)
			{
				double maxBrake = Neutral - 1.0;
				position = maxBrake > 0 ? value / maxBrake : 0.0;
			}
			else if (State == DriveLeverState.Drive)
			{
				// Drive maps Neutral+1..Maximum onto 0..1, e.g. Neutral 8 and Maximum 22 give
				// (value - 9) / 13; with Neutral at Maximum-1 the one drive notch is full right. Any
				// other state, including Neutral, leaves the needle at the left.
				double minDrive = Neutral + 1.0;
				position = this.Maximum > minDrive ? (value - minDrive) / (this.Maximum - minDrive) : 1.0;
			}

			// Clamping keeps the needle inside the dial even when value lies outside the range of
			// its state.
			position = Math.Max(0, Math.Min(1, position));
			// The needle spans 4.5 to ActualWidth - 22.5, e.g. width 227 and position 0.5 give 200
			// * 0.5 + 4.5 = 104.5.
			return (ActualWidth - 27.0) * position + 4.5;
		}

		protected override void OnMaximumChanged(double value)
		{
			base.OnMaximumChanged(value);
			// The display follows Maximum only while Maximum is the setting being edited.
			if (State == DriveLeverState.SettingMaximum)
			{
				ValueString = value.ToString();
				// Neutral's coercion ran against the old Maximum, so lowering Maximum to or below it
				// is corrected here, keeping one drive notch.
				if (Neutral > Maximum - 1) Neutral = Maximum - 1;
			}
		}

		protected override void OnValueChanged(double oldValue, double newValue)
		{
			// In settings mode State holds the setting being edited, so the lever position must
			// not overwrite it.
			if (!IsSettingsMode)
			{
				string dspText = null;
				// The checks run in order. 0 counts as an emergency brake only when HasFastBrake
				// is set; otherwise it falls to Brake like any value below Neutral. Only an exact
				// Neutral shows N, and every other state clears ValueString to null.
				if (HasFastBrake && newValue == 0)
				{
					State = DriveLeverState.EmergencyBrake;
				}
				else if (newValue < Neutral)
				{
					State = DriveLeverState.Brake;
				}
				else if (newValue == Neutral)
				{
					State = DriveLeverState.Neutral;
					dspText = "N";
				}
				else
				{
					State = DriveLeverState.Drive;
				}
				ValueString = dspText;
			}
			base.OnValueChanged(oldValue, newValue);
		}


		private static object OnCoerceNeutral(DependencyObject d, object baseValue)
		{
			return (d as FahrschalterGauge).OnCoerceNeutral((double)baseValue);
		}

		/// <summary>
		/// Clamps to 0..Maximum, e.g. 30 with Maximum 22 becomes 22. This is looser than
		/// ChangeSetting's 1..Maximum-1 bound.
		/// </summary>
		private double OnCoerceNeutral(double baseValue)
		{
			return Math.Max(0.0, Math.Min(this.Maximum, baseValue));
		}

		private static void OnNeutralChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FahrschalterGauge).OnNeutralChanged((double)e.NewValue);
		}

		private void OnNeutralChanged(double value)
		{
			// Neutral updates the display only while it is the setting being edited.
			if (State == DriveLeverState.SettingNeutral)
			{
				ValueString = value.ToString();
			}
		}

		private static void OnIsSettingsModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FahrschalterGauge).OnIsSettingsModeChanged((bool)e.NewValue);
		}

		private void OnIsSettingsModeChanged(bool value)
		{
			if (value)
			{
				State = DriveLeverState.SettingMaximum;
				ValueString = Maximum.ToString();
			}
			else
			{
				// Passing the current Value as both old and new sorts State again, replaces the
				// settings number in ValueString and reruns the base handling.
				OnValueChanged(Value, Value);
			}
		}
	}

}
