using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a type coverter for the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Channel.CurrentScale"/> and
    /// the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Timebase.CurrentScale"/> properties.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ScaleTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the ScaleTypeConverter class for use with the specified type. 
        /// </summary>
        public ScaleTypeConverter(Type type)
            : base(type)
        {

        }

        /// <summary>
        /// Gets a collection of standard values for the data type this converter is designed for. 
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            //Get the default value
            StandardValuesCollection theValues = base.GetStandardValues(context);

            //Get the enum values
            if (context != null)
            {
                //Only use some timebase scale settings under the oscilloscope
                object propContext = context.Instance;
                // TypeTag and Owner are read through reflection, so the instance must expose both
                // and the owner must expose TypeTag.
                object propTag = propContext.GetType().GetProperty("TypeTag").GetValue(propContext, null);
                if ((string)propTag == "Timebase")
                {
                    object owner = propContext.GetType().GetProperty("Owner").GetValue(propContext, null);
                    object ownerTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
                    if ((string)ownerTag == "Oscilloscope")
                    {
                        // Under an oscilloscope the timebase list keeps only the first 23 enum
                        // values, indexes 0 through 22, so the enum must hold at least 23 members
                        // in that order.
                        ArrayList subset = new ArrayList(23);
                        for (int i = 0; i <= 22; i++)
                        {
                            subset.Add(theValues[i]);
                        }

                        theValues = new StandardValuesCollection(subset);
                    }
                }
            }

            return theValues;
        }

         /// <summary>
         /// Converts the given object to the specified type.
         /// </summary>
         public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
         {
             //Save enum to string as string without the "To" 
             if ((destinationType == typeof(String)) && (context != null) && (value != null))
             {
                 // Trim drops every leading and trailing 'T' and 'o' character, not just the word
                 // To, so a name that begins after To with T or o, or ends with one, loses those
                 // letters too.
                 string rawString = base.ConvertTo(context, culture, value, destinationType).ToString().Trim(new char[] { 'T', 'o' }).Replace("PerDiv", "/div");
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
            if (value != null)
            {
                // Reverses ConvertTo by putting To back in front and PerDiv back in place of /div;
                // text trimmed of extra letters by ConvertTo will not parse back.
                return (base.ConvertFrom(context, culture, value.ToString().Insert(0, "To").Replace("/div", "PerDiv")));
            }

            return (base.ConvertFrom(context, culture, value));
        }
    }
}
