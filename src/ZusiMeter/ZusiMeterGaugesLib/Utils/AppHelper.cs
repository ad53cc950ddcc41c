using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZusiMeter.ZusiMeterGaugesLib.Utils;

public static class AppHelper
{
    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// Gives the keyboard focus back to Zusi after a click on a cab control, so the driver's keys
    /// reach the simulator again. Zusi is the first other process whose name starts with "Zusi" and
    /// that has a main window; without one (or off Windows) nothing happens.
    /// </summary>
    public static void BringZusiToFront()
    {
        if (!OperatingSystem.IsWindows()) return;

        using var self = Process.GetCurrentProcess();
        var processes = Process.GetProcesses();
        try
        {
            var zusi = processes.FirstOrDefault(p => p.Id != self.Id && IsZusiWindow(p));
            if (zusi != null) SetForegroundWindow(zusi.MainWindowHandle);
        }
        finally
        {
            foreach (var p in processes) p.Dispose();
        }
    }

    /// <summary>
    /// A process that ends while it is looked at is passed over.
    /// </summary>
    private static bool IsZusiWindow(Process p)
    {
        try
        {
            return p.ProcessName.StartsWith("Zusi", StringComparison.OrdinalIgnoreCase) && p.MainWindowHandle != IntPtr.Zero;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }
}
