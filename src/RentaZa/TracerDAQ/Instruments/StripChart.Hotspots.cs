using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class StripChart : Graph, IOwner
    {
        //////////////////////////////////////
        // state management functions
        //////////////////////////////////////
        #region -- Configuration and Stateflow --

        // these functions process indirect interactions with the Graph presentation using MouseEventArgs support

        /// <summary>
        /// Updates the DAQ state to <b>running</b> when the commit operation is executed.
        /// </summary>
        /// <remarks>When the scan start time lies in the future, the state is changed
        /// to <b>waiting</b> until the start timer elapses.</remarks>
        protected void ProcessDaqRunChange(MouseEventArgs e)
        {
            // Only a plain click (Delta of zero) acts; wheel movement over this zone is ignored.
            if (e.Delta == 0)
            {
                if (activeStatus == ActiveStatus.Stopped || activeStatus == ActiveStatus.Paused)
                {
                    // In the designer the control never leaves Stopped or Paused, and no timers
                    // are started.
                    if (!DesignMode)
                    {
                        // Any pending delayed start is cancelled before the new state is chosen,
                        // so two start countdowns never run at once.
                        startTimer.Stop();
                        if (activeStatus == ActiveStatus.Stopped)
                        {
                            if (scanStartTime.CompareTo(DateTime.Now) > 0)
                            {
                                // this forces a property upset on restart pending begin time.
                                OnPropertyChanged(ChangeNature.FullReset);
                                activeStatus = ActiveStatus.Waiting;
                                OnPropertyChanged(ChangeNature.Generic);
                                // Interval is the whole milliseconds left until scanStartTime; for
                                // example a start 2.5 seconds away gives 2500. The value is
                                // truncated to int, so a start more than about 24.8 days ahead
                                // overflows the Interval.
                                startTimer.Interval = (int)((scanStartTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond);
                                if (triggerSource == TriggerSource.Custom)
                                {
                                    var time = new TimeSpan(0, 0, 1);
                                    // A custom trigger fires one second before the scheduled
                                    // start, so 2500 ms becomes 1500 ms. A start less than one
                                    // second away gets the shortest Interval, 1 ms.
                                    startTimer.Interval = Math.Max(1, startTimer.Interval - (int)(time.Ticks / TimeSpan.TicksPerMillisecond));  // initiate one second early
                                }
                                startTimer.Start();
                                pendingTimer.Start();
                            }
                            else
                            {
                                activeStatus = ActiveStatus.Started;

                                // this forces a property upset on start of active daq scan.
                                OnPropertyChanged(ChangeNature.FullReset);
                                if (scanTimeout > 0)
                                {
                                    timeoutTimer.Stop();
                                    // The timeout timer ticks once per second, and
                                    // timeoutStartTime is the reference that elapsed time is
                                    // measured from.
                                    timeoutTimer.Interval = 1000;
                                    timeoutStartTime = DateTime.Now;
                                    timeoutTimer.Start();
                                }
                            }
                        }
                        else
                        {
                            // When resuming from Paused with a start time still in the future, the
                            // control waits again without a full reset, so collected data is kept.
                            if (scanStartTime.CompareTo(DateTime.Now) > 0)
                            {
                                activeStatus = ActiveStatus.Waiting;
                                OnPropertyChanged(ChangeNature.Generic);
                                startTimer.Interval = (int)((scanStartTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond);
                                startTimer.Start();
                                pendingTimer.Start();
                            }
                            else
                            {
                                // Resuming from Paused with the start time already passed
                                // continues the same run, with no full reset and no timeout
                                // restart.
                                activeStatus = ActiveStatus.Resumed;
                                OnPropertyChanged(ChangeNature.Generic);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the <b>activeStatus</b> by interrupting at the highest level the DAQ engine process loop.
        /// </summary>
        /// <remarks>The status is changed to <b>paused</b>, and a system memo is appended.</remarks>
        protected void ProcessDaqPauseChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (activeStatus != ActiveStatus.Stopped && activeStatus != ActiveStatus.Paused)
                {
                    // A pending delayed start is cancelled, so a pause while Waiting does not turn
                    // into a start later.
                    startTimer.Stop();
                    activeStatus = ActiveStatus.Paused;
                    OnPropertyChanged(ChangeNature.Generic);
                    AppendSysMemo(MemoType.DaqPause);
                }
            }
        }

        /// <summary>
        /// Updates the <b>activeStatus</b> by interrupting at the highest level the DAQ engine process loop.
        /// </summary>
        /// <remarks>The status is changed to <b>stopped</b>, and when scans were collected
        /// the control changes to playback mode.</remarks>
        protected void ProcessDaqStopChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (activeStatus != ActiveStatus.Stopped)
                {
                    startTimer.Stop();
                    pendingTimer.Stop();
                    timeoutTimer.Stop();
                    activeStatus = ActiveStatus.Stopped;
                    OnPropertyChanged(ChangeNature.Generic);

                    // Playback mode is entered only when at least one scan was collected. An empty
                    // run stays in acquisition mode.
                    if (scanCountOut > 0)
                    {
                        if (!playbackMode)
                        {
                            // On entering playback the player cursor is placed at the last
                            // collected scan, so the display shows the end of the run.
                            playerCursorCount = scanCountOut;
                            TransitionToPlaybackMode();
                        }
                        // The buffer length is set to the collected count even if playback mode
                        // was already on.
                        dataBufferLength = scanCountOut;

                        FastRefreshGraphics();
                    }

                    AppendSysMemo(MemoType.DaqStop);

                    // This runs last, after the stop memo is appended.
                    customTriggerDisplayMode = CustomTriggerDisplayMode.None;
                }
            }
        }

        /// <summary>
        /// Commands the appearance and disappearance of the property edit hot zones. 
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>
        /// Part of the internal implementation.
        /// </remarks>
        protected void ProcessPropertySetChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // Memo pages keep the menu open, and the toggle is ignored while they are shown.
                switch (menuPage)
                {
                    case MenuPage.MemosEdit:
                    case MenuPage.MemosView:
                        return;
                    case MenuPage.None:
                        // Reopening restores the page saved in menuPageClone, not a default page.
                        menuPage = menuPageClone;
                        break;
                    default:
                        menuPage = MenuPage.None;
                        break;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Turns timebase auto scaling on and off.
        /// </summary>
        /// <remarks>When on <b>TimebaseScale</b> is changed to: <i>ToAutoScale</i>,
        /// and back to then previous <i>Timebase Scale</i> when turned off.</remarks>
        protected void ProcessTimebaseAutoChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                switch (timebase.scale)
                {
                    case TimebaseScale.ToAutoScale:
                        // Leaving auto scale restores the last manual scale kept in scaleClone.
                        // That value is updated only by the arrow handlers.
                        timebase.scale = timebase.scaleClone;
                        break;
                    default:
                        timebase.scale = TimebaseScale.ToAutoScale;
                        break;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// The timebase scale up arrow changes the <b>Timebase</b> 
        /// to the next higher:
        /// <list type="bullet"> 
        /// <item><b>Sample Rate</b> when <b>Timebase.ScaleStyle</b> is <i> Show Rate</i>,</item> 
        /// <item><b>Timebase Span</b> when <b>Timebase.ScaleStyle</b> is <i> Show Span</i>.</item> 
        /// </list>
        /// </summary>
        /// <remarks>
        /// The maximum scale change is limited to the maximum supported <b>Timebase.Rate</b> value.
        /// </remarks>
        protected void ProcessTimebaseUpArrowChange(MouseEventArgs e)
        {
            // The step count depends on the current increment level, and each step is clamped. For
            // example a jump of 5 starting two steps below To100dPerDiv stops after two
            // steps.
            int pJump = PropertyIncrementValues.Timebase[(int)propertyIncrementLevel];

            if (e.Delta >= 0)
            {
                // Refresh is suppressed so the single change notification below covers all the
                // steps.
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if (timebase.scale < TimebaseScale.To100dPerDiv)
                    {
                        timebase.scale += 1;
                        timebase.scaleClone = timebase.scale;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);

                // Holding the mouse down on the arrow starts the repeat timer, so the step
                // repeats. Wheel input (non-zero Delta) never starts it.
                if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                {
                    mouseDownEventCloner.Start();
                }
            }
            else
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if (timebase.scale > TimebaseScale.To1µsPerDiv)
                    {
                        timebase.scale -= 1;
                        timebase.scaleClone = timebase.scale;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// The timebase scale down arrow changes the <b>Timebase</b> 
        /// to the next lower:
        /// <list type="bullet"> 
        /// <item><b>Sample Rate</b> when <b>Timebase.ScaleStyle</b> is <i> Show Rate</i>,</item> 
        /// <item><b>Timebase Span</b> when <b>Timebase.ScaleStyle</b> is <i> Show Span</i>.</item> 
        /// </list>
        /// </summary>
        /// <remarks>
        /// The maximum scale change is limited to the minimum supported <b>Timebase.Rate</b> value.
        /// </remarks>
        protected void ProcessTimebaseDownArrowChange(MouseEventArgs e)
        {
            int pJump = PropertyIncrementValues.Timebase[(int)propertyIncrementLevel];

            // On the down arrow only a positive wheel Delta increases the scale. A click (Delta 0)
            // decreases it, which mirrors the up arrow.
            if (e.Delta > 0)
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if (timebase.scale < TimebaseScale.To100dPerDiv)
                    {
                        timebase.scale += 1;
                        timebase.scaleClone = timebase.scale;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);
            }
            else
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if (timebase.scale > TimebaseScale.To1µsPerDiv)
                    {
                        timebase.scale -= 1;
                        timebase.scaleClone = timebase.scale;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                {
                    mouseDownEventCloner.Start();
                }
            }
        }

        /// <summary>
        /// Clears the current selection and refreshes the display.
        /// </summary>
        protected void ProcessTimebaseShowRateChange(MouseEventArgs e)
        {
            selection = selectionClone = Selection.None;
            FastRefreshGraphics();
        }

        /// <summary>
        /// Advances the range style of the current lane to the next style.
        /// </summary>
        protected void ProcessLaneScaleStyleChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                int i = Lane.CurrentLane;
                // The styles cycle from Fixed to Auto to NonOverlapped and back to Fixed.
                if (laneGroup.lane[i].range.rangeStyle == RangeStyle.Fixed)
                    laneGroup.lane[i].range.rangeStyle = RangeStyle.Auto;
                else if (laneGroup.lane[i].range.rangeStyle == RangeStyle.Auto)
                    laneGroup.lane[i].range.rangeStyle = RangeStyle.NonOverlapped;
                else if (laneGroup.lane[i].range.rangeStyle == RangeStyle.NonOverlapped)
                    laneGroup.lane[i].range.rangeStyle = RangeStyle.Fixed;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Selects the lane, and to allow the user to edit the AmplitudeScale value.
        /// </summary>
        /// <remarks>There is no physical interface equivelent available for this interface.</remarks>
        protected void ProcessLaneUpperScaleChange(MouseEventArgs e)
        {
            // The lane selection values are laid out consecutively from Lane0Upper, so lane index
            // 2 maps to Lane0Upper + 2.
            if (e.Clicks == 2)
                selection = (Selection)(Lane.CurrentLane + (int)Selection.Lane0Upper);
        }

        /// <summary>
        /// Selects the lane, and to allow the user to edit the AmplitudeScale value.
        /// </summary>
        /// <remarks>There is no physical interface equivelent available for this interface.</remarks>
        protected void ProcessLaneLowerScaleChange(MouseEventArgs e)
        {
            if (e.Clicks == 2)
                selection = (Selection)(Lane.CurrentLane + (int)Selection.Lane0Lower);
        }

        /// <summary>
        /// Selects the active lane, to manage its property configuration.
        /// </summary>
        protected void ProcessLaneSelectionChange(MouseEventArgs e)
        {
            // A double click selects the lane area only when no lane is already selected. Every
            // other click restores the saved lane selection, and this may be None.
            if (e.Clicks == 2 && laneSelectionClone == Selection.None)
                selection = (Selection)(Lane.CurrentLane + (int)Selection.Lane0);
            else
                selection = laneSelectionClone;
        }

        /// <summary>
        /// Toggles between data acquisition mode and data playback mode.
        /// </summary>
        protected void ProcessPlaybackModeChange(MouseEventArgs e)
        {
            // A History data source stays in playback mode, so the toggle is ignored for it.
            if (e.Delta == 0 && dataSourceClone != DataSource.History)
            {
                playbackMode = !playbackMode;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Selects the active marker, in support of marker configuration.
        /// </summary>
        protected void ProcessMarkerSelect(MouseEventArgs e)
        {
            // Marker selection values are consecutive from Marker0, indexed by the current marker.
            selection = (Selection)(Marker.CurrentMarker + (int)Selection.Marker0);
            if (vertsDataLength > 0)
                readyForMarkerData = true;
        }

        /// <summary>
        /// Commands the archive playback operation to start.
        /// </summary>
        /// <remarks>Playback restarts at the beginning of the archive when it was stopped,
        /// and continues from the player cursor when it was paused.</remarks>
        protected void ProcessPlayerRunChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (playbackStatus == ActiveStatus.Stopped || playbackStatus == ActiveStatus.Paused)
                {
                    if (!DesignMode)
                    {
                        if (playbackStatus == ActiveStatus.Stopped)
                        {
                            // Only a run from Stopped rewinds the cursor to the start; a run from
                            // Paused keeps the cursor where it is.
                            playerCursorCount = 0;
                        }
                        playbackStatus = ActiveStatus.Started;
                        OnPropertyChanged(ChangeNature.Generic);
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Instruments.Status.Running) });
                    }
                }
            }
        }

        /// <summary>
        /// Commands the archive playback operation to pause.
        /// </summary>
        protected void ProcessPlayerPauseChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (playbackStatus != ActiveStatus.Stopped && playbackStatus != ActiveStatus.Paused)
                {
                    playbackStatus = ActiveStatus.Paused;
                    OnPropertyChanged(ChangeNature.Generic);
                    RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Instruments.Status.Paused) });
                }
            }
        }

        /// <summary>
        /// Commands the archive playback operation to end.
        /// </summary>
        /// <remarks>
        /// Playback is <i>changed</i> from <b>Started</b> to <b>Stopped</b>.
        /// The initial channel cursor position is left unchanged.
        /// </remarks>
        protected void ProcessPlayerStopChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                if (playbackStatus != ActiveStatus.Stopped)
                {
                    playbackStatus = ActiveStatus.Stopped;
                    OnPropertyChanged(ChangeNature.Generic);
                    RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Instruments.Status.Idle) });
                }
            }
        }

        /// <summary>
        /// The playback increment arrow selects the next higher value of playback rate
        /// from the list
        /// <list type="bullet"> 
        /// <item>quick reverse (-4/-1)</item> 
        /// <item>medium reverse (-2/-1)</item> 
        /// <item>slow reverse (-1/-1)</item> 
        /// <item>slow usefull (-1/1)</item> 
        /// <item>medium useful (+2/+1)</item> 
        /// <item>quick usefull (+4/+1)</item> 
        /// </list>
        /// </summary>
        protected void ProcessPlayerRateIncrementChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                if (playbackRate < PlaybackRate.X1000)
                {
                    playbackRate += 1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
            else
            {
                if (playbackRate > PlaybackRate.X0Pt001)
                {
                    playbackRate -= 1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// The playback decrement arrow selects the next lower value of playback rate
        /// from the list
        /// <list type="bullet"> 
        /// <item>quick reverse (-4/-1)</item> 
        /// <item>medium reverse (-2/-1)</item> 
        /// <item>slow reverse (-1/-1)</item> 
        /// <item>slow usefull (-1/1)</item> 
        /// <item>medium useful (+2/+1)</item> 
        /// <item>quick usefull (+4/+1)</item> 
        /// </list>
        /// </summary>
        protected void ProcessPlayerRateDecrementChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (playbackRate < PlaybackRate.X1000)
                {
                    playbackRate += 1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (playbackRate > PlaybackRate.X0Pt001)
                {
                    playbackRate -= 1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Selects the player slider. A double click moves the player cursor to the start
        /// or the end of the archive; once selected, the slider positions the player cursor.
        /// </summary>
        protected void ProcessPlayerScrollChange(MouseEventArgs e)
        {
            float cPX = PositionX(e.X);

            if (playbackMode)
            {
                if (selection != Selection.Player)
                {
                    selection = Selection.Player;
                    if (e.Clicks == 2)
                    {
                        // A double click jumps to the start of the archive, or to the end
                        // (scanCountClone) when the cursor is already at the start.
                        if (playerCursorCount != 0)
                        {
                            playerCursorCount = 0;
                        }
                        else
                        {
                            playerCursorCount = scanCountClone;
                        }
                    }
                }
                else
                {
                    // The persistence timer is stopped while the user drags, so it does not act
                    // during scrubbing.
                    if (persistTimer.Enabled) { persistTimer.Stop(); }

                    // The slider position is scaled to the range -1 to 1 and floored to 0.01
                    // steps. The right end (1) maps to scanCountClone, and -1 maps to one buffer
                    // length earlier, never below 0. For example with scanCountClone 1000, a
                    // buffer of 400 and a position of 0, the cursor is 1000 + 400 * (-1) / 2 =
                    // 800.
                    cPX = (float)Math.Min(1.0, Math.Max(-1.0, Math.Floor(100f * (PositionX(e.X) / playerScaleFactor)) / 100.0));
                    playerCursorCount = (int)Math.Max(0, scanCountClone + (dataBufferLength * (cPX - 1f) / 2));
                    FastRefreshGraphics();
                }
            }
        }

        /// <summary>
        /// Positions the horizontal cursor at the coordinates indicated by the mouse click event.
        /// </summary>
        protected void ProcessMarkerPositionChange(MouseEventArgs e)
        {
            float cPX = PositionX(e.X);
            float cPY = PositionY(e.Y);

            if (persistTimer.Enabled) { persistTimer.Stop(); }

            // A marker is horizontal only in single-lane view or with a lane selected. Otherwise
            // its position follows X even when it is oriented horizontally.
            if (markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation == Orientation.Horizontal &&
                                                                                        (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None))
            {
                cPY = (float)Math.Min(1.0, Math.Max(-1.0, cPY));
                // The position is clamped to the range -1 to 1 and floored to two decimals, so
                // 0.337 becomes 0.33 and -0.331 becomes -0.34.
                markerGroup.marker[(int)selection - (int)Selection.Marker0].position = (float)Math.Floor(100f * cPY) / 100F;
            }
            else
            {
                cPX = (float)Math.Min(1.0, Math.Max(-1.0, cPX));
                markerGroup.marker[(int)selection - (int)Selection.Marker0].position = (float)Math.Floor(100f * cPX) / 100F;
            }

            if (vertsDataLength > 0)
                readyForMarkerData = true;

            configChanged = true;

            // When no data is arriving, channels and lanes are not redrawn, and only the marker
            // refresh is needed.
            if (activeStatus == ActiveStatus.Stopped || activeStatus == ActiveStatus.Paused)
            {
                updateChannelsDisplay = false;
                updateLanesDisplay = false;
            }
            FastRefreshGraphics();
        }

        /// <summary>
        /// Enables the history archive contents to be editable.
        /// </summary>
        protected void ProcessHistoryEditChange(MouseEventArgs e)
        {
            if (dataSourceClone == DataSource.History && e.Delta == 0)
            {
                historyEditable = !historyEditable;
                // Logging follows the edit flag, so memos are saved only while the history is
                // editable.
                loggerEnabled = historyEditable;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }
        #endregion

        #region -- Friendly Functions --

        /// <summary>
        /// Swiches the lane GUI cursors position on and off.
        /// </summary>
        /// <remarks>When swicthed on, it also prepares clone lane property scaling.</remarks>
        protected void ChangeLaneSelection()
        {
            if (laneSelectionClone != selection)
                laneSelectionClone = selection;
            else
            {
                laneSelectionClone = Selection.None;
                // Deselecting a lane returns any zoom to normal.
                if (zoomLevel > 0) ZoomNormal();
            }

            // In multi-lane view the horizontal marker positions are negated on every lane
            // selection toggle, matching the negation in ChangeMarkerOrientation.
            if (laneGroup.numberOfLanesClone > 1)
            {
                for (int i = 0; i < maxMarkers; i++)
                {
                    if (markerGroup.marker[i].orientation == Orientation.Horizontal)
                        markerGroup.marker[i].position *= (-1);
                }
            }
        }

        /// <summary>
        /// Switches the orientation of the current cursor position between
        /// horizontial and vertical.
        /// </summary>
        protected void ChangeMarkerOrientation()
        {
            if (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None)
            {
                // The position is negated before the orientation flips, keeping the same sign
                // change as the lane selection toggle.
                markerGroup.marker[(int)selection - (int)Selection.Marker0].position *= (-1);
                switch (markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation)
                {
                    case Orientation.Vertical:
                        markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation = Orientation.Horizontal;
                        break;
                    case Orientation.Horizontal:
                        markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation = Orientation.Vertical;
                        break;
                }
                configChanged = true;
            }
        }

        /// <summary>
        /// Prepares for and edits the selected vertical range object.
        /// </summary>
        protected void ChangeLaneScale()
        {
            laneSelectionScale = selection;

            if (laneScaleEdit.Tag != null)
                laneScaleEdit.Text = laneScaleEdit.Tag.ToString();

            // The editor appears only when the panel is at least 400 by 300. Below that it is
            // hidden and no edit takes place.
            if (displayPanel.Width >= 400 && displayPanel.Height >= 300)
            {
                laneScaleEdit.BackColor = base.BackColor;
                laneScaleEdit.ForeColor = base.ForeColor;
                laneScaleEdit.Font = new Font("Lucida Console", TransDeltaY(1.5F * m_DxSFont) + 0.5F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                laneScaleEdit.Width = TransDeltaX(7F * m_DxSFont);
                laneScaleEdit.Height = TransDeltaY(1.5F * m_DySFont);

                // Upper selections occupy the block that starts at Lane0Upper, one value per
                // configured lane; any other value is treated as a lower selection.
                if ((int)laneSelectionScale >= (int)Selection.Lane0Upper &&
                  (int)laneSelectionScale < ((int)Selection.Lane0Upper + laneGroup.numberOfLanesClone))
                {
                    laneScaleEdit.Location = new Point(0, TransformedY(laneGroup.lane[(int)laneSelectionScale - (int)Selection.Lane0Upper].upperPositionClone));
                    // The invariant culture is used so the decimal separator parses the same way
                    // on any locale.
                    laneScaleEdit.Text = laneGroup.lane[(int)laneSelectionScale - (int)Selection.Lane0Upper].range.upperLimit.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    laneScaleEdit.Location = new Point(0, TransformedY(laneGroup.lane[(int)laneSelectionScale - (int)Selection.Lane0Lower].lowerPositionClone + m_DySFont));
                    laneScaleEdit.Text = laneGroup.lane[(int)laneSelectionScale - (int)Selection.Lane0Lower].range.lowerLimit.ToString(CultureInfo.InvariantCulture);
                }
                laneScaleEdit.Visible = true;
                laneScaleEdit.Focus();
            }
            else
            {
                laneScaleEdit.Visible = false;
            }
            return;
        }

        /// <summary>
        /// Enables and disables display of channel indicated by 
        /// the property item table index.
        /// </summary>
        protected void ProcessChannelVisibleUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                if (!channelGroup.channel[channelItem].visible)
                {
                    channelGroup.channel[channelItem].visible = true;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (channelGroup.channel[channelItem].visible)
                {
                    channelGroup.channel[channelItem].visible = false;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Enables and disables display of channel indicated by 
        /// the property item table index.
        /// </summary>
        protected void ProcessChannelVisibleDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (!channelGroup.channel[channelItem].visible)
                {
                    channelGroup.channel[channelItem].visible = true;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (channelGroup.channel[channelItem].visible)
                {
                    channelGroup.channel[channelItem].visible = false;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Modifies the assignment of the channel
        /// indicated by the property item table index
        /// to a more positive digitized table index.
        /// </summary>
        protected void ProcessChannelDestintaionUpArrowChange(MouseEventArgs e)
        {
            // The edit starts from the saved destination, so changes not yet applied are discarded
            // first.
            channelGroup.channel[channelItem].destination = channelGroup.channel[channelItem].destinationClone;

            int pJump = PropertyIncrementValues.UserLane[(int)propertyIncrementLevel];

            if (e.Delta >= 0)
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    // The destination is clamped to a lane index from 0 to numberOfLanesClone - 1.
                    if ((int)channelGroup.channel[channelItem].destination < laneGroup.numberOfLanesClone - 1)
                    {
                        channelGroup.channel[channelItem].destination += 1;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                {
                   mouseDownEventCloner.Start();
                }
            }
            else
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if ((int)channelGroup.channel[channelItem].destination > 0)
                    {
                        channelGroup.channel[channelItem].destination -= 1;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);
            }
        }

        /// <summary>
        /// Modifies the assignment of the channel
        /// indicated by the property item table index
        /// to a more negative digitized table index.
        /// </summary>
        protected void ProcessChannelDestintaionDownArrowChange(MouseEventArgs e)
        {
            channelGroup.channel[channelItem].destination = channelGroup.channel[channelItem].destinationClone;

            int pJump = PropertyIncrementValues.UserLane[(int)propertyIncrementLevel];

            if (e.Delta > 0)
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if ((int)channelGroup.channel[channelItem].destination < laneGroup.numberOfLanesClone - 1)
                    {
                        channelGroup.channel[channelItem].destination += 1;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);
            }
            else
            {
                suppressRefresh = true;
                for (int i = 0; i < pJump; i++)
                {
                    if ((int)channelGroup.channel[channelItem].destination > 0)
                    {
                        channelGroup.channel[channelItem].destination -= 1;
                    }
                }
                suppressRefresh = false;

                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                {
                    mouseDownEventCloner.Start();
                }
            }
        }

        /// <summary>
        /// Toggles the selected marker between horizontal and vertical,
        /// when allowed.
        /// </summary>
        protected override void ProcessMarkerOrientationUpArrowChange(MouseEventArgs e)
        {
            if (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None)
                base.ProcessMarkerOrientationUpArrowChange(e);
        }

        /// <summary>
        /// Toggles the selected marker between horizontal and vertical,
        /// when allowed.
        /// </summary>
        protected override void ProcessMarkerOrientationDownArrowChange(MouseEventArgs e)
        {
            if (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None)
                base.ProcessMarkerOrientationDownArrowChange(e);
        }

        /// <summary>
        /// Changes the user lane selection by plus one.
        /// </summary>
        protected void ProcessUserLaneUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // The lane count stays within 1 to maxLanes.
                if (laneGroup.numberOfLanes < maxLanes)
                {
                    laneGroup.numberOfLanes += 1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
            else
            {
                if (laneGroup.numberOfLanes > 1)
                {
                    laneGroup.numberOfLanes -= 1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }

        /// <summary>
        /// Changes the user lane selection by minus one.
        /// </summary>
        protected void ProcessUserLaneDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (laneGroup.numberOfLanes < maxLanes)
                {
                    laneGroup.numberOfLanes += 1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (laneGroup.numberOfLanes > 1)
                {
                    laneGroup.numberOfLanes -= 1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown)
                    {
                        mouseDownEventCloner.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Supports the call-back function to handle annotation Goto events.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationGotoChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // Memo handlers hold refreshMutex, so the memo list and views do not change while
                // a refresh is running. Every exit must release it.
                refreshMutex.WaitOne();

                if ((menuPage == MenuPage.MemosEdit && memoScanCount < 0) ||
                   (menuPage == MenuPage.MemosView && memoSelectedIndex < 0))
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }

                // If playback was entered only to jump to the memo, it is turned off again on
                // exit.
                if (!playbackMode) { disablePlaybackOnExit = true; }
                else { disablePlaybackOnExit = false; }

                TransitionToPlaybackMode();
                if (playbackStatus == ActiveStatus.Started) playbackStatus = ActiveStatus.Paused;

                // The cursor is placed half a display span past the memo so the memo sits
                // mid-screen, and it is capped at the last scan. For example a memo at 300 with a
                // span of 200 gives 400.
                playerCursorCount = (int)Math.Min(scanCountClone, (memoScanCount + DisplaySpanCount() / 2));

                if (menuPage == MenuPage.MemosView)
                {
                    memoListView.Focus();
                    memoListView.Items[memoSelectedIndex].EnsureVisible();
                    memoListView.Items[memoSelectedIndex].Selected = true;
                }

                FastRefreshGraphics();
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Supports the call-back function to handle the annotation Apply event.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationApplyChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                refreshMutex.WaitOne();

                if ((menuPage == MenuPage.MemosEdit && memoScanCount < 0) ||
                    (menuPage == MenuPage.MemosView && memoSelectedIndex < 0))
                {
                    float cPX = PositionX(e.X);

                    if (cPX <= FixPosX(m_YScalingCoeficient - 6.5F * m_DxMFont) &&
                        cPX >= FixPosX(m_YScalingCoeficient - 9.0F * m_DxMFont))
                    {
                        menuPage = MenuPage.None;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                    refreshMutex.ReleaseMutex();
                    return;
                }

                bool newMemo = true;
                int index = 0;
                // Without a number, the memo scan count plus its label and comment form the new
                // memo.
                var newItem = new Memo(memoScanCount, memoLabelEdit.Text, memoCommentEdit.Text);
                if (newItem.memoType == MemoType.User)
                {
                    // The time of a user memo is the run start plus scanCount / scanRate. For
                    // example scan 250 at a rate of 100 gives 2 s 500 ms.
                    float seconds = newItem.scanCount * (1.0f / scanRate);
                    int s = (int)seconds;
                    int ms = (int)(1000 * (seconds - s));
                    newItem.dateTime = startDaqTime.Add(new TimeSpan(0, 0, 0, s, ms));
                }

                // The list stays sorted by scanCount. A user memo at the same scan is replaced;
                // otherwise the new memo goes before the first later scan, or at the end.
                for (int i = 0; i < memoList.Count; i++)
                {
                    if (memoList[i].scanCount == memoScanCount && memoList[i].memoType == MemoType.User)
                    {
                        newMemo = false;
                        index = i;
                        memoList[i] = newItem;
                        break;
                    }
                    else if (memoList[i].scanCount > memoScanCount)
                    {
                        newMemo = false;
                        index = i;
                        memoList.Insert(i, newItem);
                        break;
                    }
                }
                if (newMemo)
                {
                    index = memoList.Count;
                    memoList.Add(newItem);
                }

                UpdateMemoLog();
                memoSelectedIndex = index;
                menuPage = MenuPage.MemosView;

                memoListView.Font = new Font("Lucida Console", FixDeltaY(1.5F * m_DxMFont) + 0.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                memoListView.Width = FixDeltaX(1.8F);
                memoListView.Height = FixDeltaY(1.4F);
                memoListView.Columns[0].Width = FixDeltaX(3F * m_DxMFont);
                memoListView.Columns[1].Width = FixDeltaX(13F * m_DxMFont);
                memoListView.Columns[2].Width = +FixDeltaX(35F * m_DxMFont);
                memoListView.Columns[3].Width = (int)(1.4 * memoListView.Width);
                memoListView.Location = new Point(FixTransX(-0.9F), FixTransY(0.7F));

                memoLabelEdit.Visible = false;
                memoCommentEdit.Visible = false;
                memoListView.Visible = true;

                // The view is refreshed only inside this branch. The mutex is released after it
                // in every case.
                if (annotationRectangles.Apply.Contains(e.X, e.Y))
                {
                    UpdateMemoView();

                    float cPX = PositionX(e.X);

                    if (cPX <= FixPosX(m_YScalingCoeficient - 6.5F * m_DxMFont) &&
                        cPX >= FixPosX(m_YScalingCoeficient - 9.0F * m_DxMFont))
                    {
                        menuPage = MenuPage.None;
                        OnPropertyChanged(ChangeNature.Generic);
                    }

                    FastRefreshGraphics();
                }
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Supports the call-back function to handle annotation Review events.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationReviewChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                refreshMutex.WaitOne();
                if ((menuPage == MenuPage.MemosEdit && memoList.Count < 1) ||
                    (menuPage == MenuPage.MemosView && memoSelectedIndex < 0))
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }
                menuPage = MenuPage.MemosView;

                memoListView.Font = new Font("Lucida Console", FixDeltaY(1.5F * m_DxMFont) + 0.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                memoListView.Width = FixDeltaX(1.8F);
                memoListView.Height = FixDeltaY(1.4F);
                memoListView.Columns[0].Width = FixDeltaX(3F * m_DxMFont);
                memoListView.Columns[1].Width = FixDeltaX(13F * m_DxMFont);
                memoListView.Columns[2].Width = +FixDeltaX(35F * m_DxMFont);
                memoListView.Columns[3].Width = (int)(1.4 * memoListView.Width);
                memoListView.Location = new Point(FixTransX(-0.9F), FixTransY(0.7F));

                memoLabelEdit.Visible = false;
                memoCommentEdit.Visible = false;
                memoListView.Visible = true;

                UpdateMemoView();

                FastRefreshGraphics();
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Supports the call-back function to handle annotation Edit events.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationEditChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                refreshMutex.WaitOne();

                // Only user memos can be edited, and history memos only when editing is enabled.
                if (memoSelectedIndex < 0 || memoList[memoSelectedIndex].memoType != MemoType.User)
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }
                if (dataSourceClone == DataSource.History && !historyEditable)
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }

                menuPage = MenuPage.MemosEdit;

                memoLabelEdit.Font = new Font("Lucida Console", FixDeltaY(1.5F * m_DxMFont) + 0.5F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                memoLabelEdit.Width = FixDeltaX(1.8F);
                memoLabelEdit.Location = new Point(FixTransX(-0.9F), FixTransY(0.7F));
                memoLabelEdit.Text = memoList[memoSelectedIndex].label;

                memoCommentEdit.Font = new Font("Lucida Console", FixDeltaY(1.5F * m_DxMFont) + 0.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                memoCommentEdit.Width = FixDeltaX(1.8F);
                memoCommentEdit.Height = FixDeltaY(1.0F);
                memoCommentEdit.Location = new Point(FixTransX(-0.9F), FixTransY(0.3F));
                memoCommentEdit.Text = memoList[memoSelectedIndex].comment;

                memoListView.Visible = false;
                memoLabelEdit.Visible = true;
                memoCommentEdit.Visible = true;

                FastRefreshGraphics();
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Supports the call-back function to handle annotation Remove events.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationRemoveChange(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                refreshMutex.WaitOne();
                if ((menuPage == MenuPage.MemosEdit && memoList.Count < 1) ||
                    (menuPage == MenuPage.MemosView && memoSelectedIndex < 0))
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }
                if (memoList[memoSelectedIndex].memoType != MemoType.User)
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }
                if (dataSourceClone == DataSource.History && !historyEditable)
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }

                memoList.RemoveAt(memoSelectedIndex);
                UpdateMemoLog();

                // After removal the same index points at the next memo, or at the last one if the
                // removed memo was the end. An empty list gives -1.
                int i = memoSelectedIndex;
                memoListView.Items[i].Remove();
                if (memoListView.Items.Count > i)
                {
                    memoSelectedIndex = i;
                }
                else
                {
                    memoSelectedIndex = memoListView.Items.Count - 1;
                }

                UpdateMemoView();
                FastRefreshGraphics();
                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Supports the call-back function to handle annotation OK events.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected void ProcessAnnotationOkChange(MouseEventArgs e)
        {
            // Apply runs before exit so the edits are saved before the menu closes.
            ProcessAnnotationApplyChange(e);
            ProcessMenuExitChange(e);
        }
        #endregion
    }
}
