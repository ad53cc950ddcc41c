/*
 * Configures a vertical speed gauge whose scale maximum is picked by an index into a fixed table
 * of seven maxima. It can show a marker for either the track speed limit or the AFB target speed.
 * Coercion clamps SelectedMaximum to the table's range, and each change sets Maximum, label
 * frequency and tick spacing. The marker value is read from _additionalIDs under IDs passed to
 * SetAdditionalIDs, both when the indicator type changes and when new FTD data arrive.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using ZusiMeter.ZusiMeterGaugesLib.Extensions;
using ZusiFahrpultLib;
using ZusiMeter.ZusiMeterGaugesLib.Converter;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class VerticalTachometerGauge : VerticalGauge
    {
        /// <summary>
        /// Scale maxima in ascending order. SelectedMaximum is an index into this table, so index 0
        /// gives 100 and index 6 gives 300.
        /// </summary>
        private static readonly double[] _maxima = new[] { 100.0, 120.0, 140.0, 160.0, 200.0, 250.0, 300.0 };
        private static readonly ZFtdID[] _ids = new[]
                    {
                        ZFtdID.ZurueckgelegterGesamtweg,
                        ZFtdID.StreckenMaxGeschwindigkeit,
                        ZFtdID.AFBSollgeschwindigkeit,
                    };


        static VerticalTachometerGauge()
        {
            // Coercion keeps the index within 0 to 6 before the change callback uses it on
            // _maxima.
            SelectedMaximumProperty = DependencyProperty.Register("SelectedMaximum",
                                                                  typeof(uint),
                                                                  typeof(VerticalTachometerGauge),
                                                                  new PropertyMetadata(0U, OnSelectedMaximumChanged, OnCoerceSelectedMaximum));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalTachometerGauge), new FrameworkPropertyMetadata(typeof(VerticalTachometerGauge)));
        }


        private readonly NumToIndicatorColorConverter _numToIndicatorColorConverter = new NumToIndicatorColorConverter();


        public VerticalTachometerGauge()
        {
            SetAdditionalIDs(_ids);
        }


        protected override void StepMaximum(bool upwards)
        {
            // Going through long allows the result to drop below zero. At 0, stepping down gives
            // -1, which the uint cast wraps to 4294967295; coercion turns that back into -1 and
            // clamps it to 0. Stepping up from 6 gives 7, which is clamped to 6.
            SelectedMaximum = (uint)((long)SelectedMaximum + (upwards ? 1 : -1));
        }


        protected override void OnIndicatorChanged(IndicatorType value)
        {
            OnDirty();

            // The indicator's numeric enum value selects the marker color.
            IndicatorColor = (Brush)_numToIndicatorColorConverter.Convert((int)value, typeof(Brush), null, null);

            // Indicator types without a case here leave IndicatorValue as it was.
            switch (value)
            {
                case IndicatorType.TrackMaxSpeed:
                    IndicatorValue = _additionalIDs[ZFtdID.StreckenMaxGeschwindigkeit];
                    break;

                case IndicatorType.AFBTargetSpeed:
                    IndicatorValue = _additionalIDs[ZFtdID.AFBSollgeschwindigkeit];
                    break;
            }
        }


        #region Property: SelectedMaximum

        public static readonly DependencyProperty SelectedMaximumProperty;

        [Category("Tachometer")]
        public uint SelectedMaximum
        {
            get { return (uint)GetValue(SelectedMaximumProperty); }
            set { SetValue(SelectedMaximumProperty, value); }
        }


        private static object OnCoerceSelectedMaximum(DependencyObject d, object baseValue)
        {
            return (d as VerticalTachometerGauge).OnCoerceSelectedMaximum((uint)baseValue);
        }


        private uint OnCoerceSelectedMaximum(uint baseValue)
        {
            // The int cast turns values above int.MaxValue into negatives, which Max then raises
            // to 0. For example, 4294967295 becomes -1 and then 0, while 10 becomes 6.
            return (uint)Math.Max(0,
                                  Math.Min(_maxima.Length - 1,
                                           (int)baseValue));
        }


        private static void OnSelectedMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as VerticalTachometerGauge).OnSelectedMaximumChanged((uint)e.NewValue);
        }


        private void OnSelectedMaximumChanged(uint value)
        {
            OnDirty();

            // Index 0 gives maximum 100, a label on every tick and ticks every 10. Index 3 gives
            // 160, every second tick labelled, ticks every 10. Index 4 gives 200 with ticks every
            // 20.
            Maximum = _maxima[value];
            LabelingFrequency = (uint)(value == 0 ? 1 : 2);
            TickFrequency = (value < 4 ? 10 : 20);
        }
        #endregion


        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // The returned flag reports only what the base call changed; the marker updates below
            // do not affect it.
            bool propertyChanged = base.SetFtdData(e);

            foreach (var pair in e.Values)
            {
                switch (pair.ID)
                {
                    case ZFtdID.StreckenMaxGeschwindigkeit:
                        // Only the ID matching the active indicator moves the marker; the other ID
                        // is ignored.
                        if (Indicator == IndicatorType.TrackMaxSpeed)
                        {
                            IndicatorValue = _additionalIDs[pair.ID];
                        }
                        break;

                    case ZFtdID.AFBSollgeschwindigkeit:
                        if (Indicator == IndicatorType.AFBTargetSpeed)
                        {
                            IndicatorValue = _additionalIDs[pair.ID];
                        }
                        break;
                }
            }

            return propertyChanged;
        }
    }
}
