/*
 * Registers nine fixed ZFtdID values with the base class through SetAdditionalIDs at construction.
 * UpdateValue copies the stored reading for a listed ID into Value and ignores any other ID.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Gauges
{
	[DisplayName("Dynamometer")]
	public class DynamometerGauge : Gauge
	{
		static DynamometerGauge()
		{
			_ids = new ZFtdID[] 
				{ 
					ZFtdID.ZugkraftGesamt,
					ZFtdID.SteuerwagenZugkraftGesamt,
					ZFtdID.ZugkraftProAchse,
					ZFtdID.SteuerwagenZugkraftProAchse,
					ZFtdID.ZugkraftSollGesamt,
					ZFtdID.SteuerwagenZugkraftSollGesamt,
					ZFtdID.ZugkraftSollProAchse,
					ZFtdID.SteuerwagenZugkraftSollProAchse,
					ZFtdID.ZugkraftvorschlagAutopilot
				};
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DynamometerGauge), new FrameworkPropertyMetadata(typeof(DynamometerGauge)));
		}

		public DynamometerGauge()
		{
			SetAdditionalIDs(_ids);
		}


		private static readonly ZFtdID[] _ids;

		/// <summary>
		/// Each call for a listed ID overwrites Value, so the most recent call wins.
		/// </summary>
		public void UpdateValue(ZFtdID id)
		{
			if (_additionalIDs.ContainsKey(id))
			{
				Value = _additionalIDs[id];
			}
		}
	}
}
