/*
 * Edits the settings for an internally triggered strip-chart acquisition: scan rate, trigger
 * channel, slope and level, when to arm, how long to acquire at each trigger, and whether to stop
 * after a number of triggers or after a timespan. The constructor seeds the shared properties
 * (AcquireTimespan, StopConditionTimespan, ScanTimeout and the like) from the designer defaults.
 * Init then loads the controls from those properties and hooks the remaining per-field handlers.
 * While the user edits, handlers keep the properties, the derived trigger count and m_maxTriggers
 * in step, and call ParseControlsIntoText to refresh the editor's description text.
 * GetCurrentDlgSettings reads every control back and cross-checks the timespans and counts,
 * returning false at the first failure.
 */
#region Namespaces

using System;
using RentaZa.TracerDAQ.Instruments;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion //Namespaces

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Works with the StripChartTriggerConfigEditor passed to the constructor. Its OKButton.Enabled
    /// state decides whether tabs may change and which description is shown, and
    /// EnableControlsForValidation is how validation results are reported back to it.
    /// </summary>
    public class StripChartTriggerTypeInternal : StripChartTriggerPageControl
    {
        #region Designer Fields

        /// <summary>
        /// Holds the tooltip component created in InitializeComponent and is disposed together with
        /// the control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox triggerSlopeComboBox;
        private System.Windows.Forms.GroupBox triggerSetupGroupBox;
        private System.Windows.Forms.ComboBox channelComboBox;
        private System.Windows.Forms.GroupBox stopConditionGroupBox;
        private System.Windows.Forms.NumericUpDown timeoutMinutesNumericUpDown;
        private System.Windows.Forms.NumericUpDown timeoutDaysNumericUpDown;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown timeoutHoursNumericUpDown;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown timeoutSecondsNumericUpDown;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown triggerCountNumericUpDown;
        private System.Windows.Forms.GroupBox armConditionGroupBox;
        private System.Windows.Forms.DateTimePicker startTimePicker;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton timespanRadioButton;
        private System.Windows.Forms.RadioButton numberOfTriggersRadioButton;
        private System.Windows.Forms.GroupBox timespanGroupBox;
        private System.Windows.Forms.CheckBox startImmediateCheckBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown acquireSecondsNumericUpDown;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown acquireMinutesNumericUpDown;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown acquireDaysNumericUpDown;
        private System.Windows.Forms.NumericUpDown acquireHoursNumericUpDown;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox enableTimeoutCheckBox;
        private System.Windows.Forms.ToolTip internalTriggerToolTip;
        private System.Windows.Forms.GroupBox scanRateGroupBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabControl settingsTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        /// <summary>
        /// These custom numeric text boxes drive their handlers through TextChanged, so each text
        /// change reruns the scan-rate or trigger-level validation.
        /// </summary>
        private NumericTextBox scanRateNumericTextBox;
        private NumericTextBox triggerLevelTextBox;

        #endregion //Designer Fields

        #region Constructor

        public StripChartTriggerTypeInternal(StripChart stripChart,
                                                StripChartForm ownerForm,
                                                StripChartTriggerConfigEditor editor)
        {
            // InitializeComponent has to run first, because every following step reads designer
            // defaults from the controls.
            InitializeComponent();

            m_StripChart = stripChart;
            m_OwnerForm = ownerForm;
            m_Editor = editor;

            // With the designer defaults, StartImmediately starts true and m_EnableTimeouts starts
            // false.
            this.StartImmediately = startImmediateCheckBox.Checked;
            m_EnableTimeouts = enableTimeoutCheckBox.Checked;

            if (numberOfTriggersRadioButton.Checked)
                m_StopCondition = EStopCondition.eNumberOfTriggers;
            else
                m_StopCondition = EStopCondition.eTimespan;

            // With the designer defaults of 0 d, 0 h, 0 min and 5 s, this gives 5 seconds.
            AcquireTimespan = new TimeSpan(
                                            Convert.ToInt32(acquireDaysNumericUpDown.Value),
                                            Convert.ToInt32(acquireHoursNumericUpDown.Value),
                                            Convert.ToInt32(acquireMinutesNumericUpDown.Value),
                                            Convert.ToInt32(acquireSecondsNumericUpDown.Value)
                                          );

            // The first stop timespan is the acquire time in whole seconds. Convert.ToInt32 rounds
            // to the nearest value with ties to even, so 5 s stays 5 s and 6.5 s would become 6 s.
            StopConditionTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(AcquireTimespan.TotalSeconds));

            // The designer defaults are 0 d 0 h 1 min 0 s, so the timeout starts at 60 seconds.
            StopConditionTimeout = Convert.ToSingle(new TimeSpan(
                                                                    Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                                                    Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                                                    Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                                                    Convert.ToInt32(timeoutSecondsNumericUpDown.Value)
                                                                ).TotalSeconds);

            // ScanTimeout and ScanTimespan start equal to the stop-condition values, so both pairs
            // agree before Init runs.
            ScanTimeout = StopConditionTimeout;
            ScanTimespan = StopConditionTimespan;

            scanRateNumericTextBox.PositiveOnly = true;
            // DecimalThreshold is capped at 100 or the device's maximum scan rate, whichever is
            // lower. Four decimals allow fractional rates.
            scanRateNumericTextBox.DecimalThreshold = Math.Min(100, (decimal)m_StripChart.GetRangeInfo().maxScanRate);
            scanRateNumericTextBox.NumberOfDecimals = 4;
            // The m_...Ref assignments make these private designer controls reachable through
            // fields. For example, enableTimeoutCheckBox_CheckedChanged and
            // triggerCountNumericUpDown_ValueChanged read the timeout spinners through them.
            m_scanRateNumericTextBoxRef = scanRateNumericTextBox;

            // Only the count for the active mode is seeded. With the designer's Number of triggers
            // default, TriggerCount becomes 1. In timespan mode, 5 s / 5 s would give a
            // TimespanTriggerCount of 1.
            if (StopCondition == EStopCondition.eNumberOfTriggers)
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Value);
            else
                TimespanTriggerCount = (int)(StopConditionTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);

            m_acquireDaysNumericUpDownRef = acquireDaysNumericUpDown;
            m_acquireHoursNumericUpDownRef = acquireHoursNumericUpDown;
            m_acquireMinutesNumericUpDownRef = acquireMinutesNumericUpDown;
            m_acquireSecondsNumericUpDownRef = acquireSecondsNumericUpDown;
            m_timeoutDaysNumericUpDownRef = timeoutDaysNumericUpDown;
            m_timeoutHoursNumericUpDownRef = timeoutHoursNumericUpDown;
            m_timeoutMinutesNumericUpDownRef = timeoutMinutesNumericUpDown;
            m_timeoutSecondsNumericUpDownRef = timeoutSecondsNumericUpDown;

            m_numberOfTriggersRadioButtonRef = numberOfTriggersRadioButton;
            m_enableTimeoutCheckBoxRef = enableTimeoutCheckBox;
            m_startImmediateCheckBoxRef = startImmediateCheckBox;
            m_startDatePickerRef = startDatePicker;
            m_startTimePickerRef = startTimePicker;
            m_triggerCountNumericUpDownRef = triggerCountNumericUpDown;
            m_settingsTabControlRef = this.settingsTabControl;

            // The trigger level starts with the full int range. SetControlRanges later narrows it
            // to the selected channel's scaled limits.
            triggerLevelTextBox.MaxValue = Convert.ToInt32(int.MaxValue);
            triggerLevelTextBox.MinValue = Convert.ToInt32(int.MinValue);

            // Timespan mode shows a derived count that may be 0, so only Number of triggers mode
            // needs a minimum of 1.
            if (StopCondition == EStopCondition.eNumberOfTriggers)
                triggerCountNumericUpDown.Minimum = 1;
            else
                triggerCountNumericUpDown.Minimum = 0;

            triggerCountNumericUpDown.Maximum = Convert.ToDecimal(int.MaxValue);

            // The timeout starts unchecked with its four spinners disabled.
            // enableTimeoutCheckBox_CheckedChanged turns them on again.
            enableTimeoutCheckBox.Checked = false;
            timeoutDaysNumericUpDown.Enabled = false;
            timeoutHoursNumericUpDown.Enabled = false;
            timeoutMinutesNumericUpDown.Enabled = false;
            timeoutSecondsNumericUpDown.Enabled = false;
        }

        #endregion //Constructor

        #region Private Fields

        private StripChart m_StripChart;
        private Slope m_TriggerSlope;
        private TriggerSource m_Channel;
        private int m_ChannelNumber;
        private float m_TriggerLevel;
        private int m_ScanRateDecimals;
        private int m_TriggerLevelDecimals;
        private decimal m_ScanRateIncrement;
        private decimal m_TriggerLevelIncrement;
        /// <summary>
        /// True while Init loads the controls. timeoutNumericUpDown_ValueChanged ignores changes
        /// while it is set, so writing loaded values does not trigger timeout recalculation.
        /// </summary>
        private bool m_Initializing;

        /// <summary>
        /// Status texts used by ValidateTriggerLevel. The two exceeded variants take the violated
        /// bound as {0}.
        /// </summary>
        private string m_MinTriggerLevelReachedMsg = "Minimum trigger level has been reached.";
        private string m_MaxTriggerLevelReachedMsg = "Maximum trigger level has been reached.";
        private string m_MaxTriggerLevelExceededMsg = "Maximum trigger level of {0} has been exceeded.";
        private string m_MinTriggerLevelExceededMsg = "Minimum trigger level of {0} has been exceeded.";


        #endregion //Private Fields

        #region Designer Methods

        /// <summary>
        /// The components container, which owns the tooltip, is disposed only on an explicit
        /// dispose; the base class then releases everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: three tabs (Scan, Arm, Stop), default values (5 s acquire, 1 min
        /// timeout, 1 trigger, 100 Hz, start immediately) and event wiring. The acquire seconds
        /// spinner and every Leave event get their handlers in Init instead. The two numeric text
        /// boxes are wired through TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartTriggerTypeInternal));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.triggerSlopeComboBox = new System.Windows.Forms.ComboBox();
            this.triggerSetupGroupBox = new System.Windows.Forms.GroupBox();
            this.triggerLevelTextBox = new NumericTextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.acquireSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.acquireMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.acquireDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.acquireHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.channelComboBox = new System.Windows.Forms.ComboBox();
            this.stopConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.timespanGroupBox = new System.Windows.Forms.GroupBox();
            this.enableTimeoutCheckBox = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.timeoutSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.timeoutMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.timeoutDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.timeoutHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.timespanRadioButton = new System.Windows.Forms.RadioButton();
            this.numberOfTriggersRadioButton = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.triggerCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.armConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.startImmediateCheckBox = new System.Windows.Forms.CheckBox();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.internalTriggerToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scanRateGroupBox = new System.Windows.Forms.GroupBox();
            this.scanRateNumericTextBox = new NumericTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.settingsTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.triggerSetupGroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).BeginInit();
            this.stopConditionGroupBox.SuspendLayout();
            this.timespanGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutSecondsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutHoursNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.triggerCountNumericUpDown)).BeginInit();
            this.armConditionGroupBox.SuspendLayout();
            this.scanRateGroupBox.SuspendLayout();
            this.settingsTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "&Channel";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(104, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "S&lope";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(201, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Le&vel";
            // 
            // triggerSlopeComboBox
            // 
            this.triggerSlopeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.triggerSlopeComboBox.FormattingEnabled = true;
            this.triggerSlopeComboBox.Location = new System.Drawing.Point(106, 42);
            this.triggerSlopeComboBox.Name = "triggerSlopeComboBox";
            this.triggerSlopeComboBox.Size = new System.Drawing.Size(83, 21);
            this.triggerSlopeComboBox.TabIndex = 5;
            this.internalTriggerToolTip.SetToolTip(this.triggerSlopeComboBox, resources.GetString("triggerSlopeComboBox.ToolTip"));
            this.triggerSlopeComboBox.SelectedIndexChanged += new System.EventHandler(this.SlopeIndexChanged);
            // 
            // triggerSetupGroupBox
            // 
            this.triggerSetupGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.triggerSetupGroupBox.Controls.Add(this.triggerLevelTextBox);
            this.triggerSetupGroupBox.Controls.Add(this.groupBox3);
            this.triggerSetupGroupBox.Controls.Add(this.channelComboBox);
            this.triggerSetupGroupBox.Controls.Add(this.label1);
            this.triggerSetupGroupBox.Controls.Add(this.label2);
            this.triggerSetupGroupBox.Controls.Add(this.label3);
            this.triggerSetupGroupBox.Controls.Add(this.triggerSlopeComboBox);
            this.triggerSetupGroupBox.Location = new System.Drawing.Point(6, 52);
            this.triggerSetupGroupBox.Name = "triggerSetupGroupBox";
            this.triggerSetupGroupBox.Size = new System.Drawing.Size(278, 154);
            this.triggerSetupGroupBox.TabIndex = 0;
            this.triggerSetupGroupBox.TabStop = false;
            this.triggerSetupGroupBox.Text = "Trigger Setup";
            // 
            // triggerLevelTextBox
            // 
            this.triggerLevelTextBox.DecimalThreshold = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.triggerLevelTextBox.Location = new System.Drawing.Point(195, 43);
            this.triggerLevelTextBox.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.triggerLevelTextBox.MinValue = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.triggerLevelTextBox.Name = "triggerLevelTextBox";
            this.triggerLevelTextBox.NumberOfDecimals = 0;
            this.triggerLevelTextBox.PositiveOnly = false;
            this.triggerLevelTextBox.Size = new System.Drawing.Size(70, 20);
            this.triggerLevelTextBox.TabIndex = 10;
            this.triggerLevelTextBox.Text = "0";
            this.triggerLevelTextBox.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.triggerLevelTextBox.TextChanged += new System.EventHandler(this.triggerLevelNumericUpDown_ValueChanged);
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
            this.groupBox3.Location = new System.Drawing.Point(11, 74);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(255, 71);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Acquire data at each trigger for";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(77, 23);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "&Hours";
            // 
            // acquireSecondsNumericUpDown
            // 
            this.acquireSecondsNumericUpDown.Location = new System.Drawing.Point(196, 42);
            this.acquireSecondsNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireSecondsNumericUpDown.Name = "acquireSecondsNumericUpDown";
            this.acquireSecondsNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireSecondsNumericUpDown.TabIndex = 7;
            this.internalTriggerToolTip.SetToolTip(this.acquireSecondsNumericUpDown, "The number of seconds that data will \r\nbe acquired for when a trigger occurs.");
            this.acquireSecondsNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(135, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(44, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "&Minutes";
            // 
            // acquireMinutesNumericUpDown
            // 
            this.acquireMinutesNumericUpDown.Location = new System.Drawing.Point(136, 42);
            this.acquireMinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.acquireMinutesNumericUpDown.Name = "acquireMinutesNumericUpDown";
            this.acquireMinutesNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireMinutesNumericUpDown.TabIndex = 5;
            this.internalTriggerToolTip.SetToolTip(this.acquireMinutesNumericUpDown, "The number of minutes that data will \r\nbe acquired for when a trigger occurs.");
            this.acquireMinutesNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireMinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireMinutesNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireMinutesNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(196, 23);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "&Seconds";
            // 
            // acquireDaysNumericUpDown
            // 
            this.acquireDaysNumericUpDown.Location = new System.Drawing.Point(16, 42);
            this.acquireDaysNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.acquireDaysNumericUpDown.Name = "acquireDaysNumericUpDown";
            this.acquireDaysNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireDaysNumericUpDown.TabIndex = 1;
            this.internalTriggerToolTip.SetToolTip(this.acquireDaysNumericUpDown, "The number of days that data will \r\nbe acquired for when a trigger occurs.");
            this.acquireDaysNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // acquireHoursNumericUpDown
            // 
            this.acquireHoursNumericUpDown.Location = new System.Drawing.Point(76, 42);
            this.acquireHoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.acquireHoursNumericUpDown.Name = "acquireHoursNumericUpDown";
            this.acquireHoursNumericUpDown.Size = new System.Drawing.Size(52, 20);
            this.acquireHoursNumericUpDown.TabIndex = 3;
            this.internalTriggerToolTip.SetToolTip(this.acquireHoursNumericUpDown, "The number of hours that data will \r\nbe acquired for when a trigger occurs.");
            this.acquireHoursNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            this.acquireHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyUp);
            this.acquireHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.acquireNumericUpDown_MouseDown);
            this.acquireHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.acquireNumericUpDown_KeyDown);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(31, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "&Days";
            // 
            // channelComboBox
            // 
            this.channelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.channelComboBox.FormattingEnabled = true;
            this.channelComboBox.Location = new System.Drawing.Point(10, 42);
            this.channelComboBox.Name = "channelComboBox";
            this.channelComboBox.Size = new System.Drawing.Size(85, 21);
            this.channelComboBox.TabIndex = 3;
            this.internalTriggerToolTip.SetToolTip(this.channelComboBox, "The signal for this channel will \r\nbe monitored to determine when \r\nthe trigger condition is met.");
            this.channelComboBox.SelectedIndexChanged += new System.EventHandler(this.ChannelIndexChanged);
            // 
            // stopConditionGroupBox
            // 
            this.stopConditionGroupBox.Controls.Add(this.timespanGroupBox);
            this.stopConditionGroupBox.Controls.Add(this.groupBox1);
            this.stopConditionGroupBox.Controls.Add(this.label5);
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
            this.timespanGroupBox.Controls.Add(this.enableTimeoutCheckBox);
            this.timespanGroupBox.Controls.Add(this.label20);
            this.timespanGroupBox.Controls.Add(this.timeoutSecondsNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label19);
            this.timespanGroupBox.Controls.Add(this.timeoutMinutesNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label6);
            this.timespanGroupBox.Controls.Add(this.timeoutDaysNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.timeoutHoursNumericUpDown);
            this.timespanGroupBox.Controls.Add(this.label21);
            this.timespanGroupBox.Location = new System.Drawing.Point(12, 84);
            this.timespanGroupBox.Name = "timespanGroupBox";
            this.timespanGroupBox.Size = new System.Drawing.Size(256, 95);
            this.timespanGroupBox.TabIndex = 3;
            this.timespanGroupBox.TabStop = false;
            this.timespanGroupBox.Text = "Timeout";
            // 
            // enableTimeoutCheckBox
            // 
            this.enableTimeoutCheckBox.AutoSize = true;
            this.enableTimeoutCheckBox.Location = new System.Drawing.Point(74, 19);
            this.enableTimeoutCheckBox.Name = "enableTimeoutCheckBox";
            this.enableTimeoutCheckBox.Size = new System.Drawing.Size(96, 17);
            this.enableTimeoutCheckBox.TabIndex = 0;
            this.enableTimeoutCheckBox.Text = "&Enable timeout";
            this.internalTriggerToolTip.SetToolTip(this.enableTimeoutCheckBox, "If this is checked when \"Number of Triggers\" is selected,\r\nthen the operation will timeout if the number of triggers \r\ndoes not occur within the amount of time specified below.");
            this.enableTimeoutCheckBox.UseVisualStyleBackColor = true;
            this.enableTimeoutCheckBox.CheckedChanged += new System.EventHandler(this.enableTimeoutCheckBox_CheckedChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(77, 43);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(35, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "Ho&urs";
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
            this.internalTriggerToolTip.SetToolTip(this.timeoutSecondsNumericUpDown, resources.GetString("timeoutSecondsNumericUpDown.ToolTip"));
            this.timeoutSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(135, 43);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(44, 13);
            this.label19.TabIndex = 5;
            this.label19.Text = "Mi&nutes";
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
            this.internalTriggerToolTip.SetToolTip(this.timeoutMinutesNumericUpDown, resources.GetString("timeoutMinutesNumericUpDown.ToolTip"));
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
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(196, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Sec&onds";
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
            this.internalTriggerToolTip.SetToolTip(this.timeoutDaysNumericUpDown, resources.GetString("timeoutDaysNumericUpDown.ToolTip"));
            this.timeoutDaysNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutDaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutDaysNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutDaysNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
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
            this.internalTriggerToolTip.SetToolTip(this.timeoutHoursNumericUpDown, resources.GetString("timeoutHoursNumericUpDown.ToolTip"));
            this.timeoutHoursNumericUpDown.ValueChanged += new System.EventHandler(this.timeoutNumericUpDown_ValueChanged);
            this.timeoutHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyUp);
            this.timeoutHoursNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeoutNumericUpDown_MouseDown);
            this.timeoutHoursNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeoutNumericUpDown_KeyDown);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 43);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(31, 13);
            this.label21.TabIndex = 1;
            this.label21.Text = "Da&ys";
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
            this.internalTriggerToolTip.SetToolTip(this.timespanRadioButton, resources.GetString("timespanRadioButton.ToolTip"));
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
            this.internalTriggerToolTip.SetToolTip(this.numberOfTriggersRadioButton, "This specifies that the the acquisition is complete\r\nwhen the specified number of triggers has occurred,\r\nor the timeout period has expired.");
            this.numberOfTriggersRadioButton.UseVisualStyleBackColor = true;
            this.numberOfTriggersRadioButton.CheckedChanged += new System.EventHandler(this.StopConditionRadioButton_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(163, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Trigger &count";
            // 
            // triggerCountNumericUpDown
            // 
            this.triggerCountNumericUpDown.Location = new System.Drawing.Point(166, 49);
            this.triggerCountNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.triggerCountNumericUpDown.Name = "triggerCountNumericUpDown";
            this.triggerCountNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.triggerCountNumericUpDown.TabIndex = 2;
            this.internalTriggerToolTip.SetToolTip(this.triggerCountNumericUpDown, "If Number of Triggers is checked, this specifies the\r\nnumber of triggers required for a complete acquisition.\r\n");
            this.triggerCountNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.triggerCountNumericUpDown.ValueChanged += new System.EventHandler(this.triggerCountNumericUpDown_ValueChanged);
            this.triggerCountNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TriggerCountNumericUpDown_KeyUp);
            this.triggerCountNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TriggerCountNumericUpDown_MouseDown);
            // 
            // armConditionGroupBox
            // 
            this.armConditionGroupBox.Controls.Add(this.startImmediateCheckBox);
            this.armConditionGroupBox.Controls.Add(this.startTimePicker);
            this.armConditionGroupBox.Controls.Add(this.label7);
            this.armConditionGroupBox.Controls.Add(this.startDatePicker);
            this.armConditionGroupBox.Controls.Add(this.label8);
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
            this.internalTriggerToolTip.SetToolTip(this.startImmediateCheckBox, resources.GetString("startImmediateCheckBox.ToolTip"));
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
            this.internalTriggerToolTip.SetToolTip(this.startTimePicker, "If start immediately is not checked, this specifies \r\nwhen the strip chart control will begin looking for \r\nthe software trigger condition.\r\n");
            this.startTimePicker.ValueChanged += new System.EventHandler(this.DateTimeValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(29, 42);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "St&art date";
            // 
            // startDatePicker
            // 
            this.startDatePicker.Enabled = false;
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(32, 58);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(85, 20);
            this.startDatePicker.TabIndex = 2;
            this.internalTriggerToolTip.SetToolTip(this.startDatePicker, "If start immediately is not checked, this specifies \r\nwhen the strip chart control will begin looking for \r\nthe software trigger condition.\r\n");
            this.startDatePicker.ValueChanged += new System.EventHandler(this.DateTimeValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(148, 42);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Start &time";
            // 
            // internalTriggerToolTip
            // 
            this.internalTriggerToolTip.AutoPopDelay = 5000;
            this.internalTriggerToolTip.InitialDelay = 750;
            this.internalTriggerToolTip.IsBalloon = true;
            this.internalTriggerToolTip.ReshowDelay = 100;
            // 
            // scanRateGroupBox
            // 
            this.scanRateGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.scanRateGroupBox.Controls.Add(this.scanRateNumericTextBox);
            this.scanRateGroupBox.Controls.Add(this.label4);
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
            this.scanRateNumericTextBox.Size = new System.Drawing.Size(148, 20);
            this.scanRateNumericTextBox.TabIndex = 10;
            this.scanRateNumericTextBox.Text = "100";
            this.scanRateNumericTextBox.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.scanRateNumericTextBox.TextChanged += new System.EventHandler(this.scanRateNumericUpDown_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(37, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Scan rate (H&z)";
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
            this.settingsTabControl.SelectedIndexChanged += new System.EventHandler(this.settingsTabSelectedIndexChanged);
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
            // StripChartTriggerTypeInternal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.settingsTabControl);
            this.Name = "StripChartTriggerTypeInternal";
            this.Size = new System.Drawing.Size(300, 266);
            this.triggerSetupGroupBox.ResumeLayout(false);
            this.triggerSetupGroupBox.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).EndInit();
            this.stopConditionGroupBox.ResumeLayout(false);
            this.stopConditionGroupBox.PerformLayout();
            this.timespanGroupBox.ResumeLayout(false);
            this.timespanGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutSecondsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutHoursNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.triggerCountNumericUpDown)).EndInit();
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

        #endregion //Designer Methods

        #region Public Methods

        /// <summary>
        /// Loads the controls from the current property values for the given trigger type. For a
        /// non-internal data source it returns right after re-enabling the editor's controls.
        /// Editions other than Professional get every group disabled. Order matters here: the
        /// channel is selected before SetControlRanges indexes by it, the rate and counts are
        /// clamped before they are written to controls, and handlers are detached and reattached
        /// last.
        /// </summary>
        public void Init(ETriggerType triggerType)
        {
            // Starting on the Scan tab makes the closing ParseControlsIntoText show the acquire
            // description.
            settingsTabControl.SelectedIndex = 0;

            m_Initializing = true;
            m_Editor.EnableControlsForValidation(true);

            if (m_StripChart.DataSource != DataSource.Internal)
                return;

            // Captures the acquire seconds spinner's decimal places and increment before the steps
            // below change them, so Cancel can put them back.
            SaveDecimalPlacesAndIncrements();
            UpdateStatusLabel("", false);

            if (Instrument.m_edition != Edition.Professional)
            {
                scanRateGroupBox.Enabled = false;
                triggerSetupGroupBox.Enabled = false;
                armConditionGroupBox.Enabled = false;
                stopConditionGroupBox.Enabled = false;
            }
            else
            {
                // Initialize the UI to values from the StripChart.
                TriggerType = triggerType;
                // Both lists are rebuilt on every call, so repeated Init calls do not duplicate
                // items.
                this.channelComboBox.Items.Clear();
                this.triggerSlopeComboBox.Items.Clear();

                int length = m_StripChart.ChannelGroup.NumberOfChannels;
                for (int index = 0; index < length; index++)
                    channelComboBox.Items.Add(m_StripChart.ChannelGroup.channel[index].Name);

                // TriggerChannel's underlying value is used as the list index, so channel n in
                // ChannelGroup must correspond to TriggerSource value n.
                this.channelComboBox.SelectedIndex = (int)TriggerChannel;

                // A stored rate of 0 is treated as unset and falls back to 100 Hz.
                if (ScanRate == 0.0f)
                    ScanRate = 100;

                // The maximum is widened before the stored rate is written. SetControlRanges then
                // sets it to the device's maximum scan rate, and the rate is clamped to the
                // resulting bounds.
                scanRateNumericTextBox.MaxValue = new decimal(Int32.MaxValue);

                scanRateNumericTextBox.Value = (decimal)ScanRate;
                
                SetControlRanges();

                if (ScanRate < (float)scanRateNumericTextBox.MinValue)
                    ScanRate = (float)scanRateNumericTextBox.MinValue;

                if (ScanRate > (float)scanRateNumericTextBox.MaxValue)
                    ScanRate = (float)scanRateNumericTextBox.MaxValue;

                // Both counts are clamped to the trigger-count spinner's current Minimum (1 or 0
                // depending on mode) and Maximum (int.MaxValue), so they can be assigned to it
                // later without going out of range.
                if (TriggerCount < Convert.ToInt32(triggerCountNumericUpDown.Minimum))
                    TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Minimum);

                if (TriggerCount > Convert.ToInt32(triggerCountNumericUpDown.Maximum))
                    TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Maximum);

                if (TimespanTriggerCount < Convert.ToInt32(triggerCountNumericUpDown.Minimum))
                    TimespanTriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Minimum);

                if (TimespanTriggerCount > Convert.ToInt32(triggerCountNumericUpDown.Maximum))
                    TimespanTriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Maximum);

                // A scheduled start cannot be set earlier than the moment Init runs.
                startDatePicker.MinDate = DateTime.Now;

                // Check if the total number of samples per channel to be acquired exceeds the data acquisition limit.
                int totalSamples;

                // Samples per channel equal rate × acquire seconds, for example 100 Hz × 5 s =
                // 500. A product too large for int makes Convert.ToInt32 throw OverflowException,
                // which is caught and counted as int.MaxValue so it exceeds the limit.
                try
                {
                    totalSamples = Convert.ToInt32(ScanRate * AcquireTimespan.TotalSeconds);
                }
                catch (Exception)
                {
                    totalSamples = int.MaxValue;
                }

                // Over the limit, the acquire time shrinks to the whole seconds that fit. A limit
                // of 1000 samples at 100 Hz gives 10 s.
                if (totalSamples > m_OwnerForm.m_MaxSamplesPerChannel)
                {
                    AcquireTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(m_OwnerForm.m_MaxSamplesPerChannel / ScanRate));
                }

                // Checking a radio button fires StopConditionRadioButton_CheckedChanged only when
                // its state actually changes. That handler then rewrites the count and timeout
                // spinners for the chosen mode.
                if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                {
                    triggerCountNumericUpDown.Value = TriggerCount;
                    numberOfTriggersRadioButton.Checked = true;

                    timespanGroupBox.Text = "Timeout";
                }
                else
                {
                    triggerCountNumericUpDown.Value = TimespanTriggerCount;
                    timespanRadioButton.Checked = true;

                    timespanGroupBox.Text = "Timespan";
                }

                TriggerSource values = TriggerSource.Channel0;
                System.Enum.GetValues(values.GetType());

                Slope enumValues = Slope.Rising;
                Array enums = System.Enum.GetValues(enumValues.GetType());

                for (int index = 0; index < enums.GetLength(0); index++)
                {
                    triggerSlopeComboBox.Items.Add(enums.GetValue(index));
                }

                // The items are the Slope values themselves, so the stored slope selects its
                // matching item.
                triggerSlopeComboBox.SelectedItem = TriggerSlope;

                triggerLevelTextBox.Value = Convert.ToDecimal(m_TriggerLevel);
                startImmediateCheckBox.Checked = StartImmediately;
                enableTimeoutCheckBox.Checked = m_EnableTimeouts;
                // Resetting m_AcquireColor to m_UserColor means later SetAcquireTimespan calls no
                // longer paint the acquire spinners in the error colour.
                m_AcquireColor = m_UserColor;

                m_acquireNumericUpDownsInitialized = false;

                // Fractional seconds go into the seconds spinner, so 2.25 s shows as 2.25.
                acquireSecondsNumericUpDown.Value = AcquireTimespan.Seconds + AcquireTimespan.Milliseconds / 1000.0M;
                acquireMinutesNumericUpDown.Value = AcquireTimespan.Minutes;
                acquireHoursNumericUpDown.Value = AcquireTimespan.Hours;
                acquireDaysNumericUpDown.Value = AcquireTimespan.Days;

                int decimals = 0;

                // Decimal places follow the printed length of the millisecond part. For 250 ms,
                // "0.25" has 4 characters, giving 2 places and an increment of 0.01. With no
                // milliseconds, the spinner steps by 1.
                if (AcquireTimespan.Milliseconds > 0)
                {
                    decimals = (AcquireTimespan.Milliseconds / 1000.0f).ToString().Length - 2;
                }

                acquireSecondsNumericUpDown.DecimalPlaces = decimals;
                acquireSecondsNumericUpDown.Increment = Convert.ToDecimal(1.0 / Math.Pow(10.0, (Double)decimals));

                m_acquireNumericUpDownsInitialized = true;

                if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                {
                    numberOfTriggersRadioButton.Checked = true;
                    m_TimeoutColor = m_UserColor;
                    // The stored timeout in seconds becomes a whole-second TimeSpan, so 90 shows
                    // as 1 min 30 s.
                    SetTimeoutTimespan(new TimeSpan(0, 0, 0, Convert.ToInt32(ScanTimeout)));
                }
                else
                {
                    timespanRadioButton.Checked = true;
                    m_TimeoutColor = m_UserColor;
                    // In timespan mode the same spinners show the stop timespan instead of a
                    // timeout.
                    SetTimeoutTimespan(this.StopConditionTimespan);
                }

                ParseControlsIntoText();
            }

            // This is the upper bound on triggers that fit the per-channel sample limit. A limit
            // of 100000 at 100 Hz with 5 s per trigger allows 200. GetCurrentDlgSettings rejects
            // counts above it.
            m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));

            triggerCountNumericUpDown.ForeColor = m_UserColor;
            // Tooltips follow the owner form's setting.
            internalTriggerToolTip.Active = m_OwnerForm.ShowToolTips;


            //////////////////////////////////////////////////////////////////////
            //
            // Add handlers for the KeyDown, KeyUp, MouseDown, ValueChanged and Leave
            // events for the Acquire seconds numeric up-down.
            //

            acquireSecondsNumericUpDown.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyDown);
            acquireSecondsNumericUpDown.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyUp);
            acquireSecondsNumericUpDown.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.AcquireSecondsUpDown_MouseDown);
            acquireSecondsNumericUpDown.ValueChanged -= new System.EventHandler(this.AcquireSecondsUpDown_ValueChanged);
            acquireSecondsNumericUpDown.Leave -= new System.EventHandler(this.AcquireSecondsUpDown_Leave);
            // The Leave handlers of the other spinners are likewise removed here before they are
            // added again below.
            acquireDaysNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireHoursNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireMinutesNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            triggerCountNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutDaysNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutHoursNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutMinutesNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutSecondsNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyDown);
            // Each handler is taken off first, so repeated Init calls subscribe it once.
            acquireSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyUp);
            acquireSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AcquireSecondsUpDown_MouseDown);
            acquireSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.AcquireSecondsUpDown_ValueChanged);
            acquireSecondsNumericUpDown.Leave += new System.EventHandler(this.AcquireSecondsUpDown_Leave);

            //////////////////////////////////////////////////////////////////////
            //
            // Add handlers for the "Leave" events for the Acquire numeric up-downs
            // and the Trigger Count numeric up-down.
            // 
            acquireDaysNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireHoursNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireMinutesNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);

            triggerCountNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);

            //////////////////////////////////////////////////////////////////////
            //
            // Add handlers for the "Leave" events for the Timeout numeric up-downs.
            // 
            timeoutDaysNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutHoursNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutMinutesNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutSecondsNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);

            // From here on, timeout spinner changes are processed normally.
            m_Initializing = false;
        }

        /// <summary>
        /// Index of the trigger channel. It is refreshed from the channel list by
        /// ChannelIndexChanged and GetCurrentDlgSettings and has no setter.
        /// </summary>
        public int Channel
        {
            get { return m_ChannelNumber; }
        }

        public RentaZa.TracerDAQ.Instruments.TriggerSource TriggerChannel
        {
            get { return m_Channel; }
            set { m_Channel = value; }
        }

        public RentaZa.TracerDAQ.Instruments.Slope TriggerSlope
        {
            get { return m_TriggerSlope; }
            set { m_TriggerSlope = value; }
        }

        /// <summary>
        /// Also updated by triggerLevelNumericUpDown_ValueChanged, which writes the same value into
        /// the selected channel's TriggerLevel.
        /// </summary>
        public float TriggerLevel
        {
            get { return m_TriggerLevel; }
            set { m_TriggerLevel = value; }
        }

        /// <summary>
        /// Copies every control into the properties and validates them, returning true only if all
        /// checks pass. On failure it paints the offending spinners in m_ErrorColor and jumps to
        /// the Stop tab for stop-condition errors; a message box appears only when showErrors is
        /// true. The checks run in this order: acquire time above zero, then the timeout or
        /// timespan for the current mode, then the trigger count against m_maxTriggers, then the
        /// total time against the timeout.
        /// </summary>
        public override bool GetCurrentDlgSettings(bool showErrors)
        {
            // The list index is cast directly to TriggerSource, as in ChannelIndexChanged.
            m_Channel = (RentaZa.TracerDAQ.Instruments.TriggerSource)channelComboBox.SelectedIndex;
            m_ChannelNumber = channelComboBox.SelectedIndex;
            m_TriggerSlope = (RentaZa.TracerDAQ.Instruments.Slope)triggerSlopeComboBox.SelectedItem;
            m_TriggerLevel = Convert.ToSingle(triggerLevelTextBox.Value);
            StartImmediately = startImmediateCheckBox.Checked;
            ScanRate = Convert.ToSingle(scanRateNumericTextBox.Value);

            if (StartImmediately)
            {
                ScanStartTime = System.DateTime.Now;
            }
            else
            {
                // The date comes from the date picker and the time of day from the time picker, to
                // whole seconds.
                ScanStartTime = new DateTime(startDatePicker.Value.Year, startDatePicker.Value.Month, startDatePicker.Value.Day,
                            startTimePicker.Value.Hour, startTimePicker.Value.Minute, startTimePicker.Value.Second);
            }

            // The seconds spinner may carry a fraction: 5.25 gives 5 s and (int)(1000 × 0.25) =
            // 250 ms.
            decimal fractional = acquireSecondsNumericUpDown.Value;
            int milliseconds = (int)(1000m * (fractional - (int)fractional));

            AcquireTimespan = new TimeSpan((int)acquireDaysNumericUpDown.Value, (int)acquireHoursNumericUpDown.Value,
                                           (int)acquireMinutesNumericUpDown.Value, (int)acquireSecondsNumericUpDown.Value,
                                           milliseconds);

            // This check comes first because the steps below divide by
            // AcquireTimespan.TotalSeconds.
            if (AcquireTimespan.TotalSeconds <= 0.0)
            {
                m_AcquireColor = m_ErrorColor;

                // Rewrites the acquire spinners so they repaint in the error colour just set.
                SetAcquireTimespan(AcquireTimespan);

                if (showErrors)
                {
                    ErrorMsg = "The time specified for acquiring data for each trigger must be greater than zero.";
                    MessageBox.Show(this.ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return false;
            }

            TimeSpan totalSpan;
            TimeSpan remainder = TimeSpan.Zero;

            if (numberOfTriggersRadioButton.Checked)
                m_StopCondition = EStopCondition.eNumberOfTriggers;
            else
                m_StopCondition = EStopCondition.eTimespan;

            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                // Reads the count from the spinner's Text, which can hold typed digits that have
                // not yet been committed to Value.
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Text);
                // Scan time is trigger count × acquire time: 3 × 5.25 s = 15.75 s, stored as 15 s
                // 750 ms.
                double dSeconds = AcquireTimespan.TotalSeconds * TriggerCount;
                milliseconds = (int)(1000.0 * (dSeconds - (int)dSeconds));

                this.ScanTimespan = new TimeSpan(0, 0, 0, (int)dSeconds, milliseconds);

                // With timeouts on, the timeout must be positive and at least one acquire period
                // long. A 4 s timeout against a 5.25 s acquire time fails the second check.
                if (m_EnableTimeouts)
                {
                    totalSpan = new TimeSpan(Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                             Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                             Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                             Convert.ToInt32(timeoutSecondsNumericUpDown.Value));
                    ScanTimeout = Convert.ToSingle(totalSpan.TotalSeconds);

                    if (ScanTimeout <= 0.0f)
                    {
                        m_TimeoutColor = m_ErrorColor;

                        SetTimeoutTimespan(totalSpan);

                        settingsTabControl.SelectedIndex = (int)ETabs.eStopTab;
                        
                        if (showErrors)
                        {
                            ErrorMsg = "The time specified for the timeout must be greater than zero.";
                            MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        ProcessTimeoutValueChanged();

                        return false;
                    }

                    if (ScanTimeout < AcquireTimespan.TotalSeconds)
                    {
                        m_TimeoutColor = m_ErrorColor;
                        
                        SetTimeoutTimespan(totalSpan);

                        settingsTabControl.SelectedIndex = (int)ETabs.eStopTab;

                        if (showErrors)
                        {
                            ErrorMsg = "The time specified for the timeout timespan must be greater than the acquire timespan.";
                            MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        ProcessTimeoutValueChanged();
                        return false;
                    }
                }

                // totalSpan is the least time the requested triggers need. It is compared with the
                // timeout further down.
                dSeconds = AcquireTimespan.TotalSeconds * TriggerCount;
                milliseconds = (int)(1000.0 * (dSeconds - (int)dSeconds));
                totalSpan = new TimeSpan(0, 0, 0, (int)dSeconds, milliseconds);
            }
            else
            { 
                // In timespan mode the timeout spinners hold the overall timespan, for example 0 d
                // 0 h 1 min 0 s = 60 s.
                ScanTimespan = new TimeSpan(Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                               Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                               Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                               Convert.ToInt32(timeoutSecondsNumericUpDown.Value));

                if (ScanTimespan.TotalSeconds <= 0.0)
                {
                    m_TimeoutColor = m_ErrorColor;
                    
                    SetTimeoutTimespan(ScanTimespan);

                    settingsTabControl.SelectedIndex = (int)ETabs.eStopTab;

                    if (showErrors)
                    {
                        ErrorMsg = "The time specified for the timespan must be greater than zero.";
                        MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    ProcessTimeoutValueChanged();
                    return false;
                }

                if (ScanTimespan.TotalSeconds < AcquireTimespan.TotalSeconds)
                {
                    m_TimeoutColor = m_ErrorColor;
                    
                    settingsTabControl.SelectedIndex = (int)ETabs.eStopTab;
                    SetTimeoutTimespan(ScanTimespan);

                    if (showErrors)
                    {
                        ErrorMsg = "The time specified for the timespan must be greater than the acquire timespan.";
                        MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    ProcessTimeoutValueChanged();
                    return false;
                }

                // The count is the whole number of acquire periods that fit: 60 s / 7 s = 8.57,
                // truncated to 8.
                TimespanTriggerCount = (int)(ScanTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);

                // Uses the full acquire time, including milliseconds; 7 s × 8 = 56 s.
                totalSpan = new TimeSpan(AcquireTimespan.Ticks * TimespanTriggerCount);

                UnusedTimeSpan = CalculateUnusedTimeSpan();

                // remainder holds one acquire period for the comparison below.
                remainder = AcquireTimespan;
                
                // ScanTimespan is trimmed to whole acquire periods, 56 s in the example.
                ScanTimespan = new TimeSpan(AcquireTimespan.Ticks * TimespanTriggerCount);
            }

            // The spinner's value is checked rather than a property, so the limit applies to
            // whichever count the current mode displays.
            int iTrigCount = Convert.ToInt32(triggerCountNumericUpDown.Value);

            if (iTrigCount > m_maxTriggers)
                return ShowTriggerCountTooHighErrorMessage(iTrigCount);

            bool timespanProblem = false;

            // With a timeout in trigger mode, a timeout shorter than the triggers need is an error
            // only when more than one trigger is requested. For example, 3 × 5 s = 15 s against a
            // 10 s timeout fails, while a single trigger passes. Otherwise ScanTimespan plus one
            // acquire period is compared with totalSpan.
            if (m_EnableTimeouts && (m_StopCondition == EStopCondition.eNumberOfTriggers))
            {
                if (this.ScanTimeout < totalSpan.TotalSeconds && this.TriggerCount > 1)
                    timespanProblem = true;
            }
            else if (ScanTimespan + remainder < totalSpan)
            {
                timespanProblem = true;
            }

            // With showErrors false, a too-short timespan still returns false without calling the
            // message method.
            if (timespanProblem)
                return showErrors && ShowTimespanTooShortErrorMessage(totalSpan);

            return true;
        }

        /// <summary>
        /// Paints the four acquire spinners in m_AcquireColor and shows the timespan split into
        /// days, hours, minutes and seconds. Each part is clamped into its spinner's range because
        /// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum to Maximum, so
        /// 1200 days shows as 999. Seconds keep their millisecond fraction.
        /// </summary>
        protected override void SetAcquireTimespan(TimeSpan timespan)
        {
            acquireDaysNumericUpDown.ForeColor = m_AcquireColor;
            acquireHoursNumericUpDown.ForeColor = m_AcquireColor;
            acquireMinutesNumericUpDown.ForeColor = m_AcquireColor;
            acquireSecondsNumericUpDown.ForeColor = m_AcquireColor;

            acquireDaysNumericUpDown.Value = Math.Max(acquireDaysNumericUpDown.Minimum, Math.Min(acquireDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            acquireHoursNumericUpDown.Value = Math.Max(acquireHoursNumericUpDown.Minimum, Math.Min(acquireHoursNumericUpDown.Maximum, timespan.Hours));
            acquireMinutesNumericUpDown.Value = Math.Max(acquireMinutesNumericUpDown.Minimum, Math.Min(acquireMinutesNumericUpDown.Maximum, timespan.Minutes));
            acquireSecondsNumericUpDown.Value = Math.Max(acquireSecondsNumericUpDown.Minimum, Math.Min(acquireSecondsNumericUpDown.Maximum, timespan.Seconds + timespan.Milliseconds / 1000.0M));
        }

        /// <summary>
        /// Works like SetAcquireTimespan for the timeout spinners, using m_TimeoutColor.
        /// Milliseconds are dropped, so 1.5 s shows as 1 s.
        /// </summary>
        protected override void SetTimeoutTimespan(TimeSpan timespan)
        {
            timeoutDaysNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutHoursNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutMinutesNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutSecondsNumericUpDown.ForeColor = m_TimeoutColor;


            timeoutDaysNumericUpDown.Value = Math.Max(timeoutDaysNumericUpDown.Minimum, Math.Min(timeoutDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            timeoutHoursNumericUpDown.Value = Math.Max(timeoutHoursNumericUpDown.Minimum, Math.Min(timeoutHoursNumericUpDown.Maximum, timespan.Hours));
            timeoutMinutesNumericUpDown.Value = Math.Max(timeoutMinutesNumericUpDown.Minimum, Math.Min(timeoutMinutesNumericUpDown.Maximum, timespan.Minutes));
            timeoutSecondsNumericUpDown.Value = Math.Max(timeoutSecondsNumericUpDown.Minimum, Math.Min(timeoutSecondsNumericUpDown.Maximum, timespan.Seconds));
        }

        public override string TriggerTypeName() { return "Internal"; }

        /// <summary>
        /// Undoes the decimal-place and increment changes that Init made to the acquire seconds
        /// spinner.
        /// </summary>
        public override void Cancel()
        {
            RestoreDecimalPlacesAndIncrements();
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Sets the scan rate maximum from the device range info. When the selected channel has a
        /// range, it also sets the trigger level bounds to that range in scaled units (raw ×
        /// multiplier + offset). A negative multiplier reverses the order, so the two results are
        /// sorted: limits -10 to 10 with multiplier -2 and offset 1 give 21 and -19, so Min is -19
        /// and Max is 21. A channel must already be selected, since SelectedIndex indexes the
        /// ranges array.
        /// </summary>
        private void SetControlRanges()
        {
            RangeInfo rangeInfo = m_StripChart.GetRangeInfo();

            scanRateNumericTextBox.MaxValue = (decimal)rangeInfo.maxScanRate;

            if (rangeInfo.ranges[channelComboBox.SelectedIndex] != null)
            {
                Channel channel = m_StripChart.ChannelGroup.GetChannel(channelComboBox.SelectedIndex);

                PropertyExtensions exts = (PropertyExtensions)channel.extensionsTag;

                ScalingParams scalingParams = exts.scalingParams;

                float multiplier = Convert.ToSingle(scalingParams.multiplier);
                float offset = Convert.ToSingle(scalingParams.offset);

                float lowerTemp = rangeInfo.ranges[channelComboBox.SelectedIndex].lowerLimit;
                float upperTemp = rangeInfo.ranges[channelComboBox.SelectedIndex].upperLimit;

                float upper = lowerTemp * multiplier + offset;
                float lower = upperTemp * multiplier + offset;

                if (upper > lower)
                {
                    triggerLevelTextBox.MinValue = Convert.ToDecimal(lower);
                    triggerLevelTextBox.MaxValue = Convert.ToDecimal(upper);
                }
                else
                {
                    triggerLevelTextBox.MinValue = Convert.ToDecimal(upper);
                    triggerLevelTextBox.MaxValue = Convert.ToDecimal(lower);
                }


            }
        }

        /// <summary>
        /// Refreshes the editor's description for the visible tab: acquire details on Scan, arm
        /// details on Arm and stop details on Stop. Nothing changes when ScanRateOkToParse rejects
        /// the current scan rate.
        /// </summary>
        public override void ParseControlsIntoText()
        {
            decimal scanRate;
            float scanFreq;

            if (ScanRateOkToParse(out scanRate, out scanFreq) == false) return;

            TimeSpan currentAcquireSpan;
            int nanoseconds = (int)(1000m * (scanRate - (int)scanRate));

            currentAcquireSpan = new TimeSpan(0, 0, 0, (int)scanRate, nanoseconds);

            if (settingsTabControl.SelectedIndex == 0)
                ShowAcquireDescription(currentAcquireSpan, scanFreq);
            else if (settingsTabControl.SelectedIndex == 1)
                ShowTriggerArmDescription();
            else if (settingsTabControl.SelectedIndex == 2)
                ShowStopConditionDescription();
        }

        /// <summary>
        /// Builds the text passed to m_Editor.DisplayString. When the OK button is enabled, it
        /// describes the trigger condition, the rate and the acquire time with its sample count.
        /// Otherwise it shows the minimum timespan when the acquire time yields zero samples, and
        /// the maximum timespan for maxTimespan in all other cases.
        /// </summary>
        protected void ShowAcquireDescription(TimeSpan maxTimespan, float scanRate)
        {
            string maxTimespanStr = null;
            string msg = null;
            string conditionMsg = null;
            string level = string.Empty;

            decimal[] per = null;
            decimal dPer = 0;

            // While a date/time spinner is being edited, its Text is read, because Value has not
            // yet caught up with what was typed.
            if (m_dateTimeEditing)
            {
                per = new decimal[] { 
                                Convert.ToDecimal(acquireDaysNumericUpDown.Text), 
                                Convert.ToDecimal(acquireHoursNumericUpDown.Text), 
                                Convert.ToDecimal(acquireMinutesNumericUpDown.Text), 
                                Convert.ToDecimal(acquireSecondsNumericUpDown.Text) 
                            };
            }
            else
            {
                per = new decimal[] { 
                                acquireDaysNumericUpDown.Value, 
                                acquireHoursNumericUpDown.Value, 
                                acquireMinutesNumericUpDown.Value, 
                                acquireSecondsNumericUpDown.Value 
                            };
            }

            // Fractional seconds become milliseconds. For 1 min 2.5 s this gives 500 ms and 62.5
            // s, which at 100 Hz is 6250 samples.
            int nanoseconds = (int)(1000m * (per[3] - (int)per[3]));

            TimeSpan aqt = new TimeSpan((int)per[0], (int)per[1], (int)per[2], (int)per[3], nanoseconds);

            int samples = (int)(aqt.TotalSeconds * scanRate);

            if (m_Editor.OKButton.Enabled)
            {
                // The slope is matched by its display text, and any value other than Rising is
                // worded as falling.
                if (triggerSlopeComboBox.Text == "Rising")
                    conditionMsg = "rises above";
                else
                    conditionMsg = "falls below";

                String format = "f" + triggerLevelTextBox.NumberOfDecimals.ToString();

                level = triggerLevelTextBox.Value.ToString();

                msg = string.Format("({0} {1} {2} {3})", channelComboBox.Text, conditionMsg, level, m_StripChart.ChannelGroup.GetChannel(channelComboBox.SelectedIndex).Units);

                maxTimespanStr = "Each time a trigger occurs " + msg + ", data will be acquired at ";
                maxTimespanStr += (scanRate) + " Hz";
                maxTimespanStr += " for ";
                maxTimespanStr += Environment.NewLine;

                dPer = 0;

                for (int i = 0; i < per.Length; i++) dPer += per[i];

                // An all-zero acquire time yields an empty description rather than a sentence with
                // no duration.
                if (dPer > 0)
                {
                    if (per[0] > 0) maxTimespanStr += GetDaysString(per);
                    if (per[1] > 0) maxTimespanStr += GetHoursString(per);
                    if (per[2] > 0) maxTimespanStr += GetMinutesString(per);
                    if (per[3] > 0) maxTimespanStr += GetSecondsString(per);

                    maxTimespanStr += ".";
                    maxTimespanStr += Environment.NewLine;
                    maxTimespanStr += "This equals ";
                    maxTimespanStr += samples.ToString();
                    maxTimespanStr += " samples per channel.";
                }
                else
                {
                    maxTimespanStr = string.Empty;
                }
            }
            else
            {
                if (samples == 0) maxTimespanStr = this.GetMinimumTimespanAsString(scanRate);
                else maxTimespanStr = this.GetMaximumTimespanAsString(maxTimespan);
            }

            m_Editor.DisplayString(maxTimespanStr);
        }

        /// <summary>
        /// Raises a rate below the text box minimum up to that minimum before passing it to the
        /// two-argument ValidateScanRate. Any exception, such as one from reading Value, marks the
        /// box invalid through Tag = false and disables the editor's controls.
        /// </summary>
        protected override void ValidateScanRate(bool displayMsgIfEqual)
        {
            try
            {
                decimal value = scanRateNumericTextBox.Value;

                if (value < scanRateNumericTextBox.MinValue)
                {
                    value = scanRateNumericTextBox.MinValue;
                }

                ValidateScanRate(value, displayMsgIfEqual);

            }
            catch (Exception)
            {
                scanRateNumericTextBox.Tag = false;
                m_Editor.EnableControlsForValidation(false);
            }
        }

        /// <summary>
        /// Disables the editor's controls first and re-enables them only when the value is
        /// acceptable. A value exactly at a bound, with displayMsgIfEqual set, gets a "reached"
        /// notice but stays valid. A value outside the bounds gets an "exceeded" message naming the
        /// bound, and the controls stay disabled: with Min -10 and value -12 the message is
        /// "Minimum trigger level of -10 has been exceeded."
        /// </summary>
        private void ValidateTriggerLevel(decimal value, bool displayMsgIfEqual)
        {
            m_Editor.EnableControlsForValidation(false);

            if (value == triggerLevelTextBox.MinValue && displayMsgIfEqual)
            {
                UpdateStatusLabel(m_MinTriggerLevelReachedMsg, true);
                m_Editor.EnableControlsForValidation(true);
            }
            else if (value == triggerLevelTextBox.MaxValue && displayMsgIfEqual)
            {
                UpdateStatusLabel(m_MaxTriggerLevelReachedMsg, true);
                m_Editor.EnableControlsForValidation(true);
            }
            else if (value < triggerLevelTextBox.MinValue)
            {
                UpdateStatusLabel(String.Format(m_MinTriggerLevelExceededMsg, triggerLevelTextBox.MinValue), true);
            }
            else if (value > triggerLevelTextBox.MaxValue)
            {
                UpdateStatusLabel(String.Format(m_MaxTriggerLevelExceededMsg, triggerLevelTextBox.MaxValue), true);
            }
            else
            {
                UpdateStatusLabel("", false);
                m_Editor.EnableControlsForValidation(true);
            }
        }

        /// <summary>
        /// Reads the box's Value and validates it. Any exception while reading leaves the editor's
        /// controls disabled.
        /// </summary>
        private void ValidateTriggerLevel(bool displayMsgIfEqual)
        {
            try
            {
                decimal value = triggerLevelTextBox.Value;
                this.ValidateTriggerLevel(value, displayMsgIfEqual);
            }
            catch (Exception)
            {
                m_Editor.EnableControlsForValidation(false);
            }
        }

        /// <summary>
        /// Reruns the trigger-level handler, which refreshes the ranges and validation for the
        /// newly selected channel.
        /// </summary>
        private void channelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.triggerLevelNumericUpDown_ValueChanged(null, null);
        }

        /// <summary>
        /// Init calls this before changing the acquire seconds spinner, and
        /// RestoreDecimalPlacesAndIncrements, called from Cancel, reverses it.
        /// </summary>
        private void SaveDecimalPlacesAndIncrements()
        {
            m_acquireSecondsDecimals = acquireSecondsNumericUpDown.DecimalPlaces;
            m_acquireSecondsIncrement = acquireSecondsNumericUpDown.Increment;
        }

        public void RestoreDecimalPlacesAndIncrements()
        {
            acquireSecondsNumericUpDown.DecimalPlaces = m_acquireSecondsDecimals;
            acquireSecondsNumericUpDown.Increment = m_acquireSecondsIncrement;
        }

        private void settingsTabSelectedIndexChanged(object sender, EventArgs e)
        {
            this.ParseControlsIntoText();
        }

        /// <summary>
        /// The list index is cast straight to TriggerSource, so the item order must match the
        /// enum's underlying values.
        /// </summary>
        private void ChannelIndexChanged(object sender, EventArgs e)
        {
            m_Channel = (RentaZa.TracerDAQ.Instruments.TriggerSource)channelComboBox.SelectedIndex;
            m_ChannelNumber = (int)m_Channel;
            this.ParseControlsIntoText();
        }

        /// <summary>
        /// The items are Slope values, so ToString yields the enum name and Enum.Parse maps it back
        /// to the value.
        /// </summary>
        private void SlopeIndexChanged(object sender, EventArgs e)
        {
            m_TriggerSlope = (RentaZa.TracerDAQ.Instruments.Slope)
                                Enum.Parse(typeof(RentaZa.TracerDAQ.Instruments.Slope), 
                                           triggerSlopeComboBox.SelectedItem.ToString());

            this.ParseControlsIntoText();
        }

        private void DateTimeValueChanged(object sender, EventArgs e)
        {
            this.ParseControlsIntoText();
        }

        #endregion //Private Methods


        #region private EventHandlers

        /// <summary>
        /// The date and time pickers are usable only when the start is scheduled rather than
        /// immediate.
        /// </summary>
        private void startImmediateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.startImmediateCheckBox.Checked)
            {
                startDatePicker.Enabled = false;
                startTimePicker.Enabled = false;
            }
            else
            {
                startDatePicker.Enabled = true;
                startTimePicker.Enabled = true;
            }

            this.ParseControlsIntoText();
        }

        /// <summary>
        /// Both radio buttons are wired to this handler, so one switch raises it twice, once per
        /// button. Because it reads numberOfTriggersRadioButton each time, both calls take the same
        /// branch. It switches the count spinner between an editable count with minimum 1 and a
        /// derived, disabled count with minimum 0, and reloads the timeout spinners with the stored
        /// timeout or the stop timespan.
        /// </summary>
        private void StopConditionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_Editor.UpdateStatusLabel("", false);

            if (numberOfTriggersRadioButton.Checked)
            {
                m_StopCondition = EStopCondition.eNumberOfTriggers;

                triggerCountNumericUpDown.Enabled = true;
                // The minimum is set before the value so the stored count is not out of range when
                // assigned. Raising the minimum to 1 also lifts a displayed 0 to 1.
                triggerCountNumericUpDown.Minimum = 1;

                enableTimeoutCheckBox.Visible = true;
                timespanGroupBox.Text = "Timeout";

                m_TimeoutColor = m_UserColor;
                // StopConditionTimeout in seconds is shown as whole seconds, so 90 appears as 1
                // min 30 s.
                SetTimeoutTimespan(new TimeSpan(0, 0, 0, Convert.ToInt32(StopConditionTimeout)));

                triggerCountNumericUpDown.Value = TriggerCount;

                if (enableTimeoutCheckBox.Checked)
                {
                    timeoutDaysNumericUpDown.Enabled = true;
                    timeoutHoursNumericUpDown.Enabled = true;
                    timeoutMinutesNumericUpDown.Enabled = true;
                    timeoutSecondsNumericUpDown.Enabled = true;
                }
                else
                {
                    timeoutDaysNumericUpDown.Enabled = false;
                    timeoutHoursNumericUpDown.Enabled = false;
                    timeoutMinutesNumericUpDown.Enabled = false;
                    timeoutSecondsNumericUpDown.Enabled = false;
                }
            
            }
            else
            {
                m_StopCondition = EStopCondition.eTimespan;

                triggerCountNumericUpDown.Enabled = false;
                triggerCountNumericUpDown.Minimum = 0;
                timeoutDaysNumericUpDown.Enabled = true;
                timeoutHoursNumericUpDown.Enabled = true;
                timeoutMinutesNumericUpDown.Enabled = true;
                timeoutSecondsNumericUpDown.Enabled = true;
                enableTimeoutCheckBox.Visible = false;
                timespanGroupBox.Text = "Timespan";

                // An unset stop timespan defaults to one acquire period rounded to whole seconds.
                if (this.StopConditionTimespan.TotalSeconds == 0.0)
                {
                    this.StopConditionTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(this.AcquireTimespan.TotalSeconds));
                }

                m_TimeoutColor = m_UserColor;
                SetTimeoutTimespan(this.StopConditionTimespan);

                // This is the derived count, for example 60 s / 5 s = 12 triggers.
                TimespanTriggerCount = (int)(this.StopConditionTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);
                triggerCountNumericUpDown.Value = this.TimespanTriggerCount;
            }

            this.ProcessTimeoutValueChanged();

            ParseControlsIntoText();
        }

        /// <summary>
        /// Stores the checkbox state, enables the timeout spinners to match and revalidates the
        /// timeout they currently show, read through the m_...Ref fields.
        /// </summary>
        private void enableTimeoutCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool enableTimeouts;
            if (enableTimeoutCheckBox.Checked)
                enableTimeouts = true;
            else
                enableTimeouts = false;

            m_EnableTimeouts = enableTimeouts;

            timeoutSecondsNumericUpDown.Enabled = enableTimeouts;
            timeoutMinutesNumericUpDown.Enabled = enableTimeouts;
            timeoutHoursNumericUpDown.Enabled = enableTimeouts;
            timeoutDaysNumericUpDown.Enabled = enableTimeouts;

            this.ValidateTimeout(new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value, (int)m_timeoutHoursNumericUpDownRef.Value,
                (int)m_timeoutMinutesNumericUpDownRef.Value, (int)m_timeoutSecondsNumericUpDownRef.Value), true);

            ParseControlsIntoText();
        }

        /// <summary>
        /// Only Number of triggers mode takes the count from the user. In timespan mode the spinner
        /// shows a computed count, so changes there are not copied into TriggerCount.
        /// </summary>
        private void triggerCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Value);

                ValidateTimeout(new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value, (int)m_timeoutHoursNumericUpDownRef.Value,
                    (int)m_timeoutMinutesNumericUpDownRef.Value, (int)m_timeoutSecondsNumericUpDownRef.Value), true);

                // Clears the editing flag that TriggerCountNumericUpDown_KeyUp sets while digits
                // are being typed.
                m_triggerCountEditing = false;
                this.ParseControlsIntoText();
            }
        }

        /// <summary>
        /// Clicking an acquire spinner clears any error colouring by repainting all four in
        /// m_UserColor.
        /// </summary>
        private void acquireNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            m_AcquireColor = m_UserColor;
            this.SetAcquireTimespan(AcquireTimespan);
        }

        private void acquireNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            ValidateAcquireTimespanEdit(nud, e);
        }

        private void acquireNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            this.ProcessAcquireTimespanEdit(nud);
        }

        /// <summary>
        /// Used by the days, hours and minutes spinners; the seconds spinner gets
        /// AcquireSecondsUpDown_ValueChanged in Init instead. After the shared processing it
        /// recomputes m_maxTriggers, for example 100000 / (200 Hz × 5 s) = 100. In timespan mode it
        /// also refreshes the derived count.
        /// </summary>
        private void acquireNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.ProcessAcquireTimespanValueChanged(sender);

            m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));

            if (m_StopCondition == EStopCondition.eTimespan)
                triggerCountNumericUpDown.Value = TimespanTriggerCount;
        }

        /// <summary>
        /// Resets the timeout colour and reruns the value-changed processing, so the repaint
        /// happens as soon as the spinner is clicked.
        /// </summary>
        private void timeoutNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            m_TimeoutColor = m_UserColor;
            this.timeoutNumericUpDown_ValueChanged(sender, e);
        }

        private void timeoutNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;

            ValidateTimeoutEdit(nud, e);
        }

        private void timeoutNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            ProcessTimeoutEdit(nud);
        }

        /// <summary>
        /// Skipped while Init is loading values. Unused time is recomputed only for a positive stop
        /// timespan, and in timespan mode the derived trigger count is refreshed as well.
        /// </summary>
        private void timeoutNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!m_Initializing)
            {
                ProcessTimeoutValueChanged();

                if (StopConditionTimespan.TotalSeconds > 0)
                {
                    UnusedTimeSpan = CalculateUnusedTimeSpan();

                    if (m_StopCondition == EStopCondition.eTimespan)
                    {
                        triggerCountNumericUpDown.Value = TimespanTriggerCount;
                    }
                }
            }
        }

        /// <summary>
        /// Wired to the scan rate box's TextChanged, so it runs on each edit. It stores the rate,
        /// validates it, refreshes the description and recomputes m_maxTriggers.
        /// </summary>
        private void scanRateNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ScanRate = (float)scanRateNumericTextBox.Value;
            ValidateScanRate(Convert.ToDecimal(ScanRate), true);
            ParseControlsIntoText();
            m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));
        }

        private void scanRateNumericUpDown_Leave(object sender, EventArgs e)
        {
            this.ProcessScanRateLeave();
        }

        /// <summary>
        /// Wired to the level box's TextChanged and reused by channelComboBox_SelectedIndexChanged.
        /// It writes the level into the selected channel, then refreshes the ranges before
        /// validating, so the level is checked against the current channel's scaled limits.
        /// </summary>
        private void triggerLevelNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Channel channel =  m_StripChart.ChannelGroup.GetChannel(channelComboBox.SelectedIndex);
            channel.TriggerLevel = Convert.ToSingle(triggerLevelTextBox.Value);
            m_TriggerLevel = channel.TriggerLevel;

            this.m_triggerLevelEditing = false;

            SetControlRanges();
            ValidateTriggerLevel(Convert.ToDecimal(channel.TriggerLevel), true);
            ParseControlsIntoText();
        }

        /// <summary>
        /// Marks the count as being edited and refreshes the description. Empty text and a lone "."
        /// are skipped.
        /// </summary>
        private void TriggerCountNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            triggerCountNumericUpDown.ForeColor = m_UserColor;

            if (triggerCountNumericUpDown.Text != string.Empty && triggerCountNumericUpDown.Text != ".")
            {
                m_triggerCountEditing = true;
                this.ParseControlsIntoText();
            }
        }

        private void TriggerCountNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            triggerCountNumericUpDown.ForeColor = m_UserColor;
        }

        #endregion //private EventHandlers

        #region Overridden Tab Selector Events

        /// <summary>
        /// Blocks tab changes while the editor's OK button is disabled, which keeps the user on the
        /// tab that holds the invalid entry.
        /// </summary>
        private void SettingTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (this.m_Editor.OKButton.Enabled == false)
                e.Cancel = true;
        }

        // tabPage1 = Scan tab
        // tabPage2 = Arm Condition tab
        // tabPage3 = Stop tab

        #endregion //Overridden Tab Selector Events
    }
}
