/*
 * Saves and restores the strip chart window and its settings as one binary chunk. The chunk holds
 * a name string and a float version, the window location and size, one block for each trigger page
 * the trigger editor exposes, and one scaling triple per channel. SaveApplicationConfig writes
 * these fields in a fixed order, and RecallApplicationConfig must read them back in exactly the
 * same order and with the same types, because the stream carries no field markers or lengths. A
 * trigger block is written only when its page is non-null, so a file reads back correctly only
 * when the same pages exist at load time. After reading, recall picks the active trigger page from
 * the control's current trigger source, then installs or clears a scaling delegate, and replaces
 * any history, config or export folder that no longer exists with a folder from the preferences.
 */
using System;
using System.IO;
using RentaZa.TracerDAQ;
using RentaZa.TracerDAQ.Instruments;
using System.Windows.Forms;
using System.Drawing;

namespace TracerDAQ
{
    namespace Applications
    {
        /// <summary>
        /// Both save and restore act on the form passed to the constructor, so one instance is tied
        /// to one strip chart window.
        /// </summary>
        public class StripChartApplicatonConigModule : IApplicationConfigModule
        {
            /// <summary>
            /// Every property read or written by save and recall goes through this form, including
            /// its trigger editor, channel editor and chart control.
            /// </summary>
            private StripChartForm m_StripChart = null;
            /// <summary>
            /// Written as the first field of the chunk, as a length-prefixed string through
            /// BinaryWriter.Write(string).
            /// </summary>
            private string chunkAppConfig = "appConfig";
            /// <summary>
            /// Written right after the chunk tag as a 4-byte float.
            /// </summary>
            private float m_CurrentVersion = 1.0f;

            public StripChartApplicatonConigModule(StripChartForm stripChart)
            {
                m_StripChart = stripChart;
            }

