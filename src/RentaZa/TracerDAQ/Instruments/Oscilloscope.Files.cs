/*
 * Moves the oscilloscope's captured samples and settings to and from disk. ExportData passes the
 * sample buffer and per-sample timestamps to an export module. SaveData writes a history file by
 * calling SaveConfig for the settings and then UpdateData to append the samples. RecallConfig
 * reads such a file back into the live settings. Saved files start with the configType string, a
 * long holding the total file length and a long holding the offset where sample data begins; both
 * longs are written as zero and back-patched at the end. ExportData, SaveData and RecallConfig
 * hold refreshMutex while they touch the shared buffers and settings.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
	public partial class Oscilloscope : Graph, IOwner
	{
		/// <summary>
		/// Writes the current sample buffer through the internal export module or, in the
		/// Professional edition, a custom module. The module is chosen by where fileFormatClone
		/// sits in fileFormatList: indexes below the internal module's format count go to the
		/// internal module and higher ones to the custom module. Returns false after raising an
		/// error event when there is no data or no custom module, or when the module throws.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		protected override bool ExportData(string path) 
		{
			refreshMutex.WaitOne();
			if (Instrument.m_edition == Edition.Professional)
			{
				// Only an explicit path is checked here; with an empty path, fileFormatClone is
				// reset from FileFormat further down before the module is chosen.
				if ((path != null && path.Length > 0) && 
					exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone)>=exportEngine.internalModule.GetFileFormats().Length && exportEngine.customModuleClone == null)
				{
					refreshMutex.ReleaseMutex(); 
					OnInstrumentErrorOccurred(InstrumentErrorCodes.NoCustomExportModuleError, "Data Export Error.\n\nError Message: No custom export module detected.", ErrorAction.NoAction);
					return false;
				}
			}
			if (dataBufferClone == null) 
			{
				refreshMutex.ReleaseMutex();
				OnInstrumentErrorOccurred(InstrumentErrorCodes.NoExportDataError, "Data Export Error.\n\nError Message: No data currently available for export.", ErrorAction.NoAction);
				return false;
			}
            
			// Dimension 1 of dataBufferClone is the sample index and dimension 0 the channel, so
			// counter is the number of samples per channel.
			int counter = dataBufferClone.GetLength(1);
			string deliniator = "";
			// CSV files use the current culture's list separator instead of the configured
			// delimiter, so the separator follows the regional settings.
			if (exportEngine.fileFormat.ToLower(CultureInfo.InvariantCulture) == "csv")
			{
				deliniator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			}
			else
			{
				switch (exportEngine.delimiter)
				{
					case Delimiter.Comma:
						deliniator = ","; break;
					case Delimiter.Space:
						deliniator = " "; break;
					case Delimiter.Tab:
						deliniator = "\t"; break;
					// Any Delimiter value other than Comma, Space or Tab falls back to a
					// semicolon.
					default:
						deliniator = ";"; break;
				}
			}
            
			// channelNames is reallocated only when the channel count changed, and timestamps only
			// when it is too short, so timestamps may be longer than counter; the modules receive
			// counter as the length to use.
			if (channelNames == null || channelNames.GetLength(0) != channelGroup.numberOfChannelsClone)
			{
				channelNames = new string[channelGroup.numberOfChannelsClone];

			}
			if (timestamps == null || timestamps.Length < counter)
			{
				timestamps = new long[counter];
			}

			int i;
            
			for (i = 0; i < counter; i++)
			{
				// Each timestamp is the scan start plus i sample periods in 100 ns ticks: at
				// scanRateClone 1000, sample 3 is 1e7*3/1000 = 30000 ticks, or 3 ms, after the
				// start.
				timestamps[i] = scanStartTime.Ticks+(long)(1e7*((double)i/scanRateClone));
			}
			for (i = 0; i < channelGroup.numberOfChannelsClone; i++)
			{
				channelNames[i] = channelGroup.channel[i].name;
			}
			try
			{
				// With no path, a name is built in exportFolder from the first sample's timestamp,
				// with underscores instead of colons in the time so it is a valid Windows file
				// name, and the format as extension.
				if (path == null || path.Length == 0)
				{
					if (!Directory.Exists(exportFolder))
					{
						Directory.CreateDirectory(exportFolder);
					}
					// FileFormat is copied into fileFormatClone so the file extension and the
					// module choice below use the same format.
					exportEngine.fileFormatClone = exportEngine.FileFormat;
					path = exportFolder + "\\" + new DateTime(timestamps[0]).ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo) + "." + exportEngine.fileFormatClone;
				}
				// Same index rule as the check at the top: a format index past the internal
				// module's list selects the custom module, which is only called in the
				// Professional edition.
				if (exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone) < exportEngine.internalModule.GetFileFormats().Length)
				{
					exportEngine.internalModule.ProcessData(path, exportEngine.fileFormatClone, channelNames, timestamps, deliniator, dataBufferClone, 0, counter, scanRateClone, precision, null); 
				}
				else if (Instrument.m_edition == Edition.Professional)
				{
					exportEngine.customModuleClone.ProcessData(path, exportEngine.fileFormatClone, channelNames, timestamps, deliniator, dataBufferClone, 0, counter, scanRateClone, precision, null);
				}
			}
			catch (Exception ex)
			{
				// The mutex is released first, then the module picked by the same index rule is
				// closed before the error is reported.
				refreshMutex.ReleaseMutex();
				if (exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone) < exportEngine.internalModule.GetFileFormats().Length)
				{
					exportEngine.internalModule.Close();
				}
				else if (Instrument.m_edition == Edition.Professional)
				{
					exportEngine.customModuleClone.Close();
				}
				OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
			refreshMutex.ReleaseMutex();
			return true;
		}

		/// <summary>
		/// Public entry point for saving a history file to a caller-chosen path; it rejects an
		/// empty path, then delegates to the two-argument overload without generating a name.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		public override bool SaveData(string path)
		{
			if (path == null || path.Length == 0)
			{
				OnInstrumentErrorOccurred(InstrumentErrorCodes.PathInvalid, "Data Save Error.\n\nError Message: Invalid path specified.", ErrorAction.NoAction);
				return false;
			}
			// historyExtension is appended unless the last four characters already match it,
			// ignoring case; paths shorter than four characters always get it.
			if (path.Length < 4 || String.Compare(path.Substring(path.Length-4,4), historyExtension, true, CultureInfo.InvariantCulture) != 0)
			{
				path += historyExtension;
			}
			return SaveData(path, false);
		}

		/// <summary>
		/// Writes the settings and then the samples to one file while holding refreshMutex, so code
		/// that takes the same mutex cannot change the buffers between the two steps. When
		/// generateName is true, the given path is ignored and a name in historyFolder is built
		/// from scanStartTime.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		protected bool SaveData(string path, bool generateName)
		{
			refreshMutex.WaitOne();
			if (dataBufferClone == null) 
			{
				refreshMutex.ReleaseMutex();
				OnInstrumentErrorOccurred(InstrumentErrorCodes.NoDataToSaveError, "Data Save Error.\n\nError Message: No data currently available for save.", ErrorAction.NoAction);				
				return false;
			}
			if (generateName)
			{
				// Same underscore pattern as export names, taken from scanStartTime instead of the
				// first timestamp.
				path = historyFolder + "\\" + scanStartTime.ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo) + historyExtension;
			}

			bool result = true;
			// SaveConfig recreates the file and records where sample data should start; UpdateData
			// needs both, so it runs only if SaveConfig succeeded. Each raises its own error event
			// on failure.
			result = SaveConfig(path);
			if (result)
			{
				result = UpdateData(path);
			}
			refreshMutex.ReleaseMutex();
			return result;
		}

		/// <summary>
		/// Appends the sample block at the data offset that SaveConfig stored in the header: the
		/// chunkData tag, the scan start in ticks, an int sample count, then every channel's value
		/// for sample 0, then for sample 1, and so on. The count is written as 0 first and patched
		/// after the loop, then the header's file length is rewritten to cover the new data.
		/// Returns false without an error event when the file does not exist.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		private bool UpdateData(string path)
		{
			FileStream fileStream = null;
			try
			{
				if (!File.Exists(path)) return false;

				// Opening a read-only file for writing would fail, so its attributes are replaced
				// with Archive alone first.
				if ((File.Exists(path) && ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)))
				{
					File.SetAttributes(path, FileAttributes.Archive);
				}
				int counter = 0;
				fileStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
				BinaryWriter binaryWriter = new BinaryWriter(fileStream);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				// Skips the configType string (one length byte plus its characters, which holds
				// while configType encodes to fewer than 128 single-byte characters) and the
				// file-length long, reads the stored data offset and jumps there.
				fileStream.Position = (configType.Length+1+sizeof(long));
				fileStream.Position = binaryReader.ReadInt64();
				long position = fileStream.Position;
				binaryWriter.Write(chunkData); 
				binaryWriter.Write(scanStartTime.Ticks);
				binaryWriter.Write(counter);
				int i, j;
				if (dataBufferClone != null)
				{
					for (i = 0; i<dataBufferClone.GetLength(1); i++)
					{
						for (j = 0; j<channelGroup.numberOfChannelsClone; j ++)
						{
							binaryWriter.Write(dataBufferClone[j,i]);
						}
					}
					counter=dataBufferClone.GetLength(1);
				}
				// Seeks back to the count placeholder: the chunkData string takes its length plus
				// one prefix byte and 8 bytes of ticks follow, under the same single-byte-length
				// rule as above.
				fileStream.Position = position+chunkData.Length+1+8;
				binaryWriter.Write(counter);
				// Patches the total file length into the header slot right after configType so
				// RecallConfig's length check accepts the larger file.
				fileStream.Position = configType.Length + 1;
				binaryWriter.Write(fileStream.Length);
				fileStream.Close();
				fileStream = null;
			}
			catch (Exception ex)
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				fileStream = null;
				OnTryCatchErrorOccurred("Data Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Recreates the file at path and writes every setting chunk in a fixed order that
		/// RecallConfig reads back field by field, so any field added, removed or retyped here must
		/// change there at the same place. Fields that are used only in the Professional edition
		/// are written as placeholder values of the same types in other editions, keeping the
		/// layout identical.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		protected override bool SaveConfig(string path)
		{
			FileStream fileStream = null;
			BinaryWriter binaryWriter = null;
			try
			{
				if ((File.Exists(path) && ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)))
				{
					File.SetAttributes(path, FileAttributes.Archive);
				}
				// FileMode.Create truncates any existing file, so a history file's old samples are
				// discarded along with its settings.
				fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
				binaryWriter = new BinaryWriter(fileStream);
				binaryWriter.Write(configType);
				// Placeholders for the total file length and the sample data offset, both
				// back-patched at the end.
				binaryWriter.Write((long)0);
				binaryWriter.Write((long)0);
				binaryWriter.Write((int)Instrument.m_edition);
				binaryWriter.Write(chunkVerNu);
				// Format version 1; RecallConfig refuses files whose version is greater than 1.
				binaryWriter.Write(1f);
				binaryWriter.Write(chunkConfg);
				binaryWriter.Write(ForeColor.Name);
				binaryWriter.Write(ForeColor.ToArgb());
				binaryWriter.Write(BackColor.Name);
				binaryWriter.Write(BackColor.ToArgb());
				binaryWriter.Write(selectionTime);
				binaryWriter.Write((int)this.ColorScheme);
				binaryWriter.Write((int)BorderStyle);
				binaryWriter.Write(contrastFactor);
				binaryWriter.Write(scanRate); 
				binaryWriter.Write((int)dataSourceClone);
				binaryWriter.Write(hotspotEnabled); 
				binaryWriter.Write((int)snapshotFileFormat);
				binaryWriter.Write((int)exportEngine.delimiter); 
				binaryWriter.Write(exportEngine.FileFormatIndex);
				binaryWriter.Write((int)triggerSource);                
				binaryWriter.Write(configFolder);
				binaryWriter.Write(historyFolder);
				binaryWriter.Write(exportFolder);
				binaryWriter.Write(snapshotFolder);
            
				binaryWriter.Write(chunkMatCh);
				// Other editions write the same five fields with neutral values so a reader can
				// skip them by type.
				if (Instrument.m_edition == Edition.Professional)
				{
					binaryWriter.Write(mathChannel.enabled);
					binaryWriter.Write(mathChannel.color.Name);
					binaryWriter.Write(mathChannel.color.ToArgb());
					binaryWriter.Write((int)mathChannel.plotStyle);
					binaryWriter.Write(mathChannel.FunctionIndex);
				}
				else
				{
					binaryWriter.Write(false);
					binaryWriter.Write(Color.Black.Name);
					binaryWriter.Write(Color.Black.ToArgb());
					binaryWriter.Write(0); 
					binaryWriter.Write(0);
				}
				binaryWriter.Write(chunkTBase);
				binaryWriter.Write((int)timebase.scale); 
				binaryWriter.Write(chunkChans);
				binaryWriter.Write(channelGroup.numberOfChannelsClone);
				binaryWriter.Write(maxChannels);
				int i; // looping counter
				// All maxChannels slots are written, enabled or not, after both the active channel
				// count and maxChannels, so a reader can skip slots it cannot hold.
				for (i = 0; i < maxChannels; i++)
				{
					binaryWriter.Write(channelGroup.channel[i].name);
					binaryWriter.Write(channelGroup.channel[i].enabled);
					binaryWriter.Write(channelGroup.channel[i].units);
					binaryWriter.Write(channelGroup.channel[i].measure);
					binaryWriter.Write((int)channelGroup.channel[i].scale);
					binaryWriter.Write(channelGroup.channel[i].color.Name);
					binaryWriter.Write(channelGroup.channel[i].color.ToArgb());
					binaryWriter.Write((int)channelGroup.channel[i].plotStyle);
					binaryWriter.Write(channelGroup.channel[i].position);
					binaryWriter.Write(channelGroup.channel[i].triggerLevel);
					binaryWriter.Write(channelGroup.channel[i].triggerYDelta);
					binaryWriter.Write(channelGroup.channel[i].triggerXPosition);
					binaryWriter.Write((int)channelGroup.channel[i].triggerSlope);
					binaryWriter.Write((int)channelGroup.channel[i].triggerMode);
					binaryWriter.Write((int)channelGroup.channel[i].probe);
					if (Instrument.m_edition == Edition.Professional)
					{
						binaryWriter.Write(channelGroup.channel[i].recall);
						binaryWriter.Write(channelGroup.channel[i].refLength);
						binaryWriter.Write(channelGroup.channel[i].refPosition);
						binaryWriter.Write(channelGroup.channel[i].refScale);
						binaryWriter.Write(channelGroup.channel[i].refTimebase);
						binaryWriter.Write(channelGroup.channel[i].refBaseColor.ToArgb());
						binaryWriter.Write((int)channelGroup.channel[i].refPlotStyle);
						if (channelGroup.channel[i].refLength > 0)
						{
							int j;	// looping counter
							// The loop runs to refLength inclusive, so refLength + 1 points are
							// stored; a refLength of 3 writes four points.
							for (j = 0; j <= channelGroup.channel[i].refLength; j++)
							{
								binaryWriter.Write(channelGroup.channel[i].refX[j]);
								binaryWriter.Write(channelGroup.channel[i].refY[j]);
								binaryWriter.Write(channelGroup.channel[i].refZ[j]);
								binaryWriter.Write(channelGroup.channel[i].refColor[j].ToArgb());
							}
						}
					}
					else
					{
						// Placeholder matching the Professional reference-trace header, with a
						// length of 0 so no points follow.
						binaryWriter.Write(false);
						binaryWriter.Write(0);
						binaryWriter.Write(0f);
						binaryWriter.Write("");
						binaryWriter.Write("");
						binaryWriter.Write(Color.Black.ToArgb());
						binaryWriter.Write(0);
					}
				}
				binaryWriter.Write(chunkMarks);
				binaryWriter.Write(maxMarkers);
				int k; // looping counter
				for (k = 0; k < maxMarkers; k++)
				{
					binaryWriter.Write(markerGroup.marker[k].enabled);
					binaryWriter.Write(markerGroup.marker[k].color.Name);
					binaryWriter.Write(markerGroup.marker[k].color.ToArgb());
					binaryWriter.Write(markerGroup.marker[k].position);
					binaryWriter.Write((int)markerGroup.marker[k].orientation);
				}
				binaryWriter.Write(chunkDaqHw);
				binaryWriter.Write(daqSettings.filter.allowAI);
				binaryWriter.Write(daqSettings.filter.allowTI);
				binaryWriter.Write(daqSettings.filter.allowDI);
				binaryWriter.Write(daqSettings.filter.allowCI);
				binaryWriter.Write(daqSettings.filter.allowAO);
				binaryWriter.Write(daqSettings.filter.allowDO);
				binaryWriter.Write(daqSettings.filter.allowCO);
				binaryWriter.Write(daqSettings.filter.allowHT);
				// The DAQ module's own config is stored as a raw byte block preceded by its
				// length, capped at configStreamMaxLength; a null stream is stored as length 0
				// with no bytes.
				Stream stream = daqSettings.moduleClone.GetConfigStream();
				int length = 0;
				if (stream != null) 
				{
					length = Math.Min(daqSettings.configStreamMaxLength, (int)stream.Length);
				}
				binaryWriter.Write(length);
				if (length > 0) 
				{
					byte[] configStreamData = new byte[daqSettings.configStreamMaxLength];
					stream.Position = 0;
					stream.Read(configStreamData, 0, length);
					binaryWriter.Write(configStreamData, 0, length);
				}
				
				// The custom module's block is written last, right where sample data will begin,
				// and only when the control is not showing history data; RecallConfig applies the
				// same test when reading.
				if (customApplicationConfigModule != null && this.DataSource != DataSource.History)
				{
					customApplicationConfigModule.SaveApplicationConfig(binaryWriter);
				}

				// pos is where the settings end and where UpdateData will start writing samples;
				// it goes into the second header long, after the total length.
				long pos = fileStream.Position;
				fileStream.Position = configType.Length+1;
				binaryWriter.Write(fileStream.Length);
				binaryWriter.Write(pos);
				fileStream.Close();
				fileStream = null;
			}
			catch (Exception ex)
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				fileStream = null;
				OnTryCatchErrorOccurred("Config Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reloads settings kept between sessions: the native copy from the temporary directory, or
		/// the user copy named configId in configFolder. Nothing happens in design mode, for a
		/// native load before the first paint, or when the file is missing.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		protected override void RecallConfig(bool userConfig)
		{
			if (this.DesignMode || (!firstPaintExecuted && !userConfig)) return;
			string path;
			if (!userConfig) 
			{
				path = m_TempDirectory+"\\" + configName + configExtension;
			}
			else
			{
				path = configFolder+"\\" + configId + configExtension;
			}
			if (!File.Exists(path))
			{
				return;
			}
			// The bool picks ConfigHandling.User or Native; neither is History, so every setting
			// in the file is applied.
			RecallConfig(path, (userConfig?ConfigHandling.User:ConfigHandling.Native));
		}

		/// <summary>
		/// Loads the settings at the start of a history file, which has the layout SaveConfig
		/// writes, using Native handling.
		/// </summary>
		protected override bool RecallConfigFromHistoryFile(string path)
		{
			if (!File.Exists(path)) return false;
            return RecallConfig(path, ConfigHandling.Native);
		}

		/// <summary>
		/// Reads a file written by SaveConfig and applies its settings in the same field order,
		/// after checking the type tag, the stored total length against the real length, and that
		/// the version is no higher than 1. Under ConfigHandling.History, data source, hotspot,
		/// snapshot and export options, folders and markers are read and discarded, and the DAQ
		/// chunk is not read. Returns false silently for a missing file, and after an error event
		/// for a bad tag, length or version or any exception while reading.
		/// </summary>
		[Obfuscation(Feature="default", Exclude=false, StripAfterObfuscation=false)]
		private bool RecallConfig(string path, ConfigHandling configHandling)
		{
			if (!File.Exists(path)) return false;
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			string match="";
			int colorArgb=0;
			
			try
			{
				// Taken as the first step inside try, so failures while opening or reading reach
				// the catch, which releases it.
				refreshMutex.WaitOne();
				fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
				binaryReader = new BinaryReader(fileStream);
				// A wrong tag, a length mismatch or a newer version each close the reader, release
				// the mutex and report an error whose code and text name a log file under History
				// handling and a config file otherwise.
				if (binaryReader.ReadString() != configType)
				{
					binaryReader.Close(); 
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ConfigFileFormatInvalid, "The config file has an invalid format for this device.", ErrorAction.NoAction);						
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LogFileFormatInvalid, "The log file has an invalid format for this device.", ErrorAction.NoAction);						
					}
					return false;
				}
				// The stored length is back-patched only after all chunks are written, so a
				// truncated file or one still holding the placeholder 0 fails here.
				if (binaryReader.ReadInt64() != fileStream.Length)
				{
					binaryReader.Close(); 
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ConfigFileCorrupt, "The config file is corrupted.", ErrorAction.NoAction);						
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LogFileCorrupt, "The log file is corrupted.", ErrorAction.NoAction);						
					}
					return false;
				}
				// Skips the data offset, the edition and the version chunk tag to reach the
				// version number.
				binaryReader.ReadInt64();
				binaryReader.ReadInt32();
				binaryReader.ReadString();
				if (1f < binaryReader.ReadSingle())
				{
					binaryReader.Close(); 
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ConfigFileVersionInvalid, "The config file version is unsupported by this device.\nPlease update the control to the latest version.", ErrorAction.NoAction);						
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LogFileVersionInvalid, "The log file version is unsupported by this device.\nPlease update the control to the latest version.", ErrorAction.NoAction);						
					}
					return false;
				}

				bool reset = false;
				// Chunk tags like this one are read and ignored; only the position they take
				// matters.
				binaryReader.ReadString();
				match = binaryReader.ReadString();
				colorArgb = binaryReader.ReadInt32();
				// A colour stored under a known name is restored by that name, so named and system
				// colours stay named; any other falls back to the stored ARGB value. Every colour
				// below uses the same rule.
				if (Color.FromName(match).IsKnownColor)
				{
					ForeColor = Color.FromName(match);
				}
				else
				{
					ForeColor = Color.FromArgb(colorArgb);
				}
				match = binaryReader.ReadString();
				colorArgb = binaryReader.ReadInt32();
				if (Color.FromName(match).IsKnownColor) 
				{
					BackColor = Color.FromName(match);
				}
				else
				{
					BackColor = Color.FromArgb(colorArgb);
				}
				selectionTime = binaryReader.ReadSingle();
				colorScheme = (ColorScheme)binaryReader.ReadInt32();
				BorderStyle = (BorderStyle)binaryReader.ReadInt32();
				contrastFactor = binaryReader.ReadSingle();
				// A changed scan rate sets reset and is clamped to maxScanRateLimit: with a limit
				// of 1000 and a stored 2000, scanRate becomes 1000 and reset is set even if
				// scanRate already was 1000.
				float cfgScanRate = binaryReader.ReadSingle();
				if (!(scanRate == cfgScanRate))
				{
					reset = true;
					scanRate = Math.Min(cfgScanRate, maxScanRateLimit);
				}
				// Under History handling these values are still read, only to keep the reader
				// aligned with the layout.
				if (configHandling != ConfigHandling.History) 
				{
					dataSource = (DataSource)binaryReader.ReadInt32();
				} 
				else 
				{             
					binaryReader.ReadInt32();
				}
				if (configHandling != ConfigHandling.History) 
				{
					hotspotEnabled = binaryReader.ReadBoolean();
				} 
				else 
				{             
					binaryReader.ReadBoolean();
				}
				if (configHandling != ConfigHandling.History) 
				{
					snapshotFileFormat = (ImageFileFormat)binaryReader.ReadInt32();
				} 
				else 
				{             
					binaryReader.ReadInt32();
				}
				if (configHandling != ConfigHandling.History) 
				{
					exportEngine.delimiter = (Delimiter)binaryReader.ReadInt32();
				} 
				else 
				{             
					binaryReader.ReadInt32();
				}                
				if (configHandling != ConfigHandling.History) 
				{
					exportEngine.FileFormatIndex = binaryReader.ReadInt32();
				} 
				else 
				{             
					binaryReader.ReadInt32();
				}                
				int cfgSource = binaryReader.ReadInt32();
				// A source not defined in TriggerSource, or a channel source from 0 up to
				// Channel47 that is at or above maxChannels, falls back to None. This keeps a
				// file from a larger device from pointing at a missing channel.
				if (!Enum.IsDefined(typeof(TriggerSource), cfgSource) || (cfgSource >= 0 && cfgSource <= (int)TriggerSource.Channel47 && cfgSource >= maxChannels))
				{
					cfgSource = (int)TriggerSource.None;
				}
				// The trigger source is applied under every handling, and a change sets reset.
				if ((int)triggerSource != cfgSource)
				{
					reset = true;
					triggerSource = (TriggerSource)cfgSource;
				}                
				if (configHandling != ConfigHandling.History) 
				{
					configFolder = binaryReader.ReadString();
					historyFolder = binaryReader.ReadString();
					exportFolder = binaryReader.ReadString();
					snapshotFolder = binaryReader.ReadString();
				} 
				else 
				{
					binaryReader.ReadString();
					binaryReader.ReadString();
					binaryReader.ReadString();
					binaryReader.ReadString();
				}
				binaryReader.ReadString();
				if (Instrument.m_edition == Edition.Professional)
				{
					mathChannel.enabled = binaryReader.ReadBoolean();
					match = binaryReader.ReadString();
					colorArgb = binaryReader.ReadInt32();
					if (Color.FromName(match).IsKnownColor)
					{
						mathChannel.color = Color.FromName(match);
					}
					else
					{
						mathChannel.color = Color.FromArgb(colorArgb);
					}
					mathChannel.plotStyle = (PlotStyle)binaryReader.ReadInt32();
					mathChannel.FunctionIndex = binaryReader.ReadInt32();
				}
				else
				{
					binaryReader.ReadBoolean();
					binaryReader.ReadString();
					binaryReader.ReadInt32();
					binaryReader.ReadInt32();
					binaryReader.ReadInt32();
				}
				binaryReader.ReadString();
				TimebaseScale cfgTimeBaseScale = (TimebaseScale)binaryReader.ReadInt32();
				if (!(timebase.scale == cfgTimeBaseScale))
				{
					reset = true;
					timebase.scale = cfgTimeBaseScale;
				}
				binaryReader.ReadString();
				// The channel count in use is capped at this device's maxChannels: a file with 16
				// channels read by a device with maxChannels 8 uses 8.
				channelGroup.numberOfChannelsCfg = binaryReader.ReadInt32();
				channelGroup.maxChannelsCfg = binaryReader.ReadInt32();
				channelGroup.numberOfChannels = Math.Min(maxChannels, channelGroup.numberOfChannelsCfg);
				int j;	// looping counter
				// Every stored slot must be consumed to stay aligned; slots past maxChannels are
				// read and dropped in the else branch below.
				for (j = 0; j < channelGroup.maxChannelsCfg; j++)
				{
					if (j < maxChannels) 
					{
						channelGroup.channel[j].name = binaryReader.ReadString();
						channelGroup.channel[j].enabled = binaryReader.ReadBoolean();
						channelGroup.channel[j].Units = binaryReader.ReadString();
						channelGroup.channel[j].measure = binaryReader.ReadBoolean();
						channelGroup.channel[j].scale = (ChannelScale)binaryReader.ReadInt32();
						match = binaryReader.ReadString();
						colorArgb = binaryReader.ReadInt32();
						if (Color.FromName(match).IsKnownColor)
						{
							channelGroup.channel[j].color = Color.FromName(match);
						}
						else
						{
							channelGroup.channel[j].color = Color.FromArgb(colorArgb);
						}
						channelGroup.channel[j].plotStyle = (PlotStyle)binaryReader.ReadInt32();
						channelGroup.channel[j].position = binaryReader.ReadSingle();
						float cfgLevel = binaryReader.ReadSingle();
						// A changed trigger level, slope or mode sets reset, as does a changed
						// timebase scale above; other channel fields are applied without one.
						if (!(channelGroup.channel[j].triggerLevel == cfgLevel))
						{
							reset = true;
							channelGroup.channel[j].triggerLevel = cfgLevel;
						}
						channelGroup.channel[j].triggerYDelta = binaryReader.ReadSingle();
						channelGroup.channel[j].triggerXPosition = binaryReader.ReadSingle();
						Slope cfgSlope = (Slope)binaryReader.ReadInt32();
						if (channelGroup.channel[j].triggerSlope != cfgSlope)
						{
							reset = true;
							channelGroup.channel[j].triggerSlope = cfgSlope;
						}
						TriggerMode cfgMode = (TriggerMode)binaryReader.ReadInt32();
						if (channelGroup.channel[j].triggerMode != cfgMode)
						{
							reset = true;
							channelGroup.channel[j].triggerMode = cfgMode;
						}
						channelGroup.channel[j].probe = (Probe)binaryReader.ReadInt32();
						if (Instrument.m_edition == Edition.Professional)
						{
							channelGroup.channel[j].recall = binaryReader.ReadBoolean();
							channelGroup.channel[j].refLength = binaryReader.ReadInt32();
							channelGroup.channel[j].refPosition = binaryReader.ReadSingle();
							channelGroup.channel[j].refScale = binaryReader.ReadString();
							channelGroup.channel[j].refTimebase = binaryReader.ReadString();
							channelGroup.channel[j].refBaseColor = Color.FromArgb(binaryReader.ReadInt32());
							channelGroup.channel[j].refPlotStyle = (PlotStyle)binaryReader.ReadInt32();
							// Points are read only after the range check: refLength + 1 points are
							// stored, so refLength must be below each array's length; with arrays
							// of 1000 entries the largest accepted value is 999. An out-of-range
							// value is cleared to 0 and the exception ends the whole recall
							// through the catch.
							if (channelGroup.channel[j].refLength > 0)
							{  
								OnDisplayPaint(null, null);//to create device and line vertex buffer 
								if (channelGroup.channel[j].refLength >= channelGroup.channel[j].refX.Length ||
									channelGroup.channel[j].refLength >= channelGroup.channel[j].refY.Length ||
									channelGroup.channel[j].refLength >= channelGroup.channel[j].refZ.Length ||
									channelGroup.channel[j].refLength >= channelGroup.channel[j].refColor.Length)
								{
									channelGroup.channel[j].refLength = 0;
									throw new InvalidDataException("The reference trace length is out of range.");
								}
								channelGroup.channel[j].store = true;
								int k;	// looping counter
								for (k = 0; k <= channelGroup.channel[j].refLength; k++)
								{
									channelGroup.channel[j].refX[k] = binaryReader.ReadSingle();
									channelGroup.channel[j].refY[k] = binaryReader.ReadSingle();
									channelGroup.channel[j].refZ[k] = binaryReader.ReadSingle();
									channelGroup.channel[j].refColor[k] = Color.FromArgb(binaryReader.ReadInt32());
								}
								VertexBuffer cfgRef = channelGroup.channel[j].refData;
								CustomVertex.PositionColored[] refVerts = (CustomVertex.PositionColored[])cfgRef.Lock(0, 0);
								int l;	// looping counter
								// The vertex buffer is filled for the full array length, not only
								// the recalled points, so entries past refLength keep what the
								// arrays already held. Points whose colour equals refBaseColor get
								// Utility.ColorBlending of the channel colour and BackColor at
								// 0.5; every other point gets BackColor.
								for (l = 0; l < channelGroup.channel[j].refX.Length; l++)
								{
									refVerts[l].X = channelGroup.channel[j].refX[l];
									refVerts[l].Y = channelGroup.channel[j].refY[l];
									refVerts[l].Z = channelGroup.channel[j].refZ[l];					
									if (channelGroup.channel[j].refColor[l] == channelGroup.channel[j].refBaseColor)
									{
										refVerts[l].Color = Utility.ColorBlending(0.5f, channelGroup.channel[j].color, BackColor);
									}
									else
									{
										refVerts[l].Color = BackColor.ToArgb();
									}
								}
								// refBufferClone is created once, on the first recalled trace, and
								// kept locked.
								if (refBufferClone == null)
								{
									refBufferClone = new VertexBuffer(typeof(CustomVertex.PositionColored), maxCountPerScreen, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
									refCloneVerts = (CustomVertex.PositionColored[])refBufferClone.Lock(0, 0);
								}
								int m;	// looping counter
								// refCloneVerts is rewritten for each channel that has a reference
								// trace, so later channels overwrite earlier ones; refX.Length
								// must not exceed maxCountPerScreen, the vertex count of
								// refBufferClone.
								for (m = 0; m < channelGroup.channel[j].refX.Length; m ++)
								{
									refCloneVerts[m].X = channelGroup.channel[j].refX[m];
									refCloneVerts[m].Y = channelGroup.channel[j].refY[m];
									refCloneVerts[m].Z = channelGroup.channel[j].refZ[m];					
									if (channelGroup.channel[j].refColor[m] == channelGroup.channel[j].refBaseColor)
									{
										refCloneVerts[m].Color = Utility.ColorBlending(0.5f, channelGroup.channel[j].color, BackColor);
									}
									else
									{
										refCloneVerts[m].Color = BackColor.ToArgb();
									}
								}
								cfgRef.Unlock();
							}
						}
						else
						{
							// Other editions still read the Professional reference-trace fields
							// and points, so a file saved in either edition loads in both.
							binaryReader.ReadBoolean();
							int cfgRefLength = binaryReader.ReadInt32();
							binaryReader.ReadSingle();
							binaryReader.ReadString();
							binaryReader.ReadString();
							binaryReader.ReadInt32();
							binaryReader.ReadInt32();
							if (cfgRefLength > 0)
							{
								int k;	// looping counter
								for (k = 0; k <= cfgRefLength; k++)
								{
									binaryReader.ReadSingle();
									binaryReader.ReadSingle();
									binaryReader.ReadSingle();
									binaryReader.ReadInt32();
								}
							}
						}
					}    
					else 
					{
						// Skips a slot beyond this device's channel count by reading the same
						// fifteen setting fields, the seven reference-trace header fields and any
						// refLength + 1 points.
						binaryReader.ReadString();
						binaryReader.ReadBoolean();
						binaryReader.ReadString();
						binaryReader.ReadBoolean();
						binaryReader.ReadInt32();
						binaryReader.ReadString();
						binaryReader.ReadInt32();
						binaryReader.ReadInt32();
						binaryReader.ReadSingle();
						binaryReader.ReadSingle();
						binaryReader.ReadSingle();
						binaryReader.ReadSingle();
						binaryReader.ReadInt32();
						binaryReader.ReadInt32();
						binaryReader.ReadInt32();
						binaryReader.ReadBoolean();
						int cfgRefLength = binaryReader.ReadInt32();
						binaryReader.ReadSingle();
						binaryReader.ReadString();
						binaryReader.ReadString();
						binaryReader.ReadInt32();
						binaryReader.ReadInt32();
						if (cfgRefLength > 0) 
						{
							int k;	// looping counter
							for (k = 0; k <= cfgRefLength; k++) 
							{
								binaryReader.ReadSingle();
								binaryReader.ReadSingle();
								binaryReader.ReadSingle();
								binaryReader.ReadInt32();
							}
						}
					}
				}
				binaryReader.ReadString();
				markerGroup.maxMarkersCfg = binaryReader.ReadInt32();
				// Every stored marker is counted as configured; slots past maxMarkers, and all
				// slots under History handling, are read and discarded.
				markerGroup.numberOfMarkersCfg = markerGroup.maxMarkersCfg;
				int n;	// looping counter
				for (n = 0; n < markerGroup.maxMarkersCfg; n++)
				{
					if (n < maxMarkers && configHandling != ConfigHandling.History) 
					{
						markerGroup.marker[n].enabled = binaryReader.ReadBoolean();
						match = binaryReader.ReadString();
						colorArgb = binaryReader.ReadInt32();
						if (Color.FromName(match).IsKnownColor)
						{
							markerGroup.marker[n].color = Color.FromName(match);
						}
						else
						{
							markerGroup.marker[n].color = Color.FromArgb(colorArgb);
						}
						markerGroup.marker[n].position = binaryReader.ReadSingle();
						markerGroup.marker[n].orientation = (Orientation)binaryReader.ReadInt32();
					}
					else
					{
						binaryReader.ReadBoolean();
						binaryReader.ReadString();
						binaryReader.ReadInt32();
						binaryReader.ReadSingle();
						binaryReader.ReadInt32();
					}
				}
				// Under History handling the DAQ chunk is not read.
				if (configHandling != ConfigHandling.History) 
				{
					binaryReader.ReadString();
					daqSettings.filter.AllowAI = binaryReader.ReadBoolean();
					daqSettings.filter.AllowTI = binaryReader.ReadBoolean();
					daqSettings.filter.AllowDI = binaryReader.ReadBoolean();
					daqSettings.filter.AllowCI = binaryReader.ReadBoolean();
					daqSettings.filter.AllowAO = binaryReader.ReadBoolean();
					daqSettings.filter.AllowDO = binaryReader.ReadBoolean();
					daqSettings.filter.AllowCO = binaryReader.ReadBoolean();
					daqSettings.filter.AllowHT = binaryReader.ReadBoolean();
					int configStreamLength = binaryReader.ReadInt32();
					// The byte block is converted by the current DAQ module; a null result leaves
					// daqSettings.config unchanged.
					if (configStreamLength > 0) 
					{
						byte[] configStreamArray = binaryReader.ReadBytes(configStreamLength);
						MemoryStream configStream = new MemoryStream(configStreamArray);
						object cfg = daqSettings.moduleClone.ConvertStreamToConfig(configStream);
						if (cfg != null) 
						{
							daqSettings.config = cfg;
						}
					}
				}
				if (customApplicationConfigModule != null && this.DataSource != DataSource.History)
				{
					customApplicationConfigModule.RecallApplicationConfig(binaryReader);
				} 
				fileStream.Close();
				fileStream = null;
				// The mutex is released before OnPropertyChanged, so change handlers run without
				// it held.
				refreshMutex.ReleaseMutex();
				// Channel and marker enable states are always refreshed; PartialReset is added
				// when the scan rate, trigger source, timebase or a trigger setting changed, and
				// FullReset when the recalled data source differs from dataSourceClone.
				ChangeNature chg = ChangeNature.Generic | ChangeNature.ChannelEnable | ChangeNature.MarkerEnable;
				if (reset)
				{
					chg|=ChangeNature.PartialReset;
				}
				if (dataSource != dataSourceClone)
				{
					chg|=ChangeNature.FullReset;
				}
				OnPropertyChanged(chg);
			}
			catch (Exception ex)
			{
				// Releases the mutex and closes the stream if it is still open before the error
				// dialog is requested.
				refreshMutex.ReleaseMutex();
				if (fileStream != null)
				{
					fileStream.Close();
				}
				fileStream = null;
				OnTryCatchErrorOccurred("Config Recall Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
			return true;
		}
	}
}
