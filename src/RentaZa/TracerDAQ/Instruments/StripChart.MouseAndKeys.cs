using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections.Generic;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class StripChart : Graph, IOwner
    {
        #region Methods ************************************

        /// <summary>
        /// Processes a call from thhe frame work to redraw the display
        /// </summary>
        /// <param name="forceReset">A value whether the device is to be reset</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void RefreshGraphics(bool forceReset)
        {
            if (device == null) return;  // no directX

            // This flag allows exactly one recovery by re-creating the device per call. It is
            // cleared before the retry, so a second E_FAIL or driver-internal error breaks out of
            // the loop instead of looping forever.
            bool resetCommandGiven = true;    // used to force a reset the first time through

            while (true)  // used to loop back if DXERR_DRIVERINTERNALERROR and dispose occurred
            {
                // Normal operation tested against cooperative levels, and always retries once if DXERR_DRIVERINTERNALERROR is detected.  The
                // displayPanel.BackColor changing forces a dispose on the Graphics driver to enable it to initialize with the new
                // color but the graphics calculations are to continue without pausing (flickering).
                try
                {
                    int coopLevel;

                    // The out value is compared below against raw HRESULT integers. 0 means the
                    // device is usable; any other value leads to a reset.
                    device.CheckCooperativeLevel(out coopLevel);
                    // works on Win XP, used on other OS also.

                    if ((coopLevel != -2005530520) || forceReset) // -2005530520 means DXERR_DEVICENOTRESET
                    {
                        // This is reached only when the cooperative level is not "device not
                        // reset", or when a reset is forced. The back buffer is resized to the
                        // panel before Reset so that the new surfaces match the current panel
                        // size.
                        if ((coopLevel != 0) || forceReset)       // nonzero means D3DERR_DEVICELOST or d3dErrorDeviceNotReset
                        {
                            presentParams.BackBufferHeight = displayPanel.Height;
                            presentParams.BackBufferWidth = displayPanel.Width;
                            // Device-bound resources are released before Reset and rebuilt after
                            // it by OnDeviceCreate. This order must hold, because Reset is
                            // bracketed by the dispose and create handlers.
                            OnDeviceDispose(device, null);

                            device.Reset(new PresentParameters[]{ presentParams }); // note:  THIS occasionally triggers the DirectX unhandled
                            // exception on some hard-to-reproduce multi-processor systems even though the SDK code has been followed.

                            OnDeviceCreate(device, null);
                        }
                        // and have this test in this if-structure also period to ensure no sneaking could lead multiple resets into
                        // DXERR_DEVICECOOPERATIVELEVEL, for example.  Observed in some Win XP laptops and Win7 64-bit also.
                        if ((coopLevel == 0) || device.CheckCooperativeLevel())
                        {
                            // The vertex builders run in the order shown, after global scaling and
                            // before RenderGraphics, so that every buffer reflects the same scale
                            // in one frame.
                            ProcessGlobalScaling();
                            PopulateChannelVerts();
                            PopulateDisplayVerts();
                            PopulateMarkerVerts();
                            PopulateLaneVerts();
                            PopulateLassoVerts();

                            RenderGraphics();

                            // Process all global events once.
                            ProcessGlobalEvents();
                        }
                    }
                }
                catch (DirectXException err)
                {
                    // Any DirectX error other than E_FAIL or a driver-internal error is treated as
                    // fatal. Acquisition is stopped, Idle is raised only if the status actually
                    // changed, and the error dialog is requested.
                    if ((err.ErrorString != "E_FAIL") && (err.ErrorString != "D3DERR_DRIVERINTERNALERROR"))
                    {
                        if (activeStatus != ActiveStatus.Stopped)
                        {
                            activeStatus = ActiveStatus.Stopped;

                            this.RaiseStatusChangedEvent(this, new StatusEventArgs(Status.Idle));
                        }

                        this.errorMessage = "There was an error trying to refresh the device.\n\nError Message: " +
                            err.ErrorString;

                        this.OnDirectXErrorOccurred(err.ErrorCode, this.errorMessage, ErrorAction.ShowErrorDialog);
                    }
                    else if (resetCommandGiven)
                    {
                        // The recoverable errors get one 100 ms pause and then a fresh device. The
                        // loop is re-entered only when InitializeGraphics reports success;
                        // otherwise it falls through to break.
                        System.Threading.Thread.Sleep(100);  // Sleep 100ms while the GPU device completes its operations
                        resetCommandGiven = false; // try it twice!   

                        graphicsReady = InitializeGraphics(); // this replaces the device with a new one since it can't be reset normally
                        // with this bug.

                        if (graphicsReady)
                            continue;
                    }
                }

                // Every path that does not continue ends here, so a normal pass draws once and
                // leaves.
                break;  // This occurs if no DXERR_DRIVERINTERNALERROR errors were seen or the one error was processed.
            }
        }

        /// <summary>
        /// Processes a call to redraw the display based on a Paint Event
        /// </summary>
        /// <param name="sender">parameter value of Panel when called.</param>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnDisplayPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Prevent calls to this method when inappropriate
            if (globalStop == true)
                return;

            // refreshMutex serialises painting with resizing (OnSizeChanged). Every return after
            // this point must release it first.
            refreshMutex.WaitOne();

            // Lighten the color of the color of the display
            basicFadeColor = Utility.ColorBlending(0.5f, this.ForeColor, this.BackColor);

            // A paint that arrives right after a background change is consumed and nothing is
            // drawn. The flag is cleared, so the next paint renders normally.
            if (backgroundChanged == true)
            {
                backgroundChanged = false;

                refreshMutex.ReleaseMutex();

                return;
            }

            // For situations when LaneScaleEdit object is visible, ensure the color is correct.
            if (laneScaleEdit.Visible == true)
            {
                laneScaleEdit.BackColor = this.BackColor;
                laneScaleEdit.ForeColor = this.ForeColor;
            }

            // DirectX doesn't want to stay initialized, so re-initialize it here.
            if (device == null)
                graphicsReady = InitializeGraphics();

            // The material is set from the current colours before each refresh. The ambient colour
            // is ForeColor and the diffuse colour is the 50% blend with BackColor computed above.
            if (graphicsReady == true)
            {
                material.AmbientColor = Microsoft.DirectX.Direct3D.ColorValue.FromColor(this.ForeColor);
                material.DiffuseColor = Microsoft.DirectX.Direct3D.ColorValue.FromArgb(basicFadeColor);

                device.Material = material;

                RefreshGraphics(false);
            }

            // This runs only on the first paint. Saved settings are recalled once, then a Generic
            // property change makes the display apply them.
            if (firstPaintExecuted == false)
            {
                firstPaintExecuted = true;

                if (rememberSettings == true)
                    RecallConfig(false, false);

                // Cause the display to react to settings now which were read in from deserialized file.
                // Changing the lastPropertyCategoryUpdate value will do it without actually changing
                // anything since the tickCount setting is always different.
                this.OnPropertyChanged(ChangeNature.Generic);
            }

            refreshMutex.ReleaseMutex();
        }

        /// <summary>
        /// Processes a call to redraw the display based on a size changed event
        /// </summary>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnSizeChanged(EventArgs e)
        {
            // A null argument skips the base event but still recomputes the layout, so the method
            // can be called directly to re-fit the panel.
            if (e != null)
                base.OnSizeChanged(e);

            // Sizes under 16 pixels are ignored. Otherwise, subtracting the border in the Fixed3D
            // branch could give a zero or negative panel size.
            if ((this.Width >= 16) && (this.Height >= 16))
            {
                refreshMutex.WaitOne();

                int newDisplayWidth = 0;
                int newDisplayHeight = 0;

                // The panel is clamped to m_MaxWidth by m_MaxHeight however large the control
                // grows.
                if (this.Width <= m_MaxWidth)
                    newDisplayWidth = this.Width;
                else
                    newDisplayWidth = m_MaxWidth;

                if (this.Height <= m_MaxHeight)
                    newDisplayHeight = this.Height;
                else
                    newDisplayHeight = m_MaxHeight;

                // The panel is inset by the border thickness. The offset is 0, 1 or 2 pixels, and
                // the size shrinks by twice that amount: 0, 2 or 4.
                if (this.BorderStyle == System.Windows.Forms.BorderStyle.None)
                {
                    displayPanel.Location = new Point(0, 0);
                    displayPanel.Size = new System.Drawing.Size(newDisplayWidth, newDisplayHeight);
                }

                if (this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    displayPanel.Location = new Point(1, 1);
                    displayPanel.Size = new System.Drawing.Size(newDisplayWidth - 2, newDisplayHeight - 2);
                }

                if (this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                {
                    displayPanel.Location = new Point(2, 2);
                    displayPanel.Size =
                      new System.Drawing.Size(newDisplayWidth - 4, newDisplayHeight - 4);
                }

                // Every layer is marked dirty because all pixel positions depend on the panel
                // size.
                this.updateChannelsDisplay = true;
                this.updateMainDisplay = true;
                this.updateLanesDisplay = true;
                this.updateMarkersDisplay = true;
                this.updateLassoDisplay = true;

                refreshMutex.ReleaseMutex();
            }
        }

        /// <summary>Transforms the horizontal point from the relative (-1, 1) range to the Panel's Width range.</summary>
        /// <returns>the transformed horizontal point from the relative (-1, 1) range to the Panel's Widthrange.</returns>
        /// <param name="position"> The horizontal point in the (-1, 1) range to transform into the Panel's Width range.
        /// </param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override int TransformedX(float position)
        {
            return (int)Math.Round((position * (displayPanel.Width / 2f - displayPanel.Width / m_XPositionCoeficient) + displayPanel.Width / 2f));
        }

        /// <summary>Transforms the vertical point from the relative (-1, 1) range to the Panel's Height range.</summary>
        /// <returns>the transformed vertical point from the relative (-1, 1) range to the Panel's Height range.</returns>
        /// <param name="position"> The vertical point in the (-1, 1) range to transform into the Panel's Height range.
        /// </param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override int TransformedY(float position)
        {
            // Screen Y grows downward, so the relative position is subtracted from the centre.
            // With Height 600 and m_YPositionCoeficient 20, the half-span is 300 - 30 = 270, so +1
            // maps to 30 and -1 to 570.
            return (int)Math.Round(displayPanel.Height / 2f - position * (displayPanel.Height / 2f - displayPanel.Height / m_YPositionCoeficient));
        }

        /// <summary>Transforms the horizontal difference point from the relative (-1, 1) range to the Panel's Width range.</summary>
        /// <returns>the transformed horizontal difference point from the relative (-1, 1) range to the Panel's Widthrange.</returns>
        /// <param name="delta"> The horizontal difference point in the (-1, 1) range to transform into the Panel's Width range.
        /// </param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override int TransDeltaX(float delta)
        {
            // This uses the same half-span as TransformedX without the centre offset, so it
            // converts a distance rather than a point. With the numbers above, a delta of 0.5 is
            // 180 pixels.
            return (int)Math.Round(delta * (displayPanel.Width / 2f - displayPanel.Width / m_XPositionCoeficient));
        }

        /// <summary>Transforms the vertical difference point from the relative (-1, 1) range to the Panel's Height range.</summary>
        /// <returns>the transformed vertical difference point from the relative (-1, 1) range to the Panel's Height range.</returns>
        /// <param name="delta"> The vertical difference point in the (-1, 1) range to transform into the Panel's Height range.
        /// </param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override int TransDeltaY(float delta)
        {
            // The sign is not flipped here as it is in TransformedY, so a positive delta stays
            // positive in pixels even though it points upward on screen.
            return (int)Math.Round(delta * (displayPanel.Height / 2f - displayPanel.Height / m_YPositionCoeficient));
        }

        /// <summary>
        /// Processes a call to process the mouse down event
        /// </summary>
        /// <param name="sender">parameter value of Panel when called.</param>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((graphicsReady == false) || (globalStop == true))
                return;

            // This is cleared on every press. OnDisplayMouseUp tests it, so only a zoom begun
            // after this press triggers ZoomIn.
            zoomInProgress = false; //global use inside of OnDisplayMouseDown code.

            // The event is kept so that the auto-repeat timer handler can replay this same press.
            mouseEventArgsClone = e;

            m_mouseDown = true;

            float posX = PositionX(e.X);
            float posY = PositionY(e.Y);

         
            if (this.DesignMode == false)
            {
                // While a memo page is open and the click is inside the plot area, focus is left
                // where it is. Any other click moves focus to the panel so that key handling
                // reaches the chart.
                if (((this.menuPage == MenuPage.MemosView) || (this.menuPage == MenuPage.MemosEdit))
                  && ((posY <= FixPosY(+1f)) && (posY >= FixPosY(-1f)) && (posX <= FixPosX(+1f)) && (posX >= FixPosX(-1f))))
                    ;
                else
                {
                   displayPanel.Focus();
                }
            }

            // Shift+left click is consumed here. The shift flag is cleared even if no menu page
            // opens, so the next click is treated as a plain click.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (this.isShiftKeyPressed == true))
            {
                isShiftKeyPressed = false;

                if ((this.menuPage == MenuPage.None) && (posY > -1f) && (posY < 1f) && (posX > -1f) && (posX < 1f)
                  && CheckAndProcessMenuPageDisplay(posX, posY, e.Delta))
                    return;
 
            }

            // A plain left click resolves a selection through the hotspot delegates. When Ctrl has
            // armed grip-and-move, the click starts a pan in the else branch instead.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (this.readyForGripAndMove == false))
            {
                selection = Selection.None;

                if (hotspotEnabled == true)
                {
                    if (processDisplayHotspotDelegate != null)
                        processDisplayHotspotDelegate(e);

                    if (processMenuHotspotDelegate != null)
                        processMenuHotspotDelegate(e);

                    if (processAnnotationHotspotDelegate != null)
                        processAnnotationHotspotDelegate(e);

                    // Markers can be picked only when no menu page is shown or when the click
                    // falls outside the plot area.
                    if ((this.menuPage == MenuPage.None) ||
                      ((posY > FixPosY(+1f)) || (posY < FixPosY(-1f)) || (posX > FixPosX(+1f)) || (posX < FixPosX(-1f))))
                        CheckAndProcessMarkerSelect(posX, posY, e.Delta);
                }

                if (selection != Selection.None)
                {
                    if (e.Clicks == 2)
                        this.doubleClickInProgress = true;

                    if (persistTimer.Enabled == true)
                        persistTimer.Stop();

                    if (selection == Selection.Player)
                    {
                        this.selectionClone = selection;

                        this.FastRefreshGraphics();
                    }

                    // The marker selections are consecutive enum values starting at Marker0, with
                    // maxMarkers entries. The lane and channel checks below use the same pattern
                    // with numberOfLanesClone entries.
                    if (((int)selection >= (int)Selection.Marker0) &&
                        ((int)selection < (int)Selection.Marker0 + maxMarkers))
                    {
                        this.selectionClone = selection;
                        // If in Stopped or Pause mode, only update markers, otherwise update
                        // all objects normally.
                        if ((this.activeStatus == ActiveStatus.Stopped) ||
                          (this.activeStatus == ActiveStatus.Paused))
                        {
                            // While stopped or paused, the channel and lane layers are left as
                            // they are, so dragging a marker redraws only the markers.
                            this.updateChannelsDisplay = false;
                            this.updateLanesDisplay = false;

                            // Update markers display.
                            this.FastRefreshGraphics();
                        }
                    }

                    if (e.Clicks == 2)
                    {
                        if (((int)selection >= (int)Selection.Lane0) &&
                          ((int)selection < (int)Selection.Lane0 + laneGroup.numberOfLanesClone))
                        {
                            this.ChangeLaneSelection();
                            this.FastRefreshGraphics();
                        }

                        if (((int)selection >= (int)Selection.Marker0) &&
                          ((int)selection < (int)Selection.Marker0 + maxMarkers))
                        {
                            this.ChangeMarkerOrientation();
                            this.FastRefreshGraphics();
                        }
                        
                    }

                    // A click on a lane's upper or lower scale opens the lane scale editor and returns
                    // at once, skipping any further handling of this press.
                    if (((int)selection >= (int)Selection.Lane0Upper) &&
                      ((int)selection < (int)Selection.Lane0Upper + laneGroup.numberOfLanesClone) ||
                      ((int)selection >= (int)Selection.Lane0Lower) &&
                      ((int)selection < (int)Selection.Lane0Lower + laneGroup.numberOfLanesClone))
                    {
                        this.ChangeLaneScale();
                        this.FastRefreshGraphics();
                        return;
                    }
                }
            }
            else
            {
                if ((e.Button == System.Windows.Forms.MouseButtons.Left)
                  && (this.readyForGripAndMove == true))
                {
                    gripAndMoveStepTooSmall = false;
                    startGripAndMove = true;
                    gripAndMoveComplete = false;
                    gripAndMoveCurrentPt.X = posX;
                    gripAndMoveCurrentPt.Y = posY;

                    // The Hand2 cursor shows that a pan is active. OnDisplayMouseDownClone also
                    // compares the panel cursor, but against Cursors.Hand.
                    displayPanel.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Hand2.cur");

                }
            }
        }

        /// <summary>
        /// Processes a call to clone the mouse down event when the left mouse button is depressed
        /// </summary>
        /// <param name="sender">parameter value of Panel when called.</param>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDownClone(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The button is auto-repeated only while the panel shows the Hand cursor; otherwise
            // the repeater stops and its 300 ms interval is restored.
            if (displayPanel.Cursor == System.Windows.Forms.Cursors.Hand)
            {
                mouseEventCloneCount = mouseEventCloneCount + 1;

                // The replay is skipped when propertyChangeMutex is busy rather than blocking the
                // timer thread. The short timeout only defers the repeat.
                if (propertyChangeMutex.WaitOne(0, true))
                {
                    this.OnDisplayMouseDown(this, mouseEventArgsClone);
                    this.OnDisplayMouseMove(this, mouseEventArgsClone);

                    propertyChangeMutex.ReleaseMutex();
                }
            }
            else
            {
                mouseDownEventCloner.Stop();
                mouseDownEventCloner.Interval = 300;
                mouseEventCloneCount = 0;
            }
        }

        /// <summary>
        /// Processes a call to process the mouse up event
        /// </summary>
        /// <param name="sender">parameter value of Panel when called.</param>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnDisplayMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The press state and the repeater are cleared before the readiness check so that a
            // release never leaves auto-repeat running.
            doubleClickInProgress = false;

            m_mouseDown = false;

            //maintain order between the two is important!
            if (mouseDownEventCloner.Enabled == true)
                mouseDownEventCloner.Stop();

            // The repeat count is reset only after the timer has stopped. Otherwise a pending tick
            // could bump it again after the reset.
            mouseEventCloneCount = 0;

            if ((graphicsReady == false) || (globalStop == true))
                return;

            if ((e.Button == System.Windows.Forms.MouseButtons.Left)
              && (selection != Selection.None))
            {
                // Each release restarts the persist timer, so a selection stays highlighted for a
                // full period after the last click.
                if (persistTimer.Enabled == false)
                    persistTimer.Start();
                else
                {
                    persistTimer.Stop();
                    persistTimer.Start();
                }

                selection = Selection.None;
                // In single-lane playback, lane 1 stays selected after release so that a later
                // zoom or pan has a lane to act on.
                if ((playbackMode == true) && (laneGroup.NumberOfLanes == 1))
                {
                    this.selectionClone = this.selection = this.laneSelectionClone = Selection.Lane0;
                }
            }

            zoomStarted = false;

            if (readyForGripAndMove == false)
                displayPanel.Cursor = System.Windows.Forms.Cursors.Default;

            // These flags let the lanes redraw with their current scales once the drag ends.
            updateChannelsDisplay = true;    //allows redraw of the Lane Displays keeping the same scales and so on..
            updateLanesDisplay = true;

            readyForGripAndMove = false;
            startGripAndMove = false;

            if (gripAndMoveInProgress == true)
            {
                gripAndMoveInProgress = false;
                gripAndMoveComplete = true;

                this.FastRefreshGraphics();
            }

            if (zoomInProgress == true)
            {
                zoomInProgress = false;

                // Zooming in needs a lane selection within Lane0..Lane0+31 and a
                // lasso with nonzero width and height. A lasso with no width or no height would
                // give a zero range.
                if ((playbackMode == true) &&
                  (laneSelectionClone >= Selection.Lane0 && laneSelectionClone <= Selection.Lane0 + 31) &&
                  (lassoStartPt.X != lassoStopPt.X) && (lassoStartPt.Y != lassoStopPt.Y))
                    ZoomIn();

                this.FastRefreshGraphics();
            }
        }

        /// <summary>
        /// Occurs after the parent has been changed.
        /// </summary>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Add an event handler to the form to eliminate the Visible = true hang
            // when the form set to Visible == false.
            Form form = this.FindForm();

            // Each parent change adds another FormClosing handler to whichever form is found.
            // Earlier subscriptions are not removed.
            if (form != null)
                form.FormClosing += new FormClosingEventHandler(ParentFormClosing);

        }
        /// <summary>
        /// Processes Key Messages forwarded from the Parent Window
        /// </summary>
        /// <param name="m">Message sent from Parent Window</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        public override Boolean ProcessKeyMessage(ref System.Windows.Forms.Message m)
        {
            Boolean result = false;

            // wParam holds the Windows virtual-key code: 16 Shift, 17 Ctrl, 19 Pause/Break, 37
            // Left, 39 Right, 67 C, 116 F5.
            if (m.Msg == WM_KEYDOWN)
            {
                int wParam = m.WParam.ToInt32();

                switch (wParam)
                {
                    case 17: // control key
                        result = ProcessCtrlKeyDown();
                        break;
                    case 16: // shift key.
                        result = ProcessShiftKeyDown();
                        break;
                    case 39: // right-arrow
                        result = ProcessRightArrowKeyDown();
                        break;
                    case 37: // left-arrow
                        result = ProcessLeftArrowKeyDown();
                        break;
                    case 19: // Break-key
                        // Shift+Break pauses, while Break alone stops.
                        if (this.isShiftKeyPressed == true)
                            result = ProcessPauseKeyDown();
                        else
                            result = ProcessBreakKeyDown();
                        break;
                    case 116: // F5
                        result = ProcessF5KeyDown();
                        break;
                    case 67: // C
                        result = ProcessCKeyDown();
                        break;
                    default:
                        // Any other key cancels the Ctrl state, so Ctrl followed by another key
                        // does not count as held Ctrl.
                        isCtrlKeyPressed = false;
                        break;
                }
            }
            else
                if (m.Msg == WM_KEYUP)
                {
                    int wParam = m.WParam.ToInt32();

                    switch (wParam)
                    {
                        case 17: // control key
                            result = ProcessCtrlKeyUp();
                            break;

                        case 16: // shift key.
                            result = ProcessShiftKeyUp();
                            break;
                        case 39: // right-arrow
                            result = ProcessRightArrowKeyUp();
                            break;
                        case 37: // left-arrow
                            result = ProcessLeftArrowKeyUp();
                            break;
                    }
                    // Releasing any key disarms grip-and-move and reports the message as handled.
                    if (this.readyForGripAndMove == true)
                    {
                        readyForGripAndMove = false;
                        result = true;
                    }
                }

            return result;
        }

        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessRightArrowKeyDown()
        {
            if (playbackMode == true)
            {
                this.isRightArrowKeyPressed = true;                

                // The step is 1, or 10 while Shift is held. The cursor is clamped to
                // dataBufferLength.
                playerCursorCount = Math.Min(dataBufferLength, playerCursorCount + playbackStepSize);

                FastRefreshGraphics();

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Processes the right arrow key released
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessRightArrowKeyUp()
        {
            this.isRightArrowKeyPressed = false;

            return true;
        }

        /// <summary>
        /// Processes the left arrow key pressed
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessLeftArrowKeyDown()
        {
            if (playbackMode == true)
            {
                this.isLeftArrowKeyPressed = true;

                // The cursor is clamped at 0, so stepping left never goes below the start of the
                // buffer.
                playerCursorCount = Math.Max(0, playerCursorCount - playbackStepSize);

                FastRefreshGraphics();

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Processes the left arrow key released
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessLeftArrowKeyUp()
        {
            this.isLeftArrowKeyPressed = false;

            return true;
        }

        /// <summary>
        /// Processes the Ctrl key pressed
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessCtrlKeyDown()
        {
            this.isCtrlKeyPressed = true;

            this.propertyIncrementLevel = PropertyIncrement.Fine;

            // Grip-and-move can be armed only while zoomed and only when no pan is armed, starting
            // or in progress.
            if ((this.zoomLevel > 0) && (this.gripAndMoveInProgress == false) &&
              (this.startGripAndMove == false) && (this.readyForGripAndMove == false))
            {
                this.readyForGripAndMove = true;

                displayPanel.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Hand1.cur");
            }

            return true;
        }

        /// <summary>
        /// Processes the Ctrk key released
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessCtrlKeyUp()
        {
            this.isCtrlKeyPressed = false;

            this.propertyIncrementLevel = PropertyIncrement.Normal;

            if ((readyForGripAndMove == true) && (gripAndMoveInProgress == false))
                displayPanel.Cursor = System.Windows.Forms.Cursors.Default;

            return true;
        }

        /// <summary>
        /// Processes the shift key pressed
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessShiftKeyDown()
        {
            // Holding Shift repeats key-down messages. Only the first one applies the coarse step
            // and returns true; the repeats return false.
            if (isShiftKeyPressed == false)
            {
                propertyIncrementLevel = PropertyIncrement.Course;

                playbackStepSize = 10;

                this.isShiftKeyPressed = true;

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Processes the shift key released
        /// </summary>
        /// <returns>true indicating processing occured</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessShiftKeyUp()
        {
            this.propertyIncrementLevel = PropertyIncrement.Normal;

            playbackStepSize = 1;

            this.isShiftKeyPressed = false;

            return true;
        }

        /// <summary>
        /// Processes the F5 key pressed.
        /// </summary>
        /// <returns>true indicating processing has occurred</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessF5KeyDown()
        {
            // F5 alone runs, Ctrl+F5 pauses, and Shift+F5 stops. Each action is skipped when the
            // instrument is already in the target state, and Ctrl+Shift does nothing. Each action
            // is carried out by simulating a left click on that button's rectangle.
            if ((isShiftKeyPressed == true) && (isCtrlKeyPressed == false) && (activeStatus != ActiveStatus.Stopped))
            {
                System.Windows.Forms.MouseEventArgs mouseEventArguments =
                  new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, displayRectangles.DaqStop.X, displayRectangles.DaqStop.Y, 0);

                ProcessDaqStopChange(mouseEventArguments);

                return true;
            }
            else
                if ((isCtrlKeyPressed == true) && (isShiftKeyPressed == false) && (activeStatus != ActiveStatus.Paused))
                {
                    System.Windows.Forms.MouseEventArgs mouseEventArguments =
                      new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, displayRectangles.DaqPause.X, displayRectangles.DaqPause.Y, 0);

                    ProcessDaqPauseChange(mouseEventArguments);

                    return true;
                }
                else
                    if ((isShiftKeyPressed == false) && (isCtrlKeyPressed == false) && (activeStatus != ActiveStatus.Scanning))
                    {
                        System.Windows.Forms.MouseEventArgs mouseEventArguments =
                          new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, displayRectangles.DaqRun.X, displayRectangles.DaqRun.Y, 0);

                        ProcessDaqRunChange(mouseEventArguments);

                        return true;
                    }
                    else
                        return false;
        }

        /// <summary>
        /// Processes the Break key pressed.
        /// </summary>
        /// <returns>true indicating processing has occurred</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessBreakKeyDown()
        {
            if ((isShiftKeyPressed == false) && (activeStatus == ActiveStatus.Scanning))
            {
                System.Windows.Forms.MouseEventArgs mouseEventArguments =
                  new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, displayRectangles.DaqStop.X, displayRectangles.DaqStop.Y, 0);

                ProcessDaqStopChange(mouseEventArguments);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Processes the Pause key pressed.
        /// </summary>
        /// <returns>true indicating processing has occurred</returns>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected bool ProcessPauseKeyDown()
        {
            if (activeStatus == ActiveStatus.Scanning)
            {
                System.Windows.Forms.MouseEventArgs mouseEventArguments =
                  new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, displayRectangles.DaqPause.X, displayRectangles.DaqPause.Y, 0);

                ProcessDaqPauseChange(mouseEventArguments);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Zooms into the Lasso Area
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void ZoomIn()
        {
            // The lane index is the selection's offset from Lane0. The caller guarantees
            // 0..31.
            int selectedLane = laneSelectionClone - Selection.Lane0;
            suppressRefresh = true;

            Lane lane = laneGroup.lane[selectedLane];

            // If the lane Y scale is NonOverlapped style, then remove all
            // other channels assigned to that lane from the list of visible 
            // channels.
            // This is since the channel when NonOverlapped style will process
            // autoscale which will zoom in.
            List<int> channelsVisibleList = new List<int>();
            int numberOfChannelsInLane = 0;
            int numberOfChannelsInSelectZoom = 0;
            float selectZoomHighLimit = 0;
            float currentChannelProportion = 0;

            // In a non-overlapped lane, the channels share the -1..1 height in equal bands. With 4
            // channels, channel 1 spans 0.5 down to 0, with its centre at 0.25. Channels whose
            // band holds the lasso edges stay visible; the others are hidden.
            if (lane.Range.RangeStyle == RangeStyle.NonOverlapped)
            {
                numberOfChannelsInLane = 0;

                // Every visible channel routed to this lane is collected. The list is saved with
                // the zoom entry so that ZoomOut can make them visible again.
                for (int channel = 0; channel < channelGroup.NumberOfChannels; channel++)
                {
                    if (channelGroup.channel[channel].Visible == true && (int)channelGroup.channel[channel].destinationClone == selectedLane)
                    {
                        channelsVisibleList.Add(channel);
                        numberOfChannelsInLane++;
                    }
                }
                // ready when we to to set channel Visible property to false.

                float yMax = Math.Max(lassoStartPt.Y, lassoStopPt.Y);
                float yMin = Math.Min(lassoStartPt.Y, lassoStopPt.Y);

                int startChannelInLane = 0;
                numberOfChannelsInSelectZoom = 0;

                for (int channel = 0; channel < numberOfChannelsInLane; channel++)
                {
                    selectZoomHighLimit =
                      1f - (channel) * 2f / (float)(numberOfChannelsInLane);
                    currentChannelProportion =
                      1f - 1f / (float)(numberOfChannelsInLane) - (channel) * 2f / (float)(numberOfChannelsInLane);
                    float lowestLimit =
                      1f - 2f / (float)(numberOfChannelsInLane) - (channel) * 2f / (float)(numberOfChannelsInLane);

                    // A channel is in the set if its limits are touching
                    // within a 20% overlap.    Else it is out of the set.

                    // find the topmost channel proportionally located
                    // ydowns are subtracted because they go low to high as a proportion of
                    // the portions of the fixed display of 2 units (-1 to 1) are done with
                    // channel 0 at the top to channel numberOfChannelsInLane-1 at the bottom.
                    // Using the original equation to compute yHigh & yLow unaltered would give
                    // for yDown=0 is the numberOfChannelsInLane-1 channel at the top.

                    if ((yMax > (1.2f * (lowestLimit))) && (yMax <= (selectZoomHighLimit)))
                    {
                        startChannelInLane = channel;
                        numberOfChannelsInSelectZoom++;
                    }
                        // find the bottommost channel proportionally located
                    else if ((yMin > 1.2f * (lowestLimit)) && (yMin < (selectZoomHighLimit - 0.20f * (selectZoomHighLimit - lowestLimit))))
                        numberOfChannelsInSelectZoom++;
                }

                for (int channel = 0; channel < numberOfChannelsInLane; channel++)
                {
                    // The channels kept are the consecutive run from startChannelInLane,
                    // numberOfChannelsInSelectZoom long. The index is taken from the list of
                    // visible channels, so gaps between visible channels are skipped.
                    if ((channel < startChannelInLane) || (channel > startChannelInLane + numberOfChannelsInSelectZoom - 1))
                        channelGroup.channel[channelsVisibleList[channel]].Visible = false;
                }
                // Channels set to invisible
            }
            // The pre-zoom state is pushed before any limits change, so ZoomOut can restore
            // exactly this state.
            ZoomInfo tmp = default(ZoomInfo);
            tmp.SelectedLaneIndex = selectedLane;
            tmp.TimeScale = timebase.Scale;
            tmp.YRangeStyle = lane.Range.RangeStyle;
            tmp.YScaleMin = lane.Range.LowerLimit;
            tmp.YScaleMax = lane.Range.UpperLimit;
            tmp.PlayerCursorCount = playerCursorCount;
            tmp.channelsVisibleList = channelsVisibleList;
            zoomStack.Push(tmp);

            // get absolute region channels before zoom.

            float limit1Temp = 0;
            float limit2Temp = 0;

            // In Auto mode, the limits actually drawn are the autoscale limits, so the zoom is
            // computed from those and not from the configured limits.
            if (tmp.YRangeStyle == RangeStyle.Auto)
            {
                limit1Temp = lane.Range.AutoScaleLowerLimit;
                limit2Temp = lane.Range.AutoScaleUpperLimit;
            }
            else
            {
                limit1Temp = lane.Range.LowerLimit;
                limit2Temp = lane.Range.UpperLimit;
            }

            // Strategy is to change the range limits after changing
            // graphics to channel_range fixed mode, no overlap

            if (lane.Range.RangeStyle != RangeStyle.NonOverlapped ||
                (lane.Range.RangeStyle == RangeStyle.NonOverlapped && 
                 numberOfChannelsInSelectZoom == 1 &&
                 numberOfChannelsInLane == 1))
            {
                // The lane is forced to Fixed so that the new limits are kept. A non-overlapped
                // lane switches only when the lane and the selection each hold exactly one
                // channel.
                lane.Range.RangeStyle = RangeStyle.Fixed;
            }
            // This fixes the bug of Zoom from normal to zoom shifting vertically the scale. 1 channel only is okay to change channel
            // to fixed range style.

            double horizontalCenterScreenPosition = ((double)lassoStartPt.X + (double)lassoStopPt.X) * 0.5f;

            // This is the elapsed time at the player cursor: total scan time multiplied by the
            // cursor's fraction of scans.
            float totalTime = (scanCountClone / scanRate) * ((float)playerCursorCount / (float)scanCountClone);

            double timeOfCenterScreenPosition = timebase.TimeFromPosition(horizontalCenterScreenPosition, totalTime);

            timebase.Scale = timebase.TimebaseScaleFromDeltaPos(lassoStartPt.X, lassoStopPt.X,
              DisplayLastCount(), scanRateClone);

            // The screen spans 10 timebase divisions. The right edge is placed half a screen after
            // the lasso's centre time, so the zoom stays centred horizontally.
            double timebaseRight = timeOfCenterScreenPosition + (10f * timebase.TimebaseValues[(int)timebase.Scale]) * (0.5f);

            playerCursorCount = (int)Math.Max(0, scanCountClone * (timebaseRight) / (scanCountClone / scanRate));

            // The lasso edges are shifted by the centre of the chosen channel band. With no
            // banding, currentChannelProportion stays 0.
            float yCenterLaneLower = Math.Min(lassoStartPt.Y, lassoStopPt.Y) - currentChannelProportion;
            float yCenterLaneUpper = Math.Max(lassoStartPt.Y, lassoStopPt.Y) - currentChannelProportion;

            if (lane.Range.RangeStyle != RangeStyle.NonOverlapped)
            {
                // Relative -1..1 maps linearly onto the old limits. For example, with limits 0..10
                // and lasso Y from -0.5 to 0.5, the new range is 2.5..7.5.
                lane.Range.LowerLimit =
                  limit1Temp + (limit2Temp - limit1Temp) * (1 + yCenterLaneLower) * 0.5f;

                lane.Range.UpperLimit =
                  limit1Temp + (limit2Temp - limit1Temp) * (1 + yCenterLaneUpper) * 0.5f;
            }

            zoomLevel++;

            suppressRefresh = false;

            updateChannelsDisplay = true;
            updateLanesDisplay = true;
        }

        /// <summary>
        /// Restores the previous zoom level (one level only)
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void ZoomOut()
        {
            // An empty stack makes this do nothing, so the zoom level never goes negative.
            if (zoomStack.Count > 0)
            {
                suppressRefresh = true;
                ZoomInfo zoom = zoomStack.Pop();

                int lane = zoom.SelectedLaneIndex;
                timebase.Scale = zoom.TimeScale;

                laneGroup.lane[lane].Range.RangeStyle = zoom.YRangeStyle;
                laneGroup.lane[lane].Range.LowerLimit = zoom.YScaleMin;
                laneGroup.lane[lane].Range.UpperLimit = zoom.YScaleMax;
                playerCursorCount = zoom.PlayerCursorCount;

                // Processing necessary to set visibility back to channels in lane.
                List<int> channelsVisibleList = zoom.channelsVisibleList;
                for (int channelVisIndex = 0; channelVisIndex < channelsVisibleList.Count; channelVisIndex++)
                {
                    int channel = channelsVisibleList[channelVisIndex];
                    channelGroup.channel[channel].Visible = true;
                }
                // Restored to visible state.

                zoomLevel--;

                suppressRefresh = false;

                updateChannelsDisplay = true;
                updateLanesDisplay = true;
            }
        }
        /// <summary>
        /// Restores the Normal display from multiple zooms representing the last unzoomed display
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void ZoomNormal()
        {
            // ToArray returns items in pop order, so the last element is the first zoom pushed,
            // which holds the unzoomed state.
            ZoomInfo[] zoomArray = zoomStack.ToArray();
            if (zoomArray.Length > 0)
            {
                suppressRefresh = true;

                ZoomInfo zoom = zoomArray[zoomArray.Length-1];

                int lane = zoom.SelectedLaneIndex;    // get new settings
                timebase.Scale = zoom.TimeScale;

                laneGroup.lane[lane].Range.RangeStyle = zoom.YRangeStyle;
                laneGroup.lane[lane].Range.LowerLimit = zoom.YScaleMin;
                laneGroup.lane[lane].Range.UpperLimit = zoom.YScaleMax;
                playerCursorCount = zoom.PlayerCursorCount;

                // Processing necessary to set visibility back to channels in lane.
                List<int> channelsVisibleList = zoom.channelsVisibleList;
                // Only the visibility list from the oldest entry is restored. Channels hidden by
                // later zooms come back only if they appear in this list.
                for (int channelVisIndex = 0; channelVisIndex < channelsVisibleList.Count; channelVisIndex++)
                {
                    int channel = channelsVisibleList[channelVisIndex];
                    channelGroup.channel[channel].Visible = true;
                }
                // Restored to visible state.

                zoomStack.Clear();    // remove all stacked zooms
                zoomLevel = 0;

                suppressRefresh = false;

                updateChannelsDisplay = true;
                updateLanesDisplay = true;
            }
        }
        /// <summary>
        /// Processes GripAndMove to relative position to make it move with the cursor.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void GripAndMove()
        {
            // compute the pointer deltay

            double totalTime = (scanCountClone / ScanRate) * ((double)playerCursorCount / (double)scanCountClone);

            // The drag is measured in time rather than pixels, so the pan speed follows the
            // timebase.
            double gripAndMovePreviousTime = timebase.TimeFromPosition(gripAndMovePreviousPt.X, totalTime);
            double gripAndMoveCurrentTime = timebase.TimeFromPosition(gripAndMoveCurrentPt.X, totalTime);

            double deltaX = gripAndMoveCurrentTime - gripAndMovePreviousTime;

            // Get the time of canvas
            double timebaseRight = 10 * timebase.TimebaseValues[(int)timebase.Scale];

            // Get the number of samples in canvas.
            int numSamplesOnGraph = (int)(dataBufferLength * timebaseRight / (scanCountClone / scanRate));

            // Get the relative number of samples represented by DeltaX;
            int deltaSampleX = (int)(deltaX / (timebaseRight) * numSamplesOnGraph);

            // Change the playerCursorCount only if likely to change pixel content on display
            if (Math.Abs(deltaSampleX) > 0)
            {
                playerCursorCount -= deltaSampleX;

                gripAndMoveStepTooSmall = false;
            }
            else
                gripAndMoveStepTooSmall = true;

            // The cursor is kept within 0..dataBufferLength whatever the direction of the drag.
            playerCursorCount = Math.Max(0, Math.Min(playerCursorCount, dataBufferLength));

            // now do Y position grip and move calculation and modifications.
            double gripAndMoveDeltaY = gripAndMoveCurrentPt.Y - gripAndMovePreviousPt.Y;
            float rangeLow =
              laneGroup.lane[(int)(laneSelectionClone - (int)Selection.Lane0)].Range.LowerLimit;
            float rangeHigh =
              laneGroup.lane[(int)(laneSelectionClone - (int)Selection.Lane0)].Range.UpperLimit;

            float rangeDif = rangeHigh - rangeLow;
            // The lane height is 2 relative units. A drag of ΔY moves both limits by range×ΔY/2;
            // for example, a drag of 0.2 on a 0..10 range moves both limits by 1.
            float changeRangeDif = rangeDif * ((float)gripAndMoveDeltaY / 2f);

            laneGroup.lane[(int)(laneSelectionClone - (int)Selection.Lane0)].Range.LowerLimit -= 
                changeRangeDif;

            laneGroup.lane[(int)(laneSelectionClone - (int)Selection.Lane0)].Range.UpperLimit -= 
                changeRangeDif;

            updateChannelsDisplay = true;

            FastRefreshGraphics();
        }

        /// <summary>
        /// Processes a timer whose call to process whther the display was persistendElapsed Event Argument containing the corresponding event data
        /// </summary>
        /// <param name="sender">parameter value of Timer when called.</param>
        /// <param name="e">Event Argument containing the corresponding event data</param>
        [System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void OnPersistTimerTick(object sender, System.EventArgs e)
        {
            if (persistTimer.Enabled == true)
            {
                // The Player selection stays highlighted while playback is active. Any other
                // selection is cleared only when selectionTime is positive.
                if (!((selectionClone == Selection.Player) && (playbackStatus != ActiveStatus.Stopped)))
                {
                    if (selectionTime > 0)
                        selectionClone = Selection.None;
                }
            }

            // The timer fires once per arming, because the handler stops it each time.
            persistTimer.Stop();

            if ((graphicsReady == false) || (globalStop == true))
                return;

            this.FastRefreshGraphics();
        }
        #endregion // End Methods ************************************
    }
}
