/*
 * Hosts a RateGenerator instrument control and connects a menu bar and status strip to it. The
 * constructor builds the instrument first, with channels and DAQ settings chosen by edition, then
 * the designer layout and the preferences. It then limits the channel count to the number of
 * counter channels the driver reports. OnLoad applies the preferences and, if asked, recalls
 * Last.rgc, which the FormClosing handler writes back out. Configurations can be saved to or
 * recalled from eight fixed User slots in the preferences folder, or a named file. The
 * instrument's StatusChanged and ErrorOccurred events drive the Start/Stop items, the Edit items
 * and the status label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using RentaZa.TracerDAQ.Instruments;
using Action = RentaZa.TracerDAQ.Instruments.Action;

namespace TracerDAQ.Applications {
    /// <summary>
    /// The main form for the Rate Generator instrument.
    /// </summary>

    public class RateGeneratorForm : Form {

        /// <summary>
        /// Loop bound for the User slot scan in the Load Configuration hover handler; it has to
        /// match the eight Save and eight Load items, User0 to User7.
        /// </summary>
        private const int m_NumberOfConfigurations = 8;

        /// <summary>
        /// Status label text shown when an instrument error asks for the DAQ configuration dialog
        /// to be opened.
        /// </summary>
        protected const string daqConfigurationError = "DAQ settings are invalid";

        #region Fields

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in IntializeRateGenerator before InitializeComponent runs, docked to fill the
        /// form, and the source of the StatusChanged and ErrorOccurred events handled below.
        /// </summary>
        private RateGenerator rateGenerator1;

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dAQConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// The eight Save slot items start disabled in the designer and are all enabled in OnLoad.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Save;
        /// <summary>
        /// The eight Load slot items start disabled and are switched on or off on each hover over
        /// Load Configuration, based on whether their files exist.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem user0ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user1ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user2ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user3ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user4ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user5ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user6ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem user7ToolStripMenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem actionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem namedConfigurationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolTipsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        /// <summary>
        /// The two editors and two file dialogs are created on first use and then reused, so a
        /// dialog's settings from its first creation carry over to later openings.
        /// </summary>
        private RateGeneratorChannelConfigEditor m_ChannelConfigEditor = null;
        private RateGeneratorDisplayConfigEditor m_DisplayConfigEditor = null;
        private AboutForm m_AboutForm = null;
        private OpenFileDialog m_OpenConfigFileDlg = null;
        private SaveFileDialog m_SaveConfigFileDlg = null;
        /// <summary>
        /// Rebuilt by MakeConfigFilterString each time a file dialog is first built; it then holds
        /// the single extension "rgc".
        /// </summary>
        private List<string> m_FileFormatList;
        /// <summary>
        /// Captured from the instrument in OnLoad.
        /// </summary>
        private ConfigId m_ConfigId;
        /// <summary>
        /// Supplies the configuration folder, the tool-tip flag and the load-last flag; it is
        /// constructed with this form after InitializeComponent.
        /// </summary>
        private RateGeneratorPreferences m_Preferences;
        /// <summary>
        /// Mirrors the Checked state of View &gt; Tool Tips and is pushed to the DAQ editor by
        /// SetDaqEditorApplicationToolTips.
        /// </summary>
        private bool m_ShowToolTips;
        /// <summary>
        /// Kept in a field as well as being handed to rateGenerator1.CustomConfigModule in the
        /// constructor.
        /// </summary>
        private RateGeneratorApplicationConfigModule m_CustomConfigModuleDelegate;
        /// <summary>
        /// The smaller of the driver's counter channel count and the instrument's edition limit;
        /// OnLoad applies it only when it is above zero.
        /// </summary>
        public int m_MaxChannels;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {

            // components is disposed only when disposing is true and the container exists;
            // base.Dispose must still run in every case.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Designer Generated Code

        /// <summary>
        /// Designer layout: five top menus, a status strip, and the Click, MouseHover,
        /// DropDownOpening and FormClosing handler wiring that the rest of the form relies on.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RateGeneratorForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.user0ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user1ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user2ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user3ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user4ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user5ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user6ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.user7ToolStripMenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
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
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.namedConfigurationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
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
            this.menuStrip1.Size = new System.Drawing.Size(564, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.saveConfigurationToolStripMenuItem,
            this.loadConfigurationToolStripMenuItem,
            this.toolStripSeparator1,
            this.preferencesToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.newToolStripMenuItem.Text = "&New...";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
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
            this.toolStripSeparator3,
            this.namedConfigurationToolStripMenuItem});
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.saveConfigurationToolStripMenuItem.Text = "&Save Configuration";
            // 
            // user0ToolStripMenuItem_Save
            // 
            this.user0ToolStripMenuItem_Save.Enabled = false;
            this.user0ToolStripMenuItem_Save.Name = "user0ToolStripMenuItem_Save";
            this.user0ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user0ToolStripMenuItem_Save.Text = "User&0";
            this.user0ToolStripMenuItem_Save.Click += new System.EventHandler(this.user0ToolStripMenuItem_Save_Click);
            // 
            // user1ToolStripMenuItem_Save
            // 
            this.user1ToolStripMenuItem_Save.Enabled = false;
            this.user1ToolStripMenuItem_Save.Name = "user1ToolStripMenuItem_Save";
            this.user1ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user1ToolStripMenuItem_Save.Text = "User&1";
            this.user1ToolStripMenuItem_Save.Click += new System.EventHandler(this.user1ToolStripMenuItem_Save_Click);
            // 
            // user2ToolStripMenuItem_Save
            // 
            this.user2ToolStripMenuItem_Save.Enabled = false;
            this.user2ToolStripMenuItem_Save.Name = "user2ToolStripMenuItem_Save";
            this.user2ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user2ToolStripMenuItem_Save.Text = "User&2";
            this.user2ToolStripMenuItem_Save.Click += new System.EventHandler(this.user2ToolStripMenuItem_Save_Click);
            // 
            // user3ToolStripMenuItem_Save
            // 
            this.user3ToolStripMenuItem_Save.Enabled = false;
            this.user3ToolStripMenuItem_Save.Name = "user3ToolStripMenuItem_Save";
            this.user3ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user3ToolStripMenuItem_Save.Text = "User&3";
            this.user3ToolStripMenuItem_Save.Click += new System.EventHandler(this.user3ToolStripMenuItem_Save_Click);
            // 
            // user4ToolStripMenuItem_Save
            // 
            this.user4ToolStripMenuItem_Save.Enabled = false;
            this.user4ToolStripMenuItem_Save.Name = "user4ToolStripMenuItem_Save";
            this.user4ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user4ToolStripMenuItem_Save.Text = "User&4";
            this.user4ToolStripMenuItem_Save.Click += new System.EventHandler(this.user4ToolStripMenuItem_Save_Click);
            // 
            // user5ToolStripMenuItem_Save
            // 
            this.user5ToolStripMenuItem_Save.Enabled = false;
            this.user5ToolStripMenuItem_Save.Name = "user5ToolStripMenuItem_Save";
            this.user5ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user5ToolStripMenuItem_Save.Text = "User&5";
            this.user5ToolStripMenuItem_Save.Click += new System.EventHandler(this.user5ToolStripMenuItem_Save_Click);
            // 
            // user6ToolStripMenuItem_Save
            // 
            this.user6ToolStripMenuItem_Save.Enabled = false;
            this.user6ToolStripMenuItem_Save.Name = "user6ToolStripMenuItem_Save";
            this.user6ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user6ToolStripMenuItem_Save.Text = "User&6";
            this.user6ToolStripMenuItem_Save.Click += new System.EventHandler(this.user6ToolStripMenuItem_Save_Click);
            // 
            // user7ToolStripMenuItem_Save
            // 
            this.user7ToolStripMenuItem_Save.Enabled = false;
            this.user7ToolStripMenuItem_Save.Name = "user7ToolStripMenuItem_Save";
            this.user7ToolStripMenuItem_Save.Size = new System.Drawing.Size(202, 22);
            this.user7ToolStripMenuItem_Save.Text = "User&7";
            this.user7ToolStripMenuItem_Save.Click += new System.EventHandler(this.user7ToolStripMenuItem_Save_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(199, 6);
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
            this.toolStripSeparator4,
            this.namedConfigurationToolStripMenuItem1});
            this.loadConfigurationToolStripMenuItem.Name = "loadConfigurationToolStripMenuItem";
            this.loadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.loadConfigurationToolStripMenuItem.Text = "&Load Configuration";
            this.loadConfigurationToolStripMenuItem.MouseHover += new System.EventHandler(this.loadConfigurationToolStripMenuItem_MouseHover);
            // 
            // user0ToolStripMenuItem_Load
            // 
            this.user0ToolStripMenuItem_Load.Enabled = false;
            this.user0ToolStripMenuItem_Load.Name = "user0ToolStripMenuItem_Load";
            this.user0ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user0ToolStripMenuItem_Load.Text = "User&0";
            this.user0ToolStripMenuItem_Load.Click += new System.EventHandler(this.user0ToolStripMenuItem_Load_Click);
            // 
            // user1ToolStripMenuItem_Load
            // 
            this.user1ToolStripMenuItem_Load.Enabled = false;
            this.user1ToolStripMenuItem_Load.Name = "user1ToolStripMenuItem_Load";
            this.user1ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user1ToolStripMenuItem_Load.Text = "User&1";
            this.user1ToolStripMenuItem_Load.Click += new System.EventHandler(this.user1ToolStripMenuItem_Load_Click);
            // 
            // user2ToolStripMenuItem_Load
            // 
            this.user2ToolStripMenuItem_Load.Enabled = false;
            this.user2ToolStripMenuItem_Load.Name = "user2ToolStripMenuItem_Load";
            this.user2ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user2ToolStripMenuItem_Load.Text = "User&2";
            this.user2ToolStripMenuItem_Load.Click += new System.EventHandler(this.user2ToolStripMenuItem_Load_Click);
            // 
            // user3ToolStripMenuItem_Load
            // 
            this.user3ToolStripMenuItem_Load.Enabled = false;
            this.user3ToolStripMenuItem_Load.Name = "user3ToolStripMenuItem_Load";
            this.user3ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user3ToolStripMenuItem_Load.Text = "User&3";
            this.user3ToolStripMenuItem_Load.Click += new System.EventHandler(this.user3ToolStripMenuItem_Load_Click);
            // 
            // user4ToolStripMenuItem_Load
            // 
            this.user4ToolStripMenuItem_Load.Enabled = false;
            this.user4ToolStripMenuItem_Load.Name = "user4ToolStripMenuItem_Load";
            this.user4ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user4ToolStripMenuItem_Load.Text = "User&4";
            this.user4ToolStripMenuItem_Load.Click += new System.EventHandler(this.user4ToolStripMenuItem_Load_Click);
            // 
            // user5ToolStripMenuItem_Load
            // 
            this.user5ToolStripMenuItem_Load.Enabled = false;
            this.user5ToolStripMenuItem_Load.Name = "user5ToolStripMenuItem_Load";
            this.user5ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user5ToolStripMenuItem_Load.Text = "User&5";
            this.user5ToolStripMenuItem_Load.Click += new System.EventHandler(this.user5ToolStripMenuItem_Load_Click);
            // 
            // user6ToolStripMenuItem_Load
            // 
            this.user6ToolStripMenuItem_Load.Enabled = false;
            this.user6ToolStripMenuItem_Load.Name = "user6ToolStripMenuItem_Load";
            this.user6ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user6ToolStripMenuItem_Load.Text = "User&6";
            this.user6ToolStripMenuItem_Load.Click += new System.EventHandler(this.user6ToolStripMenuItem_Load_Click);
            // 
            // user7ToolStripMenuItem_Load
            // 
            this.user7ToolStripMenuItem_Load.Enabled = false;
            this.user7ToolStripMenuItem_Load.Name = "user7ToolStripMenuItem_Load";
            this.user7ToolStripMenuItem_Load.Size = new System.Drawing.Size(202, 22);
            this.user7ToolStripMenuItem_Load.Text = "User&7";
            this.user7ToolStripMenuItem_Load.Click += new System.EventHandler(this.user7ToolStripMenuItem_Load_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(199, 6);
            // 
            // namedConfigurationToolStripMenuItem1
            // 
            this.namedConfigurationToolStripMenuItem1.Name = "namedConfigurationToolStripMenuItem1";
            this.namedConfigurationToolStripMenuItem1.Size = new System.Drawing.Size(202, 22);
            this.namedConfigurationToolStripMenuItem1.Text = "&Named Configuration ...";
            this.namedConfigurationToolStripMenuItem1.Click += new System.EventHandler(this.namedConfigToolStripMenuItem_Load_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.preferencesToolStripMenuItem.Text = "&Preferences ...";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(174, 6);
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
            this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsToolStripMenuItem_Click);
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
            this.statusStrip1.Location = new System.Drawing.Point(0, 260);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(564, 24);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusToolStripStatusLabel
            // 
            this.statusToolStripStatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new System.Drawing.Size(549, 19);
            this.statusToolStripStatusLabel.Spring = true;
            this.statusToolStripStatusLabel.Text = "statusToolStripStatusLabel";
            // 
            // RateGeneratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 284);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(250, 100);
            this.Name = "RateGeneratorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rate Generator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RateGeneratorForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Constructors

        /// <summary>
        /// The order of the steps matters. The edition must be set before IntializeRateGenerator,
        /// because that method picks the Pro or Std setup from it. The instrument must exist before
        /// the driver range info and the custom config module are read from it.
        /// </summary>
        public RateGeneratorForm(Edition edition) {

            // A static field on Instrument, so every instrument created after this point sees the
            // same edition.
            Instrument.m_edition = edition;
            IntializeRateGenerator();
            
            // rateGenerator1 is already in Controls when the designer adds the status and menu
            // strips after it, so the filling instrument takes the space those docked strips
            // leave.
            InitializeComponent();
           

            // Needs this form, so it is built only after the designer controls exist.
            m_Preferences = new RateGeneratorPreferences(this);


            m_FileFormatList = new List<string>();

            MccDaqConfig config = (MccDaqConfig)(rateGenerator1.DaqSettings.Config);
            MccDaqEditor editor = config.editor;

            
            //get the hardware specified number of channels from the driver
            RangeInfo rinfo = rateGenerator1.GetRangeInfo();
            // For example, if the driver reports 4 counter channels, a Professional instrument
            // limited to 20 gets 4, and a Standard one limited to 1 gets 1.
            int numberOfCoChannels = rinfo.numberOfCoChannels;

            //m_MaxChannels is slightly redundant, but being on safe side
            m_MaxChannels = Math.Min(numberOfCoChannels, rateGenerator1.MaxChannels);

            //add the custom config module
            m_CustomConfigModuleDelegate = new RateGeneratorApplicationConfigModule(this);
            // Handing the module to the instrument lets its configuration handling call back into
            // this form.
            rateGenerator1.CustomConfigModule = m_CustomConfigModuleDelegate;

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// OnLoad runs after the constructor, so the instrument, the preferences and the menu items
        /// are all in place by now.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            
            m_ConfigId = rateGenerator1.ConfigId;
            
            // enable the user configuration save items
            user0ToolStripMenuItem_Save.Enabled =  true;
            user1ToolStripMenuItem_Save.Enabled =  true;
            user2ToolStripMenuItem_Save.Enabled =  true;
            user3ToolStripMenuItem_Save.Enabled =  true;
            user4ToolStripMenuItem_Save.Enabled =  true;
            user5ToolStripMenuItem_Save.Enabled =  true;
            user6ToolStripMenuItem_Save.Enabled =  true;
            user7ToolStripMenuItem_Save.Enabled =  true;
           
            // Set before any save or recall, so the slot files are read from and written to the
            // preferences folder.
            rateGenerator1.ConfigFolder = m_Preferences.ConfigurationFilePath;
         

            // A count of zero means the driver reported no counter outputs, and the edition
            // defaults stay as they are. For example, a two-channel group with m_MaxChannels 1 is
            // cut to one channel.
            if (m_MaxChannels > 0) {
                rateGenerator1.MaxChannels = m_MaxChannels;
                if (rateGenerator1.ChannelGroup.NumberOfChannels > m_MaxChannels) {
                    rateGenerator1.ChannelGroup.NumberOfChannels = m_MaxChannels;
                }
            }

            // The menu check mark and the flag start from the stored preference and are then kept
            // in step by the toggle handler.
            m_ShowToolTips = m_Preferences.ShowToolTips;
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;


            // Last.rgc is recalled only if it exists and is longer than 0 bytes. The title names
            // Last.rgc whenever the preference is on, whether or not a file was actually recalled.
            if (m_Preferences.LoadLastConfig && !this.DesignMode) {
                
                string path = m_Preferences.ConfigurationFilePath + "\\Last.rgc";
                if (File.Exists(path) == true) {
                    FileInfo info = new FileInfo(path);
                    long length = info.Length;
                    if (length > 0) {
                        rateGenerator1.RecallTempConfig(path);
                    }
                }
                this.Text = "Rate Generator - Last.rgc configuration";
            }
            else {
                this.Text = "Rate Generator - Default configuration";
            }

            // The starting Idle state; after this the StatusChanged events take over the Start and
            // Stop items.
            startToolStripMenuItem.Enabled = true;
            stopToolStripMenuItem.Enabled = false;

            SetDaqEditorApplicationToolTips();
            
            // Clears the designer's placeholder text from the status label.
            this.statusToolStripStatusLabel.Text = String.Empty;

            // Gives focus to the first InstrumentPanel among the instrument's child controls, if
            // there is one.
            foreach (Control control in rateGenerator1.Controls) {
                if (control is InstrumentPanel) {
                    this.ActiveControl = control;
                    break;
                }
            }
        }


        /// <summary>
        /// Returns true when the file does not exist or the user answers Yes to replacing it; it
        /// returns false only on No.
        /// </summary>
        private bool IsOkToWrite(string fileName) {
            bool writeOk = true;
            if (File.Exists(fileName)) {
                DialogResult result = MessageBox.Show("File " + fileName + " already exists." +
                    "\n\nDo you want to replace it?", "Configuration File Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result == DialogResult.No) {
                    writeOk = false;
                }
            }
            return writeOk;
        }


        /// <summary>
        /// The ConfigId is set before the check, so it stays changed even when the user declines to
        /// overwrite. For example, User3 with folder C:\Cfg checks C:\Cfg\User3.rgc, the same
        /// folder SaveConfig is given through ConfigFolder.
        /// </summary>
        private void SaveUserConfig(ConfigId configId) {
            rateGenerator1.ConfigId = configId;

            string fileName = rateGenerator1.ConfigFolder + "\\" + configId + ".rgc";
            
            if (IsOkToWrite(fileName) == true) {
                rateGenerator1.ExecuteAction(Action.SaveConfig);
                // The title uses the enum name, for example "Rate Generator - User3
                // configuration".
                this.Text = "Rate Generator - " + rateGenerator1.ConfigId + " configuration";
            }
        }

        /// <summary>
        /// Each of the eight Save handlers only maps its menu item to the matching ConfigId.
        /// </summary>
        private void user0ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User0);
        }

        private void user1ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User1);
        }

        private void user2ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User2);
        }

        private void user3ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User3);
        }

        private void user4ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User4);
        }

        private void user5ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User5);
        }

        private void user6ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User6);
        }

        private void user7ToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            SaveUserConfig(ConfigId.User7);
        }

        /// <summary>
        /// The dialog's starting folder and filter are set once, at first use. A later change of
        /// the preferences folder does not move this dialog.
        /// </summary>
        private void namedConfigToolStripMenuItem_Save_Click(object sender, EventArgs e) {
            if (m_SaveConfigFileDlg == null) {
                m_SaveConfigFileDlg = new SaveFileDialog();
                m_SaveConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_SaveConfigFileDlg.Filter = MakeConfigFilterString();
                m_SaveConfigFileDlg.FilterIndex = 1;
                m_SaveConfigFileDlg.RestoreDirectory = false;
            }
            if (m_SaveConfigFileDlg.ShowDialog() == DialogResult.OK) {
                rateGenerator1.SaveTempConfig(m_SaveConfigFileDlg.FileName);

                // The title shows only the file name. For example, "C:\Cfg\bench.rgc" has its last
                // backslash at 6, so the offset is 7 and the title gets "bench.rgc". A name with
                // no backslash gives an offset of 0 and is kept whole.
                int offset = m_SaveConfigFileDlg.FileName.LastIndexOf(@"\") + 1;
                string configName = m_SaveConfigFileDlg.FileName.Remove(0, offset);
                this.Text = "Rate Generator - " + configName + " configuration";
            }
        }


        /// <summary>
        /// No existence check is made here. The hover handler enables a slot only when its file
        /// exists and is not empty.
        /// </summary>
        private void LoadUserConfig(ConfigId configId) {
            rateGenerator1.ConfigId = configId;
            rateGenerator1.ExecuteAction(Action.RecallConfig);
            this.Text = "Rate Generator - " + rateGenerator1.ConfigId + " configuration";
        }

        /// <summary>
        /// Each of the eight Load handlers only maps its menu item to the matching ConfigId.
        /// </summary>
        private void user0ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User0);
        }

        private void user1ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User1);
        }

        private void user2ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User2);
        }

        private void user3ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User3);
        }

        private void user4ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User4);
        }

        private void user5ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User5);
        }

        private void user6ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User6);
        }

        private void user7ToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            LoadUserConfig(ConfigId.User7);
        }


        /// <summary>
        /// Built the same way as the save dialog, with its own instance, so the two dialogs keep
        /// separate last-used folders.
        /// </summary>
        private void namedConfigToolStripMenuItem_Load_Click(object sender, EventArgs e) {
            if (m_OpenConfigFileDlg == null) {
                m_OpenConfigFileDlg = new OpenFileDialog();
                m_OpenConfigFileDlg.InitialDirectory = m_Preferences.ConfigurationFilePath;
                m_OpenConfigFileDlg.Filter = MakeConfigFilterString();
                m_OpenConfigFileDlg.FilterIndex = 1;
                m_OpenConfigFileDlg.RestoreDirectory = false;
            }
            if (m_OpenConfigFileDlg.ShowDialog() == DialogResult.OK) {
                rateGenerator1.RecallTempConfig(m_OpenConfigFileDlg.FileName);
                
                // Same file-name trimming as in the named save handler.
                int offset = m_OpenConfigFileDlg.FileName.LastIndexOf(@"\") + 1;
                string configName = m_OpenConfigFileDlg.FileName.Remove(0, offset);
                this.Text = "Rate Generator - " + configName + " configuration";
            }
        }


        /// <summary>
        /// The User0 to User7 load items start disabled in the designer and are re-evaluated on
        /// every hover. A slot is enabled only when User&lt;i&gt;.rgc exists in the preferences
        /// folder and is longer than 0 bytes. A missing or empty file disables it. The loop bound
        /// m_NumberOfConfigurations must stay in step with the eight cases 0 to 7.
        /// </summary>
        private void loadConfigurationToolStripMenuItem_MouseHover(object sender, EventArgs e) {
            
            for (int i = 0; i < m_NumberOfConfigurations; i++) {
                if (File.Exists(m_Preferences.ConfigurationFilePath + "\\User" + i + ".rgc") == true) {
                    FileInfo info = new FileInfo(m_Preferences.ConfigurationFilePath + "\\User" + i + ".rgc");
                    long length = info.Length;
                    if (length > 0) {
                        // For example, a User2.rgc of 0 bytes takes the else branch, and case 2
                        // disables user2ToolStripMenuItem_Load.
                        switch (i) {
                            case 0:
                                user0ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 1:
                                user1ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 2:
                                user2ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 3:
                                user3ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 4:
                                user4ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 5:
                                user5ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 6:
                                user6ToolStripMenuItem_Load.Enabled = true;
                                break;
                            case 7:
                                user7ToolStripMenuItem_Load.Enabled = true;
                                break;
                        }
                    }
                    else {
                        switch (i) {
                            case 0:
                                user0ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 1:
                                user1ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 2:
                                user2ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 3:
                                user3ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 4:
                                user4ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 5:
                                user5ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 6:
                                user6ToolStripMenuItem_Load.Enabled = false;
                                break;
                            case 7:
                                user7ToolStripMenuItem_Load.Enabled = false;
                                break;
                        }
                    }
                }
                else {
                    switch (i) {
                        case 0:
                            user0ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 1:
                            user1ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 2:
                            user2ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 3:
                            user3ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 4:
                            user4ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 5:
                            user5ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 6:
                            user6ToolStripMenuItem_Load.Enabled = false;
                            break;
                        case 7:
                            user7ToolStripMenuItem_Load.Enabled = false;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// The editor is given both the instrument and this form, and is built on first use and
        /// reused after that.
        /// </summary>
        private void channelConfigurationToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_ChannelConfigEditor == null) {
                m_ChannelConfigEditor = new RateGeneratorChannelConfigEditor(this.rateGenerator1, this);
            }
            m_ChannelConfigEditor.ShowDialog();
        }

        /// <summary>
        /// Does nothing when the DAQ settings report they cannot be edited by the user.
        /// </summary>
        private void dAQConfigurationToolStripMenuItem_Click(object sender, EventArgs e) {
            if (rateGenerator1.DaqSettings.IsConfigUserEditable) {
                rateGenerator1.DaqSettings.ShowConfigDialog(this);
            }
        }


        /// <summary>
        /// Built lazily and reused, like the channel editor.
        /// </summary>
        private void displayConfigurationToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_DisplayConfigEditor == null) {
                m_DisplayConfigEditor = new RateGeneratorDisplayConfigEditor(this.rateGenerator1, this);
            }
            m_DisplayConfigEditor.ShowDialog();
        }


        // View Menu
        private void toolTipsToolStripMenuItem_Click(object sender, EventArgs e) {
            
            // CheckOnClick is not set on this item, so the handler inverts the flag itself and
            // writes it back to Checked.
            if (toolTipsToolStripMenuItem.Checked == true) {
                m_ShowToolTips = false;
            }
            else {
                m_ShowToolTips = true;
            }
            toolTipsToolStripMenuItem.Checked = m_ShowToolTips;
            // Pushes the new flag straight to the DAQ editor, so the change takes effect without
            // reopening it.
            SetDaqEditorApplicationToolTips();
        }


        /// <summary>
        /// Start and Stop are enabled or disabled by the StatusChanged handler, not here.
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e) {
            rateGenerator1.ExecuteAction(Action.Start);
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e) {
            rateGenerator1.ExecuteAction(Action.Stop);
        }


        /// <summary>
        /// A new AboutForm is built for each click; the field keeps only the last one.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            m_AboutForm = new AboutForm();
            m_AboutForm.ShowDialog();
            m_AboutForm.Close();
        }

        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e) {
            HelpManager.ShowHelp(this, "/4-Rate_Generator/RG_Intro.htm");
        }


        public bool ShowToolTips {
            get { return m_ShowToolTips; }
        }

        public int MaxChannels {
            get { return m_MaxChannels; }
        }


        /// <summary>
        /// Only an OK result applies changes. The new folder goes to the instrument, but open and
        /// save dialogs already built keep their first starting folder.
        /// </summary>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_Preferences.ShowDialog() == DialogResult.OK) {
                rateGenerator1.ConfigFolder = m_Preferences.ConfigurationFilePath;
                
                m_ShowToolTips = m_Preferences.ShowToolTips;
                toolTipsToolStripMenuItem.Checked = m_ShowToolTips;
                SetDaqEditorApplicationToolTips();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
           // Close raises FormClosing, which writes Last.rgc.
           Close();
        }

        /// <summary>
        /// Writes the current setup to Last.rgc in the preferences folder, which OnLoad and New
        /// read back when LoadLastConfig is on. Focus then passes to the first open form named
        /// "mainForm", if one exists.
        /// </summary>
        private void RateGeneratorForm_FormClosing(object sender, FormClosingEventArgs e) {
            rateGenerator1.SaveTempConfig(m_Preferences.ConfigurationFilePath + "\\Last.rgc");

            FormCollection all = Application.OpenForms;
            foreach (Form form in all) {
                string name = form.Name;
                if (name == "mainForm") {
                    form.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// Only Idle enables the DAQ, channel and display items; every other status disables them.
        /// The label goes back to black, replacing any red error text.
        /// </summary>
        private void InstrumentStatusChanged(object sender, StatusEventArgs e) {
            EnableActionMenuItems(e.Status);
            switch (e.Status) {
                case Status.Idle:
                    // You can only change your DAQ Hardware configuration when the app is Idle.
                    EnableDaqSettingsMenuItems(true);
                    break;
                default:
                    EnableDaqSettingsMenuItems(false);
                    break;
            }
            this.statusToolStripStatusLabel.ForeColor = Color.Black;
            this.statusToolStripStatusLabel.Text = e.Status.ToString();
        }

        /// <summary>
        /// The base exception is cast to InstrumentException. For error code 2004, the dialog text
        /// is replaced with a longer explanation. That text is used only in the ShowDaqConfigDialog
        /// branch; the label and the ShowErrorDialog box use ie.ErrorMessage.
        /// </summary>
        private void InstrumentErrorOccurred(object sender, ErrorOccurredEventArgs e) {
            InstrumentException ie = e.Exception.GetBaseException() as InstrumentException;

            string message = ie.ErrorMessage;

            if (ie.ErrorCode == 2004) {
                message = "The DAQ configuration settings contain invalid entries.";
                message += Environment.NewLine;
                message += Environment.NewLine;
                message += "You will need to configure the hardware settings";
                message += Environment.NewLine;
                message += "before running the Rate Generator.";
            }
            this.statusToolStripStatusLabel.ForeColor = Color.Red;

            if (ie.ErrorAction == ErrorAction.ShowDaqConfigDialog) {
                // The label shows the fixed DAQ error text until the config dialog returns OK, and
                // then it is cleared.
                this.statusToolStripStatusLabel.Text = daqConfigurationError;

                MessageBox.Show(message, "TracerDAQ", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Show the config dialog to correct the settings
                DialogResult result = rateGenerator1.DaqSettings.ShowConfigDialog(this);
                if (result == DialogResult.OK) {
                    this.statusToolStripStatusLabel.Text = String.Empty;
                }
            }
            else {
                this.statusToolStripStatusLabel.Text = ie.ErrorMessage;
            }

            // Checked separately from the branch above, so it shows its own box only for the
            // ShowErrorDialog action.
            if (ie.ErrorAction == ErrorAction.ShowErrorDialog) {
                MessageBox.Show(ie.ErrorMessage, "TracerDAQ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the label text only; its color stays as the last status or error handler left it.
        /// </summary>
        public void UpdateStatusMessage(string message) {
            this.statusToolStripStatusLabel.Text = message;
        }

        /// <summary>
        /// Statuses other than Idle and Running leave both items as they were.
        /// </summary>
        private void EnableActionMenuItems(Status status) {
            switch (status) {
                case Status.Idle:
                    this.startToolStripMenuItem.Enabled = true;
                    this.stopToolStripMenuItem.Enabled = false;
                    break;
                case Status.Running:
                    this.startToolStripMenuItem.Enabled = false;
                    this.stopToolStripMenuItem.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// All three Edit items are enabled or disabled together.
        /// </summary>
        private void EnableDaqSettingsMenuItems(bool enable) {
            dAQConfigurationToolStripMenuItem.Enabled = enable;
            channelConfigurationToolStripMenuItem.Enabled = enable;
            displayConfigurationToolStripMenuItem.Enabled = enable;
        }
        #endregion

        #region Custom Code
        /// <summary>
        /// Clears the list before adding "rgc", so repeated calls never add a second entry.
        /// </summary>
        private string MakeConfigFilterString() {
            m_FileFormatList.Clear();
            string filterString = "configuration files (*.rgc)|*.rgc";
            m_FileFormatList.Add("rgc");
            return filterString;
        }


        /// <summary>
        /// The cast assumes the DAQ config is an MccDaqConfig, as both edition setups create; any
        /// other type would throw InvalidCastException here.
        /// </summary>
        private void SetDaqEditorApplicationToolTips() {
            MccDaqConfig config = (MccDaqConfig)(rateGenerator1.DaqSettings.Config);
            MccDaqEditor editor = config.editor;
            editor.showApplicationToolTips = m_ShowToolTips;      
        }


        /// <summary>
        /// Sets the instrument's look and docking, and subscribes the status and error handlers.
        /// The edition setup follows, and the instrument is added to Controls last.
        /// </summary>
        private void IntializeRateGenerator()
        {
            rateGenerator1 = new RateGenerator();
            this.rateGenerator1.BackColor = Color.Black;
            this.rateGenerator1.ForeColor = Color.Aqua;
            this.rateGenerator1.ColorScheme = ColorScheme.DeepSea;
            this.rateGenerator1.Contrast = 0.7f;
            this.rateGenerator1.Dock = System.Windows.Forms.DockStyle.Fill;           
            this.rateGenerator1.Location = new System.Drawing.Point(0, 24);
            this.rateGenerator1.Name = "rateGenerator1";
            this.rateGenerator1.Size = new System.Drawing.Size(480, 380);
            this.rateGenerator1.TabIndex = 0;
            // Event Handlers
            rateGenerator1.ErrorOccurred += InstrumentErrorOccurred;
            rateGenerator1.StatusChanged += InstrumentStatusChanged;
            
            if (Instrument.m_edition == Edition.Professional)
            {
                InitializePro();
            }
            else
            {
                InitializeStd();
            }
            this.Controls.Add(rateGenerator1);
        }
        
        private void InitializeStd()
        {

            // Standard edition: one channel in the group, a limit of one channel, and DAQ settings
            // with two ConfigCluster entries.
            this.rateGenerator1.ChannelGroup = new ChannelGroup(2, new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)));
            rateGenerator1.MaxChannels=1;
            rateGenerator1.DaqSettings = new DaqSettings(
                new MccDaqConfig("Counter Out Only", new ConfigCluster("", "", ""), new ConfigCluster("", "", "")),
                new DaqFilter(false, false, false, false, false, false, true, false));
        }
        private void InitializePro()
        {
           // Professional edition: two channels, a limit of 20, and DAQ settings with a longer
           // list of ConfigCluster entries.
           this.rateGenerator1.ChannelGroup = new ChannelGroup(2, new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)), new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)));
           rateGenerator1.MaxChannels = 20;
            rateGenerator1.DaqSettings = new DaqSettings(new MccDaqConfig("Counter Out Only", new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", ""), new ConfigCluster("", "", "")), 
                new DaqFilter(false, false, false, false, false, false, true, false));

        }

        /// <summary>
        /// With LoadLastConfig on, New recalls a non-empty Last.rgc instead of resetting. Otherwise
        /// it rebuilds the edition's default ChannelGroup, the same one InitializePro or
        /// InitializeStd creates. MaxChannels, DaqSettings and the title are left unchanged on
        /// every path.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_Preferences.LoadLastConfig)
            {

                string path = m_Preferences.ConfigurationFilePath + "\\Last.rgc";
                if (File.Exists(path) == true)
                {
                    FileInfo info = new FileInfo(path);
                    long length = info.Length;
                    if (length > 0)
                    {
                        rateGenerator1.RecallTempConfig(path);
                    }
                }
            }
            else if (Instrument.m_edition == Edition.Professional)
            {
                rateGenerator1.ChannelGroup = new ChannelGroup(2, new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)), new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)));

            }
            else
            {
                rateGenerator1.ChannelGroup = new ChannelGroup(2, new Channel(true, new Pulse(100.0F, 50.0F, PulseState.Low)));

            }
            // Reached on every path, so New always ends by offering the DAQ dialog when the
            // settings can be edited.
            if (rateGenerator1.DaqSettings.IsConfigUserEditable)
            {
                rateGenerator1.DaqSettings.ShowConfigDialog(this);
            }
        }

        /// <summary>
        /// Checked each time the File menu opens. While the instrument is Running, New, Save and
        /// Load are disabled so the configuration cannot change mid-run; any other status
        /// re-enables them.
        /// </summary>
        private void fileToolStripMenuItem_DropDownOpening(object sender , EventArgs e)
        {
            if (rateGenerator1.Status == Status.Running)
            {
                newToolStripMenuItem.Enabled = false;
                saveConfigurationToolStripMenuItem.Enabled = false;
                loadConfigurationToolStripMenuItem.Enabled = false;

            }
            else
            {
                newToolStripMenuItem.Enabled = true;
                saveConfigurationToolStripMenuItem.Enabled = true;
                loadConfigurationToolStripMenuItem.Enabled = true;               
 
            }
        }
        #endregion
    }
}
