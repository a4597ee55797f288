/*
 * Drives the analog-input subsystem of one DAQ device. AddChannel validates channels and collects
 * them. ProcessChannels turns that list into first and last channel bounds, queue arrays, a
 * position-to-entry index map and a scan-rate range. Start then either launches a hardware-paced
 * background scan into a shared memory buffer, or, when there is no usable pacer, starts two
 * threads that poll each channel in software. GetNextScanData reads one scan at a time from
 * whichever source is active, UpdateStatus tracks how many scans the device has produced, and Stop
 * ends either kind of scan. A named per-device mutex is taken by Start and SingleIO and released
 * by Stop or on failure, so a second scan on the same device is refused with AlreadyActive.
 */
using System;

namespace RentaZa.TracerDAQ.Instruments
{

    /// <summary>
    /// Specializes MccDaqController for the Ai function type. The shared state these methods read
    /// and write (channelInfoList, functionInfo, memory, the counters, the queue arrays) lives in
    /// the base class.
    /// </summary>
    internal class AiDaqController : MccDaqController
    {
        #region Fields

        /// <summary>
        /// Scale codes compared against both m_tempScale and a channel's scale in
        /// ConvertTemperature, where they select the conversion formula.
        /// </summary>
        private const int ScaleCelsius = 0;
        private const int ScaleFahrenheit = 1;
        private const int ScaleKelvin = 2;

        /// <summary>
        /// Set by ProcessChannels exactly when the buffer element width is 64. Start then adds the
        /// ScaleData option, and GetNextScanData reads the 64-bit buffer only while this is true.
        /// </summary>
        private bool m_scaleData;

