/*
 * Lets the user edit three rate-generator preferences (configuration folder,
 * load-last-configuration and tool-tip display) and keeps them in a per-user registry key. On
 * construction and again on Load, GetPrefsFromRegistry opens the key, or creates default folders
 * and a default key through CreatePrefsInRegistry, then reads each value, writing a default for
 * any that is missing. The text box's Tag holds the result of the last path check, and Leave uses
 * it to restore the last accepted path. OK creates the chosen folder if needed, writes all values
 * back, and sets DialogResult. OnClosing then keeps the dialog open while any path in
 * m_invalidPaths could not be created.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    public class RateGeneratorPreferences : System.Windows.Forms.Form
    {
        #region Windows Designer Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button configurationFilePathBrowseButton;
        private System.Windows.Forms.TextBox configurationFilePathTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox loadLastConfigCheckBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox showToolTipsCheckBox;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

        #endregion

        #region Local Data

        private RateGeneratorForm m_Owner;
        private FolderPathBrowser m_Browser = new FolderPathBrowser();

        /// <summary>
        /// Example: a company name of "RentaZa Corporation" gives the key
        /// Software\RentaZa\TracerDAQ\Preferences\RateGenerator.
        /// </summary>
        private string regSubKeyPrefix = @"Software\";
        private string regSubKeyPostfix = @"\TracerDAQ\Preferences\RateGenerator";

        private bool m_LoadLastConfig;
        private bool m_ShowToolTips;

        private string m_ConfigurationFilePath;
        private string m_CompanyName;

        // used to determine if configuratio file path was valid
        private bool m_validatePaths;
        private System.Collections.Generic.List<string> m_invalidPaths = new System.Collections.Generic.List<string>();

        private OSInfo m_OSInfo = new OSInfo();

        #endregion

        #region Constructor / Destructor

        public RateGeneratorPreferences(RateGeneratorForm owner)
        {
            InitializeComponent();

            // The owner supplies the tool-tip state applied in Load, so it must not be null when
            // the form loads.
            m_Owner = owner;

            m_CompanyName = ULPropsInfo.companyName;
            // The suffix is removed only when the name matches exactly; any other name is used
            // unchanged in both the folder paths and the registry key.
            if (m_CompanyName.Equals("RentaZa Corporation"))
            {
                m_CompanyName = m_CompanyName.Replace(" Corporation", "");
            }

            // this will create the registry subkey if it doesn't exist
            GetPrefsFromRegistry();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposing the container also disposes the tool tip, which was created inside it; the
        /// other controls are released by the base form.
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

        #region Windows Designer Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RateGeneratorPreferences));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.configurationFilePathBrowseButton = new System.Windows.Forms.Button();
            this.configurationFilePathTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.loadLastConfigCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.showToolTipsCheckBox = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(468, 99);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(387, 99);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // configurationFilePathBrowseButton
            // 
            this.configurationFilePathBrowseButton.Location = new System.Drawing.Point(468, 17);
            this.configurationFilePathBrowseButton.Name = "configurationFilePathBrowseButton";
            this.configurationFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.configurationFilePathBrowseButton.TabIndex = 3;
            this.configurationFilePathBrowseButton.Text = "&Browse ...";
            this.toolTip1.SetToolTip(this.configurationFilePathBrowseButton, "Allows a new configuration file path to be selected");
            this.configurationFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.configurationFilePathBrowseButton.Click += new System.EventHandler(this.configurationFilePathBrowseButton_Click);
            // 
            // configurationFilePathTextBox
            // 
            this.configurationFilePathTextBox.Location = new System.Drawing.Point(132, 20);
            this.configurationFilePathTextBox.Name = "configurationFilePathTextBox";
            this.configurationFilePathTextBox.Size = new System.Drawing.Size(324, 20);
            this.configurationFilePathTextBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.configurationFilePathTextBox, "Specifies the directory for storing configuration files");
            this.configurationFilePathTextBox.TextChanged += new System.EventHandler(this.configurationFilePathTextBox_TextChanged);
            this.configurationFilePathTextBox.Leave += new System.EventHandler(this.configurationFilePathTextBox_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "&Configuration file path";
            // 
            // loadLastConfigCheckBox
            // 
            this.loadLastConfigCheckBox.AutoSize = true;
            this.loadLastConfigCheckBox.Location = new System.Drawing.Point(132, 56);
            this.loadLastConfigCheckBox.Name = "loadLastConfigCheckBox";
            this.loadLastConfigCheckBox.Size = new System.Drawing.Size(133, 17);
            this.loadLastConfigCheckBox.TabIndex = 4;
            this.loadLastConfigCheckBox.Text = "&Load last configuration";
            this.toolTip1.SetToolTip(this.loadLastConfigCheckBox, "Load last configuration");
            this.loadLastConfigCheckBox.UseVisualStyleBackColor = true;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // showToolTipsCheckBox
            // 
            this.showToolTipsCheckBox.AutoSize = true;
            this.showToolTipsCheckBox.Checked = true;
            this.showToolTipsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolTipsCheckBox.Location = new System.Drawing.Point(280, 56);
            this.showToolTipsCheckBox.Name = "showToolTipsCheckBox";
            this.showToolTipsCheckBox.Size = new System.Drawing.Size(92, 17);
            this.showToolTipsCheckBox.TabIndex = 5;
            this.showToolTipsCheckBox.Text = "&Show tool tips";
            this.toolTip1.SetToolTip(this.showToolTipsCheckBox, "If checked, shows tool tips for the dialog controls");
            this.showToolTipsCheckBox.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 137);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(554, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(539, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // RateGeneratorPreferences
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(554, 159);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.showToolTipsCheckBox);
            this.Controls.Add(this.loadLastConfigCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.configurationFilePathBrowseButton);
            this.Controls.Add(this.configurationFilePathTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RateGeneratorPreferences";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rate Generator Preference Settings";
            this.Load += new System.EventHandler(this.RateGeneratorPreferences_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Properties

        public string ConfigurationFilePath
        {
            get { return m_ConfigurationFilePath; }
            // Load reads the registry again, so a value given to this setter before the dialog is
            // shown is replaced by the stored one.
            set { m_ConfigurationFilePath = value; }
        }

        public bool LoadLastConfig
        {
            get { return m_LoadLastConfig; }
            set { m_LoadLastConfig = value; }
        }

        public bool ShowToolTips
        {
            get { return m_ShowToolTips; }
            set { m_ShowToolTips = value; }
        }

        #endregion

        #region Form Events

        private void RateGeneratorPreferences_Load(object sender, EventArgs e)
        {
            // The registry is read again here, so a dialog that is reopened shows the values saved
            // by the last OK rather than edits left over from a cancelled session.
            GetPrefsFromRegistry();
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
            showToolTipsCheckBox.Checked = m_ShowToolTips;
            loadLastConfigCheckBox.Checked = m_LoadLastConfig;
            // Tool tips follow the owner's setting, not the checkbox value loaded just above.
            this.toolTip1.Active = m_Owner.ShowToolTips;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Clearing the flag stops OnClosing from reporting failed paths when the dialog is
            // dismissed with Cancel.
            m_validatePaths = false;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Emptying the list first means only failures from this click are reported.
            m_invalidPaths.Clear();
            m_validatePaths = true;

            m_LoadLastConfig = loadLastConfigCheckBox.Checked;
            m_ShowToolTips = showToolTipsCheckBox.Checked;

            string path = configurationFilePathTextBox.Text;
            // A folder that already exists is accepted without being created. For a missing one,
            // the field changes only if CreateDirectory succeeds, so on failure the previously
            // accepted path remains the one written to the registry.
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                    m_ConfigurationFilePath = configurationFilePathTextBox.Text;
                }
                catch
                {
                    // The catch takes any exception from CreateDirectory, such as a bad drive or a
                    // denied access, and records the path for OnClosing to report.
                    m_invalidPaths.Add(path);
                }
            }
            else
            {
                m_ConfigurationFilePath = configurationFilePathTextBox.Text;
            }

            // The checkbox values are written even when the path failed, so they persist while the
            // dialog stays open for a new path.
            StorePrefsInRegistry();
            // OK is given only now: Mono raises the closing events as soon as DialogResult is set,
            // and OnClosing needs the path checked above.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // One message is shown for each failed path. The list is cleared only on the next OK
            // click. Mono closes a Cancel before cancelButton_Click clears the flag, hence the
            // result test.
            if (m_validatePaths && DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (m_invalidPaths.Count > 0)
                {
                    // Cancelling the close leaves the dialog open, so the user can enter another
                    // path and press OK again.
                    e.Cancel = true;

                    foreach (string invalidPath in m_invalidPaths)
                    {
                        string msg = string.Format("The path {0} could not be created.   ", invalidPath);
                        msg += System.Environment.NewLine;
                        msg += "Please verify the drive letter is valid and specify a new path.   ";

                        System.Windows.Forms.MessageBox.Show(msg, System.Windows.Forms.Application.ProductName,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
            }
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("NEED TO ADD LINK TO HELP PAGE");
            base.OnHelpButtonClicked (e);
        }

        private void configurationFilePathBrowseButton_Click(object sender, EventArgs e)
        {
            // The field changes as soon as the browser returns, before OK is pressed. Setting the
            // text then raises TextChanged, which runs the path check again.
            m_ConfigurationFilePath = m_Browser.Browse(m_ConfigurationFilePath);
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
        }

        private void configurationFilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateConfigFilePath();
        }

        private void configurationFilePathTextBox_Leave(object sender, EventArgs e)
        {
            // if path is invalid, reset path to previously selected
            if (configurationFilePathTextBox.Tag != null)
            {
                // Tag is null until the first text change, and in that case the text is left as it
                // is. Once the last check failed, which can only be an empty box, the last
                // accepted path is put back.
                if ((bool)configurationFilePathTextBox.Tag == false)
                {
                    configurationFilePathTextBox.Text = m_ConfigurationFilePath;
                }
            }
        }

        #endregion

        #region Private Methods

        private string CreateRegistrySubKey()
        {
            // For a company name of N, this gives Software\N\TracerDAQ\Preferences\RateGenerator
            // under the current user hive.
            string subKey = regSubKeyPrefix + m_CompanyName + regSubKeyPostfix;
            return subKey;
        }

        /// <summary>
        /// Creates the default folders and a key holding defaults. Example: with SystemDrive "C:"
        /// and separator "\", Vista gives C:\ProgramData\RentaZa\TracerDAQ\Config. Folder creation
        /// sits outside the try, so its exceptions reach the constructor or Load. Returns null when
        /// the key could not be created.
        /// </summary>
        private RegistryKey CreatePrefsInRegistry()
        {
            RegistryKey regKey = null;
            // The boolean defaults are written with the DWord kind, which stores them as integers
            // that GetRegistryObject turns back into booleans.
            bool val = true;

            // create Registry subkey
            string root;
            if (m_OSInfo.IsWindowsVista)
            {
                // On Vista the root is built from the system drive, and on other systems from the
                // user application-data base. Both get the company and TracerDAQ folders appended.
                root = m_OSInfo.SystemDrive + m_OSInfo.PathSeparator + "ProgramData";
            }
            else
            {
                root = m_OSInfo.UserAppDataPathBase;
            }
            root = root + m_OSInfo.PathSeparator + m_CompanyName + m_OSInfo.PathSeparator + "TracerDAQ";
            string defaultConfigPath = root + m_OSInfo.PathSeparator + "Config";
            string dataPath = root + m_OSInfo.PathSeparator + "Data";

            // create configuration file directory
            if (!System.IO.Directory.Exists(root))
            {
                // The root is created first so that Config and Data sit under an existing folder.
                // Existing folders are left as they are.
                System.IO.Directory.CreateDirectory(root);
            }

            if (!System.IO.Directory.Exists(defaultConfigPath))
            {
                System.IO.Directory.CreateDirectory(defaultConfigPath);
            }

            if (!System.IO.Directory.Exists(dataPath))
            {
                System.IO.Directory.CreateDirectory(dataPath);
            }

            // create registry 
            try
            {
                // CreateSubKey returns a writable key, and the caller closes it after reading the
                // values back.
                regKey = Registry.CurrentUser.CreateSubKey(CreateRegistrySubKey());
                if (regKey != null)
                {
                    regKey.SetValue("ConfigPath", defaultConfigPath, RegistryValueKind.String);
                    regKey.SetValue("LoadLastConfig", val, RegistryValueKind.DWord);
                    regKey.SetValue("ShowToolTips", val, RegistryValueKind.DWord);
                }
            }
            catch
            {
                // After this message the method returns whatever regKey holds at that point,
                // possibly null, and GetPrefsFromRegistry then keeps the current field values.
                System.Windows.Forms.MessageBox.Show("Unable to create registry sub key");
            }

            return regKey;
        }

        private RegistryKey OpenRegistrySubKey()
        {
            RegistryKey regKey = null;

            string reqKeySubTree = CreateRegistrySubKey();
            // OpenSubKey returns null when the key is absent, which tells GetPrefsFromRegistry to
            // create it. Write access is asked for so that missing values can be filled in while
            // reading.
            regKey = Registry.CurrentUser.OpenSubKey(reqKeySubTree, RegistryKeyPermissionCheck.ReadWriteSubTree);
            return regKey;
        }

        private void GetPrefsFromRegistry()
        {
            RegistryKey regKey = OpenRegistrySubKey();

            // if registry key is not found, create a new one with default values
            // and then try to open a new on
            if (regKey == null)
            {
                regKey = CreatePrefsInRegistry();
            }

            // if we were able to create a new key, get the default values
            if (regKey != null)
            {
                // This fallback is used only when the key exists but lacks the value. For a new
                // key, CreatePrefsInRegistry has already stored the Config folder it built.
                m_ConfigurationFilePath = GetRegistryObject(regKey, "ConfigPath", System.Windows.Forms.Application.StartupPath + "\\Config");
                m_LoadLastConfig = GetRegistryObject(regKey, "LoadLastConfig", true);
                m_ShowToolTips = GetRegistryObject(regKey, "ShowToolTips", true);
                
                // Closing here means StorePrefsInRegistry must open the key again for itself.
                regKey.Close();
            }
        }

        private string GetRegistryObject(RegistryKey regKey, string valueName, string defaultValue)
        {
            string value;

            // Any stored kind is accepted and turned into text with ToString.
            object regValue = regKey.GetValue(valueName);
            if (regValue != null)
            {
                value = regValue.ToString();
            }
            else
            {
                // Writing the default back means the next read finds the value without falling
                // back again.
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.String);
                value = defaultValue;
            }

            return value;
        }

        private bool GetRegistryObject(RegistryKey regKey, string valueName, bool defaultValue)
        {
            bool value;

            object regValue = regKey.GetValue(valueName);
            if (regValue != null)
            {
                // A DWord comes back as an integer, so 0 gives false and any other number gives
                // true. A string value such as "True" is parsed by Convert instead.
                value = Convert.ToBoolean(regValue);
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
                value = defaultValue;
            }

            return value;
        }
        private void StorePrefsInRegistry()
        {
            // This only opens the key and never creates it. If the key was deleted after Load,
            // nothing is saved and no error is shown.
            RegistryKey regKey = OpenRegistrySubKey();

            if (regKey != null)
            {
                regKey.SetValue("ConfigPath", m_ConfigurationFilePath, RegistryValueKind.String);
                regKey.SetValue("LoadLastConfig", m_LoadLastConfig, RegistryValueKind.DWord);
                regKey.SetValue("ShowToolTips", m_ShowToolTips, RegistryValueKind.DWord);
            }

            if (regKey != null)
            {
                regKey.Close();
            }
        }

        private void UpdateStatusLabel(string msg, bool visible)
        {
            // Every call in the shown code passes an empty message, which clears the label.
            toolStripStatusLabel1.Text = msg;

            // If true, show the status strip label msg in red, else in black
            if (visible)
            {
                toolStripStatusLabel1.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                toolStripStatusLabel1.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void ValidateConfigFilePath()
        {
            // The button and Tag start out false, and only non-empty text turns them back on. Any
            // text that is not empty counts as valid here, and the folder itself is checked only
            // when OK is pressed.
            okButton.Enabled = false;
            configurationFilePathTextBox.Tag = false;
            if (configurationFilePathTextBox.Text == string.Empty)
            {
                okButton.Enabled = false;
                configurationFilePathTextBox.Tag = false;
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                configurationFilePathTextBox.Tag = true;
            }
        }

        #endregion
    }
}
