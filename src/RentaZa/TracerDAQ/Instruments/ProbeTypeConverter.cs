using System;
using System.ComponentModel;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a type coverter for the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Channel.CurrentProbe"/>.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProbeTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the ProbeTypeConverter class for use with the specified type. 
        /// </summary>
        public ProbeTypeConverter(Type type)
            : base(type)
        {

        }

        /// <summary>
        /// Converts the given object to the specified type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture, object value, Type destinationType)
        {
            //Save enum to string without the leading "X" and with a trailing "x"
            if ((destinationType == typeof(String)) && (context != null) && (value != null))
            {
                // Any leading or trailing X is removed and a lowercase x added, so a member named
                // X10 shows as 10x.
                string rawString = base.ConvertTo(context, culture, value, destinationType).ToString().Trim(new char[] { 'X' }) + "x";
                return rawString; 
            }

            //Fall through
            return (base.ConvertTo(context, culture, value, destinationType));
        }


        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                return (value);
            }

            // Reverses ConvertTo by dropping the x and putting X back in front, so typing 10x or
            // 10 both reach X10.
            return (base.ConvertFrom(context, culture, value.ToString().Trim(new char[] { 'x' }).Insert(0,"X")));
        }

    }
}
