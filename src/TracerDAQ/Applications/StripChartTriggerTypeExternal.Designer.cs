namespace TracerDAQ.Applications
{
    partial class StripChartTriggerTypeExternal
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartTriggerTypeExternal));
            this.label6 = new System.Windows.Forms.Label();
            this.timeoutSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.timeoutMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.timeoutHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.timeoutDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.stopConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.timespanGroupBox = new System.Windows.Forms.GroupBox();
            this.enableTimeoutCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.timespanRadioButton = new System.Windows.Forms.RadioButton();
            this.numberOfTriggersRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.triggerCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.triggerSetupGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.acquireSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.acquireMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.acquireDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.acquireHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.hardwareTriggerSourceButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.armConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.startImmediateCheckBox = new System.Windows.Forms.CheckBox();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label20 = new System.Windows.Forms.Label();
            this.externalTriggerToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scanRateGroupBox = new System.Windows.Forms.GroupBox();
            this.scanRateNumericTextBox = new TracerDAQ.NumericTextBox();
            this.settingsTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutSecondsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutHoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutDaysNumericUpDown)).BeginInit();
            this.stopConditionGroupBox.SuspendLayout();
            this.timespanGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.triggerCountNumericUpDown)).BeginInit();
            this.triggerSetupGroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).BeginInit();
            this.armConditionGroupBox.SuspendLayout();
            this.scanRateGroupBox.SuspendLayout();
            this.settingsTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(196, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Sec&onds";
            // 
            // timeoutSecondsNumericUpDown
            // 
            this.timeoutSecondsNumericUpDown.Location = new System.Drawing.Point(196, 62);
            this.timeoutSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.timeoutSecondsNumericUpDown.Name = "timeoutSecondsNumericUpDown";
            this.timeoutSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timeoutSecondsNumericUpDown.TabIndex = 8;
            this.externalTriggerToolTip.SetToolTip(this.timeoutSecondsNumericUpDown, resources.GetString("timeoutSecondsNumericUpDown.ToolTip"));
            this.timeoutSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(135, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Mi&nutes";
            // 
            // timeoutMinutesNumericUpDown
            // 
            this.timeoutMinutesNumericUpDown.Location = new System.Drawing.Point(136, 62);
            this.timeoutMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.timeoutMinutesNumericUpDown.Name = "timeoutMinutesNumericUpDown";
            this.timeoutMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timeoutMinutesNumericUpDown.TabIndex = 6;
            this.externalTriggerToolTip.SetToolTip(this.timeoutMinutesNumericUpDown, resources.GetString("timeoutMinutesNumericUpDown.ToolTip"));
            this.timeoutMinutesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeoutMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(77, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Ho&urs";
            // 
            // timeoutHoursNumericUpDown
            // 
            this.timeoutHoursNumericUpDown.Location = new System.Drawing.Point(76, 62);
            this.timeoutHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.timeoutHoursNumericUpDown.Name = "timeoutHoursNumericUpDown";
            this.timeoutHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timeoutHoursNumericUpDown.TabIndex = 4;
            this.externalTriggerToolTip.SetToolTip(this.timeoutHoursNumericUpDown, resources.GetString("timeoutHoursNumericUpDown.ToolTip"));
            this.timeoutHoursNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Da&ys";
            // 
            // timeoutDaysNumericUpDown
            // 
            this.timeoutDaysNumericUpDown.Location = new System.Drawing.Point(16, 62);
            this.timeoutDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.timeoutDaysNumericUpDown.Name = "timeoutDaysNumericUpDown";
            this.timeoutDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timeoutDaysNumericUpDown.TabIndex = 2;
            this.externalTriggerToolTip.SetToolTip(this.timeoutDaysNumericUpDown, resources.GetString("timeoutDaysNumericUpDown.ToolTip"));
            this.timeoutDaysNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // stopConditionGroupBox
            // 
            this.stopConditionGroupBox.Controls.Add(this.timespanGroupBox);
            this.stopConditionGroupBox.Controls.Add(this.groupBox1);
            this.stopConditionGroupBox.Controls.Add(this.label1);
            this.stopConditionGroupBox.Controls.Add(this.triggerCountNumericUpDown);
            this.stopConditionGroupBox.Location = new System.Drawing.Point(6, 6);
            this.stopConditionGroupBox.Name = "stopConditionGroupBox";
            this.stopConditionGroupBox.Size = new System.Drawing.Size(278, 190);
            this.stopConditionGroupBox.TabIndex = 2;
            this.stopConditionGroupBox.TabStop = false;
            this.stopConditionGroupBox.Text = "Stop Condition";
            // 
            // timespanGroupBox
            // 
            this.timespanGroupBox.Controls.Add(this.label4);
            this.timespanGroupBox.Controls.Add(this.timeoutSecondsNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label6);
            this.timespanGroupBox.Controls.Add(this.timeoutDaysNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label5);
            this.timespanGroupBox.Controls.Add(this.label3);
            this.timespanGroupBox.Controls.Add(this.timeoutMinutesNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.timeoutHoursNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.enableTimeoutCheckBox);
            this.timespanGroupBox.Location = new System.Drawing.Point(12, 84);
            this.timespanGroupBox.Name = "timespanGroupBox";
            this.timespanGroupBox.Size = new System.Drawing.Size(256, 95);
            this.timespanGroupBox.TabIndex = 3;
            this.timespanGroupBox.TabStop = false;
            this.timespanGroupBox.Text = "Timespan";
            // 
            // enableTimeoutCheckBox
            // 
            this.enableTimeoutCheckBox.AutoSize = true;
            this.enableTimeoutCheckBox.Location = new System.Drawing.Point(74, 19);
            this.enableTimeoutCheckBox.Name = "enableTimeoutCheckBox";
            this.enableTimeoutCheckBox.Size = new System.Drawing.Size(96, 17);
            this.enableTimeoutCheckBox.TabIndex = 0;
            this.enableTimeoutCheckBox.Text = "&Enable timeout";
            this.externalTriggerToolTip.SetToolTip(this.enableTimeoutCheckBox, "If this is checked when \"Number of Triggers\" is selected,\r\nthen the operation will" +
                    " timeout if the number of triggers \r\ndoes not occur within the amount of time " +
                    "specified by\r\nthe timeout timespan.");
            this.enableTimeoutCheckBox.UseVisualStyleBackColor = true;
            this.enableTimeoutCheckBox.CheckedChanged += new System.EventHandler(this.enableTimeoutCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.timespanRadioButton);
            this.groupBox1.Controls.Add(this.numberOfTriggersRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 19);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(124, 59);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // timespanRadioButton
            // 
            this.timespanRadioButton.AutoSize = true;
            this.timespanRadioButton.Location = new System.Drawing.Point(5, 35);
            this.timespanRadioButton.Name = "timespanRadioButton";
            this.timespanRadioButton.Size = new System.Drawing.Size(71, 17);
            this.timespanRadioButton.TabIndex = 1;
            this.timespanRadioButton.Text = "Times&pan";
            this.externalTriggerToolTip.SetToolTip(this.timespanRadioButton, resources.GetString("timespanRadioButton.ToolTip"));
            this.timespanRadioButton.UseVisualStyleBackColor = true;
            this.timespanRadioButton.CheckedChanged += new System.EventHandler(this.StopConditionRadioButton_CheckedChanged);
            // 
            // numberOfTriggersRadioButton
            // 
            this.numberOfTriggersRadioButton.AutoSize = true;
            this.numberOfTriggersRadioButton.Checked = true;
            this.numberOfTriggersRadioButton.Location = new System.Drawing.Point(5, 12);
            this.numberOfTriggersRadioButton.Name = "numberOfTriggersRadioButton";
            this.numberOfTriggersRadioButton.Size = new System.Drawing.Size(111, 17);
            this.numberOfTriggersRadioButton.TabIndex = 0;
            this.numberOfTriggersRadioButton.TabStop = true;
            this.numberOfTriggersRadioButton.Text = "Num&ber of triggers";
            this.externalTriggerToolTip.SetToolTip(this.numberOfTriggersRadioButton, "This specifies that the the acquisition is complete\r\nwhen the specified number o" +
                    "f triggers has occurred,\r\nor the timeout period has expired.");
            this.numberOfTriggersRadioButton.UseVisualStyleBackColor = true;
            this.numberOfTriggersRadioButton.CheckedChanged += new System.EventHandler(this.StopConditionRadioButton_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(163, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Tri&gger &count";
            // 
            // triggerCountNumericUpDown
            // 
            this.triggerCountNumericUpDown.Location = new System.Drawing.Point(166, 49);
            this.triggerCountNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.triggerCountNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.triggerCountNumericUpDown.Name = "triggerCountNumericUpDown";
            this.triggerCountNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.triggerCountNumericUpDown.TabIndex = 2;
            this.externalTriggerToolTip.SetToolTip(this.triggerCountNumericUpDown, "If Number of Triggers is checked, this specifies the\r\nnumber of triggers required" +
                    " for a complete acquisition.");
            this.triggerCountNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.triggerCountNumericUpDown.ValueChanged += new System.EventHandler(this.triggerCountNumericUpDown_ValueChanged);
            this.triggerCountNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TriggerCountNumericUpDown_KeyUp);
            this.triggerCountNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TriggerCountNumericUpDown_MouseDown);
            // 
            // triggerSetupGroupBox
            // 
            this.triggerSetupGroupBox.Controls.Add(this.groupBox3);
            this.triggerSetupGroupBox.Controls.Add(this.hardwareTriggerSourceButton);
            this.triggerSetupGroupBox.Location = new System.Drawing.Point(6, 52);
            this.triggerSetupGroupBox.Name = "triggerSetupGroupBox";
            this.triggerSetupGroupBox.Size = new System.Drawing.Size(278, 126);
            this.triggerSetupGroupBox.TabIndex = 0;
            this.triggerSetupGroupBox.TabStop = false;
            this.triggerSetupGroupBox.Text = "Trigger Setup";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.acquireSecondsNumericUpDown);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.acquireMinutesNumericUpDown);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.acquireDaysNumericUpDown);
            this.groupBox3.Controls.Add(this.acquireHoursNumericUpDown);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Location = new System.Drawing.Point(9, 50);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(255, 71);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Acquire data at each trigger for";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(77, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "&Hours";
            // 
            // acquireSecondsNumericUpDown
            // 
            this.acquireSecondsNumericUpDown.Location = new System.Drawing.Point(196, 41);
            this.acquireSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireSecondsNumericUpDown.Name = "acquireSecondsNumericUpDown";
            this.acquireSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireSecondsNumericUpDown.TabIndex = 7;
            this.externalTriggerToolTip.SetToolTip(this.acquireSecondsNumericUpDown, "The number of seconds that data will \r\nbe acquired when a trigger occurs.");
            this.acquireSecondsNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(135, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(44, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "&Minutes";
            // 
            // acquireMinutesNumericUpDown
            // 
            this.acquireMinutesNumericUpDown.Location = new System.Drawing.Point(136, 41);
            this.acquireMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireMinutesNumericUpDown.Name = "acquireMinutesNumericUpDown";
            this.acquireMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireMinutesNumericUpDown.TabIndex = 5;
            this.externalTriggerToolTip.SetToolTip(this.acquireMinutesNumericUpDown, "The number of minutes that data will \r\nbe acquired when a trigger occurs.");
            this.acquireMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(196, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "&Seconds";
            // 
            // acquireDaysNumericUpDown
            // 
            this.acquireDaysNumericUpDown.Location = new System.Drawing.Point(16, 41);
            this.acquireDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.acquireDaysNumericUpDown.Name = "acquireDaysNumericUpDown";
            this.acquireDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireDaysNumericUpDown.TabIndex = 1;
            this.externalTriggerToolTip.SetToolTip(this.acquireDaysNumericUpDown, "The number of days that data will \r\nbe acquired when a trigger occurs.");
            this.acquireDaysNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // acquireHoursNumericUpDown
            // 
            this.acquireHoursNumericUpDown.Location = new System.Drawing.Point(76, 41);
            this.acquireHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.acquireHoursNumericUpDown.Name = "acquireHoursNumericUpDown";
            this.acquireHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireHoursNumericUpDown.TabIndex = 3;
            this.externalTriggerToolTip.SetToolTip(this.acquireHoursNumericUpDown, "The number of hours that data will \r\nbe acquired when a trigger occurs.");
            this.acquireHoursNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(31, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "&Days";
            // 
            // hardwareTriggerSourceButton
            // 
            this.hardwareTriggerSourceButton.Location = new System.Drawing.Point(65, 19);
            this.hardwareTriggerSourceButton.Name = "hardwareTriggerSourceButton";
            this.hardwareTriggerSourceButton.Size = new System.Drawing.Size(159, 23);
            this.hardwareTriggerSourceButton.TabIndex = 3;
            this.hardwareTriggerSourceButton.Text = "Hard&ware Trigger Source...";
            this.hardwareTriggerSourceButton.UseVisualStyleBackColor = true;
            this.hardwareTriggerSourceButton.Click += new System.EventHandler(this.configExtTrigButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Scan rate (H&z)";
            // 
            // armConditionGroupBox
            // 
            this.armConditionGroupBox.Controls.Add(this.startImmediateCheckBox);
            this.armConditionGroupBox.Controls.Add(this.startTimePicker);
            this.armConditionGroupBox.Controls.Add(this.label19);
            this.armConditionGroupBox.Controls.Add(this.startDatePicker);
            this.armConditionGroupBox.Controls.Add(this.label20);
            this.armConditionGroupBox.Location = new System.Drawing.Point(6, 6);
            this.armConditionGroupBox.Name = "armConditionGroupBox";
            this.armConditionGroupBox.Size = new System.Drawing.Size(278, 90);
            this.armConditionGroupBox.TabIndex = 1;
            this.armConditionGroupBox.TabStop = false;
            this.armConditionGroupBox.Text = "Arm Condition";
            // 
            // startImmediateCheckBox
            // 
            this.startImmediateCheckBox.AutoSize = true;
            this.startImmediateCheckBox.Checked = true;
            this.startImmediateCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.startImmediateCheckBox.Location = new System.Drawing.Point(86, 19);
            this.startImmediateCheckBox.Name = "startImmediateCheckBox";
            this.startImmediateCheckBox.Size = new System.Drawing.Size(105, 17);
            this.startImmediateCheckBox.TabIndex = 0;
            this.startImmediateCheckBox.Text = "Start &immediately";
            this.externalTriggerToolTip.SetToolTip(this.startImmediateCheckBox, resources.GetString("startImmediateCheckBox.ToolTip"));
            this.startImmediateCheckBox.UseVisualStyleBackColor = true;
            this.startImmediateCheckBox.CheckedChanged += new System.EventHandler(this.startImmediateCheckBox_CheckedChanged);
            // 
            // startTimePicker
            // 
            this.startTimePicker.Enabled = false;
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.startTimePicker.Location = new System.Drawing.Point(151, 58);
            this.startTimePicker.Name = "startTimePicker";
            this.startTimePicker.ShowUpDown = true;
            this.startTimePicker.Size = new System.Drawing.Size(85, 20);
            this.startTimePicker.TabIndex = 4;
            this.externalTriggerToolTip.SetToolTip(this.startTimePicker, "If start immediately is not checked, this specifies \r\nwhen the strip chart contro" +
                    "l will begin looking for\r\nthe hardware trigger condition.");
            this.startTimePicker.ValueChanged += new System.EventHandler(this.channelComboBox_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(29, 42);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(53, 13);
            this.label19.TabIndex = 1;
            this.label19.Text = "St&art date";
            // 
            // startDatePicker
            // 
            this.startDatePicker.Enabled = false;
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(32, 58);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(85, 20);
            this.startDatePicker.TabIndex = 2;
            this.externalTriggerToolTip.SetToolTip(this.startDatePicker, "If start immediately is not checked, this specifies \r\nwhen the strip chart contro" +
                    "l will begin looking for\r\nthe hardware trigger condition.");
            this.startDatePicker.ValueChanged += new System.EventHandler(this.channelComboBox_ValueChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(148, 42);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(51, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "Start &time";
            // 
            // externalTriggerToolTip
            // 
            this.externalTriggerToolTip.AutoPopDelay = 5000;
            this.externalTriggerToolTip.InitialDelay = 750;
            this.externalTriggerToolTip.IsBalloon = true;
            this.externalTriggerToolTip.ReshowDelay = 100;
            // 
            // scanRateGroupBox
            // 
            this.scanRateGroupBox.Controls.Add(this.scanRateNumericTextBox);
            this.scanRateGroupBox.Controls.Add(this.label2);
            this.scanRateGroupBox.Location = new System.Drawing.Point(6, 6);
            this.scanRateGroupBox.Name = "scanRateGroupBox";
            this.scanRateGroupBox.Size = new System.Drawing.Size(278, 40);
            this.scanRateGroupBox.TabIndex = 4;
            this.scanRateGroupBox.TabStop = false;
            this.scanRateGroupBox.Text = "Scan Rate";
            // 
            // scanRateNumericTextBox
            // 
            this.scanRateNumericTextBox.DecimalThreshold = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.scanRateNumericTextBox.Location = new System.Drawing.Point(118, 14);
            this.scanRateNumericTextBox.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.scanRateNumericTextBox.MinValue = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.scanRateNumericTextBox.Name = "scanRateNumericTextBox";
            this.scanRateNumericTextBox.NumberOfDecimals = 0;
            this.scanRateNumericTextBox.PositiveOnly = false;
            this.scanRateNumericTextBox.Size = new System.Drawing.Size(139, 20);
            this.scanRateNumericTextBox.TabIndex = 10;
            this.scanRateNumericTextBox.Text = "100";
            this.scanRateNumericTextBox.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.scanRateNumericTextBox.TextChanged += new System.EventHandler(this.scanRateNumericUpDown_ValueChanged);
            // 
            // settingsTabControl
            // 
            this.settingsTabControl.Controls.Add(this.tabPage1);
            this.settingsTabControl.Controls.Add(this.tabPage2);
            this.settingsTabControl.Controls.Add(this.tabPage3);
            this.settingsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsTabControl.Location = new System.Drawing.Point(0, 0);
            this.settingsTabControl.Name = "settingsTabControl";
            this.settingsTabControl.SelectedIndex = 0;
            this.settingsTabControl.Size = new System.Drawing.Size(300, 266);
            this.settingsTabControl.TabIndex = 5;
            this.settingsTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.SettingTabControl_Selecting);
            this.settingsTabControl.SelectedIndexChanged += new System.EventHandler(this.SettingTabSelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.triggerSetupGroupBox);
            this.tabPage1.Controls.Add(this.scanRateGroupBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(292, 240);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Scan";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.armConditionGroupBox);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(292, 240);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Arm";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.stopConditionGroupBox);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(292, 240);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Stop";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // StripChartTriggerTypeExternal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsTabControl);
            this.Name = "StripChartTriggerTypeExternal";
            this.Size = new System.Drawing.Size(300, 266);
            ((System.ComponentModel.ISupportInitialize)(this.timeoutSecondsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutHoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutDaysNumericUpDown)).EndInit();
            this.stopConditionGroupBox.ResumeLayout(false);
            this.stopConditionGroupBox.PerformLayout();
            this.timespanGroupBox.ResumeLayout(false);
            this.timespanGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.triggerCountNumericUpDown)).EndInit();
            this.triggerSetupGroupBox.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).EndInit();
            this.armConditionGroupBox.ResumeLayout(false);
            this.armConditionGroupBox.PerformLayout();
            this.scanRateGroupBox.ResumeLayout(false);
            this.scanRateGroupBox.PerformLayout();
            this.settingsTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown timeoutSecondsNumericUpDown;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown timeoutMinutesNumericUpDown;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown timeoutHoursNumericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown timeoutDaysNumericUpDown;
        private System.Windows.Forms.GroupBox stopConditionGroupBox;
        private System.Windows.Forms.GroupBox triggerSetupGroupBox;
        private System.Windows.Forms.Button hardwareTriggerSourceButton;
        private System.Windows.Forms.NumericUpDown triggerCountNumericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox armConditionGroupBox;
        private System.Windows.Forms.DateTimePicker startTimePicker;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.RadioButton timespanRadioButton;
        private System.Windows.Forms.RadioButton numberOfTriggersRadioButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox timespanGroupBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown acquireSecondsNumericUpDown;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown acquireMinutesNumericUpDown;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown acquireDaysNumericUpDown;
        private System.Windows.Forms.NumericUpDown acquireHoursNumericUpDown;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox startImmediateCheckBox;
        private System.Windows.Forms.CheckBox enableTimeoutCheckBox;
        private System.Windows.Forms.ToolTip externalTriggerToolTip;
        private System.Windows.Forms.GroupBox scanRateGroupBox;
        private System.Windows.Forms.TabControl settingsTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private NumericTextBox scanRateNumericTextBox;
    }
}
