/*
 * Enumerates cab layouts, from no cab to two, with direction limits.
 */
namespace ZusiFahrpultLib
{
    public enum CabMode
    {
        OneCabBothDirections, 
        NoCab, 
        OneCabForwardOnly, 
        TwoCabs
    }
}
