/*
 * Holds a frequency sweep's mode, start and end frequencies and duration, with checking setters.
 * In-range values, or any value while the owner is in design mode, are clamped and stored.
 * PropertyChanged is raised with ChangeNature.Pattern only when a value changes. Out-of-range
 * values are refused with an ErrorOccurred call naming the property. The public constructor
 * assigns all four fields directly, with no checks and no events.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// These attributes tell a property grid which editor and converter to use for a Sweep value.
	/// </summary>
	[Editor(typeof(SweepEditor), typeof(UITypeEditor)), TypeConverter(typeof(ItemTypeConverter))]
	public class Sweep : IItem
	{
		#region Private Data Members

		private PropertyChangedDelegate propertyChanged;
		private InternalErrorDelegate errorOccurred;

		#endregion

		#region Public Event Members

		/// <summary>
		/// User configuration property change event. 
		/// </summary>

		internal event PropertyChangedDelegate PropertyChanged 
		{
			// Synchronized accessors lock on the instance while a handler is added or removed.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add 
			{
				propertyChanged += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove 
			{
				propertyChanged -= value;
			}
		}

		internal event InternalErrorDelegate ErrorOccurred 
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add 
			{
				errorOccurred += value;
			}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove 
			{
				errorOccurred -= value;
			}
		}

		#endregion
		
		#region Internal Data Members

		/// <summary>
		/// Starting values for the owner-based constructor: 1 Hz to 10 Hz over 1 second.
		/// </summary>
		internal SweepMode sweepMode;
		internal float startFrequency = 1.0f;
		internal float endFrequency = 10.0f;
		internal float sweepTime = 1.0f;

		internal IOwner owner;
		internal Rectangle baseFrequencyUpArrowHotspotRect;
		internal Rectangle baseFrequencyDownArrowHotspotRect;
		internal Rectangle startFrequencyUpArrowHotspotRect;
		internal Rectangle startFrequencyDownArrowHotspotRect;
		internal Rectangle endFrequencyUpArrowHotspotRect;
		internal Rectangle endFrequencyDownArrowHotspotRect;
		internal Rectangle sweepModeUpArrowHotspotRect;
		internal Rectangle sweepModeDownArrowHotspotRect;
		internal Rectangle sweepTimeUpArrowHotspotRect;
		internal Rectangle sweepTimeDownArrowHotspotRect;

		internal Rectangle baseFrequencyEditRect;
		internal Rectangle startFrequencyEditRect;
		internal Rectangle endFrequencyEditRect;
		internal Rectangle sweepTimeEditRect;

		#endregion

		#region Internal Method Members

		/// <summary>
		/// The owner's DesignMode flag lets the setters clamp out-of-range values instead of
		/// refusing them.
		/// </summary>
		internal Sweep(IOwner owner)
		{
			this.owner = owner;
		}


		#endregion

		#region Public Method Members

		/// <summary>
		/// Constructor for the Sweep object. 
		/// </summary>
		/// <param name="sweepMode">Initial sweep mode.</param>
		/// <param name="startFrequency">Initial start frequency,Hertz.</param>
		/// <param name="endFrequency">Initial end frequency,Hertz.</param>
		/// <param name="sweepTime">Initial sweep time,seconds.</param>
		public Sweep(SweepMode sweepMode, float startFrequency, float endFrequency, float sweepTime)
		{
			this.sweepMode = sweepMode;
			this.startFrequency = startFrequency;
			this.endFrequency = endFrequency;
			this.sweepTime = sweepTime;
		}

		/// <summary>
		/// Shows the sweep by its mode name.
		/// </summary>
		public override string ToString()
		{
			return sweepMode.ToString();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Owner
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
		/// TypeTag
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeTag
		{
			get
			{
				return "Sweep";
			}
		}

		/// <summary>
		/// Description attribute for sweep mode
		/// </summary>
		[RefreshProperties(RefreshProperties.All), Description("Specifies the sweep mode."), DefaultValue(SweepMode.Off)]
		public SweepMode SweepMode
		{
			get
			{
				return sweepMode;
			}
			set
			{
				// Only named SweepMode values are stored. RefreshProperties.All on this property
				// makes a property grid re-read every property after a change.
				if(Enum.IsDefined(typeof(SweepMode), value) == true)
				{
					if(sweepMode != value)
					{
						sweepMode = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pattern);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Sweep.SweepMode", "SweepMode was set to an invalid value.");
					}
				}
			}
		}

		[Description("Specifies the sweep start frequency."), DefaultValueAttribute(1.0f)]
		public float StartFrequency
		{
			get
			{
				return startFrequency;
			}
			set
			{
				// Accepts 0.1 Hz to 10,000,000 Hz. In design mode 0.01 becomes 0.1; at run time it
				// is refused and the old value stays. No relation to EndFrequency is checked.
				if((value >= 0.1f && value <= 10000000f) || (owner != null && owner.DesignMode))
				{
					if(value < 0.1f)
					{
						value = 0.1f;
					}

					if(value > 10000000f)
					{
						value = 10000000f;
					}

					// Storing the current value again raises nothing.
					if(startFrequency != value)
					{
						startFrequency = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pattern);
						}
					}
				}
				else
				{
					// ErrorOccurred is raised only when a handler is attached; otherwise the
					// refused value is dropped without notice.
					if(errorOccurred != null)
					{
						errorOccurred("Sweep.StartFrequency", "StartFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.");
					}
				}
			}
		}

		[Description("Specifies the sweep end frequency."), DefaultValueAttribute(10.0f)]
		public float EndFrequency
		{
			get
			{
				return endFrequency;
			}
			set
			{
				// Uses the same 0.1 Hz to 10,000,000 Hz limits and clamping as StartFrequency.
				if((value >= 0.1f && value <= 10000000f) || (owner != null && owner.DesignMode))
				{
					if(value < 0.1f)
					{
						value = 0.1f;
					}

					if(value > 10000000f)
					{
						value = 10000000f;
					}

					if(endFrequency != value)
					{
						endFrequency = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pattern);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Sweep.EndFrequency", "EndFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.");
					}
				}
			}
		}

		[Description("Specifies the sweep time, in sec."), DefaultValueAttribute(1.0f)]
		public float SweepTime
		{
			get
			{
				return sweepTime;
			}
			set
			{
				// Sweep time is held between 0.1 and 100 seconds. For example, 250 becomes 100 in
				// design mode and is refused at run time.
				if((value >= 0.1f && value <= 100f) || (owner != null && owner.DesignMode))
				{
					if(value < 0.1f)
					{
						value = 0.1f;
					}

					if(value > 100f)
					{
						value = 100f;
					}

					if(sweepTime != value)
					{
						sweepTime = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pattern);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Sweep.SweepTime", "SweepTime was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10(s) range.");
					}
				} 
			}
		}

		#endregion
	}
}
