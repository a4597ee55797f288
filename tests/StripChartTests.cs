using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Xunit;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// Strip Chart jobs, each run through StripChartForm as the main window builds it, on the
    /// simulated board (AI k reads AO k % 2, port A reads port B).
    /// </summary>
    public class StripChartTests : IDisposable
    {
        private readonly string root;
        private readonly List<string> boxes = new List<string>();
        private readonly Timer boxTimer;
        private DialogResult boxAnswer = DialogResult.OK;
        private StripChartForm form;
        private Exception dialogError;
        /// <summary>
        /// TEMP is read before the constructor changes it, and Dispose restores it.
        /// </summary>
        private readonly string savedTemp = Environment.GetEnvironmentVariable("TEMP");

        public StripChartTests()
        {
            Driver.Install();
            root = Path.Combine(Path.GetTempPath(), "StripChartTests");
            // The folder is deleted and created again, so checks such as "exactly one .sch file"
            // never see files from an earlier run.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "Config"));
            Directory.CreateDirectory(Path.Combine(root, "Data"));
            // The program keeps its Cancel snapshots in %TEMP%, a variable Windows always sets.
            Directory.CreateDirectory(Path.Combine(root, "Temp"));
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(root, "Temp"));
            // Preferences are written before any form is built. A test that needs another value
            // sets it before Open.
            SetPreference("ConfigPath", Path.Combine(root, "Config"));
            SetPreference("DataPath", Path.Combine(root, "Data"));
            SetPreference("DataLoggerPath", Path.Combine(root, "Data"));
            SetPreference("EnableLogging", 0);
            SetPreference("LoadLastConfig", 1);
            SetPreference("ShowAlarms", 0);
            SetPreference("ShowMarkers", 0);
            SetPreference("ShowMeasurements", 0);
            SetPreference("ShowToolTips", 1);
            SetPreference("Precision", 4);
            // Boxes are answered from construction on, so one shown during any step is recorded.
            boxTimer = AnswerMessageBoxes();
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
            {
                // Acquisition is stopped before the form closes. Any message box the close raises
                // is then answered No by the timer, so the close never waits on a person.
                form.StripChartControl.ExecuteAction(RentaZa.TracerDAQ.Instruments.Action.Stop);
                boxAnswer = DialogResult.No;
                form.Close();
                Ui.Pump(() => form.IsDisposed, 5000);
            }
            boxTimer.Stop();
            boxTimer.Dispose();
            Environment.SetEnvironmentVariable("TEMP", savedTemp);
            Driver.Restore();
            // Dialog failures are rethrown only after the form is closed and TEMP and the driver
            // are put back, so one failing test leaves the next one a clean environment.
            if (dialogError != null)
                throw new Exception("in a dialog", dialogError);
        }

        [Fact]
        public void StartWithNoChannelsAsksForTheHardwareWhichListsBoard0AndSelectsItsInputs()
        {
            StripChart chart = Open(Edition.Standard);
            string devices = null;
            bool triggerRowEnabled = true;
            OnDialog<MccDaqEditor>(dialog =>
            {
                triggerRowEnabled = Ui.Field<ListView>(dialog, "trigListView").Enabled;
                ListView rows = Ui.Field<ListView>(dialog, "daqListView");
                Ui.Call(dialog, "AutoFillAll_Click", rows, null);
                devices = rows.Items[0].SubItems[1].Text;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });

            Ui.Click(form, "daqStartToolStripMenuItem");

            // Cluster 0's Alpha is set only once the hardware dialog has run and OK has been
            // applied.
            Assert.True(Ui.Pump(() => Clusters(chart)[0].Alpha != "", 10000), "the hardware dialog did not open");
            // The invalid-entries box comes before the hardware dialog, so it is the first one
            // recorded.
            Assert.StartsWith("The DAQ configuration settings contain invalid entries.", boxes[0]);
            Assert.Contains("SIM-DAQ", devices);
            // Five entries are joined: four inputs and an empty fifth Beta. That is why the
            // expected string ends with a space.
            Assert.Equal("Ai0 Ai1 Ai2 Ai3 ", string.Join(" ", Array.ConvertAll(Clusters(chart), c => c.Beta), 0, 5));
            Assert.False(triggerRowEnabled, "the hardware trigger row is Pro");
        }

        [Fact]
        public void TheRowsRightClickMenuClearsAndAutoFillsAsItsShortcutsDo()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            List<string> channels = new List<string>();
            OnDialog<MccDaqEditor>(dialog =>
            {
                ListView rows = Ui.Field<ListView>(dialog, "daqListView");
                ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(dialog, "fillMenuStrip");
                foreach (string item in new[] { "clearAllToolStripMenuItem", "autoFillAllToolStripMenuItem" })
                {
                    // The right click lands 2 px inside the name cell of row 0. OnMouseDown is
                    // called directly because the menu opens from the mouse-down.
                    Rectangle name = rows.Items[0].SubItems[0].Bounds;
                    Ui.Call(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, name.X + 2, name.Y + 2, 0));
                    Assert.True(Ui.Pump(() => menu.Visible, 5000), "the menu did not open");
                    menu.Items[item].PerformClick();
                    // Row 3's channel column is read after each item: empty after Clear All, "Ai3"
                    // after AutoFill All.
                    channels.Add(rows.Items[3].SubItems[3].Text);
                }
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "dAQConfigurationToolStripMenuItem");
            Assert.Equal(new[] { "", "Ai3" }, channels);
            Assert.Equal("Ai3", Clusters(chart)[3].Beta);
        }

        [Fact]
        public void UndoBringsBackTheRowsThatClearAllEmptiedAndRedoTheFilledOnes()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            OnDialog<MccDaqEditor>(dialog =>
            {
                ListView rows = Ui.Field<ListView>(dialog, "daqListView");
                // Shift+Delete clears all rows and Shift+Insert fills them; Ctrl+Z and Ctrl+Y undo
                // and redo.
                Ui.KeyDown(rows, Keys.Shift | Keys.Delete);
                Ui.KeyDown(rows, Keys.Control | Keys.Z);
                // OK is refused while the rows are empty, so an enabled OK shows the undo restored
                // them.
                Assert.True(Ui.Field<Button>(dialog, "okButton").Enabled, "OK is offered again");
                Ui.KeyDown(rows, Keys.Shift | Keys.Delete);
                Ui.KeyDown(rows, Keys.Shift | Keys.Insert);
                Ui.KeyDown(rows, Keys.Control | Keys.Z);
                Ui.KeyDown(rows, Keys.Control | Keys.Y);
                Assert.True(Ui.Field<Button>(dialog, "okButton").Enabled, "OK is offered after Redo");
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "dAQConfigurationToolStripMenuItem");
            Assert.Equal("Ai0 Ai1 Ai2 Ai3", string.Join(" ", Array.ConvertAll(Clusters(chart), c => c.Beta), 0, 4));
        }

        [Theory]
        [InlineData("okButton", "Ai2 Ai5")]
        [InlineData("cancelButton", "Ai0 Ai1 Ai2 Ai3")]
        public void AfterTwoCountChangesOKKeepsTheChoiceAndCancelTheChannelsTheDialogOpenedWith(string button, string channels)
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            OnDialog<MccDaqEditor>(dialog =>
            {
                // The count goes to 3 and then to 2. OK keeps the two chosen channels, and Cancel
                // goes back to the four rows SelectHardware filled.
                ChangeCount(dialog, 3, 2);
                Ui.ChooseChannel(dialog, 0, "Ai2");
                Ui.ChooseChannel(dialog, 1, "Ai5");
                Ui.Field<Button>(dialog, button).PerformClick();
            });
            Ui.Click(form, "dAQConfigurationToolStripMenuItem");
            // The join runs over NumberOfChannels, so the Cancel case compares all four channels.
            Assert.Equal(channels, string.Join(" ", Array.ConvertAll(Clusters(chart), c => c.Beta), 0, chart.ChannelGroup.NumberOfChannels));
        }

        [Fact]
        public void AcquiresTheBoardsInputsAndPausesResumesAndStops()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            // AI k reads AO k % 2, so AI0 and AI2 read 2.5 and AI1 and AI3 read -1.25. The checks
            // on dataBuffer rely on that.
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);

            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => ScanCount(chart) > 20, 10000), "no data acquired");
            Assert.Equal(Status.Running, chart.Status);

            Ui.Click(form, "daqPauseToolStripMenuItem");
            Assert.True(Ui.Pump(() => chart.Status == Status.Paused, 5000));
            int paused = ScanCount(chart);
            Ui.Pump(300);
            // A pause may still let a few scans through, so up to 5 more are allowed in 300 ms.
            Assert.InRange(ScanCount(chart), paused, paused + 5);

            // The voltage is changed while paused. Scan 5 keeps 2.5 and the last scan shows 5.0,
            // which shows resume keeps filling the same buffer.
            Ui.SetVoltage(0, 5.0);
            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => ScanCount(chart) > paused + 20, 10000), "no data after resume");
            Ui.Click(form, "daqStopToolStripMenuItem");
            Assert.True(Ui.Pump(() => chart.Status == Status.Idle, 5000));

            // dataBuffer is indexed [channel, scan].
            float[,] data = Ui.Field<float[,]>(chart, "dataBuffer");
            int last = ScanCount(chart) - 1;
            Assert.Equal(2.5, data[0, 5], 2);
            Assert.Equal(-1.25, data[1, 5], 2);
            Assert.Equal(2.5, data[2, 5], 2);
            Assert.Equal(5.0, data[0, last], 2);
            Assert.Equal(-1.25, data[3, last], 2);
            Assert.Equal("Idle", Ui.StatusText(form));
        }

        [Fact]
        public void SavesAndLoadsAUserSlotAndANamedConfiguration()
        {
            StripChart chart = Open(Edition.Standard);
            StripChartTriggerTypeNone rate = form.TriggerConfigEditor.TriggerTypeNone;
            rate.ScanRate = 50;
            chart.ChannelGroup.channel[0].Name = "TANK";
            Ui.Click(form, "user3ToolStripMenuItem_Save");
            Assert.True(File.Exists(Path.Combine(root, "Config", "User3.scc")));
            Assert.Equal("Strip Chart - User3 configuration", form.Text);
            // Each stage leaves a different rate and name behind: User3 holds 50/TANK, rig.scc
            // 20/PUMP and the live chart 10/"". This lets each load be told apart.
            rate.ScanRate = 20;
            chart.ChannelGroup.channel[0].Name = "PUMP";
            Ui.AnswerFileDialog(Path.Combine(root, "Config", "rig.scc"));
            Ui.Click(form, "namedConfigurationToolStripMenuItem");
            Assert.True(File.Exists(Path.Combine(root, "Config", "rig.scc")));

            rate.ScanRate = 10;
            chart.ChannelGroup.channel[0].Name = "";
            // The hover handler enables a slot's Load item only when that slot has a file. User2
            // was never saved.
            Ui.Call(form, "loadConfigurationToolStripMenuItem_MouseHover", null, EventArgs.Empty);
            Assert.False(Ui.Field<ToolStripMenuItem>(form, "user2ToolStripMenuItem_Load").Enabled);
            Assert.True(Ui.Field<ToolStripMenuItem>(form, "user3ToolStripMenuItem_Load").Enabled, "the saved slot is not offered");
            Ui.Click(form, "user3ToolStripMenuItem_Load");
            Assert.Equal(50, chart.ScanRate);
            Assert.Equal("TANK", chart.ChannelGroup.channel[0].Name);

            Ui.AnswerFileDialog(Path.Combine(root, "Config", "rig.scc"));
            Ui.Click(form, "namedConfigurationToolStripMenuItem1");
            Assert.Equal(20, chart.ScanRate);
            Assert.Equal("PUMP", chart.ChannelGroup.channel[0].Name);
            Assert.EndsWith("rig.scc configuration", form.Text);
        }

        [Fact]
        public void LastConfigurationIsSavedOnCloseAndRestoredOnOpen()
        {
            StripChart chart = Open(Edition.Standard);
            form.TriggerConfigEditor.TriggerTypeNone.ScanRate = 40;
            chart.ChannelGroup.channel[1].Name = "FLOW";
            // Closing writes Last.scc, and LoadLastConfig = 1 makes the next form read it back.
            form.Close();
            Assert.True(File.Exists(Path.Combine(root, "Config", "Last.scc")));

            // The field now holds the new form, so Dispose closes only this one.
            chart = Open(Edition.Standard);
            Assert.Equal(40, chart.ScanRate);
            Assert.Equal("FLOW", chart.ChannelGroup.channel[1].Name);
            Assert.Equal("Strip Chart - Last.scc configuration", form.Text);
        }

        [Fact]
        public void PreferencesAreStoredAndHandedToTheChart()
        {
            StripChart chart = Open(Edition.Standard);
            string data = Path.Combine(root, "Data2");
            bool alarmsOffered = true;
            OnDialog<StripChartPreferences>(dialog =>
            {
                alarmsOffered = Ui.Field<CheckBox>(dialog, "alarmsCheckBox").Enabled;
                Ui.Field<TextBox>(dialog, "dataFilePathTextBox").Text = data;
                Ui.Field<CheckBox>(dialog, "enableLoggingCheckBox").Checked = true;
                Ui.Field<NumericUpDown>(dialog, "precisionNumericUpDown").Value = 7;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "preferencesToolStripMenuItem");

            Assert.True(Directory.Exists(data));
            Assert.True(chart.LoggerEnabled);
            Assert.Equal(data, chart.ExportFolder);
            Assert.Equal(7, chart.CsvDataPrecision);
            // DataPath is stored as a string and Precision as a DWORD, so it compares equal to the
            // int 7.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
            {
                Assert.Equal(data, key.GetValue("DataPath"));
                Assert.Equal(7, key.GetValue("Precision"));
            }
            Assert.False(alarmsOffered, "the alarms view is Pro");
        }

        [Fact]
        public void AFolderThatCannotBeCreatedIsReportedAndKeepsTheDialogOpen()
        {
            StripChart chart = Open(Edition.Standard);
            // With a file named "file" in the way, "file/Data" cannot be created as a folder.
            File.WriteAllText(Path.Combine(root, "file"), "");
            OnDialog<StripChartPreferences>(dialog =>
            {
                Ui.Field<TextBox>(dialog, "dataFilePathTextBox").Text = Path.Combine(root, "file", "Data");
                Ui.Field<Button>(dialog, "okButton").PerformClick();
                // Cancel is clicked after the refused OK; it works only because the dialog stayed
                // open.
                Ui.Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "preferencesToolStripMenuItem");

            // One message, shown as OK is refused; none for the Cancel.
            Assert.Single(boxes);
            Assert.Contains("could not be created", boxes[0]);
            Assert.Equal(Path.Combine(root, "Data"), chart.ExportFolder);
        }

        [Fact]
        public void TheAlarmsPreferenceOpensAndClosesTheAlarmsWindow()
        {
            Open(Edition.Professional);
            foreach (bool show in new[] { true, false })
            {
                OnDialog<StripChartPreferences>(dialog =>
                {
                    Ui.Field<CheckBox>(dialog, "alarmsCheckBox").Checked = show;
                    Ui.Field<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "preferencesToolStripMenuItem");
                Form window = Application.OpenForms["StripChartAlarmsWindow"];
                Assert.Equal(show, window != null && window.Visible);
            }
        }

        [Fact]
        public void ToolTipsAreTurnedOffAndOnForTheHardwareDialog()
        {
            StripChart chart = Open(Edition.Standard);
            MccDaqEditor editor = ((MccDaqConfig)chart.DaqSettings.Config).editor;
            Assert.True(editor.showApplicationToolTips);
            Ui.Click(form, "toolTipsToolStripMenuItem");
            Assert.False(Ui.Field<ToolStripMenuItem>(form, "toolTipsToolStripMenuItem").Checked);
            Assert.False(editor.showApplicationToolTips);
            Ui.Click(form, "toolTipsToolStripMenuItem");
            Assert.True(editor.showApplicationToolTips);
        }

        [Fact]
        public void TheHardwareDialogKeepsItsToolTipsAfterOKAndAfterALoad()
        {
            Open(Edition.Standard);
            SelectHardware();
            Assert.True(Ui.DaqSettingsToolTips(form), "after OK");
            Ui.Click(form, "user3ToolStripMenuItem_Save");
            Ui.Hover(form, "loadConfigurationToolStripMenuItem");
            Ui.Click(form, "user3ToolStripMenuItem_Load");
            Assert.True(Ui.DaqSettingsToolTips(form), "after a load");
        }

        [Fact]
        public void HelpAboutAndTheProLinkOpenWhatTheyName()
        {
            Open(Edition.Standard);
            string opened = Path.Combine(root, "opened.txt");
            string probe = Path.Combine(root, "probe");
            Directory.CreateDirectory(probe);
            // The script appends its own path and arguments to opened.txt, which lets the test see
            // what each launch was given.
            File.WriteAllText(Path.Combine(probe, "TracerDAQPro"), "#!/bin/sh\necho \"$0 $*\" >> " + opened + "\n");
            // The script needs the execute bit before it can be started.
            Process.Start("chmod", "+x " + Path.Combine(probe, "TracerDAQPro")).WaitForExit();
            // With MONO_HELP_VIEWER naming the script, the help request is written to opened.txt.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.Combine(probe, "TracerDAQPro"));
            Ui.Click(form, "helpTopicsToolStripMenuItem");
            Assert.True(Ui.Pump(() => File.Exists(opened), 5000), "no help viewer");
            // This is cleared at once so no later launch goes through the script.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
            Assert.EndsWith("tracerdaqhelp.chm::/1-Strip_Chart/SC_Intro.htm", File.ReadAllText(opened).Trim());

            string shown = null;
            OnDialog<AboutForm>(about => { shown = about.Text; about.Close(); });
            Ui.Click(form, "aboutToolStripMenuItem");
            Assert.Equal("About TracerDAQ", shown);

            string website = ULPropsInfo.website;
            // With the website set to the probe folder, the Pro link's target becomes the script
            // itself. The old value is put back in the finally block even if the click throws.
            ULPropsInfo.website = probe;
            bool scalingEnabled = true;
            OnDialog<StripChartChannelConfigEditor>(dialog =>
            {
                LinkLabel link = Ui.Field<LinkLabel>(dialog, "proLinkLabel");
                // This stays false only when scaling is disabled and the Pro link is enabled.
                scalingEnabled = Ui.Field<CheckBox>(dialog, "enableScalingCheckBox").Enabled || !link.Enabled;
                Ui.Call(link, "OnClick", EventArgs.Empty);
                dialog.Close();
            });
            try
            {
                Ui.Click(form, "channelConfigurationToolStripMenuItem");
            }
            finally
            {
                ULPropsInfo.website = website;
            }
            Assert.False(scalingEnabled, "scaling is Pro");
            // The launch can finish after the click returns, so the file is polled.
            Assert.True(Ui.Pump(() => File.ReadAllText(opened).Contains(probe + "/TracerDAQPro"), 5000), "the Pro page was not opened");
        }

        [Fact]
        public void AboutShowsTheProductsNameAndVersion()
        {
            Open(Edition.Standard);
            string product = null;
            OnDialog<AboutForm>(about => { product = Ui.Field<Label>(about, "productLabel").Text; about.Close(); });
            Ui.Click(form, "aboutToolStripMenuItem");
            Assert.Matches(@"^TracerDAQ \d+\.\d+\.\d+$", product);
        }

        [Fact]
        public void NewClearsTheChannelLabelsAndAsksForTheHardware()
        {
            StripChart chart = Open(Edition.Standard);
            chart.ChannelGroup.channel[0].Name = "Tank";
            chart.ChannelGroup.channel[0].Units = "psi";
            form.TriggerConfigEditor.TriggerTypeNone.ScanRate = 25;
            bool asked = false;
            OnDialog<MccDaqEditor>(dialog =>
            {
                asked = true;
                Ui.Call(dialog, "AutoFillAll_Click", Ui.Field<ListView>(dialog, "daqListView"), null);
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });

            Ui.Click(form, "newToolStripMenuItem");

            Assert.True(asked);
            // New resets names to CHANNEL0 and units to V, but keeps the scan rate and the
            // Internal data source.
            Assert.Equal("CHANNEL0", chart.ChannelGroup.channel[0].Name);
            Assert.Equal("V", chart.ChannelGroup.channel[0].Units);
            Assert.Equal(25, chart.ScanRate);
            Assert.Equal(DataSource.Internal, chart.DataSource);
        }

        [Fact]
        public void ChannelSettingsNameAndScaleTheAcquiredChannelAndCancelRestores()
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);
            OnDialog<StripChartChannelConfigEditor>(dialog =>
            {
                Ui.Field<ListBox>(dialog, "channelListBox").SelectedIndex = 0;
                Ui.Field<TextBox>(dialog, "nameTextBox").Text = "Tank";
                Ui.Field<TextBox>(dialog, "unitsTextBox").Text = "psi";
                Ui.Field<CheckBox>(dialog, "enableScalingCheckBox").Checked = true;
                Ui.Field<NumericUpDown>(dialog, "multiplierNumericUpDown").Value = 2;
                Ui.Field<NumericUpDown>(dialog, "offsetNumericUpDown").Value = 1;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "channelConfigurationToolStripMenuItem");
            // The entered name "Tank" is stored in upper case.
            Assert.Equal("TANK", chart.ChannelGroup.channel[0].Name);
            Assert.Equal("psi", chart.ChannelGroup.channel[0].Units);

            Acquire(chart, 20);
            float[,] data = Ui.Field<float[,]>(chart, "dataBuffer");
            // Channel 0 is scaled as 2.5 × 2 + 1 = 6.0. Channel 1 has no scaling and still reads
            // -1.25.
            Assert.Equal(6.0, data[0, 5], 2);
            Assert.Equal(-1.25, data[1, 5], 2);

            OnDialog<StripChartChannelConfigEditor>(dialog =>
            {
                Ui.Field<TextBox>(dialog, "nameTextBox").Text = "Pump";

                Ui.Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "channelConfigurationToolStripMenuItem");
            Assert.Equal("TANK", chart.ChannelGroup.channel[0].Name);
        }

        [Fact]
        public void RateAndSpanAreSetOnTheNonePageAndTheTriggerPagesAreProInStandard()
        {
            StripChart chart = Open(Edition.Standard);
            bool internalOffered = true;
            bool linkShown = false;
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                TreeView tree = Ui.Field<TreeView>(dialog, "triggerTypeTreeView");
                // Tree nodes are 0 None, 1 Internal, 2 External, 3 Time Interval.
                tree.SelectedNode = tree.Nodes[1];
                linkShown = Ui.Field<LinkLabel>(dialog, "proLinkLabel").Enabled;
                internalOffered = Ui.Field<GroupBox>(dialog.TriggerTypeInternal, "triggerSetupGroupBox").Enabled;
                tree.SelectedNode = tree.Nodes[0];
                StripChartTriggerTypeNone page = dialog.TriggerTypeNone;
                Ui.Field<TracerDAQ.NumericTextBox>(page, "scanRateNumericTextBox").Text = "50";
                Ui.Field<NumericUpDown>(page, "acquireMinutesNumericUpDown").Value = 0;
                Ui.Field<NumericUpDown>(page, "acquireSecondsNumericUpDown").Value = 12;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");

            Assert.Equal(50, chart.ScanRate);
            // 0 minutes and 12 seconds give a span of 12.
            Assert.Equal(12, chart.ScanTimeSpan);
            Assert.Equal(TriggerSource.None, chart.TriggerSource);
            Assert.Equal("Trigger Mode:  None", Ui.Field<ToolStripStatusLabel>(form, "triggerToolStripStatusLabel").Text);
            Assert.True(linkShown);
            Assert.False(internalOffered, "the Internal trigger is Pro");
        }

        [Theory]
        [InlineData(Slope.Rising, 0.0, 2.5)]
        [InlineData(Slope.Falling, 2.5, -2.0)]
        public void InternalTriggerWaitsForItsEdgeThenAcquiresAndStopsAfterItsCount(Slope slope, double before, double after)
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            Ui.SetVoltage(0, before);
            // With a level of 1, Rising goes from 0.0 to 2.5 and Falling from 2.5 to -2.0, so each
            // case crosses the level only in its own direction.
            SetInternalTrigger(slope, level: 1, seconds: 1, count: 1);
            Assert.Equal(TriggerSource.Channel0, chart.TriggerSource);
            Assert.Equal("Trigger Mode:  Internal", Ui.Field<ToolStripStatusLabel>(form, "triggerToolStripStatusLabel").Text);

            Ui.Click(form, "daqStartToolStripMenuItem");
            // Half a second with no crossing must leave the chart running with nothing recorded.
            Ui.Pump(500);
            Assert.Equal(Status.Running, chart.Status);
            Assert.Equal(0, ScanCount(chart));
            Ui.SetVoltage(0, after);
            Assert.True(Ui.Pump(() => chart.Status == Status.Idle, 10000), "the count did not stop the scan");

            // One second at 100 S/s is 100 scans, and a trigger count of 1 ends the scan after
            // that single burst.
            Assert.Equal(100, ScanCount(chart));
            // Scan 50 comes well after the edge, so it holds the voltage set after the crossing.
            Assert.Equal(after, Ui.Field<float[,]>(chart, "dataBuffer")[0, 50], 2);
        }

        [Fact]
        public void TimeIntervalTriggerAcquiresOncePerIntervalUntilItsTimespan()
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                TreeView tree = Ui.Field<TreeView>(dialog, "triggerTypeTreeView");
                tree.SelectedNode = tree.Nodes[3];
                StripChartTriggerTypeTimeInterval page = dialog.TriggerTypeTimeInterval;
                Ui.Field<TracerDAQ.NumericTextBox>(page, "scanRateNumericTextBox").Text = "100";
                // Days, hours and minutes are zeroed on all three rows so only the seconds fields
                // count.
                foreach (string box in new[] { "acquire", "interval", "timespan" })
                    foreach (string unit in new[] { "Days", "Hours", "Minutes" })
                        Ui.Field<NumericUpDown>(page, box + unit + "NumericUpDown").Value = 0;
                // Acquire 0.5 s at 100 S/s gives 50 scans per trigger. An interval of 1 s inside a
                // 1 s timespan gives 2 triggers and 100 scans. The second burst starts at 1 s and
                // ends near 1.5 s, so the run must last more than 1.2 s.
                Ui.Field<NumericUpDown>(page, "acquireSecondsNumericUpDown").Value = 0.5m;
                Ui.Field<NumericUpDown>(page, "intervalSecondsNumericUpDown").Value = 1;
                Ui.Field<NumericUpDown>(page, "timespanSecondsNumericUpDown").Value = 1;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");
            Assert.Equal(TriggerSource.Custom, chart.TriggerSource);
            Assert.Equal(2, chart.TriggerCount);

            DateTime start = DateTime.Now;
            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => chart.Status == Status.Idle, 10000), "the timespan did not stop the scan");
            Assert.Equal(100, ScanCount(chart));
            Assert.True(DateTime.Now - start > TimeSpan.FromSeconds(1.2), "the second interval did not wait");
        }

        [Fact]
        public void TheCloseBoxLeavesTheTriggerAsCancelDoes()
        {
            StripChart chart = Open(Edition.Professional);
            // The first opening is closed at once, so the second one shows the state a reopened
            // dialog starts in.
            OnDialog<StripChartTriggerConfigEditor>(dialog => dialog.Close());
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");
            bool pageShown = false;
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                pageShown = Ui.Field<GroupBox>(dialog, "settingsGroupBox").Controls.Contains(dialog.TriggerTypeNone);
                TreeView tree = Ui.Field<TreeView>(dialog, "triggerTypeTreeView");
                tree.SelectedNode = tree.Nodes[3];
                dialog.Close(); // WM_CLOSE, as the title bar's close box sends
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");

            SelectHardware();
            Acquire(chart, 20);
            // Node 3 was selected but the dialog was closed, so the trigger stays None.
            Assert.Equal(TriggerSource.None, chart.TriggerSource);
            Assert.Equal("Idle", Ui.StatusText(form));
            Assert.True(pageShown, "the trigger page is gone when the dialog opens again");
        }

        [Fact]
        public void ExternalTriggerIsRefusedWithoutAHardwareTriggerSource()
        {
            // SIM-DAQ has no trigger input, so the hardware dialog's trigger row stays empty.
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                TreeView tree = Ui.Field<TreeView>(dialog, "triggerTypeTreeView");
                tree.SelectedNode = tree.Nodes[2];
                Ui.Field<Button>(dialog, "okButton").PerformClick();
                // After the refused OK the dialog is shown again, and that second showing is
                // answered with Cancel.
                OnDialog<StripChartTriggerConfigEditor>(again => Ui.Field<Button>(again, "cancelButton").PerformClick());
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");
            Assert.Contains("The hardware trigger source has not been selected.", boxes);
            Assert.Equal(TriggerSource.None, chart.TriggerSource);
        }

        [Fact]
        public void AnAlarmOnAChannelDrivesItsDigitalOutputAndTheAlarmsWindow()
        {
            // ShowAlarms is set before Open so the alarms window exists when the alarm fires.
            SetPreference("ShowAlarms", 1);
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            SetAlarm(" > ", 1.0f);
            Ui.SetVoltage(0, 0);

            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => ScanCount(chart) > 20, 10000));
            // Port A reads port B, so bit 0 here is the alarm's FirstPortB/Do0 output.
            Assert.Equal(0, PortA() & 1);
            Ui.SetVoltage(0, 2.5);
            Assert.True(Ui.Pump(() => (PortA() & 1) == 1, 5000), "the alarm output was not set");
            ListView shown = Ui.Field<ListView>(Application.OpenForms["StripChartAlarmsWindow"], "alarmListView");
            // Sub-item 2 of the alarm row holds its state.
            Assert.True(Ui.Pump(() => shown.Items.Count == 1 && shown.Items[0].SubItems[2].Text == "Alarm", 5000));
            Ui.SetVoltage(0, 0);
            Assert.True(Ui.Pump(() => (PortA() & 1) == 0, 5000), "the alarm output was not cleared");
        }

        [Theory]
        [InlineData(" > ", 1)]
        [InlineData(" >= ", 1)]
        [InlineData(" <= ", 0)]
        [InlineData(" < ", 0)]
        public void AlarmConditionsCompareTheChannelWithTheLevel(string condition, int output)
        {
            StripChart chart = Open(Edition.Professional);
            SelectHardware();
            SetAlarm(condition, 1.0f);
            Ui.SetVoltage(0, 2.5);
            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => ScanCount(chart) > 50, 10000));
            // The extra 200 ms gives the alarm output time to follow the latest scans.
            Ui.Pump(200);
            Assert.Equal(output, PortA() & 1);
        }

        [Fact]
        public void AlarmSettingsAreProInStandard()
        {
            Open(Edition.Standard);
            SelectHardware();
            bool settingsEnabled = true;
            OnDialog<StripChartAlarmSettings>(dialog =>
            {
                // This stays false only when the tabs are disabled and the Pro link is enabled.
                settingsEnabled = Ui.Field<TabControl>(dialog, "m_alarmSettingsTabControl").Enabled || !Ui.Field<LinkLabel>(dialog, "proLinkLabel").Enabled;
                dialog.Close();
            });
            Ui.Click(form, "alarmConfigurationToolStripMenuItem");
            Assert.False(settingsEnabled);
        }

        [Fact]
        public void SavesTheAcquiredDataAsHistoryAndOpensAndClosesIt()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            chart.ChannelGroup.channel[0].Name = "Tank";
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);
            Acquire(chart, 50);
            int scans = ScanCount(chart);
            Assert.True(chart.UnsavedData);
            string run = Path.Combine(root, "Data", "run");
            Ui.AnswerFileDialog(run);
            Ui.Click(form, "saveToolStripMenuItem");
            Assert.True(File.Exists(run + ".sch"));
            Assert.False(chart.UnsavedData);

            // The name changed after saving lets the test see the history's TANK while it is open
            // and LIVE again after Close.
            chart.ChannelGroup.channel[0].Name = "Live";
            Ui.SetVoltage(0, 0);
            Acquire(chart, 20);
            Ui.AnswerFileDialog(run + ".sch");
            Ui.Click(form, "openToolStripMenuItem");
            Assert.Equal(DataSource.History, chart.DataSource);
            Assert.True(Ui.Field<ToolStripMenuItem>(form, "closeToolStripMenuItem").Enabled);
            Assert.False(Ui.Field<ToolStripMenuItem>(form, "dAQConfigurationToolStripMenuItem").Enabled);
            Assert.Equal("TANK", chart.ChannelGroup.channel[0].Name);
            // History is read into the buffer after the click returns, so the test waits until the
            // count matches the saved run.
            Assert.True(Ui.Pump(() => ScanCount(chart) == scans, 5000), "the history was not read");
            float[,] data = Ui.Field<float[,]>(chart, "dataBuffer");
            Assert.Equal(2.5, data[0, scans - 1], 2);
            Assert.Equal(-1.25, data[1, 0], 2);

            Ui.Click(form, "closeToolStripMenuItem");
            Assert.Equal(DataSource.Internal, chart.DataSource);
            Assert.Equal("LIVE", chart.ChannelGroup.channel[0].Name);
            Assert.True(Ui.Field<ToolStripMenuItem>(form, "dAQConfigurationToolStripMenuItem").Enabled);
        }

        [Fact]
        public void CloseGivesBackTheActionMenusStart()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Acquire(chart, 20);
            string run = Path.Combine(root, "Data", "run");
            Ui.AnswerFileDialog(run);
            Ui.Click(form, "saveToolStripMenuItem");
            Ui.AnswerFileDialog(run + ".sch");
            Ui.Click(form, "openToolStripMenuItem");
            Ui.Click(form, "closeToolStripMenuItem");

            Assert.True(Ui.Item(form, "daqToolStripMenuItem").Enabled);
            Acquire(chart, 20);
        }

        [Theory]
        [InlineData("VIOSC", "The log file has an invalid format for this device.")]
        [InlineData(null, "Config Recall Error.")]
        public void AFileThatIsNotAStripChartHistoryFileIsRefused(string header, string message)
        {
            StripChart chart = Open(Edition.Standard);
            string bad = Path.Combine(root, "Data", "other.sch");
            using (BinaryWriter writer = new BinaryWriter(File.Create(bad)))
            {
                // BinaryWriter.Write(string) writes a length prefix before the text, while the
                // other case writes raw bytes with no prefix. The two cases give two different
                // refusals.
                if (header != null)
                    writer.Write(header);
                else
                    writer.Write(System.Text.Encoding.ASCII.GetBytes("plain text, not a history file"));
            }
            Ui.AnswerFileDialog(bad);
            Ui.Click(form, "openToolStripMenuItem");
            // The error box can appear after the click returns.
            Assert.True(Ui.Pump(() => boxes.Count > 0, 5000));
            Assert.StartsWith(message, boxes[0]);
            Assert.Equal(DataSource.Internal, chart.DataSource);
            Assert.False(Ui.Field<ToolStripMenuItem>(form, "closeToolStripMenuItem").Enabled);
        }

        [Theory]
        [InlineData(2, "csv")]
        [InlineData(3, "txt")]
        public void ExportsTheAcquiredDataAsText(int filter, string extension)
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);
            Acquire(chart, 50);
            int scans = ScanCount(chart);
            string export = Path.Combine(root, "Data", "run");
            // Filter index 2 saves CSV and index 3 saves text.
            Ui.AnswerFileDialog(export, filter);
            Ui.Click(form, "saveAsToolStripMenuItem");

            string[] lines = File.ReadAllLines(export + "." + extension);
            int header = int.Parse(lines[0].Split(':')[1]);
            Assert.Equal("Sample Count:  " + scans, lines[4]);
            Assert.Equal(header + scans, lines.Length);
            // In the first data row, column 0 is the scan number, columns 2 and 3 are channels 0
            // and 1, and column 6 is the event.
            string[] first = lines[header].Split(',');
            Assert.Equal("1", first[0].Trim());
            Assert.Equal(2.5, double.Parse(first[2], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(-1.25, double.Parse(first[3], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal("DAQ Start", first[6].Trim());
            Assert.Equal(scans.ToString(), lines[lines.Length - 1].Split(',')[0].Trim());
        }

        [Fact]
        public void LoggingWritesAHistoryFileWhileAcquiring()
        {
            SetPreference("EnableLogging", 1);
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            Ui.SetVoltage(0, 2.5);
            Ui.SetVoltage(1, -1.25);
            Acquire(chart, 50);
            int scans = ScanCount(chart);
            // With logging on, acquired data counts as already saved.
            Assert.False(chart.UnsavedData);
            string[] logged = Directory.GetFiles(Path.Combine(root, "Data"), "*.sch");
            Assert.Single(logged);
            // HistoryPath may use backslashes, which GetFileName does not split on where '/' is
            // the separator.
            Assert.Equal(Path.GetFileName(chart.HistoryPath.Replace('\\', '/')), Path.GetFileName(logged[0]));

            Ui.AnswerFileDialog(logged[0]);
            Ui.Click(form, "openToolStripMenuItem");
            Assert.Equal(DataSource.History, chart.DataSource);
            Assert.True(Ui.Pump(() => ScanCount(chart) == scans, 5000), "the log does not hold every scan");
            Assert.Equal(-1.25, Ui.Field<float[,]>(chart, "dataBuffer")[1, scans - 1], 2);
        }

        [Fact]
        public void DisplaySettingsChangeTheChartLiveAndCancelRestores()
        {
            StripChart chart = Open(Edition.Standard);
            decimal maxLanes = 0;
            OnDialog<StripChartDisplayConfigEditor>(dialog =>
            {
                Ui.Field<ComboBox>(dialog, "timebaseComboBox").SelectedItem = TimebaseScale.To10sPerDiv;
                Ui.Field<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.NavyBlue;
                NumericUpDown lanes = Ui.Field<NumericUpDown>(dialog, "numberOfLanesNumericUpDown");
                maxLanes = lanes.Maximum;
                lanes.Value = 2;
                Ui.Field<ListBox>(dialog, "lanesListBox").SelectedIndex = 1;
                Ui.Field<TextBox>(dialog, "laneLabelTextBox").Text = "Flow";
                Ui.Field<NumericUpDown>(dialog, "upperLimitNumericUpDown").Value = 5;
                Ui.Field<NumericUpDown>(dialog, "lowerLimitNumericUpDown").Value = -5;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "displayConfigurationToolStripMenuItem");
            Assert.Equal(TimebaseScale.To10sPerDiv, chart.Timebase.Scale);
            Assert.Equal(ColorScheme.NavyBlue, chart.ColorScheme);
            Assert.Equal(2, chart.LaneGroup.NumberOfLanes);
            Assert.Equal("Flow", chart.LaneGroup.lane[1].Label);
            Assert.Equal(5, chart.LaneGroup.lane[1].Range.UpperLimit);
            Assert.Equal(-5, chart.LaneGroup.lane[1].Range.LowerLimit);
            // The lane count tops out at 2 here.
            Assert.Equal(2, maxLanes);

            OnDialog<StripChartDisplayConfigEditor>(dialog =>
            {
                Ui.Field<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.Rainbow;
                Ui.Field<NumericUpDown>(dialog, "numberOfLanesNumericUpDown").Value = 1;
                // Cancel must undo changes the dialog had already shown live.
                Ui.Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "displayConfigurationToolStripMenuItem");
            Assert.Equal(ColorScheme.NavyBlue, chart.ColorScheme);
            Assert.Equal(2, chart.LaneGroup.NumberOfLanes);
        }

        [Fact]
        public void TheControlsDrawnOnTheChartRunTheChartAndSetItsProperties()
        {
            StripChart chart = Open(Edition.Standard);
            SelectHardware();
            // The hotspot rectangles hold their positions only once graphics are ready.
            Ui.Pump(200);
            Assert.True(Ui.Field<bool>(chart, "graphicsReady"));
            Ui.ClickAt(chart, Display(chart, "DaqRun"));
            Assert.True(Ui.Pump(() => ScanCount(chart) > 10, 5000), "Run did not acquire");
            Ui.ClickAt(chart, Display(chart, "DaqStop"));
            Assert.True(Ui.Pump(() => chart.Status == Status.Idle, 5000), "Stop did not stop");

            TimebaseScale scale = chart.Timebase.Scale;
            Ui.ClickAt(chart, Ui.Field<Rectangle>(chart.Timebase, "upArrowHotspotRect"));
            // One click on the up arrow moves the timebase one step.
            Assert.Equal(scale + 1, chart.Timebase.Scale);
            RangeStyle style = chart.LaneGroup.lane[0].Range.RangeStyle;
            Ui.ClickAt(chart, Ui.Field<Rectangle>(chart.LaneGroup.lane[0], "autoHotspotRect"));
            Assert.NotEqual(style, chart.LaneGroup.lane[0].Range.RangeStyle);

            Ui.ClickAt(chart, Display(chart, "PropertySet"));
            Ui.Pump(200);
            Ui.ClickAt(chart, Menu(chart, "Channels"));
            Ui.Pump(200);
            // Page changes are pumped first, because the new page is read from menuPage.
            Assert.Equal("Channels", Ui.Field<object>(chart, "menuPage").ToString());
            Ui.ClickAt(chart, Menu(chart, "ChannelVisibleDownArrow"));
            Assert.False(chart.ChannelGroup.channel[0].Visible);
            Ui.ClickAt(chart, Menu(chart, "Display"));
            Ui.Pump(200);
            ColorScheme colors = chart.ColorScheme;
            Ui.ClickAt(chart, Menu(chart, "ColorSchemeUpArrow"));
            Assert.NotEqual(colors, chart.ColorScheme);
            Ui.ClickAt(chart, Menu(chart, "Exit"));
            Assert.Equal("None", Ui.Field<object>(chart, "menuPage").ToString());
        }

        [Fact]
        public void AlarmSettingsWithNoInputChannelsAskForTheHardwareFirst()
        {
            Open(Edition.Professional);
            bool hardwareAsked = false;
            OnDialog<MccDaqEditor>(dialog =>
            {
                hardwareAsked = true;
                Ui.Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "alarmConfigurationToolStripMenuItem");
            Assert.True(hardwareAsked);
            // The alarm dialog is never built when the hardware dialog is cancelled.
            Assert.StartsWith("There are no input channels selected in the Hardware Settings.", boxes[0]);
            Assert.Null(Ui.Field<StripChartAlarmSettings>(form, "m_AlarmConfigEditor"));
        }

        [Theory]
        [InlineData(Edition.Standard, 10, false)]
        [InlineData(Edition.Standard, 5, true)]
        [InlineData(Edition.Professional, 10, true)]
        public void TheSpanIsHeldToTheEditionsSamplesPerChannel(Edition edition, int minutes, bool accepted)
        {
            StripChart chart = Open(edition);
            // This starts as the opposite of the expected result, so a dialog that never opens
            // fails the assertion.
            bool okEnabled = !accepted;
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                StripChartTriggerTypeNone page = dialog.TriggerTypeNone;
                Ui.Field<TracerDAQ.NumericTextBox>(page, "scanRateNumericTextBox").Text = "100";
                foreach (string unit in new[] { "Days", "Hours", "Minutes", "Seconds" })
                    Ui.Field<NumericUpDown>(page, "acquire" + unit + "NumericUpDown").Value = 0;
                Ui.Field<NumericUpDown>(page, "acquireMinutesNumericUpDown").Value = minutes;
                okEnabled = dialog.OKButton.Enabled;
                Ui.Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");
            Assert.Equal(accepted, okEnabled);
        }

        #region helpers
        private StripChart Open(Edition edition)
        {
            // The form is kept in a field so Dispose can close it.
            form = new StripChartForm(edition);
            form.Show();
            Ui.Pump(100);
            return form.StripChartControl;
        }

        /// <summary>The hardware chosen as a user does it: Edit > DAQ Hardware Settings, AutoFill All, OK.</summary>
        private void SelectHardware()
        {
            OnDialog<MccDaqEditor>(dialog =>
            {
                Ui.Call(dialog, "AutoFillAll_Click", Ui.Field<ListView>(dialog, "daqListView"), null);
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "dAQConfigurationToolStripMenuItem");
            // Cluster 0 holding Ai0 shows the fill and OK reached the chart.
            Assert.Equal("Ai0", Clusters(form.StripChartControl)[0].Beta);
        }

        /// <summary>Action > Start until the chart holds this many scans, then Action > Stop.</summary>
        private void Acquire(StripChart chart, int scans)
        {
            Ui.Click(form, "daqStartToolStripMenuItem");
            Assert.True(Ui.Pump(() => ScanCount(chart) >= scans, 10000), "no data acquired");
            Ui.Click(form, "daqStopToolStripMenuItem");
            Assert.True(Ui.Pump(() => chart.Status == Status.Idle, 5000));
        }

        /// <summary>Edit > Scan Rate/Trigger Settings, Internal page: channel 0 at 100 S/s.</summary>
        private void SetInternalTrigger(Slope slope, float level, int seconds, int count)
        {
            OnDialog<StripChartTriggerConfigEditor>(dialog =>
            {
                TreeView tree = Ui.Field<TreeView>(dialog, "triggerTypeTreeView");
                tree.SelectedNode = tree.Nodes[1];
                StripChartTriggerTypeInternal page = dialog.TriggerTypeInternal;
                Ui.Field<ComboBox>(page, "channelComboBox").SelectedIndex = 0;
                Ui.Field<ComboBox>(page, "triggerSlopeComboBox").SelectedItem = slope;
                Ui.Field<TracerDAQ.NumericTextBox>(page, "triggerLevelTextBox").Text = level.ToString();
                Ui.Field<TracerDAQ.NumericTextBox>(page, "scanRateNumericTextBox").Text = "100";
                Ui.Field<NumericUpDown>(page, "acquireMinutesNumericUpDown").Value = 0;
                Ui.Field<NumericUpDown>(page, "acquireSecondsNumericUpDown").Value = seconds;
                Ui.Field<RadioButton>(page, "numberOfTriggersRadioButton").Checked = true;
                Ui.Field<NumericUpDown>(page, "triggerCountNumericUpDown").Value = count;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "triggerConfigurationToolStripMenuItem");
        }

        /// <summary>
        /// Edit > Alarm Settings: one alarm on channel 0. Its hardware output goes to FirstPortB/Do0
        /// (read back on port A bit 0): the dialog's Output Settings tab is empty in the source, so
        /// the notification is set on the alarm and the output chosen in the chart's auxiliary
        /// hardware dialog, as a saved configuration carries them.
        /// </summary>
        private void SetAlarm(string condition, float level)
        {
            OnDialog<StripChartAlarmSettings>(dialog =>
            {
                Ui.Field<NumericUpDown>(dialog, "m_numberOfAlarmsNumericUpDown").Value = 1;
                DataGridView grid = Ui.Field<DataGridView>(dialog, "m_alarmInputGridView");
                grid.Rows[0].Cells["SourceColumn"].Value = "CHANNEL0";
                grid.Rows[0].Cells["ConditionColumn"].Value = condition;
                grid.Rows[0].Cells["AlarmLevelColumn"].Value = level;
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "alarmConfigurationToolStripMenuItem");
            StripChart chart = form.StripChartControl;
            Assert.Equal(1, chart.AlarmGroup.NumberOfAlarms);
            Assert.Equal(level, chart.AlarmGroup.alarm[0].Level);

            // These are set after the alarm dialog's OK so that dialog cannot overwrite them.
            chart.AlarmGroup.alarm[0].Notification = Notification.VisualAndHardware;
            chart.AlarmGroup.alarm[0].AlarmOutput = 1;
            chart.AlarmGroup.alarm[0].DefaultOutput = 0;
            OnDialog<MccDaqEditor>(dialog =>
            {
                // Row 0 is switched to digital output before AutoFill All so the fill picks a
                // digital line.
                Ui.Field<ListView>(dialog, "selectListView").Items[0].SubItems[1].Text = "Digital Out Only";
                Ui.Call(dialog, "AutoFillAll_Click", Ui.Field<ListView>(dialog, "daqListView"), null);
                Ui.Field<Button>(dialog, "okButton").PerformClick();
            });
            // ShowConfigDialog blocks, so the handler is registered first.
            chart.AuxSettings.ShowConfigDialog(form);
            Assert.Equal("FirstPortB/Do0", ((MccDaqConfig)chart.AuxSettings.Config).ConfigClusters[0].Beta);
        }

        private static Rectangle Display(StripChart chart, string hotspot)
        {
            return Ui.Field<Rectangle>(Ui.Field<object>(chart, "displayRectangles"), hotspot);
        }

        private static Rectangle Menu(StripChart chart, string hotspot)
        {
            return Ui.Field<Rectangle>(Ui.Field<object>(chart, "menuRectangles"), hotspot);
        }

        /// <summary>In the DAQ Hardware Settings: Number Of Channels (Ctrl+N on the rows), once for each count.</summary>
        private void ChangeCount(MccDaqEditor dialog, params int[] counts)
        {
            foreach (int count in counts)
            {
                OnDialog<NumberOfChannelsDlg>(counter =>
                {
                    Ui.Field<NumericUpDown>(counter, "numberOfChannelsNumericUpDown").Value = count;
                    Ui.Field<Button>(counter, "okButton").PerformClick();
                });
                // Ctrl+N opens NumberOfChannelsDlg, which the handler registered above answers.
                Ui.KeyDown(Ui.Field<ListView>(dialog, "daqListView"), Keys.Control | Keys.N);
            }
        }

        private static int PortA()
        {
            ushort value = 0;
            MccDaq.DIn(0, 10, ref value);
            return value;
        }

        private static ConfigCluster[] Clusters(StripChart chart)
        {
            return ((MccDaqConfig)chart.DaqSettings.Config).ConfigClusters;
        }

        private static int ScanCount(StripChart chart)
        {
            return Ui.Field<int>(chart, "scanCount");
        }

        private const string PreferencesKey = @"Software\RentaZa\TracerDAQ\Preferences\StripChart";

        private static void SetPreference(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
                key.SetValue(name, value, value is int ? RegistryValueKind.DWord : RegistryValueKind.String);
        }

        /// <summary>Ui.WhenShown that keeps a failure inside the dialog and closes the dialog.</summary>
        private void OnDialog<T>(Action<T> action) where T : Form
        {
            // The catch keeps an assertion failure from escaping into the message loop that shows
            // the dialog. The error is kept for Dispose to rethrow, and the dialog is closed so
            // the modal call that opened it returns and the test can go on.
            Ui.WhenShown<T>(dialog =>
            {
                try
                {
                    action(dialog);
                }
                catch (Exception e)
                {
                    dialogError = e;
                    dialog.Close();
                }
            });
        }

        /// <summary>Answers every message box with boxAnswer and keeps its text in boxes.</summary>
        private Timer AnswerMessageBoxes()
        {
            return Ui.Watch(delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    // Only a visible MessageBoxForm whose DialogResult is still None is taken, so
                    // each box is counted once even if it stays open across ticks. The return
                    // answers at most one box per tick.
                    if (open.GetType().Name == "MessageBoxForm" && open.Visible && open.DialogResult == DialogResult.None)
                    {
                        // msgbox_text is the box's message text.
                        boxes.Add(Ui.Field<string>(open, "msgbox_text"));
                        open.DialogResult = boxAnswer;
                        return;
                    }
                }
            });
        }
        #endregion
    }
}
