/*
 * Lets the user pick one of four trigger modes for a strip chart and apply that mode's scan and
 * trigger settings to the chart. The constructor builds one page control per mode, stored in a
 * list indexed by the mode's enum value, and a tree with one node per mode. Selecting a node
 * initializes and mounts the matching page in the settings box, and that mounted page is the one
 * OK and SetParameters read from. Load saves the chart's configuration to a temp file, and the
 * Closing handler reloads that file on every close except OK. SetParameters applies the same kind
 * of settings without closing the dialog, but only when the chart's data source is Internal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using Action = RentaZa.TracerDAQ.Instruments.Action;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// A dialog that edits scan rate, timing and trigger mode for one StripChart. OK writes the
    /// mounted page's settings to the chart. Cancel, Esc and the close box reload the snapshot
    /// taken when the form loaded.
    /// </summary>
    public class StripChartTriggerConfigEditor : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TreeView triggerTypeTreeView;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private GroupBox groupBox1;
        private GroupBox settingsGroupBox;
        private StripChart m_StripChart;
        private StripChartForm m_OwnerForm;
        /// <summary>
        /// Folder for the Config.tmp snapshot, always ending in a backslash (see the constructor).
        /// </summary>
        private string m_TempDirectory;
        /// <summary>
        /// Holds the four page controls. A page's position in the list must equal its ETriggerType
        /// value, because AfterSelect looks pages up by that value.
        /// </summary>
        private ArrayList m_TriggerPageCtrlList;
        /// <summary>
        /// The page that OK, SetParameters and StatusChanged read from. It is normally the page
        /// last mounted by LoadPage, but the CurrentPage setter can change it without mounting
        /// anything.
        /// </summary>
        private StripChartTriggerPageControl m_CurrentPage;
        private StripChartTriggerTypeNone m_TriggerTypeNone;
        private StripChartTriggerTypeExternal m_TriggerTypeExternal;
        private StripChartTriggerTypeInternal m_TriggerTypeInternal;
        private StripChartTriggerTypeTimeInterval m_TriggerTypeTimeInterval;
        private LinkLabel proLinkLabel;
        private GroupBox groupBox2;
        private TextBox descriptionLabel;
        /// <summary>
        /// The last highlighted node and that node's colour before it was painted gray, so
        /// AfterSelect can restore it when another node is chosen.
        /// </summary>
        private TreeNode m_LastNode;
        private System.Drawing.Color m_SavedBackground;
        /// <summary>
        /// The node Load selects. It is kept across showings of the form, is set on OK, and can be
        /// set through the Node property.
        /// </summary>
        private TreeNode m_Node;
        /// <summary>
        /// Created only when OK or SetParameters applies the time-interval mode. StatusChanged
        /// forwards to it.
        /// </summary>
        private TimeIntervalTriggerDelegate m_TimeIntervalDelegate;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components owns the tooltip created with it in InitializeComponent, so disposing it
            // releases that tooltip too.
            if( disposing && components != null)
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartTriggerConfigEditor));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.triggerTypeTreeView = new System.Windows.Forms.TreeView();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.proLinkLabel = new System.Windows.Forms.LinkLabel();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.descriptionLabel = new System.Windows.Forms.TextBox();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(421, 320);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(340, 320);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // triggerTypeTreeView
            // 
            this.triggerTypeTreeView.Location = new System.Drawing.Point(15, 26);
            this.triggerTypeTreeView.Name = "triggerTypeTreeView";
            this.triggerTypeTreeView.ShowLines = false;
            this.triggerTypeTreeView.ShowPlusMinus = false;
            this.triggerTypeTreeView.ShowRootLines = false;
            this.triggerTypeTreeView.Size = new System.Drawing.Size(120, 162);
            this.triggerTypeTreeView.TabIndex = 0;
            this.toolTip1.SetToolTip(this.triggerTypeTreeView, "Selects the trigger type or no trigger");
            this.triggerTypeTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.triggerTypeTreeView_AfterSelect);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 428);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(511, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(496, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.proLinkLabel);
            this.groupBox1.Controls.Add(this.triggerTypeTreeView);
            this.groupBox1.Location = new System.Drawing.Point(12, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(152, 303);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Trigger Select";
            // 
            // proLinkLabel
            // 
            this.proLinkLabel.AutoSize = true;
            this.proLinkLabel.Location = new System.Drawing.Point(7, 219);
            this.proLinkLabel.Name = "proLinkLabel";
            this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
            this.proLinkLabel.TabIndex = 1;
            this.proLinkLabel.TabStop = true;
            this.proLinkLabel.Text = "Available in TracerDAQ Pro";
            this.proLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ProLinkLabel_Clicked);
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.Location = new System.Drawing.Point(174, 9);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new System.Drawing.Size(322, 303);
            this.settingsGroupBox.TabIndex = 12;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "Settings";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.descriptionLabel);
            this.groupBox2.Location = new System.Drawing.Point(12, 343);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(484, 77);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.BackColor = System.Drawing.SystemColors.Control;
            this.descriptionLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.descriptionLabel.Location = new System.Drawing.Point(14, 16);
            this.descriptionLabel.Multiline = true;
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.ReadOnly = true;
            this.descriptionLabel.Size = new System.Drawing.Size(463, 56);
            this.descriptionLabel.TabIndex = 0;
            // 
            // StripChartTriggerConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(511, 450);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.settingsGroupBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StripChartTriggerConfigEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scan Rate/Trigger Settings";
            this.Load += new System.EventHandler(this.TriggerConfigEditor_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TriggerConfigEditor_Closing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public StripChartTriggerConfigEditor(StripChart stripChart, StripChartForm ownerForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_StripChart = stripChart;
            m_OwnerForm = ownerForm;
            // Example: with TEMP set to C:\Temp, the snapshot path becomes C:\Temp\Config.tmp. If
            // TEMP is unset, the path becomes c:\Config.tmp.
            m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
            if (null == m_TempDirectory)
            {
                m_TempDirectory = "c:";
            }
            m_TempDirectory += @"\";
            m_TriggerPageCtrlList = new ArrayList();

            //create a instance of each page and add it to the List box
            //add in order of enumeration
            m_TriggerTypeNone = new StripChartTriggerTypeNone(m_StripChart, m_OwnerForm, this);
            // Each cast in AfterSelect expects a specific type at index N, so adding pages out of
            // enum order would make that cast throw.
            m_TriggerPageCtrlList.Add(m_TriggerTypeNone);
            m_TriggerTypeInternal = new StripChartTriggerTypeInternal(m_StripChart, m_OwnerForm, this);
            m_TriggerPageCtrlList.Add(m_TriggerTypeInternal);
            m_TriggerTypeExternal = new StripChartTriggerTypeExternal(m_StripChart, m_OwnerForm, this);
            m_TriggerPageCtrlList.Add(m_TriggerTypeExternal);
            m_TriggerTypeTimeInterval = new StripChartTriggerTypeTimeInterval(m_StripChart, m_OwnerForm, this);
            m_TriggerPageCtrlList.Add(m_TriggerTypeTimeInterval);

            //default page is no trigger
            m_CurrentPage = m_TriggerTypeNone;

            //build treeview
            triggerTypeTreeView.Nodes.Clear();
            // The node texts are compared literally in AfterSelect and OnHelpButtonClicked. The
            // Node property picks a node by its position, so renaming or reordering nodes affects
            // all three.
            triggerTypeTreeView.Nodes.Add("None");
            triggerTypeTreeView.Nodes.Add("Internal");
            triggerTypeTreeView.Nodes.Add("External");
            triggerTypeTreeView.Nodes.Add("Time Interval");

            //set all pages to the same location
            int i;
            StripChartTriggerPageControl pc;
            for (i = 0; i < m_TriggerPageCtrlList.Count; i++)
            {
                pc = (StripChartTriggerPageControl)m_TriggerPageCtrlList[i];
                // Every page sits at the same point because LoadPage keeps only one page inside
                // settingsGroupBox at a time.
                pc.Location = new System.Drawing.Point(13, 24);
            }
        }

        private void TriggerConfigEditor_Load(object sender, System.EventArgs e)
        {
            // A snapshot is taken on every Load and is read back by any close but OK. OK leaves the
            // file in place.
            m_StripChart.SaveTempConfig(m_TempDirectory + @"Config.tmp");
            // The first showing defaults to the first node, None. Later showings reselect the node
            // saved by OK or set through Node.
            if (m_Node == null) m_Node = triggerTypeTreeView.Nodes[0];
            triggerTypeTreeView.SelectedNode = m_Node;
            // Setting SelectedNode to the node that is already selected raises no AfterSelect.
            // After a cancel, the Closing handler has also removed the page, so the handler is
            // called directly whenever the current page is not mounted.
            if (!settingsGroupBox.Controls.Contains(m_CurrentPage))
                triggerTypeTreeView_AfterSelect(triggerTypeTreeView, new TreeViewEventArgs(m_Node));

            // SelectedNode is not null here, because it was just set from m_Node.
            m_OwnerForm.UpdateTriggerMessage("Trigger Mode:  " + triggerTypeTreeView.SelectedNode.Text);
            m_CurrentPage.ParseControlsIntoText();              //make sure timeouts get shown
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            bool valid = true;

            // The selected node is saved before validation, so it becomes the node the next Load
            // selects even if this OK is rejected.
            m_Node = triggerTypeTreeView.SelectedNode;
            String nodeText = m_Node.Text;

            valid = m_CurrentPage.GetCurrentDlgSettings(true);
            if (valid)      //Close before writing config
            {
                Close();
            }
            else
            {
                // The OK button's DialogResult would otherwise end the modal dialog. Setting None
                // keeps the form open so the user can correct the page.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            //Because the ScanRate and ScanTimeSpan are mutually interdependent, setting one property will 
            //automatically set the other. When we set the ScanRate to the new value, the ScanTimeSpan will 
            //automatically be changed to be consistent with the new rate. Thus our ScanTimeSpan will not be 
            //set to the value we have stored in the m_CurrentPage.ScanTimespan. Therefore we must explicitly 
            //set the ScanTimeSpan to the new value after setting the ScanRate.
            if (m_CurrentPage.TriggerType == ETriggerType.TimeInterval)
            {
                // Example: the chart runs at 100 and the page asks for 10. Since 10 is less than
                // 100, the rate is set first and the time span second. If the page asks for 1000,
                // the time span is set first and the rate second. In both orders the time span is
                // written, so the page's value is applied.
                if (m_CurrentPage.ScanRate < m_StripChart.ScanRate)
                {
                    m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
                    m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
                }
                else
                {
                    m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
                    m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
                }
            }
            else
            {
                if (m_CurrentPage.ScanRate < m_StripChart.ScanRate)
                {
                    m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
                    m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
                }
                else
                {
                    m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
                    m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
                }
            }

            m_StripChart.ScanStartTime = m_CurrentPage.ScanStartTime;
            // A timeout applies only when the stop condition is a trigger count and the page enables
            // timeouts. SetParameters copies ScanTimeout without this test.
            if (m_CurrentPage.StopCondition == EStopCondition.eNumberOfTriggers && m_CurrentPage.EnableTimeouts)
            {
                m_StripChart.ScanTimeout = m_CurrentPage.ScanTimeout;
            }
            else
            {
                m_StripChart.ScanTimeout = 0;       //defeat timeout
            }

            String stringMessage = "Trigger Mode:  ";

            switch (m_CurrentPage.TriggerType)
            {
                case ETriggerType.None:                     //no trigger
                    // Like the time-interval case, this takes the count from the current page
                    // rather than from a specific page field.
                    m_StripChart.TriggerCount = m_CurrentPage.TriggerCount;
                    //Set properties that turn off triggering
                    m_StripChart.TriggerSource = TriggerSource.None;
                    //Stop the scan
                    m_StripChart.ExecuteAction(Action.Stop);
                    stringMessage += "None";
                    break;

                case ETriggerType.External:                     //external
                    //Sets the trigger count to be the count to be used if the stop condition does not involve time
                    // if the stop condition does involve time then we will use the count that was calculated for the
                    // previous chart before this scan was Started.
                    if (m_TriggerTypeExternal.StopCondition == EStopCondition.eNumberOfTriggers)
                    {
                        m_StripChart.TriggerCount = m_TriggerTypeExternal.TriggerCount;
                    }
                    else
                    {
                        m_StripChart.TriggerCount = m_TriggerTypeExternal.TimespanTriggerCount;
                    }
                    m_StripChart.TriggerSource = TriggerSource.External;
                    stringMessage += "External";
                    break;

                case ETriggerType.Internal:                     //internal
                    //Sets the trigger count to be the count to be used if the stop condition does not involve time
                    // if the stop condition does involve time then we will use the count that was calculated for the
                    // previous chart before this scan was Started.
                    if (m_TriggerTypeInternal.StopCondition == EStopCondition.eNumberOfTriggers)
                    {
                        m_StripChart.TriggerCount = m_TriggerTypeInternal.TriggerCount;
                    }
                    else
                    {
                        m_StripChart.TriggerCount = m_TriggerTypeInternal.TimespanTriggerCount;
                    }
                    // TriggerChannel is used twice: as the chart's trigger source, and, cast to
                    // int, as the index of the channel whose slope and level are then set.
                    m_StripChart.TriggerSource = m_TriggerTypeInternal.TriggerChannel;
                    m_StripChart.ChannelGroup.GetChannel((int)m_TriggerTypeInternal.TriggerChannel).TriggerSlope = m_TriggerTypeInternal.TriggerSlope;
                    m_StripChart.ChannelGroup.GetChannel((int)m_TriggerTypeInternal.TriggerChannel).TriggerLevel = m_TriggerTypeInternal.TriggerLevel;
                    stringMessage += "Internal";
                    break;
                case ETriggerType.TimeInterval:
                    m_StripChart.TriggerCount = m_CurrentPage.TriggerCount;
                    m_StripChart.TriggerSource = TriggerSource.Custom;
                    // A new delegate wraps the time-interval page on each OK in this mode,
                    // replacing the chart's previous custom trigger module.
                    m_TimeIntervalDelegate = new TimeIntervalTriggerDelegate(m_TriggerTypeTimeInterval);
                    m_StripChart.CustomTrigModule = m_TimeIntervalDelegate;
                    stringMessage += "Time interval";
                    string strWarning = "If your system time is synchronized through an Internet connection or\nLocal " +
                                        "Network connection, you may experience some drift in the interval\nbetween triggers." +
                                        "\n\nIf you experience a drift in the interval, contact your system administrator" +
                                        "\nto have the automatic synchronization of your system time disabled.";
                    // The warning appears on every OK in this mode, after Close has already run.
                    MessageBox.Show(strWarning, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
            // The owner form's message names the mode just applied, matching the text Load sends
            // for the selected node.
            m_OwnerForm.UpdateTriggerMessage(stringMessage);
        }

        private void TriggerConfigEditor_Closing(object sender, CancelEventArgs e)
        {
            // Every close but OK (the Cancel button, Esc, the close box) puts the snapshot back.
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
                return;

            //Tell the current page to cancel
            m_CurrentPage.Cancel();

            //force the controls to fold up before exiting with cancel
            if (m_TriggerPageCtrlList != null)
            {
                // Unmounting the page makes the next Load see it as not mounted, so that Load
                // re-initializes and remounts it through AfterSelect.
                settingsGroupBox.Controls.Remove(m_CurrentPage);
            }

            //Recall old configuration
            m_StripChart.RecallTempConfig(m_TempDirectory + @"Config.tmp");
        }

        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            // Setting Cancel stops the form from entering its click-for-help pointer mode, so the
            // help button opens the help page directly.
            e.Cancel = true;
            // Open help files
            String section = null;      //default with no section

            // Help pages map one-to-one to node texts. No selection shows the scan-rate page, and
            // an unknown text leaves section null.
            if (triggerTypeTreeView.SelectedNode == null)
            {
                section = "/1-Strip_Chart/Data_Operations/SC_ScanRate.htm";
            }
            else
            {
                if (triggerTypeTreeView.SelectedNode.Text == "None")
                {
                    section = "/1-Strip_Chart/Data_Operations/SC_ScanRate.htm";
                }
                else if (triggerTypeTreeView.SelectedNode.Text == "Internal")
                {
                    section = "/1-Strip_Chart/Data_Operations/sc_trigger.htm#Internal";
                }
                else if (triggerTypeTreeView.SelectedNode.Text == "External")
                {
                    section = "/1-Strip_Chart/Data_Operations/sc_trigger.htm#External";
                }
                else if (triggerTypeTreeView.SelectedNode.Text == "Time Interval")
                {
                    section = "/1-Strip_Chart/Data_Operations/sc_trigger.htm#TimeInterval";
                }
            }
            HelpManager.ShowHelp(this, section);
            base.OnHelpButtonClicked(e);
        }
        
        private void triggerTypeTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            //get the trigger Type from the text name
            string name = e.Node.Text;

            // The TracerDAQ Pro link is hidden by default. Each branch except None shows it again
            // when the edition is not Professional.
            proLinkLabel.Visible = false;
            proLinkLabel.Enabled = false;

            int cntr;
            if (name == "None")
            {
                // The enum value serves both as the list index and as the argument to Init. For
                // example, None gives index 0 only if ETriggerType.None is 0, which the
                // constructor's list order relies on.
                cntr = Convert.ToInt32(ETriggerType.None);
                StripChartTriggerTypeNone trigPage = (StripChartTriggerTypeNone)m_TriggerPageCtrlList[cntr];
                trigPage.Init((ETriggerType)cntr);
                LoadPage(trigPage);
            }
            else if (name == "External")
            {
                if (Instrument.m_edition != Edition.Professional)
                {
                    proLinkLabel.Visible = true;
                    proLinkLabel.Enabled = true;
                }
                cntr = Convert.ToInt32(ETriggerType.External);
                StripChartTriggerTypeExternal trigPage = (StripChartTriggerTypeExternal)m_TriggerPageCtrlList[cntr];
                trigPage.Init((ETriggerType)cntr);
                LoadPage(trigPage);
            }
            else if (name == "Internal")
            {
                if (Instrument.m_edition != Edition.Professional)
                {
                    proLinkLabel.Visible = true;
                    proLinkLabel.Enabled = true;
                }
                cntr = Convert.ToInt32(ETriggerType.Internal);
                StripChartTriggerTypeInternal trigPage = (StripChartTriggerTypeInternal)m_TriggerPageCtrlList[cntr];
                trigPage.Init((ETriggerType)cntr);
                LoadPage(trigPage);
            }
            else if (name == "Time Interval")
            {
                if (Instrument.m_edition != Edition.Professional)
                {
                    proLinkLabel.Visible = true;
                    proLinkLabel.Enabled = true;
                }
                cntr = Convert.ToInt32(ETriggerType.TimeInterval);
                StripChartTriggerTypeTimeInterval trigPage = (StripChartTriggerTypeTimeInterval)m_TriggerPageCtrlList[cntr];
                trigPage.Init((ETriggerType)cntr);
                LoadPage(trigPage);
            }

            // Only one node is gray at a time. For example, moving from None to Internal gives
            // None back its saved colour, saves Internal's current colour, and paints Internal
            // gray.
            if (m_LastNode != null) m_LastNode.BackColor = m_SavedBackground;
            m_SavedBackground = e.Node.BackColor;
            e.Node.BackColor = System.Drawing.Color.LightGray;
            m_LastNode = e.Node;
        }

        /// <summary>
        /// Status events are passed on only while the current page is the time-interval page. They
        /// go to the delegate created by the last OK or SetParameters in that mode.
        /// </summary>
        public void StatusChanged(StatusEventArgs statusEventArgs)
        {
            if(m_CurrentPage.TriggerType == ETriggerType.TimeInterval)
                m_TimeIntervalDelegate.StatusChanged(statusEventArgs);
        }

        public void SetParameters(ETriggerType triggerType)
        {
            //this method sets the instrument object to all ready
            //read only if instrument scanning
            if (m_StripChart.DataSource != DataSource.Internal)
                return;

            bool valid = true;

            // The page is validated with false here, while OK passes true. On failure,
            // DialogResult is set to None and the chart is left unchanged.
            valid = m_CurrentPage.GetCurrentDlgSettings(false);
            if (!valid)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            //Because the ScanRate and ScanTimeSpan are mutually interdependent, setting one property will 
            //automatically set the other. When we set the ScanRate to the new value, the ScanTimeSpan will 
            //automatically be changed to be consistent with the new rate. Thus our ScanTimeSpan will not be 
            //set to the value we have stored in the m_CurrentPage.ScanTimespan. Therefore we must explicitly 
            //set the ScanTimeSpan to the new value after setting the ScanRate.
            if (m_CurrentPage.ScanRate < m_StripChart.ScanRate)
            {
                m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
                m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
            }
            else
            {
                m_StripChart.ScanTimeSpan = Convert.ToSingle(m_CurrentPage.ScanTimespan.TotalSeconds);
                m_StripChart.ScanRate = (float)m_CurrentPage.ScanRate;
            }
            m_StripChart.ScanStartTime = m_CurrentPage.ScanStartTime;
            m_StripChart.ScanTimeout = m_CurrentPage.ScanTimeout;
            // Unlike OK, TriggerCount comes from the current page for every mode, and no owner
            // message or warning is produced.
            m_StripChart.TriggerCount = m_CurrentPage.TriggerCount;

            // The mode comes from the triggerType argument, not from the current page. Internal
            // settings are always read from the Internal page object.
            switch (triggerType)
            {
                case ETriggerType.None:                     //no trigger
                    //Set properties that turn off triggering
                    m_StripChart.TriggerSource = TriggerSource.None;
                    //Stop the scan
                    m_StripChart.ExecuteAction(Action.Stop);
                    break;

                case ETriggerType.External:                     //external
                    m_StripChart.TriggerSource = TriggerSource.External;
                    break;

                case ETriggerType.Internal:                     //internal
                    m_StripChart.TriggerSource = m_TriggerTypeInternal.TriggerChannel;
                    m_StripChart.ChannelGroup.GetChannel((int)m_TriggerTypeInternal.TriggerChannel).TriggerSlope = m_TriggerTypeInternal.TriggerSlope;
                    m_StripChart.ChannelGroup.GetChannel((int)m_TriggerTypeInternal.TriggerChannel).TriggerLevel = m_TriggerTypeInternal.TriggerLevel;
                    break;
                case ETriggerType.TimeInterval:
                    m_StripChart.TriggerSource = TriggerSource.Custom;
                    m_TimeIntervalDelegate = new TimeIntervalTriggerDelegate(m_TriggerTypeTimeInterval);
                    m_StripChart.CustomTrigModule = m_TimeIntervalDelegate;
                    break;
            }
        }

        public void EnableControlsForValidation(bool enabled)
        {
            // The OK button and the mode tree are switched together, so while disabled the user
            // can neither confirm nor change pages.
            okButton.Enabled = enabled;
            triggerTypeTreeView.Enabled = enabled;
        }

        public void UpdateStatusLabel(string msg, bool visible)
        {
            // The text is always replaced. visible only picks the colour: red when true, black
            // when false.
            ToolStripStatusLabel.Text = msg;
            if (visible)
            {
                ToolStripStatusLabel.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                ToolStripStatusLabel.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void LoadPage(StripChartTriggerPageControl pc)
        {
            //unmount existing page
            if (m_TriggerPageCtrlList != null)
            {
                // Removing a control that is not in the collection does nothing. This covers the
                // first call, when the default None page was never mounted.
                settingsGroupBox.Controls.Remove(m_CurrentPage);
            }
            //mount new one
            this.settingsGroupBox.Controls.Add(pc);
            // The new page becomes the source for later OK, SetParameters and StatusChanged calls.
            m_CurrentPage = pc;
        }

        #region Properties
        internal virtual StripChartTriggerPageControl CurrentPage
        {
            get
            {
                return m_CurrentPage;
            }
            // Sets the page read by OK and SetParameters without mounting it in settingsGroupBox.
            set
            {
                m_CurrentPage = value;
            }
        }

        /// <summary>
        /// The value is a node position from 0 to 3, in the constructor's order, and an index
        /// outside that range throws. The chosen node is also the one the next Load reselects.
        /// </summary>
        internal virtual int Node
        {
            set
            {
                m_Node = triggerTypeTreeView.Nodes[value];
                triggerTypeTreeView.SelectedNode = m_Node;
            }
        }

        public virtual StripChartTriggerTypeNone TriggerTypeNone
        {
            get
            {
                return m_TriggerTypeNone;
            }
        }

        public virtual StripChartTriggerTypeInternal TriggerTypeInternal
        {
            get
            {
                return m_TriggerTypeInternal;
            }
        }

        public virtual StripChartTriggerTypeExternal TriggerTypeExternal
        {
            get
            {
                return m_TriggerTypeExternal;
            }
        }


        public virtual StripChartTriggerTypeTimeInterval TriggerTypeTimeInterval
        {
            get
            {
                return m_TriggerTypeTimeInterval;
            }
        }

        /// <summary>
        /// Returns the designer's status label, which UpdateStatusLabel writes through.
        /// </summary>
        public virtual ToolStripStatusLabel ToolStripStatusLabel
        {
            get
            {
                return toolStripStatusLabel1;
            }
        }

        public virtual Button OKButton
        {
            get
            {
                return okButton;
            }
        }
        #endregion

        /// <summary>
        /// Shows text in the read-only, borderless description box below the settings.
        /// </summary>
        public void DisplayString(String str)
        {
            descriptionLabel.Text = str;
        }

        private void ProLinkLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the TracerDAQ Pro page through ULPropsInfo when the link shown for
            // non-Professional editions is clicked.
            ULPropsInfo.GoToTracerDAQProURL();
        }
    }
}
