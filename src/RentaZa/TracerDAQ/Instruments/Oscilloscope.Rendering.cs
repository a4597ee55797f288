/*
 * Draws one complete frame of the oscilloscope screen through a Direct3D device. It first draws
 * the stored reference traces, the live channel traces and the math trace. Over these come
 * translucent covers, channel labels and hotspot boxes, timebase and status text, the dotted and
 * solid graticule, markers, run/stop buttons and, when a page is open, the settings menu. Layering
 * follows call order, so anything drawn later lands over what is already in the back buffer. While
 * laying out text, the method stores screen rectangles into the channels, the timebase and
 * menuRectangles, so those fields describe the most recently drawn frame. UpdateRectangle sets the
 * shared rectangle field that the next DrawText call and hotspot assignment read, and drawString
 * and vertsColor are scratch values overwritten before each use.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using Point = System.Drawing.Point;
using Device = Microsoft.DirectX.Direct3D.Device;
#region File Notes ###########################################################
//
//  This program is a digital storage oscilloscope (DSO) front-end written in 
//  C# (C Sharp).  
//
#endregion

namespace RentaZa.TracerDAQ.Instruments
{
// ReSharper disable InconsistentNaming
  public partial class Oscilloscope : Graph, IOwner
// ReSharper restore InconsistentNaming
  {
    #region Methods ////////////////////////////////////////////////////////

    /// <summary>
    /// Returns before touching the device when IsDirect3dDeviceAvailable reports false, so
    /// BeginScene is never reached in that case. Clear targets only the colour buffer, filling it
    /// with BackColor, and no depth buffer is cleared. Stacking order therefore comes solely from
    /// the order of the draw calls below, and moving any element earlier or later in this method
    /// changes what covers what.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
    protected override void RenderGraphics()
    {
      //  Verify that the device is available.
      if (IsDirect3dDeviceAvailable() == false)
        return;

      //  Clear the back buffer to the background color.  
      device.Clear(ClearFlags.Target, BackColor, 1.0f, 0);

      //  Required to start rendering.
      device.BeginScene();

      //  Draw Waveform's.
      for (var channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
        if (channelGroup.channel[channelIndex].enabled)
        {
          //  REFERENCE WAVEFORM ///////////////////////////////////////////////
          if (Instrument.m_edition == Edition.Professional &&
              channelGroup.channel[channelIndex].refLength > 0 &&
              channelGroup.channel[channelIndex].recall)
          {
            // A stored reference trace is drawn only in the Professional edition, with recall on
            // and a non-zero refLength. The three style checks are separate ifs, but plotStyle
            // holds one value, so at most one matches. A style other than Solid, Dots and Dashed
            // draws nothing.
            device.SetStreamSource(0, channelGroup.channel[channelIndex].refData, 0);
            if (channelGroup.channel[channelIndex].refPlotStyle == PlotStyle.Solid)
              device.DrawPrimitives(PrimitiveType.LineStrip, 0, channelGroup.channel[channelIndex].refLength);
            if (channelGroup.channel[channelIndex].refPlotStyle == PlotStyle.Dots)
              device.DrawPrimitives(PrimitiveType.PointList, 0, channelGroup.channel[channelIndex].refLength);
            if (channelGroup.channel[channelIndex].refPlotStyle == PlotStyle.Dashed)
            {
              // Dashed is produced with a LineList. Consecutive vertex pairs (0,1), (2,3) and so
              // on become separate segments, and the gaps between pairs read as dashes. With
              // refLength 10 that is 5 segments over vertices 0–9. An odd 11 also gives 5 through
              // integer division, leaving the last vertex out. Below 4 vertices a plain strip is
              // drawn instead.
              if (channelGroup.channel[channelIndex].refLength < 4)
                device.DrawPrimitives(PrimitiveType.LineStrip, 0, channelGroup.channel[channelIndex].refLength);
              else
                device.DrawPrimitives(PrimitiveType.LineList, 0, channelGroup.channel[channelIndex].refLength/2);
            }
          }

          //  ACTIVE WAVEFORM //////////////////////////////////////////////////
          if (vertsDataLength > 0)
          {
            // The live trace count is the shared vertsDataLength, not a per-channel value, so
            // every enabled channel draws the same number of vertices from its own curData buffer.
            // Unlike the reference trace, this path has no edition check. Its dashed branch
            // follows the same pairing and fewer-than-4 rule as the reference trace.
            device.SetStreamSource(0, channelGroup.channel[channelIndex].curData, 0);
            if (channelGroup.channel[channelIndex].plotStyle == PlotStyle.Solid)
              device.DrawPrimitives(PrimitiveType.LineStrip, 0, vertsDataLength);
            if (channelGroup.channel[channelIndex].plotStyle == PlotStyle.Dots)
              device.DrawPrimitives(PrimitiveType.PointList, 0, vertsDataLength);
            if (channelGroup.channel[channelIndex].plotStyle == PlotStyle.Dashed)
            {
              if (vertsDataLength < 4)
                device.DrawPrimitives(PrimitiveType.LineStrip, 0, vertsDataLength);
              else
                device.DrawPrimitives(PrimitiveType.LineList, 0, vertsDataLength/2);
            }
          }
        }

      // The math trace needs the Professional edition, its enabled flag and the same
      // vertsDataLength the channels use. It is drawn after the channel loop, so it sits over
      // every channel trace.
      if (Instrument.m_edition == Edition.Professional &&
          mathChannel.enabled &&
          vertsDataLength > 0)
      {
        device.SetStreamSource(0, mathChannel.curData, 0);
        if (mathChannel.plotStyle == PlotStyle.Solid)
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, vertsDataLength);
        if (mathChannel.plotStyle == PlotStyle.Dots)
          device.DrawPrimitives(PrimitiveType.PointList, 0, vertsDataLength);
        if (mathChannel.plotStyle == PlotStyle.Dashed)
        {
          if (vertsDataLength < 4)
            device.DrawPrimitives(PrimitiveType.LineStrip, 0, vertsDataLength);
          else
            device.DrawPrimitives(PrimitiveType.LineList, 0, vertsDataLength/2);
        }
      }
      //  Fade the background image that is a static representation of the display end of a trigger 
      //  or a marker measurement hold..
      device.RenderState.AlphaBlendEnable = true;
      // Blending is switched on just before this choice, so the cover quad mixes with the traces
      // already drawn. The trigger fade is chosen when VerifyOrigTrigConditions returns false
      // outside Auto trigger mode, and only otherwise can the marker fade appear. Each cover is
      // one quad: a TriangleList of two triangles reading six vertices from the start of its
      // buffer.
      if (VerifyOrigTrigConditions() == false && triggerMode != TriggerMode.Auto)
      {
        device.SetStreamSource(0, trigFadeCover, 0);
        device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
        // This branch turns blending off itself. The marker branch relies on the unconditional
        // reset after the if/else.
        device.RenderState.AlphaBlendEnable = false;
      }
      else if (selectionClone >= Selection.Marker0 && selectionClone < Selection.Marker0 + maxMarkers)
      {
        // The marker cover needs a marker selection, from Marker0 up to Marker0 + maxMarkers − 1
        // (Marker0 and Marker0 + 1 when maxMarkers is 2). It also needs at least one enabled
        // channel with measure set, and this loop only searches for such a channel.
        for (var channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
          if (channelGroup.channel[channelIndex].enabled &&
              channelGroup.channel[channelIndex].measure)
          {
            device.SetStreamSource(0, markFadeCover, 0);
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            // Stopping at the first match keeps the cover to a single draw. With blending on, each
            // extra pass over the same quad would blend it in again and change the result.
            break;
          }
      }
      // Resets blending whichever branch ran. The labels, boxes and grid dots drawn next are
      // therefore opaque until the contrast cover turns blending on again.
      device.RenderState.AlphaBlendEnable = false;

      //  Channel Selections //////////////////////////////////////
      for (var channelIndex = 0; channelIndex < ChannelGroup.numberOfChannelsClone; channelIndex++)
      {
        // Scratch pixel X used to lay out the two range arrow hotspots of this channel.
        int x;

        //  Draw background RECTANGLES
        UpdateRectangle(TransformedX(-1.00f + channelIndex*0.53f), TransformedY(-1.0125f),
                        TransDeltaX(0.5f), TransDeltaY(m_DyTFont));
        // The name hotspot spans the left 8/13 of the channel's top-row box, so a box 130 pixels
        // wide gives an 80-pixel hotspot. Channel blocks start at −1.00 and step 0.53 per channel
        // with a width of 0.5, leaving 0.03 between neighbouring blocks.
        channelGroup.channel[channelIndex].displayNameHotspotRect = new Rectangle(
          rectangle.X, rectangle.Y, 
          (int) (rectangle.Width * (8f/13f)), rectangle.Height);          

        //  Draw channel name
        drawString = channelGroup.channel[channelIndex].name;
        // The name is drawn for every channel, enabled or not. Only the rows below depend on the
        // enabled flag.
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             channelGroup.channel[channelIndex].color);

        // Enabled channels get the scale row with arrows, the A/E/M/R/T boxes, position labels and
        // selection texts. Disabled channels go to the else branch, which shows only "CHn Off" and
        // an outlined E box.
        if (channelGroup.channel[channelIndex].enabled)
        {
          // Draw shared background RECTANGLES
          UpdateRectangle(TransformedX(-1.00f + channelIndex*0.53f), TransformedY(-1.0875f),
                          TransDeltaX(0.5f), TransDeltaY(m_DyTFont));

          //  Range up "▲"
          x = rectangle.X + (int) (rectangle.Width*0.50f);
          // The up arrow hotspot starts half way across the scale row and is Width/12 − 2 wide.
          // The down arrow starts 2 pixels after it. For a 120-pixel box the up arrow sits at X+60
          // and the down arrow at X+70, both 8 wide.
          channelGroup.channel[channelIndex].rangeUpArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width/12 - 2, rectangle.Height);

          //  Range down "▼"
          x = channelGroup.channel[channelIndex].rangeUpArrowHotspotRect.Right + 2;
          channelGroup.channel[channelIndex].rangeDownArrowHotspotRect = new Rectangle(x, rectangle.Y, rectangle.Width/12 - 2, rectangle.Height);

          // Padding the scale text to six characters fixes the arrows at characters seven and
          // eight. The six-space prefixes of the fade strings below rely on that column.
          drawString = channelGroup.channel[channelIndex].scaleString.PadRight(6) + "▲▼";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               channelGroup.channel[channelIndex].color);

          // An unavailable arrow is shown by overdrawing the same glyph in a colour blended half
          // way between the channel colour and BackColor. The up arrow fades from To1000VPerDiv
          // upward, and the down arrow at an enum value of 1 or less. Both tests read scaleClone.
          if (hotspotEnabled)
          {
            //  Fade out not available UP arrow "▲"
            if (channelGroup.channel[channelIndex].scaleClone >= ChannelScale.To1000VPerDiv)
            {
              // The trailing space keeps this overlay two characters wide while leaving the down
              // arrow alone, so only the up arrow is overdrawn.
              drawString = new string(' ', 6) + "▲ ";
              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor));
            }

            //  Fade out not available DOWN arrow "▼"
            if ((int)channelGroup.channel[channelIndex].scaleClone <= 1)
            {
              // The leading space skips the up arrow's column, so only the down arrow is
              // overdrawn.
              drawString = new string(' ', 6) + " ▼";
              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor));
            }
          }

          //  Auto Channel Selection "A" **************************  
          device.SetStreamSource(0, channelGroup.channel[channelIndex].autoHotspot, 0);
          // The hotspot buffer holds one box. A LineStrip of five segments walks six vertices to
          // outline it, and the TriangleList of two used when filled reads the same first six
          // vertices.
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          // The letter cell is one font width wide, centred on x −0.63 plus the channel offset, in
          // the row at y −1.125. That places the "A" inside the box outlined just before.
          UpdateRectangle(TransformedX(-0.63f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "A";
          // The "A" box is shown filled only while the channel scale equals ToAutoScale.
          if (channelGroup.channel[channelIndex].scale == ChannelScale.ToAutoScale)
          {
            // A filled box with the letter in BackColor gives an inverted "A" for the auto-scale
            // state. Otherwise the box stays an outline and the letter takes the channel colour.
            // This test reads scale, while the arrow fades above read scaleClone.
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 BackColor);
          }
          else
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 channelGroup.channel[channelIndex].color);

          //  Selection Menu Box "E" (enable) *********************
          device.SetStreamSource(0, channelGroup.channel[channelIndex].enableHotspot, 0);
          // E is always filled while the channel is enabled. The disabled branch draws the same
          // box as an outline only, so a filled E marks an enabled channel.
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
          // The E, M, R and T cells share the row at y −1.2125 and sit 0.08 apart: −0.97, −0.89,
          // −0.81 and −0.73, each plus the channel offset.
          UpdateRectangle(TransformedX(-0.97f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.2125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "E";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               BackColor);

          //  Selection Menu Box "M" (measure) *********************
          device.SetStreamSource(0, channelGroup.channel[channelIndex].measureHotspot, 0);
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          UpdateRectangle(TransformedX(-0.89f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.2125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "M";
          // M follows the same filled-or-outlined pattern, keyed on the channel's measure flag.
          if (channelGroup.channel[channelIndex].measure)
          {
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 BackColor);
          }
          else
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 channelGroup.channel[channelIndex].color);

          //  Selection Menu Box "R" (recall) *********************
          device.SetStreamSource(0, channelGroup.channel[channelIndex].refHotspot, 0);
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          UpdateRectangle(TransformedX(-0.81f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.2125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "R";
          // In the Professional edition R has three looks. It is a filled box when recall is on
          // and a reference exists. It is drawn in full colour when recall is off but both live
          // data and a stored reference exist. Otherwise it is faded. Other editions always show R
          // faded.
          if (Instrument.m_edition == Edition.Professional)
          {
            if (channelGroup.channel[channelIndex].recall &&
                channelGroup.channel[channelIndex].refLength > 0)
            {
              device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   BackColor);
            }
            else
            {
              if (vertsDataLength > 0 &&
                  channelGroup.channel[channelIndex].refLength > 0)
                vertsColor = channelGroup.channel[channelIndex].color.ToArgb();
              else
                vertsColor = Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor);
              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   vertsColor);
            }
          }
          else
          {
            vertsColor = Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 vertsColor);
          }

          //  Selection Menu Box "T" (trigger) *********************
          device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerHotspot, 0);
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          UpdateRectangle(TransformedX(-0.73f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.2125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "T";
          // The channel index is cast to TriggerSource for the comparison, so channel n matches
          // enum value n. The trigger source channel gets a filled T plus a slope symbol.
          if (triggerSource == (TriggerSource) channelIndex)
          {
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 BackColor);

            //  Trigger Slope Symbol "/"
            device.SetStreamSource(0, channelGroup.channel[channelIndex].slopeHotspot, 0);
            // The slope buffer holds two shapes. A LineStrip of three segments uses vertices 0–3
            // for a rising slope and vertices 4–7 otherwise.
            if (channelGroup.channel[channelIndex].triggerSlope == Slope.Rising)
              device.DrawPrimitives(PrimitiveType.LineStrip, 0, 3);
            else
              device.DrawPrimitives(PrimitiveType.LineStrip, 4, 3);
          }
          else
          {
            //  Trigger Source For Selectable CH's

            if (dataSource != DataSource.History &&
                ChannelTriggerAllowed(channelIndex))
            {
              // A channel that can be a trigger source shows T in full colour, or faded while an
              // external trigger is selected. In History mode, or when ChannelTriggerAllowed
              // refuses the channel, T is always faded.
              if (triggerSource == TriggerSource.External)
                vertsColor = Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor);
              else
                vertsColor = channelGroup.channel[channelIndex].color.ToArgb();
            }
            else
              vertsColor = Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 vertsColor);
          }

          //  Position Markers
          drawString = "CH" + channelIndex.ToString(CultureInfo.InvariantCulture);
          // In the Professional edition, a recalled reference gets a faded "CHn" label at the
          // reference's vertical position. This label is one character wider than the live label,
          // and its rectangle is saved in refLabelRect. On frames that skip this block,
          // refLabelRect keeps its last value.
          if (Instrument.m_edition == Edition.Professional &&
              channelGroup.channel[channelIndex].recall &&
              channelGroup.channel[channelIndex].refLength > 0)
          {
            UpdateRectangle(TransformedX(-1.05f - 3*m_DxTFont),
                            TransformedY(
                              channelGroup.channel[channelIndex].refPosition + m_DyTFont/2),
                            TransDeltaX(4.5f*m_DxTFont),
                            TransDeltaY(m_DyTFont));
            channelGroup.channel[channelIndex].refLabelRect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 Utility.ColorBlending(0.5f, channelGroup.channel[channelIndex].color, BackColor));
          }

          // The live label sits just left of the graticule, at x −1.05 minus three font widths, at
          // the channel's vertical position. It is three and a half font widths wide.
          UpdateRectangle(TransformedX(-1.05f - 3*m_DxTFont),
                          TransformedY(
                            channelGroup.channel[channelIndex].position + m_DyTFont/2),
                          TransDeltaX(3.5f*m_DxTFont), TransDeltaY(m_DyTFont));
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               channelGroup.channel[channelIndex].color);

          //  Selected B CH Gain and Offset Information
          if (selectionClone == Selection.Channel0 + channelIndex)
          {
            // The channel, trigger, reference, math, timebase, marker and init texts all use this
            // same rectangle at the top left (x −1.00, y 1.1875). Each of them is keyed to a
            // different Selection value.
            UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                            TransDeltaX(1.0f), TransDeltaY(m_DyTFont));

            // The position text is rebuilt from position on every frame and right-aligned to seven
            // characters after " Pos:".
            channelGroup.channel[channelIndex].positionString =
              channelGroup.channel[channelIndex].PositionString(channelGroup.channel[channelIndex].position);          

            drawString = "CH" + channelIndex.ToString(CultureInfo.InvariantCulture) +
                         " Pos:" + channelGroup.channel[channelIndex].positionString.PadLeft(7);
            
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 channelGroup.channel[channelIndex].color);

            device.SetStreamSource(0, channelGroup.channel[channelIndex].positionTrace, 0);
            // Dotted traces are drawn as point lists starting at vertex 1, so vertex 0 is not
            // drawn. Horizontal traces use 149 points and vertical ones 119, one fewer than the
            // 150 and 120 grid lines drawn further down.
            device.DrawPrimitives(PrimitiveType.PointList, 1, 149);

            //  Display Trigger Level

            if (ChannelTriggerAllowed(channelIndex) &&
                triggerSource == (TriggerSource) channelIndex)
            {
              // While the channel is selected and is the active trigger source, both dotted
              // trigger lines are shown alongside its position line.
              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerYTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 149);

              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerXTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 119);
            }
          }

          device.SetStreamSource(0, channelGroup.channel[channelIndex].positionMarker, 0);
          // A TriangleStrip of one primitive draws a single triangle from the buffer's first three
          // vertices.
          device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 1);

          //  Trigger Markers
          if (ChannelTriggerAllowed(channelIndex) &&
              triggerSource == (TriggerSource) channelIndex &&
              dataSource == DataSource.Internal)
          {
            // Trigger markers and their texts appear only for the channel that is the trigger
            // source. ChannelTriggerAllowed must also accept it, and data must come from the
            // Internal source.
            if (selectionClone == Selection.Trigger0Y + channelIndex)
            {
              //  Selected Trigger Level
              UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                              TransDeltaX(1.6f), TransDeltaY(m_DyTFont));

              // The level string is rebuilt on every frame from triggerLevel and the channel's
              // units through Utility.MeasureString, then padded to seven characters.
              channelGroup.channel[channelIndex].triggerLevelString =
                Utility.MeasureString(channelGroup.channel[channelIndex].triggerLevel,
                                      channelGroup.channel[channelIndex].units);

              drawString = "Trig Level (CH" + channelIndex.ToString(CultureInfo.InvariantCulture) +
                           "):" + channelGroup.channel[channelIndex].triggerLevelString.PadLeft(7);

              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   channelGroup.channel[channelIndex].color);

              // Selecting the trigger level shows all three dotted lines: trigger level, trigger
              // position and channel position.
              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerYTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerXTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 119);
              device.SetStreamSource(0, channelGroup.channel[channelIndex].positionTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
            }

            // Uses the same layout as the level text, but the value comes from
            // timebase.PositionString applied to the channel's triggerXPosition.
            if (selectionClone == Selection.Trigger0X + channelIndex)
            {
              //  Selected Trigger Position
              UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                              TransDeltaX(1.6f), TransDeltaY(m_DyTFont));

              channelGroup.channel[channelIndex].triggerXPositionString =
                timebase.PositionString(channelGroup.channel[channelIndex].triggerXPosition);

              drawString = "Trig Pos (CH" + channelIndex.ToString(CultureInfo.InvariantCulture) +
                           "):" + channelGroup.channel[channelIndex].triggerXPositionString.PadLeft(7);

              defaultFont.DrawText(null, drawString, rectangle,
                                   DrawTextFormat.Top,
                                   channelGroup.channel[channelIndex].color);

              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerYTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
              device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerXTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 119);
              device.SetStreamSource(0, channelGroup.channel[channelIndex].positionTrace, 0);
              device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
            }

            // Both trigger pointers are single triangles. They are drawn for the trigger source
            // channel whether or not a trigger item is selected.
            device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerYMarker, 0);
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 1);

            device.SetStreamSource(0, channelGroup.channel[channelIndex].triggerXMarker, 0);
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 1);

            // The "Tn" label goes just right of the graticule (x 1.06) at triggerYPosition, three
            // font widths wide.
            UpdateRectangle(TransformedX(1.06f),
                            TransformedY(
                              channelGroup.channel[channelIndex].triggerYPosition +
                              m_DyTFont/2), TransDeltaX(3.0f*m_DxTFont),
                            TransDeltaY(m_DyTFont));
            drawString = "T" + channelIndex.ToString(CultureInfo.InvariantCulture);
            // An arrow is appended when triggerYDelta plus position goes past ±1.0. For example,
            // 0.8 + 0.5 = 1.3 gives "T0↑", and −0.7 − 0.6 = −1.3 gives "T0↓". Only one of the two
            // tests can hold at a time.
            if (channelGroup.channel[channelIndex].triggerYDelta +
                channelGroup.channel[channelIndex].position > 1.0)
              drawString += "↑";
            if (channelGroup.channel[channelIndex].triggerYDelta +
                channelGroup.channel[channelIndex].position < -1.0)
              drawString += "↓";
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 channelGroup.channel[channelIndex].color);
          }

          //  Reference Selection


          if (Instrument.m_edition == Edition.Professional &&
              selectionClone == Selection.Reference0 + channelIndex)
          {
            // The reference info joins the stored refScale and refTimebase strings, padded to 7
            // and 8 characters. It is shown only in the Professional edition while that channel's
            // reference is selected.
            UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                            TransDeltaX(1.6f), TransDeltaY(m_DyTFont));
            drawString = "CH" + channelIndex.ToString(CultureInfo.InvariantCulture) +
                         " Ref:" +
                         channelGroup.channel[channelIndex].refScale.PadLeft(7) +
                         channelGroup.channel[channelIndex].refTimebase.PadLeft(8);
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 channelGroup.channel[channelIndex].color);
          }
        }
        else
        {
          // A disabled channel shows "CHn Off" where the scale row would be. Its E box is only
          // outlined, with the letter in channel colour, unlike the filled E of an enabled
          // channel.
          UpdateRectangle(TransformedX(-1.00f + channelIndex*0.53f), TransformedY(-1.0875f),
                          TransDeltaX(0.5f), TransDeltaY(m_DyTFont));
          drawString = "CH" + channelIndex.ToString(CultureInfo.InvariantCulture) + " Off";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               channelGroup.channel[channelIndex].color);

          //  Channel On/Off "E"
          device.SetStreamSource(0, channelGroup.channel[channelIndex].enableHotspot, 0);
          device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
          UpdateRectangle(TransformedX(-0.97f - (m_DxTFont/2) + channelIndex*0.53f),
                          TransformedY(-1.2125f + m_DyTFont/2),
                          TransDeltaX(m_DxTFont), TransDeltaY(m_DyTFont));
          drawString = "E";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               channelGroup.channel[channelIndex].color);
        }
      }

      //  MATH

      device.SetStreamSource(0, mathHotspot, 0);
      // The MAT button is outlined in every edition. The Professional edition fills it, with the
      // label in BackColor, while the math channel is on. Other editions draw the label in
      // basicFadeColor.
      device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
      UpdateRectangle(TransformedX(0.21f),
                      TransformedY(1.1f + m_DyTFont/2), TransDeltaX(3.0f*m_DxTFont),
                      TransDeltaY(m_DyTFont));
      drawString = "MAT";
      if (Instrument.m_edition == Edition.Professional)
      {
        if (mathChannel.enabled)
        {
          device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               BackColor);
        }
        else
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               ForeColor);
      }
      else
      {
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             basicFadeColor);
      }

      if (Instrument.m_edition == Edition.Professional)
      {
        if (mathChannel.enabled)
        {
          // With math on, its label and pointer sit on the left edge at mathChannel.position, laid
          // out like a channel's live label.
          UpdateRectangle(TransformedX(-1.05f - 3*m_DxTFont),
                          TransformedY(mathChannel.position + m_DyTFont/2), TransDeltaX(3.5f*m_DxTFont),
                          TransDeltaY(m_DyTFont));
          drawString = "MAT";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               mathChannel.color);

          device.SetStreamSource(0, mathChannel.positionMarker, 0);
          device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 1);

          //  Selected Math Gain and Offset Information
          if (selectionClone == Selection.Math)
          {
            UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                            TransDeltaX(1.5f), TransDeltaY(m_DyTFont));
            // The function name is shown as it is, with no padding or cut.
            drawString = "Math Function: " + mathChannel.Function;
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 mathChannel.color);
          }

          if (selectionClone == Selection.Math)
          {
            // The dotted math position line depends on the same Math selection as the text above.
            device.SetStreamSource(0, mathChannel.positionTrace, 0);
            device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
          }
        }
      }

      //  TIMEBASE
      UpdateRectangle(TransformedX(0.59f), TransformedY(1.1875f + m_DyTFont/2),
                      TransDeltaX(0.4f), TransDeltaY(m_DyTFont));

      // The timebase name's rectangle is stored as its text hotspot before the name is drawn. The
      // scale row uses the next line down, at y 1.0625 plus one font height.
      timebase.textHotspotRect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
      drawString = timebase.name;
      defaultFont.DrawText(null, drawString, rectangle,
                           DrawTextFormat.Top,
                           ForeColor);

      UpdateRectangle(TransformedX(0.59f), TransformedY(1.0625f + m_DyTFont), TransDeltaX(0.4f), TransDeltaY(m_DyTFont));

      // The timebase arrows start at 60% of the box, are Width/10 − 2 wide and have 2 pixels
      // between them. For a width of 100 the up arrow sits at X+60 and the down arrow at X+70,
      // both 8 wide.
      int nextPos = rectangle.X + (int) (rectangle.Width * 0.6f);
      timebase.upArrowHotspotRect = new Rectangle(nextPos, rectangle.Y, rectangle.Width/10 - 2, rectangle.Height);

      nextPos += timebase.upArrowHotspotRect.Width + 2;
      timebase.downArrayHotspotRect = new Rectangle(nextPos, rectangle.Y, rectangle.Width/10 - 2, rectangle.Height);

      // The same six-character padding as the channel scale puts the arrows where the six-space
      // fade strings below expect them.
      drawString = timebase.scaleString.PadRight(6) + "▲▼";
      defaultFont.DrawText(null, drawString, rectangle,
                           DrawTextFormat.Top,
                           ForeColor);

      // At ToAutoScale both timebase arrows are faded, whatever hotspotEnabled says.
      if (timebase.scale == TimebaseScale.ToAutoScale)
      {
        drawString = new string(' ', 6) + "▲▼";
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             basicFadeColor);
      }
      else if (hotspotEnabled)
      {
        // With hotspots on, the up arrow fades from To10sPerDiv upward and the down arrow at an
        // enum value of 1 or less. With hotspots off, both arrows fade together.
        if (timebase.scale >= TimebaseScale.To10sPerDiv)
        {
          //  Fade out not available ▲ arrow
          drawString = new string(' ', 6) + "▲ ";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               basicFadeColor);
        }

        if ((int)timebase.scale <= 1)
        {
          //  Fade out not available ▼ arrow
          drawString = new string(' ', 6) + " ▼";
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               basicFadeColor);
        }
      }
      else
      {
        //  Fade out not available ▲▼ arrows
        drawString = new string(' ', 6) + "▲▼";
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             basicFadeColor);
      }

      // Title bar *************************************************************

      //  Selected Title Bar
      if (selectionClone == Selection.Timebase)
      {
        // A timebase selection shows the acquisition rate through Utility.MeasureString with "Hz",
        // padded to 8, followed by the name of dataSourceClone in brackets.
        UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                        TransDeltaX(1.55f), TransDeltaY(m_DyTFont));
        drawString = "DAQ Rate: " +
                     Utility.MeasureString(scanRate, "Hz").PadLeft(8) +
                     " (" + dataSourceClone + ")";
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             ForeColor);
      }
      
      //  TRACE

      //  Grid points
      device.SetStreamSource(0, xPointListGrid, 0);
      // Grid dots are drawn first, with blending off. Their counts are m_DotsPerXGrid and
      // m_DotsPerYGrid.
      device.DrawPrimitives(PrimitiveType.PointList, 0, m_DotsPerXGrid);
      device.SetStreamSource(0, yPointListGrid, 0);
      device.DrawPrimitives(PrimitiveType.PointList, 0, m_DotsPerYGrid);
      
      //  Fade the grid with a "contraster" cover
      device.RenderState.AlphaBlendEnable = true;
      // The contrast cover is blended over everything drawn so far: traces, labels and grid dots
      // alike. The grid lines and border drawn after it are not faded by it.
      device.SetStreamSource(0, contrastCover, 0);
      device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
      device.RenderState.AlphaBlendEnable = false;

      //  Grid lines
      device.SetStreamSource(0, xLineListGrid, 0);
      // The LineList calls draw 150 segments from xLineListGrid and 120 from yLineListGrid, at two
      // vertices per segment, so 300 and 240 vertices.
      device.DrawPrimitives(PrimitiveType.LineList, 0, 150);
      device.SetStreamSource(0, yLineListGrid, 0);
      device.DrawPrimitives(PrimitiveType.LineList, 0, 120);

      // Display Graticule border
      device.SetStreamSource(0, displayBorder, 0);
      // Four LineStrip segments over five vertices close the rectangle around the graticule.
      device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);

      //  Markers.
      for (var markerIndex = 0; markerIndex < maxMarkers; markerIndex++)
        if (markerGroup.marker[markerIndex].enabled)
        {
          if (markerGroup.marker[markerIndex].orientation == Orientation.Vertical)
          {
            // Marker dots scale with the panel. A 400-pixel-high panel gives point size 2.0 for a
            // vertical marker, and a 600-pixel-wide panel gives 2.0 for a horizontal one.
            device.RenderState.PointSize = displayPanel.Height/200.0f;
            device.SetStreamSource(0, markerGroup.marker[markerIndex].positionYTrace, 0);
            device.DrawPrimitives(PrimitiveType.PointList, 1, 119);
          }
          else
          {
            device.RenderState.PointSize = displayPanel.Width/300.0f;
            device.SetStreamSource(0, markerGroup.marker[markerIndex].positionXTrace, 0);
            device.DrawPrimitives(PrimitiveType.PointList, 1, 149);
          }
          // Resetting to 1.0 after each marker keeps later point lists, including the grid dots at
          // the start of the next frame, at one pixel.
          device.RenderState.PointSize = 1.0f;

          //  Selected Marker Info
          if (selectionClone == Selection.Marker0 + markerIndex)
          {
            UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                            TransDeltaX(2.0f), TransDeltaY(m_DyTFont));
            if (markerGroup.marker[markerIndex].orientation == Orientation.Vertical)
            {
              // With no trigger or an external trigger, a vertical marker's position is measured
              // from the left edge, so position −0.5 becomes PositionString(0.5). Otherwise it is
              // relative to triggerXPosition: 0.2 − (−0.3) gives 0.5.
              if (triggerSource == TriggerSource.None ||
                  triggerSource == TriggerSource.External)
                markerGroup.marker[markerIndex].positionString =
                  timebase.PositionString(1.0f + markerGroup.marker[markerIndex].position);
              else
                markerGroup.marker[markerIndex].positionString =
                  timebase.PositionString(markerGroup.marker[markerIndex].position - triggerXPosition);

              drawString = "MK" + markerIndex.ToString(CultureInfo.InvariantCulture) +
                           " Pos:" + markerGroup.marker[markerIndex].positionString.PadLeft(7);

              // Marker 0's partner is the last marker (maxMarkers − 1), and every other marker's
              // partner is marker 0, so with two markers they pair with each other. The Δ part is
              // added only when the partner is enabled and also vertical. It shows the absolute
              // position difference, then timebase.FrequencyString of that same delta.
              if (markerGroup.marker[markerIndex != 0 ? 0 : maxMarkers - 1].enabled)
              {
                if (markerGroup.marker[markerIndex != 0 ? 0 : maxMarkers - 1].orientation ==
                    Orientation.Vertical)
                {
                  float delta;
                  delta =
                    Math.Abs(markerGroup.marker[markerIndex].position -
                             markerGroup.marker[markerIndex != 0 ? 0 : maxMarkers - 1].position);
                  string deltaString = "   Δ:" + timebase.PositionString(delta).PadLeft(7) + " (" +
                                       timebase.FrequencyString(delta).PadLeft(7) + ")";
                  drawString += deltaString;
                }
              }
            }
            else
            {
              // A horizontal marker gets no numeric position, only a note that its meaning depends
              // on each channel's position and scale.
              drawString = "MK" + markerIndex.ToString(CultureInfo.InvariantCulture) +
                           " Pos: Relative to CH's Pos & Scale";
            }
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Top,
                                 markerGroup.marker[markerIndex].color);
          }
        }

      //  Mark measurements.
      if (vertsDataLength > 0 &&
          selectionClone >= Selection.Marker0 && selectionClone < Selection.Marker0 + maxMarkers)

        for (var channelIndex = 0; channelIndex < channelGroup.numberOfChannelsClone; channelIndex++)
          if (channelGroup.channel[channelIndex].enabled &&
              channelGroup.channel[channelIndex].measure)
          {
            // For each enabled channel with measure set, the block lists one "index:value" line
            // per enabled marker, taken from markerData and padded to seven characters.
            drawString = "CH" + channelIndex.ToString(CultureInfo.InvariantCulture) + "\n";
            for (var markerIndex = 0; markerIndex < maxMarkers; markerIndex++)
              if (markerGroup.marker[markerIndex].enabled)
              {
                drawString += markerIndex.ToString(CultureInfo.InvariantCulture) + ":" +
                              channelGroup.channel[channelIndex].markerData[markerIndex].ToString().PadLeft(7) + "\n";
              }
            // The Δ line appears only when m_EnabledMarkers equals maxMarkers. It always uses the
            // absolute difference between marker 0's value and the last marker's value.
            if (m_EnabledMarkers == maxMarkers)
              drawString += "Δ:" +
                            Utility.MeasureString(
                              Math.Abs(channelGroup.channel[channelIndex].markerData[0].Value -
                                       channelGroup.channel[channelIndex].markerData[maxMarkers - 1].Value),
                              channelGroup.channel[channelIndex].units).PadLeft(7);

            // Blocks are centred in equal horizontal bands at Y = 1 − (2i+1)/N plus two font
            // heights. With N = 4, channels 0 and 3 sit at 0.75 and −0.75 before that offset. Each
            // block is a 0.5 × 0.5 box at x 0.5 with its text centred.
            UpdateRectangle(TransformedX(0.5f), TransformedY(1 - (2*channelIndex + 1.0f)
                                                             /channelGroup.numberOfChannelsClone + 2*m_DyTFont),
                            TransDeltaX(0.5f), TransDeltaY(0.5f));
            defaultFont.DrawText(null, drawString, rectangle,
                                 DrawTextFormat.Center,
                                 channelGroup.channel[channelIndex].color);
          }

      //  Buttons

      //  Start Stop
      device.SetStreamSource(0, daqRunHotspot, 0);
      // Both buttons share a vertex layout in which the outline is a LineStrip of four segments
      // over vertices 0–4. For run, a three-segment strip over vertices 5–8 and one filled
      // triangle from vertices 5–7 form the symbol.
      device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
      device.DrawPrimitives(PrimitiveType.LineStrip, 5, 3);
      device.DrawPrimitives(PrimitiveType.TriangleList, 5, 1);

      device.SetStreamSource(0, daqStopHotspot, 0);
      // For stop, a five-segment strip over vertices 5–10 outlines the symbol, and two triangles
      // over the same six vertices fill it.
      device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
      device.DrawPrimitives(PrimitiveType.LineStrip, 5, 5);
      device.DrawPrimitives(PrimitiveType.TriangleList, 5, 2);

      //  TRIGGERED
      activeStatusClone = activeStatus;
      // triggerSource is copied once, and the suffix text below reads this copy. activeStatus has
      // likewise just been copied into activeStatusClone, which the switch reads.
      TriggerSource scpTriggerSource = triggerSource;
      switch (activeStatusClone)
      {
        case ActiveStatus.Armed:
          drawString = "Armed";
          break;
        case ActiveStatus.Triggered:
          drawString = "Trig'd";
          break;
        case ActiveStatus.AutoTriggered:
          drawString = "Auto";
          break;
        case ActiveStatus.Ready:
          drawString = "Ready";
          break;
        case ActiveStatus.Stopped:
          // A stopped display reads "History" while showing history data and "Stop'd" otherwise.
          if (dataSourceClone == DataSource.History)
            drawString = "History";
          else
            drawString = "Stop'd";
          break;
        case ActiveStatus.Scanning:
          drawString = "Scan'g";
          break;
        // Any other status falls back to asking whether the channel trigger or the external
        // trigger is active. This branch reads the triggerSource field, not the local copy.
        default:
          if (ChannelTriggerActive((int) triggerSource) ||
              ExternalTriggerActive())
            drawString = "Armed";
          else
            drawString = "Scan'g";
          break;
      }
      // In History mode no trigger suffix is added. Otherwise the status is padded to eight
      // characters so "Trig:" starts in a fixed column, as in "Armed   Trig: External". A channel
      // source appends that channel's triggerMode name.
      if (dataSourceClone != DataSource.History)
      {
        if (scpTriggerSource == TriggerSource.External)
          drawString = drawString.PadRight(8) + "Trig: External";
        else if (scpTriggerSource == TriggerSource.None)
          drawString = drawString.PadRight(8) + "Trig:";
        else
          drawString = drawString.PadRight(8) + "Trig: " +
                       channelGroup.channel[(int) scpTriggerSource].triggerMode;
      }
      UpdateRectangle(TransformedX(-0.84f), TransformedY(1.0625f + m_DyTFont), TransDeltaX(1.2f), TransDeltaY(m_DyTFont));
      defaultFont.DrawText(null, drawString, rectangle,
                           DrawTextFormat.Top,
                           ForeColor);

      // Device initialization notice
      if (dataSourceClone == DataSource.Internal &&
          selectionClone == Selection.None &&
          activeStatus != ActiveStatus.Stopped &&
          daqSettings.moduleClone.Initialized == false)
      {
        // The init notice needs the Internal source, Selection.None, a status other than Stopped,
        // and a module not yet Initialized. Requiring Selection.None keeps it from sharing the
        // info rectangle with a selection text.
        UpdateRectangle(TransformedX(-1.00f), TransformedY(1.1875f + m_DyTFont/2),
                        TransDeltaX(1.55f), TransDeltaY(m_DyTFont));
        drawString = "Init DAQ device. Please wait..."; 
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             ForeColor);
      }

      // Main Menu ************************************************************

      //  SET MENU
      if (menuPage != MenuPage.None)
      {
        // An open menu page first blends a cover over the whole scene drawn so far. The SET button
        // is then drawn filled, with its label in BackColor.
        device.RenderState.AlphaBlendEnable = true;
        device.SetStreamSource(0, menuFadeCover, 0);
        device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
        device.RenderState.AlphaBlendEnable = false;

        device.SetStreamSource(0, menuHotspot, 0);
        device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
        device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
        UpdateRectangle(TransformedX(0.37f), TransformedY(1.1f + m_DyTFont/2), TransDeltaX(3.0f*m_DxTFont),
                        TransDeltaY(m_DyTFont));
        drawString = "SET";
        defaultFont.DrawText(null, drawString, rectangle,
                             DrawTextFormat.Top,
                             BackColor);

        //  MENU DISPLAY
        device.SetStreamSource(0, menuBodyBorder, 0);
        // The menu buffer packs several shapes. Vertices 0–19 form the body outline (19 segments).
        // The page details start at vertex 20 for Math (one segment), 22 for Channels (two lines
        // over 22–25), 26 for Markers (two lines over 26–29) and 30 for Display (one segment over
        // 30–31).
        device.DrawPrimitives(PrimitiveType.LineStrip, 0, 19);

        switch (menuPage)
        {
          #region Math Menu Display ...................................
          case MenuPage.Math:
            // Outside the Professional edition, the Math page shows only the body outline, with no
            // rows.
            if (Instrument.m_edition == Edition.Professional)
            {
              //  MENU DETAIL
              device.DrawPrimitives(PrimitiveType.LineStrip, 20, 1);

              // "▲▼" Math function selection box

              UpdateRectangle(FixTransX(-0.8f), FixTransY(0.4f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

              //  Function up arrow "▲"
              nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
              // Menu rows share one pattern. The up arrow starts at 26/28 of the row and is 1/28
              // wide, and the down arrow starts one pixel after it. For a 280-pixel row the up
              // arrow sits at X+260 and the down arrow at X+271, both 10 wide. Rows step 0.2 down
              // from y 0.4.
              menuRectangles.MathFunctionUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

              //  Function down arrow "▼"
              menuRectangles.MathFunctionDownArrow = new Rectangle(menuRectangles.MathFunctionUpArrow.Right + 1, rectangle.Y,
                                                                   rectangle.Width/28, rectangle.Height);
              // Function names are cut or dot-padded to exactly 14 characters, so "ABC" becomes
              // "ABC..........." (3 letters plus 11 dots). The right-aligned " ▲▼" then ends at
              // the row's right edge.
              if (mathChannel.Function.Length > 14)
                drawString = "Function  : " + mathChannel.Function.Substring(0, 14) + " ▲▼";
              else
                drawString = "Function  : " + mathChannel.Function.PadRight(14, '.') + " ▲▼";
              // Right alignment anchors every overlay string below to the same right edge as this
              // line.
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
              
              //  Fade not available '▲' up arrow
              if (mathChannel.FunctionIndex >= mathChannel.functionList.Count - 1)
              {
                // To fade only the up arrow, "▲▼" is redrawn faded and then "▼" alone is redrawn
                // in ForeColor over it. Because all three strings are right-aligned, the last
                // glyph of each lands on the same down-arrow cell. The up arrow fades at the last
                // index of functionList, and the down arrow at index 0 or below.
                drawString = "▲▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  basicFadeColor);
                drawString = "▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  ForeColor);
              }

              //  Fade not available '▼' down arrow
              if (mathChannel.FunctionIndex <= 0.0f)
              {
                drawString = "▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  basicFadeColor);
              }

              // "██" Math channel color selection box

              UpdateRectangle(FixTransX(-0.8f), FixTransY(0.2f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

              //  Color selection "██"
              nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
              // The colour hotspot is 1/14 of the row wide, the width of two arrow cells, matching
              // the two-character swatch.
              menuRectangles.MathColor = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14, rectangle.Height);

              // Known colours show their name, dot-padded and cut to 14. Other colours take six
              // characters of Color.Name after its first two, so a Name of "ff123456" gives
              // "RGB(123456)", which is then dot-padded to 14.
              if (mathChannel.color.IsKnownColor)
                drawString = "Color     : " +
                             mathChannel.color.Name.PadRight(14, '.').Substring(0, 14) + " ██";
              else
                drawString = "Color     : " +
                             string.Format(CultureInfo.InvariantCulture,
                                           "RGB(" + mathChannel.color.Name.Substring(2, 6) + ")").PadRight(14, '.') +
                             " ██";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

              // The swatch is redrawn right-aligned in the math colour itself, over the ForeColor
              // "██" at the end of the line.
              drawString = "██";
              menuFont.DrawText(null, drawString, rectangle,
                                DrawTextFormat.Right, mathChannel.color);

              // "▲▼" Math plot style selection box ****************

              UpdateRectangle(FixTransX(-0.8f), FixTransY(0.0f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

              //  Plot style up arrow "▲"
              nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
              menuRectangles.MathPlotStyleUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28,
                                                                  rectangle.Height);

              //  Plot style down arrow "▼"
              menuRectangles.MathPlotStyleDownArrow = new Rectangle(menuRectangles.MathPlotStyleUpArrow.Right + 1, rectangle.Y,
                                                                    rectangle.Width/28, rectangle.Height);
              // Plot style names are dot-padded to 14. The up arrow fades from PlotStyle.Dots, and
              // the down arrow at enum value 0 or below.
              drawString = "Plot Style: " + mathChannel.plotStyle.ToString().PadRight(14, '.') + " ▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

              //  Fade not available '▲' up arrow
              if (mathChannel.plotStyle >= PlotStyle.Dots)
              {
                drawString = "▲▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  basicFadeColor);
                drawString = "▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  ForeColor);
              }

              //  Fade not available '▼' down arrow
              if (mathChannel.plotStyle <= 0)
              {
                drawString = "▼";
                menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                  basicFadeColor);
              }
            }
            break;
          #endregion
          #region Channels Menu Display ...............................
          // Six rows, from y 0.4 down to −0.6, describe the channel chosen by channelItem. Every
          // row indexes channelGroup.channel with that value.
          case MenuPage.Channels:
            //  MENU DETAIL
            device.DrawPrimitives(PrimitiveType.LineList, 22, 2);

            // "▲▼" Channel number selection box

            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.4f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Channel number up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ChannelNumberUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Channel number down arrow "▼"
            menuRectangles.ChannelNumberDownArrow = new Rectangle(menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y,
                                                                  rectangle.Width/28, rectangle.Height);
            // "CH" plus the channel number dot-padded to 12 keeps the field 14 wide, so channel 3
            // gives "CH3...........". The up arrow fades at numberOfChannelsClone − 1, and the
            // down arrow at 0.
            drawString = "Channel   : CH" + channelItem.ToString(CultureInfo.InvariantCulture).PadRight(12, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (channelItem >= channelGroup.numberOfChannelsClone - 1)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (channelItem <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }

            // "ED" Channel name selection box

            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.2f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Name edit "ED"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ChannelName = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14, rectangle.Height);

            // The name is dot-padded to 14 but not shortened. Its "ED" cell is a 1/14-wide
            // hotspot, like the colour swatch.
            drawString = "Name      : " + channelGroup.channel[channelItem].name.PadRight(14, '.') + " ED";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            // "██" Channel color selection box

            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.0f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Color selection "██"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ChannelColor = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14,
                                                        rectangle.Height);

            // Uses the same known-name or RGB text as the math colour row, followed by a swatch in
            // the channel colour.
            if (channelGroup.channel[channelItem].color.IsKnownColor)
              drawString = "Color     : " +
                           channelGroup.channel[channelItem].color.Name.PadRight(14, '.').Substring(0, 14) + " ██";
            else
              drawString = "Color     : " +
                           string.Format(CultureInfo.InvariantCulture,
                                         "RGB(" + channelGroup.channel[channelItem].color.Name.Substring(2, 6) + ")").PadRight(14, '.') +
                           " ██";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            drawString = "██";
            menuFont.DrawText(null, drawString, rectangle,
                              DrawTextFormat.Right, channelGroup.channel[channelItem].color);

            // "▲▼" Selection box ****************************************

            UpdateRectangle(FixTransX(-0.8f), FixTransY(-0.2f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Plot style up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            // The channel plot style row uses the same fade limits as the math row: the up arrow
            // from Dots, the down arrow at 0.
            menuRectangles.PlotStyleUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Plot style down arrow "▼"
            menuRectangles.PlotStyleDownArrow = new Rectangle(menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y,
                                                              rectangle.Width/28, rectangle.Height);
            drawString = "Plot Style: " +
                         channelGroup.channel[channelItem].plotStyle.ToString().PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (channelGroup.channel[channelItem].plotStyle >= PlotStyle.Dots)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (channelGroup.channel[channelItem].plotStyle <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }

            // "▲▼" Trigger Mode selection box 

            UpdateRectangle(FixTransX(-0.8f), FixTransY(-0.4f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Trigger mode up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.TriggerModeUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28,
                                                              rectangle.Height);

            //  Trigger mode down arrow "▼"
            menuRectangles.TriggerModeDownArrow = new Rectangle(menuRectangles.TriggerModeUpArrow.Right + 1, rectangle.Y,
                                                                rectangle.Width/28, rectangle.Height);
            // Trigger mode names are dot-padded to 14. The up arrow fades from TriggerMode.Single,
            // and the down arrow at enum value 0 or below.
            drawString = "Trig Mode : " +
                         channelGroup.channel[channelItem].triggerMode.ToString().PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (channelGroup.channel[channelItem].triggerMode >= TriggerMode.Single)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (channelGroup.channel[channelItem].triggerMode <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }

            // "▲▼" Probe selection box ************************************

            UpdateRectangle(FixTransX(-0.8f), FixTransY(-0.6f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Probe selection up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ProbeUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Probe selection down "▼"
            menuRectangles.ProbeDownArrow = new Rectangle(menuRectangles.ProbeUpArrow.Right + 1, rectangle.Y,
                                                          rectangle.Width/28, rectangle.Height);
            // The probe factor is 10 raised to the enum's integer value, so 0 shows "1x", 1 shows
            // "10x" and 2 shows "100x". The up arrow fades from Probe.X1000.
            drawString = "Probe     : " +
                         string.Format(CultureInfo.InvariantCulture, "{0}x",
                                       (int) Math.Pow(10.0, (int) channelGroup.channel[channelItem].probe)).PadRight(14, '.') +
                         " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (channelGroup.channel[channelItem].probe >= Probe.X1000)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (channelGroup.channel[channelItem].probe <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }
            break;
          #endregion
          #region Markers Menu Display ................................
          case MenuPage.Markers:
            // The Markers page uses a wider row (x −0.85, width 1.70 instead of −0.8 and 1.6). Its
            // labels, such as "Marker      : ", are 14 characters against the 12 of the other
            // pages.
            float x;
            float deltaX;
            x = -0.85f;
            deltaX = 1.70f;

            //  MENU DETAIL
            device.DrawPrimitives(PrimitiveType.LineList, 26, 2);

            // "▲▼" Marker number selection box

            UpdateRectangle(FixTransX(x), FixTransY(0.4f), FixDeltaX(deltaX), FixDeltaY(m_DyMFont));

            //  Marker number up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.MarkerNumberUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Marker number down arrow "▼"
            menuRectangles.MarkerNumberDownArrow = new Rectangle(menuRectangles.MarkerNumberUpArrow.Right + 1, rectangle.Y,
                                                                 rectangle.Width/28, rectangle.Height);
            // "MK" plus the marker number dot-padded to 12 keeps the field 14 wide. The up arrow
            // fades at maxMarkers − 1.
            drawString = "Marker      : MK" + markerItem.ToString(CultureInfo.InvariantCulture).PadRight(12, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (markerItem >= maxMarkers - 1)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (markerItem <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }

            // "▲▼" Marker enable selection box

            UpdateRectangle(FixTransX(x), FixTransY(0.2f), FixDeltaX(deltaX), FixDeltaY(m_DyMFont));

            //  Marker enable up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.MarkerEnabledUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28,
                                                                rectangle.Height);

            //  Marker enable down arrow "▼"
            menuRectangles.MarkerEnabledDownArrow = new Rectangle(menuRectangles.MarkerEnabledUpArrow.Right + 1, rectangle.Y,
                                                                  rectangle.Width/28, rectangle.Height);
            // The enabled flag prints as "True" or "False", dot-padded to 14. Enabled fades the up
            // arrow and disabled fades the down arrow, so exactly one arrow is faded on this row.
            drawString = "Enabled     : " +
                         markerGroup.marker[markerItem].enabled.ToString(CultureInfo.InvariantCulture).PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (markerGroup.marker[markerItem].enabled == true)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (markerGroup.marker[markerItem].enabled == false)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }


            // "██" Marker color selection box

            UpdateRectangle(FixTransX(x), FixTransY(0.0f), FixDeltaX(deltaX), FixDeltaY(m_DyMFont));

            //  Marker color selection "██"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.MarkerColor = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14, rectangle.Height);

            // The marker colour row follows the same known-name or RGB pattern, with the swatch in
            // the marker's colour.
            if (markerGroup.marker[markerItem].color.IsKnownColor)
              drawString = "Color       : " +
                           markerGroup.marker[markerItem].color.Name.PadRight(14, '.').Substring(0, 14) + " ██";
            else
              drawString = "Color       : " +
                           string.Format(CultureInfo.InvariantCulture,
                                         "RGB(" + markerGroup.marker[markerItem].color.Name.Substring(2, 6) + ")").PadRight(14, '.') +
                           " ██";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            drawString = "██";
            menuFont.DrawText(null, drawString, rectangle,
                              DrawTextFormat.Right, markerGroup.marker[markerItem].color);

            // "▲▼" Marker orientation selection box

            UpdateRectangle(FixTransX(x), FixTransY(-0.2f), FixDeltaX(deltaX), FixDeltaY(m_DyMFont));

            //  Marker orientation up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.MarkerOrientationUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28,
                                                                    rectangle.Height);

            //  Marker orientation down arrow "▼"
            menuRectangles.MarkerOrientationDownArrow = new Rectangle(menuRectangles.MarkerOrientationUpArrow.Right + 1,
                                                                      rectangle.Y, rectangle.Width/28, rectangle.Height);
            drawString = "Orientation : " +
                         markerGroup.marker[markerItem].orientation.ToString().PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if ((int) markerGroup.marker[markerItem].orientation >= (int) Orientation.Horizontal)
            {
              // Orientation is compared as integers. The up arrow fades from Horizontal, and the
              // down arrow at integer value 0 or below.
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if ((int) markerGroup.marker[markerItem].orientation <= 0)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }
            break;
          #endregion
          #region Display Menu Display ................................
          // The Display page rows are contrast, colour scheme, fore colour, back colour and
          // selection time, stepping down from y 0.4.
          case MenuPage.Display:
            //  MENU DETAIL
            device.DrawPrimitives(PrimitiveType.LineStrip, 30, 1);

            // "▲▼" Contrast selection box
            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.4f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Contrast up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ContrastUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Contrast down arrow "▼"
            menuRectangles.ContrastDownArrow = new Rectangle(menuRectangles.ContrastUpArrow.Right + 1, rectangle.Y,
                                                             rectangle.Width/28, rectangle.Height);
            // Contrast shows two decimals, so 0.5 reads "0.50". The arrows fade at the ends of the
            // 0.0–1.0 range tested below.
            drawString = "Contrast  : " +
                         string.Format(CultureInfo.InvariantCulture, "{0:0.00}", contrastFactor).PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
            
            //  Fade not available '▲' up arrow
            if (contrastFactor >= 1.0f)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (contrastFactor <= 0.0f)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }

            // "▲▼" Color scheme selection box ***********************
            
            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.2f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Color scheme up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ColorSchemeUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);
          
            //  Color scheme down arrow "▼"
            menuRectangles.ColorSchemeDownArrow = new Rectangle(menuRectangles.ColorSchemeUpArrow.Right + 1, rectangle.Y,
                                                                rectangle.Width/28, rectangle.Height);
            // The text uses ColorScheme, while the fade tests read the colorScheme field. The down
            // arrow fades at integer value 1 or below, and the up arrow from Midnight.
            drawString = "Col Scheme: " + ColorScheme.ToString().PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
          
            //  Fade not available '▲' up arrow
            if (colorScheme >= ColorScheme.Midnight)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if ((int) colorScheme <= 1)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }
            
            // "██" Fore Color selection box ***********************
            
            UpdateRectangle(FixTransX(-0.8f), FixTransY(0.0f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Foreground color selection "██"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.ForeColor = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14, rectangle.Height);

            // This row needs no extra swatch, because the whole line, trailing "██" included, is
            // already drawn in ForeColor.
            if (ForeColor.IsKnownColor)
              drawString = "Fore Color: " + ForeColor.Name.PadRight(14, '.').Substring(0, 14) + " ██";
            else
              drawString = "Fore Color: " +
                           string.Format(CultureInfo.InvariantCulture, "RGB(" + ForeColor.Name.Substring(2, 6) + ")").PadRight(14, '.') +
                           " ██";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
            
            //  Background Color selection box ***********************
            
            UpdateRectangle(FixTransX(-0.8f), FixTransY(-0.2f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));
            
            //  Background color selection "██"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            // On the back colour row the text is drawn in ForeColor, then the swatch is redrawn in
            // BackColor itself.
            menuRectangles.BackColor = new Rectangle(nextPos, rectangle.Y, rectangle.Width/14, rectangle.Height);

            if (BackColor.IsKnownColor)
              drawString = "Back Color: " + BackColor.Name.PadRight(14, '.').Substring(0, 14) + " ██";
            else
              drawString = "Back Color: " +
                           string.Format(CultureInfo.InvariantCulture, "RGB(" + BackColor.Name.Substring(2, 6) + ")").PadRight(14, '.') +
                           " ██";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            drawString = "██";          
            menuFont.DrawText(null, drawString, rectangle,
                              DrawTextFormat.Right, BackColor);

            // "▲▼" Selection Time selection box *****************************

            UpdateRectangle(FixTransX(-0.8f), FixTransY(-0.4f), FixDeltaX(1.6f), FixDeltaY(m_DyMFont));

            //  Selection time up arrow "▲"
            nextPos = rectangle.X + (int) (rectangle.Width*(26f/28f));
            menuRectangles.SelectionTimeUpArrow = new Rectangle(nextPos, rectangle.Y, rectangle.Width/28, rectangle.Height);

            //  Selection time down arrow "▼"
            menuRectangles.SelectionTimeDownArrow = new Rectangle(menuRectangles.SelectionTimeUpArrow.Right + 1, rectangle.Y,
                                                                  rectangle.Width/28, rectangle.Height);
            // A positive selectionTime shows one decimal and "s", so 2.5 reads "2.5s". Zero or
            // less shows "Infinite". The up arrow fades from 100, and the down arrow at 0 or
            // below.
            if (selectionTime > 0.0f)
              drawString = "SelectTime: " +
                           string.Format(CultureInfo.InvariantCulture, "{0:0.0}s", selectionTime).PadRight(14, '.') + " ▲▼";
            else
              drawString = "SelectTime: " +
                           string.Format(CultureInfo.InvariantCulture, "Infinite").PadRight(14, '.') + " ▲▼";
            menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

            //  Fade not available '▲' up arrow
            if (selectionTime >= 100.0f)
            {
              drawString = "▲▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                ForeColor);
            }

            //  Fade not available '▼' down arrow
            if (selectionTime <= 0.0f)
            {
              drawString = "▼";
              menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right,
                                basicFadeColor);
            }
            break;
          #endregion
        }

        // Main Tabs ********************************************
        UpdateRectangle(FixTransX(-1.0f), FixTransY(0.89f), FixDeltaX(2.0f), FixDeltaY(m_DyMFont));
        // The tab strip spans the full menu width, split into quarters. For 400 pixels the Math,
        // Channels, Markers and Display hotspots start at X, X+100, X+200 and X+300, each 100
        // wide.
        menuRectangles.Math = new Rectangle(rectangle.X, rectangle.Y,
                                            (int) (rectangle.Width/4.0), rectangle.Height);
        menuRectangles.Channels = new Rectangle(rectangle.X + (int) (rectangle.Width*0.25), rectangle.Y,
                                                (int) (rectangle.Width/4.0), rectangle.Height);
        menuRectangles.Markers = new Rectangle(rectangle.X + (int) (rectangle.Width*0.5), rectangle.Y,
                                               (int) (rectangle.Width/4.0), rectangle.Height);
        menuRectangles.Display = new Rectangle(rectangle.X + (int) (rectangle.Width*0.75), rectangle.Y,
                                               (int) (rectangle.Width/4.0), rectangle.Height);

        // All four tab names are drawn faded, then redrawn in ForeColor. Outside the Professional
        // edition the second string has spaces in place of "Math", so that tab stays faded. Both
        // strings have the same length, so centred drawing places the names at the same spots.
        drawString = "  Math    Chan's  Markers  Display";
        menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Center, basicFadeColor);
        if (Instrument.m_edition == Edition.Professional)
          drawString = "  Math    Chan's  Markers  Display";
        else
          drawString = "          Chan's  Markers  Display";
        menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Center, ForeColor);

        // Exit Button *******************************************
        UpdateRectangle(FixTransX(0.0f), FixTransY(-0.91f + m_DyMFont), FixDeltaX(m_XScalingCoeficient - m_DxMFont),
                        FixDeltaY(m_DyMFont));

        // The Exit hotspot is the right quarter of its row, ending at the row's right edge, and
        // "Exit" is drawn right-aligned into it.
        nextPos = rectangle.Right - (int) (0.25*rectangle.Width);
        menuRectangles.Exit = new Rectangle(nextPos, rectangle.Y, (int) (0.25*rectangle.Width), rectangle.Height);

        drawString = "Exit";
        menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);
      }
      else
      {
        // With no menu open, SET is only outlined. Its label is in ForeColor while hotspots are
        // enabled and faded otherwise.
        device.SetStreamSource(0, menuHotspot, 0);
        device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);

        UpdateRectangle(TransformedX(0.37f), TransformedY(1.1f + m_DyTFont/2), TransDeltaX(3.0f*m_DxTFont),
                        TransDeltaY(m_DyTFont));

        drawString = "SET";
        if (hotspotEnabled)
        {
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               ForeColor);
        }
        else
          defaultFont.DrawText(null, drawString, rectangle,
                               DrawTextFormat.Top,
                               basicFadeColor);
      }

      //  Zoom Lasso (selection box).
      if (zoomInProgress)
      {
        // The zoom lasso is drawn last, over every other element including an open menu, as a
        // five-segment strip over six vertices.
        device.SetStreamSource(0, lasso, 0);
        device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
      }

      //  Required to end rendering.
      device.EndScene();

      //  Present the back buffer to the display.
      if (IsDirect3dDeviceAvailable())
      {
        // Availability is checked again after EndScene, and nothing is shown if the device is
        // gone. A non-layered parent form gets a normal Present of the back buffer.
        if (Utility.IsLayeredForm(ParentForm.Handle) == false)
          device.Present();
        else
        {
          // For a layered parent form, the frame is copied out through ImageExtractor into
          // displayPanel's BackgroundImage, and backgroundChanged is set. InitializeGraphics then
          // runs again, and its result is stored in graphicsReady.
          backgroundChanged = true;
          displayPanel.BackgroundImage = ImageExtractor(device);
          graphicsReady = InitializeGraphics();
        }
      }
    }
    #endregion
  }
}
