/*
 * Hosts the strip-chart window: it builds the StripChart control for the current edition, applies
 * the saved preferences to it, and turns menu clicks into property changes and ExecuteAction calls
 * on the control. The display takes data from one of three sources: Internal (live acquisition),
 * History (an opened .sch file) or External (imported logger or text data). Before history or
 * imported data replace the acquisition setup, the current configuration is saved to a temp file.
 * Close, Clear and form closing recall that file. After any DAQ-settings dialog returns OK,
 * UpdateScalingParameters, UpdateLaneRanges and CheckAlarmLevels run in that order. Control events
 * feed the measurement, marker and alarm windows and the status strip.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Globalization;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Action = RentaZa.TracerDAQ.Instruments.Action;

namespace TracerDAQ.Applications
{
	/// <summary>
	/// Main window for one strip chart. Its limits depend on the edition passed to the constructor:
	/// Professional allows up to 8 lanes and 1,000,000 samples per channel, while Standard allows 2
	/// lanes and 32,000 samples. The state shared across handlers is m_loggerFileLoaded, the
	/// temp-config file and the show flags that mirror the View menu.
	/// </summary>
	public class StripChartForm : System.Windows.Forms.Form
	{
        // =============== members ====================

        internal const String TempConfig = "TempConfig.tmp";
        /// <summary>
        /// File name, under m_TempDirectory, that holds the acquisition configuration while a
        /// history file or imported data is displayed. Open and the imports write it. Close, Clear
        /// Display and form closing read it back.
        /// </summary>
        internal const String ExternalFileTempConfig = "ExtFileTempConfig.tmp";

        /// <summary>
        /// Number of numbered user configuration slots, User0 to User7. The load-menu hover loop
        /// checks this many files, and its switch has one case for each index.
        /// </summary>
        private const int m_NumberOfConfigurations = 8;
        /// <summary>
        /// Status-strip text shown when an instrument error asks for the DAQ hardware dialog to be
        /// opened.
        /// </summary>
        protected const string daqConfigurationError = "DAQ settings are invalid";

        private StripChartDownloader m_Downloader;
        private AboutForm m_AboutForm;

        private StripChartChannelConfigEditor m_ChannelConfigEditor;
        private StripChartDisplayConfigEditor m_DisplayConfigEditor;
        private StripChartAlarmSettings m_AlarmConfigEditor;
        private StripChartTriggerConfigEditor m_TriggerConfigEditor;

        private StripChartMeasurementWindow m_MeasurementWindow;
        private StripChartAlarmsWindow m_AlarmsWindow;
        private StripChartMarkersWindow m_MarkersWindow;

        /// <summary>
        /// Copies of preference values. They are refreshed in OnLoad and whenever the preferences
        /// dialog closes with OK.
        /// </summary>
        private bool m_EnableLogging;
        private bool m_MoveRelatedViews;
        private bool m_DisplayAnnotations;
        private bool m_ShowToolTips;

        /// <summary>
        /// Show flags for the auxiliary windows. The data-ready and alarm handlers forward data
        /// only while the matching flag is set and the window exists. The menu check states are
        /// kept in step with these flags.
        /// </summary>
        private bool m_ShowMeasurements;
        private bool m_ShowAlarms;
        private bool m_ShowMarkers;

        /// <summary>
        /// Measurement selections. They are copied into the preferences before that dialog opens,
        /// so it shows what ChangeMeasurementState last set.
        /// </summary>
        private bool m_Maximum;
        private bool m_Minimum;
        private bool m_Mean;
        private bool m_CurrentValue;
		private int m_Precision;

		private ConfigId m_ConfigId;

		private StripChartPreferences m_Preferences;
		private System.Windows.Forms.OpenFileDialog m_OpenFileDlg;
		private System.Windows.Forms.SaveFileDialog m_SaveFileDlg;
		private System.Windows.Forms.OpenFileDialog m_OpenConfigFileDlg;
		private System.Windows.Forms.SaveFileDialog m_SaveConfigFileDlg;
		private List<String> m_FileFormatList;
		private System.Drawing.Image m_TheImage;
		private System.Threading.Mutex m_Mutex;
		/// <summary>
		/// Path that Save writes to. Open sets it, and Close and Clear reset it to empty. When it
		/// is empty, Save falls back to the control's HistoryPath and then to Save As.
		/// </summary>
		private String m_CurrentDataFile;
		/// <summary>
		/// True while the display holds data from an opened history file or an import. Imports save
		/// the temp config only while it is false, so a second import does not overwrite the
		/// acquisition setup with the first import's setup. While it is true, status changes keep
		/// the DAQ settings menus disabled.
		/// </summary>
		private bool m_loggerFileLoaded;
        /// <summary>
        /// Directory taken from the TEMP environment variable, always ending with a backslash, so
        /// file names can be appended directly.
        /// </summary>
        private string m_TempDirectory;
        /// <summary>
        /// When true, the text import reuses the existing downloader instead of creating a new one.
        /// The import clears this flag every time it runs.
        /// </summary>
        private bool m_retryDownload;
        /// <summary>
        /// Last data source reported by the DataSourceChanged event. It decides whether a change in
        /// channel count is remembered as the DAQ channel count.
        /// </summary>
        private DataSource m_CurrentDataSource;
        /// <summary>
        /// Channel count used for live acquisition. It is put back when the source returns to
        /// Internal, since imports may change the count to match the file.
        /// </summary>
        private int m_NumberOfDaqChannels;
        /// <summary>
        /// Module handed to the control as its CustomConfigModule at the end of the constructor.
        /// </summary>
        private StripChartApplicatonConigModule m_CustomConfigModuleDelegate;

        enum ETimedAcquireState
        {
            Init = 0,
            Running,
            Paused,
            Stopped
        };


        //	Public Properties
        //	------------------
        public int m_MaxChannels = 0;
        /// <summary>
        /// Lane and sample caps set by edition in the constructor. OnLoad trims the lane count to
        /// m_MaxLanes.
        /// </summary>
        public int m_MaxLanes = 0;
        public int m_MaxSamplesPerChannel = 0;
		private System.ComponentModel.IContainer components;
		private RentaZa.TracerDAQ.Instruments.StripChart stripChart1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Save;
		private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Load;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem channelConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dAQConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem displayConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem triggerConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem markersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem measurementsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.Timer acquireIntervalTimer;
		private System.Windows.Forms.Timer DelayStartTimer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem annotationsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem actionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem daqToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem daqStartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem daqStopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem daqPauseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem playbackToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem playbackStopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem playbackPauseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem playbackStartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem FileImportMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dataLoggerFileMenuItem;
		private System.Windows.Forms.ToolStripMenuItem TextFileMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem namedConfigurationToolStripMenuItem1;
        private ToolStripMenuItem toolTipsToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel triggerToolStripStatusLabel;
        private ToolStripStatusLabel statusToolStripStatusLabel;

        //	Constructor
        public StripChartForm(Edition edition)
        {
            // The edition is stored globally before InitializeStripChart runs, because that method
            // reads it to choose between InitializePro and InitializeStd.
            Instrument.m_edition = edition;

            // The stripchart control has to be initialized with the correct 
            // instrument properties embedded.  This only needs to be done once 
            // in the life of the application.  Therefore, it can only be done in 
            // the application level.  The stripchart control itself cannot be initialized 
            // with specific instrument settings because, once initialized, these 
            // settings cannot be changed.  This simply defines the instrument capabilities
            // of the product.  The InitializeStripChart() method is called once only.
            InitializeStripChart();
            // StripChartControl returns stripChart1, so everything below depends on
            // InitializeStripChart having created the control first.
            InitializeComponent();
            // When TEMP is unset, the drive root "c:" is used. The trailing backslash added next
            // then yields paths such as "c:\ExtFileTempConfig.tmp".
            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null)
            {
                m_TempDirectory = "c:";
            }
            m_TempDirectory += @"\";

			m_Preferences = new StripChartPreferences(this);
			m_FileFormatList = new List<string>();
			m_Mutex = new Mutex();

			// Both init methods start the control with 4 channels. That count and the initial
			// source are remembered for stripChart1_NumberOfChannelsChanged and
			// stripChart1_DataSourceChanged.
			m_NumberOfDaqChannels = StripChartControl.ChannelGroup.NumberOfChannels;
			m_CurrentDataSource = StripChartControl.DataSource;

			// The total counts analog, digital, counter and temperature inputs together. Example:
			// 16 + 8 + 2 + 0 = 26 channels gives a cap of 26 under Professional (control maximum
			// 48) but 8 under Standard (control maximum 8).
			RangeInfo rangeInfo = StripChartControl.GetRangeInfo();
			int totalChannels = rangeInfo.numberOfAiChannels + rangeInfo.numberOfDiChannels +
				rangeInfo.numberOfCiChannels + rangeInfo.numberOfTiChannels;

			m_MaxChannels = Math.Min(totalChannels, StripChartControl.MaxChannels);
            if (Instrument.m_edition == Edition.Professional)
            {
                m_MaxLanes = 8;
                m_MaxSamplesPerChannel = 1000000;
            }
            else
            {
                m_MaxLanes = 2;
                m_MaxSamplesPerChannel = 32000;
            }
            // Each channel up to the cap gets its own PropertyExtensions tag, with scaling off,
            // multiplier 1 and offset 0. UpdateLaneRanges and CheckAlarmLevels read these tags.
            // UpdateScalingParameters resets them for channels added later.
            for (int j = 0 ; j < m_MaxChannels; j++)
            {
                PropertyExtensions property = new PropertyExtensions();

                property.scalingParams = new ScalingParams();
                property.scalingParams.enabled = false;
                property.scalingParams.multiplier = 1.0f;
                property.scalingParams.offset = 0;
                    
                StripChartControl.channelGroup.GetChannel(j).extensionsTag = property;
            }
            m_CustomConfigModuleDelegate = new StripChartApplicatonConigModule(this);
            stripChart1.CustomConfigModule = m_CustomConfigModuleDelegate;
        }

		// 	Event Responses
		//	---------------

		protected override void OnLoad(EventArgs e)
		{
			// Load the stripchart channel and display config tabs

			m_ConfigId = StripChartControl.ConfigId;

			// The editors are created lazily and kept for the life of the form. The trigger editor
			// must exist before UpdateTriggerMessage near the end of OnLoad, and before the
			// imports write its tabs.
			if (m_TriggerConfigEditor == null)
			{
				m_TriggerConfigEditor = new StripChartTriggerConfigEditor(StripChartControl, this);
			}

			if (m_ChannelConfigEditor == null)
			{
                m_ChannelConfigEditor = new StripChartChannelConfigEditor(StripChartControl, this); 
			}

			// all the user configs are (or can be) available to the user 

			user0ToolStripMenuItem_Save.Enabled = true;
			user1ToolStripMenuItem_Save.Enabled = true;
			user2ToolStripMenuItem_Save.Enabled = true;
			user3ToolStripMenuItem_Save.Enabled = true;
			user4ToolStripMenuItem_Save.Enabled = true;
			user5ToolStripMenuItem_Save.Enabled = true;
			user6ToolStripMenuItem_Save.Enabled = true;
			user7ToolStripMenuItem_Save.Enabled = true;
			
			// Initialize the StripChartControl
			
			StripChartControl.LoggerEnabled = m_Preferences.EnableLogging;
            // The preference folders and precision are pushed into the control before Last.scc is
            // recalled below, so the recall reads from the configured folder.
            StripChartControl.ConfigFolder = m_Preferences.ConfigurationFilePath;
            StripChartControl.ExportFolder = m_Preferences.DataFilePath;
            StripChartControl.HistoryFolder = m_Preferences.DataFilePath;
            StripChartControl.CsvDataPrecision = m_Preferences.Precision;

            // A cap of zero, meaning no input channels were reported, leaves the control's maximum
            // and channel count untouched. Otherwise an oversized count is trimmed; for example,
            // 12 configured channels with a cap of 8 become 8.
            if (m_MaxChannels > 0)
            {
                StripChartControl.MaxChannels = m_MaxChannels;

                if (StripChartControl.ChannelGroup.NumberOfChannels > m_MaxChannels)
                {
                    StripChartControl.ChannelGroup.NumberOfChannels = m_MaxChannels;
                }
            }
            // Lanes are always trimmed to the edition cap. For example, a configuration holding 4
            // lanes is cut to 2 under Standard.
            StripChartControl.MaxLanes = m_MaxLanes;
            if (StripChartControl.LaneGroup.NumberOfLanes > m_MaxLanes)
            {
                StripChartControl.LaneGroup.NumberOfLanes = m_MaxLanes;
            }

            m_EnableLogging = m_Preferences.EnableLogging;
			m_MoveRelatedViews = m_Preferences.MoveRelatedViews;
			m_DisplayAnnotations = m_Preferences.DisplayAnnotations;
            m_ShowToolTips = m_Preferences.ShowToolTips;

            m_ShowMeasurements = m_Preferences.ShowMeasurements;
			m_ShowAlarms = m_Preferences.ShowAlarms;
            m_ShowMarkers = m_Preferences.ShowMarkers;
            // UpdateAlarmsWindow reads m_ShowAlarms, so the flag must be assigned first.
            UpdateAlarmsWindow();

            m_Maximum = m_Preferences.Maximum;
            m_Minimum = m_Preferences.Minimum;
            m_Mean = m_Preferences.Mean;
            m_CurrentValue = m_Preferences.CurrentValue;

			// Setting Checked raises CheckStateChanged when the value changes. With a flag set,
			// this is what opens the measurement or marker window at start-up.
			measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
			markersToolStripMenuItem.Checked = m_ShowMarkers;
			annotationsToolStripMenuItem.Checked = m_DisplayAnnotations;
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;

			// Last.scc is written by the form-closing handler. It is recalled only when it exists
			// and is non-empty. DesignMode keeps the designer from touching the file. The title
			// names Last.scc even when the file was missing.
			if (m_Preferences.LoadLastConfig && !DesignMode)
			{
				string configPath = m_Preferences.ConfigurationFilePath + @"\Last.scc";
				if (File.Exists(configPath) && new FileInfo(configPath).Length > 0)
				{ 
				    StripChartControl.RecallTempConfig (configPath);
				}
				// Set after the recall, so the annotation preference is the value in force once
				// the form is shown.
				StripChartControl.DisplayAnnotations = m_DisplayAnnotations;
				Text = "Strip Chart - Last.scc configuration";
			}
			else
			{
				Text = "Strip Chart - Default configuration";
			}
			// Initial menu state: only DAQ Start is available, and playback stays disabled until a
			// file or import supplies data.
			daqToolStripMenuItem.Enabled = true;
			daqStartToolStripMenuItem.Enabled = true;
			daqStopToolStripMenuItem.Enabled = false;
			daqPauseToolStripMenuItem.Enabled = false;

			playbackToolStripMenuItem.Enabled = false;
			playbackStartToolStripMenuItem.Enabled = false;
			playbackStopToolStripMenuItem.Enabled = false;
			playbackPauseToolStripMenuItem.Enabled = false;

            // Lanes still carrying the default label "Lane<i>" are relabelled with the units of
            // the channels routed to them. Example: lane 1 fed by two "V" channels becomes "V"; a
            // lane fed by "V" and "mV" keeps "Lane1"; a lane fed by no channel gets an empty
            // label.
            for (int i = 0; i < StripChartControl.LaneGroup.NumberOfLanes; i++)
			{
				string laneUnits = String.Empty;
				bool unitsDiffer = false;
				bool unitsSet = false;

				if (StripChartControl.LaneGroup.lane[i].Label == "Lane" + i.ToString())
				{
					for (int j = 0; j < StripChartControl.ChannelGroup.NumberOfChannels; j++)
					{
						// A channel's Destination is compared with the lane index as an integer,
						// so Lane0, Lane1 and so on must keep enum values equal to their numbers.
						if ((int)StripChartControl.ChannelGroup.channel[j].Destination == i)
						{
							if (unitsSet)
							{
								if (laneUnits != StripChartControl.ChannelGroup.channel[j].units)
								{
									laneUnits = StripChartControl.ChannelGroup.channel[j].units;
									// Two channels on the lane that disagree on units keep the
									// default label.
									unitsDiffer = true;
                                    break;
								}
							}
							else
							{
								laneUnits = StripChartControl.ChannelGroup.channel[j].units;
								unitsSet = true;
							}
						}
					}
					if (!unitsDiffer)
					{
						StripChartControl.LaneGroup.lane[i].Label = laneUnits;
					}
				}
			}
            // The trigger label names the trigger type of the editor's current page. The status
            // label starts empty in black, since InstrumentStatusChanged may later have turned it
            // red.
            UpdateTriggerMessage("Trigger Mode:  " + m_TriggerConfigEditor.CurrentPage.TriggerTypeName());
            SetDaqEditorApplicationToolTips();
            statusToolStripStatusLabel.ForeColor = Color.Black;
			statusToolStripStatusLabel.Text = String.Empty;
            // Gives focus to the first InstrumentPanel inside the chart control, so keyboard input
            // reaches the chart rather than the menu.
            foreach (Control ctl in StripChartControl.Controls)
            {
                if (ctl is InstrumentPanel)
                {
                    ActiveControl = ctl;
                    break;
                }
            }
        }

		private void fileToolStripMenuItem_MouseDown(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// File &gt; New resets the control and switches to the Internal source. It takes the scan
		/// rate and time span from the trigger editor's None tab, and erases every channel name and
		/// unit. If the DAQ settings are user-editable, it then shows the hardware dialog and
		/// refreshes dependent state when that dialog returns OK.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.Reset);
            StripChartControl.DataSource = DataSource.Internal;
			m_loggerFileLoaded = false;

			StripChartControl.scanRate = m_TriggerConfigEditor.TriggerTypeNone.ScanRate;
			StripChartControl.ScanTimeSpan = Convert.ToSingle(m_TriggerConfigEditor.TriggerTypeNone.ScanTimespan.TotalSeconds);

			// remove the channel labels (channel names and units)

			int i;
			// The loop runs to the control's maximum rather than the current channel count, so
			// channels hidden now also come back without labels.
			for(i = 0; i < StripChartControl.maxChannels; i++)
			{
				StripChartControl.channelGroup.channel[i].Name = string.Empty;
				StripChartControl.channelGroup.channel[i].Units = string.Empty;
			}

			if (StripChartControl.DaqSettings.IsConfigUserEditable)
			{
				// The count is captured before the dialog because UpdateScalingParameters resets
				// only the channels added beyond it. For example, 4 channels raised to 6 resets
				// channels 4 and 5.
				int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

				if (StripChartControl.DaqSettings.ShowConfigDialog(this) == DialogResult.OK)
				{
                    // Propogate the scaling parameters from config model to the extension of
                    // the channel objects.
                    UpdateScalingParameters (priorNumChannels);

                    // Account for measured out of range on any currently acquiring waveforms
					UpdateLaneRanges();

                    CheckAlarmLevels();

                    // Default units are rebuilt from channel 0, because every unit was erased
                    // above.
                    SetDefaultUnits(0);

                    // Only visible windows are told about the new channel count. Hidden ones are
                    // left alone.
                    if (m_MeasurementWindow != null)
                    {
                        if (m_MeasurementWindow.Visible)
                        {
                            m_MeasurementWindow.NumberOfChannelsChanged(StripChartControl.channelGroup.NumberOfChannels);
                        }
                    }

                    if (m_MarkersWindow != null)
                    {
                        if (m_MarkersWindow.Visible)
                        {
                            m_MarkersWindow.InitMarkerWindow(StripChartControl.channelGroup.NumberOfChannels);
                        }
                    }
				}
			}
			UpdateStatusMessage(string.Empty);
			EnableDaqSettingsMenuItems(true);

		}

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			String temp = String.Empty;

            // The open dialog is built once and reused, so later calls keep its last folder.
            // FileName is cleared so the previous choice is not offered again.
            if (m_OpenFileDlg == null)
            {
                m_OpenFileDlg = new OpenFileDialog();
                m_OpenFileDlg.InitialDirectory = m_Preferences.DataFilePath;
                m_OpenFileDlg.Filter = "history files (*.sch)|*.sch";
                m_OpenFileDlg.FilterIndex = 1;
                m_OpenFileDlg.RestoreDirectory = false;
            }
            m_OpenFileDlg.FileName = "";

			if (m_OpenFileDlg.ShowDialog() == DialogResult.OK)
			{
				// The acquisition configuration is saved before the source changes to History.
				// Close and Clear recall it to return to live acquisition.
				StripChartControl.SaveTempConfig (m_TempDirectory + ExternalFileTempConfig);
                String message;

				if (StripChartControl.UnsavedData)
				{
                    message = "There is unsaved data in the display.";
					message += Environment.NewLine;
					message += "Would you like to save it before importing data from the specified file?";

					if (MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
                        // Unsaved data goes to DataFilePath under a timestamp name in the pattern
                        // "MMM dd yyyy, hh_mm_ss.fff tt". The invariant culture keeps month names
                        // and the AM/PM marker the same on every locale, and underscores replace
                        // colons in the time.
                        temp = m_Preferences.DataFilePath + @"\" + DateTime.Now.ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo);
                        StripChartControl.SaveData(temp);
					}
				}
                // The prior source is kept so that, if HistoryFile reads back empty after the
                // assignment, the display returns to where it was and the menus are left
                // unchanged.
                DataSource priorDataSource = StripChartControl.DataSource;
				StripChartControl.DataSource = DataSource.History;
                m_CurrentDataFile = m_OpenFileDlg.FileName;
				StripChartControl.HistoryFile = m_CurrentDataFile;
				StripChartControl.ExecuteAction(Action.PlaybackStop);
				if (StripChartControl.HistoryFile != "")
				{
					m_loggerFileLoaded = true;

					// After a successful load, Close is enabled, DAQ settings are disabled, action
					// items follow the control's status, and view items are disabled, which also
					// closes any measurement window.
					closeToolStripMenuItem.Enabled = true;
					EnableDaqSettingsMenuItems(false);
					EnableActionMenuItems(StripChartControl.Status);
					EnableViewMenuItems(false);
				}
                else
                {
                    StripChartControl.DataSource = priorDataSource;
                }
 			}
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			closeToolStripMenuItem.Enabled = false;
			
			// The temp config is recalled only when external or history data replaced the setup.
			// The recall comes before the switch to Internal and the Reset, so both act on the
			// restored configuration.
			if (m_loggerFileLoaded || StripChartControl.DataSource == DataSource.History)
			{
					StripChartControl.RecallTempConfig (m_TempDirectory + ExternalFileTempConfig);    
			}
			
			StripChartControl.DataSource = DataSource.Internal;
			StripChartControl.ExecuteAction(Action.Reset);
			EnableDaqSettingsMenuItems(true);
			EnableActionMenuItems(StripChartControl.Status);
			EnableViewMenuItems(true);
            
            m_CurrentDataFile = string.Empty; 
			m_loggerFileLoaded = false;
		}

		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Fallback order: the file set by Open, then the control's HistoryPath, and only when
			// both are empty, the Save As dialog.
			if (m_CurrentDataFile == null || m_CurrentDataFile == string.Empty)
			{
				m_CurrentDataFile = StripChartControl.HistoryPath;
			}
			if (m_CurrentDataFile == null || m_CurrentDataFile == string.Empty)
			{
				saveAsToolStripMenuItem_Click(sender, e);				
			}
			else
			{
				StripChartControl.SaveData(m_CurrentDataFile);
			}
		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The export engine's formats drive the filter. MakeFilterString fills
			// m_FileFormatList in the same order as the filter entries, so FilterIndex - 1 selects
			// the matching format.
			string[] fileFormats = StripChartControl.ExportEngine.GetFileFormats();

            if (m_SaveFileDlg == null)
            {
                m_SaveFileDlg = new SaveFileDialog();
                m_SaveFileDlg.InitialDirectory = m_Preferences.DataFilePath;
                m_SaveFileDlg.Filter = MakeFilterString(fileFormats);
                m_SaveFileDlg.FilterIndex = 1;
                m_SaveFileDlg.RestoreDirectory = false;
            }

			if (m_SaveFileDlg.ShowDialog() == DialogResult.OK)
			{
				String format = m_FileFormatList[m_SaveFileDlg.FilterIndex - 1];
                // Index 1 is always "sch", which is written natively with SaveData. Any other
                // entry, such as "csv", goes through ExportData with that format string.
                if (format == "sch")
                {
                    StripChartControl.SaveData(m_SaveFileDlg.FileName);
                }
                else
                {
                    StripChartControl.ExportData(m_SaveFileDlg.FileName, format);
                }
            }
            // The dialog is discarded so the next Save As rebuilds its filter and m_FileFormatList
            // together. This matters because the configuration dialogs clear and refill that
            // shared list with "scc".
            m_SaveFileDlg = null;
        }

        /// <summary>
        /// Returns true when the file does not exist or the user agrees to replace it, and false
        /// only when the user answers No.
        /// </summary>
        private bool IsOkToWrite(string fileName)
        {
            bool result = true;
            if (File.Exists (fileName))
            {
                DialogResult r = MessageBox.Show("File " + fileName + " already exists.\n\nDo you want to replace it?",
                    "Configuration File Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (r == DialogResult.No)
                {
                    result = false;
                }
            }
            return result;
        }

        private void SaveUserConfig(ConfigId configId)
        {
            StripChartControl.ConfigId = configId;
            // ConfigId must be set first: the file name and the SaveConfig action both use it. The
            // enum name gives e.g. "User3.scc", the "User<i>.scc" files checked when the load menu
            // is hovered.
            string filename = StripChartControl.ConfigFolder + @"\" + configId + ".scc";

            // When the user declines to overwrite, the ConfigId set above stays changed, but
            // nothing is saved and the title is kept.
            if (IsOkToWrite(filename))
            {
                StripChartControl.ExecuteAction(Action.SaveConfig);
                Text = "Strip Chart - " + StripChartControl.ConfigId + " configuration";
            }
        }

		private void user0ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User0);
		}

		private void user1ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User1);
		}

		private void user2ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User2);
		}

		private void user3ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User3);
		}

		private void user4ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User4);
		}

		private void user5ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User5);
		}

		private void user6ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User6);
		}

		private void user7ToolStripMenuItem_Save_Click(object sender, EventArgs e)
		{
			SaveUserConfig (ConfigId.User7);
		}

        private void namedConfigToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            // The configuration save dialog is built once and reused. Its filter comes from
            // MakeConfigFilterString, which offers only .scc files.
            if (m_SaveConfigFileDlg == null)
            {
                m_SaveConfigFileDlg = new SaveFileDialog();
                m_SaveConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_SaveConfigFileDlg.Filter = MakeConfigFilterString();
                m_SaveConfigFileDlg.FilterIndex = 1;
                m_SaveConfigFileDlg.RestoreDirectory = false;
            }

            if (m_SaveConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                // A named configuration is written with SaveTempConfig, the same call used for the
                // temp and Last.scc files, to the path the user chose.
                StripChartControl.SaveTempConfig(m_SaveConfigFileDlg.FileName);

                // The title shows only the part after the last backslash; for example,
                // "D:\cfg\bench.scc" becomes "bench.scc". With no backslash, LastIndexOf gives -1,
                // the position is 0, and the whole name stays.
                int position = m_SaveConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string filename = m_SaveConfigFileDlg.FileName.Remove(0, position);

                Text = "Strip Chart - " + filename + " configuration";
            }
        }

        /// <summary>
        /// Selecting the ConfigId first tells RecallConfig which numbered slot to read. Unlike the
        /// named load, this path does not refresh the alarms window.
        /// </summary>
        private void LoadUserConfig(ConfigId configId)
        {
            StripChartControl.ConfigId = configId;

            StripChartControl.ExecuteAction(Action.RecallConfig);

            Text = "Strip Chart - " + StripChartControl.ConfigId + " configuration";
        }

		private void user0ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User0);
		}

		private void user1ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User1);
		}

		private void user2ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User2);
		}

		private void user3ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User3);
		}

		private void user4ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User4);
		}

		private void user5ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User5);
		}

		private void user6ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User6);
		}

		private void user7ToolStripMenuItem_Load_Click(object sender, EventArgs e)
		{
			LoadUserConfig (ConfigId.User7);
		}

        private void namedConfigToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            if (m_OpenConfigFileDlg == null)
            {
                m_OpenConfigFileDlg = new OpenFileDialog();
                m_OpenConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_OpenConfigFileDlg.Filter = MakeConfigFilterString();
                m_OpenConfigFileDlg.FilterIndex = 1;
                m_OpenConfigFileDlg.RestoreDirectory = false;
            }

            // The alarms window is refreshed after the dialog closes, whether or not a file was
            // chosen, so it always matches the control's alarm count.
            if (m_OpenConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                StripChartControl.RecallTempConfig(m_OpenConfigFileDlg.FileName);

                int position = m_OpenConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string filename = m_OpenConfigFileDlg.FileName.Remove(0, position);

                Text = "Strip Chart - " + filename + " configuration";
            }

            if (m_AlarmsWindow != null)
            {
                m_AlarmsWindow.NumberOfAlarmsChanged(StripChartControl.AlarmGroup.NumberOfAlarms);
            }
        }

		private void loadConfigurationToolStripMenuItem_MouseHover(object sender, EventArgs e)
		{
			// Each User<i> load item is enabled only if "User<i>.scc" exists in the preferred
			// configuration folder and is non-empty. For example, a zero-length User3.scc leaves
			// User3 disabled.
			for (int i = 0; i < m_NumberOfConfigurations; i++)
			{
                String curFileName = m_Preferences.ConfigurationFilePath + "\\User" + i.ToString() + ".scc";
                bool enable;
				if (File.Exists(curFileName) && new FileInfo(curFileName).Length > 0)
                {
                    enable = true;
                }
                else
                {
                    enable = false;
                }
                switch (i)
				{
					case 0: user0ToolStripMenuItem_Load.Enabled = enable; break;
					case 1: user1ToolStripMenuItem_Load.Enabled = enable; break;
					case 2: user2ToolStripMenuItem_Load.Enabled = enable; break;
					case 3: user3ToolStripMenuItem_Load.Enabled = enable; break;
					case 4: user4ToolStripMenuItem_Load.Enabled = enable; break;
					case 5: user5ToolStripMenuItem_Load.Enabled = enable; break;
					case 6: user6ToolStripMenuItem_Load.Enabled = enable; break;
					case 7: user7ToolStripMenuItem_Load.Enabled = enable; break;
				}
			}
		}

		private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // The current measurement selections are pushed into the preferences first, so the
            // dialog opens showing them.
            m_Preferences.Minimum = m_Minimum;
            m_Preferences.Maximum = m_Maximum;
            m_Preferences.Mean = m_Mean;
            m_Preferences.CurrentValue = m_CurrentValue;


            if (m_Preferences.ShowDialog() == DialogResult.OK)
			{
				// On OK, the new preferences go to the control first and are then copied into this
				// form's own flags.
				StripChartControl.LoggerEnabled = m_Preferences.EnableLogging;
				StripChartControl.ConfigFolder = m_Preferences.ConfigurationFilePath;
				StripChartControl.ExportFolder = m_Preferences.DataFilePath;
				StripChartControl.HistoryFolder = m_Preferences.DataFilePath;
				// The annotation menu check is not updated here. ViewToolStrip_DropDownOpening
				// reads it back from the control the next time the View menu opens.
				StripChartControl.DisplayAnnotations = m_Preferences.DisplayAnnotations;
				StripChartControl.CsvDataPrecision = m_Preferences.Precision;

                m_EnableLogging = m_Preferences.EnableLogging;
				m_MoveRelatedViews = m_Preferences.MoveRelatedViews;
				m_DisplayAnnotations = m_Preferences.DisplayAnnotations;
                m_ShowToolTips = m_Preferences.ShowToolTips;

				m_ShowMeasurements = m_Preferences.ShowMeasurements;
				m_ShowAlarms = m_Preferences.ShowAlarms;
				m_ShowMarkers = m_Preferences.ShowMarkers;
				// The alarms window is closed and, if alarms are still wanted, rebuilt every time
				// the dialog returns OK, even when the setting did not change.
				UpdateAlarmsWindow();

				measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
				markersToolStripMenuItem.Checked = m_ShowMarkers;
                toolTipsToolStripMenuItem.Checked = m_ShowToolTips;

                // Measurement windows are rebuilt only when the dialog reports that the
                // measurement selection changed.
                if (m_Preferences.MeasurementStateChanged)
                {
                    ChangeMeasurementState(m_Preferences.Minimum, m_Preferences.Maximum, m_Preferences.Mean, m_Preferences.CurrentValue);
                }
                SetDaqEditorApplicationToolTips();
            }
		}

		private void importBinaryFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The acquisition setup is saved only before the first import. While imported data is
			// shown, the current configuration belongs to the import and must not replace the
			// saved one.
			if (!m_loggerFileLoaded)
			{
                StripChartControl.SaveTempConfig (m_TempDirectory + ExternalFileTempConfig);    
			}						

			// A new binary-mode downloader is made for each import and dropped at the end of the
			// method, whether or not the user cancelled.
			m_Downloader = new StripChartDownloader(StripChartControl, this, m_Preferences.DataLoggerFilePath, DownloadMode.Binary);
			if (m_Downloader.ShowDialog() != DialogResult.Cancel)
			{
				String message;

				if (StripChartControl.UnsavedData)
				{
                    message = "There is unsaved data in the display.";
					message += Environment.NewLine;
					message += "Would you like to save it before importing data from the specified file?";

					if (MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
					    String temp = m_Preferences.DataFilePath + @"\" + DateTime.Now.ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo);
					    StripChartControl.SaveData(temp);
					}
				}

				Cursor saveCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				StripChartControl.DataSource = DataSource.External;

				// The interval is computed before the zero check. For a zero rate the division
				// gives an infinite float, which the else branch below replaces with 1.
				float sampleInterval = 1.0f / m_Downloader.SamplingRate;

				// Example: 600 samples at 10 Hz give an interval of 0.1 s and a scan time span of
				// 60 s. Both branches set the same rate and span; they differ only in which
				// property is assigned first.
				if (m_Downloader.SamplingRate != 0)
				{
					// Set the new sampling interval.

					if (m_Downloader.SamplingRate < StripChartControl.ScanRate)
					{
						// The new imported data has a lower scanrate than current config.
						// We have to adjust current config scanrate for imported data.

						StripChartControl.ScanRate = m_Downloader.SamplingRate;	
						StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
					}
					else
					{
						// Update the current config scantimespan for imported data.

						StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
						StripChartControl.ScanRate = m_Downloader.SamplingRate;
					}
				}
				else
				{
					// imported data is single point so set our sampling 
					// interval to 1 Hz so we can calculate ScanTimeSpan correctly.
					StripChartControl.ScanRate = 1;
					sampleInterval = 1.0f;
					StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
				}

                // now that the scan rate and duration is set, reset the data buffers and
                // start the daq

				StripChartControl.ExecuteAction(Action.Start);

				// keep trigger editor tabs consistent with config

				TriggerConfigEditor.TriggerTypeNone.ScanRate = StripChartControl.ScanRate;
				// All four trigger tabs are updated so that whichever tab is current matches the
				// imported data. TimeSpan takes whole seconds, so a 12.7 s span is stored as 12 s.
				TriggerConfigEditor.TriggerTypeNone.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeInternal.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeInternal.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeExternal.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeExternal.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeTimeInterval.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeTimeInterval.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);

                // once the parameters are set and the Action.Reset is done, we can pass the selected data to the control

                m_Downloader.MapChannelsToControl();

				// The trigger source, start time and cleared memos are set before ExternalData is
				// assigned, which is the step that hands the samples to the control.
				StripChartControl.TriggerSource = TriggerSource.None;
			    StripChartControl.ExternalDataStartTime = m_Downloader.ExternalDataStartTime;
				// A data-logger file has no events, so its data start with no memos.
				StripChartControl.Memos.Clear();
                StripChartControl.ExternalData = m_Downloader.SelectedChannelData;
				m_loggerFileLoaded = true;
                EnableDaqSettingsMenuItems(false);
				// Set the playback rate to some appropriate multiplier.

				if (StripChartControl.ScanRate <= 0.005)
				{
					StripChartControl.PlaybackRate = PlaybackRate.X1000;
				}
				else if (StripChartControl.ScanRate <= 0.05)
				{
					StripChartControl.PlaybackRate = PlaybackRate.X100;
				}
				else if (StripChartControl.ScanRate <= 0.5)
				{
					StripChartControl.PlaybackRate = PlaybackRate.X10;
				}
                // The wait cursor is restored only inside the success branch, where it was set.
                this.Cursor = saveCursor;
			}
            // Runs on both the success and cancel paths, releasing the downloader's selected data
            // before the reference is dropped.
            m_Downloader.ReleaseSelectedChannelData();
			m_Downloader = null;
		}

		private void importCsvFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int maxChan = 0;
			int numChansUsed = 0;
			
			if (!m_loggerFileLoaded)
			{
                StripChartControl.SaveTempConfig (m_TempDirectory + ExternalFileTempConfig);    
			}						
			// A new text-mode downloader is created unless a retry was requested. The retry flag
			// is then cleared, so the reuse applies to a single call.
			if (m_Downloader == null || !m_retryDownload)
			{
				m_Downloader = new StripChartDownloader(StripChartControl, this, m_Preferences.DataLoggerFilePath, DownloadMode.Text);
			}
			m_retryDownload = false;
			DialogResult result = DialogResult.None;
			// The downloader is shown again until the result is OK or Cancel. The channel-count
			// check below can replace the result with Yes or No, which keeps the loop running.
			while (result != DialogResult.OK && result != DialogResult.Cancel)
			{
				// if we have unsaved data already in the display, let the user save it (preserving it).

				if (StripChartControl.UnsavedData)
				{
					String message = "There is unsaved data in the display.";
					message += Environment.NewLine;
					message += "Would you like to save it before importing data from the specified file?";

					if (MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
						DialogResult.Yes)
					{
						String filePath = m_Preferences.DataFilePath + @"\" + DateTime.Now.ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo);
						StripChartControl.SaveData(filePath);
					}
				}

				// Each pass offers to save unsaved data first, then shows the downloader dialog.
				result = m_Downloader.ShowDialog();
				if (result != DialogResult.Cancel)
				{
					// Check for # channels imported does not exceed card # channels

					maxChan = StripChartControl.maxChannels;
					numChansUsed = m_Downloader.NumberOfChannelsSelected;

					// When more channels are selected than the control allows, answering No shows
					// the downloader again. Answering Yes opens the hardware dialog, whose result
					// ends the loop: OK imports straight away, while Cancel aborts the import and
					// restores the channel count.
					if (maxChan < numChansUsed)
					{
						String message = "The number of channels selected exceeds the number of channels" + Environment.NewLine;
						message += "configured in the DAQ Hardware Settings." + Environment.NewLine + Environment.NewLine;
						message += "Do you wish to change the DAQ Hardware Settings?";
						result = MessageBox.Show(message, 
							Application.ProductName, 
							MessageBoxButtons.YesNo, 
							MessageBoxIcon.Warning);

						if (result == DialogResult.Yes)
						{
							// priorChanCount is the count to restore on cancel. priorNumChannels
							// is read after the count is raised to the cap, so only channels the
							// dialog adds beyond that cap get their scaling reset. Example: cap 8
							// with 10 selected sets the count to 8 first.
							int priorChanCount = StripChartControl.ChannelGroup.NumberOfChannels;

                            StripChartControl.ChannelGroup.NumberOfChannels = Math.Min (m_MaxChannels, numChansUsed);

							int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

							result = StripChartControl.DaqSettings.ShowConfigDialog(this);
                            if (result == DialogResult.Cancel)
                            {
                                StripChartControl.ChannelGroup.NumberOfChannels = priorChanCount;
                            }
                            else
                            {
                                // Propogate the scaling parameters from config model to the extension of
                                // the channel objects.
                                UpdateScalingParameters (priorNumChannels);

                                // Account for measured out of range on any currently acquiring waveforms
                                UpdateLaneRanges();

                                CheckAlarmLevels();
                            }
                        }
					}
				}
			}
			// Reached with OK. Rate and span are derived exactly as in the binary import; for
			// example, 1200 samples at 20 Hz give a 60 s span.
			if (result != DialogResult.Cancel)   // result == OK
			{
				Cursor saveCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
                StripChartControl.DataSource = DataSource.External;
				float sampleInterval = 1.0f / m_Downloader.SamplingRate;

				if (m_Downloader.SamplingRate != 0)
				{
					// Set the new sampling interval.

					if (m_Downloader.SamplingRate < StripChartControl.ScanRate)
					{
						// The new imported data has a lower scanrate than current configuration
						// so we have to adjust current config scanrate for imported data.

						StripChartControl.ScanRate = m_Downloader.SamplingRate;	
						StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
					}
					else
					{
						// Update the current config scantimespan for imported data.

						StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
						StripChartControl.ScanRate = m_Downloader.SamplingRate;
					}
				}
				else
				{
					// imported data is single point so set our sampling 
					// interval to 1 Hz so we can calculate ScanTimeSpan correctly.
					StripChartControl.ScanRate = 1;
					sampleInterval = 1.0f;
					StripChartControl.ScanTimeSpan = (float)(m_Downloader.NumberOfSamples * sampleInterval);
				}

                // now that the scan rate and duration is set, reset the data buffers and
                // start the daq

                StripChartControl.ExecuteAction(Action.Start);

				// Update trigger editor tabs with current scanrate and timespan.

				TriggerConfigEditor.TriggerTypeNone.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeNone.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeInternal.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeInternal.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeExternal.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeExternal.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);
				TriggerConfigEditor.TriggerTypeTimeInterval.ScanRate = StripChartControl.ScanRate;
				TriggerConfigEditor.TriggerTypeTimeInterval.ScanTimespan = new TimeSpan(0, 0, 0, (int)StripChartControl.ScanTimeSpan);

                // once the parameters are set and the Action.Reset is done, we can pass the selected data to the control

                m_Downloader.MapChannelsToControl();

				StripChartControl.TriggerSource = TriggerSource.None;
				StripChartControl.ExternalDataStartTime = m_Downloader.ExternalDataStartTime;
				StripChartControl.ExternalData = m_Downloader.SelectedChannelData;
                // Unlike the binary import, the text import stops the control once the data are
                // handed over.
                StripChartControl.ExecuteAction(Action.Stop);
				m_loggerFileLoaded = true;
				EnableDaqSettingsMenuItems(false);
                this.Cursor = saveCursor;
            }
            m_Downloader.ReleaseSelectedChannelData();
            m_Downloader = null;
        }
        /// <summary>
        /// Sets units for each channel from fromChannel to the last configuration cluster, using
        /// cluster i for channel i. Analog inputs get "V", digital and counter inputs get empty
        /// units, and temperature inputs take Gamma. A cluster with an empty Alpha counts as None,
        /// and its channel's units are left as they were.
        /// </summary>
        protected void SetDefaultUnits(int fromChannel)
        {
            MccDaqConfig mccDaqConfig = StripChartControl.DaqSettings.Config as MccDaqConfig;

            for (int channelIndex = fromChannel; channelIndex < mccDaqConfig.ConfigClusters.Length; channelIndex++)
            {
                ConfigCluster configCluster = mccDaqConfig.ConfigClusters[channelIndex];
                MccDaq.ResourceType channelType = MccDaq.ResourceType.None;

                if (configCluster.Alpha != String.Empty)
                {
                    channelType = GetChannelType(configCluster.Beta);
                }
                switch (channelType)
                {
                    case MccDaq.ResourceType.AiChannel:
                        StripChartControl.ChannelGroup.channel[channelIndex].units = "V";
                        break;

                    case MccDaq.ResourceType.DiChannel:
                        StripChartControl.ChannelGroup.channel[channelIndex].units = string.Empty;
                        break;

                    case MccDaq.ResourceType.CiChannel:
                        StripChartControl.ChannelGroup.channel[channelIndex].units = string.Empty;
                        break;

                    case MccDaq.ResourceType.TiChannel:
                        StripChartControl.ChannelGroup.channel[channelIndex].units = configCluster.Gamma;
                        break;
                }
            }
        }

        /// <summary>
        /// Classifies a channel string by substring, testing "Ai", "Ti", "Di" and "Ci" in that
        /// order; the first match wins. The test is case-sensitive, so "ai0" returns None, and a
        /// string containing both "Ti" and "Di" counts as temperature.
        /// </summary>
        private MccDaq.ResourceType GetChannelType(string channelString)
        {
            if (channelString.Contains("Ai"))
            {
                return MccDaq.ResourceType.AiChannel;
            }
            else if (channelString.Contains("Ti"))
            {
                return MccDaq.ResourceType.TiChannel;
            }
            else if (channelString.Contains("Di"))
            {
                return MccDaq.ResourceType.DiChannel;
            }
            else if (channelString.Contains("Ci"))
            {
                return MccDaq.ResourceType.CiChannel;
            }
            else
            {
                return MccDaq.ResourceType.None;
            }

        }

		private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The snapshot is kept in a field because pd_PrintPage draws m_TheImage. It must be
			// taken before the document prints.
			m_TheImage = StripChartControl.GetSnapshotImage();
			if (m_TheImage == null)
			{
				System.Windows.Forms.MessageBox.Show("Unable to print Strip Chart view",
					"Print Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			else
			{
				// Set up the printed document

				PrintDocument pd = new PrintDocument();
				pd.DocumentName = "Strip Chart";
				pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
				pd.DefaultPageSettings.Landscape = true;

				// Preview the printed document.

				PrintPreviewDialog previewDlg = new PrintPreviewDialog();
				previewDlg.Document = pd;

				// Any exception from the preview or from printing shows one printer warning
				// instead of propagating.
				try
				{
					if (previewDlg.ShowDialog() == DialogResult.OK)
					{
						pd.Print();
					}
				}
				catch (Exception)
				{
					String message = "An error occurred printing the display image.   ";
					message += Environment.NewLine;
					message += "Make sure you have a printer connected.   ";
					System.Windows.Forms.MessageBox.Show(message,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Same snapshot and document setup as the preview. The print dialog replaces the preview,
		/// and there are separate messages for a failed print and for a failed dialog.
		/// </summary>
		private void printToolStripMenuItem_Click(object sender, EventArgs e)
		{
			m_TheImage = StripChartControl.GetSnapshotImage();

			if (m_TheImage == null)
			{
				System.Windows.Forms.MessageBox.Show("Unable to print Strip Chart view",
					"Print Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			else
			{
				PrintDocument pd = new PrintDocument();
				pd.DocumentName = "Strip Chart";
				pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
				pd.DefaultPageSettings.Landscape = true;

				PrintDialog pDialog = new PrintDialog();
				pDialog.Document = pd;

				try
				{
					if (pDialog.ShowDialog() == DialogResult.OK)
					{
						// The inner catch covers failures of the print job itself. The outer catch
						// covers the print dialog failing to open, hence its "installed" wording.
						try
						{
							pd.Print();
						}
						catch (Exception)
						{
							String message;
							message = "An error occurred printing the display image.   ";
							message += Environment.NewLine;
							message += "Make sure you have a printer connected.   ";
							MessageBox.Show(message, 
								Application.ProductName, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Warning);
						}

					}
				}
				catch (Exception)
				{
					String message = "An error occurred printing the display image.   ";
					message += Environment.NewLine;
					message += "Make sure you have a printer installed.   ";
					System.Windows.Forms.MessageBox.Show(message,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Draws the snapshot scaled into the page margins. HasMorePages is never set, so every job
		/// is one page.
		/// </summary>
		private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
		{
			ev.Graphics.DrawImage(m_TheImage, ev.MarginBounds);
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void StripChart_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The acquisition configuration is recalled before Last.scc is saved below, so the
			// next start restores the live setup rather than the imported one. Closing is never
			// cancelled here.
			if (m_loggerFileLoaded)
			{
                StripChartControl.RecallTempConfig (m_TempDirectory + ExternalFileTempConfig);    
			}	
			if (StripChartControl.UnsavedData)
			{
				String message = "There is unsaved data in the display.";
				message += Environment.NewLine;
				message += "Would you like to save it before exiting the application?";

				if (MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					String temp = m_Preferences.DataFilePath + @"\" + DateTime.Now.ToString("MMM dd yyyy, hh_mm_ss.fff tt", DateTimeFormatInfo.InvariantInfo);
					StripChartControl.SaveData(temp);
				}
			}
			m_loggerFileLoaded = false;
			// This is the file OnLoad recalls when the LoadLastConfig preference is set.
			StripChartControl.SaveTempConfig (m_Preferences.ConfigurationFilePath + @"\Last.scc");

			// Close all auxiliary windows.

			if (m_MeasurementWindow != null)
			{
				m_MeasurementWindow.Close();
			}
			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.Close();
			}
			if (m_MarkersWindow != null)
			{
				m_MarkersWindow.Close();
			}
			// After the auxiliary windows close, focus moves to the first open form named
			// "mainForm", if there is one.
			FormCollection fc = Application.OpenForms;

			foreach (Form frm in fc)
			{
				string name = frm.Name;
				if (name == "mainForm")
				{
					frm.Focus();
					break;
				}
			}
		}

		private void channelConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_ChannelConfigEditor == null)
			{
				m_ChannelConfigEditor = new StripChartChannelConfigEditor(StripChartControl, this);
			}

            int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

            // After OK, scaling is reset for added channels. Ranges and alarm levels are refreshed
            // only for live acquisition with valid channels, since they come from the hardware
            // range info.
            if (m_ChannelConfigEditor.ShowDialog() == DialogResult.OK)
			{
                UpdateScalingParameters (priorNumChannels);
                if (StripChartControl.DataSource == DataSource.Internal)
                {
                    bool channelsValid = ((MccDaqConfig)StripChartControl.DaqSettings.Config).IsDaqChannelsValid();

                    if (channelsValid)
                    {
                        // Account for measured out of range on any currently acquiring waveforms
                        UpdateLaneRanges();

                        CheckAlarmLevels();
                    }
                }
                if (m_MeasurementWindow != null)
				{
					if (m_MeasurementWindow.Visible)
					{
						m_MeasurementWindow.NumberOfChannelsChanged(StripChartControl.channelGroup.NumberOfChannels);
					}
				}
                if (m_MarkersWindow != null)
                {
                    if (m_MarkersWindow.Visible)
                    {
                        m_MarkersWindow.InitMarkerWindow(StripChartControl.channelGroup.NumberOfChannels);
                    }
                }
            }
		}

		private void daqConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (StripChartControl.DaqSettings.IsConfigUserEditable)
			{
				int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

				// Only user-editable DAQ settings open a dialog. On OK, channels added beyond the
				// prior count get default units; for example, going from 4 to 6 channels sets
				// units on channels 4 and 5.
				if (StripChartControl.DaqSettings.ShowConfigDialog(this) == DialogResult.OK)
				{
                    UpdateScalingParameters (priorNumChannels);

                    // Account for measured out of range on any currently acquiring waveforms
                    UpdateLaneRanges();

                    CheckAlarmLevels();

                    if (StripChartControl.channelGroup.numberOfChannels > priorNumChannels)
                    {
                        SetDefaultUnits(priorNumChannels);
                    }
                }
			}
		}

		private void displayConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The display editor is created on first use and reused, so later openings show the
			// control's current settings.
			if (m_DisplayConfigEditor == null)
			{
				m_DisplayConfigEditor = new StripChartDisplayConfigEditor(StripChartControl, this);
			}
			m_DisplayConfigEditor.ShowDialog(); 
		}

		private void alarmConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The checks use the first cluster's Alpha, the number of detected devices, and
			// whether any channel's range is null.
			string channelSource = ((MccDaqConfig)StripChartControl.DaqSettings.Config).ConfigClusters[0].Alpha;
			
			int infoListCount = ((MccDaqConfig)StripChartControl.DaqSettings.Config).editor.DeviceInfoList.Count;
			RangeInfo rangeInfo = StripChartControl.GetRangeInfo();

			bool invalidRanges = false;
			for (int i = 0; i < rangeInfo.ranges.Length; i++)
			{
				if (rangeInfo.ranges[i] == null)
				{
					invalidRanges = true;
					break;
				}
			}
			// The first branch applies when devices exist but the first channel has no source,
			// even if some ranges are also null. In both warning branches, cancelling the hardware
			// dialog abandons the alarm settings entirely.
			if (infoListCount > 0 && channelSource == string.Empty)
			{
                String message = "There are no input channels selected in the Hardware Settings.";
				message += Environment.NewLine;
				message += "You must select hardware input channels before configuring alarms.";
				System.Windows.Forms.MessageBox.Show(message,
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

				if (StripChartControl.DaqSettings.ShowConfigDialog(this) == DialogResult.Cancel)
				{
					return;
				}
                UpdateScalingParameters (priorNumChannels);
                UpdateLaneRanges();
                CheckAlarmLevels();
            }
			else if (infoListCount == 0 || invalidRanges)
			{
				String message = "The DAQ Hardware settings do not match the hardware detected on your system.";
				message += Environment.NewLine;
				message += Environment.NewLine;
				message += "In order to configure alarms you will need a valid DAQ Hardware configuration.";
				message += Environment.NewLine;
                message += "Make sure your hardware is connected and that it is configured through InstaCal.";

				System.Windows.Forms.MessageBox.Show(message,
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

				if (StripChartControl.DaqSettings.ShowConfigDialog(this) == DialogResult.Cancel)
				{
					return;
				}
                UpdateScalingParameters (priorNumChannels);
                UpdateLaneRanges();
                CheckAlarmLevels();
            }

            // A new alarm editor is built on every call. Afterwards the alarms window is resized
            // to the control's alarm count.
            m_AlarmConfigEditor = new StripChartAlarmSettings(StripChartControl);
			m_AlarmConfigEditor.ShowDialog();

			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.NumberOfAlarmsChanged(StripChartControl.AlarmGroup.NumberOfAlarms);
			}
		}

		private void triggerConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult result = DialogResult.None;
			// Any result other than OK or Cancel reopens the trigger editor.
			while (result != DialogResult.OK && result != DialogResult.Cancel)
			{
				result = m_TriggerConfigEditor.ShowDialog();
			}
		}

		private void clearToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to clear the display", "Clear Display", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (m_loggerFileLoaded || StripChartControl.DataSource == DataSource.History)
				{
                    StripChartControl.RecallTempConfig(m_TempDirectory + ExternalFileTempConfig);    
				}
				// The timebase scale is kept across the Reset and put back afterwards, so clearing
				// does not change the zoom. If a file was loaded, the acquisition configuration is
				// recalled first.
				TimebaseScale savedTimeBase = StripChartControl.Timebase.Scale;
				StripChartControl.DataSource = DataSource.Internal;
				StripChartControl.ExecuteAction(Action.Reset);
				StripChartControl.Timebase.Scale = savedTimeBase;
				UpdateStatusMessage(string.Empty);
				EnableDaqSettingsMenuItems(true);
				EnableActionMenuItems(StripChartControl.Status);
				closeToolStripMenuItem.Enabled = false;
				playbackToolStripMenuItem.Enabled = false;
				EnableViewMenuItems(true);
				m_CurrentDataFile = string.Empty;
				m_loggerFileLoaded = false;
			}
		}

		private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// A null snapshot leaves the clipboard unchanged, with no message.
			Image image = StripChartControl.GetSnapshotImage();
			if (image != null)
			{
				Clipboard.SetImage(image);
			}
		}

		/// <summary>
		/// The auxiliary windows take their colors from the control, so each color change is passed
		/// on to every window that exists.
		/// </summary>
		private void stripChart1_BackColorChanged(object sender, EventArgs e)
		{
			if (m_MeasurementWindow != null)
			{
				m_MeasurementWindow.SetBackColor();
			}
			if (m_MarkersWindow != null)
			{
				m_MarkersWindow.SetBackColor();
			}
			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.SetBackColor();
			}
		}

		private void stripChart1_ForeColorChanged(object sender, EventArgs e)
		{
			if (m_MeasurementWindow != null)
			{
				m_MeasurementWindow.SetForeColor();
			}
			if (m_MarkersWindow != null)
			{
				m_MarkersWindow.SetForeColor();
			}
			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.SetForeColor();
			}
		}


		private void stripChart1_NumberOfChannelsChanged(object sender, RentaZa.TracerDAQ.Instruments.ValueChangedEventArgs e)
		{
			int numChannels = Convert.ToInt32(e.Value);
			if (m_MeasurementWindow != null)
			{
				m_MeasurementWindow.NumberOfChannelsChanged(numChannels);
			}
			if (m_MarkersWindow != null)
			{
				m_MarkersWindow.NumberOfChannelsChanged(numChannels);
			}
			// The DAQ count is recorded only while the source is Internal, so imports that resize
			// the channel group do not overwrite it. stripChart1_DataSourceChanged puts the count
			// back.
			if (m_CurrentDataSource == DataSource.Internal)
			{
				m_NumberOfDaqChannels = StripChartControl.ChannelGroup.NumberOfChannels;
			}

		}
		
		private void stripChart1_NumberOfAlarmsChanged(object sender, RentaZa.TracerDAQ.Instruments.ValueChangedEventArgs e)
		{
			int numAlarms = Convert.ToInt32(e.Value);

			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.NumberOfAlarmsChanged(numAlarms);
			}
		}

		/// <summary>
		/// Alarm, marker and measurement data are forwarded only while the matching show flag is
		/// set and its window exists.
		/// </summary>
		private void stripChart1_AlarmStateChanged(object sender, RentaZa.TracerDAQ.Instruments.AlarmEventArgs e)
		{
			if (m_ShowAlarms && m_AlarmsWindow != null)
			{
				m_AlarmsWindow.UpdateMeasurements(e.GetAlarmData());
			}
		}

		private void stripChart1_MarkerDataReady(object sender, RentaZa.TracerDAQ.Instruments.MeasureDataEventArgs e)
		{
			if (m_ShowMarkers && m_MarkersWindow != null)
			{
				m_MarkersWindow.UpdateMeasurements(e.GetMeasureData());
			}
		}

		private void stripChart1_MeasureDataReady(object sender, RentaZa.TracerDAQ.Instruments.MeasureDataEventArgs e)
		{
			if (m_ShowMeasurements && m_MeasurementWindow != null)
			{
				m_MeasurementWindow.UpdateMeasurements(e.GetMeasureData());
			}
		}

		/// <summary>
		/// Runs whenever Checked changes. Checking creates a new window owned by this form and
		/// returns focus to it; unchecking closes the window and drops it.
		/// </summary>
		private void measurementsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			if (measurementsToolStripMenuItem.Checked)
			{
				m_MeasurementWindow = new StripChartMeasurementWindow(StripChartControl, this);
				m_MeasurementWindow.Show(this);
				Focus();
			}
			else
			{
				if (m_MeasurementWindow != null)
				{
					m_MeasurementWindow.Close();
					m_MeasurementWindow = null;
				}
			}
		}

		/// <summary>
		/// The alarms window has no menu item: it follows the Alarms preference, opened and closed
		/// as the measurement and marker windows are.
		/// </summary>
		private void UpdateAlarmsWindow()
		{
			// Any existing alarms window is always closed first, so each call leaves either a
			// fresh window or none.
			if (m_AlarmsWindow != null)
			{
				m_AlarmsWindow.Close();
				m_AlarmsWindow = null;
			}
			if (m_ShowAlarms)
			{
				m_AlarmsWindow = new StripChartAlarmsWindow(StripChartControl, this);
				m_AlarmsWindow.Show(this);
				Focus();
			}
		}

		/// <summary>
		/// The items are not checked automatically on click: the handler flips the flag and then
		/// writes it to Checked, which raises CheckStateChanged to open or close the window.
		/// </summary>
		private void measurementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (measurementsToolStripMenuItem.Checked)
            {
                m_ShowMeasurements = false;
            }
            else
            {
                m_ShowMeasurements = true;
            }
            measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
        }

		private void markersToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
		{
			if (markersToolStripMenuItem.Checked)
			{
				m_MarkersWindow = new StripChartMarkersWindow(StripChartControl, this);
				m_MarkersWindow.Show(this);
				Focus();
			}
			else
			{
				if (m_MarkersWindow != null)
				{
					m_MarkersWindow.Close();
					m_MarkersWindow = null;
				}
			}
		}

		/// <summary>
		/// Flips the marker flag, and writing Checked then opens or closes the marker window.
		/// </summary>
		private void markersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (markersToolStripMenuItem.Checked)
			{
				m_ShowMarkers = false;
			}
			else
			{
				m_ShowMarkers = true;
			}
			markersToolStripMenuItem.Checked = m_ShowMarkers;
		}

		/// <summary>
		/// Pushes the flag to the control. The click handler sets m_DisplayAnnotations before
		/// changing Checked, so this reads the new value.
		/// </summary>
		private void annotationsToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
		{
			StripChartControl.DisplayAnnotations = m_DisplayAnnotations;
		}

		private void annotationsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (annotationsToolStripMenuItem.Checked)
			{
				m_DisplayAnnotations = false;
			}
			else
			{
				m_DisplayAnnotations = true;
			}
			annotationsToolStripMenuItem.Checked = m_DisplayAnnotations;
		}

        /// <summary>
        /// Flips the tool-tip flag and passes it straight to the DAQ config editor.
        /// </summary>
        private void toolTipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (toolTipsToolStripMenuItem.Checked)
            {
                m_ShowToolTips = false;
            }
            else
            {
                m_ShowToolTips = true;
            }
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips; 
            SetDaqEditorApplicationToolTips();
        }

        /// <summary>
        /// Start also serves as Resume, since the item's text turns to "&amp;Resume" while paused.
        /// </summary>
        private void daqStartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.Start);
		}

		private void daqStopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.Stop);
		}

		private void daqPauseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.Pause);
		}

		private void daqResumeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.Start);
		}

		private void playbackStartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Starting playback from Idle first switches the control into playback mode. From
			// Paused, the start item acts as Resume.
			if (StripChartControl.Status == Status.Idle && !StripChartControl.PlaybackMode)
			{
				StripChartControl.PlaybackMode = true;
			}
			StripChartControl.ExecuteAction(Action.PlaybackStart);
		}

		private void playbackStopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.PlaybackStop);
		}

		private void playbackPauseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.PlaybackPause);
		}

		private void playbackResumeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StripChartControl.ExecuteAction(Action.PlaybackStart);
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Show the about box.
			m_AboutForm = new AboutForm();
			m_AboutForm.ShowDialog();
			m_AboutForm.Close();
		}

		private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HelpManager.ShowHelp(this, @"/1-Strip_Chart/SC_Intro.htm");
		}

		/// <summary>
		/// Called when a window closes itself. Clearing the flag stops forwarding at once.
		/// ViewToolStrip_DropDownOpening later unchecks the menu item, which drops the window
		/// reference.
		/// </summary>
		public void MeasurementWindowClosing()
		{
			m_ShowMeasurements = false;
		}

		public void MarkerWindowClosing()
		{
			m_ShowMarkers = false;
		}

        public void UpdateTriggerMessage(String message)
        {
            triggerToolStripStatusLabel.Text = message;
        }

		public void UpdateStatusMessage(String message)
		{
			statusToolStripStatusLabel.Text = message;
		}

		/// <summary>
		/// Stores the four selections, turns measuring on for every current channel, and rebuilds
		/// an open measurement window so it shows the new set.
		/// </summary>
		public void ChangeMeasurementState(bool min, bool max, bool mean, bool currentValue)
		{
            m_Maximum = max; 
            m_Minimum = min;
            m_Mean = mean;
            m_CurrentValue = currentValue;

            for (int i = 0; i < StripChartControl.ChannelGroup.NumberOfChannels; i++)
			{ 
				StripChartControl.ChannelGroup.channel[i].Measure = true;
			}
			if (m_MeasurementWindow != null)
			{
				m_MeasurementWindow.Close();
				m_MeasurementWindow = new StripChartMeasurementWindow(StripChartControl, this);
				m_MeasurementWindow.Show();
				m_ShowMeasurements = true;
			}
		}

        internal bool MeasureMaximum        
		{
			get
			{
				return m_Maximum;
			}
		}
		internal bool MeasureMinimum
		{
			get
			{
				return m_Minimum;
			}
		}
		internal bool MeasureMean
		{
			get
			{
				return m_Mean;
			}
		}

        internal bool MeasureCurrentValue
        {
            get
            {
                return m_CurrentValue;
            }
        }

		internal StripChartPreferences Preferences
		{
			get
			{
				return m_Preferences;
			}
		}

        /// <summary>
        /// All code in the form reaches the chart through this property rather than through
        /// stripChart1 directly.
        /// </summary>
        public RentaZa.TracerDAQ.Instruments.StripChart StripChartControl
        {
            get
            {
                return this.stripChart1;
            }
        }

        public int MaxChannels
        {
            get
            {
                return this.m_MaxChannels;
            }
        }

        public StripChartTriggerConfigEditor TriggerConfigEditor
        {
            get
            {
                return m_TriggerConfigEditor;
            }
        }
        public StripChartChannelConfigEditor ChannelConfigEditor
        {
            get
            {
                return m_ChannelConfigEditor;
            }
        }
        public StripChartMeasurementWindow MeasurementWindow
        {
            get
            {
                return m_MeasurementWindow;
            }
        }
        public StripChartMarkersWindow MarkersWindow
        {
            get
            {
                return m_MarkersWindow;
            }
        }
        public bool ShowToolTips
        {
            get
            {
                return m_ShowToolTips;
            }
        }
        /// <summary>
        /// When MoveRelatedViews is set, moving or resizing this form asks each open auxiliary
        /// window to reposition itself.
        /// </summary>
        private void StripChart_LocationChanged(object sender, EventArgs e)
		{
			if (m_MoveRelatedViews)
			{
				// Move related views with this view.

				if (m_AlarmsWindow != null)
				{
					m_AlarmsWindow.SetLocation();
				}
				if (m_MeasurementWindow != null)
				{
					m_MeasurementWindow.SetLocation();
				}
				if (m_MarkersWindow != null)
				{
					m_MarkersWindow.SetLocation();
				}
			}
		}

		private void StripChartForm_SizeChanged(object sender, EventArgs e)
		{
			if (m_MoveRelatedViews)
			{
				// Move related views with this view.

				if (m_AlarmsWindow != null)
				{
					m_AlarmsWindow.SetLocation();
				}
				if (m_MeasurementWindow != null)
				{
					m_MeasurementWindow.SetLocation();
				}
				if (m_MarkersWindow != null)
				{
					m_MarkersWindow.SetLocation();
				}
			}
		}

		/// <summary>
		/// The new source is read from the event's TriggerSource property. Returning to Internal
		/// restores the channel count that live acquisition last used.
		/// </summary>
		private void stripChart1_DataSourceChanged(object sender, DataSourceChangedEventArgs e)
		{
			m_CurrentDataSource = e.TriggerSource;
			if (m_CurrentDataSource == DataSource.Internal)
			{
				StripChartControl.ChannelGroup.NumberOfChannels = m_NumberOfDaqChannels;
			}
		}

		/// <summary>
		/// DAQ settings are enabled only when the control is Idle and no file or import is loaded.
		/// Every other status, or loaded data, disables them.
		/// </summary>
		private void InstrumentStatusChanged(object sender, StatusEventArgs e)
		{
            // this handler sets the config menu access, and graph controls enabled state
			EnableActionMenuItems(e.Status);
			if (!m_loggerFileLoaded && e.Status == Status.Idle)
			{
				EnableDaqSettingsMenuItems(true);
			}
			else
			{
				EnableDaqSettingsMenuItems(false);
			}

            // notify the trigger editor
            if (m_TriggerConfigEditor != null)
                m_TriggerConfigEditor.StatusChanged(e);

            // At Idle, a timeout shows red text made of the trigger type's name followed by "
            // trigger timeout". Otherwise the status name is shown in black.
            if (e.Status == Status.Idle)
			{
				if (StripChartControl.timeoutOccurred)
				{
					statusToolStripStatusLabel.ForeColor = Color.Red;
					statusToolStripStatusLabel.Text = m_TriggerConfigEditor.CurrentPage.TriggerTypeName() + " trigger timeout";
				}
				else
				{
					statusToolStripStatusLabel.ForeColor = Color.Black;
					statusToolStripStatusLabel.Text = e.Status.ToString();
				}
			}
			else
			{
				statusToolStripStatusLabel.ForeColor = Color.Black;
				statusToolStripStatusLabel.Text = e.Status.ToString();
            }
		}

		private void InstrumentErrorOccurred(object sender, ErrorOccurredEventArgs e)
		{
			// Both error events from the control arrive here. The base exception is read as an
			// InstrumentException for its code, message and requested action.
			InstrumentException instEx = e.Exception.GetBaseException() as InstrumentException;
            string message = instEx.ErrorMessage ;

            // Error code 29 while ReduceScanRate is set gets the overrun message and opens the
            // trigger settings. The return skips all status handling below.
            if (StripChartControl.ReduceScanRate && instEx.ErrorCode == 29)
            {
                message = "A data overrun error occurred because the scan rate may be set too high.";
                message += Environment.NewLine;
                message += Environment.NewLine;
                message += "You will need to reduce the scan rate.";

				System.Windows.Forms.MessageBox.Show(message,
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				triggerConfigurationToolStripMenuItem.PerformClick();
                return;
            }
            else if (instEx.ErrorCode == 2004)
            {
                message = "The DAQ configuration settings contain invalid entries." ;
                message += Environment.NewLine;
                message += Environment.NewLine;
                message += "You will need to configure the hardware settings";
                message += Environment.NewLine;
                message += "before running the Stripchart.";
            }
            
			statusToolStripStatusLabel.ForeColor = Color.Red;
			// The DAQ-dialog action shows the message and opens the hardware dialog. On OK it
			// clears the status and runs the same refresh sequence as the Edit menu.
			if (instEx.ErrorAction == ErrorAction.ShowDaqConfigDialog)
			{
				statusToolStripStatusLabel.Text = daqConfigurationError;

                System.Windows.Forms.MessageBox.Show(message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                int priorNumChannels = StripChartControl.channelGroup.numberOfChannels;

                DialogResult result = StripChartControl.DaqSettings.ShowConfigDialog(this);
                if (result == DialogResult.OK)
                {
                    statusToolStripStatusLabel.Text = "";
                    // Propogate the scaling parameters from config model to the extension of
                    // the channel objects.
                    UpdateScalingParameters(priorNumChannels);

                    // Account for measured out of range on any currently acquiring waveforms
                    UpdateLaneRanges();

                    CheckAlarmLevels();
                }
			}
			else
			{
			    statusToolStripStatusLabel.Text = instEx.ErrorMessage;
			}

			// Check for the need to show error messages to the user
			if (instEx.ErrorAction == ErrorAction.ShowErrorDialog)
			{
				System.Windows.Forms.MessageBox.Show(instEx.ErrorMessage,
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}
        /// <summary>
        /// Example: formats {"csv", "txt"} give "history files
        /// (*.sch)|*.sch|(*.csv)|*.csv|(*.txt)|*.txt" and the list [sch, csv, txt], so FilterIndex
        /// 2 selects "csv".
        /// </summary>
        private string MakeFilterString(String[] fileFormats)
        {
            m_FileFormatList.Clear();

            String filterString = "history files (*.sch)|*.sch";
            m_FileFormatList.Add("sch");

            foreach (string fileFormat in fileFormats)
            {
                filterString += "|(*." + fileFormat + ")|*." + fileFormat;
                m_FileFormatList.Add(fileFormat);
            }
            return filterString;
        }

        /// <summary>
        /// Also clears the shared m_FileFormatList and leaves only "scc" in it. Save As rebuilds
        /// the list on each call to stay consistent.
        /// </summary>
        private string MakeConfigFilterString()
        {
            m_FileFormatList.Clear();

            String filterString = "configuration files (*.scc)|*.scc";
            m_FileFormatList.Add("scc");
            return filterString;
        }

		/// <summary>
		/// Wired to both DropDownOpening and MouseHover. Copy To Clipboard is enabled only under
		/// Professional and when the display is not showing a history file.
		/// </summary>
		private void editToolStripMenuItem_MouseHover(object sender, EventArgs e)
		{
            if (StripChartControl.DataSource != DataSource.History && Instrument.m_edition == Edition.Professional)
            {
                copyToClipboardToolStripMenuItem.Enabled = true;
            }
            else
            {
                copyToClipboardToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Wired to the View menu's DropDownOpening and MouseHover. Measurements are available only
        /// under Professional when not showing a history file.
        /// </summary>
        private void viewToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            if (StripChartControl.DataSource != DataSource.History && Instrument.m_edition == Edition.Professional)
            {
                measurementsToolStripMenuItem.Enabled = true;
            }
            else
            {
                measurementsToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Channel and display settings change only while the source is Internal. When called after
        /// a switch to History or External, those two items keep their previous state.
        /// </summary>
        private void EnableDaqSettingsMenuItems(bool enable)
		{
			dAQConfigurationToolStripMenuItem.Enabled = enable;
			triggerConfigurationToolStripMenuItem.Enabled = enable;
			alarmConfigurationToolStripMenuItem.Enabled = enable;

			if (StripChartControl.DataSource == DataSource.Internal)
			{
				channelConfigurationToolStripMenuItem.Enabled = enable;
				displayConfigurationToolStripMenuItem.Enabled = enable;
			}
		}

		/// <summary>
		/// Disabling also closes any open measurement window. Enabling only re-enables the menu
		/// item and opens nothing.
		/// </summary>
		private void EnableViewMenuItems(bool enable)
		{
			measurementsToolStripMenuItem.Enabled = enable;
			if (!enable)
			{
				if (m_MeasurementWindow != null)
				{
					m_MeasurementWindow.Close();
				}
			}

		}

		/// <summary>
		/// Playback mode, imported data and history files are governed by the playback items. Idle
		/// offers Start, Running offers Stop and Pause, and Paused relabels Start as Resume. For
		/// imported and history data the DAQ items are then forced off.
		/// </summary>
		private void EnableActionMenuItems(Status status)
		{
			if (StripChartControl.PlaybackMode || 
                StripChartControl.dataSource == DataSource.External ||
                StripChartControl.dataSource == DataSource.History)
			{
				if (status == Status.Idle)
				{
					daqToolStripMenuItem.Enabled = true;
					playbackToolStripMenuItem.Enabled = true;

					daqStartToolStripMenuItem.Enabled = true;
					daqStopToolStripMenuItem.Enabled = false;
					daqPauseToolStripMenuItem.Enabled = false;

					playbackStartToolStripMenuItem.Text = "&Start";
					playbackStartToolStripMenuItem.Enabled = true;
					playbackStopToolStripMenuItem.Enabled = false;
					playbackPauseToolStripMenuItem.Enabled = false;
				}
				else if (status == Status.Running)
				{
					daqToolStripMenuItem.Enabled = false;
					playbackToolStripMenuItem.Enabled = true;

					daqStartToolStripMenuItem.Enabled = false;
					daqStopToolStripMenuItem.Enabled = false;
					daqPauseToolStripMenuItem.Enabled = false;

					playbackStartToolStripMenuItem.Enabled = false;
					playbackStopToolStripMenuItem.Enabled = true;
					playbackPauseToolStripMenuItem.Enabled = true;
                }
				else if (status == Status.Paused)
				{
					daqToolStripMenuItem.Enabled = false;
					playbackToolStripMenuItem.Enabled = true;

					daqStartToolStripMenuItem.Enabled = false;
					daqStopToolStripMenuItem.Enabled = false;
					daqPauseToolStripMenuItem.Enabled = false;

					playbackStartToolStripMenuItem.Text = "&Resume";
					playbackStartToolStripMenuItem.Enabled = true;
					playbackStopToolStripMenuItem.Enabled = true;
					playbackPauseToolStripMenuItem.Enabled = false;

                }
                if (StripChartControl.dataSource == DataSource.External ||
                    StripChartControl.dataSource == DataSource.History)
                {
                    daqToolStripMenuItem.Enabled = false;
                    daqStartToolStripMenuItem.Enabled = false;
                    daqStopToolStripMenuItem.Enabled = false;
                    daqPauseToolStripMenuItem.Enabled = false;
                }

            }
            else
			{
				// Live acquisition mirrors the playback logic on the DAQ items. Playback is
				// available only at Idle. Statuses other than Idle, Running and Paused leave every
				// item as it was.
				if (status == Status.Idle)
				{
					daqToolStripMenuItem.Enabled = true;
					playbackToolStripMenuItem.Enabled = true;

					daqStartToolStripMenuItem.Text = "&Start";
					daqStartToolStripMenuItem.Enabled = true;
					daqStopToolStripMenuItem.Enabled = false;
					daqPauseToolStripMenuItem.Enabled = false;

					playbackStartToolStripMenuItem.Enabled = true;
					playbackStopToolStripMenuItem.Enabled = false;
					playbackPauseToolStripMenuItem.Enabled = false;
				}
				else if (status == Status.Running)
				{
					daqToolStripMenuItem.Enabled = true;
					playbackToolStripMenuItem.Enabled = false;

					daqStartToolStripMenuItem.Enabled = false;
					daqStopToolStripMenuItem.Enabled = true;
					daqPauseToolStripMenuItem.Enabled = true;

					playbackStartToolStripMenuItem.Enabled = false;
					playbackStopToolStripMenuItem.Enabled = false;
					playbackPauseToolStripMenuItem.Enabled = false;
                }
                else if (status == Status.Paused)
				{
					daqToolStripMenuItem.Enabled = true;
					playbackToolStripMenuItem.Enabled = false;

					daqStartToolStripMenuItem.Text = "&Resume";
					daqStartToolStripMenuItem.Enabled = true;
					daqStopToolStripMenuItem.Enabled = true;
					daqPauseToolStripMenuItem.Enabled = false;

					playbackStartToolStripMenuItem.Enabled = false;
					playbackStopToolStripMenuItem.Enabled = false;
					playbackPauseToolStripMenuItem.Enabled = false;
				}
			}
		}

        /// <summary>
        /// Copies the tool-tip flag into the config editor, whose setting decides whether the DAQ
        /// editor shows application tool tips.
        /// </summary>
        private void SetDaqEditorApplicationToolTips()
        {
            // get the tooltip property
            MccDaqConfig config = (MccDaqConfig)StripChartControl.DaqSettings.Config;
            MccDaqEditor configEditor = config.editor;

            // get property of the editor for setting the tooltip
            configEditor.showApplicationToolTips = m_ShowToolTips;
        }

		/// <summary>
		/// Builds and configures the chart before InitializeComponent. The default span of 30 s at
		/// 100 Hz means 3000 samples per channel. The edition-specific method then supplies
		/// channels, lanes, limits and event hookups.
		/// </summary>
		private void InitializeStripChart()
		{
            this.stripChart1 = new RentaZa.TracerDAQ.Instruments.StripChart();
            this.stripChart1.PopupOnError = false;
            this.stripChart1.BackColor = System.Drawing.Color.Ivory;
            this.stripChart1.ForeColor = System.Drawing.Color.Navy;
            this.stripChart1.ColorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Rainbow;
            this.stripChart1.Contrast = 0.55F;
            this.stripChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stripChart1.ExportEngine = new RentaZa.TracerDAQ.Instruments.ExportEngine(RentaZa.TracerDAQ.Instruments.Delimiter.Comma,
                "csv", null);
            // Two markers, both created with true and navy.
            this.stripChart1.MarkerGroup = new RentaZa.TracerDAQ.Instruments.MarkerGroup(new RentaZa.TracerDAQ.Instruments.Marker[] {
            new RentaZa.TracerDAQ.Instruments.Marker(true, System.Drawing.Color.Navy),
            new RentaZa.TracerDAQ.Instruments.Marker(true, System.Drawing.Color.Navy)});
            this.stripChart1.Location = new System.Drawing.Point(0, 0);
            this.stripChart1.Name = "stripChart1";
            this.stripChart1.ScanStartTime = System.DateTime.Now;
            this.stripChart1.ScanTimeSpan = 30F;
            this.stripChart1.ScanRate = 100F;
            this.stripChart1.SelectionTime = 5F;
            this.stripChart1.Size = new System.Drawing.Size(792, 549);
            this.stripChart1.TabIndex = 0;
            this.stripChart1.Timebase = new RentaZa.TracerDAQ.Instruments.Timebase(RentaZa.TracerDAQ.Instruments.TimebaseScale.To1sPerDiv);

            this.stripChart1.LoggerEnabled = false;

            if (Instrument.m_edition == Edition.Professional)
            {
                InitializePro();
            }
            else
            {
                InitializeStd();
            }

            this.Controls.Add(this.stripChart1);
        }

        /// <summary>
        /// Standard starts with 4 channels all drawn in Lane0, and a single fixed lane from -10 to
        /// 10. No handlers are attached for measurement data, alarm count or alarm state, so those
        /// windows receive nothing under this edition.
        /// </summary>
        private void InitializeStd()
        {
            this.stripChart1.ChannelGroup = new RentaZa.TracerDAQ.Instruments.ChannelGroup(4,
            new RentaZa.TracerDAQ.Instruments.Channel[] {
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL0", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane0,
                System.Drawing.Color.Red, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 0F, RentaZa.TracerDAQ.Instruments.Slope.Rising),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL1", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane0,
                System.Drawing.Color.Orange, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 1F, RentaZa.TracerDAQ.Instruments.Slope.Falling),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL2", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane0,
                System.Drawing.Color.Green, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 2F, RentaZa.TracerDAQ.Instruments.Slope.Rising),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL3", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane0,
                System.Drawing.Color.Blue, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 3F, RentaZa.TracerDAQ.Instruments.Slope.Falling)});
            this.stripChart1.LaneGroup = new RentaZa.TracerDAQ.Instruments.LaneGroup(1,
            new RentaZa.TracerDAQ.Instruments.Lane[] {
                new RentaZa.TracerDAQ.Instruments.Lane(string.Empty, new RentaZa.TracerDAQ.Instruments.Range(10F, -10F, RentaZa.TracerDAQ.Instruments.RangeStyle.Fixed))});
            this.stripChart1.MaxChannels = 8;
            this.stripChart1.MaxLanes = 2;

            this.stripChart1.DataSourceChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.DataSourceChangedEventArgs>(this.stripChart1_DataSourceChanged);
            this.stripChart1.NumberOfChannelsChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.ValueChangedEventArgs>(this.stripChart1_NumberOfChannelsChanged);
            this.stripChart1.MarkerDataReady += new System.EventHandler<RentaZa.TracerDAQ.Instruments.MeasureDataEventArgs>(this.stripChart1_MarkerDataReady);
            this.stripChart1.BackColorChanged += new System.EventHandler(this.stripChart1_BackColorChanged);
            this.stripChart1.ForeColorChanged += new System.EventHandler(this.stripChart1_ForeColorChanged);
			this.stripChart1.ErrorOccurred += new System.EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
			this.stripChart1.InstrumentErrorOccurred += new System.EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
			this.stripChart1.StatusChanged += new System.EventHandler<StatusEventArgs>(InstrumentStatusChanged);
		}
		
		/// <summary>
		/// Professional starts with 4 channels, each in its own lane (Lane0 to Lane3), with every
		/// lane fixed at -10 to 10. It adds the measurement and alarm event handlers that Standard
		/// leaves out.
		/// </summary>
		private void InitializePro()
        {
            this.stripChart1.ChannelGroup = new RentaZa.TracerDAQ.Instruments.ChannelGroup(4,
            new RentaZa.TracerDAQ.Instruments.Channel[] {
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL0", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane0,
                System.Drawing.Color.Red, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 0F, RentaZa.TracerDAQ.Instruments.Slope.Rising),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL1", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane1,
                System.Drawing.Color.Orange, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 1F, RentaZa.TracerDAQ.Instruments.Slope.Falling),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL2", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane2,
                System.Drawing.Color.Green, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 2F, RentaZa.TracerDAQ.Instruments.Slope.Rising),
                new RentaZa.TracerDAQ.Instruments.Channel("CHANNEL3", true, true, string.Empty, RentaZa.TracerDAQ.Instruments.Destination.Lane3,
                System.Drawing.Color.Blue, RentaZa.TracerDAQ.Instruments.PlotStyle.Solid, 3F, RentaZa.TracerDAQ.Instruments.Slope.Falling)});
            this.stripChart1.LaneGroup = new RentaZa.TracerDAQ.Instruments.LaneGroup(4,
            new RentaZa.TracerDAQ.Instruments.Lane[] {
                new RentaZa.TracerDAQ.Instruments.Lane(string.Empty, new RentaZa.TracerDAQ.Instruments.Range(10F, -10F, RentaZa.TracerDAQ.Instruments.RangeStyle.Fixed)),
                new RentaZa.TracerDAQ.Instruments.Lane(string.Empty, new RentaZa.TracerDAQ.Instruments.Range(10F, -10F, RentaZa.TracerDAQ.Instruments.RangeStyle.Fixed)),
                new RentaZa.TracerDAQ.Instruments.Lane(string.Empty, new RentaZa.TracerDAQ.Instruments.Range(10F, -10F, RentaZa.TracerDAQ.Instruments.RangeStyle.Fixed)),
                new RentaZa.TracerDAQ.Instruments.Lane(string.Empty, new RentaZa.TracerDAQ.Instruments.Range(10F, -10F, RentaZa.TracerDAQ.Instruments.RangeStyle.Fixed))});
            this.stripChart1.MaxChannels = 48;
            this.stripChart1.MaxLanes = 8;
            this.stripChart1.MeasureDataReady += new System.EventHandler<RentaZa.TracerDAQ.Instruments.MeasureDataEventArgs>(this.stripChart1_MeasureDataReady);
            this.stripChart1.NumberOfAlarmsChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.ValueChangedEventArgs>(this.stripChart1_NumberOfAlarmsChanged);
            this.stripChart1.DataSourceChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.DataSourceChangedEventArgs>(this.stripChart1_DataSourceChanged);
            this.stripChart1.NumberOfChannelsChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.ValueChangedEventArgs>(this.stripChart1_NumberOfChannelsChanged);
            this.stripChart1.MarkerDataReady += new System.EventHandler<RentaZa.TracerDAQ.Instruments.MeasureDataEventArgs>(this.stripChart1_MarkerDataReady);
            this.stripChart1.BackColorChanged += new System.EventHandler(this.stripChart1_BackColorChanged);
            this.stripChart1.AlarmStateChanged += new System.EventHandler<RentaZa.TracerDAQ.Instruments.AlarmEventArgs>(this.stripChart1_AlarmStateChanged);
            this.stripChart1.ForeColorChanged += new System.EventHandler(this.stripChart1_ForeColorChanged);
			this.stripChart1.ErrorOccurred += new System.EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
			this.stripChart1.InstrumentErrorOccurred += new System.EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
			this.stripChart1.StatusChanged += new System.EventHandler<StatusEventArgs>(InstrumentStatusChanged);
        }
		
		/// <summary>
		/// Save and Save As depend on data being present. While acquisition runs, every file and
		/// configuration item is disabled. With a history file shown, saving and loading
		/// configurations stays disabled.
		/// </summary>
		private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			if (StripChartControl.IsDataAvailable)
			{
                if (StripChartControl.DataSource == DataSource.Internal)
                {
                    saveToolStripMenuItem.Enabled = true;
                }
                saveAsToolStripMenuItem.Enabled = true;
			}
			else
			{
                saveToolStripMenuItem.Enabled = false;
				saveAsToolStripMenuItem.Enabled = false;
			}
			if (m_loggerFileLoaded)
			{
				closeToolStripMenuItem.Enabled = true;
			}
			if (StripChartControl.Status == Status.Running)
			{
                FileImportMenuItem.Enabled = false;
                newToolStripMenuItem.Enabled = false;
				openToolStripMenuItem.Enabled = false;
				saveToolStripMenuItem.Enabled = false;
				saveAsToolStripMenuItem.Enabled = false;

				saveConfigurationToolStripMenuItem.Enabled = false;
				loadConfigurationToolStripMenuItem.Enabled = false;
			}
			else
			{
                FileImportMenuItem.Enabled = true;
                newToolStripMenuItem.Enabled = true;
				openToolStripMenuItem.Enabled = true;
				saveToolStripMenuItem.Enabled = true;
				saveAsToolStripMenuItem.Enabled = true;

				if (StripChartControl.DataSource == DataSource.History)
				{
					saveConfigurationToolStripMenuItem.Enabled = false;
					loadConfigurationToolStripMenuItem.Enabled = false;
				}
				else
				{
					saveConfigurationToolStripMenuItem.Enabled = true;
					loadConfigurationToolStripMenuItem.Enabled = true;
				}
			}
		}

        /// <summary>
        /// Resets scaling to off, multiplier 1 and offset 0, only for channels from the previous
        /// count up to the current one. If the count shrank or did not change, nothing is touched;
        /// a channel whose tag is null is skipped.
        /// </summary>
        private void UpdateScalingParameters(int previousNumberOfChannels)
        {
            int currentNumberOfChannels = StripChartControl.channelGroup.numberOfChannels;

            if (previousNumberOfChannels != currentNumberOfChannels)
            {
                for (int j = previousNumberOfChannels; j < currentNumberOfChannels; j++)
                {
                    object extension = StripChartControl.channelGroup.GetChannel(j).extensionsTag;
                    PropertyExtensions property = (PropertyExtensions)extension;
                    if (property != null)
                    {
                        property.scalingParams.enabled = false;
                        property.scalingParams.multiplier = 1.0f;
                        property.scalingParams.offset = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every lane's limits from the hardware ranges of the channels routed to it,
        /// scaled as limit * multiplier + offset. In the ordinary case newMax tracks the lowest
        /// scaled lower limit and newMin the highest scaled upper limit. Example: channels at
        /// -10..10 and 0..5 scaled by 2 with offset 1 (giving 1..11) make the lane -10..11.
        /// </summary>
        private void UpdateLaneRanges()
		{
            RangeInfo rangeInfo = StripChartControl.GetRangeInfo();
            PropertyExtensions property = null;
            int laneCount = StripChartControl.LaneGroup.NumberOfLanes;
            float multiplier;
            float offset;
            string destination;
            bool rangesReversed = false;

            for (int lane = 0; lane < laneCount; lane++)
			{
				Lane currentLane = StripChartControl.LaneGroup.GetLane(lane);
				float newMax = Int32.MaxValue;
                float newMin = Int32.MinValue;
				int maxChannel = StripChartControl.ChannelGroup.NumberOfChannels;
				for (int chan = 0; chan < maxChannel; chan++)
				{
					Channel currentChannel = StripChartControl.ChannelGroup.GetChannel(chan);
                    object extension = currentChannel.extensionsTag;
                    if (extension is PropertyExtensions)
                    {
                        property = extension as PropertyExtensions;
                    }

					destination = currentChannel.Destination.ToString();
					Destination channelDestination = (Destination)Enum.Parse(typeof(Destination), destination);

					if (channelDestination.ToString() == "Lane" + lane.ToString())
					{
                        if (property != null && property.scalingParams != null && property.scalingParams.enabled)
                        {
                        	multiplier = property.scalingParams.multiplier;
                            offset = property.scalingParams.offset;
                        }
                        else
                        {
                            multiplier = 1.0f;
                            offset = 0;
                        }
                        float scaledMin = rangeInfo.ranges[chan].LowerLimit * multiplier + offset;
                        float scaledMax = rangeInfo.ranges[chan].UpperLimit * multiplier + offset;

                        // Discrete channels ranging 0..1 get some margin above and below.
                        if ((rangeInfo.ranges[chan].IsDiscrete) && (scaledMin == 0.0) && (scaledMax == 1.0))
                        {
                            scaledMin = -1;
                            scaledMax = 2;
                        }

                        // make note of any channel that wants to be plotted in reversed ranges
                        if (!rangesReversed)
                        {
                            rangesReversed = scaledMin > scaledMax;
                        }

                        // if the current lane and this channel both have ranges reversed...
                        if ((currentLane.Range.LowerLimit > currentLane.Range.UpperLimit) && scaledMin > scaledMax)
                        {
                            if (scaledMin > newMin)
                            {
                                newMax = scaledMin;
                            }
                            if (scaledMax < newMax)
                            {
                                newMin = scaledMax;
                            }
                        }
                        else if ((currentLane.Range.LowerLimit > currentLane.Range.UpperLimit) && rangesReversed)
                        {
                            if (scaledMin < newMin)
                            {
                                newMin = scaledMin;
                            }
                            if (scaledMax > newMax)
                            {
                                newMax = scaledMax;
                            }
                        }
						else
						{
							if (scaledMin < newMax)
							{
								newMax = scaledMin;
							}
							if (scaledMax > newMin)
							{
								newMin = scaledMax;
							}
						}
					}
				}

                // A lane with lower limit above upper limit keeps that reversed order: it gets
                // newMax as its lower limit and newMin as its upper. A normal lane always ends
                // with the smaller value as its lower limit.
                bool laneReversed = (currentLane.Range.LowerLimit > currentLane.Range.UpperLimit);
            
                // if we've got normally ranged values or if we've got reversed ranges on both
                // channel and lane...
                if (laneReversed == (newMax > newMin) || (laneReversed && (!(newMax > newMin))))
                {
                    currentLane.Range.LowerLimit = System.Convert.ToSingle(newMax);
                    currentLane.Range.UpperLimit = System.Convert.ToSingle(newMin);
                }
                else
                {
                    currentLane.Range.LowerLimit = System.Convert.ToSingle(newMin);
                    currentLane.Range.UpperLimit = System.Convert.ToSingle(newMax);
                }
			}
		}

        /// <summary>
        /// Professional only. The first pass moves each alarm level into its source channel's
        /// scaled range; for example, range -10..10 with multiplier 0.5 and offset 2 gives -3..7,
        /// so a level of 9 becomes 7. The second pass drops alarms whose source matches no
        /// channel's channelIndex, and a prompt follows either change.
        /// </summary>
        protected void CheckAlarmLevels()
        {
            float multiplier;
            float offset;
            RangeInfo rangeInfo;
            bool updateNeeded = false;
            Alarm currentAlarm;
            Channel currentChannel;

            if (Instrument.m_edition == Edition.Standard)
            {
                return;
            }
            else
            {
                rangeInfo = StripChartControl.GetRangeInfo();
            }
            int numAlarms = StripChartControl.AlarmGroup.NumberOfAlarms;
            int numChannels = StripChartControl.ChannelGroup.NumberOfChannels;
            PropertyExtensions property = null;
            object extension;

            // check the level against the scaled and ranged alarm
            for (int alarmIndex = 0; alarmIndex < numAlarms; alarmIndex++)
            {
                currentAlarm = StripChartControl.AlarmGroup.alarm[alarmIndex];
                float alevel = currentAlarm.Level;
                for (int chanIndex = 0; chanIndex < numChannels; chanIndex++)
                {
                    currentChannel = StripChartControl.ChannelGroup.channel[chanIndex];
                    extension = currentChannel.extensionsTag;
                    // The alarm's Source, cast to int, is used as the channel position for the
                    // range lookup.
                    if (chanIndex == (int)currentAlarm.Source)
                    {
                        if (extension is PropertyExtensions)
                        {
                            property = extension as PropertyExtensions;
                        }
                        if (property != null && property.scalingParams != null && property.scalingParams.enabled)
                        {
                            multiplier = property.scalingParams.multiplier;
                            offset = property.scalingParams.offset;
                        }
                        else
                        {
                            multiplier = 1.0f;
                            offset = 0;
                        }
                        float scaledMin = rangeInfo.ranges[chanIndex].LowerLimit * multiplier + offset;
                        float scaledMax = rangeInfo.ranges[chanIndex].UpperLimit * multiplier + offset;

                        if (alevel < scaledMin)
                        {
                            updateNeeded = true;
                            StripChartControl.AlarmGroup.alarm[alarmIndex].Level = scaledMin;
                        }
                        else if (alevel > scaledMax)
                        {
                            updateNeeded = true;
                            StripChartControl.AlarmGroup.alarm[alarmIndex].Level = scaledMax;
                        }
                    }
                }
            }

            // check for source deletion
            List<Int32> goodAlarms = new List<Int32>();
            List<Int32> badAlarms = new List<Int32>();
            int count = 0;
            bool channelRemoved;
            for (int alarmIndex = 0; alarmIndex < numAlarms; alarmIndex++)
            {
                int source = (int)StripChartControl.AlarmGroup.alarm[alarmIndex].Source;
                channelRemoved = true;
                for (int chanIndex = 0; chanIndex < StripChartControl.ChannelGroup.NumberOfChannels; chanIndex++)
                {
                    if (source == StripChartControl.ChannelGroup.channel[chanIndex].channelIndex)
                    {
                        channelRemoved = false;
                        count++;
                    }
                }
                if (channelRemoved)
                {
                    badAlarms.Add(alarmIndex);
                }
                else
                {
                    goodAlarms.Add(alarmIndex);
                }
            }
            
            // if some alarm sources were removed, move the remaining alarms to the front of the list
            if (badAlarms.Count > 0)
            {
                int i;
                for (i = 0; i < count ; i++)
                {
                    StripChartControl.AlarmGroup.alarm[i].Source = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Source;
                    StripChartControl.AlarmGroup.alarm[i].Condition = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Condition;
                    StripChartControl.AlarmGroup.alarm[i].Level = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Level;
                    StripChartControl.AlarmGroup.alarm[i].Color = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Color;
                    StripChartControl.AlarmGroup.alarm[i].Proximity = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Proximity;
                    StripChartControl.AlarmGroup.alarm[i].Latency = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Latency;
                    StripChartControl.AlarmGroup.alarm[i].Notification = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].Notification;
                    StripChartControl.AlarmGroup.alarm[i].AlarmOutput = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].AlarmOutput;
                    StripChartControl.AlarmGroup.alarm[i].WarningOutput = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].WarningOutput;
                    StripChartControl.AlarmGroup.alarm[i].DefaultOutput = StripChartControl.AlarmGroup.alarm[goodAlarms[i]].DefaultOutput;
                }
                StripChartControl.AlarmGroup.NumberOfAlarms = count;
				String message = "Some of the alarms have been removed because their source ";
				message += "is no longer listed in the hardware settings.";
				message += Environment.NewLine;
				message += Environment.NewLine;
				message += "Do you want to edit the Alarm Settings?";

				if (MessageBox.Show(message,
					Application.ProductName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					// Answering Yes opens the alarm settings through the same handler as the Edit
					// menu, including its hardware checks.
					alarmConfigurationToolStripMenuItem_Click(alarmConfigurationToolStripMenuItem, new EventArgs());
				}
			}
			// otherwise, if any alarm level had to be moved into the current range...
            else if (updateNeeded)
			{
				String message = "The alarm levels need to be updated based on the current hardware ranges and channel scaling.";
				message += Environment.NewLine;
				message += Environment.NewLine;
				message += "Do you want to edit the Alarm Settings?";
				if (MessageBox.Show(message,
					Application.ProductName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					alarmConfigurationToolStripMenuItem_Click(alarmConfigurationToolStripMenuItem, new EventArgs());
				}
			}
        }

        /// <summary>
        /// Resyncs the View menu on opening: annotations from the control, and the two window items
        /// from their flags. Changing those checks opens or closes the matching windows through
        /// their CheckStateChanged handlers.
        /// </summary>
        private void ViewToolStrip_DropDownOpening(object sender, EventArgs e)
		{
			m_DisplayAnnotations = StripChartControl.DisplayAnnotations;
			annotationsToolStripMenuItem.Checked = m_DisplayAnnotations;
			measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
			markersToolStripMenuItem.Checked = m_ShowMarkers;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Menu layout and wiring. The numbered save items start disabled until OnLoad enables
		/// them, and Close starts disabled. The Edit and View menus run their enabling handlers on
		/// both hover and drop-down opening.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartForm));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.user0ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user1ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user2ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user3ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user4ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user5ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user6ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.user7ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.namedConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.user0ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user1ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user2ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user3ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user4ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user5ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user6ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.user7ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.namedConfigurationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.FileImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataLoggerFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TextFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dAQConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.channelConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.triggerConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alarmConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.displayConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.markersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.measurementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.annotationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.daqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.daqStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.daqPauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.daqStopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.playbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.playbackStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.playbackPauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.playbackStopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.acquireIntervalTimer = new System.Windows.Forms.Timer(this.components);
			this.DelayStartTimer = new System.Windows.Forms.Timer(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.triggerToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.actionToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(792, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator6,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveConfigurationToolStripMenuItem,
            this.loadConfigurationToolStripMenuItem,
            this.toolStripSeparator2,
            this.FileImportMenuItem,
            this.toolStripSeparator3,
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripSeparator4,
            this.preferencesToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
			this.fileToolStripMenuItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fileToolStripMenuItem_MouseDown);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.newToolStripMenuItem.Text = "&New ...";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.openToolStripMenuItem.Text = "&Open ...";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Enabled = false;
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.closeToolStripMenuItem.Text = "&Close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(174, 6);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.saveToolStripMenuItem.Text = "&Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.saveAsToolStripMenuItem.Text = "Save &As ...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
			// 
			// saveConfigurationToolStripMenuItem
			// 
			this.saveConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.user0ToolStripMenuItem_Save,
            this.user1ToolStripMenuItem_Save,
            this.user2ToolStripMenuItem_Save,
            this.user3ToolStripMenuItem_Save,
            this.user4ToolStripMenuItem_Save,
            this.user5ToolStripMenuItem_Save,
            this.user6ToolStripMenuItem_Save,
            this.user7ToolStripMenuItem_Save,
            this.toolStripSeparator10,
            this.namedConfigurationToolStripMenuItem});
			this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
			this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.saveConfigurationToolStripMenuItem.Text = "Save &Configuration";
			// 
			// user0ToolStripMenuItem_Save
			// 
			this.user0ToolStripMenuItem_Save.Enabled = false;
			this.user0ToolStripMenuItem_Save.Name = "user0ToolStripMenuItem_Save";
			this.user0ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user0ToolStripMenuItem_Save.Text = "User&0";
			this.user0ToolStripMenuItem_Save.Click += new System.EventHandler(this.user0ToolStripMenuItem_Save_Click);
			// 
			// user1ToolStripMenuItem_Save
			// 
			this.user1ToolStripMenuItem_Save.Enabled = false;
			this.user1ToolStripMenuItem_Save.Name = "user1ToolStripMenuItem_Save";
			this.user1ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user1ToolStripMenuItem_Save.Text = "User&1";
			this.user1ToolStripMenuItem_Save.Click += new System.EventHandler(this.user1ToolStripMenuItem_Save_Click);
			// 
			// user2ToolStripMenuItem_Save
			// 
			this.user2ToolStripMenuItem_Save.Enabled = false;
			this.user2ToolStripMenuItem_Save.Name = "user2ToolStripMenuItem_Save";
			this.user2ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user2ToolStripMenuItem_Save.Text = "User&2";
			this.user2ToolStripMenuItem_Save.Click += new System.EventHandler(this.user2ToolStripMenuItem_Save_Click);
			// 
			// user3ToolStripMenuItem_Save
			// 
			this.user3ToolStripMenuItem_Save.Enabled = false;
			this.user3ToolStripMenuItem_Save.Name = "user3ToolStripMenuItem_Save";
			this.user3ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user3ToolStripMenuItem_Save.Text = "User&3";
			this.user3ToolStripMenuItem_Save.Click += new System.EventHandler(this.user3ToolStripMenuItem_Save_Click);
			// 
			// user4ToolStripMenuItem_Save
			// 
			this.user4ToolStripMenuItem_Save.Enabled = false;
			this.user4ToolStripMenuItem_Save.Name = "user4ToolStripMenuItem_Save";
			this.user4ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user4ToolStripMenuItem_Save.Text = "User&4";
			this.user4ToolStripMenuItem_Save.Click += new System.EventHandler(this.user4ToolStripMenuItem_Save_Click);
			// 
			// user5ToolStripMenuItem_Save
			// 
			this.user5ToolStripMenuItem_Save.Enabled = false;
			this.user5ToolStripMenuItem_Save.Name = "user5ToolStripMenuItem_Save";
			this.user5ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user5ToolStripMenuItem_Save.Text = "User&5";
			this.user5ToolStripMenuItem_Save.Click += new System.EventHandler(this.user5ToolStripMenuItem_Save_Click);
			// 
			// user6ToolStripMenuItem_Save
			// 
			this.user6ToolStripMenuItem_Save.Enabled = false;
			this.user6ToolStripMenuItem_Save.Name = "user6ToolStripMenuItem_Save";
			this.user6ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user6ToolStripMenuItem_Save.Text = "User&6";
			this.user6ToolStripMenuItem_Save.Click += new System.EventHandler(this.user6ToolStripMenuItem_Save_Click);
			// 
			// user7ToolStripMenuItem_Save
			// 
			this.user7ToolStripMenuItem_Save.Enabled = false;
			this.user7ToolStripMenuItem_Save.Name = "user7ToolStripMenuItem_Save";
			this.user7ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
			this.user7ToolStripMenuItem_Save.Text = "User&7";
			this.user7ToolStripMenuItem_Save.Click += new System.EventHandler(this.user7ToolStripMenuItem_Save_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(199, 6);
			// 
			// namedConfigurationToolStripMenuItem
			// 
			this.namedConfigurationToolStripMenuItem.Name = "namedConfigurationToolStripMenuItem";
			this.namedConfigurationToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.namedConfigurationToolStripMenuItem.Text = "&Named Configuration ...";
			this.namedConfigurationToolStripMenuItem.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Save_Click);
			// 
			// loadConfigurationToolStripMenuItem
			// 
			this.loadConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.user0ToolStripMenuItem_Load,
            this.user1ToolStripMenuItem_Load,
            this.user2ToolStripMenuItem_Load,
            this.user3ToolStripMenuItem_Load,
            this.user4ToolStripMenuItem_Load,
            this.user5ToolStripMenuItem_Load,
            this.user6ToolStripMenuItem_Load,
            this.user7ToolStripMenuItem_Load,
            this.toolStripSeparator12,
            this.namedConfigurationToolStripMenuItem1});
			this.loadConfigurationToolStripMenuItem.Name = "loadConfigurationToolStripMenuItem";
			this.loadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.loadConfigurationToolStripMenuItem.Text = "&Load Configuration";
			this.loadConfigurationToolStripMenuItem.MouseHover += new System.EventHandler(this.loadConfigurationToolStripMenuItem_MouseHover);
			// 
			// user0ToolStripMenuItem_Load
			// 
			this.user0ToolStripMenuItem_Load.Name = "user0ToolStripMenuItem_Load";
			this.user0ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user0ToolStripMenuItem_Load.Text = "User&0";
			this.user0ToolStripMenuItem_Load.Click += new System.EventHandler(this.user0ToolStripMenuItem_Load_Click);
			// 
			// user1ToolStripMenuItem_Load
			// 
			this.user1ToolStripMenuItem_Load.Name = "user1ToolStripMenuItem_Load";
			this.user1ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user1ToolStripMenuItem_Load.Text = "User&1";
			this.user1ToolStripMenuItem_Load.Click += new System.EventHandler(this.user1ToolStripMenuItem_Load_Click);
			// 
			// user2ToolStripMenuItem_Load
			// 
			this.user2ToolStripMenuItem_Load.Name = "user2ToolStripMenuItem_Load";
			this.user2ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user2ToolStripMenuItem_Load.Text = "User&2";
			this.user2ToolStripMenuItem_Load.Click += new System.EventHandler(this.user2ToolStripMenuItem_Load_Click);
			// 
			// user3ToolStripMenuItem_Load
			// 
			this.user3ToolStripMenuItem_Load.Name = "user3ToolStripMenuItem_Load";
			this.user3ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user3ToolStripMenuItem_Load.Text = "User&3";
			this.user3ToolStripMenuItem_Load.Click += new System.EventHandler(this.user3ToolStripMenuItem_Load_Click);
			// 
			// user4ToolStripMenuItem_Load
			// 
			this.user4ToolStripMenuItem_Load.Name = "user4ToolStripMenuItem_Load";
			this.user4ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user4ToolStripMenuItem_Load.Text = "User&4";
			this.user4ToolStripMenuItem_Load.Click += new System.EventHandler(this.user4ToolStripMenuItem_Load_Click);
			// 
			// user5ToolStripMenuItem_Load
			// 
			this.user5ToolStripMenuItem_Load.Name = "user5ToolStripMenuItem_Load";
			this.user5ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user5ToolStripMenuItem_Load.Text = "User&5";
			this.user5ToolStripMenuItem_Load.Click += new System.EventHandler(this.user5ToolStripMenuItem_Load_Click);
			// 
			// user6ToolStripMenuItem_Load
			// 
			this.user6ToolStripMenuItem_Load.Name = "user6ToolStripMenuItem_Load";
			this.user6ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user6ToolStripMenuItem_Load.Text = "User&6";
			this.user6ToolStripMenuItem_Load.Click += new System.EventHandler(this.user6ToolStripMenuItem_Load_Click);
			// 
			// user7ToolStripMenuItem_Load
			// 
			this.user7ToolStripMenuItem_Load.Name = "user7ToolStripMenuItem_Load";
			this.user7ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
			this.user7ToolStripMenuItem_Load.Text = "User&7";
			this.user7ToolStripMenuItem_Load.Click += new System.EventHandler(this.user7ToolStripMenuItem_Load_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(199, 6);
			// 
			// namedConfigurationToolStripMenuItem1
			// 
			this.namedConfigurationToolStripMenuItem1.Name = "namedConfigurationToolStripMenuItem1";
			this.namedConfigurationToolStripMenuItem1.Size = new System.Drawing.Size(202, 22);
			this.namedConfigurationToolStripMenuItem1.Text = "&Named Configuration ...";
			this.namedConfigurationToolStripMenuItem1.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Load_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(174, 6);
			// 
			// FileImportMenuItem
			// 
			this.FileImportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataLoggerFileMenuItem,
            this.TextFileMenuItem});
			this.FileImportMenuItem.Name = "FileImportMenuItem";
			this.FileImportMenuItem.Size = new System.Drawing.Size(177, 22);
			this.FileImportMenuItem.Text = "&Import";
			// 
			// dataLoggerFileMenuItem
			// 
			this.dataLoggerFileMenuItem.Name = "dataLoggerFileMenuItem";
			this.dataLoggerFileMenuItem.Size = new System.Drawing.Size(170, 22);
			this.dataLoggerFileMenuItem.Text = "Data &Logger File";
			this.dataLoggerFileMenuItem.Click += new System.EventHandler(this.importBinaryFileToolStripMenuItem_Click);
			// 
			// TextFileMenuItem
			// 
			this.TextFileMenuItem.Name = "TextFileMenuItem";
			this.TextFileMenuItem.Size = new System.Drawing.Size(170, 22);
			this.TextFileMenuItem.Text = "&Text File (.txt, .csv)";
			this.TextFileMenuItem.Click += new System.EventHandler(this.importCsvFileToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(174, 6);
			// 
			// printPreviewToolStripMenuItem
			// 
			this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.printPreviewToolStripMenuItem.Text = "Print Pre&view ...";
			this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
			// 
			// printToolStripMenuItem
			// 
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.printToolStripMenuItem.Text = "&Print ...";
			this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(174, 6);
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.preferencesToolStripMenuItem.Text = "Pre&ferences ...";
			this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(174, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dAQConfigurationToolStripMenuItem,
            this.channelConfigurationToolStripMenuItem,
            this.triggerConfigurationToolStripMenuItem,
            this.alarmConfigurationToolStripMenuItem,
            this.displayConfigurationToolStripMenuItem,
            this.toolStripSeparator7,
            this.copyToClipboardToolStripMenuItem,
            this.toolStripSeparator11,
            this.clearToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			this.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editToolStripMenuItem_MouseHover);
			this.editToolStripMenuItem.MouseHover += new System.EventHandler(this.editToolStripMenuItem_MouseHover);
			// 
			// dAQConfigurationToolStripMenuItem
			// 
			this.dAQConfigurationToolStripMenuItem.Name = "dAQConfigurationToolStripMenuItem";
			this.dAQConfigurationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.dAQConfigurationToolStripMenuItem.Text = "DAQ &Hardware Settings ...";
			this.dAQConfigurationToolStripMenuItem.Click += new System.EventHandler(this.daqConfigurationToolStripMenuItem_Click);
			// 
			// channelConfigurationToolStripMenuItem
			// 
			this.channelConfigurationToolStripMenuItem.Name = "channelConfigurationToolStripMenuItem";
			this.channelConfigurationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.channelConfigurationToolStripMenuItem.Text = "&Channel Settings ...";
			this.channelConfigurationToolStripMenuItem.Click += new System.EventHandler(this.channelConfigurationToolStripMenuItem_Click);
			// 
			// triggerConfigurationToolStripMenuItem
			// 
			this.triggerConfigurationToolStripMenuItem.Name = "triggerConfigurationToolStripMenuItem";
			this.triggerConfigurationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.triggerConfigurationToolStripMenuItem.Text = "&Scan Rate/Trigger Settings ...";
			this.triggerConfigurationToolStripMenuItem.Click += new System.EventHandler(this.triggerConfigurationToolStripMenuItem_Click);
			// 
			// alarmConfigurationToolStripMenuItem
			// 
			this.alarmConfigurationToolStripMenuItem.Name = "alarmConfigurationToolStripMenuItem";
			this.alarmConfigurationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.alarmConfigurationToolStripMenuItem.Text = "&Alarm Settings ...";
			this.alarmConfigurationToolStripMenuItem.Click += new System.EventHandler(this.alarmConfigurationToolStripMenuItem_Click);
			// 
			// displayConfigurationToolStripMenuItem
			// 
			this.displayConfigurationToolStripMenuItem.Name = "displayConfigurationToolStripMenuItem";
			this.displayConfigurationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.displayConfigurationToolStripMenuItem.Text = "&Display Settings ...";
			this.displayConfigurationToolStripMenuItem.Click += new System.EventHandler(this.displayConfigurationToolStripMenuItem_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(222, 6);
			// 
			// copyToClipboardToolStripMenuItem
			// 
			this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
			this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.copyToClipboardToolStripMenuItem.Text = "Cop&y To Clipboard";
			this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(222, 6);
			// 
			// clearToolStripMenuItem
			// 
			this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
			this.clearToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			this.clearToolStripMenuItem.Text = "C&lear Display";
			this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markersToolStripMenuItem,
            this.measurementsToolStripMenuItem,
            this.toolStripSeparator9,
            this.annotationsToolStripMenuItem,
            this.toolTipsToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.viewToolStripMenuItem.Text = "&View";
			this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.ViewToolStrip_DropDownOpening);
			this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_MouseHover);
			this.viewToolStripMenuItem.MouseHover += new System.EventHandler(this.viewToolStripMenuItem_MouseHover);
			// 
			// markersToolStripMenuItem
			// 
			this.markersToolStripMenuItem.Name = "markersToolStripMenuItem";
			this.markersToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.markersToolStripMenuItem.Text = "Marker &Values";
			this.markersToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.markersToolStripMenuItem_CheckStateChanged);
			this.markersToolStripMenuItem.Click += new System.EventHandler(this.markersToolStripMenuItem_Click);
			// 
			// measurementsToolStripMenuItem
			// 
			this.measurementsToolStripMenuItem.Name = "measurementsToolStripMenuItem";
			this.measurementsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.measurementsToolStripMenuItem.Text = "&Measurements";
			this.measurementsToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.measurementsToolStripMenuItem_CheckedChanged);
			this.measurementsToolStripMenuItem.Click += new System.EventHandler(this.measurementsToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(149, 6);
			// 
			// annotationsToolStripMenuItem
			// 
			this.annotationsToolStripMenuItem.Name = "annotationsToolStripMenuItem";
			this.annotationsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.annotationsToolStripMenuItem.Text = "Annotations";
			this.annotationsToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.annotationsToolStripMenuItem_CheckStateChanged);
			this.annotationsToolStripMenuItem.Click += new System.EventHandler(this.annotationsToolStripMenuItem_Click);
			// 
			// toolTipsToolStripMenuItem
			// 
			this.toolTipsToolStripMenuItem.Name = "toolTipsToolStripMenuItem";
			this.toolTipsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.toolTipsToolStripMenuItem.Text = "&Tool Tips";
			this.toolTipsToolStripMenuItem.Click += new System.EventHandler(this.toolTipsToolStripMenuItem_Click);
			// 
			// actionToolStripMenuItem
			// 
			this.actionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.daqToolStripMenuItem,
            this.playbackToolStripMenuItem});
			this.actionToolStripMenuItem.Name = "actionToolStripMenuItem";
			this.actionToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
			this.actionToolStripMenuItem.Text = "&Action";
			// 
			// daqToolStripMenuItem
			// 
			this.daqToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.daqStartToolStripMenuItem,
            this.daqPauseToolStripMenuItem,
            this.daqStopToolStripMenuItem});
			this.daqToolStripMenuItem.Name = "daqToolStripMenuItem";
			this.daqToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.daqToolStripMenuItem.Text = "&Daq";
			// 
			// daqStartToolStripMenuItem
			// 
			this.daqStartToolStripMenuItem.Name = "daqStartToolStripMenuItem";
			this.daqStartToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.daqStartToolStripMenuItem.Text = "&Start";
			this.daqStartToolStripMenuItem.Click += new System.EventHandler(this.daqStartToolStripMenuItem_Click);
			// 
			// daqPauseToolStripMenuItem
			// 
			this.daqPauseToolStripMenuItem.Name = "daqPauseToolStripMenuItem";
			this.daqPauseToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.daqPauseToolStripMenuItem.Text = "&Pause";
			this.daqPauseToolStripMenuItem.Click += new System.EventHandler(this.daqPauseToolStripMenuItem_Click);
			// 
			// daqStopToolStripMenuItem
			// 
			this.daqStopToolStripMenuItem.Name = "daqStopToolStripMenuItem";
			this.daqStopToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.daqStopToolStripMenuItem.Text = "S&top";
			this.daqStopToolStripMenuItem.Click += new System.EventHandler(this.daqStopToolStripMenuItem_Click);
			// 
			// playbackToolStripMenuItem
			// 
			this.playbackToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playbackStartToolStripMenuItem,
            this.playbackPauseToolStripMenuItem,
            this.playbackStopToolStripMenuItem});
			this.playbackToolStripMenuItem.Name = "playbackToolStripMenuItem";
			this.playbackToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.playbackToolStripMenuItem.Text = "&Playback";
			// 
			// playbackStartToolStripMenuItem
			// 
			this.playbackStartToolStripMenuItem.Name = "playbackStartToolStripMenuItem";
			this.playbackStartToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.playbackStartToolStripMenuItem.Text = "&Start";
			this.playbackStartToolStripMenuItem.Click += new System.EventHandler(this.playbackStartToolStripMenuItem_Click);
			// 
			// playbackPauseToolStripMenuItem
			// 
			this.playbackPauseToolStripMenuItem.Name = "playbackPauseToolStripMenuItem";
			this.playbackPauseToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.playbackPauseToolStripMenuItem.Text = "&Pause";
			this.playbackPauseToolStripMenuItem.Click += new System.EventHandler(this.playbackPauseToolStripMenuItem_Click);
			// 
			// playbackStopToolStripMenuItem
			// 
			this.playbackStopToolStripMenuItem.Name = "playbackStopToolStripMenuItem";
			this.playbackStopToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
			this.playbackStopToolStripMenuItem.Text = "S&top";
			this.playbackStopToolStripMenuItem.Click += new System.EventHandler(this.playbackStopToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsToolStripMenuItem,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// helpTopicsToolStripMenuItem
			// 
			this.helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
			this.helpTopicsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.helpTopicsToolStripMenuItem.Text = "&Help Topics";
			this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.aboutToolStripMenuItem.Text = "&About TracerDAQ";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// DelayStartTimer
			// 
			this.DelayStartTimer.Interval = 10;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.triggerToolStripStatusLabel,
            this.statusToolStripStatusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 549);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(792, 24);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.Stretch = false;
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// triggerToolStripStatusLabel
			// 
			this.triggerToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.triggerToolStripStatusLabel.Name = "triggerToolStripStatusLabel";
			this.triggerToolStripStatusLabel.Size = new System.Drawing.Size(154, 19);
			this.triggerToolStripStatusLabel.Text = "triggerToolStripStatusLabel";
			// 
			// statusToolStripStatusLabel
			// 
			this.statusToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
			this.statusToolStripStatusLabel.Size = new System.Drawing.Size(623, 19);
			this.statusToolStripStatusLabel.Spring = true;
			this.statusToolStripStatusLabel.Text = "statusToolStripStatusLabel";
			// 
			// StripChartForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "StripChartForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Strip Chart";
			this.SizeChanged += new System.EventHandler(this.StripChartForm_SizeChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StripChart_FormClosing);
			this.LocationChanged += new System.EventHandler(this.StripChart_LocationChanged);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
	}
}
