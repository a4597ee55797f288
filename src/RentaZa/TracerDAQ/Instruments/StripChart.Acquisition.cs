/*
 * Runs the Strip Chart's two worker loops. The acquisition loop picks a hardware scan rate, starts
 * the DAQ module and polls its scan count. It then copies and decimates scans into freshData
 * blocks and hands each completed block to the UI thread; the playback loop instead advances a
 * cursor through already acquired scans on a timer. Each loop holds its own mutex (daqModuleMutex
 * or playbackModuleMutex) for its whole run, dropping it on exit and briefly around UI dialogs.
 * The ShouldProcessFurther overloads decide after each step whether acquisition goes on, reading
 * shared flags such as globalStop, daqThreadBreak, reduceScanRate and activeStatus.
 * ContinueOnError and RestartOnError classify module error codes, and ProcessInternalMeasure folds
 * new scans into per-channel statistics.
 */
using System;
using System.Drawing.Text;
using System.Threading;
using System.Reflection;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// The StripChart class defines the Strip Chart instrument. It is derived from the 
    /// Graph Class.
    /// </summary>
    public partial class StripChart : Graph, IOwner
    {
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void PlaybackModuleHandler()
        {
            // The mutex is held for the whole playback run, so each exit path, including the early
            // globalStop return just below, must release it.
            playbackModuleMutex.WaitOne();
            if (globalStop)
            {
                playbackModuleMutex.ReleaseMutex();
                return;
            }
            // A cursor already at or past the end restarts playback from the first scan instead of
            // ending at once.
            if ((playerCursorCount) >= scanCountClone)
            {
                playerCursorCount = 0;
            }

            // The cursor advance is kept as a float so fractional scans per tick add up across
            // ticks. roundDown holds the whole part already applied to the cursor.
            float playerCursorTemporaryCount = 0f;
            int roundDownOfPlayerCursorTemporaryCount = 0;

            // Playback continues while scans remain ahead of the cursor, or while acquisition is
            // still running and can add more. It ends when playback mode is turned off, playback
            // is stopped or globalStop is set.
            while ((playerCursorCount < scanCountClone || activeStatus != ActiveStatus.Stopped) &&
                (playbackMode == true && playbackStatus != ActiveStatus.Stopped && !globalStop))
            {
                // The player selection is claimed only if nothing else is selected, and is given
                // back at the end only if it is still Player.
                if (selectionClone == Selection.None) selectionClone = Selection.Player;

                if (playbackStatus == ActiveStatus.Started)
                {
                    // Each tick adds scanRate times refreshTime scans, scaled by a power of ten
                    // taken from playbackRate. Example: rate 2.5, refreshTime 1, playbackRate 0
                    // gives totals 2.5 then 5.0, so the cursor moves 2 and then 3 scans.
                    playerCursorTemporaryCount += (scanRateClone * refreshTime) * (float)Math.Pow(10, (int)playbackRate);
                    if ((playerCursorTemporaryCount - roundDownOfPlayerCursorTemporaryCount) >= 0)
                    {
                        playerCursorCount += (int)playerCursorTemporaryCount - roundDownOfPlayerCursorTemporaryCount;

                        roundDownOfPlayerCursorTemporaryCount = (int)playerCursorTemporaryCount;

                        // The cursor is capped at the scan count so the display never points past
                        // the acquired data.
                        if (playerCursorCount > scanCountClone)
                        {
                            playerCursorCount = scanCountClone;
                        }
                        else;

                        // Redrawing goes through DynamicInvoke so the graphics update runs outside
                        // this worker loop's direct call.
                        DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
                    }
                    else;
                }
                else;

                // While paused, the loop idles in 100 ms steps without moving the cursor.
                // globalStop still breaks out promptly.
                while (playbackStatus == ActiveStatus.Paused && !globalStop)
                {
                    if (!globalStop) Thread.Sleep(100);
                    else;
                }
                if (!globalStop) Thread.Sleep(100);
                else;
            }
            if (selectionClone == Selection.Player) selectionClone = Selection.None;
            else;
            
            // Playback is marked stopped and the instrument is reported Idle before the final
            // redraw, so the display shows the ended state.
            playbackStatus = ActiveStatus.Stopped;

            RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Instruments.Status.Idle) });
            DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });

            playbackModuleMutex.ReleaseMutex();
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void DaqModuleHandler()
        {
            daqModuleMutex.WaitOne();

            // Scan-rate limits come from the module; the requested rate is then clamped into [min,
            // max], with a max above 1 truncated to a whole number first.
            bool hiResRateUsed = daqSettings.moduleClone.UsingHiResRate(scanRate);
            float minScanRate = daqSettings.moduleClone.GetMinScanRate();
            float maxScanRate = daqSettings.moduleClone.GetMaxScanRate();

            if (maxScanRate > 1) maxScanRate = (float)Math.Truncate(maxScanRate);

            float optScanRate = Math.Min(maxScanRate, Math.Max(scanRate, minScanRate));

            // A request below the minimum is raised to the smallest multiple of the requested rate
            // that reaches the minimum, so decimation can keep whole scans. Example: min 10,
            // scanRate 3 gives 10 % 3 = 1, so the rate steps 3, 6, 9, 12 and settles at 12.
            if (optScanRate == minScanRate)
            {
                if ((optScanRate % scanRate) != 0) 
                { 
                    optScanRate = scanRate;
                    while (optScanRate < minScanRate) optScanRate += scanRate;
                }
                else;
                if (optScanRate > 1) optScanRate = (float)Math.Truncate(optScanRate);
            }
            else;
            // A request above the maximum is lowered to the clamped rate itself.
            if (scanRate > optScanRate) scanRate = optScanRate;
            else;

            // With PacerOverride the hardware is run at the requested rate rather than at a higher
            // decimated rate.
            if (daqSettings.moduleClone.PacerOverride && optScanRate > scanRate)
            {
                optScanRate = scanRate;
            }
            else;

            // scanRateClone is taken only after all rate adjustments, and later timing and buffer
            // sizing use it.
            scanRateClone = scanRate;

            int temporaryIndex = 0;
            // A block holds one refresh interval of scans, clamped to between 1 and
            // dataBufferLength. Example: 100 scans/s with refreshTime 0.5 gives 50 scans per
            // block.
            int numberOfSamplesInBuffer2 = Math.Max(1, Math.Min(dataBufferLength, (int)((decimal)scanRateClone * (decimal)refreshTime)));
            int daqNumberOfSamplesInBuffer = 0;
            int daqSampleCountCheck = 0;
            int newSampleCount = 0;
            int offsetBufferIndex = 0;
            int scanReadCount = 0;
            int totalSampleCount = dataBufferLength;

            bool done = false;
            // wordsInEachScan is how many hardware scans are read per stored scan. At 1, every
            // scan is kept.
            float wordsInEachScan = 1f;
            float rescaleFactor = wordsInEachScan;
            int cycleCountForSkippingData = 0;

            // In hi-res mode the hardware rate is rounded up to a whole multiple of the requested
            // rate. Example: opt 25, scanRate 10 gives 3 scans per stored scan and a hardware rate
            // of 30.
            if (hiResRateUsed && (optScanRate > scanRate))
            {
                wordsInEachScan = (float)Math.Ceiling(optScanRate / scanRate);
                optScanRate = wordsInEachScan * scanRate;
            }
            else if (!hiResRateUsed && !daqSettings.moduleClone.PacerOverride &&
                scanRate < minScanRate)
            {
                // Without hi-res or override, a rate raised to the minimum keeps its ratio, which
                // may be fractional. rescaleFactor remembers it for the skip pattern worked out
                // below.
                wordsInEachScan = optScanRate / scanRate;
                rescaleFactor = wordsInEachScan;
            }
            else;

            float temp = 0f;
            freshData = new float[channelGroup.numberOfChannelsClone, numberOfSamplesInBuffer2];
            scanData = new float[channelGroup.numberOfChannelsClone];

            int looper = 0;
            // With the logger enabled, the poll loop yields on every pass; otherwise it yields on
            // every tenth pass.
            int looperCheck = (loggerEnabled == true) ? 1 : 10;

            bool noMoreData = false;

            DateTime newTick;

            // Poll sleep is 100 scan periods in milliseconds, capped at one second. Example: opt
            // 10 scans/s gives 10 ms; 0.05 scans/s would give 2000 and is capped at 1000.
            float daqModuleSleepTime = Math.Min(1000f, 100f * (1f/optScanRate));

            m_logError = false;

            scanTimeoutIntervalCount = 0;
            samplesProcessedSinceLastStart = 0;

            reduceScanRate = false;
            m_openThermocoupleDetected = false;
            timeoutOccurred = false;

            // The state is checked before any hardware is started; a stop already requested or a
            // non-internal data source ends the run here.
            if (!ShouldProcessFurther(Instruments.Status.Running, 0))
            {
                daqModuleMutex.ReleaseMutex();
                return;
            }

            // Per-channel running totals and counts are reset each run. ProcessInternalMeasure
            // accumulates the mean from them.
            for (int index = 0; index < maxChannels; index++)
            {
                m_RunningSampleCount[index] = 0;
                m_RunningTotal[index] = 0;
            }
            restartOnOverrunCount = 0;
            Memo memo = null;
            if (scanData == null ||
                scanData.Length != channelGroup.numberOfChannelsClone)
            {
                scanData = new float[channelGroup.numberOfChannelsClone];
            }
            else;
            if (freshData.GetLength(1) != numberOfSamplesInBuffer2)
            {
                freshData = new float[channelGroup.numberOfChannelsClone, numberOfSamplesInBuffer2];
            }
            else;             

            // At or below criticalScanRate the module starts without a buffer length; above it,
            // dataBufferLength is passed. In hi-res mode a copy of the rate is passed, so Start
            // cannot change optScanRate.
            if (optScanRate <= criticalScanRate)
            {
                if (hiResRateUsed)
                {
                    float scanRateTemp = optScanRate;
                    daqModuleStatus = daqSettings.moduleClone.Start(ref scanRateTemp);
                }
                else daqModuleStatus = daqSettings.moduleClone.Start(ref optScanRate);
            }
            else
            {
                daqModuleStatus = daqSettings.moduleClone.Start(ref optScanRate, dataBufferLength);
            }

            dataBlocksSavingCount = 0;
            dataBlocksSavedCount = 0;
            // noMoreData true lets the poll loop below run; it is reset once per outer iteration.
            noMoreData = true;

            // pauseThreshold is the largest whole number of seconds of scans that fits
            // maxBufferDataLength. With a trigger count above 1, it is reduced by one trigger
            // interval's worth of scans. Example: 10000 and 300 scans/s gives 33 * 300 = 9900.
            int pauseThreshold = 
                Convert.ToInt32((Math.Floor(maxBufferDataLength / optScanRate) * optScanRate));

            if ((int)triggerSource >= 0 && triggerCountClone > 1)
                pauseThreshold -= (int)(optScanRate * (scanTimeSpanClone / triggerCountClone));
                else;

            // For an external trigger, the start or resume time is taken now and a memo is added
            // before any data arrives. 1E7 ticks equal one second, so startDaqTime lies one scan
            // period after firstDaqTime.
            if (ExternalTriggerActive())
            {
                if (activeStatus == ActiveStatus.Started)
                {
                    currentDaqCount = daqCountSinceLastStart = 0;

                    firstDaqTime = lastStartDaqTime = DateTime.Now;
                    blockDaqTime = firstDaqTime;
                    startDaqTime = new DateTime(firstDaqTime.Ticks + (long)(1E7 / scanRateClone));
                    proxiDaqTime = startDaqTime;
                    memo = new Memo(0, MemoType.DaqStart, firstDaqTime);
                    memoList.Add(memo);
                    DynamicInvoke(new SimpleDelegate(this.UpdateMemoView), new object[] { });
                }
                else if (activeStatus == ActiveStatus.Resumed)
                {
                    currentDaqCount = daqCountSinceLastStart = 0;
                    firstDaqTime = lastStartDaqTime = DateTime.Now;
                    proxiDaqTime = new DateTime(firstDaqTime.Ticks +
                        (long)(1E7 * ((double)(currentDaqCount + 1) / (double)scanRateClone)));
                    // A resume memo points at the next scan to be written, and its scan number
                    // goes into breakList.
                    memo = new Memo(scanCountOut + 1, MemoType.DaqResume, proxiDaqTime);
                    memoList.Add(memo);
                    breakList.Add(memo.scanCount);
                    DynamicInvoke(new SimpleDelegate(this.UpdateMemoView), new object[] { });
                }
                else;
            }
            else;

            // The main loop runs only if the module started in a state ShouldProcessFurther
            // accepts.
            if (ShouldProcessFurther(daqModuleStatus.Status, daqModuleStatus.ErrorCode))
            {
                // Start may lower optScanRate through its ref parameter; the requested rate
                // follows it down.
                if (optScanRate < scanRate)
                {
                    scanRate = optScanRate;
                }
                else;
                numberOfDataBlocksToSave = dataBufferLength / numberOfSamplesInBuffer2;

                if (CustomTriggerActive())
                {
                    customTriggerDisplayObject = customTrigModule.StopConditionTimespan().TotalSeconds;
                    customTriggerTimer.Start();
                }
                else;

                // The four-argument call resolves to the (int, long) overload, which also ends the
                // loop once an idle module has delivered totalSampleCount scans.
                while (ShouldProcessFurther(daqModuleStatus.Status, daqModuleStatus.ErrorCode, scanReadCount, totalSampleCount))
                {
                    // Errors that RestartOnError accepts pause and restart acquisition only while
                    // scanning or just started. Error and pause memos are allowed only if more
                    // than one sample was processed since the last start.
                    if (daqModuleStatus.Status == Instruments.Status.Error && 
                        RestartOnError(daqModuleStatus.ErrorCode))
                    {
                        if (activeStatus == ActiveStatus.Scanning || 
                            activeStatus == ActiveStatus.Started)
                        {
                            if (samplesProcessedSinceLastStart > 1)
                            {
                                readyForErrorAndPauseMemos = true;
                            }
                            else
                            {
                                readyForErrorAndPauseMemos = false;
                            }
                            PauseAndRestart();
                            daqCountSinceLastStart = 0;
                            continue;
                        }
                        else;
                    }
                    else;
                    
                    // While waiting for restart, Restart is tried until restartOnOverrunCount
                    // exceeds 5. Past that point, the module is stopped and reduceScanRate ends
                    // the loop, and the error is shown after the loop.
                    if (activeStatus == ActiveStatus.WaitingForRestart)
                    {
                        if (restartOnOverrunCount > 5)
                        {
                            daqSettings.moduleClone.Stop();
                            reduceScanRate = true;
                        }
                        else
                        {
                            Restart(optScanRate, dataBufferLength);
                        }

                        // Running with no error, or one of the three cancel codes, counts as a
                        // successful restart.
                        if ((daqModuleStatus.Status == Instruments.Status.Running &&
                            daqModuleStatus.ErrorCode == 0) ||
                            (daqModuleStatus.ErrorCode == 145 ||       // Operation Cancelled
                            daqModuleStatus.ErrorCode == 1035 ||       // Async Op Cancelled
                            daqModuleStatus.ErrorCode == 73))          // Stop by user
                        {
                            proxiDaqTime = DateTime.Now;
                            activeStatus = ActiveStatus.Resumed;
                            // A resume memo is written only if data arrived since the last start,
                            // dated one scan period after the restart time.
                            if (samplesProcessedSinceLastStart > 1)
                            {
                                lastStartDaqTime = proxiDaqTime;
                                newTick = proxiDaqTime.AddSeconds(1.0f / scanRate);
                                memo = new Memo(scanCountOut + 1, MemoType.DaqResume, newTick);
                                memoList.Add(memo);
                                breakList.Add(memo.scanCount);
                                DynamicInvoke(new SimpleDelegate(this.UpdateMemoView), new object[] { });
                                samplesProcessedSinceLastStart = 0;
                            }
                            else;
                            
                            // Synchronize re-bases both counters on the module's current scan
                            // count, so scans from before the restart are not counted as new.
                            daqModuleStatus = daqSettings.moduleClone.Synchronize();
                            daqSampleCountCheck = daqModuleStatus.ScanCount;
                            daqNumberOfSamplesInBuffer = daqModuleStatus.ScanCount;
                            activeStatus = ActiveStatus.Scanning;
                            RaiseStatusChangedEvent(new object[] { this, 
                                        new StatusEventArgs(Instruments.Status.Running) });
                        }
                        else;
                        
                        continue;
                    }
                    else if (CustomTriggerActive() && 
                        optScanRate >= criticalScanRate && daqNumberOfSamplesInBuffer >= pauseThreshold)
                    {
                        daqNumberOfSamplesInBuffer = 0;
                        Restart(optScanRate, dataBufferLength);
                        continue;
                    }
                    else if (ChannelTriggerActive((int)triggerSourceClone) && 
                        activeStatus != ActiveStatus.Triggered &&
                        optScanRate >= criticalScanRate && daqNumberOfSamplesInBuffer >= pauseThreshold)
                    {
                        daqNumberOfSamplesInBuffer = 0;
                        Restart(optScanRate, dataBufferLength);
                        continue;
                    }
                    else;

                    looper = 0;
                    newSampleCount = 0;

                    // The module is polled until new scans appear, the module goes Idle or
                    // processing should stop.
                    while (newSampleCount == 0 && noMoreData == true && 
                        ShouldProcessFurther(daqModuleStatus.Status, daqModuleStatus.ErrorCode))
                    {
                        daqModuleStatus = daqSettings.moduleClone.GetStatus();

                        // Any error code other than 0 or the three cancel codes leaves the poll
                        // with no new samples, and the outer loop condition then judges the error.
                        if (!(daqModuleStatus.ErrorCode == 0 ||
                            daqModuleStatus.ErrorCode == 145 ||       // Operation Cancelled
                            daqModuleStatus.ErrorCode == 1035 ||       // Async Op Cancelled
                            daqModuleStatus.ErrorCode == 73))         // Stop by user
                        {
                            break;
                        }
                        else;

                        daqNumberOfSamplesInBuffer = daqModuleStatus.ScanCount;

                        // A reported count lower than the last checkpoint is recomputed from
                        // int.MaxValue, the checkpoint and the new count before the difference is
                        // taken.
                        if (daqNumberOfSamplesInBuffer < daqSampleCountCheck)
                            daqNumberOfSamplesInBuffer = int.MaxValue - daqSampleCountCheck + daqModuleStatus.ScanCount;

                        newSampleCount = daqNumberOfSamplesInBuffer - daqSampleCountCheck;

                        // Rates of 100 scans/s or less sleep daqModuleSleepTime between polls;
                        // faster rates only pump messages and yield every looperCheck passes.
                        if (optScanRate <= 100)
                        {
                            Application.DoEvents();
                            Thread.Sleep((int)daqModuleSleepTime);
                        }
                        else if (looper % looperCheck == 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(0);
                        }
                        else;

                        // Idle means the module has finished, so polling stops and whatever count
                        // was reached is processed.
                        if (daqModuleStatus.Status == Instruments.Status.Idle)
                        {
                            noMoreData = false;
                        }
                        else;
                        looper++;
                    }

                    // The checkpoint moves to the module's latest count, so the next poll measures
                    // only scans that arrive after this point.
                    daqSampleCountCheck = daqModuleStatus.ScanCount;
                    noMoreData = false;

                    // reduce sets how many shorter skip intervals come before each longer one when
                    // the ratio is fractional. Example: ratio 2.5 has remainder 0.5, so reduce is
                    // 2.
                    int reduce = 0;
                    float dataRescaleRemainder = (float)rescaleFactor % 1;
                    if (dataRescaleRemainder > 0)
                        reduce = (int)Math.Ceiling(1 / dataRescaleRemainder);

                    // Each new scan is read from the module. temp counts hardware scans since the
                    // last completed block, and scanReadCount counts them across the run.
                    while (offsetBufferIndex < newSampleCount &&
                        ShouldProcessFurther(daqModuleStatus.Status, daqModuleStatus.ErrorCode, scanReadCount, totalSampleCount))
                    {
                        daqSettings.moduleClone.GetNextScanData(scanData, ref done);
                        offsetBufferIndex++;
                        temp++;
                        scanReadCount++;

                        // A scan is stored when temp reaches wordsInEachScan times the next stored
                        // index. Example: with 4, scans at temp 4, 8, 12 are kept and the rest are
                        // skipped.
                        if ((temp / (wordsInEachScan * (temporaryIndex + 1))) >= 1)
                        {
                            // For a fractional ratio, the interval takes the floor for reduce
                            // cycles and then the ceiling once. Stored scans then follow the
                            // requested rate on average.
                            if (wordsInEachScan > 1)
                            {
                                if (cycleCountForSkippingData <= reduce - 1)
                                {
                                    wordsInEachScan = (float)Math.Floor((double)(optScanRate / scanRate));
                                    cycleCountForSkippingData++;
                                }
                                else
                                {
                                    wordsInEachScan = (float)Math.Ceiling((double)(optScanRate / scanRate));
                                    cycleCountForSkippingData = 0;
                                }
                            }

                            // With an external trigger, the first stored scan after Started or
                            // Resumed marks the trigger. currentDaqCount is the number of whole
                            // scan periods since firstDaqTime, minus one.
                            if (ExternalTriggerActive())
                            {
                                if (activeStatus == ActiveStatus.Started ||
                                    activeStatus == ActiveStatus.Resumed)
                                {
                                    activeStatus = ActiveStatus.Triggered;
                                    triggerIncrement++;
                                    // Example: 10 scans/s and 0.35 s elapsed gives 3 - 1 = 2, so
                                    // the trigger time is first + 0.3 s.
                                    currentDaqCount = Math.Max(0,
                                        (long)(((DateTime.Now.Ticks - firstDaqTime.Ticks) * (double)scanRateClone) / 1E7) - 1);
                                    proxiDaqTime = new DateTime(firstDaqTime.Ticks +
                                        (long)(1E7 * ((double)(currentDaqCount + 1) / (double)scanRateClone)));
                                    triggerTime = proxiDaqTime;
                                    memo = new Memo(scanCountOut + 1, MemoType.DaqTrig, proxiDaqTime);
                                    memoList.Add(memo);
                                    DynamicInvoke(new SimpleDelegate(this.UpdateMemoView), new object[] { });
                                }
                                else;
                            }
                            else;

                            if (temporaryIndex == 0 && freshData.GetLength(1) < numberOfSamplesInBuffer2)
                            {
                                freshData = new float[channelGroup.numberOfChannelsClone, numberOfSamplesInBuffer2];
                            }
                            else;
                            
                            // Channels missing from scanData are stored as zero, so every row of
                            // the block is written.
                            for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
                            {
                                if (scanData != null && index < scanData.Length)
                                {
                                    freshData[index, temporaryIndex] = scanData[index];
                                }
                                else
                                {
                                    freshData[index, temporaryIndex] = 0f; 
                                }
                            }

                            // A block is complete when it is full, or when the module is idle and
                            // all requested scans have been read. In the idle case the block can
                            // be partly filled.
                            if (++temporaryIndex >= numberOfSamplesInBuffer2 ||
                                (daqModuleStatus.Status == Instruments.Status.Idle && scanReadCount >= totalSampleCount))
                            {
                                // Only the Professional edition applies the scale module to the
                                // block, using the current scaleModule reference.
                                if (Instrument.m_edition == Edition.Professional)
                                {
                                    scaleModuleClone = scaleModule;
                                    if (scaleModuleClone != null)
                                    {
                                        scaleModuleClone.ProcessData(freshData, scanRateClone);
                                    }
                                    else;
                                }
                                else;

                                // ProcessNewChannelData consumes freshData through DynamicInvoke.
                                // The block index is reset afterwards, so the next block
                                // overwrites the array.
                                DynamicInvoke(new SimpleDelegate(this.ProcessNewChannelData), new object[] { });
                                Thread.Sleep(0);
                                samplesProcessedSinceLastStart += numberOfSamplesInBuffer2;
                                temporaryIndex = 0;
                                temp = 0;
                                
                                // With a custom trigger module, filling resumes at
                                // timeIntervalTriggerIndex instead of at zero.
                                if (CustomTrigModule != null)
                                    temporaryIndex = timeIntervalTriggerIndex;
                                else;

                                if (ExternalTriggerActive() || 
                                    ChannelTriggerActive((int)triggerSource))
                                {
                                    // After a trigger resumes, counters are re-based on the module
                                    // and the read loop is left, so leftover scans from this pass
                                    // are not processed.
                                    if (activeStatus == ActiveStatus.Resumed)
                                    {
                                        daqModuleStatus = daqSettings.moduleClone.Synchronize();
                                        daqSampleCountCheck = daqModuleStatus.ScanCount;
                                        daqNumberOfSamplesInBuffer = daqModuleStatus.ScanCount;
                                        break;                                    
                                    }
                                    else;
                                }
                                else;
                            }
                            else;
                        }
                        else;
                    }

                    // Both loop counters reset so the next outer iteration polls again.
                    offsetBufferIndex = 0;
                    noMoreData = true;
                }
            }
            else;

            // The module is stopped on every exit from the main loop, including the early ones.
            daqSettings.moduleClone.Stop();

            // A run that ended after a channel trigger fired is finished with a Stop action.
            if (ChannelTriggerActive((int)triggerSource) && activeStatus == ActiveStatus.Triggered)
            {
                DynamicInvoke(new ExecuteActionDelegate(ExecuteAction), new object[] { Action.Stop });
            }
            else;

            // Once every block has been handed to the logger, this waits until the saved count
            // catches up.
            if (loggerEnabled == true && dataBlocksSavingCount == numberOfDataBlocksToSave)
            {
                while (dataBlocksSavedCount != numberOfDataBlocksToSave) ;
            }
            else;

            // Errors are reported only when no global stop was requested.
            if (!globalStop)
            {
                // After repeated overrun restarts, acquisition stops and the module error is
                // shown. The mutex is released while the dialog runs so it is not held during the
                // UI call.
                if (reduceScanRate)
                {
                    DynamicInvoke(new ExecuteActionDelegate(ExecuteAction), new object[] { Action.Stop });
                    daqModuleMutex.ReleaseMutex();
                    DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred),
                        new object[] { daqModuleStatus, ErrorAction.ShowErrorDialog });
                    daqModuleMutex.WaitOne();
                    restartOnOverrunCount = 0;
                }
                else if (daqModuleStatus.ErrorCode == 133)       // DMA Buffer too small
                {
                    DynamicInvoke(new ExecuteActionDelegate(ExecuteAction), new object[] { Action.Stop });

                    daqModuleMutex.ReleaseMutex();
                    // The device name is the error message text before its first space. idealKB *
                    // 1024 prints as 65536 in the message.
                    string deviceString = daqModuleStatus.ErrorMessage.Substring(0, 
                        daqModuleStatus.ErrorMessage.IndexOf(' '));
                    int mb = 16;
                    int idealKB = 4 * mb;
                    string message = "The Strip Chart requires a large contiguous memory buffer for DMA.\n\n";
                    message += "It is recommended that you run InstaCal, select " + deviceString.ToString() + ", and set its\n";
                    message += "memory size to " + (idealKB * 1024).ToString() + " KBytes to allow the max rate to be used\n";
                    message += "without having to reconfigure the InstaCal memory size in the future.\n";
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.DMABufferTooSmall,
                                        message,
                                        ErrorAction.ShowErrorDialog);
                    daqModuleMutex.WaitOne();
                }
                else if (daqModuleStatus.Status == Instruments.Status.Error && 
                    !ContinueOnError(daqModuleStatus.ErrorCode))
                {
                    // A DaqError memo is written first. Codes 2001 to 2007 then end with a DaqStop
                    // memo and a configuration dialog; any other error pauses with a DaqPause memo
                    // and shows the error dialog.
                    this.DynamicInvoke(new AppendSysMemoDelegate(this.AppendSysMemo), new object[] {MemoType.DaqError});
                    if (daqModuleStatus.ErrorCode > 2000 && daqModuleStatus.ErrorCode < 2008)
                    {                    
                        daqModuleMutex.ReleaseMutex();
                        DynamicInvoke(new AppendSysMemoDelegate(AppendSysMemo), new object[] { MemoType.DaqStop });
                        activeStatus = ActiveStatus.Stopped;
                        DynamicInvoke(new PropertyChangedDelegate(OnPropertyChanged), new object[] { ChangeNature.Generic });
                        daqModuleMutex.WaitOne();
                    }
                    else
                    {
                        daqModuleMutex.ReleaseMutex();
                        DynamicInvoke(new AppendSysMemoDelegate(AppendSysMemo), new object[] { MemoType.DaqPause });
                        activeStatus = ActiveStatus.Paused;
                        DynamicInvoke(new PropertyChangedDelegate(OnPropertyChanged), new object[] { ChangeNature.Generic });
                        daqModuleMutex.WaitOne();
                    }
                    RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Instruments.Status.Idle) });
                    DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
                    if (daqModuleStatus.ErrorCode > 2000 && daqModuleStatus.ErrorCode < 2008)
                    {
                        daqModuleMutex.ReleaseMutex();
                        DynamicInvoke(new DaqConfigErrorDelegate(OnDaqConfigErrorOccurred),
                            new object[] { (DaqConfigErrorCodes)daqModuleStatus.ErrorCode,
                                daqModuleStatus.ErrorMessage,
                                ErrorAction.ShowDaqConfigDialog }); 
                        daqModuleMutex.WaitOne();
                    }
                    else
                    {
                        daqModuleMutex.ReleaseMutex();
                        DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred),
                            new object[] { daqModuleStatus, ErrorAction.ShowErrorDialog });
                        daqModuleMutex.WaitOne();
                    }
                }
                else if (memoList.Count > 0 && memoList[memoList.Count - 1].memoType != MemoType.DaqStop)
                {
                    DynamicInvoke(new AppendSysMemoDelegate(this.AppendSysMemo), new object[] { MemoType.DaqStop });
                }
            }
            else;

            // The custom trigger timer is stopped on every path out of the main section, and the
            // mutex is released last.
            customTriggerTimer.Stop();
            daqModuleMutex.ReleaseMutex();
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void Restart(float daqScanRate, int dataBufferLength)
        {
            // Only code 29 adds to restartOnOverrunCount. DaqModuleHandler compares that count
            // with 5 before calling here again.
            if (daqModuleStatus.ErrorCode == 29)
            {
                restartOnOverrunCount++;
            }
            // The error message is saved before Stop, then status is read again and the module
            // rests 200 ms before it is restarted.
            m_previousErrorMessage = daqSettings.moduleClone.GetStatus().ErrorMessage;
            daqSettings.moduleClone.Stop();
            daqSettings.moduleClone.GetStatus();
            Thread.Sleep(200);
            // The same criticalScanRate split as the first start is used here. daqScanRate is a
            // value parameter, so any change Start makes stays inside this method.
            if (daqScanRate <= criticalScanRate)
            {
                daqSettings.moduleClone.Start(ref daqScanRate);
            }
            else
            {
                daqSettings.moduleClone.Start(ref daqScanRate, dataBufferLength);
            }
            // Start's return value is not used; daqModuleStatus is refreshed from GetStatus
            // instead.
            daqModuleStatus = daqSettings.moduleClone.GetStatus();
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private bool ShouldProcessFurther(Instruments.Status daqStatus, int errorCode, int samplesRead, long samplesRequested)
        {
            // Any code other than the three cancel codes clears m_openThermocoupleDetected. A
            // clean code 0 while it was set first reports Running again and redraws.
            switch (errorCode)
            {
                case 145 :
                case 1035 :
                case 73 :
                    break;
                default :
                    if (errorCode == 0 && m_openThermocoupleDetected == true)
                    {
                        RaiseStatusChangedEvent(new object[] {this, new 
                            StatusEventArgs(Instruments.Status.Running)});
                        DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
                    }
                    else;
                    m_openThermocoupleDetected = false;
                    break;
            }

            if (m_logError)
            {
                return false;
            }
            else;

            // A single-count channel trigger ends as soon as an idle module has returned exactly
            // the requested scan count.
            if (ChannelTriggerActive((int)triggerSource) && triggerCountClone == 1 &&
                samplesRead == samplesRequested && daqStatus == Instruments.Status.Idle)
            {
                return false;
            }
            else;

            if (reduceScanRate)
            {
                return false;
            }
            else;

            // The run ends when the module is idle and at least the requested scans were read.
            // Otherwise the shared stop flags, the data source and the error state decide.
            if (daqStatus == Instruments.Status.Idle && 
                samplesRead >= samplesRequested)
            {
                return false;
            }
            else;
            if (dataSourceClone != DataSource.Internal)
            {
                return false;
            }
            else;

            if (activeStatus == ActiveStatus.Stopped)
            {
                return false;
            }
            else;

            if (daqThreadBreak)
            {
                return false;
            }
            else;

            if (globalStop)
            {
                return false;
            }
            else;


            // Errors end the run unless ContinueOnError accepts the code.
            if (daqStatus == Instruments.Status.Error &&
                ContinueOnError(errorCode) == false)
            {
                return false;
            }
            else;

            // DaqModuleHandler uses this overload for its main and read loops.
            return true;
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override bool ShouldProcessFurther(Instruments.Status daqStatus, int errorCode)
        {
            // Same flag handling as the four-argument overloads, without the sample-count checks.
            switch (errorCode)
            {
                case 145:
                case 1035:
                case 73:
                    break;
                default:
                    if (errorCode == 0 && m_openThermocoupleDetected == true)
                    {
                        RaiseStatusChangedEvent(new object[] {this, new 
                            StatusEventArgs(Instruments.Status.Running)});
                        DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
                    }
                    else;
                    m_openThermocoupleDetected = false;
                    break;
            }

            if (m_logError)
            {
                return false;
            }
            else;

            if (reduceScanRate)
            {
                return false;
            }
            else;

            if (dataSourceClone != DataSource.Internal)
            {
                return false;
            }
            else;

            if (activeStatus == ActiveStatus.Stopped)
            {
                return false;
            }
            else;

            if (daqThreadBreak)
            {
                return false;
            }
            else;

            if (globalStop)
            {
                return false;
            }
            else;

            // This overload also needs a Running module, a pending restart or an error
            // ContinueOnError accepts. A non-error status other than Running, such as Idle,
            // therefore ends the run.
            if (daqStatus == Instruments.Status.Running ||
                activeStatus == ActiveStatus.WaitingForRestart ||
                ContinueOnError(errorCode))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private bool ShouldProcessFurther(Instruments.Status daqStatus, int errorCode, 
            long daqModuleScanCount, long daqCheckScanCount)
        {
            // The second count argument is the limit; an idle module ends the run when the first
            // count falls below it.
            switch (errorCode)
            {
                case 145:
                case 1035:
                case 73:
                    break;
                default:
                    if (errorCode == 0 && m_openThermocoupleDetected == true)
                    {
                        RaiseStatusChangedEvent(new object[] {this, new 
                            StatusEventArgs(Instruments.Status.Running)});
                        DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
                    }
                    else;
                    m_openThermocoupleDetected = false;
                    break;
            }

            if (m_logError)
            {
                return false;
            }
            else;

            // A single-count channel trigger ends when both counts are equal and the module is
            // idle.
            if (ChannelTriggerActive((int)triggerSource) && triggerCountClone == 1 &&
                daqModuleScanCount == daqCheckScanCount && daqStatus == Instruments.Status.Idle)
            {
                return false;
            }
            else;

            if (reduceScanRate)
            {
                return false;
            }
            else;

            if (daqStatus == Instruments.Status.Idle &&
                daqModuleScanCount < daqCheckScanCount)
            {
                return false;
            }
            else;
            if (dataSourceClone != DataSource.Internal)
            {
                return false;
            }
            else;

            if (activeStatus == ActiveStatus.Stopped)
            {
                return false;
            }
            else;

            if (daqThreadBreak)
            {
                return false;
            }
            else;

            if (globalStop)
            {
                return false;
            }
            else;


            if (daqStatus == Instruments.Status.Error &&
                ContinueOnError(errorCode) == false)
            {
                return false;
            }
            else;

            return true;
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected bool ContinueOnError(int errorCode)
        {            
            // Codes 0, 29, 186 and 187 continue silently; 29, 186 and 187 also lead to a restart
            // through RestartOnError.
            switch (errorCode)
            {
                case 0:
                case 29:
                case 186:
                case 187:
                    return true;
                case 73:
                case 145:
                case 1035:
                    {
                        // The three cancel codes continue, but the first occurrence logs a
                        // DaqError memo and an error with no dialog. The flag is set only if the
                        // memo list is non-empty, which keeps further occurrences from logging
                        // again. Calling this from ShouldProcessFurther therefore has side
                        // effects.
                        if (m_openThermocoupleDetected == false)
                        {
                            DynamicInvoke(new AppendSysMemoDelegate(this.AppendSysMemo), new object[] { MemoType.DaqError });
                            DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred),
                                new object[] { daqModuleStatus, ErrorAction.NoAction });
                            if (memoList.Count > 0)
                            {
                                m_openThermocoupleDetected = true;
                            }
                        }
                        else;
                        return true;
                    }
                default:
                    return false;
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected bool RestartOnError(int errorCode)
        {
            // Only codes 29, 186 and 187 lead to pause-and-restart. Each is also accepted by
            // ContinueOnError.
            switch (errorCode)
            {
                case 29:
                case 186:
                case 187:
                    {
                        return true;
                    }
                default:
                    return false;
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void PauseAndRestart()
        {
            // The message is rewritten before the memo and before the error is reported. The error
            // itself is reported with NoAction, so no dialog stops acquisition.
            if (daqModuleStatus.ErrorCode == 29 ||
                daqModuleStatus.ErrorCode == 186 ||
                daqModuleStatus.ErrorCode == 187)
            {
                UpdatePauseAndRestartErrorMesssage();
                if (readyForErrorAndPauseMemos)
                {
                    DynamicInvoke(new AppendSysMemoDelegate(this.AppendSysMemo), new object[] { MemoType.DaqError });
                }
                DynamicInvoke(new ExecuteActionDelegate(this.ExecuteAction), new object[] { Action.PauseAndRestart });
                DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred),
                    new object[] { daqModuleStatus, ErrorAction.NoAction });
            }
            else;
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void UpdatePauseAndRestartErrorMesssage()
        {
            string errorMessage = daqModuleStatus.ErrorMessage;
            // The text before the first colon is kept and the rest is replaced by the message for
            // the code. Example: "Board 0: ..." with code 29 becomes "Board 0: " plus dataOverrun.
            string[] words = errorMessage.Split(new char[] { ':' });
            if (daqModuleStatus.ErrorCode == 29)
            {
                daqModuleStatus.ErrorMessage = String.Format("{0}: {1}", words[0], dataOverrun);
            }
            else if (daqModuleStatus.ErrorCode == 186)
            {
                daqModuleStatus.ErrorMessage = String.Format("{0}: {1}", words[0], remoteCommError);
            }
            else if (daqModuleStatus.ErrorCode == 187)
            {
                daqModuleStatus.ErrorMessage = String.Format("{0}: {1}", words[0], remoteTimeOut);
            }
            else;
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void ProcessInternalMeasure()
        {
            // Only scans from scanCountOut up to scanCount are new on each call; earlier ones are
            // already folded into the measures.
            for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
            {
                // Extremes start from the channel's stored maximum and minimum unless those are
                // NaN, so they hold across calls.
                m_maximum = float.MinValue;
                m_minimum = float.MaxValue;

                if (!float.IsNaN(channelGroup.channel[index].maximumMeasure.Value))
                    m_maximum = channelGroup.channel[index].maximumMeasure.Value;
                if (!float.IsNaN(channelGroup.channel[index].minimumMeasure.Value))
                    m_minimum = channelGroup.channel[index].minimumMeasure.Value;

                for (int i = scanCountOut; i < scanCount; i++)
                {
                    if (dataBuffer[index, i] > m_maximum)
                    {
                        m_maximum = dataBuffer[index, i];
                    }
                    else;

                    if (dataBuffer[index, i] < m_minimum)
                    {
                        m_minimum = dataBuffer[index, i];
                    }
                    else;

                    m_RunningTotal[index] += dataBuffer[index, i];
                }

                // The mean is the total of all processed samples divided by their count since the
                // last acquisition start. Example: totals 30 over 10 scans, then 20 over 5 more
                // scans, gives 50 / 15.
                m_RunningSampleCount[index] += scanCount - scanCountOut;
                m_mean = (float)(m_RunningTotal[index] / m_RunningSampleCount[index]);

                channelGroup.channel[index].maximumMeasure.Value = m_maximum;
                channelGroup.channel[index].minimumMeasure.Value = m_minimum;
                channelGroup.channel[index].meanMeasure.Value = m_mean;
                // The current value is the last new scan, at index scanCount - 1.
                channelGroup.channel[index].currentValueMeasure.Value = dataBuffer[index, scanCount - 1];
            }
            m_meanCount++;
        }
    }
}
