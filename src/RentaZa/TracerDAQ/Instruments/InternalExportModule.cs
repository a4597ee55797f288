using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
    // A demo implementation of an export module; does not have any error checking or input validation...

    /// <summary>
    /// <para>
    /// A simple, easily understood internal export module class.</para>
    /// <para></para>
    /// </summary>
	internal class InternalExportModule: IExportModule
	{

        private string[] fileFormats = new string[] { "Csv", "Txt" };

        
		private const int headerSize = 8;
		private const int version = 2;

		private System.IO.StreamWriter streamWriter;
        private CultureInfo ci = CultureInfo.CurrentCulture;


        /// <summary>
        /// Gets the file format names by an export module.
        /// </summary>
        /// <returns>
        /// <para>
        /// The file format names by an export module.</para>
        /// <para></para>
        /// </returns>
        public string[] GetFileFormats()
		{
			return fileFormats;
		}

		/// <summary>
		/// Closes the current file.
		/// </summary>
		public void Close()
		{
			// First, we close the streamWriter if it's still around
			if (streamWriter != null) 
			{
				streamWriter.Close();
			}
			streamWriter = null;			
		}

        /// <summary>
        /// Processes the scan data buffer then save the output file.
        /// </summary>
        /// <param name="path">
        /// <para>
        /// The output file.</para>
        /// <para></para>
        /// </param>
        /// <param name="fileFormat">
        /// <para>
        /// The file format.</para>
        /// <para></para>
        /// </param>
        /// <param name="channelNames">
        /// <para>
        /// The channel names.</para>
        /// <para></para>
        /// </param>
        /// <param name="timestamps">
        /// <para>
        /// The scan times.</para>
        /// <para></para>
        /// </param>
        /// <param name="dataDelimiter">
        /// <para>
        /// The column data delimiter.</para>
        /// <para></para>
        /// </param>
        /// <param name="scanDataBuffer">
        /// <para>
        /// The scan data buffer.</para>
        /// <para></para>
        /// </param>
        /// <param name="startScanIndex">
        /// <para>
        /// The scan index to start at.</para>
        /// <para></para>
        /// </param>
        /// <param name="numberOfScans">
        /// <para>
        /// The number of scans.</para>
        /// <para></para>
        /// </param>
        /// <param name="scanRate">
        /// <para>
        /// The scan rate.</para>
        /// <para></para>
        /// </param>
        /// <param name="precision">
        /// <para>
        /// The number of significant digits to the right of the decimal point.</para>
        /// <para></para>
        /// </param>
        /// <param name='memoList'>
        /// <para>
        /// The memo list.</para>
        /// <para></para>
        /// </param>
        public void ProcessData(string path, string fileFormat, string[] channelNames, long[] timestamps, string dataDelimiter,float[,] scanDataBuffer, int startScanIndex,int numberOfScans,float scanRate,int precision, List<Memo> memoList)
		{
            string message = "";
            string dateTimeFormatString = "";
            string delim;

            DateTime scanDateTime = DateTime.Now;

            // When columns are space separated, multi-word labels are joined with "_" so each
            // label stays a single column.
            if (dataDelimiter.CompareTo(" ") == 0)
            {
                delim = "_";
            }
            else
            {
                delim = " ";
            }

            // fileFormat is compared to the lowercased names, so callers must pass "txt" or "csv"
            // in lower case; any other value falls through to the csv-style branches below.
            if (fileFormat == fileFormats[1].ToLower(CultureInfo.InvariantCulture))
            {
                // Text output indents the timestamp by three spaces so it lines up under the
                // padded "Date/Time" header column.
                dateTimeFormatString = "   MM/dd/yyyy" + delim +"hh:mm:ss.";
            }
            else
            {
                dateTimeFormatString = "MM/dd/yyyy" + delim + "hh:mm:ss.";
            }

            // Fraction digits grow with the scan rate, e.g. 5000 Hz gives a 0.2 ms interval and
            // needs "ffff" to show distinct times.
            if (scanRate <= 1000)
            {
                dateTimeFormatString += "fff";
            }
            else if (scanRate <= 10000)
            {
                dateTimeFormatString += "ffff";
            }
            else if (scanRate <= 100000)
            {
                dateTimeFormatString += "fffff";
            }
            else if (scanRate <= 1000000)
            {
                dateTimeFormatString += "ffffff";
            }
            else
            {
                dateTimeFormatString += "fffffff";
            }

            // The "tt" designator is needed because the hour is written with the 12-hour "hh"
            // pattern.
            dateTimeFormatString = dateTimeFormatString + delim + "tt";

            // Create the StreamWriter
            streamWriter = new StreamWriter(path, false);

            // Csv writes one extra header line (Culture Info), so its declared header size is 8
            // and text's is 7.
            if (fileFormat == fileFormats[0].ToLower(CultureInfo.InvariantCulture))
            {
                message = "Header" + delim + "Size:  " + headerSize;
            }
            else
            {
                message = "Header" + delim + "Size:  " + (headerSize - 1);
            }
            
            streamWriter.WriteLine(message);
			message = "Version:  " + version;
			streamWriter.WriteLine(message);
			// Float division; a scanRate of 0 makes this print Infinity rather than throw, e.g.
			// 100 Hz prints 0.01.
			message = "Sampling" + delim + "Interval:  " + (1 / scanRate);
			streamWriter.WriteLine(message);
			message = "Sampling" + delim + "Rate:  " + scanRate;
			streamWriter.WriteLine(message);
			message = "Sample" + delim + "Count:  " + numberOfScans;
			streamWriter.WriteLine(message);
			message = "Device" + delim + "Serial" + delim + "Number:  0";
			streamWriter.WriteLine(message);
            if (fileFormat == fileFormats[0].ToLower(CultureInfo.InvariantCulture))
            {
                // Values below are formatted with the current culture, so the culture name is
                // recorded for readers of the file.
                message = "Culture" + delim + "Info:  " + ci.Name;
                streamWriter.WriteLine(message);
            }
            
            string sampleNumber = "Sample";
            string number = "Number";
            string dateTime = "Date/Time";
            string events = "Events";

            if (fileFormat == fileFormats[1].ToLower(CultureInfo.InvariantCulture))
            {
                message = sampleNumber + delim + number + dataDelimiter + dateTime.PadLeft(dateTime.Length + 1);
            }
            else
            {
                message = sampleNumber + delim + number + dataDelimiter + dateTime;
            }

			// Add in all our headers..
			for (int i=0;i<channelNames.Length;i++)
			{
                if (fileFormat == fileFormats[1].ToLower(CultureInfo.InvariantCulture))
                {
                    message = message + dataDelimiter + channelNames[i].PadLeft(channelNames[i].Length + 1);
                }
                else
                {
				    message = message + dataDelimiter + channelNames[i];
                }
			}
			
            if (fileFormat == fileFormats[1].ToLower(CultureInfo.InvariantCulture))
            {
                message = message + dataDelimiter + events.PadLeft(events.Length + 1);
            }
            else
            {
                message = message + dataDelimiter + events;
            }
			
			streamWriter.WriteLine(message);

            // precision 3 gives "0.000", so 1.5 is written as 1.500; precision 0 gives "0." with
            // no fraction digits.
            string useConstsFormat = "0." + new string('0', precision);
            string scanValue = String.Empty;

			// Rows run from startScanIndex for numberOfScans rows; timestamps and the buffer's
			// second dimension must cover that range.
			for (int i = startScanIndex; i < startScanIndex+numberOfScans;i++)
			{
				// Timestamps are DateTime ticks, so each value must lie in the range DateTime
				// accepts.
				scanDateTime = new DateTime(timestamps[i]);

                if (fileFormat == fileFormats[1].ToLower(CultureInfo.InvariantCulture))
                {
                    // Text rows right-align the one-based sample number in a ten-character field;
                    // csv writes it unpadded.
                    message = string.Format(CultureInfo.InvariantCulture, "{0,10:0}", i + 1) + dataDelimiter + scanDateTime.ToString(dateTimeFormatString, DateTimeFormatInfo.InvariantInfo);
                }
                else
                {
				    message = string.Format(CultureInfo.InvariantCulture, "{0}", i + 1)  + dataDelimiter + scanDateTime.ToString(dateTimeFormatString, DateTimeFormatInfo.InvariantInfo);
                }

				for (int j=0;j<channelNames.Length;j++)
				{
                    // The buffer is indexed [channel, scan], and formatting uses the current
                    // culture, so the decimal separator follows ci.
                    scanValue = scanDataBuffer[j, i].ToString(useConstsFormat);
                    message = message + dataDelimiter + scanValue.PadLeft(scanValue.Length + 1);
				}
                if (memoList != null)
                {
                //add memo events
                    for (int memoIndex = 0; memoIndex < memoList.Count; memoIndex++)
                    {
                        Memo memo = memoList[memoIndex];
                        //print memo if the scan count is 0 and we're about to print the first scan
                        if ((memo.scanCount == 0) && (i == 0))
                        {
                            scanValue = memo.label;
                            message = message + dataDelimiter + scanValue.PadLeft(scanValue.Length + 1);
                        }
                        //otherwise, print the memo if it belongs on the current scan row
                        else if((memo.scanCount) == (i + 1))
                        {
                            scanValue = memo.label;
                            message = message + dataDelimiter + scanValue.PadLeft(scanValue.Length + 1);

                            // Only User and DaqError memos write their comment, and only when it
                            // is not empty.
                            if ((memo.memoType == MemoType.User) || (memo.memoType == MemoType.DaqError))
                            {
                                if (memo.comment != String.Empty)
                                {
                                    scanValue = memo.comment;
                                    message = message + dataDelimiter + scanValue.PadLeft(scanValue.Length + 1);
                                }
                            }
                        }
                    }
                }
				streamWriter.WriteLine(message);
			}

			// The writer is closed here but the field still holds it; Close() later only repeats
			// the close and clears the field.
			streamWriter.Close();
		}
	}
}
