/*
 * A modal dialog that edits a controller's display settings (hotspot, color scheme, contrast,
 * foreground and background color) and writes each change to the controller as soon as a control
 * changes. Load saves the controller's configuration to a temp file before anything is touched,
 * and the Cancel handler recalls that file to undo the edits. While Load copies controller values
 * into the controls, m_applicationLevelMask is held true so the change handlers do not write those
 * values back. Typed contrast text is checked on each key up, which sets the OK button's state and
 * the control's Tag. SetDecimalPlaces then reads that Tag to narrow the spinner's decimal places
 * and step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Summary description for FunctionGeneratorDisplayConfigEditor.
    /// </summary>
    public class FunctionGeneratorDisplayConfigEditor : System.Windows.Forms.Form
    {
        #region Private Member Variables
        /// <summary>
        /// Owns toolTip1, which is created with this container, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // define internal controls
        protected Label foreColorLabel;
        protected Label backColorLabel;
        protected NumericUpDown contrastNumericUpDown;
        protected ComboBox colorSchemeComboBox;
        protected Label colorSchemeLabel;
        protected Button foregroundColorButton;
        protected Button cancelButton;
        protected Button okButton;
        protected CheckBox enableHotspotCheckBox;
        protected Button backgroundColorButton;
        protected Label contrastLabel;
        private ToolTip toolTip1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        /// <summary>
        /// The owner form as passed in; Load tests its type to choose where the tooltip setting
        /// comes from.
        /// </summary>
        private Form m_Owner;

        /// <summary>
        /// The constructor fills only one of these, based on the controller's type. Because it uses
        /// `as`, the field is null when the owner is not the matching form type.
        /// </summary>
        private FunctionGeneratorForm m_FunctionGeneratorOwner;
        private RateGeneratorForm m_RateGeneratorOwner;

        /// <summary>
        /// Every handler reads and writes settings through this reference, whichever subtype it
        /// holds.
        /// </summary>
        private Controller m_Controller;
        private FunctionGenerator m_FunctionGenerator;
        private RateGenerator m_RateGenerator;
        /// <summary>
        /// Always ends with a directory separator, so "Config.tmp" can be appended directly.
        /// </summary>
        private string m_TempDirectory;          // temp directory to store config files
        /// <summary>
        /// True only during Load's copy into the controls. The handlers that check it skip writing
        /// to the controller.
        /// </summary>
        protected bool m_applicationLevelMask;  // mask variable for the application level
        protected bool m_screenLevelMask;       // mask variable for the screen level

        // values used to enforce ISA bus restricted increment and decimal places
        private int m_ContrastDecimals;
        /// <summary>
        /// Holds the designer values (2 places, step 0.01) saved at Load. Cancel restores them
        /// because SetDecimalPlaces changes both while the user types.
        /// </summary>
        private decimal m_ContrastIncrement;

        /// <summary>
        /// Shown in the status strip by ValidateContrast. The {0} placeholder is filled with the
        /// spinner's Minimum or Maximum.
        /// </summary>
        private string m_MaxContrastReachedMsg = "Maximum contrast reached.";
        private string m_MaxContrastExceededMsg = "Maximum contrast of {0} exceeded.";
        private string m_MinContrastExceededMsg = "Minimum contrast of {0} exceeded.";
        private string m_InvalidContrastMsg = "Contrast is invalid.";
        #endregion

        #region Construction and Destruction

        /// <summary>
        /// design-time constructor
        /// </summary>
        public FunctionGeneratorDisplayConfigEditor()
        {
            // Leaves the controller and owners unset; Load reads them only outside design mode.
            InitializeComponent();
        }

        /// <summary>
        /// run-time constructor
        /// </summary>
        public FunctionGeneratorDisplayConfigEditor(Controller controller, Form owner)
        {
            // The controls must exist before anything else here, since the handlers they wire up
            // read these fields.
            InitializeComponent();

            m_Controller = controller;
            m_Owner = owner;

            // A controller of neither type leaves both typed pairs null, and only m_Controller and
            // m_Owner are set.
            if (controller is FunctionGenerator)
            {
                m_FunctionGenerator = controller as FunctionGenerator;
                m_FunctionGeneratorOwner = owner as FunctionGeneratorForm;
            }
            else if (controller is RateGenerator)
            {
                m_RateGenerator = controller as RateGenerator;
                m_RateGeneratorOwner = owner as RateGeneratorForm;
            }

            // If TEMP is unset, the base becomes "c:" plus the separator. On Windows the saved
            // file is then c:\Config.tmp.
            m_TempDirectory = Environment.GetEnvironmentVariable("TEMP");
            if (m_TempDirectory == null) m_TempDirectory = "c:";
            m_TempDirectory += System.IO.Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionGeneratorDisplayConfigEditor));
            this.foreColorLabel = new System.Windows.Forms.Label();
            this.backColorLabel = new System.Windows.Forms.Label();
            this.contrastNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.colorSchemeComboBox = new System.Windows.Forms.ComboBox();
            this.colorSchemeLabel = new System.Windows.Forms.Label();
            this.foregroundColorButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.enableHotspotCheckBox = new System.Windows.Forms.CheckBox();
            this.backgroundColorButton = new System.Windows.Forms.Button();
            this.contrastLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.contrastNumericUpDown)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // foreColorLabel
            // 
            this.foreColorLabel.BackColor = System.Drawing.Color.White;
            this.foreColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.foreColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.foreColorLabel.Location = new System.Drawing.Point(205, 152);
            this.foreColorLabel.Name = "foreColorLabel";
            this.foreColorLabel.Size = new System.Drawing.Size(29, 23);
            this.foreColorLabel.TabIndex = 9;
            // 
            // backColorLabel
            // 
            this.backColorLabel.BackColor = System.Drawing.Color.White;
            this.backColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backColorLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.backColorLabel.Location = new System.Drawing.Point(205, 124);
            this.backColorLabel.Name = "backColorLabel";
            this.backColorLabel.Size = new System.Drawing.Size(29, 23);
            this.backColorLabel.TabIndex = 7;
            // 
            // contrastNumericUpDown
            // 
            this.contrastNumericUpDown.DecimalPlaces = 2;
            this.contrastNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.contrastNumericUpDown.Location = new System.Drawing.Point(114, 84);
            this.contrastNumericUpDown.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.contrastNumericUpDown.Name = "contrastNumericUpDown";
            this.contrastNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.contrastNumericUpDown.TabIndex = 5;
            this.toolTip1.SetToolTip(this.contrastNumericUpDown, "Set the contrast for the control");
            this.contrastNumericUpDown.ValueChanged += new System.EventHandler(this.contrastNumericUpDown_ValueChanged);
            this.contrastNumericUpDown.Leave += new System.EventHandler(this.contrastNumericUpDown_Leave);
            this.contrastNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.contrastNumericUpDown_KeyUp);
            // 
            // colorSchemeComboBox
            // 
            this.colorSchemeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorSchemeComboBox.FormattingEnabled = true;
            this.colorSchemeComboBox.Location = new System.Drawing.Point(113, 54);
            this.colorSchemeComboBox.Name = "colorSchemeComboBox";
            this.colorSchemeComboBox.Size = new System.Drawing.Size(121, 21);
            this.colorSchemeComboBox.TabIndex = 3;
            this.toolTip1.SetToolTip(this.colorSchemeComboBox, "Select the color scheme for the control");
            this.colorSchemeComboBox.SelectedIndexChanged += new System.EventHandler(this.colorSchemeComboBox_SelectedIndexChanged);
            // 
            // colorSchemeLabel
            // 
            this.colorSchemeLabel.AutoSize = true;
            this.colorSchemeLabel.Location = new System.Drawing.Point(36, 57);
            this.colorSchemeLabel.Name = "colorSchemeLabel";
            this.colorSchemeLabel.Size = new System.Drawing.Size(71, 13);
            this.colorSchemeLabel.TabIndex = 2;
            this.colorSchemeLabel.Text = "Color &scheme";
            // 
            // foregroundColorButton
            // 
            this.foregroundColorButton.Location = new System.Drawing.Point(64, 152);
            this.foregroundColorButton.Name = "foregroundColorButton";
            this.foregroundColorButton.Size = new System.Drawing.Size(135, 23);
            this.foregroundColorButton.TabIndex = 8;
            this.foregroundColorButton.Text = "&Foreground Color ...";
            this.toolTip1.SetToolTip(this.foregroundColorButton, "Select the foreground color for the control");
            this.foregroundColorButton.UseVisualStyleBackColor = true;
            this.foregroundColorButton.Click += new System.EventHandler(this.foregroundColorButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(161, 193);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(80, 193);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // enableHotspotCheckBox
            // 
            this.enableHotspotCheckBox.AutoSize = true;
            this.enableHotspotCheckBox.Location = new System.Drawing.Point(113, 21);
            this.enableHotspotCheckBox.Name = "enableHotspotCheckBox";
            this.enableHotspotCheckBox.Size = new System.Drawing.Size(100, 17);
            this.enableHotspotCheckBox.TabIndex = 1;
            this.enableHotspotCheckBox.Text = "&Enable hotspot ";
            this.toolTip1.SetToolTip(this.enableHotspotCheckBox, "If checked, hotspots are enabled");
            this.enableHotspotCheckBox.UseVisualStyleBackColor = true;
            this.enableHotspotCheckBox.CheckedChanged += new System.EventHandler(this.enableHotspotCheckBox_CheckedChanged);
            // 
            // backgroundColorButton
            // 
            this.backgroundColorButton.Location = new System.Drawing.Point(64, 124);
            this.backgroundColorButton.Name = "backgroundColorButton";
            this.backgroundColorButton.Size = new System.Drawing.Size(135, 23);
            this.backgroundColorButton.TabIndex = 6;
            this.backgroundColorButton.Text = "&Background Color ...";
            this.toolTip1.SetToolTip(this.backgroundColorButton, "Select the background color for the control");
            this.backgroundColorButton.UseVisualStyleBackColor = true;
            this.backgroundColorButton.Click += new System.EventHandler(this.backgroundColorButton_Click);
            // 
            // contrastLabel
            // 
            this.contrastLabel.AutoSize = true;
            this.contrastLabel.Location = new System.Drawing.Point(61, 86);
            this.contrastLabel.Name = "contrastLabel";
            this.contrastLabel.Size = new System.Drawing.Size(46, 13);
            this.contrastLabel.TabIndex = 4;
            this.contrastLabel.Text = "&Contrast";
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 239);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(298, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 12;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(283, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // FunctionGeneratorDisplayConfigEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(298, 261);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.enableHotspotCheckBox);
            this.Controls.Add(this.foreColorLabel);
            this.Controls.Add(this.backColorLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.contrastNumericUpDown);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.colorSchemeComboBox);
            this.Controls.Add(this.contrastLabel);
            this.Controls.Add(this.colorSchemeLabel);
            this.Controls.Add(this.backgroundColorButton);
            this.Controls.Add(this.foregroundColorButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FunctionGeneratorDisplayConfigEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Function Generator Display Settings";
            this.Load += new System.EventHandler(this.FunctionGeneratorDisplayConfigEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.contrastNumericUpDown)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Fills the controls from the controller and snapshots its configuration so Cancel can
        /// restore it.
        /// </summary>
        private void FunctionGeneratorDisplayConfigEditor_Load(object sender, System.EventArgs e)
        {
            // Skipped in the designer, where the controller is never set.
            if (!DesignMode)
            {
                // Must be set before the assignments below. Setting Checked, DataSource,
                // SelectedItem and Value raises the change handlers, which would otherwise write
                // the same values back to the controller.
                m_applicationLevelMask = true;

                // save these for later restoration
                SaveDecimalPlacesAndIncrements();

                // save the current function generator properties so we
                // can restore in the event of a user cancel operation
                m_Controller.SaveTempConfig(m_TempDirectory + "Config.tmp");

                // set the initial screen display
                enableHotspotCheckBox.Checked = m_Controller.HotspotEnabled;

                // load up the combo box with items from the color scheme enum
                colorSchemeComboBox.DataSource = Enum.GetValues(m_Controller.ColorScheme.GetType());

                // set the drop down value
                colorSchemeComboBox.SelectedItem = m_Controller.ColorScheme;

                // set the initial contrast value
                contrastNumericUpDown.Value = Convert.ToDecimal(m_Controller.Contrast);

                // set the color sample colors
                backColorLabel.BackColor = m_Controller.BackColor;
                // The labels act only as color swatches, so the controller's colors go into their
                // BackColor.
                foreColorLabel.BackColor = m_Controller.ForeColor;

                // One form class serves both instruments; only the title differs for a rate
                // generator.
                if (m_RateGenerator != null)
                {
                    Text = "Rate Generator Display Settings";
                }
                // Cleared before the range is set. If the new range clamps Value, ValueChanged
                // therefore pushes the clamped value to the controller.
                m_applicationLevelMask = false;

                // specify high and low ranges
                SetControlRanges();

                // Tooltips follow the owner window's ShowToolTips setting. An owner of any other
                // type leaves the tooltip's state unchanged.
                if (m_Owner is FunctionGeneratorForm)
                {
                    toolTip1.Active = m_FunctionGeneratorOwner.ShowToolTips;
                }
                else if (m_Owner is RateGeneratorForm)
                {
                    toolTip1.Active = m_RateGeneratorOwner.ShowToolTips;
                }
            }
        }

        /// <summary>
        /// Intentionally empty. Each setting has already been applied to the controller, and the
        /// button's DialogResult.OK closes the form.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Runs before the button's DialogResult.Cancel closes the form. It undoes the spinner
        /// format changes, then reloads the snapshot Load saved.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // restore these
            RestoreDecimalPlacesAndIncrements();

            // restore the saved properties
            m_Controller.RecallTempConfig(m_TempDirectory + "Config.tmp");
        }

        /// <summary>
        /// Setting Cancel stops the default help-cursor mode. Any controller that is not a
        /// FunctionGenerator gets the rate generator page.
        /// </summary>
        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            String s;
            if (m_Controller is FunctionGenerator)
            {
                s = "/3-Function_Generator/Display_Operations/FG_Display.htm";
            }
            else
            {
                s = "/4-Rate_Generator/Display_Operations/RG_Display.htm";
            }
            HelpManager.ShowHelp(this, s);
            base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// Writes the new state straight to the controller unless Load is filling the form.
        /// </summary>
        private void enableHotspotCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!m_applicationLevelMask)
            {
                m_Controller.HotspotEnabled = enableHotspotCheckBox.Checked;
            }
        }
        /// <summary>
        /// After the scheme is set, contrast and colors are read back because the controller may
        /// change them to match the scheme. Setting Value here raises ValueChanged, which writes
        /// the contrast back and revalidates it.
        /// </summary>
        private void colorSchemeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!m_applicationLevelMask)
            {
                // set property
                m_Controller.ColorScheme = (ColorScheme)colorSchemeComboBox.SelectedItem;

                // set the initial contrast percent value
                contrastNumericUpDown.Value = Convert.ToDecimal(m_Controller.Contrast);

                // set the color sample colors
                backColorLabel.BackColor = m_Controller.BackColor;
                foreColorLabel.BackColor = m_Controller.ForeColor;
            }
        }
        /// <summary>
        /// Writes the contrast, then re-selects the scheme if the controller changed it in
        /// response. Validation uses the value read back after the float round trip and passes
        /// true. Spinning up to 1.00 therefore shows "Maximum contrast reached." and leaves OK
        /// enabled.
        /// </summary>
        private void contrastNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_applicationLevelMask)
            {
                m_Controller.Contrast = Convert.ToSingle(contrastNumericUpDown.Value);

                ColorScheme cs = m_Controller.ColorScheme;
                if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                {
                    colorSchemeComboBox.SelectedItem = m_Controller.ColorScheme;
                }

                ValidateContrast(Convert.ToDecimal(m_Controller.Contrast), true);
            }
        }

        /// <summary>
        /// If the user erased the text, the last committed Value is put back. Any validation
        /// message is cleared when focus leaves.
        /// </summary>
        private void contrastNumericUpDown_Leave(object sender, System.EventArgs e)
        {
            if (contrastNumericUpDown.Text == string.Empty)
            {
                contrastNumericUpDown.Text = contrastNumericUpDown.Value.ToString();
            }
            UpdateStatusLabel("", false);
        }

        /// <summary>
        /// Controls[1] is taken to be the spinner's inner text box, and the caret is moved to the
        /// end of the text. Validation runs before SetDecimalPlaces because it sets the Tag that
        /// SetDecimalPlaces checks. It passes false, so typing "1" counts as plainly valid, while
        /// "1.5" shows "Maximum contrast of 1 exceeded." and disables OK.
        /// </summary>
        private void contrastNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // work around the control's failure to maintain a proper selection start upon a key up event
            NumericUpDown nud = sender as NumericUpDown;

            // get a reference to the contained text box
            TextBoxBase tb = nud.Controls[1] as TextBoxBase;

            // set the selection point to its current length
            tb.SelectionStart = nud.Text.Length;

            // Validate the contrast on numeric keypress.
            ValidateContrast(false);

            // restrict decimal places and increment once the typed value is valid
            SetDecimalPlaces(e, nud);
        }

        /// <summary>
        /// Seeds the dialog with the swatch's current color. Only a confirmed choice updates the
        /// swatch and the controller. The combo box is then re-synced if the controller switched
        /// its scheme after the color change.
        /// </summary>
        private void backgroundColorButton_Click(object sender, System.EventArgs e)
        {
            if (!m_applicationLevelMask)
            {
                ColorDialog colorDialog = new ColorDialog();

                // set the color dialog to the backcolor of the sample label
                colorDialog.Color = backColorLabel.BackColor;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    // set the backcolor property to what the user selected
                    backColorLabel.BackColor = colorDialog.Color;
                    m_Controller.BackColor = colorDialog.Color;

                    // set the color scheme to custom
                    ColorScheme cs = m_Controller.ColorScheme;
                    if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                    {
                        colorSchemeComboBox.SelectedItem = m_Controller.ColorScheme;
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as backgroundColorButton_Click, applied to the foreground swatch and the
        /// controller's ForeColor.
        /// </summary>
        private void foregroundColorButton_Click(object sender, System.EventArgs e)
        {
            if (!m_applicationLevelMask)
            {
                ColorDialog colorDialog = new ColorDialog();

                // set the color dialog to the backcolor of the sample label
                colorDialog.Color = foreColorLabel.BackColor;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    // set the foreground color property to what the user selected
                    foreColorLabel.BackColor = colorDialog.Color;
                    m_Controller.ForeColor = colorDialog.Color;

                    // set the color scheme to custom
                    ColorScheme cs = m_Controller.ColorScheme;
                    if (cs != (ColorScheme)colorSchemeComboBox.SelectedItem)
                    {
                        colorSchemeComboBox.SelectedItem = m_Controller.ColorScheme;
                    }
                }
            }
        }
        #endregion

        #region Private/Protected Methods
        /// <summary>
        /// Updates the status label.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="visible"></param>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            // The text is always set, and an empty string clears it. The flag only picks red for
            // errors or black otherwise.
            toolStripStatusLabel1.Text = msg;

            // If visible set text display to red.
            if (visible)
            {
                toolStripStatusLabel1.ForeColor = Color.Red;
            }
            else
            {
                toolStripStatusLabel1.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Sets the ranges for the controls.
        /// </summary>
        private void SetControlRanges()
        {
            // specify the contrast ranges
            contrastNumericUpDown.Minimum = Convert.ToDecimal(0.0);
            // Same 0 to 1 range as the designer sets; contrast is edited as a fraction.
            contrastNumericUpDown.Maximum = Convert.ToDecimal(1.0);
        }

        /// <summary>
        /// Validate the contrast.
        /// </summary>
        private void ValidateContrast(decimal value, bool displayMsgIfEqual)
        {
            // OK and Tag both start false. Only the max-reached branch and the final branch enable
            // OK, and only the final branch marks the value valid in Tag. The max-equal check
            // comes first, so with the flag set a value of exactly 1 takes that branch and leaves
            // Tag false. With the flag clear it falls through to the final branch.
            okButton.Enabled = false;
            contrastNumericUpDown.Tag = false;

            // Check at max limit; use flag to display maximum reached message.
            if (value == contrastNumericUpDown.Maximum && displayMsgIfEqual)
            {
                UpdateStatusLabel(m_MaxContrastReachedMsg, true);

                // Set okay to true here in case the user wants full contrast.
                okButton.Enabled = true;
            }
            else if (value < contrastNumericUpDown.Minimum)
            {
                UpdateStatusLabel(string.Format(m_MinContrastExceededMsg, contrastNumericUpDown.Minimum),
                    true);
            }
            else if (value > contrastNumericUpDown.Maximum)
            {
                UpdateStatusLabel(string.Format(m_MaxContrastExceededMsg, contrastNumericUpDown.Maximum),
                    true);
            }
            else
            {
                UpdateStatusLabel("", false);
                okButton.Enabled = true;
                contrastNumericUpDown.Tag = true;
            }

        }

        /// <summary>
        /// Validate the contrast.
        /// </summary>
        private void ValidateContrast(bool displayMsgIfEqual)
        {
            // Parses the raw typed text rather than Value, which the control has not committed
            // yet. Empty or non-numeric text makes Convert.ToDecimal throw, and the catch then
            // marks the value invalid and disables OK.
            try
            {
                decimal value = Convert.ToDecimal(contrastNumericUpDown.Text);
                ValidateContrast(value, displayMsgIfEqual);
            }
            catch (Exception)
            {
                // Set tag and okay button to false in the event of an exception.
                contrastNumericUpDown.Tag = false;
                okButton.Enabled = false;
            }
        }

        /// <summary>
        /// save off the data entry decimal places and increments for later restoration
        /// </summary>
        private void SaveDecimalPlacesAndIncrements()
        {
            // Called once from Load, before any key press can change these.
            m_ContrastDecimals = contrastNumericUpDown.DecimalPlaces;
            m_ContrastIncrement = contrastNumericUpDown.Increment;
        }

        /// <summary>
        /// restore the data entry decimal places and increments
        /// </summary>
        private void RestoreDecimalPlacesAndIncrements()
        {
            // Puts back the values saved at Load, undoing what SetDecimalPlaces applied while
            // typing.
            contrastNumericUpDown.DecimalPlaces = m_ContrastDecimals;
            contrastNumericUpDown.Increment = m_ContrastIncrement;
        }

        /// <summary>
        /// sets the input decimal places and increments to a fixed value.  All of the ISA bus type boards
        /// do not work well with the leading automatic type scaling functionality.  This pre-defines
        /// a 6 digit input value for decimal places and 1.0 micro increments.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="control"></param>
        private void SetDecimalPlaces(KeyEventArgs e, NumericUpDown control)
        {
            // Tag is null until the first validation and false after any failed one. Formatting is
            // changed only for a value the last check accepted.
            if (control.Tag != null && (bool)control.Tag)
            {
                // Check for keypad numbers, numbers, delete and backspace.
                if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 || e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9 || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    // only do this if there is an decimal point
                    string value = control.Text;
                    // Only digit keys, keypad digits, Delete and Backspace get this far; other
                    // keys, such as '.', leave the format alone.
                    int decimalPosition = value.IndexOf('.');
                    if (decimalPosition >= 0)
                    {
                        // Declared here but assigned below, once the count of digits after the
                        // point is known.
                        int decimalPlaces;

                        // need to reference a NumericUpDown's inner controls to get at the
                        // selection start and length, etc.
                        TextBoxBase textBoxBase = control.Controls[1] as TextBoxBase;
                        // Setting DecimalPlaces reformats the text, so the caret position is saved
                        // first and restored afterwards.
                        int startPosition = textBoxBase.SelectionStart;

                        // max out decimal places at 6; anything more will cause math logic exceptions since ISA
                        // bus digital input boards are so limiting
                        decimalPlaces = value.Length - decimalPosition - 1;
                        // Caps the count of digits after the point. For example, "0.125" has the
                        // point at index 1 and length 5, giving 3 places. "0.1234567" gives 7,
                        // which is capped to 6.
                        if (decimalPlaces > 6)
                        {
                            decimalPlaces = 6;
                        }

                        // set in the restricted values
                        control.DecimalPlaces = decimalPlaces;
                        // The step is one unit in the last shown place. Three places give 1/10^3 =
                        // 0.001, and six give 0.000001.
                        control.Increment = Convert.ToDecimal(1.0 / Math.Pow(10.0, decimalPlaces));

                        // set back to saved start position
                        textBoxBase.SelectionStart = startPosition;
                    }
                    else
                    {
                        // set for 0
                        control.DecimalPlaces = 0;
                        // With no decimal point, for example "1", the spinner shows whole numbers
                        // and steps by 1 within its 0 to 1 range.
                        control.Increment = Convert.ToDecimal(1.0);
                    }
                }
            }
        }
        #endregion
    }
}
