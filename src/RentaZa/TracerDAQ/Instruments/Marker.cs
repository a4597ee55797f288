/*
 * Holds the state of one display marker (name, enabled flag, position, color and orientation) and
 * reports edits through two events. Each setter acts only when the value differs from the stored
 * one, then raises PropertyChanged. Invalid input is not thrown: state stays as it was and
 * ErrorOccurred is raised with an argument such as "Marker2.Position". MarkerGroup's owner-based
 * constructor creates markers through the internal constructor and subscribes to both events,
 * forwarding changes and prefixing error arguments with "MarkerGroup.". Markers built with the
 * public constructors have no owner and index 0, so the owner-dependent rules for Color and
 * Orientation do not apply to them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// An element of a <see cref="MarkerGroup">MarkerGroup</see>.
    /// </summary>
    [TypeConverter(typeof(ItemTypeConverter))]
    [Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public class Marker : IItem
    {
        /// <summary>
        /// Placeholder name for markers made by the public constructors; the internal constructor
        /// replaces it with the indexed name.
        /// </summary>
        internal string name = "MARKERn";
        internal bool enabled = true;

        internal string positionString = "";
        /// <summary>
        /// Kept within -1 to 1 by the Position setter; starts at 0.
        /// </summary>
        internal float position;
        internal Microsoft.DirectX.Direct3D.VertexBuffer positionYTrace;
        internal Microsoft.DirectX.Direct3D.VertexBuffer positionXTrace;
        internal System.Drawing.Color color = System.Drawing.Color.Black;
        internal Rectangle Rectangle;
        internal Orientation orientation;
        /// <summary>
        /// Used in error arguments, so markers from the public constructors report as "Marker0".
        /// </summary>
        internal int markerIndex;
        internal IOwner owner;
        internal static int CurrentMarker = 0;

        private PropertyChangedDelegate PropertyChangedEvent;
        private InternalErrorDelegate ErrorOccurredEvent;
        /// <summary>
        /// Add and remove lock on the instance so concurrent subscribers do not lose each other's
        /// delegates.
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
        /// Constructs a marker having specified properties.
        /// </summary>
        /// <param name="enabled">True to enable; otherwise false.</param>
        /// <param name="color">The display color of the marker. This parameter must not be set to empty.</param>
        /// <param name="orientation">The orientation of the marker</param>
        public Marker(bool enabled, Color color, Orientation orientation)
        {
            this.enabled = enabled;
            this.color = color;
            this.orientation = orientation;
        }
        /// <summary>
        /// Constructs a horizontal marker. 
        /// </summary>
        /// <param name="enabled">True to enable; otherwise false.</param>
        /// <param name="color">The display color of the marker. This parameter must not be set to empty.</param>
        public Marker(bool enabled, Color color)
        {
            // Orientation keeps its default value, Orientation.Horizontal, whatever the
            // DefaultValue attribute on the property says.
            this.enabled = enabled;
            this.color = color;
        }
        internal Marker(IOwner owner, int markerIndex)
        {
            this.owner = owner;
            this.markerIndex = markerIndex;
            // Invariant culture keeps the name the same on every locale, for example index 3 gives
            // "MARKER3".
            this.name = "MARKER" + markerIndex.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Retrieves a string representation of this object.
        /// </summary>
        /// <returns>The type name.</returns>
        public override string ToString()
        {
            // Returns the name, so a property grid shows "MARKER3" rather than a type name.
            return name;
        }
        
        /// <summary>
        /// Gets a reference to the user control with which this module is associated.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            get
            {
                // The cast assumes the owner is a Control; for an owner-less marker the result is
                // null.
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
                return "Marker";
            }
        }

        /// <summary>
        /// Gets or sets enabled state of the active state indicator.
        /// </summary>
        [DefaultValue(true), Description("Specifies the marker enabled state."), RefreshProperties(RefreshProperties.Repaint)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    if (this.PropertyChangedEvent != null)
                    {
                        // MarkerEnable is raised here instead of Generic, so listeners can tell an
                        // enable toggle from other edits.
                        this.PropertyChangedEvent(ChangeNature.MarkerEnable);
                    }
                }
            }
        }



        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        [Browsable(false)]
        public float Position
        {
            get
            {
                return position;
            }
            set
            {
                if (position != value)
                {
                    // Both ends are allowed: 1 is stored, while 1.5 or NaN leaves the position
                    // unchanged and reports an error.
                    if (value >= -1 && value <= 1)
                    {
                        position = value;
                        if (this.PropertyChangedEvent != null)
                        {
                            this.PropertyChangedEvent(ChangeNature.Generic);
                        }
                    }
                    else if (this.ErrorOccurredEvent != null)
                    {
                        this.ErrorOccurredEvent(string.Format(CultureInfo.InvariantCulture, "Marker{0}.Position", this.markerIndex), "Position was set to an invalid value. The valid values are within (+/-1) range.");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to display this Marker.
        /// </summary>
        [DefaultValue(typeof(Color), "Black"), Description("The color of the marker."), RefreshProperties(RefreshProperties.Repaint)]
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // Precedence reads as: not empty, or (owner exists and is in design mode). An
                // empty color is therefore accepted only at design time, where it is turned into
                // Black; otherwise it is reported as an error.
                if (!value.IsEmpty || this.owner != null && this.owner.DesignMode)
                {
                    if (value.IsEmpty)
                        value = Color.Black;

                    // Comparing after the Black substitution means setting empty while already
                    // Black raises no event.
                    if (this.color != value)
                    {
                        this.color = value;
                        if (this.PropertyChangedEvent != null)
                        {
                            this.PropertyChangedEvent(ChangeNature.Generic);
                        }
                    }
                }
                else if (this.ErrorOccurredEvent != null)
                {
                    this.ErrorOccurredEvent(string.Format(CultureInfo.InvariantCulture, "Marker{0}.Color", this.markerIndex), "Color was set to an invalid value.");
                }
            }

        }

        /// <summary>
        /// Gets or sets the orientation of this Marker.
        /// </summary>
        [DefaultValue(Orientation.Vertical), Description("The orientation of the marker."), RefreshProperties(RefreshProperties.Repaint)]
        public Orientation Orientation
        {
            get
            {
                // A strip chart with any lane count other than 1 always reports Vertical, although
                // the stored orientation is kept and comes back if the lane count returns to 1.
                if (owner != null && owner.TypeTag == "StripChart" && owner.NumberOfLanes != 1)
                {
                    return Orientation.Vertical;
                }
                return orientation;
            }
            set
            {
                if (this.orientation != value)
                {
                    // Rejects integers cast to Orientation that name no member, such as
                    // (Orientation)5.
                    if (Enum.IsDefined(typeof(Orientation), value))
                    {
                        // Stored even when the strip chart rule above hides it, so the event may
                        // fire with no visible change.
                        this.orientation = value;
                        if (this.PropertyChangedEvent != null)
                        {
                            this.PropertyChangedEvent(ChangeNature.Generic);
                        }
                    }
                    else if (this.ErrorOccurredEvent != null)
                    {
                        this.ErrorOccurredEvent(string.Format(CultureInfo.InvariantCulture, "Marker{0}.Orientation", this.markerIndex), "Orientation was set to an invalid value.");
                    }
                }
            }
        }
    }
}