        /// <summary>
        /// Filled from device configuration in Start when the device supports AI and TI ranges.
        /// GetNextScanData uses it as the scale to convert temperatures from.
        /// </summary>
        private int m_tempScale;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceID">The ID of the device.</param>
        public AiDaqController(int deviceID)
            : base(deviceID, MccDaq.FunctionType.Ai)
        {
            int InfoValue = 0;
            // Reads a configuration value for this device into InfoValue. Only that value decides
            // whether the scan-rate table below is loaded.
            MccDaq.GetConfig(2, deviceID, 0, 1, ref InfoValue);

            // For the two values tested here, the maximum scan rate comes from a table keyed by
            // channel count. ProcessChannels consults the table only when contiguous memory is not
            // required and the table is not empty.
            if (InfoValue == 129 || InfoValue == 212)
            {
                // Keys are channel counts from 1 to 16, and the rate falls as the count grows; for
                // example, 4 channels map to 30000 and 16 map to 9500. A channel count above 16
                // finds no entry in this table.
                m_scanRateLookup.Add(1, 50000.0f);
                m_scanRateLookup.Add(2, 50000.0f);
                m_scanRateLookup.Add(3, 36000.0f);
                m_scanRateLookup.Add(4, 30000.0f);
                m_scanRateLookup.Add(5, 25000.0f);
                m_scanRateLookup.Add(6, 22000.0f);
                m_scanRateLookup.Add(7, 19000.0f);
                m_scanRateLookup.Add(8, 17000.0f);
                m_scanRateLookup.Add(9, 15000.0f);
                m_scanRateLookup.Add(10, 14000.0f);
                m_scanRateLookup.Add(11, 12500.0f);
                m_scanRateLookup.Add(12, 12000.0f);
                m_scanRateLookup.Add(13, 11250.0f);
                m_scanRateLookup.Add(14, 10500.0f);
                m_scanRateLookup.Add(15, 10000.0f);
                m_scanRateLookup.Add(16, 9500.0f);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Process the list of channels added by AddChannel for the A/D subsystem.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ProcessChannels()
        {
            // Nothing is recomputed when CheckChannelList rejects the list, so earlier bounds and
            // arrays stay as they were.
            if (!CheckChannelList())
            {
                return;
            }

            // Sentinel start values, so the first entry in the loop sets both bounds.
            firstChannel = Int32.MaxValue;
            lastChannel = Int32.MinValue;

            int prevChannelNumber = 0;
            int prevChannelScale = 0;

            // A 64-bit buffer holds driver-scaled values, so scaling is requested from the driver
            // only for that width.
            if (functionInfo.winBufAllocSize == 64)
            {
                m_scaleData = true;
            }
            else
            {
                m_scaleData = false;
            }

            // Finds the lowest and highest channel numbers and sets the queue flags.
            // prevChannelNumber is incremented on every entry, so entry i is compared with the
            // first channel plus i. For the list 2,3,5, the entry 5 is compared with 4, which sets
            // channelQueueRequired. Scales are compared only with the first entry's scale. Neither
            // flag is cleared in this method.
            for (int i = 0; i < channelInfoList.Count; i++)
            {
                if (firstChannel > channelInfoList[i].channel)
                {
                    firstChannel = channelInfoList[i].channel;
                }
                if (lastChannel < channelInfoList[i].channel)
                {
                    lastChannel = channelInfoList[i].channel;
                }
                if (i == 0)
                {
                    //Save first channel number and scale for index calculation.
                    prevChannelNumber = channelInfoList[i].channel;
                    prevChannelScale = channelInfoList[i].scale;
                }
                else
                {
                    if (channelInfoList[i].channel != ++prevChannelNumber)
                    {
                        //Channel list queue needed if not contigious.
                        channelQueueRequired = true;
                    }
                    if (channelInfoList[i].scale != prevChannelScale)
                    {
                        //Scale list queue needed if scales not all the same.
                        scaleQueueRequired = true;
                    }
                }
            }

            // Devices that need channel parity must sample 0 through 3 together when the selection
            // spans both sides of channel 2. For example, first 1 and last 2 become 0 and 3.
            // Contiguous memory is forced whether or not that widening happens.
            if (functionInfo.chanParityRequired)
            {
                if (firstChannel < 2 && lastChannel >= 2)
                {
                    //Need to activate all channels.
                    firstChannel = 0;
                    lastChannel = 3;
                }
                memory.IsContiguous = true; //Force contigious memory if parity channels used.
            }

            if (functionInfo.contigMemoryRequired)
            {
                memory.IsContiguous = true; // Force contigious memory.
            }

            //Allocate the channel and scale queue arrays.
            if (functionInfo.channelQueueSupport)
            {
                // With a channel queue, one slot is used per added channel. Without one, the span
                // of channel numbers is used, so a widened 0..3 range gives 4 slots even if only
                // channels 1 and 2 were added.
                channelCount = channelInfoList.Count;
            }
            else
            {
                channelCount = lastChannel - firstChannel + 1;
            }

            // Maps each queue position to an index in channelInfoList. A value of -1 marks a
            // position that has no added channel, and GetNextScanData skips it when copying out.
            channelIndexes = new int[channelCount];

            // The queue arrays exist only when the device supports at least one kind of queue.
            // Start loads them under the same condition.
            if (functionInfo.channelQueueSupport || functionInfo.scaleQueueSupport)
            {
                channelQueue = new Int16[channelCount];
                scaleQueue = new Int16[channelCount];
            }

            //Init channel and scale queue arrays.
            for (int i = 0; i < channelCount; i++)
            {
                channelIndexes[i] = -1;
                // With a programmable queue, position i is list entry i, which holds because
                // channelCount equals the list count on this path.
                if (functionInfo.channelQueueSupport)
                {
                    //Programable channel queue.
                    if (channelInfoList[i].dataIndex >= 0)
                    {
                        channelIndexes[i] = i;
                    }
                    if (functionInfo.channelQueueSupport || functionInfo.scaleQueueSupport)
                    {
                        channelQueue[i] = (short)channelInfoList[i].channel;
                    }
                }
                else
                {
                    //Fixed lo-hi order channel queue.
                    int channel = i + firstChannel;
                    for (int j = 0; j < channelInfoList.Count; j++)
                    {
                        if (channelInfoList[j].dataIndex >= 0)
                        {
                            if (channelInfoList[j].channel == channel)
                            {
                                channelIndexes[i] = j;
                            }
                        }
                    }
                    // On this path, channelQueue is filled only when a scale queue is supported,
                    // because that is when the arrays were allocated.
                    if (functionInfo.scaleQueueSupport)
                    {
                        channelQueue[i] = (short)(channel);
                    }
                }

                // A temperature entry, marked by a mask above 0, sends its mask instead of its
                // range code when the device supports AI and TI ranges. Positions without an added
                // channel reuse the first entry's scale, so every queue slot gets a value.
                if (functionInfo.scaleQueueSupport)
                {
                    if (channelIndexes[i] >= 0)
                    {
                        if (functionInfo.supportsAiAndTiRanges && channelInfoList[channelIndexes[i]].mask > 0)
                        {
                            scaleQueue[i] = (short)(channelInfoList[channelIndexes[i]].mask);
                        }
                        else
                        {
                            scaleQueue[i] = (short)(channelInfoList[channelIndexes[i]].scale);
                        }

                    }
                    else
                    {
                        scaleQueue[i] = (short)channelInfoList[0].scale;
                    }
                }
            }

            // The hardware minimum is the default lower bound. The branches below are tried in
            // order: contiguous memory, the lookup table, a calculated rate, the hardware pacer,
            // and then software pacing.
            minScanRate = functionInfo.minHWPacedRate;
            //Determine maxScanRate
            if (functionInfo.contigMemoryRequired)
            {
                // One or two channels get the full throughput. For more channels, throughput is
                // divided by channelCount; for example, maxHWPacedRate 50000 with maxThroughput
                // 100000 and 4 channels gives 25000.
                if (channelInfoList.Count < 3)
                {
                    //max scan rate for 1 channel
                    maxScanRate = ((float)Math.Min(functionInfo.maxHWPacedRate, functionInfo.maxThroughput));
                }
                else
                {
                    //max scan rate for 3 or more channels.
                    maxScanRate = ((float)Math.Min(functionInfo.maxHWPacedRate, functionInfo.maxThroughput / channelCount));
                }
            }
            else if (m_scanRateLookup.Count > 0)
            {

                // Get scan rate from the lookup based on the number of channels.
                m_scanRateLookup.TryGetValue(channelCount, out maxScanRate);
            }
            else if (MccDaq.RequiresScanRateCalculation(deviceType))
            {
                //Calculate the scan rate using the sample/hold timer, A/D conversion
                int[] channels = new int[channelInfoList.Count];
                // Channel numbers are passed in list order, so the calculated rate reflects the
                // order the channels were added.
                for (int i = 0; i < channels.Length; ++i)
                {
                    channels[i] = channelInfoList[i].channel;
                }
                maxScanRate = (float)MccDaq.GetCalculatedScanRate(deviceType, deviceID, channels, channels.Length);
            }
            else if (functionInfo.pacerSupport && !pacerOverride)
            {
                // A hardware-paced rate per channel is limited by both the pacer maximum and the
                // throughput shared across all slots.
                maxScanRate = ((float)Math.Min(functionInfo.maxHWPacedRate, functionInfo.maxThroughput / channelCount));
                minScanRate = functionInfo.minHWPacedRate;
            }
            else
            {
                // Software pacing: with at least one slot this equals maxSWPacedRate divided by
                // channelCount. For example, 1000 with 4 channels gives 250.
                maxScanRate = ((float)Math.Min(functionInfo.maxSWPacedRate, functionInfo.maxSWPacedRate / channelCount));
                minScanRate = functionInfo.minSWPacedRate;
            }
            // Clamps the range so minScanRate never exceeds maxScanRate.
            if (minScanRate > maxScanRate)
            {
                minScanRate = maxScanRate;
            }
        }

        /// <summary>
        /// Translates the trigger's type and sense into a driver trigger code. Digital triggers use
        /// gate, level and edge senses, and every other type uses the level, hysteresis and window
        /// senses. A sense not handled for its type leaves the code at 0. Both thresholds are
        /// passed as 0.
        /// </summary>
        protected void SetTrigger(Trigger trigger)
        {
            // The value that stays in place when the sense has no case in the switch for this
            // trigger type.
            int triggerType = 0;
            ushort lowThreshold = 0;
            ushort highThreshold = 0;

            if (trigger.TriggerType == TriggerType.Digital)
            {
                switch (trigger.TriggerSense)
                {
                    case TriggerSense.GateHigh:
                        triggerType = (int)MccDaq.TriggerType.TrigGtHi;
                        break;
                    case TriggerSense.GateLow:
                        triggerType = (int)MccDaq.TriggerType.TrigGtLo;
                        break;
                    case TriggerSense.TrigHigh:
                        triggerType = (int)MccDaq.TriggerType.TrigHi;
                        break;
                    case TriggerSense.TrigLow:
                        triggerType = (int)MccDaq.TriggerType.TrigLo;
                        break;
                    case TriggerSense.EdgeRising:
                        triggerType = (int)MccDaq.TriggerType.TrigPosEdge;
                        break;
                    case TriggerSense.EdgeFalling:
                        triggerType = (int)MccDaq.TriggerType.TrigNegEdge;
                        break;
                }
            }
            else
            {
                switch (trigger.TriggerSense)
                {
                    case TriggerSense.LevelAbove:
                        triggerType = (int)MccDaq.TriggerType.TrigAbove;
                        break;
                    case TriggerSense.LevelBelow:
                        triggerType = (int)MccDaq.TriggerType.TrigBelow;
                        break;
                    case TriggerSense.GateNegativeHysteresis:
                        triggerType = (int)MccDaq.TriggerType.TrigNegHysteresis;
                        break;
                    case TriggerSense.GatePositiveHysteresis:
                        triggerType = (int)MccDaq.TriggerType.TrigPosHysteresis;
                        break;
                    case TriggerSense.GateAbove:
                        triggerType = (int)MccDaq.TriggerType.TrigAboveHysteresis;
                        break;
                    case TriggerSense.GateBelow:
                        triggerType = (int)MccDaq.TriggerType.TrigBelowHysteresis;
                        break;
                    case TriggerSense.GateInWindow:
                        triggerType = (int)MccDaq.TriggerType.TrigInsideHysteresis;
                        break;
                    case TriggerSense.GateOutWindow:
                        triggerType = (int)MccDaq.TriggerType.TrigOutsideHysteresis;
                        break;
                }
            }
            ulSynchronizer.SetTrigger(deviceID, triggerType, lowThreshold, highThreshold);
        }

        /// <summary>
        /// Start the A/D subsystem with the specified scan rate.
        /// </summary>
        /// <param name="scanRate">
        /// Requested scan rate per channel. The scan rate over all the channels 
        /// is calculated as scanRate * numberOfChannels.
        /// </param>
        /// <param name="numberOfScans">
        /// The number of data samples to collect for each of the added
        /// PortInfo objects in the transfer buffer. If specified as zero, the A/D subsytem
        /// will acquire data indefinitely in continuous mode.
        /// </param>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            if (!CheckChannelList())
            {
                return;
            }

            // Records which managed thread started the scan.
            startingThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

            // The base Start runs first and may change scanRate through the ref parameter before
            // it is stored below.
            base.Start(ref scanRate, numberOfScans);

            // The mutex name depends only on the device ID, formatted with the invariant culture,
            // so every controller for the same device shares it. WaitOne with a zero timeout does
            // not block; if the mutex is held, the call reports AlreadyActive and starts nothing.
            taskMutex = new System.Threading.Mutex(false, "MCC-Daq AiScan Dev#" + deviceID.ToString(System.Globalization.CultureInfo.InvariantCulture));

            if (!taskMutex.WaitOne(0, true))
            {
                status = MccDaq.Status.Error;
                errorCode = (int)ErrorInfo.ErrorCode.AlreadyActive;
                return;
            }

            // The per-channel rate is stored before rounding, so the software path can reuse the
            // exact value.
            this.scanRate = scanRate;

            //Round the scan rate f to an integer for the ulScan call.
            daqScanRate = (int)Math.Round(this.scanRate);

            if (functionInfo.pacerSupport && !pacerOverride)
            {
                //Round the scan rate f to an integer for the ulScan call.
                if (this.scanRate < 100 && functionInfo.supportsHiResRate)
                {
                    //if hi res rates are supported and less than 100 samples/s per channel are used.
                    daqScanRate = (int)Math.Round(1000 * this.scanRate);
                }
                else
                {
                    daqScanRate = (int)Math.Round(this.scanRate);
                }

                //Calculate the number of samples for double buffering.
                if (numberOfScans > 0)
                {
                    //Samples to acquire in finite mode.
                    options = MccDaq.Options.Background;
                    // A finite scan stores every sample, for example 1000 scans times 4 channels
                    // gives 4000.
                    totalCount = numberOfScans * channelCount;
                }
                else
                {
                    //Buffer size in continuous mode.
                    options = MccDaq.Options.Continuous | MccDaq.Options.Background | MccDaq.Options.ConvertData;

                    // Sizes the circular buffer in whole packets from the larger of the rate and
                    // the minimum buffer size. For example, rate 1000, packet size 64 and 4
                    // channels give ceil(1000 / 256), which is 4 packets. The non-contiguous size
                    // is then 32 * 4 * 64 * 4 = 32768 samples.
                    int numberOfPackets;

                    if (daqScanRate <= functionInfo.minBufferSize)
                    {
                        numberOfPackets = (int)(Math.Ceiling(functionInfo.minBufferSize / ((float)functionInfo.packetSize * channelCount)));
                    }
                    else
                    {
                        numberOfPackets = (int)(Math.Ceiling(daqScanRate / ((float)functionInfo.packetSize * channelCount)));
                    }
                    if (functionInfo.contigMemoryRequired)
                    {
                        // Contiguous buffers use 8 times the packet total instead, capped at 4 *
                        // channelCount * 1048576 samples.
                        totalCount = 8 * (numberOfPackets * functionInfo.packetSize * channelCount);
                        totalCount = Math.Min(4 * channelCount * 1048576, totalCount);
                    }
                    else
                    {
                        totalCount = 1 * 32 * (numberOfPackets * functionInfo.packetSize * channelCount);
                    }
                }
                // Stops any background Ai operation on the device before the buffer is
                // reallocated.
                ulSynchronizer.StopBackground(deviceID, functionType);

                // Allocate the buffer.
                if (functionInfo.winBufAllocSize == 64)
                {
                    memory.Allocate64(totalCount);
                }
                else if (functionInfo.winBufAllocSize == 32)
                {
                    memory.Allocate32(totalCount);
                }
                else
                {
                    memory.Allocate(totalCount);
                }

                //Load the channel and scale queues for devices that support channel and scale queues.
                if (functionInfo.channelQueueSupport || functionInfo.scaleQueueSupport)
                {
                    // The full queue is loaded only when the channels are out of order or the
                    // scales differ. Otherwise, a count of 0 is passed.
                    if (channelQueueRequired || scaleQueueRequired)
                    {
                        ulSynchronizer.LoadQueue(deviceID, channelQueue, scaleQueue, channelCount);
                    }
                    else
                    {
                        ulSynchronizer.LoadQueue(deviceID, channelQueue, scaleQueue, 0);
                    }
                }


                if (functionInfo.supportsAiAndTiRanges)
                {
                    // Reads a device configuration value into m_tempScale.
                    MccDaq.GetConfig(2, deviceID, 0, 280, ref m_tempScale);
                }

                //Check for startTrigger and add it to the options bitmask.
                if (startTrigger.TriggerType != 0)
                {
                    if (functionInfo.routingSupport)
                    {
                        ulSynchronizer.SelectSignal(deviceID, MccDaq.Direction.SignalIn, MccDaq.Signal.StartTrig, startTrigger.Connection, 0);
                    }
                    SetTrigger(startTrigger);
                    options = options | MccDaq.Options.ExtTrigger;
                }

                //Check for burstMode and add it to the options bitmask.
                if (burstMode && functionInfo.burstSupport)
                {
                    options = options | MccDaq.Options.BurstMode;
                }

                //Check for external clock and add it to the options bitmask.
                if (externalClock)
                {
                    options = options | MccDaq.Options.ExtClock;
                }

                if (m_scaleData)
                {
                    options = options | MccDaq.Options.ScaleData;
                }

                // This test uses the caller's scanRate, which equals this.scanRate at this point.
                // A rate below 1 per channel also adds SingleIO.
                if (functionInfo.supportsHiResRate && scanRate < 100)
                {
                    //if hi res rates are supported and less than 100 samples/s per channel are used.
                    options = options | MccDaq.Options.HiResRate;
                    if (scanRate < 1)
                    {
                        // SingleIO mode is required if scanRate per channel is less than 1
                        options = options | MccDaq.Options.SingleIO;
                    }
                }

                // SingleIO mode is required for this device type if scanRate is less than one packet per channel
                if ((deviceType == 29) && (scanRate < (channelCount * functionInfo.packetSize)))
                {
                    options = options | MccDaq.Options.SingleIO;
                }

                //Start the scan
                errorCode = ulSynchronizer.AiScan(deviceID, firstChannel, lastChannel, totalCount, ref daqScanRate, channelInfoList[0].scale, memory.Handle, options);

                //limit to max sampling rate for this device type
                if ((deviceType == 161) && (daqScanRate > maxScanRate))
                {
                    daqScanRate = (int)maxScanRate;
                }

                // On FunctionNotSupported, the scan is retried once with only the SingleIO bit
                // cleared. All other option bits are kept.
                if (errorCode == (int)ErrorInfo.ErrorCode.FunctionNotSupported)
                {
                    //SingleIO mode is not required if scanRate is greater than or equal to 1 and if it is requested

                    // Resetting the SingleIO mode flag from options
                    int intOptions = (int)options;
                    intOptions = intOptions & (~((int)MccDaq.Options.SingleIO));
                    options = (MccDaq.Options)intOptions;

                    // calling ulSynchronizer.AiScan again
                    errorCode = ulSynchronizer.AiScan(deviceID, firstChannel, lastChannel, totalCount, ref daqScanRate, channelInfoList[0].scale, memory.Handle, options);
                }

                // On failure, TaskRunning stays false, so Stop will not try to release the mutex
                // that is released here.
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                {
                    status = MccDaq.Status.Error;
                    ulSynchronizer.StopBackground(deviceID, functionType);
                    taskMutex.ReleaseMutex();
                }
                else
                {
                    // The start time is taken after AiScan returns. Devices that need parity add a
                    // fixed offset of 0.002.
                    scanStartTime = Utility.GetCurrentTime();
                    if (functionInfo.chanParityRequired)
                    {
                        scanStartTime += 0.002;  // adding delay for some internal processing before actual scan starts.
                    }

                    // Reports the rate the driver actually accepted back to the caller as samples
                    // per second per channel, dividing by 1000 when the thousandths form was used.
                    if (functionInfo.supportsHiResRate && scanRate < 100)
                    {
                        scanRate = daqScanRate / 1000.0f;
                    }
                    else
                    {
                        scanRate = daqScanRate;
                    }
                    // The first index read becomes the baseline for UpdateStatus, which counts
                    // scans from the changes after it.
                    errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);
                    previousIndex = currentIndex;
                    TaskRunning = true;
                }
            }
            else
            {
                //Preallocate the transfer buffer.
                dataBufferInXfer = new float[channelCount];

                totalCount = channelCount; //Single scan per channel not bursting mode.

                //Create the triggered scan loop and triggered scan pacer threads.
                scanLoop = new System.Threading.Thread(ScanLoopThread);
                scanPacer = new System.Threading.Thread(ScanPacerThread);

                //Read in the first set of data values.
                for (int i = 0; i < channelCount; i++)
                {
                    channelInfo = channelInfoList[i];
                    dataBufferInXfer[i] = GetAiValue(channelInfo);
                }

                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                {
                    status = MccDaq.Status.Error;
                    taskMutex.ReleaseMutex();
                }
                else
                {
                    scanRate = this.scanRate;

                    if (!pacerThreadSleepTimeOverride)
                    {
                        // The thread sleeps for half a sample period in milliseconds, capped at
                        // 1000. For example, a rate of 10 gives 50 ms, a rate of 0.25 would give
                        // 2000 and is capped at 1000, and 1000 gives 0.
                        pacerThreadSleepTime = Math.Min(1000, (int)(1000.0f / (2 * scanRate)));
                    }

                    // TaskRunning is set before the threads start, because ScanLoopThread exits as
                    // soon as it reads false.
                    TaskRunning = true;
                    status = MccDaq.Status.Running;
                    scanLoop.Start();
                    scanStartTime = Utility.GetCurrentTime();
                    scanPacer.Start();
                }
            }
            // Set on every path that got past the mutex check, including the failure paths.
            initialized = true;
        }

