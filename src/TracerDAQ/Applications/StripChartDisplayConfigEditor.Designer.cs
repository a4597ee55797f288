#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RentaZa.TracerDAQ.Instruments;
using Orientation = RentaZa.TracerDAQ.Instruments.Orientation;


#endregion

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Summary description for StripChartDisplayConfigEditor.
    /// </summary>
    public class StripChartDisplayConfigEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region --Variables

        protected TabControl displayTabControl;
        protected TabPage generalTabPage;
        protected TabPage lanesTabPage;

        protected ComboBox colorSchemeComboBox;
        protected Label colorSchemeLabel;
        protected Label contrastLabel;
        protected ComboBox countStyleComboBox;
        protected Label countStyleLabel;
        protected Button foregroundColorButton;
        protected Button backgroundColorButton;
        protected CheckBox enableHotspotCheckBox;
        protected GroupBox displayViewGroupBox;
        protected ComboBox timebaseComboBox;
        protected Label timebaseLabel;
        protected GroupBox displaySettingsGroupBox;
        protected Label upperLimitLabel;
        protected GroupBox lanesGroupBox;
        protected Label numberOfLanesLabel;
        protected NumericUpDown numberOfLanesNumericUpDown;
        protected ListBox lanesListBox;
        protected GroupBox laneSettingsGroupBox;
        protected ComboBox rangeStyleComboBox;
        protected Label rangeStyleLabel;
        protected Label lowerLimitLabel;
        protected Button okButton;
        protected Button cancelButton;
        protected Label selectionTimeLabel;
        protected NumericUpDown contrastNumericUpDown;
        protected NumericUpDown lowerLimitNumericUpDown;
        protected NumericUpDown upperLimitNumericUpDown;
        protected Label foreColorLabel;
        protected Label backColorLabel;
        protected NumericUpDown selectionTimeNumericUpDown;
        protected Label laneLabel;
        private TextBox laneLabelTextBox;
        private TabPage markerTabPage;
        protected GroupBox groupBox1;
        protected ComboBox markerOrientationComboBox;
        protected Label markerOrientationLabel;
        protected GroupBox groupBox2;
        protected ListBox markersListBox;
        protected CheckBox markerEnabledCheckBox;
        protected Label markerColorLabel;
        protected Button markerColorButton;
        private ToolTip displaySettingsToolTip;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        private string g_MaxContrastReachedMsg = "Maximum contrast reached.";
        private string g_MaxSelectionTimeReachedMsg = "Maximum selection time reached.";
        private string g_MaxNumberOfLanesReachedMsg = "Maximum number of lanes has been reached.";
        private string g_MaxUpperLimitReachedMsg = "Maximum upper limit has been reached.";
        private string g_MaxLowerLimitReachedMsg = "Maximum lower limit has been reached.";
        private string g_MaxLaneLabelLengthReachedMsg = "Maximum lane label length has been reached.";

        private string g_MaxContrastExceededMsg = "Maximum contrast of {0} exceeded.";
        private string g_MaxSelectionTimeExceededMsg = "Maximum selection time of {0} exceeded.";
        private string g_MaxNumberOfLanesExceededMsg = "Maximum number of lanes of {0} exceeded.";
        private string g_MaxUpperLimitExceededMsg = "Maximum upper limit of {0} exceeded.";
        private string g_MaxLowerLimitExceededMsg = "Maximum lower limit of {0} exceeded.";

        private string g_MinContrastExceededMsg = "Minimum contrast of {0} exceeded.";
        private string g_MinSelectionTimeExceededMsg = "Minimum selection time of {0} exceeded.";
        private string g_MinNumberOfLanesExceededMsg = "Minimum number of lanes of {0} exceeded.";
        private string g_MinUpperLimitExceededMsg = "Minimum upper limit of {0} exceeded.";
        private string g_MinLowerLimitExceededMsg = "Minimum lower limit of {0} exceeded.";

        private string g_InvalidContrastMsg = "Contrast is invalid.";
        private string g_InvalidSelectionTimeMsg = "Selection time is invalid.";
        private string g_InvalidNumberOfLanesMsg = "Number of lanes is invalid.";
        private string g_InvalidUpperLimitMsg = "Upper limit is invalid.";
        private string g_InvalidLowerLimitMsg = "Lower limit is invalid.";

        protected Graph m_graph;
        protected StripChart m_StripChart;
        protected Oscilloscope m_Oscilloscope;
        private Form m_Owner;
        private StripChartForm m_StripChartOwner;
        private OscilloscopeForm m_OscilloscopeOwner;
        protected string m_TempDirectory;
        protected bool m_formLoading;
        protected bool m_selectingLanes;
        protected bool m_selectingMarkers;
        protected Color m_rangeStyleColorBeforeDropDown;
        protected Color m_markerOrientationColorBeforeDropDown;
        private int m_hardwareSettingsWarningCount;

        private int m_ContrastDecimals;
        private decimal m_ContrastIncrement;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartDisplayConfigEditor));
            this.displayTabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.displaySettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.selectionTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.countStyleLabel = new System.Windows.Forms.Label();
            this.enableHotspotCheckBox = new System.Windows.Forms.CheckBox();
            this.timebaseComboBox = new System.Windows.Forms.ComboBox();
            this.countStyleComboBox = new System.Windows.Forms.ComboBox();
            this.timebaseLabel = new System.Windows.Forms.Label();
            this.selectionTimeLabel = new System.Windows.Forms.Label();
            this.displayViewGroupBox = new System.Windows.Forms.GroupBox();
            this.foreColorLabel = new System.Windows.Forms.Label();
            this.backColorLabel = new System.Windows.Forms.Label();
            this.contrastNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.colorSchemeComboBox = new System.Windows.Forms.ComboBox();
            this.colorSchemeLabel = new System.Windows.Forms.Label();
            this.foregroundColorButton = new System.Windows.Forms.Button();
            this.backgroundColorButton = new System.Windows.Forms.Button();
            this.contrastLabel = new System.Windows.Forms.Label();
            this.lanesTabPage = new System.Windows.Forms.TabPage();
            this.laneSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.laneLabel = new System.Windows.Forms.Label();
            this.laneLabelTextBox = new System.Windows.Forms.TextBox();
            this.lowerLimitNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.upperLimitNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rangeStyleComboBox = new System.Windows.Forms.ComboBox();
            this.rangeStyleLabel = new System.Windows.Forms.Label();
            this.lowerLimitLabel = new System.Windows.Forms.Label();
            this.upperLimitLabel = new System.Windows.Forms.Label();
            this.lanesGroupBox = new System.Windows.Forms.GroupBox();
            this.numberOfLanesLabel = new System.Windows.Forms.Label();
            this.numberOfLanesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.lanesListBox = new System.Windows.Forms.ListBox();
            this.markerTabPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.markerColorLabel = new System.Windows.Forms.Label();
            this.markerColorButton = new System.Windows.Forms.Button();
            this.markerEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.markerOrientationComboBox = new System.Windows.Forms.ComboBox();
            this.markerOrientationLabel = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.markersListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.displaySettingsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.displayTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.displaySettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selectionTimeNumericUpDown)).BeginInit();
            this.displayViewGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contrastNumericUpDown)).BeginInit();
            this.lanesTabPage.SuspendLayout();
            this.laneSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lowerLimitNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperLimitNumericUpDown)).BeginInit();
            this.lanesGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfLanesNumericUpDown)).BeginInit();
            this.markerTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // displayTabControl
            // 
            this.displayTabControl.Controls.Add(this.generalTabPage);
            this.displayTabControl.Controls.Add(this.lanesTabPage);
            this.displayTabControl.Controls.Add(this.markerTabPage);
            this.displayTabControl.Location = new System.Drawing.Point(3, 12);
            this.displayTabControl.Name = "displayTabControl";
            this.displayTabControl.SelectedIndex = 0;
            this.displayTabControl.Size = new System.Drawing.Size(469, 243);
            this.displayTabControl.TabIndex = 0;
            this.displayTabControl.SelectedIndexChanged += new System.EventHandler(this.DisplayTabControlIndexChanged);
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.displaySettingsGroupBox);
            this.generalTabPage.Controls.Add(this.displayViewGroupBox);
            this.generalTabPage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.generalTabPage.Location = new System.Drawing.Point(4, 22);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.generalTabPage.Size = new System.Drawing.Size(461, 217);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // displaySettingsGroupBox
            // 
            this.displaySettingsGroupBox.Controls.Add(this.selectionTimeNumericUpDown);
            this.displaySettingsGroupBox.Controls.Add(this.countStyleLabel);
            this.displaySettingsGroupBox.Controls.Add(this.enableHotspotCheckBox);
            this.displaySettingsGroupBox.Controls.Add(this.timebaseComboBox);
            this.displaySettingsGroupBox.Controls.Add(this.countStyleComboBox);
            this.displaySettingsGroupBox.Controls.Add(this.timebaseLabel);
            this.displaySettingsGroupBox.Controls.Add(this.selectionTimeLabel);
            this.displaySettingsGroupBox.Location = new System.Drawing.Point(8, 12);
            this.displaySettingsGroupBox.Name = "displaySettingsGroupBox";
            this.displaySettingsGroupBox.Size = new System.Drawing.Size(216, 161);
            this.displaySettingsGroupBox.TabIndex = 0;
            this.displaySettingsGroupBox.TabStop = false;
            this.displaySettingsGroupBox.Text = "Display Settings";
            // 
            // selectionTimeNumericUpDown
            // 
            this.selectionTimeNumericUpDown.DecimalPlaces = 1;
            this.selectionTimeNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.selectionTimeNumericUpDown.Location = new System.Drawing.Point(88, 25);
            this.selectionTimeNumericUpDown.Name = "selectionTimeNumericUpDown";
            this.selectionTimeNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.selectionTimeNumericUpDown.TabIndex = 1;
            this.displaySettingsToolTip.SetToolTip(this.selectionTimeNumericUpDown, "The amount of time marker data\r\nwill remain visible on the display\r\nonce the mous" +
                    "e button is released.");
            this.selectionTimeNumericUpDown.ValueChanged += new System.EventHandler(this.SelectionTimeChanged);
            this.selectionTimeNumericUpDown.Leave += new System.EventHandler(this.selectionTimeNumericUpDown_Leave);
            this.selectionTimeNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.selectionTimeNumericUpDown_KeyUp);
            this.selectionTimeNumericUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectionTimeKeyPress);
            // 
            // countStyleLabel
            // 
            this.countStyleLabel.AutoSize = true;
            this.countStyleLabel.Location = new System.Drawing.Point(4, 88);
            this.countStyleLabel.Name = "countStyleLabel";
            this.countStyleLabel.Size = new System.Drawing.Size(73, 13);
            this.countStyleLabel.TabIndex = 4;
            this.countStyleLabel.Text = "Display &format";
            this.displaySettingsToolTip.SetToolTip(this.countStyleLabel, "The data format for horizontal display.");
            // 
            // enableHotspotCheckBox
            // 
            this.enableHotspotCheckBox.AutoSize = true;
            this.enableHotspotCheckBox.Location = new System.Drawing.Point(88, 127);
            this.enableHotspotCheckBox.Name = "enableHotspotCheckBox";
            this.enableHotspotCheckBox.Size = new System.Drawing.Size(100, 17);
            this.enableHotspotCheckBox.TabIndex = 6;
            this.enableHotspotCheckBox.Text = "&Enable hotspot ";
            this.displaySettingsToolTip.SetToolTip(this.enableHotspotCheckBox, "Enables or disables the selection\r\nhotspots on the display.");
            this.enableHotspotCheckBox.UseVisualStyleBackColor = true;
            this.enableHotspotCheckBox.CheckedChanged += new System.EventHandler(this.EnableHotspotCheckChanged);
            // 
            // timebaseComboBox
            // 
            this.timebaseComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timebaseComboBox.FormattingEnabled = true;
            this.timebaseComboBox.Location = new System.Drawing.Point(87, 55);
            this.timebaseComboBox.Name = "timebaseComboBox";
            this.timebaseComboBox.Size = new System.Drawing.Size(121, 21);
            this.timebaseComboBox.TabIndex = 3;
            this.displaySettingsToolTip.SetToolTip(this.timebaseComboBox, "The amount of time between each \r\nmajor grid on the display.");
            this.timebaseComboBox.SelectedValueChanged += new System.EventHandler(this.TimebaseSelectionChanged);
            // 
            // countStyleComboBox
            // 
            this.countStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.countStyleComboBox.FormattingEnabled = true;
            this.countStyleComboBox.Location = new System.Drawing.Point(87, 85);
            this.countStyleComboBox.Name = "countStyleComboBox";
            this.countStyleComboBox.Size = new System.Drawing.Size(121, 21);
            this.countStyleComboBox.TabIndex = 5;
            this.displaySettingsToolTip.SetToolTip(this.countStyleComboBox, "The data format to display\r\nat the bottom of the graph.");
            this.countStyleComboBox.SelectedValueChanged += new System.EventHandler(this.CountStyleSelectionChanged);
            // 
            // timebaseLabel
            // 
            this.timebaseLabel.AutoSize = true;
            this.timebaseLabel.Location = new System.Drawing.Point(24, 57);
            this.timebaseLabel.Name = "timebaseLabel";
            this.timebaseLabel.Size = new System.Drawing.Size(53, 13);
            this.timebaseLabel.TabIndex = 2;
            this.timebaseLabel.Text = "&Timebase";
            // 
            // selectionTimeLabel
            // 
            this.selectionTimeLabel.AutoSize = true;
            this.selectionTimeLabel.Location = new System.Drawing.Point(5, 28);
            this.selectionTimeLabel.Name = "selectionTimeLabel";
            this.selectionTimeLabel.Size = new System.Drawing.Size(73, 13);
            this.selectionTimeLabel.TabIndex = 0;
            this.selectionTimeLabel.Text = "&Selection time";
            // 
            // displayViewGroupBox
            // 
            this.displayViewGroupBox.Controls.Add(this.foreColorLabel);
            this.displayViewGroupBox.Controls.Add(this.backColorLabel);
            this.displayViewGroupBox.Controls.Add(this.contrastNumericUpDown);
            this.displayViewGroupBox.Controls.Add(this.colorSchemeComboBox);
            this.displayViewGroupBox.Controls.Add(this.colorSchemeLabel);
            this.displayViewGroupBox.Controls.Add(this.foregroundColorButton);
            this.displayViewGroupBox.Controls.Add(this.backgroundColorButton);
            this.displayViewGroupBox.Controls.Add(this.contrastLabel);
            this.displayViewGroupBox.Location = new System.Drawing.Point(240, 12);
            this.displayViewGroupBox.Name = "displayViewGroupBox";
            this.displayViewGroupBox.Size = new System.Drawing.Size(218, 161);
            this.displayViewGroupBox.TabIndex = 1;
            this.displayViewGroupBox.TabStop = false;
            this.displayViewGroupBox.Text = "Display View";
            // 
            // foreColorLabel
            // 
            this.foreColorLabel.BackColor = System.Drawing.Color.White;
            this.foreColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.foreColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.foreColorLabel.Location = new System.Drawing.Point(175, 123);
            this.foreColorLabel.Name = "foreColorLabel";
            this.foreColorLabel.Size = new System.Drawing.Size(29, 23);
            this.foreColorLabel.TabIndex = 20;
            // 
            // backColorLabel
            // 
            this.backColorLabel.BackColor = System.Drawing.Color.White;
            this.backColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backColorLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.backColorLabel.Location = new System.Drawing.Point(175, 95);
            this.backColorLabel.Name = "backColorLabel";
            this.backColorLabel.Size = new System.Drawing.Size(29, 23);
            this.backColorLabel.TabIndex = 19;
            // 
            // contrastNumericUpDown
            // 
            this.contrastNumericUpDown.DecimalPlaces = 2;
            this.contrastNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.contrastNumericUpDown.Location = new System.Drawing.Point(84, 55);
            this.contrastNumericUpDown.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.contrastNumericUpDown.Name = "contrastNumericUpDown";
            this.contrastNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.contrastNumericUpDown.TabIndex = 3;
            this.displaySettingsToolTip.SetToolTip(this.contrastNumericUpDown, "A value that blends the foreground\r\nand background colors used as the\r\nlane backg" +
                    "round color.");
            this.contrastNumericUpDown.ValueChanged += new System.EventHandler(this.ContrastChanged);
            this.contrastNumericUpDown.Leave += new System.EventHandler(this.contrastNumericUpDown_Leave);
            this.contrastNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.contrastNumericUpDown_KeyUp);
            // 
            // colorSchemeComboBox
            // 
            this.colorSchemeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorSchemeComboBox.FormattingEnabled = true;
            this.colorSchemeComboBox.Location = new System.Drawing.Point(83, 25);
            this.colorSchemeComboBox.Name = "colorSchemeComboBox";
            this.colorSchemeComboBox.Size = new System.Drawing.Size(121, 21);
            this.colorSchemeComboBox.TabIndex = 1;
            this.displaySettingsToolTip.SetToolTip(this.colorSchemeComboBox, "A list of predefined combinations of \r\nbackground and foreground colors\r\nand cont" +
                    "rast value.");
            this.colorSchemeComboBox.SelectedValueChanged += new System.EventHandler(this.ColorSchemeSelectionChanged);
            // 
            // colorSchemeLabel
            // 
            this.colorSchemeLabel.AutoSize = true;
            this.colorSchemeLabel.Location = new System.Drawing.Point(6, 28);
            this.colorSchemeLabel.Name = "colorSchemeLabel";
            this.colorSchemeLabel.Size = new System.Drawing.Size(71, 13);
            this.colorSchemeLabel.TabIndex = 0;
            this.colorSchemeLabel.Text = "Color &scheme";
            // 
            // foregroundColorButton
            // 
            this.foregroundColorButton.Location = new System.Drawing.Point(34, 123);
            this.foregroundColorButton.Name = "foregroundColorButton";
            this.foregroundColorButton.Size = new System.Drawing.Size(135, 23);
            this.foregroundColorButton.TabIndex = 5;
            this.foregroundColorButton.Text = "F&oreground Color ...";
            this.displaySettingsToolTip.SetToolTip(this.foregroundColorButton, "The display\'s foreground color.");
            this.foregroundColorButton.UseVisualStyleBackColor = true;
            this.foregroundColorButton.Click += new System.EventHandler(this.ForeColorButtonClicked);
            // 
            // backgroundColorButton
            // 
            this.backgroundColorButton.Location = new System.Drawing.Point(34, 95);
            this.backgroundColorButton.Name = "backgroundColorButton";
            this.backgroundColorButton.Size = new System.Drawing.Size(135, 23);
            this.backgroundColorButton.TabIndex = 4;
            this.backgroundColorButton.Text = "&Background Color ...";
            this.displaySettingsToolTip.SetToolTip(this.backgroundColorButton, "The display\'s background color.");
            this.backgroundColorButton.UseVisualStyleBackColor = true;
            this.backgroundColorButton.Click += new System.EventHandler(this.BackColorButtonClicked);
            // 
            // contrastLabel
            // 
            this.contrastLabel.AutoSize = true;
            this.contrastLabel.Location = new System.Drawing.Point(31, 57);
            this.contrastLabel.Name = "contrastLabel";
            this.contrastLabel.Size = new System.Drawing.Size(46, 13);
            this.contrastLabel.TabIndex = 2;
            this.contrastLabel.Text = "&Contrast";
            // 
            // lanesTabPage
            // 
            this.lanesTabPage.Controls.Add(this.laneSettingsGroupBox);
            this.lanesTabPage.Controls.Add(this.lanesGroupBox);
            this.lanesTabPage.Location = new System.Drawing.Point(4, 22);
            this.lanesTabPage.Name = "lanesTabPage";
            this.lanesTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.lanesTabPage.Size = new System.Drawing.Size(461, 217);
            this.lanesTabPage.TabIndex = 1;
            this.lanesTabPage.Text = "Lanes";
            this.lanesTabPage.UseVisualStyleBackColor = true;
            // 
            // laneSettingsGroupBox
            // 
            this.laneSettingsGroupBox.Controls.Add(this.laneLabel);
            this.laneSettingsGroupBox.Controls.Add(this.laneLabelTextBox);
            this.laneSettingsGroupBox.Controls.Add(this.lowerLimitNumericUpDown);
            this.laneSettingsGroupBox.Controls.Add(this.upperLimitNumericUpDown);
            this.laneSettingsGroupBox.Controls.Add(this.rangeStyleComboBox);
            this.laneSettingsGroupBox.Controls.Add(this.rangeStyleLabel);
            this.laneSettingsGroupBox.Controls.Add(this.lowerLimitLabel);
            this.laneSettingsGroupBox.Controls.Add(this.upperLimitLabel);
            this.laneSettingsGroupBox.Location = new System.Drawing.Point(220, 12);
            this.laneSettingsGroupBox.Name = "laneSettingsGroupBox";
            this.laneSettingsGroupBox.Size = new System.Drawing.Size(225, 193);
            this.laneSettingsGroupBox.TabIndex = 1;
            this.laneSettingsGroupBox.TabStop = false;
            this.laneSettingsGroupBox.Text = "Lane Settings";
            // 
            // laneLabel
            // 
            this.laneLabel.AutoSize = true;
            this.laneLabel.Location = new System.Drawing.Point(40, 48);
            this.laneLabel.Name = "laneLabel";
            this.laneLabel.Size = new System.Drawing.Size(33, 13);
            this.laneLabel.TabIndex = 0;
            this.laneLabel.Text = "L&abel";
            // 
            // laneLabelTextBox
            // 
            this.laneLabelTextBox.Location = new System.Drawing.Point(78, 45);
            this.laneLabelTextBox.MaxLength = 5;
            this.laneLabelTextBox.Name = "laneLabelTextBox";
            this.laneLabelTextBox.Size = new System.Drawing.Size(118, 20);
            this.laneLabelTextBox.TabIndex = 1;
            this.displaySettingsToolTip.SetToolTip(this.laneLabelTextBox, "The label to display for the selected lane(s).\r\nThe max number of characters is 8" +
                    ".");
            this.laneLabelTextBox.TextChanged += new System.EventHandler(this.LaneLabelChanged);
            // 
            // lowerLimitNumericUpDown
            // 
            this.lowerLimitNumericUpDown.DecimalPlaces = 2;
            this.lowerLimitNumericUpDown.Location = new System.Drawing.Point(78, 109);
            this.lowerLimitNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.lowerLimitNumericUpDown.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.lowerLimitNumericUpDown.Name = "lowerLimitNumericUpDown";
            this.lowerLimitNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.lowerLimitNumericUpDown.TabIndex = 5;
            this.displaySettingsToolTip.SetToolTip(this.lowerLimitNumericUpDown, "The lower scale limit for\r\nthe selected lane(s).");
            this.lowerLimitNumericUpDown.ValueChanged += new System.EventHandler(this.LowerLimitChanged);
            this.lowerLimitNumericUpDown.Leave += new System.EventHandler(this.lowerLimitNumericUpDown_Leave);
            this.lowerLimitNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lowerLimitNumericUpDown_KeyUp);
            // 
            // upperLimitNumericUpDown
            // 
            this.upperLimitNumericUpDown.DecimalPlaces = 2;
            this.upperLimitNumericUpDown.Location = new System.Drawing.Point(78, 78);
            this.upperLimitNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upperLimitNumericUpDown.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.upperLimitNumericUpDown.Name = "upperLimitNumericUpDown";
            this.upperLimitNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.upperLimitNumericUpDown.TabIndex = 3;
            this.displaySettingsToolTip.SetToolTip(this.upperLimitNumericUpDown, "The upper scale limit for\r\nthe selected lane(s).");
            this.upperLimitNumericUpDown.ValueChanged += new System.EventHandler(this.UpperLimitChanged);
            this.upperLimitNumericUpDown.Leave += new System.EventHandler(this.upperLimitNumericUpDown_Leave);
            this.upperLimitNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.upperLimitNumericUpDown_KeyUp);
            // 
            // rangeStyleComboBox
            // 
            this.rangeStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rangeStyleComboBox.FormattingEnabled = true;
            this.rangeStyleComboBox.Location = new System.Drawing.Point(78, 140);
            this.rangeStyleComboBox.Name = "rangeStyleComboBox";
            this.rangeStyleComboBox.Size = new System.Drawing.Size(121, 21);
            this.rangeStyleComboBox.TabIndex = 7;
            this.displaySettingsToolTip.SetToolTip(this.rangeStyleComboBox, "The range style to use\r\nfor the selected lane(s).");
            this.rangeStyleComboBox.DropDownClosed += new System.EventHandler(this.RangeStyleDropDownClosed);
            this.rangeStyleComboBox.SelectedValueChanged += new System.EventHandler(this.RangeStyleChanged);
            this.rangeStyleComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RangeStyleKeyDown);
            this.rangeStyleComboBox.DropDown += new System.EventHandler(this.RangeStyleDropDown);
            // 
            // rangeStyleLabel
            // 
            this.rangeStyleLabel.AutoSize = true;
            this.rangeStyleLabel.Location = new System.Drawing.Point(10, 143);
            this.rangeStyleLabel.Name = "rangeStyleLabel";
            this.rangeStyleLabel.Size = new System.Drawing.Size(63, 13);
            this.rangeStyleLabel.TabIndex = 6;
            this.rangeStyleLabel.Text = "Scale &mode";
            // 
            // lowerLimitLabel
            // 
            this.lowerLimitLabel.AutoSize = true;
            this.lowerLimitLabel.Location = new System.Drawing.Point(15, 111);
            this.lowerLimitLabel.Name = "lowerLimitLabel";
            this.lowerLimitLabel.Size = new System.Drawing.Size(56, 13);
            this.lowerLimitLabel.TabIndex = 4;
            this.lowerLimitLabel.Text = "&Lower limit";
            // 
            // upperLimitLabel
            // 
            this.upperLimitLabel.AutoSize = true;
            this.upperLimitLabel.Location = new System.Drawing.Point(15, 80);
            this.upperLimitLabel.Name = "upperLimitLabel";
            this.upperLimitLabel.Size = new System.Drawing.Size(56, 13);
            this.upperLimitLabel.TabIndex = 2;
            this.upperLimitLabel.Text = "&Upper limit";
            // 
            // lanesGroupBox
            // 
            this.lanesGroupBox.Controls.Add(this.numberOfLanesLabel);
            this.lanesGroupBox.Controls.Add(this.numberOfLanesNumericUpDown);
            this.lanesGroupBox.Controls.Add(this.lanesListBox);
            this.lanesGroupBox.Location = new System.Drawing.Point(8, 12);
            this.lanesGroupBox.Name = "lanesGroupBox";
            this.lanesGroupBox.Size = new System.Drawing.Size(206, 193);
            this.lanesGroupBox.TabIndex = 0;
            this.lanesGroupBox.TabStop = false;
            this.lanesGroupBox.Text = "Lanes";
            // 
            // numberOfLanesLabel
            // 
            this.numberOfLanesLabel.AutoSize = true;
            this.numberOfLanesLabel.Location = new System.Drawing.Point(29, 21);
            this.numberOfLanesLabel.Name = "numberOfLanesLabel";
            this.numberOfLanesLabel.Size = new System.Drawing.Size(88, 13);
            this.numberOfLanesLabel.TabIndex = 0;
            this.numberOfLanesLabel.Text = "&Number of Lanes";
            // 
            // numberOfLanesNumericUpDown
            // 
            this.numberOfLanesNumericUpDown.Location = new System.Drawing.Point(123, 19);
            this.numberOfLanesNumericUpDown.Name = "numberOfLanesNumericUpDown";
            this.numberOfLanesNumericUpDown.Size = new System.Drawing.Size(73, 20);
            this.numberOfLanesNumericUpDown.TabIndex = 1;
            this.numberOfLanesNumericUpDown.ValueChanged += new System.EventHandler(this.NumberOfLanesValueChanged);
            this.numberOfLanesNumericUpDown.Leave += new System.EventHandler(this.numberOfLanesNumericUpDown_Leave);
            this.numberOfLanesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numberOfLanesNumericUpDown_KeyUp);
            // 
            // lanesListBox
            // 
            this.lanesListBox.FormattingEnabled = true;
            this.lanesListBox.Location = new System.Drawing.Point(11, 45);
            this.lanesListBox.Name = "lanesListBox";
            this.lanesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lanesListBox.Size = new System.Drawing.Size(185, 134);
            this.lanesListBox.TabIndex = 2;
            this.displaySettingsToolTip.SetToolTip(this.lanesListBox, "The lane to configure.\r\nYou may select one or more\r\nlanes at a time.");
            this.lanesListBox.SelectedValueChanged += new System.EventHandler(this.LaneSelectionChanged);
            // 
            // markerTabPage
            // 
            this.markerTabPage.Controls.Add(this.groupBox1);
            this.markerTabPage.Controls.Add(this.groupBox2);
            this.markerTabPage.Location = new System.Drawing.Point(4, 22);
            this.markerTabPage.Name = "markerTabPage";
            this.markerTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.markerTabPage.Size = new System.Drawing.Size(461, 217);
            this.markerTabPage.TabIndex = 2;
            this.markerTabPage.Text = "Markers";
            this.markerTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.markerColorLabel);
            this.groupBox1.Controls.Add(this.markerColorButton);
            this.groupBox1.Controls.Add(this.markerEnabledCheckBox);
            this.groupBox1.Controls.Add(this.markerOrientationComboBox);
            this.groupBox1.Controls.Add(this.markerOrientationLabel);
            this.groupBox1.Location = new System.Drawing.Point(220, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(225, 193);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Marker Settings";
            // 
            // markerColorLabel
            // 
            this.markerColorLabel.BackColor = System.Drawing.Color.White;
            this.markerColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.markerColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.markerColorLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.markerColorLabel.Location = new System.Drawing.Point(169, 72);
            this.markerColorLabel.Name = "markerColorLabel";
            this.markerColorLabel.Size = new System.Drawing.Size(29, 23);
            this.markerColorLabel.TabIndex = 2;
            // 
            // markerColorButton
            // 
            this.markerColorButton.Location = new System.Drawing.Point(78, 72);
            this.markerColorButton.Name = "markerColorButton";
            this.markerColorButton.Size = new System.Drawing.Size(85, 23);
            this.markerColorButton.TabIndex = 1;
            this.markerColorButton.Text = "&Color ...";
            this.displaySettingsToolTip.SetToolTip(this.markerColorButton, "This sets the color of\r\nthe selected marker(s).");
            this.markerColorButton.UseVisualStyleBackColor = true;
            this.markerColorButton.Click += new System.EventHandler(this.MarkerColorChanged);
            // 
            // markerEnabledCheckBox
            // 
            this.markerEnabledCheckBox.AutoSize = true;
            this.markerEnabledCheckBox.Location = new System.Drawing.Point(78, 45);
            this.markerEnabledCheckBox.Name = "markerEnabledCheckBox";
            this.markerEnabledCheckBox.Size = new System.Drawing.Size(65, 17);
            this.markerEnabledCheckBox.TabIndex = 0;
            this.markerEnabledCheckBox.Text = "&Enabled";
            this.displaySettingsToolTip.SetToolTip(this.markerEnabledCheckBox, "This enables or disables \r\nthe selected marker(s).");
            this.markerEnabledCheckBox.UseVisualStyleBackColor = true;
            this.markerEnabledCheckBox.CheckedChanged += new System.EventHandler(this.MarkerEnabledChanged);
            // 
            // markerOrientationComboBox
            // 
            this.markerOrientationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.markerOrientationComboBox.FormattingEnabled = true;
            this.markerOrientationComboBox.Location = new System.Drawing.Point(78, 110);
            this.markerOrientationComboBox.Name = "markerOrientationComboBox";
            this.markerOrientationComboBox.Size = new System.Drawing.Size(121, 21);
            this.markerOrientationComboBox.TabIndex = 4;
            this.displaySettingsToolTip.SetToolTip(this.markerOrientationComboBox, "This set the orientation of the \r\nselected markers when only one \r\nlane is maximi" +
                    "zed. You can maximize\r\nany lane by double-clicking on it.");
            this.markerOrientationComboBox.DropDownClosed += new System.EventHandler(this.MarkerOrientationDropDownClosed);
            this.markerOrientationComboBox.SelectedValueChanged += new System.EventHandler(this.MarkerOrientationChanged);
            this.markerOrientationComboBox.DropDown += new System.EventHandler(this.MarkerOrientationDropDown);
            // 
            // markerOrientationLabel
            // 
            this.markerOrientationLabel.AutoSize = true;
            this.markerOrientationLabel.Location = new System.Drawing.Point(14, 113);
            this.markerOrientationLabel.Name = "markerOrientationLabel";
            this.markerOrientationLabel.Size = new System.Drawing.Size(58, 13);
            this.markerOrientationLabel.TabIndex = 3;
            this.markerOrientationLabel.Text = "&Orientation";
            this.markerOrientationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.markersListBox);
            this.groupBox2.Location = new System.Drawing.Point(8, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(206, 193);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Markers";
            // 
            // markersListBox
            // 
            this.markersListBox.FormattingEnabled = true;
            this.markersListBox.Location = new System.Drawing.Point(11, 45);
            this.markersListBox.Name = "markersListBox";
            this.markersListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.markersListBox.Size = new System.Drawing.Size(185, 134);
            this.markersListBox.TabIndex = 0;
            this.displaySettingsToolTip.SetToolTip(this.markersListBox, "The marker to configure.\r\nYou may select one or more\r\nmarkers at a time.");
            this.markersListBox.SelectedValueChanged += new System.EventHandler(this.MarkerSelectionChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(316, 265);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.DisplayConfigurationOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(397, 265);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.DisplayConfigurationCancel);
            // 
            // displaySettingsToolTip
            // 
            this.displaySettingsToolTip.AutoPopDelay = 5000;
            this.displaySettingsToolTip.InitialDelay = 750;
            this.displaySettingsToolTip.IsBalloon = true;
            this.displaySettingsToolTip.ReshowDelay = 100;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 299);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(484, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(469, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // StripChartDisplayConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 321);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.displayTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartDisplayConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Strip Chart Display Settings";
            this.Load += new System.EventHandler(this.DisplayConfigurationLoad);
            this.displayTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.displaySettingsGroupBox.ResumeLayout(false);
            this.displaySettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selectionTimeNumericUpDown)).EndInit();
            this.displayViewGroupBox.ResumeLayout(false);
            this.displayViewGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contrastNumericUpDown)).EndInit();
            this.lanesTabPage.ResumeLayout(false);
            this.laneSettingsGroupBox.ResumeLayout(false);
            this.laneSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lowerLimitNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperLimitNumericUpDown)).EndInit();
            this.lanesGroupBox.ResumeLayout(false);
            this.lanesGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfLanesNumericUpDown)).EndInit();
            this.markerTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Constructors/Destructors

        public StripChartDisplayConfigEditor()
        {
            InitializeComponent();
        }

        public StripChartDisplayConfigEditor(Graph graph, System.Windows.Forms.Form owner)
        {
            g_MaxContrastReachedMsg = "Maximum contrast reached.";
            g_MaxSelectionTimeReachedMsg = "Maximum selection time reached.";
            g_MaxNumberOfLanesReachedMsg = "Maximum number of lanes has been reached.";
            g_MaxUpperLimitReachedMsg = "Maximum upper limit has been reached.";
            g_MaxLowerLimitReachedMsg = "Maximum lower limit has been reached.";
            g_MaxLaneLabelLengthReachedMsg = "Maximum lane label length has been reached.";

            g_MaxContrastExceededMsg = "Maximum contrast of {0} exceeded.";
            g_MaxSelectionTimeExceededMsg = "Maximum selection time of {0} exceeded.";
            g_MaxNumberOfLanesExceededMsg = "Maximum number of lanes of {0} exceeded.";
            g_MaxUpperLimitExceededMsg = "Maximum upper limit of {0} exceeded.";
            g_MaxLowerLimitExceededMsg = "Maximum lower limit of {0} exceeded.";

            g_MinContrastExceededMsg = "Minimum contrast of {0} exceeded.";
            g_MinSelectionTimeExceededMsg = "Minimum selection time of {0} exceeded.";
            g_MinNumberOfLanesExceededMsg = "Minimum number of lanes of {0} exceeded.";
            g_MinUpperLimitExceededMsg = "Minimum upper limit of {0} exceeded.";
            g_MinLowerLimitExceededMsg = "Minimum lower limit of {0} exceeded.";

            g_InvalidContrastMsg = "Contrast is invalid.";
            g_InvalidSelectionTimeMsg = "Selection time is invalid.";
            g_InvalidNumberOfLanesMsg = "Number of lanes is invalid.";
            g_InvalidUpperLimitMsg = "Upper limit is invalid.";
            g_InvalidLowerLimitMsg = "Lower limit is invalid.";


            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_graph = graph;
            m_Owner = owner;

            if (m_graph is StripChart)
            {
                m_StripChart = m_graph as StripChart;
                m_StripChartOwner = m_Owner as StripChartForm;
            }
            else if (m_graph is Oscilloscope)
            {
                m_Oscilloscope = m_graph as Oscilloscope;
                m_OscilloscopeOwner = m_Owner as OscilloscopeForm;
            }


            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null)
                m_TempDirectory = "c:";

            m_TempDirectory += "\\";

            // Initialize the minimum/maximum values for the upper and lower limit numeric controls.
            upperLimitNumericUpDown.Maximum = lowerLimitNumericUpDown.Maximum = new decimal(-1, -1, -1, false, 0);
            upperLimitNumericUpDown.Minimum = lowerLimitNumericUpDown.Minimum = new decimal(-1, -1, -1, true, 0);
        }

        #endregion

        #region -- Event Handlers --

        private void DisplayConfigurationCancel(object sender, System.EventArgs e)
        {
            RestoreDecimalPlacesAndIncrements();

            m_graph.RecallTempConfig(m_TempDirectory + "TempConfig.tmp");
        }

        private void DisplayConfigurationOK(object sender, System.EventArgs e)
        {
        }

        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            string helpMsg;

            e.Cancel = true;

            if (m_graph is StripChart)
            {
                helpMsg = @"/1-Strip_Chart/Display_Operations/SC_Display.htm";
            }
            else
            {
                helpMsg = @"/2-Oscilloscope/Display_Operations/os_channels.htm";
            }

            HelpManager.ShowHelp(this, helpMsg);

            base.OnHelpButtonClicked(e);
        }

        private void DisplayConfigurationLoad(object sender, System.EventArgs e)
        {
            if (!DesignMode)
            {
                decimal range;
                int numRange;
                int index;

                m_formLoading = true;

                SaveDecimalPlacesAndIncrements();

                // Initialize the hardware settings warning count.
                m_hardwareSettingsWarningCount = 0;

                m_graph.SaveTempConfig(m_TempDirectory + "TempConfig.tmp");

                // Initialize the display settings controls
                Array timebaseRanges = Enum.GetValues(m_graph.Timebase.scale.GetType());

                int startIndex;
                int endIndex;
                if (m_Oscilloscope != null)
                {
                    startIndex = Array.IndexOf(timebaseRanges, TimebaseScale.ToAutoScale) + 1;
                    endIndex = Array.IndexOf(timebaseRanges, TimebaseScale.To10sPerDiv) + 1;
                    numRange = (endIndex - startIndex);
                }
                else
                {
                    startIndex = 0;
                    endIndex = timebaseRanges.GetLength(0);
                    numRange = endIndex;
                }

                TimebaseScale[] range1 = new TimebaseScale[numRange];

                for (index = startIndex, numRange = 0; index < endIndex; index++)
                {
                    range1.SetValue(timebaseRanges.GetValue(index), numRange++);
                }

                selectionTimeNumericUpDown.Value = Convert.ToDecimal(m_graph.SelectionTime);
                timebaseComboBox.DataSource = range1;
                timebaseComboBox.SelectedItem = m_graph.Timebase.scale;
                enableHotspotCheckBox.Checked = m_graph.HotspotEnabled;

                colorSchemeComboBox.DataSource = Enum.GetValues(m_graph.ColorScheme.GetType());
                colorSchemeComboBox.SelectedItem = m_graph.ColorScheme;

                contrastNumericUpDown.Value = Convert.ToDecimal(m_graph.Contrast);

                backColorLabel.BackColor = m_graph.BackColor;
                foreColorLabel.BackColor = m_graph.ForeColor;

                if (m_Oscilloscope != null)
                {
                    this.Text = "Oscilloscope Display Settings";
                }

                if (m_StripChart != null)
                {
                    countStyleComboBox.DataSource = Enum.GetValues(m_StripChart.CountStyle.GetType());
                    countStyleComboBox.SelectedItem = m_StripChart.CountStyle;

                    laneLabelTextBox.Text = m_StripChart.LaneGroup.lane[0].Label;

                    SetNumberOfLanesLimits();
                    numRange = (int)Math.Min(numberOfLanesNumericUpDown.Maximum,
                       Math.Max(numberOfLanesNumericUpDown.Minimum, m_StripChart.LaneGroup.NumberOfLanes));

                    numberOfLanesNumericUpDown.Value = numRange;

                    lanesListBox.Items.Clear();
                    for (index = 0; index < numRange; index++)
                    {
                        string laneNumber = "Lane" + index.ToString();
                        lanesListBox.Items.Add(laneNumber);
                    }

                    range = Convert.ToDecimal(m_StripChart.LaneGroup.lane[0].Range.UpperLimit);
                    decimal range2 = Convert.ToDecimal(m_StripChart.LaneGroup.lane[0].Range.LowerLimit);
                    if (range > upperLimitNumericUpDown.Maximum)
                        upperLimitNumericUpDown.Maximum = range;
                    if (range2 < lowerLimitNumericUpDown.Minimum)
                        lowerLimitNumericUpDown.Minimum = range2;

                    upperLimitNumericUpDown.Value = range;
                    lowerLimitNumericUpDown.Value = range2;

                    rangeStyleComboBox.DataSource = Enum.GetValues(m_StripChart.LaneGroup.lane[0].Range.RangeStyle.GetType());
                    rangeStyleComboBox.SelectedItem = m_StripChart.LaneGroup.lane[0].Range.RangeStyle;
                    if (m_StripChart.LaneGroup.lane[0].Range.RangeStyle == RangeStyle.Fixed)
                    {
                        upperLimitNumericUpDown.Enabled = true;
                        lowerLimitNumericUpDown.Enabled = true;
                    }
                    else
                    {
                        upperLimitNumericUpDown.Enabled = false;
                        lowerLimitNumericUpDown.Enabled = false;
                    }
                }

                numRange = m_graph.MarkerGroup.NumberOfMarkers;
                markersListBox.Items.Clear();
                for (index = 0; index < numRange; index++)
                {
                    string laneNumber = "Marker" + index.ToString();
                    markersListBox.Items.Add(laneNumber);
                }

                markerEnabledCheckBox.Checked = m_graph.MarkerGroup.marker[0].Enabled;
                markerColorLabel.BackColor = m_graph.MarkerGroup.marker[0].Color;

                markerOrientationComboBox.DataSource = Enum.GetValues(m_graph.MarkerGroup.marker[0].Orientation.GetType());
                markerOrientationComboBox.SelectedItem = m_graph.MarkerGroup.marker[0].Orientation;
                m_formLoading = false;

                if (m_Owner is StripChartForm)
                {
                    displaySettingsToolTip.Active = m_StripChartOwner.ShowToolTips;
                }
                else if (m_Owner is OscilloscopeForm)
                {
                    displaySettingsToolTip.Active = m_OscilloscopeOwner.ShowToolTips;
                }

                if (m_StripChart != null)
                {
                    if (lanesListBox.SelectedItems.Count == 0)
                    {
                        lanesListBox.SelectedIndex = 0;
                    }
                    if (m_StripChart.NumberOfLanesDisplayed == 1)
                    {
                        markerOrientationComboBox.Enabled = true;
                    }
                    else
                    {
                        markerOrientationComboBox.Enabled = false;
                    }
                }

                if (markersListBox.SelectedItems.Count == 0)
                {
                    markersListBox.SelectedIndex = 0;
                }

                if (m_StripChart != null)
                {
                    string msg = "The number of Lanes to display.";
                    msg += System.Environment.NewLine;
                    msg += string.Format("The maximum is {0}.", m_StripChart.MaxLanes);
                    displaySettingsToolTip.SetToolTip(numberOfLanesNumericUpDown, msg);
                }
            }
        }

        // Display Settings Controls

        private void SelectionTimeKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                timebaseComboBox.Focus();
            }
        }

        private void SelectionTimeChanged(object sender, System.EventArgs e)
        {
            if (m_formLoading == false)
            {
                m_graph.SelectionTime = (float)(System.Convert.ToSingle(selectionTimeNumericUpDown.Value));
            }
            ValidateSelectionTime(Convert.ToDecimal(m_graph.SelectionTime), true);
        }

        private void selectionTimeNumericUpDown_Leave(object sender, EventArgs e)
        {
            if (selectionTimeNumericUpDown.Text == string.Empty)
                selectionTimeNumericUpDown.Text = selectionTimeNumericUpDown.Value.ToString();

            UpdateStatusLabel("", false);
        }

        private void selectionTimeNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateSelectionTime(false);
        }

        private void TimebaseSelectionChanged(object sender, System.EventArgs e)
        {
            if (m_formLoading == false)
            {
                m_graph.Timebase.Scale = (TimebaseScale)timebaseComboBox.SelectedItem;
                Oscilloscope osc = m_graph as Oscilloscope;
                if (osc != null)
                {
                    if ((TimebaseScale)timebaseComboBox.SelectedItem != TimebaseScale.ToAutoScale)
                    {
                        int index = (int)(TimebaseScale)timebaseComboBox.SelectedItem;
                        float timePerDivision = m_graph.Timebase.TimebaseValues[index];
                        float scanRate = osc.ScanRate * timePerDivision * 10f;
                        if (scanRate < 10f)
                        {
                            string msg =
                                string.Format("Fewer than {0} samples will be acquired",
                                              10);
                            UpdateStatusLabel(msg, true);
                        }
                        else
                        {
                            UpdateStatusLabel("", false);
                        }
                    }
                    else
                    {
                        UpdateStatusLabel("", false);
                    }
                }
            }
        }

        private void CountStyleSelectionChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
                if (m_StripChart != null)
                    m_StripChart.CountStyle = (CountStyle)countStyleComboBox.SelectedItem;
        }

        private void EnableHotspotCheckChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
                m_graph.HotspotEnabled = enableHotspotCheckBox.Checked;
        }

        private void ColorSchemeSelectionChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
            {
                m_graph.ColorScheme = (ColorScheme)colorSchemeComboBox.SelectedItem;
                contrastNumericUpDown.Value = Convert.ToDecimal(m_graph.Contrast);

                backColorLabel.BackColor = m_graph.BackColor;
                foreColorLabel.BackColor = m_graph.ForeColor;
            }
        }

        private void ContrastChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
            {
                m_graph.Contrast = (float)(System.Convert.ToSingle(contrastNumericUpDown.Value));
                if (m_graph.ColorScheme != (ColorScheme)colorSchemeComboBox.SelectedItem)
                    colorSchemeComboBox.SelectedItem = m_graph.ColorScheme;

                ValidateContrast(Convert.ToDecimal(m_graph.Contrast), true);
            }
        }

        private void contrastNumericUpDown_Leave(object sender, EventArgs e)
        {
            if (contrastNumericUpDown.Text == string.Empty)
                contrastNumericUpDown.Text = contrastNumericUpDown.Value.ToString();

            UpdateStatusLabel("", false);
        }

        private void contrastNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown numeric = sender as NumericUpDown;
            TextBoxBase textBox = (TextBoxBase)numeric.Controls[1];
            textBox.SelectionStart = numeric.Text.Length;

            ValidateContrast(false);
        }

        private void BackColorButtonClicked(object sender, System.EventArgs e)
        {
            if (m_formLoading == false)
            {
                ColorDialog cDialog = new ColorDialog();
                cDialog.Color = backColorLabel.BackColor;
                if (cDialog.ShowDialog() == DialogResult.OK)
                {
                    backColorLabel.BackColor = cDialog.Color;
                    m_graph.BackColor = cDialog.Color;
                    ColorScheme cs = m_graph.ColorScheme;
                    if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                        colorSchemeComboBox.SelectedItem = m_graph.ColorScheme;
                }
            }
        }

        private void ForeColorButtonClicked(object sender, System.EventArgs e)
        {
            if (m_formLoading == false)
            {
                ColorDialog cDialog = new ColorDialog();
                cDialog.Color = foreColorLabel.BackColor;
                if (cDialog.ShowDialog() == DialogResult.OK)
                {
                    foreColorLabel.BackColor = cDialog.Color;
                    m_graph.ForeColor = cDialog.Color;
                    ColorScheme cs = m_graph.ColorScheme;
                    if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                        colorSchemeComboBox.SelectedItem = m_graph.ColorScheme;
                }
            }
        }

        // Lanes Controls

        private void LaneLabelChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
            {
                if ((m_StripChart != null) && (m_selectingLanes == false) && (lanesListBox.SelectedIndices.Count >= 0))
                {
                    laneLabelTextBox.ForeColor = Color.Black;
                    for (int index = 0; index < lanesListBox.SelectedIndices.Count; index++)
                    {
                        Lane lane = m_StripChart.LaneGroup.GetLane(lanesListBox.SelectedIndices[index]);
                        lane.Label = laneLabelTextBox.Text;
                    }
                }
            }

            ValidateLaneLabel();
        }

        private void laneLabelTextBox_Leave(object sender, EventArgs e)
        {
            if (laneLabelTextBox.Text == string.Empty)
            {
                laneLabelTextBox.Text = lanesListBox.SelectedItem.ToString();
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
        }

        private void laneLabelTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateLaneLabel();
        }

        private void NumberOfLanesValueChanged(object sender, System.EventArgs e)
        {
            if (m_formLoading == false)
            {
                if (m_StripChart != null)
                {
                    m_StripChart.LaneGroup.NumberOfLanes = Convert.ToInt32(numberOfLanesNumericUpDown.Value);

                    int[] indices = new int[lanesListBox.SelectedIndices.Count];
                    lanesListBox.SelectedIndices.CopyTo(indices, 0);

                    lanesListBox.Items.Clear();

                    for (int i = 0; i < m_StripChart.LaneGroup.NumberOfLanes; i++)
                    {
                        string lane = "Lane" + i.ToString();
                        lanesListBox.Items.Add(lane);
                    }

                    foreach (int index in indices)
                    {
                        if (index < lanesListBox.Items.Count)
                            lanesListBox.SelectedIndex = index;
                    }

                    ValidateNumberOfLanes(m_StripChart.LaneGroup.NumberOfLanes, true);
                    if (lanesListBox.SelectedIndices.Count == 0)
                    {
                        laneLabelTextBox.Enabled = false;
                        upperLimitNumericUpDown.Enabled = false;
                        lowerLimitNumericUpDown.Enabled = false;
                        rangeStyleComboBox.Enabled = false;
                    }
                }
            }
        }

        private void numberOfLanesNumericUpDown_Leave(object sender, EventArgs e)
        {
            if (numberOfLanesNumericUpDown.Text == string.Empty)
                numberOfLanesNumericUpDown.Text = numberOfLanesNumericUpDown.Value.ToString();

            UpdateStatusLabel("", false);
        }

        private void numberOfLanesNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateNumberOfLanes(false);
        }

        private void LaneSelectionChanged(object sender, System.EventArgs e)
        {
            if (m_StripChart != null)
            {
                ListBox.SelectedIndexCollection indices = lanesListBox.SelectedIndices;
                m_selectingLanes = true;

                upperLimitNumericUpDown.ForeColor = Color.Black;
                lowerLimitNumericUpDown.ForeColor = Color.Black;
                rangeStyleComboBox.ForeColor = Color.Black;
                laneLabelTextBox.ForeColor = Color.Black;

                if (indices.Count == 0)
                {
                    laneLabelTextBox.Enabled = false;
                    upperLimitNumericUpDown.Enabled = false;
                    lowerLimitNumericUpDown.Enabled = false;
                    rangeStyleComboBox.Enabled = false;
                }
                else
                {
                    laneLabelTextBox.Enabled = true;
                    rangeStyleComboBox.Enabled = true;

                    int laneIndex = indices[0];
                    laneLabelTextBox.Text = m_StripChart.LaneGroup.lane[laneIndex].Label;
                    rangeStyleComboBox.SelectedItem = m_StripChart.LaneGroup.lane[laneIndex].Range.RangeStyle;

                    if (m_StripChart.LaneGroup.lane[laneIndex].Range.RangeStyle == RangeStyle.Fixed)
                    {
                        upperLimitNumericUpDown.Enabled = true;
                        lowerLimitNumericUpDown.Enabled = true;
                    }
                    else
                    {
                        upperLimitNumericUpDown.Enabled = false;
                        lowerLimitNumericUpDown.Enabled = false;
                    }

                    float uLimit, lLimit;
                    string label = string.Empty;
                    RangeStyle rangeStyle;

                    float uPreviousLimit = m_StripChart.LaneGroup.lane[laneIndex].Range.UpperLimit;
                    float lPreviouslimit = m_StripChart.LaneGroup.lane[laneIndex].Range.LowerLimit;
                    string previousLabel = m_StripChart.LaneGroup.lane[laneIndex].Label;
                    RangeStyle previousRangeStyle = (RangeStyle)rangeStyleComboBox.SelectedItem;
                    foreach (int index in indices)
                    {
                        uLimit = m_StripChart.LaneGroup.lane[index].Range.UpperLimit;
                        lLimit = m_StripChart.LaneGroup.lane[index].Range.LowerLimit;
                        rangeStyle = m_StripChart.LaneGroup.lane[index].Range.RangeStyle;
                        label = m_StripChart.LaneGroup.lane[index].Label;
                        if (uLimit != uPreviousLimit)
                        {
                            upperLimitNumericUpDown.ForeColor = Color.Gray;
                        }
                        if (lLimit != lPreviouslimit)
                        {
                            lowerLimitNumericUpDown.ForeColor = Color.Gray;
                        }
                        if (rangeStyle != previousRangeStyle)
                        {
                            rangeStyleComboBox.ForeColor = Color.Gray;
                        }
                        if (label != previousLabel)
                        {
                            laneLabelTextBox.ForeColor = Color.Gray;
                        }

                        uPreviousLimit = uLimit;
                        lPreviouslimit = lLimit;
                        previousRangeStyle = rangeStyle;
                        previousLabel = label;
                    }
                    SetLaneRangeValues(indices[0]);
                }
                m_selectingLanes = false;
            }
        }

        private void UpperLimitChanged(object sender, EventArgs e)
        {
            if (m_StripChart != null)
            {
                ListBox.SelectedIndexCollection indices = lanesListBox.SelectedIndices;

                if ((m_formLoading == false) && (m_selectingLanes == false))
                {
                    if (upperLimitNumericUpDown.ForeColor != Color.Black)
                    {
                        upperLimitNumericUpDown.ForeColor = Color.Black;
                    }

                    float upperLimit = (float)(System.Convert.ToSingle(upperLimitNumericUpDown.Value));
                    foreach (int index in indices)
                    {
                        m_StripChart.LaneGroup.lane[index].Range.UpperLimit = upperLimit;
                    }

                    ValidateUpperLimit(Convert.ToDecimal(upperLimit), true);
                }
            }
        }

        private void upperLimitNumericUpDown_Leave(object sender, EventArgs e)
        {
            if (upperLimitNumericUpDown.Text == string.Empty)
                upperLimitNumericUpDown.Text = upperLimitNumericUpDown.Value.ToString();

            UpdateStatusLabel("", false);
        }


        private void upperLimitNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_StripChart != null)
            {
                if (upperLimitNumericUpDown.ForeColor != Color.Black)
                {
                    upperLimitNumericUpDown.ForeColor = Color.Black;
                }
            }
            ValidateUpperLimit(false);
        }

        private void LowerLimitChanged(object sender, EventArgs e)
        {
            if (m_StripChart != null)
            {
                ListBox.SelectedIndexCollection indices = lanesListBox.SelectedIndices;

                if ((m_formLoading == false) && (m_selectingLanes == false))
                {
                    if (lowerLimitNumericUpDown.ForeColor != Color.Black)
                    {
                        lowerLimitNumericUpDown.ForeColor = Color.Black;
                    }

                    float lowerLimit = (float)(System.Convert.ToSingle(lowerLimitNumericUpDown.Value));
                    foreach (int index in indices)
                    {
                        m_StripChart.LaneGroup.lane[index].Range.LowerLimit = lowerLimit;
                    }

                    ValidateLowerLimit(Convert.ToDecimal(lowerLimit), true);
                }
            }
        }

        private void lowerLimitNumericUpDown_Leave(object sender, EventArgs e)
        {
            if (lowerLimitNumericUpDown.Text == string.Empty)
                lowerLimitNumericUpDown.Text = lowerLimitNumericUpDown.Value.ToString();

            UpdateStatusLabel("", false);
        }

        private void lowerLimitNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_StripChart != null)
            {
                if (lowerLimitNumericUpDown.ForeColor != Color.Black)
                {
                    lowerLimitNumericUpDown.ForeColor = Color.Black;
                }
            }
            ValidateLowerLimit(false);
        }

        private void RangeStyleChanged(object sender, System.EventArgs e)
        {
            if (m_StripChart != null)
            {
                ListBox.SelectedIndexCollection indices = lanesListBox.SelectedIndices;

                if ((m_formLoading == false) && (m_selectingLanes == false))
                {
                    if (rangeStyleComboBox.ForeColor != Color.Black)
                    {
                        rangeStyleComboBox.ForeColor = Color.Black;
                    }

                    RangeStyle rangeStyle = (RangeStyle)rangeStyleComboBox.SelectedItem;
                    foreach (int index in indices)
                    {
                        m_StripChart.LaneGroup.lane[index].Range.RangeStyle = rangeStyle;
                    }
                    if (rangeStyle == RangeStyle.Fixed)
                    {
                        upperLimitNumericUpDown.Enabled = true;
                        lowerLimitNumericUpDown.Enabled = true;
                    }
                    else
                    {
                        upperLimitNumericUpDown.Enabled = false;
                        lowerLimitNumericUpDown.Enabled = false;
                    }
                }
            }
        }

        private void RangeStyleKeyDown(object sender, KeyEventArgs e)
        {
            if (m_StripChart != null)
            {
                if (rangeStyleComboBox.ForeColor != Color.Black)
                {
                    rangeStyleComboBox.ForeColor = Color.Black;
                }
            }
        }

        private void DisplayTabControlIndexChanged(object sender, EventArgs e)
        {
            if ((m_StripChart != null)
            && (displayTabControl.SelectedIndex == 1) // Lanes Tab
            && (lanesListBox.SelectedItems.Count == 0)) // None Selected
            {
                lanesListBox.BeginUpdate();
                lanesListBox.SelectedIndex = 0;
                lanesListBox.ClearSelected();
                lanesListBox.EndUpdate();
            }

            if (displayTabControl.SelectedTab == markerTabPage)
            {
                ListBox.SelectedIndexCollection indices = markersListBox.SelectedIndices;
                if (indices.Count > 0)
                {
                    int firstIndex = indices[0];
                    markerColorLabel.BackColor = m_graph.MarkerGroup.marker[firstIndex].Color;
                    Color color;
                    Color markerColorLabelBackColor = markerColorLabel.BackColor;
                    foreach (int index in indices)
                    {
                        color = m_graph.markerGroup.marker[index].Color;
                        if (color != markerColorLabelBackColor)
                            markerColorLabel.BackColor = Color.LightGray;

                        markerColorLabelBackColor = color;
                    }
                }
            }
        }

        private void RangeStyleDropDown(object sender, EventArgs e)
        {
            if (m_StripChart != null)
            {
                m_rangeStyleColorBeforeDropDown = rangeStyleComboBox.ForeColor;
                rangeStyleComboBox.ForeColor = Color.Black;
            }
        }

        private void RangeStyleDropDownClosed(object sender, EventArgs e)
        {
            if (m_StripChart != null)
            {
                rangeStyleComboBox.ForeColor = m_rangeStyleColorBeforeDropDown;
            }
        }

        private void MarkerSelectionChanged(object sender, EventArgs e)
        {
            ListBox.SelectedIndexCollection indices = markersListBox.SelectedIndices;
            m_selectingMarkers = true;
            markerOrientationComboBox.ForeColor = Color.Black;

            if (indices.Count == 0)
            {
                markerEnabledCheckBox.Enabled = false;
                markerColorButton.Enabled = false;
                markerOrientationComboBox.Enabled = false;
                markerColorLabel.BackColor = Color.LightGray;
            }
            else
            {
                markerEnabledCheckBox.Enabled = true;
                markerColorButton.Enabled = true;
                if (m_StripChart != null)
                {
                    if (m_StripChart.NumberOfLanesDisplayed == 1)
                    {
                        markerOrientationComboBox.Enabled = true;
                    }
                    else
                    {
                        markerOrientationComboBox.Enabled = false;
                    }
                }
                else
                {
                    markerOrientationComboBox.Enabled = true;
                }

                int firstIndex = indices[0];

                markerEnabledCheckBox.Checked = m_graph.MarkerGroup.marker[firstIndex].Enabled;
                markerColorLabel.BackColor = m_graph.MarkerGroup.marker[firstIndex].Color;
                markerOrientationComboBox.SelectedItem = m_graph.markerGroup.marker[firstIndex].Orientation;

                bool enabled;
                Color color;
                Orientation orientation;
                bool previousEnabled = markerEnabledCheckBox.Checked;
                Color previousColor = markerColorLabel.BackColor;
                Orientation previousOrientation = (Orientation)markerOrientationComboBox.SelectedItem;

                foreach (int index in indices)
                {
                    enabled = m_graph.markerGroup.marker[index].Enabled;
                    color = m_graph.markerGroup.marker[index].Color;
                    orientation = m_graph.markerGroup.marker[index].Orientation;
                    if (enabled != previousEnabled)
                        markerEnabledCheckBox.CheckState = CheckState.Indeterminate;
                    if (color != previousColor)
                        markerColorLabel.BackColor = Color.LightGray;
                    if (orientation != previousOrientation)
                        markerOrientationComboBox.ForeColor = Color.Gray;

                    previousEnabled = enabled;
                    previousColor = color;
                    previousOrientation = orientation;
                }
            }

            m_selectingMarkers = false;
        }

        private void MarkerEnabledChanged(object sender, EventArgs e)
        {
            ListBox.SelectedIndexCollection indices = markersListBox.SelectedIndices;

            if ((m_formLoading == false) && (m_selectingMarkers == false))
            {
                if (markerEnabledCheckBox.CheckState == CheckState.Indeterminate)
                {
                    if (markerEnabledCheckBox.Checked)
                    {
                        markerEnabledCheckBox.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        markerEnabledCheckBox.CheckState = CheckState.Unchecked;
                    }
                }

                bool enabled = markerEnabledCheckBox.Checked;
                foreach (int index in indices)
                {
                    m_graph.MarkerGroup.marker[index].Enabled = enabled;
                }
            }
        }

        private void MarkerColorChanged(object sender, EventArgs e)
        {
            if (m_formLoading == false)
            {
                ColorDialog cDialog = new ColorDialog();
                cDialog.Color = markerColorLabel.BackColor;
                if (cDialog.ShowDialog() == DialogResult.OK)
                {
                    ListBox.SelectedIndexCollection indices = markersListBox.SelectedIndices;
                    markerColorLabel.BackColor = cDialog.Color;
                    {
                        foreach (int index in indices)
                        {
                            m_graph.MarkerGroup.marker[index].Color = cDialog.Color;
                        }

                        ColorScheme cs = m_graph.ColorScheme;
                        if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                            colorSchemeComboBox.SelectedItem = m_graph.ColorScheme;
                    }
                }
            }
        }

        private void MarkerOrientationChanged(object sender, EventArgs e)
        {
            ListBox.SelectedIndexCollection indices = markersListBox.SelectedIndices;

            if ((m_formLoading == false) && (m_selectingMarkers == false) && (markerOrientationComboBox.Enabled == true))
            {
                if (markerOrientationComboBox.ForeColor != Color.Black)
                {
                    markerOrientationComboBox.ForeColor = Color.Black;
                }

                Orientation orientation = (Orientation)markerOrientationComboBox.SelectedItem;
                foreach (int index in indices)
                {
                    m_graph.MarkerGroup.marker[index].Orientation = orientation;
                }
            }
        }

        private void MarkerOrientationDropDown(object sender, EventArgs e)
        {
            m_markerOrientationColorBeforeDropDown = markerOrientationComboBox.ForeColor;
            markerOrientationComboBox.ForeColor = Color.Black;
        }

        private void MarkerOrientationDropDownClosed(object sender, EventArgs e)
        {
            markerOrientationComboBox.ForeColor = m_markerOrientationColorBeforeDropDown;
        }

        #endregion

        #region -- Helper Functions --

        private void UpdateStatusLabel(string msg, bool visible)
        {
            this.toolStripStatusLabel1.Text = msg;

            if (visible)
                this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.Red;
            else
                this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.Black;
        }

        private void SetNumberOfLanesLimits()
        {
            RangeInfo range = m_StripChart.GetRangeInfo();
            numberOfLanesNumericUpDown.Minimum = new decimal(1);
            numberOfLanesNumericUpDown.Maximum = new decimal(range.numberOfLanes);
        }

        private void SetLaneRangeValues(int laneNumber)
        {
            lowerLimitNumericUpDown.Value = (decimal)m_StripChart.LaneGroup.lane[laneNumber].Range.LowerLimit;
            upperLimitNumericUpDown.Value = (decimal)m_StripChart.LaneGroup.lane[laneNumber].Range.UpperLimit;
        }

        private void ValidateLaneLabel()
        {
            if (laneLabelTextBox.Text.Length == laneLabelTextBox.MaxLength)
            {
                UpdateStatusLabel(g_MaxLaneLabelLengthReachedMsg, true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
            }
        }

        private void ValidateNumberOfLanes(decimal value, bool displayMsgIfEqual)
        {
            okButton.Enabled = false;
            numberOfLanesNumericUpDown.Tag = false;
            if ((value == numberOfLanesNumericUpDown.Maximum) && displayMsgIfEqual)
            {
                UpdateStatusLabel(g_MaxNumberOfLanesReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < numberOfLanesNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(g_MinNumberOfLanesExceededMsg, numberOfLanesNumericUpDown.Minimum), true);
            }
            else if (value > numberOfLanesNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(g_MaxNumberOfLanesExceededMsg, numberOfLanesNumericUpDown.Maximum), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                numberOfLanesNumericUpDown.Tag = true;
            }
        }

        private void ValidateNumberOfLanes(bool displayMsgIfEqual)
        {
            okButton.Enabled = true;

            try
            {
                decimal value = Convert.ToDecimal(numberOfLanesNumericUpDown.Text);
                ValidateNumberOfLanes(value, displayMsgIfEqual);
            }
            catch (System.Exception)
            {
                numberOfLanesNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        private void ValidateSelectionTime(decimal value, bool displayMsgIfEqual)
        {
            okButton.Enabled = false;
            selectionTimeNumericUpDown.Tag = false;
            if ((value == selectionTimeNumericUpDown.Maximum) && displayMsgIfEqual)
            {
                UpdateStatusLabel(g_MaxSelectionTimeReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < selectionTimeNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(g_MinSelectionTimeExceededMsg, selectionTimeNumericUpDown.Minimum), true);
            }
            else if (value > selectionTimeNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(g_MaxSelectionTimeExceededMsg, selectionTimeNumericUpDown.Maximum), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                selectionTimeNumericUpDown.Tag = true;
            }
        }

        private void ValidateSelectionTime(bool displayMsgIfEqual)
        {
            okButton.Enabled = true;

            try
            {
                decimal value = Convert.ToDecimal(selectionTimeNumericUpDown.Text);

                ValidateSelectionTime(value, displayMsgIfEqual);
            }
            catch (System.Exception)
            {
                selectionTimeNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        private void ValidateContrast(decimal value, bool displayMsgIfEqual)
        {
            okButton.Enabled = false;
            contrastNumericUpDown.Tag = false;
            if ((value == contrastNumericUpDown.Maximum) && displayMsgIfEqual)
            {
                UpdateStatusLabel(g_MaxContrastReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < contrastNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(g_MinContrastExceededMsg, contrastNumericUpDown.Minimum), true);
            }
            else if (value > contrastNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(g_MaxContrastExceededMsg, contrastNumericUpDown.Maximum), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                contrastNumericUpDown.Tag = true;
            }
        }

        private void ValidateContrast(bool displayMsgIfEqual)
        {
            try
            {
                decimal value = Convert.ToDecimal(contrastNumericUpDown.Text);

                ValidateContrast(value, displayMsgIfEqual);
            }
            catch (System.Exception)
            {
                contrastNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        private void ValidateUpperLimit(decimal value, bool displayMsgIfEqual)
        {
            okButton.Enabled = false;
            upperLimitNumericUpDown.Tag = false;
            if ((value == upperLimitNumericUpDown.Maximum) && displayMsgIfEqual)
            {
                UpdateStatusLabel(g_MaxUpperLimitReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < upperLimitNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(g_MinUpperLimitExceededMsg, upperLimitNumericUpDown.Minimum), true);
            }
            else if (value > upperLimitNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(g_MaxUpperLimitExceededMsg, upperLimitNumericUpDown.Maximum), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                upperLimitNumericUpDown.Tag = true;
            }
        }

        private void ValidateUpperLimit(bool displayMsgIfEqual)
        {
            try
            {
                decimal value = Convert.ToDecimal(upperLimitNumericUpDown.Text);

                ValidateUpperLimit(value, displayMsgIfEqual);
            }
            catch (System.Exception)
            {
                upperLimitNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        private void ValidateLowerLimit(decimal value, bool displayMsgIfEqual)
        {
            okButton.Enabled = false;
            lowerLimitNumericUpDown.Tag = false;
            if ((value == lowerLimitNumericUpDown.Maximum) && displayMsgIfEqual)
            {
                UpdateStatusLabel(g_MaxLowerLimitReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < lowerLimitNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(g_MinLowerLimitExceededMsg, lowerLimitNumericUpDown.Minimum), true);
            }
            else if (value > lowerLimitNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(g_MaxLowerLimitExceededMsg, lowerLimitNumericUpDown.Maximum), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                lowerLimitNumericUpDown.Tag = true;
            }
        }

        private void ValidateLowerLimit(bool displayMsgIfEqual)
        {
            try
            {
                decimal value = Convert.ToDecimal(lowerLimitNumericUpDown.Text);

                ValidateLowerLimit(value, displayMsgIfEqual);
            }
            catch (System.Exception)
            {
                lowerLimitNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        private void SaveDecimalPlacesAndIncrements()
        {
            this.m_ContrastDecimals = this.contrastNumericUpDown.DecimalPlaces;
            this.m_ContrastIncrement = this.contrastNumericUpDown.Increment;
        }

        private void RestoreDecimalPlacesAndIncrements()
        {
            contrastNumericUpDown.DecimalPlaces = this.m_ContrastDecimals;
            contrastNumericUpDown.Increment = this.m_ContrastIncrement;
        }

        private void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
        {
            if (control.Tag != null)
            {
                if ((bool)control.Tag == true)
                {
                    bool adjust =
                        (((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) ||
                            ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9)) ||
                            ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back)));

                    if (adjust == true)
                    {
                        string controlText = control.Text;
                        int dpIndex = controlText.IndexOf('.');
                        if (dpIndex >= 0)
                        {
                            int decimalPlaces;
                            TextBoxBase textBox = (TextBoxBase)control.Controls[1];
                            int textBoxSelectionStart = textBox.SelectionStart;

                            decimalPlaces = controlText.Length - dpIndex - 1;

                            if (decimalPlaces > 6)
                            {
                                decimalPlaces = 6;
                            }

                            control.DecimalPlaces = decimalPlaces;
                            control.Increment = (decimal)(1.0 /
                                                          Math.Pow(10, decimalPlaces));

                            textBox.SelectionStart = textBoxSelectionStart;
                        }
                        else
                        {
                            control.DecimalPlaces = 0;
                            control.Increment = (decimal)(1.0);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
