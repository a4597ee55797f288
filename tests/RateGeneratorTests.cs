/*
 * Drives a Rate Generator window the way a user does, through menu items, dialogs, clicks on the
 * drawn display and key messages, all by way of the Ui helpers, and checks the result on the
 * channel settings, the status strip, files and the registry. Output is measured by reading back
 * counts from the matching counter input while the message loop runs. Each test gets its own
 * temporary configuration folder, and the registry preferences point at it before any window
 * opens. Dispose stops the dialog watchers, closes any generator windows and only then deletes the
 * folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Xunit;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// The Rate Generator's jobs, run through RateGeneratorForm as the main window builds it, on the
    /// simulated board: its pulse output k is counted by its counter input k.
    /// </summary>
    public class RateGeneratorTests : IDisposable
    {
        [Fact]
        public void DaqHardwareSettingsListTheBoardsCounterOutputs()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                object[] channels = null;
                // The inspection runs inside AutoFill, after Shift+Insert has filled the rows and
                // before OK, so the channel list it copies is the one the filled row offers.
                Ui.ConfigureDaq(form, dialog =>
                {
                    ComboBox channelList = Ui.Find<ComboBox>(dialog, "betaSelectionList");
                    channels = new object[channelList.Items.Count];
                    channelList.Items.CopyTo(channels, 0);
                });

                Assert.Equal(new object[] { "Co0", "Co1" }, channels);
                // After OK, the first cluster of the MCC configuration holds what AutoFill chose:
                // the board's name in Alpha and the first counter output in Beta.
                ConfigCluster chosen = ((MccDaqConfig)Gen(form).DaqSettings.Config).GetConfigClusters()[0];
                Assert.Contains("SIM-DAQ", chosen.Alpha);
                Assert.Equal("Co0", chosen.Beta);
            }
        }

        [Fact]
        public void StartOutputsTheRateTheCounterInputCountsAndStopEndsIt()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                // Replaces the whole group with one enabled channel at 1000 Hz, 50 % duty and an
                // idle-low state, so the measured rate has a known target.
                Gen(form).ChannelGroup = new ChannelGroup(1, new Channel(true, new Pulse(1000f, 50f, PulseState.Low)));

                Ui.Click(form, "startToolStripMenuItem");
                Assert.Equal(Status.Running, Gen(form).Status);
                Assert.Equal("Running", Ui.StatusText(form));
                // A ±5 % band: Rate pumps the loop for about half a second and divides by the time
                // that really passed, so a few pulses either way stay inside.
                Assert.InRange(Rate(0), 950, 1050);

                Ui.Click(form, "stopToolStripMenuItem");
                Assert.Equal("Idle", Ui.StatusText(form));
                Ui.Pump(300); // the output thread stops the board within one 100 ms pass
                // Once the output has stopped, no pulse arrives between clearing the counter and
                // reading it back, so the rate is exactly zero.
                Assert.Equal(0, Rate(0));
            }
        }

        [Theory]
        [InlineData(false, 100f)]
        [InlineData(true, 2000f)]
        public void NewRebuildsTheDefaultChannelOrResumesLastRgcThenOpensTheHardwareSettings(bool loadLast, float frequency)
        {
            // The second argument decides the case: without Load Last, New goes back to the
            // default 100 Hz channel; with it, New reads Last.rgc back in.
            SetPreferences(folder, loadLast, true);
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                // Last.rgc is written at 2000 Hz, and the frequency is then moved to 5000 Hz, so a
                // result of 2000 can only have come from the file.
                Pulse(form).Frequency = 2000f;
                Gen(form).SaveTempConfig(Path.Combine(folder, "Last.rgc"));
                Pulse(form).Frequency = 5000f;
                bool hardwareSettingsShown = false;
                // The watcher has to be registered before the click, because New opens the
                // hardware dialog modally and the click returns only after the dialog closes.
                Ui.WhenShown<MccDaqEditor>(dialog => { hardwareSettingsShown = true; dialog.Close(); });

                Ui.Click(form, "newToolStripMenuItem");

                Assert.True(hardwareSettingsShown);
                Assert.Equal(frequency, Pulse(form).Frequency);
            }
        }

        [Theory]
        [InlineData(true, 2000f, 25f, PulseState.High)]
        [InlineData(false, 100f, 50f, PulseState.Low)]
        public void ChannelSettingsSetFrequencyDutyCycleAndIdleStateOrCancelRestoresThem(bool ok, float frequency, float duty, PulseState idle)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                // The dialog always gets 2000 Hz, 25 % and High, and the test then presses OK or
                // Cancel. With Cancel, the expected values are the defaults that were in place
                // before the dialog opened.
                Ui.WhenShown<RateGeneratorChannelConfigEditor>(dialog =>
                {
                    Ui.Find<NumericUpDown>(dialog, "frequencyNumericUpDown").Value = 2000;
                    Ui.Find<NumericUpDown>(dialog, "dutyCycleNumericUpDown").Value = 25;
                    Ui.Find<ComboBox>(dialog, "initialStateComboBox").SelectedItem = PulseState.High;
                    Ui.Find<Button>(dialog, ok ? "okButton" : "cancelButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");

                Assert.Equal(frequency, Pulse(form).Frequency);
                Assert.Equal(duty, Pulse(form).DutyCycle);
                Assert.Equal(idle, Pulse(form).InitialState);
                Ui.Click(form, "startToolStripMenuItem");
                // The output has to follow the settings that were kept. For the Cancel row, 100 Hz
                // × 0.95 to 1.05 gives a band of 95 to 105.
                Assert.InRange(Rate(0), frequency * 0.95, frequency * 1.05);
            }
        }

        [Theory]
        [InlineData(Edition.Standard, 1)]
        [InlineData(Edition.Professional, 2)]
        public void StandardEditionOffersOneChannelProfessionalEveryCounterOutput(Edition edition, int channels)
        {
            using (RateGeneratorForm form = Open(edition))
            {
                decimal maximum = 0;
                // The number of channels is pushed up to the dialog's own maximum, so one run
                // checks both the limit and that OK applies it to the group.
                Ui.WhenShown<RateGeneratorChannelConfigEditor>(dialog =>
                {
                    NumericUpDown count = Ui.Find<NumericUpDown>(dialog, "numberOfChannelsNumericUpDown");
                    maximum = count.Maximum;
                    count.Value = maximum;
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");

                // The simulated board offers two counter outputs, as the first test shows, and
                // only the Professional edition can use both.
                Assert.Equal(channels, maximum);
                Assert.Equal(channels, Gen(form).ChannelGroup.NumberOfChannels);
            }
        }

        [Theory]
        [InlineData(true, false, ColorScheme.Rainbow)]
        [InlineData(false, true, ColorScheme.DeepSea)]
        public void DisplaySettingsSetHotspotsAndColourSchemeOrCancelRestoresThem(bool ok, bool hotspots, ColorScheme scheme)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                string title = null;
                // Both rows change the same two controls. OK keeps hotspots off and Rainbow;
                // Cancel leaves the values the window started with, hotspots on and DeepSea.
                Ui.WhenShown<RateGeneratorDisplayConfigEditor>(dialog =>
                {
                    title = dialog.Text;
                    Ui.Find<CheckBox>(dialog, "enableHotspotCheckBox").Checked = false;
                    Ui.Find<ComboBox>(dialog, "colorSchemeComboBox").SelectedItem = ColorScheme.Rainbow;
                    Ui.Find<Button>(dialog, ok ? "okButton" : "cancelButton").PerformClick();
                });
                Ui.Click(form, "displayConfigurationToolStripMenuItem");

                Assert.Equal("Rate Generator Display Settings", title);
                Assert.Equal(hotspots, Gen(form).HotspotEnabled);
                Assert.Equal(scheme, Gen(form).ColorScheme);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RunAndStopDrawnOnTheDisplayOrF5AndBreakStartAndStopTheOutput(bool keys)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                // Sends a raw WM_KEYDOWN (0x100) to the display panel through ProcessKeyMessage,
                // and then pumps so the handling can finish.
                if (keys)
                {
                    Ui.KeyMessage(Ui.Display(Gen(form)), 0x100, Keys.F5);
                    Ui.Pump(50);
                }
                else
                    Ui.ClickAt(Gen(form), DisplayRectangle(form, "daqRun"));
                Assert.Equal("Running", Ui.StatusText(form));
                // The window starts with the default 100 Hz channel, so the band is 95 to 105.
                Assert.InRange(Rate(0), 95, 105);

                if (keys)
                {
                    Ui.KeyMessage(Ui.Display(Gen(form)), 0x100, Keys.Pause);
                    Ui.Pump(50);
                }
                else
                    Ui.ClickAt(Gen(form), DisplayRectangle(form, "daqStop"));
                Assert.Equal("Idle", Ui.StatusText(form));
                Ui.Pump(300);
                Assert.Equal(0, Rate(0));
            }
        }

        [Theory]
        [InlineData("frequencyEditRect", 1000f, "3000", 3003.003f, 50f)]      // a whole divisor of the 1 MHz clock
        [InlineData("frequencyEditRect", 1000f, "1000000", 250000f, 50f)]    // clock / 4
        [InlineData("frequencyEditRect", 1000f, "0.0001", 0.0002328306f, 50f)] // clock / (2^32 - 1)
        [InlineData("dutyCycleEditRect", 1000f, "25", 1000f, 25f)]
        [InlineData("dutyCycleEditRect", 1000f, "100", 1000f, 99f)]
        [InlineData("dutyCycleEditRect", 1000f, "0", 1000f, 1f)]
        [InlineData("dutyCycleEditRect", 100000f, "73", 100000f, 72f)]      // 11 % steps at 10 clocks a period
        public void ValueTypedOnTheDisplayIsHeldToWhatTheBoardsClockCanMake(string field, float start, string typed, float frequency, float duty)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                Pulse(form).Frequency = start;
                // Clicking the field's drawn rectangle, read from a private Pulse field, opens the
                // valueEditor text box over the display.
                Ui.ClickAt(Gen(form), Ui.Field<Rectangle>(Pulse(form), field));
                TextBox editor = Ui.Find<TextBox>(Gen(form), "valueEditor");
                Assert.True(editor.Visible);

                editor.Text = typed;
                // Enter is delivered as a '\r' key press, which commits the typed text and hides
                // the editor.
                TypeEnter(editor);

                Assert.False(editor.Visible);
                // Held values are divisors of the clock and come back as floats, so the frequency
                // is compared within ±0.01 % and the duty to three decimals.
                Assert.InRange(Pulse(form).Frequency, frequency * 0.9999f, frequency * 1.0001f);
                Assert.Equal(duty, Pulse(form).DutyCycle, 3);
            }
        }

        [Theory]
        [InlineData("frequencyUpArrowHotspotRect", 0, 1010.101f, 50f, PulseState.Low, true)]   // one step of the third digit, to a divisor of the clock
        [InlineData("frequencyDownArrowHotspotRect", 0, 999.001f, 50f, PulseState.Low, true)]
        [InlineData("frequencyUpArrowHotspotRect", -120, 999.001f, 50f, PulseState.Low, true)] // the wheel's turn decides the way
        [InlineData("dutyCycleUpArrowHotspotRect", 0, 1000f, 51f, PulseState.Low, true)]
        [InlineData("dutyCycleDownArrowHotspotRect", 0, 1000f, 49f, PulseState.Low, true)]
        [InlineData("initStateUpArrowHotspotRect", 0, 1000f, 50f, PulseState.High, true)]
        [InlineData("channelEnable", 0, 1000f, 50f, PulseState.Low, false)]
        public void ArrowsAndEnableDrawnOnTheDisplayStepTheChannel(string hotspot, int wheel, float frequency, float duty, PulseState idle, bool enabled)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                Pulse(form).Frequency = 1000f;
                // Arrow hotspots are private Pulse fields. When Pulse has no field of that name,
                // as with channelEnable, the rectangle comes from the display's own rectangles.
                FieldInfo pulseRectangle = typeof(Pulse).GetField(hotspot, BindingFlags.NonPublic | BindingFlags.Instance);
                // With a wheel value, ClickAt turns the wheel instead of clicking. This is why the
                // row with -120 on the up arrow expects the down arrow's result.
                Ui.ClickAt(Gen(form), pulseRectangle != null ? (Rectangle)pulseRectangle.GetValue(Pulse(form)) : DisplayRectangle(form, hotspot), wheel);

                // Up from 1000 Hz: 1 MHz / 1000 gives 1000 clocks a period, and one step takes it
                // to 990 clocks, which is 1010.101 Hz.
                Assert.InRange(Pulse(form).Frequency, frequency * 0.9999f, frequency * 1.0001f);
                Assert.Equal(duty, Pulse(form).DutyCycle);
                Assert.Equal(idle, Pulse(form).InitialState);
                // Only a click on channelEnable changes the enable state. Every other row has to
                // leave the channel enabled.
                Assert.Equal(enabled, Gen(form).ChannelGroup.GetChannel(0).Enabled);
            }
        }

        [Fact]
        public void AFrequencyTypedWhileRunningReprogramsTheOutputWithoutAnExtraPass()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.ConfigureDaq(form);
                Ui.Click(form, "startToolStripMenuItem");
                int passes = 0;
                // The handler is attached after Start, so it counts only the passes that follow
                // the typed change.
                Gen(form).PulseChanged += delegate { passes++; };
                Ui.ClickAt(Gen(form), Pulse(form).frequencyEditRect);
                TextBox editor = Ui.Find<TextBox>(Gen(form), "valueEditor");
                editor.Text = "2000";
                TypeEnter(editor);
                // Pump returns early only if a third pass comes. Otherwise it waits the full
                // second, so the count covers about ten output passes.
                Ui.Pump(() => passes > 2, 1000); // the output thread passes every 100 ms

                Assert.Equal(2, passes); // the change's own, then the output thread's
                Assert.InRange(Rate(0), 1900, 2100);
            }
        }

        [Fact]
        public void ProfessionalDrivesBothCounterOutputsAndTheChannelArrowPicksTheOneShown()
        {
            using (RateGeneratorForm form = Open(Edition.Professional))
            {
                Ui.ConfigureDaq(form);
                // The up arrow moves the display to channel 1, which makes the second pulse's edit
                // rectangle the one that is drawn.
                Ui.ClickAt(Gen(form), DisplayRectangle(form, "channelNumberUpArrow"));
                Pulse second = Gen(form).ChannelGroup.GetChannel(1).Pulse;
                Ui.ClickAt(Gen(form), second.frequencyEditRect);
                TextBox editor = Ui.Find<TextBox>(Gen(form), "valueEditor");
                editor.Text = "2000";
                TypeEnter(editor);

                Ui.Click(form, "startToolStripMenuItem");
                // Channel 0 keeps its default of 100 Hz, while channel 1 runs at the 2000 Hz typed
                // into it, and the two are read on their own counter inputs.
                Assert.InRange(Rate(0), 95, 105);
                Assert.InRange(Rate(1), 1900, 2100);
            }
        }

        [Fact]
        public void UserSlotSavesAndLoadsBack()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                ToolStripItem load = Ui.Item(form, "user3ToolStripMenuItem_Load");
                // Hover runs the menu's MouseHover handlers, which set each Load item's enabled
                // state; without it, Enabled would not be refreshed.
                Ui.Hover(form, "loadConfigurationToolStripMenuItem");
                // The Load item stays disabled while the folder has no User3.rgc.
                Assert.False(load.Enabled);

                Pulse(form).Frequency = 2000f;
                Ui.Click(form, "user3ToolStripMenuItem_Save");
                Assert.True(File.Exists(Path.Combine(folder, "User3.rgc")));
                // After saving, the window's title names the slot it was saved to.
                Assert.Equal("Rate Generator - User3 configuration", form.Text);

                Pulse(form).Frequency = 5000f;
                Ui.Hover(form, "loadConfigurationToolStripMenuItem");
                Assert.True(load.Enabled);
                Ui.Click(form, "user3ToolStripMenuItem_Load");
                Assert.Equal(2000f, Pulse(form).Frequency);
            }
        }

        [Theory]
        [InlineData("Yes", 3000f)]
        [InlineData("No", 2000f)]
        public void SavingOverAUserSlotAsksFirst(string answer, float frequency)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 2000f;
                Ui.Click(form, "user5ToolStripMenuItem_Save");
                Pulse(form).Frequency = 3000f;
                string question = null;
                // The second save into the same slot asks first. The answer has to be registered
                // before the click, because the message box is modal.
                Ui.AnswerMessageBox(answer, text => question = text);
                Ui.Click(form, "user5ToolStripMenuItem_Save");

                Assert.Contains("User5.rgc already exists", question);
                Ui.Hover(form, "loadConfigurationToolStripMenuItem");
                Ui.Click(form, "user5ToolStripMenuItem_Load");
                // "Yes" overwrites the slot with 3000 Hz, and "No" leaves the first save's 2000
                // Hz.
                Assert.Equal(frequency, Pulse(form).Frequency);
            }
        }

        [Fact]
        public void NamedConfigurationSavesAndLoadsBack()
        {
            string path = Path.Combine(folder, "bench.rgc");
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 2000f;
                // The file dialog is answered the same way for the save and for the later load;
                // the Load menu's item carries the "1" suffix.
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem");
                Assert.True(File.Exists(path));

                Pulse(form).Frequency = 5000f;
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem1");
                Assert.Equal(2000f, Pulse(form).Frequency);
                // Loading a named file puts its name into the title.
                Assert.EndsWith("bench.rgc configuration", form.Text);
            }
        }

        [Theory]
        [InlineData("VIFNG", "The config file has an invalid format for this device.")]
        [InlineData("VIRTG", "The config file is corrupted.")]
        public void LoadingAForeignOrCutFileIsRefusedWithAMessage(string type, string message)
        {
            string path = Path.Combine(folder, "bad.rgc");
            // BinaryWriter writes the type string with a length prefix and then an 8-byte number.
            // The first row's tag gives the invalid-format message, and the second row's tag gives
            // the corrupted-file message.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(type);
                writer.Write(12345L);
            }
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 2000f;
                string shown = null;
                Ui.AnswerMessageBox("OK", text => shown = text);
                Ui.AnswerFileDialog(path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem1");

                Assert.Equal(message, shown);
                // A refused file leaves the channel exactly as it was before the load.
                Assert.Equal(2000f, Pulse(form).Frequency);
            }
        }

        [Theory]
        [InlineData(true, 3000f, "Rate Generator - Last.rgc configuration")]
        [InlineData(false, 100f, "Rate Generator - Default configuration")]
        public void ClosingWritesLastRgcWhichTheNextWindowResumesWhenPreferred(bool loadLast, float frequency, string title)
        {
            // Last.rgc is written when the window closes, whatever the preference says.
            // LoadLastConfig decides only whether the next window resumes from it.
            SetPreferences(folder, loadLast, true);
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 3000f;
                // Close triggers the save, and the using block's Dispose comes after it.
                form.Close();
            }
            Assert.True(File.Exists(Path.Combine(folder, "Last.rgc")));
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Assert.Equal(frequency, Pulse(form).Frequency);
                // The title shows where the channel came from: Last.rgc when it was resumed,
                // Default otherwise.
                Assert.Equal(title, form.Text);
            }
        }

        [Fact]
        public void PreferencesAreStoredAndHandedToTheWindow()
        {
            // The folder does not exist before OK, so Directory.Exists shows that the preferences
            // dialog creates it.
            string other = Path.Combine(folder, "other");
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.WhenShown<RateGeneratorPreferences>(dialog =>
                {
                    Ui.Find<Control>(dialog, "configurationFilePathTextBox").Text = other;
                    Ui.Find<CheckBox>(dialog, "loadLastConfigCheckBox").Checked = true;
                    Ui.Find<CheckBox>(dialog, "showToolTipsCheckBox").Checked = false;
                    Ui.Find<Button>(dialog, "okButton").PerformClick();
                });
                Ui.Click(form, "preferencesToolStripMenuItem");

                Assert.True(Directory.Exists(other));
                Assert.Equal(other, Gen(form).ConfigFolder);
                Assert.False(Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
                // Preferences are stored as the path string and as 1 or 0 DWORDs, the same layout
                // SetPreferences writes.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
                {
                    Assert.Equal(other, key.GetValue("ConfigPath"));
                    Assert.Equal(1, key.GetValue("LoadLastConfig"));
                    Assert.Equal(0, key.GetValue("ShowToolTips"));
                }
            }
        }

        [Fact]
        public void PreferencesKeepTheFolderWhenTheNewOneCannotBeMade()
        {
            // Creates a plain file, so that a folder below it cannot be created.
            File.WriteAllText(Path.Combine(folder, "file.txt"), "");
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                string bad = Path.Combine(folder, "file.txt", "Config");
                // The dialog refuses OK with a message and is then cancelled. Neither the window's
                // folder nor the registry may change.
                Assert.Contains("could not be created", Ui.PreferencesRefuse<RateGeneratorPreferences>(form, "configurationFilePathTextBox", bad));
                Assert.Equal(folder, Gen(form).ConfigFolder);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
                    Assert.Equal(folder, key.GetValue("ConfigPath"));
            }
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void ToolTipsItemTurnsTheHardwareDialogsTipsOnAndOff(int clicks, bool shown)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                // No clicks keep the preference's tips on, and one click turns them off.
                for (int i = 0; i < clicks; i++)
                    Ui.Click(form, "toolTipsToolStripMenuItem");
                Assert.Equal(shown, Ui.Item(form, "toolTipsToolStripMenuItem").Checked);
                // Starts at the opposite of the expected value, so the assertion fails if the
                // dialog never opened or the handler never reached its tooltip.
                bool active = !shown;
                Ui.WhenShown<MccDaqEditor>(dialog =>
                {
                    ListView rows = Ui.Find<ListView>(dialog, "daqListView");
                    Ui.KeyDown(rows, Keys.Shift | Keys.Insert); // a row without errors shows the descriptive tips
                    Rectangle device = rows.Items[0].SubItems[1].Bounds;
                    // Moves the mouse over the middle of the first row's device cell, which is
                    // where the device tooltip can become active.
                    Ui.Call(rows, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, device.X + device.Width / 2, device.Y + device.Height / 2, 0));
                    active = Ui.Field<ToolTip>(dialog, "daqDeviceToolTip").Active;
                    dialog.Close();
                });
                Ui.Click(form, "dAQConfigurationToolStripMenuItem");

                Assert.Equal(shown, active);
            }
        }

        [Fact]
        public void AboutShowsTheProductBoxAndHelpAsksForTheRateGeneratorPage()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                string about = null;
                Ui.WhenShown<AboutForm>(dialog => { about = dialog.Text; dialog.Close(); });
                Ui.Click(form, "aboutToolStripMenuItem");
                Assert.Equal("About TracerDAQ", about);

                // Mono hands the page to a CHM viewer, and says so in a message box when it has none.
                string help = null;
                Ui.AnswerMessageBox("OK", text => help = text);
                Ui.Click(form, "helpTopicsToolStripMenuItem");
                // The viewer reports from outside the click, so the test pumps for up to five
                // seconds until the message box has handed over its text.
                Ui.Pump(() => help != null, 5000);
                Assert.Contains("tracerdaqhelp.chm::/4-Rate_Generator/RG_Intro.htm", help);
            }
        }

        [Theory]
        [InlineData(50f)]
        [InlineData(2e7f)]
        public void AChannelGroupOutsideOneHundredHertzToTenMegahertzIsReportedAndLeftOut(float frequency)
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                // The frequency is outside 100 Hz to 10 MHz, while the duty of 25 % is valid.
                Gen(form).ChannelGroup = new ChannelGroup(1, new Channel(true, new Pulse(frequency, 25f, PulseState.Low)));

                Assert.Equal("ChannelGroup.Channel0.Pulse.Frequency was set to an invalid value.", Ui.StatusText(form));
                // The refused frequency falls back to 100 Hz, while the valid duty of 25 % from
                // the same group is kept.
                Assert.Equal(100f, Pulse(form).Frequency);
                Assert.Equal(25f, Pulse(form).DutyCycle);
            }
        }

        [Fact]
        public void StartWithoutHardwareSettingsExplainsAndOpensThem()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                string shown = null;
                // The hardware dialog opens only after this box is answered, so its watcher is
                // registered from inside the box's read callback.
                Ui.AnswerMessageBox("OK", text =>
                {
                    shown = text;
                    Ui.WhenShown<MccDaqEditor>(dialog => Ui.AutoFill(dialog));
                });
                Ui.Click(form, "startToolStripMenuItem");
                // Waits up to five seconds until the refused Start has settled back to Idle and
                // the message has been read.
                Ui.Pump(() => Gen(form).Status == Status.Idle && shown != null, 5000);

                Assert.Contains("You will need to configure the hardware settings", shown);
                Ui.Click(form, "startToolStripMenuItem");
                // The second Start finds the settings that AutoFill made and runs the default 100
                // Hz channel.
                Assert.InRange(Rate(0), 95, 105);
            }
        }

        #region Helpers

        private const string PreferencesKey = @"Software\RentaZa\TracerDAQ\Preferences\RateGenerator";
        /// <summary>
        /// A new GUID-named folder for each test instance, so tests never share configuration
        /// files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rg-tests-" + Guid.NewGuid().ToString("N"));
        public RateGeneratorTests()
        {
            Driver.Install();
            // The settings dialogs keep their undo copy in %TEMP% (Windows always sets it; without
            // it they write to c:\, which is no folder here).
            if (Environment.GetEnvironmentVariable("TEMP") == null)
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath().TrimEnd('/'));
            // Points the preferences at the new folder, with Load Last off and tool tips on,
            // before any window reads them.
            Directory.CreateDirectory(folder);
            SetPreferences(folder, false, true);
        }

        public void Dispose()
        {
            // Timers are stopped first, so no leftover watcher acts on a window while it closes.
            Ui.Unwatch();
            // OpenForms is copied, because closing a form removes it from the collection being
            // walked.
            foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
                if (open is RateGeneratorForm)
                    open.Close();
            Driver.Restore();
            Directory.Delete(folder, true);
        }

        private static void SetPreferences(string configPath, bool loadLast, bool toolTips)
        {
            // CreateSubKey opens the key if it is there and creates it if not.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PreferencesKey))
            {
                key.SetValue("ConfigPath", configPath, RegistryValueKind.String);
                key.SetValue("LoadLastConfig", loadLast ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("ShowToolTips", toolTips ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        private static RateGeneratorForm Open(Edition edition)
        {
            RateGeneratorForm form = new RateGeneratorForm(edition);
            form.Show();
            // Pumps the loop for 100 ms, so the window's startup messages are handled before a
            // test drives it.
            Ui.Pump(100);
            return form;
        }

        private static RateGenerator Gen(Form form)
        {
            // The cast fails if the form has no control named rateGenerator1 or if that control is
            // of another type.
            return (RateGenerator)form.Controls["rateGenerator1"];
        }

        /// <summary>Pulses per second that counter input k counts over half a second.</summary>
        private static double Rate(int counter)
        {
            int count = 0;
            MccDaq.CClear(0, counter);
            Stopwatch watch = Stopwatch.StartNew();
            Ui.Pump(500);
            MccDaq.CIn(0, counter, ref count);
            // Divides by the time that really passed, not by 0.5 s: for example, 52 counts over
            // 0.52 s give 100 per second.
            return count / watch.Elapsed.TotalSeconds;
        }

        private static Pulse Pulse(Form form)
        {
            // Always channel 0. Professional tests read other channels through GetChannel
            // directly.
            return Gen(form).ChannelGroup.GetChannel(0).Pulse;
        }

        private static Rectangle DisplayRectangle(Form form, string name)
        {
            // First reads the private displayRectangles object, then the named Rectangle field
            // inside it.
            return Ui.Field<Rectangle>(Ui.Field<object>(Gen(form), "displayRectangles"), name);
        }

        private static void TypeEnter(Control control)
        {
            Ui.Call(control, "OnKeyPress", new KeyPressEventArgs('\r'));
            // Pumps so the committed value has been applied before the caller reads it back.
            Ui.Pump(100);
        }

        #endregion
    }
}
