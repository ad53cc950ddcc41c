using System;

namespace Sovoma.WPF.MathEx;

public static class Math2D
{
    /// <summary>
    /// Degrees to radians, e.g. 180 gives π.
    /// </summary>
    public static double Radians(double degrees) => degrees * Math.PI / 180.0;
}
