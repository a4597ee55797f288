/*
 * Narrows an enum drop-down to the lanes a strip chart has. When the edited object's TypeTag is
 * "Channel" and its Owner's TypeTag is "StripChart", GetStandardValues keeps only the first
 * NumberOfLanes enum entries, and ConvertTo appends " (NotAvailable)" to a value past the last
 * lane. ConvertFrom strips that suffix again, so labelled text converts back to the enum. Objects
 * without that tag pairing get plain EnumConverter behaviour.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms.Design;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DestinationTypeConverter : EnumConverter
   {
      public DestinationTypeConverter(Type type)
         : base(type)
      {
      }

      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         StandardValuesCollection values = base.GetStandardValues(context);
         if (context != null)
         {
            object instance = context.Instance;
            System.Reflection.PropertyInfo typeTagProperty = instance.GetType().GetProperty("TypeTag");
            // TypeTag is optional here: an object without the property gets a null tag and keeps
            // the full list.
            object typeTag = typeTagProperty != null ? typeTagProperty.GetValue(instance, null) : null;
            if ((string)typeTag == "Channel")
            {
               object owner = instance.GetType().GetProperty("Owner").GetValue(instance, null);
               object ownerTypeTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
               if ((string)ownerTypeTag == "StripChart")
               {
                  object numberOfLanes = owner.GetType().GetProperty("NumberOfLanes").GetValue(owner, null);
                  // Entries are taken by position from the base list. For example, NumberOfLanes 3
                  // keeps values[0], values[1] and values[2].
                  ArrayList filteredValues = new ArrayList((int)numberOfLanes);
                  for (int index = 0; index < (int)numberOfLanes; index++)
                  {
                     filteredValues.Add(values[index]);
                  }
                  values = new StandardValuesCollection(filteredValues);
               }
            }
         }
         return values;
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
         if (destinationType == typeof(string) && context != null && value != null)
         {
            object instance = context.Instance;
            System.Reflection.PropertyInfo typeTagProperty = instance.GetType().GetProperty("TypeTag");
            object typeTag = typeTagProperty != null ? typeTagProperty.GetValue(instance, null) : null;
            if ((string)typeTag == "Channel")
            {
               object owner = instance.GetType().GetProperty("Owner").GetValue(instance, null);
               object ownerTypeTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
               if ((string)ownerTypeTag == "StripChart")
               {
                  object numberOfLanes = owner.GetType().GetProperty("NumberOfLanes").GetValue(owner, null);
                  // For example, with NumberOfLanes 3, values 0 to 2 show their plain names, while
                  // 3 or more show the name followed by " (NotAvailable)".
                  if ((int)value > (int)numberOfLanes - 1)
                  {
                     return base.ConvertTo(context, culture, value, destinationType) + " (NotAvailable)";
                  }
               }
            }
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
         // Removing the suffix lets a label produced by ConvertTo, such as one ending in "
         // (NotAvailable)", parse as the plain enum name.
         if (value != null && value.ToString().Contains(" (NotAvailable)"))
         {
            return base.ConvertFrom(context, culture, value.ToString().Replace(" (NotAvailable)", ""));
         }
         return base.ConvertFrom(context, culture, value);
      }
   }
}
