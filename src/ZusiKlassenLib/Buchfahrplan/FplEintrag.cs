namespace ZusiKlassenLib.Buchfahrplan;

/// <summary>
/// Kind of a timetable entry: 0…3 as in the file's FplEintrag; Durchfahrt marks the departure
/// time of a row without an arrival.
/// </summary>
public enum FplEintrag
{
    Normal = 0,
    Hilfseintrag = 1,
    Bedarfshalt = 2,
    Betriebshalt = 3,
    Durchfahrt = 4
}
