/*
 * Digital readout gauge that adds two behaviours to the base gauge: a left click toggles between
 * exactly two additional data IDs, and force values switch between an N and a kN display. Extra
 * IDs are kept in the AltIDs collection, and each change to it is handed to SetAdditionalIDs. Once
 * Unit is set to a force unit, each incoming data set runs SwitchUnit after the base class has
 * stored the value. A one-shot 2 s timer throttles switching, and a request made during the wait
 * is parked in _pendingAction.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;

namespace ZusiMeter.ZusiMeterGaugesLib.DigitalGauges;

public partial class DigitalGauge : Gauge
{
	static DigitalGauge()
	{
		AltIDsProperty = DependencyProperty.Register(nameof(AltIDs), typeof(ObservableCollection<ZFtdID>),
			typeof(DigitalGauge), new PropertyMetadata(null));

		DefaultStyleKeyProperty.OverrideMetadata(typeof(DigitalGauge), new FrameworkPropertyMetadata(typeof(DigitalGauge)));

		UnitProperty.AddOwner(typeof(DigitalGauge), new FrameworkPropertyMetadata(OnUnitChanged));
	}

	public DigitalGauge()
	{
		ObservableCollection<ZFtdID> col = new ObservableCollection<ZFtdID>();
		// The handler is attached before the collection is stored, so every later add or remove
		// reaches SetAdditionalIDs.
		col.CollectionChanged += (s, e) =>
		{
			SetAdditionalIDs(AltIDs);
		};
		SetValue(AltIDsProperty, col);

		MouseLeftButtonDown += DigitalGauge_MouseLeftButtonDown;

		// One-shot: the timer runs once per Start, and TimerUnitSwitch_Elapsed decides whether to
		// start it again.
		_timerUnitSwitch.AutoReset = false;
		_timerUnitSwitch.Elapsed += TimerUnitSwitch_Elapsed;
	}

	[Category("Instrument")]
	public ObservableCollection<ZFtdID> AltIDs
	{
		get { return (ObservableCollection<ZFtdID>)GetValue(AltIDsProperty); }
		set { SetValue(AltIDsProperty, value); }
	}
}

partial class DigitalGauge
{
	public static readonly DependencyProperty AltIDsProperty;
}

partial class DigitalGauge
{
	private readonly System.Timers.Timer _timerUnitSwitch = new(2000);
	private bool _unitSwitchEnabled = true;

	public override bool SetFtdData(FtdDataReceivedEventArgs e)
	{
		bool res = base.SetFtdData(e);

		// Runs after base.SetFtdData so that SwitchUnit tests the newly stored Value; stays null
		// until a force unit is set.
		_switchUnit?.Invoke();

		return res;
	}

	private void DigitalGauge_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		if (_additionalIDs.Count == 2)
		{
			// Toggles 0 to 1 and 1 to 0, picking the first or second key; index 1 also sets
			// IsSteuerwagen.
			_curIndex = (_curIndex + 1) & 0x00000001;

			FtdID = _additionalIDs.Keys.ElementAt((int)_curIndex);
			Value = _additionalIDs[_additionalIDs.Keys.ElementAt((int)_curIndex)];

			IsSteuerwagen = _curIndex == 1;
		}
	}

	private void TimerUnitSwitch_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
	{
		// System.Timers.Timer raises Elapsed on a worker thread, so the work is moved to the UI
		// thread that owns the dependency properties.
		Dispatcher.Invoke(() =>
		{
			_pendingAction?.Invoke();
			// A parked switch that ran blocks the next one for another 2 s, like any switch.
			_unitSwitchEnabled = _pendingAction == null;
			if (!_unitSwitchEnabled)
			{
				_timerUnitSwitch.Start();
			}
			_pendingAction = null;
		});
	}

	private static void OnUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		(d as DigitalGauge)?.OnUnitChanged((Enumerations.MeasuringUnit)e.NewValue);
	}

	private void OnUnitChanged(Enumerations.MeasuringUnit value)
	{
		if (value == Enumerations.MeasuringUnit.Kraft || value == Enumerations.MeasuringUnit.Kraftx1000)
		{
			// From then on every data update checks the unit. The SwitchDisplayTo methods set Unit
			// again, which only reassigns this same delegate.
			_switchUnit = () => SwitchUnit();
		}
	}

	private void SwitchDisplayToKiloNewton()
	{
		NumDecimals = 2;
		DialScale = 1000;
		Unit = Enumerations.MeasuringUnit.Kraftx1000;
	}

	private void SwitchDisplayToNewton()
	{
		NumDecimals = 0;
		DialScale = 1;
		Unit = Enumerations.MeasuringUnit.Kraft;
	}

	/// <summary>
	/// Under 1000 N shows N, otherwise kN (1234 N shows 1.23). A switch blocks further switches for
	/// 2 s; a request in that window is parked and runs when the timer expires, unless a later value
	/// no longer asks for it.
	/// </summary>
	private void SwitchUnit()
	{
		_pendingAction = null;
		// Example: a Value of 999 while kN is shown (DialScale 1000) goes back to N; 1000 or -1000
		// while N is shown goes to kN. A matching scale needs no switch.
		if (Math.Abs(Value) < 1000)
		{
			if (DialScale == 1000)
			{
				if (_unitSwitchEnabled)
				{
					SwitchDisplayToNewton();
					_unitSwitchEnabled = false;
					_timerUnitSwitch.Start();
				}
				else
				{
					_pendingAction = () => SwitchDisplayToNewton();
				}
			}
		}
		else
		{
			if (DialScale == 1)
			{
				if (_unitSwitchEnabled)
				{
					SwitchDisplayToKiloNewton();
					_unitSwitchEnabled = false;
					_timerUnitSwitch.Start();
				}
				else
				{
					_pendingAction = () => SwitchDisplayToKiloNewton();
				}
			}
		}
	}
}

partial class DigitalGauge
{
	private uint _curIndex = 0;
	private Action _switchUnit;
	private Action _pendingAction;
}
