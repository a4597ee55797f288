using System;

namespace TracerDAQ.Applications
{
	partial class FilePreviewForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePreviewForm));
			this.filePreviewTextBox = new System.Windows.Forms.RichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.startLineNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.okButton = new System.Windows.Forms.Button();
			this.delimiterComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.filePreviewFormToolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// filePreviewTextBox
			// 
			this.filePreviewTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.filePreviewTextBox.Location = new System.Drawing.Point(1, 0);
			this.filePreviewTextBox.Name = "filePreviewTextBox";
			this.filePreviewTextBox.ReadOnly = true;
			this.filePreviewTextBox.ShowSelectionMargin = true;
			this.filePreviewTextBox.Size = new System.Drawing.Size(561, 325);
			this.filePreviewTextBox.TabIndex = 0;
			this.filePreviewTextBox.Text = "";
			this.filePreviewFormToolTip.SetToolTip(this.filePreviewTextBox, "Click on the line that you wish to \r\nstart reading from. This is typically the li" +
					"ne\r\nimmediately following any header.");
			this.filePreviewTextBox.WordWrap = false;
			this.filePreviewTextBox.SelectionChanged += new System.EventHandler(this.FilePreview_SelectionChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 337);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(332, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Click on the line you wish to start reading from or enter the value here\r\n";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// startLineNumericUpDown
			// 
			this.startLineNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.startLineNumericUpDown.Location = new System.Drawing.Point(356, 337);
			this.startLineNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.startLineNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.startLineNumericUpDown.Name = "startLineNumericUpDown";
			this.startLineNumericUpDown.Size = new System.Drawing.Size(70, 20);
			this.startLineNumericUpDown.TabIndex = 2;
			this.filePreviewFormToolTip.SetToolTip(this.startLineNumericUpDown, "Set this to the line number that you wish to \r\nstart reading from or click on th" +
					"e line in the above\r\npreview.\r\n");
			this.startLineNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.startLineNumericUpDown.ValueChanged += new System.EventHandler(this.StartLine_ValueChanged);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(453, 349);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(82, 28);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK\r\n";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// delimiterComboBox
			// 
			this.delimiterComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.delimiterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.delimiterComboBox.FormattingEnabled = true;
			this.delimiterComboBox.Location = new System.Drawing.Point(356, 368);
			this.delimiterComboBox.Name = "delimiterComboBox";
			this.delimiterComboBox.Size = new System.Drawing.Size(70, 21);
			this.delimiterComboBox.TabIndex = 4;
			this.filePreviewFormToolTip.SetToolTip(this.delimiterComboBox, "Select the delimiter that separates\r\ncolumns in the file.");
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(258, 371);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(92, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Specify a delimiter\r\n";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// filePreviewFormToolTip
			// 
			this.filePreviewFormToolTip.IsBalloon = true;
			// 
			// FilePreviewForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(562, 401);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.delimiterComboBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.startLineNumericUpDown);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.filePreviewTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FilePreviewForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "File Preview";
			this.Activated += new System.EventHandler(this.FilePreviewForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RichTextBox filePreviewTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown startLineNumericUpDown;
		private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ComboBox delimiterComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip filePreviewFormToolTip;
    }
}
