/*
 * Maps NeedleFaceType values for WPF bindings: one class maps them to an integer and back, the
 * other to a vector needle shape. The shapes are parsed once into static geometries, and each
 * binding receives one of these shared instances.
 */
using System;
using System.Windows.Data;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    [ValueConversion(typeof(NeedleFaceType), typeof(int))]
    public class NeedleFaceTypeToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a NeedleFaceType, including null, becomes 0.
            return (value is NeedleFaceType t) ? (int)t : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The literal 0 converts implicitly to the enum, so non-int input returns a boxed
            // NeedleFaceType of value 0, not an int.
            return (value is int i) ? (NeedleFaceType)i : 0;
        }
    }

    [ValueConversion(typeof(NeedleFaceType), typeof(System.Windows.Media.Geometry))]
    public class NeedleFaceTypeToGeometry : IValueConverter
    {
        /// <summary>
        /// Parsed once; every binding receives this same object.
        /// </summary>
        private static readonly System.Windows.Media.Geometry _simpleNeedle = System.Windows.Media.Geometry.Parse("M10.5,119.5 L13,30.5 L16.5,119.5 Z");

        private static readonly System.Windows.Media.Geometry _vdoNeedle = System.Windows.Media.Geometry.Parse("M13.06305,2.25225 L13.96395,2.25225 L16.66665,94.14405 A16.2162,9.009,0,0,1,17.56755,103.15305 L18.46845,112.16205 L26.57655,120.27015 A12.6126,2.7027,0,0,1,0.45045,120.27015 L8.55855,112.16205 L9.45945,103.15305 A16.2162,9.009,0,0,1,10.36035,94.14405 z");
        private static readonly System.Windows.Media.Geometry _deutaNeedle = System.Windows.Media.Geometry.Parse("M12.5,16.5 H14.5 V37.5 L17.5,50.5 V111.5 H9.5 V50.5 L12.5,37.5 Z");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is NeedleFaceType t)
            {
                switch (t)
                {
                    case NeedleFaceType.Simple:
                        return _simpleNeedle;
                    case NeedleFaceType.VDO:
                        return _vdoNeedle;
                    case NeedleFaceType.Deuta:
                        return _deutaNeedle;
                }
            }
            // Other values and non-NeedleFaceType input give null; the null-forgiving operator
            // only silences the nullable warning.
            return null!;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, so this converter suits only one-way bindings.
            throw new NotImplementedException();
        }
    }
}
