using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// The second window, the marker window, that pops up when 'Markers'
    /// is checked on the StripChart form.  Displays the measurements
    /// of the two activie markers relative to the StripChart Form.
    /// 
    /// Must be a top level window with a border to ensure always on top
    /// of the StripChart form.  This is so the user can drag the StripChart
    /// form without the marker window going behind it.
    /// </summary>
    public class StripChartMarkersWindow : System.Windows.Forms.Form
    {
        #region Private Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView markerListView;
        private System.Windows.Forms.ColumnHeader channelNameColumnHeader;
        private System.Windows.Forms.ColumnHeader marker0ColumnHeader;
        private System.Windows.Forms.ColumnHeader marker1ColumnHeader;
        private System.Windows.Forms.ColumnHeader differenceColumnHeader;

        //
        // StripChart whose channel group supplies the channel names and units.
        //
        private StripChart m_StripChart;

        //
        // Main form that has focus to recieve update data from
        //
        private StripChartForm m_Owner;

        #endregion

        #region Public Methods

        /// <summary>
        /// Update method called from StripChartForm to update measurements
        /// in the Data window.
        /// </summary>
        /// <param name="measureData">The measurement data</param>
        public void UpdateMeasurements(Measure[,] measureData)
        {
            Single diff;
            Measure idiff;
            ListViewItem newMarker;
            // The row count comes from measureData, not the channel group. GetChannel must accept
            // every row index.
            Int32 nChannels = measureData.GetLength(0);
            // Rows are rebuilt on every update so they always match the data passed in.
            this.markerListView.Items.Clear();

            for (Int32 channel = 0; channel < nChannels; channel++)
            {
                newMarker = new ListViewItem(this.m_StripChart.ChannelGroup.GetChannel(channel).Name);
                // Column 0 holds marker 0 and column 1 holds marker 1.
                newMarker.SubItems.Add(measureData[channel, 0].ToString());
                newMarker.SubItems.Add(measureData[channel, 1].ToString());
                // Example: 1.50 V at marker 1 minus 0.25 V at marker 0 gives 1.25.
                diff = measureData[channel, 1].Value - measureData[channel, 0].Value;
                idiff = new Measure("", diff, "");
                // Only marker 1's units are appended, so both markers are taken to share units.
                newMarker.SubItems.Add(MakeMeasurementString(idiff) + measureData[channel, 1].Units);

                this.markerListView.Items.Add(newMarker);
            }
        }

        private string MakeMeasurementString(Measure measurement)
        {
            return measurement.ToString();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartMarkersWindow));
            this.markerListView = new System.Windows.Forms.ListView();
            this.channelNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.marker0ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.marker1ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.differenceColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // markerListView
            // 
            this.markerListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.channelNameColumnHeader,
                this.marker0ColumnHeader,
                this.marker1ColumnHeader,
                this.differenceColumnHeader});
            this.markerListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.markerListView.Location = new System.Drawing.Point(0, 0);
            this.markerListView.Name = "markerListView";
            this.markerListView.Size = new System.Drawing.Size(362, 158);
            this.markerListView.TabIndex = 0;
            this.markerListView.UseCompatibleStateImageBehavior = false;
            this.markerListView.View = System.Windows.Forms.View.Details;
            // 
            // channelNameColumnHeader
            // 
            this.channelNameColumnHeader.Text = "Channel Name";
            // 
            // marker0ColumnHeader
            // 
            this.marker0ColumnHeader.Text = "Marker0";
            // 
            // marker1ColumnHeader
            // 
            this.marker1ColumnHeader.Text = "Marker1";
            // 
            // differenceColumnHeader
            // 
            this.differenceColumnHeader.Text = "M1 - M0";
            // 
            // StripChartMarkersWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 158);
            this.Controls.Add(this.markerListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartMarkersWindow";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Strip Chart Markers";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarkersWindow_FormClosing);
            this.Load += new System.EventHandler(this.MarkersWindow_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the list view markers
        /// </summary>
        /// <param name="stripChart"></param>
        /// <param name="owner"></param>
        public StripChartMarkersWindow(StripChart stripChart, StripChartForm owner)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            // member objects
            //
            m_StripChart = stripChart;
            m_Owner = owner;
        }

        #endregion

        #region Form Event Handlers

        /// <summary>
        /// Finalizes the visual features of the data window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MarkersWindow_Load(object sender, EventArgs e)
        {
            // Runs on Load, after InitializeComponent has set this window's size, because
            // SetLocation uses this.Width.
            this.SetLocation();
            this.SetBackColor();
            this.SetForeColor();

            // Set us up to display in a details view
            this.markerListView.View = View.Details;

            // Widen the columns
            this.channelNameColumnHeader.Width = 140;
            // The four widths add up to 330 px, which fits within the 362 px client width.
            this.marker0ColumnHeader.Width = 60;
            this.marker1ColumnHeader.Width = 60;
            this.differenceColumnHeader.Width = 70;

            // Fills placeholder rows until the first UpdateMeasurements call.
            this.InitMarkerWindow(m_StripChart.ChannelGroup.NumberOfChannels);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Forces the Marker Window to set its background color equal to the
        /// primary window background color.
        /// </summary>
        public void SetBackColor()
        {
            this.markerListView.BackColor = this.m_StripChart.BackColor;
        }
        /// <summary>
        /// Forces the Marker Window to update its forecolor to that 
        /// on the StripChart.
        /// </summary>
        public void SetForeColor()
        {
            this.ForeColor = m_StripChart.ForeColor;
            this.markerListView.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Sets up the marker window with the appropriate ChannelNames.
        /// </summary>
        /// <param name="numberOfChannels"></param>
        public void NumberOfChannelsChanged(Int32 numberOfChannels)
        {
            InitMarkerWindow(numberOfChannels);
        }

        /// <summary>
        /// Sets the marker window location temporarily.  If a resize occurs, this method should
        /// be called again to set the window to a desired position.
        /// </summary>
        public void SetLocation()
        {
            Int32 x, y;

            /// set the position of the Data window relative to the strip chart form
            System.Drawing.Point parentLocation = this.m_Owner.Location;
            // Aligns this window's right edge with the owner's right edge and places it 10 px
            // below. Example: an owner at (100, 50), 600×400, with this window 362 wide gives x =
            // 338, y = 460.
            x = parentLocation.X +
                this.m_Owner.Width - this.Width;
            y = this.m_Owner.Location.Y +
                this.m_Owner.Height + 10;
            if (x < 0)
            {
                x = 0;
            }

            // Checked after the left clamp, so a window wider than the screen ends up at a
            // negative x.
            if (x + this.Bounds.Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                x = Screen.PrimaryScreen.WorkingArea.Width - this.Bounds.Width;
            }

            // Only the bottom edge is clamped on the y axis.
            if (y + this.Bounds.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                y = Screen.PrimaryScreen.WorkingArea.Height - this.Bounds.Height;
            }

            this.Location = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Change the name of the object representing the channelNumber-th channel in the ChannelNameList.
        /// </summary>
        /// <param name="channelNumber">channel</param>
        /// <param name="name">name of the new channel</param>
        public void ChannelNameChanged(int channelNumber, string name)
        {
            // channelNumber must be an existing row, or ArgumentOutOfRangeException is thrown. The
            // new text is read from the channel group.
            ListViewItem lvi = this.markerListView.Items[channelNumber];
            /// get the new text from the StripChart's channelGroup
            lvi.Text = m_StripChart.ChannelGroup.GetChannel(channelNumber).Name;

            markerListView.Items.RemoveAt(channelNumber);
            markerListView.Items.Insert(channelNumber, lvi);
        }
        #endregion

        private void MarkersWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close request, so the owner is told whichever way the window is
            // closed.
            m_Owner.MarkerWindowClosing();
        }

        #region Private Methods

        /// <summary>
        /// Initializes the initial state of the marker window
        /// </summary>
        /// <param name="numberOfChannels">the number of channels to initialize the marker window for</param>
        public void InitMarkerWindow(Int32 numberOfChannels)
        {
            // Each placeholder shows as 0.00 followed by the channel units. N2 uses the current
            // culture's separators.
            Single dummyMeasurementValue = 0F;

            // Clear the markerListView
            this.markerListView.Items.Clear();

            for (Int32 channel = 0; channel < numberOfChannels; channel++)
            {
                // numberOfChannels must not exceed the channel group's channel count.
                ListViewItem lvi = new ListViewItem(this.m_StripChart.ChannelGroup.channel[channel].Name);
                lvi.SubItems.Add(dummyMeasurementValue.ToString("N2") + this.m_StripChart.ChannelGroup.channel[channel].Units);
                lvi.SubItems.Add(dummyMeasurementValue.ToString("N2") + this.m_StripChart.ChannelGroup.channel[channel].Units);
                lvi.SubItems.Add(dummyMeasurementValue.ToString("N2") + this.m_StripChart.ChannelGroup.channel[channel].Units);
                this.markerListView.Items.Add(lvi);
            }
        }

        #endregion
    }
}
