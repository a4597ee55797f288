/*
 * Loads a delimited text file into memory and lets the user choose which of its columns become
 * waveform channels, then parses those columns into a float matrix when the dialog is accepted.
 * Browsing runs FilePreviewForm to get the delimiter and start line, and PopulateDialogFromFile
 * then reads every line into m_ArbitraryData. ParseFileHeader detects an optional header, and the
 * available list is filled with header column names or generated "ColumnN" names. The add and
 * remove buttons move names between the two lists, capped by the owner's MaxChannels, and
 * okButton_Click turns the selected names into file column indexes in m_ChannelMapArray. OnClosing
 * then calls GetDataForSelectedChannels and keeps the dialog open if any value fails to parse, so
 * callers read SelectedChannelData and SamplingRate only after an OK result.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using RentaZa.TracerDAQ.Instruments;


namespace TracerDAQ.Applications {
    /// <summary>
    /// The owner must be a FunctionGenerator or a StripChart, because SetControlRanges casts to one
    /// of them. It must also expose a public MaxChannels property, which the add handlers read by
    /// reflection.
    /// </summary>
    public class ArbitraryWave : Form {

        // this structure is used only when the header exists in the input file.
        private struct FileHeader {

            internal int headerSize;
            internal int version;
            internal int sampleCount;
            internal int serialNumber;
            internal float samplingInterval;     // in seconds
            internal float samplingRate;         // in Hz
            /// <summary>
            /// For a version 1 header this is overwritten with the current culture's list separator
            /// instead of the file's value.
            /// </summary>
            internal string cultureInfo;
            /// <summary>
            /// Holds the whole header line that contains "sample number", already lowercased by
            /// ParseFileHeader, so every name GetColumnNames returns is lowercase.
            /// </summary>
            internal string columnNames;

        }

        /// <summary>
        /// Reset field by field at the start of every ParseFileHeader call, so values from a
        /// previously loaded file do not carry over.
        /// </summary>
        private FileHeader m_FileHeader;

        /// <summary>
        /// Compared by full type name in ArbitraryWave_Load and SetControlRanges, and queried by
        /// reflection for MaxChannels.
        /// </summary>
        private Object m_Owner;

        private string m_DataLoggerFilePath;
        private string m_MaxStartLineReachedMsg = "Maximum start line of has been reached.";
        private string m_MaxStartLineExceededMsg = "Maximum start line of {0} has been exceeded.";
        private string m_MinStartLineExceededMsg = "Minimum start line of {0} has been exceeded.";
        private string m_InvalidStartLineMsg = "Start line is invalid.";
        private string m_InvalidSourceMsg = "Channel name is invalid.";

        private OpenFileDialog m_OpenFileDlg = null;
        private string m_FilePath;
        private List<string> m_AvailableChannelList = null;
        private List<string> m_SelectedChannelList = null;
        /// <summary>
        /// Rebuilt on every accepted OK. Entry i is the file column for the i-th item of
        /// selectedListView, counted in list order.
        /// </summary>
        private int[] m_ChannelMapArray = null;    //stores mapping from file column => selected channel
        /// <summary>
        /// One string per file line, with trailing delimiter characters removed. It starts with a
        /// million slots, and ReadArbitraryFile grows it by doubling and then trims it to the exact
        /// line count, which the parse loops use as their end.
        /// </summary>
        private string[] m_ArbitraryData = null;   // contains the file data read from file
        private bool m_HasHeader = false;

        /// <summary>
        /// Set only by the Edition.Professional path of okButton_Click. It tells OnClosing to parse
        /// the selected columns before the dialog closes.
        /// </summary>
        private bool m_checkCancelEvent = false;

        private int m_ColumnsToSkip = 0;
        /// <summary>
        /// Indexed [channel, sample] in the order of m_ChannelMapArray. It is null when parsing
        /// failed, and OnClosing treats that null as the signal to cancel closing.
        /// </summary>
        private float[,] m_SelectedChannelData = null;
        /// <summary>
        /// Cleared on Load and set only from a header's sampling rate, so a file without a header
        /// leaves it at its previous value.
        /// </summary>
        private float m_ScanRate = 0.0f;

        /// <summary>
        /// Created once and reused for every browse, so it may still hold settings from the
        /// previous file.
        /// </summary>
        private FilePreviewForm m_filePreviewForm = new FilePreviewForm();
        private string m_delimiter;
        private int m_startLine = 0;

        private IContainer components = null;
        private Label label1;
        private TextBox sourceTextBox;
        private Button browseButton;
        private Button okButton;
        private Button cancelButton;
        private Button addButton;
        private Button addAllButton;
        private Button removeButton;
        private Button removeAllButton;
        private ListView selectedListView;
        private ListView availableListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label label3;
        private Label label4;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private LinkLabel proLinkLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArbitraryWave"/> class.
        /// </summary>
        /// <param name="owner">The object from which this dialog was opened. This can be either a
        /// <see cref="StripChart"/> or a <see cref="FunctionGenerator"/> object
        /// </param>
        /// <param name="dataLoggerFilePath">The initial path to the data logger folder</param>
        public ArbitraryWave(Object owner, string dataLoggerFilePath) {
            // Must run first so every control exists before the fields below are used.
            InitializeComponent();

            m_DataLoggerFilePath = dataLoggerFilePath;
            m_Owner = owner;
            m_AvailableChannelList = new List<string>();
            m_SelectedChannelList = new List<string>();
            m_ArbitraryData = new string[1000000];
        }

        /// <summary>
        /// Edition.Professional hides the upgrade link and leaves OK disabled until a file and
        /// channels are chosen. Other editions with a FunctionGenerator owner lock every input
        /// control and show the link, and in those editions okButton_Click returns without parsing
        /// anything.
        /// </summary>
        private void ArbitraryWave_Load(object sender, EventArgs e) {

            sourceTextBox.Text = m_DataLoggerFilePath;
            m_ScanRate = 0.0f;

            if (Instrument.m_edition == Edition.Professional) {
                proLinkLabel.Visible = false;
                okButton.Enabled = false;
            } else if (m_Owner.GetType().ToString() == "RentaZa.TracerDAQ.Instruments.FunctionGenerator")  {
                sourceTextBox.Enabled = false;
                browseButton.Enabled = false;
                availableListView.Enabled = false;
                addButton.Enabled = false;
                addAllButton.Enabled = false;
                removeButton.Enabled = false;
                removeAllButton.Enabled = false;
                selectedListView.Enabled = false;
                proLinkLabel.Visible = true;
            }

            // Runs for every owner and edition, after the control states are set.
            SetControlRanges();
        }

        /// <summary>
        /// Maps a delimiter string to the Delimiter enum. Only an exact space, comma, semicolon or
        /// tab string matches, and anything else, including an empty or multi-character string,
        /// yields Comma.
        /// </summary>
        protected Delimiter ToDelimiterEnumValue(string delimiterChar) {
            Delimiter d;
            switch (delimiterChar) {
                case " ":
                    d = Delimiter.Space;
                    break;
                case ",":
                    d = Delimiter.Comma;
                    break;
                case ";":
                    d = Delimiter.Semicolon;
                    break;
                case "\t":
                    d = Delimiter.Tab;
                    break;
                default:
                    d = Delimiter.Comma;
                    break;
            }

            return d;
        }

        #region Public Properties
        /// <summary>
        /// Valid only after okButton_Click has built m_ChannelMapArray, because the array is null
        /// until then.
        /// </summary>
        public int NumberOfChannelsSelected
        {
            get { return m_ChannelMapArray.Length; }
        }

        /// <summary>
        /// The reciprocal of the header rate, so 1000 Hz gives 0.001 s. With no header the rate
        /// stays 0, and float division then yields infinity.
        /// </summary>
        public float SamplingInterval {
            get { return 1/m_FileHeader.samplingRate; }
        }

        /// <summary>
        /// Returns the header rate, or 0 if no header has been read since Load.
        /// </summary>
        public float SamplingRate {
            get { return m_ScanRate; }
        }

        public float[,] SelectedChannelData{
            get { return m_SelectedChannelData; }
        }


        #endregion


        private void browseButton_Click(object sender, EventArgs e) {

            // Disabled up front so OK cannot accept stale state while the new file is being chosen
            // and checked.
            okButton.Enabled = false;

            // Created once, on the first click, and kept for later clicks.
            if (m_OpenFileDlg == null) {
                m_OpenFileDlg = new OpenFileDialog();
                m_OpenFileDlg.Filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt";
                m_OpenFileDlg.FilterIndex = 1;
                m_OpenFileDlg.RestoreDirectory = false;
            }
            // The start folder is reset on every click, so the dialog always opens in
            // m_DataLoggerFilePath rather than in the last folder browsed.
            m_OpenFileDlg.InitialDirectory = m_DataLoggerFilePath;
            m_OpenFileDlg.FileName = "";

            DialogResult result = m_OpenFileDlg.ShowDialog();

            if (result == DialogResult.OK) {
                try {
                    // Assigning the text box raises TextChanged, which runs ValidateSource against
                    // the new path.
                    m_FilePath = sourceTextBox.Text = m_OpenFileDlg.FileName;
                    m_filePreviewForm.FileToRead = m_FilePath;
                    m_filePreviewForm.ReadPreviewData();
                    // The preview's own dialog result is not checked, so its delimiter and start
                    // line are used even when the preview is closed without confirming.
                    m_filePreviewForm.ShowDialog(this);
                    m_delimiter = m_filePreviewForm.FileDelimiter;
                    m_startLine = m_filePreviewForm.StartLine;
                    PopulateDialogFromFile();
                } catch (Exception except) {
                    MessageBox.Show(except.Message, "File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Any read or parse failure is reported, and setting DialogResult then closes
                    // this modal dialog with Cancel.
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            return;
        }

        private void addButton_Click(object sender, EventArgs e) {
            // Move the channels in the available list to the selected list

            ListView.SelectedListViewItemCollection selected = availableListView.SelectedItems;

            // Read by reflection from the owner's MaxChannels property on every click, so the cap
            // follows the owner's current value.
            int maxChannels = Convert.ToInt32(m_Owner.GetType().GetProperty("MaxChannels").GetValue(m_Owner, null));

            foreach (ListViewItem channel in selected) {
                // The Count test skips the search on an empty list. An exact text match elsewhere
                // in the list marks the item as a duplicate, and it is skipped without a warning.
                ListViewItem existingItem = (selectedListView.Items.Count > 0) ? selectedListView.FindItemWithText(channel.Text, true, 0, false) : null;
                if (existingItem == null) {
                    // With MaxChannels at 4 and four items already selected, the next item raises
                    // the warning and stops the loop. Items added before that point stay in the
                    // list.
                    if (selectedListView.Items.Count < maxChannels) {
                        selectedListView.Items.Add(channel.Text);
                    } else {
                        MessageBox.Show("The maximum number of channels (" + maxChannels + ") has been exceeded.", "Max channels exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                }
            }

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            return;
        }

        private void addAllButton_Click(object sender, EventArgs e) {
            // Move all of the channels in the available list to the selected list

            ListView.ListViewItemCollection available = availableListView.Items;

            // Clearing first means Add All replaces the current selection instead of adding
            // duplicates to it.
            selectedListView.Items.Clear();

            int maxChannels = Convert.ToInt32(m_Owner.GetType().GetProperty("MaxChannels").GetValue(m_Owner, null));

            // Adds items in the available list's order, so with a cap of 2 only the first two
            // columns are kept.
            foreach (ListViewItem channel in available) {
                if (selectedListView.Items.Count < maxChannels) {
                    selectedListView.Items.Add(channel.Text);
                } else {
                    MessageBox.Show("The maximum number of channels (" + maxChannels + ") has been exceeded.", "Max channels exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                }
            }

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            return;
        }

        private void removeButton_Click(object sender, EventArgs e) {
            // Remove all of the selected items in the selected list

            ListView.SelectedListViewItemCollection selected = selectedListView.SelectedItems;

            foreach (ListViewItem channel in selected) {
                selectedListView.Items.Remove(channel);
            }

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            return;
        }

        private void RemoveAllButton_Click(object sender, EventArgs e) {
            // Remove all of the items in the selected list

            selectedListView.Items.Clear();

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            return;
        }

        private void availableListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {

            if (availableListView.SelectedItems.Count > 0)
                addButton.Enabled = true;
            else
                addButton.Enabled = false;

            return;
        }

        private void selectedListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {

            if (selectedListView.SelectedItems.Count > 0)
                removeButton.Enabled = true;
            else
                removeButton.Enabled = false;

            return;
        }

        /// <summary>
        /// Builds m_ChannelMapArray, one file column index per selected channel in list order.
        /// Setting m_checkCancelEvent makes OnClosing parse the data when the DialogResult set last
        /// here closes the dialog. Outside the Professional edition the handler returns before
        /// either step, so closing parses nothing.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {

            // if the edition is not professional, then don't run the rest of the function
            if (Instrument.m_edition != Edition.Professional)  {
                this.DialogResult = DialogResult.OK;
                return;
            }

            m_checkCancelEvent = true;
            // Used to find where the digits begin in a generated "ColumnN" name.
            char[] numbers = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            ListView.ListViewItemCollection selected = selectedListView.Items;

            m_ChannelMapArray = new int[selected.Count];

            int index = 0;
            int columnIndex = 0;
                        
            foreach (ListViewItem channel in selected) {
                // Header column names include the sample number and date/time columns that the
                // available list hides, so indexes found here line up with the fields of each data
                // line.
                if (m_HasHeader) {
                    char [] delimiters = m_delimiter.ToCharArray();
               
                    // The header line is split again for every selected channel.
                    string [] columnNames = GetColumnNames(delimiters);
                    // The loop stops at the first equal name. With names {"sample number", "ch0",
                    // "ch1"}, "ch1" maps to 2, and a name that matches nothing leaves columnIndex
                    // at the array's length.
                    for (columnIndex = 0; columnIndex < columnNames.Length; columnIndex++) {
                        if (channel.Text.Equals(columnNames[columnIndex]))
                            break;
                    }

                    m_ChannelMapArray[index++] = columnIndex;

                } else {

                    // For "Column12" the first digit is at position 6, so the substring is "12"
                    // and the channel maps to column 12.
                    int nameIndex = channel.Text.IndexOfAny(numbers);
                    string subString = channel.Text.Substring(nameIndex);
                 
                    m_ChannelMapArray[index++] = Convert.ToInt32(subString);
                }
            }

            //store the returned path
            m_DataLoggerFilePath = sourceTextBox.Text;
            // Set here rather than on the button: Mono raises the closing events as soon as the
            // button sets DialogResult, before this handler has built the map.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so the form closes on its own.
        /// Clearing the flag keeps OnClosing from parsing.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e) {
            m_checkCancelEvent = false;
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e) {

            // Shows a placeholder message box and then lets the base class raise its
            // HelpButtonClicked event.
            MessageBox.Show("NEED TO ADD LINK TO HELP PAGE");

 	        base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// Runs on every keystroke, keeping m_FilePath equal to the text box even when the path is
        /// partial.
        /// </summary>
        private void sourceTextBox_TextChanged(object sender, EventArgs e) {

            m_FilePath = sourceTextBox.Text;

            ValidateSource();
        }

        private void sourceTextBox_KeyDown(object sender, KeyEventArgs e) {

            if (e.KeyCode == Keys.Enter) {

                if (File.Exists(m_FilePath) && (new FileInfo(m_FilePath)).Length > 0 ) {

                    PopulateDialogFromFile();

                } else {

                    string message;

                    message = "Unable to open file \n";
                    message += m_FilePath;
                    message += "\n\n";
                    message += "Make sure the file exists, and is not currently in use.";

                    MessageBox.Show(message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here skips the button refresh at the end, so the lists and buttons
                    // keep their previous state.
                    return;
                }
            }

            CheckEnableOkButton();

            CheckAddRemoveButtons();

            ValidateSource();

            return;
        }

        /// <summary>
        /// Returns one channel's samples from the start line to the end of the file, or null after
        /// warning about the first bad line. With 10 lines and a start line of 3, i is 2 and the
        /// array holds 8 values. The line number in its message is the zero-based array index.
        /// </summary>
        public float[] GetDataForSelectedChannel(int chan) {

            char[] delimiters = m_delimiter.ToCharArray();
            string[] fields;
            int i = m_startLine-1;
            int firstSample = 0;
            int lastSample = m_ArbitraryData.Length;

            float[] arData = new float[lastSample-i];

            for (int sample = i; sample < lastSample; sample++) {

                fields = m_ArbitraryData[sample].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                try {
                    // Any exception is caught, so a line with too few fields is reported the same
                    // way as text that is not a number.
                    arData[firstSample++] = Convert.ToSingle(fields[m_ChannelMapArray[chan]]);
                } catch (System.Exception) {
                    string[] words = m_ArbitraryData[sample].Split(delimiters);
                    string strData = "\'";
                    int index;
                    for (index = 0; index < words.Length; index++) {
                        strData += words[index].TrimStart(" ".ToCharArray());
                        if (index < (m_ChannelMapArray.Length - 1))
                            strData += ",  ";
                    }
                    strData += "\'";
                    string message = String.Format("Encountered a data value at line {0} that cannot be converted to a numeric value.", sample);
                    message += Environment.NewLine;
                    message += Environment.NewLine;
                    message += String.Format("Data Value at line {0} = \'{1}\'", sample, strData);
                    message += Environment.NewLine;
                    message += Environment.NewLine;
                    message += "If the data value is part of a header, then try starting from another line in the file.";
                    message += Environment.NewLine;
                    message += "If the data value is in one of the columns, then try removing that column from the Selected channels list.";

                    MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return null;
                }
            }

            return arData;
        }

        /// <summary>
        /// Fills m_SelectedChannelData one channel at a time, parsing every line from m_startLine
        /// to the end. The start line comes from the preview even when the file has a header. The
        /// first failure shows a warning, sets the matrix to null and stops.
        /// </summary>
        public void GetDataForSelectedChannels() {

            char[] delimiters = m_delimiter.ToCharArray();
            string[] fields;
            int i = m_startLine-1;
            int lastSample = m_ArbitraryData.Length;
            int channelCount = m_ChannelMapArray.Length;


            // Sized as channel count by (line count - (m_startLine-1)). For example, 3 channels,
            // 1000 lines and a start line of 1 give a 3 x 1000 matrix.
            m_SelectedChannelData = new float[channelCount, lastSample-i];

            for (int ch = 0; ch < channelCount; ch++) {

                // The sample index restarts at 0 for each channel, so every row is filled from its
                // first column.
                int sampleCount = 0;
                for (int sample = i; sample < lastSample; sample++) {

                    // Every field of the line is split out, so any mapped column index gives a
                    // single value. RemoveEmptyEntries makes a run of delimiters count as one.
                    fields = m_ArbitraryData[sample].ToString().Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                    try {
                        // Convert.ToSingle parses with the current culture, so a decimal comma or
                        // point is read according to the machine's regional settings.
                        m_SelectedChannelData[ch, sampleCount++] = Convert.ToSingle(fields[m_ChannelMapArray[ch]]);
                    } catch (System.Exception) {
                        string[] words = m_ArbitraryData[sample].Split(delimiters);
                        string strData = "\'";
                        int index;
                        for (index = 0; index < words.Length; index++) {
                            strData += words[index].TrimStart(" ".ToCharArray());
                            if (index< (m_ChannelMapArray.Length-1))
                                strData += ",  ";
                        }
                        strData += "\'";
                        // Two bare quotes mean the line had no fields, and the message then says
                        // "Empty".
                        if (strData == "\'\'")
                            strData = "Empty";
                        // The line is named counted from 1, as in the preview.
                        string message = String.Format("Encountered a data value at line {0} that cannot be converted to a numeric value.", sample + 1);
                        message += Environment.NewLine;
                        message += Environment.NewLine;
                        message += String.Format("Line {0} = {1}", sample + 1, strData);
                        message += Environment.NewLine;
                        message += Environment.NewLine;
                        message += "Make sure you've selected the right delimiter.";
                        message += Environment.NewLine;
                        message += "If the data value is part of a header, then try starting from another line in the file.";
                        message += Environment.NewLine;
                        message += "If the data value is in one of the columns, then try removing that column from the Selected channels list.";

                        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // A null matrix is what makes OnClosing cancel the close.
                        m_SelectedChannelData = null;
                        return;
                    }
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e) {

            // The base call raises the Closing event before any parsing.
            base.OnClosing(e);

            // Mono closes a Cancel before cancelButton_Click clears the flag, hence the result
            // test.
            if (m_checkCancelEvent && DialogResult == DialogResult.OK) {

                //change mouse cursor to hourglass
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                GetDataForSelectedChannels();

                //restore the original mouse cursor icon
                this.Cursor = oldCursor;

                // Cancelling keeps the dialog open, so the user can change the selection or the
                // file and press OK again.
                if (m_SelectedChannelData == null)
                    e.Cancel = true;
            }

            return;
        }

        #region Utility Functions

        /// <summary>
        /// Reads the whole file line by line into m_ArbitraryData and returns the number of lines
        /// read. For a comma delimiter, "1,2,3,," is stored as "1,2,3". On failure the reader is
        /// closed and the exception is passed to the caller.
        /// </summary>
        private int ReadArbitraryFile(string filePath) {

            StreamReader arbitraryFile = null;
            int count = 0;

            try {
                arbitraryFile = new StreamReader(filePath);
                char[] delimiters = m_delimiter.ToCharArray();

                while (!arbitraryFile.EndOfStream) {
                    // The array was trimmed to the previous file's line count, which may be 0, so
                    // Math.Max(1, ...) makes sure doubling still grows it.
                    if (count >= m_ArbitraryData.Length)
                        Array.Resize(ref m_ArbitraryData, Math.Max(1, m_ArbitraryData.Length * 2));

                    m_ArbitraryData.SetValue(arbitraryFile.ReadLine().TrimEnd(delimiters), count);
                    count++;
                }
                // Trimming to the exact count makes Length equal the number of lines in this file.
                Array.Resize(ref m_ArbitraryData, count);

                if (null != arbitraryFile) {
                    arbitraryFile.Close();
                    arbitraryFile = null;
                }

            } catch (Exception except) {
                if (null != arbitraryFile) {
                    arbitraryFile.Close();
                    arbitraryFile = null;
                }

                throw except;
            }

            return count;
        }

        /// <summary>
        /// Reads the file, parses any header and refills both lists, in that order, because the
        /// header decides how the columns are named. Both lists are cleared, so any earlier
        /// selection is dropped. Read errors are passed to the caller.
        /// </summary>
        private void PopulateDialogFromFile() {

            try {
                ReadArbitraryFile(m_FilePath);
            } catch (Exception ex) {
                throw ex;
            }

            m_HasHeader = ParseFileHeader();  // determines whether the file has the header and reads the header information

            int headerSize = 0;

            if (m_HasHeader) {
                headerSize = m_FileHeader.headerSize;

                m_ScanRate = m_FileHeader.samplingRate;

            } else {
                // Without a header, the line at index m_startLine-1 is the first data line, and
                // its field count decides how many columns are offered.
                headerSize = m_startLine-1;
            }

            char [] delimiters = m_delimiter.ToCharArray();

            if (m_HasHeader) {

                string[] columnNames = GetColumnNames(delimiters);

                availableListView.Items.Clear();
                selectedListView.Items.Clear();

                for (int i = 0; i < columnNames.Length; i++) {

                    // Sample number and date/time columns are left out of the list whatever their
                    // case, because they are not channel data.
                    if (columnNames[i].ToLower().CompareTo("sample number") != 0 &&
                        columnNames[i].ToLower().CompareTo("sample_number") != 0 &&
                        columnNames[i].ToLower().CompareTo("date/time") != 0)
                        availableListView.Items.Add(columnNames[i]);
                }

            } else {
                // The split stops at 100 parts, so with more fields the last part holds the rest
                // of the line. For "1.0,2.0,3.0" the list gets Column0, Column1 and Column2.
                string[] fields = m_ArbitraryData[headerSize].Split(delimiters, 100, StringSplitOptions.RemoveEmptyEntries);

                availableListView.Items.Clear();
                selectedListView.Items.Clear();
                for (int i = 0; i < fields.Length; i++)  {
                    availableListView.Items.Add("Column" + i.ToString());
                }
            }

            return;
        }

        /// <summary>
        /// OK is enabled only when the path names an existing file and at least one channel is
        /// selected.
        /// </summary>
        private void CheckEnableOkButton() {
            if ((m_FilePath != "") && File.Exists(m_FilePath) && (selectedListView.Items.Count > 0))
                okButton.Enabled = true;
            else
                okButton.Enabled = false;

            return;
        }

        private void CheckAddRemoveButtons() {

            CheckEnableAddButtons();

            CheckEnableRemoveButtons();

            return;
        }

        /// <summary>
        /// Add All depends only on whether the available list has items, while Add also needs a
        /// selected item.
        /// </summary>
        private void CheckEnableAddButtons() {
            if (availableListView.Items.Count > 0) {
                addAllButton.Enabled = true;

                if (availableListView.SelectedItems.Count>0)
                    addButton.Enabled = true;
                else
                    addButton.Enabled = false;
            } else {
                addAllButton.Enabled = false;
                addButton.Enabled = false;
            }
        }

        /// <summary>
        /// Remove All depends only on whether the selected list has items, while Remove also needs
        /// a selected item.
        /// </summary>
        private void CheckEnableRemoveButtons() {

            if (selectedListView.Items.Count > 0) {
                removeAllButton.Enabled = true;

                if (selectedListView.SelectedItems.Count > 0)
                    removeButton.Enabled = true;
                else
                    removeButton.Enabled = false;
            } else {
                removeAllButton.Enabled = false;
                removeButton.Enabled = false;
            }
        }

        private bool ParseFileHeader() {

            m_FileHeader.headerSize = 0;
            m_FileHeader.version = 0;
            m_FileHeader.samplingRate = 0.0f;
            m_FileHeader.sampleCount = 0;
            m_FileHeader.serialNumber = 0;
            m_FileHeader.cultureInfo = null;
            m_FileHeader.columnNames = null;

            string line;
            bool hasHeader = false;

            line = (m_ArbitraryData.GetValue(0)).ToString();

            if (line.Contains("Header Size:") || line.Contains("Header_Size:")) {
                int separator = line.IndexOf(':');
                // Takes everything after the first colon, so "Header Size: 8" gives 8 and
                // Convert.ToInt32 ignores the surrounding spaces.
                m_FileHeader.headerSize = Convert.ToInt32(line.Substring(separator+1));
                hasHeader = true;

                for (int i = 1; i <= m_FileHeader.headerSize; i++) {
                    line = m_ArbitraryData.GetValue(i).ToString();
                    line = line.ToLower();

                    if (line.Contains("version:")) {
                        separator = line.IndexOf(':');
                        m_FileHeader.version = Convert.ToInt32(line.Substring(separator + 1));
                    }
                    if (line.Contains("sampling interval:") || line.Contains("sampling_interval:")) {
                        separator = line.IndexOf(':');
                        m_FileHeader.samplingInterval = Convert.ToSingle(line.Substring(separator+1));
                    }
                    if (line.Contains("sampling rate:") || line.Contains("sampling_rate:")) {
                        separator = line.IndexOf(':');
                        m_FileHeader.samplingRate = Convert.ToSingle(line.Substring(separator+1));
                    }
                    if (line.Contains("sample count:") || line.Contains("sample_count:")) {
                        separator = line.IndexOf(':');
                        m_FileHeader.sampleCount = Convert.ToInt32(line.Substring(separator+1));
                    }
                    if (line.Contains("serial number:") || line.Contains("serial_number:")) {
                        separator = line.IndexOf(':');
                        m_FileHeader.serialNumber = Convert.ToInt32(line.Substring(separator+1));
                    }
                    if (line.Contains("culture info:") || line.Contains("culture_info:")) {
                        separator = line.IndexOf(':');
                        // line now holds only the value, so the "sample number" test below checks
                        // the value rather than the key.
                        line = line.Substring(separator + 1).TrimStart();
                        m_FileHeader.cultureInfo = line;
                    }
                    if (line.Contains("sample number") || line.Contains("sample_number"))  {
                        m_FileHeader.columnNames = line;
                    }
                }

                // makes float parsing compatible with previous files
                if (m_FileHeader.version == 1) {
                    m_FileHeader.cultureInfo = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    // Version 1 files store only the interval, so the rate is derived from it. An
                    // interval of 0.01 s gives 100 Hz.
                    m_FileHeader.samplingRate = 1 / m_FileHeader.samplingInterval;
                }
            }
            return hasHeader;
        }

        private string[] GetColumnNames(char [] delimiters)  {

            // Requires a header line with a sample number entry. Otherwise columnNames is null and
            // the split fails. Empty entries are removed, so a run of delimiters counts as one
            // separator.
            string[] columnNames = m_FileHeader.columnNames.Split(delimiters, m_FileHeader.columnNames.Length, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < (columnNames.GetLength(0)); i++)
                columnNames[i] = columnNames[i].Trim();

            return columnNames;
        }

        #endregion
        
        private void SetControlRanges()
        {
            // The owner is matched by full type name. Any other owner is cast to StripChart, and
            // that cast throws if the owner is not one.
            if (m_Owner.GetType().ToString() == "RentaZa.TracerDAQ.Instruments.FunctionGenerator")
            {
                FunctionGenerator fg = (FunctionGenerator)m_Owner;
                fg.GetRangeInfo();
            }
            else
            {
                StripChart sc = (StripChart)m_Owner;
                sc.GetRangeInfo();
            }
        }

        /// <summary>
        /// Displays the message string
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="visible">bool for display of message</param>
        private void UpdateStatusLabel(string msg, bool visible)
        {
            // The flag only chooses the colour, red for true and black for false, and the text is
            // shown either way.
            toolStripStatusLabel1.Text = msg;

            if (visible)
                toolStripStatusLabel1.ForeColor = Color.Red;
            else
                toolStripStatusLabel1.ForeColor = Color.Black;
        }

        private void ValidateSource()
        {
            // A non-empty path clears the status text; OK then needs an existing file and a
            // selected channel.
            if (sourceTextBox.Text == string.Empty)
            {
                // The status label is left as it is on this path.
                okButton.Enabled = false;
            }
            else
            {
                UpdateStatusLabel("", false);
                CheckEnableOkButton();
            }
        }

        private void proLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {

            // Reachable only while proLinkLabel is visible, which is in editions other than
            // Edition.Professional with a FunctionGenerator owner.
            ULPropsInfo.GoToTracerDAQProURL();
        }

        protected override void Dispose(bool disposing) {
            // InitializeComponent never assigns components, so the controls are released by
            // base.Dispose through the form's control collection.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Enter presses okButton through AcceptButton, and Escape presses cancelButton through
        /// CancelButton. okButton has no DialogResult of its own, so only okButton_Click closes the
        /// form with OK. OK, Add, Add All, Remove and Remove All all start disabled.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ArbitraryWave));
            this.label1 = new Label();
            this.sourceTextBox = new TextBox();
            this.browseButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.addButton = new Button();
            this.addAllButton = new Button();
            this.removeButton = new Button();
            this.removeAllButton = new Button();
            this.selectedListView = new ListView();
            this.columnHeader2 = new ColumnHeader();
            this.availableListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.label3 = new Label();
            this.label4 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.proLinkLabel = new LinkLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(23, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Source file";
            // 
            // sourceTextBox
            // 
            this.sourceTextBox.Location = new Point(78, 14);
            this.sourceTextBox.Name = "sourceTextBox";
            this.sourceTextBox.Size = new Size(235, 20);
            this.sourceTextBox.TabIndex = 4;
            this.sourceTextBox.TextChanged += new EventHandler(this.sourceTextBox_TextChanged);
            this.sourceTextBox.KeyDown += new KeyEventHandler(this.sourceTextBox_KeyDown);
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(319, 11);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(75, 23);
            this.browseButton.TabIndex = 5;
            this.browseButton.Text = "Browse ...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okButton.Enabled = false;
            this.okButton.Location = new Point(137, 299);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 14;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(218, 299);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 15;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // addButton
            // 
            this.addButton.Enabled = false;
            this.addButton.Location = new Point(172, 89);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(75, 23);
            this.addButton.TabIndex = 8;
            this.addButton.Text = ">";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            // 
            // addAllButton
            // 
            this.addAllButton.Enabled = false;
            this.addAllButton.Location = new Point(172, 122);
            this.addAllButton.Name = "addAllButton";
            this.addAllButton.Size = new Size(75, 23);
            this.addAllButton.TabIndex = 9;
            this.addAllButton.Text = ">>";
            this.addAllButton.UseVisualStyleBackColor = true;
            this.addAllButton.Click += new EventHandler(this.addAllButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Location = new Point(172, 155);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.TabIndex = 10;
            this.removeButton.Text = "<";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            // 
            // removeAllButton
            // 
            this.removeAllButton.Enabled = false;
            this.removeAllButton.Location = new Point(172, 188);
            this.removeAllButton.Name = "removeAllButton";
            this.removeAllButton.Size = new Size(75, 23);
            this.removeAllButton.TabIndex = 11;
            this.removeAllButton.Text = "<<";
            this.removeAllButton.UseVisualStyleBackColor = true;
            this.removeAllButton.Click += new EventHandler(this.RemoveAllButton_Click);
            // 
            // selectedListView
            // 
            this.selectedListView.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader2});
            this.selectedListView.HeaderStyle = ColumnHeaderStyle.None;
            this.selectedListView.Location = new Point(261, 71);
            this.selectedListView.Name = "selectedListView";
            this.selectedListView.Size = new Size(133, 185);
            this.selectedListView.TabIndex = 13;
            this.selectedListView.UseCompatibleStateImageBehavior = false;
            this.selectedListView.View = View.Details;
            this.selectedListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.selectedListView_ItemSelectionChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 117;
            // 
            // availableListView
            // 
            this.availableListView.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1});
            this.availableListView.HeaderStyle = ColumnHeaderStyle.None;
            this.availableListView.Location = new Point(26, 71);
            this.availableListView.Name = "availableListView";
            this.availableListView.ShowGroups = false;
            this.availableListView.Size = new Size(133, 185);
            this.availableListView.TabIndex = 7;
            this.availableListView.UseCompatibleStateImageBehavior = false;
            this.availableListView.View = View.Details;
            this.availableListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.availableListView_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 117;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(23, 55);
            this.label3.Name = "label3";
            this.label3.Size = new Size(97, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Available Channels";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(258, 55);
            this.label4.Name = "label4";
            this.label4.Size = new Size(96, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Selected Channels";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new Point(0, 341);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(430, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.Stretch = false;
            this.statusStrip1.TabIndex = 34;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(415, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // proLinkLabel
            // 
            this.proLinkLabel.AutoSize = true;
            this.proLinkLabel.Location = new Point(143, 265);
            this.proLinkLabel.Name = "proLinkLabel";
            this.proLinkLabel.Size = new Size(137, 13);
            this.proLinkLabel.TabIndex = 35;
            this.proLinkLabel.TabStop = true;
            this.proLinkLabel.Text = "Available in TracerDAQ Pro";
            this.proLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.proLinkLabel_LinkClicked);
            // 
            // ArbitraryWave
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(430, 363);
            this.Controls.Add(this.proLinkLabel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.availableListView);
            this.Controls.Add(this.selectedListView);
            this.Controls.Add(this.removeAllButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addAllButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.sourceTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ArbitraryWave";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Arbitrary Waveform";
            this.Load += new EventHandler(this.ArbitraryWave_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
