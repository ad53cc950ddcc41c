/*
 * Code-behind for an about dialog that closes itself through one routed command labelled
 * "Schließen".
 */
using System.Windows.Input;

namespace ZusiMeter.About
{
    /// <summary>
    /// Logica di interazione per AboutDlg.xaml
    /// </summary>
    public partial class AboutDlg
    {
        public static readonly RoutedUICommand CommandClose = new RoutedUICommand("Schließen", "CommandClose",
            typeof (AboutDlg));
        public AboutDlg()
        {
            InitializeComponent();
            // Setting DialogResult ends a modal ShowDialog call; CanExecute is always true, so
            // closing is never disabled.
            CommandBindings.Add(new CommandBinding(CommandClose, delegate { DialogResult = true; }, delegate(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; }));
        }
    }
}
