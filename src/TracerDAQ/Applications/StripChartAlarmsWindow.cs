/*
 * A tool window that lists a strip chart's alarms, placing itself just below its owner form and
 * taking the chart's colors. On Load it positions itself, applies colors and column widths, and
 * fills the list with a row for each alarm whose notification is VisualAndHardware, showing that
 * alarm's default output and a NoAlarm state. UpdateMeasurements rebuilds those rows from an array
 * of alarm states, choosing each alarm's alarm, warning or default output and clamping it to its
 * channel range. NumberOfAlarmsChanged rebuilds the rows with defaults again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using System.Resources;


namespace TracerDAQ.Applications
{
	/// <summary>
	/// Summary description for AlarmsWindow.
	/// </summary>
	public class StripChartAlarmsWindow : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Supplies the alarm group, channel ranges and colors that every row and theme method
		/// reads.
		/// </summary>
		private StripChart m_StripChart;
		/// <summary>
		/// Only its location and height are used, to place this window.
		/// </summary>
		private StripChartForm m_Owner;

		private System.Windows.Forms.ListView alarmListView;
		private System.Windows.Forms.ColumnHeader alarmNameColumnHeader;
		private System.Windows.Forms.ColumnHeader valueColumnHeader;
		private System.Windows.Forms.ColumnHeader stateColumnHeader;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartAlarmsWindow));
            this.alarmListView = new System.Windows.Forms.ListView();
            this.alarmNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.valueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.stateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // alarmListView
            // 
            this.alarmListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.alarmNameColumnHeader,
            this.valueColumnHeader,
            this.stateColumnHeader});
            this.alarmListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alarmListView.Location = new System.Drawing.Point(0, 0);
            this.alarmListView.Name = "alarmListView";
            this.alarmListView.RightToLeftLayout = true;
            this.alarmListView.Size = new System.Drawing.Size(357, 158);
            this.alarmListView.TabIndex = 0;
            this.alarmListView.UseCompatibleStateImageBehavior = false;
            this.alarmListView.View = System.Windows.Forms.View.Details;
            // 
            // alarmNameColumnHeader
            // 
            this.alarmNameColumnHeader.Text = "Alarm Name";
            this.alarmNameColumnHeader.Width = 82;
            // 
            // valueColumnHeader
            // 
            this.valueColumnHeader.Text = "Value";
            // 
            // stateColumnHeader
            // 
            this.stateColumnHeader.Text = "State";
            // 
            // StripChartAlarmsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 158);
            this.Controls.Add(this.alarmListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartAlarmsWindow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Strip Chart Alarms";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlarmsWindow_FormClosing);
            this.Load += new System.EventHandler(this.AlarmsWindow_Load);
            this.ResumeLayout(false);

		}
		#region Constructors and Destructor
		/// <summary>
		/// Both references are stored here and first read when Load fires, so they must be non-null
		/// by then.
		/// </summary>
		public StripChartAlarmsWindow(
			StripChart stripChart,
			StripChartForm owner
			)
			: base()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			m_StripChart = stripChart;
			m_Owner = owner;
		}
		#endregion
		#region Event Handlers
		private void AlarmsWindow_Load(object sender, System.EventArgs e)
		{
			SetLocation();
			SetBackColor();
			SetForeColor();
			
			alarmListView.View = View.Details;

			// These widths replace the ones set by the designer code.
			alarmNameColumnHeader.Width = 167;
			valueColumnHeader.Width = 61;
			stateColumnHeader.Width = 83;
	
			// Add the subitems to the listView
			InitAlarmWindow(m_StripChart.AlarmGroup.NumberOfAlarms);

		}
		#endregion
		#region Methods
		public void SetLocation()
		{
			// Get the StripChart location
			Point stripChartLocation = m_Owner.Location;

			int x = stripChartLocation.X;
			// Places the window 10 pixels below the owner's bottom edge; an owner at Y=100 with
			// Height=300 gives y=410.
			int y = m_Owner.Location.Y + m_Owner.Height + 10;

			if( x < 0 )
				x = 0;
			// Pulls the window back so its right edge stays within the working area; with a
			// working width of 1920, x=1700 and a width of 357, x becomes 1563.
			if( ( x + Bounds.Width) > Screen.PrimaryScreen.WorkingArea.Width )
				x = Screen.PrimaryScreen.WorkingArea.Width - Bounds.Width;
			if( ( y + Bounds.Height ) > Screen.PrimaryScreen.WorkingArea.Height )
				y = Screen.PrimaryScreen.WorkingArea.Height - Bounds.Height;

			Location = new Point( x, y );
		}
		public void UpdateMeasurements(AlarmState[] alarmData)
		{
			// Entry i of alarmData is the state of alarm i in the chart's alarm group.
			int numSamples = alarmData.GetLength(0);
			float outputVoltage = 0.0F;
			int internalChannelCount = 0;
			// Ranges are taken in order, one for each VisualAndHardware alarm, not one for each
			// alarm index. If only alarms 0 and 2 qualify, they use ranges 0 and 1.
			Range[] channelRanges = m_StripChart.AuxSettings.GetChannelRanges();

			alarmListView.Items.Clear();

			// Any state other than the three handled keeps the output value from the previous row.
			for (int counter = 0; counter < numSamples; counter++)
			{
				// If the voltage visual notification is set
				if (m_StripChart.AlarmGroup.GetAlarm(counter).Notification == Notification.VisualAndHardware)
				{
					// Get the upper and lower limits
					float upperLimit = channelRanges[ internalChannelCount ].UpperLimit;
					float lowerLimit = channelRanges[ internalChannelCount ].LowerLimit;
					
					// Set the alarm state
					if (alarmData[counter] == AlarmState.Alarm)
					{	
						outputVoltage = m_StripChart.AlarmGroup.GetAlarm(counter).AlarmOutput;

					} 
					else if (alarmData[counter] == AlarmState.Warning)
					{
						outputVoltage = 	m_StripChart.AlarmGroup.GetAlarm(counter).WarningOutput;
					}
					else if (alarmData[counter] == AlarmState.NoAlarm)
					{
						outputVoltage = m_StripChart.AlarmGroup.GetAlarm(counter).DefaultOutput;
					}

					// Clip to the upper and lower limits.
					if( channelRanges[ internalChannelCount ].IsDiscrete )
					{
						if ( outputVoltage < lowerLimit )
							outputVoltage = lowerLimit; 
						else if ( outputVoltage > upperLimit )
							outputVoltage = upperLimit; 
					}
					else
					{
						if ( outputVoltage < lowerLimit )
							outputVoltage = lowerLimit; 
						else if ( outputVoltage > upperLimit )
							outputVoltage = upperLimit; 
					}

					internalChannelCount++;

					// Add the subitems to the listView
					ListViewItem item = new ListViewItem(m_StripChart.AlarmGroup.GetAlarm(counter).Name);
					// N2 gives two decimals using the current culture before the volt suffix is
					// added.
					item.SubItems.Add(outputVoltage.ToString("N2") + "V");
					item.SubItems.Add(alarmData[counter].ToString());
					
					alarmListView.Items.Add(item);
				}
			}
		}
		#endregion
		#region Theme Methods
		public void SetBackColor()
		{
			alarmListView.BackColor = m_StripChart.BackColor;
		}
		public void SetForeColor()
		{
			// The form's color is set first, then copied to the list.
			this.ForeColor = m_StripChart.ForeColor;
			alarmListView.ForeColor = ForeColor;
		}
		#endregion
		public void NumberOfAlarmsChanged(int numberOfAlarms)
		{
			// Any measured values shown are replaced with defaults until the next
			// UpdateMeasurements call.
			InitAlarmWindow(numberOfAlarms);
		}
		private void InitAlarmWindow(int numberOfAlarms)
		{
			int internalChannelCount = 0;
			alarmListView.Items.Clear();

			for (int counter = 0; counter < numberOfAlarms; counter++)
			{
				float outputVoltage = 0;

				// If the voltage visual notification is set
				if (m_StripChart.AlarmGroup.GetAlarm(counter).Notification == Notification.VisualAndHardware)
				{
					internalChannelCount++;

					// Unlike UpdateMeasurements, this default is shown unclamped.
					outputVoltage = m_StripChart.AlarmGroup.GetAlarm(counter).DefaultOutput;
					ListViewItem item = new ListViewItem(m_StripChart.AlarmGroup.GetAlarm(counter).Name);
					item.SubItems.Add(outputVoltage.ToString("N2") + "V");
					item.SubItems.Add(AlarmState.NoAlarm.ToString());
					
					alarmListView.Items.Add(item);
				}
			}
		}
		private void AlarmsWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}
	}
}
