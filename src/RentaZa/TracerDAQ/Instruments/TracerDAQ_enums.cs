/*
 * Defines the public enumerations that describe an instrument's input channels, run status, sweep,
 * timebase and trigger settings. Source and TriggerSource are bound to type converters, and
 * TimebaseScale is also bound to a design-time editor, so property grids show and edit them
 * through those classes. In both Source and TriggerSource, ChannelN has the value N. Their choices
 * that are not channels use negative values.
 */
namespace RentaZa.TracerDAQ.Instruments
{
   [System.ComponentModel.TypeConverter(typeof(SourceTypeConverter))]
   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   public enum Source
   {
      /// <summary>
      /// None is -1, so Channel0 follows as 0 and each ChannelN is N; for example, Channel47 is 47,
      /// which gives 48 channels.
      /// </summary>
      None = -1,
      Channel0,
      Channel1,
      Channel2,
      Channel3,
      Channel4,
      Channel5,
      Channel6,
      Channel7,
      Channel8,
      Channel9,
      Channel10,
      Channel11,
      Channel12,
      Channel13,
      Channel14,
      Channel15,
      Channel16,
      Channel17,
      Channel18,
      Channel19,
      Channel20,
      Channel21,
      Channel22,
      Channel23,
      Channel24,
      Channel25,
      Channel26,
      Channel27,
      Channel28,
      Channel29,
      Channel30,
      Channel31,
      Channel32,
      Channel33,
      Channel34,
      Channel35,
      Channel36,
      Channel37,
      Channel38,
      Channel39,
      Channel40,
      Channel41,
      Channel42,
      Channel43,
      Channel44,
      Channel45,
      Channel46,
      Channel47
   };

   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   public enum Status
   {
      /// <summary>
      /// Error is -1, so Idle gets 0, Running 1 and Paused 2; an uninitialized Status therefore
      /// reads as Idle.
      /// </summary>
      Error = -1,
      Idle,
      Running,
      Paused,
   };

   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   public enum SweepMode
   {
      /// <summary>
      /// Off is 0 and therefore the default value of any SweepMode field that is never set.
      /// </summary>
      Off,
      Linear,
      Exponential
   };

   [System.ComponentModel.TypeConverter(typeof(ScaleTypeConverter))]
   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   [System.ComponentModel.Editor(typeof(ScaleEditor), typeof(System.Drawing.Design.UITypeEditor))]
   public enum TimebaseScale
   {
      /// <summary>
      /// ToAutoScale is 0 and thus the default; the fixed scales follow in increasing time per
      /// division, mostly in 1-2-5 steps, from 1 µs up to 100 days.
      /// </summary>
      ToAutoScale,
      To1µsPerDiv,
      To2µsPerDiv,
      To5µsPerDiv,
      To10µsPerDiv,
      To20µsPerDiv,
      To50µsPerDiv,
      To100µsPerDiv,
      To200µsPerDiv,
      To500µsPerDiv,
      To1msPerDiv,
      To2msPerDiv,
      To5msPerDiv,
      To10msPerDiv,
      To20msPerDiv,
      To50msPerDiv,
      To100msPerDiv,
      To200msPerDiv,
      To500msPerDiv,
      To1sPerDiv,
      To2sPerDiv,
      To5sPerDiv,
      To10sPerDiv,
      To20sPerDiv,
      To50sPerDiv,
      To100sPerDiv,
      To200sPerDiv,
      To500sPerDiv,
      To1000sPerDiv,
      To1hPerDiv,
      To2hPerDiv,
      To5hPerDiv,
      To10hPerDiv,
      To20hPerDiv,
      To1dPerDiv,
      To2dPerDiv,
      To5dPerDiv,
      To10dPerDiv,
      To20dPerDiv,
      To50dPerDiv,
      To100dPerDiv
   };

   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   public enum TriggerMode
   {
      /// <summary>
      /// Auto is 0, so it is what an uninitialized TriggerMode holds.
      /// </summary>
      Auto,
      Normal,
      Single
   };

   public enum TriggerSense
   {
      LevelEqual,
      LevelNotEqual,
      LevelAbove,
      LevelBelow,
      TrigHigh,
      TrigLow,
      EdgeRising,
      EdgeFalling,
      GateHigh,
      GateLow,
      GateAbove,
      GateBelow,
      GateNegativeHysteresis,
      GatePositiveHysteresis,
      GateInWindow,
      GateOutWindow,
      /// <summary>
      /// Members take default numbering, from LevelEqual as 0 up to Pattern as 16.
      /// </summary>
      Pattern
   };

   [System.ComponentModel.TypeConverter(typeof(TriggerSourceTypeConverter))]
   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   public enum TriggerSource
   {
      /// <summary>
      /// Custom is -3, None is -2 and External is -1, which leaves 0 to 47 for Channel0 to
      /// Channel47.
      /// </summary>
      Custom = -3,
      None = -2,
      External = -1,
      Channel0 = 0,
      Channel1,
      Channel2,
      Channel3,
      Channel4,
      Channel5,
      Channel6,
      Channel7,
      Channel8,
      Channel9,
      Channel10,
      Channel11,
      Channel12,
      Channel13,
      Channel14,
      Channel15,
      Channel16,
      Channel17,
      Channel18,
      Channel19,
      Channel20,
      Channel21,
      Channel22,
      Channel23,
      Channel24,
      Channel25,
      Channel26,
      Channel27,
      Channel28,
      Channel29,
      Channel30,
      Channel31,
      Channel32,
      Channel33,
      Channel34,
      Channel35,
      Channel36,
      Channel37,
      Channel38,
      Channel39,
      Channel40,
      Channel41,
      Channel42,
      Channel43,
      Channel44,
      Channel45,
      Channel46,
      Channel47
   };

   public enum TriggerType
   {
      /// <summary>
      /// The explicit values 0 to 3 equal the default numbering, so reordering the members would
      /// not change them.
      /// </summary>
      Immediate = 0,
      Digital = 1,
      AnalogHW = 2,
      AnalogSW = 3      
   };
}
