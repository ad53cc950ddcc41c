/*
 * Represents a keyboard operation in both directions: the public constructor builds one to send
 * from given values, and the internal one fills the same properties from a received DATA_OPERATION
 * node by attribute ID.
 */
namespace ZusiFahrpultLib
{
    using System.Linq;
    using ZusiFahrpultLib.ZusiRemote;

    /// <summary>
    /// A keyboard operation with a float parameter: sent to Zusi (INPUT 1) and received from it
    /// (DATA_OPERATION 1).
    /// </summary>
    public class KeyboardCommand : KeyboardCommandGeneric<float>
    {
        public KeyboardCommand(KbdAssignment assignment, KbdCommand command, KbdAction action, short position = 0, float parameter = 0)
            : base(assignment, action, position, parameter)
        {
            Command = command;
        }

        /// <summary>
        /// Attributes missing from the node keep their defaults; IDs outside 1 to 5 are skipped.
        /// </summary>
        internal KeyboardCommand(ZusiRemoteControlNode received)
        {
            foreach (var a in received.Children.OfType<ZusiRemoteControlCommonAttribute>())
            {
                switch (a.ID)
                {
                    case 1: Assignment = (KbdAssignment)a.GetValue<ushort>(); break;
                    case 2: Command = (KbdCommand)a.GetValue<ushort>(); break;
                    // Action is read as a signed word, matching the short-based KbdAction.
                    case 3: Action = (KbdAction)a.GetValue<short>(); break;
                    case 4: Position = a.GetValue<short>(); break;
                    case 5: Parameter = a.GetValue<float>(); break;
                }
            }
        }
    }
}
