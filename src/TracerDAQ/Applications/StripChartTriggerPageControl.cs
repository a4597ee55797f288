/*
 * Holds the shared state and logic behind a strip-chart trigger settings page: scan rate, acquire
 * timespan, start time, stop condition, timeout and trigger count. Control events go to Process*
 * methods, which rebuild TimeSpans from the day, hour, minute and second up-downs, run the
 * matching Validate* method and then call ParseControlsIntoText. Validation checks sample counts
 * against m_OwnerForm.m_MaxSamplesPerChannel. It reports through UpdateStatusLabel and
 * m_Editor.EnableControlsForValidation, and leaves flags and control Tags that later checks read.
 * The control references, m_Editor and m_OwnerForm are never assigned in this class and the
 * virtual hooks are empty, so a subclass must supply them before any handler runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Gives the page's settings, validators and description builders to whatever class inherits
    /// it; the class itself creates no child controls beyond the designer layout.
    /// </summary>
    public class StripChartTriggerPageControl : UserControl
    {
        #region "Constructors and Destructors"

        /// <summary>
        /// The designer setup must run first, then the acquire, timeout and interval colors start
        /// out as the normal user color rather than the default Color.Empty.
        /// </summary>
        public StripChartTriggerPageControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent call
            m_IntervalColor = m_UserColor;
            m_AcquireColor = m_UserColor;
            m_TimeoutColor = m_UserColor;
        }

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not during
            // finalization, and it may be null when the designer added no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "User Control Load"

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event before the scan rate minimum is set below, so Load
            // subscribers still see the earlier MinValue.
            base.OnLoad(e);

            // The only common control for all configurations is the scan rate text box.
            // Set the min value for the text box here, the contents of the box will
            // be tracked by the xxChangeValue event
            m_scanRateNumericTextBoxRef.MinValue = (decimal)0.0001;
            // The colors are reset again on load, so any error coloring set between construction
            // and load is cleared when the page first appears.
            m_IntervalColor = m_UserColor;
            m_AcquireColor = m_UserColor;
            m_TimeoutColor = m_UserColor;
        }

        #endregion

        #region "Contants"

        /// <summary>
        /// Upper limit in seconds for a timeout; ShowStopConditionDescription compares timeout
        /// totals against it. ScanRateOkToParse declares a local with the same name that hides this
        /// constant inside that method.
        /// </summary>
        protected const int maxSeconds = 86399999;
        /// <summary>
        /// Threshold in the ScanRate setter: rates above it are truncated to whole numbers, and
        /// rates at or below it keep their fraction.
        /// </summary>
        protected const float m_defaultScanRate = 100f;
        protected const double m_minRate = 0.0001;
        /// <summary>
        /// Normal text color; m_ErrorColor marks a value the user declined to correct, for example
        /// in the trigger count box.
        /// </summary>
        protected Color m_UserColor = Color.Black;
        protected Color m_AutoValColor = Color.ForestGreen;
        protected Color m_ErrorColor = Color.Red;
        protected string m_MaxScanRateReachedMsg = "The maximum scan rate has been reached";
        /// <summary>
        /// The {0} placeholders in this string and in m_minScanRateExceeded are filled through
        /// string.Format with the scan rate box's MaxValue or MinValue.
        /// </summary>
        protected string m_MaxScanRateExceededMsg = "The maximum scan rate of {0} has been exceeded";
        protected string m_scanRateTooLargeMsg = "The scan rate is too high for the specified timespan";
        protected string m_timeSpanTooLongMsg = "The timespan is too long for the specified scan rate";
        protected string m_timeSpanTooShortMsg = "The timespan is too short for the specified scan rate";
        protected string m_timeoutTooLargeMsg = "The maximum timeout of 24 days has been exceeded";
        protected string m_timeoutTooSmallMsg = "The minumum timeout has been exceeded";
        protected string m_scanRateTooSmallMsg = "The scan rate is too small for the specified timespan";
        protected string m_timeSpanSmallerThanAcquireTime = "The timespan is shorter than the acquisition time";
        protected string m_minScanRateReached = "The minimum scan rate has been reached";
        protected string m_minScanRateExceeded = "The minimum scan rate of {0} has been exceeded";
        /// <summary>
        /// Text cache for the acquire seconds box, keeping every typed decimal digit so
        /// SetDecimalPlaces can size the box's precision from it later.
        /// </summary>
        protected string m_scanRateText = string.Empty;
        protected string m_triggerLevelText = string.Empty;
        protected string m_acquireSecondsText = string.Empty;
        /// <summary>
        /// Second key accepted as a decimal point in AcquireSecondsUpDown_KeyDown, alongside the
        /// keypad's Keys.Decimal.
        /// </summary>
        protected Keys m_decimalKey = Keys.OemPeriod;
        /// <summary>
        /// Smallest minimum acquisition time shown: GetMinimumTimespanAsString uses 0.001 s
        /// whenever one sample period is shorter than that.
        /// </summary>
        protected const decimal m_minSeconds = 0.001m;

        #endregion

        #region "UserControl Variables"

        /// <summary>
        /// Largest trigger count that fits in the per-channel sample limit; it is recomputed in
        /// AcquireSecondsUpDown_ValueChanged and quoted in ShowTriggerCountTooHighErrorMessage.
        /// </summary>
        protected int m_maxTriggers;
        /// <summary>
        /// Set by AcquireSecondsUpDown_KeyUp and consumed once in
        /// AcquireSecondsUpDown_ValueChanged, so decimal places are re-derived from typed text only
        /// after a keystroke and not after a spin-button change.
        /// </summary>
        protected bool m_acquireSecondsUpdateDecimal = false;
        private System.ComponentModel.IContainer components;

        // Controls on an acquisition page
        protected NumericTextBox m_scanRateNumericTextBoxRef;
        /// <summary>
        /// Acquire timespan parts. The seconds box may hold a fraction, which the code turns into
        /// milliseconds; the day, hour and minute boxes are treated as whole numbers.
        /// </summary>
        protected NumericUpDown m_acquireDaysNumericUpDownRef;
        protected NumericUpDown m_acquireHoursNumericUpDownRef;
        protected NumericUpDown m_acquireMinutesNumericUpDownRef;
        protected NumericUpDown m_acquireSecondsNumericUpDownRef;
        /// <summary>
        /// Timeout or total-timespan parts. Their meaning depends on m_StopCondition: a timeout for
        /// eNumberOfTriggers, or the total stop timespan otherwise.
        /// </summary>
        protected NumericUpDown m_timeoutDaysNumericUpDownRef;
        protected NumericUpDown m_timeoutHoursNumericUpDownRef;
        protected NumericUpDown m_timeoutMinutesNumericUpDownRef;
        protected NumericUpDown m_timeoutSecondsNumericUpDownRef;
        protected DateTimePicker m_startDatePickerRef;
        protected DateTimePicker m_startTimePickerRef;
        protected CheckBox m_startImmediateCheckBoxRef;
        protected RadioButton m_numberOfTriggersRadioButtonRef;
        protected CheckBox m_enableTimeoutCheckBoxRef;
        protected NumericUpDown m_triggerCountNumericUpDownRef;
        protected NumericUpDown m_intervalDaysNumericUpDownRef;
        protected NumericUpDown m_intervalHoursNumericUpDownRef;
        protected NumericUpDown m_intervalMinutesNumericUpDownRef;
        protected NumericUpDown m_intervalSecondsNumericUpDownRef;
        protected TabControl m_settingsTabControlRef;

        /// <summary>
        /// Supplies m_MaxSamplesPerChannel, the limit every sample-count check in the validators
        /// compares against.
        /// </summary>
        protected StripChartForm m_OwnerForm;
        /// <summary>
        /// Receives status text, DisplayString descriptions and EnableControlsForValidation calls;
        /// other code reads its OKButton.Enabled as the outcome of the last validation.
        /// </summary>
        protected StripChartTriggerConfigEditor m_Editor;

        // Control variables
        protected bool m_dateTimeEditing;
        /// <summary>
        /// These editing flags decide whether code reads a control's typed Text (mid-edit) or its
        /// committed Value. m_dateTimeEditing is set true by ProcessAcquireTimespanEdit and false
        /// by ProcessAcquireTimespanValueChanged, and m_timeoutEditing follows the same pattern in
        /// the timeout methods.
        /// </summary>
        protected bool m_intervalEditing;
        protected bool m_timeoutEditing;
        protected bool m_triggerLevelEditing;
        protected bool m_triggerCountEditing;
        /// <summary>
        /// ProcessAcquireTimespanValueChanged does nothing until this is true. No code shown here
        /// sets it, so it stays false unless set elsewhere.
        /// </summary>
        protected bool m_acquireNumericUpDownsInitialized;

        // Data members
        private float m_ScanRate;
        /// <summary>
        /// Picks between the number-of-triggers and total-timespan paths in validation, description
        /// and message code throughout the class.
        /// </summary>
        protected EStopCondition m_StopCondition;
        private DateTime m_ScanStartTime;
        private TimeSpan m_AcquireTimespan;
        private TimeSpan m_StopConditionTimespan;
        /// <summary>
        /// Timeout in seconds, stored as a float by ProcessTimeoutValueChanged when stopping by
        /// trigger count.
        /// </summary>
        private float m_StopConditionTimeout;
        private int m_TriggerCount;
        /// <summary>
        /// Number of whole acquire timespans that fit in the stop timespan, computed by floor
        /// division when stopping by timespan.
        /// </summary>
        private int m_TimespanTriggerCount;
        private ETriggerType m_TriggerType;
        private bool m_StartImmediately;
        private float m_ScanTimeout;
        private TimeSpan m_ScanTimespan;
        private string m_ErrorMsg;
        protected Color m_AcquireColor;
        protected Color m_TimeoutColor;
        protected Color m_IntervalColor;
        protected Color m_TriggerCountColor;
        private Status m_CurrentStatus;

        /// <summary>
        /// Set by ValidateScanRate when the rate is above MaxValue. While set, ScanRateOkToParse
        /// fails; ProcessScanRateLeave clears it so the check runs again.
        /// </summary>
        protected bool m_maxScanRateExceeded;
        /// <summary>
        /// Set by ValidateAcquireTimespan, ValidateTimespan and ValidateTimeout, and read by
        /// ValidateScanRate when the rate sits exactly at its maximum, so the timespan error takes
        /// priority there.
        /// </summary>
        protected bool m_timeSpanTooLong;
        protected bool m_timeSpanTooShort;
        protected int m_acquireSecondsDecimals;
        protected decimal m_acquireSecondsIncrement;
        /// <summary>
        /// Remainder of the stop timespan that is not a whole multiple of the acquire timespan, as
        /// computed by CalculateUnusedTimeSpan.
        /// </summary>
        private TimeSpan m_UnusedTimespan;
        #endregion

        #region "Data Members"

        #region "Trigger"
        //
        // Trigger Data Members
        //
        public ETriggerType TriggerType
        {
            get { return this.m_TriggerType; }
            set
            {
                this.m_TriggerType = value;
            }
        }

        public virtual string ErrorMsg
        {
            get { return m_ErrorMsg; }
            set
            {
                m_ErrorMsg = value;
            }
        }

        public virtual bool StartImmediately
        {
            get { return m_StartImmediately; }
            set
            {
                m_StartImmediately = value;
            }
        }

        /// <summary>
        /// Every scan rate assignment passes through this truncation, including the one in
        /// ProcessScanRateValueChanged.
        /// </summary>
        public virtual float ScanRate
        {
            get { return m_ScanRate; }
            set
            {
                // A value of 150.7 is stored as 150, while 99.5 is kept as is; exactly 100 is not
                // greater than the threshold and keeps any fraction.
                if (value > m_defaultScanRate)
                    m_ScanRate = (int)value;
                else
                    m_ScanRate = value;
            }
        }

        public virtual DateTime ScanStartTime
        {
            get { return m_ScanStartTime; }
            set
            {
                m_ScanStartTime = value;
            }
        }

        public virtual TimeSpan AcquireTimespan
        {
            get { return m_AcquireTimespan; }
            set { m_AcquireTimespan = value; }
        }

        public virtual TimeSpan ScanTimespan
        {
            get { return m_ScanTimespan; }
            set { this.m_ScanTimespan = value; }
        }

        public virtual EStopCondition StopCondition
        {
            get { return m_StopCondition; }
            set
            {
                m_StopCondition = value;
            }
        }

        public virtual TimeSpan StopConditionTimespan
        {
            get { return m_StopConditionTimespan; }
            set { this.m_StopConditionTimespan = value; }
        }

        public virtual float StopConditionTimeout
        {
            get { return m_StopConditionTimeout; }
            set { this.m_StopConditionTimeout = value; }
        }

        public virtual float ScanTimeout
        {
            get { return this.m_ScanTimeout; }
            set
            {
                this.m_ScanTimeout = value;
            }
        }

        public virtual int TriggerCount
        {
            get { return this.m_TriggerCount; }
            set
            {
                this.m_TriggerCount = value;
            }
        }
        /// <summary>
        /// Written by ProcessAcquireTimespanValueChanged and ProcessTimeoutValueChanged as
        /// floor(stop seconds / acquire seconds); for example 60 s over 7 s gives 8.
        /// </summary>
        public int TimespanTriggerCount
        {
            get
            {
                return m_TimespanTriggerCount;
            }
            set
            {
                m_TimespanTriggerCount = value;
            }
        }

        public virtual Status CurrentStatus
        {
            get { return m_CurrentStatus; }
            set
            {
                m_CurrentStatus = value;
            }
        }

        public TimeSpan UnusedTimeSpan
        {
            get { return m_UnusedTimespan; }
            set { m_UnusedTimespan = value; }
        } 
        #endregion

        /// <summary>
        /// When false, ValidateTimeout skips all timeout checks and simply clears the status and
        /// enables the controls.
        /// </summary>
        public bool EnableTimeouts
        { 
            get { return m_EnableTimeouts; }
            set { m_EnableTimeouts = value; }
        }

        protected bool m_EnableTimeouts;
        #endregion

        #region Methods
        /// <summary>
        /// The base page reports no settings gathered by returning false; showErrors is unused
        /// here.
        /// </summary>
        public virtual bool GetCurrentDlgSettings(bool showErrors)
        {
            return false;
        }

        /// <summary>
        /// Hooks to push a timespan back into the page's controls. ProcessTimeoutEdit,
        /// ProcessTimeoutValueChanged, ShowTimespanTooShortErrorMessage and
        /// AcquireSecondsUpDown_MouseDown call them, but the base bodies do nothing.
        /// </summary>
        protected virtual void SetTimeoutTimespan(System.TimeSpan timespan)
        { }

        protected virtual void SetIntervalTimespan(System.TimeSpan timespan)
        {
        }


        protected virtual void SetAcquireTimespan(System.TimeSpan timespan)
        {
        }

        public virtual void Cancel()
        {
        }

        /// <summary>
        /// Called at the end of most Process* methods to refresh the page's text after a change;
        /// the base body does nothing.
        /// </summary>
        public virtual void ParseControlsIntoText()
        {
        }

        /// <summary>
        /// Decides whether the scan rate box can be used and yields the rate plus the seconds of
        /// data allowed at that rate. Both outputs get defaults (0 seconds, rate 1) before any
        /// early return, so callers see those on failure. The editor's description is cleared
        /// first, whatever the outcome.
        /// </summary>
        protected virtual bool ScanRateOkToParse(out decimal seconds, out float scanRate)
        {
            int maxSeconds;

            seconds = new decimal(0);
            scanRate = 1;
            m_Editor.DisplayString(string.Empty);

            // The Professional edition gets a larger seconds cap than other editions; this local
            // hides the class constant of the same name.
            if (Instrument.m_edition == Edition.Professional)
            { maxSeconds = 1000000; }
            else
            { maxSeconds = 32000; }


            if (m_maxScanRateExceeded)
            {
                return false;
            }

            // An empty box or a lone decimal point cannot be converted to a rate, so parsing stops
            // here.
            if ((m_scanRateNumericTextBoxRef.Text == "") || (m_scanRateNumericTextBoxRef.Text == "."))
            {
                return false;
            }

            // A box value of exactly int.MaxValue is rejected.
            if (m_scanRateNumericTextBoxRef.Value == new decimal(int.MaxValue))
            {
                return false;
            }

            scanRate = (float)m_scanRateNumericTextBoxRef.Value;

            // A zero rate is replaced by the box's MinValue, which OnLoad sets to 0.0001, so the
            // division below never divides by zero.
            if (scanRate == 0)
            {
                scanRate = (float)m_scanRateNumericTextBoxRef.MinValue;
            }

            // The division is done in float because scanRate is a float. With the Standard cap of
            // 32000 and a rate of 100 this gives 320 seconds; with the Professional cap and a rate
            // of 0.0001 it gives 1e10, which is clamped to int.MaxValue.
            seconds = Math.Min(new decimal(int.MaxValue), (decimal)((float)(maxSeconds / scanRate)));
            // The result can still be zero when the rate is so large that the float quotient
            // becomes zero once converted to decimal.
            if (seconds == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base page has no trigger type name and returns an empty string.
        /// </summary>
        public virtual string TriggerTypeName()
        {
            return "";
        }

        #region "Duration Strings"

        #region String.Decimal
        /// <summary>
        /// Elements are days, hours, minutes and seconds. "s" is added only for counts above 1, and
        /// callers skip zero parts, so 1 gives "1 day" and 3 gives "3 days".
        /// </summary>
        protected string GetDaysString(decimal[] time)
        {
            string text = time[0].ToString();
            text += " day";
            if (time[0] > 1)
            {
                text += "s";
            }
            return text;
        }


        /// <summary>
        /// Picks the joiner before the hours. With days present and no minutes or seconds to
        /// follow, hours are the last part and take " and " ({2,3,0,0} gives "2 days and 3 hours").
        /// With days present and more parts to follow they take ", ", and without days they take no
        /// prefix.
        /// </summary>
        protected string GetHoursString(decimal[] time)
        {
            string text;
            if ((time[0] > 0) && (time[2] == 0) && (time[3] == 0))
            {
                text = " and ";
            }
            else if (time[0] != 0)
            {
                text = ", ";
            }
            else
            {
                text = "";
            }
            text += time[1].ToString();
            text += " hour";
            if (time[1] > 1)
            {
                text += "s";
            }
            return text;
        }


        /// <summary>
        /// Minutes take a joiner only when days or hours come before them: " and " when no seconds
        /// follow, ", " otherwise. For example {1,2,5,0} builds "1 day, 2 hours and 5 minutes".
        /// </summary>
        protected string GetMinutesString(decimal[] time)
        {
            string text;
            if ((time[0] > 0) || (time[1] > 0))
            {
                if (time[3] == 0)
                {
                    text = " and ";
                }
                else
                {
                    text = ", ";
                }
            }
            else
            {
                text = "";
            }
            text += time[2].ToString();
            text += " minute";
            if (time[2] > 1)
            {
                text += "s";
            }
            return text;
        }

        /// <summary>
        /// Seconds always come last, so they take " and " whenever any larger unit is nonzero. The
        /// number of decimals shown depends on the fraction and on whether the user is typing in
        /// the acquire seconds box.
        /// </summary>
        protected string GetSecondsString(decimal[] time)
        {
            string text;
            if (((time[0] != 0) || (time[1] != 0)) || (time[2] != 0))
            {
                text = " and ";
            }
            else
            {
                text = "";
            }
            int decimals = 0;
            int milliSeconds = (int)(1000 * (time[3] - (int)time[3]));

            int milliSeconds1 = 0;
            string decimalString, temp;

            // While the acquire time is being typed, the decimal count follows the digits after
            // the point in the seconds box text, so "2.50" gives two decimals.
            if (this.m_dateTimeEditing)
            {
                decimalString = m_acquireSecondsNumericUpDownRef.Text;
                // With no point, or with nothing after the point, there are no fraction digits.
                temp = decimalString.IndexOf(".") >= 0 ? decimalString.Substring(decimalString.IndexOf(".") + 1) : string.Empty;
                milliSeconds1 = temp.Length > 0 ? 1000 * Convert.ToInt32(temp) : 0;
                decimals = temp.Length;
            }
            // Any nonzero millisecond part in the value itself forces three decimals; for example
            // 2.5 gives 500 ms and prints as "2.500".
            if ((milliSeconds > 0) || (milliSeconds1 > milliSeconds && milliSeconds > 0))
            {
                decimals = 3;
            }
            else if (!this.m_dateTimeEditing)
            {
                // With no fraction and no typing in progress, the seconds box's current
                // DecimalPlaces setting decides the precision.
                decimals = this.m_acquireSecondsNumericUpDownRef.DecimalPlaces;
            }


            // Builds a composite format such as "{0:f3}" so the seconds are printed with the
            // chosen number of decimals under the current culture.
            string secondFormat = string.Format("f{0}", decimals);
            string regionalElapsed = "{0:" + secondFormat + "}";
            text += string.Format(regionalElapsed, time[3]);
            text += " second";
            // Unlike the integer overload, this one tests for not equal to 1, so fractional values
            // such as 0.5 or 1.5 get "seconds" and only exactly 1 (even 1.000) gets "second".
            if (time[3] != 1)
            {
                text += "s";
            }
            return text;
        }

        #endregion

        #region String.Int
        /// <summary>
        /// Integer counterparts of the decimal helpers above, with the same joiner rules, used when
        /// all parts are whole numbers.
        /// </summary>
        protected string GetDaysString(int[] time)
        {
            string text = time[0].ToString();
            text += " day";
            if (time[0] > 1)
            {
                text += "s";
            }
            return text;
        }


        protected string GetHoursString(int[] time)
        {
            string text;
            if ((time[0] > 0) && (time[2] == 0) && (time[3] == 0))
            {
                text = " and ";
            }
            else if (time[0] != 0)
            {
                text = ", ";
            }
            else
            {
                text = "";
            }
            text += time[1].ToString();
            text += " hour";
            if (time[1] > 1)
            {
                text += "s";
            }
            return text;
        }


        protected string GetMinutesString(int[] time)
        {
            string text;
            if ((time[0] > 0) || (time[1] > 0))
            {
                if (time[3] == 0)
                {
                    text = " and ";
                }
                else
                {
                    text = ", ";
                }
            }
            else
            {
                text = "";
            }
            text += time[2].ToString();
            text += " minute";
            if (time[2] > 1)
            {
                text += "s";
            }
            return text;
        }

        /// <summary>
        /// Whole seconds with no decimals; "s" is added only above 1, and callers pass only nonzero
        /// seconds.
        /// </summary>
        protected string GetSecondsString(int[] time)
        {
            string text;
            if ((time[0] != 0) || (time[1] != 0) || (time[2] != 0))
            {
                text = " and ";
            }
            else
            {
                text = "";
            }
            text += time[3].ToString();
            text += " second";
            if (time[3] > 1)
            {
                text += "s";
            }
            return text;
        }
        #endregion

        #endregion

        #region "Control Events"

        /// <summary>
        /// A control counts as initialized only when its Tag unboxes to ControlState.Initialized. A
        /// null sender, a null Tag or a Tag of another type raises an exception, which is caught
        /// and reported as false.
        /// </summary>
        protected bool IsInitialized(object sender)
        {
            try
            {
                Control control = sender as Control;
                ControlState state = (ControlState)control.Tag;

                if (state == ControlState.Initialized)
                { return true; }
                else
                { return false; }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only for up-downs whose Tag is boolean true. After a digit, Delete or Backspace key, it
        /// resizes DecimalPlaces and Increment to match the digits typed after the point, capped at
        /// six.
        /// </summary>
        protected void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
        {
            // Only allow direct key presses for the trigger level controls
            if ((control.Tag != null) && ((bool)control.Tag == true))
            {
                if ((((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) ||
                    ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9))) ||
                    ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back)))
                {
                    string text = control.Text;
                    int pointPos = text.IndexOf('.');
                    if (pointPos >= 0)
                    {

                        // The second child control is treated as the up-down's text box so the
                        // caret can be saved and put back, since changing DecimalPlaces can
                        // reformat the text and move it.
                        TextBoxBase txtBox = (TextBoxBase)control.Controls[1];
                        int position = txtBox.SelectionStart;
                        // For "2.345" the point is at index 1 and the length is 5, so there are 3
                        // decimal places and the increment becomes 0.001.
                        int decimalPlaces = (text.Length - pointPos) - 1;
                        if (decimalPlaces > 6)
                        {
                            decimalPlaces = 6;
                        }
                        control.DecimalPlaces = decimalPlaces;
                        control.Increment = Convert.ToDecimal(((double)1) / Math.Pow((double)10, (double)decimalPlaces));
                        txtBox.SelectionStart = position;
                    }
                    else
                    {
                        control.DecimalPlaces = 0;
                        // The decimal with value 10 and scale 1 equals 1.0, so whole-number boxes
                        // step by one.
                        control.Increment = new decimal(10, 0, 0, false, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Sets precision from a given value string rather than from the control's text. A trailing
        /// point still gives one place: "5." gives 1 place and step 0.1, "5" gives 0 places and
        /// step 1.
        /// </summary>
        protected void SetDecimalPlaces(NumericUpDown control, string valueText)
        {
            string text = valueText;
            int pointPos = text.IndexOf('.');
            if (pointPos >= 0)
            {
                int decimalPlaces = (text.Length) - pointPos - 1;
                decimalPlaces = Math.Max(1, decimalPlaces);

                if (decimalPlaces > 6)
                { decimalPlaces = 6; }

                control.DecimalPlaces = decimalPlaces;
                control.Increment = Convert.ToDecimal(((double)1) / Math.Pow((double)10, (double)decimalPlaces));
            }
            else
            {
                control.DecimalPlaces = 0;
                control.Increment = new decimal(10, 0, 0, false, 1);
            }

            if (valueText != control.Text)
            {
                valueText = control.Text;
            }
        }

        #endregion

        #region "Validation Events"

        //
        //  Show the minimum timeout or Acquire timespan.
        //
        protected string GetMinimumTimespanAsString(float scanRate)
        {
            // Builds the "minimum acquisition time" message from one sample period, 1 / scanRate
            // seconds, turned into TimeSpan ticks of 100 ns each (10,000,000 per second).
            string s = string.Empty;
            decimal tenthsSeconds = 1.0m / (decimal)scanRate;
            TimeSpan timespan = new TimeSpan((long)(tenthsSeconds * 10000000));

            // The seconds element holds whole seconds only. For a rate of 0.0001 the period is
            // 10000 s, which splits into {0, 2, 46, 40}.
            decimal[] time = new decimal[] { timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds };

            // For rates above 1000 per second the period is under a millisecond, so 0.001 s is
            // shown instead; a rate of 2000 gives 0.0005 s, which becomes 0.001.
            if (tenthsSeconds < m_minSeconds)
            {
                time[3] = m_minSeconds;
            }

            s = "At this scan rate the acquisition time must be " +
                     "greater than or equal to";
            s += Environment.NewLine;

            if (time[0] != decimal.Zero)
            {
                s += this.GetDaysString(time);
            }

            if (time[1] != decimal.Zero)
            {
                s += this.GetHoursString(time);
            }

            if (time[2] != decimal.Zero)
            {
                s += this.GetMinutesString(time);
            }
            if (time[3] != decimal.Zero)
            {
                s += this.GetSecondsString(time);
            }

            s += ".";
            return s;
        }

        /// <summary>
        /// Heads the message according to the stop condition and then appends only the nonzero
        /// whole-unit parts of the minimum timeout, for example 300 s as "5 minutes".
        /// </summary>
        protected virtual string GetMinimumTimeoutAsString(TimeSpan minTimout)
        {
            string s = string.Empty;
            decimal[] time = new decimal[] { minTimout.Days, minTimout.Hours, minTimout.Minutes, minTimout.Seconds };

            if (m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                s = "For the specified number of triggers the minimum timeout timepsan is";
            }
            else
            {
                s = "For the specified acquire timespan the minimum timepsan is";
            }

            s += Environment.NewLine;
            if (time[0] != 0)
            {
                s += GetDaysString(time);
            }

            if (time[1] != 0)
            {
                s += GetHoursString(time);
            }

            if (time[2] != 0)
            {
                s += GetMinutesString(time);
            }

            if (time[3] != 0)
            {
                s += GetSecondsString(time);
            }

            s += ".";
            return s;
        }

        /// <summary>
        /// Returns an empty string, so the maximum-timeout branches in ShowStopConditionDescription
        /// display an empty description.
        /// </summary>
        protected string GetMaximumTimeoutAsString(TimeSpan minTimout)
        {
            return string.Empty;
        }

        //
        // Easy code to show the maximum acquire timespan
        protected string GetMaximumTimespanAsString(TimeSpan maxTimespan)
        {
            string s = string.Empty;
            s = "At this scan rate, the maximum amount of data that can be collected is";
            s += Environment.NewLine;

            // Milliseconds are folded into the seconds element as a fraction. 1 h 2 min 3.5 s
            // becomes {0, 1, 2, 3.5} and reads "1 hour, 2 minutes and 3.500 seconds".
            decimal[] time = new decimal[] { maxTimespan.Days, maxTimespan.Hours, 
                                             maxTimespan.Minutes, (decimal)maxTimespan.Seconds + (decimal)maxTimespan.Milliseconds / 1000 };
            if (time[0] != 0)
            {
                s += this.GetDaysString(time);
            }

            if (time[1] != 0)
            {
                s += this.GetHoursString(time);
            }

            if (time[2] != 0)
            {
                s += this.GetMinutesString(time);
            }

            if (time[3] != 0)
            {
                s += this.GetSecondsString(time);
            }

            s += ".";
            return s;
        }

        /// <summary>
        /// The visible flag only chooses the color: red for an error, black for information. An
        /// empty message clears the label.
        /// </summary>
        protected void UpdateStatusLabel(string msg, bool visible)
        {
            m_Editor.ToolStripStatusLabel.Text = msg;

            if (visible)
            {
                m_Editor.ToolStripStatusLabel.ForeColor = Color.Red;
            }
            else
            {
                m_Editor.ToolStripStatusLabel.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Hook for subclasses. The base does nothing; the overload below does the actual checks.
        /// </summary>
        protected virtual void ValidateScanRate(bool displayMsgIfEqual)
        { }

        /// <summary>
        /// The box's Tag is left false unless a passing branch at the end sets it true, so callers
        /// can tell whether the last rate was accepted. Checks run in a fixed order, and each
        /// failing one returns at once.
        /// </summary>
        protected virtual void ValidateScanRate(decimal value, bool displayMsgIfEqual)
        {
            m_scanRateNumericTextBoxRef.Tag = false;
            m_maxScanRateExceeded = false;

            int sampleCount;
            // The samples to collect are rate times the acquire timespan when stopping by trigger
            // count, or rate times the total timespan otherwise; 1000 per second over 10 s gives
            // 10000. The product is clamped to int.MaxValue in double before the cast.
            if (this.m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                sampleCount = (int)Math.Min((double)int.MaxValue,
                    ((double)value * this.AcquireTimespan.TotalSeconds));
            }
            else
            {
                sampleCount = (int)Math.Min((double)int.MaxValue,
                    ((double)value * this.StopConditionTimespan.TotalSeconds));

            }

            if (m_scanRateNumericTextBoxRef.Text == string.Empty)
            {
                m_Editor.EnableControlsForValidation(false);
                return;
            }

            // A rate exactly at the minimum shows a black notice and returns without enabling the
            // controls or setting Tag to true.
            if (value == m_scanRateNumericTextBoxRef.MinValue)
            {
                UpdateStatusLabel(m_minScanRateReached, false);
                return;
            }

            if (value < m_scanRateNumericTextBoxRef.MinValue)
            {
                UpdateStatusLabel(string.Format(m_minScanRateExceeded, m_scanRateNumericTextBoxRef.MinValue), true);
                return;
            }

            // Only this branch sets m_maxScanRateExceeded, which then makes ScanRateOkToParse fail
            // until ProcessScanRateLeave clears it.
            if (value > m_scanRateNumericTextBoxRef.MaxValue)
            {
                m_Editor.EnableControlsForValidation(false);
                UpdateStatusLabel(string.Format(m_MaxScanRateExceededMsg, m_scanRateNumericTextBoxRef.MaxValue), true);
                m_maxScanRateExceeded = true;
                return;
            }

            if (sampleCount == 0)
            {
                m_Editor.EnableControlsForValidation(false);
                UpdateStatusLabel(m_scanRateTooSmallMsg, true);
                return;
            }

            // Too many samples for the owner form's limit. Controls are disabled only if the OK
            // button is enabled at that moment.
            if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
            {
                if (m_Editor.OKButton.Enabled)
                {
                    m_Editor.EnableControlsForValidation(false);
                }
                UpdateStatusLabel(m_scanRateTooLargeMsg, true);
                return;
            }

            // the scale rate is partly determined by the range on the acquire timspan, so need to validate it
            if (value == m_scanRateNumericTextBoxRef.MaxValue)
            {
                // At exactly the maximum rate, a timespan error from an earlier validation is
                // shown in preference to the rate notice. The "maximum reached" notice appears
                // only while the box has focus.
                if (displayMsgIfEqual == true)
                {
                    if (m_timeSpanTooLong)
                    { UpdateStatusLabel(m_timeSpanTooLongMsg, true); return; }
                    if (m_timeSpanTooShort)
                    { UpdateStatusLabel(m_timeSpanTooShortMsg, true); return; }
                    if (m_scanRateNumericTextBoxRef.ContainsFocus)
                    {
                        UpdateStatusLabel(m_MaxScanRateReachedMsg, false);
                        m_Editor.EnableControlsForValidation(true);
                        m_scanRateNumericTextBoxRef.Tag = true;
                        return;
                    }
                    else if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
                    {
                        UpdateStatusLabel(m_timeSpanTooLongMsg, true);
                        return;
                    }

                    UpdateStatusLabel("", false);
                    m_Editor.EnableControlsForValidation(true);
                    m_scanRateNumericTextBoxRef.Tag = true;
                    return;
                }
            }

            UpdateStatusLabel("", false);
            m_Editor.EnableControlsForValidation(true);
            m_scanRateNumericTextBoxRef.Tag = true;
        }

        /// <summary>
        /// Starts by disabling the controls and clearing the timespan flags. Only a fully passing
        /// check re-enables the controls and sets the seconds box's Tag to true.
        /// </summary>
        protected virtual void ValidateAcquireTimespan(TimeSpan value, bool displayMsgIfEqual)
        {
            this.m_Editor.EnableControlsForValidation(false);
            m_timeSpanTooLong = false;
            m_timeSpanTooShort = false;

            this.m_acquireSecondsNumericUpDownRef.Tag = false;

            int sampleCount;
            // While typing, the up-downs' Text is read because their Value may not be committed
            // yet. The value parameter is not used on this path.
            if (this.m_dateTimeEditing)
            {
                decimal seconds = Convert.ToDecimal(this.m_acquireSecondsNumericUpDownRef.Text);
                // The seconds text is split into whole seconds and milliseconds: "2.75" gives 750
                // ms and 2 whole seconds for the TimeSpan constructor.
                int milliSeconds = (int)(1000 * (seconds - (int)seconds));
                seconds = seconds - (decimal)milliSeconds / 1000;
                TimeSpan timespan = new TimeSpan(Convert.ToInt32(this.m_acquireDaysNumericUpDownRef.Text),
                    Convert.ToInt32(this.m_acquireHoursNumericUpDownRef.Text),
                    Convert.ToInt32(this.m_acquireMinutesNumericUpDownRef.Text),
                    Convert.ToInt32(seconds),
                    milliSeconds);
                // The sample count uses the ScanRate property, not the text in the rate box.
                sampleCount = (int)Math.Min((double)int.MaxValue, Convert.ToDouble(this.ScanRate) * timespan.TotalSeconds);
            }
            else
            {
                sampleCount = (int)Math.Min((double)int.MaxValue, Convert.ToDouble(this.ScanRate) * this.AcquireTimespan.TotalSeconds);
            }

            // While the rate box is out of range the timespan check is skipped and the controls
            // stay disabled with no new message, so the rate error stays visible.
            if (m_scanRateNumericTextBoxRef.MaxValueExceeded || m_scanRateNumericTextBoxRef.MinValueExceeded)
            {
                m_Editor.EnableControlsForValidation(false);
                return;
            }
            else if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
            {
                UpdateStatusLabel(m_timeSpanTooLongMsg, true);
                m_timeSpanTooLong = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }

            // A timespan shorter than one sample period truncates to zero samples; for example 100
            // per second over 0.005 s gives 0.5, which becomes 0.
            if (sampleCount == 0)
            {
                this.UpdateStatusLabel(this.m_timeSpanTooShortMsg, true);
                this.m_timeSpanTooShort = true;
                this.m_Editor.EnableControlsForValidation(false);
                return;
            }

            UpdateStatusLabel("", false);

            m_acquireSecondsNumericUpDownRef.Tag = true;
            m_Editor.EnableControlsForValidation(true);
        }

        /// <summary>
        /// Checks the total stop timespan: it must hold between 1 and m_MaxSamplesPerChannel
        /// samples at the current rate, and it must be at least one acquire timespan long.
        /// </summary>
        protected virtual void ValidateTimespan(TimeSpan value, bool displayMsgIfEqual)
        {
            m_Editor.EnableControlsForValidation(false);
            m_timeSpanTooLong = false;
            m_timeSpanTooShort = false;

            uint sampleCount = (uint)(Convert.ToDouble(ScanRate) * value.TotalSeconds);

            if (sampleCount > m_OwnerForm.m_MaxSamplesPerChannel)
            {
                UpdateStatusLabel(m_timeSpanTooLongMsg, true);
                m_timeSpanTooLong = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }

            if (sampleCount == 0)
            {
                UpdateStatusLabel(m_timeSpanTooShortMsg, true);
                m_timeSpanTooShort = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }

            // With a rate of 10 and an acquire timespan of 5 s, a 3 s total passes the sample
            // checks (30 samples) but fails here because 3 < 5.
            if (value.TotalSeconds < this.AcquireTimespan.TotalSeconds)
            {
                UpdateStatusLabel(m_timeSpanSmallerThanAcquireTime, true);
                m_timeSpanTooShort = true;
                m_Editor.EnableControlsForValidation(false);
                return;
            }

            UpdateStatusLabel("", false);
            m_Editor.EnableControlsForValidation(true);
        }

        /// <summary>
        /// With timeouts enabled, a timeout must be nonzero and long enough for every trigger's
        /// acquisition; too short also sets m_timeSpanTooShort for ValidateScanRate.
        /// </summary>
        protected virtual void ValidateTimeout(TimeSpan value, bool displayMsgIfEqual)
        {
            if (this.EnableTimeouts)
            {

                // The upper bound is the total seconds currently held in the timeout up-downs.
                double maxTimeOut = (double)(this.m_timeoutDaysNumericUpDownRef.Value * 86400 +
                    this.m_timeoutHoursNumericUpDownRef.Value * 3600 +
                    this.m_timeoutMinutesNumericUpDownRef.Value * 60 +
                    this.m_timeoutSecondsNumericUpDownRef.Value);

                this.m_Editor.EnableControlsForValidation(false);
                if (value.TotalSeconds == 0)
                {
                    this.UpdateStatusLabel(this.m_timeoutTooSmallMsg, true);
                    this.m_timeSpanTooShort = true;
                    this.m_Editor.EnableControlsForValidation(false);
                    return;
                }
                else if(value.TotalSeconds < this.TriggerCount * this.AcquireTimespan.TotalSeconds)
                {
                    this.UpdateStatusLabel(this.m_timeoutTooSmallMsg, true);
                    this.m_timeSpanTooShort = true;
                    this.m_Editor.EnableControlsForValidation(false);
                    return;
                }
                else if (value.TotalSeconds > maxTimeOut)
                {
                    this.UpdateStatusLabel(this.m_timeoutTooLargeMsg, true);
                    this.m_Editor.EnableControlsForValidation(false);
                    return;
                }

                UpdateStatusLabel("", false);
                m_Editor.EnableControlsForValidation(true);
            }
            else
            {
                UpdateStatusLabel("", false);
                m_Editor.EnableControlsForValidation(true);
            }
        }

        /// <summary>
        /// Describes when the trigger arms, using the date and time pickers' displayed text when
        /// the page is not set to start immediately.
        /// </summary>
        protected virtual void ShowTriggerArmDescription()
        {
            string str = string.Empty;
            string temp = string.Empty;

            if (m_startImmediateCheckBoxRef.Checked)
            {
                temp = "immediately.";
            }
            else
            {
                temp = "on ";
                temp = temp + m_startDatePickerRef.Text + " at " + m_startTimePickerRef.Text + ".";
            }

            str = "Once the DAQ Start button is pressed, the trigger will be armed " +
                temp;
            m_Editor.DisplayString(str);
        }
        #endregion

        #region "Control Events"

        //
        // Process the Acquire numericUpDown keyDown event.
        //
        protected virtual void ValidateAcquireTimespanEdit(NumericUpDown sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;

            //
            // Validate the user entered text
            //
            if (((((((keyCode >= Keys.D0) && (keyCode <= Keys.D9))  ||
                      ((keyCode >= Keys.NumPad0) && (keyCode <= Keys.NumPad9))) ||
                      ((keyCode == Keys.Delete) || (keyCode == Keys.Back)))     ||
                      ((keyCode == Keys.Left) || (keyCode == Keys.Right)))      ||
                      ((keyCode == Keys.Home) || (keyCode == Keys.End))))
            {
                NumericUpDown control = sender;
                // When the box holds 0, its text is blanked so the typed digit replaces the zero
                // instead of being added to it.
                if (control.Value == 0)
                    control.Text = "";
                e.SuppressKeyPress = false;
                return;
            }
            e.SuppressKeyPress = true;
        }
        //
        // 
        //
        protected virtual void ProcessAcquireTimespanEdit(NumericUpDown sender)
        {
            if ((sender != null) && (sender.Text != string.Empty))
            {
                Decimal controlValue = Convert.ToDecimal(sender.Text);
                if (sender != m_acquireSecondsNumericUpDownRef)
                { 
                    controlValue = Math.Round(controlValue, 0); 
                }
                if ((controlValue >= sender.Minimum) && (controlValue <= sender.Maximum))
                {
                    decimal timespanValue = Convert.ToDecimal(m_acquireSecondsNumericUpDownRef.Text);
                    int milliSeconds = (int)(1000 * (timespanValue - (int)timespanValue));

                    m_AcquireColor = m_UserColor;

                    // Set before validating so ValidateAcquireTimespan and GetSecondsString read
                    // the boxes' typed text rather than their Values.
                    m_dateTimeEditing = true;

                    TimeSpan timespan = new TimeSpan(Convert.ToInt32(m_acquireDaysNumericUpDownRef.Text),
                        Convert.ToInt32(m_acquireHoursNumericUpDownRef.Text),
                        Convert.ToInt32(m_acquireMinutesNumericUpDownRef.Text),
                        Convert.ToInt32(timespanValue),
                        milliSeconds);

                    ValidateAcquireTimespan(timespan, true);

                    ParseControlsIntoText();
                }
                else
                {
                    // An out-of-range entry is discarded by putting the committed Value back as
                    // text.
                    sender.Text = sender.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Enables the OK and APPLY buttons on the time/date tab, then
        /// calls ValidateAcquireTime to check for any problems.
        /// </summary>
        /// <param name="sender"></param>
        protected virtual void ProcessAcquireTimespanValueChanged(object sender)
        {
            if (m_acquireNumericUpDownsInitialized)
            {
                int milliSeconds = (int)(1000 * (m_acquireSecondsNumericUpDownRef.Value -
                    (int)m_acquireSecondsNumericUpDownRef.Value));

                AcquireTimespan = new TimeSpan((int)m_acquireDaysNumericUpDownRef.Value,
                    (int)m_acquireHoursNumericUpDownRef.Value,
                    (int)m_acquireMinutesNumericUpDownRef.Value,
                    (int)m_acquireSecondsNumericUpDownRef.Value,
                    milliSeconds);

                // Cleared so validation and descriptions use the committed Values again.
                m_dateTimeEditing = false;
                this.ValidateAcquireTimespan(this.AcquireTimespan, true);
                // An enabled OK button here means the validation just above passed, so the derived
                // counts are based on an accepted timespan.
                if (this.m_Editor.OKButton.Enabled)
                {
                    if (this.StopCondition == EStopCondition.eTimespan)
                    {
                        this.TimespanTriggerCount = (int)(this.StopConditionTimespan.TotalSeconds / this.AcquireTimespan.TotalSeconds);
                    }
                    

                    // Skipped for a zero acquire timespan, which would divide by zero in
                    // CalculateUnusedTimeSpan.
                    if (this.AcquireTimespan.TotalSeconds > 0)
                    { this.UnusedTimeSpan = CalculateUnusedTimeSpan(); }

                }

                ParseControlsIntoText();
            }
        }

        /// <summary>
        /// Passes through the ScanRate setter first, so a typed 150.7 is validated as 150.
        /// </summary>
        protected virtual void ProcessScanRateValueChanged()
        {
            ScanRate = (float)m_scanRateNumericTextBoxRef.Value;

            ValidateScanRate(System.Convert.ToDecimal(ScanRate), true);

            ParseControlsIntoText();
        }

        /// <summary>
        /// Validates the box's raw value, not the truncated ScanRate.
        /// </summary>
        protected virtual void ProcessScanRateLeave()
        {
            // Force the program to display the max scan error label
            m_maxScanRateExceeded = false;

            ValidateScanRate(this.m_scanRateNumericTextBoxRef.Value, true);

            ParseControlsIntoText();
        }

        protected void ProcessGenericUpDownLeave(object sender, EventArgs e)
        {
            // A blank box is reset to its Minimum on leaving, so later Convert.ToInt32 calls on
            // its text find a number.
            NumericUpDown control = sender as NumericUpDown;
            if (control.Text == string.Empty)
            {
                control.Value = control.Minimum;
                control.Text = control.Value.ToString();
            }
            string text = control.Value.ToString();
        }

        /// <summary>
        /// Sets the acquire seconds box's decimal places from the digits after the point in the
        /// scan rate's text; a rate of 12.5 gives one decimal place.
        /// </summary>
        protected virtual void ProcessAcquireTimeLeave()
        {
            m_acquireSecondsText = ScanRate.ToString();
            SetDecimalPlaces(m_acquireSecondsNumericUpDownRef, m_acquireSecondsText);

            ParseControlsIntoText();
        }

        /// <summary>
        /// Same key filter as ValidateAcquireTimespanEdit, applied to the timeout boxes: whole
        /// numbers only, with a zero cleared before typing.
        /// </summary>
        protected virtual void ValidateTimeoutEdit(NumericUpDown sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;

            // Validate the user entered text
            if (((((((keyCode >= Keys.D0) && (keyCode <= Keys.D9)) ||
                      ((keyCode >= Keys.NumPad0) && (keyCode <= Keys.NumPad9))) ||
                      ((keyCode == Keys.Delete) || (keyCode == Keys.Back))) ||
                      ((keyCode == Keys.Left) || (keyCode == Keys.Right))) ||
                      ((keyCode == Keys.Home) || (keyCode == Keys.End))))
            {
                NumericUpDown control = sender;
                if (control.Value == 0)
                    control.Text = "";
                e.SuppressKeyPress = false;
                return;
            }
            e.SuppressKeyPress = true;
        }

        protected virtual void ProcessTimeoutEdit(NumericUpDown sender)
        {
            if ((sender != null) && (sender.Text != string.Empty))
            {
                // Each timeout part is rounded to a whole number before the range check, since the
                // TimeSpan below takes whole units.
                Decimal controlValue = Math.Round(Convert.ToDecimal(sender.Text), 0);

                if ((controlValue >= sender.Minimum) && (controlValue <= sender.Maximum))
                {
                    m_TimeoutColor = m_UserColor;

                    StopConditionTimespan = new TimeSpan(Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Text),
                        Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Text) ,
                        Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Text),
                        Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Text));

                    this.SetTimeoutTimespan(this.StopConditionTimespan);
                    // When stopping by trigger count the entry is checked as a timeout; otherwise
                    // it is checked as the total acquisition timespan.
                    if (this.m_StopCondition == EStopCondition.eNumberOfTriggers)
                        this.ValidateTimeout(StopConditionTimespan, true);
                    else
                        this.ValidateTimespan(StopConditionTimespan, true);

                    // Set after validation so ShowStopConditionDescription reads the typed timeout
                    // text.
                    m_timeoutEditing = true;

                    ParseControlsIntoText();
                }
                else
                {
                    sender.Text = sender.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Updates the timeout timeperiod on either the numtriggers.
        /// </summary>
        protected virtual void ProcessTimeoutValueChanged()
        {
            // Trigger-count mode stores the timeout as seconds; 1 day 2 hours becomes 93600 s.
            if (this.m_StopCondition == EStopCondition.eNumberOfTriggers)
            {
                TimeSpan timeout = new TimeSpan(Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Value));

                this.StopConditionTimeout = (float)timeout.TotalSeconds;

                this.SetTimeoutTimespan(timeout);
                this.ValidateTimeout(timeout, true);
            }
            else
            {
                TimeSpan timespan = new TimeSpan(Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Value),
                   Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Value));

                this.StopConditionTimespan = timespan;
                // In timespan mode the trigger count is re-derived by floor division before
                // validation, for example 60 s over 7 s gives 8.
                this.TimespanTriggerCount = (int)(this.StopConditionTimespan.TotalSeconds / this.AcquireTimespan.TotalSeconds);
                this.SetTimeoutTimespan(this.StopConditionTimespan);
                this.ValidateTimespan(this.StopConditionTimespan, true);


            }

            m_timeoutEditing = false;

            ParseControlsIntoText();
        }


        //
        // Show the the description for the current stop condition
        //
        protected virtual void ShowStopConditionDescription()
        {
            int[] time;
            int seconds = 0;
            string txt = string.Empty;
            string desc = string.Empty;

            // An enabled OK button means the last validation passed, so a normal description is
            // built. Otherwise the branch further down explains the minimum or maximum timeout
            // instead.
            if (m_Editor.OKButton.Enabled)
            {
                // The use is currently entering parameters
                if (m_numberOfTriggersRadioButtonRef.Checked)
                {
                    if (m_enableTimeoutCheckBoxRef.Checked)
                    {
                        if (m_timeoutEditing)
                        { time = new int[] { Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Text),
                                            Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Text),
                                            Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Value),
                                            Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Value)};
                        }
                        else
                        { time = new int[] {(int)m_timeoutDaysNumericUpDownRef.Value,
                                            (int)m_timeoutHoursNumericUpDownRef.Value,
                                            (int)m_timeoutMinutesNumericUpDownRef.Value,
                                            (int)m_timeoutSecondsNumericUpDownRef.Value};
                        }
                        // The unit counts are summed only to test whether any part is nonzero; the
                        // total is not a number of seconds.
                        seconds = 0;
                        for (int i = 0; i < time.Length; i++)
                        {
                            seconds += time[i];
                        }

                        txt = string.Empty;
                        if (seconds > 0)
                        {
                            if (time[0] > 0)
                            {
                                txt += this.GetDaysString(time);
                            }

                            if (time[1] > 0)
                            {
                                txt += this.GetHoursString(time);
                            }

                            if (time[2] > 0)
                            {
                                txt += this.GetMinutesString(time);
                            }

                            if (time[3] > 0)
                            {
                                txt += this.GetSecondsString(time);
                            }
                        }
                        else
                        {
                            txt = string.Empty;
                        }
                    }

                    double numberOfTriggers;
                    if (m_triggerCountEditing)
                    { numberOfTriggers = Convert.ToDouble(m_triggerCountNumericUpDownRef.Text); }
                    else
                    { numberOfTriggers = Convert.ToDouble(m_triggerCountNumericUpDownRef.Value); }
                    TimeSpan timespan = new TimeSpan((int)m_acquireDaysNumericUpDownRef.Value,
                        (int)m_acquireHoursNumericUpDownRef.Value,
                        (int)m_acquireMinutesNumericUpDownRef.Value,
                        (int)m_acquireSecondsNumericUpDownRef.Value);

                    double totalTime = numberOfTriggers * timespan.TotalSeconds;

                    // Uses the committed trigger count Value, with "trigger" made plural above 1.
                    // The timeout sentence is added only when the timeout is enabled and nonzero.
                    desc = "The acquisition will stop after " + m_triggerCountNumericUpDownRef.Value.ToString() + " trigger";
                    if (m_triggerCountNumericUpDownRef.Value > 1)
                    {
                        desc += "s.";
                    }
                    else
                    {
                        desc += ".";
                    }

                    if (txt != null && txt != string.Empty)
                    {
                        desc += Environment.NewLine;
                        desc += "If the time for all triggers exceeds ";
                        desc += txt;
                        desc += " then the acquisition will stop.";
                    }
                }
                else
                {
                    TimeSpan timespan;

                    if (m_dateTimeEditing)
                    {
                        timespan = new TimeSpan(Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Text),
                        Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Text),
                        Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Text),
                        Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Text));
                    }
                    else
                    {
                        timespan = new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value,
                        (int)m_timeoutHoursNumericUpDownRef.Value,
                        (int)m_timeoutMinutesNumericUpDownRef.Value,
                        (int)m_timeoutSecondsNumericUpDownRef.Value);
                    }

                    // The remainder is subtracted so the stated total is a whole multiple of the
                    // acquire time. With a 65 s total and a 10 s acquire time the remainder is 5
                    // s, so the description reads "1 minute".
                    TimeSpan unused = CalculateUnusedTimeSpan();
                    timespan = timespan.Subtract(unused);
                    time = new int[] { timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds };

                    seconds = 0;
                    for (int i = 0; i < time.Length; i++)
                    {
                        seconds += time[i];
                    }

                    txt = string.Empty;
                    if (seconds > 0)
                    {
                        if (time[0] > 0)
                        {
                            txt += this.GetDaysString(time);
                        }

                        if (time[1] > 0)
                        {
                            txt += this.GetHoursString(time);
                        }

                        if (time[2] > 0)
                        {
                            txt += this.GetMinutesString(time);
                        }

                        if (time[3] > 0)
                        {
                            txt += this.GetSecondsString(time);
                        }

                        desc = "The acquisition will stop after " + txt + " of data has been collected.";
                    }
                    else//if no txt, then Time == 0 as such.
                    {
                        desc = string.Empty;
                    }

                    // The extra line appears only when something was actually trimmed and some
                    // time is left.
                    if (seconds > 0 && unused.TotalSeconds > 0)
                    {
                        desc += Environment.NewLine;
                        desc = desc + "The timespan has been decreased to " +
                            txt + " so that it is a multiple of the acquire time.";
                    }


                }
            }
            else
            {
                // This section is called before the text boxes are verified. Need to
                // check if the time, scanrate and/or trigger count are entered correctly
                // before doing any tests
                TimeSpan acquireTimespan = new TimeSpan((int)m_acquireDaysNumericUpDownRef.Value,
                        (int)m_acquireHoursNumericUpDownRef.Value,
                        (int)m_acquireMinutesNumericUpDownRef.Value,
                        (int)m_acquireSecondsNumericUpDownRef.Value);

                TimeSpan timeoutTimespan = new TimeSpan((int)m_timeoutDaysNumericUpDownRef.Value,
                        (int)m_timeoutHoursNumericUpDownRef.Value,
                        (int)m_timeoutMinutesNumericUpDownRef.Value,
                        (int)m_timeoutSecondsNumericUpDownRef.Value);

                // The interval here is built from the same acquire up-downs as acquireTimespan.
                TimeSpan intervalTimespan = new TimeSpan((int)m_acquireDaysNumericUpDownRef.Value,
                        (int)m_acquireHoursNumericUpDownRef.Value,
                        (int)m_acquireMinutesNumericUpDownRef.Value,
                        (int)m_acquireSecondsNumericUpDownRef.Value);


                double numberOfTriggers;
                if (m_triggerCountEditing)
                { numberOfTriggers = Convert.ToDouble(m_triggerCountNumericUpDownRef.Text); }
                else
                { numberOfTriggers = Convert.ToDouble(m_triggerCountNumericUpDownRef.Value); }

                if (m_StopCondition == EStopCondition.eNumberOfTriggers)
                {
                    // The minimum timeout is trigger count times acquire seconds: 10 triggers of
                    // 30 s need 300 s, shown as "5 minutes".
                    double minimumTimespan = numberOfTriggers * acquireTimespan.TotalSeconds;
                    if (timeoutTimespan.TotalSeconds < minimumTimespan)
                    {

                        desc = GetMinimumTimeoutAsString(new System.TimeSpan(0, 0, (int)minimumTimespan));
                    }
                    else if (timeoutTimespan.TotalSeconds > maxSeconds)
                    {
                        desc = GetMaximumTimeoutAsString(new System.TimeSpan(0, 0, (int)minimumTimespan));
                    }
                }
                else
                {
                    if (timeoutTimespan.TotalSeconds < intervalTimespan.TotalSeconds)
                    {
                        desc = GetMinimumTimeoutAsString(intervalTimespan);
                    }
                    else if (timeoutTimespan.TotalSeconds > maxSeconds)
                    {
                        desc = this.GetMaximumTimeoutAsString(new TimeSpan(0, 0, maxSeconds));
                    }


                }
            }
            // When none of the branches above assigns a description, an empty string is passed.
            m_Editor.DisplayString(desc);
        }

        /// <summary>
        /// Validate the currently trigger count in the trigger aquisition page.  If 
        /// the count exceeds the maximum possible for the current configuration
        /// present the user with an option to change the trigger count to the maximum.
        /// If the user selects no, the trigger count is highlighted in red
        /// </summary>
        /// <param name="triggerCount">Currently trigger count value in the edit box</param>
        /// <returns>Always false.</returns>
        protected virtual bool ShowTriggerCountTooHighErrorMessage(int triggerCount)
        {
            ErrorMsg = "The trigger count is too high for the specified rate and acquisition timespan";

            ErrorMsg += Environment.NewLine;
            ErrorMsg += string.Format("The maximum trigger count is {0}.", m_maxTriggers);
            ErrorMsg += Environment.NewLine;
            ErrorMsg += Environment.NewLine;
            ErrorMsg += Environment.NewLine;
            ErrorMsg += "Would you like to set the trigger count to this value?";

            // Yes sets the count to m_maxTriggers in the normal color; No colors the box red and
            // focuses it so the user can change it.
            DialogResult result = MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (result == DialogResult.Yes)
            {
                m_triggerCountNumericUpDownRef.ForeColor = m_UserColor;
                m_triggerCountNumericUpDownRef.Value = Convert.ToDecimal(m_maxTriggers);
            }
            else
            {
                m_triggerCountNumericUpDownRef.ForeColor = m_ErrorColor;
                m_triggerCountNumericUpDownRef.Focus();
            }

            return false;
        }

        /// <summary>
        /// Brings up a message box asking if the user wishes to set the value of the total timespan
        /// to an acceptable value.  
        /// </summary>
        /// <param name="timespan">acceptable timespan</param>
        /// <returns></returns>
        protected virtual bool ShowTimespanTooShortErrorMessage(TimeSpan timespan)
        {
            // The whole-unit parts of the suggested timespan feed the same joiner helpers as the
            // other messages.
            int[] time = new int[] { timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds };

            // Ask user to change timeout
            if (m_StopCondition == EStopCondition.eNumberOfTriggers && m_enableTimeoutCheckBoxRef.Checked)
            {
                ErrorMsg = "The timeout timespan is too short for the specified acquisition timespan.";
                ErrorMsg += Environment.NewLine;
                ErrorMsg += "The timeout timespan should be set to the following or longer.";
                ErrorMsg += Environment.NewLine;
            }
            else
            {
                ErrorMsg = "The total timespan is too short for the specified acquisition timespan.";
                ErrorMsg += Environment.NewLine;
                ErrorMsg += "The total timespan should be set to the following or longer.";
                ErrorMsg += Environment.NewLine;
            }


            if (time[0] > 0)
            {
                ErrorMsg += this.GetDaysString(time);
            }

            if (time[1] > 0)
            {
                ErrorMsg += this.GetHoursString(time);
            }

            if (time[2] > 0)
            {
                ErrorMsg += this.GetMinutesString(time);
            }

            if (time[3] > 0)
            {
                ErrorMsg += this.GetSecondsString(time);
            }

            ErrorMsg += ".";

            ErrorMsg += Environment.NewLine;
            ErrorMsg += Environment.NewLine;
            ErrorMsg += "Would you like to set the total timespan to this value?";

            DialogResult result = MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            // Yes applies the suggested timespan through the hook. No puts the current timeout
            // values back in the error color.
            if (result == DialogResult.Yes)
            {
                m_TimeoutColor = m_UserColor;
                this.SetTimeoutTimespan(timespan);
            }
            else
            {
                TimeSpan value = new TimeSpan(Convert.ToInt32(m_timeoutDaysNumericUpDownRef.Value),
                    Convert.ToInt32(m_timeoutHoursNumericUpDownRef.Value),
                    Convert.ToInt32(m_timeoutMinutesNumericUpDownRef.Value),
                    Convert.ToInt32(m_timeoutSecondsNumericUpDownRef.Value));

                m_TimeoutColor = m_ErrorColor;

                this.SetTimeoutTimespan(value);
            }

            // Moves to the tab at index 2 when the page has a tab control. Both outcomes return
            // false.
            if (m_settingsTabControlRef != null)
            {
                m_settingsTabControlRef.SelectedIndex = 2;
            }

            return false;
        }

        /// <summary>
        /// Finds the part of the stop timespan left over after whole acquire timespans, then splits
        /// it into days, hours, minutes and truncated seconds.
        /// </summary>
        protected virtual TimeSpan CalculateUnusedTimeSpan()
        {
            double secondsPerMinute = 60;
            double secondsPerHour = secondsPerMinute * 60;
            double secondsPerDay = secondsPerHour * 24;

            TimeSpan totalDuration = this.StopConditionTimespan;
            double totalTime = System.Convert.ToDouble(totalDuration.TotalSeconds);
            double duration = this.AcquireTimespan.TotalSeconds;
            // With a 100000 s total and a 7 s acquire time, floor(100000/7) is 14285, 14285 × 7 is
            // 99995, and the remainder is 5 s. Math.Max keeps a tiny negative float result from
            // becoming a negative remainder.
            double result = Math.Max(0, totalTime - Math.Floor(totalTime / duration) * duration);
            // A remainder of 72800 s splits into 0 days, 20 hours (72000), 13 minutes (780) and 20
            // seconds.
            int days = (int)(result / secondsPerDay);
            result -= days * secondsPerDay;
            int hours = (int)(result / secondsPerHour);
            result -= hours * secondsPerHour;
            int minutes = (int)(result / secondsPerMinute);
            result -= minutes * secondsPerMinute;
            int seconds = (int)result;

            return new TimeSpan(days, hours, minutes, seconds);
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// Updates the validity check for an acquire setting.
        /// </summary>
        protected void AcquireSecondsUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the seconds box resets its color and pushes the current AcquireTimespan
            // back through the hook.
            m_AcquireColor = m_UserColor;
            this.SetAcquireTimespan(this.AcquireTimespan);
        }

        /// <summary>
        /// Unlike the whole-unit boxes, the seconds box also accepts a decimal point from either
        /// key, and a zero value is not blanked before typing.
        /// </summary>
        protected void AcquireSecondsUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            //
            // Validate the user entered text
            //
            if ((((((((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) ||
            ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9))) ||
            ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))) ||
            ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right))) ||
            ((e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End)))     ||
            //
            // Allow period (and decimal key near the NumPad)
            ((e.KeyCode == Keys.Decimal) || (e.KeyCode == m_decimalKey))))
            {
                e.SuppressKeyPress = false;
                return;
            }
            e.SuppressKeyPress = true;
        }

        protected void AcquireSecondsUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown control = sender as NumericUpDown;

            try
            {
                // The conversion only tests that the text is numeric. Text such as "" or "."
                // throws, and the catch below skips the caching and processing for that keystroke.
                Convert.ToDecimal(control.Text);

                // Save the text with full decimal values for future calculations
                m_acquireSecondsText = control.Text;
                // Tells the next ValueChanged to size decimal places from the cached text.
                m_acquireSecondsUpdateDecimal = true;

                ProcessAcquireTimespanEdit(control);
            }
            catch (Exception)
            {
            }
        }

        protected void AcquireSecondsUpDown_Leave(object sender, EventArgs e)
        {
            NumericUpDown control = sender as NumericUpDown;

            // Verify the text box doesn't have a blank value
            if (control.Text == string.Empty)
            {
                // A blank box is set back to its Minimum, and its precision is then derived from
                // the Value's text.
                control.Value = control.Minimum;
                control.Text = control.Value.ToString();
            }

            string text = control.Value.ToString();
            SetDecimalPlaces(control, text);
        }

        protected void AcquireSecondsUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown control = sender as NumericUpDown;

            // The flag is used once and then cleared, so a later spin-button change keeps the
            // current precision.
            if (m_acquireSecondsUpdateDecimal == true)
            {
                SetDecimalPlaces(control, m_acquireSecondsText);
            }

            m_acquireSecondsUpdateDecimal = false;

            ProcessAcquireTimespanValueChanged(sender);

            // For now tie the number of triggers being acquired to the number of channels being acquired.
            // In the future, there might be some channels with scanning speeds faster/slower than others or
            // the scan rate might 0 for some channels. 
            this.m_maxTriggers =
                (int)(m_OwnerForm.m_MaxSamplesPerChannel / (this.ScanRate * this.AcquireTimespan.TotalSeconds));
        }

        #endregion

        #region "Component Designer generated code"

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StripChartTriggerPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StripChartTriggerPageControl";
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
