/*
 * Draws a function generator's display with Direct3D and runs the background loop that feeds
 * generated waveform samples to a DAQ module. OnDeviceCreate allocates the font and vertex
 * buffers, and OnDeviceDispose releases them. PopulateDisplayVerts and PopulateChannelVerts refill
 * those buffers, so they are meant to run between creation and disposal. DaqModuleHandler holds
 * daqModuleMutex while it starts the module and polls it every 100 ms. Under refreshMutex, and
 * whenever resetBuffer is set, it rebuilds the shared scanData array through ProcessNewChannelData
 * and queues it on the module. ShouldProcessFurther gathers the stop conditions that end that
 * polling loop.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Reflection;
using System.Drawing.Printing;
using System.Threading;
using System.Security;
using System.Security.Cryptography;

namespace RentaZa.TracerDAQ.Instruments {
	public partial class FunctionGenerator : Controller, IOwner {
		#region DirectX Initialization, PopulateUI, EncodeUI, DaqModuleHandler, ProcessDaqData
		/// <summary>
		/// Builds the device-bound resources from the Direct3D device passed as sender: a font
		/// sized from the stored deltas, the width of one glyph, and a vertex buffer for each
		/// shape. Each buffer's vertex count matches exactly the number of vertices that
		/// PopulateDisplayVerts writes into it: 5, 9, 11, 6, 6, 6 and 3, plus 6 per channel
		/// hotspot. Writing past those counts would overrun the locked array.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void OnDeviceCreate(object sender, EventArgs e) {
			Device device = (Device)sender;
			int DaqFontHt = TransDeltaY(m_DyTFont);
			int DaqFontWd = TransDeltaX(m_DxTFont);
			defaultFont = new Microsoft.DirectX.Direct3D.Font(device, DaqFontHt, DaqFontWd, FontWeight.Regular, 0, false, CharacterSet.Default, Precision.Default, 
				FontQuality.NonAntiAliased, PitchAndFamily.DefaultPitch, "Lucida Console");
			// Measures one glyph and converts it back to display units with PosDeltaX, so later
			// text layout can use this single width.
			defaultFontGlyphWidth = PosDeltaX(defaultFont.MeasureString(null, "G", 0, this.ForeColor).Width);
			displayBorder = new VertexBuffer(typeof(CustomVertex.PositionColored), 5, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			daqRunHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 9, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			daqStopHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 11, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			contrastCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			patternDisplay = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			zeroPosition = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			warningSign = new VertexBuffer(typeof(CustomVertex.PositionColored), 3, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
			// Every channel up to maxChannels gets a hotspot buffer and a trace buffer holding
			// defaultScansPerBuffer vertices. PopulateChannelVerts writes up to vertsDataLength
			// entries into curData and bufValue, so that count has to stay within
			// defaultScansPerBuffer.
			for (int Loop = 0; Loop < maxChannels; Loop++) {
				channelGroup.channel[Loop].enableHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
				channelGroup.channel[Loop].curData = new VertexBuffer(typeof(CustomVertex.PositionColored), defaultScansPerBuffer, device, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);
				channelGroup.channel[Loop].bufValue = new float[defaultScansPerBuffer];
			}
		}
		/// <summary>
		/// Releases every resource made in OnDeviceCreate. Each release first checks for null and
		/// Disposed, so calling it twice, or before creation, does not throw.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void OnDeviceDispose(object sender, EventArgs e) {
			if (defaultFont != null && !defaultFont.Disposed) {
				defaultFont.Dispose();}
			if (displayBorder != null && !displayBorder.Disposed) {
				displayBorder.Dispose();}
			if (daqRunHotspot != null && !daqRunHotspot.Disposed) {
				daqRunHotspot.Dispose();}
			if (daqStopHotspot != null && !daqStopHotspot.Disposed) {
				daqStopHotspot.Dispose();}
			if (contrastCover != null && !contrastCover.Disposed) {
				contrastCover.Dispose();}
			if (patternDisplay != null && !patternDisplay.Disposed) {
				patternDisplay.Dispose();}
			if (zeroPosition != null && !zeroPosition.Disposed) {
				zeroPosition.Dispose();}
			if (warningSign != null && !warningSign.Disposed) {
				warningSign.Dispose();}
			for (int Loop = 0; Loop < maxChannels; Loop++) {
				if (channelGroup.channel[Loop].enableHotspot != null && !channelGroup.channel[Loop].enableHotspot.Disposed) {
					channelGroup.channel[Loop].enableHotspot.Dispose();}
				if (channelGroup.channel[Loop].curData != null && !channelGroup.channel[Loop].curData.Disposed) {
					channelGroup.channel[Loop].curData.Dispose();}
			}
		}
		/// <summary>
		/// Samples the selected channel's pattern (channelItemClone) into bufValue, clamps each
		/// sample to the channel's range, then turns the samples into a scaled line in curData.
		/// vertsDataLength records how many vertices are valid for drawing.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void PopulateChannelVerts() {
			VertexBuffer vertexBuffer = null;
			CustomVertex.PositionColored[] verts = null;
			double x = 0;
			// Thins the cycle down to at most maxCountPerScreen samples. For example, a cycle of
			// 1000 scans on a 250-point screen gives Skip 4. Math.Max keeps the step at least 1,
			// so the loop always advances.
			double Skip = Math.Max(1, defaultScansPerCycle / maxCountPerScreen);
			float divisor = 0;
			float maxValue = 0;
			int vertIndex = 0;
			double newAdvancement = 0;
			double patternSense = 0;
			// Without a sweep, x stays at one full cycle length and is passed to GetPointValue
			// unchanged.
			x = defaultScansPerCycle;
			if (channelGroup.channel[this.channelItemClone].enabled) {
				for (double Loop = 0; Loop < defaultScansPerCycle && vertIndex < maxCountPerScreen; Loop += Skip) {
					if (Edition.Professional == Instrument.m_edition) {
						if (SweepMode.Off != timebase.sweep.sweepMode) {
							newAdvancement = Loop;
							switch (timebase.sweep.sweepMode) {
								case SweepMode.Linear:
									// A linear sweep moves the frequency from startFrequency
									// toward endFrequency/2 across the cycle. With start 10 and
									// end 100, Loop 0 gives 10 and Loop equal to the cycle length
									// gives 10 + (50 - 10) = 50.
									patternSense = (timebase.sweep.startFrequency + (newAdvancement * ((timebase.sweep.endFrequency / 2) - timebase.sweep.startFrequency) / defaultScansPerCycle));
									break;
								case SweepMode.Exponential:
									// An exponential sweep gives start * exp(t * ln((end + start)
									// / start)) for t from 0 to 1. With start 10 and end 90, t = 0
									// gives 10 and t = 1 gives 100.
									patternSense = (timebase.sweep.startFrequency * Math.Exp(newAdvancement / defaultScansPerCycle * Math.Log((timebase.sweep.endFrequency + timebase.sweep.startFrequency) / timebase.sweep.startFrequency)));
									break;
							}
							patternSense = patternSense * (int)channelGroup.channel[this.channelItemClone].pattern.multiplier;
							// x becomes the cycle length divided by sweepTime times the frequency.
							// For example, a cycle of 1000 with sweepTime 1 and a frequency of 50
							// gives 20. Only x carries the sweep; the position passed to
							// GetPointValue is still the raw Loop value.
							x = defaultScansPerCycle / (timebase.sweep.sweepTime * patternSense);
							channelGroup.channel[this.channelItemClone].bufValue[vertIndex] = channelGroup.channel[this.channelItemClone].pattern.GetPointValue(newAdvancement, x, defaultScansPerCycle);
						} else {
							channelGroup.channel[this.channelItemClone].bufValue[vertIndex] = channelGroup.channel[this.channelItemClone].pattern.GetPointValue(Loop, x, defaultScansPerCycle);
						}
					} else {
						channelGroup.channel[this.channelItemClone].bufValue[vertIndex] = channelGroup.channel[this.channelItemClone].pattern.GetPointValue(Loop, x);
					}
					channelGroup.channel[this.channelItemClone].bufValue[vertIndex] = Math.Min(daqChannelRanges[channelItemClone].upperLimit, Math.Max(daqChannelRanges[channelItemClone].lowerLimit, channelGroup.channel[this.channelItemClone].bufValue[vertIndex]));
					// maxValue keeps the largest absolute sample, so the trace can later be
					// normalised to ±alphaFactor/2.
					maxValue = Math.Max(maxValue, Math.Abs(channelGroup.channel[this.channelItemClone].bufValue[vertIndex]));
					// divisor ends as the last sampled position, so Loop / divisor runs from 0 to
					// 1. If only position 0 was sampled, it stays 0 and the flat two-point branch
					// below is used.
					divisor = (float)Loop;
					vertIndex++;
				}
			} else {
				// A disabled channel leaves maxValue and divisor at 0, so the two-point branch
				// draws a flat line at zero.
				channelGroup.channel[this.channelItemClone].bufValue[0] = 0;
			}
			vertIndex = 0;
			vertexBuffer = channelGroup.channel[this.channelItemClone].curData;
			// Lock(0, 0) maps the whole buffer as a vertex array. It must be released with Unlock
			// before the buffer is drawn.
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			if (divisor > 0) {
				int Extraloops = 0;
				// A 50% duty square or pulse with no sweep and a cycle shorter than half the
				// screen is stretched: each sample is followed by Extraloops padding vertices.
				// With a 250-point screen and a cycle of 10, Extraloops = 240 / 9 = 26. divisor
				// becomes 10 + 9 * 26 - 1 = 243, and 244 vertices are written.
				if (channelGroup.channel[this.channelItemClone].pattern.PatternType == PatternType.Pulse ||
					channelGroup.channel[this.channelItemClone].pattern.PatternType == PatternType.Square) {
					if (channelGroup.channel[this.channelItemClone].pattern.DutyCycle == 50 && SweepMode.Off == timebase.sweep.sweepMode && defaultScansPerCycle < (maxCountPerScreen / 2)) {
						Extraloops = (int)((maxCountPerScreen - defaultScansPerCycle) / (defaultScansPerCycle - 1));
						divisor = ((int)defaultScansPerCycle + (((int)defaultScansPerCycle - 1) * Extraloops)) - 1;
					}
				} float localFactor = 0;
				int localIndex = 0;
				for (double Loop = 0; Loop < defaultScansPerCycle; Loop +=Skip) {
					if (Extraloops == 0) {
						localFactor = (float)(Loop / divisor);
					} else {
						// In stretched mode, X is spaced by vertex index over divisor + 1, not by
						// sample position. In the example, the last vertex sits at 243/244.
						localFactor = (vertIndex / (float)(divisor + 1));
					}
					if (maxValue > 0) {
						// Maps factor 0..1 to X from -0.86 to -0.16, which lies inside the pattern
						// display rectangle of -0.96 to -0.06.
						verts[vertIndex].X = 0.7f * localFactor - 0.86f;
						verts[vertIndex].Y = alphaFactor * channelGroup.channel[this.channelItemClone].bufValue[localIndex] / (2 * maxValue);
						verts[vertIndex].Z = 0;
						verts[vertIndex].Color = BackColor.ToArgb();
						// mark is the mid-screen index. Only padding vertices at mark and mark + 1
						// take the next sample's value; every other padding vertex copies the
						// previous Y, making flat runs. In the example, mark is 121, and vertices
						// 121 and 122 lie in the padding after sample 4, so they take sample 5's
						// value.
						int mark = (int)(divisor / 2);
						// The Loop < defaultScansPerCycle - 1 test stops padding after the last
						// sample, so the stretched run ends on a sample vertex.
						for (int extra = 0; Loop < defaultScansPerCycle - 1 && extra < Extraloops; extra++) {
							vertIndex++;
							localFactor = vertIndex / (float)(divisor + 1);
							verts[vertIndex].X = 0.7f * localFactor - 0.86f;
							if (vertIndex == mark || vertIndex == mark + 1) {
								verts[vertIndex].Y = alphaFactor * channelGroup.channel[this.channelItemClone].bufValue[localIndex + 1] / (2 * maxValue);
							} else {
								verts[vertIndex].Y = verts[vertIndex - 1].Y;
							}
							verts[vertIndex].Z = 0;
							verts[vertIndex].Color = verts[vertIndex - 1].Color;
						}
						localIndex++;
					} else {
						// An all-zero signal cannot be normalised, so the line is drawn flat at Y
						// 0 over the same X span.
						verts[vertIndex].X = 0.7f * ((float)Loop / divisor) - 0.86f;
						verts[vertIndex].Y = 0;
						verts[vertIndex].Z = 0;
						verts[vertIndex].Color = BackColor.ToArgb();
					}
					vertIndex++;
				}
				vertsDataLength = vertIndex;
			} else {
				// With one sample or none, a horizontal segment from -0.86 to -0.16 is drawn at
				// that sample's scaled level.
				if (maxValue > 0) {
					verts[0].X = -0.86f;
					verts[0].Y = alphaFactor * (float)channelGroup.channel[this.channelItemClone].bufValue[0] / (2 * maxValue);
					verts[0].Z = 0;
					verts[0].Color = BackColor.ToArgb();
					verts[1].X = -0.16f;
					verts[1].Y = alphaFactor * (float)channelGroup.channel[this.channelItemClone].bufValue[0] / (2 * maxValue);
					verts[1].Z = 0;
					verts[1].Color = BackColor.ToArgb();
				} else {
					verts[0].X = -0.86f;
					verts[0].Y = 0;
					verts[0].Z = 0;
					verts[0].Color = BackColor.ToArgb();
					verts[1].X = -0.16f;
					verts[1].Y = 0;
					verts[1].Z = 0;
					verts[1].Color = BackColor.ToArgb();
				}
				vertsDataLength = 2;
			} vertexBuffer.Unlock();
		}
		/// <summary>
		/// Rebuilds the fixed shapes in display coordinates from -1 to 1. It writes the closed
		/// border strip, the run and stop buttons, the two-triangle contrast cover and pattern
		/// area, the zero markers, the warning triangle and the channel enable hotspot. It also
		/// records the hit rectangles of the run, stop and enable shapes for mouse handling.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void PopulateDisplayVerts() {
			VertexBuffer vertexBuffer = null;
			CustomVertex.PositionColored[] verts = null;
			vertexBuffer = displayBorder;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = 1;
			verts[0].Y = -0.75f;
			verts[0].Z = 0;
			verts[0].Color = this.ForeColor.ToArgb();
			verts[1].X = 1;
			verts[1].Y = 0.75f;
			verts[1].Z = 0;
			verts[1].Color = this.ForeColor.ToArgb();
			verts[2].X = -1;
			verts[2].Y = 0.75f;
			verts[2].Z = 0;
			verts[2].Color = this.ForeColor.ToArgb();
			verts[3].X = -1;
			verts[3].Y = -0.75f;
			verts[3].Z = 0;
			verts[3].Color = this.ForeColor.ToArgb();
			verts[4].X = 1;
			verts[4].Y = -0.75f;
			verts[4].Z = 0;
			verts[4].Color = this.ForeColor.ToArgb();
			vertexBuffer.Unlock();
			// Draw the run/stop indicators
			if (activeStatus != ActiveStatus.Stopped) {
				// The button matching the current state uses basicFadeColor and the other uses
				// ForeColor. While running, the run button is faded; when stopped, the stop button
				// is.
				vertsColor = basicFadeColor;
			} else {
				vertsColor = this.ForeColor.ToArgb();
			}
			vertexBuffer = daqRunHotspot;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.94f;
			verts[0].Y = 1.025f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.94f;
			verts[1].Y = 0.875f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -1.0f;
			verts[2].Y = 0.875f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -1.0f;
			verts[3].Y = 1.025f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -0.94f;
			verts[4].Y = 1.025f;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = -0.99f;
			verts[5].Y = 1.0f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			verts[6].X = -0.95f;
			verts[6].Y = m_XScalingCoeficient;
			verts[6].Z = 0;
			verts[6].Color = vertsColor;
			verts[7].X = -0.99f;
			verts[7].Y = m_YScalingCoeficient;
			verts[7].Z = 0;
			verts[7].Color = vertsColor;
			verts[8].X = -0.99f;
			verts[8].Y = 1.0f;
			verts[8].Z = 0;
			verts[8].Color = vertsColor;
			// The hit rectangle is taken from all nine vertices while the array is still locked,
			// so the Y values set from the scaling fields also shape its extent.
			displayRectangles.daqRun = GetRectangle(verts);
			vertexBuffer.Unlock();
			if (activeStatus == ActiveStatus.Stopped) {
				vertsColor = basicFadeColor;
			} else {
				vertsColor = this.ForeColor.ToArgb();
			}
			vertexBuffer = daqStopHotspot;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.86f;
			verts[0].Y = 1.025f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.86f;
			verts[1].Y = 0.875f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -0.92f;
			verts[2].Y = 0.875f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -0.92f;
			verts[3].Y = 1.025f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -0.86f;
			verts[4].Y = 1.025f;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = -0.872f;
			verts[5].Y = 1.0f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			verts[6].X = -0.872f;
			verts[6].Y = m_YScalingCoeficient;
			verts[6].Z = 0;
			verts[6].Color = vertsColor;
			verts[7].X = -0.908f;
			verts[7].Y = m_YScalingCoeficient;
			verts[7].Z = 0;
			verts[7].Color = vertsColor;
			verts[8].X = -0.908f;
			verts[8].Y = m_YScalingCoeficient;
			verts[8].Z = 0;
			verts[8].Color = vertsColor;
			verts[9].X = -0.908f;
			verts[9].Y = 1.0f;
			verts[9].Z = 0;
			verts[9].Color = vertsColor;
			verts[10].X = -0.872f;
			verts[10].Y = 1.0f;
			verts[10].Z = 0;
			verts[10].Color = vertsColor;
			displayRectangles.daqStop = GetRectangle(verts);
			vertexBuffer.Unlock();
			// Draw cover for contrast area
			vertsColor = Utility.ContrastAdjust(contrastFactor, this.ForeColor, this.BackColor);
			vertexBuffer = contrastCover;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = 1.0f;
			verts[0].Y = -0.75f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = 1.0f;
			verts[1].Y = 0.75f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -1.0f;
			verts[2].Y = 0.75f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -1.0f;
			verts[3].Y = 0.75f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -1.0f;
			verts[4].Y = -0.75f;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = 1.0f;
			verts[5].Y = -0.75f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			vertexBuffer.Unlock();
			// The pattern area uses the same two-triangle layout, filled in the selected channel's
			// colour.
			vertsColor = channelGroup.channel[this.channelItemClone].color.ToArgb();
			vertexBuffer = patternDisplay;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.06f;
			verts[0].Y = -0.65f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.06f;
			verts[1].Y = 0.65f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -0.96f;
			verts[2].Y = 0.65f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -0.96f;
			verts[3].Y = 0.65f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -0.96f;
			verts[4].Y = -0.65f;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = -0.06f;
			verts[5].Y = -0.65f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			vertexBuffer.Unlock();
			// Display indicator for zero position
			vertsColor = this.BackColor.ToArgb();
			vertexBuffer = zeroPosition;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.94f;
			verts[0].Y = -0.05f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.91f;
			verts[1].Y = 0;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -0.94f;
			verts[2].Y = 0.05f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -0.08f;
			verts[3].Y = -0.05f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -0.11f;
			verts[4].Y = 0;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = -0.08f;
			verts[5].Y = 0.05f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			vertexBuffer.Unlock();
			int effectiveScanCycle;
			// Professional edition divides the cycle by the pattern multiplier. For example, a
			// cycle of 100 with multiplier 20 gives 5 scans per period, which is under 10.
			if (Instrument.m_edition == Edition.Professional) {
				effectiveScanCycle = (int)(defaultScansPerCycle / (int)channelGroup.channel[this.channelItemClone].pattern.multiplier);
			} else {
				effectiveScanCycle = (int)defaultScansPerCycle;
			}
			// The warning triangle takes BackColor when a period has fewer than 10 scans or an
			// arbitrary pattern has no data. In every other case it takes basicFadeColor.
			if (effectiveScanCycle < 10) {
				vertsColor = this.BackColor.ToArgb();
			} else if (PatternType.Arbitrary == channelGroup.channel[this.channelItemClone].pattern.patternType && null == channelGroup.channel[this.channelItemClone].pattern.arbitraryData) {
				vertsColor = this.BackColor.ToArgb();
			} else {
				vertsColor = basicFadeColor;
			}
			vertexBuffer = warningSign;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.924f;
			verts[0].Y = -0.58f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.89f;
			verts[1].Y = -0.43f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -0.856f;
			verts[2].Y = -0.58f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			vertexBuffer.Unlock();
			vertsColor = this.BackColor.ToArgb();
			vertexBuffer = channelGroup.channel[this.channelItemClone].enableHotspot;
			verts = (CustomVertex.PositionColored[])(vertexBuffer.Lock(0, 0));
			verts[0].X = -0.86f;
			verts[0].Y = 0.45f;
			verts[0].Z = 0;
			verts[0].Color = vertsColor;
			verts[1].X = -0.86f;
			verts[1].Y = 0.6f;
			verts[1].Z = 0;
			verts[1].Color = vertsColor;
			verts[2].X = -0.92f;
			verts[2].Y = 0.6f;
			verts[2].Z = 0;
			verts[2].Color = vertsColor;
			verts[3].X = -0.92f;
			verts[3].Y = 0.6f;
			verts[3].Z = 0;
			verts[3].Color = vertsColor;
			verts[4].X = -0.92f;
			verts[4].Y = 0.45f;
			verts[4].Z = 0;
			verts[4].Color = vertsColor;
			verts[5].X = -0.86f;
			verts[5].Y = 0.45f;
			verts[5].Z = 0;
			verts[5].Color = vertsColor;
			// The channel enable hit rectangle is recomputed every time this method runs.
			displayRectangles.channelEnable = GetRectangle(verts);
			vertexBuffer.Unlock();
		}
		/// <summary>
		/// Holds daqModuleMutex for the whole run. It starts the module, then polls it every 100 ms
		/// while ShouldProcessFurther holds, and stops it once that fails. The mutex is released
		/// around each DynamicInvoke call and taken again afterwards, so it is not held while those
		/// callbacks run.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void DaqModuleHandler() {
			daqModuleMutex.WaitOne();
			if (ShouldProcessFurther(Status.Running) == false) {
				daqModuleMutex.ReleaseMutex();
				return;
			} Single daqScanRate = scanRate;
			// Start takes the rate by reference, so the local copy absorbs any change and scanRate
			// itself is left alone.
			daqModuleStatus = daqSettings.moduleClone.Start(ref daqScanRate);		 // Begin scanning operation
			while (ShouldProcessFurther(daqModuleStatus.Status)) {
				// WaitOne(0, true) does not block. If the refresh lock is busy, this pass skips
				// buffer and status work and tries again after the sleep.
				if (refreshMutex.WaitOne(0, true)) {
					// resetBuffer asks for freshly generated scanData to be queued on the module
					// at the current scanRate. The flag is cleared only after the data has been
					// handed over.
					if (resetBuffer) {
						ProcessNewChannelData();
						daqSettings.moduleClone.SetNextScanData(scanData, scanRate);
						resetBuffer = false;
					} daqModuleStatus = daqSettings.moduleClone.GetStatus();
					// On the "FIFO went empty" error, the module is stopped and the error
					// reported. scanRate is then multiplied by m_YScalingCoeficient, and
					// reducedScanRate records the result. The Error status makes the loop test
					// fail next, so the loop ends.
					if (daqModuleStatus.Status == Status.Error && daqModuleStatus.ErrorMessage.Contains("The FIFO went empty")) {
						daqSettings.moduleClone.Stop();
						refreshMutex.ReleaseMutex();
						DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred), new Object[] { daqModuleStatus, ErrorAction.ShowErrorDialog });
						scanRate = m_YScalingCoeficient * scanRate;
						daqScanRate = scanRate;
						reducedScanRate = daqScanRate;
					} else {
						refreshMutex.ReleaseMutex();
					}
				} Thread.Sleep(100);
			} daqSettings.moduleClone.Stop();
			// When the module leaves Running without a global stop, the display is marked stopped
			// and refreshed before the cause is handled.
			if (!globalStop && daqModuleStatus.Status != Status.Running)	{
				activeStatus = ActiveStatus.Stopped;
				DynamicInvoke(new SimpleDelegate(FastRefreshGraphics), new Object[0]);
				// Errors other than code 78 are reported. Codes 2001 to 2007 go to the DAQ
				// configuration dialog as DaqConfigErrorCodes, and all others go to the general
				// error dialog. A non-error status, or code 78, instead restarts acquisition
				// through ExecuteAction(Action.Start).
				if (daqModuleStatus.Status == Status.Error && daqModuleStatus.ErrorCode != 78) {
					daqModuleMutex.ReleaseMutex();
					if (daqModuleStatus.ErrorCode > 2000 && daqModuleStatus.ErrorCode < 2008) { // Is it an DaqConfigError?
						DynamicInvoke(new DaqConfigErrorDelegate(OnDaqConfigErrorOccurred), new Object[] { (DaqConfigErrorCodes)daqModuleStatus.ErrorCode, daqModuleStatus.ErrorMessage, ErrorAction.ShowDaqConfigDialog });
					} else {
						DynamicInvoke(new ULErrorDelegate(OnULErrorOccurred), new Object[] { daqModuleStatus, ErrorAction.ShowErrorDialog });
					} daqModuleMutex.WaitOne();
				} else {
					daqModuleMutex.ReleaseMutex();
					activeStatus = ActiveStatus.Stopped;
					DynamicInvoke(new ExecuteActionDelegate(ExecuteAction), new Object[] { Action.Start });
					daqModuleMutex.WaitOne();
				} RaiseStatusChangedEvent(new Object[] {this, new StatusEventArgs(Status.Idle)});
			} daqModuleMutex.ReleaseMutex();
		}
		/// <summary>
		/// Allows the acquisition loop to continue only while the module reports Running and the
		/// generator is Internal. The display must not be stopped, and neither daqThreadBreak nor
		/// globalStop may be set; any failed check returns false at once.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override bool ShouldProcessFurther(Status daqStatus) {
			if (daqStatus != Status.Running) {
				return false;}
			if (!DaqGenerator.Internal.Equals(daqGenerator)) {
				return false;}
			if (ActiveStatus.Stopped == activeStatus) {
				return false;}
			if (daqThreadBreak == true) {
				return false;}
			if (globalStop == true) {
				return false;}
			return true;
		}
		/// <summary>
		/// Fills scanData[channel, sample] for each of the first numberOfChannelsClone channels
		/// across all defaultScansPerBuffer samples. It then publishes the array through
		/// PatternChangedEvent while holding refreshMutex. It returns at once, without locking,
		/// when globalStop is set.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void ProcessNewChannelData() {
			if (globalStop)	{
				return;}
			refreshMutex.WaitOne();
			double Advancement = 0;
			double X = 0;
			double newAdvancement = 0;
			for (int loop = 0; loop < channelGroup.numberOfChannelsClone; ++loop) {
				// X is reset to one cycle length for each channel. In sweep mode it is recomputed
				// for each sample.
				X = defaultScansPerCycle;
				for (int i = 0; i < defaultScansPerBuffer; ++i) {
					if (channelGroup.channel[loop].enabled) {
						// i % defaultScansPerCycle repeats the pattern every cycle. For example, a
						// buffer of 1000 with a cycle of 100 repeats it 10 times.
						Advancement = (i % defaultScansPerCycle);
						if (Edition.Professional == Instrument.m_edition) {
							if (SweepMode.Off != timebase.sweep.sweepMode) {
								switch (timebase.sweep.sweepMode) {
									case SweepMode.Linear:
										newAdvancement = (timebase.sweep.startFrequency + (Advancement * ((timebase.sweep.endFrequency / 2) - timebase.sweep.startFrequency) / defaultScansPerCycle));
										break;
									case SweepMode.Exponential:
										newAdvancement = (timebase.sweep.startFrequency * Math.Exp(Advancement / defaultScansPerCycle * Math.Log((timebase.sweep.endFrequency + timebase.sweep.startFrequency) / timebase.sweep.startFrequency)));
										break;
								}
								// The swept frequency is scaled by the channel's pattern
								// multiplier after its int cast, matching the preview in
								// PopulateChannelVerts.
								newAdvancement = newAdvancement * (int)channelGroup.channel[loop].pattern.multiplier;
								X = defaultScansPerCycle / (timebase.sweep.sweepTime * newAdvancement);
							}
							scanData[loop, i] = (float)channelGroup.channel[loop].pattern.GetPointValue(Advancement, X, defaultScansPerCycle);
						} else {
							scanData[loop, i] = (float)channelGroup.channel[loop].pattern.GetPointValue(Advancement, X);
						}
					} else {
						// Disabled channels are written as all zeros, so the module still receives
						// a full row for them.
						scanData[loop, i] = 0;}
				}
			}
			// Validate Pattern Data
			int loops = defaultScansPerBuffer / (int)defaultScansPerCycle;
			for (int Loop = 0; Loop < defaultScansPerCycle; Loop++) {
				for (int extraLoop = 0; extraLoop < loops - 1; extraLoop++) {
					if (scanData[0, Loop] != scanData[0, Loop + (extraLoop * (int)defaultScansPerCycle)]) {
						break;}
				}
			}
			// Sends the current scanRate and the shared scanData array itself, time-stamped now,
			// before refreshMutex is released.
			DynamicInvoke(PatternChangedEvent, new Object[] { this, new ScanDataEventArgs(DateTime.Now, scanRate, scanData)});
			refreshMutex.ReleaseMutex();
		}
		#endregion
	}
}
