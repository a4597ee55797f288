/*
 * Recomputes the function generator's derived settings after a property change and restarts the
 * DAQ module thread when needed. It first decides whether the module configuration or the channel
 * set changed, and on a full reset it stops the DAQ thread. Then, under refreshMutex, it clamps
 * each channel's amplitude and DC level to the channel's range, caps frequencies against the scan
 * rate, sizes the buffer in packet multiples and reallocates scanData. If the instrument is
 * running on the internal generator, DaqModuleHandler is started on a new thread, and the UI pumps
 * messages until the module reports it is initialized. Status, channel-count and generic change
 * events are raised while propertyChangeMutex is still held.
 */
namespace RentaZa.TracerDAQ.Instruments
{
	using System;
	using System.Windows.Forms;
	using System.Threading;
	using System.Diagnostics;
	using Microsoft.Win32;
	    using System.Reflection;
	
	/// <summary>
	/// Represents an Instrument that can emulate a low frequency function generator. It can simulate signals like 
	/// sine, square, triangular, ramp, noise, etc.
	/// </summary>
	public partial class FunctionGenerator : Controller, IOwner
	{
		/// <summary>
		/// This function is called by event-handler when user modifies any of the properties. 
		/// This function decides about refreshing of the particular DAQ board.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = false, 
										Feature = "default", 
										StripAfterObfuscation = false)]
		protected override void OnPropertyChanged(ChangeNature changeNature)
		{
			// This return comes before propertyChangeMutex is taken, so this path has nothing to
			// release.
			if (globalStop || this.Parent == null)
			{
				return;
			}

			propertyChangeMutex.WaitOne();

			bool daqModuleConfigHasChanged = false;
			bool daqChannelsHaveChanged = false;
			// The casts make this a reference comparison, so a different module instance always
			// counts as a configuration change; for the same instance, the module's ReviewConfig
			// decides.
			if ((object)daqSettings.module != (object)daqSettings.moduleClone)
			{
				daqModuleConfigHasChanged = true;
			}
			else
			{
				daqModuleConfigHasChanged = daqSettings.module.ReviewConfig(daqSettings.config, daqSettings.filter, 
																			m_recallingConfig);
			}

			if ((changeNature & ChangeNature.ChannelEnable) == ChangeNature.ChannelEnable)
			{
				daqChannelsHaveChanged = true;
			}

			if ((changeNature & ChangeNature.Pattern) == ChangeNature.Pattern)
			{
				daqChannelsHaveChanged = true;
			}

			// A configuration change forces a full reset only when the internal generator is in
			// use.
			if (daqModuleConfigHasChanged && daqGenerator == DaqGenerator.Internal)
			{
				changeNature |= ChangeNature.FullReset;
			}

			// This must run before numberOfChannelsClone is synchronised further down, or a change
			// in channel count would go unnoticed.
			if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
			{
				changeNature |= ChangeNature.FullReset;
			}

			if ((changeNature & ChangeNature.FullReset) == ChangeNature.FullReset)
			{
				// daqThreadBreak asks the DAQ thread to stop, and the zero-timeout polling, with
				// messages pumped in between, waits until that thread releases daqModuleMutex; the
				// mutex is released at once because it serves only as a signal here.
				daqThreadBreak = true;
				while (daqModuleMutex.WaitOne(0, true) == false)
				{
					Application.DoEvents();
				}
				daqModuleMutex.ReleaseMutex();
				daqChannelsHaveChanged = true;
			}

			refreshMutex.WaitOne();
			
			bool statusHasChanged = false;
			if (channelGroup.numberOfChannelsClone != channelGroup.numberOfChannels)
			{
				statusHasChanged = true;
				channelGroup.numberOfChannelsClone = channelGroup.numberOfChannels;
			}

			// Resets the selected channel when it falls outside a reduced channel count, for
			// example channel 3 after a drop to 2 channels.
			if (channelItem >= channelGroup.numberOfChannelsClone)
			{
				channelItem = 0;
			}
			channelItemClone = channelItem;

			if (daqModuleConfigHasChanged)
			{
				daqSettings.moduleClone = daqSettings.module;
				daqSettings.moduleClone.UpdateConfig(daqSettings.config, daqSettings.filter);
				daqSettings.config = null;
				// After UpdateConfig, the configuration is replaced with the one the module
				// reports back.
				daqSettings.config = daqSettings.moduleClone.GetConfig();

				Range [] ranges = daqSettings.moduleClone.GetChannelRanges();
				for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
				{
					// Channels the module reports no range for fall back to -20 to +20.
					if (ranges != null && index < ranges.Length && ranges[index] != null)
					{
						daqChannelRanges[index].lowerLimit = ranges[index].lowerLimit;
						daqChannelRanges[index].upperLimit = ranges[index].upperLimit;
					}
					else
					{
						daqChannelRanges[index].lowerLimit = -20f;
						daqChannelRanges[index].upperLimit = +20f;
					}
				}
				maxScanRate = daqSettings.moduleClone.GetMaxScanRate();
				maxPacketSize = daqSettings.moduleClone.GetMaxPacketSize();
				// The fallback of 32 keeps the divisions by maxPacketSize below away from zero.
				if (maxPacketSize == 0)
				{
					maxPacketSize = 32;
				}

                // This is refreshed only when the configuration changed, and it gates the buffer
                // sizing further down.
                m_isDaqConfigurationValid = ((MccDaqConfig)daqSettings.Config).IsDaqChannelsValid(); 
			}

			// In the Professional edition, the sweep mode selects which stored phase becomes the
			// active phaseDegree.
			if (Instrument.m_edition == Edition.Professional)
			{
				switch (timebase.sweep.sweepMode)
				{
				case SweepMode.Off:
					for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
					{
						channelGroup.channel[index].pattern.phaseDegree = channelGroup.channel[index].pattern.sweepOffPhaseDegree;
					}
					break;
				case SweepMode.Linear:
				case SweepMode.Exponential:
					timePerCycle = timebase.sweep.sweepTime;
					for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
					{
						channelGroup.channel[index].pattern.phaseDegree = channelGroup.channel[index].pattern.sweepOnPhaseDegree;
					}
					break;
				}
			}

			// The divisor stays 4 only if every channel is a square or pulse wave at 50% duty and
			// sweep is off; otherwise it is 100. For example, with a scan rate of 1000, the limit
			// is 250 or 10.
			maxFrequencyDivisor = 4;
			for (int index = 0; index < channelGroup.numberOfChannelsClone; index++)
			{
				// Amplitude is clamped to [max(0, lower), upper], so -3 in a -10..10 range becomes
				// 0.
				channelGroup.channel[index].pattern.amplitude = 
                    Math.Min(daqChannelRanges[index].upperLimit, 
                            Math.Max(Math.Max(+0, daqChannelRanges[index].lowerLimit), 
                            channelGroup.channel[index].pattern.amplitude));

				channelGroup.channel[index].pattern.dcLevel = 
                    Math.Min(daqChannelRanges[index].upperLimit,
                    Math.Max(daqChannelRanges[index].lowerLimit, 
                    channelGroup.channel[index].pattern.dcLevel));

                // We have to keep a sampling rate that is 4 times higher than the
                // maximum frequency.
                if ((channelGroup.channel[index].pattern.patternType != PatternType.Pulse) &&
                    (channelGroup.channel[index].pattern.patternType != PatternType.Square))
                {
                    // use higher maxFrequencyDivisor
                    maxFrequencyDivisor = 100;
                }

				if (channelGroup.channel[index].pattern.DutyCycle != 50)
				{
					maxFrequencyDivisor = 100;
				}

				if (timebase.sweep.sweepMode != SweepMode.Off)
				{
					// use higher maxFrequencyDivisor
					maxFrequencyDivisor = 100;
				}
			}

			// A nonzero reducedScanRate replaces maxScanRate as the limit.
			if (reducedScanRate == 0)
			{
				maxWaveformFrequency = maxScanRate / maxFrequencyDivisor;
			}
			else
			{
				maxWaveformFrequency = reducedScanRate / maxFrequencyDivisor;
			}
			timebase.frequency = Math.Min(maxWaveformFrequency, timebase.frequency);

			if (Instrument.m_edition == Edition.Professional)
			{
				timebase.sweep.startFrequency = Math.Min(maxWaveformFrequency, timebase.sweep.startFrequency);
				timebase.sweep.endFrequency = Math.Min(maxWaveformFrequency, timebase.sweep.endFrequency);
			}

			// Sets the time the buffer spans: one period, or the whole sweep when sweep is on.
			if (timebase.sweep.sweepMode == SweepMode.Off)
			{
				timePerCycle = 1.0 / timebase.frequency;
			}
			else
			{
				timePerCycle = timebase.sweep.sweepTime;
			}
			// This default puts defaultScansPerBuffer samples in one cycle; the internal-generator
			// branch below recomputes it.
			scanRate = (float) Math.Round((double)(defaultScansPerBuffer / timePerCycle));
			defaultScansPerCycle = defaultScansPerBuffer;

			if (daqGenerator == DaqGenerator.Internal && m_isDaqConfigurationValid)
			{
				double tempBufferSize;
				double tempInt;
				double cyclesPerBuffer;

				if (timebase.sweep.sweepMode == SweepMode.Off)
				{
					if (reducedScanRate == 0)
					{
						// Sets the number of samples that fit in one period at the scan rate,
						// capped at maxScansPerBuffer; 1000 scans/s at 10 Hz gives 100.
						defaultScansPerCycle = (int)Math.Min(maxScansPerBuffer, Math.Truncate((double)(maxScanRate / timebase.frequency)));
					}
					else
					{
						defaultScansPerCycle = (int)Math.Min(maxScansPerBuffer, Math.Truncate((double)(reducedScanRate / timebase.frequency)));
					}

					// Rounds scans per cycle down to a packet multiple (100 with packets of 32
					// becomes 96). Below one packet, the packet size is halved until it fits: 10
					// scans gives 32, 16, then 8.
					tempInt = (int) (defaultScansPerCycle / maxPacketSize);
					if (tempInt > 0)
					{
						defaultScansPerCycle = tempInt * maxPacketSize;
					}
					else
					{
						double iteration = maxPacketSize;
						double multiplier = 2;
						while (iteration > defaultScansPerCycle)
						{
							iteration = maxPacketSize / multiplier;
							multiplier *= 2;
						}
						defaultScansPerCycle = iteration;
					}

					// Sets the buffer to a whole number of cycles, at least one, then rounds it to
					// the nearest packet multiple: a buffer of 1000 with cycles of 96 gives 960.
					tempInt = Math.Max(1, Math.Truncate((double)(defaultScansPerBuffer / defaultScansPerCycle)));
					defaultScansPerBuffer = (int) tempInt * (int) defaultScansPerCycle;

					tempInt = Math.Round((double)defaultScansPerBuffer / (double)maxPacketSize);
					defaultScansPerBuffer = (int) tempInt * maxPacketSize;

					if (reducedScanRate == 0)
					{
						// Sets the scan rate so that one cycle of samples spans exactly one
						// period, capped at the available rate.
						scanRate = (float) Math.Min(maxScanRate, (defaultScansPerCycle / timePerCycle));
					}
					else
					{
						scanRate = (float) Math.Min(reducedScanRate, (defaultScansPerCycle / timePerCycle));
					}
				}
				else
				{
					if (reducedScanRate == 0)
					{
						// While sweeping, the buffer holds one whole sweep at the scan rate,
						// capped, and a cycle is the whole buffer.
						tempBufferSize = (int)Math.Min(maxScansPerBuffer, Math.Truncate((double)(timebase.sweep.sweepTime * maxScanRate)));
						defaultScansPerBuffer = (int) tempBufferSize;
						defaultScansPerCycle = defaultScansPerBuffer;
					}
					else
					{
						tempBufferSize = (int)Math.Min(maxScansPerBuffer, Math.Truncate((double)(timebase.sweep.sweepTime * reducedScanRate)));
						defaultScansPerBuffer = (int) tempBufferSize;
						defaultScansPerCycle = defaultScansPerBuffer;
					}

					// Because a cycle equals the buffer here, this yields 1 for a nonzero buffer,
					// so the cycle follows the packet-rounded buffer.
					cyclesPerBuffer = Math.Max(1, Math.Truncate((double)(defaultScansPerBuffer / defaultScansPerCycle)));

					tempInt = Math.Round((double)defaultScansPerBuffer / (double)maxPacketSize);
					defaultScansPerBuffer = (int) tempInt * maxPacketSize;

					defaultScansPerCycle = Math.Round((double)(defaultScansPerBuffer / cyclesPerBuffer));

					if (reducedScanRate == 0)
					{
						scanRate = (float) Math.Min(maxScanRate, (defaultScansPerCycle / timePerCycle));
					}
					else
					{
						scanRate = (float) Math.Min(reducedScanRate, (defaultScansPerCycle / timePerCycle));
					}
				}
			}

			// The array is reallocated only when its shape differs, so an unchanged shape keeps
			// the existing buffer.
			if (scanData == null ||
				scanData.GetLength(0) != channelGroup.numberOfChannelsClone ||
				scanData.GetLength(1) != defaultScansPerBuffer)
			{
				scanData = new float [channelGroup.numberOfChannelsClone, defaultScansPerBuffer];
			}

			FastRefreshGraphics();

			if (daqChannelsHaveChanged)
			{
				// Set under refreshMutex so that the DAQ side sees it together with the new
				// buffer.
				resetBuffer = true;
			}
			refreshMutex.ReleaseMutex();

			if (DesignMode == false && activeStatus != ActiveStatus.Stopped)
			{
				// The zero-timeout WaitOne restarts the thread only if no other holder has
				// daqModuleMutex right now.
				if (daqGenerator == DaqGenerator.Internal 
                    && graphicsReady 
                    && daqModuleMutex.WaitOne(0, true))
				{
					daqThreadBreak = false;
					ProcessNewChannelData();
					// Primes the module with the first scan data and rate before the thread
					// starts.
					daqSettings.moduleClone.SetNextScanData(scanData, scanRate);
					resetBuffer = false;
					daqModuleThread = new Thread(new ThreadStart(DaqModuleHandler));
					daqModuleThread.Priority = ThreadPriority.Normal;
					daqModuleThread.Start();
					// Spins until the new thread has actually started, then releases
					// daqModuleMutex so the handler can use it.
					while (daqModuleThread.ThreadState == System.Threading.ThreadState.Unstarted)
					{
						Application.DoEvents();
					}
					daqModuleMutex.ReleaseMutex();

					Cursor actualCursor = displayPanel.Cursor;

					// Shows a wait cursor while the thread is alive and the module is not yet
					// initialized, then restores the previous cursor.
					while (daqModuleThread.IsAlive == true && daqSettings.moduleClone.Initialized == false)
					{
						if (displayPanel.Cursor != Cursors.WaitCursor)
						{
							displayPanel.Cursor = Cursors.WaitCursor;
						}

						Application.DoEvents();
					}

					displayPanel.Cursor = actualCursor;

					FastRefreshGraphics();
				}
			}

			// The event fires only when the computed status differs from the stored one.
			if (status != GetCurrentStatus())
			{
				status = GetCurrentStatus();
				RaiseStatusChangedEvent(this, new StatusEventArgs(status));
			}
			
			if (statusHasChanged)
			{
				// Reports the count synchronised earlier in this call.
				RaiseNumberOfChannelsChangedEvent(this, new ValueChangedEventArgs(channelGroup.numberOfChannelsClone));
			}

			RaiseGenericChangeEvent(this, new EventArgs());
			propertyChangeMutex.ReleaseMutex();
		}
	}
}
