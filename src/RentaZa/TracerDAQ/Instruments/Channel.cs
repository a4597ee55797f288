/*
 * Holds the settings of one instrument channel and reports every accepted change to its owner
 * through two events. Each property setter checks the incoming value and stores it only when it
 * differs from the current one. It then raises PropertyChanged with a ChangeNature that says what
 * kind of change happened. A rejected value raises ErrorOccurred with a "ChannelN.Property"
 * argument instead of throwing. The internal constructor shapes the channel by the owner's
 * TypeTag: a Pattern for a function generator, a Pulse for a rate generator, or marker and
 * statistic measures for other instruments, with the child's events relayed through this channel.
 * ProcessScale turns the fixed or automatically chosen volts-per-division setting into the
 * scaleFactor and scaleString that label the vertical position.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Globalization;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents the channel configuration.
    /// </summary>

    [RefreshProperties(RefreshProperties.Repaint)]
    [Editor(typeof(ItemEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ItemTypeConverter))]
    public class Channel : IItem
    {
        #region Event definitions

        /// <summary>
        /// Raised after a setter stores a new value. The ChangeNature argument separates scale,
        /// trigger, enable, pattern, pulse and generic changes, so a listener can react only to the
        /// kind it cares about. Changes inside the Pattern or Pulse reach listeners through
        /// OnPropertyChanged.
        /// </summary>
        internal event PropertyChangedDelegate PropertyChanged;

        /// <summary>
        /// Raised instead of throwing when a setter rejects a value. The first argument names the
        /// property, as in "Channel2.Scale", and the second carries a readable message.
        /// </summary>
        internal event InternalErrorDelegate ErrorOccurred;

        #endregion

        #region Internal variables

        /// <summary>
        /// Vertical shift, kept within -1..1 by the Position setter and divided by scaleFactor in
        /// PositionString to express it in channel units.
        /// </summary>
        internal float position;
        internal Destination destination;
        internal Destination destinationClone;
        internal float triggerLevel;
        internal float triggerLevelClone;
        internal Slope triggerSlope;
        internal Slope triggerSlopeClone;
        internal TriggerMode triggerMode;
        internal TriggerMode triggerModeClone;
        internal TriggerMode previousTriggerMode;
        internal float triggerYDelta;
        internal float triggerYPosition;
        internal VertexBuffer triggerYTrace;
        internal VertexBuffer triggerYMarker;
        internal Rectangle triggerYMarkerRect;
        internal float triggerXPosition;
        internal float triggerXPositionClone;
        internal VertexBuffer triggerXMarker;
        internal VertexBuffer triggerXTrace;
        internal Rectangle triggerXMarkerRect;
        internal Probe probe;
        internal VertexBuffer curData;
        internal VertexBuffer breakData;
        internal int[] bufIndex;
        internal float[] bufValue;
        /// <summary>
        /// Output of the last acquisition; GetWaveform hands callers a copy of this array rather
        /// than the array itself.
        /// </summary>
        internal float[] bufValueOut;
        internal VertexBuffer positionTrace;
        internal VertexBuffer positionMarker;
        internal VertexBuffer triggerHotspot;
        internal VertexBuffer enableHotspot;
        internal VertexBuffer measureHotspot;
        internal VertexBuffer autoHotspot;
        internal VertexBuffer slopeHotspot;
        internal Rectangle positionMarkerRect;
        internal Rectangle refLabelRect;
        internal Rectangle rangeUpArrowHotspotRect;
        internal Rectangle rangeDownArrowHotspotRect;
        internal Rectangle autoRangeHotspotRect;
        internal Rectangle enableHotspotRect;
        internal Rectangle measureHotspotRect;
        internal Rectangle referenceHotspotRect;
        internal Rectangle triggerHotspotRect;
        internal Rectangle triggerPolarityHotspotRect;
        internal Rectangle displayNameHotspotRect;
        internal PlotStyle plotStyle;
        /// <summary>
        /// Magnitude that the automatic branch of ProcessScale multiplies by the enabled channel
        /// count to choose a scale band.
        /// </summary>
        internal float maximorum;
        internal float minimorum;
        internal VertexBuffer refHotspot;
        internal Measure[] markerData;
        internal Measure frequencyMeasure;
        internal Measure maximumMeasure;
        internal Measure minimumMeasure;
        internal Measure meanMeasure;
        internal Measure pkpkMeasure;
        internal Measure rmsMeasure;
        internal Measure currentValueMeasure;
        internal bool store;
        internal bool recall;
        internal VertexBuffer refData;
        internal float[] refDataOut;
        /// <summary>
        /// Count of stored reference points; the Recall setter raises PropertyChanged only while
        /// this is above zero.
        /// </summary>
        internal int refLength;
        internal float refPosition;
        internal float[] refX;
        internal float[] refY;
        internal float[] refZ;
        internal Color[] refColor;
        internal PlotStyle refPlotStyle;
        /// <summary>
        /// When built by the internal constructor, only function generator owners get a Pattern and
        /// only rate generator owners get a Pulse.
        /// </summary>
        internal Pattern pattern;
        internal Pulse pulse;
        /// <summary>
        /// Static, so one value is shared by every Channel instance.
        /// </summary>
        internal static int CurrentChannel;
        internal static int CurrentReference;
        internal int channelIndex;
        /// <summary>
        /// Stays null for channels made with the public constructors, and every owner-dependent
        /// check in the setters is then skipped.
        /// </summary>
        internal IOwner owner;
        internal object extensionsTag;

        /// <summary>
        /// Placeholder name; the internal constructor replaces it with CHANNEL followed by the
        /// channel index.
        /// </summary>
        internal string name = "CHANNELn";
        internal bool enabled = true;
        internal bool visible = true;
        internal bool measure = true;
        internal ChannelScale scale = ChannelScale.To5VPerDiv;
        /// <summary>
        /// Last fixed scale chosen. The Scale setter and the first public constructor update it
        /// only for non-auto scales, so it survives a switch to ToAutoScale.
        /// </summary>
        internal ChannelScale scaleClone = ChannelScale.To5VPerDiv;
        /// <summary>
        /// Band picked by the automatic branch of ProcessScale; scale itself stays ToAutoScale
        /// while this records the actual choice.
        /// </summary>
        internal ChannelScale currentAutoScale = ChannelScale.To5VPerDiv;
        internal string scaleString = "5.00V";
        /// <summary>
        /// For each listed scale, this factor times the volts per division gives about 0.25 (5
        /// V/div gives 0.05, 1 V/div gives 0.25). The defaults here match To5VPerDiv until
        /// ProcessScale runs.
        /// </summary>
        internal float scaleFactor = 0.05f;
        internal string positionString = "0.00V";
        internal string triggerLevelString = "";
        internal string triggerXPositionString = "";
        internal Color color = Color.Black;
        /// <summary>
        /// Starts empty, so measures created in the internal constructor carry empty units until
        /// the Units setter pushes a value into them.
        /// </summary>
        internal string units = string.Empty;
        internal string refScale = "";
        internal string refTimebase = "";
        internal Color refBaseColor = Color.Black;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of a Channel object.
        /// </summary>
        /// <param name="name">The channel name.</param>
        /// <param name="enabled">The channel enabled flag.</param>
        /// <param name="measure">The channel measurement enabled flag.</param>
        /// <param name="scale">The channel scale.</param>
        /// <param name="color">The channel color.</param>
        /// <param name="plotStyle">The channel plot style.</param>
        /// <param name="triggerLevel">The trigger level.</param>
        /// <param name="triggerSlope">The trigger slope.</param>
        /// <param name="triggerMode">The trigger mode.</param>
        /// <param name="probe">The probe scale.</param>
        public Channel(string name, bool enabled, bool measure, ChannelScale scale, Color color,
            PlotStyle plotStyle, float triggerLevel, Slope triggerSlope, TriggerMode triggerMode, Probe probe)
        {
            // Copies the arguments straight into the fields without the setters' checks or events.
            // No owner is attached, so owner-dependent checks elsewhere are skipped for such a
            // channel.
            this.name = name;
            this.enabled = enabled;
            this.measure = measure;
            this.scale = scale;
            this.color = color;
            this.plotStyle = plotStyle;
            this.triggerLevel = triggerLevel;
            this.triggerSlope = triggerSlope;
            this.triggerMode = triggerMode;
            this.probe = probe;

            // When the channel starts in auto scale, scaleClone keeps its 5 V/div default instead
            // of taking ToAutoScale.
            if (scale != ChannelScale.ToAutoScale)
                scaleClone = scale;
        }

        /// <summary>
        /// Creates a new instance of a Channel object.
        /// </summary>
        /// <param name="name">The channel name.</param>
        /// <param name="visible">The channel visible flag.</param>
        /// <param name="measure">The channel measurement enabled flag.</param>
        /// <param name="units">The channel units.</param>
        /// <param name="destination">The channel destination.</param>
        /// <param name="color">The channel color.</param>
        /// <param name="plotStyle">The channel plot style.</param>
        /// <param name="triggerLevel">The trigger level.</param>
        /// <param name="triggerSlope">The trigger slope.</param>
        public Channel(string name, bool visible, bool measure, string units, Destination destination, Color color,
            PlotStyle plotStyle, float triggerLevel, Slope triggerSlope)
        {
            // Sets visibility, units and destination directly. Enabled keeps its true default and
            // scale its 5 V/div default, and no check or event runs.
            this.name = name;
            this.visible = visible;
            this.measure = measure;
            this.units = units;
            this.destination = destination;
            this.color = color;
            this.plotStyle = plotStyle;
            this.triggerLevel = triggerLevel;
            this.triggerSlope = triggerSlope;
        }

        /// <summary>
        /// Creates a new instance of a Channel object.
        /// </summary>
        /// <param name="enabled">The channel enabled flag.</param>
        /// <param name="pattern">The pattern to run.</param>
        public Channel(bool enabled, Pattern pattern)
        {
            // Keeps a reference to the given pattern. Its events are not subscribed here, unlike
            // in the internal constructor, so its changes are not relayed by this channel.
            this.enabled = enabled;
            this.pattern = pattern;
        }

        /// <summary>
        /// Creates a new instance of a Channel object.
        /// </summary>
        /// <param name="enabled">The channel enabled flag.</param>
        /// <param name="pulse">The pulse flag.</param>
        public Channel(bool enabled, Pulse pulse)
        {
            // Keeps the given pulse with no event wiring, matching the pattern constructor above.
            this.enabled = enabled;
            this.pulse = pulse;
        }

        #endregion

        #region Internal constructors

        /// <summary>
        /// Builds the channel for an owner. The owner's TypeTag decides which parts exist, and the
        /// index becomes both the default name and, for measuring instruments, the starting
        /// destination.
        /// </summary>
        internal Channel(IOwner owner, int channelIndex)
        {
            this.owner = owner;
            // Function generator owners get a Pattern whose change and error events are relayed
            // through this channel, with the channel prefix added to error arguments.
            if (owner.TypeTag == "FunctionGenerator")
            {
                pattern = new Pattern(owner);
                pattern.PropertyChanged += OnPropertyChanged;
                pattern.ErrorOccurred += OnErrorOccurred;
            }
            else if (owner.TypeTag == "RateGenerator")
            {
                // Rate generator owners get a Pulse, wired the same way as the Pattern above.
                pulse = new Pulse(owner);
                pulse.PropertyChanged += OnPropertyChanged;
                pulse.ErrorOccurred += OnErrorOccurred;
            }
            else
            {
                // Any other owner gets one marker measure per allowed marker. units is still empty
                // at this point, so markers show no unit until Units is set.
                markerData = new Measure[owner.MaxMarkers];
                for (int i = 0; i < owner.MaxMarkers; i++)
                    markerData[i] = new Measure("Marker", units);

                // The channel index is cast straight to Destination, so channel N starts on the
                // destination whose underlying value is N.
                destination = (Destination)channelIndex;

                // Statistic measures are created only in the Professional edition. Frequency is
                // fixed to Hz, while the others take the channel units.
                if (Instrument.m_edition == Edition.Professional)
                {
                    frequencyMeasure = new Measure("Frequency", "Hz");
                    maximumMeasure = new Measure("Maximum", units);
                    minimumMeasure = new Measure("Minimum", units);
                    meanMeasure = new Measure("Mean", units);
                    pkpkMeasure = new Measure("Peak-Peak", units);
                    rmsMeasure = new Measure("RMS", units);
                    currentValueMeasure = new Measure("Current Value", units);
                }
            }
            this.channelIndex = channelIndex;
            // Replaces the CHANNELn placeholder whichever branch ran; for example, index 3 gives
            // CHANNEL3. The invariant culture keeps the digits independent of the machine locale.
            name = "CHANNEL" + channelIndex.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Relays a child's change notification unchanged, so listeners see Pattern and Pulse
        /// changes as changes of this channel.
        /// </summary>
        private void OnPropertyChanged(ChangeNature changeNature)
        {
            if (PropertyChanged != null)
                PropertyChanged(changeNature);
        }

        /// <summary>
        /// Relays a child's error and prefixes the argument with this channel, so an argument "X"
        /// from channel 1 becomes "Channel1.X". A null argument is passed on without a prefix.
        /// Nothing happens when no one listens.
        /// </summary>
        private void OnErrorOccurred(string errorArgument, string errorMessage)
        {
            if (ErrorOccurred != null)
            {
                if (errorArgument != null)
                    errorArgument = string.Format(CultureInfo.InvariantCulture, "Channel{0}.", channelIndex) + errorArgument;

                ErrorOccurred(errorArgument, errorMessage);
            }
        }

        #endregion

        #region IItem Members

        /// <summary>
        /// Represents the attached Owner object.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            // Casts the stored IOwner to Control; returns null when the channel has no owner.
            get { return (Control)owner; }
        }

        /// <summary>
        /// Represents the type of the item.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            // Fixed tag that identifies this item as a channel, next to the TypeTag values the
            // owner itself reports.
            get { return "Channel"; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Displays the channel name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the current name so that property grids and lists show the channel by its
            // name.
            return name;
        }

        /// <summary>
        /// Gets the waveform data from the channel for the last acquisition.
        /// </summary>
        /// <returns>The waveform data.</returns>
        public float[] GetWaveform()
        {
            // Returns null unless the channel is enabled, has acquired data, is attached to an
            // owner, and its index is below the owner's channel count. Array.Clone returns a new
            // array, so callers may change the result without touching the internal buffer.
            if (enabled && bufValueOut != null && owner != null && channelIndex < owner.NumberOfChannels)
                return (float[])bufValueOut.Clone();

            return null;
        }

        /// <summary>
        /// Stores the channel waveform data.
        /// </summary>
        public void Store()
        {
            // The request is dropped without an error while the channel is disabled or has no
            // owner. This method only sets the store flag and raises a Generic change; it copies
            // no data itself.
            if (enabled && owner != null)
            {
                store = true;
                if (PropertyChanged != null)
                    PropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Restores the channel waveform data last stored.
        /// </summary> 
        /// 
        [Browsable(false)]
        public bool Recall
        {
            get { return recall; }
            set
            {
                // The flag changes even when nothing has been stored, but listeners hear about it
                // only when refLength shows stored data.
                if (recall != value)
                {
                    recall = value;
                    if (PropertyChanged != null && refLength > 0)
                        PropertyChanged(ChangeNature.Generic);
                }
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Specifies the channel name.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the channel name.")]
        public string Name
        {
            get { return name; }
            set
            {
                // Null is reported as an error and leaves the name unchanged. An empty string
                // restores the CHANNEL-plus-index default. Any other value is cut to 10 characters
                // and upper-cased, so "abcdefghijkl" becomes "ABCDEFGHIJ".
                if (value != null)
                {
                    // The comparison uses the raw value before upper-casing, so setting "ch1"
                    // while the name is "CH1" still raises PropertyChanged, although the stored
                    // name stays the same.
                    if (name != value)
                    {
                        if (value.Length > 0)
                        {
                            // Oscilloscope owners and all other owners end up with the same
                            // 10-character limit.
                            int maxLength = 10;
                            if (owner != null && owner.TypeTag == "Oscilloscope")
                                maxLength = 10;

                            if (value.Length > maxLength)
                                name = value.Substring(0, maxLength).ToUpper(CultureInfo.InvariantCulture);
                            else
                                name = value.ToUpper(CultureInfo.InvariantCulture);
                        }
                        else
                            name = "CHANNEL" + channelIndex.ToString(CultureInfo.InvariantCulture);

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Name", channelIndex), "Name was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the channel specific SI units (up to 10 characters).
        /// </summary> 
        /// 
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("V")]
        [Description("Specifies the channel specific SI units (up to 10 characters).")]
        public string Units
        {
            get { return units; }
            set
            {
                // Only strip chart and oscilloscope owners accept units. For other owners, or with
                // no owner, the value is dropped without an error or an event.
                if (owner != null && (owner.TypeTag == "StripChart" || owner.TypeTag == "Oscilloscope"))
                {
                    if (value != null)
                    {
                        if (units != value)
                        {
                            // Values longer than 10 characters keep only their first 10.
                            if (value.Length > 10)
                                units = value.Substring(0, 10);
                            else
                                units = value;

                            // Pushes the new units into every statistic measure except frequency,
                            // which keeps Hz, and then into each marker. The marker loop uses the
                            // same MaxMarkers bound that sized the array in the internal
                            // constructor.
                            if (Instrument.m_edition == Edition.Professional)
                            {
                                maximumMeasure.Units = units;
                                minimumMeasure.Units = units;
                                meanMeasure.Units = units;
                                pkpkMeasure.Units = units;
                                rmsMeasure.Units = units;
                                currentValueMeasure.Units = units;
                            }
                            for (int i = 0; i < owner.MaxMarkers; i++)
                                markerData[i].Units = units;

                            if (PropertyChanged != null)
                                PropertyChanged(ChangeNature.Generic);
                        }
                    }
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Units", channelIndex), "Units was set to an invalid value.");
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the channel enabled state.
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the channel enabled state.")]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;

                    // Enable changes are reported as ChannelEnable rather than Generic, so
                    // listeners can tell them apart from ordinary setting changes.
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.ChannelEnable);
                }
            }
        }

        /// <summary>
        /// Specifies the channel visible state.
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the channel visible state.")]
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;

                    // Visibility is reported as a Generic change; enabled and the stored data stay
                    // as they are.
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Specifies the way the channel is plotted.
        /// </summary>
        [DefaultValue(PlotStyle.Solid)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the way the channel is plotted.")]
        public PlotStyle PlotStyle
        {
            get { return plotStyle; }
            set
            {
                // Enum.IsDefined rejects numbers cast to PlotStyle that name no member; such a
                // value is reported and not stored.
                if (Enum.IsDefined(typeof(PlotStyle), value))
                {
                    if (plotStyle != value)
                    {
                        plotStyle = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.PlotStyle", channelIndex), "PlotStyle was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the channel scale (volts / division).
        /// </summary>
        [DefaultValue(ChannelScale.To5VPerDiv)]
        [Description("Specifies the channel scale (volts / division).")]
        public ChannelScale Scale
        {
            get { return scale; }
            set
            {
                // Undefined numeric casts are reported rather than stored, so scale always holds a
                // named member after this setter.
                if (Enum.IsDefined(typeof(ChannelScale), value))
                {
                    if (scale != value)
                    {
                        scale = value;
                        // Choosing ToAutoScale leaves scaleClone on the last fixed scale, so the
                        // previous manual setting is kept.
                        if (scale != ChannelScale.ToAutoScale)
                            scaleClone = scale;

                        // scaleFactor and scaleString are not changed by this setter; they change
                        // only when ProcessScale runs.
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Scale);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Scale", channelIndex), "Scale was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the destination to use for plotting the channel waveform.
        /// </summary> 
        /// 
        [Description("Specifies the destination to use for plotting the channel waveform.")]
        public Destination Destination
        {
            get { return destination; }
            set
            {
                // A value is rejected when it names no Destination member, or when an owner is
                // attached and the value lies between Lane0 and Lane31 at or above MaxLanes cast
                // to Destination. Values outside the lane range skip the lane-count test, and
                // without an owner only the enum check applies.
                if (!Enum.IsDefined(typeof(Destination), value) || (owner != null && value >= Destination.Lane0 && value <= Destination.Lane31 && value >= (Destination)owner.MaxLanes))
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Destination", channelIndex), "Destination was set to an invalid value.");
                }
                else
                {
                    if (destination != value)
                    {
                        destination = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the destination to use for plotting the channel waveform.
        /// </summary> 
        /// 
        [Description("Specifies the destination to use for plotting the channel waveform.")]
        public Destination DestinationClone
        {
            get { return destinationClone; }
            set
            {
                // Same rules as Destination, applied to the separate clone field, which raises its
                // own Generic change.
                if (!Enum.IsDefined(typeof(Destination), value) || (owner != null && value >= Destination.Lane0 && value <= Destination.Lane31 && value >= (Destination)owner.MaxLanes))
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Destination", channelIndex), "Destination was set to an invalid value.");
                }
                else
                {
                    if (destinationClone != value)
                    {
                        destinationClone = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the channel measurements enabled state.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies the channel measurements enabled state.")]
        public bool Measure
        {
            get { return measure; }
            set
            {
                if (measure != value)
                {
                    // With measure off, the internal measure properties return blank measures
                    // instead of the live ones.
                    measure = value;

                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Specifies the waveform position (vertical shift).
        /// </summary>
        [Browsable(false)]
        public float Position
        {
            get { return position; }
            set
            {
                // Inclusive -1..1 range. NaN fails both comparisons and is reported as an error.
                if (value >= -1 && value <= 1)
                {
                    if (position != value)
                    {
                        position = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Position", channelIndex), "Position was set to an invalid value. The valid values are within (+/-1) range.");
                }
            }
        }

        /// <summary>
        /// Specifies the trigger position (horizontal shift).
        /// </summary>
        [Browsable(false)]
        public float TriggerPosition
        {
            get { return triggerXPosition; }
            set
            {
                // Same inclusive -1..1 range as Position, but stored in triggerXPosition and
                // reported as a Trigger change.
                if (value >= -1 && value <= 1)
                {
                    if (triggerXPosition != value)
                    {
                        triggerXPosition = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Trigger);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.TriggerPosition", channelIndex), "TriggerPosition was set to an invalid value. The valid values are within (+/-1) range.");
                }
            }
        }

        /// <summary>
        /// Specifies the trigger level (in specific SI units).
        /// </summary>
        [DefaultValue(0.0F)]
        [Description("Specifies the trigger level (in specific SI units).")]
        public float TriggerLevel
        {
            get { return triggerLevel; }
            set
            {
                // No range check: any float is accepted as the level in the channel's own units,
                // and a change is reported as Trigger.
                if (triggerLevel != value)
                {
                    triggerLevel = value;

                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Trigger);
                }
            }
        }

        /// <summary>
        /// Specifies the trigger slope.
        /// </summary>
        [DefaultValue(Slope.Rising)]
        [Description("Specifies the trigger slope.")]
        public Slope TriggerSlope
        {
            get { return triggerSlope; }
            set
            {
                // Undefined slope values are reported; a valid change is reported as Trigger, like
                // the other trigger settings.
                if (Enum.IsDefined(typeof(Slope), value))
                {
                    if (triggerSlope != value)
                    {
                        triggerSlope = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Trigger);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.TriggerSlope", channelIndex), "TriggerSlope was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the trigger mode.
        /// </summary>
        [DefaultValue(TriggerMode.Normal)]
        [Description("Specifies the trigger mode.")]
        public TriggerMode TriggerMode
        {
            get { return triggerMode; }
            set
            {
                // Undefined mode values are reported; a valid change is reported as Trigger.
                if (Enum.IsDefined(typeof(TriggerMode), value))
                {
                    if (triggerMode != value)
                    {
                        triggerMode = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Trigger);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.TriggerMode", channelIndex), "TriggerMode was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the previous trigger mode.
        /// </summary>
        [DefaultValue(TriggerMode.Normal)]
        [Description("Specifies the previous trigger mode.")]
        public TriggerMode PreviousTriggerMode
        {
            // Read-only view of previousTriggerMode; this class offers no public way to set it.
            get { return previousTriggerMode; }
        }

        /// <summary>
        /// Specifies the probe scale.
        /// </summary>
        [DefaultValue(Probe.X1)]
        [Description("Specifies the probe scale.")]
        public Probe Probe
        {
            get { return probe; }
            set
            {
                // Undefined probe values are reported; a valid change is reported as Generic.
                if (Enum.IsDefined(typeof(Probe), value))
                {
                    if (probe != value)
                    {
                        probe = value;

                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Probe", channelIndex), "Probe was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the color of the channel.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Specifies the color of the channel.")]
        public Color Color
        {
            get { return color; }
            set
            {
                // An empty color is refused at run time but accepted in design mode, where it
                // becomes Black, the declared default.
                if (!value.IsEmpty || (owner != null && owner.DesignMode))
                {
                    if (value.IsEmpty)
                        value = Color.Black;

                    if (color != value)
                    {
                        color = value;
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Color", channelIndex), "Color was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the pattern. 
        /// </summary> 
        /// 
        [RefreshProperties(RefreshProperties.All)]
        [Description("Specifies the pattern.")]
        public Pattern Pattern
        {
            get { return pattern; }
            set
            {
                // Copies the incoming values field by field into the existing pattern instead of
                // replacing the reference, so the subscriptions made in the internal constructor
                // stay on the same object. Each field is checked on its own: an invalid one is
                // reported and left unchanged, while the valid ones are still applied.
                if (value != null)
                {
                    if (Enum.IsDefined(typeof(PatternType), value.patternType))
                        pattern.patternType = value.patternType;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern.PatternType", channelIndex),
                                "PatternType was set to an invalid value.");
                    }

                    if (value.amplitude >= 0)
                        pattern.amplitude = value.amplitude;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern.Amplitude", channelIndex),
                                "Amplitude was set to an invalid value.");
                    }

                    // DC level and phase are copied without any range check.
                    pattern.dcLevel = value.dcLevel;
                    pattern.phaseDegree = value.phaseDegree;

                    // Duty cycle must lie in the inclusive 0..100 percent range; the gate ratio
                    // below uses the same bounds.
                    if (value.dutyCyclePercent >= 0f && value.dutyCyclePercent <= 100f)
                        pattern.dutyCyclePercent = value.dutyCyclePercent;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern.DutyCycle", channelIndex),
                                "DutyCycle was set to an invalid value.");
                    }

                    if (Enum.IsDefined(typeof(Multiplier), value.multiplier))
                        pattern.multiplier = value.multiplier;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern.RateMultiplier", channelIndex),
                                "RateMultiplier was set to an invalid value.");
                    }

                    if (value.gateRatioPercent >= 0 && value.gateRatioPercent <= 100)
                        pattern.gateRatioPercent = value.gateRatioPercent;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern.GateRatio", channelIndex),
                                "GateRatio was set to an invalid value.");
                    }

                    // Raised whenever value was not null, even if some fields were rejected and
                    // reported above.
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Pattern);
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pattern", channelIndex),
                            "Pattern was set to an invalid value.");
                }
            }
        }

        /// <summary>
        /// Specifies the pulse.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Description("Specifies the pulse.")]
        public Pulse Pulse
        {
            get { return pulse; }
            set
            {
                // Copies field by field into the existing pulse, as the Pattern setter does, and
                // checks each field on its own.
                if (value != null)
                {
                    // Frequency must be above 100 and at most 10,000,000, so exactly 100 is
                    // rejected while 10,000,000 is accepted.
                    if (value.frequency > 100 && value.frequency <= 10000000)
                        pulse.frequency = value.frequency;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pulse.Frequency", channelIndex),
                                "Frequency was set to an invalid value.");
                    }

                    if (value.dutyCyclePercent >= 0f && value.dutyCyclePercent <= 100f)
                        pulse.dutyCyclePercent = value.dutyCyclePercent;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pulse.DutyCycle", channelIndex),
                                "DutyCycle was set to an invalid value.");
                    }

                    if (Enum.IsDefined(typeof(PulseState), value.initialState))
                        pulse.initialState = value.initialState;
                    else
                    {
                        if (ErrorOccurred != null)
                            ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pulse.InitialState", channelIndex),
                                "InitialState was set to an invalid value.");
                    }

                    // Raised after all the checks, however many fields were rejected.
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Pulse);
                }
                else
                {
                    if (ErrorOccurred != null)
                        ErrorOccurred(string.Format(CultureInfo.InvariantCulture, "Channel{0}.Pulse", channelIndex), "Pulse was set to an invalid value.");
                }
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Returns the live measure only when measurement is on, the channel is enabled and
        /// attached, and its index is below the owner's channel count. Otherwise it returns a new
        /// blank Measure with the same label, which callers can read without touching the live one.
        /// </summary>
        internal Measure FrequencyMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return frequencyMeasure;

                return new Measure("Frequency", "Hz");
            }
        }

        /// <summary>
        /// Same gate as FrequencyMeasure. The blank fallback takes the current channel units
        /// instead of Hz, as do the minimum, peak-peak, mean, RMS and current value variants below.
        /// </summary>
        internal Measure MaximumMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return maximumMeasure;

                return new Measure("Maximum", units);
            }
        }

        internal Measure MinimumMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return minimumMeasure;

                return new Measure("Minimum", units);
            }
        }

        internal Measure PkpkMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return pkpkMeasure;

                return new Measure("Peak-Peak", units);
            }
        }

        internal Measure MeanMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return meanMeasure;

                return new Measure("Mean", units);
            }
        }

        internal Measure RmsMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return rmsMeasure;

                return new Measure("RMS", units);
            }
        }

        internal Measure CurrentValueMeasure
        {
            get
            {
                if (measure && enabled && owner != null && channelIndex < owner.NumberOfChannels)
                    return currentValueMeasure;

                return new Measure("Current Value", units);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Resets the accumulated data of the six statistic measures in turn; the marker measures
        /// are left as they are.
        /// </summary>
        internal void ResetData()
        {
            frequencyMeasure.ResetData();
            maximumMeasure.ResetData();
            minimumMeasure.ResetData();
            meanMeasure.ResetData();
            pkpkMeasure.ResetData();
            rmsMeasure.ResetData();
        }

        /// <summary>
        /// Sets scaleFactor and scaleString from the scale setting, then refreshes positionString.
        /// enabledChannels affects only the automatic branch.
        /// </summary>
        internal void ProcessScale(float enabledChannels)
        {
            // In auto scale, the product of maximorum and enabledChannels picks a band whose upper
            // edge is four times the chosen volts per division. The bands do not overlap, so at
            // most one of the separate if blocks applies. For example, maximorum 3 with 2 channels
            // gives 6, which falls in (4, 8] and selects 2 V/div with factor 0.125.
            if (scale == ChannelScale.ToAutoScale)
            {
                // Any product above 2000 uses the coarsest setting, 1000 V/div.
                if (maximorum * enabledChannels > 2000f)
                {
                    scaleFactor = 0.00025f;
                    scaleString = "1000V";
                    currentAutoScale = ChannelScale.To1000VPerDiv;
                }

                // Each band is open below and closed above, so a product of exactly 2000 lands in
                // this 500 V band and not in the 1000 V one.
                if (maximorum * enabledChannels > 800f && maximorum * enabledChannels <= 2000f)
                {
                    scaleFactor = 0.0005f;
                    scaleString = "500V";
                    currentAutoScale = ChannelScale.To500VPerDiv;
                }

                if (maximorum * enabledChannels > 400f && maximorum * enabledChannels <= 800f)
                {
                    scaleFactor = 0.00125f;
                    scaleString = "200V";
                    currentAutoScale = ChannelScale.To200VPerDiv;
                }

                if (maximorum * enabledChannels > 200f && maximorum * enabledChannels <= 400f)
                {
                    scaleFactor = 0.0025f;
                    scaleString = "100V";
                    currentAutoScale = ChannelScale.To100VPerDiv;
                }

                if (maximorum * enabledChannels > 80f && maximorum * enabledChannels <= 200f)
                {
                    scaleFactor = 0.005f;
                    scaleString = "50.0V";
                    currentAutoScale = ChannelScale.To50VPerDiv;
                }

                if (maximorum * enabledChannels > 40f && maximorum * enabledChannels <= 80f)
                {
                    scaleFactor = 0.0125f;
                    scaleString = "20.0V";
                    currentAutoScale = ChannelScale.To20VPerDiv;
                }

                if (maximorum * enabledChannels > 20f && maximorum * enabledChannels <= 40f)
                {
                    scaleFactor = 0.025f;
                    scaleString = "10.0V";
                    currentAutoScale = ChannelScale.To10VPerDiv;
                }

                // A product of 10, for instance, lands here and restores the 5 V/div default
                // factor of 0.05.
                if (maximorum * enabledChannels > 8f && maximorum * enabledChannels <= 20f)
                {
                    scaleFactor = 0.05f;
                    scaleString = "5.00V";
                    currentAutoScale = ChannelScale.To5VPerDiv;
                }

                if (maximorum * enabledChannels > 4f && maximorum * enabledChannels <= 8f)
                {
                    scaleFactor = 0.125f;
                    scaleString = "2.00V";
                    currentAutoScale = ChannelScale.To2VPerDiv;
                }

                if (maximorum * enabledChannels > 2f && maximorum * enabledChannels <= 4f)
                {
                    scaleFactor = 0.25f;
                    scaleString = "1.00V";
                    currentAutoScale = ChannelScale.To1VPerDiv;
                }
                if (maximorum * enabledChannels > 0.8f && maximorum * enabledChannels <= 2f)
                {
                    scaleFactor = 0.5f;
                    scaleString = "500mV";
                    currentAutoScale = ChannelScale.To500mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.4f && maximorum * enabledChannels <= 0.8f)
                {
                    scaleFactor = 1.25f;
                    scaleString = "200mV";
                    currentAutoScale = ChannelScale.To200mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.2f && maximorum * enabledChannels <= 0.4f)
                {
                    scaleFactor = 2.5f;
                    scaleString = "100mV";
                    currentAutoScale = ChannelScale.To100mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.08f && maximorum * enabledChannels <= 0.2f)
                {
                    scaleFactor = 5.0f;
                    scaleString = "50.0mV";
                    currentAutoScale = ChannelScale.To50mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.04f && maximorum * enabledChannels <= 0.08f)
                {
                    scaleFactor = 12.5f;
                    scaleString = "20.0mV";
                    currentAutoScale = ChannelScale.To20mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.02f && maximorum * enabledChannels <= 0.04f)
                {
                    scaleFactor = 25f;
                    scaleString = "10.0mV";
                    currentAutoScale = ChannelScale.To10mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.008f && maximorum * enabledChannels <= 0.02f)
                {
                    scaleFactor = 50f;
                    scaleString = "5.00mV";
                    currentAutoScale = ChannelScale.To5mVPerDiv;
                }
                if (maximorum * enabledChannels > 0.004f && maximorum * enabledChannels <= 0.008f)
                {
                    scaleFactor = 124.99999f;
                    scaleString = "2.00mV";
                    currentAutoScale = ChannelScale.To2mVPerDiv;
                }
                // Zero and negative products also land here and get the finest 1 mV/div setting. A
                // NaN product matches no band and leaves the previous factor, label and
                // currentAutoScale unchanged.
                if (maximorum * enabledChannels <= 0.004f)
                {
                    scaleFactor = 249.99998f;
                    scaleString = "1.00mV";
                    currentAutoScale = ChannelScale.To1mVPerDiv;
                }
            }
            else
            {
                // Each fixed scale maps to the same factor and label pair as the matching auto
                // band. currentAutoScale is not changed on this path.
                switch (scale)
                {
                    case ChannelScale.To1000VPerDiv:
                        scaleFactor = 0.00025f;
                        scaleString = "1000V";
                        break;
                    case ChannelScale.To500VPerDiv:
                        scaleFactor = 0.0005f;
                        scaleString = "500V";
                        break;
                    case ChannelScale.To200VPerDiv:
                        scaleFactor = 0.00125f;
                        scaleString = "200V";
                        break;
                    case ChannelScale.To100VPerDiv:
                        scaleFactor = 0.0025f;
                        scaleString = "100V";
                        break;
                    case ChannelScale.To50VPerDiv:
                        scaleFactor = 0.005f;
                        scaleString = "50.0V";
                        break;
                    case ChannelScale.To20VPerDiv:
                        scaleFactor = 0.0125f;
                        scaleString = "20.0V";
                        break;
                    case ChannelScale.To10VPerDiv:
                        scaleFactor = 0.025f;
                        scaleString = "10.0V";
                        break;
                    case ChannelScale.To5VPerDiv:
                        scaleFactor = 0.05f;
                        scaleString = "5.00V";
                        break;
                    case ChannelScale.To2VPerDiv:
                        scaleFactor = 0.125f;
                        scaleString = "2.00V";
                        break;
                    case ChannelScale.To1VPerDiv:
                        scaleFactor = 0.25f;
                        scaleString = "1.00V";
                        break;
                    case ChannelScale.To500mVPerDiv:
                        scaleFactor = 0.5f;
                        scaleString = "500mV";
                        break;
                    case ChannelScale.To200mVPerDiv:
                        scaleFactor = 1.25f;
                        scaleString = "200mV";
                        break;
                    case ChannelScale.To100mVPerDiv:
                        scaleFactor = 2.5f;
                        scaleString = "100mV";
                        break;
                    case ChannelScale.To50mVPerDiv:
                        scaleFactor = 5f;
                        scaleString = "50.0mV";
                        break;
                    case ChannelScale.To20mVPerDiv:
                        scaleFactor = 12.5f;
                        scaleString = "20.0mV";
                        break;
                    case ChannelScale.To10mVPerDiv:
                        scaleFactor = 25f;
                        scaleString = "10.0mV";
                        break;
                    case ChannelScale.To5mVPerDiv:
                        scaleFactor = 50f;
                        scaleString = "5.00mV";
                        break;
                    case ChannelScale.To2mVPerDiv:
                        scaleFactor = 124.99999f;
                        scaleString = "2.00mV";
                        break;
                    case ChannelScale.To1mVPerDiv:
                        scaleFactor = 249.99998f;
                        scaleString = "1.00mV";
                        break;
                    // Any value not listed above gets a neutral factor of 1 and an "Error" label
                    // instead of throwing.
                    default:
                        scaleFactor = 1f;
                        scaleString = "Error";
                        break;
                }
            }
            // Recomputed after every scale pass because its text depends on scaleFactor. For
            // example, position 0.1 at 5 V/div gives 0.1 / 0.05 = 2 in channel units.
            positionString = PositionString(position);
        }

        /// <summary>
        /// Converts a position in -1..1 to channel units by dividing by scaleFactor, so ±1 at 1
        /// V/div (factor 0.25) becomes ±4. It then formats the result with the channel units
        /// through Utility.MeasureString.
        /// </summary>
        internal string PositionString(float itemPosition)
        {
            return Utility.MeasureString(itemPosition/scaleFactor, units);
        }
        #endregion
    }
}
