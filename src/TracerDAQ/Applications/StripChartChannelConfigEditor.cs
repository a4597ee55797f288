/*
 * Shows a dialog that edits the per-channel display settings (name, units, lane, plot style,
 * visibility, color) and the per-channel scaling settings (enabled, multiplier, offset) of a strip
 * chart. Display edits go straight into the strip chart's channel group as the user makes them, so
 * OnLoad first saves a temporary config file, and Cancel recalls that file to undo them. Scaling
 * edits go into a private ScalingParams array instead; it is snapshotted at load and copied back
 * on Cancel. On OK, the array is wrapped in a ScalingDelegate that becomes the chart's ScaleModule
 * only when some channel has scaling enabled. The flags m_FormLoading and m_SelectingChannels stop
 * the change handlers from writing back while the code itself is filling controls. Selecting one
 * or several list rows decides which controls are enabled, and gray text or an indeterminate check
 * marks settings on which the selected channels differ.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// The channel config form class. This class lets you set up configuration properties 
    /// for one or more channels. 
    /// </summary>
    public class StripChartChannelConfigEditor : System.Windows.Forms.Form
    {
        //-------------------------------------------------------------------------------------------------
        //
        // Declare public and private members of this class
        //
        //-------------------------------------------------------------------------------------------------

        private StripChart                      m_StripChart;
        /// <summary>
        /// The owning strip chart form. It supplies the channel caps and the measurement and
        /// markers windows that are told about channel name changes.
        /// </summary>
        private StripChartForm                  m_Owner;
        /// <summary>
        /// Path of the temp directory, ending in a backslash. "TempConfig.tmp" is appended to it
        /// for the save done in OnLoad and the recall done on Cancel.
        /// </summary>
        private String                          m_TempDirectory;
        /// <summary>
        /// True only while OnLoad runs. The units, name, lane, plot style, visible and
        /// channel-count handlers skip all work while it is set.
        /// </summary>
        private bool                            m_FormLoading;
        /// <summary>
        /// True while channelListBox_SelectedIndexChanged copies the selected channels' values into
        /// the controls. Without it, each control's change event would write the first channel's
        /// value onto every selected channel.
        /// </summary>
        private bool                            m_SelectingChannels;
        /// <summary>
        /// Tracks whether the pointer is over Cancel, so a duplicate name in NameTextBox_Validating
        /// does not trap focus when the user is moving to Cancel.
        /// </summary>
        private bool                            m_mouseOnCancelButton;
        /// <summary>
        /// Foreground color the lane combo box had before its list opened. The color is forced to
        /// black while the list is open and put back on close, so a gray "mixed values" mark
        /// survives merely looking at the list.
        /// </summary>
        private Color                           m_DestinationColorBeforeDropDown;
        /// <summary>
        /// Same as the lane combo color above, but for the plot style combo box.
        /// </summary>
        private Color                           m_PlotStyleColorBeforeDropDown;
        /// <summary>
        /// Working scaling settings indexed by channel number, one entry per possible channel
        /// (maxChannels). The scaling controls write here live; OK hands the array to the strip
        /// chart, and the ScalingParameters property exposes it.
        /// </summary>
        private ScalingParams[]                 m_ScalingParams;
        /// <summary>
        /// Copy of the scaling settings taken in OnLoad, which Cancel copies back into
        /// m_ScalingParams.
        /// </summary>
        private ScalingParams[]                 m_SavedScalingParams;
        /// <summary>
        /// Channel whose scaling values the controls show. With several rows selected it is the
        /// reference against which the others are compared.
        /// </summary>
        private int                             m_SelectedChannelIndex;
        private bool                            m_EnableScaling;
        /// <summary>
        /// Decimal places and increments the multiplier and offset controls had at load.
        /// SetDecimalPlaces changes them while values are shown or typed, and Cancel restores
        /// these.
        /// </summary>
        private Int32                           m_MultiplierDecimals;
        private Int32                           m_OffsetDecimals;
        private Decimal                         m_MultiplierIncrement;
        private Decimal                         m_OffsetIncrement;

        /// <summary>
        /// The message displayed when the maximum name length has been reached.
        /// </summary>
        private const String m_MaxNameLengthReachedMsg          = "Maximum length of channel name has been reached";

        /// <summary>
        /// The message displayed when the maximum number of channels has been reached.
        /// </summary>
        private const String m_MaxNumberOfChannelsReachedMsg    = "Maximum number of channels has been reached.";

        /// <summary>
        /// The message displayed when the maximum units length has been reached.
        /// </summary>
        private const String m_MaxUnitsLengthReachedMsg         = "Maximum length of units has been reached";

        /// <summary>
        /// The message displayed when the number of channels exceeds the maximum.
        /// </summary>
        private const String m_MaxNumberOfChannelsExceededMsg   = "Maximum number of {0} channels has been exceeded.";

        /// <summary>
        /// The message displayed when the number of channels exceeds the minimum.
        /// </summary>
        private const String m_MinNumberOfChannelsExceededMsg   = "Minimum number of {0} channel has been exceeded.";

        //-------------------------------------------------------------------------------------------------
        //
        // Define public and private methods of this class.
        //
        //-------------------------------------------------------------------------------------------------

        /// <summary>
        /// Class constructor.
        /// </summary>
        public StripChartChannelConfigEditor(StripChart stripChart, StripChartForm owner)
        {
            //
            // Instantiate and initialize the member variables of this class.
            //
            InitializeComponent();
            // The strip chart whose channel group, lanes and config file this dialog edits.
            m_StripChart = stripChart;
            m_Owner = owner;

            // Uses the TEMP environment variable as the temp directory. If it is unset, the drive
            // root is used instead, giving "c:\TempConfig.tmp".
            m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null)
                m_TempDirectory = "c:";
            // The trailing backslash lets the file name be appended directly, e.g. a TEMP of
            // "D:\tmp" becomes "D:\tmp\TempConfig.tmp".
            m_TempDirectory += @"\";

            int ChannelCount = m_StripChart.ChannelGroup.NumberOfChannels;
            m_SelectedChannelIndex = 0;

            // Both arrays are sized to maxChannels rather than the current channel count. Channels
            // added later with the channel-count control therefore already have scaling slots.
            m_ScalingParams = new ScalingParams[m_StripChart.maxChannels];
            m_SavedScalingParams = new ScalingParams[m_StripChart.maxChannels];
            for (Int32 i = 0; i < m_StripChart.maxChannels; i++)
            {
                // A new array holds only nulls, so every slot gets a default ScalingParams here.
                // The saved copy is filled in OnLoad.
                if (m_ScalingParams[i] == null)
                    m_ScalingParams[i] = new ScalingParams();
            }

            // A Tag of true lets both SetDecimalPlaces overloads adjust these controls. The
            // designer sets their Tag to "", which is not a bool and would make those methods do
            // nothing.
            multiplierNumericUpDown.Tag = true;
            offsetNumericUpDown.Tag = true;

            // Widens the accepted range to the full decimal range, so any stored multiplier or
            // offset can be assigned to Value. A NumericUpDown throws when Value falls outside its
            // Minimum and Maximum.
            multiplierNumericUpDown.Maximum = offsetNumericUpDown.Maximum = Decimal.MaxValue;
            multiplierNumericUpDown.Minimum = offsetNumericUpDown.Minimum = Decimal.MinValue;

        }

      
        /// <summary>
        /// Initialize the form controls using the current state of the strip chart.
        /// </summary>
        protected void InitChannels()
        {
            //
            // Calculate number of channels to use in the channel config form.
            //
            SetControlRanges();

            // Clamps the group's channel count into the up/down control's range before it is
            // assigned. For example, with Minimum 1 and Maximum 8, a group of 10 channels gives 8
            // and a group of 0 gives 1.
            ChannelGroup channelGroup = m_StripChart.ChannelGroup;
            int count = (int)Math.Min(
                numberOfChannelsNumericUpDown.Maximum, Math.Max(numberOfChannelsNumericUpDown.Minimum, channelGroup.NumberOfChannels));

                //
            // Initialize number of channels numeric up/down control.
            //
            numberOfChannelsNumericUpDown.Value = count;

            //
            // Populate the channel listbox control with all channels.
            //
            channelListBox.Items.Clear();
            // The rows are generic "Channel i" labels, not channel names. OnLoad refills the list
            // with the real names, but after a channel-count change made here the generic labels
            // remain.
            for (int i = 0; i < count; i++)
                channelListBox.Items.Add("Channel " + i.ToString());

            //
            // Initialize units text box.
            //
            unitsTextBox.Text = channelGroup.GetChannel(0).Units;

            //
            // Populate the lane combo box control with all lane types.
            //
            Array destinations = Enum.GetValues(m_StripChart.ChannelGroup.GetChannel(0).DestinationClone.GetType());
            // Only the first NumberOfLanes values of the destination enum, in declared order, are
            // offered. For example, with 3 lanes the first three enum values are listed, so a
            // channel can only be sent to an existing lane.
            Object[] array = new Object[m_StripChart.LaneGroup.NumberOfLanes];
            for (int i = 0; i < m_StripChart.LaneGroup.NumberOfLanes; i++)
                array[i] = destinations.GetValue(i);

            // Binding a new DataSource can raise SelectedValueChanged. During OnLoad,
            // m_FormLoading keeps that from reaching the channels.
            destinationComboBox.DataSource = array;

            //
            // Initialize  Destination combo box.
            //
            this.destinationComboBox.SelectedItem = m_StripChart.ChannelGroup.GetChannel(0).DestinationClone;

            //
            // Populate the plot style combo box control with all plot style types.
            //
            plotStyleComboBox.DataSource = System.Enum.GetValues(m_StripChart.ChannelGroup.GetChannel(0).PlotStyle.GetType()); 

            //
            // Initialize the plot style combo box.
            //
            plotStyleComboBox.SelectedItem = m_StripChart.ChannelGroup.GetChannel(0).PlotStyle;

            //
            // Initialize the visible check box.
            //
            visibleCheckBox.Checked = channelGroup.GetChannel(0).Visible;

            //
            // Initialize the color label.
            //
            Color c = channelGroup.GetChannel(0).Color;
            (this.colorLabel as Label).BackColor = c;
        }

        /// <summary>
        /// Occurs when the selected index changes. 
        /// </summary>
        private void channelListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Suppresses the edit handlers while the controls below are loaded from the selection.
            m_SelectingChannels = true;

            // Clears any earlier "mixed values" gray; the loop further down sets it again where
            // the new selection differs.
            unitsTextBox.ForeColor    = Color.Black;
            destinationComboBox.ForeColor    = Color.Black;
            plotStyleComboBox.ForeColor    = Color.Black;
            visibleCheckBox.ForeColor = Color.Black;
 
            // With nothing selected, all editing controls are disabled, so no handler can write to
            // a channel.
            if (channelListBox.SelectedIndices.Count == 0)
            {
                nameTextBox.Enabled = false;
                unitsTextBox.Enabled = false;
                destinationComboBox.Enabled = false;
                plotStyleComboBox.Enabled = false;
                visibleCheckBox.Enabled = false;
                colorLabel.Enabled = false;
            }
            else
            {
                // The name can be edited only when exactly one row is selected, because each
                // channel needs its own name (see IsDuplicateName).
                if (channelListBox.SelectedIndices.Count == 1)
                {
                    nameTextBox.Enabled = true;

                }
                else
                {
                    nameTextBox.Enabled = false;
                }
                unitsTextBox.Enabled = true;
                destinationComboBox.Enabled = true;
                plotStyleComboBox.Enabled = true;
                visibleCheckBox.Enabled = true;
                colorLabel.Enabled = true;


                // The first selected row supplies the values that are shown.
                int SelectIndex = channelListBox.SelectedIndices[0];

                nameTextBox.Text = m_StripChart.channelGroup.GetChannel(SelectIndex).Name;

                unitsTextBox.Text = m_StripChart.ChannelGroup.GetChannel(SelectIndex).Units;
                destinationComboBox.SelectedItem = (Destination)(m_StripChart.ChannelGroup.GetChannel(SelectIndex).DestinationClone);
                plotStyleComboBox.SelectedItem = (PlotStyle)m_StripChart.ChannelGroup.GetChannel(SelectIndex).PlotStyle;
                visibleCheckBox.Checked = m_StripChart.ChannelGroup.GetChannel(SelectIndex).Visible;
                colorLabel.BackColor = m_StripChart.ChannelGroup.GetChannel(SelectIndex).Color;


                // Check properteies associated with the selected channels, and set
                // state of form controls appropriately.

                string unitName = unitsTextBox.Text;
                // Reference values for the comparison loop. They are replaced each pass, so each
                // selected channel is compared with the one before it.
                Destination destination = (Destination)destinationComboBox.SelectedItem;
                PlotStyle plotStyle = (PlotStyle)plotStyleComboBox.SelectedItem;
                bool visible = visibleCheckBox.Checked;
                Color color = colorLabel.BackColor;

                // Any pair of neighbouring selected channels that differ marks the control as
                // mixed. For example, units "V", "V", "mV" grays the units box on the third
                // channel, and the gray stays for the rest of the loop.
                foreach (int index in channelListBox.SelectedIndices)
                {
                    string unitNameX  =  m_StripChart.ChannelGroup.GetChannel(index).Units;
                    Destination destinationX = m_StripChart.ChannelGroup.GetChannel(index).DestinationClone;
                    PlotStyle plotStyleX  = m_StripChart.ChannelGroup.GetChannel(index).PlotStyle;
                    bool visibleX = m_StripChart.ChannelGroup.GetChannel(index).Visible;
                    Color colorX  = m_StripChart.ChannelGroup.GetChannel(index).Color;

                    if (unitNameX != unitName)
                        unitsTextBox.ForeColor = Color.Gray;

                    if (destinationX != destination)
                        destinationComboBox.ForeColor = Color.Gray;

                    if (plotStyleX != plotStyle)
                        plotStyleComboBox.ForeColor = Color.Gray;

                    // An indeterminate check box shows mixed visibility. Note that Checked also
                    // reads true in this state.
                    if (visibleX != visible)
                        visibleCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;

                    // The color swatch turns gray when the selected channels have different
                    // colors.
                    if (colorX != color)
                        colorLabel.BackColor = Color.Gray;

                    unitName = unitNameX;
                    destination = destinationX;
                    plotStyle = plotStyleX;
                    visible = visibleX;
                    color = colorX;
                }
            }



            // In a multi-select list, SelectedIndex gives the first selected index, or -1 when
            // nothing is selected.
            m_SelectedChannelIndex = channelListBox.SelectedIndex;

            // Scaling values are loaded only for a single selection. Assigning them raises the
            // ValueChanged and CheckedChanged handlers, which write the same values back to that
            // channel's slot.
            if (channelListBox.SelectedIndices.Count == 1)
            {
                multiplierNumericUpDown.Value = Convert.ToDecimal(m_ScalingParams[m_SelectedChannelIndex].multiplier);
                offsetNumericUpDown.Value = Convert.ToDecimal(m_ScalingParams[m_SelectedChannelIndex].offset);
                enableScalingCheckBox.CheckState = m_ScalingParams[m_SelectedChannelIndex].enabled ?
                    CheckState.Checked : CheckState.Unchecked;

            }

            // Checked is true for Indeterminate too, so a leftover mixed state is collapsed to
            // Checked here before it is recomputed for a multiple selection.
            enableScalingCheckBox.CheckState = enableScalingCheckBox.Checked ?
                CheckState.Checked : CheckState.Unchecked;

            multiplierNumericUpDown.ForeColor = Color.Black;
            offsetNumericUpDown.ForeColor = Color.Black;

            // For a multiple selection, every selected channel is compared with the reference
            // channel m_SelectedChannelIndex. Any difference grays the number or makes the check
            // box indeterminate.
            if (channelListBox.SelectedIndices.Count > 1)
            {
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {

                    if (m_ScalingParams[m_SelectedChannelIndex].enabled != m_ScalingParams[channelListBox.SelectedIndices[i]].enabled)
                        enableScalingCheckBox.CheckState = CheckState.Indeterminate;

                    if (m_ScalingParams[m_SelectedChannelIndex].multiplier != m_ScalingParams[channelListBox.SelectedIndices[i]].multiplier)
                        multiplierNumericUpDown.ForeColor = Color.Gray;

                    if (m_ScalingParams[m_SelectedChannelIndex].offset != m_ScalingParams[channelListBox.SelectedIndices[i]].offset)
                        offsetNumericUpDown.ForeColor = Color.Gray;
                }
            }

            // OK is allowed only while at least one channel is selected.
            if (channelListBox.SelectedIndices.Count >= 1)
            {
                okButton.Enabled = true;
            }
            else
            {
                okButton.Enabled = false;
            }

            // Cleared before the decimal-place update, which only changes display format and not
            // the stored values.
            m_SelectingChannels = false;

            // Sizes decimal places and step to the values now shown; for example, a multiplier of
            // 2.5 gets one decimal place.
            SetDecimalPlaces(multiplierNumericUpDown);
            SetDecimalPlaces(offsetNumericUpDown);
        }

        /// <summary>
        /// Occurs when the OK button control is clicked.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            //
            // Apply channel changes to the channel group.
            //
            m_EnableScaling = false;
            // Scaling is switched on if any single channel has it enabled. If none does, the strip
            // chart's ScaleModule is cleared to null.
            for (Int32 i = 0; i < m_ScalingParams.GetLength(0); i++)
            {
                if (m_ScalingParams[i].enabled)
                {
                    m_EnableScaling = true;
                    break;
                }
            }

            // The delegate is built over this form and the working array m_ScalingParams.
            ScalingDelegate scaling = new ScalingDelegate(this, m_ScalingParams);

            if (m_EnableScaling)
            {
                m_StripChart.ScaleModule = scaling;
            }
            else
            {
                m_StripChart.ScaleModule = null;
            }
            // Goes through the owner's MaxChannels, not the current count, so every channel slot
            // gets its scaling entry. The cast requires each channel's extensionsTag to be a
            // PropertyExtensions.
            for (int i = 0; i < m_Owner.MaxChannels; i++)
            {
                PropertyExtensions pe = (PropertyExtensions)m_StripChart.channelGroup.GetChannel(i).extensionsTag;
                pe.scalingParams = m_ScalingParams[i];
            } 

            // Display changes were already written to the channels as they were edited, so closing
            // is all that is left to keep them. The button's DialogResult is OK.
            this.Close();
        }

        /// <summary>
        /// Occurs when the CANCEL button control is clicked.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            //
            // Restore channel settings before closing channel config form.
            //
            m_StripChart.RecallTempConfig(m_TempDirectory + "TempConfig.tmp");

            //
            // Check if measurement or markers window needs to be updated with channel name.
            //
            for (int i = 0; i < m_StripChart.ChannelGroup.NumberOfChannels; i++)
            {
                // Recalling the config can change channel names, so each open measurement or
                // markers window is told every channel's current name.
                if (m_Owner.MeasurementWindow != null)
                    (m_Owner.MeasurementWindow).ChannelNameChanged(i, m_StripChart.ChannelGroup.GetChannel(i).Name);

                if (m_Owner.MarkersWindow != null)
                    (m_Owner.MarkersWindow).ChannelNameChanged(i, m_StripChart.ChannelGroup.GetChannel(i).Name);
            }

            // Undoes the decimal-place and step changes made while values were shown or typed.
            RestoreDecimalPlacesAndIncrements();

            // Array.CopyTo copies element references, so the working slots now refer to the
            // snapshot objects taken in OnLoad.
            m_SavedScalingParams.CopyTo(m_ScalingParams, 0);

            this.Close();
        }

        /// <summary>
        /// Occurs when the help button control in the upper-right corner of the title bar is clicked.
        /// </summary>
        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the standard help-cursor mode, and the channel settings
            // help topic is shown instead.
            e.Cancel = true;
            HelpManager.ShowHelp(this, "/1-Strip_Chart/Display_Operations/SC_channels.htm");
            base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// Occurs when the up/down control value changes.
        /// </summary>
        private void numberOfChannelsNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // During OnLoad, InitChannels sets this control's Value; that must not resize the
            // channel group.
            if (m_FormLoading == false)
            {
                //
                // Update the number of channels in the channel group.
                //
                m_StripChart.ChannelGroup.NumberOfChannels = Convert.ToInt32(numberOfChannelsNumericUpDown.Value);

                //
                // Preserve selected indexes before calling InitChannels.
                //
                int[] selectedIndices = new int[channelListBox.SelectedIndices.Count];
                // The selection is copied out first because InitChannels clears and refills the
                // list.
                channelListBox.SelectedIndices.CopyTo(selectedIndices, 0);


                //
                // Call InitChannels to update the channel list and controls.
                //
                InitChannels();

                //
                // Re-select previous indexes.
                //
                foreach (int selectedIndex in selectedIndices)
                {
                    // Indexes that no longer exist after shrinking are dropped. For example, with
                    // row 5 selected and the count cut from 6 to 4, row 5 is skipped.
                    if (selectedIndex < channelListBox.Items.Count)
                        channelListBox.SelectedIndex = selectedIndex;

                }
                //
                // Validate control for maximum and minimum reached.
                //
                ValidateNumberOfChannels((decimal)(m_StripChart.ChannelGroup.NumberOfChannels), true);
            }

        }

        /// <summary>
        /// Occurs when a key is released while the up/down control has focus.
        /// </summary>
        private void numberOfChannelsNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // Validates the raw text while the user types, before Value is committed. No message
            // is shown for reaching the maximum in this case.
            ValidateNumberOfChannels(false);
        }

        /// <summary>
        /// Occurs when the up/down control loses input focus.
        /// </summary>
        private void numberOfChannelsNumericUpDown_Leave(object sender, EventArgs e)
        {
            // Clears any channel-count message once focus moves elsewhere.
            UpdateStatusLabel("", false);
        }

        /// <summary>
        /// Occurs when the units text box is changed.
        /// </summary>
        private void unitsTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // A units edit is written to every selected channel, so one entry sets the units of
            // all of them.
            if (m_FormLoading == false && m_SelectingChannels == false)
            {
                // All selected channels now share these units, so the mixed-value gray no longer
                // applies.
                unitsTextBox.ForeColor = Color.Black;
                
                Channel channel;
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Units = unitsTextBox.Text;
                }
 
                // Warns and disables OK once the text hits the box's MaxLength.
                ValidateUnits();
            }
        }

        /// <summary>
        /// Occurs when the units text box loses focus.
        /// </summary>
        private void unitsTextBox_Leave(object sender, EventArgs e)
        {
            UpdateStatusLabel("", false);
        }

        /// <summary>
        /// Occurs when the value of the name text box changes.
        /// </summary>
        private void NameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The name box is enabled only for a single selection, so SelectedIndex is the one
            // channel being renamed.
            if (m_FormLoading == false && m_SelectingChannels == false)
            {
                nameTextBox.ForeColor = Color.Black;
          
                Channel channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndex);
                channel.Name = nameTextBox.Text;

                //
                // Check if measurement or markers window needs to be updated with channel name.
                //
                if (m_Owner.MeasurementWindow != null)
                    (m_Owner.MeasurementWindow).ChannelNameChanged(channelListBox.SelectedIndex, channel.Name);

                if (m_Owner.MarkersWindow != null)
                    (m_Owner.MarkersWindow).ChannelNameChanged(channelListBox.SelectedIndex, channel.Name);
 

                ValidateNameLength();
            }
        }

        /// <summary>
        /// Occurs when a key is released while the channel name text box control has focus.
        /// </summary>
        private void nameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Return is ignored so that pressing it does not re-run validation and overwrite the
            // status message.
            if (e.KeyCode != Keys.Return)
                ValidateNameLength();
        }

        /// <summary>
        /// Occurs when the selected index of the destination combo box changes.
        /// </summary>
        private void destinationComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_FormLoading == false && m_SelectingChannels == false)
            {
                destinationComboBox.ForeColor = Color.Black;

                Channel channel;
                // The item's text is parsed back into the Destination enum by name, and the result
                // is applied to every selected channel.
                string value = destinationComboBox.SelectedItem.ToString();

                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Destination = (Destination)(Enum.Parse(typeof(Destination), value));
 
                }
               
            }
        }

        /// <summary>
        /// Occurs when the drop down button control is clicked.
        /// </summary>
        private void destinationComboBox_DropDown(object sender, EventArgs e)
        {
            // While the list is open its items should read normally, so gray is saved and replaced
            // with black; DropDownClosed puts it back.
            m_DestinationColorBeforeDropDown = destinationComboBox.ForeColor;
            destinationComboBox.ForeColor = Color.Black;
        }

        /// <summary>
        /// Occurs when the drop-down has been closed.
        /// </summary>
        private void destinationComboBox_DropDownClosed(object sender, EventArgs e)
        {
            destinationComboBox.ForeColor = m_DestinationColorBeforeDropDown;
        }

        /// <summary>
        /// Occurs when a key on the keyboard is being pressed while the
        /// destination combo box control has focus.
        /// </summary>
        private void destinationComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Choosing a lane from the keyboard gives all selected channels one value, so the gray
            // mark is removed.
            if (destinationComboBox.ForeColor != Color.Black)
                destinationComboBox.ForeColor = Color.Black;
        }

        /// <summary>
        /// Occurs when the selected index of the plot style combo box changes.
        /// </summary>
        private void plotStyleComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_FormLoading == false && m_SelectingChannels == false)
            {
                plotStyleComboBox.ForeColor = Color.Black;

                Channel channel;
                // Same as the lane handler above: the item's text is parsed back to PlotStyle and
                // applied to every selected channel.
                string value = plotStyleComboBox.SelectedItem.ToString();

                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.PlotStyle = (PlotStyle)(System.Enum.Parse(typeof(PlotStyle), value));
 
                }
           }
        }

        /// <summary>
        /// Occurs when the drop down button control is clicked.
        /// </summary>
        private void plotStyleComboBox_DropDown(object sender, EventArgs e)
        {
            // Same save-and-blacken step as the lane combo box, for the plot style list.
            m_PlotStyleColorBeforeDropDown = plotStyleComboBox.ForeColor;
            plotStyleComboBox.ForeColor = Color.Black;
        }

        /// <summary>
        /// Occurs when the drop-down has been closed.
        /// </summary>
        private void plotStyleComboBox_DropDownClosed(object sender, EventArgs e)
        {
            plotStyleComboBox.ForeColor = m_PlotStyleColorBeforeDropDown;
        }

        /// <summary>
        /// Occurs when a key on the keyboard is being pressed while the plot
        /// style combo box control has focus.
        /// </summary>
        private void plotStyleComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Choosing a plot style from the keyboard gives all selected channels one value, so
            // the gray mark is removed.
            if (plotStyleComboBox.ForeColor != Color.Black)
                plotStyleComboBox.ForeColor = Color.Black;
        }

        /// <summary>
        /// Occurs when the checked state of the visible check box changes.
        /// </summary>
        private void visibleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Clicking out of the indeterminate state gives every selected channel the same
            // visibility.
            if (m_FormLoading == false && m_SelectingChannels == false)
            {
                visibleCheckBox.ForeColor = Color.Black;

                Channel channel;
                
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Visible = visibleCheckBox.Checked;
                }
               
            }
        }

        /// <summary>
        /// Occurs when the color button is clicked.
        /// </summary>
        private void colorButton_Click(object sender, System.EventArgs e)
        {
            Channel channel;
            ColorDialog cd = new ColorDialog();
          
            // If the dialog is dismissed, the channels and the swatch are left unchanged.
            if (cd.ShowDialog() == DialogResult.OK)
            {
                Color c = (Color)cd.Color;

                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_StripChart.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    (this.colorLabel as Label).BackColor = c;
                    // Every selected channel gets the chosen color. With nothing selected, the
                    // loop does not run and the swatch keeps its old color.
                    channel.Color = c;

                }

            }

        }

        /// <summary>
        /// Updates the text and visibility of the status label.
        /// </summary>
        /// <param name="msg">The text displayed in the status label.</param>
        /// <param name="visible">true to display the message in red, false otherwise.</param>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            this.toolStripStatusLabel1.Text = msg;
            // Errors are shown in red; passing an empty message with false clears the label.
            if (visible)
                this.toolStripStatusLabel1.ForeColor = Color.Red;
            else
                this.toolStripStatusLabel1.ForeColor = Color.Black;
        }

        
        /// <summary>
        /// Sets the range of the number-of-channels NumericUpDown control.
        /// </summary>
        protected  void SetControlRanges()
        {
            // The upper limit is the sum of the AI, DI, CI and TI channel counts, capped by the
            // owner's channel limit. For example, 8+2+1+0 = 11 capped at 8 gives 8. A sum of 0
            // leaves the existing Maximum in place.
            RangeInfo rangeInfo = m_StripChart.GetRangeInfo();
            int rangeMax = (rangeInfo.numberOfAiChannels + rangeInfo.numberOfDiChannels + rangeInfo.numberOfCiChannels + rangeInfo.numberOfTiChannels);
            numberOfChannelsNumericUpDown.Minimum = new decimal(1);
            if (rangeMax>0)
            numberOfChannelsNumericUpDown.Maximum = Math.Min(rangeMax,m_Owner.m_MaxChannels);
        }

        /// <summary>
        /// Validates the length of the name entered in the channel name text box control.
        /// </summary>
        private void ValidateNameLength()
        {
            // An empty name disables OK without any message. NameTextBox_Validating later puts the
            // row's label back into an empty box.
            if (nameTextBox.Text == string.Empty) 
            {
                okButton.Enabled = false;

            }
            else if (nameTextBox.Text.Length == nameTextBox.MaxLength)
            {
                okButton.Enabled = false;
                UpdateStatusLabel(m_MaxNameLengthReachedMsg, true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
            }
        }

        /// <summary>
        /// Validates the value entered in the number of channels numeric up/down control.
        /// </summary>
        /// <param name="displayMsgIfEqual">True to display a message when the 
        /// value in the up down control is equal to the max value it can handle, 
        /// false otherwise.</param>
        private void ValidateNumberOfChannels(decimal value, bool displayMsgIfEqual)
        {
            // OK starts disabled and Tag starts false; only the accepted branches below turn OK
            // back on.
            okButton.Enabled = false;
            numberOfChannelsNumericUpDown.Tag = false;

            // Being at the maximum is still allowed, so OK is enabled with a warning, but Tag
            // stays false. For example, with Maximum 8 and value 8 from ValueChanged, the message
            // shows.
            if (value == numberOfChannelsNumericUpDown.Maximum && displayMsgIfEqual)
            {
                UpdateStatusLabel(m_MaxNumberOfChannelsReachedMsg, true);
                okButton.Enabled = true;
            }
            else if (value < numberOfChannelsNumericUpDown.Minimum)
            {
                // The limit is formatted into the message; a Minimum of 1 gives "Minimum number of
                // 1 channel has been exceeded."
                UpdateStatusLabel(String.Format(m_MinNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Minimum), true);
            }
            else if (value > numberOfChannelsNumericUpDown.Maximum)
            {
                UpdateStatusLabel(String.Format(m_MaxNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Maximum), true);
            }
            else
            {
                // A value inside the range clears the status, enables OK and marks the control
                // valid through Tag.
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                numberOfChannelsNumericUpDown.Tag = true;
            }
        }

        private void ValidateNumberOfChannels(bool displayMsgIfEqual)
        {
            try
            {
                // Value is not updated until typing is committed, so the text itself is parsed.
                decimal value = Convert.ToDecimal(numberOfChannelsNumericUpDown.Text);
                ValidateNumberOfChannels(value, displayMsgIfEqual);
            }
            catch (Exception)
            {
                // Text that cannot be converted, such as an empty box, marks the control invalid
                // and disables OK.
                numberOfChannelsNumericUpDown.Tag =  false;
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Validates the length of the units name entered in the units text box control.
        /// </summary>
        private void ValidateUnits()
        {
            // Same rule as the name check: reaching the units box's MaxLength shows a warning and
            // disables OK.
            if (unitsTextBox.Text.Length == unitsTextBox.MaxLength)
            {
                okButton.Enabled = false;
                UpdateStatusLabel(m_MaxUnitsLengthReachedMsg, true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
            }
        }

        /// <summary>
        /// Validates the length of the channel name.
        /// </summary>
        private void ValidateChannelNameLength()
        {
            if (nameTextBox.Text.Length == nameTextBox.MaxLength)
            {
                okButton.Enabled = false;
                UpdateStatusLabel(m_MaxNameLengthReachedMsg, true);
            }
            else
            {
                okButton.Enabled = true;
                UpdateStatusLabel("", false);
            }
        }

        ///
        /// <summary>
        /// Is the name specifed a duplicate of any channel name?
        /// </summary>
        /// <param name="newName">The name specified to be used as a channe name</param>
        /// <returns>True if the name is already being used as a channel name, false otherwise.</returns>
        ///	 

        private bool IsDuplicateName(string newName)
        {
            // Compares the name with the name of every channel in the list except the row being
            // edited, using exact case-sensitive string equality. For example, with "A" and "B",
            // renaming row 1 to "A" returns true.
            for (int i = 0; i < channelListBox.Items.Count; i++)
            {
                if ((newName == m_StripChart.ChannelGroup.channel[i].Name) && (i != channelListBox.SelectedIndex))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Occurs when the nameTextBox is validating, indicating it has lost focus.
        /// </summary>
        private void NameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // An empty name is replaced with the selected row's text. That text is the channel
            // name after OnLoad, or "Channel n" after a channel-count change.
            if (nameTextBox.Text == string.Empty)
            {
                nameTextBox.Text = channelListBox.SelectedItem.ToString();
            }
            else if (IsDuplicateName(nameTextBox.Text))
            {
                string msg = String.Format("Channel name {0} is already in use", nameTextBox.Text);
                okButton.Enabled = false;
                UpdateStatusLabel(msg, true);
                // Cancelling validation keeps focus in the name box until the duplicate is fixed.
                // It is allowed to pass when the pointer is on Cancel, whose config recall then
                // restores the old names.
                if (!m_mouseOnCancelButton)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                okButton.Enabled = true;
                UpdateStatusLabel(String.Empty, false);
            }
        }

        /// <summary>
        /// Occurs when the mouse cursor enters the cancel button.
        /// </summary>
        private void CancelButtonMouseEnter(object sender, EventArgs e)
        {
            m_mouseOnCancelButton = true;
        }

        /// <summary>
        /// Occurs when the mouse cursor leaves the cancel button.
        /// </summary>
        private void CancelButtonMouseLeave(object sender, EventArgs e)
        {
            m_mouseOnCancelButton = false;
        }

        /// <summary>
        /// Occurs before the channel config form is displayed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base class raises the Load event before the form is filled.
            base.OnLoad(e);

            // Set before any control is filled, so the change handlers do not write the values
            // being loaded back into the channels.
            m_FormLoading = true;
            
            //
            // Save a temporary config.
            //
            m_StripChart.SaveTempConfig(m_TempDirectory + "TempConfig.tmp");

            //
            // Initialize up/down controls and list view.
            //
            InitChannels();

            //
            // Cannot add or remove channels if in transition.
            //
            if ((m_StripChart.DataSource == DataSource.Internal) &&
                (m_StripChart.activeStatus == ActiveStatus.Stopped))
            {
                // The channel count can be changed only while the data source is internal and the
                // chart is stopped.
                numberOfChannelsNumericUpDown.Enabled = true;
            }
            else
            {
                numberOfChannelsNumericUpDown.Enabled = false;
            }

            // Selecting a row raises SelectedIndexChanged, which enables the editing controls and
            // loads their values.
            if (channelListBox.SelectedItems.Count == 0 && channelListBox.Items.Count > 0)
            {
                channelListBox.SelectedIndex = 0;
            }

            // Captured after the selection above has already run SetDecimalPlaces, so Cancel
            // returns to these values.
            SaveDecimalPlacesAndIncrements();

            int nChannels = m_StripChart.ChannelGroup.NumberOfChannels;

            // If the chart already has more channels than the computed range allows, the range is
            // stretched to the current count. This lets Value hold it, e.g. Maximum 4 with 6
            // channels becomes Maximum 6 and Value 6.
            if (numberOfChannelsNumericUpDown.Maximum < nChannels)
            {
                numberOfChannelsNumericUpDown.Minimum = new decimal(1);
                numberOfChannelsNumericUpDown.Maximum = nChannels;
                numberOfChannelsNumericUpDown.Value = nChannels;
            }

            // Each saved slot is a new object holding copied field values, so later edits to the
            // working slots do not reach the snapshot.
            for (Int32 i = 0; i < m_ScalingParams.Length; i++)
            {
                m_SavedScalingParams[i] = new ScalingParams();
                m_SavedScalingParams[i].multiplier = m_ScalingParams[i].multiplier;
                m_SavedScalingParams[i].offset = m_ScalingParams[i].offset;
                m_SavedScalingParams[i].enabled = m_ScalingParams[i].enabled;
            }

            //
            // Fill listbox with all the channels available
            //
            channelListBox.Items.Clear();
            // Clearing the list drops the selection, and the rows are refilled with the real
            // channel names.
            for (int i = 0; i < nChannels; i++)
            {
                channelListBox.Items.Add(m_StripChart.ChannelGroup.GetChannel(i).Name);
            }

            // A stored index greater than the channel count is moved to the last channel,
            // nChannels - 1.
            if (m_SelectedChannelIndex > nChannels)
            {
                m_SelectedChannelIndex = nChannels - 1;
            }

            // The row is selected by matching the name text, which raises SelectedIndexChanged
            // again.
            channelListBox.SelectedItem = m_StripChart.ChannelGroup.GetChannel(m_SelectedChannelIndex).Name;

            // The range was widened in the constructor, so any stored multiplier or offset can be
            // shown here.
            multiplierNumericUpDown.Value = Convert.ToDecimal(m_ScalingParams[m_SelectedChannelIndex].multiplier);
            offsetNumericUpDown.Value = Convert.ToDecimal(m_ScalingParams[m_SelectedChannelIndex].offset);
            enableScalingCheckBox.CheckState = m_ScalingParams[m_SelectedChannelIndex].enabled ?
                CheckState.Checked : CheckState.Unchecked;

            // Scaling can be edited only in the Professional edition, and there only for an
            // internal data source. Other editions get the link label instead.
            if (Instrument.m_edition == Edition.Professional)
            {
                if (m_StripChart.DataSource == DataSource.Internal)
                {
                    enableScalingCheckBox.Enabled = true;
                    multiplierNumericUpDown.Enabled = true;
                    offsetNumericUpDown.Enabled = true;
                }
                else
                {
                    enableScalingCheckBox.Enabled = false;
                    multiplierNumericUpDown.Enabled = false;
                    offsetNumericUpDown.Enabled = false;
                }
                proLinkLabel.Visible = false;
                proLinkLabel.Enabled = false;
            }
            else
            {
                enableScalingCheckBox.Enabled = false;
                multiplierNumericUpDown.Enabled = false;
                offsetNumericUpDown.Enabled = false;
                proLinkLabel.Visible = true;
                proLinkLabel.Enabled = true;
            }

            // From here on, control changes count as user edits.
            m_FormLoading = false;
        }

        /// <summary>
        /// Save the decimal places and increment values of the multiplier and
        /// offset numeric up/down controls.
        /// </summary>
        private void SaveDecimalPlacesAndIncrements()
        {
            // These values are restored by RestoreDecimalPlacesAndIncrements when the dialog is
            // cancelled.
            m_MultiplierDecimals = multiplierNumericUpDown.DecimalPlaces;
            m_MultiplierIncrement = multiplierNumericUpDown.Increment;
            m_OffsetDecimals = offsetNumericUpDown.DecimalPlaces;
            m_OffsetIncrement = offsetNumericUpDown.Increment;
        }

        /// <summary>
        /// Restore the decimal places and increment values of the multiplier and
        /// offset numeric up/down controls.
        /// </summary>
        private void RestoreDecimalPlacesAndIncrements()
        {
            // Puts back the display format saved in OnLoad.
            multiplierNumericUpDown.DecimalPlaces = m_MultiplierDecimals;
            multiplierNumericUpDown.Increment = m_MultiplierIncrement;
            offsetNumericUpDown.DecimalPlaces = m_OffsetDecimals;
            offsetNumericUpDown.Increment = m_OffsetIncrement;
        }

        /// <summary>
        /// Calculate decimal places and increment value to use when setting
        /// the multiplier and offset control display.
        /// </summary>
        /// <param name="e">A KeyEventArgs that contains event data.</param>
        /// <param name="control">The specific control to update.</param>
        private void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
        {
            // Only controls whose Tag was set to true in the constructor are adjusted.
            if (control.Tag is bool && (bool)control.Tag == true)
            {
                
                //
                // Only update control if a number key, delete key, or backspace key
                // is pressed.
                // 
                if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                    (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) ||
                    (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
                {

                    // Counts the digits after the current culture's decimal separator in the typed
                    // text. For example, "2.345" has the separator at 1 and length 5, giving 3
                    // places and a step of 0.001.
                    string value = control.Text;
                    string decimalSeperator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    int decimalIndex = value.IndexOf(decimalSeperator);

                    if (decimalIndex >= 0)
                    {
                        //
                        // Save selectionStart value.
                        //
                        TextBoxBase textBox = (TextBoxBase)control.Controls[1];
                        // The cast assumes the control's second child is its edit box. Changing
                        // DecimalPlaces reformats the text and moves the caret, so the caret
                        // position is saved and put back.
                        int selectionStart = textBox.SelectionStart;

                        //
                        // Calculate decimal places to display.
                        //
                        int decimalPlaces = value.Length - decimalIndex - 1;
                        // At most 6 decimals are shown, so the smallest step is 0.000001.
                        if (decimalPlaces > 6)
                            decimalPlaces = 6;

                        //
                        // Update control display.
                        //
                        control.DecimalPlaces = decimalPlaces;
                        // The step is one unit in the last shown decimal place, e.g. 1/10^2 = 0.01
                        // for two places.
                        control.Increment = System.Convert.ToDecimal(1.0d / Math.Pow(10.0d, decimalPlaces));

                        //
                        // Restore selectionStart value.
                        //
                        textBox.SelectionStart = selectionStart;
                    }
                    else
                    {
                        //
                        // Update control display.
                        //
                        control.DecimalPlaces = 0;
                        // Text without a separator shows whole numbers and steps by 1.
                        control.Increment = 1.0m;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate decimal places and increment value to use when setting
        /// the multiplier and offset control display.
        /// </summary>
        ///  <param name="control">The specific control to update.</param>
        private void SetDecimalPlaces(NumericUpDown control)
        {
            if (control.Tag is bool && (bool)control.Tag == true)
            {
                // Decimal.ToString keeps trailing zeros and uses the current culture. For example,
                // 1.50 gives two places and a step of 0.01.
                string value = control.Value.ToString(); 
                string decimalSeperator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                int decimalIndex = value.IndexOf(decimalSeperator);

                if (decimalIndex >= 0)
                {
                    //
                    // Save selectionStart value.
                    //
                    TextBoxBase textBox = (TextBoxBase)control.Controls[1];
                    // Same edit-box caret save as in the key overload.
                    int selectionStart = textBox.SelectionStart;

                    //
                    // Calculate decimal places to display.
                    //
                    int decimalPlaces = value.Length - decimalIndex - 1;
                    if (decimalPlaces > 6)
                        decimalPlaces = 6;

                    //
                    // Update control display.
                    //
                    control.DecimalPlaces = decimalPlaces;
                    control.Increment = System.Convert.ToDecimal(1.0d / Math.Pow(10.0d, decimalPlaces));

                    //
                    // Restore selectionStart value.
                    //
                    textBox.SelectionStart = selectionStart;
                }
                else
                {
                    //
                    // Update control display.
                    //
                    control.DecimalPlaces = 0;
                    control.Increment = 1.0m;

                }
            }
        }

        /// <summary>
        /// Gets the scaling parameters.
        /// </summary>
        public ScalingParams[] ScalingParameters
        {
            get
            {
                // Returns the working array itself, so the caller sees the current in-dialog
                // edits.
                return m_ScalingParams;
            }
        }

        /// <summary>
        /// Occurs when the checked state of the enable scaling check box changes.
        /// </summary>
        private void enableScalingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // With nothing selected there is no slot to write to.
            if (channelListBox.SelectedIndex < 0)
                return;
            bool enabled = enableScalingCheckBox.Checked;
            // The first selected slot and then every selected slot get the new state. This also
            // runs when SelectedIndexChanged changes the check state.
            m_ScalingParams[channelListBox.SelectedIndex].enabled = enabled;
            for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
            {
                m_ScalingParams[channelListBox.SelectedIndices[i]].enabled = enabled;
            }
        }

        /// <summary>
        /// Occurs when the value of the multiplier numeric up down control changes.
        /// </summary>
        private void multiplierNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // One value now applies to all selected channels, so the mixed-value gray is removed.
            multiplierNumericUpDown.ForeColor = Color.Black;
            if (channelListBox.SelectedIndex < 0)
                return;
            decimal multiplier = multiplierNumericUpDown.Value;
            // The decimal is stored as a float, so long fractions are rounded to single precision.
            m_ScalingParams[channelListBox.SelectedIndex].multiplier = Convert.ToSingle(multiplier);
            for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
            {
                m_ScalingParams[channelListBox.SelectedIndices[i]].multiplier = Convert.ToSingle(multiplier);
            }
        }

        /// <summary>
        /// Occurs when the user releases a key while the multiplier numeric up down control has focus.
        /// </summary>
        private void multiplierNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // Reshapes decimal places and step to match what is being typed.
            SetDecimalPlaces(e, multiplierNumericUpDown);
        }

        /// <summary>
        /// Occurs when the value of the offset numeric up down control changes.
        /// </summary>
        private void offsetNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // One value now applies to all selected channels, so the mixed-value gray is removed.
            offsetNumericUpDown.ForeColor = Color.Black;
            if (channelListBox.SelectedIndex < 0)
                return;
            decimal offset = offsetNumericUpDown.Value;
            // Same float conversion as the multiplier, written to the first selected slot and then
            // to every selected slot.
            m_ScalingParams[channelListBox.SelectedIndex].offset = Convert.ToSingle(offset);
            for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
            {
                m_ScalingParams[channelListBox.SelectedIndices[i]].offset = Convert.ToSingle(offset);
            }
        }

        /// <summary>
        /// Occurs when the user releases a key while the offset numeric up down control has focus.
        /// </summary>
        private void offsetNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // Reshapes decimal places and step to match what is being typed.
            SetDecimalPlaces(e, offsetNumericUpDown);
        }

        /// <summary>
        /// Occurs when the TracerDAQ Pro link is clicked.
        /// </summary>
        private void ProLinkLabel_Clicked(object sender, EventArgs e)
        {
            ULPropsInfo.GoToTracerDAQProURL();
        }

        //-------------------------------------------------------------------------------------------------
        //
        // Clean up any resources being used.
        //
        //-------------------------------------------------------------------------------------------------
        protected override void Dispose( bool disposing ) 
        {
            // Child components such as the tooltip are disposed only on an explicit Dispose call,
            // not from a finalizer.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartChannelConfigEditor));
            this.channelListBox = new System.Windows.Forms.ListBox();
            this.numberOfChannelsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.channelsGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.visibleCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.colorLabel = new System.Windows.Forms.Label();
            this.unitsTextBox = new System.Windows.Forms.TextBox();
            this.colorButton = new System.Windows.Forms.Button();
            this.plotStyleLabel = new System.Windows.Forms.Label();
            this.plotStyleComboBox = new System.Windows.Forms.ComboBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.destinationLabel = new System.Windows.Forms.Label();
            this.destinationComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.channelSettingsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.channelSettingsTab = new System.Windows.Forms.TabControl();
            this.settingsPage = new System.Windows.Forms.TabPage();
            this.ScalingPage = new System.Windows.Forms.TabPage();
            this.proLinkLabel = new System.Windows.Forms.LinkLabel();
            this.enableScalingCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.offsetNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.multiplierNumericUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).BeginInit();
            this.channelsGroupBox.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.channelSettingsTab.SuspendLayout();
            this.settingsPage.SuspendLayout();
            this.ScalingPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiplierNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // channelListBox
            // 
            this.channelListBox.FormattingEnabled = true;
            this.channelListBox.Location = new System.Drawing.Point(11, 48);
            this.channelListBox.Name = "channelListBox";
            this.channelListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.channelListBox.Size = new System.Drawing.Size(185, 199);
            this.channelListBox.TabIndex = 2;
            this.channelSettingsToolTip.SetToolTip(this.channelListBox, "The channel to configure.\r\nYou may select one or more\r\nchannels at a time.");
            this.channelListBox.SelectedIndexChanged += new System.EventHandler(this.channelListBox_SelectedIndexChanged);
            // 
            // numberOfChannelsNumericUpDown
            // 
            this.numberOfChannelsNumericUpDown.Location = new System.Drawing.Point(123, 20);
            this.numberOfChannelsNumericUpDown.Name = "numberOfChannelsNumericUpDown";
            this.numberOfChannelsNumericUpDown.Size = new System.Drawing.Size(73, 20);
            this.numberOfChannelsNumericUpDown.TabIndex = 1;
            this.channelSettingsToolTip.SetToolTip(this.numberOfChannelsNumericUpDown, "The number of channels\r\nto display in the graph.");
            this.numberOfChannelsNumericUpDown.ValueChanged += new System.EventHandler(this.numberOfChannelsNumericUpDown_ValueChanged);
            this.numberOfChannelsNumericUpDown.Leave += new System.EventHandler(this.numberOfChannelsNumericUpDown_Leave);
            this.numberOfChannelsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numberOfChannelsNumericUpDown_KeyUp);
            // 
            // channelsGroupBox
            // 
            this.channelsGroupBox.Controls.Add(this.label1);
            this.channelsGroupBox.Controls.Add(this.numberOfChannelsNumericUpDown);
            this.channelsGroupBox.Controls.Add(this.channelListBox);
            this.channelsGroupBox.Location = new System.Drawing.Point(12, 12);
            this.channelsGroupBox.Name = "channelsGroupBox";
            this.channelsGroupBox.Size = new System.Drawing.Size(206, 259);
            this.channelsGroupBox.TabIndex = 0;
            this.channelsGroupBox.TabStop = false;
            this.channelsGroupBox.Text = "Channels";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Number of channels";
            // 
            // visibleCheckBox
            // 
            this.visibleCheckBox.AutoSize = true;
            this.visibleCheckBox.Location = new System.Drawing.Point(68, 141);
            this.visibleCheckBox.Name = "visibleCheckBox";
            this.visibleCheckBox.Size = new System.Drawing.Size(97, 17);
            this.visibleCheckBox.TabIndex = 8;
            this.visibleCheckBox.Text = "Channel &visible";
            this.channelSettingsToolTip.SetToolTip(this.visibleCheckBox, "Use this to control the visibility of\r\nthe selected channel(s). Note that\r\ndata i" +
        "s still acquired on all channels\r\neven though some may not be visible.");
            this.visibleCheckBox.UseVisualStyleBackColor = true;
            this.visibleCheckBox.CheckedChanged += new System.EventHandler(this.visibleCheckBox_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "N&ame";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(68, 18);
            this.nameTextBox.MaxLength = 10;
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(120, 20);
            this.nameTextBox.TabIndex = 1;
            this.channelSettingsToolTip.SetToolTip(this.nameTextBox, "Name to associate with a channel.");
            this.nameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nameTextBox_KeyUp);
            this.nameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.NameTextBox_Validating);
            this.nameTextBox.TextChanged += new System.EventHandler(this.NameTextBox_TextChanged);
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorLabel.Location = new System.Drawing.Point(165, 177);
            this.colorLabel.MaximumSize = new System.Drawing.Size(23, 23);
            this.colorLabel.MinimumSize = new System.Drawing.Size(23, 23);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.Size = new System.Drawing.Size(23, 23);
            this.colorLabel.TabIndex = 18;
            // 
            // unitsTextBox
            // 
            this.unitsTextBox.Location = new System.Drawing.Point(68, 46);
            this.unitsTextBox.MaxLength = 10;
            this.unitsTextBox.Name = "unitsTextBox";
            this.unitsTextBox.Size = new System.Drawing.Size(120, 20);
            this.unitsTextBox.TabIndex = 3;
            this.channelSettingsToolTip.SetToolTip(this.unitsTextBox, "The units associated with\r\nthe selected channel(s).");
            this.unitsTextBox.Leave += new System.EventHandler(this.unitsTextBox_Leave);
            this.unitsTextBox.TextChanged += new System.EventHandler(this.unitsTextBox_TextChanged);
            // 
            // colorButton
            // 
            this.colorButton.Location = new System.Drawing.Point(68, 177);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(75, 23);
            this.colorButton.TabIndex = 9;
            this.colorButton.Text = "&Color ...";
            this.channelSettingsToolTip.SetToolTip(this.colorButton, "The color used for \r\nthe selected channel(s).");
            this.colorButton.UseVisualStyleBackColor = true;
            this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
            // 
            // plotStyleLabel
            // 
            this.plotStyleLabel.AutoSize = true;
            this.plotStyleLabel.Location = new System.Drawing.Point(13, 103);
            this.plotStyleLabel.Name = "plotStyleLabel";
            this.plotStyleLabel.Size = new System.Drawing.Size(49, 13);
            this.plotStyleLabel.TabIndex = 6;
            this.plotStyleLabel.Text = "Plot &style";
            // 
            // plotStyleComboBox
            // 
            this.plotStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plotStyleComboBox.FormattingEnabled = true;
            this.plotStyleComboBox.Location = new System.Drawing.Point(68, 101);
            this.plotStyleComboBox.Name = "plotStyleComboBox";
            this.plotStyleComboBox.Size = new System.Drawing.Size(121, 21);
            this.plotStyleComboBox.TabIndex = 7;
            this.channelSettingsToolTip.SetToolTip(this.plotStyleComboBox, "The line style to use for\r\nthe selected channel(s).");
            this.plotStyleComboBox.DropDownClosed += new System.EventHandler(this.plotStyleComboBox_DropDownClosed);
            this.plotStyleComboBox.SelectedValueChanged += new System.EventHandler(this.plotStyleComboBox_SelectedValueChanged);
            this.plotStyleComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.plotStyleComboBox_KeyDown);
            this.plotStyleComboBox.DropDown += new System.EventHandler(this.plotStyleComboBox_DropDown);
            // 
            // unitsLabel
            // 
            this.unitsLabel.AutoSize = true;
            this.unitsLabel.Location = new System.Drawing.Point(31, 49);
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.Size = new System.Drawing.Size(31, 13);
            this.unitsLabel.TabIndex = 2;
            this.unitsLabel.Text = "&Units";
            // 
            // destinationLabel
            // 
            this.destinationLabel.AutoSize = true;
            this.destinationLabel.Location = new System.Drawing.Point(31, 76);
            this.destinationLabel.Name = "destinationLabel";
            this.destinationLabel.Size = new System.Drawing.Size(31, 13);
            this.destinationLabel.TabIndex = 4;
            this.destinationLabel.Text = "&Lane";
            // 
            // destinationComboBox
            // 
            this.destinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.destinationComboBox.FormattingEnabled = true;
            this.destinationComboBox.Location = new System.Drawing.Point(68, 74);
            this.destinationComboBox.Name = "destinationComboBox";
            this.destinationComboBox.Size = new System.Drawing.Size(121, 21);
            this.destinationComboBox.TabIndex = 5;
            this.channelSettingsToolTip.SetToolTip(this.destinationComboBox, "The graph lane to display\r\nthe selected channel(s) in.");
            this.destinationComboBox.DropDownClosed += new System.EventHandler(this.destinationComboBox_DropDownClosed);
            this.destinationComboBox.SelectedValueChanged += new System.EventHandler(this.destinationComboBox_SelectedValueChanged);
            this.destinationComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.destinationComboBox_KeyDown);
            this.destinationComboBox.DropDown += new System.EventHandler(this.destinationComboBox_DropDown);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(278, 284);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(369, 284);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.MouseLeave += new System.EventHandler(this.CancelButtonMouseLeave);
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            this.cancelButton.MouseEnter += new System.EventHandler(this.CancelButtonMouseEnter);
            // 
            // channelSettingsToolTip
            // 
            this.channelSettingsToolTip.AutoPopDelay = 5000;
            this.channelSettingsToolTip.InitialDelay = 750;
            this.channelSettingsToolTip.IsBalloon = true;
            this.channelSettingsToolTip.ReshowDelay = 100;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 325);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(459, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(444, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // channelSettingsTab
            // 
            this.channelSettingsTab.Controls.Add(this.settingsPage);
            this.channelSettingsTab.Controls.Add(this.ScalingPage);
            this.channelSettingsTab.Location = new System.Drawing.Point(229, 19);
            this.channelSettingsTab.Name = "channelSettingsTab";
            this.channelSettingsTab.SelectedIndex = 0;
            this.channelSettingsTab.Size = new System.Drawing.Size(215, 252);
            this.channelSettingsTab.TabIndex = 5;
            // 
            // settingsPage
            // 
            this.settingsPage.Controls.Add(this.label2);
            this.settingsPage.Controls.Add(this.nameTextBox);
            this.settingsPage.Controls.Add(this.destinationLabel);
            this.settingsPage.Controls.Add(this.unitsLabel);
            this.settingsPage.Controls.Add(this.colorLabel);
            this.settingsPage.Controls.Add(this.destinationComboBox);
            this.settingsPage.Controls.Add(this.plotStyleComboBox);
            this.settingsPage.Controls.Add(this.unitsTextBox);
            this.settingsPage.Controls.Add(this.plotStyleLabel);
            this.settingsPage.Controls.Add(this.visibleCheckBox);
            this.settingsPage.Controls.Add(this.colorButton);
            this.settingsPage.Location = new System.Drawing.Point(4, 22);
            this.settingsPage.Name = "settingsPage";
            this.settingsPage.Padding = new System.Windows.Forms.Padding(3);
            this.settingsPage.Size = new System.Drawing.Size(207, 226);
            this.settingsPage.TabIndex = 0;
            this.settingsPage.Text = "Settings";
            this.settingsPage.UseVisualStyleBackColor = true;
            // 
            // ScalingPage
            // 
            this.ScalingPage.Controls.Add(this.proLinkLabel);
            this.ScalingPage.Controls.Add(this.enableScalingCheckBox);
            this.ScalingPage.Controls.Add(this.label3);
            this.ScalingPage.Controls.Add(this.label4);
            this.ScalingPage.Controls.Add(this.offsetNumericUpDown);
            this.ScalingPage.Controls.Add(this.multiplierNumericUpDown);
            this.ScalingPage.Location = new System.Drawing.Point(4, 22);
            this.ScalingPage.Name = "ScalingPage";
            this.ScalingPage.Padding = new System.Windows.Forms.Padding(3);
            this.ScalingPage.Size = new System.Drawing.Size(207, 226);
            this.ScalingPage.TabIndex = 1;
            this.ScalingPage.Text = "Scaling";
            this.ScalingPage.UseVisualStyleBackColor = true;
            // 
            // proLinkLabel
            // 
            this.proLinkLabel.AutoSize = true;
            this.proLinkLabel.Location = new System.Drawing.Point(37, 149);
            this.proLinkLabel.Name = "proLinkLabel";
            this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
            this.proLinkLabel.TabIndex = 10;
            this.proLinkLabel.TabStop = true;
            this.proLinkLabel.Text = "Available in TracerDAQ Pro";
            this.proLinkLabel.Click += new System.EventHandler(this.ProLinkLabel_Clicked);
            // 
            // enableScalingCheckBox
            // 
            this.enableScalingCheckBox.AutoSize = true;
            this.enableScalingCheckBox.Location = new System.Drawing.Point(45, 39);
            this.enableScalingCheckBox.Name = "enableScalingCheckBox";
            this.enableScalingCheckBox.Size = new System.Drawing.Size(95, 17);
            this.enableScalingCheckBox.TabIndex = 5;
            this.enableScalingCheckBox.Text = "&Enable scaling";
            this.enableScalingCheckBox.UseVisualStyleBackColor = true;
            this.enableScalingCheckBox.CheckedChanged += new System.EventHandler(this.enableScalingCheckBox_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(42, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "&Multiplier";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(42, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "&Offset";
            // 
            // offsetNumericUpDown
            // 
            this.offsetNumericUpDown.DecimalPlaces = 1;
            this.offsetNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.offsetNumericUpDown.Location = new System.Drawing.Point(97, 96);
            this.offsetNumericUpDown.Name = "offsetNumericUpDown";
            this.offsetNumericUpDown.Size = new System.Drawing.Size(77, 20);
            this.offsetNumericUpDown.TabIndex = 9;
            this.offsetNumericUpDown.Tag = "";
            this.offsetNumericUpDown.ValueChanged += new System.EventHandler(this.offsetNumericUpDown_ValueChanged);
            this.offsetNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.offsetNumericUpDown_KeyUp);
            // 
            // multiplierNumericUpDown
            // 
            this.multiplierNumericUpDown.DecimalPlaces = 1;
            this.multiplierNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.multiplierNumericUpDown.Location = new System.Drawing.Point(97, 68);
            this.multiplierNumericUpDown.Name = "multiplierNumericUpDown";
            this.multiplierNumericUpDown.Size = new System.Drawing.Size(77, 20);
            this.multiplierNumericUpDown.TabIndex = 7;
            this.multiplierNumericUpDown.Tag = "";
            this.multiplierNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.multiplierNumericUpDown.ValueChanged += new System.EventHandler(this.multiplierNumericUpDown_ValueChanged);
            this.multiplierNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.multiplierNumericUpDown_KeyUp);
            // 
            // StripChartChannelConfigEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 347);
            this.Controls.Add(this.channelSettingsTab);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.channelsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartChannelConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Strip Chart Channel Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).EndInit();
            this.channelsGroupBox.ResumeLayout(false);
            this.channelsGroupBox.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.channelSettingsTab.ResumeLayout(false);
            this.settingsPage.ResumeLayout(false);
            this.settingsPage.PerformLayout();
            this.ScalingPage.ResumeLayout(false);
            this.ScalingPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiplierNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
       #endregion

        /// <summary>
        /// Container that owns the tooltip created in InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set to MultiExtended in the designer, which is why many handlers loop over
        /// SelectedIndices.
        /// </summary>
        private System.Windows.Forms.ListBox channelListBox;
        private System.Windows.Forms.NumericUpDown numberOfChannelsNumericUpDown;
        private System.Windows.Forms.GroupBox channelsGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox visibleCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label plotStyleLabel;
        private System.Windows.Forms.ComboBox plotStyleComboBox;
        private System.Windows.Forms.Label unitsLabel;
        private System.Windows.Forms.Label destinationLabel;
        private System.Windows.Forms.ComboBox destinationComboBox;
        private System.Windows.Forms.TextBox unitsTextBox;
        private System.Windows.Forms.Button colorButton;
        private System.Windows.Forms.Label colorLabel;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its MaxLength is the limit tested by ValidateNameLength.
        /// </summary>
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.ToolTip channelSettingsToolTip;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.TabControl channelSettingsTab;
        private System.Windows.Forms.TabPage settingsPage;
        private System.Windows.Forms.TabPage ScalingPage;
        private System.Windows.Forms.CheckBox enableScalingCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Tag is replaced with true in the constructor so that SetDecimalPlaces acts on this
        /// control.
        /// </summary>
        private System.Windows.Forms.NumericUpDown offsetNumericUpDown;
        private System.Windows.Forms.NumericUpDown multiplierNumericUpDown;
        private System.Windows.Forms.LinkLabel proLinkLabel;
    }
}
