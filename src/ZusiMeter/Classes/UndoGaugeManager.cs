/*
 * Undo manager specialised for WPF Control instances, adding no behaviour of its own.
 */
using System.Windows.Controls;

namespace ZusiMeter.Classes
{
    public class UndoGaugeManager : UndoManager<Control>
    {
        public UndoGaugeManager() : base()
        {
        }
    }
}
