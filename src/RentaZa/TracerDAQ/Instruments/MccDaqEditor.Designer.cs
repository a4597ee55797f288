using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Timers;

namespace RentaZa.TracerDAQ.Instruments
{
	partial class MccDaqEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MccDaqEditor));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.mccImageList = new System.Windows.Forms.ImageList(this.components);
            this.alphaSelectionList = new System.Windows.Forms.ComboBox();
            this.betaSelectionList = new System.Windows.Forms.ComboBox();
            this.gammaSelectionList = new System.Windows.Forms.ComboBox();
            this.delayedDropDown = new System.Timers.Timer();
            this.delayedMenu = new System.Timers.Timer();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.trigListView = new System.Windows.Forms.ListView();
            this.trigBaseColumn = new System.Windows.Forms.ColumnHeader();
            this.trigAlphaColumn = new System.Windows.Forms.ColumnHeader();
            this.trigAlphaDrop = new System.Windows.Forms.ColumnHeader();
            this.trigBetaColumn = new System.Windows.Forms.ColumnHeader();
            this.trigBetaDrop = new System.Windows.Forms.ColumnHeader();
            this.trigGammaColumn = new System.Windows.Forms.ColumnHeader();
            this.trigGammaDrop = new System.Windows.Forms.ColumnHeader();
            this.daqListView = new System.Windows.Forms.ListView();
            this.daqBaseColumn = new System.Windows.Forms.ColumnHeader();
            this.daqAlphaColumn = new System.Windows.Forms.ColumnHeader();
            this.daqAlphaDrop = new System.Windows.Forms.ColumnHeader();
            this.daqBetaColumn = new System.Windows.Forms.ColumnHeader();
            this.daqBetaDrop = new System.Windows.Forms.ColumnHeader();
            this.daqGammaColumn = new System.Windows.Forms.ColumnHeader();
            this.daqGammaDrop = new System.Windows.Forms.ColumnHeader();
            this.selectListView = new System.Windows.Forms.ListView();
            this.filterLabelColumn = new System.Windows.Forms.ColumnHeader();
            this.filterAlphaColumn = new System.Windows.Forms.ColumnHeader();
            this.filterAlphaDrop = new System.Windows.Forms.ColumnHeader();
            this.fillMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.autoFillSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoFillAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.numberOfChannelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.clearSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.daqTabControl = new System.Windows.Forms.TabControl();
            this.daqChannelPage = new System.Windows.Forms.TabPage();
            this.hwTriggerPage = new System.Windows.Forms.TabPage();
            this.daqDeviceToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.daqChannelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.daqRangeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.proLinkLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.delayedDropDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayedMenu)).BeginInit();
            this.fillMenuStrip.SuspendLayout();
            this.daqTabControl.SuspendLayout();
            this.daqChannelPage.SuspendLayout();
            this.hwTriggerPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(441, 295);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OK_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(539, 295);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // mccImageList
            // 
            this.mccImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mccImageList.ImageStream")));
            this.mccImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.mccImageList.Images.SetKeyName(0, "tracerdaq.ico");
            this.mccImageList.Images.SetKeyName(1, "tdquestion.ico");
            // 
            // alphaSelectionList
            // 
            this.alphaSelectionList.BackColor = System.Drawing.Color.White;
            this.alphaSelectionList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.alphaSelectionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.alphaSelectionList.ForeColor = System.Drawing.Color.Black;
            this.alphaSelectionList.Location = new System.Drawing.Point(120, 68);
            this.alphaSelectionList.Name = "alphaSelectionList";
            this.alphaSelectionList.Size = new System.Drawing.Size(152, 19);
            this.alphaSelectionList.TabIndex = 15;
            this.alphaSelectionList.Visible = false;
            this.alphaSelectionList.SelectionChangeCommitted += new System.EventHandler(this.AlphaSelectionList_SelectionChangeCommitted);
            // 
            // betaSelectionList
            // 
            this.betaSelectionList.BackColor = System.Drawing.Color.White;
            this.betaSelectionList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.betaSelectionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.betaSelectionList.ForeColor = System.Drawing.Color.Black;
            this.betaSelectionList.Location = new System.Drawing.Point(306, 68);
            this.betaSelectionList.Name = "betaSelectionList";
            this.betaSelectionList.Size = new System.Drawing.Size(96, 19);
            this.betaSelectionList.TabIndex = 16;
            this.betaSelectionList.Visible = false;
            this.betaSelectionList.SelectionChangeCommitted += new System.EventHandler(this.BetaSelectionList_SelectionChangeCommitted);
            // 
            // gammaSelectionList
            // 
            this.gammaSelectionList.BackColor = System.Drawing.Color.White;
            this.gammaSelectionList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.gammaSelectionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gammaSelectionList.ForeColor = System.Drawing.Color.Black;
            this.gammaSelectionList.Location = new System.Drawing.Point(433, 68);
            this.gammaSelectionList.Name = "gammaSelectionList";
            this.gammaSelectionList.Size = new System.Drawing.Size(92, 19);
            this.gammaSelectionList.TabIndex = 17;
            this.gammaSelectionList.Visible = false;
            this.gammaSelectionList.SelectionChangeCommitted += new System.EventHandler(this.GammaSelectionList_SelectionChangeCommitted);
            // 
            // delayedDropDown
            // 
            this.delayedDropDown.AutoReset = false;
            this.delayedDropDown.SynchronizingObject = this;
            this.delayedDropDown.Elapsed += new System.Timers.ElapsedEventHandler(this.delayTimer_Elapsed);
            // 
            // delayedMenu
            // 
            this.delayedMenu.AutoReset = false;
            this.delayedMenu.SynchronizingObject = this;
            this.delayedMenu.Elapsed += new System.Timers.ElapsedEventHandler(this.delayedMenu_Elapsed);
            // 
            // toolTip
            // 
            this.toolTip.Active = false;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.BackColor = System.Drawing.Color.White;
            this.toolTip.ForeColor = System.Drawing.Color.Black;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            this.toolTip.ShowAlways = true;
            // 
            // trigListView
            // 
            this.trigListView.BackColor = System.Drawing.Color.White;
            this.trigListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trigListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.trigBaseColumn,
            this.trigAlphaColumn,
            this.trigAlphaDrop,
            this.trigBetaColumn,
            this.trigBetaDrop,
            this.trigGammaColumn,
            this.trigGammaDrop});
            this.trigListView.ForeColor = System.Drawing.Color.Black;
            this.trigListView.GridLines = true;
            this.trigListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.trigListView.LabelWrap = false;
            this.trigListView.Location = new System.Drawing.Point(12, 26);
            this.trigListView.MultiSelect = false;
            this.trigListView.Name = "trigListView";
            this.trigListView.Scrollable = false;
            this.trigListView.Size = new System.Drawing.Size(545, 39);
            this.trigListView.SmallImageList = this.mccImageList;
            this.trigListView.TabIndex = 13;
            this.trigListView.Tag = "Trigger";
            this.daqRangeToolTip.SetToolTip(this.trigListView, "Select the range for the channel");
            this.daqChannelToolTip.SetToolTip(this.trigListView, "Select a channel for the board/device");
            this.daqDeviceToolTip.SetToolTip(this.trigListView, "Select the board/device");
            this.trigListView.UseCompatibleStateImageBehavior = false;
            this.trigListView.View = System.Windows.Forms.View.Details;
            this.trigListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListView_KeyDown);
            this.trigListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseMove);
            this.trigListView.MouseLeave += new System.EventHandler(this.ListView_MouseLeave);
            this.trigListView.GotFocus += new System.EventHandler(this.ListView_GotFocus);
            this.trigListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseDown);
            // 
            // trigBaseColumn
            // 
            this.trigBaseColumn.Text = "";
            this.trigBaseColumn.Width = 94;
            // 
            // trigAlphaColumn
            // 
            this.trigAlphaColumn.Text = "TRIG Device";
            this.trigAlphaColumn.Width = 166;
            // 
            // trigAlphaDrop
            // 
            this.trigAlphaDrop.Text = "";
            this.trigAlphaDrop.Width = 20;
            // 
            // trigBetaColumn
            // 
            this.trigBetaColumn.Text = "TRIG Source";
            this.trigBetaColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.trigBetaColumn.Width = 110;
            // 
            // trigBetaDrop
            // 
            this.trigBetaDrop.Text = "";
            this.trigBetaDrop.Width = 20;
            // 
            // trigGammaColumn
            // 
            this.trigGammaColumn.Text = "TRIG Edge";
            this.trigGammaColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.trigGammaColumn.Width = 110;
            // 
            // trigGammaDrop
            // 
            this.trigGammaDrop.Text = "";
            this.trigGammaDrop.Width = 20;
            // 
            // daqListView
            // 
            this.daqListView.BackColor = System.Drawing.Color.White;
            this.daqListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.daqListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.daqBaseColumn,
            this.daqAlphaColumn,
            this.daqAlphaDrop,
            this.daqBetaColumn,
            this.daqBetaDrop,
            this.daqGammaColumn,
            this.daqGammaDrop});
            this.daqListView.ForeColor = System.Drawing.Color.Black;
            this.daqListView.GridLines = true;
            this.daqListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.daqListView.LabelWrap = false;
            this.daqListView.Location = new System.Drawing.Point(12, 26);
            this.daqListView.Name = "daqListView";
            this.daqListView.Size = new System.Drawing.Size(562, 158);
            this.daqListView.SmallImageList = this.mccImageList;
            this.daqListView.TabIndex = 5;
            this.daqRangeToolTip.SetToolTip(this.daqListView, "Select the range for the channel");
            this.daqDeviceToolTip.SetToolTip(this.daqListView, "Select the board/device");
            this.daqChannelToolTip.SetToolTip(this.daqListView, "Select a channel for the board/device");
            this.daqListView.UseCompatibleStateImageBehavior = false;
            this.daqListView.View = System.Windows.Forms.View.Details;
            this.daqListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListView_KeyDown);
            this.daqListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseMove);
            this.daqListView.MouseLeave += new System.EventHandler(this.ListView_MouseLeave);
            this.daqListView.GotFocus += new System.EventHandler(this.ListView_GotFocus);
            this.daqListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseDown);
            // 
            // daqBaseColumn
            // 
            this.daqBaseColumn.Text = "Channel";
            this.daqBaseColumn.Width = 94;
            // 
            // daqAlphaColumn
            // 
            this.daqAlphaColumn.Text = "DAQ Device";
            this.daqAlphaColumn.Width = 166;
            // 
            // daqAlphaDrop
            // 
            this.daqAlphaDrop.Text = "";
            this.daqAlphaDrop.Width = 20;
            // 
            // daqBetaColumn
            // 
            this.daqBetaColumn.Text = "DAQ Channel";
            this.daqBetaColumn.Width = 110;
            // 
            // daqBetaDrop
            // 
            this.daqBetaDrop.Text = "";
            this.daqBetaDrop.Width = 20;
            // 
            // daqGammaColumn
            // 
            this.daqGammaColumn.Text = "DAQ Range/Mode";
            this.daqGammaColumn.Width = 125;
            // 
            // daqGammaDrop
            // 
            this.daqGammaDrop.Text = "";
            this.daqGammaDrop.Width = 20;
            // 
            // selectListView
            // 
            this.selectListView.BackColor = System.Drawing.Color.White;
            this.selectListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.filterLabelColumn,
            this.filterAlphaColumn,
            this.filterAlphaDrop});
            this.selectListView.ForeColor = System.Drawing.Color.Black;
            this.selectListView.GridLines = true;
            this.selectListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.selectListView.LabelWrap = false;
            this.selectListView.Location = new System.Drawing.Point(12, 190);
            this.selectListView.Name = "selectListView";
            this.selectListView.Scrollable = false;
            this.selectListView.Size = new System.Drawing.Size(284, 39);
            this.selectListView.SmallImageList = this.mccImageList;
            this.selectListView.TabIndex = 18;
            this.selectListView.Tag = "Select";
            this.selectListView.UseCompatibleStateImageBehavior = false;
            this.selectListView.View = System.Windows.Forms.View.Details;
            this.selectListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListView_KeyDown);
            this.selectListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseMove);
            this.selectListView.MouseLeave += new System.EventHandler(this.ListView_MouseLeave);
            this.selectListView.GotFocus += new System.EventHandler(this.ListView_GotFocus);
            this.selectListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseDown);
            // 
            // filterLabelColumn
            // 
            this.filterLabelColumn.Text = "";
            this.filterLabelColumn.Width = 94;
            // 
            // filterAlphaColumn
            // 
            this.filterAlphaColumn.Text = "DAQ Selection Filter";
            this.filterAlphaColumn.Width = 166;
            // 
            // filterAlphaDrop
            // 
            this.filterAlphaDrop.Text = "";
            this.filterAlphaDrop.Width = 20;
            // 
            // fillMenuStrip
            // 
            this.fillMenuStrip.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fillMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator1,
            this.autoFillSelectionToolStripMenuItem,
            this.autoFillAllToolStripMenuItem,
            this.toolStripSeparator2,
            this.numberOfChannelsToolStripMenuItem,
            this.toolStripSeparator3,
            this.clearSelectionToolStripMenuItem,
            this.clearAllToolStripMenuItem});
            this.fillMenuStrip.Name = "fillMenuStrip";
            this.fillMenuStrip.Size = new System.Drawing.Size(251, 176);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Enabled = false;
            this.undoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("undoToolStripMenuItem.Image")));
            this.undoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.Undo_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Enabled = false;
            this.redoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("redoToolStripMenuItem.Image")));
            this.redoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.redoToolStripMenuItem.Text = "Redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.Redo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(247, 6);
            // 
            // autoFillSelectionToolStripMenuItem
            // 
            this.autoFillSelectionToolStripMenuItem.Enabled = false;
            this.autoFillSelectionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoFillSelectionToolStripMenuItem.Image")));
            this.autoFillSelectionToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoFillSelectionToolStripMenuItem.Name = "autoFillSelectionToolStripMenuItem";
            this.autoFillSelectionToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.autoFillSelectionToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.autoFillSelectionToolStripMenuItem.Text = "AutoFill Selection";
            this.autoFillSelectionToolStripMenuItem.Click += new System.EventHandler(this.AutoFillSelection_Click);
            // 
            // autoFillAllToolStripMenuItem
            // 
            this.autoFillAllToolStripMenuItem.Enabled = false;
            this.autoFillAllToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoFillAllToolStripMenuItem.Image")));
            this.autoFillAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoFillAllToolStripMenuItem.Name = "autoFillAllToolStripMenuItem";
            this.autoFillAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Insert)));
            this.autoFillAllToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.autoFillAllToolStripMenuItem.Text = "AutoFill All";
            this.autoFillAllToolStripMenuItem.Click += new System.EventHandler(this.AutoFillAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(247, 6);
            // 
            // numberOfChannelsToolStripMenuItem
            // 
            this.numberOfChannelsToolStripMenuItem.Name = "numberOfChannelsToolStripMenuItem";
            this.numberOfChannelsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.numberOfChannelsToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.numberOfChannelsToolStripMenuItem.Text = "Number Of Channels";
            this.numberOfChannelsToolStripMenuItem.Click += new System.EventHandler(this.NumberOfChannels_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(247, 6);
            // 
            // clearSelectionToolStripMenuItem
            // 
            this.clearSelectionToolStripMenuItem.Enabled = false;
            this.clearSelectionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("clearSelectionToolStripMenuItem.Image")));
            this.clearSelectionToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearSelectionToolStripMenuItem.Name = "clearSelectionToolStripMenuItem";
            this.clearSelectionToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.clearSelectionToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.clearSelectionToolStripMenuItem.Text = "Clear Selection";
            this.clearSelectionToolStripMenuItem.Click += new System.EventHandler(this.ClearSelection_Click);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Enabled = false;
            this.clearAllToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("clearAllToolStripMenuItem.Image")));
            this.clearAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete)));
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.clearAllToolStripMenuItem.Text = "Clear All";
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.ClearAll_Click);
            // 
            // daqTabControl
            // 
            this.daqTabControl.Controls.Add(this.daqChannelPage);
            this.daqTabControl.Controls.Add(this.hwTriggerPage);
            this.daqTabControl.Location = new System.Drawing.Point(19, 13);
            this.daqTabControl.Name = "daqTabControl";
            this.daqTabControl.SelectedIndex = 0;
            this.daqTabControl.Size = new System.Drawing.Size(599, 275);
            this.daqTabControl.TabIndex = 19;
            this.daqTabControl.SelectedIndexChanged += new System.EventHandler(this.DaqTabIndexChanged);
            // 
            // daqChannelPage
            // 
            this.daqChannelPage.Controls.Add(this.alphaSelectionList);
            this.daqChannelPage.Controls.Add(this.betaSelectionList);
            this.daqChannelPage.Controls.Add(this.selectListView);
            this.daqChannelPage.Controls.Add(this.gammaSelectionList);
            this.daqChannelPage.Controls.Add(this.daqListView);
            this.daqChannelPage.Location = new System.Drawing.Point(4, 20);
            this.daqChannelPage.Name = "daqChannelPage";
            this.daqChannelPage.Padding = new System.Windows.Forms.Padding(3);
            this.daqChannelPage.Size = new System.Drawing.Size(591, 251);
            this.daqChannelPage.TabIndex = 0;
            this.daqChannelPage.Text = "Daq Channels";
            this.daqChannelPage.UseVisualStyleBackColor = true;
            // 
            // hwTriggerPage
            // 
            this.hwTriggerPage.Controls.Add(this.trigListView);
            this.hwTriggerPage.Location = new System.Drawing.Point(4, 20);
            this.hwTriggerPage.Name = "hwTriggerPage";
            this.hwTriggerPage.Padding = new System.Windows.Forms.Padding(3);
            this.hwTriggerPage.Size = new System.Drawing.Size(591, 251);
            this.hwTriggerPage.TabIndex = 1;
            this.hwTriggerPage.Text = "HW Trigger";
            this.hwTriggerPage.UseVisualStyleBackColor = true;
            // 
            // daqDeviceToolTip
            // 
            this.daqDeviceToolTip.IsBalloon = true;
            // 
            // daqChannelToolTip
            // 
            this.daqChannelToolTip.IsBalloon = true;
            // 
            // daqRangeToolTip
            // 
            this.daqRangeToolTip.IsBalloon = true;
            // 
            // proLinkLabel
            // 
            this.proLinkLabel.AutoSize = true;
            this.proLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.proLinkLabel.Location = new System.Drawing.Point(231, 299);
            this.proLinkLabel.Name = "proLinkLabel";
            this.proLinkLabel.Size = new System.Drawing.Size(69, 13);
            this.proLinkLabel.TabIndex = 20;
            this.proLinkLabel.TabStop = true;
            this.proLinkLabel.Text = "ProLinkLabel";
            this.proLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.proLinkLabel_LinkClicked);
            // 
            // MccDaqEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 11F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(630, 332);
            this.Controls.Add(this.proLinkLabel);
            this.Controls.Add(this.daqTabControl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MccDaqEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DAQ Hardware Settings";
            ((System.ComponentModel.ISupportInitialize)(this.delayedDropDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayedMenu)).EndInit();
            this.fillMenuStrip.ResumeLayout(false);
            this.daqTabControl.ResumeLayout(false);
            this.daqChannelPage.ResumeLayout(false);
            this.hwTriggerPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private class Header : NativeWindow
        {
            private const int WM_SETCURSOR = 0x0020;
            private const int WM_LBUTTONDOWN = 0x0201;

            private ToolTip toolTip;

            public Header(ToolTip toolTip)
            {
                this.toolTip = toolTip;
            }

            /// <summary>
            /// Override the Windows message processor to wait for mouse hovering messages in the header of the list view.
            /// </summary>
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case NativeMethods.WM_MOUSEMOVE:
                        if (this.toolTip.Active)
                            this.toolTip.Active = false;
                        break;
                    case WM_SETCURSOR:
                    case WM_LBUTTONDOWN:
                        m.Result = (IntPtr)1;
                        return;
                    default:
                        break;
                }

                base.WndProc(ref m);
            }
            
        }

        private class ConfigTag
        {
            public ListViewItem listViewItem;
            public string selectFilter;

            public ConfigTag(ListViewItem listViewItem, string selectFilter)
            {
                this.listViewItem = listViewItem;
                this.selectFilter = selectFilter;
            }
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ImageList mccImageList;
        private System.Windows.Forms.ComboBox alphaSelectionList;
        private System.Windows.Forms.ComboBox betaSelectionList;
        private System.Windows.Forms.ComboBox gammaSelectionList;

        private string selectFilter = "";

        private System.Windows.Forms.ColumnHeader filterLabelColumn;
        private System.Windows.Forms.ColumnHeader daqAlphaColumn;
        private System.Windows.Forms.ColumnHeader daqAlphaDrop;
        private System.Windows.Forms.ColumnHeader daqBetaColumn;
        private System.Windows.Forms.ColumnHeader daqBetaDrop;
        private System.Windows.Forms.ColumnHeader daqGammaColumn;
        private System.Windows.Forms.ColumnHeader daqGammaDrop;
        private System.Windows.Forms.ColumnHeader filterAlphaColumn;
        private System.Windows.Forms.ColumnHeader filterAlphaDrop;
        private System.Windows.Forms.ColumnHeader daqBaseColumn;
        private System.Windows.Forms.ColumnHeader trigBaseColumn;
        private System.Windows.Forms.ColumnHeader trigAlphaColumn;
        private System.Windows.Forms.ColumnHeader trigAlphaDrop;
        private System.Windows.Forms.ColumnHeader trigBetaColumn;
        private System.Windows.Forms.ColumnHeader trigBetaDrop;
        private System.Windows.Forms.ColumnHeader trigGammaColumn;
        private System.Windows.Forms.ColumnHeader trigGammaDrop;
        private System.Timers.Timer delayedDropDown;
        private System.Windows.Forms.ListView daqListView;
        private System.Windows.Forms.ListView trigListView;
        private System.Windows.Forms.ListView selectListView;
        private System.Timers.Timer delayedMenu;
        private System.Windows.Forms.ContextMenuStrip fillMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem autoFillSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoFillAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem clearSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem numberOfChannelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TabControl daqTabControl;
        private System.Windows.Forms.TabPage daqChannelPage;
        private System.Windows.Forms.TabPage hwTriggerPage;
        private ToolTip daqDeviceToolTip;
        private ToolTip daqChannelToolTip;
        private ToolTip daqRangeToolTip;
        private LinkLabel proLinkLabel;
        
        #region Variables & Constants
        private NativeMethods.COMBOBOXINFO comboBoxInfo = new NativeMethods.COMBOBOXINFO();

        private List<string> mccDaqFilters = new List<string>();

        private List<string> alphaValidationStringList = new List<string>();
        private List<string> betaValidationStringList = new List<string>();
        private List<string> gammaValidationStringList = new List<string>();

        private List<MccDaq.ResourceInfo> alphaValidationInfoList = new List<MccDaq.ResourceInfo>();
        private List<MccDaq.ResourceInfo> betaValidationInfoList = new List<MccDaq.ResourceInfo>();
        private List<MccDaq.ResourceInfo> gammaValidationInfoList = new List<MccDaq.ResourceInfo>();
        
        private List<MccDaq.ResourceInfo> deviceInfoList = new List<MccDaq.ResourceInfo>();
        private List<MccDaq.ResourceInfo> channelInfoList = new List<MccDaq.ResourceInfo>();
        private List<MccDaq.ResourceInfo> rangeInfoList = new List<MccDaq.ResourceInfo>();

        private System.Windows.Forms.ComboBox currentSelectionList;
        private System.Windows.Forms.ListView currentListView;
        private System.Drawing.Point currentPosition;

        private int[] rightPos = new int[3];

        private bool[] dropDownVisible = new bool[3];
        private bool[] dropDownExecute = new bool[3];

        private Mutex mouseDownMutex = new Mutex();

        private Header daqHeader;
        private Header trigHeader;
        private Header filterHeader;
    
        private bool foundInvalidChannel;

        private ListViewItem[] lastListViewArray;

        #endregion
    }
}
