/*
 * Supplies a type converter for NeedleFaceType that, given an enum Type, lists display labels for
 * its needle styles rather than converting single values. ConvertFrom builds the label list, while
 * conversions to other targets are passed unchanged to the EnumConverter base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ZusiMeter.ZusiMeterGaugesLib.Enumerations;

namespace ZusiMeter.ZusiMeterGaugesLib.Converter
{
    public class NeedleFaceTypeConverter : EnumConverter
    {
        public NeedleFaceTypeConverter() : base(typeof(NeedleFaceType))
		{
        }

        /// <summary>
        /// Accepts every source type, so any input reaches ConvertFrom, and input that is not a
        /// Type gives an empty list.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override object? ConvertFrom(ITypeDescriptorContext context, CultureInfo? culture, object value) 
        {
            List<string> list = new();

            // Enum.GetValues throws ArgumentException for a Type that is not an enum, and values
            // of other enums fail the NeedleFaceType test and add nothing.
            if (value is Type t)
            {
                foreach (var v in Enum.GetValues(t))
                {
                    if (v is NeedleFaceType nft)
                    {
                        switch (nft)
                        {
                            case NeedleFaceType.Simple:
                                list.Add("einfach");
                                break;
                            case NeedleFaceType.VDO:
                                list.Add("VDO");
                                break;
                            case NeedleFaceType.Deuta:
                                list.Add("Deuta");
                                break;
                        }
                    }
                }
            }

            return list;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(IEnumerable<string>));
        }

        public override object? ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
