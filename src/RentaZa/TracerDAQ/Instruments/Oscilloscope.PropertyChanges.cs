/*
 * Handles two kinds of input for the oscilloscope display. Mouse-wheel notches nudge the selected
 * channel, trigger or marker. Property-change notifications decide whether acquisition must stop,
 * restart or only redraw. The wheel handler steps positions in hundredths clamped to [-1, 1],
 * keeping each trigger line and trigger level consistent with its channel. OnPropertyChanged holds
 * propertyChangeMutex from just after its first check until it returns. It breaks the DAQ thread
 * by setting daqThreadBreak and pumping messages until AcquireDaqMutex succeeds, lays out channels
 * and markers, and syncs several clone fields with live settings. It may then start a new
 * DaqModuleHandler thread and raise status, generic and channel-count events.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class Oscilloscope : Graph, IOwner
    {
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        private void OnDisplayMouseEnter(object sender, EventArgs e) { }

        /// <summary>
        /// Each wheel notch moves the current selection by one hundredth of the display range, in
        /// the direction of the delta's sign whatever its magnitude. Over an arrow hotspot the
        /// wheel acts as a click instead.
        /// </summary>
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnDisplayMouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel input is ignored until graphics are ready and while a global stop is in force.
            if (!graphicsReady || globalStop)
                return;

            MouseEventArgs args;
            // Over an up or down arrow hotspot, the wheel is replayed as a synthetic left button
            // down and up, then a button-less move to the same point.
            if (mouseOnUpArrowHotspot || mouseOnDownArrowHotspot)
            {
                args = new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, e.Delta);
                OnDisplayMouseDown(sender, args);
                OnDisplayMouseUp(sender, args);
                args = new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta);
                OnDisplayMouseMove(sender, args);
                return;
            }

            // Only channel, trigger and marker selections react to the wheel. Math, the selections
            // before it and the references are ignored.
            if (selectionClone == Selection.None || selectionClone <= Selection.Math || selectionClone >= Selection.Reference0)
                return;

            // Each selection kind occupies a contiguous range, so subtracting the range base gives
            // the index; for example Trigger0Y + 2 gives channel 2.
            int index;
            if (selectionClone >= Selection.Channel0 && selectionClone < Selection.Channel0 + channelGroup.numberOfChannelsClone)
            {
                index = selectionClone - Selection.Channel0;
                if (!channelGroup.channel[index].enabled)
                    return;
                channelGroup.channel[index].position = StepPosition(channelGroup.channel[index].position, e.Delta);
                // Moving a channel drags its trigger line along, keeping the stored offset
                // triggerYDelta.
                FollowTriggerYPosition(index);
            }
            if (selectionClone >= Selection.Trigger0X && selectionClone < Selection.Trigger0X + channelGroup.numberOfChannelsClone)
            {
                index = selectionClone - Selection.Trigger0X;
                if (!channelGroup.channel[index].enabled)
                    return;
                channelGroup.channel[index].triggerXPosition = StepPosition(channelGroup.channel[index].triggerXPosition, e.Delta);
            }
            if (selectionClone >= Selection.Trigger0Y && selectionClone < Selection.Trigger0Y + channelGroup.numberOfChannelsClone)
            {
                index = selectionClone - Selection.Trigger0Y;
                if (!channelGroup.channel[index].enabled)
                    return;
                channelGroup.channel[index].triggerYPosition = StepPosition(channelGroup.channel[index].triggerYPosition, e.Delta);
                channelGroup.channel[index].triggerYDelta = channelGroup.channel[index].triggerYPosition - channelGroup.channel[index].position;
                channelGroup.channel[index].triggerLevel = channelGroup.channel[index].triggerYDelta / channelGroup.channel[index].scaleFactor;
            }
            if (selectionClone >= Selection.Marker0 && selectionClone < Selection.Marker0 + maxMarkers)
            {
                index = selectionClone - Selection.Marker0;
                if (!markerGroup.marker[index].enabled)
                    return;
                markerGroup.marker[index].position = StepPosition(markerGroup.marker[index].position, e.Delta);
                // Marker readout is only flagged when there is vertex data to read from.
                if (vertsDataLength > 0)
                    readyForMarkerData = true;
            }

            FastRefreshGraphics();
            selection = selectionClone;
            // Stopping a running timer before starting it restarts its countdown from this wheel
            // event.
            if (persistTimer.Enabled)
            {
                persistTimer.Stop();
                persistTimer.Start();
            }
            else
            {
                persistTimer.Start();
            }
            args = new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta);
            OnDisplayMouseMove(sender, args);
        }

        /// <summary>
        /// Adds one step in the sign of delta to the value in hundredths, rounds, then clamps to
        /// [-1, 1]. For example, 0.234 with delta -120 gives round(23.4 - 1) = 22, so 0.22. A value
        /// of 1.0 with delta +120 gives 1.01, clamped to 1. A zero delta only snaps to the nearest
        /// hundredth.
        /// </summary>
        private static float StepPosition(float current, int delta)
        {
            float stepped = (float)Math.Round((double)(100f * current + Math.Sign(delta))) / 100f;
            return Math.Min(1f, Math.Max(-1f, stepped));
        }

        /// <summary>
        /// Places the trigger line at the channel position plus its offset. Outside [-1, 1] it is
        /// pinned to the nearer edge, since target / |target| is +1 or -1. For example, position
        /// 0.8 plus offset 0.5 gives 1.3, pinned to 1. triggerYDelta is left unchanged, so moving
        /// the channel back restores the original spacing.
        /// </summary>
        private void FollowTriggerYPosition(int index)
        {
            float target = channelGroup.channel[index].triggerYDelta + channelGroup.channel[index].position;
            if (Math.Abs(target) <= 1f)
                channelGroup.channel[index].triggerYPosition = target;
            else
                channelGroup.channel[index].triggerYPosition = target / Math.Abs(target);
        }

        /// <summary>
        /// Reacts to a batch of setting changes described by the changeNature flags, returning at
        /// once while globally stopped or when the control has no parent.
        /// </summary>
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnPropertyChanged(ChangeNature changeNature)
        {
            bool criticalSettingsChanged = false;
            if (globalStop || Parent == null)
                return;

            propertyChangeMutex.WaitOne();

            bool configChanged = false;
            bool restartRequired = false;
            // Reset, timing and trigger changes always force an acquisition restart.
            if ((changeNature & ChangeNature.PartialReset) == ChangeNature.PartialReset)
                restartRequired = true;
            if ((changeNature & ChangeNature.FullReset) == ChangeNature.FullReset)
                restartRequired = true;
            if ((changeNature & ChangeNature.Timing) == ChangeNature.Timing)
                restartRequired = true;
            if ((changeNature & ChangeNature.Trigger) == ChangeNature.Trigger)
                restartRequired = true;
            // A differing channel count is both critical and a restart cause; while acquiring it
            // may need confirmation below.
            if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
            {
                criticalSettingsChanged = true;
                restartRequired = true;
            }

            // A different module object counts as a config change outright. Otherwise the module's
            // ReviewConfig decides from the pending config and filter, with m_recallingConfig
            // passed through.
            if (!ReferenceEquals(daqSettings.module, daqSettings.moduleClone))
                configChanged = true;
            else
                configChanged = daqSettings.module.ReviewConfig(daqSettings.config, daqSettings.filter, m_recallingConfig);

            // Config changes only force a restart when data comes from the internal module.
            if (dataSource == DataSource.Internal)
            {
                if (configChanged)
                    restartRequired = true;
            }

            // Disabling the channel used as trigger source forces a restart; triggerSource is
            // compared to the loop index as an int.
            if ((changeNature & ChangeNature.ChannelEnable) == ChangeNature.ChannelEnable)
            {
                for (int i = 0; i < maxChannels; i++)
                {
                    if (!channelGroup.channel[i].enabled && (int)triggerSource == i)
                        restartRequired = true;
                }
            }

            // With acquisition not stopped, a critical change is either discarded or stops
            // acquisition, depending on criticalChange.
            if (criticalSettingsChanged && activeStatus != ActiveStatus.Stopped)
            {
                string message = "";
                if (activeStatus != ActiveStatus.Stopped)
                {
                    message = "In order apply the new settings, it is required to stop\nthe current acquisition and reset the data accumulated so far.\n\n";
                    message += "Please click OK to proceed or Cancel to discard the changes\nand preserve the current settings.";
                    // With AutoDiscard, the dialog is never shown. With Popup, Cancel also
                    // discards. Discarding rolls back every pending value to its clone and then
                    // leaves.
                    if (criticalChange == CriticalChange.AutoDiscard
                        || criticalChange == CriticalChange.Popup
                        && MessageBox.Show(this, message, "Critical Settings Change Detected", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        dataSource = dataSourceClone;
                        triggerSource = triggerSourceClone;
                        channelGroup.numberOfChannels = channelGroup.numberOfChannelsClone;
                        if (dataSource == DataSource.Internal)
                        {
                            daqSettings.module = daqSettings.moduleClone;
                            daqSettings.config = null;
                            daqSettings.config = daqSettings.moduleClone.GetConfig();
                            daqSettings.filter.Update(daqSettings.moduleClone.GetDaqFilter());
                        }
                        scanRate = scanRateClone;
                        if (activeStatus == ActiveStatus.Started)
                            activeStatus = ActiveStatus.Stopped;
                        // This early return must release the mutex itself, because the normal
                        // release is at the end of the method.
                        propertyChangeMutex.ReleaseMutex();
                        return;
                    }

                    // On confirmation, globalStop makes re-entrant calls and the wheel handler
                    // return early, and daqThreadBreak asks the DAQ thread to exit. Messages are
                    // pumped until the DAQ mutex can be taken, and it is then freed at once.
                    globalStop = true;
                    daqThreadBreak = true;
                    if (activeStatus != ActiveStatus.Started)
                        activeStatus = ActiveStatus.Stopped;
                    while (!AcquireDaqMutex(0, true))
                        Application.DoEvents();
                    ReleaseDaqMutex();
                }
            }

            bool channelCountChanged = false;
            // Commits the new channel count to its clone, marks the buffer for reset and zeroes
            // the scan count; channelCountChanged later raises NumberOfChannelsChanged.
            if (criticalSettingsChanged || activeStatus == ActiveStatus.Stopped)
            {
                if (criticalSettingsChanged)
                {
                    globalStop = true;
                    if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
                    {
                        channelCountChanged = true;
                        channelGroup.numberOfChannelsClone = channelGroup.numberOfChannels;
                    }
                    resetBuffer = true;
                    scanCountClone = 0;
                }
            }

            // globalStop is lifted again here, and the DAQ thread is broken and waited for the
            // same way before the new settings are applied.
            if (restartRequired || criticalSettingsChanged)
            {
                globalStop = false;
                daqThreadBreak = true;
                while (!AcquireDaqMutex(0, true))
                    Application.DoEvents();
                ReleaseDaqMutex();
            }

            // refreshMutex is held through layout, clone syncing and the first redraw.
            refreshMutex.WaitOne();

            // Counts enabled channels among the first numberOfChannelsClone and clears the
            // selection if it points at a disabled channel.
            if ((changeNature & ChangeNature.ChannelEnable) == ChangeNature.ChannelEnable)
            {
                int enabledChannels = 0;
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (channelGroup.channel[i].enabled)
                        enabledChannels++;
                    else if (selectionClone == Selection.Channel0 + i)
                        selectionClone = Selection.None;
                }
                // In design mode, or with IgnoreDesignMode set, enabled channels are stacked from
                // top to bottom, each centred in an equal band.
                if (DesignMode || (changeNature & ChangeNature.IgnoreDesignMode) == ChangeNature.IgnoreDesignMode)
                {
                    int placed = 0;
                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                    {
                        if (channelGroup.channel[i].enabled)
                        {
                            // With 2 enabled channels, the first gets (2*2-1)/2-1 = 0.5 and the
                            // second (2*1-1)/2-1 = -0.5.
                            channelGroup.channel[i].position = (2f * (enabledChannels - placed) - 1f) / enabledChannels - 1f;
                            FollowTriggerYPosition(i);
                            placed++;
                        }
                    }
                }
                m_EnabledChannels = enabledChannels;
            }

            if ((changeNature & ChangeNature.MarkerEnable) == ChangeNature.MarkerEnable)
            {
                int enabledMarkers = 0;
                for (int i = 0; i < maxMarkers; i++)
                {
                    if (markerGroup.marker[i].enabled)
                        enabledMarkers++;
                }
                if (DesignMode || (changeNature & ChangeNature.IgnoreDesignMode) == ChangeNature.IgnoreDesignMode)
                {
                    int placed = 0;
                    for (int i = 0; i < maxMarkers; i++)
                    {
                        if (markerGroup.marker[i].enabled)
                        {
                            // Markers are spread upward from -1. With 3 enabled they land at
                            // 1/3-1, 3/3-1 and 5/3-1, about -0.67, 0 and 0.67.
                            markerGroup.marker[i].position = (2f * placed + 1f) / enabledMarkers - 1f;
                            placed++;
                        }
                    }
                }
                m_EnabledMarkers = enabledMarkers;
            }

            // The channel name editor is hidden once the menu leaves the Channels page or the
            // edited channel item changes.
            if (channelNameEdit.Visible)
            {
                if (menuPage != MenuPage.Channels || channelItemClone != channelItem)
                    channelNameEdit.Visible = false;
            }

            // Trigger X or Y selections are dropped unless they belong to the current trigger
            // source channel.
            if (selectionClone >= Selection.Trigger0Y && selectionClone < Selection.Trigger0Y + channelGroup.numberOfChannelsClone
                && selectionClone - Selection.Trigger0Y != (int)triggerSource)
                selectionClone = Selection.None;
            if (selectionClone >= Selection.Trigger0X && selectionClone < Selection.Trigger0X + channelGroup.numberOfChannelsClone
                && selectionClone - Selection.Trigger0X != (int)triggerSource)
                selectionClone = Selection.None;

            // Math channel handling applies only to the Professional edition; a swapped custom
            // module triggers mathChannel.Update.
            if (Instrument.m_edition == Edition.Professional)
            {
                if (!ReferenceEquals(mathChannel.customModuleClone, mathChannel.customModule))
                    mathChannel.Update();
                if (selectionClone == Selection.Math && !mathChannel.enabled)
                    selectionClone = Selection.None;
            }

            if (!hotspotEnabled)
                menuPage = MenuPage.None;
            // menuPageClone is only overwritten by a real page, so it keeps the last one when
            // menuPage is None.
            if (menuPage != MenuPage.None)
                menuPageClone = menuPage;
            channelItemClone = channelItem;
            dataSourceClone = dataSource;

            // A full reset stops acquisition and clears the buffer clone, trigger source clone and
            // vertex count. Otherwise a restart resets the buffer and resumes only if
            // ReasonToRestart agrees.
            if ((changeNature & ChangeNature.FullReset) == ChangeNature.FullReset)
            {
                resetBuffer = true;
                activeStatus = ActiveStatus.Stopped;
                dataBufferClone = null;
                triggerSourceClone = TriggerSource.None;
                vertsDataLength = 0;
            }
            else if (restartRequired)
            {
                resetBuffer = true;
                if (ReasonToRestart())
                    activeStatus = ActiveStatus.Started;
            }

            // When no internal restart follows, the config is applied and redrawn here under
            // refreshMutex. Otherwise this happens below while the DAQ mutex is held.
            if (!restartRequired || dataSource != DataSource.Internal || DesignMode)
            {
                if (configChanged || m_recallingConfig)
                    ApplyModuleConfig();
                FastRefreshGraphics();
            }

            refreshMutex.ReleaseMutex();

            if (dataSource == DataSource.Internal && !DesignMode)
            {
                if (restartRequired)
                {
                    // The DAQ thread is broken once more so the module config is applied while no
                    // acquisition runs.
                    daqThreadBreak = true;
                    while (!AcquireDaqMutex(0, true))
                        Application.DoEvents();
                    if (configChanged || m_recallingConfig)
                        ApplyModuleConfig();
                    FastRefreshGraphics();
                    ReleaseDaqMutex();
                }

                // A new DaqModuleHandler thread starts only when acquisition is not stopped,
                // graphics are ready and the DAQ mutex is free. The mutex is kept until the thread
                // leaves the Unstarted state.
                if (activeStatus != ActiveStatus.Stopped && graphicsReady && AcquireDaqMutex(0, true))
                {
                    daqThreadBreak = false;
                    daqModuleThread = new Thread(new ThreadStart(DaqModuleHandler));
                    daqModuleThread.Priority = ThreadPriority.Normal;
                    daqModuleThread.Start();
                    while (daqModuleThread.ThreadState == ThreadState.Unstarted)
                        Application.DoEvents();
                    ReleaseDaqMutex();

                    // Shows a wait cursor while pumping messages until the module reports
                    // Initialized or the thread ends, then restores the previous cursor.
                    Cursor previousCursor = displayPanel.Cursor;
                    while (daqModuleThread.IsAlive && !daqSettings.moduleClone.Initialized)
                    {
                        if (displayPanel.Cursor != Cursors.WaitCursor)
                            displayPanel.Cursor = Cursors.WaitCursor;
                        Application.DoEvents();
                    }
                    displayPanel.Cursor = previousCursor;
                    FastRefreshGraphics();
                }
            }

            // StatusChanged fires only on an actual status change, while the generic change event
            // fires on every call that gets this far.
            if (status != GetCurrentStatus())
            {
                status = GetCurrentStatus();
                RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(status) });
            }
            RaiseGenericChangeEvent(new object[] { this, new EventArgs() });
            if (channelCountChanged)
                RaiseNumberOfChannelsChangedEvent(new object[] { this, new ValueChangedEventArgs(channelGroup.numberOfChannelsClone) });

            propertyChangeMutex.ReleaseMutex();
        }

        /// <summary>
        /// Makes the pending module current as moduleClone and pushes the pending config and filter
        /// into it. It then reads the config back from that module into daqSettings.config.
        /// </summary>
        private void ApplyModuleConfig()
        {
            daqSettings.moduleClone = daqSettings.module;
            daqSettings.moduleClone.UpdateConfig(daqSettings.config, daqSettings.filter);
            daqSettings.config = null;
            daqSettings.config = daqSettings.moduleClone.GetConfig();
        }
    }
}
