using System;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Event data carrying the new trigger source.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class TriggerSourceChangedEventArgs : EventArgs
	{
		private TriggerSource triggerSource;

		public TriggerSource TriggerSource 
		{
			get
			{
				return triggerSource;
			}
		}

		public TriggerSourceChangedEventArgs(TriggerSource triggerSource)
		{
			this.triggerSource = triggerSource;
		}
	}
}
