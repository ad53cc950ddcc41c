/*
 * Control command codes: Pause is 1, following members count up to 8, ResetCabView is 13.
 */
namespace ZusiFahrpultLib
{
    public enum ControlCommand
    {
        Pause = 1, 
        Restart, 
        StartTrain, 
        Quit, 
        RestartTimeTable, 
        SelectTrain, 
        TimeJump, 
        TimeLapse, 
        ResetCabView = 13
    }
}
