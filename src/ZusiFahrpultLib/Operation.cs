/*
 * Collects the driver's reported operations from the root's first child in received order: node 1
 * becomes a KeyboardCommand, node 2 a CombiSwitchOperation, and attributes and other node IDs are
 * skipped. A missing first child gives an empty list.
 */
namespace ZusiFahrpultLib
{
    using System.Collections.Generic;
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// The driver's operations that Zusi reports (2.11): keyboard operations (node 1) and combined
    /// switches (node 2).
    /// </summary>
    public class Operation
    {
        private readonly List<IOperation> _operations = new List<IOperation>();

        public IEnumerable<IOperation> Operations => _operations;

        public Operation(ZusiRemoteControlNode root)
        {
            foreach (var n in (root[0]?.Children ?? Enumerable.Empty<IZusiRemoteControlItem>()).OfType<ZusiRemoteControlNode>())
            {
                if (n.ID == 1)
                    _operations.Add(new KeyboardCommand(n));
                else if (n.ID == 2)
                    _operations.Add(new CombiSwitchOperation(n));
            }
        }
    }
}
