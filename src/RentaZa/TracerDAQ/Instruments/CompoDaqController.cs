/*
 * Drives a combined analog-output and digital-output scan on one device by turning user channel
 * entries into the parallel channel, type and gain arrays that DaqOutScan takes. AddChannel checks
 * each entry against the device's analog and digital output info and appends it. ProcessChannels
 * then orders the entries: analog channels first, then one slot for each distinct digital channel.
 * SetNextScanData converts float values into 16-bit samples in that order, fills the shared output
 * buffer, and restarts a running scan when the rate or buffer length changes. Start takes a
 * per-device named mutex and starts the background scan, Stop releases the mutex, and UpdateStatus
 * counts scans from the driver's buffer index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
	internal class CompoDaqController : MccDaqController
	{
		/// <summary>
		/// Parallel arrays handed to DaqOutScan, each of length channelCount, with analog channels
		/// first and then one entry per distinct digital channel. channelIndexes maps each position
		/// back to its working-list index.
		/// </summary>
		protected short[] channelNumberArray;
		protected short[] channelTypeArray;
		protected short[] channelGainArray;

		/// <summary>
		/// Built by ProcessChannels in channelInfoList order, with one slot per analog entry and
		/// one per distinct digital channel number. Repeated digital entries on one channel share a
		/// slot.
		/// </summary>
		protected List<Int16> channelNumberWorkingList = new List<Int16>();
		protected List<Int16> channelTypeWorkingList = new List<Int16>();
		protected List<Int16> channelGainWorkingList = new List<Int16>();
		/// <summary>
		/// Kept parallel to the working lists, so channelInfos[channelIndexes[i]] gives the entry
		/// behind array position i.
		/// </summary>
		protected List<MccDaq.ChannelInfo> channelInfos = new List<MccDaq.ChannelInfo>();

		/// <summary>
		/// Analog and digital output function info go to indexes 0 and 1 of
		/// compositeFunctionInfoList, and AddChannel's range checks rely on that order.
		/// </summary>
		public CompoDaqController(int deviceID) : base(deviceID, MccDaq.FunctionType.Compo)
		{
			MccDaq.FunctionInfo aoFunctionInfo = new MccDaq.FunctionInfo();
			MccDaq.FunctionInfo doFunctionInfo = new MccDaq.FunctionInfo();
			
			MccDaq.GetFunctionInfo(deviceID, MccDaq.FunctionType.Ao, ref aoFunctionInfo);
			MccDaq.GetFunctionInfo(deviceID, MccDaq.FunctionType.Do, ref doFunctionInfo);

			compositeFunctionInfoList.Add(aoFunctionInfo); //index 0
			compositeFunctionInfoList.Add(doFunctionInfo); //index 1
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		public override void ProcessChannels()
		{
			if(!CheckChannelList())
			{
				return;
			}

			//Since the channelInfoList is supplied by the user, each entry may not be of the same type.
			//In this case, there might be analog output and digital output channels included.
			//They have to be processed in order, with respect to analog or digital types. (DO last)
			//This is to correctly map channels according to the buffer indexes.
			//ProcessChannel size correctly for both types, whilst grouping digital output channels together.
			const Int16 INVALID_CHANNEL = 9999; //something out of range...

			// Holds, in order, the working-list index of each non-digital entry. The second loop
			// reads it back through digIndex.
			List<int> digitalOutExpectedIndexList = new List<int>();

			channelNumberWorkingList.Clear();
			channelTypeWorkingList.Clear();
			channelGainWorkingList.Clear();
			channelInfos.Clear();

			// Analog entries first get the out-of-range placeholder 9999 in all three lists.
			// During this pass that keeps analog channel numbers out of the Contains check for
			// digital channels, so an analog channel 1 does not hide a digital channel 1.
			for(int entryIndex = 0; entryIndex < channelInfoList.Count; ++entryIndex)
			{
				channelInfo = channelInfoList[entryIndex];

				//remember analog output indexes....
				switch(channelInfo.type)
				{
					case MccDaq.ResourceType.AoChannel:
						channelNumberWorkingList.Add(INVALID_CHANNEL);
						channelTypeWorkingList.Add(INVALID_CHANNEL);
						channelGainWorkingList.Add(INVALID_CHANNEL);

						digitalOutExpectedIndexList.Add(channelNumberWorkingList.Count - 1);
						channelInfos.Add(channelInfo);
						break;

					// A digital channel already in the list is skipped, so entries on one channel
					// collapse into one Disabled slot with gain 0. Example: [Do 1, Ao 0, Do 1, Ao
					// 1] gives working numbers [1, 9999, 9999] and expected indexes [1, 2].
					case MccDaq.ResourceType.DoChannel:
						//add or update working list here.
						if(!channelNumberWorkingList.Contains((short)channelInfo.channel))
						{
							channelNumberWorkingList.Add((short)channelInfo.channel);
							channelTypeWorkingList.Add((short)MccDaq.AIChannelType.Disabled);
							channelGainWorkingList.Add(0);
							channelInfos.Add(channelInfo);
						}
						break;

					default:
						channelNumberWorkingList.Add(INVALID_CHANNEL);
						channelTypeWorkingList.Add(INVALID_CHANNEL);
						channelGainWorkingList.Add(INVALID_CHANNEL);

						digitalOutExpectedIndexList.Add(channelNumberWorkingList.Count - 1);
						channelInfos.Add(channelInfo);
						break;
				}
			}

			//Now cover any analog output types that were added to WorkingList
			//Use a separate loop for clarity
			int digIndex = 0;
			int expectedIndex;
			// Walks the entries in the same order as the first loop and fills each analog
			// placeholder with the channel, the Se type and the range code as gain. In the example
			// the working numbers become [1, 0, 1].
			for(int entryIndex = 0; entryIndex < channelInfoList.Count; ++entryIndex)
			{
				if(channelInfoList[entryIndex].type != MccDaq.ResourceType.DoChannel)
				{
					//grab working list index value from expected list
					expectedIndex = digitalOutExpectedIndexList[digIndex];

					//find out which type of analog output we have....
					if(channelInfoList[entryIndex].type == MccDaq.ResourceType.AoChannel)
					{	
						//ResourceType.Ao
						channelNumberWorkingList[expectedIndex] = (short)channelInfoList[entryIndex].channel;
						channelTypeWorkingList[expectedIndex] = (short)MccDaq.AIChannelType.Se;
						channelGainWorkingList[expectedIndex] = (short)channelInfoList[entryIndex].scale;
					}
					
					digIndex++; //move through the 'expected' list
				}
			}

			// All arrays take the working-list length. The two loops below fill them analog first,
			// then digital, so in the example channelIndexes becomes [1, 2, 0] and
			// channelNumberArray becomes [0, 1, 1].
			channelIndexes = new int[channelNumberWorkingList.Count];
			channelNumberArray = new short[channelNumberWorkingList.Count];
			channelTypeArray = new short[channelNumberWorkingList.Count];
			channelGainArray = new short[channelNumberWorkingList.Count];

			//copy analog values
			int entryNum = 0;
			for(int entryIndex = 0; entryIndex < channelNumberWorkingList.Count; ++entryIndex)
			{
				if(channelTypeWorkingList[entryIndex] == (short)MccDaq.AIChannelType.Se)
				{
					channelIndexes[entryNum] = entryIndex;
					channelNumberArray[entryNum] = channelNumberWorkingList[entryIndex];
					channelTypeArray[entryNum] = channelTypeWorkingList[entryIndex];
					channelGainArray[entryNum] = channelGainWorkingList[entryIndex];
					entryNum++;
				}
			}

			//copy digital output channels
			for(int entryIndex = 0; entryIndex < channelNumberWorkingList.Count; ++entryIndex)
			{
				if(channelTypeWorkingList[entryIndex] == (short)MccDaq.AIChannelType.Disabled)
				{
					channelIndexes[entryNum] = entryIndex;
					channelNumberArray[entryNum] = channelNumberWorkingList[entryIndex];
					channelTypeArray[entryNum] = channelTypeWorkingList[entryIndex];
					channelGainArray[entryNum] = channelGainWorkingList[entryIndex];
					ulSynchronizer.DConfig(deviceID, channelNumberArray[entryNum], MccDaq.Direction.DigitalOut);
					ulSynchronizer.DConfig(deviceID, (short)(channelNumberArray[entryNum] + 1), MccDaq.Direction.DigitalOut); //to be sure all digital output channels are open.
					entryNum++;
				}
			}

			// channelCount is analog channels plus distinct digital channels, 3 in the example. It
			// is the per-scan sample count used by Start, UpdateStatus and SetNextScanData.
			channelCount = channelNumberArray.Length;
			maxScanRate = functionInfo.maxHWPacedRate;
			minScanRate = functionInfo.minHWPacedRate;
		}

		/// <summary>
		/// scanRate is passed by reference and receives the rate the driver actually set. A
		/// numberOfScans of zero or less selects continuous output.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = false)]
		public override void Start(ref float scanRate, int numberOfScans)
		{
			if(!CheckChannelList())
			{
				return;
			}

			startingThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

			base.Start(ref scanRate, numberOfScans);

			// A zero handle means no buffer has been allocated. Within this class, memory.Allocate
			// is called only from SetNextScanData.
			if(memory.Handle == 0)
			{
				status = MccDaq.Status.Error;
				errorCode = (int)ErrorInfo.ErrorCode.NoBufferAllocated;
				return;
			}

			// The mutex name is built from the device number, so a scan on the same device started
			// from another thread or process finds it owned and gets AlreadyActive. WaitOne with a
			// zero timeout returns at once instead of blocking.
			taskMutex = new System.Threading.Mutex(false, "MCC-Daq CompoScan Dev#" + deviceID.ToString(CultureInfo.InvariantCulture));

			if(taskMutex.WaitOne(0, true))
			{
				// The requested rate is clamped to the hardware-paced range and rounded to the
				// integer the driver takes. For example, 50000 with a maximum of 10000 becomes
				// 10000.
				this.scanRate = Math.Max(functionInfo.minHWPacedRate, Math.Min(scanRate, maxScanRate));
				daqScanRate = (int)Math.Round((double)this.scanRate);

				if(functionInfo.pacerSupport && !pacerOverride)
				{
					// A finite run sets totalCount to scans times channels, so 100 scans of 3
					// channels is 300 samples. Continuous mode keeps whatever totalCount is
					// already set, for example by SetNextScanData.
					if(numberOfScans > 0)
					{
						options = MccDaq.Options.Background;
						totalCount = numberOfScans * channelCount;
					}
					else
					{
						options = MccDaq.Options.Background | MccDaq.Options.Continuous;
					}

					if(externalClock)
					{
						options |= MccDaq.Options.ExtClock;
					}

					if(functionInfo.simultSupport)
					{
						options |= MccDaq.Options.Simultaneous;
					}

					// Any background operation on this function is stopped before the new scan is
					// issued.
					ulSynchronizer.StopBackground(deviceID, functionType);

					errorCode = ulSynchronizer.DaqOutScan(deviceID, channelNumberArray, channelTypeArray, channelGainArray, channelCount, ref daqScanRate, totalCount, memory.Handle, options);

					// On failure the mutex is released so a later Start can take it. On success it
					// stays held until Stop.
					if(errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
					{
						status = MccDaq.Status.Error;
						ulSynchronizer.StopBackground(deviceID, functionType);
						taskMutex.ReleaseMutex();
					}
					else
					{
						scanStartTime = Utility.GetCurrentTime();
						// The driver may adjust daqScanRate, so the caller's scanRate receives the
						// value actually in use.
						scanRate = (float)daqScanRate;

						// Reading the status right after starting gives the buffer index that
						// UpdateStatus measures progress from.
						errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);
						previousIndex = currentIndex;
 
						TaskRunning = true;
					}
				}
				// initialized is set whenever the mutex was taken, including when pacing is
				// unsupported or overridden and no scan was issued.
				initialized = true;
			}
			else
			{
				status = MccDaq.Status.Error;
				errorCode = (int)ErrorInfo.ErrorCode.AlreadyActive;

			}
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		public override void UpdateStatus()
		{
			if(!CheckChannelList())
			{
				return;
			}

			if(functionInfo.pacerSupport && !pacerOverride)
			{
				errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);

				if(currentIndex != previousIndex) 
				{
					// A smaller index means the circular buffer wrapped, so totalCount is added
					// back. Example: totalCount 300, 3 channels, previous 270, current 30 gives
					// (30 - 270 + 300) / 3 = 20 scans. The integer division drops any partial
					// scan.
					if(currentIndex < previousIndex)
					{
						scanCount += ((currentIndex - previousIndex + totalCount) / channelCount);
					}
					else
					{
						scanCount += ((currentIndex - previousIndex) / channelCount);
					}

					previousIndex = currentIndex;
				}
				
				if(errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
				{
					status = MccDaq.Status.Error;
				}
			}
			else
			{
				// Without pacing no driver status is read. The status follows TaskRunning unless
				// an error code is set.
				if(errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
				{
					status = MccDaq.Status.Error;
				}
				else
				{
					status = TaskRunning ? MccDaq.Status.Running : MccDaq.Status.Idle;
				}
			}

			base.UpdateStatus();
		}

		/// <summary>
		/// scanData is indexed [entry, scan], with rows in channelInfoList order, which is each
		/// entry's dataIndex. The values are reordered into driver channel order, converted to
		/// 16-bit counts and written repeatedly to fill the output buffer.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = false)]
		public override void SetNextScanData(float[,] scanData, float scanRate)
		{
			if(!CheckChannelList())
			{
				return;
			}

			if(channelInfoList.Count == 0)
			{
				errorCode = (int)ErrorInfo.ErrorCode.BadChannelList;
				status = MccDaq.Status.Error;
				return;
			}

			// xferMutex is held from here until the final release, so the conversion, the buffer
			// write and any restart happen as one step for other holders. The early returns above
			// happen before it is taken.
			xferMutex.WaitOne();
			bool recomputeTotalCount = false;

			int scans = scanData.GetLength(1);
			List<int> compoDigPortList = new List<int>();
			// One row per driver channel: the analog channels, then one combined value per digital
			// channel.
			float[,] newScanData = new float[channelCount, scans];

			if(functionInfo.pacerSupport && !pacerOverride)
			{
				MccDaq.ChannelInfo channelInfo;
				short channelNumber;
				int newScanDataIndex, scanIndex, chanIndex, portValue;

				//newScanData contains only the channel values in order, as specified by the channelInfoList.
				//Now, we have to pull out the analog channels only, in the order sorted by the controller, and
				//do not include a second digital port value, if applicable.
				for(scanIndex = 0; scanIndex < scans; ++scanIndex)
				{
					compoDigPortList.Clear();
					newScanDataIndex = 0;

					for(chanIndex = 0; chanIndex < channelNumberArray.Length; ++chanIndex)
					{
						if(channelTypeArray[chanIndex] == (short)MccDaq.AIChannelType.Se)
						{
							// Analog rows are read through channelIndexes and the entry's
							// dataIndex.
							channelInfo = channelInfos[channelIndexes[chanIndex]];
							newScanData[newScanDataIndex, scanIndex] = scanData[channelInfo.dataIndex, scanIndex];
							newScanDataIndex++;
						}
						else //disabled channels (digital output)
						{
							// compoDigPortList is cleared for every scan, so each digital
							// channel's value is built once per scan.
							if(!compoDigPortList.Contains((short)channelNumberArray[chanIndex]))
							{
								portValue = 0;
								channelNumber = channelNumberArray[chanIndex];

								//sift the DO channels here, and OR them together to match the correct bits and
								//mask values.
								for(int entryIndex = 0; entryIndex < channelInfoList.Count; ++entryIndex)
								{
									channelInfo = channelInfoList[entryIndex];
									if((channelInfo.type == MccDaq.ResourceType.DoChannel) && (channelInfo.channel == channelNumber))
									{
										// Each digital entry on this channel adds its value times
										// its mask, and the results are ORed together. Example:
										// values 1 and 1 with masks 1 and 2 give 1 | 2 = 3. The
										// float is cast to int first, so 0.9 counts as 0.
										portValue |= ((int)scanData[entryIndex, scanIndex] * channelInfoList[entryIndex].mask);
									}
								}

								compoDigPortList.Add(channelNumber);
								newScanData[newScanDataIndex, scanIndex] = (float)portValue;
								newScanDataIndex++;
							}
						}
					}
				}

				//pad out buffered count to ensure sufficient buffer usage
				int alternateTotalCount = ((int)Math.Ceiling((double)functionInfo.minBufferSize / (scanData.GetLength(1) * channelCount))) * (scanData.GetLength(1) * channelCount);
				// The buffer length is rounded up to whole repeats of the block (scans × channels)
				// that cover functionInfo.minBufferSize. Example: minBufferSize 512 with 100 scans
				// of 3 channels gives a block of 300, ceil(512/300) = 2 repeats, and 600 samples.
				// A changed length forces a running scan to restart below.
				if(alternateTotalCount != totalCount)
				{
					recomputeTotalCount = true;
					totalCount = alternateTotalCount;
				}

				// The buffer is reallocated on every call, sized to totalCount samples.
				memory.Allocate(totalCount);
				unsafe
				{
					UInt16* memPtr = (UInt16*)memory.Handle;
					int memPtrIndex = 0;

					// rep is the number of block copies, 2 in the example. The pointer advances
					// one 16-bit sample per channel per scan.
					for(int rep = totalCount/(scanData.GetLength(1) * channelCount), repIndex = 0; repIndex < rep; ++repIndex)
					{
						for(scanIndex = 0; scanIndex < scanData.GetLength(1); ++scanIndex)
						{
							for(chanIndex = 0; chanIndex < channelCount; ++chanIndex)
							{
								if(channelTypeArray[chanIndex] == (short)MccDaq.AIChannelType.Se)
								{
									channelInfo = channelInfos[channelIndexes[chanIndex]];
									// Analog values are clamped to the channel's limits, then
									// scaled linearly to 0..maxCount. Example: with limits -10 to
									// 10 and maxCount 65535, a value of 0 gives 65535 × 10 / 20 =
									// 32767.5, cast to 32767, and a value of 15 clamps to 10 and
									// gives 65535.
									currentFloatValue = Math.Min(channelInfo.upperLimit, Math.Max(channelInfo.lowerLimit, newScanData[chanIndex, scanIndex]));
									memPtr[memPtrIndex++] = (ushort)(functionInfo.maxCount * (currentFloatValue -channelInfo.lowerLimit) / (channelInfo.upperLimit - channelInfo.lowerLimit));
								}
								else
								{
									// Digital values are written as the combined bit pattern.
									memPtr[memPtrIndex++] = (ushort)(newScanData[chanIndex, scanIndex]);
								}
							}
						}
					}
				}

				// A stopped task only gets its buffer rewritten. A running one is restarted only
				// when the rate differs or the buffer length changed.
				if(TaskRunning)
				{
					if(this.scanRate != scanRate || recomputeTotalCount)
					{
						ulSynchronizer.StopBackground(deviceID, functionType);

						this.scanRate = Math.Max(functionInfo.minHWPacedRate, Math.Min(scanRate, maxScanRate));
						daqScanRate = (int)Math.Round((double)this.scanRate);

						// Options are rebuilt from Background plus the previous start's Continuous
						// flag, so a finite run stays finite and a continuous run stays
						// continuous. The clock and simultaneous flags are re-added as in Start.
						options = MccDaq.Options.Background | (options & MccDaq.Options.Continuous);
						if(externalClock)
						{
							options |= MccDaq.Options.ExtClock;
						}

						if(functionInfo.simultSupport)
						{
							options |= MccDaq.Options.Simultaneous;
						}

						errorCode = ulSynchronizer.DaqOutScan(deviceID, channelNumberArray, channelTypeArray, channelGainArray, channelCount, ref daqScanRate, totalCount, memory.Handle, options);
					}
				}
			}

			xferMutex.ReleaseMutex();
		}

		/// <summary>
		/// Acts only while a task runs. A mutex belongs to the thread that acquired it, so the
		/// release has to come from the thread that took it in Start.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = false)]
		public override void Stop()
		{
			if(TaskRunning)
			{
				TaskRunning = false;
				ulSynchronizer.StopBackground(deviceID, functionType);
				taskMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// On any check failure, sets errorCode and Error status and leaves the list unchanged.
		/// errorCode is reset first, so a successful call clears an earlier code.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = false)]
		public override void AddChannel(MccDaq.ChannelInfo channelInfo)
		{
			errorCode = (int)ErrorInfo.ErrorCode.NoErrors;

			//check correct resource type..
			if( (channelInfo.type != MccDaq.ResourceType.AoChannel) && (channelInfo.type != MccDaq.ResourceType.DoChannel) )
			{
				errorCode = (int)ErrorInfo.ErrorCode.BadChannelType;
				status = MccDaq.Status.Error;
				return;
			}

			//index checking
			if(channelInfo.type == MccDaq.ResourceType.AoChannel)
			{
				// Analog channels must lie from 0 to the analog output channel count minus one,
				// for example 0..1 on a 2-channel device. Digital channels are checked the same
				// way against the digital output info.
				if((channelInfo.channel < 0) || (channelInfo.channel > (compositeFunctionInfoList[0].numberOfChannels - 1)))
				{
					errorCode = (int)ErrorInfo.ErrorCode.BadChannel;
					status = MccDaq.Status.Error;
					return;
				}

				// The requested limits are resolved to a supported range. Its code becomes the
				// gain passed to the driver, and its actual limits are what SetNextScanData scales
				// against.
				MccDaq.ResourceInfo resourceInfo = GetRangeInfoFromLimits(channelInfo.requestedUpperLimit, channelInfo.requestedLowerLimit);

				channelInfo.scale = resourceInfo.code;
				channelInfo.lowerLimit = resourceInfo.lowerLimit;
				channelInfo.upperLimit = resourceInfo.upperLimit;
			}
			else
			{
				if((channelInfo.channel < 0) || (channelInfo.channel > (compositeFunctionInfoList[1].numberOfChannels - 1)))
				{
					errorCode = (int)ErrorInfo.ErrorCode.BadChannel;
					status = MccDaq.Status.Error;
					return;
				}

				channelInfo.lowerLimit = 0.0f;
				channelInfo.upperLimit = 1.0f;
			}

			// Only analog entries are refused as duplicates. Several digital entries may share a
			// channel, each with its own mask, and they are ORed into one value. Each accepted
			// entry's dataIndex is its position in channelInfoList, which is the scanData row it
			// reads.
			if(channelInfo.type == MccDaq.ResourceType.AoChannel)
			{
				//duplicate index checking...
				for(int entryIndex = 0; entryIndex < channelInfoList.Count; ++entryIndex)
				{
					if((channelInfoList[entryIndex].type == channelInfo.type) && (channelInfoList[entryIndex].channel == channelInfo.channel))
					{
						errorCode =(int)ErrorInfo.ErrorCode.BadChannelList;
						status = MccDaq.Status.Error;
						return;
					}
				}
			}

			//count the data index
			channelInfo.dataIndex = channelInfoList.Count;

			//everything is ok, add the channel.
			channelInfoList.Add(channelInfo);
		}
	}
}
