/*
 * Wraps the exception reported by an error event; it is set once in the constructor and read
 * through Exception.
 */
using System;

namespace RentaZa.TracerDAQ.Instruments
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ErrorOccurredEventArgs : EventArgs
	{
		private Exception exception;

		public Exception Exception 
		{
			get
			{
				return exception;
			}
		}

		public ErrorOccurredEventArgs(Exception exception)
		{
			this.exception = exception;
		}
	}
}
