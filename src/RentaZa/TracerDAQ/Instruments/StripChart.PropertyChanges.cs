/*
 * Handles user input on the strip chart's display panel, memo list and lane-scale editor, and
 * applies property changes to the running instrument. OnPropertyChanged is the core: it decides
 * from the pending "Clone" copies whether a full reset is needed, halts acquisition and playback
 * threads when one is, rebuilds buffers, lanes, channels, alarms and memo views, and then restarts
 * the DAQ or playback thread and raises change events. Shared state is guarded by several mutexes:
 * propertyChangeMutex for the whole update, refreshMutex around any redraw, and historyMutex plus
 * externalDataMutex while buffers are reset. Waits on module mutexes spin with
 * Application.DoEvents so the UI thread keeps pumping messages while worker threads finish.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Diagnostics;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.Direct3DX;


namespace RentaZa.TracerDAQ.Instruments
{
    #region Strip Chart


    public partial class StripChart : Graph, IOwner
    {
        #region External Event Handlers


        #region DisplayPanel related


        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnDisplayMouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns wheel motion into an action on whatever is under the pointer or selected. Over the
        /// up/down arrow hotspots it replays a full left click and a hover move, so each wheel
        /// event acts as one arrow click. With the player selected it steps the playback cursor,
        /// and with an enabled marker selected it nudges the marker by 0.01 per event. Nothing
        /// happens before graphics are ready or while a global stop is in progress.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseWheel(object sender, MouseEventArgs e)
        {
            if (!graphicsReady || globalStop)
            {
                return;
            }

            if (mouseOnUpArrowHotspot || mouseOnDownArrowHotspot)
            {
                {
                    // A synthetic left-button down and up at the pointer position reuses the
                    // existing click handling for the arrows, and the button-less move afterwards
                    // refreshes the hover state.
                    MouseEventArgs mouseDownArrows = new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, e.Delta);
                    OnDisplayMouseDown(sender, mouseDownArrows);
                    OnDisplayMouseUp(sender, mouseDownArrows);
                    mouseDownArrows = new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta);
                    OnDisplayMouseMove(sender, mouseDownArrows);
                }
            }
            else if (selectionClone == Selection.Player || (selectionClone >= Selection.Marker0 && selectionClone < Selection.Marker0 + maxMarkers))
            {
                float position = 0f;
                int index = 0;

                if (selectionClone == Selection.Player)
                {
                    if (!playbackMode)
                    {
                        return;
                    }
                    // The step is one hundredth of the buffer, rounded up, and the result is
                    // clamped to 0 through scanCountClone. With dataBufferLength 250 the step is
                    // ceil(2.5) = 3, so a forward notch from cursor 10 gives 13, and a backward
                    // notch from 2 gives 0.
                    playerCursorCount = Math.Min(scanCountClone, Math.Max(0, playerCursorCount + Math.Sign(e.Delta) * (int)Math.Ceiling(dataBufferLength / 100d)));
                }

                if (selectionClone >= Selection.Marker0 && selectionClone < Selection.Marker0 + maxMarkers)
                {
                    // Marker selections are consecutive enum values, so the offset from Marker0 is
                    // the marker's array index.
                    index = selectionClone - Selection.Marker0;
                    if (!markerGroup.marker[index].enabled) return;
                    // Position is snapped to hundredths before stepping and then clamped to -1
                    // through 1. For a marker at 0.374 and a positive delta, 37.4 + 1 = 38.4
                    // rounds to 38, giving 0.38.
                    position = Math.Min(1f, Math.Max(-1f, (float)Math.Round(100f * markerGroup.marker[index].position + Math.Sign(e.Delta)) / 100f));
                    markerGroup.marker[index].position = position;

                    // Marker readouts are only requested when vertex data exists to sample from.
                    if (vertsDataLength > 0)
                    {
                        readyForMarkerData = true;
                    }
                    configChanged = true;
                }

                FastRefreshGraphics();
                selection = selectionClone;
                // Stopping and starting the timer restarts its countdown, so the persist interval
                // is measured from the last wheel event. Both branches leave the timer running.
                if (persistTimer.Enabled)
                {
                    persistTimer.Stop();
                    persistTimer.Start();
                }
                else
                {
                    persistTimer.Start();
                }
                // A button-less move at the same point refreshes hover feedback after the change.
                MouseEventArgs mouseHover = new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta);
                OnDisplayMouseMove(sender, mouseHover);
            }

        }

        #endregion


        #region List View related


        /// <summary>
        /// Only arrow keys update the memo selection, since they move the list view's selection.
        /// refreshMutex keeps the selection change and the redraw from interleaving with other
        /// refreshes.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnMemoListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                refreshMutex.WaitOne();
                if (memoListView.SelectedIndices != null && memoListView.SelectedIndices.Count > 0)
                {
                    // Only the first selected row counts. An index past the end of memoList, or no
                    // selection at all, resets memoSelectedIndex to -1.
                    memoSelectedIndex = memoListView.SelectedIndices[0];
                    if (memoList.Count > memoSelectedIndex)
                    {
                        // memoScanCount follows the selected memo's scan position, which the
                        // redraw uses.
                        if (memoScanCount != memoList[memoSelectedIndex].scanCount)
                        {
                            this.memoScanCount = this.memoList[memoSelectedIndex].scanCount;
                        }
                    }
                    else
                    {
                        this.memoSelectedIndex = -1;
                    }
                }
                else
                {
                    this.memoSelectedIndex = -1;
                }
                FastRefreshGraphics();
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Same selection logic as the arrow-key handler, run on every click, followed by a redraw
        /// under refreshMutex.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnMemoListViewClick(Object sender, EventArgs e)
        {
            refreshMutex.WaitOne();
            if (memoListView.SelectedIndices != null && memoListView.SelectedIndices.Count > 0)
            {
                this.memoSelectedIndex = memoListView.SelectedIndices[0];
                if (this.memoList.Count > this.memoSelectedIndex)
                {
                    if (memoScanCount != memoList[memoSelectedIndex].scanCount)
                    {
                        this.memoScanCount = this.memoList[memoSelectedIndex].scanCount;
                    }
                }
                else
                {
                    this.memoSelectedIndex = -1;
                }
            }
            else
            {
                this.memoSelectedIndex = -1;
            }
            FastRefreshGraphics();
            refreshMutex.ReleaseMutex();
        }

        /// <summary>
        /// Redraws under refreshMutex on every keystroke in the memo label editor so the display
        /// tracks the text being typed.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnMemoLabelEditTextChanged(Object sender, EventArgs e)
        {
            refreshMutex.WaitOne();
            FastRefreshGraphics();
            refreshMutex.ReleaseMutex();
        }

        /// <summary>
        /// A mouse-down that leaves nothing selected, such as a click on empty list space, clears
        /// the memo selection and redraws. A click on a row is left to the click handler.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnMemoListViewMouseDown(Object sender, MouseEventArgs e)
        {
            refreshMutex.WaitOne();
            if (memoListView.SelectedIndices == null || memoListView.SelectedIndices.Count == 0)
            {
                this.memoSelectedIndex = -1;
                FastRefreshGraphics();
            }
            refreshMutex.ReleaseMutex();
        }

        /// <summary>
        /// Gives the list focus on hover so that arrow keys reach OnMemoListView_KeyUp without a
        /// click first.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnMemoListViewMouseEnter(Object sender, EventArgs e)
        {
            memoListView.Focus();
        }

        #endregion


        #region Lane Text Box related


        /// <summary>
        /// Commits the lane-scale editor's text when it loses focus. The editor is hidden first,
        /// and if the text does not parse as a float, Convert.ToSingle throws and the empty catch
        /// leaves the range untouched.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        void OnLaneScaleEditLostFocus(Object sender, EventArgs e)
        {
            laneScaleEdit.Visible = false;
            try
            {
                // Upper-scale selections map to lane indices from Lane0Upper. Anything else
                // is treated as a lower-scale selection offset from Lane0Lower.
                if (laneSelectionScale >= Selection.Lane0Upper && laneSelectionScale <= Selection.Lane31Upper)
                {
                    // Tag holds the parsed value. The text is then replaced with the range's own
                    // display string, which shows the limit as the range reports it after
                    // assignment.
                    laneScaleEdit.Tag = Convert.ToSingle(laneScaleEdit.Text);
                    laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.UpperLimit = (float)laneScaleEdit.Tag;
                    laneScaleEdit.Text = laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.displayUpperLimit;
                    // A collapsed range is reopened symmetrically. With lower 5 and a typed upper
                    // of 5, the lower limit becomes -5. If both end up 0, lower is set to -1,
                    // giving -1 to 0.
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.UpperLimit == laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.LowerLimit)
                    {
                        laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.LowerLimit = -1f * laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.UpperLimit;
                    }
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.LowerLimit == 0 && laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.UpperLimit == 0)
                    {
                        laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.LowerLimit = -1;
                    }
                }
                else
                {
                    laneScaleEdit.Tag = Convert.ToSingle(laneScaleEdit.Text);
                    laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.LowerLimit = (float)laneScaleEdit.Tag;
                    laneScaleEdit.Text = laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.displayLowerLimit;
                    // Mirror of the upper case. With upper 3 and a typed lower of 3, the upper
                    // limit becomes -3. If both end up 0, upper becomes 1, giving 0 to 1.
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.LowerLimit == laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.UpperLimit)
                    {
                        laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.UpperLimit = -1f * laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.LowerLimit;
                    }
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.UpperLimit == 0 && laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.LowerLimit == 0)
                    {
                        laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.UpperLimit = 1;
                    }
                }
            }
            catch
            {
            }
        }



        #endregion


        #region Properties related


        /// <summary>
        /// Applies pending property edits. Fields ending in "Clone" hold the values currently in
        /// effect, and the plain fields hold the requested values. A change of channel count, scan
        /// rate, time span, data source or trigger source, a trigger count change with a trigger
        /// set, an explicit FullReset flag, or a DAQ config change on the internal source all force
        /// a full reset that clears accumulated data. Returning early on globalStop also drops
        /// nested calls that arrive while DoEvents pumps messages during a halt.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnPropertyChanged(ChangeNature changeNature)
        {
            if (globalStop || this.Parent == null)
            {
                return;
            }
            // propertyChangeMutex is held until the very end, including while events are raised.
            // System.Threading.Mutex is re-entrant on its owning thread, so handlers on this
            // thread can still take it.
            propertyChangeMutex.WaitOne();

            bool updateDaqConfig = true;
            bool updateAuxConfig = true;
            bool fullReset = false;
            bool mixed = false;

            if ((changeNature & ChangeNature.FullReset) == ChangeNature.FullReset)
            {
                fullReset = true;
            }
            if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
            {
                fullReset = true;
            }
            if (scanRateClone != scanRate)
            {
                fullReset = true;
            }
            if (scanTimeSpanClone != scanTimeSpan)
            {
                fullReset = true;
            }
            if (dataSourceClone != dataSource)
            {
                fullReset = true;
            }
            if (triggerSourceClone != triggerSource)
            {
                fullReset = true;
            }

            // A different module object always needs its config pushed. Otherwise the module's
            // ReviewConfig decides from the current config and filter whether an update is needed.
            if ((daqSettings.module != daqSettings.moduleClone))
            {
                updateDaqConfig = true;
            }
            else
            {
                // Continue evaluating
                updateDaqConfig = daqSettings.module.ReviewConfig(daqSettings.config, daqSettings.filter, m_recallingConfig);
            }

            if (triggerSource != TriggerSource.None && triggerCountClone != triggerCount)
            {
                fullReset = true;
            }

            if (Instrument.m_edition == Edition.Professional)
            {
                if (dataSource != DataSource.External)
                {
                    if ((auxSettings.module != auxSettings.moduleClone))
                    {
                        updateAuxConfig = true;
                    }
                    else
                    {
                        // Continue evaluating
                        updateAuxConfig = auxSettings.module.ReviewConfig(auxSettings.config, auxSettings.filter, m_recallingConfig);
                    }
                }
            }
            // On the internal source, any DAQ config update means restarting acquisition, so it is
            // treated as a full reset.
            if (dataSource == DataSource.Internal)
            {
                if (updateDaqConfig)
                {
                    fullReset = true;
                }
            }

            if (fullReset)
            {
                // Acquisition is halted before a reset when it is in a state other than Started or
                // Stopped (paused or resumed, for example) or when data is unsaved. The message
                // cases are checked in order and the first match wins.
                if ((activeStatus != ActiveStatus.Started && activeStatus != ActiveStatus.Stopped) || unsavedData)
                {
                    string message = String.Empty;

                    if (activeStatus == ActiveStatus.Started && unsavedData)
                    {
                        message = "Unsaved data detected. In order to continue,\nit is required to reset the data accumulated so far.\n\n";
                    }
                    else if (activeStatus != ActiveStatus.Stopped)
                    {
                        message = "In order apply the new settings, it is required to stop\nthe current acquisition and reset the data accumulated so far.\n\n";
                    }
                    else if (dataSourceClone == DataSource.Internal)
                    {
                        message = "Unsaved data detected. In order apply the new settings,\nit is required to reset the accumulated data.\n\n";
                    }
                    else if (dataSourceClone == DataSource.History)
                    {
                        message = "Unsaved edditing detected. In order apply the new settings,\nit is required to reset the current edditing sesion.\n\n";
                    }

                    // The common closing sentence is appended only when one of the cases above
                    // produced text.
                    if (message != string.Empty)
                    {
                        message += "Please click OK to proceed or Cancel to discard the changes\nand preserve the current settings.";
                    }


                    // globalStop makes the UI handlers and this method return early, and
                    // daqThreadBreak is the flag the acquisition loop is asked to stop on.
                    globalStop = true;
                    daqThreadBreak = true;


                    // Halting everything
                    startTimer.Stop();
                    pendingTimer.Stop();
                    timeoutTimer.Stop();

                    // A paused or resumed acquisition collapses to Stopped, while Started is kept
                    // so that acquisition restarts after the reset further below.
                    if (activeStatus != ActiveStatus.Started)
                    {
                        activeStatus = ActiveStatus.Stopped;
                    }


                    // Polls the module mutex without blocking and pumps messages between tries, so
                    // the UI thread stays responsive while the holder finishes. The stop memo is
                    // logged while the mutex is held.
                    while (!daqModuleMutex.WaitOne(0, true))
                    {
                        Application.DoEvents();
                    }
                    AppendSysMemo(MemoType.DaqStop);
                    daqModuleMutex.ReleaseMutex();
                }
            }

            if (fullReset)
            {
                // Any running playback is stopped the same way: set globalStop and wait until
                // playbackModuleMutex is free.
                if (playbackStatus != ActiveStatus.Stopped)
                {
                    globalStop = true;
                    while (!playbackModuleMutex.WaitOne(0, true))
                    {
                        Application.DoEvents();
                    }
                    playbackModuleMutex.ReleaseMutex();
                }
            }

            // Held across all state rewriting below, so no redraw can observe half-updated lanes,
            // channels or buffers. It is released before worker threads are waited on or started.
            refreshMutex.WaitOne();

            //Internal states
            bool numberOfLanesChanged = false;
            bool numberOfAlarmsChanged = false;
            bool numberOfChannelsChanged = false;
            bool triggerSourceChanged = false;
            bool triggerCountChanged = false;
            bool scanRateChanged = false;
            bool scanTimeSpanChanged = false;
            bool dataSourceChanged = false;
            long localDataBufferLength;

            // When acquisition is stopped but no reset is needed, only the timers are stopped and
            // the data mutexes are briefly cycled.
            if (fullReset || activeStatus == ActiveStatus.Stopped)
            {
                startTimer.Stop();
                pendingTimer.Stop();
                timeoutTimer.Stop();
                if (fullReset)
                {
                    globalStop = true;
                }
                // Buffers are reset while both data mutexes are held, taken history first and
                // released in reverse order.
                historyMutex.WaitOne();
                externalDataMutex.WaitOne();

                if (fullReset)
                {
                    unsavedData = false;
                    // Each Clone is brought up to date and the change is remembered, so the
                    // matching event can be raised after all locks are released.
                    if (dataSourceClone != dataSource)
                    {
                        dataSourceChanged = true;
                        dataSourceClone = dataSource;
                    }
                    if (triggerSourceClone != triggerSource)
                    {
                        triggerSourceChanged = true;
                        triggerSourceClone = triggerSource;
                    }
                    if (triggerCountClone != triggerCount)
                    {
                        triggerCountChanged = true;
                        triggerCountClone = triggerCount;
                    }
                    if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
                    {
                        numberOfChannelsChanged = true;
                        channelGroup.numberOfChannelsClone = channelGroup.numberOfChannels;
                    }
                    if (scanRateClone != scanRate)
                    {
                        scanRateChanged = true;
                        scanRateClone = scanRate;
                    }
                    if (scanTimeSpanClone != scanTimeSpan)
                    {
                        scanTimeSpanChanged = true;
                        scanTimeSpanClone = scanTimeSpan;
                    }

                    // History sources keep their existing buffer length. Other sources size the
                    // buffer from span times rate.
                    if (dataSourceClone != DataSource.History)
                    {
                        // Rates below 1 round to nearest, rates of 1 and above round up, and the
                        // result is never below 1. A span of 10 at 0.33 gives round(3.3) = 3
                        // scans, and a span of 10 at 1.05 gives ceil(10.5) = 11.
                        if (scanRateClone < 1)
                        {
                            localDataBufferLength = (long)Math.Max(1, Math.Round(scanTimeSpanClone * scanRateClone));
                        }
                        else
                        {
                            localDataBufferLength = (long)Math.Max(1, Math.Ceiling(scanTimeSpanClone * scanRateClone));
                        }
                        if (localDataBufferLength > 0 && localDataBufferLength <= maxBufferDataLength)
                        {
                            dataBufferLength = (int)localDataBufferLength;
                        }
                        else
                        {
                            // An oversized buffer is capped at maxBufferDataLength, and the scan
                            // rate is lowered so that span times rate fits the cap. Both the
                            // requested and applied rates take the new value.
                            dataBufferLength = maxBufferDataLength;
                            scanRateClone = maxBufferDataLength / scanTimeSpanClone;
                            scanRate = scanRateClone;
                        }
                    }
                    scanCountOut = 0;
                    triggerIncrement = 0;

                    m_mean = 0f;
                    m_meanCount = 0;
                    // The statistics are reset to sentinels, so the first sample replaces both the
                    // maximum and the minimum.
                    m_maximum = float.MinValue;
                    m_minimum = float.MaxValue;

                    resetBuffer = true;
                    playbackStatus = ActiveStatus.Stopped;
                    playbackMode = false;
                    scanCountClone = 0;
                    playerCursorCount = 0;
                    writeLogHeader = true;
                    historyPathClone = "";

                    // Memo pages are closed and their editors hidden because the memos they showed
                    // may be cleared here.
                    if (menuPage == MenuPage.MemosEdit || menuPage == MenuPage.MemosView)
                    {
                        menuPage = MenuPage.None;
                    }
                    memoLabelEdit.Visible = false;
                    memoCommentEdit.Visible = false;
                    memoListView.Visible = false;
                    memoSelectedIndex = -1;
                    memoScanCount = -1;
                    // On an external source, memoList and breakList are kept, and only the list
                    // view rows are cleared.
                    if (dataSourceClone != DataSource.External)
                    {
                        memoList.Clear();
                        breakList.Clear();
                    }
                    memoListView.Items.Clear();
                }

                externalDataMutex.ReleaseMutex();
                historyMutex.ReleaseMutex();

                // globalStop is lifted once the reset is complete, so later restarts and UI
                // handlers run again.
                if (fullReset)
                {
                    globalStop = false;
                }
            }
            // mixed records that lanes were added. In that case the channel destination pass below
            // is skipped entirely.
            if (laneGroup.numberOfLanesClone != laneGroup.numberOfLanes)
            {
                numberOfLanesChanged = true;

                if (laneGroup.numberOfLanes > laneGroup.numberOfLanesClone)
                {
                    mixed = true;
                }
                else
                {
                    mixed = false;
                }
                laneGroup.numberOfLanesClone = laneGroup.numberOfLanes;
                laneScaleEdit.Visible = false;
                channelNameEdit.Visible = false;

                // Lanes are stacked from top (+1) to bottom (-1) with equal heights and a 0.05 gap
                // between neighbours. For 2 lanes: lane 0 has median 0.5, upper 0.975 and lower
                // 0.025, and lane 1 has median -0.5, upper -0.025 and lower -0.975.
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    laneGroup.lane[i].medianPosition = (2 * (laneGroup.numberOfLanesClone - i) - 1) / (float)laneGroup.numberOfLanesClone - 1;
                    laneGroup.lane[i].upperPosition = laneGroup.lane[i].medianPosition + (1 / (float)laneGroup.numberOfLanesClone - 0.025f);
                    laneGroup.lane[i].upperPositionClone = laneGroup.lane[i].upperPosition;
                    laneGroup.lane[i].lowerPosition = laneGroup.lane[i].medianPosition - (1 / (float)laneGroup.numberOfLanesClone - 0.025f);
                    laneGroup.lane[i].lowerPositionClone = laneGroup.lane[i].lowerPosition;
                }
                // The outer edges are then pinned to the panel edges, and medians are recomputed.
                // For 2 lanes, lane 0 spans 0.025 to 1 (median 0.5125) and lane 1 spans -1 to
                // -0.025 (median -0.5125).
                laneGroup.lane[laneGroup.numberOfLanesClone - 1].lowerPosition = -1f;
                laneGroup.lane[laneGroup.numberOfLanesClone - 1].lowerPositionClone = -1f;
                laneGroup.lane[0].upperPosition = 1f;
                laneGroup.lane[0].upperPositionClone = 1f;
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    laneGroup.lane[i].medianPosition = (laneGroup.lane[i].upperPosition + laneGroup.lane[i].lowerPosition) / 2f;
                }
            }
            // While running, each lane's previous extremes go back to sentinels so that the next
            // samples set them afresh.
            if (activeStatus == ActiveStatus.Started)
            {
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    laneGroup.lane[i].Range.previousMax = float.MinValue;
                    laneGroup.lane[i].Range.previousMin = float.MaxValue;
                }
            }
            if (numberOfLanesChanged || fullReset)
            {
                // A lane-scoped selection is dropped on a lane or reset change. Zoom is undone
                // first, and with more than one lane, horizontal markers have their position
                // negated.
                if (laneSelectionClone != Selection.None)
                {
                    laneSelectionClone = Selection.None;
                    if (zoomLevel > 0) ZoomNormal();
                    if (laneGroup.numberOfLanesClone > 1)
                    {
                        for (int i = 0; i < maxMarkers; i++)
                        {
                            if (markerGroup.marker[i].orientation == Orientation.Horizontal)
                            {
                                markerGroup.marker[i].position *= -1;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
            {
                // Channels pointing past the last lane are moved to the last lane only when their
                // applied destination is out of range too. Otherwise, when the lane count is
                // unchanged, the applied destination follows the requested one.
                if (!mixed)
                {
                    if ((int)channelGroup.channel[i].destination >= laneGroup.numberOfLanesClone)
                    {
                        if ((int)channelGroup.channel[i].destinationClone >= laneGroup.numberOfLanesClone)
                        {
                            channelGroup.channel[i].destination = (Destination)(laneGroup.numberOfLanesClone - 1);
                            channelGroup.channel[i].destinationClone = channelGroup.channel[i].destination;
                        }
                    }
                    else if (!numberOfLanesChanged)
                    {
                        channelGroup.channel[i].destinationClone = channelGroup.channel[i].destination;
                    }
                }
            }

            // Alarm settings are applied unconditionally by copying each requested value into its
            // Clone. The extra alarm fields exist only in the Professional edition.
            if (alarmGroup.numberOfAlarmsClone != alarmGroup.numberOfAlarms)
            {
                numberOfAlarmsChanged = true;
                alarmGroup.numberOfAlarmsClone = alarmGroup.numberOfAlarms;
            }

            for (int i = 0; i < alarmGroup.numberOfAlarmsClone; i++)
            {
                alarmGroup.alarm[i].conditionClone = alarmGroup.alarm[i].condition;
                alarmGroup.alarm[i].sourceClone = alarmGroup.alarm[i].source;
                alarmGroup.alarm[i].levelClone = alarmGroup.alarm[i].level;

                if (Instrument.m_edition == Edition.Professional)
                {
                    alarmGroup.alarm[i].latencyClone = alarmGroup.alarm[i].latency;
                    alarmGroup.alarm[i].proximityClone = alarmGroup.alarm[i].proximity;
                    alarmGroup.alarm[i].notificationClone = alarmGroup.alarm[i].notification;
                    alarmGroup.alarm[i].customModuleClone = alarmGroup.alarm[i].customModule;
                }

            }

            // With the MarkerEnable change flag in design mode, enabled markers are spread evenly.
            // Three enabled markers land at 1/3-1, 3/3-1 and 5/3-1, that is about -0.667, 0 and
            // 0.667.
            if ((changeNature & ChangeNature.MarkerEnable) == ChangeNature.MarkerEnable)
            {
                int numOfEnabledMarkers = 0;
                for (int i = 0; i < maxMarkers; i++)
                {
                    if (markerGroup.marker[i].enabled)
                    {
                        numOfEnabledMarkers++;
                    }
                }
                if (DesignMode)
                {
                    int markerCount = 0;
                    for (int i = 0; i < maxMarkers; i++)
                    {
                        if (markerGroup.marker[i].enabled)
                        {
                            markerGroup.marker[i].position = (2 * markerCount + 1) / (float)(numOfEnabledMarkers) - 1;
                            markerCount++;
                        }
                    }
                }
            }
            // A history source switches the chart into playback. Without playback, the player
            // cannot stay running or selected.
            if (dataSourceClone == DataSource.History)
            {
                TransitionToPlaybackMode();
            }
            if (!playbackMode)
            {
                playbackStatus = ActiveStatus.Stopped;
                if (selectionClone == Selection.Player)
                {
                    selectionClone = Selection.None;
                }
            }
            // The channel name editor closes when the channel page is left or a different channel
            // item was chosen since the last call. channelItemClone is updated further below.
            if (channelNameEdit.Visible)
            {
                if (menuPage != MenuPage.Channels || channelItemClone != channelItem)
                {
                    channelNameEdit.Visible = false;
                }
            }
            if (laneScaleEdit.Visible)
            {
                // Upper selections in range index from Lane0Upper. Anything else is read as a
                // lower selection indexed from Lane0Lower. The editor closes for ranges whose
                // style is not Auto.
                if (laneSelectionScale >= Selection.Lane0Upper && laneSelectionScale < Selection.Lane0Upper + laneGroup.numberOfLanesClone)
                {
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Upper].range.rangeStyle != RangeStyle.Auto)
                    {
                        laneScaleEdit.Visible = false;
                    }
                }
                else
                {
                    if (laneGroup.lane[laneSelectionScale - Selection.Lane0Lower].range.rangeStyle != RangeStyle.Auto)
                    {
                        laneScaleEdit.Visible = false;
                    }
                }
            }
            if (menuPage == MenuPage.MemosEdit)
            {
                // A history that cannot be edited demotes the memo edit page to a read-only view
                // with the list shown.
                if (!historyEditable)
                {
                    if (dataSourceClone == DataSource.History)
                    {
                        memoSelectedIndex = -1;
                        memoScanCount = -1;
                        menuPage = MenuPage.MemosView;
                        memoLabelEdit.Visible = false;
                        memoCommentEdit.Visible = false;
                        memoListView.Visible = true;
                        this.UpdateMemoView();
                    }
                }
            }
            else if (menuPage == MenuPage.MemosView)
            {
                string countString = "";
                if (countStyle == CountStyle.TimeSpan)
                {
                    countString = "Count (TimeSpan)";
                }
                else
                {
                    countString = "Count (Scans)";
                }
                // The view is rebuilt only when the count column header no longer matches the
                // current count style.
                if (memoListView.Columns[2].Text != countString)
                {
                    UpdateMemoView();
                }
            }
            else
            {
                memoLabelEdit.Visible = false;
                memoCommentEdit.Visible = false;
                memoListView.Visible = false;

                // With hotspots disabled, menus are closed. The last open page is remembered in
                // menuPageClone.
                if (!hotspotEnabled)
                {
                    menuPage = MenuPage.None;
                }
                if (menuPage != MenuPage.None)
                {
                    menuPageClone = menuPage;
                }
            }
            if (Instrument.m_edition == Edition.Professional)
            {
                // The export engine is refreshed only when its custom module has changed.
                if (exportEngine.customModuleClone != exportEngine.customModule)
                {
                    exportEngine.Update();
                }
            }

            channelItemClone = channelItem;
            configChanged = true;


            // Update Configurations
            if (dataSource != DataSource.External)
            {
                if (Instrument.m_edition == Edition.Professional)
                {
                    if (updateAuxConfig)
                    {
                        auxSettings.moduleClone = auxSettings.module;
                        auxSettings.moduleClone.UpdateConfig(auxSettings.config, auxSettings.filter);
                        auxSettings.config = null;
                        auxSettings.config = auxSettings.moduleClone.GetConfig();
                    }
                }
                // For an internal-source full reset outside design mode, the DAQ config push is
                // skipped here and done below once daqModuleMutex is held.
                if (!fullReset || dataSourceClone != DataSource.Internal || DesignMode)
                {
                    if (updateDaqConfig || m_recallingConfig)
                    {
                        daqSettings.moduleClone = daqSettings.module;
                        daqSettings.moduleClone.UpdateConfig(daqSettings.config, daqSettings.filter);
                        daqSettings.config = null;
                        daqSettings.config = daqSettings.moduleClone.GetConfig();
                    }
                    FastRefreshGraphics();
                }
            } else
            {
                FastRefreshGraphics();
            }

            refreshMutex.ReleaseMutex();

            // Thread control runs after refreshMutex is released, because the waits pump messages
            // and the started thread may need to refresh the display.
            if (dataSourceClone == DataSource.Internal)
            {
                if (!DesignMode)
                {
                    // The deferred DAQ config push: the thread is told to break, the mutex is
                    // awaited, and then the config is applied and the display redrawn.
                    if (fullReset)
                    {
                        daqThreadBreak = true;
                        while (!daqModuleMutex.WaitOne(0, true))
                        {
                            Application.DoEvents();
                        }
                        if (updateDaqConfig || m_recallingConfig)
                        {
                            daqSettings.moduleClone = daqSettings.module;
                            daqSettings.moduleClone.UpdateConfig(daqSettings.config, daqSettings.filter);
                            daqSettings.config = null;
                            daqSettings.config = daqSettings.moduleClone.GetConfig();
                        }
                        FastRefreshGraphics();
                        daqModuleMutex.ReleaseMutex();
                    }
                    // An external trigger while paused only halts the acquisition thread. Started
                    // or Resumed launches a new one, but only if the module mutex is free at that
                    // moment and graphics are ready.
                    if (ExternalTriggerActive() && activeStatus == ActiveStatus.Paused)
                    {
                        daqThreadBreak = true;
                        while (!daqModuleMutex.WaitOne(0, true))
                        {
                            Application.DoEvents();
                        }
                        daqModuleMutex.ReleaseMutex();
                    }
                    else if (activeStatus == ActiveStatus.Started || activeStatus == ActiveStatus.Resumed)
                    {
                        if (graphicsReady && daqModuleMutex.WaitOne(0, true))
                        {
                            daqThreadBreak = false;
                            daqModuleThread = new Thread(new ThreadStart(DaqModuleHandler));
                            daqModuleThread.Priority = ThreadPriority.Normal;
                            daqModuleThread.Start();
                            // Waits until the new thread has actually started before releasing the
                            // mutex.
                            while (daqModuleThread.ThreadState == ThreadState.Unstarted)
                            {
                                Application.DoEvents();
                            }
                            daqModuleMutex.ReleaseMutex();
                            Cursor cursor = displayPanel.Cursor;
                            // Shows a wait cursor and pumps messages until the module reports
                            // Initialized or the thread ends, then restores the earlier cursor.
                            while (daqModuleThread.IsAlive && !daqSettings.moduleClone.Initialized)
                            {
                                if (displayPanel.Cursor != Cursors.WaitCursor)
                                {
                                    displayPanel.Cursor = Cursors.WaitCursor;
                                }
                                Application.DoEvents();
                            }
                            displayPanel.Cursor = cursor;
                            FastRefreshGraphics();
                        }
                    }
                }
            }
            // Playback is launched with the same pattern as acquisition, when its mutex is free at
            // that moment.
            if (playbackMode)
            {
                if (playbackStatus == ActiveStatus.Started)
                {
                    if (graphicsReady && playbackModuleMutex.WaitOne(0, true))
                    {
                        playbackThread = new Thread(new ThreadStart(PlaybackModuleHandler));
                        playbackThread.Priority = ThreadPriority.Normal;
                        playbackThread.Start();
                        while (playbackThread.ThreadState == ThreadState.Unstarted)
                        {
                            Application.DoEvents();
                        }
                        playbackModuleMutex.ReleaseMutex();
                    }
                }
            }
            // StatusChanged fires only when the derived status differs from the last one reported.
            if (this.status != GetCurrentStatus())
            {
                this.status = GetCurrentStatus();
                RaiseStatusChangedEvent( this,new StatusEventArgs(status));
            }
            // Per-property events are raised only for values recorded as changed above and carry
            // the new applied values. The generic change event is always raised last.
            if (numberOfChannelsChanged)
            {
                RaiseNumberOfChannelsChangedEvent( this,new ValueChangedEventArgs(channelGroup.numberOfChannelsClone ));
            }
            if (numberOfLanesChanged)
            {
                DynamicInvoke(NumberOfLanesChanged, this,new ValueChangedEventArgs(laneGroup.numberOfLanesClone));
            }
            if (numberOfAlarmsChanged)
            {
                DynamicInvoke(NumberOfAlarmsChanged, this,new ValueChangedEventArgs(alarmGroup.numberOfAlarmsClone));
            }
            if (triggerSourceChanged)
            {
                DynamicInvoke(TriggerSourceChanged, this,new TriggerSourceChangedEventArgs(triggerSourceClone));
            }
            if (triggerCountChanged)
            {
                DynamicInvoke(ScanTriggerCountChanged, this,new ValueChangedEventArgs(triggerCountClone));
            }
            if (scanRateChanged)
            {
                DynamicInvoke(ScanRateChanged, this,new ValueChangedEventArgs(scanRateClone));
            }
            if (scanTimeSpanChanged)
            {
                DynamicInvoke(ScanTimeSpanChanged, this,new ValueChangedEventArgs(scanTimeSpanClone));
            }
            if (dataSourceChanged)
            {
                DynamicInvoke(DataSourceChanged, this,new DataSourceChangedEventArgs(dataSourceClone));
            }
            RaiseGenericChangeEvent( this,new EventArgs());
            propertyChangeMutex.ReleaseMutex();
        }

        #endregion

        #region Get and Set


        /// <summary>
        /// Maps acquisition state to the public status. Stopped gives Idle, Paused gives Paused,
        /// and every other state, such as Started or Resumed, gives Running.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override Status GetCurrentStatus()
        {
            if (this.activeStatus == ActiveStatus.Stopped)
            {
                return Status.Idle;
            }
            else if (this.activeStatus == ActiveStatus.Paused)
            {
                return Status.Paused;
            }
            return Status.Running;
        }


        #endregion


        #region Parent Form Related


        /// <summary>
        /// Leaves zoom before the parent form closes, so the chart is not left in a zoomed state.
        /// </summary>
        protected void ParentFormClosing(object sender, FormClosingEventArgs e)
        {
            if (zoomLevel > 0)
            {
                ZoomNormal();
            }
        }

        #endregion


        #endregion
    }



    #endregion
}
