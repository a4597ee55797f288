/*
 * Configures a strip chart for external hardware triggering through three tabs: Scan for the scan
 * rate and how long to acquire at each trigger, Arm for when to start looking for triggers, and
 * Stop for ending on a trigger count (with an optional timeout) or on a total timespan. The
 * constructor copies the designer defaults into the page's properties and stores control
 * references in the m_…Ref fields. Init must then be called to write the saved properties back
 * into the controls, clamp them, and attach the Leave and acquire-seconds handlers. The event
 * handlers keep the stop condition, trigger counts and error colours in step, and they call
 * ParseControlsIntoText, which sends a description of the selected tab to the editor.
 * GetCurrentDlgSettings reads everything back and returns false, optionally with a message box,
 * when a setting is rejected.
 */
namespace TracerDAQ.Applications
{
    using System;
    using System.Windows.Forms;
    using RentaZa.TracerDAQ.Instruments;

    /// <summary>
    /// Used to configure a strip chart for trigger type External.
    /// </summary>
    public partial class StripChartTriggerTypeExternal : StripChartTriggerPageControl
    {
        /// <summary>
        /// The strip chart being edited. It supplies the scan-rate range, the data source and the
        /// DAQ settings whose last config cluster holds the trigger source.
        /// </summary>
        private StripChart m_StripChart;

        /// <summary>
        /// Initializes a new instance of the trigger page control.
        /// </summary>
        /// <param name="stripChart">Specifies the strip chart to be configured by this control.</param>
        /// <param name="ownerForm">Specifies the parent form.</param>
        /// <param name="editor">Specifies the editor that owns this control.</param>
        public StripChartTriggerTypeExternal(StripChart stripChart, StripChartForm ownerForm, StripChartTriggerConfigEditor editor)
        {
            // Must run first, because every following line reads the designer's default values
            // from the controls.
            InitializeComponent();
            m_StripChart = stripChart;
            m_OwnerForm = ownerForm;
            m_Editor = editor;
            // With the designer defaults this gives StartImmediately true, timeouts off and the
            // number-of-triggers stop condition.
            StartImmediately = startImmediateCheckBox.Checked;
            m_EnableTimeouts = enableTimeoutCheckBox.Checked;
            m_StopCondition = numberOfTriggersRadioButton.Checked ? EStopCondition.eNumberOfTriggers : EStopCondition.eTimespan;
            // The designer defaults are 0 days, 0 hours, 0 minutes and 5 seconds, so the acquire
            // period starts at 5 s.
            AcquireTimespan = new TimeSpan(Convert.ToInt32(acquireDaysNumericUpDown.Value),
                                              Convert.ToInt32(acquireHoursNumericUpDown.Value),
                                              Convert.ToInt32(acquireMinutesNumericUpDown.Value),
                                              Convert.ToInt32(acquireSecondsNumericUpDown.Value));
            // The stop timespan starts equal to the acquire period in whole seconds, so 5 s here,
            // which makes the timespan trigger count 5 / 5 = 1.
            StopConditionTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(AcquireTimespan.TotalSeconds));
            // The timeout controls default to 1 minute, so StopConditionTimeout starts at 60
            // seconds.
            StopConditionTimeout = Convert.ToSingle((new TimeSpan(Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                              Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                              Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                              Convert.ToInt32(timeoutSecondsNumericUpDown.Value))).TotalSeconds);
            // ScanTimeout and ScanTimespan start as copies of the stop-condition values. Init
            // later shows ScanTimeout in the timeout controls when the trigger-count mode is
            // active.
            ScanTimeout = StopConditionTimeout;
            ScanTimespan = StopConditionTimespan;

