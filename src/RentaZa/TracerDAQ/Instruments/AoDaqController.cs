/*
 * Drives the analog-output function of one device. Channels are validated and added one at a time.
 * ProcessChannels then derives the channel span, an index map and the allowed scan rates.
 * SetNextScanData turns caller float data into output counts, and Start, Stop and UpdateStatus run
 * and track the output. With pacer support and no pacerOverride, a whole buffer of counts goes to
 * a background device scan, and progress is read from the device index. Otherwise Start launches a
 * loop thread that writes one scan of counts at a time from dataBufferOutXfer. xferMutex guards
 * the shared memory buffer between SetNextScanData and that thread. A named mutex per device keeps
 * SingleIO and a started task from using the output at once.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using RentaZa;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Threading;

    internal class AoDaqController : MccDaqController
    {
        /// <summary>
        /// Passes the analog-output function type to the base, so functionInfo and the support
        /// checks describe that function.
        /// </summary>
        public AoDaqController(int deviceID) : base(deviceID, MccDaq.FunctionType.Ao)
        {
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
            // A successful add leaves errorCode at 0. Every failing branch sets errorCode and
            // Error status and leaves channelInfoList unchanged.
            this.errorCode = 0;
            if (!MccDaq.DeviceDetected(this.deviceID, false))
            {
                this.errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                this.status = MccDaq.Status.Error;
            }
            else if (channelInfo.type != MccDaq.ResourceType.AoChannel)
            {
                this.errorCode = 0xbbe;
                this.status = MccDaq.Status.Error;
            }
            else if (!this.FunctionSupported(MccDaq.SupportMask.AoSupport))
            {
                this.errorCode = 0xbbf;
                this.status = MccDaq.Status.Error;
            }
            else if ((channelInfo.channel < 0) || (channelInfo.channel > (this.functionInfo.numberOfChannels - 1)))
            {
                // Valid channel numbers run from 0 to numberOfChannels - 1. With 4 channels, both
                // -1 and 4 end here, with the same code as a wrong resource type.
                this.errorCode = 0xbbe;
                this.status = MccDaq.Status.Error;
            }
            else
            {
                // Rejects a channel number that is already listed. Also rejects any requested
                // limits that differ from those already listed, because every scan call passes
                // channelInfoList[0].scale as the range for all channels.
                for (int i = 0; i < this.channelInfoList.Count; i++)
                {
                    if (this.channelInfoList[i].channel == channelInfo.channel)
                    {
                        this.errorCode = 0xbba;
                        this.status = MccDaq.Status.Error;
                        return;
                    }
                    if (this.channelInfoList[i].requestedUpperLimit != channelInfo.requestedUpperLimit)
                    {
                        this.errorCode = 0xbbd;
                        this.status = MccDaq.Status.Error;
                        return;
                    }
                    if (this.channelInfoList[i].requestedLowerLimit != channelInfo.requestedLowerLimit)
                    {
                        this.errorCode = 0xbbd;
                        this.status = MccDaq.Status.Error;
                        return;
                    }
                }
                // Channels must be added in ascending, consecutive order. With 2 and 3 already
                // listed, only 4 is accepted next; 5 or 1 gets this code.
                if ((this.channelInfoList.Count > 0) && ((channelInfo.channel - this.channelInfoList[this.channelInfoList.Count - 1].channel) != 1))
                {
                    this.errorCode = 0xbbc;
                    this.status = MccDaq.Status.Error;
                }
                else
                {
                    // The stored limits are the actual limits of the chosen device range, not the
                    // requested ones. They are what later clamping and count scaling use.
                    MccDaq.ResourceInfo rangeInfoFromLimits = this.GetRangeInfoFromLimits(channelInfo.requestedUpperLimit, channelInfo.requestedLowerLimit);
                    channelInfo.scale = rangeInfoFromLimits.code;
                    channelInfo.lowerLimit = rangeInfoFromLimits.lowerLimit;
                    channelInfo.upperLimit = rangeInfoFromLimits.upperLimit;
                    // dataIndex is the entry's position in the list, and it selects the row of
                    // scanData that feeds this channel.
                    channelInfo.dataIndex = this.channelInfoList.Count;
                    this.channelInfoList.Add(channelInfo);
                }
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override void ProcessChannels()
        {
            // Does nothing when CheckChannelList fails, so the span, index map and rates keep
            // their previous values.
            if (this.CheckChannelList())
            {
                // Starting from the int extremes lets the first entry replace both bounds.
                this.firstChannel = 0x7fffffff;
                this.lastChannel = -2147483648;
                for (int i = 0; i < this.channelInfoList.Count; i++)
                {
                    if (this.firstChannel > this.channelInfoList[i].channel)
                    {
                        this.firstChannel = this.channelInfoList[i].channel;
                    }
                    if (this.lastChannel < this.channelInfoList[i].channel)
                    {
                        this.lastChannel = this.channelInfoList[i].channel;
                    }
                }
                // The span counts every channel number between the bounds. Channels 2 to 4 give
                // channelCount 3.
                this.channelCount = (this.lastChannel - this.firstChannel) + 1;
                // channelIndexes maps an offset from firstChannel to a list position. It holds -1
                // for a channel number in the span that has no entry.
                this.channelIndexes = new int[this.channelCount];
                for (int j = 0; j < this.channelCount; j++)
                {
                    this.channelIndexes[j] = -1;
                    int channel = j + this.firstChannel;
                    for (int k = 0; k < this.channelInfoList.Count; k++)
                    {
                        if ((this.channelInfoList[k].dataIndex >= 0) && (this.channelInfoList[k].channel == channel))
                        {
                            this.channelIndexes[j] = k;
                        }
                    }
                }
                // Hardware pacing applies only when the function supports a pacer and
                // pacerOverride is not set. Otherwise the software-paced limits are used.
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    if (this.functionInfo.simultSupport)
                    {
                        this.maxScanRate = this.functionInfo.maxHWPacedRate;
                    }
                    else
                    {
                        // Without simultaneous output, the hardware rate is shared by the
                        // channels. A maxHWPacedRate of 100000 with 4 channels gives 25000 per
                        // scan.
                        this.maxScanRate = Math.Min(this.functionInfo.maxHWPacedRate, this.functionInfo.maxHWPacedRate / this.channelCount);
                    }
                    this.minScanRate = this.functionInfo.minHWPacedRate;
                }
                else
                {
                    // The software-paced maximum is divided across channels in the same way. The
                    // minimum is taken as is.
                    this.maxScanRate = Math.Min(this.functionInfo.maxSWPacedRate, this.functionInfo.maxSWPacedRate / this.channelCount);
                    this.minScanRate = this.functionInfo.minSWPacedRate;
                }
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override unsafe void SetNextScanData(float[,] scanData, float scanRate)
        {
            if (this.CheckChannelList())
            {
                // Held until the rebuild ends, so the loop thread never reads the memory buffer
                // while it is being rewritten.
                this.xferMutex.WaitOne();
                bool bufferLengthChanged = false;
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    // The buffer length is the smallest multiple of one full pass (samples per
                    // channel times channelCount) that reaches minBufferSize. With 1000, 100
                    // samples and 3 channels, ceil(1000/300) = 4, giving 1200.
                    int alignedTotalCount = (int) Math.Ceiling((double) this.functionInfo.minBufferSize / (scanData.GetLength(1) * this.channelCount));
                    alignedTotalCount *= scanData.GetLength(1) * this.channelCount;
                    // A changed buffer length sets bufferLengthChanged, so a running scan is
                    // restarted on the new buffer below.
                    if (alignedTotalCount != this.totalCount)
                    {
                        bufferLengthChanged = true;
                        this.totalCount = alignedTotalCount;
                    }
                    this.memory.Allocate(this.totalCount);
                    ushort* memPtr = (ushort*) this.memory.Handle;
                    int memIndex = 0;
                    // The caller's data is repeated to fill the buffer: 1200 / 300 gives 4 passes.
                    // Values are interleaved with the channel varying fastest, one value per span
                    // channel for each sample.
                    int repetitions = this.totalCount / (scanData.GetLength(1) * this.channelCount);
                    for (int j = 0; j < repetitions; j++)
                    {
                        for (int k = 0; k < scanData.GetLength(1); k++)
                        {
                            for (int m = 0; m < this.channelCount; m++)
                            {
                                if (this.channelIndexes[m] >= 0)
                                {
                                    this.channelInfo = this.channelInfoList[this.channelIndexes[m]];
                                    // When dataReverse is set, the clamped value is negated before
                                    // scaling.
                                    if (!this.functionInfo.dataReverse)
                                    {
                                        this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, scanData[this.channelInfo.dataIndex, k]));
                                    }
                                    else
                                    {
                                        this.currentFloatValue = -1f * Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, scanData[this.channelInfo.dataIndex, k]));
                                    }
                                }
                                else
                                {
                                    // A span channel with no entry outputs 0 clamped into the
                                    // range of the first listed channel.
                                    this.channelInfo = this.channelInfoList[0];
                                    this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, 0f));
                                }
                                // Scales linearly from the range to 0 through maxCount, and the
                                // cast truncates. With maxCount 65535 and limits -10 to 10, a
                                // value of 0 gives 32767.
                                memPtr[memIndex++] = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                            }
                        }
                    }
                    // A running scan is restarted only for a new rate or a new buffer length.
                    // Otherwise the new counts replace the old ones in the buffer the scan is
                    // already using.
                    if (this.TaskRunning && ((this.scanRate != scanRate) || bufferLengthChanged))
                    {
                        ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                        // The rate is clamped between minHWPacedRate and maxScanRate. daqScanRate
                        // is passed by ref, so the device call may change it.
                        this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
                        this.daqScanRate = (int) Math.Round(this.scanRate);
                        this.errorCode = ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.totalCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, this.options);
                    }
                }
                else
                {
                    // In software pacing the memory buffer holds a single scan. All samples are
                    // kept in dataBufferOutXfer, one row per span position.
                    this.totalCount = this.channelCount;
                    this.memory.Allocate(this.totalCount);
                    this.dataBufferOutXfer = new float[this.channelCount, scanData.GetLength(1)];
                    for (int i = 0; i < this.channelCount; i++)
                    {
                        for (int n = 0; n < scanData.GetLength(1); n++)
                        {
                            if (this.channelIndexes[i] >= 0)
                            {
                                if (!this.functionInfo.dataReverse)
                                {
                                    this.dataBufferOutXfer[i, n] = scanData[this.channelInfoList[this.channelIndexes[i]].dataIndex, n];
                                }
                                else
                                {
                                    this.dataBufferOutXfer[i, n] = -1f * scanData[this.channelInfoList[this.channelIndexes[i]].dataIndex, n];
                                }
                            }
                            else
                            {
                                this.dataBufferOutXfer[i, n] = 0f;
                            }
                        }
                    }
                    // No restart is needed here, because the loop thread picks up
                    // dataBufferOutXfer on its next scan. Only the rate and the start time are
                    // reset.
                    if (this.TaskRunning && (this.scanRate != scanRate))
                    {
                        this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
                        this.daqScanRate = (int) Math.Round(this.scanRate);
                        this.scanStartTime = Utility.GetCurrentTime();
                    }
                }
                this.xferMutex.ReleaseMutex();
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override unsafe void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            // Uses the same name as the taskMutex in Start. A zero-timeout wait refuses the write
            // while another holder of that name, or this object's running task, owns the output.
            Mutex singleMutex = new Mutex(false, "MCC-Daq AoScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture));
            timedOut = false;
            if (this.TaskRunning || !singleMutex.WaitOne(0, true))
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
            }
            else
            {
                // A single write runs at the current maxScanRate, with any background operation on
                // the function stopped before and after it.
                this.daqScanRate = (int) Math.Round((double) this.maxScanRate);
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                }
                if (this.functionInfo.simultSupport)
                {
                    this.options = MccDaq.Options.Simultaneous;
                }
                // One count per span channel, written as a one-scan AoScan of channelCount
                // samples.
                this.memory.Allocate(this.channelCount);
                ushort* memPtr = (ushort*) this.memory.Handle;
                for (int i = 0; i < this.channelCount; i++)
                {
                    this.channelInfo = this.channelInfoList[i];
                    this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, scanData[this.channelInfoList[this.channelIndexes[i]].dataIndex]));
                    if (this.channelIndexes[i] >= 0)
                    {
                        memPtr[i] = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                    }
                    else
                    {
                        memPtr[i] = (ushort) ((this.functionInfo.maxCount * (0f - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                    }
                }
                this.errorCode = ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.channelCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, this.options);
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                }
                // For this one return code, the write is redone channel by channel with AOut,
                // counting upward from firstChannel. errorCode is left as the result of the last
                // AOut.
                if ((this.errorCode != 0) && (this.errorCode == 0x16))
                {
                    int firstChannel = this.firstChannel;
                    for (int j = 0; j < this.channelCount; j++)
                    {
                        ushort countValue;
                        this.channelInfo = this.channelInfoList[j];
                        this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, scanData[this.channelInfoList[this.channelIndexes[j]].dataIndex]));
                        if (this.channelIndexes[j] >= 0)
                        {
                            countValue = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                        }
                        else
                        {
                            countValue = (ushort) ((this.functionInfo.maxCount * (0f - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                        }
                        this.errorCode = MccDaq.AOut(this.deviceID, firstChannel++, this.channelInfoList[0].scale, countValue);
                    }
                }
                if (this.errorCode != 0)
                {
                    this.status = MccDaq.Status.Error;
                }
                else
                {
                    // A successful single write counts as one scan and leaves the status Idle.
                    this.scanCount = 1;
                    this.status = MccDaq.Status.Idle;
                }
                singleMutex.ReleaseMutex();
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override unsafe void Start(ref float scanRate, int numberOfScans)
        {
            if (!this.CheckChannelList())
            {
                return;
            }
            // Records the calling thread before any early return below.
            this.startingThreadID = Thread.CurrentThread.ManagedThreadId;
            MccDaq.ChannelInfo firstInfo = this.channelInfoList[0];
            MccDaq.ChannelInfo lastInfo = this.channelInfoList[this.channelInfoList.Count - 1];
            // Rejects a list whose first and last entries span more channel numbers than it has
            // entries. Entries spanning 0 to 3 with only 3 entries give 3 > 2.
            if (Math.Abs((int) (lastInfo.channel - firstInfo.channel)) > (this.channelInfoList.Count - 1))
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = 0xbbc;
                return;
            }
            base.Start(ref scanRate, numberOfScans);
            // A zero handle after base.Start means there is no memory buffer to scan from, so the
            // start stops here.
            if (this.memory.Handle == 0)
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = 0x431;
                return;
            }
            // The named mutex is held until Stop, or is released on a failed scan. A non-blocking
            // wait fails when SingleIO or another holder of the name has the output.
            this.taskMutex = new Mutex(false, "MCC-Daq AoScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture));
            if (!this.taskMutex.WaitOne(0, true))
            {
                this.status = MccDaq.Status.Error;
                this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
                return;
            }
            this.scanRate = Math.Max(this.functionInfo.minHWPacedRate, Math.Min(scanRate, this.maxScanRate));
            this.daqScanRate = (int) Math.Round(this.scanRate);
            if (this.functionInfo.pacerSupport && !this.pacerOverride)
            {
                // A positive numberOfScans makes a finite background scan of numberOfScans ×
                // channelCount samples, replacing the length set by SetNextScanData. Zero or fewer
                // scans run continuously over the existing totalCount.
                if (numberOfScans > 0)
                {
                    this.options = MccDaq.Options.Background;
                    this.totalCount = numberOfScans * this.channelCount;
                }
                else
                {
                    this.options = MccDaq.Options.Continuous | MccDaq.Options.Background;
                }
                if (this.externalClock)
                {
                    this.options |= MccDaq.Options.ExtClock;
                }
                if (this.functionInfo.simultSupport)
                {
                    this.options |= MccDaq.Options.Simultaneous;
                }
                // Stops any background operation still running on the function before starting a
                // new one.
                ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                this.errorCode = ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.totalCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, this.options);
                if (this.errorCode != 0)
                {
                    this.status = MccDaq.Status.Error;
                    ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                    this.taskMutex.ReleaseMutex();
                }
                else
                {
                    this.scanStartTime = Utility.GetCurrentTime();
                    // Returns the rate the device reported through daqScanRate.
                    scanRate = (float) this.daqScanRate;
                    // The device index read right after starting becomes the baseline for the scan
                    // counting in UpdateStatus.
                    ulSynchronizer.GetStatus(this.deviceID, ref this.status, ref this.currentCount, ref this.currentIndex, this.functionType);
                    this.previousIndex = this.currentIndex;
                    this.TaskRunning = true;
                }
            }
            else
            {
                int channel;
                // In software pacing, each AoScan call writes one scan. This relies on
                // dataBufferOutXfer having been filled by SetNextScanData.
                this.totalCount = this.channelCount;
                this.scanLoop = new Thread(new ThreadStart(this.ScanLoopThread));
                this.scanPacer = new Thread(new ThreadStart(this.ScanPacerThread));
                // Picks the sample column for the current scanCount, wrapping around the buffer's
                // sample length.
                this.scanIndex = this.scanCount % this.dataBufferOutXfer.GetLength(1);
                this.previousIndex = this.scanIndex;
                ushort* memPtr = (ushort*) this.memory.Handle;
                for (channel = 0; channel < this.channelCount; channel++)
                {
                    this.channelInfo = this.channelInfoList[channel];
                    this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, this.dataBufferOutXfer[channel, this.scanIndex]));
                    memPtr[channel] = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                }
                this.errorCode = ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.totalCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, this.options);
                if (this.errorCode != 0)
                {
                    this.status = MccDaq.Status.Error;
                    this.taskMutex.ReleaseMutex();
                }
                else
                {
                    // Returns the clamped rate, not a device-adjusted one.
                    scanRate = this.scanRate;
                    this.TaskRunning = true;
                    this.status = MccDaq.Status.Running;
                    // The loop thread starts before the start time is recorded and before the
                    // pacer thread starts.
                    this.scanLoop.Start();
                    this.scanStartTime = Utility.GetCurrentTime();
                    this.scanPacer.Start();
                }
            }
            // Reached from both mode branches, including when AoScan failed.
            this.initialized = true;
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        private unsafe void ScanLoopThread()
        {
            // Polls about every millisecond until Stop clears TaskRunning.
            while (this.TaskRunning)
            {
                this.scanIndex = this.scanCount % this.dataBufferOutXfer.GetLength(1);
                // Writes only when scanCount has moved to a new column. The index is read again
                // under the mutex, because scanCount may have changed meanwhile.
                if (this.scanIndex != this.previousIndex)
                {
                    this.xferMutex.WaitOne();
                    this.scanIndex = this.scanCount % this.dataBufferOutXfer.GetLength(1);
                    ushort* memHandlePtr = (ushort*) this.memory.Handle;
                    for (int i = 0; i < this.channelCount; i++)
                    {
                        this.channelInfo = this.channelInfoList[i];
                        this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, this.dataBufferOutXfer[i, this.scanIndex]));
                        memHandlePtr[i] = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                    }
                    // Released before the device call, so SetNextScanData is not blocked while
                    // AoScan runs.
                    this.xferMutex.ReleaseMutex();
                    this.errorCode = ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.totalCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, this.options);
                    this.previousIndex = this.scanIndex;
                    // A failed write ends the loop. The code stays in errorCode for UpdateStatus
                    // to report.
                    if (this.errorCode != 0)
                    {
                        break;
                    }
                }
                Thread.Sleep(1);
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override void Stop()
        {
            if (this.TaskRunning)
            {
                // Clearing TaskRunning ends the loop thread. In software pacing, both threads are
                // awaited before the buffer is touched.
                this.TaskRunning = false;
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                }
                else
                {
                    while (this.scanPacer.IsAlive || this.scanLoop.IsAlive)
                    {
                        Thread.Sleep(1);
                    }
                }
                // Writes 0, clamped into each channel's range, to every span channel as one
                // foreground scan. The outputs are left at that level.
                if (this.memory.Handle != 0)
                {
                    unsafe
                    {
                        ushort* memHandlePtr = (ushort*) this.memory.Handle;
                        for (int i = 0; i < this.channelCount; i++)
                        {
                            if (this.channelIndexes[i] >= 0)
                            {
                                this.channelInfo = this.channelInfoList[this.channelIndexes[i]];
                                this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, 0f));
                            }
                            else
                            {
                                this.channelInfo = this.channelInfoList[0];
                                this.currentFloatValue = Math.Min(this.channelInfo.upperLimit, Math.Max(this.channelInfo.lowerLimit, 0f));
                            }
                            memHandlePtr[i] = (ushort) ((this.functionInfo.maxCount * (this.currentFloatValue - this.channelInfo.lowerLimit)) / (this.channelInfo.upperLimit - this.channelInfo.lowerLimit));
                        }
                    }
                    ulSynchronizer.AoScan(this.deviceID, this.firstChannel, this.lastChannel, this.channelCount, ref this.daqScanRate, this.channelInfoList[0].scale, this.memory.Handle, MccDaq.Options.Default);
                    ulSynchronizer.StopBackground(this.deviceID, this.functionType);
                }
                // Releases the named mutex taken in Start.
                this.taskMutex.ReleaseMutex();
            }
        }

        [Obfuscation(StripAfterObfuscation = false, Feature="default", Exclude=false)]
        public override void UpdateStatus()
        {
            if (this.CheckChannelList())
            {
                if (this.functionInfo.pacerSupport && !this.pacerOverride)
                {
                    // The device index counts samples within a buffer of totalCount.
                    this.errorCode = ulSynchronizer.GetStatus(this.deviceID, ref this.status, ref this.currentCount, ref this.currentIndex, this.functionType);
                    if (this.currentIndex != this.previousIndex)
                    {
                        // When the index wrapped past the buffer end, totalCount is added. With
                        // totalCount 1200 and 3 channels, going from 1100 to 200 gives (200 - 1100
                        // + 1200) / 3 = 100 scans.
                        if (this.currentIndex < this.previousIndex)
                        {
                            this.scanCount += (this.currentIndex - this.previousIndex + this.totalCount) / this.channelCount;
                        }
                        else
                        {
                            // Without wrap the difference is divided by channelCount. Going from
                            // 300 to 600 with 3 channels adds 100 scans.
                            this.scanCount += (this.currentIndex - this.previousIndex) / this.channelCount;
                        }
                        this.previousIndex = this.currentIndex;
                    }
                    if (this.errorCode != 0)
                    {
                        this.status = MccDaq.Status.Error;
                    }
                }
                else if (this.errorCode != 0)
                {
                    this.status = MccDaq.Status.Error;
                }
                else
                {
                    this.status = this.TaskRunning ? MccDaq.Status.Running : MccDaq.Status.Idle;
                }
                base.UpdateStatus();
            }
        }
    }
}
