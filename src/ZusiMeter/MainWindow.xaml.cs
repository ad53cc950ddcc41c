using System.Windows;

namespace ZusiMeter;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
