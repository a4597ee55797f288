using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using RentaZa.TracerDAQ;

namespace RentaZa.TracerDAQ.Instruments
{
	#region Non-Client Code Region (Do not edit or remove code in this region.)
	public partial class FunctionGenerator : Controller, IOwner
	{

        #region protected override void Reset()
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void Reset()
        {
            for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
            {
                if (channelGroup.channel[channel].enabled)
                {
                    channelGroup.channel[channel].Pattern.patternType = PatternType.Sine;
                }
            }

            // Raise the Fullreset PropertyChanged event.
            OnPropertyChanged(ChangeNature.FullReset);
        }
        #endregion
    
        #region protected override void SaveConfig()
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override bool SaveConfig(String path)
        {
            FileStream stream = null;
            BinaryWriter writer = null;
            int channel, sample;
            MemoryStream configStream;
            int configStreamLength;
            Byte[] configStreamArray;

            try
            {
                if (File.Exists(path) == true)
                {
                    if ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(path, FileAttributes.Archive);
                }

                // Open the stream and write the header information to file
                stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(stream);

                writer.Write(this.configType);
                writer.Write((Int64)0);
                writer.Write(chunkVerNu);
                writer.Write((Single)1.0f);

                // Display configuration
                writer.Write(chunkConfg);
                writer.Write(ForeColor.Name);
                writer.Write(ForeColor.ToArgb());
                writer.Write(BackColor.Name);
                writer.Write(BackColor.ToArgb());
                writer.Write((Int32)this.ColorScheme);
                writer.Write((Int32)BorderStyle);
                writer.Write(contrastFactor);
                writer.Write((Int32)daqGenerator);
                writer.Write(hotspotEnabled);

                // Timebase settings
                writer.Write(chunkTBase);
                writer.Write(timebase.frequency);

                if (Instrument.m_edition == Edition.Professional)
                {
                    writer.Write((Int32)timebase.sweep.sweepMode);
                    writer.Write(timebase.sweep.startFrequency);
                    writer.Write(timebase.sweep.endFrequency);
                    writer.Write(timebase.sweep.sweepTime);
                }
                else // Standard edition does not support sweep settings.
                {
                    writer.Write((Int32)0);
                    writer.Write((Single)1.0f);
                    writer.Write((Single)10.0f);
                    writer.Write((Single)1.0f);
                }

                // Write the channel data
                writer.Write(chunkChans);
                writer.Write(channelGroup.numberOfChannelsClone);
                writer.Write(this.maxChannels);
                for (channel = 0; channel < this.maxChannels; channel++)
                {
                    writer.Write(channelGroup.channel[channel].name);
                    writer.Write(channelGroup.channel[channel].enabled);
                    writer.Write(channelGroup.channel[channel].color.Name);
                    writer.Write(channelGroup.channel[channel].color.ToArgb());
                    writer.Write(channelGroup.channel[channel].units);
                    writer.Write((Int32)channelGroup.channel[channel].pattern.patternType);
                    writer.Write((Single)channelGroup.channel[channel].pattern.amplitude);
                    writer.Write((Single)channelGroup.channel[channel].pattern.dcLevel);
                    writer.Write((Single)channelGroup.channel[channel].pattern.phaseDegree);
                    writer.Write((Single)channelGroup.channel[channel].pattern.sweepOffPhaseDegree);
                    writer.Write((Single)channelGroup.channel[channel].pattern.sweepOnPhaseDegree);
                    writer.Write((Single)channelGroup.channel[channel].pattern.dutyCyclePercent);

                    if (channelGroup.channel[channel].pattern.arbitraryData != null && channelGroup.channel[channel].pattern.arbitraryData.Length > 0)
                    {
                        writer.Write(channelGroup.channel[channel].pattern.arbitraryData.Length);
                        for (sample = 0; sample < channelGroup.channel[channel].pattern.arbitraryData.Length; sample++)
                            writer.Write(channelGroup.channel[channel].pattern.arbitraryData[sample]);
                    }
                    else
                        writer.Write((Int32)0);

                    if (Instrument.m_edition == Edition.Professional)
                    {
                        writer.Write((Int32)channelGroup.channel[channel].pattern.multiplier);
                        writer.Write((Single)channelGroup.channel[channel].pattern.gateRatioPercent);
                    }
                    else // Standard edition does not support multiplier or gate ratio.
                    {
                        writer.Write((Int32)Multiplier.X1);
                        writer.Write((Single)100);
                    }
                }

                // DAQ Hadware (HW) Settings
                writer.Write(chunkDaqHw);

                writer.Write(daqSettings.filter.allowAI);
                writer.Write(daqSettings.filter.allowTI);
                writer.Write(daqSettings.filter.allowDI);
                writer.Write(daqSettings.filter.allowCI);
                writer.Write(daqSettings.filter.allowAO);
                writer.Write(daqSettings.filter.allowDO);
                writer.Write(daqSettings.filter.allowCO);
                writer.Write(daqSettings.filter.allowHT);

                configStream = daqSettings.moduleClone.GetConfigStream();
                configStreamLength = 0;
                if (configStream != null)
                {
                    // Truncate the stream to keep the config file from getting too large.
                    configStreamLength = Math.Min((int)daqSettings.configStreamMaxLength, (int)configStream.Length);
                }
                writer.Write(configStreamLength);

                if (configStreamLength > 0)
                {
                    configStreamArray = new Byte[configStreamLength];
                    configStream.Position = 0;
                    configStream.Read(configStreamArray, 0, configStreamLength);
                    writer.Write(configStreamArray);
                }

                // Check if the model designer added an optional app config module for additional
                // configuration data that should be stored with the app object (e.g. additional settings
                // or indicator colors)
                if (this.customApplicationConfigModule != null)
                {
                    this.customApplicationConfigModule.SaveApplicationConfig(writer);
                }

                // Update the length information in the file header.
                stream.Position = this.configType.Length + 1;
                writer.Write(stream.Length);

                // Close the file.
                stream.Close();
                stream = null;
            }
            catch(Exception ex)
            {
                if (stream != null)
                    stream.Close();
                stream = null;

                this.OnTryCatchErrorOccurred("Config Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);

                return false;
            }
            return true;
        }
        #endregion

        #region protected override void RecallConfig()
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override bool RecallConfig(String path)
        {
            if (!File.Exists(path))
                return false;

            FileStream stream = null;
            BinaryReader reader = null;
            String tempString = "";
            Int32 tempColor = 0;
            Int32 channel;
            bool mutexHeld = false;

            try
            {
                // Open the stream and retreive the header information to file.
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(stream);

                // Validate the file as a configuration file for this object.
                tempString = reader.ReadString();
                if (tempString != this.configType)
                {
                    reader.Close();
                    this.OnTryCatchErrorOccurred("The config file has an invalid format for this device.", ErrorAction.ShowErrorDialog);
                    return false;
                }
                if (reader.ReadInt64() != stream.Length)
                {
                    reader.Close();
                    this.OnTryCatchErrorOccurred("The config file is corrupted.", ErrorAction.ShowErrorDialog);
                    return false;
                }

                tempString = reader.ReadString();
                if (reader.ReadSingle() > 1.0f)
                {
                    reader.Close();
                    this.OnTryCatchErrorOccurred("The config file version is unsupported by this device. Please update the control to the latest version.", ErrorAction.ShowErrorDialog);
                    return false;
                }

                // Acquire the mutex before updating properties
                // This prevents the data acquisition thread from
                // accessing properties until they have been updated.
                refreshMutex.WaitOne();
                mutexHeld = true;


                // Display configuration
                //
                // Discard the chunk signature
                tempString = reader.ReadString();
                // Foreground color
                tempString = reader.ReadString();
                tempColor = reader.ReadInt32();
                if (Color.FromName(tempString).IsKnownColor == true)
                    this.ForeColor = Color.FromName(tempString);
                else
                    this.ForeColor = Color.FromArgb(tempColor);
                // Background color
                tempString = reader.ReadString();
                tempColor = reader.ReadInt32();
                if (Color.FromName(tempString).IsKnownColor == true)
                    this.BackColor = Color.FromName(tempString);
                else
                    this.BackColor = Color.FromArgb(tempColor);
                // Color Scheme
                this.colorScheme = (ColorScheme)reader.ReadInt32();
                // Border style
                this.BorderStyle = (BorderStyle)reader.ReadInt32();
                // Contrast factor
                this.contrastFactor = reader.ReadSingle();
                // Output Select
                this.daqGenerator = (DaqGenerator)reader.ReadInt32();
                this.hotspotEnabled = reader.ReadBoolean();


                // Timebase settings
                //
                // Discard the chunk signature
                tempString = reader.ReadString();
                timebase.frequency = Math.Max((Single)0.1, Math.Min((Single)10000000.0, reader.ReadSingle()));

                if (Instrument.m_edition == Edition.Professional)
                {
                    timebase.sweep.sweepMode = (SweepMode)reader.ReadInt32();
                    timebase.sweep.startFrequency = Math.Max((Single)0.1, Math.Min((Single)10000000.0, reader.ReadSingle()));
                    timebase.sweep.endFrequency = Math.Max((Single)0.1, Math.Min((Single)10000000.0, reader.ReadSingle()));
                    timebase.sweep.sweepTime = Math.Max((Single)0.1, Math.Min((Single)100.0, reader.ReadSingle()));
                }
                else
                {
                    reader.ReadInt32();
                    reader.ReadSingle();
                    reader.ReadSingle();
                    reader.ReadSingle();
                }


                // Channel data
                //
                // Discard the chunk signature.
                tempString = reader.ReadString();
                channelGroup.numberOfChannelsCfg = reader.ReadInt32();
                channelGroup.maxChannelsCfg = reader.ReadInt32();
                channelGroup.numberOfChannels = Math.Min(maxChannels, channelGroup.numberOfChannelsCfg);
                for (channel = 0; channel < channelGroup.maxChannelsCfg; channel++)
                {
                    if (channel < maxChannels && channel < channelGroup.numberOfChannelsCfg)
                    {
                        channelGroup.channel[channel].name = reader.ReadString();
                        channelGroup.channel[channel].enabled = reader.ReadBoolean();
                        tempString = reader.ReadString();
                        tempColor = reader.ReadInt32();
                        if (Color.FromName(tempString).IsKnownColor == true)
                            channelGroup.channel[channel].color = Color.FromName(tempString);
                        else
                            channelGroup.channel[channel].color = Color.FromArgb(tempColor);
                        channelGroup.channel[channel].units = reader.ReadString();
                        channelGroup.channel[channel].pattern.patternType = (PatternType)reader.ReadInt32();
                        channelGroup.channel[channel].pattern.amplitude = Math.Max((Single)0.0, reader.ReadSingle());
                        channelGroup.channel[channel].pattern.dcLevel = reader.ReadSingle();
                        channelGroup.channel[channel].pattern.phaseDegree = reader.ReadSingle();
                        channelGroup.channel[channel].pattern.sweepOffPhaseDegree = reader.ReadSingle();
                        channelGroup.channel[channel].pattern.sweepOnPhaseDegree = reader.ReadSingle();
                        channelGroup.channel[channel].pattern.dutyCyclePercent = Math.Max((Single)0.0, Math.Min((Single)100.0, reader.ReadSingle()));

                        Int32 arbitraryDataLength = reader.ReadInt32();
                        if (arbitraryDataLength > 0)
                        {
                            channelGroup.channel[channel].pattern.arbitraryData = new Single[arbitraryDataLength];
                            for (Int32 sample = 0; sample < arbitraryDataLength; sample++)
                                channelGroup.channel[channel].pattern.arbitraryData[sample] = reader.ReadSingle();
                        }

                        // These settings are Professional Edition only.
                        if (Instrument.m_edition == Edition.Professional)
                        {
                            channelGroup.channel[channel].pattern.multiplier = (Multiplier)reader.ReadInt32();
                            channelGroup.channel[channel].pattern.gateRatioPercent = Math.Max((Single)0.0, Math.Min((Single)100.0, reader.ReadSingle()));
                        }
                        else
                        {
                            reader.ReadInt32();
                            reader.ReadSingle();
                        }
                    }
                    else
                    {
                        // This channel is not available, discard the data.
                        reader.ReadString();
                        reader.ReadBoolean();
                        reader.ReadString();
                        reader.ReadInt32();
                        reader.ReadString();
                        reader.ReadInt32();
                        reader.ReadSingle();
                        reader.ReadSingle();
                        reader.ReadSingle();
                        reader.ReadSingle();
                        reader.ReadSingle();
                        reader.ReadSingle();
                        Int32 arbitraryDataLength = reader.ReadInt32();
                        if (arbitraryDataLength > 0)
                        {
                            for (Int32 sample = 0; sample < arbitraryDataLength; sample++)
                                reader.ReadSingle();
                        }
                        reader.ReadInt32();
                        reader.ReadInt32();
                    }
                }

                // DAQ Hardware Settings
                reader.ReadString();

                daqSettings.filter.AllowAI = reader.ReadBoolean();
                daqSettings.filter.AllowTI = reader.ReadBoolean();
                daqSettings.filter.AllowDI = reader.ReadBoolean();
                daqSettings.filter.AllowCI = reader.ReadBoolean();
                daqSettings.filter.AllowAO = reader.ReadBoolean();
                daqSettings.filter.AllowDO = reader.ReadBoolean();
                daqSettings.filter.AllowCO = reader.ReadBoolean();
                daqSettings.filter.AllowHT = reader.ReadBoolean();

                Int32 daqSettingsStreamLength = reader.ReadInt32();
                if (daqSettingsStreamLength > 0)
                {
                    Byte[] outputByteArray = reader.ReadBytes(daqSettingsStreamLength);
                    MemoryStream daqStream = new MemoryStream(outputByteArray);
                    Object outputConfig = daqSettings.moduleClone.ConvertStreamToConfig(daqStream);
                    if (outputConfig != null)
                        daqSettings.config = outputConfig;
                }


                // Check if the model designer added an optional app config module for additional
                // configuration data that should be stored with the app object (e.g. additional settings
                // or indicator colors)
                if (this.customApplicationConfigModule != null)
                {
                    this.customApplicationConfigModule.RecallApplicationConfig(reader);
                }


                // Close the file.
                stream.Close();
                stream = null;

                refreshMutex.ReleaseMutex();
                mutexHeld = false;
                OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pattern);
            }
            catch(Exception ex)
            {
                if (mutexHeld)
                    refreshMutex.ReleaseMutex();

                // Close the file.
                if (stream != null)
                    stream.Close();
                stream = null;

                this.OnTryCatchErrorOccurred("Config Recall Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);

                return false;
            }
            return true;
        }
        #endregion
        
        #region protected override void RecallFactoryConfig()
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void RecallFactoryConfig()
        {
            // Acquire the mutex before updating properties
            // This prevents the data acquisition thread from
            // accessing properties until they have been updated.
            refreshMutex.WaitOne();

            ForeColor = Color.Black;
            BackColor = Color.Ivory;
            colorScheme = ColorScheme.Lcd1;
            BorderStyle = BorderStyle.None;
            contrastFactor = 0.5f;
            daqGenerator = DaqGenerator.Internal;
            hotspotEnabled = true;

            timebase.frequency = 1.0f;

            if (Instrument.m_edition == Edition.Professional)
            {
                timebase.sweep.sweepMode = SweepMode.Off;
                timebase.sweep.startFrequency = 1.0f;
                timebase.sweep.endFrequency = 10.0f;
                timebase.sweep.sweepTime = 1.0f;
            }

            for (int channel = 0; channel < this.maxChannels; channel++)
            {
                channelGroup.channel[channel].enabled = true;
                channelGroup.channel[channel].color = Color.Black;
                channelGroup.channel[channel].pattern.patternType = PatternType.Sine;
                channelGroup.channel[channel].pattern.amplitude = 1.0f;
                channelGroup.channel[channel].pattern.dcLevel = 0.0f;
                channelGroup.channel[channel].pattern.phaseDegree = 0.0f;
                channelGroup.channel[channel].pattern.dutyCyclePercent = 50.0f;

                if (Instrument.m_edition == Edition.Professional)
                {
                    channelGroup.channel[channel].pattern.multiplier = Multiplier.X1;
                    channelGroup.channel[channel].pattern.gateRatioPercent = 100.0f;
                }
            }

            daqSettings.filter.AllowAI = daqFilter.allowAI;
            daqSettings.filter.AllowTI = daqFilter.allowTI;
            daqSettings.filter.AllowDI = daqFilter.allowDI;
            daqSettings.filter.AllowCI = daqFilter.allowCI;
            daqSettings.filter.AllowAO = daqFilter.allowAO;
            daqSettings.filter.AllowDO = daqFilter.allowDO;
            daqSettings.filter.AllowCO = daqFilter.allowCO;
            daqSettings.filter.AllowHT = daqFilter.allowHT;


            refreshMutex.ReleaseMutex();
            this.OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pattern);
        }
        #endregion

