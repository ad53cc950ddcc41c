/*
 * Provides three resource keys for pantograph resources. Each key is built from the Pantograph
 * type and a fixed id, freshly allocated on every read but equal by type and id, so each read
 * finds the same dictionary entry.
 */
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    public class Pantograph
    {
        #region Resource Keys - Pantograph

        public static ComponentResourceKey DataPath_DownKey
        {
            get { return new ComponentResourceKey(typeof(Pantograph), "DataPath_Down"); }
        }

        public static ComponentResourceKey SA_SymbolKey
        {
            get { return new ComponentResourceKey(typeof(Pantograph), "SA_Symbol"); }
        }

        public static ComponentResourceKey DataPath_UpKey
        {
            get { return new ComponentResourceKey(typeof(Pantograph), "DataPath_Up"); }
        }
        #endregion // Resource Keys - Pantograph
    }
}
