/*
 * Builds one reported combined-switch operation by walking a received node's children once:
 * sub-nodes with ID 2 each add one function type, and attributes fill the name, current notch and
 * maximum notch by ID. Operation creates it for node 2 of DATA_OPERATION.
 */
namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// A combined switch the driver moved (DATA_OPERATION node 2): its name, functions and notches.
    /// </summary>
    public class CombiSwitchOperation : IOperation
    {
        public string Name { get; }
        public List<CombiSwitchFunctionType> Functions { get; } = new List<CombiSwitchFunctionType>();
        public short Position { get; }
        public short Maximum { get; }

        internal CombiSwitchOperation(ZusiRemoteControlNode node)
        {
            foreach (var item in node.Children)
            {
                if (item is ZusiRemoteControlNode f && f.ID == 2)
                {
                    // A function node without attribute 1 adds nothing, so Functions can be
                    // shorter than the number of function nodes.
                    var type = f.Children.OfType<ZusiRemoteControlCommonAttribute>().FirstOrDefault(a => a.ID == 1);
                    if (type != null)
                        Functions.Add((CombiSwitchFunctionType)type.GetValue<ushort>());
                }
                else if (item is ZusiRemoteControlCommonAttribute a)
                {
                    // Other attribute IDs are ignored; missing ones leave Name null and both
                    // notches 0.
                    switch (a.ID)
                    {
                        case 1: Name = a.GetValue<string>(); break;
                        case 3: Position = a.GetValue<short>(); break;
                        case 5: Maximum = a.GetValue<short>(); break;
                    }
                }
            }
        }
    }
}
