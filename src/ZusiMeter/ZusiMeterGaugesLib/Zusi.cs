using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ZusiMeter.ZusiMeterGaugesLib;

/// <summary>
/// Zusi 3's data directories as the installation records them in the registry
/// (HKLM\SOFTWARE\Zusi3, 64-bit view, then 32-bit view, then HKCU), each ending in '\', so file
/// paths are appended directly. Off Windows the variables ZUSI3_DATAPATH_OFFICIAL and
/// ZUSI3_DATAPATH are read. Unknown directories are empty strings, so files below them are simply
/// not found.
/// </summary>
public static class Zusi
{
    private static readonly Dictionary<DataPathType, string> _dataPath = new Dictionary<DataPathType, string>
    {
        [DataPathType.Official] = ReadPath("DatenVerzeichnisOffiziell", "ZUSI3_DATAPATH_OFFICIAL"),
        [DataPathType.DataDir] = ReadPath("DatenVerzeichnis", "ZUSI3_DATAPATH"),
    };

    public static IReadOnlyDictionary<DataPathType, string> DataPath => _dataPath;

    /// <summary>
    /// Where the infrastructure shipped with Zusi lies (e.g. the ZusiDisplay announcements): the
    /// official data directory.
    /// </summary>
    public static string InfrastructureDataPath => _dataPath[DataPathType.Official];

    private static string ReadPath(string valueName, string environmentName)
    {
        string path = OperatingSystem.IsWindows() ? ReadRegistry(valueName) : Environment.GetEnvironmentVariable(environmentName);
        if (string.IsNullOrEmpty(path)) return string.Empty;
        return path.EndsWith('\\') || path.EndsWith('/') ? path : path + "\\";
    }

    private static string ReadRegistry(string valueName)
    {
        if (!OperatingSystem.IsWindows()) return null;

        var bases = new[]
        {
            (RegistryHive.LocalMachine, RegistryView.Registry64),
            (RegistryHive.LocalMachine, RegistryView.Registry32),
            (RegistryHive.CurrentUser, RegistryView.Default),
        };
        foreach (var (hive, view) in bases)
        {
            try
            {
                using var root = RegistryKey.OpenBaseKey(hive, view);
                using var key = root.OpenSubKey(@"SOFTWARE\Zusi3");
                // The Steam edition keeps its directories under names ending in "Steam".
                if ((key?.GetValue(valueName) ?? key?.GetValue(valueName + "Steam")) is string s && s.Length > 0)
                {
                    return s;
                }
            }
            catch (Exception)
            {
                // An unreadable key is taken as not there.
            }
        }
        return null;
    }
}
