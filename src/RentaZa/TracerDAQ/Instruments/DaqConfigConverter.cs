/*
 * Forwards editing of a Config property whose concrete type varies. Most members read the Config
 * property of the edited object (context.Instance) by reflection, ask TypeDescriptor for the
 * converter of that current value and hand the call to it. GetProperties, ConvertTo and IsValid
 * instead take the converter of the value passed in. With no context, no Config value or no
 * converter, each member falls back to the base TypeConverter, and a null value is shown as the
 * text "none".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DaqConfigConverter : TypeConverter
   {
      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
         // Property support is answered from the current Config value's type, so the grid expands
         // Config only when that type's converter allows it. Without a context the base answer is
         // used.
         if (context != null)
         {
            // "Config" is read by reflection on the edited object's runtime type, so every object
            // this converter is used on needs such a property.
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.GetPropertiesSupported(context);
               }
            }
         }
         return base.GetPropertiesSupported(context);
      }

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
      {
         // value is the object being expanded, so its own converter supplies the property list. A
         // null value goes to the base.
         if (value != null)
         {
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            if (converter != null)
            {
               return converter.GetProperties(context, value, attributes);
            }
         }
         return base.GetProperties(context, value, attributes);
      }

      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
         // Whether a source type can be accepted depends on the current Config type, because
         // ConvertFrom below sends the input to that type's converter.
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.CanConvertFrom(context, sourceType);
               }
            }
          }
         return base.CanConvertFrom(context, sourceType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
         if (value != null)
         {
            // Looks up the converter by the type of the current Config value, so a string input is
            // handled by the Config type's converter; the incoming value's type is used only when
            // Config is not available.
            object defaultTypeEditor = context != null ? context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null) : null;
            TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor ?? value);
            if (converter != null)
            {
               return converter.ConvertFrom(context, culture, value);
            }
         }
         return base.ConvertFrom(context, culture, value);
      }

      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
         // With a context but a null Config, string is reported as a valid target so that the
         // "none" text from ConvertTo can be shown. Every other target falls to the base.
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.CanConvertTo(context, destinationType);
               }
            }
            else if (destinationType == typeof(string))
            {
               return true;
            }
         }
         return base.CanConvertTo(context, destinationType);
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
         // Conversion uses the converter of the value itself, not of Config. For example, a null
         // value asked for a string yields "none", while a null value asked for any other target
         // goes to the base.
         if (value != null)
         {
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            if (converter != null)
            {
               return converter.ConvertTo(context, culture, value, destinationType);
            }
         }
         else if (destinationType == typeof(string))
         {
            return "none";
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
      {
         // Instance creation is delegated so the grid can rebuild a Config of its current concrete
         // type from edited property values through CreateInstance below.
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.GetCreateInstanceSupported(context);
               }
            }
         }
         return base.GetCreateInstanceSupported(context);
      }

      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
         // The three standard-value members (supported, list and exclusive) all resolve the same
         // Config converter, so a Config type that offers a drop-down list keeps it when shown
         // through this converter.
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.GetStandardValuesSupported(context);
               }
            }
         }
         return base.GetStandardValuesSupported(context);
      }

      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.GetStandardValues(context);
               }
            }
         }
         return base.GetStandardValues(context);
      }

      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.GetStandardValuesExclusive(context);
               }
            }
         }
         return base.GetStandardValuesExclusive(context);
      }

      public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
      {
         // propertyValues holds the edited sub-property values, and the Config type's converter
         // builds the new instance from them. Without a Config value the base is called.
         if (context != null)
         {
            object defaultTypeEditor = context.Instance.GetType().GetProperty("Config").GetValue(context.Instance, null);
            if (defaultTypeEditor != null)
            {
               TypeConverter converter = TypeDescriptor.GetConverter(defaultTypeEditor);
               if (converter != null)
               {
                  return converter.CreateInstance(context, propertyValues);
               }
            }
         }
         return base.CreateInstance(context, propertyValues);
      }

      public override bool IsValid(ITypeDescriptorContext context, object value)
      {
         // Validity is checked by the converter for the value's own type, and a null value goes to
         // the base check.
         if (value != null)
         {
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            if (converter != null)
            {
               return converter.IsValid(context, value);
            }
         }
         return base.IsValid(context, value);
      }
   }
}
