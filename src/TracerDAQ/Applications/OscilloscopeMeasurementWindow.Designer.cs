namespace TracerDAQ.Applications
{
    partial class OscilloscopeMeasurementWindow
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OscilloscopeMeasurementWindow));
            this.measurementPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // measurementPropertyGrid
            // 
            this.measurementPropertyGrid.BackColor = System.Drawing.SystemColors.Control;
            this.measurementPropertyGrid.CommandsBackColor = System.Drawing.SystemColors.Control;
            this.measurementPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.measurementPropertyGrid.HelpVisible = false;
            this.measurementPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.measurementPropertyGrid.Name = "measurementPropertyGrid";
            this.measurementPropertyGrid.Size = new System.Drawing.Size(250, 553);
            this.measurementPropertyGrid.TabIndex = 0;
            this.measurementPropertyGrid.ToolbarVisible = false;
            this.measurementPropertyGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.measurementPropertyGrid_Scroll);
            // 
            // OscilloscopeMeasurementWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 553);
            this.Controls.Add(this.measurementPropertyGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OscilloscopeMeasurementWindow";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Oscilloscope Measurements";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MeasurementWindow_FormClosing);
            this.Load += new System.EventHandler(this.MeasurementWindow_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PropertyGrid measurementPropertyGrid;

    }
}
