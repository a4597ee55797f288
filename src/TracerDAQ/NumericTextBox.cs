/*
 * Keeps a WinForms text box limited to a signed or unsigned decimal number and mirrors the text as
 * a decimal value. OnKeyPress builds the text the key would produce, parses it, and cancels the
 * key if it breaks a sign, separator or decimal-place rule. OnTextChanged then parses the accepted
 * text into the stored value. The Value, MinValue and MaxValue setters clamp the stored value and
 * rewrite Text, while OnValidating only sets the two exceeded flags for callers to read.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;


namespace TracerDAQ
{
	public class NumericTextBox : TextBox
	{
        private const char NEGATIVE_SIGN = '-';
        /// <summary>
        /// Backspace arrives in KeyPress as character code 8 and is checked before every other
        /// rule, so deleting is always allowed.
        /// </summary>
        private const char BACK_SPACE = (char)8;
        private decimal m_minValue;
        private decimal m_maxValue;
        private decimal m_numericValue;
        private bool m_positiveOnly;
        private bool m_maxValueExceeded;
        private bool m_minValueExceeded;
        private int m_numberOfDecimals;
        private decimal m_decimalThreshold;
        /// <summary>
        /// Keys are compared with the first character of the current culture's separator, so in a
        /// comma culture '.' falls through to the non-digit rule and is rejected.
        /// </summary>
        private string DECIMAL = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
 
		public NumericTextBox() 
		{
            m_positiveOnly = false;
            // With the int range as the default, only values beyond it set the exceeded flags
            // until callers set their own limits.
            m_minValue = int.MinValue;
            m_maxValue = int.MaxValue;
            m_minValueExceeded = false;
            m_maxValueExceeded = false;
            this.Text = String.Empty;
            m_numericValue = 0;
		}

        public bool PositiveOnly
        {
            get { return m_positiveOnly; }
            set { m_positiveOnly = value; }
        }

        public decimal MinValue
        {
            get { return m_minValue; }
            set 
            { 
                m_minValue = value;
                // Raising the minimum above the current value pulls the value up and rewrites
                // Text; for example, a value of 3 with MinValue set to 5 gives Text "5".
                if (m_numericValue < m_minValue)
                {
                    m_numericValue = m_minValue;
                    this.Text = m_numericValue.ToString();
                }
            }
        }

        public decimal MaxValue
        {
            get { return m_maxValue; }
            set 
            {    
                m_maxValue = value;
                if (m_numericValue > m_maxValue)
                {
                    m_numericValue = m_maxValue;
                    this.Text = m_numericValue.ToString();
                }
            }
        }

        /// <summary>
        /// Once the number being typed is at or above this value, a separator key is refused; with
        /// the default of 0, a separator is refused after any non-negative number.
        /// </summary>
        public decimal DecimalThreshold
        {
            get { return m_decimalThreshold; }
            set { m_decimalThreshold = value; }

        }
        public int NumberOfDecimals
        {
            get { return m_numberOfDecimals; }
            set { m_numberOfDecimals = value; }
        }

        public bool MinValueExceeded
        {
            get { return m_minValueExceeded; }
        }

        public bool MaxValueExceeded
        {
            get { return m_maxValueExceeded; }
        }

        public Decimal Value
        {
            get
            {
                return m_numericValue;
            }
            set 
            {	
                // The PositiveOnly check comes first, so a negative value becomes 0 even if
                // MinValue is higher; other values are clamped, for example 150 with a maximum of
                // 100 stores 100.
                if(value < 0 && m_positiveOnly)
                    m_numericValue = 0;      
                else if (value < m_minValue)
                   m_numericValue = m_minValue;
                else if(value > m_maxValue)
                   m_numericValue = m_maxValue;
                else
                   m_numericValue = value; 
                this.Text = m_numericValue.ToString();
            }
        }
  
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char charCode = e.KeyChar;
            string text = base.Text;
            string temp;
            decimal numberCheck = 0;

            // Typing replaces the selection, so the selection is removed before temp is built as
            // the text after the key.
            if (this.SelectedText.Length > 0)
            {
                text = text.Remove(this.SelectionStart, this.SelectedText.Length);
            }


            temp = text.Insert(this.SelectionStart, charCode.ToString());

            // If temp does not parse, numberCheck stays 0, so the threshold test treats it as
            // zero.
            try 
            {
                numberCheck = Convert.ToDecimal(temp);
            }
            catch (Exception){}

          
             if (charCode == BACK_SPACE)
             {
                    e.Handled = false;
             }
             else if(numberCheck != int.MaxValue && numberCheck >= m_decimalThreshold && charCode == DECIMAL[0])
            {
                e.Handled = true;            
            }
            else if (text.Contains(DECIMAL) && charCode == DECIMAL[0])
            {
                e.Handled = true;
            }
            else if (e.KeyChar == NEGATIVE_SIGN && Text.Contains(NEGATIVE_SIGN.ToString()))
                e.Handled = true;
            else if (temp.Contains(NEGATIVE_SIGN.ToString()) && temp.IndexOf(NEGATIVE_SIGN.ToString()) > 0)
                e.Handled = true;
            else if (temp.Contains(DECIMAL) && Char.IsDigit(charCode))
            {
                // For example, with 2 decimals, typing a digit at the end of "1.25" gives "1.253";
                // 5 - 2 = 3 is more than 2, so the key is dropped.
                int indexOfDecimal = temp.IndexOf(DECIMAL) + 1;
                if (temp.Length - indexOfDecimal > m_numberOfDecimals)
                {
                    e.Handled = true;
                }
            }
            else if (m_positiveOnly && charCode == NEGATIVE_SIGN)
                e.Handled = true;
            else if (Text.Contains(NEGATIVE_SIGN.ToString()) && charCode == NEGATIVE_SIGN)
                e.Handled = true;
            else if (Text != String.Empty && SelectionStart != 0 && charCode == NEGATIVE_SIGN)
                e.Handled = true;
            else if (!Char.IsDigit(charCode) && charCode != NEGATIVE_SIGN && charCode != DECIMAL[0])
                e.Handled = true;
            else if (temp.Contains(DECIMAL))
            {
              int indexOfDecimal = temp.IndexOf(DECIMAL) + 1;
              if(temp.Length - indexOfDecimal > m_numberOfDecimals)
              {
                e.Handled = true;
              }  				
            }

            // While the box is empty, the candidate number is stored at once; OnTextChanged
            // overwrites it once the key's text appears.
            if (Text == String.Empty)
            {
                m_numericValue = numberCheck;
            }

            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            try
            {
                // Text that does not parse, such as a lone "-" or an empty box, leaves the
                // previous value in place.
                m_numericValue = Convert.ToDecimal(Text);
            }
            catch (Exception){}
            

            base.OnTextChanged(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // This method does not set e.Cancel, so focus can still leave with an out-of-range
            // value; only the flags record that.
            base.OnValidating(e);
            m_maxValueExceeded = false;
            m_minValueExceeded = false;

            if (m_numericValue > m_maxValue)
            {
                m_maxValueExceeded = true;
            }
            else if (m_numericValue < m_minValue)
            {
                m_minValueExceeded = true;
            }
       
        }

        protected override void OnLeave(EventArgs e)
        {

            base.OnLeave(e);
        }
	}
}
