/*
 * Drives the acquisition and playback side of a strip chart: property setters check and store scan
 * timing, data source, module settings, logger and playback options, and ExecuteAction moves
 * activeStatus between Stopped, Waiting, Started, Resumed, Paused and WaitingForRestart. Timed
 * starts use three timers: startTimer fires once at scanStartTime, pendingTimer redraws the
 * countdown until then, and timeoutTimer counts one-second ticks against scanTimeout. Bad input is
 * reported through OnInstrumentErrorOccurred instead of thrown, and most changes end in
 * OnPropertyChanged with Generic or FullReset. History arrives as an array through SetHistoryData
 * or as a file through HistoryFile. Both hold historyMutex and then take refreshMutex, which
 * FastRefreshGraphics also holds while it rebuilds vertices and renders, while live external
 * arrays pass through ExternalData under externalDataMutex.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class StripChart : RentaZa.TracerDAQ.Instruments.Graph, RentaZa.TracerDAQ.Instruments.IOwner
    {
        /// <summary>
        /// Fires when the delay armed by ExecuteAction(Start), or by a later ScanStartTime change,
        /// runs out, and moves a Waiting chart on to acquisition.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void OnStartTimerTick(object sender, System.EventArgs e)
        {
            // The start timer is one-shot. It is stopped first so it never fires twice, and the
            // state is rechecked because a pause, stop or source change may have happened during
            // the delay.
            startTimer.Stop();
            if (globalStop || activeStatus != ActiveStatus.Waiting || dataSourceClone == DataSource.History)
                return;
            // With no scans yet collected this is a fresh start that arms the timeout. Otherwise
            // it continues an earlier run as Resumed, and the timeout is left alone.
            if (scanCountOut == 0)
            {
                // Started is published before the timeout is armed, so listeners see the new state
                // even when scanTimeout is 0.
                activeStatus = ActiveStatus.Started;
                OnPropertyChanged(ChangeNature.Generic);
                // The timer is stopped before Interval and timeoutStartTime are reset, so an
                // earlier countdown cannot carry over into this run.
                timeoutTimer.Stop();
                if (scanTimeout > 0)
                {
                    // OnTimeoutTimerTick counts these one-second ticks in
                    // scanTimeoutIntervalCount, and ScanTimeout measures from timeoutStartTime.
                    timeoutTimer.Interval = 1000;
                    timeoutStartTime = System.DateTime.Now;
                    timeoutTimer.Start();
                }
            }
            else
            {
                // A resume leaves timeoutTimer as it was, so a countdown already running from the
                // first start goes on from where it is.
                activeStatus = ActiveStatus.Resumed;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Redraws the chart at each tick while a scheduled start is pending, so the time left to
        /// scanStartTime stays current on screen.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void OnPendingTimerTick(object sender, System.EventArgs e)
        {
            // The redraw still runs on the final tick, so the countdown display is refreshed once
            // the start time passes.
            if (globalStop || scanStartTime.CompareTo(System.DateTime.Now) <= 0)
                pendingTimer.Stop();
            // The refresh runs after a global stop too, so the chart is drawn once more after the
            // timer is stopped.
            FastRefreshGraphics();
        }

        /// <summary>
        /// Counts the seconds of a timed run and, once scanTimeout is reached, ends acquisition as
        /// a timeout.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void OnTimeoutTimerTick(object sender, System.EventArgs e)
        {
            // Example: with scanTimeout 2.5 the counts 1 and 2 fall short, and the stop comes on
            // the third tick, about 3 s after arming.
            scanTimeoutIntervalCount++;
            // The timer ticks once per second, so counting ticks against scanTimeout measures
            // whole seconds; a fractional timeout rounds up to the next tick.
            if (scanTimeoutIntervalCount >= scanTimeout)
            {
                // timeoutOccurred is set and the timer stopped even if the chart is already
                // Stopped, so the timeout is still recorded.
                timeoutOccurred = true;
                timeoutTimer.Stop();
                // A chart that is already stopped gets no second stop, so no duplicate DaqStop
                // memo or notification is produced.
                if (activeStatus != ActiveStatus.Stopped)
                {
                    activeStatus = ActiveStatus.Stopped;
                    // The timeout memo is appended before the stop memo, so the annotations list
                    // the cause first and the stop second.
                    AppendSysMemo(MemoType.DaqTimeout);
                    AppendSysMemo(MemoType.DaqStop);
                    OnPropertyChanged(ChangeNature.Generic);
                    FastRefreshGraphics();
                }
            }
        }

        /// <summary>
        /// Seconds a run may last before it is stopped as a timeout, with 0 for no limit. The
        /// setter can rearm the running countdown, or end the run at once.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the scan timeout (in seconds) that is the maximum time allowed to complete the task. A value of 0 indicates no timeout.")]
        [DefaultValue(0f)]
        public float ScanTimeout
        {
            get
            {
                return scanTimeout;
            }
            set
            {
                // At design time a negative value is clamped to 0; at runtime it is reported as an
                // error and ignored.
                if (value >= 0 || DesignMode)
                {
                    // A negative value reaches this point only in design mode, because the runtime
                    // case goes to the error branch.
                    if (value < 0)
                    {
                        value = 0;
                    }

                    // Setting the current value again does nothing, so no notification is raised.
                    if (value != scanTimeout)
                    {
                        scanTimeout = value;

                        // Zero turns the timeout off, so a running countdown is cancelled and
                        // nothing else is done.
                        if (scanTimeout == 0)
                        {
                            timeoutTimer.Stop();
                            OnPropertyChanged(ChangeNature.Generic);
                            return;
                        }

                        // When the countdown is not running, the new value is only stored and
                        // announced; it is used the next time a start arms timeoutTimer.
                        if (timeoutTimer.Enabled)
                        {
                            timeoutTimer.Stop();
                            // Changing the timeout while it runs restarts the countdown only if
                            // the new limit has not yet passed, measured from the old start;
                            // otherwise the scan stops at once as a timeout.
                            if (timeoutStartTime.AddSeconds(scanTimeout).CompareTo(System.DateTime.Now) > 0)
                            {
                                // Example: a run started 5 s ago with a new value of 8 comes here
                                // and rearms the one-second timer from now; a new value of 3 takes
                                // the stop branch below.
                                timeoutTimer.Interval = 1000;
                                timeoutStartTime = System.DateTime.Now;
                                timeoutTimer.Start();
                            }
                            else if (activeStatus != ActiveStatus.Stopped)
                            {
                                // This is the same stop sequence that OnTimeoutTimerTick uses when
                                // the limit is reached.
                                timeoutOccurred = true;
                                activeStatus = ActiveStatus.Stopped;
                                AppendSysMemo(MemoType.DaqTimeout);
                                AppendSysMemo(MemoType.DaqStop);
                                OnPropertyChanged(ChangeNature.Generic);
                                FastRefreshGraphics();
                            }
                        }
                        else
                        {
                            OnPropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanTimeoutInvalid, "ScanTimeout was set to an invalid value", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// The time at which Start begins acquiring. A value still in the future makes Start wait
        /// in the Waiting state until that moment.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the scan start time.")]
        public System.DateTime ScanStartTime
        {
            get
            {
                return scanStartTime;
            }
            set
            {
                // MinValue means "now" only in the designer; at runtime it is rejected.
                if (value != System.DateTime.MinValue || DesignMode)
                {
                    // Only reachable in design mode, where MinValue is replaced by the current
                    // time.
                    if (value == System.DateTime.MinValue)
                    {
                        value = System.DateTime.Now;
                    }

                    // Assigning the same instant again does nothing, so no notification or timer
                    // change follows.
                    if (value.CompareTo(scanStartTime) != 0)
                    {
                        scanStartTime = value;

                        // Moving the start time during a pending wait re-arms the timers, or
                        // starts immediately if the new time has already passed. The checks mirror
                        // OnStartTimerTick.
                        if (startTimer.Enabled)
                        {
                            // All three timers are stopped first, so the reschedule below starts
                            // from a known state.
                            startTimer.Stop();
                            pendingTimer.Stop();
                            timeoutTimer.Stop();
                            if (scanStartTime.CompareTo(System.DateTime.Now) > 0)
                            {
                                // DateTime ticks are 100 ns, so dividing by 10000 gives
                                // milliseconds; a start 2.5 s ahead gives 25,000,000 ticks, which
                                // is 2500 ms.
                                startTimer.Interval = (int)((scanStartTime.Ticks - System.DateTime.Now.Ticks) / 10000);
                                startTimer.Start();
                                pendingTimer.Start();
                            }
                            else if (!globalStop && activeStatus == ActiveStatus.Waiting && dataSourceClone != DataSource.History)
                            {
                                if (scanCountOut == 0)
                                {
                                    activeStatus = ActiveStatus.Started;
                                    OnPropertyChanged(ChangeNature.Generic);
                                    if (scanTimeout > 0)
                                    {
                                        timeoutTimer.Interval = 1000;
                                        timeoutStartTime = System.DateTime.Now;
                                        timeoutTimer.Start();
                                    }
                                }
                                else
                                {
                                    activeStatus = ActiveStatus.Resumed;
                                    OnPropertyChanged(ChangeNature.Generic);
                                }
                            }
                        }
                        else
                        {
                            // With no start pending, the value is only stored, and the next Start
                            // compares it with the clock.
                            OnPropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanStartTimeInvalid, "ScanStartTime was set to an invalid value", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Chooses where samples come from. Switching into History saves the live configuration,
        /// and switching out of it recalls that configuration.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the data source.")]
        [DefaultValue(DataSource.Internal)]
        public override DataSource DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to DataSource that name no member, and
                // those are reported instead of stored.
                if (Enum.IsDefined(typeof(DataSource), value))
                {
                    // Setting the current source again is a no-op, so the configuration is not
                    // saved or recalled a second time.
                    if (dataSource != value)
                    {
                        // Entering History mode saves the live configuration so that leaving
                        // History can restore it, since loading a history file replaces the
                        // configuration.
                        if (value == DataSource.History)
                        {
                            SaveConfig(false);
                        }
                        else if (dataSource == DataSource.History)
                        {
                            RecallConfig(false, false);
                        }

                        // The save or recall above runs while dataSource still holds the old
                        // source, and the new value is assigned only afterwards.
                        dataSource = value;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.DataSourceInvalid, "Invalid DataSource value.", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization. Any value, null included,
        /// is stored and announced with Generic.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITrigModule CustomTrigModule
        {
            get
            {
                return customTrigModule;
            }
            set
            {
                customTrigModule = value;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Stored without checks, like CustomTrigModule; null is accepted and announced the same
        /// way.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IApplicationConfigModule CustomConfigModule
        {
            get
            {
                return customApplicationConfigModule;
            }
            set
            {
                customApplicationConfigModule = value;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// The given object is not kept. Its config and filter are copied into the existing
        /// daqSettings instance, so the object returned by the getter stays the same one.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the primary Daq module settings.")]
        public DaqSettings DaqSettings
        {
            get
            {
                return daqSettings;
            }
            set
            {
                // A null settings object is reported as a whole, and neither config nor filter is
                // touched.
                if (value != null)
                {
                    // With no module attached any config is accepted. The filter is validated
                    // separately, so one part can be applied while the other reports an error.
                    if (daqSettings.moduleClone == null || daqSettings.moduleClone.ValidateConfig(value.config))
                    {
                        // An unchanged config raises no notification.
                        if (daqSettings.config != value.config)
                        {
                            daqSettings.config = value.config;
                            OnPropertyChanged(ChangeNature.Generic);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqConfigInvalid, "Config was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }

                    if (value.filter != null)
                    {
                        // The filter is updated in place through Update, and no change
                        // notification is raised for a filter change in this setter.
                        if (!daqSettings.filter.Equals(value.filter))
                        {
                            daqSettings.filter.Update(value.filter);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqFilterInvalid, "Filter was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqSettingsInvalid, "DaqSettings was set to an invalid value", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Follows the same rules as DaqSettings for the auxiliary module: config is checked
        /// against auxSettings.moduleClone and the filter is updated in place, with the Aux error
        /// codes.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the auxiliary Daq module settings.")]
        public DaqSettings AuxSettings
        {
            get
            {
                return auxSettings;
            }
            set
            {
                if (value != null)
                {
                    if (auxSettings.moduleClone == null || auxSettings.moduleClone.ValidateConfig(value.config))
                    {
                        if (auxSettings.config != value.config)
                        {
                            auxSettings.config = value.config;
                            OnPropertyChanged(ChangeNature.Generic);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.AuxConfigInvalid, "Config was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }

                    if (value.filter != null)
                    {
                        if (!auxSettings.filter.Equals(value.filter))
                        {
                            auxSettings.filter.Update(value.filter);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.AuxFilterInvalid, "Filter was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.AuxSettingsInvalid, "AuxSettings was set to an invalid value", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Scans per second per channel, clamped so that the scan time span fits the buffer and the
        /// hardware limit is never exceeded.
        /// </summary>
        [Category("Daq")]
        [Description("Specifies the scan rate (samples/sec per channel) used by the Daq device.")]
        [DefaultValue(1000f)]
        public override float ScanRate
        {
            get
            {
                return scanRate;
            }
            set
            {
                // Example: a buffer of 100000 points over a 10 s span caps the rate at 10000
                // scans/s. A 1e-6 floor keeps the rate positive. The hardware limit is applied
                // last.
                float max = maxBufferDataLength / scanTimeSpan;

                // The floor is applied before the buffer cap, so if max itself is below 1e-6 the
                // cap wins and the stored rate is max.
                if (value < 1e-6f)
                {
                    value = 1e-6f;
                }

                if (value > max)
                {
                    value = max;
                }

                if (value > maxScanRateLimit)
                {
                    value = maxScanRateLimit;
                }

                // Out-of-range input is clamped silently rather than reported. A notification
                // follows only when the clamped value differs from the current rate.
                if (value != scanRate)
                {
                    scanRate = value;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Dispatches a control action. Acquisition actions act on activeStatus, playback actions
        /// on playbackStatus, and the rest forward to config, export, print or snapshot handling.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ExecuteAction(Action action)
        {
            // In the designer every action is ignored, so no timer, dialog or file operation runs
            // at design time.
            if (DesignMode)
                return;

            // A zero-wait probe. If errorMutex is held elsewhere, the action is dropped instead of
            // blocking the UI thread. It is released at once because it is only a test.
            if (errorMutex.WaitOne(0, true))
                errorMutex.ReleaseMutex();
            else
                return;

            switch (action)
            {
                case Action.Start:
                    // Start acts only from Stopped or Paused, and never while the source is
                    // History, so a Start during Waiting or a run is ignored.
                    if (activeStatus == ActiveStatus.Stopped || activeStatus == ActiveStatus.Paused)
                    {
                        if (dataSourceClone != DataSource.History)
                        {
                            // Any pending scheduled start is cancelled before the schedule is
                            // worked out again from scanStartTime.
                            startTimer.Stop();
                            if (activeStatus == ActiveStatus.Stopped)
                            {
                                // A future start time puts the chart in Waiting and arms the
                                // one-shot start timer for the remaining milliseconds (ticks /
                                // 10000). pendingTimer keeps redrawing the countdown until then.
                                if (scanStartTime.CompareTo(System.DateTime.Now) > 0)
                                {
                                    // A fresh run from Stopped raises FullReset before entering
                                    // Waiting. Resuming from Paused, in the branch below, raises
                                    // no reset.
                                    OnPropertyChanged(ChangeNature.FullReset);
                                    activeStatus = ActiveStatus.Waiting;
                                    OnPropertyChanged(ChangeNature.Generic);
                                    startTimer.Interval = (int)((scanStartTime.Ticks - System.DateTime.Now.Ticks) / 10000);
                                    startTimer.Start();
                                    pendingTimer.Start();
                                }
                                else
                                {
                                    activeStatus = ActiveStatus.Started;
                                    // The status is set before FullReset so listeners see Started
                                    // while the reset runs. The Waiting path resets first and then
                                    // notifies the state change separately.
                                    OnPropertyChanged(ChangeNature.FullReset);
                                    if (scanTimeout > 0)
                                    {
                                        // The timeout countdown is restarted from now, so a fresh
                                        // run gets the full scanTimeout.
                                        timeoutTimer.Stop();
                                        timeoutTimer.Interval = 1000;
                                        timeoutStartTime = System.DateTime.Now;
                                        timeoutTimer.Start();
                                    }
                                }
                            }
                            else
                            {
                                // Resuming from Paused keeps the collected data. With a future
                                // start time the chart waits again, and OnStartTimerTick then
                                // chooses Started or Resumed according to scanCountOut.
                                if (scanStartTime.CompareTo(System.DateTime.Now) > 0)
                                {
                                    activeStatus = ActiveStatus.Waiting;
                                    OnPropertyChanged(ChangeNature.Generic);
                                    startTimer.Interval = (int)((scanStartTime.Ticks - System.DateTime.Now.Ticks) / 10000);
                                    startTimer.Start();
                                    pendingTimer.Start();
                                }
                                else
                                {
                                    // The resume does not touch timeoutTimer, which is in whatever
                                    // state the run and the pause left it.
                                    activeStatus = ActiveStatus.Resumed;
                                    OnPropertyChanged(ChangeNature.Generic);
                                }
                            }
                        }
                    }
                    break;

                case Action.Pause:
                    // Pause applies to Waiting, Started, Resumed and WaitingForRestart. It is
                    // ignored for a History source.
                    if (activeStatus != ActiveStatus.Stopped && activeStatus != ActiveStatus.Paused && dataSourceClone != DataSource.History)
                    {
                        // Only startTimer is stopped here, so timeoutTimer and pendingTimer keep
                        // running through the pause.
                        startTimer.Stop();
                        activeStatus = ActiveStatus.Paused;
                        OnPropertyChanged(ChangeNature.Generic);
                        AppendSysMemo(MemoType.DaqPause);
                    }
                    break;

                case Action.PauseAndRestart:
                    if (activeStatus != ActiveStatus.Stopped && activeStatus != ActiveStatus.Paused && dataSourceClone != DataSource.History)
                    {
                        startTimer.Stop();
                        // Unlike Pause, this sets WaitingForRestart, and the DaqPause memo depends
                        // on readyForErrorAndPauseMemos.
                        activeStatus = ActiveStatus.WaitingForRestart;
                        OnPropertyChanged(ChangeNature.Generic);

                        // Pause memos are written only once the chart is ready for them, so
                        // automatic restarts caused by errors do not pile up annotations.
                        if (readyForErrorAndPauseMemos)
                        {
                            AppendSysMemo(MemoType.DaqPause);
                        }
                    }
                    break;

                case Action.Stop:
                    if (activeStatus != ActiveStatus.Stopped && dataSourceClone != DataSource.History)
                    {
                        // All three timers are stopped, so neither a pending start nor a timeout
                        // can fire after the stop.
                        startTimer.Stop();
                        pendingTimer.Stop();
                        timeoutTimer.Stop();
                        activeStatus = ActiveStatus.Stopped;
                        OnPropertyChanged(ChangeNature.Generic);

                        // Stopping with captured data switches to playback, with the cursor at the
                        // last scan, and trims the visible buffer to what was acquired.
                        if (scanCountOut > 0)
                        {
                            // If playback mode is already on, the cursor is left where it was and
                            // only the buffer length is trimmed.
                            if (!playbackMode)
                            {
                                playerCursorCount = scanCountOut;
                                TransitionToPlaybackMode();
                            }

                            // Example: after 3200 scans the displayed buffer becomes 3200 scans
                            // long, and the playback cursor was placed on the last of them.
                            dataBufferLength = scanCountOut;
                            FastRefreshGraphics();
                        }

                        // The DaqStop memo is written even when no scans were collected.
                        AppendSysMemo(MemoType.DaqStop);
                    }
                    break;

                case Action.PlaybackStart:
                    // Playback may start from Stopped, which rewinds the cursor to 0, or from
                    // Paused, which continues from the current cursor.
                    if (playbackStatus == ActiveStatus.Stopped || playbackStatus == ActiveStatus.Paused)
                    {
                        if (playbackMode)
                        {
                            if (playbackStatus == ActiveStatus.Stopped)
                            {
                                playerCursorCount = 0;
                            }

                            playbackStatus = ActiveStatus.Started;
                            OnPropertyChanged(ChangeNature.Generic);
                            // The status event lets listeners follow playback apart from the
                            // property notification.
                            RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Running) });
                        }
                        else
                        {
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "The PlaybackStart action can not be performed while the PlaybackMode is disabled.", ErrorAction.NoAction);
                        }
                    }
                    break;

                case Action.PlaybackPause:
                    // PlaybackPause does not check playbackMode; it acts only when playback is
                    // neither stopped nor paused.
                    if (playbackStatus != ActiveStatus.Stopped && playbackStatus != ActiveStatus.Paused)
                    {
                        playbackStatus = ActiveStatus.Paused;
                        OnPropertyChanged(ChangeNature.Generic);
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Paused) });
                    }
                    break;

                case Action.PlaybackStop:
                    // For external or history sources this always runs, even when playback is
                    // already stopped, so the Idle status is raised again.
                    if (playbackStatus != ActiveStatus.Stopped || dataSourceClone == DataSource.External || dataSourceClone == DataSource.History)
                    {
                        playbackStatus = ActiveStatus.Stopped;
                        OnPropertyChanged(ChangeNature.Generic);
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                    }
                    break;

                case Action.AutoSet:
                    // AutoSet sets every lane's range and the timebase to automatic scaling.
                    AutoSet();
                    break;

                case Action.Reset:
                    Reset();
                    break;

                case Action.SaveConfig:
                    // SaveConfig(true) is used here, while the DataSource setter calls it with
                    // false.
                    SaveConfig(true);
                    break;

                case Action.RecallConfig:
                    // Both flags are true here, while the DataSource setter recalls with both
                    // false.
                    RecallConfig(true, true);
                    break;

                case Action.RecallFactoryConfig:
                    RecallFactoryConfig();
                    break;

                case Action.Snapshot:
                    // Snapshot only raises readyForSnapshotData and notifies; no data is captured
                    // in this method.
                    readyForSnapshotData = true;
                    OnPropertyChanged(ChangeNature.Generic);
                    break;

                case Action.ExportData:
                    // Export needs at least one collected scan, and otherwise it is reported as an
                    // invalid action.
                    if (scanCountOut > 0)
                        ExportData((string)null);
                    else
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "The Export action can not be performed at this time (no data available for export).", ErrorAction.NoAction);
                    break;

                case Action.Print:
                    // The print dialog is modal with this control as owner, and printing runs only
                    // after OK. A print failure is reported with an error dialog instead of
                    // propagating.
                    if (printDialog.ShowDialog(this) == DialogResult.OK)
                        try
                        {
                            printDialog.Document.Print();
                        }
                        catch (Exception eP)
                        {
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.PrinterError, eP.Message, ErrorAction.ShowErrorDialog);
                        }
                    break;

                default:
                    // Any action this instrument does not handle, such as an undefined enum value,
                    // is reported and ignored.
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "Action was set to an invalid value for this device.", ErrorAction.NoAction);
                    break;
            }
        }

        /// <summary>
        /// Loads an in-memory array as history data. A 1D array is one channel, and a 2D array is
        /// channels by scans. The result is true only after the data reaches the chart; global
        /// stop, a non-History source, a bad array or unsaved data give false.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public bool SetHistoryData(object historyData, System.DateTime startLogTime, float scanRate)
        {
            if (globalStop)
                return false;

            // historyMutex is held for the whole load, and every early return must release it
            // first. refreshMutex is taken inside it, so the order is always history, then
            // refresh.
            historyMutex.WaitOne();

            int channelCount = 0;

            if (dataSourceClone != DataSource.History)
            {
                historyMutex.ReleaseMutex();
                return false;
            }

            errorMessage = "No Errors";

            // Any object that is not an array, such as a list or a single number, is rejected
            // here.
            if (!historyData.GetType().IsArray)
            {
                errorMessage = "Data must be 1D or 2D array of numeric values.";
            }
            else
            {
                Array externalArray = historyData as Array;

                // Example: a 2D array of 12 rows by 500 columns with maxChannels 8 is read as 8
                // channels of 500 scans.
                if (externalArray.Length < 1 || externalArray.Rank > 2)
                {
                    errorMessage = "Data must be 1D or 2D array of numeric values with at least one element.";
                }
                else if (externalArray.Rank == 1)
                {
                    channelCount = 1;
                }
                else
                {
                    // Extra rows beyond maxChannels are ignored rather than rejected.
                    channelCount = System.Math.Min(maxChannels, externalArray.GetLength(0));
                }
            }

            // errorMessage is set to "No Errors" before the type checks; the type checks
            // above overwrite it only on failure.
            if (errorMessage == "No Errors")
            {
                // ParseDataArray fills freshData as channels by scans, and the next lines read
                // GetLength(1) as the scan count.
                errorMessage = Utility.ParseDataArray(historyData, channelCount, out freshData);
            }

            if (errorMessage == "No Errors")
            {
                // refreshMutex is taken only after validation passes, so a rejected array never
                // blocks rendering.
                refreshMutex.WaitOne();

                channelGroup.numberOfChannels = channelCount;
                // The time span is set so the whole history fits the window: scans / rate.
                scanTimeSpan = freshData.GetLength(1) / scanRate;
                // The field is written directly, so the clamping in the ScanRate setter is not
                // applied to history data.
                this.scanRate = scanRate;
                OnPropertyChanged(ChangeNature.FullReset);

                // The FullReset notification can leave unsaved data pending, and in that case
                // loading is abandoned with both mutexes released. The same check follows the
                // reset in HistoryFile.
                if (unsavedData)
                {
                    historyMutex.ReleaseMutex();
                    refreshMutex.ReleaseMutex();
                    return false;
                }

                // resetBuffer marks the buffers for a reset; here historyPath and historyFile name
                // a file built from the start time, and no file is read.
                resetBuffer = true;
                // The file name is built from the start time with the invariant culture so names
                // are the same on every locale; underscores replace the colons, which Windows does
                // not allow in file names.
                historyPath = historyFolder + "\\" + startLogTime.ToString("MMM dd yyyy, hh_mm_ss.fff tt", CultureInfo.InvariantCulture.DateTimeFormat) + historyExtension;
                historyFile = historyPath;
                this.startLogTime = startLogTime;
                startDaqTime = startLogTime;
                // Both counters restart at zero because history data replaces whatever was
                // acquired before.
                startLogCount = 0;
                scanCountOut = 0;
                // Example: 200,000 scans with a 100,000 point buffer show only 100,000 scans, and
                // the playback cursor sits at the last shown scan.
                dataBufferLength = System.Math.Min(maxBufferDataLength, freshData.GetLength(1));
                playerCursorCount = dataBufferLength;

                // Only the Professional edition rebuilds the memo list, replacing the old
                // annotations with a LogStart at scan 1 and a LogStop at the last shown scan.
                if (m_edition == Edition.Professional)
                {
                    memoSelectedIndex = -1;
                    memoScanCount = -1;
                    memoList.Clear();
                    breakList.Clear();

                    Memo tmpMemo = new Memo(1, MemoType.LogStart, startLogTime);
                    memoList.Insert(0, tmpMemo);
                    // The stop time is the start plus (n-1)/rate seconds, because the first scan
                    // sits at time zero. Example: 1001 scans at 100/s gives 10 s.
                    tmpMemo = new Memo(dataBufferLength, MemoType.LogStop, new System.DateTime(startLogTime.Ticks + (long)(10000000 * ((dataBufferLength - 1) / (double)scanRateClone))));
                    memoList.Insert(1, tmpMemo);


                    UpdateMemoView();
                }

                // The new data is pushed to the chart while refreshMutex is still held, so no
                // render sees the buffers half updated.
                ProcessNewChannelData();
                refreshMutex.ReleaseMutex();
            }
            else
            {
                historyMutex.ReleaseMutex();
                OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryDataInvalid, errorMessage, ErrorAction.NoAction);
                return false;
            }

            historyMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Read-only view of the path that SetHistoryData built from the log start time.
        /// </summary>
        public string HistoryPath
        {
            get
            {
                return historyPath;
            }
        }

        /// <summary>
        /// Loads a history file: first its stored configuration, then its sample block and memos.
        /// Every failure is reported or ignored and returns without throwing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string HistoryFile
        {
            get
            {
                return historyFile;
            }
            set
            {
                if (globalStop)
                    return;

                historyMutex.WaitOne();

                // An empty name, or a source other than History, is ignored silently and reports
                // no error.
                if (value == null || value.Length == 0 || dataSourceClone != DataSource.History)
                {
                    historyMutex.ReleaseMutex();
                    return;
                }

                if (!File.Exists(value))
                {
                    historyMutex.ReleaseMutex();
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFileInvalid, "The specified history file does not exits.", ErrorAction.NoAction);
                    return;
                }

                // historyFile is assigned before RecallConfig, which is given it as the file to
                // read.
                historyFile = value;

                // Loading the config stored in the file sets the channel layout the data block is
                // read against; if it fails, the file name is cleared.
                if (!RecallConfig(historyFile, ConfigHandling.History, false))
                {
                    historyFile = "";
                    historyMutex.ReleaseMutex();
                    return;
                }

                // The reset runs only after the configuration loads, and unsaved data then cancels
                // the load with the name cleared.
                OnPropertyChanged(ChangeNature.FullReset);

                if (unsavedData)
                {
                    historyFile = "";
                    historyMutex.ReleaseMutex();
                    return;
                }

                FileStream fs = null;
                BinaryReader br = null;

                try
                {
                    // The file is opened read-only, and the reader walks it by absolute positions
                    // rather than in order.
                    fs = new FileStream(historyFile, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);

                    // Skips the config-type tag, its one-byte length prefix and an 8-byte value;
                    // the Int64 read next is an offset that, plus the data-chunk tag and its
                    // prefix byte, lands on the log start time.
                    fs.Position = configType.Length + 1 + 8;
                    fs.Position = br.ReadInt64() + chunkData.Length + 1;

                    // The start time is stored as raw DateTime ticks in an Int64, followed by the
                    // scan count as an Int32.
                    startLogTime = new System.DateTime(br.ReadInt64());
                    startDaqTime = startLogTime;
                    int scanCountInPrevious = br.ReadInt32();

                    // Rejects an empty or truncated data block before allocating: the count times
                    // the configured channel width times 4 bytes must fit in what remains of the
                    // file. The cast to long keeps the product from overflowing Int32.
                    if (scanCountInPrevious < 1 || (long)scanCountInPrevious * channelGroup.numberOfChannelsCfg * sizeof(float) > fs.Length - fs.Position)
                    {
                        br.Close();
                        historyMutex.ReleaseMutex();
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFileInvalid, "The specified history file does not contain valid data.", ErrorAction.NoAction);
                        return;
                    }

                    // The buffer is sized by the active channel count, but each stored scan holds
                    // the configured count, so extra channels are read and discarded to keep the
                    // stream aligned.
                    freshData = new float[channelGroup.numberOfChannelsClone, scanCountInPrevious];

                    // Example: with 4 configured and 2 active channels, each scan reads 4 floats,
                    // keeps the first 2 and drops the other 2.
                    for (int i = 0; i < scanCountInPrevious; i++)
                    {
                        for (int j = 0; j < channelGroup.numberOfChannelsCfg; j++)
                        {
                            if (j < channelGroup.numberOfChannelsClone)
                                freshData[j, i] = br.ReadSingle();
                            else
                                br.ReadSingle();
                        }
                    }

                    // Skips the memo chunk tag and its one-byte length prefix, reached straight
                    // after the last sample.
                    fs.Position += chunkMemos.Length + 1;

                    int memoCount = br.ReadInt32();
                    Memo memo = null;

                    // each memo holds two Int32 values, one Int64 value and two length-prefixed strings
                    if (memoCount < 0 || memoCount > (fs.Length - fs.Position) / (sizeof(int) * 2 + sizeof(long) + 2))
                    {
                        br.Close();
                        historyMutex.ReleaseMutex();
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFileInvalid, "The specified history file does not contain valid data.", ErrorAction.NoAction);
                        return;
                    }

                    // Memos are read into a temporary array first, so memoList is cleared and
                    // rebuilt only once the whole file has been read.
                    Memo[] tmpMemos = new Memo[memoCount];

                    for (int i = 0; i < memoCount; i++)
                    {
                        memo = new Memo(br.ReadInt32(), (MemoType)br.ReadInt32(), new System.DateTime(br.ReadInt64()), br.ReadString(), br.ReadString());
                        tmpMemos[i] = memo;
                    }

                    // The file is closed before refreshMutex is taken, so rendering waits only for
                    // the in-memory rebuild and not for disk reads.
                    fs.Close();
                    fs = null;

                    refreshMutex.WaitOne();

                    startLogCount = 0;
                    // Unlike SetHistoryData, the buffer length here is not capped by
                    // maxBufferDataLength.
                    dataBufferLength = scanCountInPrevious;
                    playerCursorCount = scanCountInPrevious;
                    resetBuffer = true;
                    memoSelectedIndex = -1;
                    memoScanCount = -1;
                    memoList.Clear();
                    breakList.Clear();
                    // With no system memo between the ends, the stop time is worked out from the
                    // log start at scan 0.
                    System.DateTime dateAndTimeOfPreviousMemo = startLogTime;
                    int previousScanCount = 0;

                    for (int i = 0; i < tmpMemos.Length; i++)
                    {
                        memo = tmpMemos[i];
                        // Memos outside scan 1 to the scan count are dropped. At the two end scans
                        // only user memos are kept, because system start and stop memos are
                        // rebuilt below.
                        if (tmpMemos[i].scanCount >= 1 && tmpMemos[i].scanCount <= scanCountInPrevious)
                        {
                            if (memo.scanCount == 1 || memo.scanCount == scanCountInPrevious)
                            {
                                if (memo.memoType == MemoType.User)
                                    memoList.Add(memo);
                            }
                            else if (memo.scanCount > 1 && memo.scanCount < scanCountInPrevious)
                            {
                                memoList.Add(memo);

                                // Only system memos advance the reference time and scan used to
                                // extrapolate the closing stop time; user memos carry no
                                // acquisition timing.
                                if (memo.memoType != MemoType.User)
                                {
                                    dateAndTimeOfPreviousMemo = memo.dateTime;
                                    previousScanCount = memo.scanCount;
                                }

                                // Each resume marks a gap in the trace, so its scan index is
                                // recorded as a break.
                                if (memo.memoType == MemoType.DaqResume)
                                    breakList.Add(memo.scanCount);
                            }
                        }
                    }

                    // The system start memo is placed at scan 0 at the head of the list, and the
                    // stored start and stop memos were dropped above.
                    memo = new Memo(0, MemoType.DaqStart, startLogTime);
                    memoList.Insert(0, memo);

                    // LogStart and LogStop are added only when dataWasLoggedToDisk is set, and
                    // they go next to DaqStart and DaqStop.
                    if (dataWasLoggedToDisk)
                    {
                        memo = new Memo(0, MemoType.LogStart, startLogTime);
                        memoList.Insert(1, memo);
                    }

                    // The stop time is extrapolated from the last system memo. Example: last memo
                    // at scan 1000, 5000 scans, 100 scans/s gives 40 s (4e8 ticks) after that
                    // memo.
                    memo = new Memo(scanCountInPrevious, MemoType.DaqStop, new System.DateTime(dateAndTimeOfPreviousMemo.Ticks + (long)(10000000 * ((scanCountInPrevious - previousScanCount) / (double)scanRateClone))));
                    memoList.Insert(memoList.Count, memo);

                    if (dataWasLoggedToDisk)
                    {
                        // LogStop gets the same extrapolated time as DaqStop and is appended after
                        // it.
                        memo = new Memo(scanCountInPrevious, MemoType.LogStop, new System.DateTime(dateAndTimeOfPreviousMemo.Ticks + (long)(10000000 * ((scanCountInPrevious - previousScanCount) / (double)scanRateClone))));
                        memoList.Insert(memoList.Count, memo);
                    }

                    // The memo view is updated before the samples are processed, and both happen
                    // under refreshMutex.
                    UpdateMemoView();
                    ProcessNewChannelData();
                    refreshMutex.ReleaseMutex();
                }
                catch (Exception eE)
                {
                    // Any read error, such as an unexpected end of file, lands here. historyMutex
                    // is released and the stream closed before the error dialog is shown.
                    historyMutex.ReleaseMutex();

                    if (fs != null)
                        fs.Close();
                    fs = null;

                    OnTryCatchErrorOccurred(eE.Message, ErrorAction.ShowErrorDialog);
                    return;
                }

                historyMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Turns automatic logging on or off. Enabling sets writeLogHeader, and disabling appends a
        /// LogStop memo after the notification.
        /// </summary>
        [Category("Logger")]
        [Description("Specifies if the waveform and/or annotations should be automatically logged to disk.")]
        [DefaultValue(true)]
        public bool LoggerEnabled
        {
            get
            {
                return loggerEnabled;
            }
            set
            {
                if (loggerEnabled != value)
                {
                    loggerEnabled = value;

                    // writeLogHeader is set on each re-enable, so a header is written again
                    // whenever logging resumes.
                    if (loggerEnabled)
                        writeLogHeader = true;

                    OnPropertyChanged(ChangeNature.Generic);

                    if (!loggerEnabled)
                        AppendSysMemo(MemoType.LogStop);
                }
            }
        }

        /// <summary>
        /// Only stored and announced; the code that opens history files reads this flag.
        /// </summary>
        [Category("Logger")]
        [Description("Specifies the access mode to the previously saved history files.")]
        [DefaultValue(false)]
        public bool HistoryEditable
        {
            get
            {
                return historyEditable;
            }
            set
            {
                if (historyEditable != value)
                {
                    historyEditable = value;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Playback speed relative to the recorded scan rate. Undefined enum values are reported,
        /// not stored.
        /// </summary>
        [Category("Playback")]
        [Description("Specifies the history data playback rate (relative to the scan rate used to recorder the data).")]
        [DefaultValue(PlaybackRate.X1)]
        public PlaybackRate PlaybackRate
        {
            get
            {
                return playbackRate;
            }
            set
            {
                if (Enum.IsDefined(typeof(PlaybackRate), value))
                {
                    if (playbackRate != value)
                    {
                        playbackRate = value;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.PlaybackRateInvalid, "PlaybackRate was set to an invalid value.", ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Playback mode can be switched only while the source is not History. A change attempted
        /// under History is reported and ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PlaybackMode
        {
            get
            {
                return playbackMode;
            }
            set
            {
                if (playbackMode != value)
                {
                    if (dataSourceClone != DataSource.History)
                    {
                        playbackMode = value;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PlaybackModeInvalid, "PlaybackMode can not be changed while data is source is set to History.", ErrorAction.NoAction);
                    }
                }
            }
        }

        /// <summary>
        /// Puts every active lane and the timebase into automatic scaling and sends one Generic
        /// notification afterwards, not one for each lane.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void AutoSet()
        {
            for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
            {
                laneGroup.lane[i].range.rangeStyle = RangeStyle.Auto;
            }

            timebase.scale = TimebaseScale.ToAutoScale;
            OnPropertyChanged(ChangeNature.Generic);
        }

        /// <summary>
        /// Reset does nothing but raise FullReset.
        /// </summary>
        protected override void Reset()
        {
            OnPropertyChanged(ChangeNature.FullReset);
        }

        /// <summary>
        /// Write-only and hidden from the designer and the editor; the value is only stored.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.DateTime ExternalDataStartTime
        {
            set
            {
                externalDataStartTime = value;
            }
        }

        /// <summary>
        /// Takes a block of samples from an external source while acquisition is running. Blocks
        /// that arrive while Stopped or Waiting, or when the source is not External, are stored but
        /// not drawn.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object ExternalData
        {
            get
            {
                return externalData;
            }
            set
            {
                if (globalStop)
                    return;

                // externalDataMutex serialises overlapping setter calls, so two blocks never parse
                // into freshData at once.
                externalDataMutex.WaitOne();

                externalData = value;

                // The value is stored even when it is ignored, so the getter returns the last
                // value given.
                if (externalData == null || activeStatus == ActiveStatus.Stopped || activeStatus == ActiveStatus.Waiting || dataSourceClone != DataSource.External)
                {
                    externalDataMutex.ReleaseMutex();
                    return;
                }

                // The block is parsed against the active channel count, so it must match
                // numberOfChannelsClone.
                errorMessage = Utility.ParseDataArray(externalData, channelGroup.numberOfChannelsClone, out freshData);

                if (errorMessage == "No Errors")
                {
                    if (m_edition == Edition.Professional)
                    {
                        // The current scaleModule is copied into scaleModuleClone and, if set, is
                        // given freshData and scanRateClone before the data is processed.
                        scaleModuleClone = scaleModule;
                        if (scaleModuleClone != null)
                            scaleModuleClone.ProcessData(freshData, scanRateClone);
                    }

                    ProcessNewChannelData();
                    externalDataMutex.ReleaseMutex();
                }
                else
                {
                    // On a parse error the mutex is released before the error is reported, so the
                    // error handler runs outside the lock.
                    externalDataMutex.ReleaseMutex();
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ExternalDataInvalid, errorMessage, ErrorAction.NoAction);
                }
            }
        }

        /// <summary>
        /// Rebuilds all vertex data from the current buffers and draws a frame. It is called from
        /// the timers, the stop paths and the setters above.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void FastRefreshGraphics()
        {
            // With no Direct3D device, or with refresh suppressed, the call returns before taking
            // refreshMutex, so nothing is drawn or locked.
            if (device == null || suppressRefresh)
                return;

            // refreshMutex serialises rendering with history loading and data updates that change
            // the buffers.
            refreshMutex.WaitOne();

            try
            {
                // The order matters: scaling is worked out first, then the channel, display,
                // marker, lane and lasso vertices that depend on it, then the render, and global
                // events last.
                ProcessGlobalScaling();
                PopulateChannelVerts();
                PopulateDisplayVerts();
                PopulateMarkerVerts();
                PopulateLaneVerts();
                PopulateLassoVerts();
                RenderGraphics();
                ProcessGlobalEvents();
            }
            catch (DirectXException eX)
            {
                // E_FAIL and internal driver errors are treated as passing render failures and
                // ignored; any other DirectX error stops acquisition and is reported.
                if (eX.ErrorString != "E_FAIL" && eX.ErrorString != "D3DERR_DRIVERINTERNALERROR")
                {
                    if (activeStatus != ActiveStatus.Stopped)
                    {
                        activeStatus = ActiveStatus.Stopped;
                        // The Idle status event tells listeners that acquisition ended because the
                        // device failed.
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                    }

                    errorMessage = "There was an error trying to refresh the device.\n\nError Message: " + eX.ErrorString;
                    OnDirectXErrorOccurred(eX.ErrorCode, errorMessage, ErrorAction.ShowErrorDialog);
                }
            }

            // The mutex is released after a handled DirectX error as well, so a passing render
            // failure does not block the next refresh.
            refreshMutex.ReleaseMutex();
        }
    }
}
