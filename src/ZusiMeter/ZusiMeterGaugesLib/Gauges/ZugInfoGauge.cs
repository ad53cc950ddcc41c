/*
 * Shows one of four train values as text, chosen by SelectedVariant: brake setting,
 * Bremshundertstel, train length or total mass. FTD data for the train consist ID supply the brake
 * setting, and Buchfahrplan program data supply the other three. Both paths store the values in
 * fields and then run the variant handler directly, so the shown text refreshes at once. Each
 * variant sets GaugeName, Unit and the read-only StringValue, using "---" for a value not yet
 * received.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using ZusiFahrpultLib;
using ZusiKlassenLib.Buchfahrplan;
using ZusiKlassenLib.Vehicle;
using ZusiMeter.ZusiMeterGaugesLib.Converter;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    public class ZugInfoGauge : Gauge
    {
        /// <summary>
        /// Marks integer fields that have not been received yet; the display shows "---" for them.
        /// </summary>
        private const int UNSET = -1;

        private static readonly FontFamily _ffSegoeUI = new FontFamily("Segoe UI");

        private static readonly Bremsstellung2StringConverter _brakeSettingConverter = new Bremsstellung2StringConverter();

        /// <summary>
        /// Starts at the enum's default value, so variant 0 converts that default until FTD data
        /// arrive.
        /// </summary>
        private Bremsstellung _bremsstellung;
        private int _bremsH = UNSET;
        /// <summary>
        /// NaN plays the role of UNSET for the mass.
        /// </summary>
        private double _mass = double.NaN;
        private int _length = UNSET;


        static ZugInfoGauge()
        {
            // The default 0 raises no change callback, so GaugeName and Unit are not set from here
            // until the variant changes or data arrive.
            SelectedVariantProperty = DependencyProperty.Register("SelectedVariant",
                                                                  typeof(uint),
                                                                  typeof(ZugInfoGauge),
                                                                  new PropertyMetadata(0U, OnSelectedVariantChanged));

            // Read-only key so only this class can set the displayed text.
            _keyStringValue = DependencyProperty.RegisterReadOnly("StringValue",
                                                                  typeof(string),
                                                                  typeof(ZugInfoGauge),
                                                                  new PropertyMetadata("---"));
            StringValueProperty = _keyStringValue.DependencyProperty;

            ValueFontFamilyProperty = DependencyProperty.Register("ValueFontFamily",
                                                                  typeof(FontFamily),
                                                                  typeof(ZugInfoGauge),
                                                                  new PropertyMetadata(_ffSegoeUI));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ZugInfoGauge), new FrameworkPropertyMetadata(typeof(ZugInfoGauge)));
        }


        public ZugInfoGauge()
        {
            // The gauge listens to the train consist status ID, and SetFtdData matches incoming
            // values against it.
            FtdID = ZFtdID.StatusZugverband;
        }

        public override IEnumerable<ZProgID> GetProgIDs()
        {
            // Requests the timetable data that SetProgData reads.
            return [ZProgID.Buchfahrplan];
        }


        /// <summary>
        /// Stores the brake setting and re-applies the current variant, so a shown brake setting
        /// updates at once. Always returns false, so no change is reported to the caller.
        /// </summary>
        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // Only the first value with this ID is used. If there is none, value is null and
            // nothing changes.
            object value = e.Values.Where(x => x.ID == FtdID).Select(x => x.Value).FirstOrDefault();

            if (value is Zugverband zugverband)
            {
                _bremsstellung = zugverband.EffectiveBrakeSetting;
                // Calls the handler directly, because setting SelectedVariant to its current value
                // would not raise the change callback.
                OnSelectedVariantChanged(SelectedVariant);
            }

            return false;
        }


        public override void SetProgData(ProgDataReceivedEventArgs e)
        {
            foreach (ProgIdValuePair pair in e.Values)
            {
                if (pair.ID == ZProgID.Buchfahrplan)
                {
                    Buchfahrplan bfpl = pair.Value as Buchfahrplan;
                    if (bfpl is not null)
                    {
                        _bremsH = bfpl.BremsH;
                        _mass = bfpl.Mass;
                        // Length is rounded to a whole number, for example 212.6 becomes 213; mass
                        // is stored unrounded and rounded only for display.
                        _length = (int)Math.Round(bfpl.Length);
                        OnSelectedVariantChanged(SelectedVariant);
                    }
                }
            }
        }


        /// <summary>
        /// Setting the variant already selected raises no change, so this call does not refresh the
        /// text in that case.
        /// </summary>
        public void UpdateDisplay(uint variant)
        {
            SelectedVariant = variant;
        }


        #region Property: SelectedVariant
        public static readonly DependencyProperty SelectedVariantProperty;

        [Category("Instrument")]
        public uint SelectedVariant
        {
            get { return (uint)GetValue(SelectedVariantProperty); }
            set { SetValue(SelectedVariantProperty, value); }
        }


        private static void OnSelectedVariantChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ZugInfoGauge).OnSelectedVariantChanged((uint)e.NewValue);
        }


        private void OnSelectedVariantChanged(uint value)
        {
            // Values above 3 match no case and leave name, unit and text as they were.
            switch (value)
            {
                case 0:
                    GaugeName = "Bremsstellung";
                    Unit = MeasuringUnit.None;
                    StringValue = (string)_brakeSettingConverter.Convert(_bremsstellung, typeof(string), null, null);
                    break;
                case 1:
                    GaugeName = "Bremshundertstel";
                    Unit = MeasuringUnit.None;
                    StringValue = (_bremsH == UNSET ? "---" : _bremsH.ToString());
                    break;
                case 2:
                    GaugeName = "Zuglänge";
                    Unit = MeasuringUnit.Length;
                    StringValue = (_length == UNSET ? "---" : $"{_length}");
                    break;
                case 3:
                    GaugeName = "Gesamtmasse Zug";
                    Unit = MeasuringUnit.Mass_t;
                    // Mass is divided by 1,000 and rounded to even on halves, so 523,400 shows as
                    // 523 and 522,500 as 522.
                    StringValue = (double.IsNaN(_mass) ? "---" : $"{Math.Round(_mass / 1_000)}");
                    break;
            }
        }
        #endregion


        #region Property: StringValue
        private static readonly DependencyPropertyKey _keyStringValue;
        public static readonly DependencyProperty StringValueProperty;
        public string StringValue
        {
            get { return (string)GetValue(StringValueProperty); }
            private set { SetValue(_keyStringValue, value); }
        }
        #endregion


        #region Property: ValueFontFamily
        public static readonly DependencyProperty ValueFontFamilyProperty;
        public FontFamily ValueFontFamily
        {
            get { return (FontFamily)GetValue(ValueFontFamilyProperty); }
            set { SetValue(ValueFontFamilyProperty, value); }
        }
        #endregion
    }
}
