using System.Collections.Generic;
using ZusiFahrpultLib;

namespace ZusiMeter.ZusiMeterGaugesLib.Interfaces;

/// <summary>
/// A display fed with Zusi's data: the main window asks it which ids it needs and hands it every
/// received packet.
/// </summary>
public interface IGauge
{
    IEnumerable<ZFtdID> GetAdditionalIDs();

    IEnumerable<ZProgID> GetProgIDs();

    /// <summary>
    /// Returns true when a value of one of the additional ids arrived.
    /// </summary>
    bool SetFtdData(FtdDataReceivedEventArgs e);

    void SetProgData(ProgDataReceivedEventArgs e);

    /// <summary>
    /// Back to the value shown without data, e.g. after the connection was lost.
    /// </summary>
    void ResetValue();
}
