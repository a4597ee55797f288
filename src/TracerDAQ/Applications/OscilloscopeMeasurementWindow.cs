/*
 * Shows per-channel oscilloscope measurements in a PropertyGrid inside a tool window placed beside
 * the owner form. On load it copies six measurement selections from the owner and builds one
 * OscilloscopeMeasurement per channel. Those are wrapped in an OscilloscopeChannelMeasurements
 * object, which the grid displays. The owner then pushes new data through UpdateMeasurements,
 * renames through ChannelNameChanged and colour changes through SetBackColor and SetForeColor. It
 * must call NumberOfChannelsChanged whenever the channel count changes so the array matches the
 * data it sends. Closing the window notifies the owner through MeasurementWindowClosing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    public partial class OscilloscopeMeasurementWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source of colours, the channel count and channel names.
        /// </summary>
        private Oscilloscope m_Oscilloscope;
        /// <summary>
        /// Supplies the window position and measurement selections, and receives the close
        /// notification.
        /// </summary>
        private OscilloscopeForm m_Owner;

        /// <summary>
        /// Snapshot of the owner's selections, taken only in MeasurementWindow_Load. Later calls to
        /// NumberOfChannelsChanged reuse these load-time values.
        /// </summary>
        private bool m_MaxChecked;
        private bool m_MinChecked;
        private bool m_MeanChecked;
        private bool m_FrequencyChecked;
        private bool m_PeakToPeakChecked;
        private bool m_RmsChecked;

        /// <summary>
        /// One entry per channel, indexed by channel number, and rebuilt on every
        /// NumberOfChannelsChanged. The same array instance is handed to m_ChannelMeasurements, so
        /// changes to its elements show in the grid.
        /// </summary>
        private OscilloscopeMeasurement[] m_OscilloscopeMeasurementArray;
        private OscilloscopeChannelMeasurements m_ChannelMeasurements;

        /// <summary>
        /// Only stores references. Position, colours and grid content are set later, when the form
        /// loads.
        /// </summary>
        public OscilloscopeMeasurementWindow(Oscilloscope oscilloscope, OscilloscopeForm owner)
        {
            InitializeComponent();
            m_Oscilloscope = oscilloscope;
            m_Owner = owner;
        }

        /// <summary>
        /// The flags must be copied before NumberOfChannelsChanged, because that call passes them
        /// into the new OscilloscopeChannelMeasurements.
        /// </summary>
        private void MeasurementWindow_Load(object sender, EventArgs e)
        {
            SetLocation();
            SetBackColor();
            SetForeColor();
            m_MaxChecked = m_Owner.MeasureMaximum;
            m_MinChecked = m_Owner.MeasureMinimum;
            m_MeanChecked = m_Owner.MeasureMean;
            m_FrequencyChecked = m_Owner.MeasureFrequency;
            m_PeakToPeakChecked = m_Owner.MeasurePeakToPeak;
            m_RmsChecked = m_Owner.MeasureRms;
            NumberOfChannelsChanged(m_Oscilloscope.ChannelGroup.NumberOfChannels);
        }

        public void SetBackColor()
        {
            // ViewBackColor is the background of the grid's property area, not of the form.
            measurementPropertyGrid.ViewBackColor = m_Oscilloscope.BackColor;
        }

        public void SetForeColor()
        {
            // The form's ForeColor is set first and then copied into the grid's text colour.
            this.ForeColor = m_Oscilloscope.ForeColor;
            measurementPropertyGrid.ViewForeColor = this.ForeColor;
        }

        /// <summary>
        /// Building a fresh wrapper and assigning it to SelectedObject makes the grid rebuild its
        /// rows. ExpandAllGridItems opens each channel so its measurements are visible without
        /// clicking. A count of zero gives an empty array.
        /// </summary>
        public void NumberOfChannelsChanged(int numberOfChannels)
        {
            m_OscilloscopeMeasurementArray = new OscilloscopeMeasurement[numberOfChannels];
            for (int i = 0; i < numberOfChannels; i++)
            {
                m_OscilloscopeMeasurementArray[i] = new OscilloscopeMeasurement(i, m_Oscilloscope.ChannelGroup.GetChannel(i).Name);
            }

            m_ChannelMeasurements = new OscilloscopeChannelMeasurements(m_OscilloscopeMeasurementArray, m_MaxChecked, m_MinChecked, m_MeanChecked, m_FrequencyChecked, m_PeakToPeakChecked, m_RmsChecked);
            measurementPropertyGrid.SelectedObject = m_ChannelMeasurements;
            measurementPropertyGrid.ExpandAllGridItems();
        }

        public void UpdateMeasurements(Measure[,] measureData)
        {
            // The first dimension of measureData is taken as the channel count. It must not exceed
            // the current array length, or indexing the array throws. Each channel's object
            // receives the whole 2-D array, not only its own row.
            int numberOfChannels = measureData.GetLength(0);
            for (int i = 0; i < numberOfChannels; i++)
            {
                m_OscilloscopeMeasurementArray[i].UpdateMeasurements(measureData);
            }
            // Refresh repaints the grid so the updated values appear.
            measurementPropertyGrid.Refresh();
        }

        /// <summary>
        /// Places the window 10 px to the right of the owner with their tops aligned. Example:
        /// owner X = 100 and width 700 give left = 810. With a 250 px window and a 1024 px working
        /// area, 810+250 = 1060 exceeds 1024, so left becomes 1024-250 = 774. Only the primary
        /// screen's working-area width is checked, and the vertical position is never adjusted.
        /// </summary>
        public void SetLocation()
        {
            int left;
            int top = m_Owner.Location.Y;
            Point pos = m_Owner.Location;
            left = pos.X + m_Owner.Width + 10;

            //if measurement window will go offscreen, snap back on-screen
            if (left + this.Bounds.Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                Rectangle r = Screen.PrimaryScreen.WorkingArea;
                left = r.Width - this.Bounds.Width;
            }
            this.Location = new Point(left, top);
        }
        
        /// <summary>
        /// channelNumber indexes the current array, so it must be below the current channel count.
        /// </summary>
        public void ChannelNameChanged(int channelNumber, string name)
        {
            m_OscilloscopeMeasurementArray[channelNumber].Name = name;
            measurementPropertyGrid.Refresh();
        }

        private void measurementPropertyGrid_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close attempt and does not cancel it, so the owner is told each time the
        /// window closes.
        /// </summary>
        private void MeasurementWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_Owner.MeasurementWindowClosing();
        }
    }

    #region OscilloscopeChannelMeasurements class

    /// <summary>
    /// The object shown in the grid. It exposes the six selection flags as read-only properties
    /// whose names must match the strings OscilloscopeMeasurementTypeConverter reflects on.
    /// Channels appear as fixed properties Channel0 to Channel31. Each getter indexes the array
    /// directly, so reading ChannelN with N at or beyond the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    [TypeConverter(typeof(MeasureConfigTypeConverter))]
    class OscilloscopeChannelMeasurements
    {
        /// <summary>
        /// Refers to the window's array rather than a copy, so element updates made by the window
        /// are visible here.
        /// </summary>
        public OscilloscopeMeasurement[] m_OscilloscopeMeasurementArray;

        private bool m_MaxChecked;
        private bool m_MinChecked;
        private bool m_MeanChecked;
        private bool m_FrequencyChecked;
        private bool m_PeakToPeakChecked;
        private bool m_RmsChecked;

        public OscilloscopeChannelMeasurements(OscilloscopeMeasurement[] oscilloscopMeasurementArray, bool maxChecked, bool minChecked, bool meanChecked, bool frequencyChecked, bool peakToPeakChecked, bool rmsChecked)
        {
            m_OscilloscopeMeasurementArray = oscilloscopMeasurementArray;
            m_MaxChecked = maxChecked;
            m_MinChecked = minChecked;
            m_MeanChecked = meanChecked;
            m_FrequencyChecked = frequencyChecked;
            m_PeakToPeakChecked = peakToPeakChecked;
            m_RmsChecked = rmsChecked;
        }

        /// <summary>
        /// For this one-dimensional array, GetLength(0) equals Length.
        /// </summary>
        public int NumberOfChannels { get { return m_OscilloscopeMeasurementArray.GetLength(0); } }
        public bool MaxChecked { get { return m_MaxChecked; } }
        public bool MinChecked { get { return m_MinChecked; } }
        public bool MeanChecked { get { return m_MeanChecked; } }
        public bool FrequencyChecked { get { return m_FrequencyChecked; } }
        public bool PeakToPeakChecked { get { return m_PeakToPeakChecked; } }
        public bool RmsChecked { get { return m_RmsChecked; } }

        /// <summary>
        /// Category groups all channels under one heading. The TypeConverter attribute makes the
        /// grid call OscilloscopeMeasurementTypeConverter.GetProperties when expanding the channel,
        /// with context.Instance set to this object.
        /// </summary>
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel0 { get { return m_OscilloscopeMeasurementArray[0]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel1 { get { return m_OscilloscopeMeasurementArray[1]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel2 { get { return m_OscilloscopeMeasurementArray[2]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel3 { get { return m_OscilloscopeMeasurementArray[3]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel4 { get { return m_OscilloscopeMeasurementArray[4]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel5 { get { return m_OscilloscopeMeasurementArray[5]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel6 { get { return m_OscilloscopeMeasurementArray[6]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel7 { get { return m_OscilloscopeMeasurementArray[7]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel8 { get { return m_OscilloscopeMeasurementArray[8]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel9 { get { return m_OscilloscopeMeasurementArray[9]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel10 { get { return m_OscilloscopeMeasurementArray[10]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel11 { get { return m_OscilloscopeMeasurementArray[11]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel12 { get { return m_OscilloscopeMeasurementArray[12]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel13 { get { return m_OscilloscopeMeasurementArray[13]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel14 { get { return m_OscilloscopeMeasurementArray[14]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel15 { get { return m_OscilloscopeMeasurementArray[15]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel16 { get { return m_OscilloscopeMeasurementArray[16]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel17 { get { return m_OscilloscopeMeasurementArray[17]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel18 { get { return m_OscilloscopeMeasurementArray[18]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel19 { get { return m_OscilloscopeMeasurementArray[19]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel20 { get { return m_OscilloscopeMeasurementArray[20]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel21 { get { return m_OscilloscopeMeasurementArray[21]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel22 { get { return m_OscilloscopeMeasurementArray[22]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel23 { get { return m_OscilloscopeMeasurementArray[23]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel24 { get { return m_OscilloscopeMeasurementArray[24]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel25 { get { return m_OscilloscopeMeasurementArray[25]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel26 { get { return m_OscilloscopeMeasurementArray[26]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel27 { get { return m_OscilloscopeMeasurementArray[27]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel28 { get { return m_OscilloscopeMeasurementArray[28]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel29 { get { return m_OscilloscopeMeasurementArray[29]; } }
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel30 { get { return m_OscilloscopeMeasurementArray[30]; } }
        /// <summary>
        /// The highest channel property, so channels at index 32 and above have no row.
        /// </summary>
        [Category("Channel Measurements"), TypeConverter(typeof(OscilloscopeMeasurementTypeConverter))]
        public OscilloscopeMeasurement Channel31 { get { return m_OscilloscopeMeasurementArray[31]; } }
    }

    #endregion OscilloscopeChannelMeasurements class
}
