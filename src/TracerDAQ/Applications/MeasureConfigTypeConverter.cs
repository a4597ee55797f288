/*
 * Shows an object's channel properties in the property grid in channel-number order. It reads the
 * NumberOfChannels property by reflection, builds the names Channel0 to ChannelN-1, and keeps only
 * the descriptors with those names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace TracerDAQ.Applications
{
    class MeasureConfigTypeConverter : TypeConverter
    {

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value);
            // Requires an int NumberOfChannels property; a count of 0 yields an empty collection.
            int iNumChannels = (int)value.GetType().GetProperty("NumberOfChannels").GetValue(value, null);
            string[] stPropOrder = new string[iNumChannels];

            for (int i = 0; i < iNumChannels; i++)
            {
                stPropOrder[i] = "Channel" + i.ToString();
            }

            int numSort = 0;
            // Channel names with no matching property leave unused entries at the end, which are
            // trimmed before the collection is built.
            PropertyDescriptor[] sortListInOrder = new PropertyDescriptor[stPropOrder.Length];
            // Example: with 3 channels and Channel1 absent, two descriptors remain and the array
            // is cut to 2.
            foreach (string check in stPropOrder)
            {
                for (int index = 0; index < pdc.Count; index++)
                {
                    if (pdc[index].Name == check)
                    {
                        sortListInOrder[numSort++] = pdc[index];
                        break;
                    }
                }
            }
            Array.Resize(ref sortListInOrder, numSort);
            PropertyDescriptorCollection sortedPDC = new PropertyDescriptorCollection(sortListInOrder);
            // Sorting by the name array keeps numeric order, where alphabetical order would put
            // Channel10 before Channel2.
            return sortedPDC.Sort(stPropOrder);
        }
    }
}
