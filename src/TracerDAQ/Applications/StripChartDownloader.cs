/*
 * Imports logged samples into the strip chart, either from a binary data logger file read through
 * DataLogger or from a delimited text file held in memory line by line. Browsing or typing a path
 * fills the available-channel list. The add and remove buttons move channels between that list and
 * the lists in m_LaneMap, one list per lane, while m_maxLaneStack tracks the highest lane in use.
 * In binary mode OK reads the samples at once (ReadData, then CopySelectedChannels). In text mode
 * OK only builds m_ChannelMapArray, and parsing waits until OnClosing
 * (GetDataForSelectedChannels). The owning chart then reads the public properties, calls
 * MapChannelsToControl in the same lane order and frees the arrays with
 * ReleaseSelectedChannelData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
namespace TracerDAQ.Applications
{
    /// <summary>
    /// Import .NET TracerDAQ DataLogger binary file
    /// </summary>
    public class StripChartDownloader : System.Windows.Forms.Form
    {
        #region Private Nested Structures

        /// <summary>
        /// One channel the dialog can offer. Values are copied from m_AvailableChannelList into a
        /// lane list when added, so the copy in the lane keeps the fields it had at that moment. In
        /// binary mode type and typeChannel choose the source array and the column within it. In
        /// text mode type is unknownChan, and the name is either matched to a header column or
        /// parsed for its trailing number.
        /// </summary>
        private struct ChannelItem
        {
            public ChannelType type;
            public int typeChannel;   // index specifically designating it as an A/D, CJC, or DIO channel
            public int controlChannel; // index of the channel in the control
            public string name;
            /// <summary>
            /// Unit code from the data logger: 0 marks a temperature channel that
            /// CopySelectedChannels converts to the chosen scale and 1 marks unscaled data. Text
            /// columns use -1, and CJC and DIO items leave it at 0.
            /// </summary>
            public int units;
        }

        /// <summary>
        /// Filled by ParseFileHeader from the leading lines of a text file. Every field stays zero
        /// or null when the first line is not a header, and a zero samplingRate later makes
        /// GetDataForSelectedChannels work out the rate from timestamps.
        /// </summary>
        private struct FileHeader
        {
            internal int headerSize;
            internal int version;
            internal float samplingInterval;
            internal float samplingRate;
            internal int sampleCount;
            internal int serialNumber;
            internal string cultureInfo;
            internal string columnNames;
        }

        #endregion Private Nested Structures

        #region Private Enum
        
        /// <summary>
        /// unknownChan marks text columns. The other three values decide which array
        /// CopySelectedChannels reads and which selected-count addButton_Click increments.
        /// </summary>
        private enum ChannelType
        {
            unknownChan = -1,
            aiChan = 0,
            cjcChan =1,
            dioChan = 2,            
        };
        #endregion Private Enum

        #region Private Fields
        private IContainer components;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox sourceTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.GroupBox unitsGroupBox;
		private System.Windows.Forms.RadioButton kelvinRadioButton;
		private System.Windows.Forms.RadioButton fahrenheitRadioButton;
		private System.Windows.Forms.RadioButton celsiusRadioButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.RadioButton rangeRadioButton;
		private System.Windows.Forms.RadioButton entireFileRadioButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private DateTimePicker startDatePicker;
		private DateTimePicker startTimePicker;
		private DateTimePicker endDatePicker;
		private DateTimePicker endTimePicker;
		private System.Windows.Forms.ProgressBar downloadProgressBar;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListView availableListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView selectedListView;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button removeAllButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button addAllButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.ComboBox laneComboBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ToolTip downloaderToolTip;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.Button resetRangeButton;
		private System.Windows.Forms.NumericUpDown numberOfLinesNumericUpDown;
		private System.Windows.Forms.NumericUpDown startingLineNumericUpDown;

        /// <summary>
        /// Chooses binary or text behaviour in almost every handler; it is set once by the
        /// constructor.
        /// </summary>
        private DownloadMode m_mode = DownloadMode.Binary;
        private StripChart m_StripChart;
        private StripChartForm m_Owner;
        private string m_DataLoggerFilePath;
        private DataLogger m_DataLogger;
        private FileHeader m_FileHeader;
        private string[] m_ArbitraryData;
        /// <summary>
        /// For each selected channel, in lane order and then in order within the lane, the
        /// zero-based field index to convert from a split data line. okButton_Click builds it and
        /// GetDataForSelectedChannels reads it.
        /// </summary>
        private int[] m_ChannelMapArray;
        private int m_textFileLineCount;
        private string m_TempDirectory;

		private OpenFileDialog m_OpenFileDlg;
        private string m_FilePath;
        /// <summary>
        /// Every channel found in the file, in discovery order. Entries stay here after they move
        /// to a lane, so addButton_Click can find an item again by its display name.
        /// </summary>
        private List<ChannelItem> m_AvailableChannelList;
        private Enums.TempScale m_TemperatureUnits;
        private int m_SampleInterval;
        private int m_NumberOfSamples;
        private int m_NumberOfAiChannels;
        private int m_NumberOfCjcChannels;
        private int m_NumberOfDioChannels;
        private int m_NumberOfChannelsSelected;
        /// <summary>
        /// Counts of selected channels by type. ReadData reads an array type from the logger only
        /// when its count is above zero.
        /// </summary>
        private int m_NumberOfAiChannelsSelected;
        private int m_NumberOfCjcChannelsSelected;
        private int m_NumberOfDioChannelsSelected;
        private DateTime m_StartDate;
        private DateTime m_StartTime;
        private DateTime m_EndDate;
        private DateTime m_EndTime;
        private DateTime m_minFileTime;
        private DateTime m_maxFileTime;

        /// <summary>
        /// Output samples indexed [channel, sample]. The channel rows follow lane order and then
        /// the order within each lane, matching the destinations MapChannelsToControl assigns.
        /// </summary>
        private float[,] m_SelectedChannelData;
        /// <summary>
        /// Lane shown in selectedListView and the lane that newly added channels go into. It
        /// follows laneComboBox.
        /// </summary>
        private int m_LaneIndex;
        private int m_LastNumberOfLanes;
        /// <summary>
        /// One channel list per lane, sized to the strip chart's maxLanes in Downloader_Load.
        /// </summary>
        private List<ChannelItem>[] m_LaneMap;
        /// <summary>
        /// Its top is the highest lane index that holds channels, and NumberOfLanes is that top
        /// plus one. Values are pushed only above the current top, so the stack rises from bottom
        /// to top.
        /// </summary>
        private Stack<int> m_maxLaneStack;
        private int m_numberOfLanes;
        /// <summary>
        /// True while Downloader_Load sets up controls, so the lane and selected-list handlers skip
        /// work their events would otherwise trigger.
        /// </summary>
        private bool m_formLoading;
        /// <summary>
        /// Set when the text file's first line carries a Header Size key. It switches channel
        /// naming and column lookup from ColumnN names to header names.
        /// </summary>
        private bool m_HasGalsarenHeader;
        private int m_ColumnsToSkip;
        /// <summary>
        /// Samples per second exposed as SamplingRate. It comes from the header, the logger
        /// interval, or the spread of timestamps in the text data.
        /// </summary>
        private float m_ScanRate;
        /// <summary>
        /// Zero-based field holding a time stamp, or -1 if none was found. Only fields after it are
        /// offered as channels.
        /// </summary>
        private int m_dateTimeColumn;
        private bool m_previouslyLoaded;
        /// <summary>
        /// These two bounds match DateTimePicker's own limits. They loosen picker ranges before new
        /// values are set, so that an assignment is not rejected for lying outside an older,
        /// narrower range.
        /// </summary>
        private DateTime minDateTime = new DateTime(1753, 1, 1, 0, 0, 0);
        private DateTime maxDateTime = new DateTime(9998, 12, 31, 0, 0, 0);
        private FilePreviewForm m_filePreviewForm;
        /// <summary>
        /// One-based first line of data chosen in the preview form. It carries over into the next
        /// browse.
        /// </summary>
        private int m_startLine;
        private string m_delimiter;
        /// <summary>
        /// Set by OK and cleared by Cancel or by a No at the sample-limit prompt. OnClosing parses
        /// the text data only while it is set.
        /// </summary>
        private bool m_checkCancelEvent;
        /// <summary>
        /// Set when a header column name contains "events"; m_eventColumn then holds that column's
        /// index.
        /// </summary>
        private bool m_hasEventsColumn;
        private int m_eventColumn;
        /// <summary>
        /// Guards RangeDateTimeValueChanged against the ValueChanged events raised by its own
        /// changes to picker values and bounds.
        /// </summary>
        private bool m_adjustingTime;
        #endregion Private Fields

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip created in InitializeComponent, so disposing it releases
            // the tooltip with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(StripChartDownloader));
            this.label1 = new System.Windows.Forms.Label();
            this.sourceTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.unitsGroupBox = new System.Windows.Forms.GroupBox();
            this.kelvinRadioButton = new System.Windows.Forms.RadioButton();
            this.fahrenheitRadioButton = new System.Windows.Forms.RadioButton();
            this.celsiusRadioButton = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.rangeGroupBox = new System.Windows.Forms.GroupBox();
            this.endTimePicker = new System.Windows.Forms.DateTimePicker();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.resetRangeButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rangeRadioButton = new System.Windows.Forms.RadioButton();
            this.entireFileRadioButton = new System.Windows.Forms.RadioButton();
            this.numberOfLinesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.startingLineNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.downloadProgressBar = new System.Windows.Forms.ProgressBar();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.availableListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.selectedListView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.removeAllButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addAllButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.laneComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.downloaderToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.unitsGroupBox.SuspendLayout();
            this.rangeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfLinesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startingLineNumericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source file";
            // 
            // sourceTextBox
            // 
            this.sourceTextBox.Location = new System.Drawing.Point(80, 16);
            this.sourceTextBox.Name = "sourceTextBox";
            this.sourceTextBox.Size = new System.Drawing.Size(264, 20);
            this.sourceTextBox.TabIndex = 1;
            this.downloaderToolTip.SetToolTip(this.sourceTextBox, "The path and name of\r\nthe data logger file.");
            this.sourceTextBox.WordWrap = false;
            this.sourceTextBox.Leave += new System.EventHandler(this.sourceTextBox_Leave);
            this.sourceTextBox.TextChanged += new System.EventHandler(this.sourceTextBox_TextChanged);
            this.sourceTextBox.KeyDown += new KeyEventHandler(this.sourceTextBox_KeyDown);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(350, 14);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "&Browse ...";
            this.downloaderToolTip.SetToolTip(this.browseButton, "Use this to browse for files.");
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // unitsGroupBox
            // 
            this.unitsGroupBox.Controls.Add(this.kelvinRadioButton);
            this.unitsGroupBox.Controls.Add(this.fahrenheitRadioButton);
            this.unitsGroupBox.Controls.Add(this.celsiusRadioButton);
            this.unitsGroupBox.Location = new System.Drawing.Point(10, 410);
            this.unitsGroupBox.Name = "unitsGroupBox";
            this.unitsGroupBox.Size = new System.Drawing.Size(238, 56);
            this.unitsGroupBox.TabIndex = 5;
            this.unitsGroupBox.TabStop = false;
            this.unitsGroupBox.Text = "Temperature Units";
            // 
            // kelvinRadioButton
            // 
            this.kelvinRadioButton.AutoSize = true;
            this.kelvinRadioButton.Location = new System.Drawing.Point(175, 25);
            this.kelvinRadioButton.Name = "kelvinRadioButton";
            this.kelvinRadioButton.Size = new System.Drawing.Size(54, 17);
            this.kelvinRadioButton.TabIndex = 2;
            this.kelvinRadioButton.TabStop = true;
            this.kelvinRadioButton.Text = "&Kelvin";
            this.downloaderToolTip.SetToolTip(this.kelvinRadioButton, "This will display temperature\r\nin degrees Kelvin.");
            this.kelvinRadioButton.UseVisualStyleBackColor = true;
            this.kelvinRadioButton.CheckedChanged += new System.EventHandler(this.tempUnitsRadioButton_CheckedChanged);
            // 
            // fahrenheitRadioButton
            // 
            this.fahrenheitRadioButton.AutoSize = true;
            this.fahrenheitRadioButton.Location = new System.Drawing.Point(87, 25);
            this.fahrenheitRadioButton.Name = "fahrenheitRadioButton";
            this.fahrenheitRadioButton.Size = new System.Drawing.Size(75, 17);
            this.fahrenheitRadioButton.TabIndex = 1;
            this.fahrenheitRadioButton.TabStop = true;
            this.fahrenheitRadioButton.Text = "&Fahrenheit";
            this.downloaderToolTip.SetToolTip(this.fahrenheitRadioButton, "This will display temperature\r\nin degrees Fahrenheit.");
            this.fahrenheitRadioButton.UseVisualStyleBackColor = true;
            this.fahrenheitRadioButton.CheckedChanged += new System.EventHandler(this.tempUnitsRadioButton_CheckedChanged);
            // 
            // celsiusRadioButton
            // 
            this.celsiusRadioButton.AutoSize = true;
            this.celsiusRadioButton.Location = new System.Drawing.Point(16, 25);
            this.celsiusRadioButton.Name = "celsiusRadioButton";
            this.celsiusRadioButton.Size = new System.Drawing.Size(58, 17);
            this.celsiusRadioButton.TabIndex = 0;
            this.celsiusRadioButton.TabStop = true;
            this.celsiusRadioButton.Text = "&Celsius";
            this.downloaderToolTip.SetToolTip(this.celsiusRadioButton, "This will display temperature\r\ndata in degrees Celsius.");
            this.celsiusRadioButton.UseVisualStyleBackColor = true;
            this.celsiusRadioButton.CheckedChanged += new System.EventHandler(this.tempUnitsRadioButton_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(267, 429);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(84, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(356, 429);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(84, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // rangeGroupBox
            //
            this.rangeGroupBox.Controls.Add(this.endTimePicker);
            this.rangeGroupBox.Controls.Add(this.startTimePicker);
            this.rangeGroupBox.Controls.Add(this.resetRangeButton);
            this.rangeGroupBox.Controls.Add(this.label8);
            this.rangeGroupBox.Controls.Add(this.label7);
            this.rangeGroupBox.Controls.Add(this.endDatePicker);
            this.rangeGroupBox.Controls.Add(this.startDatePicker);
            this.rangeGroupBox.Controls.Add(this.label3);
            this.rangeGroupBox.Controls.Add(this.label2);
            this.rangeGroupBox.Controls.Add(this.rangeRadioButton);
            this.rangeGroupBox.Controls.Add(this.entireFileRadioButton);
            this.rangeGroupBox.Controls.Add(this.numberOfLinesNumericUpDown);
            this.rangeGroupBox.Controls.Add(this.startingLineNumericUpDown);
            this.rangeGroupBox.Location = new System.Drawing.Point(8, 282);
            this.rangeGroupBox.Name = "rangeGroupBox";
            this.rangeGroupBox.Size = new System.Drawing.Size(432, 120);
            this.rangeGroupBox.TabIndex = 4;
            this.rangeGroupBox.TabStop = false;
            this.rangeGroupBox.Text = "Range";
            // 
            // endTimePicker
            // 
            this.endTimePicker.Enabled = false;
            this.endTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.endTimePicker.Location = new System.Drawing.Point(259, 80);
            this.endTimePicker.Name = "endTimeDateTimePicker";
            this.endTimePicker.ShowUpDown = true;
            this.endTimePicker.Size = new System.Drawing.Size(90, 20);
            this.endTimePicker.TabIndex = 9;
            this.downloaderToolTip.SetToolTip(this.endTimePicker, "This is the end time when\r\nthe range option is selected.");
            this.endTimePicker.ValueChanged += new System.EventHandler(this.RangeDateTimeValueChanged);
            // 
            // startTimePicker
            // 
            this.startTimePicker.Enabled = false;
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.startTimePicker.Location = new System.Drawing.Point(260, 53);
            this.startTimePicker.Name = "startTimeDateTimePicker";
            this.startTimePicker.ShowUpDown = true;
            this.startTimePicker.Size = new System.Drawing.Size(89, 20);
            this.startTimePicker.TabIndex = 7;
            this.downloaderToolTip.SetToolTip(this.startTimePicker, "This is the start time when\r\nthe range option is selected.");
            this.startTimePicker.ValueChanged += new System.EventHandler(this.RangeDateTimeValueChanged);
            // 
            // resetRangeButton
            //
            this.resetRangeButton.Enabled = false;
            this.resetRangeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.resetRangeButton.Location = new System.Drawing.Point(260, 20);
            this.resetRangeButton.Name = "resetRangeButton";
            this.resetRangeButton.Size = new System.Drawing.Size(89, 23);
            this.resetRangeButton.TabIndex = 10;
            this.resetRangeButton.Text = "Reset Range";
            this.downloaderToolTip.SetToolTip(this.resetRangeButton, "This will remove all channels\r\nfrom the selected channel list.");
            this.resetRangeButton.UseVisualStyleBackColor = true;
            this.resetRangeButton.Click += new System.EventHandler(this.ResetRangeClick);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(206, 85);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "En&d time";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(203, 56);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "S&tart time";
            // 
            // endDatePicker
            // 
            this.endDatePicker.Enabled = false;
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.endDatePicker.Location = new System.Drawing.Point(67, 80);
            this.endDatePicker.Name = "endDateDateTimePicker";
            this.endDatePicker.Size = new System.Drawing.Size(89, 20);
            this.endDatePicker.TabIndex = 5;
            this.downloaderToolTip.SetToolTip(this.endDatePicker, "This is the end date when\r\nthe range option is selected.");
            this.endDatePicker.ValueChanged += new System.EventHandler(this.RangeDateTimeValueChanged);
            // 
            // startDatePicker
            // 
            this.startDatePicker.Enabled = false;
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(67, 53);
            this.startDatePicker.Name = "startDateDateTimePicker";
            this.startDatePicker.Size = new System.Drawing.Size(88, 20);
            this.startDatePicker.TabIndex = 3;
            this.downloaderToolTip.SetToolTip(this.startDatePicker, "This is the start date when \r\nthe range option is selected.");
            this.startDatePicker.ValueChanged += new System.EventHandler(this.RangeDateTimeValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "E&nd date";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Start date";
            // 
            // rangeRadioButton
            // 
            this.rangeRadioButton.AutoSize = true;
            this.rangeRadioButton.Location = new System.Drawing.Point(98, 23);
            this.rangeRadioButton.Name = "rangeRadioButton";
            this.rangeRadioButton.Size = new System.Drawing.Size(57, 17);
            this.rangeRadioButton.TabIndex = 1;
            this.rangeRadioButton.TabStop = true;
            this.rangeRadioButton.Text = "&Range";
            this.downloaderToolTip.SetToolTip(this.rangeRadioButton, "This will import a range of\r\ndata from the data logger file.");
            this.rangeRadioButton.UseVisualStyleBackColor = true;
            this.rangeRadioButton.CheckedChanged += new System.EventHandler(this.range_CheckedChanged);
            // 
            // entireFileRadioButton
            // 
            this.entireFileRadioButton.AutoSize = true;
            this.entireFileRadioButton.Location = new System.Drawing.Point(14, 23);
            this.entireFileRadioButton.Name = "entireFileRadioButton";
            this.entireFileRadioButton.Size = new System.Drawing.Size(68, 17);
            this.entireFileRadioButton.TabIndex = 0;
            this.entireFileRadioButton.TabStop = true;
            this.entireFileRadioButton.Text = "&Entire file";
            this.downloaderToolTip.SetToolTip(this.entireFileRadioButton, "This will import all the data\r\nfrom the data logger file.");
            this.entireFileRadioButton.UseVisualStyleBackColor = true;
            this.entireFileRadioButton.CheckedChanged += new System.EventHandler(this.range_CheckedChanged);
            // 
            // numberOfLinesNumericUpDown
            // 
            this.numberOfLinesNumericUpDown.Enabled = false;
            this.numberOfLinesNumericUpDown.Location = new System.Drawing.Point(337, 80);
            this.numberOfLinesNumericUpDown.Name = "numberOfLinesNumericUpDown";
            this.numberOfLinesNumericUpDown.Size = new System.Drawing.Size(89, 20);
            this.numberOfLinesNumericUpDown.TabIndex = 12;
            this.numberOfLinesNumericUpDown.Visible = false;
            // 
            // startingLineNumericUpDown
            // 
            this.startingLineNumericUpDown.Enabled = false;
            this.startingLineNumericUpDown.Location = new System.Drawing.Point(337, 53);
            this.startingLineNumericUpDown.Name = "startingLineNumericUpDown";
            this.startingLineNumericUpDown.Size = new System.Drawing.Size(89, 20);
            this.startingLineNumericUpDown.TabIndex = 13;
            this.startingLineNumericUpDown.Visible = false;
            this.startingLineNumericUpDown.ValueChanged += new System.EventHandler(this.StartingLineValueChanged);
            // 
            // downloadProgressBar
            // 
            this.downloadProgressBar.Location = new System.Drawing.Point(61, 478);
            this.downloadProgressBar.Name = "downloadProgressBar";
            this.downloadProgressBar.Size = new System.Drawing.Size(325, 19);
            this.downloadProgressBar.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(257, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Selected channels";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 19);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Available channels";
            // 
            // availableListView
            // 
            this.availableListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.availableListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.availableListView.Location = new System.Drawing.Point(11, 35);
            this.availableListView.Name = "availableListView";
            this.availableListView.ShowGroups = false;
            this.availableListView.Size = new System.Drawing.Size(144, 190);
            this.availableListView.TabIndex = 1;
            this.downloaderToolTip.SetToolTip(this.availableListView, "These are the available channels\r\ncontained in the data logger file.");
            this.availableListView.UseCompatibleStateImageBehavior = false;
            this.availableListView.View = System.Windows.Forms.View.Details;
            this.availableListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.availableListView_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 130;
            // 
            // selectedListView
            // 
            this.selectedListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.selectedListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.selectedListView.Location = new System.Drawing.Point(260, 35);
            this.selectedListView.Name = "selectedListView";
            this.selectedListView.Size = new System.Drawing.Size(157, 161);
            this.selectedListView.TabIndex = 7;
            this.downloaderToolTip.SetToolTip(this.selectedListView, "This is the list of channels that\r\nwill be displayed in the graph.");
            this.selectedListView.UseCompatibleStateImageBehavior = false;
            this.selectedListView.View = System.Windows.Forms.View.Details;
            this.selectedListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.selectedListView_ItemSelectionChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 130;
            // 
            // removeAllButton
            //
            this.removeAllButton.Enabled = false;
            this.removeAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.removeAllButton.Location = new System.Drawing.Point(167, 159);
            this.removeAllButton.Name = "removeAllButton";
            this.removeAllButton.Size = new System.Drawing.Size(75, 23);
            this.removeAllButton.TabIndex = 5;
            this.removeAllButton.Text = "<<";
            this.downloaderToolTip.SetToolTip(this.removeAllButton, "This will remove all channels\r\nfrom the selected channel list.");
            this.removeAllButton.UseVisualStyleBackColor = true;
            this.removeAllButton.Click += new System.EventHandler(this.removeAllButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.removeButton.Location = new System.Drawing.Point(167, 121);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 4;
            this.removeButton.Text = "<";
            this.downloaderToolTip.SetToolTip(this.removeButton, "This will remove the selected channels\r\nfrom the selected channels list.");
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addAllButton
            //
            this.addAllButton.Enabled = false;
            this.addAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addAllButton.Location = new System.Drawing.Point(167, 83);
            this.addAllButton.Name = "addAllButton";
            this.addAllButton.Size = new System.Drawing.Size(75, 23);
            this.addAllButton.TabIndex = 3;
            this.addAllButton.Text = ">>";
            this.downloaderToolTip.SetToolTip(this.addAllButton, "This will add all available channels\r\nto the selected channel list up to\r\nthe maximum number of channels\r\nsupported by the Strip Chart.\r\n");
            this.addAllButton.UseVisualStyleBackColor = true;
            this.addAllButton.Click += new System.EventHandler(this.addAllButton_Click);
            // 
            // addButton
            // 
            this.addButton.Enabled = false;
            this.addButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addButton.Location = new System.Drawing.Point(167, 45);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 2;
            this.addButton.Text = ">";
            this.downloaderToolTip.SetToolTip(this.addButton, "This will add the selected available\r\nchannels to the selected channel list.");
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // laneComboBox
            // 
            this.laneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.laneComboBox.FormattingEnabled = true;
            this.laneComboBox.Location = new System.Drawing.Point(294, 203);
            this.laneComboBox.Name = "laneComboBox";
            this.laneComboBox.Size = new System.Drawing.Size(123, 21);
            this.laneComboBox.TabIndex = 9;
            this.downloaderToolTip.SetToolTip(this.laneComboBox, "This is the lane to display\r\nthe selected channels in.");
            this.laneComboBox.SelectedIndexChanged += new System.EventHandler(this.laneComboBox_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(257, 206);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "&Lane";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.selectedListView);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.addButton);
            this.groupBox2.Controls.Add(this.laneComboBox);
            this.groupBox2.Controls.Add(this.addAllButton);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.removeButton);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.removeAllButton);
            this.groupBox2.Controls.Add(this.availableListView);
            this.groupBox2.Location = new System.Drawing.Point(8, 46);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(432, 230);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Channels";
            // 
            // downloaderToolTip
            // 
            this.downloaderToolTip.AutoPopDelay = 5000;
            this.downloaderToolTip.InitialDelay = 750;
            this.downloaderToolTip.IsBalloon = true;
            this.downloaderToolTip.ReshowDelay = 100;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 511);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(452, 22);
            this.statusStrip.TabIndex = 10;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(118, 17);
            this.statusLabel.Text = "toolStripStatusLabel1";
            // 
            // StripChartDownloader
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(452, 533);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.downloadProgressBar);
            this.Controls.Add(this.rangeGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.unitsGroupBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.sourceTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartDownloader";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Data Logger File";
            this.Load += new System.EventHandler(this.Downloader_Load);
            this.unitsGroupBox.ResumeLayout(false);
            this.unitsGroupBox.PerformLayout();
            this.rangeGroupBox.ResumeLayout(false);
            this.rangeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfLinesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startingLineNumericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor


        /// <summary>
        /// Constructor
        /// </summary>
        public StripChartDownloader(StripChart stripChart, StripChartForm owner, string dataLoggerFilePath, DownloadMode mode)
        {
            InitializeComponent();
            m_StripChart = stripChart;
            m_Owner = owner;
            m_mode = mode;
            m_DataLoggerFilePath = dataLoggerFilePath;
            m_AvailableChannelList = new List<ChannelItem>();
            m_maxLaneStack = new Stack<int>();
            m_LaneIndex = 0;
            // Path to the temp folder, taken from the TEMP variable, or "c:" when that is unset. A
            // backslash is appended so file names can be added directly.
            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null) m_TempDirectory = "c:";
            m_TempDirectory += "\\";
            // Starts with room for a million lines. ReadArbitraryFile doubles the array when a
            // file has more lines and trims it afterwards.
            m_ArbitraryData = new string[1000000];
            m_previouslyLoaded = false;
            // The preview form is made once and reused, so the delimiter and start line picked in
            // it carry over from one browse to the next.
            m_filePreviewForm = new FilePreviewForm(m_Owner.ShowToolTips);
        }

        #endregion Constructor

        #region Events

        private void Downloader_Load(object sender, System.EventArgs e)
        {
            // Load runs again if the same dialog is shown a second time. Returning early keeps the
            // lane items from being added twice and keeps the user's previous choices.
            if (m_previouslyLoaded)
                return;

            m_previouslyLoaded = true;
            m_formLoading = true;
            // Setting Checked raises the CheckedChanged handlers. The units handler stores
            // Celsius, and the range handler disables the pickers because entire file is chosen.
            this.celsiusRadioButton.Checked = true;
            this.entireFileRadioButton.Checked = true;
            this.m_maxLaneStack.Clear();
            int max = m_StripChart.maxLanes;
            // Each lane gets its own list. The combo entries are named Lane0, Lane1 and so on, so
            // a combo index equals a lane index.
            this.m_LaneMap = new List<ChannelItem>[max];
            for (int iLane = 0; iLane < max; iLane++)
            {
                this.m_LaneMap[iLane] = new List<ChannelItem>();
                this.laneComboBox.Items.Add("Lane" + iLane);
            }
            this.m_LastNumberOfLanes = max;
            // No default button until CheckEnableOkButton finds a valid file and selection, so
            // Enter cannot trigger OK early.
            AcceptButton = null;
            this.m_LaneIndex = 0;
            this.availableListView.Items.Clear();
            this.selectedListView.Items.Clear();
            this.sourceTextBox.Text = "";
            downloadProgressBar.Value = 0;
            // This raises SelectedIndexChanged, which m_formLoading turns into a no-op here.
            this.laneComboBox.SelectedIndex = 0;
            this.rangeGroupBox.Enabled = false;
            this.unitsGroupBox.Enabled = false;
            this.statusLabel.Text = string.Empty;
            // Text files are ranged by line rather than by time. The date and time pickers are
            // hidden, and the two numeric boxes take the places of the time pickers.
            if (m_mode == DownloadMode.Text)
            {
                this.Text = "Import Text File";
                this.unitsGroupBox.Visible = false;
                label2.Visible = false;
                label3.Visible = false;
                startDatePicker.Enabled = false;
                startDatePicker.Visible = false;
                endDatePicker.Enabled = false;
                endDatePicker.Visible = false;
                startTimePicker.Enabled = false;
                startTimePicker.Visible = false;
                endTimePicker.Enabled = false;
                endTimePicker.Visible = false;
                // The labels size themselves to their text. Each is moved left by the width it
                // gained, so its right edge stays beside the input. For example, a label that
                // grows from 51 to 110 pixels moves 59 pixels left.
                float oldLabel7Width = label7.Width;
                float oldLabel8Width = label8.Width;
                label7.TextAlign = ContentAlignment.MiddleRight;
                label8.TextAlign = ContentAlignment.MiddleRight;
                label7.Text = "First line to start from";
                label8.Text = "Number of samples to read";
                float dWidth = label7.Width - oldLabel7Width;
                Point pt;
                Point pt1 = label7.Location;
                pt = new Point(pt1.X - (int)dWidth, label7.Location.Y);
                label7.Location = pt;
                dWidth = label8.Width - oldLabel8Width;
                Point pt2 = label8.Location;
                pt = new Point(pt2.X - (int)dWidth, label8.Location.Y);
                label8.Location = pt;
                startingLineNumericUpDown.Location = new Point(startTimePicker.Location.X, startTimePicker.Location.Y);
                numberOfLinesNumericUpDown.Location = new Point(endTimePicker.Location.X, endTimePicker.Location.Y);
                startingLineNumericUpDown.Visible = true;
                numberOfLinesNumericUpDown.Visible = true;
                // Both boxes follow the range radio button, which is unchecked at this point
                // because entire file was just selected.
                startingLineNumericUpDown.Enabled = rangeRadioButton.Checked;
                numberOfLinesNumericUpDown.Enabled = rangeRadioButton.Checked;
            }
            m_formLoading = false;
            this.downloaderToolTip.Active = this.m_Owner.ShowToolTips;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Total channels across all lanes, set when OK is processed.
        /// </summary>
        public int NumberOfChannelsSelected
        {
            get { return m_NumberOfChannelsSelected; }
        }

        public int NumberOfLanes
        {
            get { return this.m_numberOfLanes; }
        }

        public int SampleInterval
        {
            get { return m_SampleInterval; }
        }

        public int NumberOfSamples
        {
            get { return m_NumberOfSamples; }
        }

        /// <summary>
        /// Takes the calendar date from m_StartDate and the time of day from m_StartTime. In binary
        /// mode both come from the pickers at OK; in text mode both come from the first data line
        /// parsed.
        /// </summary>
        public System.DateTime ExternalDataStartTime
        {
            get
            {
                return new System.DateTime(this.m_StartDate.Year,
                    this.m_StartDate.Month,
                    this.m_StartDate.Day,
                    this.m_StartTime.Hour,
                    this.m_StartTime.Minute,
                    this.m_StartTime.Second,
                    this.m_StartTime.Millisecond);
            }
        }

        public float[,] SelectedChannelData
        {
            get { return this.m_SelectedChannelData; }
        }
        #endregion Public Properties

        #region Events

        /// <summary>
        /// OK stays disabled until the new file has been read and a channel is selected again.
        /// </summary>
        private void browseButton_Click(object sender, System.EventArgs e)
        {
            okButton.Enabled = false;
            bool ok = false;
            // The file dialog is created on first use and kept, so its filter matches the mode,
            // and RestoreDirectory puts the working directory back after each use.
            if (this.m_OpenFileDlg == null)
            {
                m_OpenFileDlg = new OpenFileDialog();
                m_OpenFileDlg.InitialDirectory = this.m_DataLoggerFilePath;
                if(m_mode == DownloadMode.Binary)
                {
                    m_OpenFileDlg.Filter = "binary files (*.bin)|*.bin";
                }
                else
                {
                    m_OpenFileDlg.Filter = "csv files (*.csv)|*.csv|text files (*.txt)|*.txt";
                }
                m_OpenFileDlg.FilterIndex = 1;
                m_OpenFileDlg.RestoreDirectory = true;
            }
            m_OpenFileDlg.FileName = "";
            if (m_OpenFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // For text files the preview form is shown first, seeded with the last start
                    // line. Its delimiter and start line are needed before the file can be split
                    // into columns, and the channel lists are refilled only when the preview
                    // returns OK.
                    if (m_mode == DownloadMode.Text)
                    {
                        m_filePreviewForm.FileToRead = m_OpenFileDlg.FileName;
                        m_filePreviewForm.StartLine = m_startLine;
                        m_filePreviewForm.ReadPreviewData();
                        ok = m_filePreviewForm.ShowDialog(this) == DialogResult.OK;
                        m_delimiter = m_filePreviewForm.FileDelimiter;
                        m_startLine = m_filePreviewForm.StartLine;
                    }
                    this.m_NumberOfAiChannelsSelected = 0;
                    this.m_NumberOfCjcChannelsSelected = 0;
                    this.m_NumberOfDioChannelsSelected = 0;
                    this.m_NumberOfAiChannels = 0;
                    this.m_NumberOfCjcChannels = 0;
                    this.m_NumberOfDioChannels = 0;
                    // Setting the text box raises TextChanged, which stores the same path in
                    // m_FilePath and enables the range and units groups.
                    this.m_FilePath = sourceTextBox.Text = m_OpenFileDlg.FileName;
                    if (m_mode == DownloadMode.Binary)
                    {
                        ClearSelectionList();
                        PopulateDialogFromBinaryFile(m_FilePath);
                    }
                    else
                    {
                        if (ok)
                        {
                            ClearSelectionList();
                            PopulateDialogFromTextFile(m_FilePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Any read failure shows the message and sets DialogResult to Cancel, which
                    // closes the modal dialog.
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            CheckEnableOkButton();
            CheckAddRemoveButtons();
        }

        private void ClearSelectionList()
        {
            // The selected counts go with the selection they count.
            this.m_NumberOfAiChannelsSelected = 0;
            this.m_NumberOfCjcChannelsSelected = 0;
            this.m_NumberOfDioChannelsSelected = 0;
            selectedListView.Items.Clear();
            // Empties every lane, not only the lane shown, because a new file's channels replace
            // the whole selection.
            for (int iLane = 0; iLane < m_StripChart.maxLanes; iLane++)
            {
                this.m_LaneMap[iLane].Clear();
            }
        }

        private void addButton_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems;
            selectedItems = this.availableListView.SelectedItems;
            List<int> removeAvailableIndex = new List<int>();

            // The limit covers all lanes together. For example, with maxChannels 8, six channels
            // already in lanes and three more selected, the total is 9 and nothing is added.
            int total = selectedItems.Count;
            for (int iLane = 0; iLane < m_StripChart.maxLanes; iLane++)
            {
                total += this.m_LaneMap[iLane].Count;
            }
            string msg;
            if (total > m_StripChart.maxChannels)
            {
                msg = string.Format("The maximum number of channels that can be added{0}" +
                    "to the selected channels list for all lanes is {1}.", Environment.NewLine,
                    m_StripChart.maxChannels);
                MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (ListViewItem item in selectedItems)
            {
                selectedListView.Items.Add(item.Text);
                // Indices are recorded now and the items removed after the loop, so the selection
                // being looped over is not changed during the loop.
                int removeIndex = availableListView.Items.IndexOf(item);
                removeAvailableIndex.Add(removeIndex);
                int addIndex = 0;
                // Finds the stored channel by display name. If no name matches, addIndex stays 0
                // and the first channel is used.
                for (int index = 0; index < m_AvailableChannelList.Count; index++)
                {
                    if (m_AvailableChannelList[index].name == item.Text)
                    {
                        addIndex = index;
                        break;
                    }
                }
                m_LaneMap[this.m_LaneIndex].Add(m_AvailableChannelList[addIndex]);
                // A lane is pushed only when it lies above the current top. For example, filling
                // lane 2 and then lane 1 leaves the stack as [2], and NumberOfLanes becomes 3.
                if (m_maxLaneStack.Count > 0)
                {
                    if (m_LaneIndex > m_maxLaneStack.Peek())
                    {
                        m_maxLaneStack.Push(m_LaneIndex);
                    }
                }
                else
                {
                    m_maxLaneStack.Push(m_LaneIndex);
                }
                // Text columns are unknownChan and increment none of these counts.
                switch (m_AvailableChannelList[addIndex].type)
                {
                    case ChannelType.aiChan:
                        m_NumberOfAiChannelsSelected++;
                        break;
                    case ChannelType.cjcChan:
                        m_NumberOfCjcChannelsSelected++;
                        break;
                    case ChannelType.dioChan:
                        m_NumberOfDioChannelsSelected++;
                        break;
                }
            }
            // The indices were collected in ascending order. Removing from the highest first stops
            // each removal from shifting the items still waiting; for example, indices 1 and 3 are
            // removed as 3 and then 1.
            removeAvailableIndex.Reverse();
            foreach (int index in removeAvailableIndex)
            {
                availableListView.Items.RemoveAt(index);
            }
            CheckEnableOkButton();
            if (okButton.Enabled == true)
                okButton.Focus();
            CheckAddRemoveButtons();
        }

        private void addAllButton_Click(object sender, System.EventArgs e)
        {
            // Selects every available item and then runs the normal add, so the maxChannels check
            // applies to the whole set: if they do not all fit, none is added.
            for (int index = 0; index < availableListView.Items.Count; index++)
            {
                availableListView.Items[index].Selected = true;
            }
            addButton_Click(sender, e);
        }

        private void removeButton_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = selectedListView.SelectedItems;
            List<int> removeSelectedIndex = new List<int>();
            int removeIndex;
            foreach (ListViewItem item in selectedItems)
            {
                // The selected list shows the current lane in the same order as its lane list, so
                // one index finds the channel in both. The item and its lane entry are removed
                // together, keeping the two lists in step for the next item.
                removeIndex = selectedListView.Items.IndexOf(item);
                removeSelectedIndex.Add(removeIndex);
                // Removed channels go back to the available list as plain text, and the Sort
                // further down restores their order.
                availableListView.Items.Add(item.Text);
                m_LaneMap[m_LaneIndex].Remove(m_LaneMap[m_LaneIndex][removeIndex]);
                selectedListView.Items.Remove(item);

            }
            // When the emptied lane was the top of the stack it is popped. For example, if the
            // stack is [2] and lane 1 is still used, emptying lane 2 pops it and the loop below
            // pushes 1.
            if ((m_LaneMap[m_LaneIndex].Count == 0) && (m_maxLaneStack.Count > 0))
            {
                if (m_LaneIndex == m_maxLaneStack.Peek())
                {
                    m_maxLaneStack.Pop();
                    // A lower lane filled after a higher one was never pushed, so the highest
                    // lane still in use above the new top is pushed now.
                    for (int iLane = m_LaneIndex - 1; iLane >= 0 && (m_maxLaneStack.Count == 0 || iLane > m_maxLaneStack.Peek()); iLane--)
                    {
                        if (m_LaneMap[iLane].Count > 0)
                        {
                            m_maxLaneStack.Push(iLane);
                            break;
                        }
                    }
                }
            }
            availableListView.Sort();
            CheckEnableOkButton();
            if (okButton.Enabled == true)
                okButton.Focus();
            CheckAddRemoveButtons();
        }

        private void removeAllButton_Click(object sender, System.EventArgs e)
        {
            // selectedListView holds only the current lane, so this removes that lane's channels
            // and leaves the other lanes as they are.
            for (int index = 0; index < selectedListView.Items.Count; index++)
            {
                selectedListView.Items[index].Selected = true;
            }
            removeButton_Click(sender, e);
        }

        private void availableListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (availableListView.SelectedItems.Count > 0)
            {
                addButton.Enabled = true;;
            }
            else
            {
                addButton.Enabled = false;
            }
        }

        private void selectedListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (m_formLoading != true)
            {
                if (selectedListView.SelectedItems.Count > 0)
                {
                    removeButton.Enabled = true; ;
                }
                else
                {
                    removeButton.Enabled = false;
                }
            }
        }

        private void laneComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_formLoading != true)
            {
                // Rebuilds the list from the lane map so it shows only the lane just chosen, then
                // updates the buttons, which depend on that lane's contents.
                selectedListView.Items.Clear();
                this.m_LaneIndex = laneComboBox.SelectedIndex;
                for (int index = 0; index < m_LaneMap[this.m_LaneIndex].Count; index++)
                {
                    selectedListView.Items.Add(m_LaneMap[this.m_LaneIndex][index].name);
                }
                CheckEnableOkButton();
                CheckAddRemoveButtons();
            }
        }

        private void tempUnitsRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Stores the scale currently checked. okButton_Click reads the radio buttons again, so
            // the value used is the one checked when OK is pressed.
            if (this.celsiusRadioButton.Checked == true)
			{
				this.m_TemperatureUnits = Enums.TempScale.Celsius;
			}
			else if (this.fahrenheitRadioButton.Checked == true)
			{
				m_TemperatureUnits = Enums.TempScale.Fahrenheit;
			}
            else if (kelvinRadioButton.Checked == true)
			{
                this.m_TemperatureUnits = Enums.TempScale.Kelvin;
            }
        }

        private void range_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons raise this event on a switch, one unchecking and one checking.
            // The state comes from Checked rather than from the sender, so either call gives the
            // same result.
            if (this.entireFileRadioButton.Checked)
            {
                if (m_mode == DownloadMode.Binary)
                {
                    this.startDatePicker.Enabled = false;
                    this.startTimePicker.Enabled = false;
                    this.endDatePicker.Enabled = false;
                    this.endTimePicker.Enabled = false;
                }
                else
                {
                    this.startingLineNumericUpDown.Enabled = false;
                    this.numberOfLinesNumericUpDown.Enabled = false;
                }

                resetRangeButton.Enabled = false;
            }
            else if (this.rangeRadioButton.Checked)
            {
                if (m_mode == DownloadMode.Binary)
                {
                    this.startDatePicker.Enabled = true;
                    this.startTimePicker.Enabled = true;
                    this.endDatePicker.Enabled = true;
                    this.endTimePicker.Enabled = true;
                }
                else
                {
                    this.startingLineNumericUpDown.Enabled = true;
                    this.numberOfLinesNumericUpDown.Enabled = true;
                }
                resetRangeButton.Enabled = true;
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Tells OnClosing to parse the text data. A No at the sample-limit prompt below clears
            // it again.
            m_checkCancelEvent = true;
            Cursor cursor;
            if (m_mode == DownloadMode.Binary)
            {
                cursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // In entire-file mode the pickers are disabled but still hold the file's start and
                // end, set when the file was read, unless they were changed earlier in range mode.
                // ReadData then reads the whole span.
                m_StartDate = startDatePicker.Value;
                m_StartTime = startTimePicker.Value;
                m_EndDate = endDatePicker.Value;
                m_EndTime = endTimePicker.Value;
                if (this.celsiusRadioButton.Checked == true)
                {
                    this.m_TemperatureUnits = Enums.TempScale.Celsius;
                }
                else if (this.fahrenheitRadioButton.Checked == true)
                {
                    m_TemperatureUnits = Enums.TempScale.Fahrenheit;
                }
                else if (this.kelvinRadioButton.Checked == true)
                {
                    m_TemperatureUnits = Enums.TempScale.Kelvin;
                }
                ReadData();
                this.Cursor = cursor;
            }
            else
            {
                // Used to find where the number starts in a ColumnN name when the file has no
                // header.
                char[] nums = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                int numOfChannels = 0;
                for (int iLane = 0; iLane < m_LaneMap.Length; iLane++)
                {
                    numOfChannels += m_LaneMap[iLane].Count;
                }
                m_ChannelMapArray = new int[numOfChannels];
                int channelCounter = 0;
                int index = 0;
                char[] delimiters = m_delimiter.ToCharArray();
                string[] columnNames = new string[] { string.Empty };
                if(m_HasGalsarenHeader)
                {
                    columnNames = GetColumnNames(delimiters);
                }
                for (int iLane = 0; iLane < m_LaneMap.Length; iLane++)
                {
                    foreach (ChannelItem channelItem in m_LaneMap[iLane])
                    {
                        if(m_HasGalsarenHeader)
                        {
                            // Looks up the header column whose trimmed name equals the channel
                            // name. For example, with columns "sample number, time, temp" the name
                            // "temp" maps to 2; if no name matches, index ends at the column
                            // count.
                            for (index = 0; index < columnNames.Length;index++)
                            {
                                if (channelItem.name.Equals(columnNames[index]))
                                    break;
                            }
                            m_ChannelMapArray[channelCounter++] = index;
                        }
                        else
                        {
                            // Names built as "Column" plus the zero-based field index are turned
                            // back into that index; for example, "Column7" becomes 7.
                            int firstNumberOfChannel = channelItem.name.IndexOfAny(nums);
                            string channelNumber = channelItem.name.Substring(firstNumberOfChannel);
                            m_ChannelMapArray[channelCounter++] = Convert.ToInt32(channelNumber);
                        }
                    }
                    // These values do not depend on iLane, so each pass through the loop stores
                    // the same result.
                    m_numberOfLanes = m_maxLaneStack.Peek() + 1;
                    m_NumberOfChannelsSelected = numOfChannels;
                    // In entire-file mode the box holds the line count minus the start line plus
                    // one, as set in PopulateDialogFromTextFile.
                    this.m_NumberOfSamples = (int)this.numberOfLinesNumericUpDown.Value;
                }
                // Yes keeps the capped count and goes on. No sets Cancel and clears
                // m_checkCancelEvent, so OnClosing does not parse.
                if (m_NumberOfSamples > m_Owner.m_MaxSamplesPerChannel)
                {
                    DialogResult res = MessageBox.Show("The maximum number of samples per channel has been exceeded.  If you choose to continue,\n" +
                        "only the first " + m_Owner.m_MaxSamplesPerChannel + " of " + m_NumberOfSamples + " will be displayed in " +
                        "the strip chart.\n\nUse a range to see samples that are not displayed.\n\nDo you want to proceed, and view the first " +
                        m_Owner.m_MaxSamplesPerChannel + " samples?", "Max Samples Exceeded", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (res == DialogResult.No)
                    {
                        m_NumberOfSamples = m_Owner.m_MaxSamplesPerChannel;
                        DialogResult = DialogResult.Cancel;
                        this.m_checkCancelEvent = false;
                    }
                    else
                    {
                        m_NumberOfSamples = m_Owner.m_MaxSamplesPerChannel;
                        m_checkCancelEvent = true;
                    }
                    Application.DoEvents();
                }
                m_DataLoggerFilePath = sourceTextBox.Text;
            }
            // OK is given only now: Mono raises the closing events as soon as DialogResult is
            // set, and OnClosing needs what this handler prepares. A branch above may have chosen
            // Cancel.
            if (DialogResult == DialogResult.None)
                DialogResult = DialogResult.OK;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base class raises the Closing event before this decides whether to parse.
            base.OnClosing(e);
            if(m_mode == DownloadMode.Text)
            {
                // Text data is parsed on close. If parsing failed, m_SelectedChannelData is null
                // and the close is cancelled, so the user can change the selection or start line.
                // Mono closes a Cancel before cancelButton_Click clears the flag, hence the result
                // test.
                if (m_checkCancelEvent && DialogResult == DialogResult.OK)
                {
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    GetDataForSelectedChannels();
                    this.Cursor = cursor;
                    if (m_SelectedChannelData == null)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is Cancel, so the form closes after this. Clearing the
            // flag stops OnClosing from parsing.
            m_checkCancelEvent = false;
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            // Cancelling stops the default help-cursor mode; the topic page is opened instead,
            // chosen by mode.
            e.Cancel = true;
            string topic;
            if (this.m_mode == DownloadMode.Binary)
            {
                topic = "/1-Strip_Chart/Data_Operations/SC_BinImport.htm";
            }
            else
            {
                topic = "/1-Strip_Chart/Data_Operations/SC_TextImport.htm";
            }
            HelpManager.ShowHelp(this, topic);
            base.OnHelpButtonClicked(e);
        }

        private void sourceTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Any edit enables the range and units groups. CheckSourceFile disables them again
            // when the path does not lead to a non-empty file.
            m_FilePath = sourceTextBox.Text;
            if (m_FilePath != null)
            {
                rangeGroupBox.Enabled = true;
                unitsGroupBox.Enabled = true;
            }
        }

        private void sourceTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // AcceptButton is cleared on each key, so OK is not the default while the path is
            // being edited. CheckEnableOkButton sets it again once the file and selection are
            // valid.
            AcceptButton = null;
            // Enter validates and loads the typed path at once, instead of waiting for the box to
            // lose focus.
            if (e.KeyCode == Keys.Return)
            {
                if (CheckSourceFile() == true)
                {
                    CheckEnableOkButton();
                    CheckAddRemoveButtons();
                }
            }
        }

        private void sourceTextBox_Leave(object sender, System.EventArgs e)
        {
            // An empty path is left alone, so moving through the form without typing shows no
            // error.
            if (m_FilePath == null || m_FilePath == String.Empty)
                return;

            AcceptButton = null;
            if (CheckSourceFile() == true)
            {
                CheckEnableOkButton();
                CheckAddRemoveButtons();
            }
        }

        /// <summary>
        /// On a date change make sure it is within the min max range, set the date time picker
        /// restrictions for the search time so you don't need to check for invalid ranges after hitting
        /// the ok button.
        /// </summary>
        private void RangeDateTimeValueChanged(object sender, EventArgs e)
        {
            // Changing MinDate, MaxDate or Value below raises ValueChanged again, and this flag
            // ends those nested calls.
            if (m_adjustingTime)
                return;
            DateTimePicker dtp = sender as DateTimePicker;
            if ((sender == startDatePicker) || (sender == endDatePicker))
            {
                DateTimePicker timePicker;
                if (dtp == startDatePicker)
                {
                    timePicker = startTimePicker;
                }
                else
                {
                    timePicker = endTimePicker;
                }
                m_adjustingTime = true;
                // The bounds are widened first. A DateTimePicker rejects a Value outside its
                // MinDate and MaxDate, so each day step below might otherwise fail.
                timePicker.MinDate = minDateTime;
                timePicker.MaxDate = maxDateTime;
                // Moves the time picker one day at a time until its day of year matches the date
                // picker. For example, day 43 against day 45 takes two AddDays(1) steps.
                while (timePicker.Value.DayOfYear < dtp.Value.DayOfYear)
                {
                    timePicker.Value = timePicker.Value.AddDays(1);
                }
                while (timePicker.Value.DayOfYear > dtp.Value.DayOfYear)
                {
                    timePicker.Value = timePicker.Value.AddDays(-1);
                }
                // On the file's first day the earliest time is the file start, and on its last day
                // the latest time is the file end. Other days allow the whole day, whatever time of
                // day the date picker holds.
                if (timePicker.Value.DayOfYear == dtp.MinDate.DayOfYear)
                {
                    timePicker.MinDate = dtp.MinDate;
                    // Adding the gap between the current time of day and the last tick of a day
                    // gives the day's last tick. A date picker at 10:15 gives a maximum of
                    // 23:59:59.9999999 that same day.
                    timePicker.MaxDate = dtp.Value + (DateTime.MaxValue.TimeOfDay - dtp.Value.TimeOfDay);
                }
                else if (timePicker.Value.DayOfYear == dtp.MaxDate.DayOfYear)
                {
                    // Subtracting the time of day gives midnight at the start of the selected day.
                    timePicker.MinDate = dtp.Value - (dtp.Value.TimeOfDay);
                    timePicker.MaxDate = dtp.MaxDate;
                }
                else
                {
                    timePicker.MinDate = dtp.Value - (dtp.Value.TimeOfDay);
                    timePicker.MaxDate = dtp.Value + (DateTime.MaxValue.TimeOfDay - dtp.Value.TimeOfDay);
                }
                m_adjustingTime = false;
            }
            AcceptButton = null;
            // The range may now be inverted or valid again, so the OK button and status text are
            // checked once more.
            CheckEnableOkButton();
        }

        #endregion Events

        #region DNCS Download Methods

        /// <summary>
        /// Removes the data from memory that was used to plot the chart.  This doesn't
        /// remove the lines and channel information that are used to insert the data into the
        /// chart.  
        /// </summary>
        public void ReleaseSelectedChannelData()
        {
            // The lane map is kept so MapChannelsToControl can still assign channels after the
            // data is handed over. The raw text lines go now too; until then the dialog can be
            // shown again and its OK parses them once more.
            this.m_SelectedChannelData = null;
            this.m_ArbitraryData = null;
        }

        /// <summary>
        /// Check the source file as the user leaves the text box or clicks the Ok button. 
        /// </summary>
        private bool CheckSourceFile()
        {
            // Parses the path as the dialog's mode reads it, a text file with the delimiter and
            // start line last chosen in the preview. An empty file is rejected as well as a
            // missing one. As in a browse, the previous file's selection no longer applies.
            if(File.Exists(m_FilePath) && new FileInfo(m_FilePath).Length > 0)
            {
                // The lanes are emptied before the new file fills the available list, so no
                // channel of the old file stays selected.
                ClearSelectionList();
                try
                {
                    if (m_mode == DownloadMode.Binary)
                        PopulateDialogFromBinaryFile(this.m_FilePath);
                    else
                        PopulateDialogFromTextFile(this.m_FilePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // On a read failure the groups keep their last state and the caller skips the
                    // button updates.
                    return false;
                }
                rangeGroupBox.Enabled = true;
                unitsGroupBox.Enabled = true;
                return true;
            }
            else
            {
                rangeGroupBox.Enabled = false;
                unitsGroupBox.Enabled = false;
                MessageBox.Show("Unable to open file \n" + m_FilePath + "\n\nMake sure the file exists, and " +
                    "is not currently in use.", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #region Text File Methods

        private void PopulateDialogFromTextFile(string filePath)
        {
            try
            {
                // Reads the file at m_FilePath, which each caller also passes as filePath.
                this.m_textFileLineCount = ReadArbitraryFile(this.m_FilePath);
            }
            catch(Exception ex)
            {
                throw ex;
            }
            // The header, when present, supplies the column names and the sampling rate.
            m_HasGalsarenHeader = ParseFileHeader();
            if(m_HasGalsarenHeader)
            {
                m_ScanRate = m_FileHeader.samplingRate;
            }
            else
            {
                // Without a header the rate starts at 1. GetDataForSelectedChannels may replace it
                // with a rate worked out from timestamps.
                m_ScanRate = 1;
            }
            // The line boxes are one-based and cover the whole file.
            this.startingLineNumericUpDown.Minimum = 1;
            this.startingLineNumericUpDown.Maximum = m_textFileLineCount;
            this.startingLineNumericUpDown.Value = m_startLine;
            int subIndex = (int)this.startingLineNumericUpDown.Value - 1;
            // At least two samples are read, since a rate from timestamps divides the elapsed time
            // by the sample count minus one.
            this.numberOfLinesNumericUpDown.Minimum = 2;
            numberOfLinesNumericUpDown.Value = this.numberOfLinesNumericUpDown.Maximum = 
                m_textFileLineCount - m_startLine + 1;
            char[] delimiters = m_delimiter.ToCharArray();
            string[] columnNames;
            // A file without a header has no events column either.
            m_hasEventsColumn = false;
            if(m_HasGalsarenHeader)
            {
                columnNames = GetColumnNames(delimiters);
                int counter = 0;
                m_eventColumn = 0;
                // Header lines were lowercased by ParseFileHeader, so the lowercase "events"
                // matches. If several names contain it, the last one wins.
                foreach(string column in columnNames)
                {
                    if(column.Contains("events"))
                    {
                        m_hasEventsColumn = true;
                        m_eventColumn = counter;
                    }
                    ++counter;
                }
                int columnCount;
                if (m_hasEventsColumn)
                {
                    // With an events column, the last header column is not offered as a channel.
                    columnCount = columnNames.Length - 1;
                }
                else
                {
                    columnCount = columnNames.Length;
                }
                // The split is limited to the header's column count, so any extra fields at the
                // end of the line stay joined in the last element. RemoveEmptyEntries makes
                // repeated delimiters count as one.
                string[] dataArray = m_ArbitraryData[subIndex].Split(delimiters, columnNames.Length, StringSplitOptions.RemoveEmptyEntries);
                m_dateTimeColumn = -1;
                // The first field that parses as a time becomes the time stamp column, and the
                // search stops there.
                for (int column = 0; column < columnCount; column++)
                {
                    object temp = dataArray[column];
                    if (IsDateTimeColumn(ref temp))
                    {
                        if (!dataArray[column].Equals(temp))
                        {
                            dataArray[column] = temp.ToString();
                        }
                        m_dateTimeColumn = column;
                        break;
                    }
                }
                m_AvailableChannelList.Clear();
                this.availableListView.Items.Clear();
                this.selectedListView.Items.Clear();
                for (int index = 0; index < columnCount; index++)
                {
                    // Only fields after the time stamp are offered. For example, with "sample
                    // number, time, ch0, ch1" and the time in field 1, just ch0 and ch1 are
                    // listed; with no time stamp every column is listed.
                    if(index > m_dateTimeColumn)
                    {
                        this.availableListView.Items.Add(columnNames[index]);
                        ChannelItem addItem = new ChannelItem();
                        addItem.type = ChannelType.unknownChan;
                        addItem.typeChannel = index;
                        addItem.name = columnNames[index];
                        addItem.units = -1;
                        m_AvailableChannelList.Add(addItem);;
                    }
                }
            }
            else
            {
                // Without a header, up to 100 fields of the first data line are taken, and each
                // offered field is named "Column" plus its zero-based index for okButton_Click to
                // parse back.
                string[] dataArray = m_ArbitraryData[subIndex].Split(delimiters, 100, StringSplitOptions.RemoveEmptyEntries);
                m_dateTimeColumn = -1;
                for(int column = 0; column < dataArray.Length; column++)
                {
                    object temp = dataArray[column];
                    if (IsDateTimeColumn(ref temp))
                    {
                        if (!dataArray[column].Equals(temp))
                        {
                            dataArray[column] = temp.ToString();
                        }
                        m_dateTimeColumn = column;
                        break;
                    }
                }
                this.availableListView.Items.Clear();
                for (int index = 0; index < dataArray.Length; index++)
                {
                    if (index > m_dateTimeColumn)
                    {
                        this.availableListView.Items.Add("Column" + index);
                        ChannelItem addItem = new ChannelItem();
                        addItem.type = ChannelType.unknownChan;
                        addItem.typeChannel = index;
                        addItem.name = "Column" + index;
                        addItem.units = -1;
                        m_AvailableChannelList.Add(addItem); ; ;
                    }
                }
            }
        }

        /// <summary>
        /// Tests whether a field parses as a time. On success data may hold a rewritten string that
        /// callers store back into their field array.
        /// </summary>
        private bool IsDateTimeColumn(ref object data)
        {
            System.DateTime currTime = System.DateTime.Now;
            // A field without a colon is never taken as a time, which rules out plain numbers
            // quickly.
            if (!data.ToString().Contains(":"))
                return false;
            string sData = data.ToString();
            System.Globalization.DateTimeFormatInfo dateTimeInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            System.Char[] timeSeparators = dateTimeInfo.TimeSeparator.ToCharArray();
            string[] temp = sData.Split(timeSeparators);
            // A value with fewer than three parts, such as minutes and seconds, gets a zero hour
            // in front. For example, "05:30.25" becomes "0:05:30.25", so the parse does not read
            // the first part as hours.
            if(temp.Length < 3)
            {
                sData = "0:" + sData;
                data = sData;
            }
            try
            {
                // Parsed with the current culture; any parse failure counts as "not a time".
                currTime = System.DateTime.Parse(sData);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads every line of the file into m_ArbitraryData and returns the number of lines read.
        /// </summary>
        private int ReadArbitraryFile(string filePath)
        {
            StreamReader sr = null;
            int lineCount = 0;
            try
            {
                Cursor cursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                sr = new System.IO.StreamReader(filePath);
                char[] delimiters = m_delimiter.ToCharArray();
                while (!sr.EndOfStream)
                {
                    if (lineCount >= m_ArbitraryData.Length)
                    {
                        Array.Resize<string>(ref m_ArbitraryData, m_ArbitraryData.Length * 2);
                    }
                    // Trailing delimiter characters are trimmed from each line, so a delimiter
                    // left at the end of a line does not add an empty field.
                    m_ArbitraryData.SetValue(sr.ReadLine().TrimEnd(delimiters), lineCount++);
                    // Letting the message loop run every 1000 lines keeps the window responsive
                    // while a large file loads.
                    if (lineCount % 1000 == 0)
                        Application.DoEvents();
                }
                // Trimming the array to the line count makes Length the line count, which
                // GetDataForSelectedChannels uses to cap the samples it reads.
                Array.Resize<string>(ref m_ArbitraryData, lineCount);
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                this.Cursor = cursor;
            }
            catch (Exception ex)
            {
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                throw ex;
            }
            return lineCount;
        }

        /// <summary>
        /// Returns true when the first line opens a header, after reading its fields; otherwise it
        /// returns false and leaves the fields cleared.
        /// </summary>
        private bool ParseFileHeader()
        {
            m_FileHeader.headerSize = 0;
            m_FileHeader.version = 0;
            m_FileHeader.samplingRate = 0;
            m_FileHeader.sampleCount = 0;
            m_FileHeader.serialNumber = 0;
            m_FileHeader.cultureInfo = null;
            m_FileHeader.columnNames = null;
            string headerLine = m_ArbitraryData.GetValue(0).ToString();
            if (headerLine.Contains("Header Size:") || headerLine.Contains("Header_Size:"))
            {
                int keyIndex = headerLine.IndexOf(':');
                m_FileHeader.headerSize = Convert.ToInt32(headerLine.Substring(keyIndex + 1));
                for (int lineIndex = 1; lineIndex <= m_FileHeader.headerSize; lineIndex++)
                {
                    headerLine = m_ArbitraryData.GetValue(lineIndex).ToString();
                    headerLine = headerLine.ToLower();
                    if (headerLine.Contains("version:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        m_FileHeader.version = Convert.ToInt32(headerLine.Substring(keyIndex + 1));
                    }
                    if (headerLine.Contains("sampling interval:") || headerLine.Contains("sampling_interval:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        m_FileHeader.samplingInterval = Convert.ToSingle(headerLine.Substring(keyIndex + 1));
                    }
                    if (headerLine.Contains("sampling rate:") || headerLine.Contains("sampling_rate:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        m_FileHeader.samplingRate = Convert.ToSingle(headerLine.Substring(keyIndex + 1));
                    }
                    if (headerLine.Contains("sample count:") || headerLine.Contains("sample_count:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        m_FileHeader.sampleCount = 
                            Convert.ToInt32(headerLine.Substring(keyIndex + 1));
                    }
                    if (headerLine.Contains("serial number:") || headerLine.Contains("serial_number:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        m_FileHeader.serialNumber = Convert.ToInt32(headerLine.Substring(keyIndex + 1));
                    }
                    if (headerLine.Contains("culture info:") || headerLine.Contains("culture_info:"))
                    {
                        keyIndex = headerLine.IndexOf(':');
                        headerLine = headerLine.Substring(keyIndex + 1).TrimStart();
                        m_FileHeader.cultureInfo = headerLine;
                    }
                    // The line naming the columns is recognised by containing "sample number" and
                    // is kept whole, in lower case, for GetColumnNames to split.
                    if (headerLine.Contains("sample number") || headerLine.Contains("sample_number"))
                    {
                        m_FileHeader.columnNames = headerLine;
                    }
                }
                // A version 1 header gives only a sampling interval. The rate is its inverse, so
                // an interval of 0.5 gives 2, and the list separator of the current culture is
                // stored as the culture info.
                if (m_FileHeader.version == 1)
                {
                    m_FileHeader.cultureInfo = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    m_FileHeader.samplingRate = 1.0f / m_FileHeader.samplingInterval;
                }
                return true;
            }
            return false;
        }

        private string[] GetColumnNames(char[] delimiters)
        {
            // Splits the stored column-name line by the chosen delimiter. The count limit is the
            // line's length, so it never merges fields, and names are trimmed so they match the
            // list entries exactly.
            string[] columnList =
                m_FileHeader.columnNames.Split(delimiters, m_FileHeader.columnNames.Length, StringSplitOptions.RemoveEmptyEntries);
            for(int index = 0; index < columnList.GetLength(0); index++)
            {
                columnList[index] = columnList[index].Trim();
            }
            return columnList;
        }

        protected void GetDataForSelectedChannels()
        {
            char[] delimiter = m_delimiter.ToCharArray();
            string[] dataLine;
            int start = (int)this.startingLineNumericUpDown.Value - 1;
            int index, numOfMemos;
            int end = Math.Min(m_ArbitraryData.Length, m_NumberOfSamples);
            int numberOfChannelsSelected = m_ChannelMapArray.Length;
            this.m_SelectedChannelData = new float[numberOfChannelsSelected, end];
            downloadProgressBar.Minimum = 0;
            downloadProgressBar.Maximum = 100;
            downloadProgressBar.Value = 0;
            // The file's events, if any, replace the chart's memos.
            m_StripChart.Memos.Clear();
            // With more than ten channels the bar steps about once per channel. Otherwise it steps
            // every index-th line; for example, 4 channels, 1000 samples and start 0 give an index
            // of 4 × 100 = 400.
            if (numberOfChannelsSelected > 10)
            {
                downloadProgressBar.Step = downloadProgressBar.Maximum / numberOfChannelsSelected;
                index = end - 1;
            }
            else
            {
                downloadProgressBar.Step = 10;
                index = Math.Max(1, (this.NumberOfSamples - start)/10);
					index = numberOfChannelsSelected * index;
            }
            // Stays false unless a LOG Start event is found in the events column.
            m_StripChart.LoggerEnabled = false;
            for (int iSelectedChannel = 0; iSelectedChannel < numberOfChannelsSelected; iSelectedChannel++)
            {
                int counter = 0;
                DateTime firstTime = DateTime.Now;
                DateTime lastTime = DateTime.Now;
                // Works one channel at a time, so every line is split again for each selected
                // channel.
                for (int sampleNumber = start; sampleNumber < end + start; sampleNumber++)
                {
                    dataLine = m_ArbitraryData.GetValue(sampleNumber).ToString().Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    // The start time comes from field 1 of the first line read. If that does not
                    // convert, the current time is used.
                    if (sampleNumber == start)
                    {
                        try
                        {
                            object valTemp = dataLine[1];
                            if (IsDateTimeColumn(ref valTemp) && !dataLine[1].Equals(valTemp))
                            {
                                dataLine[1] = valTemp.ToString();
                            }
                            m_StartDate = Convert.ToDateTime(dataLine[1]);
                            m_StartTime = Convert.ToDateTime(dataLine[1]);
                        }
                        catch (Exception)
                        {
                            m_StartDate = System.DateTime.Now;
                            m_StartTime = System.DateTime.Now;
                        }
                    }
                    // Without a header rate, the rate comes from the first and last time stamps.
                    // For example, 9.9 seconds over 100 samples is 9.9 / 99 = 0.1 seconds per
                    // sample, or 10 samples per second. The value is the same on every channel
                    // pass.
                    if (m_FileHeader.samplingRate == 0 && m_dateTimeColumn >= 0)
                    {
                        object timeTemp = dataLine[m_dateTimeColumn];
                        IsDateTimeColumn(ref timeTemp);
                        if (!dataLine[m_dateTimeColumn].Equals(timeTemp))
                        {
                            dataLine[m_dateTimeColumn] = timeTemp.ToString();
                        }
                        if (sampleNumber == start)
                        {
                            firstTime = DateTime.Parse(timeTemp.ToString());
                        }
                        if (sampleNumber == end + start - 1)
                        {
                            lastTime = DateTime.Parse(timeTemp.ToString());
                            TimeSpan elapsed = lastTime - firstTime;
                            float scanRate = (86400.0f * (float)elapsed.Days + 3600.0f * (float)elapsed.Hours + 60.0f * (float)elapsed.Minutes +
                                (float)elapsed.Seconds + ((float)elapsed.Milliseconds) / 1000.0f);
                            scanRate = scanRate / (end - 1);
                            m_ScanRate = 1.0f / scanRate;
                        }
                    }
                    try
                    {
                        this.m_SelectedChannelData[iSelectedChannel, counter++] =
                            Convert.ToSingle(dataLine[m_ChannelMapArray[iSelectedChannel]]);
                        if (sampleNumber % index == 0)
                        {
                            downloadProgressBar.PerformStep();
                            Application.DoEvents();
                        }
                    }
                    catch (Exception)
                    {
                        // On a conversion failure, the offending line is shown and the partial
                        // data is dropped. The method returns with m_SelectedChannelData null,
                        // which OnClosing uses to keep the dialog open. The line number shown is
                        // 1-based, as in the preview.
                        string[] showData = m_ArbitraryData[sampleNumber].Split(delimiter);
                        string dataLineText = "'";
                        for(int data = 0; data < showData.Length; ++data)
                        {
                            dataLineText += showData[data].TrimStart(" ".ToCharArray());
                            if(data < m_ChannelMapArray.Length - 1)
                            {
                                dataLineText += ",  ";
                            }
                        }
                        dataLineText += "'";
                        if(dataLineText == "''")
                        {
                            dataLineText = "Empty";
                        }
                        string errorText = string.Format("Encountered a data value at line {0} that cannot be converted to a numeric value.", sampleNumber + 1);
                        errorText += Environment.NewLine;
                        errorText += Environment.NewLine;
                        errorText += string.Format("Line {0} = {1}", sampleNumber + 1, dataLineText);
                        errorText += Environment.NewLine;
                        errorText += Environment.NewLine;
                        errorText += "Make sure you've selected the right delimiter.";
                        errorText += Environment.NewLine;
                        errorText += "If the data value is part of a header, then try starting from another line in the file.";
                        errorText += Environment.NewLine;
                        errorText += "If the data value is in one of the columns, then try removing that column from the Selected channels list.";
                        MessageBox.Show(errorText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        downloadProgressBar.Value = 0;
                        this.m_SelectedChannelData = null;
                        return;
                    }
                    // Events are handled only on the first channel's pass, so each memo is added
                    // once. numOfMemos counts the fields from the events column to the end of the
                    // line.
                    if (m_hasEventsColumn && iSelectedChannel == 0 && dataLine.Length > m_eventColumn)
                    {
                        numOfMemos = dataLine.Length - m_eventColumn;
                        MemoType type = GetMemoTypeFromLabel(dataLine[m_eventColumn]);
                        if(type == MemoType.User)
                        {
                            if(numOfMemos == 1)
                            {
                                // Scan counts are one-based and relative to the first line read. A
                                // second field after the label becomes the memo's comment.
                                m_StripChart.Memos.Add(this.CreateUserMemo(sampleNumber - start + 1, dataLine[m_eventColumn], string.Empty, dataLine[m_dateTimeColumn]));
                            }
                            else
                            {
                                m_StripChart.Memos.Add(this.CreateUserMemo(sampleNumber - start + 1, dataLine[m_eventColumn], dataLine[m_eventColumn + 1], dataLine[m_dateTimeColumn]));
                            }
                        }
                        else if (type == MemoType.DaqError)
                        {
                            // An error should always have 2 mems.
                            if(numOfMemos == 1)
                            {
                                m_StripChart.Memos.Add(this.CreateErrorMemo(sampleNumber - start + 1, dataLine[m_eventColumn], string.Empty, dataLine[m_dateTimeColumn]));
                            }
                            else
                            {
                                m_StripChart.Memos.Add(this.CreateErrorMemo(sampleNumber - start + 1, dataLine[m_eventColumn], dataLine[m_eventColumn + 1], dataLine[m_dateTimeColumn]));
                            }
                            if(numOfMemos == 3)
                            {
                                m_StripChart.Memos.Add(this.CreateStandardMemo(sampleNumber - start + 1, MemoType.DaqPause, dataLine[m_dateTimeColumn]));
                            }
                        }
                        else
                        {
                            // Every field from the events column onward becomes its own standard
                            // memo. A resume also records a break at that scan, and a log start
                            // turns the logger flag on.
                            for(int counter2 = 0; counter2 < numOfMemos; ++counter2)
                            {
                                // Unknown memos, standard type.
                                type = GetMemoTypeFromLabel(dataLine[m_eventColumn + counter2]);
                                m_StripChart.Memos.Add(this.CreateStandardMemo(sampleNumber - start + 1, type, dataLine[m_dateTimeColumn]));
                                if(type == MemoType.DaqResume)
                                {
                                    m_StripChart.Breaks.Add(sampleNumber - start + 1);
                                }
                                if(type == MemoType.LogStart)
                                {
                                    m_StripChart.LoggerEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
            // Fills the bar to the end, and the short sleep keeps the full bar visible before the
            // dialog closes.
            downloadProgressBar.Increment(downloadProgressBar.Maximum - downloadProgressBar.Value);
            downloadProgressBar.PerformStep();
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Returns the type of the first label fragment found, checked in this order with
        /// case-sensitive matching. Anything not recognised is a user memo.
        /// </summary>
        private MemoType GetMemoTypeFromLabel(string label)
        {
            if(label.Contains("DAQ Start"))
            {
                return MemoType.DaqStart;
            }
            else if(label.Contains("DAQ Stop"))
            {
                return MemoType.DaqStop;
            }
            else if(label.Contains("DAQ Pause"))
            {
                return MemoType.DaqPause;
            }
            else if(label.Contains("DAQ Resume"))
            {
                return MemoType.DaqResume;
            }
            else if(label.Contains("Error"))
            {
                return MemoType.DaqError;
            }
            else if(label.Contains("DAQ Trig"))
            {
                return MemoType.DaqTrig;
            }
            else if(label.Contains("DAQ Timeout"))
            {
                return MemoType.DaqTimeout;
            }
            else if(label.Contains("LOG Start"))
            {
                return MemoType.LogStart;
            }
            else if(label.Contains("LOG Stop"))
            {
                return MemoType.LogStop;
            }
            else
            {
                return MemoType.User;
            }
        }

        private Memo CreateStandardMemo(int scanCount, MemoType memoType, string dateTime)
        {
            Memo standardMemo;
            // The time string is converted with the current culture.
            DateTime tempTime = Convert.ToDateTime(dateTime);
            standardMemo = new Memo(scanCount, memoType, tempTime);
            return standardMemo;
        }

        private Memo CreateUserMemo(int scanCount, string label, string comment, string dateTime)
        {
            Memo userMemo;
            DateTime tempTime = Convert.ToDateTime(dateTime);
            userMemo = new Memo(scanCount, MemoType.User, tempTime);
            // The label is trimmed, and a comment is set only when one was given.
            userMemo.label = label.Trim();
            if (comment != string.Empty)
            {
                userMemo.comment = comment;
            }
            return userMemo;
        }

        private Memo CreateErrorMemo(int scanCount, string label, string comment, string dateTime)
        {
            Memo errorMemo;
            DateTime tempTime = Convert.ToDateTime(dateTime);
            errorMemo = new Memo(scanCount, MemoType.DaqError, tempTime);
            errorMemo.label = label.Trim();
            if (comment != string.Empty)
            {
                errorMemo.comment = comment;
            }
            return errorMemo;
        }

        /// <summary>
        /// Samples per second; in binary mode it is the inverse of the logger's interval in
        /// seconds.
        /// </summary>
        public float SamplingRate
        {
            get { return m_ScanRate; }
        }
        #endregion Text File Methods

        #region SCA Binary File Methods

        private void PopulateDialogFromBinaryFile(string filePath)
        {
            try
            {
                // Opening the logger and setting the picker ranges comes first, so a file that
                // cannot be read fails before the lists are cleared.
                m_DataLogger = new DataLogger(filePath);
                ReadAndSetDateTimeValues();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            m_AvailableChannelList.Clear();
            this.availableListView.Items.Clear();
            this.selectedListView.Items.Clear();
            int count = 0;
            m_DataLogger.GetAIChannelCount(ref count);
            int[] numbers = new int[count];
            int[] units = new int[count];
            m_DataLogger.GetAIInfo(ref numbers, ref units);
            m_NumberOfAiChannels = 0;

            // Analog channels are listed by logger channel number and unit name. typeChannel is
            // the position within the analog block, which CopySelectedChannels uses as the column
            // in each interleaved sample row.
            for (int index = 0; index < numbers.Length; index++)
            {
                string channelItem = string.Format("Channel {0} ({1})", numbers[index].ToString(), GetAnalogUnits(units[index]));
                this.availableListView.Items.Add(channelItem);
                ChannelItem addItem = new ChannelItem();
                addItem.type = ChannelType.aiChan;
                addItem.typeChannel = m_NumberOfAiChannels++;
                addItem.name = channelItem;
                addItem.units = units[index];
                m_AvailableChannelList.Add(addItem);
            }

            int cjcCount1 = 0;
            m_DataLogger.GetCJCInfo(ref cjcCount1);
            m_NumberOfCjcChannels = 0;
            for (int index = 0; index < cjcCount1; index++)
            {
                string channelName = string.Format("CJC {0} (temperature)", index.ToString());
                this.availableListView.Items.Add(channelName);
                ChannelItem addItem = new ChannelItem();
                addItem.type = ChannelType.cjcChan;
                addItem.typeChannel = index;
                addItem.name = channelName;
                m_AvailableChannelList.Add(addItem);
                m_NumberOfCjcChannels++;
            }

            int dioCount = 0;
            m_DataLogger.GetDIOInfo(ref dioCount);
            m_NumberOfDioChannels = 0;
            for (int index = 0; index < dioCount; index++)
            {
                string channelName = "DIO " + index.ToString();
                this.availableListView.Items.Add(channelName);
                ChannelItem addItem = new ChannelItem();
                addItem.type = ChannelType.dioChan;
                addItem.typeChannel = index;
                addItem.name = channelName;
                m_AvailableChannelList.Add(addItem);
                m_NumberOfDioChannels++;
            }

            // The list is sorted by display text, so the order shown can differ from the order in
            // m_AvailableChannelList; items are matched by name, not by position.
            availableListView.Sort();

        }

        /// <summary>
        /// Maps the logger's unit code to the text shown in the channel name: 0 is temperature, 1
        /// is unscaled, and any other code gives an empty string.
        /// </summary>
        private string GetAnalogUnits(int ulUnitCode)
        {
            string units = string.Empty;
            switch (ulUnitCode)
            {
                case 0:
                    units = "temperature";
                    break;
                case 1:
                    units = "unscaled";
                    break;
                default:
                    units = string.Empty;
                    break;
            }
            return units;
        }

        private void ReadAndSetDateTimeValues()
        {
            if (m_DataLogger == null)
                return;

            // so we can check for errors after a button click, just set these so they never hit these values
            // and set them in a selected change event with the knowledge that they are not the min max values.
            this.startDatePicker.MinDate = this.startTimePicker.MinDate = this.minDateTime;
            this.startDatePicker.MaxDate = this.startTimePicker.MaxDate = this.maxDateTime;
            this.endDatePicker.MinDate = this.endTimePicker.MinDate = this.minDateTime;
            this.endDatePicker.MaxDate = this.endTimePicker.MaxDate = this.maxDateTime;

            int interval = 0;
            int numSamples = 0;
            int startDate = 0;
            int startTime = 0;
            ErrorInfo errorInfo;
            try
            {
                // The interval is in seconds, as the TimeSpan built from it below shows.
                errorInfo = m_DataLogger.GetSampleInfo(ref interval, ref numSamples, ref startDate, ref startTime);
                this.m_SampleInterval = interval;
                if(errorInfo.Value != ErrorInfo.ErrorInfoValues.NoErrors)
                {
                    string message = string.Format("The file {0} could not be read.{1}", m_DataLogger.FileName, Environment.NewLine);
                    message += "Make sure that the file is not opened by another application and that it is a valid data logger file.     ";
                    Exception ex = new Exception(message);
                    throw ex;
                }
                // The rate is the inverse of the interval; for example, a 2-second interval gives
                // 0.5 samples per second.
                this.m_ScanRate = 1.0f / ((float) interval);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // The date is packed with the year in bits 16 to 31, the month in bits 8 to 15 and the
            // day in bits 0 to 7. The time holds a PM flag in bits 24 to 31, then hour, minute and
            // second one byte each.
            Int32 year = Convert.ToInt32((((long)startDate) & 0x00FFFF0000) >> 16);
            Int32 month = Convert.ToInt32((((long)startDate) & 0x000000FF00) >> 8);
            Int32 day = Convert.ToInt32((((long)startDate) & 0x00000000FF));
            Int32 PM = Convert.ToInt32((((long)startTime) & 0xFF000000) >> 24);
            Int32 hour = Convert.ToInt32((((long)startTime) & 0x00FF0000) >> 16);
            Int32 minute = Convert.ToInt32((((long)startTime) & 0x0000FF00) >> 8);
            Int32 second = Convert.ToInt32(((long)startTime) & 0x000000FF);
            // The PM flag adds 12 hours, and 12 plus 12 wraps to hour 0. For example, 0x01030F1E
            // gives 15:15:30.
            if (PM == 1)
            {
                hour = hour + 12;
                if (hour == 24)
                    hour = 0;
            }
            try
            {
                DateTime currTime = new DateTime(year, month, day, hour, minute, second);
                this.startDatePicker.Value = currTime;
                this.startTimePicker.Value = currTime;
                // The file ends interval × numSamples seconds after its start; for example, a
                // 2-second interval over 3600 samples ends two hours later.
                TimeSpan elapsedTime = new TimeSpan(0, 0, interval * numSamples);
                DateTime endTime = currTime.Add(elapsedTime);
                this.endDatePicker.Value = endTime;
                this.endTimePicker.Value = endTime;
                // Once the values lie inside, the bounds are narrowed to the file's span, so no
                // range outside the recording can be picked.
                this.startDatePicker.MinDate = this.startTimePicker.MinDate = currTime;
                this.startDatePicker.MaxDate = this.startTimePicker.MaxDate = endTime;
                this.endDatePicker.MinDate = this.endTimePicker.MinDate = currTime;
                this.endDatePicker.MaxDate = this.endTimePicker.MaxDate = endTime;
                this.m_minFileTime = currTime;
                this.m_maxFileTime = endTime;
            }
            catch (Exception)
            {
                // Any invalid packed date or time is reported with the file name rather than the
                // library's message.
                string mess = string.Format("The date and time could not be read from file {0}.", m_DataLogger.FileName);
                mess += Environment.NewLine;
                mess += "Make sure the file is in the correct format and that it is not corrupt";
                Exception ex = new Exception(mess);
                throw ex;
            }
        }

        /// <summary>
        /// Common routine for checking the state of the ok button if the range changes.
        /// </summary>
        private void CheckEnableOkButton()
        {
            // In binary range mode an inverted or empty range disables OK and shows the reason,
            // before the file and selection are checked.
            if(rangeRadioButton.Checked && m_mode == DownloadMode.Binary)
            {
                DateTime startRange = GetStartDateTimeFromControls();
                DateTime endRange = GetEndDateTimeFromControls();
                if (startRange >= endRange)
                {
                    okButton.Enabled = false;
                    statusLabel.ForeColor = Color.Red;
                    statusLabel.Text = "The End date and time must occur after the Start date and time";
                    return;
                }
                else
                {
                    statusLabel.ForeColor = SystemColors.WindowText;
                    statusLabel.Text = string.Empty;
                }
            }
            // selectedListView shows only the current lane, so OK follows whether that lane has
            // channels and the path still exists.
            if (m_FilePath != "" && File.Exists(m_FilePath) && selectedListView.Items.Count != 0)
            {
                okButton.Enabled = true;
                AcceptButton = okButton;
                statusLabel.ForeColor = SystemColors.WindowText;
                statusLabel.Text = string.Empty;
            }
            else
            {
                okButton.Enabled = false;
                statusLabel.ForeColor = Color.DarkSlateGray;
                statusLabel.Text = "No items in the Selected channels list";
            }
        }

        private void CheckAddRemoveButtons()
        {
            CheckEnableAddButtons();
            CheckEnableRemoveButtons();
        }

        private void CheckEnableAddButtons()
        {
            // Adding stops when the shown list reaches maxChannels. With no available items left,
            // both add buttons are disabled.
            if (selectedListView.Items.Count == m_StripChart.maxChannels)
            {
                addAllButton.Enabled = false;
                addButton.Enabled = false;
            }
            else
            {
                addAllButton.Enabled = true;
                if (availableListView.Items.Count > 0)
                {
                    if (availableListView.SelectedItems.Count > 0)
                    {
                        addButton.Enabled = true;
                    }
                    else
                    {
                        addButton.Enabled = false;
                    }
                }
                else
                {
                    addAllButton.Enabled = false;
                    addButton.Enabled = false;
                }
            }
        }

        private void CheckEnableRemoveButtons()
        {
            if (selectedListView.Items.Count > 0)
            {
                removeAllButton.Enabled = true;
                if (selectedListView.SelectedItems.Count > 0)
                {
                    removeButton.Enabled = true;
                }
                else
                {
                    removeButton.Enabled = false;
                }
            }
            else
            {
                removeAllButton.Enabled = false;
                removeButton.Enabled = false;
            }
        }

        /// <summary>
        /// Read the data logger file according to the user settings, and put it into the wave form.
        /// </summary>
        private void ReadData()
        {
            int interval = 0;
            int numSamples = 0;
            int startDate = 0;
            int startTime = 0;
            // The logger always returns Celsius; CopySelectedChannels converts to the chosen scale
            // afterwards.
            m_DataLogger.SetPreferences(Enums.TimeFormat.TwelveHour, Enums.TimeZone.Local, Enums.TempScale.Celsius);
            m_DataLogger.GetSampleInfo(ref interval, ref numSamples, ref startDate, ref startTime);
            m_SampleInterval = interval;
            m_ScanRate = 1.0f / m_SampleInterval;
            
            // The file start is decoded the same way as in ReadAndSetDateTimeValues.
            Int32 PM = Convert.ToInt32((((long)startTime) & 0xFF000000) >> 24);
            Int32 hour = Convert.ToInt32((((long)startTime) & 0x00FF0000) >> 16);
            if (PM == 1)
            {
                hour = hour + 12;
                if (hour == 24)
                    hour = 0;
            }
            DateTime fileTime = new DateTime(Convert.ToInt32((((long)startDate) & 0x00FFFF0000) >> 16),
                Convert.ToInt32((((long)startDate) & 0x000000FF00) >> 8),
                Convert.ToInt32(((long)startDate) & 0x00000000FF),
                hour,
                Convert.ToInt32((((long)startTime) & 0x0000FF00) >> 8),
                Convert.ToInt32(((long)startTime) & 0x000000FF));
            DateTime userStart = new DateTime(m_StartDate.Year, m_StartDate.Month, m_StartDate.Day,
                m_StartTime.Hour, m_StartTime.Minute, m_StartTime.Second);
            TimeSpan sinceFileStart = new TimeSpan(userStart.Ticks - fileTime.Ticks);
            // The first sample to read is the number of seconds from the file start to the user's
            // start, divided by the interval. For example, a start 60 seconds in with a 2-second
            // interval gives sample 30.
            int sampleStart = Convert.ToInt32(sinceFileStart.TotalSeconds / interval);
            DateTime userEnd = new DateTime(m_EndDate.Year, m_EndDate.Month, m_EndDate.Day,
                m_EndTime.Hour, m_EndTime.Minute, m_EndTime.Second);
            TimeSpan interval2 = new TimeSpan(userEnd.Ticks - userStart.Ticks);
            // The sample count is the chosen span divided by the interval; for example, 600
            // seconds at 2 seconds per sample gives 300.
            m_NumberOfSamples = Convert.ToInt32(interval2.TotalSeconds / interval);

            if (m_NumberOfSamples > m_Owner.m_MaxSamplesPerChannel)
            {
                DialogResult res = MessageBox.Show("The maximum number of samples per channel has been exceeded.  If you choose to continue,\n" +
                    "only the first " + m_Owner.m_MaxSamplesPerChannel + " of " + m_NumberOfSamples + " will be displayed in " +
                    "the strip chart.\n\nUse a range to see samples that are not displayed.\n\nDo you want to proceed, and view the first " +
                    m_Owner.m_MaxSamplesPerChannel + " samples?", "Max Samples Exceeded", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                // No sets Cancel and returns before anything is read. Yes reads only the capped
                // number of samples.
                if (res == DialogResult.No)
                {
                    this.m_NumberOfSamples = m_Owner.m_MaxSamplesPerChannel;
                    DialogResult = DialogResult.Cancel;
                    return;
                }
                else
                {
                    m_NumberOfSamples = m_Owner.m_MaxSamplesPerChannel;
                }
                Application.DoEvents();
            }

            // One progress step for each type of channel read, plus one for the final copy.
            int numArrays = Convert.ToInt32(this.m_NumberOfAiChannelsSelected > 0) + 
                            Convert.ToInt32(this.m_NumberOfCjcChannelsSelected > 0) +
                            Convert.ToInt32(this.m_NumberOfDioChannelsSelected > 0) + 1;
            downloadProgressBar.Minimum = 0;
            downloadProgressBar.Maximum = numArrays;
            downloadProgressBar.Value = 0;
            float[] aiData = null;
            float[] cjcData = null;
            int[] dioData = null;
            if (m_NumberOfAiChannelsSelected > 0)
            {
                // Each array holds the samples of every channel of its type interleaved sample by
                // sample, sized from the file's total sample count.
                aiData = new float[numSamples * this.m_NumberOfAiChannels];
                m_DataLogger.ReadAIChannels(sampleStart, this.m_NumberOfSamples, ref aiData);
                downloadProgressBar.Increment(1);
            }
            if (m_NumberOfCjcChannelsSelected > 0)
            {
                cjcData = new float[numSamples * this.m_NumberOfCjcChannels];
                m_DataLogger.ReadCJCChannels(sampleStart, this.m_NumberOfSamples, ref cjcData);
                downloadProgressBar.Increment(1);
            }

            if (m_NumberOfDioChannelsSelected > 0)
            {
                dioData = new int[numSamples * this.m_NumberOfDioChannels];
                m_DataLogger.ReadDIOChannels(sampleStart, this.m_NumberOfSamples, ref dioData);
                downloadProgressBar.PerformStep();
            }
            this.CopySelectedChannels(aiData, cjcData, dioData);
            aiData = null;
            cjcData = null;
            dioData = null;
            // The logger is dropped once its data has been read.
            m_DataLogger = null;
            downloadProgressBar.PerformStep();
        }

        private void CopySelectedChannels(float[] aiData, float[] cjcData, int[] dioData)
        {
            m_NumberOfChannelsSelected = 0;
            // Rows follow lane order, matching the destinations MapChannelsToControl assigns, and
            // each row holds m_NumberOfSamples samples.
            m_numberOfLanes = m_maxLaneStack.Peek() + 1;
            for (int countLane = 0; countLane < this.m_LaneMap.Length; countLane++)
            {
                m_NumberOfChannelsSelected += m_LaneMap[countLane].Count;
            }
            m_SelectedChannelData =
                new float[m_NumberOfChannelsSelected, m_NumberOfSamples];
            for (int j = 0; j < m_NumberOfSamples; j++)
            {
                float temp;
                int columnCnt = 0;
                foreach (List<ChannelItem> lane in m_LaneMap)
                {
                    foreach (ChannelItem channelItem in lane)
                    {
                        switch (channelItem.type)
                        {
                            case ChannelType.aiChan:
                                // Sample j of channel k sits at j × channel count + k; for
                                // example, with 4 analog channels, sample 10 of channel 2 is at
                                // 42.
                                temp = aiData[j * m_NumberOfAiChannels + channelItem.typeChannel];
								// Values equal to -9999 or -8888 are stored as read, without
								// conversion. Only channels with unit code 0 are converted; for
								// example, 25 °C becomes 77 °F or 298.15 K.
								if (temp != -9999 && temp != -8888)
								{
									if (channelItem.units == 0)
									{
										if (m_TemperatureUnits == Enums.TempScale.Fahrenheit)
										{
											temp = (temp * 1.8f) + 32f;
										}
										else if (m_TemperatureUnits == Enums.TempScale.Kelvin)
										{
											temp = temp + 273.15f;
										}
									}
								}
								this.m_SelectedChannelData[columnCnt, j] = temp;
								break;
                            case ChannelType.cjcChan:
                                // CJC values are converted to the chosen scale in every case.
                                temp = cjcData[j * m_NumberOfCjcChannels + channelItem.typeChannel];
                                if (m_TemperatureUnits == Enums.TempScale.Fahrenheit)
                                {
                                    temp = (temp * 1.8f) + 32f;
                                }
                                else if (m_TemperatureUnits == Enums.TempScale.Kelvin)
                                {
                                    temp = temp + 273.15f;
                                }
                                this.m_SelectedChannelData[columnCnt, j] = temp;
                                break;
                            case ChannelType.dioChan:
                                // Digital values are stored as whole-number floats.
                                temp = dioData[j * m_NumberOfDioChannels + channelItem.typeChannel];
                                this.m_SelectedChannelData[columnCnt, j] = temp;
                                break;
                        }
                        columnCnt++;
                    }
                }
            }
        }

        #endregion SCA File Methods

        #endregion

        #region StripChart Construction

        /// <summary>
        /// Gives the strip chart the channel and lane counts, then sets each channel's destination
        /// to its lane. Channels are numbered in lane order, the same order as the rows of
        /// SelectedChannelData, and every lane in the map is set to auto range.
        /// </summary>
        public void MapChannelsToControl()
        {
            Destination iLane = Destination.Lane0;

            ListView.SelectedListViewItemCollection selectedItems = availableListView.SelectedItems;
            int channelIndex = 0;
            m_StripChart.ChannelGroup.NumberOfChannels = this.m_NumberOfChannelsSelected;
            m_StripChart.LaneGroup.NumberOfLanes = this.m_numberOfLanes;
            int temp;
            foreach (List<ChannelItem> lane in m_LaneMap)
            {
                temp = (int)iLane;
                foreach (ChannelItem channelItem in lane)
                {
                    m_StripChart.ChannelGroup.GetChannel(channelIndex++).Destination = iLane;
                }
                m_StripChart.LaneGroup.GetLane(temp).Range.RangeStyle = RangeStyle.Auto;
                // Lane k maps to the destination value Lane0 plus k.
                iLane = (Destination)((int)iLane + 1);
            }
        }
        #endregion StripChart Construction
        #region User Interface Helper Methods

        /// <summary>
        /// Takes the date from the date picker and the time, including milliseconds, from the time
        /// picker.
        /// </summary>
        private DateTime GetStartDateTimeFromControls()
        {
            DateTime date = this.startDatePicker.Value;
            DateTime time = this.startTimePicker.Value;
            return new DateTime(date.Year, date.Month, date.Day,
                time.Hour, time.Minute, time.Second, time.Millisecond);
        }

        private DateTime GetEndDateTimeFromControls()
        {
            DateTime date = this.endDatePicker.Value;
            DateTime time = this.endTimePicker.Value;
            return new DateTime(date.Year, date.Month, date.Day,
                time.Hour, time.Minute, time.Second, time.Millisecond);
        }

        #endregion

        private void ResetRangeClick(object sender, EventArgs e)
        {
            // In binary mode the file's start and end are read again, which resets both the picker
            // values and their bounds.
            if (this.m_mode == DownloadMode.Binary)
            {
                this.ReadAndSetDateTimeValues();
            }
            else
            {
                // Setting the start line raises StartingLineValueChanged, which updates the
                // count's Maximum. The full count assigned next is therefore within range.
                startingLineNumericUpDown.Value = m_startLine = m_filePreviewForm.StartLine;
                numberOfLinesNumericUpDown.Value = m_textFileLineCount - m_startLine + 1;
            }
        }

        /// <summary>
        /// Keeps the sample count within what remains after the start line. A count that was at its
        /// maximum follows the maximum; for example, in a 1000-line file, moving the start from 10
        /// to 5 raises both the maximum and the count from 991 to 996.
        /// </summary>
        private void StartingLineValueChanged(object sender, EventArgs e)
        {
            bool max = numberOfLinesNumericUpDown.Value == numberOfLinesNumericUpDown.Maximum;
            numberOfLinesNumericUpDown.Maximum = (decimal)m_textFileLineCount - startingLineNumericUpDown.Value + 1;
            // A count that was not at the maximum stays as it is unless it would run past the last
            // line.
            if(max || (startingLineNumericUpDown.Value + numberOfLinesNumericUpDown.Maximum) > Convert.ToDecimal(m_textFileLineCount))
            {
                numberOfLinesNumericUpDown.Value = numberOfLinesNumericUpDown.Maximum;
            }
        }
    }
}
