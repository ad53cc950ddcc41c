using System.Windows.Media;

namespace ZusiCLIProject.Routegraph2
{
    public interface IIgnoreTransformation
    {
        /// <summary>
        /// Assigns the inverse transformation
        /// </summary>
        /// <param name="transform"></param>
        void AssignInverseTransform(Transform transform);

        /// <summary>
        /// Level of Detail
        /// </summary>
        /// <param name="value"></param>
        void SetLod(double value);
    }

    /// <summary>
    /// Declared out of numeric order; the explicit numbers, not the listing order, decide how these
    /// compare.
    /// </summary>
    public enum ZWert
    {
        Beschriftung = 9999,
        Markierung = 101,
        Gleis = 100,
    }
}
