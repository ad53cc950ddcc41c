/*
 * Shows the name of the next timetable stop and, within 1500 of it, the remaining distance. It
 * works from the train's covered track, read from the gauge's own data ID, and from the train
 * length, read from the train-set status. SetProgData copies the timetable lines, and UpdateLines
 * keeps the stops for the current track side; SetFtdData updates the half train length and the
 * covered distance and then calls ObtainNextStop. Value holds positive infinity while no stop is
 * near, and the step from infinity to a finite distance sends the Morse text and plays the gong.
 * Volume is mapped to a curve and tested with a delayed gong.
 */
using log4net;
using OggPlayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using ZusiFahrpultLib;
using ZusiKlassenLib.Buchfahrplan;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiMeter.ZusiMeterGaugesLib.Gimmicks;

namespace ZusiMeter.ZusiMeterGaugesLib.DigitalGauges;

public partial class DigitalNextStopGauge : Gauge
{
	static DigitalNextStopGauge()
	{
		IsAlertProperty = DependencyProperty.Register(nameof(IsAlert), typeof(bool), typeof(DigitalNextStopGauge), new PropertyMetadata(false));
		IsGegengleisProperty = DependencyProperty.Register(nameof(IsGegengleis), typeof(bool), typeof(DigitalNextStopGauge), new PropertyMetadata(false, OnIsGegengleisChanged));
		_nextStopKey = DependencyProperty.RegisterReadOnly(nameof(NextStop), typeof(string), typeof(DigitalNextStopGauge), new PropertyMetadata("Kein Halt"));
		NextStopProperty = _nextStopKey.DependencyProperty;
		SetupVolumeProperty = DependencyProperty.Register(nameof(SetupVolume), typeof(bool), typeof(DigitalNextStopGauge), new PropertyMetadata(false));
		VolumeProperty = DependencyProperty.Register(nameof(Volume), typeof(double), typeof(DigitalNextStopGauge), new PropertyMetadata(0.5, OnVolumeChanged));

		DefaultStyleKeyProperty.OverrideMetadata(typeof(DigitalNextStopGauge), new FrameworkPropertyMetadata(typeof(DigitalNextStopGauge)));
	}

	public DigitalNextStopGauge()
	{
		// Infinity means no stop is near, so the first approach within 1500 already counts as a
		// change and is announced.
		Value = double.PositiveInfinity;
		_morse.BpM = 20;
		_morse.AppendText("cq");

		// IsAlert follows the Morse object's Edge through a one-way binding, so the Morse output
		// drives the alert state.
		Binding binding = new Binding(nameof(Morse.Edge)) { Source = _morse, Mode = BindingMode.OneWay };
		BindingOperations.SetBinding(this, IsAlertProperty, binding);

		// The gong is read into memory once; a missing or unreadable file leaves _gongBuffer null,
		// and Gong then stays silent.
		string path = Zusi.InfrastructureDataPath + "ZusiDisplay\\Rahmenansagen\\Gong.ogg";
		if (File.Exists(path))
		{
			try
			{
				using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
				_gongBuffer = new byte[fs.Length];
				fs.Read(_gongBuffer, 0, (int)fs.Length);
			}
			catch
			{ }
		}

		// Restarted on each volume change, so a run of changes plays the test gong once, after the
		// interval passes with no further change.
		_volTestTimer = new DispatcherTimer()
		{
			Interval = new TimeSpan(_volTestInterval.MillisecondsToTicks())
		};
		_volTestTimer.Tick += VolTestTimer_Tick;

		// Until Loaded, volume changes update only _volume, with no gong, no VolumeChanged event
		// and no OnDirty.
		Loaded += (s, e) => _loaded = true;
	}

	public bool IsAlert
	{
		get => (bool)GetValue(IsAlertProperty);
		set => SetValue(IsAlertProperty, value);
	}

	public bool IsGegengleis
	{
		get => (bool)GetValue(IsGegengleisProperty);
		set => SetValue(IsGegengleisProperty, value);
	}

	public string NextStop
	{
		get => (string)GetValue(NextStopProperty);
		private set => SetValue(_nextStopKey, value);
	}

