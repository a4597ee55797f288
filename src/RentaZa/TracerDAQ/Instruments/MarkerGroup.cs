using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Design;
namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents a group of "Markers" to appear in the selection of the markers in various instruments.
    /// </summary>
    [TypeConverter(typeof(ItemTypeConverter))]
    [Editor(typeof(ItemEditor), typeof(UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public class MarkerGroup : IItem
    {
        /// <summary>
        /// Backing array of markers; unlike ChannelGroup, every element is treated as active.
        /// </summary>
        internal Marker[] marker;
        internal IOwner owner;
        /// <summary>
        /// Remains 0 for groups built from a Marker array, because only the owner-bound constructor
        /// sets it.
        /// </summary>
        internal int numberOfMarkers;

        internal int numberOfMarkersClone;
        internal int maxMarkersCfg;
        internal int numberOfMarkersCfg;
        private PropertyChangedDelegate PropertyChangedEvent;
        private InternalErrorDelegate ErrorOccurredEvent;
        /// <summary>
        /// Same locked accessor pattern as ChannelGroup; forwarded marker events arrive through
        /// OnPropertyChanged.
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
        /// Constructs a marker group from an array of <see cref="Marker">Marker</see> object.
        /// </summary>
        /// <param name="marker">An array of one or more markers</param>
        public MarkerGroup(params Marker[] marker)
        {
            // No owner and no count are set, so GetMarker always returns null and NumberOfMarkers
            // reports 0 for a group built this way, while GetMarkers and the MarkerN properties
            // still return the markers.
            this.marker = marker;
        }


        /// <summary>
        /// The owner must not be null. One Marker per owner.MaxMarkers slot is created and each is
        /// wired to the group's relays.
        /// </summary>
        internal MarkerGroup(IOwner owner)
        {
            this.owner = owner;
            this.numberOfMarkers = owner.MaxMarkers;
            this.numberOfMarkersClone = owner.MaxMarkers;
            this.marker = new Marker[owner.MaxMarkers];
            for (int i = 0; i < owner.MaxMarkers; i++)
            {
                this.marker[i] = new Marker(owner, i);
                this.marker[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
                this.marker[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
            }
        }

        private void OnPropertyChanged(ChangeNature changeNature)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(changeNature);
            }
        }
        /// <summary>
        /// Prefixes the path, so "Marker1.Color" reaches the host as "MarkerGroup.Marker1.Color". A
        /// null argument passes through unprefixed.
        /// </summary>
        private void OnErrorOccurred(string errorArgument, string errorMessage)
        {
            if (ErrorOccurredEvent != null)
            {
                if (errorArgument != null)
                {
                    errorArgument = "MarkerGroup." + errorArgument;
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
                return "MarkerGroup";
            }
        }

        /// <summary>
        /// Retrieves a reference to a <see cref="Marker">Marker</see> in the group at a specified index.
        /// </summary>
        /// <param name="index">The index of the desired <see cref="Marker">Marker</see> object.</param>
        /// <returns>
        /// Returns a reference to the <see cref="Marker">Marker</see> object if
        /// the index is valid; otherwise null.
        /// </returns>
        public Marker GetMarker(int index)
        {
            // A missing owner yields null even for an in-range index, matching GetChannel.
            if (owner == null || this.marker == null || index < 0 || index >= this.marker.Length)
            {
                return null;
            }
            return this.marker[index];
        }

        /// <summary>
        /// Retrieves the number of implemented "Marker" objects.
        /// </summary>
        [Browsable(false)]
        public int NumberOfMarkers
        {
            get
            {
                return this.numberOfMarkers;
            }
        }

        /// <summary>
        /// Retrieves a clone of the array of implemented "Marker" objects.
        /// </summary>
        /// <returns>
        /// An array of references to available <see cref="Marker">Marker</see> objects if successful;
        /// otherwise null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Marker[] GetMarkers()
        {
            // Unlike GetChannels, the whole array is copied with no active-count cut. The copy is
            // shallow, so the Marker objects are shared.
            if (this.marker == null || this.marker.Length <= 0)
            {
                return null;
            }
            return (Marker[])this.marker.Clone();
        }

        /// <summary>
        /// Retrieves the <see cref="Marker">Marker</see> object at index 0 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Marker Marker0
        {
            get
            {
                // Marker0 and Marker1 return null when the array is too short to hold their index.
                if (this.marker == null || this.marker.Length <= 0)
                {
                    return null;
                }
                return this.marker[0];
            }
        }

        /// <summary>
        /// Retrieves the <see cref="Marker">Marker</see> object at index 1 in this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Marker Marker1
        {
            get
            {
                if (this.marker == null || this.marker.Length <= 1)
                {
                    return null;
                }
                return this.marker[1];
            }
        }
    }
}
