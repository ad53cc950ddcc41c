namespace ZusiFahrpultLib
{
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// Zusi's answer to the needed-data request (2.4); result byte 0 = accepted.
    /// </summary>
    public class AckNeededData
    {
        public bool Accepted { get; }

        public AckNeededData(ZusiRemoteControlNode root)
        {
            var a = (root[0]?.Children ?? Enumerable.Empty<IZusiRemoteControlItem>()).OfType<ZusiRemoteControlCommonAttribute>().FirstOrDefault(x => x.ID == 1);
            Accepted = a != null && a.DataSize > 0 && a.GetValue<byte>() == 0;
        }
    }
}
