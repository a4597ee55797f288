/*
 * Saves a strip chart's settings to a tagged binary file and reads them back. SaveConfig writes a
 * header with two 64-bit placeholders, then chunks for display settings, timebase, channels,
 * markers, alarms, lanes and DAQ hardware, and finally seeks back to fill the placeholders with
 * the file length and end position. RecallConfig(string, ...) reads the same fields in the same
 * order, so the writer and the reader must change together. LogData calls SaveConfig before the
 * data and memo logs, and both LogData and the reader hold refreshMutex while they work. With
 * History handling the reader still reads every field but applies only appearance, scan rate,
 * timebase, channel, alarm and lane settings.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
#endregion
namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Implements a stip-chart plot area that supports real-time data acquisition.
	/// </summary>
	public partial class StripChart : Graph, IOwner
	{
		#region Methods

		/// <summary>
		/// Saves the data to the file.
		/// </summary>
		protected void LogData(string path, DateTime startTime, int startScanCount, int endScanCount, bool allowAppend, int scanCountOffset)
		{
			// Holds refreshMutex for the whole save; every return path below releases it,
			// including the early return for empty data.
			refreshMutex.WaitOne();
			// Incremented before the empty-data check, so a call that finds no data still counts.
			dataBlocksSavingCount += 1;

			// An endScanCount of zero means nothing was acquired; the error is raised only after
			// the mutex has been released.
			if(endScanCount==0)
			{
				refreshMutex.ReleaseMutex();		
				OnTryCatchErrorOccurred("Data Save Error.\n\nError Message: No data currently available for save.", ErrorAction.ShowErrorDialog);
				return;			
			}

            bool result = true;
			// When appending, the configuration is rewritten only if settings changed;
			// configChanged stays true after a failed save, so the next append tries again.
			if(allowAppend)
			{
				if(configChanged)
				{	//Save the configuration
					result = SaveConfig(path);
					configChanged = !result;
				}
			}
			else
				result = SaveConfig(path);

			// Each step runs only if the one before it succeeded, so a failed config write skips
			// both the data log and the memo log.
			if(result)
				result = UpdateDataLog(path, startTime, startScanCount, endScanCount, allowAppend);

			if(result)
				result = UpdateMemoLog(path, scanCountOffset);

			refreshMutex.ReleaseMutex();
		}


		/// <summary>
		/// Saves the configuration to the file.
		/// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		protected override bool SaveConfig(string path)
		{
			// Kept null until opened, so the catch block can tell whether there is a stream to
			// close.
			FileStream fs = null;
			BinaryWriter bin = null;
			try
			{
				// Opening a read-only file for writing would fail, so its attributes are first
				// replaced with Archive alone.
				if ((File.Exists(path)) && ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
					File.SetAttributes(path, FileAttributes.Archive);

				fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
				bin = new BinaryWriter(fs);

				//Header Begin
				bin.Write(configType);
				// Two placeholders for the file length and the end position; they are filled in
				// after all chunks have been written.
				bin.Write((long)0);      //startPointer
				bin.Write((long)0);      //endPointer

				// The edition and the chunk tag are read back only to advance the stream; the
				// reader checks just the version float that follows.
				bin.Write((int)Instrument.m_edition);
				bin.Write(chunkVerNu);
				// The reader refuses any file whose version is greater than 1.
				bin.Write((float)1);	//version

				//Chunk A
				bin.Write(chunkConfg);
				// Each color is stored as its name padded to 64 characters plus its ARGB value;
				// the reader trims the padding and uses the name when it is a known color.
				bin.Write(ForeColor.Name.PadRight(64));
                bin.Write(ForeColor.ToArgb());
				bin.Write(BackColor.Name.PadRight(64));
                bin.Write(BackColor.ToArgb());
               
				bin.Write(selectionTime);
				bin.Write((int)(ColorScheme));
				bin.Write((int)BorderStyle);
 
				bin.Write((int)countStyle);
				bin.Write(contrastFactor);
				// Stored as raw ticks, an 8-byte value.
				bin.Write(scanStartTime.Ticks);
				// The Clone fields are written here, while the reader assigns the stored values to
				// scanTimeSpan, scanRate, dataSource, triggerCount and triggerSource.
				bin.Write(scanTimeSpanClone);

				bin.Write(scanRateClone);
				bin.Write((int)(dataSourceClone));
				bin.Write(loggerEnabled);
				bin.Write(historyEditable);
				bin.Write(hotspotEnabled);
                bin.Write(displayMemos);
                bin.Write((int)playbackRate);
				bin.Write((int)(snapshotFileFormat));
                bin.Write((int)(exportEngine.delimiter));
				bin.Write(exportEngine.FileFormatIndex);
				bin.Write(scanTimeout);
				bin.Write(triggerCountClone);
				bin.Write((int)(triggerSourceClone));
				// Folders are padded to 512 characters, and the reader trims the trailing spaces.
				bin.Write(configFolder.PadRight(512));
				bin.Write(historyFolder.PadRight(512));
				bin.Write(exportFolder.PadRight(512));
				bin.Write(snapshotFolder.PadRight(512));

				//Chunk A End
				bin.Write(chunkTBase);
				bin.Write((int)(timebase.scale)); 

				//Chunk B
				bin.Write(chunkChans);
				// Both the active count and maxChannels are stored; the reader uses the second as
				// the number of records to walk, so a control with a different maxChannels can
				// still stay aligned.
				bin.Write(channelGroup.numberOfChannelsClone);
				bin.Write(maxChannels);

				// Every slot up to maxChannels is written, used or not, and each uses the same
				// eleven-field sequence.
				for(int channel = 0; channel < maxChannels; channel++)
				{
					// Names are padded to 10 characters; PadRight does not shorten, so longer
					// names are written whole.
					bin.Write(channelGroup.channel[channel].name.PadRight(10));
					bin.Write(channelGroup.channel[channel].visible);
					bin.Write(channelGroup.channel[channel].units);
                    bin.Write(channelGroup.channel[channel].measure);
                    bin.Write((int)(channelGroup.channel[channel].destination));
                    bin.Write(channelGroup.channel[channel].color.Name.PadRight(64));
					bin.Write(channelGroup.channel[channel].color.ToArgb());
					bin.Write((int)(channelGroup.channel[channel].plotStyle));
					bin.Write(channelGroup.channel[channel].position);
					bin.Write(channelGroup.channel[channel].triggerLevel); //float						
					bin.Write((int)(channelGroup.channel[channel].triggerSlope)); 
				}
				//Chunk B end
                //Chunk C
				bin.Write(chunkMarks);	  // string
				// Only maxMarkers is stored, with no separate active count; the reader uses it for
				// both of its marker counts.
				bin.Write(maxMarkers);	  // int
          	               
				for(int mk = 0; mk < maxMarkers; mk++)
				{
					bin.Write(markerGroup.marker[mk].enabled);
					bin.Write(markerGroup.marker[mk].color.Name.PadRight(64));
					bin.Write(markerGroup.marker[mk].color.ToArgb()); 
					bin.Write(markerGroup.marker[mk].position);	 //float
					bin.Write((int)(markerGroup.marker[mk].orientation));
				}
				//Chunk C end

				//Chunk D
				bin.Write(chunkAlarm);
				bin.Write(alarmGroup.numberOfAlarmsClone);
				bin.Write(maxAlarms);
				
				for(int al = 0; al < maxAlarms; al++)
				{
					bin.Write(alarmGroup.alarm[al].name.PadRight(10));
					bin.Write((int)(alarmGroup.alarm[al].source));
					bin.Write((int)(alarmGroup.alarm[al].condition));
					bin.Write(alarmGroup.alarm[al].level);
                    // Every alarm record has the same shape in each edition: six values follow the
                    // level, taken from the alarm in Professional and from fixed defaults
                    // otherwise.
                    if (Instrument.m_edition == Edition.Professional)
					{
						bin.Write(alarmGroup.alarm[al].proximity); //float 
						bin.Write(alarmGroup.alarm[al].latency); //float
						bin.Write((int)(alarmGroup.alarm[al].notification));
						bin.Write(alarmGroup.alarm[al].alarmOutput);
						bin.Write(alarmGroup.alarm[al].warningOutput);
						bin.Write(alarmGroup.alarm[al].defaultOutput);
					}
					else
					{	
						// Defaults written for the other editions: proximity 0, latency 0.1,
						// notification 0, then output levels of 5, 2.5 and 0.
						bin.Write((float)0);
						bin.Write((float)0.1);
						bin.Write((int)0);
						bin.Write((float)5);
						bin.Write((float)2.5);
						bin.Write((float)0);
					}	
					bin.Write(alarmGroup.alarm[al].color.Name.PadRight(64));
					bin.Write(alarmGroup.alarm[al].color.ToArgb());
				}
				//Chunk D end

				//Chunk E
				bin.Write(chunkLanes);
				// Each lane record is upper limit, lower limit, range style and label, written for
				// all maxLanes slots.
				bin.Write(laneGroup.numberOfLanesClone);
				bin.Write(maxLanes);			

				for(int ln = 0; ln < maxLanes; ln++)
				{
					bin.Write(laneGroup.lane[ln].range.upperLimit); 
					bin.Write(laneGroup.lane[ln].range.lowerLimit);
					bin.Write((int)(laneGroup.lane[ln].range.rangeStyle));
					bin.Write(laneGroup.lane[ln].label);
				}
				//Chunk E End
				//Chunk F	
				bin.Write(chunkDaqHw);
				
				//Save the Primary Filter
				bin.Write(daqSettings.filter.allowAI);
				bin.Write(daqSettings.filter.allowTI);
				bin.Write(daqSettings.filter.allowDI);
				bin.Write(daqSettings.filter.allowCI);
				bin.Write(daqSettings.filter.allowAO);
				bin.Write(daqSettings.filter.allowDO);
				bin.Write(daqSettings.filter.allowCO);
				bin.Write(daqSettings.filter.allowHT);

				//Save the size and data of the config stream
				MccDaqConfig daqConfig = (MccDaqConfig)daqSettings.config;
				// The clusters of the current config are copied into the module clone before its
				// stream is requested.
				daqSettings.moduleClone.CopyConfigClusters(daqConfig.ConfigClusters);
				MemoryStream stream = daqSettings.moduleClone.GetConfigStream();
				
				// The stored length is capped at configStreamMaxLength. For example, a 300-byte
				// stream with a maximum of 256 is stored as 256 bytes, and a null stream is stored
				// as a length of 0 with no data.
				int length = 0;
				if(stream != null) 
					length = Math.Min(daqSettings.configStreamMaxLength, (int)stream.Length);
				bin.Write(length);
				// Only the first length bytes of the configStreamMaxLength buffer are written, so
				// the data matches the stored size that the reader uses.
				if(length>0)
				{
					// The buffer is sized to the maximum, so the capped length always fits.
					byte[] buffer = new byte[daqSettings.configStreamMaxLength];
					stream.Position = 0;
					stream.Read(buffer, 0, length);
					bin.Write(buffer, 0, length);
				}


                //Save the Aux (or Custom) Filter as Basic, or as Professional data
				if(Instrument.m_edition == Edition.Professional)
				{
					// The aux block follows the same layout as the primary one: eight filter
					// flags, then a length and that many bytes.
					bin.Write(auxSettings.filter.allowAI);
					bin.Write(auxSettings.filter.allowTI);
					bin.Write(auxSettings.filter.allowDI);
					bin.Write(auxSettings.filter.allowCI);
					bin.Write(auxSettings.filter.allowAO);
					bin.Write(auxSettings.filter.allowDO);
					bin.Write(auxSettings.filter.allowCO);
					bin.Write(auxSettings.filter.allowHT);

					//Save the size and data of the config stream
					MemoryStream streamAux = auxSettings.moduleClone.GetConfigStream();
				
					int lengthAux = 0;
					if(streamAux != null) 
						lengthAux = Math.Min(auxSettings.configStreamMaxLength, (int)streamAux.Length);
					
					bin.Write(lengthAux);
					if(lengthAux>0)
					{
						byte[] buffer = new byte[auxSettings.configStreamMaxLength];
						streamAux.Position = 0;
						streamAux.Read(buffer, 0, lengthAux);
						bin.Write(buffer, 0, lengthAux);
					}
				}
				else
				{	//Save the Aux Filter as an empty object
					// Other editions still write eight flags and a zero length, so the aux block
					// has the shape the reader expects in either edition.
					bin.Write(auxFilter.allowAI);
					bin.Write(auxFilter.allowTI);
					bin.Write(auxFilter.allowDI);
					bin.Write(auxFilter.allowCI);
					bin.Write(auxFilter.allowAO);
					bin.Write(auxFilter.allowDO);
					bin.Write(auxFilter.allowCO);
					bin.Write(auxFilter.allowHT);
					
                    //Save a length of zero
					bin.Write((int)0);
				}
				

                // The custom application block comes last and is written only when the data source
                // is not History; the reader applies the same test to its own current DataSource.
                if (customApplicationConfigModule != null && this.DataSource != DataSource.History)
                    customApplicationConfigModule.SaveApplicationConfig(bin);

				//Extra Footer Bits
				//The length component is saved just prior to closing the file.
				long endPointer = fs.Position;

                // Seeks back past the leading configType string to the first placeholder. That
                // string takes one length-prefix byte plus one byte per character for ASCII text
                // under 128 characters, so a 10-character tag puts the position at 11.
                fs.Position = configType.Length + 1;
                // The reader compares this value with the actual file size and rejects the file if
                // they differ.
                bin.Write(fs.Length); //Save the file length in bytes
				bin.Write((long)endPointer);


				// Closing the stream writes its buffered data to the file.
				fs.Close();
				fs = null;
			}
			catch(Exception ex)
			{
                // On failure the stream is closed, the error is reported, and false makes LogData
                // skip the data and memo logs.
                if (fs != null) fs.Close();
                fs = null;
                OnTryCatchErrorOccurred("Config Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
            
			return true;//success
		}


		/// <summary>
		/// Recalls the configuration from the file.
		/// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private void RecallConfig(bool userConfig, bool applyChanges)
		{

			// Nothing is recalled in the designer, and the temporary configuration is not recalled
			// until the control has painted once; a user configuration can be recalled at any
			// time.
			if ( this.DesignMode || (firstPaintExecuted == false && userConfig == false) )
				return;           
			
			string path = "";
			if(userConfig == false)
			{//Recall the temporary configuration
				// The temporary configuration lives in m_TempDirectory under configName, while a
				// user configuration lives in configFolder under configId.
				path = m_TempDirectory + "\\";  //stored in temporary directory
				path += configName + configExtension;
			}
			else
			{//Recall the user configuration
				path = configFolder + "\\";
				path += configId + configExtension;
			}
			// A missing file is not an error here, and the current settings stay as they are.
			if (File.Exists(path) == false) return;
            // Neither User nor Native handling is History, so every stored field is applied either
            // way.
            RecallConfig(path, (userConfig ? ConfigHandling.User : ConfigHandling.Native), applyChanges);
		}

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override bool RecallConfigFromHistoryFile(string path)
        {
            // Passes Native handling, so the History branches in the reader are not taken for this
            // call.
            if (File.Exists(path) == false) return false;
            return RecallConfig(path, ConfigHandling.Native, true);     
        }       

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private bool RecallConfig(string path, ConfigHandling configHandling, bool applyChanges)
		{
			FileStream fs = null;
			BinaryReader bin = null;
			// Receives strings that are read only to advance the stream.
			string s = "";
			int aRGB = 0;
			char[] trimChar = {' '};
			try
			{
				// The mutex is taken inside the try, so the catch releases it on any failure,
				// including a failed open.
				refreshMutex.WaitOne();
				fs = new FileStream(path, FileMode.Open, FileAccess.Read);
				bin = new BinaryReader(fs);

				// The first string must equal configType. Each early return closes the reader and
				// releases the mutex before it reports the error.
				if(bin.ReadString() != configType) 
				{
					bin.Close();
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History) 
						OnTryCatchErrorOccurred("The config file has an invalid format for this device.", ErrorAction.ShowErrorDialog);
					else
						OnTryCatchErrorOccurred("The log file has an invalid format for this device.", ErrorAction.ShowErrorDialog);
					return false;	
				}

                // The first placeholder holds the file length recorded at save time; a file whose
                // size differs is rejected.
                if (bin.ReadInt64() != fs.Length)
				{
					bin.Close();
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History)
						OnTryCatchErrorOccurred("The config file is corrupted.", ErrorAction.ShowErrorDialog);
					else
						OnTryCatchErrorOccurred("The log file is corrupted.", ErrorAction.ShowErrorDialog);
					return false;
				}
            
                // The end position, edition and chunk tag are read only to advance. Edition
                // branches below test the running edition, not the stored one.
                bin.ReadInt64();	    //endId
				bin.ReadInt32();        //edition
				bin.ReadString();       //chunkVerNu

				// Versions above 1 are refused; versions of 1 and below are read with this layout.
				if(1f < bin.ReadSingle()){
					bin.Close();
					refreshMutex.ReleaseMutex();
					if (configHandling != ConfigHandling.History)
						OnTryCatchErrorOccurred("The config file version is unsupported by this device.\nPlease update the control to the latest version.", ErrorAction.ShowErrorDialog);
					else
						OnTryCatchErrorOccurred("The log file version is unsupported by this device.\nPlease update the control to the latest version.", ErrorAction.ShowErrorDialog);
					return false;
				}	

				//Chunk A
				bin.ReadString();   //chnkConfigTag

				// An unrecognized name gives a color that is not known, so custom colors fall back
				// to the stored ARGB value; for example, "Red" maps to Color.Red.
				s = bin.ReadString().TrimEnd(trimChar);//Assign text of ForeColor as a string  
				aRGB = bin.ReadInt32();  
				//Assign numeric argb value from file to this control's property
				ForeColor = (Color.FromName(s).IsKnownColor)? Color.FromName(s) : Color.FromArgb(aRGB); 

				s = bin.ReadString().TrimEnd(trimChar); //Assign text of BackColor as a string 
				aRGB = bin.ReadInt32();		//Assign numeric argb value from file to this control's property
				BackColor = (Color.FromName(s).IsKnownColor) ? Color.FromName(s) : Color.FromArgb(aRGB);

				selectionTime = bin.ReadSingle();

				// Assigned to the colorScheme field rather than to the ColorScheme property whose
				// value was written.
				colorScheme = (ColorScheme)bin.ReadInt32();
				BorderStyle = (BorderStyle)bin.ReadInt32();

				// From here on, History handling still reads each value so the stream stays
				// aligned, but leaves the current setting unchanged.
				if (configHandling != ConfigHandling.History)
					countStyle = (CountStyle)bin.ReadInt32();
				else
					bin.ReadInt32();
    
                contrastFactor = bin.ReadSingle();

				// In the History case, ReadDouble consumes the 8 bytes of the stored ticks without
				// using them.
				if (configHandling != ConfigHandling.History)
					scanStartTime = new DateTime(bin.ReadInt64());
				else
					bin.ReadDouble();

				if (configHandling != ConfigHandling.History)
					scanTimeSpan = bin.ReadSingle();
				else
					bin.ReadSingle();

				// Non-History loads cap the scan rate at maxScanRateLimit, so a stored 2000 with a
				// limit of 1000 becomes 1000; History loads keep the stored rate.
				if (configHandling != ConfigHandling.History)
					scanRate = Math.Min(bin.ReadSingle(), maxScanRateLimit);
				else
					scanRate = bin.ReadSingle();

				if (configHandling != ConfigHandling.History)
					dataSource = (DataSource)bin.ReadInt32();
				else
					bin.ReadInt32();

				// In History handling, the logger flag is recorded in dataWasLoggedToDisk instead
				// of loggerEnabled.
				if (configHandling != ConfigHandling.History)
					loggerEnabled = bin.ReadBoolean();
				else
					dataWasLoggedToDisk = bin.ReadBoolean();

				if (configHandling != ConfigHandling.History)
					historyEditable = bin.ReadBoolean();
				else
					bin.ReadBoolean();

				if (configHandling != ConfigHandling.History)
					hotspotEnabled = bin.ReadBoolean();
				else
					bin.ReadBoolean();

				if (configHandling != ConfigHandling.History)									
                    displayMemos = bin.ReadBoolean();                    
				else
					bin.ReadBoolean();

				if (configHandling != ConfigHandling.History)
					playbackRate = (PlaybackRate)bin.ReadInt32();   
				else
					bin.ReadInt32();

				if (configHandling != ConfigHandling.History)
					snapshotFileFormat = (ImageFileFormat)bin.ReadInt32();
				else
					bin.ReadInt32();

				if (configHandling != ConfigHandling.History)
					exportEngine.delimiter = (Delimiter)bin.ReadInt32();
				else
					bin.ReadInt32();

				if (configHandling != ConfigHandling.History)
					exportEngine.FileFormatIndex = bin.ReadInt32(); 
				else
					bin.ReadInt32();

				if (configHandling != ConfigHandling.History)
					scanTimeout = bin.ReadSingle();
				else
					bin.ReadSingle();

				if (configHandling != ConfigHandling.History)
					triggerCount = bin.ReadInt32();
                else
                    bin.ReadInt32();

				if (configHandling != ConfigHandling.History)
				{
				    int value = bin.ReadInt32();				
					// Values not defined in TriggerSource fall back to None, as do values from 0
					// to 0x1F that are at or above maxChannels; with maxChannels 8, a stored 10
					// becomes None.
					if(!Enum.IsDefined(typeof(TriggerSource), value) || ((value >= 0) && (value <= 0x0000001F) && (value >= maxChannels))) 
						triggerSource = TriggerSource.None;
					else
						triggerSource = (TriggerSource)value;
				}
				else
					bin.ReadInt32();
				
				if (configHandling != ConfigHandling.History)
				{
				    configFolder = bin.ReadString().TrimEnd(trimChar);
				    historyFolder = bin.ReadString().TrimEnd(trimChar);
				    exportFolder = bin.ReadString().TrimEnd(trimChar);
				    snapshotFolder = bin.ReadString().TrimEnd(trimChar);
				}
				else
				{
					s = bin.ReadString().TrimEnd(trimChar);
					s = bin.ReadString().TrimEnd(trimChar);
					s = bin.ReadString().TrimEnd(trimChar);
					s = bin.ReadString().TrimEnd(trimChar);
				}

				//Chunk A End
				s = bin.ReadString();   //TimeBase			
				// The timebase scale is applied in every handling mode.
				timebase.scale = (TimebaseScale)bin.ReadInt32();
				//Chunk B
				s = bin.ReadString();   //Channel
				channelGroup.numberOfChannelsCfg = bin.ReadInt32();
				channelGroup.maxChannelsCfg = bin.ReadInt32();
				// The active count is limited to this control's maxChannels, so a file with 16
				// active channels read by an 8-channel control keeps 8.
				channelGroup.numberOfChannels = Math.Min(maxChannels, channelGroup.numberOfChannelsCfg);

				// Walks every record the file holds; records beyond maxChannels are read and
				// discarded so the following chunks stay aligned.
				for(int ch = 0; ch < channelGroup.maxChannelsCfg; ch++)  
				{
					if ( ch < maxChannels)
					{
						channelGroup.channel[ch].name = bin.ReadString().TrimEnd(trimChar);
						channelGroup.channel[ch].visible = bin.ReadBoolean();
						
						channelGroup.channel[ch].Units = bin.ReadString();  //Units
						
						channelGroup.channel[ch].measure = bin.ReadBoolean();
						channelGroup.channel[ch].destination = (Destination)bin.ReadInt32();
						s = bin.ReadString().TrimEnd(trimChar);
						aRGB = bin.ReadInt32();
						channelGroup.channel[ch].color = (Color.FromName(s).IsKnownColor)? Color.FromName(s) : Color.FromArgb(aRGB);
						channelGroup.channel[ch].plotStyle = (PlotStyle)bin.ReadInt32();
						channelGroup.channel[ch].position = bin.ReadSingle();
						channelGroup.channel[ch].triggerLevel = bin.ReadSingle();	
						channelGroup.channel[ch].triggerSlope = (Slope)bin.ReadInt32();
					}
					else
					{
						// Reads the same eleven fields that the writer emits for each channel, in
						// the same order.
						s = bin.ReadString();
						bin.ReadBoolean();
						s = bin.ReadString();
						bin.ReadBoolean();
						bin.ReadInt32();
						s = bin.ReadString();
						bin.ReadInt32();
						bin.ReadInt32();
						bin.ReadSingle();
						bin.ReadSingle();
						bin.ReadInt32();
					}
				}
				//Chunk B end
				//Chunk C
				s = bin.ReadString(); //Markers				
				markerGroup.maxMarkersCfg = bin.ReadInt32();
				// The single stored count serves as both the marker maximum and the marker count.
				markerGroup.numberOfMarkersCfg = markerGroup.maxMarkersCfg;
				
				for(int mk = 0; mk < markerGroup.maxMarkersCfg; mk ++)  
				{
					// Markers are applied only outside History handling; otherwise every record is
					// consumed and dropped.
					if( mk < maxMarkers && configHandling != ConfigHandling.History)
					{
						markerGroup.marker[mk].enabled = bin.ReadBoolean();				
						s = bin.ReadString().TrimEnd(trimChar);
						aRGB = bin.ReadInt32();
						markerGroup.marker[mk].color = (Color.FromName(s).IsKnownColor) ? Color.FromName(s) : Color.FromArgb(aRGB);
				        markerGroup.marker[mk].position = bin.ReadSingle(); 	
						markerGroup.marker[mk].orientation = (Orientation)bin.ReadInt32();
					}
					else
					{	
						bin.ReadBoolean();
						s = bin.ReadString();
						bin.ReadInt32();
						bin.ReadSingle();
						bin.ReadInt32();
					}
				}
				//Chunk C End

				//Chunk D
				s = bin.ReadString(); //Alarms				
				alarmGroup.numberOfAlarmsCfg = bin.ReadInt32();
				alarmGroup.maxAlarmsCfg = bin.ReadInt32();				
				// The active alarm count is capped at this control's maxAlarms.
				alarmGroup.numberOfAlarms = Math.Min(maxAlarms, alarmGroup.numberOfAlarmsCfg);

				for(int al = 0; al < alarmGroup.maxAlarmsCfg; al++)  
				{
					// Only alarms within both this control's maximum and the file's active count
					// are applied; every other stored record is skipped.
					if( al < maxAlarms && al < alarmGroup.numberOfAlarmsCfg )  
					{
						alarmGroup.alarm[al].name = bin.ReadString().TrimEnd(trimChar);				
						alarmGroup.alarm[al].source = (Source)(bin.ReadInt32()); //Assign numeric value from file to this control's property
						alarmGroup.alarm[al].condition = (Condition)bin.ReadInt32();
						alarmGroup.alarm[al].level = bin.ReadSingle();

						// The six extended values are always present in the file. Professional
						// applies them with proximity raised to at least 0 and latency to at least
						// 0.1, and other editions discard them.
						if(Instrument.m_edition == Edition.Professional)
						{
							alarmGroup.alarm[al].proximity = Math.Max(0, bin.ReadSingle());
							alarmGroup.alarm[al].latency = Math.Max((float)0.1, bin.ReadSingle());
							alarmGroup.alarm[al].notification = (Notification)bin.ReadInt32();
							alarmGroup.alarm[al].alarmOutput = bin.ReadSingle();
							alarmGroup.alarm[al].warningOutput = bin.ReadSingle();
							alarmGroup.alarm[al].defaultOutput = bin.ReadSingle();
						}
						else
						{
							bin.ReadSingle();
							bin.ReadSingle();
							bin.ReadInt32();
							bin.ReadSingle();
							bin.ReadSingle();
							bin.ReadSingle();
						}						
						s = bin.ReadString().TrimEnd(trimChar);
						aRGB = bin.ReadInt32(); 
						alarmGroup.alarm[al].color = (Color.FromName(s).IsKnownColor) ? Color.FromName(s) : Color.FromArgb(aRGB);
					}
					else
					{
						// Skips a whole alarm record: name, source, condition, level, the six
						// extended values, then the color name and ARGB.
						bin.ReadString(); 
						bin.ReadInt32();
						bin.ReadInt32();			
						bin.ReadSingle(); 		
						bin.ReadSingle();
						bin.ReadSingle();
						bin.ReadInt32();
						bin.ReadSingle();
						bin.ReadSingle();
						bin.ReadSingle();
						bin.ReadString();			
	                    bin.ReadInt32();
					}
				}
				//Chunk D end
				//Chunk E
				s = bin.ReadString(); //Lanes								
				laneGroup.numberOfLanesCfg = bin.ReadInt32();
				laneGroup.maxLanesCfg = bin.ReadInt32();
				laneGroup.numberOfLanes = Math.Min(maxLanes, laneGroup.numberOfLanesCfg);

				for(int ln = 0; ln < laneGroup.maxLanesCfg; ln ++)  
				{
					// Lanes follow the same rule as alarms: a lane is applied only if it is within
					// both this control's maxLanes and the file's active count.
					if( ln < maxLanes && ln < laneGroup.numberOfLanesCfg )
					{
						laneGroup.lane[ln].range.upperLimit = bin.ReadSingle();
						laneGroup.lane[ln].range.lowerLimit = bin.ReadSingle();
						laneGroup.lane[ln].range.rangeStyle = (RangeStyle)bin.ReadInt32();
						laneGroup.lane[ln].label = bin.ReadString();
					}
					else
					{
	
						bin.ReadSingle();
						bin.ReadSingle();
						bin.ReadInt32();
						s = bin.ReadString();
					}
				}

				// The DAQ hardware chunk is applied only outside History handling.
				if (configHandling != ConfigHandling.History)
				{
					s = bin.ReadString();	//chnkDaqHw

					//Recall the Primary Filter
					daqSettings.filter.AllowAI = bin.ReadBoolean();
					daqSettings.filter.AllowTI = bin.ReadBoolean();
					daqSettings.filter.AllowDI = bin.ReadBoolean();
					daqSettings.filter.AllowCI = bin.ReadBoolean();
					daqSettings.filter.AllowAO = bin.ReadBoolean();
					daqSettings.filter.AllowDO = bin.ReadBoolean();
					daqSettings.filter.AllowCO = bin.ReadBoolean();
					daqSettings.filter.AllowHT = bin.ReadBoolean();

					//Recall the size and data of the config stream
					int size = bin.ReadInt32();
					// A zero size means no module data was saved, and the existing config is kept;
					// a null conversion result also keeps it.
					if(size>0)
					{
						byte[] buffer = bin.ReadBytes(size);
						MemoryStream stream = new MemoryStream(buffer);
						object moduleConfig = daqSettings.moduleClone.ConvertStreamToConfig(stream);
						if(moduleConfig!=null)
							daqSettings.config= moduleConfig;
					}
                    //Recall the Aux (or Custom) Filter as Basic, or as Professional data
					if(Instrument.m_edition == Edition.Professional)
					{
						// The aux block is applied only in Professional. Other editions read and
						// drop the eight flags and the sized data, which matches what any edition
						// writes.
						auxSettings.filter.AllowAI = bin.ReadBoolean();
						auxSettings.filter.AllowTI = bin.ReadBoolean();
						auxSettings.filter.AllowDI = bin.ReadBoolean();
						auxSettings.filter.AllowCI = bin.ReadBoolean();
						auxSettings.filter.AllowAO = bin.ReadBoolean();
						auxSettings.filter.AllowDO = bin.ReadBoolean();
						auxSettings.filter.AllowCO = bin.ReadBoolean();
						auxSettings.filter.AllowHT = bin.ReadBoolean();

						//Recall the size and data of the config stream
						int lengthAux = bin.ReadInt32();
						if(lengthAux>0)
						{
							byte[] buffer = bin.ReadBytes(lengthAux);
							MemoryStream streamAux = new MemoryStream(buffer);
							object moduleConfigAux = auxSettings.moduleClone.ConvertStreamToConfig(streamAux);
							if(moduleConfigAux!=null)
								auxSettings.config= moduleConfigAux;
						}
					}
					
					else
					{	
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						int sizeAux = bin.ReadInt32();
						if(sizeAux>0 )
							bin.ReadBytes(sizeAux);
					}
				}//if (configHandling != ConfigHandling.History)
				
				else
				{
					// In History handling the whole DAQ chunk is consumed: the tag, the primary
					// flags and data, then the aux flags and data.
					s = bin.ReadString();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					bin.ReadBoolean();
					
					int size = bin.ReadInt32();
					if(size>0 )
						bin.ReadBytes(size);
	
					// Both branches read the same shape, because every edition writes eight flags
					// and a length-prefixed block.
					if(Instrument.m_edition == Edition.Professional)
					{
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						int sizeAux = bin.ReadInt32();
						if(sizeAux>0 )
							bin.ReadBytes(sizeAux);
					}
					else
					{	
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						bin.ReadBoolean();
						int sizeAux = bin.ReadInt32();
						if(sizeAux>0 )
							bin.ReadBytes(sizeAux);
					}
				}

                // Must match the writer's condition, or the custom module would read past the end
                // of the file or leave its block unread.
                if (customApplicationConfigModule != null && this.DataSource != DataSource.History)
                    customApplicationConfigModule.RecallApplicationConfig(bin);

				//Extra Footer Bits
				bin.Close();
				// bin.Close above also closed the underlying FileStream, so fs is cleared to keep
				// it from being closed again.
				fs = null;
				refreshMutex.ReleaseMutex();
				// The notification is raised only after the mutex has been released, and only when
				// applyChanges is set.
				if(applyChanges)
                {
                    OnPropertyChanged(ChangeNature.MarkerEnable);
				}
			}
			catch(Exception ex)
			{
				// Releases the mutex taken at the start of the try, then closes any open stream
				// and reports the error.
				refreshMutex.ReleaseMutex();
				if(fs!=null) fs.Close();
				fs = null;
				OnTryCatchErrorOccurred("Config Recall Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
			return true;
		}
		#endregion
	}
}
