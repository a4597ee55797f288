/*
 * Handles each block of newly acquired samples for the strip chart and saves or exports what has
 * been collected. ProcessNewChannelData runs under refreshMutex. It reallocates the per-channel
 * buffer when a reset is pending and stamps start, resume, trigger and pause times into memoList.
 * It then applies the custom or level-crossing trigger, copies samples into dataBuffer, and
 * finally runs alarms, measurements and background logging before redrawing. scanCountOut marks
 * the end of the samples already handled and scanCount the new end, so the alarm, measurement and
 * logging steps see only that new range. ExportData rebuilds one timestamp per sample from the
 * memos for an export module, while SaveData writes config, samples (through UpdateDataLog) and
 * memos to a history file.
 */
namespace RentaZa.TracerDAQ.Instruments
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Reflection;
	using System.Globalization;
	using System.Threading;
    
    /// <summary>
    /// Strip chart module
    /// </summary>
    public partial class StripChart : Graph, IOwner
    {
        /// <summary>
        /// Raises or clears every configured alarm from the samples scanCountOut to scanCount-1
        /// that arrived in this call; history playback is never alarmed. warningCount and
        /// alarmCount count consecutive qualifying samples and survive between calls, so a
        /// condition spanning several blocks still accumulates. A count divided by scanRateClone is
        /// compared with latencyClone. For example, with a scan rate of 10 and a latency of 2, the
        /// state changes only on the 20th consecutive qualifying sample, and any sample that fails
        /// the test resets that count to zero.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
        private void ProcessInternalAlarms()
        {
            if (dataSourceClone != DataSource.History)
            {
                for (int alarmIndex = 0; alarmIndex < alarmGroup.numberOfAlarmsClone; alarmIndex++)
                {
                    // The state is recomputed on every call, and within the sample loop it is
                    // never lowered back to NoAlarm, so the result is the last level a sample
                    // reached. A later sample can still move it from Alarm back to Warning.
                    alarmGroup.alarm[alarmIndex].alarmState = AlarmState.NoAlarm;
                    // The alarm source's enum value is used directly as the channel row in
                    // dataBuffer; alarms pointing past the active channel count are skipped by the
                    // next test.
                    int channelIndex = (int)(alarmGroup.alarm[alarmIndex].sourceClone);
                    if (channelIndex <= (channelGroup.numberOfChannelsClone - 1))
                    {
                        Condition conditionClone = alarmGroup.alarm[alarmIndex].conditionClone;
                        if ((conditionClone == Condition.GreaterThan) || (conditionClone == Condition.GreaterThanOrEqual))
                        {
                            for (int dataBufferIndex = scanCountOut; dataBufferIndex < scanCount; dataBufferIndex++)
                            {
                                // The warning band starts proximity below the level. For example,
                                // with level 100 and proximity 5, samples above 95 count towards
                                // Warning and samples above 100 count towards Alarm.
                                float alarmLevelLess = alarmGroup.alarm[alarmIndex].levelClone - alarmGroup.alarm[alarmIndex].proximityClone;
                                if (((conditionClone == Condition.GreaterThan) && (dataBuffer[channelIndex, dataBufferIndex] > alarmLevelLess)) || ((conditionClone == Condition.GreaterThanOrEqual) && (dataBuffer[channelIndex, dataBufferIndex] >= alarmLevelLess)))
                                {
                                    alarmGroup.alarm[alarmIndex].warningCount++;
                                    if ((alarmGroup.alarm[alarmIndex].warningCount / scanRateClone) >= alarmGroup.alarm[alarmIndex].latencyClone)
                                    {
                                        alarmGroup.alarm[alarmIndex].alarmState = AlarmState.Warning;
                                    }
                                }
                                else
                                {
                                    alarmGroup.alarm[alarmIndex].warningCount = 0;
                                }
                                // The Alarm test runs on the same sample after the Warning test,
                                // so when both latencies are met the sample leaves the state at
                                // Alarm.
                                if ((dataBuffer[channelIndex, dataBufferIndex]) > (alarmGroup.alarm[alarmIndex].levelClone))
                                {
                                    alarmGroup.alarm[alarmIndex].alarmCount++;
                                    if ((alarmGroup.alarm[alarmIndex].alarmCount / scanRateClone) >= alarmGroup.alarm[alarmIndex].latencyClone)
                                    {
                                        alarmGroup.alarm[alarmIndex].alarmState = AlarmState.Alarm;
                                    }
                                }
                                else
                                {
                                    alarmGroup.alarm[alarmIndex].alarmCount = 0;
                                }
                            }
                        }
                        else if ((conditionClone == Condition.LessThan) || (conditionClone == Condition.LessThanOrEqual))
                        {
                            for (int dataBufferIndex = scanCountOut; dataBufferIndex < scanCount; dataBufferIndex++)
                            {
                                // Mirror of the greater-than case: the warning band starts
                                // proximity above the level. With level 10 and proximity 2,
                                // samples below 12 count towards Warning and samples below 10
                                // count towards Alarm.
                                float alarmLevelGreater = alarmGroup.alarm[alarmIndex].levelClone + alarmGroup.alarm[alarmIndex].proximityClone;
                                if (((conditionClone == Condition.LessThan) && (dataBuffer[channelIndex, dataBufferIndex] < alarmLevelGreater)) || ((conditionClone == Condition.LessThanOrEqual) && (dataBuffer[channelIndex, dataBufferIndex] <= alarmLevelGreater)))
                                {
                                    alarmGroup.alarm[alarmIndex].warningCount++;
                                    if ((alarmGroup.alarm[alarmIndex].warningCount / scanRateClone) >= alarmGroup.alarm[alarmIndex].latencyClone)
                                    {
                                        alarmGroup.alarm[alarmIndex].alarmState = AlarmState.Warning;
                                    }
                                }
                                else
                                {
                                    alarmGroup.alarm[alarmIndex].warningCount = 0;
                                }
                                if ((dataBuffer[channelIndex, dataBufferIndex]) < (alarmGroup.alarm[alarmIndex].levelClone))
                                {
                                    alarmGroup.alarm[alarmIndex].alarmCount++;
                                    if ((alarmGroup.alarm[alarmIndex].alarmCount / scanRateClone) >= alarmGroup.alarm[alarmIndex].latencyClone)
                                    {
                                        alarmGroup.alarm[alarmIndex].alarmState = AlarmState.Alarm;
                                    }
                                }
                                else
                                {
                                    alarmGroup.alarm[alarmIndex].alarmCount = 0;
                                }
                            }
                        }
                        else if (conditionClone == Condition.Custom)
                        {
                            // A custom condition receives the whole new range (start index and
                            // sample count) and its returned state is used as is; the consecutive
                            // counters are not touched.
                            alarmGroup.alarm[alarmIndex].alarmState = alarmGroup.alarm[alarmIndex].customModuleClone.ProcessData(dataBuffer, scanCountOut, (scanCount - scanCountOut), scanRateClone);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Consumes one block of freshData, indexed [channel, sample], for the current data source.
        /// Everything after the globalStop check runs while holding refreshMutex, and every exit
        /// path releases it. The block is either stored in dataBuffer (which sets measure) or only
        /// counted in currentDaqCount and daqCountSinceLastStart, so computed times stay aligned
        /// with real sample numbers. When nothing is stored, only the status display is refreshed.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
        protected override void ProcessNewChannelData()
        {
            // Returns before the mutex is taken, so no release is needed here.
            if (globalStop)
            {
                return;
            }
            refreshMutex.WaitOne();

            Memo memo = null;
            bool measure = false;

            if (m_edition == Edition.Professional)
            {
                // The custom trigger module is snapshotted once per call so the whole block uses
                // the same instance.
                customTrigModuleClone = customTrigModule;
            }

            // initialize and load the data buffer if needed.
            if (resetBuffer || (dataBuffer == null))
            {
                // Marking the config as changed makes the next appending save rewrite the config
                // section before writing data (see SaveData).
                configChanged = true;
                resetBuffer = false;
                scanCount = 0;
                scanCountOut = 0;
                scanCountClone = 0;

                if (m_edition == Edition.Professional)
                {
                    for (int channelIndex = 0; channelIndex < maxChannels; channelIndex++)
                    {
                        channelGroup.channel[channelIndex].ResetData();
                    }

                    for (int alarmIndex = 0; alarmIndex < maxAlarms; alarmIndex++)
                    {
                        alarmGroup.alarm[alarmIndex].alarmCount = 0;
                        alarmGroup.alarm[alarmIndex].warningCount = 0;
                    }
                    customTrigConditionMet = false;
                }
                timeIntervalTriggerIndex = 0;
                trigConditionMet = false;
                triggerOrigin = Origin.NotKnown;
                // The trigger source's enum value doubles as the channel row that is searched for
                // the crossing.
                triggerChannelIndex = (int) triggerSourceClone;
                // The extremes start at the opposite limits so the first sample examined replaces
                // both.
                triggerDataMaximum = float.MinValue;
                triggerDataMinimum = float.MaxValue;

                // Each channel's write position restarts at zero; all channels advance in step,
                // and channel 0's position becomes scanCount.
                dataBufferIndex = new int[channelGroup.numberOfChannelsClone];
                try
                {
                    // The existing buffer is reused when it has the same channel count and is at
                    // least dataBufferLength long; otherwise it is reallocated, which is where an
                    // out-of-memory failure is caught.
                    if ((dataBuffer == null) || (dataBuffer.GetLength(0) != channelGroup.numberOfChannelsClone) || (dataBuffer.GetLength(1) < dataBufferLength))
                    {
                        dataBuffer = new float[channelGroup.numberOfChannelsClone, dataBufferLength];
                    }

                    if ((timestamps == null) || (timestamps.Length < dataBufferLength))
                    {
                        timestamps = new long[dataBufferLength];
                    }
                }
                catch
                {
                    if (activeStatus != ActiveStatus.Stopped)
                    {
                        activeStatus = ActiveStatus.Stopped;
                        OnPropertyChanged(ChangeNature.Generic);
                        RaiseStatusChangedEvent(new object[] {this, new StatusEventArgs(RentaZa.TracerDAQ.Instruments.Status.Idle)});
                    }

                    FastRefreshGraphics();
                    // Clearing the buffers and leaving resetBuffer set makes the next call try the
                    // allocation again.
                    dataBuffer = null;
                    timestamps = null;
                    resetBuffer = true;
                    // The size estimate counts 4 bytes per float sample for each channel plus two
                    // float-sized slots for the 8-byte timestamp, divided by 1024: (channels + 2)
                    // × 4 / 1024 = (channels + 2) / 256 kB per scan. For example, 100000 scans on
                    // 6 channels give 3125 kB.
                    errorMessage = "Memory Allocation Error.\n\nError Message: " + string.Format(CultureInfo.InvariantCulture, "Data buffer too big ({0:0}kB).\n\n", ((long) dataBufferLength * (channelGroup.numberOfChannelsClone + 2) / 256)) + "Please reduce the measurement time span or the scan rate in such manner\nthe ((NumberOfChannels + 2) * ScanTimeSpan * ScanRate / 256)kB would be\nreasonable less than the amount of the free memory in your system.";
                    OnTryCatchErrorOccurred(errorMessage, ErrorAction.ShowErrorDialog);
                    refreshMutex.ReleaseMutex();
                    return;
                }
            }

            if (activeStatus == ActiveStatus.Started)
            {
                // For external data the start time comes from the external source, and a start
                // memo is added only if the list is still empty.
                if (dataSourceClone == Instruments.DataSource.External)
                {
                    currentDaqCount = daqCountSinceLastStart = 0;
                    startDaqTime = externalDataStartTime;
                    proxiDaqTime = startDaqTime;
                    // The first sample time is set one sample period before the start, so sample n
                    // (counting from 1) falls at firstDaqTime + n / scanRate. At a scan rate of 10
                    // this is 1e6 ticks (0.1 s) earlier, since a tick is 100 ns.
                    firstDaqTime = lastStartDaqTime = new DateTime(startDaqTime.Ticks - (long)(1e7 / scanRateClone));
                    blockDaqTime = firstDaqTime;
                    if (memoList.Count == 0)
                    {
                        memoList.Add(new Memo(0, MemoType.DaqStart, firstDaqTime));
                    }
                    UpdateMemoView();
                }
                else if ((dataSourceClone != Instruments.DataSource.Internal) || !ExternalTriggerActive())
                {
                    // When internal acquisition waits for an external trigger, this start stamping
                    // is skipped and no start memo is added here.
                    currentDaqCount = daqCountSinceLastStart = 0;
                    startDaqTime = DateTime.Now;
                    proxiDaqTime = startDaqTime;
                    firstDaqTime = lastStartDaqTime = new DateTime(startDaqTime.Ticks - (long)(1e7 / scanRateClone));
                    blockDaqTime = firstDaqTime;
                    memoList.Add(new Memo(0, MemoType.DaqStart, firstDaqTime));
                    UpdateMemoView();
                }
            }
            else if (activeStatus == ActiveStatus.Resumed)
            {
                if (m_edition == Edition.Professional)
                {
                    customTrigConditionMet = false;
                }
                // A resume rearms the trigger search from scratch while keeping the buffer
                // contents and write positions.
                trigConditionMet = false;
                triggerOrigin = Origin.NotKnown;
                triggerChannelIndex = (int) triggerSourceClone;
                triggerDataMaximum = float.MinValue;
                triggerDataMinimum = float.MaxValue;
                if ((dataSourceClone != Instruments.DataSource.Internal) || !ExternalTriggerActive())
                {
                    proxiDaqTime = DateTime.Now;
                    lastStartDaqTime = proxiDaqTime;
                    // The resume memo points at the next buffer position (scanCountOut + 1) and is
                    // timed one sample period ahead. breakList records that index as a
                    // discontinuity in the time axis.
                    memo = new Memo(scanCountOut + 1, MemoType.DaqResume, proxiDaqTime.AddSeconds(1f / scanRate));
                    memoList.Add(memo);
                    breakList.Add(memo.scanCount);
                    UpdateMemoView();
                }
            }
            else if (activeStatus == ActiveStatus.Paused)
            {
                // While paused, samples are counted but not stored, so times computed from
                // daqCountSinceLastStart still match the elapsed sample count.
                currentDaqCount += freshData.GetLength(1);
                daqCountSinceLastStart += freshData.GetLength(1);
                refreshMutex.ReleaseMutex();
                return;
            }

            if (dataSourceClone == Instruments.DataSource.Internal)
            {
                // With no channel trigger configured, the level trigger counts as already met, so
                // data flows straight into the buffer.
                if (!trigConditionMet && !ChannelTriggerActive(triggerChannelIndex))
                {
                    trigConditionMet = true;
                }

                if (m_edition == Edition.Professional)
                {
                    if (!customTrigConditionMet && !CustomTriggerActive())
                    {
                        customTrigConditionMet = true;
                    }

                    if (CustomTriggerActive() && !customTrigConditionMet && (dataSourceClone != Instruments.DataSource.History))
                    {
                        int trigTime = 0;
                        // The custom module decides whether the trigger fired in this block. It
                        // can also return a sample offset and update the display mode and
                        // triggerTime through the ref arguments.
                        customTrigConditionMet = customTrigModuleClone.TrigConditionMet(freshData, scanRateClone, ref trigTime, ref customTriggerDisplayMode, ref triggerTime);
                        if (customTrigConditionMet)
                        {
                            // The offset is clamped to a valid sample index. For example, with 100
                            // samples, 250 becomes 99 and -3 becomes 0.
                            trigTime = (int)Math.Min((((long) freshData.GetLongLength(1)) - 1), Math.Max(0, trigTime));
                            if (trigTime > 0)
                            {
                                // Samples before the trigger are counted but dropped. For example,
                                // with 100 samples and a trigger at 30, the first 30 samples add
                                // 30 to the counters and the remaining 70 become the new
                                // freshData.
                                int length = freshData.GetLength(1) - trigTime;
                                currentDaqCount += trigTime;
                                daqCountSinceLastStart += trigTime;

                                float[,] tempCustomData = new float[channelGroup.numberOfChannelsClone, length];
                                for (int channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
                                {
                                    for (int freshDataIndex = trigTime; freshDataIndex < freshData.GetLength(1); freshDataIndex++)
                                    {
                                        tempCustomData[channelIndex, freshDataIndex - trigTime] = freshData[channelIndex, freshDataIndex];
                                    }
                                }
                                freshData = tempCustomData;
                                timeIntervalTriggerIndex = trigTime;
                            }

                            if (activeStatus != ActiveStatus.Stopped)
                            {
                                activeStatus = ActiveStatus.Triggered;
                                triggerIncrement++;
                            }
                            proxiDaqTime = DateTime.Now;
                            memoList.Add(new Memo(scanCountOut + 1, MemoType.DaqTrig, proxiDaqTime));
                            UpdateMemoView();
                        }
                        else
                        {
                            // The custom trigger has not fired: the status becomes Armed, or
                            // Stopped if a timeout was flagged. The whole block is counted but not
                            // stored, and the mutex is released before returning early.
                            if (activeStatus != ActiveStatus.Stopped)
                            {
                                if (timeoutOccurred)
                                {
                                    timeoutOccurred = false;
                                    activeStatus = ActiveStatus.Stopped;
                                }
                                else
                                {
                                    activeStatus = ActiveStatus.Armed;
                                }
                            }

                            currentDaqCount += freshData.GetLength(1);
                            daqCountSinceLastStart += freshData.GetLength(1);

                            // In TimespanRemaining mode only the status text is redrawn; otherwise
                            // the graph is refreshed as well.
                            if (customTriggerDisplayMode == CustomTriggerDisplayMode.TimespanRemaining)
                            {
                                RenderStatus();
                            }
                            else
                            {
                                FastRefreshGraphics();
                            }
                            refreshMutex.ReleaseMutex();
                            return;
                        }
                    }
                }

                if (activeStatus != ActiveStatus.Stopped)
                {
                    // A pending channel trigger leaves the instrument Armed, or Stopped when a
                    // timeout was flagged; without a channel trigger it shows Scanning unless a
                    // trigger has already fired.
                    if (ChannelTriggerActive(triggerChannelIndex))
                    {
                        if (!trigConditionMet)
                        {
                            if (timeoutOccurred)
                            {
                                timeoutOccurred = false;
                                activeStatus = ActiveStatus.Stopped;
                            }
                            else
                            {
                                activeStatus = ActiveStatus.Armed;
                            }
                        }
                    }
                    else
                    {
                        if (activeStatus != ActiveStatus.Triggered)
                        {
                            activeStatus = ActiveStatus.Scanning;
                        }
                    }
                }
            }

            // Searches this block of the trigger channel for a level crossing. This branch runs
            // only while the trigger is still pending; once it has fired, later blocks take the
            // plain copy path below.
            if (!trigConditionMet && ChannelTriggerActive(triggerChannelIndex) && (dataSourceClone != Instruments.DataSource.History))
            {
                // The minimum and maximum are kept across blocks until the next reset or resume,
                // so the hysteresis below widens as more of the signal is seen.
                for (int freshDataIndex = 0; freshDataIndex < freshData.GetLength(1); freshDataIndex++)
                {
                    if (freshData[triggerChannelIndex, freshDataIndex] > triggerDataMaximum)
                    {
                        triggerDataMaximum = freshData[triggerChannelIndex, freshDataIndex];
                    }
                    if (freshData[triggerChannelIndex, freshDataIndex] < triggerDataMinimum)
                    {
                        triggerDataMinimum = freshData[triggerChannelIndex, freshDataIndex];
                    }
                }

                triggerSlope = channelGroup.channel[triggerChannelIndex].triggerSlope;
                triggerLevel = channelGroup.channel[triggerChannelIndex].triggerLevel;

                // The hysteresis thresholds lie halfway between the trigger level and the observed
                // minimum and maximum. For example, with level 2, minimum 0 and maximum 5,
                // triggerLevelLess is 1 and triggerLevelMore is 3.5.
                triggerLevelLess = triggerLevel - (Math.Abs(triggerLevel - triggerDataMinimum) / 2);
                triggerLevelMore = triggerLevel + (Math.Abs(triggerDataMaximum - triggerLevel) / 2);

                if (!trigConditionMet)
                {
                    for (int freshDataIndex = 0; freshDataIndex < freshData.GetLength(1); freshDataIndex++)
                    {
                        // Rising: a sample at or below triggerLevelLess arms FromBelow, and a
                        // later sample at or above the level fires the trigger. Reaching
                        // triggerLevelMore sets From, which disarms it until the signal drops low
                        // again. The origin persists across blocks, so the dip and the crossing
                        // may arrive in different calls.
                        if (triggerSlope == Slope.Rising)
                        {
                            if (freshData[triggerChannelIndex, freshDataIndex] <= triggerLevelLess)
                            {
                                triggerOrigin = Origin.FromBelow;
                            }
                            if ((triggerOrigin == Origin.FromBelow) && (freshData[triggerChannelIndex, freshDataIndex] >= triggerLevel))
                            {
                                trigConditionMet = true;
                            }
                            if (freshData[triggerChannelIndex, freshDataIndex] >= triggerLevelMore)
                            {
                                triggerOrigin = Origin.From;
                            }
                        }
                        else
                        {
                            // Falling mirrors this: a sample at or above triggerLevelMore sets
                            // From, and a later sample at or below the level fires. Dropping to
                            // triggerLevelLess switches the origin back to FromBelow.
                            if (freshData[triggerChannelIndex, freshDataIndex] >= triggerLevelMore)
                            {
                                triggerOrigin = Origin.From;
                            }
                            if ((freshData[triggerChannelIndex, freshDataIndex] <= triggerLevel) && (triggerOrigin == Origin.From))
                            {
                                trigConditionMet = true;
                            }
                            if (freshData[triggerChannelIndex, freshDataIndex] <= triggerLevelLess)
                            {
                                triggerOrigin = Origin.FromBelow;
                            }
                        }
                        if (trigConditionMet)
                        {
                            if (activeStatus != ActiveStatus.Stopped)
                            {
                                activeStatus = ActiveStatus.Triggered;
                                triggerIncrement++;
                            }
                            trigMetAtIndex = freshDataIndex;
                            int remaining = freshData.GetLength(1) - trigMetAtIndex;
                            // The trigger time is computed from the sample counters rather than
                            // the clock. For example, with daqCountSinceLastStart 1040, 60 samples
                            // remaining and a rate of 100, it is firstDaqTime + (1041 - 60) / 100
                            // = 9.81 s.
                            proxiDaqTime = new DateTime(firstDaqTime.Ticks +  ((long)(1e7 * ((((double) (daqCountSinceLastStart + 1)) - remaining) / scanRateClone))));
                            triggerTime = proxiDaqTime;
                            memoList.Add(new Memo(scanCountOut + 1, MemoType.DaqTrig, proxiDaqTime));
                            UpdateMemoView();
                            break;
                        }
                        // Samples before the crossing are counted but not stored; the break above
                        // leaves the counters at the trigger sample.
                        currentDaqCount++;
                        daqCountSinceLastStart++;
                    }
                }
                
                if (trigConditionMet)
                {
                    for (int channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
                    {
                        // Copying starts at the trigger sample. The counters advance only while
                        // copying channel 0, so each sample is counted once, not once per channel.
                        for (int freshDataIndex = trigMetAtIndex; freshDataIndex < freshData.GetLength(1); freshDataIndex++)
                        {
                            if (channelIndex == 0)
                            {
                                currentDaqCount++;
                                daqCountSinceLastStart++;
                            }
                            dataBuffer[channelIndex, dataBufferIndex[channelIndex]] = freshData[channelIndex, freshDataIndex];
                            measure = true;

                            // With several triggers, each one may fill the buffer up to the
                            // fraction triggerIncrement / triggerCount. For example, with a length
                            // of 1000 and 4 triggers, the second trigger stops at 500.
                            if ((++dataBufferIndex[channelIndex]) >= (dataBufferLength * Math.Min(1f, (float) triggerIncrement / (float) triggerCountClone)))
                            {
                                // Only channel 0 decides what happens when a segment fills; it is
                                // copied first, and the other channels simply stop at the same
                                // index.
                                if ((activeStatus == ActiveStatus.Stopped) || (channelIndex != 0))
                                {
                                    break;
                                }
                                else if (triggerIncrement >= triggerCountClone)
                                {
                                    // After the last trigger the acquisition stops. Otherwise a
                                    // pause memo is added and the status becomes Resumed, so the
                                    // next call rearms the trigger.
                                    activeStatus = ActiveStatus.Stopped;
                                    OnPropertyChanged(ChangeNature.Generic);
                                    RaiseStatusChangedEvent(new object[] {this, new StatusEventArgs(RentaZa.TracerDAQ.Instruments.Status.Idle)});
                                    break;
                                }
                                else
                                {
                                    blockDaqTime = new DateTime(lastStartDaqTime.Ticks + (long)(1e7 * (double)(daqCountSinceLastStart) / scanRateClone));
                                    memoList.Add(new Memo(dataBufferIndex[channelIndex], MemoType.DaqPause, blockDaqTime));
                                    UpdateMemoView();
                                    activeStatus = ActiveStatus.Resumed;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Stores the whole block when no trigger search is pending: untriggered, external
                // or history data, or samples arriving after the trigger fired.
                for (int channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
                {
                    for (int freshDataIndex = 0; freshDataIndex < freshData.GetLength(1); freshDataIndex++)
                    {
                        if (channelIndex == 0)
                        {
                            currentDaqCount++;
                            daqCountSinceLastStart++;
                        }
                        dataBuffer[channelIndex, dataBufferIndex[channelIndex]] = freshData[channelIndex, freshDataIndex];
                        // Without a trigger, or when the data does not come from the internal
                        // source, the buffer simply fills to its full length and the acquisition
                        // then stops. The continue skips the segment logic below.
                        if ((triggerSourceClone == TriggerSource.None) || (dataSource != Instruments.DataSource.Internal))
                        {
                            if ((++dataBufferIndex[channelIndex]) >= dataBufferLength)
                            {
                                if (activeStatus == ActiveStatus.Stopped)
                                {
                                    break;
                                }
                                activeStatus = ActiveStatus.Stopped;
                                OnPropertyChanged(ChangeNature.Generic);
                                RaiseStatusChangedEvent(new object[] {this, new StatusEventArgs(RentaZa.TracerDAQ.Instruments.Status.Idle)});
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Triggered acquisition uses the same segment limit as the crossing path,
                        // truncated to an integer.
                        if ((++dataBufferIndex[channelIndex]) >= ((int) (dataBufferLength * Math.Min(1.0, (double) triggerIncrement / (double) triggerCountClone))))
                        {
                            if ((activeStatus == ActiveStatus.Stopped) || (channelIndex != 0))
                            {
                                break;
                            }
                            else if (triggerIncrement >= triggerCountClone)
                            {
                                activeStatus = ActiveStatus.Stopped;
                                OnPropertyChanged(ChangeNature.Generic);
                                status = RentaZa.TracerDAQ.Instruments.Status.Idle;
                                RaiseStatusChangedEvent(new object[] {this, new StatusEventArgs(RentaZa.TracerDAQ.Instruments.Status.Idle)});
                                customTriggerDisplayMode = CustomTriggerDisplayMode.None;
                                break;
                            }
                            else
                            {
                                if (CustomTriggerActive())
                                {
                                    // The pause time is triggerTime plus one segment. With a
                                    // custom trigger that is the module's samples per trigger
                                    // divided by the rate; otherwise it is the time span divided
                                    // by the trigger count. For example, 60 s over 3 triggers
                                    // gives 20 s.
                                    blockDaqTime = new DateTime(triggerTime.Ticks + ((long)(1e7 * CustomTrigModule.GetSamplesPerTrigger() / scanRateClone )));
                                }
                                else
                                {
                                    blockDaqTime = new DateTime(triggerTime.Ticks + ((long)(1e7 * (scanTimeSpanClone / triggerCount))));
                                }
                                memoList.Add(new Memo(dataBufferIndex[channelIndex], MemoType.DaqPause, blockDaqTime));
                                // With an external trigger, a resume memo follows the pause
                                // immediately at the next index, and breakList records the
                                // discontinuity.
                                if (ExternalTriggerActive())
                                {
                                    memo = new Memo(dataBufferIndex[channelIndex] + 1, MemoType.DaqResume, blockDaqTime);
                                    memoList.Add(memo);
                                    breakList.Add(memo.scanCount);
                                }
                                UpdateMemoView();
                                activeStatus = ActiveStatus.Resumed;
                                break;
                            }
                        }
                    }
                }
                timeIntervalTriggerIndex = 0;
                measure = true;
            }
            // All channels advance in step, so channel 0's write position is the number of valid
            // scans in the buffer.
            scanCount = dataBufferIndex[0];

            if (measure)
            {
                #region Alarm & Measurement Processing
                
                if (m_edition == Edition.Professional)
                {
                    if (dataSourceClone != Instruments.DataSource.External)
                    {
                        // Alarms are skipped for external data; measurement still runs.
                        ProcessInternalAlarms();
                    }
                    ProcessInternalMeasure();

                    //Custom measurement
                    bool customMeasurementRequired = false;
                    bool[] customMeasurementChannel = null;
                    if(customMeasureModuleClone != null)
                        customMeasurementChannel = new bool[channelGroup.numberOfChannelsClone];

                    // Flags every channel that has measurement enabled so the custom module knows
                    // which rows to process.
                    for (int channelIndex = 0; channelIndex < maxChannels; channelIndex++)
                    {
                        if (channelGroup.channel[channelIndex].measure)
                        {
                            if (customMeasureModuleClone != null)
                                customMeasurementChannel[channelIndex] = true;
                            customMeasurementRequired = true;
                        }
                    }
                    if (customMeasurementRequired)
                    {
                        // The module is refreshed only when some channel needs measuring. A null
                        // module clears any earlier result, and readyForMeasureData tells the
                        // consumer that a new result is available.
                        customMeasureModuleClone = customMeasureModule;
                        if (customMeasureModuleClone != null)
                        {
                            customMeasureData = customMeasureModuleClone.ProcessData(dataBuffer, customMeasurementChannel, scanCountOut, (scanCount - scanCountOut), scanRateClone);
                        }
                        else
                        {
                            customMeasureData = null;
                        }
                        readyForMeasureData = true;
                    }
                }
                #endregion

                #region Logger Processing
                // Only internally acquired data is logged. For the other sources, historyPathClone
                // points at the file being viewed.
                if (dataSourceClone == Instruments.DataSource.Internal)
                {
                    unsavedData = true;
                    if (loggerEnabled)
                    {
                        // The first logged block names the history file after its start time and
                        // remembers the start count and time, which later appended blocks reuse.
                        if (writeLogHeader)
                        {
                            writeLogHeader = false;
                            startLogTime = proxiDaqTime;
                            startLogCount = scanCountOut;
                            // The time format uses underscores rather than colons, and the
                            // invariant culture keeps the file name independent of the regional
                            // settings.
                            historyPath = historyFolder + "\\" + startLogTime.ToString("MMM dd yyyy, hh_mm_ss.fff tt", CultureInfo.InvariantCulture) + historyExtension;
                            historyPathClone = historyPath;
                            memoList.Add(new Memo(scanCountOut, MemoType.LogStart, startLogTime));
                            UpdateMemoView();
                        }

                        try
                        {
                            if (!Directory.Exists(historyFolder))
                            {
                                Directory.CreateDirectory(historyFolder);
                            }
                            // Writes the new scans asynchronously with appending allowed, passing
                            // the delegate as the callback state. The data counts as saved only if
                            // starting the write did not throw.
                            AsyncLogData.BeginInvoke(historyPathClone, startLogTime, scanCountOut, scanCount, true, startLogCount, AsyncLogDataCallback, AsyncLogData);
                            unsavedData = false;
                        }
                        catch (Exception ex)
                        {
                            // The logger error is flagged and reported, and unsavedData stays set.
                            m_logError = true;
                            OnTryCatchErrorOccurred("Logger Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
                        }
                    }
                    else
                    {
                        historyPathClone = "";
                    }
                }
                else
                {
                    historyPathClone = historyFile;
                }
                #endregion

                // blockDaqTime is the time of the last counted sample and proxiDaqTime the time of
                // the next one. For example, at 50 scans per second with 500 counted, they are 10
                // s and 10.02 s after lastStartDaqTime.
                blockDaqTime = new DateTime(lastStartDaqTime.Ticks + ((long)(1e7 * (double) daqCountSinceLastStart / scanRateClone)));
                proxiDaqTime = new DateTime(lastStartDaqTime.Ticks + ((long)(1e7 * (double) (daqCountSinceLastStart + 1) / scanRateClone)));
                
                // The processed mark advances only after alarms, measurement and logging, which
                // all read the old scanCountOut as the start of the new range.
                scanCountOut = scanCount;

                // A live acquisition that stopped with a full buffer switches to playback at the
                // end, adds the stop memos and writes the memo log.
                if ((dataSourceClone != Instruments.DataSource.History) && (activeStatus == ActiveStatus.Stopped) && (scanCountOut == dataBufferLength))
                {
                    if (!playbackMode)
                    {
                        playerCursorCount = scanCountOut;
                        TransitionToPlaybackMode();
                    }

                    if (loggerEnabled && (dataSourceClone == Instruments.DataSource.Internal))
                    {
                        memoList.Add(new Memo(scanCountOut, MemoType.LogStop, blockDaqTime));
                    }
                    // A DaqStop memo is added only when the list holds nothing but the start memo.
                    if (memoList.Count == 1)
                    {
                        memoList.Add(new Memo(scanCountOut, MemoType.DaqStop, blockDaqTime));
                    }
                    UpdateMemoLog();
                    UpdateMemoView();
                }
                // Snapshots for drawing, taken while the mutex is still held.
                scanCountClone = scanCount;
                activeStatusClone = activeStatus;
                if (playbackStatus != ActiveStatus.Started)
                {
                    FastRefreshGraphics();
                }
                measure = false;
            }
            else
            {
                RenderStatus();
            }
            refreshMutex.ReleaseMutex();
            // Set only after the mutex is released.
            readyForErrorAndPauseMemos = true;
        }

        /// <summary>
        /// Writes scans startScanCount to endScanCount-1 into an existing history file. It reads an
        /// Int64 offset stored after the config header and, at that offset, writes chunkData, the
        /// start ticks and an Int32 scan count, followed by the scans. Each scan is stored as one
        /// float per channel, in channel order. It returns false, without reporting, when the file
        /// does not exist, so SaveConfig must create the file first.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
        private bool UpdateDataLog(string path, DateTime startTime, int startScanCount, int endScanCount, bool allowAppend)
        {
            FileStream stream = null;
			try
			{
				if (!File.Exists(path))
				{
					return false;
				}
				// A read-only file is made writable by replacing its attributes with Archive only.
				if (File.Exists(path) && ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
				{
					File.SetAttributes(path, FileAttributes.Archive);
				}

                int currentScanCount = 0;
				stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
				BinaryWriter bw = new BinaryWriter(stream);
                BinaryReader br = new BinaryReader(stream);
                stream.Position = configType.Length + 1 + 8;
                
                // let us find the append location
                stream.Position = br.ReadInt64();
                
                // read current scan count
                long resumeScan = stream.Position;
				bw.Write(chunkData);
				bw.Write(startTime.Ticks);

                // A new chunk (at the end of the file, or when appending is not allowed) starts
                // with a count of 0. Otherwise the existing count is read and its scans are
                // skipped. For example, 200 scans on 3 channels skip 200 × 4 × 3 = 2400 bytes.
                if ((stream.Length == stream.Position) || (!allowAppend))
                {
                    bw.Write(currentScanCount);
                }
                else
                {
                    currentScanCount = br.ReadInt32();
                }

                // lets move and prepare for insertion
                stream.Position = stream.Position + (currentScanCount * sizeof(float) * channelGroup.numberOfChannelsClone);

                if (dataBuffer != null)
                {
                    for (int dataSeek = startScanCount; dataSeek < endScanCount; dataSeek++)
                    {
					    for (int channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
					    {
						    bw.Write(dataBuffer[channelIndex, dataSeek]);
					    }
    					
					    // Yields the thread every 1000 scans so that a large write does not
					    // monopolise the CPU.
					    if ((dataSeek % 1000) == 0)
					    {
						    Thread.Sleep(0);
					    }
                    }
                    currentScanCount = currentScanCount + (endScanCount - startScanCount);
                }
                
                // resume where we left
                stream.Position = resumeScan + (chunkData.Length) + 1 + 8;
				bw.Write(currentScanCount);
                // Stores the current file length in the header.
                stream.Position = configType.Length + 1;
                bw.Write(stream.Length);
				stream.Close();
                stream = null;
            }
            catch (Exception ex)
            {
                // On failure the stream is closed, the error is reported and false is returned.
                if (stream != null)
                {
                    stream.Close();
                }
                stream = null;
                OnTryCatchErrorOccurred("Data Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exports the buffered scans through the internal or custom export module, holding
        /// refreshMutex for the whole call. It refuses when a custom format is selected without a
        /// custom module (Professional edition with an explicit path) or when no scans are
        /// available. Before exporting it fills timestamps with one tick value per scan.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
        protected override bool ExportData(string path)
        {
            refreshMutex.WaitOne();

            if ((m_edition == Edition.Professional) && (path != null) && (path.Length > 0))
            {
                // Format list entries beyond the internal module's formats belong to the custom
                // module.
                if ((exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone) >= exportEngine.internalModule.GetFileFormats().Length) && (exportEngine.customModuleClone == null))
                {
                    refreshMutex.ReleaseMutex();
                    OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: No custom export module detected.", ErrorAction.ShowErrorDialog);
                    return false;
                }
            }

            if (scanCountOut == 0)
            {
                refreshMutex.ReleaseMutex();
                OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: No data currently available for export.", ErrorAction.ShowErrorDialog);
                return false;
            }
            string[] channelNames = new string[channelGroup.numberOfChannelsClone];

            // Generate custom tick count array not based on POSIX standard.
            int customDaqCount = 0;
            DateTime tempDaqTime = startDaqTime;
            int nextScanCount = 0;
            DateTime nextDaqTime = startDaqTime;
            Memo tempMemo = null;
            int memoCounter2 = 0;
            bool grabTempDaqTime = true;

            string delimitor = "";
            // CSV uses the current culture's list separator; other formats use the configured
            // delimiter, with ";" as the fallback.
            if (exportEngine.fileFormat.ToLower(CultureInfo.InvariantCulture) == "csv")
            {
                delimitor = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            else
            {
                switch (exportEngine.delimiter)
                {
                    case RentaZa.TracerDAQ.Instruments.Delimiter.Comma:
                        delimitor = ",";
                        break;

                    case RentaZa.TracerDAQ.Instruments.Delimiter.Space:
                        delimitor = " ";
                        break;

                    case RentaZa.TracerDAQ.Instruments.Delimiter.Tab:
                        delimitor = "\t";
                        break;

                    default:
                        delimitor = ";";
                        break;
                }
            }

            // Rebuilds the scan times run by run. Within a run, scan k of the run is at the run's
            // start time + k / rate. A DaqResume memo starts a new run at its 1-based scanCount,
            // and a DaqTrig memo at the same scanCount replaces that run's start time. For
            // example, a resume memo at scanCount 501 makes index 500 start the new run.
            for (int scanCount = 0; scanCount < scanCountOut; scanCount++)
            {
                if ((scanCount + 1) >= nextScanCount)
                {
                    if (grabTempDaqTime)
                    {
                        customDaqCount = 0;
                        tempDaqTime = nextDaqTime;
                        grabTempDaqTime= false;
                        // Searches forward from the last memo used for the next DaqResume. After
                        // finding it, the search continues only to find a matching DaqTrig; when
                        // no resume remains, the current run extends to the end.
                        for (int i = memoCounter2; i < memoList.Count; i++)
                        {
                            tempMemo = memoList[i];
                            if (!grabTempDaqTime)
                            {
                                if (tempMemo.memoType == MemoType.DaqResume)
                                {
                                    grabTempDaqTime = true;
                                    nextScanCount = tempMemo.scanCount;
                                    nextDaqTime = tempMemo.dateTime;
                                    memoCounter2 = i + 1;
                                }
                            }
                            else if ((tempMemo.memoType == MemoType.DaqTrig) && (tempMemo.scanCount == nextScanCount))
                            {
                                nextDaqTime = tempMemo.dateTime;
                                memoCounter2 = i + 1;
                                break;
                            }
                        }
                    }
                }
                // For example, at 1000 scans per second, the 250th scan of a run is 2 500 000
                // ticks (0.25 s) after the run's start.
                timestamps[scanCount] = tempDaqTime.Ticks + ((long)(1e7 * ((double) customDaqCount / scanRateClone)));
                customDaqCount++;
            }

            for (int channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
            {
                channelNames[channelIndex] = channelGroup.channel[channelIndex].name;
            }

            try
            {
                // Build default file name and save to the export folder.
                if ((path == null) || (path.Length == 0))
                {
                    // Without an explicit path, the file goes into exportFolder, named after the
                    // first scan's time and the current file format.
                    if (!Directory.Exists(exportFolder))
                    {
                        Directory.CreateDirectory(exportFolder);
                    }
                    exportEngine.fileFormatClone = exportEngine.FileFormat;
                    path = exportFolder + "\\" + new DateTime(timestamps[0]).ToString("MMM dd yyyy, hh_mm_ss.fff tt", CultureInfo.InvariantCulture) + "." + exportEngine.fileFormatClone;
                }
                if (exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone) < exportEngine.internalModule.GetFileFormats().Length)
                {
                    exportEngine.internalModule.ProcessData(path, exportEngine.fileFormatClone, channelNames, timestamps, delimitor, dataBuffer, 0, scanCountOut, scanRateClone, precision, memoList);
                }
                else if (m_edition == Edition.Professional)
                {
                    exportEngine.customModuleClone.ProcessData(path, exportEngine.fileFormatClone, channelNames, timestamps, delimitor, dataBuffer, 0, scanCountOut, scanRateClone, precision, memoList);
                }
            }
            catch (Exception ex)
            {
                // On failure the mutex is released, the active module is closed and the error is
                // reported.
                refreshMutex.ReleaseMutex();
                if (exportEngine.fileFormatList.IndexOf(exportEngine.fileFormatClone) < exportEngine.internalModule.GetFileFormats().Length)
                {
                    exportEngine.internalModule.Close();
                }
                else if (m_edition == Edition.Professional)
                {
                    exportEngine.customModuleClone.Close();
                }
                OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
                return false;
            }
            // A successful export counts as saving the data.
            unsavedData = false;
            refreshMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Saves the entire buffer to a history file. A path that does not already end in
        /// historyExtension (compared over its last four characters, ignoring case) has the
        /// extension appended.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
        public override bool SaveData(string path)
        {
            if ((path == null) || (path.Length == 0))
            {
                OnTryCatchErrorOccurred("Data Save Error.\n\nError Message: Invalid path specified.", ErrorAction.ShowErrorDialog);
                return false;
            }
            if ((path.Length < 4) || (string.Compare(path.Substring(path.Length - 4, 4), historyExtension, true, CultureInfo.InvariantCulture) != 0))
            {
                path = path + historyExtension;
            }
            // A manual save always writes the whole buffer from scratch, without appending. Once
            // written, the data counts as saved, as after an export.
            if (!SaveData(path, startDaqTime, 0,scanCountOut, false, 0))
                return false;
            unsavedData = false;
            return true;
        }

        /// <summary>
        /// Writes the config, then the scans, then the memos to a history file under refreshMutex,
        /// stopping at the first step that fails. An appending save writes the config only when
        /// configChanged is set, and clears that flag once the write succeeds. A full save always
        /// rewrites the config. endScanCount 0 is reported as having no data.
        /// </summary>
        [Obfuscation(Exclude=false, StripAfterObfuscation=false)]
		protected bool SaveData(string path, DateTime startTime, int startScanCount, int endScanCount, bool allowAppend, int scanCountOffset) 
		{
            refreshMutex.WaitOne();
            if (endScanCount == 0)
            {
                refreshMutex.ReleaseMutex();
                OnTryCatchErrorOccurred("Data Save Error.\n\nError Message: No data currently available for save.", ErrorAction.ShowErrorDialog);
                return false;
            }
			bool success = true;
            
            if (allowAppend)
            {
                if (configChanged)
                {
                    success = SaveConfig(path);
                    configChanged = !success;
                }
            }
            else
            {
                success = SaveConfig(path);
            }

            if (success)
            {
                success = UpdateDataLog(path, startTime, startScanCount, endScanCount, allowAppend);
            }
            if (success)
            {
                success = UpdateMemoLog(path, scanCountOffset);
            }
            refreshMutex.ReleaseMutex();
            return success;
		}
    }
}
