/*
 * Manages a combined scan of analog, thermocouple, digital-port and counter inputs on one device,
 * driven through the MccDaq driver wrapper. AddChannel validates and appends channels to the
 * inherited channelInfoList. ProcessChannels then turns that list into three parallel driver
 * arrays (channel number, slot type code, gain) and works out the scan-rate limits. Start locks
 * the device with a named mutex, allocates the sample buffer and starts a background DaqInScan.
 * UpdateStatus, GetNextScanData and Stop or SoftStop then poll, read and end that scan.
 * ProcessChannels must run after the last AddChannel and before Start, because Start and the
 * readers use the arrays it builds.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Security.Permissions;
using System.Reflection;
using static RentaZa.TracerDAQ.Instruments.MccDaq;

using System.Runtime.CompilerServices;

namespace RentaZa.TracerDAQ.Instruments
{
	internal class CompiDaqController : MccDaqController
	{
		/// <summary>
		/// Working lists hold one entry per driver slot in request order; a thermocouple or a
		/// 32-bit counter uses two slots, and repeated digital ports are kept once. ProcessChannels
		/// later copies them into the reordered arrays below.
		/// </summary>
		protected List<short> channelNumberWorkingList = new List<short>();
		protected List<short> channelTypeWorkingList = new List<short>();
		protected List<short> channelGainWorkingList = new List<short>();
		/// <summary>
		/// Parallel to the working lists, with one ChannelInfo per driver slot, so
		/// channelInfos[channelIndexes[i]] finds the channel behind slot i of the reordered arrays.
		/// </summary>
		protected List<ChannelInfo> channelInfos = new List<ChannelInfo>();
		/// <summary>
		/// The arrays passed to DaqInScan and GetTCValues; their length is channelCount, the number
		/// of slots in one scan.
		/// </summary>
		protected short[] channelNumberArray;
		protected short[] channelTypeArray;
		protected short[] channelGainArray;
		/// <summary>
		/// Filled by GetTCValues with one converted value per thermocouple for the current scan,
		/// then taken in slot order by GetNextScanData.
		/// </summary>
		protected float[] scaledTempValues;
		/// <summary>
		/// Scan position passed to GetTCValues; it goes up by one on each read and wraps at the
		/// buffer's scan count.
		/// </summary>
		protected int tiFirstPoint;
		/// <summary>
		/// Counts of user-requested analog and thermocouple channels (not slots), used for the rate
		/// limits in ProcessChannels.
		/// </summary>
		protected int aiChannelCount;
		protected int tiChannelCount;

		#region Setup Methods

		/// <summary>
		/// Class CompiDaqController constructor.
		/// Gets the function information of the analog, temperature, digital and
		/// counter parts of the composite device and stores it in the composite
		/// function info list.
		/// </summary>
		/// <param name="deviceID">MccDaq.DeviceID</param>
		public CompiDaqController(int deviceID) : base(deviceID, FunctionType.Compi)
		{
			FunctionInfo aiFunctionInfo = new FunctionInfo();
			FunctionInfo tiFunctionInfo = new FunctionInfo();
			FunctionInfo diFunctionInfo = new FunctionInfo();
			FunctionInfo ciFunctionInfo = new FunctionInfo();

			// Function info is requested in the order AI, TI, DI, CI, and AddChannel reads entries
			// 0 to 3 of the list on the assumption that it follows this order.
			MccDaq.GetFunctionInfo(deviceID, FunctionType.Ai, ref aiFunctionInfo);
			MccDaq.GetFunctionInfo(deviceID, FunctionType.Ti, ref tiFunctionInfo);
			MccDaq.GetFunctionInfo(deviceID, FunctionType.Di, ref diFunctionInfo);
			MccDaq.GetFunctionInfo(deviceID, FunctionType.Ci, ref ciFunctionInfo);

			compositeFunctionInfoList.Add(aiFunctionInfo);
			compositeFunctionInfoList.Add(tiFunctionInfo);
			compositeFunctionInfoList.Add(diFunctionInfo);
			compositeFunctionInfoList.Add(ciFunctionInfo);
		}

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public
		override void ProcessChannels()
		{
			// Bails out when the base class rejects the channel list, leaving the previous arrays
			// and rates unchanged.
			if (!CheckChannelList())
			{
				return;
			}
			channelQueueRequired = true;
			scaleQueueRequired = true;
			//Check for single channel case:
			if (channelInfoList.Count == 1 && channelInfoList[0].type == ResourceType.AiChannel)
			{
				// A lone analog channel needs no reordering, so each array gets one slot with type
				// 0, and channelIndexes maps it to channelInfos entry 0.
				channelNumberArray = new short[1];
				channelTypeArray = new short[1];
				channelGainArray = new short[1];
				channelIndexes = new int[1];
				channelInfos.Clear();

				channelNumberArray[0] = (short)channelInfoList[0].channel;
				channelTypeArray[0] = 0;
				channelGainArray[0] = (short)channelInfoList[0].scale;
				channelIndexes[0] = 0;
				aiChannelCount = 1;
				tiChannelCount = 0;
				channelInfos.Add(channelInfoList[0]);
			}
			//End Single Channel Case:
			//Start multi Channel Case:
			else
			{
				aiChannelCount = 0;
				tiChannelCount = 0;
				// Placeholder for slots whose contents are only known in the second pass; it is
				// later overwritten in every slot recorded in converIndex.
				short tempSpot = 9999;
				// Records the working-list position of each placeholder in the order it was
				// reserved, so the second pass can fill them in the same order through newIndex.
				List<int> converIndex = new List<int>();
				// Lookup table used to work out the thermocouple companion slot number from the
				// channel number (see the diIndex calculation below).
				short[] ciSetupDiIndexes = new short[] { 0, 1, 1, 2 };
				channelNumberWorkingList.Clear();
				channelTypeWorkingList.Clear();
				channelGainWorkingList.Clear();
				channelInfos.Clear();
				//build working lists
				for (int i = 0; i < channelInfoList.Count; i++)
				{
					channelInfo = channelInfoList[i];
					// Non-digital channels only reserve slots here; digital ports get their type
					// right away because it depends only on digitalWidth and the port.
					if (channelInfo.type != ResourceType.DiChannel)
					{
						channelNumberWorkingList.Add(tempSpot);
						channelTypeWorkingList.Add(tempSpot);
						channelGainWorkingList.Add(tempSpot);
						converIndex.Add(channelNumberWorkingList.Count - 1);
						channelInfos.Add(channelInfo);
						// Except on device types 317 and 318, a 32-bit counter reserves a second
						// slot; the second pass fills it with the high-word type.
						if (deviceType != 317 && deviceType != 318)
						{
							if (channelInfoList[i].type == ResourceType.CiChannel && this.counterWidth == CounterWidth.ThirtyTwo)
							{
								channelNumberWorkingList.Add(tempSpot);
								channelTypeWorkingList.Add(tempSpot);
								channelGainWorkingList.Add(tempSpot);
								converIndex.Add(channelNumberWorkingList.Count - 1);
								channelInfos.Add(channelInfo);
							}
						}
						// Each thermocouple reserves two slots, filled later with type 6 and type
						// 7.
						if (channelInfoList[i].type == ResourceType.TiChannel)
						{
							channelNumberWorkingList.Add(tempSpot);
							channelTypeWorkingList.Add(tempSpot);
							channelGainWorkingList.Add(tempSpot);
							converIndex.Add(channelNumberWorkingList.Count - 1);
							channelInfos.Add(channelInfo);
						}
					}
					else
					{
                        
						// Ports are deduplicated by number, so two digital bits on the same port
						// share one slot. GetNextScanData later writes every matching DiChannel
						// from that one sample using its mask.
						short chanCheck = (short)channelInfo.channel;
						if (!channelNumberWorkingList.Contains(chanCheck))
						{
							channelNumberWorkingList.Add((short)channelInfo.channel);
							if (this.digitalWidth == DigitalWidth.EightBits)
							{
								channelTypeWorkingList.Add((short)1);
							}
							else if (this.digitalWidth == DigitalWidth.SixteenBits)
							{
								channelTypeWorkingList.Add((short)2);
							}
							else if (this.digitalWidth == DigitalWidth.PortBased)
							{
								// For port-based widths the port width returned by the driver
								// picks the code: 4 gives 16, 8 gives 1, and anything else gives
								// 2.
								int HighSpeedDILongCheck = MccDaq.GetWidthOfHighSpeedPort(deviceType, channelInfo.channel);
								if (HighSpeedDILongCheck == 4)
								{
									channelTypeWorkingList.Add((short)16);
								}
								else if (HighSpeedDILongCheck == 8)
								{
									channelTypeWorkingList.Add((short)1);
								}
								else
								{
									channelTypeWorkingList.Add((short)2);
								}
							}
                            
							channelGainWorkingList.Add((short)0);
							channelInfos.Add(channelInfo);
						}
					}
				}
				//Setup arrays for driver call
				int newIndex = 0;
				// A result of 0 selects counter codes 4 and 5; any other result selects 11 and 12,
				// or 17 for device types 317 and 318.
				int compositeInputType = MccDaq.GetCompositeInputDeviceType(deviceType);
				for (int i = 0; i < channelInfoList.Count; i++)
				{
					if (channelInfoList[i].type != ResourceType.DiChannel)
					{
						// newIndex advances once per reserved slot, so it must be incremented
						// exactly as often as the first pass called converIndex.Add for the same
						// channel.
						int x = converIndex[newIndex];
						if (channelInfoList[i].type == ResourceType.AiChannel)
						{
							channelNumberWorkingList[x] = (short)channelInfoList[i].channel;
							channelTypeWorkingList[x] = (short)0;
							channelGainWorkingList[x] = (short)channelInfoList[i].scale;
							aiChannelCount++;
						}
						else if (channelInfoList[i].type == ResourceType.CiChannel)
						{
							channelNumberWorkingList[x] = (short)channelInfoList[i].channel;
							channelGainWorkingList[x] = (short)0;
							if (compositeInputType == 0)
							{
								channelTypeWorkingList[x] = (short)4;
							}
							else
							{
								if (deviceType == 317 || deviceType == 318)
								{
									channelTypeWorkingList[x] = (short)17;
								}
								else
								{
									channelTypeWorkingList[x] = (short)11;
								}
							}
							// On devices other than 317 and 318 a 32-bit counter takes a second slot
							// (type 5 or 12) holding the high word, which is added into the same
							// output value when the scan is read.
							if (deviceType != 317 && deviceType != 318 && this.counterWidth == CounterWidth.ThirtyTwo)
							{
								newIndex++;
								x = converIndex[newIndex];
								channelGainWorkingList[x] = (short)0;
								channelNumberWorkingList[x] = (short)channelInfoList[i].channel;
								if (compositeInputType == 0)
								{
									channelTypeWorkingList[x] = (short)5;
								}
								else
								{
									channelTypeWorkingList[x] = (short)12;
								}
							}



						}
						else
						{
							// Thermocouple channel: the first slot (type 6) takes a number derived
							// from the channel, and the second slot (type 7) takes the channel
							// number itself.
							short chanNum = (short)channelInfoList[i].channel;
							short diIndex;
							if (chanNum < 4)
							{
								// For channels 0 to 3 the first term reduces to the table entry:
								// channels 0, 1, 2 and 3 give 0, 1, 1 and 2.
								diIndex = (short)((chanNum / 4 + 1) * ciSetupDiIndexes[chanNum % 4] + (chanNum / 4) * 3);
							}
							else if (chanNum < 8)
							{
								// For channels 4 to 7 the same table is used on chanNum-4 and then
								// 2 is added: channels 4, 5, 6 and 7 give 2, 3, 3 and 4.
								diIndex = (short)((chanNum - 4) / 4 + 1);
								diIndex = (short)(diIndex * ciSetupDiIndexes[(chanNum - 4) % 4] + ((chanNum - 4) / 4) * 3);
								diIndex = (short)(diIndex + 2);
							}
							else
							{
								// From channel 8 up the value is chanNum/4+3; for example channel
								// 8 gives 5 and channel 13 gives 6.
								diIndex = (short)(chanNum / 4 + 4 - 1);
							}
							channelNumberWorkingList[x] = (short)diIndex;
							channelTypeWorkingList[x] = (short)6;
							channelGainWorkingList[x] = (short)0;
							newIndex++;
							x = converIndex[newIndex];
							channelNumberWorkingList[x] = chanNum;
							channelTypeWorkingList[x] = (short)7;
							channelGainWorkingList[x] = (short)0;
							tiChannelCount++;
						}
						newIndex++;
					}
				}
				//Setup arrays for AddChannel (Channel info)
				channelIndexes = new int[channelNumberWorkingList.Count];
				// Slots are copied in groups by type code: analog first, then thermocouple pairs,
				// then digital ports, then counters. channelIndexes[k] keeps the working-list
				// position of the slot placed at k.
				channelNumberArray = new short[channelNumberWorkingList.Count];
				channelTypeArray = new short[channelNumberWorkingList.Count];
				channelGainArray = new short[channelNumberWorkingList.Count];
				int tempIndex = 0;
				for (int i = 0; i < channelNumberWorkingList.Count; i++)
				{
					if (channelTypeWorkingList[i] == 0)
					{
						channelIndexes[tempIndex] = i;
						channelNumberArray[tempIndex] = channelNumberWorkingList[i];
						channelTypeArray[tempIndex] = channelTypeWorkingList[i];
						channelGainArray[tempIndex] = channelGainWorkingList[i];
						tempIndex++;
					}
				}
				//TC's Have to be last:
				for (int i = 0; i < channelNumberWorkingList.Count; i++)
				{
					// Types 6 and 7 are adjacent in the working list, so each thermocouple pair
					// stays together and in order after the copy.
					if (channelTypeWorkingList[i] == 6 || channelTypeWorkingList[i] == 7)
					{
						channelIndexes[tempIndex] = i;
						channelNumberArray[tempIndex] = channelNumberWorkingList[i];
						channelTypeArray[tempIndex] = channelTypeWorkingList[i];
						channelGainArray[tempIndex] = channelGainWorkingList[i];
						tempIndex++;
					}
				}

				//Digital input must be last:
				for (int i = 0; i < channelNumberWorkingList.Count; i++)
				{
                    
					if (channelTypeWorkingList[i] == 16 ||
						channelTypeWorkingList[i] == 1 ||
						channelTypeWorkingList[i] == 2)
					{
						channelIndexes[tempIndex] = i;
						channelNumberArray[tempIndex] = channelNumberWorkingList[i];
						channelTypeArray[tempIndex] = channelTypeWorkingList[i];
						channelGainArray[tempIndex] = channelGainWorkingList[i];
						tempIndex++;
					}
				}
				// On device types 317 and 318 code 17 is placed with the counters. Low-word slots
				// come before their high-word slot because both follow working-list order.
				for (int i = 0; i < channelNumberWorkingList.Count; i++)
				{
					if (deviceType == 317 || deviceType == 318)
					{
						if (channelTypeWorkingList[i] == 17 ||
							channelTypeWorkingList[i] == 3 ||
							channelTypeWorkingList[i] == 4 ||
							channelTypeWorkingList[i] == 5 ||
							channelTypeWorkingList[i] == 11 ||
							channelTypeWorkingList[i] == 12)
						{
							channelIndexes[tempIndex] = i;
							channelNumberArray[tempIndex] = channelNumberWorkingList[i];
							channelTypeArray[tempIndex] = channelTypeWorkingList[i];
							channelGainArray[tempIndex] = channelGainWorkingList[i];
							tempIndex++;
						}
					}
					else
					{
						if (channelTypeWorkingList[i] == 3 ||
							channelTypeWorkingList[i] == 4 ||
							channelTypeWorkingList[i] == 5 ||
							channelTypeWorkingList[i] == 11 ||
							channelTypeWorkingList[i] == 12)
						{
							channelIndexes[tempIndex] = i;
							channelNumberArray[tempIndex] = channelNumberWorkingList[i];
							channelTypeArray[tempIndex] = channelTypeWorkingList[i];
							channelGainArray[tempIndex] = channelGainWorkingList[i];
							tempIndex++;
						}
					}
				}
			}
			// channelCount counts driver slots, not user channels. For example, one analog channel
			// plus one thermocouple gives 3.
			channelCount = channelNumberArray.Length;
			// End of Multi channel case.

			if (tiChannelCount > 0)
			{
				scaledTempValues = new float[tiChannelCount];
				// Each thermocouple uses two slots, so the per-scan sample count is 2*ti+ai. For
				// example, with throughput 1200 and a paced limit of 1000, 2 thermocouples and 1
				// analog give min(1000, 240) = 240.
				maxScanRate = (float)Math.Min((double)functionInfo.maxHWPacedRate, functionInfo.maxThroughput / (2 * tiChannelCount + aiChannelCount));
				// When the rate times the per-scan sample count exceeds the device limit, the
				// fraction is dropped so the rate stays at or below it.
				if ((2 * tiChannelCount + aiChannelCount) * maxScanRate > Math.Min((double)functionInfo.maxHWPacedRate, functionInfo.maxThroughput))
				{
					maxScanRate = (float)Math.Floor(maxScanRate);
				}
				minScanRate = functionInfo.minHWPacedRate;
                
				int tcTypeNumber = -1;
				// The rate is further divided by the value the driver returns into tcTypeNumber.
				MccDaq.GetConfig(2, deviceID, 0, 166, ref tcTypeNumber);
				maxScanRate = maxScanRate / tcTypeNumber;

				int powerSource = -1;
				// The power-source setting divides the rate by 5, 10 or 1000 for values 2, 3 and
				// 4; other values leave it unchanged.
				MccDaq.GetConfig(2, deviceID, 0, 270, ref powerSource);
				if (powerSource == 2)
				{
					maxScanRate = maxScanRate / 5.0f;
				}
				else if (powerSource == 3)
				{
					maxScanRate = maxScanRate / 10.0f;
				}
				else if (powerSource == 4)
				{
					maxScanRate = maxScanRate / 1000.0f;
				}
				// Rounded to three decimals so the probe below asks for a rate the hi-res encoding
				// (rate*1000) can express.
				maxScanRate = (float)Math.Round(maxScanRate, 3);

				// A short start and stop lets the driver adjust the requested rate; Start writes
				// back the rate actually accepted, and that becomes maxScanRate.
				float mTempScanRate = maxScanRate;
				Start(ref mTempScanRate, 0);
				Stop();
				maxScanRate = mTempScanRate;
			}
			else if (aiChannelCount > 0)
			{
				maxScanRate = (float)Math.Min((double)functionInfo.maxHWPacedRate, functionInfo.maxThroughput / aiChannelCount);
				minScanRate = functionInfo.minHWPacedRate;
				int powerSource = -1;
				MccDaq.GetConfig(2, deviceID, 0, 270, ref powerSource);
				if (powerSource == 2)
				{
					maxScanRate = maxScanRate / 5.0f;
				}
				else if (powerSource == 3)
				{
					maxScanRate = maxScanRate / 10.0f;
				}
				else if (powerSource == 4)
				{
					maxScanRate = maxScanRate / 1000.0f;
				}
			}
			else //No analogs in Composite
			{
				// With no analog or thermocouple channels, the rate limits come from a temporary
				// digital-input controller, which is disposed right after.
				using (DiDaqController diDevice = new DiDaqController(deviceID))
				{
					maxScanRate = diDevice.FunctionInfo.maxHWPacedRate;
					minScanRate = diDevice.FunctionInfo.minHWPacedRate;
				}
			}
		}
        
		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override void Start(ref float scanRate, int numberOfScans)
		{
			if (!CheckChannelList())
			{
				return;
			}
			// Records the starting thread's ID before the base start runs.
			startingThreadID = Thread.CurrentThread.ManagedThreadId;

			base.Start(ref scanRate, numberOfScans);
			//check that another device is not using the Daq
			taskMutex = new Mutex(false, "MCC-Daq CompiScan Dev#" + deviceID.ToString(System.Globalization.CultureInfo.InvariantCulture));
            
			// The named mutex is per device number and visible across processes; a zero timeout
			// makes a second scan on the same device fail at once with
			// HardwareResourceAlreadyInUse instead of waiting.
			if (!taskMutex.WaitOne(0, true))
			{
				status = MccDaq.Status.Error;
				errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
				return;
			}

			this.scanRate = scanRate;

			if (functionInfo.pacerSupport && !pacerOverride)
			{
				// Below 100 scans/s on hi-res devices the rate is sent in thousandths, so 12.5
				// becomes 12500, and the HiResRate option is set later.
				if (functionInfo.supportsHiResRate && this.scanRate < 100)
				{
					daqScanRate = (int)Math.Round(1000 * this.scanRate);
				}
				else
				{
					daqScanRate = (int)Math.Round((double)this.scanRate);
				}



				// A finite scan holds exactly numberOfScans*channelCount samples; a continuous
				// scan uses a circular buffer sized from packet size and rate.
				if (numberOfScans > 0)
				{
					options = Options.Background;
					totalCount = numberOfScans * channelCount;
				}
				else
				{
					options = Options.Continuous | Options.Background;
					if (daqScanRate <= functionInfo.minBufferSize)
					{
						totalCount = 4 * (int)((float)functionInfo.minBufferSize / (functionInfo.packetSize * channelCount) * (functionInfo.packetSize * channelCount));
					}
					else
					{
						// Worked example: daqScanRate 1000, packetSize 64 and 4 slots give
						// ceil(1000/256) = 4 packets, so totalCount = 4*4*256 = 4096 samples.
						int numberOfPackets = (int)Math.Ceiling(daqScanRate / ((float)functionInfo.packetSize * channelCount));
						totalCount = 4 * (numberOfPackets * (functionInfo.packetSize * channelCount));
					}
				}

				// Trims the buffer to whole scans so that index arithmetic in UpdateStatus and
				// GetNextScanData stays scan-aligned.
				totalCount -= totalCount % channelCount;
				errorCode = ulSynchronizer.StopBackground(deviceID, functionType);
                
				// A buffer allocation size of 32 selects the 32-bit allocation; GetNextScanData
				// reads analog samples as int in that case.
				if (functionInfo.winBufAllocSize == 32)
				{
					memory.Allocate32(totalCount);
				}
				else
				{
					memory.Allocate(totalCount);
				}
				for (int i = 0; i < channelInfoList.Count; i++)
				{
					if (channelInfoList[i].type == ResourceType.CiChannel)
					{
						// Every counter channel is set up for scanning before the scan starts,
						// once per entry in channelInfoList.
						ulSynchronizer.CConfigScan(deviceID, (short)channelInfoList[i].channel, 0, 16, 0, 0, 0, 0);
					}
				}

				if (startTrigger.TriggerType != TriggerType.Immediate)
				{
					int edge = 0;
					if (startTrigger.TriggerSense == TriggerSense.EdgeFalling)
					{
						edge = 1;
					}
					// A falling-edge trigger sends edge 1; any other sense sends 0.
					ulSynchronizer.SetDaqTrigger(deviceID, 1, edge, 0, 0, 0, 0, 0, 0);
					options |= Options.ExtTrigger;
				}
				if (externalClock)
				{
					options |= Options.ExtClock;
				}

				//Config nibbles, bytes, and words
				for (int i = 0; i < channelTypeArray.Length; i++)
				{
					// Digital slots are switched to input before scanning; code 2 configures both
					// its port and the next port number.
					if (channelTypeArray[i] == 16 || channelTypeArray[i] == 1)
					{
						errorCode = ulSynchronizer.DConfig(deviceID, channelNumberArray[i], MccDaq.Direction.SignalIn);
					}
					if (channelTypeArray[i] == 2)
					{
						errorCode = ulSynchronizer.DConfig(deviceID, channelNumberArray[i], MccDaq.Direction.SignalIn);
						errorCode = ulSynchronizer.DConfig(deviceID, channelNumberArray[i] + 1, MccDaq.Direction.SignalIn);
					}

				}
				if (errorCode == 0)
				{
					if (functionInfo.supportsHiResRate && this.scanRate < 100)
					{
						options |= Options.HiResRate;
					}

					// Thermocouple reads restart from the first scan of the new buffer.
					tiFirstPoint = 0;
					int mTempScanRate = 0;
					errorCode = ulSynchronizer.DaqInScan(deviceID,
						channelNumberArray,
						channelTypeArray,
						channelGainArray,
						channelNumberArray.Length,
						ref daqScanRate,
						ref mTempScanRate,
						ref totalCount,
						memory.Handle,
						options);
				}
				// On failure the background task is stopped and the mutex released, so a later
				// Start can take the device again.
				if (errorCode != 0)
				{
					status = MccDaq.Status.Error;
					ulSynchronizer.StopBackground(deviceID, functionType);
					taskMutex.ReleaseMutex();
				}
				else
				{
					scanStartTime = Utility.GetCurrentTime();
					// Converts the driver-adjusted rate back to scans/s for the caller; for
					// example, 12500 in hi-res mode returns 12.5.
					if (functionInfo.supportsHiResRate && this.scanRate < 100)
					{
						scanRate = daqScanRate / 1000.0f;
					}
					else
					{
						scanRate = daqScanRate;
					}
					// Seeds previousIndex from the driver so UpdateStatus counts only scans taken
					// after this point.
					errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);
					previousIndex = currentIndex;
					TaskRunning = true;
				}
			}
			else
			{
				status = MccDaq.Status.Idle;
			}
			initialized = true;
		}

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override void SoftStop()
		{
			if (TaskRunning)
			{
				// Marks the task idle and frees the device lock without asking the driver to stop
				// the background scan.
				TaskRunning = false;
				status = MccDaq.Status.Idle;
				taskMutex.ReleaseMutex();
			}
		}

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override void Stop()
		{
			if (TaskRunning)
			{
				TaskRunning = false;
				// Status is forced to Running so the polling loop below runs until the driver
				// reports idle.
				status = MccDaq.Status.Running;
				if (functionInfo.pacerSupport && !pacerOverride)
				{
					int tCurCount = 0;
					int tCurIndex = 0;
					int tempError = 0;
					tempError = ulSynchronizer.StopBackground(deviceID, functionType);
					//For dead devices, the driver call never sets the status to idle, so it never exits.
					while (status == MccDaq.Status.Running)
					{
						// A dead-device error from StopBackground ends the loop at once, because
						// polling would never see an idle status.
						if (IsDeadDeviceErrorCode(tempError))
						{
							status = MccDaq.Status.Idle;
						}
						else
						{
							ulSynchronizer.GetStatus(deviceID, ref status, ref tCurCount, ref tCurIndex, functionType);
						}
					}
					// Any StopBackground error is reported as Error even after the driver has gone
					// idle.
					if (tempError != 0)
					{
						status = MccDaq.Status.Error;
					}
				}
				else
				{
					status = MccDaq.Status.Idle;
				}
				taskMutex.ReleaseMutex();
			}
		}

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override void UpdateStatus()
		{
			if (!CheckChannelList())
			{
				return;
			}
			if (functionInfo.pacerSupport && !pacerOverride)
			{
				errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);


				// For a finite scan the count comes straight from the driver's sample count; a
				// finished scan with no error reports the full totalCount/channelCount.
				if ((options & Options.Continuous) == 0)
				{
					if ((short)status == 0 && errorCode == 0)
					{
						scanCount = totalCount / channelCount;

					}
					else
					{
						scanCount = currentCount / channelCount;
					}
				}
				else if (currentIndex != previousIndex)
				{
					// For continuous scans the count grows by the whole scans between the previous
					// and current buffer index. When scanPostSync is set, one change is skipped
					// and only the index is resynced.
					if (!scanPostSync && currentIndex != -1)
					{
						if (previousIndex == -1)
						{
							// An index of -1 means no data yet, so the first valid index counts as
							// scans 0 up to it. For example, index 11 with 4 slots gives 11/4+1 =
							// 3.
							scanCount += (currentIndex / channelCount) + 1;
						}
						else if (currentIndex < previousIndex) //memory wrapped
						{
							// Wraparound: with totalCount 4096, 4 slots, previous 4088 and current
							// 8, (8-4088+4096)/4 = 4 scans.
							scanCount += (currentIndex - previousIndex + totalCount) / channelCount;
						}
						else//normal case
						{
							scanCount += (currentIndex - previousIndex) / channelCount;
						}
					}
					else
					{
						scanPostSync = false;
					}
					previousIndex = currentIndex;
				}
				if (errorCode != 0)
				{
					status = MccDaq.Status.Error;
				}
			}
			else
			{
				status = MccDaq.Status.Idle;
			}
			base.UpdateStatus();
		}

		/// <summary>
		/// Updates the scanIndex, readCount, scanCount, checkScanRecycle, and
		/// checkReadRecycle member variable.
		/// Reads and scales the next sample in the scan
		/// </summary>
		/// <param name="scanData" datatype="Single" dimensions = "NumberOfChannels" direction="out">
		/// Array containing one scan of data.</param>
		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		unsafe
		public override void GetNextScanData(float[] scanData, ref bool bufferOverrun)
		{
			if (!CheckChannelList())
			{
				return;
			}
			if (functionInfo.pacerSupport && !pacerOverride)
			{

				int tcValueIndex = 0;
				// The buffer is read as 16-bit samples, or as 32-bit through an int cast where a
				// slot needs it; scanIndex walks it one slot at a time and wraps at totalCount.
				ushort* pData = (ushort*)memory.Handle;
				//Get all the IP temp values each scan;
				if (tiChannelCount > 0)
				{
					// Fetches converted values for every thermocouple in the scan at tiFirstPoint
					// into scaledTempValues, in the order their type 7 slots appear.
					ulSynchronizer.GetTCValues(deviceID, channelNumberArray, channelTypeArray, channelCount, memory.Handle, tiFirstPoint, 1, 0, ref scaledTempValues[0]);
					tcValueIndex = 0;
					tiFirstPoint++;
					if (tiFirstPoint >= (totalCount / channelCount))
					{
						tiFirstPoint = 0;
					}
				}


				//additional channel processing may go here
				for (int i = 0; i < channelCount; i++)
				{
					// Slots are handled by type code in reordered array order, and each writes to
					// its channel's dataIndex; channels with a negative dataIndex are skipped but
					// still use their buffer slot.
					if (channelTypeArray[i] == 0)//ulai
					{
						channelInfo = channelInfos[channelIndexes[i]];
						if (channelInfo.dataIndex >= 0)
						{
							if (FunctionInfo.winBufAllocSize == 32)
							{
								if (dataFormat == DataFormat.Scaled)
								{
									// Linear scaling from counts to range: with limits -10 to 10
									// and maxCount 65535, a raw 65535 gives 10 and a raw 0 gives
									// -10.
									scanData[channelInfo.dataIndex] = (((int*)pData)[scanIndex] * (channelInfo.upperLimit - channelInfo.lowerLimit) / functionInfo.maxCount + channelInfo.lowerLimit);
								}
								else
								{
									scanData[channelInfo.dataIndex] = ((int*)pData)[scanIndex];
								}
							}
							else
							{
								if (dataFormat == DataFormat.Scaled)
								{
									scanData[channelInfo.dataIndex] = (pData[scanIndex] * (channelInfo.upperLimit - channelInfo.lowerLimit) / (functionInfo.maxCount) + channelInfo.lowerLimit);
								}
								else
								{
									scanData[channelInfo.dataIndex] = pData[scanIndex];
								}
							}
						}
					}
					else if (channelTypeArray[i] == 16 || channelTypeArray[i] == 1 || channelTypeArray[i] == 2)//uldigital
					{
						// A port slot is shared by every DiChannel on that port, so each matching
						// channel gets its own masked bit from the same sample.
						for (int channelInfoIndex = 0; channelInfoIndex < channelInfoList.Count; channelInfoIndex++)
						{
							if (channelInfoList[channelInfoIndex].type == ResourceType.DiChannel &&
								channelInfoList[channelInfoIndex].channel == channelNumberArray[i])
							{
								channelInfo = channelInfoList[channelInfoIndex];
								if (channelInfo.dataIndex >= 0)
								{
									if (channelTypeArray[i] == 16)
									{
										if (channelInfo.scale == 1)
										{
											// Scale 1 gives 1 when any masked bit is set; any
											// other scale inverts the result.
											scanData[channelInfo.dataIndex] = ((((int*)pData)[scanIndex] & channelInfo.mask) > 0) ? 1.0f : 0.0f;
										}
										else
										{
											scanData[channelInfo.dataIndex] = ((((int*)pData)[scanIndex] & channelInfo.mask) > 0) ? 0.0f : 1.0f;
										}
									}
									else
									{
										if (channelInfo.scale == 1)
										{
											scanData[channelInfo.dataIndex] = ((pData[scanIndex] & channelInfo.mask) > 0) ? 1.0f : 0.0f;
										}
										else
										{
											scanData[channelInfo.dataIndex] = ((pData[scanIndex] & channelInfo.mask) > 0) ? 0.0f : 1.0f;
										}
									}
								}
							}
						}
					}
					else if (channelTypeArray[i] == 17 ||
						channelTypeArray[i] == 3 ||
						channelTypeArray[i] == 4 ||
						channelTypeArray[i] == 11)
					{
						channelInfo = channelInfos[channelIndexes[i]];
						if (channelInfo.dataIndex >= 0)
						{
							// Device types 317 and 318 read the counter as one 32-bit value; other
							// devices read a 16-bit low word here.
							if ((deviceType == 317 || deviceType == 318))
							{
								scanData[channelInfo.dataIndex] = ((int*)pData)[scanIndex];
							}
							else
							{
								scanData[channelInfo.dataIndex] = pData[scanIndex];
							}
						}
					}
					else if (channelTypeArray[i] == 5 ||
						channelTypeArray[i] == 12)
					{
						channelInfo = channelInfos[channelIndexes[i]];
						if (channelInfo.dataIndex >= 0)
						{
							// Adds the high word to the low word already written this scan: low 5
							// and high 2 give 2*65536+5 = 131077. This relies on the low slot
							// coming earlier in the array.
							scanData[channelInfo.dataIndex] = scanData[channelInfo.dataIndex] + (65536 * pData[scanIndex]);
						}
					}
					else if (channelTypeArray[i] == 7)//uldaq
					{
						channelInfo = channelInfos[channelIndexes[i]];
						if (channelInfo.dataIndex >= 0)
						{
							// Scale 0 passes the value through, scale 1 applies 1.8x+32 (25 gives
							// 77), and any other scale adds 273 (25 gives 298).
							if (channelInfo.scale == 0)
							{
								scanData[channelInfo.dataIndex] = scaledTempValues[tcValueIndex];

							}
							else if (channelInfo.scale == 1)
							{

								scanData[channelInfo.dataIndex] = 1.8f * scaledTempValues[tcValueIndex] + 32;
							}
							else
							{
								scanData[channelInfo.dataIndex] = scaledTempValues[tcValueIndex] + 273;
							}
						}
						// Advances on every type 7 slot, even a skipped one, so later
						// thermocouples still pick up their own values.
						tcValueIndex++;
					}
					scanIndex = scanIndex + 1;
					if (scanIndex >= totalCount)
					{
						scanIndex = 0;
					}
				}
				readCount++;
				// scanCount and readCount are int counters that can wrap. A drop flags that
				// counter as wrapped; if the other was already flagged, both flags clear, since
				// both have now wrapped.
				if (scanCount < scanCountOld)
				{
					if (checkReadRecycle)
					{
						checkReadRecycle = false;
						checkScanRecycle = false;
					}
					else
					{
						checkScanRecycle = true;
					}
				}
				scanCountOld = scanCount;
				if (readCount < readCountOld)
				{
					if (checkScanRecycle)
					{
						checkReadRecycle = false;
						checkScanRecycle = false;
					}
					else
					{
						checkReadRecycle = true;
					}
				}
				readCountOld = readCount;

				// Adding int.MaxValue to a wrapped counter keeps the difference between scans
				// taken and scans read meaningful across a wrap.
				checkScanCount = (long)scanCount + (checkScanRecycle ? int.MaxValue : 0);
				checkReadCount = (long)readCount + (checkReadRecycle ? int.MaxValue : 0);

				//we have gotten scans faster then we could read them
				if ((checkScanCount - checkReadCount) > totalCount / channelCount)
				{
					bufferOverrun = true;
				}
				else
				{
					bufferOverrun = false;
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		unsafe
		private void ScanLoopThread()
		{
			while (TaskRunning)
			{
				// Takes one block of analog data per loop using the first channel's range code for
				// all channels, and stops on any driver error.
				errorCode = ulSynchronizer.AiScan(deviceID, firstChannel, lastChannel, totalCount, ref daqScanRate, channelInfoList[0].scale, memory.Handle, options);
				if (errorCode != 0) return;

				// xferMutex guards dataBufferInXfer while the first channelCount samples are
				// scaled into it.
				xferMutex.WaitOne();

				ushort* pData = (ushort*)memory.Handle;
				for (int i = 0; i < channelCount; i++)
				{
					channelInfo = channelInfoList[i];
					dataBufferInXfer[i] = ((pData[i] * (channelInfo.upperLimit - channelInfo.lowerLimit) / (functionInfo.maxCount)) + channelInfo.lowerLimit);
				}
				xferMutex.ReleaseMutex();
				Thread.Sleep(1);
			}
		}
		#endregion

		#region Channel List Methods

		[System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override void AddChannel(ChannelInfo channelInfo)
		{
			errorCode = 0;
			// Only analog, thermocouple, digital and counter channels are accepted; anything else
			// sets InvalidChannel and Error and leaves the list unchanged.
			if (!(channelInfo.type == ResourceType.AiChannel || channelInfo.type == ResourceType.TiChannel || channelInfo.type == ResourceType.DiChannel || channelInfo.type == ResourceType.CiChannel))
			{
				errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
				status = MccDaq.Status.Error;
				return;
			}
			if (channelInfo.type == ResourceType.AiChannel)
			{
				// The channel must lie in 0 to numberOfChannels-1 of its function's info entry: 0
				// for AI, 1 for TI, 2 for DI, 3 for CI.
				if (((channelInfo.channel < 0) || (channelInfo.channel > compositeFunctionInfoList[0].numberOfChannels - 1)))
				{
					errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
					status = MccDaq.Status.Error;
					return;
				}
				ResourceInfo tempRangeInfo = new ResourceInfo();
				// The requested limits are replaced by the device range that
				// GetRangeInfoFromLimits picks, and its code becomes the gain sent to the driver.
				tempRangeInfo = GetRangeInfoFromLimits(channelInfo.requestedUpperLimit, channelInfo.requestedLowerLimit);
				channelInfo.scale = tempRangeInfo.code;
				channelInfo.lowerLimit = tempRangeInfo.lowerLimit;
				channelInfo.upperLimit = tempRangeInfo.upperLimit;
			}
			else if (channelInfo.type == ResourceType.TiChannel)
			{
				if (((channelInfo.channel < 0) || (channelInfo.channel > compositeFunctionInfoList[1].numberOfChannels - 1)))
				{
					errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
					status = MccDaq.Status.Error;
					return;
				}
				channelInfo.lowerLimit = channelInfo.requestedLowerLimit;
				channelInfo.upperLimit = channelInfo.requestedUpperLimit;
			}
			else if (channelInfo.type == ResourceType.DiChannel)
			{
				if (((channelInfo.channel < 0) || (channelInfo.channel > compositeFunctionInfoList[2].numberOfChannels - 1)))
				{
					errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
					status = MccDaq.Status.Error;
					return;
				}
				// Digital channels always scale to 0 to 1, since GetNextScanData writes only 0 or
				// 1.
				channelInfo.lowerLimit = 0.0f;
				channelInfo.upperLimit = 1.0f;
			}
			else if (channelInfo.type == ResourceType.CiChannel)
			{
				if (((channelInfo.channel < 0) || (channelInfo.channel > compositeFunctionInfoList[3].numberOfChannels - 1)))
				{
					errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
					status = MccDaq.Status.Error;
					return;
				}
				channelInfo.lowerLimit = channelInfo.requestedLowerLimit;
				channelInfo.upperLimit = channelInfo.requestedUpperLimit;
			}
			if (channelInfo.type == ResourceType.AiChannel)
			{
				for (int i = 0; i < channelInfoList.Count; i++)
				{
					// Only analog channels are checked for duplicates, and the check compares the
					// channel number against every existing entry whatever its type.
					if (channelInfoList[i].channel == channelInfo.channel)
					{
						errorCode = (int)DaqControllerErrorCodes.DuplicateChannel;
						status = MccDaq.Status.Error;
						return;
					}
				}
			}
			// dataIndex is the channel's position in channelInfoList, so it becomes the channel's
			// output index in scanData.
			channelInfo.dataIndex = channelInfoList.Count;
			channelInfoList.Add(channelInfo);
		}
		#endregion

	}
}
