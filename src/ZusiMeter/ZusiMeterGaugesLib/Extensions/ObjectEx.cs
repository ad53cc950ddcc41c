/*
 * Reflection helpers that read a public property, or conditionally write one, by name on an
 * object's runtime type.
 */
using System.Runtime;
using System.Reflection;

namespace ZusiMeter.ZusiMeterGaugesLib.Extensions
{
    public static class ObjectEx
    {
        public static T GetPropertyValue<T>(this object obj, string propertyName)
        {
            PropertyInfo pi = obj.GetType().GetProperty(propertyName);
            // A missing property returns default(T), for example 0 for int. A property whose value
            // cannot be cast to T throws instead.
            return (pi == null) ? default(T) : (T)pi.GetValue(obj);
        }


        /// <summary>
        /// Does nothing when condition is false or the property is missing or read-only.
        /// </summary>
        public static void SetPropertyValueIf(this object obj, string propertyName, object value, bool condition)
        {
            if (condition)
            {
                PropertyInfo pi = obj.GetType().GetProperty(propertyName);
                if (pi != null && pi.CanWrite)
                {
                    pi.SetValue(obj, value);
                }
            }
        }
    }
}
