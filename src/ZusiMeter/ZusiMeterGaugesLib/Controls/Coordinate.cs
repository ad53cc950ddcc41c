/*
 * Pairs two integers, R and C, in a mutable value type whose constructor sets both at once.
 */
using System.Windows;
using System.Windows.Controls;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Controls
{
    public struct Coordinate
    {
        public int R;
        public int C;

        public Coordinate(int r, int c)
        {
            R = r;
            C = c;
        }
    }
}
