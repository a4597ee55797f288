/*
 * Draws one full frame of the strip chart through a Direct3D device, in painter's order. The order
 * is memo captions and event glyphs, channel traces, alarm bands, timebase controls, lane grids
 * and scales, markers and their readouts, the status bar and player controls, an optional settings
 * or memo menu, the time labels under the plot, and finally the 3-D lane names. Most chart state
 * is read through the *Clone fields, and activeStatus is copied into activeStatusClone partway
 * through. Each UpdateRectangle call is followed by uses of the shared rectangle field, so it must
 * come before the text or hotspot it places. Copies of these rectangles are kept on timebase,
 * lanes, menuRectangles, annotationRectangles and displayRectangles as hotspot areas. The frame
 * ends with Present, or for a layered parent form by copying the rendered image into the panel
 * background.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Debug = System.Diagnostics.Debug;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// This class performs an onscreen rendering of the chart data.
	/// </summary>
	public partial class StripChart : Graph, IOwner
	{
		/// <summary>
		/// Renders the chart graphics using Direct3D accelerated primitives.
		/// </summary>
		[Obfuscation( Exclude = false, Feature = "default", StripAfterObfuscation = false )]
		protected override void RenderGraphics()
		{
			// Checked before BeginScene, so an early return never leaves a scene open. The same
			// check is repeated before presenting.
			if ( !IsDirect3dDeviceAvailable() )
				return ;

			// Clears the whole target to the background colour. Later calls with rectangleArray
			// reuse Clear to erase only single bands beside the plot.
			device.Clear( ClearFlags.Target, BackColor, 1.0f, 0 );
			device.BeginScene();

			// positionScreen, positionStatus and positionString are scratch pixel coordinates
			// reused through the method. positionScreen holds the chart header row and later
			// hotspot x offsets, and positionStatus holds the logger row.
			int positionScreen = 0;
			int positionStatus = 0;

			int transformedX = 0;

			// All row captions share one x coordinate, half a small-font width inside the left
			// plot edge at -1. The same value seeds positionString below.
			transformedX = TransformedX( -1.0f + 0.5f * m_DxSFont );

			// This first lane pass writes the fixed row captions. A lane is shown when no lane is
			// selected, or when its index plus Lane0 equals the selection; for example, lane 2
			// shows only for the selection Lane0 + 2.
			for ( int i = 0; i < laneGroup.numberOfLanesClone; i++ )
			{
				if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone == i + ( int )Selection.Lane0 )
				{
					// The USR caption row exists only in the Professional edition. It is offset
					// from the lane's upper edge by alphaFactor small-font heights.
					if ( Instrument.m_edition == Edition.Professional && displayMemos )
					{
						drawString = "USR";
						positionScreen = TransformedY( laneGroup.lane[i].upperPositionClone - ( alphaFactor * m_DySFont ) );
						// Caption boxes are four small-font widths wide and one high, and LOG and
						// DAQ use the same box shape.
						UpdateRectangle( transformedX, positionScreen, TransDeltaX( 4.0f * m_DxSFont ), TransDeltaY( m_DySFont ) );
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
					}

					// The LOG row lies beyond the lane's lower edge by deltaPosition plus a
					// quarter font height. The memo loop uses the same expression for
					// positionStatus, so logger glyphs line up with this caption.
					if ( displayMemos && loggerEnabled )
					{
						drawString = "LOG";
						positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + laneGroup.lane[i].deltaPosition + ( m_DySFont / 4.0f ) );
						UpdateRectangle( transformedX, positionScreen, TransDeltaX( 4.0f * m_DxSFont ), TransDeltaY( m_DySFont ) );
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
					}

					// The DAQ row is offset 1.6 font heights from the lower edge, which is the
					// same offset the memo loop gives positionScreen for acquisition events.
					if ( displayMemos )
					{
						drawString = "DAQ";
						positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + ( 1.6f * m_DySFont ) );
						UpdateRectangle( transformedX, positionScreen, TransDeltaX( 4.0f * m_DxSFont ), TransDeltaY( m_DySFont ) );
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
					}
				}
			}

			// Every drawn memo overwrites this value, so the start value only matters as a
			// default.
			int positionString = transformedX;

			// Memo glyphs are placed only when data exists. A scanCountClone of zero skips them
			// even if memos are listed.
			if ( displayMemos && memoList.Count > 0 && scanCountClone > 0 )
			{
				for ( int n = 0; n < memoList.Count; n++ )
				{
					Memo memo = memoList[n];
					// Maps the memo's scan count to a horizontal position, where 1.0 is the newest
					// displayed sample. For example, last count 1000, memo at 900, scaleFactor 0.5
					// and scan rate 100 give 1 - 100*0.5/100 = 0.5. Older memos get smaller
					// values.
					float position = 1.0f - ( DisplayLastCount() - memo.scanCount ) * timebase.scaleFactor / scanRateClone;

					// Memos within -2..2 are drawn, which is twice the plot span. Anything that
					// lands in the bands at x 1..2 and -2..-1 is erased by the partial clears made
					// after this loop.
					if ( position >= -2.0f && position <= 2.0f )
					{
						for ( int i = 0; i < laneGroup.numberOfLanesClone; i++ )
						{
							// localpos is a per-lane copy because the stop and error cases shift
							// it left. position itself stays unshifted for the later == 1.0 tests.
							float localpos = position;

							if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone == i + ( int )Selection.Lane0 )
							{
								// Each case picks a glyph and its rows: positionScreen is the
								// chart header row and positionStatus the logger row. User and
								// error memos leave positionStatus unchanged, which does no harm
								// because the logger branch skips both.
								switch ( memo.memoType )
								{
									// User memos show their own label text in the USR row.
									// displayMemos is already known to be true here from the
									// enclosing test.
									case MemoType.User:
										if ( displayMemos )
										{
											positionString = TransformedX( localpos );
											positionScreen = TransformedY( laneGroup.lane[i].upperPositionClone - ( alphaFactor * m_DySFont ) );
											drawString = memoList[n].label;
										}

										break;

									// Start, resume, trigger and log start share the ► glyph,
									// drawn right at the event position.
									case MemoType.DaqStart:
									case MemoType.DaqResume:
									case MemoType.DaqTrig:
									case MemoType.LogStart:
										positionString = TransformedX( localpos );
										positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + ( 1.6f * m_DySFont ) );
										positionStatus = TransformedY( laneGroup.lane[i].lowerPositionClone + laneGroup.lane[i].deltaPosition + ( m_DySFont / 4.0f ) );
										drawString = "►";
										break;


									// Arming uses its own glyph on the same two rows as the start
									// events.
									case MemoType.DaqArm:
										positionString = TransformedX( localpos );
										positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + ( 1.6f * m_DySFont ) );
										positionStatus = TransformedY( laneGroup.lane[i].lowerPositionClone + laneGroup.lane[i].deltaPosition + ( m_DySFont / 4.0f ) );
										drawString = "\u25CA";
										break;

									// Stop, pause and log stop draw ■ one small-font width plus
									// two pixels left of the event, so the square sits to the left
									// of the event point.
									case MemoType.DaqStop:
									case MemoType.DaqPause:
									case MemoType.LogStop:
										localpos -= 1.0f * m_DxSFont;
										positionString = TransformedX( localpos ) - 2;
										positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + ( 1.6f * m_DySFont ) );
										positionStatus = TransformedY( laneGroup.lane[i].lowerPositionClone + laneGroup.lane[i].deltaPosition + ( m_DySFont / 4.0f ) );
										drawString = "■";
										break;

									// Errors shift two font widths left, are drawn in red with the
									// larger default font, and use only the header row.
									case MemoType.DaqError:
										localpos -= 2.0f * m_DxSFont;
										positionString = TransformedX( localpos );
										positionScreen = TransformedY( laneGroup.lane[i].lowerPositionClone + ( 1.6f * m_DySFont ) );
										drawString = "!";
										break;
								}

								// Errors have their own branch, so they never reach the logger row
								// below.
								if ( memo.memoType == MemoType.DaqError )
								{
									// chart headers
									UpdateRectangle( positionString, positionScreen, TransDeltaX( 1.0f ), TransDeltaY( m_DySFont ) );
									// After the red glyph, a bar in the background colour is drawn
									// in the same rectangle. This is skipped when the memo sits
									// exactly at the newest position 1.0.
									defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, Color.Red );

									// chart body
									if ( position != 1.0f )
										smallFont.DrawText( null, "|", rectangle, DrawTextFormat.Left, BackColor );
								}
								else
								{
									// Log start and log stop are kept out of the chart header row
									// and appear only in the logger row.
									if ( memo.memoType != MemoType.LogStart && memo.memoType != MemoType.LogStop )
									{
										// chart headers
										UpdateRectangle( positionString, positionScreen, TransDeltaX( 1.0f ), TransDeltaY( m_DySFont ) );
										// For a pause, a background-coloured bar follows in the
										// same rectangle. It is omitted when acquisition is
										// Stopped and the pause sits exactly at position 1.0.
										smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );

										// chart body
										if ( memo.memoType == MemoType.DaqPause )
											if ( !( activeStatus == ActiveStatus.Stopped && position == 1.0f ) )
												smallFont.DrawText( null, "|", rectangle, DrawTextFormat.Left, BackColor );
									}

									// The logger row repeats acquisition events, but never user
									// memos or plain stops.
									if ( loggerEnabled && memo.memoType != MemoType.User && memo.memoType != MemoType.DaqStop )
									{
										// logger headers
										UpdateRectangle( positionString, positionStatus, TransDeltaX( 1.0f ), TransDeltaY( m_DySFont ) );
										// Uses the positionStatus set by the switch, so logger
										// glyphs align with the LOG caption. The pause bar follows
										// the same rule as in the header row.
										smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );

										// logger body
										if ( memo.memoType == MemoType.DaqPause )
											if ( !( activeStatus == ActiveStatus.Stopped && position == 1.0f ) )
												smallFont.DrawText( null, "|", rectangle, DrawTextFormat.Left, BackColor );
									}
								}
							}
						}
					}
				}
			}

			// refresh y-axis
			UpdateRectangle( TransformedX( 1.0f ), TransformedY( 1.0f ), TransDeltaX( 1.0f ), TransDeltaY( 2.0f ) );
			// The one-element rectangleArray carries the band right of x = 1, so Clear erases only
			// that band. This removes memo text that spilled past the plot before the channel
			// labels are drawn there.
			rectangleArray[0] = rectangle;
			device.Clear( ClearFlags.Target, BackColor, 1.0f, 0, rectangleArray );

			// plot channel traces (plot channel selections & visible channels only)
			for ( int i = 0; i < channelGroup.numberOfChannelsClone; i++ )
			{
				// A channel is drawn only when no lane is selected, or when its destination lane
				// is the selected one. The selection enum value minus Lane0 gives the lane
				// index.
				if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone - ( int )Selection.Lane0 == ( int )channelGroup.channel[i].destinationClone )
				{
					// Hidden channels get no trace, no CH label and no position marker.
					if ( channelGroup.channel[i].visible )
					{
						// vertsDataLength is shared, so every channel's curData buffer is drawn
						// with the same vertex count.
						if ( vertsDataLength > 0 )
						{
							// Stream 0 is rebound for each channel, and the primitive calls below
							// read curData from vertex 0.
							device.SetStreamSource( 0, channelGroup.channel[i].curData, 0 );

							// A LineStrip of vertsDataLength segments reads vertsDataLength + 1
							// vertices, while the PointList below reads vertsDataLength vertices.
							if ( channelGroup.channel[i].plotStyle == PlotStyle.Solid )
								device.DrawPrimitives( PrimitiveType.LineStrip, 0, vertsDataLength );

							if ( channelGroup.channel[i].plotStyle == PlotStyle.Dots )
								device.DrawPrimitives( PrimitiveType.PointList, 0, vertsDataLength );

							// LineList joins vertices in pairs 0-1, 2-3 and so on, and leaves the
							// gaps between pairs undrawn. With vertsDataLength 10 this gives 5
							// segments over vertices 0 to 9. Below 4 the code draws a plain strip
							// instead.
							if ( channelGroup.channel[i].plotStyle == PlotStyle.Dashed )
							{
								if ( vertsDataLength < 4 )
									device.DrawPrimitives( PrimitiveType.LineStrip, 0, vertsDataLength );
								else
									device.DrawPrimitives( PrimitiveType.LineList, 0, vertsDataLength / 2 );
							}

							// plot breaks in the data
							if ( breakDataLength > 0 )
							{
								// Break marks come from a separate buffer as breakDataLength
								// independent segments, which read twice that many vertices. They
								// are drawn only when the trace itself was drawn.
								device.SetStreamSource( 0, channelGroup.channel[i].breakData, 0 );
								device.DrawPrimitives( PrimitiveType.LineList, 0, breakDataLength );
							}
						}

						// The invariant culture keeps the index digits independent of the user's
						// locale, giving labels such as CH3.
						drawString = "CH" + i.ToString( System.Globalization.CultureInfo.InvariantCulture );
						// The label sits at x 1.05, inside the band cleared above. Half a
						// text-font height is added to the channel's position, so the label rests
						// on that level.
						UpdateRectangle( TransformedX( 1.05f ), TransformedY( channelGroup.channel[i].position + ( m_DyTFont / 2.0f ) ), TransDeltaX( 4.5f * m_DxTFont ), TransDeltaY( m_DyTFont ) );
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, channelGroup.channel[i].color );
						device.SetStreamSource( 0, channelGroup.channel[i].positionMarker, 0 );
						// One TriangleStrip primitive is a single triangle made of the first three
						// vertices of positionMarker.
						device.DrawPrimitives( PrimitiveType.TriangleStrip, 0, 1 );
					}
				}
			}

			// Alarm bands are skipped entirely when the data source is External.
			if ( dataSourceClone != DataSource.External )
			{
				for ( int i = 0; i < alarmGroup.numberOfAlarmsClone; i++ )
				{
					// In the Professional edition, alarms with a Custom condition are not drawn.
					if (Instrument.m_edition == Edition.Professional && alarmGroup.alarm[i].conditionClone == Condition.Custom)
						continue;

					// The alarm source is used as a channel index. Values outside
					// 0..numberOfChannelsClone-1 skip the alarm instead of indexing the channel
					// array.
					int n = ( int )alarmGroup.alarm[i].sourceClone;

					if ( n >= 0 && n <= channelGroup.numberOfChannelsClone - 1 )
					{
						int k = ( int )channelGroup.channel[n].destinationClone;

						// The alarm follows its source channel's lane, so it obeys the same lane
						// filter as that channel's trace.
						if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone - ( int )Selection.Lane0 == k )
						{
							if ( channelGroup.channel[n].visible && vertsDataLength > 0 && alarmGroup.alarm[i].pointsCount > 0 )
							{
								// Blending is on only for this draw and switched off right after,
								// so later opaque draws are unaffected. A strip of pointsCount
								// vertices forms pointsCount - 2 triangles.
								device.RenderState.AlphaBlendEnable = true;
								device.SetStreamSource( 0, alarmGroup.alarm[i].points, 0 );
								device.DrawPrimitives( PrimitiveType.TriangleStrip, 0, alarmGroup.alarm[i].pointsCount - 2 );
								device.RenderState.AlphaBlendEnable = false;
							}
						}
					}
				}
			}

			// refresh x-axis
			UpdateRectangle( TransformedX( -2.0f ), TransformedY( 1.0f ), TransDeltaX( 1.0f ), TransDeltaY( 2.0f ) );
			// The band from x -2 to -1 is cleared after the traces and alarms. This trims anything
			// drawn left of the plot before the lane scale labels and auto buttons are placed
			// there.
			rectangleArray[0] = rectangle;
			device.Clear( ClearFlags.Target, BackColor, 1.0f, 0, rectangleArray );

			// timebase scale 
			UpdateRectangle( TransformedX( 0.59f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 0.4f ), TransDeltaY( m_DyTFont ) );
			// A copy of the label rectangle is kept on timebase as its hotspot area, because
			// rectangle itself is overwritten by the next UpdateRectangle.
			timebase.textHotspotRect = new Rectangle( rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height );

			drawString = timebase.name;
			defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

			UpdateRectangle( TransformedX( 0.59f ), TransformedY( 1.0625f + m_DyTFont ), TransDeltaX( 0.4f ), TransDeltaY( m_DyTFont ) );

			// The arrow hotspots are cut from this row. The up arrow starts 60% across and is a
			// tenth of the width minus 2 pixels, and the down arrow follows after a 2-pixel gap.
			// For a 200-pixel row, up is at X+120 width 18 and down at X+140 width 18.
			positionScreen = rectangle.X + ( int )( 0.6f * rectangle.Width );
			timebase.upArrowHotspotRect = new Rectangle( positionScreen, rectangle.Y, ( rectangle.Width / 10 ) - 2, rectangle.Height );
			positionScreen = positionScreen + timebase.upArrowHotspotRect.Width + 2;

			timebase.downArrayHotspotRect = new Rectangle( positionScreen, rectangle.Y, ( rectangle.Width / 10 ) - 2, rectangle.Height );

			// The scale text is padded to six characters, so ▲▼ always fall in columns 7 and 8.
			// The faded overlays below put six spaces first to reach the same columns, which
			// assumes spaces and the scale's characters have equal width.
			drawString = timebase.scaleString.PadRight( 6 ) + @"▲▼";
			defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

			if ( timebase.scale != TimebaseScale.ToAutoScale )
			{
				if ( hotspotEnabled )
				{
					// At or above To100dPerDiv the ▲ is redrawn faded, and at or below To1µsPerDiv
					// the ▼ is. Between the two, both arrows stay in the foreground colour.
					if ( timebase.scale >= TimebaseScale.To100dPerDiv )
					{
						drawString = new string( ' ', 6 ) + @"▲ ";
						defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
					}
					else if ( timebase.scale <= TimebaseScale.To1µsPerDiv )
					{
						drawString = new string( ' ', 6 ) + @" ▼";
						defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
					}
				}
				else
				{
					// With hotspots disabled, both arrows are redrawn faded over the foreground
					// ones.
					drawString = new string( ' ', 6 ) + @"▲▼";
					defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
				}
			}
			else
			{
				// The auto timebase has no preset steps, so both arrows are shown faded.
				drawString = new string( ' ', 6 ) + @"▲▼";
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
			}

			// A five-segment LineStrip reads six vertices from autoHotspot to outline the A
			// button.
			device.SetStreamSource( 0, timebase.autoHotspot, 0 );
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );

			UpdateRectangle( TransformedX( 0.974f - ( m_DxTFont / 2.0f ) ), TransformedY( 1.1f + ( m_DyTFont / 2.0f ) ), TransDeltaX( m_DxTFont ), TransDeltaY( m_DyTFont ) );
			drawString = "A";

			// In auto mode the "A" button is filled and its letter is drawn in the
			// background colour, as on the lanes' auto buttons. Vertex buffer
			// autoHotspot is still bound from the outline draw.
			if ( timebase.scale == TimebaseScale.ToAutoScale )
			{
				// TriangleList 0, 2 reads vertices 0 to 5, the same six that the outline used.
				device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, BackColor );
			}
			else
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

			// scan rate label
			if ( selectionClone == Selection.Timebase )
			{
				UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.55f ), TransDeltaY( m_DyTFont ) );
				// This label occupies the shared header row only while the timebase is selected.
				// Marker, player and span readouts use the same row, each gated on the selection.
				drawString = "DAQ Rate: " + Utility.MeasureString( scanRate, "Hz" ).PadLeft( 8 ) + " (" + dataSourceClone.ToString() + ")";
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );
			}

			// plot lane y-axis gridlines once
			device.SetStreamSource( 0, yPointListGrid, 0 );
			// m_DotsPerYGrid points are read from yPointListGrid and drawn once for all lanes
			// rather than per lane.
			device.DrawPrimitives( PrimitiveType.PointList, 0, m_DotsPerYGrid );

			// plot numeric labels for lane scales
			for ( int i = 0; i < laneGroup.numberOfLanesClone; i++ )
			{
				// This second lane pass draws each lane's decoration, using the same lane filter
				// as the caption pass.
				if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone == i + ( int )Selection.Lane0 )
				{
					Lane lane = laneGroup.lane[i];

					// auto button
					device.SetStreamSource( 0, lane.autoHotspot, 0 );
					// Outlines the lane's auto button. Its text box at x -1.08 is placed from the
					// lane's median position.
					device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );

					UpdateRectangle( TransformedX( -1.08f ), TransformedY( ( lane.medianPosition ) + 0.0375f ), TransDeltaX( 0.06f ), TransDeltaY( 0.075f ) );
					drawString = "A";

					// Any range style other than Fixed shows the auto button filled.
					if ( lane.range.rangeStyle != RangeStyle.Fixed )
					{
						// Fixed is the only range style whose auto button is drawn unfilled.
						device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
						defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Center, BackColor );
					}
					else
					{
						defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Center, ForeColor );
					}

					// The y grid and the contrast cover are blended. The 8 lines read 16 vertices
					// and the cover's two triangles read 6.
					device.RenderState.AlphaBlendEnable = true;

					device.SetStreamSource( 0, lane.yLineListGrid, 0 );
					device.DrawPrimitives( PrimitiveType.LineList, 0, 8 );

					device.SetStreamSource( 0, lane.contrastCover, 0 );
					device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );

					device.RenderState.AlphaBlendEnable = false;

					// The x grid draws 100 separate segments from 200 vertices, opaque, since
					// blending was switched off first.
					device.SetStreamSource( 0, lane.xLineListGrid, 0 );
					device.DrawPrimitives( PrimitiveType.LineList, 0, 100 );

					device.SetStreamSource( 0, lane.border, 0 );
					// Four LineStrip segments read five vertices, which closes a rectangle when
					// the fifth repeats the first.
					device.DrawPrimitives( PrimitiveType.LineStrip, 0, 4 );

					// hide for Auto-Range
					if ( lane.range.rangeStyle != RangeStyle.NonOverlapped )
					{
						// Limit labels are right-aligned in a box seven font widths wide that ends
						// half a width left of the plot edge. The lower one is offset from the
						// lower edge by alphaFactor heights. Both boxes are kept as the lane's
						// scale hotspots.
						UpdateRectangle( TransformedX( -1.0f - ( 7.5f * m_DxSFont ) ), TransformedY( lane.lowerPositionClone + ( alphaFactor * m_DySFont ) ), TransDeltaX( 7.0f * m_DxSFont ), TransDeltaY( m_DySFont ) );
						lane.lowerScaleHotspotRect = new Rectangle( rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height );
						drawString = lane.Range.DisplayLowerLimit;
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						UpdateRectangle( TransformedX( -1.0f - ( 7.5f * m_DxSFont ) ), TransformedY( lane.upperPositionClone ), TransDeltaX( 7.0f * m_DxSFont ), TransDeltaY( m_DySFont ) );
						lane.upperScaleHotspotRect = new Rectangle( rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height );
						drawString = lane.Range.DisplayUpperLimit;
						smallFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
					}
				}
			}

			// plot markers
			for ( int i = 0; i < maxMarkers; i++ )
			{
				// A disabled marker draws nothing and shows no readout.
				if ( markerGroup.marker[i].enabled )
				{
					// A marker is drawn horizontally only if it is Horizontal and either just one
					// lane exists or a lane is selected. Otherwise a vertical trace is drawn,
					// whatever its orientation.
					if ( markerGroup.marker[i].orientation == Orientation.Horizontal && ( laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None ) )
					{
						// Point size scales with the panel. A 900-pixel-wide panel gives 3-pixel
						// points here, while vertical traces use height / 200.
						device.RenderState.PointSize = displayPanel.Width / 300f;
						device.SetStreamSource( 0, markerGroup.marker[i].positionXTrace, 0 );
						// PointList from vertex 1 with 149 points reads vertices 1 to 149 and
						// skips vertex 0. The vertical trace reads vertices 1 to 119.
						device.DrawPrimitives( PrimitiveType.PointList, 1, 149 );
					}
					else
					{
						device.RenderState.PointSize = displayPanel.Height / 200f;
						device.SetStreamSource( 0, markerGroup.marker[i].positionYTrace, 0 );
						device.DrawPrimitives( PrimitiveType.PointList, 1, 119 );
					}

					// Point size is reset to 1, so later PointList draws such as the y grid on the
					// next frame use 1-pixel points.
					device.RenderState.PointSize = 1f;

					// The readout appears only for the marker whose Selection value equals Marker0
					// plus its index.
					if ( ( int )selectionClone == i + ( int )Selection.Marker0 )
					{
						UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 2.00f ), TransDeltaY( m_DyTFont ) );

						// Repeats the test from the drawing branch, so the readout matches the way
						// the marker was actually drawn.
						if ( markerGroup.marker[i].orientation == Orientation.Horizontal && ( laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None ) )
						{
							// With a single lane and no selection, n stays 0, which is that lane.
							int n = 0;

							if ( laneSelectionClone != Selection.None )
								n = ( int )laneSelectionClone - ( int )Selection.Lane0;

							// For NonOverlapped lanes a fixed text is shown instead of a position
							// value.
							if ( laneGroup.lane[n].range.rangeStyle != RangeStyle.NonOverlapped )
							{
								markerGroup.marker[i].positionString = laneGroup.lane[n].PositionString( markerGroup.marker[i].position );
								drawString = "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos:" + markerGroup.marker[i].positionString.PadLeft( 9 );
								// The partner marker is index 0 for any other marker, and
								// maxMarkers - 1 for marker 0, so with two markers they pair with
								// each other. A delta is added only when the partner is enabled
								// and also horizontal.
								if ( markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].enabled )
								{
									if ( markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].orientation == Orientation.Horizontal )
									{
										// The delta is the absolute difference of the two
										// positions, formatted by the lane's own PositionString.
										float distance = Math.Abs( markerGroup.marker[i].position - markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].position );
										string deltaString = "   Δ:" + laneGroup.lane[n].PositionString( distance ).PadLeft( 9 );

										drawString += deltaString;
									}
								}
							}
							else
							{
								drawString = "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: Relative to CH's Pos & Scale";
							}

							defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, markerGroup.marker[i].color );
							// Skips the time readout below, which serves vertical markers.
							continue;
						}

						// The readout is drawn in two passes. A faded template first fills the
						// unused leading columns, then the value is drawn right-padded to 18 in
						// the marker colour on top. The faded colour is the marker colour blended
						// 0.5 with the background.
						if ( countStyle == CountStyle.TimeSpan )
						{
							markerGroup.marker[i].positionString = timebase.TimeStringFromPosition( markerGroup.marker[i].position, DisplayLastCount() / ( double )scanRateClone );
							// The template "000d, 00:00:00.000" has 18 characters, and Substring
							// keeps its first 18 - length. A 12-character value therefore shows
							// "000d, " faded before it. A value longer than 18 characters makes
							// the Substring length negative and throws.
							defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - markerGroup.marker[i].positionString.Length ), rectangle, DrawTextFormat.Left, Utility.ColorBlending( 0.5f, markerGroup.marker[i].color, BackColor ) );
							defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + markerGroup.marker[i].positionString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, markerGroup.marker[i].color );
						}
						else
						{
							// Sample counts use the same idea with zeros. "1234" is drawn faded as
							// 000001234 and then as a space-padded 1234, so only the five leading
							// zeros appear faded.
							markerGroup.marker[i].positionString = timebase.SmplStringFromPosition( markerGroup.marker[i].position, DisplayLastCount(), scanRateClone );
							defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + markerGroup.marker[i].positionString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, Utility.ColorBlending( 0.5f, markerGroup.marker[i].color, BackColor ) );
							defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + markerGroup.marker[i].positionString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, markerGroup.marker[i].color );
						}

						if ( markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].enabled ) // more than one marker for delta position
						{
							// A time delta is shown when the partner marker is vertical,
							// or when several lanes are visible with none selected, since markers
							// are vertical in that case.
							if ( markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].orientation == Orientation.Vertical || ( laneGroup.numberOfLanesClone != 1 && laneSelectionClone == Selection.None ) )
							{
								if ( countStyle == CountStyle.TimeSpan )
								{
									// The delta is placed after 18 spaces, so it starts past the
									// position column written above.
									drawString =  "  Δ: " + timebase.TimeStringFromDeltaPos( markerGroup.marker[i].position, markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].position, DisplayLastCount(), scanRateClone ).PadLeft( 6 );
									defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + string.Empty.PadRight( 18 ) + drawString, rectangle, DrawTextFormat.Left, markerGroup.marker[i].color );
								}
								else
								{
									// The sample delta gets the same faded-zero treatment, shifted
									// past a nine-space position column.
									drawString = timebase.SmplStringFromDeltaPos( markerGroup.marker[i].position, markerGroup.marker[i != 0 ? 0 : maxMarkers - 1].position, DisplayLastCount(), scanRateClone );
									defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + string.Empty.PadRight( 9 ) + "      Δ: " + drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, Utility.ColorBlending( 0.5f, markerGroup.marker[i].color, BackColor ) );
									defaultFont.DrawText( null, "MK" + i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " Pos: " + string.Empty.PadRight( 9 ) + "      Δ: " + drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, markerGroup.marker[i].color );
								}
							}
						}
					}
				}
			}

			// refresh status bar
			device.SetStreamSource( 0, playerModeHotspot, 0 );
			// In the status bar, each hotspot buffer is outlined with a LineStrip. Where a state
			// is active, the button is also filled from the same vertices.
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );

			// player mode
			UpdateRectangle( TransformedX( 0.21f ), TransformedY( 1.1f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 3 * m_DxTFont ), TransDeltaY( m_DyTFont ) );
			drawString = "PLY";

			// PLY is filled while playback mode is on.
			if ( playbackMode )
			{
				device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, BackColor );
			}
			else
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

			// player run
			device.SetStreamSource( 0, playerRunHotspot, 0 );
			// The run icon's outline uses vertices 0 to 4. Its glyph starts at vertex 5 with three
			// segments and one triangle.
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 4 );
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 5, 3 );
			device.DrawPrimitives( PrimitiveType.TriangleList, 5, 1 );

			// player pause
			device.SetStreamSource( 0, playerPauseHotspot, 0 );
			// Pause has two bar glyphs starting at vertices 5 and 11. Each is outlined by five
			// segments and filled by two triangles.
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 4 );
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 5, 5 );
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 11, 5 );
			device.DrawPrimitives( PrimitiveType.TriangleList, 5, 2 );
			device.DrawPrimitives( PrimitiveType.TriangleList, 11, 2 );

			// player stop
			device.SetStreamSource( 0, playerStopHotspot, 0 );
			// Stop draws one glyph from vertex 5, outlined by five segments and filled by two
			// triangles.
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 4 );
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 5, 5 );
			device.DrawPrimitives( PrimitiveType.TriangleList, 5, 2 );

			if ( playbackMode )
			{
				UpdateRectangle( TransformedX( -0.756f ), TransformedY( -1.125f ), TransDeltaX( 0.1f ), TransDeltaY( 0.075f ) );
				// The -/+ box is split into halves with a one-pixel gap. For width 41, decrement
				// covers X to X+19 and increment starts at X+20, each 19 wide.
				displayRectangles.PlayerRateDecrement = new Rectangle( rectangle.X, rectangle.Y, rectangle.Width / 2 - 1, rectangle.Height );
				displayRectangles.PlayerRateIncrement = new Rectangle( displayRectangles.PlayerRateDecrement.Right + 1, rectangle.Y, rectangle.Width / 2 - 1, rectangle.Height );
				drawString = @"-/+";
				smallFont.DrawText( null, drawString, rectangle, ( DrawTextFormat.Center | DrawTextFormat.VerticalCenter ), ForeColor );

				// The player cursor is outlined opaquely, then filled from the same vertices with
				// blending on.
				device.SetStreamSource( 0, playerCursor, 0 );
				device.DrawPrimitives( PrimitiveType.LineStrip, 0, 5 );

				device.RenderState.AlphaBlendEnable = true;
				device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
				device.RenderState.AlphaBlendEnable = false;

				// While the player is selected, Hist Pos takes the header row, using the same
				// two-pass template as the marker readouts.
				if ( selectionClone == Selection.Player )
				{
					UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.6f ), TransDeltaY( m_DyTFont ) );

					string histPosLabel = "Hist Pos:";

					if ( countStyle == CountStyle.TimeSpan )
					{
						// playerCursorCount divided by the scan rate gives seconds; for example,
						// 500 samples at a rate of 100 give 5 s.
						drawString = Timebase.TimeString( playerCursorCount / ( double )scanRateClone, false );
						defaultFont.DrawText( null, histPosLabel + " " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
						defaultFont.DrawText( null, histPosLabel + " " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
					}
					else
					{
						drawString = playerCursorCount.ToString( System.Globalization.CultureInfo.InvariantCulture );
						defaultFont.DrawText( null, histPosLabel + " " + drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, basicFadeColor );
						defaultFont.DrawText( null, histPosLabel + " " + drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, ForeColor );
					}
				}

				UpdateRectangle( TransformedX( -1.0f ), TransformedY( -1.025f ), TransDeltaX( 2.0f ), TransDeltaY( m_DyTFont ) );
				// playbackRate is used as a power-of-ten exponent: a value that casts to -1 shows
				// 0.1x and one that casts to 2 shows 100x. Only the number and "x)" are padded to
				// 7, giving for example "(»:  0.1x)".
				drawString = "(»:" + string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0:0.###}x)", Math.Pow( 10, ( int )playbackRate ) ).PadLeft( 7 );
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Center, ForeColor );
			}

			device.SetStreamSource( 0, playerProgress, 0 );
			// The progress fill is blended, and playerBorder then outlines it with four segments.
			device.RenderState.AlphaBlendEnable = true;
			device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
			device.RenderState.AlphaBlendEnable = false;

			device.SetStreamSource( 0, playerBorder, 0 );
			device.DrawPrimitives( PrimitiveType.LineStrip, 0, 4 );

			UpdateRectangle( TransformedX( -1.0f ), TransformedY( -1.1625f + m_DyTFont / 2.0f ), TransDeltaX( 2.0f ), TransDeltaY( m_DyTFont ) );
			// Buffer fill percentage in a six-wide field: 250 of 1000 scans gives " 25.00%". The
			// 100.0 factor makes the division floating point, so a zero buffer length yields
			// infinity or NaN text instead of an exception.
			drawString = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0,6:##0.00}%", 100.0 * scanCountClone / dataBufferLength );

			defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

			// daq run, pause, stop
			if ( dataSourceClone == DataSource.History )
			{
				// In History mode the run hotspot becomes the E button, filled while history is
				// editable. No pause or stop icons are drawn.
				device.SetStreamSource( 0, daqRunHotspot, 0 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );
				UpdateRectangle( TransformedX( -0.99f ), TransformedY( 1.1f + ( m_DyTFont / 2.0f ) ), TransDeltaX( m_DxTFont ), TransDeltaY( m_DyTFont ) );
				drawString = "E";

				if (historyEditable)
				{
					device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
					defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, BackColor);
				}
				else
					defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.Left, ForeColor);
			}
			else if ( dataSource != DataSource.External )
			{
				// For other non-External sources the run, pause and stop icons are drawn. Their
				// outlines have five segments and their glyph vertices start at 6 and 12.
				device.SetStreamSource( 0, daqRunHotspot, 0 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 6, 3 );
				device.DrawPrimitives( PrimitiveType.TriangleList, 6, 1 );

				device.SetStreamSource( 0, daqPauseHotspot, 0 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 6, 5 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 12, 5 );
				device.DrawPrimitives( PrimitiveType.TriangleList, 6, 2 );
				device.DrawPrimitives( PrimitiveType.TriangleList, 12, 2 );

				device.SetStreamSource( 0, daqStopHotspot, 0 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );
				device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 6, 5 );
				device.DrawPrimitives( PrimitiveType.TriangleList, 6, 2 );
			}

			// status label
			activeStatusClone = activeStatus;
			// The status switch reads activeStatusClone, which was copied from activeStatus just
			// before this line.
			UpdateRectangle( TransformedX( -0.76f ), TransformedY( 1.0625f + m_DyTFont ), TransDeltaX( 0.84f ), TransDeltaY( m_DyTFont ) );

			if ( dataSource != DataSource.External )
			{
				// The status words are short and mostly six characters or fewer. The PadRight(9)
				// below then starts the logger or history text in a fixed column, as long as the
				// word fits in nine characters.
				switch ( activeStatusClone )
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

					case ActiveStatus.Paused:
						drawString = "Paused";
						break;

					case ActiveStatus.Waiting:
						drawString = "Wait'g";
						break;

					case ActiveStatus.Stopped:
						if ( dataSourceClone == DataSource.History )
							drawString = "History";
						else
							drawString = "Stop'd";

						break;

					case ActiveStatus.Scanning:
						drawString = "Scan'g";
						break;

					default:
						// Any status not listed shows Armed when a channel, external or custom
						// trigger is active, and Scan'g otherwise.
						if ( ( Instrument.m_edition == Edition.Professional && ChannelTriggerActive( ( int )triggerSourceClone ) ) || ExternalTriggerActive() || CustomTriggerActive() ||
							( ChannelTriggerActive( ( int )triggerSourceClone ) || ExternalTriggerActive() ) )
						{
							drawString = "Armed";
						}
						else
						{
							drawString = "Scan'g";
						}
						break;
				}
			}
			else
			{
				// External sources show no status word, only six spaces.
				drawString = string.Empty;
				drawString = drawString + drawString.PadRight( 6 );
			}

			// Internal acquisition reports the logger state. Every other source reports whether
			// history can be edited, and shows Edit&Save when the logger is also on.
			if ( dataSourceClone == DataSource.Internal )
			{
				if ( loggerEnabled )
					drawString = drawString.PadRight( 9 ) + "Logger On";
				else
					drawString = drawString.PadRight( 9 ) + "Logger Off";
			}
			else
			{
				if ( historyEditable )
					if ( loggerEnabled )
						drawString = drawString.PadRight( 9 ) + "Edit&Save";
					else
						drawString = drawString.PadRight( 9 ) + "Editable";
				else
					drawString = drawString.PadRight( 9 ) + "ReviewOnly";
			}

			defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

			// The span or wait readout uses the shared header row, so it is skipped while that row
			// shows the timebase, marker or player readouts.
			if ( selectionClone != Selection.Timebase && selectionClone != Selection.Marker0 && selectionClone != Selection.Marker1 && selectionClone != Selection.Player )
			{
				// While the pending timer runs or the status is Waiting, the wait countdown in the
				// else branch is shown instead.
				if ( !pendingTimer.Enabled && activeStatus != ActiveStatus.Waiting )
				{
					if ( dataSourceClone == DataSource.Internal && activeStatus != ActiveStatus.Stopped )
					{
						// Until the module reports Initialized, a wait message replaces the span
						// readout.
						if ( !daqSettings.moduleClone.Initialized )
						{
							UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.55f ), TransDeltaY( m_DyTFont ) );
							drawString = "Init DAQ device. Please wait...";
							defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );
						}
						else if ( playbackStatus == ActiveStatus.Stopped )
						{
							UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.55f ), TransDeltaY( m_DyTFont ) );

							if ( countStyle == CountStyle.TimeSpan )
							{
								if ( customTriggerDisplayMode == CustomTriggerDisplayMode.TimespanRemaining )
								{
									// In TimespanRemaining mode the time left comes from
									// customTriggerDisplayObject, converted to seconds. Otherwise
									// it is the unused buffer length divided by the scan rate; for
									// example, 1000 free scans at a rate of 50 give 20 s.
									double timespanSeconds = Convert.ToDouble( customTriggerDisplayObject );
									drawString = Timebase.TimeString( timespanSeconds, false );
									defaultFont.DrawText( null, "Time Span Left: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
									defaultFont.DrawText( null, "Time Span Left: " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
								}
								else
								{
									drawString = Timebase.TimeString( ( dataBufferLength - scanCountClone ) / ( double )scanRateClone, false );
									defaultFont.DrawText( null, "Time Span Left: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
									defaultFont.DrawText( null, "Time Span Left: " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
								}
							}
							else
							{
								// Sample mode shows the free scans as a count with faded leading
								// zeros.
								drawString = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0}", dataBufferLength - scanCountClone );
								defaultFont.DrawText( null, "Samp Span Left: " + drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, basicFadeColor );
								defaultFont.DrawText( null, "Samp Span Left: " + drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, ForeColor );
							}
						}
					}
					
					else if ( dataSourceClone == DataSource.External && activeStatus != ActiveStatus.Stopped && !playbackMode )
					{
						// External sources show the same span readout while not stopped and not in
						// playback. Unlike Internal, no initialization or playbackStatus check
						// applies.
						UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.55f ), TransDeltaY( m_DyTFont ) );

						if ( countStyle == CountStyle.TimeSpan )
						{
							if ( customTriggerDisplayMode == CustomTriggerDisplayMode.TimespanRemaining )
							{
								double timespanSeconds = Convert.ToDouble( customTriggerDisplayObject );
								drawString = Timebase.TimeString( timespanSeconds, false );
								defaultFont.DrawText( null, "Time Span Left: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
								defaultFont.DrawText( null, "Time Span Left: " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
							}
							else
							{
								drawString = Timebase.TimeString( ( dataBufferLength - scanCountClone ) / ( double )scanRateClone, false );
								defaultFont.DrawText( null, "Time Span Left: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
								defaultFont.DrawText( null, "Time Span Left: " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
							}
						}
						else
						{
							drawString = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0}", dataBufferLength - scanCountClone );
							defaultFont.DrawText( null, "Samp Span Left: " + drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, basicFadeColor );
							defaultFont.DrawText( null, "Samp Span Left: " + drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, ForeColor );
						}
					}
				}
				else
				{
					UpdateRectangle( TransformedX( -1.0f ), TransformedY( 1.1875f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 1.55f ), TransDeltaY( m_DyTFont ) );
					// Ticks are 100-nanosecond units, so dividing the difference by 1e7 gives
					// seconds. A start 90 s ahead is 900,000,000 ticks, which gives 90.0.
					drawString = Timebase.TimeString( ( scanStartTime.Ticks - DateTime.Now.Ticks ) / 1.0e7, false );
					defaultFont.DrawText( null, "Wait Time Left: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
					defaultFont.DrawText( null, "Wait Time Left: " + drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
				}
			}
			
			// menu selection button
			device.SetStreamSource( 0, menuHotspot, 0 );
			// SET is filled while a settings page is open and normal when hotspots are enabled. It
			// is faded otherwise, including whenever a memo page is open.
			device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineStrip, 0, 5 );
			UpdateRectangle( TransformedX( 0.37f ), TransformedY( 1.1f + ( m_DyTFont / 2.0f ) ), TransDeltaX( 3 * m_DxTFont ), TransDeltaY( m_DyTFont ) );
			drawString = "SET";

			if ( menuPage != MenuPage.None && menuPage != MenuPage.MemosEdit && menuPage != MenuPage.MemosView )
			{
				device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, BackColor );
			}
			else if ( hotspotEnabled && menuPage != MenuPage.MemosEdit && menuPage != MenuPage.MemosView )
			{
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );
			}
			else
			{
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
			}

			// menu selection page
			if ( menuPage != MenuPage.None )
			{
				// The menu fade cover is blended over the chart. One extra triangle from vertex 6
				// is added only when memoScanCount or memoSelectedIndex is non-negative for the
				// open memo page, the same condition that enables GoTo below.
				device.RenderState.AlphaBlendEnable = true;
				device.SetStreamSource( 0, menuFadeCover, 0 );

				if (menuPage == MenuPage.MemosEdit && memoScanCount >= 0 || menuPage == MenuPage.MemosView && memoSelectedIndex >= 0)
				{
					device.DrawPrimitives(PrimitiveType.TriangleList, 6, 1);
				}

				device.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );
				device.RenderState.AlphaBlendEnable = false;

				// Settings pages get the body border and the tab row. menuBodyBorder stays bound
				// after this, and the page cases draw extra segments from its later vertices 15,
				// 17 and 21.
				if ( menuPage != MenuPage.MemosEdit && menuPage != MenuPage.MemosView )
				{
					device.SetStreamSource( 0, menuBodyBorder, 0 );
					device.DrawPrimitives( PrimitiveType.LineStrip, 0, 14 );

					UpdateRectangle( FixTransX( -1.0f ), FixTransY( 0.89f ), FixDeltaX( 2.0f ), FixDeltaY( m_DyMFont ) );
					// The tab row is split into equal thirds. For width 600, Channels is at X,
					// Markers at X+200 and Display at X+400, each 200 wide.
					menuRectangles.Channels = new Rectangle( rectangle.X, rectangle.Y, (int)( rectangle.Width / 3f ), rectangle.Height );
					menuRectangles.Markers = new Rectangle( rectangle.X + ( int )( 0.33333334f * rectangle.Width ), rectangle.Y, ( int )( rectangle.Width / 3f ), rectangle.Height );
					menuRectangles.Display = new Rectangle( rectangle.X + ( int )( 0.6666667f * rectangle.Width ), rectangle.Y, (int)(rectangle.Width / 3f), rectangle.Height );

					drawString = "Channels     Markers     Display";
					menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Center, ForeColor );
				}

				switch ( menuPage )
				{
					case MenuPage.MemosEdit:
						UpdateRectangle( FixTransX( -0.9f ), FixTransY( 0.85f ), FixDeltaX( 1.0f ), FixDeltaY( m_DyMFont ) );
						drawString = "Label  :";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

						UpdateRectangle( FixTransX( -0.9f ), FixTransY( 0.45f ), FixDeltaX( 1.0f ), FixDeltaY( m_DyMFont ) );
						drawString = "Comment:";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

						UpdateRectangle( FixTransX( -0.9f ), FixTransY( -0.91f + m_DyMFont ), FixDeltaX( 1.0f ), FixDeltaY( m_DyMFont ) );
						// The Apply and Review hotspots are fixed fractions of the row. Apply is
						// faded while the label box is empty.
						annotationRectangles.Apply = new Rectangle( rectangle.X, rectangle.Y, ( int )( 0.29411766f * rectangle.Width ), rectangle.Height );
						annotationRectangles.Review = new Rectangle( rectangle.X + ( int )( 0.4117647f * rectangle.Width ), rectangle.Y, ( int )( 0.3529412f * rectangle.Width ), rectangle.Height );
						drawString = "Apply";

						if ( memoLabelEdit.Text == string.Empty )
						{
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
						}
						else
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

						drawString = "Review";
						menuFont.DrawText( null, drawString, annotationRectangles.Review, DrawTextFormat.Left, ForeColor );
						break;

					case MenuPage.MemosView:
						UpdateRectangle( FixTransX( -0.9f ), FixTransY( 0.91f ), FixDeltaX( 1.8f ), FixDeltaY( m_DyMFont ) );
						// The checkbox text reflects displayMemos, and its hotspot covers about
						// 70% of the row.
						annotationRectangles.Display = new Rectangle( rectangle.X, rectangle.Y, ( int )( 0.6969697f * rectangle.Width ), rectangle.Height );
						drawString = displayMemos ? "[√] Display Annotations" : "[ ] Display Annotations";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );

						UpdateRectangle( FixTransX( -0.9f ), FixTransY( -0.91f + m_DyMFont ), FixDeltaX( 1.0f ), FixDeltaY( m_DyMFont ) );
						drawString = "Edit   Remove";

						// Edit and Remove are active only for a valid selected index whose memo is
						// User, and only when the source is not History or history is editable.
						// Otherwise both hotspots become Rectangle.Empty, which contains no point,
						// and the text is faded.
						if ( memoSelectedIndex >= 0 && memoSelectedIndex < memoList.Count && memoList[memoSelectedIndex].memoType == MemoType.User )
						{
							if ( dataSourceClone != DataSource.History || historyEditable )
							{
								annotationRectangles.Edit = new Rectangle( rectangle.X, rectangle.Y, ( int )( 0.23529412f * rectangle.Width ), rectangle.Height );
								annotationRectangles.Remove = new Rectangle( rectangle.X + ( int )( 0.4117647f * rectangle.Width ), rectangle.Y, ( int )( 0.3529412f * rectangle.Width ), rectangle.Height );
								menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, ForeColor );
							}
							else
							{
								annotationRectangles.Edit = Rectangle.Empty;
								annotationRectangles.Remove = Rectangle.Empty;
								menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
							}
						}
						else
						{
							annotationRectangles.Edit = Rectangle.Empty;
							annotationRectangles.Remove = Rectangle.Empty;
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Left, basicFadeColor );
						}
						break;

					case MenuPage.Channels:
						// menuBodyBorder is still bound from the border draw. One LineStrip
						// segment from vertex 15 reads vertices 15 and 16.
						device.DrawPrimitives( PrimitiveType.LineStrip, 15, 1 );

						// channel number
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.4f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						// Each row ends with arrow hotspots. The up arrow starts 0.9285714 of the
						// way across, each arrow is a 28th of the width, and the down arrow begins
						// one pixel after the up arrow. For a 300-pixel row, up is at X+278 width
						// 10 and down at X+289.
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ChannelNumberUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.ChannelNumberDownArrow = new Rectangle( menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						// The index is dot-padded to 12 so the row text keeps one length, and the
						// right-aligned ▲▼ stays over its hotspots.
						drawString = "Channel   : CH" + channelItem.ToString( System.Globalization.CultureInfo.InvariantCulture ).PadRight( 12, '.' ) + @" ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// At a limit, the unusable arrow is faded by overlaying right-aligned
						// text. Faded ▲▼ followed by a normal ▼ leaves only ▲ faded, and at the
						// low end a lone faded ▼ is overlaid. The channel limits are
						// numberOfChannelsClone - 1 going up and 0 going down.
						if ( channelItem >= channelGroup.numberOfChannelsClone - 1 )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( channelItem <= 0 )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// channel name
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.2f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						// The name hotspot is the last 14th of the row, where the right-aligned ED
						// falls. Names are dot-padded to at least 14 characters.
						menuRectangles.ChannelName = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 14, rectangle.Height );

						drawString = "Name      : " + channelGroup.channel[channelItem].name.PadRight( 14, '.' ) + " ED";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// channel color
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.0f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ChannelColor = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 14, rectangle.Height );

						// Known colours show their name cut or dot-padded to 14 characters. Other
						// colours show RGB with characters 2 to 7 of Color.Name, which is an
						// eight-digit ARGB hex string for unnamed colours, so ff123456 becomes
						// RGB(123456) and alpha is dropped.
						string colorValue = ( channelGroup.channel[channelItem].color.IsKnownColor ) ? channelGroup.channel[channelItem].color.Name.PadRight( 14, '.' ).Substring( 0, 14 ) : string.Format( System.Globalization.CultureInfo.InvariantCulture, "RGB(" + channelGroup.channel[channelItem].color.Name.Substring( 2, 6 ) + ")", new object[] { } ).PadRight( 14, '.' );
						drawString = "Color     : " + colorValue + " ██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// The swatch is drawn again in the channel colour over the ForeColor one,
						// so the row's last two characters show the actual colour.
						drawString = "██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, channelGroup.channel[channelItem].color );

						// channel plot style
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.2f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.PlotStyleUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.PlotStyleDownArrow = new Rectangle( menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Plot Style: " + channelGroup.channel[channelItem].plotStyle.ToString().PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Plot style limits are Solid at the low end and Dots at the high end.
						if ( channelGroup.channel[channelItem].plotStyle >= PlotStyle.Dots )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( channelGroup.channel[channelItem].plotStyle <= PlotStyle.Solid )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// channel visible
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.4f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ChannelVisibleUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.ChannelVisibleDownArrow = new Rectangle( menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Visible   : " + channelGroup.channel[channelItem].visible.ToString( System.Globalization.CultureInfo.InvariantCulture ).PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Visible true counts as the upper limit and false as the lower one.
						if ( channelGroup.channel[channelItem].visible )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( !channelGroup.channel[channelItem].visible )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// channel to lane destination
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.6f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.DestinationLaneUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.DestinationLaneDownArrow = new Rectangle( menuRectangles.ChannelNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Dest Lane : " + channelGroup.channel[channelItem].destinationClone.ToString().PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Lane destination limits are the last lane and lane 0.
						if ( ( int )channelGroup.channel[channelItem].destination >= laneGroup.numberOfLanesClone - 1 )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( channelGroup.channel[channelItem].destinationClone <= 0 )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}
						break;

					case MenuPage.Markers:
						// The markers page is slightly wider than the others, 1.7 starting at
						// -0.85 instead of 1.6 starting at -0.8.
						float offset = -0.85f;
						float width = 1.7f;

						// Two separate segments from vertex 17 read vertices 17 to 20 of the
						// still-bound menuBodyBorder.
						device.DrawPrimitives( Microsoft.DirectX.Direct3D.PrimitiveType.LineList, 17, 2 );

						// marker number
						UpdateRectangle( FixTransX( offset ), FixTransY( 0.4f ), FixDeltaX( width ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.MarkerNumberUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.MarkerNumberDownArrow = new Rectangle( menuRectangles.MarkerNumberUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Marker     : MK" + markerItem.ToString(System.Globalization.CultureInfo.InvariantCulture).PadRight(12, '.') + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						if ( markerItem >= maxMarkers - 1 )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( markerItem <= 0 )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// marker enabled
						UpdateRectangle( FixTransX( offset ), FixTransY( 0.2f ), FixDeltaX( width ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.MarkerEnabledUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.MarkerEnabledDownArrow = new Rectangle( menuRectangles.MarkerEnabledUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Enabled    : " + markerGroup.marker[markerItem].enabled.ToString(System.Globalization.CultureInfo.InvariantCulture).PadRight(14, '.') + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						if ( markerGroup.marker[markerItem].enabled )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( !markerGroup.marker[markerItem].enabled )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// marker color
						UpdateRectangle( FixTransX( offset ), FixTransY( 0.0f ), FixDeltaX( width ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.MarkerColor = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 14, rectangle.Height );

						string markerColorValue = (markerGroup.marker[markerItem].color.IsKnownColor) ? markerGroup.marker[markerItem].color.Name.PadRight(14, '.').Substring(0, 14) : string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGB(" + markerGroup.marker[markerItem].color.Name.Substring(2, 6) + ")", new object[] { }).PadRight(14, '.');
						drawString = "Color      : " + markerColorValue + " ██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						drawString = "██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, markerGroup.marker[markerItem].color );

						// marker orientation
						UpdateRectangle( FixTransX( offset ), FixTransY( -0.2f ), FixDeltaX( width ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + (int)(0.9285714f * rectangle.Width);
						menuRectangles.MarkerOrientationUpArrow = new Rectangle(positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height);
						menuRectangles.MarkerOrientationDownArrow = new Rectangle(menuRectangles.MarkerOrientationUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height);

						// When several lanes are shown and none is selected, markers are drawn
						// vertically, so the row shows Vertical faded whatever orientation is
						// stored. The arrows below still follow the stored orientation.
						if ( laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None )
						{
							drawString = "Orientation: " + markerGroup.marker[markerItem].orientation.ToString().PadRight(14, '.') + " ▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}
						else
						{
							drawString = "Orientation: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "Vertical", new object[] { } ).PadRight( 14, '.' ) + " ▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						if ( markerGroup.marker[ markerItem ].orientation >= Orientation.Horizontal )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( markerGroup.marker[markerItem].orientation <= Orientation.Vertical )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}
						break;

					case MenuPage.Display:
						// Draws one segment from vertex 21 of menuBodyBorder.
						device.DrawPrimitives( PrimitiveType.LineStrip, 21, 1 );

						// contrast
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.4f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ContrastUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.ContrastDownArrow = new Rectangle( menuRectangles.ContrastUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Contrast  : " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", contrastFactor ).PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Contrast runs from 0.0 to 1.0 and is shown with two decimals.
						if ( contrastFactor >= 1.0f )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( contrastFactor <= 0.0f )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// color scheme
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.2f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ColorSchemeUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.ColorSchemeDownArrow = new Rectangle( menuRectangles.ColorSchemeUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						drawString = "Col Scheme: " + ColorScheme.ToString().PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Colour scheme limits are Lcd1 and Midnight.
						if ( colorScheme >= ColorScheme.Midnight)
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( colorScheme <= ColorScheme.Lcd1 )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// foreground color
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( 0.0f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.ForeColor = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 14, rectangle.Height );

						string foreColorValue = (ForeColor.IsKnownColor) ? ForeColor.Name.PadRight(14, '.').Substring(0, 14) : string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGB(" + ForeColor.Name.Substring(2, 6) + ")", new object[] { }).PadRight(14, '.');
						drawString = "Fore Color: " + foreColorValue + " ██";
						// This row's swatch is already drawn in ForeColor, so unlike the other
						// colour rows it gets no second coloured overlay.
						menuFont.DrawText(null, drawString, rectangle, DrawTextFormat.Right, ForeColor);

						// background color
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.2f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.BackColor = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 14, rectangle.Height );

						string backColorValue = ( BackColor.IsKnownColor ) ? BackColor.Name.PadRight( 14, '.' ).Substring( 0, 14 ) : string.Format( System.Globalization.CultureInfo.InvariantCulture, "RGB(" + BackColor.Name.Substring( 2, 6 ) + ")", new object[] { } ).PadRight( 14, '.' );
						drawString = "Back Color: " + backColorValue + " ██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						drawString = @"██";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, BackColor );

						// selection time
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.4f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.SelectionTimeUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.SelectionTimeDownArrow = new Rectangle( menuRectangles.SelectionTimeUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );

						// A selection time of zero or less shows Infinite, and 100 is the upper
						// arrow limit; for example, 2.5 shows 2.5s.
						if ( selectionTime > 0.0f )
							drawString = "SelectTime: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0:0.0}s", selectionTime ).PadRight( 14, '.' ) + " ▲▼";
						else
							drawString = "SelectTime: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "Infinite", new object[] { } ).PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						if ( selectionTime >= 100.0f )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( selectionTime <= 0.0f )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}

						// number of lanes to display
						UpdateRectangle( FixTransX( -0.8f ), FixTransY( -0.6f ), FixDeltaX( 1.6f ), FixDeltaY( m_DyMFont ) );
						positionScreen = rectangle.X + ( int )( 0.9285714f * rectangle.Width );
						menuRectangles.UserLanesUpArrow = new Rectangle( positionScreen, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						menuRectangles.UserLanesDownArrow = new Rectangle( menuRectangles.UserLanesUpArrow.Right + 1, rectangle.Y, rectangle.Width / 28, rectangle.Height );
						drawString = "User Lanes: " + string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0}", laneGroup.numberOfLanesClone ).PadRight( 14, '.' ) + " ▲▼";
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );

						// Lane count limits are 1 and maxLanes.
						if ( laneGroup.numberOfLanesClone >= maxLanes )
						{
							drawString = @"▲▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );

							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
						}

						if ( laneGroup.numberOfLanesClone <= 1 )
						{
							drawString = @"▼";
							menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
						}
						break;

				}

				// ok & exit hotspots
				UpdateRectangle( FixTransX( 0.0f ), FixTransY( -0.91f + m_DyMFont ), FixDeltaX( m_XScalingCoeficient - m_DxMFont ), FixDeltaY( m_DyMFont ) );
				// Exit takes the last quarter of this row, and OK the eighth starting at its
				// middle. For width 400, OK is at X+200 width 50 and Exit at X+300 width 100. OK
				// is drawn only on the memo edit page and is faded while the label is empty.
				positionScreen = rectangle.Right - ( int ) ( 0.25f * rectangle.Width );
				menuRectangles.Exit = new Rectangle( positionScreen, rectangle.Y, ( int ) ( 0.25f * rectangle.Width ), rectangle.Height );

				positionScreen = rectangle.Right - ( int ) ( 0.5f * rectangle.Width );
				annotationRectangles.Ok = new Rectangle( positionScreen, rectangle.Y, ( int ) ( 0.125f * rectangle.Width ), rectangle.Height );
				
				if ( menuPage == MenuPage.MemosEdit )
				{
					drawString = "OK";

					if ( memoLabelEdit.Text == string.Empty )
					{
						menuFont.DrawText( null, drawString, annotationRectangles.Ok, DrawTextFormat.Right, basicFadeColor );
					}
					else
						menuFont.DrawText( null, drawString, annotationRectangles.Ok, DrawTextFormat.Right, ForeColor );
				}

				drawString = "Exit";
				menuFont.DrawText( null, drawString, menuRectangles.Exit, DrawTextFormat.Right, ForeColor );

				if ( menuPage == MenuPage.MemosEdit || menuPage == MenuPage.MemosView )
				{
					UpdateRectangle( FixTransX( 0.0f ), FixTransY( 0.91f ), FixDeltaX( m_XScalingCoeficient - m_DxMFont ), FixDeltaY( m_DyMFont ) );
					positionScreen = rectangle.Left + ( int )( 0.7777778f * rectangle.Width );
					// GoTo takes the last 22% of the top row. It is faded unless memoScanCount or
					// memoSelectedIndex is non-negative for the open memo page.
					annotationRectangles.Goto = new Rectangle( positionScreen, rectangle.Y, ( int ) ( 0.22222222f * rectangle.Width ), rectangle.Height );
					drawString = "GoTo";

					if ( ( menuPage == MenuPage.MemosEdit && memoScanCount >= 0 ) || ( menuPage == MenuPage.MemosView && memoSelectedIndex >= 0 ) )
					{
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
					}
					else
					{
						menuFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
					}
				}
			}

			// y-axis upper & lower
			UpdateRectangle( TransformedX( 0.0f ), TransformedY( -1.025f ), TransDeltaX( 1.0f ), TransDeltaY( m_DyTFont ) );

			// The right label gives the time or count at position 1, the newest displayed point.
			// Because it is right-aligned, the faded template is prepended to the value rather
			// than drawn alone.
			if ( countStyle == CountStyle.TimeSpan )
			{
				drawString = timebase.TimeStringFromPosition( 1, DisplayLastCount() / ( double )scanRateClone );
				defaultFont.DrawText( null, string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ) + drawString, rectangle, DrawTextFormat.Right, basicFadeColor );
				defaultFont.DrawText( null, drawString, rectangle, DrawTextFormat.Right, ForeColor );
			}
			else
			{
				drawString = timebase.SmplStringFromPosition( 1, DisplayLastCount(), scanRateClone );
				defaultFont.DrawText( null, drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Right, basicFadeColor );
				defaultFont.DrawText( null, drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Right, ForeColor );
			}

			// The left label gives the value at position -1, the left plot edge. It is drawn
			// left-aligned, with the template first and the padded value over it.
			UpdateRectangle( TransformedX( -1.0f ), TransformedY( -1.025f ), TransDeltaX( 1.0f ), TransDeltaY( m_DyTFont ) );

			if ( countStyle == CountStyle.TimeSpan )
			{
				drawString = timebase.TimeStringFromPosition( -1, DisplayLastCount() / ( double )scanRateClone );
				defaultFont.DrawText( null, string.Format( System.Globalization.CultureInfo.InvariantCulture, "000d, 00:00:00.000" ).Substring( 0, 18 - drawString.Length ), rectangle, DrawTextFormat.Left, basicFadeColor );
				defaultFont.DrawText( null, drawString.PadLeft( 18 ), rectangle, DrawTextFormat.Left, ForeColor );
			}
			else
			{
				drawString = timebase.SmplStringFromPosition( -1, DisplayLastCount(), scanRateClone );
				defaultFont.DrawText( null, drawString.PadLeft( 9, '0' ), rectangle, DrawTextFormat.Left, basicFadeColor );
				defaultFont.DrawText( null, drawString.PadLeft( 9 ), rectangle, DrawTextFormat.Left, ForeColor );
			}

			// playback lasso, selected region
			if ( playbackMode && zoomInProgress && laneSelectionClone >= Selection.Lane0 && laneSelectionClone <= Selection.Lane31 )
			{
				// The lasso outline is drawn only while zooming in playback with a lane selected;
				// Lane0 to Lane31 bound the lane selections.
				device.SetStreamSource( 0, lasso, 0 );
				device.DrawPrimitives( PrimitiveType.LineStrip, 0, 5 );
			}

			// plot channel names (scalable 3-D)
			device.VertexFormat = CustomVertex.PositionColored.Format;
			// Lane names are 3-D meshes, drawn with lighting on and a world transform set per
			// lane.
			device.RenderState.Lighting = true;

			for ( int i = 0; i < laneGroup.numberOfLanesClone; i++ )
			{
				if ( laneSelectionClone == Selection.None || ( int )laneSelectionClone == i + ( int )Selection.Lane0 )
				{
					if ( laneGroup.lane[i].labelVisible )
					{
						// M42 is the y translation of the DirectX row-vector world matrix. Each
						// label is therefore moved to its lane's labelPosition while the rest of
						// verticalTextWorld is reused.
						verticalTextWorld.M42 = laneGroup.lane[i].labelPosition;
						device.Transform.World = verticalTextWorld;

						// Lanes without a label mesh are skipped.
						if ( laneGroup.lane[i].labelMesh != null )
							laneGroup.lane[i].labelMesh.DrawSubset( 0 );
					}
				}
			}

			// Lighting is switched back off and the world transform is reset to the x and y
			// scaling. The 2-D draws earlier in this method never set the world transform
			// themselves, so they start from whatever these lines leave.
			device.RenderState.Lighting = false;
			device.VertexFormat = CustomVertex.PositionColored.Format;
			device.Transform.World = Microsoft.DirectX.Matrix.Scaling( m_XScalingCoeficient, m_YScalingCoeficient, 1.0f );
			device.EndScene();

			// The device is checked again before presenting.
			if ( IsDirect3dDeviceAvailable() )
			{
				// For a layered parent form the frame is not presented. Instead ImageExtractor
				// reads it into the panel background, backgroundChanged is set, and the graphics
				// are initialised again, with graphicsReady holding the result.
				if ( !Utility.IsLayeredForm( ParentForm.Handle ) )
				{
					device.Present();
				}
				else
				{
					backgroundChanged = true;
					displayPanel.BackgroundImage = ImageExtractor( device );
					graphicsReady = InitializeGraphics();
				}
			}
		}
	}
}
