/*
 * Holds the settings of one alarm on the TracerDAQ instrument: the source it watches, the
 * comparison and level, warning proximity, latency, notification, output values, color and an
 * optional IAlarmModule. Each public setter validates its value, stores it and raises
 * PropertyChanged, or keeps the old value and raises ErrorOccurred with a key like
 * "Alarm3.Latency". Several checks depend on an attached owner: its DesignMode turns a rejection
 * into clamping, and its channel counts bound the source. ToString builds a one-line summary. The
 * enter and exit count lists are created by every constructor but are not written to here.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Represents an Alarm type definition, which is used by the TracerDAQ instrument.
    /// </summary>
    [TypeConverter(typeof(ItemTypeConverter))]
    [Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class Alarm : IItem
    {
        /// <summary>
        /// Setters raise PropertyChanged with ChangeNature.Generic once a value has really changed,
        /// except CustomModule, which raises it on every assignment. ErrorOccurred receives a key
        /// such as "Alarm3.Source" and a message when a setter rejects a value. Both events are
        /// null-checked, so with no subscribers a rejected value is simply dropped.
        /// </summary>
        internal event PropertyChangedDelegate PropertyChanged;
        internal event InternalErrorDelegate ErrorOccurred;

        internal string name;
        internal Source source;
        /// <summary>
        /// The clone fields sit beside their live counterparts (source, level, condition,
        /// proximity, latency, notification, custom module). In this class only the internal
        /// constructor writes one, copying source into sourceClone. conditionClone and latencyClone
        /// start from the same initializers as their live fields.
        /// </summary>
        internal Source sourceClone;
        internal float position;
        internal float level;
        internal float levelClone;
        internal Condition condition = Condition.GreaterThan;
        internal Condition conditionClone = Condition.GreaterThan;
        /// <summary>
        /// Direct3D vertex buffer paired with pointsCount; neither is assigned in this class.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.VertexBuffer points;
        internal int pointsCount;
        internal Color color = Color.Black;

        /// <summary>
        /// Index supplied by the internal constructor. It forms the default name and the
        /// "AlarmN.Property" error keys. The public constructors leave it at 0, so those alarms
        /// report as Alarm0 and reset an empty name to "ALARM0".
        /// </summary>
        internal int alarmIndex;

        internal float proximity;
        internal float proximityClone;

        internal float latency = 0.1F;
        internal float latencyClone = 0.1F;

        internal Notification notification;
        internal Notification notificationClone;

        /// <summary>
        /// Output values default to 5, 2.5 and 0, matching the DefaultValue attributes on
        /// AlarmOutput, WarningOutput and DefaultOutput, so the property grid treats them as
        /// unchanged.
        /// </summary>
        internal float alarmOutput = 5F;
        internal float warningOutput = 2.5F;
        internal float defaultOutput = 0F;

        /// <summary>
        /// Exposed read-only through AlarmState; because the field is internal, only code in the
        /// same assembly can change it.
        /// </summary>
        internal AlarmState alarmState;

        internal int alarmCount;
        internal int warningCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="alarmIndex">The alarm index.</param>
        internal Alarm(IOwner owner, int alarmIndex)
        {
            // The index doubles as the source: (Source)alarmIndex picks the enum member whose
            // numeric value equals the index, so alarm 2 starts on source value 2 and is named
            // "ALARM2". The two count lists are created here and in every other constructor, so
            // their properties never return null.
            this.owner = owner;
            this.source = (Source)alarmIndex;
            this.sourceClone = this.source;
            this.alarmIndex = alarmIndex;
            this.name = "ALARM" + alarmIndex.ToString(CultureInfo.InvariantCulture);
            this.m_enterAlarmCountList = new System.Collections.Generic.List<int>();
            this.m_exitAlarmCountList = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="color">The color.</param>
        /// <param name="source">The source.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="level">The level.</param>
        /// <param name="proximity">The proximity.</param>
        /// <param name="latency">The latency.</param>
        /// <param name="notification">The notification.</param>
        /// <param name="alarmOutput">The alarm output.</param>
        /// <param name="warningOutput">The warning output.</param>
        /// <param name="defaultOutput">The default output.</param>
        /// <param name="customModule">The custom module.</param>
        public Alarm(
            string name,
            Color color, 
            Source source, 
            Condition condition,
            float level,
            float proximity,
            float latency,
            Notification notification,
            float alarmOutput,
            float warningOutput,
            float defaultOutput,
            IAlarmModule customModule)
        {
            // This constructor leaves owner null, so the design-mode and channel-count checks in
            // the setters and ToString are skipped. Values passed here also bypass the setters'
            // validation, so a negative proximity or a latency below 0.1 is stored as given.
            this.name = name;
            this.color = color;
            this.source = source;
            this.condition = condition;
            this.level = level;
            this.proximity = proximity;
            this.latency = latency;
            this.notification = notification;
            this.alarmOutput = alarmOutput;
            this.warningOutput = warningOutput;
            this.defaultOutput = defaultOutput;
            this.customModule = customModule;
            this.m_enterAlarmCountList = new System.Collections.Generic.List<int>();
            this.m_exitAlarmCountList = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="color">The color.</param>
        /// <param name="source">The source.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="level">The level.</param>
        /// <param name="proximity">The proximity.</param>
        /// <param name="latency">The latency.</param>
        /// <param name="notification">The notification.</param>
        /// <param name="alarmOutput">The alarm output.</param>
        /// <param name="warningOutput">The warning output.</param>
        /// <param name="defaultOutput">The default output.</param>
        public Alarm(
            string name,
            Color color,
            Source source,
            Condition condition,
            float level,
            float proximity,
            float latency,
            Notification notification,
            float alarmOutput,
            float warningOutput,
            float defaultOutput)
        {
            // Same as the previous constructor except that customModule stays null.
            this.name = name;
            this.color = color;
            this.source = source;
            this.condition = condition;
            this.level = level;
            this.proximity = proximity;
            this.latency = latency;
            this.notification = notification;
            this.alarmOutput = alarmOutput;
            this.warningOutput = warningOutput;
            this.defaultOutput = defaultOutput;
            this.m_enterAlarmCountList = new System.Collections.Generic.List<int>();
            this.m_exitAlarmCountList = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="color">The color.</param>
        /// <param name="source">The source.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="level">The level.</param>
        public Alarm(
            string name,
            Color color,
            Source source,
            Condition condition,
            float level)
        {
            // Fields not passed here keep their initializers: proximity 0, latency 0.1, outputs 5,
            // 2.5 and 0, and notification its default enum value.
            this.name = name;
            this.color = color;
            this.source = source;
            this.condition = condition;
            this.level = level;
            this.m_enterAlarmCountList = new System.Collections.Generic.List<int>();
            this.m_exitAlarmCountList = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>
        /// A String that represents the current Object.
        /// </returns>
        public override string ToString()
        {
            // Scenario 1: source is None -returns disabled
            if (this.source == Source.None)
                return this.name + ": Disabled";
            // Scenario 2: source value is greater than channel number -returns disabled
            if (this.owner != null && (int)this.source >= this.owner.NumberOfChannels)
            {
                // This check uses owner.NumberOfChannels, while the Source setter bounds against
                // owner.MaxChannels. When NumberOfChannels is the smaller of the two, a source the
                // setter accepted still shows as Disabled here.
                return this.name + ": Disabled";
            }
            //  Scenario 3: returns > symbol
            if (this.condition == Condition.GreaterThan)
            {
                // Example: name "ALARM1", condition GreaterThan and level 2.5 give "ALARM1: " plus
                // the source's enum name plus " > 2.5". The level uses the invariant culture, so
                // the decimal separator is always ".".
                return this.name + ": " + this.source.ToString() + " > " + this.level.ToString(CultureInfo.InvariantCulture);
            }
            else if (this.condition == Condition.LessThan)
            {
                return this.name + ": " + this.source.ToString() + " < " + this.level.ToString(CultureInfo.InvariantCulture);
            }
            else if (this.condition == Condition.LessThanOrEqual)
            {
                return this.name + ": " + this.source.ToString() + " <= " + this.level.ToString(CultureInfo.InvariantCulture);
            }
            else if (this.condition == Condition.GreaterThanOrEqual)
            {
                // Any condition other than these four comparisons falls through to the "Custom
                // Condition" text, which does not show the level.
                return this.name + ": " + this.source.ToString() + " >= " + this.level.ToString(CultureInfo.InvariantCulture);
            }
            // Scenario 5: For custom alarms, a display message for alarms is needed to inform the user what has happened
            else
                return this.name + ": " + "Custom Condition";
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            get
            {
                // The cast throws InvalidCastException if the owner is not a Control. A null
                // owner, as with the public constructors, returns null.
                return (Control)this.owner;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            get
            {
                // Constant tag naming the item kind; Range returns "Range" from the same property.
                return "Alarm";
            }
        }

        /// <summary>
        /// The lists are returned directly, so callers add and remove entries in place; this class
        /// never writes to them after construction.
        /// </summary>
        protected System.Collections.Generic.List<int> m_enterAlarmCountList;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.Generic.List<int> EnterAlarmCountList
        {
            get
            {
                return this.m_enterAlarmCountList;
            }
        }

        protected System.Collections.Generic.List<int> m_exitAlarmCountList;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.Generic.List<int> ExitAlarmCountList
        {
            get
            {
                return this.m_exitAlarmCountList;
            }
        }

        internal IAlarmModule customModule;
        internal IAlarmModule customModuleClone;

        internal IOwner owner;

        [Description("Specifies the channel name.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Null is rejected through ErrorOccurred. An empty string resets the name to
                // "ALARM" plus the index. Any other value is cut to 10 characters and upper-cased
                // with the invariant culture, so "temperature1" is stored as "TEMPERATUR".
                if (value != null)
                {
                    // The comparison uses the raw value before upper-casing. Assigning "alarm1" to
                    // an alarm named "ALARM1" therefore stores the same name but still raises
                    // PropertyChanged.
                    if (this.name != value)
                    {
                        if (value.Length > 0)
                        {
                            int maximumChannelNameLength = 10;
                            if (value.Length <= maximumChannelNameLength)
                            {
                                this.name = value.ToUpper(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.name = value.Substring(0, maximumChannelNameLength).ToUpper(CultureInfo.InvariantCulture);
                            }
                        }
                        else // empty string
                        {
                            this.name = "ALARM" + this.alarmIndex.ToString(CultureInfo.InvariantCulture);
                        }

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Name", this.alarmIndex), "Name was set to an invalid value.");
                    }
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        [Description("Specifies the color to use for displaying the alarm.")]
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // An empty Color is rejected at run time. In design mode it is accepted and
                // replaced by Black, the declared default. The event fires only when the resulting
                // color differs from the stored one.
                if (!value.IsEmpty || (this.owner != null && this.owner.DesignMode))
                {
                    if (value.IsEmpty)
                    {
                        value = Color.Black;
                    }

                    if (this.color != value)
                    {
                        this.color = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }

                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Color", this.alarmIndex), "Color was set to an invalid value.");
                    }
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the source to use for alarm condition evaluation.")]
        public Source Source
        {
            get
            {
                return this.source;
            }
            set
            {
                // The value must be a defined Source member. When an owner is attached, values 0
                // to 47 must also be below owner.MaxChannels. Example: with MaxChannels 8, source
                // 5 is accepted and source 10 is rejected, while members outside 0 to 47 pass on
                // the first check alone.
                if (!Enum.IsDefined(typeof(Source), value) || (this.owner != null && ((int)value > -1 && (int)value < 48) && ((int)value >= this.owner.MaxChannels)))
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Source", this.alarmIndex), "Source was set to an invalid value.");
                    }
                }
                else
                {
                    if (this.source != value)
                    {
                        this.source = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
            }
        }
        
        [DefaultValue(Condition.GreaterThan)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Specifies the the alarm condition.")]
        public Condition Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                // Only defined Condition members are accepted. An integer cast to Condition
                // outside the enum goes to ErrorOccurred and leaves the condition unchanged.
                if (Enum.IsDefined(typeof(Condition), value))
                {
                    if (this.condition != value)
                    {
                        this.condition = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Condition", this.alarmIndex), "Condition was set to an invalid value.");
                    }
                }
            }
        }

        [DefaultValue(5F)]
        [Description("Specifies the level that enters the alarm zone when exceeded.")]
        public float Level
        {
            get
            {
                return this.level;
            }
            set
            {
                // Any float is accepted, with no range check; the event fires only on a real
                // change.
                if (this.level != value)
                {
                    this.level = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [DefaultValue(0F)]
        [Description("Specifies how close the signal can get to the alarm level before entering the warning zone.")]
        public float Proximity
        {
            get
            {
                return this.proximity;
            }
            set
            {
                // Negative values are rejected at run time. In design mode they are clamped to 0,
                // so a proximity set through this property is never negative; for example, -2 in
                // the designer becomes 0.
                if (value >= 0 || (this.owner != null && this.owner.DesignMode == true))
                {
                    if (value < 0)
                    {
                        value = 0;
                    }

                    if (this.proximity != value)
                    {
                        this.proximity = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Proximity", this.alarmIndex), "Proximity was set to an invalid value.");
                    }
                }
            }
        }

        [DefaultValue(0.1F)]
        [Description("Specifies the amount of time (in seconds) the signal should be in the alarm zone before it is reported as alarm. The minimum supported latency is 0.1s.")]
        public float Latency
        {
            get
            {
                return this.latency;
            }
            set
            {
                // Same pattern with a floor of 0.1 s: 0.05 is rejected at run time, but in design
                // mode it is raised to 0.1 before the change check.
                if (value >= 0.1f || (this.owner != null && this.owner.DesignMode == true))
                {
                    if (value < 0.1f)
                    {
                        value = 0.1f;
                    }

                    if (this.latency != value)
                    {
                        this.latency = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Latency", this.alarmIndex), "Latency was set to an invalid value.");
                    }
                }
            }
        }

        [DefaultValue(Notification.VisualOnly)]
        [Description("Specifies the action to perform when the alarm  level occurs.")]
        [RefreshProperties(RefreshProperties.All)]
        public Notification Notification
        {
            get
            {
                return this.notification;
            }
            set
            {
                // As with Condition, an undefined member is reported through ErrorOccurred and the
                // old notification is kept.
                if (Enum.IsDefined(typeof(Notification), value))
                {
                    if (this.notification != value)
                    {
                        this.notification = value;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(String.Format(CultureInfo.InvariantCulture, "Alarm{0}.Notification", this.alarmIndex), "Notification was set to an invalid value.");
                    }
                }
            }
        }

        [DefaultValue(5F)]
        [Description("Specifies the alarm output value.")]
        public float AlarmOutput
        {
            get
            {
                return this.alarmOutput;
            }
            set
            {
                // The three output setters accept any float without a range check and raise the
                // event only when the value differs.
                if (this.alarmOutput != value)
                {
                    this.alarmOutput = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [DefaultValue(2.5F)]
        [Description("Specifies the warning output value.")]
        public float WarningOutput
        {
            get
            {
                return this.warningOutput;
            }
            set
            {
                if (this.warningOutput != value)
                {
                    this.warningOutput = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [DefaultValue(0F)]
        [Description("Specifies the default (no alarm) output value.")]
        public float DefaultOutput
        {
            get
            {
                return this.defaultOutput;
            }
            set
            {
                if (this.defaultOutput != value)
                {
                    this.defaultOutput = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the custom math module.")]
        public IAlarmModule CustomModule
        {
            get
            {
                return this.customModule;
            }
            set
            {
                // There is no equality check here, so assigning the same module, or null again,
                // still raises PropertyChanged.
                this.customModule = value;

                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(ChangeNature.Generic);
                }
            }
        }

        [Browsable(false)]
        public AlarmState AlarmState
        {
            get
            {
                return this.alarmState;
            }
        }
    }
}
