/*
 * A control lamp that plays a looped Sifa warning sound, which the constructor reads once from the
 * simulator's official data folder into memory. Switching the inherited On property on starts the
 * loop through OggSoundPlayer, and switching it off stops it. Pressing the template's volume dial
 * toggles the dial's light and starts or stops the loop in the same way. The Volume property
 * (0..1) is mapped onto an exponential curve and held in _volume. That value is used whenever a
 * loop starts and, once the control has loaded, is also pushed to the player at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NAudio.Wave;
using OggPlayer;
using log4net;
using ZusiMeter.ZusiMeterGaugesLib.TheRailRunner;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class SoundedMelderSifa : ControlLamp
    {
        #region Static properties

        private static readonly ILog _log = LogManager.GetLogger(typeof(SoundedMelderSifa));

        #endregion
        #region Controls

        private VolumeDial _volDial;
        #endregion

        /// <summary>
        /// Stays null when the sound file is missing or cannot be parsed, because the constructor
        /// swallows any parse failure.
        /// </summary>
        private readonly WaveFileReader _sifaReader;
        private readonly string _sifaPath;
        private bool _loaded;

        #region Dependency properties

        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register("Volume",
                typeof(double),
                typeof(SoundedMelderSifa),
                new PropertyMetadata(0.5, OnVolumeChanged));
        #endregion

        #region Properties

        [Category("Instrument")]
        public double Volume
        {
            get { return (double)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }
        #endregion

        #region Events

        public event EventHandler VolumeChanged;
        #endregion

        /// <summary>
        /// Starts at the value the mapping in OnVolumeChanged gives for the default Volume of 0.5:
        /// (e^0.5 − 1)/(e − 1) ≈ 0.378. It is therefore correct before any change callback has run.
        /// </summary>
        private double _volume = (Math.Exp(0.5) - 1) / (Math.E - 1);

        #region Constructors

        static SoundedMelderSifa()
        {
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SoundedMelderSifa),
                new FrameworkPropertyMetadata(typeof(SoundedMelderSifa)));
            // Die Klassen-Eigenschaft "On" überschreiben
            OnProperty.AddOwner(typeof(SoundedMelderSifa), new PropertyMetadata(false, OnOnChanged));
        }

        public SoundedMelderSifa()
        {

            _sifaPath = Zusi.DataPath[DataPathType.Official] + @"RollingStock\Deutschland\Gemeinsame_Daten\Generische_Sounds\Sifa\Sifa.wav";

            if (File.Exists(_sifaPath))
            {
                try
                {
                    // Read into memory, so the file is not held open for the control's lifetime.
                    _sifaReader = new WaveFileReader(new MemoryStream(File.ReadAllBytes(_sifaPath)));
                }
                catch
                {
                    // wurde verstümmelt, da ist nicht viel zu machen....
                }
            }
            // Until Loaded fires, OnVolumeChanged only recomputes _volume and does not touch the
            // player, raise VolumeChanged or call OnDirty. A volume set during initialisation
            // therefore reaches the player only when the next loop starts.
            Loaded += (s, e) => _loaded = true;
        }
        #endregion

        #region Apply template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Template == null) return;

            _volDial = Template.FindName("PART_VolumeDial", this) as VolumeDial;
            _volDial.PushedChanged += VolDial_PushedChanged;
        }
        #endregion

        #region Event handling

        private static void OnOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SoundedMelderSifa)?.OnOnChanged((bool?)e.NewValue);
        }

        private void OnOnChanged(bool? value)
        {
            try
            {
                // A null value counts as off.
                if (value.GetValueOrDefault())
                {
                    // Each start wraps the shared reader in a new LoopStream and passes the
                    // current _volume. Exceptions from the player are logged by message only, and
                    // the lamp state is kept.
                    OggSoundPlayer.PlaySoundLoop(new LoopStream(_sifaReader), _volume, -1);
                }
                else
                {
                    OggSoundPlayer.StopSoundLoop();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }
        }

        private static void OnVolumeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SoundedMelderSifa).OnVolumeChanged((double)e.NewValue);
        }

        private void OnVolumeChanged(double value)
        {
            // Maps 0..1 onto 0..1 along an exponential curve, so low settings change the output
            // less: 0 gives 0, 0.5 gives about 0.378 and 1 gives 1.
            _volume = (Math.Exp(value) - 1) / (Math.E - 1);
            if (_loaded)
            {
                OggSoundPlayer.SetVolume((float)_volume);
                VolumeChanged?.Invoke(this, EventArgs.Empty);
                OnDirty();
            }
        }

        private void VolDial_PushedChanged(object sender, PushedChangedEventArgs e)
        {
            // Only a press is acted on and a release is ignored, so each press and release pair
            // toggles the loop once.
            if (e.Pushed)
            {
                // The light is flipped before playback is tried, so it stays toggled even if the
                // player throws.
                _volDial.IsLit = !_volDial.IsLit;
                try
                {
                    if (_volDial.IsLit)
                    {
                        OggSoundPlayer.PlaySoundLoop(new LoopStream(_sifaReader), _volume, -1);
                    }
                    else
                    {
                        OggSoundPlayer.StopSoundLoop();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message);
                }
            }
        }
        #endregion
    }
}
