/*
 * Carries the oscilloscope's run-time control surface: scan-rate validation, action dispatch,
 * loading a recorded history file, taking externally supplied sample arrays, Direct3D redraws,
 * panel layout, pixel mapping, and mouse handling for hotspots, selection and lasso zoom. New
 * samples arrive through the HistoryFile or ExternalData setters as freshData and go to
 * ProcessNewChannelData. Redraws run the fixed pipeline of scaling, vertex population, rendering
 * and event processing under refreshMutex. Separate mutexes guard the DAQ settings, history file,
 * external data, error state and mouse cloner, and each is released on every exit path shown.
 * Mouse-down records its event args so a timer can replay the press while the cursor remains a
 * hand, and mouse-up stops that replay and commits any timebase change.
 */
using System;
using System.IO; 
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using System.Drawing.Design;
using System.Security.Permissions;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class Oscilloscope : Graph, IOwner
    {
        #region Public Interface
        /// <summary>
        /// Only settable when DataSource is External or in the designer; otherwise the value
        /// reflects what the acquisition is using.
        /// </summary>
        [Category("Daq")]
        [DefaultValue(1000f)]
		[Description("Specifies the scan rate (samples/sec per channel) used to sample the incoming data array, when DataSource is set to External. Otherwise, query this property to get the current value of the scan rate.")]
        public override float ScanRate
		{
            get
            {
                return scanRate;
            }
            set
            {
                // Outside the designer, an out-of-range value is reported and dropped, leaving
                // scanRate unchanged. In the designer this check is skipped and the clamps below
                // bring the value into range instead; for example, 0 set at design time becomes
                // 0.000001.
                if ((value < 0.000001f || value > maxScanRateLimit) && !DesignMode)
                {
                    if(value < 0.000001f)
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanRateInvalid, 
                            string.Format(CultureInfo.InvariantCulture, "Scan rate too small ({0}Hz).\n\nThe minimum scan rate supported by this device is 1µHz.", 
                            value), ErrorAction.NoAction);
                    else
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanRateInvalid, 
                            string.Format(CultureInfo.InvariantCulture, "Scan rate too high ({0}Hz).\n\nThis version of the device has a THEORETICAL limit of {1}Hz", 
                            value, maxScanRateLimit), ErrorAction.NoAction);
                    return;
                }
                // AcquireDaqMutex is called with a zero timeout argument; when it returns false
                // the new value is silently discarded.
                if ((dataSource == DataSource.External || DesignMode) && AcquireDaqMutex(0, true))
                {
                    if(value < 0.000001f)
                        value = 0.000001f;
                    if (value > maxScanRateLimit)
                        value = maxScanRateLimit;
                    // Only a real change flags resetBuffer, so assigning the same rate does not
                    // clear the buffered samples.
                    if (value != scanRate)
                    {
                        resetBuffer = true;
                        scanRate = value;
                    }
                    ReleaseDaqMutex();
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ExecuteAction(Action action)
        {
            // Actions are ignored in the designer.
            if (DesignMode)
                return;

            // Probes errorMutex without waiting: if another thread holds it, the action is
            // dropped; if it is free, it is released at once and the action proceeds.
            if (errorMutex.WaitOne(0, true))
            {
                errorMutex.ReleaseMutex();
            }
            else
            {
                return;
            }
            switch (action)
            {
                case Action.Start:
                    // Start only takes effect from Stopped; History mode replays a file and cannot
                    // be run.
                    if (activeStatus == ActiveStatus.Stopped)
                    {
                        if (dataSource != RentaZa.TracerDAQ.Instruments.DataSource.History)
                        {
                            activeStatus = ActiveStatus.Started;
                            OnPropertyChanged(ChangeNature.PartialReset);
                        }
                        else
                        {
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, 
                                "The Run action can not be performed while the DataSource is set to History.", ErrorAction.NoAction);
                        }
                    }
                    break;
                case Action.Stop:
                    // Stop is ignored in History mode and when already stopped, so no redundant
                    // property-change notification is raised.
                    if ((activeStatus != ActiveStatus.Stopped) && (dataSource != RentaZa.TracerDAQ.Instruments.DataSource.History))
                    {
                        activeStatus = ActiveStatus.Stopped;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                    break;
                case Action.AutoSet:
                    AutoSet();
                    break;
                case Action.Reset:
                    Reset();
                    break;
                case Action.SaveConfig:
                    SaveConfig(true);
                    break;
                case Action.RecallConfig:
                    RecallConfig(true);
                    break;
                case Action.RecallFactoryConfig:
                    RecallFactoryConfig();
                    break;
                case Action.SaveData:
                    // dataBufferClone is the gate for SaveData and ExportData; while it is null
                    // there is nothing to write and an error is reported instead.
                    if (dataBufferClone != null)
                    {
                        SaveData(null, true);
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid,
                            "The SaveData action can not be performed at this time (no data available for saving).", ErrorAction.NoAction);
                    }
                    break;
                case Action.ExportData:
                    if (dataBufferClone != null)
                    {
                        ExportData(null);
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid,
                            "The ExportData action can not be performed at this time (no data available for export).", ErrorAction.NoAction);
                    }
                    break;
                case Action.Snapshot:
                    // The flag is set before the notification so the property-change handling sees
                    // the pending snapshot request.
                    readyForSnapshotData = true;
                    OnPropertyChanged(ChangeNature.Generic);
                    break;
                case Action.Print:
                    // Printing only happens after the user confirms the dialog, and a print
                    // failure is shown in a warning box rather than propagated.
                    if (printDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            printDialog.Document.Print();
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(this, "An error occurred while printing: " + e.Message, 
                                "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    break;
                default:
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid,
                        "Action was set to an invalid value for this device.", ErrorAction.NoAction);
                    break;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override String HistoryFile
        {
            get { return historyFile; }
            set
            {
                // The setter is inert once globalStop is set, and a file is only loaded when
                // DataSource is already History.
                if (!globalStop)
                {
                    historyFileMutex.WaitOne();
                    if (value != null && (value.Length != 0) && dataSource == RentaZa.TracerDAQ.Instruments.DataSource.History)
                    {
                        if (File.Exists(value))
                        {
                            historyFile = value;
                            // RecallConfig loads the configuration stored in the file first; on
                            // failure historyFile is cleared instead of keeping a name whose data
                            // was not loaded.
                            if (RecallConfig(historyFile, ConfigHandling.History))
                            {
                                FileStream fs = null;
                                BinaryReader br = null;
                                try
                                {
                                    fs = new FileStream(historyFile, FileMode.Open, FileAccess.Read);
                                    br = new BinaryReader(fs);
                                    // Skips a header of configType.Length + 1 + 8 bytes, then
                                    // reads an Int64 offset; adding chunkData.Length + 1 to it
                                    // gives the position of the start time and sample count.
                                    fs.Position = configType.Length + 1 + 8;
                                    fs.Position = br.ReadInt64() + chunkData.Length + 1;
                                    // The start time is stored as DateTime ticks, followed by an
                                    // Int32 count of samples per channel.
                                    scanStartTime = new DateTime(br.ReadInt64());
                                    int dataLength = br.ReadInt32();
                                    if (dataLength >= 1)
                                    {
                                        // Samples are stored sample-major with numberOfChannelsCfg
                                        // floats each, but only the first numberOfChannelsClone
                                        // channels are kept. With 4 configured channels, 2 kept
                                        // and a count of 3, twelve floats are read and six land in
                                        // a 2×3 array.
                                        freshData = new float[channelGroup.numberOfChannelsClone, dataLength];
                                        for (int i = 0; i < dataLength; i++)
                                        {
                                            for (int j = 0; j < channelGroup.numberOfChannelsCfg; j++)
                                            {
                                                if (j < channelGroup.numberOfChannelsClone)
                                                    freshData[j, i] = br.ReadSingle();
                                                else
                                                    br.ReadSingle();
                                            }
                                        }
                                        fs.Close();
                                        fs = null;
                                        // refreshMutex keeps FastRefreshGraphics and OnSizeChanged
                                        // from running while the buffer is reset and the new
                                        // samples are processed.
                                        refreshMutex.WaitOne();
                                        resetBuffer = true;
                                        ProcessNewChannelData();
                                        refreshMutex.ReleaseMutex();
                                    }
                                    else
                                    {
                                        br.Close();
                                        // Each error path releases historyFileMutex before raising
                                        // the error event, so the handler can set the property
                                        // again.
                                        historyFileMutex.ReleaseMutex();
                                        OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFileInvalid, "The specified history file does not contain valid data.", ErrorAction.NoAction);
                                        return;
                                    }
                                }
                                catch (Exception e)
                                {
                                    historyFileMutex.ReleaseMutex();
                                    if (fs != null)
                                    {
                                        fs.Close();
                                    }
                                    fs = null;
                                    OnTryCatchErrorOccurred(e.Message, ErrorAction.ShowErrorDialog);
                                    return;
                                }
                            }
                            else
                            {         
                                historyFile = "";
                            }
                        }
                        else
                        {
                            historyFileMutex.ReleaseMutex();
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFileInvalid, "The specified history file does not exits.", ErrorAction.NoAction);
                            return;
                        }
                    }
                    historyFileMutex.ReleaseMutex();
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void AutoSet()
        {
            // Only enabled channels are touched; disabled channels keep their scale and trigger
            // mode.
            for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
            {
                if (channelGroup.channel[i].enabled)
                {
                    channelGroup.channel[i].scale = ChannelScale.ToAutoScale;
                    channelGroup.channel[i].triggerMode = TriggerMode.Auto;
                }
            }
            timebase.scale = TimebaseScale.ToAutoScale;
            // ChannelEnable, PartialReset and Timing are combined into one notification so a
            // single property change covers both the channel and timebase updates.
            OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.PartialReset | ChangeNature.Timing);
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void Reset()
        {
            // Same loop as AutoSet, but with fixed values: 5 V/div on every enabled channel and 1
            // ms/div timebase.
            for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
            {
                if (channelGroup.channel[i].enabled)
                {
                    channelGroup.channel[i].scale = ChannelScale.To5VPerDiv;
                    channelGroup.channel[i].triggerMode = TriggerMode.Auto;
                }
            }
            timebase.scale = TimebaseScale.To1msPerDiv;
            // Unlike AutoSet, FullReset is included in the flags.
            OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.FullReset | ChangeNature.PartialReset | ChangeNature.Timing);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override object ExternalData
        {
            get { return externalData; }
            set
            {
                if (!globalStop)
                {
                    externalDataMutex.WaitOne();
                    // The value is always stored, but it is only parsed while running with
                    // DataSource set to External.
                    externalData = value;
                    if ((externalData != null) && (activeStatus != ActiveStatus.Stopped) && (dataSource == RentaZa.TracerDAQ.Instruments.DataSource.External))
                    {
                        // ParseDataArray reports success by returning the exact string "No
                        // Errors"; anything else is passed on as the error text.
                        errorMessage = Utility.ParseDataArray(externalData, channelGroup.numberOfChannelsClone, out freshData);
                        if (errorMessage == "No Errors")
                        {
                            if (m_edition == Edition.Professional)
                            {
                                // The Professional edition runs the scale module over the raw
                                // samples before display. A local copy of the reference is taken
                                // so the null check and the call use the same object.
                                scaleModuleClone = scaleModule;
                                if (scaleModuleClone != null)
                                {
                                    scaleModuleClone.ProcessData(freshData, scanRate);
                                }
                            }
                            ProcessNewChannelData();
                            externalDataMutex.ReleaseMutex();
                        }
                        else
                        {
                            // The mutex is released before the error event is raised, as on the
                            // success path.
                            externalDataMutex.ReleaseMutex();
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.ExternalDataInvalid, errorMessage, ErrorAction.NoAction);
                        }
                    }
                    else
                    {
                        externalDataMutex.ReleaseMutex();
                    }
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void FastRefreshGraphics()
        {
            if (device == null)
                return;
            // Steps run in order because each one feeds the next: scaling first, then channel,
            // display, marker and lasso vertices, then rendering, then event processing.
            refreshMutex.WaitOne();
            try
            {
                ProcessGlobalScaling();
                PopulateChannelVerts();
                PopulateDisplayVerts();
                PopulateMarkerVerts();
                PopulateLassoVerts();
                RenderGraphics();
                ProcessGlobalEvents();
            }
            catch (Microsoft.DirectX.DirectXException e)
            {
                // E_FAIL and driver-internal errors are swallowed and that frame is skipped. Any
                // other DirectX error stops acquisition, raises an Idle status event and shows an
                // error dialog.
                if (e.ErrorString != "E_FAIL" && e.ErrorString != "D3DERR_DRIVERINTERNALERROR")
                {
                    if(activeStatus != ActiveStatus.Stopped)
                    {
                        activeStatus = ActiveStatus.Stopped;
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                    } 
                    errorMessage = "There was an error trying to refresh the device.\n\nError Message: " + e.ErrorString;
                    OnTryCatchErrorOccurred(errorMessage, ErrorAction.ShowErrorDialog);
                }
            }
            refreshMutex.ReleaseMutex();
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void RefreshGraphics(bool forceReset)
        {
            if (device == null)
                return;
            bool firstInstance = true;
            // Runs at most twice: a second pass happens only after one swallowed E_FAIL/driver
            // error is followed by a successful InitializeGraphics.
            while (true)
            {
                try
                {
                    int result = 0;
                    device.CheckCooperativeLevel(out result);
                    // When CheckCooperativeLevel returns this particular code and no reset is
                    // forced, nothing is drawn on this call.
                    if (result != -2005530520 || forceReset)
                    {
                        // Any other non-zero result, or forceReset, resizes the back buffer to the
                        // panel. The device is then reset between OnDeviceDispose and
                        // OnDeviceCreate, so resources are released before Reset and rebuilt after
                        // it.
                        if (result != 0 || forceReset)
                        {
                            presentParams.BackBufferHeight = displayPanel.Height;
                            presentParams.BackBufferWidth = displayPanel.Width;
                            OnDeviceDispose(device, null);
                            device.Reset(new PresentParameters[] { presentParams });
                            OnDeviceCreate(device, null);
                        }
                        // After a reset, drawing only proceeds if the device now reports a usable
                        // cooperative level.
                        if (result == 0 || device.CheckCooperativeLevel())
                        {
                            ProcessGlobalScaling();
                            PopulateChannelVerts();
                            PopulateDisplayVerts();
                            PopulateMarkerVerts();
                            PopulateLassoVerts();
                            RenderGraphics();
                            ProcessGlobalEvents();
                        }
                    }
                }
                catch (Microsoft.DirectX.DirectXException e)
                {
                    if (e.ErrorString != "E_FAIL" && e.ErrorString != "D3DERR_DRIVERINTERNALERROR")
                    {
                        if (activeStatus != ActiveStatus.Stopped)
                        {
                            activeStatus = ActiveStatus.Stopped;
                            RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                        }
                        errorMessage = "There was an error trying to refresh the device.\n\nError Message: " + e.ErrorString;
                        OnTryCatchErrorOccurred(errorMessage, ErrorAction.ShowErrorDialog);
                    }
                    else
                    {
                        // The first such error waits 100 ms and reinitialises graphics, retrying
                        // only if that succeeded; a repeat error ends the loop without drawing.
                        if (firstInstance)
                        {
                            System.Threading.Thread.Sleep(100);
                            firstInstance = false;
                            graphicsReady = InitializeGraphics();
                            if (graphicsReady)
                                continue;
                        }
                    }
                }
                break;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A null argument lets the layout be recomputed without raising the base SizeChanged
            // event.
            if (e != null)
                base.OnSizeChanged(e);
            // Controls smaller than 16×16 leave the panel layout unchanged.
            if (this.Width >= 16 && this.Height >= 16)
            {
                refreshMutex.WaitOne();
                int newwidth = 0;
                int newheight = 0;
                // The panel is capped at m_MaxWidth × m_MaxHeight. For example, with m_MaxWidth
                // 1024 and a width of 1200, the panel uses 1024 before the border inset.
                if (this.Width <= m_MaxWidth)
                    newwidth = this.Width;
                else
                    newwidth = m_MaxWidth;
                if (this.Height <= m_MaxHeight)
                    newheight = this.Height;
                else
                    newheight = m_MaxHeight;
                // The panel is inset by the border thickness on each side: 0, 1 or 2 pixels. A
                // 300-pixel-wide Fixed3D control gets a panel at x = 2 that is 296 wide.
                if (BorderStyle == System.Windows.Forms.BorderStyle.None)
                {
                    displayPanel.Location = new System.Drawing.Point(0, 0);
                    displayPanel.Size = new System.Drawing.Size(newwidth, newheight);
                }
                else if (BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    displayPanel.Location = new System.Drawing.Point(1, 1);
                    displayPanel.Size = new System.Drawing.Size(newwidth - 2, newheight - 2);
                }
                else if (BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                {
                    displayPanel.Location = new System.Drawing.Point(2, 2);
                    displayPanel.Size = new System.Drawing.Size(newwidth - 4, newheight - 4);
                }
                refreshMutex.ReleaseMutex();
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransformedX(float position)
        {
            // Maps a position to pixels around the panel centre, leaving a margin of Width /
            // m_XPositionCoeficient at each edge. With width 400 and a coefficient of 20 the
            // half-range is 180, so positions −1, 0 and 1 give 20, 200 and 380.
            return (int)Math.Round((position * ((float)displayPanel.Width / 2f - (float)displayPanel.Width / m_XPositionCoeficient)) + ((float)displayPanel.Width / 2f));
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransformedY(float position)
        {
            // Same mapping as TransformedX but subtracted from the centre, because pixel Y grows
            // downward. With height 300 and a coefficient of 10, position 1 gives 150 − 120 = 30.
            return (int)Math.Round((float)displayPanel.Height / 2f - position * ((float)displayPanel.Height / 2f - (float)displayPanel.Height / m_YPositionCoeficient));
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransDeltaX(float delta)
        {
            // Scales a length with the same factor as TransformedX but without the centre offset.
            // Delta 0.5 at width 400 and coefficient 20 gives 90 pixels.
            return (int)Math.Round((float)(delta * ((float)displayPanel.Width / 2f - ((float)displayPanel.Width) / m_XPositionCoeficient)));
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransDeltaY(float delta)
        {
            return (int)Math.Round((float)(delta * ((float)displayPanel.Height / 2f - ((float)displayPanel.Height) / m_YPositionCoeficient)));
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDown(object sender, MouseEventArgs e)
        {
            // Clicks are ignored until graphics are ready and after a global stop.
            if (!graphicsReady || globalStop)
                return;
            if(!DesignMode)
                displayPanel.Focus();
            m_mouseDown = true;
            // A new press cancels any lasso zoom still flagged from before.
            zoomInProgress = false;
    
            PositionX(e.X);
            PositionY(e.Y);

            // Kept so OnDisplayMouseDownClone can replay this press from the timer.
            mouseEventArgsClone = e;
            if (e.Button == MouseButtons.Right && hotspotEnabled)
            {
                // Store and recall flags are cleared on every channel first, so at most the
                // channels whose reference hotspot contains the click remain set.
                for(int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    channelGroup.channel[i].store = false;
                    channelGroup.channel[i].recall = false;

                    // Requires the Professional edition, no wheel movement, and some vertex data
                    // already drawn.
                    if(channelGroup.channel[i].enabled                                                                    
                        && channelGroup.channel[i].referenceHotspotRect.Contains(e.X, e.Y) 
                        && m_edition == Edition.Professional && e.Delta == 0 
                        && vertsDataLength > 0)
                    {
                        channelGroup.channel[i].store = true;
                        channelGroup.channel[i].recall = true;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                FastRefreshGraphics();
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Cleared first so that only a hotspot handler invoked below can set a new
                // selection.
                selection = Selection.None;
                if (hotspotEnabled && mouseOnActiveHotspot)
                {
                    if (processDisplayHotspotDelegate != null)
                        processDisplayHotspotDelegate(e);
                    if (processMenuHotspotDelegate != null)
                        processMenuHotspotDelegate(e);
                }
                if (selection != Selection.None)
                {
                    // A new selection cancels the pending persistence timeout of the previous one.
                    if (persistTimer.Enabled)
                    {
                        persistTimer.Stop();
                    }
                    if (e.Clicks == 2)
                    {
                        doubleClickInProgress = true;
                    }
                    // selectionClone is what the redraw highlights; OnPersistTimerTick later
                    // clears it.
                    selectionClone = selection;
                    FastRefreshGraphics();
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDownClone(object sender, System.Timers.ElapsedEventArgs e)
        {
            // m_mouseClonerMutex keeps ticks of the cloner timer from overlapping with each other.
            m_mouseClonerMutex.WaitOne();
            // While the cursor stays a hand, each tick replays the stored press and move, counted
            // in mouseEventCloneCount. A tick is skipped when propertyChangeMutex is not
            // immediately free.
            if (displayPanel.Cursor == System.Windows.Forms.Cursors.Hand)
            {
                mouseEventCloneCount++;
                if (propertyChangeMutex.WaitOne(0, true))
                {
                    OnDisplayMouseDown(this, mouseEventArgsClone);
                    OnDisplayMouseMove(this, mouseEventArgsClone);
                    propertyChangeMutex.ReleaseMutex();
                }
            }
            else
            {
                // Once the cursor leaves the hand state, the repeat stops. Any timebase scale
                // changed during repetition is committed to scaleClone with a single PartialReset.
                mouseDownEventCloner.Stop();
                mouseEventCloneCount = 0;
                if (timebase.scaleClone != timebase.scale)
                {
                    timebase.scaleClone = timebase.scale;
                    OnPropertyChanged(ChangeNature.PartialReset);
                }
            }
            m_mouseClonerMutex.ReleaseMutex();
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseUp(object sender, MouseEventArgs e)
        {
            // These flags are cleared before the readiness check, so the press state resets even
            // when graphics are not ready.
            doubleClickInProgress = false;
            m_mouseDown = false;
            // Releasing the button ends repetition and commits a changed timebase the same way as
            // the cloner's own stop path.
            if (mouseDownEventCloner.Enabled)
            {
                mouseDownEventCloner.Stop();
                if (timebase.scaleClone != timebase.scale)
                {
                    timebase.scaleClone = timebase.scale;
                    OnPropertyChanged(ChangeNature.PartialReset);
                }
            }
            mouseEventCloneCount = 0;
            if (!graphicsReady || globalStop)
                return;
            // Restarting a running timer with Stop then Start makes the selection persist for a
            // full interval from this release.
            if (e.Button == MouseButtons.Left && selection != Selection.None)
            {
                if (!persistTimer.Enabled)
                {
                    persistTimer.Start();
                }
                else
                {
                    persistTimer.Stop();
                    persistTimer.Start();
                }
            }
            zoomStarted = false;
            if (zoomInProgress)
            {
                zoomInProgress = false;
                // Zoom only happens when the lasso has a non-zero width and height; the panel is
                // redrawn either way.
                if (lassoStartPt.X != lassoStopPt.X && lassoStartPt.Y != lassoStopPt.Y)
                {
                    ZoomIn();
                }
                FastRefreshGraphics();
            }
        }

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnPersistTimerTick(object sender, System.EventArgs e)
        {
            // selectionClone is only cleared when the timer was running and selectionTime is
            // positive, so a selectionTime of 0 or less keeps the highlight.
            if (persistTimer.Enabled && selectionTime > 0)
            {
                selectionClone = Selection.None;
            }
            // Stopping here makes the persist timer fire once per start.
            persistTimer.Stop();
            if (!graphicsReady || globalStop)
                return;
            FastRefreshGraphics();
        }
        #endregion
    }
}
