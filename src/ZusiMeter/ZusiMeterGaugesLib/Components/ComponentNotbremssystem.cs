/*
 * Displays the emergency-brake system state through a template bound to one local Notbremssystem
 * object, which SetFtdData refreshes in place from each matching incoming value.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Notbremssystem")]
    public class ComponentNotbremssystem : ComponentControl
    {
        public static DependencyProperty FtdIDProperty = DependencyProperty.Register(
            nameof(FtdID),
            typeof(ZFtdID),
            typeof(ComponentNotbremssystem),
            new PropertyMetadata(ZFtdID.StatusNotbremssystem));

        [Category("Component")]
        public override ZFtdID FtdID { get { return (ZFtdID)GetValue(FtdIDProperty); } set { } }

        /// <summary>
        /// Created once and updated in place, so the DataContext set in the constructor stays
        /// valid.
        /// </summary>
        private readonly Notbremssystem _notbremsSystem = new Notbremssystem();

        public ComponentNotbremssystem() : base()
        {
            DataContext = _notbremsSystem;
        }

        static ComponentNotbremssystem()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentNotbremssystem), new FrameworkPropertyMetadata(typeof(ComponentNotbremssystem)));
        }

        /// <summary>
        /// Merges every Notbremssystem value whose pair ID equals FtdID into the local object.
        /// Other pairs are skipped, and the method always returns false.
        /// </summary>
        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (FtdIdValuePair pair in e.Values)
            {
                if (pair.ID == FtdID && pair.Value is Notbremssystem notbremssystem)
                {
                    _notbremsSystem.Update(notbremssystem);
                }
            }
            return false;
        }

    }
}
