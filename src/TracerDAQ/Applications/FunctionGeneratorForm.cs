/*
 * Hosts a function generator instrument control in a window and connects menus, dialogs and files
 * to it. The constructor builds the instrument first, with a one-channel sine default and DAQ
 * settings that depend on the edition, then lays out the menus and caps the channel count by the
 * device's analog-output channels. OnLoad applies preferences and can recall Last.fgc, and
 * FormClosing writes that file back, so one session carries into the next. Menu handlers save and
 * recall eight numbered user slots or a named file, download arbitrary waveform files into
 * channels, and open the DAQ, channel and display editors. Instrument status and error events
 * decide which menu items are enabled and what the status bar shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using RentaZa.TracerDAQ;
using RentaZa.TracerDAQ.Instruments;
using Action = RentaZa.TracerDAQ.Instruments.Action;


namespace TracerDAQ.Applications
{
    /// <summary>
    /// The main form for the Function Generator applicaton.
    /// </summary>
    /// <remarks>
    /// This form is the parent form for the TracerDAQ Instrument FunctionGenerator control.
    /// It provides a menu with five main dropdown menus:
    /// - File menu
    /// - Edit menu
    /// - View menu
    /// - Action menu
    /// - Help menu
    /// </remarks>
    public class FunctionGeneratorForm : Form
    {
        #region Declarations
        /// <summary> Number of predefined function generator configurations </summary>
        private const int m_NumberOfConfigurations = 8;
        /// <summary> The DAQ Settings error text </summary>
        protected const string daqConfigurationError = "DAQ settings are invalid";

        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Menu and status controls built in InitializeComponent; the File, Edit, View, Action and
        /// Help drop-downs route their Click events to the handlers further down.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        /// <summary>
        /// Eight save slots, one per ConfigId User0 to User7. InitializeComponent creates them
        /// disabled and OnLoad enables them, so they are only usable once the form has loaded.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
        /// <summary>
        /// Eight load slots matching the save slots. Their Enabled state is recomputed on every
        /// hover over Load Configuration, from whether the matching User file exists and is
        /// non-empty.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dAQConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem channelConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolTipsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// The status label shows the instrument status in black and error text in red;
        /// UpdateStatusMessage lets other code write to it without changing the colour.
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;

   
        #region FunctionGenerator variables

        /// <summary> TracerDAQ instrument </summary>
        private FunctionGenerator functionGenerator1;
        /// <summary> TracerDAQ configuration ID </summary>
        private ConfigId m_ConfigId;
        /// <summary>
        /// Supplies the configuration folder used for Last.fgc, the user slots and both named-file
        /// dialogs, plus the tool-tip flag, the LoadLastConfig flag and the arbitrary waveform
        /// folder.
        /// </summary>
        private FunctionGeneratorPreferences m_Preferences;
        /// <summary> Show the application tool tips </summary>
        private bool m_ShowToolTips;
        /// <summary> The Channel Editor instance </summary>
        private FunctionGeneratorChannelConfigEditor m_ChannelConfigEditor;
        /// <summary> The Display Editor instance </summary>
        private FunctionGeneratorDisplayConfigEditor m_DisplayConfigEditor;
        /// <summary> The About instance </summary>
        private AboutForm m_AboutForm;
        /// <summary>
        /// Both file dialogs are created on first use by the named load and save handlers and then
        /// kept, so later uses show the same dialog object with its last file name.
        /// </summary>
        private OpenFileDialog m_OpenConfigFileDlg;
        private SaveFileDialog m_SaveConfigFileDlg;
        /// <summary>
        /// Holds the extensions that match the entries of the filter string, in the same order.
        /// MakeConfigFilterString clears and refills it, so each call leaves one entry.
        /// </summary>
        private List<string> m_FileFormatList;

        /// <summary>
        /// Read at the start of each Open: when true and a waveform dialog already exists, that
        /// dialog is reused instead of rebuilt. The handler clears it straight after the check, so
        /// it affects one Open only.
        /// </summary>
        private bool m_retryDownload;
        /// <summary>
        /// Waveform file dialog from the most recent Open. After it closes, the download step reads
        /// its selected channel count and its channel data from it.
        /// </summary>
        private ArbitraryWave m_ArbitraryWave;

        /// <summary>
        /// Built with a reference to this form and handed to the instrument as its
        /// CustomConfigModule in the constructor.
        /// </summary>
        private FunctionGeneratorApplicatonConigModule m_CustomConfigModuleDelegate;
        /// <summary>
        /// Channel limit for this form: the smaller of the device's analog-output count and the
        /// instrument's edition limit, 16 for Professional and 1 otherwise. When it is 0, OnLoad
        /// leaves the instrument's limit and channel count untouched.
        /// </summary>
        public int m_MaxChannels = 0;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the disposing path releases the designer container; on the finalizer path
            // managed objects are left alone, as the dispose pattern requires.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Designer generated code

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionGeneratorForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.user0ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user1ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user2ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user3ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user4ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user5ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user6ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user7ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.namedConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.user0ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user1ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user2ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user3ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user4ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user5ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user6ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.user7ToolStripMenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.namedConfigurationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dAQConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.actionToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveConfigurationToolStripMenuItem,
            this.loadConfigurationToolStripMenuItem,
            this.toolStripSeparator2,
            this.preferencesToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // NewToolStripMenuItem
            // 
            this.NewToolStripMenuItem.Name = "NewToolStripMenuItem";
            this.NewToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.NewToolStripMenuItem.Text = "&New ...";
            this.NewToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.openToolStripMenuItem.Text = "&Open ...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // saveConfigurationToolStripMenuItem
            // 
            this.saveConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.user0ToolStripMenuItem_Save,
            this.user1ToolStripMenuItem_Save,
            this.user2ToolStripMenuItem_Save,
            this.user3ToolStripMenuItem_Save,
            this.user4ToolStripMenuItem_Save,
            this.user5ToolStripMenuItem_Save,
            this.user6ToolStripMenuItem_Save,
            this.user7ToolStripMenuItem_Save,
            this.toolStripSeparator4,
            this.namedConfigurationToolStripMenuItem});
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.saveConfigurationToolStripMenuItem.Text = "Sa&ve Configuration";
            // 
            // user0ToolStripMenuItem_Save
            // 
            this.user0ToolStripMenuItem_Save.Enabled = false;
            this.user0ToolStripMenuItem_Save.Name = "user0ToolStripMenuItem_Save";
            this.user0ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user0ToolStripMenuItem_Save.Text = "User&0";
            this.user0ToolStripMenuItem_Save.Click += new System.EventHandler(this.user0ToolStripMenuItem_Click);
            // 
            // user1ToolStripMenuItem_Save
            // 
            this.user1ToolStripMenuItem_Save.Enabled = false;
            this.user1ToolStripMenuItem_Save.Name = "user1ToolStripMenuItem_Save";
            this.user1ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user1ToolStripMenuItem_Save.Text = "User&1";
            this.user1ToolStripMenuItem_Save.Click += new System.EventHandler(this.user1ToolStripMenuItem_Click);
            // 
            // user2ToolStripMenuItem_Save
            // 
            this.user2ToolStripMenuItem_Save.Enabled = false;
            this.user2ToolStripMenuItem_Save.Name = "user2ToolStripMenuItem_Save";
            this.user2ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user2ToolStripMenuItem_Save.Text = "User&2";
            this.user2ToolStripMenuItem_Save.Click += new System.EventHandler(this.user2ToolStripMenuItem_Click);
            // 
            // user3ToolStripMenuItem_Save
            // 
            this.user3ToolStripMenuItem_Save.Enabled = false;
            this.user3ToolStripMenuItem_Save.Name = "user3ToolStripMenuItem_Save";
            this.user3ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user3ToolStripMenuItem_Save.Text = "User&3";
            this.user3ToolStripMenuItem_Save.Click += new System.EventHandler(this.user3ToolStripMenuItem_Click);
            // 
            // user4ToolStripMenuItem_Save
            // 
            this.user4ToolStripMenuItem_Save.Enabled = false;
            this.user4ToolStripMenuItem_Save.Name = "user4ToolStripMenuItem_Save";
            this.user4ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user4ToolStripMenuItem_Save.Text = "User&4";
            this.user4ToolStripMenuItem_Save.Click += new System.EventHandler(this.user4ToolStripMenuItem_Click);
            // 
            // user5ToolStripMenuItem_Save
            // 
            this.user5ToolStripMenuItem_Save.Enabled = false;
            this.user5ToolStripMenuItem_Save.Name = "user5ToolStripMenuItem_Save";
            this.user5ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user5ToolStripMenuItem_Save.Text = "User&5";
            this.user5ToolStripMenuItem_Save.Click += new System.EventHandler(this.user5ToolStripMenuItem_Click);
            // 
            // user6ToolStripMenuItem_Save
            // 
            this.user6ToolStripMenuItem_Save.Enabled = false;
            this.user6ToolStripMenuItem_Save.Name = "user6ToolStripMenuItem_Save";
            this.user6ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user6ToolStripMenuItem_Save.Text = "User&6";
            this.user6ToolStripMenuItem_Save.Click += new System.EventHandler(this.user6ToolStripMenuItem_Click);
            // 
            // user7ToolStripMenuItem_Save
            // 
            this.user7ToolStripMenuItem_Save.Enabled = false;
            this.user7ToolStripMenuItem_Save.Name = "user7ToolStripMenuItem_Save";
            this.user7ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user7ToolStripMenuItem_Save.Text = "User&7";
            this.user7ToolStripMenuItem_Save.Click += new System.EventHandler(this.user7ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(199, 6);
            // 
            // namedConfigurationToolStripMenuItem
            // 
            this.namedConfigurationToolStripMenuItem.Name = "namedConfigurationToolStripMenuItem";
            this.namedConfigurationToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.namedConfigurationToolStripMenuItem.Text = "&Named Configuration ...";
            this.namedConfigurationToolStripMenuItem.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Save_Click);
            // 
            // loadConfigurationToolStripMenuItem
            // 
            this.loadConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.user0ToolStripMenuItem_Load,
            this.user1ToolStripMenuItem_Load,
            this.user2ToolStripMenuItem_Load,
            this.user3ToolStripMenuItem_Load,
            this.user4ToolStripMenuItem_Load,
            this.user5ToolStripMenuItem_Load,
            this.user6ToolStripMenuItem_Load,
            this.user7ToolStripMenuItem_Load,
            this.toolStripSeparator5,
            this.namedConfigurationToolStripMenuItem1});
            this.loadConfigurationToolStripMenuItem.Name = "loadConfigurationToolStripMenuItem";
            this.loadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.loadConfigurationToolStripMenuItem.Text = "&Load Configuration";
            this.loadConfigurationToolStripMenuItem.MouseHover += new System.EventHandler(this.loadConfigurationToolStripMenuItem_MouseHover);
            // 
            // user0ToolStripMenuItem_Load
            // 
            this.user0ToolStripMenuItem_Load.Name = "user0ToolStripMenuItem_Load";
            this.user0ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user0ToolStripMenuItem_Load.Text = "User0";
            this.user0ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr0ToolStripMenuItem_Load_Click);
            // 
            // user1ToolStripMenuItem_Load
            // 
            this.user1ToolStripMenuItem_Load.Name = "user1ToolStripMenuItem_Load";
            this.user1ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user1ToolStripMenuItem_Load.Text = "User1";
            this.user1ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr1ToolStripMenuItem_Load_Click);
            // 
            // user2ToolStripMenuItem_Load
            // 
            this.user2ToolStripMenuItem_Load.Name = "user2ToolStripMenuItem_Load";
            this.user2ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user2ToolStripMenuItem_Load.Text = "User2";
            this.user2ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr2ToolStripMenuItem_Load_Click);
            // 
            // user3ToolStripMenuItem_Load
            // 
            this.user3ToolStripMenuItem_Load.Name = "user3ToolStripMenuItem_Load";
            this.user3ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user3ToolStripMenuItem_Load.Text = "User3";
            this.user3ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr3ToolStripMenuItem_Load_Click);
            // 
            // user4ToolStripMenuItem_Load
            // 
            this.user4ToolStripMenuItem_Load.Name = "user4ToolStripMenuItem_Load";
            this.user4ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user4ToolStripMenuItem_Load.Text = "User4";
            this.user4ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr4ToolStripMenuItem_Load_Click);
            // 
            // user5ToolStripMenuItem_Load
            // 
            this.user5ToolStripMenuItem_Load.Name = "user5ToolStripMenuItem_Load";
            this.user5ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user5ToolStripMenuItem_Load.Text = "User5";
            this.user5ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr5ToolStripMenuItem_Load_Click);
            // 
            // user6ToolStripMenuItem_Load
            // 
            this.user6ToolStripMenuItem_Load.Name = "user6ToolStripMenuItem_Load";
            this.user6ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user6ToolStripMenuItem_Load.Text = "User6";
            this.user6ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr6ToolStripMenuItem_Load_Click);
            // 
            // user7ToolStripMenuItem_Load
            // 
            this.user7ToolStripMenuItem_Load.Name = "user7ToolStripMenuItem_Load";
            this.user7ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user7ToolStripMenuItem_Load.Text = "User7";
            this.user7ToolStripMenuItem_Load.Click += new System.EventHandler(this.usr7ToolStripMenuItem_Load_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(199, 6);
            // 
            // namedConfigurationToolStripMenuItem1
            // 
            this.namedConfigurationToolStripMenuItem1.Name = "namedConfigurationToolStripMenuItem1";
            this.namedConfigurationToolStripMenuItem1.Size = new System.Drawing.Size(202, 22);
            this.namedConfigurationToolStripMenuItem1.Text = "&Named Configuration ...";
            this.namedConfigurationToolStripMenuItem1.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Load_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(174, 6);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.preferencesToolStripMenuItem.Text = "&Preferences ...";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(174, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dAQConfigurationToolStripMenuItem,
            this.channelConfigurationToolStripMenuItem,
            this.displayConfigurationToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // dAQConfigurationToolStripMenuItem
            // 
            this.dAQConfigurationToolStripMenuItem.Name = "dAQConfigurationToolStripMenuItem";
            this.dAQConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.dAQConfigurationToolStripMenuItem.Text = "DAQ &Hardware Settings ...";
            this.dAQConfigurationToolStripMenuItem.Click += new System.EventHandler(this.dAQConfigurationToolStripMenuItem_Click);
            // 
            // channelConfigurationToolStripMenuItem
            // 
            this.channelConfigurationToolStripMenuItem.Name = "channelConfigurationToolStripMenuItem";
            this.channelConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.channelConfigurationToolStripMenuItem.Text = "&Channel Settings ...";
            this.channelConfigurationToolStripMenuItem.Click += new System.EventHandler(this.channelConfigurationToolStripMenuItem_Click);
            // 
            // displayConfigurationToolStripMenuItem
            // 
            this.displayConfigurationToolStripMenuItem.Name = "displayConfigurationToolStripMenuItem";
            this.displayConfigurationToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.displayConfigurationToolStripMenuItem.Text = "&Display Settings ...";
            this.displayConfigurationToolStripMenuItem.Click += new System.EventHandler(this.displayConfigurationToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolTipsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // toolTipsToolStripMenuItem
            // 
            this.toolTipsToolStripMenuItem.Name = "toolTipsToolStripMenuItem";
            this.toolTipsToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.toolTipsToolStripMenuItem.Text = "Tool Tips";
            this.toolTipsToolStripMenuItem.Click += new System.EventHandler(this.toolTipsToolStripMenuItem_Click);
            // 
            // actionToolStripMenuItem
            // 
            this.actionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem});
            this.actionToolStripMenuItem.Name = "actionToolStripMenuItem";
            this.actionToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.actionToolStripMenuItem.Text = "&Action";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.startToolStripMenuItem.Text = "&Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.stopToolStripMenuItem.Text = "S&top";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpTopicsToolStripMenuItem
            // 
            this.helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
            this.helpTopicsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.helpTopicsToolStripMenuItem.Text = "&Help Topics";
            this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsMenuItemClick);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.aboutToolStripMenuItem.Text = "&About TracerDAQ";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusToolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 300);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(584, 24);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusToolStripStatusLabel
            // 
            this.statusToolStripStatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new System.Drawing.Size(569, 19);
            this.statusToolStripStatusLabel.Spring = true;
            this.statusToolStripStatusLabel.Text = "statusToolStripStatusLabel";
            // 
            // FunctionGeneratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 324);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(250, 100);
            this.Name = "FunctionGeneratorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Function Generator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FunctionGeneratorForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Constructor and Load Event handler

        /// <summary>
        /// Main form constructor
        /// </summary>
        public FunctionGeneratorForm(Edition edition)
        {
            // Set first because InitializeFunctionGenerator reads the edition to pick both the
            // channel limit and the DAQ settings layout.
            Instrument.m_edition = edition;

            // The Fill-docked instrument is added to Controls before InitializeComponent adds the
            // menu and status strips. WinForms docks later-added controls first, so the strips
            // take the top and bottom edges and the instrument fills what is left.
            InitializeFunctionGenerator();
            InitializeComponent();
            // Preferences are created before OnLoad, which reads the folder, the tool-tip flag and
            // the LoadLastConfig flag from them.
            m_Preferences = new FunctionGeneratorPreferences( this );
            m_FileFormatList = new List<string>();

            // Update number of channels based on number of DA channels on device 
            RangeInfo rsa = functionGenerator1.GetRangeInfo();
            // Example: a device with 2 analog-output channels in the Professional edition gives
            // Min(2, 16) = 2. A device with 4 in the Standard edition gives Min(4, 1) = 1, and a
            // device with none gives 0.
            int rangeCount = rsa.numberOfAoChannels;
            m_MaxChannels = Math.Min(rangeCount, functionGenerator1.MaxChannels);

            m_CustomConfigModuleDelegate = new FunctionGeneratorApplicatonConigModule(this);
            functionGenerator1.CustomConfigModule = m_CustomConfigModuleDelegate;
        }

        /// <summary>
        /// Main form OnLoad function. Updates the form.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Cache the ConfigId as the last built-in or user-saved configuration loaded
            m_ConfigId = functionGenerator1.ConfigId;

            // Enable these in case they were left disabled from a close
            user0ToolStripMenuItem_Save.Enabled = true;
            user1ToolStripMenuItem_Save.Enabled = true;
            user2ToolStripMenuItem_Save.Enabled = true;
            user3ToolStripMenuItem_Save.Enabled = true;
            user4ToolStripMenuItem_Save.Enabled = true;
            user5ToolStripMenuItem_Save.Enabled = true;
            user6ToolStripMenuItem_Save.Enabled = true;
            user7ToolStripMenuItem_Save.Enabled = true;

            // Save the instrument configuration path as the default Instrument path
            functionGenerator1.ConfigFolder = m_Preferences.ConfigurationFilePath;

            // Only a positive limit is pushed to the instrument. A channel group larger than the
            // limit is trimmed: 4 channels on a 2-channel device become 2.
            if (m_MaxChannels > 0)
            {
                functionGenerator1.MaxChannels = m_MaxChannels;
                if (functionGenerator1.ChannelGroup.NumberOfChannels > m_MaxChannels)
                {
                    functionGenerator1.ChannelGroup.NumberOfChannels = m_MaxChannels;
                }
            }

            // The check mark mirrors the preference. SetDaqEditorApplicationToolTips below passes
            // the same flag on to the DAQ editor.
            m_ShowToolTips = m_Preferences.ShowToolTips;
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;

            if (m_Preferences.LoadLastConfig && !DesignMode)
            {
                // Last.fgc is the file FormClosing writes. A zero-length file is treated as absent
                // and is not recalled.
                string filePath = m_Preferences.ConfigurationFilePath + @"\Last.fgc";
                if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
                    functionGenerator1.RecallTempConfig(filePath);
                Text = "Function Generator - Last.fgc configuration";
            }
            else
            {
                Text = "Function Generator - Default configuration";
            }

            // Start enabled and Stop disabled matches an idle instrument. Later StatusChanged
            // events keep the two items in step through EnableActionMenuItems.
            startToolStripMenuItem.Enabled = true;
            stopToolStripMenuItem.Enabled = false;
            SetDaqEditorApplicationToolTips();
            // Clears the designer's placeholder text from the status label.
            statusToolStripStatusLabel.Text = string.Empty;

            // make sure the chart is the active control so the keys will work
            // for shortcut functionality
            foreach (Control c in this.functionGenerator1.Controls)
            {
                // Only the first InstrumentPanel child gets focus; the loop stops there.
                if (c is InstrumentPanel)
                {
                    ActiveControl = c;
                    break;
                }
            }
        }

        #endregion

        #region Menu Event Handlers
        /// <summary>
        /// Event handler for New menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // With LoadLastConfig set, New returns to the last saved session. Otherwise it
            // restores the same colours, scheme and contrast that InitializeFunctionGenerator
            // applied.
            if (m_Preferences.LoadLastConfig)
            {
                string filePath = m_Preferences.ConfigurationFilePath + @"\Last.fgc";
                if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
                    functionGenerator1.RecallTempConfig(filePath);
            }
            else
            {
                functionGenerator1.BackColor = Color.Black;
                functionGenerator1.ForeColor = Color.Aqua;
                functionGenerator1.ColorScheme = ColorScheme.DeepSea;
                functionGenerator1.Contrast = 0.7f;
            }
            // Reset is issued after either branch. The DAQ dialog then opens only when the DAQ
            // settings allow user edits.
            functionGenerator1.ExecuteAction(Action.Reset);
            if (this.functionGenerator1.DaqSettings.IsConfigUserEditable)
                functionGenerator1.DaqSettings.ShowConfigDialog(this);
        }

        /// <summary>
        /// Handles the Click event for the ToolStripMenuItem.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both counts stay 0 in the Standard edition, where neither the channel check nor the
            // download below runs.
            int numberOfChannelsInDaq = 0;
            int numberOfChannelsSelected = 0;

            // A new waveform dialog is built unless one exists and a retry was flagged. In both
            // cases the flag is cleared, so it applies to this Open only.
            if (m_ArbitraryWave == null || m_retryDownload == false)
            {
                m_ArbitraryWave = new ArbitraryWave(functionGenerator1, m_Preferences.ArbitraryWaveformPath);
            }
            m_retryDownload = false;

            DialogResult dlgResult = DialogResult.None;
            // Loops until the result is OK or Cancel. Answering No to the channel warning sets the
            // result to No, so the waveform dialog opens again. Answering Yes ends the loop with
            // the DAQ dialog's result: OK there goes on to the download, and Cancel ends the Open
            // without one.
            while (dlgResult != DialogResult.OK && dlgResult != DialogResult.Cancel)
            {
                dlgResult = m_ArbitraryWave.ShowDialog();

                // In the Standard edition an OK from the waveform dialog ends the loop at once,
                // with no channel check.
                if (Instrument.m_edition == Edition.Professional && dlgResult != DialogResult.Cancel)
                {
                    // verify the number of channels in the file is less than or 
                    // equal to the number of channels set in the daq config
                    numberOfChannelsInDaq = functionGenerator1.ChannelGroup.NumberOfChannels;

                    numberOfChannelsSelected = m_ArbitraryWave.NumberOfChannelsSelected;
                    // Example: with 1 channel configured, a file with 3 selected channels raises
                    // the warning; 1 selected channel does not.
                    if (numberOfChannelsInDaq < numberOfChannelsSelected)
                    {
                        string text = "The number of channels selected exceeds the number of channels"
                                        + Environment.NewLine +
                                        "configured in the DAQ Hardware Settings."
                                        + Environment.NewLine + Environment.NewLine;
                        text += "Do you wish to change the DAQ Hardware Settings?";
                        dlgResult = MessageBox.Show(text, Application.ProductName, 
                                                    MessageBoxButtons.YesNo, 
                                                    MessageBoxIcon.Warning);

                        if (dlgResult == DialogResult.Yes)
                        {
                            int saveDaqNumChannels = functionGenerator1.ChannelGroup.NumberOfChannels;

                            // Temporarily set the channel count to the number needed to display the file so
                            // when the Daq config dialog comes up, it will start in a state that is conistent
                            // with the file selected. We also set the value to the maximum number of channels
                            // supported.
                            functionGenerator1.ChannelGroup.NumberOfChannels = Math.Min(m_MaxChannels, numberOfChannelsSelected);

                            // The DAQ dialog's result becomes the loop result, so OK or Cancel
                            // here ends the loop.
                            dlgResult = functionGenerator1.DaqSettings.ShowConfigDialog(this);
                            if (dlgResult == DialogResult.Cancel)
                            {
                                // User canceled the Config dialog
                                // restore the original number of channels
                                // so the dialog will show whats currently configured
                                functionGenerator1.ChannelGroup.NumberOfChannels = saveDaqNumChannels;
                            }
                        }
                    }
                }
            }

            // A Cancel from either dialog skips the download, and so does the Standard edition.
            if (Instrument.m_edition == Edition.Professional && dlgResult != DialogResult.Cancel)
            {
                // Download pro files to the daq settings
                float[,] waveData = m_ArbitraryWave.SelectedChannelData;
                // The group size follows the file, up to the device or edition limit, before any
                // channel is fetched.
                int channelCount = Math.Min(numberOfChannelsSelected, functionGenerator1.MaxChannels);
                // Example: 3 selected channels with a limit of 16 gives 3 channels. With 20
                // selected, the count becomes 16 and file channels 16 and up are not downloaded.
                functionGenerator1.ChannelGroup.NumberOfChannels = channelCount;
                // The data array is indexed as [channel, sample]. Each channel's row is copied
                // into its own one-dimensional array because SetArbitraryData takes a flat buffer.
                for (int channel = 0; channel < channelCount; channel++)
                {
                    // Get the data wave for this channel
                    float[] data = new float[waveData.GetLength(1)];
                    // Every channel uses the full second dimension, so all downloaded channels get
                    // the same sample count.
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = waveData[channel, i];
                    }

                    // Set arbitrary wave data
                    functionGenerator1.ChannelGroup.GetChannel(channel).Pattern.SetArbitraryData(data);
                    // The data is stored before the pattern type is switched to Arbitrary.
                    functionGenerator1.ChannelGroup.GetChannel(channel).Pattern.PatternType = PatternType.Arbitrary;
                }
            }
        }

        /// <summary>
        /// Event handler for Exit menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Close raises FormClosing, which writes Last.fgc before the window goes away.
            Close();
        }

        /// <summary>
        /// Event handler for FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FunctionGeneratorForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Runs on every close, whatever caused it. This save is what OnLoad and New recall
            // when LoadLastConfig is set.
            string preserve_config_filepath = m_Preferences.ConfigurationFilePath + @"\Last.fgc";
            functionGenerator1.SaveTempConfig(preserve_config_filepath);

            // Get the open forms.
            FormCollection fc = Application.OpenForms;
            // Gives focus to an open form named mainForm, if there is one, as this window closes.
            foreach (Form frm in fc)
            {
                //iterate through
                string name = frm.Name;
                if (name == "mainForm")
                {
                    frm.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// Event handler for Channel Configuration menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void channelConfigurationToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Create channel config dialog when needed
            if (m_ChannelConfigEditor == null) m_ChannelConfigEditor = new FunctionGeneratorChannelConfigEditor( functionGenerator1, this );
            // The editor is created on the first click, and the same instance is shown on later
            // clicks.
            m_ChannelConfigEditor.ShowDialog();
        }


        /// <summary>
        /// Event handler for DAQ Configuration menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dAQConfigurationToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Does nothing when the DAQ settings are locked against user edits.
            if (!functionGenerator1.DaqSettings.IsConfigUserEditable)
                return;

            if (functionGenerator1.DaqSettings.ShowConfigDialog(this) == DialogResult.OK)
            {
                MccDaqConfig config = functionGenerator1.DaqSettings.Config as MccDaqConfig;

                // Cluster i sets the units of channel i. Clusters with an empty Alpha are skipped
                // and keep their units. Any other cluster gets mA when its Gamma contains "mA",
                // and V otherwise.
                for (int i = 0; i < config.ConfigClusters.Length; i++)
                {
                    ConfigCluster cluster = config.ConfigClusters[i];
                    if (cluster.Alpha != string.Empty)
                    {
                        if (cluster.Gamma.Contains("mA"))
                        {
                            functionGenerator1.ChannelGroup.channel[i].units = "mA";
                        }
                        else
                        {
                            functionGenerator1.ChannelGroup.channel[i].units = "V";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for Display configuration menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displayConfigurationToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Created on the first click and reused afterwards, like the channel editor.
            if (m_DisplayConfigEditor == null) m_DisplayConfigEditor = new FunctionGeneratorDisplayConfigEditor( functionGenerator1, this );
            m_DisplayConfigEditor.ShowDialog();
        }

        #endregion

        #region Saving and Loading functions

        /// <summary>
        /// Asks whether an existing configuration file may be replaced.
        /// </summary>
        /// <param name="fileName"></param>
        private bool IsOkToWrite( string fileName )
        {
            // Starts true, so a file that does not exist is written without asking. Only an
            // explicit No from the prompt returns false.
            bool isOk = true;

            if(File.Exists(fileName))
            {
                DialogResult msgResult = MessageBox.Show("File " + fileName + " already exists." 
                    + "\n\nDo you want to replace it?", 
                    "Configuration File Warning", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Warning );

                if(msgResult == DialogResult.No)
                {
                    isOk = false;
                }
            }

            return isOk;
        }

        private void SaveUserConfig( ConfigId configId )
        {
            // ConfigId is set before the overwrite prompt, so it already names the new slot when
            // the user answers No. SaveConfig and the title both read it.
            functionGenerator1.ConfigId = configId;

            // Example: ConfigId.User3 gives "<ConfigFolder>\User3.fgc", because the enum converts
            // to its member name. The Load hover check builds the same name under
            // ConfigurationFilePath.
            string name = functionGenerator1.ConfigFolder + "\\" + configId + ".fgc";

            if(IsOkToWrite(name))
            {
                functionGenerator1.ExecuteAction( Action.SaveConfig );
                // The title names the slot, for example "Function Generator - User3
                // configuration".
                Text = "Function Generator - " + functionGenerator1.ConfigId + " configuration";
            }
        }

        /// <summary>
        /// Save the current configuration to the User0 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user0ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // The eight save handlers differ only in the ConfigId they pass to SaveUserConfig.
            SaveUserConfig( ConfigId.User0 );
        }

        /// <summary>
        /// Save the current configuration to the User1 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user1ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User1 );
        }

        /// <summary>
        /// Save the current configuration to the User2 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user2ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User2 );
        }

        /// <summary>
        /// Save the current configuration to the User3 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user3ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User3 );
        }

        /// <summary>
        /// Save the current configuration to the User4 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user4ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User4 );
        }

        /// <summary>
        /// Save the current configuration to the User5 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user5ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User5 );
        }

        /// <summary>
        /// Save the current configuration to the User6 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user6ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User6 );
        }

        /// <summary>
        /// Save the current configuration to the User7 configuration file. This allows the Function Generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void user7ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            SaveUserConfig( ConfigId.User7 );
        }

        private void namedConfigToolStripMenuItem_Save_Click( object sender, EventArgs e )
        {
            // Built on first use and kept. Its filter comes from MakeConfigFilterString, so filter
            // index 1 is the .fgc entry.
            if (m_SaveConfigFileDlg == null)
            {
                m_SaveConfigFileDlg = new SaveFileDialog();
                m_SaveConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_SaveConfigFileDlg.Filter = MakeConfigFilterString();
                m_SaveConfigFileDlg.FilterIndex = 1;
                m_SaveConfigFileDlg.RestoreDirectory = false;
            }

            if (m_SaveConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Named files go through SaveTempConfig with the chosen path, the same call
                // FormClosing uses for Last.fgc, and not through the ConfigId slots.
                functionGenerator1.SaveTempConfig( m_SaveConfigFileDlg.FileName );
                // Keeps only the part after the last backslash for the title: "...\Bench.fgc"
                // gives "Bench.fgc". A name with no backslash gives -1 + 1 = 0, so nothing is
                // removed.
                int lastIndex = m_SaveConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string configfile = m_SaveConfigFileDlg.FileName.Remove(0, lastIndex);
                Text = "Function Generator - " + configfile + " configuration";
            }
        }

        private void LoadUserConfig( ConfigId configId )
        {
            // ConfigId must be set before RecallConfig runs, because the action and the title both
            // use it.
            functionGenerator1.ConfigId = configId;
            functionGenerator1.ExecuteAction( Action.RecallConfig );

            Text = "Function Generator - " + functionGenerator1.ConfigId + " configuration";
        }

        /// <summary>
        /// Load the configuration saved at User0. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr0ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            // The eight load handlers differ only in the ConfigId. Their menu items carry whatever
            // Enabled state the last hover check set.
            LoadUserConfig( ConfigId.User0 );
        }

        /// <summary>
        /// Load the configuration saved at User1. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr1ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User1 );
        }

        /// <summary>
        /// Load the configuration saved at User2. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr2ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User2 );
        }

        /// <summary>
        /// Load the configuration saved at User3. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr3ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User3 );
        }

        /// <summary>
        /// Load the configuration saved at User4. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr4ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User4 );
        }

        /// <summary>
        /// Load the configuration saved at User5. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr5ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User5 );
        }

        /// <summary>
        /// Load the configuration saved at User6. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr6ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User6 );
        }

        /// <summary>
        /// Load the configuration saved at User7. This allows the function generator configuration to be saved and recalled at any time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usr7ToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            LoadUserConfig( ConfigId.User7 );
        }

        private void namedConfigToolStripMenuItem_Load_Click( object sender, EventArgs e )
        {
            // Built on first use and kept, with the same folder and filter as the named save
            // dialog.
            if (m_OpenConfigFileDlg == null)
            {
                m_OpenConfigFileDlg = new OpenFileDialog();
                m_OpenConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_OpenConfigFileDlg.Filter = MakeConfigFilterString();
                m_OpenConfigFileDlg.FilterIndex = 1;
                m_OpenConfigFileDlg.RestoreDirectory = false;
            }

            if (m_OpenConfigFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Recalls the chosen path with RecallTempConfig, mirroring the named save, and
                // trims the title the same way.
                functionGenerator1.RecallTempConfig( m_OpenConfigFileDlg.FileName );
                int lastIndex = m_OpenConfigFileDlg.FileName.LastIndexOf('\\') + 1;
                string configfile = m_OpenConfigFileDlg.FileName.Remove(0, lastIndex);
                Text = "Function Generator - " + configfile + " configuration";
            }
        }

        private void loadConfigurationToolStripMenuItem_MouseHover( object sender, EventArgs e )
        {
            bool enable;
            string file;
            // Runs on every hover, so slots saved earlier in the session show up. Index i matches
            // ConfigId.User{i}, up to the eight slot count.
            for (int i = 0; i < m_NumberOfConfigurations; i++)
            {
                // "User" as the save path gets it from ConfigId. This check reads
                // ConfigurationFilePath while saving uses ConfigFolder; OnLoad and the Preferences
                // handler keep the two equal.
                file = m_Preferences.ConfigurationFilePath + "\\User" + i.ToString() + ".fgc";

                // A missing file and a zero-length file both disable the slot.
                if (File.Exists(file) && new FileInfo(file).Length > 0)
                {
                    enable = true;
                }
                else
                {
                    enable = false;
                }

                // Maps the index to its fixed menu field. Any index past 7 falls to default and
                // changes nothing.
                switch (i)
                {
                    case 0:
                        user0ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 1:
                        user1ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 2:
                        user2ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 3:
                        user3ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 4:
                        user4ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 5:
                        user5ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 6:
                        user6ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    case 7:
                        user7ToolStripMenuItem_Load.Enabled = enable;
                        break;
                    default:
                        break;
                }
            }
        }

        private void toolTipsToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Flips the flag from the current check mark, then writes it back to the check mark
            // and the DAQ editor. The preference is not written, so OnLoad or an OK in Preferences
            // restores the stored value.
            if (toolTipsToolStripMenuItem.Checked)
            {
                m_ShowToolTips = false;
            }
            else
            {
                m_ShowToolTips = true;
            }
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;
            SetDaqEditorApplicationToolTips();
        }

        #endregion

        #region Action Event Handlers

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Start and Stop only issue actions. The menu items change when the instrument raises
            // StatusChanged.
            functionGenerator1.ExecuteAction(Action.Start);
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            functionGenerator1.ExecuteAction(Action.Stop);
        }
        #endregion

        #region Help Event Handlers
        private void aboutToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // A new About form is built for each click and closed after the modal dialog returns.
            m_AboutForm = new AboutForm();
            m_AboutForm.ShowDialog();
            m_AboutForm.Close();
        }

        /// <summary>
        /// Event handler for Help Topics item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void helpTopicsMenuItemClick( object sender, System.EventArgs e )
        {
            // Opens the function generator introduction topic, with this form as owner.
            HelpManager.ShowHelp( this, @"/3-Function_Generator/FG_Intro.htm" );
        }
        #endregion

        #region Accessors

        public int MaxChannels
        {
            // Read-only view of the channel limit; the public field holds the same value.
            get { return m_MaxChannels; }
        }

        public bool ShowToolTips
        {
            // Reflects the current tool-tip choice, whether it came from the menu toggle or from
            // Preferences.
            get { return m_ShowToolTips; }
        }
        #endregion

        #region Private Methods
        private void preferencesToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Only OK applies the changes. The slot folder and the tool-tip flag are copied in,
            // and LoadLastConfig is read from preferences when it is needed, so it has no copy
            // here.
            if (m_Preferences.ShowDialog() == DialogResult.OK)
            {
                functionGenerator1.ConfigFolder = m_Preferences.ConfigurationFilePath;
                
                m_ShowToolTips = m_Preferences.ShowToolTips;
                toolTipsToolStripMenuItem.Checked = m_ShowToolTips;
                SetDaqEditorApplicationToolTips();
            }
        }

        /// <summary>
        /// Instrument Status event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstrumentStatusChanged( object sender, StatusEventArgs e )
        {
            // Start and Stop follow Idle and Running. The three Edit items are enabled only while
            // Idle, so DAQ, channel and display settings cannot be opened in any other status.
            EnableActionMenuItems( e.Status );

            if(e.Status == Status.Idle)
            {
                EnableDaqSettingsMenuItems(true);
            }
            else
            {
                EnableDaqSettingsMenuItems(false);              
            }

            // Resets the colour to black in case an earlier error left the label red.
            statusToolStripStatusLabel.ForeColor = Color.Black;
            statusToolStripStatusLabel.Text = e.Status.ToString();
        }

        private void InstrumentErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            // The base exception is unwrapped, so an instrument exception wrapped inside others is
            // still found.
            InstrumentException instrumentException = e.Exception.GetBaseException() as InstrumentException;
            string errorMessage = instrumentException.ErrorMessage;

            // Two error codes get their own wording for the dialog. All other codes keep the
            // exception's own message.
            if (instrumentException.ErrorCode == ErrorCode.DaqConfiguration)
            {
                errorMessage = "The DAQ configuration settings contain invalid entries."
                    + Environment.NewLine + Environment.NewLine +
                    "You will need to configure the hardware settings" +
                    Environment.NewLine +
                    "before running the Function Generator.";
            }

            // A pacer overrun gets its own message. The branches below show it only through the
            // error dialog and put no red status text on the bar.
            if (instrumentException.ErrorCode == ErrorCode.PacerOverrunError)
            {
                errorMessage = "The waveform data could not be written to the D/A(s) at the current DAQ Rate."
                   + Environment.NewLine + Environment.NewLine +
                   "The DAQ Rate will be reduced by 10%.";
            }

            // A DAQ-config action turns the label red, shows the message, then opens the DAQ
            // dialog. OK clears the status text; any other result leaves the red text in place.
            if (instrumentException.ErrorAction == ErrorAction.ShowDaqConfigDialog)
            {
                statusToolStripStatusLabel.ForeColor = Color.Red;
                statusToolStripStatusLabel.Text = daqConfigurationError;
                MessageBox.Show(errorMessage, "TracerDAQ", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);

                // Show the configuration dialog.
                DialogResult result = functionGenerator1.DaqSettings.ShowConfigDialog(this);
                if (result == DialogResult.OK)
                {
                    // DAQ configuration is valid
                    statusToolStripStatusLabel.Text = "";
                }
            }
            else if (instrumentException.ErrorCode != ErrorCode.PacerOverrunError)
            {
                // Other errors, pacer overruns excepted, show the exception's original message in
                // red, not the substituted wording.
                statusToolStripStatusLabel.ForeColor = Color.Red;
                statusToolStripStatusLabel.Text = instrumentException.ErrorMessage;
            }

            // Checked apart from the branch above, so an error whose action is ShowErrorDialog
            // gets both the red status text and a dialog.
            if(instrumentException.ErrorAction == ErrorAction.ShowErrorDialog)
            {
                MessageBox.Show(errorMessage, "TracerDAQ", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
        }

        public void UpdateStatusMessage( string message )
        {
            // Only the text is replaced. A red colour left by an earlier error stays until the
            // next status change.
            statusToolStripStatusLabel.Text = message;
        }
        
        private void EnableActionMenuItems(Status status)
        {
            // Statuses other than Idle and Running leave both items as they were.
            if (status == Status.Idle)
            {
                startToolStripMenuItem.Enabled = true;
                stopToolStripMenuItem.Enabled = false;
            }
            else if (status == Status.Running)
            {
                startToolStripMenuItem.Enabled = false;
                stopToolStripMenuItem.Enabled = true;
            }
        }

        private string MakeConfigFilterString()
        {
            // Cleared first, so each call leaves exactly one entry. Entry 0 matches filter index
            // 1.
            m_FileFormatList.Clear();

            string fileFormatString = @"configuration files (*.fgc)|*.fgc";
            m_FileFormatList.Add( "fgc" );
            
            return fileFormatString;
        }

        private void SetDaqEditorApplicationToolTips()
        {
            // Direct cast. InitializeStd and InitializePro always install a MccDaqConfig, so
            // it holds unless DaqSettings is replaced with another type.
            MccDaqConfig config = (MccDaqConfig)functionGenerator1.DaqSettings.Config;
            MccDaqEditor dlg = config.editor;

            // The DAQ editor reads this flag to decide whether to show the application's tool
            // tips.
            dlg.showApplicationToolTips = m_ShowToolTips;
        }

        private void EnableDaqSettingsMenuItems(bool enable)
        {
            // Called with true only for Idle and with false for every other status.
            dAQConfigurationToolStripMenuItem.Enabled = enable;
            channelConfigurationToolStripMenuItem.Enabled = enable;
            displayConfigurationToolStripMenuItem.Enabled = enable;
        }

        private void InitializeFunctionGenerator()
        {
            // The instrument is built in code, not by the designer, so that edition-specific
            // settings exist before the menus are laid out.
            functionGenerator1 = new FunctionGenerator();

            this.functionGenerator1.BackColor = System.Drawing.Color.Black;
            this.functionGenerator1.ForeColor = System.Drawing.Color.Aqua;
            this.functionGenerator1.ColorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.DeepSea;
            this.functionGenerator1.Contrast = 0.7F;
            this.functionGenerator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.functionGenerator1.Location = new System.Drawing.Point(0, 24);
            this.functionGenerator1.Name = "functionGenerator1";
            this.functionGenerator1.Size = new System.Drawing.Size(492, 149);
            this.functionGenerator1.TabIndex = 0;
            
            this.functionGenerator1.Timebase = new RentaZa.TracerDAQ.Instruments.Timebase(1, new RentaZa.TracerDAQ.Instruments.Sweep(RentaZa.TracerDAQ.Instruments.SweepMode.Off, 1, 10, 1));
            // Default group: one enabled channel with a sine pattern. OnLoad or New may replace it
            // by recalling Last.fgc.
            functionGenerator1.ChannelGroup = new ChannelGroup(
                1,
                new Channel(
                    true,
                    new Pattern(PatternType.Sine, 1, 0, 0, 50, Multiplier.X1, 100)
                    )
                );

            // Errors and status changes from the instrument go to the two handlers that drive the
            // status bar and the enabled menu items.
            this.functionGenerator1.ErrorOccurred += new System.EventHandler<RentaZa.TracerDAQ.Instruments.ErrorOccurredEventArgs>( InstrumentErrorOccurred );
            functionGenerator1.StatusChanged += new System.EventHandler<StatusEventArgs>( InstrumentStatusChanged );

            // Default values
            if (Instrument.m_edition == Edition.Professional)
                functionGenerator1.MaxChannels = 16;
            else
                functionGenerator1.MaxChannels = 1;

            // The edition also picks the DAQ layout. Standard gets two clusters and Professional
            // gets more, and the DAQ dialog handler maps cluster i to channel i.
            if (Instrument.m_edition == Edition.Professional)
            {
                InitializePro();
            }
            else
            {
                InitializeStd();
            }

            // Added before InitializeComponent adds the strips, which the Fill docking relies on.
            Controls.Add(functionGenerator1);

        }

        private void InitializeStd()
        {
            // Standard settings start with two clusters whose fields are all empty, so the units
            // loop skips them until the DAQ dialog fills them in.
            functionGenerator1.DaqSettings = new DaqSettings(
                new MccDaqConfig(   
                    "Analog Out Only", // Prefix for file name 
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty) ),
                new DaqFilter(false, false, false, false, true, false, false, false)
                );
        }

        private void InitializePro()
        {
            // Professional settings use the same file-name prefix and filter as Standard, with one
            // empty cluster per possible channel.
            functionGenerator1.DaqSettings = new DaqSettings(
                new MccDaqConfig(   
                    "Analog Out Only", // Prefix for file name 
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty),
                    new ConfigCluster(string.Empty, string.Empty, string.Empty)
                    ),
                new DaqFilter(false, false, false, false, true, false, false, false)
                );
        }

        #endregion

        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Checked each time the File menu opens. While the instrument runs, New, Open and both
            // configuration submenus are disabled, and Preferences and Exit stay available.
            if (functionGenerator1.Status == Status.Running)
            {
                //Disable the file commands
                NewToolStripMenuItem.Enabled = false;
                openToolStripMenuItem.Enabled = false;
                saveConfigurationToolStripMenuItem.Enabled = false;
                loadConfigurationToolStripMenuItem.Enabled = false;
            }
            else
            {
                // enable
                NewToolStripMenuItem.Enabled = true;
                openToolStripMenuItem.Enabled = true;
                saveConfigurationToolStripMenuItem.Enabled = true;
                loadConfigurationToolStripMenuItem.Enabled = true;
            }
        }
    }
}
