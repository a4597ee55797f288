/*
 * Groups a fixed-size array of Alarm objects with a count of how many, counted from index 0, are
 * active. Child alarms' change and error notifications are re-raised through the group's own
 * events, with error argument names prefixed by "AlarmGroup.". The internal constructor builds one
 * alarm per slot the owner supports and wires those relays. The public constructor only wraps a
 * caller's array, with no owner and no subscriptions. NumberOfAlarms validates and clamps the
 * active count against the array length, and GetAlarms returns just the active prefix, while
 * GetAlarm and the Alarm0 to Alarm63 accessors reach single slots.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Design;

using RentaZa.TracerDAQ;


namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// The class attributes name ItemEditor and ItemTypeConverter as the design-time editor and
	/// converter, and ask a property grid to repaint after a change.
	/// </summary>
	[
	Editor(typeof(ItemEditor), typeof(UITypeEditor)),
	RefreshProperties(RefreshProperties.Repaint),
	TypeConverter(typeof(ItemTypeConverter))
	]
	public class AlarmGroup : IItem
    {
		/// <summary>
		/// Backing array of alarm slots; its length, not numberOfAlarms, bounds every index check
		/// in this class.
		/// </summary>
		internal Alarm[] alarm;
		/// <summary>
		/// Set only by the internal constructor; stays null for groups made with the public
		/// constructor, which makes GetAlarm return null and turns off the design-mode bypass in
		/// NumberOfAlarms.
		/// </summary>
		internal IOwner owner;
		/// <summary>
		/// Count of active alarms, taken as the first numberOfAlarms entries of the array.
		/// </summary>
		internal int numberOfAlarms;
		internal int numberOfAlarmsCfg;
		internal int maxAlarmsCfg;
		/// <summary>
		/// Holds the count given at construction; the NumberOfAlarms setter does not update it, so
		/// it keeps the starting value after later edits.
		/// </summary>
		internal int numberOfAlarmsClone;

		/// <summary>
		/// The event below uses explicit add and remove accessors over this private field, so the
		/// class can test it for null and invoke it directly.
		/// </summary>
		private PropertyChangedDelegate PropertyChangedEvent;
		internal event PropertyChangedDelegate PropertyChanged
		{
			add { PropertyChangedEvent += value; }
			remove { PropertyChangedEvent -= value; }
		}
		/// <summary>
		/// Same pattern as PropertyChangedEvent; raised with an argument name and a message.
		/// </summary>
		private InternalErrorDelegate ErrorOccurredEvent;
		internal event InternalErrorDelegate ErrorOccurred
		{
			add { ErrorOccurredEvent += value; }
			remove { ErrorOccurredEvent -= value; }
		}

		/// <summary>
		/// Clamps the requested count into 0..alarm.Length; for example 10 with a 4-element array
		/// gives 4, -2 gives 0, and a null array gives 0. The caller's array reference is stored,
		/// not copied, and no handlers are attached, so changes inside these alarms are not relayed
		/// by this group.
		/// </summary>
		public AlarmGroup(int numberOfAlarms, Alarm[] alarm)
		{
			// The Length test is always true for a non-null array, so only the null check picks
			// the branch.
			if (alarm != null && alarm.Length>=0)
			{
				//Clamp value to the array length
				if (numberOfAlarms < 0)
					numberOfAlarms = 0;
				if (numberOfAlarms > alarm.Length)
					numberOfAlarms = alarm.Length;
			}
			else
				numberOfAlarms = 0;
			
			this.numberOfAlarms = numberOfAlarms;
			this.numberOfAlarmsClone = numberOfAlarms;
			
			this.alarm = alarm;
		}

		/// <summary>
		/// Requires a non-null owner, because MaxAlarms is read from it. The count is stored as
		/// given. Every slot gets a new Alarm built with the owner and its own index, and the group
		/// subscribes to each one so child notifications bubble up.
		/// </summary>
		internal AlarmGroup(int numberOfAlarms, IOwner owner)
		{
			this.owner = owner;
			this.numberOfAlarms = numberOfAlarms;
			this.numberOfAlarmsClone = numberOfAlarms;

			alarm = new Alarm[owner.MaxAlarms];
			for (int i = 0; i < owner.MaxAlarms; i++)
            {
				alarm[i] = new Alarm(owner, i);
				alarm[i].PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
				alarm[i].ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);
			}
		}

		/// <summary>
		/// Forwards a child's change unchanged; does nothing when no one is subscribed.
		/// </summary>
		private void OnPropertyChanged(ChangeNature changeNature)
		{
			if (PropertyChangedEvent != null)
				PropertyChangedEvent(changeNature);
		}
		/// <summary>
		/// Prefixes the argument name so the receiver sees the path through the group, for example
		/// "X" becomes "AlarmGroup.X". A null argument is passed on as null, and nothing is raised
		/// without subscribers.
		/// </summary>
		private void OnErrorOccurred(string errorArgument, string errorMessage)
		{
			if (ErrorOccurredEvent != null)
			{
				if (errorArgument != null)
					errorArgument = "AlarmGroup." + errorArgument;

				ErrorOccurredEvent(errorArgument, errorMessage);
			}
		}

		/// <summary>
		/// Returns fixed text whatever the alarm count or contents.
		/// </summary>
		public override string ToString()
		{
			return "(Group)";
		}

		//--------------------------------------------
		// Interface IItem
		//--------------------------------------------
		#region Interface IItem

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Control Owner
		{
			// A plain cast: a null owner gives null, and an owner that is not a Control throws
			// InvalidCastException.
			get { return (Control)owner; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string TypeTag
		{
			// Constant identifier for this item kind, independent of the instance.
			get { return "AlarmGroup"; }
		}
		#endregion

		/// <summary>
		/// Returns null for a missing owner or array and for an index outside 0..alarm.Length-1, so
		/// callers must check for null instead of catching exceptions. Inactive slots beyond
		/// numberOfAlarms are still returned.
		/// </summary>
		public Alarm GetAlarm(int index)
        {
			if (owner == null || alarm == null || index < 0 || index >= alarm.Length)
				return null;
			return alarm[index];
        }

		[DefaultValue(0)]
		[Description("Specifies the number of active alarms. This value can not exceed the total number of alarms supported by the device.")]
		[RefreshProperties(RefreshProperties.All)]
		public int NumberOfAlarms
		{
			// Returns the stored count without checking it against the array.
			get { return numberOfAlarms; }
			set
			{
				// With a null or empty array the assignment is silently ignored: no change, no
				// event, no error.
				if (alarm != null)
				{
					if (alarm.Length > 0)
					{
						// Outside design mode a value must already lie in 0..alarm.Length. When
						// the owner reports DesignMode, out-of-range values are accepted here and
						// then clamped below.
						if ((value >= 0 && value <= alarm.Length) || (owner != null && owner.DesignMode))
						{
							//Clamp value to the array length
							if (value < 0)
								value = 0;
							// Example with 16 slots in design mode: 20 becomes 16 and -3 becomes
							// 0.
							if (value > alarm.Length)
								value = alarm.Length;
							
							// Assigning the current value raises nothing, so only real changes
							// produce a Generic notification.
							if (numberOfAlarms != value)
							{
								numberOfAlarms = value;
								if (PropertyChangedEvent != null)
									PropertyChangedEvent(ChangeNature.Generic);
							}
						}
						else
						{
							// Reports the rejected value through the error event, not an
							// exception, so the count stays as it was. The message quotes
							// owner.MaxAlarms, the owner's limit, not alarm.Length.
							if (ErrorOccurredEvent != null)
								ErrorOccurredEvent("AlarmGroup.NumberOfAlarms", string.Format(CultureInfo.InvariantCulture, "In conjunction with this device, the NumberOfAlarms can not exceed the value of {0}", owner.MaxAlarms));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Hidden from code completion but, with no Browsable(false), still visible to
		/// property-grid reflection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm[] GetAlarms()
		{
			// Returns null, not an empty array, when there is no array or the count is 0 or less.
			if (alarm != null && alarm.Length > 0 && numberOfAlarms > 0)
			{
				// Copies the first numberOfAlarms references into a new array, for example count 3
				// gives slots 0, 1 and 2. Rearranging the result leaves the group's array
				// unchanged, but the Alarm objects themselves are shared.
				Alarm[] returnVals = new Alarm[numberOfAlarms];
				for (int i = 0; i < numberOfAlarms; i++)
					returnVals[i] = alarm[i];
				// Array.Clone makes a shallow copy, so the result holds the same Alarm references
				// as returnVals.
				return (Alarm[])returnVals.Clone();
			}
			else
				return null;
		}
		
		/// <summary>
		/// First of 64 fixed accessors, Alarm0 to Alarm63. Each returns the slot with its index, or
		/// null when the array is null or too short. None of them checks numberOfAlarms, so
		/// inactive slots are returned too.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm0
		{
			// Unlike GetAlarm, these getters do not require an owner, so they also work for groups
			// made with the public constructor.
			get
			{
				if (alarm == null || alarm.Length <= 0) 
					return null;
				else 
					return alarm[0];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm1
		{
			get
			{
				if (alarm == null || alarm.Length <= 1) 
					return null;
				else 
					return alarm[1];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm2
		{
			get
			{
				if (alarm == null || alarm.Length <= 2) 
					return null;
				else 
					return alarm[2];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm3
		{
			get
			{
				if (alarm == null || alarm.Length <= 3) 
					return null;
				else 
					return alarm[3];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm4
		{
			get
			{
				if (alarm == null || alarm.Length <= 4) 
					return null;
				else 
					return alarm[4];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm5
		{
			get
			{
				if (alarm == null || alarm.Length <= 5) 
					return null;
				else 
					return alarm[5];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm6
		{
			get
			{
				if (alarm == null || alarm.Length <= 6) 
					return null;
				else 
					return alarm[6];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm7
		{
			get
			{
				if (alarm == null || alarm.Length <= 7) 
					return null;
				else 
					return alarm[7];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm8
		{
			get
			{
				if (alarm == null || alarm.Length <= 8) 
					return null;
				else 
					return alarm[8];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm9
		{
			get
			{
				if (alarm == null || alarm.Length <= 9) 
					return null;
				else 
					return alarm[9];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm10
		{
			get
			{
				if (alarm == null || alarm.Length <= 10) 
					return null;
				else 
					return alarm[10];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm11
		{
			get
			{
				if (alarm == null || alarm.Length <= 11) 
					return null;
				else 
					return alarm[11];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm12
		{
			get
			{
				if (alarm == null || alarm.Length <= 12) 
					return null;
				else 
					return alarm[12];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm13
		{
			get
			{
				if (alarm == null || alarm.Length <= 13) 
					return null;
				else 
					return alarm[13];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm14
		{
			get
			{
				if (alarm == null || alarm.Length <= 14) 
					return null;
				else 
					return alarm[14];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm15
		{
			get
			{
				if (alarm == null || alarm.Length <= 15) 
					return null;
				else 
					return alarm[15];
			}
		}
		
		/// <summary>
		/// Like every AlarmN, yields null unless the array has at least 17 slots, here alarm.Length
		/// &gt; 16.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm16
		{
			get
			{
				if (alarm == null || alarm.Length <= 16) 
					return null;
				else 
					return alarm[16];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm17
		{
			get
			{
				if (alarm == null || alarm.Length <= 17) 
					return null;
				else 
					return alarm[17];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm18
		{
			get
			{
				if (alarm == null || alarm.Length <= 18) 
					return null;
				else 
					return alarm[18];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm19
		{
			get
			{
				if (alarm == null || alarm.Length <= 19) 
					return null;
				else 
					return alarm[19];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm20
		{
			get
			{
				if (alarm == null || alarm.Length <= 20) 
					return null;
				else 
					return alarm[20];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm21
		{
			get
			{
				if (alarm == null || alarm.Length <= 21) 
					return null;
				else 
					return alarm[21];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm22
		{
			get
			{
				if (alarm == null || alarm.Length <= 22) 
					return null;
				else 
					return alarm[22];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm23
		{
			get
			{
				if (alarm == null || alarm.Length <= 23) 
					return null;
				else 
					return alarm[23];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm24
		{
			get
			{
				if (alarm == null || alarm.Length <= 24) 
					return null;
				else 
					return alarm[24];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm25
		{
			get
			{
				if (alarm == null || alarm.Length <= 25) 
					return null;
				else 
					return alarm[25];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm26
		{
			get
			{
				if (alarm == null || alarm.Length <= 26) 
					return null;
				else 
					return alarm[26];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm27
		{
			get
			{
				if (alarm == null || alarm.Length <= 27) 
					return null;
				else 
					return alarm[27];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm28
		{
			get
			{
				if (alarm == null || alarm.Length <= 28) 
					return null;
				else 
					return alarm[28];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm29
		{
			get
			{
				if (alarm == null || alarm.Length <= 29) 
					return null;
				else 
					return alarm[29];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm30
		{
			get
			{
				if (alarm == null || alarm.Length <= 30) 
					return null;
				else 
					return alarm[30];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm31
		{
			get
			{
				if (alarm == null || alarm.Length <= 31) 
					return null;
				else 
					return alarm[31];
			}
		}

		/// <summary>
		/// Accessors from Alarm32 on return null for arrays of 32 or fewer slots.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm32
		{
			get
			{
				if (alarm == null || alarm.Length <= 32) 
					return null;
				else 
					return alarm[32];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm33
		{
			get
			{
				if (alarm == null || alarm.Length <= 33) 
					return null;
				else 
					return alarm[33];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm34
		{
			get
			{
				if (alarm == null || alarm.Length <= 34) 
					return null;
				else 
					return alarm[34];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm35
		{
			get
			{
				if (alarm == null || alarm.Length <= 35) 
					return null;
				else 
					return alarm[35];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm36
		{
			get
			{
				if (alarm == null || alarm.Length <= 36) 
					return null;
				else 
					return alarm[36];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm37
		{
			get
			{
				if (alarm == null || alarm.Length <= 37) 
					return null;
				else 
					return alarm[37];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm38
		{
			get
			{
				if (alarm == null || alarm.Length <= 38) 
					return null;
				else 
					return alarm[38];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm39
		{
			get
			{
				if (alarm == null || alarm.Length <= 39) 
					return null;
				else 
					return alarm[39];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm40
		{
			get
			{
				if (alarm == null || alarm.Length <= 40) 
					return null;
				else 
					return alarm[40];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm41
		{
			get
			{
				if (alarm == null || alarm.Length <= 41) 
					return null;
				else 
					return alarm[41];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm42
		{
			get
			{
				if (alarm == null || alarm.Length <= 42) 
					return null;
				else 
					return alarm[42];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm43
		{
			get
			{
				if (alarm == null || alarm.Length <= 43) 
					return null;
				else 
					return alarm[43];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm44
		{
			get
			{
				if (alarm == null || alarm.Length <= 44) 
					return null;
				else 
					return alarm[44];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm45
		{
			get
			{
				if (alarm == null || alarm.Length <= 45) 
					return null;
				else 
					return alarm[45];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm46
		{
			get
			{
				if (alarm == null || alarm.Length <= 46) 
					return null;
				else 
					return alarm[46];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm47
		{
			get
			{
				if (alarm == null || alarm.Length <= 47) 
					return null;
				else 
					return alarm[47];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm48
		{
			get
			{
				if (alarm == null || alarm.Length <= 48) 
					return null;
				else 
					return alarm[48];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm49
		{
			get
			{
				if (alarm == null || alarm.Length <= 49) 
					return null;
				else 
					return alarm[49];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm50
		{
			get
			{
				if (alarm == null || alarm.Length <= 50) 
					return null;
				else 
					return alarm[50];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm51
		{
			get
			{
				if (alarm == null || alarm.Length <= 51) 
					return null;
				else 
					return alarm[51];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm52
		{
			get
			{
				if (alarm == null || alarm.Length <= 52) 
					return null;
				else 
					return alarm[52];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm53
		{
			get
			{
				if (alarm == null || alarm.Length <= 53) 
					return null;
				else 
					return alarm[53];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm54
		{
			get
			{
				if (alarm == null || alarm.Length <= 54) 
					return null;
				else 
					return alarm[54];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm55
		{
			get
			{
				if (alarm == null || alarm.Length <= 55) 
					return null;
				else 
					return alarm[55];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm56
		{
			get
			{
				if (alarm == null || alarm.Length <= 56) 
					return null;
				else 
					return alarm[56];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm57
		{
			get
			{
				if (alarm == null || alarm.Length <= 57) 
					return null;
				else 
					return alarm[57];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm58
		{
			get
			{
				if (alarm == null || alarm.Length <= 58) 
					return null;
				else 
					return alarm[58];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm59
		{
			get
			{
				if (alarm == null || alarm.Length <= 59) 
					return null;
				else 
					return alarm[59];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm60
		{
			get
			{
				if (alarm == null || alarm.Length <= 60) 
					return null;
				else 
					return alarm[60];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm61
		{
			get
			{
				if (alarm == null || alarm.Length <= 61) 
					return null;
				else 
					return alarm[61];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm62
		{
			get
			{
				if (alarm == null || alarm.Length <= 62) 
					return null;
				else 
					return alarm[62];
			}
		}

		/// <summary>
		/// Highest named accessor. A slot past index 63 has no property here, and GetAlarm reaches
		/// it only when an owner is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Alarm Alarm63
		{
			get
			{
				if (alarm == null || alarm.Length <= 63) 
					return null;
				else 
					return alarm[63];
			}
		}
	}
}