        protected void ProcessDaqRunChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // Advance activeStatus from Stopped to Started and back to Running
                if (this.activeStatus == ActiveStatus.Stopped)
                {
                    this.activeStatus = ActiveStatus.Started;
                    this.OnPropertyChanged(ChangeNature.FullReset);
                }
            }
        }

        protected void ProcessDaqStopChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (this.activeStatus != ActiveStatus.Stopped)
                {
                    this.activeStatus = ActiveStatus.Stopped;
                    this.OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }
        
        protected void ProcessChannelEnableChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                channelGroup.channel[this.channelItemClone].enabled = !channelGroup.channel[this.channelItemClone].enabled;

                // Raise the Pattern PropertyChanged event.
                OnPropertyChanged(ChangeNature.Pattern);
            }
        }

        #region PatternUpArrow
        protected void ProcessPatternUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                if (channelGroup.channel[this.channelItemClone].pattern.patternType < PatternType.Arbitrary)
                {
                    channelGroup.channel[this.channelItemClone].pattern.patternType++;
                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
            else if (channelGroup.channel[this.channelItemClone].pattern.patternType > PatternType.Flat)
            {
                channelGroup.channel[this.channelItemClone].pattern.patternType--;
                OnPropertyChanged(ChangeNature.Pattern);
            }
        }
        #endregion

        #region PatternDownArrow
        protected void ProcessPatternDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (channelGroup.channel[this.channelItemClone].pattern.patternType < PatternType.Arbitrary)
                {
                    channelGroup.channel[this.channelItemClone].pattern.patternType++;
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
            else if (channelGroup.channel[this.channelItemClone].pattern.patternType > PatternType.Flat)
            {
                channelGroup.channel[this.channelItemClone].pattern.patternType--;
                OnPropertyChanged(ChangeNature.Pattern);

                if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false)
                {
                    mouseDownEventCloner.Start();
                }
            }
        }
        #endregion

        #region AmplitudeUpArrow
        protected void ProcessAmplitudeUpArrowChange(MouseEventArgs e)
        {
            // DC patterns have no amplitude function
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta >= 0)
                {
                    if (channelGroup.channel[this.channelItemClone].pattern.amplitude < this.daqChannelRanges[channelItemClone].upperLimit)
                    {
                        Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.amplitude, this.daqChannelRanges[this.channelItemClone].upperLimit, Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit), this.adjustLevel, AdjustDirection.Up);
                        OnPropertyChanged(ChangeNature.Pattern);

                        if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else if (channelGroup.channel[this.channelItemClone].pattern.amplitude > Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit))
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.amplitude, this.daqChannelRanges[this.channelItemClone].upperLimit, Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit), this.adjustLevel, AdjustDirection.Down);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }
        #endregion

        #region AmplitudeDownArrow
        protected void ProcessAmplitudeDownArrowChange(MouseEventArgs e)
        {
            // DC patterns have no amplitude function
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta > 0)
                {
                    if (channelGroup.channel[this.channelItemClone].pattern.amplitude < this.daqChannelRanges[channelItemClone].upperLimit)
                    {
                        Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.amplitude, this.daqChannelRanges[this.channelItemClone].upperLimit, Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit), this.adjustLevel, AdjustDirection.Up);
                        OnPropertyChanged(ChangeNature.Pattern);
                    }
                }
                else if (channelGroup.channel[this.channelItemClone].pattern.amplitude > Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit))
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.amplitude, this.daqChannelRanges[this.channelItemClone].upperLimit, Math.Max((Single)0.0, this.daqChannelRanges[this.channelItemClone].lowerLimit), this.adjustLevel, AdjustDirection.Down);
                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
        }
        #endregion

        #region DCLevelUpArrow
        protected void ProcessDCLevelUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                if (channelGroup.channel[this.channelItemClone].pattern.dcLevel < this.daqChannelRanges[channelItemClone].upperLimit)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dcLevel, this.daqChannelRanges[this.channelItemClone].upperLimit, this.daqChannelRanges[this.channelItemClone].lowerLimit, this.adjustLevel, AdjustDirection.Up);
                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
            else if (channelGroup.channel[this.channelItemClone].pattern.dcLevel > this.daqChannelRanges[this.channelItemClone].lowerLimit)
            {
                Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dcLevel, this.daqChannelRanges[this.channelItemClone].upperLimit, this.daqChannelRanges[this.channelItemClone].lowerLimit, this.adjustLevel, AdjustDirection.Down);
                OnPropertyChanged(ChangeNature.Pattern);
            }
        }
        #endregion

        #region DCLevelDownArrow
        protected void ProcessDCLevelDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (channelGroup.channel[this.channelItemClone].pattern.dcLevel < this.daqChannelRanges[channelItemClone].upperLimit)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dcLevel, this.daqChannelRanges[this.channelItemClone].upperLimit, this.daqChannelRanges[this.channelItemClone].lowerLimit, this.adjustLevel, AdjustDirection.Up);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
            else if (channelGroup.channel[this.channelItemClone].pattern.dcLevel > this.daqChannelRanges[this.channelItemClone].lowerLimit)
            {
                Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dcLevel, this.daqChannelRanges[this.channelItemClone].upperLimit, this.daqChannelRanges[this.channelItemClone].lowerLimit, this.adjustLevel, AdjustDirection.Down);
                OnPropertyChanged(ChangeNature.Pattern);

                if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                {
                    mouseDownEventCloner.Start();
                }
            }
        }
        #endregion

        #region PhaseUpArrow
        protected void ProcessPhaseUpArrowChange(MouseEventArgs e)
        {
            AdjustLevel adjustLevel = AdjustLevel.Fine;

            // Comment: The phase shift in degrees
            // DC and Random patterns have no phase shift function.
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Random && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta >= 0)
                {
                    if (channelGroup.channel[this.channelItemClone].pattern.phaseDegree < 360.0f)
                    {
                        Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.phaseDegree, 360.0f, -360.0f, 1.0f, adjustLevel, AdjustDirection.Up);

                        if (this.timebase.sweep.sweepMode == SweepMode.Off)
                            channelGroup.channel[this.channelItemClone].pattern.sweepOffPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;
                        else
                            channelGroup.channel[this.channelItemClone].pattern.sweepOnPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;

                        OnPropertyChanged(ChangeNature.Pattern);

                        if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else if (channelGroup.channel[this.channelItemClone].pattern.phaseDegree > -360.0f)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.phaseDegree, 360.0f, -360.0f, 1.0f, adjustLevel, AdjustDirection.Down);

                    if (this.timebase.sweep.sweepMode == SweepMode.Off)
                        channelGroup.channel[this.channelItemClone].pattern.sweepOffPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;
                    else
                        channelGroup.channel[this.channelItemClone].pattern.sweepOnPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;

                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }
        #endregion

        #region PhaseDownArrow
        protected void ProcessPhaseDownArrowChange(MouseEventArgs e)
        {
            AdjustLevel adjustLevel = AdjustLevel.Fine;

            // Comment: The phase shift in degrees
            // DC and Random patterns have no phase shift function.
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Random && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta > 0)
                {
                    if (channelGroup.channel[this.channelItemClone].pattern.phaseDegree < 360.0f)
                    {
                        Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.phaseDegree, 360.0f, -360.0f, 1.0f, adjustLevel, AdjustDirection.Up);

                        if (this.timebase.sweep.sweepMode == SweepMode.Off)
                            channelGroup.channel[this.channelItemClone].pattern.sweepOffPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;
                        else
                            channelGroup.channel[this.channelItemClone].pattern.sweepOnPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;

                        OnPropertyChanged(ChangeNature.Pattern);
                    }
                }
                else if (channelGroup.channel[this.channelItemClone].pattern.phaseDegree > -360.0f)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.phaseDegree, 360.0f, -360.0f, 1.0f, adjustLevel, AdjustDirection.Down);

                    if (this.timebase.sweep.sweepMode == SweepMode.Off)
                        channelGroup.channel[this.channelItemClone].pattern.sweepOffPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;
                    else
                        channelGroup.channel[this.channelItemClone].pattern.sweepOnPhaseDegree = channelGroup.channel[this.channelItemClone].pattern.phaseDegree;

                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
        }
        #endregion

        #region DutyCycleUpArrow
        protected void ProcessDutyCycleUpArrowChange(MouseEventArgs e)
        {
            AdjustLevel adjustLevel = AdjustLevel.Fine;

            // Comment: The duty cycle percentage
            // Ramp, Arbitrary, Random and DC patterns have no duty cycle function.
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Ramp && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Arbitrary && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Random && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta >= 0)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent, 100.0f, 0.0f, 1.0f, adjustLevel, AdjustDirection.Up);
                    channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent = (Single)Math.Min((Single)100.0f, channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent);
                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
                else
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent, 100.0f, 0.0f, 1.0f, adjustLevel, AdjustDirection.Down);
                    channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent = (Single)Math.Max((Single)0.0f, channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }
        #endregion

        #region DutyCycleDownArrow
        protected void ProcessDutyCycleDownArrowChange(MouseEventArgs e)
        {
            AdjustLevel adjustLevel = AdjustLevel.Fine;

            // Comment: The duty cycle percentage
            // Ramp, Arbitrary, Random and DC patterns have no duty cycle function.
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Ramp && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Arbitrary && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Random && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta > 0)
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent, 100.0f, 0.0f, 1.0f, adjustLevel, AdjustDirection.Up);
                    channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent = (Single)Math.Min((Single)100.0f, channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
                else
                {
                    Utility.SmartAdjust(ref channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent, 100.0f, 0.0f, 1.0f, adjustLevel, AdjustDirection.Down);
                    channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent = (Single)Math.Max((Single)0.0f, channelGroup.channel[this.channelItemClone].pattern.dutyCyclePercent);
                    OnPropertyChanged(ChangeNature.Pattern);

                    if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
        }
        #endregion

        protected void ProcessMultiplierUpArrowChange(MouseEventArgs e)
        {
            // Comment: The pulse or trigger multiplier
            // Random and DC patterns have no multiplier function.
            if (channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Random && channelGroup.channel[this.channelItemClone].pattern.patternType != PatternType.Flat)
            {
                if (e.Delta >= 0)
                {
                    if (channelGroup.channel[this.channelItemClone].pattern.multiplier < Multiplier.X10)
                    {
                        channelGroup.channel[this.channelItemClone].pattern.multiplier++;
                        OnPropertyChanged(ChangeNature.Pattern);

                        if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else if (channelGroup.channel[this.channelItemClone].pattern.multiplier > Multiplier.X1)
                {
                    channelGroup.channel[this.channelItemClone].pattern.multiplier--;
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }
    }
    #endregion
}
