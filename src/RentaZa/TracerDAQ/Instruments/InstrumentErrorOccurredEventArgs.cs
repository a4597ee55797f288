using System;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Event data for the InstrumentErrorOccurred event, fired upon error occurrence in the instrument control components. 
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class InstrumentErrorOccurredEventArgs : EventArgs
	{
		/// <summary>
		/// The exception is stored as passed in and may be null.
		/// </summary>
		private Exception exception;

		public Exception Exception 
		{
			get
			{
				return exception;
			}
		}

		public InstrumentErrorOccurredEventArgs(Exception exception)
		{
			this.exception = exception;
		}
	}
}
