/*
 * Shows and saves the oscilloscope preference settings: which measurements to show, window
 * behaviour flags, CSV precision, and the configuration and data folders. GetPrefsFromRegistry
 * reads the values from a per-user registry key into the m_ fields. If the key is missing, it
 * first creates the key, its folders and their defaults. The Load handler copies those fields into
 * the controls. On OK, okButton_Click copies the controls back, tries to create any missing
 * folder, writes everything through StorePrefsInRegistry and sets the dialog result, and OnClosing
 * keeps the dialog open if a folder failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TracerDAQ.Applications
{
    public class OscilloscopePreferences : Form
    {
        #region Object creation

        /// <summary>
        /// Paths that okButton_Click could neither find nor create. The list is cleared at the
        /// start of each OK, and OnClosing reads it to decide whether to cancel the close and which
        /// errors to report.
        /// </summary>
        private List<string> m_invalidPaths = new List<string>();

        /// <summary>
        /// Folder picker shared by both Browse buttons. Its Browse call receives the current stored
        /// path, and its return value becomes the new stored path.
        /// </summary>
        private FolderPathBrowser m_Browser = new FolderPathBrowser();

        /// <summary>
        /// Registry path parts placed around the company name. CreateRegistrySubKey joins them into
        /// the key used under HKEY_CURRENT_USER.
        /// </summary>
        private String regSubKeyPrefix = "Software\\";

        private String regSubKeyPostfix = "\\TracerDAQ\\Preferences\\Oscilloscope";

        /// <summary>
        /// Supplies the system drive, path separator, app data base path and Vista test that
        /// CreatePrefsInRegistry uses to build the default folders.
        /// </summary>
        private OSInfo m_OSInfo = new OSInfo();

        #endregion

        #region Object declaration
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button dataFilePathBrowseButton;
        private System.Windows.Forms.Button configurationFilePathBrowseButton;
        private System.Windows.Forms.TextBox dataFilePathTextBox;
        private System.Windows.Forms.TextBox configurationFilePathTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox measurementsGroupBox;
        private System.Windows.Forms.CheckBox showMeasurementsCheckBox;
        private System.Windows.Forms.CheckBox rmsCheckBox;
        private System.Windows.Forms.CheckBox peakToPeakCheckBox;
        private System.Windows.Forms.CheckBox frequencyCheckBox;
        private System.Windows.Forms.CheckBox meanCheckBox;
        private System.Windows.Forms.CheckBox minimumCheckBox;
        private System.Windows.Forms.CheckBox maximumCheckBox;
        private System.Windows.Forms.CheckBox moveRelatedViewsCheckBox;
        private System.Windows.Forms.CheckBox loadLastConfigCheckBox;
        private System.Windows.Forms.CheckBox showToolTipsCheckBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private NumericUpDown precisionNumericUpDown;
        private Label label4;

        /// <summary>
        /// Read only in the Load handler, which dereferences it to get ShowToolTips, so it must be
        /// non-null by the time the form loads.
        /// </summary>
        private OscilloscopeForm m_OwnerForm = null;

        /// <summary>
        /// Working copies of the settings: filled from the registry, pushed into the controls on
        /// Load, pulled back from the controls on OK, and exposed through the public properties.
        /// </summary>
        private bool m_ShowMeasurements;
        private bool m_ShowToolTips;
        private bool m_MoveRelatedViews;

        private bool m_Maximum;
        private bool m_Minimum;
        private bool m_Mean;
        private bool m_Frequency;
        private bool m_PeakToPeak;
        private bool m_Rms;

        /// <summary>
        /// Measurement choices as last read from the registry. okButton_Click compares them with
        /// the new choices to set m_measurementStateChanged.
        /// </summary>
        private bool m_savedMaximum;
        private bool m_savedMinimum;
        private bool m_savedMean;
        private bool m_savedFrequency;
        private bool m_savedPeakToPeak;
        private bool m_savedRms;

        /// <summary>
        /// True only when the last OK changed at least one of the six measurement choices, and
        /// false until OK is pressed.
        /// </summary>
        private bool m_measurementStateChanged = false;

        private string m_ConfigurationFilePath;
        private string m_DataFilePath;
        private string m_DataLoggerFilePath;
        /// <summary>
        /// Digits written to CSV data. The spinner limits it to 1 to 15, and the registry default
        /// is 4.
        /// </summary>
        private int m_Precision;

        private bool m_LoadLastConfig;
        /// <summary>
        /// Set on OK and cleared on Cancel. OnClosing requires it to be true before it holds the
        /// dialog open.
        /// </summary>
        private bool m_validatePaths;

        /// <summary>
        /// Company segment used in both the registry key and the default folder paths.
        /// </summary>
        private string m_CompanyName;

        #endregion

        #region Object creation and destruction

        /// <summary>
        /// Reads the preferences at once, so the public properties hold registry values even if the
        /// form is never shown.
        /// </summary>
        public OscilloscopePreferences(OscilloscopeForm ownerForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_OwnerForm = ownerForm;
            m_CompanyName = RentaZa.TracerDAQ.Instruments.ULPropsInfo.companyName;
            // For exactly one known name the trailing " Corporation" is dropped, so the key and
            // folder names use the short form. Any other name is used unchanged.
            if (m_CompanyName.Equals("RentaZa Corporation"))
            {
                m_CompanyName = m_CompanyName.Replace(" Corporation", "");
            }

            GetPrefsFromRegistry();

        }

        /// <summary>
        /// components owns the tool tip created in InitializeComponent, so disposing it releases
        /// that tool tip too.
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

        #region Object implementation

        /// <summary>
        /// Designer layout. Every checkbox starts checked and the spinner starts at 1, but the Load
        /// handler overwrites all of them from the fields. The Cancel button carries
        /// DialogResult.Cancel and the OK button does not, so OK closes only when okButton_Click
        /// sets the result itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(OscilloscopePreferences));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.dataFilePathBrowseButton = new System.Windows.Forms.Button();
            this.configurationFilePathBrowseButton = new System.Windows.Forms.Button();
            this.dataFilePathTextBox = new System.Windows.Forms.TextBox();
            this.configurationFilePathTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.measurementsGroupBox = new System.Windows.Forms.GroupBox();
            this.rmsCheckBox = new System.Windows.Forms.CheckBox();
            this.peakToPeakCheckBox = new System.Windows.Forms.CheckBox();
            this.frequencyCheckBox = new System.Windows.Forms.CheckBox();
            this.meanCheckBox = new System.Windows.Forms.CheckBox();
            this.minimumCheckBox = new System.Windows.Forms.CheckBox();
            this.maximumCheckBox = new System.Windows.Forms.CheckBox();
            this.showMeasurementsCheckBox = new System.Windows.Forms.CheckBox();
            this.moveRelatedViewsCheckBox = new System.Windows.Forms.CheckBox();
            this.loadLastConfigCheckBox = new System.Windows.Forms.CheckBox();
            this.showToolTipsCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.precisionNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.measurementsGroupBox.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.precisionNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(458, 173);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(458, 144);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 18;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // dataFilePathBrowseButton
            // 
            this.dataFilePathBrowseButton.Location = new System.Drawing.Point(463, 45);
            this.dataFilePathBrowseButton.Name = "dataFilePathBrowseButton";
            this.dataFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.dataFilePathBrowseButton.TabIndex = 6;
            this.dataFilePathBrowseButton.Text = "Bro&wse ...";
            this.toolTip1.SetToolTip(this.dataFilePathBrowseButton, "Allows a new data file path to be selected");
            this.dataFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.dataFilePathBrowseButton.Click += new System.EventHandler(this.dataFilePathBrowseButton_Click);
            // 
            // configurationFilePathBrowseButton
            // 
            this.configurationFilePathBrowseButton.Location = new System.Drawing.Point(463, 15);
            this.configurationFilePathBrowseButton.Name = "configurationFilePathBrowseButton";
            this.configurationFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.configurationFilePathBrowseButton.TabIndex = 3;
            this.configurationFilePathBrowseButton.Text = "&Browse ...";
            this.toolTip1.SetToolTip(this.configurationFilePathBrowseButton, "Allows a new configuration file path to be selected");
            this.configurationFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.configurationFilePathBrowseButton.Click += new System.EventHandler(this.configurationFilePathBrowseButton_Click);
            // 
            // dataFilePathTextBox
            // 
            this.dataFilePathTextBox.Location = new System.Drawing.Point(132, 48);
            this.dataFilePathTextBox.Name = "dataFilePathTextBox";
            this.dataFilePathTextBox.Size = new System.Drawing.Size(306, 20);
            this.dataFilePathTextBox.TabIndex = 5;
            this.toolTip1.SetToolTip(this.dataFilePathTextBox, "Specifies the directory for storing data files");
            this.dataFilePathTextBox.Leave += new System.EventHandler(this.dataFilePathTextBox_Leave);
            this.dataFilePathTextBox.TextChanged += new System.EventHandler(this.dataFilePathTextBox_TextChanged);
            // 
            // configurationFilePathTextBox
            // 
            this.configurationFilePathTextBox.Location = new System.Drawing.Point(132, 18);
            this.configurationFilePathTextBox.Name = "configurationFilePathTextBox";
            this.configurationFilePathTextBox.Size = new System.Drawing.Size(306, 20);
            this.configurationFilePathTextBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.configurationFilePathTextBox, "Specifies the directory for storing configuration files");
            this.configurationFilePathTextBox.Leave += new System.EventHandler(this.configurationFilePathTextBox_Leave);
            this.configurationFilePathTextBox.TextChanged += new System.EventHandler(this.configurationFilePathTextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "&Data file path";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "&Configuration file path";
            // 
            // measurementsGroupBox
            // 
            this.measurementsGroupBox.Controls.Add(this.rmsCheckBox);
            this.measurementsGroupBox.Controls.Add(this.peakToPeakCheckBox);
            this.measurementsGroupBox.Controls.Add(this.frequencyCheckBox);
            this.measurementsGroupBox.Controls.Add(this.meanCheckBox);
            this.measurementsGroupBox.Controls.Add(this.minimumCheckBox);
            this.measurementsGroupBox.Controls.Add(this.maximumCheckBox);
            this.measurementsGroupBox.Location = new System.Drawing.Point(169, 106);
            this.measurementsGroupBox.Name = "measurementsGroupBox";
            this.measurementsGroupBox.Size = new System.Drawing.Size(230, 90);
            this.measurementsGroupBox.TabIndex = 11;
            this.measurementsGroupBox.TabStop = false;
            this.measurementsGroupBox.Text = "Measurements";
            // 
            // rmsCheckBox
            // 
            this.rmsCheckBox.AutoSize = true;
            this.rmsCheckBox.Checked = true;
            this.rmsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rmsCheckBox.Location = new System.Drawing.Point(122, 68);
            this.rmsCheckBox.Name = "rmsCheckBox";
            this.rmsCheckBox.Size = new System.Drawing.Size(50, 17);
            this.rmsCheckBox.TabIndex = 17;
            this.rmsCheckBox.Text = "&RMS";
            this.toolTip1.SetToolTip(this.rmsCheckBox, "If checked, shows the RMS value in the Measurement window");
            this.rmsCheckBox.UseVisualStyleBackColor = true;
            // 
            // peakToPeakCheckBox
            // 
            this.peakToPeakCheckBox.AutoSize = true;
            this.peakToPeakCheckBox.Checked = true;
            this.peakToPeakCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.peakToPeakCheckBox.Location = new System.Drawing.Point(122, 44);
            this.peakToPeakCheckBox.Name = "peakToPeakCheckBox";
            this.peakToPeakCheckBox.Size = new System.Drawing.Size(91, 17);
            this.peakToPeakCheckBox.TabIndex = 16;
            this.peakToPeakCheckBox.Text = "&Peak-to-Peak";
            this.toolTip1.SetToolTip(this.peakToPeakCheckBox, "If checked, shows the peak-to-peak value in the Measurement window");
            this.peakToPeakCheckBox.UseVisualStyleBackColor = true;
            // 
            // frequencyCheckBox
            // 
            this.frequencyCheckBox.AutoSize = true;
            this.frequencyCheckBox.Checked = true;
            this.frequencyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.frequencyCheckBox.Location = new System.Drawing.Point(122, 20);
            this.frequencyCheckBox.Name = "frequencyCheckBox";
            this.frequencyCheckBox.Size = new System.Drawing.Size(76, 17);
            this.frequencyCheckBox.TabIndex = 15;
            this.frequencyCheckBox.Text = "&Frequency";
            this.toolTip1.SetToolTip(this.frequencyCheckBox, "If checked, shows the frequency value in the Measurement window");
            this.frequencyCheckBox.UseVisualStyleBackColor = true;
            // 
            // meanCheckBox
            // 
            this.meanCheckBox.AutoSize = true;
            this.meanCheckBox.Checked = true;
            this.meanCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.meanCheckBox.Location = new System.Drawing.Point(25, 68);
            this.meanCheckBox.Name = "meanCheckBox";
            this.meanCheckBox.Size = new System.Drawing.Size(53, 17);
            this.meanCheckBox.TabIndex = 14;
            this.meanCheckBox.Text = "&Mean";
            this.toolTip1.SetToolTip(this.meanCheckBox, "If checked, shows the mean value in the Measurement window");
            this.meanCheckBox.UseVisualStyleBackColor = true;
            // 
            // minimumCheckBox
            // 
            this.minimumCheckBox.AutoSize = true;
            this.minimumCheckBox.Checked = true;
            this.minimumCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.minimumCheckBox.Location = new System.Drawing.Point(25, 44);
            this.minimumCheckBox.Name = "minimumCheckBox";
            this.minimumCheckBox.Size = new System.Drawing.Size(67, 17);
            this.minimumCheckBox.TabIndex = 13;
            this.minimumCheckBox.Text = "Mi&nimum";
            this.toolTip1.SetToolTip(this.minimumCheckBox, "If checked, shows the minimum value in the Measurement window");
            this.minimumCheckBox.UseVisualStyleBackColor = true;
            // 
            // maximumCheckBox
            // 
            this.maximumCheckBox.AutoSize = true;
            this.maximumCheckBox.Checked = true;
            this.maximumCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.maximumCheckBox.Location = new System.Drawing.Point(25, 20);
            this.maximumCheckBox.Name = "maximumCheckBox";
            this.maximumCheckBox.Size = new System.Drawing.Size(70, 17);
            this.maximumCheckBox.TabIndex = 12;
            this.maximumCheckBox.Text = "Ma&ximum";
            this.toolTip1.SetToolTip(this.maximumCheckBox, "If checked, shows the maximum value in the Measurement window");
            this.maximumCheckBox.UseVisualStyleBackColor = true;
            // 
            // showMeasurementsCheckBox
            // 
            this.showMeasurementsCheckBox.AutoSize = true;
            this.showMeasurementsCheckBox.Checked = true;
            this.showMeasurementsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showMeasurementsCheckBox.Location = new System.Drawing.Point(19, 135);
            this.showMeasurementsCheckBox.Name = "showMeasurementsCheckBox";
            this.showMeasurementsCheckBox.Size = new System.Drawing.Size(124, 17);
            this.showMeasurementsCheckBox.TabIndex = 8;
            this.showMeasurementsCheckBox.Text = "&Show measurements";
            this.toolTip1.SetToolTip(this.showMeasurementsCheckBox, "if checked, the measurement window will be displayed");
            this.showMeasurementsCheckBox.UseVisualStyleBackColor = true;
            // 
            // moveRelatedViewsCheckBox
            // 
            this.moveRelatedViewsCheckBox.AutoSize = true;
            this.moveRelatedViewsCheckBox.Checked = true;
            this.moveRelatedViewsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.moveRelatedViewsCheckBox.Location = new System.Drawing.Point(19, 152);
            this.moveRelatedViewsCheckBox.Name = "moveRelatedViewsCheckBox";
            this.moveRelatedViewsCheckBox.Size = new System.Drawing.Size(118, 17);
            this.moveRelatedViewsCheckBox.TabIndex = 9;
            this.moveRelatedViewsCheckBox.Text = "Move related &views";
            this.toolTip1.SetToolTip(this.moveRelatedViewsCheckBox, "If checked, the Measurement window will move when the oscillscope window is moved" +
                    "");
            this.moveRelatedViewsCheckBox.UseVisualStyleBackColor = true;
            // 
            // loadLastConfigCheckBox
            // 
            this.loadLastConfigCheckBox.AutoSize = true;
            this.loadLastConfigCheckBox.Checked = true;
            this.loadLastConfigCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.loadLastConfigCheckBox.Location = new System.Drawing.Point(19, 118);
            this.loadLastConfigCheckBox.Name = "loadLastConfigCheckBox";
            this.loadLastConfigCheckBox.Size = new System.Drawing.Size(133, 17);
            this.loadLastConfigCheckBox.TabIndex = 7;
            this.loadLastConfigCheckBox.Text = "&Load last configuration";
            this.toolTip1.SetToolTip(this.loadLastConfigCheckBox, "If checked, the configuration at the time the oscilloscope was closed, will be re" +
                    "loaded the next time the osilloscope is opened");
            this.loadLastConfigCheckBox.UseVisualStyleBackColor = true;
            // 
            // showToolTipsCheckBox
            // 
            this.showToolTipsCheckBox.AutoSize = true;
            this.showToolTipsCheckBox.Checked = true;
            this.showToolTipsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolTipsCheckBox.Location = new System.Drawing.Point(19, 169);
            this.showToolTipsCheckBox.Name = "showToolTipsCheckBox";
            this.showToolTipsCheckBox.Size = new System.Drawing.Size(92, 17);
            this.showToolTipsCheckBox.TabIndex = 10;
            this.showToolTipsCheckBox.Text = "Show &tool tips";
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
            this.statusStrip1.Location = new System.Drawing.Point(0, 205);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(545, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 20;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(530, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // precisionNumericUpDown
            // 
            this.precisionNumericUpDown.Location = new System.Drawing.Point(161, 76);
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
            this.precisionNumericUpDown.TabIndex = 29;
            this.precisionNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Data precision in CSV files";
            // 
            // OscilloscopePreferences
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(545, 227);
            this.Controls.Add(this.precisionNumericUpDown);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.showToolTipsCheckBox);
            this.Controls.Add(this.loadLastConfigCheckBox);
            this.Controls.Add(this.moveRelatedViewsCheckBox);
            this.Controls.Add(this.showMeasurementsCheckBox);
            this.Controls.Add(this.measurementsGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.dataFilePathBrowseButton);
            this.Controls.Add(this.configurationFilePathBrowseButton);
            this.Controls.Add(this.dataFilePathTextBox);
            this.Controls.Add(this.configurationFilePathTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OscilloscopePreferences";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Oscilloscope Preference Settings";
            this.Load += new System.EventHandler(this.OscilloscopePreferences_Load);
            this.measurementsGroupBox.ResumeLayout(false);
            this.measurementsGroupBox.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.precisionNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Re-reads the registry each time the form loads, which also resets the saved measurement
        /// baseline, then copies every field into its control.
        /// </summary>
        private void OscilloscopePreferences_Load(object sender, EventArgs e)
        {
            GetPrefsFromRegistry();
            loadLastConfigCheckBox.Checked = m_LoadLastConfig;
            moveRelatedViewsCheckBox.Checked = m_MoveRelatedViews;
            showToolTipsCheckBox.Checked = m_ShowToolTips;
            showMeasurementsCheckBox.Checked = m_ShowMeasurements;
            maximumCheckBox.Checked = m_Maximum;
            minimumCheckBox.Checked = m_Minimum;
            meanCheckBox.Checked = m_Mean;
            frequencyCheckBox.Checked = m_Frequency;
            peakToPeakCheckBox.Checked = m_PeakToPeak;
            rmsCheckBox.Checked = m_Rms;
            // NumericUpDown throws if the value is outside its range, so a stored precision
            // outside 1 to 15 makes this assignment fail.
            precisionNumericUpDown.Value = m_Precision;
            // Setting the text raises TextChanged, which sets each box's Tag and the OK button's
            // enabled state. The data box is set second, so its check decides whether OK starts
            // enabled.
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
            dataFilePathTextBox.Text = m_DataFilePath;

            // Outside the Professional edition the measurement controls are greyed out.
            // GetPrefsFromRegistry has already forced ShowMeasurements to false for those
            // editions.
            if (RentaZa.TracerDAQ.Instruments.Instrument.m_edition != RentaZa.TracerDAQ.Instruments.Edition.Professional)
            {
                showMeasurementsCheckBox.Enabled = false;
                measurementsGroupBox.Enabled = false;
            }
            // Tool tips follow the owner's current setting, not this dialog's checkbox or the
            // value just read.
            toolTip1.Active = m_OwnerForm.ShowToolTips;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Plain accessors over the working fields. A value set here is overwritten by the registry
        /// values when the form loads, and it reaches the registry only through OK.
        /// </summary>
        public bool MoveRelatedViews
        {

            get { return m_MoveRelatedViews; }
            set { m_MoveRelatedViews = value; }

        }

        public bool ShowToolTips
        {
            get { return m_ShowToolTips; }
            set { m_ShowToolTips = value; }
        }

        public bool ShowMeasurements
        {
            get { return m_ShowMeasurements; }
            set { m_ShowMeasurements = value; }
        }

        public bool LoadLastConfig
        {
            get { return m_LoadLastConfig; }
            set { m_LoadLastConfig = value; }
        }

        public bool Maximum
        {
            get { return m_Maximum; }
            set { m_Maximum = value; }
        }

        public bool Minimum
        {
            get { return m_Minimum; }
            set { m_Minimum = value; }
        }

        public bool Mean
        {
            get { return m_Mean; }
            set { m_Mean = value; }
        }

        public bool Frequency
        {
            get { return m_Frequency; }
            set { m_Frequency = value; }
        }

        public bool PeakToPeak
        {
            get { return m_PeakToPeak; }
            set { m_PeakToPeak = value; }
        }

        public bool RMS
        {
            get { return m_Rms; }
            set { m_Rms = value; }
        }

        public string ConfigurationFilePath
        {
            get { return m_ConfigurationFilePath; }
            set { m_ConfigurationFilePath = value; }
        }

        public string DataFilePath
        {
            get { return m_DataFilePath; }
            set { m_DataFilePath = value; }
        }

        public string DataLoggerFilePath
        {
            get { return m_DataLoggerFilePath; }
            set { m_DataLoggerFilePath = value; }
        }

        public int Precision
        {
            get { return m_Precision; }
            set { m_Precision = value; }
        }

        /// <summary>
        /// Read-only. It reflects the last OK press, compared with the values read at the most
        /// recent load.
        /// </summary>
        public bool MeasurementStateChanged
        {
            get { return m_measurementStateChanged; }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Clearing the flag lets a Cancel close even if an earlier OK left failed paths in
            // m_invalidPaths.
            m_validatePaths = false;
        }

        /// <summary>
        /// The DialogResult given at the end closes the dialog, and OnClosing then cancels the
        /// close if a folder could not be created. A path that fails keeps its
        /// previous value, and all other settings are still stored.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // initialize before validation
            m_invalidPaths.Clear();

            // validate paths
            m_validatePaths = true;

            m_LoadLastConfig = loadLastConfigCheckBox.Checked;
            m_MoveRelatedViews = moveRelatedViewsCheckBox.Checked;
            m_ShowToolTips = showToolTipsCheckBox.Checked;
            m_ShowMeasurements = showMeasurementsCheckBox.Checked;
            m_Maximum = maximumCheckBox.Checked;
            m_Minimum = minimumCheckBox.Checked;
            m_Mean = meanCheckBox.Checked;
            m_Frequency = frequencyCheckBox.Checked;
            m_PeakToPeak = peakToPeakCheckBox.Checked;
            m_Rms = rmsCheckBox.Checked;
            // The spinner's decimal is converted to int. Its range of 1 to 15 keeps the result in
            // that range.
            m_Precision = Convert.ToInt32(precisionNumericUpDown.Value);

            // For example, saved Mean true and new Mean false makes this true. Turning a box off
            // and back on before OK leaves it false, because only the start and end values are
            // compared.
            if ((m_savedMaximum != m_Maximum) ||
                (m_savedMinimum != m_Minimum) ||
                (m_savedMean != m_Mean) ||
                (m_savedFrequency != m_Frequency) ||
                (m_savedPeakToPeak != m_PeakToPeak) ||
                (m_savedRms != m_Rms))
            {
                m_measurementStateChanged = true;
            }
            else
            {
                m_measurementStateChanged = false;
            }

            // The text box values are read here. The fields change only when the folder exists or
            // is created.
            string configFilePath = configurationFilePathTextBox.Text;
            string dataFilePath = dataFilePathTextBox.Text;

            // try to create the path
            if (!Directory.Exists(configFilePath))
            {
                try
                {
                    // CreateDirectory also creates missing parent folders. Any exception puts the
                    // path in m_invalidPaths and leaves the field at its old value.
                    Directory.CreateDirectory(configFilePath);
                    m_ConfigurationFilePath = configurationFilePathTextBox.Text;
                }
                catch
                {
                    m_invalidPaths.Add(configFilePath);
                }
            }
            else
                m_ConfigurationFilePath = configurationFilePathTextBox.Text;

            // try to create the datapath
            if (!Directory.Exists(dataFilePath))
            {
                try
                {
                    Directory.CreateDirectory(dataFilePath);
                    m_DataFilePath = dataFilePathTextBox.Text;
                }
                catch
                {
                    m_invalidPaths.Add(dataFilePath);
                }
            }
            else
                m_DataFilePath = dataFilePathTextBox.Text;

            // store results in registry for persistence
            StorePrefsInRegistry();
            // OK is given only now: Mono raises the closing events as soon as DialogResult is set,
            // and OnClosing needs the paths checked above.
            DialogResult = DialogResult.OK;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closing is held back only after OK has run and some folder failed. One message box
            // is shown per failed path. Mono closes a Cancel before cancelButton_Click clears the
            // flag, hence the result test.
            if (m_validatePaths && (m_invalidPaths.Count > 0) && DialogResult == DialogResult.OK)
            {
                e.Cancel = true;
                foreach (string path in m_invalidPaths)
                {
                    string msg = string.Format("The path {0} could not be created.   ", path);
                    msg += System.Environment.NewLine;
                    msg += "Please verify the drive letter is valid and specify a new path.   ";
                    MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Setting Cancel stops the form's default help cursor mode, and the help page is opened
        /// instead.
        /// </summary>
        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            e.Cancel = true;
            RentaZa.TracerDAQ.Instruments.HelpManager.ShowHelp(this, @"/2-Oscilloscope/Setup/os_Preferences.htm");
            base.OnHelpButtonClicked(e);
        }

        #endregion

        private void configurationFilePathBrowseButton_Click(object sender, EventArgs e)
        {
            // The chosen folder goes into the field at once rather than on OK. Setting the text
            // then runs the path check through TextChanged.
            m_ConfigurationFilePath = m_Browser.Browse(m_ConfigurationFilePath);
            configurationFilePathTextBox.Text = m_ConfigurationFilePath;
        }

        private void configurationFilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            // Every edit reruns the check that records validity in the Tag and enables or disables
            // OK.
            ValidateConfigFilePath();
        }

        private void configurationFilePathTextBox_Leave(object sender, EventArgs e)
        {
            // A null Tag means the text has never changed, so nothing is restored. A false Tag
            // means the box was left empty, so the text reverts to the stored path, which raises
            // TextChanged again.
            if (configurationFilePathTextBox.Tag != null)
            {
                if ((bool)configurationFilePathTextBox.Tag == false)
                {
                    configurationFilePathTextBox.Text = m_ConfigurationFilePath;
                }
            }
        }

        private void dataFilePathBrowseButton_Click(object sender, EventArgs e)
        {
            // Same pattern as the configuration path, applied to the data folder.
            m_DataFilePath = m_Browser.Browse(m_DataFilePath);
            dataFilePathTextBox.Text = m_DataFilePath;
        }

        private void dataFilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateDataFilePath();
        }

        private void dataFilePathTextBox_Leave(object sender, EventArgs e)
        {
            if (dataFilePathTextBox.Tag != null)
            {
                if ((bool)dataFilePathTextBox.Tag == false)
                {
                    dataFilePathTextBox.Text = m_DataFilePath;
                }
            }
        }

        #region Registry Operations

        private String CreateRegistrySubKey()
        {
            // For example, with the company name "RentaZa" this gives
            // Software\RentaZa\TracerDAQ\Preferences\Oscilloscope under HKEY_CURRENT_USER.
            String subKey = regSubKeyPrefix + m_CompanyName + regSubKeyPostfix;
            return subKey;
        }

        /// <summary>
        /// Builds first-run defaults. Under Vista the base folder is ProgramData on the system
        /// drive, and elsewhere it is the user app data base. Below the base go a company folder
        /// and an application folder, then Config and Data; with drive C: and separator \ this
        /// gives C:\ProgramData\&lt;company&gt;\&lt;application&gt;\Config. Folder creation runs
        /// outside the try, so its exceptions reach the caller. A registry failure shows a message
        /// and returns null, which GetPrefsFromRegistry treats as no preferences.
        /// </summary>
        private RegistryKey CreatePrefsInRegistry()
        {

            RegistryKey regKey = null;
            bool trueValue = true;

            String configPath;
            String dataPath;


            if (m_OSInfo.IsWindowsVista)
            {
                configPath = m_OSInfo.SystemDrive + m_OSInfo.PathSeparator + @"ProgramData";
            }
            else
            {
                configPath = m_OSInfo.UserAppDataPathBase;
            }

            configPath = configPath + m_OSInfo.PathSeparator + m_CompanyName + m_OSInfo.PathSeparator + @"TracerDAQ";

            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }

            dataPath = configPath + m_OSInfo.PathSeparator + @"Data";
            configPath = configPath + m_OSInfo.PathSeparator + @"Config";
            
            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }

            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            
            try
            {
                regKey = Registry.CurrentUser.CreateSubKey(CreateRegistrySubKey());
                if (regKey != null)
                {
                    regKey.SetValue("ConfigPath", configPath, RegistryValueKind.String);
                    regKey.SetValue("DataPath", dataPath, RegistryValueKind.String);
                    // Precision is not written here. The int reader stores its default of 4 the
                    // first time it is read.
                    regKey.SetValue("LoadLastConfig", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("MoveRelatedViews", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("ShowMeasurements", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("Maximum", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("Minimum", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("Mean", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("Frequency", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("PeakToPeak", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("Rms", trueValue, RegistryValueKind.DWord);
                    regKey.SetValue("ShowToolTips", trueValue, RegistryValueKind.DWord);
                }
            }
            catch
            {
                MessageBox.Show("Unable to create registry sub key");
            }

            return regKey;
        }

        /// <summary>
        /// Opens the key writable so the readers can store missing defaults. OpenSubKey returns
        /// null when the key does not exist yet.
        /// </summary>
        private RegistryKey OpenRegistrySubKey()
        {
            RegistryKey regKey = null;
            String subKey = CreateRegistrySubKey();
            regKey = Registry.CurrentUser.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            return regKey;
        }

        /// <summary>
        /// If the key is missing, it is created with defaults. If a single value is missing, its
        /// reader writes the default back, so after one run every value read here exists in the
        /// key. The measurement baseline is then taken from the values just read.
        /// </summary>
        private void GetPrefsFromRegistry()
        {

            bool trueValue = true;

            RegistryKey regKey = OpenRegistrySubKey();

            if (regKey == null)
            {
                regKey = CreatePrefsInRegistry();
            }

            if (regKey != null)
            {
                // These startup-folder defaults apply only when the key exists but lacks the
                // value, since a new key already holds the created folder paths.
                m_ConfigurationFilePath = GetRegistryObject(regKey, "ConfigPath", Application.StartupPath + @"\Config");
                m_DataFilePath = GetRegistryObject(regKey, "DataPath", Application.StartupPath + @"\Data");

                m_LoadLastConfig = GetRegistryObject(regKey, "LoadLastConfig", trueValue);
                m_MoveRelatedViews = GetRegistryObject(regKey, "MoveRelatedViews", trueValue);
                m_Maximum = GetRegistryObject(regKey, "Maximum", trueValue);
                m_Minimum = GetRegistryObject(regKey, "Minimum", trueValue);
                m_Mean = GetRegistryObject(regKey, "Mean", trueValue);
                m_Frequency = GetRegistryObject(regKey, "Frequency", trueValue);
                m_PeakToPeak = GetRegistryObject(regKey, "PeakToPeak", trueValue);
                m_Rms = GetRegistryObject(regKey, "Rms", trueValue);
                m_ShowToolTips = GetRegistryObject(regKey, "ShowToolTips", trueValue);
                m_Precision = GetRegistryObject(regKey, "Precision", 4);

                m_savedMaximum = m_Maximum;
                m_savedMinimum = m_Minimum;
                m_savedMean = m_Mean;
                m_savedFrequency = m_Frequency;
                m_savedPeakToPeak = m_PeakToPeak;
                m_savedRms = m_Rms;

                // ShowMeasurements is read only for the Professional edition. Other editions get
                // false, and the stored value is neither read nor written.
                if (RentaZa.TracerDAQ.Instruments.Instrument.m_edition == RentaZa.TracerDAQ.Instruments.Edition.Professional)
                {
                    m_ShowMeasurements = GetRegistryObject(regKey, "ShowMeasurements", trueValue);
                }
                else
                {
                    m_ShowMeasurements = false;
                }

                // The key is closed here. StorePrefsInRegistry reopens it separately when OK is
                // pressed.
                regKey.Close();
            }
        }

        /// <summary>
        /// Any stored value kind is turned into text with ToString. A missing value is written as a
        /// String and the default is returned.
        /// </summary>
        private String GetRegistryObject(RegistryKey regKey, String valueName, String defaultValue)
        {
            String value;
            Object regObject = regKey.GetValue(valueName);
            if (regObject != null)
            {
                value = regObject.ToString();
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.String);
                value = defaultValue;
            }
            return value;
        }

        private bool GetRegistryObject(RegistryKey regKey, String valueName, bool defaultValue)
        {
            bool value;
            Object regObject = regKey.GetValue(valueName);
            if (regObject != null)
            {
                // A DWord comes back as an int, so Convert.ToBoolean turns 0 into false and any
                // other number into true. A bool is stored as 1 or 0.
                value = Convert.ToBoolean(regObject);
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
                value = defaultValue;
            }
            return value;
        }

        private int GetRegistryObject(RegistryKey regKey, String valueName, int defaultValue)
        {
            int value;
            Object regObject = regKey.GetValue(valueName);
            if (regObject != null)
            {
                // For example, a missing Precision value is written as the DWord 4, and 4 is
                // returned.
                value = Convert.ToInt32(regObject);
            }
            else
            {
                regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
                value = defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Writes only when the key opens. If the key is gone, nothing is saved and no error is
        /// shown, yet okButton_Click still sets OK.
        /// </summary>
        private void StorePrefsInRegistry()
        {

            RegistryKey regKey = OpenRegistrySubKey();

            if (regKey != null)
            {
                regKey.SetValue("ConfigPath", m_ConfigurationFilePath, RegistryValueKind.String);
                regKey.SetValue("DataPath", m_DataFilePath, RegistryValueKind.String);

                regKey.SetValue("LoadLastConfig", m_LoadLastConfig, RegistryValueKind.DWord);
                regKey.SetValue("MoveRelatedViews", m_MoveRelatedViews, RegistryValueKind.DWord);
                regKey.SetValue("ShowToolTips", m_ShowToolTips, RegistryValueKind.DWord);
                regKey.SetValue("ShowMeasurements", m_ShowMeasurements, RegistryValueKind.DWord);

                regKey.SetValue("Maximum", m_Maximum, RegistryValueKind.DWord);
                regKey.SetValue("Minimum", m_Minimum, RegistryValueKind.DWord);
                regKey.SetValue("Mean", m_Mean, RegistryValueKind.DWord);
                regKey.SetValue("Frequency", m_Frequency, RegistryValueKind.DWord);
                regKey.SetValue("PeakToPeak", m_PeakToPeak, RegistryValueKind.DWord);
                regKey.SetValue("Rms", m_Rms, RegistryValueKind.DWord);
                regKey.SetValue("Precision", m_Precision, RegistryValueKind.DWord);
            }

            if (regKey != null)
            {
                regKey.Close();
            }
        }
        #endregion

        /// <summary>
        /// The flag chooses only the colour, red for true and black for false, and the text is
        /// always replaced. This form calls it only with an empty message, which clears any earlier
        /// text.
        /// </summary>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            toolStripStatusLabel1.Text = msg;
            if (visible)
            {
                toolStripStatusLabel1.ForeColor = Color.Red;
            }
            else
            {
                toolStripStatusLabel1.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Non-empty text marks the box valid in its Tag and enables OK. Empty text disables OK and
        /// marks the box invalid, which the Leave handler uses to restore the stored path. Whether
        /// the folder exists or can be created is tested only in okButton_Click.
        /// </summary>
        private void ValidateConfigFilePath()
        {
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

        /// <summary>
        /// Same check for the data path. Both methods set the one OK button, so whichever box
        /// changed last decides whether OK is enabled.
        /// </summary>
        private void ValidateDataFilePath()
        {
            okButton.Enabled = false;
            dataFilePathTextBox.Tag = false;
            if (dataFilePathTextBox.Text == string.Empty)
            {
                okButton.Enabled = false;
                dataFilePathTextBox.Tag = false;
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                dataFilePathTextBox.Tag = true;
            }
        }
    }
}
