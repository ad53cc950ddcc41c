/*
 * Sets up log4net's basic console logging before the application starts.
 */
using System.Windows;
using log4net.Config;

namespace ZusiMeter;

public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        BasicConfigurator.Configure();
        base.OnStartup(e);
    }
}
