/*
 * Edits the strip chart preferences stored under a per-user registry key. The constructor and the
 * Load handler both read the key into private fields through GetPrefsFromRegistry, which first
 * creates the key with default folders and values if it is missing, and Load then copies the
 * fields into the controls. Each path text box re-validates on every edit, disabling OK while it
 * is empty and recording the result in its Tag, and restores the stored path when left in that
 * state. OK copies the controls back, creates any missing folders, writes the fields to the
 * registry and only then sets the dialog result, and OnClosing keeps the dialog open while any
 * folder could not be created. The public properties expose the fields to the caller after the
 * dialog ends.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;

#endregion

namespace TracerDAQ.Applications
{
    #region StripChartPreferences Class

    /// <summary>
    /// Dialog for editing the strip chart preferences.
    /// </summary>
    public class StripChartPreferences : System.Windows.Forms.Form
    {
        #region StripChartPreferences Class Members

        /// <summary>
        /// Folders that OK could not create. Cleared at the start of every OK click and read by
        /// OnClosing to decide whether to block the close and which messages to show.
        /// </summary>
        private List<string> m_invalidPaths = new List<string>();
        /// <summary>
        /// Shared folder picker for all three Browse buttons. Browse receives the current stored
        /// path, and its return replaces that field directly.
        /// </summary>
        private FolderPathBrowser m_Browser = new FolderPathBrowser();

        /// <summary>
        /// The strip chart window that opened the dialog; here only its ShowToolTips value is read,
        /// to switch the tool tips on Load.
        /// </summary>
        private StripChartForm m_Owner;
        /// <summary>
        /// Working copies of the preferences: filled from the registry, pushed into the controls on
        /// Load, taken back from the controls on OK and exposed through the public properties.
        /// </summary>
        private bool m_EnableLogging;
        private bool m_LoadLastConfig;
        private bool m_MoveRelatedViews;
        private bool m_DisplayAnnotations;
        private bool m_ShowToolTips;
        private bool m_ShowMeasurements;
        private bool m_ShowAlarms;
        private bool m_ShowMarkers;
        private bool m_Maximum;
        private bool m_Minimum;
        private bool m_Mean;
        private bool m_CurrentValue;

        /// <summary>
        /// Measurement flags as last read from the registry, used by OK as the baseline for
        /// m_measurementStateChanged.
        /// </summary>
        private bool m_savedMaximum;
        private bool m_savedMinimum;
        private bool m_savedMean;
        private bool m_savedCurrentValue;
        /// <summary>
        /// True after OK when any of Maximum, Minimum, Mean or CurrentValue differs from its
        /// registry value; for example, Mean read as true and then unchecked gives true.
        /// </summary>
        private bool m_measurementStateChanged;

        private string m_ConfigurationFilePath;
        private string m_DataFilePath;
        private string m_DataLoggerFilePath;
        private int m_Precision;
        /// <summary>
        /// Set by OK and cleared by Cancel; OnClosing checks the folders only while it is true.
        /// </summary>
        private bool m_validatePaths;

        /// <summary>
        /// Company segment used in both the registry key and the default folder tree, taken from
        /// ULPropsInfo.companyName in the constructor.
        /// </summary>
        private string m_CompanyName;

        /// <summary>
        /// The prefix and suffix surround the company segment to form the subkey under
        /// HKEY_CURRENT_USER that CreateRegistrySubKey returns.
        /// </summary>
        private string regSubKeyPrefix = "Software\\";
        private string regSubKeyPostfix = "\\TracerDAQ\\Preferences\\StripChart";

        /// <summary>
        /// Supplies the OS check, system drive, path separator and application data base that
        /// CreatePrefsInRegistry uses to build the default folders.
        /// </summary>
        private OSInfo m_OSInfo = new OSInfo();

        #endregion

        #region StripChartPreferences Class Constructor

        /// <summary>
        /// Resolves the company segment before reading the registry, because every key name and
        /// default folder depends on it.
        /// </summary>
        public StripChartPreferences(StripChartForm owner)
        {
            InitializeComponent();
            m_Owner = owner;
            m_CompanyName = ULPropsInfo.companyName;
            // For this one exact name the trailing " Corporation" is removed; any other name is
            // used unchanged.
            if (m_CompanyName.Equals("RentaZa Corporation"))
            {
                m_CompanyName = m_CompanyName.Replace(" Corporation", "");
            }
            // Reading here means the properties already hold the registry values as soon as the
            // dialog exists.
            GetPrefsFromRegistry();
        }

        #endregion

        #region StripChartPreferences Class Event Handlers

        /// <summary>
        /// Re-reads the registry so that values stored since construction appear, then copies each
        /// field into its control. Setting the path text boxes fires their TextChanged handlers,
        /// which run the validators and so set OK's enabled state and each box's Tag.
        /// </summary>
        private void StripChartPreferences_Load(object sender, System.EventArgs e)
        {
            GetPrefsFromRegistry();
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
            dataFilePathTextBox.Text = m_DataFilePath;
            dataLoggerFilePathTextBox.Text = m_DataLoggerFilePath;

            enableLoggingCheckBox.Checked = m_EnableLogging;
            loadLastConfigCheckBox.Checked = m_LoadLastConfig;
            moveRelatedViewsCheckBox.Checked = m_MoveRelatedViews;
            showToolTipsCheckBox.Checked = m_ShowToolTips;
            // precisionNumericUpDown is limited to 1 through 15, so the stored Precision must fall
            // in that range for this assignment to succeed.
            precisionNumericUpDown.Value = (decimal)m_Precision;

            displayAnnotationsCheckBox.Checked = m_DisplayAnnotations;
            measurementsCheckBox.Checked = m_ShowMeasurements;
            alarmsCheckBox.Checked = m_ShowAlarms;
            markersCheckBox.Checked = m_ShowMarkers;
            maximumCheckBox.Checked = m_Maximum;
            minimumCheckBox.Checked = m_Minimum;
            meanCheckBox.Checked = m_Mean;
            currentValueCheckBox.Checked = m_CurrentValue;

            // Outside the Professional edition, GetPrefsFromRegistry has already forced both flags
            // to false, so these disabled boxes also show unchecked.
            if (Instrument.m_edition != Edition.Professional)
            {
                alarmsCheckBox.Enabled = false;
                measurementsCheckBox.Enabled = false;
                measurementsGroupBox.Enabled = false;
            }

            // Tool tips follow the owner's current setting, not the value just read into
            // m_ShowToolTips.
            toolTip1.Active = m_Owner.ShowToolTips;
        }

        #endregion

        #region StripChartPreferences Class Public Properties

        /// <summary>
        /// Plain accessors over the working fields. A set changes only the field, which reaches the
        /// registry only through OK, and a value set before the dialog is shown is replaced when
        /// Load re-reads the registry.
        /// </summary>
        public bool EnableLogging
        {
            get { return this.m_EnableLogging; }
            set { this.m_EnableLogging = value; }
        }
        public bool LoadLastConfig
        {
            get { return this.m_LoadLastConfig; }
            set { this.m_LoadLastConfig = value; }
        }
        public bool MoveRelatedViews
        {
            get { return this.m_MoveRelatedViews; }
            set { this.m_MoveRelatedViews = value; }
        }
        public bool DisplayAnnotations
        {
            get { return this.m_DisplayAnnotations; }
            set { this.m_DisplayAnnotations = value; }
        }
        public bool ShowToolTips
        {
            get { return this.m_ShowToolTips; }
            set { this.m_ShowToolTips = value; }
        }
        public bool ShowMeasurements
        {
            get { return this.m_ShowMeasurements; }
            set { this.m_ShowMeasurements = value; }
        }
        public bool ShowAlarms
        {
            get { return this.m_ShowAlarms; }
            set { this.m_ShowAlarms = value; }
        }
        public bool ShowMarkers
        {
            get { return this.m_ShowMarkers; }
            set { this.m_ShowMarkers = value; }
        }
        public bool Maximum
        {
            get { return this.m_Maximum; }
            set { this.m_Maximum = value; }
        }
        public bool Minimum
        {
            get { return this.m_Minimum; }
            set { this.m_Minimum = value; }
        }
        public bool Mean
        {
            get { return this.m_Mean; }
            set { this.m_Mean = value; }
        }
        public bool CurrentValue
        {
            get { return this.m_CurrentValue; }
            set { this.m_CurrentValue = value; }
        }
        public int Precision
        {
            get { return this.m_Precision; }
            set { this.m_Precision = value; }
        }
        public string ConfigurationFilePath
        {
            get { return this.m_ConfigurationFilePath; }
            set { this.m_ConfigurationFilePath = value; }
        }
        public string DataFilePath
        {
            get { return this.m_DataFilePath; }
            set { this.m_DataFilePath = value; }
        }
        public string DataLoggerFilePath
        {
            get { return this.m_DataLoggerFilePath; }
            set { this.m_DataLoggerFilePath = value; }
        }
        /// <summary>
        /// No setter; only OK updates this flag.
        /// </summary>
        public bool MeasurementStateChanged
        {
            get { return this.m_measurementStateChanged; }
        }
        #endregion

        #region StripChartPreferences Class Public Event Handlers

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so this handler only stops OnClosing
        /// from checking folders; this path writes nothing to the registry.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            m_validatePaths = false;
        }

        /// <summary>
        /// OK is given at the end, so the form starts closing after the folders are checked.
        /// OnClosing then keeps it open if any folder could not be created. The registry is written
        /// either way.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Clearing first makes a second OK after a failed one report only the folders that
            // fail now.
            m_invalidPaths.Clear();
            m_validatePaths = true;

            m_EnableLogging = enableLoggingCheckBox.Checked;
            m_LoadLastConfig = loadLastConfigCheckBox.Checked;
            m_MoveRelatedViews = moveRelatedViewsCheckBox.Checked;
            m_DisplayAnnotations = displayAnnotationsCheckBox.Checked;
            m_ShowToolTips = showToolTipsCheckBox.Checked;

            m_ShowMeasurements = measurementsCheckBox.Checked;
            m_ShowAlarms = alarmsCheckBox.Checked;
            m_ShowMarkers = markersCheckBox.Checked;
            m_Maximum = maximumCheckBox.Checked;
            m_Minimum = minimumCheckBox.Checked;
            m_Mean = meanCheckBox.Checked;
            m_CurrentValue = currentValueCheckBox.Checked;

            // Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to the
            // even value.
            m_Precision = Convert.ToInt32(precisionNumericUpDown.Value); 

            // The comparison is against the snapshot taken in GetPrefsFromRegistry; for example,
            // Maximum stored as true and unchecked on OK sets the flag.
            if ((m_savedMaximum != m_Maximum) || (m_savedMinimum != m_Minimum) || (m_savedMean != m_Mean) || (m_savedCurrentValue != m_CurrentValue))
            {
                m_measurementStateChanged = true;
            }
            else
            {
                m_measurementStateChanged = false;
            }
 
            // The text box contents are used exactly as entered, with no trimming; each field
            // below takes the text only once its folder exists or has been created.
            string configPath = this.configurationFilePathTextBox.Text;
            string dataPath = this.dataFilePathTextBox.Text;
            string dataLoggerPath = this.dataLoggerFilePathTextBox.Text;

            // All three folders follow the same steps: an existing folder is accepted, a missing
            // one is created, and a failed creation leaves the field unchanged and records the
            // text in m_invalidPaths.
            if (!Directory.Exists(configPath))
            {
                try
                {
                    Directory.CreateDirectory(configPath);
                    m_ConfigurationFilePath = configurationFilePathTextBox.Text;
                }
                catch
                {
                    // Any exception from CreateDirectory ends up here, whatever its cause.
                    m_invalidPaths.Add(configPath);
                }
            }
            else
            {
                m_ConfigurationFilePath = configurationFilePathTextBox.Text;
            }

            if (!Directory.Exists(dataPath))
            {
                try
                {
                    Directory.CreateDirectory(dataPath);
                    m_DataFilePath = dataFilePathTextBox.Text;
                }
                catch
                {
                    m_invalidPaths.Add(dataPath);
                }
            }
            else
            {
                m_DataFilePath = dataFilePathTextBox.Text;
            }

            if (!Directory.Exists(dataLoggerPath))
            {
                try
                {
                    Directory.CreateDirectory(dataLoggerPath);
                    m_DataLoggerFilePath = dataLoggerFilePathTextBox.Text;
                }
                catch
                {
                    m_invalidPaths.Add(dataLoggerPath);
                }
            }
            else
            {
                m_DataLoggerFilePath = dataLoggerFilePathTextBox.Text;
            }
 
            // The registry receives the fields as they now stand, so a folder that failed keeps
            // its previously stored path while every other value is saved.
            StorePrefsInRegistry();
            // OK is given only now: Mono raises the closing events as soon as DialogResult is set,
            // and OnClosing needs the paths checked above.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs for every close, whatever caused it. When OK found folders it could not create, the
        /// close is cancelled and one error box is shown per folder, in the order they were
        /// checked: configuration, data, then data logger.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Mono closes a Cancel before cancelButton_Click clears the flag, hence the result test.
            if (m_validatePaths && (m_invalidPaths.Count > 0) && DialogResult == DialogResult.OK)
            {
                // The dialog stays open so the paths can be corrected and OK pressed again; the
                // values OK already stored remain in the registry.
                e.Cancel = true;

                string msg;
                foreach (string path in m_invalidPaths)
                {
                    msg = string.Format("The path {0} could not be created.   ", path);
                    msg += Environment.NewLine;
                    msg += "Please verify the drive letter is valid and specify a new path.   ";
                    MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handles the title bar help button. Cancelling the event suppresses the default help
        /// handling, and HelpManager opens the strip chart preferences page instead.
        /// </summary>
        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            e.Cancel = true  ;
            HelpManager.ShowHelp(this, "/1-Strip_Chart/Data_Operations/SC_Preferences.htm");
            base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// Unlike typing, browsing updates the stored field immediately, before OK runs; setting
        /// the text box then fires the validator.
        /// </summary>
        private void configurationFilePathBrowseButton_Click(object sender, System.EventArgs e)
        {
            m_ConfigurationFilePath = m_Browser.Browse(m_ConfigurationFilePath);
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
        }

        /// <summary>
        /// Every edit re-validates, so OK is disabled whenever this box becomes empty.
        /// </summary>
        private void configurationFilePathTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateConfigFilePath();
        }

        /// <summary>
        /// The Tag is false only after the validator has seen an empty box, so leaving an empty box
        /// restores the stored path, which fires TextChanged and re-runs the validator. A null Tag
        /// means the validator has not run yet.
        /// </summary>
        private void configurationFilePathTextBox_Leave(object sender, System.EventArgs e)
        {
            if (configurationFilePathTextBox.Tag != null && ((bool)configurationFilePathTextBox.Tag == false))
            {
                configurationFilePathTextBox.Text = m_ConfigurationFilePath;
            }
        }

        /// <summary>
        /// The data and data logger handlers below repeat the configuration path pattern on their
        /// own text box and field.
        /// </summary>
        private void dataFilePathBrowseButton_Click(object sender, System.EventArgs e)
        {
            m_DataFilePath = m_Browser.Browse(m_DataFilePath);
            dataFilePathTextBox.Text = m_DataFilePath;
        }

        private void dataFilePathTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateDataFilePath();
        }

        private void dataFilePathTextBox_Leave(object sender, System.EventArgs e)
        {
            if (dataFilePathTextBox.Tag != null && ((bool)dataFilePathTextBox.Tag == false))
            {
                dataFilePathTextBox.Text = m_DataFilePath;
            }
        }

        private void dataLoggerFilePathBrowseButton_Click(object sender, System.EventArgs e)
        {
            m_DataLoggerFilePath = m_Browser.Browse(m_DataLoggerFilePath);
            dataLoggerFilePathTextBox.Text = m_DataLoggerFilePath;
        }

        private void dataLoggerFilePathTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateDataLoggerFilePath();
        }

        private void dataLoggerFilePathTextBox_Leave(object sender, System.EventArgs e)
        {
            if (dataLoggerFilePathTextBox.Tag != null && ((bool)dataLoggerFilePathTextBox.Tag == false))
            {
                dataLoggerFilePathTextBox.Text = m_DataLoggerFilePath;
            }
        }
        #endregion

        #region StripChartPreferences Class Private Methods

        /// <summary>
        /// Builds the subkey path; with company segment X it is
        /// Software\X\TracerDAQ\Preferences\StripChart.
        /// </summary>
        private string CreateRegistrySubKey()
        {
            string subKey;
            subKey = (regSubKeyPrefix + m_CompanyName + regSubKeyPostfix);
            return subKey;
        }

        /// <summary>
        /// Called only when the preferences key is missing. It builds a default folder tree,
        /// creates any missing folder, then creates the key and seeds it with those paths and
        /// starting flags. Folder creation sits outside the try, so an exception there reaches the
        /// caller. A registry failure shows a message box, and the key is returned as far as it was
        /// opened, or null when CreateSubKey itself failed.
        /// </summary>
        private RegistryKey CreatePrefsInRegistry()
        {
            RegistryKey prefsRegKey =null;

            string projectBase;
            // With IsWindowsVista the base is ProgramData on the system drive; otherwise it is the
            // user application data base reported by m_OSInfo.
            if (m_OSInfo.IsWindowsVista)
            {
                projectBase = m_OSInfo.SystemDrive + m_OSInfo.PathSeparator + "ProgramData";
            }
            else
            {
                projectBase = m_OSInfo.UserAppDataPathBase;
            } 
            
            // The base becomes base, company, TracerDAQ joined by the separator, with Config, Data
            // and Data Logger folders beneath it.
            projectBase = projectBase + m_OSInfo.PathSeparator + m_CompanyName + m_OSInfo.PathSeparator + "TracerDAQ";
            string config = projectBase + m_OSInfo.PathSeparator + "Config";
            string data = projectBase + m_OSInfo.PathSeparator + "Data";
            string logs = projectBase + m_OSInfo.PathSeparator + "Data Logger";

            if (!Directory.Exists(projectBase))
            {
                Directory.CreateDirectory(projectBase);
            }

            if (!Directory.Exists(config))
            {
                Directory.CreateDirectory(config);
            }

            if (!Directory.Exists(data))
            {
                Directory.CreateDirectory(data);
            }

            if (!Directory.Exists(logs))
            {
                Directory.CreateDirectory(logs);
            }

            try
            {
                // CreateSubKey opens the key if it exists and creates it otherwise, returning it
                // writable; GetPrefsFromRegistry closes it after reading.
                prefsRegKey = Registry.CurrentUser.CreateSubKey(CreateRegistrySubKey());
                if (prefsRegKey != null)
                {
                    prefsRegKey.SetValue("ConfigPath", config, RegistryValueKind.String);
                    prefsRegKey.SetValue("DataPath", data, RegistryValueKind.String);
                    prefsRegKey.SetValue("DataLoggerPath", logs, RegistryValueKind.String);
                    // Booleans are stored as DWORD values, with true written as 1 and false as 0.
                    prefsRegKey.SetValue("EnableLogging", false, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("LoadLastConfig", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("MoveRelatedViews", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("DisplayAnnotations", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("ShowToolTips", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("ShowMeasurements", false, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("ShowAlarms", false, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("ShowMarkers", false, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("Maximum", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("Minimum", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("Mean", true, RegistryValueKind.DWord);
                    prefsRegKey.SetValue("ShowToolTips", true, RegistryValueKind.DWord);
                }
            }

            catch 
            {
                MessageBox.Show("Unable to create registry sub key");
            }

            return prefsRegKey;
        }

        /// <summary>
        /// Opens the existing key with write access, because the GetRegistryObject helpers write
        /// defaults back into it; returns null when the key does not exist.
        /// </summary>
        private RegistryKey OpenRegistrySubKey()
        {
            RegistryKey prefsRegKey = null;
            string subKey = CreateRegistrySubKey();
            //existing
            prefsRegKey = Registry.CurrentUser.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            return prefsRegKey;
        }

        /// <summary>
        /// Reads every preference into the fields, creating the key first if it is absent. Each
        /// value goes through a GetRegistryObject overload, so a value missing from the key is
        /// written back with the default given here. If no key is available at all, every field
        /// keeps its earlier value.
        /// </summary>
        private void GetPrefsFromRegistry()
        {
            RegistryKey prefsRegKey;
            prefsRegKey = OpenRegistrySubKey();
            if (prefsRegKey == null)
            {
                prefsRegKey = CreatePrefsInRegistry();
            }

            if (prefsRegKey != null)
            {
                // These startup-folder defaults apply only to values missing from an existing key,
                // since a freshly created key already holds the folder paths.
                m_ConfigurationFilePath = GetRegistryObject(prefsRegKey, "ConfigPath", Application.StartupPath + @"\Config");
                m_DataFilePath = GetRegistryObject(prefsRegKey, "DataPath", Application.StartupPath + @"\Data");
                m_DataLoggerFilePath = GetRegistryObject(prefsRegKey, "DataLoggerPath", Application.StartupPath + @"\DataLogger");

                m_EnableLogging = GetRegistryObject(prefsRegKey, "EnableLogging", true);
                m_LoadLastConfig = GetRegistryObject(prefsRegKey, "LoadLastConfig", true);
                m_MoveRelatedViews = GetRegistryObject(prefsRegKey, "MoveRelatedViews", true);
                m_ShowMarkers = GetRegistryObject(prefsRegKey, "ShowMarkers", true);
                m_Maximum = GetRegistryObject(prefsRegKey, "Maximum", true);
                m_Minimum = GetRegistryObject(prefsRegKey, "Minimum", true);
                m_Mean = GetRegistryObject(prefsRegKey, "Mean", true);
                m_CurrentValue = GetRegistryObject(prefsRegKey, "CurrentValue", true);
                m_ShowToolTips = GetRegistryObject(prefsRegKey, "ShowToolTips", true);
                // Defaults to 4, which lies inside the 1 to 15 range that precisionNumericUpDown
                // accepts.
                m_Precision = GetRegistryObject(prefsRegKey, "Precision", 4);

                // Taken right after reading, so the baseline matches the registry; because Load
                // reads again, the baseline is reset each time the dialog is shown.
                m_savedMaximum = m_Maximum;
                m_savedMinimum = m_Minimum;
                m_savedMean = m_Mean;
                m_savedCurrentValue = m_CurrentValue;

                m_DisplayAnnotations = GetRegistryObject(prefsRegKey, "DisplayAnnotations", true);
                // Outside the Professional edition the stored ShowMeasurements and ShowAlarms
                // values are neither read nor defaulted, and both fields are forced to false; OK
                // then reads the disabled, unchecked boxes and stores false.
                if (Instrument.m_edition == Edition.Professional)
                {
                    m_ShowMeasurements = GetRegistryObject(prefsRegKey, "ShowMeasurements", true);
                    m_ShowAlarms = GetRegistryObject(prefsRegKey, "ShowAlarms", true);
                }
                else
                {
                    m_ShowMeasurements = false;
                    m_ShowAlarms = false;
                }

                prefsRegKey.Close();
            }
        }

        /// <summary>
        /// String overload: a stored value is returned through ToString whatever its registry type,
        /// and a missing one is written as a string and returned. For example, an absent DataPath
        /// becomes StartupPath plus \Data, both in the key and in the result.
        /// </summary>
        private string GetRegistryObject(RegistryKey regKey, string valueName, string defaultValue)
        {
            string retVal;

            Object valueObject = regKey.GetValue(valueName);
            if (valueObject != null)
            {
                retVal = valueObject.ToString();
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.String);
                retVal = defaultValue;
            }
            return retVal;
        }

        /// <summary>
        /// Bool overload: Convert.ToBoolean turns a stored DWORD of 0 into false and any other
        /// number into true, while a stored string must read True or False or the conversion
        /// throws. A missing value is written as a DWORD and returned.
        /// </summary>
        private bool GetRegistryObject(RegistryKey regKey, string valueName, bool defaultValue)
        {
            bool retVal;
            Object valueObject = regKey.GetValue(valueName);
            if (valueObject != null)
            {
                retVal = Convert.ToBoolean(valueObject);
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
                retVal = defaultValue;
            }
            return retVal;
        }

        /// <summary>
        /// Int overload: a stored DWORD comes back as an int and passes straight through. A missing
        /// value is written as a DWORD and returned; for example, an absent Precision stores and
        /// returns 4.
        /// </summary>
        private int GetRegistryObject(RegistryKey regKey, string valueName, int defaultValue)
        {
            int retVal;

            Object valueObject = regKey.GetValue(valueName);
            if (valueObject != null)
            {
                retVal = Convert.ToInt32(valueObject);
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
                retVal = defaultValue;
            }
            return retVal;
        }

        /// <summary>
        /// Writes every working field into the existing key under the names GetPrefsFromRegistry
        /// reads. If the key cannot be opened, nothing is written and no error is shown; the key is
        /// normally present because the constructor and Load have already run GetPrefsFromRegistry.
        /// </summary>
        private void StorePrefsInRegistry()
        {
            RegistryKey prefsRegKey;
            prefsRegKey = OpenRegistrySubKey();
            if (prefsRegKey != null)
            {
                prefsRegKey.SetValue("ConfigPath", m_ConfigurationFilePath, RegistryValueKind.String);
                prefsRegKey.SetValue("DataPath", m_DataFilePath, RegistryValueKind.String);
                prefsRegKey.SetValue("DataLoggerPath", m_DataLoggerFilePath, RegistryValueKind.String);

                prefsRegKey.SetValue("EnableLogging", m_EnableLogging, RegistryValueKind.DWord);
                prefsRegKey.SetValue("LoadLastConfig", m_LoadLastConfig, RegistryValueKind.DWord);
                prefsRegKey.SetValue("MoveRelatedViews", m_MoveRelatedViews, RegistryValueKind.DWord);
                prefsRegKey.SetValue("DisplayAnnotations", m_DisplayAnnotations, RegistryValueKind.DWord);
                prefsRegKey.SetValue("ShowToolTips", m_ShowToolTips, RegistryValueKind.DWord);

                prefsRegKey.SetValue("ShowMeasurements", m_ShowMeasurements, RegistryValueKind.DWord);
                prefsRegKey.SetValue("ShowAlarms", m_ShowAlarms, RegistryValueKind.DWord);
                prefsRegKey.SetValue("ShowMarkers", m_ShowMarkers, RegistryValueKind.DWord);
                prefsRegKey.SetValue("Maximum", m_Maximum, RegistryValueKind.DWord);
                prefsRegKey.SetValue("Minimum", m_Minimum, RegistryValueKind.DWord);
                prefsRegKey.SetValue("Mean", m_Mean, RegistryValueKind.DWord);
                prefsRegKey.SetValue("CurrentValue", m_CurrentValue, RegistryValueKind.DWord);
                prefsRegKey.SetValue("Precision", m_Precision, RegistryValueKind.DWord);

                prefsRegKey.Close();
            }
        }

        /// <summary>
        /// Sets the status strip text in red when the flag is true and in black otherwise; the
        /// validators call it only with an empty message, to clear the strip.
        /// </summary>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            toolStripStatusLabel1.Text = msg;
            if (visible)
                toolStripStatusLabel1.ForeColor = Color.Red;
            else
                toolStripStatusLabel1.ForeColor = Color.Black;
        }

        /// <summary>
        /// Disables OK and sets the Tag to false first, then re-enables both only for non-empty
        /// text. Only the exact empty string fails here; whitespace or a nonexistent folder passes
        /// and is checked when OK tries to create it.
        /// </summary>
        private void ValidateConfigFilePath()
        {
            okButton.Enabled = false;
            this.configurationFilePathTextBox.Tag = false;
            if (configurationFilePathTextBox.Text == string.Empty)
            {
                okButton.Enabled = false;
                this.configurationFilePathTextBox.Tag = false;
                return;

            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
            this.configurationFilePathTextBox.Tag = true;
        }

        /// <summary>
        /// Same check and Tag handling for the data path box.
        /// </summary>
        private void ValidateDataFilePath()
        {
            okButton.Enabled = false;
            this.dataFilePathTextBox.Tag = false;
            if (dataFilePathTextBox.Text == string.Empty)
            {
                okButton.Enabled = false;
                this.dataFilePathTextBox.Tag = false;
                return;
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
            this.dataFilePathTextBox.Tag = true;
        }

        /// <summary>
        /// Same check and Tag handling for the data logger path box.
        /// </summary>
        private void ValidateDataLoggerFilePath()
        {
            okButton.Enabled = false;
            this.dataLoggerFilePathTextBox.Tag = false;
            if (dataLoggerFilePathTextBox.Text == string.Empty)
            { 
                okButton.Enabled = false;
                this.dataLoggerFilePathTextBox.Tag = false;
                return;
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
            this.dataLoggerFilePathTextBox.Tag = true;
        }

        #endregion

        #region StripChartPreferences Class Protected Methods

        /// <summary>
        /// When disposing is true, releases the designer container, which holds toolTip1, before
        /// the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Storage and Controls
        /// <summary>
        /// Designer container; toolTip1 is created inside it, so Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox enableLoggingCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox configurationFilePathTextBox;
        private System.Windows.Forms.TextBox dataFilePathTextBox;
        private System.Windows.Forms.Button configurationFilePathBrowseButton;
        private System.Windows.Forms.Button dataFilePathBrowseButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox dataLoggerFilePathTextBox;
        private System.Windows.Forms.Button dataLoggerFilePathBrowseButton; 
        private System.Windows.Forms.CheckBox measurementsCheckBox;
        private System.Windows.Forms.GroupBox measurementsGroupBox;
        private System.Windows.Forms.CheckBox meanCheckBox;
        private System.Windows.Forms.CheckBox minimumCheckBox;
        private System.Windows.Forms.CheckBox maximumCheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox markersCheckBox;
        private System.Windows.Forms.CheckBox alarmsCheckBox;
        private System.Windows.Forms.CheckBox moveRelatedViewsCheckBox;
        private System.Windows.Forms.CheckBox displayAnnotationsCheckBox;
        private System.Windows.Forms.CheckBox loadLastConfigCheckBox;
        private System.Windows.Forms.CheckBox showToolTipsCheckBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.CheckBox currentValueCheckBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown precisionNumericUpDown;
       
        /// <summary>
        /// Creates and places the controls and wires the Load, TextChanged, Leave and Click
        /// handlers above. The cancel button carries DialogResult.Cancel and serves as
        /// CancelButton, while OK serves as AcceptButton but sets its result only in code.
        /// precisionNumericUpDown accepts 1 through 15, and alarmsCheckBox starts hidden.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartPreferences));
            this.label1 = new System.Windows.Forms.Label();
            this.enableLoggingCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.configurationFilePathTextBox = new System.Windows.Forms.TextBox();
            this.dataFilePathTextBox = new System.Windows.Forms.TextBox();
            this.configurationFilePathBrowseButton = new System.Windows.Forms.Button();
            this.dataFilePathBrowseButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.dataLoggerFilePathTextBox = new System.Windows.Forms.TextBox();
            this.dataLoggerFilePathBrowseButton = new System.Windows.Forms.Button();
            this.measurementsCheckBox = new System.Windows.Forms.CheckBox();
            this.measurementsGroupBox = new System.Windows.Forms.GroupBox();
            this.currentValueCheckBox = new System.Windows.Forms.CheckBox();
            this.meanCheckBox = new System.Windows.Forms.CheckBox();
            this.minimumCheckBox = new System.Windows.Forms.CheckBox();
            this.maximumCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.markersCheckBox = new System.Windows.Forms.CheckBox();
            this.alarmsCheckBox = new System.Windows.Forms.CheckBox();
            this.moveRelatedViewsCheckBox = new System.Windows.Forms.CheckBox();
            this.displayAnnotationsCheckBox = new System.Windows.Forms.CheckBox();
            this.loadLastConfigCheckBox = new System.Windows.Forms.CheckBox();
            this.showToolTipsCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.precisionNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.measurementsGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.precisionNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Configuration file path";
            // 
            // enableLoggingCheckBox
            // 
            this.enableLoggingCheckBox.AutoSize = true;
            this.enableLoggingCheckBox.Location = new System.Drawing.Point(20, 157);
            this.enableLoggingCheckBox.Name = "enableLoggingCheckBox";
            this.enableLoggingCheckBox.Size = new System.Drawing.Size(96, 17);
            this.enableLoggingCheckBox.TabIndex = 10;
            this.enableLoggingCheckBox.Text = "Enable logging";
            this.toolTip1.SetToolTip(this.enableLoggingCheckBox, "If checked, acquired data is written to a history log file");
            this.enableLoggingCheckBox.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Data file path";
            // 
            // configurationFilePathTextBox
            // 
            this.configurationFilePathTextBox.Location = new System.Drawing.Point(133, 19);
            this.configurationFilePathTextBox.Name = "configurationFilePathTextBox";
            this.configurationFilePathTextBox.Size = new System.Drawing.Size(306, 20);
            this.configurationFilePathTextBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.configurationFilePathTextBox, "Specifies the directory for storing configuration files");
            this.configurationFilePathTextBox.Leave += new System.EventHandler(this.configurationFilePathTextBox_Leave);
            this.configurationFilePathTextBox.TextChanged += new System.EventHandler(this.configurationFilePathTextBox_TextChanged);
            // 
            // dataFilePathTextBox
            // 
            this.dataFilePathTextBox.Location = new System.Drawing.Point(133, 49);
            this.dataFilePathTextBox.Name = "dataFilePathTextBox";
            this.dataFilePathTextBox.Size = new System.Drawing.Size(306, 20);
            this.dataFilePathTextBox.TabIndex = 5;
            this.toolTip1.SetToolTip(this.dataFilePathTextBox, "Specifies the directory for storing data files");
            this.dataFilePathTextBox.Leave += new System.EventHandler(this.dataFilePathTextBox_Leave);
            this.dataFilePathTextBox.TextChanged += new System.EventHandler(this.dataFilePathTextBox_TextChanged);
            // 
            // configurationFilePathBrowseButton
            // 
            this.configurationFilePathBrowseButton.Location = new System.Drawing.Point(464, 16);
            this.configurationFilePathBrowseButton.Name = "configurationFilePathBrowseButton";
            this.configurationFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.configurationFilePathBrowseButton.TabIndex = 3;
            this.configurationFilePathBrowseButton.Text = "Browse ...";
            this.toolTip1.SetToolTip(this.configurationFilePathBrowseButton, "Allows a new configuration file path to be selected");
            this.configurationFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.configurationFilePathBrowseButton.Click += new System.EventHandler(this.configurationFilePathBrowseButton_Click);
            // 
            // dataFilePathBrowseButton
            // 
            this.dataFilePathBrowseButton.Location = new System.Drawing.Point(464, 46);
            this.dataFilePathBrowseButton.Name = "dataFilePathBrowseButton";
            this.dataFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.dataFilePathBrowseButton.TabIndex = 6;
            this.dataFilePathBrowseButton.Text = "Browse ...";
            this.toolTip1.SetToolTip(this.dataFilePathBrowseButton, "Allows a new data file path to be selected");
            this.dataFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.dataFilePathBrowseButton.Click += new System.EventHandler(this.dataFilePathBrowseButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(464, 222);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 22;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(464, 253);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 23;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Data logger file path";
            // 
            // dataLoggerFilePathTextBox
            // 
            this.dataLoggerFilePathTextBox.Location = new System.Drawing.Point(134, 83);
            this.dataLoggerFilePathTextBox.Name = "dataLoggerFilePathTextBox";
            this.dataLoggerFilePathTextBox.Size = new System.Drawing.Size(305, 20);
            this.dataLoggerFilePathTextBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.dataLoggerFilePathTextBox, "Specifies the directory for storing data logger files");
            this.dataLoggerFilePathTextBox.Leave += new System.EventHandler(this.dataLoggerFilePathTextBox_Leave);
            this.dataLoggerFilePathTextBox.TextChanged += new System.EventHandler(this.dataLoggerFilePathTextBox_TextChanged);
            // 
            // dataLoggerFilePathBrowseButton
            // 
            this.dataLoggerFilePathBrowseButton.Location = new System.Drawing.Point(464, 80);
            this.dataLoggerFilePathBrowseButton.Name = "dataLoggerFilePathBrowseButton";
            this.dataLoggerFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.dataLoggerFilePathBrowseButton.TabIndex = 9;
            this.dataLoggerFilePathBrowseButton.Text = "Browse ...";
            this.toolTip1.SetToolTip(this.dataLoggerFilePathBrowseButton, "Allows a new data logger file path to be selected");
            this.dataLoggerFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.dataLoggerFilePathBrowseButton.Click += new System.EventHandler(this.dataLoggerFilePathBrowseButton_Click);
            // 
            // measurementsCheckBox
            // 
            this.measurementsCheckBox.AutoSize = true;
            this.measurementsCheckBox.Location = new System.Drawing.Point(17, 23);
            this.measurementsCheckBox.Name = "measurementsCheckBox";
            this.measurementsCheckBox.Size = new System.Drawing.Size(95, 17);
            this.measurementsCheckBox.TabIndex = 15;
            this.measurementsCheckBox.Text = "Measurements";
            this.toolTip1.SetToolTip(this.measurementsCheckBox, "if checked, the measurement window will be displayed");
            this.measurementsCheckBox.UseVisualStyleBackColor = true;
            // 
            // measurementsGroupBox
            // 
            this.measurementsGroupBox.Controls.Add(this.currentValueCheckBox);
            this.measurementsGroupBox.Controls.Add(this.meanCheckBox);
            this.measurementsGroupBox.Controls.Add(this.minimumCheckBox);
            this.measurementsGroupBox.Controls.Add(this.maximumCheckBox);
            this.measurementsGroupBox.Location = new System.Drawing.Point(313, 157);
            this.measurementsGroupBox.Name = "measurementsGroupBox";
            this.measurementsGroupBox.Size = new System.Drawing.Size(129, 121);
            this.measurementsGroupBox.TabIndex = 18;
            this.measurementsGroupBox.TabStop = false;
            this.measurementsGroupBox.Text = "Measurements";
            // 
            // currentValueCheckBox
            // 
            this.currentValueCheckBox.AutoSize = true;
            this.currentValueCheckBox.Checked = true;
            this.currentValueCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.currentValueCheckBox.Location = new System.Drawing.Point(17, 95);
            this.currentValueCheckBox.Name = "currentValueCheckBox";
            this.currentValueCheckBox.Size = new System.Drawing.Size(90, 17);
            this.currentValueCheckBox.TabIndex = 22;
            this.currentValueCheckBox.Text = "Current Value";
            this.toolTip1.SetToolTip(this.currentValueCheckBox, "If checked, shows the current value in the Measurement window");
            this.currentValueCheckBox.UseVisualStyleBackColor = true;
            // 
            // meanCheckBox
            // 
            this.meanCheckBox.AutoSize = true;
            this.meanCheckBox.Checked = true;
            this.meanCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.meanCheckBox.Location = new System.Drawing.Point(17, 72);
            this.meanCheckBox.Name = "meanCheckBox";
            this.meanCheckBox.Size = new System.Drawing.Size(53, 17);
            this.meanCheckBox.TabIndex = 21;
            this.meanCheckBox.Text = "Mean";
            this.toolTip1.SetToolTip(this.meanCheckBox, "If checked, shows the mean value in the Measurement window");
            this.meanCheckBox.UseVisualStyleBackColor = true;
            // 
            // minimumCheckBox
            // 
            this.minimumCheckBox.AutoSize = true;
            this.minimumCheckBox.Checked = true;
            this.minimumCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.minimumCheckBox.Location = new System.Drawing.Point(17, 49);
            this.minimumCheckBox.Name = "minimumCheckBox";
            this.minimumCheckBox.Size = new System.Drawing.Size(67, 17);
            this.minimumCheckBox.TabIndex = 20;
            this.minimumCheckBox.Text = "Minimum";
            this.toolTip1.SetToolTip(this.minimumCheckBox, "If checked, shows the minimum value in the Measurement window");
            this.minimumCheckBox.UseVisualStyleBackColor = true;
            // 
            // maximumCheckBox
            // 
            this.maximumCheckBox.AutoSize = true;
            this.maximumCheckBox.Checked = true;
            this.maximumCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.maximumCheckBox.Location = new System.Drawing.Point(17, 25);
            this.maximumCheckBox.Name = "maximumCheckBox";
            this.maximumCheckBox.Size = new System.Drawing.Size(70, 17);
            this.maximumCheckBox.TabIndex = 19;
            this.maximumCheckBox.Text = "Maximum";
            this.toolTip1.SetToolTip(this.maximumCheckBox, "If checked, shows the maximum value in the Measurement window");
            this.maximumCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.markersCheckBox);
            this.groupBox2.Controls.Add(this.alarmsCheckBox);
            this.groupBox2.Controls.Add(this.measurementsCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(162, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(137, 121);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Views";
            // 
            // markersCheckBox
            // 
            this.markersCheckBox.AutoSize = true;
            this.markersCheckBox.Location = new System.Drawing.Point(17, 49);
            this.markersCheckBox.Name = "markersCheckBox";
            this.markersCheckBox.Size = new System.Drawing.Size(64, 17);
            this.markersCheckBox.TabIndex = 17;
            this.markersCheckBox.Text = "Markers";
            this.toolTip1.SetToolTip(this.markersCheckBox, "if checked, the markers window will be displayed");
            this.markersCheckBox.UseVisualStyleBackColor = true;
            // 
            // alarmsCheckBox
            // 
            this.alarmsCheckBox.AutoSize = true;
            this.alarmsCheckBox.Location = new System.Drawing.Point(17, 72);
            this.alarmsCheckBox.Name = "alarmsCheckBox";
            this.alarmsCheckBox.Size = new System.Drawing.Size(57, 17);
            this.alarmsCheckBox.TabIndex = 16;
            this.alarmsCheckBox.Text = "Alarms";
            this.toolTip1.SetToolTip(this.alarmsCheckBox, "if checked, the alarms window will be displayed");
            this.alarmsCheckBox.UseVisualStyleBackColor = true;
            this.alarmsCheckBox.Visible = false;
            // 
            // moveRelatedViewsCheckBox
            // 
            this.moveRelatedViewsCheckBox.AutoSize = true;
            this.moveRelatedViewsCheckBox.Checked = true;
            this.moveRelatedViewsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.moveRelatedViewsCheckBox.Location = new System.Drawing.Point(20, 207);
            this.moveRelatedViewsCheckBox.Name = "moveRelatedViewsCheckBox";
            this.moveRelatedViewsCheckBox.Size = new System.Drawing.Size(118, 17);
            this.moveRelatedViewsCheckBox.TabIndex = 12;
            this.moveRelatedViewsCheckBox.Text = "Move related views";
            this.toolTip1.SetToolTip(this.moveRelatedViewsCheckBox, "If checked, the Measurement window, marker window, and Alarms window will move when the strip chart window is moved");
            this.moveRelatedViewsCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayAnnotationsCheckBox
            // 
            this.displayAnnotationsCheckBox.AutoSize = true;
            this.displayAnnotationsCheckBox.Checked = true;
            this.displayAnnotationsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.displayAnnotationsCheckBox.Location = new System.Drawing.Point(20, 232);
            this.displayAnnotationsCheckBox.Name = "displayAnnotationsCheckBox";
            this.displayAnnotationsCheckBox.Size = new System.Drawing.Size(118, 17);
            this.displayAnnotationsCheckBox.TabIndex = 13;
            this.displayAnnotationsCheckBox.Text = "Display annotations";
            this.toolTip1.SetToolTip(this.displayAnnotationsCheckBox, "If checked, annotations will be displayed in the in the strip chart graph");
            this.displayAnnotationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // loadLastConfigCheckBox
            // 
            this.loadLastConfigCheckBox.AutoSize = true;
            this.loadLastConfigCheckBox.Checked = true;
            this.loadLastConfigCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.loadLastConfigCheckBox.Location = new System.Drawing.Point(20, 182);
            this.loadLastConfigCheckBox.Name = "loadLastConfigCheckBox";
            this.loadLastConfigCheckBox.Size = new System.Drawing.Size(133, 17);
            this.loadLastConfigCheckBox.TabIndex = 11;
            this.loadLastConfigCheckBox.Text = "Load last configuration";
            this.toolTip1.SetToolTip(this.loadLastConfigCheckBox, "If checked, the configuration at the time the strip chart was closed, will be reloaded the next time the strip chart is opened");
            this.loadLastConfigCheckBox.UseVisualStyleBackColor = true;
            // 
            // showToolTipsCheckBox
            // 
            this.showToolTipsCheckBox.AutoSize = true;
            this.showToolTipsCheckBox.Checked = true;
            this.showToolTipsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolTipsCheckBox.Location = new System.Drawing.Point(20, 257);
            this.showToolTipsCheckBox.Name = "showToolTipsCheckBox";
            this.showToolTipsCheckBox.Size = new System.Drawing.Size(92, 17);
            this.showToolTipsCheckBox.TabIndex = 24;
            this.showToolTipsCheckBox.Text = "Show tool tips";
            this.toolTip1.SetToolTip(this.showToolTipsCheckBox, "If checked, shows tool tips for the dialog controls");
            this.showToolTipsCheckBox.UseVisualStyleBackColor = true;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 293);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(553, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 25;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(538, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 118);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 13);
            this.label4.TabIndex = 26;
            this.label4.Text = "Data precision in CSV files";
            // 
            // precisionNumericUpDown
            // 
            this.precisionNumericUpDown.Location = new System.Drawing.Point(162, 114);
            this.precisionNumericUpDown.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.precisionNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.precisionNumericUpDown.Name = "precisionNumericUpDown";
            this.precisionNumericUpDown.Size = new System.Drawing.Size(53, 20);
            this.precisionNumericUpDown.TabIndex = 27;
            this.precisionNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // StripChartPreferences
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(553, 315);
            this.Controls.Add(this.precisionNumericUpDown);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.showToolTipsCheckBox);
            this.Controls.Add(this.loadLastConfigCheckBox);
            this.Controls.Add(this.displayAnnotationsCheckBox);
            this.Controls.Add(this.moveRelatedViewsCheckBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.measurementsGroupBox);
            this.Controls.Add(this.dataLoggerFilePathBrowseButton);
            this.Controls.Add(this.dataLoggerFilePathTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.dataFilePathBrowseButton);
            this.Controls.Add(this.configurationFilePathBrowseButton);
            this.Controls.Add(this.dataFilePathTextBox);
            this.Controls.Add(this.configurationFilePathTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.enableLoggingCheckBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartPreferences";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Strip Chart Preference Settings";
            this.Load += new System.EventHandler(this.StripChartPreferences_Load);
            this.measurementsGroupBox.ResumeLayout(false);
            this.measurementsGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.precisionNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    #endregion
}
