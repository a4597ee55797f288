using System;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Event data carrying a changed float value.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ValueChangedEventArgs : EventArgs
	{
		private float value;

		public float Value 
		{
			get
			{
				return value;
			}
		}

		public ValueChangedEventArgs(float value)
		{
			this.value = value;
		}
	}
}
