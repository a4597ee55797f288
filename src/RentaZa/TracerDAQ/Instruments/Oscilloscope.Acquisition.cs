/*
 * Runs the oscilloscope's internal acquisition, from starting the DAQ module to handing finished
 * frames to the display. DaqModuleHandler holds the DAQ mutex for its whole run and starts the
 * module at a rate derived from the timebase. It then reads one scan at a time, thins and
 * probe-scales the scans, and packs them into freshData blocks of transferLimit scans. Each full
 * block goes to ProcessNewChannelData through DynamicInvoke, under refreshMutex. That method
 * writes the block into per-channel ring buffers, runs the trigger search or free-runs, and
 * rotates triggered frames so the trigger sits at the chosen position. It then runs measurements
 * and copies the result into dataBufferClone with a snapshot of the settings used.
 * ShouldProcessFurther guards every acquisition loop, so clearing any one of its conditions ends
 * the run.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using System.Diagnostics;

using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class Oscilloscope : Graph, IOwner
    {
        #region Declaration
        /// <summary>
        /// A channel counts as a trigger source only when it is both allowed and enabled as a
        /// trigger; either check failing returns false.
        /// </summary>
        protected override bool ChannelTriggerActive(int channelIndex)
        {
            if (this.ChannelTriggerAllowed(channelIndex) && this.ChannelTriggerEnabled(channelIndex))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The external trigger is active only when External is the selected trigger source and the
        /// DAQ filter settings allow it (allowHT).
        /// </summary>
        protected override bool ExternalTriggerActive()
        {
            if ((triggerSource == TriggerSource.External) && (daqSettings.filter.allowHT))
                return true;
            else
                return false;
        }

        #endregion
        /// <summary>
        /// This method receives (scan-wise) data from the scanning DAQ Module, processes that data
        /// by identifying buffers and invokes ProcessNewChannelData() to update the GUI.  As the scanning
        /// continues, this method loops waiting for scan requests to be satisfied and data becomes
        /// available.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void DaqModuleHandler()
        {
            #region Initialization
            AcquireDaqMutex();        //Mutual Exclusion
            // The early return must release the mutex itself, because the release at the end of
            // the method is skipped.
            if (!ShouldProcessFurther(Status.Running))
            {
                ReleaseDaqMutex();
                return;
            }
            // ProcessScale is run first so that scaleFactor is current before it is used to derive
            // the scan rate.
            timebase.ProcessScale(0f);
            // With maxCountPerScreen = 1000 and scaleFactor = 10, the requested rate is 1000 * 10
            // / 2 = 5000 scans per second.
            scanRate = (float)maxCountPerScreen * timebase.scaleFactor / (float)2;
            // The request is clamped into the module's [min, max] scan-rate range before Start is
            // called.
            float scanRateToRun = Math.Min(daqSettings.moduleClone.GetMaxScanRate(),
                                   Math.Max(scanRate, daqSettings.moduleClone.GetMinScanRate()));
            // When the rate times the channel count exceeds the module maximum, the rate is
            // rounded down to a whole number.
            if ((scanRateToRun * channelGroup.numberOfChannels) > daqSettings.moduleClone.GetMaxScanRate())
                scanRateToRun = (float)Math.Floor(scanRateToRun);
            // Start takes the rate by ref, so scanRateToRun holds the rate the module actually
            // accepted afterwards.
            daqModuleStatus = daqSettings.moduleClone.Start(ref scanRateToRun);

            if (ShouldProcessFurther(daqModuleStatus.Status))
            {
                // scanRate is only ever lowered to the accepted rate. This keeps scanRateToRun /
                // scanRate at 1 or more for the thinning ratio below.
                if (scanRateToRun < scanRate)
                    scanRate = scanRateToRun;
                // This mirrors the formula used for scanRate, so an unchanged rate gives
                // maxCountPerScreen + 1. For example, 2 * 5000 / 10 + 1 = 1001, capped to 1000. If
                // the module only accepted 2000, the result is 401 scans.
                int scanLimit = (int)(2f * scanRate / timebase.scaleFactor);
                scanLimit++;
                dataBufferLength = Math.Min(maxCountPerScreen, scanLimit);

                int rotor = 0;
                // transferLimit is the number of scans per block handed to ProcessNewChannelData.
                // For example, scanRate 2000 and refreshTime 0.1 give 200 scans. The value is
                // never more than dataBufferLength and never less than 1.
                int transferLimit = Math.Max(1, (int)Math.Min(dataBufferLength, scanRate * refreshTime));
                int actualGetScanCount = 0;
                int maxGetScanCount = 0;
                int previousScanCount = 0;
                // isWrapAvailable marks that the local read counter has wrapped past
                // Int32.MaxValue. isDaqModuleStatusErrorOccurred marks that the module's ScanCount
                // went backwards first. Adding Int32.MaxValue to the side that wrapped keeps the
                // two counts comparable until the other side wraps too, which clears both flags.
                bool isWrapAvailable = false;
                bool isDaqModuleStatusErrorOccurred = false;
                Int64 scanCount;
                Int64 daqScanCount;
                bool isScaleModuleStopped = false;

                Stopwatch timeoutTimer = new Stopwatch();

                // For the primary and measure algorithms to keep up...
                float ratioToDaqOnly = scanRateToRun / scanRate;
                // cycleCount counts the scans read since the last block. ratioToDaqOnly (module
                // rate / display rate) decides how many of them are kept.
                float cycleCount = (float)0;

                // freshData is shared with ProcessNewChannelData, which reads one [channel, scan]
                // block from it per call.
                freshData = new float[channelGroup.numberOfChannelsClone, transferLimit];
                scanData = new float[channelGroup.numberOfChannelsClone];

                #endregion

                // Each pass of the outer loop waits for one new scan from the module and then
                // consumes it.
                while (ShouldProcessFurther(daqModuleStatus.Status))
                {
                    // scanCount is the number of scans already read, widened to 64 bits with the
                    // wrap offset applied.
                    scanCount = (Int64)actualGetScanCount + (isWrapAvailable ? Int32.MaxValue : 0);

                    daqModuleStatus = daqSettings.moduleClone.GetStatus();
                    // A drop in the module's ScanCount is treated as a wrap. It cancels a pending
                    // local wrap, or otherwise flags the module side as ahead.
                    if (daqModuleStatus.ScanCount < previousScanCount)
                    {
                        if (isWrapAvailable)
                        {
                            isWrapAvailable = false;
                            isDaqModuleStatusErrorOccurred = false;
                        }
                        else
                            isDaqModuleStatusErrorOccurred = true;
                    }
                    previousScanCount = daqModuleStatus.ScanCount;
                    daqScanCount = (Int64)daqModuleStatus.ScanCount + (Int64)(isDaqModuleStatusErrorOccurred ? Int32.MaxValue : 0);

                    if (ShouldProcessFurther(daqModuleStatus.Status))
                    {
                        // The timeout timer restarts for every scan, so the 1000 ms limit applies
                        // to each individual wait, not to the whole run.
                        timeoutTimer.Reset();
                        timeoutTimer.Start();
                        // Polls every 1 ms until the module reports more scans than have been
                        // read, applying the same wrap bookkeeping on each poll.
                        while ((daqScanCount <= scanCount) && ShouldProcessFurther(daqModuleStatus.Status))
                        {
                            daqModuleStatus = daqSettings.moduleClone.GetStatus();
                            if (daqModuleStatus.ScanCount < previousScanCount)
                            {
                                if (isWrapAvailable)
                                {
                                    isWrapAvailable = false;
                                    isDaqModuleStatusErrorOccurred = false;
                                }
                                else
                                    isDaqModuleStatusErrorOccurred = true;
                            }
                            System.Threading.Thread.Sleep(1);
                            previousScanCount = daqModuleStatus.ScanCount;
                            daqScanCount = (Int64)daqModuleStatus.ScanCount + (Int64)(isDaqModuleStatusErrorOccurred ? Int32.MaxValue : 0);

                            // After a second with no new scan, the status is forced to Error,
                            // which ends both loops and leads to the error report after Stop.
                            if (timeoutTimer.ElapsedMilliseconds > 1000)
                            {
                                daqModuleStatus.Status = Status.Error;
                                daqModuleStatus.ErrorCode = 3010;
                                daqModuleStatus.ErrorMessage = "The device timed out while restarting";
                                break;
                            }
                        }

                        if (ShouldProcessFurther(daqModuleStatus.Status))
                        {
                            // Reads the next scan into scanData. The module can set
                            // isScaleModuleStopped through the ref argument.
                            daqSettings.moduleClone.GetNextScanData(scanData, ref isScaleModuleStopped);
                            cycleCount++;
                            // This keeps roughly one scan in every ratioToDaqOnly. With ratio 2,
                            // scan 1 gives 1/2 (skipped), scan 2 gives 2/2 (kept, rotor becomes
                            // 1), scan 3 gives 3/4 (skipped) and scan 4 gives 4/4 (kept).
                            if ((cycleCount / (ratioToDaqOnly * (rotor + 1))) >= 1.0f) // To prevent DAQ buffer being overrun
                            {
                                // Outside Auto mode, a stop reported by the module throws away the
                                // partial block. It sets resetBuffer and resynchronizes all
                                // counters to the count returned by Synchronize.
                                if (triggerMode != TriggerMode.Auto && isScaleModuleStopped != false)
                                {
                                    System.Threading.Thread.Sleep(1);

                                    isScaleModuleStopped = false;
                                    resetBuffer = true;
                                    daqModuleStatus = daqSettings.moduleClone.Synchronize();
                                    previousScanCount = daqModuleStatus.ScanCount;
                                    actualGetScanCount = daqModuleStatus.ScanCount;
                                    maxGetScanCount = actualGetScanCount;
                                    isWrapAvailable = false;
                                    isDaqModuleStatusErrorOccurred = false;
                                    rotor = 0;
                                    cycleCount = (float)0;
                                }
                                else
                                {
                                    // An external trigger moves the status to Triggered once,
                                    // unless the status is already Stopped or Triggered.
                                    if (ExternalTriggerActive() && (activeStatus != ActiveStatus.Stopped) && (activeStatus != ActiveStatus.Triggered))
                                    {
                                        activeStatus = ActiveStatus.Triggered;
                                        debugList.Add(">> Render Status");
                                        DynamicInvoke(new SimpleDelegate(RenderStatus), new object[] { });
                                        debugList.Add("<< Render Status");
                                    }

                                    // Each value is scaled by 10 to the power of the channel's
                                    // probe setting (cast to int); a probe value of 1 multiplies
                                    // by 10.
                                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                                        freshData[i, rotor] = scanData[i] * (float)Math.Pow(10, (int)channelGroup.channel[i].probe);

                                    // When the block is full it is handed on and rotor and
                                    // cycleCount restart; otherwise the next scan goes into the
                                    // next column.
                                    if ((++rotor) >= transferLimit)
                                    {
                                        if (Instrument.m_edition == Edition.Professional)
                                        {
                                            // In the Professional edition, the current scaleModule
                                            // is copied into scaleModuleClone, and that copy gets
                                            // the raw block before display processing.
                                            scaleModuleClone = scaleModule;
                                            if (scaleModuleClone != null)
                                            {
                                                debugList.Add(">> ProcessData");
                                                scaleModuleClone.ProcessData(freshData, scanRate);
                                                debugList.Add("<< ProcessData");
                                            }
                                        }
                                        // ProcessNewChannelData reads freshData, so the block must
                                        // be complete before this call and is reused from column 0
                                        // afterwards.
                                        DynamicInvoke(new SimpleDelegate(ProcessNewChannelData), new object[] { });

                                        // After a frame completes in Ready or AutoTriggered state,
                                        // the module is resynchronized. Counting for the next
                                        // frame restarts from the ScanCount reported by
                                        // Synchronize.
                                        if (activeStatus == ActiveStatus.Ready || activeStatus == ActiveStatus.AutoTriggered)
                                        {
                                            System.Threading.Thread.Sleep(1);
                                            if (ExternalTriggerActive() && (activeStatus != ActiveStatus.Armed))
                                            {
                                                activeStatus = ActiveStatus.Armed;
                                                debugList.Add(">> Render Status");
                                                DynamicInvoke(new SimpleDelegate(RenderStatus), new object[] { });
                                                debugList.Add("<< Render Status");
                                            }
                                            daqModuleStatus = daqSettings.moduleClone.Synchronize();
                                            previousScanCount = daqModuleStatus.ScanCount;
                                            actualGetScanCount = daqModuleStatus.ScanCount;
                                            maxGetScanCount = actualGetScanCount;
                                            isWrapAvailable = false;
                                            isDaqModuleStatusErrorOccurred = false;
                                        }
                                        rotor = 0;
                                        cycleCount = (float)0;
                                    }
                                }
                            }

                            // Counts the scan just consumed. If the counter drops below its
                            // previous value, it has overflowed: this either cancels a module-side
                            // wrap flag or sets the local wrap flag.
                            actualGetScanCount++;
                            if (actualGetScanCount < maxGetScanCount)
                            {
                                if (isDaqModuleStatusErrorOccurred)
                                {
                                    isWrapAvailable = false;
                                    isDaqModuleStatusErrorOccurred = false;
                                }
                                else
                                    isWrapAvailable = true;
                            }
                            maxGetScanCount = actualGetScanCount;
                        }
                    }
                }
            }

            // Stop is reached whether Start failed, the loop ended normally or an error occurred.
            daqSettings.moduleClone.Stop();

            // A global stop skips all status and error reporting; otherwise the instrument is set
            // to Stopped and redrawn.
            if (!globalStop && (daqModuleStatus.Status != Status.Running))
            {
                this.activeStatus = ActiveStatus.Stopped;
                DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });

                if (daqModuleStatus.Status == Status.Error)
                {
                    // The DAQ mutex is not held while the error handlers run. The reacquire below
                    // keeps the single release at the end balanced.
                    ReleaseDaqMutex();

                    // Error codes 2001 to 2007 are passed on as DaqConfigErrorCodes, with an
                    // action that shows the DAQ configuration dialog.
                    if ((daqModuleStatus.ErrorCode > 2000) && (daqModuleStatus.ErrorCode < 2008))
                    {
                        DynamicInvoke(new DaqConfigErrorDelegate(OnDaqConfigErrorOccurred),
                                      new object[] { (DaqConfigErrorCodes)daqModuleStatus.ErrorCode,
                                      daqModuleStatus.ErrorMessage,
                                      ErrorAction.ShowDaqConfigDialog });
                    }
                    else if (daqModuleStatus.ErrorCode == 133)
                    {
                        // The device name for the advice text is taken as the error message up to
                        // its first space.
                        string daqDeviceNameString = daqModuleStatus.ErrorMessage.Substring(0,
                                                     daqModuleStatus.ErrorMessage.IndexOf(' '));

                        int sampleSizeInBytes = 16;
                        // The suggested size shown is maxChannels * 16 * 1024. With maxChannels =
                        // 8 that gives 128 * 1024 = 131072.
                        int valueInKBytes = (int)maxChannels * sampleSizeInBytes;
                        string errorMessage = "The Oscilloscope requires a large contiguous memory buffer for DMA.\n\n";
                        errorMessage += "It is recommended that you run InstaCal, select " + daqDeviceNameString + ", and set its\n";
                        errorMessage += "memory size to " + (valueInKBytes * 1024) + " KBytes to allow the max rate to be used\n";
                        errorMessage += "without having to reconfigure the InstaCal memory size in the future.\n";

                        OnInstrumentErrorOccurred(InstrumentErrorCodes.DMABufferTooSmall, errorMessage, ErrorAction.ShowErrorDialog);
                    }
                    else
                        DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred), new object[] { daqModuleStatus, ErrorAction.ShowErrorDialog });

                    AcquireDaqMutex();  //Reacquire the mutex to balance the above release of the mutex
                }

                // Listeners receive Idle after every non-global end of acquisition, including
                // error ends.
                RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
            }

            // This single release matches the acquire at the start of the method.
            ReleaseDaqMutex();
        }
        /// <summary>
        /// Returns true only while the module status is Running, the data source is Internal, the
        /// instrument is not Stopped, and neither daqThreadBreak nor globalStop is set. Every
        /// acquisition loop checks it on each pass.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override bool ShouldProcessFurther(Status daqStatus)
        {
            if (daqStatus != Status.Running)
                return false;
            if (dataSource != DataSource.Internal)
                return false;
            if (activeStatus == ActiveStatus.Stopped)
                return false;
            if (daqThreadBreak)
                return false;
            if (globalStop)
                return false;
            return true;
        }
        /// <summary>
        /// For each channel that is enabled with measurement on, computes max, min, mean,
        /// peak-to-peak, true RMS and frequency over the first dataBufferLength samples of
        /// dataBuffer. Every other channel has its data reset.
        /// </summary>
        protected override void ProcessInternalMeasure()
        {
            for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
            {
                if (channelGroup.channel[i].enabled && channelGroup.channel[i].measure)
                {
                    Slope edge = Slope.Rising;
                    Origin origin = Origin.NotKnown;
                    float average = 0f;
                    float max = float.MinValue;
                    float min = float.MaxValue;
                    float true_rms = 0f;
                    float square_sum = 0f;
                    float frequency = float.NaN;
                    int counts_at_rising = 0;
                    int counts_at_falling = 0;
                    float sum_positivePeriod = 0f;
                    float sum_negativePeriod = 0f;

                    float pt1 = 0f;
                    float pt2 = 0f;
                    float y1 = -1f; //Indicates pt1 not found
                    float y2 = -1f; //Indicates pt2 not found

                    // The first pass collects the extremes, the sum and the sum of squares. Mean
                    // and RMS are derived from these after the loop.
                    for (int j = 0; j < dataBufferLength; j++)
                    {
                        if (dataBuffer[i, j] > max)
                            max = dataBuffer[i, j];
                        if (dataBuffer[i, j] < min)
                            min = dataBuffer[i, j];

                        average += dataBuffer[i, j];
                        square_sum += dataBuffer[i, j] * dataBuffer[i, j];
                    }
                    origin = Origin.NotKnown;
                    average = average / dataBufferLength;
                    true_rms = (float)Math.Sqrt((double)square_sum / (double)dataBufferLength);

                    // The second pass finds mean crossings. It uses hysteresis, so noise around
                    // the mean does not count as an edge.
                    for (int j = 0; j < dataBufferLength; j++)
                    {
                        // A sample counts as low only when it is below the mean by a twentieth of
                        // the mean-to-min distance. For mean 0 and min -2, it must be at or below
                        // -0.1. The first band reached decides which edge is looked for first.
                        if (dataBuffer[i, j] <= average - (average - min) / 20)
                        {
                            if (origin == Origin.NotKnown)
                                edge = Slope.Rising;
                            origin = Origin.FromBelow;
                        }

                        if (dataBuffer[i, j] >= average + (max - average) / 20)
                        {
                            if (origin == Origin.NotKnown)
                                edge = Slope.Falling;
                            origin = Origin.From;
                        }

                        // The crossing tests look one sample ahead, so the last sample is skipped
                        // for them.
                        if (j + 1 < dataBufferLength)
                        {
                            // A rising crossing is a sample at or below the mean followed by one
                            // above it, after the signal was in the low band. The distance from
                            // the previous rising crossing is added to the positive period sum.
                            if (edge == Slope.Rising && origin == Origin.FromBelow && dataBuffer[i, j] <= average && dataBuffer[i, j + 1] > average)
                            {
                                pt2 = j;
                                if (y1 > 0)
                                {
                                    sum_positivePeriod += pt2 - y1;
                                    counts_at_rising++;
                                }
                                edge = Slope.Falling;
                                y1 = pt2;
                            }
                            // The falling case mirrors the rising one, using the high band and a
                            // downward step through the mean, and sums into the negative period
                            // sum.
                            if (edge == Slope.Falling && origin == Origin.From && dataBuffer[i, j] >= average && dataBuffer[i, j + 1] < average)
                            {
                                pt1 = j;
                                if (y2 > 0)
                                {
                                    sum_negativePeriod += pt1 - y2;
                                    counts_at_falling++;
                                }
                                edge = Slope.Rising;
                                y2 = pt1;
                            }
                        }
                    }
                    // The frequency is scanRate times the number of periods divided by their total
                    // length in samples. For example, rising crossings at 10, 60 and 110 at 1000
                    // scans/s give 1000 * 2 / 100 = 20 Hz. When both estimates exist they are
                    // averaged; when neither exists the frequency stays NaN.
                    if (sum_positivePeriod > 0f && sum_negativePeriod > 0f)
                        frequency = ((scanRate * counts_at_rising / sum_positivePeriod) + (scanRate * counts_at_falling / sum_negativePeriod)) / 2;
                    else
                    {
                        if (sum_positivePeriod > 0f)
                            frequency = scanRate * counts_at_rising / sum_positivePeriod;
                        else if (sum_negativePeriod > 0f)
                            frequency = scanRate * counts_at_falling / sum_negativePeriod;
                    }

                    channelGroup.channel[i].frequencyMeasure.Value = (float)frequency;
                    channelGroup.channel[i].maximumMeasure.Value = (float)max;
                    channelGroup.channel[i].minimumMeasure.Value = (float)min;
                    channelGroup.channel[i].meanMeasure.Value = (float)average;
                    channelGroup.channel[i].pkpkMeasure.Value = max - min;
                    channelGroup.channel[i].rmsMeasure.Value = (float)true_rms;
                }
                else
                    channelGroup.channel[i].ResetData();
            }
        }
        /// <summary>
        /// Takes one freshData block and merges it into the ring buffers, either through the
        /// trigger state machine or in free-run. When a frame is ready, it runs the measurements
        /// and publishes the frame to dataBufferClone.
        /// </summary>
        protected override void ProcessNewChannelData()
        {
            debugList.Add(">> ProcessNewChannelData");
            // Returning before refreshMutex is taken means no release is needed on this path.
            if (globalStop)
                return;

            // Everything from here on runs under refreshMutex, and each exit below releases it.
            refreshMutex.WaitOne();
            bool isDataBufferReady = false;

            // On a reset or before the first display copy exists, the counts and trigger state are
            // cleared. dataBuffer is also reallocated if its shape no longer fits.
            if (resetBuffer || dataBufferClone == null)
            {
                scanCount = 0; scanCountClone = 0;
                if (Instrument.m_edition == Edition.Professional)
                {
                    for (int i = 0; i < this.maxChannels; i++)
                        channelGroup.channel[i].ResetData();
                }
                triggerConditionMet = false;
                trigOrigin = Origin.NotKnown;
                triggerChannelIndex = (int)triggerSourceClone;
                triggerDataMaximum = float.MinValue;
                triggerDataMinimum = float.MaxValue;
                dataBufferIndex = new int[channelGroup.numberOfChannelsClone];
                // Any exception from the allocation stops the instrument, forces a reset on the
                // next call and reports the estimated size.
                try
                {
                    if ((dataBuffer == null) ||
                        (dataBuffer.GetLength(0) != channelGroup.numberOfChannelsClone) ||
                        (dataBuffer.GetLength(1) < dataBufferLength))
                    {
                        dataBuffer = new float[channelGroup.numberOfChannelsClone, dataBufferLength];
                    }
                }
                catch
                {
                    if (activeStatus != ActiveStatus.Stopped)
                    {
                        this.activeStatus = ActiveStatus.Stopped;
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                    }
                    FastRefreshGraphics();
                    dataBuffer = null;
                    resetBuffer = true;
                    // The estimate is dataBufferLength * (channels + 2) / 256 kB. For example,
                    // 1,000,000 samples with 2 channels gives 15625 kB.
                    errorMessage = "Memory Allocation Error.\n\nError Message: "
                                 + string.Format(CultureInfo.InvariantCulture, "Data buffer too big ({0:0}kB).\n\n", 
                                   (long)dataBufferLength * (long)(channelGroup.numberOfChannelsClone + 2) / 256)
                                 +"Please reduce the measurement time span or the scan rate in such manner\nthe ((NumberOfChannels + 2) * ScanTimeSpan * ScanRate / 256)kB would be\nreasonable less than the amount of the free memory in your system.";
                    OnTryCatchErrorOccurred(errorMessage, ErrorAction.ShowErrorDialog);
                    refreshMutex.ReleaseMutex();
                    return;
                }
            }

            bool readyForCloning = false;
            // scaleFactorStock keeps the scale factor computed for this block.
            timebase.ProcessScale(0f);
            timebase.scaleFactorStock = timebase.scaleFactor;
            if (resetBuffer || dataBuffer == null)
            {
                if (dataSource != DataSource.History)
                    scanStartTime = DateTime.Now;
                int realScanLimit = (int)(2f * scanRate / timebase.scaleFactor); //2f * (the amount of the AIn() argument Count)
                realScanLimit++;
                // The buffer length is recomputed from the current scanRate, with the same formula
                // DaqModuleHandler uses. This keeps both sides in agreement after a reset.
                dataBufferLength = Math.Min(maxCountPerScreen, realScanLimit);

                if (dataBufferIndex == null)
                    dataBufferIndex = new int[channelGroup.numberOfChannelsClone];
                else
                {
                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                        dataBufferIndex[i] = 0;
                }

                // dataBuffer is only replaced when the channel count changes or the buffer is too
                // short. A longer buffer is kept, and only its first dataBufferLength columns are
                // used.
                if ((dataBuffer == null) ||
                    (dataBuffer.GetLength(0) != channelGroup.numberOfChannelsClone) ||
                    (dataBuffer.GetLength(1) < dataBufferLength))
                {
                    dataBuffer = new float[channelGroup.numberOfChannelsClone, dataBufferLength];
                }
                if (bufferTrigDataRotor == null || bufferTrigDataRotor.Length < dataBufferLength)
                {
                    bufferTrigDataRotor = new float[dataBufferLength];
                }

                preTriggerConditionMet = false;
                triggerConditionMet = false;
                triggerMetAtCount = 0;

                trigDataCount = 0;
                dataAvailableForCloning = false;
                autoTrigConditionMet = false;

                trigOrigin = Origin.NotKnown;
                triggerChannelIndex = (int)triggerSource;
                triggerDataMaximum = float.MinValue;
                triggerDataMinimum = float.MaxValue;

                scanCount = 0;
                if (Instrument.m_edition == Edition.Professional)
                {
                    for (int i = 0; i < this.maxChannels; i++)
                        channelGroup.channel[i].ResetData();
                }
                resetBuffer = false;

                // History data is marked as already triggered, so it never searches for a trigger.
                if (dataSource == DataSource.History)
                {
                    preTriggerConditionMet = true;
                    triggerConditionMet = true;
                }
            }

            // Triggered acquisition applies only to live data whose trigger channel is active;
            // every other case uses the free-run branch.
            if (dataSource != DataSource.History && ChannelTriggerActive(triggerChannelIndex))
            {
                if ((this.activeStatus == ActiveStatus.Ready) || (this.activeStatus == ActiveStatus.AutoTriggered))
                    this.activeStatus = ActiveStatus.Armed;

                // While no trigger has been found, the min and max of the trigger channel keep
                // growing across blocks, and the trigger settings are read again on every block.
                if (!triggerConditionMet)
                {
                    for (int k = 0; k < freshData.GetLength(1); k++)
                    {
                        if (freshData[triggerChannelIndex, k] > triggerDataMaximum)
                            triggerDataMaximum = freshData[triggerChannelIndex, k];
                        if (freshData[triggerChannelIndex, k] < triggerDataMinimum)
                            triggerDataMinimum = freshData[triggerChannelIndex, k];
                    }

                    triggerXPosition = channelGroup.channel[triggerChannelIndex].triggerXPosition;
                    // For dataBufferLength = 1000, triggerXPosition 0 gives 500 pre-trigger and
                    // 500 post-trigger samples. A value of 0.5 gives 750 and 250. The pre count is
                    // capped at 999.
                    preTriggerTargetCount = (int)Math.Min((0.5f * dataBufferLength) * (1f + triggerXPosition), dataBufferLength - 1);
                    postTriggerTargetCount = dataBufferLength - preTriggerTargetCount;

                    triggerSlope = channelGroup.channel[triggerChannelIndex].triggerSlope;
                    triggerLevel = channelGroup.channel[triggerChannelIndex].triggerLevel;
                    // The hysteresis levels lie halfway between the trigger level and the observed
                    // extremes. For level 1, min -1 and max 3, the levels are 0 and 2.
                    triggerLevelLess = triggerLevel - Math.Abs(triggerLevel - triggerDataMinimum) / 2;
                    triggerLevelMore = triggerLevel + Math.Abs(triggerDataMaximum - triggerLevel) / 2;

                    triggerMode = channelGroup.channel[triggerChannelIndex].triggerMode;
                }

                autoTrigConditionMet = false;
                // The trigger channel is written sample by sample, so the loop can stop partway
                // through a block. trigLastIndex records how far it got.
                for (int k = 0; k < freshData.GetLength(1); k++)
                {
                    trigLastIndex = k;
                    dataBuffer[triggerChannelIndex, dataBufferIndex[triggerChannelIndex]] = freshData[triggerChannelIndex, k];
                    trigDataCount++;

                    if (!triggerConditionMet)
                    {
                        // For a rising trigger, a sample at or below the lower level arms the
                        // search. A later sample at or below the level, with enough pre-trigger
                        // samples collected, updates triggerMetAtCount. A sample at or below the
                        // level while unarmed clears the pre-trigger state.
                        if (triggerSlope == Slope.Rising)
                        {
                            if (freshData[triggerChannelIndex, k] <= triggerLevelLess)
                                trigOrigin = Origin.FromBelow;

                            if (freshData[triggerChannelIndex, k] <= triggerLevel)
                            {
                                if (trigOrigin == Origin.FromBelow && trigDataCount >= preTriggerTargetCount)
                                {
                                    preTriggerConditionMet = true;
                                    triggerMetAtCount = trigDataCount;
                                }
                                else
                                    preTriggerConditionMet = false;
                            }

                            if (freshData[triggerChannelIndex, k] >= triggerLevelMore)
                                trigOrigin = Origin.From;

                            // The trigger fires once the signal reaches the upper level, or once a
                            // post-trigger span has passed since the last sample at or below the
                            // level.
                            if (preTriggerConditionMet && ((freshData[triggerChannelIndex, k] >= triggerLevelMore) || (trigDataCount - triggerMetAtCount >= postTriggerTargetCount)))
                                triggerConditionMet = true;

                        }
                        else if (triggerSlope == Slope.Falling)
                        {
                            // The falling trigger mirrors the rising one, with the roles of the
                            // upper and lower levels swapped.
                            if (freshData[triggerChannelIndex, k] >= triggerLevelMore)
                                trigOrigin = Origin.From;

                            if (freshData[triggerChannelIndex, k] >= triggerLevel)
                            {
                                if (trigOrigin == Origin.From && trigDataCount >= preTriggerTargetCount)
                                {
                                    preTriggerConditionMet = true;
                                    triggerMetAtCount = trigDataCount;
                                }
                                else
                                    preTriggerConditionMet = false;
                            }

                            if (freshData[triggerChannelIndex, k] <= triggerLevelLess)
                                trigOrigin = Origin.FromBelow;

                            if (preTriggerConditionMet && ((freshData[triggerChannelIndex, k] <= triggerLevelLess) || (trigDataCount - triggerMetAtCount >= postTriggerTargetCount)))
                                triggerConditionMet = true;
                        }

                        // The settings in force at the trigger are copied into the Clone fields,
                        // so the display describes this frame even if the user changes them.
                        if (triggerConditionMet)
                        {
                            triggerSourceClone = triggerSource;
                            channelGroup.channel[triggerChannelIndex].triggerXPositionClone = triggerXPosition;
                            channelGroup.channel[triggerChannelIndex].triggerSlopeClone = triggerSlope;
                            channelGroup.channel[triggerChannelIndex].triggerLevelClone = triggerLevel;
                            channelGroup.channel[triggerChannelIndex].triggerModeClone = triggerMode;

                            if (activeStatus != ActiveStatus.Stopped)
                                activeStatus = ActiveStatus.Triggered;
                        }
                        else
                        {
                            // Auto mode forces a frame after waitTimeTriggerLimit. For an External
                            // data source this is measured in seconds of samples; otherwise it is
                            // a sample count.
                            if (dataSourceClone == DataSource.External)
                            {
                                if (triggerMode == TriggerMode.Auto && (trigDataCount/scanRate) >= waitTimeTriggerLimit)
                                {
                                    autoTrigConditionMet = true;
                                }
                            }
                            else
                            {
                                // For example, scanRate 1000 and waitTimeTriggerLimit 2 give
                                // max(maxCountPerScreen, 2000). The rate used is capped at 100000.
                                int realScanHold = Math.Max(this.maxCountPerScreen, (int)Math.Ceiling(Math.Min(100000f, scanRate) * waitTimeTriggerLimit));
                                if (triggerMode == TriggerMode.Auto && trigDataCount > realScanHold)
                                    autoTrigConditionMet = true;
                            }
                        }
                    }

                    // An auto-trigger frame is only released when the ring wraps, so a full buffer
                    // is shown.
                    if (++dataBufferIndex[triggerChannelIndex] >= dataBufferLength)
                    {
                        dataBufferIndex[triggerChannelIndex] = 0;  //wrap around

                        if (autoTrigConditionMet)
                        {
                            trigDataCount = 0;
                            dataAvailableForCloning = true;
                            if (Instrument.m_edition == Edition.Professional)
                                isDataBufferReady = true;

                            readyForCloning = true;
                            if (activeStatus == ActiveStatus.Stopped)
                                break;
                            
                            activeStatus = ActiveStatus.AutoTriggered;
                            break;
                        }
                    }
                    // A triggered frame is complete once postTriggerTargetCount samples have
                    // followed triggerMetAtCount. The write index restarts at 0 for the next
                    // frame.
                    if (triggerConditionMet && (trigDataCount - triggerMetAtCount >= postTriggerTargetCount))
                    {
                        trigDataCount = 0;
                        dataBufferIndex[triggerChannelIndex] = 0;
                        dataAvailableForCloning = true;
                        if (Instrument.m_edition == Edition.Professional)
                            isDataBufferReady = true;

                        readyForCloning = true;

                        if (activeStatus == ActiveStatus.Stopped)
                            break;
                        // In Single mode the instrument stops after the first completed frame and
                        // reports Idle.
                        if (triggerMode == TriggerMode.Single)
                        {
                            this.activeStatus = ActiveStatus.Stopped;
                            RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                            break;
                        }

                        activeStatus = ActiveStatus.Ready;
                        break;
                    }
                }

                // After the increment, trigLastIndex is the number of block samples the trigger
                // channel consumed. Every other channel copies exactly that many.
                trigLastIndex++;
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (i != triggerChannelIndex)
                    {
                        for (int j = 0; j < trigLastIndex; j++)
                        {
                            dataBuffer[i, dataBufferIndex[i]] = freshData[i, j];
                            if (++dataBufferIndex[i] >= dataBufferLength)
                                dataBufferIndex[i] = 0;
                        }
                        // Each other channel's write index is then set to the trigger channel's
                        // index, which keeps all channels aligned in time.
                        dataBufferIndex[i] = dataBufferIndex[triggerChannelIndex];
                    }
                    // A completed triggered frame is rotated so that ring position
                    // triggerMetAtCount % dataBufferLength lands at preTriggerTargetCount. For
                    // example, with length 1000, count 1300 and pre 500: buffer[300] moves to slot
                    // 500, buffer[799] to slot 999, and buffer[800] to slot 0.
                    if (triggerConditionMet && dataAvailableForCloning) {
                        dataRotorIndex = preTriggerTargetCount;
                        bufferRotorIndex = triggerMetAtCount % dataBufferLength;
                        for (int j = 0; j < dataBufferLength; j++)
                        {
                            bufferTrigDataRotor[dataRotorIndex] = dataBuffer[i, bufferRotorIndex];
                            if (++dataRotorIndex >= dataBufferLength) { dataRotorIndex = 0; }
                            if (++bufferRotorIndex >= dataBufferLength) { bufferRotorIndex = 0; }
                        }
                        for (int j = 0; j < dataBufferLength; j++)
                        {
                            dataBuffer[i, j] = bufferTrigDataRotor[j];
                        }
                    }
                }
            }
            else
            {
                // In free-run, every channel receives the whole block, and the display copy is
                // refreshed after each block.
                if ((activeStatus == ActiveStatus.Ready) || (activeStatus == ActiveStatus.Started))
                    activeStatus = ActiveStatus.Scanning;

                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    for (int j = 0; j < freshData.GetLength(1); j++)
                    {
                        dataBuffer[i, dataBufferIndex[i]] = freshData[i, j];
                        // On a wrap, that channel's copy of the block stops there, and the frame
                        // is flagged as ready for measurement and FrameCompleted.
                        if (++dataBufferIndex[i] >= dataBufferLength)
                        {
                            trigDataCount = 0;
                            dataBufferIndex[i] = 0;  //wrap around

                            if (Instrument.m_edition == Edition.Professional)
                                isDataBufferReady = true;

                            readyForCloning = true;

                            if (activeStatus == ActiveStatus.Stopped)
                                break;

                            activeStatus = ActiveStatus.Ready;
                            break;
                        }
                    }
                    dataAvailableForCloning = true;
                }
            }

            // Measurements run only in the Professional edition, and only on a completed frame.
            if (Instrument.m_edition == Edition.Professional)
            {
                if (isDataBufferReady)
                {
                    ProcessInternalMeasure();
                    isDataBufferReady = false;

                    // The flags follow the module that is cloned below, not the previous clone.
                    bool[] doCustomMeasureOnChannel = null;
                    if (customMeasureModule != null)
                        doCustomMeasureOnChannel = new bool[channelGroup.numberOfChannelsClone];
                    // isDataBufferReady is reused here to mean that at least one channel is
                    // enabled with measurement on.
                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                        if (channelGroup.channel[i].enabled && channelGroup.channel[i].measure)
                        {
                            if (doCustomMeasureOnChannel != null)
                                doCustomMeasureOnChannel[i] = true;
                            isDataBufferReady = true;
                        }

                    if (isDataBufferReady)
                    {
                        // The current customMeasureModule is copied into the clone field, which
                        // then receives the full frame and the per-channel flags.
                        // readyForMeasureData signals that new results exist.
                        customMeasureModuleClone = customMeasureModule;
                        if (customMeasureModuleClone != null)
                        {
                            customMeasureData = customMeasureModuleClone.ProcessData(dataBuffer, doCustomMeasureOnChannel, 0, dataBufferLength, scanRate);
                        }
                        else
                            customMeasureData = null;
                        readyForMeasureData = true;
                    }
                }
            } //if (Instrument.m_edition==Edition.Professional

            // scanCount is the number of valid samples available for display, capped at the buffer
            // length.
            scanCount = scanCount + freshData.GetLength(1);
            if (scanCount > dataBufferLength) { scanCount = dataBufferLength; }
            
            //Clone for display
            if (dataAvailableForCloning)
            {
                // The display copy is reallocated whenever its shape differs in any way, so its
                // width always equals dataBufferLength exactly.
                if (dataBufferClone == null ||
                    (dataBufferClone.GetLength(0) != channelGroup.numberOfChannelsClone ||
                    (dataBufferClone.GetLength(1) != dataBufferLength)))
                {
                    dataBufferClone = new float[channelGroup.numberOfChannelsClone, dataBufferLength];
                }
                if (dataBufferIndexClone == null || dataBufferIndexClone.GetLength(0) != channelGroup.numberOfChannelsClone)
                {
                    dataBufferIndexClone = new int[channelGroup.numberOfChannelsClone];
                }
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    dataBufferIndexClone[i] = dataBufferIndex[i];
                    for (int j = 0; j < dataBufferLength; j++)
                    {
                        dataBufferClone[i, j] = dataBuffer[i, j];
                    }
                }

                // The timebase, trigger, rate and count values used for this frame are snapshotted
                // next to the copied samples.
                timebase.scaleFactorClone = timebase.scaleFactor;
                triggerConditionMetClone = triggerConditionMet;
                scanRateClone = scanRate;
                triggerSourceClone = triggerSource;
                scanCountClone = scanCount;
                this.FastRefreshGraphics();

                // Once a frame is published, the trigger search restarts from scratch, with the
                // trigger channel taken from the current triggerSource.
                preTriggerConditionMet = false;
                triggerConditionMet = false;
                trigOrigin = Origin.NotKnown;
                autoTrigConditionMet = false;

                dataAvailableForCloning = false;
                triggerChannelIndex = (int)triggerSource;
                triggerDataMaximum = float.MinValue;
                triggerDataMinimum = float.MaxValue;

                // FrameCompleted is raised only for a complete frame. Free-run partial updates
                // redraw without raising it.
                if (readyForCloning)
                    DynamicInvoke(FrameCompleted, new object[] { this, new EventArgs() });
            }
            else
                RenderStatus();

            // This is the normal release of refreshMutex; the allocation-failure path releases it
            // on its own.
            refreshMutex.ReleaseMutex();
            debugList.Add("<< ProcessNewChannelData");
        }
    }
}
