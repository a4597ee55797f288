/*
 * Defines the items an instrument control exposes in its property grid: lanes, a group of lanes,
 * and the export engine. The setters shown report bad values through ErrorOccurred and report
 * changes through PropertyChanged. Events flow upward. A Range inside a Lane raises them, the Lane
 * prefixes error arguments with "Lane" and its index, and a LaneGroup that created its lanes adds
 * "LaneGroup.", so an argument "X" from lane 3's range arrives as "LaneGroup.Lane3.X". Only the
 * internal constructors wire these subscriptions; the public constructors build objects with no
 * owner and no relays. ExportEngine keeps a lowercase list of file formats rebuilt by Update, and
 * FileFormat and FileFormatIndex select from that list.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Collections.Generic;

namespace RentaZa.TracerDAQ.Instruments
{
	#region Lane

	/// <summary>
	/// The lane class represents 
	/// a physical data lane.
	/// </summary>
	[TypeConverter(typeof(ItemTypeConverter))]
	[RefreshProperties(RefreshProperties.Repaint)]
	[Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Lane : IItem
	{
		#region Variables

		internal float labelPosition = 0f;
		internal float medianPosition = 0f;

		internal Range range; // the range object
		/// <summary>
		/// Zero-based position within the owning group; it is part of every error argument this
		/// lane raises, e.g. "Lane2.Label". The public constructor leaves it at 0.
		/// </summary>
		internal int laneIndex;

		/// <summary>
		/// The defaults of 1 and -1 give the lane a vertical span of 2, which the division by 2 in
		/// PositionString matches; the Clone fields start equal to them, and PositionString reads
		/// lowerPositionClone.
		/// </summary>
		internal float upperPosition = 1f;
		internal float upperPositionClone = 1f;
		internal float lowerPosition = -1f;
		internal float lowerPositionClone = -1f;
		internal float deltaPosition = 1f;
		
		/// <summary>
		/// The Label setter keeps this at five characters or fewer, but the public constructor
		/// stores its argument without truncation.
		/// </summary>
		internal string label = string.Empty;
		internal string labelClone = string.Empty;
		internal bool labelVisible = true;

		/// <summary>
		/// Direct3D vertex buffers and the label mesh used to draw the lane's border, hotspot, grid
		/// and cover; this class only holds them and does not create or release them.
		/// </summary>
		internal VertexBuffer border;

		internal VertexBuffer autoHotspot;
		internal System.Drawing.Rectangle autoHotspotRect;
		internal System.Drawing.Rectangle upperScaleHotspotRect;
		internal System.Drawing.Rectangle lowerScaleHotspotRect;

		internal System.Drawing.Rectangle laneRect;
		internal VertexBuffer xLineListGrid;
		internal VertexBuffer yLineListGrid;
		internal VertexBuffer contrastCover;

		internal Mesh labelMesh;

		/// <summary>
		/// Null when the lane is built by the public constructor, in which case Owner returns null.
		/// </summary>
		internal IOwner owner;

		/// <summary>
		/// Static, so one value is shared by every Lane rather than kept per lane.
		/// </summary>
		internal static int CurrentLane = 0;

		#endregion

		#region EventHandling

		internal event PropertyChangedDelegate PropertyChanged;
		internal event InternalErrorDelegate ErrorOccurred;

		private void OnPropertyChanged(ChangeNature changeNature)
		{
			// Relays change notifications from the owned Range to this lane's listeners, keeping
			// the same ChangeNature.
			if (this.PropertyChanged != null)
				this.PropertyChanged(changeNature);
		}

		private void OnErrorOccurred(string errorArgument, string errorMessage)
		{
			if(this.ErrorOccurred != null)
			{
				// A null argument passes through unchanged; otherwise the lane prefix is added, so
				// "X" from lane 2 becomes "Lane2.X".
				if (errorArgument != null)
					errorArgument = "Lane" + this.laneIndex.ToString(CultureInfo.InvariantCulture) + "." + errorArgument;
				
				this.ErrorOccurred(errorArgument, errorMessage);
			}
		}
		#endregion

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="Lane"/> 
		/// class.
		/// </summary>
		/// <param name="label">
		/// Specifies the lane label.
		/// </param>
		/// <param name="range">
		/// Specifies the lane measurement range.
		/// </param>
		public Lane(string label, Range range)
		{
			// Both arguments are stored as given. laneIndex stays 0, owner stays null and no
			// handlers are attached to the range, so its events do not reach this lane.
			this.label = label;
			this.range = range;
		}

		internal Lane(IOwner owner, int laneIndex)
		{
			// Each lane owns a fresh Range and subscribes to it here; the Range setter later
			// copies values into this same object instead of replacing it, which keeps these
			// subscriptions alive.
			this.owner = owner;
			this.range = new Range(owner);
			this.range.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
			this.range.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
			this.laneIndex = laneIndex;
			this.label = string.Empty;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns the item string representation.
		/// This will be the lane label.
		/// </summary>
		/// <returns>The lane label.</returns>
		public override string ToString()
		{
			return label;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Refer to 
		/// <see cref="IItem.Owner"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			// A null owner gives null; an owner that is not a Control makes the cast throw
			// InvalidCastException.
			get { return (System.Windows.Forms.Control)this.owner; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeTag
		{
			get { return "Lane"; }
		}

		/// <summary>
		/// Gets the lower position. Intended for designer use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public float LowerPosition
		{
			get { return this.lowerPosition; }
		}

		/// <summary>
		/// Gets the upper position. Intended for designer use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public float UpperPosition
		{
			get { return this.upperPosition; }
		}

		/// <summary>
		/// Gets or sets the lane range.
		/// </summary>
		[Description("Specifies the lane range.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Range Range
		{
			get { return this.range; }
			set
			{
				// The incoming Range's values are copied into the existing object, so the handlers
				// attached in the internal constructor keep working and the caller's object stays
				// separate from this lane.
				if (value != null)
				{
					this.range.upperLimit = value.upperLimit;

					this.range.lowerLimit = value.lowerLimit;

					// An undefined style is reported, but the limits copied just above stay
					// applied and PropertyChanged is still raised below.
					if (Enum.IsDefined(typeof(RangeStyle), value.rangeStyle))
					{
						this.range.rangeStyle = value.rangeStyle;
					}
					else
					{
						// Raised directly rather than through OnErrorOccurred, so the lane prefix
						// is built here by hand; an owning group still adds its own "LaneGroup."
						// prefix.
						if (this.ErrorOccurred != null)
							this.ErrorOccurred(("Lane" + this.laneIndex.ToString(CultureInfo.InvariantCulture) + ".Range.RangeStyle"), "RangeStyle was set to an invalid value.");
					}

					if (this.PropertyChanged != null)
						this.PropertyChanged(ChangeNature.Generic);
				}
				else
				{
					// A null range leaves everything unchanged and raises no PropertyChanged.
					if (this.ErrorOccurred != null)
						this.ErrorOccurred(("Lane" + this.laneIndex.ToString(CultureInfo.InvariantCulture) + ".Range"), "Range was set to an invalid value.");
				}
			}
		}

		/// <summary>
		/// Gets or sets the lane label. The maximum number of characters allowed is 5.
		/// </summary>
		[Description("Specifies the lane label (up to 5 characters).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Label
		{
			get { return this.label; }
			set
			{
				if (value != null)
				{
					// The comparison uses the untruncated value, so setting "Voltage" while the
					// label is already "Volta" stores "Volta" again and still raises
					// PropertyChanged.
					if (this.label != value)
					{
						// Longer values are cut to their first five characters, e.g. "Channel"
						// becomes "Chann".
						if (value.Length > 5)
							this.label = value.Substring(0, 5);
						else
							this.label = value;

						if (this.PropertyChanged != null)
							this.PropertyChanged(ChangeNature.Generic);
					}
				}
				else
				{
					if (this.ErrorOccurred != null)
						this.ErrorOccurred(("Lane" + this.laneIndex.ToString(CultureInfo.InvariantCulture) + ".Label"), "Label was set to an invalid value.");
				}
			}
		}

		internal string PositionString(float itemPosition)
		{
			// Maps a vertical position to a measured value: the distance above lowerPositionClone
			// is scaled by half the span between minimorum and maximorum and offset by minimorum.
			// With lowerPositionClone -1, minimorum -10 and maximorum 10, position 0 gives 1 × 20
			// / 2 − 10 = 0 and position 1 gives 10.
			float position = (itemPosition - this.lowerPositionClone) *
				(this.range.maximorum - this.range.minimorum) / 2.0f +
				this.range.minimorum;

			return Utility.MeasureString(position, string.Empty);
		}
		#endregion
	}
	#endregion

	#region LaneGroup

	/// <summary>
	/// The LaneGroup class represents
	/// the group of lanes that compose
	/// an input/output series(es)
	/// </summary>
	[TypeConverter(typeof(ItemTypeConverter))]
	[RefreshProperties(RefreshProperties.Repaint)]
	[Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LaneGroup : IItem
	{
		#region Variables

		/// <summary>
		/// Every lane the group holds, active or not; only the first numberOfLanes entries count as
		/// active.
		/// </summary>
		internal Lane[] lane;

		internal IOwner owner;
		internal int numberOfLanes, numberOfLanesCfg;
		internal int maxLanesCfg;
		internal int numberOfLanesClone;
		#endregion

		#region EventHandling

		internal event PropertyChangedDelegate PropertyChanged;
		internal event InternalErrorDelegate ErrorOccurred;

		private void OnPropertyChanged(ChangeNature changeNature)
		{
			// Relays lane changes to the group's listeners unchanged.
			if (this.PropertyChanged != null)
				this.PropertyChanged(changeNature);
		}

		private void OnErrorOccurred(string errorArgument, string errorMessage)
		{
			if(this.ErrorOccurred != null)
			{
				// Adds the group prefix on top of the lane prefix, so a lane's label error arrives
				// as "LaneGroup.Lane4.Label".
				if (errorArgument != null)
					errorArgument = "LaneGroup." + errorArgument;
				
				this.ErrorOccurred(errorArgument, errorMessage);
			}
		}
		#endregion

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="LaneGroup"/> 
		/// class.
		/// </summary>
		/// <param name="numberOfLanes">
		/// Specifies the number of active lanes per input/output series.
		/// </param>
		/// <param name="lane">
		/// The lanes that compose the series, starting with the lane at the index of 0 and incrementing
		/// as a function of 1.
		/// </param>
		public LaneGroup(int numberOfLanes, Lane[] lane)
		{
			// Clamps the requested count to 1..lane.Length, e.g. 10 with four lanes gives 4 and 0
			// gives 1; a null or empty array forces the count to 0.
			if (lane != null && lane.Length > 0)
			{
				if (numberOfLanes < 1)
					numberOfLanes = 1;

				if (numberOfLanes > lane.Length)
					numberOfLanes = lane.Length;
			}
			else
			{
				numberOfLanes = 0;
			}

			this.numberOfLanes = numberOfLanes;
			this.numberOfLanesClone = numberOfLanes;
			// The array is stored by reference. No handlers are attached to its lanes and owner
			// stays null, so lane events do not pass through this group.
			this.lane = lane;
		}

		internal LaneGroup(int numberOfLanes, IOwner owner)
		{
			this.owner = owner;
			// The count is stored without clamping against owner.MaxLanes.
			this.numberOfLanes = numberOfLanes;
			this.numberOfLanesClone = numberOfLanes;

			// Allocates owner.MaxLanes lanes up front, so NumberOfLanes can later be raised to
			// that limit without creating lanes. Each lane gets its index for error prefixes and
			// is wired to this group's relays.
			this.lane = new Lane[owner.MaxLanes];

			for (int i = 0; i < owner.MaxLanes; i++)
			{
				this.lane[i] = new Lane(owner, i);
				this.lane[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
				this.lane[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns the item string representation.
		/// This will be the text "(Group)".
		/// </summary>
		/// <returns>
		/// The text "(Group)".
		/// </returns>
		public override string ToString()
		{
			return "(Group)";
		}

		#endregion

		#region Properties

		/// <summary>
		/// Refer to 
		/// <see cref="IItem.Owner"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			get { return (System.Windows.Forms.Control)this.owner; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeTag
		{
			get { return "LaneGroup"; }
		}
		#endregion

		/// <summary>
		/// Gets a lane.
		/// </summary>
		/// <param name="index">
		/// The lane index. The index of the first lane is 0. The index of the last valid lane is
		/// the total number lanes - 1.
		/// </param>
		/// <returns>The requested lane object. If the index is out of range, <see langword="null"/> is returned.</returns>
		public Lane GetLane(int index)
		{
			// A group built with the public constructor has no owner, but its supplied lanes are
			// still returned.
			if (this.lane == null || index < 0 || index >= this.lane.Length)
				return null;

			// Indexes the whole array, so inactive lanes beyond NumberOfLanes are returned as
			// well.
			return this.lane[index];
		}

		/// <summary>
		/// Gets or sets the number of active lanes in the lane group. This value can not exceed the 
		/// 	total number of lanes supported by the device.
		/// </summary>
		[DefaultValue(2)]
		[Description("Specifies the number of active lanes. This value can not exceed the total number of lanes supported by the device.")]
		[RefreshProperties(RefreshProperties.All)]
		public int NumberOfLanes
		{
			get { return this.numberOfLanes; }
			set
			{
				// A group with no lanes ignores the assignment without reporting an error.
				if (this.lane != null && this.lane.Length > 0)
				{
					// && binds tighter than ||, so a value in 1..lane.Length is always accepted.
					// An out-of-range value is accepted only when an owner exists and is in design
					// mode, and it is then clamped below.
					if (value >= 1 && value <= this.lane.Length || this.owner != null && owner.DesignMode)
					{
						// Example with eight lanes in design mode: 12 becomes 8 and 0 becomes 1.
						// Outside design mode both values are reported and the count is left as it
						// was.
						if (value < 1)
							value = 1;

						if (value > lane.Length)
							value = lane.Length;

						// Assigning the current count raises no event.
						if (this.numberOfLanes != value)
						{
							this.numberOfLanes = value;
							if (this.PropertyChanged != null)
								this.PropertyChanged(ChangeNature.Generic);
						}
					}
					else
					{
						// The message quotes owner.MaxLanes, which is the size of the lane array
						// built by the internal constructor.
						if(this.ErrorOccurred != null)
							this.ErrorOccurred("LaneGroup.NumberOfLanes", "In conjunction with this device, the NumberOfLanes can not exceed the value of " + this.owner.MaxLanes.ToString(CultureInfo.InvariantCulture));
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Lane[] GetLanes()
		{
			if (this.lane != null && this.lane.Length > 0)
			{
                // Copies only the active lanes, e.g. lanes 0 to 2 when numberOfLanes is 3. The
                // array is new but the Lane objects are shared, so changes made through them
                // affect this group.
                Lane[] lanes = new Lane[this.numberOfLanes];

                for (int laneIndex = 0; laneIndex < this.numberOfLanes; laneIndex++)
                {
                    lanes[laneIndex] = this.lane[laneIndex];
                }

				// Clone makes a second shallow copy of the array that was just built.
				return (Lane[])lanes.Clone();
			}
            else
            {
                // A group without lanes returns null rather than an empty array.
                return null;
            }
		}

        #region Hide members

        /// <summary>
        /// Lane0 through Lane31 each return the lane at a fixed index, or null when the array is
        /// null or too short. With fewer than 32 lanes the higher accessors return null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane0
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 0)
                    return null;

                return this.lane[0];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane1
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 1)
                    return null;

                return this.lane[1];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane2
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 2)
                    return null;

                return this.lane[2];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane3
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 3)
                    return null;

                return this.lane[3];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane4
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 4)
                    return null;

                return this.lane[4];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane5
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 5)
                    return null;

                return this.lane[5];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane6
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 6)
                    return null;

                return this.lane[6];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane7
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 7)
                    return null;

                return this.lane[7];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane8
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 8)
                    return null;

                return this.lane[8];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane9
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 9)
                    return null;

                return this.lane[9];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane10
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 10)
                    return null;

                return this.lane[10];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane11
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 11)
                    return null;

                return this.lane[11];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane12
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 12)
                    return null;

                return this.lane[12];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane13
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 13)
                    return null;

                return this.lane[13];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane14
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 14)
                    return null;

                return this.lane[14];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane15
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 15)
                    return null;

                return this.lane[15];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane16
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 16)
                    return null;

                return this.lane[16];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane17
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 17)
                    return null;

                return this.lane[17];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane18
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 18)
                    return null;

                return this.lane[18];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane19
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 19)
                    return null;

                return this.lane[19];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane20
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 20)
                    return null;

                return this.lane[20];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane21
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 21)
                    return null;

                return this.lane[21];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane22
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 22)
                    return null;

                return this.lane[22];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane23
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 23)
                    return null;

                return this.lane[23];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane24
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 24)
                    return null;

                return this.lane[24];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane25
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 25)
                    return null;

                return this.lane[25];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane26
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 26)
                    return null;

                return this.lane[26];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane27
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 27)
                    return null;

                return this.lane[27];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane28
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 28)
                    return null;

                return this.lane[28];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane29
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 29)
                    return null;

                return this.lane[29];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane30
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 30)
                    return null;

                return this.lane[30];
            }
        }

        /// <summary>
        /// Last fixed accessor; lanes at index 32 and above are reachable only through GetLane.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Lane Lane31
        {
            get
            {
                if (this.lane == null || this.lane.Length <= 31)
                    return null;

                return this.lane[31];
            }
        }
        #endregion
	}
	#endregion

	#region ExportEngine

	/// <summary>
	/// The exportEngine class provides
	/// file format details, such as the supported
	/// file formats and the data delimiter.
	/// </summary>
	[RefreshProperties(RefreshProperties.Repaint)]
	[Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ItemTypeConverter))]
	public class ExportEngine : IItem
	{
		#region Variables

		/// <summary>
		/// The built-in module; its formats always come first in fileFormatList, and nothing in
		/// this class replaces it.
		/// </summary>
		internal IExportModule internalModule = new InternalExportModule();//Export modules supported by the tracer itself
		internal IExportModule customModule;//Custom module supplied by users.
		/// <summary>
		/// Copy of customModule taken by Update in the Professional edition. Only this copy's
		/// formats enter the list, so a new CustomModule affects the list only after Update runs
		/// again.
		/// </summary>
		internal IExportModule customModuleClone;

        /// <summary>
        /// Holds lowercase names with no duplicates; FileFormat, FileFormatIndex and GetFileFormats
        /// all read it.
        /// </summary>
        internal List<String> fileFormatList = new List<String>();//Current supported file formats in the order of Internal Module followed by CustomModule.
        internal String fileFormat = "";//The file format name of current export module

		internal Delimiter delimiter;
        internal String fileFormatClone;
		internal IOwner owner;
        /// <summary>
        /// Kept in step with fileFormat by FileFormat and FileFormatIndex; the public constructors
        /// leave it at 0 whatever format they are given.
        /// </summary>
        internal int fileFormatIndex;
		#endregion

		#region EventHandling

		internal event PropertyChangedDelegate PropertyChanged;
		internal event InternalErrorDelegate ErrorOccurred;

		#endregion

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ExportEngine"/> 
		/// class.
		/// </summary>
		/// <param name="delimiter">
		/// Specifies the export file delimiter.
		/// </param>
		/// <param name="fileFormat">
		/// Specifies the export file format(ie. csv, txt, ...).
		/// </param>
		public ExportEngine(Delimiter delimiter, string fileFormat)
		{
			// The format is stored as given, neither lowercased nor checked against the list;
			// Update replaces it only if index 0 lies outside the list.
			this.delimiter = delimiter;
			this.fileFormat = fileFormat;
            this.Update();
		}

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ExportEngine"/> 
		/// class.
		/// </summary>
		/// <param name="delimiter">
		/// Specifies the export file delimiter.
		/// </param>
		/// <param name="fileFormat">
		/// Specifies the export file format(ie. csv, txt, ...).
		/// </param>
		/// <param name="customModule">
		/// Specifies the custom module used for the file export operation.
		/// </param>
		public ExportEngine(Delimiter delimiter, string fileFormat, IExportModule customModule)
		{
			this.delimiter = delimiter;
			this.fileFormat = fileFormat;
			// The module is stored without the empty-format check that the CustomModule setter
			// applies, and Update then reads its formats.
			this.customModule = customModule;
            this.Update();
		}

		internal ExportEngine(IOwner owner)
		{
			this.owner = owner;
            // Update must run first so that the list exists; setting FileFormatIndex to 0 then
            // selects the built-in module's first format and writes it into fileFormat.
            this.Update();
			this.FileFormatIndex = 0;
		}
        #endregion

        #region private method

        //Rebuilds the file format list, i.e. "csv", "txt", etc.:
        //the internal module formats first, followed by the custom module formats.
        internal void Update()
        {
            // Clearing and refilling keeps the order internal then custom, with duplicates dropped
            // after lowercasing. For example, internal {"CSV","txt"} and custom {"TXT","Xyz"} give
            // ["csv","txt","xyz"].
            fileFormatList.Clear();

              for (int i = 0; i < this.internalModule.GetFileFormats().Length; i++)
              {
                  if (!this.fileFormatList.Contains(this.internalModule.GetFileFormats()[i].ToLower(CultureInfo.InvariantCulture)))
                      this.fileFormatList.Add(this.internalModule.GetFileFormats()[i].ToLower(CultureInfo.InvariantCulture));
              }

            // Outside the Professional edition the custom module is skipped and customModuleClone
            // is not refreshed.
            if (Instrument.m_edition == Edition.Professional)
            {
                customModuleClone = customModule;

                if (customModuleClone != null)
                {
                    for (int i = 0; i < this.customModuleClone.GetFileFormats().Length; i++)
                    {
                        if (!this.fileFormatList.Contains(this.customModuleClone.GetFileFormats()[i].ToLower(CultureInfo.InvariantCulture)))
                            this.fileFormatList.Add(this.customModuleClone.GetFileFormats()[i].ToLower(CultureInfo.InvariantCulture));
                    }
                }
            }
            // If the list has shrunk below the current index, falling back to 0 also rewrites
            // fileFormat through the property setter.
            if (this.FileFormatIndex >= this.fileFormatList.Count)
                this.FileFormatIndex = 0;

        }
        #endregion
       
        #region Properties
        /// <summary>
		/// Refer to 
		/// <see cref="IItem.Owner"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			get { return (System.Windows.Forms.Control)this.owner; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string TypeTag
		{
			get { return "ExportEngine"; }
		}
		/// <summary>
		/// Returns the item string representation.
		/// This will be the current export file format.
		/// </summary>
		/// <returns>
		/// The export format string.
		/// </returns>
		public override string ToString()
		{
			// Lowercase when set through FileFormat or FileFormatIndex, but as passed when it
			// comes from a public constructor.
			return fileFormat;
		}

		/// <summary>
		/// Gets or sets the custom export module.
		/// If the module supplies no file formats, the property is set to null.
		/// </summary>
		[Description("Specifies the custom export module. The file formats embedded with the module will be appended to the default supported export file formats.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public IExportModule CustomModule
		{
			get { return this.customModule; }
			set
			{
				// A module with no formats, whether a null array or an empty one, is stored as
				// null, so a later Update adds nothing for it.
				if (value != null && (value.GetFileFormats() == null || value.GetFileFormats().Length == 0))
				{
					value = null;
				}

				// This setter does not call Update; fileFormatList keeps its previous contents
				// until Update runs.
				if (this.customModule != value)
				{
					this.customModule = value;

					if (this.PropertyChanged != null)
						this.PropertyChanged(ChangeNature.Generic);
				}
			}
		}

        /// <summary>
        /// Gets or sets the data delimiter.
        /// </summary>
        [DefaultValue(Delimiter.Comma)]
		[Description("Specifies the data delimiter.")]
		public Delimiter Delimiter
		{
			get { return this.delimiter; }
			set
			{
				// Enum.IsDefined rejects any numeric value without a named Delimiter member; such
				// values are reported and the current delimiter is kept.
				if (Enum.IsDefined(typeof(Delimiter), value))
				{
					if (this.delimiter != value)
					{
						this.delimiter = value;
						if (this.PropertyChanged != null)
							this.PropertyChanged(ChangeNature.Generic);
					}
				}
				else
				{
					if (this.ErrorOccurred != null)
						this.ErrorOccurred("ExportEngine.Delimiter", "Delimiter was set to an invalid value.");
				}
			}
		}
        /// <summary>
        /// Gets or sets the current file format index,
        /// </summary>
        internal int FileFormatIndex
        {
            get { return this.fileFormatIndex; }
            set
            {
                // Out-of-range indexes, negative ones included, fall back to 0.
                if (value < 0 || value >= this.fileFormatList.Count)
                    value = 0;

                this.fileFormatIndex = value;
                // Writes fileFormat directly and, unlike the FileFormat setter, raises no
                // PropertyChanged.
                this.fileFormat = this.fileFormatList[this.fileFormatIndex];
            }
        }
        
		/// <summary>
		/// Gets or sets the export file format.
		/// </summary>
        [DefaultValue("csv")]
        [Description("Specifies the current file format.")]
		[Editor(typeof(FileFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public string FileFormat
		{
			get { return this.fileFormat; }
			set
			{
				if (value != null)
				{
					// Matching is case-insensitive because the value is lowercased before the
					// lookup and the list holds lowercase names.
					string format = value.ToLower(CultureInfo.InvariantCulture);

					if (this.fileFormatList.Contains(format))
					{
						// For example, "CSV" while "csv" is current changes nothing and raises
						// nothing. "TXT" while "csv" is current stores "txt", moves
						// fileFormatIndex to its position and raises PropertyChanged.
						if(string.Compare(this.fileFormat, format, true, CultureInfo.InvariantCulture) != 0)
						{
							this.fileFormat = format;

                            fileFormatIndex = fileFormatList.IndexOf(fileFormat);

                            if (this.PropertyChanged != null)
								this.PropertyChanged(ChangeNature.Generic);
						}
					}
					else
					{
						// An unsupported name is reported at run time or when there is no owner,
						// and ignored silently in design mode; either way the current format is
						// kept.
						if (this.owner == null || !this.owner.DesignMode)
						{
							if (this.ErrorOccurred != null)
								this.ErrorOccurred("ExportEngine.FileFormat", "FileFormat was set to an unsupported value.");
							
							return;
						}
					}
				}
				else
				{
					// Null follows the same rule: it is reported outside design mode and ignored
					// inside it.
					if (this.owner == null || !this.owner.DesignMode)
						if(this.ErrorOccurred != null)
							this.ErrorOccurred("ExportEngine.FileFormat", "FileFormat was set to an unsupported value.");
				}
			}
		}
        /// <summary>
        /// Gets the export module supported file formats
        /// </summary>
        public string[] GetFileFormats()
		{
            // Returns a new array, so callers cannot change the engine's list through it.
            return this.fileFormatList.ToArray();
		}
        #endregion
	}
	#endregion
}
