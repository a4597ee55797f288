/*
 * Lets the user edit a strip chart's alarms in a grid with one row per alarm. The constructor
 * reads the alarm and channel counts from the StripChart and builds the grid. AlarmSettingsLoad
 * saves the chart's configuration to a temporary file and fills each row from the chart's alarms.
 * After that, the grid's validation, selection and combo box events keep the range column, the red
 * status line and a sentence describing the current alarm in step with the edits. OK copies every
 * row back into the chart's AlarmGroup through SetAlarmGroupValues, and Cancel reloads the saved
 * temporary configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using static RentaZa.TracerDAQ.Instruments.MccDaq;

namespace TracerDAQ.Applications
{
  public partial class StripChartAlarmSettings : Form
  {
    /// <summary>
    /// The four condition symbols include their surrounding spaces. The combo box items, the stored
    /// cell values and every switch that maps them back to Condition compare these exact strings,
    /// so a symbol without the spaces would fall through to the default "less than" branch.
    /// </summary>
    private const String VISUAL_PLUS_HW = "Visual with hardware control";
    private const String VISUAL_ONLY = "Visual only";
    private const string ANALOG = "Analog";
    private const string DIGITAL = "Digital";
    private const String GREATER_THAN_SYMBOL = " > ";
    private const String GREATER_THAN_OR_EQUAL_SYMBOL = " >= ";
    private const String LESS_THAN_OR_EQUAL_SYMBOL = " <= ";
    private const String LESS_THAN_SYMBOL = " < ";
    /// <summary>
    /// Every read and write of alarm, channel and range data goes through this chart. Its
    /// AlarmGroup is only written when SetAlarmGroupValues runs.
    /// </summary>
    private StripChart m_StripChart;
    /// <summary>
    /// Always ends in a backslash, so the temporary configuration file name can be appended
    /// directly.
    /// </summary>
    private String m_TempDirectory;
    AlarmInputGridView m_alarmInputGridView;
    AlarmOutputGridView m_alarmOutputGridView;
    DataGridViewTextBoxColumn m_alarmNumberColumn;
    DataGridViewComboBoxColumn m_alarmSourceColumn;
    DataGridViewComboBoxColumn m_alarmConditionColumn;
    DataGridViewTextBoxColumn m_alarmRangeColumn;
    DataGridViewTextBoxColumn m_alarmLevelColumn;
    DataGridViewTextBoxColumn m_warningLevelColumn;
    DataGridViewButtonColumn m_alarmColorSelectColumn;
    DataGridViewTextBoxColumn m_alarmColorColumn;
    DataGridViewTextBoxColumn m_alarmOutputNumberColumn;
    DataGridViewComboBoxColumn m_daqDeviceColumn;
    DataGridViewTextBoxColumn m_channelTypeColumn;
    DataGridViewTextBoxColumn m_normalOutputColumn;
    DataGridViewTextBoxColumn m_warningOutputColumn;
    DataGridViewTextBoxColumn m_alarmOutputColumn;
    Label m_alarmTextLabel;
    Label m_daqTextLabel;
    GroupBox m_alarmTextGroupBox;
    GroupBox m_daqTextGroupBox;
    /// <summary>
    /// Working count of alarms shown in the grid. NumberOfAlarmsValueChanged changes it, and it
    /// only reaches the chart's AlarmGroup in SetAlarmGroupValues.
    /// </summary>
    private int m_numberOfAlarms;
    private int m_numberOfChannels;
    /// <summary>
    /// True while NumberOfAlarmsValueChanged adds and fills a row. UpdateAlarmTextLabel returns
    /// early during that time, because the new row's cells are still empty.
    /// </summary>
    private Boolean m_addingNewRow = false;
    /// <summary>
    /// Device combo selection recorded when its list drops down. DaqDeviceChanged restores it when
    /// the new choice is already used by another row.
    /// </summary>
    private int m_previousIndex;
    private Boolean m_daqDeviceIsChanging = false;
    /// <summary>
    /// Set from ValidateLevel's result in AlarmConditionChanged. While true, UpdateAlarmTextLabel
    /// blanks the description and AlarmInputGridViewCellValidating leaves the error on the status
    /// line.
    /// </summary>
    private Boolean m_alarmLevelInvalid = false;
    private List<ResourceInfo> m_deviceList;
    private List<ResourceInfo> m_channelList;
    private List<ResourceInfo> m_rangeList;
    private List<String> m_daqInRangeList;
    private List<float> m_daqOutUpperLimitList;
    private List<float> m_daqOutLowerLimitList;
    private List<String> m_daqOutRangeList;
    private Dictionary<string, int> m_clusterDictionary;
    /// <summary>
    /// Stays true until AlarmSettingsLoad has filled every row. Setting the numeric box's Value in
    /// the constructor therefore does not add or remove rows, and the CellValidated and
    /// SelectionChanged handlers do not read unfilled cells.
    /// </summary>
    private Boolean m_initializing = true;

    ResourceInfo[] m_resourceInfo;
    ConfigCluster[] m_configClusters;

    public StripChartAlarmSettings(StripChart stripChart)
    {
      InitializeComponent();
      m_StripChart = stripChart;

      m_numberOfAlarms = m_StripChart.AlarmGroup.NumberOfAlarms;
      m_numberOfChannels = m_StripChart.ChannelGroup.NumberOfChannels;

      // The TEMP directory is used when that variable is set, otherwise the root of drive C. For
      // example, a TEMP of C:\Temp gives C:\Temp\ after the separator is appended.
      m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");
      if (m_TempDirectory == null)
      {
        m_TempDirectory = "c:";
      }
      m_TempDirectory += "\\";

      m_deviceList = new List<ResourceInfo>();
      m_channelList = new List<ResourceInfo>();
      m_rangeList = new List<ResourceInfo>();
      m_daqInRangeList = new List<string>();
      m_daqOutUpperLimitList = new List<float>();
      m_daqOutLowerLimitList = new List<float>();
      m_daqOutRangeList = new List<string>();
      m_clusterDictionary = new Dictionary<string, int>();

      // The resource list is split in one pass. Device entries are kept only when their mask
      // shares a bit with 96, and analog and digital output channels go into the channel list. All
      // other resource types are dropped.
      m_configClusters = ((MccDaqConfig)m_StripChart.AuxSettings.Config).ConfigClusters;
      m_resourceInfo = m_StripChart.GetResourceInfo();
      foreach (ResourceInfo r in m_resourceInfo)
      {
        if (r.type == ResourceType.Device && (r.mask & 96) != 0)
        {
          m_deviceList.Add(r);
        }
        else
          if ((r.type == ResourceType.AoChannel) | (r.type == ResourceType.DoChannel))
          {
            m_channelList.Add(r);
          }
      }
      m_alarmInputGridView = new AlarmInputGridView();
      m_alarmOutputGridView = new AlarmOutputGridView();

      // Columns must exist before CreateAlarmInputRows adds rows and fills the Source and
      // Condition combo lists.
      CreateAlarmInputColumns();
      CreateAlarmInputRows();
      CreateAlarmOutputColumns();

      m_alarmInputGridView.RowHeadersVisible = false;
      m_alarmInputGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
      m_alarmInputGridView.BorderStyle = BorderStyle.Fixed3D;
      m_alarmInputGridView.ScrollBars = ScrollBars.Vertical;

      m_alarmOutputGridView.RowHeadersVisible = false;
      m_alarmOutputGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
      m_alarmOutputGridView.BorderStyle = BorderStyle.Fixed3D;
      m_alarmOutputGridView.ScrollBars = ScrollBars.Vertical;

      m_alarmInputGridView.Location = new Point(numberOfAlarmsLabel.Left, numberOfAlarmsLabel.Bottom + 10);

      // The grid is sized to fit its columns exactly. With the widths set in
      // CreateAlarmInputColumns, the columns add up to 520 pixels. A scrollbar width of 17 adds 21
      // more, since 1.25 × 17 = 21.25 is truncated, for a width of 541.
      int width = 0;
      for(int i = 0; i < m_alarmInputGridView.Columns.Count; i++)
      {
        width += m_alarmInputGridView.Columns[i].Width;
      }
      
      //account for scrollbar width
      width += (int)(1.25 * SystemInformation.VerticalScrollBarWidth);

      m_alarmInputGridView.Width = width;
      // The grid shows nine rows. Rows[0] exists even with zero alarms, because the new-entry
      // placeholder row is still present at this point. AllowUserToAddRows is only switched off
      // below, and that also removes the placeholder.
      m_alarmInputGridView.Height = 9 * m_alarmInputGridView.Rows[0].Height;
      m_inputSettingsTabPage.Controls.Add(m_alarmInputGridView);

      m_alarmInputGridView.AllowUserToAddRows = false;
      m_alarmInputGridView.AllowUserToDeleteRows = false;
      m_alarmInputGridView.AllowUserToOrderColumns = false;
      m_alarmInputGridView.AllowUserToResizeColumns = false;
      m_alarmInputGridView.AllowUserToResizeRows = false;

      m_alarmOutputGridView.AllowUserToAddRows = false;
      m_alarmOutputGridView.AllowUserToDeleteRows = false;
      m_alarmOutputGridView.AllowUserToOrderColumns = false;
      m_alarmOutputGridView.AllowUserToResizeColumns = false;
      m_alarmOutputGridView.AllowUserToResizeRows = false;

      // These handlers are attached only after the grid has been filled, so building the rows does
      // not trigger validation or text updates.
      m_alarmInputGridView.SelectionChanged += AlarmInputGridViewSelectionChanged;
      m_alarmInputGridView.EditingControlShowing += AlarmInputGridViewEditingControlShowing;
      m_alarmInputGridView.CellValidating += AlarmInputGridViewCellValidating;
      m_alarmInputGridView.CellValidated += AlarmInputGridViewCellValidated;
      m_alarmInputGridView.CellClick += AlarmInputGridViewCellClick;
      m_alarmInputGridView.DataError += AlarmInputGridViewDataError;

      // Create the text label for the alarm settings tab
      m_alarmTextGroupBox = new GroupBox();
      m_alarmTextGroupBox.Text = string.Empty;
      m_alarmTextGroupBox.Height = 50;
      m_alarmTextGroupBox.Width = m_alarmInputGridView.Width;
      m_alarmTextGroupBox.Location = new Point(m_alarmInputGridView.Left, m_alarmInputGridView.Bottom + 10);

      m_alarmTextLabel = new Label();
      m_alarmTextLabel.Font = new Font("Verdana", 9.0f);
      m_alarmTextLabel.BorderStyle = BorderStyle.None;
      m_alarmTextLabel.Height = 35;
      m_alarmTextLabel.Width = m_alarmTextGroupBox.Width - 10;
      m_alarmTextLabel.TextAlign = ContentAlignment.MiddleLeft;
      m_alarmTextLabel.Location = new Point(5, 10);

      m_alarmTextGroupBox.Controls.Add(m_alarmTextLabel);
      m_alarmTextLabel.BringToFront();

      m_inputSettingsTabPage.Controls.Add(m_alarmTextGroupBox);

      // Create the text label for the Output settings tab
      m_daqTextGroupBox = new GroupBox();
      m_daqTextGroupBox.Text = string.Empty;
      m_daqTextGroupBox.Height = 55;
      m_daqTextGroupBox.Width = m_alarmOutputGridView.Width;
      m_daqTextGroupBox.Location = new Point(m_alarmOutputGridView.Left, m_alarmOutputGridView.Bottom + 10);

      m_daqTextLabel = new Label();
      m_daqTextLabel.Font = new Font("Verdana", 9.0f);
      m_daqTextLabel.BorderStyle = BorderStyle.None;
      m_daqTextLabel.Height = 40;
      m_daqTextLabel.Width = m_alarmTextGroupBox.Width - 10;
      m_daqTextLabel.TextAlign = ContentAlignment.MiddleLeft;
      m_daqTextLabel.Location = new Point(5, 10);

      // The spinner is bounded from zero up to the chart's maxAlarms. Setting its Value here
      // raises ValueChanged, which is ignored because m_initializing is still true.
      m_numberOfAlarmsNumericUpDown.Minimum = 0;
      m_numberOfAlarmsNumericUpDown.Maximum = (decimal)m_StripChart.maxAlarms;
      m_numberOfAlarmsNumericUpDown.Value = m_numberOfAlarms;
    }

    /// <summary>
    /// Builds the seven input columns in a fixed order. AlarmInputGridViewCellClick relies on the
    /// colour swatch column coming straight after the Color... button column, since it addresses
    /// the swatch as the button's column index plus one. Other code reads cells by these column
    /// names.
    /// </summary>
    protected void CreateAlarmInputColumns()
    {
      m_alarmNumberColumn = new DataGridViewTextBoxColumn();
      m_alarmSourceColumn = new DataGridViewComboBoxColumn();
      m_alarmConditionColumn = new DataGridViewComboBoxColumn();
      m_alarmRangeColumn = new DataGridViewTextBoxColumn();
      m_alarmLevelColumn = new DataGridViewTextBoxColumn();
      m_alarmColorSelectColumn = new DataGridViewButtonColumn();
      m_alarmColorColumn = new DataGridViewTextBoxColumn();

      m_alarmNumberColumn.Name = "NumberColumn";
      m_alarmNumberColumn.HeaderText = "Alarm";
      m_alarmNumberColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmNumberColumn.Width = 60;
      m_alarmNumberColumn.ReadOnly = true;
      m_alarmNumberColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      m_alarmSourceColumn.Name = "SourceColumn";
      m_alarmSourceColumn.HeaderText = "Source";
      m_alarmSourceColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmSourceColumn.Width = 95;
      m_alarmSourceColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      m_alarmConditionColumn.Name = "ConditionColumn";
      m_alarmConditionColumn.HeaderText = "Condition";
      m_alarmConditionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmConditionColumn.Width = 70;
      m_alarmConditionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      m_alarmRangeColumn.Name = "AlarmRangeColumn";
      m_alarmRangeColumn.HeaderText = "Range";
      m_alarmRangeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmRangeColumn.Width = 120;
      m_alarmRangeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_alarmRangeColumn.ReadOnly = true;

      m_alarmLevelColumn.Name = "AlarmLevelColumn";
      m_alarmLevelColumn.HeaderText = "Alarm Level";
      m_alarmLevelColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmLevelColumn.Width = 75;
      m_alarmLevelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      m_alarmColorSelectColumn.Name = "ColorSelectColumn";
      m_alarmColorSelectColumn.HeaderText = "Color";
      m_alarmColorSelectColumn.Text = "Color...";
      m_alarmColorSelectColumn.UseColumnTextForButtonValue = true;
      m_alarmColorSelectColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmColorSelectColumn.Width = 60;
      m_alarmColorSelectColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      m_alarmColorColumn.Name = "AlarmColorColumn";
      m_alarmColorColumn.HeaderText = string.Empty;
      m_alarmColorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      m_alarmColorColumn.Width = 40;
      m_alarmColorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_alarmColorColumn.ReadOnly = true;

      m_alarmInputGridView.Columns.Add(m_alarmNumberColumn);
      m_alarmInputGridView.Columns.Add(m_alarmSourceColumn);
      m_alarmInputGridView.Columns.Add(m_alarmConditionColumn);
      m_alarmInputGridView.Columns.Add(m_alarmRangeColumn);
      m_alarmInputGridView.Columns.Add(m_alarmLevelColumn);
      m_alarmInputGridView.Columns.Add(m_alarmColorSelectColumn);
      m_alarmInputGridView.Columns.Add(m_alarmColorColumn);
    }

    protected void CreateAlarmOutputColumns()
    {
    }

    /// <summary>
    /// On a fresh grid the only row is the new-entry placeholder, so the count of one adds exactly
    /// m_numberOfAlarms rows and only does so once. The Source list is rebuilt from the channel
    /// names, and the Condition list from the four symbol constants.
    /// </summary>
    protected void CreateAlarmInputRows()
    {
      if (m_alarmInputGridView.Rows.Count == 1)
      {
        for (int i = 0; i < m_numberOfAlarms; i++)
        {
          m_alarmInputGridView.Rows.Add(new DataGridViewRow());
        }
      }

      m_alarmSourceColumn.Items.Clear();
      for (int i = 0; i < m_numberOfChannels; i++)
      {
        m_alarmSourceColumn.Items.Add(m_StripChart.ChannelGroup.channel[i].Name);
      }

      m_alarmConditionColumn.Items.Clear();
      m_alarmConditionColumn.Items.Add(GREATER_THAN_SYMBOL);
      m_alarmConditionColumn.Items.Add(GREATER_THAN_OR_EQUAL_SYMBOL);
      m_alarmConditionColumn.Items.Add(LESS_THAN_OR_EQUAL_SYMBOL);
      m_alarmConditionColumn.Items.Add(LESS_THAN_SYMBOL);
    }

    protected void CreateAlarmOutputRows()
    {
    }

    private void SetWarningLevelCellState(int rowIndex)
    {
    }

    /// <summary>
    /// Joins two parts with " : ". GetAlphaString and GetBetaString split on that exact separator.
    /// </summary>
    private String BuildDeviceString(String alpha, String beta)
    {
      return String.Format("{0} : {1}", alpha, beta);
    }

    /// <summary>
    /// Returns the text before " : ". For "Dev0 : Ao0", IndexOf finds the colon at index 5, so
    /// endIndex is 4 and the result is "Dev0".
    /// </summary>
    private String GetAlphaString(String deviceCellValue)
    {
      int endIndex = deviceCellValue.IndexOf(":") - 1;
      return deviceCellValue.Substring(0, endIndex);
    }

    /// <summary>
    /// Returns the text after " : ". For "Dev0 : Ao0", the colon is at index 5, so the start is 7
    /// and the length is 10 − 7 = 3, giving "Ao0".
    /// </summary>
    private String GetBetaString(String deviceCellValue)
    {
      int startIndex = deviceCellValue.IndexOf(":") + 2;
      int length = deviceCellValue.Length - startIndex;
      return deviceCellValue.Substring(startIndex, length);
    }

    /// <summary>
    /// Finds the first device in m_deviceList with the same deviceID and returns its ToString text.
    /// An empty string is returned when none matches.
    /// </summary>
    private String GetDeviceName(ResourceInfo channelResource)
    {
      foreach (ResourceInfo resource in m_deviceList)
      {
        if (resource.deviceID == channelResource.deviceID)
        {
          return resource.ToString();
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Fills one row from the chart's alarm at the same index. The Number cell is zero-based, so
    /// row 0 reads "Alarm0". A source beyond the channel count is clamped to the last channel: with
    /// 4 channels, a source of 6 becomes channel 3. Any condition other than the first three shows
    /// as " &lt; ".
    /// </summary>
    private void SetAlarmInputCellValues(int rowIndex)
    {
      m_alarmInputGridView.Rows[rowIndex].Cells["NumberColumn"].Value = "Alarm" + rowIndex.ToString();

      // Setting the Source Column      
      int sourceChannelNumber = (int)m_StripChart.AlarmGroup.alarm[rowIndex].Source;
      if (sourceChannelNumber >= m_StripChart.ChannelGroup.NumberOfChannels)
      {
        sourceChannelNumber = m_StripChart.ChannelGroup.NumberOfChannels - 1;
      }

      string channelName = m_StripChart.ChannelGroup.channel[sourceChannelNumber].Name;

      m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].Value = channelName;

      // Setting the Condition Column
      string conditionSymbol = string.Empty;
      switch (m_StripChart.AlarmGroup.alarm[rowIndex].Condition)
      {
        case Condition.GreaterThan:
          conditionSymbol = GREATER_THAN_SYMBOL;
          break;
        case Condition.GreaterThanOrEqual:
          conditionSymbol = GREATER_THAN_OR_EQUAL_SYMBOL;
          break;
        case Condition.LessThanOrEqual:
          conditionSymbol = LESS_THAN_OR_EQUAL_SYMBOL;
          break;
        default:
          conditionSymbol = LESS_THAN_SYMBOL;
          break;
      }
      m_alarmInputGridView.Rows[rowIndex].Cells["ConditionColumn"].Value = conditionSymbol;

      // The range cell is derived from the clamped channel, so it matches the channel name placed
      // in the Source cell.
      UpdateInputRangeCell(rowIndex, sourceChannelNumber);

      // Setting the Level Column
      m_alarmInputGridView.Rows[rowIndex].Cells["AlarmLevelColumn"].Value = m_StripChart.AlarmGroup.alarm[rowIndex].Level;

      // The alarm colour is stored only as the swatch cell's back colour. SetAlarmGroupValues
      // reads it back from there.
      m_alarmInputGridView.Rows[rowIndex].Cells["AlarmColorColumn"].Style.BackColor = m_StripChart.AlarmGroup.alarm[rowIndex].Color;
    }

    /// <summary>
    /// Maps a channel name to its index by linear search, returning the first match. An unknown
    /// name gives 0, so the result is always a valid index when at least one channel exists.
    /// </summary>
    private int GetChannelNumber(string channelName)
    {
      int chanNum = 0;
      for (int i = 0; i < m_StripChart.ChannelGroup.NumberOfChannels; i++)
      {
        if (m_StripChart.ChannelGroup.channel[i].Name == channelName)
        {
          chanNum = i;
          break;
        }
      }
      return chanNum;
    }

    /// <summary>
    /// Describes the current row's alarm as a sentence, such as "Alarm0 will occur when Chan0 is
    /// greater than 2.5 V." The label is blanked when the grid has no rows or the level was last
    /// found out of range. Nothing changes while a row is being added or no cell is current.
    /// </summary>
    private void UpdateAlarmTextLabel()
    {
      if (m_addingNewRow)
      {
        return;
      }

      if ((m_alarmInputGridView.Rows.Count == 0) || (m_alarmLevelInvalid))
      {
        m_alarmTextLabel.Text = string.Empty;
        return;
      }

      // Get the current cell
      if (m_alarmInputGridView.CurrentCell != null)
      {
        int rowIndex = m_alarmInputGridView.CurrentCell.RowIndex;
        string message;
        string alarmNumber;
        string source;
        string condition;
        string channelUnits;
        string oldLevel;
        string level;
        int channelNumber;

        string cellvalue;
        // While a combo cell is being edited, EditedFormattedValue holds the choice not yet
        // committed to Value. Reading it lets the sentence follow the selection immediately.
        if (m_alarmInputGridView.Rows[rowIndex].Cells["ConditionColumn"].IsInEditMode)
        {
          cellvalue = m_alarmInputGridView.Rows[rowIndex].Cells["ConditionColumn"].EditedFormattedValue.ToString();
        }
        else
        {
          cellvalue = m_alarmInputGridView.Rows[rowIndex].Cells["ConditionColumn"].Value.ToString();
        }

        switch (cellvalue)
        {
          case GREATER_THAN_SYMBOL:
            condition = "greater than";
            break;
          case GREATER_THAN_OR_EQUAL_SYMBOL:
            condition = "greater than or equal to";
            break;
          case LESS_THAN_OR_EQUAL_SYMBOL:
            condition = "less than or equal to";
            break;
          default:
            condition = "less than";
            break;
        }

        // Get the source of the alarm
        if (m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].IsInEditMode)
        {
          source = m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].EditedFormattedValue.ToString();
        }
        else
        {
          source = m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].Value.ToString();
        }

        // The units come from the channel that the displayed source name resolves to, not from the
        // alarm's stored source.
        channelNumber = GetChannelNumber(source);
        channelUnits = m_StripChart.ChannelGroup.channel[channelNumber].Units;

        // Get the #number
        alarmNumber = m_alarmInputGridView.Rows[rowIndex].Cells["NumberColumn"].Value.ToString();

        level = m_alarmInputGridView.Rows[rowIndex].Cells["AlarmLevelColumn"].Value.ToString();
        oldLevel = level;

        // Set the message
        message = string.Format(
          "{0} will occur when {1} is {2} {3} {4}.",
          alarmNumber,
          source,
          condition,
          level,
          channelUnits);

        string warningText = string.Empty;

        // Update the text
        m_alarmTextLabel.Text = message;
        if (oldLevel != level)
        {
          m_alarmTextLabel.Text += Environment.NewLine;
          m_alarmTextLabel.Text += warningText;
        }
      }
    }

    /// <summary>
    /// Writes "min to max units" into the row's Range cell from the chart's range for the channel.
    /// When the channel carries enabled scaling, both limits pass through value × multiplier +
    /// offset first.
    /// </summary>
    private void UpdateInputRangeCell(int rowIndex, int channelNumber)
    {
      float minValue;
      float maxValue;
      string range;

      RangeInfo satRangeInfo = m_StripChart.GetRangeInfo();

      minValue = satRangeInfo.ranges[channelNumber].LowerLimit;
      maxValue = satRangeInfo.ranges[channelNumber].UpperLimit;

      // update the limits for is there are scaling params
      object associatedObj = m_StripChart.ChannelGroup.channel[channelNumber].extensionsTag;
      if (associatedObj is PropertyExtensions)
      {
        PropertyExtensions alarmExt = associatedObj as PropertyExtensions;
        ScalingParams scale = alarmExt.scalingParams;
        if (scale != null && scale.enabled)
        {
          minValue = (minValue * scale.multiplier) + scale.offset;
          maxValue = (maxValue * scale.multiplier) + scale.offset;
          // A negative multiplier reverses the limits. For example, −10..10 with multiplier −2 and
          // offset 5 becomes 25 and −15, which the swap turns back into −15 to 25.
          if (minValue > maxValue)
          {
            float swapValue = minValue;
            minValue = maxValue;
            maxValue = swapValue;
          }
        }
      }

      range = String.Format("{0} to {1} {2}", minValue, maxValue, m_StripChart.ChannelGroup.channel[channelNumber].Units);
      m_alarmInputGridView.Rows[rowIndex].Cells["AlarmRangeColumn"].Value = range;
    }

    private void UpdateDaqTextLabel()
    {

    }

    /// <summary>
    /// Only the DAQ device column's combo gets these handlers. DataGridView reuses its editing
    /// controls, so each handler is removed before it is added to keep it from being attached more
    /// than once.
    /// </summary>
    private void AlarmOutputGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if (m_alarmOutputGridView.CurrentCell.OwningColumn == m_daqDeviceColumn)
      {
        ComboBox combo = e.Control as ComboBox;
        if (combo != null)
        {
          if (combo.BackColor != SystemColors.Window)
          {
            combo.BackColor = SystemColors.Window;
          }

          combo.DropDown -= DaqDeviceChanging;
          combo.SelectedIndexChanged -= DaqDeviceChanged;
          combo.DropDown += DaqDeviceChanging;
          combo.SelectedIndexChanged += DaqDeviceChanged;
        }
      }
    }

    /// <summary>
    /// Runs when the device list drops down. It remembers the current index and sets the flag that
    /// lets DaqDeviceChanged recompute the channel type for the row.
    /// </summary>
    private void DaqDeviceChanging(object sender, EventArgs e)
    {
      ComboBox combo;
      if (sender is ComboBox)
      {
        combo = sender as ComboBox;
        m_previousIndex = combo.SelectedIndex;
        m_daqDeviceIsChanging = true;
      }
    }

    /// <summary>
    /// Rejects a device already chosen in another row by showing a message and restoring the index
    /// saved by DaqDeviceChanging. It then marks the current row Analog when the text after " : "
    /// contains "Ao", otherwise Digital.
    /// </summary>
    private void DaqDeviceChanged(object sender, EventArgs e)
    {
      ComboBox combo;
      if (sender is ComboBox)
      {
        combo = sender as ComboBox;

        for (int rowIndex = 0; rowIndex < m_alarmOutputGridView.Rows.Count; rowIndex++)
        {
          if (rowIndex != m_alarmOutputGridView.CurrentCell.OwningRow.Index)
          {
            Object cellValue = m_alarmOutputGridView.Rows[rowIndex].Cells["DaqDeviceColumn"].Value;
            if (cellValue != null)
            {
              string deviceUsed = cellValue.ToString();
              string alarmOut = m_alarmOutputGridView.Rows[rowIndex].Cells["AlarmOutputNumberColumn"].Value.ToString();
              if (combo.SelectedItem.ToString() == deviceUsed)
              {
                string message = string.Format("{0} is already used by {1}.", deviceUsed, alarmOut);
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                combo.SelectedIndex = m_previousIndex;
              }
            }
          }
        }

        if (m_daqDeviceIsChanging)
        {
          int rowIndex = m_alarmOutputGridView.CurrentCell.OwningRow.Index;
          string beta = GetBetaString(m_alarmOutputGridView.Rows[rowIndex].Cells["DaqDeviceColumn"].EditedFormattedValue.ToString());
          if (beta.Contains("Ao"))
          {
            m_alarmOutputGridView.Rows[rowIndex].Cells["ChannelTypeColumn"].Value = ANALOG;
          }
          else
          {
            m_alarmOutputGridView.Rows[rowIndex].Cells["ChannelTypeColumn"].Value = DIGITAL;
          }

          SetWarningLevelCellState(m_alarmOutputGridView.CurrentCell.RowIndex);
          CreateDaqOutLimitsList();
        }
        // The flag is cleared after every change, so the next type update needs another drop-down.
        m_daqDeviceIsChanging = false;
      }
    }

    /// <summary>
    /// Condition and Source combos share AlarmConditionChanged, so picking a new source also
    /// refreshes the range cell and revalidates the level. The remove-then-add pattern keeps a
    /// reused editing control from stacking duplicate handlers.
    /// </summary>
    private void AlarmInputGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if ((m_alarmInputGridView.CurrentCell.OwningColumn == m_alarmConditionColumn) ||
           (m_alarmInputGridView.CurrentCell.OwningColumn == m_alarmSourceColumn))
      {
        ComboBox combo = e.Control as ComboBox;
        if (combo != null)
        {
          combo.DropDown -= ComboBoxDroppingDown;
          combo.DropDown += ComboBoxDroppingDown;
          combo.SelectedIndexChanged -= AlarmConditionChanged;
          combo.SelectedIndexChanged += AlarmConditionChanged;
        }
      }
    }

    private void AlarmNotificationChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Recomputes the range for the source shown in the row, using the uncommitted combo choice
    /// while it is being edited. It then checks the stored level against that range and refreshes
    /// the description. The flag stored here decides whether UpdateAlarmTextLabel blanks the label.
    /// </summary>
    private void AlarmConditionChanged(object sender, EventArgs e)
    {
      int rowIndex = m_alarmInputGridView.CurrentCell.RowIndex;
      string sourceChannel;
      if (m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].IsInEditMode)
      {
        sourceChannel = m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].EditedFormattedValue.ToString();
      }
      else
      {
        sourceChannel = m_alarmInputGridView.Rows[rowIndex].Cells["SourceColumn"].Value.ToString();
      }

      int channelNumber = GetChannelNumber(sourceChannel);
      UpdateInputRangeCell(rowIndex, channelNumber);

      float level = System.Convert.ToSingle(m_alarmInputGridView.Rows[rowIndex].Cells["AlarmLevelColumn"].Value);
      m_alarmLevelInvalid = ValidateLevel(channelNumber, level);

      UpdateAlarmTextLabel();
    }

    /// <summary>
    /// A dropped-down combo is reset to the normal window background, clearing any other colour it
    /// was given.
    /// </summary>
    private void ComboBoxDroppingDown(object sender, EventArgs e)
    {
      if (sender is Control)
      {
        Control ctrl = sender as Control;
        if (ctrl.BackColor != SystemColors.Window)
        {
          ctrl.BackColor = SystemColors.Window;
        }
      }
    }

    /// <summary>
    /// Opens a colour picker preset to the swatch colour. The swatch is the cell just right of the
    /// button. Only OK changes the colour, and the chart is not updated until SetAlarmGroupValues
    /// runs.
    /// </summary>
    private void AlarmInputGridViewCellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (m_alarmInputGridView.Columns[e.ColumnIndex].Name == "ColorSelectColumn" && e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        ColorDialog colorDlg = new ColorDialog();
        colorDlg.Color = m_alarmInputGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Style.BackColor;
        if (colorDlg.ShowDialog() == DialogResult.OK)
        {
          m_alarmInputGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Style.BackColor = colorDlg.Color;
        }
      }
    }

    private void AlarmSettingsLoad(object sender, EventArgs e)
    {
      // The snapshot is written before any cell is filled or edited, so Cancel can restore the
      // chart through RecallTempConfig on the same file.
      m_StripChart.SaveTempConfig(m_TempDirectory + "TempConfig.tmp");

      for (int i = 0; i < m_numberOfAlarms; i++)
      {
        SetAlarmInputCellValues(i);
      }

      CreateAlarmOutputRows();

      m_alarmSettingsTabControl.SelectedIndex = 0;
      // Event handlers start reacting only here, after every row has values. The description and
      // level highlighting are then computed once for the initial state.
      m_initializing = false;

      UpdateAlarmTextLabel();
      HighlightAlarmLevelCells();
            
      m_validationStatusLabel.Text = string.Empty;

      // In the Standard edition the whole tab control is disabled and only the upgrade link is
      // active. Other editions hide the link.
      if(Instrument.m_edition == Edition.Standard)
      {
        m_alarmSettingsTabControl.Enabled = false;

        proLinkLabel.Enabled = true;
        proLinkLabel.Visible = true;
      }
      else
      {
        proLinkLabel.Enabled = false;
        proLinkLabel.Visible = false;
      }
    }
    
    protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling keeps the form from entering its question-mark help mode, so clicking the help
      // button opens the strip chart alarm help page directly.
      e.Cancel = true;

      HelpManager.ShowHelp(this, "/1-Strip_Chart/Data_Operations/SC_alarms.htm");

      base.OnHelpButtonClicked(e);
    }

    /// <summary>
    /// Only the Alarm Level column is checked. An empty entry, text that is not a number, or a
    /// value outside the source channel's range cancels the edit, which keeps the cell in edit
    /// mode. The status line is cleared first only when no level is flagged invalid.
    /// </summary>
    private void AlarmInputGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (m_alarmLevelInvalid == false)
      {
        m_validationStatusLabel.Text = string.Empty;
      }

      if (e.ColumnIndex == m_alarmLevelColumn.Index)
      {
        RangeInfo rangeInfo = m_StripChart.GetRangeInfo();

        // The source comes from the committed Source cell, so the range used is that of the last
        // committed channel.
        string source = m_alarmInputGridView.Rows[e.RowIndex].Cells["SourceColumn"].Value.ToString();
        int channelNumber = GetChannelNumber(source);
        if (channelNumber < rangeInfo.ranges.Length)
        {
          if (e.FormattedValue.ToString() != string.Empty)
          {
            // A true result means out of range. Cancelling keeps the cell in edit mode until a
            // valid level is entered. Text that is not a number is rejected the same way.
            float parsedLevel;
            if (!float.TryParse(e.FormattedValue.ToString(), out parsedLevel))
            {
              m_validationStatusLabel.Text = string.Format("Please enter a number for {0}", m_alarmInputGridView.Columns[e.ColumnIndex].HeaderText);
              m_alarmTextLabel.Text = string.Empty;
              e.Cancel = true;
            }
            else if (ValidateLevel(channelNumber, parsedLevel))
            {
              e.Cancel = true;
            }
          }
          else
          {
            // The string is empty, so resend the original value.
            string message = string.Format("Please enter a value for {0}", m_alarmInputGridView.Columns[e.ColumnIndex].HeaderText);
            m_validationStatusLabel.Text = message;
            m_alarmTextLabel.Text = string.Empty;
            e.Cancel = true;
          }
        }
      }

    }

    /// <summary>
    /// Returns true when the level lies outside the channel's range, after writing the reason to
    /// the status line and blanking the description. In range, it clears m_alarmLevelInvalid and
    /// returns false. A channel number with no range entry also returns false.
    /// </summary>
    private Boolean ValidateLevel(int channelNumber, float level)
    {
      RangeInfo rangeInfo = m_StripChart.GetRangeInfo();

      PropertyExtensions chanExt = null;
      ScalingParams scaleParam = null;

      if (channelNumber < rangeInfo.ranges.Length)
      {
        float minValue = rangeInfo.ranges[channelNumber].lowerLimit;
        float maxValue = rangeInfo.ranges[channelNumber].upperLimit;

        Channel channel = m_StripChart.ChannelGroup.GetChannel(channelNumber);
        object associatedObj = channel.extensionsTag;
        if (associatedObj is PropertyExtensions)
        {
          chanExt = associatedObj as PropertyExtensions;
          scaleParam = chanExt.scalingParams;
        }

        // The limits are scaled the same way as in UpdateInputRangeCell, so the check matches the
        // range shown in the grid.
        if (scaleParam != null && scaleParam.enabled)
        {
          minValue = (minValue * scaleParam.multiplier) + scaleParam.offset;
          maxValue = (maxValue * scaleParam.multiplier) + scaleParam.offset;
          if (minValue > maxValue)
          {
            float swapValue = minValue;
            minValue = maxValue;
            maxValue = swapValue;
          }
        }

        // The bounds are inclusive. With a range of 0 to 10, a level of 10 passes and 10.1 fails
        // against the maximum.
        if (level < minValue)
        {
          string message = string.Format("The Alarm Level exceeds the minimum value of {0} {1} for {2}", 
            minValue, m_StripChart.ChannelGroup.channel[channelNumber].units, m_StripChart.ChannelGroup.channel[channelNumber].Name);
          m_validationStatusLabel.Text = message;
          m_alarmTextLabel.Text = string.Empty;
          return true;
        }
        else
          if (level > maxValue)
          {
            string message = string.Format("The Alarm Level exceeds the maximum value of {0} {1} for {2}", maxValue, m_StripChart.ChannelGroup.channel[channelNumber].units, m_StripChart.ChannelGroup.channel[channelNumber].Name);
            m_validationStatusLabel.Text = message;
            m_alarmTextLabel.Text = string.Empty;
            return true;
          }
        m_alarmLevelInvalid = false;
      }

      return false;
    }

    /// <summary>
    /// Colours each level cell pink when it sits on or beyond a scaled bound of its source channel,
    /// and white otherwise. For a 0 to 10 range without scaling, levels 0 and 10 turn pink and 5
    /// stays white.
    /// </summary>
    protected void HighlightAlarmLevelCells()
    {
      RangeInfo rangeInfo = m_StripChart.GetRangeInfo();

      PropertyExtensions chanExt = null;

      for (int index = 0; index < m_numberOfAlarms; index++)
      {
        int channelNumber = (int)m_StripChart.AlarmGroup.alarm[index].Source;
        // The source is clamped to the last channel, as in SetAlarmInputCellValues, so the range
        // lookup uses the same channel shown in the row.
        if (channelNumber >= m_StripChart.ChannelGroup.NumberOfChannels)
        {
          channelNumber = m_StripChart.ChannelGroup.NumberOfChannels - 1;
        }

        Channel channel = m_StripChart.ChannelGroup.channel[channelNumber];
        object associatedObj = channel.extensionsTag;
        if (associatedObj is PropertyExtensions)
        {
          chanExt = associatedObj as PropertyExtensions;
          ScalingParams scaleParam = chanExt.scalingParams;
        }

        float multVal;
        float offsetVal;
        // Without enabled scaling, the multiplier of 1 and offset of 0 leave the raw range limits
        // unchanged.
        if (chanExt != null && chanExt.scalingParams != null && chanExt.scalingParams.enabled)
        {
          multVal = chanExt.scalingParams.multiplier;
          offsetVal = chanExt.scalingParams.offset;
        }
        else
        {
          multVal = 1.0F;
          offsetVal = 0.0F;
        }

        float lowAlarmBound = rangeInfo.ranges[channelNumber].LowerLimit * multVal + offsetVal;
        float highAlarmBound = rangeInfo.ranges[channelNumber].UpperLimit * multVal + offsetVal;

        float level = System.Convert.ToSingle(m_alarmInputGridView.Rows[index].Cells["AlarmLevelColumn"].Value);

        if ((level <= lowAlarmBound) || (level >= highAlarmBound))
        {
          m_alarmInputGridView.Rows[index].Cells["AlarmLevelColumn"].Style.BackColor = Color.Pink;
        }
        else
        {
          m_alarmInputGridView.Rows[index].Cells["AlarmLevelColumn"].Style.BackColor = Color.White;
        }
      }
    }

    /// <summary>
    /// After a cell passes validation, its pink highlight is cleared. The colour swatch keeps its
    /// alarm colour.
    /// </summary>
    private void AlarmInputGridViewCellValidated(object sender, DataGridViewCellEventArgs e)
    {
      if (m_initializing == false)
      {
        UpdateAlarmTextLabel();
        // Once a cell passes validation, any pink highlight set by HighlightAlarmLevelCells is
        // reset to white. The colour swatch keeps its alarm colour.
        if (e.ColumnIndex != m_alarmColorColumn.Index)
        {
          m_alarmInputGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
        }
      }
    }

    private void AlarmOutputGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
    }

    private void AlarmOutputGridViewCellValidated(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Keeps the description in step with whichever row holds the current cell.
    /// </summary>
    private void AlarmInputGridViewSelectionChanged(object sender, EventArgs e)
    {
      if (m_initializing == false)
      {
        UpdateAlarmTextLabel();
      }
    }

    private void AlarmOutputGridViewSelectionChanged(object sender, EventArgs e)
    {
      if (m_initializing == false)
      {
        UpdateDaqTextLabel();
      }
    }

    /// <summary>
    /// Disables OK while the spinner's text is empty, so an empty count cannot be accepted.
    /// </summary>
    private void NumberOfAlarmsNumericUpDown_KeyUp(object sender, KeyEventArgs e)
    {
      if (m_numberOfAlarmsNumericUpDown.Text == String.Empty)
      {
        okButton.Enabled = false;
      }
    }

    private void NumberOfAlarmsNumericUpDown_Leave(object sender, EventArgs e)
    {
      // NOTE: This assumes this method occurs after the KeyUp method.

      if (okButton.Enabled == false)
      {
        // The button was disabled because the text is empty
        // Restore the text
        m_numberOfAlarmsNumericUpDown.Text = m_numberOfAlarmsNumericUpDown.Value.ToString();
        // Leaving the spinner restores its text from the last valid Value and re-enables OK.
        okButton.Enabled = true;
      }
    }

    /// <summary>
    /// Because this handler is registered, DataGridView does not show its default error dialog. The
    /// failing cell's value is read and nothing else is done.
    /// </summary>
    private void AlarmInputGridViewDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      int column = e.ColumnIndex;
      int row = e.RowIndex;

      Object val = m_alarmInputGridView.Rows[row].Cells[column].Value;
    }

    private void AlarmOutputGridViewDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      int column = e.ColumnIndex;
      int row = e.RowIndex;
    }

    /// <summary>
    /// Resizes the grid to match the new count. Rows added at the end are filled from the chart's
    /// alarms at those indexes. Rows removed are taken from the end, so the remaining rows keep
    /// their settings.
    /// </summary>
    private void NumberOfAlarmsValueChanged(object sender, EventArgs e)
    {
      if (m_initializing == false)
      {
        m_numberOfAlarms = (int)m_numberOfAlarmsNumericUpDown.Value;
        if (m_numberOfAlarms > m_alarmInputGridView.Rows.Count)
        {
          int rowsToAdd = m_numberOfAlarms - m_alarmInputGridView.Rows.Count;
          for (int i = 0; i < rowsToAdd; i++)
          {
            // The flag is set only while the new row is added and filled, so UpdateAlarmTextLabel
            // never reads its empty cells.
            m_addingNewRow = true;
            int newRowIndex = m_alarmInputGridView.Rows.Add(new DataGridViewRow());
            SetAlarmInputCellValues(newRowIndex);
            m_addingNewRow = false;
            UpdateAlarmTextLabel();
          }
        }
        else
            if (m_numberOfAlarms < m_alarmInputGridView.Rows.Count)
            {
              // The excess count is removed from the last row down. For example, going from 5 rows
              // to 3 removes index 4 and then index 3.
              int startIndex = m_alarmInputGridView.Rows.Count - m_numberOfAlarms;
              int index = m_alarmInputGridView.Rows.Count - 1;
              for (int i = 0; i < startIndex; i++)
              {
                m_alarmInputGridView.Rows.RemoveAt(index);
                index--;
              }
            }
        CreateAlarmOutputRows();
      }
    }

    /// <summary>
    /// Copies the grid into the chart. The OK button's DialogResult then closes the dialog.
    /// </summary>
    private void AlarmSettingsOK(object sender, EventArgs e)
    {
      SetAlarmGroupValues();
      SetAuxillaryDaqSettings();
    }

    /// <summary>
    /// Moving to the second tab commits the input rows to the chart first. Leaving it clears the
    /// status line.
    /// </summary>
    private void AlarmSettingsTabIndexChanged(object sender, EventArgs e)
    {
      if (m_alarmSettingsTabControl.SelectedIndex == 1)
      {
        SetAlarmGroupValues();
        CreateAlarmOutputRows();
        int numAlarms = GetNumberOfHardwareAlarms();
        if (numAlarms == 0)
        {
          m_daqTextLabel.Text = String.Empty;
          m_validationStatusLabel.Text = String.Format("There are no alarms set to {0}", VISUAL_PLUS_HW);
        }
        else
        {
          m_validationStatusLabel.Text = String.Empty;
        }
      }
      else
      {
        m_validationStatusLabel.Text = String.Empty;
        SetAuxillaryDaqSettings();
      }
    }

    /// <summary>
    /// Restores the chart from the snapshot taken in AlarmSettingsLoad, which discards any values
    /// already written by a tab change.
    /// </summary>
    private void AlarmSettingsCancel(object sender, EventArgs e)
    {
      m_StripChart.RecallTempConfig(m_TempDirectory + "TempConfig.tmp");
    }

    /// <summary>
    /// Writes the count and then each row in order into the chart's alarms. Source names map back
    /// to channel indexes, symbols map back to Condition values with unknown text stored as
    /// LessThan, and levels are converted to float. Latency is always set to 0.1, and the colour is
    /// taken from the swatch cell's back colour.
    /// </summary>
    private void SetAlarmGroupValues()
    {
      m_StripChart.AlarmGroup.NumberOfAlarms = m_numberOfAlarms;
      for (int i = 0; i < m_numberOfAlarms; i++)
      {
        int sourceChannelNumber = GetChannelNumber(m_alarmInputGridView.Rows[i].Cells["SourceColumn"].Value.ToString());
        m_StripChart.AlarmGroup.alarm[i].Source = (Source)sourceChannelNumber;

        string conditionString = m_alarmInputGridView.Rows[i].Cells["ConditionColumn"].Value.ToString();
        switch (conditionString)
        {
          case GREATER_THAN_SYMBOL:
            m_StripChart.AlarmGroup.alarm[i].Condition = Condition.GreaterThan;
            break;
          case GREATER_THAN_OR_EQUAL_SYMBOL:
            m_StripChart.AlarmGroup.alarm[i].Condition = Condition.GreaterThanOrEqual;
            break;
          case LESS_THAN_OR_EQUAL_SYMBOL:
            m_StripChart.AlarmGroup.alarm[i].Condition = Condition.LessThanOrEqual;
            break;
          default:
            m_StripChart.AlarmGroup.alarm[i].Condition = Condition.LessThan;
            break;
        }

        float level = System.Convert.ToSingle(m_alarmInputGridView.Rows[i].Cells["AlarmLevelColumn"].Value);
        m_StripChart.AlarmGroup.alarm[i].Level = level;

        m_StripChart.AlarmGroup.alarm[i].Latency = 0.1F;

        Color color = Color.Black;
        color = m_alarmInputGridView.Rows[i].Cells["AlarmColorColumn"].Style.BackColor;
        m_StripChart.AlarmGroup.alarm[i].Color = color;
      }
    }

    private void SetAuxillaryDaqSettings()
    {

    }

    private void CreateDaqOutLimitsList()
    {
    }

    private int GetNumberOfHardwareAlarms()
    {
      int retVal = 0;
      return retVal;
    }

    private void ProLinkLabelClicked(object sender, EventArgs e)
    {
      ULPropsInfo.GoToTracerDAQProURL();
    }
  }
}
