/*
 * Pressure gauge showing DruckHauptLuftBehaelter on the main needle and DruckHauptluftleitung on a
 * second indicator, preset to classic style without an overflow LED. SetFtdData lets the base
 * handle the packet first, then copies the stored DruckHauptluftleitung reading into
 * IndicatorValue.
 */
using System.ComponentModel;
using System.Windows;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;
using ZusiMeter.ZusiMeterGaugesLib.Gauges;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
    [DisplayName("Druck HBL/HLL")]
    public class BrakeManometerGauge : ManometerGauge
    {
        private static readonly ZFtdID[] _ids;

        public BrakeManometerGauge()
        {
            SetAdditionalIDs(_ids);
            FtdID = ZFtdID.DruckHauptLuftBehaelter;

            ClassicStyle = true;
            HasOverflowLED = false;
            Unit = MeasuringUnit.Pressure;
        }

        static BrakeManometerGauge()
        {
            _ids = [ZFtdID.DruckHauptluftleitung];
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrakeManometerGauge), new FrameworkPropertyMetadata(typeof(BrakeManometerGauge)));
        }

        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            // The base runs first; the loop below reads _additionalIDs rather than pair.Value, so
            // it depends on that table being current once this call returns.
            var result = base.SetFtdData(e);

            foreach (var pair in e.Values)
            {
                if (pair.ID == ZFtdID.DruckHauptluftleitung)
                {
                    IndicatorValue = _additionalIDs[pair.ID];
                }
            }
            
            return result;
        }

        public override void DidLoad()
        {
            base.DidLoad();
            // Places the indicator from the current IndicatorValue, so it is positioned on load
            // without waiting for the next packet.
            IndicatorPos = CalcNeedlePos(this.IndicatorValue);
        }
    }
}
