/*
 * Carries one block of scan data, indexed [channel, scan], with its start time and scan rate, and
 * derives each scan's timestamp from them.
 */
using System;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class ScanDataEventArgs : EventArgs
	{
		private float[,] scanData;
		private float scanRate;
		private float scanInterval;
		private DateTime startTime;

		public DateTime StartTime 
		{
			get
			{
				return startTime;
			}
		}

		public float ScanInterval
		{
			get
			{
				return scanInterval;
			}
		}

		public float ScanRate
		{
			get
			{
				return scanRate;
			}
		}

		public float[,] GetScanData()
		{
			return (float[,])(scanData != null ? scanData.Clone() : null);
		}

		/// <summary>
		/// Returns null unless there is data with at least one scan and a positive rate. Scan i is
		/// stamped at startTime plus i × scanInterval, so at 1000 Hz scan 3 falls 3 ms after the
		/// start.
		/// </summary>
		public DateTime[] ComputeTimestamps()
		{
			if(scanData != null && scanData.GetLength(1) > 0 && scanRate > 0)
			{
				DateTime[] timestamps = new DateTime[scanData.GetLength(1)];

				for(int index = 0; index < scanData.GetLength(1); ++index)
				{
					timestamps[index] = startTime.AddSeconds((double)scanInterval * index);
				}
				
				return timestamps;
			}
			return null;
		}

		public ScanDataEventArgs(DateTime startTime, float scanRate, float[,] scanData)
		{
			this.startTime = startTime;
			this.scanRate = scanRate;
			this.scanData = scanData;
			// A rate of zero or less leaves scanInterval at 0.
			if(scanRate > 0)
			{
				scanInterval = 1.0f / scanRate;
			}
		}
	}
}
