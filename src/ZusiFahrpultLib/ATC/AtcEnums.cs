namespace ZusiFahrpultLib.ATC
{
    /// <summary>ETCS level (word), protocol numbers.</summary>
    public enum ETCSLevel : ushort
    {
        Undefined = 0,
        STM = 1,
        Level0 = 2,
        Level1 = 3,
        Level2 = 4,
        Level3 = 5
    }

    /// <summary>ETCS EL order (running data node 0x17, attribute 1, byte).</summary>
    public enum ETCSELOrder : byte
    {
        Keiner = 0,
        AnkuendigungHauptschalterAus = 1,
        HauptschalterAus = 2,
        HauptschalterEin = 3,
        AnkuendigungStromabnehmerSenken = 8,
        StromabnehmerSenken = 9,
        StromabnehmerHeben = 10
    }

    /// <summary>ETCS function check state (running data node 0x18, attribute 1, byte).</summary>
    public enum ETCSFunctionCheckStatus : byte
    {
        Normal = 0,
        BremseingriffETCS = 1,
        SonstigerBremseingriff = 2,
        QuittierungErwartet = 3,
        Erfolgreich = 4,
        NichtErfolgreich = 5
    }

    /// <summary>PZB Zusatzinfo Melderbild (Indusi running data 0x0C, byte).</summary>
    public enum ATCMelderbild : byte
    {
        None = 0,
        _1000HzAfter700m = 1,
        Restrictive = 2,
        Restrictive_1000Hz = 3,
        Restrictive_500Hz = 4,
        Pruefablauf = 5
    }

    /// <summary>LZB transmission failure state (Indusi running data node 0x13, attribute 2, word).</summary>
    public enum AtcLZBTransmissionFailureStatus : ushort
    {
        Normal = 0,
        Eingeleitet = 1,
        UeFlashing = 2,
        ErsteQuittierung = 3,
        Bedingung2Quittierung = 4,
        ZweiteQuittierung = 5,
        AusfallVerdeckt = 6,
        AusfallVerdecktBefehlBlinkt = 7
    }
}
