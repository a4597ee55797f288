/*
 * Draws one frame of the function generator panel through a Direct3D device. It clears the
 * backbuffer and draws prebuilt vertex buffers for the contrast cover, border, run and stop
 * buttons, waveform area, zero line, the selected channel's trace and its enable button. It then
 * writes the status, channel and parameter rows as text. While laying out the rows it stores hit
 * rectangles for the arrows and edit fields on displayRectangles, on the channel's pattern and on
 * the timebase sweep, so input handling works from the geometry of the latest frame. Each row
 * first calls UpdateRectangle, which sets the shared rectangle field that the following DrawText
 * and hotspot arithmetic read, so those steps must stay in order. The frame ends with Present, or,
 * when the parent form is layered, by copying the image into the panel background and
 * reinitializing the graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
	public partial class FunctionGenerator : Controller, IOwner
	{
        /// <summary>
        /// Runs as the control's per-frame render override. All geometry and font drawing happens
        /// between BeginScene and EndScene, so every DrawPrimitives and DrawText call added here
        /// must stay inside that pair.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "default", Exclude = false, StripAfterObfuscation = false)]
        protected override void RenderGraphics()
        {
            // Returning here draws nothing and assigns no hotspot rectangle, so input handling
            // keeps the rectangles from the last frame that was drawn.
            if (!IsDirect3dDeviceAvailable())
                return;

            // Clear the backbuffer to the background color
            device.Clear(ClearFlags.Target, BackColor, 1.0f, 0);
            
            // BeginScene signals Direct3D that you are beginning to render
            device.BeginScene();

            // enable alpha blending for fading the contrast
            device.RenderState.AlphaBlendEnable = true;
            // The contrast cover is a quad of two triangles over vertices 0 to 5 of its buffer,
            // blended over the cleared background while alpha blending is on.
            device.SetStreamSource(0, contrastCover, 0);
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            // Blending is switched off right after the cover; leaving it on would blend every
            // later primitive as well.
            device.RenderState.AlphaBlendEnable = false;

            // Four line-strip segments join the first five vertices of the border buffer.
            device.SetStreamSource(0, displayBorder, 0);
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);

            // The run button buffer holds its outline at vertices 0 to 4 and its symbol from
            // vertex 5 on, so one stream source serves three draw calls.
            device.SetStreamSource(0, daqRunHotspot, 0);	    
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);

            // Three segments over vertices 5 to 8, then one filled triangle over vertices 5 to 7
            // of the same buffer.
            device.DrawPrimitives(PrimitiveType.LineStrip, 5, 3);
            device.DrawPrimitives(PrimitiveType.TriangleList, 5, 1);

            // Same layout as the run button: outline at vertices 0 to 4, symbol from vertex 5.
            device.SetStreamSource(0, daqStopHotspot, 0);	    
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);

            // The stop symbol uses five segments over vertices 5 to 10, then two triangles over
            // the same six vertices.
            device.DrawPrimitives(PrimitiveType.LineStrip, 5, 5);
            device.DrawPrimitives(PrimitiveType.TriangleList, 5, 2);
            
            // The switch reads one copy of activeStatus, so the label comes from a single value;
            // the DAQ init check further down still reads activeStatus itself.
            activeStatusClone = activeStatus;
            switch (activeStatusClone)
            {
                // Only Stopped shows "Stopped"; Paused, Started and any other value all fall
                // through to "Running".
                case ActiveStatus.Stopped:
                    drawString = "Stopped";
                    break;

                case ActiveStatus.Paused:
                case ActiveStatus.Started:
                default:
                    drawString = "Running";
                    break;
            }
            // The state label sits one font height above 0.85 in the panel's transformed
            // coordinates, left-aligned from x = -0.84 over 1.2 units of width.
            UpdateRectangle(TransformedX(-0.84f), TransformedY(0.85f + m_DyTFont), TransDeltaX(1.2f), TransDeltaY(m_DyTFont));
            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, ForeColor);

            // This rectangle spans the full width, from x = -1 over 2 units, and serves both the
            // left-aligned wait message and the right-aligned rate text.
            UpdateRectangle(TransformedX(-1f), TransformedY(1.125f + m_DyTFont/2), TransDeltaX(2f), TransDeltaY(m_DyTFont));
            if (daqGenerator == DaqGenerator.Internal)
            {
                // With the internal generator running but the DAQ module not yet initialized, the
                // wait message replaces the rate; once Initialized is true, or while stopped, the
                // rate is shown instead.
                if (activeStatus != ActiveStatus.Stopped && !daqSettings.moduleClone.Initialized)
                {
                    drawString = "Init DAQ device. Please wait...";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, ForeColor);
                }
                else
                {
                    // MeasureString formats scanRate with the "Hz" unit, padded to eight
                    // characters so the right-aligned text keeps a steady width; the enum name of
                    // daqGenerator follows in parentheses.
                    drawString = "DAQ Rate: " + Utility.MeasureString(scanRate, "Hz").PadLeft(8) + " (" + daqGenerator.ToString() + ")";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                }
            }
            else
            {
                // Other generator sources show the rate in every run state.
                drawString = "DAQ Rate: " + Utility.MeasureString(scanRate, "Hz").PadLeft(8) + " (" + daqGenerator.ToString() + ")";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
            }

            // Parameter rows end half a glyph before the right edge. Their text is right-aligned,
            // so the trailing " ▲▼" falls on the arrow cells computed next.
            UpdateRectangle(TransformedX(-1f), TransformedY(0.85f + m_DyTFont), TransDeltaX(2 - defaultFontGlyphWidth/2), TransDeltaY(m_DyTFont));
            // The arrow column starts at 23/24 of the row width and each arrow is 1/48 wide; for a
            // 480-pixel row the up arrow covers X+460 to X+470 and the down arrow starts one pixel
            // later at X+471.
            int x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
            displayRectangles.channelNumberUpArrow = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            displayRectangles.channelNumberDownArrow = new Rectangle(displayRectangles.channelNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            // The channel index is formatted with invariant culture as "CH0", "CH1" and so on,
            // padded to nine characters before the arrows.
            drawString = "CHANNEL   :" + string.Format(CultureInfo.InvariantCulture, "CH{0}", channelItemClone).PadLeft(9) + " ▲▼";
            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            // Faded arrows are drawn as overlays on the text just written. With hotspots enabled,
            // only an arrow whose limit is reached is faded.
            if (hotspotEnabled)
            {
                // numberOfChannelsClone - 1 is the highest channel index; with 4 channels, channel
                // 3 is the top.
                if (channelItemClone >= channelGroup.numberOfChannelsClone - 1)
                {
                    // The whole "▲▼" is redrawn faded, then "▼" is redrawn in ForeColor over the
                    // last right-aligned cell, leaving only the up arrow dim.
                    drawString = "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    drawString = "▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                }
                // At channel 0 only the down arrow is redrawn faded. With a single channel both
                // conditions hold and both arrows end up faded.
                if (channelItemClone <= 0)
                {
                    drawString = "▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                }
            }
            else
            {
                // With hotspots disabled both arrows are faded, whatever the channel.
                drawString = "▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
            }

            // waveform graph
            device.SetStreamSource(0, patternDisplay, 0);
            // The waveform area background is a two-triangle quad from the first six vertices of
            // patternDisplay.
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            
            device.SetStreamSource(0, zeroPosition, 0);
            // The zero line is likewise a two-triangle quad.
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);

            // update the position values of the waveform display and draw it
            device.SetStreamSource(0, channelGroup.channel[channelItemClone].curData, 0);
            // A line strip of vertsDataLength - 1 segments joins vertsDataLength vertices of the
            // channel's curData; 500 vertices give 499 segments.
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, vertsDataLength-1);

            device.SetStreamSource(0, channelGroup.channel[channelItemClone].enableHotspot, 0);
            // Five segments over vertices 0 to 5 outline the enable button.
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
			
            // color alias the enable toggle button
            UpdateRectangle(TransformedX(-(0.89f + defaultFontGlyphWidth / 2)), TransformedY(0.525f + m_DyTFont / 2), TransDeltaX(1f), TransDeltaY(m_DyTFont));
            
            // The "E" label uses the channel color when the channel is enabled and BackColor
            // otherwise.
            drawString = "E";
            // When enabled, the filled button quad is drawn from enableHotspot, which is still the
            // bound stream source, reading its vertices 0 to 5 as two triangles.
            if (channelGroup.channel[channelItemClone].enabled)
            {
                // draw the rectangle to simulate the enable button being pressed
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, channelGroup.channel[channelItemClone].color);
            }
            else
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);            

            // The status word sits to the right of the button, from x = -0.84, on the same row as
            // the "E".
            UpdateRectangle(TransformedX(-0.84f), TransformedY(0.525f + m_DyTFont / 2), TransDeltaX(1f), TransDeltaY(m_DyTFont));
            if (channelGroup.channel[channelItemClone].enabled)
                drawString = "Enabled";
            else
                drawString = "Disabled";
            // Both "Enabled" and "Disabled" are drawn in BackColor; only the "E" and the filled
            // quad change with the state.
            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);

            // output to DAQ device indicator
            if (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat)
            {
                // scanPerCh is the number of DAQ scans per waveform cycle for the selected
                // channel, truncated to an int.
                int scanPerCh;
                // With the sweep off it is scanRate divided by the base frequency: 1000 Hz over
                // 150 Hz gives 6.67, truncated to 6. With a sweep on, defaultScansPerCycle is used
                // instead.
                if (timebase.sweep.sweepMode == SweepMode.Off)
                    scanPerCh = (int)(scanRate / timebase.frequency);
                else
                    scanPerCh = (int)defaultScansPerCycle;
                // In the Professional edition the count is divided, in integer arithmetic, by the
                // integer value of the multiplier enum.
                if (m_edition == Edition.Professional)
                    scanPerCh = scanPerCh / (int)channelGroup.channel[channelItemClone].pattern.multiplier;

                // A missing arbitrary data set takes priority over the rate checks: it shows "NO
                // ARB DATA" with a warning sign and no sample count.
                if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Arbitrary && channelGroup.channel[channelItemClone].pattern.arbitraryData == null)
                {
                    // The warning sign is one triangle from the first three vertices of
                    // warningSign; the "!" is written over it in the channel color.
                    device.SetStreamSource(0, warningSign, 0);
                    device.DrawPrimitives(PrimitiveType.TriangleList, 0, 1);
                    UpdateRectangle(TransformedX(-(0.886f + defaultFontGlyphWidth / 2)), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                    drawString = "!";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, channelGroup.channel[channelItemClone].color);

                    UpdateRectangle(TransformedX(-0.84f), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                    drawString = "NO ARB DATA";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);
                }
                else if (scanPerCh < 10 && channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Square && channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Pulse)
                {
                    device.SetStreamSource(0, warningSign, 0);
                    device.DrawPrimitives(PrimitiveType.TriangleList, 0, 1);
                    UpdateRectangle(TransformedX(-(0.886f + defaultFontGlyphWidth / 2)), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                    drawString = "!";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, channelGroup.channel[channelItemClone].color);

                    UpdateRectangle(TransformedX(-0.84f), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                    drawString = "ALIAS EFFECT";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);
                }
                else
                {
                    // From 10 to 99 scans the warning sign is drawn but the count is still shown,
                    // so 50 scans gives the sign plus "   50 samples/cycle". Square and Pulse
                    // never get the sign from either threshold.
                    if (scanPerCh < 100 && channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Square && channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Pulse)
                    {
                        device.SetStreamSource(0, warningSign, 0);
                        device.DrawPrimitives(PrimitiveType.TriangleList, 0, 1);
                        UpdateRectangle(TransformedX(-(0.886f + defaultFontGlyphWidth / 2)), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                        drawString = "!";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, channelGroup.channel[channelItemClone].color);
                    }

                    // The count starts two glyph widths left of the usual -0.84, so the
                    // five-character padded number plus " samples/cycle" fits.
                    UpdateRectangle(TransformedX(-0.84f - 2 * defaultFontGlyphWidth), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                    drawString = string.Format(CultureInfo.InvariantCulture, "{0}", scanPerCh).PadLeft(5) + " samples/cycle";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);
                }
            }
            else
            {
                UpdateRectangle(TransformedX(-0.84f - 2 * defaultFontGlyphWidth), TransformedY(-0.45f), TransDeltaX(1f), TransDeltaY(m_DyTFont));
                // Same layout as the count above, using defaultScansPerCycle truncated to an int.
                drawString = string.Format(CultureInfo.InvariantCulture, "{0}", (int)defaultScansPerCycle).PadLeft(5) + " samples/cycle";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);
            }

            // vertsColor blends the channel color with the background at 0.5 and is the faded
            // color for rows drawn in the channel color. Rows drawn in ForeColor fade with
            // basicFadeColor instead.
            vertsColor = Utility.ColorBlending(0.5f, channelGroup.channel[channelItemClone].color, BackColor);

            // The pattern row and the six rows below it are 0.2 units apart, from 0.65 down to
            // -0.55, each spanning the full width less half a glyph.
            UpdateRectangle(TransformedX(-1f), TransformedY(0.65f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            // Only the Professional edition assigns pattern arrow hotspots here. The basic edition
            // writes fixed, faded text.
            if (m_edition == Edition.Professional)
            {
                x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                // Same 23/24 column and 1/48 widths as the channel arrows. The rectangles are
                // stored on the channel's pattern object.
                channelGroup.channel[channelItemClone].pattern.patternUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                channelGroup.channel[channelItemClone].pattern.patternDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.patternUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                // The enum name, such as "Sine", is padded to nine characters.
                drawString = "PATTERN   :" + channelGroup.channel[channelItemClone].pattern.patternType.ToString().PadLeft(9) + " ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);


                if (hotspotEnabled)
                {
                    // This relies on the order of PatternType: Flat is the lowest value and Arbitrary
                    // the highest, so they mark the ends of the pattern cycle. Reordering the enum
                    // would move the faded arrows.
                    if (channelGroup.channel[channelItemClone].pattern.patternType >= PatternType.Arbitrary)
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    }
                    // When the pattern is both at or above Arbitrary and at or below Flat, which
                    // the enum order rules out, both overlays would run.
                    if (channelGroup.channel[channelItemClone].pattern.patternType <= PatternType.Flat)
                    {
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
                else
                {
                    drawString = "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
            }
            else
            {
                // The basic edition always reports a Sine pattern, drawn faded.
                drawString = "PATTERN   :     Sine ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            UpdateRectangle(TransformedX(-1f), TransformedY(0.45f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
            // Amplitude arrow rectangles are assigned in both editions.
            channelGroup.channel[channelItemClone].pattern.amplitudeUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            channelGroup.channel[channelItemClone].pattern.amplitudeDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.amplitudeUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
            // The edit field starts at 3/4 of the row and is ten arrow widths wide; for a
            // 480-pixel row it spans X+360 to X+460, ending where the up arrow begins.
            channelGroup.channel[channelItemClone].pattern.AmplitudeEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);

            // The amplitude is formatted with the channel's own units and padded to nine
            // characters.
            drawString = "AMPLITUDE :" + Utility.MeasureString(channelGroup.channel[channelItemClone].pattern.amplitude, channelGroup.channel[channelItemClone].units).PadLeft(9) + " ▲▼";
            // For Flat patterns the row is drawn faded with no separate arrow fading, though its
            // hotspot rectangles were still assigned above.
            if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
            {
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }
            else
            {
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                if (hotspotEnabled)
                {
                    // The upper bound comes from the selected channel's DAQ range entry.
                    if (channelGroup.channel[channelItemClone].pattern.amplitude >= daqChannelRanges[channelItemClone].upperLimit)
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    }
                    // The lower bound is fixed at zero rather than taken from the range's
                    // lowerLimit.
                    if (channelGroup.channel[channelItemClone].pattern.amplitude <= 0.0)
                    {
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
                else
                {
                    drawString = "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
            }

            UpdateRectangle(TransformedX(-1f), TransformedY(0.25f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
            // DC level is never faded by pattern type and gets hotspots in both editions.
            channelGroup.channel[channelItemClone].pattern.dcLevelUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            channelGroup.channel[channelItemClone].pattern.dcLevelDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.dcLevelUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
            x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
            channelGroup.channel[channelItemClone].pattern.dcLevelEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);

            drawString = "DC LEVEL  :" + Utility.MeasureString(channelGroup.channel[channelItemClone].pattern.dcLevel, channelGroup.channel[channelItemClone].units).PadLeft(9) + " ▲▼";
            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
            if (hotspotEnabled)
            {
                // Unlike amplitude, both ends use the channel range: upperLimit here, lowerLimit
                // below.
                if (channelGroup.channel[channelItemClone].pattern.dcLevel >= daqChannelRanges[channelItemClone].upperLimit)
                {
                    drawString = "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    drawString = "▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                }
                if (channelGroup.channel[channelItemClone].pattern.dcLevel <= daqChannelRanges[channelItemClone].lowerLimit)
                {
                    drawString = "▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
            }
            else
            {
                drawString = "▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            UpdateRectangle(TransformedX(-1f), TransformedY(0.05f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            if (m_edition == Edition.Professional)
            {
                x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.phaseUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                channelGroup.channel[channelItemClone].pattern.phaseDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.phaseUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.phaseEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                // Phase is shown in degrees, padded to nine characters.
                drawString = "PHASE     :" + Utility.MeasureString(channelGroup.channel[channelItemClone].pattern.phaseDegree, "º").PadLeft(9) + " ▲▼";
                // Random and Flat patterns draw the phase row faded, with no arrow overlays.
                if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
                else
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    if (hotspotEnabled)
                    {
                        // Arrow fading treats -360 and 360 degrees as the phase bounds.
                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree >= 360.0)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                        }
                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree <= -360.0)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
            }
            else
            {
                // The basic edition shows a fixed zero phase.
                drawString = "PHASE     :     0.00 ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            UpdateRectangle(TransformedX(-1f), TransformedY(-0.15f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            if (m_edition == Edition.Professional)
            {
                x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.dutyCycleUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                channelGroup.channel[channelItemClone].pattern.dutyCycleDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.dutyCycleUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.dutyCycleEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                drawString = "DUTY CYCLE:" + Utility.MeasureString(channelGroup.channel[channelItemClone].pattern.dutyCyclePercent, "%").PadLeft(9) + " ▲▼";
                // Duty cycle is faded for Ramp, Arbitrary, Random and Flat, so it is live only for
                // the other pattern types.
                if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Ramp || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Arbitrary ||
                    channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
                else
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    if (hotspotEnabled)
                    {
                        // The duty cycle percentage is bounded by 0 and 100 for fading.
                        if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent >= 100.0)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                        }
                        if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent <= 0.0)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
            }
            else
            {
                drawString = "DUTY CYCLE:     0.00 ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            UpdateRectangle(TransformedX(-1f), TransformedY(-0.35f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            if (m_edition == Edition.Professional)
            {
                x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                // Multiplier gets arrow rectangles but no edit rectangle, so it can only be
                // stepped.
                channelGroup.channel[channelItemClone].pattern.multiplierUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                channelGroup.channel[channelItemClone].pattern.multiplierDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.multiplierUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                // Shows the enum name, such as "X1", padded to nine characters.
                drawString = "MULTIPLIER:" + channelGroup.channel[channelItemClone].pattern.multiplier.ToString().PadLeft(9) + " ▲▼";
                if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
                else
                {
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    if (hotspotEnabled)
                    {
                        // Fading treats X1 and X10 as the lowest and highest Multiplier values,
                        // relying on the enum order.
                        if (channelGroup.channel[channelItemClone].pattern.multiplier >= Multiplier.X10)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                        }
                        if (channelGroup.channel[channelItemClone].pattern.multiplier <= Multiplier.X1)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
            }
            else
            {
                drawString = "MULTIPLIER:       X1 ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            // Gate ratio is not faded for any pattern type.
            UpdateRectangle(TransformedX(-1f), TransformedY(-0.55f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
            if (m_edition == Edition.Professional)
            {
                x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.gateRatioUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                channelGroup.channel[channelItemClone].pattern.gateRatioDownArrowHotspotRect = new Rectangle(channelGroup.channel[channelItemClone].pattern.gateRatioUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                channelGroup.channel[channelItemClone].pattern.gateRatioEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                drawString = "GATE RATIO:" + Utility.MeasureString(channelGroup.channel[channelItemClone].pattern.gateRatioPercent, "%").PadLeft(9) + " ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                if (hotspotEnabled)
                {
                    // The gate ratio percentage is bounded by 0 and 100 for fading.
                    if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent >= 100.0)
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItemClone].color);
                    }
                    if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent <= 0.0)
                    {
                        drawString = "▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                    }
                }
                else
                {
                    drawString = "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
                }
            }
            else
            {
                // The basic edition shows a fixed 100% gate ratio.
                drawString = "GATE RATIO:     100% ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, vertsColor);
            }

            // Sweep Frequency Mode
            if (m_edition == Edition.Professional)
            {
                // The sweep rows on the left are left-aligned and measured in font character cells
                // rather than in fractions of the width.
                UpdateRectangle(TransformedX(-1f), TransformedY(-0.85f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                // defaultFont.Description.Width is taken as the width of one character cell.
                x = defaultFont.Description.Width;
                // "SWEEP MODE:" is 11 characters and the mode is padded to 8, so the space sits at
                // cell 19, "▲" at cell 20 and "▼" at cell 21. The up hotspot therefore starts 20
                // cells in and is one cell wide.
                x = rectangle.X + 20 * x;
                timebase.sweep.sweepModeUpArrowHotspotRect = new Rectangle(x, rectangle.Y, defaultFont.Description.Width, rectangle.Height);
                // The down hotspot starts one pixel after the up hotspot and uses 1/47 of the row
                // width.
                timebase.sweep.sweepModeDownArrowHotspotRect = new Rectangle(timebase.sweep.sweepModeUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 47, rectangle.Height);
                // Only the first three letters of the mode name are shown, for example "Off".
                drawString = "SWEEP MODE:" + timebase.sweep.sweepMode.ToString().Substring(0, 3).PadLeft(8) + " ▲▼";

                // Random and Flat patterns draw the sweep rows in basicFadeColor.
                if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                else
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, ForeColor);

                if (hotspotEnabled)
                {
                    // This relies on SweepMode ordering, with Off as the lowest and Exponential as the
                    // highest value.
                    if (timebase.sweep.sweepMode >= SweepMode.Exponential)
                    {
                        // Twenty spaces push the faded "▲" to cell 20, over the up arrow, and the
                        // trailing space leaves the down arrow as drawn. Left-aligned rows place
                        // overlays by padding, where the right-aligned rows use the "▼" redraw.
                        drawString = new string(' ', 20) + "▲ ";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                    }
                    if (timebase.sweep.sweepMode <= SweepMode.Off)
                    {
                        // A space before "▼" places the faded down arrow at cell 21.
                        drawString = new string(' ', 20) + " ▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                    }
                }
                else
                {
                    drawString = new string(' ', 20) + "▲▼";
                    defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                }

                // With a sweep on, the -0.85 and -1.05 rows each carry two fields: sweep mode and
                // sweep time on the left, and start and end frequency right-aligned. With it off,
                // only the base frequency joins the mode row.
                if (timebase.sweep.sweepMode != SweepMode.Off)
                {
                    // Sweep Time
                    UpdateRectangle(TransformedX(-1f), TransformedY(-1.05f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                    x = defaultFont.Description.Width;
                    x = rectangle.X + 20 * x;
                    // Same cell layout as the mode row: "SWEEP TIME:" plus an eight-character
                    // value puts the arrows at cells 20 and 21.
                    timebase.sweep.sweepTimeUpArrowHotspotRect = new Rectangle(x, rectangle.Y, defaultFont.Description.Width, rectangle.Height);
                    timebase.sweep.sweepTimeDownArrowHotspotRect = new Rectangle(timebase.sweep.sweepTimeUpArrowHotspotRect.Right + 1, rectangle.Y, defaultFont.Description.Width, rectangle.Height);
                    // Splitting the row into 47 cells, the edit field covers cells 11 through 18,
                    // which is the eight-character value right after the label.
                    x = rectangle.X + (int)((11.0f / 47.0f) * rectangle.Width);
                    timebase.sweep.sweepTimeEditRect = new Rectangle(x, rectangle.Y, 8 * (rectangle.Width / 47), rectangle.Height);
                    drawString = "SWEEP TIME:" + Utility.MeasureString(timebase.sweep.sweepTime, "s").PadLeft(8) + " ▲▼";
                    if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                    else
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, ForeColor);

                    if (hotspotEnabled)
                    {
                        // Sweep time is bounded by 0.1 and 100 seconds for fading.
                        if (timebase.sweep.sweepTime >= 100.0)
                        {
                            drawString = new string(' ', 20) + "▲ ";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                        }
                        // 0.1f widens to a double just above 0.1, so a stored value of exactly 0.1
                        // still counts as the minimum.
                        if (timebase.sweep.sweepTime <= 0.1f)
                        {
                            drawString = new string(' ', 20) + " ▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                        }
                    }
                    else
                    {
                        drawString = new string(' ', 20) + "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
                    }

                    // Start Frequency
                    UpdateRectangle(TransformedX(-1f), TransformedY(-0.85f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                    // Start frequency shares the -0.85 row with sweep mode but uses the
                    // right-aligned 23/24 arrow layout.
                    x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                    timebase.sweep.startFrequencyUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    timebase.sweep.startFrequencyDownArrowHotspotRect = new Rectangle(timebase.sweep.startFrequencyUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                    timebase.sweep.startFrequencyEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                    drawString = "START FRQ :" + Utility.MeasureString(timebase.sweep.startFrequency, "Hz").PadLeft(9) + " ▲▼";
                    if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    else
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

                    if (hotspotEnabled)
                    {
                        // The upper bound is maxWaveformFrequency and the lower bound is 0.1 Hz.
                        // The end and base frequency rows use the same bounds.
                        if (timebase.sweep.startFrequency >= maxWaveformFrequency)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                        }
                        if (timebase.sweep.startFrequency <= 0.1f)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    }

                    // End Frequency
                    UpdateRectangle(TransformedX(-1f), TransformedY(-1.05f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                    // End frequency mirrors the start frequency row, placed on the -1.05 row
                    // beside sweep time.
                    x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                    timebase.sweep.endFrequencyUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    timebase.sweep.endFrequencyDownArrowHotspotRect = new Rectangle(timebase.sweep.endFrequencyUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                    timebase.sweep.endFrequencyEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                    drawString = "END FRQ   :" + Utility.MeasureString(timebase.sweep.endFrequency, "Hz").PadLeft(9) + " ▲▼";
                    if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    else
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

                    if (hotspotEnabled)
                    {
                        if (timebase.sweep.endFrequency >= maxWaveformFrequency)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                        }
                        if (timebase.sweep.endFrequency <= 0.1f)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    }
                }
                else
                {
                    // Base Frequency
                    UpdateRectangle(TransformedX(-1f), TransformedY(-0.85f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                    x = rectangle.X + (int)((23.0f / 24.0f) * rectangle.Width);
                    timebase.sweep.baseFrequencyUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    timebase.sweep.baseFrequencyDownArrowHotspotRect = new Rectangle(timebase.sweep.baseFrequencyUpArrowHotspotRect.Right + 1, rectangle.Y, rectangle.Width / 48, rectangle.Height);
                    x = rectangle.X + (int)((3.0 / 4.0) * rectangle.Width);
                    timebase.sweep.baseFrequencyEditRect = new Rectangle(x, rectangle.Y, 10 * (rectangle.Width / 48), rectangle.Height);
                    // The base row shows timebase.frequency, the value that scanPerCh divides by
                    // when the sweep is off. Its rectangles are still stored on timebase.sweep.
                    drawString = "BASE FRQ  :" + Utility.MeasureString(timebase.frequency, "Hz").PadLeft(9) + " ▲▼";
                    if (channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Random || channelGroup.channel[channelItemClone].pattern.patternType == PatternType.Flat)
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    else
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                    if (hotspotEnabled)
                    {
                        if (timebase.frequency >= maxWaveformFrequency)
                        {
                            drawString = "▲▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
                        }
                        if (timebase.frequency <= 0.1f)
                        {
                            drawString = "▼";
                            defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                        }
                    }
                    else
                    {
                        drawString = "▲▼";
                        defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor);
                    }
                }
            }
            else // lite version does not support sweep frequency function
            {
                // In the basic edition the sweep mode arrows get no hotspot rectangles, like the
                // other Pro rows, so they cannot turn a sweep on. The row itself is always drawn
                // faded as "Off".
                UpdateRectangle(TransformedX(-1f), TransformedY(-0.85f), TransDeltaX(2 - defaultFontGlyphWidth / 2), TransDeltaY(m_DyTFont));
                drawString = "SWEEP MODE:     Off ▲▼";
                defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor);
            }

            // End rendering
            device.EndScene();

            // Availability is checked again after EndScene, so the frame is neither presented nor
            // copied when the check fails at this point.
            if (!IsDirect3dDeviceAvailable())
                return;

            // For a parent form that is not layered, the backbuffer is shown directly with
            // Present.
            if (!Utility.IsLayeredForm(ParentForm.Handle))
            {
                device.Present();
            }
            else
            {
                // For a layered form the image is captured from the device with ImageExtractor and
                // set as the panel background, with backgroundChanged flagging it.
                // InitializeGraphics then runs again and stores its result in graphicsReady; the
                // capture has to come before that call.
                backgroundChanged = true;
                displayPanel.BackgroundImage = ImageExtractor(device);
                graphicsReady = InitializeGraphics();
            }
        }
	}
}
