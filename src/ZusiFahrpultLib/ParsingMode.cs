using System;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Internal raises the typed events, External hands the raw packets to DataReceived; both may be set.
    /// </summary>
    [Flags]
    public enum ParsingMode
    {
        Internal = 1,
        External = 2
    }
}
