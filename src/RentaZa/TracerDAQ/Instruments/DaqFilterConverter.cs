/*
 * Supports a DaqFilter made of eight boolean Allow flags. Converting to an InstanceDescriptor
 * reads the eight flags by reflection and binds them to the eight-bool constructor, so the
 * designer can emit code that recreates the filter. GetProperties returns the flags in a fixed
 * display order, while GetPropertiesSupported reports false.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DaqFilterConverter : TypeConverter
   {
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
            // The arguments are read in the order AI, TI, DI, CI, AO, DO, CO, HT, which must match
            // the constructor's parameter order. This differs from the display order used in
            // GetProperties.
            object allowAI =  value.GetType().GetProperty("AllowAI").GetValue(value, null);
            object allowTI = value.GetType().GetProperty("AllowTI").GetValue(value, null);
            object allowDI = value.GetType().GetProperty("AllowDI").GetValue(value, null);
            object allowCI = value.GetType().GetProperty("AllowCI").GetValue(value, null);
            object allowAO = value.GetType().GetProperty("AllowAO").GetValue(value, null);
            object allowDO = value.GetType().GetProperty("AllowDO").GetValue(value, null);
            object allowCO = value.GetType().GetProperty("AllowCO").GetValue(value, null);
            object allowHT = value.GetType().GetProperty("AllowHT").GetValue(value, null);
            object[] arguments = new object[] { allowAI, allowTI, allowDI, allowCI, allowAO, allowDO, allowCO, allowHT };
            ConstructorInfo constructorInfo = typeof(DaqFilter).GetConstructor(new Type[] { typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool) });
            return new InstanceDescriptor(constructorInfo, arguments);
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
         return false;
      }

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
      {
         // This method provides access to the component's properties by returning a
         // collection of PropertyDescriptor objects.
         // Because these properties are fixed, this method uses the GetProperties method to
         // return the properties sorted.
         if (value == null)
         {
            // A null value yields no properties instead of an exception.
            return null;
         }

         PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value,attributes);
         // PropertyDescriptorCollection.Sort puts the named properties first in this order,
         // pairing each input flag with its matching output flag (for example AllowDI then
         // AllowDO). Any property not named here is sorted alphabetically after them.
         string[] order =  new string[] 
         {
            "AllowAI",
            "AllowAO",
            "AllowTI",
            "AllowDI",
            "AllowDO",
            "AllowCI",
            "AllowCO",
            "AllowHT",
         }; 
         return properties.Sort(order);
      }
   }
}
