/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */
namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    public class LibraryResource
    {
        public LibraryResource()
        {
        }
    }
}
