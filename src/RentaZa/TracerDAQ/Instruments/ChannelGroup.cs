using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Design;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a group of channels to appear in the selection of the data source group of channels in various instruments.
    /// </summary>
    [TypeConverter(typeof(ItemTypeConverter))]
    [Editor(typeof(ItemEditor), typeof(UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public class ChannelGroup : IItem
    {
        /// <summary>
        /// Backing array of every channel the group holds; NumberOfChannels selects how many of
        /// them, counted from index 0, are active.
        /// </summary>
        internal Channel[] channel;
        internal IOwner owner;
        /// <summary>
        /// Count of active channels. The public constructors keep it between 1 and the array length
        /// when the array is non-empty, and at 0 when the array is null or empty.
        /// </summary>
        internal int numberOfChannels;
       
        /// <summary>
        /// Set to the same value as numberOfChannels by every constructor; the NumberOfChannels
        /// setter never updates it.
        /// </summary>
        internal int numberOfChannelsClone;
        internal int numberOfChannelsCfg;
        internal int maxChannelsCfg;

        /// <summary>
        /// Backing delegate for PropertyChanged. It is raised directly here and also forwarded from
        /// each owned channel through OnPropertyChanged.
        /// </summary>
        private PropertyChangedDelegate PropertyChangedEvent;
        private InternalErrorDelegate ErrorOccurredEvent;
        /// <summary>
        /// Custom accessors take a lock on this instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler while the multicast delegate is being combined.
        /// </summary>
        internal event PropertyChangedDelegate PropertyChanged
        {
            add
            {
                lock (this)
                {
                    PropertyChangedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    PropertyChangedEvent -= value;
                }
            }
        }
        /// <summary>
        /// Same locking pattern as PropertyChanged. Errors raised by owned channels reach
        /// subscribers through OnErrorOccurred with a ChannelGroup prefix added.
        /// </summary>
        internal event InternalErrorDelegate ErrorOccurred
        {
            add
            {
                lock (this)
                {
                    ErrorOccurredEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    ErrorOccurredEvent -= value;
                }
            }
        }

        /// <summary>
        /// Constructs a channel group from an array of channels.
        /// </summary>
        /// <param name="channel">An array of one or more channels</param>
        public ChannelGroup(params Channel[] channel)
        {
            // A null array leaves the count at its default of 0 instead of throwing; GetChannels
            // and the ChannelN properties then return null.
            if (channel != null)
            {
                this.numberOfChannels = channel.Length;
            }
            this.numberOfChannelsClone = this.numberOfChannels;
            this.channel = channel;
        }

        /// <summary>
        /// Constructs a channel group from a specified number of channels in an array of channels.
        /// </summary>
        /// <param name="numberOfChannels">The number of channels desired from the list. This number is coerced as described for
        /// the <see cref="ChannelGroup.NumberOfChannels">NumberOfChannels</see> property.</param>
        /// <param name="channel">An array of one or more channels</param>
        public ChannelGroup(int numberOfChannels, params Channel[] channel)
        {
            // Clamping rules: with channels present, the count is forced into 1..Length; for
            // example 0 becomes 1 and 10 with 4 channels becomes 4. A null or empty array forces
            // 0.
            if (channel != null && channel.Length > 0)
            {
                if (numberOfChannels < 1) numberOfChannels = 1;
                if (numberOfChannels > channel.Length) numberOfChannels = channel.Length;
            }
            else
            {
                numberOfChannels = 0;
            }
            this.numberOfChannels = numberOfChannels;
            this.numberOfChannelsClone = numberOfChannels;
            this.channel = channel;
        }

        /// <summary>
        /// Owner-bound group that creates one Channel per owner.MaxChannels slot and starts with
        /// all of them active. The owner must not be null, because MaxChannels is read immediately.
        /// </summary>
        internal ChannelGroup(IOwner owner)
        {
            this.owner = owner;
            this.numberOfChannels = owner.MaxChannels;
            this.numberOfChannelsClone = owner.MaxChannels;
            this.channel = new Channel[owner.MaxChannels];
            for (int i = 0; i < owner.MaxChannels; i++)
            {
                this.channel[i] = new Channel(owner, i);
                // Each channel's notifications are relayed upward, so subscribers to the group see
                // changes from every channel through one event.
                this.channel[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
                this.channel[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
            }
        }
      
        /// <summary>
        /// The requested count is stored without clamping here, unlike the public constructor, so a
        /// caller can pass a value outside 1..MaxChannels.
        /// </summary>
        internal ChannelGroup(int numberOfChannels, IOwner owner)
        {
            this.owner = owner;
            this.numberOfChannels = numberOfChannels;
            this.numberOfChannelsClone = numberOfChannels;
            // The array is always sized to owner.MaxChannels whatever the active count is, so
            // later increases of NumberOfChannels up to that maximum reach channels that already
            // exist.
            this.channel = new Channel[owner.MaxChannels];
            for (int i = 0; i < owner.MaxChannels; i++)
            {
                this.channel[i] = new Channel(owner, i);
                this.channel[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
                this.channel[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
            }
        }

        /// <summary>
        /// Fills the slots that growing the owner's MaxChannels left null, each channel wired as
        /// the constructors wire theirs.
        /// </summary>
        internal void FillChannels(IOwner owner)
        {
            for (int i = 0; i < this.channel.Length; i++)
            {
                if (this.channel[i] == null)
                {
                    this.channel[i] = new Channel(owner, i);
                    this.channel[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
                    this.channel[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
                }
            }
        }

        /// <summary>
        /// Relays a channel's change unchanged. With no subscribers the notification is dropped.
        /// </summary>
        private void OnPropertyChanged(ChangeNature changeNature)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(changeNature);
            }
        }
        /// <summary>
        /// Prefixes the argument path so the host can tell which nested property failed; for
        /// example "Position" becomes "ChannelGroup.Position". A null argument is passed through
        /// unchanged.
        /// </summary>
        private void OnErrorOccurred(string errorArgument, string errorMessage)
        {
            if (ErrorOccurredEvent != null)
            {
                if (errorArgument != null)
                {
                    errorArgument = "ChannelGroup." + errorArgument;
                }
                ErrorOccurredEvent(errorArgument, errorMessage);
            }
        }
        /// <summary>
        /// Retrieves a string representation of this object.
        /// </summary>
        /// <returns>The type name.</returns>
        public override string ToString()
        {
            return "(Group)";
        }

        /// <summary>
        /// Gets a reference to the user control with which this module is associated.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            // Throws InvalidCastException if the owner is not a Control; returns null when there
            // is no owner.
            get
            {
                return (Control)owner;
            }
        }

        /// <summary>
        /// Gets a tag indicating the module type.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            get
            {
                return "ChannelGroup";
            }
        }

        /// <summary>
        /// Retrieves a reference to a <see cref="Channel">Channel</see> in the group at a specified index.
        /// </summary>
        /// <param name="index">The index of the desired <see cref="Channel">Channel</see> object.</param>
        /// <returns>
        /// Returns a reference to the <see cref="Channel">Channel</see> object if
        /// the index is valid; otherwise null.
        /// </returns>
        public Channel GetChannel(int index)
        {
            if (this.channel == null || index < 0 || index >= this.channel.Length)
            {
                return null;
            }
            return this.channel[index];
        }

        /// <summary>
        /// Select the number of channels in this group.
        /// </summary>
        [DefaultValue(2), Description("Specifies the number of active channels."), RefreshProperties(RefreshProperties.All)]
        public int NumberOfChannels
        {
            get
            {
                return this.numberOfChannels;
            }
            // Has an effect only when an owner and a non-empty array exist; otherwise the
            // assignment is silently ignored.
            set
            {
                if (owner != null && this.channel != null && this.channel.Length > 0)
                {
                    // At run time an out-of-range value is clamped, for example 0 becomes 1 and 99
                    // with 16 channels becomes 16. In design mode the same value throws instead,
                    // so the property grid shows the error.
                    if (!owner.DesignMode)
                    {
                        if (value < 1) value = 1;
                        if (value > this.channel.Length) value = this.channel.Length;
                    }
                    else if (value < 1 || value > this.channel.Length)
                    {
                        throw new Exception("Invalid value for NumberOfChannels");
                    }

                    // An event is raised only on a real change, so setting the current value again
                    // causes no redraw.
                    if (this.numberOfChannels != value)
                    {
                        this.numberOfChannels = value;
                        if (this.PropertyChangedEvent != null)
                        {
                            this.PropertyChangedEvent(ChangeNature.Generic);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Retrieves a clone of the array of implemented channel objects.
        /// </summary>
        /// <returns>
        /// An array of references to available <see cref="Channel">Channel</see> objects if successful;
        /// otherwise null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel[] GetChannels()
        {
            // A null or empty backing array gives null instead of an empty array.
            if (this.channel != null && this.channel.Length > 0)
            {

                Channel[] c = new Channel[this.numberOfChannels];
                for (int i = 0; i < this.numberOfChannels; i++) c[i] = this.channel[i];
                // The extra Clone makes a second shallow copy; the Channel objects are shared with
                // the group, and only the array itself is new.
                return (Channel[]) c.Clone();
            }
            return null;
        }
        
        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 0 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel0
        {
            get
            {
                // Each accessor tests Length against its own index, so Channel0 needs at least one
                // element and ChannelN needs at least N+1.
                if (this.channel == null || this.channel.Length <= 0)
                {
                    return null;
                }
                return this.channel[0];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 1 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel1
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 1)
                {
                    return null;
                }
                return this.channel[1];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 2 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel2
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 2)
                {
                    return null;
                }
                return this.channel[2];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 3 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel3
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 3)
                {
                    return null;
                }
                return this.channel[3];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 4 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel4
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 4)
                {
                    return null;
                }
                return this.channel[4];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 5 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel5
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 5)
                {
                    return null;
                }
                return this.channel[5];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 6 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel6
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 6)
                {
                    return null;
                }
                return this.channel[6];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 7 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel7
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 7)
                {
                    return null;
                }
                return this.channel[7];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 8 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel8
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 8)
                {
                    return null;
                }
                return this.channel[8];
            }
        }
        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 9 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel9
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 9)
                {
                    return null;
                }
                return this.channel[9];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 10 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel10
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 10)
                {
                    return null;
                }
                return this.channel[10];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 11 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel11
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 11)
                {
                    return null;
                }
                return this.channel[11];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 12 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel12
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 12)
                {
                    return null;
                }
                return this.channel[12];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 13 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel13
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 13)
                {
                    return null;
                }
                return this.channel[13];
            }
        }
        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 14 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel14
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 14)
                {
                    return null;
                }
                return this.channel[14];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 15 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel15
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 15)
                {
                    return null;
                }
                return this.channel[15];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 16 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel16
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 16)
                {
                    return null;
                }
                return this.channel[16];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 17 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel17
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 17)
                {
                    return null;
                }
                return this.channel[17];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 18 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel18
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 18)
                {
                    return null;
                }
                return this.channel[18];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 19 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel19
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 19)
                {
                    return null;
                }
                return this.channel[19];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 20 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel20
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 20)
                {
                    return null;
                }
                return this.channel[20];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 21 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel21
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 21)
                {
                    return null;
                }
                return this.channel[21];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 22 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel22
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 22)
                {
                    return null;
                }
                return this.channel[22];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 23 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel23
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 23)
                {
                    return null;
                }
                return this.channel[23];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 24 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel24
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 24)
                {
                    return null;
                }
                return this.channel[24];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 25 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel25
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 25)
                {
                    return null;
                }
                return this.channel[25];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 26 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel26
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 26)
                {
                    return null;
                }
                return this.channel[26];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 27 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel27
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 27)
                {
                    return null;
                }
                return this.channel[27];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 28 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel28
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 28)
                {
                    return null;
                }
                return this.channel[28];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 29 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel29
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 29)
                {
                    return null;
                }
                return this.channel[29];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 30 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel30
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 30)
                {
                    return null;
                }
                return this.channel[30];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 31 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel31
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 31)
                {
                    return null;
                }
                return this.channel[31];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 32 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel32
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 32)
                {
                    return null;
                }
                return this.channel[32];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 33 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel33
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 33)
                {
                    return null;
                }
                return this.channel[33];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 34 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel34
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 34)
                {
                    return null;
                }
                return this.channel[34];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 35 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel35
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 35)
                {
                    return null;
                }
                return this.channel[35];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 36 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel36
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 36)
                {
                    return null;
                }
                return this.channel[36];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 37 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel37
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 37)
                {
                    return null;
                }
                return this.channel[37];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 38 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel38
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 38)
                {
                    return null;
                }
                return this.channel[38];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 39 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel39
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 39)
                {
                    return null;
                }
                return this.channel[39];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 40 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel40
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 40)
                {
                    return null;
                }
                return this.channel[40];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 41 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel41
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 41)
                {
                    return null;
                }
                return this.channel[41];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 42 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel42
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 42)
                {
                    return null;
                }
                return this.channel[42];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 43 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel43
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 43)
                {
                    return null;
                }
                return this.channel[43];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 44 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel44
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 44)
                {
                    return null;
                }
                return this.channel[44];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 45 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel45
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 45)
                {
                    return null;
                }
                return this.channel[45];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 46 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel46
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 46)
                {
                    return null;
                }
                return this.channel[46];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Channel">Channel</see> object at index 47 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Channel Channel47
        {
            get
            {
                if (this.channel == null || this.channel.Length <= 47)
                {
                    return null;
                }
                return this.channel[47];
            }
        }
    }
}
