/*
 * Builds a derived "math" trace from a multi-channel sample buffer by adding, subtracting or
 * negating channels for each scan. The operation is picked by one of the strings that GetFunctions
 * offers. ProcessData keeps one output array and allocates a new one only when the requested scan
 * count changes. While the count stays the same, callers get the same array back, and the next
 * call overwrites it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design.Serialization;
using Microsoft.DirectX.Direct3D;
using RentaZa.TracerDAQ.Instruments;
using System.Drawing.Drawing2D;

namespace RentaZa.TracerDAQ.Instruments
{
	internal class InternalMathModule : IMathModule
	{
		/// <summary>
		/// Each entry must match a case label in ProcessData exactly, character for character. A
		/// string that matches no label writes nothing into the output.
		/// </summary>
		string[] functions = new string[] 
		{
			"CH0 + CH1",
			"CH0 - CH1",
			"CH1 - CH0",
			"CH2 + CH3",
			"CH2 - CH3",
			"CH3 - CH2",
			"CH0 Invert",
			"CH1 Invert",
			"CH2 Invert",
			"CH3 Invert"
		};

        #region IMathModule
		/// <summary>
		/// Cached result buffer, indexed from 0 and sized to the scan count of the most recent
		/// call.
		/// </summary>
		private float[] mathChanneldata;
		public float[] ProcessData(string function, float[,] visualDataBuffer, int startScanIndex, int numberOfScans, float[] scaleFactor, float scanRate)
		{
			// The output is written from 0, one entry per scan read from the source indices
			// startScanIndex to startScanIndex + numberOfScans - 1.
			if(mathChanneldata == null || mathChanneldata.Length != numberOfScans)
			{
				mathChanneldata = new Single[numberOfScans];
			}
			
			// The loop index addresses the source buffer, and i - startScanIndex addresses the
			// output. For example, startScanIndex 100 with numberOfScans 3 reads columns 100 to
			// 102 into entries 0 to 2.
			for(int i = startScanIndex; i < startScanIndex + numberOfScans; i++)
			{
				// For an unrecognised function no case runs, so each entry keeps what it already
				// held. That is zero in a freshly allocated array, or the previous call's result
				// in a reused one.
				switch (function)
				{
					case "CH0 + CH1":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[0, i] + visualDataBuffer[1, i]);
						break;
					case "CH0 - CH1":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[0, i] - visualDataBuffer[1, i]);
						break;
					case "CH1 - CH0":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[1, i] - visualDataBuffer[0, i]);
						break;
					case "CH2 + CH3":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[2, i] + visualDataBuffer[3, i]);
						break;
					case "CH2 - CH3":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[2, i] - visualDataBuffer[3, i]);
						break;
					case "CH3 - CH2":
						mathChanneldata[i - startScanIndex] = (visualDataBuffer[3, i] - visualDataBuffer[2, i]);
						break;
					case "CH0 Invert":
                        mathChanneldata[i - startScanIndex] = (-1.0f * visualDataBuffer[0, i]);
						break;
					case "CH1 Invert":
						mathChanneldata[i - startScanIndex] = (-1.0f * visualDataBuffer[1, i]);
						break;
					case "CH2 Invert":
						mathChanneldata[i - startScanIndex] = (-1.0f * visualDataBuffer[2, i]);
						break;
					case "CH3 Invert":
                        mathChanneldata[i - startScanIndex] = (-1.0f * visualDataBuffer[3, i]);
						break;
				}	
			}
			return mathChanneldata;
		}

		public string[] GetFunctions()
		{
			return functions;
		}
		#endregion
	}
}
