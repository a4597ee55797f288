/*
 * Keeps the strip chart's annotation memos and its default settings. RecallFactoryConfig puts
 * every channel, alarm, lane, marker and filter slot back to its default, and RecallTempConfig
 * loads a native config file from a path. AppendSysMemo decides whether an automatic acquisition
 * or logging memo belongs in memoList, based on the memos already recorded. When one is added, it
 * calls UpdateMemoLog to rewrite the memo section of the history file and UpdateMemoView to
 * rebuild the list view. All of them take refreshMutex, and AppendSysMemo takes it again through
 * its callees while already holding it.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;



using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
	#region StripChart
	//
	//
	// StripChart
	//
	//
	public partial class StripChart : Graph, IOwner
	{
		#region user

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		protected override void RecallFactoryConfig()
		{
			// Defaults are written under refreshMutex so a refresh never sees a half-reset
			// configuration; the change notification is raised only after release.
			refreshMutex.WaitOne();
            ForeColor = Color.Black;
            BackColor = Color.Ivory;
            selectionTime = 5.0F;
            colorScheme = ColorScheme.Lcd1;
			BorderStyle = BorderStyle.None;
			countStyle = CountStyle.TimeSpan;
			contrastFactor = 0.5F;
			scanStartTime = DateTime.Now;
			scanTimeSpan = 100;
			scanRate = 1000;
			dataSource = DataSource.Internal;
			loggerEnabled = false;
			historyEditable = false;
			hotspotEnabled = true;
			displayMemos = true;
			playbackRate = PlaybackRate.X1;
			snapshotFileFormat = ImageFileFormat.Bmp;
			exportEngine.delimiter = Delimiter.Comma;
			exportEngine.FileFormatIndex = 0;
			scanTimeout = 0.0F;
			triggerCount = 0;
			triggerSource = TriggerSource.None;
			configFolder = Application.StartupPath + "\\Config";
			historyFolder = Application.StartupPath + "\\History";
			exportFolder = Application.StartupPath + "\\Export";
			snapshotFolder = Application.StartupPath + "\\Snapshot";
			timebase.scale = TimebaseScale.To1sPerDiv;
			channelGroup.numberOfChannels = defaultUserChannels;
			//display
			for (int i = 0; i < maxChannels; ++i)
			{
				channelGroup.channel[i].name = "CHANNEL" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				channelGroup.channel[i].visible = true;
                channelGroup.channel[i].Units = "V";
				channelGroup.channel[i].measure = true;
				// Channel i is sent to destination value i, so channels map one-to-one onto
				// destinations in enum order.
				channelGroup.channel[i].destination = (Destination)i;
                channelGroup.channel[i].color = Color.Black;
				channelGroup.channel[i].plotStyle = PlotStyle.Solid;
				channelGroup.channel[i].position = 0.0F;
				channelGroup.channel[i].triggerLevel = 0.0F;
				channelGroup.channel[i].triggerSlope = Slope.Rising;
			}
			//alarms
			alarmGroup.numberOfAlarms = 0;
			for (int i = 0; i < maxAlarms; ++i)
			{
				alarmGroup.alarm[i].name = "ALARM" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				alarmGroup.alarm[i].source = (Source)i;
				alarmGroup.alarm[i].condition = Condition.LessThan;
				alarmGroup.alarm[i].level = 5.0F;
				// Only the Professional edition sets proximity, latency, notification and output
				// levels; in other editions those fields keep whatever they held.
				if (Instrument.m_edition == Edition.Professional)
				{
					alarmGroup.alarm[i].proximity = 0.0F;
					alarmGroup.alarm[i].latency = 0.1F;
					alarmGroup.alarm[i].notification = Notification.VisualOnly;
					alarmGroup.alarm[i].alarmOutput = 5.0F;
					alarmGroup.alarm[i].warningOutput = 2.5F;
					alarmGroup.alarm[i].defaultOutput = 0.0F;
				}
                alarmGroup.alarm[i].color = Color.Black;
			}
			//lanes
			laneGroup.numberOfLanes = defaultUserLanes;
			for (int i = 0; i < maxLanes; ++i)
			{
				laneGroup.lane[i].range.upperLimit = +10.0F;
				laneGroup.lane[i].range.lowerLimit = -10.0F;
				laneGroup.lane[i].range.rangeStyle = RangeStyle.Fixed;
				laneGroup.lane[i].label = "Lane" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			//markers
			for (int i = 0; i < maxMarkers; ++i)
			{
				markerGroup.marker[i].enabled = true;
                markerGroup.marker[i].color = Color.Black;
				// Markers are spread evenly over -1 to +1, each at the centre of its slot; with 4
				// markers the positions are -0.75, -0.25, 0.25 and 0.75.
				markerGroup.marker[i].position = ((2.0F * i) + 1.0F) / maxMarkers - 1.0F;
				markerGroup.marker[i].orientation = Orientation.Vertical;
			}
			//misc
			daqSettings.filter.AllowAI = daqFilter.allowAI;
			daqSettings.filter.AllowTI = daqFilter.allowTI;
			daqSettings.filter.AllowDI = daqFilter.allowDI;
			daqSettings.filter.AllowCI = daqFilter.allowCI;
			daqSettings.filter.AllowAO = daqFilter.allowAO;
			daqSettings.filter.AllowDO = daqFilter.allowDO;
			daqSettings.filter.AllowCO = daqFilter.allowCO;
			daqSettings.filter.AllowHT = daqFilter.allowHT;
			// The auxiliary filter is copied only in the Professional edition, matching the alarm
			// fields above.
			if (Instrument.m_edition == Edition.Professional)
			{
				auxSettings.filter.AllowAI = auxFilter.allowAI;
				auxSettings.filter.AllowTI = auxFilter.allowTI;
				auxSettings.filter.AllowDI = auxFilter.allowDI;
				auxSettings.filter.AllowCI = auxFilter.allowCI;
				auxSettings.filter.AllowAO = auxFilter.allowAO;
				auxSettings.filter.AllowDO = auxFilter.allowDO;
				auxSettings.filter.AllowCO = auxFilter.allowCO;
				auxSettings.filter.AllowHT = auxFilter.allowHT;
			}
            refreshMutex.ReleaseMutex();
			OnPropertyChanged(ChangeNature.MarkerEnable);
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool RecallTempConfig(string path)
		{
			if (!File.Exists(path))
			{
				return false;
			}
			// The flag is raised only for the length of the recall, so other code can tell a
			// temporary recall from a normal one.
			m_recallingConfig = true;
			bool result = RecallConfig(path, ConfigHandling.Native, true);
			m_recallingConfig = false;
			return result;
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private void AppendSysMemo(MemoType memoType)
		{
			refreshMutex.WaitOne();
			bool append = false;
			Memo memo = null;
			// Each case scans the whole memo history, and the last matching memo decides, so only
			// the most recent state counts; memo types not listed leave append false and add
			// nothing.
			switch (memoType)
			{
				case MemoType.DaqPause:
					// A pause memo is added only if a User or DaqResume memo appears after the
					// last DaqPause or DaqStop: [User, DaqPause] gives false, [DaqPause,
					// DaqResume] gives true.
					for (int i = 0; i < memoList.Count; ++i)
					{
						if (memoList[i].memoType == MemoType.User || memoList[i].memoType == MemoType.DaqResume)
						{
							append = true;
						}
						if (memoList[i].memoType == MemoType.DaqPause || memoList[i].memoType == MemoType.DaqStop)
						{
							append = false;
						}
					}
					break;

				case MemoType.DaqStop:
					for (int i = 0; i < memoList.Count; ++i)
					{
						if (memoList[i].memoType == MemoType.User || memoList[i].memoType == MemoType.DaqResume || memoList[i].memoType == MemoType.DaqPause)
						{
							append = true;
						}
						if (memoList[i].memoType == MemoType.DaqStop)
						{
							append = false;
						}
					}
					// If logging is still open at stop time, meaning a LogStart with no later
					// LogStop or DaqStop, a LogStop memo is added before the DaqStop memo so the
					// log is closed first.
					if (append && loggerEnabled)
					{
						bool logmemoAppended = false;
						for (int i = 0; i < memoList.Count; ++i)
						{
							if (memoList[i].memoType == MemoType.LogStart)
							{
								logmemoAppended = true;
							}
							if (memoList[i].memoType == MemoType.LogStop)
							{
								logmemoAppended = false;
							}
							if (memoList[i].memoType == MemoType.DaqStop)
							{
								logmemoAppended = false;
							}
						}
						if (logmemoAppended)
						{
							memo = new Memo(scanCountOut, MemoType.LogStop, blockDaqTime);
							memoList.Add(memo);
						}
					}
					break;

				case MemoType.DaqError:
					for (int i = 0; i < memoList.Count; ++i)
					{
						if (memoList[i].memoType == MemoType.User || memoList[i].memoType == MemoType.DaqResume || memoList[i].memoType == MemoType.DaqPause)
						{
							append = true;
						}
						if (memoList[i].memoType == MemoType.DaqStop)
						{
							append = false;
						}
					}
					if (append)
					{
                        // The error time is estimated from samples processed since the last start,
                        // with 10^7 ticks per second; 2500 samples at 1000 scans per second put it
                        // 2.5 s, or 25,000,000 ticks, after lastStartDaqTime.
                        blockDaqTime = new DateTime(lastStartDaqTime.Ticks + (long)(1e7 * ((double)samplesProcessedSinceLastStart / (double)scanRateClone)));
					}
					break;

				case MemoType.DaqTimeout:
					for (int i = 0; i < memoList.Count; ++i)
					{
						if (memoList[i].memoType == MemoType.User || memoList[i].memoType == MemoType.DaqResume || memoList[i].memoType == MemoType.DaqPause)
						{
							append = true;
						}
						if (memoList[i].memoType == MemoType.DaqStop)
						{
							append = false;
						}
					}
					if (append)
					{
						// A timeout has no sample-based estimate, so the wall-clock time is used.
						blockDaqTime = DateTime.Now;
					}
					break;

				case MemoType.LogStop:
					// LogStop is added only after a LogStart that no later LogStop or DaqStop has
					// already closed.
					for (int i = 0; i < memoList.Count; ++i)
					{
						if (memoList[i].memoType == MemoType.LogStart)
						{
							append = true;
						}
						if (memoList[i].memoType == MemoType.LogStop)
						{
							append = false;
						}
						if (memoList[i].memoType == MemoType.DaqStop)
						{
							append = false;
						}
					}
					break;
			}
			// The new memo is saved to the history file, shown in the list and drawn on the chart
			// in that order, all while the mutex is still held.
			if (append)
			{
				if (memoType == MemoType.DaqError)
				{
					String label = String.Format("Error: {0}", daqModuleStatus.ErrorCode);
					// The error message is taken as it is, so braces inside it stay plain text.
					String comment = daqModuleStatus.ErrorMessage;
					memo = new Memo(scanCountOut, memoType, blockDaqTime, label, comment);
				}
				else
				{
					memo = new Memo(scanCountOut, memoType, blockDaqTime);
				}
				memoList.Add(memo);
				UpdateMemoLog();
				UpdateMemoView();
				FastRefreshGraphics();
			}
			refreshMutex.ReleaseMutex();
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private void UpdateMemoView()
		{
			int hours;
			String ampm = String.Empty;
			// The list is rebuilt only while the memos page is showing, and the check comes before
			// the mutex is taken.
			if (menuPage != MenuPage.MemosView)
			{
				return;
			}
			refreshMutex.WaitOne();
			memoListView.BeginUpdate();
			memoListView.Items.Clear();
			if (memoList.Count > 0)
			{
				for (int i = 0; i < memoList.Count; ++i)
				{
					// User memos get image index 1 and all system memos get index 0.
					ListViewItem lvi = new ListViewItem("", memoList[i].memoType == MemoType.User ? 1 : 0);
					lvi.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(m_DxMFont * 1.5F) + 0.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
					if (memoList[i].memoType == MemoType.DaqError)
					{
						lvi.ForeColor = Color.Red;
					}
					lvi.SubItems.Add(memoList[i].label); //label
					hours = memoList[i].dateTime.Hour;
					// The 24-hour value is turned into 12-hour form: 15 becomes 3 PM, and 12 stays
					// 12 PM.
					if (hours >= 12)
					{
						ampm = "PM";
						if (hours > 12)
						{
							hours = hours - 12;
						}
					}
					else
					{
						ampm = "AM";
					}
					string timeString;
					// Milliseconds are shown only when the scan rate is above 1.
					if (scanRate > 1)
					{
						timeString = string.Format("{0}:{1}:{2}:{3} {4}", hours, memoList[i].dateTime.Minute, memoList[i].dateTime.Second, memoList[i].dateTime.Millisecond, ampm);
					}
					else
					{
						timeString = string.Format("{0}:{1}:{2} {3}", hours, memoList[i].dateTime.Minute, memoList[i].dateTime.Second, ampm);
					}
					lvi.SubItems.Add(memoList[i].dateTime.ToString("ddd MMM d yyyy, ") + timeString); //dateTime
					lvi.SubItems.Add(memoList[i].comment); //comment
					memoListView.Items.Add(lvi);
				}
				// The saved selection is kept only if it indexes both the rebuilt view and
				// memoList; memoScanCount is then synced to that memo's scan count, and otherwise
				// the selection is cleared to -1.
				if (memoSelectedIndex >= 0 && memoSelectedIndex < memoListView.Items.Count && memoSelectedIndex < memoList.Count)
				{
					if (memoScanCount != memoList[memoSelectedIndex].scanCount)
					{
						memoScanCount = memoList[memoSelectedIndex].scanCount;
					}
				}
				else
				{
					memoSelectedIndex = -1;
				}
				if (memoSelectedIndex >= 0 && memoSelectedIndex < memoListView.Items.Count)
				{
					memoListView.Focus();
					memoListView.Items[memoSelectedIndex].EnsureVisible();
					memoListView.Items[memoSelectedIndex].Selected = true;
				}
			}
			else
			{
				memoSelectedIndex = -1;
			}
			memoListView.EndUpdate();
			refreshMutex.ReleaseMutex();
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private void UpdateMemoLog()
		{
			refreshMutex.WaitOne();
			// Any scanned data marks the chart unsaved, and the checks below clear the flag again.
			if (scanCountOut > 0)
			{
				unsavedData = true;
			}
			if (dataSourceClone == DataSource.External && memoList.Count == 2)
			{
				unsavedData = false;
			}
			// The flag is cleared only when logging is on and the memo section was written to the
			// history file without error.
			if (loggerEnabled && UpdateMemoLog(historyPathClone, startLogCount))
			{
				unsavedData = false;
			}
			refreshMutex.ReleaseMutex();
		}

		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
		private bool UpdateMemoLog(String path, int scanCountOffset)
		{
			FileStream fs = null;
			try
			{
				// A missing file is reported as a failed write, and no error dialog is shown.
				if (!File.Exists(path))
				{
					return false;
				}
				if ((File.GetAttributes(path) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
				{
					// Replacing the attributes with Archive removes ReadOnly so the file can be
					// opened for writing.
					File.SetAttributes(path, System.IO.FileAttributes.Archive);
				}
				fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
				BinaryWriter bw = new BinaryWriter(fs);
				BinaryReader br = new BinaryReader(fs);
				// The +1 steps over the one-byte length prefix that BinaryWriter writes before a
				// short string tag; the Int64 at configType.Length + 1 holds the file length, and
				// the next Int64 holds the data chunk's position.
				fs.Position = configType.Length + 1 + 8;
				fs.Position = br.ReadInt64() + chunkData.Length + 1 + 8;
				Int32 scanCount = br.ReadInt32();
				// Samples are 4 bytes per channel per scan, so 1000 scans over 4 channels skip
				// 16,000 bytes and land on the memo chunk.
				fs.Position += scanCount * 4 * channelGroup.numberOfChannelsClone;
				long offset = fs.Position;
				int numberOfMemos = 0;
				bw.Write(chunkMemos);
				// A zero count is written first as a placeholder and then overwritten once the
				// memos have been counted.
				bw.Write(numberOfMemos);
				for (int i = 0; i < memoList.Count; ++i)
				{
					// Memos from before the logging start are left out, and the rest are stored
					// relative to it: scan 1500 with an offset of 1000 is written as 500.
					if (memoList[i].scanCount - scanCountOffset >= 0)
					{
						++numberOfMemos;
						bw.Write((Int32)(memoList[i].scanCount - scanCountOffset));
						bw.Write((Int32)memoList[i].memoType);
						bw.Write(memoList[i].dateTime.Ticks);
						bw.Write(memoList[i].label);
						bw.Write(memoList[i].comment);
					}
				}
				// Seeks back past the memo tag to overwrite the placeholder count with the real
				// number written.
				fs.Position = offset + chunkMemos.Length + 1;
				bw.Write((Int32)numberOfMemos);

				// The header's file-length field is updated to the stream's current length after
				// the rewrite.
				fs.Position = configType.Length + 1;
				bw.Write((Int64)fs.Length);

				fs.Close();
				fs = null;
			}
			catch (Exception e)
			{
				// On any failure the stream is closed, an error dialog is requested and false is
				// returned, so the caller keeps the data marked unsaved.
				if (fs != null)
				{
					fs.Close();
				}
				fs = null;
				OnTryCatchErrorOccurred("Save Annotation Error.\n\nError Message: " + e.Message, ErrorAction.ShowErrorDialog);
				return false;
			}
			return true;
		}
		#endregion
	}
	#endregion
}
