/*
 * Drives the Function Generator window through its menus, dialogs and display hotspots on a
 * simulated board, then checks the results by reading the board's analog inputs back or by reading
 * the generator's pattern, timebase and preferences. The constructor prepares the driver and gives
 * each test fresh preferences in a scratch folder, and Dispose undoes both. Dispose also closes
 * every open window except the main form. Helpers at the end open forms, run the output, read and
 * convert samples, and count level crossings and jumps. The output checks rely on the summary's
 * wiring: input 0 reads output 0 and input 1 reads output 1.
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
    /// The Function Generator's jobs, each run from its form as the main window builds it, on the
    /// simulated board (analog input k reads analog output k % 2).
    /// </summary>
    public class FunctionGeneratorTests : IDisposable
    {
        /// <summary>
        /// Runs before every test, so each one starts with the driver installed and with a newly
        /// emptied scratch folder and registry key.
        /// </summary>
        public FunctionGeneratorTests()
        {
            // Paired with Driver.Restore in Dispose.
            Driver.Install();
            UsePreferences();
        }

        /// <summary>
        /// Runs after every test, whether or not it passed, so no window, value watcher or driver
        /// state leaks into the next test.
        /// </summary>
        public void Dispose()
        {
            Ui.Unwatch();
            // The list is copied first because closing a form removes it from
            // Application.OpenForms, and changing that collection while looping over it would
            // throw.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                if (!(open is mainForm))
                    open.Close();
            Driver.Restore();
        }

        [Fact]
        public void DaqHardwareSettingsListTheBoardsAnalogOutputs()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            List<string> channels = null;
            // The callback reads the channel combo while the DAQ dialog is still open; the
            // returned rows are the hardware lines the form shows afterwards.
            List<string> rows = Ui.ConfigureDaq(form, dialog => channels = Items(dialog, "betaSelectionList"));

            Assert.Equal(new[] { "Ao0", "Ao1" }, channels);
            Assert.Single(rows);
            // The pattern is a regular expression, so the pipes and the plus sign are escaped to
            // match literally.
            Assert.Matches("SIM-DAQ\\|Ao0\\|-10 to \\+10 V", rows[0]);
            ConfigCluster cluster = ((MccDaqConfig)Generator(form).DaqSettings.Config).ConfigClusters[0];
            Assert.Equal("Ao0", cluster.Beta);
            Assert.Equal("V", Generator(form).ChannelGroup.GetChannel(0).Units);
        }

        /// <summary>
        /// 2 V amplitude on a 1 V level gives peaks near 3 V and -1 V and a mean of 1 V. 1000
        /// samples at 1000 S/s cover one second, which is five cycles of 5 Hz, so the trace crosses
        /// 1 V about ten times.
        /// </summary>
        [Fact]
        public void StartOutputsTheSineThatWasSetAndStopReturnsToZero()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            fg.Timebase = new Timebase(5, new Sweep(SweepMode.Off, 1, 10, 1));
            fg.ChannelGroup.GetChannel(0).Pattern.Amplitude = 2;
            fg.ChannelGroup.GetChannel(0).Pattern.DCLevel = 1;

            Ui.Click(form, "startToolStripMenuItem");
            Assert.True(Ui.Pump(() => fg.Status == Status.Running, 5000), "running");
            // While the output runs, Start is greyed out, and it is enabled again after Stop.
            Assert.False(Ui.Item(form, "startToolStripMenuItem").Enabled);
            double[] volts = ReadAi(0, 1000, 1000);
            Ui.Click(form, "stopToolStripMenuItem");

            Assert.InRange(volts.Max(), 2.9, 3.1);
            Assert.InRange(volts.Min(), -1.1, -0.9);
            Assert.InRange(volts.Average(), 0.9, 1.1);
            Assert.InRange(Crossings(volts, 1.0), 9, 11);
            // Polls single readings until output 0 settles within 10 mV of zero.
            Assert.True(Ui.Pump(() => Math.Abs(Ai(0)) < 0.01, 3000), "0 V after Stop");
            Assert.True(Ui.Item(form, "startToolStripMenuItem").Enabled);
        }

        /// <summary>
        /// Saves eight slots with amplitudes 1 to 8, declines to overwrite slot 0, then loads the
        /// slots back in reverse order. Each load must return that slot's own amplitude, and slot 0
        /// must still hold 1, which shows the "No" answer kept the first save.
        /// </summary>
        [Fact]
        public void UserSlotsSaveAndLoadTheirOwnConfiguration()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Pattern pattern = Generator(form).ChannelGroup.GetChannel(0).Pattern;
            // Hovering opens the Load submenu, so its items are in their real state; the scratch
            // Config folder is still empty, so User3 has nothing to load.
            Ui.Hover(form, "loadConfigurationToolStripMenuItem");
            Assert.False(Ui.Item(form, "user3ToolStripMenuItem_Load").Enabled);
            for (int i = 0; i < 8; i++)
            {
                pattern.Amplitude = i + 1;
                Ui.Click(form, "user" + i + "ToolStripMenuItem_Save");
                Assert.Equal("Function Generator - User" + i + " configuration", form.Text);
            }
            string question = null;
            // Declines the overwrite prompt and keeps its text, so the second save of User0 leaves
            // amplitude 1 in the slot.
            Ui.AnswerMessageBox("No", text => question = text);
            pattern.Amplitude = 9;
            Ui.Click(form, "user0ToolStripMenuItem_Save");
            Assert.Contains("already exists", question);

            Ui.Hover(form, "loadConfigurationToolStripMenuItem");
            for (int i = 7; i >= 0; i--)
            {
                Assert.True(Ui.Item(form, "user" + i + "ToolStripMenuItem_Load").Enabled);
                Ui.Click(form, "user" + i + "ToolStripMenuItem_Load");
                Assert.Equal(i + 1, Generator(form).ChannelGroup.GetChannel(0).Pattern.Amplitude);
                Assert.Equal("Function Generator - User" + i + " configuration", form.Text);
            }
        }

        /// <summary>
        /// Saves amplitude 2.5 and 7 Hz through the save dialog, changes both, and loads the same
        /// file back through the open dialog. Both values must return, and the title must name the
        /// file.
        /// </summary>
        [Fact]
        public void NamedConfigurationSavesAndLoadsThroughTheFileDialogs()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            string file = Path.Combine(Scratch, "bench.fgc");
            fg.ChannelGroup.GetChannel(0).Pattern.Amplitude = 2.5f;
            fg.Timebase = new Timebase(7, new Sweep(SweepMode.Off, 1, 10, 1));
            // Arms the next file dialog with this path; the same is done again before the load
            // because each answer is armed for one dialog.
            Ui.AnswerFileDialog(file);
            Ui.Click(form, "namedConfigurationToolStripMenuItem");
            Assert.True(File.Exists(file));
            Assert.EndsWith("bench.fgc configuration", form.Text);

            fg.ChannelGroup.GetChannel(0).Pattern.Amplitude = 1;
            fg.Timebase = new Timebase(3, new Sweep(SweepMode.Off, 1, 10, 1));
            Ui.AnswerFileDialog(file);
            Ui.Click(form, "namedConfigurationToolStripMenuItem1");
            Assert.Equal(2.5f, fg.ChannelGroup.GetChannel(0).Pattern.Amplitude);
            Assert.Equal(7f, fg.Timebase.Frequency);
        }

        /// <summary>
        /// UsePreferences sets LoadLastConfig to 1, so the second form reads back the Last.fgc that
        /// the first one wrote while closing.
        /// </summary>
        [Fact]
        public void ClosingWritesLastFgcAndTheNextOpeningRecallsIt()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Generator(form).ChannelGroup.GetChannel(0).Pattern.Amplitude = 3.5f;
            form.Close();
            Assert.True(File.Exists(Path.Combine(Scratch, "Config", "Last.fgc")));

            form = Open(Edition.Standard);
            Assert.Equal(3.5f, Generator(form).ChannelGroup.GetChannel(0).Pattern.Amplitude);
            Assert.Equal("Function Generator - Last.fgc configuration", form.Text);
        }

        [Fact]
        public void PreferencesMoveTheConfigurationFolderAndTurnToolTipsOff()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            string other = Path.Combine(Scratch, "Other");
            // The handler is armed before the menu click, so it runs while the modal preferences
            // dialog is open, edits three settings and confirms with OK.
            Ui.WhenShown<FunctionGeneratorPreferences>(dialog =>
            {
                Ui.Find<TextBox>(dialog, "configurationFilePathTextBox").Text = other;
                Ui.Find<CheckBox>(dialog, "showToolTipsCheckBox").Checked = false;
                Ui.Find<CheckBox>(dialog, "loadLastConfigCheckBox").Checked = false;
                Ui.Find<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "preferencesToolStripMenuItem");

            Assert.True(Directory.Exists(other));
            // The new values must reach the same HKCU key that UsePreferences seeds, with both
            // flags stored as 0.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
            {
                Assert.Equal(other, key.GetValue("ConfigPath"));
                Assert.Equal(0, Convert.ToInt32(key.GetValue("LoadLastConfig")));
                Assert.Equal(0, Convert.ToInt32(key.GetValue("ShowToolTips")));
            }
            Assert.False(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
            Assert.False(((MccDaqConfig)Generator(form).DaqSettings.Config).editor.showApplicationToolTips);
            // A save after the change must land in the new folder, not in the scratch Config
            // folder.
            Ui.Click(form, "user2ToolStripMenuItem_Save");
            Assert.True(File.Exists(Path.Combine(other, "User2.fgc")));
        }

        [Fact]
        public void PreferencesRefuseAFolderThatCannotBeCreated()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            string config = Generator(form).ConfigFolder;
            // An ordinary file named "file" sits where a folder is needed, so a folder cannot be
            // created at "file/Config". The dialog must refuse it and leave the generator's
            // configuration folder unchanged.
            File.WriteAllText(Path.Combine(Scratch, "file"), "");
            string bad = Path.Combine(Scratch, "file", "Config");
            string message = Ui.PreferencesRefuse<FunctionGeneratorPreferences>(form, "configurationFilePathTextBox", bad);

            Assert.Contains("could not be created", message);
            Assert.Equal(config, Generator(form).ConfigFolder);
        }

        [Fact]
        public void ToolTipsMenuTurnsTheDaqSettingsToolTipsOffAndOn()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Ui.ConfigureDaq(form);
            Assert.True(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
            // Checks the DAQ settings' tooltip flag, which the menu item has to keep in step with
            // its own check mark through two toggles.
            Assert.True(Ui.DaqSettingsToolTips(form));
            Ui.Click(form, "toolTipsToolStripMenuItem");
            Assert.False(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
            Assert.False(Ui.DaqSettingsToolTips(form));
            Ui.Click(form, "toolTipsToolStripMenuItem");
            Assert.True(Ui.DaqSettingsToolTips(form));
        }

        [Fact]
        public void HelpAboutAndTheProLinkOpenWhatTheyName()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            // Mono's help runs MONO_HELP_VIEWER on <file>::<page>; here a script that notes it.
            string helpShown = Path.Combine(Scratch, "help-shown");
            // Points the help viewer at a script that writes the arguments it receives into
            // help-shown, so the test can read which file and page were asked for.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Script("viewer", "echo \"$@\" > '" + helpShown + "'"));
            try
            {
                Ui.Click(form, "helpTopicsToolStripMenuItem");
            }
            finally
            {
                // Cleared in finally so the variable does not reach later tests even when the
                // click throws.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
            }
            // The viewer runs as a separate process, so the test waits up to five seconds for its
            // file to appear.
            Assert.True(Ui.Pump(() => File.Exists(helpShown), 5000), "help shown");
            Assert.Contains("tracerdaqhelp.chm::/3-Function_Generator/FG_Intro.htm", File.ReadAllText(helpShown));

            string about = null;
            // Joins every label on the About box so the company name can be found on any of them.
            Ui.WhenShown<AboutForm>(dialog =>
            {
                about = string.Join("\n", dialog.Controls.OfType<Label>().Select(l => l.Text));
                dialog.Close();
            });
            Ui.Click(form, "aboutToolStripMenuItem");
            Assert.Contains("RentaZa Corporation", about);

            // The link opens <website>/TracerDAQPro: here a script that notes it.
            string proShown = Path.Combine(Scratch, "pro-shown");
            string website = ULPropsInfo.website;
            // Points the static website at the scratch bin folder, so the link opens the script
            // named TracerDAQPro, which creates pro-shown.
            ULPropsInfo.website = Path.GetDirectoryName(Script("TracerDAQPro", "touch '" + proShown + "'"));
            try
            {
                Ui.WhenShown<FunctionGeneratorChannelConfigEditor>(dialog =>
                {
                    // The link sits on a tab page that is not selected at first, so its tab is
                    // brought forward before its visibility is checked and it is clicked.
                    LinkLabel link = ShowTabOf(Ui.Find<LinkLabel>(dialog, "proLinkLabel"));
                    Assert.True(link.Visible);
                    Ui.Call(link, "OnClick", EventArgs.Empty);
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");
                Assert.True(Ui.Pump(() => File.Exists(proShown), 5000), "Pro page shown");
            }
            finally
            {
                // Restored in finally because the field is static and every later test would see
                // the scratch path.
                ULPropsInfo.website = website;
            }
        }

        /// <summary>
        /// The first form saves amplitude 4 and Rainbow into Last.fgc when it closes. The second
        /// form changes them to 1 and NavyBlue, then New runs. With LoadLastConfig on, New must
        /// bring back 4 and Rainbow; with it off, amplitude reads 1 and the scheme becomes DeepSea.
        /// In both cases the DAQ settings dialog must be offered.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NewRecallsLastFgcOrTheDefaultColoursAndOffersTheDaqSettings(bool loadLast)
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Generator(form).ChannelGroup.GetChannel(0).Pattern.Amplitude = 4;
            Generator(form).ColorScheme = ColorScheme.Rainbow;
            form.Close();
            // Written after the first form closes and before the second opens, so only New is
            // affected by the flag.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
                key.SetValue("LoadLastConfig", loadLast ? 1 : 0, RegistryValueKind.DWord);
            form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            fg.ChannelGroup.GetChannel(0).Pattern.Amplitude = 1;
            fg.ColorScheme = ColorScheme.NavyBlue;

            bool offered = false;
            Ui.WhenShown<MccDaqEditor>(dialog => { offered = true; Ui.Find<Button>(dialog, "cancelButton").PerformClick(); });
            Ui.Click(form, "NewToolStripMenuItem");

            Assert.True(offered, "DAQ settings offered");
            Assert.Equal(loadLast ? 4 : 1, fg.ChannelGroup.GetChannel(0).Pattern.Amplitude);
            Assert.Equal(loadLast ? ColorScheme.Rainbow : ColorScheme.DeepSea, fg.ColorScheme);
        }

        /// <summary>
        /// A 25 % square of 2 V on 0.5 V swings between 2.5 V and -1.5 V and stays above 0.5 V for
        /// about a quarter of the samples. 1000 samples at 2000 S/s cover half a second, which is
        /// ten cycles of 20 Hz, so the trace crosses 0.5 V about twenty times.
        /// </summary>
        [Fact]
        public void ChannelSettingsSetTheWaveformThatIsOutput()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            Ui.WhenShown<FunctionGeneratorChannelConfigEditor>(dialog =>
            {
                Ui.Find<ComboBox>(dialog, "patternTypeComboBox").SelectedItem = PatternType.Square;
                Ui.Find<NumericUpDown>(dialog, "amplitudeNumericUpDown").Value = 2;
                Ui.Find<NumericUpDown>(dialog, "dcLevelNumericUpDown").Value = 0.5m;
                Ui.Find<NumericUpDown>(dialog, "dutyCycleNumericUpDown").Value = 25;
                Ui.Find<NumericUpDown>(dialog, "frequencyNumericUpDown").Value = 20;
                Ui.Find<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "channelConfigurationToolStripMenuItem");

            double[] volts = Output(form, 0, 1000, 2000);
            Assert.InRange(volts.Max(), 2.4, 2.6);
            Assert.InRange(volts.Min(), -1.6, -1.4);
            Assert.InRange(volts.Count(v => v > 0.5) / (double)volts.Length, 0.22, 0.28);
            Assert.InRange(Crossings(volts, 0.5), 19, 21);
        }

        /// <summary>
        /// Sets a 90° phase on the second channel, then switches to the second tab before OK. The
        /// phase must survive the tab change and reach channel 1.
        /// </summary>
        [Fact]
        public void ChannelSettingsKeepTheSecondChannelsPhaseAcrossTheTimebaseTab()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            Ui.ConfigureDaq(form);
            Ui.WhenShown<FunctionGeneratorChannelConfigEditor>(dialog =>
            {
                Ui.Find<NumericUpDown>(dialog, "numberOfChannelsNumericUpDown").Value = 2;
                ListBox channels = Ui.Find<ListBox>(dialog, "channelListBox");
                // Clears the selection before choosing channel 1, so the phase is set on that
                // channel alone.
                channels.ClearSelected();
                channels.SelectedIndex = 1;
                Ui.Find<NumericUpDown>(dialog, "phaseNumericUpDown").Value = 90;
                Ui.Find<TabControl>(dialog, "tabControl1").SelectedIndex = 1;
                Ui.Find<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "channelConfigurationToolStripMenuItem");

            Assert.Equal(90, Generator(form).ChannelGroup.GetChannel(1).Pattern.Phase);
        }

        /// <summary>
        /// In the Standard edition, the pattern, phase, duty, rate, gate and sweep controls are
        /// disabled and only Sine is selected; amplitude stays editable and the Pro link is shown.
        /// </summary>
        [Fact]
        public void StandardChannelSettingsOfferSineOnlyAndShowTheProLink()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Ui.WhenShown<FunctionGeneratorChannelConfigEditor>(dialog =>
            {
                ComboBox pattern = Ui.Find<ComboBox>(dialog, "patternTypeComboBox");
                Assert.Equal(PatternType.Sine, pattern.SelectedItem);
                foreach (string name in new[] { "patternTypeComboBox", "phaseNumericUpDown", "dutyCycleNumericUpDown",
                    "rateMultiplierComboBox", "gateRatioNumericUpDown", "enableSweepCheckBox" })
                    Assert.False(Ui.Find<Control>(dialog, name).Enabled, name);
                Assert.True(Ui.Find<Control>(dialog, "amplitudeNumericUpDown").Enabled);
                Assert.True(ShowTabOf(Ui.Find<LinkLabel>(dialog, "proLinkLabel")).Visible);
                Ui.Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "channelConfigurationToolStripMenuItem");
        }

        /// <summary>
        /// Loads two columns of eight rows from a CSV. The first column alternates 1 V and -1 V in
        /// blocks of four; the second column has the same value on every row. Two columns exceed
        /// the single channel, and the prompt is answered Yes, so the channel count becomes two and
        /// both channels become Arbitrary.
        /// </summary>
        [Fact]
        public void OpenLoadsAnArbitraryWaveformPerChannelFromACsvFile()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            string csv = Path.Combine(Scratch, "Data", "wave.csv");
            File.WriteAllLines(csv, new[] { "1,2", "1,2", "1,2", "1,2", "-1,2", "-1,2", "-1,2", "-1,2" });
            string question = null;
            // The handlers are armed in the order the dialogs appear: the waveform dialog, then
            // the channel-count prompt, then the DAQ settings, which are auto-filled so Start can
            // run afterwards.
            Ui.WhenShown<ArbitraryWave>(dialog => LoadColumns(dialog, csv));
            Ui.AnswerMessageBox("Yes", text => question = text);
            Ui.WhenShown<MccDaqEditor>(dialog => Ui.AutoFill(dialog));
            Ui.Click(form, "openToolStripMenuItem");

            Assert.Contains("exceeds the number of channels", question);
            Assert.Equal(2, fg.ChannelGroup.NumberOfChannels);
            Assert.Equal(PatternType.Arbitrary, fg.ChannelGroup.GetChannel(0).Pattern.PatternType);
            Assert.Equal(PatternType.Arbitrary, fg.ChannelGroup.GetChannel(1).Pattern.PatternType);
            fg.Timebase = new Timebase(5, new Sweep(SweepMode.Off, 1, 10, 1));
            Ui.Click(form, "startToolStripMenuItem");
            Assert.True(Ui.Pump(() => fg.Status == Status.Running, 5000), "running");
            // Channel 0 swings between about 1 V and -1 V, and channel 1 stays near 1 V with no
            // swing; both are read while a single Start runs.
            double[] ch0 = ReadAi(0, 500, 1000), ch1 = ReadAi(1, 100, 1000);
            Ui.Click(form, "stopToolStripMenuItem");
            Assert.InRange(ch0.Max(), 0.95, 1.05);
            Assert.InRange(ch0.Min(), -1.05, -0.95);
            Assert.InRange(ch1.Min(), 0.95, 1.05);
            Assert.InRange(ch1.Max(), 0.95, 1.05);
        }

        /// <summary>
        /// In the Standard edition, the waveform dialog's source, browse and list controls are
        /// disabled. Cancel must leave channel 0 as a Sine.
        /// </summary>
        [Fact]
        public void StandardOpenShowsTheArbitraryWaveformDialogLocked()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            Ui.WhenShown<ArbitraryWave>(dialog =>
            {
                foreach (string name in new[] { "sourceTextBox", "browseButton", "availableListView", "addAllButton", "selectedListView" })
                    Assert.False(Ui.Find<Control>(dialog, name).Enabled, name);
                Assert.True(Ui.Find<LinkLabel>(dialog, "proLinkLabel").Visible);
                Ui.Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "openToolStripMenuItem");
            Assert.Equal(PatternType.Sine, Generator(form).ChannelGroup.GetChannel(0).Pattern.PatternType);
        }

        /// <summary>
        /// OK must apply the colour scheme and the hotspot flag; a second visit that changes both
        /// and then cancels must leave them as the first OK set them.
        /// </summary>
        [Fact]
        public void DisplaySettingsChangeTheDisplayAndCancelPutsItBack()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            Ui.WhenShown<FunctionGeneratorDisplayConfigEditor>(dialog =>
            {
                Ui.Find<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.Rainbow;
                Ui.Find<CheckBox>(dialog, "enableHotspotCheckBox").Checked = false;
                Ui.Find<Button>(dialog, "okButton").PerformClick();
            });
            Ui.Click(form, "displayConfigurationToolStripMenuItem");
            Assert.Equal(ColorScheme.Rainbow, fg.ColorScheme);
            Assert.False(fg.HotspotEnabled);

            Ui.WhenShown<FunctionGeneratorDisplayConfigEditor>(dialog =>
            {
                Ui.Find<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.NavyBlue;
                Ui.Find<CheckBox>(dialog, "enableHotspotCheckBox").Checked = true;
                Ui.Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "displayConfigurationToolStripMenuItem");
            Assert.Equal(ColorScheme.Rainbow, fg.ColorScheme);
            Assert.False(fg.HotspotEnabled);
        }

        /// <summary>
        /// Each step acts on the display: typing 3 into the amplitude box and pressing Enter,
        /// clicking the DC level up arrow once, clicking Run, and pressing Pause. 400 samples at
        /// 2000 S/s span two cycles of 10 Hz, enough to see both peaks at 3 V around the stepped
        /// level.
        /// </summary>
        [Fact]
        public void DisplayControlsTakeATypedValueStepAValueAndRunTheOutput()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            fg.Timebase = new Timebase(10, new Sweep(SweepMode.Off, 1, 10, 1));
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;
            TextBox editor = Ui.Find<TextBox>(fg, "valueEditor");

            Ui.ClickAt(fg, pattern.AmplitudeEditRect);
            Assert.True(editor.Visible, "value editor shown");
            editor.Text = "3";
            // Calls the protected key handler directly with a carriage return, which commits the
            // typed value and hides the editor.
            Ui.Call(editor, "OnKeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal(3f, pattern.Amplitude);
            Assert.False(editor.Visible);

            Ui.ClickAt(fg, pattern.dcLevelUpArrowHotspotRect);
            float dcLevel = pattern.DCLevel;
            // One step up from the level must be positive and at most 1 V; the exact step is not
            // pinned down, so the expected peaks are built from the value actually read.
            Assert.InRange(dcLevel, 0.001f, 1f);

            // Reads the private rectangle set by reflection to find where the display's Run button
            // is drawn.
            Controller.DisplayRectangles buttons = Ui.Field<Controller.DisplayRectangles>(fg, "displayRectangles");
            Ui.ClickAt(fg, buttons.daqRun);
            Assert.True(Ui.Pump(() => fg.Status == Status.Running, 5000), "running");
            double[] volts = ReadAi(0, 400, 2000);
            Control display = fg.Controls.OfType<InstrumentPanel>().First();
            // 0x100 is the Win32 WM_KEYDOWN message; Pause, which is Break, must stop the output.
            Ui.KeyMessage(display, 0x100, Keys.Pause);
            Assert.True(Ui.Pump(() => fg.Status == Status.Idle, 5000), "Break stops the output");
            Assert.InRange(volts.Max(), dcLevel + 2.9, dcLevel + 3.1);
            Assert.InRange(volts.Min(), dcLevel - 3.1, dcLevel - 2.9);
        }

        /// <summary>
        /// One step up from the default Sine gives Triangle, and one step up from Off gives Linear;
        /// a duty cycle of 30 typed into the box is accepted.
        /// </summary>
        [Fact]
        public void ProDisplayControlsStepThePatternAndSweepAndTakeATypedDutyCycle()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;

            Ui.ClickAt(fg, pattern.patternUpArrowHotspotRect);
            Assert.Equal(PatternType.Triangle, pattern.PatternType);
            Ui.ClickAt(fg, pattern.dutyCycleEditRect);
            TextBox editor = Ui.Find<TextBox>(fg, "valueEditor");
            editor.Text = "30";
            Ui.Call(editor, "OnKeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal(30f, pattern.DutyCycle);
            Ui.ClickAt(fg, fg.Timebase.Sweep.sweepModeUpArrowHotspotRect);
            Assert.Equal(SweepMode.Linear, fg.Timebase.Sweep.SweepMode);
        }

        /// <summary>
        /// Records where the Pro-only up arrows sit on a Professional display, then clicks the same
        /// spots on a Standard display. This relies on both editions drawing those rows in the same
        /// places. Every value must stay at its default: Sine, 0°, 50 %, X1, 100, sweep off, 1 Hz.
        /// </summary>
        [Fact]
        public void StandardDisplayIgnoresClicksWhereTheProRowsAre()
        {
            FunctionGeneratorForm pro = Open(Edition.Professional);
            Pattern proPattern = Generator(pro).ChannelGroup.GetChannel(0).Pattern;
            Rectangle[] proRows = { proPattern.patternUpArrowHotspotRect, proPattern.phaseUpArrowHotspotRect,
                proPattern.dutyCycleUpArrowHotspotRect, proPattern.multiplierUpArrowHotspotRect,
                proPattern.gateRatioUpArrowHotspotRect, Generator(pro).Timebase.Sweep.sweepModeUpArrowHotspotRect,
                Generator(pro).Timebase.Sweep.baseFrequencyUpArrowHotspotRect };
            pro.Close();

            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            foreach (Rectangle row in proRows)
                Ui.ClickAt(fg, row);
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;
            Assert.Equal(PatternType.Sine, pattern.PatternType);
            Assert.Equal(0f, pattern.Phase);
            Assert.Equal(50f, pattern.DutyCycle);
            Assert.Equal(Multiplier.X1, pattern.RateMultiplier);
            Assert.Equal(100f, pattern.GateRatio);
            Assert.Equal(SweepMode.Off, fg.Timebase.Sweep.SweepMode);
            Assert.Equal(1f, fg.Timebase.Frequency);
        }

        [Fact]
        public void StartWithInvalidDaqSettingsSaysSoAndOpensThem()
        {
            FunctionGeneratorForm form = Open(Edition.Standard);
            FunctionGenerator fg = Generator(form);
            string message = null, status = null;
            bool offered = false;
            // The status text is read inside the callback, that is, while the message box is still
            // up.
            Ui.AnswerMessageBox("OK", text =>
            {
                message = text;
                status = Ui.StatusText(form);
            });
            // The DAQ dialog that follows the message is auto-filled, so the same Start goes on to
            // run, and a 2 V peak-to-peak output is read afterwards.
            Ui.WhenShown<MccDaqEditor>(dialog => { offered = true; Ui.AutoFill(dialog); });
            Ui.Click(form, "startToolStripMenuItem");
            Assert.True(Ui.Pump(() => offered, 5000), "DAQ settings offered");
            Assert.Contains("invalid entries", message);
            Assert.Contains("before running the Function Generator", message);
            Assert.Equal("DAQ settings are invalid", status);

            double[] volts = Output(form, 0, 1000, 1000);
            Assert.InRange(volts.Max() - volts.Min(), 1.9, 2.1);
        }

        [Fact]
        public void ArbitraryFileWithoutNumbersIsRefusedAndTheDialogStaysOpen()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            string csv = Path.Combine(Scratch, "Data", "words.csv");
            File.WriteAllLines(csv, new[] { "time,volts", "start,high", "end,low" });
            string warning = null;
            bool stayedOpen = false;
            Ui.WhenShown<ArbitraryWave>(dialog =>
            {
                // Passes false so that the message box answer can be armed before OK is clicked
                // here, rather than inside LoadColumns.
                LoadColumns(dialog, csv, false);
                Ui.AnswerMessageBox("OK", text => warning = text);
                Ui.Find<Button>(dialog, "okButton").PerformClick();
                stayedOpen = dialog.Visible;
                Ui.Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Ui.Click(form, "openToolStripMenuItem");

            Assert.Contains("at line 1 that cannot be converted to a numeric value", warning);
            Assert.True(stayedOpen, "dialog stayed open");
            Assert.Equal(PatternType.Sine, Generator(form).ChannelGroup.GetChannel(0).Pattern.PatternType);
        }

        /// <summary>
        /// Amplitude 15 is held to 10 V and level -15 V to -10 V, the limits of the ±10 V outputs.
        /// </summary>
        [Fact]
        public void AmplitudeLevelAndFrequencyAreHeldToWhatTheBoardCanOutput()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;
            pattern.Amplitude = 15;
            pattern.DCLevel = -15;
            Assert.Equal(10f, pattern.Amplitude);
            Assert.Equal(-10f, pattern.DCLevel);

            // 10 kS/s on the board's outputs: a sine needs 100 samples a cycle, a 50 % square 4.
            fg.Timebase = new Timebase(5000, new Sweep(SweepMode.Off, 1, 10, 1));
            // 10 000 S/s ÷ 100 samples a cycle = 100 Hz, the most a sine may have.
            Assert.Equal(100f, fg.Timebase.Frequency);
            pattern.PatternType = PatternType.Square;
            fg.Timebase = new Timebase(5000, new Sweep(SweepMode.Off, 1, 10, 1));
            // 10 000 ÷ 4 = 2500 Hz for a 50 % square. Narrowing the duty cycle to 25 % lowers the
            // limit again, to 100 Hz, without a new timebase being set.
            Assert.Equal(2500f, fg.Timebase.Frequency);
            pattern.DutyCycle = 25;
            Assert.Equal(100f, fg.Timebase.Frequency);
        }

        /// <summary>
        /// Each pattern, 2 V amplitude on 0.5 V at 10 Hz, read back for half a second: its extremes,
        /// the share of samples above 1.5 V, and the number of jumps of more than 1.8 V.
        /// </summary>
        [Theory]
        [InlineData(PatternType.Flat, 0.5, 0.5, 0.0, 0)]
        [InlineData(PatternType.Square, 2.5, -1.5, 0.5, 10)]
        [InlineData(PatternType.Pulse, 2.5, 0.5, 0.5, 10)]
        [InlineData(PatternType.Sine, 2.5, -1.5, 0.333, 0)]
        [InlineData(PatternType.Triangle, 2.5, -1.5, 0.25, 0)]
        [InlineData(PatternType.Ramp, 2.5, -1.5, 0.25, 5)]
        public void EachPatternTypeIsOutputWithItsShape(PatternType type, double max, double min, double high, int jumps)
        {
            // For the given values, 500 samples at 1000 S/s cover five cycles of 10 Hz. Square and
            // Pulse make two 4 V or 2 V edges a cycle, so about ten jumps; Ramp falls once a
            // cycle, so five. Above 1.5 V is the top half of the swing: one third of a sine cycle,
            // a quarter of a triangle or ramp, and half of a 50 % square. Flat stays at 0.5 V.
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            fg.Timebase = new Timebase(10, new Sweep(SweepMode.Off, 1, 10, 1));
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;
            pattern.PatternType = type;
            pattern.Amplitude = 2;
            pattern.DCLevel = 0.5f;

            double[] volts = Output(form, 0, 500, 1000);
            Assert.InRange(volts.Max(), max - 0.1, max + 0.1);
            Assert.InRange(volts.Min(), min - 0.1, min + 0.1);
            Assert.InRange(volts.Count(v => v > 1.5) / (double)volts.Length, high - 0.05, high + 0.05);
            // Each count may be one off, since the window can start or end in the middle of an
            // edge.
            Assert.InRange(Jumps(volts, 1.8), jumps - 1, jumps + 1);
        }

        /// <summary>
        /// Random output must stay inside 0.5 ± 2 V and average near 0.5 V. It must reach within
        /// 0.5 V of both bounds and have many jumps of more than 1.8 V, which a periodic 10 Hz
        /// shape could not produce.
        /// </summary>
        [Fact]
        public void RandomPatternStaysWithinItsAmplitudeWithoutAPeriod()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            Pattern pattern = fg.ChannelGroup.GetChannel(0).Pattern;
            pattern.PatternType = PatternType.Random;
            pattern.Amplitude = 2;
            pattern.DCLevel = 0.5f;

            double[] volts = Output(form, 0, 500, 1000);
            Assert.InRange(volts.Max(), 2.0, 2.55);
            Assert.InRange(volts.Min(), -1.55, -1.0);
            Assert.InRange(volts.Average(), 0.3, 0.7);
            Assert.InRange(Jumps(volts, 1.8), 100, 250);
        }

        [Fact]
        public void LinearSweepRaisesTheFrequencyOverTheSweepTime()
        {
            FunctionGeneratorForm form = Open(Edition.Professional);
            FunctionGenerator fg = Generator(form);
            Ui.ConfigureDaq(form);
            fg.Timebase = new Timebase(10, new Sweep(SweepMode.Linear, 5, 40, 1));

            // 4000 samples at 2000 S/s cover two seconds.
            double[] volts = Output(form, 0, 4000, 2000);
            List<double> hertz = new List<double>();
            // Each 200-sample window is 0.1 s. Two crossings of 0 V make a cycle, so for example 8
            // crossings ÷ 2 ÷ 0.1 = 40 Hz. A partial window at the end is skipped.
            for (int window = 0; window + 200 <= volts.Length; window += 200)
                hertz.Add(Crossings(volts.Skip(window).Take(200).ToArray(), 0) / 2.0 / 0.1);
            Assert.InRange(hertz.Min(), 0, 10);
            Assert.InRange(hertz.Max(), 25, 45);
        }

        #region helpers

        /// <summary>
        /// Sits under the test binaries' folder; UsePreferences deletes and rebuilds it for every
        /// test.
        /// </summary>
        private static readonly string Scratch = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fg-scratch");
        /// <summary>
        /// Under HKEY_CURRENT_USER; seeded by UsePreferences and read back by the preference tests.
        /// </summary>
        private const string PreferencesKey = @"Software\RentaZa\TracerDAQ\Preferences\FunctionGenerator";

        /// <summary>
        /// Points the Function Generator's preferences at an empty folder of this test run, so the
        /// tests neither read nor overwrite the user's configurations; the dialogs' snapshots go
        /// there too (TEMP).
        /// </summary>
        private void UsePreferences()
        {
            // Deletes the whole scratch tree first, so configurations, CSV files and scripts from
            // an earlier test cannot be found by the next.
            string configPath = Path.Combine(Scratch, "Config");
            if (Directory.Exists(Scratch))
                Directory.Delete(Scratch, true);
            Directory.CreateDirectory(Path.Combine(Scratch, "Data"));
            Directory.CreateDirectory(configPath);
            Environment.SetEnvironmentVariable("TEMP", Scratch);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
            {
                key.SetValue("ConfigPath", configPath);
                key.SetValue("ArbitraryWaveformPath", Path.Combine(Scratch, "Data"));
                // Load-last-configuration and tooltips both start switched on; the tests that need
                // them off change them themselves.
                key.SetValue("LoadLastConfig", 1, RegistryValueKind.DWord);
                key.SetValue("ShowToolTips", 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>Opens the form as the main window does.</summary>
        private static FunctionGeneratorForm Open(Edition edition)
        {
            // The form is shown without a modal loop; its pending messages get a chance to run
            // before the test uses it.
            FunctionGeneratorForm form = new FunctionGeneratorForm(edition);
            form.Show();
            Ui.Pump(100);
            return form;
        }

        private static FunctionGenerator Generator(Form form)
        {
            // Each test takes the first FunctionGenerator control placed directly on the form.
            return form.Controls.OfType<FunctionGenerator>().First();
        }

        /// <summary>Writes an executable shell script into the scratch folder.</summary>
        private static string Script(string name, string body)
        {
            string dir = Path.Combine(Scratch, "bin");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            // Runs with /bin/sh and needs the chmod command, so the helper works only on a
            // Unix-like host.
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // Waits for chmod to finish, so the script can run as soon as it is returned.
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        /// <summary>Brings the tab page that holds the control to the front, as a click on its tab does.</summary>
        private static T ShowTabOf<T>(T control) where T : Control
        {
            // Walks up the parents to the nearest TabPage. The control must sit inside one, or the
            // walk reaches a null parent and throws.
            Control page = control;
            while (!(page is TabPage))
                page = page.Parent;
            ((TabControl)page.Parent).SelectedTab = (TabPage)page;
            return control;
        }

        private static List<string> Items(Control parent, string comboName)
        {
            // Returns each item's ToString text in list order.
            return Ui.Find<ComboBox>(parent, comboName).Items.Cast<object>().Select(o => o.ToString()).ToList();
        }

        /// <summary>Starts the output from the Action menu, samples an analog input, stops.</summary>
        private static double[] Output(FunctionGeneratorForm form, int channel, int count, int rate)
        {
            FunctionGenerator fg = Generator(form);
            Ui.Click(form, "startToolStripMenuItem");
            Assert.True(Ui.Pump(() => fg.Status == Status.Running, 5000), "running");
            // Stop is always clicked in finally, even when the read fails. The finally block also
            // asserts that the status returns to Idle, so the next step starts with the output
            // stopped.
            try
            {
                return ReadAi(channel, count, rate);
            }
            finally
            {
                Ui.Click(form, "stopToolStripMenuItem");
                Assert.True(Ui.Pump(() => fg.Status == Status.Idle, 5000), "idle");
            }
        }

        /// <summary>In the arbitrary waveform dialog: Browse to the file, accept the preview, Add All, OK.</summary>
        private static void LoadColumns(ArbitraryWave dialog, string file, bool ok = true)
        {
            // The file answer and the preview handler are armed before Browse is clicked, because
            // Browse opens both dialogs in turn.
            Ui.AnswerFileDialog(file);
            Ui.WhenShown<FilePreviewForm>(preview => Ui.Find<Button>(preview, "okButton").PerformClick());
            Ui.Find<Button>(dialog, "browseButton").PerformClick();
            Ui.Find<Button>(dialog, "addAllButton").PerformClick();
            if (ok)
                Ui.Find<Button>(dialog, "okButton").PerformClick();
        }

        /// <summary>Samples an analog input of the board in the background, in volts (±10 V).</summary>
        private static double[] ReadAi(int channel, int count, int rate)
        {
            // The driver returns the buffer as an int handle, which is later read as an address;
            // it is freed in finally whatever happens.
            int handle = MccDaq.WinBufAlloc(count);
            try
            {
                // Scans a single channel, first and last set to the same number, in the
                // background; the board may change rate to the rate it really uses. Range code 1
                // is the ±10 V range used in the conversion below.
                Assert.Equal(0, MccDaq.AiScan(0, channel, channel, count, ref rate, 1, handle, MccDaq.Options.Background));
                MccDaq.Status status = MccDaq.Status.Running;
                int done = 0, index = 0;
                Assert.True(Ui.Pump(() =>
                {
                    MccDaq.GetStatus(0, ref status, ref done, ref index, MccDaq.FunctionType.Ai);
                    return status == MccDaq.Status.Idle;
                }, 5000 + count * 1000 / rate), "AI scan");
                short[] data = new short[count];
                System.Runtime.InteropServices.Marshal.Copy((IntPtr)handle, data, 0, count);
                // The buffer holds unsigned 16-bit counts read as shorts, so each one is cast back
                // to ushort, for example -1 to 65535. Counts map linearly onto ±10 V: 0 gives -10
                // V, 65535 gives +10 V and 32768 gives about 0.00015 V.
                return data.Select(c => (ushort)c * 20.0 / 65535.0 - 10.0).ToArray();
            }
            finally
            {
                MccDaq.WinBufFree(handle);
            }
        }

        /// <summary>
        /// Takes one reading in the same ±10 V range and with the same count-to-volt mapping as
        /// ReadAi.
        /// </summary>
        private static double Ai(int channel)
        {
            ushort counts;
            Assert.Equal(0, MccDaq.Ain(0, channel, 1, out counts));
            return counts * 20.0 / 65535.0 - 10.0;
        }

        /// <summary>
        /// Counts neighbouring samples more than size apart; exactly size does not count. With 1.8,
        /// a 4 V square edge counts, but a 10 Hz sine rising about 0.06 V a sample at 1000 S/s does
        /// not.
        /// </summary>
        private static int Jumps(double[] volts, double size)
        {
            int n = 0;
            for (int i = 1; i < volts.Length; i++)
                if (Math.Abs(volts[i] - volts[i - 1]) > size)
                    n++;
            return n;
        }

        /// <summary>
        /// Counts the sample pairs where one side is below level and the other is not; a sample
        /// equal to level counts as above. For example, 0, 2, 0 around 1 gives 2, so one full cycle
        /// gives two crossings.
        /// </summary>
        private static int Crossings(double[] volts, double level)
        {
            int n = 0;
            for (int i = 1; i < volts.Length; i++)
                if ((volts[i - 1] < level) != (volts[i] < level))
                    n++;
            return n;
        }

        #endregion
    }
}
