using System;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Event data for the StatusChanged event, fired upon status change in an instrument control. 
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class StatusEventArgs : EventArgs
	{
		/// <summary>
		/// Event data carrying the new instrument status.
		/// </summary>
		private Status status;

		public Status Status 
		{
			get
			{
				return status;
			}
		}

		public StatusEventArgs(Status status)
		{
			this.status = status;
		}
	}
}
