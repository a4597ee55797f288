/*
 * Edits an oscilloscope's input channels and its math channel in place: each control change is
 * written straight into the Oscilloscope object as the user makes it. On load the current
 * configuration is saved to a temp file and the controls are filled from the channel group.
 * Handlers then apply edits to every selected channel. Cancel recalls the saved file, while OK
 * only closes the form. The flags m_FormLoading and m_SelectingChannels stop handlers from writing
 * back while the code itself is filling controls. Validation helpers set the status strip text and
 * colour, and enable or disable OK, based on name length and the channel-count range.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
  public class OscilliscopeChannelConfigEditor : System.Windows.Forms.Form
  {
    /// <summary>
    /// The instrument being edited; handlers read and write it directly, so changes take effect
    /// before OK is pressed.
    /// </summary>
    Oscilloscope m_Oscilloscope;
    /// <summary>
    /// Owning form; supplies ShowToolTips, m_MaxChannels and the MeasurementWindow that receives
    /// name changes.
    /// </summary>
    OscilloscopeForm m_Owner;
    /// <summary>
    /// Folder for the Config.tmp snapshot; after the constructor it always ends with a backslash.
    /// </summary>
    string m_TempDirectory;
    /// <summary>
    /// True only while the Load handler runs; guarded handlers skip writing to the instrument while
    /// controls are filled from it.
    /// </summary>
    bool m_FormLoading;
    /// <summary>
    /// True while the control values are refreshed for a new list selection, so the values shown
    /// for the first selected channel are not copied onto all selected channels.
    /// </summary>
    bool m_SelectingChannels;

    // saved variables
    Color m_PlotStyleColorBeforeDropDown;
    /// <summary>
    /// Fore colours saved when a drop-down opens and restored when it closes, so a gray
    /// mixed-values marker survives browsing the list without choosing.
    /// </summary>
    Color m_scaleColorBeforeDropDown;
    Color m_probeColorBeforeDropDown;
    Color m_triggerModeColorBeforeDropDown;
    Color m_TriggerSlopeColorBeforeDropDown;

    int m_NumberOfChannelsSaved;
    // error messages
    string m_MaxNameLengthExceededMsg = "Maximum length of channel name ({0} characters) exceeded.";
    /// <summary>
    /// Format strings; ValidateNumberOfChannels fills {0} with the control's Minimum or Maximum.
    /// </summary>
    string m_MaxNumberOfChannelsExceededMsg = "Maximum number of {0} channels has been exceeded.";
    /// <summary>
    /// Shown without arguments by ValidateName when the name length equals the text box MaxLength,
    /// which is 10.
    /// </summary>
    string m_MaxNameLengthReachedMsg = "Maximum length of channel name reached.";
    string m_MaxNumberOfChannelsReachedMsg = "Maximum number channels has been reached.";
    string m_MinNameLengthExceededMsg = "Minimum length of channel name ({0} characters) exceeded.";
    string m_MinNumberOfChannelsExceededMsg = "Minimum number of {0} channel has been exceeded.";
    string m_InvalidNameMsg = "Channel name is invalid.";
    string m_InvalidNumberOfChannelsMsg = "Number of channels is invalid.";

    private System.Windows.Forms.ListBox channelListBox;
    private System.Windows.Forms.NumericUpDown numberOfChannelsNumericUpDown;
    private System.Windows.Forms.GroupBox channelsGroupBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox enabledCheckBox;
    private System.Windows.Forms.GroupBox channelSettingsonGroupBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Label plotStyleLabel;
    private System.Windows.Forms.ComboBox plotStyleComboBox;
    private System.Windows.Forms.Label unitsLabel;
    private System.Windows.Forms.Label destinationLabel;
    private System.Windows.Forms.ComboBox scaleComboBox;
    private System.Windows.Forms.TextBox channelNameTextBox;
    private System.Windows.Forms.Button colorButton;
    private System.Windows.Forms.Label colorLabel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox probeComboBox;
    private TabControl settingsTabControl;
    private TabPage inputChannelTabPage;
    private TabPage mathChannelTabPage;
    private GroupBox mathFunctionsGroupBox;
    private ListBox mathChannelFunctionListBox;
    private GroupBox mathChannelSettingsGroupBox;
    private CheckBox mathChannelEnabledCheckBox;
    private ComboBox mathChannelPlotStyleComboBox;
    private Label mathChannelColorLabel;
    private Label mathChannelPlotStyleLabel;
    private Button mathChannelColorButton;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private ToolTip toolTip1;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatusLabel1;
    LinkLabel proLinkLabel;

    public OscilliscopeChannelConfigEditor(Oscilloscope oscilloscope, OscilloscopeForm owner)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_Oscilloscope = oscilloscope;
      m_Owner = owner;

      // If TEMP is unset the folder falls back to "c:", and the appended backslash gives a
      // snapshot path of "c:\Config.tmp".
      m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");
      if(m_TempDirectory == null)
      {
        m_TempDirectory = "c:";
      }
      m_TempDirectory += @"\";
    }

    private void OscilliscopeChannelConfigEditor_Load(object sender, System.EventArgs e)
    {
      m_FormLoading = true;

      // save the config before opening the editor
      m_Oscilloscope.SaveTempConfig(m_TempDirectory + "Config.tmp");

      // Runs after the snapshot line above, so Cancel restores the state from before any edit made
      // here.
      InitChannels();
      m_NumberOfChannelsSaved = m_Oscilloscope.ChannelGroup.NumberOfChannels;

      // With no selection, selecting index 0 and then clearing it runs
      // channelListBox_SelectedIndexChanged, ending with zero selected and the per-channel
      // controls disabled.
      if (channelListBox.SelectedItems.Count == 0)
      {
        channelListBox.BeginUpdate();
        channelListBox.SelectedIndex = 0;
        channelListBox.ClearSelected();
        channelListBox.EndUpdate();
      }

      // init math functions
      mathChannelFunctionListBox.Items.Clear();
      // The list items come from MathChannel.functionList, and FunctionIndex below picks one.
      // m_FormLoading is still true, so MathChannelFunctionChanged does not write back.
      mathChannelFunctionListBox.Items.AddRange(m_Oscilloscope.MathChannel.functionList.ToArray());

      // init math settings
      mathChannelEnabledCheckBox.Checked = m_Oscilloscope.MathChannel.Enabled;
      // Enum.GetValues of the current value's runtime type lists every value of that enum as a
      // choice.
      mathChannelPlotStyleComboBox.DataSource = Enum.GetValues(m_Oscilloscope.MathChannel.PlotStyle.GetType());
      mathChannelPlotStyleComboBox.SelectedItem = m_Oscilloscope.MathChannel.PlotStyle;
      mathChannelColorLabel.BackColor = m_Oscilloscope.MathChannel.Color;
      mathChannelFunctionListBox.SelectedIndex = m_Oscilloscope.MathChannel.FunctionIndex;

      toolTip1.Active = m_Owner.ShowToolTips;

      // Makes sure a channel is selected when the dialog appears; this runs the selection handler,
      // which loads and enables the controls for channel 0.
      if (channelListBox.SelectedItems.Count == 0)
        channelListBox.SelectedIndex = 0;

      // Set the number of channels Editable for History Data Transfers
      if (m_Oscilloscope.DataSource == DataSource.History)
      {
        numberOfChannelsNumericUpDown.Enabled = false;
        probeComboBox.Enabled = false;
      }
      else
      {
        numberOfChannelsNumericUpDown.Enabled = true;
        probeComboBox.Enabled = true;
      }

      // Handlers write edits to the instrument only from here on.
      m_FormLoading = false;

      // Cleared here; SettingsTabControl_SelectedIndexChanged sets the text again when the math
      // tab is shown.
      proLinkLabel.Text = String.Empty;
    }

    private void InitChannels()
    {
      // init settings
      if (channelListBox.SelectedIndex == -1)
        SetControlRanges(0);
      else
        SetControlRanges(channelListBox.SelectedIndex);

      ChannelGroup channelGroup = m_Oscilloscope.ChannelGroup;
      int numberOfChannels = channelGroup.NumberOfChannels;

      // data
      numberOfChannelsNumericUpDown.Value = numberOfChannels;

      channelListBox.Items.Clear();
      // Items are labelled by zero-based index, e.g. 3 channels give "channel 0".."channel 2".
      // Everywhere in the form, a list index is used directly as the channel index.
      for (int channel = 0; channel < numberOfChannels; channel++)
        channelListBox.Items.Add("channel " + channel);

      // The controls show channel 0 whatever is selected; the selection handler later replaces
      // them with the first selected channel.
      channelNameTextBox.Text = channelGroup.GetChannel(0).Name;

      plotStyleComboBox.DataSource = Enum.GetValues(m_Oscilloscope.ChannelGroup.GetChannel(0).PlotStyle.GetType());
      plotStyleComboBox.SelectedItem = m_Oscilloscope.ChannelGroup.GetChannel(0).PlotStyle;

      Color color = channelGroup.GetChannel(0).Color;
      colorLabel.BackColor = color;

      // device settings
      scaleComboBox.DataSource = Enum.GetValues(channelGroup.channel[0].Scale.GetType());
      scaleComboBox.SelectedItem = m_Oscilloscope.channelGroup.GetChannel(0).Scale;

      probeComboBox.DataSource = Enum.GetValues(channelGroup.channel[0].Probe.GetType());
      probeComboBox.SelectedItem = m_Oscilloscope.channelGroup.GetChannel(0).Probe;

      enabledCheckBox.Checked = channelGroup.GetChannel(0).Enabled;
    }

    private void channelListBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      m_SelectingChannels = true;

      // The range is reset to 1..100 here. SetControlRanges below narrows it to the device limit.
      numberOfChannelsNumericUpDown.Minimum = 1;
      numberOfChannelsNumericUpDown.Maximum = 100;

      enabledCheckBox.ForeColor = Color.Black;
      channelNameTextBox.ForeColor = Color.Black;
      plotStyleComboBox.ForeColor = Color.Black;
      scaleComboBox.ForeColor = Color.Black;
      probeComboBox.ForeColor = Color.Black;

      // With nothing selected, every per-channel control is disabled.
      if (channelListBox.SelectedIndices.Count == 0)
      {
        enabledCheckBox.Enabled = false;
        channelNameTextBox.Enabled = false;
        plotStyleComboBox.Enabled = false;
        colorButton.Enabled = false;
        scaleComboBox.Enabled = false;
        probeComboBox.Enabled = false;
      }
      else
      {
        // Renaming needs exactly one selected channel, since nameTextBox_TextChanged writes only
        // to SelectedIndex.
        if (channelListBox.SelectedIndices.Count == 1)
          channelNameTextBox.Enabled = true;
        else
          channelNameTextBox.Enabled = false;

        enabledCheckBox.Enabled = true;
        plotStyleComboBox.Enabled = true;
        colorButton.Enabled = true;
        scaleComboBox.Enabled = true;
        probeComboBox.Enabled = true;

        // init settings - check if all channels are the same
        int index = channelListBox.SelectedIndices[0];
        enabledCheckBox.Checked = m_Oscilloscope.ChannelGroup.GetChannel(index).Enabled;
        channelNameTextBox.Text = m_Oscilloscope.ChannelGroup.GetChannel(index).Name;
        plotStyleComboBox.SelectedItem = m_Oscilloscope.ChannelGroup.GetChannel(index).PlotStyle;
        colorLabel.BackColor = m_Oscilloscope.ChannelGroup.GetChannel(index).Color;
        scaleComboBox.SelectedItem = m_Oscilloscope.ChannelGroup.GetChannel(index).Scale;
        probeComboBox.SelectedItem = m_Oscilloscope.channelGroup.GetChannel(index).Probe;

        bool _enabled = enabledCheckBox.Checked;
        PlotStyle _plotStyle = (PlotStyle)plotStyleComboBox.SelectedItem;
        Color _color = colorLabel.BackColor;
        ChannelScale _scale = (ChannelScale)scaleComboBox.SelectedItem;
        Probe _probe = (Probe)probeComboBox.SelectedItem;


        // Each selected channel is compared with the one before it, and the baseline moves on each
        // pass. Any mismatch marks a control as mixed: the checkbox becomes Indeterminate, combo
        // text turns gray, and the swatch turns gray. Example: channels 0, 1 and 2 are red, red
        // and blue; comparing 2 against 1 differs, so the swatch goes gray.
        foreach (int channel in channelListBox.SelectedIndices)
        {
          bool enabled = m_Oscilloscope.ChannelGroup.GetChannel(channel).Enabled;
          PlotStyle plotStyle = m_Oscilloscope.ChannelGroup.GetChannel(channel).PlotStyle;
          Color color = m_Oscilloscope.ChannelGroup.GetChannel(channel).Color;
          ChannelScale scale = m_Oscilloscope.ChannelGroup.GetChannel(channel).Scale;
          Probe probe = m_Oscilloscope.channelGroup.GetChannel(channel).Probe;
          TriggerMode triggerMode = m_Oscilloscope.channelGroup.GetChannel(channel).TriggerMode;
          double triggerLevel = m_Oscilloscope.ChannelGroup.GetChannel(channel).TriggerLevel;
          Slope triggerSlope = m_Oscilloscope.ChannelGroup.GetChannel(channel).TriggerSlope;

          if (enabled != _enabled)
            enabledCheckBox.CheckState = CheckState.Indeterminate;

          if (plotStyle != _plotStyle)
            plotStyleComboBox.ForeColor = Color.Gray;

          if (color != _color)
            colorLabel.BackColor = Color.Gray;

          if (scale != _scale)
            scaleComboBox.ForeColor = Color.Gray;

          if (probe != _probe)
            probeComboBox.ForeColor = Color.Gray;

          _enabled = enabled;
          _plotStyle = plotStyle;
          _color = color;
          _scale = scale;
          _probe = probe;
        }
      }

      // Runs last, narrowing the 1..100 range set above to the device and owner limit.
      if (channelListBox.SelectedIndex != -1)
        SetControlRanges(channelListBox.SelectedIndex);
      else
        SetControlRanges(0);

      m_SelectingChannels = false;
    }

    /// <summary>
    /// Edits were already applied live, so OK only closes; the snapshot is left unused.
    /// </summary>
    private void okButton_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void cancelButton_Click(object sender, System.EventArgs e)
    {
      // Restores the snapshot saved in Load, undoing every live edit. Channel names were sent live
      // to the measurement window, so the restored names are sent there again.
      m_Oscilloscope.RecallTempConfig(m_TempDirectory + "Config.tmp");

      // Reset the Channel Names in the Measurement Window
      for (int channel = 0; channel < m_Oscilloscope.ChannelGroup.NumberOfChannels; channel++)
      {
        if(m_Owner.MeasurementWindow != null)
          m_Owner.MeasurementWindow.ChannelNameChanged(channel, m_Oscilloscope.ChannelGroup.GetChannel(channel).Name);
      }
    }

    /// <summary>
    /// Cancelling the event suppresses the default help-cursor behaviour; the channel help page
    /// opens instead.
    /// </summary>
    protected override void OnHelpButtonClicked (CancelEventArgs e)
    {
      e.Cancel = true;
      RentaZa.TracerDAQ.Instruments.HelpManager.ShowHelp(this, @"/2-Oscilloscope/Display_Operations/os_channels.htm");
      base.OnHelpButtonClicked (e);
    }

    const decimal defaultTriggerLevelIncrement = 0.10M;

    /// <summary>
    /// Resizes the channel group to the new count and rebuilds the list. It reselects earlier
    /// selections that still exist and pulls the trigger source back into range.
    /// </summary>
    private void numberOfChannelsNumericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading)
      {
        m_Oscilloscope.ChannelGroup.NumberOfChannels = Convert.ToInt32(numberOfChannelsNumericUpDown.Value);

        // Indices are copied first because InitChannels clears the list items and loses the
        // selection.
        int[] selectedIndices = new int[channelListBox.SelectedIndices.Count];
        channelListBox.SelectedIndices.CopyTo(selectedIndices, 0);

        if (channelListBox.SelectedIndex != -1)
          SetControlRanges(channelListBox.SelectedIndex);

        InitChannels();

        // Example: channels 2 and 3 are selected and the count drops from 4 to 3; index 3 is
        // skipped and 2 is reselected.
        foreach (int index in selectedIndices)
        {
          // If number of channels was reduced, check against max index
          if (index < channelListBox.Items.Count)
            channelListBox.SelectedIndex = index;
        }

        // Adjust the trigger source if the the userEditor increases or
        // decreases the number of Channels
        if((int) m_Oscilloscope.TriggerSource > channelListBox.Items.Count-1)
          m_Oscilloscope.TriggerSource = TriggerSource.Channel0;

        // Passing true means that landing exactly on Maximum shows the "reached" message while
        // still leaving OK enabled.
        ValidateNumberOfChannels((decimal)m_Oscilloscope.ChannelGroup.NumberOfChannels, true);
      }
    }

    /// <summary>
    /// Tag false means the last validation failed. Writing Value back into Text discards the
    /// invalid typed text before the status is cleared and OK is re-enabled.
    /// </summary>
    private void numberOfChannelsNumericUpDown_Leave(object sender, System.EventArgs e)
    {
      if (numberOfChannelsNumericUpDown.Tag != null)
      {
        if ((bool)(numberOfChannelsNumericUpDown.Tag) == false)
        {
          numberOfChannelsNumericUpDown.Text = numberOfChannelsNumericUpDown.Value.ToString();
        }
      }
      UpdateStatusLabel(String.Empty, false);
      okButton.Enabled = true;
    }

    /// <summary>
    /// Validates the typed text on each key; with false, reaching Maximum by typing passes quietly.
    /// </summary>
    private void numberOfChannelsNumericUpDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      ValidateNumberOfChannels(false);
    }

    /// <summary>
    /// Applies the name only to the single selected channel and forwards it to the measurement
    /// window, if one exists.
    /// </summary>
    private void nameTextBox_TextChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading && !m_SelectingChannels)
      {
        channelNameTextBox.ForeColor = Color.Black;

        if (channelListBox.SelectedIndex >= 0)
        {

          Channel channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndex);
          channel.Name = channelNameTextBox.Text;
          if(m_Owner.MeasurementWindow != null)
            m_Owner.MeasurementWindow.ChannelNameChanged(channelListBox.SelectedIndex, channel.Name);
          ValidateName();
        }
      }
    }

    /// <summary>
    /// An emptied name is replaced by the list item text, e.g. "channel 1". That fires TextChanged,
    /// which stores the replacement as the channel name.
    /// </summary>
    private void channelNameTextBox_Leave(object sender, System.EventArgs e)
    {
      if (channelNameTextBox.Text == String.Empty)
        channelNameTextBox.Text = channelListBox.SelectedItem.ToString();
      UpdateStatusLabel(String.Empty, false);
      okButton.Enabled = true;
    }

    private void channelNameTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      ValidateName();
    }

    /// <summary>
    /// Applies the scale to each selected channel. For ToAutoScale it copies currentAutoScale into
    /// scaleClone and refreshes the scope once per such channel.
    /// </summary>
    private void scaleComboBox_SelectedValueChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading && !m_SelectingChannels)
      {
        scaleComboBox.ForeColor = Color.Black;

        Channel channel;
        // set channel(s)
        for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
        {
          channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
          channel.Scale = (ChannelScale)scaleComboBox.SelectedItem;

          if (channel.Scale == ChannelScale.ToAutoScale)
          {
            channel.scaleClone = channel.currentAutoScale;
            m_Oscilloscope.Refresh();
          }
        }
      }
    }

    /// <summary>
    /// Choosing by keyboard clears the gray mixed-values marker.
    /// </summary>
    private void scaleComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (scaleComboBox.ForeColor != Color.Black)
      {
        scaleComboBox.ForeColor = Color.Black;
      }
    }

    private void plotStyleComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (plotStyleComboBox.ForeColor != Color.Black)
      {
        plotStyleComboBox.ForeColor = Color.Black;
      }
    }

    /// <summary>
    /// Shows the list in black while it is open; ScaleDropDownClosed restores the saved colour.
    /// </summary>
    private void ScaleDropDown(object sender, System.EventArgs e)
    {
      m_scaleColorBeforeDropDown = scaleComboBox.ForeColor;
      scaleComboBox.ForeColor = Color.Black;
    }

    private void ScaleDropDownClosed(object sender, System.EventArgs e)
    {
      scaleComboBox.ForeColor = m_scaleColorBeforeDropDown;
    }

    /// <summary>
    /// The selected item's text is parsed back into PlotStyle, and the result is applied to every
    /// selected channel.
    /// </summary>
    private void plotStyleComboBox_SelectedValueChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading && !m_SelectingChannels)
      {
        plotStyleComboBox.ForeColor = Color.Black;

        Channel channel;
        string text = plotStyleComboBox.SelectedItem.ToString();
        // set channel(s)
        for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
        {
          channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
          channel.PlotStyle = (PlotStyle)Enum.Parse(typeof(PlotStyle), text);
        }
      }
    }

    private void plotStyleComboBox_DropDown(object sender, System.EventArgs e)
    {
      m_PlotStyleColorBeforeDropDown = plotStyleComboBox.ForeColor;
      plotStyleComboBox.ForeColor = Color.Black;
    }

    private void plotStyleComboBox_DropDownClosed(object sender, System.EventArgs e)
    {
      plotStyleComboBox.ForeColor = m_PlotStyleColorBeforeDropDown;
    }


    /// <summary>
    /// Writes the Enabled checkbox state to every selected channel.
    /// </summary>
    private void visibleCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading && !m_SelectingChannels)
      {
        enabledCheckBox.ForeColor = Color.Black;

        Channel channel;
        // set channel(s)
        for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
        {
          channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
          channel.Enabled = enabledCheckBox.Checked;
        }
      }
    }

    /// <summary>
    /// The dialog opens on the swatch colour, which is gray when the selection is mixed. On OK,
    /// every selected channel gets the chosen colour. The button is disabled when nothing is
    /// selected.
    /// </summary>
    private void colorButton_Click(object sender, System.EventArgs e)
    {
      Channel channel;
      ColorDialog colorDialog = new ColorDialog();
      colorDialog.Color = colorLabel.BackColor;
      if (colorDialog.ShowDialog() == DialogResult.OK)
      {
        Color color = colorDialog.Color;
        for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
        {
          channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
          // set label and channel(s)
          colorLabel.BackColor = color;
          channel.Color = color;
        }
      }
    }

    /// <summary>
    /// Applies the chosen probe to every selected channel.
    /// </summary>
    private void ProbeSelectionChanged(object sender, System.EventArgs e)
    {
      if (!m_FormLoading && !m_SelectingChannels)
      {
        probeComboBox.ForeColor = Color.Black;

        Channel channel;
        // set channel(s)
        for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
        {
          channel = m_Oscilloscope.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
          channel.Probe = (Probe)probeComboBox.SelectedItem;
        }
      }
    }

    private void ProbeDropDown(object sender, System.EventArgs e)
    {
      m_probeColorBeforeDropDown = probeComboBox.ForeColor;
      probeComboBox.ForeColor = Color.Black;
    }

    private void ProbeDropDownClosed(object sender, System.EventArgs e)
    {
      probeComboBox.ForeColor = m_probeColorBeforeDropDown;
    }

    private void ProbeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (probeComboBox.ForeColor != Color.Black)
      {
        probeComboBox.ForeColor = Color.Black;
      }
    }

    private void FormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
    }


    private void FormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
    }

    /// <summary>
    /// Math channel handlers check only m_FormLoading, since math settings have no multi-selection
    /// refresh.
    /// </summary>
    private void MathChannelEnabledChanged(object sender, EventArgs e)
    {
      if (!m_FormLoading) {
        m_Oscilloscope.MathChannel.Enabled = this.mathChannelEnabledCheckBox.Checked;
      }
    }

    private void MathChannelPlotStyleChanged(object sender, EventArgs e)
    {
      if (!m_FormLoading) 
      {
        m_Oscilloscope.MathChannel.PlotStyle = (PlotStyle)this.mathChannelPlotStyleComboBox.SelectedItem;
      }
    }

    private void MathChannelColorChanged(object sender, EventArgs e)
    {
      if (!m_FormLoading) 
      {
        ColorDialog colorDialog = new ColorDialog();
        colorDialog.Color = this.mathChannelColorLabel.BackColor;
        if (colorDialog.ShowDialog() == DialogResult.OK)
        {
          this.mathChannelColorLabel.BackColor = colorDialog.Color;
          this.m_Oscilloscope.MathChannel.Color = colorDialog.Color;
        }
      }
    }

    /// <summary>
    /// Stores the function index and calls Update. Refresh is called only when Status is not
    /// Running.
    /// </summary>
    private void MathChannelFunctionChanged(object sender, EventArgs e)
    {
      if (!m_FormLoading)
      {
        // Update the Math Channel function
        m_Oscilloscope.MathChannel.FunctionIndex = mathChannelFunctionListBox.SelectedIndex;
        m_Oscilloscope.MathChannel.Update();
        
        if (m_Oscilloscope.Status != Status.Running) {
          m_Oscilloscope.Refresh();
        }
      }
    }


    /// <summary>
    /// The flag only chooses the colour, red or black; the text is always replaced.
    /// </summary>
    private void UpdateStatusLabel(string msg, Boolean visible)
    {
      toolStripStatusLabel1.Text = msg;
      if (visible)
        toolStripStatusLabel1.ForeColor = Color.Red;
      else
        toolStripStatusLabel1.ForeColor = Color.Black;
    }


    /// <summary>
    /// Sets Maximum to the smaller of the device AI channel count and the owner's limit, e.g. 8 and
    /// 4 give 4. A device count of 0 gives the owner's limit. If the owner's limit is 0 or less,
    /// Maximum is left unchanged. Lowering Maximum below Value makes NumericUpDown clamp Value,
    /// which raises ValueChanged.
    /// </summary>
    private void SetControlRanges(int channel)
    {
      RangeInfo rangeInfo = m_Oscilloscope.GetRangeInfo();

      int maxAiChannels = rangeInfo.numberOfAiChannels;

      // Number of channels
      numberOfChannelsNumericUpDown.Minimum = 1;
      if (m_Owner.m_MaxChannels > 0)
      {
        if (maxAiChannels > 0)
          numberOfChannelsNumericUpDown.Maximum = Math.Min(maxAiChannels, m_Owner.m_MaxChannels);
        else
          numberOfChannelsNumericUpDown.Maximum = m_Owner.m_MaxChannels;
      }
    }


    /// <summary>
    /// An empty name disables OK without a message. A name at MaxLength shows a red message and
    /// leaves OK as it was. Anything else clears the status and enables OK.
    /// </summary>
    private void ValidateName()
    {
      if (channelNameTextBox.Text == string.Empty)
      {
        okButton.Enabled = false;
        return;
      }
      if (channelNameTextBox.Text.Length == channelNameTextBox.MaxLength)
      {
        UpdateStatusLabel(m_MaxNameLengthReachedMsg, true);
        return;
      }
      UpdateStatusLabel(string.Empty, false);
      okButton.Enabled = true;
    }

    /// <summary>
    /// Tag is set true only on the success branch; numberOfChannelsNumericUpDown_Leave reads it.
    /// Example: Maximum 8 and a typed 9 show the exceeded message with 8, disable OK and leave Tag
    /// false. A typed 8 with the flag false counts as success.
    /// </summary>
    private void ValidateNumberOfChannels(decimal value, bool displayMsgIfEqual)
    {
      okButton.Enabled = false;
      numberOfChannelsNumericUpDown.Tag = false;
      if (value == numberOfChannelsNumericUpDown.Maximum && displayMsgIfEqual)
      {
        UpdateStatusLabel(m_MaxNumberOfChannelsReachedMsg, true);
        okButton.Enabled = true;
      }
      else if (value < numberOfChannelsNumericUpDown.Minimum)
      {
        UpdateStatusLabel(string.Format(m_MinNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Minimum), true);
      }
      else if (value > numberOfChannelsNumericUpDown.Maximum)
      {
        UpdateStatusLabel(string.Format(m_MaxNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Maximum), true);
      }
      else
      {
        UpdateStatusLabel(string.Empty, false);
        okButton.Enabled = true;
        numberOfChannelsNumericUpDown.Tag = true;
      }
    }

    /// <summary>
    /// Text that Convert.ToDecimal cannot parse, such as empty or non-numeric input, sets Tag false
    /// and disables OK without a message.
    /// </summary>
    private void ValidateNumberOfChannels(bool displayMsgIfEqual)
    {
      try
      {
        ValidateNumberOfChannels(Convert.ToDecimal(numberOfChannelsNumericUpDown.Text), displayMsgIfEqual);
      }
      catch (Exception)
      {
        numberOfChannelsNumericUpDown.Tag = false;
        okButton.Enabled = false;
      }
    }

    /// <summary>
    /// Index 1 is the math tab. Editions other than Professional get both math group boxes disabled
    /// and the link text shown.
    /// </summary>
    private void SettingsTabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (settingsTabControl.SelectedIndex == 1)
      {
        if (Instrument.m_edition != Edition.Professional)
        {
          proLinkLabel.Text = "Available in TracerDAQ Pro";
          mathChannelSettingsGroupBox.Enabled = false;
          mathFunctionsGroupBox.Enabled = false;
        }
        else
        {
          proLinkLabel.Text = String.Empty;
          mathChannelSettingsGroupBox.Enabled = true;
          mathFunctionsGroupBox.Enabled = true;
        }
      }
    }

    private void proLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ULPropsInfo.GoToTracerDAQProURL();
    }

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
    /// The channel list uses MultiExtended selection, which the per-channel handlers rely on when
    /// they loop over SelectedIndices. The name box MaxLength of 10 sets the limit that
    /// ValidateName checks.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscilliscopeChannelConfigEditor));
      this.channelListBox = new System.Windows.Forms.ListBox();
      this.numberOfChannelsNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.channelsGroupBox = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.colorLabel = new System.Windows.Forms.Label();
      this.colorButton = new System.Windows.Forms.Button();
      this.channelNameTextBox = new System.Windows.Forms.TextBox();
      this.plotStyleComboBox = new System.Windows.Forms.ComboBox();
      this.plotStyleLabel = new System.Windows.Forms.Label();
      this.unitsLabel = new System.Windows.Forms.Label();
      this.enabledCheckBox = new System.Windows.Forms.CheckBox();
      this.channelSettingsonGroupBox = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.probeComboBox = new System.Windows.Forms.ComboBox();
      this.destinationLabel = new System.Windows.Forms.Label();
      this.scaleComboBox = new System.Windows.Forms.ComboBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.settingsTabControl = new System.Windows.Forms.TabControl();
      this.inputChannelTabPage = new System.Windows.Forms.TabPage();
      this.mathChannelTabPage = new System.Windows.Forms.TabPage();
      this.mathFunctionsGroupBox = new System.Windows.Forms.GroupBox();
      this.mathChannelFunctionListBox = new System.Windows.Forms.ListBox();
      this.mathChannelSettingsGroupBox = new System.Windows.Forms.GroupBox();
      this.mathChannelEnabledCheckBox = new System.Windows.Forms.CheckBox();
      this.mathChannelPlotStyleComboBox = new System.Windows.Forms.ComboBox();
      this.mathChannelColorLabel = new System.Windows.Forms.Label();
      this.mathChannelPlotStyleLabel = new System.Windows.Forms.Label();
      this.mathChannelColorButton = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.proLinkLabel = new System.Windows.Forms.LinkLabel();
      ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).BeginInit();
      this.channelsGroupBox.SuspendLayout();
      this.channelSettingsonGroupBox.SuspendLayout();
      this.settingsTabControl.SuspendLayout();
      this.inputChannelTabPage.SuspendLayout();
      this.mathChannelTabPage.SuspendLayout();
      this.mathFunctionsGroupBox.SuspendLayout();
      this.mathChannelSettingsGroupBox.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // channelListBox
      // 
      this.channelListBox.FormattingEnabled = true;
      this.channelListBox.Location = new System.Drawing.Point(24, 50);
      this.channelListBox.Name = "channelListBox";
      this.channelListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.channelListBox.Size = new System.Drawing.Size(185, 134);
      this.channelListBox.TabIndex = 3;
      this.toolTip1.SetToolTip(this.channelListBox, "The list of channels");
      this.channelListBox.SelectedIndexChanged += new System.EventHandler(this.channelListBox_SelectedIndexChanged);
      // 
      // numberOfChannelsNumericUpDown
      // 
      this.numberOfChannelsNumericUpDown.Location = new System.Drawing.Point(136, 24);
      this.numberOfChannelsNumericUpDown.Name = "numberOfChannelsNumericUpDown";
      this.numberOfChannelsNumericUpDown.Size = new System.Drawing.Size(73, 20);
      this.numberOfChannelsNumericUpDown.TabIndex = 2;
      this.toolTip1.SetToolTip(this.numberOfChannelsNumericUpDown, "Select the number of channels");
      this.numberOfChannelsNumericUpDown.ValueChanged += new System.EventHandler(this.numberOfChannelsNumericUpDown_ValueChanged);
      this.numberOfChannelsNumericUpDown.Leave += new System.EventHandler(this.numberOfChannelsNumericUpDown_Leave);
      this.numberOfChannelsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numberOfChannelsNumericUpDown_KeyUp);
      // 
      // channelsGroupBox
      // 
      this.channelsGroupBox.Controls.Add(this.label1);
      this.channelsGroupBox.Controls.Add(this.numberOfChannelsNumericUpDown);
      this.channelsGroupBox.Controls.Add(this.channelListBox);
      this.channelsGroupBox.Location = new System.Drawing.Point(18, 18);
      this.channelsGroupBox.Name = "channelsGroupBox";
      this.channelsGroupBox.Size = new System.Drawing.Size(228, 195);
      this.channelsGroupBox.TabIndex = 0;
      this.channelsGroupBox.TabStop = false;
      this.channelsGroupBox.Text = "Channels";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(28, 26);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(102, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "&Number of channels";
      // 
      // colorLabel
      // 
      this.colorLabel.AutoSize = true;
      this.colorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.colorLabel.Location = new System.Drawing.Point(153, 100);
      this.colorLabel.MaximumSize = new System.Drawing.Size(23, 23);
      this.colorLabel.MinimumSize = new System.Drawing.Size(23, 23);
      this.colorLabel.Name = "colorLabel";
      this.colorLabel.Size = new System.Drawing.Size(23, 23);
      this.colorLabel.TabIndex = 11;
      // 
      // colorButton
      // 
      this.colorButton.Location = new System.Drawing.Point(64, 100);
      this.colorButton.Name = "colorButton";
      this.colorButton.Size = new System.Drawing.Size(80, 23);
      this.colorButton.TabIndex = 10;
      this.colorButton.Text = "&Color ...";
      this.toolTip1.SetToolTip(this.colorButton, "Selects the color of the waveform");
      this.colorButton.UseVisualStyleBackColor = true;
      this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
      // 
      // channelNameTextBox
      // 
      this.channelNameTextBox.Location = new System.Drawing.Point(64, 47);
      this.channelNameTextBox.MaxLength = 10;
      this.channelNameTextBox.Name = "channelNameTextBox";
      this.channelNameTextBox.Size = new System.Drawing.Size(112, 20);
      this.channelNameTextBox.TabIndex = 7;
      this.toolTip1.SetToolTip(this.channelNameTextBox, "Name of the channel");
      this.channelNameTextBox.Leave += new System.EventHandler(this.channelNameTextBox_Leave);
      this.channelNameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.channelNameTextBox_KeyUp);
      this.channelNameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
      // 
      // plotStyleComboBox
      // 
      this.plotStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.plotStyleComboBox.FormattingEnabled = true;
      this.plotStyleComboBox.Location = new System.Drawing.Point(64, 73);
      this.plotStyleComboBox.Name = "plotStyleComboBox";
      this.plotStyleComboBox.Size = new System.Drawing.Size(112, 21);
      this.plotStyleComboBox.TabIndex = 9;
      this.toolTip1.SetToolTip(this.plotStyleComboBox, "Specifies the line style used to plot the waveform");
      this.plotStyleComboBox.DropDownClosed += new System.EventHandler(this.plotStyleComboBox_DropDownClosed);
      this.plotStyleComboBox.SelectedValueChanged += new System.EventHandler(this.plotStyleComboBox_SelectedValueChanged);
      this.plotStyleComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.plotStyleComboBox_KeyDown);
      this.plotStyleComboBox.DropDown += new System.EventHandler(this.plotStyleComboBox_DropDown);
      // 
      // plotStyleLabel
      // 
      this.plotStyleLabel.AutoSize = true;
      this.plotStyleLabel.Location = new System.Drawing.Point(13, 75);
      this.plotStyleLabel.Name = "plotStyleLabel";
      this.plotStyleLabel.Size = new System.Drawing.Size(49, 13);
      this.plotStyleLabel.TabIndex = 8;
      this.plotStyleLabel.Text = "&Plot style";
      // 
      // unitsLabel
      // 
      this.unitsLabel.AutoSize = true;
      this.unitsLabel.Location = new System.Drawing.Point(27, 50);
      this.unitsLabel.Name = "unitsLabel";
      this.unitsLabel.Size = new System.Drawing.Size(35, 13);
      this.unitsLabel.TabIndex = 6;
      this.unitsLabel.Text = "Na&me";
      // 
      // enabledCheckBox
      // 
      this.enabledCheckBox.AutoSize = true;
      this.enabledCheckBox.Location = new System.Drawing.Point(64, 24);
      this.enabledCheckBox.Name = "enabledCheckBox";
      this.enabledCheckBox.Size = new System.Drawing.Size(107, 17);
      this.enabledCheckBox.TabIndex = 5;
      this.enabledCheckBox.Text = "Channel &Enabled";
      this.toolTip1.SetToolTip(this.enabledCheckBox, "If checked, the channel is enabled");
      this.enabledCheckBox.UseVisualStyleBackColor = true;
      this.enabledCheckBox.CheckedChanged += new System.EventHandler(this.visibleCheckBox_CheckedChanged);
      // 
      // channelSettingsonGroupBox
      // 
      this.channelSettingsonGroupBox.Controls.Add(this.label3);
      this.channelSettingsonGroupBox.Controls.Add(this.colorLabel);
      this.channelSettingsonGroupBox.Controls.Add(this.probeComboBox);
      this.channelSettingsonGroupBox.Controls.Add(this.colorButton);
      this.channelSettingsonGroupBox.Controls.Add(this.channelNameTextBox);
      this.channelSettingsonGroupBox.Controls.Add(this.plotStyleComboBox);
      this.channelSettingsonGroupBox.Controls.Add(this.plotStyleLabel);
      this.channelSettingsonGroupBox.Controls.Add(this.enabledCheckBox);
      this.channelSettingsonGroupBox.Controls.Add(this.unitsLabel);
      this.channelSettingsonGroupBox.Controls.Add(this.destinationLabel);
      this.channelSettingsonGroupBox.Controls.Add(this.scaleComboBox);
      this.channelSettingsonGroupBox.Location = new System.Drawing.Point(251, 18);
      this.channelSettingsonGroupBox.Name = "channelSettingsonGroupBox";
      this.channelSettingsonGroupBox.Size = new System.Drawing.Size(193, 195);
      this.channelSettingsonGroupBox.TabIndex = 4;
      this.channelSettingsonGroupBox.TabStop = false;
      this.channelSettingsonGroupBox.Text = "Channel Settings";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(26, 164);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(35, 13);
      this.label3.TabIndex = 14;
      this.label3.Text = "P&robe";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // probeComboBox
      // 
      this.probeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.probeComboBox.FormattingEnabled = true;
      this.probeComboBox.Location = new System.Drawing.Point(64, 161);
      this.probeComboBox.Name = "probeComboBox";
      this.probeComboBox.Size = new System.Drawing.Size(112, 21);
      this.probeComboBox.TabIndex = 15;
      this.toolTip1.SetToolTip(this.probeComboBox, "Selects the multipier for the probe");
      this.probeComboBox.DropDownClosed += new System.EventHandler(this.ProbeDropDownClosed);
      this.probeComboBox.SelectedValueChanged += new System.EventHandler(this.ProbeSelectionChanged);
      this.probeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProbeKeyDown);
      this.probeComboBox.DropDown += new System.EventHandler(this.ProbeDropDown);
      // 
      // destinationLabel
      // 
      this.destinationLabel.AutoSize = true;
      this.destinationLabel.Location = new System.Drawing.Point(27, 136);
      this.destinationLabel.Name = "destinationLabel";
      this.destinationLabel.Size = new System.Drawing.Size(34, 13);
      this.destinationLabel.TabIndex = 12;
      this.destinationLabel.Text = "&Scale";
      this.destinationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // scaleComboBox
      // 
      this.scaleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.scaleComboBox.FormattingEnabled = true;
      this.scaleComboBox.Location = new System.Drawing.Point(64, 134);
      this.scaleComboBox.Name = "scaleComboBox";
      this.scaleComboBox.Size = new System.Drawing.Size(112, 21);
      this.scaleComboBox.TabIndex = 13;
      this.toolTip1.SetToolTip(this.scaleComboBox, "Selects the veritcal scale");
      this.scaleComboBox.DropDownClosed += new System.EventHandler(this.ScaleDropDownClosed);
      this.scaleComboBox.SelectedValueChanged += new System.EventHandler(this.scaleComboBox_SelectedValueChanged);
      this.scaleComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.scaleComboBox_KeyDown);
      this.scaleComboBox.DropDown += new System.EventHandler(this.ScaleDropDown);
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(314, 273);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 8;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(395, 273);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 9;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // settingsTabControl
      // 
      this.settingsTabControl.Controls.Add(this.inputChannelTabPage);
      this.settingsTabControl.Controls.Add(this.mathChannelTabPage);
      this.settingsTabControl.Location = new System.Drawing.Point(12, 15);
      this.settingsTabControl.Name = "settingsTabControl";
      this.settingsTabControl.SelectedIndex = 0;
      this.settingsTabControl.Size = new System.Drawing.Size(463, 247);
      this.settingsTabControl.TabIndex = 0;
      this.settingsTabControl.SelectedIndexChanged += new System.EventHandler(this.SettingsTabControl_SelectedIndexChanged);
      // 
      // inputChannelTabPage
      // 
      this.inputChannelTabPage.Controls.Add(this.channelsGroupBox);
      this.inputChannelTabPage.Controls.Add(this.channelSettingsonGroupBox);
      this.inputChannelTabPage.Location = new System.Drawing.Point(4, 22);
      this.inputChannelTabPage.Name = "inputChannelTabPage";
      this.inputChannelTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.inputChannelTabPage.Size = new System.Drawing.Size(455, 221);
      this.inputChannelTabPage.TabIndex = 0;
      this.inputChannelTabPage.Text = "Input Channels";
      this.inputChannelTabPage.UseVisualStyleBackColor = true;
      // 
      // mathChannelTabPage
      // 
      this.mathChannelTabPage.Controls.Add(this.mathFunctionsGroupBox);
      this.mathChannelTabPage.Controls.Add(this.mathChannelSettingsGroupBox);
      this.mathChannelTabPage.Location = new System.Drawing.Point(4, 22);
      this.mathChannelTabPage.Name = "mathChannelTabPage";
      this.mathChannelTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.mathChannelTabPage.Size = new System.Drawing.Size(455, 221);
      this.mathChannelTabPage.TabIndex = 1;
      this.mathChannelTabPage.Text = "Math Channel";
      this.mathChannelTabPage.UseVisualStyleBackColor = true;
      // 
      // mathFunctionsGroupBox
      // 
      this.mathFunctionsGroupBox.Controls.Add(this.mathChannelFunctionListBox);
      this.mathFunctionsGroupBox.Location = new System.Drawing.Point(251, 18);
      this.mathFunctionsGroupBox.Name = "mathFunctionsGroupBox";
      this.mathFunctionsGroupBox.Size = new System.Drawing.Size(218, 193);
      this.mathFunctionsGroupBox.TabIndex = 6;
      this.mathFunctionsGroupBox.TabStop = false;
      this.mathFunctionsGroupBox.Text = "Math Functions";
      // 
      // mathChannelFunctionListBox
      // 
      this.mathChannelFunctionListBox.FormattingEnabled = true;
      this.mathChannelFunctionListBox.Location = new System.Drawing.Point(15, 29);
      this.mathChannelFunctionListBox.Name = "mathChannelFunctionListBox";
      this.mathChannelFunctionListBox.Size = new System.Drawing.Size(171, 147);
      this.mathChannelFunctionListBox.TabIndex = 7;
      this.toolTip1.SetToolTip(this.mathChannelFunctionListBox, "List of available math channel functions");
      this.mathChannelFunctionListBox.SelectedValueChanged += new System.EventHandler(this.MathChannelFunctionChanged);
      // 
      // mathChannelSettingsGroupBox
      // 
      this.mathChannelSettingsGroupBox.Controls.Add(this.mathChannelEnabledCheckBox);
      this.mathChannelSettingsGroupBox.Controls.Add(this.mathChannelPlotStyleComboBox);
      this.mathChannelSettingsGroupBox.Controls.Add(this.mathChannelColorLabel);
      this.mathChannelSettingsGroupBox.Controls.Add(this.mathChannelPlotStyleLabel);
      this.mathChannelSettingsGroupBox.Controls.Add(this.mathChannelColorButton);
      this.mathChannelSettingsGroupBox.Location = new System.Drawing.Point(18, 18);
      this.mathChannelSettingsGroupBox.Name = "mathChannelSettingsGroupBox";
      this.mathChannelSettingsGroupBox.Size = new System.Drawing.Size(228, 193);
      this.mathChannelSettingsGroupBox.TabIndex = 0;
      this.mathChannelSettingsGroupBox.TabStop = false;
      this.mathChannelSettingsGroupBox.Text = "Channel Settings";
      // 
      // mathChannelEnabledCheckBox
      // 
      this.mathChannelEnabledCheckBox.AutoSize = true;
      this.mathChannelEnabledCheckBox.Location = new System.Drawing.Point(73, 44);
      this.mathChannelEnabledCheckBox.Name = "mathChannelEnabledCheckBox";
      this.mathChannelEnabledCheckBox.Size = new System.Drawing.Size(65, 17);
      this.mathChannelEnabledCheckBox.TabIndex = 1;
      this.mathChannelEnabledCheckBox.Text = "&Enabled";
      this.toolTip1.SetToolTip(this.mathChannelEnabledCheckBox, "If checked, the math channel is enabled");
      this.mathChannelEnabledCheckBox.UseVisualStyleBackColor = true;
      this.mathChannelEnabledCheckBox.CheckedChanged += new System.EventHandler(this.MathChannelEnabledChanged);
      // 
      // mathChannelPlotStyleComboBox
      // 
      this.mathChannelPlotStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.mathChannelPlotStyleComboBox.FormattingEnabled = true;
      this.mathChannelPlotStyleComboBox.Location = new System.Drawing.Point(73, 80);
      this.mathChannelPlotStyleComboBox.Name = "mathChannelPlotStyleComboBox";
      this.mathChannelPlotStyleComboBox.Size = new System.Drawing.Size(112, 21);
      this.mathChannelPlotStyleComboBox.TabIndex = 3;
      this.toolTip1.SetToolTip(this.mathChannelPlotStyleComboBox, "Specifies the line style used to plot the math channel");
      this.mathChannelPlotStyleComboBox.SelectedValueChanged += new System.EventHandler(this.MathChannelPlotStyleChanged);
      // 
      // mathChannelColorLabel
      // 
      this.mathChannelColorLabel.AutoSize = true;
      this.mathChannelColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.mathChannelColorLabel.Location = new System.Drawing.Point(162, 116);
      this.mathChannelColorLabel.MaximumSize = new System.Drawing.Size(23, 23);
      this.mathChannelColorLabel.MinimumSize = new System.Drawing.Size(23, 23);
      this.mathChannelColorLabel.Name = "mathChannelColorLabel";
      this.mathChannelColorLabel.Size = new System.Drawing.Size(23, 23);
      this.mathChannelColorLabel.TabIndex = 5;
      // 
      // mathChannelPlotStyleLabel
      // 
      this.mathChannelPlotStyleLabel.AutoSize = true;
      this.mathChannelPlotStyleLabel.Location = new System.Drawing.Point(22, 82);
      this.mathChannelPlotStyleLabel.Name = "mathChannelPlotStyleLabel";
      this.mathChannelPlotStyleLabel.Size = new System.Drawing.Size(49, 13);
      this.mathChannelPlotStyleLabel.TabIndex = 2;
      this.mathChannelPlotStyleLabel.Text = "&Plot style";
      // 
      // mathChannelColorButton
      // 
      this.mathChannelColorButton.Location = new System.Drawing.Point(73, 116);
      this.mathChannelColorButton.Name = "mathChannelColorButton";
      this.mathChannelColorButton.Size = new System.Drawing.Size(80, 23);
      this.mathChannelColorButton.TabIndex = 4;
      this.mathChannelColorButton.Text = "&Color ...";
      this.toolTip1.SetToolTip(this.mathChannelColorButton, "Selects the color of the math channel");
      this.mathChannelColorButton.UseVisualStyleBackColor = true;
      this.mathChannelColorButton.Click += new System.EventHandler(this.MathChannelColorChanged);
      // 
      // toolTip1
      // 
      this.toolTip1.IsBalloon = true;
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      this.statusStrip1.Location = new System.Drawing.Point(0, 311);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(484, 22);
      this.statusStrip1.SizingGrip = false;
      this.statusStrip1.Stretch = false;
      this.statusStrip1.TabIndex = 10;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(469, 17);
      this.toolStripStatusLabel1.Spring = true;
      // 
      // proLinkLabel
      // 
      this.proLinkLabel.AutoSize = true;
      this.proLinkLabel.Location = new System.Drawing.Point(153, 273);
      this.proLinkLabel.Name = "proLinkLabel";
      this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
      this.proLinkLabel.TabIndex = 11;
      this.proLinkLabel.TabStop = true;
      this.proLinkLabel.Text = "Available in TracerDAQ Pro";
      this.proLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.proLinkLabel_LinkClicked);
      // 
      // OscilliscopeChannelConfigEditor
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(484, 333);
      this.Controls.Add(this.proLinkLabel);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.settingsTabControl);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OscilliscopeChannelConfigEditor";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Oscilloscope Channel Settings";
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormKeyUp);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormKeyDown);
      this.Load += new System.EventHandler(this.OscilliscopeChannelConfigEditor_Load);
      ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).EndInit();
      this.channelsGroupBox.ResumeLayout(false);
      this.channelsGroupBox.PerformLayout();
      this.channelSettingsonGroupBox.ResumeLayout(false);
      this.channelSettingsonGroupBox.PerformLayout();
      this.settingsTabControl.ResumeLayout(false);
      this.inputChannelTabPage.ResumeLayout(false);
      this.mathChannelTabPage.ResumeLayout(false);
      this.mathFunctionsGroupBox.ResumeLayout(false);
      this.mathChannelSettingsGroupBox.ResumeLayout(false);
      this.mathChannelSettingsGroupBox.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
