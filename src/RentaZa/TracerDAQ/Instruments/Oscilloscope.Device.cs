/*
 * Draws the oscilloscope's one-line acquisition and trigger status with Direct3D, and manages the
 * device-bound fonts and vertex buffers the display uses. RenderStatus runs under refreshMutex and
 * redraws only when the status differs from the last value it took. It clears just the status
 * strip, draws the text, and then either presents the frame or, for a layered parent form, copies
 * it into the panel background. OnDeviceCreate builds the two fonts and the vertex buffers;
 * OnDeviceReset restores render state and transforms; OnDeviceLost and OnDeviceDispose release
 * font device state and free the resources. Professional edition adds reference-trace and
 * math-channel resources, and creation and disposal both use the same edition check for them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using RentaZa;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Engine for measuring and displaying time or frequency domain waveforms.
	/// </summary>
	public partial class Oscilloscope : Graph, IOwner
	{
		/// <summary>
		/// Redraws the status strip only when activeStatus differs from activeStatusClone. Drawing
		/// then works from the clone, so the label reflects one value even if activeStatus changes
		/// meanwhile. Each early return releases the mutex itself. Otherwise the release after the
		/// try/catch runs on both the normal and the exception path, because the empty catch
		/// absorbs any drawing error.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		override protected void RenderStatus()
		{
			// Held for the whole method, so code that takes the same mutex cannot interleave with
			// this draw.
			refreshMutex.WaitOne();

			// A plain equality test, so repeated calls with an unchanged status cost one
			// comparison and no drawing.
			if (activeStatusClone == activeStatus)
			{
				refreshMutex.ReleaseMutex();
				return;
			}
			else
				activeStatusClone = activeStatus;

			try
			{
				// With no usable device there is nothing to draw into, so the method leaves before
				// touching the device.
				if (!IsDirect3dDeviceAvailable())
				{
					refreshMutex.ReleaseMutex();
					return;
				}

				// UpdateRectangle writes the rectangle field from display coordinates: origin
				// (-0.84, 1.0625 + m_DyTFont), width 1.0 and height one text line. The result is
				// copied into rectangleArray because Clear takes an array of rectangles.
				UpdateRectangle(TransformedX(-0.84f), TransformedY(1.0625f + m_DyTFont),
							TransDeltaX(1.0f), TransDeltaY(m_DyTFont));
				rectangleArray[0] = rectangle;

				// Only the Target flag is given, so only colour is cleared, and only inside the
				// status rectangle. The rest of the frame is left as it was, and the depth 1.0 and
				// stencil 0 arguments have no effect.
				device.Clear(ClearFlags.Target, BackColor, 1.0f, 0, rectangleArray);
				device.BeginScene();

				// Maps the status snapshot to a short label of at most seven characters.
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
					// A stopped display reads "History" when dataSourceClone is
					// DataSource.History, and "Stop'd" otherwise.
					case ActiveStatus.Stopped:

						if (dataSourceClone == DataSource.History)
							drawString = "History";
						else
							drawString = "Stop'd";
						break;
					case ActiveStatus.Scanning:
						drawString = "Scan'g";
						break;
					// For any other status, the label depends on live trigger state. It reads
					// "Armed" if the channel indexed by triggerSource or the external trigger is
					// active, and "Scan'g" if not.
					default:

						if (ChannelTriggerActive((int)triggerSource) || ExternalTriggerActive())
							drawString = "Armed";
						else
							drawString = "Scan'g";
						break;
				}

				// PadRight(8) starts the trigger text in column nine whatever the label length.
				// For example, "Auto" becomes "Auto" plus four spaces, and the seven-character
				// "History" gets one space.
				switch (triggerSource)
				{
					case TriggerSource.External:
						drawString = drawString.PadRight(8) + "Trig: External";
						break;
					case TriggerSource.None:
						drawString = drawString.PadRight(8) + "Trig:e";
						break;
					// Any other trigger source is cast to int and used as an index into
					// channelGroup.channel. Its values must therefore line up with channel
					// indices, and the text shown is the enum name of that channel's triggerMode.
					default:
						drawString = drawString.PadRight(8) + "Trig: " + channelGroup.channel[(int)triggerSource].triggerMode.ToString();
						break;
				}

				// The text rectangle has the same origin and height as the cleared one, but a
				// width of 1.2 instead of 1.0.
				UpdateRectangle(TransformedX(-0.84f), TransformedY(1.0625f + m_DyTFont), 
					TransDeltaX(1.2f), TransDeltaY(m_DyTFont));
				// A null sprite makes the font draw straight to the device, in ForeColor, inside
				// the scene begun above.
				defaultFont.DrawText(null, drawString, rectangle, DrawTextFormat.None, ForeColor);

				device.EndScene();

				// The device is checked again after EndScene and before the result is shown.
				if (IsDirect3dDeviceAvailable())
				{
					// A normal parent gets the frame through Present. For a layered parent form,
					// the device contents are captured as an image and set as the panel
					// background, backgroundChanged is raised, and graphics are initialised again,
					// with the outcome kept in graphicsReady.
					if (!Utility.IsLayeredForm(ParentForm.Handle))
						device.Present();
					else
					{
						backgroundChanged = true;
						displayPanel.BackgroundImage = ImageExtractor(device);
						graphicsReady = InitializeGraphics();
					}
				}

			}
			catch
			{
			}

			refreshMutex.ReleaseMutex();
		}

		/// <summary>
		/// Builds all device-dependent objects for the device passed as sender. The default font is
		/// sized through the TransDelta helpers and the menu font through the FixDelta helpers;
		/// both use Lucida Console without antialiasing. The width of "G" is stored for each:
		/// mapped through PosDeltaX for the default font, and kept as measured for the menu font.
		/// Every buffer is created in Pool.Default, and OnDeviceDispose frees each one. The vertex
		/// counts are fixed capacities, so code filling a buffer must stay within them.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		override protected void OnDeviceCreate(Object sender, EventArgs e)
		{
			Device d = (Device)sender;

				int h = TransDeltaY(m_DyTFont);
				int w = TransDeltaX(m_DxTFont);

			defaultFont = new Microsoft.DirectX.Direct3D.Font(d, h, w, FontWeight.Normal, 0, false,
				CharacterSet.Default, Precision.Default, FontQuality.NonAntiAliased, PitchAndFamily.DefaultPitch, "Lucida Console");

				h = FixDeltaY(m_DyMFont);
				w = FixDeltaX(m_DxMFont);

			menuFont = new Microsoft.DirectX.Direct3D.Font(d, h, w, FontWeight.Bold, 0, false,
				CharacterSet.Default, Precision.Default, FontQuality.NonAntiAliased, PitchAndFamily.DefaultPitch, "Lucida Console");

			defaultFontGlyphWidth = PosDeltaX(defaultFont.MeasureString(null, "G", DrawTextFormat.None, ForeColor).Width);
			menuFontGlyphFixWidth = menuFont.MeasureString(null, "G", DrawTextFormat.None, ForeColor).Width;

			displayBorder = new VertexBuffer(typeof(CustomVertex.PositionColored), 5, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			xPointListGrid = new VertexBuffer(typeof(CustomVertex.PositionColored),
				400, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			yPointListGrid = new VertexBuffer(typeof(CustomVertex.PositionColored),
				400, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			xLineListGrid = new VertexBuffer(typeof(CustomVertex.PositionColored), 300, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			yLineListGrid = new VertexBuffer(typeof(CustomVertex.PositionColored), 240, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			daqRunHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 9, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			daqStopHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 11, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			trigFadeCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			markFadeCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			contrastCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			menuFadeCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			menuHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			mathHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			menuBodyBorder = new VertexBuffer(typeof(CustomVertex.PositionColored), 32, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			timebase.autoHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			lasso = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, d, 0, CustomVertex.PositionColored.Format, Pool.Default);

			// Each marker gets two trace buffers, of 120 and 150 vertices, the same sizes as a
			// channel's triggerXTrace and positionTrace.
			for (int i = 0; i < maxMarkers; i++)
			{
				markerGroup.marker[i].positionYTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 120,
					d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				markerGroup.marker[i].positionXTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 150,
													  d, 0, CustomVertex.PositionColored.Format, Pool.Default);
			}

			// Every channel up to maxChannels receives its own set of marker, trace, hotspot and
			// data buffers, whether or not the channel is in use.
			for (int i = 0; i < maxChannels; i++)
			{
				channelGroup.channel[i].positionMarker = new VertexBuffer(typeof(CustomVertex.PositionColored), 3,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].positionTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 150,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].triggerYMarker = new VertexBuffer(typeof(CustomVertex.PositionColored), 3,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].triggerYTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 150,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].triggerXMarker = new VertexBuffer(typeof(CustomVertex.PositionColored), 3,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].triggerXTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 120,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].triggerHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				// curData and bufValue both hold maxCountPerScreen entries, so each sample value
				// has a matching vertex slot at the same index.
				channelGroup.channel[i].curData = new VertexBuffer(typeof(CustomVertex.PositionColored), maxCountPerScreen,
																	d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].bufValue = new float[maxCountPerScreen];

				// Reference data and its X, Y, Z and colour arrays are allocated only in the
				// Professional edition. Code using them must check the edition, as OnDeviceDispose
				// does.
				if (Instrument.m_edition == Edition.Professional)
				{
					channelGroup.channel[i].refData = new VertexBuffer(typeof(CustomVertex.PositionColored), maxCountPerScreen,
																		d, 0, CustomVertex.PositionColored.Format, Pool.Default);

					channelGroup.channel[i].refX = new float[maxCountPerScreen];
					channelGroup.channel[i].refY = new float[maxCountPerScreen];
					channelGroup.channel[i].refZ = new float[maxCountPerScreen];
					channelGroup.channel[i].refColor = new Color[maxCountPerScreen];
				}

				channelGroup.channel[i].refHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].enableHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].measureHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].autoHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				channelGroup.channel[i].slopeHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 8,
																  d, 0, CustomVertex.PositionColored.Format, Pool.Default);
			}

			// The math channel's visualBuffer holds one row of maxCountPerScreen values per
			// channel, and scaleFactors holds one factor per channel.
			if (Instrument.m_edition == Edition.Professional)
			{
				mathChannel.curData = new VertexBuffer(typeof(CustomVertex.PositionColored), maxCountPerScreen,
														d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				mathChannel.positionMarker = new VertexBuffer(typeof(CustomVertex.PositionColored), 3,
															d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				mathChannel.positionTrace = new VertexBuffer(typeof(CustomVertex.PositionColored), 150,
															d, 0, CustomVertex.PositionColored.Format, Pool.Default);

				mathChannel.visualBuffer = new float[maxChannels, maxCountPerScreen];

				mathChannel.scaleFactors = new float[maxChannels];
			}
		}

		/// <summary>
		/// Reapplies state after a device reset. Culling is off, so triangles draw whichever way
		/// they wind, and lighting is off, so vertex colours are used as given. Point size is kept
		/// between 1 and 2. Blending stays disabled, but the factors are preset so that turning
		/// AlphaBlendEnable on gives ordinary source-alpha blending.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		override protected void OnDeviceReset(Object sender, EventArgs e)
		{
			Device d = (Device)sender;

			d.RenderState.CullMode = Cull.None;
			d.RenderState.Lighting = false;
			d.RenderState.PointSizeMin = 1.0f;
			d.RenderState.PointSizeMax = 2.0f;
			d.RenderState.AlphaBlendEnable = false;

			d.RenderState.SourceBlend = Blend.SourceAlpha;
			d.RenderState.DestinationBlend = Blend.InvSourceAlpha;

			// The world transform scales X and Y by the coefficients. The camera sits at z = -2
			// and looks at the origin with Y up, using a 60-degree field of view, aspect 1.0, near
			// plane 1 and far plane 100. At distance 2, the visible half-height in the z = 0 plane
			// is 2 × tan 30°, about 1.155, before the world scaling is applied.
			d.Transform.World = Matrix.Scaling(m_XScalingCoeficient, m_YScalingCoeficient, 1);
			d.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -2), new Vector3(), new Vector3(0, 1, 0));
			d.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 3, 1.0f, 1.0f, 100.0f);

			d.VertexFormat = CustomVertex.PositionColored.Format;

			// Fonts must recreate their device objects after a reset, and the null and Disposed
			// checks skip a font that does not exist yet or has been freed.
			if (defaultFont != null && !menuFont.Disposed)
				defaultFont.OnResetDevice();

			if (menuFont != null && !menuFont.Disposed)
				menuFont.OnResetDevice();
		}

		/// <summary>
		/// Lets each font drop its device-dependent state before the device is reset. The guards
		/// make the call harmless before creation or after disposal.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		override protected void OnDeviceLost(Object sender, EventArgs e)
		{
			if (defaultFont != null && !defaultFont.Disposed)
				defaultFont.OnLostDevice();

			if (menuFont != null && !menuFont.Disposed)
				menuFont.OnLostDevice();
		}

		/// <summary>
		/// Frees both fonts and every buffer made in OnDeviceCreate. Each is guarded against null
		/// and against disposing twice, so this may run before creation or more than once. Managed
		/// float and Color arrays are not touched.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		override protected void OnDeviceDispose(Object sender, EventArgs e)
		{
			if (defaultFont != null && !defaultFont.Disposed)
				defaultFont.Dispose();

			if (menuFont != null && !menuFont.Disposed)
				menuFont.Dispose();

			if (displayBorder != null && !displayBorder.Disposed)
				displayBorder.Dispose();

			if (xPointListGrid != null && !xPointListGrid.Disposed)
				xPointListGrid.Dispose();

			if (yPointListGrid != null && !yPointListGrid.Disposed)
				yPointListGrid.Dispose();

			if (xLineListGrid != null && !xLineListGrid.Disposed)
				xLineListGrid.Dispose();

			if (yLineListGrid != null && !yLineListGrid.Disposed)
				yLineListGrid.Dispose();

			if (daqRunHotspot != null && !daqRunHotspot.Disposed)
				daqRunHotspot.Dispose();

			if (daqStopHotspot != null && !daqStopHotspot.Disposed)
				daqStopHotspot.Dispose();

			if (trigFadeCover != null && !trigFadeCover.Disposed)
				trigFadeCover.Dispose();

			if (markFadeCover != null && !markFadeCover.Disposed)
				markFadeCover.Dispose();

			if (contrastCover != null && !contrastCover.Disposed)
				contrastCover.Dispose();

			if (menuFadeCover != null && !menuFadeCover.Disposed)
				menuFadeCover.Dispose();

			if (menuHotspot != null && !menuHotspot.Disposed)
				menuHotspot.Dispose();

			if (mathHotspot != null && !mathHotspot.Disposed)
				mathHotspot.Dispose();

			if (menuBodyBorder != null && !menuBodyBorder.Disposed)
				menuBodyBorder.Dispose();

			if (timebase.autoHotspot != null && !timebase.autoHotspot.Disposed)
				timebase.autoHotspot.Dispose();

			if (lasso != null && !lasso.Disposed)
				lasso.Dispose();

			for (int i = 0; i < maxMarkers; i++)
			{
				if (markerGroup.marker[i].positionYTrace != null && !markerGroup.marker[i].positionYTrace.Disposed)
					markerGroup.marker[i].positionYTrace.Dispose();

				if (markerGroup.marker[i].positionXTrace != null && !markerGroup.marker[i].positionXTrace.Disposed)
					markerGroup.marker[i].positionXTrace.Dispose();
			}

			for (int i = 0; i < maxChannels; i++)
			{
				if (channelGroup.channel[i].curData != null && !channelGroup.channel[i].curData.Disposed)
					channelGroup.channel[i].curData.Dispose();

				// Reference data is disposed only in the Professional edition, matching the
				// condition it was created under.
				if (Instrument.m_edition == Edition.Professional)
					if (channelGroup.channel[i].refData != null && !channelGroup.channel[i].refData.Disposed)
						channelGroup.channel[i].refData.Dispose();

				if (channelGroup.channel[i].refHotspot != null && !channelGroup.channel[i].refHotspot.Disposed)
					channelGroup.channel[i].refHotspot.Dispose();

				if (channelGroup.channel[i].positionMarker != null && !channelGroup.channel[i].positionMarker.Disposed)
					channelGroup.channel[i].positionMarker.Dispose();

				if (channelGroup.channel[i].positionTrace != null && !channelGroup.channel[i].positionTrace.Disposed)
					channelGroup.channel[i].positionTrace.Dispose();

				if (channelGroup.channel[i].triggerYMarker != null && !channelGroup.channel[i].triggerYMarker.Disposed)
					channelGroup.channel[i].triggerYMarker.Dispose();

				if (channelGroup.channel[i].triggerYTrace != null && !channelGroup.channel[i].triggerYTrace.Disposed)
					channelGroup.channel[i].triggerYTrace.Dispose();

				if (channelGroup.channel[i].triggerXMarker != null && !channelGroup.channel[i].triggerXMarker.Disposed)
					channelGroup.channel[i].triggerXMarker.Dispose();

				if (channelGroup.channel[i].triggerXTrace != null && !channelGroup.channel[i].triggerXTrace.Disposed)
					channelGroup.channel[i].triggerXTrace.Dispose();

				if (channelGroup.channel[i].triggerHotspot != null && !channelGroup.channel[i].triggerHotspot.Disposed)
					channelGroup.channel[i].triggerHotspot.Dispose();

				if (channelGroup.channel[i].enableHotspot != null && !channelGroup.channel[i].enableHotspot.Disposed)
					channelGroup.channel[i].enableHotspot.Dispose();

				if (channelGroup.channel[i].measureHotspot != null && !channelGroup.channel[i].measureHotspot.Disposed)
					channelGroup.channel[i].measureHotspot.Dispose();

				if (channelGroup.channel[i].autoHotspot != null && !channelGroup.channel[i].autoHotspot.Disposed)
					channelGroup.channel[i].autoHotspot.Dispose();

				if (channelGroup.channel[i].slopeHotspot != null && !channelGroup.channel[i].slopeHotspot.Disposed)
					channelGroup.channel[i].slopeHotspot.Dispose();
			}

			// The math channel's buffers exist only in the Professional edition, so they are freed
			// under the same check.
			if (Instrument.m_edition == Edition.Professional)
			{
				if (mathChannel.curData != null && !mathChannel.curData.Disposed) // !...Disposed ensures 'previously disposed' scenario is handled
					mathChannel.curData.Dispose();

				if (mathChannel.positionMarker != null && !mathChannel.positionMarker.Disposed)
					mathChannel.positionMarker.Dispose();
				if (mathChannel.positionTrace != null && !mathChannel.positionTrace.Disposed)
					mathChannel.positionTrace.Dispose();
			}
		}
	}
}
