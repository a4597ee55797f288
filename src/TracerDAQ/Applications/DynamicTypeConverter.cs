/*
 * Forwards each type-converter question for a property-grid entry to the converter of the value
 * that entry currently holds, so the grid edits that value as if its own converter were attached.
 * Most methods read the held value by reflection from the first public property of
 * context.Instance, while GetProperties, ConvertTo and IsValid use the value argument instead.
 * When no value or no converter is found, the call falls back to the base TypeConverter. A null
 * value is shown as the text "none".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Globalization;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Most overrides repeat one pattern: read the held value, look up its converter, delegate to
    /// it, otherwise answer as the base class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DynamicTypeConverter : TypeConverter
    {

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // The held value is whatever the first entry returned by GetProperties() yields,
                // so the instance type is expected to expose the wrapped value as its first public
                // property; the same context is then passed on to the delegated converter.
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    // Looking up by the object rather than by a declared type selects the
                    // converter of the value's runtime type, so a held Int32 gets Int32Converter.
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.GetPropertiesSupported(context);
                }
            }
            // With no context, no held value or no converter, the base answer applies, which for
            // TypeConverter is false.
            return base.GetPropertiesSupported(context);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
                                                                   Attribute[] attributes)
        {
            // Uses the value argument itself rather than reading context.Instance; a null value
            // falls through to base, which returns null.
            if (null != value)
            {
                TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                if (null != valueConverter)
                    return valueConverter.GetProperties(context, value, attributes);
            }
            return base.GetProperties(context, value, attributes);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.CanConvertFrom(context, sourceType);
                }
            }
            // The base class only accepts InstanceDescriptor as a source type.
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The converter is chosen from the held value's type when there is one, otherwise from
        /// the incoming value.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // Both context and context.Instance are checked before reading the held value, so
                // a conversion with no context still proceeds using the incoming value's
                // converter.
                object held = (context != null && context.Instance != null)
                    ? context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null) : null;
                // Example: held value 5 (Int32) and incoming text "7" select Int32Converter, which
                // parses it to 7; with no held value the incoming string selects StringConverter
                // and the text comes back as it is.
                TypeConverter valueConverter = TypeDescriptor.GetConverter(held ?? value);
                if (valueConverter != null)
                    return valueConverter.ConvertFrom(context, culture, value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Determines whether this instance [can convert to] the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="destinationType">Destination type.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can convert to] the specified context; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.CanConvertTo(context, destinationType);
                }
                else
                {
                    // When the instance holds null, string is reported as a possible target so the
                    // grid can show the placeholder text produced by ConvertTo.
                    if (destinationType == typeof(string))
                        return true;
                }
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                // The converter is picked from the value argument, not from the held value read
                // through context.Instance.
                TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                if (valueConverter != null)
                {
                    return valueConverter.ConvertTo(context, culture, value, destinationType);
                }
            }
            else
            {
                // A null value becomes "none" only when text is requested; any other destination
                // type for null is left to the base class.
                if (destinationType == typeof(string))
                    return "none";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.GetCreateInstanceSupported(context);
                }
            }
            return base.GetCreateInstanceSupported(context);
        }

        /// <summary>
        /// Standard values, their support and their exclusivity all come from the held value's
        /// converter, so a held enum shows as a drop-down of its members.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.GetStandardValuesSupported(context);
                }
            }
            return base.GetStandardValuesSupported(context);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.GetStandardValues(context);
                }
            }
            return base.GetStandardValues(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.GetStandardValuesExclusive(context);
                }
            }
            return base.GetStandardValuesExclusive(context);
        }

        /// <summary>
        /// Rebuilds a value from the grid's edited property values through the held value's
        /// converter; without one the base class returns null.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (context != null)
            {
                object value = context.Instance.GetType().GetProperties()[0].GetValue(context.Instance, null);
                if (value != null)
                {
                    TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                    if (valueConverter != null)
                        return valueConverter.CreateInstance(context, propertyValues);
                }
            }
            return base.CreateInstance(context, propertyValues);
        }


        /// <summary>
        /// Validity is judged by the converter of the value argument itself, not of the held value.
        /// </summary>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            if (value != null)
            {
                TypeConverter valueConverter = TypeDescriptor.GetConverter(value);
                if (valueConverter != null)
                    return valueConverter.IsValid(context, value);
            }

            return base.IsValid(context, value);
        }
    }
}
