namespace ZusiFahrpultLib
{
    /// <summary>
    /// 0=Unbekannt, 1=G, 2=P, 3=P_Mg, 4=R, 5=R_Mg, 6=Bremse_Aus, 7=H, 8=E, 9=E160.
    /// </summary>
    public enum BrakeSetting
    {
        /// <summary>
        /// Implicit numbering matches the summary above: Unknown is 0, E160 is 9.
        /// </summary>
        Unknown, 
        G, 
        P, 
        P_Mg, 
        R, 
        R_Mg, 
        BrakeOff, 
        H, 
        E, 
        E160
    }
}
