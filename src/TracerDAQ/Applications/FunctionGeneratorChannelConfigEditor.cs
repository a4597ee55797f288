/*
 * Edits a function generator's per-channel waveform settings and its shared timebase and sweep
 * settings in a modal dialog, writing each change into the FunctionGenerator model as soon as a
 * control's value changes. Load snapshots the model to Config.tmp in the temp directory before
 * InitChannels clamps channel 0's values, so cancelButton_Click can recall the snapshot; OK simply
 * closes. Two flags, m_FormLoading and m_SelectingChannels, tell the channel handlers to skip
 * write-back while the code itself is filling controls. Each numeric field has three handlers:
 * KeyUp parses the typed text through a Validate method that sets the control's Tag and the OK
 * button, Leave reverts rejected text to the last Value, and ValueChanged writes to the model.
 * SetControlRanges derives the limits from the generator's RangeInfo, and Instrument.m_edition
 * decides which settings can be edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
	/// <summary>
	/// Channel configuration editor for the function generator
	/// </summary>
	public class FunctionGeneratorChannelConfigEditor : Form
	{
        #region Windows Form Designer generated code
        
		/// <summary>
		/// Container that owns toolTip1, which InitializeComponent creates with it, so Dispose
		/// releases the tooltip through this container.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox channelsGroupBox;
		private System.Windows.Forms.Label numberOfChannelsLabel;
		private System.Windows.Forms.NumericUpDown numberOfChannelsNumericUpDown;
		private System.Windows.Forms.ListBox channelListBox;
		private System.Windows.Forms.CheckBox enableCheckBox;
		private System.Windows.Forms.NumericUpDown dcLevelNumericUpDown;
		private System.Windows.Forms.Label dcLevelLabel;
		private System.Windows.Forms.NumericUpDown amplitudeNumericUpDown;
		private System.Windows.Forms.Label amplitudeLabel;
		private System.Windows.Forms.ComboBox patternTypeComboBox;
		private System.Windows.Forms.Label patternTypeLabel;
		private System.Windows.Forms.Label dutyCycleLabel;
		private System.Windows.Forms.Label phaseLabel;
		private System.Windows.Forms.Label gateRatioLabel;
		private System.Windows.Forms.Label rateMultiplierLabel;
		private System.Windows.Forms.ComboBox rateMultiplierComboBox;
		private System.Windows.Forms.NumericUpDown dutyCycleNumericUpDown;
		private System.Windows.Forms.NumericUpDown phaseNumericUpDown;
		private System.Windows.Forms.NumericUpDown gateRatioNumericUpDown;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.GroupBox channelSettingsGroupBox;
		private System.Windows.Forms.NumericUpDown frequencyNumericUpDown;
		private System.Windows.Forms.Label frequencyLabel;
		/// <summary>
		/// Holds the Timebase tab's base frequency field and the nested sweepGroupBox.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label sweepTimeLabel;
		private System.Windows.Forms.NumericUpDown sweepTimeNumericUpDown;
		private System.Windows.Forms.CheckBox enableSweepCheckBox;
		private System.Windows.Forms.ComboBox sweepModeComboBox;
		private System.Windows.Forms.Label sweepModeLabel;
		private System.Windows.Forms.Label endFrequencyLabel;
		private System.Windows.Forms.NumericUpDown endFrequencyNumericUpDown;
		private System.Windows.Forms.Label startFrequencyLabel;
		private System.Windows.Forms.NumericUpDown startFrequencyNumericUpDown;
		/// <summary>
		/// Balloon tooltip whose Active flag Load copies from the owner's ShowToolTips, so tooltips
		/// follow the owning form's setting.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox sweepGroupBox;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		/// <summary>
		/// Shown and enabled only outside the Professional edition; Load hides it in the
		/// Professional edition.
		/// </summary>
		private System.Windows.Forms.LinkLabel proLinkLabel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only an explicit Dispose (disposing true) releases the component container; a
			// finalizer call skips managed objects and goes straight to the base form.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base Form disposes the child controls and the window handle whichever way
			// Dispose was reached.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionGeneratorChannelConfigEditor));
            this.channelsGroupBox = new System.Windows.Forms.GroupBox();
            this.numberOfChannelsLabel = new System.Windows.Forms.Label();
            this.channelListBox = new System.Windows.Forms.ListBox();
            this.numberOfChannelsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.gateRatioNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rateMultiplierComboBox = new System.Windows.Forms.ComboBox();
            this.dutyCycleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.phaseNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.gateRatioLabel = new System.Windows.Forms.Label();
            this.rateMultiplierLabel = new System.Windows.Forms.Label();
            this.dutyCycleLabel = new System.Windows.Forms.Label();
            this.phaseLabel = new System.Windows.Forms.Label();
            this.dcLevelNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.dcLevelLabel = new System.Windows.Forms.Label();
            this.amplitudeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.amplitudeLabel = new System.Windows.Forms.Label();
            this.patternTypeComboBox = new System.Windows.Forms.ComboBox();
            this.patternTypeLabel = new System.Windows.Forms.Label();
            this.enableCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.channelSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.frequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.frequencyLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sweepGroupBox = new System.Windows.Forms.GroupBox();
            this.proLinkLabel = new System.Windows.Forms.LinkLabel();
            this.enableSweepCheckBox = new System.Windows.Forms.CheckBox();
            this.sweepModeComboBox = new System.Windows.Forms.ComboBox();
            this.sweepTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.endFrequencyLabel = new System.Windows.Forms.Label();
            this.sweepTimeLabel = new System.Windows.Forms.Label();
            this.endFrequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.sweepModeLabel = new System.Windows.Forms.Label();
            this.startFrequencyLabel = new System.Windows.Forms.Label();
            this.startFrequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.channelsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateRatioNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dutyCycleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.phaseNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dcLevelNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeNumericUpDown)).BeginInit();
            this.channelSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.sweepGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sweepTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endFrequencyNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startFrequencyNumericUpDown)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelsGroupBox
            // 
            this.channelsGroupBox.Controls.Add(this.numberOfChannelsLabel);
            this.channelsGroupBox.Controls.Add(this.channelListBox);
            this.channelsGroupBox.Controls.Add(this.numberOfChannelsNumericUpDown);
            this.channelsGroupBox.Location = new System.Drawing.Point(6, 6);
            this.channelsGroupBox.Name = "channelsGroupBox";
            this.channelsGroupBox.Size = new System.Drawing.Size(182, 262);
            this.channelsGroupBox.TabIndex = 1;
            this.channelsGroupBox.TabStop = false;
            this.channelsGroupBox.Text = "Channels";
            // 
            // numberOfChannelsLabel
            // 
            this.numberOfChannelsLabel.AutoSize = true;
            this.numberOfChannelsLabel.Location = new System.Drawing.Point(13, 20);
            this.numberOfChannelsLabel.Name = "numberOfChannelsLabel";
            this.numberOfChannelsLabel.Size = new System.Drawing.Size(102, 13);
            this.numberOfChannelsLabel.TabIndex = 2;
            this.numberOfChannelsLabel.Text = "&Number of channels";
            // 
            // channelListBox
            // 
            this.channelListBox.FormattingEnabled = true;
            this.channelListBox.Location = new System.Drawing.Point(7, 48);
            this.channelListBox.Name = "channelListBox";
            this.channelListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.channelListBox.Size = new System.Drawing.Size(162, 199);
            this.channelListBox.TabIndex = 4;
            this.toolTip1.SetToolTip(this.channelListBox, "The list of channels.  You may select one or more channels at a time.");
            this.channelListBox.SelectedIndexChanged += new System.EventHandler(this.channelListBox_SelectedIndexChanged);
            // 
            // numberOfChannelsNumericUpDown
            // 
            this.numberOfChannelsNumericUpDown.Location = new System.Drawing.Point(119, 18);
            this.numberOfChannelsNumericUpDown.Name = "numberOfChannelsNumericUpDown";
            this.numberOfChannelsNumericUpDown.Size = new System.Drawing.Size(50, 20);
            this.numberOfChannelsNumericUpDown.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numberOfChannelsNumericUpDown, "The number of channels to display in the graph");
            this.numberOfChannelsNumericUpDown.ValueChanged += new System.EventHandler(this.numberOfChannelsNumericUpDown_ValueChanged);
            this.numberOfChannelsNumericUpDown.Leave += new System.EventHandler(this.numberOfChannelsNumericUpDown_Leave);
            this.numberOfChannelsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numberOfChannelsNumericUpDown_KeyUp);
            // 
            // gateRatioNumericUpDown
            // 
            this.gateRatioNumericUpDown.DecimalPlaces = 2;
            this.gateRatioNumericUpDown.Location = new System.Drawing.Point(83, 227);
            this.gateRatioNumericUpDown.Name = "gateRatioNumericUpDown";
            this.gateRatioNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.gateRatioNumericUpDown.TabIndex = 22;
            this.toolTip1.SetToolTip(this.gateRatioNumericUpDown, "Specifies the gate ratio of the signal to be generated");
            this.gateRatioNumericUpDown.ValueChanged += new System.EventHandler(this.gateRatioNumericUpDown_ValueChanged);
            this.gateRatioNumericUpDown.Leave += new System.EventHandler(this.gateRatioNumericUpDown_Leave);
            this.gateRatioNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gateRatioNumericUpDown_KeyUp);
            // 
            // rateMultiplierComboBox
            // 
            this.rateMultiplierComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rateMultiplierComboBox.FormattingEnabled = true;
            this.rateMultiplierComboBox.Location = new System.Drawing.Point(83, 201);
            this.rateMultiplierComboBox.Name = "rateMultiplierComboBox";
            this.rateMultiplierComboBox.Size = new System.Drawing.Size(83, 21);
            this.rateMultiplierComboBox.TabIndex = 20;
            this.toolTip1.SetToolTip(this.rateMultiplierComboBox, "Specifies the rate multiplier of the signal to be generated");
            this.rateMultiplierComboBox.SelectedIndexChanged += new System.EventHandler(this.rateMultiplierComboBox_SelectedIndexChanged);
            this.rateMultiplierComboBox.DropDownClosed += new System.EventHandler(this.rateMultiplierComboBox_DropDownClosed);
            this.rateMultiplierComboBox.DropDown += new System.EventHandler(this.rateMultiplierComboBox_DropDown);
            // 
            // dutyCycleNumericUpDown
            // 
            this.dutyCycleNumericUpDown.DecimalPlaces = 2;
            this.dutyCycleNumericUpDown.Location = new System.Drawing.Point(83, 175);
            this.dutyCycleNumericUpDown.Name = "dutyCycleNumericUpDown";
            this.dutyCycleNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.dutyCycleNumericUpDown.TabIndex = 18;
            this.toolTip1.SetToolTip(this.dutyCycleNumericUpDown, "Specifies the duty cycle of the signal to be generated");
            this.dutyCycleNumericUpDown.ValueChanged += new System.EventHandler(this.dutyCycleNumericUpDown_ValueChanged);
            this.dutyCycleNumericUpDown.Leave += new System.EventHandler(this.dutyCycleNumericUpDown_Leave);
            this.dutyCycleNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dutyCycleNumericUpDown_KeyUp);
            // 
            // phaseNumericUpDown
            // 
            this.phaseNumericUpDown.DecimalPlaces = 2;
            this.phaseNumericUpDown.Location = new System.Drawing.Point(83, 149);
            this.phaseNumericUpDown.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
            this.phaseNumericUpDown.Name = "phaseNumericUpDown";
            this.phaseNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.phaseNumericUpDown.TabIndex = 16;
            this.toolTip1.SetToolTip(this.phaseNumericUpDown, "Specifies the phase of the signal to be generated");
            this.phaseNumericUpDown.ValueChanged += new System.EventHandler(this.phaseNumericUpDown_ValueChanged);
            this.phaseNumericUpDown.Leave += new System.EventHandler(this.phaseNumericUpDown_Leave);
            this.phaseNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.phaseNumericUpDown_KeyUp);
            // 
            // gateRatioLabel
            // 
            this.gateRatioLabel.AutoSize = true;
            this.gateRatioLabel.Location = new System.Drawing.Point(26, 230);
            this.gateRatioLabel.Name = "gateRatioLabel";
            this.gateRatioLabel.Size = new System.Drawing.Size(53, 13);
            this.gateRatioLabel.TabIndex = 21;
            this.gateRatioLabel.Text = "&Gate ratio";
            // 
            // rateMultiplierLabel
            // 
            this.rateMultiplierLabel.AutoSize = true;
            this.rateMultiplierLabel.Location = new System.Drawing.Point(6, 204);
            this.rateMultiplierLabel.Name = "rateMultiplierLabel";
            this.rateMultiplierLabel.Size = new System.Drawing.Size(73, 13);
            this.rateMultiplierLabel.TabIndex = 19;
            this.rateMultiplierLabel.Text = "&Rate multiplier";
            // 
            // dutyCycleLabel
            // 
            this.dutyCycleLabel.AutoSize = true;
            this.dutyCycleLabel.Location = new System.Drawing.Point(22, 177);
            this.dutyCycleLabel.Name = "dutyCycleLabel";
            this.dutyCycleLabel.Size = new System.Drawing.Size(57, 13);
            this.dutyCycleLabel.TabIndex = 17;
            this.dutyCycleLabel.Text = "Duty &cycle";
            // 
            // phaseLabel
            // 
            this.phaseLabel.AutoSize = true;
            this.phaseLabel.Location = new System.Drawing.Point(42, 151);
            this.phaseLabel.Name = "phaseLabel";
            this.phaseLabel.Size = new System.Drawing.Size(37, 13);
            this.phaseLabel.TabIndex = 15;
            this.phaseLabel.Text = "P&hase";
            // 
            // dcLevelNumericUpDown
            // 
            this.dcLevelNumericUpDown.DecimalPlaces = 2;
            this.dcLevelNumericUpDown.Location = new System.Drawing.Point(83, 123);
            this.dcLevelNumericUpDown.Name = "dcLevelNumericUpDown";
            this.dcLevelNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.dcLevelNumericUpDown.TabIndex = 14;
            this.toolTip1.SetToolTip(this.dcLevelNumericUpDown, "Specifies the DC-level of the signal to be generated");
            this.dcLevelNumericUpDown.ValueChanged += new System.EventHandler(this.dcLevelNumericUpDown_ValueChanged);
            this.dcLevelNumericUpDown.Leave += new System.EventHandler(this.dcLevelNumericUpDown_Leave);
            this.dcLevelNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dcLevelNumericUpDown_KeyUp);
            // 
            // dcLevelLabel
            // 
            this.dcLevelLabel.AutoSize = true;
            this.dcLevelLabel.Location = new System.Drawing.Point(32, 125);
            this.dcLevelLabel.Name = "dcLevelLabel";
            this.dcLevelLabel.Size = new System.Drawing.Size(47, 13);
            this.dcLevelLabel.TabIndex = 13;
            this.dcLevelLabel.Text = "&DC level";
            // 
            // amplitudeNumericUpDown
            // 
            this.amplitudeNumericUpDown.DecimalPlaces = 2;
            this.amplitudeNumericUpDown.Location = new System.Drawing.Point(83, 95);
            this.amplitudeNumericUpDown.Name = "amplitudeNumericUpDown";
            this.amplitudeNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.amplitudeNumericUpDown.TabIndex = 12;
            this.toolTip1.SetToolTip(this.amplitudeNumericUpDown, "Specifies the amplitude of the signal to be generated");
            this.amplitudeNumericUpDown.ValueChanged += new System.EventHandler(this.amplitudeNumericUpDown_ValueChanged);
            this.amplitudeNumericUpDown.Leave += new System.EventHandler(this.amplitudeNumericUpDown_Leave);
            this.amplitudeNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.amplitudeNumericUpDown_KeyUp);
            // 
            // amplitudeLabel
            // 
            this.amplitudeLabel.AutoSize = true;
            this.amplitudeLabel.Location = new System.Drawing.Point(26, 97);
            this.amplitudeLabel.Name = "amplitudeLabel";
            this.amplitudeLabel.Size = new System.Drawing.Size(53, 13);
            this.amplitudeLabel.TabIndex = 11;
            this.amplitudeLabel.Text = "&Amplitude";
            // 
            // patternTypeComboBox
            // 
            this.patternTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.patternTypeComboBox.FormattingEnabled = true;
            this.patternTypeComboBox.ItemHeight = 13;
            this.patternTypeComboBox.Location = new System.Drawing.Point(83, 68);
            this.patternTypeComboBox.Name = "patternTypeComboBox";
            this.patternTypeComboBox.Size = new System.Drawing.Size(83, 21);
            this.patternTypeComboBox.TabIndex = 10;
            this.toolTip1.SetToolTip(this.patternTypeComboBox, "The pattern type of the waveform");
            this.patternTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.patternTypeComboBox_SelectedIndexChanged);
            this.patternTypeComboBox.DropDownClosed += new System.EventHandler(this.patternTypeComboBox_DropDownClosed);
            this.patternTypeComboBox.DropDown += new System.EventHandler(this.patternTypeComboBox_DropDown);
            // 
            // patternTypeLabel
            // 
            this.patternTypeLabel.AutoSize = true;
            this.patternTypeLabel.Location = new System.Drawing.Point(11, 71);
            this.patternTypeLabel.Name = "patternTypeLabel";
            this.patternTypeLabel.Size = new System.Drawing.Size(64, 13);
            this.patternTypeLabel.TabIndex = 9;
            this.patternTypeLabel.Text = "&Pattern type";
            // 
            // enableCheckBox
            // 
            this.enableCheckBox.AutoSize = true;
            this.enableCheckBox.Location = new System.Drawing.Point(83, 21);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.Size = new System.Drawing.Size(59, 17);
            this.enableCheckBox.TabIndex = 6;
            this.enableCheckBox.Text = "&Enable";
            this.toolTip1.SetToolTip(this.enableCheckBox, "If checked, the channel is enabled");
            this.enableCheckBox.UseVisualStyleBackColor = true;
            this.enableCheckBox.CheckedChanged += new System.EventHandler(this.enableCheckBox_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(227, 340);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 36;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(311, 340);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 37;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(44, 45);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(35, 13);
            this.nameLabel.TabIndex = 7;
            this.nameLabel.Text = "Na&me";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(83, 42);
            this.nameTextBox.MaxLength = 10;
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(83, 20);
            this.nameTextBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.nameTextBox, "Name of the channel");
            this.nameTextBox.Leave += new System.EventHandler(this.nameTextBox_Leave);
            this.nameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nameTextBox_KeyUp);
            this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
            // 
            // channelSettingsGroupBox
            // 
            this.channelSettingsGroupBox.Controls.Add(this.enableCheckBox);
            this.channelSettingsGroupBox.Controls.Add(this.nameTextBox);
            this.channelSettingsGroupBox.Controls.Add(this.rateMultiplierLabel);
            this.channelSettingsGroupBox.Controls.Add(this.nameLabel);
            this.channelSettingsGroupBox.Controls.Add(this.gateRatioNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.gateRatioLabel);
            this.channelSettingsGroupBox.Controls.Add(this.amplitudeNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.dcLevelLabel);
            this.channelSettingsGroupBox.Controls.Add(this.dutyCycleLabel);
            this.channelSettingsGroupBox.Controls.Add(this.rateMultiplierComboBox);
            this.channelSettingsGroupBox.Controls.Add(this.amplitudeLabel);
            this.channelSettingsGroupBox.Controls.Add(this.dcLevelNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.patternTypeLabel);
            this.channelSettingsGroupBox.Controls.Add(this.phaseNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.dutyCycleNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.phaseLabel);
            this.channelSettingsGroupBox.Controls.Add(this.patternTypeComboBox);
            this.channelSettingsGroupBox.Location = new System.Drawing.Point(194, 6);
            this.channelSettingsGroupBox.Name = "channelSettingsGroupBox";
            this.channelSettingsGroupBox.Size = new System.Drawing.Size(176, 262);
            this.channelSettingsGroupBox.TabIndex = 5;
            this.channelSettingsGroupBox.TabStop = false;
            this.channelSettingsGroupBox.Text = "Channel Settings";
            // 
            // frequencyNumericUpDown
            // 
            this.frequencyNumericUpDown.DecimalPlaces = 2;
            this.frequencyNumericUpDown.Location = new System.Drawing.Point(115, 21);
            this.frequencyNumericUpDown.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.frequencyNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.frequencyNumericUpDown.Name = "frequencyNumericUpDown";
            this.frequencyNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.frequencyNumericUpDown.TabIndex = 27;
            this.toolTip1.SetToolTip(this.frequencyNumericUpDown, "The base frequency the signal to be generated");
            this.frequencyNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.frequencyNumericUpDown.ValueChanged += new System.EventHandler(this.frequencyNumericUpDown_ValueChanged);
            this.frequencyNumericUpDown.Leave += new System.EventHandler(this.frequencyNumericUpDown_Leave);
            this.frequencyNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frequencyNumericUpDown_KeyUp);
            // 
            // frequencyLabel
            // 
            this.frequencyLabel.AutoSize = true;
            this.frequencyLabel.Location = new System.Drawing.Point(5, 24);
            this.frequencyLabel.Name = "frequencyLabel";
            this.frequencyLabel.Size = new System.Drawing.Size(101, 13);
            this.frequencyLabel.TabIndex = 26;
            this.frequencyLabel.Text = "&Base frequency (hz)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sweepGroupBox);
            this.groupBox1.Controls.Add(this.frequencyNumericUpDown);
            this.groupBox1.Controls.Add(this.frequencyLabel);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 247);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Timebase Settings";
            // 
            // sweepGroupBox
            // 
            this.sweepGroupBox.Controls.Add(this.proLinkLabel);
            this.sweepGroupBox.Controls.Add(this.enableSweepCheckBox);
            this.sweepGroupBox.Controls.Add(this.sweepModeComboBox);
            this.sweepGroupBox.Controls.Add(this.sweepTimeNumericUpDown);
            this.sweepGroupBox.Controls.Add(this.endFrequencyLabel);
            this.sweepGroupBox.Controls.Add(this.sweepTimeLabel);
            this.sweepGroupBox.Controls.Add(this.endFrequencyNumericUpDown);
            this.sweepGroupBox.Controls.Add(this.sweepModeLabel);
            this.sweepGroupBox.Controls.Add(this.startFrequencyLabel);
            this.sweepGroupBox.Controls.Add(this.startFrequencyNumericUpDown);
            this.sweepGroupBox.Location = new System.Drawing.Point(8, 64);
            this.sweepGroupBox.Name = "sweepGroupBox";
            this.sweepGroupBox.Size = new System.Drawing.Size(204, 177);
            this.sweepGroupBox.TabIndex = 36;
            this.sweepGroupBox.TabStop = false;
            this.sweepGroupBox.Text = "Sweep Settings";
            // 
            // proLinkLabel
            // 
            this.proLinkLabel.AutoSize = true;
            this.proLinkLabel.Location = new System.Drawing.Point(32, 152);
            this.proLinkLabel.Name = "proLinkLabel";
            this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
            this.proLinkLabel.TabIndex = 36;
            this.proLinkLabel.TabStop = true;
            this.proLinkLabel.Text = "Available in TracerDAQ Pro";
            this.proLinkLabel.Click += new System.EventHandler(this.ProLinkLabel_Clicked);
            // 
            // enableSweepCheckBox
            // 
            this.enableSweepCheckBox.AutoSize = true;
            this.enableSweepCheckBox.Location = new System.Drawing.Point(97, 19);
            this.enableSweepCheckBox.Name = "enableSweepCheckBox";
            this.enableSweepCheckBox.Size = new System.Drawing.Size(93, 17);
            this.enableSweepCheckBox.TabIndex = 25;
            this.enableSweepCheckBox.Text = "Enable &sweep";
            this.toolTip1.SetToolTip(this.enableSweepCheckBox, "If checked, enables the sweep mode feature of the timebase");
            this.enableSweepCheckBox.UseVisualStyleBackColor = true;
            this.enableSweepCheckBox.CheckedChanged += new System.EventHandler(this.enableSweepCheckBox_CheckedChanged);
            // 
            // sweepModeComboBox
            // 
            this.sweepModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sweepModeComboBox.Enabled = false;
            this.sweepModeComboBox.FormattingEnabled = true;
            this.sweepModeComboBox.Location = new System.Drawing.Point(108, 42);
            this.sweepModeComboBox.Name = "sweepModeComboBox";
            this.sweepModeComboBox.Size = new System.Drawing.Size(83, 21);
            this.sweepModeComboBox.TabIndex = 29;
            this.toolTip1.SetToolTip(this.sweepModeComboBox, "If sweep is enabled, specifies the sweep mode");
            this.sweepModeComboBox.SelectedIndexChanged += new System.EventHandler(this.sweepModeComboBox_SelectedIndexChanged);
            // 
            // sweepTimeNumericUpDown
            // 
            this.sweepTimeNumericUpDown.DecimalPlaces = 2;
            this.sweepTimeNumericUpDown.Enabled = false;
            this.sweepTimeNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.sweepTimeNumericUpDown.Location = new System.Drawing.Point(107, 70);
            this.sweepTimeNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.sweepTimeNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.sweepTimeNumericUpDown.Name = "sweepTimeNumericUpDown";
            this.sweepTimeNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.sweepTimeNumericUpDown.TabIndex = 31;
            this.toolTip1.SetToolTip(this.sweepTimeNumericUpDown, "Specifies the length of the sweep (in seconds)");
            this.sweepTimeNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.sweepTimeNumericUpDown.ValueChanged += new System.EventHandler(this.sweepTimeNumericUpDown_ValueChanged);
            this.sweepTimeNumericUpDown.Leave += new System.EventHandler(this.sweepTimeNumericUpDown_Leave);
            this.sweepTimeNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sweepTimeNumericUpDown_KeyUp);
            // 
            // endFrequencyLabel
            // 
            this.endFrequencyLabel.AutoSize = true;
            this.endFrequencyLabel.Location = new System.Drawing.Point(5, 124);
            this.endFrequencyLabel.Name = "endFrequencyLabel";
            this.endFrequencyLabel.Size = new System.Drawing.Size(96, 13);
            this.endFrequencyLabel.TabIndex = 34;
            this.endFrequencyLabel.Text = "En&d frequency (hz)";
            // 
            // sweepTimeLabel
            // 
            this.sweepTimeLabel.AutoSize = true;
            this.sweepTimeLabel.Location = new System.Drawing.Point(13, 72);
            this.sweepTimeLabel.Name = "sweepTimeLabel";
            this.sweepTimeLabel.Size = new System.Drawing.Size(88, 13);
            this.sweepTimeLabel.TabIndex = 30;
            this.sweepTimeLabel.Text = "Sweep &time (sec)";
            // 
            // endFrequencyNumericUpDown
            // 
            this.endFrequencyNumericUpDown.DecimalPlaces = 2;
            this.endFrequencyNumericUpDown.Enabled = false;
            this.endFrequencyNumericUpDown.Location = new System.Drawing.Point(107, 122);
            this.endFrequencyNumericUpDown.Name = "endFrequencyNumericUpDown";
            this.endFrequencyNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.endFrequencyNumericUpDown.TabIndex = 35;
            this.toolTip1.SetToolTip(this.endFrequencyNumericUpDown, "Ending frequency for the sweep");
            this.endFrequencyNumericUpDown.ValueChanged += new System.EventHandler(this.endFrequencyNumericUpDown_ValueChanged);
            this.endFrequencyNumericUpDown.Leave += new System.EventHandler(this.endFrequencyNumericUpDown_Leave);
            this.endFrequencyNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.endFrequencyNumericUpDown_KeyUp);
            // 
            // sweepModeLabel
            // 
            this.sweepModeLabel.AutoSize = true;
            this.sweepModeLabel.Location = new System.Drawing.Point(32, 46);
            this.sweepModeLabel.Name = "sweepModeLabel";
            this.sweepModeLabel.Size = new System.Drawing.Size(69, 13);
            this.sweepModeLabel.TabIndex = 28;
            this.sweepModeLabel.Text = "Sweep &mode";
            // 
            // startFrequencyLabel
            // 
            this.startFrequencyLabel.AutoSize = true;
            this.startFrequencyLabel.Location = new System.Drawing.Point(2, 98);
            this.startFrequencyLabel.Name = "startFrequencyLabel";
            this.startFrequencyLabel.Size = new System.Drawing.Size(99, 13);
            this.startFrequencyLabel.TabIndex = 32;
            this.startFrequencyLabel.Text = "St&art frequency (hz)";
            // 
            // startFrequencyNumericUpDown
            // 
            this.startFrequencyNumericUpDown.DecimalPlaces = 2;
            this.startFrequencyNumericUpDown.Enabled = false;
            this.startFrequencyNumericUpDown.Location = new System.Drawing.Point(107, 96);
            this.startFrequencyNumericUpDown.Name = "startFrequencyNumericUpDown";
            this.startFrequencyNumericUpDown.Size = new System.Drawing.Size(83, 20);
            this.startFrequencyNumericUpDown.TabIndex = 33;
            this.toolTip1.SetToolTip(this.startFrequencyNumericUpDown, "Starting frequency for the sweep");
            this.startFrequencyNumericUpDown.ValueChanged += new System.EventHandler(this.startFrequencyNumericUpDown_ValueChanged);
            this.startFrequencyNumericUpDown.Leave += new System.EventHandler(this.startFrequencyNumericUpDown_Leave);
            this.startFrequencyNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.startFrequencyNumericUpDown_KeyUp);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(387, 311);
            this.tabControl1.TabIndex = 38;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.channelTabControlSelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.channelsGroupBox);
            this.tabPage1.Controls.Add(this.channelSettingsGroupBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(379, 285);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Channel";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(379, 285);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Timebase";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 377);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(404, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 39;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(389, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // FunctionGeneratorChannelConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(404, 399);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FunctionGeneratorChannelConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Function Generator Channel Settings";
            this.Load += new System.EventHandler(this.FunctionGeneratorChannelConfigEditor_Load);
            this.channelsGroupBox.ResumeLayout(false);
            this.channelsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateRatioNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dutyCycleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.phaseNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dcLevelNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeNumericUpDown)).EndInit();
            this.channelSettingsGroupBox.ResumeLayout(false);
            this.channelSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.sweepGroupBox.ResumeLayout(false);
            this.sweepGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sweepTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endFrequencyNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startFrequencyNumericUpDown)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region Member Variables
		// Messages
		string m_MaxNameLengthExceededMsg = "Maximum length of channel name ({0} characters) exceeded.";
		/// <summary>
		/// The Exceeded messages carry a {0} slot that the Validate methods fill with String.Format
		/// and the control's Minimum or Maximum; for example, a phase of 400 against a Maximum of
		/// 360 shows "Maximum phase of 360 has been exceeded".
		/// </summary>
		string m_MaxNumberOfChannelsExceededMsg = "Maximum number of {0} channels has been exceeded.";
		string m_MaxAmplitudeExceededMsg = "Maximum amplitude of {0} has been exceeded.";
		string m_MaxDcLevelExceededMsg = "Maximum DC level of {0} has been exceeded.";
		string m_MaxPhaseExceededMsg = "Maximum phase of {0} has been exceeded";
		string m_MaxDutyCycleExceededMsg = "Maximum duty cycle of {0} has been exceeded";
		string m_MaxGateRatioExceededMsg = "Maximum gate ratio of {0} has been exceeded.";
		string m_MaxFrequencyExceededMsg = "Maximum base frequency of {0} has been exceeded.";
		string m_MaxStartFrequencyExceededMsg = "Maximum start frequency of {0} has been exceeded.";
		string m_MaxEndFrequencyExceededMsg = "Maximum end frequency of {0} has been exceeded";
		string m_MaxSweepTimeExceededMsg = "Maximum end sweep time of {0} has been exceeded";
		/// <summary>
		/// The Reached messages have no slot and are shown in red when a value lands exactly on the
		/// control's Maximum and the caller passed displayMsgIfEqual as true; in that case the
		/// value is still accepted and OK stays enabled.
		/// </summary>
		string m_MaxNameLengthReachedMsg = "Maximum length of channel name reached.";
		string m_MaxNumberOfChannelsReachedMsg = "Maximum number of channels has been reached.";
		string m_MaxAmplitudeReachedMsg = "Maximum amplitude has been reached.";
		string m_MaxDcLevelReachedMsg = "Maximum DC level has been reached.";
		string m_MaxPhaseReachedMsg = "Maximum phase has been reached.";
		string m_MaxDutyCycleReachedMsg = "Maximum duty cycle has been reached.";
		string m_MaxGateRatioReachedMsg = "Maximum gate ratio has been reached.";
		string m_MaxFrequencyReachedMsg = "Maximum base frequency has been reached.";
		string m_MaxStartFrequencyReachedMsg = "Maximum start frequency has been reached.";
		string m_MaxEndFrequencyReachedMsg = "Maximum end frequency has been reached.";
		string m_MaxSweepTimeReachedMsg = "Maximum sweep time has been reached.";
		/// <summary>
		/// Minimum counterparts of the messages above; the minimum-channel message reads "Minimum
		/// number of 1 channel has been exceeded." when Minimum is 1.
		/// </summary>
		string m_MinNameLengthExceededMsg = "Minimum length of channel name ({0} characters) exceeded.";
		string m_MinNumberOfChannelsExceededMsg = "Minimum number of {0} channel has been exceeded.";
		string m_MinAmplitudeExceededMsg = "Minimum amplitude of {0} has been exceeded.";
		string m_MinDcLevelExceededMsg = "Minimum DC level of {0} has been exceeded.";
		string m_MinPhaseExceededMsg = "Minimum phase of {0} has been exceeded.";
		string m_MinDutyCycleExceededMsg = "Minimum duty cycle of {0} has been exceeded.";
		string m_MinGateRatioExceededMsg = "Minimum gate ratio of {0} has been exceeded.";
		string m_MinFrequencyExceededMsg = "Minimum base frequency of {0} has been exceeded.";
		string m_MinStartFrequencyExceededMsg = "Minimum start frequency of {0} has been exceeded.";
		string m_MinEndFrequencyExceededMsg = "Minimum end frequency of {0} has been exceeded.";
		string m_MinSweepTimeExceededMsg = "Minimum sweep time of {0} has been exceeded.";
		string m_InvalidNameMsg = "Channel name is invalid.";
		string m_InvalidNumberOfChannelsMsg = "Number of channels is invalid.";
		string m_InvalidPatternTypeMsg = "Pattern type is invalid.";
		string m_InvalidAmplitudeMsg = "Amplitude is invalid.";
		string m_InvalidDcLevelMsg = "DC level is invalid.";
		string m_InvalidPhaseMsg = "Phase is invalid.";
		string m_InvalidDutyCycleMsg = "Duty cycle level is invalid.";
		string m_InvalidRateMultiplierMsg = "Rate multiplier level is invalid.";
		string m_InvalidGateRatioMsg = "Gate ratio is invalid.";
		string m_InvalidSweepModeMsg = "Sweep mode is invalid.";
		string m_InvalidSweepTimeMsg = "Sweep time is invalid.";
		string m_InvalidFrequencyMsg = "Base frequency is invalid.";
		string m_InvalidStartFrequencyMsg = "Start frequency is invalid.";
		string m_InvalidEndFrequencyMsg = "End frequency is invalid.";
		
		/// <summary>
		/// The model edited in place: every change handler writes into it at once, so the dialog
		/// holds no pending copy, and Cancel undoes edits only by recalling the snapshot file.
		/// </summary>
		FunctionGenerator m_FunctionGenerator;
		/// <summary>
		/// Supplies m_MaxChannels, which caps the channel count in SetControlRanges, and
		/// ShowToolTips, read once during Load.
		/// </summary>
		FunctionGeneratorForm m_Owner;											// Function generator owner
		/// <summary>
		/// Always ends in a backslash, so appending "Config.tmp" gives a full file path, both when
		/// the snapshot is saved in Load and when Cancel recalls it.
		/// </summary>
		string m_TempDirectory;													// Holds the temp directory path

		/// <summary>
		/// While true, the channel handlers, enableCheckBox and sweepModeComboBox skip model
		/// writes; the base frequency, sweep time and start and end frequency handlers do not check
		/// it, so values assigned to them during Load are written straight back to the timebase.
		/// </summary>
		bool m_FormLoading = false;												// True when form is in the process of loading
		/// <summary>
		/// Set while code fills the channel controls from one channel, so the ValueChanged and
		/// SelectedIndexChanged handlers do not copy that channel's values onto every selected
		/// channel.
		/// </summary>
		bool m_SelectingChannels = false;										// True when channels are being selected
		/// <summary>
		/// Holds the gray or black fore color across an open drop-down, because the drop-down is
		/// forced to black while open.
		/// </summary>
		Color m_PatternTypeColorBeforeDropDown;									// Saves color of pattern type drop-down box before it drops down
		Color m_RateMultiplierColorBeforeDropDown;								// Saves color of rate multiplier drop-down box before it drops down

		/// <summary>
		/// Snapshot of the designer's DecimalPlaces, taken in Load before SetDecimalPlaces can
		/// change them as the user types, and restored by Cancel.
		/// </summary>
		int m_AmplitudeDecimals;												// Amplitude decimal places
		int m_DCLevelDecimals;													// DC level decimal places
		int m_PhaseDecimals;													// Phase decimal places
		int m_DutyCycleDecimals;												// Duty cycle decimal places
		int m_GateRatioDecimals;												// Gate ratio decimal places
		int m_BaseFrequencylDecimals;											// Frequency decimal places
		int m_SweepTimelDecimals;												// Sweep time decimal places
		int m_StartFrequencyDecimals;											// Start frequency decimal places
		int m_EndFrequencyDecimals;												// End frequency decimal places
		/// <summary>
		/// Increment snapshot taken alongside the decimal places; SetDecimalPlaces rewrites
		/// Increment to match the typed precision, so Cancel puts these back.
		/// </summary>
		decimal m_AmplitudeIncrement;											// Amplitude increment
		decimal m_DCLevelIncrement;												// DC level increment
		decimal m_PhaseIncrement;												// Phase increment
		decimal m_DutyCycleIncrement;											// Duty cycle increment
		decimal m_GateRatioIncrement;											// Gate ratio decimal increment
		decimal m_BaseFrequencyIncrement;										// Frequency increment
		decimal m_SweepTimeIncrement;											// Sweep time increment
		decimal m_StartFrequencyIncrement;										// Start frequency increment
		decimal m_EndFrequencyIncrement;										// End frequency increment
		
		#endregion

		#region Constructor / Initializor
		/// <summary>
		/// Constructor
		/// </summary>
		public FunctionGeneratorChannelConfigEditor(FunctionGenerator functionGenerator, FunctionGeneratorForm owner)
		{
			// Builds every control before the model and owner fields are stored, so the handlers
			// wired here must not run against the model until Load.
			InitializeComponent();

			// Save function generator
			m_FunctionGenerator = functionGenerator;

			// Save Owner
			m_Owner = owner;

			// Get temp directory path
			m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
			// When the TEMP variable is missing the snapshot falls back to the drive root, giving
			// "c:" and then, after the backslash is appended, "c:\Config.tmp".
			if (m_TempDirectory == null)
				m_TempDirectory = "c:";
			m_TempDirectory += "\\";
		}
		#endregion

		#region Form Event Handlers
		/// <summary>
		/// Initializes the Channels dialog box
		/// </summary>
		private void FunctionGeneratorChannelConfigEditor_Load(object sender, EventArgs e)
		{
			// Indicate the form is loading
			m_FormLoading = true;

			// Save decimal places and increments
			SaveDecimalPlacesAndIncrements();

			// Look at current edition and disable/enable function generator Pro properties
			if (Instrument.m_edition == Edition.Professional)
			{
				// The Pro link is hidden in the Professional edition; the same edition test is
				// repeated in InitChannels, channelListBox_SelectedIndexChanged and
				// EnableChannelControls, so all four must agree when editions change.
				proLinkLabel.Enabled = false;
				proLinkLabel.Visible = false;
			}
			else
			{
				// Outside the Professional edition, the rate multiplier, gate ratio, duty cycle
				// and every sweep field start disabled, and the link to the Pro edition is shown
				// in their place.
				rateMultiplierComboBox.Enabled = false;
				gateRatioNumericUpDown.Enabled = false;
				dutyCycleNumericUpDown.Enabled = false;
				sweepModeLabel.Enabled = false;
				sweepTimeLabel.Enabled = false;
				startFrequencyLabel.Enabled = false;
				endFrequencyLabel.Enabled = false;
				enableSweepCheckBox.Enabled = false;
				sweepModeComboBox.Enabled = false;
				sweepTimeNumericUpDown.Enabled = false;
				startFrequencyNumericUpDown.Enabled = false;
				endFrequencyNumericUpDown.Enabled = false;
				proLinkLabel.Enabled = true;
				proLinkLabel.Visible = true;
			}

			//
			// Save current configuration
			//
			m_FunctionGenerator.SaveTempConfig(m_TempDirectory + "Config.tmp");

			// Handle channels
			InitChannels();

			// Determine if the ranges are the same for all channels
			if (AreRangesEqual())
			{
				// Enable multiselect
				channelListBox.SelectionMode = SelectionMode.MultiExtended;
				// Channels with identical limits can share one set of range checks, so several can
				// be edited at once; the status text is cleared and drawn in black.
				UpdateStatusLabel("", false);

			}
			else
			{
				// Disable multiselect
				channelListBox.SelectionMode = SelectionMode.One;
				// With differing limits, one channel's ranges could reject another's values, so
				// only single selection is allowed, and the reason is written in red.
				UpdateStatusLabel("Multiple selection disabled due to different channel ranges", true);
			}

			// Set the ranges for the controls
			frequencyNumericUpDown.Minimum = -Decimal.MaxValue;
			// Widened to the full decimal range before the timebase values are assigned, because
			// NumericUpDown throws ArgumentOutOfRangeException for a Value outside
			// Minimum..Maximum, and SetControlRanges had just set the base frequency to at least
			// 0.1 and at most maxScanRate divided by 4 or 100.
			frequencyNumericUpDown.Maximum = Decimal.MaxValue;

			// Widened so the stored sweep start and end frequencies can be shown whatever they
			// are; sweep time is not widened, so its stored value must lie within the 0.1 to 100
			// range set by SetControlRanges.
			startFrequencyNumericUpDown.Minimum = -Decimal.MaxValue;
			startFrequencyNumericUpDown.Maximum = Decimal.MaxValue;

			endFrequencyNumericUpDown.Minimum = -Decimal.MaxValue;
			endFrequencyNumericUpDown.Maximum = Decimal.MaxValue;

			// Handle timebase
			frequencyNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.Timebase.Frequency);

			// initialize the combo box based on the sweep modes in the enum
			Array sweepModes = Enum.GetValues(m_FunctionGenerator.Timebase.Sweep.SweepMode.GetType());
			// Refilled on each load so the list holds no duplicates from an earlier run.
			sweepModeComboBox.Items.Clear();
			// Starts at index 1, skipping the first value that Enum.GetValues returns (values come
			// back in numeric order); the comment below treats index 0 of the combo as the first
			// mode that is not Off.
			for (int i = 1; i < sweepModes.GetLength(0); ++i)
				sweepModeComboBox.Items.Add(sweepModes.GetValue(i));
			
			// Disable sweep check box if the sweep mode is set in the enum
			if (m_FunctionGenerator.Timebase.Sweep.SweepMode == SweepMode.Off)
			{
				//
				// set the selected index to the first entry (not off) from the sweepMode enum
				// the idea is to populate the box, set it to a mode but disable it by default
				// be sure not to set the "SelectedItem to SweepMode.Off" as that updates the CSweeper
				sweepModeComboBox.SelectedIndex = 0;
				// The SelectedIndex change above reaches sweepModeComboBox_SelectedIndexChanged
				// while m_FormLoading is true, so the timebase keeps SweepMode.Off; the check box
				// is false from the designer, so this assignment raises no CheckedChanged.
				enableSweepCheckBox.Checked = false;
			}
			else
			{
				// Shows the stored mode; the combo's handler ignores this because the form is
				// loading.
				sweepModeComboBox.SelectedItem = m_FunctionGenerator.Timebase.Sweep.SweepMode;
				// Checking the box raises enableSweepCheckBox_CheckedChanged, which does not test
				// m_FormLoading: it disables the base frequency, enables the sweep fields and
				// writes the combo's mode, the same stored mode, back into the timebase.
				enableSweepCheckBox.Checked = true;
			}

			// initialize the remainder of the sweep controls
			sweepTimeNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.SweepTime);
			// Each assignment that changes a Value runs its ValueChanged handler, which has no
			// loading guard, so the value is written back to the timebase after a Single to
			// decimal to Single round trip and is validated, which can set okButton.Enabled and
			// the status text.
			startFrequencyNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.StartFrequency);
			endFrequencyNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.EndFrequency);

			// InitChannels cleared the list items, so normally nothing is selected here.
			// BeginUpdate only stops repainting, so selecting channel 0 and then clearing the
			// selection each raise channelListBox_SelectedIndexChanged: the first call fills the
			// controls from channel 0, the second disables the channel settings controls.
			if (channelListBox.SelectedItems.Count == 0)
			{
				channelListBox.BeginUpdate();
				channelListBox.SelectedIndex = 0;
				channelListBox.ClearSelected();
				channelListBox.EndUpdate();
			}

			// check for tooltips
			toolTip1.Active = m_Owner.ShowToolTips;

			// Leaves channel 0 selected when the dialog opens, which runs
			// channelListBox_SelectedIndexChanged once more to enable and fill the channel
			// settings.
			if (channelListBox.SelectedItems.Count == 0)
				channelListBox.SelectedIndex = 0;

			// Clears any message left by the validations run above, including the multiselect
			// notice set earlier in Load.
			UpdateStatusLabel(String.Empty, false);
			
			// Done loading form
			m_FormLoading = false;
		}
		#endregion

		#region Channel initialization
		/// <summary>
		/// Fills the channel list and displays the settings of the first channel
		/// </summary>
		private void InitChannels()
		{
			// Set the ranges for the selected channel, or the first channel if none is selected
			if (channelListBox.SelectedIndex == -1)
				SetControlRanges(0);
			else
				SetControlRanges(channelListBox.SelectedIndex);

			// Control ranges are set first (above) so that the clamping below uses the current
			// limits; the rest of this method fills the controls from channel 0 only, whatever was
			// selected before.
			ChannelGroup channelGroup = m_FunctionGenerator.ChannelGroup;
			int numberOfChannels = channelGroup.NumberOfChannels;
			// Must fall within the range SetControlRanges just set, from 1 to the lesser of the AO
			// channel count and the owner's maximum, or NumericUpDown throws; when called from the
			// count handler the value is already equal, so no new ValueChanged is raised.
			numberOfChannelsNumericUpDown.Value = numberOfChannels;
			// enableCheckBox_CheckedChanged ignores this assignment while either flag is set,
			// which is true for both callers.
			enableCheckBox.Checked = channelGroup.GetChannel(0).Enabled;

			// Fill the channel list
			channelListBox.Items.Clear();
			// Items.Clear drops the selection. Items are added in ChannelGroup order, "Channel 0"
			// to "Channel n-1", so a list index is the channel index, which every handler relies
			// on through SelectedIndices.
			for (int i = 0; i < numberOfChannels; ++i)
				channelListBox.Items.Add("Channel " + i.ToString());

			// Raises nameTextBox_TextChanged, which writes nothing while either flag is set.
			nameTextBox.Text = channelGroup.GetChannel(0).Name;

			// Pattern types
			patternTypeComboBox.DataSource = Enum.GetValues(m_FunctionGenerator.ChannelGroup.GetChannel(0).Pattern.PatternType.GetType());
			// Binding the whole PatternType enum as DataSource lists every pattern; the
			// Professional edition then shows channel 0's stored pattern.
			if (Instrument.m_edition == Edition.Professional)
				patternTypeComboBox.SelectedItem = m_FunctionGenerator.ChannelGroup.GetChannel(0).Pattern.PatternType;
			else
			{
				// Other editions show Sine and lock the combo, but the model's pattern type is not
				// written here, because the SelectedIndexChanged handler is muted by the flags.
				patternTypeComboBox.SelectedItem = PatternType.Sine;
				patternTypeComboBox.Enabled = false;
			}

			// DC level, kept within the control range
			Single dcLevel = channelGroup.GetChannel(0).Pattern.DCLevel;
			// Clamps to the control's current range before display. Example: with limits of -10 to
			// 10 and a stored level of 12.5, the control and channel 0 both get 10. Amplitude is
			// not set in this method; the list selection handler fills it.
			if (dcLevel < Convert.ToSingle(dcLevelNumericUpDown.Minimum))
				dcLevel = Convert.ToSingle(dcLevelNumericUpDown.Minimum);
			if (dcLevel > Convert.ToSingle(dcLevelNumericUpDown.Maximum))
				dcLevel = Convert.ToSingle(dcLevelNumericUpDown.Maximum);
			dcLevelNumericUpDown.Value = Convert.ToDecimal(dcLevel);
			// Writes the clamped value back to channel 0, so opening the dialog alone can change
			// the model; because SaveTempConfig runs before InitChannels in Load, Cancel still
			// restores the unclamped value.
			channelGroup.GetChannel(0).Pattern.DCLevel = dcLevel;

			// Phase, kept within the control range (Pro only)
			if (Instrument.m_edition == Edition.Professional)
			{
				// Clamped to the -360 to 360 range set by SetControlRanges; for example a stored
				// phase of 400 becomes 360 in both the control and channel 0.
				Single phase = channelGroup.GetChannel(0).Pattern.Phase;
				if (phase < Convert.ToSingle(phaseNumericUpDown.Minimum))
					phase = Convert.ToSingle(phaseNumericUpDown.Minimum);
				if (phase > Convert.ToSingle(phaseNumericUpDown.Maximum))
					phase = Convert.ToSingle(phaseNumericUpDown.Maximum);
				phaseNumericUpDown.Value = Convert.ToDecimal(phase);
				channelGroup.GetChannel(0).Pattern.Phase = phase;
			}
			else
			{
				// Editions other than Professional force channel 0's phase to zero in both the
				// control and the model, and lock the field.
				phaseNumericUpDown.Value = 0.0M;
				channelGroup.GetChannel(0).Pattern.Phase = 0;
				phaseNumericUpDown.Enabled = false;
			}

			// Duty cycle, kept within the control range
			Single dutyCycle = channelGroup.GetChannel(0).Pattern.DutyCycle;
			// Clamped to 0..100; a stored duty cycle of 120 becomes 100 in both the control and
			// channel 0.
			if (dutyCycle < Convert.ToSingle(dutyCycleNumericUpDown.Minimum))
				dutyCycle = Convert.ToSingle(dutyCycleNumericUpDown.Minimum);
			if (dutyCycle > Convert.ToSingle(dutyCycleNumericUpDown.Maximum))
				dutyCycle = Convert.ToSingle(dutyCycleNumericUpDown.Maximum);
			dutyCycleNumericUpDown.Value = Convert.ToDecimal(dutyCycle);
			channelGroup.GetChannel(0).Pattern.DutyCycle = dutyCycle;

			// Rate multipliers
			rateMultiplierComboBox.DataSource = Enum.GetValues(m_FunctionGenerator.ChannelGroup.GetChannel(0).Pattern.RateMultiplier.GetType());
			// DataSource lists every Multiplier enum value, and the stored one is selected; the
			// combo's handler is muted by the flags.
			rateMultiplierComboBox.SelectedItem = m_FunctionGenerator.ChannelGroup.GetChannel(0).Pattern.RateMultiplier;

			// Gate ratio, kept within the control range
			Single gateRatio = channelGroup.GetChannel(0).Pattern.GateRatio;
			// Clamped to 0..100, the same way as the duty cycle.
			if (gateRatio < Convert.ToSingle(gateRatioNumericUpDown.Minimum))
				gateRatio = Convert.ToSingle(gateRatioNumericUpDown.Minimum);
			if (gateRatio > Convert.ToSingle(gateRatioNumericUpDown.Maximum))
				gateRatio = Convert.ToSingle(gateRatioNumericUpDown.Maximum);
			gateRatioNumericUpDown.Value = Convert.ToDecimal(gateRatio);
			channelGroup.GetChannel(0).Pattern.GateRatio = gateRatio;

			// Enables or disables fields to suit channel 0's pattern type; see
			// EnableChannelControls.
			EnableChannelControls(channelGroup.GetChannel(0).Pattern.PatternType);
		}
		#endregion

		#region Form Control Event Handlers
		/// <summary>
		/// Updates the selected channel parameters
		/// </summary>
		private void channelListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Raised until the end of the method, so the value assignments below only display the
			// selection and do not write it to every selected channel.
			m_SelectingChannels = true;

			// Black means all selected channels agree; the comparison loop below turns a field
			// gray when they differ.
			enableCheckBox.ForeColor = Color.Black;
			nameTextBox.ForeColor = Color.Black;
			patternTypeComboBox.ForeColor = Color.Black;
			amplitudeNumericUpDown.ForeColor = Color.Black;
			dcLevelNumericUpDown.ForeColor = Color.Black;
			phaseNumericUpDown.ForeColor = Color.Black;
			dutyCycleNumericUpDown.ForeColor = Color.Black;
			rateMultiplierComboBox.ForeColor = Color.Black;
			gateRatioNumericUpDown.ForeColor = Color.Black;
			
			// With nothing selected there is no channel to edit, so every channel field is locked.
			if (channelListBox.SelectedIndices.Count == 0)
			{
				enableCheckBox.Enabled = false;
				nameTextBox.Enabled = false;
				patternTypeComboBox.Enabled = false;
				amplitudeNumericUpDown.Enabled = false;
				dcLevelNumericUpDown.Enabled = false;
				phaseNumericUpDown.Enabled = false;
				dutyCycleNumericUpDown.Enabled = false;
				rateMultiplierComboBox.Enabled = false;
				gateRatioNumericUpDown.Enabled = false;
			} 
			else
			{
				// Enable controls
				if (channelListBox.SelectedIndices.Count == 1)
					nameTextBox.Enabled = true;
				else
					nameTextBox.Enabled = false;
				
				// Enable, amplitude and DC level are editable in every edition; the name box,
				// enabled just above, accepts only a single selection because one name cannot
				// apply to several channels.
				enableCheckBox.Enabled = true;
				amplitudeNumericUpDown.Enabled = true;
				dcLevelNumericUpDown.Enabled = true;

				// Pro-only fields follow the edition; EnableChannelControls, called at the end of
				// this method, can still disable some of them by pattern type.
				if (Instrument.m_edition == Edition.Professional)
				{
					patternTypeComboBox.Enabled = true;
					phaseNumericUpDown.Enabled = true;
					dutyCycleNumericUpDown.Enabled = true;
					rateMultiplierComboBox.Enabled = true;
					gateRatioNumericUpDown.Enabled = true;
				}
				else
				{
					patternTypeComboBox.Enabled = false;
					phaseNumericUpDown.Enabled = false;
					dutyCycleNumericUpDown.Enabled = false;
					rateMultiplierComboBox.Enabled = false;
					gateRatioNumericUpDown.Enabled = false;
				}
					

				//
				// Grab the information and displayed it as if there's only single selection
				//
				int channel = channelListBox.SelectedIndices[0];

				// Clear previous range and display settings first
				ClearControlRanges();

				// Display the settings of the first selected channel
				CheckState enableState = m_FunctionGenerator.ChannelGroup.GetChannel(channel).Enabled ? CheckState.Checked : CheckState.Unchecked;
				// ClearControlRanges ran first so these assignments cannot throw when this
				// channel's values lie outside the previous channel's limits.
				enableCheckBox.CheckState = enableState;
				nameTextBox.Text = m_FunctionGenerator.channelGroup.GetChannel(channel).Name;
				patternTypeComboBox.SelectedItem = m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.PatternType;
				amplitudeNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.Amplitude);
				dcLevelNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.DCLevel);
				phaseNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.Phase);
				dutyCycleNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.DutyCycle);
				rateMultiplierComboBox.SelectedItem = m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.RateMultiplier;
				gateRatioNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.GetChannel(channel).Pattern.GateRatio);

				// Narrows the ranges again for this channel; NumericUpDown pulls a Value that is
				// now out of range back inside, and the resulting ValueChanged is muted by
				// m_SelectingChannels.
				SetControlRanges(channel);

				// Only display channel value if they are equal and different from the first selected channel
				Boolean thisSelectedEnableState = enableCheckBox.Checked;
				// Both the "this" and "prev" copies start from the values just displayed, that is,
				// from the first selected channel.
				Boolean prevSelectedEnableState = enableCheckBox.Checked;

				String thisSelectedName = nameTextBox.Text;
				String prevSelectedName = nameTextBox.Text;

				PatternType thisSelectedPatternType = (PatternType)patternTypeComboBox.SelectedItem;
				PatternType prevSelectedPatternType = (PatternType)patternTypeComboBox.SelectedItem;

				Single thisSelectedAmplitude = Convert.ToSingle(amplitudeNumericUpDown.Value);
				Single prevSelectedAmplitude = Convert.ToSingle(amplitudeNumericUpDown.Value);

				Single thisSelectedDcLevel = Convert.ToSingle(dcLevelNumericUpDown.Value);
				Single prevSelectedDcLevel = Convert.ToSingle(dcLevelNumericUpDown.Value);

				Single thisSelectedPhase = Convert.ToSingle(phaseNumericUpDown.Value);
				Single prevSelectedPhase = Convert.ToSingle(phaseNumericUpDown.Value);

				Single thisSelectedDutyCycle = Convert.ToSingle(dutyCycleNumericUpDown.Value);
				Single prevSelectedDutyCycle = Convert.ToSingle(dutyCycleNumericUpDown.Value);

				Multiplier thisSelectedRateMultiplier = (Multiplier)rateMultiplierComboBox.SelectedItem;
				Multiplier prevSelectedRateMultiplier = (Multiplier)rateMultiplierComboBox.SelectedItem;

				Single thisSelectedGateRatio = Convert.ToSingle(gateRatioNumericUpDown.Value);
				Single prevSelectedGateRatio = Convert.ToSingle(gateRatioNumericUpDown.Value);

				// Only check selected values between selected channel values
				if (channelListBox.SelectedIndices.Count > 1)
				{
					// Walks the selection in index order, comparing each channel with the previous
					// one, so any difference shows up between some adjacent pair. Example:
					// amplitudes 1, 1, 2 on channels 0, 2, 3 match until channel 3, which grays
					// the amplitude field.
					foreach (int thisListIndex in channelListBox.SelectedIndices)
					{
						thisSelectedEnableState = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Enabled;
						thisSelectedName = m_FunctionGenerator.channelGroup.GetChannel(thisListIndex).Name;
						thisSelectedPatternType = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.PatternType;
						thisSelectedAmplitude = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.Amplitude;
						thisSelectedDcLevel = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.DCLevel;
						thisSelectedPhase = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.Phase;
						thisSelectedDutyCycle = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.DutyCycle;
						thisSelectedRateMultiplier = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.RateMultiplier;
						thisSelectedGateRatio = m_FunctionGenerator.ChannelGroup.GetChannel(thisListIndex).Pattern.GateRatio;

						// The enable box shows disagreement as Indeterminate instead of gray text.
						if (thisSelectedEnableState != prevSelectedEnableState)
							enableCheckBox.CheckState = CheckState.Indeterminate;
						if (thisSelectedName != prevSelectedName)
							nameTextBox.ForeColor = Color.Gray;
						if (thisSelectedPatternType != prevSelectedPatternType)
							patternTypeComboBox.ForeColor = Color.Gray;
						if (thisSelectedAmplitude != prevSelectedAmplitude)
							amplitudeNumericUpDown.ForeColor = Color.Gray;
						if (thisSelectedDcLevel != prevSelectedDcLevel)
							dcLevelNumericUpDown.ForeColor = Color.Gray;
						if (thisSelectedPhase != prevSelectedPhase)
							phaseNumericUpDown.ForeColor = Color.Gray;
						if (thisSelectedDutyCycle != prevSelectedDutyCycle)
							dutyCycleNumericUpDown.ForeColor = Color.Gray;
						if (thisSelectedRateMultiplier != prevSelectedRateMultiplier)
							rateMultiplierComboBox.ForeColor = Color.Gray;
						if (thisSelectedGateRatio != prevSelectedGateRatio)
							gateRatioNumericUpDown.ForeColor = Color.Gray;

						// Advances the comparison window to the channel just checked.
						prevSelectedEnableState = thisSelectedEnableState;
						prevSelectedName = thisSelectedName;
						prevSelectedPatternType = thisSelectedPatternType;
						prevSelectedAmplitude = thisSelectedAmplitude;
						prevSelectedDcLevel = thisSelectedDcLevel;
						prevSelectedPhase = thisSelectedPhase;
						prevSelectedDutyCycle = thisSelectedDutyCycle;
						prevSelectedRateMultiplier = thisSelectedRateMultiplier;
						prevSelectedGateRatio = thisSelectedGateRatio;

					} // Check for selected match
				} 

			} // Check multiple selection

			//
			// Set ranges
			//
			if (channelListBox.SelectedIndex != -1)
			{
				// SelectedIndex is the lowest selected index, so ranges and enabled fields follow
				// the first selected channel, and channel 0 when nothing is selected.
				SetControlRanges(channelListBox.SelectedIndex);
				EnableChannelControls(m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndex).Pattern.PatternType);
			}
			else
				EnableChannelControls(m_FunctionGenerator.ChannelGroup.GetChannel(0).Pattern.PatternType);

			// Lowered only after all programmatic assignments, so user edits from here on reach
			// the model again.
			m_SelectingChannels = false;

		}
		#endregion

		#region Button Event Handlers
		/// <summary>
		/// Closes the form, keeping the changes made
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			// Close form
			Close();
		}

		/// <summary>
		/// Restores all the trace settings to before being displayed then closes form
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Restore decimal places and increments
			RestoreDecimalPlacesAndIncrements();

			// Restore the function generator back to its previous configuration
			m_FunctionGenerator.RecallTempConfig(m_TempDirectory + "Config.tmp");

			// Close dialog
			Close();
		}
		#endregion

		#region Help Event Handler
		/// <summary>
		/// Shows help for this dialog box
		/// </summary>
		protected override void OnHelpButtonClicked(CancelEventArgs e)
		{
			// Cancelling the HelpButtonClicked event keeps the form out of its context-help cursor
			// mode; the help page is opened directly instead.
			e.Cancel = true;

			// Opens the help topic for this dialog, with this form as the parent.
			HelpManager.ShowHelp(this, "/3-Function_Generator/Display_Operations/FG_Channels.htm");

			// Passes the event on to any other HelpButtonClicked subscribers.
			base.OnHelpButtonClicked (e);
		}
		#endregion

		#region ProLink event handler
		/// <summary>
		/// This event will run when the user clicks on the link
		/// </summary>
		private void ProLinkLabel_Clicked(Object sender, EventArgs e)
		{
			// Opens the Pro edition page through the ULPropsInfo helper.
			ULPropsInfo.GoToTracerDAQProURL();
		}
		#endregion

		#region NumberOfChannels control event handlers
		/// <summary>
		/// Runs when user changes the value of the number of channels count
		/// </summary>
		private void numberOfChannelsNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Make sure form isn't loading because we don't want to set the number of channels while the loading
			// because an action will be taken to set the number of channels on startup
			if (m_FormLoading == false)
			{
				// Determine if the number of channels is the maximum value which
				// changed the control range.  Reinit channel information using previous selected channels
				m_FunctionGenerator.ChannelGroup.NumberOfChannels = Convert.ToInt32(numberOfChannelsNumericUpDown.Value);

				// Select channel 0 if no channels are currently selected
				if (channelListBox.SelectedIndex == -1 && channelListBox.Items.Count > 0)
					channelListBox.SelectedIndex = 0;
				
				// If the current selected channel is greater than the new number of channels desired, select the channel 0
				if (channelListBox.SelectedIndex >= m_FunctionGenerator.ChannelGroup.NumberOfChannels)
					channelListBox.SelectedIndex = 0;

				// Save off selected channels
				int[] numberOfChannelsSelected = new int[channelListBox.SelectedIndices.Count];
				// Copied before InitChannels, because refilling the list clears the selection.
				// Example: channels 1 and 3 selected and the count lowered from 4 to 2 saves {1,
				// 3}; after the refill only 1 fits and is selected again.
				channelListBox.SelectedIndices.CopyTo(numberOfChannelsSelected, 0);

				// Update channel information. The flag keeps the enable box, set there from
				// channel 0, from being written to the channels still selected.
				m_SelectingChannels = true;
				// InitChannels reads SelectedIndex for its ranges before it clears the list, so
				// the selection fixed above decides which channel's limits apply.
				InitChannels();
				m_SelectingChannels = false;

				// Select the previous channels if they exist
				foreach (int i in numberOfChannelsSelected)
				{
					// Indices at or beyond the new item count are dropped, because those channels
					// no longer exist in the list.
					if (i < channelListBox.Items.Count)
						channelListBox.SelectedIndex = i;
				}

				// Validate number of channels and display message if the number of channels equals
				// the control range maximum (this has to be done here because we don't know if the max numbers changed until the
				// maximum number of channels have been initialized after changing the channel settings)
				ValidateNumberOfChannels(m_FunctionGenerator.ChannelGroup.NumberOfChannels, true);
				
			}
		}

		/// <summary>
		/// Validates the number of channels when the number of channels loses focus
		/// </summary>
		private void numberOfChannelsNumericUpDown_Leave(object sender, EventArgs e)
		{
			// Tag false means the last KeyUp validation rejected the typed text, so the text
			// reverts to the last accepted Value; the status is then cleared and OK re-enabled
			// whatever the outcome.
			if (numberOfChannelsNumericUpDown.Tag != null && (bool) numberOfChannelsNumericUpDown.Tag == false)
				numberOfChannelsNumericUpDown.Text = numberOfChannelsNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Validates the number of channels when a key is pressed
		/// </summary>
		private void numberOfChannelsNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Passes false, so a count equal to the maximum passes silently while typing; the
			// "reached" notice comes only from ValueChanged.
			ValidateNumberOfChannels(false);
		}
		#endregion

		#region Enable control event handlers
		/// <summary>
		/// Enables or disables selected channels
		/// </summary>
		private void enableCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Applies the box to every selected channel, then shows the field in black because all
			// the selected channels now agree.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				enableCheckBox.ForeColor = Color.Black;
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					Channel channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Enabled = enableCheckBox.Checked;
				}			
			}
		}
		#endregion

		#region Name control event handlers
		/// <summary>
		/// Updates the channel name
		/// </summary>
		private void nameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Only the first selected channel is renamed, since the name box is enabled only when
			// exactly one channel is selected.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				nameTextBox.ForeColor = Color.Black;
				if (channelListBox.SelectedIndex != -1)
				{
					Channel channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndex);
					channel.Name = nameTextBox.Text;
				}

				// Indicate if name is valid
				ValidateName();
			}
		}

		/// <summary>
		/// Indicates that name is invalid if there is no text and changes values to previous values
		/// </summary>
		private void nameTextBox_Leave(object sender, System.EventArgs e)
		{
			// An empty name reverts to the list text such as "Channel 2"; setting Text raises
			// TextChanged, which writes that name to the model.
			if (nameTextBox.Text == String.Empty)
				nameTextBox.Text = channelListBox.SelectedItem.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Validates the name
		/// </summary>
		private void nameTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Re-checks after each key so OK is disabled while the box is empty.
			ValidateName();
		}
		#endregion

		#region Pattern type control event handlers
		/// <summary>
		/// Updates the selected pattern type
		/// </summary>
		private void patternTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selection is turned into a string and parsed back into PatternType, then written
			// to each selected channel; only the first selected channel's pattern decides which
			// fields are enabled.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				patternTypeComboBox.ForeColor = Color.Black;
				string value = patternTypeComboBox.SelectedItem.ToString();
				for (int i=0;  i < channelListBox.SelectedIndices.Count; ++i)
				{
					Channel channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.PatternType = (PatternType)Enum.Parse(typeof(PatternType), value);
					
					// Only display disabled pattern fields for the first channel selected and have the selected pattern types in multiple selection be the same
					if (i == 0)
						EnableChannelControls(channel.Pattern.PatternType);
				}

				// Enable control ranges for selected channels
				for (int i=0;  i < channelListBox.SelectedIndices.Count; ++i)
					SetControlRanges(channelListBox.SelectedIndices[i]);
			}
		}

		/// <summary>
		/// Saves the original fore color of the pattern drop down control
		/// </summary>
		private void patternTypeComboBox_DropDown(object sender, System.EventArgs e)
		{
			// Remembers the gray or black state so that closing the drop-down can put it back.
			m_PatternTypeColorBeforeDropDown = patternTypeComboBox.ForeColor;

			// Use black for the dropdown since the colors get cycled while dropped down
			patternTypeComboBox.ForeColor = Color.Black;
		}

		/// <summary>
		/// Handles the dropping up problem of the drop down control
		/// </summary>
		private void patternTypeComboBox_DropDownClosed(object sender, System.EventArgs e)
		{
			// Puts back the color saved when the list opened, so a gray "values differ" mark
			// survives a browse that selects nothing new.
			patternTypeComboBox.ForeColor = m_PatternTypeColorBeforeDropDown;
		}
		#endregion

		#region Amplitude control event handlers
		/// <summary>
		/// Updates the amplitude
		/// </summary>
		private void amplitudeNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Writes the value to every selected channel, then validates with displayMsgIfEqual
			// true so that landing on the maximum shows the "reached" notice.
			if (m_FormLoading == false  && m_SelectingChannels == false)
			{
				amplitudeNumericUpDown.ForeColor = Color.Black;
				Channel channel;
				// The decimal value is narrowed to the model's Single, so for example 1.23 becomes
				// the nearest float before it is stored.
				Single value = Convert.ToSingle(amplitudeNumericUpDown.Value);
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.channel[channelListBox.SelectedIndices[i]];
					channel.Pattern.Amplitude = value;

					// Display maximum occurred only when the Amplitude reaches its min or max value
					ValidateAmplitude(Convert.ToDecimal(channel.Pattern.amplitude), true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void amplitudeNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Same revert rule as the channel count: rejected text falls back to the last accepted
			// Value, and the status and OK are reset.
			if (amplitudeNumericUpDown.Tag != null && (bool) amplitudeNumericUpDown.Tag == false)
				amplitudeNumericUpDown.Text = amplitudeNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Validates the amplitude value
		/// </summary>
		private void amplitudeNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Typing means the user is choosing one value for every selected channel, so the gray
			// mixed-values mark is dropped.
			if (amplitudeNumericUpDown.ForeColor != Color.Black)
				amplitudeNumericUpDown.ForeColor = Color.Black;


			// Validation must run before SetDecimalPlaces, which acts only when the Tag says the
			// text was accepted.
			ValidateAmplitude(false);
			SetDecimalPlaces(e, amplitudeNumericUpDown);
		}
		#endregion

		#region DC Level control event handlers
		/// <summary>
		/// Updates the DC level
		/// </summary>
		private void dcLevelNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Same write-to-all-selected pattern as amplitude, with the DC-level range check.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				dcLevelNumericUpDown.ForeColor = Color.Black;
				Channel channel;
				Single value = Convert.ToSingle(dcLevelNumericUpDown.Value);
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.DCLevel = value;
					ValidateDcLevel(Convert.ToDecimal(channel.Pattern.dcLevel), true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void dcLevelNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (dcLevelNumericUpDown.Tag != null && (bool) dcLevelNumericUpDown.Tag == false)
				dcLevelNumericUpDown.Text = dcLevelNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}
		/// <summary>
		/// Indicates whether the DC level value is valid, also allows to input max float value
		/// </summary>
		private void dcLevelNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Typing drops the gray mixed-values mark, then the text is validated and its
			// precision adopted.
			if (dcLevelNumericUpDown.ForeColor != Color.Black)
				dcLevelNumericUpDown.ForeColor = Color.Black;

			ValidateDcLevel(false);
			SetDecimalPlaces(e, dcLevelNumericUpDown);
		}
		#endregion

		#region Phase control event handlers
		/// <summary>
		/// Updates the phase
		/// </summary>
		private void phaseNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Writes the phase to every selected channel and validates it against the -360 to 360
			// range set by SetControlRanges, not the designer's maximum.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				phaseNumericUpDown.ForeColor = Color.Black;
				Channel channel;
				Single value = Convert.ToSingle(phaseNumericUpDown.Value);
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.Phase = value;
					ValidatePhase(Convert.ToDecimal(channel.Pattern.Phase), true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void phaseNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (phaseNumericUpDown.Tag != null && (bool) phaseNumericUpDown.Tag == false)
				phaseNumericUpDown.Text = phaseNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the phase value is valid, also allows to input max float value
		/// </summary>
		private void phaseNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Same KeyUp sequence as amplitude: clear gray, validate, then adjust the decimal
			// places.
			if (phaseNumericUpDown.ForeColor != Color.Black)
				phaseNumericUpDown.ForeColor = Color.Black;


			ValidatePhase(false);
			SetDecimalPlaces(e, phaseNumericUpDown);
		}
		#endregion

		#region Duty Cycle control event handlers
		/// <summary>
		/// Updates the duty cycle
		/// </summary>
		private void dutyCycleNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Writes the duty cycle to every selected channel; the value also decides the base
			// frequency limit the next time SetControlRanges runs.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				dutyCycleNumericUpDown.ForeColor = Color.Black;
				Channel channel;
				Single value = Convert.ToSingle(dutyCycleNumericUpDown.Value);
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.DutyCycle = value;
					ValidateDutyCycle(Convert.ToDecimal(channel.Pattern.DutyCycle), true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void dutyCycleNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (dutyCycleNumericUpDown.Tag != null && (bool) dutyCycleNumericUpDown.Tag == false)
				dutyCycleNumericUpDown.Text = dutyCycleNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the duty cycle value is valid, also allows to input max float value
		/// </summary>
		private void dutyCycleNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Same KeyUp sequence as amplitude: clear gray, validate, then adjust the decimal
			// places.
			if (dutyCycleNumericUpDown.ForeColor != Color.Black)
				dutyCycleNumericUpDown.ForeColor = Color.Black;


			ValidateDutyCycle(false);
			SetDecimalPlaces(e, dutyCycleNumericUpDown);
		}
		#endregion

		#region Rate Multiplier control event handlers
		/// <summary>
		/// Updates the rate multiplier
		/// </summary>
		private void rateMultiplierComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// No range check is needed here: a DropDownList combo can only hold Multiplier values
			// from its DataSource.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				rateMultiplierComboBox.ForeColor = Color.Black;
				Channel channel;
				Multiplier value = (Multiplier)rateMultiplierComboBox.SelectedItem;
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.RateMultiplier = value;
				}
			}
		}

		/// <summary>
		/// Saves the original fore color of the pattern drop down control
		/// </summary>
		private void rateMultiplierComboBox_DropDown(object sender, System.EventArgs e)
		{
			// Remembers the gray or black state so that closing the drop-down can put it back.
			m_RateMultiplierColorBeforeDropDown = rateMultiplierComboBox.ForeColor;

			// Use black for the dropdown since the colors get cycled while dropped down
			rateMultiplierComboBox.ForeColor = Color.Black;
		}

		/// <summary>
		/// Handles the dropping up problem of the drop down control
		/// </summary>
		private void rateMultiplierComboBox_DropDownClosed(object sender, System.EventArgs e)
		{
			// Restores the color saved when the list opened.
			rateMultiplierComboBox.ForeColor = m_RateMultiplierColorBeforeDropDown;
		}
		#endregion

		#region  Gate Ratio control event handlers
		/// <summary>
		/// Updates the gate ratio
		/// </summary>
		private void gateRatioNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Writes the gate ratio to every selected channel and validates it against 0..100.
			if (m_FormLoading == false && m_SelectingChannels == false)
			{
				gateRatioNumericUpDown.ForeColor = Color.Black;
				Channel channel;
				Single value = Convert.ToSingle(gateRatioNumericUpDown.Value);
				for (int i=0; i < channelListBox.SelectedIndices.Count; ++i)
				{
					channel = m_FunctionGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
					channel.Pattern.GateRatio = value;
					ValidateGateRatio(Convert.ToDecimal(channel.Pattern.GateRatio), true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void gateRatioNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (gateRatioNumericUpDown.Tag != null && (bool) gateRatioNumericUpDown.Tag == false)
				gateRatioNumericUpDown.Text = gateRatioNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the gate ratio value is valid, also allows to input max float value
		/// </summary>
		private void gateRatioNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Same KeyUp sequence as amplitude: clear gray, validate, then adjust the decimal
			// places.
			if (gateRatioNumericUpDown.ForeColor != Color.Black)
				gateRatioNumericUpDown.ForeColor = Color.Black;


			ValidateGateRatio(false);
			SetDecimalPlaces(e, gateRatioNumericUpDown);
		}
		#endregion

		#region Sweep control event handlers
		/// <summary>
		/// Updates the Sweep mode enable/disable state
		/// </summary>
		private void enableSweepCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables or disables the sweep controls when the enable sweep box is checked; the base frequency
			// is only editable while sweep is off
			if (enableSweepCheckBox.Checked)
			{
				// While a sweep is on, the base frequency is locked and the sweep fields are
				// editable.
				frequencyNumericUpDown.Enabled = false;
				sweepModeComboBox.Enabled = true;
				sweepTimeNumericUpDown.Enabled = true;
				startFrequencyNumericUpDown.Enabled = true;
				endFrequencyNumericUpDown.Enabled = true;

				// A combo with no selection falls back to Linear, so the parse below always has a
				// mode to read.
				if (sweepModeComboBox.SelectedItem == null)
					sweepModeComboBox.SelectedItem = SweepMode.Linear;
				// Apply the selected sweep mode
				string sweepMode = sweepModeComboBox.SelectedItem.ToString();
				// The mode is round-tripped through its name into SweepMode and written to the
				// timebase at once.
				m_FunctionGenerator.Timebase.Sweep.SweepMode = (SweepMode)Enum.Parse(typeof(SweepMode), sweepMode);


			}
			else
			{
				// Turning the sweep off locks the sweep fields, unlocks the base frequency and
				// writes SweepMode.Off.
				frequencyNumericUpDown.Enabled = true;
				sweepModeComboBox.Enabled = false;
				sweepTimeNumericUpDown.Enabled = false;
				startFrequencyNumericUpDown.Enabled = false;
				endFrequencyNumericUpDown.Enabled = false;

				// Remove sweep indication
				m_FunctionGenerator.Timebase.Sweep.SweepMode = SweepMode.Off;
			}
		}

		/// <summary>
		/// Updates the base frequency
		/// </summary>
		private void frequencyNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
				// Has no loading guard, so every Value change, including clamps from range
				// changes, goes straight into Timebase.Frequency and is then validated with the
				// "reached" notice enabled.
				m_FunctionGenerator.Timebase.Frequency = Convert.ToSingle(frequencyNumericUpDown.Value);
				ValidateBaseFrequency(Convert.ToDecimal(m_FunctionGenerator.Timebase.Frequency), true);
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void frequencyNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (frequencyNumericUpDown.Tag != null && (bool) frequencyNumericUpDown.Tag == false)
				frequencyNumericUpDown.Text = frequencyNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the base frequency value is valid, also allows to input max float value
		/// </summary>
		private void frequencyNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Validates the typed text silently at the maximum, then adopts its precision.
			ValidateBaseFrequency(false);
			SetDecimalPlaces(e, frequencyNumericUpDown);
		}

		/// <summary>
		/// Updates the sweep mode
		/// </summary>
		private void sweepModeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored during Load, where the combo is filled without disturbing the stored mode;
			// afterwards the name is parsed back to a SweepMode.
			if (m_FormLoading == false)
			{
				string sweepMode = sweepModeComboBox.SelectedItem.ToString();
				m_FunctionGenerator.Timebase.Sweep.SweepMode = (SweepMode)Enum.Parse(typeof(SweepMode), sweepMode);
			}
		}

		/// <summary>
		/// Updates the sweep time
		/// </summary>
		private void sweepTimeNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Ungated like the base frequency: the value is narrowed to Single, stored, and then
			// validated against 0.1..100.
			m_FunctionGenerator.Timebase.Sweep.SweepTime = Convert.ToSingle(sweepTimeNumericUpDown.Value);
			ValidateSweepTime(Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.SweepTime), true);
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void sweepTimeNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (sweepTimeNumericUpDown.Tag != null && (bool) sweepTimeNumericUpDown.Tag == false)
				sweepTimeNumericUpDown.Text = sweepTimeNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the sweep time value is valid, also allows to input max float value
		/// </summary>
		private void sweepTimeNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Validates the typed text silently at the maximum, then adopts its precision.
			ValidateSweepTime(false);
			SetDecimalPlaces(e, sweepTimeNumericUpDown);
		}

		/// <summary>
		/// Updates the start frequency
		/// </summary>
		private void startFrequencyNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Stores the sweep start frequency and validates it against 0.1..maxScanRate when the
			// channel has a range.
			m_FunctionGenerator.Timebase.Sweep.StartFrequency = Convert.ToSingle(startFrequencyNumericUpDown.Value);
			ValidateStartFrequency(Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.StartFrequency), true);
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void startFrequencyNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (startFrequencyNumericUpDown.Tag != null && (bool) startFrequencyNumericUpDown.Tag == false)
				startFrequencyNumericUpDown.Text = startFrequencyNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the start frequency value is valid, also allows to input max float value
		/// </summary>
		private void startFrequencyNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Validates the typed text silently at the maximum, then adopts its precision.
			ValidateStartFrequency(false);
			SetDecimalPlaces(e, startFrequencyNumericUpDown);
		}

		/// <summary>
		/// Updates the end frequency
		/// </summary>
		private void endFrequencyNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Stores the sweep end frequency and validates it the same way as the start frequency.
			m_FunctionGenerator.Timebase.Sweep.EndFrequency = Convert.ToSingle(endFrequencyNumericUpDown.Value);
			ValidateEndFrequency(Convert.ToDecimal(m_FunctionGenerator.Timebase.Sweep.EndFrequency), true);
		}

		/// <summary>
		/// Indicates whether the value is valid when control loses focus
		/// </summary>
		private void endFrequencyNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Reverts rejected text to the last Value and resets the status and OK.
			if (endFrequencyNumericUpDown.Tag != null && (bool) endFrequencyNumericUpDown.Tag == false)
				endFrequencyNumericUpDown.Text = endFrequencyNumericUpDown.Value.ToString();
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Indicates whether the end frequency value is valid, also allows to input max float value
		/// </summary>
		private void endFrequencyNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			// Validates the typed text silently at the maximum, then adopts its precision.
			ValidateEndFrequency(false);
			SetDecimalPlaces(e, endFrequencyNumericUpDown);
		}
		#endregion

		#region Other Event Handlers
		/// <summary>
		/// Writes the message on the status bar and makes it visible
		/// </summary>
		private void UpdateStatusLabel(String msg, Boolean visible)
		{
			// The flag does not hide the label; it picks red for a warning or black for plain
			// text, and ("", false) clears it.
			toolStripStatusLabel1.Text = msg;
			if (visible)
				toolStripStatusLabel1.ForeColor = Color.Red;
			else
				toolStripStatusLabel1.ForeColor = Color.Black;
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Checks to see if the ranges of the analog channels are equal
		/// </summary>
		private Boolean AreRangesEqual()
		{
			// Returns false as soon as any channel lacks a range, which puts the list into
			// single-selection mode.
			RangeInfo rangeInfo = m_FunctionGenerator.GetRangeInfo();

			int i;
			// Check to see if ranges have been set yet, return false so the ranges are set
			for (i=0; i < rangeInfo.ranges.Length; i++)
			{
				// Return false if a range has not been set
				if (rangeInfo.ranges[i] == null)
					return false;
			}

			// Set lower and upper test values
			Single lowerValue = rangeInfo.ranges[0].UpperLimit;
			// lowerValue holds channel 0's UpperLimit and upperValue its LowerLimit; each range is
			// compared field by field, so the test is exact equality of both limits. Example:
			// -10..10 on every channel gives true, one channel at -5..5 gives false.
			Single upperValue = rangeInfo.ranges[0].LowerLimit;

			// Check to see if all maximum and minimum values equal each other
			foreach (Range range in rangeInfo.ranges)
			{
				if (lowerValue != range.UpperLimit || upperValue != range.LowerLimit)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the ranges of the selected control
		/// </summary>
		private void SetControlRanges(int channel)
		{
			// Called for one channel index, but the channel count and frequency limits it sets
			// depend on the whole generator.
			RangeInfo rangeInfo = m_FunctionGenerator.GetRangeInfo();

			// Set channel ranges
			int numberOfAoChannels = rangeInfo.numberOfAoChannels;
			// The upper limit is the lesser of the AO channel count and the owner's cap, for
			// example 8 AO channels and a cap of 4 give 4; with no AO channels reported, the
			// generator's maxChannels is used.
			numberOfChannelsNumericUpDown.Minimum = 1;
			if (numberOfAoChannels > 0)
				numberOfChannelsNumericUpDown.Maximum = Math.Min(numberOfAoChannels, m_Owner.m_MaxChannels);
			else
				numberOfChannelsNumericUpDown.Maximum = m_FunctionGenerator.maxChannels;

			// Adjust ranges if any channels have special frequency boundries
			frequencyNumericUpDown.Minimum = (decimal).1;
			// The divisor stays 4 only if every channel is Pulse or Square at exactly 50% duty and
			// the sweep is off; any other case sets it to 100. With no channels the loop never
			// runs and 4 stays.
			Single multiplier = 4;
			for (int i=0; i < m_FunctionGenerator.channelGroup.numberOfChannels; ++i)
			{
				// Change multiplier if any patterns are not pulse or square
				if ((m_FunctionGenerator.channelGroup.channel[i].pattern.patternType) != PatternType.Pulse && ((m_FunctionGenerator.channelGroup.channel[i].pattern.patternType) != PatternType.Square))
					multiplier = 100;

				// Change multiplier if any duty cycles aren't 50%
				if (m_FunctionGenerator.channelGroup.channel[i].pattern.DutyCycle != 50)
					multiplier = 100;

				// Change multiplier if any timebases have sweep enabled
				if (m_FunctionGenerator.timebase.sweep.sweepMode != SweepMode.Off)
					multiplier = 100;		
			}
			// Example: a maxScanRate of 100000 allows 25000 for square waves and 1000 otherwise.
			// Lowering a Maximum below the current Value pulls the Value down and raises
			// ValueChanged, which this field's handler writes to the timebase.
			frequencyNumericUpDown.Maximum = Convert.ToDecimal(m_FunctionGenerator.GetRangeInfo().maxScanRate/multiplier);

			// These limits are the same for every channel; sweep time runs from 0.1 to 100,
			// overriding the designer's range.
			phaseNumericUpDown.Minimum = -360;
			phaseNumericUpDown.Maximum = 360;
			dutyCycleNumericUpDown.Minimum = 0;
			dutyCycleNumericUpDown.Maximum = 100;
			gateRatioNumericUpDown.Minimum = 0;
			gateRatioNumericUpDown.Maximum = 100;
			sweepTimeNumericUpDown.Minimum = (decimal) .1;
			sweepTimeNumericUpDown.Maximum = 100;

			// Set limits on UI if channel and channel group are the same, otherwise set the ranges to max
			if (channel < numberOfChannelsNumericUpDown.Value && rangeInfo.ranges[channel] != null)
			{
				// Both DC level limits come from the channel's range, and amplitude runs from zero
				// up to the range's upper limit; with a range of -10..10 that gives DC -10..10 and
				// amplitude 0..10.
				dcLevelNumericUpDown.Minimum = Convert.ToDecimal(rangeInfo.ranges[channel].lowerLimit);
				dcLevelNumericUpDown.Maximum = Convert.ToDecimal(rangeInfo.ranges[channel].upperLimit);
				amplitudeNumericUpDown.Minimum = 0;
				amplitudeNumericUpDown.Maximum = Convert.ToDecimal(rangeInfo.ranges[channel].upperLimit);
				startFrequencyNumericUpDown.Minimum = (decimal) .1;
				startFrequencyNumericUpDown.Maximum = (decimal) m_FunctionGenerator.GetRangeInfo().maxScanRate;
				endFrequencyNumericUpDown.Minimum = (decimal) .1;
				endFrequencyNumericUpDown.Maximum = (decimal) m_FunctionGenerator.GetRangeInfo().maxScanRate;
			}
			else
			{
				// A channel beyond the count, or without a range, gets the full decimal range, so
				// no stored value is rejected.
				dcLevelNumericUpDown.Minimum = -Decimal.MaxValue;
				dcLevelNumericUpDown.Maximum = Decimal.MaxValue;
				amplitudeNumericUpDown.Minimum = -Decimal.MaxValue;
				amplitudeNumericUpDown.Maximum = Decimal.MaxValue;
				startFrequencyNumericUpDown.Minimum = -Decimal.MaxValue;
				startFrequencyNumericUpDown.Maximum = Decimal.MaxValue;
				endFrequencyNumericUpDown.Minimum = -Decimal.MaxValue;
				endFrequencyNumericUpDown.Maximum = Decimal.MaxValue;
			}
		}

		/// <summary>
		/// Clears the control ranges associated with the selected channel
		/// </summary>
		private void ClearControlRanges()
		{
			// Widens these fields before the selection handler assigns another channel's values.
			// NumericUpDown throws ArgumentOutOfRangeException for a Value outside
			// Minimum..Maximum, so the previous channel's limits could otherwise reject the new
			// value. The sweep frequencies are not widened here.
			dcLevelNumericUpDown.Minimum = -Decimal.MaxValue;
			dcLevelNumericUpDown.Maximum = Decimal.MaxValue;
			amplitudeNumericUpDown.Minimum = -Decimal.MaxValue;
			amplitudeNumericUpDown.Maximum = Decimal.MaxValue;
			frequencyNumericUpDown.Minimum = -Decimal.MaxValue;
			frequencyNumericUpDown.Maximum = Decimal.MaxValue;
			phaseNumericUpDown.Minimum = -Decimal.MaxValue;
			phaseNumericUpDown.Maximum = Decimal.MaxValue;
			dutyCycleNumericUpDown.Minimum = -Decimal.MaxValue;
			dutyCycleNumericUpDown.Maximum = Decimal.MaxValue;
			gateRatioNumericUpDown.Minimum = -Decimal.MaxValue;
			gateRatioNumericUpDown.Maximum = Decimal.MaxValue;
			sweepTimeNumericUpDown.Minimum = -Decimal.MaxValue;
			sweepTimeNumericUpDown.Maximum = Decimal.MaxValue;
		}

		/// <summary>
		/// Enables controls for the selected channel based on pattern type
		/// </summary>
		private void EnableChannelControls(PatternType pattern)
		{
			// Enable all controls that are enabled for all pattern types
			amplitudeNumericUpDown.Enabled = true;
			// Starts from the fields every pattern can use, then narrows by edition and pattern
			// type; the gate ratio and the pattern combo are left as they are.
			dutyCycleNumericUpDown.Enabled = true;
			rateMultiplierComboBox.Enabled = true;

			// Use Pro
			if (Instrument.m_edition == Edition.Professional)
			{
				// In the Professional edition, phase, duty cycle and the rate multiplier start out
				// editable.
				phaseNumericUpDown.Enabled = true;
				dutyCycleNumericUpDown.Enabled = true;
				rateMultiplierComboBox.Enabled = true;
			}
			// Use Easy
			else
			{
				// Other editions lock these three whatever the pattern.
				phaseNumericUpDown.Enabled = false;
				dutyCycleNumericUpDown.Enabled = false;
				rateMultiplierComboBox.Enabled = false;
			}

			// Disable certain controls for certain pattern types
			switch(pattern)
			{
				// Arbitrary patterns keep phase and the multiplier but have no duty cycle.
				case PatternType.Arbitrary:
					dutyCycleNumericUpDown.Enabled = false;
					break;
				// Random patterns lose phase, duty cycle and the multiplier but keep amplitude.
				case PatternType.Random:
					phaseNumericUpDown.Enabled = false;
					dutyCycleNumericUpDown.Enabled = false;
					rateMultiplierComboBox.Enabled = false;
					break;
				case PatternType.Ramp:
					// Gray out duty cycle
					dutyCycleNumericUpDown.Enabled = false;
					break;
				// Flat is the only case that locks amplitude as well; pattern types not listed
				// keep the defaults above.
				case PatternType.Flat:
					amplitudeNumericUpDown.Enabled = false;
					phaseNumericUpDown.Enabled = false;
					dutyCycleNumericUpDown.Enabled = false;
					rateMultiplierComboBox.Enabled = false;
					break;
			}
		}


		/// <summary>
		/// Validates the name of the selected channel
		/// </summary>
		private void ValidateName()
		{
			// An empty name blocks OK but leaves the status text as it was.
			if (nameTextBox.Text == String.Empty)
			{
				okButton.Enabled = false;
				return;
			}

			// Determine if the name string is equal to the maximum length
			if (nameTextBox.Text.Length == nameTextBox.MaxLength) 
			{
				// Determine if formatted appropiately
				UpdateStatusLabel(m_MaxNameLengthReachedMsg, true); 

				// At the 10-character MaxLength a red notice appears, and the method returns
				// before re-enabling OK, so OK keeps whatever state it had.
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		/// <summary>
		/// Validates the number of channels
		/// </summary>
		private void ValidateNumberOfChannels(decimal value, Boolean displayMsgIfEqual)
		{
			// Starts out rejected: OK is disabled and Tag false, and only the final success path
			// sets them back. Example: with a maximum of 4, typing 5 shows "Maximum number of 4
			// channels has been exceeded." and keeps OK disabled.
			okButton.Enabled = false;
			numberOfChannelsNumericUpDown.Tag = false;

			// At exactly the maximum with the notice requested, the value is accepted and OK
			// enabled, but Tag stays false, so Leave later rewrites the text from Value and
			// SetDecimalPlaces does nothing.
			if (value == numberOfChannelsNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxNumberOfChannelsReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < numberOfChannelsNumericUpDown.Minimum)
			{
				// Example: with the Minimum of 1, a typed 0 shows "Minimum number of 1 channel has
				// been exceeded.".
				UpdateStatusLabel(String.Format(m_MinNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Minimum), true);
				return;
			}
			if (value > numberOfChannelsNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			numberOfChannelsNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the number of channels
		/// </summary>
		private void ValidateNumberOfChannels(Boolean displayMsgIfEqual)
		{
			try
			{
				// Text that is not a number, such as "abc" or an empty string, makes
				// Convert.ToDecimal throw; the catch marks the field rejected without any status
				// message.
				decimal value = Convert.ToDecimal(numberOfChannelsNumericUpDown.Text);
				ValidateNumberOfChannels(value, displayMsgIfEqual);
			
			}
			catch (Exception)
			{
				numberOfChannelsNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the amplitude
		/// </summary>
		private void ValidateAmplitude(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme as the channel count: rejected until proven valid, and exactly at the
			// maximum accepted with a notice while Tag stays false.
			okButton.Enabled = false;
			amplitudeNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == amplitudeNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxAmplitudeReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < amplitudeNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinAmplitudeExceededMsg, amplitudeNumericUpDown.Minimum), true);
				return;
			}
			if (value > amplitudeNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxAmplitudeExceededMsg, amplitudeNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			amplitudeNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the amplitude
		/// </summary>
		private void ValidateAmplitude(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the visible text, not Value, because while typing the text has not yet
				// been committed to Value.
				decimal value = Convert.ToDecimal(amplitudeNumericUpDown.Text);
				ValidateAmplitude(value, displayMsgIfEqual);
			
			}
			catch (Exception)
			{
				amplitudeNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}



		/// <summary>
		/// Validates the DC Level
		/// </summary>
		private void ValidateDcLevel(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme as amplitude, checked against the DC range set from the channel's
			// limits.
			okButton.Enabled = false;
			dcLevelNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == dcLevelNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxDcLevelReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < dcLevelNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinDcLevelExceededMsg, dcLevelNumericUpDown.Minimum), true);
				return;
			}
			if (value > dcLevelNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxDcLevelExceededMsg, dcLevelNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			dcLevelNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the DC Level
		/// </summary>
		private void ValidateDcLevel(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(dcLevelNumericUpDown.Text);
				ValidateDcLevel(value, displayMsgIfEqual);	
			}
			catch (Exception)
			{
				dcLevelNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the phase
		/// </summary>
		private void ValidatePhase(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme against -360..360. Example: 400 gives "Maximum phase of 360 has been
			// exceeded"; exactly 360 with the notice requested is accepted with "Maximum phase has
			// been reached."
			okButton.Enabled = false;
			phaseNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == phaseNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxPhaseReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < phaseNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinPhaseExceededMsg, phaseNumericUpDown.Minimum), true);
				return;
			}
			if (value > phaseNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxPhaseExceededMsg, phaseNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			phaseNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the phase
		/// </summary>
		private void ValidatePhase(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(phaseNumericUpDown.Text);
				ValidatePhase(value, displayMsgIfEqual);	
			}
			catch (Exception)
			{
				phaseNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the duty cycle
		/// </summary>
		private void ValidateDutyCycle(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme against 0..100; a typed 150 shows "Maximum duty cycle of 100 has been
			// exceeded" and OK stays disabled.
			okButton.Enabled = false;
			dutyCycleNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == dutyCycleNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxDutyCycleReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < dutyCycleNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinDutyCycleExceededMsg, dutyCycleNumericUpDown.Minimum), true);
				return;
			}
			if (value > dutyCycleNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxDutyCycleExceededMsg, dutyCycleNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			dutyCycleNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the duty cycle
		/// </summary>
		private void ValidateDutyCycle(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(dutyCycleNumericUpDown.Text);
				ValidateDutyCycle(value, displayMsgIfEqual);
			}
			catch (Exception)
			{
				dutyCycleNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the gate ratio
		/// </summary>
		private void ValidateGateRatio(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme against the gate ratio's 0..100 range.
			okButton.Enabled = false;
			gateRatioNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == gateRatioNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxGateRatioReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < gateRatioNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinGateRatioExceededMsg, gateRatioNumericUpDown.Minimum), true);
				return;
			}
			if (value > gateRatioNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxGateRatioExceededMsg, gateRatioNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			gateRatioNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the gate ratio
		/// </summary>
		private void ValidateGateRatio(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(gateRatioNumericUpDown.Text);
				ValidateGateRatio(value, displayMsgIfEqual);	
			}
			catch (Exception)
			{
				gateRatioNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the base frequency
		/// </summary>
		private void ValidateBaseFrequency(decimal value, Boolean displayMsgIfEqual)
		{
			// Checks against the limits SetControlRanges last computed from maxScanRate and the
			// divisor of 4 or 100, or against the widened range while Load is running.
			okButton.Enabled = false;
			frequencyNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == frequencyNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxFrequencyReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < frequencyNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinFrequencyExceededMsg, frequencyNumericUpDown.Minimum), true);
				return;
			}
			if (value > frequencyNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxFrequencyExceededMsg, frequencyNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			frequencyNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the base frequency
		/// </summary>
		private void ValidateBaseFrequency(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(frequencyNumericUpDown.Text);
				ValidateBaseFrequency(value, displayMsgIfEqual);
			}
			catch (Exception)
			{
				frequencyNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the start frequency
		/// </summary>
		private void ValidateStartFrequency(decimal value, Boolean displayMsgIfEqual)
		{
			// Checked against 0.1..maxScanRate when the channel has a range, and against the full
			// decimal range otherwise.
			okButton.Enabled = false;
			startFrequencyNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == startFrequencyNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxStartFrequencyReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < startFrequencyNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinStartFrequencyExceededMsg, startFrequencyNumericUpDown.Minimum), true);
				return;
			}
			if (value > startFrequencyNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxStartFrequencyExceededMsg, startFrequencyNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			startFrequencyNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the start frequency
		/// </summary>
		private void ValidateStartFrequency(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(startFrequencyNumericUpDown.Text);
				ValidateStartFrequency(value, displayMsgIfEqual);	
			}
			catch (Exception)
			{
				startFrequencyNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the end frequency
		/// </summary>
		private void ValidateEndFrequency(decimal value, Boolean displayMsgIfEqual)
		{
			// Same scheme as the start frequency, with its own Tag and messages.
			okButton.Enabled = false;

			endFrequencyNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == endFrequencyNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxEndFrequencyReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			if (value < endFrequencyNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinEndFrequencyExceededMsg, endFrequencyNumericUpDown.Minimum), true);
				return;
			}
			if (value > endFrequencyNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxEndFrequencyExceededMsg, endFrequencyNumericUpDown.Maximum), true);
				return;
			}
			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			endFrequencyNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the end frequency
		/// </summary>
		private void ValidateEndFrequency(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(endFrequencyNumericUpDown.Text);
				ValidateEndFrequency(value, displayMsgIfEqual);
			}
			catch (Exception)
			{
				endFrequencyNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validates the sweep time
		/// </summary>
		private void ValidateSweepTime(decimal value, Boolean displayMsgIfEqual)
		{
			// Example: a typed 0.05 against the 0.1 minimum shows "Minimum sweep time of 0.1 has
			// been exceeded." and disables OK.
			okButton.Enabled = false;
			sweepTimeNumericUpDown.Tag = false;

			// Determine if the max value equals the max value and if message is to be displayed
			if (value == sweepTimeNumericUpDown.Maximum)
			{
				if (displayMsgIfEqual)
				{
					UpdateStatusLabel(m_MaxSweepTimeReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			// Below the minimum is rejected and no reached notice exists for the low end, so 0.1
			// itself passes.
			if (value < sweepTimeNumericUpDown.Minimum)
			{
				UpdateStatusLabel(String.Format(m_MinSweepTimeExceededMsg, sweepTimeNumericUpDown.Minimum), true);
				return;
			}
			if (value > sweepTimeNumericUpDown.Maximum)
			{
				UpdateStatusLabel(String.Format(m_MaxSweepTimeExceededMsg, sweepTimeNumericUpDown.Maximum), true);
				return;
			}

			UpdateStatusLabel("", false);
			okButton.Enabled = true;
			sweepTimeNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Validates the sweep time
		/// </summary>
		private void ValidateSweepTime(Boolean displayMsgIfEqual)
		{
			try
			{
				// Parses the typed text; a parse failure rejects the field silently.
				decimal value = Convert.ToDecimal(sweepTimeNumericUpDown.Text);
				ValidateSweepTime(value, displayMsgIfEqual);
			}
			catch (Exception)
			{
				sweepTimeNumericUpDown.Tag = false;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Saves the decimal places and increments of all the controls
		/// </summary>
		private void SaveDecimalPlacesAndIncrements()
		{
			// Called once, early in Load, so it captures the designer settings before any
			// keystroke changes them.
			m_AmplitudeDecimals = amplitudeNumericUpDown.DecimalPlaces;
			m_AmplitudeIncrement = amplitudeNumericUpDown.Increment;
			m_DCLevelDecimals = dcLevelNumericUpDown.DecimalPlaces;
			m_DCLevelIncrement = dcLevelNumericUpDown.Increment;
			m_PhaseDecimals = phaseNumericUpDown.DecimalPlaces;
			m_PhaseIncrement = phaseNumericUpDown.Increment;
			m_DutyCycleDecimals = dutyCycleNumericUpDown.DecimalPlaces;
			m_DutyCycleIncrement = dutyCycleNumericUpDown.Increment;
			m_GateRatioDecimals = gateRatioNumericUpDown.DecimalPlaces;
			m_GateRatioIncrement = gateRatioNumericUpDown.Increment;
			m_BaseFrequencylDecimals = frequencyNumericUpDown.DecimalPlaces;
			m_BaseFrequencyIncrement = frequencyNumericUpDown.Increment;
			m_SweepTimelDecimals = sweepTimeNumericUpDown.DecimalPlaces;
			m_SweepTimeIncrement = sweepTimeNumericUpDown.Increment;
			m_StartFrequencyDecimals = startFrequencyNumericUpDown.DecimalPlaces;
			m_StartFrequencyIncrement = startFrequencyNumericUpDown.Increment;
			m_EndFrequencyDecimals = endFrequencyNumericUpDown.DecimalPlaces;
			m_EndFrequencyIncrement = endFrequencyNumericUpDown.Increment;
		}

		/// <summary>
		/// Restores the decimal places and increments of all the controls
		/// </summary>
		private void RestoreDecimalPlacesAndIncrements()
		{
			// Called only on Cancel, which puts back the precision and step the user's typing had
			// changed.
			amplitudeNumericUpDown.DecimalPlaces = m_AmplitudeDecimals;
			amplitudeNumericUpDown.Increment = m_AmplitudeIncrement;
			dcLevelNumericUpDown.DecimalPlaces = m_DCLevelDecimals;
			dcLevelNumericUpDown.Increment = m_DCLevelIncrement;
			phaseNumericUpDown.DecimalPlaces = m_PhaseDecimals;
			phaseNumericUpDown.Increment = m_PhaseIncrement;
			dutyCycleNumericUpDown.DecimalPlaces = m_DutyCycleDecimals;
			dutyCycleNumericUpDown.Increment = m_DutyCycleIncrement;
			gateRatioNumericUpDown.DecimalPlaces = m_GateRatioDecimals;
			gateRatioNumericUpDown.Increment = m_GateRatioIncrement;
			frequencyNumericUpDown.DecimalPlaces = m_BaseFrequencylDecimals;
			frequencyNumericUpDown.Increment = m_BaseFrequencyIncrement;
			sweepTimeNumericUpDown.DecimalPlaces = m_SweepTimelDecimals;
			sweepTimeNumericUpDown.Increment = m_SweepTimeIncrement;
			startFrequencyNumericUpDown.DecimalPlaces = m_StartFrequencyDecimals;
			startFrequencyNumericUpDown.Increment = m_StartFrequencyIncrement;
			endFrequencyNumericUpDown.DecimalPlaces = m_EndFrequencyDecimals;
			endFrequencyNumericUpDown.Increment = m_EndFrequencyIncrement;
		}

		/// <summary>
		/// Enacts change the float visible position.  If one more key is pressed after visible float number of decimal
		/// places, floating number adds a decimal place to the right
		/// </summary>
		private void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
		{
			// Only adjust when the value has been validated
			if (control.Tag == null || (bool) control.Tag == false)
				return;

			// Monitor for value change on NUMERICUPDOWN control and determine if decimal place changes
			if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				// Only digits, Delete and Backspace change the precision; arrow keys and other
				// keys leave it alone.
				String text = control.Text;
				int point = text.IndexOf('.');
				if (point >= 0)
				{
					int decimals;
					// Get the decimal box and its selection range
					System.Windows.Forms.TextBoxBase textbox = (System.Windows.Forms.TextBoxBase) control.Controls[1];
					// Controls[1] of the NumericUpDown is cast as its edit box; the caret is saved
					// because changing DecimalPlaces reformats the text and would move it.
					int pos = textbox.SelectionStart;
					
					// Determine how many decimal places there are.  Then increment the number of decimal places it contains
					decimals = text.Length - point - 1;
					// Precision follows the typed digits after '.', capped at 6. Example: "3.1415"
					// has the point at index 1 and length 6, so 4 decimals and an Increment of
					// 0.0001; "2.12345678" is capped to 6 decimals, an Increment of 0.000001.
					if (decimals > 6)
						decimals = 6;
					control.DecimalPlaces = decimals;			
					// The step is 1/10^decimals, computed in double and converted, so the spin
					// buttons change the last visible digit.
					control.Increment = Convert.ToDecimal(1.0/Math.Pow(10.0, (double) decimals));
					
					// Restore the text box's selection range so the cursor doesn't jump to the end
					textbox.SelectionStart = pos;
				}
				// Regress to no decimal place
				else
				{
					// Text without a '.' (including text that uses another decimal separator)
					// falls back to whole numbers with a step of 1.
					control.DecimalPlaces = 0;
					control.Increment = 1.0M;
				}
			}
		}
		#endregion

		#region Tab control event handler
		/// <summary>
		/// Switches the phase to sweep phase in the sweep tab
		/// </summary>
		private void channelTabControlSelectedIndexChanged(object sender, EventArgs e)
		{
			// Runs on every tab switch. Each assignment that changes the phase raises
			// phaseNumericUpDown_ValueChanged, which (flags permitting) writes it to all selected
			// channels, so the last selected channel's sweep-off phase wins.
			if (m_FunctionGenerator.Timebase.Sweep.SweepMode == SweepMode.Off)
			{
				for (int i=0;  i < channelListBox.SelectedIndices.Count; ++i)
					phaseNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.channel[channelListBox.SelectedIndices[i]].Pattern.sweepOffPhaseDegree);
			
			}
			else
			{
				// With a sweep active, the sweep-on phase is shown instead, with the same
				// last-one-wins loop.
				for (int i=0;  i < channelListBox.SelectedIndices.Count; ++i)
					phaseNumericUpDown.Value = Convert.ToDecimal(m_FunctionGenerator.ChannelGroup.channel[channelListBox.SelectedIndices[i]].Pattern.sweepOnPhaseDegree);
			}
		}
		#endregion
	}
}
