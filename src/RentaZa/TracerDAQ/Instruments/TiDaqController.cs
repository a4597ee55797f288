/*
 * Reads the channels of one device through ulSynchronizer, either as one range scan with TiScan
 * from firstChannel to lastChannel or with one Tin read per channel when CheckChannelScales asks
 * for it. AddChannel checks and appends channels, and ProcessChannels builds the channelIndexes
 * map and the rate limits from them. Start takes a mutex named after the device, does one read,
 * and then starts a loop thread that keeps reading into dataBuffer and copying it to
 * dataBufferInXfer. GetNextScanData hands the latest copy to callers. Stop joins the threads and
 * releases the mutex, and SingleIO does one read under the same mutex.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    internal class TiDaqController : MccDaqController
    {
        /// <summary>
        /// Chooses one Tin read per channel over one TiScan range read; CheckChannelScales sets it,
        /// and ProcessChannels, Start and SingleIO each call that before deciding how to read.
        /// </summary>
        bool individualRead = false;

        public TiDaqController(int deviceID)
            : base(deviceID, MccDaq.FunctionType.Ti)
        {
        }

        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void ProcessChannels()
        {
            if (!CheckChannelList())
                return;

            // These sentinels let the first channel seen set both bounds: with channels 5, 2 and 7
            // the loop ends with firstChannel 2 and lastChannel 7.
            firstChannel = Int32.MaxValue;
            lastChannel = Int32.MinValue;
            CheckChannelScales();

            if (!individualRead)
            {
                // determine: firstChannel, lastChannel, channelCount
                // create and initialize channelIndexes[]; associate channels with channelInfoList indexes
                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    if (firstChannel > channelInfoList[i].channel)
                        firstChannel = channelInfoList[i].channel;
                    if (lastChannel < channelInfoList[i].channel)
                        lastChannel = channelInfoList[i].channel;
                }

                // The range counts the gaps too, so channels 5, 2 and 7 give 7 - 2 + 1 = 6 slots.
                channelCount = lastChannel - firstChannel + 1;
                channelIndexes = new int[channelCount];

                for (int j = 0; j < channelCount; ++j)
                {
                    // A -1 marks a slot in the range with no configured channel, and the copy
                    // loops skip it; with list order 5, 2, 7 the map becomes [1, -1, -1, 0, -1,
                    // 2].
                    channelIndexes[j] = -1;
                    int matchChan = j + firstChannel;   // determine the channel number

                    for (int i = 0; i < channelInfoList.Count; ++i)
                    {
                        if (channelInfoList[i].channel == matchChan)
                            channelIndexes[j] = i;
                    }
                }
            }
            else
            {
                // Per-channel reads leave no gaps, so slot j is simply list entry j.
                channelCount = channelInfoList.Count;
                channelIndexes = new int[channelCount];
                for (int j = 0; j < channelCount; ++j)
                    channelIndexes[j] = j;
            }

            // Hardware paced limits apply only when the function supports a pacer and
            // pacerOverride is not set.
            if (functionInfo.pacerSupport && !pacerOverride)
            {
                minScanRate = FunctionInfo.minHWPacedRate;
                maxScanRate = FunctionInfo.maxHWPacedRate;
            }
            else
            {
                minScanRate = FunctionInfo.minSWPacedRate;
                maxScanRate = FunctionInfo.maxSWPacedRate;
            }

            return;
        }

        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected void CheckChannelScales()
        {
            // The flag is cleared on every call, so a change in channel settings can switch it
            // back to range scanning.
            individualRead = false;

            // Device type 52 always reads per channel, whatever its channels hold.
            if (deviceType == 52)
            {
                individualRead = true;
                return;
            }

            for (int i = 0; i < channelInfoList.Count; ++i)
            {
                // A single channel with scale 3 or a mask of 0x80 or more switches the whole set
                // to per-channel reads.
                if (channelInfoList[i].scale == 3 ||
                    channelInfoList[i].mask >= 0x80)
                {
                    individualRead = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Start the background scan and acquire data for TI inputs.
        /// </summary>
        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            if (!CheckChannelList())
                return;

            startingThreadID = Thread.CurrentThread.ManagedThreadId;

            base.Start(ref scanRate, numberOfScans);

            // SingleIO uses the same name, so a scan and a single read cannot hold the device
            // together; WaitOne(0) fails at once instead of waiting when another holder has it.
            taskMutex = new Mutex(false, "MCC-Daq TiScan Dev#" + deviceID.ToString(CultureInfo.InvariantCulture));
            if (!taskMutex.WaitOne(0, true))
            {
                status = MccDaq.Status.Error;
                return;
            }

            CheckChannelScales();
            // The rate is clamped between minHWPacedRate and maxScanRate: asking for 50 with a
            // maximum of 10 gives 10.
            this.scanRate = Math.Max(functionInfo.minHWPacedRate, Math.Min(scanRate, maxScanRate));

            // The loop thread writes dataBuffer, and GetNextScanData reads only dataBufferInXfer,
            // which receives a copy after each full read.
            dataBufferInXfer = new float[channelCount];
            dataBuffer = new float[channelCount];

            scanLoop = new Thread(new ThreadStart(ScanLoopThread));
            scanLoop.Name = "TiScanLoop";
            scanPacer = new Thread(new ThreadStart(ScanPacerThread));
            scanPacer.Name = "TiScanPacer";

            if (individualRead)
            {
                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    // Codes 0, 145, 1035 and 73 let the reads go on; after any other code, the
                    // remaining channels are skipped and that code is kept.
                    if (errorCode == 0 || errorCode == 145 || errorCode == 1035 || errorCode == 73)
                        errorCode = ulSynchronizer.Tin(deviceID, channelInfoList[i].channel, channelInfoList[i].scale,
                            out dataBufferInXfer[channelIndexes[i]], options);
                }
            }
            else
            {
                // The range read fills the array from its first element, one value per slot from
                // firstChannel to lastChannel, using the first list entry's scale for every
                // channel.
                errorCode = ulSynchronizer.TiScan(deviceID, firstChannel, lastChannel, channelInfoList[0].scale,
                    ref dataBufferInXfer[0], options);
            }

            // On failure the mutex is released and neither thread is started.
            if (errorCode != 0 && errorCode != 145 && errorCode != 1035 && errorCode != 73)
            {
                status = MccDaq.Status.Error;
                taskMutex.ReleaseMutex();
            }
            else
            {
                // The clamped rate is handed back to the caller through the ref parameter.
                scanRate = this.scanRate;

                if (!pacerThreadSleepTimeOverride)
                    pacerThreadSleepTime = (int)(1000.0F / (2.0F * scanRate));

                // TaskRunning must be true before the threads start, because ScanLoopThread exits
                // as soon as it reads false.
                TaskRunning = true;
                status = MccDaq.Status.Running;
                scanStartTime = Utility.GetCurrentTime();   // store start time
                scanLoop.Start();
                scanPacer.Start();
            }

            initialized = true;
        }

        /// <summary>
        /// Stop the background scan.
        /// </summary>
        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void Stop()
        {
            if (TaskRunning)
            {
                // stop the scan thread and pacer thread and free up resource
                TaskRunning = false;
                // Join returns only after the loop sees TaskRunning false, which can take up to
                // one read plus one pacer sleep.
                scanLoop.Join();
                scanLoop = null;
                scanPacer.Join();
                scanPacer = null;
                status = MccDaq.Status.Idle;
                // A mutex belongs to the thread that acquired it, so this release needs the thread
                // that ran Start.
                taskMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Status update routine.
        /// </summary>
        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void UpdateStatus()
        {
            if (!CheckChannelList())
                return;

            // Any nonzero code is reported as Error here, including the codes the read loops let
            // pass.
            if (errorCode != 0)
                status = MccDaq.Status.Error;
            else
                status = TaskRunning ? MccDaq.Status.Running : MccDaq.Status.Idle;

            base.UpdateStatus();     // do base class status update
        }

        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            if (!CheckChannelList())
                return;

            // sequentially move in-xfer-buffer to scanData array
            for (int i = 0; i < channelCount; ++i)
            {
                // Values are placed by dataIndex, so scanData follows the order in which channels
                // were added, not the channel numbers.
                if (channelIndexes[i] >= 0)  // some channels may not be in buffer
                    scanData[channelInfoList[channelIndexes[i]].dataIndex] = dataBufferInXfer[i];
            }
            // Only the latest copy is kept, so repeated calls between reads return the same
            // values.
            bufferOverrun = false;
        }


        // the scanLoopThread routine executed by a background thread for TiScan
        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        private void ScanLoopThread()
        {
            while (TaskRunning)
            {
                if (individualRead)
                {
                    for (int i = 0; i < channelInfoList.Count; ++i)
                    {
                        // The same codes let the reads go on as in Start; other codes stop the
                        // remaining reads for this pass.
                        if (errorCode == 0 || errorCode == 145 || errorCode == 1035 || errorCode == 73)
                            errorCode = ulSynchronizer.Tin(deviceID, channelInfoList[i].channel, channelInfoList[i].scale,
                                out dataBuffer[channelIndexes[i]], options);
                    }
                }
                else
                {
                    errorCode = ulSynchronizer.TiScan(deviceID, firstChannel, lastChannel, channelInfoList[0].scale,
                        ref dataBuffer[0], options);
                }

                // On a failing code the loop ends and leaves errorCode set, so UpdateStatus
                // reports Error.
                if (errorCode != 0 && errorCode != 145 && errorCode != 1035 && errorCode != 73)
                    break;

                // copy dataBuffer to dataBufferInXfer
                for (int i = 0; i < channelCount; ++i)
                    dataBufferInXfer[i] = dataBuffer[i];

                // Each pass reads, copies and then sleeps for pacerThreadSleepTime, which sets the
                // actual read rate.
                Thread.Sleep(pacerThreadSleepTime);
            }
        }

        // read a single scan
        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            timedOut = false;

            if (!CheckChannelList())
                return;

            CheckChannelScales();

            Mutex singleMutex = new Mutex(false, "MCC-Daq TiScan Dev#" + deviceID.ToString(CultureInfo.InvariantCulture));
            // A single read is refused while a scan is running or while another holder owns the
            // mutex.
            if (TaskRunning || !singleMutex.WaitOne(0, true))
            {
                status = MccDaq.Status.Error;
                return;
            }

            // Allocated once and reused; it is reallocated when the channel count grows past its
            // size.
            if (singleScanData == null || singleScanData.Length < channelCount)
                singleScanData = new float[channelCount];

            if (individualRead)
            {
                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    if (errorCode == 0 || errorCode == 145 || errorCode == 1035 || errorCode == 73)
                        errorCode = ulSynchronizer.Tin(deviceID, channelInfoList[i].channel, channelInfoList[i].scale,
                            out singleScanData[channelInfoList[i].dataIndex], options);
                }
            }
            else
            {
                errorCode = ulSynchronizer.TiScan(deviceID, firstChannel, lastChannel, channelInfoList[0].scale,
                    ref singleScanData[0], options);
            }

            // Here only zero counts as success, so a code the read loops let pass still reports
            // Error.
            if (errorCode != 0)
                status = MccDaq.Status.Error;
            else
            {
                for (int i = 0; i < channelCount; ++i)
                {
                    if (channelIndexes[i] >= 0)  // some channels may not be in list
                        scanData[channelInfoList[channelIndexes[i]].dataIndex] = singleScanData[i];
                }
                // One completed read counts as one scan.
                scanCount = 1;
                status = MccDaq.Status.Idle;
            }

            singleMutex.ReleaseMutex();
        }

        [Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
            // Clearing errorCode first keeps an earlier failure from lingering after a successful
            // add.
            errorCode = 0;

            if (!MccDaq.DeviceDetected(deviceID, false))
            {
                errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.TiChannel)
            {
                errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                status = MccDaq.Status.Error;
                return;
            }

            if (!FunctionSupported(MccDaq.SupportMask.TiSupport))
            {
                errorCode = (int)DaqControllerErrorCodes.ChannelTypeNotSupported;
                status = MccDaq.Status.Error;
                return;
            }

            // Valid numbers run from 0 to numberOfChannels - 1: with 8 channels, 0 to 7.
            if (channelInfo.channel < 0 || channelInfo.channel > functionInfo.numberOfChannels - 1)
            {
                errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                status = MccDaq.Status.Error;
                return;
            }

            // Duplicate channel numbers are rejected, which keeps each slot in channelIndexes tied
            // to one list entry.
            for (int i = 0; i < channelInfoList.Count; ++i)
            {
                if (channelInfoList[i].channel == channelInfo.channel)
                {
                    errorCode = (int)DaqControllerErrorCodes.DuplicateChannel;
                    status = MccDaq.Status.Error;
                    return;
                }
            }

            // dataIndex is the entry's position in the list, and so its position in caller scan
            // arrays.
            channelInfo.dataIndex = channelInfoList.Count;
            channelInfoList.Add(channelInfo);
        }
    }
}
