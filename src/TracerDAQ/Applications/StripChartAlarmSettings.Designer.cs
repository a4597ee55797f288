namespace TracerDAQ.Applications
{
  partial class StripChartAlarmSettings
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChartAlarmSettings));
      this.m_alarmSettingsTabControl = new System.Windows.Forms.TabControl();
      this.m_inputSettingsTabPage = new System.Windows.Forms.TabPage();
      this.m_numberOfAlarmsNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.numberOfAlarmsLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.alarmSettingsStatusStrip = new System.Windows.Forms.StatusStrip();
      this.m_validationStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.proLinkLabel = new System.Windows.Forms.LinkLabel();
      this.m_alarmSettingsTabControl.SuspendLayout();
      this.m_inputSettingsTabPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_numberOfAlarmsNumericUpDown)).BeginInit();
      this.alarmSettingsStatusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_alarmSettingsTabControl
      // 
      this.m_alarmSettingsTabControl.Controls.Add(this.m_inputSettingsTabPage);
      this.m_alarmSettingsTabControl.Location = new System.Drawing.Point(17, 16);
      this.m_alarmSettingsTabControl.Name = "m_alarmSettingsTabControl";
      this.m_alarmSettingsTabControl.SelectedIndex = 0;
      this.m_alarmSettingsTabControl.Size = new System.Drawing.Size(597, 359);
      this.m_alarmSettingsTabControl.TabIndex = 0;
      this.m_alarmSettingsTabControl.SelectedIndexChanged += new System.EventHandler(this.AlarmSettingsTabIndexChanged);
      // 
      // m_inputSettingsTabPage
      // 
      this.m_inputSettingsTabPage.Controls.Add(this.m_numberOfAlarmsNumericUpDown);
      this.m_inputSettingsTabPage.Controls.Add(this.numberOfAlarmsLabel);
      this.m_inputSettingsTabPage.Location = new System.Drawing.Point(4, 22);
      this.m_inputSettingsTabPage.Name = "m_inputSettingsTabPage";
      this.m_inputSettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.m_inputSettingsTabPage.Size = new System.Drawing.Size(589, 333);
      this.m_inputSettingsTabPage.TabIndex = 0;
      this.m_inputSettingsTabPage.Text = "Input Settings";
      this.m_inputSettingsTabPage.UseVisualStyleBackColor = true;
      // 
      // m_numberOfAlarmsNumericUpDown
      // 
      this.m_numberOfAlarmsNumericUpDown.Location = new System.Drawing.Point(109, 17);
      this.m_numberOfAlarmsNumericUpDown.Name = "m_numberOfAlarmsNumericUpDown";
      this.m_numberOfAlarmsNumericUpDown.Size = new System.Drawing.Size(114, 20);
      this.m_numberOfAlarmsNumericUpDown.TabIndex = 3;
      this.m_numberOfAlarmsNumericUpDown.ValueChanged += new System.EventHandler(this.NumberOfAlarmsValueChanged);
      this.m_numberOfAlarmsNumericUpDown.Leave += new System.EventHandler(this.NumberOfAlarmsNumericUpDown_Leave);
      this.m_numberOfAlarmsNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.NumberOfAlarmsNumericUpDown_KeyUp);
      // 
      // numberOfAlarmsLabel
      // 
      this.numberOfAlarmsLabel.AutoSize = true;
      this.numberOfAlarmsLabel.Location = new System.Drawing.Point(14, 19);
      this.numberOfAlarmsLabel.Name = "numberOfAlarmsLabel";
      this.numberOfAlarmsLabel.Size = new System.Drawing.Size(89, 13);
      this.numberOfAlarmsLabel.TabIndex = 2;
      this.numberOfAlarmsLabel.Text = "Number of alarms";
      this.numberOfAlarmsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(412, 382);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(90, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.AlarmSettingsOK);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(524, 381);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(90, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.AlarmSettingsCancel);
      // 
      // alarmSettingsStatusStrip
      // 
      this.alarmSettingsStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_validationStatusLabel});
      this.alarmSettingsStatusStrip.Location = new System.Drawing.Point(0, 419);
      this.alarmSettingsStatusStrip.Name = "alarmSettingsStatusStrip";
      this.alarmSettingsStatusStrip.Size = new System.Drawing.Size(630, 22);
      this.alarmSettingsStatusStrip.TabIndex = 4;
      this.alarmSettingsStatusStrip.Text = "statusStrip1";
      // 
      // m_validationStatusLabel
      // 
      this.m_validationStatusLabel.ForeColor = System.Drawing.Color.Red;
      this.m_validationStatusLabel.Name = "m_validationStatusLabel";
      this.m_validationStatusLabel.Size = new System.Drawing.Size(615, 17);
      this.m_validationStatusLabel.Spring = true;
      this.m_validationStatusLabel.Text = "toolStripStatusLabel1";
      // 
      // proLinkLabel
      // 
      this.proLinkLabel.AutoSize = true;
      this.proLinkLabel.Location = new System.Drawing.Point(167, 387);
      this.proLinkLabel.Name = "proLinkLabel";
      this.proLinkLabel.Size = new System.Drawing.Size(137, 13);
      this.proLinkLabel.TabIndex = 10;
      this.proLinkLabel.TabStop = true;
      this.proLinkLabel.Text = "Available in TracerDAQ Pro";
      this.proLinkLabel.Click += new System.EventHandler(this.ProLinkLabelClicked);
      // 
      // StripChartAlarmSettings
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(630, 441);
      this.Controls.Add(this.proLinkLabel);
      this.Controls.Add(this.alarmSettingsStatusStrip);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.m_alarmSettingsTabControl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "StripChartAlarmSettings";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Strip Chart Alarm Settings";
      this.Load += new System.EventHandler(this.AlarmSettingsLoad);
      this.m_alarmSettingsTabControl.ResumeLayout(false);
      this.m_inputSettingsTabPage.ResumeLayout(false);
      this.m_inputSettingsTabPage.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_numberOfAlarmsNumericUpDown)).EndInit();
      this.alarmSettingsStatusStrip.ResumeLayout(false);
      this.alarmSettingsStatusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.TabControl m_alarmSettingsTabControl;
    private System.Windows.Forms.TabPage m_inputSettingsTabPage;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.NumericUpDown m_numberOfAlarmsNumericUpDown;
    private System.Windows.Forms.Label numberOfAlarmsLabel;
    private System.Windows.Forms.StatusStrip alarmSettingsStatusStrip;
    private System.Windows.Forms.ToolStripStatusLabel m_validationStatusLabel;
    private System.Windows.Forms.LinkLabel proLinkLabel;
  }
}
