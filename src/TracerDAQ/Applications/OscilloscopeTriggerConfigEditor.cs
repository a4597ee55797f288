/*
 * Runs a modal trigger settings dialog for an oscilloscope. It lists each analog channel plus an
 * External entry as trigger sources, and it edits the chosen channel's mode, slope and level,
 * writing every change straight to the Oscilloscope and its channels as the user makes it. On Load
 * it saves the oscilloscope configuration to Config.tmp in the temp folder and keeps the level
 * box's decimal places and increment. Cancel, and a close without OK under External when
 * Instrument.m_edition is 0, recall that file and put the box back. The m_FormLoading flag keeps
 * handlers from writing while controls are filled, and level checks steer the OK button, status
 * strip and the box's Tag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
	/// <summary>
	/// Needs both the Oscilloscope whose settings it changes and the OscilloscopeForm that shows
	/// the trigger message and supplies the tooltip preference.
	/// </summary>
	public class OscilloscopeTriggerConfigEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Edited in place: handlers write source, mode, slope and level to it and its channels at
		/// once, not on OK.
		/// </summary>
		private Oscilloscope m_Oscilloscope;
		private OscilloscopeForm m_OwnerForm;
		private System.Windows.Forms.Button setupHwTriggerButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Folder ending in a backslash, where Load writes Config.tmp and where Cancel or OnClosing
		/// read it back.
		/// </summary>
		private string m_TempDirectory;

		public OscilloscopeTriggerConfigEditor(Oscilloscope oscilloscope, OscilloscopeForm owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_Oscilloscope = oscilloscope;
			m_OwnerForm = owner;

			// If TEMP is unset the folder becomes "c:", and the appended backslash then gives
			// c:\Config.tmp as the snapshot file.
			m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");

			if(m_TempDirectory == null)
			{
				m_TempDirectory = "c:";
			}

			m_TempDirectory += "\\";
			
			ChannelGroup chGrp = m_Oscilloscope.ChannelGroup;
			int numChannels = chGrp.NumberOfChannels; // Number of analog input channels.
				
			for (int i = 0; i < numChannels; i++)
			{
				triggerSourceComboBox.Items.Add(chGrp.GetChannel(i).Name);
			}	
	
			// External goes after the channels, so its index equals the channel count; Load
			// rebuilds this list anyway.
			triggerSourceComboBox.Items.Add("External");
				
			// Item order must follow the TriggerMode values, since the selection is set by casting
			// a channel's mode to an index; slope items below are matched the same way.
			triggerModeComboBox.Items.Add("Auto");
			triggerModeComboBox.Items.Add("Normal");	
			triggerModeComboBox.Items.Add("Single");

			triggerSlopeComboBox.Items.Add("Rising");
			triggerSlopeComboBox.Items.Add("Falling");
			
			// Gives the level box channel 0's limits, matching the first source selected below.
			this.SetControlRanges(0);

			// m_FormLoading is set around these assignments, so the selection handlers do not
			// write to the oscilloscope before Load takes its snapshot.
			m_FormLoading = true;
			triggerSourceComboBox.SelectedIndex = 0;
			triggerModeComboBox.SelectedIndex = (int)chGrp.GetChannel(0).TriggerMode;
			triggerSlopeComboBox.SelectedIndex = (int)chGrp.GetChannel(0).TriggerSlope;
			m_FormLoading = false;
		}

		/// <summary>
		/// Format strings for the status strip; {0} receives the level box Minimum or Maximum.
		/// </summary>
		string m_MaxTriggerLevelExceededMsg = "Maximum trigger level of {0} has been exceeded.";
		string m_MaxTriggerLevelReachedMsg = "Maximum trigger level has been reached.";
		string m_MinTriggerLevelExceededMsg = "Minimum trigger level of {0} has been exceeded.";
		string m_InvalidTriggerLevelMsg = "Trigger level is invalid.";
	
		private System.Windows.Forms.ComboBox triggerModeComboBox;
		private System.Windows.Forms.NumericUpDown triggerLevelNumericUpDown;
		private System.Windows.Forms.ComboBox triggerSlopeComboBox;
		private System.Windows.Forms.Label triggerLevelLabel;
		private System.Windows.Forms.Label triggerSlopeLabel;

		private System.Windows.Forms.Label label2;
	

		/// <summary>
		/// Runs when the dialog first shows. It snapshots the configuration, rebuilds the source
		/// list, selects the oscilloscope's current source and loads that channel's settings, then
		/// calls the source handler itself once m_FormLoading is cleared.
		/// </summary>
		private void TriggerConfigEditor_Load(object sender, System.EventArgs e)
		{
			//Form load is running
			m_FormLoading = true;

			//Hide link
			proLinkLabel.Visible = false;
			proLinkLabel.Enabled = false;
			
			// Must run before any range or decimal change, so that the restore puts back the box's
			// state as it was at open.
			this.SaveDecimalPlacesAndIncrements();

			// Snapshot taken before any edit; Cancel and OnClosing recall this file to undo
			// changes that were written live.
			m_Oscilloscope.SaveTempConfig(m_TempDirectory + "Config.tmp");
		
			ChannelGroup chGrp = m_Oscilloscope.ChannelGroup;
			int numChannels = chGrp.NumberOfChannels; // Number of analog input channels. 
			int selectedIndex = triggerSourceComboBox.SelectedIndex;
		
			triggerSourceComboBox.Items.Clear();

			for (int i = 0; i < numChannels; i++)
			{
				triggerSourceComboBox.Items.Add(chGrp.GetChannel(i).Name);
			}

			MccDaqConfig mccConfig = m_Oscilloscope.DaqSettings.Config as MccDaqConfig;
			// External is offered only when every configuration cluster checked reports the same
			// Alpha value as the first.
			bool allSameBoardType = true;
			string topBoardType = mccConfig.ConfigClusters[0].Alpha;
			for (int i = 1; i < numChannels; i++)
			{
				if (mccConfig.ConfigClusters[i].Alpha != topBoardType)
					allSameBoardType = false;
			}

			if (allSameBoardType)
				triggerSourceComboBox.Items.Add("External");

			// Casting the source to an index assumes channel sources number from 0 in list order.
			// External is then moved to index numChannels, the entry after the channels.
			triggerSourceComboBox.SelectedIndex = (int) m_Oscilloscope.TriggerSource;

			if (m_Oscilloscope.TriggerSource == TriggerSource.External)
			{
				triggerSourceComboBox.SelectedIndex = numChannels;
			}
			
			TriggerSource triggerSource;

			try
			{
				// Enum.Parse succeeds for External or for a channel whose name matches a
				// TriggerSource member. Any other channel name throws, and the catch matches by
				// name instead.
				triggerSource = (TriggerSource) Enum.Parse(typeof(TriggerSource), triggerSourceComboBox.SelectedItem.ToString());
			}
			catch(Exception)
			{
				for(int i = 0; i < numChannels; i++)
				{
					if(chGrp.GetChannel(i).Name == triggerSourceComboBox.SelectedItem)
					{
						int selection = i;
						// Builds the member from the position; for example, index 2 gives
						// Channel2.
						triggerSource = (TriggerSource) Enum.Parse(typeof(TriggerSource), "Channel" + i.ToString());

						this.SetControlRanges(selection);

						Channel channelRef = chGrp.GetChannel(selection);

						triggerModeComboBox.SelectedIndex = (int) channelRef.TriggerMode;

						float triggerLevel = (float) channelRef.TriggerLevel;

						// Clamps the stored level into the box's range, because setting Value
						// outside Minimum and Maximum throws; with limits -10 and 10, a level of
						// 12 shows as 10.
						if( triggerLevel < Convert.ToSingle(triggerLevelNumericUpDown.Minimum) )
						{
							triggerLevel = Convert.ToSingle(triggerLevelNumericUpDown.Minimum);
						}
						if( triggerLevel > Convert.ToSingle(triggerLevelNumericUpDown.Maximum) )
						{
							triggerLevel = Convert.ToSingle(triggerLevelNumericUpDown.Maximum);
						}

						triggerLevelNumericUpDown.Value = Convert.ToDecimal(triggerLevel);
						triggerSlopeComboBox.SelectedItem = channelRef.TriggerSlope;
						break;
					}
				}
			}

			m_OwnerForm.UpdateTriggerMessage("Trigger Source:  " + m_Oscilloscope.TriggerSource);

			toolTip1.Active = m_OwnerForm.ShowToolTips;

			//Form load is done running
			m_FormLoading = false;
			// Applies the selection with m_FormLoading false, so the oscilloscope source, the
			// enabled controls and the edition check are set the same way as for a user change.
			triggerSourceComboBox_SelectedIndexChanged(sender, e);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container, which owns the tooltip.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscilloscopeTriggerConfigEditor));
			this.setupHwTriggerButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.triggerModeComboBox = new System.Windows.Forms.ComboBox();
			this.triggerLevelNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.triggerSlopeComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.triggerLevelLabel = new System.Windows.Forms.Label();
			this.triggerSlopeLabel = new System.Windows.Forms.Label();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.triggerSourceComboBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.proLinkLabel = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.triggerLevelNumericUpDown)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// setupHwTriggerButton
			// 
			this.setupHwTriggerButton.Enabled = false;
			this.setupHwTriggerButton.Location = new System.Drawing.Point(190, 132);
			this.setupHwTriggerButton.Name = "setupHwTriggerButton";
			this.setupHwTriggerButton.Size = new System.Drawing.Size(25, 23);
			this.setupHwTriggerButton.TabIndex = 3;
			this.setupHwTriggerButton.Text = "...";
			this.toolTip1.SetToolTip(this.setupHwTriggerButton, "Allows setup of the hardware trigger");
			this.setupHwTriggerButton.UseVisualStyleBackColor = true;
			this.setupHwTriggerButton.Click += new System.EventHandler(this.setupHwTriggerButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(59, 181);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(140, 181);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(67, 137);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(114, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Setup &hardware trigger";
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// triggerModeComboBox
			// 
			this.triggerModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.triggerModeComboBox.FormattingEnabled = true;
			this.triggerModeComboBox.Location = new System.Drawing.Point(103, 44);
			this.triggerModeComboBox.Name = "triggerModeComboBox";
			this.triggerModeComboBox.Size = new System.Drawing.Size(112, 21);
			this.triggerModeComboBox.TabIndex = 23;
			this.toolTip1.SetToolTip(this.triggerModeComboBox, "Specifies the trigger mode");
			this.triggerModeComboBox.SelectedIndexChanged += new System.EventHandler(this.TriggerModeSelectionChanged);
			this.triggerModeComboBox.DropDownClosed += new System.EventHandler(this.TriggerModeDropDownClosed);
			this.triggerModeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TriggerModeKeyDown);
			this.triggerModeComboBox.DropDown += new System.EventHandler(this.TriggerModeDropDown);
			// 
			// triggerLevelNumericUpDown
			// 
			this.triggerLevelNumericUpDown.DecimalPlaces = 2;
			this.triggerLevelNumericUpDown.Location = new System.Drawing.Point(103, 99);
			this.triggerLevelNumericUpDown.Name = "triggerLevelNumericUpDown";
			this.triggerLevelNumericUpDown.Size = new System.Drawing.Size(112, 20);
			this.triggerLevelNumericUpDown.TabIndex = 27;
			this.toolTip1.SetToolTip(this.triggerLevelNumericUpDown, "Specifies the level at which the trigger is generated");
			this.triggerLevelNumericUpDown.ValueChanged += new System.EventHandler(this.triggerLevelNumericUpDown_ValueChanged);
			this.triggerLevelNumericUpDown.Leave += new System.EventHandler(this.triggerLevelNumericUpDown_Leave);
			this.triggerLevelNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.triggerLevelNumericUpDown_KeyUp);
			// 
			// triggerSlopeComboBox
			// 
			this.triggerSlopeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.triggerSlopeComboBox.FormattingEnabled = true;
			this.triggerSlopeComboBox.Location = new System.Drawing.Point(103, 71);
			this.triggerSlopeComboBox.Name = "triggerSlopeComboBox";
			this.triggerSlopeComboBox.Size = new System.Drawing.Size(112, 21);
			this.triggerSlopeComboBox.TabIndex = 25;
			this.toolTip1.SetToolTip(this.triggerSlopeComboBox, "Specifies the slope of the signal used to generate the trigger");
			this.triggerSlopeComboBox.SelectedIndexChanged += new System.EventHandler(this.triggerSlopeComboBox_SelectedValueChanged);
			this.triggerSlopeComboBox.DropDownClosed += new System.EventHandler(this.triggerSlopeComboBox_DropDownClosed);
			this.triggerSlopeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.triggerSlopeComboBox_KeyDown);
			this.triggerSlopeComboBox.DropDown += new System.EventHandler(this.triggerSlopeComboBox_DropDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(20, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(69, 13);
			this.label2.TabIndex = 22;
			this.label2.Text = "Trigger mo&de";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// triggerLevelLabel
			// 
			this.triggerLevelLabel.AutoSize = true;
			this.triggerLevelLabel.Location = new System.Drawing.Point(20, 102);
			this.triggerLevelLabel.Name = "triggerLevelLabel";
			this.triggerLevelLabel.Size = new System.Drawing.Size(65, 13);
			this.triggerLevelLabel.TabIndex = 26;
			this.triggerLevelLabel.Text = "Trigger &level";
			this.triggerLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// triggerSlopeLabel
			// 
			this.triggerSlopeLabel.AutoSize = true;
			this.triggerSlopeLabel.Location = new System.Drawing.Point(20, 74);
			this.triggerSlopeLabel.Name = "triggerSlopeLabel";
			this.triggerSlopeLabel.Size = new System.Drawing.Size(68, 13);
			this.triggerSlopeLabel.TabIndex = 24;
			this.triggerSlopeLabel.Text = "Trigger sl&ope";
			this.triggerSlopeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 219);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(251, 22);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.Stretch = false;
			this.statusStrip1.TabIndex = 28;
			this.statusStrip1.Text = "toolStripStatusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(236, 17);
			this.toolStripStatusLabel1.Spring = true;
			// 
			// triggerSourceComboBox
			// 
			this.triggerSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.triggerSourceComboBox.FormattingEnabled = true;
			this.triggerSourceComboBox.Location = new System.Drawing.Point(103, 17);
			this.triggerSourceComboBox.Name = "triggerSourceComboBox";
			this.triggerSourceComboBox.Size = new System.Drawing.Size(112, 21);
			this.triggerSourceComboBox.TabIndex = 29;
			this.triggerSourceComboBox.SelectedIndexChanged += new System.EventHandler(this.triggerSourceComboBox_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(19, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(75, 13);
			this.label3.TabIndex = 30;
			this.label3.Text = "Trigger &source";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// proLinkLabel
			// 
			this.proLinkLabel.AutoSize = true;
			this.proLinkLabel.Location = new System.Drawing.Point(67, 155);
			this.proLinkLabel.Name = "proLinkLabel";
			this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
			this.proLinkLabel.TabIndex = 31;
			this.proLinkLabel.TabStop = true;
			this.proLinkLabel.Text = "Available in TracerDAQ Pro";
			this.proLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ProLinkLabel_Clicked);
			// 
			// OscilloscopeTriggerConfigEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(251, 241);
			this.Controls.Add(this.proLinkLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.triggerSourceComboBox);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.triggerModeComboBox);
			this.Controls.Add(this.triggerLevelNumericUpDown);
			this.Controls.Add(this.triggerSlopeComboBox);
			this.Controls.Add(this.triggerLevelLabel);
			this.Controls.Add(this.triggerSlopeLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.setupHwTriggerButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OscilloscopeTriggerConfigEditor";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Trigger Settings";
			this.Load += new System.EventHandler(this.TriggerConfigEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this.triggerLevelNumericUpDown)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Closing without OK while External is selected and Instrument.m_edition is 0 recalls the
		/// Load snapshot and restores the level box format; OK sets m_accept so that its close
		/// keeps the edits.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if(this.triggerSource == TriggerSource.External && (int)Instrument.m_edition == 0 && !m_accept)
			{
				this.RestoreDecimalPlacesAndIncrements();
				m_Oscilloscope.RecallTempConfig(m_TempDirectory + "Config.tmp");
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// Maps the chosen entry to a TriggerSource, writes it to the oscilloscope, and enables
		/// either the channel controls or the hardware setup button. The trigger message is sent to
		/// the owner even while loading.
		/// </summary>
		private void triggerSourceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!m_FormLoading)
			{
				this.triggerModeComboBox.ForeColor = System.Drawing.Color.Black;
				this.triggerLevelNumericUpDown.ForeColor = System.Drawing.Color.Black;
				this.triggerSlopeComboBox.ForeColor = System.Drawing.Color.Black;

				ChannelGroup chGrp = m_Oscilloscope.ChannelGroup;
				int numChannels = chGrp.NumberOfChannels; // Number of analog input channels.

				// Default kept when neither parsing nor name matching finds the entry.
				triggerSource = TriggerSource.Channel0;

				try
				{
					triggerSource = (TriggerSource) Enum.Parse(typeof(TriggerSource), triggerSourceComboBox.SelectedItem.ToString());
				}
				catch(Exception)
				{
					for(int i = 0; i < numChannels; i++)
					{
						if (chGrp.GetChannel(i).Name == triggerSourceComboBox.SelectedItem )
						{
							triggerSource = (TriggerSource) Enum.Parse(typeof(TriggerSource), "Channel" + i.ToString());
						}
					}
				}

				// Written immediately; only the snapshot recall undoes it.
				m_Oscilloscope.TriggerSource = triggerSource; 

				if(m_Oscilloscope.TriggerSource == TriggerSource.External)
				{
					triggerModeComboBox.Enabled = false;
					triggerLevelNumericUpDown.Enabled = false;
					triggerSlopeComboBox.Enabled = false;
					setupHwTriggerButton.Enabled = true;
				}
				else
				{
					triggerModeComboBox.Enabled = true;
					triggerLevelNumericUpDown.Enabled = true;
					triggerSlopeComboBox.Enabled = true;
					setupHwTriggerButton.Enabled = false;

					if(m_Oscilloscope.TriggerSource != TriggerSource.External)
					{												
						// SelectedIndex doubles as the channel index here, which works because
						// channels fill the list before External.
						Channel myChannel = m_Oscilloscope.ChannelGroup.GetChannel(triggerSourceComboBox.SelectedIndex);
						
						SetControlRanges(triggerSourceComboBox.SelectedIndex);

						// Clamped as in Load, so the Value assignment stays inside the new
						// channel's limits.
						decimal channelLevel = Convert.ToDecimal(myChannel.TriggerLevel);
						if(channelLevel < triggerLevelNumericUpDown.Minimum)
						{
							channelLevel = triggerLevelNumericUpDown.Minimum;
						}
						if(channelLevel > triggerLevelNumericUpDown.Maximum)
						{
							channelLevel = triggerLevelNumericUpDown.Maximum;
						}

						triggerLevelNumericUpDown.Value  = channelLevel;
						triggerSlopeComboBox.SelectedIndex = (int) myChannel.TriggerSlope;
						triggerModeComboBox.SelectedIndex = (int) myChannel.triggerMode;
					}
				}

				if(triggerSourceComboBox.SelectedIndex != -1)
				{
					// Ranges are reloaded again for indices 1 to Count-2. Every channel's range is
					// already loaded above, before its level is set.
					if( triggerSourceComboBox.SelectedIndex > 0 && triggerSourceComboBox.SelectedIndex < triggerSourceComboBox.Items.Count - 1)
					{
						SetControlRanges(triggerSourceComboBox.SelectedIndex);
					}
				}

				// With External under edition 0, hardware setup stays off, the upgrade link shows
				// and OK is disabled, so the choice cannot be accepted; Cancel and OnClosing then
				// restore the snapshot.
				if(this.triggerSource == TriggerSource.External && (int)Instrument.m_edition == 0)
				{
					setupHwTriggerButton.Enabled = false;
					proLinkLabel.Visible = true;
					proLinkLabel.Enabled = true;
					okButton.Enabled = false;
				}
				else
				{
					proLinkLabel.Visible = false;
					proLinkLabel.Enabled = false;
					okButton.Enabled = true;
				}
			}

			m_OwnerForm.UpdateTriggerMessage("Trigger Source:  " + m_Oscilloscope.TriggerSource);
		}
		
		/// <summary>
		/// Set only by OK; tells OnClosing that the edits are to be kept.
		/// </summary>
		private bool m_accept;

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// OnClosing reads this flag when the OK DialogResult closes the dialog, so it must be
			// set here.
			m_accept = true;
			m_OwnerForm.UpdateTriggerMessage("Trigger Source:  " + m_Oscilloscope.TriggerSource);
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Undoes every live edit by reloading the Load snapshot. If OnClosing's condition also
			// holds, the snapshot is recalled a second time.
			this.RestoreDecimalPlacesAndIncrements();
			m_Oscilloscope.RecallTempConfig(m_TempDirectory + "Config.tmp");
			this.Close();
		}

		protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling stops the form from entering its pointer-help mode; the topic is opened
			// directly instead.
			e.Cancel = true;
			
			string localPath = @"/2-Oscilloscope/Setup/os_Configuring_DAQ_hardware.htm";

			HelpManager.ShowHelp(this, localPath);

			base.OnHelpButtonClicked (e);
		}

		/// <summary>
		/// Writes the new level to the channel at the source index, then validates it with
		/// displayMsgIfEqual true, so reaching the maximum shows a notice but keeps OK enabled.
		/// </summary>
		private void triggerLevelNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if(!m_FormLoading)
			{
				this.triggerLevelNumericUpDown.ForeColor = System.Drawing.Color.Black;

				Channel myChannel = m_Oscilloscope.ChannelGroup.GetChannel(triggerSourceComboBox.SelectedIndex);
				myChannel.TriggerLevel = Convert.ToSingle(triggerLevelNumericUpDown.Value);

				this.ValidateTriggerLevel(Convert.ToDecimal(myChannel.TriggerLevel), true);
			}
		}

		private void triggerLevelNumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// Tag false means the last check failed; rewriting Text from Value drops the rejected
			// typed text when focus leaves.
			if(triggerLevelNumericUpDown.Tag != null)
			{
				if((bool)triggerLevelNumericUpDown.Tag == false)
				{
					triggerLevelNumericUpDown.Text = this.triggerLevelNumericUpDown.Value.ToString();
				}
			}

			// Leaving the box clears any warning and re-enables OK, whatever the check decided.
			this.UpdateStatusLabel("", false);
			okButton.Enabled = true;
		}

		private void triggerLevelNumericUpDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.triggerLevelNumericUpDown.ForeColor != System.Drawing.Color.Black)
			{
				this.triggerLevelNumericUpDown.ForeColor = System.Drawing.Color.Black;
			}

			// Checks the raw typed text, not Value, since typing does not change Value until the
			// box commits its text.
			this.ValidateTriggerLevel(false); 

			// Runs after the check because it reads the Tag that the check sets.
			this.SetDecimalPlaces(e, this.triggerLevelNumericUpDown);
		}

		private void triggerSlopeComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if(!m_FormLoading)
			{
				this.triggerSlopeComboBox.ForeColor = System.Drawing.Color.Black;

				Channel myChannel = m_Oscilloscope.ChannelGroup.GetChannel(triggerSourceComboBox.SelectedIndex);
				String slopeString = this.triggerSlopeComboBox.SelectedItem.ToString();
				// Item text must match a Slope member name, Rising or Falling.
				myChannel.TriggerSlope = (Slope) Enum.Parse(typeof(Slope), slopeString);
			}
		}

		private void triggerSlopeComboBox_DropDown(object sender, System.EventArgs e)
		{
			// Opening the list shows black text and closing it puts back the earlier colour, so
			// whatever colour the box had survives browsing the list.
			this.triggerSlopeColorBeforeDropDown = this.triggerSlopeComboBox.ForeColor;
			this.triggerSlopeComboBox.ForeColor = System.Drawing.Color.Black;
		}

		private void triggerSlopeComboBox_DropDownClosed(object sender, System.EventArgs e)
		{
			this.triggerSlopeComboBox.ForeColor = this.triggerSlopeColorBeforeDropDown;
		}

		private void triggerSlopeComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key press returns the text to black.
			if(this.triggerSlopeComboBox.ForeColor != System.Drawing.Color.Black)
			{
				this.triggerSlopeComboBox.ForeColor = System.Drawing.Color.Black;
			}
		}

		private System.Drawing.Color m_triggerModeColorBeforeDropDown;

		private void TriggerModeSelectionChanged(object sender, System.EventArgs e)
		{
			if(!m_FormLoading)
			{
				this.triggerModeComboBox.ForeColor = System.Drawing.Color.Black;

				// Item text must match a TriggerMode member name.
				TriggerMode triggerMode = (TriggerMode) Enum.Parse(typeof(TriggerMode), triggerModeComboBox.SelectedItem.ToString());

				ChannelGroup chGrp = m_Oscilloscope.ChannelGroup;

				// Skipped when no source is selected, since GetChannel is given the selection
				// index.
				if(triggerSourceComboBox.SelectedIndex >= 0)
				{
					Channel myChannel = m_Oscilloscope.ChannelGroup.GetChannel(triggerSourceComboBox.SelectedIndex);
					myChannel.TriggerMode = triggerMode;
				}

				m_OwnerForm.UpdateTriggerMessage("Trigger Source:  " + m_Oscilloscope.TriggerSource);
			}
		}

		private void TriggerModeDropDown(object sender, System.EventArgs e)
		{
			this.m_triggerModeColorBeforeDropDown = this.triggerModeComboBox.ForeColor;
			this.triggerModeComboBox.ForeColor = System.Drawing.Color.Black;
		}

		private void TriggerModeDropDownClosed(object sender, System.EventArgs e)
		{
			this.triggerModeComboBox.ForeColor = this.m_triggerModeColorBeforeDropDown;
		}

		private void TriggerModeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.triggerModeComboBox.ForeColor != System.Drawing.Color.Black)
			{
				this.triggerModeComboBox.ForeColor = System.Drawing.Color.Black;
			}
		}

		private void setupHwTriggerButton_Click(object sender, System.EventArgs e)
		{
			// The hard cast throws InvalidCastException if the configuration is of another type.
			MccDaqConfig config = (MccDaqConfig)m_Oscilloscope.DaqSettings.Config;
			MccDaqEditor daqEditor = config.editor;
			
			// The config dialog opens only when at least one device is listed; otherwise a warning
			// explains that no input channels were found.
			if (daqEditor.DeviceInfoList.Count > 0) 
			{
				m_Oscilloscope.DaqSettings.ShowConfigDialog(this);
			}
				
			else 
			{
				string message = "There are currently no input channels detected in your hardware configuration.";
				
				message += Environment.NewLine;
				message += Environment.NewLine;

				message += "Make sure you have first added your hardware devices to InstaCal.";		

				MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void ProLinkLabel_Clicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ULPropsInfo.GoToTracerDAQProURL();
		}

		#region Member Variables
		/// <summary>
		/// True while the constructor or Load fill controls; the selection and value handlers then
		/// skip writing to the oscilloscope.
		/// </summary>
		private bool m_FormLoading;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ComboBox triggerSourceComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel proLinkLabel;
		private System.Drawing.Color triggerSlopeColorBeforeDropDown;
		/// <summary>
		/// Last source chosen in the source handler; OnClosing reads it to decide on the restore.
		/// </summary>
		private TriggerSource triggerSource;
		#endregion

		/// <summary>
		/// The flag chooses red or black text. The message is always replaced, and an empty string
		/// with false clears the strip.
		/// </summary>
		private void UpdateStatusLabel(string msg, bool visible)
		{
			this.toolStripStatusLabel1.Text = msg;
			if(visible)
			{
				this.toolStripStatusLabel1.ForeColor = Color.Red;
			}
			else
			{
				this.toolStripStatusLabel1.ForeColor = Color.Black;
			}
		}

		/// <summary>
		/// Sets the level box limits from the range table entry for the channel index, or to -500
		/// and 500 when that entry is null.
		/// </summary>
		private void SetControlRanges(int channel)
		{
			RangeInfo rangeInfo = this.m_Oscilloscope.GetRangeInfo();

			if(rangeInfo.ranges[channel] != null)
			{
				this.triggerLevelNumericUpDown.Minimum = Convert.ToDecimal(rangeInfo.ranges[channel].lowerLimit);
				this.triggerLevelNumericUpDown.Maximum = Convert.ToDecimal(rangeInfo.ranges[channel].upperLimit);
			}
			else
			{
				this.triggerLevelNumericUpDown.Minimum = -500; 
				this.triggerLevelNumericUpDown.Maximum = 500;
			}	
		}

		/// <summary>
		/// Disables OK and sets Tag false first, so early returns leave the level rejected. With
		/// limits -10 and 10: 12 shows the exceeded text with OK off. 10 with displayMsgIfEqual
		/// true shows the reached notice with OK on and Tag still false. 10 with the flag false
		/// falls through to the accept path and sets Tag true.
		/// </summary>
		private void ValidateTriggerLevel(decimal value, bool displayMsgIfEqual)
		{
			okButton.Enabled = false;
			this.triggerLevelNumericUpDown.Tag = false;

			if(value == this.triggerLevelNumericUpDown.Maximum)
			{
				if(displayMsgIfEqual)
				{
					this.UpdateStatusLabel(m_MaxTriggerLevelReachedMsg, true);
					okButton.Enabled = true;
					return;
				}
			}
			else if (value < this.triggerLevelNumericUpDown.Minimum) 
			{
				this.UpdateStatusLabel(string.Format(m_MinTriggerLevelExceededMsg, this.triggerLevelNumericUpDown.Minimum), true);
				return;
			}

			else if (value > this.triggerLevelNumericUpDown.Maximum) 
			{
				this.UpdateStatusLabel(string.Format(m_MaxTriggerLevelExceededMsg, this.triggerLevelNumericUpDown.Maximum), true);
				return;
			}

			this.UpdateStatusLabel("", false);
			okButton.Enabled = true;
			this.triggerLevelNumericUpDown.Tag = true;
		}

		/// <summary>
		/// Text that Convert.ToDecimal cannot parse, such as a lone minus sign, marks the level
		/// rejected and disables OK without a status message.
		/// </summary>
		private void ValidateTriggerLevel(bool displayMsgIfEqual)
		{
			decimal inputValue;
			try
			{
				inputValue = Convert.ToDecimal(this.triggerLevelNumericUpDown.Text);
				ValidateTriggerLevel(inputValue, displayMsgIfEqual);
			}
			catch(Exception)
			{
				this.triggerLevelNumericUpDown.Tag = false;
				okButton.Enabled = false;
				
			}
		}
	
		/// <summary>
		/// Format of the level box at open, saved by Load and restored on Cancel or the OnClosing
		/// rollback.
		/// </summary>
		private int m_TriggerLevelDecimals;
		private decimal m_TriggerLevelIncrement;

		private void SaveDecimalPlacesAndIncrements()
		{
			this.m_TriggerLevelDecimals = this.triggerLevelNumericUpDown.DecimalPlaces;
			this.m_TriggerLevelIncrement = this.triggerLevelNumericUpDown.Increment;
		}

		private void RestoreDecimalPlacesAndIncrements()
		{
			this.triggerLevelNumericUpDown.DecimalPlaces = m_TriggerLevelDecimals;
			this.triggerLevelNumericUpDown.Increment = m_TriggerLevelIncrement;
		}

		/// <summary>
		/// Acts only after an accepted check (Tag true) and a digit, Delete or Backspace key. The
		/// decimal places then follow the digits typed after the point, capped at 6, and the
		/// increment becomes one unit in the last place.
		/// </summary>
		private void SetDecimalPlaces(System.Windows.Forms.KeyEventArgs e, System.Windows.Forms.NumericUpDown control)
		{
			if(control.Tag != null)
			{
				if((bool)control.Tag == true)
				{
					if( ((int)e.KeyCode >= (int)System.Windows.Forms.Keys.D0 &&  (int)e.KeyCode <= (int)System.Windows.Forms.Keys.D9)  ||
						  ((int)e.KeyCode >= (int)System.Windows.Forms.Keys.NumPad0 && (int)e.KeyCode <= (int)System.Windows.Forms.Keys.NumPad9) ||
						   e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back )
					{
						string decString = control.Text;
						int decimalIndex = decString.IndexOf('.');

						if(decimalIndex >= 0)
						{
							// The second child is cast to TextBoxBase to save the caret, since
							// changing DecimalPlaces reformats the text.
							System.Windows.Forms.TextBoxBase textBox = (System.Windows.Forms.TextBoxBase) control.Controls[1];
							int selectionStart = textBox.SelectionStart;

							// For example, 1.234 gives 3 decimals and increment 0.001; 2.12345678
							// gives 8, capped to 6, with increment 0.000001.
							int decimals = decString.Length - decimalIndex - 1;

							if(decimals > 6)
							{
								decimals = 6;
							}

							control.DecimalPlaces = decimals;

							control.Increment = (decimal) Convert.ToDouble(1/Math.Pow(10D, decimals));
			
							textBox.SelectionStart = selectionStart;
						}
						else
						{
							// Whole numbers are displayed while the arrows step by 0.1.
							control.DecimalPlaces = 0;
							control.Increment = (decimal) 0.1;
						}
					}
				}
			}
		}
	}
}