            scanRateNumericTextBox.PositiveOnly = true;
            // The decimal threshold is the lower of 100 and the device's maximum scan rate. With a
            // device maximum of 50 Hz, for example, it is 50.
            scanRateNumericTextBox.DecimalThreshold = Math.Min((decimal)(100), (decimal)(m_StripChart.GetRangeInfo().maxScanRate));
            scanRateNumericTextBox.NumberOfDecimals = 4;
            m_scanRateNumericTextBoxRef = scanRateNumericTextBox;

            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                // Only the count for the active mode is set. The timespan count is the whole
                // number of acquire periods that fit in the stop timespan.
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Value);
            }
            else
            {
                TimespanTriggerCount = (int)(StopConditionTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);
            }

            // These references give code outside this class's own handlers access to the controls
            // without using the designer field names.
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
            m_settingsTabControlRef = settingsTabControl;

            // The trigger-count mode needs at least one trigger. In timespan mode the box only
            // shows a computed count, which can be 0 when the timespan is shorter than one acquire
            // period.
            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                triggerCountNumericUpDown.Minimum = (decimal)(1);
            else
                triggerCountNumericUpDown.Minimum = (decimal)(0);

            // Raises the designer's limit of 1,000,000 to Int32.MaxValue, so the count clamps in
            // Init and writes to Value do not hit the lower limit.
            triggerCountNumericUpDown.Maximum = Convert.ToDecimal(Int32.MaxValue);
            // The timeout controls start disabled. They become usable only through the Enable
            // timeout check box or the timespan mode.
            enableTimeoutCheckBox.Checked = false;
            timeoutDaysNumericUpDown.Enabled = false;
            timeoutHoursNumericUpDown.Enabled = false;
            timeoutMinutesNumericUpDown.Enabled = false;
            timeoutSecondsNumericUpDown.Enabled = false;
        }

        /// <summary>
        /// Initializes the trigger page control.
        /// </summary>
        /// <param name="triggerType">Specifies the type of trigger.</param>
        public void Init(ETriggerType triggerType)
        {
            // Always opens on the Scan tab. That selection also decides which description
            // ParseControlsIntoText shows.
            settingsTabControl.SelectedIndex = 0;

            //if the data source is not from the instrument, just return.
            if (m_StripChart.DataSource != DataSource.Internal)
                return;

            // Reached only for the internal data source. Any other source returns above, before
            // the controls are loaded, the handlers are attached and the tooltip state is set.
            m_Editor.EnableControlsForValidation(true);
            SaveDecimalPlacesAndIncrements();
            UpdateStatusLabel(string.Empty, false);

            // Only the Professional edition loads the settings into the controls. Every other
            // edition gets the four group boxes disabled in the else branch.
            if (Instrument.m_edition == Edition.Professional)
            {
                TriggerType = triggerType;
                // A scan rate of zero is replaced by the designer default of 100 Hz before it is
                // shown.
                if (ScanRate == 0)
                    ScanRate = 100;
                scanRateNumericTextBox.PositiveOnly = true;
                m_scanRateNumericTextBoxRef = scanRateNumericTextBox;
                scanRateNumericTextBox.Value = (decimal)(ScanRate);
                // SetControlRanges sets the upper limit of the scan-rate box, so it runs before
                // the clamps below compare ScanRate with MaxValue.
                SetControlRanges();
                m_scanRateText = scanRateNumericTextBox.Value.ToString();

                if (ScanRate < Convert.ToSingle(scanRateNumericTextBox.MinValue))
                    ScanRate = Convert.ToSingle(scanRateNumericTextBox.MinValue);
                if (ScanRate > Convert.ToSingle(scanRateNumericTextBox.MaxValue))
                    ScanRate = Convert.ToSingle(scanRateNumericTextBox.MaxValue);

                // Both counts are clamped to the count box's current Minimum and Maximum, because
                // writing an out-of-range value to Value below would throw
                // ArgumentOutOfRangeException. Example: a stored TriggerCount of 0 in
                // trigger-count mode becomes 1.
                if (TriggerCount < Convert.ToInt32(triggerCountNumericUpDown.Minimum))
                    TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Minimum);
                if (TriggerCount > Convert.ToInt32(triggerCountNumericUpDown.Maximum))
                    TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Maximum);
                if (TimespanTriggerCount < Convert.ToInt32(triggerCountNumericUpDown.Minimum))
                    TimespanTriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Minimum);
                if (TimespanTriggerCount > Convert.ToInt32(triggerCountNumericUpDown.Maximum))
                    TimespanTriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Maximum);

                int maxDataPointsPerChannel;
                try
                {
                    // Convert.ToInt32 throws OverflowException when the product is beyond the int
                    // range. The catch then uses Int32.MaxValue, so the limit check below still
                    // shortens the acquire period.
                    maxDataPointsPerChannel = Convert.ToInt32(ScanRate * AcquireTimespan.TotalSeconds);
                }
                catch (Exception)
                {
                    maxDataPointsPerChannel = System.Int32.MaxValue;
                }
                if (maxDataPointsPerChannel > m_OwnerForm.m_MaxSamplesPerChannel)
                {
                    // Shortens the acquire period to the longest one the sample limit allows, in
                    // whole seconds. Example: a limit of 1,000 samples at 100 Hz gives 10 s.
                    AcquireTimespan = new TimeSpan(0, 0, 0, Convert.ToInt32(m_OwnerForm.m_MaxSamplesPerChannel / ScanRate));
                }

                // Writing Checked raises CheckedChanged only when the state changes, so the
                // handlers run only if the saved state differs from the current one.
                startImmediateCheckBox.Checked = StartImmediately;
                enableTimeoutCheckBox.Checked = m_EnableTimeouts;

                if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                {
                    // The count's Value is written before the radio button is checked, so
                    // triggerCountNumericUpDown_ValueChanged still sees the mode set in
                    // m_StopCondition.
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

                m_AcquireColor = m_UserColor;
                // Kept false while the four acquire values are written below, so those writes
                // happen while the controls are flagged as not yet initialized.
                m_acquireNumericUpDownsInitialized = false;
                // The seconds box takes a fractional part for milliseconds. Example: 2 s and 750
                // ms are shown as 2.750.
                acquireSecondsNumericUpDown.Value = AcquireTimespan.Seconds + ((decimal)AcquireTimespan.Milliseconds / 1000);
                acquireMinutesNumericUpDown.Value = (decimal)AcquireTimespan.Minutes;
                acquireHoursNumericUpDown.Value = (decimal)AcquireTimespan.Hours;
                acquireDaysNumericUpDown.Value = (decimal)AcquireTimespan.Days;
                int decimals = 0;
                if (AcquireTimespan.Milliseconds > 0)
                {
                    // Counts the digits after the decimal point in the fraction's text. Example:
                    // 250 ms gives 0.25, whose text "0.25" has length 4, so 4 − 2 = 2 decimal
                    // places.
                    decimals = (AcquireTimespan.Milliseconds / 1000f).ToString().Length - 2;
                }
                acquireSecondsNumericUpDown.DecimalPlaces = decimals;
                // The step matches the last shown digit. Example: 2 decimals give an increment of
                // 10^-2 = 0.01, and 0 decimals give 1.
                acquireSecondsNumericUpDown.Increment = (decimal)(1.0 / System.Math.Pow(10, (double)decimals));
                m_acquireNumericUpDownsInitialized = true;

                if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                {
                    numberOfTriggersRadioButton.Checked = true;
                    m_TimeoutColor = m_UserColor;
                    // In trigger-count mode the timeout controls show the saved scan timeout in
                    // whole seconds. In timespan mode they show the total stop timespan.
                    SetTimeoutTimespan(new TimeSpan(0, 0, 0, Convert.ToInt32(ScanTimeout)));
                }
                else
                {
                    timespanRadioButton.Checked = true;
                    m_TimeoutColor = m_UserColor;
                    SetTimeoutTimespan(StopConditionTimespan);
                }
                // Refreshes the description now that every control holds its loaded value.
                ParseControlsIntoText();
            }
            else
            {
                scanRateGroupBox.Enabled = false;
                triggerSetupGroupBox.Enabled = false;
                armConditionGroupBox.Enabled = false;
                stopConditionGroupBox.Enabled = false;
            }

            // The largest trigger count whose samples fit per channel. Example: a limit of
            // 1,000,000 samples at 100 Hz with a 5 s acquire period gives 1,000,000 / 500 = 2,000.
            m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));
            triggerCountNumericUpDown.ForeColor = m_UserColor;

            // Removing each handler before adding it again is a no-op the first time. On repeated
            // Init calls it keeps exactly one subscription per event, so no handler fires twice.
            acquireSecondsNumericUpDown.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyDown);
            acquireSecondsNumericUpDown.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyUp);
            acquireSecondsNumericUpDown.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.AcquireSecondsUpDown_MouseDown);
            acquireSecondsNumericUpDown.ValueChanged -= new EventHandler(AcquireSecondsUpDown_ValueChanged);
            acquireSecondsNumericUpDown.Leave -= new System.EventHandler(this.AcquireSecondsUpDown_Leave);
            acquireDaysNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireHoursNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireMinutesNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutDaysNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutHoursNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutMinutesNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutSecondsNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            triggerCountNumericUpDown.Leave -= new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireSecondsNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyDown);
            acquireSecondsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AcquireSecondsUpDown_KeyUp);
            acquireSecondsNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AcquireSecondsUpDown_MouseDown);
            acquireSecondsNumericUpDown.ValueChanged += new EventHandler(AcquireSecondsUpDown_ValueChanged);
            acquireSecondsNumericUpDown.Leave += new System.EventHandler(this.AcquireSecondsUpDown_Leave);
            acquireDaysNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireHoursNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            acquireMinutesNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutDaysNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutHoursNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutMinutesNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            timeoutSecondsNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);
            triggerCountNumericUpDown.Leave += new System.EventHandler(this.ProcessGenericUpDownLeave);

            // The balloon tooltips follow the owner form's tooltip setting.
            externalTriggerToolTip.Active = m_OwnerForm.ShowToolTips;
        }

        private void configExtTrigButton_Click(object sender, System.EventArgs e)
        {
            // The hardware trigger source is chosen in the DAQ settings dialog. The description is
            // rebuilt afterwards because it reads that source from the config.
            m_StripChart.DaqSettings.ShowConfigDialog(m_StripChart);
            ParseControlsIntoText();
        }

        private void startImmediateCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // The date and time pickers are used only for a delayed start, so they are enabled
            // only while Start immediately is unchecked.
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
        /// Wired to both radio buttons. It branches on the number-of-triggers button rather than on
        /// sender, and a mode switch can run it for each button.
        /// </summary>
        private void StopConditionRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            m_Editor.UpdateStatusLabel(string.Empty, false);

            //on NumberOfTriggers checked
            if (numberOfTriggersRadioButton.Checked)
            {
                m_StopCondition = EStopCondition.eNumberOfTriggers;
                // The Minimum is set before the Value below, so a stored TriggerCount of 1 or more
                // is accepted.
                triggerCountNumericUpDown.Minimum = (decimal)(1);
                triggerCountNumericUpDown.Enabled = true;
                enableTimeoutCheckBox.Visible = true;

                timespanGroupBox.Text = "Timeout";
                m_TimeoutColor = m_UserColor;
                // In this mode the shared time controls show the timeout in whole seconds.
                // Example: 90 s shows as 0 days, 0 hours, 1 minute, 30 seconds.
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
            //on Time Span checked
            else
            {
                m_StopCondition = EStopCondition.eTimespan;
                // The count box is read-only here and shows the computed count. Minimum 0 lets a
                // timespan shorter than one acquire period display as 0.
                triggerCountNumericUpDown.Minimum = (decimal)(0);
                triggerCountNumericUpDown.Enabled = false;
                timeoutDaysNumericUpDown.Enabled = true;
                timeoutHoursNumericUpDown.Enabled = true;
                timeoutMinutesNumericUpDown.Enabled = true;
                timeoutSecondsNumericUpDown.Enabled = true;
                enableTimeoutCheckBox.Visible = false;
                timespanGroupBox.Text = "Timespan";

                // A zero stop timespan defaults to one acquire period in whole seconds. Example: a
                // 5 s acquire period gives 5 s and a count of 1.
                if (StopConditionTimespan.TotalSeconds == 0)
                {
                    int secs = Convert.ToInt32(AcquireTimespan.TotalSeconds);
                    StopConditionTimespan = new TimeSpan(0, 0, 0, secs);
                }
                m_TimeoutColor = m_UserColor;
                SetTimeoutTimespan(StopConditionTimespan);
                // The number of acquire periods that fit, truncated. Example: 60 s / 7 s = 8.57,
                // which gives 8.
                TimespanTriggerCount = (int)(StopConditionTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);
                triggerCountNumericUpDown.Value = TimespanTriggerCount;
            }

            ProcessTimeoutValueChanged();
            ParseControlsIntoText();
        }

        private void enableTimeoutCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            bool timeoutEnabled;
            if (enableTimeoutCheckBox.Checked)
            {
                timeoutEnabled = true;
            }
            else
            {
                timeoutEnabled = false;
            }
            // The timeout controls are enabled exactly when timeouts are on. The current timeout
            // is then checked with the validation flag set.
            m_EnableTimeouts = timeoutEnabled;
            timeoutSecondsNumericUpDown.Enabled = timeoutEnabled;
            timeoutMinutesNumericUpDown.Enabled = timeoutEnabled;
            timeoutHoursNumericUpDown.Enabled = timeoutEnabled;
            timeoutDaysNumericUpDown.Enabled = timeoutEnabled;

            //checks to make sure that value is within the minimum/maximum range
            ValidateTimeout(new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value,
                                          (int)m_timeoutHoursNumericUpDownRef.Value,
                                          (int)m_timeoutMinutesNumericUpDownRef.Value,
                                          (int)m_timeoutSecondsNumericUpDownRef.Value), true);

            ParseControlsIntoText();
        }

        private void triggerCountNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // Only the trigger-count mode stores the box's value. In timespan mode the box shows
            // TimespanTriggerCount, which this code computes and writes itself, so TriggerCount
            // keeps the user's own count.
            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Value);

                //checks to make sure that value is within the minimum/maximum range
                ValidateTimeout(new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value,
                                          (int)m_timeoutHoursNumericUpDownRef.Value,
                                          (int)m_timeoutMinutesNumericUpDownRef.Value,
                                          (int)m_timeoutSecondsNumericUpDownRef.Value), true);
                // Ends the typing state that TriggerCountNumericUpDown_KeyUp sets once the value
                // is committed.
                m_triggerCountEditing = false;
                ParseControlsIntoText();
            }
        }

        /// <summary>
        /// Key presses in the days, hours and minutes boxes go to the shared acquire-timespan
        /// checks. The seconds box uses its own handlers, attached in Init.
        /// </summary>
        private void acquireNumericUpDown_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            NumericUpDown theNumericUpDown = sender as NumericUpDown;
            ValidateAcquireTimespanEdit(theNumericUpDown, e);
        }

        private void acquireNumericUpDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            NumericUpDown theNumericUpDown = sender as NumericUpDown;
            ProcessAcquireTimespanEdit(theNumericUpDown);
        }

        private void acquireNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ProcessAcquireTimespanValueChanged(sender);

            // The acquire period changes the maximum trigger count. Example: going from 5 s to 10
            // s at 100 Hz with a 1,000,000-sample limit halves it from 2,000 to 1,000.
            m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));
            if (m_StopCondition == EStopCondition.eTimespan)
            {
                // In timespan mode the shown count is refreshed from TimespanTriggerCount.
                triggerCountNumericUpDown.Value = TimespanTriggerCount;
            }
        }

        private void timeoutNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ProcessTimeoutValueChanged();

            // Skipped while the stop timespan is zero, so the unused time and the count are
            // computed only for a real timespan.
            if (StopConditionTimespan.TotalSeconds > 0)
            {
                UnusedTimeSpan = CalculateUnusedTimeSpan();
                if (m_StopCondition == EStopCondition.eTimespan)
                {
                    triggerCountNumericUpDown.Value = TimespanTriggerCount;
                }
            }
        }

        private void acquireNumericUpDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clicking an acquire box resets its colour from the error colour to the user colour,
            // then redisplays the current acquire period.
            m_AcquireColor = m_UserColor;
            SetAcquireTimespan(AcquireTimespan);
        }

        private void timeoutNumericUpDown_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            NumericUpDown theNumericUpDown = sender as NumericUpDown;

            ValidateTimeoutEdit(theNumericUpDown, e);
        }

        private void timeoutNumericUpDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            NumericUpDown theNumericUpDown = sender as NumericUpDown;

            ProcessTimeoutEdit(theNumericUpDown);
        }

        private void timeoutNumericUpDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_TimeoutColor = m_UserColor;
            // Calls the value-changed handler directly, so a click both clears the error colour
            // and reruns the timeout processing.
            timeoutNumericUpDown_ValueChanged(sender, e);
        }

        /// <summary>
        /// Wired to the numeric text box's TextChanged event, so it runs on each edit of the scan
        /// rate.
        /// </summary>
        private void scanRateNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ScanRate = (float)scanRateNumericTextBox.Value;

            ValidateScanRate(Convert.ToDecimal(ScanRate), true);

            // The maximum trigger count is recomputed only while the OK button is enabled.
            if (m_Editor.OKButton.Enabled)
                m_maxTriggers = (int)(m_OwnerForm.m_MaxSamplesPerChannel / (ScanRate * AcquireTimespan.TotalSeconds));

            ParseControlsIntoText();
        }

        private void scanRateNumericUpDown_Leave(object sender, System.EventArgs e)
        {
            ProcessScanRateLeave();
        }

        private void channelComboBox_ValueChanged(object sender, System.EventArgs e)
        {
            // Wired to both the start-date and start-time pickers, so changing either rebuilds the
            // Arm description.
            ParseControlsIntoText();
        }

        void SettingTabSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each tab has its own description, so switching tabs rebuilds the text for the new
            // tab.
            ParseControlsIntoText();
        }

        /// <summary>
        /// Initiates the process of obtaining configuration settings from the user.
        /// </summary>
        /// <param name="showErrors">This determines whether or not to show error dialogs if any current settings are invalid.</param>
        /// <returns>True if processing was sucessful.</returns>
        public override bool GetCurrentDlgSettings(bool showErrors)
        {
            // theTimeoutTimeSpan stays zero in trigger-count mode when timeouts are off. In
            // timespan mode it is set to one acquire period.
            TimeSpan theTimeSpan, theTimeoutTimeSpan = TimeSpan.Zero;


            StartImmediately = startImmediateCheckBox.Checked;
            ScanRate = Convert.ToSingle(scanRateNumericTextBox.Value);

            //error checking for NO hardware trigger source
            MccDaqConfig config = m_StripChart.DaqSettings.Config as MccDaqConfig;
            // The last config cluster holds the trigger source. An empty Alpha there means no
            // source is chosen, so the Scan tab is shown and the settings are rejected.
            ConfigCluster cc = config.ConfigClusters[config.ConfigClusters.Length - 1];
            if (cc.Alpha == string.Empty)
            {
                settingsTabControl.SelectedIndex = 0;
                if (showErrors)
                {
                    ErrorMsg = "The hardware trigger source has not been selected.";
                    MessageBox.Show(ErrorMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            // A delayed start joins the date part of one picker with the time part of the other,
            // to whole seconds.
            if (StartImmediately)
                ScanStartTime = DateTime.Now;
            else
                ScanStartTime = new DateTime(startDatePicker.Value.Year,
                                            startDatePicker.Value.Month,
                                            startDatePicker.Value.Day,
                                            startTimePicker.Value.Hour,
                                            startTimePicker.Value.Minute,
                                            startTimePicker.Value.Second);

            decimal seconds = acquireSecondsNumericUpDown.Value;
            // Splits the fractional seconds into milliseconds. Example: 2.75 gives 1000 × 0.75 =
            // 750 ms, so the acquire period is 2 s 750 ms.
            int msecs = (int)(1000 * (seconds - ((int)seconds)));
            AcquireTimespan = new TimeSpan((int)acquireDaysNumericUpDown.Value,
                                          (int)acquireHoursNumericUpDown.Value,
                                          (int)acquireMinutesNumericUpDown.Value,
                                          (int)acquireSecondsNumericUpDown.Value,
                                          msecs);
            //error checking for acquire timespan not greater than zero
            TimeSpan ts = AcquireTimespan;
            // An acquire period of zero is rejected. The seconds box accepts values down to 0, so
            // days, hours, minutes and seconds can all be 0 at once.
            if (ts.TotalSeconds <= 0)
            {
                m_AcquireColor = m_ErrorColor;
                SetAcquireTimespan(AcquireTimespan);
                settingsTabControl.SelectedIndex = 2;
                if (showErrors)
                {
                    ErrorMsg = "The time specified for acquiring data for each trigger must be greater than zero";
                    MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            if (numberOfTriggersRadioButton.Checked)
            {
                m_StopCondition = EStopCondition.eNumberOfTriggers;
            }
            else
            {
                m_StopCondition = EStopCondition.eTimespan;
            }
            m_EnableTimeouts = enableTimeoutCheckBox.Checked;

            //validate timeout
            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                // Reads Text rather than Value, so a count that was typed but not yet committed is
                // the one that gets used.
                TriggerCount = Convert.ToInt32(triggerCountNumericUpDown.Text);
                // The scan lasts the acquire period times the trigger count, with the fraction
                // kept as milliseconds. Example: 2.75 s × 3 = 8.25 s gives 8 s and 250 ms.
                msecs = (int)(1000 * (AcquireTimespan.TotalSeconds * TriggerCount - (int)(AcquireTimespan.TotalSeconds * TriggerCount)));
                ScanTimespan = new TimeSpan(0, 0, 0, (int)(AcquireTimespan.TotalSeconds * TriggerCount), msecs);
                if (m_EnableTimeouts)
                {
                    theTimeoutTimeSpan = new TimeSpan(Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                                          Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                                          Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                                          Convert.ToInt32(timeoutSecondsNumericUpDown.Value));
                    ScanTimeout = Convert.ToSingle(theTimeoutTimeSpan.TotalSeconds);
                    // A timeout must be positive and at least one acquire period long. Example: a
                    // 2 s timeout with a 5 s acquire period fails the second check.
                    if (ScanTimeout <= 0)
                    {
                        m_TimeoutColor = m_ErrorColor;
                        SetTimeoutTimespan(theTimeoutTimeSpan);
                        settingsTabControl.SelectedIndex = 2;
                        if (showErrors)
                        {
                            ErrorMsg = "The time specified for the timeout must be greater than zero";
                            MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        ProcessTimeoutValueChanged();
                        return false;
                    }

                    if (ScanTimeout < AcquireTimespan.TotalSeconds)
                    {
                        m_TimeoutColor = m_ErrorColor;
                        SetTimeoutTimespan(theTimeoutTimeSpan);
                        settingsTabControl.SelectedIndex = 2;
                        if (showErrors)
                        {
                            ErrorMsg = "The time specified for the timeout timespan must be greater than the acquire timespan.";
                            MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        ProcessTimeoutValueChanged();
                        return false;
                    }
                }
                msecs = (int)(1000 * (AcquireTimespan.TotalSeconds * TriggerCount - (int)(AcquireTimespan.TotalSeconds * TriggerCount)));
                // theTimeSpan is the total acquire time across all triggers. It is compared below
                // with the timeout.
                theTimeSpan = new TimeSpan(0, 0, 0, (int)(AcquireTimespan.TotalSeconds * TriggerCount), msecs);
            }
            else
            {
                // In timespan mode the shared time controls hold the total scan length, in whole
                // seconds.
                ScanTimespan = new TimeSpan(Convert.ToInt32(timeoutDaysNumericUpDown.Value),
                                                      Convert.ToInt32(timeoutHoursNumericUpDown.Value),
                                                      Convert.ToInt32(timeoutMinutesNumericUpDown.Value),
                                                      Convert.ToInt32(timeoutSecondsNumericUpDown.Value));
                if (ScanTimespan.TotalSeconds <= 0)
                {
                    m_TimeoutColor = m_ErrorColor;
                    SetTimeoutTimespan(ScanTimespan);
                    if (showErrors)
                    {
                        ErrorMsg = "The time specified for the timespan must be greater than zero";
                        MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    ProcessTimeoutValueChanged();
                    return false;
                }
                if (ScanTimespan.TotalSeconds < AcquireTimespan.TotalSeconds)
                {
                    m_TimeoutColor = m_ErrorColor;
                    SetTimeoutTimespan(ScanTimespan);
                    if (showErrors)
                    {
                        ErrorMsg = "The time specified for the timespan must be greater than the acquire timespan.";
                        MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    ProcessTimeoutValueChanged();
                    return false;
                }
                // The timespan is cut down to whole acquire periods. Example: 60 s with a 7 s
                // period gives 8 triggers, so theTimeSpan and ScanTimespan become 56 s.
                TimespanTriggerCount = (int)(ScanTimespan.TotalSeconds / AcquireTimespan.TotalSeconds);
                // The full acquire period, milliseconds included, is used for each trigger, so
                // 2.75 s counts as 2.75 s.
                theTimeSpan = new TimeSpan(AcquireTimespan.Ticks * TimespanTriggerCount);
                UnusedTimeSpan = CalculateUnusedTimeSpan();
                theTimeoutTimeSpan = AcquireTimespan;
                ScanTimespan = new TimeSpan(AcquireTimespan.Ticks * TimespanTriggerCount);
            }
            // The count box's committed value is checked against the sample-limit maximum last
            // computed by Init or by a handler.
            int numOfTrigs = Convert.ToInt32(triggerCountNumericUpDown.Value);
            if (numOfTrigs > m_maxTriggers)
            {
                return ShowTriggerCountTooHighErrorMessage(numOfTrigs);
            }

            bool showError = false;
            //stop condition must bigger or equal to acquire timespan
            if (m_EnableTimeouts && (m_StopCondition == EStopCondition.eNumberOfTriggers))
            {
                // With timeouts on, the timeout must cover every trigger's acquire period unless
                // there is only one trigger. Example: 3 triggers × 5 s = 15 s against a 10 s
                // timeout sets the error.
                if (ScanTimeout < theTimeSpan.TotalSeconds && TriggerCount > 1)
                {
                    showError = true;
                }
            }
            else if (ScanTimespan + theTimeoutTimeSpan < theTimeSpan)
            {
                showError = true;

            }
            // Returns true when nothing is wrong. Otherwise it returns false when errors are not
            // shown, or the message helper's result when they are.
            return showError == false || (showErrors && ShowTimespanTooShortErrorMessage(theTimeSpan));
        }

        /// <summary>
        /// Displays the acquire timespan.
        /// </summary>
        /// <param name="timespan">The acquire timespan.</param>
        protected override void SetAcquireTimespan(TimeSpan timespan)
        {
            // The colour is set before the values, so the boxes show the acquire period in the
            // normal or error colour chosen by the caller.
            acquireDaysNumericUpDown.ForeColor = m_AcquireColor;
            acquireHoursNumericUpDown.ForeColor = m_AcquireColor;
            acquireMinutesNumericUpDown.ForeColor = m_AcquireColor;
            acquireSecondsNumericUpDown.ForeColor = m_AcquireColor;


            // Each part is clamped to its box's range, because writing a Value outside Minimum and
            // Maximum throws. Example: 1,000 days shows as 999.
            decimal days = Math.Max(acquireDaysNumericUpDown.Minimum, Math.Min(acquireDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            acquireDaysNumericUpDown.Value = days;
            decimal hours = Math.Max(acquireHoursNumericUpDown.Minimum, Math.Min(acquireHoursNumericUpDown.Maximum, (decimal)timespan.Hours));
            acquireHoursNumericUpDown.Value = hours;
            decimal minutes = Math.Max(acquireMinutesNumericUpDown.Minimum, Math.Min(acquireMinutesNumericUpDown.Maximum, (decimal)timespan.Minutes));
            acquireMinutesNumericUpDown.Value = minutes;
            // Seconds carry the milliseconds as a fraction. Example: 4 s and 500 ms shows as 4.5.
            decimal secondsAndMs = Math.Max(acquireSecondsNumericUpDown.Minimum, Math.Min(acquireSecondsNumericUpDown.Maximum, 
                (decimal)timespan.Seconds + ((decimal)timespan.Milliseconds / 1000)));
            acquireSecondsNumericUpDown.Value = secondsAndMs;
        }

        /// <summary>
        /// Displays the timeout timespan.
        /// </summary>
        /// <param name="timespan">The timeout timespan.</param>
        protected override void SetTimeoutTimespan(TimeSpan timespan)
        {
            // Same clamping as the acquire display, but the timeout seconds box has no fraction,
            // so milliseconds are dropped.
            timeoutDaysNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutHoursNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutMinutesNumericUpDown.ForeColor = m_TimeoutColor;
            timeoutSecondsNumericUpDown.ForeColor = m_TimeoutColor;
            
            decimal days = Math.Max(timeoutDaysNumericUpDown.Minimum, Math.Min(timeoutDaysNumericUpDown.Maximum, (decimal)timespan.Days));
            timeoutDaysNumericUpDown.Value = days;
            decimal hours = Math.Max(timeoutHoursNumericUpDown.Minimum, Math.Min(timeoutHoursNumericUpDown.Maximum, (decimal)timespan.Hours));
            timeoutHoursNumericUpDown.Value = hours;
            decimal minutes = Math.Max(timeoutMinutesNumericUpDown.Minimum, Math.Min(timeoutMinutesNumericUpDown.Maximum, (decimal)timespan.Minutes));
            timeoutMinutesNumericUpDown.Value = minutes;
            decimal seconds = Math.Max(timeoutSecondsNumericUpDown.Minimum, Math.Min(timeoutSecondsNumericUpDown.Maximum, (decimal)timespan.Seconds));
            timeoutSecondsNumericUpDown.Value = seconds;
        }

        /// <summary>
        /// Returns the name of this trigger type.
        /// </summary>
        /// <returns>The string name of the trigger type</returns>
        public override string TriggerTypeName()
        {
            return "External";
        }

        /// <summary>
        /// This method is called when the cancel button is pressed.
        /// </summary>
        public override void Cancel()
        {
            // Undoes the decimal places and increment that Init set on the acquire seconds box
            // from the loaded acquire period.
            RestoreDecimalPlacesAndIncrements();
        }

        private void SetControlRanges()
        {
            RangeInfo rangeInfo = m_StripChart.GetRangeInfo();
            // Only the upper limit comes from the device range. The lower limit keeps whatever
            // value it already has.
            scanRateNumericTextBox.MaxValue = (decimal)(rangeInfo.maxScanRate);
        }

        public override void ParseControlsIntoText()
        {
            decimal seconds;
            float scanRate;
            // When the scan-rate check fails, nothing is displayed and the previous description
            // stays.
            if (!ScanRateOkToParse(out seconds, out scanRate))
                return;

            // Builds the longest allowed acquire period from the checked seconds value, with the
            // fraction as milliseconds. Example: 12.5 gives 12 s and 500 ms.
            int msecs = (int)(1000 * (seconds - ((int)seconds)));
            TimeSpan maxTimespan = new TimeSpan(0, 0, 0, (int)seconds, msecs);

            // Tab 0 is Scan, tab 1 is Arm and tab 2 is Stop, matching the order the designer adds
            // the tab pages.
            if (settingsTabControl.SelectedIndex == 0)
            {
                ShowAcquireDescription(maxTimespan, scanRate);
            }
            else if (settingsTabControl.SelectedIndex == 1)
            {
                ShowTriggerArmDescription();
            }
            else if (settingsTabControl.SelectedIndex == 2)
            {
                ShowStopConditionDescription();
            }
        }

        protected void ShowAcquireDescription(TimeSpan maxTimespan, float scanRate)
        {
            string text = string.Empty;
            string cLine = string.Empty;
            string edgeLine = string.Empty;
            decimal[] val;
            // While a date or time is being typed, the boxes' Text is parsed so the description
            // follows the keystrokes before Value is committed.
            if (m_dateTimeEditing)
            {
                val = new decimal[] {
                    System.Convert.ToDecimal(acquireDaysNumericUpDown.Text),
                    System.Convert.ToDecimal(acquireHoursNumericUpDown.Text),
                    System.Convert.ToDecimal(acquireMinutesNumericUpDown.Text),
                    System.Convert.ToDecimal(acquireSecondsNumericUpDown.Text)};
            }
            else
            {
                val = new decimal[] {
                    acquireDaysNumericUpDown.Value,
                    acquireHoursNumericUpDown.Value,
                    acquireMinutesNumericUpDown.Value,
                    acquireSecondsNumericUpDown.Value};
            }
            
            int msecs = (int)(1000 * (val[3] - ((int)val[3])));
            TimeSpan acquireTimespan = new TimeSpan((int)val[0], (int)val[1], (int)val[2], (int)val[3], msecs);
            // Samples per channel are the acquire seconds times the scan rate, truncated. Example:
            // 5 s at 100 Hz gives 500.
            int numSamplesPerChannel = (int)(acquireTimespan.TotalSeconds * scanRate);
            if (m_Editor.OKButton.Enabled)
            {
                // The description reads the trigger source from the settings clone's config.
                // GetCurrentDlgSettings reads DaqSettings.Config instead.
                MccDaqConfig config = (MccDaqConfig)m_StripChart.DaqSettings.moduleClone.GetConfig();
                ConfigCluster cc = config.ConfigClusters[config.ConfigClusters.Length - 1];
                string stAlpha = cc.Alpha;
                string stBeta = cc.Beta;
                string stGamma = cc.Gamma;
                // Any edge value other than "Positive" is described as going negative.
                if (stGamma == "Positive")
                {
                    edgeLine = "goes positive";
                }
                else
                {
                    edgeLine = "goes negative";
                }
                // Without a trigger source the clause in parentheses is left out, and the line
                // break moves from after the clause to after "for".
                if (stAlpha != string.Empty)
                {
                    cLine = string.Format("({0}:{1} {2}),  ", stAlpha, stBeta, edgeLine);
                }

                text  =  "When an external trigger occurs, ";
                text += cLine;
                if (stAlpha != string.Empty)
                {
                    text += Environment.NewLine;
                }
                text += "data will be acquired at ";
                text += scanRate.ToString() + " Hz";
                text += " for ";
                if (stAlpha == string.Empty)
                {
                    text += Environment.NewLine;
                }

                // The four raw fields are added only to test whether all of them are zero.
                // Example: 0, 0, 0, 0 blanks the text.
                decimal totalTimespan = 0;
                for (int i = 0; i < val.Length; i++)
                {
                    totalTimespan += val[i];
                }
                if (totalTimespan > 0)
                {
                    if (val[0] > 0)
                    {
                        text += GetDaysString(val);
                    }
                    if (val[1] > 0)
                    {
                        text += GetHoursString(val);
                    }
                    if (val[2] > 0)
                    {
                        text += GetMinutesString(val);
                    }
                    if (val[3] > 0)
                    {
                        text += GetSecondsString(val);
                    }
                    text += ".";
                    text += Environment.NewLine;
                    text += "This equals ";
                    text += numSamplesPerChannel.ToString();
                    text += " samples per channel.";
                }
                else
                {
                    text = string.Empty;
                }
            }
            else
            {
                // While OK is disabled the description explains the limit instead. A period too
                // short for one sample gets the minimum string, and anything else gets the maximum
                // string.
                if (numSamplesPerChannel == 0)
                {
                    text = GetMinimumTimespanAsString(scanRate);
                }
                else
                {
                    text = GetMaximumTimespanAsString(maxTimespan);
                }
            }
            m_Editor.DisplayString(text);
        }

        private void SaveDecimalPlacesAndIncrements()
        {
            // Called by Init before it changes the seconds box's decimals and increment, so Cancel
            // can put the previous values back.
            m_acquireSecondsDecimals = acquireSecondsNumericUpDown.DecimalPlaces;
            m_acquireSecondsIncrement = acquireSecondsNumericUpDown.Increment;
        }

        /// <summary>
        /// Called by the strip chart configuration editor if the user chooses cancel.
        /// </summary>
        public void RestoreDecimalPlacesAndIncrements()
        {
            acquireSecondsNumericUpDown.DecimalPlaces = m_acquireSecondsDecimals;
            acquireSecondsNumericUpDown.Increment = m_acquireSecondsIncrement;
        }

        private void TriggerCountNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            triggerCountNumericUpDown.ForeColor = m_UserColor;
            // Empty text and a lone "." are partial entries, so they neither start the typing
            // state nor rebuild the description.
            if (triggerCountNumericUpDown.Text != string.Empty && triggerCountNumericUpDown.Text != ".")
            {
                m_triggerCountEditing = true;
                ParseControlsIntoText();
            }
        }

        private void TriggerCountNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            triggerCountNumericUpDown.ForeColor = m_UserColor;
        }

        private void SettingTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // While the OK button is disabled, tab changes are cancelled, so the user stays on the
            // tab that holds the rejected value.
            if (!m_Editor.OKButton.Enabled)
                e.Cancel = true;
        }
    }
}
