/*
 * Builds the vertex data for the oscilloscope's control squares, channel position and trigger
 * markers, math marker, cursors and lasso, and handles per-frame requests and trigger checks. Each
 * vertex buffer is locked, filled in plot coordinates where traces run across -1 to 1 on both
 * axes, and unlocked. Its bounds are stored first through GetRectangle into a matching Rect field.
 * ProcessGlobalEvents consumes the readyFor flags, packs channel data into arrays and raises the
 * matching events. ProcessGlobalScaling refits each enabled channel's scale and keeps its trigger
 * line inside the plot. The trigger helpers compare current trigger settings with their Clone
 * counterparts.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RentaZa.TracerDAQ;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments {
	public partial class Oscilloscope : Graph, IOwner {
		#region Instrument display functions
        /// <summary>
        /// Rewrites the marker vertex buffers from current state: the timebase auto square, then
        /// each channel's control squares, with position and trigger markers for enabled channels
        /// only, then the math marker and enabled cursors. Lock(0, 0) locks the whole buffer. The
        /// fixed indices assume each buffer holds at least as many vertices as are written here (6,
        /// 8, 3, 150 or 120).
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		protected override void PopulateMarkerVerts() {
			VertexBuffer verts = null;
			CustomVertex.PositionColored[] vertsData = null;

			// The timebase auto square sits above the plot's top-right corner, spanning x 0.94 to
			// 1.0 and y 1.075 to 1.15.
			verts = timebase.autoHotspot;
			vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
				
			// The six vertices list the rectangle as two triangles that share a diagonal:
			// (1.0,1.15), (1.0,1.075), (0.94,1.075), then (0.94,1.075), (0.94,1.15), (1.0,1.15).
			// Every square in this method uses the same order.
			vertsData[0].X = 1.0f;
			vertsData[0].Y = 1.15f;
			vertsData[0].Z = 0.0f;
			vertsData[0].Color = this.ForeColor.ToArgb();
                
			vertsData[1].X = 1.0f;
			vertsData[1].Y = 1.075f;
			vertsData[1].Z = 0.0f;
			vertsData[1].Color = this.ForeColor.ToArgb();
                
			vertsData[2].X = 0.94f;
			vertsData[2].Y = 1.075f;
			vertsData[2].Z = 0.0f;
			vertsData[2].Color = this.ForeColor.ToArgb();
                
			vertsData[3].X = 0.94f;
			vertsData[3].Y = 1.075f;
			vertsData[3].Z = 0.0f;
			vertsData[3].Color = this.ForeColor.ToArgb();
                
			vertsData[4].X = 0.94f;
			vertsData[4].Y = 1.15f;
			vertsData[4].Z = 0.0f;
			vertsData[4].Color = this.ForeColor.ToArgb();
                
			vertsData[5].X = 1.0f;
			vertsData[5].Y = 1.15f;
			vertsData[5].Z = 0.0f;
			vertsData[5].Color = this.ForeColor.ToArgb();
                
			timebase.autoHotspotRect = GetRectangle( vertsData );
			verts.Unlock();

			// populate channel-specific markers
			for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
				verts = channelGroup.channel[i].enableHotspot;
				vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                      
				vertsData[0].X = -0.94f + i * 0.53f;
				vertsData[0].Y = -1.175f;
				vertsData[0].Z = 0.0f;
				vertsData[0].Color = channelGroup.channel[i].color.ToArgb();
				
				vertsData[1].X = -0.94f + i * 0.53f;
				vertsData[1].Y = -1.25f;
				vertsData[1].Z = 0.0f;
				vertsData[1].Color = channelGroup.channel[i].color.ToArgb();
				
				vertsData[2].X = -1.0f + i * 0.53f;
				vertsData[2].Y = -1.25f;
				vertsData[2].Z = 0.0f;
				vertsData[2].Color = channelGroup.channel[i].color.ToArgb();
				
				vertsData[3].X = -1.0f + i * 0.53f;
				vertsData[3].Y = -1.25f;
				vertsData[3].Z = 0.0f;
				vertsData[3].Color = channelGroup.channel[i].color.ToArgb();
				
				vertsData[4].X = -1.0f + i * 0.53f;
				vertsData[4].Y = -1.175f;
				vertsData[4].Z = 0.0f;
				vertsData[4].Color = channelGroup.channel[i].color.ToArgb();
				
				vertsData[5].X = -0.94f + i * 0.53f;
				vertsData[5].Y = -1.175f;
				vertsData[5].Z = 0.0f;
				vertsData[5].Color = channelGroup.channel[i].color.ToArgb();

				// The bounds are taken before Unlock, while vertsData still holds the values just
				// written.
				channelGroup.channel[i].enableHotspotRect = GetRectangle( vertsData );
				verts.Unlock();

				// A disabled channel gets only its enable square; its other buffers and Rect
				// fields keep whatever they last held.
				if( channelGroup.channel[i].enabled ) {
					verts = channelGroup.channel[i].autoHotspot;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);

					vertsData[0].X = -0.60f + i * 0.53f;
					vertsData[0].Y = -1.0875f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[1].X = -0.60f + i * 0.53f;
					vertsData[1].Y = -1.1625f;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[2].X = -0.66f + i * 0.53f;
					vertsData[2].Y = -1.1625f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[3].X = -0.66f + i * 0.53f;
					vertsData[3].Y = -1.1625f;
					vertsData[3].Z = 0.0f;
					vertsData[3].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[4].X = -0.66f + i * 0.53f;
					vertsData[4].Y = -1.0875f;
					vertsData[4].Z = 0.0f;
					vertsData[4].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[5].X = -0.60f + i * 0.53f;
					vertsData[5].Y = -1.0875f;
					vertsData[5].Z = 0.0f;
					vertsData[5].Color = channelGroup.channel[i].color.ToArgb();

					channelGroup.channel[i].autoRangeHotspotRect = GetRectangle( vertsData );
					verts.Unlock();

					verts = channelGroup.channel[i].measureHotspot;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
				
					vertsData[0].X = -0.86f + i * 0.53f;
					vertsData[0].Y = -1.175f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = channelGroup.channel[i].color.ToArgb();
				
					vertsData[1].X = -0.86f + i * 0.53f;
					vertsData[1].Y = -1.25f;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = channelGroup.channel[i].color.ToArgb();
				
					vertsData[2].X = -0.92f + i * 0.53f;
					vertsData[2].Y = -1.25f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = channelGroup.channel[i].color.ToArgb();
				
					vertsData[3].X = -0.92f + i * 0.53f;
					vertsData[3].Y = -1.25f;
					vertsData[3].Z = 0.0f;
					vertsData[3].Color = channelGroup.channel[i].color.ToArgb();
				
					vertsData[4].X = -0.92f + i * 0.53f;
					vertsData[4].Y = -1.175f;
					vertsData[4].Z = 0.0f;
					vertsData[4].Color = channelGroup.channel[i].color.ToArgb();
				
					vertsData[5].X = -0.86f + i * 0.53f;
					vertsData[5].Y = -1.175f;
					vertsData[5].Z = 0.0f;
					vertsData[5].Color = channelGroup.channel[i].color.ToArgb();
				
					channelGroup.channel[i].measureHotspotRect = GetRectangle( vertsData );
					verts.Unlock();

					// The reference square is full channel color only in the Professional edition
					// once data exists (vertsDataLength > 0). In every other case it uses the 0.5
					// blend of channel color with BackColor.
					if( Instrument.m_edition == Edition.Professional ) {
						if( vertsDataLength > 0 ) {
							vertsColor = channelGroup.channel[i].color.ToArgb();
						}
						else {
							vertsColor = Utility.ColorBlending( 0.5f, channelGroup.channel[i].color, BackColor );
						}
					}
					else {
						vertsColor = Utility.ColorBlending( 0.5f, channelGroup.channel[i].color, BackColor );
					}
                    
					verts = channelGroup.channel[i].refHotspot;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
				
					vertsData[0].X = -0.78f + i * 0.53f;
					vertsData[0].Y = -1.175f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = vertsColor;
                    
					vertsData[1].X = -0.78f + i * 0.53f;
					vertsData[1].Y = -1.25f;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = vertsColor;
                    
					vertsData[2].X = -0.84f + i * 0.53f;
					vertsData[2].Y = -1.25f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = vertsColor;
                    
					vertsData[3].X = -0.84f + i * 0.53f;
					vertsData[3].Y = -1.25f;
					vertsData[3].Z = 0.0f;
					vertsData[3].Color = vertsColor;
                    
					vertsData[4].X = -0.84f + i * 0.53f;
					vertsData[4].Y = -1.175f;
					vertsData[4].Z = 0.0f;
					vertsData[4].Color = vertsColor;
                    
					vertsData[5].X = -0.78f + i * 0.53f;
					vertsData[5].Y = -1.175f;
					vertsData[5].Z = 0.0f;
					vertsData[5].Color = vertsColor;
                    
					channelGroup.channel[i].referenceHotspotRect = GetRectangle( vertsData );
					verts.Unlock();

					// Vertices 0 to 2 take vertsColor and vertices 3 to 5 take endColorArgb, so
					// each half of the square can differ. Auto makes both halves dim, Normal makes
					// both full color, and Single makes the first half dim and the second full
					// color. Any other mode keeps the color last set for the reference hotspot and
					// a black second half.
					int endColorArgb = Color.Black.ToArgb(); // Indeterminate, hollow
					if( this.ChannelGroup.channel[i].TriggerMode == TriggerMode.Auto ) {
						vertsColor = Utility.ColorBlending( 0.5f, channelGroup.channel[i].color, BackColor );
						endColorArgb = vertsColor;
					}
					else if( this.ChannelGroup.channel[i].TriggerMode == TriggerMode.Normal ) {
						vertsColor = channelGroup.channel[i].color.ToArgb();
						endColorArgb = vertsColor; // Solid
					}
					else if( this.ChannelGroup.channel[i].TriggerMode == TriggerMode.Single ) {
						vertsColor = Utility.ColorBlending( 0.5f, channelGroup.channel[i].color, BackColor );
						endColorArgb = channelGroup.channel[i].color.ToArgb(); // Hollow
					}

					// The trigger square uses vertsColor for vertices 0 to 2 and endColorArgb for
					// vertices 3 to 5, as chosen just above.
					verts = channelGroup.channel[i].triggerHotspot;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
				
					vertsData[0].X = -0.70f + i * 0.53f;
					vertsData[0].Y = -1.175f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = vertsColor;
                    
					vertsData[1].X = -0.70f + i * 0.53f;
					vertsData[1].Y = -1.25f;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = vertsColor;
                    
					vertsData[2].X = -0.76f + i * 0.53f;
					vertsData[2].Y = -1.25f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = vertsColor;
                    
					vertsData[3].X = -0.76f + i * 0.53f;
					vertsData[3].Y = -1.25f;
					vertsData[3].Z = 0.0f;
					vertsData[3].Color = endColorArgb;
                    
					vertsData[4].X = -0.76f + i * 0.53f;
					vertsData[4].Y = -1.175f;
					vertsData[4].Z = 0.0f;
					vertsData[4].Color = endColorArgb;
                    
					vertsData[5].X = -0.70f + i * 0.53f;
					vertsData[5].Y = -1.175f;
					vertsData[5].Z = 0.0f;
					vertsData[5].Color = endColorArgb;
                    
					channelGroup.channel[i].triggerHotspotRect = GetRectangle( vertsData );
					verts.Unlock();
                    
					// The slope glyph uses eight vertices over x -0.68..-0.62 at two heights,
					// -1.2375 and -1.1875. They take the vertsColor left by the trigger mode
					// choice, and their bounds become triggerPolarityHotspotRect.
					verts = channelGroup.channel[i].slopeHotspot;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
					vertsData[0].X = -0.68f + i * 0.53f;
					vertsData[0].Y = -1.2375f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = vertsColor;
                    
					vertsData[1].X = -0.66f + i * 0.53f;
					vertsData[1].Y = -1.2375f;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = vertsColor;
                    
					vertsData[2].X = -0.64f + i * 0.53f;
					vertsData[2].Y = -1.1875f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = vertsColor;

					vertsData[3].X = -0.62f + i * 0.53f;
					vertsData[3].Y = -1.1875f;
					vertsData[3].Z = 0.0f;
					vertsData[3].Color = vertsColor;
                    
					vertsData[4].X = -0.68f + i * 0.53f;
					vertsData[4].Y = -1.1875f;
					vertsData[4].Z = 0.0f;
					vertsData[4].Color = vertsColor;
                    
					vertsData[5].X = -0.66f + i * 0.53f;
					vertsData[5].Y = -1.1875f;
					vertsData[5].Z = 0.0f;
					vertsData[5].Color = vertsColor;
                    
					vertsData[6].X = -0.64f + i * 0.53f;
					vertsData[6].Y = -1.2375f;
					vertsData[6].Z = 0.0f;
					vertsData[6].Color = vertsColor;
                    
					vertsData[7].X = -0.62f + i * 0.53f;
					vertsData[7].Y = -1.2375f;
					vertsData[7].Z = 0.0f;
					vertsData[7].Color = vertsColor;

					channelGroup.channel[i].triggerPolarityHotspotRect = GetRectangle( vertsData );
					verts.Unlock();
                    
					// The position marker is a triangle whose tip touches the plot's left edge at
					// x -1.0 and the channel's position. Its base lies 0.04 further left and is
					// 0.1 tall.
					verts = channelGroup.channel[i].positionMarker;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
					vertsData[0].X = -1.04f;
					vertsData[0].Y = channelGroup.channel[i].position - 0.05f;
					vertsData[0].Z = 0.0f;
					vertsData[0].Color = channelGroup.channel[i].color.ToArgb();

					vertsData[1].X = -1.0f;
					vertsData[1].Y = channelGroup.channel[i].position;
					vertsData[1].Z = 0.0f;
					vertsData[1].Color = channelGroup.channel[i].color.ToArgb();
                    
					vertsData[2].X = -1.04f;
					vertsData[2].Y = channelGroup.channel[i].position + 0.05f;
					vertsData[2].Z = 0.0f;
					vertsData[2].Color = channelGroup.channel[i].color.ToArgb();
                    
					channelGroup.channel[i].positionMarkerRect = GetRectangle( vertsData );
					verts.Unlock();
                    
					verts = channelGroup.channel[i].positionTrace;
					vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
					// The flat position line has 150 points spaced 2/150 apart, from x -1.0 to
					// 2*149/150 - 1, about 0.987, so the last point falls just short of 1.0.
					for( int n = 0; n < 150; n++ ) {
						vertsData[n].X = 2.0f * n / 150.0f - 1.0f;
						vertsData[n].Y = channelGroup.channel[i].position;
						vertsData[n].Z = 0.0f;
						vertsData[n].Color = channelGroup.channel[i].color.ToArgb();
					}
					verts.Unlock();

					// Trigger level and trigger time markers are built only when dataSource is
					// Internal; otherwise their buffers and Rect fields are left unchanged.
					if( dataSource == DataSource.Internal ) {
						verts = channelGroup.channel[i].triggerYMarker;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						// The trigger level marker mirrors the position marker on the right edge,
						// with its tip at x 1.0 and triggerYPosition, which ProcessGlobalScaling
						// keeps within -1..1.
						vertsData[0].X = 1.04f;
						vertsData[0].Y = channelGroup.channel[i].triggerYPosition - 0.05f;
						vertsData[0].Z = 0.0f;
						vertsData[0].Color = channelGroup.channel[i].color.ToArgb();

						vertsData[1].X = 1.0f;
						vertsData[1].Y = channelGroup.channel[i].triggerYPosition;
						vertsData[1].Z = 0.0f;
						vertsData[1].Color = channelGroup.channel[i].color.ToArgb();
                    
						vertsData[2].X = 1.04f;
						vertsData[2].Y = channelGroup.channel[i].triggerYPosition + 0.05f;
						vertsData[2].Z = 0.0f;
						vertsData[2].Color = channelGroup.channel[i].color.ToArgb();
                    
						channelGroup.channel[i].triggerYMarkerRect = GetRectangle( vertsData );
						verts.Unlock();
                    
						verts = channelGroup.channel[i].triggerYTrace;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						for( int n=0; n < 150; n++ ) {
							vertsData[n].X = 2.0f * n / 150.0f - 1.0f;
							vertsData[n].Y = channelGroup.channel[i].triggerYPosition;
							vertsData[n].Z = 0.0f;
							vertsData[n].Color = channelGroup.channel[i].color.ToArgb();
						}
						verts.Unlock();
                    
						verts = channelGroup.channel[i].triggerXMarker;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						// The trigger time marker points down at the top edge, with its tip at y
						// 1.0 and triggerXPosition and a base 0.08 wide at y 1.05.
						vertsData[0].X = channelGroup.channel[i].triggerXPosition - 0.04f;
						vertsData[0].Y = 1.0f + 0.05f;
						vertsData[0].Z = 0.0f;
						vertsData[0].Color = channelGroup.channel[i].color.ToArgb();

						vertsData[1].X = channelGroup.channel[i].triggerXPosition;
						vertsData[1].Y = 1.0f;
						vertsData[1].Z = 0.0f;
						vertsData[1].Color = channelGroup.channel[i].color.ToArgb();
                    
						vertsData[2].X = channelGroup.channel[i].triggerXPosition + 0.04f;
						vertsData[2].Y = 1.0f + 0.05f;
						vertsData[2].Z = 0.0f;
						vertsData[2].Color = channelGroup.channel[i].color.ToArgb();
                    
						channelGroup.channel[i].triggerXMarkerRect = GetRectangle( vertsData );
						verts.Unlock();
                    
						verts = channelGroup.channel[i].triggerXTrace;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						// The vertical trigger line uses 120 points rather than 150, running from
						// y -1.0 up to 2*119/120 - 1, about 0.983.
						for( int n=0; n < 120; n++ ) {
							vertsData[n].X = channelGroup.channel[i].triggerXPosition;
							vertsData[n].Y = 2.0f * n / 120.0f - 1.0f;
							vertsData[n].Z = 0.0f;
							vertsData[n].Color = channelGroup.channel[i].color.ToArgb();
						}
						verts.Unlock();
					}
				}
			}

			// populate math marker
			if( Instrument.m_edition == Edition.Professional && mathChannel.enabled ) {
				verts = mathChannel.positionMarker;
				vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
				vertsData[0].X = -1.04f;
				vertsData[0].Y = mathChannel.position - 0.05f;
				vertsData[0].Z = 0.0f;
				vertsData[0].Color = mathChannel.color.ToArgb();

				vertsData[1].X = -1.0f;
				vertsData[1].Y = mathChannel.position;
				vertsData[1].Z = 0.0f;
				vertsData[1].Color = mathChannel.color.ToArgb();
                    
				vertsData[2].X = -1.04f;
				vertsData[2].Y = mathChannel.position + 0.05f;
				vertsData[2].Z = 0.0f;
				vertsData[2].Color = mathChannel.color.ToArgb();
                    
				mathChannel.positionMarkerRect = GetRectangle( vertsData );
				verts.Unlock();
                    
				verts = mathChannel.positionTrace;
				vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
				for( int n = 0; n < 150; n++ ) {
					vertsData[n].X = 2.0f * n / 150.0f - 1.0f;
					vertsData[n].Y = mathChannel.position;
					vertsData[n].Z = 0.0f;
					vertsData[n].Color = mathChannel.color.ToArgb();
				}
				verts.Unlock();
			}

			// populate cursors
			for( int i = 0; i < maxMarkers; i++ ) {
				if( markerGroup.marker[i].enabled ) {
					if( markerGroup.marker[i].orientation == Orientation.Vertical ) {
						verts = markerGroup.marker[i].positionYTrace;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						for( int n=0; n < 120; n++ ) {
							vertsData[n].X = markerGroup.marker[i].position;
							vertsData[n].Y = 2.0f * n / 120.0f - 1.0f;
							vertsData[n].Z = 0.0f;
							vertsData[n].Color = markerGroup.marker[i].color.ToArgb();
						}

						// A vertical cursor's points all share one X, so its bounds can come back
						// zero wide. That case calls Inflate(1, 0), the horizontal counterpart of
						// the Inflate(0, 1) used for flat horizontal cursors.
						markerGroup.marker[i].Rectangle = GetRectangle( vertsData );

						if( markerGroup.marker[i].Rectangle.Width == 0 ) {
							markerGroup.marker[i].Rectangle.Inflate( 1, 0 );
						}
						verts.Unlock();
					}
					else {
						verts = markerGroup.marker[i].positionXTrace;
						vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
                    
						for( int n = 0; n < 150; n++ ) {
							vertsData[n].X = 2.0f * n / 150.0f - 1.0f;
							vertsData[n].Y = markerGroup.marker[i].position;
							vertsData[n].Z = 0.0f;
							vertsData[n].Color = markerGroup.marker[i].color.ToArgb();
						}

						markerGroup.marker[i].Rectangle = GetRectangle( vertsData );

						if( markerGroup.marker[i].Rectangle.Height == 0 ) {
							markerGroup.marker[i].Rectangle.Inflate( 0, 1 );
						}
						verts.Unlock();
					}
				}
			}
		}

        /// <summary>
        /// Fills the lasso buffer with the rectangle whose opposite corners are lassoStartPt and
        /// lassoStopPt, in the two-triangle order of the marker squares: start, (stop.X, start.Y),
        /// stop, then stop, (start.X, stop.Y), start. Both points are copied into X and Y with no
        /// conversion, either corner may be the larger one, and no bounds are stored.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private void PopulateLassoVerts() {
			VertexBuffer verts = null;
			CustomVertex.PositionColored[] vertsData = null;

			verts = lasso;
			vertsData = (CustomVertex.PositionColored[])verts.Lock(0, 0);
				
			vertsData[0].X = lassoStartPt.X;
			vertsData[0].Y = lassoStartPt.Y;
			vertsData[0].Z = 0.0f;
			vertsData[0].Color = this.ForeColor.ToArgb();
                
			vertsData[1].X = lassoStopPt.X;
			vertsData[1].Y = lassoStartPt.Y;
			vertsData[1].Z = 0.0f;
			vertsData[1].Color = this.ForeColor.ToArgb();
                
			vertsData[2].X = lassoStopPt.X;
			vertsData[2].Y = lassoStopPt.Y;
			vertsData[2].Z = 0.0f;
			vertsData[2].Color = this.ForeColor.ToArgb();
                
			vertsData[3].X = lassoStopPt.X;
			vertsData[3].Y = lassoStopPt.Y;
			vertsData[3].Z = 0.0f;
			vertsData[3].Color = this.ForeColor.ToArgb();
                
			vertsData[4].X = lassoStartPt.X;
			vertsData[4].Y = lassoStopPt.Y;
			vertsData[4].Z = 0.0f;
			vertsData[4].Color = this.ForeColor.ToArgb();
                
			vertsData[5].X = lassoStartPt.X;
			vertsData[5].Y = lassoStartPt.Y;
			vertsData[5].Z = 0.0f;
			vertsData[5].Color = this.ForeColor.ToArgb();

			verts.Unlock();
		}

		#endregion

		#region Instrument methods

		/// <summary>
		/// Services three request flags in order: measurement, snapshot and cursor data. Each flag
		/// is cleared before vertsDataLength is checked, so a request made while no data exists is
		/// dropped, not retried. Measurement requests are served only in the Professional edition.
		/// </summary>
		protected override void ProcessGlobalEvents() {
			if( Instrument.m_edition == Edition.Professional && readyForMeasureData ) {
				readyForMeasureData = false;
				if( vertsDataLength > 0 ) {
					// Custom columns are added only when customMeasureData is non-null with at
					// least one row and one column; otherwise the table has exactly six columns.
					if( customMeasureData != null && customMeasureData.GetLength( 0 ) > 0 && customMeasureData.GetLength( 1 ) > 0 ) {
						// For example, 2 channels with a 2x3 customMeasureData give a 2x9 table
						// whose columns 6 to 8 hold custom columns 0 to 2.
						measureData = new Measure[channelGroup.numberOfChannelsClone, 6 + customMeasureData.GetLength( 1 )];
					}
					else {
						measureData = new Measure[channelGroup.numberOfChannelsClone, 6];
					}

					for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
						for( int j = 0; j < measureData.GetLength( 1 ); j++ ) {
							// Columns 0 to 5 hold frequency, maximum, minimum, mean, peak-to-peak
							// and RMS for every channel, whether enabled or not.
							if( j == 0 ) {
								measureData[i, j] = channelGroup.channel[i].FrequencyMeasure;
							}
							else if( j == 1 ) {
								measureData[i, j] = channelGroup.channel[i].MaximumMeasure;
							}
							else if( j == 2 ) {
								measureData[i, j] = channelGroup.channel[i].MinimumMeasure;
							}
							else if( j == 3 ) {
								measureData[i, j] = channelGroup.channel[i].MeanMeasure;
							}
							else if( j == 4 ) {
								measureData[i, j] = channelGroup.channel[i].PkpkMeasure;
							}
							else if( j == 5 ) {
								measureData[i, j] = channelGroup.channel[i].RmsMeasure;
							}
							else {
								// Custom cells for channels beyond customMeasureData's row count
								// stay null. A channel that is disabled or not measuring has its
								// custom measure reset before it goes into the table.
								if( i < customMeasureData.GetLength( 0 ) ) {
									if( !channelGroup.channel[i].enabled || !channelGroup.channel[i].measure ) {
										if( customMeasureData[i, j - 6] != null ) {
											customMeasureData[i, j - 6].ResetData();
										}
									}

									measureData[i, j] = customMeasureData[i, j - 6];
								}
							}
						}
					}
					// Clearing customMeasureData means custom columns appear only in the first
					// table built after they are supplied.
					customMeasureData = null;
					this.RaiseMeasureDataReadyEvent( new object[] { this, new MeasureDataEventArgs( measureData ) } );
				}
			}

			if( readyForSnapshotData ) {
				readyForSnapshotData = false;
				if( vertsDataLength > 0 ) {
					// One extra column lets the copy include index vertsDataLength itself; each
					// disabled channel fills its row with NaN.
					snapshotData = new float[channelGroup.numberOfChannelsClone, vertsDataLength+1];

					for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
						for( int j = 0; j <= vertsDataLength; j++ ) {
							if( channelGroup.channel[i].enabled ) {
								snapshotData[i, j] = channelGroup.channel[i].bufValue[j];
							}
							else {
								snapshotData[i, j] = float.NaN;
							}
						}
					}
					// The second argument is the column count times half the timebase scale
					// factor; for example, 600 columns at scaleFactor 0.01 give 3.
					this.RaiseSnapshotDataReadyEvent( new object[] { this, new ScanDataEventArgs( DateTime.Now, snapshotData.GetLength( 1 ) * (timebase.scaleFactor / 2 ), snapshotData ) } );
				}

				// The image save runs even when there is no data, because it lies outside the
				// vertsDataLength check.
				try {
					if( !Directory.Exists( snapshotFolder ) ) {
						Directory.CreateDirectory( snapshotFolder );
					}

					// Starting at index 0, the name is tried with rising numbers until no file
					// exists. With name0 and name1 present, the snapshot is written as name2, with
					// the format as extension.
					snapshotIndex = 0;
					do {
						snapshotPath = string.Format( CultureInfo.InvariantCulture, snapshotFolder + @"\" + snapshotName + "{0}." + snapshotFileFormat.ToString(), snapshotIndex++ );
					}
					while( File.Exists( snapshotPath ) );
					// After a successful save the graphics are reinitialized and graphicsReady
					// takes the result. A DirectX failure is reported with its ErrorString and
					// skips the reinitialization.
					if( this.IsDirect3dDeviceAvailable() ) {
						try {
							this.SaveSnapshot( device, snapshotPath, snapshotFileFormat );
							graphicsReady = this.InitializeGraphics();
						}
						catch(DirectXException dxException) {
							OnTryCatchErrorOccurred("Snapshot Save Error.\n\nError Message: " + dxException.ErrorString, ErrorAction.ShowErrorDialog);
						}
					}
					else {
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "The Snapshot image is not available at this time.", ErrorAction.NoAction);
					}
				}
				catch( Exception e ) {
					// Any other failure in this block, such as from creating the folder, is shown
					// in an error dialog.
					OnTryCatchErrorOccurred("Snapshot Save Error.\n\nError Message: " + e.Message, ErrorAction.ShowErrorDialog);
				}
			}

			if( readyForMarkerData ) {
				readyForMarkerData = false;

				// Cursor values are copied into the existing markerData table, which is not
				// resized here, so it must have at least numberOfChannelsClone rows and maxMarkers
				// columns.
				if( vertsDataLength > 0 ) {
					for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
						for( int j = 0; j < maxMarkers; j++ ) {
							markerData[i, j] = channelGroup.channel[i].markerData[j];
						}
					}
					this.RaiseMarkerDataReadyEvent( new object[] { this, new MeasureDataEventArgs( markerData ) } );
				}
			}
		}

		/// <summary>
		/// Recomputes the timebase scale and, for each enabled channel, its scale and trigger line
		/// height. With data, maximorum becomes the largest absolute sample among the first
		/// scanCountClone values; with no buffer it is 0. The timebase is rescaled before the
		/// channels in the first branch and after them in the second.
		/// </summary>
		protected override void ProcessGlobalScaling() {
			if( dataBufferClone != null ) {
				timebase.ProcessScale( 0.0f );

				for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
					if( channelGroup.channel[i].enabled ) {
						// If scanCountClone is 0 the loop never runs and maximorum is left at
						// float.MinValue.
						float max = float.MinValue;

						if( dataBufferClone != null ) {
							for( int j = 0; j < scanCountClone; j++ ) {
								if( Math.Abs( dataBufferClone[i, j] ) > max ) {
									max = Math.Abs( dataBufferClone[i, j] );
								}
							}
						}

						channelGroup.channel[i].maximorum = max;
						channelGroup.channel[i].ProcessScale( m_EnabledChannels );
						// triggerYDelta converts the trigger level to plot units; adding position
						// gives the trigger line's height.
						channelGroup.channel[i].triggerYDelta = channelGroup.channel[i].triggerLevel * channelGroup.channel[i].scaleFactor;
					
						// A sum outside -1..1 is replaced by its sign, pinning the line to the
						// plot edge. Delta 0.8 with position 0.5 gives 1.3, stored as 1.0, and
						// -1.3 becomes -1.0. A sum of 0 takes the first branch, so the division
						// never sees zero.
						if( Math.Abs( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position ) <= 1.0f ) {
							channelGroup.channel[i].triggerYPosition = channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position;
						}
						else {
							channelGroup.channel[i].triggerYPosition = ( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position ) / Math.Abs( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position );
						}
					}
				}
			}
			else {
				for( int i = 0; i < channelGroup.numberOfChannelsClone; i++ ) {
					if( channelGroup.channel[i].enabled ) {
						channelGroup.channel[i].maximorum = 0.0f;
						channelGroup.channel[i].ProcessScale( m_EnabledChannels );
						channelGroup.channel[i].triggerYDelta = channelGroup.channel[i].triggerLevel * channelGroup.channel[i].scaleFactor;

						if( Math.Abs( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position ) <= 1.0f ) {
							channelGroup.channel[i].triggerYPosition = channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position;
						}
						else {
							channelGroup.channel[i].triggerYPosition = ( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position ) / Math.Abs( channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position );
						}

					}
				}
				timebase.ProcessScale( 0.0f );
			}
		}

		/// <summary>
		/// Returns true whenever activeStatus is not Stopped. When stopped, it returns true only if
		/// all of these hold: the source channel's trigger is active, the source matches its clone,
		/// the cloned condition was met, the cloned mode was Single, and the current mode differs
		/// from it. Every other path returns false.
		/// </summary>
		private bool ReasonToRestart() {
			// The source is read once so every check below sees the same value, and its int value
			// serves as the channel index.
			TriggerSource source = triggerSource;

			if( activeStatus != ActiveStatus.Stopped ) {
				return true;
			}
			else {
				if( !ChannelTriggerActive( (int)source ) ) {
					return false;
				}
				else {
					if( triggerSourceClone != source ) {
						return false;
					}
					else {
						if( !triggerConditionMetClone ) {
							return false;
						}
						else {
							if( channelGroup.channel[(int)source].triggerModeClone != TriggerMode.Single ) {
								return false;
							}
							else {
								if( channelGroup.channel[(int)source].triggerModeClone != channelGroup.channel[(int)source].triggerMode ) {
									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true when the source channel has no active trigger. Otherwise it is true only if
		/// the source, slope and level equal their clone copies and the cloned trigger condition
		/// was met. The level is compared with exact float equality, so any change at all counts as
		/// a difference.
		/// </summary>
		[Obfuscation( Exclude=false, Feature="default", StripAfterObfuscation=false ) ]
		private bool VerifyOrigTrigConditions() {
			TriggerSource source = triggerSource;
                
			if( ! ChannelTriggerActive( (int)source ) ) {
				return true;
			}
			if( triggerSourceClone != source ) {
				return false;
			}
			if( channelGroup.channel[(int)source].triggerSlopeClone != channelGroup.channel[(int)source].triggerSlope ) {
				return false;
			}
			if( channelGroup.channel[(int)source].triggerLevelClone != channelGroup.channel[(int)source].triggerLevel ) {
				return false;
			}
			if( ! triggerConditionMetClone ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// A timebase scale factor above 1 / waitTimeTriggerLimit allows triggering for any index,
		/// even one out of range. For example, a limit of 10 gives a threshold of 0.1. Below that
		/// threshold, the channel must exist and its trigger mode must not be Auto.
		/// </summary>
		private bool ChannelTriggerAllowed( int channelIndex ) {
			// If waitTimeTriggerLimit is 0 the threshold is positive infinity, so this branch
			// never passes and only the channel check can allow triggering.
			if( timebase.scaleFactor > 1.0f / waitTimeTriggerLimit ) {
				return true;
			}
			else if( channelIndex >= 0 && channelIndex < channelGroup.numberOfChannelsClone ) {
				if( channelGroup.channel[channelIndex].triggerMode != TriggerMode.Auto ) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true only for an index in 0..numberOfChannelsClone-1 whose channel is enabled;
		/// any other index, negative ones included, gives false without touching the array.
		/// </summary>
		private bool ChannelTriggerEnabled( int channelIndex ) {
			if( channelIndex >= 0 && channelIndex < channelGroup.numberOfChannelsClone ) {
				if( channelGroup.channel[channelIndex].enabled ) {
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
