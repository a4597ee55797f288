/*
 * Hosts an oscilloscope instrument control in a window and turns menu commands into calls on it:
 * starting and stopping acquisition, opening and saving history or exported data, saving and
 * recalling configurations, printing and copying snapshots, and opening editor dialogs. The
 * constructor builds the control for the current edition before the designer menus exist. OnLoad
 * then applies stored preferences and may recall the last configuration. A temp configuration file
 * ties the steps together: the live setup is saved to it before a history file is shown, and it is
 * recalled on Close and when the form closes. Status and error events from the control drive which
 * menu items are enabled and what the status bar shows, and a measurement window is kept in step
 * with the control's colours, channel count, location and measurement data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using System.IO;
using System.ComponentModel;
using Action = RentaZa.TracerDAQ.Instruments.Action;
using Orientation = RentaZa.TracerDAQ.Instruments.Orientation;

namespace TracerDAQ.Applications
{
    public class OscilloscopeForm : Form
    {
        #region CONSTANTS

        /// <summary>
        /// Bare file name of the live setup snapshot taken when a history file is opened. It is
        /// joined to m_TempDirectory by openToolStripMenuItem_Click, closeToolStripMenuItem_Click
        /// and OscilloscopeForm_FormClosing, so all three reach the same file.
        /// </summary>
        internal const string ExternalFileTempConfig = "ExtFileTempConfig.tmp";
        /// <summary>
        /// Status bar text shown by InstrumentErrorOccurred while it opens the DAQ settings dialog;
        /// a successful dialog clears it again.
        /// </summary>
        protected const string daqConfigurationError = "DAQ settings are invalid";
        /// <summary>
        /// Number of User slots checked in loadConfigurationToolStripMenuItem_MouseHover. The
        /// switch there handles only the indexes 0 to 7, so a different value must come with
        /// matching menu items and cases.
        /// </summary>
        private const int m_NumberOfConfigurations = 8;

        #endregion

        #region PROTECTED FIELDS

        /// <summary>
        /// The three editor dialogs are created on first use and then kept, so each keeps its state
        /// between openings.
        /// </summary>
        private OscilliscopeChannelConfigEditor m_ChannelConfigEditor;
        private StripChartDisplayConfigEditor m_DisplayConfigEditor;
        private OscilloscopeTriggerConfigEditor m_TriggerConfigEditor;
        /// <summary>
        /// Null while no measurement window is open; every handler that forwards to the window
        /// checks for null first.
        /// </summary>
        private OscilloscopeMeasurementWindow m_MeasurementWindow;

        private AboutForm m_AboutForm;

        /// <summary>
        /// When set, moving or resizing this form also repositions the measurement window.
        /// </summary>
        private bool m_MoveRelatedViews;
        private bool m_ShowToolTips;
        /// <summary>
        /// Must be true for MeasureDataReady events to reach the window; it is toggled by the
        /// Measurements menu and by MeasurementWindowClosing.
        /// </summary>
        private bool m_ShowMeasurements;
        /// <summary>
        /// The six measurement flags are copied from preferences in OnLoad and
        /// preferencesToolStripMenuItem_Click, can be replaced by ChangeMeasurementState, and are
        /// exposed through the Measure properties.
        /// </summary>
        private bool m_Maximum;
        private bool m_Minimum;
        private bool m_Mean;
        private bool m_Frequency;
        private bool m_PeakToPeak;
        private bool m_Rms;
        private int m_Precision;

        private OscilloscopePreferences m_Preferences;
        /// <summary>
        /// Holds the control's ConfigId as it stands when OnLoad runs; the save and load slot
        /// handlers later change the control's ConfigId directly.
        /// </summary>
        private ConfigId m_ConfigId;

        /// <summary>
        /// The four file dialogs are created on first use and then reused, so their folder and file
        /// name carry over between uses.
        /// </summary>
        private OpenFileDialog m_OpenFileDlg;
        private SaveFileDialog m_SaveFileDlg;
        private OpenFileDialog m_OpenConfigFileDlg;
        private SaveFileDialog m_SaveConfigFileDlg;
        /// <summary>
        /// Holds the file extension for each filter in the save dialog in order, so FilterIndex
        /// minus one picks the chosen format. MakeFilterString and MakeConfigFilterString both
        /// clear and refill this one list.
        /// </summary>
        private List<string> m_FileFormatList;

        /// <summary>
        /// Snapshot taken just before printing; pd_PrintPage draws this field because the print
        /// event carries no image of its own.
        /// </summary>
        private Image m_TheImage;
        /// <summary>
        /// Target of Save. It is empty until a history file is opened or Save As succeeds, and
        /// Close empties it again.
        /// </summary>
        private string m_CurrentDataFile;
        /// <summary>
        /// TEMP folder with a trailing backslash, or c:\ when TEMP is unset.
        /// </summary>
        private string m_TempDirectory;

        #endregion

        #region PUBLIC FIELDS

        /// <summary>
        /// Kept in a field as well as passed to the control, so the form holds its own reference to
        /// the module for its whole life.
        /// </summary>
        private OscilloscopeApplicatonConigModule m_CustomConfigModuleDelegate;

        /// <summary>
        /// Smaller of the channels the hardware reports and the edition's channel limit; OnLoad
        /// applies it only when it is above zero.
        /// </summary>
        public int m_MaxChannels;
        /// <summary>
        /// Sample limit for each channel by edition, fixed when the form is constructed.
        /// </summary>
        public int m_MaxSamplesPerChannel;

        #endregion

        #region PUBLIC CONSTRUCTORS

        /// <summary>
        /// For the installed products querries the edition and constructs the form
        /// with the specified edition.
        /// </summary>
        /// <param name="edition"></param>
        public OscilloscopeForm(Edition edition)
        {
            // The edition is stored before InitializeOscilloscope because that method picks the
            // Standard or Professional channel set from it.
            Instrument.m_edition = edition;
            // oscilloscope1 is added to Controls before InitializeComponent adds the menu and
            // status strips. WinForms docks later-added controls first, so the strips take their
            // edges and the Fill-docked oscilloscope gets the space that remains.
            InitializeOscilloscope();
            InitializeComponent();

            m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null)
            {
                // With TEMP unset, the temp configuration is written to the root of drive C.
                m_TempDirectory = "c:";
            }
            m_TempDirectory = m_TempDirectory + "\\";

            m_Preferences = new OscilloscopePreferences(this);
            m_FileFormatList = new List<string>();
            // Hardware range is queried once here; for example, 8 reported analog inputs on a
            // Professional build (limit 4) give m_MaxChannels = 4, while 0 inputs give 0 and
            // OnLoad then leaves the channel count alone.
            RangeInfo rangeInfo = this.oscilloscope1.GetRangeInfo();
            int maxChan = rangeInfo.numberOfAiChannels;
            m_MaxChannels = Math.Min(maxChan, this.oscilloscope1.MaxChannels);

            if (Instrument.m_edition == Edition.Professional)
            {
                m_MaxSamplesPerChannel = 1000000;
            }
            else
            {
                m_MaxSamplesPerChannel = 100000;
            }
            //set up custom configuration module
            m_CustomConfigModuleDelegate = new OscilloscopeApplicatonConigModule(this);
            // Gives the control the custom configuration module that was built with a reference to
            // this form.
            this.oscilloscope1.CustomConfigModule = m_CustomConfigModuleDelegate;

            // Acquisition starts on channel 0 with auto trigger until a recalled configuration or
            // the trigger editor changes it.
            this.oscilloscope1.TriggerSource = TriggerSource.Channel0;
            this.oscilloscope1.ChannelGroup.GetChannel(0).triggerMode = TriggerMode.Auto;
        }

        #endregion

        #region  PROTECTED METHODS

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Captures the control's ConfigId before preferences or a recalled configuration are
            // applied.
            m_ConfigId = oscilloscope1.ConfigId;

            // The designer creates all eight save slots disabled; they are enabled here once the
            // form has loaded.
            user0ToolStripMenuItem_Save.Enabled = true;
            user1ToolStripMenuItem_Save.Enabled = true;
            user2ToolStripMenuItem_Save.Enabled = true;
            user3ToolStripMenuItem_Save.Enabled = true;
            user4ToolStripMenuItem_Save.Enabled = true;
            user5ToolStripMenuItem_Save.Enabled = true;
            user6ToolStripMenuItem_Save.Enabled = true;
            user7ToolStripMenuItem_Save.Enabled = true;

            // Folders and CSV precision come from preferences so that configuration, export and
            // history files resolve under the user's chosen paths;
            // preferencesToolStripMenuItem_Click repeats this after the dialog.
            oscilloscope1.ConfigFolder = m_Preferences.ConfigurationFilePath;
            oscilloscope1.ExportFolder = m_Preferences.DataFilePath;
            oscilloscope1.HistoryFolder = m_Preferences.DataFilePath;
            oscilloscope1.CsvDataPrecision = m_Preferences.Precision;

            // The control's channel limit and its channel count are both brought down or up to
            // m_MaxChannels. The count is written only when it differs, so no change event fires
            // when it already matches.
            if (m_MaxChannels > 0)
            {
                oscilloscope1.MaxChannels = m_MaxChannels;
                if (oscilloscope1.ChannelGroup.NumberOfChannels != m_MaxChannels)
                {
                    oscilloscope1.ChannelGroup.NumberOfChannels = m_MaxChannels;
                }
            }

            m_MoveRelatedViews = m_Preferences.MoveRelatedViews;
            m_ShowToolTips = m_Preferences.ShowToolTips;
            m_ShowMeasurements = m_Preferences.ShowMeasurements;
            m_Maximum = m_Preferences.Maximum;
            m_Minimum = m_Preferences.Minimum;
            m_Mean = m_Preferences.Mean;
            m_Frequency = m_Preferences.Frequency;
            m_PeakToPeak = m_Preferences.PeakToPeak;
            m_Rms = m_Preferences.RMS;

            measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;

            // Subscribed here rather than in InitializeOscilloscope, so timebase warnings start
            // only once the form has loaded.
            oscilloscope1.GenericChange += new EventHandler(oscilloscope1_GenericChange);

            // Designer hosting skips the recall so that design mode never reads Last.osc from
            // disk.
            if (m_Preferences.LoadLastConfig && !DesignMode)
            {
                string fileName = m_Preferences.ConfigurationFilePath + "\\Last.osc";
                // A missing or zero-length Last.osc is skipped, so a truncated save never reaches
                // RecallTempConfig.
                if (File.Exists(fileName))
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi.Length > 0)
                    {
                        oscilloscope1.RecallTempConfig(fileName);
                    }
                }
                // The title names Last.osc whenever the preference is on, whether or not a file
                // was recalled.
                this.Text = "Oscilloscope - Last.osc configuration";
            }
            else
            {
                this.Text = "Oscilloscope - Default configuration";
            }

            startToolStripMenuItem.Enabled = true;
            stopToolStripMenuItem.Enabled = false;
            // Status bar starts with the trigger source that oscilloscope1_GenericChange keeps up
            // to date afterwards.
            UpdateTriggerMessage("Trigger Source:  " + oscilloscope1.TriggerSource.ToString());
            SetDaqEditorApplicationToolTips();
            statusToolStripStatusLabel.Text = String.Empty;

            //sets the forms active control to the instrument panel so no data point will be selected by default
            foreach (Control c in oscilloscope1.Controls)
            {
                if (c is InstrumentPanel)
                {
                    this.ActiveControl = c;
                    break; //leaves the loops as soon as the panel is found
                }
            }
        }

        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Save and Save As are first set from whether the control holds data; the Running
            // check below may override them.
            if (oscilloscope1.IsDataAvailable)
            {
                saveToolStripMenuItem.Enabled = true;
                saveAsToolStripMenuItem.Enabled = true;
            }
            else
            {
                saveToolStripMenuItem.Enabled = false;
                saveAsToolStripMenuItem.Enabled = false;
            }

            // While acquiring, file and configuration commands are all disabled so that nothing
            // swaps data or setup under a running scan.
            if (oscilloscope1.Status == Status.Running)
            {
                newToolStripMenuItem.Enabled = false;
                openToolStripMenuItem.Enabled = false;
                saveToolStripMenuItem.Enabled = false;
                saveAsToolStripMenuItem.Enabled = false;
                saveConfigurationToolStripMenuItem.Enabled = false;
                loadConfigurationToolStripMenuItem.Enabled = false;
            }
            else
            {
                newToolStripMenuItem.Enabled = true;
                openToolStripMenuItem.Enabled = true;
                saveToolStripMenuItem.Enabled = true;
                saveAsToolStripMenuItem.Enabled = true;

                // In History mode the control shows recorded data, so configuration save and load
                // are blocked until Close recalls the live setup.
                if (oscilloscope1.DataSource == DataSource.History)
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
        /// Each Load slot is enabled only if User&lt;i&gt;.osc exists in the configuration folder
        /// and is not empty. The check runs on every hover, so slots saved since the last hover
        /// appear.
        /// </summary>
        private void loadConfigurationToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            bool isFile;
            string fileName;

            for (int i = 0; i < m_NumberOfConfigurations; i++)
            {
                // Path of slot i, for example the configuration folder followed by \User3.osc for
                // i = 3; this is the same name SaveUserConfig checks before writing slot 3.
                fileName = m_Preferences.ConfigurationFilePath + "\\User" + i + ".osc";
                if (File.Exists(fileName))
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi.Length > 0)
                    {
                        isFile = true;
                    }
                    else
                    {
                        isFile = false;
                    }
                }
                else
                {
                    isFile = false;
                }

                // Maps the loop index to the menu item of the same slot number; any index outside
                // 0 to 7 matches no case and is ignored.
                switch (i)
                {
                    case 0:
                        user0ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 1:
                        user1ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 2:
                        user2ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 3:
                        user3ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 4:
                        user4ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 5:
                        user5ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 6:
                        user6ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                    case 7:
                        user7ToolStripMenuItem_Load.Enabled = isFile;
                        break;
                }
            }
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // New either restores Last.osc, when that preference is set and the file exists with
            // data, or rebuilds the default look and channels.
            if (m_Preferences.LoadLastConfig)
            {
                string fileName = m_Preferences.ConfigurationFilePath + "\\Last.osc";
                if (File.Exists(fileName))
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi.Length > 0)
                    {
                        oscilloscope1.RecallTempConfig(fileName);
                    }
                }
            }
            else
            {
                // These defaults repeat the values set in InitializeOscilloscope and InitializePro
                // or InitializeStd, so changes to the startup look belong in both places.
                oscilloscope1.BackColor = Color.Black;
                oscilloscope1.ForeColor = Color.Aqua;
                oscilloscope1.ColorScheme = ColorScheme.DeepSea;
                oscilloscope1.Contrast = 0.7F;
                oscilloscope1.MarkerGroup = new MarkerGroup(
                    new Marker(true, Color.Aqua, Orientation.Vertical),
                    new Marker(true, Color.Aqua, Orientation.Vertical));

                // Professional builds get four fresh channels. Other editions keep their channels
                // but get a new DAQ setting with three empty clusters and the same filter as
                // InitializeStd.
                if (Instrument.m_edition == Edition.Professional)
                {
                    oscilloscope1.ChannelGroup = new ChannelGroup(
                        new Channel("CHANNEL0", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                        new Channel("CHANNEL1", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                        new Channel("CHANNEL2", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                        new Channel("CHANNEL3", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1));
                }
                else
                {
                    oscilloscope1.DaqSettings = new DaqSettings(new MccDaqConfig("Analog In Only", new ConfigCluster("", "", ""),
                                                                                                   new ConfigCluster("", "", ""),
                                                                                                   new ConfigCluster("", "", "")),
                                                                new DaqFilter(true, false, false, false, false, false, false, true));
                }
            }

            //Reset the instrument  
            oscilloscope1.ExecuteAction(Action.Reset);            
            // After the reset the control is put back on live input, which also leaves History
            // mode if a history file was being shown.
            oscilloscope1.DataSource = DataSource.Internal;
            // The DAQ settings dialog opens at once so that a new session starts with the user
            // choosing hardware.
            if (oscilloscope1.DaqSettings.IsConfigUserEditable)
            {
                oscilloscope1.DaqSettings.ShowConfigDialog(this);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts in the preferred data folder once; RestoreDirectory false lets
            // later openings start where the user last browsed.
            if (m_OpenFileDlg == null)
            {
                m_OpenFileDlg = new OpenFileDialog();
                m_OpenFileDlg.InitialDirectory = m_Preferences.DataFilePath;
                m_OpenFileDlg.Filter = "history files (*.osh)|*.osh";
                m_OpenFileDlg.FilterIndex = 1;
                m_OpenFileDlg.RestoreDirectory = false;
            }

            // The previous choice is cleared so the dialog never offers the last history file by
            // default.
            m_OpenFileDlg.FileName = "";

            if (m_OpenFileDlg.ShowDialog() == DialogResult.OK)
            {
                // The live setup is saved to the temp file before the data source switches to
                // History. Close and FormClosing recall it from there, so this save must come
                // before the history file is loaded, and a second history file keeps it.
                if (oscilloscope1.DataSource != DataSource.History)
                    oscilloscope1.SaveTempConfig(m_TempDirectory + ExternalFileTempConfig);
                // The source is kept so that a failed open can put the control back on it.
                DataSource prevSource = oscilloscope1.DataSource;
                oscilloscope1.DataSource = DataSource.History;
                m_CurrentDataFile = m_OpenFileDlg.FileName;
                oscilloscope1.HistoryFile = m_CurrentDataFile;

                // An empty HistoryFile after the assignment is treated as a failed open: the
                // earlier source is restored and the menus are not changed.
                if (oscilloscope1.HistoryFile != "")
                {
                    closeToolStripMenuItem.Enabled = true;
                    // With a history file shown, DAQ and view items are disabled and the Action
                    // items follow the current status; closeToolStripMenuItem_Click reverses this.
                    EnableDaqSettingsMenuItems(false);
                    EnableViewMenuItems(false);
                    EnableActionMenuItems(oscilloscope1.Status);
                }
                else
                {
                    oscilloscope1.DataSource = prevSource;
                }
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close is disabled again so that it is offered only while a history file is open.
            closeToolStripMenuItem.Enabled = false;
            if (oscilloscope1.DataSource == DataSource.History)
            {
                // Only in History mode is the live setup recalled from the temp file that
                // openToolStripMenuItem_Click wrote.
                oscilloscope1.RecallTempConfig(m_TempDirectory + ExternalFileTempConfig);
            }
            // Clearing the current file makes the next Save go through Save As.
            m_CurrentDataFile = string.Empty;
            oscilloscope1.ExecuteAction(Action.Reset);
            EnableDaqSettingsMenuItems(true);
            EnableViewMenuItems(true);
            EnableActionMenuItems(oscilloscope1.Status);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no file known yet, Save behaves as Save As, which also records the chosen file
            // for later saves.
            if ((m_CurrentDataFile == null) || (m_CurrentDataFile == string.Empty))
            {
                saveAsToolStripMenuItem_Click(sender, e);
                return;
            }
            oscilloscope1.SaveData(m_CurrentDataFile);
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export engine's formats are read on every call, so the filter string and
            // m_FileFormatList are rebuilt before each showing and stay in step.
            string[] fileFormats = oscilloscope1.ExportEngine.GetFileFormats();

            if (m_SaveFileDlg == null)
            {
                m_SaveFileDlg = new SaveFileDialog();
                m_SaveFileDlg.InitialDirectory = m_Preferences.DataFilePath;
                m_SaveFileDlg.FilterIndex = 1;
                m_SaveFileDlg.RestoreDirectory = false;
            }
            // The filter is assigned on every call, after the config dialogs may have refilled
            // m_FileFormatList, so the index lookup below always matches this filter.
            m_SaveFileDlg.Filter = MakeFilterString(fileFormats);

            if (m_SaveFileDlg.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is one-based. With formats {csv, txt} the list is [osh, csv, txt],
                // so FilterIndex 2 selects csv.
                string format = m_FileFormatList[m_SaveFileDlg.FilterIndex - 1];

                // The native history format goes through SaveData; every other extension is passed
                // to ExportData together with that extension.
                if (format == "osh")
                {
                    oscilloscope1.SaveData(m_SaveFileDlg.FileName);
                }
                else
                {
                    oscilloscope1.ExportData(m_SaveFileDlg.FileName, format);
                }
                m_CurrentDataFile = m_SaveFileDlg.FileName;
            }
        }

        /// <summary>
        /// Prompts the user for replacement if filename already exists
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool IsOkToWrite(string fileName)
        {
            // Returns true when the file does not exist or the user answers Yes; only a No answer
            // blocks the write.
            bool okToWrite = true;

            if (File.Exists(fileName))
            {
                DialogResult result = MessageBox.Show(
                    "File " + fileName + " already exists.\n\nDo you want to replace it?",
                    "Configuration File Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                {
                    okToWrite = false;
                }
            }

            return okToWrite;
        }

        /// <summary>
        /// Method to save configuration file
        /// </summary>
        /// <param name="configId"></param>
        private void SaveUserConfig(ConfigId configId)
        {
            // The control's ConfigId is set before the SaveConfig action, and the overwrite check
            // uses the same slot name, for example ConfigFolder\User3.osc for ConfigId.User3.
            oscilloscope1.ConfigId = configId;
            string fileName = oscilloscope1.ConfigFolder + "\\" + configId + ".osc";
            if (IsOkToWrite(fileName))
            {
                oscilloscope1.ExecuteAction(Action.SaveConfig);
                // The title is updated only when the save went ahead; declining the overwrite
                // leaves the title unchanged.
                this.Text = "Oscilloscope - " + oscilloscope1.ConfigId.ToString() + " configuration";
            }

        }

        private void user0ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            // Each of the eight save handlers passes its own slot to SaveUserConfig.
            SaveUserConfig(ConfigId.User0);
        }

        private void user1ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User1);
        }

        private void user2ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User2);
        }

        private void user3ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User3);
        }

        private void user4ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User4);
        }

        private void user5ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User5);
        }

        private void user6ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User6);
        }

        private void user7ToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            SaveUserConfig(ConfigId.User7);
        }

        private void namedConfigToolStripMenuItem_Save_Click(object sender, EventArgs e)
        {
            if (m_SaveConfigFileDlg == null)
            {
                m_SaveConfigFileDlg = new SaveFileDialog();
                m_SaveConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                // MakeConfigFilterString also clears and refills m_FileFormatList; Save As
                // rebuilds that list before its own lookup, so the two never mix.
                m_SaveConfigFileDlg.Filter = MakeConfigFilterString();
                m_SaveConfigFileDlg.FilterIndex = 1;
                m_SaveConfigFileDlg.RestoreDirectory = false;
            }

            if (m_SaveConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Named configurations use SaveTempConfig with the chosen path instead of the
                // slot-based SaveConfig action.
                oscilloscope1.SaveTempConfig(m_SaveConfigFileDlg.FileName);
                // Keeps only the text after the last backslash for the title; for example a path
                // ending in \bench.osc gives bench.osc, and a name with no backslash gives -1 + 1
                // = 0 and stays whole.
                int indexOfLast = m_SaveConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string fileName = m_SaveConfigFileDlg.FileName.Remove(0, indexOfLast);
                this.Text = "Oscilloscope - " + fileName + " configuration";
            }
        }

        /// <summary>
        /// Method to Load configuration file
        /// </summary>
        /// <param name="configId"></param>
        private void LoadUserConfig(ConfigId configId)
        {
            // ConfigId is set first because RecallConfig acts on the control's current ConfigId.
            oscilloscope1.ConfigId = configId;
            oscilloscope1.ExecuteAction(Action.RecallConfig);
            this.Text = "Oscilloscope - " + oscilloscope1.ConfigId.ToString() + " configuration";
        }

        private void user0ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            // Each of the eight load handlers passes its own slot to LoadUserConfig; the hover
            // handler enables only slots whose file exists with data.
            LoadUserConfig(ConfigId.User0);
        }

        private void user1ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User1);
        }

        private void user2ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User2);
        }

        private void user3ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User3);
        }

        private void user4ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User4);
        }

        private void user5ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User5);
        }

        private void user6ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User6);
        }

        private void user7ToolStripMenuItem_Load_Click(object sender, EventArgs e)
        {
            LoadUserConfig(ConfigId.User7);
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

            if (m_OpenConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                // The title is built by the same last-backslash trim used by the named save.
                oscilloscope1.RecallTempConfig(m_OpenConfigFileDlg.FileName);
                int indexOfLast = m_OpenConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string fileName = m_OpenConfigFileDlg.FileName.Remove(0, indexOfLast);
                this.Text = "Oscilloscope - " + fileName + " configuration";
            }
        }

        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is applied when the dialog is cancelled.
            if (m_Preferences.ShowDialog() == DialogResult.OK)
            {
                oscilloscope1.ConfigFolder = m_Preferences.ConfigurationFilePath;
                oscilloscope1.ExportFolder = m_Preferences.DataFilePath;
                oscilloscope1.HistoryFolder = m_Preferences.DataFilePath;
                oscilloscope1.CsvDataPrecision = m_Preferences.Precision;

                // Local copies of the preferences are refreshed so the Measure properties and
                // handlers see the new values at once.
                m_MoveRelatedViews = m_Preferences.MoveRelatedViews;
                m_ShowToolTips = m_Preferences.ShowToolTips;
                m_ShowMeasurements = m_Preferences.ShowMeasurements;
                m_Maximum = m_Preferences.Maximum;
                m_Minimum = m_Preferences.Minimum;
                m_Mean = m_Preferences.Mean;
                m_Frequency = m_Preferences.Frequency;
                m_PeakToPeak = m_Preferences.PeakToPeak;
                m_Rms = m_Preferences.RMS;

                measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
                toolTipsToolStripMenuItem.Checked = m_ShowToolTips;

                // The measurement window is rebuilt only when the preferences report a measurement
                // change. The last two arguments are the fields just copied from the same
                // preferences, so they hold the same values.
                if (m_Preferences.MeasurementStateChanged)
                {
                    ChangeMeasurementState(
                        m_Preferences.Minimum,
                        m_Preferences.Maximum,
                        m_Preferences.Mean,
                        m_Preferences.Frequency,
                        m_PeakToPeak,
                        m_Rms);
                }

                // The tool tip preference is pushed to the DAQ editor again because the dialog may
                // have changed it.
                SetDaqEditorApplicationToolTips();
            }
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The snapshot must be stored in m_TheImage before printing, because pd_PrintPage
            // draws from that field.
            m_TheImage = oscilloscope1.GetSnapshotImage();
            if (m_TheImage == null)
            {
                MessageBox.Show(
                   "Unable to print Oscilloscpe view",
                    "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            PrintDocument theDoc = new PrintDocument();
            theDoc.DocumentName = "Oscilloscpe";
            theDoc.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            // Pages are set to landscape, and the preview dialog's OK leads to a real print of the
            // same document.
            theDoc.DefaultPageSettings.Landscape = true;
            PrintPreviewDialog dlg = new PrintPreviewDialog();
            dlg.Document = theDoc;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                theDoc.Print();
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Printing takes a fresh snapshot, so it shows the display as it is when Print is
            // chosen.
            m_TheImage = oscilloscope1.GetSnapshotImage();
            if (m_TheImage == null)
            {
                MessageBox.Show(
                   "Unable to print Oscilloscpe view",
                    "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            PrintDocument theDoc = new PrintDocument();
            theDoc.DocumentName = "Oscilloscpe";
            theDoc.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            theDoc.DefaultPageSettings.Landscape = true;
            PrintDialog dlg = new PrintDialog();
            dlg.Document = theDoc;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                theDoc.Print();
            }
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // The image is scaled into the page margins. HasMorePages is never set, so each print
            // job is a single page.
            ev.Graphics.DrawImage(m_TheImage, ev.MarginBounds);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OscilloscopeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The live setup is recalled before Last.osc is written, so Last.osc holds the
            // hardware setup rather than one loaded with a history file.
            if (oscilloscope1.DataSource == DataSource.History)
            {
                oscilloscope1.RecallTempConfig(m_TempDirectory + ExternalFileTempConfig);
            }
            oscilloscope1.SaveTempConfig(m_Preferences.ConfigurationFilePath + "\\Last.osc");
            if (m_MeasurementWindow != null)
            {
                m_MeasurementWindow.Close();
            }

            // After closing, focus is handed to the open form named mainForm, if there is one.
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
                // The editor gets the control and this form when first created; later openings
                // reuse it.
                m_ChannelConfigEditor = new OscilliscopeChannelConfigEditor(oscilloscope1, this);
            }
            m_ChannelConfigEditor.ShowDialog();
        }

        private void dAQConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (oscilloscope1.DaqSettings.IsConfigUserEditable)
            {
                // The trigger and unit checks run only when the user confirms the DAQ dialog with
                // OK.
                if (oscilloscope1.DaqSettings.ShowConfigDialog(this) == DialogResult.OK)
                {
                    bool resetTrigger = false;
                    MccDaqConfig config = oscilloscope1.DaqSettings.Config as MccDaqConfig;
                    // Walks every cluster, including those past the channel count; only channel
                    // clusters can force the trigger reset or set units.
                    for (int i = 0; i < config.ConfigClusters.Length; i++)
                    {
                        ConfigCluster item = config.ConfigClusters[i];

                        //If more than one hardware device and external trigger, 
                        //set the trigger to channel 0, since this is only allowed
                        //when only one hardware device.
                        if (i > 0 && (i < oscilloscope1.ChannelGroup.NumberOfChannels) &&
                            (item.Alpha != config.ConfigClusters[i - 1].Alpha) &&
                            oscilloscope1.TriggerSource == TriggerSource.External)
                        {
                            resetTrigger = true;
                            string message = "External trigger can only be selected when only one hardware device";
                            message += Environment.NewLine;
                            message += "is configured in the DAQ Settings and will be reset to Channel 0.";
                            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        MccDaq.ResourceType type = MccDaq.ResourceType.None;
                        // A cluster with an empty Alpha stays ResourceType.None and gets no units.
                        if (item.Alpha != string.Empty)
                        {
                            type = GetChannelType(item.Beta);
                        }

                        // Clusters past the channel count, such as the trigger's, have no channel.
                        if (type == MccDaq.ResourceType.AiChannel && i < oscilloscope1.ChannelGroup.NumberOfChannels)
                        {
                            oscilloscope1.ChannelGroup.channel[i].Units = "V";
                        }

                        // Once set, resetTrigger stays true, so the trigger is forced back to
                        // Channel 0 on this and every later pass of the loop.
                        if (resetTrigger)
                            oscilloscope1.TriggerSource = TriggerSource.Channel0;
                    }
                }
            }
        }

        private MccDaq.ResourceType GetChannelType(string channelString)
        {
            // Tests run in this order and the first match wins, so a string that contains both Ai
            // and Di is treated as AiChannel. Contains is case-sensitive, and a string with none
            // of the four parts gives None.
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
            return MccDaq.ResourceType.None;
        }

        private void displayConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_DisplayConfigEditor == null)
            {
                // The display editor is created on first use and reused on later openings.
                m_DisplayConfigEditor = new StripChartDisplayConfigEditor(oscilloscope1, this);
            }
            m_DisplayConfigEditor.ShowDialog();
        }

        private void triggerConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_TriggerConfigEditor == null)
            {
                m_TriggerConfigEditor = new OscilloscopeTriggerConfigEditor(oscilloscope1, this);
            }
            // Unlike the other editors, the trigger editor is shown with this form as its owner.
            m_TriggerConfigEditor.ShowDialog(this);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(
                "Are you sure you want to clear the display",
                "Clear Display", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // The timebase scale is read before Reset and written back after it, so clearing
                // the display keeps the user's scale whatever Reset does to it.
                TimebaseScale scale = oscilloscope1.Timebase.Scale;
                oscilloscope1.ExecuteAction(Action.Reset);
                oscilloscope1.Timebase.Scale = scale;
            }
        }

        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When no snapshot is available the clipboard is left untouched and nothing is shown.
            Image image = oscilloscope1.GetSnapshotImage();
            if (image != null)
            {
                Clipboard.SetImage(image);
            }
        }

        private void measurementsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Every check creates a new window owned by this form. Unchecking closes the window
            // and clears the reference, so the null checks elsewhere fail until the next check.
            if (measurementsToolStripMenuItem.Checked)
            {
                m_MeasurementWindow = new OscilloscopeMeasurementWindow(oscilloscope1, this);
                m_MeasurementWindow.Show(this);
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
        /// The menu item does not check itself on click; this handler flips m_ShowMeasurements and
        /// writes it to Checked, which raises CheckedChanged only when the value actually changes.
        /// </summary>
        private void measurementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_ShowMeasurements)
            {
                m_ShowMeasurements = false;
            }
            else
            {
                m_ShowMeasurements = true;
            }
            measurementsToolStripMenuItem.Checked = m_ShowMeasurements;
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            oscilloscope1.ExecuteAction(Action.Reset);
        }

        private void toolTipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Here the current Checked state decides the new value. The flag and the check mark
            // are set together, and the DAQ editor is told at once.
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

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Start and Stop only send the action; the menus change later through
            // InstrumentStatusChanged.
            oscilloscope1.ExecuteAction(Action.Start);
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            oscilloscope1.ExecuteAction(Action.Stop);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new About form is created for each showing and closed once the modal dialog
            // returns.
            m_AboutForm = new AboutForm();
            m_AboutForm.ShowDialog();
            m_AboutForm.Close();
        }

        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpManager.ShowHelp(this, "/2-Oscilloscope/os_Intro.htm");
        }
        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// The properties below give read-only access to state kept by this form. The Measure flags
        /// come from OnLoad, the preferences dialog or ChangeMeasurementState.
        /// </summary>
        internal OscilloscopePreferences Preferences
        {
            get { return m_Preferences; }
        }

        internal bool MeasureMaximum
        {
            get { return m_Maximum; }
        }

        internal bool MeasureMinimum
        {
            get { return m_Minimum; }
        }

        internal bool MeasureMean
        {
            get { return m_Mean; }
        }

        public bool MeasureFrequency
        {
            get { return m_Frequency; }
        }

        internal bool MeasurePeakToPeak
        {
            get { return m_PeakToPeak; }
        }

        internal bool MeasureRms
        {
            get { return m_Rms; }
        }

        /// <summary>
        /// Exposes the hosted control so other classes can reach the instrument directly.
        /// </summary>
        public Oscilloscope OscilloscopeControl
        {
            get { return oscilloscope1; }
        }

        /// <summary>
        /// Null whenever no measurement window is open.
        /// </summary>
        public OscilloscopeMeasurementWindow MeasurementWindow
        {
            get { return m_MeasurementWindow; }
        }

        public bool ShowToolTips
        {
            get { return m_ShowToolTips; }
        }

        #endregion

        #region PRIVATE METHODS

        private string MakeFilterString(string[] fileFormats)
        {
            // Builds one filter pair per format after the native history entry. For formats {csv}:
            // history files (*.osh)|*.osh|(*.csv)|*.csv, with m_FileFormatList becoming [osh,
            // csv].
            string filterString = "";

            m_FileFormatList.Clear();

            filterString = "history files (*.osh)|*.osh";
            m_FileFormatList.Add("osh");

            foreach (string s in fileFormats)
            {
                filterString += "|(*." + s + ")|*." + s;
                m_FileFormatList.Add(s);
            }
            return filterString;
        }

        private void EnableActionMenuItems(Status status)
        {
            // Idle in History mode disables both actions, because recorded data cannot be
            // acquired. Idle with live input offers Start, and Running offers only Stop. Any other
            // status leaves both items as they were.
            if (status == Status.Idle)
            {
                if (oscilloscope1.DataSource == DataSource.History)
                {
                    startToolStripMenuItem.Enabled = false;
                    stopToolStripMenuItem.Enabled = false;
                }
                else
                {
                    startToolStripMenuItem.Enabled = true;
                    stopToolStripMenuItem.Enabled = false;
                }
            }
            else if (status == Status.Running)
            {
                startToolStripMenuItem.Enabled = false;
                stopToolStripMenuItem.Enabled = true;
            }
        }

        private void EnableDaqSettingsMenuItems(bool enable)
        {
            // DAQ and trigger items always follow the flag. Channel and display items change only
            // while the source is Internal, and calls made in any other mode leave them as they
            // were.
            dAQConfigurationToolStripMenuItem.Enabled = enable;
            triggerConfigurationToolStripMenuItem.Enabled = enable;
            if (oscilloscope1.DataSource == DataSource.Internal)
            {
                channelConfigurationToolStripMenuItem.Enabled = enable;
                displayConfigurationToolStripMenuItem.Enabled = enable;
            }
        }

        private void EnableViewMenuItems(bool enable)
        {
            measurementsToolStripMenuItem.Enabled = enable;
            // Disabling the view menu also closes an open measurement window; enabling it opens
            // nothing.
            if (enable == false)
            {
                if (m_MeasurementWindow != null)
                {
                    m_MeasurementWindow.Close();
                }
            }
        }

        private string MakeConfigFilterString()
        {
            // The list ends up holding only osc, matching the single filter returned.
            m_FileFormatList.Clear();

            string filterString = "";
            filterString = "configuration files (*.osc)|*.osc";
            m_FileFormatList.Add("osc");

            return filterString;
        }

        private void SetDaqEditorApplicationToolTips()
        {
            // Pushes the form's tool tip flag into the editor held by the current DAQ
            // configuration. Because the configuration can be replaced, this runs after load,
            // preferences and each tool tip toggle.
            MccDaqConfig galsarenDaqConfig = (MccDaqConfig)oscilloscope1.DaqSettings.Config;
            MccDaqEditor galsarenDaqEditor = galsarenDaqConfig.editor;
            galsarenDaqEditor.showApplicationToolTips = m_ShowToolTips;
            return;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Clears the measurement flag and unchecks the menu item; unchecking raises
        /// CheckedChanged, whose unchecked branch closes and forgets any window still held.
        /// </summary>
        public void MeasurementWindowClosing()
        {
            m_ShowMeasurements = false;
            measurementsToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Replaces the left status label; oscilloscope1_GenericChange and OnLoad write the trigger
        /// source here.
        /// </summary>
        public void UpdateTriggerMessage(string message)
        {
            triggerToolStripStatusLabel.Text = message;
        }

        public void UpdateStatusMessage(string message)
        {
            statusToolStripStatusLabel.Text = message;
        }

        /// <summary>
        /// The flag sets only the colour: true paints the text red for warnings, false paints it
        /// black.
        /// </summary>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            statusToolStripStatusLabel.Text = msg;

            if (visible)
            {
                statusToolStripStatusLabel.ForeColor = Color.Red;
            }
            else
            {
                statusToolStripStatusLabel.ForeColor = Color.Black;
            }
        }

        public void ChangeMeasurementState(bool min, bool max, bool mean, bool freq, bool pkToPk, bool rms)
        {
            // Stores the new flags before any window is rebuilt, so a window created below is
            // built after they are in place.
            m_Maximum = max;
            m_Minimum = min;
            m_Mean = mean;
            m_Frequency = freq;
            m_PeakToPeak = pkToPk;
            m_Rms = rms;

            // Every channel is told to measure, whichever flags are set; the flags decide what is
            // shown, not whether measuring runs.
            for (int i = 0; i < oscilloscope1.ChannelGroup.NumberOfChannels; i++)
            {
                oscilloscope1.ChannelGroup.channel[i].Measure = true;
            }

            // An open window is closed and replaced by a new one created after the flags are
            // stored. With no window open, only the flags change.
            if (m_MeasurementWindow != null)
            {
                m_MeasurementWindow.Close();
                m_MeasurementWindow = new OscilloscopeMeasurementWindow(oscilloscope1, this);
                m_MeasurementWindow.Show();
                m_ShowMeasurements = true;
            }
        }
        #endregion

        #region Event handling code for Oscilloscope control

        private void oscilloscope1_MeasureDataReady(object sender, MeasureDataEventArgs e)
        {
            // Measurement data is dropped unless measurements are switched on and a window exists.
            if (m_ShowMeasurements && (m_MeasurementWindow != null))
            {
                m_MeasurementWindow.UpdateMeasurements(e.GetMeasureData());
            }
        }

        private void oscilloscope1_GenericChange(object sender, EventArgs e)
        {
            Timebase tb = oscilloscope1.Timebase;
            // The current label text is read first so that an unrelated status message can be kept
            // or repainted black below.
            string txt = statusToolStripStatusLabel.Text;

            UpdateTriggerMessage("Trigger Source:  " + oscilloscope1.TriggerSource.ToString());

            if (tb.Scale != TimebaseScale.ToAutoScale)           
            {
                // The scale is converted back to its underlying integer, which then indexes
                // TimebaseValues; for example a scale whose value is 3 reads TimebaseValues[3].
                int index = Convert.ToInt32((TimebaseScale)Enum.Parse(typeof(TimebaseScale), tb.Scale.ToString()));
                float div = oscilloscope1.Timebase.TimebaseValues[index];

                // The sample estimate is ScanRate times the division value times 10, rounded. For
                // example a ScanRate of 1000 with a division value of 0.0005 gives 5, below 10, so
                // the red warning appears.
                double calc = Math.Round(oscilloscope1.ScanRate * div * 10f);

                if (calc < 10)
                {
                    UpdateStatusLabel("Fewer than 10 samples will be displayed", true);
                }
                else if (txt.Contains("Fewer than"))
                {
                    UpdateStatusLabel("", false);
                }
                else
                {
                    UpdateStatusLabel(txt, false);
                }
            }
            else
            {
                // Auto scale skips the estimate and keeps the current text in black.
                UpdateStatusLabel(txt, false);
            }
        }

        private void oscilloscope_LocationChanged(object sender, EventArgs e)
        {
            // Moving this form moves the measurement window only when the preference allows it.
            if (m_MoveRelatedViews)
            {
                if (m_MeasurementWindow != null)
                {
                    m_MeasurementWindow.SetLocation();
                }
            }
        }

        private void OscilloscopeForm_SizeChanged(object sender, System.EventArgs e)
        {
            // Resizing follows the same rule as moving: the window is repositioned only when
            // MoveRelatedViews is set.
            if (m_MoveRelatedViews)
            {
                if (m_MeasurementWindow != null)
                {
                    m_MeasurementWindow.SetLocation();
                }
            }
        }

        private void oscilloscope_BackColorChanged(object sender, EventArgs e)
        {
            // Colour changes on the control are passed on so the measurement window matches the
            // display.
            if (m_MeasurementWindow != null)
            {
                m_MeasurementWindow.SetBackColor();
            }
        }

        private void oscilloscope_ForeColorChanged(object sender, EventArgs e)
        {
            if (m_MeasurementWindow != null)
            {
                m_MeasurementWindow.SetForeColor();
            }
        }

        private void oscilloscope1_NumberOfChannelsChanged(object sender, ValueChangedEventArgs e)
        {
            // The new channel count arrives as an object and is converted to int before the
            // measurement window is told.
            int numberOfChannels = Convert.ToInt32(e.Value);
            if (m_MeasurementWindow != null)
            {
                m_MeasurementWindow.NumberOfChannelsChanged(numberOfChannels);
            }
        }

        private void oscilloscope1_FrameCompleted(object sender, EventArgs e)
        {
        }

        #endregion

        #region MENU HANDLERS

        /// <summary>
        /// Copy is offered only in the Professional edition and outside History mode. The state is
        /// refreshed when the pointer hovers over Edit or its menu opens.
        /// </summary>
        private void editToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            if (oscilloscope1.DataSource != DataSource.History && Instrument.m_edition == Edition.Professional)
            {
                copyToClipboardToolStripMenuItem.Enabled = true;
            }
            else
            {
                copyToClipboardToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Measurements follow the same rule as Copy, refreshed when the pointer hovers over View or
        /// its menu opens.
        /// </summary>
        private void viewToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            if (oscilloscope1.DataSource != DataSource.History && Instrument.m_edition == Edition.Professional)
            {
                measurementsToolStripMenuItem.Enabled = true;
            }
            else
            {
                measurementsToolStripMenuItem.Enabled = false;
            }
        }

        private void InstrumentStatusChanged(object sender, StatusEventArgs e)
        {
            // Action items follow every status change. DAQ settings are editable only while Idle,
            // and the label shows the status name in black, replacing any red warning.
            EnableActionMenuItems(e.Status);
            if (e.Status == Status.Idle)
            {
                EnableDaqSettingsMenuItems(true);
            }
            else
            {
                EnableDaqSettingsMenuItems(false);
            }

            statusToolStripStatusLabel.ForeColor = Color.Black;
            statusToolStripStatusLabel.Text = e.Status.ToString();
        }

        private void InstrumentErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            // The innermost exception is taken, so an InstrumentException wrapped by other
            // exceptions still supplies its code, message and action.
            InstrumentException j = e.Exception.GetBaseException() as InstrumentException;
            string msg = j.ErrorMessage;

            // For this error code the dialog text is replaced with guidance about the DAQ
            // settings; the status bar and the ShowErrorDialog box still use the exception's own
            // message.
            if (j.ErrorCode == 2004)
            {
                msg = "The DAQ configuration settings contain invalid entries.";
                msg += Environment.NewLine;
                msg += Environment.NewLine;
                msg += "You will need to configure the hardware settings";
                msg += Environment.NewLine;
                msg += "before running the Oscilloscope.";
            }

            statusToolStripStatusLabel.ForeColor = Color.Red;
            // ShowDaqConfigDialog errors show the constant status text, then the message box, then
            // the DAQ dialog; only an OK from that dialog clears the status text.
            if (j.ErrorAction == ErrorAction.ShowDaqConfigDialog)
            {
                statusToolStripStatusLabel.Text = daqConfigurationError;
                MessageBox.Show(msg, "TracerDAQ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult dr = oscilloscope1.DaqSettings.ShowConfigDialog(this);
                if (dr == DialogResult.OK)
                {
                    statusToolStripStatusLabel.Text = "";
                }
            }
            else
            {
                statusToolStripStatusLabel.Text = j.ErrorMessage;
            }

            // Checked separately, so a ShowErrorDialog action shows the exception's message in a
            // box after the status bar is set.
            if (j.ErrorAction == ErrorAction.ShowErrorDialog)
            {
                MessageBox.Show(j.ErrorMessage, "TracerDAQ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Oscilloscope Initialization

        private void InitializeOscilloscope()
        {
            // The control is created here, before InitializeComponent, because the constructor
            // needs it in place before the designer adds the menus.
            oscilloscope1 = new Oscilloscope();

            // 
            // oscilloscope1
            // 
            this.oscilloscope1.BackColor = System.Drawing.Color.Black;
            this.oscilloscope1.ForeColor = System.Drawing.Color.Aqua;
            this.oscilloscope1.ColorScheme = ColorScheme.DeepSea;
            this.oscilloscope1.Contrast = 0.7F;
            this.oscilloscope1.Dock = System.Windows.Forms.DockStyle.Fill;
            // Exports default to comma-separated values with the csv extension; Save As lists
            // whatever formats this engine reports.
            this.oscilloscope1.ExportEngine = new ExportEngine(Delimiter.Comma, "csv", null);
            this.oscilloscope1.MarkerGroup = new MarkerGroup(
                new Marker(true, Color.Aqua, Orientation.Vertical),
                new Marker(true, Color.Aqua, Orientation.Vertical));
            this.oscilloscope1.Location = new System.Drawing.Point(0, 24);
            this.oscilloscope1.Name = "oscilloscope1";
            this.oscilloscope1.Size = new System.Drawing.Size(792, 549);
            this.oscilloscope1.TabIndex = 0;
            // Initial display: 5 ms per division and a math channel that is off, defined as CH0 +
            // CH1.
            this.oscilloscope1.Timebase = new Timebase(TimebaseScale.To5msPerDiv);
            this.oscilloscope1.MathChannel = new MathChannel(false, Color.Aqua, PlotStyle.Solid, "CH0 + CH1", null);
            // The edition chosen in the constructor decides the channel count and the DAQ cluster
            // layout.
            if (Instrument.m_edition == Edition.Professional)
            {
                InitializePro();
            }
            else
            {
                InitializeStd();
            }
            this.Controls.Add(this.oscilloscope1);
        }

        private void InitializeStd()
        {
            // Standard builds start with two channels and three DAQ clusters, one more cluster
            // than channels; dAQConfigurationToolStripMenuItem_Click leaves clusters past the
            // channel count without a channel.
            this.oscilloscope1.ChannelGroup = new ChannelGroup(
                new Channel("CHANNEL0", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                new Channel("CHANNEL1", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1));
            oscilloscope1.MaxChannels = 2;
            this.oscilloscope1.DaqSettings = new DaqSettings(new MccDaqConfig("Analog In Only", new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", "")),
                                                            new DaqFilter(true, false, false, false, false, false, false, true));

            // My Event handlers
            this.oscilloscope1.MeasureDataReady += new EventHandler<MeasureDataEventArgs>(oscilloscope1_MeasureDataReady);
            this.oscilloscope1.FrameCompleted += new EventHandler(oscilloscope1_FrameCompleted);
            this.oscilloscope1.ErrorOccurred += new EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
            this.oscilloscope1.NumberOfChannelsChanged += new EventHandler<ValueChangedEventArgs>(oscilloscope1_NumberOfChannelsChanged);
            this.oscilloscope1.BackColorChanged += new EventHandler(oscilloscope_BackColorChanged);
            this.oscilloscope1.ForeColorChanged += new EventHandler(oscilloscope_ForeColorChanged);
            this.oscilloscope1.StatusChanged += new EventHandler<StatusEventArgs>(InstrumentStatusChanged);
        }

        private void InitializePro()
        {
            // Professional builds start with four channels, a limit of 4 and five DAQ clusters,
            // again one more cluster than channels.
            this.oscilloscope1.ChannelGroup = new ChannelGroup(
                new Channel("CHANNEL0", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                new Channel("CHANNEL1", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                new Channel("CHANNEL2", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1),
                new Channel("CHANNEL3", true, true, ChannelScale.To5VPerDiv, Color.Aqua, PlotStyle.Solid, 0.0F, Slope.Rising, TriggerMode.Auto, Probe.X1));
            oscilloscope1.MaxChannels = 4;
            this.oscilloscope1.DaqSettings = new DaqSettings(new MccDaqConfig("Analog In Only", new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", ""),
                                                                                               new ConfigCluster("", "", "")),
                                                            new DaqFilter(true, false, false, false, false, false, false, true));

            // My Event handlers
            this.oscilloscope1.MeasureDataReady += new EventHandler<MeasureDataEventArgs>(oscilloscope1_MeasureDataReady);
            this.oscilloscope1.FrameCompleted += new EventHandler(oscilloscope1_FrameCompleted);
            this.oscilloscope1.ErrorOccurred += new EventHandler<ErrorOccurredEventArgs>(InstrumentErrorOccurred);
            this.oscilloscope1.NumberOfChannelsChanged += new EventHandler<ValueChangedEventArgs>(oscilloscope1_NumberOfChannelsChanged);
            this.oscilloscope1.BackColorChanged += new EventHandler(oscilloscope_BackColorChanged);
            this.oscilloscope1.ForeColorChanged += new EventHandler(oscilloscope_ForeColorChanged);
            this.oscilloscope1.StatusChanged += new EventHandler<StatusEventArgs>(InstrumentStatusChanged);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when there is one, then lets the base form release
            // everything else.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region FORM DESIGNER CODE
        /// <summary>
        /// Builds the menu and status strips and wires every handler in this form. All eight save
        /// slots and Close start disabled: OnLoad enables the slots, and opening a history file
        /// enables Close. Edit and View send both DropDownOpening and MouseHover to their hover
        /// handlers. Measurements is wired to both CheckedChanged and Click, and Load Configuration
        /// refreshes its slots on hover. The form's SizeChanged, LocationChanged and FormClosing
        /// events drive the measurement window and the final save of Last.osc.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscilloscopeForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.user0ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user1ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user2ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user3ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user4ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user5ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user6ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user7ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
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
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.namedConfigurationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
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
            this.displayConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.measurementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveConfigurationToolStripMenuItem,
            this.loadConfigurationToolStripMenuItem,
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
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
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
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(174, 6);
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
            this.toolStripSeparator9,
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
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(199, 6);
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
            this.toolStripSeparator6,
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
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(199, 6);
            // 
            // namedConfigurationToolStripMenuItem1
            // 
            this.namedConfigurationToolStripMenuItem1.Name = "namedConfigurationToolStripMenuItem1";
            this.namedConfigurationToolStripMenuItem1.Size = new System.Drawing.Size(202, 22);
            this.namedConfigurationToolStripMenuItem1.Text = "&Named Configuration ...";
            this.namedConfigurationToolStripMenuItem1.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Load_Click);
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
            this.displayConfigurationToolStripMenuItem,
            this.toolStripSeparator7,
            this.copyToClipboardToolStripMenuItem,
            this.toolStripSeparator8,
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
            this.dAQConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.dAQConfigurationToolStripMenuItem.Text = "DAQ &Hardware Settings ...";
            this.dAQConfigurationToolStripMenuItem.Click += new System.EventHandler(this.dAQConfigurationToolStripMenuItem_Click);
            // 
            // channelConfigurationToolStripMenuItem
            // 
            this.channelConfigurationToolStripMenuItem.Name = "channelConfigurationToolStripMenuItem";
            this.channelConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.channelConfigurationToolStripMenuItem.Text = "&Channel Settings ...";
            this.channelConfigurationToolStripMenuItem.Click += new System.EventHandler(this.channelConfigurationToolStripMenuItem_Click);
            // 
            // triggerConfigurationToolStripMenuItem
            // 
            this.triggerConfigurationToolStripMenuItem.Name = "triggerConfigurationToolStripMenuItem";
            this.triggerConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.triggerConfigurationToolStripMenuItem.Text = "&Trigger Settings ...";
            this.triggerConfigurationToolStripMenuItem.Click += new System.EventHandler(this.triggerConfigurationToolStripMenuItem_Click);
            // 
            // displayConfigurationToolStripMenuItem
            // 
            this.displayConfigurationToolStripMenuItem.Name = "displayConfigurationToolStripMenuItem";
            this.displayConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.displayConfigurationToolStripMenuItem.Text = "&Display Settings ...";
            this.displayConfigurationToolStripMenuItem.Click += new System.EventHandler(this.displayConfigurationToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(207, 6);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.copyToClipboardToolStripMenuItem.Text = "Cop&y To Clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(207, 6);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.clearToolStripMenuItem.Text = "C&lear Display";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToolStripMenuItem,
            this.measurementsToolStripMenuItem,
            this.toolTipsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_MouseHover);
            this.viewToolStripMenuItem.MouseHover += new System.EventHandler(this.viewToolStripMenuItem_MouseHover);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.resetToolStripMenuItem.Text = "&Reset";
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // measurementsToolStripMenuItem
            // 
            this.measurementsToolStripMenuItem.Name = "measurementsToolStripMenuItem";
            this.measurementsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.measurementsToolStripMenuItem.Text = "&Measurements";
            this.measurementsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.measurementsToolStripMenuItem_CheckedChanged);
            this.measurementsToolStripMenuItem.Click += new System.EventHandler(this.measurementsToolStripMenuItem_Click);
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
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem});
            this.actionToolStripMenuItem.Name = "actionToolStripMenuItem";
            this.actionToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.actionToolStripMenuItem.Text = "&Action";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.startToolStripMenuItem.Text = "&Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.stopToolStripMenuItem.Text = "S&top";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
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
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.triggerToolStripStatusLabel,
            this.statusToolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 549);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 24);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // triggerToolStripStatusLabel
            // 
            this.triggerToolStripStatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.triggerToolStripStatusLabel.Name = "triggerToolStripStatusLabel";
            this.triggerToolStripStatusLabel.Size = new System.Drawing.Size(154, 19);
            this.triggerToolStripStatusLabel.Text = "triggerToolStripStatusLabel";
            // 
            // statusToolStripStatusLabel
            // 
            this.statusToolStripStatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new System.Drawing.Size(623, 19);
            this.statusToolStripStatusLabel.Spring = true;
            this.statusToolStripStatusLabel.Text = "statusToolStripStatusLabel";
            // 
            // OscilloscopeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "OscilloscopeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Oscilloscope";
            this.SizeChanged += new System.EventHandler(this.OscilloscopeForm_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OscilloscopeForm_FormClosing);
            this.LocationChanged += new System.EventHandler(this.oscilloscope_LocationChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Designer container disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created and configured by InitializeOscilloscope rather than by the designer method.
        /// </summary>
        private Oscilloscope oscilloscope1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dAQConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        /// <summary>
        /// Its Checked state opens or closes the measurement window through CheckedChanged.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem measurementsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        /// <summary>
        /// Enabled only while a history file is shown.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// The eight save items map to ConfigId User0 to User7 through their click handlers.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Save;
        /// <summary>
        /// The eight load items are enabled by the hover handler only when the matching User file
        /// exists with data.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem channelConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem triggerConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Enabled only in the Professional edition outside History mode, as set by the Edit hover
        /// handler.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        /// <summary>
        /// Its check mark mirrors m_ShowToolTips.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolTipsToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Shows the trigger source; oscilloscope1_GenericChange rewrites it on every control
        /// change.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel triggerToolStripStatusLabel;
        /// <summary>
        /// Shared by status names, errors and timebase warnings; its colour tells warnings apart
        /// from normal text.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;
    }
}
