using System;
using System.ComponentModel;
using System.Collections;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a type coverter for for the <see cref="RentaZa.TracerDAQ.Instruments.Strip.ColorScheme"/> values.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ColorSchemeTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the ColorSchemeTypeConverter class for use with the specified type. 
        /// </summary>
        public ColorSchemeTypeConverter(Type type)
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
                //Remove the zeroth item, which is Custom, because the editor handles is directly. 
                ArrayList subset = null;
                // Index zero is left out because the editor handles that entry itself; an empty
                // enum would make the capacity minus one and throw.
                subset = new ArrayList(theValues.Count - 1);
                for (int i = 1; i < theValues.Count; i++)
                {
                    subset.Add(theValues[i]);
                }

                //Create the custom collection
                theValues = new StandardValuesCollection(subset); 
            }

            return theValues;
        }
    }
}
