/*
 * Tastaturkommando numbers of a keyboard command; every member except Unbestimmt pairs an odd Down
 * value with the next even Up value of the same key.
 */
namespace ZusiFahrpultLib
{
    /// <summary>
    /// Tastaturkommando (word) of a keyboard operation, with the protocol's numbers.
    /// </summary>
    public enum KbdCommand : ushort
    {
        Unbestimmt = 0,
        PZBWachsam_Down = 51,
        PZBWachsam_Up = 52,
        /// <summary>
        /// The example program sends this value with KbdAssignment.Sifa and KbdAction.Down.
        /// </summary>
        Sifa_Down = 57,
        Sifa_Up = 58,
        TuerenTaster_Down = 59,
        TuerenTaster_Up = 60,
        TuerenLi_Down = 61,
        TuerenLi_Up = 62,
        TuerenRe_Down = 63,
        TuerenRe_Up = 64,
        TuerenZu_Down = 65,
        TuerenZu_Up = 66,
        Pfeife_Down = 69,
        Pfeife_Up = 70,
        ETCSQuittieren_Down = 127,
        ETCSQuittieren_Up = 128
    }
}
