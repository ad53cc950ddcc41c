/*
 * Lists the kinds of battery main switch a cab may have.
 */
namespace ZusiFahrpultLib
{
    public enum BatteryMainSwitch
    {
        RotarySwitch, 
        None, 
        Switch, 
        Button
    }
}
