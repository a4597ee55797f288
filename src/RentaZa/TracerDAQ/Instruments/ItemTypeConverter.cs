/*
 * Turns instrument items into InstanceDescriptor objects, each a reflected constructor plus the
 * item's current property values, so a designer code serializer can write each item as a
 * constructor call. It also chooses which properties a property grid shows for an item, and in
 * what order. Both public paths read the item's TypeTag and its Owner's TypeTag by reflection and
 * branch on that pair of strings, because the same item tag (Channel, Marker, Timebase and others)
 * is built and shown differently under each instrument. GetProperties also looks at some current
 * values (Condition, Notification, SweepMode, PatternType, FileFormat, the owner's NumberOfLanes
 * and MaxMarkers) and at the static Instrument.m_edition, so the visible set changes as the user
 * edits. The two methods share no instance state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Provides designer serialization and property filtering for instrument items.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ItemTypeConverter : TypeConverter
    {
        /// <summary>
        /// Reporting InstanceDescriptor as a supported target is what lets a serializer ask
        /// ConvertTo for a constructor description; any other target type gets the base
        /// TypeConverter's answer.
        /// </summary>
        public override bool CanConvertTo(
            ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Each branch reads the item's properties by name, places them in an array in the
        /// constructor's parameter order, looks up that constructor by exact parameter types and
        /// returns at once. A request that is not for InstanceDescriptor, a null value, or a tag
        /// pair matched by no branch all reach the base call at the end.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            // A null value skips the tag lookups entirely, because they would otherwise
            // dereference it.
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                object[] arguments = null;
                ConstructorInfo constructor = null;

                // The tag is read by reflection, not through a shared interface, so any item type
                // that exposes TypeTag and Owner properties works here. Both tags must hold
                // strings, because every comparison below casts them to string.
                object item = value.GetType().GetProperty("TypeTag").GetValue(value, null);
                // The owner decides which constructor overload applies. For example, a Channel
                // owned by an Oscilloscope takes ten values, while one owned by a RateGenerator
                // takes two.
                object parent = value.GetType().GetProperty("Owner").GetValue(value, null);
                object instrument = parent.GetType().GetProperty("TypeTag").GetValue(parent, null);

                // Alarm on a strip chart is described with the twelve-argument constructor.
                if ((string)item == "Alarm" && (string)instrument == "StripChart")
                {
                    // arguments for Alarm constructor
                    object name = value.GetType().GetProperty("Name").GetValue(value, null);      
                    object color = value.GetType().GetProperty("Color").GetValue(value, null);
                    // Condition is read before Source here, but the arguments array lists source
                    // before condition. That matches the (Source, Condition) order of the
                    // signature below, and InstanceDescriptor pairs arguments with parameters only
                    // by position.
                    object condition = value.GetType().GetProperty("Condition").GetValue(value, null);  
                    object source = value.GetType().GetProperty("Source").GetValue(value, null);
                    object level = value.GetType().GetProperty("Level").GetValue(value, null);
                    object proximity = value.GetType().GetProperty("Proximity").GetValue(value, null);
                    object latency = value.GetType().GetProperty("Latency").GetValue(value, null);  
                    object notification = value.GetType().GetProperty("Notification").GetValue(value, null);  
                    object alarmout = value.GetType().GetProperty("AlarmOutput").GetValue(value, null);
                    object warningout = value.GetType().GetProperty("WarningOutput").GetValue(value, null); 
                    object defaultout = value.GetType().GetProperty("DefaultOutput").GetValue(value, null);
                    // CustomModule fills the final IAlarmModule parameter; the value is passed as
                    // read, so a null module is passed as null.
                    object module = value.GetType().GetProperty("CustomModule").GetValue(value, null);

                    // create arguments array
                    arguments = new object[]
                    {
                        name,
                        color,
                        source,
                        condition,
                        level,
                        proximity,
                        latency,
                        notification,
                        alarmout,
                        warningout,
                        defaultout,
                        module
                    };

                    // store constructor method info
                    constructor = typeof(Alarm).GetConstructor(new Type[]
                    {
                        typeof(string),
                        typeof(Color),
                        typeof(Source),
                        typeof(Condition),
                        typeof(float),
                        typeof(float),
                        typeof(float),
                        typeof(Notification),
                        typeof(float),
                        typeof(float),
                        typeof(float),
                        typeof(IAlarmModule)
                    });

                    // Once serialized, this becomes a call to the Alarm constructor with these
                    // twelve values in the listed order.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // An alarm group is described by its count and the array returned by GetAlarms,
                // which must be assignable to the Alarm[] parameter.
                if ((string)item == "AlarmGroup" && (string)instrument == "StripChart")
                {
                    // arguments for AlarmGroup constructor
                    object alarmcount = value.GetType().GetProperty("NumberOfAlarms").GetValue(value, null); 
                    // GetMethod finds GetAlarms by name and Invoke passes no arguments, so the
                    // method has to take no parameters.
                    object alarms = value.GetType().GetMethod("GetAlarms").Invoke(value, null);

                    // create arguments array
                    arguments = new object[]
                    {
                        alarmcount,
                        alarms                      
                    };

                    // store constructor method info
                    constructor = typeof(AlarmGroup).GetConstructor(
                        new Type[]
                        {
                            typeof(int),
                            typeof(Alarm[])                           
                        }
                    );

                    return new InstanceDescriptor(constructor, arguments);
                }

                // A sweep belongs to a function generator and is rebuilt from its mode, two
                // frequencies and its time.
                if ((string)item == "Sweep" && (string)instrument == "FunctionGenerator")
                {
                    // arguments for Sweep constructor
                    object mode = value.GetType().GetProperty("SweepMode").GetValue(value, null);      
                    object start = value.GetType().GetProperty("StartFrequency").GetValue(value, null);
                    object end = value.GetType().GetProperty("EndFrequency").GetValue(value, null);
                    object time = value.GetType().GetProperty("SweepTime").GetValue(value, null);
      
                    // create arguments array
                    arguments = new object[]
                    {
                        mode,
                        start,
                        end,
                        time
                    };

                    // store constructor method info
                    constructor = typeof(Sweep).GetConstructor(new Type[]
                    {
                        typeof(SweepMode),
                        typeof(float),
                        typeof(float),
                        typeof(float)                        
                    });

                    // The four values stay in the same order as the SweepMode, float, float, float
                    // signature.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // Pattern takes seven values. All are floats except PatternType and
                // RateMultiplier, which is a Multiplier and sits sixth, between DutyCycle and
                // GateRatio.
                if ((string)item == "Pattern" && (string)instrument == "FunctionGenerator")
                {
                    // arguments for Pattern constructor
                    object pattern = value.GetType().GetProperty("PatternType").GetValue(value, null);      
                    object amp = value.GetType().GetProperty("Amplitude").GetValue(value, null);
                    object dc = value.GetType().GetProperty("DCLevel").GetValue(value, null);
                    object phase = value.GetType().GetProperty("Phase").GetValue(value, null);
                    object duty = value.GetType().GetProperty("DutyCycle").GetValue(value, null);
                    object rate = value.GetType().GetProperty("RateMultiplier").GetValue(value, null);
                    object gate = value.GetType().GetProperty("GateRatio").GetValue(value, null);

                    // create arguments array
                    arguments = new object[]
                    {
                        pattern,
                        amp,
                        dc,
                        phase,
                        duty,
                        rate,
                        gate
                    };

                    // store constructor method info
                    constructor = typeof(Pattern).GetConstructor(new Type[]
                    {
                        typeof(PatternType),
                        typeof(float),
                        typeof(float),
                        typeof(float),
                        typeof(float),
                        typeof(Multiplier),
                        typeof(float)
                    });
               
                    // The descriptor carries all seven values, even ones that GetProperties hides
                    // for the current PatternType, so hidden settings are still written out.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // A pulse on a rate generator is rebuilt from frequency, duty cycle and the
                // starting PulseState.
                if ((string)item == "Pulse" && (string)instrument == "RateGenerator")
                {
                    // arguments for Pulse constructor
                    object frequency = value.GetType().GetProperty("Frequency").GetValue(value, null);      
                    object duty = value.GetType().GetProperty("DutyCycle").GetValue(value, null);
                    object state = value.GetType().GetProperty("InitialState").GetValue(value, null);
                    
                    // create arguments array
                    arguments = new object[]
                    {
                        frequency,
                        duty,
                        state
                    };

                    // store constructor method info
                    constructor = typeof(Pulse).GetConstructor(new Type[]
                    {
                        typeof(float),
                        typeof(float),
                        typeof(PulseState)
                    });
               
                    // The argument order here is frequency, duty, state, the same as the
                    // signature.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // Range on a strip chart takes the upper limit first and then the lower limit, the
                // same order as the two float parameters.
                if ((string)item == "Range" && (string)instrument == "StripChart")
                {
                    // arguments for Range constructor
                    object upper = value.GetType().GetProperty("UpperLimit").GetValue(value, null);      
                    object lower = value.GetType().GetProperty("LowerLimit").GetValue(value, null);
                    object style = value.GetType().GetProperty("RangeStyle").GetValue(value, null);
                    
                    // create arguments array
                    arguments = new object[]
                    {
                        upper,
                        lower,
                        style
                    };

                    // store constructor method info
                    constructor = typeof(Range).GetConstructor(new Type[]
                    {
                        typeof(float),
                        typeof(float),
                        typeof(RangeStyle)
                    });
               
                    return new InstanceDescriptor(constructor, arguments);
                }
                // A lane carries a label and a Range object; the Range has its own branch above,
                // which can describe it.
                if ((string)item == "Lane" && (string)instrument == "StripChart")
                {
                    // arguments for Lane constructor
                    object label = value.GetType().GetProperty("Label").GetValue(value, null);      
                    object range = value.GetType().GetProperty("Range").GetValue(value, null);
       
                    // create arguments array
                    arguments = new object[]
                    {
                        label,
                        range
                    };

                    // store constructor method info
                    constructor = typeof(Lane).GetConstructor(
                        new Type[]
                         {
                            typeof(string),
                            typeof(Range)                          
                         }
                     );
               
                    // The label must be a string and the range must be a Range, because the
                    // constructor is looked up by those exact types.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // Lane groups mirror alarm groups: a count plus the array returned by GetLanes.
                if ((string)item == "LaneGroup" && (string)instrument == "StripChart")
                {
                    // arguments for LaneGroup constructor
                    object lanecount = value.GetType().GetProperty("NumberOfLanes").GetValue(value, null);
                    // GetLanes is invoked with no arguments, and its result must be assignable to
                    // Lane[].
                    object lanes = value.GetType().GetMethod("GetLanes").Invoke(value, null);

                    // create arguments array
                    arguments = new object[]
                     {
                        lanecount,
                        lanes
                     };

                    // store constructor method info
                    constructor = typeof(LaneGroup).GetConstructor(
                        new Type[]
                        {
                            typeof(int),
                            typeof(Lane[])
                        }
                    );

                    return new InstanceDescriptor(constructor, arguments);
                }

                // ExportEngine has no owner check, so it matches whatever instrument owns it; the
                // owner is still read above, so it must not be null.
                if ((string)item == "ExportEngine")
                {
                    // arguments for ExportEngine constructor
                    object delimiter = value.GetType().GetProperty("Delimiter").GetValue(value, null);      
                    // FileFormat is a string in the signature. GetProperties compares this same
                    // value with "txt" to decide whether Delimiter is shown.
                    object format = value.GetType().GetProperty("FileFormat").GetValue(value, null);
                    object module = value.GetType().GetProperty("CustomModule").GetValue(value, null);
                    
                    // create arguments array
                    arguments = new object[]
                    {
                        delimiter,
                        format,
                        module 
                    };

                    // store constructor method info
                    constructor = typeof(ExportEngine).GetConstructor(new Type[]
                    {
                        typeof(Delimiter),
                        typeof(string),
                        typeof(IExportModule)
                    });
                     
                    // The delimiter is serialized for every format, even when GetProperties hides
                    // it.
                    return new InstanceDescriptor(constructor, arguments);  
                }

                // MathChannel, like ExportEngine, is described the same way under any instrument.
                if ((string)item == "MathChannel")
                {
                    // arguments for MathChannel constructor
                    object Enable = value.GetType().GetProperty("Enabled").GetValue(value, null);      
                    object color  = value.GetType().GetProperty("Color").GetValue(value, null);
                    object style  = value.GetType().GetProperty("PlotStyle").GetValue(value, null);
                    object function = value.GetType().GetProperty("Function").GetValue(value, null);
                    object module = value.GetType().GetProperty("CustomModule").GetValue(value, null);

                    // create arguments array
                    arguments = new object[]
                    {
                        Enable,
                        color,
                        style,
                        function,
                        module
                    };

                    // store constructor method info
                    constructor = typeof(MathChannel).GetConstructor(new Type[]
                    {
                        typeof(bool),
                        typeof(Color),
                        typeof(PlotStyle),
                        typeof(string),
                        typeof(IMathModule)
                    });
               
                    // The five values go in with Enabled first and the IMathModule last.
                    return new InstanceDescriptor(constructor, arguments);
                }

                // Channel has four overloads selected by the owner's tag. An owner that matches
                // none of them drops through to the later checks, which do not test for Channel,
                // and so ends at the base call.
                if ((string)item == "Channel")
                { 
                    // The oscilloscope channel overload takes ten values. Measure is typed bool,
                    // and Scale is a ChannelScale.
                    if ((string)instrument == "Oscilloscope")
                    {
                        // arguments for Channel constructor
                        object Name      = value.GetType().GetProperty("Name").GetValue(value, null);   
                        object Enabled   = value.GetType().GetProperty("Enabled").GetValue(value, null);
                        object Measure   = value.GetType().GetProperty("Measure").GetValue(value, null);
                        object Scale     = value.GetType().GetProperty("Scale").GetValue(value, null);
                        object Color     = value.GetType().GetProperty("Color").GetValue(value, null);
                        object Style     = value.GetType().GetProperty("PlotStyle").GetValue(value, null);
                        object Level     = value.GetType().GetProperty("TriggerLevel").GetValue(value, null);
                        object Slope     = value.GetType().GetProperty("TriggerSlope").GetValue(value, null);
                        object Mode      = value.GetType().GetProperty("TriggerMode").GetValue(value, null);
                        // Probe is the last argument and matches the Probe parameter type.
                        object Probe     = value.GetType().GetProperty("Probe").GetValue(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            Name,
                            Enabled,
                            Measure,
                            Scale,
                            Color,
                            Style,
                            Level,
                            Slope,
                            Mode,
                            Probe
                        };

                        // store constructor method info
                        constructor = typeof(Channel).GetConstructor(new Type[]
                        {
                            typeof(string),
                            typeof(bool),
                            typeof(bool),  
                            typeof(ChannelScale),
                            typeof(Color),
                            typeof(PlotStyle),
                            typeof(float),
                            typeof(Slope),
                            typeof(TriggerMode),
                            typeof(Probe)
                        });   

                        // Ten arguments, in the same order as the ten types in the signature.
                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // The strip-chart channel uses Visible in place of Enabled and adds Units and
                    // Destination, but it has no trigger mode or probe.
                    if ((string)instrument == "StripChart")
                    {
                        // arguments for Channel constructor
                        object Name      = value.GetType().GetProperty("Name").GetValue(value, null);      
                        object Visible   = value.GetType().GetProperty("Visible").GetValue(value, null);
                        object Measure   = value.GetType().GetProperty("Measure").GetValue(value, null);
                        object Units     = value.GetType().GetProperty("Units").GetValue(value, null);  
                        object Dest      = value.GetType().GetProperty("Destination").GetValue(value, null);
                        object Color     = value.GetType().GetProperty("Color").GetValue(value, null);
                        object Style     = value.GetType().GetProperty("PlotStyle").GetValue(value, null);
                        object Level     = value.GetType().GetProperty("TriggerLevel").GetValue(value, null);
                        // Only TriggerLevel and TriggerSlope are taken from the trigger settings;
                        // the strip-chart overload has no TriggerMode parameter.
                        object Slope     = value.GetType().GetProperty("TriggerSlope").GetValue(value, null);
                    
                        // create arguments array
                        arguments = new object[]
                        {
                            Name,
                            Visible,
                            Measure,
                            Units,
                            Dest,
                            Color,
                            Style,
                            Level,
                            Slope
                        };

                        // store constructor method info
                        constructor = typeof(Channel).GetConstructor(new Type[]
                        {
                            typeof(string),
                            typeof(bool),
                            typeof(bool),  
                            typeof(string),
                            typeof(Destination),
                            typeof(Color),
                            typeof(PlotStyle),
                            typeof(float),
                            typeof(Slope)
                        }); 
                    
                        // Nine arguments, with Units a string and Dest a Destination, in signature
                        // order.
                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // A function-generator channel is only an enable flag plus its Pattern, which
                    // the Pattern branch describes.
                    if ((string)instrument == "FunctionGenerator")
                    {
                        // arguments for Channel constructor
                        object enable = value.GetType().GetProperty("Enabled").GetValue(value, null);      
                        object pattern = value.GetType().GetProperty("Pattern").GetValue(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            enable,
                            pattern
                        };

                        // store constructor method info
                        constructor = typeof(Channel).GetConstructor(new Type[]
                        {
                            typeof(bool),
                            typeof(Pattern)
                        }); 
                    
                        // The two-argument (bool, Pattern) overload is different from the (bool,
                        // Pulse) one below, so the two cannot be confused.
                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // A rate-generator channel pairs the enable flag with a Pulse, which the Pulse
                    // branch describes.
                    if ((string)instrument == "RateGenerator")
                    {
                        // arguments for Channel constructor
                        object enable = value.GetType().GetProperty("Enabled").GetValue(value, null);      
                        object pulse = value.GetType().GetProperty("Pulse").GetValue(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            enable,
                            pulse
                        };

                        // store constructor method info
                        constructor = typeof(Channel).GetConstructor(new Type[]
                        {
                            typeof(bool),
                            typeof(Pulse)
                        }); 
                    
                        return new InstanceDescriptor(constructor, arguments);
                    }
                }

                // ChannelGroup uses two constructor shapes: oscilloscopes pass only the array, and
                // the other three instruments also pass a count.
                if ((string)item == "ChannelGroup")
                {
                    if ((string)instrument == "Oscilloscope")
                    {
                        // GetChannels takes no arguments, and its result must be assignable to
                        // Channel[].
                        object channels = value.GetType().GetMethod("GetChannels").Invoke(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            channels
                        };
                        
                        // store constructor method info
                        constructor = typeof(ChannelGroup).GetConstructor(new Type[]
                        { 
                            typeof(Channel[])
                        });

                        // For an oscilloscope, the channel count is not serialized separately.
                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // These three instruments share the (int, Channel[]) overload, with
                    // NumberOfChannels first.
                    if ((string)instrument == "StripChart" 
                        || (string)instrument == "FunctionGenerator"
                        || (string)instrument == "RateGenerator")
                    {
                        // arguments for ChannelGroup constructor
                        object channelcount = value.GetType().GetProperty("NumberOfChannels").GetValue(value, null);
                        object channels = value.GetType().GetMethod("GetChannels").Invoke(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            channelcount,
                            channels                      
                        };

                        // store constructor method info
                        constructor = typeof(ChannelGroup).GetConstructor(
                             new Type[]
                             {
                                typeof(int),
                                typeof(Channel[])                           
                             }
                        );

                        // Any other owner of a ChannelGroup falls out of this block with no
                        // descriptor.
                        return new InstanceDescriptor(constructor, arguments);
                    }
                }

                // Marker construction depends on the owner, and on a strip chart also on how many
                // lanes that owner has.
                if ((string)item == "Marker")
                {
                    // Oscilloscope markers always include Orientation.
                    if ((string)instrument == "Oscilloscope")
                    {
                        // arguments for Marker constructor
                        object Enabled = value.GetType().GetProperty("Enabled").GetValue(value, null);      
                        object color = value.GetType().GetProperty("Color").GetValue(value, null);
                        object orient = value.GetType().GetProperty("Orientation").GetValue(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            Enabled,
                            color,
                            orient
                        };

                        // store constructor method info
                        constructor = typeof(Marker).GetConstructor(new Type[]
                        {
                            typeof(bool),
                            typeof(Color),
                            typeof(Orientation)
                        });    

                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // Here parent is the marker's owner, the strip chart itself, so NumberOfLanes
                    // is read from the chart, not from the marker.
                    if ((string)instrument == "StripChart")
                    {
                        // arguments for Marker constructor
                        object Enabled = value.GetType().GetProperty("Enabled").GetValue(value, null);      
                        object color = value.GetType().GetProperty("Color").GetValue(value, null);

                       
                        // NumberOfLanes must be a boxed int, because the next line unboxes it
                        // directly.
                        object lanecount = parent.GetType().GetProperty("NumberOfLanes").GetValue(parent, null);
                        // Example: a chart with 1 lane uses the three-argument constructor with
                        // Orientation. A chart with 3 lanes uses the two-argument one, so
                        // Orientation is not serialized there.
                        if ((int)lanecount == 1)
                        {
                            object orient = value.GetType().GetProperty("Orientation").GetValue(value, null);

                            // create arguments array
                            arguments = new object[]
                            {
                                Enabled,
                                color,
                                orient
                            };

                            // store constructor method info
                            constructor = typeof(Marker).GetConstructor(new Type[]
                            {
                                typeof(bool),
                                typeof(Color),
                                typeof(Orientation)
                            });    

                            // The single-lane case serializes (Enabled, Color, Orientation).
                            return new InstanceDescriptor(constructor, arguments);
                        }
                        else
                        {
                            // create arguments array
                            arguments = new object[]
                            {
                                Enabled,
                                color
                            };

                            // store constructor method info
                            constructor = typeof(Marker).GetConstructor(new Type[]
                            {
                                typeof(bool),
                                typeof(Color)
                            });    

                            // With any lane count other than 1, including 0, Orientation is left
                            // out.
                            return new InstanceDescriptor(constructor, arguments);
                        }
                    }
                }

                // A marker group is only its Marker[] from GetMarkers; no count is passed, unlike
                // channel, alarm and lane groups.
                if ((string)item == "MarkerGroup")
                {
                    if ((string)instrument == "Oscilloscope" || (string)instrument == "StripChart")
                    {
                        // GetMarkers is invoked with no arguments, and its result must be
                        // assignable to Marker[].
                        object markers = value.GetType().GetMethod("GetMarkers").Invoke(value, null);

                        // create arguments array
                        arguments = new object[]
                        {
                            markers
                        };

                        // store constructor method info
                        constructor = typeof(MarkerGroup).GetConstructor(
                             new Type[]
                             {                               
                                typeof(Marker[])                           
                             }
                        );

                        // Owners other than an oscilloscope or strip chart fall through to the
                        // base call.
                        return new InstanceDescriptor(constructor, arguments);
                    }
                }

                // Timebase has one overload that takes a TimebaseScale and another that takes a
                // frequency and a Sweep.
                if ((string)item == "Timebase")
                {
                    if ((string)instrument == "Oscilloscope" || (string)instrument == "StripChart")
                    {
                        // arguments for Timebase constructor
                        object scale = value.GetType().GetProperty("Scale").GetValue(value, null);      
                     
                        // create arguments array
                        arguments = new object[]
                        {
                            scale
                        };

                        // store constructor method info
                        constructor = typeof(Timebase).GetConstructor(new Type[]
                        {
                            typeof(TimebaseScale)
                        });

                        // Oscilloscope and strip-chart timebases serialize only the scale.
                        return new InstanceDescriptor(constructor, arguments);
                    }

                    // The function-generator timebase also serializes its Sweep, which
                    // GetProperties does not list for this owner.
                    if ((string)instrument == "FunctionGenerator")
                    {
                        // arguments for Timebase constructor
                        object frequency = value.GetType().GetProperty("Frequency").GetValue(value, null);      
                        object sweep = value.GetType().GetProperty("Sweep").GetValue(value, null);
                      
                        // create arguments array
                        arguments = new object[]
                        {
                            frequency,
                            sweep
                        };

                        // store constructor method info
                        constructor = typeof(Timebase).GetConstructor(new Type[]
                        {
                            typeof(float),
                            typeof(Sweep)
                        });

                        // The sweep value is described through the Sweep branch above.
                        return new InstanceDescriptor(constructor, arguments);
                    }
                }
            }
            // This covers a null value, other target types, and any tag pair that no branch above
            // returned for.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Hides properties which are disabled
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true tells a property grid to call GetProperties below when it expands an
            // item.
            return true;
        }

        /// <summary>
        /// Builds a list of property names in display order for the item's tag pair, then picks
        /// those descriptors from the full set and returns them in that order. When no list is
        /// chosen, the full set comes back unchanged. Unlike ConvertTo, the branches do not return
        /// early, but each tests a different item tag, so at most one sets the list.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            // A null value yields null instead of a collection.
            if (value == null) { return null; }

            // get properties of object
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);
             // sorted stays null for any tag pair not handled below, and that null is what selects
             // the unfiltered result at the end.
             string[] sorted = null;
             object item = value.GetType().GetProperty("TypeTag").GetValue(value, null);
             object parent = value.GetType().GetProperty("Owner").GetValue(value, null);
             // As in ConvertTo, the owner must be non-null and expose a string TypeTag.
             object instrument = parent.GetType().GetProperty("TypeTag").GetValue(parent, null);



            // get properties of class
            if ((string)item == "Alarm" && (string)instrument == "StripChart")
            {
                // Editions other than Professional always get the five basic alarm properties,
                // whatever the condition or notification.
                if (Instrument.m_edition == Edition.Professional)
                {
                    // get state of properties
                    object notification = value.GetType().GetProperty("Notification").GetValue(value, null);
                    // Both values are unboxed straight to their enum types, so the properties must
                    // return those exact enums.
                    object condition = value.GetType().GetProperty("Condition").GetValue(value, null);

                    // A custom condition hides Source, Level and Proximity, since they matter only
                    // when a built-in condition is evaluated.
                    if ((Condition)condition == Condition.Custom)
                    {
                        // With VisualAndHardware notification, the three output levels
                        // AlarmOutput, WarningOutput and DefaultOutput are added after
                        // Notification.
                        if ((Notification)notification == Notification.VisualAndHardware)
                        {
                            // Custom condition with hardware notification shows nine properties,
                            // with CustomModule in place of Source, Level and Proximity.
                            sorted = new string[] { "Name", "Color", "Condition", "CustomModule", "Latency", "Notification", "AlarmOutput", "WarningOutput", "DefaultOutput" };

                        }
                        else
                        {
                            sorted = new string[] { "Name", "Color", "Condition", "CustomModule", "Latency", "Notification" };

                        }
                    }
                    else if ((Notification)notification == Notification.VisualAndHardware)
                    {

                        // A built-in condition with hardware notification shows all eleven
                        // properties except CustomModule.
                        sorted = new string[] { "Name", "Color", "Condition", "Source", "Level", "Proximity", "Latency", "Notification", "AlarmOutput", "WarningOutput", "DefaultOutput" };
                    }

                    else
                    {
                        sorted = new string[] { "Name", "Color", "Condition", "Source", "Level", "Proximity", "Latency", "Notification" };
                    }
                }
                else
                {
                    // The basic list leaves out Proximity, Latency, Notification, the outputs and
                    // CustomModule.
                    sorted = new string[] { "Name", "Color", "Condition", "Source", "Level" };
                }
            }


            // The alarm group lists NumberOfAlarms followed by one entry per alarm. For example, 3
            // alarms give NumberOfAlarms, Alarm0, Alarm1, Alarm2. These names must match
            // properties that TypeDescriptor reports for the group.
            if ((string)item == "AlarmGroup" && (string)instrument == "StripChart")
            {
                // get nunmber of alarms
                    object alarms = value.GetType().GetProperty("NumberOfAlarms").GetValue(value, null);

                    // create array of alarm properties
                    sorted = new string[(int)alarms + 1];
                    sorted[0] = "NumberOfAlarms";
                    for (int i = 0; i < (int)alarms; i++)
                    {
                        // Invariant culture keeps the index digits the same under every UI
                        // culture, so the names match.
                        sorted[i + 1] = "Alarm" + i.ToString(CultureInfo.InvariantCulture);
                    }
            }

            // The SweepMode value decides whether the sweep parameters are shown at all.
            if ((string)item == "Sweep" && (string)instrument == "FunctionGenerator")
            {
                // get state of properties
                object mode = value.GetType().GetProperty("SweepMode").GetValue(value, null);

                // Any sweep mode but Off shows its range and time; Off shows the mode
                // selector alone.
                if ((SweepMode)mode != SweepMode.Off)
                {
                    // Modes other than Off show the start and end frequencies and the time, after
                    // the mode.
                    sorted = new string[] { "SweepMode", "StartFrequency", "EndFrequency", "SweepTime" };

                }
                else
                {
                    sorted = new string[] { "SweepMode" };
                }
            }

            // Starts from the edition's full pattern list and then removes entries that do not
            // apply to the current PatternType.
            if ((string)item == "Pattern" && (string)instrument == "FunctionGenerator")
            {
                if (Instrument.m_edition == Edition.Professional)
                {
                    sorted = new string[] { "PatternType", "Amplitude", "DCLevel", "Phase", "DutyCycle", "RateMultiplier", "GateRatio" };
                }
                else
                {
                    sorted = new string[] { "PatternType", "Amplitude", "DCLevel", "Phase", "DutyCycle" };
                }

                // get state of properties
                object pattern = value.GetType().GetProperty("PatternType").GetValue(value, null);      
            
                // properties not applicable for the pattern type
                List<string> remove = new List<string>();

                // properties to display
                List<string> accepted = new List<string>();

                // Example: Flat under Professional starts with seven names, removes Amplitude,
                // Phase, DutyCycle and RateMultiplier, and leaves PatternType, DCLevel and
                // GateRatio. Pattern types not tested here keep the whole list.
                if ((PatternType)pattern == PatternType.Sine 
                 || (PatternType)pattern == PatternType.Triangle)
                {
                    // duty cycle is not applicable for sine and triangle
                    remove.Add("DutyCycle");
                }
                else if ((PatternType)pattern == PatternType.Random)
                {
                    // A random pattern has no phase or duty cycle.
                    remove.Add("Phase"); 
                    remove.Add("DutyCycle");

                    // RateMultiplier is removed only for Professional, because only the
                    // Professional list contains it.
                    if (Instrument.m_edition == Edition.Professional)
                    {
                        remove.Add("RateMultiplier");
                    }
                }
                else if ((PatternType)pattern == PatternType.Flat)
                {
                    // A flat pattern has no amplitude, phase or duty cycle.
                    remove.Add("Amplitude");
                    remove.Add("Phase");
                    remove.Add("DutyCycle");

                    // The same edition check as for Random applies here.
                    if (Instrument.m_edition == Edition.Professional)
                    {
                        remove.Add("RateMultiplier");
                    }
                }

                // keep only the applicable properties of the sorted list
                for (int i = 0; i < sorted.Length; i++)
                {
                    // This filter keeps the original order of the remaining names.
                    if (!remove.Contains(sorted[i]))
                    {
                        accepted.Add(sorted[i]);
                    }
                }              

                // The filtered list replaces sorted, so the shared code at the end sees only the
                // names that apply.
                sorted = new string[accepted.Count];
                accepted.CopyTo(sorted);
            }

            // Pulse always shows its three constructor properties.
            if ((string)item == "Pulse" && (string)instrument == "RateGenerator")
            {
                sorted = new string[] { "Frequency", "DutyCycle", "InitialState" };
            }

            // Range lists the upper limit before the lower limit, matching its constructor.
            if ((string)item == "Range" && (string)instrument == "StripChart")
            {
               sorted = new string[] { "UpperLimit", "LowerLimit", "RangeStyle" };
            }

            // A lane shows its label and its nested Range.
            if ((string)item == "Lane" && (string)instrument == "StripChart")
            {
                sorted = new string[] { "Label", "Range" };
            }

            // This follows the alarm group pattern. For example, 2 lanes give NumberOfLanes,
            // Lane0, Lane1.
            if ((string)item == "LaneGroup" && (string)instrument == "StripChart")
            {
                // get nunmber of Lanes
                object lanes = value.GetType().GetProperty("NumberOfLanes").GetValue(value, null);

                // create array of Lane properties
                sorted = new string[(int)lanes + 1];
                sorted[0] = "NumberOfLanes";
                for (int i = 0; i < (int)lanes; i++)
                {
                    // The Lane names are built with invariant culture, as the Alarm names are.
                    sorted[i + 1] = "Lane" + i.ToString(CultureInfo.InvariantCulture);
                }
            }

            // Delimiter is shown only when FileFormat is exactly "txt"; the comparison is ordinal
            // and case-sensitive.
            if ((string)item == "ExportEngine")
            {
                // get format
                object format = value.GetType().GetProperty("FileFormat").GetValue(value, null);  

                // display the delimiter only for text files
                if ((string)format == "txt")
                {
                    // Professional adds CustomModule after the format and delimiter.
                    if (Instrument.m_edition == Edition.Professional)
                    {
                        sorted = new string[] { "FileFormat", "Delimiter", "CustomModule" };
                    }
                    else
                    {
                        sorted = new string[] { "FileFormat", "Delimiter" };
                    }
                }
                else
                {
                    // Formats other than "txt" hide Delimiter, and Professional still shows
                    // CustomModule.
                    if (Instrument.m_edition == Edition.Professional)
                    {
                        sorted = new string[] { "FileFormat", "CustomModule" };
                    }
                    else
                    {
                        sorted = new string[] { "FileFormat" };
                    }
                }
            }

            if ((string)item == "MathChannel")
            {
                // MathChannel shows CustomModule in every edition, unlike ExportEngine and Alarm.
                sorted = new string[] { "Enabled", "Color", "PlotStyle", "Function", "CustomModule" };
            }

            // Channel has one list for each of the four known owners; any other owner leaves
            // sorted null and gets every property.
            if ((string)item == "Channel")
            { 
                if ((string)instrument == "Oscilloscope")
                {
                    // The oscilloscope list follows the same order as the oscilloscope Channel
                    // constructor in ConvertTo.
                    sorted = new string[] { "Name", "Enabled", "Measure", "Scale", "Color", "PlotStyle","TriggerLevel", "TriggerSlope", "TriggerMode", "Probe" };
                }

                else if ((string)instrument == "StripChart")
                {
                    // The strip-chart list follows the same order as its nine-argument
                    // constructor.
                    sorted = new string[] { "Name", "Visible", "Measure", "Units", "Destination", "Color", "PlotStyle", "TriggerLevel", "TriggerSlope" };
                }

                else if ((string)instrument == "FunctionGenerator")
                {
                    sorted = new string[] { "Enabled", "Pattern" };
                }
                else if ((string)instrument == "RateGenerator")
                {
                    sorted = new string[] { "Enabled", "Pulse" };
                }
            }


            // Every ChannelGroup lists NumberOfChannels first, whatever its owner, including
            // oscilloscope groups whose constructor takes no count.
            if ((string)item == "ChannelGroup")
            {
                // get channel count
                object channels = value.GetType().GetProperty("NumberOfChannels").GetValue(value, null);

                // create array of channel properties
                sorted = new string[(int)channels + 1];
                sorted[0] = "NumberOfChannels";
                for (int i = 0; i < (int)channels; i++)
                {
                    // The Channel names are built with invariant culture, as the Alarm and Lane
                    // names are.
                    sorted[i + 1] = "Channel" + i.ToString(CultureInfo.InvariantCulture);
                }
            }

            // The Marker visibility rules mirror the two constructor choices in ConvertTo.
            if ((string)item == "Marker")
            {
                if ((string)instrument == "Oscilloscope")
                {
                    sorted = new string[] { "Enabled", "Color", "Orientation" };
                }

                // A single-lane chart shows Orientation, and any other lane count hides it, just
                // as serialization leaves it out.
                if ((string)instrument == "StripChart")
                {
                    // get state of properties
                    object lanecount = parent.GetType().GetProperty("NumberOfLanes").GetValue(parent, null);

                    if ((int)lanecount == 1)
                    {
                        sorted = new string[] { "Enabled", "Color", "Orientation" };
                    }
                    else
                    {
                        sorted = new string[] { "Enabled", "Color"};
                    }
                }
            }

            // The size of the marker list comes from the owner's MaxMarkers, not from the group
            // itself, and no count property is listed.
            if ((string)item == "MarkerGroup")
            {
                if ((string)instrument == "Oscilloscope" || (string)instrument == "StripChart")
                {
                    // get state of properties
                    object markercount = parent.GetType().GetProperty("MaxMarkers").GetValue(parent, null);

                    // create preset array of marker properties
                    sorted = new string[(int)markercount];
                    for (int i = 0; i < (int)markercount; i++)
                    {
                        // Example: with MaxMarkers 2 the names are Marker0 and Marker1.
                        sorted[i] = "Marker" + i.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            // The visible timebase settings depend on the owner.
            if ((string)item == "Timebase")
            {
                if ((string)instrument == "Oscilloscope" || (string)instrument == "StripChart")
                {
                    sorted = new string[] { "Scale" };

                    
                }
                else if ((string)instrument == "FunctionGenerator")
                {
                    // For a function generator only Frequency is listed, although ConvertTo also
                    // serializes Sweep.
                    sorted = new string[] { "Frequency" };
                }
            }

            // Sort with the names array puts the collection in the order of sorted, so the grid
            // shows properties in the listed order and not by name.
            if (sorted != null)
            {
                // j counts how many descriptors have been matched so far and is the next free slot
                // in sortedProps.
                int j = 0;

                // create collection of sorted properties
                PropertyDescriptor[] sortedProps = new PropertyDescriptor[sorted.Length];

                // The outer loop runs over the names, so the result follows sorted. Each name does
                // a linear scan of the full collection.
                foreach (string name in sorted)
                {
                    for (int i = 0; i < props.Count; i++)
                    {
                        // Names are compared with the ordinal string equality operator, so case
                        // must match exactly.
                        if (props[i].Name == name)
                        {
                            sortedProps[j++] = props[i];
                            // break keeps only the first descriptor with this name and moves on to
                            // the next name.
                            break;
                        }
                    }
                }

                // return sorted collection of properties
                return new PropertyDescriptorCollection(sortedProps).Sort(sorted);
            }
            else
            {
                // Without a chosen list, every property TypeDescriptor returned for the given
                // attributes is shown in its default order.
                return props;
            }
        }

    }
}
