/*
 * Toggle is -1, so Off and On take 0 and 1.
 */
namespace ZusiFahrpultLib
{
    public enum ControlCommandValue
    {
        Toggle = -1, 
        Off, 
        On
    }
}
