/*
 * Shows a fixed-size dialog with the program's name and version and the vendor's contact lines,
 * which the constructor fills from ULPropsInfo's static fields. The OK button is both the accept
 * and the cancel button, so Enter and Esc both close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications {
    /// <summary>
    /// The About box: the program's name and version, and the vendor's contact fields that
    /// ULPropsInfo.ReadULPropsFile filled at start.
    /// </summary>
    public class AboutForm : Form {

        #region Fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label contactLabel;
        private System.Windows.Forms.Button okButton;
        #endregion

        protected override void Dispose(bool disposing) {

            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Designer Generated Code

        private void InitializeComponent() {
            this.productLabel = new System.Windows.Forms.Label();
            this.contactLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // productLabel
            // 
            this.productLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.productLabel.Location = new System.Drawing.Point(12, 12);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size(300, 20);
            this.productLabel.TabIndex = 0;
            // 
            // contactLabel
            // 
            this.contactLabel.Location = new System.Drawing.Point(12, 40);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new System.Drawing.Size(300, 110);
            this.contactLabel.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(237, 156);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(324, 191);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.contactLabel);
            this.Controls.Add(this.productLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About TracerDAQ";
            this.ResumeLayout(false);

        }
        #endregion

        public AboutForm() {

            InitializeComponent();

            productLabel.Text = Application.ProductName + " " + Application.ProductVersion;
            // Each field takes one line and a null field becomes an empty line. The Phone and Fax
            // labels appear even when their values are empty.
            contactLabel.Text = String.Join(Environment.NewLine, new string[] {
                ULPropsInfo.companyName, ULPropsInfo.address1, ULPropsInfo.address2,
                "Phone: " + ULPropsInfo.phoneNumber, "Fax: " + ULPropsInfo.faxNumber,
                ULPropsInfo.email, ULPropsInfo.website });
        }
    }
}
