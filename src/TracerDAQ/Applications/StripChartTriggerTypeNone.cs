/*
 * A strip chart settings page with no trigger condition: the user enters a scan rate in Hz and an
 * acquisition length as days, hours, minutes and seconds. The constructor seeds AcquireTimespan
 * from the spin boxes' designer defaults. Init runs only for an internal data source: it clamps
 * the scan rate to the chart's range, shortens the span so samples per channel fit
 * m_MaxSamplesPerChannel, and writes the span back into the boxes. Edits go through the handlers
 * to ParseControlsIntoText and ShowAcquireDescription, which push a summary to the editor, and
 * GetCurrentDlgSettings reads the boxes back into the base-class settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
	/// <summary>
	/// Summary description for StripChartTriggerTypeNone.
	/// </summary>
	public class StripChartTriggerTypeNone : StripChartTriggerPageControl
	{
		/// <summary>
		/// Supplies the data source checked by Init and the RangeInfo used for the scan rate
		/// limits.
		/// </summary>
		StripChart m_StripChart;
		TimeSpan m_Timespan;
		int  m_ScanRateDecimals;
		decimal m_ScanRateIncrement;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox timespannGroupBox;
		private System.Windows.Forms.NumericUpDown acquireMinutesNumericUpDown;
		private System.Windows.Forms.NumericUpDown acquireDaysNumericUpDown;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.NumericUpDown acquireHoursNumericUpDown;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.NumericUpDown acquireSecondsNumericUpDown;
		private System.Windows.Forms.ToolTip triggerNoneToolTip;
		private System.Windows.Forms.GroupBox scanRateGroupBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
        private NumericTextBox scanRateNumericTextBox;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="stripChart"></param>
		/// <param name="ownerForm"></param>
		/// <param name="editor"></param>
		public StripChartTriggerTypeNone(StripChart stripChart, StripChartForm ownerForm, StripChartTriggerConfigEditor editor)
		{
			// Must run before the lines below, which read the designer values; with the minutes
			// box at 1 and the others at 0, AcquireTimespan starts as 00:01:00.
			InitializeComponent();

            m_StripChart = stripChart;
			m_OwnerForm = ownerForm;
			m_Editor = editor; 

			// initialize acquire time
			AcquireTimespan = new TimeSpan((Int32)acquireDaysNumericUpDown.Value,
                                       (Int32)acquireHoursNumericUpDown.Value,
                                       (Int32)acquireMinutesNumericUpDown.Value,
                                       (Int32)acquireSecondsNumericUpDown.Value);

			// set the scan time to the same as the acquire time (might not be different)
			ScanTimespan = AcquireTimespan;

            // scanRateNumericTextBox
            scanRateNumericTextBox.PositiveOnly = true;
            // The threshold is the smaller of 100 and the chart's maximum scan rate, e.g. 100 for
            // a 1000 Hz maximum or 50 for a 50 Hz maximum.
            scanRateNumericTextBox.DecimalThreshold = (decimal)Math.Min(100, m_StripChart.GetRangeInfo().maxScanRate);
            scanRateNumericTextBox.NumberOfDecimals = 4;

            // The base-class references are set here because acquireNumericUpDown_KeyDown and
            // acquireNumericUpDown_KeyUp compare the sender against
            // m_acquireSecondsNumericUpDownRef.
            m_scanRateNumericTextBoxRef = scanRateNumericTextBox;
            m_acquireDaysNumericUpDownRef = acquireDaysNumericUpDown;
            m_acquireHoursNumericUpDownRef = acquireHoursNumericUpDown;
            m_acquireMinutesNumericUpDownRef = acquireMinutesNumericUpDown;
            m_acquireSecondsNumericUpDownRef = acquireSecondsNumericUpDown;
        }
		/// <summary>
		/// Initializes the page for the specified trigger type
		/// (only when the strip chart reads from the driver buffer)
		/// </summary>
		/// <param name="triggerType"></param>
		public void Init(ETriggerType triggerType)
		{
			// For any other data source the page is left untouched.
			if(m_StripChart.DataSource != DataSource.Internal)
				return;
		m_Editor.EnableControlsForValidation(true);
			// Saved before the seconds box's DecimalPlaces and Increment are changed below, so
			// Cancel can put them back.
			SaveDecimalPlacesAndIncrements();	
			UpdateStatusLabel("", false);
			TriggerType = triggerType;	

			// validate these two variables, b/c this will be the first time we ever use them,
			// since they are supposed to have been initialized by other input user pages (tabs)
			if(ScanRate == 0.0f) ScanRate = 100; // default default value
			// The limit is widened before the stored rate is written, then narrowed again by
			// SetControlRanges.
			scanRateNumericTextBox.MaxValue = Int32.MaxValue;
			
			int ptrPos;
			float temp;

            // convert ScanRate from float to decimal
            decimal scanRate = (decimal)ScanRate;
            scanRateNumericTextBox.Value = scanRate;

			SetControlRanges();	
            // Clamps the stored rate into the box's range, e.g. 5000 Hz with a 1000 Hz maximum
            // becomes 1000, and writes it back.
            if (ScanRate < (float)scanRateNumericTextBox.MinValue ) ScanRate = (float) scanRateNumericTextBox.MinValue;
            if (ScanRate > (float)scanRateNumericTextBox.MaxValue) ScanRate = (float) scanRateNumericTextBox.MaxValue;
            scanRateNumericTextBox.Value = (decimal)ScanRate;

            // test the value for validity:  if the computed value as an interger is less than
			// the allocated buffer size, then we meet the requirements
			int      maxAcquireSamples;
			// The checked cast throws when the product exceeds Int32, e.g. a very high rate over
			// 999 days, and the catch turns that into int.MaxValue so the span is always cut down.
			try
			{
				// Samples per channel, e.g. 100 Hz × 90 s = 9000, compared against
				// m_MaxSamplesPerChannel below.
				maxAcquireSamples = checked((Int32)(ScanRate * AcquireTimespan.TotalSeconds));
			}
			catch(System.Exception /*exc*/)
			{
				maxAcquireSamples = int.MaxValue;
			}
			// The new span is the truncated whole number of seconds the limit allows, e.g. 100000
			// samples at 1000 Hz gives 100 s, which TimeSpan normalises to 1 minute 40 seconds.
			if(maxAcquireSamples > m_OwnerForm.m_MaxSamplesPerChannel)
				AcquireTimespan = new TimeSpan(0,
				                               0,
				                               0,
												Convert.ToInt32((Int32)(m_OwnerForm.m_MaxSamplesPerChannel/ScanRate)));
		
			// some variables to control the setting of the time in the controls
			m_acquireNumericUpDownsInitialized = false;
			// The seconds box takes the fraction too, e.g. 1 s 250 ms becomes 1.25; the flag
			// cleared above is set again only after all four writes.
			acquireSecondsNumericUpDown.Value = AcquireTimespan.Seconds + (decimal)AcquireTimespan.Milliseconds/1000;
			acquireMinutesNumericUpDown.Value = AcquireTimespan.Minutes;
			acquireHoursNumericUpDown.Value   = AcquireTimespan.Hours;
			acquireDaysNumericUpDown.Value    = AcquireTimespan.Days;	
			
			// decimal places of the seconds control
			ptrPos  = 0;
			// Derives the seconds box's decimal places from the string length of the fraction: 250
			// ms gives "0.25", so 2 places and an increment of 0.01; 500 ms gives 1 place and 0.1;
			// no milliseconds keeps 0 places and an increment of 1.
			if (AcquireTimespan.Milliseconds>0) 
			{
				temp	   = AcquireTimespan.Milliseconds/1000.0f;
				ptrPos     = temp.ToString().Length - 2;
			}
			acquireSecondsNumericUpDown.DecimalPlaces = ptrPos;
			acquireSecondsNumericUpDown.Increment     = (decimal)(1.0/Math.Pow(10,ptrPos));

			m_acquireNumericUpDownsInitialized = true;

			// Tooltips follow the owner form's setting each time the page is initialised.
			triggerNoneToolTip.Active = m_OwnerForm.ShowToolTips;
			ParseControlsIntoText();

            // Each handler is removed before it is added, so repeated Init calls leave one
            // subscription per event; the designer wires only ValueChanged on the seconds box, so
            // its key, mouse and leave handling comes from here.
            acquireSecondsNumericUpDown.KeyDown    -= new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyDown);
            acquireSecondsNumericUpDown.KeyUp      -= new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyUp);
		    acquireSecondsNumericUpDown.MouseDown  -= new MouseEventHandler(AcquireSecondsUpDown_MouseDown);
		    acquireSecondsNumericUpDown.ValueChanged -= new System.EventHandler(AcquireSecondsUpDown_ValueChanged);
		    acquireSecondsNumericUpDown.Leave		-= new System.EventHandler(AcquireSecondsUpDown_Leave);
		    acquireDaysNumericUpDown.Leave			-= new EventHandler(ProcessGenericUpDownLeave);
		    acquireHoursNumericUpDown.Leave			-= new EventHandler(ProcessGenericUpDownLeave);
		    acquireMinutesNumericUpDown.Leave		-= new EventHandler(ProcessGenericUpDownLeave);
            acquireSecondsNumericUpDown.KeyDown    += new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyDown);
            acquireSecondsNumericUpDown.KeyUp      += new System.Windows.Forms.KeyEventHandler(AcquireSecondsUpDown_KeyUp);
		    acquireSecondsNumericUpDown.MouseDown  += new MouseEventHandler(AcquireSecondsUpDown_MouseDown);
		    acquireSecondsNumericUpDown.ValueChanged += new System.EventHandler(AcquireSecondsUpDown_ValueChanged);
		    acquireSecondsNumericUpDown.Leave		+= new System.EventHandler(AcquireSecondsUpDown_Leave);
		    acquireDaysNumericUpDown.Leave			+= new EventHandler(ProcessGenericUpDownLeave);
		    acquireHoursNumericUpDown.Leave			+= new EventHandler(ProcessGenericUpDownLeave);
		    acquireMinutesNumericUpDown.Leave		+= new EventHandler(ProcessGenericUpDownLeave);
		}

		/// <summary>
		/// Wired by the designer to all four boxes, so the seconds box also gets
		/// AcquireSecondsUpDown_ValueChanged from Init.
		/// </summary>
		private void acquireNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			ProcessAcquireTimespanValueChanged(sender);
		}
		/// <summary>
		/// Validation here is skipped for the seconds box, which has its own KeyDown handler.
		/// </summary>
		private void acquireNumericUpDown_KeyDown(object sender, KeyEventArgs e)
		{
			NumericUpDown nud = sender as NumericUpDown;
			if (nud != m_acquireSecondsNumericUpDownRef) ValidateAcquireTimespanEdit(nud, e);
		}

		private void acquireNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			NumericUpDown nud = sender as NumericUpDown;
			ProcessAcquireTimespanEdit(nud);
			if (nud == m_acquireSecondsNumericUpDownRef) SetDecimalPlaces(e, nud);
		}		

		/// <summary>
		/// Clicking a box clears any error colour set by GetCurrentDlgSettings and redraws the
		/// boxes from AcquireTimespan.
		/// </summary>
		private void acquireNumericUpDown_MouseDown(object sender, MouseEventArgs e)
		{
			// if mouse event occurred, set color to user-selected color
			m_AcquireColor = m_UserColor;
			SetAcquireTimespan(AcquireTimespan);
		}		

		/// <summary>
		/// Wired to TextChanged, so every keystroke in the rate box updates ScanRate, validates it
		/// and refreshes the summary.
		/// </summary>
		private void scanRateNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
            ScanRate = (float)scanRateNumericTextBox.Value;
            ValidateScanRate((decimal)ScanRate, true);
			ParseControlsIntoText();
		}

        /// <summary>
		/// Update settings and offer validation
		/// </summary>
		/// <param name="showErrors"></param>
		/// <returns></returns>
		public override bool GetCurrentDlgSettings(bool showErrors)
		{
            ScanRate = (float)scanRateNumericTextBox.Value;
			ScanStartTime = DateTime.Now;
			decimal sec = acquireSecondsNumericUpDown.Value;
			// The fraction of the seconds box becomes milliseconds, e.g. 12.345 gives 345; the
			// cast below keeps the whole 12.
			int milli = (Int32)(1000 * (sec - (int)sec));	
			AcquireTimespan = new TimeSpan((Int32)acquireDaysNumericUpDown.Value,
				(Int32)acquireHoursNumericUpDown.Value,
				(Int32)acquireMinutesNumericUpDown.Value,
				(Int32)acquireSecondsNumericUpDown.Value,
				milli);
			// A zero span is rejected and drawn in the error colour; the message box appears only
			// when showErrors is true.
			if(AcquireTimespan.TotalSeconds <= 0)
			{
				m_AcquireColor = m_ErrorColor;
				SetAcquireTimespan(AcquireTimespan);

				if(showErrors)
				{
					ErrorMsg = "The time specified for the stop condition must be greater than zero";
					MessageBox.Show(ErrorMsg, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				return false;
			}

			// On success the scan span equals the acquire span with a single trigger.
			ScanTimespan = AcquireTimespan;
			TriggerCount = 1;

			return true;
		}

		/// <summary>
		/// Sets the NumericUpDown controls to the specified time span
		/// </summary>
		/// <param name="timespan"></param>
		protected override void SetAcquireTimespan(TimeSpan timespan)
		{
			// Each value is clamped into its box's range, e.g. a span of 1000 days shows 999 in
			// the days box.
			acquireDaysNumericUpDown.ForeColor    = m_AcquireColor;
			acquireHoursNumericUpDown.ForeColor   = m_AcquireColor;
			acquireMinutesNumericUpDown.ForeColor = m_AcquireColor;
			acquireSecondsNumericUpDown.ForeColor = m_AcquireColor;

			acquireDaysNumericUpDown.Value    = Math.Max(acquireDaysNumericUpDown.Minimum, Math.Min(acquireDaysNumericUpDown.Maximum, timespan.Days));
            acquireHoursNumericUpDown.Value   = Math.Max(acquireHoursNumericUpDown.Minimum, Math.Min(acquireHoursNumericUpDown.Maximum, timespan.Hours));
            acquireMinutesNumericUpDown.Value = Math.Max(acquireMinutesNumericUpDown.Minimum, Math.Min(acquireMinutesNumericUpDown.Maximum, timespan.Minutes));
            acquireSecondsNumericUpDown.Value = Math.Max(acquireSecondsNumericUpDown.Minimum, Math.Min(acquireSecondsNumericUpDown.Maximum, (decimal)timespan.Seconds + ((decimal)timespan.Milliseconds / (decimal)1000.0)));
		}

		/// <summary>
		/// Text name for this type of trigger
		/// </summary>
		/// <returns></returns>
		public override string TriggerTypeName()
		{
			return "None";
		}

		/// <summary>
		/// Used for restoring data upon cancellation of dialog
		/// </summary>
		public override void Cancel()
		{
			// Only the seconds box's formatting is restored; other values are not reverted here.
			RestoreDecimalPlacesAndIncrements();		
		}		
		
		/// <summary>
		/// Sets the ranges for the specific control
		/// </summary>
		private void SetControlRanges()
		{
			// Above 1 Hz the maximum is truncated to an integer, e.g. 1000.7 becomes 1000; at or
			// below 1 Hz a fractional maximum such as 0.5 is kept. MinValue is not changed.
			RangeInfo rangeInfo;
			rangeInfo = m_StripChart.GetRangeInfo();
			// scan rate
			if (rangeInfo.maxScanRate > 1)
				scanRateNumericTextBox.MaxValue = (int) rangeInfo.maxScanRate;
			else
				scanRateNumericTextBox.MaxValue = (decimal)rangeInfo.maxScanRate;
		}

		public override void ParseControlsIntoText()
		{
			decimal  sec;
			float scanRate;

			// Nothing is shown when ScanRateOkToParse fails.
			if (!ScanRateOkToParse(out sec, out scanRate)) return;
			
			int      milli;

			milli = (Int32)(1000 * (sec - (int)sec));	
			TimeSpan maxTimespan;
			// Built from sec alone, with its fraction as milliseconds; ShowAcquireDescription uses
			// it only for the message shown while OK is disabled.
			maxTimespan = new TimeSpan(0, 0, 0, (int)sec, milli);
		
			ShowAcquireDescription(maxTimespan, scanRate);
		}

		protected void ShowAcquireDescription(TimeSpan maxTimespan, float scanRate)
		{
			// you must display the updated number of samples per channel in the 
			// scan value text box here
			decimal[] arrTime;
			string strDescription = string.Empty;
			int maxSamples;
			decimal sReading;

            // While a date/time edit is in progress the typed text is read instead of the
            // committed Value, so the summary tracks unfinished input.
            if (m_dateTimeEditing)
            {
                arrTime = new decimal[] { Convert.ToDecimal(acquireDaysNumericUpDown.Text),
                                      Convert.ToDecimal(acquireHoursNumericUpDown.Text),
                                      Convert.ToDecimal(acquireMinutesNumericUpDown.Text),
                                      Convert.ToDecimal(acquireSecondsNumericUpDown.Text) };
            }
            else
            {
                arrTime = new decimal[] { acquireDaysNumericUpDown.Value,
                                      acquireHoursNumericUpDown.Value,
                                      acquireMinutesNumericUpDown.Value,
                                      acquireSecondsNumericUpDown.Value };
            }
			int milli = (Int32)(1000 * (arrTime[3] - (int)arrTime[3]));	
			TimeSpan timeSpan = new TimeSpan((Int32)arrTime[0],
				(Int32)arrTime[1],
				(Int32)arrTime[2],
			    (Int32)arrTime[3],
				milli);
			// Truncated to whole samples, e.g. one minute at 100 Hz gives 6000.
			maxSamples = (int)(timeSpan.TotalSeconds * scanRate);	


			// With OK enabled the summary reads like "Acquire data at 100 Hz for … . This equals
			// 6000 samples per channel."; an all-zero duration gives an empty string.
			if (m_Editor.OKButton.Enabled) 
			{  
				strDescription = "Acquire data at ";
				strDescription += scanRate.ToString()+" Hz for ";

				sReading = 0;
				for (int numphase=0; numphase < arrTime.Length; numphase++ ) 
				{
					sReading = sReading+arrTime[numphase];	
				}			
				if (sReading>0) 
				{
					if (arrTime[0]>0)   strDescription += GetDaysString(arrTime);
					if (arrTime[1]>0)   strDescription += GetHoursString(arrTime);
					if (arrTime[2]>0)   strDescription += GetMinutesString(arrTime);	
					if (arrTime[3]>0)   strDescription += GetSecondsString(arrTime);	
					strDescription += ".";
					strDescription += Environment.NewLine;
					strDescription += "This equals ";
					strDescription += maxSamples.ToString();
					strDescription += " samples per channel.";
				} 
				else 
				{
					strDescription = String.Empty;
				}

			} 
			else 
			{
				// With OK disabled, zero samples shows the minimum time span for the rate;
				// otherwise the maximum time span is shown.
				if(maxSamples == 0)
					strDescription = GetMinimumTimespanAsString(scanRate);
				else
					strDescription = GetMaximumTimespanAsString(maxTimespan);
			}

			m_Editor.DisplayString(strDescription);
		}

		/// <summary>
		/// Paired with RestoreDecimalPlacesAndIncrements, which Cancel calls to undo the formatting
		/// Init applies to the seconds box.
		/// </summary>
		private void SaveDecimalPlacesAndIncrements()
		{
			m_acquireSecondsDecimals = acquireSecondsNumericUpDown.DecimalPlaces;
			m_acquireSecondsIncrement = acquireSecondsNumericUpDown.Increment;
		}

		public void RestoreDecimalPlacesAndIncrements()
		{
			acquireSecondsNumericUpDown.DecimalPlaces	= m_acquireSecondsDecimals;
			acquireSecondsNumericUpDown.Increment		= m_acquireSecondsIncrement;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns the tooltip.
			if(disposing && components != null)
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
            this.timespannGroupBox = new System.Windows.Forms.GroupBox();
            this.acquireMinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.acquireDaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.acquireHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.acquireSecondsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.triggerNoneToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scanRateGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.scanRateNumericTextBox = new TracerDAQ.NumericTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.timespannGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).BeginInit();
            this.scanRateGroupBox.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timespannGroupBox
            // 
            this.timespannGroupBox.Controls.Add(this.acquireMinutesNumericUpDown);
            this.timespannGroupBox.Controls.Add(this.acquireDaysNumericUpDown);
            this.timespannGroupBox.Controls.Add(this.label29);
            this.timespannGroupBox.Controls.Add(this.acquireHoursNumericUpDown);
            this.timespannGroupBox.Controls.Add(this.label30);
            this.timespannGroupBox.Controls.Add(this.label31);
            this.timespannGroupBox.Controls.Add(this.label32);
            this.timespannGroupBox.Controls.Add(this.acquireSecondsNumericUpDown);
            this.timespannGroupBox.Location = new System.Drawing.Point(6, 52);
            this.timespannGroupBox.Name = "timespannGroupBox";
            this.timespannGroupBox.Size = new System.Drawing.Size(278, 69);
            this.timespannGroupBox.TabIndex = 2;
            this.timespannGroupBox.TabStop = false;
            this.timespannGroupBox.Text = "Acquire data for";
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
            this.triggerNoneToolTip.SetToolTip(this.acquireMinutesNumericUpDown, "The number of minutes that data will \r\nbe acquired.");
            this.acquireMinutesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
            this.triggerNoneToolTip.SetToolTip(this.acquireDaysNumericUpDown, "The number of days that data will \r\nbe acquired.");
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
            this.triggerNoneToolTip.SetToolTip(this.acquireHoursNumericUpDown, "The number of hours that data will \r\nbe acquired.");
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
            this.triggerNoneToolTip.SetToolTip(this.acquireSecondsNumericUpDown, "The numer of seconds that data will \r\nbe acquired.");
            this.acquireSecondsNumericUpDown.ValueChanged += new System.EventHandler(this.acquireNumericUpDown_ValueChanged);
            // 
            // triggerNoneToolTip
            // 
            this.triggerNoneToolTip.AutoPopDelay = 5000;
            this.triggerNoneToolTip.InitialDelay = 750;
            this.triggerNoneToolTip.IsBalloon = true;
            this.triggerNoneToolTip.ReshowDelay = 100;
            // 
            // scanRateGroupBox
            // 
            this.scanRateGroupBox.Controls.Add(this.label2);
            this.scanRateGroupBox.Controls.Add(this.scanRateNumericTextBox);
            this.scanRateGroupBox.Location = new System.Drawing.Point(6, 6);
            this.scanRateGroupBox.Name = "scanRateGroupBox";
            this.scanRateGroupBox.Size = new System.Drawing.Size(278, 40);
            this.scanRateGroupBox.TabIndex = 8;
            this.scanRateGroupBox.TabStop = false;
            this.scanRateGroupBox.Text = "Scan Rate";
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
            // scanRateNumericTextBox
            // 
            this.scanRateNumericTextBox.DecimalThreshold = ((decimal)(0));
            this.scanRateNumericTextBox.Location = new System.Drawing.Point(118, 14);
            this.scanRateNumericTextBox.MaxValue = ((decimal)(2147483647));
            this.scanRateNumericTextBox.MinValue = ((decimal)(-2147483648));
            this.scanRateNumericTextBox.Name = "scanRateNumericTextBox";
            this.scanRateNumericTextBox.NumberOfDecimals = 0;
            this.scanRateNumericTextBox.PositiveOnly = false;
            this.scanRateNumericTextBox.Size = new System.Drawing.Size(125, 20);
            this.scanRateNumericTextBox.TabIndex = 9;
            this.scanRateNumericTextBox.Text = "100";
            this.scanRateNumericTextBox.Value = ((decimal)(100));
            this.scanRateNumericTextBox.TextChanged += new System.EventHandler(this.scanRateNumericUpDown_ValueChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(300, 266);
            this.tabControl1.TabIndex = 9;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.scanRateGroupBox);
            this.tabPage1.Controls.Add(this.timespannGroupBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(292, 240);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Scan";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // StripChartTriggerTypeNone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "StripChartTriggerTypeNone";
            this.Size = new System.Drawing.Size(300, 266);
            this.timespannGroupBox.ResumeLayout(false);
            this.timespannGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acquireMinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireDaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireHoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.acquireSecondsNumericUpDown)).EndInit();
            this.scanRateGroupBox.ResumeLayout(false);
            this.scanRateGroupBox.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
