/*
 * Carries a two-dimensional Measure array. GetMeasureData returns a Clone of it, or null when none
 * was given.
 */
using System;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class MeasureDataEventArgs : EventArgs
	{
		private Measure[,] measureData;

		public Measure[,] GetMeasureData()
		{
			return (Measure[,])(measureData != null ? measureData.Clone() : null);
		}

		public MeasureDataEventArgs(Measure[,] measureData)
		{
			this.measureData = measureData;
		}
	}
}
