/*
 * Reads the digital input ports of one device and turns each configured channel into a 0 or 1
 * sample. AddChannel validates and collects channels. ProcessChannels reduces them to a list of
 * distinct port codes and sets the rate limits. Start claims a named mutex per port, configures
 * the ports as inputs, reads an initial value and starts a polling thread and a pacer thread.
 * ScanLoopThread fills dataBuffer on each pass and copies it into dataBufferInXfer, which
 * GetNextScanData hands to the caller. Stop clears TaskRunning, waits for both threads and
 * releases the mutexes, while SingleIO performs one read on the calling thread.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.Globalization;
	using System.Threading;

	using System.Reflection;

    /// <summary>
    /// Relies on the base class for device state, the channel lists, error and status fields and
    /// the pacer thread; this class supplies the input-specific configure, read and copy steps.
    /// </summary>
    internal class DiDaqController : MccDaqController
    {
        /// <summary>
        /// Enumerates ports only when the base constructor left errorCode at 0. It queries port
        /// info at index 0, 1, 2 and so on, records each port's starting bit keyed by port number,
        /// and treats a negative port number as the end of the list.
        /// </summary>
        public DiDaqController(int deviceID)
            : base(deviceID, MccDaq.FunctionType.Di)
        {
            if (this.errorCode == 0)
            {
                int portIndex = 0;
                while (true)
                {
                    MccDaq.PortInfo portInfo = new MccDaq.PortInfo();

                    MccDaq.GetDiPortInfo(deviceID, portIndex, ref portInfo);
                    portIndex++;

                    if (portInfo.portNumber < 0)
                    {
                        break;
                    }

                    portInfoList.Add(portInfo.portNumber, portInfo.startingBit);
                }
            }
            // Turns on the pacer override; CanUsePacer declines hardware pacing while
            // pacerOverride is set.
            PacerOverride = true;
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ProcessChannels()
        {
            if (!this.CheckChannelList())
            {
                return;
            }

            this.channelCount = this.channelInfoList.Count;

            // Several channels may name the same port code. channelCodeList keeps each code once,
            // in order of first appearance, and the Contains check keeps it unique if this runs
            // again.
            for (int i = 0; i < this.channelCount; i++)
            {
                if (!this.channelCodeList.Contains(this.channelInfoList[i].channel))
                {
                    this.channelCodeList.Add(this.channelInfoList[i].channel);
                }
            }

            this.canUsePacer = this.CanUsePacer();

            if (this.canUsePacer)
            {
                this.maxScanRate = this.functionInfo.maxHWPacedRate;
                this.minScanRate = this.functionInfo.minHWPacedRate;
            }
            else
            {
                // Software pacing reads each port separately, so the ceiling is shared among
                // ports: a software limit of 1000 with two distinct ports gives 500 scans per
                // second.
                this.maxScanRate = (float)this.functionInfo.maxSWPacedRate / (float)this.channelCodeList.Count;
                this.minScanRate = this.functionInfo.minSWPacedRate;
            }
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected bool CanUsePacer()
        {
            if (this.functionInfo.pacerSupport && !this.pacerOverride)
            {
                if ((this.channelCodeList.Count == 1) & (this.channelCodeList[0] == 10))
                {
                    return true;
                }

                if (this.channelCodeList.Count == 2)
                {
                    if (this.channelCodeList[0] > 0 && (this.channelCodeList[0] % 10) == 0 && (this.channelCodeList[1] % 11) == 0)
                    {
                        if (this.digitalWidth != DigitalWidth.SixteenBits)//Change Digital Width if not set correctly
                        {
                            this.digitalWidth = DigitalWidth.SixteenBits;
                        }
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            if (!this.CheckChannelList())
            {
                return;
            }
			
			// Recorded so later code can tell whether it runs on the thread that started the scan;
			// the mutexes claimed below are owned by this thread.
			this.startingThreadID = Thread.CurrentThread.ManagedThreadId;

			base.Start(ref scanRate, numberOfScans);

            this.taskMutexList.Clear();

            int i;
            int j;

            for (i = 0; i < this.channelCodeList.Count; i++)
            {
                // The name combines device ID and port code and matches the format DoDaqController
                // uses. As a result, an input task and an output task, in this or another process,
                // cannot hold the same port at once.
                this.taskMutex = new Mutex(false, "MCC-Daq DioScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture) + "Port#" + this.channelCodeList[i].ToString(CultureInfo.InvariantCulture));

                // WaitOne(0, true) tries once without waiting. On failure every mutex already
                // claimed in this call is released and the port is reported as in use.
                if (!this.taskMutex.WaitOne(0, true))
                {
                    for (j = 0; j < this.taskMutexList.Count; j++)
                    {
                        this.taskMutexList[j].ReleaseMutex();
                    }

                    this.taskMutexList.Clear();

                    this.status = MccDaq.Status.Error;
                    this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;

                    return;
                }

                this.taskMutexList.Add(this.taskMutex);
            }

			// Clamps the requested rate to at most maxScanRate and at least minHWPacedRate, with
			// the lower bound winning if they cross. A request of 50 with maxScanRate 25 becomes
			// 25, and daqScanRate is that value rounded to an integer.
			this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
			this.daqScanRate = (int)Math.Round(this.scanRate);

            // Both buffers hold one value per channel, indexed like channelInfoList. dataBuffer is
            // filled by the scan thread during a pass, and dataBufferInXfer holds the values
            // GetNextScanData returns.
            this.dataBufferInXfer = new float[this.channelCount];
            this.dataBuffer = new float[this.channelCount];

			// The threads are created here but started only at the end, after configuration and
			// the first read succeed.
			this.scanLoop = new Thread(new ThreadStart(this.ScanLoopThread));
			this.scanLoop.Name = "DiScanLoop";
			this.scanPacer = new Thread(new ThreadStart(this.ScanPacerThread));
			this.scanPacer.Name = "DiScanPacer";

            for (i = 0; i < this.channelCodeList.Count; i++)
            {
                // Bit-wise configurable ports are set up one bit per channel: the channel's mask
                // gives a bit number, which is turned into a first-port number and offset for
                // DConfigBit.
                if (this.IsBitWiseConfigurable(this.channelCodeList[i]))
                {
                    for (int k = 0; k < this.channelCount; k++)
                    {
                        if (this.channelInfoList[k].channel != this.channelCodeList[i])
                        {
                            continue;
                        }

                        int bitNumber = this.GetBitNumber(this.channelInfoList[k].mask);
                        int firstPortNumber = 0;
                        int bitOffset = 0;

                        this.ConvertToFirstDigitalPortAndOffset(this.channelCodeList[i], bitNumber, ref firstPortNumber, ref bitOffset);
                        this.errorCode = this.ulSynchronizer.DConfigBit(this.deviceID, firstPortNumber, bitOffset, MccDaq.Direction.SignalIn);
                        // A result of 169 from DConfigBit is treated as success.
                        if (this.errorCode == 169)
                        {
                            this.errorCode = 0;
                        }

                        // Results 41 and 43 are tolerated like 0. Any other result stops
                        // configuring the remaining bits of this port and is handled by the check
                        // below.
                        if (this.errorCode != 0 && this.errorCode != 41 && this.errorCode != 43)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    this.errorCode = this.ulSynchronizer.DConfig(this.deviceID, this.channelCodeList[i], MccDaq.Direction.SignalIn);
                }

                // A configuration failure releases every claimed mutex and returns with status
                // Error, and errorCode keeps the library result.
                if (this.errorCode != 0 && this.errorCode != 41 && this.errorCode != 43)
                {
                    this.status = MccDaq.Status.Error;

                    for (j = 0; j < this.taskMutexList.Count; j++)
                    {
                        this.taskMutexList[j].ReleaseMutex();
                    }

                    this.taskMutexList.Clear();
                    return;
                }

                for (j = 0; j < this.channelCount; j++)
                {
                    if (this.channelInfoList[i].channel == this.channelCodeList[i])
                    {
                        this.channelInfoList[i].mask = (int)this.channelInfoList[i].mask & 0x0000ffff;
                    }
                }

                // Whole ports are read once with DIn so the channel loop below can pick bits out
                // of currentPortValue; bit-wise ports are read bit by bit instead.
                if (!this.IsBitWiseConfigurable(this.channelCodeList[i]))
                {
                    this.currentPortValue = 0;
                    this.errorCode = this.ulSynchronizer.DIn(this.deviceID, this.channelCodeList[i], ref this.currentPortValue);

                    if (this.errorCode != 0)
                    {
                        this.status = MccDaq.Status.Error;

                        for (j = 0; j < this.taskMutexList.Count; j++)
                        {
                            this.taskMutexList[j].ReleaseMutex();
                        }

                        this.taskMutexList.Clear();
                        return;
                    }
                }

                // Fills dataBufferInXfer with an initial sample for each channel on this port, so
                // GetNextScanData has values before the scan thread's first pass completes.
                for (int k = 0; k < this.channelCount; k++)
                {
                    if (this.channelInfoList[k].channel == this.channelCodeList[i])
                    {
                        if (this.IsBitWiseConfigurable(this.channelCodeList[i]))
                        {
                            if (this.channelInfoList[k].channel == this.channelCodeList[i])
                            {
                                int bitValue = 0;
                                int bitNumber = this.GetBitNumber(this.channelInfoList[k].mask);
                                int firstPortNumber = 0;
                                int bitOffset = 0;

                                this.ConvertToFirstDigitalPortAndOffset(this.channelCodeList[i], bitNumber, ref firstPortNumber, ref bitOffset);
                                this.errorCode = this.ulSynchronizer.DBitIn(this.deviceID, firstPortNumber, bitOffset, ref bitValue);

                                // A scale of 1 stores the bit as read, and any other scale stores
                                // its inverse, so a read of 0 becomes 1.
                                if (this.channelInfoList[k].scale == 1)
                                {
                                    this.dataBufferInXfer[k] = bitValue;
                                }
                                else
                                {
                                    this.dataBufferInXfer[k] = (bitValue == 0) ? (float)1 : (float)0;
                                }
                            }
                        }
                        else if (this.channelInfoList[k].scale == 1)
                        {
                            // The channel is high when any bit of its mask is set in the port
                            // value. With currentPortValue 0x05 and mask 0x04, the sample is 1 at
                            // scale 1 and 0 at any other scale.
                            this.dataBufferInXfer[k] = ((this.currentPortValue & this.channelInfoList[k].mask) == 0) ? (float)0 : (float)1;
                        }
                        else
                        {
                            this.dataBufferInXfer[k] = ((this.currentPortValue & this.channelInfoList[k].mask) != 0) ? (float)0 : (float)1;
                        }
                    }
                }
            }

			// Hands the clamped rate back to the caller through the ref parameter.
			scanRate = this.scanRate;

			if (!this.pacerThreadSleepTimeOverride)
			{
				// Unless overridden, the scan thread sleeps half a scan period per pass. At 25
				// scans per second that is 1000 / 50 = 20 ms; at 1000 scans per second the int
				// cast truncates 0.5 to 0 ms.
				this.pacerThreadSleepTime = (int)(1000f / (2 * scanRate));
			}

			// TaskRunning must be true before the threads start, since the scan loop exits as soon
			// as it sees it false.
			this.TaskRunning = true;
			this.status = MccDaq.Status.Running;

			this.scanLoop.Start();
			// scanStartTime is taken between the two thread starts, just before the pacer begins.
			this.scanStartTime = Utility.GetCurrentTime();
			this.scanPacer.Start();

			this.initialized = true;
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Stop()
        {
            if (this.TaskRunning)
            {
                this.TaskRunning = false;

                this.scanLoop.Join();
                this.scanLoop = null;

                this.scanPacer.Join();
                this.scanPacer = null;

                for (int i = 0; i < this.taskMutexList.Count; i++)
                {
                    this.taskMutexList[i].ReleaseMutex();
                }

                this.taskMutexList.Clear();
            }
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void UpdateStatus()
        {
            if (!this.CheckChannelList())
            {
                return;
            }

			if (this.errorCode != 0)
			{
				this.status = MccDaq.Status.Error;
			}
			else
			{
				this.status = (this.TaskRunning) ? MccDaq.Status.Running : MccDaq.Status.Idle;
			}
            
			base.UpdateStatus();
		}
		
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            if (!this.CheckChannelList())
            {
                return;
            }

            for (int i = 0; i < this.channelCount; i++)
            {
				scanData[this.channelInfoList[i].dataIndex] = this.dataBufferInXfer[i];
            }

			bufferOverrun = false;
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void ScanLoopThread()
        {
            this.currentPortValue = 0;

            while (this.TaskRunning)
            {
                // Checking TaskRunning for each port lets a stop request cut a pass short instead
                // of waiting for every port to be read.
                for (int i = 0; i < this.channelCodeList.Count & this.TaskRunning; i++)
                {
                    if (!this.IsBitWiseConfigurable(this.channelCodeList[i]))
                    {
                        this.errorCode = this.ulSynchronizer.DIn(this.deviceID, this.channelCodeList[i], ref this.currentPortValue);
                    }
                    if (this.errorCode != 0)
                    {
                        break;
                    }

                    for (int j = 0; j < this.channelCount; ++j)
                    {
                        if (this.IsBitWiseConfigurable(this.channelCodeList[i]))
                        {
                            if (this.channelInfoList[j].channel == this.channelCodeList[i])
                            {
                                int bitValue = 0;
                                int bitNumber = this.GetBitNumber(this.channelInfoList[j].mask);
                                int firstPortNumber = 0;
                                int bitOffset = 0;

                                this.ConvertToFirstDigitalPortAndOffset(this.channelCodeList[i], bitNumber, ref firstPortNumber, ref bitOffset);
                                this.errorCode = this.ulSynchronizer.DBitIn(this.deviceID, firstPortNumber, bitOffset, ref bitValue);

                                if (this.channelInfoList[j].scale == 1)
                                {
                                    this.dataBuffer[j] = bitValue;
                                }
                                else
                                {
                                    this.dataBuffer[j] = (bitValue == 0) ? (float)1 : (float)0;
                                }         
                            }
                        }
                        else if (this.channelInfoList[j].channel == this.channelCodeList[i])
                        {
                            if (this.channelInfoList[j].scale == 1)
                            {
                                this.dataBuffer[j] = ((this.currentPortValue & this.channelInfoList[j].mask) == 0) ? (float)0 : (float)1;
                            }
                            else
                            {
                                this.dataBuffer[j] = ((this.currentPortValue & this.channelInfoList[j].mask) != 0) ? (float)0 : (float)1;
                            }
                        }
                    }
                }

                if (this.errorCode != 0)
                {
                    return;
                }

                for (int i = 0; i < this.channelCount; i++)
                {
                    this.dataBufferInXfer[i] = this.dataBuffer[i];
                }

                // Paces polling with the sleep time set in Start; with a 0 ms sleep the loop only
                // yields its time slice.
                Thread.Sleep(this.pacerThreadSleepTime);
            }
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
			timedOut = false;

			if (!this.CheckChannelList())
			{
				return;
			}

            if (this.TaskRunning)
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
                return;
            }

			this.taskMutexList.Clear();

			int i;
			int j;

			for (i = 0; i < this.channelCodeList.Count; i++)
			{
				this.taskMutex = new Mutex(false, "MCC-Daq DioScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture) + "Port#" + this.channelCodeList[i].ToString(CultureInfo.InvariantCulture));

				if (!this.taskMutex.WaitOne(0, true))
				{
					for (j = 0; j < this.taskMutexList.Count; j++)
					{
						this.taskMutexList[j].ReleaseMutex();
					}

					this.taskMutexList.Clear();

					this.status = MccDaq.Status.Error;
					this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;

					return;
				}

				this.taskMutexList.Add(this.taskMutex);
			}

			// singleScanData is sized on the first call only, from the channelCount at that time,
			// and reused afterwards.
			if (this.singleScanData == null)
			{
				this.singleScanData = new float[this.channelCount];
			}

			for (i = 0; i < this.channelCodeList.Count; i++)
			{
                if (this.IsBitWiseConfigurable(this.channelCodeList[i]))
                {
                    int bitNumber = this.GetBitNumber(this.channelInfoList[i].mask);
                    int firstPortNumber = 0;
                    int bitOffset = 0;

                    this.ConvertToFirstDigitalPortAndOffset(this.channelCodeList[i], bitNumber, ref firstPortNumber, ref bitOffset);
                    this.errorCode = this.ulSynchronizer.DConfigBit(this.deviceID, firstPortNumber, bitOffset, MccDaq.Direction.SignalIn);
                    if (this.errorCode == 169)
                    {
                        this.errorCode = 0;
                    }
                }
                else
                {
					this.errorCode = this.ulSynchronizer.DConfig(this.deviceID, this.channelCodeList[i], MccDaq.Direction.SignalIn);
                }

				if (this.errorCode != 0)
				{
					this.status = MccDaq.Status.Error;

					for (j = 0; j < this.taskMutexList.Count; j++)
					{
						this.taskMutexList[j].ReleaseMutex();
					}

					this.taskMutexList.Clear();
					return;
				}

				for (j = 0; j < this.channelCount; j++)
				{
					if (this.channelInfoList[i].channel == this.channelCodeList[i])
					{
						this.channelInfoList[i].mask = (int)this.channelInfoList[i].mask & 0x0000ffff;
					}
				}

				// Every port, including bit-wise ones, is read here with a single DIn, and each
				// channel's sample is taken from the port value through its mask.
				this.currentPortValue = 0;
				this.errorCode = this.ulSynchronizer.DIn(this.deviceID, this.channelCodeList[i], ref this.currentPortValue);

				if (this.errorCode != 0)
				{
					this.status = MccDaq.Status.Error;

					for (j = 0; j < this.taskMutexList.Count; j++)
					{
						this.taskMutexList[j].ReleaseMutex();
					}

					this.taskMutexList.Clear();
					return;
				}

				for (int k = 0; k < this.channelCount; k++)
				{
					if (this.channelInfoList[k].channel == this.channelCodeList[i])
					{
						if (this.channelInfoList[k].scale == 1)
						{
							this.singleScanData[k] = ((this.currentPortValue & this.channelInfoList[k].mask) == 0) ? (float)0 : (float)1;
						}
						else
						{
							this.singleScanData[k] = ((this.currentPortValue & this.channelInfoList[k].mask) != 0) ? (float)0 : (float)1;
						}
					}
				}
			}

			for (i = 0; i < this.channelCount; i++)
			{
				scanData[this.channelInfoList[i].dataIndex] = this.singleScanData[i];
			}

			// A successful single read counts as one scan and leaves status Idle.
			this.scanCount = 1;
			this.status = MccDaq.Status.Idle;

			for (i = 0; i < this.taskMutexList.Count; i++)
			{
				this.taskMutexList[i].ReleaseMutex();
			}

			this.taskMutexList.Clear();
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
            // Clears any earlier error so a successful add leaves errorCode at 0.
            this.errorCode = 0;

            if (!MccDaq.DeviceDetected(this.deviceID, false))
            {
                this.errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                this.status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.DiChannel)
            {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

			if (!this.FunctionSupported(MccDaq.SupportMask.DiSupport)) // Does the device support digital input?
			{
				this.errorCode = (int)DaqControllerErrorCodes.ChannelTypeNotSupported;
				this.status = MccDaq.Status.Error;
				return;
			}

            if (channelInfo.channel < 0 || channelInfo.channel > this.functionInfo.numberOfChannels-1)
            {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

            for (int i = 0; i < this.channelInfoList.Count; i++)
            {
                if (this.channelInfoList[i].channel == channelInfo.channel)
                {
                    this.errorCode = (int)DaqControllerErrorCodes.DuplicateChannel;
                    this.status = MccDaq.Status.Error;
                    return;
                }
            }

            channelInfo.dataIndex = this.channelInfoList.Count;
            this.channelInfoList.Add(channelInfo);
		}
	}
}
