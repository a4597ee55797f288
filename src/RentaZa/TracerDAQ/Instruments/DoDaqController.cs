/*
 * Drives the digital output ports of one device from a table of samples supplied by the caller.
 * SetNextScanData copies the table, reordered by each channel's dataIndex, into dataBufferOutXfer
 * under xferMutex. Start needs that table to exist; it claims a named mutex per port, configures
 * the ports as outputs, writes the first column and starts a writer thread and a pacer thread.
 * ScanLoopThread watches scanCount, and whenever it selects a new column, builds one value per
 * port from the channel masks and writes it with DOut. Stop waits for both threads, writes 0 to
 * every port and releases the mutexes.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.Globalization;
	
    using System.Threading;

	using System.Reflection;

    /// <summary>
    /// Shares the base class's channel lists, buffers, error and status fields and pacer thread;
    /// this class adds the output configuration and write steps.
    /// </summary>
    internal class DoDaqController : MccDaqController
    {
        /// <summary>
        /// Uses the same port enumeration as the input controller but with output port info: ports
        /// are queried by index until a negative port number comes back.
        /// </summary>
        public DoDaqController(int deviceID)
            : base(deviceID, MccDaq.FunctionType.Do)
        {
            if (this.errorCode == 0)
            {
                int portIndex = 0;
                while (true)
                {
                    MccDaq.PortInfo portInfo = new MccDaq.PortInfo();

                    MccDaq.GetDoPortInfo(deviceID, portIndex, ref portInfo);
                    portIndex++;

                    if (portInfo.portNumber < 0)
                    {
                        break;
                    }

                    portInfoList.Add(portInfo.portNumber, portInfo.startingBit);
                }
            }
            // Turns on the pacer override; ProcessChannels declines hardware pacing while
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

            for (int i = 0; i < this.channelCount; i++)
            {
                if (!this.channelCodeList.Contains(this.channelInfoList[i].channel))
                {
                    this.channelCodeList.Add(this.channelInfoList[i].channel);
                }
            }

            // Hardware pacing needs pacer support, no override, and one of three port-code
            // patterns: the single code 10, the codes 10 and 11 in that order, or the single code
            // 1. Otherwise the software-paced limits apply.
            this.canUsePacer = false;

            if (this.functionInfo.pacerSupport && !this.pacerOverride)
            {
                if ((this.channelCodeList.Count == 1) & (this.channelCodeList[0] == 10))
                {
                    this.canUsePacer = true;
                }
                else if (this.channelCodeList.Count == 2 && this.channelCodeList[0] == 10 && this.channelCodeList[1] == this.channelCodeList[0]+1)
                {
                    this.canUsePacer = true;
                }
                else if (this.channelCodeList.Count == 1 & this.channelCodeList[0] == 1)
                {
                    this.canUsePacer = true;
                }
            }

            if (this.canUsePacer)
            {
                this.maxScanRate = this.functionInfo.maxHWPacedRate;
                this.minScanRate = this.functionInfo.minHWPacedRate;
            }
            else
            {
                // The software ceiling is shared by the ports written in turn: a limit of 1000
                // with four ports gives 250.
                this.maxScanRate = (float)this.functionInfo.maxSWPacedRate / (float)this.channelCodeList.Count;
                this.minScanRate = this.functionInfo.minSWPacedRate;
            }
        }

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            if (!this.CheckChannelList())
            {
                return;
            }

			this.startingThreadID = Thread.CurrentThread.ManagedThreadId;

            base.Start(ref scanRate, numberOfScans);

            if (this.dataBufferOutXfer == null)
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = 1073;
                return;
            }

            this.taskMutexList.Clear();

            int i;
            int j;

            for (i = 0; i < this.channelCodeList.Count; i++)
            {
                // Uses the same name format as the input controller, so input and output tasks, in
                // any process, exclude each other per device port.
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

			// Clamped like the input controller, to at most maxScanRate and at least
			// minHWPacedRate; with maxScanRate 250, a request of 400 becomes 250.
			this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
			this.daqScanRate = (int)Math.Round(this.scanRate);

			this.scanLoop = new Thread(new ThreadStart(this.ScanLoopThread));
            this.scanPacer = new Thread(new ThreadStart(this.ScanPacerThread));

            for (i = 0; i < this.channelCodeList.Count; i++)
            {
                this.errorCode = this.ulSynchronizer.DConfig(this.deviceID, this.channelCodeList[i], MccDaq.Direction.DigitalOut);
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
                        this.channelInfoList[i].mask = (int)this.channelInfoList[i].mask | 0x00010000;
                    }
                }

                // Chooses the column of the sample table for the current scan count, wrapping
                // around: with 4 columns and scanCount 6 it is column 2. Recording it as
                // previousIndex keeps the writer thread from sending the same column again.
                this.scanIndex = this.scanCount % this.dataBufferOutXfer.GetLength(1);
                this.previousIndex = this.scanIndex;

                for (j = 0; j < this.channelCount; j++)
                {
                    this.dataBuffer[j] = this.dataBufferOutXfer[j, this.scanIndex];
                }

                this.currentPortValue = 0;

                for (int k = 0; k < this.channelCount; k++)
                {
                    if (this.channelInfoList[k].channel == this.channelCodeList[i])
                    {
                        if (this.channelInfoList[k].scale == 1)
                        {
                            // Each port value is the OR of the masks of its channels that should
                            // be high. Scale 1 drives a channel high for a nonzero sample, and
                            // other scales for a zero sample. Masks 0x01 and 0x04 with samples 1
                            // and 0 at scale 1 give 0x01.
                            this.currentPortValue = this.currentPortValue | ((this.dataBuffer[k] == 0) ? (ushort)0 : (ushort)this.channelInfoList[k].mask);
                        }
                        else
                        {
                            this.currentPortValue = this.currentPortValue | ((this.dataBuffer[k] == 0) ? (ushort)this.channelInfoList[k].mask : (ushort)0);
                        }
                    }
                }

                this.errorCode = this.ulSynchronizer.DOut(this.deviceID, this.channelCodeList[i], (ushort)this.currentPortValue);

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

			// Returns the clamped rate to the caller. TaskRunning goes true before the threads
			// start so the writer loop does not exit at once.
			scanRate = this.scanRate;
			this.TaskRunning = true;
			this.status = MccDaq.Status.Running;

			this.scanLoop.Start();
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

                while (this.scanPacer.IsAlive || this.scanLoop.IsAlive)
                {
                    Thread.Sleep(1);
                }

                for (int i = 0; i < this.channelCodeList.Count; i++)
                {
                    this.errorCode = this.ulSynchronizer.DOut(this.deviceID, this.channelCodeList[i], 0);
                }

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
        public override void SetNextScanData(float[,] scanData, float scanRate)
        {
            if (!this.CheckChannelList())
            {
                return;
            }

            this.xferMutex.WaitOne();

            if (this.dataBuffer == null)
            {
                this.dataBuffer = new float[this.channelCount];
                this.dataBufferOutXfer = new float[this.channelCount, scanData.GetLength(1)];
            }

            for (int i = 0; i < this.channelCount; i++)
            {
                for (int j = 0; j < scanData.GetLength(1); j++)
                {
                    this.dataBufferOutXfer[i, j] = scanData[this.channelInfoList[i].dataIndex, j];
                }
            }

            // While running, a changed rate is clamped as in Start and scanStartTime is reset so
            // pacing restarts from now.
            if (this.TaskRunning && this.scanRate != scanRate)
            {
				this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
				this.daqScanRate = (int)Math.Round(this.scanRate);
                this.scanStartTime = Utility.GetCurrentTime();
            }

            this.xferMutex.ReleaseMutex();
        }
        
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void ScanLoopThread()
        {
            while (this.TaskRunning)
            {
                if (this.scanCount > this.numberOfScans & this.numberOfScans != 0)
                {
                    break;
                }

                this.scanIndex = this.scanCount % this.dataBufferOutXfer.GetLength(1);

                if (this.scanIndex != this.previousIndex)
                {	
					// The column is copied under xferMutex so a concurrent SetNextScanData cannot
					// change it halfway; the port writes happen after the release.
					this.xferMutex.WaitOne();

                    for (int i = 0; i < this.channelCount; i++)
                    {
                        this.dataBuffer[i] = this.dataBufferOutXfer[i, this.scanIndex];
                    }

                    this.xferMutex.ReleaseMutex();

                    for (int i = 0; i < this.channelCodeList.Count; i++)
                    {
                        this.currentPortValue = 0;

                        for (int j = 0; j < this.channelCount; j++)
                        {
                            if (this.channelInfoList[j].channel == this.channelCodeList[i])
                            {
                                if (this.channelInfoList[j].scale == 1)
                                {
                                    this.currentPortValue = this.currentPortValue | ((this.dataBuffer[j] == 0) ? 0 : (ushort)this.channelInfoList[j].mask);
                                }
                                else
                                {
                                    this.currentPortValue = this.currentPortValue | ((this.dataBuffer[j] == 0) ? (ushort)this.channelInfoList[j].mask : (ushort)0);
                                }
                            }
                        }

                        this.errorCode = this.ulSynchronizer.DOut(this.deviceID, this.channelCodeList[i], (ushort)this.currentPortValue);

                        // A failed write ends the loop over ports and then the thread, leaving
                        // errorCode for UpdateStatus to report.
                        if (this.errorCode != 0)
                        {
                            break;
                        }
                    }

                    if (this.errorCode != 0)
                    {
                        return;
                    }

                    // Recorded only after every port has been written, so a column is not repeated
                    // until scanCount moves to another one.
                    this.previousIndex = this.scanIndex;
                }

                Thread.Sleep(1);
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

			// Sized on the first call only, from the channelCount at that time.
			if (this.singleScanData == null)
			{
				this.singleScanData = new float[this.channelCount];
			}

			for (i = 0; i < this.channelCount; i++)
			{
				this.singleScanData[i] = scanData[this.channelInfoList[i].dataIndex];
			}

			for (i = 0; i < this.channelCodeList.Count; i++)
			{
				this.errorCode = this.ulSynchronizer.DConfig(this.deviceID, this.channelCodeList[i], MccDaq.Direction.DigitalOut);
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
						this.channelInfoList[i].mask = (int)this.channelInfoList[i].mask | 0x00010000;
					}
				}

				this.currentPortValue = 0;

				for (int k = 0; k < this.channelCount; k++)
				{
					if (this.channelInfoList[k].channel == this.channelCodeList[i])
					{
						if (this.channelInfoList[k].scale == 1)
						{
							// Port values are built as in Start: the OR of the masks of channels
							// that should be high, with any scale other than 1 inverting the
							// sample.
							this.currentPortValue = this.currentPortValue | ((this.singleScanData[k] == 0) ? (ushort)0 : (ushort)this.channelInfoList[k].mask);
						}
						else
						{
							this.currentPortValue = this.currentPortValue | ((this.singleScanData[k] == 0) ? (ushort)this.channelInfoList[k].mask : (ushort)0);
						}
					}
				}

				this.errorCode = this.ulSynchronizer.DOut(this.deviceID, this.channelCodeList[i], (ushort)this.currentPortValue);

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

			// One written sample counts as one scan and leaves status Idle.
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
            this.errorCode = 0;

            if (!MccDaq.DeviceDetected(this.deviceID, false))
            {
                this.errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                this.status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.DoChannel)
            {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

			if (!this.FunctionSupported(MccDaq.SupportMask.DoSupport)) // Does the device support digital output?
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