	[Category("Instrument")]
	public bool SetupVolume
	{
		get => (bool)GetValue(SetupVolumeProperty);
		set => SetValue(SetupVolumeProperty, value);
	}

	[Category("Instrument")]
	public double Volume
	{
		get => (double)GetValue(VolumeProperty);
		set => SetValue(VolumeProperty, value);
	}

	public event EventHandler VolumeChanged;
}

partial class DigitalNextStopGauge
{
	public static readonly DependencyProperty IsAlertProperty;
	public static readonly DependencyProperty IsGegengleisProperty;
	private static readonly DependencyPropertyKey _nextStopKey;
	public static readonly DependencyProperty NextStopProperty;
	public static readonly DependencyProperty SetupVolumeProperty;
	public static readonly DependencyProperty VolumeProperty;
}

partial class DigitalNextStopGauge
{
	private const int _volTestInterval = 750;
	private static readonly ILog _log = LogManager.GetLogger(typeof(DigitalNextStopGauge));
	private readonly Morse _morse = new();
	private readonly List<FplZeile> _lines = new();
	private List<FplZeile> _allLines;
	/// <summary>
	/// Starts at the curve value for the default Volume of 0.5, about 0.378, so the two agree
	/// before any change.
	/// </summary>
	private double _volume = (Math.Exp(0.5) - 1) / (Math.E - 1);
	private double _coveredTrack;

	public override IEnumerable<ZFtdID> GetAdditionalIDs()
	{
		// Asks for the train-set status besides the gauge's own ID; its vehicle lengths give the
		// half train length.
		return new ZFtdID[] { ZFtdID.StatusZugverband };
	}

	public override IEnumerable<ZProgID> GetProgIDs()
	{
		return new ZProgID[] { ZProgID.Buchfahrplan };
	}

	public override bool SetFtdData(FtdDataReceivedEventArgs e)
	{
		// The train length is applied first, so the stop search below already uses it when both
		// values arrive in one update.
		FtdIdValuePair pair = e.Values.Where(p => p.ID == ZFtdID.StatusZugverband).FirstOrDefault();
		if (pair != null)
		{
			EvaluateZugverband(pair.GetValue<Zugverband>());
		}

		pair = e.Values.Where(p => p.ID == FtdID).FirstOrDefault();
		if (pair != null)
		{
			_coveredTrack = pair.GetValue<double>();
			ObtainNextStop();

			// True only when the gauge's own ID was in the data; a status-only update may still
			// recompute the stop but returns false.
			return true;
		}

		return false;
	}

	public override void SetProgData(ProgDataReceivedEventArgs e)
	{
		if (e.Values.Where(p => p.ID == ZProgID.Buchfahrplan)
			.Select(p => p.Value).FirstOrDefault() is Buchfahrplan plan)
		{
			// The previous list is emptied before being replaced; it is the gauge's own copy, so
			// the timetable and its other holders keep their lines.
			_allLines?.Clear();

			_allLines = new List<FplZeile>(plan.FplZeilen);
			// ObtainNextStop is not called here, so the display follows on the next data update.
			UpdateLines(IsGegengleis);
		}
	}

