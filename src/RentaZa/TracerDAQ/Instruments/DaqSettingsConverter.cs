using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace RentaZa.TracerDAQ.Instruments
{
   // Use this converter for elements that are clusters nested inside other clusters. 
   // This will show the nested cluster as expandable entry, not as one line piece of text. 

   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DaqSettingsConverter : TypeConverter
   {
      /// <summary>
      /// Declaring InstanceDescriptor support lets designer serialization rebuild the settings
      /// through a constructor call.
      /// </summary>
      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
         if (destinationType == typeof(InstanceDescriptor))
         {
            return true;
         }
         return base.CanConvertTo(context, destinationType);
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
         if (destinationType == typeof(InstanceDescriptor) && value != null)
         {
            // The value must expose Config and Filter, and DaqSettings needs a public (object,
            // DaqFilter) constructor; otherwise constructorInfo is null and the descriptor cannot
            // be built.
            object config = value.GetType().GetProperty("Config").GetValue(value, null);
            object filter = value.GetType().GetProperty("Filter").GetValue(value, null);
            object[] arguments = new object[] { config, filter };
            ConstructorInfo constructorInfo = typeof(DaqSettings).GetConstructor(new Type[] { typeof(object), typeof(DaqFilter) });
            return new InstanceDescriptor(constructorInfo, arguments);
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      /// <summary>
      /// Always returning true makes the settings group show as an expandable entry.
      /// </summary>
      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
         return true;
      }

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
      {
         // This method provides access to the component's properties by returning a
         // collection of PropertyDescriptor objects.
         // Because these properties are fixed, this method uses the GetProperties method to
         // return the properties sorted.
         if (value == null)
         {
            return null;
         }

         // Sort puts the named properties first in this order, then places any others after them
         // alphabetically; a name that does not match a property is ignored.
         PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value,attributes);
         string[] order =  new string[] 
         {
            "Config",
            "Module",
            "Filter"
         }; 
         return properties.Sort(order);
      }
   }
}
