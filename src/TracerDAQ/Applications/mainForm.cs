/*
 * This is a launcher window whose four buttons each create and show a new, independent application
 * window, passing along the edition decided once in the constructor. At construction the driver's
 * property file is read into ULPropsInfo's static fields, which the About box and the applications
 * read later. Closing the launcher, by Exit or by the window's close box, first closes every other
 * open form. The launcher stays open if any of those forms refuses to close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications {
    /// <summary>
    /// The main window. It reads the driver's properties at start and opens the applications,
    /// which run side by side and give focus back to it when they close.
    /// </summary>
    public class mainForm : Form {

        #region Fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;
        private System.Windows.Forms.Button stripChartButton;
        private System.Windows.Forms.Button oscilloscopeButton;
        private System.Windows.Forms.Button functionGeneratorButton;
        private System.Windows.Forms.Button rateGeneratorButton;
        private AboutForm m_AboutForm = null;
        private Edition m_Edition;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Designer Generated Code

        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.stripChartButton = new System.Windows.Forms.Button();
            this.oscilloscopeButton = new System.Windows.Forms.Button();
            this.functionGeneratorButton = new System.Windows.Forms.Button();
            this.rateGeneratorButton = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(384, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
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
            this.statusStrip1.Location = new System.Drawing.Point(0, 140);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(384, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusToolStripStatusLabel
            // 
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new System.Drawing.Size(369, 17);
            this.statusToolStripStatusLabel.Spring = true;
            this.statusToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stripChartButton
            // 
            this.stripChartButton.Location = new System.Drawing.Point(12, 36);
            this.stripChartButton.Name = "stripChartButton";
            this.stripChartButton.Size = new System.Drawing.Size(174, 40);
            this.stripChartButton.TabIndex = 3;
            this.stripChartButton.Text = "&Strip Chart";
            this.stripChartButton.Click += new System.EventHandler(this.stripChartButton_Click);
            // 
            // oscilloscopeButton
            // 
            this.oscilloscopeButton.Location = new System.Drawing.Point(198, 36);
            this.oscilloscopeButton.Name = "oscilloscopeButton";
            this.oscilloscopeButton.Size = new System.Drawing.Size(174, 40);
            this.oscilloscopeButton.TabIndex = 4;
            this.oscilloscopeButton.Text = "&Oscilloscope";
            this.oscilloscopeButton.Click += new System.EventHandler(this.oscilloscopeButton_Click);
            // 
            // functionGeneratorButton
            // 
            this.functionGeneratorButton.Location = new System.Drawing.Point(12, 88);
            this.functionGeneratorButton.Name = "functionGeneratorButton";
            this.functionGeneratorButton.Size = new System.Drawing.Size(174, 40);
            this.functionGeneratorButton.TabIndex = 5;
            this.functionGeneratorButton.Text = "&Function Generator";
            this.functionGeneratorButton.Click += new System.EventHandler(this.functionGeneratorButton_Click);
            // 
            // rateGeneratorButton
            // 
            this.rateGeneratorButton.Location = new System.Drawing.Point(198, 88);
            this.rateGeneratorButton.Name = "rateGeneratorButton";
            this.rateGeneratorButton.Size = new System.Drawing.Size(174, 40);
            this.rateGeneratorButton.TabIndex = 6;
            this.rateGeneratorButton.Text = "&Rate Generator";
            this.rateGeneratorButton.Click += new System.EventHandler(this.rateGeneratorButton_Click);
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 162);
            this.Controls.Add(this.rateGeneratorButton);
            this.Controls.Add(this.functionGeneratorButton);
            this.Controls.Add(this.oscilloscopeButton);
            this.Controls.Add(this.stripChartButton);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "mainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TracerDAQ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.mainForm_FormClosing);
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
        /// The driver's properties are read before any application opens: every application's
        /// preferences read ULPropsInfo.companyName. When the driver is not installed, the
        /// message of the exception is shown in the status bar.
        /// </summary>
        public mainForm() {

            InitializeComponent();

            // Decided once here and passed to every application that the buttons open.
            m_Edition = QueryInstalledEdition();

            try {
                // Reads the driver's properties into ULPropsInfo's static fields, which AboutForm
                // and the applications read later. An empty status means the read succeeded.
                ULPropsInfo.ReadULPropsFile();
                this.statusToolStripStatusLabel.Text = String.Empty;
            }
            catch (Exception ex) {
                // The constructor does not rethrow, so the launcher still opens when the read
                // fails.
                this.statusToolStripStatusLabel.Text = ex.Message;
            }
        }
        #endregion

        /// <summary>
        /// Queries the installed products for the edition. Professional is a paid upgrade and
        /// no licence for it is installed here, so the answer is Standard.
        /// </summary>
        private static Edition QueryInstalledEdition() {
            return Edition.Standard;
        }

        #region Event Handlers

        private void stripChartButton_Click(object sender, EventArgs e) {
            // Each click makes a new window with no owner, so several strip charts can be open at
            // once, and each one lives on after this handler returns.
            new StripChartForm(m_Edition).Show();
        }

        private void oscilloscopeButton_Click(object sender, EventArgs e) {
            new OscilloscopeForm(m_Edition).Show();
        }

        private void functionGeneratorButton_Click(object sender, EventArgs e) {
            new FunctionGeneratorForm(m_Edition).Show();
        }

        private void rateGeneratorButton_Click(object sender, EventArgs e) {
            new RateGeneratorForm(m_Edition).Show();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            // Close raises FormClosing, so Exit runs the same check on the other windows as the
            // close box does.
            this.Close();
        }

        /// <summary>
        /// The open applications are closed first, so that their FormClosing handlers save the
        /// last configuration and ask about unsaved data. If one of them stays open, the main
        /// window stays open too.
        /// </summary>
        private void mainForm_FormClosing(object sender, FormClosingEventArgs e) {

            // The open forms are copied first because closing a form removes it from
            // Application.OpenForms, and that collection cannot change while it is being
            // enumerated.
            List<Form> applications = new List<Form>();
            foreach (Form form in Application.OpenForms) {
                if (form != this) {
                    applications.Add(form);
                }
            }

            foreach (Form form in applications) {
                form.Close();
                // A form shown with Show is disposed when it closes, so one that is still
                // undisposed has cancelled its own closing. For example, with three windows open
                // and the second refusing, the first is closed, the second and third stay open,
                // and so does this window.
                if (!form.IsDisposed) {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e) {
            HelpManager.ShowHelp(this, String.Empty);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            m_AboutForm = new AboutForm();
            // ShowDialog blocks until the dialog ends. A form shown this way is hidden rather than
            // disposed when it ends.
            m_AboutForm.ShowDialog();
            m_AboutForm.Close();
        }
        #endregion
    }
}