        /// <summary>
        /// Stop the A/D subsystem.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Stop()
        {
            // Only acts while a task is running, so the mutex from Start is released exactly once.
            if (TaskRunning)
            {
                // Clearing TaskRunning first ends ScanLoopThread's loop.
                TaskRunning = false;

                // Forcing Running makes the wait loop below run at least once.
                status = MccDaq.Status.Running;

                if (functionInfo.pacerSupport && !pacerOverride)
                {
                    int currentCount = 0;
                    int currentIndex = 0;
                    int returnCode;

                    //Stop the scan.
                    returnCode = ulSynchronizer.StopBackground(deviceID, functionType);

                    //Wait until the A/D task displays a value
                    //that indicates the scan is done.
                    while (status == MccDaq.Status.Running)
                    {
                        // If StopBackground returned a dead-device code, polling is skipped and
                        // the device is treated as idle, which ends the loop.
                        if (IsDeadDeviceErrorCode(returnCode))
                        {
                            // assume the device has gone idle.
                            status = MccDaq.Status.Idle;
                        }
                        else
                        {
                            ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, MccDaq.FunctionType.Ai);
                        }
                    }
                    // Any nonzero code from StopBackground is reported as an error after the loop
                    // ends.
                    if (returnCode != (int)ErrorInfo.ErrorCode.NoErrors)
                    {
                        status = MccDaq.Status.Error;
                    }
                }
                else
                {
                    //Wait until the A/D threads displays
                    //that indicates the scan is done.
                    scanLoop.Join();
                    scanLoop = null;

                    scanPacer.Join();
                    scanPacer = null;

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

            // On the hardware path, counts come from driver status. Otherwise, status follows the
            // last error and TaskRunning.
            if (functionInfo.pacerSupport && !pacerOverride)
            {
                errorCode = ulSynchronizer.GetStatus(deviceID, ref status, ref currentCount, ref currentIndex, functionType);
                if ((options & MccDaq.Options.Continuous) == 0)
                {
                    // A finite scan that is idle (status 0) with no error is complete, so the full
                    // count is reported. Otherwise, the count is samples so far divided by
                    // channels; for example, 2050 samples with 4 channels gives 512.
                    if (((short)status == 0) && (errorCode == 0))
                    {
                        scanCount = totalCount / channelCount;
                    }
                    else
                    {
                        scanCount = currentCount / channelCount;
                    }
                }
                else
                {
                    // A continuous scan advances scanCount by how far the buffer index moved. The
                    // very first index counts whole scans up to and including it: index 7 with 4
                    // channels adds 2. A wrap adds totalCount; for example, previous 4000 and
                    // current 96 in a 4096 buffer with 4 channels adds 48. While scanPostSync is
                    // set, one change is skipped and the flag is cleared.
                    if (currentIndex != previousIndex)
                    {
                        if (!scanPostSync && currentIndex != -1)
                        {
                            if (previousIndex == -1)
                            {
                                scanCount += ((currentIndex) / channelCount) + 1;
                            }
                            else if (currentIndex < previousIndex)
                            {
                                scanCount += ((currentIndex - previousIndex + totalCount) / channelCount);
                            }
                            else
                            {
                                scanCount += ((currentIndex - previousIndex) / channelCount);
                            }
                        }
                        else
                        {
                            scanPostSync = false;
                        }
                        previousIndex = currentIndex;
                    }
                }
                // A failing GetStatus overrides whatever status the driver returned.
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                {
                    status = MccDaq.Status.Error;
                }
            }
            else if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
            {
                status = MccDaq.Status.Error;
            }
            else
            {
                status = TaskRunning ? MccDaq.Status.Running : MccDaq.Status.Idle;
            }
            // The base update runs after this class has set scanCount and status.
            base.UpdateStatus();
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override unsafe void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            if (!CheckChannelList())
            {
                return;
            }

            // Reads channelCount consecutive samples starting at scanIndex and writes each to its
            // entry's dataIndex in scanData. scanIndex advances even for positions marked -1 and
            // wraps to 0 at totalCount, keeping reads aligned with the buffer layout.
            if (functionInfo.pacerSupport && !pacerOverride)
            {
                // In this branch m_scaleData is always true, because ProcessChannels sets it
                // exactly when the width is 64.
                if (functionInfo.winBufAllocSize == 64)
                {
                    // check to see if the data was scaled, if so, pick out the temperature and convert it to the proper scale.
                    if (m_scaleData)
                    {
                        double* readBuffer64 = (double*)memory.Handle;
                        for (int i = 0; i < channelCount; i++)
                        {
                            if (channelIndexes[i] >= 0)
                            {
                                channelInfo = channelInfoList[((int)(channelIndexes[i]))];
                                // A mask above 0 marks a temperature channel. Its value is
                                // converted from the device scale in m_tempScale to the scale the
                                // channel asked for.
                                if (channelInfo.mask > 0)
                                {
                                    scanData[channelInfo.dataIndex] = ConvertTemperature((float)readBuffer64[scanIndex], m_tempScale, channelInfo.scale);
                                }
                                else
                                {
                                    scanData[channelInfo.dataIndex] = (float)readBuffer64[scanIndex];
                                }
                            }
                            if (scanIndex + 1 >= totalCount)
                            {
                                scanIndex = 0;
                            }
                            else
                            {
                                scanIndex += 1;
                            }
                        }
                    }
                }
                else if (functionInfo.winBufAllocSize == 32)
                {
                    int* readBuffer32 = (int*)memory.Handle;
                    for (int i = 0; i < channelCount; i++)
                    {
                        if (channelIndexes[i] >= 0)
                        {
                            channelInfo = channelInfoList[((int)(channelIndexes[i]))];
                            //If only recording raw data, don't scale - just pass the number through the channelInfo.
                            if (dataFormat == DataFormat.Scaled)
                            {
                                // Maps a raw count from 0..maxCount linearly onto the channel's
                                // limits. For example, with limits -10 and 10, maxCount 65535 and
                                // raw 49151, the result is 20 * 49151 / 65535 - 10, which is about
                                // 5.0.
                                scanData[channelInfo.dataIndex] = (float)(channelInfo.upperLimit - channelInfo.lowerLimit) * readBuffer32[scanIndex] / functionInfo.maxCount + channelInfo.lowerLimit;
                            }
                            else
                            {
                                scanData[channelInfo.dataIndex] = readBuffer32[scanIndex];
                            }
                        }
                        if (scanIndex + 1 >= totalCount)
                        {
                            scanIndex = 0;
                        }
                        else
                        {
                            scanIndex += 1;
                        }
                    }
                }
                else
                {
                    ushort* readBuffer16 = (ushort*)memory.Handle;
                    for (int i = 0; i < channelCount; i++)
                    {
                        if (channelIndexes[i] >= 0)
                        {
                            channelInfo = channelInfoList[((int)(channelIndexes[i]))];
                            //If only recording raw data, don't scale - just pass the number through the channelInfo.
                            if (dataFormat == DataFormat.Scaled)
                            {
                                // Same linear mapping as the 32-bit branch, applied to unsigned
                                // 16-bit samples.
                                scanData[channelInfo.dataIndex] = (float)(channelInfo.upperLimit - channelInfo.lowerLimit) * readBuffer16[scanIndex] / functionInfo.maxCount + channelInfo.lowerLimit;
                            }
                            else
                            {
                                scanData[channelInfo.dataIndex] = readBuffer16[scanIndex];
                            }
                        }
                        if (scanIndex + 1 >= totalCount)
                        {
                            scanIndex = 0;
                        }
                        else
                        {
                            scanIndex += 1;
                        }
                    }
                }

                // readCount counts scans consumed and scanCount counts scans produced. Their
                // difference is used for overrun detection below.
                readCount += 1;

                //Calculate scan recycles.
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

                //Calculate read recycles.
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

                checkScanCount = (long)scanCount + (checkScanRecycle ? Int32.MaxValue : 0);
                checkReadCount = (long)readCount + (checkReadRecycle ? Int32.MaxValue : 0);

                // An overrun is flagged when production leads consumption by more than one buffer
                // of scans; for example, totalCount 32768 with 4 channels allows a lead of 8192.
                if ((checkScanCount - checkReadCount) > (totalCount / channelCount))
                {
                    //Overrun error if the A/D buffer pointer is more
                    //than a full buffer ahead of the read pointer.
                    bufferOverrun = true;
                }
                else
                {
                    bufferOverrun = false;
                }
            }
            else
            {
                // The software path copies the latest polled values by position and never reports
                // an overrun.
                int i;
                for (i = 0; i < channelCount; i++)
                {
                    if (channelIndexes[i] >= 0)
                    {
                        scanData[channelInfoList[((int)(channelIndexes[i]))].dataIndex] = dataBufferInXfer[i];
                    }
                }
                bufferOverrun = false;
            }
        }

        /// <summary>
        /// Converts between the three scale codes using 1.8 and 0.5555556 (5/9) with a 273 offset.
        /// For example, 25 C gives 77 F, and 300 K gives 27 C. When both scales are the same, or
        /// either code is not recognized, the value is returned unchanged.
        /// </summary>
        protected float ConvertTemperature(float value, int convertFromScale, int convertToScale)
        {
            if (convertFromScale == ScaleCelsius && convertToScale == ScaleFahrenheit)
            {
                return (1.8f * value + 32f);
            }
            else if (convertFromScale == ScaleCelsius && convertToScale == ScaleKelvin)
            {
                return (value + 273f);
            }
            else if (convertFromScale == ScaleFahrenheit && convertToScale == ScaleCelsius)
            {
                return (0.5555556f * (value - 32f));
            }
            else if (convertFromScale == ScaleFahrenheit && convertToScale == ScaleKelvin)
            {
                return (0.5555556f * (value - 32f) + 273f);
            }
            else if (convertFromScale == ScaleKelvin && convertToScale == ScaleCelsius)
            {
                return (value - 273f);
            }
            else if (convertFromScale == ScaleKelvin && convertToScale == ScaleFahrenheit)
            {
                return (1.8f * (value - 273f) + 32f);
            }
            else
            {
                return value;
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void ScanLoopThread()
        {
            while (TaskRunning)
            {
                for (int i = 0; i < channelCount; i++)
                {
                    if (!TaskRunning)
                    {
                        //Abort the loop when tasks stop.
                        break;
                    }
                    channelInfo = channelInfoList[i];

                    dataBufferInXfer[i] = GetAiValue(channelInfo);
                }

                System.Threading.Thread.Sleep(pacerThreadSleepTime);
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private float GetAiValue(MccDaq.ChannelInfo channelInfo)
        {
            long rawValue = 0;
            float convertedValue = 0;
            bool returnTempAsFloat = false;
            if (functionInfo.supportsAiAndTiRanges)
            {
                if (channelInfo.mask > 0)
                {
                    errorCode = ulSynchronizer.Tin(deviceID, channelInfo.channel, channelInfo.scale, out convertedValue, MccDaq.Options.Default);
                    returnTempAsFloat = true;
                }
                else
                {
                    errorCode = ulSynchronizer.AIn32(deviceID, channelInfo.channel, channelInfo.scale, out rawValue, MccDaq.Options.Default);
                }
            }
            else
            {
                errorCode = ulSynchronizer.AIn(deviceID, channelInfo.channel, channelInfo.scale, out rawValue);
            }
            if (returnTempAsFloat)
            {
                return convertedValue;
            }
            else
            {
                if (dataFormat == DataFormat.Scaled)
                {
                    return (((float)(channelInfo.upperLimit - channelInfo.lowerLimit)) * rawValue / functionInfo.maxCount + channelInfo.lowerLimit);
                }
                else
                {
                    return rawValue;
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            timedOut = false;
            if (!CheckChannelList())
            {
                return;
            }

            if (TaskRunning)
            {
                status = MccDaq.Status.Error;
                errorCode = (int)ErrorInfo.ErrorCode.AlreadyActive;
                return;
            }

            taskMutexList.Clear();
            int i;
            for (i = 0; i < channelCount; i++)
            {
                taskMutex = new System.Threading.Mutex(false, "MCC-Daq AiScan Dev#" + deviceID.ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (!taskMutex.WaitOne(0, true))
                {
                    for (int j = 0; j < taskMutexList.Count; j++)
                    {
                        taskMutexList[j].ReleaseMutex();
                    }
                    taskMutexList.Clear();
                    status = MccDaq.Status.Error;
                    errorCode = (int)ErrorInfo.ErrorCode.AlreadyActive;
                    return;
                }
                taskMutexList.Add(taskMutex);
            }

            float x;
            long tickCount;
            long startTickCount;
            // DateTime ticks are 100 ns, so 10000 ticks are 1 ms and timeOutValue is taken in
            // milliseconds; for example, 50 becomes 500000 ticks.
            long lTimeOutValue = 10000 * (long)timeOutValue;

            for (i = 0; i < channelCount; i++)
            {
                startTickCount = DateTime.Now.Ticks;
                // Each entry is reached through channelIndexes, and the timeout measures only this
                // one read.
                channelInfo = channelInfoList[channelIndexes[i]];
                x = GetAiValue(channelInfo);
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                { //Break on first error.
                    scanCount = 0;
                    status = MccDaq.Status.Error;
                    for (int j = 0; j < taskMutexList.Count; j++)
                    {
                        taskMutexList[j].ReleaseMutex();
                    }
                    taskMutexList.Clear();
                    return;
                }
                scanData[i] = x;

                // scanIndex cycles through 0 to channelCount - 1 here.
                if (scanIndex + 1 >= channelCount)
                {
                    scanIndex = 0;
                }
                else
                {
                    scanIndex += 1;
                }

                scanCount = 1;
                status = MccDaq.Status.Idle;
                tickCount = DateTime.Now.Ticks;
                // A timeout of zero or less disables the check. Otherwise, the loop stops after
                // the first read that took longer than the limit.
                if (timeOutValue <= 0)
                {
                    timedOut = false;
                }
                else if (tickCount - startTickCount > lTimeOutValue)
                {
                    timedOut = true;
                }
                else
                {
                    timedOut = false;
                }
                if (timedOut)
                { //Stop polling if timed out.
                    break;
                }
            }
            for (int j = 0; j < taskMutexList.Count; j++)
            {
                taskMutexList[j].ReleaseMutex();
            }
            taskMutexList.Clear();
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
            errorCode = (int)ErrorInfo.ErrorCode.NoErrors;

            if (!MccDaq.DeviceDetected(deviceID, false))
            {
                errorCode = (int)ErrorInfo.ErrorCode.BadBoardType;
                status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.AiChannel)
            {
                //Function type don't match.
                errorCode = (int)ErrorInfo.ErrorCode.BadPortType;
                status = MccDaq.Status.Error;
                return;
            }

            if (!FunctionSupported(MccDaq.SupportMask.AiSupport))
            {
                errorCode = (int)ErrorInfo.ErrorCode.InterfaceNotSupported;
                status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.channel < 0 || channelInfo.channel > functionInfo.numberOfChannels - 1)
            {
                //Channel number out of range.
                errorCode = (int)ErrorInfo.ErrorCode.BadPortType;
                status = MccDaq.Status.Error;
                return;
            }

            MccDaq.ResourceInfo rangeInfo = GetRangeInfoFromLimits(channelInfo.requestedUpperLimit, channelInfo.requestedLowerLimit);
            channelInfo.scale = rangeInfo.code;
            channelInfo.lowerLimit = rangeInfo.lowerLimit;
            channelInfo.upperLimit = rangeInfo.upperLimit;

            //If the subsystem supports a channel queue, any channel may be added, otherwise, they must
            //be added in order with no gaps, and the last added channel must be one more than the previous.
            //Additionally, all the ranges must be identical.
            if (functionInfo.channelQueueSupport)
            {
                // With a queue, any order is accepted, and only duplicate channel numbers are
                // rejected.
                for (int i = 0; i < channelInfoList.Count; i++)
                {
                    if (channelInfoList[i].channel == channelInfo.channel)
                    {
                        //No duplicates
                        errorCode = (int)ErrorInfo.ErrorCode.BadPortConfig;
                        status = MccDaq.Status.Error;
                        return;
                    }
                }
                channelInfo.dataIndex = channelInfoList.Count;
                channelInfoList.Add(channelInfo);
            }
            else
            {
                // Without a queue, every channel must request the same limits, and each must be
                // exactly one above the last channel added. For example, after 2 and 3, adding 4
                // is accepted, while adding 5 gives BadChannel. The first channel may be any valid
                // number.
                for (int i = 0; i < channelInfoList.Count; i++)
                {
                    if (channelInfoList[i].channel == channelInfo.channel)
                    {
                        //No duplicates
                        errorCode = (int)ErrorInfo.ErrorCode.BadPortConfig;
                        status = MccDaq.Status.Error;
                        return;
                    }

                    if (channelInfoList[i].requestedUpperLimit != channelInfo.requestedUpperLimit)
                    {
                        errorCode = (int)ErrorInfo.ErrorCode.BadRange;
                        status = MccDaq.Status.Error;
                        return;
                    }

                    if (channelInfoList[i].requestedLowerLimit != channelInfo.requestedLowerLimit)
                    {
                        errorCode = (int)ErrorInfo.ErrorCode.BadRange;
                        status = MccDaq.Status.Error;
                        return;
                    }
                }

                if ((channelInfoList.Count > 0))
                {
                    if (channelInfo.channel - channelInfoList[channelInfoList.Count - 1].channel != 1)
                    {
                        //Channels must be added in contiguous order.
                        errorCode = (int)ErrorInfo.ErrorCode.BadChannel;
                        status = MccDaq.Status.Error;
                        return;
                    }
                }
                channelInfo.dataIndex = channelInfoList.Count;
                channelInfoList.Add(channelInfo);
            }
        }

        #endregion Methods
    }
}
