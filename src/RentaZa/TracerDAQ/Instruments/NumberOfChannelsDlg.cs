/*
 * Lets the user pick a channel count for an instrument, bounded by what the instrument reports and
 * by the owner's limit. The constructor copies the owner's current count and sets a provisional
 * range. The Load handler then narrows the maximum by instrument type and clamps the shown value
 * into that range. OK writes the spinner value back into NumberOfChannels, while Cancel leaves the
 * copied count as it was, so callers read NumberOfChannels after the dialog closes.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class NumberOfChannelsDlg : Form
    {
        private int m_NumberOfChannels;
        private IOwner m_Owner;
        private IContainer components;
        private NumericUpDown numberOfChannelsNumericUpDown;
        private Label label1;
        private Button okButton;
        private Button cancelButton;

        public NumberOfChannelsDlg(IOwner owner)
        {
            this.InitializeComponent();
            this.m_Owner = owner;
            this.m_NumberOfChannels = owner.NumberOfChannels;
            this.numberOfChannelsNumericUpDown.Minimum = 1M;
            // This is a provisional upper limit; the Load handler replaces it once the instrument
            // type is known.
            this.numberOfChannelsNumericUpDown.Maximum = this.m_Owner.MaxChannels;
        }

        private void NumberOfChannelsDlg_Load(object sender, EventArgs e)
        {
            int availableChannels = 0;
            Instrument instrument = this.m_Owner as Instrument;
            StripChart chart = null;
            Oscilloscope oscilloscope = null;
            FunctionGenerator generator = null;
            RateGenerator generator2 = null;
            // This first lookup goes through the base type, and each matching branch below calls
            // its own GetRangeInfo again.
            RangeInfo rangeInfo = instrument.GetRangeInfo();
         
            if ((chart = instrument as StripChart) != null)
            {
                rangeInfo = chart.GetRangeInfo();
                // A strip chart counts every input kind, so its available channels are the sum of
                // the Ai, Di, Ci and Ti counts.
                availableChannels = ((rangeInfo.numberOfAiChannels + rangeInfo.numberOfDiChannels) + rangeInfo.numberOfCiChannels) + rangeInfo.numberOfTiChannels;
            }
            else if ((oscilloscope = instrument as Oscilloscope) != null)
            {
                rangeInfo = oscilloscope.GetRangeInfo();
                availableChannels = rangeInfo.numberOfAiChannels;
            }
            else if ((generator = instrument as FunctionGenerator) != null)
            {
                rangeInfo = generator.GetRangeInfo();
                availableChannels = rangeInfo.numberOfAoChannels;
            }
            else if ((generator2 = instrument as RateGenerator) != null)
            {
                rangeInfo = generator2.GetRangeInfo();
                availableChannels = rangeInfo.numberOfCoChannels;
            }
            
            this.numberOfChannelsNumericUpDown.Minimum = 1M;
            // Maximum is the smaller of the available channels and the owner's limit, but never
            // below 1. For example, 4 available channels with MaxChannels 8 gives 4. An instrument
            // matching no branch leaves availableChannels at 0, which gives 1.
            this.numberOfChannelsNumericUpDown.Maximum = Math.Max(this.numberOfChannelsNumericUpDown.Minimum, Math.Min(availableChannels, this.m_Owner.MaxChannels));
            // The stored count is clamped into Minimum..Maximum because NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside that range. For example, a stored count of 6
            // with Maximum 4 shows 4.
            this.numberOfChannelsNumericUpDown.Value = Math.Min(this.numberOfChannelsNumericUpDown.Maximum, Math.Max(this.numberOfChannelsNumericUpDown.Minimum, this.m_NumberOfChannels));

        }

        public int NumberOfChannels
        {
            get
            {
                return this.m_NumberOfChannels;
            }
            set
            {
                this.m_NumberOfChannels = value;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only OK writes the chosen value back.
            this.m_NumberOfChannels = Convert.ToInt32(this.numberOfChannelsNumericUpDown.Value);
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NumberOfChannelsDlg));
            this.numberOfChannelsNumericUpDown = new NumericUpDown();
            this.label1 = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((ISupportInitialize)this.numberOfChannelsNumericUpDown).BeginInit();
            base.SuspendLayout();
            this.numberOfChannelsNumericUpDown.Location = new Point(0x92, 0x18);
            this.numberOfChannelsNumericUpDown.Name = "numberOfChannelsNumericUpDown";
            this.numberOfChannelsNumericUpDown.Size = new Size(0x3a, 20);
            this.numberOfChannelsNumericUpDown.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x25, 0x1a);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x67, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Number of Channels";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(40, 0x41);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(0x4b, 0x17);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(0x81, 0x41);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(0x4b, 0x17);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(0xf2, 100);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.numberOfChannelsNumericUpDown);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "NumberOfChannelsDlg";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Number Of Channels";
            base.Load += new EventHandler(this.NumberOfChannelsDlg_Load);
            ((ISupportInitialize)this.numberOfChannelsNumericUpDown).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
