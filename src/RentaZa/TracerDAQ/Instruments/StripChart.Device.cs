/*
 * Draws the strip chart's one-line status text with Direct3D, and creates, resets and disposes the
 * fonts and vertex buffers tied to the Direct3D device. RenderStatus runs under refreshMutex and
 * redraws only when the active status differs from the one it drew last. It clears just the status
 * rectangle, draws the status word with a logger or history suffix, and then either presents the
 * frame or copies it into the display panel's background. OnDeviceCreate builds the fonts and the
 * per-lane, per-marker and per-channel buffers, OnDeviceReset sets render states, transforms and
 * font state, OnDeviceLost releases font device state, and OnDeviceDispose disposes the buffers
 * behind null and Disposed checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.DirectX;                                                           // for Vertex & Vector
using Microsoft.DirectX.Direct3D;                                                  // for Device
using D3 = RentaZa.TracerDAQ.Instruments;                             // for Tools

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class StripChart : Graph, IOwner
    {
        /// <summary>
        /// Function to OnPaint event handler of DxForm class for status
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void RenderStatus()
        {

            // Every exit path releases this mutex once. The two early returns release it
            // themselves, and both the normal path and the exception path fall through to the
            // release at the end.
            refreshMutex.WaitOne();
            // activeStatusClone holds the status drawn last, so an unchanged status costs only the
            // mutex round trip.
            if (activeStatusClone == activeStatus)
            {                                  // Check current and previous states
                refreshMutex.ReleaseMutex();
                return;
            }
            // The status is recorded before the device check below. If the device is unavailable
            // now, this status is not drawn again until activeStatus changes to another value.
            activeStatusClone = activeStatus;                                      // Save the current state for next cycle

            try
            {
                // Device is available?
                if (!IsDirect3dDeviceAvailable())
                {
                    refreshMutex.ReleaseMutex();
                    return;
                }

                // The status strip spans x from -0.76 to 0 in normalized chart units. Its top edge
                // sits 0.0625 plus one title-font height above the chart's top edge at y = 1, and
                // its height is one title-font height. The Trans helpers convert these values to
                // device pixels.
                UpdateRectangle(TransformedX(-0.76f), TransformedY(1f + 0.0625f + m_DyTFont), TransDeltaX(0.76f), TransDeltaY(m_DyTFont));

                // Device.Clear takes an array of rectangles, so only this one region is erased and
                // the rest of the rendered chart is left intact.
                rectangleArray[0] = rectangle;

                // Only the Target flag is set, so the z value 1 and stencil value 0 are ignored
                // and only the colour buffer is filled with BackColor.
                device.Clear(
                    ClearFlags.Target,
                    BackColor,
                    1,
                    0,
                    rectangleArray
                );

                // DrawText must run between BeginScene and EndScene, so the status text is
                // assembled and drawn inside this pair.
                device.BeginScene();

                //------------------------------------------------
                switch (activeStatusClone)
                {
                    case ActiveStatus.Armed:
                        drawString = "Armed";
                        break;
                    case ActiveStatus.Triggered:
                        drawString = "Triggered";
                        break;
                    case ActiveStatus.AutoTriggered:
                        drawString = "Auto";
                        break;
                    case ActiveStatus.Ready:
                        drawString = "Ready";
                        break;
                    case ActiveStatus.Paused:
                        drawString = "Paused";
                        break;
                    case ActiveStatus.Waiting:
                        drawString = "Waiting";
                        break;
                    case ActiveStatus.Stopped:
                        // A stopped chart that is showing history data reports "History" instead
                        // of "Stopped".
                        if (dataSourceClone == D3.DataSource.History)
                        {
                            drawString = "History";
                        }
                        else
                        {
                            drawString = "Stopped";
                        }
                        break;
                    case ActiveStatus.Scanning:
                        drawString = "Scanning";
                        break;
                    default:
                        // Any status not listed above is shown as "Armed" when the trigger checks
                        // on this line or the next branch hold, and as "Scanning" otherwise.
                        if ((Instrument.m_edition == Edition.Professional) && ChannelTriggerActive((int)triggerSourceClone) || ExternalTriggerActive() || CustomTriggerActive())
                        {
                            drawString = "Armed";
                        }
                        else if (ChannelTriggerActive((int)triggerSourceClone) || ExternalTriggerActive())
                        {
                            drawString = "Armed";
                        }
                        else
                        {
                            drawString = "Scanning";
                        }
                        break;
                }
                // The status word is padded to nine characters so the suffix starts at a fixed
                // column in the monospaced font. For example, "Auto" gets five spaces before
                // "Logger On", and "Scanning" gets one.
                if (dataSourceClone != D3.DataSource.History)
                {
                    if (loggerEnabled)
                    {
                        drawString = drawString.PadRight(9) + "Logger On";
                    }
                    else
                    {
                        drawString = drawString.PadRight(9) + "Logger Off";
                    }
                }
                else
                {
                    // In history mode the suffix shows editability instead of logging. Editable
                    // history reads "Edit&Save" when the logger is on and "Editable" when it is
                    // off, and read-only history reads "ReviewOnly".
                    if (historyEditable)
                    {
                        if (loggerEnabled)
                        {
                            drawString = drawString.PadRight(9) + "Edit&Save";
                        }
                        else
                        {
                            drawString = drawString.PadRight(9) + "Editable";
                        }
                    }
                    else
                    {
                        drawString = drawString.PadRight(9) + "ReviewOnly";
                    }
                }
                // defaultFont comes from OnDeviceCreate. A null sprite makes the font draw on its
                // own, clipped to the cleared status rectangle.
                defaultFont.DrawText((Sprite)null, drawString, rectangleArray[0], DrawTextFormat.None, ForeColor);
                //------------------------------------------------

                device.EndScene();

                // Device is available?
                if (IsDirect3dDeviceAvailable())
                {
                    // formTDAQ와는 달리 present을 하지 않으면 frame과 title bar가 화면에 보이지 않지만 강제로 하자니 속도가 너무 느리다.
                    if (!Utility.IsLayeredForm(ParentForm.Handle))
                    {
                        // On a normal parent window, Present copies the back buffer to the screen.
                        device.Present();
                    }
                    else
                    {                                       // if StripChart is a child of formBase
                        // For a layered parent, the rendered frame becomes the panel's background
                        // image instead. backgroundChanged is flagged, and graphics are
                        // initialized again with the result stored in graphicsReady.
                        backgroundChanged = true;
                        displayPanel.BackgroundImage = ImageExtractor(device);
                        graphicsReady = InitializeGraphics();
                    }
                }
            }
            catch
            {
            }
            // This release covers both the completed draw and any exception, because the catch
            // block above is empty and execution continues here.
            refreshMutex.ReleaseMutex();
        }

        /// <summary>
        /// StripChart의 Direct3DControl의 Device가 create,  Reset,  Lost, Disposing, Disposed 될 때 수행된다.
        /// </summary>

        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDeviceCreate(object sender, EventArgs e)
        {

            // The sender is the newly created device. Every font and Pool.Default vertex buffer
            // built below belongs to it and is disposed in OnDeviceDispose.
            Device device = (Device)sender;
            //------------------------------
            this.defaultFont = new Microsoft.DirectX.Direct3D.Font(
                device,
                TransDeltaY(this.m_DyTFont),                // int Height,
                TransDeltaX(this.m_DxTFont),                // int Width,
                FontWeight.Normal,                          // FontWeight Weight,
                0,                                          // int MipLevels,
                false,                                      // bool Italic,
                CharacterSet.Default,                       // CharacterSet CharacterSet,
                Precision.Default,                          // Precision OutputPrecision,
                FontQuality.NonAntiAliased,                 // FontQuality Quality,
                PitchAndFamily.DefaultPitch,                // PitchAndFamily PitchAndFamily,
                "Lucida Console"                            // string FaceName
            );

            // The small font is sized from m_DySFont and m_DxSFont through the same Trans
            // conversions as the title font, so both scale with the control.
            smallFont = new Microsoft.DirectX.Direct3D.Font(
                device,
                TransDeltaY(this.m_DySFont),                // int Height,
                TransDeltaX(this.m_DxSFont),                // int Width,
                FontWeight.Normal,                          // FontWeight Weight,
                0,                                          // int MipLevels,
                false,                                      // bool Italic,
                CharacterSet.Default,                       // CharacterSet CharacterSet,
                Precision.Default,                          // Precision OutputPrecision,
                FontQuality.NonAntiAliased,                 // FontQuality Quality,
                PitchAndFamily.DefaultPitch,                // PitchAndFamily PitchAndFamily,
                "Lucida Console"                            // string FaceName
            );

            // The bold menu font is sized with FixDeltaX and FixDeltaY, not the Trans conversions
            // used for the other two fonts.
            menuFont = new Microsoft.DirectX.Direct3D.Font(
                device,
                FixDeltaY(m_DyMFont),                       // int Height,
                FixDeltaX(m_DxMFont),                       // int Width,
                FontWeight.Bold,                            // FontWeight Weight,
                0,                                          // int MipLevels,
                false,                                      // bool Italic,
                CharacterSet.Default,                       // CharacterSet CharacterSet,
                Precision.Default,                          // Precision OutputPrecision,
                FontQuality.NonAntiAliased,                 // FontQuality Quality,
                PitchAndFamily.DefaultPitch,                // PitchAndFamily PitchAndFamily,
                "Lucida Console"                            // string FaceName
            );

            // All three fonts are Lucida Console, a monospaced face, so the width of one "G" gives
            // the advance of every character. The default font width is passed through PosDeltaX,
            // while the menu width stays in the units MeasureString returns.
            defaultFontGlyphWidth = PosDeltaX(defaultFont.MeasureString((Sprite)null, "G", DrawTextFormat.None, ForeColor).Width);
            menuFontGlyphFixWidth = menuFont.MeasureString((Sprite)null, "G", DrawTextFormat.None, ForeColor).Width;

            // Each vertex count is a fixed capacity in PositionColored vertices. Code that fills a
            // buffer must write no more than this, for example 400 vertices for the y-point grid.
            yPointListGrid = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 400, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            daqRunHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 10, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            daqPauseHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 18, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            daqStopHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 12, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            menuFadeCover = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 9, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            menuHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            menuBodyBorder = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 23, device, 0, CustomVertex.PositionColored.Format, Pool.Default); ;

            playerModeHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerRunHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 9, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerPauseHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 17, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerStopHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 11, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerBorder = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 5, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerProgress = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            playerCursor = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);

            timebase.autoHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);

            //------- for each lane ---------------
            for (int i = 0; i < maxLanes; i++)
            {
                // Every lane slot up to maxLanes gets its own border, grid, contrast and
                // auto-hotspot buffers, whether or not that lane is in use.
                laneGroup.lane[i].border = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 5, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                laneGroup.lane[i].xLineListGrid = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 200, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                laneGroup.lane[i].yLineListGrid = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 16, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                laneGroup.lane[i].contrastCover = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                laneGroup.lane[i].autoHotspot = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);

                // A label mesh is built only for lanes with a non-empty label. Other lanes keep
                // whatever labelMesh they already hold, and OnDeviceDispose checks for null before
                // disposing it.
                if (laneGroup.lane[i].label.Length > 0)
                {
                    // Builds a 3D text mesh from the channel-name editor's font with deviation 0.5
                    // and extrusion 0, which gives flat text geometry.
                    laneGroup.lane[i].labelMesh = Microsoft.DirectX.Direct3D.Mesh.TextFromFont(device, (System.Drawing.Font)channelNameEdit.Font, laneGroup.lane[i].label, 0.5f, 0.0f);
                }
            }

            //------- Draw Vertical Text for CenterAxis -----------
            String str = "0";
            // The array is replaced by the out argument of TextFromFont. gmf[0] receives the
            // metrics of the single glyph "0".
            GlyphMetricsFloat[] gmf = new GlyphMetricsFloat[str.Length];                        // get the dimensions for the font's text
            Mesh mesh = Microsoft.DirectX.Direct3D.Mesh.TextFromFont(device, (System.Drawing.Font)channelNameEdit.Font, str, 0.5f, 0.0f, out gmf);
            // The text is rotated 90 degrees about z to make it vertical. Dividing by the "0"
            // glyph's black-box width and height then scales that glyph to the small-font size,
            // with the Y scaling coefficient applied to x and the X coefficient to y.
            verticalTextWorld = Matrix.RotationAxis(new Vector3(0, 0, 1), (float)(Math.PI / 2)) * Matrix.Scaling(m_YScalingCoeficient * m_DxSFont / gmf[0].BlackBoxX, m_XScalingCoeficient * m_DySFont / gmf[0].BlackBoxY, 1);
            // M41 to M43 form the translation row of the matrix. They place the rotated text at x
            // = -1.05, just left of the normalized chart edge, and centred at y = 0.
            verticalTextWorld.M41 = -1.05f;
            verticalTextWorld.M42 = 0f;
            verticalTextWorld.M43 = 0f;
            // The mesh was built only to read the glyph metrics, so it is released immediately.
            mesh.Dispose();

            //------- for each marker ---------------
            for (int i = 0; i < maxMarkers; i++)
            {
                // Each marker slot gets a 120-vertex y trace and a 150-vertex x trace.
                markerGroup.marker[i].positionYTrace = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 120, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                markerGroup.marker[i].positionXTrace = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 150, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            }

            //------- for each channel ---------------
            for (int i = 0; i < maxChannels; i++)
            {
                channelGroup.channel[i].positionMarker = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 3, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                // Each channel keeps 4 vertices per on-screen sample in curData and 8 in
                // breakData. For example, a maxCountPerScreen of 1000 gives 4000 and 8000
                // vertices.
                channelGroup.channel[i].curData = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 4 * maxCountPerScreen, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                channelGroup.channel[i].breakData = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 8 * maxCountPerScreen, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
                // bufValue and bufIndex are managed arrays with the same length as curData, so
                // they are allocated again each time a device is created.
                channelGroup.channel[i].bufValue = new float[4 * maxCountPerScreen];
                channelGroup.channel[i].bufIndex = new int[4 * maxCountPerScreen];
            }

            //------- for mouse events ---------------
            lasso = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
        }

        /// <summary>
        /// Dispose 후에 호출된다.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDeviceReset(object sender, EventArgs e)
        {
            // Device.Reset cannot be given parameters through this override, so the device's
            // render state is set up here, after the reset.
            Device device = (Device)sender;
            //------------------------------
            // 아무 상속 정보도 없는 Microsoft.DirectX.Direct3D.Device device 이므로 override 파라미터 지정 방법이 없다. 
            // 따라서 Device.Reset을 하기전에 device 측에서 초기화를 통해 파라미터를 지정한다.

            device.RenderState.CullMode = Cull.None;
            // With lighting off, the per-vertex colours of the PositionColored buffers are drawn
            // as they are. The material and white ambient colour are still set on the device.
            device.RenderState.Lighting = false;
            device.Material = direct3dMaterial;

            device.RenderState.Ambient = Color.FromArgb(255, 255, 255, 255);
            // Point primitives are limited to between 1 and 2 pixels in size.
            device.RenderState.PointSizeMin = 1.0f;
            device.RenderState.PointSizeMax = 2.0f;

            // Blending stays off by default. The source-alpha and inverse-source-alpha factors are
            // preset, so code that enables AlphaBlendEnable gets standard transparency.
            device.RenderState.AlphaBlendEnable = false;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InvSourceAlpha;

            // The world matrix scales x and y by the coefficients and leaves z unchanged.
            device.Transform.World = Matrix.Scaling(m_XScalingCoeficient, m_YScalingCoeficient, 1.0f);                                                // world = 고유 좌표계 -> parameter.값 * 1/m_XScalingCoeficient, m_YScalingCoeficient = 정규화 좌표계

            // The camera sits at z = -2 on the axis, looks at the origin, and uses +y as up.
            device.Transform.View = Matrix.LookAtLH(                                                                // 월드 좌표계 -> 뷰 좌표계: 카메라는 z축 상에서 (0,0,-2) 점이 중심
                new Vector3(0f, 0f, -2.0f),                                                                                   // Camera 위치 (0f, 0f, -2.0f)
                new Vector3(0.0f, 0f, 0f),                                                                              // look at point
                new Vector3(0f, 1f, 0.0f));                                                                             // UpVector (0,1,0)

            // With a 60 degree field of view at distance 2, the visible half-height at z = 0 is 2
            // × tan(30°) ≈ 1.155. The ±1 normalized range therefore fits with a margin, and the
            // same holds in x because the aspect ratio is fixed at 1.
            device.Transform.Projection = Matrix.PerspectiveFovLH(                                                  // 뷰 좌표계 -> 투영 좌표계: 시야각, 종횡비, near, far
                       (float)(Math.PI / 3),                                                                        // 시야각
                       1.0f,                                                                                        // 종횡비
                       1f,                                                                                          // near
                       100f);                                                                                       // far

            // All buffers above are PositionColored, so this one vertex format serves every draw
            // call.
            device.VertexFormat = CustomVertex.PositionColored.Format;

            // Fonts get their device state back after the reset. The guards skip fonts that do not
            // exist yet or are already disposed.
            if (defaultFont != null && !defaultFont.Disposed) defaultFont.OnResetDevice();
            if (smallFont != null && !smallFont.Disposed) smallFont.OnResetDevice();
            if (menuFont != null && !menuFont.Disposed) menuFont.OnResetDevice();
        }

        /// <summary>
        /// DxForm라는 창에서 ReSet 메소드를 실향하기 전에 호출된다.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDeviceLost(object sender, EventArgs e)
        {
            // Fonts must release their device-dependent state before a reset, and OnResetDevice in
            // OnDeviceReset restores it.
            if (defaultFont != null && !defaultFont.Disposed) defaultFont.OnLostDevice();
            if (smallFont != null && !smallFont.Disposed) smallFont.OnLostDevice();
            if (menuFont != null && !menuFont.Disposed) menuFont.OnLostDevice();
        }

        /// <summary>
        /// Form이 Dispose되기 직전에 호출된다.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDeviceDispose(object sender, EventArgs e)
        {
            // Every dispose in this method is guarded by null and Disposed checks, so fonts and
            // buffers that were never created, or were disposed earlier, are skipped without
            // error.
            if (defaultFont != null && !defaultFont.Disposed) defaultFont.Dispose();
            if (smallFont != null && !smallFont.Disposed) smallFont.Dispose();
            if (menuFont != null && !menuFont.Disposed) menuFont.Dispose();
            //---------- 
            if (yPointListGrid != null && !yPointListGrid.Disposed) yPointListGrid.Dispose();
            // The transport hotspot buffers are released together with the grid buffer.
            if (daqRunHotspot != null && !daqRunHotspot.Disposed) daqRunHotspot.Dispose();
            if (daqPauseHotspot != null && !daqPauseHotspot.Disposed) daqPauseHotspot.Dispose();
            if (daqStopHotspot != null && !daqStopHotspot.Disposed) daqStopHotspot.Dispose();
            if (playerRunHotspot != null && !playerRunHotspot.Disposed) playerRunHotspot.Dispose();
            if (playerPauseHotspot != null && !playerPauseHotspot.Disposed) playerPauseHotspot.Dispose();
            if (playerStopHotspot != null && !playerStopHotspot.Disposed) playerStopHotspot.Dispose();

            // The menu cover, hotspot and border buffers are released here.
            if (menuFadeCover != null && !menuFadeCover.Disposed) menuFadeCover.Dispose();
            if (menuHotspot != null && !menuHotspot.Disposed) menuHotspot.Dispose();
            if (menuBodyBorder != null && !menuBodyBorder.Disposed) menuBodyBorder.Dispose();
            //---------- 
            if (playerModeHotspot != null && !playerModeHotspot.Disposed) playerModeHotspot.Dispose();
            // The player border, progress bar and cursor buffers are released here.
            if (playerBorder != null && !playerBorder.Disposed) playerBorder.Dispose();
            if (playerProgress != null && !playerProgress.Disposed) playerProgress.Dispose();
            if (playerCursor != null && !playerCursor.Disposed) playerCursor.Dispose();

            // The timebase auto hotspot is a single buffer, not one per lane.
            if (timebase.autoHotspot != null && !timebase.autoHotspot.Disposed) timebase.autoHotspot.Dispose();

            // This loop walks every lane slot up to maxLanes, matching the creation loop.
            for (int laneId = 0; laneId < maxLanes; laneId++)
            {
                if (laneGroup.lane[laneId].border != null && !laneGroup.lane[laneId].border.Disposed) laneGroup.lane[laneId].border.Dispose();
                if (laneGroup.lane[laneId].autoHotspot != null && !laneGroup.lane[laneId].autoHotspot.Disposed) laneGroup.lane[laneId].autoHotspot.Dispose();
                if (laneGroup.lane[laneId].contrastCover != null && !laneGroup.lane[laneId].contrastCover.Disposed) laneGroup.lane[laneId].contrastCover.Dispose();
                if (laneGroup.lane[laneId].xLineListGrid != null && !laneGroup.lane[laneId].xLineListGrid.Disposed) laneGroup.lane[laneId].xLineListGrid.Dispose();
                if (laneGroup.lane[laneId].yLineListGrid != null && !laneGroup.lane[laneId].yLineListGrid.Disposed) laneGroup.lane[laneId].yLineListGrid.Dispose();
                // labelMesh exists only for lanes that had a non-empty label when the device was
                // created, so the null check matters here.
                if (laneGroup.lane[laneId].labelMesh != null && !laneGroup.lane[laneId].labelMesh.Disposed) laneGroup.lane[laneId].labelMesh.Dispose();
            }

            //------- for each marker ---------------
            for (int i = 0; i < maxMarkers; i++)
            {
                // Both trace buffers of every marker slot are released.
                if (markerGroup.marker[i].positionYTrace != null && !markerGroup.marker[i].positionYTrace.Disposed) markerGroup.marker[i].positionYTrace.Dispose();
                if (markerGroup.marker[i].positionXTrace != null && !markerGroup.marker[i].positionXTrace.Disposed) markerGroup.marker[i].positionXTrace.Dispose();
            }

            //------- for each channel ---------------
            for (int i = 0; i < maxChannels; i++)
            {
                // Only the device buffers are disposed. The managed bufValue and bufIndex arrays
                // are left to the garbage collector.
                if (channelGroup.channel[i].curData != null && !channelGroup.channel[i].curData.Disposed) channelGroup.channel[i].curData.Dispose();
                if (channelGroup.channel[i].positionMarker != null && !channelGroup.channel[i].positionMarker.Disposed) channelGroup.channel[i].positionMarker.Dispose();
                if (channelGroup.channel[i].breakData != null && !channelGroup.channel[i].breakData.Disposed) channelGroup.channel[i].breakData.Dispose();
            }

            // The alarm point buffers are not created in OnDeviceCreate, but they are released
            // here along with the device.
            for (int id = 0; id < maxAlarms; id++)
            {
                if (alarmGroup.alarm[id].points != null && !alarmGroup.alarm[id].points.Disposed) alarmGroup.alarm[id].points.Dispose();
            }

            //------- for mouse events ---------------
            if (lasso != null && !lasso.Disposed)
            {
                // The lasso buffer used for mouse selection is the last resource released.
                lasso.Dispose();
            }
        }
    }
}
