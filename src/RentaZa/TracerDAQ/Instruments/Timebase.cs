/*
 * Holds the timebase settings of an instrument: a TimebaseScale for an oscilloscope, and a
 * frequency plus an optional Sweep for a function generator. The property setters check or clamp
 * incoming values. They report accepted changes through PropertyChanged with a ChangeNature, and
 * rejected values through ErrorOccurred with a dotted argument name. ProcessScale turns the scale
 * into scaleFactor and scaleString; in auto mode it uses the data time span instead. The position,
 * time, sample and frequency formatting helpers all divide or multiply by scaleFactor, so their
 * results follow whatever ProcessScale last set. TimebaseScaleFromDeltaPos relies on the
 * seconds-per-division table built by CalulateTimebaseValues.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.DirectX.Direct3D;
using RentaZa.TracerDAQ.Instruments;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Provides a graphical control for displaying and manipulating a TracerDAQ Oscilloscope or FunctionGenerator Timebase that conforms to the specification of the
    /// domain for which it was designed.
	/// </summary>
	[TypeConverter(typeof(ItemTypeConverter))]
    [Editor(typeof(ItemEditor), typeof(UITypeEditor))]
	public class Timebase : IItem
	{
		/// <summary>
		/// Text returned by ToString.
		/// </summary>
		internal string name = "TIMEBASE";
		/// <summary>
		/// Starts at 5 ms per division, which matches the initial scaleFactor of 40.
		/// </summary>
		internal TimebaseScale scale = TimebaseScale.To5msPerDiv;

		internal event PropertyChangedDelegate PropertyChanged;
		internal event InternalErrorDelegate ErrorOccurred;

		/// <summary>
		/// Written only by the auto branch of ProcessScale, to record the scale it picked. The
		/// scale field itself stays at ToAutoScale.
		/// </summary>
		internal TimebaseScale timebaseAutoScale;
		
		/// <summary>
		/// Last fixed (non-auto) scale that was set. Switching to auto leaves it untouched, so it
		/// still holds the previous fixed choice.
		/// </summary>
		internal TimebaseScale scaleClone = TimebaseScale.To5msPerDiv;
		internal string scaleString = "";
		/// <summary>
		/// Equals 0.2 divided by the seconds per division: 5 ms per division gives 0.2 / 0.005 =
		/// 40. Dividing a position by it gives seconds.
		/// </summary>
		internal float scaleFactor = 40.0f;
		internal float scaleFactorStock = 40.0F;
		internal float scaleFactorClone = 40.0F;

		internal Microsoft.DirectX.Direct3D.VertexBuffer autoHotspot;
		internal Rectangle autoHotspotRect;
		internal Rectangle textHotspotRect;
		internal Rectangle upArrowHotspotRect;
		internal Rectangle downArrayHotspotRect;

		internal float frequency = 1.0f;
     /// <summary>
     /// Seconds per division, indexed by the TimebaseScale ordinal. TimebaseScaleFromDeltaPos needs
     /// it, and only the owner and TimebaseScale constructors build it.
     /// </summary>
     private float[] timebaseValues;
        /// <summary>
        /// The 1-2-5 step pattern, starting at one microsecond, that every decade of the table
        /// repeats.
        /// </summary>
        private double[] timebaseRootValues = new double[] { 1E-06, 2E-06, 5E-06 };
        internal Sweep sweep;
        /// <summary>
        /// Fills the table in three runs that each restart the 1-2-5 pattern: microseconds up to
        /// seconds, then hours, then days. The fixed bounds 29 and 34 tie those runs to positions
        /// in the enum, so reordering or inserting enum members would shift every value.
        /// </summary>
        private void CalulateTimebaseValues()
        {
            int rootCounter;
            double decadeValue;
            Array values = Enum.GetValues(typeof(TimebaseScale));
            this.timebaseValues = new float[values.Length];
            int valuesCount = this.timebaseValues.Length;
            // Entry 0 has no time per division and stays at zero.
            this.timebaseValues[0] = 0.0F;
            rootCounter = 0;
            decadeValue = 1.0;
            // Entry i gets root[(i-1) % 3] times 10 raised to (i-1)/3. Entry 1 is 1e-6 s and entry
            // 4 is 1e-5 s. Entry 28 is 1e-6 × 1e9 = 1000 s.
            for (int i = 1; i < 29; i++)
            {
                this.timebaseValues[i] = (float)(decadeValue * timebaseRootValues[rootCounter]);
                rootCounter++;
                if (rootCounter == 3)
                {
                    rootCounter = 0;
                    decadeValue *= 10;
                }
            }

            rootCounter = 0;
            decadeValue = 1.0;
            // Scaling by 3600 × 1e6 turns the microsecond roots into hours. Entries 29 to 33
            // become 3600, 7200, 18000, 36000 and 72000 s, that is 1, 2, 5, 10 and 20 hours.
            for (int i = 29; i < 34; i++)
            {
                this.timebaseValues[i] = (float)((3600 * 1000000.0) * decadeValue * timebaseRootValues[rootCounter]);
                rootCounter++;
                if (rootCounter == 3)
                {
                    rootCounter = 0;
                    decadeValue *= 10;
                }
            }

            rootCounter = 0;
            decadeValue = 1.0;
            // Scaling by 86400 × 1e6 gives days. Entry 34 is 86400 s (1 day), and entry 40 is
            // 8,640,000 s (100 days).
            for (int i = 34; i < valuesCount; i++)
            {
                this.timebaseValues[i] = (float)((86400 * 1000000.0) * decadeValue * timebaseRootValues[rootCounter]);
                rootCounter++;
                if (rootCounter == 3)
                {
                    rootCounter = 0;
                    decadeValue *= 10;
                }
            }
        }

        internal IOwner owner;
		/// <summary>
		/// When the owner's type tag is "FunctionGenerator", this constructor creates a Sweep and
		/// forwards its events through this object. It always builds the seconds-per-division
		/// table.
		/// </summary>
		internal Timebase(IOwner owner)
		{
			this.owner = owner;
            // Sweep errors reach subscribers with "Timebase." added in front of the argument name
            // by OnErrorOccurred.
            if (owner != null && owner.TypeTag == "FunctionGenerator")
            {
				sweep = new Sweep(owner);
				sweep.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
				sweep.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
			}
            CalulateTimebaseValues();
        }

        /// <summary>
		/// Initializes a new Timebase.
		/// </summary>
		/// <param name="scale">
		///     Specifies the Timebase <see cref="TimebaseScale" />.
		/// </param>
		/// <remarks>
		///     The constructor applies only to Oscilloscopes.
		/// </remarks>
		/// <seealso cref="TimebaseScale Enumeration" />
		public Timebase(TimebaseScale scale)
		{
			this.scale = scale;
			// An auto scale is kept in scale but not copied to scaleClone.
			if(scale != TimebaseScale.ToAutoScale)
			{
				scaleClone = scale;
			}
            CalulateTimebaseValues();
        }

        /// <summary>
		/// Initializes a new Timebase.
		/// </summary>
		/// <param name="frequency">
		///     Specifies the waveform <see cref="Frequency">Frequency</see>, in Hertz.
		///     The valid values are within 0.1 &#x2d; 10,000,000 range.
		/// </param>
		/// <param name="sweep">
		///     Specifies the Timebase <see cref="Sweep" />.
		/// </param>
		/// <remarks>
		///     The constructor applies only to FunctionGenerators.
		/// </remarks>
		/// <seealso cref="Frequency Property" />
		/// <seealso cref="Sweep Property" />
		public Timebase(float frequency, Sweep sweep)
		{
			// Stored as given: the 0.1 to 10,000,000 clamp lives only in the Frequency setter. The
			// given sweep's events are not subscribed here, and the table is not built.
			this.frequency = frequency;
			this.sweep = sweep;
        }

        /// <summary>
		/// Initializes a new Timebase.
		/// </summary>
		/// <param name="frequency">
		///     Specifies the waveform <see cref="Frequency">Frequency</see>, in Hertz.
		///     The valid values are within 0.1 &#x2d; 10,000,000 range.
		/// </param>
		/// <remarks>
		///     The constructor applies only to FunctionGenerators.
		/// </remarks>
		/// <seealso cref="Frequency Property" />
		public Timebase(float frequency)
		{
			// Stored without clamping, and the seconds-per-division table is not built by this
			// constructor.
			this.frequency = frequency;
        }

        private void OnPropertyChanged(ChangeNature changeNature)
		{
			if(PropertyChanged != null) 
			{
				PropertyChanged(changeNature);
			}
		}

		/// <summary>
		/// When there is no subscriber the error is dropped. A null argument name is passed on as
		/// null, without the prefix.
		/// </summary>
		private void OnErrorOccurred(string errorArgument, string errorMessage)
		{
			if(ErrorOccurred != null) 
			{
				if(errorArgument != null)
				{
					errorArgument = "Timebase." + errorArgument;
				}
				ErrorOccurred(errorArgument, errorMessage);
			}
		}

		/// <summary>
		/// Returns a string representation of the Timebase.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

        /// <summary>
		///     Returns the owner.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public Control Owner
        {
            get
            {
                // A null owner returns null. An owner that is not a Control makes the cast throw
                // InvalidCastException.
                return (Control)owner;
            }
        }
        /// <summary>
        /// Returns the Timebase scale values, available for this device.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public float[] TimebaseValues
        {
            get
            {
                // Hands out the internal array itself, not a copy, so changes made by a caller
                // alter the table this class uses.
                return this.timebaseValues;
            }
        }

        /// <summary>
        ///     Returns the type tag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string TypeTag
		{
			get 
			{
				return "Timebase";
			}
		}

		/// <summary>
		///     Specifies the timebase scale (time interval &#x2f; division).
		/// </summary>
		/// <remarks>
		///     By default, when <see cref="Auto" /> is set for Oscilloscopes
		///     the subsequent acquisitions are made using Auto-Scale option.
		///     To select a fixed time interval &#x2f; division, use one of the overloaded constructors.
		/// </remarks>
		/// <seealso cref="TimebaseScale Enumeration" />
		[Description("Specifies the timebase scale (time interval / division).")]
		[DefaultValue(TimebaseScale.To5msPerDiv)]
		public TimebaseScale Scale
		{
			get
			{
				return scale;
			}
			set
			{
				if(scale != value) 
				{
					// The upper limit depends on the owner. An oscilloscope owner stops at
					// To10sPerDiv; a null owner or any other type tag allows up to To100dPerDiv.
					// The range test relies on the enum's ordering.
					TimebaseScale timebaseMaxValue = TimebaseScale.To100dPerDiv;
					if(owner != null && owner.TypeTag == "Oscilloscope")
					{
						timebaseMaxValue = TimebaseScale.To10sPerDiv;
					}
					// ToAutoScale is the lower bound, so any value below it is rejected, as is any
					// value past the owner's maximum.
					if(value >= TimebaseScale.ToAutoScale && value <= timebaseMaxValue)
					{
						scale = value;
						
							// Remembers the fixed scale so it survives a later switch to auto.
							if(scale != TimebaseScale.ToAutoScale)
						{
							scaleClone = scale;
						}
						if(PropertyChanged != null) 
						{
							PropertyChanged(ChangeNature.Timing);
						}
					}
					else if(ErrorOccurred != null)
					{
                    // A rejected value leaves scale unchanged and raises no PropertyChanged.
                    ErrorOccurred("Timebase.Scale", "Scale was set to an invalid value for this device.");
                    }
                }
			}
		}

		/// <summary>
		///     Specifies the waveform frequency, in hertz.
		/// </summary>
		/// <remarks>
		///     The valid values are within 0.1 &#x2d; 10,000,000 range.
		/// </remarks>
		[DefaultValue(1.0f)]
		[Description("Specifies the waveform frequency, in hertz.")]
		public float Frequency
		{
			get
			{
				return frequency;
			}
			set
			{
				// out of range values are pre-filtered:
				//
				if(value < 0.1f)
				{
					// Out-of-range values are clamped rather than rejected: 0.05 becomes 0.1, and
					// 2e7 becomes 10,000,000. Only a change after clamping raises the Pattern
					// notification.
					value = 0.1f;
				}
				if(value > 10000000)
				{
					value = 10000000.0f;
				}
				// setting the same value is no-op
				//
				if(frequency != value) 
				{
					frequency = value;
					if(PropertyChanged != null) 
					{
						PropertyChanged(ChangeNature.Pattern);
					}
				}
			}
		}

		/// <summary>
		///     Specifies the sweep.
		/// </summary>
		/// <use-case-business-rule>
		///     Return an error if the values are out of valid range.
		/// </use-case-business-rule>
		/// <related-use-case>
		///     Defined in Use Case ErrReport.
		/// </related-use-case>
		/// <seealso cref="Sweep Class" />
		[Description("Specifies the sweep.")]
		[RefreshProperties(RefreshProperties.All)]
		public Sweep Sweep
		{
			get
			{
				return sweep;
			}
			set
			{
				// The values are copied field by field into the existing sweep object; only when
				// there is none yet is the given sweep taken as it is. Each field is checked on its
				// own. An invalid field keeps its old value and raises its own error, while the
				// valid fields are still applied.
				if(value != null) 
				{
					// The first sweep assigned is kept as the same object, not copied field by
					// field.
					if(sweep == null)
					{
						sweep = value;
						if(PropertyChanged != null)
						{
							PropertyChanged(ChangeNature.Pattern);
						}
					}
					else if(sweep != value)
					{
						// Enum.IsDefined rejects numeric values that have no named SweepMode
						// member.
						if(Enum.IsDefined(typeof(SweepMode), value.sweepMode))
						{
							sweep.sweepMode = value.sweepMode;
						}
						else if(ErrorOccurred != null)
						{
                        ErrorOccurred("Timebase.Sweep.SweepMode", "SweepMode was set to an invalid value.");
                        }
                        if (value.startFrequency >= 0.1f && value.startFrequency <= 10000000.0f)
						{
							sweep.startFrequency = value.startFrequency;
						}
						else if(ErrorOccurred != null) 
						{
                        ErrorOccurred("Timebase.Sweep.StartFrequency", "StartFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.");
                        }
                        if (value.endFrequency >= 0.1f && value.endFrequency <= 10000000.0f)
						{
							sweep.endFrequency = value.endFrequency;
						}
						else if(ErrorOccurred != null) 
						{
                        ErrorOccurred("Timebase.Sweep.EndFrequency", "EndFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.");
                        }
                        if (value.sweepTime >= 0.1f && value.sweepTime <= 100.0f)
						{
							sweep.sweepTime = value.sweepTime;
						}
						else if(ErrorOccurred != null) 
						{
                        ErrorOccurred("Timebase.Sweep.SweepTime", "SweepTime was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10(s) range.");
                        }
                        // Raised once after the field checks, even when some or all of the fields
                        // were rejected.
                        if (PropertyChanged != null)
						{
							PropertyChanged(ChangeNature.Pattern);
						}
					}
				}
				else if(ErrorOccurred != null)
				{
               // Assigning null never clears an existing sweep; it only raises the error.
               ErrorOccurred("Timebase.Sweep", "Sweep was set to an invalid value.");
               }
            }
		}
#region Private Methods

		/// <summary>
		/// Sets scaleFactor and scaleString. In auto mode it also sets timebaseAutoScale from
		/// dataTimeSpan; otherwise it reads the fixed scale. Call it before the formatting helpers
		/// whenever the scale or the data span changes, because they use scaleFactor as it stands.
		/// </summary>
		internal void ProcessScale(float dataTimeSpan)
		{
			// The range tests are independent ifs with non-overlapping bounds, so at most one
			// matches. A span of 0.07 s falls in [0.05, 0.1), which gives 5 ms per division and
			// scaleFactor 40. A negative span matches nothing and leaves the previous values in
			// place.
			if(scale == TimebaseScale.ToAutoScale)
			{
				// Open-ended top range: any span from 8.64e7 upward maps to 100 days per division.
				if(dataTimeSpan >= 8.64E+7f)
				{
                scaleFactor = 2.3148148E-08f;
                    scaleString = "100d";
					timebaseAutoScale = TimebaseScale.To100dPerDiv;
				}
				if(dataTimeSpan >= 4.32E+7f && dataTimeSpan < 8.64E+7f)
				{
                scaleFactor = 4.6296297E-08f;
                    scaleString = "50.0d";
					timebaseAutoScale = TimebaseScale.To50dPerDiv;
				}
				if(dataTimeSpan >= 1.728E+7f && dataTimeSpan < 4.32E+7f)
				{
                scaleFactor = 1.1574074E-07f;
                    scaleString = "20.0d";
					timebaseAutoScale = TimebaseScale.To20dPerDiv;
				}
				if(dataTimeSpan >= 8.64E+6f && dataTimeSpan < 1.728E+7f)
				{
                scaleFactor = 2.3148148E-07f;
                    scaleString = "10.0d";
					timebaseAutoScale = TimebaseScale.To10dPerDiv;
				}
				if(dataTimeSpan >= 4.32E+6f && dataTimeSpan < 8.64E+6f)
				{
                scaleFactor = 4.6296296E-07f;
                    scaleString = "5.00d";
					timebaseAutoScale = TimebaseScale.To5dPerDiv;
				}
				if(dataTimeSpan >= 1.728E+6f && dataTimeSpan < 4.32E+6f)
				{
                scaleFactor = 1.1574074E-06f;
                    scaleString = "2.00d";
					timebaseAutoScale = TimebaseScale.To2dPerDiv;
				}
				if(dataTimeSpan >= 8.64E+5f && dataTimeSpan < 1.728E+6f)
				{
                scaleFactor = 2.3148148E-06f;
                    scaleString = "1.00d";
					timebaseAutoScale = TimebaseScale.To1dPerDiv;
				}
				if(dataTimeSpan >= 7.2E+5f && dataTimeSpan < 8.64E+5f)
				{
                scaleFactor = 2.7777778E-06f;
                    scaleString = "20.0h";
					timebaseAutoScale = TimebaseScale.To20hPerDiv;
				}
				if(dataTimeSpan >= 3.6E+5f && dataTimeSpan < 7.2E+5f)
				{
                scaleFactor = 5.5555556E-06f;
                    scaleString = "10.0h";
					timebaseAutoScale = TimebaseScale.To10hPerDiv;
				}
				if(dataTimeSpan >= 1.8E+5f && dataTimeSpan < 3.6E+5f)
				{
                scaleFactor = 1.1111111E-05f;
                    scaleString = "5.00h";
					timebaseAutoScale = TimebaseScale.To5hPerDiv;
				}
				if(dataTimeSpan >= 72000 && dataTimeSpan < 1.8E+5f)
				{
                scaleFactor = 2.7777778E-05f;
                    scaleString = "2.00h";
					timebaseAutoScale = TimebaseScale.To2hPerDiv;
				}
				if(dataTimeSpan >= 3.6E+4f && dataTimeSpan < 72000) 
				{
                scaleFactor = 5.5555556E-05f;
                scaleString = "1.00h";
					timebaseAutoScale = TimebaseScale.To1hPerDiv;
				}
				if (dataTimeSpan >= 10000 && dataTimeSpan < 3.6E+4f)
				{
                    scaleFactor = 0.2E-3f;
                    scaleString = "1000s";
					timebaseAutoScale = TimebaseScale.To1000sPerDiv;
				}
				if (dataTimeSpan >= 5000 && dataTimeSpan < 10000) 
				{
                    scaleFactor = 0.4E-3f;
                    scaleString = "500s";
					timebaseAutoScale = TimebaseScale.To500sPerDiv;
				}
				if (dataTimeSpan >= 2000 && dataTimeSpan < 5000) 
				{
                    scaleFactor = 0.1E-2f;
                    scaleString = "200s";
					timebaseAutoScale = TimebaseScale.To200sPerDiv;
				}
				if (dataTimeSpan >= 1000 && dataTimeSpan < 2000) 
				{
                    scaleFactor = 0.2E-2f;
                    scaleString = "100s";
					timebaseAutoScale = TimebaseScale.To100sPerDiv;
				}
				if(dataTimeSpan >= 500 && dataTimeSpan < 1000) 
				{
                    scaleFactor = 0.4E-2f;
                    scaleString = "50.0s";
					timebaseAutoScale = TimebaseScale.To50sPerDiv;
				}
				if(dataTimeSpan >= 200 && dataTimeSpan < 500) 
				{
                    scaleFactor = 0.1E-1f;
                    scaleString = "20.0s";
					timebaseAutoScale = TimebaseScale.To20sPerDiv;
				}
				if(dataTimeSpan >= 100 && dataTimeSpan < 200) 
				{
                    scaleFactor = 0.2E-1f;
                    scaleString = "10.0s";
					timebaseAutoScale = TimebaseScale.To10sPerDiv;
				}
				if(dataTimeSpan >= 50 && dataTimeSpan < 100) 
				{
                    scaleFactor = 0.4E-1f;
                    scaleString = "5.00s";
                        timebaseAutoScale = TimebaseScale.To5sPerDiv;
				}
				if(dataTimeSpan >= 20 && dataTimeSpan < 50) 
				{
                    scaleFactor = 0.1f;
                    scaleString = "2.00s";
					timebaseAutoScale = TimebaseScale.To2sPerDiv;
				}
				if(dataTimeSpan >= 10 && dataTimeSpan < 20) 
				{
                    scaleFactor = 0.2f;
                    scaleString = "1.00s";
					timebaseAutoScale = TimebaseScale.To1sPerDiv;
				}
				if(dataTimeSpan >= 5 && dataTimeSpan < 10) 
				{
                    scaleFactor = 0.4f;
                    scaleString = "500ms";
					timebaseAutoScale = TimebaseScale.To500msPerDiv;
				}
				if(dataTimeSpan >= 2 && dataTimeSpan < 5)  
				{
                    scaleFactor = 1.0f;
                    scaleString = "200ms";
					timebaseAutoScale = TimebaseScale.To200msPerDiv;
				}
				if(dataTimeSpan >= 1 && dataTimeSpan < 2)  
				{
                    scaleFactor = 2.0f;
                    scaleString = "100ms";
					timebaseAutoScale = TimebaseScale.To100msPerDiv;
				}
				if(dataTimeSpan >= 0.5f && dataTimeSpan < 1)  
				{
                    scaleFactor = 4.0f;
                    scaleString = "50.0ms";
					timebaseAutoScale = TimebaseScale.To50msPerDiv;
				}
				if(dataTimeSpan >= 0.2f && dataTimeSpan < 0.5f)
				{
                    scaleFactor = 10.0f; 
                    scaleString = "20.0ms";
					timebaseAutoScale = TimebaseScale.To20msPerDiv;
				}
				if(dataTimeSpan >= 0.1f && dataTimeSpan < 0.2f)
				{
                    scaleFactor = 20.0f;
                    scaleString = "10.0ms";
					timebaseAutoScale = TimebaseScale.To10msPerDiv;
				}
				if(dataTimeSpan >= 0.05f && dataTimeSpan < 0.1f)
				{
                    scaleFactor = 40.0f;
                    scaleString = "5.00ms";
					timebaseAutoScale = TimebaseScale.To5msPerDiv;
				}
				if(dataTimeSpan >= 0.02f && dataTimeSpan < 0.05f)
				{
                    scaleFactor = 100.0f;
                    scaleString = "2.00ms";
					timebaseAutoScale = TimebaseScale.To2msPerDiv;
				}
				if(dataTimeSpan >= 0.01f && dataTimeSpan < 0.02f) 
				{
                    scaleFactor = 200.0f;
                    scaleString = "1.00ms";
					timebaseAutoScale = TimebaseScale.To1msPerDiv;
				}
				if(dataTimeSpan >= 0.005f && dataTimeSpan < 0.01f) 
				{
                    scaleFactor = 400.0f;
                    scaleString = "500µs";
					timebaseAutoScale = TimebaseScale.To500µsPerDiv;
				}
				if(dataTimeSpan >= 0.002f && dataTimeSpan < 0.005f)  
				{
                    scaleFactor = 999.99994f;
                    scaleString = "200µs";
					timebaseAutoScale = TimebaseScale.To200µsPerDiv;
				}
				if(dataTimeSpan >= 0.001f && dataTimeSpan < 0.002f) 
				{
                    scaleFactor = 1999.9999f;
                    scaleString = "100µs";
					timebaseAutoScale = TimebaseScale.To100µsPerDiv;
				}
				if(dataTimeSpan >= 0.0005f && dataTimeSpan < 0.001f)  
				{
					scaleFactor = 3999.9998f;
                    scaleString = "50.0µs";
					timebaseAutoScale = TimebaseScale.To50µsPerDiv;
				}
				if(dataTimeSpan >= 0.0002f && dataTimeSpan < 0.0005f) 
				{
                    scaleFactor = 10000.0f;
                    scaleString = "20.0µs";
					timebaseAutoScale = TimebaseScale.To20µsPerDiv;
				}
				if(dataTimeSpan >= 0.0001f && dataTimeSpan < 0.0002f)  
				{
                    scaleFactor = 20000.0f;
                    scaleString = "10.0µs";
					timebaseAutoScale = TimebaseScale.To10µsPerDiv;
				}
				if(dataTimeSpan >= 0.00005f && dataTimeSpan < 0.0001f)
				{
                    scaleFactor = 40000.0f;
                    scaleString = "5.00µs";
					timebaseAutoScale = TimebaseScale.To5µsPerDiv;
				}
				if(dataTimeSpan >= 0.00002f && dataTimeSpan < 0.00005f) 
				{
                    scaleFactor = 100000.0f;
                    scaleString = "2.00µs";
					timebaseAutoScale = TimebaseScale.To2µsPerDiv;
				}
				// The lowest range starts at zero, so a zero span still gets 1 µs per division.
				if(dataTimeSpan >= 0 && dataTimeSpan < 0.00002f) 
				{
                    scaleFactor = 200000.0f;
                    scaleString = "1.00µs";
					timebaseAutoScale = TimebaseScale.To1µsPerDiv;
				}
			}
			else
			{
				// Every fixed scale has a case that sets the same factor and label as the matching
				// auto range. A value with no case, including ToAutoScale, leaves the previous
				// factor and label unchanged.
				switch(scale)
				{
                    case TimebaseScale.To100dPerDiv:
                        scaleFactor = 2.3148148E-08f;
                        scaleString = "100d";
                        break;
                    case TimebaseScale.To50dPerDiv:
                        scaleFactor = 4.6296297E-08f;
                        scaleString = "50.0d";
                        break;
                    case TimebaseScale.To20dPerDiv:
                        scaleFactor = 1.1574074E-07f;
                        scaleString = "20.0d";
                        break;
                    case TimebaseScale.To10dPerDiv:
                        scaleFactor = 2.3148148E-07f;
                        scaleString = "10.0d";
                        break;
                    case TimebaseScale.To5dPerDiv:
                        scaleFactor = 4.6296296E-07f;
                        scaleString = "5.00d";
                        break;
                    case TimebaseScale.To2dPerDiv:
                        scaleFactor = 1.1574074E-06f;
                        scaleString = "2.00d";
                        break;
                    case TimebaseScale.To1dPerDiv:
                        scaleFactor = 2.3148148E-06f;
                        scaleString = "1.00d";
                        break;
                    case TimebaseScale.To20hPerDiv:
                        scaleFactor = 2.7777778E-06f;
                        scaleString = "20.0h";
                        break;
                    case TimebaseScale.To10hPerDiv:
                        scaleFactor = 5.5555556E-06f;
                        scaleString = "10.0h";
                        break;
                    case TimebaseScale.To5hPerDiv:
                        scaleFactor = 1.1111111E-05f;
                        scaleString = "5.00h";
                        break;
                    case TimebaseScale.To2hPerDiv:
                        scaleFactor = 2.7777778E-05f;
                        scaleString = "2.00h";
                        break;
                    case TimebaseScale.To1hPerDiv:
                        scaleFactor = 5.5555556E-05f;
                        scaleString = "1.00h";
                        break;
                    case TimebaseScale.To1000sPerDiv:
                        scaleFactor = 0.2E-3f;
                        scaleString = "1000s";
                        break;
                    case TimebaseScale.To500sPerDiv:
                        scaleFactor = 0.4E-3f;
                        scaleString = "500s";
                        break;
                    case TimebaseScale.To200sPerDiv:
                        scaleFactor = 0.1E-2f;
                        scaleString = "200s";
                        break;
                    case TimebaseScale.To100sPerDiv:
                        scaleFactor = 0.2E-2f;
                        scaleString = "100s";
                        break;
                    case TimebaseScale.To50sPerDiv:
                        scaleFactor = 0.4E-2f;
                        scaleString = "50.0s";
                        break;
                    case TimebaseScale.To20sPerDiv:
                        scaleFactor = 0.1E-1f;
                        scaleString = "20.0s";
                        break;
                    case TimebaseScale.To10sPerDiv:
                        scaleFactor = 0.2E-1f;
                        scaleString = "10.0s";
                        break;
                    case TimebaseScale.To5sPerDiv:
                        scaleFactor = 0.4E-1f;
                        scaleString = "5.00s";
                        break;
                    case TimebaseScale.To2sPerDiv:
                        scaleFactor = 0.1f;
                        scaleString = "2.00s";
                        break;
                    case TimebaseScale.To1sPerDiv:
                        scaleFactor = 0.2f;
                        scaleString = "1.00s";
                        break;
                    case TimebaseScale.To500msPerDiv:
                        scaleFactor = 0.4f;
                        scaleString = "500ms";
                        break;
                    case TimebaseScale.To200msPerDiv:
                        scaleFactor = 1.0f;
                        scaleString = "200ms";
                        break;
                    case TimebaseScale.To100msPerDiv:
                        scaleFactor = 2.0f;
                        scaleString = "100ms";
                        break;
                    case TimebaseScale.To50msPerDiv:
                        scaleFactor = 4.0f;
                        scaleString = "50.0ms";
                        break;
                    case TimebaseScale.To20msPerDiv:
                        scaleFactor = 10.0f;
                        scaleString = "20.0ms";
                        break;
                    case TimebaseScale.To10msPerDiv:
                        scaleFactor = 20.0f;
                        scaleString = "10.0ms";
                        break;
                    case TimebaseScale.To5msPerDiv:
                        scaleFactor = 40.0f;
                        scaleString = "5.00ms";
                        break;
                    case TimebaseScale.To2msPerDiv:
                        scaleFactor = 100.0f;
                        scaleString = "2.00ms";
                        break;
                    case TimebaseScale.To1msPerDiv:
                        scaleFactor = 200.0f;
                        scaleString = "1.00ms";
                        break;
                    case TimebaseScale.To500µsPerDiv:
                        scaleFactor = 400.0f;
                        scaleString = "500µs";
                        break;
                    case TimebaseScale.To200µsPerDiv:
                        scaleFactor = 999.99994f;
                        scaleString = "200µs";
                        break;
                    case TimebaseScale.To100µsPerDiv:
                        scaleFactor = 1999.9999f;
                        scaleString = "100µs";
                        break;
                    case TimebaseScale.To50µsPerDiv:
                        scaleFactor = 3999.9998f;
                        scaleString = "50.0µs";
                        break;
                    case TimebaseScale.To20µsPerDiv:
                        scaleFactor = 10000.0f;
                        scaleString = "20.0µs";
                        break;
                    case TimebaseScale.To10µsPerDiv:
                        scaleFactor = 20000.0f;
                        scaleString = "10.0µs";
                        break;
                    case TimebaseScale.To5µsPerDiv:
                        scaleFactor = 40000.0f;
                        scaleString = "5.00µs";
                        break;
                    case TimebaseScale.To2µsPerDiv:
                        scaleFactor = 100000.0f;
                        scaleString = "2.00µs";
                        break;
                    case TimebaseScale.To1µsPerDiv:
                        scaleFactor = 200000.0f;
                        scaleString = "1.00µs";
                        break;
                }
			}
		}
		#endregion

		#region internal functions
		/// <summary>
		/// Converts a screen position to seconds by dividing by scaleFactor; Utility.MeasureString
		/// then formats it with the unit "s". At 5 ms per division, position 0.2 gives 0.2 / 40 =
		/// 0.005 s.
		/// </summary>
		internal string PositionString(float itemPosition)
		{
			string positionString  = Utility.MeasureString(itemPosition/scaleFactor,"s");
			return positionString;
		}

		/// <summary>
		/// calulate the Item amount of time (s), from the full time of the signal.
		/// </summary>
		/// <param name="itemPosition">
		/// Position of the Item, between 0 and 1.0(full amount). 
		/// </param>
		/// <param name="inputSeconds">
		/// The time for full amount- for example the total length of input signal.
		/// </param>
		/// <returns>
		/// The time, calculated in days , hours, seconds and microseconds.
		/// </returns>
		internal string TimeStringFromPosition(double itemPosition, double inputSeconds)
		{
			
			// Position 1.0 maps to the end time inputSeconds, and lower positions count back from
			// it. With inputSeconds 10, position 0.8 and scaleFactor 0.2 (1 s per division), the
			// result is 10 - 0.2 / 0.2 = 9 s, which is formatted as "09.000".
			double amountOfTime = inputSeconds - (1 - itemPosition)/scaleFactor;
			return TimeString(amountOfTime, false);
		}

        /// <summary>
        /// Turns the distance between two cursors into a time per division, then returns the first
        /// table scale whose value times 1.2 is at least that time. If no entry qualifies, the
        /// current scale is kept. (int)scale indexes timebaseValues, so the table must already be
        /// built.
        /// </summary>
        internal TimebaseScale TimebaseScaleFromDeltaPos(double alphaPosition, double betaPosition, double displayLastCount, double scanRate)
        {
            double p = Math.Abs(betaPosition - alphaPosition);
            // countsPerDivision works out to p / 2 × seconds per division at the current scale. At
            // 5 ms per division with p 0.5, that is 0.00125. The 1 ms entry fails (1.2 × 0.001 =
            // 0.0012), and the 2 ms entry passes (0.0024), so 2 ms per division is returned.
            double dPrice = (p / 2) * (10 * timebaseValues[(int)scale]);
            double countsPerDivision = dPrice / 10;
            TimebaseScale newTimebase = scale;
            int timebaseValuesCount = Enum.GetValues(typeof(TimebaseScale)).Length;
            for (int i = 1; i < timebaseValuesCount; i++)  
            {
                if (countsPerDivision <= 1.2F * timebaseValues[i])
                {
                    newTimebase = (TimebaseScale)i;
                    break;
                }
            }
            return newTimebase;
                      
        }

		/// <summary>
		/// calulate the Item amount of time (s), from the full time of the signal.
		/// </summary>
		/// <param name="itemPosition">
		/// Position of the Item, between 0 and 1.0(full amount). 
		/// </param>
		/// <param name="inputSeconds">
		/// The time for full amount- for example the total length of input signal.
		/// </param>
		/// <returns>
		/// The time, calculated in days , hours, seconds and microseconds.
		/// </returns>
		internal double TimeFromPosition(double itemPosition, double inputSeconds)
		{
			// Same position-to-time mapping as TimeStringFromPosition, but it returns the raw
			// seconds without formatting.
			double amountOfTime = inputSeconds - (1 - itemPosition)/scaleFactor;
			return amountOfTime;
		}

		internal string TimeStringFromDeltaPos(double alphaPosition, double betaPosition, double samplesCount, double scanRate)
		{
		    // Maps each cursor position to a sample index counted back from samplesCount, clamped
		    // at zero. For example, samplesCount 10, scanRate 1000 and scaleFactor 40 put position
		    // 0.8 at 10 - 1000 × 0.2 / 40 = 5.
		    double alphaSample = Math.Max(0, Math.Round(samplesCount - scanRate * (1.0f-alphaPosition) / scaleFactor) ) ;
		    double betaSample = Math.Max(0, Math.Round(samplesCount - scanRate * (1.0f-betaPosition) / scaleFactor) );
		    
		    // When both cursors land on a sample after the first one, the plain position
		    // difference is used.
		    if(alphaSample > 0 && betaSample > 0)
		    {
			    return PositionString((float) (Math.Abs(betaPosition - alphaPosition)));
		    }
		    else
		    {
			    // Otherwise the clamped sample difference is turned back into a position span.
			    // PositionString then yields that difference divided by scanRate, in seconds. With
			    // alpha clamped to 0 and beta at 5, the span is 5 × 40 / 1000 = 0.2, which becomes
			    // 0.005 s.
			    return PositionString((float)(Math.Abs(betaSample - alphaSample)  * scaleFactor/scanRate));
		    }
			
		}

		internal string SmplStringFromPosition(double itemPosition, double samplesCount, double scanRate)
		{
			
			// Sample index under one cursor, using the same clamped mapping. With samplesCount
			// 1000, scanRate 1000, scaleFactor 40 and position 0.6, it is 1000 - 1000 × 0.4 / 40 =
			// 990.
			string positionString = string.Format(CultureInfo.InvariantCulture, "{0}",(int) Math.Max(0, Math.Round(samplesCount - scanRate * (1.0f-itemPosition) / scaleFactor)));
			return positionString;
		}

		internal string SmplStringFromDeltaPos(double alphaPosition, double betaPosition, double samplesCount, double scanRate)
		{
		    // Both indices are clamped at zero before subtracting, so a cursor placed before the
		    // data counts as sample 0.
		    int alphaSample = (int) Math.Max(0, Math.Round(samplesCount - scanRate * (1.0f-alphaPosition) / scaleFactor) ) ;
		    int betaSample = (int) Math.Max(0, Math.Round(samplesCount - scanRate * (1.0f-betaPosition) / scaleFactor) );
		   
			return string.Format(CultureInfo.InvariantCulture, "{0}",Math.Abs(betaSample - alphaSample));
		}

		/// <summary>
		/// Format the amount of time, from time in seconds.
		/// </summary>
		/// <param name="inputSconds">The inpit time , in seconds</param>
		/// <returns>formatted output string.</returns>
		internal static string TimeString(double inputSconds, bool fullString)
		{
			int iDay = 0;
			int iHour = 0;
			int iMinute = 0;
			double dSecond = 0.0f;

			// Zero or negative input leaves every part at zero, which prints "00.000".
			if(inputSconds > 0)
			{
				// Splits the seconds into days, hours, minutes and seconds. For example, 93784.5 s
				// gives 1 day, 2 hours, 3 minutes and 4.5 s.
				iDay = (int)(Math.Abs(inputSconds)/(3600*24));
				iHour = (int)((Math.Abs(inputSconds)%(3600*24))/3600);
				iMinute = (int)(Math.Abs(inputSconds)%3600)/60;
				dSecond = (Math.Abs(inputSconds)%3600)%60;
			}

			// Uses the shortest format that still shows the largest non-zero unit. The day format,
			// e.g. "1d, 02:03:04.500", is used when there is at least one day or when fullString
			// is set.
			if(iDay > 0 || fullString)
			{
				return string.Format(CultureInfo.InvariantCulture,"{0}d, {1,2:00}:{2,2:00}:{3,6:00.000}",iDay , iHour, iMinute, dSecond);
			}
			else if(iHour > 0)
			{
				return string.Format(CultureInfo.InvariantCulture,"{0,2:00}:{1,2:00}:{2,6:00.000}", iHour, iMinute, dSecond);
			}
			else if(iMinute > 0)
			{
				return string.Format(CultureInfo.InvariantCulture,"{0,2:00}:{1,6:00.000}",iMinute, dSecond);
			}
			else
			{
				return string.Format(CultureInfo.InvariantCulture,"{0,6:00.000}",dSecond);
			}
		}

		internal string FrequencyString(float itemDelta)
		{
			string frequencyString;
			// A zero span would divide by zero, so a fixed zero reading is returned instead.
			if(itemDelta == 0)
			{
				frequencyString = "0.00Hz";
				return frequencyString;
			}
			// Treats the position span as one period: dividing scaleFactor by it gives 1 over the
			// seconds. A span of 0.2 at scaleFactor 40 is 0.005 s, which gives 200 Hz.
			float frequency = scaleFactor/itemDelta;
			string units = "Hz";
			frequencyString  = Utility.MeasureString(frequency,units);
			return frequencyString;
		}
		#endregion
	}
}
