/*
 * Lets the designer serializer recreate a ConfigCluster as code. Converting to an
 * InstanceDescriptor reads the value's Alpha, Beta and Gamma properties by reflection and pairs
 * them with the three-string constructor. Property expansion is switched off, instance creation is
 * reported as supported, and every other conversion goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ConfigClusterConverter : TypeConverter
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
         if (destinationType == typeof(InstanceDescriptor) && value != null )
         {
            // Properties are looked up on the runtime type of value, so any object with these
            // three names is accepted. The order alpha, beta, gamma has to match the constructor's
            // parameter order.
            object alpha = value.GetType().GetProperty("Alpha").GetValue(value, null);
            object beta = value.GetType().GetProperty("Beta").GetValue(value, null);
            object gamma = value.GetType().GetProperty("Gamma").GetValue(value, null);
            object[] arguments = new object[] { alpha, beta, gamma};
            ConstructorInfo constructorInfo = typeof(ConfigCluster).GetConstructor(new Type[] { typeof(string), typeof(string), typeof(string) });
            return new InstanceDescriptor(constructorInfo, arguments);
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
         return false;
      }

      public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
      {
         return true;
      }
   }
}
