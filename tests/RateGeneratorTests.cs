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
                Ui.WhenShown<MccDaqEditor>(dialog =>
                {
                    ListView rows = (ListView)dialog.Controls.Find("daqListView", true)[0];
                    Press(rows, Keys.Shift | Keys.Insert); // AutoFill All
                    ComboBox channelList = (ComboBox)dialog.Controls.Find("betaSelectionList", true)[0];
                    channels = new object[channelList.Items.Count];
                    channelList.Items.CopyTo(channels, 0);
                    ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
                });
                Ui.Click(form, "dAQConfigurationToolStripMenuItem");

                Assert.Equal(new object[] { "Co0", "Co1" }, channels);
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
                ChooseCounterOutputs(form);
                Gen(form).ChannelGroup = new ChannelGroup(1, new Channel(true, new Pulse(1000f, 50f, PulseState.Low)));

                Ui.Click(form, "startToolStripMenuItem");
                Assert.Equal(Status.Running, Gen(form).Status);
                Assert.Equal("Running", StatusText(form));
                Assert.InRange(Rate(0), 950, 1050);

                Ui.Click(form, "stopToolStripMenuItem");
                Assert.Equal("Idle", StatusText(form));
                Ui.Pump(300); // the output thread stops the board within one 100 ms pass
                Assert.Equal(0, Rate(0));
            }
        }

        [Theory]
        [InlineData(false, 100f)]
        [InlineData(true, 2000f)]
        public void NewRebuildsTheDefaultChannelOrResumesLastRgcThenOpensTheHardwareSettings(bool loadLast, float frequency)
        {
            SetPreferences(folder, loadLast, true);
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 2000f;
                Gen(form).SaveTempConfig(Path.Combine(folder, "Last.rgc"));
                Pulse(form).Frequency = 5000f;
                bool hardwareSettingsShown = false;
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
                ChooseCounterOutputs(form);
                Ui.WhenShown<RateGeneratorChannelConfigEditor>(dialog =>
                {
                    ((NumericUpDown)dialog.Controls.Find("frequencyNumericUpDown", true)[0]).Value = 2000;
                    ((NumericUpDown)dialog.Controls.Find("dutyCycleNumericUpDown", true)[0]).Value = 25;
                    ((ComboBox)dialog.Controls.Find("initialStateComboBox", true)[0]).SelectedItem = PulseState.High;
                    ((Button)dialog.Controls.Find(ok ? "okButton" : "cancelButton", true)[0]).PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");

                Assert.Equal(frequency, Pulse(form).Frequency);
                Assert.Equal(duty, Pulse(form).DutyCycle);
                Assert.Equal(idle, Pulse(form).InitialState);
                Ui.Click(form, "startToolStripMenuItem");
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
                Ui.WhenShown<RateGeneratorChannelConfigEditor>(dialog =>
                {
                    NumericUpDown count = (NumericUpDown)dialog.Controls.Find("numberOfChannelsNumericUpDown", true)[0];
                    maximum = count.Maximum;
                    count.Value = maximum;
                    ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
                });
                Ui.Click(form, "channelConfigurationToolStripMenuItem");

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
                Ui.WhenShown<RateGeneratorDisplayConfigEditor>(dialog =>
                {
                    title = dialog.Text;
                    ((CheckBox)dialog.Controls.Find("enableHotspotCheckBox", true)[0]).Checked = false;
                    ((ComboBox)dialog.Controls.Find("colorSchemeComboBox", true)[0]).SelectedItem = ColorScheme.Rainbow;
                    ((Button)dialog.Controls.Find(ok ? "okButton" : "cancelButton", true)[0]).PerformClick();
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
                ChooseCounterOutputs(form);
                if (keys)
                    Key(form, 0x100, Keys.F5);
                else
                    ClickDisplay(form, DisplayRectangle(form, "daqRun"));
                Assert.Equal("Running", StatusText(form));
                Assert.InRange(Rate(0), 95, 105);

                if (keys)
                    Key(form, 0x100, Keys.Pause);
                else
                    ClickDisplay(form, DisplayRectangle(form, "daqStop"));
                Assert.Equal("Idle", StatusText(form));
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
                ChooseCounterOutputs(form);
                Pulse(form).Frequency = start;
                ClickDisplay(form, (Rectangle)typeof(Pulse).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Pulse(form)));
                TextBox editor = (TextBox)Gen(form).Controls.Find("valueEditor", true)[0];
                Assert.True(editor.Visible);

                editor.Text = typed;
                TypeEnter(editor);

                Assert.False(editor.Visible);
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
                ChooseCounterOutputs(form);
                Pulse(form).Frequency = 1000f;
                FieldInfo pulseRectangle = typeof(Pulse).GetField(hotspot, BindingFlags.NonPublic | BindingFlags.Instance);
                ClickDisplay(form, pulseRectangle != null ? (Rectangle)pulseRectangle.GetValue(Pulse(form)) : DisplayRectangle(form, hotspot), wheel);

                Assert.InRange(Pulse(form).Frequency, frequency * 0.9999f, frequency * 1.0001f);
                Assert.Equal(duty, Pulse(form).DutyCycle);
                Assert.Equal(idle, Pulse(form).InitialState);
                Assert.Equal(enabled, Gen(form).ChannelGroup.GetChannel(0).Enabled);
            }
        }

        [Fact]
        public void ProfessionalDrivesBothCounterOutputsAndTheChannelArrowPicksTheOneShown()
        {
            using (RateGeneratorForm form = Open(Edition.Professional))
            {
                ChooseCounterOutputs(form);
                ClickDisplay(form, DisplayRectangle(form, "channelNumberUpArrow"));
                Pulse second = Gen(form).ChannelGroup.GetChannel(1).Pulse;
                ClickDisplay(form, second.frequencyEditRect);
                TextBox editor = (TextBox)Gen(form).Controls.Find("valueEditor", true)[0];
                editor.Text = "2000";
                TypeEnter(editor);

                Ui.Click(form, "startToolStripMenuItem");
                Assert.InRange(Rate(0), 95, 105);
                Assert.InRange(Rate(1), 1900, 2100);
            }
        }

        [Fact]
        public void UserSlotSavesAndLoadsBack()
        {
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                ToolStripItem load = MenuItem(form, "user3ToolStripMenuItem_Load");
                Hover(form, "loadConfigurationToolStripMenuItem");
                Assert.False(load.Enabled);

                Pulse(form).Frequency = 2000f;
                Ui.Click(form, "user3ToolStripMenuItem_Save");
                Assert.True(File.Exists(Path.Combine(folder, "User3.rgc")));
                Assert.Equal("Rate Generator - User3 configuration", form.Text);

                Pulse(form).Frequency = 5000f;
                Hover(form, "loadConfigurationToolStripMenuItem");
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
                WhenMessageBox(text => { question = text; return answer; });
                Ui.Click(form, "user5ToolStripMenuItem_Save");

                Assert.Contains("User5.rgc already exists", question);
                Hover(form, "loadConfigurationToolStripMenuItem");
                Ui.Click(form, "user5ToolStripMenuItem_Load");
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
                WhenFileDialog("Save", path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem");
                Assert.True(File.Exists(path));

                Pulse(form).Frequency = 5000f;
                WhenFileDialog("Open", path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem1");
                Assert.Equal(2000f, Pulse(form).Frequency);
                Assert.EndsWith("bench.rgc configuration", form.Text);
            }
        }

        [Theory]
        [InlineData("VIFNG", "The config file has an invalid format for this device.")]
        [InlineData("VIRTG", "The config file is corrupted.")]
        public void LoadingAForeignOrCutFileIsRefusedWithAMessage(string type, string message)
        {
            string path = Path.Combine(folder, "bad.rgc");
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(type);
                writer.Write(12345L);
            }
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 2000f;
                string shown = null;
                WhenMessageBox(text => { shown = text; return "OK"; });
                WhenFileDialog("Open", path);
                Ui.Click(form, "namedConfigurationToolStripMenuItem1");

                Assert.Equal(message, shown);
                Assert.Equal(2000f, Pulse(form).Frequency);
            }
        }

        [Theory]
        [InlineData(true, 3000f, "Rate Generator - Last.rgc configuration")]
        [InlineData(false, 100f, "Rate Generator - Default configuration")]
        public void ClosingWritesLastRgcWhichTheNextWindowResumesWhenPreferred(bool loadLast, float frequency, string title)
        {
            SetPreferences(folder, loadLast, true);
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Pulse(form).Frequency = 3000f;
                form.Close();
            }
            Assert.True(File.Exists(Path.Combine(folder, "Last.rgc")));
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Assert.Equal(frequency, Pulse(form).Frequency);
                Assert.Equal(title, form.Text);
            }
        }

        [Fact]
        public void PreferencesAreStoredAndHandedToTheWindow()
        {
            string other = Path.Combine(folder, "other");
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.WhenShown<RateGeneratorPreferences>(dialog =>
                {
                    dialog.Controls.Find("configurationFilePathTextBox", true)[0].Text = other;
                    ((CheckBox)dialog.Controls.Find("loadLastConfigCheckBox", true)[0]).Checked = true;
                    ((CheckBox)dialog.Controls.Find("showToolTipsCheckBox", true)[0]).Checked = false;
                    ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
                });
                Ui.Click(form, "preferencesToolStripMenuItem");

                Assert.True(Directory.Exists(other));
                Assert.Equal(other, Gen(form).ConfigFolder);
                Assert.False(((ToolStripMenuItem)MenuItem(form, "toolTipsToolStripMenuItem")).Checked);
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
            File.WriteAllText(Path.Combine(folder, "file.txt"), "");
            using (RateGeneratorForm form = Open(Edition.Standard))
            {
                Ui.WhenShown<RateGeneratorPreferences>(dialog =>
                {
                    dialog.Controls.Find("configurationFilePathTextBox", true)[0].Text = Path.Combine(folder, "file.txt", "Config");
                    // Mono closes the dialog before the OK handler runs; Windows keeps it open with a message.
                    WhenMessageBox(text => "OK");
                    ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
                    if (dialog.Visible)
                        ((Button)dialog.Controls.Find("cancelButton", true)[0]).PerformClick();
                });
                Ui.Click(form, "preferencesToolStripMenuItem");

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
                for (int i = 0; i < clicks; i++)
                    Ui.Click(form, "toolTipsToolStripMenuItem");
                Assert.Equal(shown, ((ToolStripMenuItem)MenuItem(form, "toolTipsToolStripMenuItem")).Checked);
                bool active = !shown;
                Ui.WhenShown<MccDaqEditor>(dialog =>
                {
                    ListView rows = (ListView)dialog.Controls.Find("daqListView", true)[0];
                    Press(rows, Keys.Shift | Keys.Insert); // a row without errors shows the descriptive tips
                    Rectangle device = rows.Items[0].SubItems[1].Bounds;
                    Raise(rows, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, device.X + device.Width / 2, device.Y + device.Height / 2, 0));
                    active = ((ToolTip)typeof(MccDaqEditor).GetField("daqDeviceToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Active;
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
                WhenMessageBox(text => { help = text; return "OK"; });
                Ui.Click(form, "helpTopicsToolStripMenuItem");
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
                Gen(form).ChannelGroup = new ChannelGroup(1, new Channel(true, new Pulse(frequency, 25f, PulseState.Low)));

                Assert.Equal("ChannelGroup.Channel0.Pulse.Frequency was set to an invalid value.", StatusText(form));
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
                WhenMessageBox(text =>
                {
                    shown = text;
                    ChooseCounterOutputsWhenAsked();
                    return "OK";
                });
                Ui.Click(form, "startToolStripMenuItem");
                Ui.Pump(() => Gen(form).Status == Status.Idle && shown != null, 5000);

                Assert.Contains("You will need to configure the hardware settings", shown);
                Ui.Click(form, "startToolStripMenuItem");
                Assert.InRange(Rate(0), 95, 105);
            }
        }

        #region Helpers

        private const string PreferencesKey = @"Software\RentaZa\TracerDAQ\Preferences\RateGenerator";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rg-tests-" + Guid.NewGuid().ToString("N"));
        private readonly object[] savedPreferences;

        public RateGeneratorTests()
        {
            Driver.Install();
            // The settings dialogs keep their undo copy in %TEMP% (Windows always sets it; without
            // it they write to c:\, which is no folder here).
            if (Environment.GetEnvironmentVariable("TEMP") == null)
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath().TrimEnd('/'));
            Directory.CreateDirectory(folder);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey))
            {
                if (key != null)
                    savedPreferences = new object[] { key.GetValue("ConfigPath"), key.GetValue("LoadLastConfig"), key.GetValue("ShowToolTips") };
            }
            SetPreferences(folder, false, true);
        }

        public void Dispose()
        {
            foreach (Timer timer in watching)
                timer.Dispose();
            watching.Clear();
            foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
                if (open is RateGeneratorForm)
                    open.Close();
            if (savedPreferences == null)
                Registry.CurrentUser.DeleteSubKeyTree(PreferencesKey, false);
            else
                SetPreferences((string)savedPreferences[0], Convert.ToBoolean(savedPreferences[1]), Convert.ToBoolean(savedPreferences[2]));
            Directory.Delete(folder, true);
        }

        private static void SetPreferences(string configPath, bool loadLast, bool toolTips)
        {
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
            Ui.Pump(100);
            return form;
        }

        private static RateGenerator Gen(Form form)
        {
            return (RateGenerator)form.Controls["rateGenerator1"];
        }

        private static string StatusText(Form form)
        {
            return ((StatusStrip)form.Controls["statusStrip1"]).Items[0].Text;
        }

        /// <summary>Edit > DAQ Hardware Settings: AutoFill All (Shift+Insert on the rows), OK.</summary>
        private static void ChooseCounterOutputs(RateGeneratorForm form)
        {
            ChooseCounterOutputsWhenAsked();
            Ui.Click(form, "dAQConfigurationToolStripMenuItem");
        }

        private static void ChooseCounterOutputsWhenAsked()
        {
            Ui.WhenShown<MccDaqEditor>(dialog =>
            {
                Press((ListView)dialog.Controls.Find("daqListView", true)[0], Keys.Shift | Keys.Insert);
                ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
            });
        }

        /// <summary>Pulses per second that counter input k counts over half a second.</summary>
        private static double Rate(int counter)
        {
            int count = 0;
            MccDaq.CClear(0, counter);
            Stopwatch watch = Stopwatch.StartNew();
            Ui.Pump(500);
            MccDaq.CIn(0, counter, ref count);
            return count / watch.Elapsed.TotalSeconds;
        }

        private static ToolStripItem MenuItem(Form form, string name)
        {
            return Find(form.MainMenuStrip.Items, name);
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == name)
                    return item;
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                ToolStripItem found = menu == null ? null : Find(menu.DropDownItems, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static void Hover(Form form, string name)
        {
            typeof(ToolStripItem).GetMethod("OnMouseHover", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(MenuItem(form, name), new object[] { EventArgs.Empty });
        }

        /// <summary>Answers the next message box (Mono's own form) with the button the function names for its text.</summary>
        private static void WhenMessageBox(Func<string, string> answer)
        {
            WhenWindow("MessageBoxForm", box =>
            {
                string button = answer((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                ClickButton(box, button);
            });
        }

        /// <summary>Types the path into the next file dialog (Mono's own form) and presses Save or Open.</summary>
        private static void WhenFileDialog(string button, string path)
        {
            WhenWindow("DialogForm", dialog =>
            {
                foreach (Control control in dialog.Controls)
                    if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                        control.Text = path;
                ClickButton(dialog, button);
            });
        }

        private static readonly System.Collections.Generic.List<Timer> watching = new System.Collections.Generic.List<Timer>();

        private static void WhenWindow(string typeName, Action<Form> action)
        {
            Timer timer = new Timer();
            watching.Add(timer);
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == typeName && open.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        action(open);
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static void ClickButton(Form form, string text)
        {
            foreach (Control control in form.Controls)
                if (control is Button && control.Text == text)
                {
                    ((Button)control).PerformClick();
                    return;
                }
            throw new ArgumentException("no button " + text);
        }

        private static Pulse Pulse(Form form)
        {
            return Gen(form).ChannelGroup.GetChannel(0).Pulse;
        }

        private static Rectangle DisplayRectangle(Form form, string name)
        {
            object rectangles = typeof(RateGenerator).GetField("displayRectangles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gen(form));
            return (Rectangle)rectangles.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rectangles);
        }

        private static InstrumentPanel Display(Form form)
        {
            foreach (Control control in Gen(form).Controls)
                if (control is InstrumentPanel)
                    return (InstrumentPanel)control;
            return null;
        }

        /// <summary>Moves the pointer onto the display's hotspot, then clicks the left button there or turns the wheel.</summary>
        private static void ClickDisplay(Form form, Rectangle hotspot, int wheel = 0)
        {
            int x = hotspot.X + hotspot.Width / 2, y = hotspot.Y + hotspot.Height / 2;
            Raise(Display(form), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            if (wheel != 0)
                Raise(Display(form), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, x, y, wheel));
            else
            {
                Raise(Display(form), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                Raise(Display(form), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
            Ui.Pump(50);
        }

        /// <summary>A key message (WM_KEYDOWN 0x100, WM_KEYUP 0x101) to the display, which hands it to the instrument.</summary>
        private static void Key(Form form, int message, Keys key)
        {
            Message m = Message.Create(Display(form).Handle, message, (IntPtr)(int)key, IntPtr.Zero);
            object[] args = new object[] { m };
            typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Display(form), args);
            Ui.Pump(50);
        }

        private static void TypeEnter(Control control)
        {
            Raise(control, "OnKeyPress", new KeyPressEventArgs('\r'));
            Ui.Pump(100);
        }

        private static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        private static void Press(Control control, Keys keys)
        {
            Raise(control, "OnKeyDown", new KeyEventArgs(keys));
        }

        #endregion
    }
}
