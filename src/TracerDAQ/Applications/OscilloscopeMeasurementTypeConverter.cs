/*
 * Narrows the PropertyGrid rows for one oscilloscope channel's measurement object to the
 * measurements the user has selected. The six selection flags are read by reflection from the
 * parent object that owns the property being expanded. The names are emitted in a fixed order:
 * Maximum, Minimum, Mean, Frequency, PeakToPeak, RMS. OscilloscopeChannelMeasurements supplies the
 * flags and attaches this converter to each of its ChannelN properties.
 */
using System;
using System.ComponentModel;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    class OscilloscopeMeasurementTypeConverter : ItemTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // context.Instance must expose these six bool properties under exactly these names. If
            // one is missing, GetProperty returns null and the call fails.
            bool MaxChecked = (bool)context.Instance.GetType().GetProperty("MaxChecked").GetValue(context.Instance, null);
            bool MinChecked = (bool)context.Instance.GetType().GetProperty("MinChecked").GetValue(context.Instance, null);
            bool MeanChecked = (bool)context.Instance.GetType().GetProperty("MeanChecked").GetValue(context.Instance, null);
            bool FrequencyChecked = (bool)context.Instance.GetType().GetProperty("FrequencyChecked").GetValue(context.Instance, null);
            bool PeakToPeakChecked = (bool)context.Instance.GetType().GetProperty("PeakToPeakChecked").GetValue(context.Instance, null);
            bool RmsChecked = (bool)context.Instance.GetType().GetProperty("RmsChecked").GetValue(context.Instance, null);
            // The count of true flags sizes the name array. For example, Max, Mean and RMS checked
            // gives 1+0+1+0+0+1 = 3.
            int sumCheckBoxes = Convert.ToInt32(MaxChecked) + Convert.ToInt32(MinChecked) + Convert.ToInt32(MeanChecked) + Convert.ToInt32(FrequencyChecked) + Convert.ToInt32(PeakToPeakChecked) + Convert.ToInt32(RmsChecked);

            // Get all the properties.
            PropertyDescriptorCollection baseProperties = TypeDescriptor.GetProperties(value);

            // Array to keep the properties we want to display
            string[] requiredProps = new string[sumCheckBoxes];
            // index advances after each name written. RMS is last, so it is stored without
            // advancing. Tracing Max and RMS: Maximum goes to slot 0, index becomes 1, and RMS
            // goes to slot 1.
            int index = 0;
            
            if (MaxChecked)
                requiredProps[index++] = "Maximum";
            if (MinChecked)
                requiredProps[index++] = "Minimum";
            if (MeanChecked)
                requiredProps[index++] = "Mean";
            if (FrequencyChecked)
                requiredProps[index++] = "Frequency";
            if (PeakToPeakChecked)
                requiredProps[index++] = "PeakToPeak";
            if (RmsChecked)
                requiredProps[index] = "RMS";

            // Loop thru the property names, adding them and the first propertydescriptor found that matches.
            int i = 0;
            PropertyDescriptor[] filteredProps = new PropertyDescriptor[requiredProps.Length];
            // Each requested name takes the first descriptor with that exact Name.
            // Sort(requiredProps) then keeps the grid in the requested order rather than
            // alphabetical order.
            foreach (string propName in requiredProps)
            {
                for (int j = 0; j < baseProperties.Count; j++)
                {
                    if (baseProperties[j].Name == propName)
                    {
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
