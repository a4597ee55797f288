/*
 * Exposes the strip chart's settings to the designer and to other modules. GetNumberOfItems and
 * GetItemNames report the chart's items. Primary callers see channels; other callers see
 * non-VisualOnly alarms, in the Professional edition only. The group setters never store the
 * incoming object. They check it field by field and copy each valid field into the chart's own
 * laneGroup, channelGroup or alarmGroup. An invalid field raises OnInstrumentErrorOccurred with
 * ErrorAction.NoAction and keeps its old value. Getters report the clone count fields, while the
 * group setters write the plain count fields. In design mode, out-of-range counts are clamped
 * rather than rejected.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Used to view live signals.
	/// </summary>
	public partial class StripChart : Graph, IOwner
	{		
		//****************************************************************************
		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="GetNumberOfItems"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetNumberOfItems(ModuleType callerModuleType)
		{
			// Primary callers get every configured channel. Any other caller gets alarms, but only
			// in the Professional edition; other editions report zero items. This count must match
			// the filtering in GetItemNames.
			if (callerModuleType == ModuleType.Primary)
			{
				// Reads the clone count field, not the numberOfChannels field that the
				// ChannelGroup setter writes.
				return channelGroup.numberOfChannelsClone;
			}
			else if(Instrument.m_edition == Edition.Professional)
			{
				int count = 0;
				// Only alarms whose notification is not VisualOnly are counted. With 4 alarms and 2 set
				// to VisualOnly, the result is 2.
				for(int i = 0; i < alarmGroup.numberOfAlarmsClone; i ++)
				{
					if(alarmGroup.alarm[i].notificationClone != Notification.VisualOnly)
					{
						count ++;
					}
				}
				return count;
			}
			return 0;
		}

		//****************************************************************************
		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="GetItemNames"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override List<string> GetItemNames(ModuleType callerModuleType)
		{
			// A new list is built on each call and not kept, so changing it does not touch the
			// chart. When nothing matches, the list is empty.
			List<string> itemNames = new List<string> ();

			if (callerModuleType == ModuleType.Primary)
			{
				for (int i = 0; i < channelGroup.numberOfChannelsClone; i ++)
				{
					// Channel names come in channel index order, so entry i belongs to channel i.
					itemNames.Add(channelGroup.channel[i].name);
				}
			}
			else if(Instrument.m_edition == Edition.Professional)
			{
				// Because VisualOnly alarms are skipped, list positions can differ from alarm
				// indices. With alarms 0 to 3 and alarm 1 set to VisualOnly, the list holds the
				// names of alarms 0, 2 and 3.
				for(int i = 0; i < alarmGroup.numberOfAlarmsClone; i ++)
				{
					if(alarmGroup.alarm[i].notificationClone != Notification.VisualOnly)
					{
						itemNames.Add(alarmGroup.alarm[i].name);
					}
				}
			}

			return itemNames;
		}

		
		#region Properties

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="NumberOfLanes"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int NumberOfLanes
		{
			get
			{
				return laneGroup.numberOfLanesClone;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="NumberOfLanesDisplayed"]/*' />
		[Browsable(false)]
		public int NumberOfLanesDisplayed
		{
			get
			{
				// When a lane is selected, only that one lane is shown. With 4 lanes, a selection
				// of None gives 4 and any other selection gives 1.
				if(laneSelectionClone == Selection.None)
				{
					return laneGroup.numberOfLanesClone;
				}
				return 1;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="NumberOfChannels"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int NumberOfChannels
		{
			get
			{
				return channelGroup.numberOfChannelsClone;
			}
		}


		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="NumberOfAlarms"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int NumberOfAlarms
		{
			get
			{
				return alarmGroup.numberOfAlarmsClone;
			}
		}


		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="MaxLanes"]/*' />
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxLanes
		{
			get
			{
				return maxLanes;
			}
			set
			{
				// The LaneGroup setter indexes laneGroup.lane up to maxLanes - 1, so the array
				// length follows this value. Array.Resize keeps the existing lanes up to the new
				// length and drops the rest when shrinking. Slots added by growing are null,
				// because nothing fills them here.
				maxLanes = value;

				Array.Resize<Lane> (ref this.LaneGroup.lane, maxLanes);
			}
		}


		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="MaxChannels"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int MaxChannels
		{
			get
			{
				return maxChannels;
			}
			set
			{
				maxChannels = value;
				
				// Same resize rule as MaxLanes. Any slot added by growing gets a new channel,
				// since ChannelGroup's setter writes to it by index.
				Array.Resize<Channel> (ref this.ChannelGroup.channel, maxChannels);
				this.ChannelGroup.FillChannels(this);
			}
		}


		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="MaxAlarms"]/*' />
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxAlarms
		{
			get
			{
				return maxAlarms;
			}
		}


		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="MaxMarkers"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int MaxMarkers
		{
			get
			{
				return maxMarkers;
			}
		}

		
		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="DesignMode"]/*' />
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DesignMode
		{
			get
			{
				// The setters below check this flag, so in the designer an out-of-range count is
				// clamped instead of being reported as an error.
				return base.DesignMode;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="UnsavedData"]/*' />
		[Browsable(false)]
		public bool UnsavedData
		{
			get
			{
				return unsavedData;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="Memos"]/*' />
		[Browsable(false)]
		public List<Memo> Memos
		{
			get
			{
				// Returns the live list, not a copy, so changes made by a caller change the
				// chart's memo list directly.
				return memoList;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="Breaks"]/*' />
		[Browsable(false)]
		public List<int> Breaks
		{
			get
			{
				// Also the live list: edits made through this property go straight into the
				// chart's break list.
				return breakList;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="TriggerSource"]/*' />
		[Category("Trigger Settings")]
		[DefaultValue(TriggerSource.None)]
		[Description("Specifies the trigger source. Select None to disable the trigger.")]
		public TriggerSource TriggerSource
		{
			get
			{
				return triggerSource;
			}
			set
			{
				// There are three rejections. The first is a value that is not a defined
				// TriggerSource. The second is a channel source whose integer value is at or above
				// maxChannels; with maxChannels 8, any such source valued 8 or more fails. The
				// third is External while daqSettings.filter.allowHT is false. A rejected value
				// leaves the current source in place and raises no change notification.
				if(!Enum.IsDefined(typeof(TriggerSource), value) || 
					(value >= TriggerSource.Channel0 && value <= TriggerSource.Channel47 && (int)value >= maxChannels) ||
					(value == TriggerSource.External && daqSettings.filter.allowHT == false))
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerSourceInvalid, "Invalid trigger source for this device.", ErrorAction.NoAction);
					return;
				}

				// Assigning the current source again is silent, and no notification is raised.
				if(triggerSource != value)
				{
					triggerSource = value;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="TriggerCount"]/*' />
		[DefaultValue(1)]
		[Category("Trigger Settings")]
		[Description("Specifies the number of trigger events monitored by the Daq device.")]
		public int TriggerCount
		{
			get
			{
				return triggerCount;
			}
			set
			{
                // Outside design mode, zero or a negative value raises TriggerCountInvalid and
                // keeps the old count. In design mode the same value is raised to 1, so setting 0
                // stores 1 and notifies, unless the count is already 1.
                if (value > 0 || DesignMode)
                {
                    if (value < 1) value = 1;

                    if (value != triggerCount)
                    {
                        triggerCount = value;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerCountInvalid, "TriggerCount was set to an invalid value", ErrorAction.NoAction);
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="Timebase"]/*' />
		[Category("Timing Settings")]
		[Description("The Timebase.")]
		public override Timebase Timebase 
		{ 
			get
			{
				return base.Timebase;
			}
			set
			{
				// A null timebase returns before any field changes and without a change
				// notification.
				if(value == null)
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseInvalid, "Timebase was set to an invalid value.", ErrorAction.NoAction);
					return; 
				}

				// Only scales from ToAutoScale through To100dPerDiv are accepted. A rejected scale keeps
				// the old scale, but the steps below still run.
				if(value.scale >= TimebaseScale.ToAutoScale && value.scale <= TimebaseScale.To100dPerDiv)
				{
					// Only the scale is read from the incoming Timebase; its other fields are
					// ignored here.
					timebase.scale = value.scale;
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseScaleInvalid, "Scale was set to an invalid value for this device.", ErrorAction.NoAction);
				}

				// Copy the time span scale to the scale clone if necessary
				if (timebase.scale != TimebaseScale.ToAutoScale)
				{
					timebase.scaleClone = timebase.scale;
				}
				OnPropertyChanged(ChangeNature.Generic);
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="ReduceScanRate"]/*' />
		[Browsable(false)]
		public bool ReduceScanRate
		{
			get
			{
				return reduceScanRate;
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="LaneGroup"]/*' />
		[Category("Lane Settings")]
		[Description("The lane group.")]
		public LaneGroup LaneGroup
		{
			get
			{
				return laneGroup;
			}
			set
			{
				// The incoming group must carry a lane array. Its fields are copied into the
				// chart's own laneGroup, whose array this setter never replaces.
				if(value == null || value.lane == null)
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.LaneGroupInvalid, "LaneGroup was set to an invalid value.", ErrorAction.NoAction);
					return;
				}

				// The clamping writes into the caller's object. With maxLanes 4 in design mode, a
				// count of 6 becomes 4 in both value and laneGroup. Outside design mode, 6 raises
				// NumberOfLanesInvalid and leaves the count alone, but the per-lane settings below
				// are still copied.
				if((value.numberOfLanes >= 1 && value.numberOfLanes <= maxLanes) || DesignMode)
				{
					if(value.numberOfLanes < 1) value.numberOfLanes = 1;
					if(value.numberOfLanes > maxLanes) value.numberOfLanes = maxLanes;
					laneGroup.numberOfLanes = value.numberOfLanes;
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfLanesInvalid, String.Format(CultureInfo.InvariantCulture, "NumberOfLanes was set to an invalid value. The valid range for this device is (1-{0}).", maxLanes), ErrorAction.NoAction);
				}

				// The loop runs to the smaller of maxLanes and the incoming array length. Extra
				// incoming lanes are ignored, lanes past the end of a short array keep their
				// settings, and a null lane is reported and skipped without stopping the loop.
				for(int i = 0; i < maxLanes && i < value.lane.Length; i ++)
				{
					if(value.lane[i] == null)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LaneGroupInvalid, String.Format(CultureInfo.InvariantCulture, "LaneGroup.Lane{0} was set to an invalid value.", i), ErrorAction.NoAction);
						continue;
					}

					// Both limits are copied as given. The range style is copied only when it is a
					// defined RangeStyle value.
					if(value.lane[i].range != null)
					{
						laneGroup.lane[i].range.upperLimit = value.lane[i].range.upperLimit;
						laneGroup.lane[i].range.lowerLimit = value.lane[i].range.lowerLimit;

						if(Enum.IsDefined(typeof(RangeStyle), value.lane[i].range.rangeStyle))
						{
							laneGroup.lane[i].range.rangeStyle = value.lane[i].range.rangeStyle;
						}
						else
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.LaneRangeStyleInvalid, String.Format(CultureInfo.InvariantCulture, "LaneGroup.Lane{0}.Range.RangeStyle was set to an invalid value.", i), ErrorAction.NoAction);
						}
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LaneRangeInvalid, String.Format(CultureInfo.InvariantCulture, "LaneGroup.Lane{0}.Range was set to an invalid value.", i), ErrorAction.NoAction);
					}
					
					if(value.lane[i].label != null)
					{	
						// Labels keep at most 5 characters, so "VOLTAGE" is stored as "VOLTA"; a
						// null label is reported and the old label kept.
						if(value.lane[i].label.Length > 5)
						{
							laneGroup.lane[i].label = value.lane[i].label.Substring(0, 5);
						}
						else
						{
							laneGroup.lane[i].label = value.lane[i].label;
						}
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.LaneLabelInvalid, String.Format(CultureInfo.InvariantCulture, "LaneGroup.Lane{0}.Label was set to an invalid value.", i), ErrorAction.NoAction);
					}
				}

				// Raised once after all lanes, even when the count or some lane fields were
				// rejected.
				OnPropertyChanged(ChangeNature.Generic);
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="ChannelGroup"]/*' />
		[Category("Channel Settings")]
		[Description("The channel group.")]
		public ChannelGroup ChannelGroup
		{
			get
			{
				return channelGroup;
			}
			set
			{
				// Works like the LaneGroup setter: a channel array is required, and fields are
				// copied into the existing channelGroup.
				if(value == null || value.channel == null)
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, "ChannelGroup was set to an invalid value.", ErrorAction.NoAction);
					return;
				}

				// The valid range is 1 to maxChannels; in design mode a value outside it is
				// clamped into the caller's object before copying.
				if((value.numberOfChannels >= 1 && value.numberOfChannels <= maxChannels) || DesignMode)
				{
					if(value.numberOfChannels < 1) value.numberOfChannels = 1;
					if(value.numberOfChannels > maxChannels) value.numberOfChannels = maxChannels;
					channelGroup.numberOfChannels = value.numberOfChannels;
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfChannelsInvalid, String.Format(CultureInfo.InvariantCulture, "NumberOfChannels was set to an invalid value. The valid range for this device is (1-{0}).", maxChannels), ErrorAction.NoAction);
				}

				// Bounded by both maxChannels and the incoming array length. A null channel is
				// reported and skipped, and the channels after it are still processed.
				for(int i = 0; i < maxChannels && i < value.channel.Length; i ++)
				{
					if(value.channel[i] == null)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0} was set to an invalid value.", i), ErrorAction.NoAction);
						continue;
					}

					// Names are cut to 10 characters and upper-cased with the invariant culture,
					// so "Temperature1" becomes "TEMPERATUR". An empty name at index 3 becomes
					// "CHANNEL3", and a null name keeps the old one.
					if(value.channel[i].name != null)
					{
						if(value.channel[i].name.Length > 0)
						{
							if(value.channel[i].name.Length > 10)
							{
								channelGroup.channel[i].name = value.channel[i].name.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture);
							}
							else
							{
								channelGroup.channel[i].name = value.channel[i].name.ToUpper(CultureInfo.InvariantCulture);
							}
						}
						else
						{
							channelGroup.channel[i].name = "CHANNEL" + i.ToString(CultureInfo.InvariantCulture);
						}
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelNameInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Name was set to an invalid value.", i), ErrorAction.NoAction);
					}

					// Units are cut to 10 characters but keep their case. They are written through
					// the Units property, not the field.
					if(value.channel[i].units!= null)
					{
						if(value.channel[i].units.Length > 10)
						{
							channelGroup.channel[i].Units = value.channel[i].units.Substring(0, 10);
						}
						else
						{
							channelGroup.channel[i].Units = value.channel[i].units;
						}
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelNameInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Units was set to an invalid value.", i), ErrorAction.NoAction);
					}

					// The destination, cast to int, must be a lane index from 0 to maxLanes - 1.
					// With maxLanes 4, a destination valued 4 is rejected and the old destination
					// kept.
					if((int)value.channel[i].destination >= 0 && (int)value.channel[i].destination < maxLanes)
					{
						channelGroup.channel[i].destination = value.channel[i].destination;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelDestinationInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Destination was set to an invalid value.", i), ErrorAction.NoAction);
					}

					if(Enum.IsDefined(typeof(PlotStyle), value.channel[i].plotStyle))
					{
						channelGroup.channel[i].plotStyle = value.channel[i].plotStyle;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.PlotStyleInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.PlotStyle was set to an invalid value.", i), ErrorAction.NoAction);
					}

					if(Enum.IsDefined(typeof(Slope), value.channel[i].triggerSlope))
					{
						channelGroup.channel[i].triggerSlope = value.channel[i].triggerSlope;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerSlopeInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.TriggerSlope was set to an invalid value.", i), ErrorAction.NoAction);
					}

					// Color.Empty is the default Color value, so a channel whose color was never
					// set counts as invalid and keeps its current color.
					if(value.channel[i].color.IsEmpty == false)
					{
						channelGroup.channel[i].color = value.channel[i].color;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Color was set to an invalid value.", i), ErrorAction.NoAction);
					}

					// These three fields are copied without any check.
					channelGroup.channel[i].measure = value.channel[i].measure;
					channelGroup.channel[i].visible = value.channel[i].visible;
					channelGroup.channel[i].triggerLevel = value.channel[i].triggerLevel;
				}

				OnPropertyChanged(ChangeNature.Generic);

			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="AlarmGroup"]/*' />
		[Category("Alarm Settings")]
		[Description("The alarm group.")]
		public AlarmGroup AlarmGroup
		{
			get
			{
				return alarmGroup;
			}
			set
			{
				// A null alarm array is accepted when numberOfAlarms is zero or less. The count is
				// then handled below, and the per-alarm copy is skipped. Unlike lanes and
				// channels, zero alarms is a valid count.
				if(value == null || (value.alarm == null && value.numberOfAlarms > 0))
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmGroupInvalid, "AlarmGroup was set to an invalid value.", ErrorAction.NoAction);
					return;
				}

				// The valid range is 0 to maxAlarms; in design mode an out-of-range count is
				// clamped into the caller's object.
				if((value.numberOfAlarms >= 0 && value.numberOfAlarms <= maxAlarms) || DesignMode)
				{
					if(value.numberOfAlarms < 0) value.numberOfAlarms = 0;
					if(value.numberOfAlarms > maxAlarms) value.numberOfAlarms = maxAlarms;
					alarmGroup.numberOfAlarms = value.numberOfAlarms;
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfAlarmsInvalid, String.Format(CultureInfo.InvariantCulture, "NumberOfAlarms was set to an invalid value. The valid range for this device is (0-{0}).", maxAlarms), ErrorAction.NoAction);
				}

				if(value.alarm != null)
				{
					// Bounded by maxAlarms and the incoming array length. A null alarm is reported
					// and skipped, and the loop goes on.
					for(int i = 0; i < maxAlarms && i < value.alarm.Length; i ++)
					{
						if(value.alarm[i] == null)
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmGroupInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0} was set to an invalid value.", i), ErrorAction.NoAction);
							continue;
						}

						if(value.alarm[i].name != null)
						{
							// Same naming rule as channels: at most 10 characters, upper-cased. An
							// empty name at index 2 becomes "ALARM2".
							if(value.alarm[i].name.Length > 0)
							{
								if(value.alarm[i].name.Length > 10)
								{
									alarmGroup.alarm[i].name = value.alarm[i].name.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture);
								}
								else
								{
									alarmGroup.alarm[i].name = value.alarm[i].name.ToUpper(CultureInfo.InvariantCulture);
								}
							}
							else
							{
								alarmGroup.alarm[i].name = "ALARM" + i.ToString(CultureInfo.InvariantCulture);
							}
						}
						else
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmNameInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Name was set to an invalid value.", i), ErrorAction.NoAction);
						}

						// Uses the same test as the TriggerSource setter: undefined values and
						// channel sources at or above maxChannels are rejected.
						if(!Enum.IsDefined(typeof(Source), value.alarm[i].source) || (value.alarm[i].source >= Source.Channel0 && value.alarm[i].source <= Source.Channel47 && (int)value.alarm[i].source >= maxChannels))
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmSourceInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Source was set to an invalid value.", i), ErrorAction.NoAction);
						}
						else
						{
							alarmGroup.alarm[i].source = value.alarm[i].source;
						}

						if(Enum.IsDefined(typeof(Condition), value.alarm[i].condition))
						{
							alarmGroup.alarm[i].condition = value.alarm[i].condition;
						}
						else
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmConditionInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Condition was set to an invalid value.", i), ErrorAction.NoAction);
						}

						// The alarm level is copied without a check.
						alarmGroup.alarm[i].level = value.alarm[i].level;

						// Proximity, latency and notification are copied only in the Professional
						// edition; other editions keep the current values. Proximity must be 0 or
						// more, and latency at least 0.1, so 0.05 is rejected. Item counts and
						// names read notificationClone rather than this field.
						if(Instrument.m_edition == Edition.Professional)
						{
							if(value.alarm[i].proximity >= 0)
							{
								alarmGroup.alarm[i].proximity = value.alarm[i].proximity;
							}
							else
							{
								OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmProximityInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Alarm.Proximity set to an invalid value.", i), ErrorAction.NoAction);
							}

							if(value.alarm[i].latency >= 0.1F)
							{
								alarmGroup.alarm[i].latency = value.alarm[i].latency;
							}
							else
							{
								OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmLatencyInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Alarm.Latency set to an invalid value.", i), ErrorAction.NoAction);
							}

							if(Enum.IsDefined(typeof(Notification), value.alarm[i].notification))
							{
								alarmGroup.alarm[i].notification = value.alarm[i].notification;
							}
							else
							{
								OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmNotificationInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Notification set to an invalid value.", i), ErrorAction.NoAction);
							}
						}

						// As with channels, Color.Empty counts as invalid and the old color stays.
						if(value.alarm[i].color.IsEmpty == false)
						{
							alarmGroup.alarm[i].color = value.alarm[i].color;
						}
						else
						{
							OnInstrumentErrorOccurred(InstrumentErrorCodes.AlarmColorInvalid, String.Format(CultureInfo.InvariantCulture, "AlarmGroup.Alarm{0}.Color was set to an invalid value.", i), ErrorAction.NoAction);
						}

						// customModule is copied as given, and only in the Professional edition.
						if(Instrument.m_edition == Edition.Professional)
						{
							alarmGroup.alarm[i].customModule = value.alarm[i].customModule;
						}
					}
				}

				// Raised once after all alarms, whether or not any field was accepted.
				OnPropertyChanged(ChangeNature.Generic);
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="CountStyle"]/*' />
		[Category("Appearance")]
		[DefaultValue(CountStyle.TimeSpan)]
		[Description("Specifies the count style.")]
		public CountStyle CountStyle
		{
			get
			{
				return countStyle;
			}
			set
			{
				// Undefined enum values raise CountStyleInvalid and keep the current style.
				// Assigning the current style is silent.
				if(Enum.IsDefined(typeof(CountStyle), value))
				{
					if(countStyle != value)
					{
						countStyle = value;
						OnPropertyChanged(ChangeNature.Generic);
					}
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.CountStyleInvalid, "Invalid CountStyle value.", ErrorAction.NoAction);
				}
			}
		}

		/// <include file='TracerInstrumentDocumentation.xml' path='//Members/Member[@name="DisplayAnnotations"]/*' />
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Specifies the annotations visible state.")]
		public bool DisplayAnnotations
		{
			get
			{
				return displayMemos;
			}
			set
			{
				// Stored in displayMemos. The notification is raised only when the value actually
				// changes.
				if(displayMemos != value)
				{					
					displayMemos = value;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		#endregion
	}
}
