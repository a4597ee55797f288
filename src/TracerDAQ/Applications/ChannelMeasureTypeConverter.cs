using System;
using System.ComponentModel;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Narrows a channel item in the property grid to its single "Measure" property.
    /// </summary>
    class ChannelMeasureTypeConverter : ItemTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Get all the properties.
            PropertyDescriptorCollection baseProperties = base.GetProperties(context, value, attributes);

            // Array to keep the properties we want to display
            string[] requiredProps = new string[1] { "Measure" };

            // Loop thru the property names, adding them and the first propertydescriptor found that matches.
            int i = 0;
            // Sized to the wanted-name list; a name with no matching property leaves its slot
            // null.
            PropertyDescriptor[] filteredProps = new PropertyDescriptor[requiredProps.Length];
            foreach (string propName in requiredProps)
            {
                for (int j = 0; j < baseProperties.Count; j++)
                {
                    if (baseProperties[j].Name == propName)
                    {
                        // Only the first descriptor with a matching name is kept, then the search
                        // moves to the next wanted name.
                        filteredProps[i++] = baseProperties[j];
                        break;
                    }
                }
            }

            // Convert the collection to a PropertyDescriptorCollection.
            return new PropertyDescriptorCollection(filteredProps).Sort(requiredProps);
        }
    }
}
