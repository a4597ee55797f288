/*
 * Runs a modal dialog that edits the alarms of a StripChart in place. On load it saves the chart's
 * configuration to a temp file and fills the controls from the chart's alarm and channel groups.
 * Edits on the Input tab are written straight into every selected alarm. The Output tab keeps one
 * device and one channel slot per alarm, and OK copies these into the MccDaqConfig cluster array.
 * Any other close recalls the saved file, and two flags stop the change handlers from writing back
 * values the code itself is loading into the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using static RentaZa.TracerDAQ.Instruments.MccDaq;

namespace TracerDAQ.Applications
{
	//=============================================
	// Alarm Configuration Windows Form Class
	//=============================================
	public class StripChartAlarmConfigEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns AlarmToolTip, so disposing the container in Dispose also releases the tooltip.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label numberOfAlarmsLabel;
		private NumericUpDown numberOfAlarmsNumericUpDown;
		private ListBox alarmsListBox;
		private Label proLabel;
        private ComboBox conditionComboBox;
		private Label conditionLabel;
		private Button colorButton;
		private ComboBox notificationComboBox;
		private Label notificationLabel;
        private ComboBox sourceComboBox;
        private Label sourceLabel;
		private Label levelLabel;
		private Label proximityLabel;
		private Label durationLabel;
		private Button cancelButton;
		private Button okButton;
        private Button configureHwButton;
        private NumericUpDown durationNumericUpDown;
        private NumericUpDown proximityNumericUpDown;
        private NumericUpDown levelNumericUpDown;
        private Label colorLabel;
        private ToolTip AlarmToolTip;
        private TabControl settingsTabControl;
        private TabPage inputTabPage;
        private TabPage outputTabPage;
        private NumericUpDown alarmNumericUpDown;
        private NumericUpDown warningNumericUpDown;
        private NumericUpDown normalNumericUpDown;
        private Label normalLevelLabel;
        private Label alarmLevelLabel;
        private Label warningLevelLabel;
        private ComboBox daqChannelComboBox;
        private ComboBox daqDeviceComboBox;
        private Label daqDeviceLabel;
        private Label daqChannelLabel;

        /// <summary>
        /// The chart being edited; the dialog holds no copy, so every edit is live until a non-OK
        /// close recalls the temp snapshot.
        /// </summary>
        StripChart m_StripChart;

		/// <summary>
		/// Folder for the snapshot file, always ending in a backslash so a file name can be
		/// appended directly.
		/// </summary>
		string m_TempDirectory;
		/// <summary>
		/// True only while AlarmConfigurationLoad runs; the value-change handlers test it and skip
		/// writing to the alarms.
		/// </summary>
		bool m_formLoading;
		/// <summary>
		/// True while AlarmSelectionChanged copies alarm values into the controls, so the change
		/// events those assignments raise are not written back to every selected alarm.
		/// </summary>
		bool m_selectingAlarms;
		/// <summary>
		/// Saved ForeColor of a combo box around its drop-down; gray text marks a field whose
		/// selected alarms hold different values.
		/// </summary>
		Color m_sourceColorBeforeDropDown;
		Color m_conditionColorBeforeDropDown;
		Color m_notificationColorBeforeDropDown;

        /// <summary>
        /// Every resource returned by the chart, read once in the constructor; devices and channels
        /// for the Output tab are filtered from it.
        /// </summary>
        MccDaq.ResourceInfo[] m_resourceInfo;
        /// <summary>
        /// One slot per alarm index, rebuilt each time the Output tab is entered; a slot whose type
        /// is None has no device chosen.
        /// </summary>
        List<MccDaq.ResourceInfo> deviceList;
        /// <summary>
        /// Parallel to deviceList; an entry here claims that channel for the alarm at the same
        /// index, which the channel handlers and drawing code check.
        /// </summary>
        List<MccDaq.ResourceInfo> channelList;
        List<MccDaq.ResourceInfo> rangeList;
        
        /// <summary>
        /// Channel combo index restored when the user picks a channel that another alarm already
        /// claims.
        /// </summary>
        int m_previousSelectedChannelIndex;
         
        /// <summary>
        /// Disposes the designer container, and with it the tooltip, before the base form releases
        /// its controls.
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

		/// <summary>
		/// Builds and places the controls and attaches every event handler used below. The three
		/// output-level spinners on the Output tab get no handlers here, so their values are never
		/// read back.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.numberOfAlarmsLabel = new System.Windows.Forms.Label();
            this.configureHwButton = new System.Windows.Forms.Button();
            this.numberOfAlarmsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.alarmsListBox = new System.Windows.Forms.ListBox();
            this.proLabel = new System.Windows.Forms.Label();
            this.colorLabel = new System.Windows.Forms.Label();
            this.durationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.proximityNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.levelNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.durationLabel = new System.Windows.Forms.Label();
            this.proximityLabel = new System.Windows.Forms.Label();
            this.levelLabel = new System.Windows.Forms.Label();
            this.notificationComboBox = new System.Windows.Forms.ComboBox();
            this.notificationLabel = new System.Windows.Forms.Label();
            this.sourceComboBox = new System.Windows.Forms.ComboBox();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.conditionComboBox = new System.Windows.Forms.ComboBox();
            this.conditionLabel = new System.Windows.Forms.Label();
            this.colorButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.AlarmToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.daqChannelComboBox = new System.Windows.Forms.ComboBox();
            this.daqDeviceComboBox = new System.Windows.Forms.ComboBox();
            this.alarmNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.warningNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.normalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.settingsTabControl = new System.Windows.Forms.TabControl();
            this.inputTabPage = new System.Windows.Forms.TabPage();
            this.outputTabPage = new System.Windows.Forms.TabPage();
            this.normalLevelLabel = new System.Windows.Forms.Label();
            this.alarmLevelLabel = new System.Windows.Forms.Label();
            this.warningLevelLabel = new System.Windows.Forms.Label();
            this.daqChannelLabel = new System.Windows.Forms.Label();
            this.daqDeviceLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfAlarmsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proximityNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.normalNumericUpDown)).BeginInit();
            this.settingsTabControl.SuspendLayout();
            this.inputTabPage.SuspendLayout();
            this.outputTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // numberOfAlarmsLabel
            // 
            this.numberOfAlarmsLabel.AutoSize = true;
            this.numberOfAlarmsLabel.Location = new System.Drawing.Point(21, 14);
            this.numberOfAlarmsLabel.Name = "numberOfAlarmsLabel";
            this.numberOfAlarmsLabel.Size = new System.Drawing.Size(89, 13);
            this.numberOfAlarmsLabel.TabIndex = 0;
            this.numberOfAlarmsLabel.Text = "&Number of alarms";
            // 
            // configureHwButton
            // 
            this.configureHwButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.configureHwButton.Location = new System.Drawing.Point(24, 292);
            this.configureHwButton.Name = "configureHwButton";
            this.configureHwButton.Size = new System.Drawing.Size(127, 23);
            this.configureHwButton.TabIndex = 3;
            this.configureHwButton.Text = "Configure &Hardware ...";
            this.AlarmToolTip.SetToolTip(this.configureHwButton, "This opens a dialog that associates alarms\r\nwith hardware devices and channels.");
            this.configureHwButton.UseVisualStyleBackColor = true;
            this.configureHwButton.Click += new System.EventHandler(this.configureHardwareClick);
            // 
            // numberOfAlarmsNumericUpDown
            // 
            this.numberOfAlarmsNumericUpDown.Location = new System.Drawing.Point(116, 12);
            this.numberOfAlarmsNumericUpDown.Name = "numberOfAlarmsNumericUpDown";
            this.numberOfAlarmsNumericUpDown.Size = new System.Drawing.Size(59, 20);
            this.numberOfAlarmsNumericUpDown.TabIndex = 1;
            this.AlarmToolTip.SetToolTip(this.numberOfAlarmsNumericUpDown, "The number of alarms to configure.\r\nThe maximum is 64.");
            this.numberOfAlarmsNumericUpDown.ValueChanged += new System.EventHandler(this.NumberOfAlarmsChanged);
            // 
            // alarmsListBox
            // 
            this.alarmsListBox.FormattingEnabled = true;
            this.alarmsListBox.Location = new System.Drawing.Point(24, 39);
            this.alarmsListBox.Name = "alarmsListBox";
            this.alarmsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.alarmsListBox.Size = new System.Drawing.Size(151, 225);
            this.alarmsListBox.TabIndex = 2;
            this.AlarmToolTip.SetToolTip(this.alarmsListBox, "The alarm to configure. \r\nYou may select one or \r\nmore alarms at a time.");
            this.alarmsListBox.SelectedValueChanged += new System.EventHandler(this.AlarmSelectionChanged);
            // 
            // proLabel
            // 
            this.proLabel.AutoSize = true;
            this.proLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.proLabel.Location = new System.Drawing.Point(177, 281);
            this.proLabel.Name = "proLabel";
            this.proLabel.Size = new System.Drawing.Size(117, 13);
            this.proLabel.TabIndex = 30;
            this.proLabel.Text = "Available in Pro version";
            // 
            // colorLabel
            // 
            this.colorLabel.BackColor = System.Drawing.Color.White;
            this.colorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorLabel.Location = new System.Drawing.Point(225, 192);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.Size = new System.Drawing.Size(37, 22);
            this.colorLabel.TabIndex = 35;
            // 
            // durationNumericUpDown
            // 
            this.durationNumericUpDown.Location = new System.Drawing.Point(120, 158);
            this.durationNumericUpDown.Name = "durationNumericUpDown";
            this.durationNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.durationNumericUpDown.TabIndex = 11;
            this.AlarmToolTip.SetToolTip(this.durationNumericUpDown, "This how long the source value must be at\r\nthe specified level in order for the a" +
                    "larm to occur.");
            this.durationNumericUpDown.ValueChanged += new System.EventHandler(this.DurationValueChanged);
            this.durationNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DurationKeyDown);
            // 
            // proximityNumericUpDown
            // 
            this.proximityNumericUpDown.Location = new System.Drawing.Point(120, 132);
            this.proximityNumericUpDown.Name = "proximityNumericUpDown";
            this.proximityNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.proximityNumericUpDown.TabIndex = 9;
            this.AlarmToolTip.SetToolTip(this.proximityNumericUpDown, "This is how close the source value should be\r\nto the alarm level to generate a wa" +
                    "rning.");
            this.proximityNumericUpDown.ValueChanged += new System.EventHandler(this.ProximityValueChanged);
            this.proximityNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProximityKeyDown);
            // 
            // levelNumericUpDown
            // 
            this.levelNumericUpDown.Location = new System.Drawing.Point(120, 106);
            this.levelNumericUpDown.Name = "levelNumericUpDown";
            this.levelNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.levelNumericUpDown.TabIndex = 7;
            this.AlarmToolTip.SetToolTip(this.levelNumericUpDown, "This is the level at which the alarm will occur.");
            this.levelNumericUpDown.ValueChanged += new System.EventHandler(this.LevelValueChanged);
            this.levelNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LevelKeyDown);
            // 
            // durationLabel
            // 
            this.durationLabel.AutoSize = true;
            this.durationLabel.Location = new System.Drawing.Point(42, 160);
            this.durationLabel.Name = "durationLabel";
            this.durationLabel.Size = new System.Drawing.Size(73, 13);
            this.durationLabel.TabIndex = 10;
            this.durationLabel.Text = "&Duration (sec)";
            // 
            // proximityLabel
            // 
            this.proximityLabel.AutoSize = true;
            this.proximityLabel.Location = new System.Drawing.Point(43, 134);
            this.proximityLabel.Name = "proximityLabel";
            this.proximityLabel.Size = new System.Drawing.Size(72, 13);
            this.proximityLabel.TabIndex = 8;
            this.proximityLabel.Text = "&Warning level";
            // 
            // levelLabel
            // 
            this.levelLabel.AutoSize = true;
            this.levelLabel.Location = new System.Drawing.Point(57, 108);
            this.levelLabel.Name = "levelLabel";
            this.levelLabel.Size = new System.Drawing.Size(58, 13);
            this.levelLabel.TabIndex = 6;
            this.levelLabel.Text = "Alarm &level";
            // 
            // notificationComboBox
            // 
            this.notificationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.notificationComboBox.FormattingEnabled = true;
            this.notificationComboBox.Location = new System.Drawing.Point(120, 79);
            this.notificationComboBox.Name = "notificationComboBox";
            this.notificationComboBox.Size = new System.Drawing.Size(172, 21);
            this.notificationComboBox.TabIndex = 5;
            this.AlarmToolTip.SetToolTip(this.notificationComboBox, "This is the alarm notification.\r\nThis can be visual only or\r\nvisual plus hardwar" +
                    "e control.");
            this.notificationComboBox.DropDownClosed += new System.EventHandler(this.NotificationDropDownClosed);
            this.notificationComboBox.SelectedValueChanged += new System.EventHandler(this.NotificationValueChanged);
            this.notificationComboBox.DropDown += new System.EventHandler(this.NotificationDropDown);
            // 
            // notificationLabel
            // 
            this.notificationLabel.AutoSize = true;
            this.notificationLabel.Location = new System.Drawing.Point(55, 82);
            this.notificationLabel.Name = "notificationLabel";
            this.notificationLabel.Size = new System.Drawing.Size(60, 13);
            this.notificationLabel.TabIndex = 4;
            this.notificationLabel.Text = "No&tification";
            // 
            // sourceComboBox
            // 
            this.sourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceComboBox.FormattingEnabled = true;
            this.sourceComboBox.Location = new System.Drawing.Point(120, 25);
            this.sourceComboBox.Name = "sourceComboBox";
            this.sourceComboBox.Size = new System.Drawing.Size(172, 21);
            this.sourceComboBox.TabIndex = 1;
            this.AlarmToolTip.SetToolTip(this.sourceComboBox, "This is the channel that is monitored\r\nfor the alarm condition. You may assign\r\nth" +
                    "e same channel to mulitple alarms and\r\nspecify various conditions.");
            this.sourceComboBox.DropDownClosed += new System.EventHandler(this.SourceDropDownClosed);
            this.sourceComboBox.SelectedValueChanged += new System.EventHandler(this.SourceValueChanged);
            this.sourceComboBox.DropDown += new System.EventHandler(this.SourceDropDown);
            // 
            // sourceLabel
            // 
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new System.Drawing.Point(74, 30);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(41, 13);
            this.sourceLabel.TabIndex = 0;
            this.sourceLabel.Text = "&Source";
            // 
            // conditionComboBox
            // 
            this.conditionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.conditionComboBox.FormattingEnabled = true;
            this.conditionComboBox.Location = new System.Drawing.Point(120, 52);
            this.conditionComboBox.Name = "conditionComboBox";
            this.conditionComboBox.Size = new System.Drawing.Size(172, 21);
            this.conditionComboBox.TabIndex = 3;
            this.AlarmToolTip.SetToolTip(this.conditionComboBox, "This is the alarm condition.");
            this.conditionComboBox.DropDownClosed += new System.EventHandler(this.ConditionDropDownClosed);
            this.conditionComboBox.SelectedValueChanged += new System.EventHandler(this.ConditionValueChanged);
            this.conditionComboBox.DropDown += new System.EventHandler(this.ConditionDropDown);
            // 
            // conditionLabel
            // 
            this.conditionLabel.AutoSize = true;
            this.conditionLabel.Location = new System.Drawing.Point(64, 56);
            this.conditionLabel.Name = "conditionLabel";
            this.conditionLabel.Size = new System.Drawing.Size(51, 13);
            this.conditionLabel.TabIndex = 2;
            this.conditionLabel.Text = "&Condition";
            // 
            // colorButton
            // 
            this.colorButton.Location = new System.Drawing.Point(120, 192);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(77, 23);
            this.colorButton.TabIndex = 12;
            this.colorButton.Text = "C&olor ...";
            this.AlarmToolTip.SetToolTip(this.colorButton, "This is the color used to visually display \r\nthe alarm condition on the graph.");
            this.colorButton.UseVisualStyleBackColor = true;
            this.colorButton.Click += new System.EventHandler(this.ColorButtonClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(430, 292);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.AlarmConfigurationCancel);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(333, 292);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.AlarmConfigurationOK);
            // 
            // AlarmToolTip
            // 
            this.AlarmToolTip.AutoPopDelay = 5000;
            this.AlarmToolTip.InitialDelay = 750;
            this.AlarmToolTip.IsBalloon = true;
            this.AlarmToolTip.ReshowDelay = 100;
            // 
            // daqChannelComboBox
            // 
            this.daqChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.daqChannelComboBox.FormattingEnabled = true;
            this.daqChannelComboBox.Location = new System.Drawing.Point(120, 52);
            this.daqChannelComboBox.Name = "daqChannelComboBox";
            this.daqChannelComboBox.Size = new System.Drawing.Size(172, 21);
            this.daqChannelComboBox.TabIndex = 7;
            this.AlarmToolTip.SetToolTip(this.daqChannelComboBox, "This is the alarm condition.");
            this.daqChannelComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.daqChannelDrawItem);
            this.daqChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.DaqChannelSelectedIndexChanged);
            this.daqChannelComboBox.DropDown += new System.EventHandler(this.DaqChannelDropDown);
            // 
            // daqDeviceComboBox
            // 
            this.daqDeviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.daqDeviceComboBox.FormattingEnabled = true;
            this.daqDeviceComboBox.Location = new System.Drawing.Point(120, 25);
            this.daqDeviceComboBox.Name = "daqDeviceComboBox";
            this.daqDeviceComboBox.Size = new System.Drawing.Size(172, 21);
            this.daqDeviceComboBox.TabIndex = 5;
            this.AlarmToolTip.SetToolTip(this.daqDeviceComboBox, "This is the channel that is monitored\r\nfor the alarm condition. You may assign\r\nth" +
                    "e same channel to mulitple alarms and\r\nspecify various conditions.");
            this.daqDeviceComboBox.SelectedIndexChanged += new System.EventHandler(this.DaqDeviceSelectedIndexChanged);
            // 
            // alarmNumericUpDown
            // 
            this.alarmNumericUpDown.Location = new System.Drawing.Point(120, 131);
            this.alarmNumericUpDown.Name = "alarmNumericUpDown";
            this.alarmNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.alarmNumericUpDown.TabIndex = 17;
            this.AlarmToolTip.SetToolTip(this.alarmNumericUpDown, "This how long the source value must be at\r\nthe specified level in order for the a" +
                    "larm to occur.");
            // 
            // warningNumericUpDown
            // 
            this.warningNumericUpDown.Location = new System.Drawing.Point(120, 105);
            this.warningNumericUpDown.Name = "warningNumericUpDown";
            this.warningNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.warningNumericUpDown.TabIndex = 15;
            this.AlarmToolTip.SetToolTip(this.warningNumericUpDown, "This is how close the source value should be\r\nto the alarm level to generate a wa" +
                    "rning.");
            // 
            // normalNumericUpDown
            // 
            this.normalNumericUpDown.Location = new System.Drawing.Point(120, 79);
            this.normalNumericUpDown.Name = "normalNumericUpDown";
            this.normalNumericUpDown.Size = new System.Drawing.Size(172, 20);
            this.normalNumericUpDown.TabIndex = 13;
            this.AlarmToolTip.SetToolTip(this.normalNumericUpDown, "This is the level at which the alarm will occur.");
            // 
            // settingsTabControl
            // 
            this.settingsTabControl.Controls.Add(this.inputTabPage);
            this.settingsTabControl.Controls.Add(this.outputTabPage);
            this.settingsTabControl.Location = new System.Drawing.Point(191, 12);
            this.settingsTabControl.Name = "settingsTabControl";
            this.settingsTabControl.SelectedIndex = 0;
            this.settingsTabControl.Size = new System.Drawing.Size(318, 255);
            this.settingsTabControl.TabIndex = 31;
            this.settingsTabControl.SelectedIndexChanged += new System.EventHandler(this.SettingsTabIndexChanged);
            // 
            // inputTabPage
            // 
            this.inputTabPage.Controls.Add(this.colorLabel);
            this.inputTabPage.Controls.Add(this.conditionComboBox);
            this.inputTabPage.Controls.Add(this.sourceComboBox);
            this.inputTabPage.Controls.Add(this.durationNumericUpDown);
            this.inputTabPage.Controls.Add(this.sourceLabel);
            this.inputTabPage.Controls.Add(this.notificationLabel);
            this.inputTabPage.Controls.Add(this.proximityNumericUpDown);
            this.inputTabPage.Controls.Add(this.conditionLabel);
            this.inputTabPage.Controls.Add(this.notificationComboBox);
            this.inputTabPage.Controls.Add(this.levelNumericUpDown);
            this.inputTabPage.Controls.Add(this.colorButton);
            this.inputTabPage.Controls.Add(this.levelLabel);
            this.inputTabPage.Controls.Add(this.durationLabel);
            this.inputTabPage.Controls.Add(this.proximityLabel);
            this.inputTabPage.Location = new System.Drawing.Point(4, 22);
            this.inputTabPage.Name = "inputTabPage";
            this.inputTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.inputTabPage.Size = new System.Drawing.Size(310, 229);
            this.inputTabPage.TabIndex = 0;
            this.inputTabPage.Text = "Input Settings";
            this.inputTabPage.UseVisualStyleBackColor = true;
            // 
            // outputTabPage
            // 
            this.outputTabPage.Controls.Add(this.alarmNumericUpDown);
            this.outputTabPage.Controls.Add(this.warningNumericUpDown);
            this.outputTabPage.Controls.Add(this.normalNumericUpDown);
            this.outputTabPage.Controls.Add(this.normalLevelLabel);
            this.outputTabPage.Controls.Add(this.alarmLevelLabel);
            this.outputTabPage.Controls.Add(this.warningLevelLabel);
            this.outputTabPage.Controls.Add(this.daqChannelComboBox);
            this.outputTabPage.Controls.Add(this.daqDeviceComboBox);
            this.outputTabPage.Controls.Add(this.daqDeviceLabel);
            this.outputTabPage.Controls.Add(this.daqChannelLabel);
            this.outputTabPage.Location = new System.Drawing.Point(4, 22);
            this.outputTabPage.Name = "outputTabPage";
            this.outputTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.outputTabPage.Size = new System.Drawing.Size(310, 229);
            this.outputTabPage.TabIndex = 1;
            this.outputTabPage.Text = "Output Settings";
            this.outputTabPage.UseVisualStyleBackColor = true;
            // 
            // normalLevelLabel
            // 
            this.normalLevelLabel.AutoSize = true;
            this.normalLevelLabel.Location = new System.Drawing.Point(16, 81);
            this.normalLevelLabel.Name = "normalLevelLabel";
            this.normalLevelLabel.Size = new System.Drawing.Size(98, 13);
            this.normalLevelLabel.TabIndex = 12;
            this.normalLevelLabel.Text = "Normal output level";
            // 
            // alarmLevelLabel
            // 
            this.alarmLevelLabel.AutoSize = true;
            this.alarmLevelLabel.Location = new System.Drawing.Point(23, 133);
            this.alarmLevelLabel.Name = "alarmLevelLabel";
            this.alarmLevelLabel.Size = new System.Drawing.Size(91, 13);
            this.alarmLevelLabel.TabIndex = 16;
            this.alarmLevelLabel.Text = "Alarm output level";
            // 
            // warningLevelLabel
            // 
            this.warningLevelLabel.AutoSize = true;
            this.warningLevelLabel.Location = new System.Drawing.Point(9, 107);
            this.warningLevelLabel.Name = "warningLevelLabel";
            this.warningLevelLabel.Size = new System.Drawing.Size(105, 13);
            this.warningLevelLabel.TabIndex = 14;
            this.warningLevelLabel.Text = "&Warning output level";
            // 
            // daqDeviceLabel
            // 
            this.daqDeviceLabel.AutoSize = true;
            this.daqDeviceLabel.Location = new System.Drawing.Point(52, 29);
            this.daqDeviceLabel.Name = "daqDeviceLabel";
            this.daqDeviceLabel.Size = new System.Drawing.Size(62, 13);
            this.daqDeviceLabel.TabIndex = 4;
            this.daqDeviceLabel.Text = "Daq device";
            // 
            // daqChannelLabel
            // 
            this.daqChannelLabel.AutoSize = true;
            this.daqChannelLabel.Location = new System.Drawing.Point(46, 55);
            this.daqChannelLabel.Name = "daqChannelLabel";
            this.daqChannelLabel.Size = new System.Drawing.Size(68, 13);
            this.daqChannelLabel.TabIndex = 6;
            this.daqChannelLabel.Text = "Daq channel";
            // 
            // StripChartAlarmConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(527, 331);
            this.Controls.Add(this.numberOfAlarmsLabel);
            this.Controls.Add(this.settingsTabControl);
            this.Controls.Add(this.numberOfAlarmsNumericUpDown);
            this.Controls.Add(this.configureHwButton);
            this.Controls.Add(this.alarmsListBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.proLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "StripChartAlarmConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Strip Chart Alarm Settings";
            this.Load += new System.EventHandler(this.AlarmConfigurationLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlarmConfigurationClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numberOfAlarmsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proximityNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.normalNumericUpDown)).EndInit();
            this.settingsTabControl.ResumeLayout(false);
            this.inputTabPage.ResumeLayout(false);
            this.inputTabPage.PerformLayout();
            this.outputTabPage.ResumeLayout(false);
            this.outputTabPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        //-------------------
        //
        // Class Constructor
        //
        //-------------------
        public StripChartAlarmConfigEditor(StripChart stripChart)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            //
            // Set private variables for initial conditions
            //
            m_StripChart = stripChart;

            // If the TEMP environment variable does not exist, use the c: drive.
            // Otherwise, it is up to the user to decide.
            //
            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
            // GetEnvironmentVariable returns null when TEMP is not set.
            if (m_TempDirectory == null)
            {
                m_TempDirectory = "c:";
            }
            // The trailing separator lets "TempConfig.tmp" be appended as a file name, so a TEMP
            // of C:\Temp gives C:\Temp\TempConfig.tmp.
            m_TempDirectory += "\\";

            //
            // Setup the alarm controls
            //
            numberOfAlarmsNumericUpDown.Minimum = 0;
            // The spinner's upper bound comes from the chart; setting Value above it would throw.
            numberOfAlarmsNumericUpDown.Maximum = m_StripChart.maxAlarms;
            // Owner drawing hands item painting to daqChannelDrawItem, which grays channels taken
            // by other alarms.
            daqChannelComboBox.DrawMode = DrawMode.OwnerDrawFixed;

            // Stored Latency values loaded into this spinner must lie between 0.1 and 10000,
            // because NumericUpDown throws ArgumentOutOfRangeException for a Value outside Minimum
            // and Maximum.
            durationNumericUpDown.Minimum = (decimal)0.1;
            durationNumericUpDown.Maximum = 10000;
            durationNumericUpDown.Increment = (decimal)0.1;
            // One decimal place with a 0.1 step, so each arrow click changes the duration by a
            // tenth of a second.
            durationNumericUpDown.DecimalPlaces = 1;
            //
            // Get resource info
            //
            m_resourceInfo = m_StripChart.GetResourceInfo();
            // Starts at the first channel item until a drop-down or a selection records a real
            // index.
            m_previousSelectedChannelIndex = 0;
            //
            // Initialize device list
            //
            InitializeDeviceList();
        }

        //--------------------
        //
        //  Applying and saving changes event handlers
        //
        //--------------------
        private void AlarmConfigurationOK(object sender, System.EventArgs e)
        {
            // Writes one hardware cluster per alarm from the output-tab lists. deviceList stays
            // null until the output tab has been opened; then no cluster changes and the existing
            // array is stored back. An alarm given no device on the tab keeps its stored cluster.
            int i, numberOfClusters;

            // With no Output-tab session the count is zero, so the loop is skipped.
            numberOfClusters = (deviceList != null) ? deviceList.Count : 0;
            ConfigCluster[] clusters;
            // Slots are written by alarm index into this array, so it must hold at least as many
            // clusters as deviceList has slots.
            clusters = ((MccDaqConfig)m_StripChart.AuxSettings.Config).ConfigClusters;

            for (i = 0; i < numberOfClusters; i++)
            {
                // A None slot leaves that alarm's existing cluster untouched.
                if (deviceList[i].type == MccDaq.ResourceType.None)
                    continue;
                // The cluster is built from the device's display text, the channel's name and the
                // constant third argument.
                clusters[i] = new ConfigCluster(deviceList[i].ToString(), channelList[i].name, "Inverted");
            }
            ((MccDaqConfig)m_StripChart.AuxSettings.Config).ConfigClusters = clusters;
            // The OK button's DialogResult is already OK when its Click runs, so the closing
            // handler keeps the edits instead of recalling the snapshot.
            this.Close();
        }

        //-------------------------
        //
        //  Cancelling event handlers
        //
        //-------------------------
        private void AlarmConfigurationCancel(object sender, System.EventArgs e)
        {
            // AlarmConfigurationClosing puts the snapshot back.
            this.Close();
        }

        /// <summary>
        /// Every close but OK puts the snapshot back here: the Cancel button, and the close box,
        /// which closes without the button's click.
        /// </summary>
        private void AlarmConfigurationClosing(object sender, FormClosingEventArgs e)
        {
            // OK is the only result that keeps the live edits; any other result recalls the
            // snapshot file saved on load.
            if (this.DialogResult != DialogResult.OK)
                m_StripChart.RecallTempConfig(m_TempDirectory + "TempConfig.tmp");
        }

        //--------------------------
        //
        //  Opening Configuration form event handler
        //
        //--------------------------
        private void AlarmConfigurationLoad(object sender, System.EventArgs e)
        {
            // Raised before any control is filled, so the ValueChanged events from the assignments
            // below leave the alarms alone.
            m_formLoading = true;

            // make a temp copy of the config
            m_StripChart.SaveTempConfig(m_TempDirectory + "TempConfig.tmp");

            int i, numberOfAlarms;
            int j, numberOfChannels;

            // Both counts come from the chart, not from the controls, so the list reflects what
            // the chart currently holds.
            numberOfAlarms = m_StripChart.AlarmGroup.NumberOfAlarms;
            numberOfChannels = m_StripChart.ChannelGroup.NumberOfChannels;

            //
            // Populate controls for the alarms
            //
            numberOfAlarmsNumericUpDown.Value = System.Convert.ToDecimal(numberOfAlarms);

            // List entries are named Alarm0 to AlarmN-1, so a list index is the alarm index used
            // throughout.
            alarmsListBox.Items.Clear();
            for (i = 0; i < numberOfAlarms; i++)
            {
                string s = "Alarm" + i.ToString();
                alarmsListBox.Items.Add(s);
            }

            sourceComboBox.Items.Clear();
            // Items are added in channel order, so a combo index and a Source value convert into
            // each other by a plain cast.
            for (j = 0; j < numberOfChannels; j++)
            {
                sourceComboBox.Items.Add(m_StripChart.ChannelGroup.channel[j].Name);
            }

            if (sourceComboBox.Items.Count > 0)
            {
                // Leaves the combo empty when the chart has no channels.
                sourceComboBox.SelectedIndex = 0;
            }
            //
            // Populate alarm comboboxes using enums
            //
            conditionComboBox.DataSource = Enum.GetValues(m_StripChart.AlarmGroup.alarm[0].Condition.GetType());
            notificationComboBox.DataSource = Enum.GetValues(m_StripChart.AlarmGroup.alarm[0].Notification.GetType());
            //
            // Update alarm properities
            //
            levelNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[0].Level);
            proximityNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[0].Proximity);
            durationNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[0].Latency);
            // The color swatch is a label whose background shows the alarm color.
            colorLabel.BackColor = m_StripChart.AlarmGroup.alarm[0].Color;

            if (alarmsListBox.SelectedItems.Count > 0)
            {
                alarmsListBox.SelectedIndex = 0;
            }

			// Any edition other than Professional shows the notice and disables every editing
			// control, leaving only viewing, OK and Cancel.
			if (Instrument.m_edition == Edition.Professional)
			{
				proLabel.Visible = false;
			}
			else
			{
				proLabel.Visible = true;
				numberOfAlarmsNumericUpDown.Enabled = false;
				alarmsListBox.Enabled = false;
				configureHwButton.Enabled = false;
				sourceComboBox.Enabled = false;
				conditionComboBox.Enabled = false;
				notificationComboBox.Enabled = false;
				levelNumericUpDown.Enabled = false;
				proximityNumericUpDown.Enabled = false;
				durationNumericUpDown.Enabled = false;
				colorButton.Enabled = false;
			}

			// Selecting Alarm0 runs AlarmSelectionChanged, which loads alarm 0's values into the
			// controls. With no alarms nothing is selected.
			if (alarmsListBox.Items.Count > 0)
				alarmsListBox.SelectedIndex = 0;

            // Cleared only after the first alarm has been selected and shown, so later user edits
            // are written through.
            m_formLoading = false;
        }


        //--------------------
        //
        // Alarm Number event handlers
        //
        //--------------------
        private void NumberOfAlarmsChanged(object sender, System.EventArgs e)
        {
            // Ignores the initial Value assignment made during load.
            if (!(m_formLoading))
            {
                // The new count goes to the chart immediately; a later Cancel undoes it through
                // the snapshot.
                m_StripChart.AlarmGroup.NumberOfAlarms = System.Convert.ToInt32(numberOfAlarmsNumericUpDown.Value);

                // The selection is copied out first because clearing the items drops it.
                int[] selectedIndices = new int[alarmsListBox.SelectedIndices.Count];
                alarmsListBox.SelectedIndices.CopyTo(selectedIndices, 0);

                alarmsListBox.Items.Clear();
                // Update list control
                for (int i = 0; i < m_StripChart.AlarmGroup.NumberOfAlarms; i++)
                {
                    string s = "Alarm" + i.ToString();
                    alarmsListBox.Items.Add(s);
                }
                // The output tab's lists hold one slot per alarm, so they are rebuilt as entering
                // the tab does.
                if (settingsTabControl.SelectedIndex == 1)
                    SettingsTabIndexChanged(sender, e);

                // Reselect previously selected item if possible
                foreach (int i in selectedIndices)
                {
                    // Indices beyond the new count are dropped; with {2, 5} selected and the count
                    // cut to 4, only Alarm2 is selected again.
                    if (i < alarmsListBox.Items.Count)
                    {
                        alarmsListBox.SelectedIndex = i;
                    }
                }

                // With no alarms left there is nothing to edit, so the editing controls are
                // disabled.
                if (m_StripChart.AlarmGroup.NumberOfAlarms == 0)
                {
                    configureHwButton.Enabled = false;
                    sourceComboBox.Enabled = false;
                    conditionComboBox.Enabled = false;
                    notificationComboBox.Enabled = false;
                    levelNumericUpDown.Enabled = false;
                    proximityNumericUpDown.Enabled = false;
                    durationNumericUpDown.Enabled = false;
                    colorButton.Enabled = false;
                }
            }  // if (!(m_formLoading))
        }

        //
        //  Update the default channel settings depending on which channel is selected
        //
        private void AlarmSelectionChanged(object sender, System.EventArgs e)
        {
            // A live view of the selection, used for both the empty check and the per-alarm loops.
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            // resets the daq card value in the nums box when a new alarm is selected.
            // Clearing the list leaves no alarm selected, and so no slot to show.
            if (settingsTabControl.SelectedIndex == 1 && alarmsListBox.SelectedIndex >= 0)
            {
                // A chosen device is shown and its channels listed; a None slot clears the device
                // combo, whose handler then empties the channel list.
                if (deviceList[alarmsListBox.SelectedIndex].type != MccDaq.ResourceType.None)
                {
                    daqDeviceComboBox.SelectedItem = deviceList[alarmsListBox.SelectedIndex];
                    this.PopulateDaqChannelComboBox();
                }
                else
                {
                    daqDeviceComboBox.SelectedIndex = -1;
                }
            }
                

            // Set before any control is touched so the ValueChanged handlers do not copy alarm
            // values back onto every selected alarm.
            m_selectingAlarms = true;

            // Resets every field to black; the comparison below grays only fields that differ.
            sourceComboBox.ForeColor = Color.Black;
            conditionComboBox.ForeColor = Color.Black;
            notificationComboBox.ForeColor = Color.Black;
            levelNumericUpDown.ForeColor = Color.Black;
            proximityNumericUpDown.ForeColor = Color.Black;
            durationNumericUpDown.ForeColor = Color.Black;

            // With nothing selected, the editors are disabled because there is no alarm to write
            // to.
            if (idx.Count == 0)
            {
                sourceComboBox.Enabled = false;
                conditionComboBox.Enabled = false;
                notificationComboBox.Enabled = false;
                levelNumericUpDown.Enabled = false;
                proximityNumericUpDown.Enabled = false;
                durationNumericUpDown.Enabled = false;
                colorButton.Enabled = false;
            }
            else
            {
                sourceComboBox.Enabled = true;
                conditionComboBox.Enabled = true;
                notificationComboBox.Enabled = true;
                levelNumericUpDown.Enabled = true;
                proximityNumericUpDown.Enabled = true;
                durationNumericUpDown.Enabled = true;
                colorButton.Enabled = true;
                // The first selected alarm supplies the values shown.
                int firstIndex = idx[0];

                // Source converts to the combo index because the items were added in channel
                // order.
                sourceComboBox.SelectedIndex = (int)m_StripChart.AlarmGroup.alarm[firstIndex].Source;
                conditionComboBox.SelectedItem = m_StripChart.AlarmGroup.alarm[firstIndex].Condition;
                notificationComboBox.SelectedItem = m_StripChart.AlarmGroup.alarm[firstIndex].Notification;
                levelNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[firstIndex].Level);
                proximityNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[firstIndex].Proximity);
                durationNumericUpDown.Value = System.Convert.ToDecimal(m_StripChart.AlarmGroup.alarm[firstIndex].Latency);
                colorLabel.BackColor = m_StripChart.AlarmGroup.alarm[firstIndex].Color;

                // With several alarms selected, each is compared with the one before it; any
                // difference grays that field. For levels 1, 1 and 2, the third comparison (2
                // against 1) grays the level spinner.
                if (idx.Count > 1)
                {
                    Source source = (Source)sourceComboBox.SelectedIndex;
                    Condition condition = (Condition)conditionComboBox.SelectedItem;
                    Notification notification = (Notification)notificationComboBox.SelectedItem;
                    float level = System.Convert.ToSingle(levelNumericUpDown.Value);
                    float proximity = System.Convert.ToSingle(proximityNumericUpDown.Value);
                    float latency = System.Convert.ToSingle(durationNumericUpDown.Value);
                    Color color = colorLabel.BackColor;

                    foreach (int i in idx)
                    {
                        Source tempSource = m_StripChart.AlarmGroup.alarm[i].Source;
                        Condition tempCondition = m_StripChart.AlarmGroup.alarm[i].Condition;
                        Notification tempNotification = m_StripChart.AlarmGroup.alarm[i].Notification;
                        float tempLevel = m_StripChart.AlarmGroup.alarm[i].Level;
                        float tempProximity = m_StripChart.AlarmGroup.alarm[i].Proximity;
                        float tempLatency = m_StripChart.AlarmGroup.alarm[i].Latency;
                        Color tempColor = m_StripChart.AlarmGroup.alarm[i].Color;

                        if (tempSource != source)
                        {
                            sourceComboBox.ForeColor = Color.Gray;
                        }
                        if (tempCondition != condition)
                        {
                            conditionComboBox.ForeColor = Color.Gray;
                        }
                        if (tempNotification != notification)
                        {
                            notificationComboBox.ForeColor = Color.Gray;
                        }
                        if (tempLevel != level)
                        {
                            levelNumericUpDown.ForeColor = Color.Gray;
                        }
                        if (tempProximity != proximity)
                        {
                            proximityNumericUpDown.ForeColor = Color.Gray;
                        }
                        if (tempLatency != latency)
                        {
                            durationNumericUpDown.ForeColor = Color.Gray;
                        }
                        if (tempColor != color)
                        {
                            // For color, the swatch itself turns light gray instead of the text.
                            colorLabel.BackColor = Color.LightGray;
                        }

                        // Carrying each alarm's values forward makes the next comparison a
                        // neighbor-to-neighbor check, which still finds any difference in the set.
                        source = tempSource;
                        condition = tempCondition;
                        notification = tempNotification;
                        level = tempLevel;
                        proximity = tempProximity;
                        latency = tempLatency;
                        color = tempColor;
                    }
                }
            }
            // From here on, control changes come from the user and are written to the alarms.
            m_selectingAlarms = false;
        }

        //---------------------
        //
        //  Alarm change event handlers
        //  
        //  Update the alarm cluster if the controls have
        //  been changed by the user.
        //
        //  If multiple items are selected, update all
        //  of them.
        //
        //---------------------
        private void SourceValueChanged(object sender, System.EventArgs e)
        {
            // Each editor handler below follows one pattern: skip during load or selection, clear
            // the gray mark, then write the control's value to every selected alarm.
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    // Once a value is chosen, all selected alarms hold it, so the mixed-value gray
                    // no longer applies.
                    if (sourceComboBox.ForeColor != Color.Black)
                    {
                        sourceComboBox.ForeColor = Color.Black;
                    }

                    Source source;

                    // The combo index casts back to a Source value by channel order.
                    source = (Source)sourceComboBox.SelectedIndex;

                    foreach (int i in idx)
                    {
                        m_StripChart.AlarmGroup.alarm[i].Source = source;
                    }
                }
            }  // if (!(m_formLoading))
        }
        private void ConditionValueChanged(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    if (conditionComboBox.ForeColor != Color.Black)
                    {
                        conditionComboBox.ForeColor = Color.Black;
                    }

                    Condition condition;

                    // SelectedItem is a boxed value of the enum array bound during load.
                    condition = (Condition)conditionComboBox.SelectedItem;

                    foreach (int i in idx)
                    {
                        m_StripChart.AlarmGroup.alarm[i].Condition = condition;
                    }
                }
            }  // if (!(m_formLoading))
        }
        private void NotificationValueChanged(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    if (notificationComboBox.ForeColor != Color.Black)
                    {
                        notificationComboBox.ForeColor = Color.Black;
                    }

                    Notification notification;

                    notification = (Notification)notificationComboBox.SelectedItem;

                    foreach (int i in idx)
                    {
                        m_StripChart.AlarmGroup.alarm[i].Notification = notification;
                    }
                }
            }  // if (!(m_formLoading))
        }
        private void LevelValueChanged(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    if (levelNumericUpDown.ForeColor != Color.Black)
                    {
                        levelNumericUpDown.ForeColor = Color.Black;
                    }

                    float level;

                    // NumericUpDown works in decimal while the alarm stores a float, so the value
                    // is converted on each write.
                    level = System.Convert.ToSingle(levelNumericUpDown.Value);

                    foreach (int i in idx)
                    {
                        m_StripChart.AlarmGroup.alarm[i].Level = level;
                    }
                }
            }  // if (!(m_formLoading))

        }
        private void ProximityValueChanged(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    if (proximityNumericUpDown.ForeColor != Color.Black)
                    {
                        proximityNumericUpDown.ForeColor = Color.Black;
                    }
                    float proximity;

                    proximity = System.Convert.ToSingle(proximityNumericUpDown.Value);

                    // The same warning level goes to every selected alarm, replacing any values
                    // that differed.
                    foreach (int i in idx)
                    {
                        m_StripChart.AlarmGroup.alarm[i].Proximity = proximity;
                    }
                }
            }  // if (!(m_formLoading))
        }
        private void DurationValueChanged(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    if (durationNumericUpDown.ForeColor != Color.Black)
                    {
                        durationNumericUpDown.ForeColor = Color.Black;
                    }

                    float duration;

                    duration = System.Convert.ToSingle(durationNumericUpDown.Value);

                    foreach (int i in idx)
                    {
                        // The Duration spinner is stored in the alarm's Latency property.
                        m_StripChart.AlarmGroup.alarm[i].Latency = duration;
                    }
                }
            }  // if (!(m_formLoading))
        }

        //--------------------
        //
        //  Alarm color handlers
        //
        //  Update the color of the alarm and its
        //  indicator in the alarm configuration
        //  form
        //
        //  If multiple alarms are selected, update
        //  all of them.
        //
        //----------------------
        private void ColorButtonClicked(object sender, System.EventArgs e)
        {
            ListBox.SelectedIndexCollection idx = alarmsListBox.SelectedIndices;

            if (!(m_formLoading))
            {
                if (!(m_selectingAlarms))
                {
                    // The dialog opens on the swatch's current color; for a mixed selection that
                    // is the light gray marker.
                    ColorDialog colorDialog = new ColorDialog();

                    colorDialog.Color = colorLabel.BackColor;
                    // A cancelled color dialog changes neither the swatch nor any alarm.
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        colorLabel.BackColor = colorDialog.Color;
                        foreach (int i in idx)
                        {
                            m_StripChart.AlarmGroup.alarm[i].Color = colorDialog.Color;
                        }
                    }
                }
            }  // if (!(m_formLoading))
        }

        //--------------------
        //
        //  Handlers for controls that change color if their values
        //  don't reflect the current alarm properties
        //
        //--------------------
        private void LevelKeyDown(object sender, KeyEventArgs e)
        {
            // Typing turns the text black at once, before the spinner commits a value and
            // ValueChanged fires.
            if (levelNumericUpDown.ForeColor != Color.Black)
            {
                levelNumericUpDown.ForeColor = Color.Black;
            }
        }
        private void ProximityKeyDown(object sender, KeyEventArgs e)
        {
            if (proximityNumericUpDown.ForeColor != Color.Black)
            {
                proximityNumericUpDown.ForeColor = Color.Black;
            }
        }
        private void DurationKeyDown(object sender, KeyEventArgs e)
        {
            if (durationNumericUpDown.ForeColor != Color.Black)
            {
                durationNumericUpDown.ForeColor = Color.Black;
            }
        }
        /// <summary>
        /// When the list closes, the current color is saved and the text turns black.
        /// </summary>
        private void SourceDropDownClosed(object sender, System.EventArgs e)
        {
            m_sourceColorBeforeDropDown = sourceComboBox.ForeColor;
            sourceComboBox.ForeColor = Color.Black;
        }
        /// <summary>
        /// On the next open the color saved at the last close is restored.
        /// </summary>
        private void SourceDropDown(object sender, System.EventArgs e)
        {
            sourceComboBox.ForeColor = m_sourceColorBeforeDropDown;
        }
        private void ConditionDropDownClosed(object sender, System.EventArgs e)
        {
            m_conditionColorBeforeDropDown = conditionComboBox.ForeColor;
            conditionComboBox.ForeColor = Color.Black;
        }
        private void ConditionDropDown(object sender, System.EventArgs e)
        {
            conditionComboBox.ForeColor = m_conditionColorBeforeDropDown;
        }
        /// <summary>
        /// Notification works the other way round from Source and Condition: opening saves the
        /// color and shows black text, and closing restores the saved color.
        /// </summary>
        private void NotificationDropDown(object sender, System.EventArgs e)
        {
            m_notificationColorBeforeDropDown = notificationComboBox.ForeColor;
            notificationComboBox.ForeColor = Color.Black;
        }
        private void NotificationDropDownClosed(object sender, System.EventArgs e)
        {
            notificationComboBox.ForeColor = m_notificationColorBeforeDropDown;
        }

        //--------------------
        //
        //  Handler for opening config dialog boxes
        //
        //--------------------
        private void configureHardwareClick(object sender, EventArgs e)
        {
            // Opens the chart's hardware configuration dialog owned by this form; OK here later
            // writes the cluster array of that same configuration.
            m_StripChart.AuxSettings.ShowConfigDialog(this);
        }


        private void SettingsTabIndexChanged(object sender, EventArgs e)
        {
            // The Input tab allows editing several alarms at once, so multi-selection is restored
            // there.
            if (settingsTabControl.SelectedIndex == 0)                                                                                      //Need to set the correct selection mode corresponding to the tab selection
            {
                this.alarmsListBox.SelectionMode = SelectionMode.MultiExtended;
            }
            if (settingsTabControl.SelectedIndex == 1)
            {
                // Fresh slots on every entry discard device and channel choices from an earlier
                // visit to the tab that were not yet saved with OK.
                deviceList = new List<MccDaq.ResourceInfo>(alarmsListBox.Items.Count);
                channelList = new List<MccDaq.ResourceInfo>(alarmsListBox.Items.Count);
                rangeList = new List<MccDaq.ResourceInfo>(alarmsListBox.Items.Count);
                // One default resource fills every slot of all three lists.
                MccDaq.ResourceInfo info = new MccDaq.ResourceInfo();
                for (int i = 0; i < alarmsListBox.Items.Count; i++)
                {
                    deviceList.Add(info);
                    channelList.Add(info);
                    rangeList.Add(info);
                }

                // Device and channel slots belong to a single alarm, so the tab forces single
                // selection and falls back to Alarm0 when several were selected.
                if (alarmsListBox.SelectedIndices.Count > 1)
                {
                    alarmsListBox.SelectionMode = SelectionMode.One;
                    alarmsListBox.SelectedIndex = 0;
                }
                else
                {
                    alarmsListBox.SelectionMode = SelectionMode.One;
                }
            }
        }



        //==========================
        //
        // Daq hardware control functions
        //
        //==========================
        private void InitializeDeviceList()
        {
            // Fills the device combo once from the cached resources; only device-type entries are
            // considered.
            foreach (MccDaq.ResourceInfo resource in m_resourceInfo)
            {
                if (resource.type == MccDaq.ResourceType.Device)
                {
                    // A device is listed only if its mask shares a bit with 96, that is 32 or 64.
                    if ((resource.mask & 96) != 0)
                    {
                        daqDeviceComboBox.Items.Add(resource);
                    }
                }
            }
        }

        private void DaqDeviceSelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 comes from AlarmSelectionChanged for an alarm with no device, and
            // empties the channel list.
            if (daqDeviceComboBox.SelectedIndex >= 0)
            {
                // Records the device in the slot of the one selected alarm, then lists its
                // channels.
                deviceList[alarmsListBox.SelectedIndex] = (MccDaq.ResourceInfo)daqDeviceComboBox.SelectedItem;
                PopulateDaqChannelComboBox();
            }
            else
            {
                daqChannelComboBox.Items.Clear();
            }
        }
        /// <summary>
        /// Lists the analog and digital output channels of the current alarm's device, then picks a
        /// selection: the channel already stored for the alarm if there is one, otherwise the first
        /// channel no alarm claims, otherwise the first channel.
        /// </summary>
        private void PopulateDaqChannelComboBox()
        {
             // BeginUpdate holds off repainting while the items are replaced.
             daqChannelComboBox.BeginUpdate();
             daqChannelComboBox.Items.Clear();
             object currentChannel = null;
             foreach (MccDaq.ResourceInfo resource in m_resourceInfo)
             {
                 if (resource.type == MccDaq.ResourceType.AoChannel)
                 {
                     if (resource.deviceID == deviceList[alarmsListBox.SelectedIndex].deviceID)
                     {
                         daqChannelComboBox.Items.Add(resource);
                     }
                 }
                 else if (resource.type == MccDaq.ResourceType.DoChannel)
                 {
                     if (resource.deviceID == deviceList[alarmsListBox.SelectedIndex].deviceID)
                     {
                         daqChannelComboBox.Items.Add(resource);
                     }
                 }
                 // Every resource is checked against the alarm's stored channel, so a stored
                 // channel is found wherever it sits in the list.
                 if(channelList[alarmsListBox.SelectedIndex].Equals(resource))
                 {
                     currentChannel = resource;
                 }
             }

             // Set initial selection
             if (currentChannel != null)
             {
                 // Setting the selection raises DaqChannelSelectedIndexChanged, which records the
                 // channel for the alarm.
                 daqChannelComboBox.SelectedItem = currentChannel;
             }
             else
             {
                 if (deviceList.Contains((MccDaq.ResourceInfo)daqDeviceComboBox.SelectedItem) == false)
                 {
                     daqChannelComboBox.SelectedIndex = 0;
                 }
                 else
                 {
                     for (int i = 0; i < daqChannelComboBox.Items.Count; i++)
                     {
                         // Skips channels already held by any alarm, so a new device assignment
                         // starts on a free channel.
                         if (channelList.Contains((MccDaq.ResourceInfo)daqChannelComboBox.Items[i]) == false)
                         {
                             daqChannelComboBox.SelectedItem = daqChannelComboBox.Items[i];
                             break;
                         }
                     }
                     // When every channel is claimed, the first channel is selected and the change
                     // handler rejects it if another alarm owns it.
                     if (daqChannelComboBox.SelectedIndex == -1)
                     {
                         daqChannelComboBox.SelectedIndex = 0;
                     }
                 }
             }
             daqChannelComboBox.EndUpdate();

        }

        private void DaqChannelDropDown(object sender, EventArgs e)
        {
            // Saved before the list opens so a rejected pick can be undone.
            m_previousSelectedChannelIndex = daqChannelComboBox.SelectedIndex;
        } 

        private void DaqChannelSelectedIndexChanged(object sender, EventArgs e)
        {
            MccDaq.ResourceInfo currentDevice = (MccDaq.ResourceInfo)daqDeviceComboBox.SelectedItem;
            MccDaq.ResourceInfo currentChannel = (MccDaq.ResourceInfo)daqChannelComboBox.SelectedItem;

            // A channel no alarm holds is stored for the current alarm.
            if(channelList.Contains(currentChannel)==false)
            {
              // The current channel is not used by any other Alarm
                channelList[alarmsListBox.SelectedIndex] = (MccDaq.ResourceInfo)daqChannelComboBox.SelectedItem;
            }
            else if(channelList.LastIndexOf(currentChannel) != alarmsListBox.SelectedIndex)
            {
               // The alarm named in the message is the first one holding the channel. If Alarm2
               // owns it while Alarm4 is selected, the message reads "... already used by Alarm2
               // and cannot be used with Alarm4".
               int index = channelList.IndexOf(currentChannel);
               string channelString = channelList[index].ToString();
               string message = string.Format("{0} is already used by Alarm{1} and cannot be used with Alarm{2}", channelString, index, alarmsListBox.SelectedIndex);
               MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
               // Restoring the saved index raises this handler again for the earlier channel.
               daqChannelComboBox.SelectedIndex = m_previousSelectedChannelIndex;
            }
            // The accepted or restored index becomes the baseline for the next rejected pick.
            m_previousSelectedChannelIndex = daqChannelComboBox.SelectedIndex;
        }

        private void daqChannelDrawItem(object sender, DrawItemEventArgs e)
        {
            // The background and focus rectangle are drawn whatever the item, so highlighting
            // still shows.
            e.DrawBackground();
           
            if (daqChannelComboBox.Items.Count > 0)
            {
                // -1 is sent if there are no items in the combobox
                if (e.Index >= 0)
                {
                    MccDaq.ResourceInfo currentItem = (MccDaq.ResourceInfo)daqChannelComboBox.Items[e.Index];

                    // A channel is grayed when some other alarm holds it; the current alarm's own
                    // channel stays black.
                    if (channelList.Contains(currentItem) && channelList.IndexOf(currentItem) != alarmsListBox.SelectedIndex)
                    {
                        e.Graphics.DrawString(daqChannelComboBox.Items[e.Index].ToString(),
                            daqChannelComboBox.Font, Brushes.Gray, RectangleF.FromLTRB(e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom));
                    }
                    else
                    {
                        e.Graphics.DrawString(daqChannelComboBox.Items[e.Index].ToString(),
                            daqChannelComboBox.Font, Brushes.Black, RectangleF.FromLTRB(e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom));
                    }
                }
            }
            e.DrawFocusRectangle();
        }
	}

	//===================================================================
	// End of StripChartAlarmConfigEditor Class declaration
	//===================================================================

}
