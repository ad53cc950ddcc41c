using System.Globalization;

namespace Sovoma;

/// <summary>
/// Fixed cultures for reading and writing numbers independent of the user's settings.
/// </summary>
public static class Cultures
{
    public static readonly CultureInfo EnUS = CultureInfo.GetCultureInfo("en-US");
}
