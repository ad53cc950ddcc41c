/*
 * Displays the Sifa state through a template bound to one local Sifa object, which is created once
 * and updated in place from matching incoming values.
 */
using System.ComponentModel;
using System.Windows;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Components
{
    [DisplayName("Baugruppe Sifa")]
    public class ComponentSifa : ComponentControl
    {
        public static DependencyProperty FtdIDProperty = DependencyProperty.Register(
            nameof(FtdID),
            typeof(ZFtdID),
            typeof(ComponentSifa),
            new PropertyMetadata(ZFtdID.StatusSifa));

        [Category("Component")]
        public override ZFtdID FtdID { get { return (ZFtdID)GetValue(FtdIDProperty); } set { SetValue(FtdIDProperty, value); } }

        private readonly Sifa _sifa = new Sifa();

        public ComponentSifa() : base()
        {
            DataContext = _sifa;
        }

        static ComponentSifa()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentSifa), new FrameworkPropertyMetadata(typeof(ComponentSifa)));
        }

        /// <summary>
        /// Each Sifa value whose pair ID equals the current FtdID is merged into the local object.
        /// Other pairs are ignored, and the method always returns false.
        /// </summary>
        public override bool SetFtdData(FtdDataReceivedEventArgs e)
        {
            foreach (FtdIdValuePair pair in e.Values)
            {
                if (pair.ID == FtdID && pair.Value is Sifa sifa)
                {
                    _sifa.Update(sifa);
                }
            }
            return false;
        }

    }
}
