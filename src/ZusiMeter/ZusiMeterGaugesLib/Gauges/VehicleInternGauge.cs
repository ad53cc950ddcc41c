/*
 * A gauge showing ten rows of the simulator's internal console or vehicle values. Each
 * VehicleInternItem row pairs an FTD ID with a two-digit caption and the last value received.
 * SetupInternalID chooses which block of ten IDs the rows show and then re-registers them. The
 * first row's ID becomes the gauge's own FtdID, and the other nine become additional IDs. Once the
 * first data message has arrived, the block is fixed and SetupInternalID no longer changes
 * anything. Incoming values are scaled by ValueMultiplier before being stored in their row.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sovoma;
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    /// <summary>
    /// Raises PropertyChanged only when Caption or Value actually changes; setting FtdID raises
    /// nothing.
    /// </summary>
    public class VehicleInternItem : ObservableObject
    {
        #region Fields

        private string _caption;
        private double _value;
        #endregion
        #region Properties

        public ZFtdID FtdID { get; set; }

        public string Caption
        {
            get { return _caption; }
            set
            {
                if (string.Compare(_caption, value) != 0)
                {
                    _caption = value;
                    RaisePropertyChanged("Caption");
                }
            }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged("Value");
                }
            }
        }
        #endregion
    }

    [DisplayName("Fahrzeug/Fahrpult intern")]
    public class VehicleInternGauge : Gauge
    {
        #region Properties

        public ObservableCollection<VehicleInternItem> Values
        {
            get { return _values; }
        }
        #endregion
        #region Constructors

        static VehicleInternGauge()
        {
            // Eine abgeleitete Klasse muss den Standardstil überschreiben
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VehicleInternGauge),
                new FrameworkPropertyMetadata(typeof(VehicleInternGauge)));
        }

        /// <summary>
        /// Starts as the first console block with captions 01..10. SetupInternalID rewrites
        /// captions and IDs in place, so the same ten row objects, and any bindings to them, are
        /// kept.
        /// </summary>
        private readonly ObservableCollection<VehicleInternItem> _values
            = new ObservableCollection<VehicleInternItem>
                  {
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_01, Caption = "01", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_02, Caption = "02", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_03, Caption = "03", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_04, Caption = "04", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_05, Caption = "05", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_06, Caption = "06", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_07, Caption = "07", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_08, Caption = "08", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_09, Caption = "09", Value = 0.0},
                      new VehicleInternItem{FtdID = ZFtdID.Fahrpultintern_10, Caption = "10", Value = 0.0},
                  };
        /// <summary>
        /// Cleared by the first SetFtdData call.
        /// </summary>
        private bool _idsChangeable = true;

        public VehicleInternGauge()
        {
            // Registers the default block, so the gauge requests data even if SetupInternalID is
            // never called.
            RegisterRowIDs();
        }
        #endregion

        #region Overrideable methods

        public override void ResetValue()
        {
            // Only the rows are zeroed; the base value is not touched here.
            _values.ForEach(i => i.Value = 0.0);
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // einmal Wert reuglär geholt -> Fahrzeugvarianten können nicht mehr auftreten
            _idsChangeable = false;
            foreach (FtdIdValuePair item in e.Values)
            {
                // Each value goes to the row that shows its ID. Values that fail to convert are
                // skipped quietly.
                if (_values.Any(v => v.FtdID == item.ID))
                {
                    try
                    {
                        int index = _values.IndexOf(_values.First(v => v.FtdID == item.ID));
                        if (index >= 0 && index < _values.Count)
                        {
                            // The float is scaled by ValueMultiplier, so 2.5 with a multiplier of
                            // 10 is stored as 25. Only the first row with a matching ID is
                            // updated.
                            _values[index].Value = item.GetValue<float>() * ValueMultiplier;
                        }
                    }
                    catch { }
                }
            }
            // The base call runs after the rows are filled, and its result is returned.
            return base.SetFtdData(e);
        }
        #endregion
        #region Util

        /// <summary>
        /// 0..3 select a console block (0 from _01, 1 from _11, 2 from _21, 3 from _31) and 4 and
        /// up select a vehicle block; the captions count on from value*10, e.g. 1 gives 11..20 and
        /// 5 gives 11..20 of the vehicle block. Each row shows the ID of its caption, and the rows'
        /// IDs are registered so that Connect requests them.
        /// </summary>
        internal void SetupInternalID(uint value)
        {
            if (_idsChangeable)
            {
                ZFtdID idBase;
                if (value < 4)
                {
                    GaugeName = "Fahrpult intern";
                    // The ID arithmetic below relies on each block being consecutive enum values,
                    // since idBase is only ever advanced by adding.
                    idBase = value < 2 ? ZFtdID.Fahrpultintern_01 : ZFtdID.Fahrpultintern_21;
                }
                else
                {
                    GaugeName = "Fahrzeug intern";
                    idBase = ZFtdID.Fahrzeugintern_01;
                    value -= 4;
                }
                // The odd blocks start ten IDs on.
                if (value % 2 == 1)
                {
                    idBase += 10;
                }
                // Scales to the caption start. The pre-increment in the loop makes the first
                // caption value*10+1, so 3 gives 31..40.
                value = value * 10;
                for (int i = 0; i < 10; i++)
                {
                    _values[i].Caption = $"{++value:D2}";
                    _values[i].FtdID = idBase;
                    idBase++;
                }
                RegisterRowIDs();
            }
        }

        private void RegisterRowIDs()
        {
            // Rows whose ID equals the first row's are left out of the additional IDs, so that ID
            // is requested once, as the gauge's own.
            FtdID = _values[0].FtdID;
            SetAdditionalIDs(_values
                .Where(vii => vii.FtdID != FtdID)
                .Select(vii => vii.FtdID).ToArray());
        }
        #endregion

        public void UpdateValue(ZFtdID id)
        {
            // An unknown ID leaves Value unchanged.
            if (_additionalIDs.ContainsKey(id))
            {
                Value = _additionalIDs[id];
            }
        }
    }
}
