/*
 * Builds Direct3D vertex data for a strip chart's lanes, markers and lasso, recomputes lane and
 * channel value ranges from the scan buffer, and turns per-pass ready flags into measurement,
 * marker, alarm and snapshot events. Each populate method locks a preallocated vertex buffer,
 * overwrites its vertices in the chart's -1..1 drawing space, and most record a hit-test rectangle
 * through GetRectangle. ProcessGlobalScaling writes each lane's upper, lower, median and delta
 * positions and its range extremes. PopulateLaneVerts reads those same positions, so lane geometry
 * follows the last scaling pass. DisplayLastCount and DisplaySpanCount define the window of scans
 * that autoscaling examines, in both live and playback modes.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Globalization;
using System.IO;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class StripChart : Graph, IOwner
    {
        #region Private Methods


        #region PopulateVertexBuffers Methods

        /// <summary>
        /// Populate the lane display vertices and set the completion state.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void PopulateLaneVerts()
        {
            // Lane geometry is rebuilt only when the display was flagged for update. Nothing in
            // this method clears the flag, so it stays set until other code resets it.
            if (updateLanesDisplay == false)
                return;

            VertexBuffer vb = null;
            CustomVertex.PositionColored[] vertices = null;

            // Only the cloned lane count is walked. Buffers of lanes past numberOfLanesClone are
            // left as they were.
            for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
            {
                // The text mesh is rebuilt only when the label changed since the last pass.
                // labelClone holds the text the current mesh was built from, so an unchanged label
                // costs nothing here.
                if (laneGroup.lane[i].labelClone != laneGroup.lane[i].label)
                {
                    laneGroup.lane[i].labelClone = laneGroup.lane[i].label;

                    // The old mesh is released before a new one is made or the label is hidden.
                    // The null and Disposed checks keep a missing or already released mesh from
                    // being disposed twice.
                    if ((laneGroup.lane[i].labelMesh != null) && (!laneGroup.lane[i].labelMesh.Disposed))
                        laneGroup.lane[i].labelMesh.Dispose();

                    // A label counts as visible only if it has at least one non-space character.
                    // For example, "  " stays hidden with no mesh, while " A" becomes visible; an
                    // empty string never enters the loop and stays hidden.
                    laneGroup.lane[i].labelVisible = false;
                    for (int j = 0; j < laneGroup.lane[i].labelClone.Length; j++)
                    {
                        if (laneGroup.lane[i].labelClone.Substring(j, 1) != " ")
                        {
                            laneGroup.lane[i].labelVisible = true;
                            break;
                        }
                    }

                    if (laneGroup.lane[i].labelVisible)
                    {
                        // Mesh.TextFromFont takes chordal deviation 0.5 and extrusion 0, so the
                        // text is flat. It uses the font of the channel name edit box.
                        laneGroup.lane[i].labelMesh = Mesh.TextFromFont(device, channelNameEdit.Font, laneGroup.lane[i].labelClone, 0.5f, 0);
                    }
                }
                // The label start is moved down from the lane median by half its estimated height,
                // 0.1 plus one m_DxSFont per character. Example: median 0.5, a 4-character label
                // and m_DxSFont 0.05 give (0.1 + 0.2) / 2 = 0.15, so 0.35 times
                // m_YScalingCoeficient.
                if (laneGroup.lane[i].labelVisible)
                {
                    // position the label at the center of the Lane
                    laneGroup.lane[i].labelPosition = m_YScalingCoeficient * (laneGroup.lane[i].medianPosition - (0.1f +
                                                                    laneGroup.lane[i].labelClone.Length * this.m_DxSFont) / 2);
                }

                // The border runs the full width from X 1 to -1 between the lane's lower and upper
                // positions. The fifth vertex repeats the first, so the five points close the
                // outline.
                vb = laneGroup.lane[i].border;
                vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

                vertices[0].X = 1.0f;
                vertices[0].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[0].Z = 0.0f;
                vertices[0].Color = ForeColor.ToArgb();

                vertices[1].X = 1.0f;
                vertices[1].Y = laneGroup.lane[i].upperPositionClone;
                vertices[1].Z = 0.0f;
                vertices[1].Color = ForeColor.ToArgb();

                vertices[2].X = -1.0f;
                vertices[2].Y = laneGroup.lane[i].upperPositionClone;
                vertices[2].Z = 0.0f;
                vertices[2].Color = ForeColor.ToArgb();

                vertices[3].X = -1.0f;
                vertices[3].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[3].Z = 0.0f;
                vertices[3].Color = ForeColor.ToArgb();

                vertices[4].X = 1.0f;
                vertices[4].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[4].Z = 0.0f;
                vertices[4].Color = ForeColor.ToArgb();

                // The lane's hit-test rectangle is taken from the same vertices as the drawn
                // border, so clicks line up with the outline.
                laneGroup.lane[i].laneRect = GetRectangle(vertices);

                vb.Unlock();

                // vertsColor is a shared field. Here it colours the first three hotspot vertices,
                // faded for NonOverlapped lanes; it is overwritten below for the contrast cover.
                if (laneGroup.lane[i].range.rangeStyle == RangeStyle.NonOverlapped)
                    vertsColor = basicFadeColor;
                else
                    vertsColor = ForeColor.ToArgb();

                // The auto hotspot is a small box left of the lane, from X -1.08 to -1.02 and
                // 0.0375 above and below the median. For a median of 0, Y spans -0.0375 to 0.0375.
                vb = laneGroup.lane[i].autoHotspot;
                vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

                vertices[0].X = -1.02f;
                vertices[0].Y = laneGroup.lane[i].medianPosition - 0.0375f;
                vertices[0].Z = 0.0f;
                vertices[0].Color = vertsColor;

                vertices[1].X = -1.02f;
                vertices[1].Y = laneGroup.lane[i].medianPosition + 0.0375f;
                vertices[1].Z = 0.0f;
                vertices[1].Color = vertsColor;

                vertices[2].X = -1.08f;
                vertices[2].Y = laneGroup.lane[i].medianPosition + 0.0375f;
                vertices[2].Z = 0.0f;
                vertices[2].Color = vertsColor;

                vertices[3].X = -1.08f;
                vertices[3].Y = laneGroup.lane[i].medianPosition + 0.0375f;
                vertices[3].Z = 0.0f;
                vertices[3].Color = ForeColor.ToArgb();

                vertices[4].X = -1.08f;
                vertices[4].Y = laneGroup.lane[i].medianPosition - 0.0375f;
                vertices[4].Z = 0.0f;
                vertices[4].Color = ForeColor.ToArgb();

                vertices[5].X = -1.02f;
                vertices[5].Y = laneGroup.lane[i].medianPosition - 0.0375f;
                vertices[5].Z = 0.0f;
                vertices[5].Color = ForeColor.ToArgb();

                laneGroup.lane[i].autoHotspotRect = GetRectangle(vertices);

                vb.Unlock();

                // Builds 200 tick vertices, 100 for the upper edge (j = 0) and 100 for the lower
                // edge (j = 1), at index j * 100 + k.
                vb = laneGroup.lane[i].xLineListGrid;
                vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < 100; k++)
                    {
                        // Integer division k / 2 gives each pair of vertices the same X, stepping
                        // 0.04 from -1 up to 0.96. For example, k = 0 and 1 give -1, and k = 98
                        // and 99 give 2 * 49 / 50 - 1 = 0.96.
                        vertices[j * 2 * 50 + k].X = 1.0f * (2f * (k / 2) / 50 - 1f);
                        // The odd vertex of each pair is pulled 1/40 inward from the edge: down
                        // from the upper edge, up from the lower one. Each pair therefore forms a
                        // short tick inside the lane.
                        if (j == 0)
                            vertices[j * 2 * 50 + k].Y = laneGroup.lane[i].upperPositionClone - (k % 2) / 40.0f;
                        else
                            vertices[j * 2 * 50 + k].Y = laneGroup.lane[i].lowerPositionClone + (k % 2) / 40.0f;

                        vertices[j * 2 * 50 + k].Z = 0.0f;
                        vertices[j * 2 * 50 + k].Color = ForeColor.ToArgb();
                    }
                }
                vb.Unlock();

		        vb = laneGroup.lane[i].yLineListGrid;
		        vb = laneGroup.lane[i].yLineListGrid;

                vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);
                // Eight full-width horizontal lines sit at median + (2j/8 - 1) * delta. For a lane
                // from -1 to 1 (median 0, delta 1) they fall at -1, -0.75, ..., 0.75, so the
                // lowest matches the lower edge and none is drawn at the upper edge.
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        if (k == 0)
                            vertices[j * 2 + k].X = -1.0f;
                        else
                            vertices[j * 2 + k].X = 1.0f;
                        vertices[j * 2 + k].Y = laneGroup.lane[i].medianPosition + (2f * j / 8 - 1f) * laneGroup.lane[i].deltaPosition;
                        vertices[j * 2 + k].Z = 0.0f;
                        // Grid lines use the foreground colour at alpha factor 0.2, so they sit
                        // behind the traces visually.
                        vertices[j * 2 + k].Color = Utility.AlphaAdjust(0.19999999f, ForeColor);
                              
                    }
                }
                vb.Unlock();

                // The cover colour is computed from contrastFactor, ForeColor and BackColor, once
                // per lane on every pass.
                vertsColor = Utility.ContrastAdjust(contrastFactor, ForeColor, BackColor);


                // Six vertices, taken three at a time, form two triangles.
                // (1,lower),(1,upper),(-1,upper) and (-1,upper),(-1,lower),(1,lower) together fill
                // the whole lane rectangle.
                vb = laneGroup.lane[i].contrastCover;
                vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);
                    
                vertices[0].X = 1.0f;
                vertices[0].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[0].Z = 0.0f;
                vertices[0].Color = vertsColor;

                vertices[1].X = 1.0f;
                vertices[1].Y = laneGroup.lane[i].upperPositionClone;
                vertices[1].Z = 0.0f;
                vertices[1].Color = vertsColor;

                vertices[2].X = -1.0f;
                vertices[2].Y = laneGroup.lane[i].upperPositionClone;
                vertices[2].Z = 0.0f;
                vertices[2].Color = vertsColor;

                vertices[3].X = -1.0f;
                vertices[3].Y = laneGroup.lane[i].upperPositionClone;
                vertices[3].Z = 0.0f;
                vertices[3].Color = vertsColor;

                vertices[4].X = -1.0f;
                vertices[4].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[4].Z = 0.0f;
                vertices[4].Color = vertsColor;

                vertices[5].X = 1.0f;
                vertices[5].Y = laneGroup.lane[i].lowerPositionClone;
                vertices[5].Z = 0.0f;
                vertices[5].Color = vertsColor;

                vb.Unlock();
            }
        }

        /// <summary>
        /// Populate the marker vertices and set the completion state.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void PopulateMarkerVerts()
        {
            // Marker geometry is rebuilt only when the marker display was flagged for update. The
            // timebase hotspot is behind the same flag.
            if (updateMarkersDisplay == false)
                return;

            VertexBuffer vb = null;
            CustomVertex.PositionColored[] vertices = null;


            // The timebase hotspot is a box above the plot's top edge, from X 0.94 to 1.0 and Y
            // 1.075 to 1.15. It is built as two triangles, and its rectangle is stored for hit
            // testing.
            vb = timebase.autoHotspot;
            vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

            vertices[0].X = 1.0f;
            vertices[0].Y = 1.15f;
            vertices[0].Z = 0.0f;
            vertices[0].Color = ForeColor.ToArgb();

            vertices[1].X = 1.0f;
            vertices[1].Y = 1.075f;
            vertices[1].Z = 0.0f;
            vertices[1].Color = ForeColor.ToArgb();

            vertices[2].X = 0.94f;
            vertices[2].Y = 1.075f;
            vertices[2].Z = 0.0f;
            vertices[2].Color = ForeColor.ToArgb();

            vertices[3].X = 0.94f;
            vertices[3].Y = 1.075f;
            vertices[3].Z = 0.0f;
            vertices[3].Color = ForeColor.ToArgb();

            vertices[4].X = 0.94f;
            vertices[4].Y = 1.15f;
            vertices[4].Z = 0.0f;
            vertices[4].Color = ForeColor.ToArgb();

            vertices[5].X = 1.0f;
            vertices[5].Y = 1.15f;
            vertices[5].Z = 0.0f;
            vertices[5].Color = ForeColor.ToArgb();

            timebase.autoHotspotRect = GetRectangle(vertices);

            vb.Unlock();
           

            // Every marker slot up to maxMarkers is checked. Disabled markers keep whatever buffer
            // contents and rectangle they had before.
            for (int i = 0; i < maxMarkers; i++)
            {
                if ((markerGroup.marker[i].enabled == true) && (markerGroup.marker[i].enabled == true))
                {
                    // A horizontal trace is built only when there is a single lane or some lane is
                    // selected. A horizontal marker with several lanes and no selection falls to
                    // the else branch and gets the vertical trace.
                    if ((markerGroup.marker[i].orientation == Orientation.Horizontal) &&
                           ((laneGroup.numberOfLanesClone == 1) || (laneSelectionClone != Selection.None)))
                    {
                        vb = markerGroup.marker[i].positionXTrace;
                        vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

                        // 150 points run along X at the marker's position, from -1 to 2 * 149 /
                        // 150 - 1, about 0.987.
                        for (int j = 0; j < 150; j++)
                        {
                            vertices[j].X = 2f * j / 150f - 1f;
                            vertices[j].Y = markerGroup.marker[i].position;
                            vertices[j].Z = 0.0f;
                            vertices[j].Color = markerGroup.marker[i].color.ToArgb();
                        }

                        markerGroup.marker[i].Rectangle = GetRectangle(vertices);
                        // A flat line gives a zero-height rectangle. Inflate(0, 1) adds one unit
                        // above and below, for a height of 2, so the marker still has an area to
                        // hit.
                        if (markerGroup.marker[i].Rectangle.Height == 0)
                            markerGroup.marker[i].Rectangle.Inflate(0, 1);

                        vb.Unlock();
                    }
                    else
                    {
                        vb = markerGroup.marker[i].positionYTrace;
                        vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

                        // 120 points run along Y at the marker's X position, from -1 to about
                        // 0.983.
                        for (int j = 0; j < 120; j++)
                        {
                            vertices[j].X = markerGroup.marker[i].position;
                            vertices[j].Y = 2f * j / 120f - 1f;
                            vertices[j].Z = 0.0f;
                            vertices[j].Color = markerGroup.marker[i].color.ToArgb();
                        }

                        markerGroup.marker[i].Rectangle = GetRectangle(vertices);
                        // A vertical line gives a zero-width rectangle, so Inflate(1, 0) widens it
                        // to 2.
                        if (markerGroup.marker[i].Rectangle.Width == 0)
                            markerGroup.marker[i].Rectangle.Inflate(1, 0);

                        vb.Unlock();
                    }
                }
            }
        }


        /// <summary>
        /// Populate the lasso display vertices and set the completion state.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void PopulateLassoVerts()
        {
            // No update flag gates the lasso, so it is rebuilt on every call. lassoStartPt and
            // lassoStopPt are written into the vertices unchanged, with no coordinate conversion.
            VertexBuffer vb = null;
            CustomVertex.PositionColored[] vertices = null;

            vb = lasso;
            // Six vertices start and end at lassoStartPt and pass through the opposite corner
            // twice: start, (stop.X, start.Y), stop, stop, (start.X, stop.Y), start. Together they
            // trace the rectangle between the two points.
            vertices = (CustomVertex.PositionColored[])vb.Lock(0, 0);

            vertices[0].X = lassoStartPt.X;
            vertices[0].Y = lassoStartPt.Y;
            vertices[0].Z = 0.0f;
            vertices[0].Color = ForeColor.ToArgb();

            vertices[1].X = lassoStopPt.X;
            vertices[1].Y = lassoStartPt.Y;
            vertices[1].Z = 0.0f;
            vertices[1].Color = ForeColor.ToArgb();

            vertices[2].X = lassoStopPt.X;
            vertices[2].Y = lassoStopPt.Y;
            vertices[2].Z = 0.0f;
            vertices[2].Color = ForeColor.ToArgb();

            vertices[3].X = lassoStopPt.X;
            vertices[3].Y = lassoStopPt.Y;
            vertices[3].Z = 0.0f;
            vertices[3].Color = ForeColor.ToArgb();

            vertices[4].X = lassoStartPt.X;
            vertices[4].Y = lassoStopPt.Y;
            vertices[4].Z = 0.0f;
            vertices[4].Color = ForeColor.ToArgb();

            vertices[5].X = lassoStartPt.X;
            vertices[5].Y = lassoStartPt.Y;
            vertices[5].Z = 0.0f;
            vertices[5].Color = ForeColor.ToArgb();

            vb.Unlock();
        }

        #endregion


        /// <summary>
        /// Process global commands that are not targetted to a single trace.
        /// </summary>
        /// <remarks>
        /// The if statement determines if MeasureData is valid. An event is raised 
        /// containing the measurements of each channel.
        /// </remarks>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void ProcessGlobalEvents()
        {
            // Measurement data is produced only in the Professional edition when requested. The
            // flag is cleared first, so one request yields at most one event.
            if ((Instrument.m_edition == Edition.Professional) && (readyForMeasureData == true))
            {
                readyForMeasureData = false;

                // Must copy measureData because method is also called
                //   when graph is under construction.
                if (vertsDataLength > 0)
                {
                    // There are four fixed columns (maximum, minimum, mean, current) plus one per
                    // custom column when the custom array is non-empty in both dimensions.
                    // Example: 3 channels and a 3-by-2 custom array give a 3-by-6 result; no
                    // custom data gives 3-by-4.
                    if (customMeasureData != null && customMeasureData.GetLength(0) > 0 && customMeasureData.GetLength(1) > 0)
                        measureData = new Measure[channelGroup.numberOfChannelsClone, 4 + customMeasureData.GetLength(1)];
                    else
                        measureData = new Measure[channelGroup.numberOfChannelsClone, 4];      

                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                    {
                        for (int j = 0; j < measureData.GetLength(1); j++)
                        {
                            if (j == 0)
                                // fill column 0
                                measureData[i, j] = (Measure)channelGroup.channel[i].MaximumMeasure;
                            else if (j == 1)
                                // fill column 1
                                measureData[i, j] =  (Measure)channelGroup.channel[i].MinimumMeasure;
                            else if (j == 2)
                                // fill column 2
                                measureData[i, j] = (Measure)channelGroup.channel[i].MeanMeasure;
                            else if (j == 3)
                                // fill column 3
                                measureData[i, j] = (Measure)channelGroup.channel[i].CurrentValueMeasure;
                            else
                                if (i < customMeasureData.GetLength(0))
                                {
                                    // Column j maps to custom column j - 4. A channel with
                                    // measuring turned off has its custom entry reset before being
                                    // copied. Rows beyond the custom array's first dimension leave
                                    // those cells null.
                                    if (!channelGroup.channel[i].measure && (customMeasureData[i, j - 4] != null))
                                        customMeasureData[i, j - 4].ResetData();
                                    measureData[i, j] = customMeasureData[i, j - 4];
                                }
                        }
                    }
                    // The custom array is dropped after one use, so custom columns appear only in
                    // the next event. Later events carry four columns until customMeasureData is
                    // assigned again.
                    customMeasureData = null;
                    RaiseMeasureDataReadyEvent(new Object[] { this, new MeasureDataEventArgs(measureData) });
                }
            }

            // Marker data is delivered in every edition, unlike measurement and alarm data.
            if (readyForMarkerData == true)
            {
                readyForMarkerData = false;

                // Must copy measureData because method is also called
                //   when graph is under construction.
                if (vertsDataLength > 0)
                {
                    // The marker array is reallocated only when missing or when the channel count
                    // changed. Otherwise the same array is overwritten and passed on.
                    if ((markerData == null) || (markerData.GetLength(0) != channelGroup.numberOfChannelsClone))
                        markerData = new Measure[channelGroup.numberOfChannelsClone, maxMarkers];
                    
                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                        for (int j = 0; j < maxMarkers; j++)
                            markerData[i, j] = channelGroup.channel[i].markerData[j];
                    RaiseMarkerDataReadyEvent(new Object[] { this, new MeasureDataEventArgs(markerData) });
                }
            }

            // On every Professional pass, each alarm's current state is compared with the last
            // reported one. Any difference updates alarmData and marks the set for reporting.
            if (Instrument.m_edition == Edition.Professional)
            {
                readyForAlarmData = false;
                // A new array is allocated when the alarm count changes. Its elements start at the
                // enum's default value before the comparison runs.
                if (alarmData == null || alarmData.Length != alarmGroup.numberOfAlarmsClone)
                    alarmData = new AlarmState[alarmGroup.numberOfAlarmsClone];
                for (int i = 0; i < alarmGroup.numberOfAlarmsClone; i++)
                {
                    if (alarmData[i] != alarmGroup.alarm[i].alarmState)
                    {
                        alarmData[i] = alarmGroup.alarm[i].alarmState;
                        readyForAlarmData = true;
                    }
                }
                if (readyForAlarmData)
                {
                    readyForAlarmData = false;
                    if (vertsDataLength > 0)
                    {
                        // Listeners get the full alarm state array before the auxiliary outputs
                        // are written.
                        DynamicInvoke(AlarmStateChanged, new Object[] { this, new AlarmEventArgs(alarmData) });
                        int numberOfOutputs = GetNumberOfItems(ModuleType.Auxiliary);
                        int outputIndex = 0;
                        if (alarmDaqData == null || alarmDaqData.Length != numberOfOutputs)
                            alarmDaqData = new float[numberOfOutputs];

                        // Only alarms with notification enabled take an output slot, and they fill
                        // the slots in order. States other than Alarm, Warning and NoAlarm consume no
                        // slot. The auxiliary output count must cover every enabled alarm, or the
                        // array index throws.
                        for (int i = 0; i < alarmGroup.numberOfAlarmsClone; i++)
                        {
                            if (alarmGroup.alarm[i].notificationClone != Notification.VisualOnly)
                            {
                                if (alarmData[i] == AlarmState.Alarm)
                                    alarmDaqData[outputIndex++] = alarmGroup.alarm[i].alarmOutput;
                                else if (alarmData[i] == AlarmState.Warning)
                                    alarmDaqData[outputIndex++] = alarmGroup.alarm[i].warningOutput;
                                else if (alarmData[i] == AlarmState.NoAlarm)
                                    alarmDaqData[outputIndex++] = alarmGroup.alarm[i].defaultOutput;
                            }
                        }
                        if (alarmDaqData.Length > 0)
                        {
                            // All alarm output values are sent in a single SingleIO call, whose
                            // status is kept in auxModuleStatus.
                            auxModuleStatus = auxSettings.moduleClone.SingleIO(alarmDaqData);
                        }
                        // A module error is reported through OnErrorOccurred by DynamicInvoke,
                        // with a null sender and the module's error message.
                        if (auxModuleStatus.Status == RentaZa.TracerDAQ.Instruments.Status.Error)
                            DynamicInvoke(new InternalErrorDelegate(OnErrorOccurred), new object[] { null, auxModuleStatus.ErrorMessage });

                    }
                }
            }
            
            if (readyForSnapshotData == true)
            {
                readyForSnapshotData = false;

                // Must copy snapshotData because method is also called
                //   when graph is under construction.                   
                if (vertsDataLength > 0)
                {
                    // The snapshot holds vertsDataLength + 1 columns per channel, so j runs to
                    // vertsDataLength inclusive. Hidden channels get NaN in every column instead
                    // of their buffer values.
                    snapshotData = new float[channelGroup.numberOfChannelsClone, vertsDataLength + 1];
                    for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                    {
                        for (int j = 0; j <= vertsDataLength; j++)
                        {
                            if (channelGroup.channel[i].visible)
                                snapshotData[i, j] = channelGroup.channel[i].bufValue[j];
                            else
                                snapshotData[i, j] = float.NaN;
                        }
                    }
                    // The span argument is the column count times half the timebase scale factor.
                    // Example: 100 columns and scaleFactor 2 give 100.
                    RaiseSnapshotDataReadyEvent(new Object[] { this, 
                        new ScanDataEventArgs(DateTime.Now,
                            snapshotData.GetLength(1) * (timebase.scaleFactor / 2.0f),
                            snapshotData)});
                    
                }
                #region Save Snapshot
                // The image save runs even when vertsDataLength is 0 and no snapshot data event
                // was raised. A failure to create the folder or pick a path lands in the outer
                // catch.
                try
                {
                    if (!Directory.Exists(snapshotFolder))
                        Directory.CreateDirectory(snapshotFolder);
                    // The index restarts at 0 on every save and rises until a path that does not
                    // exist is found. Earlier snapshots are therefore never overwritten: name0,
                    // name1 and so on in the snapshot folder.
                    snapshotIndex = 0; 
                    do
                        snapshotPath = String.Format(CultureInfo.InvariantCulture, snapshotFolder + "\\"
                            + snapshotName + "{0}." + snapshotFileFormat, snapshotIndex++);
                    while (File.Exists(snapshotPath));

                    // The image is taken from the Direct3D device only when one is available, and
                    // graphics are initialised again right after saving. A DirectX failure shows
                    // an error dialog, while other failures are reported with no action.
                    if (IsDirect3dDeviceAvailable())
                    {
                        try
                        {
                            SaveSnapshot(device, snapshotPath, snapshotFileFormat);
                            graphicsReady = InitializeGraphics();
                        }
                        catch(DirectXException directXException)
                        {
                            OnDirectXErrorOccurred(directXException.ErrorCode, "Snapshot Save Error.\n\nError Message: " + directXException.ErrorString,
                                                                        ErrorAction.ShowErrorDialog);
                        }
                    }
                    else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "The Snapshot image is not available at this time.",
                                                           ErrorAction.NoAction);
                }
                catch (Exception exception)
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "Snapshot Save Error.\n\nError Message: " + exception.Message,
                            ErrorAction.NoAction);
                }
                #endregion
            }
        }

        /// <summary>
        ///  Determine scaling coefficients for all display objects.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void ProcessGlobalScaling()
        {
            for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
            {
                // A lane whose index matches the lane selection (compared as Selection i + 35) is
                // stretched to the full -1..1 span, giving delta 1 and median 0. Other lanes copy
                // their configured positions. Example: upper 1 and lower 0.2 give delta 0.4 and
                // median 0.6.
                if (laneSelectionClone == (Selection)(i + 35))
                {
                    laneGroup.lane[i].upperPositionClone = 1.0f;
                    laneGroup.lane[i].lowerPositionClone = -1.0f;
                    laneGroup.lane[i].deltaPosition = (laneGroup.lane[i].upperPositionClone - laneGroup.lane[i].lowerPositionClone) / 2.0f;
                    laneGroup.lane[i].medianPosition = (laneGroup.lane[i].upperPositionClone + laneGroup.lane[i].lowerPositionClone) / 2.0f;
                }
                else
                {
                    laneGroup.lane[i].upperPositionClone = laneGroup.lane[i].upperPosition;
                    laneGroup.lane[i].lowerPositionClone = laneGroup.lane[i].lowerPosition;
                    laneGroup.lane[i].deltaPosition = (laneGroup.lane[i].upperPositionClone - laneGroup.lane[i].lowerPositionClone) / 2.0f;
                    laneGroup.lane[i].medianPosition = (laneGroup.lane[i].upperPositionClone + laneGroup.lane[i].lowerPositionClone) / 2.0f; 
                }
            }

            // With no data buffer, the else branch sets Auto lanes to a 0..0 range and the
            // timebase to scale 0.
            if (dataBuffer != null)
            {
                // The auto timebase gets 2 * displayed scans / scan rate. Example: 500 scans at
                // scanRateClone 100 give 10; other scale modes pass 0.
                if (timebase.scale == TimebaseScale.ToAutoScale)
                    timebase.ProcessScale(2.0f * DisplayLastCount() / scanRateClone);
                else
                    timebase.ProcessScale(0.0f);

                // Auto lanes start from inverted sentinels (max = MinValue, min = MaxValue), so
                // the first sample seen replaces both.
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    if (laneGroup.lane[i].range.rangeStyle == RangeStyle.Auto)
                    {
                        laneGroup.lane[i].range.maximorum = float.MinValue;
                        laneGroup.lane[i].range.minimorum = float.MaxValue;
                    }
                }

                // Visible channels in NonOverlapped lanes get their own sentinels, because each
                // tracks its own extremes within the lane.
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (channelGroup.channel[i].visible)
                    {
                        if (laneGroup.lane[(int)channelGroup.channel[i].destinationClone].range.rangeStyle == RangeStyle.NonOverlapped)
                        {
                            channelGroup.channel[i].maximorum = float.MinValue;
                            channelGroup.channel[i].minimorum = float.MaxValue;
                        }
                    }
                }

                // Only visible channels feed the ranges. A channel widens its lane's extremes when
                // the lane is Auto or NonOverlapped, and also its own extremes when the lane is
                // NonOverlapped.
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (channelGroup.channel[i].visible)
                    {
                        Int32 j = (int)channelGroup.channel[i].destinationClone;
                        if ((laneGroup.lane[j].range.rangeStyle == RangeStyle.Auto) ||
                            (laneGroup.lane[j].range.rangeStyle == RangeStyle.NonOverlapped))
                        {
                            if (dataBuffer != null)
                            {
                                int endPtr = DisplayLastCount();
                                // The window ends before DisplayLastCount and covers span + 1
                                // samples, clipped at 0. Example: scanRateClone 100 and
                                // scaleFactor 10 give span 20; with 500 scans, k runs from 479 to
                                // 499.
                                int startPtr = (int)Math.Max(0, DisplayLastCount() - (DisplaySpanCount() + 1));
                                for (int k = startPtr; k < endPtr; k++)
                                {
                                    if (dataBuffer[i, k] > laneGroup.lane[j].range.maximorum)
                                        laneGroup.lane[j].range.maximorum = dataBuffer[i, k];

                                    if (dataBuffer[i, k] < laneGroup.lane[j].range.minimorum)
                                        laneGroup.lane[j].range.minimorum = dataBuffer[i, k];
                                }
                            }
                        }
                        if (laneGroup.lane[j].range.rangeStyle == RangeStyle.NonOverlapped)
                        {
                            if (dataBuffer != null)
                            {
                                int endPtr = DisplayLastCount();
                                int startPtr = (int)Math.Max(0, DisplayLastCount() - (DisplaySpanCount() + 1));
                                for (int k = startPtr; k < endPtr; k++)
                                {
                                    if (dataBuffer[i, k] > channelGroup.channel[i].maximorum)
                                        channelGroup.channel[i].maximorum = dataBuffer[i, k];

                                    if (dataBuffer[i, k] < channelGroup.channel[i].minimorum)
                                        channelGroup.channel[i].minimorum = dataBuffer[i, k];
                                }
                            }
                        }
                    }
                }

                // A sentinel still in place means no visible sample reached the lane. It is
                // replaced with 0 before ProcessRange runs.
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    if (laneGroup.lane[i].range.rangeStyle == RangeStyle.Auto)
                    {
                        if (laneGroup.lane[i].range.maximorum == float.MinValue)
                            laneGroup.lane[i].range.maximorum = 0.0f;
                        if (laneGroup.lane[i].range.minimorum == float.MaxValue)
                            laneGroup.lane[i].range.minimorum = 0.0f;
                    }

                    // subRegions is zeroed here and recounted in the next loop, one per visible
                    // channel routed to the lane.
                    if (laneGroup.lane[i].range.rangeStyle == RangeStyle.NonOverlapped)
                        laneGroup.lane[i].range.subRegions = 0;

                    laneGroup.lane[i].range.ProcessRange(); 
                }


                // Each visible channel in a NonOverlapped lane adds one sub-region. Channels that
                // saw no samples have their sentinels replaced with 0.
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (channelGroup.channel[i].visible)
                    {
                        if (laneGroup.lane[(int)channelGroup.channel[i].destinationClone].range.rangeStyle == RangeStyle.NonOverlapped)
                        {
                            laneGroup.lane[(int)channelGroup.channel[i].destinationClone].range.subRegions++;
                            if (channelGroup.channel[i].maximorum == float.MinValue)
                                channelGroup.channel[i].maximorum = 0.0f;
                            if (channelGroup.channel[i].minimorum == float.MaxValue)
                                channelGroup.channel[i].minimorum = 0.0f;
                        }
                    }
                }

            }
            else
            {
                // Without data, Auto lanes get a 0..0 range and NonOverlapped channels get 0
                // extremes. The sub-region count is still rebuilt from visible channels.
                for (int i = 0; i < laneGroup.numberOfLanesClone; i++)
                {
                    if (laneGroup.lane[i].range.rangeStyle == RangeStyle.Auto)
                    {
                        laneGroup.lane[i].range.maximorum = 0.0f;
                        laneGroup.lane[i].range.minimorum = 0.0f;
                    }

                    if (laneGroup.lane[i].range.rangeStyle == RangeStyle.NonOverlapped)
                        laneGroup.lane[i].range.subRegions = 0;

                    laneGroup.lane[i].range.ProcessRange();
                }

                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    if (channelGroup.channel[i].visible)
                    {
                        Int32 j = (int)channelGroup.channel[i].destinationClone;
                        if (laneGroup.lane[j].range.rangeStyle == RangeStyle.NonOverlapped)
                        {
                            laneGroup.lane[j].range.subRegions++;
                            channelGroup.channel[i].maximorum = 0.0f;
                            channelGroup.channel[i].minimorum = 0.0f;
                        }
                    }
                }

                timebase.ProcessScale(0.0f);
            }
        }

        #region ChannelTriggerActive and ExternalTriggerActive Methods

        /// <summary>
        /// Determines whether one of more eligible channels can perform trigger detection.
        /// </summary>
        /// <returns>Returns true if one or more eligible channels can perform trigger detection. false if no eligible channels.</returns>
        protected override bool ChannelTriggerActive(int channelIndex)
        {
            // Channel Trigger applies to the Stripchart because all channels are being scanned, 
            // not just Lane 0 above as on the trace.

            if ((channelIndex >=0) && (channelIndex <channelGroup.numberOfChannelsClone))
                return true;

            // A negative index, or one at or past numberOfChannelsClone, returns false. Any other
            // index qualifies because every channel is scanned.
            return false;
        }

        /// <summary>
        /// Determines whether the control is configured for external trigger detection.
        /// </summary>
        /// <returns>Returns true if the control is configured for external trigger detection. false if not configured for external trigger detection.</returns>
        protected override bool ExternalTriggerActive()
        {
            // Both conditions are required: the trigger source must be External and the DAQ filter
            // must allow it. Either one missing gives false.
            if ((triggerSourceClone == TriggerSource.External) && (daqSettings.filter.allowHT == true))
                return true;
            return false;
        }

        /// <summary>
        /// Returns true only when the trigger source is Custom and a custom trigger module is set.
        /// </summary>
        private bool CustomTriggerActive()
        {
            if (triggerSourceClone == TriggerSource.Custom && customTrigModule != null)
                return true;
            return false;
        }
        
        #endregion
        
        #region Utility helper methods

        /// <summary>
        /// In playback the playback cursor is used, capped at the scan count. Example: cursor 800
        /// with 600 scans gives 600; live mode always uses scanCountClone.
        /// </summary>
        private int DisplayLastCount()
        {
            if (playbackMode)
                return Math.Min(playerCursorCount, scanCountClone);
            else
                return scanCountClone;
        }

        /// <summary>
        /// Gives the number of scans that fit in the display span, rounded up. Example:
        /// scanRateClone 1000 and scaleFactor 3 give 2000 / 3 = 666.67, which becomes 667.
        /// </summary>
        private long DisplaySpanCount()
        {
            return (long)Math.Ceiling(2.0 * scanRateClone / (double)timebase.scaleFactor);
        }
        #endregion

        #endregion
    }
}