            /// <summary>
            /// Writes the chunk in the exact order RecallApplicationConfig reads it. Any field
            /// added, removed or reordered here must change in both places, or every later read
            /// lands on the wrong bytes.
            /// </summary>
            public void SaveApplicationConfig(BinaryWriter binaryWriter)
            {
                StripChartTriggerConfigEditor triggerConfig = m_StripChart.TriggerConfigEditor;

                binaryWriter.Write(chunkAppConfig);
                binaryWriter.Write(m_CurrentVersion);

                // Height is written before Width. Recall reads height and then width and builds
                // Size(width, height), so the order matches on both sides.
                binaryWriter.Write(m_StripChart.Location.X);
                binaryWriter.Write(m_StripChart.Location.Y);
                binaryWriter.Write(m_StripChart.Size.Height);
                binaryWriter.Write(m_StripChart.Size.Width);

                // C O N F I G _ C H U N K for triggering information.
                if (triggerConfig != null)
                {
                    // Each non-null page writes its own block, and a null page writes nothing at
                    // all. No presence flag is stored, so the reader cannot tell which blocks were
                    // written.
                    StripChartTriggerTypeNone triggerTypeNone = triggerConfig.TriggerTypeNone;
                    StripChartTriggerTypeInternal triggerTypeInternal = triggerConfig.TriggerTypeInternal;
                    StripChartTriggerTypeExternal triggerTypeExternal = triggerConfig.TriggerTypeExternal;
                    StripChartTriggerTypeTimeInterval triggerTypeCustom = triggerConfig.TriggerTypeTimeInterval;

                    // None
                    if (triggerTypeNone != null)
                    {
                        binaryWriter.Write(triggerTypeNone.ScanRate);
                        // TimeSpan values are stored as Int64 ticks, and recall rebuilds them with
                        // new TimeSpan(ticks).
                        binaryWriter.Write(triggerTypeNone.AcquireTimespan.Ticks);
                        binaryWriter.Write(triggerTypeNone.ScanTimespan.Ticks);
                    }

                    // Internal
                    if (triggerTypeInternal != null)
                    {
                        binaryWriter.Write(triggerTypeInternal.ScanRate);
                        binaryWriter.Write(triggerTypeInternal.StopConditionTimespan.Ticks);
                        // Enums are stored as their int value, and recall casts the Int32 back to
                        // the enum type.
                        binaryWriter.Write((int)triggerTypeInternal.TriggerChannel);
                        binaryWriter.Write((int)triggerTypeInternal.TriggerSlope);
                        binaryWriter.Write(triggerTypeInternal.TriggerLevel);
                        binaryWriter.Write(triggerTypeInternal.AcquireTimespan.Ticks);
                        binaryWriter.Write(triggerTypeInternal.StartImmediately);
                        // DateTime is stored as its Int64 ticks, so the DateTimeKind is not kept.
                        binaryWriter.Write(triggerTypeInternal.ScanStartTime.Ticks);
                        binaryWriter.Write(triggerTypeInternal.TriggerCount);
                        binaryWriter.Write(triggerTypeInternal.TimespanTriggerCount);
                        binaryWriter.Write(triggerTypeInternal.EnableTimeouts);
                        binaryWriter.Write(triggerTypeInternal.ScanTimeout);
                        binaryWriter.Write(triggerTypeInternal.ScanTimespan.Ticks);
                        binaryWriter.Write((int)triggerTypeInternal.StopCondition);
                        binaryWriter.Write(triggerTypeInternal.StopConditionTimeout);
                    }

                    // External
                    if (triggerTypeExternal != null)
                    {
                        binaryWriter.Write(triggerTypeExternal.ScanRate);
                        binaryWriter.Write(triggerTypeExternal.StopConditionTimespan.Ticks);
                        binaryWriter.Write(triggerTypeExternal.AcquireTimespan.Ticks);
                        binaryWriter.Write(triggerTypeExternal.StartImmediately);
                        binaryWriter.Write(triggerTypeExternal.ScanStartTime.Ticks);
                        binaryWriter.Write(triggerTypeExternal.TriggerCount);
                        binaryWriter.Write(triggerTypeExternal.TimespanTriggerCount);
                        binaryWriter.Write(triggerTypeExternal.EnableTimeouts);
                        binaryWriter.Write(triggerTypeExternal.ScanTimeout);
                        binaryWriter.Write(triggerTypeExternal.ScanTimespan.Ticks);
                        binaryWriter.Write((int)triggerTypeExternal.StopCondition);
                        binaryWriter.Write(triggerTypeExternal.StopConditionTimeout);
                    }

                    // Custom Interval
                    if (triggerTypeCustom != null)
                    {
                        binaryWriter.Write(triggerTypeCustom.ScanRate);
                        binaryWriter.Write(triggerTypeCustom.StopConditionTimespan.Ticks);
                        binaryWriter.Write(triggerTypeCustom.AcquireTimespan.Ticks);
                        binaryWriter.Write(triggerTypeCustom.IntervalTimespan.Ticks);
                        binaryWriter.Write(triggerTypeCustom.StartImmediately);
                        binaryWriter.Write(triggerTypeCustom.ScanStartTime.Ticks);
                        binaryWriter.Write(triggerTypeCustom.ScanTimeout);
                        binaryWriter.Write(triggerTypeCustom.ScanTimespan.Ticks);
                    }
                }

                // C O N F I G_ C H U N K for scaling information.
                binaryWriter.Write(m_StripChart.m_MaxChannels);
                for (int i = 0; i < m_StripChart.m_MaxChannels; i++)
                {
                    // The new instance is replaced at once by the channel's extensionsTag. A tag
                    // of another type fails the cast, and a null tag throws when scalingParams is
                    // read.
                    PropertyExtensions tempPropertyExtensionsStorage = new PropertyExtensions();
                    tempPropertyExtensionsStorage = (PropertyExtensions)m_StripChart.StripChartControl.ChannelGroup.GetChannel(i).extensionsTag;
                    // Each channel writes three values: enabled, multiplier and offset. Recall
                    // reads them as a bool and two singles.
                    binaryWriter.Write(tempPropertyExtensionsStorage.scalingParams.enabled);
                    binaryWriter.Write(tempPropertyExtensionsStorage.scalingParams.multiplier);
                    binaryWriter.Write(tempPropertyExtensionsStorage.scalingParams.offset);
                }
            }

