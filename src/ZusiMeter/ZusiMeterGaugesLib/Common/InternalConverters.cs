/*
 * Exposes resource keys for the library's converter instances. Each key is a ComponentResourceKey
 * built from the InternalConverters type and a fixed id. A resource lookup matches on type plus
 * id, so the fresh key each getter returns still finds the single declared entry. The class
 * defines only keys; which converter object sits behind each id is set by the dictionary entry it
 * resolves to.
 */
using System.Windows;

namespace ZusiMeter.ZusiMeterGaugesLib.Common
{
    /// <summary>
    /// The class has no instances or state; its type forms part of every key's identity. Moving a
    /// key to another class therefore changes what it matches.
    /// </summary>
    public class InternalConverters
    {
        #region Resource Keys - Internal Converters
        public static ComponentResourceKey Bool2UIntConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "Bool2UIntConverter"); }
        }

        public static ComponentResourceKey ControlLampColor2BrushConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "ControlLampColor2BrushConverter"); }
        }

        public static ComponentResourceKey CornerRadiusConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "CornerRadiusConverter"); }
        }

        public static ComponentResourceKey DriveLeverState2TextConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "DriveLeverState2TextConverter"); }
        }

        public static ComponentResourceKey Indicator2UIntConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "Indicator2UIntConverter"); }
        }

        public static ComponentResourceKey IndicatorToVisibilityConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "IndicatorToVisibilityConverter"); }
        }

        /// <summary>
        /// Several ids drop the "Converter" suffix; here the id is "MeasuringUnit2String". The
        /// dictionary entry must use exactly this id string.
        /// </summary>
        public static ComponentResourceKey MeasuringUnit2StringKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "MeasuringUnit2String"); }
        }
        
        public static ComponentResourceKey NeedleFaceType2VisibilityConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NeedleFaceType2VisibilityConverter"); }
        }

        public static ComponentResourceKey NeedleFaceTypeConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NeedleFaceTypeConverter"); }
        }

        public static ComponentResourceKey NeedleFaceTypeToGeometryKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NeedleFaceTypeToGeometry"); }
        }

        public static ComponentResourceKey NeedleFaceTypeToIntConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NeedleFaceTypeToIntConverter"); }
        }

        public static ComponentResourceKey NeedleFaceTypeToListConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NeedleFaceTypeToListConverter"); }
        }

        public static ComponentResourceKey NumToIndicatorColorConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NumToIndicatorColorConverter"); }
        }

        public static ComponentResourceKey NumToIndicatorConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "NumToIndicatorConverter"); }
        }

        public static ComponentResourceKey Orientation2AngleConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "Orientation2AngleConverter"); }
        }

        /// <summary>
        /// The three Status...2Uint keys and StatusTuer2String end without "Converter" in both the
        /// property name and the id. They are matched by these exact, case-sensitive strings.
        /// </summary>
        public static ComponentResourceKey StatusNotbremssystem2UintKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "StatusNotbremssystem2Uint"); }
        }

        public static ComponentResourceKey StatusSeitenwahlschalter2UintKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "StatusSeitenwahlschalter2Uint"); }
        }

        public static ComponentResourceKey StatusSifaHupe2UintKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "StatusSifaHupe2Uint"); }
        }

        public static ComponentResourceKey StatusTuer2StringKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "StatusTuer2String"); }
        }

        /// <summary>
        /// The keys in this region are listed in alphabetical order of their ids.
        /// </summary>
        public static ComponentResourceKey String2GeometryConverterKey
        {
            get { return new ComponentResourceKey(typeof(InternalConverters), "String2GeometryConverter"); }
        }
        #endregion // Resource Keys - Internal Converters
    }
}
