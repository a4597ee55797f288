/*
 * Builds the Direct3D vertex data for the StripChart each time it redraws, and handles marker
 * hit-testing, memo display and the zoom context menu. PopulateChannelVerts maps the visible
 * window of dataBuffer to screen vertices for each visible channel. When the window holds more
 * scans than maxCountPerScreen, it reduces each step to one point or to a time-ordered min/max
 * set. Its later passes read the per-channel bufIndex and bufValue arrays and the shared
 * vertsDataLength written by the first pass. From these they build the right-edge position
 * markers, the background-coloured break segments and the filled alarm regions. Marker and memo
 * selection map mouse coordinates back onto the same scaled space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.Diagnostics;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// StripChart control.
	/// </summary>
	public partial class StripChart : Graph, IOwner
	{
		#region Methods

		#region Overridden Methods

		/// <summary>
		/// Rebuilds every channel, position-marker, break and alarm vertex buffer from dataBuffer.
		/// Vertex Y uses laneAmplitude * (value - y0) / a0 + x0, with x0 as the vertical centre.
		/// Vertex X runs leftward from 1.0 at endIndex. The first channel pass fills curData,
		/// bufIndex and bufValue. The second pass depends on those arrays and on vertsDataLength,
		/// which is taken from the sample count of the first pass. The alarm pass depends on the
		/// alarm positions the first pass computed. With no data, it only clears the alarm buffers
		/// and places the position markers at their lane slots.
		/// </summary>
		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void PopulateChannelVerts()
		{
			int i;
			int j;
			int k;
			int l;
			int m;
			int n;
			int scanCount;
			int currentScanCount;
			int lane;
			int arCurrent;
			float value;
			float y0;
			float a0;
			float x0;
			float laneAmplitude;
			float deltaX;
			float max;
			float min;
			float yCrossBot;
			float yCrossTop;
			float xAdj;
			float crossDelta;
			int numberOfSamples;
			int sampleGroupCount;
			int stepMultiplier;
			int pointsPerStep;
			int step;
			int startIndex;
			int endIndex;
			int displayLength;
			long displaySpan;
			bool cubicallyInterpolated;
			int[] minMaxIndex;
			// Counts the channels already placed in each lane, so that in NonOverlapped lanes each
			// channel gets the next sub-region down from the lane's upper position.
			int[] laneChannelIndex = new int[laneGroup.numberOfLanesClone];
			VertexBuffer vb = null;
			CustomVertex.PositionColored[] verts = null;
			VertexBuffer markerVb;
			CustomVertex.PositionColored[] markerVerts;
			VertexBuffer breakDatavb;
			CustomVertex.PositionColored[] breakDataVerts;
			int breakDataIndex;
			int vertexIndex;
			CustomVertex.PositionColored v;
			CustomVertex.PositionColored vert;
			CustomVertex.PositionColored vOld;
			CustomVertex.PositionColored alarmPoint;
			List<CustomVertex.PositionColored> points;
			bool alarmPointsNeeded;
			bool alarmFilled;
			bool startOfBreak;
			bool endOfBreak;

			// Both lengths start at zero so that a pass with no data leaves nothing for the
			// renderer to draw.
			vertsDataLength = 0;
			breakDataLength = 0;

			if ((dataBuffer != null) && (DisplayLastCount() > 0))
			{
				numberOfSamples = 0;
				y0 = 0;
				a0 = 0;
				x0 = 0;
				laneAmplitude = 1;
				deltaX = 1;
				sampleGroupCount = 0;
				stepMultiplier = 1;
				pointsPerStep = 1;
				minMaxIndex = new int[4];
				cubicallyInterpolated = false;
				displayLength = DisplayLastCount();
				displaySpan = DisplaySpanCount();
				// The window covers displaySpan scans ending at the last one. For example,
				// displayLength 6001 and displaySpan 5000 give startIndex 1000, and a span larger
				// than the data is clamped to index 0.
				startIndex = (int) Math.Max(0L, displayLength - 1 - displaySpan);
				// More scans than fit on screen, so each vertex stands for a group of scans
				// instead of one.
				if (displaySpan > maxCountPerScreen)
				{
					cubicallyInterpolated = true;
					// At fast scan rates while acquiring, and while the view is being dragged, one
					// point per step is used. Otherwise two adjacent step windows are scanned
					// together and yield four min/max vertices.
					if (((scanRate >= 10000f) && (activeStatus != ActiveStatus.Stopped)) || gripAndMoveInProgress)
					{
						stepMultiplier = 1;
						pointsPerStep = 1;
					}
					else
					{
						stepMultiplier = 2;
						pointsPerStep = 4;
					}
				}
				// Rounds up, so the number of steps never exceeds maxCountPerScreen. For example,
				// a span of 5000 with maxCountPerScreen 1000 gives step 5, and 5001 gives step 6.
				step = (int) Math.Min(int.MaxValue, Math.Ceiling((double) displaySpan / maxCountPerScreen));
				// This is the last index reachable from startIndex in whole steps, and it is the
				// point that maps to X = 1.0. With startIndex 1000, displayLength 6001 and step 5,
				// it is 1000 + 1000 * 5 = 6000.
				endIndex = startIndex + ((displayLength - 1 - startIndex) / step) * step;

				for (i = 0; i < channelGroup.numberOfChannelsClone; ++i)
				{
					// Marker readings are cleared each pass, so a marker that falls outside the
					// traced data keeps no stale value.
					for (k = 0; k < maxMarkers; ++k)
						channelGroup.channel[i].markerData[k].ResetData();
					if (channelGroup.channel[i].visible)
					{
						lane = (int) channelGroup.channel[i].destinationClone;

						// Adjust lane center and width based on Range Style and Lane position.
						if (laneGroup.lane[lane].range.rangeStyle == RangeStyle.NonOverlapped)
						{
							// In NonOverlapped style each channel is scaled by its own min/max. A
							// range of 0 to 10 gives y0 5 and a0 5, and a0 is kept at 0.001 or
							// more so a flat range cannot divide by zero.
							y0 = (channelGroup.channel[i].maximorum + channelGroup.channel[i].minimorum) / 2;
							a0 = Math.Max(0.001f, (channelGroup.channel[i].maximorum - channelGroup.channel[i].minimorum) / 2);
							deltaX = laneGroup.lane[lane].deltaPosition / laneGroup.lane[lane].range.subRegions;
							laneAmplitude = alphaFactor * deltaX;
							// deltaX is half the height of one sub-region. With upperPositionClone
							// 1.0, deltaPosition 0.5 and 2 subRegions, deltaX is 0.25, so the
							// first channel centres at 0.75 and the second at 0.25.
							x0 = laneGroup.lane[lane].upperPositionClone - (2 * laneChannelIndex[lane] + 1) * deltaX;
							laneChannelIndex[lane]++;
						}
						else
						{
							// Overlapped channels in the lane share the lane's limits and centre,
							// so they are all drawn on the same scale.
							y0 = laneGroup.lane[lane].range.medianLimit;
							a0 = laneGroup.lane[lane].range.deltaLimit;
							x0 = laneGroup.lane[lane].medianPosition;
							laneAmplitude = laneGroup.lane[lane].deltaPosition;
						}

						// Converts each alarm level on this channel to a screen Y with the same
						// mapping as the trace. The Y is then clamped to the channel's sub-region
						// or to the lane bounds, so the alarm line stays inside its area.
						// Custom-condition alarms are skipped here only in the Professional
						// edition.
						for (k = 0; k < alarmGroup.numberOfAlarmsClone; ++k)
						{
							if ((m_edition != Edition.Professional) || (alarmGroup.alarm[k].conditionClone != Condition.Custom))
							{
								if ((int) alarmGroup.alarm[k].sourceClone == i)
								{
									alarmGroup.alarm[k].position = laneAmplitude * (alarmGroup.alarm[k].levelClone - y0) / a0 + x0;
									if (laneGroup.lane[lane].range.rangeStyle == RangeStyle.NonOverlapped)
									{
										if (alarmGroup.alarm[k].position > x0 + deltaX)
											alarmGroup.alarm[k].position = x0 + deltaX;
										if (alarmGroup.alarm[k].position < x0 - deltaX)
											alarmGroup.alarm[k].position = x0 - deltaX;
									}
									else
									{
										if (alarmGroup.alarm[k].position > laneGroup.lane[lane].upperPositionClone)
											alarmGroup.alarm[k].position = laneGroup.lane[lane].upperPositionClone;
										if (alarmGroup.alarm[k].position < laneGroup.lane[lane].lowerPositionClone)
											alarmGroup.alarm[k].position = laneGroup.lane[lane].lowerPositionClone;
									}
								}
							}
						}

						// Now populate our channel vertex buffer.
						vb = channelGroup.channel[i].curData;
						// Locks the channel's vertex buffer for writing, and it stays locked until
						// the Unlock below.
						verts = (CustomVertex.PositionColored[]) vb.Lock(0, 0);
						v = new CustomVertex.PositionColored();
						sampleGroupCount = 0;
						numberOfSamples = 0;
						scanCount = startIndex;
						// sampleGroupCount counts loop passes. numberOfSamples counts vertices
						// written, which is pointsPerStep per pass.
						while (scanCount < displayLength)
						{
							if (sampleGroupCount >= maxCountPerScreen)
							{
								numberOfSamples--;
								break;
							}
							vert = new CustomVertex.PositionColored();
							// When updateChannelsDisplay is false, the buffer contents are left as
							// they are. The loop still advances numberOfSamples, and the marker
							// code below reads the existing vertices.
							if (updateChannelsDisplay)
							{
								if (cubicallyInterpolated && pointsPerStep > 1)
								{
									// Finds the indices of the max and min in the first window
									// [scanCount, scanCount + step), stopping at displayLength.
									max = float.MinValue;
									min = float.MaxValue;
									for (k = scanCount; ((k < scanCount + step) && (k < displayLength)); k++)
									{
										if (dataBuffer[i, k] > max)
										{
											max = dataBuffer[i, k];
											minMaxIndex[0] = k;
										}
										if (dataBuffer[i, k] < min)
										{
											min = dataBuffer[i, k];
											minMaxIndex[1] = k;
										}
									}
									// Finds the second window's max and min over [scanCount +
									// step, scanCount + stepMultiplier * step). It starts from the
									// first window's indices so that, when this window is empty at
									// the end of the data, those indices are reused.
									max = float.MinValue;
									min = float.MaxValue;
									minMaxIndex[2] = minMaxIndex[0];
									minMaxIndex[3] = minMaxIndex[1];
									for (k = scanCount + step; ((k < scanCount + stepMultiplier * step) && (k < displayLength)); k++)
									{
										if (dataBuffer[i, k] > max)
										{
											max = dataBuffer[i, k];
											minMaxIndex[2] = k;
										}
										if (dataBuffer[i, k] < min)
										{
											min = dataBuffer[i, k];
											minMaxIndex[3] = k;
										}
									}
									// Sorting the four indices puts the peaks and troughs in time
									// order, so the trace draws them as they occurred. With step
									// 5, indices {3, 1, 8, 6} become 1, 3, 6, 8.
									Array.Sort(minMaxIndex);
								}
								else
									minMaxIndex[0] = scanCount;
							}

							for (k = 0; k < pointsPerStep; k++)
							{
								if (updateChannelsDisplay)
								{
									value = dataBuffer[i, minMaxIndex[k]];
									// Continuing the example, with scaleFactor 2 and scanRateClone
									// 1000, scanCount 5000 gives X = 1 - 1000 * 2 / 1000 = -1,
									// which is the left edge. Points past endIndex are capped at
									// 1.0.
									vert.X = Math.Min(1.0f, 1.0f - ((endIndex - scanCount) * timebase.scaleFactor / scanRateClone));
									vert.Y = laneAmplitude * (value - y0) / a0 + x0;
									vert.Z = 0.0f;
									// bufIndex records which dataBuffer index each vertex came
									// from, and the break lookups later depend on it. bufValue
									// keeps the unscaled value for marker readings.
									channelGroup.channel[i].bufIndex[numberOfSamples] = minMaxIndex[k];
									channelGroup.channel[i].bufValue[numberOfSamples] = value;
									// The very first vertex has no previous point, so it cannot
									// form a crossing.
									if (scanCount > startIndex)
									{
										// Crossing values start here:
										if ((vert.Y > laneGroup.lane[lane].lowerPositionClone) && (v.Y <= laneGroup.lane[lane].lowerPositionClone) && (v.X != vert.X))
										{ // crossing range from below
											// The trace rises through the lower bound. The
											// previous vertex, already stored and clamped, is
											// moved right to where the segment meets the bound.
											// For example, v.Y -1.2 and vert.Y -0.8 against a
											// bound of -1.0 move it halfway across the gap.
											yCrossBot = vert.Y - v.Y;
											xAdj = vert.X - v.X;
											crossDelta = Math.Abs(xAdj * ((v.Y - laneGroup.lane[lane].lowerPositionClone) / yCrossBot));
											vOld = new CustomVertex.PositionColored();
											vOld.Y = verts[numberOfSamples - 1].Y;
											vOld.Z = verts[numberOfSamples - 1].Z;
											vOld.Color = verts[numberOfSamples - 1].Color;
											// Range-crossed value now calculated; update vertex:
											vOld.X = Math.Max(-1.0f, v.X + crossDelta);
											verts[numberOfSamples - 1] = vOld;
										}
										if ((vert.Y < laneGroup.lane[lane].lowerPositionClone) && (v.Y >= laneGroup.lane[lane].lowerPositionClone) && (v.X != vert.X))
										{ // crossing range from above
											// The trace falls through the lower bound, so this
											// vertex is moved left to the crossing point before
											// its Y is clamped onto the bound.
											yCrossBot = vert.Y - v.Y;
											xAdj = vert.X - v.X;
											crossDelta = Math.Abs(xAdj * ((vert.Y - laneGroup.lane[lane].lowerPositionClone) / yCrossBot));
											vert.X -= crossDelta;
										}
										if ((vert.Y > laneGroup.lane[lane].upperPositionClone) && (v.Y <= laneGroup.lane[lane].upperPositionClone) && (v.X != vert.X))
										{ // crossing range from below
											// Rising through the upper bound: this vertex's X is
											// pulled back to where the segment reaches the bound,
											// so the clamped flat part starts there.
											yCrossTop = vert.Y - v.Y;
											xAdj = vert.X - v.X;
											crossDelta = Math.Abs(xAdj * ((vert.Y - laneGroup.lane[lane].upperPositionClone) / yCrossTop));
											vert.X = Math.Max(-1.0f, vert.X - crossDelta);
										}
										if ((vert.Y < laneGroup.lane[lane].upperPositionClone) && (v.Y >= laneGroup.lane[lane].upperPositionClone) && (v.X != vert.X))
										{ // crossing range from above
											// Falling back below the upper bound: the previous,
											// clamped vertex is moved forward to the crossing
											// point, like the lower-bound case.
											yCrossTop = vert.Y - v.Y;
											xAdj = vert.X - v.X;
											crossDelta = Math.Abs(xAdj * ((v.Y - laneGroup.lane[lane].upperPositionClone) / yCrossTop));
											vOld = new CustomVertex.PositionColored();
											vOld.Y = verts[numberOfSamples - 1].Y;
											vOld.Z = verts[numberOfSamples - 1].Z;
											vOld.Color = verts[numberOfSamples - 1].Color;
											// Range-crossed value now calculated; update vertex:
											vOld.X = Math.Max(-1.0f, v.X + crossDelta);
											verts[numberOfSamples - 1] = vOld;
										}
										// End crossing values.
									}

									vert.Color = channelGroup.channel[i].color.ToArgb();
									// v keeps the unclamped Y, because the crossing tests on the
									// next vertex must compare real positions, not bound-clamped
									// ones.
									v = vert;

									if (vert.Y > laneGroup.lane[lane].upperPositionClone) vert.Y = laneGroup.lane[lane].upperPositionClone;
									if (vert.Y < laneGroup.lane[lane].lowerPositionClone) vert.Y = laneGroup.lane[lane].lowerPositionClone;

									verts[numberOfSamples] = vert;
								}

								// record marker values here
								if (channelGroup.channel[i].measure && ((int) selectionClone >= 3) && ((int) selectionClone < 3 + maxMarkers) && (numberOfSamples > 0))
								{
									for (m = 0; m < maxMarkers; m++)
									{
										if (markerGroup.marker[m].enabled)
										{
											if ((markerGroup.marker[m].orientation == Orientation.Horizontal) &&
												((laneGroup.numberOfLanesClone == 1) || (laneSelectionClone != Selection.None)))
											{
												// A horizontal marker is converted back from screen
												// Y to a value by inverting the trace mapping, and
												// only for the lane picked by laneSelectionClone -
												// 35.
												if (lane == (int) laneSelectionClone - 35)
													channelGroup.channel[i].markerData[m].Value = (markerGroup.marker[m].position - x0) * a0 / laneAmplitude + y0;
												continue;
											}
											// A vertical marker takes the exact value when it sits
											// on a vertex. Between two vertices it linearly
											// interpolates: with values 2 and 4 and the marker a
											// quarter of the way across, it reads 2.5.
											if (markerGroup.marker[m].position == verts[numberOfSamples - 1].X)
												channelGroup.channel[i].markerData[m].Value = channelGroup.channel[i].bufValue[numberOfSamples - 1];
											if (markerGroup.marker[m].position == verts[numberOfSamples].X)
												channelGroup.channel[i].markerData[m].Value = channelGroup.channel[i].bufValue[numberOfSamples];
											if ((markerGroup.marker[m].position > verts[numberOfSamples - 1].X) && (markerGroup.marker[m].position < verts[numberOfSamples].X))
												channelGroup.channel[i].markerData[m].Value = channelGroup.channel[i].bufValue[numberOfSamples - 1] +
													(channelGroup.channel[i].bufValue[numberOfSamples] - channelGroup.channel[i].bufValue[numberOfSamples - 1]) *
													(markerGroup.marker[m].position - verts[numberOfSamples - 1].X) / (verts[numberOfSamples].X - verts[numberOfSamples - 1].X);
										}
									}
								}

								numberOfSamples++;
							}
							sampleGroupCount++;
							// In min/max mode each pass consumes two step windows, which matches
							// the four vertices it emitted.
							scanCount += stepMultiplier * step;
						}
						vb.Unlock();
					}
				}

				// Every visible channel runs the same loop bounds, so the final count of the last
				// channel processed is used as the index of the last vertex for all of them.
				vertsDataLength = numberOfSamples - 1;
				breakDataIndex = 0;

				for (l = 0; l < channelGroup.numberOfChannelsClone; l++)
				{
					if (channelGroup.channel[l].visible)
					{
						// bufValueOut is a copy sized to exactly the vertices drawn, so it cannot
						// contain entries left over from a longer pass.
						channelGroup.channel[l].bufValueOut = new float[vertsDataLength + 1];
						vb = channelGroup.channel[l].curData;
						verts = (CustomVertex.PositionColored[]) vb.Lock(0, 0);
						// The right-edge marker follows the newest point. Its three vertices form
						// a small shape pointing at X 1.0 and centred on this Y.
						channelGroup.channel[l].position = verts[vertsDataLength].Y;
						for (m = 0; m <= vertsDataLength; m++)
							channelGroup.channel[l].bufValueOut[m] = channelGroup.channel[l].bufValue[m];

						// Create channel position marker for the right side of StripChart.
						markerVb = channelGroup.channel[l].positionMarker;
						markerVerts = (CustomVertex.PositionColored[]) markerVb.Lock(0, 0);
						markerVerts[0].X = 1.0333333f;
						markerVerts[0].Y = channelGroup.channel[l].position - 0.020833334F;
						markerVerts[0].Z = 0.0f;
						markerVerts[0].Color = channelGroup.channel[l].color.ToArgb();
						markerVerts[1].X = 1.0f;
						markerVerts[1].Y = channelGroup.channel[l].position;
						markerVerts[1].Z = 0.0f;
						markerVerts[1].Color = channelGroup.channel[l].color.ToArgb();
						markerVerts[2].X = 1.0333333f;
						markerVerts[2].Y = channelGroup.channel[l].position + 0.020833334F;
						markerVerts[2].Z = 0.0f;
						markerVerts[2].Color = channelGroup.channel[l].color.ToArgb();
						markerVb.Unlock();
						// With exactly two vertices, the interpolation above has too little to
						// work with, so every enabled marker shows the first value.
						if ((vertsDataLength == 1) && channelGroup.channel[l].measure && ((int) selectionClone >= 3) && ((int) selectionClone < 3 + maxMarkers))
						{
							for (m = 0; m < maxMarkers; ++m)
							{
								if (markerGroup.marker[m].enabled)
									channelGroup.channel[l].markerData[m].Value = channelGroup.channel[l].bufValue[0];
							}
						}

						if (breakList.Count > 0)
						{
							breakDataIndex = 0;
							breakDatavb = channelGroup.channel[l].breakData;
							breakDataVerts = (CustomVertex.PositionColored[]) breakDatavb.Lock(0, 0);
							for (k = 0; k < breakList.Count; k++)
							{
								// Each break entry is treated as the scan just before it. Its
								// vertex index is estimated from the scan offset, then corrected
								// with bufIndex to the first vertex whose source index is not
								// below that scan. For example, startIndex 1000, step 5 and a
								// break scan of 1022 estimate j = 4, which has bufIndex 1020, so j
								// moves to 5.
								scanCount = breakList[k] - 1;
								if ((scanCount >= startIndex) && (scanCount < displayLength))
								{
									j = ((scanCount - startIndex) / (stepMultiplier * step)) * pointsPerStep;
									if (j >= 0 && j <= vertsDataLength)
									{
										if (channelGroup.channel[l].bufIndex[j] > scanCount) --j;
										while (j >= 0 && j <= vertsDataLength && channelGroup.channel[l].bufIndex[j] < scanCount) ++j;
									}
									// Vertex j needs a predecessor, so j = 0 is skipped. The
									// segment from j - 1 to j is redrawn in the background colour,
									// which hides the line joining data across the break.
									if (j > 0 && j <= vertsDataLength)
									{
										vertexIndex = 2 * breakDataIndex;
										breakDataVerts[vertexIndex + 1].X = verts[j].X;
										breakDataVerts[vertexIndex + 1].Y = verts[j].Y;
										breakDataVerts[vertexIndex + 1].Z = 0.0f;
										breakDataVerts[vertexIndex + 1].Color = BackColor.ToArgb();
										breakDataVerts[vertexIndex].X = verts[j - 1].X;
										breakDataVerts[vertexIndex].Y = verts[j - 1].Y;
										breakDataVerts[vertexIndex].Z = 0.0f;
										breakDataVerts[vertexIndex].Color = BackColor.ToArgb();
										breakDataIndex++;
									}
								}
							}
							breakDatavb.Unlock();
						}
						vb.Unlock();
					}
				}
				// The break count stored is the one from the last visible channel processed.
				breakDataLength = breakDataIndex;

				// Create alarm vertex buffers
				for (k = 0; k < alarmGroup.numberOfAlarmsClone; ++k)
				{
					// Each alarm's previous buffer is disposed every pass and pointsCount is
					// reset, so an alarm that produces no points draws nothing.
					if (alarmGroup.alarm[k].points != null && !alarmGroup.alarm[k].points.Disposed)
						alarmGroup.alarm[k].points.Dispose();
					alarmGroup.alarm[k].pointsCount = 0;
					if ((m_edition != Edition.Professional) || (alarmGroup.alarm[k].conditionClone != Condition.Custom))
					{
						arCurrent = (int) alarmGroup.alarm[k].sourceClone;
						if ((arCurrent >= 0) && (arCurrent <= channelGroup.numberOfChannelsClone - 1))
						{
							lane = (int) channelGroup.channel[arCurrent].destinationClone;
							// Alarms are filled only for all lanes when none is selected, or
							// otherwise only for the selected lane.
							if ((laneSelectionClone == Selection.None) || ((int) laneSelectionClone - 35 == lane))
							{
								if (channelGroup.channel[arCurrent].visible)
								{
									points = new List<CustomVertex.PositionColored>();
									alarmFilled = false;

									// The sign of the lane's deltaLimit decides whether a larger
									// value lies higher or lower on screen, and so which side of
									// the alarm line counts as in alarm.
									a0 = laneGroup.GetLane((int) channelGroup.channel[arCurrent].Destination).Range.deltaLimit;
									vb = channelGroup.channel[arCurrent].curData;
									verts = (CustomVertex.PositionColored[]) vb.Lock(0, 0);

									for (scanCount = 0; scanCount <= vertsDataLength; ++scanCount)
									{
										endOfBreak = false;
										startOfBreak = false;
										if (breakList.Count > 0)
										{
											for (n = 0; n < breakList.Count; n++)
											{
												currentScanCount = breakList[n] - 1;
												if ((currentScanCount >= startIndex) && (currentScanCount < displayLength))
												{
													// Uses the same index lookup as the break segments.
													// startOfBreak marks the vertex after a gap, and
													// endOfBreak marks the last vertex before one.
													j = ((currentScanCount - startIndex) / (stepMultiplier * step)) * pointsPerStep;
													if (j >= 0 && j <= vertsDataLength)
													{
														if (channelGroup.channel[arCurrent].bufIndex[j] > currentScanCount) --j;
														while (j >= 0 && j <= vertsDataLength && channelGroup.channel[arCurrent].bufIndex[j] < currentScanCount) ++j;
													}
													if (j == scanCount) startOfBreak = true;
													if (j == scanCount + 1) endOfBreak = true;
												}
											}
										}

										alarmPointsNeeded = false;
										if ((a0 > 0) && ((verts[scanCount].Y > alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.GreaterThan) ||
											(verts[scanCount].Y > alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.GreaterThanOrEqual) ||
											(verts[scanCount].Y < alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.LessThan) ||
											(verts[scanCount].Y < alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.LessThanOrEqual)))
											alarmPointsNeeded = true;
										else if ((a0 <= 0) && ((verts[scanCount].Y < alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.GreaterThan) ||
											(verts[scanCount].Y < alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.GreaterThanOrEqual) ||
											(verts[scanCount].Y > alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.LessThan) ||
											(verts[scanCount].Y > alarmGroup.alarm[k].position) && (alarmGroup.alarm[k].conditionClone == Condition.LessThanOrEqual)))
											alarmPointsNeeded = true;

										if (alarmPointsNeeded)
										{
											// On entering an alarm region, the first point is on
											// the alarm line where the segment from the previous
											// vertex meets it. For example, the previous vertex at
											// (0.5, 0.2) and the current one at (0.6, 0.6) with
											// the level at 0.4 give X 0.55. No interpolation is
											// done at the first vertex or next to a break, because
											// the segment there is not a real trace.
											if (!alarmFilled)
											{
												alarmPoint = new CustomVertex.PositionColored(verts[scanCount].X, alarmGroup.alarm[k].position,
													verts[scanCount].Z, Utility.AlphaAdjust(0.19999999f, alarmGroup.alarm[k].color));
												if ((scanCount > 0) && !endOfBreak && !startOfBreak)
													alarmPoint.X = verts[scanCount-1].X + (verts[scanCount].X - verts[scanCount-1].X) *
														(alarmGroup.alarm[k].position - verts[scanCount-1].Y) / (verts[scanCount].Y - verts[scanCount-1].Y);
												points.Add(alarmPoint);
												points.Add(alarmPoint);
											}
											// Each vertex in alarm adds a pair: the trace point,
											// then the alarm-level point below or above it. The
											// pairs outline the shaded area between the trace and
											// the level.
											alarmPoint = new CustomVertex.PositionColored(verts[scanCount].X, verts[scanCount].Y,
												verts[scanCount].Z, Utility.AlphaAdjust(0.19999999f, alarmGroup.alarm[k].color));
											points.Add(alarmPoint);

											// create vertex for alarm setting
											alarmPoint = new CustomVertex.PositionColored(verts[scanCount].X, alarmGroup.alarm[k].position,
												verts[scanCount].Z, Utility.AlphaAdjust(0.19999999f, alarmGroup.alarm[k].color));
											points.Add(alarmPoint);
											// Before a break, the region is closed at the vertex
											// itself and marked unfilled, so the next region
											// starts fresh after the gap.
											if (endOfBreak)
											{
												// close the alarm region just before a break
												alarmPoint = new CustomVertex.PositionColored(verts[scanCount].X, alarmGroup.alarm[k].position,
													verts[scanCount].Z, Utility.AlphaAdjust(0.19999999f, alarmGroup.alarm[k].color));
												points.Add(alarmPoint);
												alarmFilled = false;
											}
											else
												alarmFilled = true;
										}
										else
										{
											if (alarmFilled)
											{
												// close the alarm region where the trace crosses back over the alarm level
												alarmPoint = new CustomVertex.PositionColored(0, alarmGroup.alarm[k].position,
													verts[scanCount].Z, Utility.AlphaAdjust(0.19999999f, alarmGroup.alarm[k].color));
												// Leaving the alarm region, the closing point is on
												// the alarm line at the crossing between the
												// previous and current vertex, using the same
												// interpolation as on entry.
												alarmPoint.X = verts[scanCount-1].X + (verts[scanCount].X - verts[scanCount-1].X) *
													(alarmGroup.alarm[k].position - verts[scanCount-1].Y) / (verts[scanCount].Y - verts[scanCount-1].Y);
												points.Add(alarmPoint);
											}
											alarmFilled = false;
										}
									}
									vb.Unlock();
									if (points.Count > 0)
									{
										alarmGroup.alarm[k].pointsCount = points.Count;
										// A new buffer is allocated at the exact point count for
										// each pass and replaces the one disposed above.
										// pointsCount tells the renderer how many points to draw.
										alarmGroup.alarm[k].points = new VertexBuffer(typeof(CustomVertex.PositionColored),
											points.Count, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
										vb = alarmGroup.alarm[k].points;
										verts = (CustomVertex.PositionColored[]) vb.Lock(0, 0);

										for (i = 0; i < points.Count; ++i)
										{
											verts[i].X = points[i].X;
											verts[i].Y = points[i].Y;
											verts[i].Z = points[i].Z;
											verts[i].Color = points[i].Color;
										}

										vb.Unlock();
									}
								}
							}
						}
					}
				}
			}
			else
			{
				int alarmIndex;
				// With no data to draw, alarm fills are removed, and the channels are only
				// positioned at their lane slots for the right-edge markers.
				for (alarmIndex = 0; alarmIndex < alarmGroup.numberOfAlarmsClone; ++alarmIndex)
				{
					if (alarmGroup.alarm[alarmIndex].points != null && !alarmGroup.alarm[alarmIndex].points.Disposed)
						alarmGroup.alarm[alarmIndex].points.Dispose();
					alarmGroup.alarm[alarmIndex].pointsCount = 0;
				}
				for (i = 0; i < channelGroup.numberOfChannelsClone; ++i)
				{
					if (channelGroup.channel[i].visible)
					{
						lane = (int) channelGroup.channel[i].destinationClone;
						if (laneGroup.lane[lane].range.rangeStyle == RangeStyle.NonOverlapped)
						{
							// Same slot placement as the data path: sub-region centres counted
							// down from the lane's upper position, one per channel in lane order.
							channelGroup.channel[i].position = laneGroup.lane[lane].upperPosition - (2 * laneChannelIndex[lane] + 1) * laneGroup.lane[lane].deltaPosition / laneGroup.lane[lane].range.subRegions;
							laneChannelIndex[lane]++;
						}
						else
						{
							channelGroup.channel[i].position = laneGroup.lane[lane].medianPosition;
						}
						// Create channel position marker for the right side of StripChart.
						vb = channelGroup.channel[i].positionMarker;
						verts = (CustomVertex.PositionColored[]) vb.Lock(0, 0);
						verts[0].X = 1.0333333f;
						verts[0].Y = channelGroup.channel[i].position - 0.020833334F;
						verts[0].Z = 0.0f;
						verts[0].Color = channelGroup.channel[i].color.ToArgb();
						verts[1].X = 1.0f;
						verts[1].Y = channelGroup.channel[i].position;
						verts[1].Z = 0.0f;
						verts[1].Color = channelGroup.channel[i].color.ToArgb();
						verts[2].X = 1.0333333f;
						verts[2].Y = channelGroup.channel[i].position + 0.020833334F;
						verts[2].Z = 0.0f;
						verts[2].Color = channelGroup.channel[i].color.ToArgb();
						vb.Unlock();
					}
				}
			}
		}

		#endregion Overridden Methods

		#region Private Methods

		#region Context Menu Stuff
		/// <summary>
		/// Zooms out and redraws at once, so the new scale shows without waiting for the next data
		/// refresh.
		/// </summary>
		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ZoomOut();
			FastRefreshGraphics();
		}

		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		private void zoomNormalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ZoomNormal();
			FastRefreshGraphics();
		}

		/// <summary>
		/// The context menu opens only when zoomLevel is at least 1, so its zoom commands are not
		/// offered below that level.
		/// </summary>
		private void stripChartContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = this.zoomLevel < 1;
		}
		#endregion Context Menu Stuff

		#region Virtual Base Class Method Overrides

		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected void TransitionToPlaybackMode()
		{
			// Entering playback with a single lane selects lane 0, so lane-dependent features such
			// as horizontal marker readings have a lane to work with.
			playbackMode = true;
			if (laneGroup.NumberOfLanes == 1)
				laneSelectionClone = Selection.Lane0;
		}

		/// <summary>
		/// Use this function to select a marker when the graph is clicked near it.
		/// </summary>
		/// <param name="curX">Mouse clicked horizontal position</param>
		/// <param name="curY">Mouse clicked vertical position</param>
		/// <param name="delt">Mouse wheel change direction</param>
		/// 
		protected void CheckAndProcessMarkerSelect(float curX, float curY, int delt)
		{
			// The first enabled marker within reach of the click wins, and the loop stops there. A
			// hit sets selection to the marker index plus 3, which is the range
			// PopulateChannelVerts treats as a marker selection.
			int i;

			for (i = 0; i < maxMarkers; ++i)
			{
				if (markerGroup.marker[i].enabled)
				{
					if (markerGroup.marker[i].orientation == Orientation.Horizontal)
					{
						// A horizontal marker is tested against the click's Y within ±0.025 across
						// the plot width only when markers can be read for one lane. Otherwise it
						// falls through to the X test used for vertical markers.
						if ((laneGroup.numberOfLanesClone == 1) || (laneSelectionClone != Selection.None))
						{
							if ((curX > -1.0) && (curX < 1.0) && (curY >= markerGroup.marker[i].position - 0.025f) && (curY <= markerGroup.marker[i].position + 0.025f))
							{
								selection = (Selection) (i + 3);
								// Marker data is requested only when at least two vertices exist,
								// because the interpolation in PopulateChannelVerts needs a
								// previous vertex.
								if (vertsDataLength > 0)
								{
									readyForMarkerData = true;					// retrieve marker data only when trigger is recorded
								}
								break;
							}
							continue;
						}
					}
					if ((curY > -1.0) && (curY < 1.0) && (curX >= markerGroup.marker[i].position - 0.020f) && (curX <= markerGroup.marker[i].position + 0.020f))
					{
						selection = (Selection) (i + 3);
						if (vertsDataLength > 0)
						{
							readyForMarkerData = true;					// retrieve marker data only when trigger is recorded
						}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Use this function to display a new memo in the memo view if applicable.
		/// </summary>
		/// <param name="curX">Mouse clicked horizontal position</param>
		/// <param name="curY">Mouse clicked vertical position</param>
		/// <param name="delta">Mouse wheel change direction</param>
		/// 
		protected bool CheckAndProcessMenuPageDisplay(float curX, float curY, int delta)
		{
			if (!IsDataAvailable)
				return false;

			// Inverts the X mapping from PopulateChannelVerts to find the scan under the click.
			// curX 1.0 gives the last scan, and curX 0 with scanRateClone 1000 and scaleFactor 2
			// gives 500 scans earlier.
			memoScanCount = (int) Math.Round(DisplayLastCount() - scanRateClone * (1.0f - curX) / timebase.scaleFactor);
			// Memos can be edited only when memos are shown, the click lands on a real scan, and
			// the source is not History unless historyEditable is set. Any other case falls back
			// to the read-only memo list.
			if (displayMemos && (memoScanCount >= 0) && 
				((dataSourceClone != DataSource.History) || historyEditable))
			{
				// refreshMutex is held while the memo controls are rebuilt and the graphics
				// refreshed, which keeps this from overlapping other refresh work that waits on
				// the same mutex.
				refreshMutex.WaitOne();
				if (m_edition == Edition.Professional)
				{
					menuPage = MenuPage.MemosEdit;
					// Fonts and sizes are converted from chart units through FixDeltaY, FixDeltaX
					// and FixTrans, so the boxes scale with the control.
					memoLabelEdit.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5f * m_DxMFont) + 0.5f, FontStyle.Bold, GraphicsUnit.Point, 0);
					memoLabelEdit.Width = FixDeltaX(1.8f);
					memoLabelEdit.Location = new Point(FixTransX(-0.9f), FixTransY(0.7f));
					memoLabelEdit.Text = "";
					memoCommentEdit.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5f * m_DxMFont) + 0.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
					memoCommentEdit.Width = FixDeltaX(1.8f);
					memoCommentEdit.Height = FixDeltaY(1.0f);
					memoCommentEdit.Location = new Point(FixTransX(-0.9f), FixTransY(0.3f));
					memoCommentEdit.Text = "";
					// The edit boxes start empty and are filled from the first user memo at
					// exactly the clicked scan, if one exists. Otherwise a new memo can be typed.
					for (int i = 0; i < memoList.Count; i++)
					{
						if ((memoList[i].scanCount == memoScanCount) && (memoList[i].memoType == MemoType.User))
						{
							memoLabelEdit.Text = memoList[i].label;
							memoCommentEdit.Text = memoList[i].comment;
							break;
						}
					}
					memoLabelEdit.Visible = true;
					memoCommentEdit.Visible = true;
					memoLabelEdit.Focus();
				}
				else
				{
					menuPage = MenuPage.MemosView;
					memoListView.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5f * m_DxMFont) + 0.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
					memoListView.Width = FixDeltaX(1.8f);
					memoListView.Height = FixDeltaY(1.4f);
					memoListView.Columns[0].Width = FixDeltaX(3 * m_DxMFont);
					memoListView.Columns[1].Width = FixDeltaX(13 * m_DxMFont);
					memoListView.Columns[2].Width = FixDeltaX(35 * m_DxMFont);
					// The last column is made wider than the list itself, and it takes the
					// remaining text width.
					memoListView.Columns[3].Width = (int) (1.4 * memoListView.Width);
					memoListView.Location = new Point(FixTransX(-0.9f), FixTransY(0.7f));
					memoLabelEdit.Visible = false;
					memoCommentEdit.Visible = false;
					memoListView.Visible = true;
					UpdateMemoView();
				}
				FastRefreshGraphics();
				refreshMutex.ReleaseMutex();
			}
			else
			{
				refreshMutex.WaitOne();
				menuPage = MenuPage.MemosView;
				memoListView.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5f * m_DxMFont) + 0.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
				memoListView.Width = FixDeltaX(1.8f);
				memoListView.Height = FixDeltaY(1.4f);
				memoListView.Columns[0].Width = FixDeltaX(3 * m_DxMFont);
				memoListView.Columns[1].Width = FixDeltaX(13 * m_DxMFont);
				memoListView.Columns[2].Width = FixDeltaX(35 * m_DxMFont);
				memoListView.Columns[3].Width = (int) (1.4 * memoListView.Width);
				memoListView.Location = new Point(FixTransX(-0.9f), FixTransY(0.7f));
				memoLabelEdit.Visible = false;
				memoCommentEdit.Visible = false;
				memoListView.Visible = true;
				UpdateMemoView();
				FastRefreshGraphics();
				refreshMutex.ReleaseMutex();
			}
			// The method returns false on every path, including after a memo page is shown.
			return false;
		}

		#endregion Virtual Base Class Method Overrides

		#endregion Private Methods

		#endregion Methods
	}
}
