/*
 * Restores factory settings, reloads a temporary configuration, turns the cloned sample buffer
 * into Direct3D vertices for each channel, the reference traces and the math trace, and handles
 * menu-control mouse events. RecallFactoryConfig writes fields while holding refreshMutex, then
 * raises OnPropertyChanged. It adds PartialReset or FullReset only when acquisition-related values
 * actually changed. PopulateChannelVerts reads the *Clone snapshot fields and fills each enabled
 * channel's curData vertex buffer, bufValue and markerData. The vertsDataLength it leaves is then
 * used for reference storage and the math channel. The control handlers move one enum or index
 * value by one step per mouse event, and they start mouseDownEventCloner when a click is held.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Schema;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Reflection.Emit;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;



namespace RentaZa.TracerDAQ.Instruments
{
	public partial class Oscilloscope : Graph, IOwner
	{
		#region recall
		/// <summary>
		/// Resets every display, folder, channel, marker and filter setting to its default.
		/// Acquisition-related values are compared before assignment so that a recall which changes
		/// nothing there does not request a data reset.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		protected override void RecallFactoryConfig(){
			// Held while the fields are rewritten, and released before OnPropertyChanged so the
			// notification does not run with it held.
			refreshMutex.WaitOne();
			
			// Set when scan rate, trigger source, timebase scale or any channel's trigger level,
			// slope or mode differed from its default. Only then is PartialReset added.
			bool needDataReset = false;

			ForeColor = Color.Black;
			BackColor = Color.Ivory;
			selectionTime = 5.0f;
			colorScheme = ColorScheme.Lcd1;
			BorderStyle = BorderStyle.None;
			contrastFactor = 0.5f;

			// Comparing first means a scan rate that is already 1000 does not force a reset.
			if (scanRate != 1000.0f){
				needDataReset = true;
				scanRate = 1000.0f;
			}
			dataSource = DataSource.Internal;

			hotspotEnabled = true;
			snapshotFileFormat = ImageFileFormat.Bmp;

			exportEngine.delimiter = Delimiter.Comma;
			exportEngine.FileFormatIndex = 0;

			if (triggerSource != TriggerSource.None){
				needDataReset = true;
				triggerSource = TriggerSource.None;
			}

			// Folders are rebuilt under the executable's start-up folder, for example StartupPath
			// followed by \Config.
			configFolder = Application.StartupPath + @"\Config";
			historyFolder = Application.StartupPath + @"\History";
			exportFolder = Application.StartupPath + @"\Export";
			snapshotFolder = Application.StartupPath + @"\Snapshot";

			mathChannel.enabled = false;
			mathChannel.color = Color.Black;
			mathChannel.plotStyle = PlotStyle.Solid;
			mathChannel.FunctionIndex = 0;
			
            if (timebase.scale != TimebaseScale.To5msPerDiv)
            {
				needDataReset = true;
                timebase.scale = TimebaseScale.To5msPerDiv;
            }

			for (int i = 0; i < maxChannels; i++){
				channelGroup.channel[i].name = "CHANNEL" + i.ToString(CultureInfo.InvariantCulture);
				channelGroup.channel[i].enabled = true;
				channelGroup.channel[i].Units = "V";
				channelGroup.channel[i].measure = true;
                channelGroup.channel[i].scale = ChannelScale.To5VPerDiv;
				channelGroup.channel[i].color = Color.Black;
				channelGroup.channel[i].plotStyle = PlotStyle.Solid;
				// Stacks traces at the centres of equal bands in [-1, 1]. With maxChannels = 4,
				// channel 0 gets 7/4 - 1 = 0.75, then 0.25, -0.25 and -0.75 for channel 3.
				channelGroup.channel[i].position = ((2.0f * (maxChannels - i) - 1) / maxChannels) - 1;

				if (channelGroup.channel[i].triggerLevel != 0.0f){
					needDataReset = true;
					channelGroup.channel[i].triggerLevel = 0.0f;
				}
				channelGroup.channel[i].triggerYDelta = 0.0f;
				channelGroup.channel[i].triggerXPosition = 0.0f;

				if (channelGroup.channel[i].triggerSlope != Slope.Rising){
					needDataReset = true;
					channelGroup.channel[i].triggerSlope = Slope.Rising;
				}

				if (channelGroup.channel[i].triggerMode != TriggerMode.Normal){
					needDataReset = true;
					channelGroup.channel[i].triggerMode = TriggerMode.Normal;
				}
				channelGroup.channel[i].probe = Probe.X1; // probe needs to be recalled after trigger mode to handle trigger level limits
				channelGroup.channel[i].recall = false;
			}		

			// Markers are spread evenly with the same centring formula. With maxMarkers = 2,
			// marker 0 sits at -0.5 and marker 1 at 0.5.
			for (int i = 0; i < maxMarkers; i++){
				markerGroup.marker[i].enabled= true;
				markerGroup.marker[i].color = Color.Black;
				markerGroup.marker[i].position = ((2.0f * i + 1) / maxMarkers) - 1;
				markerGroup.marker[i].orientation = Orientation.Vertical;
			}

            // Copies each allow flag from daqFilter into the acquisition settings filter.
            daqSettings.filter.AllowAI = daqFilter.allowAI;
            daqSettings.filter.AllowTI = daqFilter.allowTI;
            daqSettings.filter.AllowDI = daqFilter.allowDI;
            daqSettings.filter.AllowCI = daqFilter.allowCI;
            daqSettings.filter.AllowAO = daqFilter.allowAO;
            daqSettings.filter.AllowDO = daqFilter.allowDO;
            daqSettings.filter.AllowCO = daqFilter.allowCO;
            daqSettings.filter.AllowHT = daqFilter.allowHT;

			refreshMutex.ReleaseMutex();
			// Generic, ChannelEnable and MarkerEnable are always signalled, because every channel
			// and marker was just enabled. FullReset is added when the restored Internal source
			// differs from the source of the current snapshot.
			ChangeNature changeNature = ChangeNature.Generic | ChangeNature.ChannelEnable | ChangeNature.MarkerEnable;
			if (needDataReset){
				changeNature |= ChangeNature.PartialReset;
			}
			if (dataSource != dataSourceClone){
				changeNature |= ChangeNature.FullReset;
			}
			OnPropertyChanged(changeNature);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		public override bool RecallTempConfig(string path){
			if (!File.Exists(path)){
				return false;
			}
			m_recallingConfig = true;
			bool result = RecallConfig(path, ConfigHandling.Native);
			m_recallingConfig = false;
			return result;
		}
		#endregion recall

		#region populate vertices
		/// <summary>
		/// Builds the vertices for one frame from the cloned buffer dataBufferClone[channel,
		/// sample]. Each visible sample is mapped to screen X in [-1, 1], with trigger locking and
		/// timebase zoom applied. Samples are thinned into at most maxCountPerScreen slots, and
		/// marker readings are computed as slots are written. Edge and sparse cases are then
		/// patched, and reference and math traces are built from the resulting slot range.
		/// </summary>
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		protected override void PopulateChannelVerts(){
			// Starts at zero so an empty or missing buffer leaves no vertex range; the else branch
			// then only redraws stored references.
			vertsDataLength = 0;
			if (dataBufferClone != null && scanCountClone > 0){
				int x = 0;
				int y = -1;
				int xn = 0; // next nominal value of x
				int triggerLeftX = 0;
				int triggerRightX = 0;
				float nx = 0.0f;
				bool exceedingRight = false;
				bool exceedingLeft = false;
				TriggerSource ts = triggerSource;
				// Number of samples per channel, taken from the second dimension of the buffer.
				int denominator = dataBufferClone.GetLength(1);
				int maximum = (int) Math.Ceiling(2.0f * scanRateClone / timebase.scaleFactor); // maximum number of screen pixels per horizontal division
				// Example: with scanRateClone = 1000 and scaleFactor = 10, maximum is 200. With
				// maxCountPerScreen = 100, frameRatio is 0.5, so two consecutive visible samples
				// share one slot.
				float frameRatio = (float) Math.Min(1, (float) maxCountPerScreen / maximum); // if maximum exceeds maxCountPerScreen
				// An exception anywhere in the channel loop ends filling for the remaining
				// channels without rethrowing. vertsDataLength then takes whatever x was last
				// reached.
				try{
					// Marker data is cleared for every channel, enabled or not, so no reading
					// survives from the previous frame.
					for (int i = 0; i < this.ChannelGroup.numberOfChannelsClone; i++){
						for (int j = 0; j < maxMarkers; j++){
							channelGroup.channel[i].markerData[j].ResetData();
						}
						if (channelGroup.channel[i].enabled){
							// Per-channel reset. y = -1 means no slot has been written yet. Since
							// vertsDataLength is read after the loop, it comes from the last
							// enabled channel processed.
							x = 0;
							y = -1;
							xn = 0;
							VertexBuffer v = channelGroup.channel[i].curData;
							CustomVertex.PositionColored[] pArray = (CustomVertex.PositionColored[]) v.Lock(0, 0);
								// Processes at most the samples actually scanned, even when the
								// buffer row is longer.
								for (int j = 0; j < denominator && j < scanCountClone; j++){
									// Spreads sample indices linearly over [-1, 1]. With
									// denominator = 5, j = 0 to 4 gives -1, -0.5, 0, 0.5 and 1. A
									// single sample lands at -1.
									if (denominator > 1){
										nx = 2.0f * j / (denominator - 1) - 1;
									}else{
										nx = 2.0f * j / denominator - 1;
									}
									// Trigger locking applies only to non-history data, and only
									// when the snapshot was taken with the same active trigger
									// source and its condition was met. The snapshot trigger X is
									// subtracted so the trigger point sits at 0. The position is
									// scaled by the timebase ratio and shifted to the current
									// trigger X. Example: clone and current X both 0.2 with equal
									// factors, so 0.2 goes to 0 and back to 0.2.
									if (dataSource != DataSource.History && ChannelTriggerActive((int) ts) && (ts == triggerSourceClone) && triggerConditionMetClone){
										// x-locking affects all data 
										nx -= channelGroup.channel[(int) ts].triggerXPositionClone;									
										// Records the last sample whose unscaled position lies
										// within one (left) or two (right) sample widths of 0.
										// These are only used when no sample ends up on screen.
										if (nx >= -1.0f/denominator && nx <= 1.0f/denominator){
											triggerLeftX = j;
										}
										if (nx >= -2.0f/denominator && nx <= 2.0f/denominator){
											triggerRightX = j;
										}
										// Ratio of current to snapshot timebase factor. A ratio of
										// 2 moves a sample at 0.6 to 1.2, off the right edge.
										nx *= timebase.scaleFactor / timebase.scaleFactorClone;
										nx += channelGroup.channel[(int) ts].triggerXPosition;
									}else{
										if (nx >= -1.0f/denominator && nx <= 1.0f/denominator){
											triggerLeftX = j;
										}
										if (nx >= -2.0f/denominator && nx <= 2.0f/denominator){
											triggerRightX = j;
										}
										nx *= timebase.scaleFactor / timebase.scaleFactorClone;
									}												
									// These flags note that samples reached or passed an edge, so
									// the end vertices can be pinned to -1 or 1 after the loop.
									if (nx <= -1.0f){
										exceedingLeft = true;
									}
									if (nx >= 1.0f){
										exceedingRight = true;
									}

									// The first sample past the right edge ends this channel's
									// loop.
									if (nx > 1.0f){
										break;
									}

									// Only on-screen samples advance xn. The slot is xn scaled by
									// frameRatio, so several samples can select the same slot.
									if (nx >= -1.0f && nx <= 1.0f){
										x = (int)(xn * frameRatio); // aggregate slot selection
										if (x >= 0 && x < maxCountPerScreen){
											// Only the first sample that maps to a slot is
											// written; later samples with the same x are dropped.
											if (x != y || y < 0){
												y = x;
												pArray[x].X = Math.Min(1.0f, Math.Max(-1.0f, nx));
												// Y is the raw value times the channel scale factor
												// plus its position, clamped to [-1, 1].
												pArray[x].Y = Math.Min(1.0f, Math.Max(-1.0f, dataBufferClone[i, j] * channelGroup.channel[i].scaleFactor + channelGroup.channel[i].position));
												pArray[x].Z = 0.0f;
												// Keeps the raw, unscaled value per slot for marker
												// readings, bufValueOut and the math channel.
												channelGroup.channel[i].bufValue[x] = dataBufferClone[i, j];
												// Samples within denominator/50 of
												// dataBufferIndexClone[i] are drawn in the
												// background colour. With denominator 1000 and index
												// 400, samples 380 to 420 are hidden. An index of 0
												// hides nothing.
												if (dataBufferIndexClone[i] == 0 || j < dataBufferIndexClone[i] - denominator/50 || j > dataBufferIndexClone[i] + denominator/50){
													pArray[x].Color = channelGroup.channel[i].color.ToArgb();
												}else{
													pArray[x].Color = this.BackColor.ToArgb();
												}

												// Readings need a previous slot (x > 0) and a
												// selectionClone value in the range [3, 3 +
												// maxMarkers).
												if (channelGroup.channel[i].measure && (int) selectionClone >= 3 && (int) selectionClone < 3 + maxMarkers &&
													x > 0){
													for (int k = 0; k < maxMarkers; k++){
														if (markerGroup.marker[k].enabled){
															// Vertical markers read the raw value at an exact
															// vertex X, or interpolate linearly between slots
															// x-1 and x. Example: X 0.0 holding 1.0 and X 0.2
															// holding 2.0, with the marker at 0.05, gives 1.0 +
															// 1.0 * 0.05 / 0.2 = 1.25.
															if (markerGroup.marker[k].orientation == Orientation.Vertical){
																if (pArray[x].Color == channelGroup.channel[i].color.ToArgb()){//only measure active line
																	if (markerGroup.marker[k].position == pArray[x - 1].X){
																		channelGroup.channel[i].markerData[k].Value = channelGroup.channel[i].bufValue[x - 1];
																	}
																	if (markerGroup.marker[k].position == pArray[x].X){
																		channelGroup.channel[i].markerData[k].Value = channelGroup.channel[i].bufValue[x];
																	}
																	if (markerGroup.marker[k].position > pArray[x - 1].X && markerGroup.marker[k].position < pArray[x].X){
																		channelGroup.channel[i].markerData[k].Value = channelGroup.channel[i].bufValue[x - 1] + 
																			(channelGroup.channel[i].bufValue[x] - channelGroup.channel[i].bufValue[x - 1]) *
																			(markerGroup.marker[k].position - pArray[x - 1].X) / (pArray[x].X - pArray[x - 1].X);
																	}
																}
															}else{
																// Horizontal markers convert the marker's screen
																// height back to raw units. Example: position 0.5,
																// channel position 0.25, scale factor 0.1 gives 2.5.
																channelGroup.channel[i].markerData[k].Value = 
																	(markerGroup.marker[k].position - channelGroup.channel[i].position) / channelGroup.channel[i].scaleFactor;
															}
														}
													}
												}
											}
										}
										xn++;
									}
								}
							// A single sample becomes a flat segment from -ratio to +ratio of the
							// timebase factors, clamped. Slot 0 is copied to slot 1 and x becomes
							// 1.
							if (denominator == 1){
								pArray[0].X = Math.Min(1.0f, Math.Max(-1.0f, -1.0f * timebase.scaleFactor / timebase.scaleFactorClone));
								pArray[1].X = Math.Min(1.0f, Math.Max(-1.0f, 1.0f * timebase.scaleFactor / timebase.scaleFactorClone));
								pArray[1].Y = pArray[0].Y;
								pArray[1].Z = 0.0f;
								pArray[1].Color = pArray[0].Color;
								channelGroup.channel[i].bufValue[1] = channelGroup.channel[i].bufValue[0];
								xn = 1;
								x = 1;
							}
							// When zoom leaves no sample on screen, a flat line is drawn at the
							// value near the trigger point, preferring triggerLeftX. An index of 0
							// counts as not found.
							if (xn == 0){
								if (triggerLeftX > 0 || triggerRightX > 0){
									if (triggerLeftX > 0){
										pArray[0].Y = Math.Min(1.0f, Math.Max(-1.0f, dataBufferClone[i, triggerLeftX] * channelGroup.channel[i].scaleFactor + channelGroup.channel[i].position));
										channelGroup.channel[i].bufValue[0] = dataBufferClone[i, triggerLeftX];
									}else{
										pArray[0].Y = Math.Min(1.0f, Math.Max(-1.0f, dataBufferClone[i, triggerRightX] * channelGroup.channel[i].scaleFactor + channelGroup.channel[i].position));
										channelGroup.channel[i].bufValue[0] = dataBufferClone[i, triggerRightX];
									}
									pArray[1].X = 1.0f;
									pArray[1].Y = pArray[0].Y;
									pArray[1].Z = pArray[0].Z;
									pArray[1].Color = pArray[0].Color;
									channelGroup.channel[i].bufValue[1] = channelGroup.channel[i].bufValue[0];
									x = 1;
								}
							}
							// Pins the first vertex to the left edge. If only slot 0 was written,
							// it is first duplicated into slot 1 so a two-point line remains.
							if (exceedingLeft){
								if (x == 0 && xn > 0){
									pArray[1] = pArray[0];
									channelGroup.channel[i].bufValue[1] = channelGroup.channel[i].bufValue[0];
									x = 1;
								}
								pArray[0].X = -1.0f;
							}
							// Pins the last written slot to the right edge, or duplicates a lone
							// slot 0 into slot 1.
							if (exceedingRight){
								if (x == 0){
									pArray[1] = pArray[0];
									channelGroup.channel[i].bufValue[1] = channelGroup.channel[i].bufValue[0];
									x = 1;
								}else{
									pArray[x].X = 1.0f;
								}
							}
							v.Unlock();
						}
					}
				}catch (Exception){
				}
				// Index of the last written slot, so vertex arrays hold vertsDataLength + 1
				// entries.
				vertsDataLength = x;

				for (int i = 0; i < channelGroup.numberOfChannelsClone; i++){
					if (channelGroup.channel[i].enabled){
						// With only two slots, both holding one value, every enabled marker reads
						// that single value.
						if (vertsDataLength == 1 && channelGroup.channel[i].measure && 
							(int) selectionClone >= 3 && (int) selectionClone < 3 + maxMarkers){
							for (int j = 0; j < maxMarkers; j++){
								if (markerGroup.marker[j].enabled){
									channelGroup.channel[i].markerData[j].Value = 
										channelGroup.channel[i].bufValue[0];
								}
							}
						}

						// The output array is reallocated only when the slot count changes, then
						// refreshed from bufValue.
						if (channelGroup.channel[i].bufValueOut == null || 
							channelGroup.channel[i].bufValueOut.Length != vertsDataLength + 1){
							channelGroup.channel[i].bufValueOut = new float[vertsDataLength + 1];
						}
						for (int j = 0; j <= vertsDataLength; j++){
							channelGroup.channel[i].bufValueOut[j] = channelGroup.channel[i].bufValue[j];
						}

						if (Instrument.m_edition == Edition.Professional){

							// store is a one-shot request. The current vertices are copied into
							// refData, with trace-coloured vertices drawn as a 50% blend of
							// channel and background colour and hidden vertices keeping their
							// colour. The same frame is kept in refX, refY, refZ, refColor and
							// refDataOut for later redraws.
							if (channelGroup.channel[i].store){
								channelGroup.channel[i].store = false;

								channelGroup.channel[i].refBaseColor = channelGroup.channel[i].color;
								channelGroup.channel[i].refPlotStyle = channelGroup.channel[i].plotStyle;
								channelGroup.channel[i].refPosition = channelGroup.channel[i].position;
								channelGroup.channel[i].refLength = vertsDataLength;
								channelGroup.channel[i].refScale = channelGroup.channel[i].scaleString;
								channelGroup.channel[i].refTimebase = timebase.scaleString;

								VertexBuffer pData = channelGroup.channel[i].curData;
								CustomVertex.PositionColored[] arrayPltInColored = (CustomVertex.PositionColored[]) pData.Lock(0, 0); 
								VertexBuffer pRef = channelGroup.channel[i].refData;
								CustomVertex.PositionColored[] arrayPltOutColored = (CustomVertex.PositionColored[]) pRef.Lock(0, 0); 

								if (channelGroup.channel[i].refDataOut == null || 
									channelGroup.channel[i].refDataOut.Length != vertsDataLength + 1){
									channelGroup.channel[i].refDataOut = new float[vertsDataLength + 1];
								}

								for (int j = 0; j <= vertsDataLength; j++){
									arrayPltOutColored[j].X = arrayPltInColored[j].X;
									arrayPltOutColored[j].Y = arrayPltInColored[j].Y;
									arrayPltOutColored[j].Z = arrayPltInColored[j].Z;
									if (arrayPltInColored[j].Color == channelGroup.channel[i].refBaseColor.ToArgb()){
										arrayPltOutColored[j].Color = Utility.ColorBlending(
											0.5f, channelGroup.channel[i].color, this.BackColor);
									}else{
										arrayPltOutColored[j].Color = arrayPltInColored[j].Color;
									}
									channelGroup.channel[i].refX[j] = arrayPltInColored[j].X;
									channelGroup.channel[i].refY[j] = arrayPltInColored[j].Y;
									channelGroup.channel[i].refZ[j] = arrayPltInColored[j].Z;
									channelGroup.channel[i].refColor[j] = Color.FromArgb(arrayPltInColored[j].Color);
									channelGroup.channel[i].refDataOut[j] = channelGroup.channel[i].bufValue[j];
								}
								// Created once with maxCountPerScreen vertices and left locked, so
								// refCloneVerts stays writable across calls.
								if (this.refBufferClone == null){
									this.refBufferClone = new VertexBuffer(typeof(CustomVertex.PositionColored),
										maxCountPerScreen, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
									this.refCloneVerts = (CustomVertex.PositionColored[]) 
										refBufferClone.Lock(0, 0);
								}

								// Fills over the full refX length. Vertices in the stored base
								// colour get the blended colour and all others the background
								// colour.
								for (int j = 0; j < channelGroup.channel[i].refX.Length; j++){
									refCloneVerts[j].X = channelGroup.channel[i].refX[j];
									refCloneVerts[j].Y = channelGroup.channel[i].refY[j];
									refCloneVerts[j].Z = channelGroup.channel[i].refZ[j];
									if (channelGroup.channel[i].refColor[j] == channelGroup.channel[i].refBaseColor){
										refCloneVerts[j].Color = Utility.ColorBlending(
											0.5f, channelGroup.channel[i].color, this.BackColor);
									}else{
										refCloneVerts[j].Color = this.BackColor.ToArgb();
									}
								}

								pRef.Unlock();
								pData.Unlock();

								// Called only after a new reference has been captured.
								this.SaveConfig(false);
							}else if (channelGroup.channel[i].refLength > 0){
								VertexBuffer pRef = channelGroup.channel[i].refData;
								CustomVertex.PositionColored[] arrayPltOutColored = (CustomVertex.PositionColored[]) pRef.Lock(0, 0); 
								if (this.refBufferClone != null){
									for (int j = 0; j <= channelGroup.channel[i].refLength; j++){
										arrayPltOutColored[j].X = channelGroup.channel[i].refX[j];
										arrayPltOutColored[j].Y = channelGroup.channel[i].refY[j];
										arrayPltOutColored[j].Z = channelGroup.channel[i].refZ[j];
										arrayPltOutColored[j].Color = Utility.ColorBlending(
											0.5f, channelGroup.channel[i].color, this.BackColor);
									}
								}
								pRef.Unlock();
							}
						}
					}
				}

				// The math input holds each channel's raw values times its scale factor, with
				// zeros for disabled channels, across all maxChannels. Indices below the internal
				// function count use the internal module; higher indices use customModuleClone.
				if (Instrument.m_edition == Edition.Professional && mathChannel.enabled){
					for (int i = 0; i < maxChannels; i++){
						for (int j = 0; j <= vertsDataLength; j++){
							if (channelGroup.channel[i].enabled){
								mathChannel.visualBuffer[i, j] = 
									channelGroup.channel[i].bufValue[j] * channelGroup.channel[i].scaleFactor;
							}else{
								mathChannel.visualBuffer[i, j] = 0;
							}
						}
						mathChannel.scaleFactors[i] = channelGroup.channel[i].scaleFactor;
					}
					if (mathChannel.FunctionIndex < mathChannel.internalModule.GetFunctions().Length){
						// internal module
						mathChannel.bufValue = mathChannel.internalModule.ProcessData(
							mathChannel.Function, mathChannel.visualBuffer, 0, vertsDataLength + 1, 
							mathChannel.scaleFactors, scanRate);
					}else{
						// external module
						mathChannel.bufValue = mathChannel.customModuleClone.ProcessData(
							mathChannel.Function, mathChannel.visualBuffer, 0, vertsDataLength + 1, 
							mathChannel.scaleFactors, scanRate);
					}

					// Both fields refer to the same array afterward.
					mathChannel.bufValueOut = mathChannel.bufValue;

					// The math trace reuses the last enabled channel's X coordinates. It is blanked
					// wherever that channel is drawn in the background color. Missing or short
					// results are plotted at 0.
					int refChannel = 0;
					// If no channel is enabled, channel 0 is used.
					for (int i = 0; i < channelGroup.numberOfChannelsClone; i++){
						if (channelGroup.channel[i].enabled){
							refChannel = i;
						}
					}
					VertexBuffer v = channelGroup.channel[refChannel].curData;
					CustomVertex.PositionColored[] pArrayAI = (CustomVertex.PositionColored[]) v.Lock(0, 0); 
					VertexBuffer pData = mathChannel.curData;
					CustomVertex.PositionColored[] pArrayMath = (CustomVertex.PositionColored[]) pData.Lock(0, 0); 
					// No scale factor is applied here, because the math input was already scaled;
					// only the math position is added before clamping.
					for (int k = 0; k <= vertsDataLength; k++){
						pArrayMath[k].X = pArrayAI[k].X;
						if (mathChannel.bufValue != null && k < mathChannel.bufValue.Length){
							pArrayMath[k].Y = Math.Min(1.0f, 
								Math.Max(-1.0f, mathChannel.bufValue[k] + mathChannel.position));
						}else{
							pArrayMath[k].Y = 0.0f;
						}
						pArrayMath[k].Z = 0.0f;
						if (pArrayAI[k].Color != this.BackColor.ToArgb()){
							pArrayMath[k].Color = mathChannel.color.ToArgb();
						}else{
							pArrayMath[k].Color = this.BackColor.ToArgb();
						}
					}
					pData.Unlock();
					v.Unlock();
				}		
			}else{
				// With no data, pending store requests are discarded and existing references are
				// only redrawn.
				if (Instrument.m_edition == Edition.Professional){
					for (int i = 0; i < channelGroup.numberOfChannelsClone; i++){
						channelGroup.channel[i].store = false;
						if (channelGroup.channel[i].enabled && channelGroup.channel[i].refLength > 0){
							VertexBuffer pRef = channelGroup.channel[i].refData;
							CustomVertex.PositionColored[] arrayPltOutColored = (CustomVertex.PositionColored[]) pRef.Lock(0, 0); 
							if (this.refBufferClone != null){
								for (int j = 0; j <= channelGroup.channel[i].refLength; j++){
									arrayPltOutColored[j].X = channelGroup.channel[i].refX[j];
									arrayPltOutColored[j].Y = channelGroup.channel[i].refY[j];
									arrayPltOutColored[j].Z = channelGroup.channel[i].refZ[j];
									arrayPltOutColored[j].Color = Utility.ColorBlending(
										0.5f, channelGroup.channel[i].color, this.BackColor);
								}
							}
							pRef.Unlock();
						}
					}
				}
			}
		}
		#endregion populate vertices
		
		#region player controls
		protected void ProcessMenuMathChange(MouseEventArgs e){
			// Acts only on a click (Delta 0), not the wheel, and only when another page is shown.
			if (menuPage != MenuPage.Math && e.Delta == 0){
				menuPage = MenuPage.Math;
				OnPropertyChanged(ChangeNature.Generic);
			}
		}
		/// <summary>
		/// A click or wheel-up advances the trigger mode up to Single; wheel-down steps back toward
		/// the first value. Every change raises PartialReset, and a held click starts
		/// mouseDownEventCloner if it is not running.
		/// </summary>
		protected void ProcessChannelTriggerModeUpArrowChange(MouseEventArgs e){
			if (e.Delta >= 0){
				if (channelGroup.channel[channelItem].triggerMode < TriggerMode.Single){
					channelGroup.channel[channelItem].triggerMode ++;
					if (channelGroup.channel[channelItem].triggerMode > TriggerMode.Single){
						channelGroup.channel[channelItem].triggerMode = TriggerMode.Auto;
					}
					OnPropertyChanged(ChangeNature.PartialReset);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}else{
				if (channelGroup.channel[channelItem].triggerMode > 0){
					channelGroup.channel[channelItem].triggerMode --;
					OnPropertyChanged(ChangeNature.PartialReset);
				}
			}
		}
		/// <summary>
		/// Mirror of the up arrow: a click or wheel-down steps back, and a wheel-up steps forward.
		/// From Single, a wheel-up wraps to Auto. The repeat starts on a held click going down.
		/// </summary>
		protected void ProcessChannelTriggerModeDownArrowChange(MouseEventArgs e){
			if (e.Delta > 0){
				if (channelGroup.channel[channelItem].triggerMode <= TriggerMode.Single){
					channelGroup.channel[channelItem].triggerMode ++;
					if (channelGroup.channel[channelItem].triggerMode > TriggerMode.Single){
						channelGroup.channel[channelItem].triggerMode = TriggerMode.Auto;
					}
					OnPropertyChanged(ChangeNature.PartialReset);
				}
			}else{
				if (channelGroup.channel[channelItem].triggerMode > 0){
					channelGroup.channel[channelItem].triggerMode --;
					OnPropertyChanged(ChangeNature.PartialReset);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}
		}
		/// <summary>
		/// Steps the probe between X1 and X1000, raising Generic. A held click starts the repeat
		/// going up.
		/// </summary>
		protected void ProcessChannelProbeUpArrowChange(MouseEventArgs e){
			if (e.Delta >= 0){
				if (channelGroup.channel[channelItem].probe < Probe.X1000){
					channelGroup.channel[channelItem].probe ++;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}else{
				if (channelGroup.channel[channelItem].probe > Probe.X1){
					channelGroup.channel[channelItem].probe --;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		/// <summary>
		/// A click or wheel-down lowers the probe toward X1, and a held click repeats it; wheel-up
		/// raises it.
		/// </summary>
		protected void ProcessChannelProbeDownArrowChange(MouseEventArgs e){
			if (e.Delta > 0){
				if (channelGroup.channel[channelItem].probe < Probe.X1000){
					channelGroup.channel[channelItem].probe ++;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}else{
				if (channelGroup.channel[channelItem].probe > Probe.X1){
					channelGroup.channel[channelItem].probe --;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}
		}
		/// <summary>
		/// Keeps FunctionIndex within 0 to functionList.Count - 1. A click or wheel-up moves
		/// forward, with repeat on a held click.
		/// </summary>
		protected void ProcessMathFunctionUpArrowChange(MouseEventArgs e){
			if (e.Delta >= 0){
				if (mathChannel.FunctionIndex < mathChannel.functionList.Count - 1){
					mathChannel.FunctionIndex ++;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}else{
				if (mathChannel.FunctionIndex > 0){
					mathChannel.FunctionIndex --;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		/// <summary>
		/// A click or wheel-down moves the function index back, with repeat on a held click;
		/// wheel-up moves forward.
		/// </summary>
		protected void ProcessMathFunctionDownArrowChange(MouseEventArgs e){
			if (e.Delta > 0){
				if (mathChannel.FunctionIndex < mathChannel.functionList.Count - 1){
					mathChannel.FunctionIndex ++;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}else{
				if (mathChannel.FunctionIndex > 0){
					mathChannel.FunctionIndex --;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}
		}
		/// <summary>
		/// Opens a modal colour dialog seeded with the current math colour, then applies the
		/// dialog's colour.
		/// </summary>
		protected void ProcessMathColorChange(MouseEventArgs e){
			if (e.Delta == 0){
				colorDialog.Color = mathChannel.color;
				colorDialog.ShowDialog();
				mathChannel.color = colorDialog.Color;
				OnPropertyChanged(ChangeNature.Generic);
			}
		}
		/// <summary>
		/// Steps the plot style between Solid and Dots. A click or wheel-up moves forward and
		/// repeats when held.
		/// </summary>
		protected void ProcessMathPlotStyleUpArrowChange(MouseEventArgs e){
			if (e.Delta >= 0){
				if (mathChannel.plotStyle < PlotStyle.Dots){
					mathChannel.plotStyle ++;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}else{
				if (mathChannel.plotStyle > PlotStyle.Solid){
					mathChannel.plotStyle --;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		/// <summary>
		/// A click or wheel-down moves the plot style back toward Solid, repeating when held;
		/// wheel-up moves forward.
		/// </summary>
		protected void ProcessMathPlotStyleDownArrowChange(MouseEventArgs e){
			if (e.Delta > 0){
				if (mathChannel.plotStyle < PlotStyle.Dots){
					mathChannel.plotStyle ++;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}else{
				if (mathChannel.plotStyle > PlotStyle.Solid){
					mathChannel.plotStyle --;
					OnPropertyChanged(ChangeNature.Generic);
					if (e.Delta == 0 && !mouseDownEventCloner.Enabled && m_mouseDown){
						mouseDownEventCloner.Start();
					}
				}
			}
		}
		/// <summary>
		/// Starts only from Stopped, clearing debugList and requesting PartialReset.
		/// </summary>
		protected void ProcessDaqRunChange(MouseEventArgs e){
			if (e.Delta == 0){
				if (activeStatus == ActiveStatus.Stopped){
					debugList.Clear();
					activeStatus = ActiveStatus.Started;
					OnPropertyChanged(ChangeNature.PartialReset);
				}
			}
		}
		/// <summary>
		/// Any state other than Stopped is set to Stopped on a click.
		/// </summary>
		protected void ProcessDaqStopChange(MouseEventArgs e){
			if (e.Delta == 0){
				if (activeStatus != ActiveStatus.Stopped){
					activeStatus = ActiveStatus.Stopped;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		/// <summary>
		/// A click toggles the math channel in the Professional edition only.
		/// </summary>
		protected void ProcessMathModeChange(MouseEventArgs e){
			if (Instrument.m_edition == Edition.Professional && e.Delta == 0){ 
				mathChannel.enabled = !mathChannel.enabled;
				OnPropertyChanged(ChangeNature.Generic);
			}
		}
		/// <summary>
		/// A click hides the menu, or reopens it at menuPageClone when it is hidden.
		/// </summary>
		protected void ProcessPropertySetChange(MouseEventArgs e){
			if (e.Delta == 0){
				if (menuPage == MenuPage.None){
					menuPage = menuPageClone;
				}else{
					menuPage = MenuPage.None;
				}
				OnPropertyChanged(ChangeNature.Generic);
			}
		}
		/// <summary>
		/// Takes no action for any event.
		/// </summary>
		protected void ProcessTimebaseAutoChange(MouseEventArgs e){
		}
		#endregion player controls
	}
}
