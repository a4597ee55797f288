/*
 * Drives the Strip Chart window the way a user would, through menus, dialogs, keys and the mouse,
 * on the simulated board. It checks imports from binary data-logger files and from text files,
 * playback, zooming and panning, markers, measurements, annotations, printing, the clipboard and
 * clearing the display. The constructor gives every test an empty folder tree and fixed registry
 * preferences. Open stores the window in the shared form field, which Menu, Acquire and Dispose
 * all work through. Dialogs are answered by queuing Ui.WhenShown, AnswerFileDialog or
 * AnswerMessageBox handlers before the action that opens them. A one-second watchdog and a
 * ThreadException handler record anything unexpected, and Dispose asserts that nothing was
 * recorded, after it has closed every window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Xunit;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// Further Strip Chart jobs, each run through StripChartForm as the main window builds it, on
    /// the simulated board (AI k reads AO k % 2).
    /// </summary>
    public class StripChartImportAndViewTests : IDisposable
    {
        /// <summary>
        /// Holds the text of each modal window the watchdog had to close and of each exception the
        /// message loop raised. Dispose asserts that the list is empty, so any entry fails the
        /// test, and only after the cleanup has run.
        /// </summary>
        private readonly List<string> unexpected = new List<string>();
        /// <summary>
        /// Runs on the UI thread and only ticks while a test pumps messages. The constructor
        /// creates it and Dispose disposes it.
        /// </summary>
        private readonly System.Windows.Forms.Timer watchdog;
        /// <summary>
        /// Set by Open and read by Menu, Acquire and Dispose, so a test must call Open before it
        /// uses any of them. It stays null in a test that never opens the chart.
        /// </summary>
        private StripChartForm form;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and resets the
        /// disk and the registry state that the previous test left.
        /// </summary>
        public StripChartImportAndViewTests()
        {
            // Paired with Driver.Restore in Dispose, which is the last teardown step before the
            // final assertion.
            Driver.Install();
            // Recursive delete, so exports, logger files and configurations written by an earlier
            // test cannot be read by this one.
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            // Config, Data and Logger are the three folders the preferences below point at. Temp
            // becomes %TEMP% for the form.
            foreach (string folder in new[] { "Config", "Data", "Logger", "Temp" })
                Directory.CreateDirectory(Path.Combine(Root, folder));
            // The form keeps its temporary configurations in %TEMP%, which Linux does not set.
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(Root, "Temp"));
            // CreateSubKey opens the key when it exists, so earlier values are overwritten rather
            // than duplicated. Disposing the key at the end of the using block releases it before
            // the form reads it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\RentaZa\TracerDAQ\Preferences\StripChart"))
            {
                key.SetValue("ConfigPath", Path.Combine(Root, "Config"));
                key.SetValue("DataPath", Path.Combine(Root, "Data"));
                key.SetValue("DataLoggerPath", Path.Combine(Root, "Logger"));
                // The names in this array are stored as DWORD 0 and those in the next array as
                // DWORD 1. The measurement test reads back the same four statistics (Maximum,
                // Minimum, Mean, CurrentValue) that are set on here.
                foreach (string off in new[] { "EnableLogging", "LoadLastConfig", "ShowAlarms", "ShowMarkers", "ShowMeasurements" })
                    key.SetValue(off, 0, RegistryValueKind.DWord);
                foreach (string on in new[] { "DisplayAnnotations", "ShowToolTips", "Maximum", "Minimum", "Mean", "CurrentValue" })
                    key.SetValue(on, 1, RegistryValueKind.DWord);
            }
            // Started before any test step, so it also covers dialogs that a test did not expect.
            watchdog = Watchdog();
            // Exceptions thrown inside UI event handlers reach this handler and are recorded in
            // the list instead of being lost in the message loop.
            Application.ThreadException += OnThreadException;
        }

        /// <summary>
        /// Closes the form (answering No to its unsaved-data question) and fails the test if a
        /// window was left open or the message loop caught an exception.
        /// </summary>
        public void Dispose()
        {
            Ui.Unwatch();
            // Acquisition and playback are both stopped before the close. The No answer is queued
            // ahead of Close for the unsaved-data question. Pump then waits up to 5000 ms for the
            // form to be disposed.
            if (form != null && !form.IsDisposed)
            {
                form.StripChartControl.ExecuteAction(RentaZa.TracerDAQ.Instruments.Action.Stop);
                form.StripChartControl.ExecuteAction(RentaZa.TracerDAQ.Instruments.Action.PlaybackStop);
                Ui.AnswerMessageBox("No");
                form.Close();
                Ui.Pump(() => form.IsDisposed, 5000);
            }
            // ToList takes a copy because closing a form removes it from Application.OpenForms
            // while that collection is being walked. The main form is left open.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                if (!(open is mainForm))
                    open.Close();
            Ui.Unwatch();
            // Teardown runs in the reverse order of the constructor: the timer, then the exception
            // handler, then the driver.
            watchdog.Dispose();
            Application.ThreadException -= OnThreadException;
            Driver.Restore();
            // Kept last so that every cleanup step above has already run when it fails. The
            // failure message lists each recorded window text and exception.
            Assert.Empty(unexpected);
        }

        [Fact]
        public void DataLoggerImportPutsTheChosenChannelsOnTheirLanesInTheChosenUnits()
        {
            string file = Path.Combine(Root, "log.bin");
            // 1 s interval, 5 samples: AI channel 3 unscaled, AI channel 5 in degrees C, one CJC, one DIO
            WriteLoggerFile(file, 1, new DateTime(2024, 3, 1, 14, 30, 0), new[] { 3, 5 }, new[] { 1, 0 }, 1, 1,
                i => new float[] { i, 10 * i, 20 }, i => new[] { i % 2 });
            // A second file that is browsed first. Its channel 7 is added and then dropped when
            // the typed path starts a new selection. None of the four waveforms checked below
            // holds its negative values.
            string other = Path.Combine(Root, "other.bin");
            WriteLoggerFile(other, 1, new DateTime(2024, 3, 1, 14, 30, 0), new[] { 7 }, new[] { 1 }, 0, 0,
                i => new float[] { -i }, i => new int[0]);

            StripChart chart = Open(Edition.Professional);
            // The handler is registered before the menu item that opens the dialog, and it runs
            // while the dialog is shown.
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                // The file answer must be queued before browseButton opens the file dialog.
                Ui.AnswerFileDialog(other);
                Press(dialog, "browseButton");
                Add(dialog, "Channel 7 (unscaled)");
                // A path typed over the browsed one starts a new selection.
                TextBox source = Ui.Find<TextBox>(dialog, "sourceTextBox");
                source.Text = file;
                Ui.KeyDown(source, Keys.Return);
                // Temperature channels are imported in Fahrenheit, so the expected values below
                // are the file's Celsius values converted.
                Ui.Find<RadioButton>(dialog, "fahrenheitRadioButton").Checked = true;
                // Lane 2, filled before lane 1 and emptied last, leaves the two lanes below it.
                ComboBox lanes = Ui.Find<ComboBox>(dialog, "laneComboBox");
                lanes.SelectedIndex = 2;
                Add(dialog, "CJC 0 (temperature)");
                lanes.SelectedIndex = 1;
                Add(dialog, "DIO 0");
                lanes.SelectedIndex = 2;
                Ui.Find<ListView>(dialog, "selectedListView").Items[0].Selected = true;
                Press(dialog, "removeButton");
                lanes.SelectedIndex = 0;
                Add(dialog, "Channel 3 (unscaled)", "Channel 5 (temperature)", "CJC 0 (temperature)");
                Press(dialog, "okButton");
            });
            Menu("dataLoggerFileMenuItem");

            // Traced from the file: channel 3 reads 0..4 unscaled. Channel 5 holds 10·i °C, which
            // becomes 10·i·9/5+32 °F, so i=1 gives 50 and i=4 gives 104. The CJC's constant 20 °C
            // is 68 °F, and the DIO alternates i % 2. A 1 s interval gives a scan rate of 1.
            Assert.Equal(DataSource.External, chart.DataSource);
            Assert.Equal(1, chart.ScanRate);
            Assert.Equal(new[] { 0f, 1, 2, 3, 4 }, Waveform(chart, 0));
            Assert.Equal(new[] { 32f, 50, 68, 86, 104 }, Waveform(chart, 1));
            Assert.Equal(new[] { 68f, 68, 68, 68, 68 }, Waveform(chart, 2));
            Assert.Equal(new[] { 0f, 1, 0, 1, 0 }, Waveform(chart, 3));
            // Waveform indices follow the chart's channel order, not the board channel numbers.
            // Index 2 is the CJC, kept on lane 0, and index 3 is the DIO on lane 1, so only two
            // lanes remain.
            Assert.Equal(2, chart.LaneGroup.NumberOfLanes);
            Assert.Equal(Destination.Lane0, chart.ChannelGroup.GetChannel(2).Destination);
            Assert.Equal(Destination.Lane1, chart.ChannelGroup.GetChannel(3).Destination);
        }

        /// <summary>
        /// Both inputs are plain text rather than the binary layout that WriteLoggerFile produces.
        /// The expected message for the header-like second input names its date and time.
        /// </summary>
        [Theory]
        [InlineData("1,2", "could not be read")]
        [InlineData("Sample Number,Date/Time,CHANNEL0,Events", "The date and time could not be read")]
        public void AFileThatIsNotALoggerFileIsRefusedAndTheChartKept(string text, string told)
        {
            string file = Path.Combine(Root, "notlog.bin");
            File.WriteAllText(file, text);
            StripChart chart = Open(Edition.Standard);
            string shown = null;
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                // The refusal comes as a message box. Its text is captured and OK is pressed.
                Ui.AnswerMessageBox("OK", message => shown = message);
                Press(dialog, "browseButton");
            });
            Menu("dataLoggerFileMenuItem");

            Assert.Contains(told, shown);
            // The refused file leaves the chart on its own internal data source.
            Assert.Equal(DataSource.Internal, chart.DataSource);
        }

        [Fact]
        public void ATimeRangeImportsOnlyTheSamplesBetweenItsEnds()
        {
            string file = Path.Combine(Root, "range.bin");
            DateTime start = new DateTime(2024, 3, 1, 9, 0, 0);
            // A 2 s interval with 10 samples, where sample i holds the value i at start + 2·i
            // seconds.
            WriteLoggerFile(file, 2, start, new[] { 0 }, new[] { 1 }, 0, 0, i => new float[] { i }, i => new int[0], 10);
            StripChart chart = Open(Edition.Standard);
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                Press(dialog, "browseButton");
                Ui.Find<RadioButton>(dialog, "rangeRadioButton").Checked = true;
                Ui.Find<DateTimePicker>(dialog, "startTimeDateTimePicker").Value = start.AddSeconds(4);
                Ui.Find<DateTimePicker>(dialog, "endTimeDateTimePicker").Value = start.AddSeconds(12);
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("dataLoggerFileMenuItem");

            // A 2 s interval is a scan rate of 0.5. The range from start+4 s to start+12 s takes
            // samples 2, 3, 4 and 5 (at 4, 6, 8 and 10 s). Sample 6, at exactly 12 s, is left out.
            Assert.Equal(0.5f, chart.ScanRate);
            Assert.Equal(new[] { 2f, 3, 4, 5 }, Waveform(chart, 0));

            // A file from 21:00 on the 1st to 09:00 on the 4th: a range may end at any time of a
            // middle day.
            DateTime evening = new DateTime(2024, 3, 1, 21, 0, 0);
            // Six-hour steps from the evening start: sample 1 falls at 03:00 the next day, sample
            // 2 at 09:00 and sample 3 at 15:00.
            WriteLoggerFile(file, 6 * 3600, evening, new[] { 0 }, new[] { 1 }, 0, 0, i => new float[] { i }, i => new int[0], 10);
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                Press(dialog, "browseButton");
                Ui.Find<RadioButton>(dialog, "rangeRadioButton").Checked = true;
                // The end date and the end time come from separate pickers. A last sample of 2
                // (09:00) shows that the end is taken as the time picker's 15:00, not the date
                // picker's 09:00, which would leave sample 1 last.
                Ui.Find<DateTimePicker>(dialog, "endDateDateTimePicker").Value = new DateTime(2024, 3, 2, 9, 0, 0);
                Ui.Find<DateTimePicker>(dialog, "endTimeDateTimePicker").Value = new DateTime(2024, 3, 2, 15, 0, 0);
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("dataLoggerFileMenuItem");

            // The chart shows the last samples of its scale, up to the sample before the end time.
            Assert.Equal(2f, Waveform(chart, 0).Last());
        }

        [Fact]
        public void TextImportReadsBackAFileTheChartExported()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);
            // AI k reads AO k % 2, so channels 0 and 2 hold 2.5 V and channels 1 and 3 hold -1.25
            // V.
            Acquire(20);
            string csv = Path.Combine(Root, "run.csv");
            // Deleted first, so the File.Exists check proves that this export created the file.
            File.Delete(csv);
            Ui.AnswerFileDialog(csv, 2);
            Menu("saveAsToolStripMenuItem");
            Assert.True(File.Exists(csv), "not exported");
            // The live voltages are zeroed, new data acquired and the rate set to 10. After
            // import, the 2.5 V values and the rate of 100 can then only come from the file.
            Ui.SetVoltage(0, 0);
            Ui.SetVoltage(1, 0);
            Acquire(20);
            chart.ScanRate = 10;

            string[] offered = null;
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(csv);
                // The exported header takes lines 1 to 8; the data start on line 9.
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Comma, 9));
                Press(dialog, "browseButton");
                // Enter in the path box reads the file again as text.
                Ui.KeyDown(Ui.Find<TextBox>(dialog, "sourceTextBox"), Keys.Return);
                offered = Ui.Find<ListView>(dialog, "availableListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("TextFileMenuItem");

            // The exported columns are offered under lowercase names, one per board channel.
            Assert.Equal(new[] { "channel0", "channel1", "channel2", "channel3" }, offered);
            Assert.Equal(DataSource.External, chart.DataSource);
            Assert.Equal(Status.Idle, chart.Status);
            Assert.Equal(100, chart.ScanRate);
            Assert.Equal(4, chart.ChannelGroup.NumberOfChannels);
            // One waveform value per data line, that is every line after the 8 header lines.
            Assert.Equal(File.ReadAllLines(csv).Length - 8, Waveform(chart, 0).Length);
            Assert.All(Waveform(chart, 0), v => Assert.Equal(2.5, v, 2));
            // Channel 3 reads AO 1, so its waveform carries the -1.25 V set before the export.
            Assert.All(Waveform(chart, 3), v => Assert.Equal(-1.25, v, 2));
        }

        [Fact]
        public void TheTextFilesAnnotationsAreTheChartsAndADataLoggerImportStartsWithout()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Acquire(20);
            string csv = Path.Combine(Root, "run.csv");
            Ui.AnswerFileDialog(csv, 2);
            Menu("saveAsToolStripMenuItem");
            string[] lines = File.ReadAllLines(csv);
            // Index 17 is the 18th line: 8 header lines plus the 10th data row.
            lines[17] += ", Valve"; // the Events column of the 10th row, after the 8 header lines
            File.WriteAllLines(csv, lines);
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(csv);
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Comma, 9));
                Press(dialog, "browseButton");
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("TextFileMenuItem");
            // The chart's own DAQ Start memo comes back at scan 1, and the added event at the scan
            // of its row, 10.
            Assert.Equal(new[] { "DAQ Start@1", "Valve@10" }, chart.Memos.Select(m => m.label + "@" + m.scanCount));

            string log = Path.Combine(Root, "log.bin");
            // The logger file is written after the text import, so the check below shows that this
            // import drops the memos the text file brought.
            WriteLoggerFile(log, 1, DateTime.Now, new[] { 0 }, new[] { 1 }, 0, 0, i => new float[] { i }, i => new int[0]);
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(log);
                Press(dialog, "browseButton");
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("dataLoggerFileMenuItem");
            Assert.DoesNotContain(chart.Memos, m => m.label == "Valve");
        }

        [Fact]
        public void TextWithoutHeaderTakesItsColumnsAndItsRateFromTheTimeColumn()
        {
            string file = Path.Combine(Root, "plain.txt");
            File.WriteAllLines(file, new[] { "time;flow;level", "00:00:00.0;1.5;-2", "00:00:00.5;1.75;-2.5", "00:00:01.0;2;-3" });
            string logged = Path.Combine(Root, "logged.txt");
            File.WriteAllLines(logged, new[] { "Header Size: 2", "Sampling Rate: 1", "Sample Number;Events;level", "1;;5" });
            StripChart chart = Open(Edition.Standard);
            string[] offered = null;
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                // A file with an events column, browsed first, leaves no events column behind.
                Ui.AnswerFileDialog(logged, 2);
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Semicolon, 4));
                Press(dialog, "browseButton");
                Ui.AnswerFileDialog(file, 2);
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Semicolon, 2));
                Press(dialog, "browseButton");
                offered = Ui.Find<ListView>(dialog, "availableListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Add(dialog, "Column2");
                Press(dialog, "okButton");
            });
            Menu("TextFileMenuItem");

            // The time column is not offered. The two value columns are named by position, so
            // Column2 is level.
            Assert.Equal(new[] { "Column1", "Column2" }, offered);
            Assert.Equal(2, chart.ScanRate);
            Assert.Equal(1, chart.ChannelGroup.NumberOfChannels);
            // The level column's values in file order.
            Assert.Equal(new[] { -2f, -2.5f, -3f }, Waveform(chart, 0));
            // No user memo means the Events column of the first file was not carried over to the
            // second.
            Assert.DoesNotContain(chart.Memos, m => m.memoType == MemoType.User);
        }

        [Fact]
        public void ALineRangeImportsThoseLinesAndResetRangeTakesTheRestOfTheFileAgain()
        {
            string file = Path.Combine(Root, "lines.csv");
            // One value per line, so line n holds 10·n.
            File.WriteAllLines(file, new[] { "10", "20", "30", "40", "50" });
            StripChart chart = Open(Edition.Standard);
            decimal reset = 0;
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Comma, 1));
                Press(dialog, "browseButton");
                Ui.Find<RadioButton>(dialog, "rangeRadioButton").Checked = true;
                NumericUpDown first = Ui.Find<NumericUpDown>(dialog, "startingLineNumericUpDown");
                NumericUpDown count = Ui.Find<NumericUpDown>(dialog, "numberOfLinesNumericUpDown");
                first.Value = 3;
                count.Value = 2;
                // Reset takes the range back to the whole file, so the count goes from 2 to 5, as
                // asserted below.
                Press(dialog, "resetRangeButton");
                reset = count.Value;
                first.Value = 2;
                count.Value = 3;
                Press(dialog, "addAllButton");
                Press(dialog, "okButton");
            });
            Menu("TextFileMenuItem");

            Assert.Equal(5, reset);
            Assert.Equal(new[] { 20f, 30, 40 }, Waveform(chart, 0));
        }

        [Fact]
        public void ALineThatIsNotANumberIsNamedAndTheImportCanBeCancelled()
        {
            string file = Path.Combine(Root, "bad.csv");
            File.WriteAllLines(file, new[] { "1,2", "3,x", "5,6" });
            StripChart chart = Open(Edition.Standard);
            string told = null;
            bool stayedOpen = false;
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                Ui.WhenShown<FilePreviewForm>(preview => Preview(preview, Delimiter.Comma, 1));
                Press(dialog, "browseButton");
                Press(dialog, "addAllButton");
                Ui.AnswerMessageBox("OK", text => told = text);
                Press(dialog, "okButton");
                // Read right after OK, while the message box has been answered and the dialog is
                // still shown.
                stayedOpen = dialog.Visible;
                // Cancelling after the error leaves the chart on its internal data source, as
                // asserted below.
                Press(dialog, "cancelButton");
            });
            Menu("TextFileMenuItem");

            Assert.StartsWith("Encountered a data value at line 2 that cannot be converted", told);
            Assert.True(stayedOpen, "the dialog closed on a bad line");
            Assert.Equal(DataSource.Internal, chart.DataSource);
        }

        [Fact]
        public void PlaybackStartsPausesStepsChangesRateResumesAndStops()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Acquire(100);
            // With data acquired, stopping switches the chart into playback.
            Assert.True(chart.PlaybackMode, "stopping with data did not switch to playback");

            // Menu returns whether the item was enabled, so each Assert.True also checks that the
            // item was available.
            Assert.True(Menu("playbackStartToolStripMenuItem"));
            // The player moves 10 scans per 0.1 s, and only while the message loop runs.
            Assert.True(Ui.Pump(() => Cursor(chart) > 0, 5000), "playback did not run");
            Assert.True(Menu("playbackPauseToolStripMenuItem"));
            int paused = Cursor(chart);
            // At 10 scans per 0.1 s, a cursor of at most 60 allows for a pause within roughly 0.6
            // s of the start.
            Assert.InRange(paused, 1, 60);
            Ui.Pump(300);
            // 300 ms of pumping while paused must leave the cursor where it stopped.
            Assert.Equal(paused, Cursor(chart));
            Assert.Equal("&Resume", Ui.Item(form, "playbackStartToolStripMenuItem").Text);

            // Right steps 1 scan, Shift+Right steps 10 and Left steps back 1: paused+1, then
            // paused+11, then paused+10.
            Key(chart, Keys.Right);
            Assert.Equal(paused + 1, Cursor(chart));
            Key(chart, Keys.ShiftKey, Keys.Right);
            Assert.Equal(paused + 11, Cursor(chart));
            Key(chart, Keys.Left);
            Assert.Equal(paused + 10, Cursor(chart));

            // Clicks the rectangle the chart keeps for its rate-decrement control. One step down
            // reaches X0Pt1.
            Ui.ClickAt(chart, Ui.Field<Rectangle>(Ui.Field<object>(chart, "displayRectangles"), "PlayerRateDecrement"));
            Assert.Equal(PlaybackRate.X0Pt1, chart.PlaybackRate);
            Assert.True(Menu("playbackStartToolStripMenuItem"));
            Assert.True(Ui.Pump(() => Cursor(chart) > paused + 10, 5000), "playback did not resume");
            Assert.True(Menu("playbackStopToolStripMenuItem"));
            // The slow rate cannot reach scan 100 in the short time before Stop.
            Assert.True(Cursor(chart) < 100, "the slow rate ran to the end");
            Assert.Equal("Stopped", Ui.Field<object>(chart, "playbackStatus").ToString());
            Assert.Equal("&Start", Ui.Item(form, "playbackStartToolStripMenuItem").Text);
            Assert.Equal("Idle", Ui.StatusText(form));
        }

        [Fact]
        public void LassoZoomsCtrlDragPansAndTheContextMenuZoomsOutAndBackToNormal()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Acquire(100);
            Range range = chart.LaneGroup.GetLane(0).Range;
            Rectangle lane = chart.LaneGroup.GetLane(0).laneRect;
            // The 1 s of data fill the right tenth of the 10 s screen.
            Point upper = new Point(lane.X + lane.Width * 90 / 100, lane.Y + lane.Height * 3 / 10);
            Point lower = new Point(lane.X + lane.Width * 98 / 100, lane.Y + lane.Height * 6 / 10);

            Drag(chart, upper, lower);
            // Each lasso zoom pushes one entry onto zoomStack.
            Assert.Single(chart.zoomStack);
            Assert.InRange(range.LowerLimit, -2.5, -1.5);
            Assert.InRange(range.UpperLimit, 3.5, 4.5);
            Assert.True(chart.Timebase.Scale < TimebaseScale.To1sPerDiv, "the time axis did not zoom");

            float width = range.UpperLimit - range.LowerLimit;
            int cursor = Cursor(chart);
            // Control is held through the drag, which turns it into a pan instead of a lasso.
            Ui.KeyMessage(chart, Instrument.WM_KEYDOWN, Keys.ControlKey);
            Drag(chart, lower, upper);
            Ui.KeyMessage(chart, Instrument.WM_KEYUP, Keys.ControlKey);
            Assert.NotEqual(cursor, Cursor(chart));
            // The range moves below the zoomed −2..4 while its width stays the same to 3 decimals.
            Assert.True(range.LowerLimit < -2.5, "the drag did not pan up");
            Assert.Equal(width, range.UpperLimit - range.LowerLimit, 3);

            Drag(chart, upper, lower);
            // A second lasso pushes a second entry. Zoom Out pops one, and Zoom Normal empties the
            // stack and restores ±10 V and 1 s per division.
            Assert.Equal(2, chart.zoomStack.Count);
            ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(chart, "stripChartContextMenu");
            menu.Show(Ui.Field<Control>(chart, "displayPanel"), lower);
            menu.Items["zoomOutToolStripMenuItem"].PerformClick();
            Assert.Single(chart.zoomStack);
            menu.Show(Ui.Field<Control>(chart, "displayPanel"), lower);
            menu.Items["zoomNormalToolStripMenuItem"].PerformClick();
            Assert.Empty(chart.zoomStack);
            Assert.Equal(-10, range.LowerLimit);
            Assert.Equal(10, range.UpperLimit);
            Assert.Equal(TimebaseScale.To1sPerDiv, chart.Timebase.Scale);
            menu.Show(Ui.Field<Control>(chart, "displayPanel"), lower);
            // With the stack empty, showing the context menu leaves it hidden.
            Assert.False(menu.Visible, "the zoom menu opened on an unzoomed chart");
        }

        [Fact]
        public void MarkerValuesShowBothMarkersAndTheirDifferencePerChannel()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Ui.SetVoltage(0, 1);
            Ui.SetVoltage(1, -2);
            Menu("daqStartToolStripMenuItem");
            // Channel 0 holds 1 V for at least 50 scans before it is switched to 3 V, so both
            // levels are on the plot.
            Assert.True(Ui.Pump(() => Ui.Field<int>(chart, "scanCount") >= 50, 10000), "no data acquired");
            Ui.SetVoltage(0, 3);
            Acquire(100);

            Assert.True(Menu("markersToolStripMenuItem"));
            Assert.True(form.MarkersWindow.Visible);
            // The 1 s of data fill the right tenth of the plot: 1 V, then 3 V on channel 0.
            DragMarker(chart, 0, 0.85f);
            DragMarker(chart, 1, 0.97f);
            ListViewItem[] rows = Ui.Find<ListView>(form.MarkersWindow, "markerListView").Items.Cast<ListViewItem>().ToArray();
            // Columns are the name, marker 0, marker 1 and their difference: 3−1 = 2 on channel 0,
            // and −2−(−2) = 0 on channel 1.
            Assert.Equal(new[] { "CHANNEL0", "1.00", "3.00", "2.00" }, Cells(rows[0]));
            Assert.Equal(new[] { "CHANNEL1", "-2.00", "-2.00", "0.00" }, Cells(rows[1]));

            Assert.True(Menu("markersToolStripMenuItem"));
            // The same menu item closes the window, and the form then drops its reference.
            Assert.Null(form.MarkersWindow);
        }

        [Fact]
        public void MeasurementsShowEachChannelsRunningStatistics()
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            Assert.True(Menu("measurementsToolStripMenuItem"));
            Assert.True(form.MeasurementWindow.Visible);
            Ui.SetVoltage(0, 1);
            Ui.SetVoltage(1, -0.5);
            Menu("daqStartToolStripMenuItem");
            // 1 V for at least 30 scans, then 3 V up to 60 scans, so both values enter the
            // statistics.
            Assert.True(Ui.Pump(() => Ui.Field<int>(chart, "scanCount") >= 30, 10000), "no data acquired");
            Ui.SetVoltage(0, 3);
            Acquire(60);

            object shown = Ui.Find<PropertyGrid>(form.MeasurementWindow, "measurementPropertyGrid").SelectedObject;
            string[] channel0 = Statistics(shown, 0);
            Assert.Equal("3.00", channel0[0]);
            Assert.Equal("1.00", channel0[1]);
            // The mean mixes the 1 V and the 3 V samples, so it must lie strictly between them,
            // whatever the exact split.
            Assert.InRange(double.Parse(channel0[2], System.Globalization.CultureInfo.InvariantCulture), 1.1, 2.9);
            Assert.Equal("3.00", channel0[3]);
            // A constant −0.5 V gives four equal statistics, shown in the milli-prefixed form
            // −500m.
            Assert.Equal(new[] { "-500m", "-500m", "-500m", "-500m" }, Statistics(shown, 1));
        }

        [Fact]
        public void ShiftClickAddsAnAnnotationThatViewAnnotationsHidesAndShows()
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            Acquire(100);

            ShiftClick(chart, 0.9f);
            // Professional opens the annotation editor, where Standard opens only a list.
            Assert.Equal("MemosEdit", Ui.Field<object>(chart, "menuPage").ToString());
            Ui.Field<TextBox>(chart, "memoLabelEdit").Text = "Valve";
            Ui.Field<TextBox>(chart, "memoCommentEdit").Text = "opened";
            // Clicks the Ok rectangle the chart keeps for its annotation page, which stores the
            // memo and closes the page.
            Ui.ClickAt(chart, Ui.Field<Rectangle>(Ui.Field<object>(chart, "annotationRectangles"), "Ok"));
            Memo memo = chart.Memos.Single(m => m.memoType == MemoType.User);
            Assert.Equal("Valve", memo.label);
            Assert.Equal("opened", memo.comment);
            // 0.9 on the plot is 0.5 s before the last scan; 100 to 110 scans were taken at 100 S/s.
            Assert.InRange(memo.scanCount, 45, 65);
            Assert.Equal("None", Ui.Field<object>(chart, "menuPage").ToString());

            Assert.True(chart.DisplayAnnotations);
            Assert.True(Menu("annotationsToolStripMenuItem"));
            Assert.False(chart.DisplayAnnotations);
            Assert.True(Menu("annotationsToolStripMenuItem"));
            Assert.True(chart.DisplayAnnotations);
        }

        [Fact]
        public void StandardOnlyListsTheAnnotations()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Acquire(100);

            ShiftClick(chart, 0.9f);
            // Standard shows the annotation list page and keeps the editor fields hidden.
            Assert.Equal("MemosView", Ui.Field<object>(chart, "menuPage").ToString());
            Assert.False(Ui.Field<TextBox>(chart, "memoLabelEdit").Visible, "Standard edits annotations");
            ListView list = Ui.Field<ListView>(chart, "memoListView");
            Assert.True(list.Visible);
            // The label is read from the second column of each row.
            Assert.Contains("DAQ Start", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }

        [Fact]
        public void PrintPreviewPutsTheChartsSnapshotOnThePageWithinItsMargins()
        {
            StripChart chart = Open(Edition.Standard);
            Bitmap page = new Bitmap(1100, 850);
            // Left 100, top 100, right 1000, bottom 750 on the 1100×850 page.
            Rectangle margins = new Rectangle(100, 100, 900, 650);
            string document = null;
            Size snapshot = Size.Empty;
            Ui.WhenShown<PrintPreviewDialog>(dialog =>
            {
                // Mono prints only to an installed printer, so the preview's document is rendered
                // here into a page bitmap. The blank snapshot is painted red to be seen on it.
                document = dialog.Document.DocumentName;
                Image image = Ui.Field<Image>(form, "m_TheImage");
                snapshot = image.Size;
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(Color.Red);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    // PrintPageEventArgs is built with the graphics of the page bitmap, the margin
                    // box and the page bounds, and OnPrintPage is called on the document directly.
                    Ui.Call(dialog.Document, "OnPrintPage", new System.Drawing.Printing.PrintPageEventArgs(g, margins, new Rectangle(Point.Empty, page.Size), null));
                }
                dialog.Close();
            });
            Menu("printPreviewToolStripMenuItem");

            Assert.Equal("Strip Chart", document);
            // The snapshot taken for printing has the display panel's size.
            Assert.Equal(Ui.Field<Control>(chart, "displayPanel").Size, snapshot);
            // Red just inside two opposite corners of the margin box and white just outside them
            // shows that the snapshot fills exactly the margin box.
            Assert.Equal(Color.Red.ToArgb(), page.GetPixel(margins.Left + 1, margins.Top + 1).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), page.GetPixel(margins.Right - 2, margins.Bottom - 2).ToArgb());
            Assert.Equal(Color.White.ToArgb(), page.GetPixel(margins.Left - 2, margins.Top - 2).ToArgb());
            Assert.Equal(Color.White.ToArgb(), page.GetPixel(margins.Right + 2, margins.Bottom + 2).ToArgb());
        }

        [Fact]
        public void PrintWithoutAPrinterSaysToConnectOne()
        {
            Open(Edition.Standard);
            string told = null;
            Ui.AnswerMessageBox("OK", text => told = text);
            // The Print dialog is matched by its caption and its OK button found by its text.
            Ui.WhenShown(open => open.Text == "Print", dialog => Labelled<Button>(dialog, "OK").PerformClick());
            Menu("printToolStripMenuItem");
            // The message may come after Menu returns, so the test pumps for up to 5 s until it
            // has been captured.
            Assert.True(Ui.Pump(() => told != null, 5000), "no message");
            Assert.Contains("Make sure you have a printer connected.", told);
        }

        [Fact]
        public void CopyPutsTheChartsImageOnTheClipboard()
        {
            Open(Edition.Professional);
            // Text is put on the clipboard first, so the checks below show that the copy replaced
            // it with an image.
            Clipboard.SetText("before");
            Assert.True(Menu("copyToClipboardToolStripMenuItem"));
            // Mono cannot hand the image back without a clipboard manager; what it holds is seen.
            Assert.True(Clipboard.ContainsImage());
            Assert.False(Clipboard.ContainsText());
        }

        [Fact]
        public void StandardGreysTheCopyItemButCtrlCOnTheChartCopies()
        {
            StripChart chart = Open(Edition.Standard);
            Clipboard.SetText("before");
            // A disabled item is not clicked, so the clipboard must still hold only the text.
            Assert.False(Menu("copyToClipboardToolStripMenuItem"), "Standard offers Copy To Clipboard");
            Assert.False(Clipboard.ContainsImage());
            Key(chart, Keys.ControlKey, Keys.C);
            Assert.True(Clipboard.ContainsImage());
        }

        [Fact]
        public void ClearDisplayAsksThenDropsTheImportAndRestoresTheSetup()
        {
            StripChart chart = Open(Edition.Standard);
            string file = Path.Combine(Root, "Logger", "clear.bin");
            // Two channels are written but only channel 1 is added, so the import brings one
            // channel.
            WriteLoggerFile(file, 1, new DateTime(2024, 3, 1, 8, 0, 0), new[] { 0, 1 }, new[] { 1, 1 }, 0, 0, i => new float[] { i, -i }, i => new int[0]);
            Ui.WhenShown<StripChartDownloader>(dialog =>
            {
                Ui.AnswerFileDialog(file);
                Press(dialog, "browseButton");
                Add(dialog, "Channel 1 (unscaled)");
                Press(dialog, "okButton");
            });
            Menu("dataLoggerFileMenuItem");
            Assert.Equal(DataSource.External, chart.DataSource);
            Assert.Equal(1, chart.ChannelGroup.NumberOfChannels);

            string asked = null;
            Ui.AnswerMessageBox("No", text => asked = text);
            Menu("clearToolStripMenuItem");
            // The question is asked before clearing, and the No answer must keep the imported
            // data.
            Assert.Equal("Are you sure you want to clear the display", asked);
            Assert.True(chart.IsDataAvailable, "No cleared the display");

            Ui.AnswerMessageBox("Yes");
            Menu("clearToolStripMenuItem");
            Assert.False(chart.IsDataAvailable);
            Assert.Equal(DataSource.Internal, chart.DataSource);
            // Yes drops the import and returns to the internal setup: 4 board inputs at 100 scans
            // per second, with the configuration and DAQ menus enabled again.
            Assert.Equal(4, chart.ChannelGroup.NumberOfChannels);
            Assert.Equal(100, chart.ScanRate);
            Assert.True(Ui.Item(form, "dAQConfigurationToolStripMenuItem").Enabled);
            Assert.True(Ui.Item(form, "daqToolStripMenuItem").Enabled, "Action > Daq");
            Assert.False(Ui.Item(form, "closeToolStripMenuItem").Enabled);
        }

        #region helpers

        /// <summary>
        /// Lies under the system temp folder. The constructor deletes and rebuilds it before each
        /// test.
        /// </summary>
        private static string Root
        {
            get { return Path.Combine(Path.GetTempPath(), "StripChartImportAndViewTests"); }
        }

        /// <summary>Opens the Strip Chart as the main window does.</summary>
        private StripChart Open(Edition edition)
        {
            // The form is stored in the field that the other helpers and Dispose rely on.
            form = new StripChartForm(edition);
            form.Show();
            // 200 ms of pumping lets the messages queued by Show be handled before the test acts.
            Ui.Pump(200);
            return form.StripChartControl;
        }

        /// <summary>
        /// Closes any modal window left open for five seconds (a message box no test expected)
        /// and records it, so a test fails instead of hanging.
        /// </summary>
        private System.Windows.Forms.Timer Watchdog()
        {
            // Counts, for each modal form, the ticks on which it was seen visible. Entries are
            // never removed.
            Dictionary<Form, int> seen = new Dictionary<Form, int>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only visible modal windows count, because they are the ones that block the
                    // test.
                    if (!open.Visible || !open.Modal)
                        continue;
                    int ticks;
                    // TryGetValue leaves ticks at 0 for a form not yet seen, so the first sighting
                    // stores 1 and the fifth, about 4 to 5 s later, closes it.
                    seen.TryGetValue(open, out ticks);
                    seen[open] = ++ticks;
                    if (ticks < 5)
                        continue;
                    // For a form whose type is named MessageBoxForm, the text comes from its
                    // msgbox_text field instead of its caption.
                    string text = open.GetType().Name == "MessageBoxForm" ? Ui.Field<string>(open, "msgbox_text") : open.Text;
                    unexpected.Add(open.GetType().Name + " left open: " + text);
                    open.Close();
                }
            };
            timer.Start();
            return timer;
        }

        private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            unexpected.Add(e.Exception.ToString());
        }

        /// <summary>
        /// Clicks a menu item as a user does with the mouse: its menus are opened first (their
        /// DropDownOpening handlers run, and the MouseHover ones of menus inside a drop-down, as
        /// under Mono), then the item is clicked. Returns false when the item is disabled.
        /// </summary>
        private bool Menu(string name)
        {
            ToolStripMenuItem item = Ui.Item(form, name);
            List<ToolStripMenuItem> path = new List<ToolStripMenuItem>();
            // Walks up through OwnerItem and inserts each owner at the front, so the outermost
            // menu comes first. For File > Export > Item, path is [File, Export].
            for (ToolStripItem owner = item.OwnerItem; owner != null; owner = owner.OwnerItem)
                path.Insert(0, (ToolStripMenuItem)owner);
            foreach (ToolStripMenuItem menu in path)
            {
                // Only menus that sit inside a drop-down get the hover call. The top-level menu
                // has no OwnerItem.
                if (menu.OwnerItem != null)
                    Ui.Call(menu, "OnMouseHover", EventArgs.Empty);
                menu.ShowDropDown();
            }
            // Read while the menus are open, after their opening handlers have had the chance to
            // enable or disable the item.
            bool enabled = item.Enabled;
            // Closed innermost first, the reverse of the order they were opened in.
            foreach (ToolStripMenuItem menu in Enumerable.Reverse(path))
                menu.HideDropDown();
            if (enabled)
                item.PerformClick();
            // Handles the messages the click posted before the test checks the result.
            Application.DoEvents();
            return enabled;
        }

        /// <summary>Clicks a button as the mouse does, which first moves the focus to it.</summary>
        private static void Press(Control parent, string name)
        {
            Button button = Ui.Find<Button>(parent, name);
            // Focusing first runs any handler tied to the previous control losing focus before the
            // click.
            button.Focus();
            button.PerformClick();
        }

        /// <summary>Picks the delimiter and the first line in the file preview and presses OK.</summary>
        private static void Preview(FilePreviewForm preview, Delimiter delimiter, int startLine)
        {
            // The enum value itself is selected, so the combo box must hold Delimiter values.
            Ui.Find<ComboBox>(preview, "delimiterComboBox").SelectedItem = delimiter;
            // The first line to read, counting the file's lines from 1. A file without a header
            // uses 1.
            Ui.Find<NumericUpDown>(preview, "startLineNumericUpDown").Value = startLine;
            Press(preview, "okButton");
        }

        private static int Cursor(StripChart chart)
        {
            // The playback position in scans, read from a private field.
            return Ui.Field<int>(chart, "playerCursorCount");
        }

        /// <summary>Presses these keys on the chart, in order, and releases them, as its panel hands them on.</summary>
        private static void Key(StripChart chart, params Keys[] keys)
        {
            // Presses the keys in order and releases them in reverse. Key(chart, ShiftKey, Right)
            // sends Shift down, Right down, Right up, Shift up.
            foreach (Keys key in keys)
                Ui.KeyMessage(chart, Instrument.WM_KEYDOWN, key);
            foreach (Keys key in keys.Reverse())
                Ui.KeyMessage(chart, Instrument.WM_KEYUP, key);
        }

        private static string[] Cells(ListViewItem row)
        {
            // Includes the first subitem, which holds the item's own text, so cell 0 is the
            // channel name.
            return row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray();
        }

        /// <summary>Maximum, minimum, mean and current value as the measurement window shows them.</summary>
        private static string[] Statistics(object shown, int channel)
        {
            // The shown object has one property per channel, named Channel0, Channel1 and so on.
            // Each property holds the four statistics as strings.
            object row = shown.GetType().GetProperty("Channel" + channel).GetValue(shown, null);
            return new[] { "Maximum", "Minimum", "Mean", "CurrentValue" }.Select(name => (string)row.GetType().GetProperty(name).GetValue(row, null)).ToArray();
        }

        /// <summary>Holds Shift and clicks the middle of the plot's height at this position.</summary>
        private static void ShiftClick(StripChart chart, float position)
        {
            Rectangle lane = chart.LaneGroup.GetLane(0).laneRect;
            Ui.KeyMessage(chart, Instrument.WM_KEYDOWN, Keys.ShiftKey);
            // Clicks halfway down lane 0, at the pixel X gives for the plot position.
            Ui.ClickAt(chart, new Rectangle(X(chart, position), lane.Y + lane.Height / 2, 1, 1));
            Ui.KeyMessage(chart, Instrument.WM_KEYUP, Keys.ShiftKey);
        }

        /// <summary>The display's x pixel of a plot position (-1 to 1).</summary>
        private static int X(StripChart chart, float position)
        {
            // Calls the chart's private TransformedX. Positions run from −1 at the left edge to 1
            // at the right, so 0.9 lies a twentieth of the width from the right.
            return (int)Ui.Call(chart, "TransformedX", position);
        }

        /// <summary>Drags the marker's line, where the chart draws it, to this position (-1 to 1) on the plot.</summary>
        private static void DragMarker(StripChart chart, int marker, float position)
        {
            Rectangle line = chart.MarkerGroup.marker[marker].Rectangle;
            int x = X(chart, position);
            // Grabs the marker at the centre of its rectangle and moves it horizontally only,
            // keeping the same y.
            Drag(chart, new Point(line.X + line.Width / 2, line.Y + line.Height / 2), new Point(x, line.Y + line.Height / 2));
        }

        /// <summary>Presses the left button over the chart at one point, drags to the other and releases.</summary>
        private static void Drag(StripChart chart, Point from, Point to)
        {
            // Moves there without a button first, then presses, moves at the same point and moves
            // to the target, so the chart sees a drag start before the motion. The final number is
            // the click count: 1 for the press and the release.
            Ui.Mouse(chart, "Move", MouseButtons.None, from, 0);
            Ui.Mouse(chart, "Down", MouseButtons.Left, from, 1);
            Ui.Mouse(chart, "Move", MouseButtons.Left, from, 0);
            Ui.Mouse(chart, "Move", MouseButtons.Left, to, 0);
            Ui.Mouse(chart, "Up", MouseButtons.Left, to, 1);
        }

        private static float[] Waveform(StripChart chart, int channel)
        {
            // The index is the channel's place in the chart's group, not the board channel. In the
            // logger test, index 0 holds board channel 3.
            return chart.ChannelGroup.GetChannel(channel).GetWaveform();
        }

        /// <summary>Moves these channels of the downloader's available list to its selected list.</summary>
        private static void Add(StripChartDownloader dialog, params string[] names)
        {
            ListView available = Ui.Find<ListView>(dialog, "availableListView");
            // Every item is set, so a selection left from an earlier Add is cleared. Names missing
            // from the list are ignored.
            foreach (ListViewItem item in available.Items)
                item.Selected = names.Contains(item.Text);
            Press(dialog, "addButton");
        }

        /// <summary>Edit > DAQ Hardware Settings: every input the board offers, in order (Ai0, Ai1, ...).</summary>
        private void SelectHardware()
        {
            Ui.WhenShown<MccDaqEditor>(dialog =>
            {
                ListView rows = Ui.Find<ListView>(dialog, "daqListView");
                // Calls the editor's private AutoFillAll_Click handler with the list view as the
                // sender.
                Ui.Call(dialog, "AutoFillAll_Click", rows, null);
                Press(dialog, "okButton");
            });
            Menu("dAQConfigurationToolStripMenuItem");
        }

        /// <summary>Action > Start until the chart holds this many scans, then Action > Stop.</summary>
        private void Acquire(int scans)
        {
            Menu("daqStartToolStripMenuItem");
            // Waits up to 10 s for at least this many scans, so the chart can hold more. Then it
            // waits up to 5 s for Idle after Stop.
            Assert.True(Ui.Pump(() => Ui.Field<int>(form.StripChartControl, "scanCount") >= scans, 10000), "no data acquired");
            Menu("daqStopToolStripMenuItem");
            Assert.True(Ui.Pump(() => form.StripChartControl.Status == Status.Idle, 5000), "not stopped");
        }

        /// <summary>The control of this type with this text, for the dialogs whose controls have no names.</summary>
        private static T Labelled<T>(Control parent, string text) where T : Control
        {
            // Searches depth first in the order of Controls and returns the first match. The
            // parent itself is not checked, and null comes back when nothing matches.
            foreach (Control child in parent.Controls)
            {
                if (child is T && child.Text == text)
                    return (T)child;
                T found = child.HasChildren ? Labelled<T>(child, text) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Writes a data-logger file in the layout of stubs/DataLogger/DataLogger.cs.</summary>
        private static void WriteLoggerFile(string path, int interval, DateTime start, int[] channels, int[] units,
            int cjc, int dio, Func<int, float[]> analog, Func<int, int[]> digital, int samples = 5)
        {
            // BinaryWriter writes every int and float as 4 little-endian bytes, in the order the
            // reader must follow.
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(interval);
                w.Write(samples);
                // Packs the date with the year from bit 16 up, the month in bits 8–15 and the day
                // in the low byte.
                w.Write(start.Year << 16 | start.Month << 8 | start.Day);
                // Time is packed the same way: 14:30:00 gives 14·65536 + 30·256 + 0 = 925184.
                w.Write(start.Hour << 16 | start.Minute << 8 | start.Second);
                w.Write(channels.Length);
                // One channel number and one units code per analog channel. The first test writes
                // 1 as unscaled and 0 as temperature.
                for (int i = 0; i < channels.Length; i++)
                {
                    w.Write(channels[i]);
                    w.Write(units[i]);
                }
                // The counts of CJC and DIO entries follow the channel list.
                w.Write(cjc);
                w.Write(dio);
                // Per sample, the analog floats come first, then the digital ints. The analog
                // array also holds the CJC values after the channels, as in the first test's {i,
                // 10·i, 20} for two channels and one CJC.
                for (int i = 0; i < samples; i++)
                {
                    foreach (float v in analog(i))
                        w.Write(v);
                    foreach (int v in digital(i))
                        w.Write(v);
                }
            }
        }

        #endregion
    }
}
