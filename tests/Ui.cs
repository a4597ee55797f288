using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// Drives the program's windows as a user does: menu items by name, dialogs as they open,
    /// and the message loop while the instruments' threads work.
    /// </summary>
    public static class Ui
    {
        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Pump(int milliseconds)
        {
            Pump(() => false, milliseconds);
        }

        /// <summary>Clicks the menu item of this name, wherever it is in the form's menus.</summary>
        public static void Click(Form form, string itemName)
        {
            Item(form, itemName).PerformClick();
        }

        /// <summary>
        /// Rests the mouse on the menu item of this name, so its MouseHover handlers run (Mono
        /// raises MouseHover only for items inside a drop-down menu).
        /// </summary>
        public static void Hover(Form form, string itemName)
        {
            Call(Item(form, itemName), "OnMouseHover", EventArgs.Empty);
        }

        /// <summary>Opens and closes a menu, as a user's click looking into it.</summary>
        public static void OpenMenu(Form form, string itemName)
        {
            ToolStripMenuItem menu = Item(form, itemName);
            menu.ShowDropDown();
            Pump(50);
            menu.HideDropDown();
        }

        /// <summary>The menu item of this name in the form's main menu (or its first menu strip).</summary>
        public static ToolStripMenuItem Item(Form form, string itemName)
        {
            ToolStripMenuItem found = Item((form.MainMenuStrip ?? form.Controls.OfType<MenuStrip>().First()).Items, itemName);
            if (found == null)
                throw new ArgumentException("no menu item " + itemName);
            return found;
        }

        // Mono's ToolStripItemCollection.Find does not look inside drop-down menus.
        private static ToolStripMenuItem Item(ToolStripItemCollection items, string itemName)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                ToolStripMenuItem found = item.Name == itemName ? item : Item(item.DropDownItems, itemName);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The control of this name among the parent's, at any depth.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A field of the object, public or not, of its type or the nearest base type that has it.</summary>
        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Declared);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Calls a method of the object, public or not, of its type or the nearest base type that
        /// has it (as Windows calls the On... methods for input). Of overloads, the one that the
        /// arguments fit; null fits any class.
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(Declared))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == name && parameters.Length == args.Length && parameters.All(p => args[p.Position] == null
                        || (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).IsInstanceOfType(args[p.Position])))
                        return method.Invoke(target, args);
                }
            throw new ArgumentException(name);
        }

        /// <summary>A key pressed on the control (its OnKeyDown).</summary>
        public static void KeyDown(Control control, Keys keys)
        {
            Call(control, "OnKeyDown", new KeyEventArgs(keys));
        }

        /// <summary>A key message (WM_KEYDOWN 0x100, WM_KEYUP 0x101) as the control gets it from Windows.</summary>
        public static void KeyMessage(Control control, int message, Keys key)
        {
            Call(control, "ProcessKeyMessage", Message.Create(control.Handle, message, (IntPtr)(int)key, IntPtr.Zero));
        }

        /// <summary>
        /// Edit > DAQ Hardware Settings: AutoFill All, OK. Returns the rows as device|channel|range.
        /// </summary>
        public static List<string> ConfigureDaq(Form form, Action<MccDaqEditor> inspect = null)
        {
            List<string> rows = new List<string>();
            WhenShown<MccDaqEditor>(dialog => rows = AutoFill(dialog, inspect));
            Click(form, "dAQConfigurationToolStripMenuItem");
            return rows;
        }

        /// <summary>
        /// In the DAQ Hardware Settings: AutoFill All (Shift+Insert on the rows), the inspection if
        /// any, then OK. Returns the rows as device|channel|range.
        /// </summary>
        public static List<string> AutoFill(MccDaqEditor dialog, Action<MccDaqEditor> inspect = null)
        {
            ListView list = Find<ListView>(dialog, "daqListView");
            KeyDown(list, Keys.Shift | Keys.Insert);
            if (inspect != null)
                inspect(dialog);
            List<string> rows = list.Items.Cast<ListViewItem>()
                .Select(row => row.SubItems[1].Text + "|" + row.SubItems[3].Text + "|" + row.SubItems[5].Text).ToList();
            Find<Button>(dialog, "okButton").PerformClick();
            return rows;
        }

        /// <summary>The text of the item of this name on the form's status strip.</summary>
        public static string StatusText(Form form, string label = "statusToolStripStatusLabel")
        {
            return form.Controls.OfType<StatusStrip>().First().Items[label].Text;
        }

        /// <summary>The instrument's display, which takes the mouse and the keys.</summary>
        public static Control Display(Instrument instrument)
        {
            return Field<Control>(instrument, "displayPanel");
        }

        /// <summary>
        /// A mouse event on an instrument's display as the display hands it on: the instrument's
        /// OnDisplayMouse + what (Move, Down, Up, Wheel), with the display as sender.
        /// </summary>
        public static void Mouse(Instrument instrument, string what, MouseButtons button, Point at, int clicks = 0, int delta = 0)
        {
            Call(instrument, "OnDisplayMouse" + what, Display(instrument), new MouseEventArgs(button, clicks, at.X, at.Y, delta));
        }

        /// <summary>
        /// Moves the mouse onto the middle of a rectangle drawn on the instrument's display and
        /// clicks the left button there, or turns the wheel by this much.
        /// </summary>
        public static void ClickAt(Instrument instrument, Rectangle where, int wheel = 0)
        {
            if (where.IsEmpty)
                throw new ArgumentException("not drawn");
            Point at = new Point(where.X + where.Width / 2, where.Y + where.Height / 2);
            Mouse(instrument, "Move", MouseButtons.None, at);
            if (wheel != 0)
                Mouse(instrument, "Wheel", MouseButtons.None, at, 0, wheel);
            else
            {
                Mouse(instrument, "Down", MouseButtons.Left, at, 1);
                Mouse(instrument, "Up", MouseButtons.Left, at, 1);
            }
            Pump(50);
        }

        /// <summary>Whether the DAQ Hardware Settings dialog, as it opens from Edit, shows its tool tips.</summary>
        public static bool DaqSettingsToolTips(Form form)
        {
            bool shown = false;
            WhenShown<MccDaqEditor>(dialog =>
            {
                shown = dialog.showApplicationToolTips;
                Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Click(form, "dAQConfigurationToolStripMenuItem");
            return shown;
        }

        /// <summary>In the DAQ Hardware Settings: a row's channel chosen from its drop-down list.</summary>
        public static void ChooseChannel(MccDaqEditor dialog, int row, string channel)
        {
            ListView rows = Find<ListView>(dialog, "daqListView");
            System.Drawing.Rectangle arrow = rows.Items[row].SubItems[4].Bounds;
            MouseEventArgs at = new MouseEventArgs(MouseButtons.None, 0, arrow.X + 2, arrow.Y + 2, 0);
            Call(rows, "OnMouseMove", at);
            Call(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            ComboBox list = Find<ComboBox>(dialog, "betaSelectionList");
            if (!Pump(() => list.DroppedDown, 2000))
                throw new InvalidOperationException("the row's channel list did not open");
            list.SelectedItem = channel;
            list.DroppedDown = false;
            Call(list, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        private static readonly List<Timer> watches = new List<Timer>();

        /// <summary>Runs tick from the message loop every 50 ms, until its timer is disposed or Unwatch.</summary>
        public static Timer Watch(EventHandler tick)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += tick;
            watches.Add(timer);
            timer.Start();
            return timer;
        }

        /// <summary>Ends the watches of a test (in its Dispose), so that none outlives it.</summary>
        public static void Unwatch()
        {
            watches.ForEach(timer => timer.Dispose());
            watches.Clear();
        }

        /// <summary>
        /// Runs the action on the first visible window that matches, once it opens while the code
        /// runs (a modal dialog, a message box), from the dialog's own message loop.
        /// </summary>
        public static void WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            Timer timer = null;
            timer = Watch(delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open.Visible && match(open))
                    {
                        timer.Dispose();
                        action(open);
                        return;
                    }
            });
        }

        /// <summary>Runs the action on the first window of type T that opens, as WhenShown above.</summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            WhenShown(open => open is T, open => action((T)open));
        }

        /// <summary>
        /// Answers the next message box (Mono's own form, which draws its text) with the button
        /// of this text, after handing its text to read.
        /// </summary>
        public static void AnswerMessageBox(string button, Action<string> read = null)
        {
            WhenShown(open => open.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm", box =>
            {
                if (read != null)
                    read(Field<string>(box, "msgbox_text"));
                box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        /// <summary>
        /// Edit > Preferences: types a folder that cannot be created into the box of this name,
        /// presses OK, then Cancel. Returns the text of the message box that OK showed (null for
        /// none); the dialog shows it as it refuses to close.
        /// </summary>
        public static string PreferencesRefuse<T>(Form form, string box, string folder) where T : Form
        {
            string message = null;
            WhenShown<T>(dialog =>
            {
                Find<TextBox>(dialog, box).Text = folder;
                AnswerMessageBox("OK", text => message = text);
                Find<Button>(dialog, "okButton").PerformClick();
                Find<Button>(dialog, "cancelButton").PerformClick();
            });
            Click(form, "preferencesToolStripMenuItem");
            return message;
        }

        /// <summary>
        /// Answers the next file dialog (Mono's own form): picks the file type (its FilterIndex,
        /// from 1), types the path and presses Open or Save.
        /// </summary>
        public static void AnswerFileDialog(string path, int filterIndex = 1)
        {
            WhenShown(open => open.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", form =>
            {
                FileDialog dialog = Field<FileDialog>(form, "owner");
                Field<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = filterIndex - 1;
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        /// <summary>Sets a voltage on an analog output of the simulated board (range code 1, ±10 V).</summary>
        public static void SetVoltage(int channel, double volts)
        {
            int counts = (int)Math.Round((volts + 10.0) / 20.0 * 65535.0);
            MccDaq.AOut(0, channel, 1, counts);
        }
    }
}
