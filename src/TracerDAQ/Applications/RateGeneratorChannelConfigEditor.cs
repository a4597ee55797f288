using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Edits m_RateGenerator's channel group in place: each control change is written straight to
    /// the selected channels. Load saves the configuration to a temp file and Cancel recalls it.
    /// m_FormLoading and m_SelectingChannels stop write-back while the code itself fills the
    /// controls.
    /// </summary>
    public class RateGeneratorChannelConfigEditor : System.Windows.Forms.Form
    {

        #region Fields

        /// <summary>
        /// RateGenerator
        /// </summary>
        private RateGenerator m_RateGenerator;

        /// <summary>
        /// RateGeneratorForm
        /// </summary>
        private RateGeneratorForm m_Owner;

        /// <summary>
        /// string that specifies the temp overall folder
        /// </summary>
        private string m_TempDirectory;

        /// <summary>
        /// bool that indicated whether or not the form is loading
        /// </summary>
        private bool m_FormLoading;

        /// <summary>
        /// bool that indicated whether or not the form is currently selecting channels
        /// </summary>
        private bool m_SelectingChannels;

        /// <summary>
        /// Color before the combobox drop down
        /// </summary>
        private Color m_InitialStateColorBeforeDropDown;

        /// <summary>
        /// Current duty cycle decimal places
        /// </summary>
        private int m_DutyCycleDecimals;

        /// <summary>
        /// Current frequency decimal places
        /// </summary>
        private int m_FrequencylDecimals;

        /// <summary>
        /// Current duty cycle increment
        /// </summary>
        private decimal m_DutyCycleIncrement;

        /// <summary>
        /// Current frequency increment
        /// </summary>
        private decimal m_FrequencyIncrement;

        private System.ComponentModel.IContainer components;
        private GroupBox channelsGroupBox;
        private Label numberOfChannelsLabel;
        private NumericUpDown numberOfChannelsNumericUpDown;
        private ListBox channelListBox;
        private GroupBox channelSettingsGroupBox;
        private CheckBox enableCheckBox;
        private TextBox nameTextBox;
        private Label initialStateLabel;
        private Label nameLabel;
        private NumericUpDown frequencyNumericUpDown;
        private Label frequencyLabel;
        private Label dutyCycleLabel;
        private ComboBox initialStateComboBox;
        private NumericUpDown dutyCycleNumericUpDown;
        private Button cancelButton;
        private Button okButton;
        private ToolTip toolTip1;

        #endregion

        #region Messages
        /// <summary>
        /// {0} receives the limit, so a maximum of 100 channels reads "Maximum number of 100
        /// channels has been exceeded." The "Reached" messages take no argument.
        /// </summary>
        private string m_MaxNumberOfChannelsExceededMsg = "Maximum number of {0} channels has been exceeded.";
        private string m_MaxDutyCycleExceededMsg = "Maximum duty cycle of {0} has been exceeded";
        private string m_MaxFrequencyExceededMsg = "Maximum base frequency of {0} has been exceeded.";
        private string m_MaxNameLengthReachedMsg = "Maximum length of channel name reached";

        private string m_MaxNumberOfChannelsReachedMsg = "Maximum number of channels has been reached.";
        private string m_MaxDutyCycleReachedMsg = "Maximum duty cycle has been reached.";
        private string m_MaxFrequencyReachedMsg = "Maximum base frequency has been reached.";

        private string m_MinNumberOfChannelsExceededMsg = "Minimum number of {0} channel has been exceeded.";
        private string m_MinDutyCycleExceededMsg = "Minimum duty cycle of {0} has been exceeded.";
        private string m_MinFrequencyExceededMsg = "Minimum base frequency of {0} has been exceeded.";

        private string m_InvalidNameMsg = "Channel name is invalid.";
        private string m_InvalidNumberOfChannelsMsg = "Number of channels is invalid.";
        private string m_InvalidDutyCycleMsg = "Duty cycle level is invalid.";
        private string m_InvalidFrequencyMsg = "Base frequency is invalid.";
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public RateGeneratorChannelConfigEditor(RateGenerator rateGenerator, RateGeneratorForm owner)
        {
            InitializeComponent();
            m_RateGenerator = rateGenerator;
            m_Owner = owner;
            // When TEMP is unset, the file goes to the root of c:. The backslash lets the file
            // name be appended directly: TEMP of C:\Temp gives C:\Temp\Config.tmp, and unset gives
            // c:\Config.tmp.
            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");

            if (m_TempDirectory == null)
            {
                m_TempDirectory = "c:";
            }

            m_TempDirectory += "\\";
        }

        /// <summary>
        /// Handles the editors load event
        /// </summary>
        private void RateGeneratorChannelConfigEditor_Load(object sender, EventArgs e)
        {
            // Indicated that the form is loading
            m_FormLoading = true;

            // save the decimal places and increments settings for the UpDown controls
            SaveDecimalPlacesAndIncrements();

            // save the config so that it can be restored in the event that the user cancels
            m_RateGenerator.SaveTempConfig(m_TempDirectory + "Config.tmp");

            // Initialize the channels from the device
            InitChannels();

            // if no items are selected
            if (channelListBox.SelectedItems.Count == 0)
            {
                // do the selection stuff here so that we wont see any light blue 
                channelListBox.BeginUpdate();
                // Needs at least one list item; SelectedIndex = 0 on an empty list throws. Both
                // lines raise SelectedIndexChanged and so run channelListBox_SelectedIndexChanged.
                channelListBox.SelectedIndex = 0;
                channelListBox.ClearSelected();
                channelListBox.EndUpdate();
            }

            // Tooltips follow the owner form's setting each time the dialog loads.
            toolTip1.Active = m_Owner.ShowToolTips;

            // if no items are selected the select the first one
            if (channelListBox.SelectedItems.Count == 0)
            {
                // select the first one
                channelListBox.SelectedIndex = 0;
            }

            // the form is done loading
            m_FormLoading = false;
        }

        /// <summary>
        /// Intializes the channels from the device
        /// </summary>
        private void InitChannels()
        {

            // Set all the range minimums and maximums
            SetControlRanges();

            // store the channel group here to reduce code volume
            ChannelGroup channelGroup = m_RateGenerator.ChannelGroup;

            // get the total number of channels
            int numberOfChannels = channelGroup.NumberOfChannels;

            // Set the number of channels
            numberOfChannelsNumericUpDown.Value = numberOfChannels;

            // set the channel enabled state
            enableCheckBox.Checked = channelGroup.GetChannel(0).Enabled;

            // clear the channels list box
            channelListBox.Items.Clear();

            // loop and add all of the channels to the listbox
            for (int i = 0; i < numberOfChannels; i++)
            {
                // Add the channel names by the index that belongs to the channel ie. Channel 0
                channelListBox.Items.Add("Channel " + i.ToString());
            }

            // set the name
            nameTextBox.Text = channelGroup.GetChannel(0).Name;

            // Init the Frequency and keep it within the control range
            float freqLocal = channelGroup.GetChannel(0).Pulse.Frequency;
            // Clamp before assigning Value below, which throws outside Minimum..Maximum. The
            // limits were just set by SetControlRanges.
            if (freqLocal < Convert.ToSingle(frequencyNumericUpDown.Minimum))
            {
                freqLocal = Convert.ToSingle(frequencyNumericUpDown.Minimum);
            }
            if (freqLocal > Convert.ToSingle(frequencyNumericUpDown.Maximum))
            {
                freqLocal = Convert.ToSingle(frequencyNumericUpDown.Maximum);
            }

            frequencyNumericUpDown.Value = Convert.ToDecimal(freqLocal);
            // The clamped value is written back, so just opening the dialog can change channel 0's
            // frequency; only Cancel's recall of the temp config undoes it. Only channel 0 is
            // clamped. For example, with a range minimum of 1 and a stored 0.5, both the control
            // and the channel become 1.
            channelGroup.GetChannel(0).Pulse.Frequency = freqLocal;

            // Init the DutyCycle and keep it within the control range
            float dutyCycleLocal = channelGroup.GetChannel(0).Pulse.DutyCycle;
            // The designer sets no limits for this control, so it keeps the NumericUpDown defaults
            // of 0..100.
            if (dutyCycleLocal < Convert.ToSingle(dutyCycleNumericUpDown.Minimum))
            {
                dutyCycleLocal = Convert.ToSingle(dutyCycleNumericUpDown.Minimum);
            }
            if (dutyCycleLocal > Convert.ToSingle(dutyCycleNumericUpDown.Maximum))
            {
                dutyCycleLocal = Convert.ToSingle(dutyCycleNumericUpDown.Maximum);
            }

            dutyCycleNumericUpDown.Value = Convert.ToDecimal(dutyCycleLocal);
            // Same write-back as for frequency: an out-of-range duty cycle on channel 0 is stored
            // clamped.
            channelGroup.GetChannel(0).Pulse.DutyCycle = dutyCycleLocal;

            // set the data source for the initial state property
            initialStateComboBox.DataSource = Enum.GetValues(m_RateGenerator.ChannelGroup.GetChannel(0).Pulse.InitialState.GetType());
            // Assigning DataSource resets the selection to the first enum value, so the channel's
            // value is selected afterwards.
            initialStateComboBox.SelectedItem = m_RateGenerator.ChannelGroup.GetChannel(0).Pulse.InitialState;
        }

        /// <summary>
        /// Handles the channel list box selected index changed event
        /// </summary>
        private void channelListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // allow pulsing
            bool enablePulsing = true;

            // we are selecting channels
            m_SelectingChannels = true;

            // get all of the channel ranges, which is the same as the range collection in the 
            // view form. We need to use this because the range might not have been added to the 
            // channel group yet, we need to know what ranges are selected.
            Range[] channelRanges = m_RateGenerator.DaqSettings.GetChannelRanges();

            // Set the control ranges back to the global
            numberOfChannelsNumericUpDown.Minimum = 1;
            // Widen the ranges before loading a channel's values, because assigning a
            // NumericUpDown Value outside Minimum..Maximum throws. SetControlRanges narrows them
            // again at the end, while m_SelectingChannels is still true, so any value it clamps is
            // not written back to the channels.
            numberOfChannelsNumericUpDown.Maximum = 100;
            frequencyNumericUpDown.Minimum = decimal.MinValue;
            frequencyNumericUpDown.Maximum = decimal.MaxValue;

            // set the list item forecolor to black.
            enableCheckBox.ForeColor = Color.Black;
            nameTextBox.ForeColor = Color.Black;
            initialStateComboBox.ForeColor = Color.Black;
            frequencyNumericUpDown.ForeColor = Color.Black;
            dutyCycleNumericUpDown.ForeColor = Color.Black;

            // if no channels are selected
            if (channelListBox.SelectedIndices.Count == 0)
            {
                // Disable all controls
                enableCheckBox.Enabled = false;
                nameTextBox.Enabled = false;
                initialStateComboBox.Enabled = false;
                frequencyNumericUpDown.Enabled = false;
                dutyCycleNumericUpDown.Enabled = false;
            }
            else
            {
                // if one item is selected
                if (channelListBox.SelectedIndices.Count == 1)
                {
                    // Enable the name text box
                    nameTextBox.Enabled = true;
                }
                else
                {   // More than 1 item is selected
                    // Disable the name text box
                    nameTextBox.Enabled = false;
                }

                enableCheckBox.Enabled = true;
                initialStateComboBox.Enabled = true;
                frequencyNumericUpDown.Enabled = true;
                dutyCycleNumericUpDown.Enabled = true;

                // get the index of the first channel in the selected item collection
                int firstIndex = channelListBox.SelectedIndices[0];

                // initialize the channel enabled checkbox for the first selected channel
                CheckState initialState = m_RateGenerator.ChannelGroup.GetChannel(firstIndex).Enabled ?
                    CheckState.Checked : CheckState.Unchecked;

                // Setting these controls raises their change events. m_SelectingChannels is true
                // here, so those handlers don't copy the first channel's values onto every
                // selected channel.
                enableCheckBox.CheckState = initialState;
                nameTextBox.Text = m_RateGenerator.channelGroup.GetChannel(firstIndex).Name;
                initialStateComboBox.SelectedItem = m_RateGenerator.ChannelGroup.GetChannel(firstIndex).Pulse.InitialState;
                frequencyNumericUpDown.Value = Convert.ToDecimal(m_RateGenerator.ChannelGroup.GetChannel(firstIndex).Pulse.Frequency);
                dutyCycleNumericUpDown.Value = Convert.ToDecimal(m_RateGenerator.ChannelGroup.GetChannel(firstIndex).Pulse.DutyCycle);

                // now we check all of the selected channels. If a channel is not set up the same
                // as the previous one, the corresponding control is put into an intermediate state.

                // set an initial state to start comparing with
                bool enableStartingState = enableCheckBox.Checked;
                string nameStartingState = nameTextBox.Text;
                PulseState initialStateStartingState = (PulseState)initialStateComboBox.SelectedItem;
                float frequencyStartingState = Convert.ToSingle(frequencyNumericUpDown.Value);
                float dutyCycleStartingState = Convert.ToSingle(dutyCycleNumericUpDown.Value);

                // compare each selected channel with the previous one
                foreach (int index in channelListBox.SelectedIndices)
                {
                    // check for an invalid state (ie, some channels enabled some disabled)
                    bool enableState = m_RateGenerator.ChannelGroup.GetChannel(index).Enabled;

                    // check for an invalid state (ie, some channels have different name)
                    string nameState = m_RateGenerator.channelGroup.GetChannel(index).Name;

                    // check for an invalid state (ie, some channels have different intial states)
                    PulseState initalStateState = m_RateGenerator.ChannelGroup.GetChannel(index).Pulse.InitialState;

                    // check for an invalid state (ie, some channels have different frequencies)
                    float frequencyState = m_RateGenerator.ChannelGroup.GetChannel(index).Pulse.Frequency;

                    // check for an invalid state (ie, some channels have different duty cycles)
                    float dutyCycleState = m_RateGenerator.ChannelGroup.GetChannel(index).Pulse.DutyCycle;

                    // if the current range is discrete then we need to stop pulsing
                    if ((m_Owner.m_MaxChannels > 0) && (channelRanges[index] != null) && channelRanges[index].IsDiscrete)
                    {
                        // we need to stop pulsing
                        enablePulsing = false;
                    }

                    // test the enabled state
                    if (enableState != enableStartingState)
                    {
                        // indicate the invalid state on the enable checkbox
                        enableCheckBox.CheckState = CheckState.Indeterminate;
                    }

                    // test the name state
                    if (nameState != nameStartingState)
                    {
                        // indicate the invalid state on the name textbox
                        nameTextBox.ForeColor = Color.Gray;
                    }

                    // test the initial state state
                    if (initalStateState != initialStateStartingState)
                    {
                        // indicate the invalid state on the initial state combobox
                        initialStateComboBox.ForeColor = Color.Gray;
                    }

                    // test the frequency state
                    if (frequencyState != frequencyStartingState)
                    {
                        // indicate the invalid state on the frequency control
                        frequencyNumericUpDown.ForeColor = Color.Gray;
                    }

                    // test the duty cycle state
                    if (dutyCycleState != dutyCycleStartingState)
                    {
                        // indicate the invalid state on the duty cycle control
                        dutyCycleNumericUpDown.ForeColor = Color.Gray;
                    }

                    // update the intial state
                    enableStartingState = enableState;
                    nameStartingState = nameState;
                    initialStateStartingState = initalStateState;
                    frequencyStartingState = frequencyState;
                    dutyCycleStartingState = dutyCycleState;
                }
            }

            // This runs after the controls were enabled above, so it overrides that.
            if (!enablePulsing)
            {
                dutyCycleNumericUpDown.Enabled = false;
                initialStateComboBox.Enabled = false;
            }

            // setup the control ranges so that they are not outside of the boundaries
            SetControlRanges();

            // we are done selecting channels
            m_SelectingChannels = false;
        }

        /// <summary>
        /// Handles the ok buttin event
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Changes are already stored on the channels as each control changes, so OK only
            // closes. The button's DialogResult of OK becomes the dialog's result.
            Close();
        }

        /// <summary>
        /// Handles the cancel button event
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // restore the controls with the previous valid value, before this form was opened.
            RestoreDecimalPlacesAndIncrements();

            // recall the current configuration file
            m_RateGenerator.RecallTempConfig(m_TempDirectory + "Config.tmp");

            // Close the form
            Close();
        }

        /// <summary>
        /// Override's the dialogs help button clicked event
        /// </summary>
        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            // Cancel showing the help so that the system doesnt try to show a null help file
            e.Cancel = true;

            // show the help file
            HelpManager.ShowHelp(this, "/4-Rate_Generator/Display_Operations/RG_Channels.htm");

            // Now show the default help if any
            base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// Handles the numberOfChannelsNumericUpDown control
        /// </summary>
        private void numberOfChannelsNumericUpDown_ValueChanged(object sender, EventArgs e)
        {

            // so long as the form is not loading then the interface will change
            // the number of channels in the channel group.
            if (!m_FormLoading)
            {
                // set the number of channels
                m_RateGenerator.ChannelGroup.NumberOfChannels = Convert.ToInt32(numberOfChannelsNumericUpDown.Value);

                // store the current selected indices
                int[] indexSaveArray = new int[channelListBox.SelectedIndices.Count];
                // Save the selection first, because InitChannels clears and refills the list.
                channelListBox.SelectedIndices.CopyTo(indexSaveArray, 0);

                // re initialize the channels. The flag keeps the enable box, set there from
                // channel 0, from being written to the channels still selected.
                m_SelectingChannels = true;
                InitChannels();
                m_SelectingChannels = false;

                // restore the current selected indices
                foreach (int index in indexSaveArray)
                {
                    // Indices past the new count are dropped. With 0 and 3 selected and the count
                    // cut to 2, only 0 is reselected.
                    if (index < channelListBox.Items.Count)
                    {
                        channelListBox.SelectedIndex = index;
                    }
                }

                // Checks the count the group actually holds, with the "maximum reached" notice
                // when it equals the limit.
                ValidateNumberOfChannels((decimal)m_RateGenerator.ChannelGroup.NumberOfChannels, true);
            }
        }

        /// <summary>
        /// Handles the number of channel control leave event
        /// </summary>
        private void numberOfChannelsNumericUpDown_Leave(object sender, EventArgs e)
        {
            // text was changed directly so correct the text representation
            if ((numberOfChannelsNumericUpDown.Tag != null) && (!((bool)numberOfChannelsNumericUpDown.Tag)))
            {
                // Tag false means the last check of the typed text failed, and null means it was
                // never checked. Rewriting Text from Value discards the rejected entry. Leaving
                // always clears the status line and re-enables OK.
                numberOfChannelsNumericUpDown.Text = numberOfChannelsNumericUpDown.Value.ToString();
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
        }

        /// <summary>
        /// Handles the number of channel control key up event
        /// </summary>
        private void numberOfChannelsNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp checks the typed text before the control commits it to Value, without the
            // "maximum reached" notice.
            ValidateNumberOfChannels(false);
        }

        /// <summary>
        /// Handles the channel Enabled check box event.
        /// </summary>
        private void enableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_FormLoading && !m_SelectingChannels)
            {
                // set the forecolor to black
                enableCheckBox.ForeColor = Color.Black;
                // Apply this to all selected channels
                Channel channel;
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    // Applies to every selected channel, not just the first.
                    channel = m_RateGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Enabled = enableCheckBox.Checked;
                }
            }
        }

        /// <summary>
        /// Handles the Name text box Text Changed event
        /// </summary>
        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!m_FormLoading && !m_SelectingChannels)
            {
                // set the forecolor to black
                nameTextBox.ForeColor = Color.Black;
                // Apply this to the currently selected channel
                if (channelListBox.SelectedIndex != -1)
                {
                    // nameTextBox is enabled only with exactly one channel selected, so
                    // SelectedIndex is that channel.
                    Channel channel = m_RateGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndex);
                    channel.Name = nameTextBox.Text;
                }
                ValidateName();
            }
        }

        /// <summary>
        /// Handles the Name textbox leave event
        /// </summary>
        private void nameTextBox_Leave(object sender, EventArgs e)
        {
            // check whether or not the text is blank
            if (nameTextBox.Text == string.Empty)
            {
                // copy the text from the channel listbox selected item
                nameTextBox.Text = channelListBox.SelectedItem.ToString();
            }

            // An empty name was replaced above with the list text, such as "Channel 2". That
            // assignment raises TextChanged, which stores it on the channel.
            UpdateStatusLabel("", false);
            okButton.Enabled = true;
        }

        /// <summary>
        /// Handles the Name textbox key up event
        /// </summary>
        private void nameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateName();
        }

        /// <summary>
        /// Handles the InitialState combo box selected index changed event.
        /// </summary>
        private void initialStateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_FormLoading && !m_SelectingChannels)
            {
                // set the forecolor to black
                initialStateComboBox.ForeColor = Color.Black;
                // Apply this to all selected channels
                Channel channel;
                // get the selected item
                string strSelectedInitialState = initialStateComboBox.SelectedItem.ToString();
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_RateGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    // The combo holds boxed enum values. The text is parsed back to PulseState and
                    // applied to every selected channel.
                    channel.Pulse.InitialState = (PulseState)Enum.Parse(typeof(PulseState), strSelectedInitialState);
                }
            }
        }

        /// <summary>
        /// Handles the intialStateComboBox Drop down event
        /// </summary>
        private void initialStateComboBox_DropDown(object sender, EventArgs e)
        {
            // The control is drawn black while the list is open; the previous colour, possibly the
            // mixed-value grey, is restored when it closes.
            m_InitialStateColorBeforeDropDown = initialStateComboBox.ForeColor;
            initialStateComboBox.ForeColor = Color.Black;
        }

        /// <summary>
        /// Handles the intialStateComboBox Drop down closed event
        /// </summary>
        private void initialStateComboBox_DropDownClosed(object sender, EventArgs e)
        {
            initialStateComboBox.ForeColor = m_InitialStateColorBeforeDropDown;
        }

        /// <summary>
        /// Handles the dutyCycleNumericUpDown ValueChanged event
        /// </summary>
        private void dutyCycleNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // This event occurs frequently, so use to update controls
            if (!m_FormLoading && !m_SelectingChannels)
            {
                // set the forecolor to black
                dutyCycleNumericUpDown.ForeColor = Color.Black;
                // Apply changes to all selected channels
                Channel channel;
                float level = Convert.ToSingle(dutyCycleNumericUpDown.Value);
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_RateGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Pulse.DutyCycle = level;
                    // Runs once per selected channel with the same value, showing the "maximum
                    // reached" notice at the limit.
                    ValidateDutyCycle(Convert.ToDecimal(channel.Pulse.DutyCycle), true);
                }
            }
        }

        /// <summary>
        /// Handles the dutyCycleNumericUpDown leave event
        /// </summary>
        private void dutyCycleNumericUpDown_Leave(object sender, EventArgs e)
        {
            // text was changed directly so correct the text representation
            if ((dutyCycleNumericUpDown.Tag != null) && (!((bool)dutyCycleNumericUpDown.Tag)))
            {
                dutyCycleNumericUpDown.Text = dutyCycleNumericUpDown.Value.ToString();
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
        }

        /// <summary>
        /// Handles the dutyCycleNumericUpDown key up event
        /// </summary>
        private void dutyCycleNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // Typing clears the grey that marks mixed values.
            if (dutyCycleNumericUpDown.ForeColor != Color.Black)
            {
                dutyCycleNumericUpDown.ForeColor = Color.Black;
            }

            // Validate before SetDecimalPlaces, which reads the Tag that validation sets.
            ValidateDutyCycle(false);
            SetDecimalPlaces(e, dutyCycleNumericUpDown);
        }

        /// <summary>
        /// Handles the frequencyNumericUpDown ValueChanged event
        /// </summary>
        private void frequencyNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // This event occurs frequently, so use to update controls
            if (!m_FormLoading && !m_SelectingChannels)
            {
                // set the forecolor to black
                frequencyNumericUpDown.ForeColor = Color.Black;
                // Apply changes to all selected channels
                Channel channel;
                float frequency = Convert.ToSingle(frequencyNumericUpDown.Value);
                for (int i = 0; i < channelListBox.SelectedIndices.Count; i++)
                {
                    channel = m_RateGenerator.ChannelGroup.GetChannel(channelListBox.SelectedIndices[i]);
                    channel.Pulse.Frequency = frequency;
                    // Runs once per selected channel with the same value, showing the "maximum
                    // reached" notice at the limit.
                    ValidateFrequency(Convert.ToDecimal(channel.Pulse.Frequency), true);
                }
            }
        }

        /// <summary>
        /// Handles the frequencyNumericUpDown leave event
        /// </summary>
        private void frequencyNumericUpDown_Leave(object sender, EventArgs e)
        {
            // text was changed directly so correct the text representation
            if ((frequencyNumericUpDown.Tag != null) && (!((bool)frequencyNumericUpDown.Tag)))
            {
                frequencyNumericUpDown.Text = frequencyNumericUpDown.Value.ToString();
            }

            UpdateStatusLabel("", false);
            okButton.Enabled = true;
        }

        /// <summary>
        /// Handles the frequencyNumericUpDown key up event
        /// </summary>
        private void frequencyNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            if (frequencyNumericUpDown.ForeColor != Color.Black)
            {
                frequencyNumericUpDown.ForeColor = Color.Black;
            }

            // Validate before SetDecimalPlaces, which reads the Tag that validation sets.
            ValidateFrequency(false);
            SetDecimalPlaces(e, frequencyNumericUpDown);
        }

        /// <summary>
        /// Updates the status label
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="visible"></param>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            // visible true shows the message as an error in red; false shows it in black, and an
            // empty msg clears the line.
            toolStripStatusLabel1.Text = msg;
            if (visible)
            {
                toolStripStatusLabel1.ForeColor = Color.Red;
            }
            else
            {
                toolStripStatusLabel1.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Sets the control ranges
        /// </summary>
        private void SetControlRanges()
        {
            // get the current range info structure
            RangeInfo rangeInfo = m_RateGenerator.GetRangeInfo();

            // get the number of co analog outputs
            int numberOfCoAnalogOutputs = rangeInfo.numberOfCoChannels;

            // Set the number of channels
            numberOfChannelsNumericUpDown.Minimum = 1;
            if (numberOfCoAnalogOutputs > 0)
            {
                // The channel count is bounded by both the hardware counter outputs and the
                // owner's m_MaxChannels. For example, 4 outputs and a limit of 2 give 2. When the
                // hardware reports no outputs, the maximum is 2. Changing Minimum or Maximum moves
                // Value into the new range, which raises ValueChanged.
                numberOfChannelsNumericUpDown.Maximum = Math.Min(numberOfCoAnalogOutputs, m_Owner.m_MaxChannels);
            }
            else
            {
                numberOfChannelsNumericUpDown.Maximum = 2;
            }

            // set the frequency range
            frequencyNumericUpDown.Minimum = Convert.ToDecimal(rangeInfo.minScanRate);
            // The scan-rate range from the device replaces the designer's 1..10000000.
            frequencyNumericUpDown.Maximum = Convert.ToDecimal(rangeInfo.maxScanRate);
        }

        /// <summary>
        /// Reaching MaxLength, 10 in the designer, only shows a notice and does not disable OK. Any
        /// other length clears the status line, including messages left by other controls.
        /// </summary>
        private void ValidateName()
        {
            // validate the length of the necessary controls
            if (nameTextBox.Text.Length == nameTextBox.MaxLength)
            {
                UpdateStatusLabel(m_MaxNameLengthReachedMsg, true);

            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
            }
        }

        /// <summary>
        /// All three value checks follow this rule: OK starts disabled and Tag false, and only an
        /// in-range value sets both back on. With displayMsgIfEqual true, a value equal to Maximum
        /// shows the notice and enables OK but returns with Tag still false. With it false, Maximum
        /// counts as in range. Both limits are inclusive.
        /// </summary>
        private void ValidateNumberOfChannels(decimal value, bool displayMsgIfEqual)
        {
            // set the unrestrained state
            okButton.Enabled = false;
            numberOfChannelsNumericUpDown.Tag = false;
            // if the value is equal to the max
            if (value == numberOfChannelsNumericUpDown.Maximum)
            {
                // display the message if we want to
                if (displayMsgIfEqual)
                {
                    UpdateStatusLabel(m_MaxNumberOfChannelsReachedMsg, true);
                    okButton.Enabled = true;
                    return;
                }
            }

            if (value < numberOfChannelsNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(m_MinNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Minimum), true);
                // not valid
            }
            else if (value > numberOfChannelsNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(m_MaxNumberOfChannelsExceededMsg, numberOfChannelsNumericUpDown.Maximum), true);
                // not valid
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                numberOfChannelsNumericUpDown.Tag = true;
            }
        }

        /// <summary>
        /// Text that Convert.ToDecimal can't parse, empty text included, throws into the catch. OK
        /// is disabled, Tag goes false, and the status line is left as it was. Parsing follows the
        /// current culture.
        /// </summary>
        private void ValidateNumberOfChannels(bool displayMsgIfEqual)
        {
            try
            {
                decimal currentValue = Convert.ToDecimal(numberOfChannelsNumericUpDown.Text);
                ValidateNumberOfChannels(currentValue, displayMsgIfEqual);
            }
            catch 
            {
                numberOfChannelsNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as ValidateNumberOfChannels(decimal, bool), against the duty cycle control's
        /// limits.
        /// </summary>
        private void ValidateDutyCycle(decimal value, bool displayMsgIfEqual)
        {
            // set the unrestrained state
            okButton.Enabled = false;
            dutyCycleNumericUpDown.Tag = false;
            // if the value is equal to the max
            if (value == dutyCycleNumericUpDown.Maximum)
            {
                // display the message if we want to
                if (displayMsgIfEqual)
                {
                    UpdateStatusLabel(m_MaxDutyCycleReachedMsg, true);
                    okButton.Enabled = true;
                    return;
                }
            }

            if (value < dutyCycleNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(m_MinDutyCycleExceededMsg, dutyCycleNumericUpDown.Minimum), true);
                // not valid
            }
            else if (value > dutyCycleNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(m_MaxDutyCycleExceededMsg, dutyCycleNumericUpDown.Maximum), true);
                // not valid
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                dutyCycleNumericUpDown.Tag = true;
            }
        }

        private void ValidateDutyCycle(bool displayMsgIfEqual)
        {
            try
            {
                decimal currentValue = Convert.ToDecimal(dutyCycleNumericUpDown.Text);
                ValidateDutyCycle(currentValue, displayMsgIfEqual);
            }
            catch 
            {
                dutyCycleNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as ValidateNumberOfChannels(decimal, bool), against the frequency limits
        /// taken from the range info.
        /// </summary>
        private void ValidateFrequency(decimal value, bool displayMsgIfEqual)
        {
            // set the unrestrained state
            okButton.Enabled = false;
            frequencyNumericUpDown.Tag = false;
            // if the value is equal to the max
            if (value == frequencyNumericUpDown.Maximum)
            {
                // display the message if we want to
                if (displayMsgIfEqual)
                {
                    UpdateStatusLabel(m_MaxFrequencyReachedMsg, true);
                    okButton.Enabled = true;
                    return;
                }
            }

            if (value < frequencyNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(m_MinFrequencyExceededMsg, frequencyNumericUpDown.Minimum), true);
                // not valid
            }
            else if (value > frequencyNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(m_MaxFrequencyExceededMsg, frequencyNumericUpDown.Maximum), true);
                // not valid
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                frequencyNumericUpDown.Tag = true;
            }
        }

        private void ValidateFrequency(bool displayMsgIfEqual)
        {
            try
            {
                decimal currentValue = Convert.ToDecimal(frequencyNumericUpDown.Text);
                ValidateFrequency(currentValue, displayMsgIfEqual);
            }
            catch 
            {
                frequencyNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Stores the decimal places and increments of the controls so that 
        /// then they can be restored after the user is done with the forms.
        /// </summary>
        private void SaveDecimalPlacesAndIncrements()
        {
            // Captured on load, before any typing changes them, so Cancel can return to the
            // designer settings of 2 places.
            m_DutyCycleDecimals = dutyCycleNumericUpDown.DecimalPlaces;
            m_DutyCycleIncrement = dutyCycleNumericUpDown.Increment;

            m_FrequencylDecimals = frequencyNumericUpDown.DecimalPlaces;
            m_FrequencyIncrement = frequencyNumericUpDown.Increment;
        }

        /// <summary>
        /// Restores the decimal places and increments of the controls 
        /// </summary>
        private void RestoreDecimalPlacesAndIncrements()
        {
            // Undoes the DecimalPlaces and Increment changes SetDecimalPlaces made while typing;
            // only Cancel calls this.
            dutyCycleNumericUpDown.DecimalPlaces = m_DutyCycleDecimals;
            dutyCycleNumericUpDown.Increment = m_DutyCycleIncrement;

            frequencyNumericUpDown.DecimalPlaces = m_FrequencylDecimals;
            frequencyNumericUpDown.Increment = m_FrequencyIncrement;
        }

        /// <summary>
        /// Sets the decimal places for a decimal up down control
        /// </summary>
        /// <param name="e">The key event arguemnts.</param>
        /// <param name="control">The control to operate on.</param>
        private void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
        {
            // only adjust when the current text is valid
            if ((control.Tag != null) && (((bool)control.Tag)))
            {
                // if we got here via a number key or backspace key set the decimal places if needed
                if (((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) || ((e.KeyCode >= Keys.NumPad0) &&
                    (e.KeyCode <= Keys.NumPad9)) || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))
                {
                    // Runs only when Tag is true, that is when the typed text last validated in
                    // range, so the KeyUp handlers validate first. Only digits, Delete and
                    // Backspace get here, so typing the point itself changes nothing until the
                    // next digit. Only '.' is searched for as the point.
                    string str = control.Text;
                    int point = str.IndexOf('.');

                    // Places counted after the point: "12.345" has the point at 2, so 6 - 2 - 1 =
                    // 3 places and an increment of 0.001. "5." gives 0 places.
                    if (point >= 0)
                    {
                        // store the start
                        TextBoxBase textbox = (TextBoxBase)control.Controls[1];
                        // The second child of the control is cast as its edit box. The caret is
                        // saved because changing DecimalPlaces reformats the text.
                        int selectionStart = textbox.SelectionStart;

                        // subtract one to account for the point
                        int length = str.Length - point - 1;

                        // don't let decimal places be greater than six
                        if (length > 6)
                        {
                            // Capped at six places, an increment of 0.000001.
                            length = 6;
                        }

                        // set the decimal places for the control
                        control.DecimalPlaces = length;
                        // Computed in double and then converted; 2 places give 0.01.
                        control.Increment = Convert.ToDecimal(1.0 / Math.Pow(10.0, length));

                        // restore the cursor to the same place as before
                        textbox.SelectionStart = selectionStart;
                    }
                    else
                    {
                        // back to no decimal places
                        control.DecimalPlaces = 0;
                        // With no point in the text, steps fall back to whole numbers.
                        control.Increment = 1.0M;
                    }
                }
            }
        } 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RateGeneratorChannelConfigEditor));
            this.channelsGroupBox = new System.Windows.Forms.GroupBox();
            this.numberOfChannelsLabel = new System.Windows.Forms.Label();
            this.numberOfChannelsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.channelListBox = new System.Windows.Forms.ListBox();
            this.channelSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.enableCheckBox = new System.Windows.Forms.CheckBox();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.initialStateLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.dutyCycleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.dutyCycleLabel = new System.Windows.Forms.Label();
            this.frequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.frequencyLabel = new System.Windows.Forms.Label();
            this.initialStateComboBox = new System.Windows.Forms.ComboBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.channelsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).BeginInit();
            this.channelSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dutyCycleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNumericUpDown)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelsGroupBox
            // 
            this.channelsGroupBox.Controls.Add(this.numberOfChannelsLabel);
            this.channelsGroupBox.Controls.Add(this.numberOfChannelsNumericUpDown);
            this.channelsGroupBox.Controls.Add(this.channelListBox);
            this.channelsGroupBox.Location = new System.Drawing.Point(6, 12);
            this.channelsGroupBox.Name = "channelsGroupBox";
            this.channelsGroupBox.Size = new System.Drawing.Size(206, 259);
            this.channelsGroupBox.TabIndex = 1;
            this.channelsGroupBox.TabStop = false;
            this.channelsGroupBox.Text = "Channels";
            // 
            // numberOfChannelsLabel
            // 
            this.numberOfChannelsLabel.AutoSize = true;
            this.numberOfChannelsLabel.Location = new System.Drawing.Point(15, 21);
            this.numberOfChannelsLabel.Name = "numberOfChannelsLabel";
            this.numberOfChannelsLabel.Size = new System.Drawing.Size(102, 13);
            this.numberOfChannelsLabel.TabIndex = 2;
            this.numberOfChannelsLabel.Text = "&Number of channels";
            // 
            // numberOfChannelsNumericUpDown
            // 
            this.numberOfChannelsNumericUpDown.Location = new System.Drawing.Point(123, 20);
            this.numberOfChannelsNumericUpDown.Name = "numberOfChannelsNumericUpDown";
            this.numberOfChannelsNumericUpDown.Size = new System.Drawing.Size(73, 20);
            this.numberOfChannelsNumericUpDown.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numberOfChannelsNumericUpDown, "Select the number of channels");
            this.numberOfChannelsNumericUpDown.ValueChanged += new System.EventHandler(this.numberOfChannelsNumericUpDown_ValueChanged);
            this.numberOfChannelsNumericUpDown.Leave += new System.EventHandler(this.numberOfChannelsNumericUpDown_Leave);
            this.numberOfChannelsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numberOfChannelsNumericUpDown_KeyUp);
            // 
            // channelListBox
            // 
            this.channelListBox.FormattingEnabled = true;
            this.channelListBox.Location = new System.Drawing.Point(11, 48);
            this.channelListBox.Name = "channelListBox";
            this.channelListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.channelListBox.Size = new System.Drawing.Size(185, 199);
            this.channelListBox.TabIndex = 4;
            this.toolTip1.SetToolTip(this.channelListBox, "The list of channels");
            this.channelListBox.SelectedIndexChanged += new System.EventHandler(this.channelListBox_SelectedIndexChanged);
            // 
            // channelSettingsGroupBox
            // 
            this.channelSettingsGroupBox.Controls.Add(this.enableCheckBox);
            this.channelSettingsGroupBox.Controls.Add(this.nameTextBox);
            this.channelSettingsGroupBox.Controls.Add(this.initialStateLabel);
            this.channelSettingsGroupBox.Controls.Add(this.nameLabel);
            this.channelSettingsGroupBox.Controls.Add(this.dutyCycleNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.dutyCycleLabel);
            this.channelSettingsGroupBox.Controls.Add(this.frequencyNumericUpDown);
            this.channelSettingsGroupBox.Controls.Add(this.frequencyLabel);
            this.channelSettingsGroupBox.Controls.Add(this.initialStateComboBox);
            this.channelSettingsGroupBox.Location = new System.Drawing.Point(220, 12);
            this.channelSettingsGroupBox.Name = "channelSettingsGroupBox";
            this.channelSettingsGroupBox.Size = new System.Drawing.Size(206, 171);
            this.channelSettingsGroupBox.TabIndex = 5;
            this.channelSettingsGroupBox.TabStop = false;
            this.channelSettingsGroupBox.Text = "Channel Settings";
            // 
            // enableCheckBox
            // 
            this.enableCheckBox.AutoSize = true;
            this.enableCheckBox.Location = new System.Drawing.Point(76, 29);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.Size = new System.Drawing.Size(59, 17);
            this.enableCheckBox.TabIndex = 6;
            this.enableCheckBox.Text = "&Enable";
            this.toolTip1.SetToolTip(this.enableCheckBox, "If checked, the channel is enabled");
            this.enableCheckBox.UseVisualStyleBackColor = true;
            this.enableCheckBox.CheckedChanged += new System.EventHandler(this.enableCheckBox_CheckedChanged);
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(76, 54);
            this.nameTextBox.MaxLength = 10;
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(119, 20);
            this.nameTextBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.nameTextBox, "Name of the channel");
            this.nameTextBox.Leave += new System.EventHandler(this.nameTextBox_Leave);
            this.nameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nameTextBox_KeyUp);
            this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
            // 
            // initialStateLabel
            // 
            this.initialStateLabel.AutoSize = true;
            this.initialStateLabel.Location = new System.Drawing.Point(13, 83);
            this.initialStateLabel.Name = "initialStateLabel";
            this.initialStateLabel.Size = new System.Drawing.Size(57, 13);
            this.initialStateLabel.TabIndex = 9;
            this.initialStateLabel.Text = "&Initial state";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(35, 57);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(35, 13);
            this.nameLabel.TabIndex = 7;
            this.nameLabel.Text = "Na&me";
            // 
            // dutyCycleNumericUpDown
            // 
            this.dutyCycleNumericUpDown.DecimalPlaces = 2;
            this.dutyCycleNumericUpDown.Location = new System.Drawing.Point(76, 107);
            this.dutyCycleNumericUpDown.Name = "dutyCycleNumericUpDown";
            this.dutyCycleNumericUpDown.Size = new System.Drawing.Size(119, 20);
            this.dutyCycleNumericUpDown.TabIndex = 12;
            this.toolTip1.SetToolTip(this.dutyCycleNumericUpDown, "Specifies the duty cycle of the pulse");
            this.dutyCycleNumericUpDown.ValueChanged += new System.EventHandler(this.dutyCycleNumericUpDown_ValueChanged);
            this.dutyCycleNumericUpDown.Leave += new System.EventHandler(this.dutyCycleNumericUpDown_Leave);
            this.dutyCycleNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dutyCycleNumericUpDown_KeyUp);
            // 
            // dutyCycleLabel
            // 
            this.dutyCycleLabel.AutoSize = true;
            this.dutyCycleLabel.Location = new System.Drawing.Point(13, 109);
            this.dutyCycleLabel.Name = "dutyCycleLabel";
            this.dutyCycleLabel.Size = new System.Drawing.Size(57, 13);
            this.dutyCycleLabel.TabIndex = 11;
            this.dutyCycleLabel.Text = "Duty &cycle";
            // 
            // frequencyNumericUpDown
            // 
            this.frequencyNumericUpDown.DecimalPlaces = 2;
            this.frequencyNumericUpDown.Location = new System.Drawing.Point(76, 133);
            this.frequencyNumericUpDown.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.frequencyNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.frequencyNumericUpDown.Name = "frequencyNumericUpDown";
            this.frequencyNumericUpDown.Size = new System.Drawing.Size(119, 20);
            this.frequencyNumericUpDown.TabIndex = 14;
            this.toolTip1.SetToolTip(this.frequencyNumericUpDown, "Specifies the  frequency of the pulse ");
            this.frequencyNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.frequencyNumericUpDown.ValueChanged += new System.EventHandler(this.frequencyNumericUpDown_ValueChanged);
            this.frequencyNumericUpDown.Leave += new System.EventHandler(this.frequencyNumericUpDown_Leave);
            this.frequencyNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frequencyNumericUpDown_KeyUp);
            // 
            // frequencyLabel
            // 
            this.frequencyLabel.AutoSize = true;
            this.frequencyLabel.Location = new System.Drawing.Point(13, 135);
            this.frequencyLabel.Name = "frequencyLabel";
            this.frequencyLabel.Size = new System.Drawing.Size(57, 13);
            this.frequencyLabel.TabIndex = 13;
            this.frequencyLabel.Text = "&Frequency";
            // 
            // initialStateComboBox
            // 
            this.initialStateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.initialStateComboBox.FormattingEnabled = true;
            this.initialStateComboBox.Location = new System.Drawing.Point(76, 80);
            this.initialStateComboBox.Name = "initialStateComboBox";
            this.initialStateComboBox.Size = new System.Drawing.Size(119, 21);
            this.initialStateComboBox.TabIndex = 10;
            this.toolTip1.SetToolTip(this.initialStateComboBox, "Specifies the initial state of the pulse");
            this.initialStateComboBox.SelectedIndexChanged += new System.EventHandler(this.initialStateComboBox_SelectedIndexChanged);
            this.initialStateComboBox.DropDownClosed += new System.EventHandler(this.initialStateComboBox_DropDownClosed);
            this.initialStateComboBox.DropDown += new System.EventHandler(this.initialStateComboBox_DropDown);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(349, 235);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 17;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(267, 236);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 16;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 286);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(431, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 18;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(385, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // RateGeneratorChannelConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(431, 308);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.channelSettingsGroupBox);
            this.Controls.Add(this.channelsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RateGeneratorChannelConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rate Generator Channel Settings";
            this.Load += new System.EventHandler(this.RateGeneratorChannelConfigEditor_Load);
            this.channelsGroupBox.ResumeLayout(false);
            this.channelsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfChannelsNumericUpDown)).EndInit();
            this.channelSettingsGroupBox.ResumeLayout(false);
            this.channelSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dutyCycleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNumericUpDown)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
