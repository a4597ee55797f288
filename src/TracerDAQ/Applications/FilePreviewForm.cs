using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
	public partial class FilePreviewForm : Form
	{
		private const int m_maxLines = 100;
		private const int m_minStartLine = 1;
        private const string EOF = "End of File";
		
		private string m_delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
		private string m_fileToRead = string.Empty;
        private int m_startLine = 1;
		private List<int> m_charPositionArray = new List<int>();
		private string m_lines = string.Empty;
		private bool m_activated;
		private bool m_startLineNumericUpDownValueChanged;

        /// <summary>
		/// Default constructor
		/// </summary>
		public FilePreviewForm()
		{
			InitializeComponent();

			startLineNumericUpDown.Minimum = FilePreviewForm.m_minStartLine;			// One
			startLineNumericUpDown.Maximum = FilePreviewForm.m_maxLines;				// One hundred

			filePreviewTextBox.SelectionAlignment = HorizontalAlignment.Left;
            delimiterComboBox.DataSource = Enum.GetValues(typeof(Delimiter));
		}

		// Tooltips can be set active or inactive
		public FilePreviewForm(bool showToolTips)
		{
			InitializeComponent();

			startLineNumericUpDown.Minimum = FilePreviewForm.m_minStartLine;			// One
			startLineNumericUpDown.Maximum = FilePreviewForm.m_maxLines;				// One hundred

			filePreviewTextBox.SelectionAlignment = HorizontalAlignment.Left;
            delimiterComboBox.DataSource = Enum.GetValues(typeof(Delimiter));

			filePreviewFormToolTip.Active = showToolTips;
		}

		/// <summary>
		/// The delimiter that separates values
		/// </summary>
		public string FileDelimiter
		{
			get
			{
                // The delimiter is based on the delimitercomboBox
                Delimiter delimiter = (Delimiter)Enum.Parse(typeof(Delimiter), delimiterComboBox.Text);

                m_delimiter = string.Empty;

                switch (delimiter)
                {
                    case Delimiter.Comma:
                        m_delimiter = ",";
                        break;

                    case Delimiter.Semicolon:
                        m_delimiter = ";";
                        break;

                    case Delimiter.Space:
                        m_delimiter = " ";
                        break;

                    default:
                        m_delimiter = "\t";
                        break;
                }
  
                return m_delimiter;
			}
		}

		/// <summary>
		/// The full disk specification of the file to be read
		/// </summary>
		public string FileToRead
		{
			get
			{
				return m_fileToRead;
			}

			set
			{
				m_fileToRead = value;
			}
		}

		/// <summary>
		/// The line number to start reading from
		/// </summary>
		public int StartLine
		{
			get
			{
				return m_startLine;
			}

			set
			{
				// Values below one are ignored and the previous start line is kept.
				if (value >= FilePreviewForm.m_minStartLine)
				{
					m_startLine = value;
				}
			}
		}

        // Occurs when the form is displayed or one of the properties that displays
        // visual elements on the form has changed
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Set up the text to display from the most recent read
            filePreviewTextBox.Text = String.Empty;
            filePreviewTextBox.Clear();
            filePreviewTextBox.Text = m_lines;
        }

        // Translate from the private delimiter character to the public enum delimiter type
        protected Delimiter ToDelimiterEnumValue(string delimiterChar)
        {
            Delimiter delimiter;

            switch (delimiterChar)
            {
                case " ":
                    delimiter = Delimiter.Space;
                    break;

                case ";":
                    delimiter = Delimiter.Semicolon;
                    break;

                case "\t":
                    delimiter = Delimiter.Tab;
                    break;

                // Any unrecognised separator, including another culture's list separator, maps to
                // Comma.
                default:
                    delimiter = Delimiter.Comma;
                    break;
            }

            return delimiter;
        }

		private void UpdateLineSelection()
		{
			// Select below raises SelectionChanged, and this flag makes that handler skip it
			// instead of recomputing the start line from the new selection.
			m_startLineNumericUpDownValueChanged = true;

			// Needs ReadPreviewData to have filled m_charPositionArray first, or the indexing
			// below throws. Activated calls this on the first activation.
			int startLine = Convert.ToInt32(startLineNumericUpDown.Value);
			string line = filePreviewTextBox.Lines[startLine - 1];
			// m_charPositionArray is indexed by the 1-based line number, while Lines is 0-based.
			int start = m_charPositionArray[startLine];

			m_startLine = startLine;

			filePreviewTextBox.Select(start, line.Length);
			filePreviewTextBox.Focus();
			// Scroll the preview back to its left edge (WM_HSCROLL, SB_LEFT)
			NativeMethods.SendMessage(
				filePreviewTextBox.Handle,
				276,
				6,
				IntPtr.Zero);
		}

		#region Events

		/// <summary>
		/// Occurs when the selected text in the file preview window is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FilePreview_SelectionChanged(object sender, EventArgs e)
		{
			if (m_startLineNumericUpDownValueChanged)
			{
				m_startLineNumericUpDownValueChanged = false;
				return;
			}

			int selectionStart = filePreviewTextBox.SelectionStart;
			string[] lines = filePreviewTextBox.Lines;
			int lineLen = 0;
			int line = 0;

			foreach (string l in lines)
			{
				// Skips the end-of-file marker line and anything past the selectable maximum.
				if ((l != EOF) && (line < Convert.ToInt32(startLineNumericUpDown.Maximum)))
				{
					lineLen += l.Length + 1;
					line++;
					if (lineLen > selectionStart)
					{
						m_startLine = line;
						break;
					}
				}
			}

			startLineNumericUpDown.Value = Convert.ToDecimal(m_startLine);
		}

		private void StartLine_ValueChanged(object sender, EventArgs e)
		{
			UpdateLineSelection();
		}

		#endregion Events

        /// <summary>
		/// Occurs when the dialog window has become the foreground window.
		/// </summary>
		private void FilePreviewForm_Activated(object sender, EventArgs e)
		{
			if (!m_activated)
			{
				UpdateLineSelection();
				// The flag is cleared here in case Select raised no SelectionChanged, so the
				// user's first click is not swallowed.
				m_startLineNumericUpDownValueChanged = false;
				m_activated = true;
			}
		}

		#region Public Member Functions

		public void ReadPreviewData()
		{
			StreamReader reader = null;

			m_lines = string.Empty;
			// Lets the next activation highlight the start line again.
			m_activated = false;
			filePreviewTextBox.Visible = true;

            // Make the delimiterCombobox show the selected text
            delimiterComboBox.SelectedItem = ToDelimiterEnumValue(m_delimiter);
            // Falls back to the first delimiter when the stored one matched no item.
            if (delimiterComboBox.SelectedIndex < 0)
            {
                delimiterComboBox.SelectedIndex = 0;
            }

			try
			{
				reader = new StreamReader(m_fileToRead);

				string line = string.Empty;
				int lineCount = 0;

				m_charPositionArray.Clear();
				m_charPositionArray.Add(-1);	// The zero index is never used
				m_charPositionArray.Add(0);		// The first line always starts at zero

				while ((reader.EndOfStream == false) && lineCount < m_maxLines)
				{
					lineCount++;
					line = reader.ReadLine();
					m_lines += line;

					if ((lineCount < m_maxLines) && (reader.EndOfStream == false))
					{
						m_lines += Environment.NewLine;
					}

					m_charPositionArray.Add(m_lines.Length - lineCount);
				}

				if (reader.EndOfStream == true)
				{
					m_lines += Environment.NewLine + FilePreviewForm.EOF;
				}

				startLineNumericUpDown.Maximum = Math.Max(lineCount, FilePreviewForm.m_minStartLine);
				filePreviewTextBox.Text = m_lines;

				reader.Close();
			}
			catch (Exception e)
			{
				if (reader != null)
				{
					reader.Close();
					reader = null;
				}

				throw e;
			}
		}

		#endregion Public Member Functions
	}
}