            /// <summary>
            /// Reads the chunk written by SaveApplicationConfig, field by field in the same order.
            /// It applies the values to the form, its trigger pages, its channels and its folders.
            /// </summary>
            public void RecallApplicationConfig(BinaryReader binaryReader)
            {
                bool scalingNeeded = false;
                StripChartTriggerConfigEditor triggerConfig = m_StripChart.TriggerConfigEditor;

                // Read in the chunk name and the version information.
                string chunkName = binaryReader.ReadString();
                // The version is read, but nothing below branches on it.
                float version = binaryReader.ReadSingle();

                // APPLICATION config
                int locationX = binaryReader.ReadInt32();
                int locationY = binaryReader.ReadInt32();
                // A negative coordinate leaves the window where it is. The two size ints are still
                // read and discarded so the stream stays aligned for the trigger blocks. For
                // example, a saved X of -8 skips both location and size.
                if (locationX < 0 || locationY < 0) // Negative values are invalid
                {
                    binaryReader.ReadInt32();
                    binaryReader.ReadInt32();
                }
                else
                {
                    Point locationPoint = new Point(locationX, locationY);
                    m_StripChart.Location = locationPoint;
                    int sizeHeight = binaryReader.ReadInt32();
                    int sizeWidth = binaryReader.ReadInt32();
                    System.Drawing.Size sizeChart = new Size(sizeWidth, sizeHeight);
                    // This is so strange, but true. If the window do get maximized and closed and then
                    // the size is assigned to the window, we will end up with an almost maximized window.
                    // That is why we set it to maximized before closing. Just don't recall the size as well.
                    Size primaryMonitorSize = SystemInformation.PrimaryMonitorMaximizedWindowSize;
                    // A saved size equal to the primary monitor's maximized window size is taken
                    // to mean the window was maximized. For example, if both are 1936x1056, the
                    // window is maximized instead of being given that size, which avoids a window
                    // that is only almost maximized.
                    if (sizeChart.Width == primaryMonitorSize.Width &&
                        sizeChart.Height == primaryMonitorSize.Height)
                    {
                        m_StripChart.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        m_StripChart.Size = sizeChart;
                    }
                }

                // Start this one out at now.
                m_StripChart.StripChartControl.ScanStartTime = DateTime.Now;

                // TRIGGERING 
                if (triggerConfig != null)
                {
                    StripChartTriggerTypeNone triggerNode0 = triggerConfig.TriggerTypeNone;
                    StripChartTriggerTypeInternal triggerNode1 = triggerConfig.TriggerTypeInternal;
                    StripChartTriggerTypeExternal triggerNode2 = triggerConfig.TriggerTypeExternal;
                    StripChartTriggerTypeTimeInterval triggerNode3 = triggerConfig.TriggerTypeTimeInterval;
                    TriggerSource triggerSource;

                    // None
                    if (triggerNode0 != null)
                    {
                        triggerNode0.ScanRate = binaryReader.ReadSingle();
                        triggerNode0.AcquireTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode0.ScanTimespan = new TimeSpan(binaryReader.ReadInt64());
                        // Init runs only after every field of the page has been assigned, and it
                        // is given the trigger type that matches that page.
                        triggerNode0.Init(ETriggerType.None);
                    }

                    // Internal
                    if (triggerNode1 != null)
                    {
                        triggerNode1.ScanRate = binaryReader.ReadSingle();
                        triggerNode1.StopConditionTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode1.TriggerChannel = (TriggerSource)binaryReader.ReadInt32();
                        triggerNode1.TriggerSlope = (Slope)binaryReader.ReadInt32();
                        triggerNode1.TriggerLevel = binaryReader.ReadSingle();
                        triggerNode1.AcquireTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode1.StartImmediately = binaryReader.ReadBoolean();
                        triggerNode1.ScanStartTime = new DateTime(binaryReader.ReadInt64());
                        triggerNode1.TriggerCount = binaryReader.ReadInt32();
                        triggerNode1.TimespanTriggerCount = binaryReader.ReadInt32();
                        triggerNode1.EnableTimeouts = binaryReader.ReadBoolean();
                        triggerNode1.ScanTimeout = binaryReader.ReadSingle();
                        triggerNode1.ScanTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode1.StopCondition = (EStopCondition)binaryReader.ReadInt32();
                        triggerNode1.StopConditionTimeout = binaryReader.ReadSingle();
                        // With timeouts disabled, the stored ScanTimeout is set to 0 before Init,
                        // so a leftover value in the file does not take effect.
                        if (triggerNode1.EnableTimeouts == false)
                        {
                            triggerNode1.ScanTimeout = 0.0f;
                        }
                        triggerNode1.Init(ETriggerType.Internal);
                    }

                    // External
                    if (triggerNode2 != null)
                    {
                        triggerNode2.ScanRate = binaryReader.ReadSingle();
                        triggerNode2.StopConditionTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode2.AcquireTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode2.StartImmediately = binaryReader.ReadBoolean();
                        triggerNode2.ScanStartTime = new DateTime(binaryReader.ReadInt64());
                        triggerNode2.TriggerCount = binaryReader.ReadInt32();
                        triggerNode2.TimespanTriggerCount = binaryReader.ReadInt32();
                        triggerNode2.EnableTimeouts = binaryReader.ReadBoolean();
                        triggerNode2.ScanTimeout = binaryReader.ReadSingle();
                        triggerNode2.ScanTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode2.StopCondition = (EStopCondition)binaryReader.ReadInt32();
                        triggerNode2.StopConditionTimeout = binaryReader.ReadSingle();
                        if (triggerNode2.EnableTimeouts == false)
                        {
                            triggerNode2.ScanTimeout = 0.0f;
                        }
                        // Same rule as the internal page: Init runs after the timeout has been
                        // cleared when timeouts are off.
                        triggerNode2.Init(ETriggerType.External);
                    }

                    // Custom Interval
                    if (triggerNode3 != null)
                    {
                        triggerNode3.ScanRate = binaryReader.ReadSingle();
                        triggerNode3.StopConditionTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode3.AcquireTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode3.IntervalTimespan = new TimeSpan(binaryReader.ReadInt64());
                        triggerNode3.StartImmediately = binaryReader.ReadBoolean();
                        triggerNode3.ScanStartTime = new DateTime(binaryReader.ReadInt64());
                        triggerNode3.ScanTimeout = binaryReader.ReadSingle();
                        triggerNode3.ScanTimespan = new TimeSpan(binaryReader.ReadInt64());
                        // The custom interval page has no timeout flag, so its ScanTimeout is
                        // passed to Init exactly as read.
                        triggerNode3.Init(ETriggerType.TimeInterval);
                    }

                    // The active page is chosen from the control's current trigger source, not
                    // from anything read from the stream. Any source not listed, such as an
                    // internal channel, falls to the default branch and selects the internal page.
                    triggerSource = m_StripChart.StripChartControl.triggerSource;
                    ETriggerType requestedTriggerType;
                    switch (triggerSource)
                    {
                        case TriggerSource.None:
                            requestedTriggerType = ETriggerType.None;
                            triggerConfig.CurrentPage = triggerNode0;
                            break;

                        case TriggerSource.External:
                            requestedTriggerType = ETriggerType.External;
                            triggerConfig.CurrentPage = triggerNode2;
                            break;

                        case TriggerSource.Custom:
                            requestedTriggerType = ETriggerType.TimeInterval;
                            triggerConfig.CurrentPage = triggerNode3;
                            break;

                        default:
                            requestedTriggerType = ETriggerType.Internal;
                            triggerConfig.CurrentPage = triggerNode1;
                            break;
                    }
                    // Node is set to the int value of the chosen trigger type before SetParameters
                    // runs. If the chosen page was null when loaded, CurrentPage becomes null.
                    triggerConfig.Node = (int)requestedTriggerType;

                    triggerConfig.SetParameters(requestedTriggerType);
                }

                // SCALING
                int scalingChannels = binaryReader.ReadInt32();
                /* This is just in case the user has changed the max possible channels 
                 * for the device in the registry. Don't try to go past the max allocated.*/
                if (scalingChannels > m_StripChart.StripChartControl.ChannelGroup.channel.Length)
                {
                    // Clamps the count to the channel array length. For example, 16 saved channels
                    // with 8 allocated gives 8 loop passes, and the remaining triples stay unread
                    // in the stream.
                    scalingChannels = m_StripChart.StripChartControl.ChannelGroup.channel.Length;
                }
                StripChartChannelConfigEditor channelConfig = m_StripChart.ChannelConfigEditor;
                for (int i = 0; i < scalingChannels ; i++)
                {
                    // Entries past the editor's ScalingParameters length are still read and
                    // discarded in the else branch, so the reader's position keeps matching the
                    // saved triples.
                    if (i < channelConfig.ScalingParameters.Length)
                    {
                        // The channel's tag is replaced by a new PropertyExtensions that carries
                        // only the scaling parameters just read.
                        PropertyExtensions tempPropertyExtensionsStorage = new PropertyExtensions();
                        tempPropertyExtensionsStorage.scalingParams = new ScalingParams();

                        channelConfig.ScalingParameters[i].enabled = binaryReader.ReadBoolean();
                        channelConfig.ScalingParameters[i].multiplier = binaryReader.ReadSingle();
                        channelConfig.ScalingParameters[i].offset = binaryReader.ReadSingle();
                        // The editor's entry for this channel is shared with the channel's tag, so
                        // the editor and the chart control see the same scaling values.
                        tempPropertyExtensionsStorage.scalingParams = channelConfig.ScalingParameters[i];
                        m_StripChart.StripChartControl.ChannelGroup.GetChannel(i).extensionsTag = tempPropertyExtensionsStorage;

                        // One enabled channel is enough to turn scaling on for the whole chart.
                        if (channelConfig.ScalingParameters[i].enabled)
                        {
                            scalingNeeded = true;
                        }
                    }
                    else
                    {
                        binaryReader.ReadBoolean();
                        binaryReader.ReadSingle();
                        binaryReader.ReadSingle();
                    }
                }

                // The delegate is always built, but it is installed only when at least one loaded
                // channel has scaling enabled. Otherwise ScaleModule is cleared, so no scaling is
                // applied.
                ScalingDelegate del = new ScalingDelegate(m_StripChart.ChannelConfigEditor, channelConfig.ScalingParameters);
                if (scalingNeeded)
                {
                    m_StripChart.StripChartControl.ScaleModule = del;
                }
                else
                {
                    m_StripChart.StripChartControl.ScaleModule = null;
                }
                // Make sure the folder still exists
                if (!Directory.Exists(m_StripChart.StripChartControl.HistoryFolder))
                {
                    // A history folder that no longer exists falls back to the preferences' data
                    // file path.
                    m_StripChart.StripChartControl.HistoryFolder = m_StripChart.Preferences.DataFilePath;
                }
                if (!Directory.Exists(m_StripChart.StripChartControl.ConfigFolder))
                {
                    // A config folder that no longer exists falls back to the preferences'
                    // configuration file path.
                    m_StripChart.StripChartControl.ConfigFolder = m_StripChart.Preferences.ConfigurationFilePath;
                }
                if (!Directory.Exists(m_StripChart.StripChartControl.ExportFolder))
                {
                    // An export folder that no longer exists also falls back to the data file
                    // path, the same path used for history.
                    m_StripChart.StripChartControl.ExportFolder = m_StripChart.Preferences.DataFilePath;
                }
            }
        }
    }
}