	private static void OnIsGegengleisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		(d as DigitalNextStopGauge)?.UpdateLines((bool)e.NewValue);
	}

	private static void OnVolumeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		(d as DigitalNextStopGauge).OnVolumeChanged((double)e.NewValue);
	}

	private void OnVolumeChanged(double value)
	{
		// Maps Volume onto an exponential curve that passes through 0 at 0 and 1 at 1; e.g. 0.5
		// gives about 0.378.
		_volume = (Math.Exp(value) - 1) / (Math.E - 1);

		if (_loaded)
		{
			// Stop followed by Start restarts the interval, so the test gong waits until changes
			// pause.
			_volTestTimer.Stop();
			_volTestTimer.Start();

			VolumeChanged?.Invoke(this, EventArgs.Empty);
			OnDirty();
		}
	}

	private void VolTestTimer_Tick(object sender, EventArgs e)
	{
		// Stopped first so that each restart plays the test gong once rather than on every
		// interval.
		_volTestTimer.Stop();

		Gong();
	}

	private void EvaluateZugverband(Zugverband zug)
	{
		// Example: vehicles of 20 and 30 give 25. The stop is recomputed only when this value
		// changes.
		float halfLen = zug.Fahrzeuge.Sum(f => f.Length) * 0.5f;
		if (halfLen != _halfTrainLength)
		{
			_halfTrainLength = halfLen;
			ObtainNextStop();
		}
	}

	/// <summary>Durchdudelt Ogg-File</summary>
	private void Gong()
	{
		if (_gongBuffer != null)
		{
			try
			{
				OggSoundPlayer.PlaySound(new MemoryStream(_gongBuffer), _volume);
			}
			catch (Exception ex)
			{
				_log.Error(ex.Message);
			}
		}
	}

	private void ObtainNextStop()
	{
		string message = string.Empty;
		double nextStopDist = double.NaN;
		// Stops once the train is level with a stop, the last one included, or when the sign of
		// the distance changes between two neighbouring stops, which means the train lies between
		// them and the later one is next. Without stops "Kein Halt" is shown.
		for (int i = 0; i < _lines.Count; i++)
		{
			var line_i = _lines[i];
			var dist_i = line_i.Laufweg - _coveredTrack;

			// Within half a train length on either side the train counts as standing at the stop;
			// e.g. a stop at 1000, covered 990 and half length 25 give 10, so that stop is shown
			// at distance 0.
			if (dist_i <= _halfTrainLength && dist_i >= -_halfTrainLength)
			{
				message = line_i.Name?.Text;
				nextStopDist = 0;
				break;
			}

			if (i == _lines.Count - 1)
			{
				break;
			}

			var line_inext = _lines[i + 1];
			var dist_inext = line_inext.Laufweg - _coveredTrack;

			// A negative product means stop i is behind and the next one is ahead. Example: stops
			// at 1000 and 3000 with 1500 covered give -500 * 1500 < 0, so 3000 is next, 1500 away.
			// Before the first stop or past the last, no sign change occurs.
			if ((dist_i * dist_inext) < 0)
			{
				message = line_inext.Name?.Text;
				nextStopDist = line_inext.Laufweg - _coveredTrack;
				break;
			}
		}

		if (double.IsNaN(nextStopDist))
		{
			NextStop = "Kein Halt";
			Value = double.PositiveInfinity;
		}
		else
		{
			NextStop = message;

			// Morse and gong fire only on the step from no near stop to one within 1500, so later
			// updates during the same approach stay quiet.
			if (double.IsPositiveInfinity(Value) && nextStopDist <= 1500)
			{
				_morse.Send();

				Gong();
			}

			// Half the train length is added, e.g. 1500 + 25 gives 1525, and standing at a stop
			// shows 25. A stop farther than 1500 keeps its name shown while Value stays infinite.
			Value = nextStopDist <= 1500 ? nextStopDist + _halfTrainLength : double.PositiveInfinity;
		}
	}

	private void UpdateLines(bool gegengleis)
	{
		if (_allLines != null)
		{
			_lines.Clear();

			if (gegengleis)
			{
				// Lines marked for the other track only are dropped; lines with any other RglGgl
				// value appear on both sides.
				_lines.AddRange(_allLines
					.Where(z => z.RglGgl != FplRglGgl.Rgl && PrivateUtils.IsStop(z)));
			}
			else
			{
				_lines.AddRange(_allLines
					.Where(z => z.RglGgl != FplRglGgl.Ggl && PrivateUtils.IsStop(z)));
			}
		}
	}

	private static class PrivateUtils
	{
		/// <summary>
		/// A stop needs both an arrival and a departure time, and neither entry may be a
		/// pass-through.
		/// </summary>
		public static bool IsStop(FplZeile z)
		{
			return IsValidTime(z.Ankunft) && IsValidTime(z.Abfahrt);
		}

		private static bool IsValidTime(FplZeit time)
		{
			return time != null && (time.Time != null) && time.FplEintrag != FplEintrag.Durchfahrt;
		}
	}
}

partial class DigitalNextStopGauge
{
	private readonly byte[] _gongBuffer;
	private double _halfTrainLength;
	private readonly DispatcherTimer _volTestTimer;
	private bool _loaded = false;
}
