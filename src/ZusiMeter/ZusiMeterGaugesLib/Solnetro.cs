using System;

namespace ZusiMeter.ZusiMeterGaugesLib;

public static class Solnetro
{
    /// <summary>
    /// The program's shared source of random numbers.
    /// </summary>
    public static Random Randomizer => Random.Shared;
}
