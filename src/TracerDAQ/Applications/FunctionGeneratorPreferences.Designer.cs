using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

using Microsoft.Win32;

namespace TracerDAQ.Applications
{
  partial class FunctionGeneratorPreferences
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
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox configurationFilePathTextBox;
    private System.Windows.Forms.Button configurationFilePathBrowseButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button arbitraryWaveformPathBrowseButton;
    private System.Windows.Forms.TextBox arbitraryWaveformPathTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox loadLastConfigCheckBox;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.CheckBox showToolTipsCheckBox;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

    // Define class fields
    private FunctionGeneratorForm m_Owner;
    private FolderPathBrowser m_Browser = new FolderPathBrowser();

    private bool m_LoadLastConfig;
    private bool m_ShowToolTips;

    private string m_ConfigurationFilePath;
    private string m_ArbitraryWaveformPath;

    private List<string> m_invalidPaths = new List<string>();
    private bool m_validatePaths;
    private string m_CompanyName;

    private string regSubKeyPrefix = @"Software\";
    private string regSubKeyPostfix = @"\TracerDAQ\Preferences\FunctionGenerator";
    private OSInfo m_OSInfo = new OSInfo();


    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionGeneratorPreferences));
      this.label1 = new System.Windows.Forms.Label();
      this.configurationFilePathTextBox = new System.Windows.Forms.TextBox();
      this.configurationFilePathBrowseButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.arbitraryWaveformPathBrowseButton = new System.Windows.Forms.Button();
      this.arbitraryWaveformPathTextBox = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.loadLastConfigCheckBox = new System.Windows.Forms.CheckBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.showToolTipsCheckBox = new System.Windows.Forms.CheckBox();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(20, 22);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(109, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "&Configuration file path";
      // 
      // configurationFilePathTextBox
      // 
      this.configurationFilePathTextBox.Location = new System.Drawing.Point(133, 19);
      this.configurationFilePathTextBox.Name = "configurationFilePathTextBox";
      this.configurationFilePathTextBox.Size = new System.Drawing.Size(306, 20);
      this.configurationFilePathTextBox.TabIndex = 2;
      this.toolTip1.SetToolTip(this.configurationFilePathTextBox, "Specifies the directory for storing configuration files");
      this.configurationFilePathTextBox.Leave += new System.EventHandler(this.configurationFilePathTextBox_Leave);
      this.configurationFilePathTextBox.TextChanged += new System.EventHandler(this.configurationFilePathTextBox_TextChanged);
      // 
      // configurationFilePathBrowseButton
      // 
      this.configurationFilePathBrowseButton.Location = new System.Drawing.Point(462, 16);
      this.configurationFilePathBrowseButton.Name = "configurationFilePathBrowseButton";
      this.configurationFilePathBrowseButton.Size = new System.Drawing.Size(75, 23);
      this.configurationFilePathBrowseButton.TabIndex = 3;
      this.configurationFilePathBrowseButton.Text = "&Browse ...";
      this.toolTip1.SetToolTip(this.configurationFilePathBrowseButton, "Allows a new configuration file path to be selected");
      this.configurationFilePathBrowseButton.UseVisualStyleBackColor = true;
      this.configurationFilePathBrowseButton.Click += new System.EventHandler(this.configurationFilePathBrowseButton_Click);
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(381, 121);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 9;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(462, 121);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 10;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // arbitraryWaveformPathBrowseButton
      // 
      this.arbitraryWaveformPathBrowseButton.Location = new System.Drawing.Point(462, 43);
      this.arbitraryWaveformPathBrowseButton.Name = "arbitraryWaveformPathBrowseButton";
      this.arbitraryWaveformPathBrowseButton.Size = new System.Drawing.Size(75, 23);
      this.arbitraryWaveformPathBrowseButton.TabIndex = 6;
      this.arbitraryWaveformPathBrowseButton.Text = "Bro&wse ...";
      this.toolTip1.SetToolTip(this.arbitraryWaveformPathBrowseButton, "Allows a new data file path to be selected");
      this.arbitraryWaveformPathBrowseButton.UseVisualStyleBackColor = true;
      this.arbitraryWaveformPathBrowseButton.Click += new System.EventHandler(this.arbitraryWaveformPathBrowseButton_Click);
      // 
      // arbitraryWaveformPathTextBox
      // 
      this.arbitraryWaveformPathTextBox.Location = new System.Drawing.Point(133, 46);
      this.arbitraryWaveformPathTextBox.Name = "arbitraryWaveformPathTextBox";
      this.arbitraryWaveformPathTextBox.Size = new System.Drawing.Size(306, 20);
      this.arbitraryWaveformPathTextBox.TabIndex = 5;
      this.toolTip1.SetToolTip(this.arbitraryWaveformPathTextBox, "Specifies the directory for storing data files");
      this.arbitraryWaveformPathTextBox.Leave += new System.EventHandler(this.arbitraryWaveformPathTextBox_Leave);
      this.arbitraryWaveformPathTextBox.TextChanged += new System.EventHandler(this.arbitraryWaveformPathTextBox_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(11, 50);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(118, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "&Arbitrary waveform path";
      // 
      // loadLastConfigCheckBox
      // 
      this.loadLastConfigCheckBox.AutoSize = true;
      this.loadLastConfigCheckBox.Location = new System.Drawing.Point(134, 81);
      this.loadLastConfigCheckBox.Name = "loadLastConfigCheckBox";
      this.loadLastConfigCheckBox.Size = new System.Drawing.Size(133, 17);
      this.loadLastConfigCheckBox.TabIndex = 7;
      this.loadLastConfigCheckBox.Text = "&Load last configuration";
      this.toolTip1.SetToolTip(this.loadLastConfigCheckBox, "If checked, the configuration at the time the oscilloscope was closed, " +
              "will be reloaded the next time the osilloscope is opened");
      this.loadLastConfigCheckBox.UseVisualStyleBackColor = true;
      // 
      // toolTip1
      // 
      this.toolTip1.IsBalloon = true;
      // 
      // showToolTipsCheckBox
      // 
      this.showToolTipsCheckBox.AutoSize = true;
      this.showToolTipsCheckBox.Checked = true;
      this.showToolTipsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.showToolTipsCheckBox.Location = new System.Drawing.Point(273, 81);
      this.showToolTipsCheckBox.Name = "showToolTipsCheckBox";
      this.showToolTipsCheckBox.Size = new System.Drawing.Size(92, 17);
      this.showToolTipsCheckBox.TabIndex = 8;
      this.showToolTipsCheckBox.Text = "&Show tool tips";
      this.toolTip1.SetToolTip(this.showToolTipsCheckBox, "If checked, shows tool tips for the dialog controls");
      this.showToolTipsCheckBox.UseVisualStyleBackColor = true;
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      this.statusStrip1.Location = new System.Drawing.Point(0, 157);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(553, 22);
      this.statusStrip1.SizingGrip = false;
      this.statusStrip1.Stretch = false;
      this.statusStrip1.TabIndex = 11;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(538, 17);
      this.toolStripStatusLabel1.Spring = true;
      // 
      // FunctionGeneratorPreferences
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(553, 179);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.showToolTipsCheckBox);
      this.Controls.Add(this.loadLastConfigCheckBox);
      this.Controls.Add(this.arbitraryWaveformPathBrowseButton);
      this.Controls.Add(this.arbitraryWaveformPathTextBox);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.configurationFilePathBrowseButton);
      this.Controls.Add(this.configurationFilePathTextBox);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FunctionGeneratorPreferences";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Function Generator Preference Settings";
      this.Load += new System.EventHandler(this.StripChartPreferences_Load);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
