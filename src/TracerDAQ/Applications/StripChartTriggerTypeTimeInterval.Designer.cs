namespace TracerDAQ.Applications
{
    partial class StripChartTriggerTypeTimeInterval
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartTriggerTypeTimeInterval));
            this.timespanGroupBox = new System.Windows.Forms.GroupBox();
            this.timespanMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.timespanSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.timespanDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.timespanHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.everyGroupBox = new System.Windows.Forms.GroupBox();
            this.intervalMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.intervalDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.intervalHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.intervalSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.acquireDataForGroupBox = new System.Windows.Forms.GroupBox();
            this.acquireMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.acquireDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.acquireHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.acquireSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.armConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.startImmediateCheckBox = new System.Windows.Forms.CheckBox();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label20 = new System.Windows.Forms.Label();
            this.intervalSetupGroupBox = new System.Windows.Forms.GroupBox();
            this.timeOfDayTriggerToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scanRateGroupBox = new System.Windows.Forms.GroupBox();
            this.scanRateNumericTextBox = new NumericTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.settingsTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.timespanGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timespanMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanSecondsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanHoursNumericUpDown)).BeginInit();
            this.everyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.intervalMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalHoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalSecondsNumericUpDown)).BeginInit();
            this.acquireDataForGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).BeginInit();
            this.armConditionGroupBox.SuspendLayout();
            this.intervalSetupGroupBox.SuspendLayout();
            this.scanRateGroupBox.SuspendLayout();
            this.settingsTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // timespanGroupBox
            // 
            this.timespanGroupBox.Controls.Add(this.timespanMinutesNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.timespanSecondsNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label24);
            this.timespanGroupBox.Controls.Add(this.timespanDaysNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label23);
            this.timespanGroupBox.Controls.Add(this.timespanHoursNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label21);
            this.timespanGroupBox.Controls.Add(this.label22);
            this.timespanGroupBox.Location = new System.Drawing.Point(6, 6);
            this.timespanGroupBox.Name = "timespanGroupBox";
            this.timespanGroupBox.Size = new System.Drawing.Size(278, 78);
            this.timespanGroupBox.TabIndex = 2;
            this.timespanGroupBox.TabStop = false;
            this.timespanGroupBox.Text = "Timespan";
            // 
            // timespanMinutesNumericUpDown
            // 
            this.timespanMinutesNumericUpDown.Location = new System.Drawing.Point(137, 44);
            this.timespanMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.timespanMinutesNumericUpDown.Name = "timespanMinutesNumericUpDown";
            this.timespanMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timespanMinutesNumericUpDown.TabIndex = 5;
            this.timeOfDayTriggerToolTip.SetToolTip(this.timespanMinutesNumericUpDown, resources.GetString("timespanMinutesNumericUpDown.ToolTip"));
            this.timespanMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timespanMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timespanMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timespanMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // timespanSecondsNumericUpDown
            // 
            this.timespanSecondsNumericUpDown.Location = new System.Drawing.Point(197, 44);
            this.timespanSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.timespanSecondsNumericUpDown.Name = "timespanSecondsNumericUpDown";
            this.timespanSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timespanSecondsNumericUpDown.TabIndex = 7;
            this.timeOfDayTriggerToolTip.SetToolTip(this.timespanSecondsNumericUpDown, resources.GetString("timespanSecondsNumericUpDown.ToolTip"));
            this.timespanSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timespanSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timespanSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timespanSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(136, 25);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(44, 13);
            this.label24.TabIndex = 4;
            this.label24.Text = "Mi&nutes";
            // 
            // timespanDaysNumericUpDown
            // 
            this.timespanDaysNumericUpDown.Location = new System.Drawing.Point(17, 44);
            this.timespanDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.timespanDaysNumericUpDown.Name = "timespanDaysNumericUpDown";
            this.timespanDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timespanDaysNumericUpDown.TabIndex = 1;
            this.timeOfDayTriggerToolTip.SetToolTip(this.timespanDaysNumericUpDown, resources.GetString("timespanDaysNumericUpDown.ToolTip"));
            this.timespanDaysNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timespanDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timespanDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timespanDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(78, 25);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(35, 13);
            this.label23.TabIndex = 2;
            this.label23.Text = "Ho&urs";
            // 
            // timespanHoursNumericUpDown
            // 
            this.timespanHoursNumericUpDown.Location = new System.Drawing.Point(77, 44);
            this.timespanHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.timespanHoursNumericUpDown.Name = "timespanHoursNumericUpDown";
            this.timespanHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.timespanHoursNumericUpDown.TabIndex = 3;
            this.timeOfDayTriggerToolTip.SetToolTip(this.timespanHoursNumericUpDown, resources.GetString("timespanHoursNumericUpDown.ToolTip"));
            this.timespanHoursNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timespanHoursNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timespanHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timespanHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timespanHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(17, 25);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(31, 13);
            this.label21.TabIndex = 0;
            this.label21.Text = "Da&ys";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(197, 25);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(49, 13);
            this.label22.TabIndex = 6;
            this.label22.Text = "Sec&onds";
            // 
            // everyGroupBox
            // 
            this.everyGroupBox.Controls.Add(this.intervalMinutesNumericUpDown);
            this.everyGroupBox.Controls.Add(this.intervalDaysNumericUpDown);
            this.everyGroupBox.Controls.Add(this.label25);
            this.everyGroupBox.Controls.Add(this.label26);
            this.everyGroupBox.Controls.Add(this.intervalHoursNumericUpDown);
            this.everyGroupBox.Controls.Add(this.label27);
            this.everyGroupBox.Controls.Add(this.intervalSecondsNumericUpDown);
            this.everyGroupBox.Controls.Add(this.label28);
            this.everyGroupBox.Location = new System.Drawing.Point(10, 102);
            this.everyGroupBox.Name = "everyGroupBox";
            this.everyGroupBox.Size = new System.Drawing.Size(256, 69);
            this.everyGroupBox.TabIndex = 3;
            this.everyGroupBox.TabStop = false;
            this.everyGroupBox.Text = "Every";
            // 
            // intervalMinutesNumericUpDown
            // 
            this.intervalMinutesNumericUpDown.Location = new System.Drawing.Point(131, 34);
            this.intervalMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.intervalMinutesNumericUpDown.Name = "intervalMinutesNumericUpDown";
            this.intervalMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.intervalMinutesNumericUpDown.TabIndex = 5;
            this.timeOfDayTriggerToolTip.SetToolTip(this.intervalMinutesNumericUpDown, "This specifies the number of minutes between time triggers.\r\n");
            this.intervalMinutesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.intervalMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.intervalDaysNumericUpDown_ValueChanged);
            this.intervalMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.intervalNumericUpDown_KeyUp);
            this.intervalMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.intervalNumericUpDown_MouseDown);
            this.intervalMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntervalNumericUpDown_KeyDown);
            // 
            // intervalDaysNumericUpDown
            // 
            this.intervalDaysNumericUpDown.Location = new System.Drawing.Point(11, 34);
            this.intervalDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.intervalDaysNumericUpDown.Name = "intervalDaysNumericUpDown";
            this.intervalDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.intervalDaysNumericUpDown.TabIndex = 1;
            this.timeOfDayTriggerToolTip.SetToolTip(this.intervalDaysNumericUpDown, "This specifies the number of days between time triggers.\r\n");
            this.intervalDaysNumericUpDown.ValueChanged += new System.EventHandler(this.intervalDaysNumericUpDown_ValueChanged);
            this.intervalDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.intervalNumericUpDown_KeyUp);
            this.intervalDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.intervalNumericUpDown_MouseDown);
            this.intervalDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntervalNumericUpDown_KeyDown);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(11, 15);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(31, 13);
            this.label25.TabIndex = 0;
            this.label25.Text = "D&ays";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(191, 15);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(49, 13);
            this.label26.TabIndex = 6;
            this.label26.Text = "Se&conds";
            // 
            // intervalHoursNumericUpDown
            // 
            this.intervalHoursNumericUpDown.Location = new System.Drawing.Point(71, 34);
            this.intervalHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.intervalHoursNumericUpDown.Name = "intervalHoursNumericUpDown";
            this.intervalHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.intervalHoursNumericUpDown.TabIndex = 3;
            this.timeOfDayTriggerToolTip.SetToolTip(this.intervalHoursNumericUpDown, "This specifies the number of hours between time triggers.");
            this.intervalHoursNumericUpDown.ValueChanged += new System.EventHandler(this.intervalDaysNumericUpDown_ValueChanged);
            this.intervalHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.intervalNumericUpDown_KeyUp);
            this.intervalHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.intervalNumericUpDown_MouseDown);
            this.intervalHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntervalNumericUpDown_KeyDown);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(72, 15);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(35, 13);
            this.label27.TabIndex = 2;
            this.label27.Text = "Hou&rs";
            // 
            // intervalSecondsNumericUpDown
            // 
            this.intervalSecondsNumericUpDown.Location = new System.Drawing.Point(191, 34);
            this.intervalSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.intervalSecondsNumericUpDown.Name = "intervalSecondsNumericUpDown";
            this.intervalSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.intervalSecondsNumericUpDown.TabIndex = 7;
            this.timeOfDayTriggerToolTip.SetToolTip(this.intervalSecondsNumericUpDown, "This specifies the number of seconds between time triggers.");
            this.intervalSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.intervalDaysNumericUpDown_ValueChanged);
            this.intervalSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.intervalNumericUpDown_KeyUp);
            this.intervalSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.intervalNumericUpDown_MouseDown);
            this.intervalSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntervalNumericUpDown_KeyDown);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(130, 15);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(44, 13);
            this.label28.TabIndex = 4;
            this.label28.Text = "Minut&es";
            // 
            // acquireDataForGroupBox
            // 
            this.acquireDataForGroupBox.Controls.Add(this.acquireMinutesNumericUpDown);
            this.acquireDataForGroupBox.Controls.Add(this.acquireDaysNumericUpDown);
            this.acquireDataForGroupBox.Controls.Add(this.label29);
            this.acquireDataForGroupBox.Controls.Add(this.acquireHoursNumericUpDown);
            this.acquireDataForGroupBox.Controls.Add(this.label30);
            this.acquireDataForGroupBox.Controls.Add(this.label31);
            this.acquireDataForGroupBox.Controls.Add(this.label32);
            this.acquireDataForGroupBox.Controls.Add(this.acquireSecondsNumericUpDown);
            this.acquireDataForGroupBox.Location = new System.Drawing.Point(10, 23);
            this.acquireDataForGroupBox.Name = "acquireDataForGroupBox";
            this.acquireDataForGroupBox.Size = new System.Drawing.Size(256, 69);
            this.acquireDataForGroupBox.TabIndex = 2;
            this.acquireDataForGroupBox.TabStop = false;
            this.acquireDataForGroupBox.Text = "Acquire data at each interval for";
            // 
            // acquireMinutesNumericUpDown
            // 
            this.acquireMinutesNumericUpDown.Location = new System.Drawing.Point(131, 35);
            this.acquireMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireMinutesNumericUpDown.Name = "acquireMinutesNumericUpDown";
            this.acquireMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireMinutesNumericUpDown.TabIndex = 5;
            this.timeOfDayTriggerToolTip.SetToolTip(this.acquireMinutesNumericUpDown, "The number of minutes that data will \r\nbe acquired for when a trigger occurs.\r\n");
            this.acquireMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // acquireDaysNumericUpDown
            // 
            this.acquireDaysNumericUpDown.Location = new System.Drawing.Point(11, 35);
            this.acquireDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.acquireDaysNumericUpDown.Name = "acquireDaysNumericUpDown";
            this.acquireDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireDaysNumericUpDown.TabIndex = 1;
            this.timeOfDayTriggerToolTip.SetToolTip(this.acquireDaysNumericUpDown, "The number of days that data will \r\nbe acquired for when a trigger occurs.\r\n");
            this.acquireDaysNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(11, 16);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(31, 13);
            this.label29.TabIndex = 0;
            this.label29.Text = "&Days";
            // 
            // acquireHoursNumericUpDown
            // 
            this.acquireHoursNumericUpDown.Location = new System.Drawing.Point(71, 35);
            this.acquireHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.acquireHoursNumericUpDown.Name = "acquireHoursNumericUpDown";
            this.acquireHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireHoursNumericUpDown.TabIndex = 3;
            this.timeOfDayTriggerToolTip.SetToolTip(this.acquireHoursNumericUpDown, "The numer of hours that data will \r\nbe acquired for when a trigger occurs.\r\n");
            this.acquireHoursNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(191, 16);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(49, 13);
            this.label30.TabIndex = 6;
            this.label30.Text = "&Seconds";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(72, 16);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(35, 13);
            this.label31.TabIndex = 2;
            this.label31.Text = "&Hours";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(130, 16);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(44, 13);
            this.label32.TabIndex = 4;
            this.label32.Text = "&Minutes";
            // 
            // acquireSecondsNumericUpDown
            // 
            this.acquireSecondsNumericUpDown.Location = new System.Drawing.Point(191, 35);
            this.acquireSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireSecondsNumericUpDown.Name = "acquireSecondsNumericUpDown";
            this.acquireSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireSecondsNumericUpDown.TabIndex = 7;
            this.timeOfDayTriggerToolTip.SetToolTip(this.acquireSecondsNumericUpDown, "The number of seconds that data will \r\nbe acquired for when a trigger occurs.\r\n");
            this.acquireSecondsNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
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
            this.startImmediateCheckBox.Text = "Start immediate&ly";
            this.timeOfDayTriggerToolTip.SetToolTip(this.startImmediateCheckBox, resources.GetString("startImmediateCheckBox.ToolTip"));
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
            this.timeOfDayTriggerToolTip.SetToolTip(this.startTimePicker, "If start immediately is not checked, this specifies  \r\nwhen the strip chart control will begin looking for\r\nthe time interval trigger condition.\r\n");
            this.startTimePicker.ValueChanged += new System.EventHandler(this.channelComboBox_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(29, 42);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(53, 13);
            this.label19.TabIndex = 1;
            this.label19.Text = "S&tart date";
            // 
            // startDatePicker
            // 
            this.startDatePicker.Enabled = false;
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(32, 58);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(85, 20);
            this.startDatePicker.TabIndex = 2;
            this.timeOfDayTriggerToolTip.SetToolTip(this.startDatePicker, "If start immediately is not checked, this specifies  \r\nwhen the strip chart control will begin looking for\r\nthe time interval trigger condition.\r\n");
            this.startDatePicker.ValueChanged += new System.EventHandler(this.channelComboBox_ValueChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(148, 42);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(51, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "Start t&ime";
            // 
            // intervalSetupGroupBox
            // 
            this.intervalSetupGroupBox.Controls.Add(this.everyGroupBox);
            this.intervalSetupGroupBox.Controls.Add(this.acquireDataForGroupBox);
            this.intervalSetupGroupBox.Location = new System.Drawing.Point(6, 52);
            this.intervalSetupGroupBox.Name = "intervalSetupGroupBox";
            this.intervalSetupGroupBox.Size = new System.Drawing.Size(278, 180);
            this.intervalSetupGroupBox.TabIndex = 0;
            this.intervalSetupGroupBox.TabStop = false;
            this.intervalSetupGroupBox.Text = "Interval Setup";
            // 
            // timeOfDayTriggerToolTip
            // 
            this.timeOfDayTriggerToolTip.AutoPopDelay = 5000;
            this.timeOfDayTriggerToolTip.InitialDelay = 750;
            this.timeOfDayTriggerToolTip.IsBalloon = true;
            this.timeOfDayTriggerToolTip.ReshowDelay = 100;
            // 
            // scanRateGroupBox
            // 
            this.scanRateGroupBox.Controls.Add(this.scanRateNumericTextBox);
            this.scanRateGroupBox.Controls.Add(this.label2);
            this.scanRateGroupBox.Location = new System.Drawing.Point(6, 6);
            this.scanRateGroupBox.Name = "scanRateGroupBox";
            this.scanRateGroupBox.Size = new System.Drawing.Size(278, 40);
            this.scanRateGroupBox.TabIndex = 5;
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
            this.scanRateNumericTextBox.MaxValue = new decimal(int.MaxValue);
            this.scanRateNumericTextBox.MinValue = new decimal(int.MinValue);
            this.scanRateNumericTextBox.Name = "scanRateNumericTextBox";
            this.scanRateNumericTextBox.NumberOfDecimals = 0;
            this.scanRateNumericTextBox.PositiveOnly = false;
            this.scanRateNumericTextBox.Size = new System.Drawing.Size(135, 20);
            this.scanRateNumericTextBox.TabIndex = 10;
            this.scanRateNumericTextBox.Text = "100";
            this.scanRateNumericTextBox.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.scanRateNumericTextBox.TextChanged += new System.EventHandler(this.scanRateNumericUpDown_ValueChanged);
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
            this.settingsTabControl.TabIndex = 7;
            this.settingsTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.SettingTabControl_Selecting);
            this.settingsTabControl.SelectedIndexChanged += new System.EventHandler(this.SettingsTabSelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.scanRateGroupBox);
            this.tabPage1.Controls.Add(this.intervalSetupGroupBox);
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
            this.tabPage3.Controls.Add(this.timespanGroupBox);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(292, 240);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Timespan";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // StripChartTriggerTypeTimeInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsTabControl);
            this.Name = "StripChartTriggerTypeTimeInterval";
            this.Size = new System.Drawing.Size(300, 266);
            this.timespanGroupBox.ResumeLayout(false);
            this.timespanGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timespanMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanSecondsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timespanHoursNumericUpDown)).EndInit();
            this.everyGroupBox.ResumeLayout(false);
            this.everyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.intervalMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalHoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalSecondsNumericUpDown)).EndInit();
            this.acquireDataForGroupBox.ResumeLayout(false);
            this.acquireDataForGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).EndInit();
            this.armConditionGroupBox.ResumeLayout(false);
            this.armConditionGroupBox.PerformLayout();
            this.intervalSetupGroupBox.ResumeLayout(false);
            this.scanRateGroupBox.ResumeLayout(false);
            this.scanRateGroupBox.PerformLayout();
            this.settingsTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox timespanGroupBox;
        private System.Windows.Forms.GroupBox armConditionGroupBox;
        private System.Windows.Forms.DateTimePicker startTimePicker;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox everyGroupBox;
        private System.Windows.Forms.NumericUpDown intervalMinutesNumericUpDown;
        private System.Windows.Forms.NumericUpDown intervalDaysNumericUpDown;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown intervalHoursNumericUpDown;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.NumericUpDown intervalSecondsNumericUpDown;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.GroupBox acquireDataForGroupBox;
        private System.Windows.Forms.NumericUpDown acquireMinutesNumericUpDown;
        private System.Windows.Forms.NumericUpDown acquireDaysNumericUpDown;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown acquireHoursNumericUpDown;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.NumericUpDown acquireSecondsNumericUpDown;
        private System.Windows.Forms.GroupBox intervalSetupGroupBox;
        private System.Windows.Forms.CheckBox startImmediateCheckBox;
        private System.Windows.Forms.NumericUpDown timespanMinutesNumericUpDown;
        private System.Windows.Forms.NumericUpDown timespanSecondsNumericUpDown;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown timespanDaysNumericUpDown;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown timespanHoursNumericUpDown;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ToolTip timeOfDayTriggerToolTip;
        private System.Windows.Forms.GroupBox scanRateGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabControl settingsTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private NumericTextBox scanRateNumericTextBox;
    }
}
