/*
 * Narrows the PropertyGrid rows for a strip chart channel's measurement object to the selected
 * ones, among Maximum, Minimum, Mean and CurrentValue. The four selection flags are read by
 * reflection from context.Instance, the object owning the property being expanded. Each kept
 * descriptor is wrapped in MeasurementsPropertyDescriptor. The wrapper forwards every operation to
 * the original descriptor and changes only the label shown for CurrentValue.
 */
using System;
using System.ComponentModel;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    class StripChartMeasurementTypeConverter : ItemTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // context.Instance must expose MaxChecked, MinChecked, MeanChecked and
            // CurrentValueChecked as bool properties. Otherwise GetProperty returns null and the
            // call fails.
            bool MaxChecked = (bool)context.Instance.GetType().GetProperty("MaxChecked").GetValue(context.Instance, null);
            bool MinChecked = (bool)context.Instance.GetType().GetProperty("MinChecked").GetValue(context.Instance, null);
            bool MeanChecked = (bool)context.Instance.GetType().GetProperty("MeanChecked").GetValue(context.Instance, null);
            bool CurrentValueChecked = (bool)context.Instance.GetType().GetProperty("CurrentValueChecked").GetValue(context.Instance, null);
            // For example, Min and CurrentValue checked gives a total of 2.
            int sumCheckBoxes = Convert.ToInt32(MaxChecked) + Convert.ToInt32(MinChecked) + Convert.ToInt32(MeanChecked) + Convert.ToInt32(CurrentValueChecked);

            // Get all the properties.
            PropertyDescriptorCollection baseProperties = TypeDescriptor.GetProperties(value);

            // Array to keep the properties we want to display
            string[] requiredProps = new string[sumCheckBoxes];
            // Tracing that case: Minimum goes to slot 0, index becomes 1, and CurrentValue goes to
            // slot 1 without advancing, since it is always last.
            int index = 0;

            if (MaxChecked)
                requiredProps[index++] = "Maximum";
            if (MinChecked)
                requiredProps[index++] = "Minimum";
            if (MeanChecked)
                requiredProps[index++] = "Mean";
            if (CurrentValueChecked)
                requiredProps[index] = "CurrentValue";
            
            // Loop thru the property names, adding them and the first propertydescriptor found that matches.
            int i = 0;
            // The wrapper array is accepted by the PropertyDescriptorCollection constructor
            // through array covariance.
            MeasurementsPropertyDescriptor[] filteredProps = new MeasurementsPropertyDescriptor[requiredProps.Length];
            foreach (string propName in requiredProps)
            {
                for (int j = 0; j < baseProperties.Count; j++)
                {
                    if (baseProperties[j].Name == propName)
                    {
                        // The wrapper keeps the original Name. That lets Sort(requiredProps) match
                        // "CurrentValue" even though the grid labels it differently.
                        filteredProps[i++] = new MeasurementsPropertyDescriptor(baseProperties[j]);
                        break;
                    }
                }
            }

            // Convert the collection to a PropertyDescriptorCollection.
            return new PropertyDescriptorCollection(filteredProps).Sort(requiredProps);
        }
    }

    /// <summary>
    /// Wraps another descriptor so one property can get a friendlier label. Reads, writes and type
    /// information all go through to the wrapped descriptor.
    /// </summary>
    class MeasurementsPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor m_propertyDesc;

        /// <summary>
        /// base(propertyDesc) copies the wrapped descriptor's name and attributes.
        /// </summary>
        public MeasurementsPropertyDescriptor(PropertyDescriptor propertyDesc) : base(propertyDesc)
        {
            m_propertyDesc = propertyDesc;
        }

        /// <summary>
        /// Read-only exactly when the wrapped descriptor is read-only, and false when there is
        /// none.
        /// </summary>
        public override bool IsReadOnly { get { return m_propertyDesc != null && m_propertyDesc.IsReadOnly; } }

        public override string DisplayName
        {
            get
            {
                // The choice is made on Name, not on the existing display name. Every property
                // other than CurrentValue keeps its own DisplayName.
                string displayName = m_propertyDesc.Name;
                if (displayName == "CurrentValue")
                    return "Current Value";
                else
                    return m_propertyDesc.DisplayName;
            }
        }

        /// <summary>
        /// This and the remaining members delegate unchanged, so values are read from and written
        /// to the same underlying property.
        /// </summary>
        public override System.Type ComponentType { get { return m_propertyDesc.ComponentType; } }

        public override System.Type PropertyType { get { return m_propertyDesc.PropertyType;  } }

        public override bool CanResetValue(object component) { return m_propertyDesc.CanResetValue(component); }

        public override object GetValue(object component) { return m_propertyDesc.GetValue(component); }

        public override void ResetValue(object component) { m_propertyDesc.ResetValue(component); }

        public override void SetValue(object component, object value) { m_propertyDesc.SetValue(component, value); }

        public override bool ShouldSerializeValue(object component) { return m_propertyDesc.ShouldSerializeValue(component);  }
    }
}
