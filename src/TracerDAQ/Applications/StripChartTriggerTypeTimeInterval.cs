/*
 * A strip-chart trigger page that edits a time-interval trigger: scan rate, how long to acquire at
 * each trigger, the gap between triggers, when arming starts and the overall stop timespan. The
 * constructor seeds the inherited timespan properties from the designer defaults and hands its
 * controls to inherited reference fields, so inherited routines act on this page's spin boxes.
 * Init must run before the page is used. It clamps the scan rate, shrinks the acquire time to fit
 * the per-channel sample limit, writes the properties back into the boxes and wires the Leave and
 * seconds handlers. Event handlers rebuild TimeSpans from the boxes, validate them and call
 * ParseControlsIntoText, which shows the description for the selected tab. GetCurrentDlgSettings
 * does the final checks and derives TriggerCount, UnusedTimeSpan and ScanTimespan from the four
 * timespans and the scan rate.
 */
using System;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    public partial class StripChartTriggerTypeTimeInterval : StripChartTriggerPageControl
    {
        /// <summary>
        /// Strip chart being configured; supplies the data source and the range info whose
        /// maxScanRate bounds the scan-rate box.
        /// </summary>
        private StripChart m_StripChart;
        /// <summary>
        /// Backing store for IntervalTimespan; the inherited code reads it through the virtual
        /// property.
        /// </summary>
        private TimeSpan m_IntervalTimespan;
        /// <summary>
        /// Shown in the status label by ValidateIntervalTimespan and ValidateTimeout when a
        /// timespan is zero or below what the interval and trigger count need.
        /// </summary>
        private const string m_timespanTooSmallMsg = "The minimum timespan has been exceeded.";
        private const string m_timespanTooLargeMsg = "The maximum timespan has been exceeded.";
        private int m_ScanRateDecimals;
        private decimal m_ScanRateIncrement;

        /// <summary>
        /// InitializeComponent must run first, because every later line reads designer-created
        /// controls.
        /// </summary>
        public StripChartTriggerTypeTimeInterval(StripChart stripChart, StripChartForm ownerForm, StripChartTriggerConfigEditor editor)
        {
            InitializeComponent();
            m_StripChart = stripChart;
            m_OwnerForm = ownerForm;
            m_Editor = editor;
            // This page always stops on a trigger count, which GetCurrentDlgSettings derives from
            // the stop timespan divided by the interval.
            this.m_StopCondition = EStopCondition.eNumberOfTriggers;
            this.StartImmediately = startImmediateCheckBox.Checked;
            // With the designer defaults this yields 5 s to acquire, a 1 minute interval and a 1
            // hour stop timespan, since only the seconds, interval-minutes and timespan-hours
            // boxes start nonzero.
            this.AcquireTimespan = new TimeSpan(Convert.ToInt32(acquireDaysNumericUpDown.Value), Convert.ToInt32(acquireHoursNumericUpDown.Value), Convert.ToInt32(acquireMinutesNumericUpDown.Value), Convert.ToInt32(acquireSecondsNumericUpDown.Value));
            this.IntervalTimespan = new TimeSpan(Convert.ToInt32(intervalDaysNumericUpDown.Value), Convert.ToInt32(intervalHoursNumericUpDown.Value), Convert.ToInt32(intervalMinutesNumericUpDown.Value), Convert.ToInt32(intervalSecondsNumericUpDown.Value));
            this.StopConditionTimespan = new TimeSpan(Convert.ToInt32(timespanDaysNumericUpDown.Value), Convert.ToInt32(timespanHoursNumericUpDown.Value), Convert.ToInt32(timespanMinutesNumericUpDown.Value), Convert.ToInt32(timespanSecondsNumericUpDown.Value));
            this.scanRateNumericTextBox.PositiveOnly = true;
            // The decimal threshold is the smaller of 100 and the range's maximum scan rate; with
            // a maximum of 50 Hz it becomes 50.
            this.scanRateNumericTextBox.DecimalThreshold = Math.Min(100, (decimal)m_StripChart.GetRangeInfo().maxScanRate);
            this.scanRateNumericTextBox.NumberOfDecimals = 4;

            // Inherited helpers such as ProcessTimeoutValueChanged, the validation routines and
            // the acquire-edit handlers read these reference fields, so they must point at this
            // page's controls before any event fires.
            this.m_scanRateNumericTextBoxRef = this.scanRateNumericTextBox;
            this.m_acquireDaysNumericUpDownRef = this.acquireDaysNumericUpDown;
            this.m_acquireHoursNumericUpDownRef = this.acquireHoursNumericUpDown;
            this.m_acquireMinutesNumericUpDownRef = this.acquireMinutesNumericUpDown;
            this.m_acquireSecondsNumericUpDownRef = this.acquireSecondsNumericUpDown;
            this.m_startImmediateCheckBoxRef = this.startImmediateCheckBox;
            this.m_startDatePickerRef = this.startDatePicker;
            this.m_startTimePickerRef = this.startTimePicker;
            this.m_intervalDaysNumericUpDownRef = this.intervalDaysNumericUpDown;
            this.m_intervalHoursNumericUpDownRef = this.intervalHoursNumericUpDown;
            this.m_intervalMinutesNumericUpDownRef = this.intervalMinutesNumericUpDown;
            this.m_intervalSecondsNumericUpDownRef = this.intervalSecondsNumericUpDown;
            m_timeoutDaysNumericUpDownRef = timespanDaysNumericUpDown;
            m_timeoutHoursNumericUpDownRef = timespanHoursNumericUpDown;
            m_timeoutMinutesNumericUpDownRef = timespanMinutesNumericUpDown;
            m_timeoutSecondsNumericUpDownRef = timespanSecondsNumericUpDown;
        }

        /// <summary>
        /// Prepares the page each time it is shown; nothing happens unless the chart uses the
        /// internal data source.
        /// </summary>
        public void Init(ETriggerType triggerType)
        {
            // Selecting the first tab makes ParseControlsIntoText show the acquire description.
            settingsTabControl.SelectedIndex = 0;

            if (this.m_StripChart.DataSource == DataSource.Internal)
            {
                this.m_Editor.EnableControlsForValidation(true);
                // Records the seconds box's decimals and increment so Cancel can put them back
                // after the precision change further down.
                SaveDecimalPlacesAndIncrements();
                this.UpdateStatusLabel("", false);
                // Only the Professional edition may edit; other editions get all four group boxes
                // disabled, although the boxes below are still filled in.
                if (Instrument.m_edition == Edition.Professional)
                {
                    this.TriggerType = triggerType;

                    // A zero scan rate means none was set, so the default of 100 Hz is used.
                    if (this.ScanRate == 0)
                        this.ScanRate = 100;

                    // The box's maximum is opened up to Int32.MaxValue before the stored rate is
                    // assigned. SetControlRanges then lowers it to the range's maxScanRate, and
                    // the two checks below bring ScanRate into the box's range.
                    this.scanRateNumericTextBox.MaxValue = Int32.MaxValue;
                    this.scanRateNumericTextBox.Value = (decimal)this.ScanRate;
                    SetControlRanges();
                    if (this.ScanRate < (float)this.scanRateNumericTextBox.MinValue)
                        this.ScanRate = (float)this.scanRateNumericTextBox.MinValue;

                    if (this.ScanRate > (float)this.scanRateNumericTextBox.MaxValue)
                        this.ScanRate = (float)this.scanRateNumericTextBox.MaxValue;

                    int count;
                    try
                    {
                        // Samples per channel for a single acquisition, e.g. 100 Hz × 5 s = 500.
                        count = Convert.ToInt32(this.ScanRate * this.AcquireTimespan.TotalSeconds);
                    }
                    catch (Exception)
                    {
                        // Convert.ToInt32 throws when the product exceeds the int range; the
                        // largest int is used so the limit check below still shrinks the acquire
                        // time.
                        count = Int32.MaxValue;
                    }

                    // An acquisition that would exceed the owner's per-channel sample limit is cut
                    // to whole seconds, e.g. a limit of 1,000,000 at 3000 Hz gives 333.33, rounded
                    // to 333 s.
                    if (count > this.m_OwnerForm.m_MaxSamplesPerChannel)
                        this.AcquireTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(this.m_OwnerForm.m_MaxSamplesPerChannel / this.ScanRate));

                    this.startImmediateCheckBox.Checked = this.StartImmediately;
                    ParseControlsIntoText();
                }
                else
                {
                    this.scanRateGroupBox.Enabled = false;
                    this.intervalSetupGroupBox.Enabled = false;
                    this.armConditionGroupBox.Enabled = false;
                    this.timespanGroupBox.Enabled = false;
                }

                this.m_AcquireColor = m_UserColor;

                // Several assignments below change the acquire boxes programmatically; the flag
                // stays false until all four hold the new values.
                m_acquireNumericUpDownsInitialized = false; //ignore Seconds ValueChanged event
                // Seconds carry the millisecond part as a fraction, so 5 s 250 ms is written as
                // 5.25.
                this.acquireSecondsNumericUpDown.Value = this.AcquireTimespan.Seconds + (decimal)this.AcquireTimespan.Milliseconds / 1000;
                this.acquireMinutesNumericUpDown.Value = this.AcquireTimespan.Minutes;
                this.acquireHoursNumericUpDown.Value = this.AcquireTimespan.Hours;
                this.acquireDaysNumericUpDown.Value = this.AcquireTimespan.Days;
                int precision = 0;
                // Precision is the number of fractional digits in the milliseconds: 250 ms gives
                // 0.25, whose text "0.25" has length 4, so 2 decimal places.
                if (this.AcquireTimespan.Milliseconds > 0)
                {
                    float milliseconds = (float)this.AcquireTimespan.Milliseconds / 1000;
                    precision = (int)milliseconds.ToString().Length - 2;
                }
                this.acquireSecondsNumericUpDown.DecimalPlaces = precision;

                // The spin step follows the precision, e.g. 2 decimal places gives 0.01, and whole
                // seconds give 1.
                this.acquireSecondsNumericUpDown.Increment = (decimal)(1.0 / Math.Pow(10.0F, (double)precision));
                m_acquireNumericUpDownsInitialized = true;
                // Colours are reset to the user colour before each group is rewritten, so an
                // earlier error colour does not persist into a fresh session.
                this.m_IntervalColor = m_UserColor;
                SetIntervalTimespan(this.IntervalTimespan);
                this.m_TimeoutColor = m_UserColor;
                SetTimeoutTimespan(this.StopConditionTimespan);

                // These handlers are attached in code rather than in the designer; the seconds box
                // has its own handlers here, while the other boxes share
                // ProcessGenericUpDownLeave.
                this.acquireSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyDown);
                this.acquireSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyUp);
                this.acquireSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(AcquireSecondsUpDown_MouseDown);
                this.acquireSecondsNumericUpDown.ValueChanged += new System.EventHandler(AcquireSecondsUpDown_ValueChanged);
                this.acquireSecondsNumericUpDown.Leave += new System.EventHandler(AcquireSecondsUpDown_Leave);
                this.acquireDaysNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.acquireHoursNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.acquireMinutesNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.intervalDaysNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.intervalHoursNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.intervalMinutesNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.intervalSecondsNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.timespanDaysNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.timespanHoursNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.timespanMinutesNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);
                this.timespanSecondsNumericUpDown.Leave += new System.EventHandler(ProcessGenericUpDownLeave);

                // Balloon tooltips follow the owner form's ShowToolTips setting.
                this.timeOfDayTriggerToolTip.Active = m_OwnerForm.ShowToolTips;
            }
        }

        /// <summary>
        /// The date and time pickers only matter when arming is delayed, so they are enabled only
        /// while the checkbox is clear.
        /// </summary>
        private void startImmediateCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (startImmediateCheckBox.Checked)
            {
                startDatePicker.Enabled = false;
                startTimePicker.Enabled = false;
            }
            else
            {
                startDatePicker.Enabled = true;
                startTimePicker.Enabled = true;
            }

            ParseControlsIntoText();
        }

        /// <summary>
        /// Only a zero interval is rejected: that sets m_timeSpanTooShort, shows the too-small
        /// message and keeps editor controls disabled. Any nonzero interval clears the status line
        /// and re-enables them.
        /// </summary>
        protected virtual void ValidateIntervalTimespan(TimeSpan value, bool displayMsgIfEqual)
        {
            m_Editor.EnableControlsForValidation(false);
            // Both flags are cleared first so a result from an earlier check does not survive this
            // one.
            m_timeSpanTooLong = m_timeSpanTooShort = false;
            double timeSpanMilliseconds = this.IntervalTimespan.TotalSeconds;
            if (timeSpanMilliseconds == 0.0)
            {
                UpdateStatusLabel(m_timespanTooSmallMsg, true);
                m_timeSpanTooShort = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }
            else
            {
                this.UpdateStatusLabel("", false);
                m_Editor.EnableControlsForValidation(true);
            }
        }

        /// <summary>
        /// All four acquire boxes share this handler; the inherited
        /// ProcessAcquireTimespanValueChanged works out which one changed from the sender.
        /// </summary>
        private void acquireNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ProcessAcquireTimespanValueChanged(sender);
        }

        /// <summary>
        /// Shared ValueChanged handler for all four interval boxes. It rebuilds IntervalTimespan
        /// from their committed values, validates it, refreshes UnusedTimeSpan and the description.
        /// </summary>
        private void intervalDaysNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            IntervalTimespan = new TimeSpan(
                Convert.ToInt32(this.intervalDaysNumericUpDown.Value),
                Convert.ToInt32(this.intervalHoursNumericUpDown.Value),
                Convert.ToInt32(this.intervalMinutesNumericUpDown.Value),
                Convert.ToInt32(this.intervalSecondsNumericUpDown.Value));
            this.m_intervalEditing = false; //use spin control values when parsing controls
            ValidateIntervalTimespan(AcquireTimespan, true);
            if (IntervalTimespan.TotalSeconds > 0)
            {
                //UnusedTimeSpan is used to adjust the stop condition timespan so it spans acquisition
                //times properly.  IntervalTimespan is used to determine this timespan.  So
                //we need to make this calc after IntervalTimespan is set
                UnusedTimeSpan = CalculateUnusedTimeSpan();
            }
            ParseControlsIntoText();
        }

        /// <summary>
        /// Key handling for the acquire boxes is inherited: KeyDown filters the key and KeyUp
        /// applies the edited text.
        /// </summary>
        private void acquireNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;
            ValidateAcquireTimespanEdit(numericUpDown, e);
        }

        private void acquireNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;
            ProcessAcquireTimespanEdit(numericUpDown);
        }

        /// <summary>
        /// Clicking an acquire box clears any error colour and rewrites the boxes from
        /// AcquireTimespan.
        /// </summary>
        private void acquireNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            m_AcquireColor = m_UserColor;
            SetAcquireTimespan(this.AcquireTimespan);
        }

        private void intervalNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            m_IntervalColor = m_UserColor;
            SetIntervalTimespan(this.IntervalTimespan);
        }

        /// <summary>
        /// Only digits, keypad digits, Delete, Backspace, Left, Right, Home and End reach interval
        /// boxes. Every other key, including minus, decimal point and the Up and Down arrows, is
        /// suppressed, so intervals stay whole, non-negative numbers.
        /// </summary>
        private void IntervalNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;

            if (((keyCode >= Keys.D0) && (keyCode <= Keys.D9)) ||  //digits
                 ((keyCode >= Keys.NumPad0) && (keyCode <= Keys.NumPad9)) ||  //numeric pad
                 (keyCode == Keys.Delete) ||                    //delete
                 (keyCode == Keys.Back) ||                      //backspace
                 (keyCode == Keys.Left) ||                      //left arrow
                 (keyCode == Keys.Right) ||                     //right arrow
                 (keyCode == Keys.Home) ||                      //home
                 (keyCode == Keys.End))
            {
                //empty NumericUpDown textBoxes have 0.  don't want that if someone starts typing a number
                NumericUpDown nud = sender as NumericUpDown;
                // Without this, typing 5 into a box showing 0 would produce "05" or "50" depending
                // on caret position.
                if (nud.Value == 0)
                {
                    nud.Text = string.Empty;
                }
                e.SuppressKeyPress = false;
            }
            else
                e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Applies a typed interval value as soon as the key is released, before the box commits
        /// its Value.
        /// </summary>
        private void intervalNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;

            if ((sender != null) && (numericUpDown.Text != string.Empty))
            {
                // Math.Round uses banker's rounding, so this only matters for text without a
                // fractional part, which the KeyDown filter already ensures.
                decimal val = Math.Round(Convert.ToDecimal(numericUpDown.Text), 0);
                // A typed value outside the box's range, e.g. 75 in the minutes box whose maximum
                // is 59, is discarded and the box text reverts to its last committed Value.
                if ((val >= numericUpDown.Minimum) && (val <= numericUpDown.Maximum))
                {
                    this.m_IntervalColor = m_UserColor;
                    // The flag makes ShowAcquireDescription read the interval boxes' Text, since
                    // their Value lags behind what was typed.
                    this.m_intervalEditing = true; //use values in text box when parsing controls and validating
                    this.IntervalTimespan = new TimeSpan(
                        Convert.ToInt32(this.m_intervalDaysNumericUpDownRef.Text),
                        Convert.ToInt32(this.m_intervalHoursNumericUpDownRef.Text),
                        Convert.ToInt32(this.m_intervalMinutesNumericUpDownRef.Text),
                        Convert.ToInt32(this.m_intervalSecondsNumericUpDownRef.Text));
                    // Writing the timespan back commits the typed text into each box's Value,
                    // clamped to its range.
                    SetIntervalTimespan(this.IntervalTimespan);
                    ParseControlsIntoText();
                }
                else
                    numericUpDown.Text = numericUpDown.Value.ToString();
            }
        }

        /// <summary>
        /// Only the colour field changes here; the boxes' ForeColor follows when SetTimeoutTimespan
        /// next applies it.
        /// </summary>
        private void timeoutNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (((Control)sender).Controls[1].Bounds.Contains(e.X, e.Y))    //if up or down indicator gets clicked with mouse, set color back to normal
                m_TimeoutColor = m_UserColor;
        }

        private void timeoutNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;
            ValidateTimeoutEdit(numericUpDown, e);
        }

        private void timeoutNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;
            ProcessTimeoutEdit(numericUpDown);
        }

        /// <summary>
        /// Wired to the scan-rate box's TextChanged, so every keystroke stores the rate as a float,
        /// validates it and refreshes the description.
        /// </summary>
        private void scanRateNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.ScanRate = (float)this.scanRateNumericTextBox.Value;
            ValidateScanRate(Convert.ToDecimal(this.ScanRate), true);
            ParseControlsIntoText();
        }

        /// <summary>
        /// Shared by all four stop-timespan boxes.
        /// </summary>
        private void timeoutNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ProcessTimeoutValueChanged();

            //UnusedTimeSpan is used to adjust the stop condition timespan so it spans acquisition
            //times properly.  TriggerCount must be calculated from StopConditionTimespan and
            //IntervalTimespan before calcuating this value.  TriggerCount is calculated whenever
            //the user edits the stop condition control
            if (this.StopConditionTimeout > 0)
                UnusedTimeSpan = CalculateUnusedTimeSpan();
        }

        private void scanRateNumericUpDown_Leave(object sender, EventArgs e)
        {
            ProcessScanRateLeave();
        }

        /// <summary>
        /// Wired to both start pickers; their values are only read in GetCurrentDlgSettings, so
        /// here only the description is refreshed.
        /// </summary>
        private void channelComboBox_ValueChanged(object sender, EventArgs e)
        {
            ParseControlsIntoText();
        }

        #region Properties

        /// <summary>
        /// This is the actual timespan that will be acquired to satisfy the stop condition timespan.  It is the stop condition timespan minus
        /// the timespan of the last interval.  The actual timespan will actually span the timespan by starting the arm conditions at the
        /// appropriate point within the last interval.  This is for aesthetics as well as functionality.
        /// </summary>
        public virtual TimeSpan DisplayableStopConditionTimespan
        {
            // Worked example: a 1 hour stop, 25 minute interval and 5 s acquire give an unused
            // span of 595 s, so the result is 3600 − 595 + 5 = 3010 s, or 50 min 10 s.
            get
            {
                TimeSpan timespan = this.StopConditionTimespan;
                TimeSpan ts = CalculateUnusedTimeSpan();

                if (ts.TotalSeconds != 0)
                {
                    timespan = timespan.Subtract(ts);
                    timespan = timespan.Add(AcquireTimespan);
                }
                else if (TriggerCount > 1)
                { //sometimes with interval timespan of 1 hour and timespan of 1 hour, we have to trigger twice instead of just once
                    // E.g. a 1 hour stop with a 1 hour interval leaves no unused span, so with
                    // more than one trigger the result becomes 1:00:05 for a 5 s acquire.
                    timespan = timespan.Add(AcquireTimespan);
                }
                return timespan;
            }
        }

        public virtual TimeSpan IntervalTimespan
        {
            get
            {
                return m_IntervalTimespan;
            }
            set
            {
                m_IntervalTimespan = value;
            }
        }

        public StripChart StripChart
        {
            get
            {
                return m_StripChart;
            }
        }
        #endregion

        /// <summary>
        /// Reads every control into the inherited properties and checks them in order: acquire,
        /// interval, interval against acquire, stop timespan, sample limit. The first failure
        /// recolours the offending boxes, shows a message when showErrors is set and returns false.
        /// Passing the checks also sets TriggerCount, UnusedTimeSpan and ScanTimespan.
        /// </summary>
        public override bool GetCurrentDlgSettings(bool showErrors)
        {
            this.StartImmediately = startImmediateCheckBox.Checked;
            this.ScanRate = (float)this.scanRateNumericTextBox.Value;
            // A delayed start joins the date picker's date with the time picker's clock time, to
            // whole seconds.
            if (this.StartImmediately)
                this.ScanStartTime = System.DateTime.Now;
            else
                this.ScanStartTime = new DateTime(startDatePicker.Value.Year,
                    startDatePicker.Value.Month,
                    startDatePicker.Value.Day,
                    startTimePicker.Value.Hour,
                    startTimePicker.Value.Minute,
                    startTimePicker.Value.Second);

            decimal secondsAndMilliseconds = this.acquireSecondsNumericUpDown.Value;
            // The fractional seconds become milliseconds, e.g. 2.5 gives 500 ms; any digits past
            // milliseconds are truncated.
            int milliseconds = (int)(1000 * (secondsAndMilliseconds - (int)(secondsAndMilliseconds)));
            this.AcquireTimespan = new System.TimeSpan((int)this.acquireDaysNumericUpDown.Value, (int)this.acquireHoursNumericUpDown.Value,
                (int)this.acquireMinutesNumericUpDown.Value, (int)this.acquireSecondsNumericUpDown.Value, milliseconds);
            if (this.AcquireTimespan.TotalSeconds <= 0)
            {
                this.m_AcquireColor = m_ErrorColor;
                this.SetAcquireTimespan(this.AcquireTimespan);
                if (showErrors)
                {
                    ErrorMsg = "The time specified for acquiring data for each interval must be greater than zero";
                    System.Windows.Forms.MessageBox.Show(ErrorMsg, "Configuration Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return (false);
            }

            this.IntervalTimespan = new System.TimeSpan(Convert.ToInt32(this.intervalDaysNumericUpDown.Value), Convert.ToInt32(this.intervalHoursNumericUpDown.Value),
                Convert.ToInt32(this.intervalMinutesNumericUpDown.Value), Convert.ToInt32(this.intervalSecondsNumericUpDown.Value));
            if (this.IntervalTimespan.TotalSeconds <= 0)
            {
                this.m_IntervalColor = m_ErrorColor;
                this.SetIntervalTimespan(this.IntervalTimespan);
                if (showErrors)
                {
                    ErrorMsg = "The time specified for each interval must be greater than zero";
                    System.Windows.Forms.MessageBox.Show(ErrorMsg, "Configuration Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return (false);
            }

            // An acquisition may not outlast its interval, so for example a 5 s acquire with a 3 s
            // interval is refused.
            if (this.IntervalTimespan.TotalSeconds < this.AcquireTimespan.TotalSeconds)
            {
                this.m_IntervalColor = m_ErrorColor;
                this.SetIntervalTimespan(this.IntervalTimespan);
                if (showErrors)
                {
                    ErrorMsg = "The time specified for each interval must be greater than or equal to the acquire timespan";
                    System.Windows.Forms.MessageBox.Show(ErrorMsg, "Configuration Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return (false);
            }

            this.StopConditionTimespan = new System.TimeSpan(Convert.ToInt32(this.timespanDaysNumericUpDown.Value), Convert.ToInt32(this.timespanHoursNumericUpDown.Value),
                Convert.ToInt32(this.timespanMinutesNumericUpDown.Value), Convert.ToInt32(this.timespanSecondsNumericUpDown.Value));
            if (this.StopConditionTimespan.TotalSeconds <= 0)
            {
                this.m_TimeoutColor = m_ErrorColor;
                this.SetTimeoutTimespan(this.StopConditionTimespan);
                if (showErrors)
                {
                    ErrorMsg = "The time specified for the stop condition must be greater than zero";
                    System.Windows.Forms.MessageBox.Show(ErrorMsg, "Configuration Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return (false);
            }

            // Convert.ToInt32 rounds to nearest with ties to even. A 1 hour stop with a 25 minute
            // interval gives 2.4, so 2; a 20 s stop with a 1 minute interval gives 0, raised to 1
            // below.
            TriggerCount = Convert.ToInt32(this.StopConditionTimespan.TotalSeconds / this.IntervalTimespan.TotalSeconds);   //temporarily set this variable
            if (TriggerCount == 0)
                TriggerCount += 1;

            // E.g. a 1 hour stop with a 1 minute interval gives 60 intervals plus the trigger at
            // the start, 61 in all.
            TriggerCount += 1;    //include the first trigger

            // Total samples per channel over all triggers, e.g. 61 × 100 Hz × 5 s = 30,500.
            int sampleCount = (int)(this.TriggerCount * this.ScanRate * this.AcquireTimespan.TotalSeconds);
            bool triggerCountAdjusted = false;
            // Each pass drops one trigger and shortens the stop timespan by one interval. With a
            // 10,000 limit, a 1 minute interval, 100 Hz and 5 s, 41 passes leave 20 triggers and a
            // 19 minute stop.
            while (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
            {
                this.TriggerCount -= 1;
                sampleCount = (int)(this.TriggerCount * this.ScanRate * this.AcquireTimespan.TotalSeconds);
                int unusedSeconds = (int)(this.StopConditionTimespan.TotalSeconds - this.IntervalTimespan.TotalSeconds);
                if (unusedSeconds > 0)
                {
                    // The notice appears at most once per call, after the first shortening; later
                    // passes stay silent.
                    if (showErrors && !triggerCountAdjusted)
                    {
                        string message = "Based on the specified scan rate and acquire timespan, only one trigger will occur.";
                        message += System.Environment.NewLine;
                        message += "The interval timespan and timespan will be adjusted to the total acquire time.";
                        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    triggerCountAdjusted = true;
                    this.StopConditionTimespan = new System.TimeSpan(0, 0, unusedSeconds);
                }
                // Once the stop timespan is shorter than one interval, the interval is cut to
                // match it, in whole seconds.
                if (this.StopConditionTimespan.TotalSeconds < this.IntervalTimespan.TotalSeconds)
                {
                    if (showErrors && !triggerCountAdjusted)
                    {
                        string message = "Based on the specified scan rate and acquire timespan, only one trigger will occur.";
                        message += System.Environment.NewLine;
                        message += "The interval timespan will be adjusted to the total acquire time.";
                        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    this.IntervalTimespan = new System.TimeSpan(0, 0, (int)this.StopConditionTimespan.TotalSeconds);
                }
            }
            // Recomputed after the loop because the stop and interval timespans may have been
            // shortened.
            this.UnusedTimeSpan = CalculateUnusedTimeSpan();

            System.TimeSpan minTimespan = new System.TimeSpan();
            minTimespan = this.AcquireTimespan;

            // Time spent acquiring across all triggers, e.g. 20 triggers × 5 s = 100 s.
            double totalSeconds = this.AcquireTimespan.TotalSeconds * this.TriggerCount;
            milliseconds = (int)(1000 * (totalSeconds - (int)(totalSeconds)));
            this.ScanTimespan = new System.TimeSpan(0, 0, 0, (int)totalSeconds, milliseconds);

            // These checks run only when errors are shown; a silent call that got this far returns
            // true.
            if (showErrors)
            {
                // E.g. a 16 s stop, 10 s interval and 10 s acquire round to 2 intervals, giving 3
                // triggers and 30 s of acquisition. Since 16 + 10 < 30, 30 s is offered as the
                // timespan.
                if ((this.StopConditionTimespan + minTimespan) < this.ScanTimespan)
                    return ShowTimespanTooShortErrorMessage(this.ScanTimespan);
                else if (this.StopConditionTimespan.TotalSeconds < this.IntervalTimespan.TotalSeconds)
                {
                    //check to see if multple triggers are necessary
                    sampleCount = (int)(this.TriggerCount * this.ScanRate * (this.IntervalTimespan.TotalSeconds / this.AcquireTimespan.TotalSeconds));
                    // Here the sample count uses the ratio of interval to acquire time instead of
                    // the acquire time alone, and may drop one trigger before the interval is
                    // offered as the minimum.
                    if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
                        this.TriggerCount -= 1;
                    return ShowTimespanTooShortErrorMessage(this.IntervalTimespan);
                }
                else if (this.StopConditionTimespan.TotalSeconds < this.AcquireTimespan.TotalSeconds)
                    return ShowTimespanTooShortErrorMessage(this.ScanTimespan);
                else if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
                {
                    // The longest allowed timespan, in whole seconds, is the sample limit divided
                    // by the samples taken per second across all triggers.
                    System.TimeSpan maxTimespan = new TimeSpan(0, 0, (int)(m_OwnerForm.m_MaxSamplesPerChannel / (this.ScanRate * this.TriggerCount)));
                    return ShowTimespanTooLongErrorMessage(maxTimespan);
                }
            }

            return (true);
        }

        /// <summary>
        /// Recomputes the stop timespan from the committed box values and checks it against the
        /// acquisition time the triggers need.
        /// </summary>
        protected override void ProcessTimeoutValueChanged()
        {
            this.StopConditionTimespan = new TimeSpan(Convert.ToInt32(this.m_timeoutDaysNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutHoursNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutMinutesNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutSecondsNumericUpDownRef.Value));
            // Unlike GetCurrentDlgSettings, this count truncates and adds no first trigger: a 1
            // hour stop with a 25 minute interval gives 2.
            TriggerCount = (int)(this.StopConditionTimespan.TotalSeconds / this.IntervalTimespan.TotalSeconds);   //temporarily set this variable
            TimeSpan minTimespan = new System.TimeSpan();
            // Minimum timespan is one acquire time per trigger, e.g. 2 × 5 s = 10 s.
            for (int i = 0; i < TriggerCount; i++)
                minTimespan = minTimespan + this.AcquireTimespan;

            // Rewriting the boxes applies the current timeout colour before validation may mark
            // them.
            SetTimeoutTimespan(this.StopConditionTimespan);
            ValidateTimespan(minTimespan, true);
        }

        /// <summary>
        /// Returns the tail of the stop timespan that no whole interval covers, less one acquire
        /// time, never below zero. E.g. 3600 s stop, 1500 s interval, 5 s acquire: 3600 − 3000 − 5
        /// = 595 s, returned as 0 d 0 h 9 m 55 s. A zero interval returns zero, and fractional
        /// seconds are dropped.
        /// </summary>
        protected override TimeSpan CalculateUnusedTimeSpan()
        {
            double minute = 60;
            double hour = minute * 60;
            double day = hour * 24;

            double remainingSeconds = this.StopConditionTimespan.TotalSeconds;
            double intervalSeconds = this.IntervalTimespan.TotalSeconds;

            if (intervalSeconds > 0)
            {
                remainingSeconds = Math.Max(0, remainingSeconds - (intervalSeconds * Math.Floor(remainingSeconds / intervalSeconds)) - this.AcquireTimespan.TotalSeconds);
            }
            else
            {
                remainingSeconds = 0;
            }

            int days = (int)(remainingSeconds / day);
            remainingSeconds -= (days * day);
            int hours = (int)(remainingSeconds / hour);
            remainingSeconds -= (hours * hour);
            int minutes = (int)(remainingSeconds / minute);
            remainingSeconds -= (minutes * minute);
            int seconds = (int)remainingSeconds;

            return new TimeSpan(days, hours, minutes, seconds);
        }

        /// <summary>
        /// Each box gets the colour chosen by the caller, then its component clamped to its own
        /// range, e.g. 1000 days becomes 999. Seconds keep milliseconds as a fraction, so 2 s 500
        /// ms writes 2.5.
        /// </summary>
        protected override void SetAcquireTimespan(TimeSpan timespan)
        {
            this.acquireDaysNumericUpDown.ForeColor = this.m_AcquireColor;
            this.acquireHoursNumericUpDown.ForeColor = this.m_AcquireColor;
            this.acquireMinutesNumericUpDown.ForeColor = this.m_AcquireColor;
            this.acquireSecondsNumericUpDown.ForeColor = this.m_AcquireColor;

            this.acquireDaysNumericUpDown.Value = Math.Max(this.acquireDaysNumericUpDown.Minimum, Math.Min(this.acquireDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            this.acquireHoursNumericUpDown.Value = Math.Max(this.acquireHoursNumericUpDown.Minimum, Math.Min(this.acquireHoursNumericUpDown.Maximum, (decimal)timespan.Hours));
            this.acquireMinutesNumericUpDown.Value = Math.Max(this.acquireMinutesNumericUpDown.Minimum, Math.Min(this.acquireMinutesNumericUpDown.Maximum, (decimal)timespan.Minutes));
            this.acquireSecondsNumericUpDown.Value = Math.Max(this.acquireSecondsNumericUpDown.Minimum, Math.Min(this.acquireSecondsNumericUpDown.Maximum, (decimal)timespan.Seconds + (decimal)timespan.Milliseconds / 1000));
        }

        /// <summary>
        /// Each assignment that changes a box raises the shared interval ValueChanged handler,
        /// which rebuilds IntervalTimespan from all four boxes. By the last change every box
        /// already holds its new value. Milliseconds are dropped because these boxes take whole
        /// seconds.
        /// </summary>
        protected override void SetIntervalTimespan(TimeSpan timespan)
        {
            this.intervalDaysNumericUpDown.ForeColor = this.m_IntervalColor;
            this.intervalHoursNumericUpDown.ForeColor = this.m_IntervalColor;
            this.intervalMinutesNumericUpDown.ForeColor = this.m_IntervalColor;
            this.intervalSecondsNumericUpDown.ForeColor = this.m_IntervalColor;

            this.intervalDaysNumericUpDown.Value = Math.Max(this.intervalDaysNumericUpDown.Minimum, Math.Min(this.intervalDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            this.intervalHoursNumericUpDown.Value = Math.Max(this.intervalHoursNumericUpDown.Minimum, Math.Min(this.intervalHoursNumericUpDown.Maximum, (decimal)timespan.Hours));
            this.intervalMinutesNumericUpDown.Value = Math.Max(this.intervalMinutesNumericUpDown.Minimum, Math.Min(this.intervalMinutesNumericUpDown.Maximum, (decimal)timespan.Minutes));
            this.intervalSecondsNumericUpDown.Value = Math.Max(this.intervalSecondsNumericUpDown.Minimum, Math.Min(this.intervalSecondsNumericUpDown.Maximum, (decimal)timespan.Seconds));
        }

        /// <summary>
        /// Same pattern for the stop-timespan boxes; a changed value raises
        /// timeoutNumericUpDown_ValueChanged, which recomputes TriggerCount.
        /// </summary>
        protected override void SetTimeoutTimespan(TimeSpan timespan)
        {
            this.timespanDaysNumericUpDown.ForeColor = this.m_TimeoutColor;
            this.timespanHoursNumericUpDown.ForeColor = this.m_TimeoutColor;
            this.timespanMinutesNumericUpDown.ForeColor = this.m_TimeoutColor;
            this.timespanSecondsNumericUpDown.ForeColor = this.m_TimeoutColor;

            this.timespanDaysNumericUpDown.Value = Math.Max(this.timespanDaysNumericUpDown.Minimum, Math.Min(this.timespanDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            this.timespanHoursNumericUpDown.Value = Math.Max(this.timespanHoursNumericUpDown.Minimum, Math.Min(this.timespanHoursNumericUpDown.Maximum, (decimal)timespan.Hours));
            this.timespanMinutesNumericUpDown.Value = Math.Max(this.timespanMinutesNumericUpDown.Minimum, Math.Min(this.timespanMinutesNumericUpDown.Maximum, (decimal)timespan.Minutes));
            this.timespanSecondsNumericUpDown.Value = Math.Max(this.timespanSecondsNumericUpDown.Minimum, Math.Min(this.timespanSecondsNumericUpDown.Maximum, (decimal)timespan.Seconds));
        }

        public override string TriggerTypeName()
        {
            return ("Time Interval");
        }

        /// <summary>
        /// Undoes the decimal places and increment that Init set on the acquire-seconds box.
        /// </summary>
        public override void Cancel()
        {
            RestoreDecimalPlacesAndIncrements();
        }

        #region Helper Methods

        /// <summary>
        /// Lists only the nonzero day, hour, minute and second parts of the suggested timespan and
        /// asks whether to apply it. Yes writes it into the stop boxes in the user colour. No keeps
        /// the boxes' values in the error colour, switches to the Timespan tab and revalidates.
        /// Either way it returns false, so the settings are not accepted on this pass.
        /// </summary>
        protected override bool ShowTimespanTooShortErrorMessage(TimeSpan timespan)
        {
            int[] ts = { timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds };

            this.ErrorMsg = "The timespan is too short for the specified scan rate, acquisition time and interval timespan.";
            this.ErrorMsg += System.Environment.NewLine;
            this.ErrorMsg += "The timespan should be set to the following or longer.";
            this.ErrorMsg += System.Environment.NewLine;
            //trim leading 0's
            if (ts[0] > 0)
                this.ErrorMsg += GetDaysString(ts);
            if (ts[1] > 0)
                this.ErrorMsg += GetHoursString(ts);
            if (ts[2] > 0)
                this.ErrorMsg += GetMinutesString(ts);
            if (ts[3] > 0)
                this.ErrorMsg += GetSecondsString(ts);

            this.ErrorMsg += ".";
            this.ErrorMsg += System.Environment.NewLine;
            this.ErrorMsg += System.Environment.NewLine;
            this.ErrorMsg += "Would you like to set the total timespan to this value?";
            System.Windows.Forms.DialogResult ans = System.Windows.Forms.MessageBox.Show(this.ErrorMsg, "Configuration Error", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error);

            if (ans == System.Windows.Forms.DialogResult.Yes)
            {
                m_TimeoutColor = m_UserColor;
                SetTimeoutTimespan(timespan);
            }
            else
            {
                TimeSpan currentTimespan = new TimeSpan(Convert.ToInt32(this.m_timeoutDaysNumericUpDownRef.Value),
                    Convert.ToInt32(this.m_timeoutHoursNumericUpDownRef.Value),
                    Convert.ToInt32(this.m_timeoutMinutesNumericUpDownRef.Value),
                    Convert.ToInt32(this.m_timeoutSecondsNumericUpDownRef.Value));

                m_TimeoutColor = m_ErrorColor;
                SetTimeoutTimespan(currentTimespan);
                this.settingsTabControl.SelectedIndex = 2;
                ProcessTimeoutValueChanged();
            }
            // The inherited tab-control reference, when set, is switched to the same Timespan tab.
            if (this.m_settingsTabControlRef != null)
                this.m_settingsTabControlRef.SelectedIndex = 2;

            return (false);
        }

        /// <summary>
        /// Tells the user to shorten the timespan or interval, then rewrites the stop boxes with
        /// their own values in the error colour so they stand out, and returns false.
        /// </summary>
        protected virtual bool ShowTimespanTooLongErrorMessage(TimeSpan timespan)
        {
            int days = timespan.Days;
            int hours = timespan.Hours;
            int minutes = timespan.Minutes;
            int seconds = timespan.Seconds;

            this.ErrorMsg = "The timespan is too long for the specified scan rate and acquisition timespan.";
            this.ErrorMsg += System.Environment.NewLine;
            this.ErrorMsg += "You will need to decrease the timespan and/or the interval time.";
            this.ErrorMsg += System.Environment.NewLine;

            MessageBox.Show(this.ErrorMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            //set the timespan back to is previous value
            TimeSpan currentTimespan = new TimeSpan(Convert.ToInt32(this.m_timeoutDaysNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutHoursNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutMinutesNumericUpDownRef.Value),
                Convert.ToInt32(this.m_timeoutSecondsNumericUpDownRef.Value));
            m_TimeoutColor = m_ErrorColor;
            SetTimeoutTimespan(currentTimespan);

            //show the user the control with the error
            if (this.m_settingsTabControlRef != null)
                this.m_settingsTabControlRef.SelectedIndex = 2;

            return (false);
        }

        /// <summary>
        /// Builds the text shown when the stop timespan covers a single interval, listing only the
        /// nonzero parts of the given timespan.
        /// </summary>
        protected override string GetMinimumTimeoutAsString(TimeSpan minTimout)
        {
            string msg = string.Empty;

            decimal[] ts = { minTimout.Days, minTimout.Hours, minTimout.Minutes, minTimout.Seconds };
            msg = "For the specified interval timespan the minimum timeout timepsan is";
            msg += System.Environment.NewLine;

            if (ts[0] != 0)
                msg += GetDaysString(ts);
            if (ts[1] != 0)
                msg += GetHoursString(ts);
            if (ts[2] != 0)
                msg += GetMinutesString(ts);
            if (ts[3] != 0)
                msg += GetSecondsString(ts);

            msg += ".";

            return (msg);
        }
        #endregion

        #region "Private (Helper) Methods"
        /// <summary>
        /// The scan-rate box's upper limit is taken from the chart's current range info.
        /// </summary>
        void SetControlRanges()
        {
            RangeInfo rangeInfo = this.m_StripChart.GetRangeInfo();

            this.scanRateNumericTextBox.MaxValue = (decimal)rangeInfo.maxScanRate;
        }

        /// <summary>
        /// Refreshes the editor's description for the selected tab: acquire details for Scan, arm
        /// details for Arm, stop details for Timespan.
        /// </summary>
        public override void ParseControlsIntoText()
        {
            float scanRate;
            decimal totalSeconds;
            if (!ScanRateOkToParse(out totalSeconds, out scanRate))
                return;   //don't bother until a range set is selected

            // The parsed total seconds are split into whole seconds and milliseconds, e.g. 2.75
            // gives 2 s and 750 ms.
            int milliseconds = (int)(1000 * (totalSeconds - (int)(totalSeconds)));
            System.TimeSpan acquireTimespan = new System.TimeSpan(0, 0, 0, (int)totalSeconds, milliseconds);


            if (this.settingsTabControl.SelectedIndex == 0)
                ShowAcquireDescription(acquireTimespan, scanRate);
            else if (this.settingsTabControl.SelectedIndex == 1)
                ShowTriggerArmDescription();
            else if (this.settingsTabControl.SelectedIndex == 2)
                ShowStopConditionDescription();
        }

        /// <summary>
        /// Describes the rate, acquire time, samples per channel and interval when the OK button is
        /// enabled. Otherwise it shows the minimum timespan when the sample count is zero and the
        /// maximum when it isn't.
        /// </summary>
        protected void ShowAcquireDescription(System.TimeSpan maxTimespan, float scanRate)
        {
            string statusMsg = string.Empty;
            string msg = string.Empty;

            decimal[] timespan;

            // During typing the boxes' Text is current and Value lags, so Text is read. The Value
            // branch casts seconds to int, so 2.5 counts as 2 there while the Text branch keeps
            // 2.5.
            if (m_dateTimeEditing)  //calledf from validating NumericUpDown controls
                timespan = new decimal[] {Convert.ToInt32(this.acquireDaysNumericUpDown.Text), Convert.ToInt32(this.acquireHoursNumericUpDown.Text), Convert.ToInt32(this.acquireMinutesNumericUpDown.Text), Convert.ToDecimal(this.acquireSecondsNumericUpDown.Text)};
            else    //called from other controls that have valid values in the spin box
                timespan = new decimal[] { (int)this.acquireDaysNumericUpDown.Value, (int)this.acquireHoursNumericUpDown.Value, (int)this.acquireMinutesNumericUpDown.Value, (int)this.acquireSecondsNumericUpDown.Value };

            int milliseconds = (int)(1000 * (timespan[3] - (int)(timespan[3])));
            System.TimeSpan acquireTimespan = new System.TimeSpan((int)timespan[0], (int)timespan[1], (int)timespan[2], (int)timespan[3], milliseconds);
            // E.g. 5 s at 100 Hz gives 500; fractional samples are truncated.
            int sampleCount = (int)(acquireTimespan.TotalSeconds * scanRate);


            if (this.m_Editor.OKButton.Enabled)
            {
                msg = "Each time a trigger occurs, data will be acquired at ";
                msg += scanRate.ToString() + " Hz";
                msg += " for ";
                msg += System.Environment.NewLine;

                decimal ts = 0;
                for (int i = 0; i < timespan.Length; i++)
                    ts += timespan[i];

                // A zero acquire time leaves the message empty.
                if (ts > 0)
                {
                    if (timespan[0] > 0)
                        msg += GetDaysString(timespan);
                    if (timespan[1] > 0)
                        msg += GetHoursString(timespan);
                    if (timespan[2] > 0)
                        msg += GetMinutesString(timespan);
                    if (timespan[3] > 0)
                        msg += GetSecondsString(timespan);

                    msg += ".";
                    msg += System.Environment.NewLine;
                    msg += "This equals ";
                    msg += sampleCount.ToString();
                    msg += " samples per channel.";
                    msg += System.Environment.NewLine;

                    if (this.m_intervalEditing)
                        timespan = new decimal[] { Convert.ToDecimal(this.intervalDaysNumericUpDown.Text), Convert.ToDecimal(this.intervalHoursNumericUpDown.Text), Convert.ToDecimal(this.intervalMinutesNumericUpDown.Text), Convert.ToDecimal(this.intervalSecondsNumericUpDown.Text) };
                    else
                        timespan = new decimal[] { this.intervalDaysNumericUpDown.Value, this.intervalHoursNumericUpDown.Value, this.intervalMinutesNumericUpDown.Value, this.intervalSecondsNumericUpDown.Value};

                    ts = 0;
                    for (int i = 0; i < timespan.Length; i++)
                        ts += timespan[i];

                    if (ts > 0)
                    {
                        msg += "A trigger will occur every ";
                        if (timespan[0] > 0)
                            msg += GetDaysString(timespan);
                        if (timespan[1] > 0)
                            msg += GetHoursString(timespan);
                        if (timespan[2] > 0)
                            msg += GetMinutesString(timespan);
                        if (timespan[3] > 0)
                            msg += GetSecondsString(timespan);
                    }
                }
                else
                    msg = string.Empty;
            }
            else
            {
                if (sampleCount == 0)
                    msg = GetMinimumTimespanAsString(scanRate);
                else
                    msg = GetMaximumTimespanAsString(maxTimespan);
            }
            this.m_Editor.DisplayString(msg);
        }

        /// <summary>
        /// Shows when the last trigger begins, taken as the stop timespan less
        /// CalculateUnusedTimeSpan. E.g. 1 hour less 9 m 55 s gives 50 m 5 s.
        /// </summary>
        protected void ShowStopConditionDescription()
        {
            string statusMsg = string.Empty;
            string msg = string.Empty;

            //get the current value from the Timeout controls
            TimeSpan timeoutSpan;
            // Reads the box Text while a timeout edit is in progress and the committed Value
            // otherwise, the same rule as ShowAcquireDescription.
            if (this.m_timeoutEditing)
                timeoutSpan = new TimeSpan(Convert.ToInt32(this.m_timeoutDaysNumericUpDownRef.Text),
                    Convert.ToInt32(this.m_timeoutHoursNumericUpDownRef.Text),
                    Convert.ToInt32(this.m_timeoutMinutesNumericUpDownRef.Text),
                    Convert.ToInt32(this.m_timeoutSecondsNumericUpDownRef.Text));
            else
                timeoutSpan = new TimeSpan((int)this.m_timeoutDaysNumericUpDownRef.Value,
                    (int)this.m_timeoutHoursNumericUpDownRef.Value,
                    (int)this.m_timeoutMinutesNumericUpDownRef.Value,
                    (int)this.m_timeoutSecondsNumericUpDownRef.Value);

            TimeSpan ts = CalculateUnusedTimeSpan();
            //  calculate the timespan till the last trigger
            timeoutSpan = timeoutSpan.Subtract(ts);

            //trim leading 0's
            int[] timespan = { timeoutSpan.Days, timeoutSpan.Hours, timeoutSpan.Minutes, timeoutSpan.Seconds };

            int totalTime = 0;
            for (int i = 0; i < timespan.Length; i++)
                totalTime += timespan[i];

             msg = string.Empty;
            if (totalTime > 0)
            {
                if (timespan[0] > 0)
                    msg += GetDaysString(timespan);
                if (timespan[1] > 0)
                    msg += GetHoursString(timespan);
                if (timespan[2] > 0)
                    msg += GetMinutesString(timespan);
                if (timespan[3] > 0)
                    msg += GetSecondsString(timespan);

                msg += ".";
                msg = "The last trigger will begin after " + msg;
            }
            else    //only one trigger will occur
            {
                // When every part is zero, the minimum-timeout text for the current interval is
                // shown.
                msg = GetMinimumTimeoutAsString(this.IntervalTimespan);
            }
            this.m_Editor.DisplayString(msg);
        }

        /// <summary>
        /// Validation falls back to disabling the editor and marking the box's Tag false when
        /// reading its value throws. A value below the box's minimum is raised to that minimum
        /// before the decimal overload checks it.
        /// </summary>
        protected override void ValidateScanRate(bool displayMsgIfEqual)
        {
            try
            {
                //do this in a try-catch block in case use has deleted scan rate before accessing this prperty
                decimal value = this.scanRateNumericTextBox.Value;
                if (value < this.scanRateNumericTextBox.MinValue)
                    value = (decimal)this.scanRateNumericTextBox.MinValue;
                ValidateScanRate(value, displayMsgIfEqual);
            }
            catch (Exception)
            {
                this.scanRateNumericTextBox.Tag = false;
                this.m_Editor.EnableControlsForValidation(false);
            }
        }

        /// <summary>
        /// validTimespan is the committed box total in seconds, e.g. 1 day 2 hours gives 93,600. A
        /// value is too small when it is zero, shorter than one interval or shorter than
        /// TriggerCount acquire times. It is too large when above that total. Only a value passing
        /// all checks re-enables the editor.
        /// </summary>
        protected override void ValidateTimeout(TimeSpan value, bool displayMsgIfEqual)
        {
            double validTimespan = (double)(this.timespanDaysNumericUpDown.Value * 86400 + this.timespanHoursNumericUpDown.Value * 3600
            + this.timespanMinutesNumericUpDown.Value * 60 + this.timespanSecondsNumericUpDown.Value);
            m_Editor.EnableControlsForValidation(false);

            if ((value.TotalSeconds == 0) ||    //check to make sure timespan is not too short
                (value.TotalSeconds < (this.IntervalTimespan.TotalSeconds)))
            {
                UpdateStatusLabel(m_timespanTooSmallMsg, true);
                m_timeSpanTooShort = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }
            else if (value.TotalSeconds < this.TriggerCount * this.AcquireTimespan.TotalSeconds)   //check to make sure timespan is not too short
            {
                UpdateStatusLabel(m_timespanTooSmallMsg, true);
                m_timeSpanTooShort = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }
            else if (value.TotalSeconds > validTimespan) //check to make sure it is within limits
            {
                UpdateStatusLabel(m_timespanTooLargeMsg, true);
                m_Editor.EnableControlsForValidation(false);
                return;
            }
            else
            {
                this.UpdateStatusLabel("", false);
                m_Editor.EnableControlsForValidation(true);
            }
        }

        /// <summary>
        /// Pairs with RestoreDecimalPlacesAndIncrements; Init calls this before it changes the
        /// seconds box's precision.
        /// </summary>
        private void SaveDecimalPlacesAndIncrements()
        {
            m_acquireSecondsDecimals = this.acquireSecondsNumericUpDown.DecimalPlaces;
            m_acquireSecondsIncrement = this.acquireSecondsNumericUpDown.Increment;
        }

        public void RestoreDecimalPlacesAndIncrements()
        {
            this.acquireSecondsNumericUpDown.DecimalPlaces = m_acquireSecondsDecimals;
            this.acquireSecondsNumericUpDown.Increment = m_acquireSecondsIncrement;
        }
        #endregion

        private void SettingsTabSelectedIndexChanged(object sender, EventArgs e)
        {
            ParseControlsIntoText();
        }

        /// <summary>
        /// Tab changes are cancelled while the editor's OK button is disabled, so the user stays on
        /// the current page until it is valid again.
        /// </summary>
        private void SettingTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (this.m_Editor.OKButton.Enabled == false)
                e.Cancel = true;
        }

    }
}
