namespace ZusiKlassenLib.Buchfahrplan;

/// <summary>
/// Track use of a row (FplRglGgl): 0 not given, 1 single track, 2 regular track, 3 opposite track.
/// </summary>
public enum FplRglGgl
{
    Keine = 0,
    Eingleisig = 1,
    Rgl = 2,
    Ggl = 3
}
