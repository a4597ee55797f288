/*
 * Carries the new DataSource of a data-source change, set once in the constructor and readable
 * through the TriggerSource property.
 */
using System;

namespace RentaZa.TracerDAQ.Instruments
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class DataSourceChangedEventArgs : EventArgs
	{
		private DataSource dataSource;
		public DataSource TriggerSource 
		{
			get
			{
				return dataSource;
			}
		}

		public DataSourceChangedEventArgs(DataSource dataSource)
		{
			this.dataSource = dataSource;
		}
	}
}
