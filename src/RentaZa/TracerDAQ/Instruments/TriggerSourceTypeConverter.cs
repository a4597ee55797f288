/*
 * Builds the trigger source drop-down from the edited object's channel count, its
 * DaqSettings.Filter.AllowHT flag, its TypeTag and the shared Instrument.m_edition setting.
 * GetStandardValues picks base enum entries by position, with a separate layout for the
 * Professional edition. ConvertTo labels out-of-range channels and a disallowed -1 with "
 * (NotAvailable)", which ConvertFrom strips before parsing. The filtering applies whenever a
 * context is present.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms.Design;

namespace RentaZa.TracerDAQ.Instruments
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class TriggerSourceTypeConverter : EnumConverter
   {
      public TriggerSourceTypeConverter(Type type)
         : base(type)
      {
      }

      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         StandardValuesCollection values = base.GetStandardValues(context);
         if (context != null)
         {
            ArrayList filteredValues = null;
            object instance = context.Instance;
            // NumberOfChannels, DaqSettings, Filter and AllowHT are all read before any branch, so
            // each edited object needs a DaqSettings with a non-null Filter.
            object numberOfChannels = instance.GetType().GetProperty("NumberOfChannels").GetValue(instance, null);
            object daqSettings = instance.GetType().GetProperty("DaqSettings").GetValue(instance, null);
            object daqFilter = daqSettings.GetType().GetProperty("Filter").GetValue(daqSettings, null);
            object allowHT = daqFilter.GetType().GetProperty("AllowHT").GetValue(daqFilter, null);
            
            filteredValues = new ArrayList((int)numberOfChannels + 3);
            // In the Professional edition the list is values[0] (strip charts only), then
            // values[1], then values[2] when AllowHT is set, then one entry per channel from
            // values[3]. For example, a strip chart with 2 channels and AllowHT set gets entries
            // 0, 1, 2, 3 and 4.
            if (Instrument.m_edition == Edition.Professional)
            {
               object typeTag = instance.GetType().GetProperty("TypeTag").GetValue(instance, null);
               if ((string) typeTag == "StripChart")
               {
                  filteredValues.Add(values[0]);
               }
               filteredValues.Add(values[1]);
               if ((bool) allowHT)
               {
                  filteredValues.Add(values[2]);
               }
               for (int index = 0; index < (int)numberOfChannels; index++)
               {
                  filteredValues.Add(values[index + 3]);
               }
            }
            else
            {
               // Other editions have one fewer leading entry: values[0], then values[1] when
               // AllowHT is set, then channels from values[2]. For example, 2 channels without
               // AllowHT give entries 0, 2 and 3.
               filteredValues.Add(values[0]);
               if ((bool) allowHT)
               {
                  filteredValues.Add(values[1]);
               }
               for (int index = 0; index < (int)numberOfChannels; index++)
               {
                  filteredValues.Add(values[index + 2]);
               }
            }
            values = new StandardValuesCollection(filteredValues);
         }
         return values;
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
         if (destinationType == typeof(string) && context != null && value != null)
         {
            object instance = context.Instance;
            object numberOfChannels = instance.GetType().GetProperty("NumberOfChannels").GetValue(instance, null);
            // Both checks use the numeric enum value. With 4 channels, values 4 and up are
            // labelled, and -1 is labelled only when AllowHT is false.
            if ((int) value > (int) numberOfChannels - 1)
            {
               return base.ConvertTo(context, culture, value, destinationType) + " (NotAvailable)";
            }
            object daqSettings = instance.GetType().GetProperty("DaqSettings").GetValue(instance, null);
            object daqFilter = daqSettings.GetType().GetProperty("Filter").GetValue(daqSettings, null);
            object allowHT = daqFilter.GetType().GetProperty("AllowHT").GetValue(daqFilter, null);
            if (!(bool)allowHT && (int)value == -1)
            {
               return base.ConvertTo(context, culture, value, destinationType) + " (NotAvailable)";
            }
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
         if (value != null && value.ToString().Contains(" (NotAvailable)"))
         {
            return base.ConvertFrom(context, culture, value.ToString().Replace(" (NotAvailable)", ""));
         }
         return base.ConvertFrom(context, culture, value);
      }
   }
}
