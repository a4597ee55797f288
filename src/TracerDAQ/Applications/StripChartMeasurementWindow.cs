/*
 * Shows per-channel strip chart measurements in a docked property grid, in a tool window placed
 * beside its owner form. On Load the window reads the owner's four measurement flags and builds
 * one measurement object per channel, wrapped in a single object that the grid displays. Callers
 * then push new data through UpdateMeasurements and channel renames through ChannelNameChanged.
 * Both index the array built by NumberOfChannelsChanged, so that method must run first. Closing
 * the window notifies the owner.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;

using RentaZa.TracerDAQ.Instruments;


namespace TracerDAQ.Applications
{
    public class StripChartMeasurementWindow : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PropertyGrid measurementPropertyGrid;
        private RentaZa.TracerDAQ.Instruments.StripChart m_Stripchart;
        private StripChartForm m_Owner;
        private bool m_MaxChecked = false;
        private bool m_MinChecked = false;
        private bool m_MeanChecked = false;
        private bool m_CurrentValueChecked = false;
        private StripChartMeasurement[] m_StripChartMeasurementArray;
        private ChannelMeasurements m_ChannelMeasurements;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartMeasurementWindow));
            this.measurementPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // measurementPropertyGrid
            // 
            this.measurementPropertyGrid.BackColor = System.Drawing.SystemColors.Control;
            this.measurementPropertyGrid.CommandsBackColor = System.Drawing.SystemColors.Control;
            this.measurementPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.measurementPropertyGrid.HelpVisible = false;
            this.measurementPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.measurementPropertyGrid.Name = "measurementPropertyGrid";
            this.measurementPropertyGrid.Size = new System.Drawing.Size(250, 335);
            this.measurementPropertyGrid.TabIndex = 0;
            this.measurementPropertyGrid.ToolbarVisible = false;
            this.measurementPropertyGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.measurementPropertyGrid_Scroll);
            // 
            // StripChartMeasurementWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 335);
            this.Controls.Add(this.measurementPropertyGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartMeasurementWindow";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Strip Chart Measurements";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MeasurementWindow_FormClosing);
            this.Load += new System.EventHandler(this.MeasurementWindow_Load);
            this.ResumeLayout(false);

        }
        #endregion

        public StripChartMeasurementWindow(StripChart stripchart, StripChartForm owner)
        {
            InitializeComponent();
            m_Stripchart = stripchart;
            m_Owner = owner;
        }

        private void MeasurementWindow_Load(object sender, System.EventArgs e)
        {
            SetLocation();
            SetBackColor();
            SetForeColor();

            // The flags are read only here, and each later call to NumberOfChannelsChanged reuses
            // these copies.
            m_MaxChecked = m_Owner.MeasureMaximum;
            m_MinChecked = m_Owner.MeasureMinimum;
            m_MeanChecked = m_Owner.MeasureMean;
            m_CurrentValueChecked = m_Owner.MeasureCurrentValue;
            NumberOfChannelsChanged(m_Stripchart.ChannelGroup.NumberOfChannels);
        }

        public void SetBackColor()
        {
            measurementPropertyGrid.ViewBackColor = m_Stripchart.BackColor;
        }

        public void SetForeColor()
        {
            this.ForeColor = m_Stripchart.ForeColor;
            this.measurementPropertyGrid.ViewForeColor = this.ForeColor;
        }

        public void NumberOfChannelsChanged(int numberOfChannels)
        {
            // The array and grid object are rebuilt from scratch, so earlier measurement values
            // are dropped. Channel i takes its name and units from entry i of the chart's channel
            // list, which must hold at least numberOfChannels entries.
            m_StripChartMeasurementArray = new StripChartMeasurement[numberOfChannels];
            for (int i = 0; i < numberOfChannels; i++)
            {
                m_StripChartMeasurementArray[i] =
                    new StripChartMeasurement(i, m_Stripchart.ChannelGroup.channel[i].Name,
                                                m_Stripchart.ChannelGroup.channel[i].Units);
            }

            m_ChannelMeasurements = new ChannelMeasurements(m_StripChartMeasurementArray,
                m_MaxChecked, m_MinChecked, m_MeanChecked, m_CurrentValueChecked);
            measurementPropertyGrid.SelectedObject = m_ChannelMeasurements;
            measurementPropertyGrid.ExpandAllGridItems();
        }

        public void UpdateMeasurements(Measure[,] measureData)
        {
            int yNumberOfMeasurements = measureData.GetLength(0);
            // Each channel object gets the whole data array. The first dimension sets the loop
            // count and must not exceed the array built by NumberOfChannelsChanged.
            for (int channelNumber = 0; channelNumber < yNumberOfMeasurements; channelNumber++)
            {
                m_StripChartMeasurementArray[channelNumber].UpdateMeasurements(measureData);
            }

            VScrollBar scroll_thingie = (VScrollBar)measurementPropertyGrid.Controls[2].Controls[0];

            measurementPropertyGrid.Refresh();
        }

        public void SetLocation()
        {
            // Set window to right of Stripchart display
            int x, y;
            Point p;
            p = m_Owner.Location;
            // Example: an owner at X 100 that is 600 wide puts the window at 710. A window 250
            // wide in a working area 900 wide would end at 960, so it is moved back to 650.
            x = p.X + m_Owner.Width + 10;
            y = m_Owner.Location.Y;
            if ((x + this.Bounds.Width) > Screen.PrimaryScreen.WorkingArea.Width)
            {
                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                x = wa.Width - this.Bounds.Width;
            }
            Location = new Point(x, y);
        }

        public void ChannelNameChanged(int channelNumber, string name)
        {
            // The index must be below the current channel count. Refresh redraws the grid so the
            // new name shows at once.
            m_StripChartMeasurementArray[channelNumber].Name = name;
            measurementPropertyGrid.Refresh();
        }

        private void measurementPropertyGrid_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
        }

        private void MeasurementWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The owner is told of every close, whatever its reason.
            m_Owner.MeasurementWindowClosing();
        }
    }
}
