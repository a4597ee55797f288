using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace TracerDAQ
{
    /// <summary>
    /// The ULxNumericUpDown provides a numeric control that restricts the user to 3 decimal places.
    /// As decimal places are added or removed the control will adjust by changing it's decimal places
    /// as well. This control allows the number to expand to
    /// fit the need for decimal places and collapse at some point when those decimal places are lost.
    /// 
    /// This control implements many of the standard NumericUpDown properties like Value and Increment.
    /// It also contains commands for setting the minimum and maximum number of automatic decimal places.
    /// It inherits from the NumericUpDown control and does provide protection against bad user inputs.
    /// To set the decimal places... use MinAutoDecimal or MaxAutoDecimal.
    /// </summary>
#pragma warning disable 1591    // hide undocumented component method warning
    public class ULxNumericUpDown : NumericUpDown
    {
        #region ULxNumericUpDown general variables
        private IContainer components;
        private decimal m_previousValue;
        private int m_minDecimalPlaces;
        private int m_maxDecimalPlaces = 3;
        private bool m_keyWasPressed;
        private bool m_isValuePending;
        private decimal m_pendingValue;
        private bool m_settingDecimals;
        private bool m_isLeaving;

        private bool m_allowNegativeValues = true;
        private string m_decimalChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        private string m_negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
        private PropertyInfo m_upDownEditSelectedText;
        private PropertyInfo m_upDownEditCursor;
        private Control m_upDownEdit;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates the ULxNumericUpDown and sets it with a minimum and increment of 0.001.
        /// This control also inherits from the .NET NumericUpDown
        /// control so it includes other attributes such as Maximum, and Increment which can be useful.
        /// </summary>
        public ULxNumericUpDown() : base()
        {
            this.InitializeComponent();
            // This relies on the base control's child order: index 1 is the text edit box and
            // index 0 is the arrow buttons.
            this.m_upDownEdit = (Control)this.Controls[1];
            // SelectedText is read by reflection so the key handler can tell whether a keystroke
            // replaces a selected sign or separator.
            this.m_upDownEditSelectedText = this.m_upDownEdit.GetType().GetProperty("SelectedText");

            this.m_previousValue = this.Value;
            // 0.001 matches the default maximum of 3 places (1 / 10^3), and the increment follows
            // it.
            this.Minimum = 0.001M;
            this.Increment = this.Minimum;

            // A click on the arrows commits a typed value that is still pending because it was out
            // of range.
            Controls[0].Click += new System.EventHandler(this.UpDownClick);
        }
        #endregion
        #region Designer/User Methods
        /// <summary>
        /// Dispose of the components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
        #endregion  // Designer/User methods
        #region ULxNumericUpDown properties

        /// <summary>
        /// MaxAuto - Set the maximum automatic decimal places. This would be the largest number of decimal
        /// places the control is allowed to add if needed. This includes the first decimal or
        /// the increment. For example if all 3 decimal places are not needed
        /// the control may only use 1 or 2. Sets the minimum and increment to the correct value as well.
        /// Note: trailing zeros will not count toward the max number of automatic decimal places.
        /// Default is 3 decimal places.
        /// 
        /// Examples:
        ///  Max Of 3
        /// 1.000 = no trailing zeros
        /// 5.555 = no trailing zeros
        /// Max of 2
        /// 1.00 = 1 trailing zero counted
        /// 5.55 = no trailing zeros
        /// </summary>
        public int MaxAutoDecimal
        {
            get
            {
                return this.m_maxDecimalPlaces;
            }

            set
            {
                m_maxDecimalPlaces = value;

                // For example, 2 places gives 0.01. Raising Minimum can push the current Value up
                // to the new Minimum.
                decimal newMinimum = 1M / (decimal)Math.Pow(10, m_maxDecimalPlaces);
                this.Minimum = Math.Round(newMinimum, m_maxDecimalPlaces);
                this.Increment = Minimum;
            }
        }

        /// <summary>
        /// MinAuto - Minimum Automatic decimal places used by the control. For example if the control
        /// was created with 2 decimal places minimum, the control will show the value.00.
        /// When done programmatically you may set the MinAuto to a value you wish greater than 0.
        /// </summary>
        public int MinAutoDecimal
        {
            get
            {
                return this.m_minDecimalPlaces;
            }

            set
            {
                this.m_minDecimalPlaces = value;
            }
        }
        /// <summary>
        /// AllowNegativeValues - If false, the negative sign key is suppressed while typing.
        /// </summary>
        public bool AllowNegativeValues
        {
            get
            {
                return this.m_allowNegativeValues;
            }

            set
            {
                this.m_allowNegativeValues = value;
            }
        }

        #endregion  // ULxNumericUpDown properties
        #region Value calculation and setting
        /// <summary>
        /// Handle mouse click events occuring on the up down control area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpDownClick(object sender, EventArgs e)
        {
            if (this.m_isValuePending)
            {
                // Recalculates only when the displayed text differs from the committed Value.
                if (Text != this.Value.ToString())
                {
                    this.OnValueChanged(e);
                }
            }
        }

        /// <summary>
        /// OnValueChanged - overridden from the parent NumericUpDown. Used to treat the value
        /// as if it was a decimal place number and set the decimals, increment and minimum
        /// appropriately.
        /// </summary>
        /// <param name="e"> the event arguments used by the parent</param>
        protected override void OnValueChanged(EventArgs e)
        {
            // Guards against reentry, because setting DecimalPlaces, Increment, Value and Text
            // below raises OnValueChanged again.
            if (!this.m_settingDecimals)
            {
                this.m_settingDecimals = true;

                string decimalString;

                decimal numberValue = this.Value;
                decimal increment = this.Increment;

                // Get the current valid value
                if (!this.m_isValuePending)
                {
                    if (numberValue < this.Minimum)
                    {
                        numberValue = this.Minimum;
                    }
                    if (numberValue > this.Maximum)
                    {
                        numberValue = this.Maximum;
                    }
                }
                else
                {
                    // A clamped out-of-range entry replaces the current value.
                    numberValue = this.m_pendingValue;
                }

                // Get the ending index of decimal places
                int index = -1;

                // After typing, the number of places comes from the text as entered, so "1.50"
                // keeps two places.
                if (this.m_keyWasPressed && !this.m_isValuePending)
                {
                    decimalString = this.Text;
                    index = decimalString.IndexOf(this.m_decimalChar);
                }
                else
                {
                    decimal inc = new decimal(1);
                    decimal rebalance = new decimal(1);
                    decimal comp = new decimal(0.9);

                    // Did we go lower than we are supposed to.
                    if (!this.m_keyWasPressed)
                    {
                        for (int x = 0; x < this.m_maxDecimalPlaces; x++)
                        {
                            // Stepping down from 1, 0.1, 0.01 while x places are shown lands on
                            // 0.9, 0.09, 0.009 instead. For example, 1 with 0 places steps down to
                            // 0.9, and one place is added.
                            if (numberValue < this.m_previousValue && this.m_previousValue == rebalance && this.DecimalPlaces == x)
                            {
                                numberValue = comp;
                                break;
                                
                            }
                            inc *= 10;
                            comp /= 10;
                            rebalance /= 10;

                        }
                    }
                    
                    decimalString = numberValue.ToString();
                    index = decimalString.IndexOf(this.m_decimalChar);

                    if (index >= 0)
                    {
                        char[] trimChars = { '0' };

                        // This keeps at most max places, then trims trailing zeros: "12.34567"
                        // with max 3 gives index 2, end 6 and "12.345"; "1.500" becomes "1.5".
                        int end = index + this.m_maxDecimalPlaces + 1;

                        if (end < decimalString.Length)
                        {
                            // We need to slice it down
                            decimalString = decimalString.Remove(end).TrimEnd(trimChars);
                        }

                        // See if it's less than the minimum.
                        if (Convert.ToDecimal(decimalString) < this.Minimum)
                        {
                            decimal min = this.Minimum;
                            decimalString = min.ToString();
                        }
                    }
                }

                this.m_keyWasPressed = false;

                if (index >= 0)
                {
                    int last;

                    // Text ending in the separator, such as "5.", counts as one place so the next
                    // typed digit stays visible.
                    if (decimalString.Length - index == 1)
                    {
                        // the decimal is the last character
                        last = 1;
                    }
                    else
                    {
                        last = Math.Max(0, decimalString.Length - index - 1);
                    }

                    // verify the bounds
                    if (last > m_maxDecimalPlaces)
                    {
                        this.DecimalPlaces = m_maxDecimalPlaces;
                    }
                    else if (last < this.m_minDecimalPlaces)
                    {
                        this.DecimalPlaces = this.m_minDecimalPlaces;
                    }
                    else
                    {
                        this.DecimalPlaces = last;
                    }

                    // The increment follows the shown precision, so the arrows step the last
                    // digit: 2 places gives 0.01.
                    increment = (decimal)(1 / Math.Pow(10, this.DecimalPlaces));
                    increment = Math.Round(increment, this.DecimalPlaces);
                    this.Increment = increment;
                }
                else
                {
                    // With no separator the value is a whole number stepped by 1.
                    this.DecimalPlaces = 0;
                    this.Increment = 1;
                }

                // Set the value
                try
                {
                    // If the rounded value falls outside Minimum..Maximum, the assignment throws
                    // and Value is left as it was.
                    this.Value = Math.Round(numberValue, this.DecimalPlaces);
                }
                catch (System.Exception)
                {
                }

                base.OnValueChanged(e);

                // The trimmed text is written back only when it represents the same value, so
                // "1.5" is not shown as "1.500".
                if (decimalString == this.Value.ToString() && decimalString != this.Text)
                {
                    this.Text = decimalString;
                }

                // Recorded for the step-down check on the next change.
                m_previousValue = this.Value;
                m_settingDecimals = false;

                this.SetCursor();
            }
        }

        /// <summary>
        /// Handle any changes in the text cursor position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpDownEditCursorChanged(object sender, EventArgs e)
        {
   
        }

        protected void SetCursor()
        {
        }
        #endregion  // Value calculation and setting
        #region Text handling methods
        protected override void OnTextBoxKeyDown(object source, KeyEventArgs e)
        {
            base.OnTextBoxKeyDown(source, e);
            string selText = (string)this.m_upDownEditSelectedText.GetValue(this.m_upDownEdit, null);

            // Both the main-keyboard minus and the keypad Subtract key count as a minus sign.
            bool isNegSign = (e.KeyValue == (int)Keys.OemMinus || e.KeyValue == (int)Keys.Subtract) ? true : false;

            if (!m_allowNegativeValues)
            {
                if (isNegSign)
                {
                    e.SuppressKeyPress = true;
                }
            }
            else if (this.Text.Contains(m_negativeSign))
            {
                // A second minus sign is blocked unless the selection contains the existing one
                // that the keystroke will replace.
                if (isNegSign && selText.Contains(m_negativeSign) == false)
                {
                    e.SuppressKeyPress = true;
                }
            }

            // Only the keypad Decimal key is checked for a second separator.
            if (this.Text.Contains(m_decimalChar) && e.KeyValue == (int)Keys.Decimal && !selText.Contains(m_decimalChar))
            {
                e.SuppressKeyPress = true;
            }

            // Tells OnValueChanged to take the decimal places from the typed text.
            m_keyWasPressed = true;
        }

        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            // OnLeave rewrites Text, and this guard stops that write from being parsed again.
            if (this.m_isLeaving)
            {
                return;
            }

            // prune off the text if the number of decimal places is greater than the maxAuto
            string Text = base.Text;

            if (Text.Contains(this.m_decimalChar))
            {
                // Extra places are truncated, not rounded: "1.23456" with a maximum of 3 becomes
                // "1.234".
                while (Text.Length - 1 - Text.IndexOf(this.m_decimalChar) > this.m_maxDecimalPlaces)
                {
                    Text = Text.Remove(Text.Length - 1);
                }
            }

            try
            {
                // Partial text such as "-" does not parse and throws, which leaves the previous
                // pending state in place.
                this.m_pendingValue = Convert.ToDecimal(Text);

                // Out-of-range input is not assigned to Value; it is held clamped as pending until
                // leave or an arrow click.
                if (this.m_pendingValue > this.Maximum)
                {
                    this.m_pendingValue = this.Maximum;
                    this.m_isValuePending = true;
                }
                else if (this.m_pendingValue < this.Minimum )
                {
                    this.m_pendingValue = this.Minimum;
                    this.m_isValuePending = true;
                }
                else
                {
                    this.Value = this.m_pendingValue;
                    this.m_isValuePending = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // If Value already equals the pending value, setting it would raise no change, so the
            // recalculation is called directly.
            if (m_isValuePending)
            {
                if (Value == m_pendingValue)
                {
                    OnValueChanged(e);
                }
                else
                {
                    Value = m_pendingValue;
                }
            }

            // Text that cannot stand as a number on its own is replaced with the current Value.
            if (Text == string.Empty || Text == m_decimalChar || Text == m_negativeSign || Text == m_negativeSign + m_decimalChar)
            {
                m_isLeaving = true;
                Text = Value.ToString();
            }
            base.OnLeave(e);
            m_isLeaving = false;
        }
        #endregion  // Text handling methods
    }
#pragma warning restore 1591
}
