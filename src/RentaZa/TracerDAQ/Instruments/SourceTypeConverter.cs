/*
 * Limits the enum choices to a strip chart's channels, for an object tagged "Alarm" whose Owner is
 * tagged "StripChart". GetStandardValues trims the base list by NumberOfChannels, ConvertTo labels
 * values at or past the channel count with " (NotAvailable)", and ConvertFrom removes that label
 * before the base enum parse. Other objects see the plain EnumConverter list and names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms.Design;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class SourceTypeConverter : EnumConverter
   {
      public SourceTypeConverter(Type type)
         : base(type)
      {
      }

      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         StandardValuesCollection values = base.GetStandardValues(context);
         if (context != null)
         {
            object instance = context.Instance;
            // Unlike the destination converter, TypeTag is read here without a null check, so
            // every edited object must expose a TypeTag property.
            object typeTag = instance.GetType().GetProperty("TypeTag").GetValue(instance, null);
            if ((string)typeTag == "Alarm")
            {
               object owner = instance.GetType().GetProperty("Owner").GetValue(instance, null);
               object ownerTypeTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
               if ((string)ownerTypeTag == "StripChart")
               {
                  object numberOfChannels = owner.GetType().GetProperty("NumberOfChannels").GetValue(owner, null);
                  // The loop is inclusive and keeps NumberOfChannels + 1 entries. For example, 2
                  // channels keep values[0], values[1] and values[2].
                  ArrayList filteredValues = new ArrayList((int)numberOfChannels + 1);
                  for (int index = 0; index <= (int)numberOfChannels; index++)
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
            object typeTag = instance.GetType().GetProperty("TypeTag").GetValue(instance, null);
            if ((string)typeTag == "Alarm")
            {
               object owner = instance.GetType().GetProperty("Owner").GetValue(instance, null);
               object ownerTypeTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
               if ((string)ownerTypeTag == "StripChart")
               {
                  object numberOfChannels = owner.GetType().GetProperty("NumberOfChannels").GetValue(owner, null);
                  // The label test uses the numeric enum value, not the list position. With 2
                  // channels, values 0 and 1 are shown plainly, and 2 or above get the suffix.
                  if ((int)value > (int)numberOfChannels - 1)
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
         // Stripping the suffix lets the text of a marked entry still convert back to its enum
         // member.
         if (value != null && value.ToString().Contains(" (NotAvailable)"))
         {
            return base.ConvertFrom(context, culture, value.ToString().Replace(" (NotAvailable)", ""));
         }
         return base.ConvertFrom(context, culture, value);
      }
   }
}
