using System;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Event data for the Alarm event, fired upon alarm occurrence in a signal monitoring component. 
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class AlarmEventArgs : EventArgs
	{
		private AlarmState[] alarmData;

		public AlarmState[] GetAlarmData()
		{
			// Returns a copy of the array, or null if no data was given.
			return (AlarmState[])(alarmData != null ? alarmData.Clone() : null);
		}

		public AlarmEventArgs(AlarmState[] alarmData)
		{
			this.alarmData = alarmData;
		}
	}
}
