namespace ZusiFahrpultLib
{
    /// <summary>
    /// Puts a combined switch to a notch: a keyboard operation with the action Absolut and the
    /// notch as its position, sent under INPUT.
    /// </summary>
    public class CombiSwitchCommand : KeyboardCommandGeneric<float>
    {
        public CombiSwitchCommand(KbdAssignment assignment, short notch)
            : base(assignment, KbdAction.Absolut, notch, 0f)
        {
        }
    }
}
