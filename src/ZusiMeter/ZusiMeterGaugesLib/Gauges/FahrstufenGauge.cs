/*
 * Registers two fixed ZFtdID values through SetAdditionalIDs. UpdateValue copies the stored
 * reading for either one into Value and ignores other IDs; FahrschalterGauge builds on this class.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	[DisplayName("Fahrstufe")]
	public class FahrstufenGauge : Gauge
	{
		static FahrstufenGauge()
		{
			_ids = new ZFtdID[] 
				{ 
					ZFtdID.Fahrstufe,
					ZFtdID.SteuerwagenFahrstufe
				};
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FahrstufenGauge), new FrameworkPropertyMetadata(typeof(FahrstufenGauge)));
		}

		public FahrstufenGauge()
		{
			SetAdditionalIDs(_ids);
		}


		private static readonly ZFtdID[] _ids;

		public void UpdateValue(ZFtdID id)
		{
			if (_additionalIDs.ContainsKey(id))
			{
				Value = _additionalIDs[id];
			}
		}
	}

}
