using System;

namespace ZusiMeter.Miscellaneous;

/// <summary>
/// UTM coordinates on the WGS84 ellipsoid.
/// </summary>
public static class UTM
{
    private const double A = 6378137.0;
    private const double F = 1 / 298.257223563;
    private const double K0 = 0.9996;
    private const double E2 = F * (2 - F);
    private const double Ep2 = E2 / (1 - E2);

    /// <summary>
    /// Converts a UTM position (easting and northing in m, false easting included) to latitude
    /// and longitude in degrees. <paramref name="northHemi"/> is non-zero for the northern
    /// hemisphere; in the southern one the false northing of 10000 km is taken off.
    /// </summary>
    public static void UtmToLatLon(double easting, double northing, int zone, int northHemi, out double lat, out double lon)
    {
        double x = easting - 500000.0;
        double y = northHemi != 0 ? northing : northing - 10000000.0;
        double lonOrigin = (zone - 1) * 6 - 180 + 3;

        double e1 = (1 - Math.Sqrt(1 - E2)) / (1 + Math.Sqrt(1 - E2));
        double mu = y / K0 / (A * (1 - E2 / 4 - 3 * E2 * E2 / 64 - 5 * E2 * E2 * E2 / 256));
        double phi1 = mu
            + (3 * e1 / 2 - 27 * Math.Pow(e1, 3) / 32) * Math.Sin(2 * mu)
            + (21 * e1 * e1 / 16 - 55 * Math.Pow(e1, 4) / 32) * Math.Sin(4 * mu)
            + (151 * Math.Pow(e1, 3) / 96) * Math.Sin(6 * mu)
            + (1097 * Math.Pow(e1, 4) / 512) * Math.Sin(8 * mu);

        double sin1 = Math.Sin(phi1);
        double cos1 = Math.Cos(phi1);
        double n1 = A / Math.Sqrt(1 - E2 * sin1 * sin1);
        double t1 = Math.Tan(phi1) * Math.Tan(phi1);
        double c1 = Ep2 * cos1 * cos1;
        double r1 = A * (1 - E2) / Math.Pow(1 - E2 * sin1 * sin1, 1.5);
        double d = x / (n1 * K0);

        double latRad = phi1 - n1 * Math.Tan(phi1) / r1 * (d * d / 2
            - (5 + 3 * t1 + 10 * c1 - 4 * c1 * c1 - 9 * Ep2) * Math.Pow(d, 4) / 24
            + (61 + 90 * t1 + 298 * c1 + 45 * t1 * t1 - 252 * Ep2 - 3 * c1 * c1) * Math.Pow(d, 6) / 720);
        double lonRad = (d - (1 + 2 * t1 + c1) * Math.Pow(d, 3) / 6
            + (5 - 2 * c1 + 28 * t1 - 3 * c1 * c1 + 8 * Ep2 + 24 * t1 * t1) * Math.Pow(d, 5) / 120) / cos1;

        lat = latRad * 180.0 / Math.PI;
        lon = lonOrigin + lonRad * 180.0 / Math.PI;
    }
}
