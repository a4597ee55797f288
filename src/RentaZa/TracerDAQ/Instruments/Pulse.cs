/*
 * Holds a pulse output's frequency, duty cycle and initial state and checks changes made through
 * its properties. A setter accepts an in-range value, or any value while the owner is in design
 * mode, and clamps it to the limits. It raises PropertyChanged with ChangeNature.Pulse only when
 * the stored value actually changes. A refused value leaves the field as it was and calls
 * ErrorOccurred with the property name and a message. The public constructor stores its arguments
 * without these checks or events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	[Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor)), TypeConverter(typeof(ItemTypeConverter))]
	public class Pulse : IItem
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
			// The add and remove accessors are synchronized on the instance, so handlers attached
			// or detached from different threads are not lost.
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
		/// Starting values for the owner-based constructor: 100 Hz and 50 percent.
		/// </summary>
		internal float frequency = 100.0f;
		internal float dutyCyclePercent = 50.0f;
		internal float dutyCycleMaxValue = 100.0f;
		internal float dutyCycleMinValue = 0.0f;
		internal float dutyCycleMinAdjustment = 0.1f;
		internal PulseState initialState;

		internal IOwner owner;
		internal Rectangle frequencyUpArrowHotspotRect;
		internal Rectangle frequencyDownArrowHotspotRect;
		internal Rectangle dutyCycleUpArrowHotspotRect;
		internal Rectangle dutyCycleDownArrowHotspotRect;
		internal Rectangle initStateUpArrowHotspotRect;
		internal Rectangle initStateDownArrowHotspotRect;

		internal Rectangle frequencyEditRect;
		internal Rectangle dutyCycleEditRect;

		#endregion

		#region Internal Method Members

		/// <summary>
		/// The owner supplies the design-mode flag and, when it is a RateGenerator, the frequency
		/// limits.
		/// </summary>
		internal Pulse(IOwner owner)
		{
			this.owner = owner;
		}

		#endregion

		#region Public Method Members

		/// <summary>
		/// Constructor for the Pulse object.
		/// </summary>
		/// <param name="frequency">Pulse frequency,in hertz.</param>
		/// <param name="dutyCycle">Pulse duty cycle,in percent.</param>
		/// <param name="initialState">Initial (before trigger) pulse state.</param>
		public Pulse(float frequency, float dutyCycle, PulseState initialState)
		{
			this.frequency = frequency;
			this.dutyCyclePercent = dutyCycle;
			this.initialState = initialState;
		}
		
		public override string ToString()
		{
			return "Pulse";
		}

		#endregion

		#region Properties

		/// <summary>
		/// Owner
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Control Owner
		{
			// Casts the owner to Control: a null owner gives null, and an owner that is not a
			// Control throws InvalidCastException.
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
				return "Pulse";
			}
		}

		/// <summary>
		/// Description attribute for pulse frequency.
		/// </summary>
		[Description("Specifies the pulse frequency, in hertz."), DefaultValueAttribute(100.0f)]
		public float Frequency
		{
			get
			{
				return frequency;
			}
			set
			{
				// The limits are taken from the owner as a RateGenerator. Without such an owner
				// the value is stored as given, as the public constructor does.
				RateGenerator rateGenerator = owner as RateGenerator;
				if(rateGenerator == null)
				{
					frequency = value;
					return;
				}
				// Example: with a range of 100 to 1000 Hz, 5000 is clamped to 1000 in design mode
				// but refused with an error at run time.
				float min = rateGenerator.GetRangeInfo().minScanRate;
				float max = rateGenerator.GetRangeInfo().maxScanRate;
				if((value >= min && value <= max) || (owner != null && owner.DesignMode))
				{
					if(value < min)
					{
						value = min;
					}

					if(value > max)
					{
						value = max;
					}

					// Assigning the current value again raises no event.
					if(frequency != value)
					{
						frequency = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pulse);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Pulse.Frequency", "Pulse was set to an invalid value.\nThe valid values for this parameter are within 100 - 10000000(Hz) range.");
					}
				} 
			}
		}

		/// <summary>
		/// Description attribute for pulse duty cycle
		/// </summary>
		[Description("Specifies the pulse duty cycle in percent."), DefaultValueAttribute(50.0f)]
		public float DutyCycle
		{
			get
			{
				return dutyCyclePercent;
			}
			set
			{
				// Uses the same rule with fixed limits of 0 to 100 percent. For example, 120
				// becomes 100 in design mode and is refused otherwise.
				if((value >= 0 && value <= 100) || (owner != null && owner.DesignMode))
				{
					if(value < 0)
					{
						value = 0;
					}

					if(value > 100)
					{
						value = 100;
					}

					if(dutyCyclePercent != value)
					{
						dutyCyclePercent = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pulse);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Pulse.DutyCycle", "DutyCycle was set to an invalid value.");
					}
				} 
			}
		}

		[Description("Specifies the initial pulse state."), DefaultValueAttribute(PulseState.Low)]
		public PulseState InitialState
		{
			get
			{
				return initialState;
			}
			set
			{
				// Enum.IsDefined refuses any integer cast to PulseState that is not a named value.
				// Unlike the numeric properties, design mode makes no exception here.
				if(Enum.IsDefined(typeof(PulseState), value) == true)
				{
					if(initialState != value)
					{
						initialState = value;
						//update signal generator control
						if(propertyChanged != null)
						{
							propertyChanged(ChangeNature.Pulse);
						}
					}
				}
				else
				{
					if(errorOccurred != null)
					{
						errorOccurred("Pulse.InitialState", "InitialState was set to an invalid value.");
					}
				}
			}
		}

		#endregion
	}
}
