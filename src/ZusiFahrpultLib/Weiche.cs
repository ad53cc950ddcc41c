namespace ZusiFahrpultLib
{
    /// <summary>
    /// A switch point as ZusiMeter shows it: its design and the way it is being passed.
    /// </summary>
    public class Weiche
    {
        public WeichenBauart Bauart { get; set; }

        public WeichenLage Lage { get; set; }
    }

    /// <summary>
    /// How a switch is passed: facing in its normal or its reverse position, or trailing.
    /// </summary>
    public enum WeichenLage
    {
        GrundstellungSpitz,
        Spitz,
        Stumpf
    }

    /// <summary>
    /// Design of a switch; each hand-thrown, electric (EOW) and double-slip (DKW) kind branches to
    /// the left or to the right.
    /// </summary>
    public enum WeichenBauart
    {
        Unbekannt,
        HandweicheLinks,
        HandweicheRechts,
        EOWLinks,
        EOWRechts,
        HandDKWLinks,
        HandDKWRechts,
        EOWDKWLinks,
        EOWDKWRechts
    }
}
