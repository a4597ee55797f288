/*
 * Drives the oscilloscope window end to end through its menus, dialogs, keys and on-screen
 * hotspots. Each test checks what reaches the Oscilloscope control, the configuration files and
 * the preferences in the registry. The Run fixture is built once for the class and sets the shared
 * static folder and TEMP. Every test then gets a new class instance: its constructor calls Start
 * to empty the Config, Data and temp folders and write known preferences, and its Dispose closes
 * leftover oscilloscope windows and resets the edition. Most tests open a form with Open, call
 * Ui.ConfigureDaq, and acquire data with Capture. A test that changes a static value, an
 * environment variable or a preference either restores it itself or relies on Start to reset it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Xunit;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit build one Run for all tests in this class and hand it to each
    /// constructor. IDisposable gives every test its own cleanup in Dispose.
    /// </summary>
    public class OscilloscopeTests : IDisposable, IClassFixture<OscilloscopeTests.Run>
    {
        /// <summary>
        /// Taking the fixture here ensures Run's constructor has assigned the static folder before
        /// Start runs, and Start builds every path it touches from that folder.
        /// </summary>
        public OscilloscopeTests(Run run)
        {
            Start();
        }

        /// <summary>
        /// xUnit calls this after each test even when an assertion fails, so windows left open by a
        /// failed test are closed before the next test starts.
        /// </summary>
        public void Dispose()
        {
            Ui.Unwatch();
            // The forms are copied into an ArrayList first, because closing a form removes it from
            // Application.OpenForms while the loop is still walking the collection.
            foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
                if (open is OscilloscopeForm)
                    ((Form)open).Close();
            Ui.SetVoltage(0, 0);
            Ui.SetVoltage(1, 0);
            // The forms set the edition when they are built; none of this class's leaks out.
            Instrument.m_edition = Edition.Standard;
        }

        /// <summary>
        /// Opened from the main window's button, the form runs in Standard with two channels, and
        /// Copy To Clipboard stays disabled in the Edit menu.
        /// </summary>
        [Fact]
        public void TheMainWindowOpensTheOscilloscopeInStandard()
        {
            using (mainForm main = new mainForm())
            {
                main.Show();
                ((Button)main.Controls["oscilloscopeButton"]).PerformClick();
                // The button does not return the new form, so the test finds it by name in
                // Application.OpenForms.
                OscilloscopeForm form = (OscilloscopeForm)Application.OpenForms["OscilloscopeForm"];
                Assert.Equal(Edition.Standard, Instrument.m_edition);
                Assert.Equal(2, form.OscilloscopeControl.MaxChannels);
                Ui.OpenMenu(form, "editToolStripMenuItem");
                Assert.False(Ui.Item(form, "copyToClipboardToolStripMenuItem").Enabled);
                // Closing the main window must also dispose the oscilloscope it opened.
                main.Close();
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void DaqHardwareSettingsFillTheChannelsFromTheBoard()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                bool gated = false;
                // Before Ui.AutoFill is called, the lambda records whether the dialog's trigger
                // list came up disabled; the assertion message ties that state to the Pro edition.
                Ui.WhenShown<MccDaqEditor>(dialog =>
                {
                    gated = !Ui.Find<ListView>(dialog, "trigListView").Enabled;
                    Ui.AutoFill(dialog);
                });
                Ui.Click(form, "dAQConfigurationToolStripMenuItem");
                Assert.True(gated, "the hardware trigger is Pro");
                MccDaqConfig config = (MccDaqConfig)form.OscilloscopeControl.DaqSettings.Config;
                // After the dialog closes, the first two clusters name Ai0 and Ai1 with the "-10
                // to +10 V" range text, and channel 0 takes V as its units.
                Assert.Equal("Ai0", config.ConfigClusters[0].Beta);
                Assert.Equal("Ai1", config.ConfigClusters[1].Beta);
                Assert.Equal("-10 to +10 V", config.ConfigClusters[0].Gamma);
                Assert.Equal("V", form.OscilloscopeControl.ChannelGroup.GetChannel(0).Units);
            }
        }

        [Fact]
        public void CaptureShowsTheVoltagesOnTheAnalogOutputs()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Ui.SetVoltage(0, 2.5);
                Ui.SetVoltage(1, -1.25);
                Ui.Click(form, "startToolStripMenuItem");
                // A non-null waveform on channel 1 is what this condition treats as the first
                // frame. While running, Start is disabled, and it is enabled again once Status is
                // back to Idle.
                Assert.True(Ui.Pump(() => osc.ChannelGroup.GetChannel(1).GetWaveform() != null, 5000), "no frame");
                Assert.Equal(Status.Running, osc.Status);
                Assert.False(Ui.Item(form, "startToolStripMenuItem").Enabled);
                Ui.Click(form, "stopToolStripMenuItem");
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "still running");
                Assert.True(Ui.Item(form, "startToolStripMenuItem").Enabled);
                // Every sample of each waveform, not just the first, must round to 2 decimals to
                // the value given to Ui.SetVoltage for that index.
                Assert.All(osc.ChannelGroup.GetChannel(0).GetWaveform(), v => Assert.Equal(2.5, v, 2));
                Assert.All(osc.ChannelGroup.GetChannel(1).GetWaveform(), v => Assert.Equal(-1.25, v, 2));
            }
        }

        [Fact]
        public void F5RunsAndShiftF5Stops()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Control panel = Ui.Display(osc);
                Ui.ConfigureDaq(form);
                // F5 alone must bring Status to Running before Shift+F5 is tried.
                Ui.KeyMessage(panel, 0x100, Keys.F5);
                Assert.True(Ui.Pump(() => osc.Status == Status.Running, 5000), "F5");
                Ui.Pump(100);
                // The two Shift messages surround the second F5, so the scope gets it as Shift+F5,
                // which must stop the capture instead of running it again.
                Ui.KeyMessage(panel, 0x100, Keys.ShiftKey);
                Ui.KeyMessage(panel, 0x100, Keys.F5);
                Ui.KeyMessage(panel, 0x101, Keys.ShiftKey);
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "Shift+F5");
            }
        }

        [Fact]
        public void BreakStopsATriggeredCapture()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                int frames = 0;
                // The counter is attached before Start, so the first completed frame is counted.
                osc.FrameCompleted += delegate { frames++; };
                Ui.Click(form, "startToolStripMenuItem");
                Assert.True(Ui.Pump(() => frames > 0, 5000), "no frame");
                // Keys.Pause is the Pause/Break key. Sent to the display control, it must stop a
                // capture that is already producing frames, without using the Stop menu item.
                Ui.KeyMessage(Ui.Display(osc), 0x100, Keys.Pause);
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "Break did not stop the capture");
            }
        }

        [Fact]
        public void UserConfigurationsAreSavedAndLoadedBySlot()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                // The timebase, a channel name and the window size are all changed before the
                // save, so the load can show that each one is part of the slot.
                osc.Timebase.Scale = TimebaseScale.To20msPerDiv;
                osc.ChannelGroup.GetChannel(1).Name = "SLOT3";
                form.Size = new Size(700, 500);
                Ui.Click(form, "user3ToolStripMenuItem_Save");
                // The slot file is User3.osc in the Config folder, and the title names the slot
                // that is current.
                Assert.True(File.Exists(Path.Combine(ConfigFolder, "User3.osc")));
                Assert.Equal("Oscilloscope - User3 configuration", form.Text);

                osc.Timebase.Scale = TimebaseScale.To1msPerDiv;
                osc.ChannelGroup.GetChannel(1).Name = "OTHER";
                form.Size = new Size(800, 600);
                // Opening the Load submenu loads nothing.
                Ui.Click(form, "loadConfigurationToolStripMenuItem");
                Assert.Equal("OTHER", osc.ChannelGroup.GetChannel(1).Name);
                Assert.Equal("Oscilloscope - User3 configuration", form.Text);
                Ui.Hover(form, "loadConfigurationToolStripMenuItem");
                // Start empties the Config folder before each test, so slot 3 is enabled because
                // it was saved above, and slot 2 stays disabled because nothing was saved there.
                Assert.True(Ui.Item(form, "user3ToolStripMenuItem_Load").Enabled);
                Assert.False(Ui.Item(form, "user2ToolStripMenuItem_Load").Enabled);
                Ui.Click(form, "user3ToolStripMenuItem_Load");
                Assert.Equal(TimebaseScale.To20msPerDiv, osc.Timebase.Scale);
                Assert.Equal("SLOT3", osc.ChannelGroup.GetChannel(1).Name);
                // Loading a slot also restores the window size of 700 by 500, not only the scope
                // settings.
                Assert.Equal(new Size(700, 500), form.Size);
                Assert.Equal("Oscilloscope - User3 configuration", form.Text);
            }
        }

        [Fact]
        public void NamedConfigurationsAreSavedAndLoaded()
        {
            // Named configurations go wherever the file dialog points, here the Data folder, while
            // slot files stay in the Config folder.
            string path = Path.Combine(DataFolder, "bench.osc");
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                osc.ChannelGroup.GetChannel(0).Name = "BENCH";
                Ui.AnswerFileDialog(path);
                // The save and load items differ only by the trailing 1. The first writes
                // bench.osc, which File.Exists confirms, and the second brings the name BENCH
                // back.
                Ui.Click(form, "namedConfigurationToolStripMenuItem");
                Assert.True(File.Exists(path));
                Assert.EndsWith("bench.osc configuration", form.Text);

                osc.ChannelGroup.GetChannel(0).Name = "OTHER";
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem1");
                Assert.Equal("BENCH", osc.ChannelGroup.GetChannel(0).Name);
            }
        }

        [Fact]
        public void ClosingKeepsTheSetupInLastOscForTheNextStart()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                form.OscilloscopeControl.Timebase.Scale = TimebaseScale.To50msPerDiv;
                form.OscilloscopeControl.ChannelGroup.GetChannel(0).Name = "LAST";
                form.OscilloscopeControl.TriggerSource = TriggerSource.Channel1;
                // Leaving through Exit writes Last.osc to the Config folder. The next Open loads
                // it because Start set LoadLastConfig to 1.
                Ui.Click(form, "exitToolStripMenuItem");
            }
            Assert.True(File.Exists(Path.Combine(ConfigFolder, "Last.osc")));
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Assert.Equal("Oscilloscope - Last.osc configuration", form.Text);
                Assert.Equal(TimebaseScale.To50msPerDiv, form.OscilloscopeControl.Timebase.Scale);
                Assert.Equal("LAST", form.OscilloscopeControl.ChannelGroup.GetChannel(0).Name);
                // Cancelling the trigger dialog must leave the recalled Channel1 source in place.
                Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog => Ui.Find<Button>(dialog, "cancelButton").PerformClick());
                Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                Assert.Equal(TriggerSource.Channel1, form.OscilloscopeControl.TriggerSource);

                // New goes back to Last.osc too.
                form.OscilloscopeControl.ChannelGroup.GetChannel(0).Name = "CHANGED";
                // New offers the DAQ dialog. Even with that dialog cancelled, the setup comes from
                // Last.osc, so CHANGED is replaced by LAST.
                Ui.WhenShown<MccDaqEditor>(dialog => Ui.Find<Button>(dialog, "cancelButton").PerformClick());
                Ui.Click(form, "newToolStripMenuItem");
                Assert.Equal("LAST", form.OscilloscopeControl.ChannelGroup.GetChannel(0).Name);
            }
        }

        [Fact]
        public void PreferencesAreStoredAndHandedToTheInstrument()
        {
            // Data2 is not one of the folders Start creates, so the dialog has to create it, as
            // Directory.Exists checks below.
            string data = Path.Combine(folder, "Data2");
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                bool gated = false;
                Ui.WhenShown<OscilloscopePreferences>(dialog =>
                {
                    // In Standard, both the measurements group box and the show-measurements check
                    // box must be disabled.
                    gated = !Ui.Find<GroupBox>(dialog, "measurementsGroupBox").Enabled && !Ui.Find<CheckBox>(dialog, "showMeasurementsCheckBox").Enabled;
                    Ui.Find<NumericUpDown>(dialog, "precisionNumericUpDown").Value = 7;
                    Ui.Find<TextBox>(dialog, "dataFilePathTextBox").Text = data;
                    // Turning LoadLastConfig off is why the third Open below shows the Default
                    // configuration instead of Last.osc.
                    Ui.Find<CheckBox>(dialog, "loadLastConfigCheckBox").Checked = false;
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "preferencesToolStripMenuItem");
                Assert.True(gated, "measurement settings are Pro");
                Assert.Equal(7, form.OscilloscopeControl.CsvDataPrecision);
                // The single data path from the dialog sets both the export folder and the history
                // folder.
                Assert.Equal(data, form.OscilloscopeControl.ExportFolder);
                Assert.Equal(data, form.OscilloscopeControl.HistoryFolder);
                Assert.True(Directory.Exists(data));
            }
            // The registry is read after the form is disposed. Precision must be stored as a
            // DWORD, so that the boxed int it returns equals 7.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
            {
                Assert.Equal(7, key.GetValue("Precision"));
                Assert.Equal(data, key.GetValue("DataPath"));
            }
            using (OscilloscopeForm form = Open(Edition.Standard))
                Assert.Equal("Oscilloscope - Default configuration", form.Text);
        }

        [Fact]
        public void PreferencesReportAFolderThatCannotBeCreatedAndStayOpen()
        {
            // A plain file named "file" makes any folder path below it impossible to create.
            File.WriteAllText(Path.Combine(folder, "file"), "");
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                string bad = Path.Combine(folder, "file", "Data");
                Assert.Contains("could not be created", Ui.PreferencesRefuse<OscilloscopePreferences>(form, "dataFilePathTextBox", bad));
                // The refused path leaves ExportFolder at the Data folder that Start wrote to the
                // registry.
                Assert.Equal(DataFolder, form.OscilloscopeControl.ExportFolder);
            }
        }

        [Fact]
        public void ToolTipsTurnOffAndOnForTheDaqDialog()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                // The editor is taken from the DAQ config, so the test can check that the menu
                // toggle reaches the DAQ dialog as well as the form.
                MccDaqEditor editor = ((MccDaqConfig)form.OscilloscopeControl.DaqSettings.Config).editor;
                Assert.True(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
                Assert.True(editor.showApplicationToolTips);
                Ui.Click(form, "toolTipsToolStripMenuItem");
                Assert.False(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
                Assert.False(form.ShowToolTips);
                Assert.False(editor.showApplicationToolTips);
                // A second click turns tooltips back on in the editor too, so the editor follows
                // every toggle, not only the first.
                Ui.Click(form, "toolTipsToolStripMenuItem");
                Assert.True(editor.showApplicationToolTips);
            }
        }

        [Fact]
        public void HelpOpensTheOscilloscopePageAndAboutShowsTheProduct()
        {
            string viewer = Path.Combine(folder, "viewer.sh");
            string asked = Path.Combine(folder, "viewer.txt");
            // The script writes its arguments to viewer.txt. It is made executable with chmod and
            // named in MONO_HELP_VIEWER, so the test can read which help topic was asked for.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + asked + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Ui.Click(form, "helpTopicsToolStripMenuItem");
                // The variable is cleared right after the click, so it does not stay set for later
                // tests in the same process.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
                Assert.True(Ui.Pump(() => File.Exists(asked), 5000), "no help viewer");
                // The arguments must name the oscilloscope introduction page inside the help file.
                Assert.Contains("tracerdaqhelp.chm::/2-Oscilloscope/os_Intro.htm", File.ReadAllText(asked));

                string shown = null;
                // The About dialog's title is copied before OK closes it, because the assertion
                // runs after the dialog is gone.
                Ui.WhenShown<AboutForm>(about =>
                {
                    shown = about.Text;
                    Ui.Find<Button>(about, "okButton").PerformClick();
                });
                Ui.Click(form, "aboutToolStripMenuItem");
                Assert.Equal("About TracerDAQ", shown);
            }
        }

        [Fact]
        public void TheProLinkOpensTheProPageOfTheWebsite()
        {
            // The website of the driver's install, here a folder whose "TracerDAQPro" notes that
            // it was opened.
            string site = Path.Combine(folder, "site");
            string opened = Path.Combine(site, "opened");
            Directory.CreateDirectory(site);
            File.WriteAllText(Path.Combine(site, "TracerDAQPro"), "#!/bin/sh\ntouch " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(site, "TracerDAQPro")).WaitForExit();
            // The static website is swapped for the folder and put back in finally, so a failed
            // assertion cannot leave later tests using the folder.
            string website = ULPropsInfo.website;
            ULPropsInfo.website = site;
            try
            {
                using (OscilloscopeForm form = Open(Edition.Standard))
                {
                    Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog =>
                    {
                        // The Pro link is checked for the External source, so External is selected
                        // first. The click arguments carry the label's first link.
                        Ui.Find<ComboBox>(dialog, "triggerSourceComboBox").SelectedItem = "External";
                        LinkLabel link = Ui.Find<LinkLabel>(dialog, "proLinkLabel");
                        Ui.Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                        Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                    });
                    Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                    // The script creates the file named opened, so its appearance shows that the
                    // TracerDAQPro entry under the website folder was launched.
                    Assert.True(Ui.Pump(() => File.Exists(opened), 5000), "the Pro page was not opened");
                }
            }
            finally
            {
                ULPropsInfo.website = website;
            }
        }

        [Fact]
        public void NewGoesBackToTheDefaultSetupAndAsksForTheDaqSettings()
        {
            // With LoadLastConfig at 0 the form starts without Last.osc, so the values New
            // restores are compared against the built-in defaults.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
                key.SetValue("LoadLastConfig", 0, RegistryValueKind.DWord);
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                osc.ColorScheme = ColorScheme.Midnight;
                osc.Timebase.Scale = TimebaseScale.To20msPerDiv;
                osc.ChannelGroup.GetChannel(0).Scale = ChannelScale.To1VPerDiv;
                bool asked = false;
                Ui.WhenShown<MccDaqEditor>(dialog =>
                {
                    asked = true;
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "newToolStripMenuItem");
                Assert.True(asked, "DAQ settings not offered");
                // New restores the DeepSea colours, 1 ms and 5 V per division, the internal data
                // source and an empty first DAQ cluster, even though the DAQ dialog was cancelled.
                Assert.Equal(ColorScheme.DeepSea, osc.ColorScheme);
                Assert.Equal(TimebaseScale.To1msPerDiv, osc.Timebase.Scale);
                Assert.Equal(ChannelScale.To5VPerDiv, osc.ChannelGroup.GetChannel(0).Scale);
                Assert.Equal(DataSource.Internal, osc.DataSource);
                Assert.Equal("", ((MccDaqConfig)osc.DaqSettings.Config).ConfigClusters[0].Beta);
            }
        }

        [Fact]
        public void ClearDropsTheCaptureAndKeepsTheTimebaseForTheNextStartResetRestoresIt()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Capture(form);
                osc.Timebase.Scale = TimebaseScale.To20msPerDiv;
                osc.ChannelGroup.GetChannel(0).Scale = ChannelScale.To1VPerDiv;
                Assert.True(osc.IsDataAvailable);
                // The confirmation that Clear asks for is answered Yes.
                Ui.AnswerMessageBox("Yes");
                Ui.Click(form, "clearToolStripMenuItem");
                // Clear drops the data and puts channel 0 back to 5 V per division, but keeps the
                // 20 ms timebase chosen before it.
                Assert.False(osc.IsDataAvailable);
                Assert.Equal(TimebaseScale.To20msPerDiv, osc.Timebase.Scale);
                Assert.Equal(ChannelScale.To5VPerDiv, osc.ChannelGroup.GetChannel(0).Scale);
                Capture(form);

                // Reset, run after a new capture, is what returns the timebase to 1 ms per
                // division.
                Ui.Click(form, "resetToolStripMenuItem");
                Assert.Equal(TimebaseScale.To1msPerDiv, osc.Timebase.Scale);
            }
        }

        [Fact]
        public void ChannelSettingsApplyOnOkAndCancelPutsThemBack()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                bool gated = false;
                Ui.WhenShown<OscilliscopeChannelConfigEditor>(dialog =>
                {
                    // Select clears the multi-select list first, so the edits apply to channel 1
                    // alone.
                    Select(Ui.Find<ListBox>(dialog, "channelListBox"), 1);
                    Ui.Find<TextBox>(dialog, "channelNameTextBox").Text = "PROBE";
                    Ui.Find<ComboBox>(dialog, "scaleComboBox").SelectedItem = ChannelScale.To2VPerDiv;
                    Ui.Find<ComboBox>(dialog, "probeComboBox").SelectedItem = Probe.X10;
                    // Tab 1 is the Math tab. In Standard its group box is disabled and the link
                    // shows the Pro-only text.
                    Ui.Find<TabControl>(dialog, "settingsTabControl").SelectedIndex = 1;
                    gated = !Ui.Find<GroupBox>(dialog, "mathChannelSettingsGroupBox").Enabled
                        && Ui.Find<LinkLabel>(dialog, "proLinkLabel").Text == "Available in TracerDAQ Pro";
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");
                Assert.True(gated, "the Math tab is Pro");
                Channel channel = osc.ChannelGroup.GetChannel(1);
                Assert.Equal("PROBE", channel.Name);
                Assert.Equal(ChannelScale.To2VPerDiv, channel.Scale);
                Ui.SetVoltage(1, -1.25);
                Capture(form);
                // With the X10 probe, -1.25 at the input is shown as -12.5, compared to 1 decimal.
                Assert.All(channel.GetWaveform(), v => Assert.Equal(-12.5, v, 1));

                Ui.WhenShown<OscilliscopeChannelConfigEditor>(dialog =>
                {
                    Select(Ui.Find<ListBox>(dialog, "channelListBox"), 1);
                    Ui.Find<TextBox>(dialog, "channelNameTextBox").Text = "DROPPED";
                    // Cancel must drop the name DROPPED and keep PROBE.
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");
                Assert.Equal("PROBE", osc.ChannelGroup.GetChannel(1).Name);
            }
        }

        [Fact]
        public void TriggerSettingsGoToTheSourceChannelAndExternalIsPro()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                decimal increment = 0;
                Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog =>
                {
                    // Index 1 of the source list is Channel1, as the assertion after the dialog
                    // confirms.
                    Ui.Find<ComboBox>(dialog, "triggerSourceComboBox").SelectedIndex = 1;
                    Ui.Find<ComboBox>(dialog, "triggerModeComboBox").SelectedItem = "Normal";
                    Ui.Find<ComboBox>(dialog, "triggerSlopeComboBox").SelectedItem = "Falling";
                    Ui.Find<NumericUpDown>(dialog, "triggerLevelNumericUpDown").Value = 0.5m;
                    // The level box's Increment is kept, so the third opening can be checked
                    // against it.
                    increment = Ui.Find<NumericUpDown>(dialog, "triggerLevelNumericUpDown").Increment;
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                Channel channel = osc.ChannelGroup.GetChannel(1);
                Assert.Equal(TriggerSource.Channel1, osc.TriggerSource);
                Assert.Equal(TriggerMode.Normal, channel.TriggerMode);
                Assert.Equal(Slope.Falling, channel.TriggerSlope);
                Assert.Equal(0.5, channel.TriggerLevel, 3);
                // The status text must match exactly, including the two spaces after the colon.
                Assert.Equal("Trigger Source:  Channel1", Ui.StatusText(form, "triggerToolStripStatusLabel"));

                bool gated = false;
                Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog =>
                {
                    ComboBox source = Ui.Find<ComboBox>(dialog, "triggerSourceComboBox");
                    source.SelectedItem = "External";
                    // In Standard, choosing External disables OK and shows the Pro link. Cancel
                    // then leaves Channel1 as the source.
                    gated = !Ui.Find<Button>(dialog, "okButton").Enabled && Ui.Find<LinkLabel>(dialog, "proLinkLabel").Visible;
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                Assert.True(gated, "External is Pro");
                Assert.Equal(TriggerSource.Channel1, osc.TriggerSource);

                decimal reopened = -1;
                Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog =>
                {
                    reopened = Ui.Find<NumericUpDown>(dialog, "triggerLevelNumericUpDown").Increment;
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                // Reopening the dialog must give the level box the same Increment it had the first
                // time.
                Assert.Equal(increment, reopened);
            }
        }

        [Fact]
        public void AnExternalTriggerIsTakenInProAndItsButtonOpensTheHardwareSettings()
        {
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Ui.ConfigureDaq(form);
                bool offered = false, asked = false;
                Ui.WhenShown<OscilloscopeTriggerConfigEditor>(dialog =>
                {
                    Ui.Find<ComboBox>(dialog, "triggerSourceComboBox").SelectedItem = "External";
                    offered = Ui.Find<Button>(dialog, "okButton").Enabled && !Ui.Find<LinkLabel>(dialog, "proLinkLabel").Visible;
                    // The DAQ dialog's callback is set up inside the trigger dialog's callback,
                    // because that dialog is opened by a button on the trigger dialog before its
                    // own OK is clicked.
                    Ui.WhenShown<MccDaqEditor>(daq =>
                    {
                        // In Pro, the trigger list of the DAQ dialog is enabled.
                        asked = Ui.Find<ListView>(daq, "trigListView").Enabled;
                        Ui.Find<Button>(daq, "cancelButton").PerformClick();
                    });
                    Ui.Find<Button>(dialog, "setupHwTriggerButton").PerformClick();
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "triggerConfigurationToolStripMenuItem");
                Assert.True(offered, "External is offered in Pro");
                Assert.True(asked, "the hardware trigger settings did not open");
                // After OK, External is both the control's trigger source and the text in the
                // status bar.
                Assert.Equal(TriggerSource.External, form.OscilloscopeControl.TriggerSource);
                Assert.Equal("Trigger Source:  External", Ui.StatusText(form, "triggerToolStripStatusLabel"));
            }
        }

        [Fact]
        public void DisplaySettingsOfferTheScopeTimebasesAndApplyOnOk()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                string title = null;
                object first = null, last = null;
                string warnings = null;
                Ui.WhenShown<StripChartDisplayConfigEditor>(dialog =>
                {
                    // The strip chart's display editor is used here, so its title and its timebase
                    // list are checked for oscilloscope values: 1 µs to 10 s per division.
                    title = dialog.Text;
                    ComboBox timebase = Ui.Find<ComboBox>(dialog, "timebaseComboBox");
                    first = timebase.Items[0];
                    last = timebase.Items[timebase.Items.Count - 1];
                    timebase.SelectedItem = TimebaseScale.To500µsPerDiv;
                    // The status text at 500 µs is kept, then the text at 1 ms is appended after a
                    // "|". The expected "Fewer than 10 samples will be acquired|" means the
                    // warning is shown at 500 µs and is empty at 1 ms.
                    warnings = Ui.StatusText(dialog, "toolStripStatusLabel1");
                    timebase.SelectedItem = TimebaseScale.To1msPerDiv;
                    warnings += "|" + Ui.StatusText(dialog, "toolStripStatusLabel1");
                    timebase.SelectedItem = TimebaseScale.To2msPerDiv;
                    Ui.Find<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.Midnight;
                    Ui.Find<CheckBox>(dialog, "markerEnabledCheckBox").Checked = false;
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "displayConfigurationToolStripMenuItem");
                Assert.Equal("Oscilloscope Display Settings", title);
                Assert.Equal(TimebaseScale.To1µsPerDiv, first);
                Assert.Equal(TimebaseScale.To10sPerDiv, last);
                Assert.Equal("Fewer than 10 samples will be acquired|", warnings);
                Assert.Equal(TimebaseScale.To2msPerDiv, osc.Timebase.Scale);
                Assert.Equal(ColorScheme.Midnight, osc.ColorScheme);
                Assert.False(osc.MarkerGroup.GetMarker(0).Enabled);

                Ui.WhenShown<StripChartDisplayConfigEditor>(dialog =>
                {
                    Ui.Find<ComboBox>(dialog, "timebaseComboBox").SelectedItem = TimebaseScale.To1sPerDiv;
                    // Cancel must keep 2 ms per division, although 1 s was selected in the dialog.
                    Ui.Find<Button>(dialog, "cancelButton").PerformClick();
                });
                Ui.Click(form, "displayConfigurationToolStripMenuItem");
                Assert.Equal(TimebaseScale.To2msPerDiv, osc.Timebase.Scale);
            }
        }

        [Fact]
        public void SaveAsWritesTheCaptureToOshCsvAndTxt()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                Ui.SetVoltage(0, 2.5);
                Ui.SetVoltage(1, -1.25);
                Capture(form);
                Ui.OpenMenu(form, "fileToolStripMenuItem");
                Assert.True(Ui.Item(form, "saveAsToolStripMenuItem").Enabled);
                string[] formats = { "osh", "csv", "txt" };
                for (int i = 0; i < formats.Length; i++)
                {
                    // Each pass hands i + 1 along with the path, so osh, csv and txt go with 1, 2
                    // and 3.
                    Ui.AnswerFileDialog(Path.Combine(DataFolder, "run." + formats[i]), i + 1);
                    Ui.Click(form, "saveAsToolStripMenuItem");
                }
                // The osh file must be larger than 2049 × 8 = 16392 bytes.
                Assert.True(new FileInfo(Path.Combine(DataFolder, "run.osh")).Length > 2049 * 8);
                foreach (string format in new[] { "csv", "txt" })
                {
                    string[] lines = File.ReadAllLines(Path.Combine(DataFolder, "run." + format));
                    int header = Array.FindIndex(lines, l => l.Contains("CHANNEL0"));
                    Assert.True(header > 0, format);
                    Assert.Equal(lines.Length - header - 1, 2049);
                    // On the last line, cells 2 and 3 hold channels 0 and 1. The channel 1 cell
                    // must end in four decimals, matching the Precision of 4 that Start writes.
                    string[] cells = lines[lines.Length - 1].Split(',');
                    Assert.Equal(2.5, double.Parse(cells[2], CultureInfo.InvariantCulture), 3);
                    Assert.Equal(-1.25, double.Parse(cells[3], CultureInfo.InvariantCulture), 3);
                    Assert.Matches(@"\.\d{4}$", cells[3]);
                }
            }
        }

        [Fact]
        public void SaveThenOpenShowsTheSavedCaptureAndCloseGoesBackToTheBoard()
        {
            // Save As writes the 1.0 capture, then Save overwrites the same path with the 3.0
            // capture, so opening the file must show 3.0 rather than the later live -4.0.
            string path = Path.Combine(DataFolder, "open.osh");
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Ui.SetVoltage(0, 1.0);
                Capture(form);
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "saveAsToolStripMenuItem");
                Ui.SetVoltage(0, 3.0);
                Capture(form);
                Ui.Click(form, "saveToolStripMenuItem");
                Ui.SetVoltage(0, -4.0);
                Capture(form);
                Assert.Equal(-4.0, osc.ChannelGroup.GetChannel(0).GetWaveform()[0], 2);

                Ui.AnswerFileDialog(path);
                Ui.Click(form, "openToolStripMenuItem");
                // An opened file switches the source to History. Close becomes enabled, while
                // Start and the DAQ settings are disabled.
                Assert.Equal(DataSource.History, osc.DataSource);
                Assert.Equal(path, osc.HistoryFile);
                Assert.All(osc.ChannelGroup.GetChannel(0).GetWaveform(), v => Assert.Equal(3.0, v, 2));
                Assert.True(Ui.Item(form, "closeToolStripMenuItem").Enabled);
                Assert.False(Ui.Item(form, "startToolStripMenuItem").Enabled);
                Assert.False(Ui.Item(form, "dAQConfigurationToolStripMenuItem").Enabled);
                // A second history file keeps the live setup that Close goes back to.
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "openToolStripMenuItem");

                // Close returns to the internal source, and a new capture shows the live -4.0
                // again.
                Ui.Click(form, "closeToolStripMenuItem");
                Assert.Equal(DataSource.Internal, osc.DataSource);
                Assert.True(Ui.Item(form, "startToolStripMenuItem").Enabled);
                Assert.False(Ui.Item(form, "closeToolStripMenuItem").Enabled);
                Capture(form);
                Assert.Equal(-4.0, osc.ChannelGroup.GetChannel(0).GetWaveform()[0], 2);
            }
        }

        [Fact]
        public void PrintPreviewPrintsTheScreenOnOnePage()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                PrintDocument document = null;
                // The page is 1100 by 850 with margins 100 in from each side, which leaves 900 by
                // 650 inside.
                Bitmap page = new Bitmap(1100, 850);
                Rectangle margins = new Rectangle(100, 100, 900, 650);
                bool more = true;
                Ui.Watch(delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        // Mono's preview asks a printer for the page size; this machine has none.
                        if (open.Visible && open.GetType().Name == "MessageBoxForm")
                        {
                            open.Close();
                            return;
                        }
                        PrintPreviewDialog preview = open as PrintPreviewDialog;
                        // Checking document == null lets only the first preview be rendered.
                        if (preview != null && preview.Visible && document == null)
                        {
                            document = preview.Document;
                            using (Graphics graphics = Graphics.FromImage(page))
                            {
                                // The page is filled with magenta, and SourceCopy makes drawing
                                // replace pixels, alpha included, instead of blending them. A
                                // transparent pixel at the page centre (550, 425) can therefore
                                // only come from the screen picture.
                                graphics.Clear(Color.Magenta);
                                graphics.CompositingMode = CompositingMode.SourceCopy;
                                // The print-page arguments are built by hand and passed to the
                                // document's OnPrintPage, so the page is rendered into the bitmap
                                // without a printer.
                                PrintPageEventArgs args = new PrintPageEventArgs(graphics, margins, new Rectangle(Point.Empty, page.Size), null);
                                Ui.Call(document, "OnPrintPage", args);
                                more = args.HasMorePages;
                            }
                            preview.Close();
                            return;
                        }
                    }
                });
                Ui.Click(form, "printPreviewToolStripMenuItem");
                Assert.NotNull(document);
                Assert.Equal("Oscilloscpe", document.DocumentName);
                // HasMorePages must stay false, so the screen fits on one page.
                Assert.False(more);
                // The screen picture (the stand-in renderer's is blank: transparent) was drawn.
                Assert.Equal(0, page.GetPixel(550, 425).A);
            }
        }

        /// <summary>
        /// Copy To Clipboard and Measurements are Professional in both applications: a click on
        /// Edit and on View sets them.
        /// </summary>
        [Theory]
        [InlineData(typeof(OscilloscopeForm), Edition.Standard)]
        [InlineData(typeof(OscilloscopeForm), Edition.Professional)]
        [InlineData(typeof(StripChartForm), Edition.Standard)]
        [InlineData(typeof(StripChartForm), Edition.Professional)]
        public void CopyAndMeasurementsArePro(Type application, Edition edition)
        {
            // Activator passes the edition to the form's constructor, so both the oscilloscope and
            // the strip chart forms are built for the edition under test.
            using (Form form = (Form)Activator.CreateInstance(application, edition))
            {
                form.Show();
                Ui.Pump(200);
                Ui.OpenMenu(form, "editToolStripMenuItem");
                Ui.OpenMenu(form, "viewToolStripMenuItem");
                // Each item's Enabled state must equal whether the edition is Professional.
                Assert.Equal(edition == Edition.Professional, Ui.Item(form, "copyToClipboardToolStripMenuItem").Enabled);
                Assert.Equal(edition == Edition.Professional, Ui.Item(form, "measurementsToolStripMenuItem").Enabled);
                form.Close();
            }
        }

        [Fact]
        public void CopyToClipboardCopiesTheScreenPicture()
        {
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Ui.OpenMenu(form, "editToolStripMenuItem");
                // Text is put on the clipboard first, so an image found there afterwards can only
                // come from the copy.
                Clipboard.SetText("before");
                Ui.Click(form, "copyToClipboardToolStripMenuItem");
                // Mono's clipboard tells that it holds a picture but does not hand it back.
                Assert.True(Clipboard.ContainsImage());
            }
        }

        [Fact]
        public void MeasurementsShowTheCapturedLevels()
        {
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Ui.ConfigureDaq(form);
                Ui.OpenMenu(form, "viewToolStripMenuItem");
                Ui.Click(form, "measurementsToolStripMenuItem");
                // MeasurementWindow is set while the item is on, and it must return to null after
                // the second click.
                OscilloscopeMeasurementWindow window = form.MeasurementWindow;
                Assert.True(window != null && window.Visible, "no measurement window");
                Ui.SetVoltage(0, 2.5);
                Ui.SetVoltage(1, -1.25);
                Capture(form);
                Ui.Pump(100);
                // The per-channel results are read from a private array by field name, and each
                // displayed string is read by property name through Property.
                object[] channels = Ui.Field<object[]>(window, "m_OscilloscopeMeasurementArray");
                // The values are strings in volts with two decimals. For the steady -1.25 on
                // channel 1, the minimum is -1.25V and the RMS is its magnitude, 1.25V.
                Assert.Equal("2.50V", Property(channels[0], "Mean"));
                Assert.Equal("2.50V", Property(channels[0], "Maximum"));
                Assert.Equal("-1.25V", Property(channels[1], "Minimum"));
                Assert.Equal("1.25V", Property(channels[1], "RMS"));

                Ui.Click(form, "measurementsToolStripMenuItem");
                Assert.Null(form.MeasurementWindow);
            }
        }

        [Fact]
        public void TheControlsOnTheDisplayWork()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Channel ch0 = osc.ChannelGroup.channel[0], ch1 = osc.ChannelGroup.channel[1];
                Timebase timebase = osc.Timebase;
                // From 5 ms per division, one up click gives 10 ms and two down clicks give 2 ms.
                // The down hotspot clicked with the extra 120 then takes 2 ms to 5 ms.
                Assert.Equal(TimebaseScale.To5msPerDiv, timebase.Scale);

                Ui.ClickAt(osc, timebase.upArrowHotspotRect);
                Assert.Equal(TimebaseScale.To10msPerDiv, timebase.Scale);
                Ui.ClickAt(osc, timebase.downArrayHotspotRect);
                Ui.ClickAt(osc, timebase.downArrayHotspotRect);
                Assert.Equal(TimebaseScale.To2msPerDiv, timebase.Scale);
                Ui.ClickAt(osc, timebase.downArrayHotspotRect, 120);
                Assert.Equal(TimebaseScale.To5msPerDiv, timebase.Scale);

                // Channel 0 goes from its starting scale up to 10 V per division, then two down
                // clicks reach 2 V.
                Ui.ClickAt(osc, ch0.rangeUpArrowHotspotRect);
                Assert.Equal(ChannelScale.To10VPerDiv, ch0.Scale);
                Ui.ClickAt(osc, ch0.rangeDownArrowHotspotRect);
                Ui.ClickAt(osc, ch0.rangeDownArrowHotspotRect);
                Assert.Equal(ChannelScale.To2VPerDiv, ch0.Scale);

                // The polarity hotspot turns channel 1's slope to Falling. The trigger hotspot
                // makes channel 1 the source in Normal mode, and two more clicks end on Auto.
                Ui.ClickAt(osc, ch1.triggerPolarityHotspotRect);
                Assert.Equal(Slope.Falling, ch1.TriggerSlope);
                Ui.ClickAt(osc, ch1.triggerHotspotRect);
                Assert.Equal(TriggerMode.Normal, ch1.TriggerMode);
                Assert.Equal(TriggerSource.Channel1, osc.TriggerSource);
                Ui.ClickAt(osc, ch1.triggerHotspotRect);
                Ui.ClickAt(osc, ch1.triggerHotspotRect);
                Assert.Equal(TriggerMode.Auto, ch1.TriggerMode);

                float position = ch1.position;
                Rectangle handle = ch1.positionMarkerRect;
                // The drag starts at the centre of the position marker and ends 40 pixels lower.
                // position must drop by more than 0.05, so moving down on screen lowers the value.
                Point grab = new Point(handle.X + handle.Width / 2, handle.Y + handle.Height / 2);
                Ui.Mouse(osc, "Move", MouseButtons.None, grab, 1);
                Ui.Mouse(osc, "Down", MouseButtons.Left, grab, 1);
                Ui.Mouse(osc, "Move", MouseButtons.Left, new Point(grab.X, grab.Y + 40), 1);
                Ui.Mouse(osc, "Up", MouseButtons.Left, new Point(grab.X, grab.Y + 40), 1);
                Assert.True(ch1.position < position - 0.05f, "the trace did not follow the drag");

                // The button and menu rectangles are private fields of the control, read by name.
                Oscilloscope.DisplayRectangles buttons = Ui.Field<Oscilloscope.DisplayRectangles>(osc, "displayRectangles");
                Oscilloscope.MenuRectangles menu = Ui.Field<Oscilloscope.MenuRectangles>(osc, "menuRectangles");
                Ui.ClickAt(osc, buttons.PropertySet);
                Assert.Equal(MenuPage.Display, osc.menuPage);
                Ui.ClickAt(osc, menu.Channels);
                Assert.Equal(MenuPage.Channels, osc.menuPage);
                // On the Channels page, the probe up arrow takes channel 0 to X10.
                Ui.ClickAt(osc, menu.ProbeUpArrow);
                Assert.Equal(Probe.X10, ch0.Probe);
                Ui.ClickAt(osc, menu.Exit);
                Assert.Equal(MenuPage.None, osc.menuPage);

                Ui.ClickAt(osc, ch0.enableHotspotRect);
                Assert.False(ch0.Enabled);

                // The on-screen Run and Stop buttons are checked through Status, just like the
                // menu items.
                Ui.ClickAt(osc, buttons.DaqRun);
                Assert.True(Ui.Pump(() => osc.Status == Status.Running, 5000), "Run");
                Ui.Pump(100);
                Ui.ClickAt(osc, buttons.DaqStop);
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "Stop");
            }
        }

        [Fact]
        public void AReferenceTraceIsStoredShownAndKeptInTheConfiguration()
        {
            int length;
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Channel ch0 = osc.ChannelGroup.channel[0];
                Ui.SetVoltage(0, 1.5);
                Capture(form);
                Rectangle hotspot = ch0.referenceHotspotRect;
                Point at = new Point(hotspot.X + hotspot.Width / 2, hotspot.Y + hotspot.Height / 2);
                // A right click (down and up at the hotspot centre) stores the current trace as
                // the reference and turns recall on.
                Ui.Mouse(osc, "Down", MouseButtons.Right, at, 1);
                Ui.Mouse(osc, "Up", MouseButtons.Right, at, 1);
                length = ch0.refLength;
                Assert.True(length > 0, "no reference stored");
                Assert.True(ch0.recall);
                // Every stored reference sample holds the 1.5 captured just before.
                Assert.All(ch0.refDataOut, v => Assert.Equal(1.5, v, 2));

                // Left clicks on the same hotspot turn recall off and back on.
                Ui.ClickAt(osc, ch0.referenceHotspotRect);
                Assert.False(ch0.recall);
                Ui.ClickAt(osc, ch0.referenceHotspotRect);
                Assert.True(ch0.recall);
                // Slot 0 is saved with recall on. A new form that loads it must get back the same
                // refLength and recall.
                Ui.Click(form, "user0ToolStripMenuItem_Save");
            }
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Ui.Click(form, "user0ToolStripMenuItem_Load");
                Channel ch0 = form.OscilloscopeControl.ChannelGroup.channel[0];
                Assert.Equal(length, ch0.refLength);
                Assert.True(ch0.recall);
            }
        }

        [Fact]
        public void ReferenceAndMathStayOffInStandard()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Capture(form);
                Rectangle hotspot = osc.ChannelGroup.channel[0].referenceHotspotRect;
                Point at = new Point(hotspot.X + hotspot.Width / 2, hotspot.Y + hotspot.Height / 2);
                Ui.Mouse(osc, "Down", MouseButtons.Right, at, 1);
                Ui.Mouse(osc, "Up", MouseButtons.Right, at, 1);
                // In Standard, the same right click stores no reference (refLength stays 0), and
                // the MathMode button leaves the math channel off.
                Assert.Equal(0, osc.ChannelGroup.channel[0].refLength);
                Ui.ClickAt(osc, Ui.Field<Oscilloscope.DisplayRectangles>(osc, "displayRectangles").MathMode);
                Assert.False(osc.MathChannel.Enabled);
            }
        }

        [Fact]
        public void TheMathChannelCombinesTheInputs()
        {
            using (OscilloscopeForm form = Open(Edition.Professional))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Ui.ClickAt(osc, Ui.Field<Oscilloscope.DisplayRectangles>(osc, "displayRectangles").MathMode);
                Assert.True(osc.MathChannel.Enabled);
                Ui.SetVoltage(0, 2.5);
                Ui.SetVoltage(1, -1.25);
                Capture(form);
                // Both channels share one scaleFactor. The expected 1.25 × scaleFactor equals 2.5
                // + (-1.25) before the function is changed, and after CH0 - CH1 is chosen, 2.5 -
                // (-1.25) = 3.75.
                float perVolt = osc.ChannelGroup.channel[0].scaleFactor;
                Assert.Equal(perVolt, osc.ChannelGroup.channel[1].scaleFactor);
                Assert.All(osc.MathChannel.GetWaveform(), v => Assert.Equal(1.25 * perVolt, v, 2));

                bool open = false;
                Ui.WhenShown<OscilliscopeChannelConfigEditor>(dialog =>
                {
                    Ui.Find<TabControl>(dialog, "settingsTabControl").SelectedIndex = 1;
                    // In Pro, the Math tab's function group is enabled.
                    open = Ui.Find<GroupBox>(dialog, "mathFunctionsGroupBox").Enabled;
                    Ui.Find<ListBox>(dialog, "mathChannelFunctionListBox").SelectedItem = "CH0 - CH1";
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");
                Assert.True(open, "the Math tab is open in Pro");
                Assert.Equal("CH0 - CH1", osc.MathChannel.Function);
                Capture(form);
                Assert.All(osc.MathChannel.GetWaveform(), v => Assert.Equal(3.75 * perVolt, v, 2));
            }
        }

        [Theory]
        [InlineData(Slope.Rising, 0.0, 2.0, true)]
        [InlineData(Slope.Falling, 2.0, 0.0, true)]
        [InlineData(Slope.Falling, 0.0, 2.0, false)]
        [InlineData(Slope.Rising, 2.0, 0.0, false)]
        public void ANormalTriggerFiresOnlyOnAnEdgeOfItsSlopeThroughTheLevel(Slope slope, double from, double to, bool fires)
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                Channel ch0 = osc.ChannelGroup.GetChannel(0);
                // Normal mode with a level of 1.0. Each row gives a starting voltage, a second
                // voltage, and whether that crossing must produce a frame.
                ch0.TriggerMode = TriggerMode.Normal;
                ch0.TriggerSlope = slope;
                ch0.TriggerLevel = 1.0f;
                Ui.SetVoltage(0, from);
                int frames = 0;
                osc.FrameCompleted += delegate { frames++; };
                Ui.Click(form, "startToolStripMenuItem");
                // Before anything is on the screen, the first block is shown as it comes.
                Assert.True(Ui.Pump(() => frames > 0, 5000), "no first frame");
                Ui.Pump(400);
                // The counter is reset between the two Ui.Pump(400) calls and must stay 0, so no
                // frame may follow while the input has not crossed the level.
                frames = 0;
                Ui.Pump(400);
                Assert.Equal(0, frames);
                Ui.SetVoltage(0, to);
                // The limit passed is 5000 when a frame is expected and 1000 otherwise, and the
                // result must equal fires.
                Assert.Equal(fires, Ui.Pump(() => frames > 0, fires ? 5000 : 1000));
                Ui.Click(form, "stopToolStripMenuItem");
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "still running");
                if (!fires)
                    return;
                // The trigger point sits in the middle of the screen.
                float[] wave = ch0.GetWaveform();
                // The sample 50 before the middle must hold the old level and the one 50 after it
                // the new level, so the edge falls within 50 samples of the centre.
                Assert.Equal(from, wave[wave.Length / 2 - 50], 2);
                Assert.Equal(to, wave[wave.Length / 2 + 50], 2);
            }
        }

        /// <summary>
        /// 5 s up reaches 10 s, the top, and 10 s stays there; 2 µs down reaches 1 µs, the bottom,
        /// and 1 µs stays there. AutoScale stays AutoScale when the up arrow is clicked.
        /// </summary>
        [Theory]
        [InlineData(TimebaseScale.To5sPerDiv, true, TimebaseScale.To10sPerDiv)]
        [InlineData(TimebaseScale.To10sPerDiv, true, TimebaseScale.To10sPerDiv)]
        [InlineData(TimebaseScale.To2µsPerDiv, false, TimebaseScale.To1µsPerDiv)]
        [InlineData(TimebaseScale.To1µsPerDiv, false, TimebaseScale.To1µsPerDiv)]
        [InlineData(TimebaseScale.ToAutoScale, true, TimebaseScale.ToAutoScale)]
        public void TheTimebaseArrowsStopAtTheScopeLimits(TimebaseScale from, bool up, TimebaseScale to)
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Timebase timebase = form.OscilloscopeControl.Timebase;
                timebase.Scale = from;
                Ui.Pump(50);
                Ui.ClickAt(form.OscilloscopeControl, up ? timebase.upArrowHotspotRect : timebase.downArrayHotspotRect);
                Assert.Equal(to, timebase.Scale);
            }
        }

        /// <summary>
        /// 1000 V per division is the top and stays there; 1 mV is the bottom, and 2 mV down
        /// reaches it.
        /// </summary>
        [Theory]
        [InlineData(ChannelScale.To1000VPerDiv, true, ChannelScale.To1000VPerDiv)]
        [InlineData(ChannelScale.To1mVPerDiv, false, ChannelScale.To1mVPerDiv)]
        [InlineData(ChannelScale.To2mVPerDiv, false, ChannelScale.To1mVPerDiv)]
        public void TheRangeArrowsStopAtTheChannelLimits(ChannelScale from, bool up, ChannelScale to)
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Channel channel = form.OscilloscopeControl.ChannelGroup.channel[0];
                channel.Scale = from;
                Ui.Pump(50);
                Ui.ClickAt(form.OscilloscopeControl, up ? channel.rangeUpArrowHotspotRect : channel.rangeDownArrowHotspotRect);
                Assert.Equal(to, channel.Scale);
            }
        }

        [Fact]
        public void StartWithoutDaqSettingsAsksForThem()
        {
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                string message = null;
                // The DAQ dialog's callback is set up from inside the message box callback, so it
                // applies to the dialog that follows the OK.
                Ui.AnswerMessageBox("OK", text =>
                {
                    message = text;
                    Ui.WhenShown<MccDaqEditor>(dialog => Ui.AutoFill(dialog));
                });
                Ui.Click(form, "startToolStripMenuItem");
                // Ai0 in the first cluster is the sign that the dialog was offered and filled. The
                // failed start must still end Idle, and a later Capture then produces a waveform.
                Assert.True(Ui.Pump(() => ((MccDaqConfig)osc.DaqSettings.Config).ConfigClusters[0].Beta == "Ai0", 10000), "not asked");
                Assert.StartsWith("The DAQ configuration settings contain invalid entries.", message);
                Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "still running");
                Capture(form);
                Assert.NotNull(osc.ChannelGroup.GetChannel(0).GetWaveform());
            }
        }

        [Theory]
        [InlineData("strip chart", "The log file has an invalid format for this device.")]
        [InlineData("truncated", "The log file is corrupted.")]
        [InlineData("text", "Config Recall Error.")]
        public void AHistoryFileThatCannotBeReadLeavesTheLiveSetup(string content, string error)
        {
            string path = Path.Combine(DataFolder, "bad.osh");
            using (OscilloscopeForm form = Open(Edition.Standard))
            {
                Oscilloscope osc = form.OscilloscopeControl;
                Ui.ConfigureDaq(form);
                // A real capture cut short by 100 bytes is the corrupted case. A file holding only
                // the string "VISCH", written with BinaryWriter's length prefix, is the strip
                // chart case, and plain text is the recall error case.
                if (content == "truncated")
                {
                    Capture(form);
                    Ui.AnswerFileDialog(path);
                    Ui.Click(form, "saveAsToolStripMenuItem");
                    byte[] bytes = File.ReadAllBytes(path);
                    Array.Resize(ref bytes, bytes.Length - 100);
                    File.WriteAllBytes(path, bytes);
                }
                else if (content == "strip chart")
                    using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
                        writer.Write("VISCH");
                else
                    File.WriteAllText(path, "a text file, not a capture");
                string shown = null;
                Ui.AnswerMessageBox("OK", text => shown = text);
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "openToolStripMenuItem");
                // After a failed open the source stays Internal, Close stays disabled and Start
                // stays enabled.
                Assert.Equal(DataSource.Internal, osc.DataSource);
                Assert.StartsWith(error, Ui.StatusText(form, "statusToolStripStatusLabel"));
                // Only the text case must also show a message box starting with the error. For the
                // other two, the error is checked in the status bar alone.
                Assert.Equal(content == "text", shown != null && shown.StartsWith(error));
                Assert.False(Ui.Item(form, "closeToolStripMenuItem").Enabled);
                Assert.True(Ui.Item(form, "startToolStripMenuItem").Enabled);
            }
        }

        #region helpers

        /// <summary>
        /// Once for the class: the driver, a folder of the run for the preferences' folders and
        /// TEMP; at the end the user's oscilloscope preferences are put back.
        /// </summary>
        public class Run : IDisposable
        {
            /// <summary>
            /// This is a field initializer, so it holds TEMP as it was before the constructor body
            /// changes it. Dispose puts that value back.
            /// </summary>
            private readonly string temp = Environment.GetEnvironmentVariable("TEMP");

            public Run()
            {
                Driver.Install();
                // The process id in the name keeps the folders of separate test processes apart.
                folder = Path.Combine(Path.GetTempPath(), "osc-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                // TEMP points into the run folder. Start deletes and recreates the temp subfolder
                // before each test.
                Environment.SetEnvironmentVariable("TEMP", Path.Combine(folder, "temp"));
            }

            public void Dispose()
            {
                // Restore pairs with the Install in the constructor. The folder is deleted last,
                // after TEMP no longer points into it.
                Driver.Restore();
                Environment.SetEnvironmentVariable("TEMP", temp);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// This is static because Start and the folder properties are static. Run's constructor
        /// assigns it before any test instance is built.
        /// </summary>
        private static string folder;

        /// <summary>Empty folders and known preferences for each test.</summary>
        private static void Start()
        {
            // Each folder is deleted with its contents and then created again, so files from an
            // earlier test, such as Last.osc or slot files, are gone.
            foreach (string sub in new[] { "Config", "Data", "temp" })
            {
                string path = Path.Combine(folder, sub);
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                Directory.CreateDirectory(path);
            }
            // CreateSubKey also opens the key if it already exists. The values overwrite whatever
            // a previous test left, such as LoadLastConfig 0 or Precision 7.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
            {
                key.SetValue("ConfigPath", Path.Combine(folder, "Config"));
                key.SetValue("DataPath", Path.Combine(folder, "Data"));
                // LoadLastConfig 1 makes Open load Last.osc when it exists. Precision 4 is the
                // four decimals the csv and txt exports show.
                key.SetValue("LoadLastConfig", 1, RegistryValueKind.DWord);
                key.SetValue("Precision", 4, RegistryValueKind.DWord);
                key.SetValue("ShowToolTips", 1, RegistryValueKind.DWord);
                key.SetValue("ShowMeasurements", 0, RegistryValueKind.DWord);
            }
        }

        private const string PreferencesKey = @"Software\RentaZa\TracerDAQ\Preferences\Oscilloscope";

        /// <summary>
        /// ConfigFolder and DataFolder match the ConfigPath and DataPath values that Start writes.
        /// </summary>
        private static string ConfigFolder { get { return Path.Combine(folder, "Config"); } }

        private static string DataFolder { get { return Path.Combine(folder, "Data"); } }

        /// <summary>Opens the oscilloscope as the main window does.</summary>
        private static OscilloscopeForm Open(Edition edition)
        {
            OscilloscopeForm form = new OscilloscopeForm(edition);
            form.Show();
            Ui.Pump(200);
            return form;
        }

        /// <summary>Starts, waits for a frame on both channels, stops.</summary>
        private static void Capture(OscilloscopeForm form)
        {
            Oscilloscope osc = form.OscilloscopeControl;
            int frames = 0;
            // A named delegate is used so the same handler can be removed after Stop.
            EventHandler counter = delegate { frames++; };
            osc.FrameCompleted += counter;
            Ui.Click(form, "startToolStripMenuItem");
            // A frame must have completed before Stop is clicked, so the caller finds waveforms
            // once Capture returns.
            Assert.True(Ui.Pump(() => frames > 0, 5000), "no frame");
            Ui.Click(form, "stopToolStripMenuItem");
            // Removing the counter keeps later captures on the same form from calling into this
            // finished local.
            osc.FrameCompleted -= counter;
            Assert.True(Ui.Pump(() => osc.Status == Status.Idle, 5000), "still running");
        }

        /// <summary>A click on one item of a multi-select list: that item alone is selected.</summary>
        private static void Select(ListBox list, int index)
        {
            // ClearSelected comes first because setting SelectedIndex on a multi-select ListBox
            // adds to the selection rather than replacing it.
            list.ClearSelected();
            list.SelectedIndex = index;
        }

        /// <summary>
        /// Reads a public property by name through reflection. GetProperty returns null for an
        /// unknown name, which makes this call throw NullReferenceException.
        /// </summary>
        private static object Property(object target, string name)
        {
            return target.GetType().GetProperty(name).GetValue(target, null);
        }

        #endregion
    }
}
