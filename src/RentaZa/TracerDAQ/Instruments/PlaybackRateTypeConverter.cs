using System;
using System.Globalization;
using System.ComponentModel;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a type coverter for the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.PlaybackRate"/>.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PlaybackRateTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the PlaybackRateTypeConverter class for use with the specified type. 
        /// </summary>
        public PlaybackRateTypeConverter(Type type)
            : base(type)
        {

        }

        /// <summary>
        /// Converts the given object to the specified type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,  object value, Type destinationType)
        {
            if ((destinationType == typeof(String)) && (context != null) && (value != null))
            {
                // The enum holds a base-ten exponent, so value -1 shows as 0.1x, 0 as 1x and 2 as
                // 100x; invariant culture keeps the decimal point fixed.
                return (string.Format(CultureInfo.InvariantCulture, "{0:0.###}x", Math.Pow(10, (int)value)));
            }

            //Fall through
            return (base.ConvertTo(context, culture, value, destinationType));
        }


        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // The text is turned back into an exponent with log10 and cut to an int, then its
                // underlying number is formatted and parsed as the enum; 100x gives 2, while a
                // rate between powers of ten such as 50x drops to 1.
                return (base.ConvertFrom(context, culture, base.ConvertTo(null, culture, (int)(Math.Log10(Double.Parse((value.ToString().Trim(new char[] { 'x' })), CultureInfo.InvariantCulture))), typeof(String))));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
