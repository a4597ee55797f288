using System;
using System.Threading;
using System.Windows.Forms;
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
            ToolStripItem found = Find(form.MainMenuStrip.Items, itemName);
            if (found == null)
                throw new ArgumentException("no menu item " + itemName);
            found.PerformClick();
        }

        // Mono's ToolStripItemCollection.Find does not look inside drop-down menus.
        private static ToolStripItem Find(ToolStripItemCollection items, string itemName)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Name == itemName ? item
                    : item is ToolStripMenuItem ? Find(((ToolStripMenuItem)item).DropDownItems, itemName) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Runs the action on the first window of type T that opens while the code runs (a modal
        /// dialog, a message box), from the dialog's own message loop.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    T dialog = open as T;
                    if (dialog != null && dialog.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        action(dialog);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Sets a voltage on an analog output of the simulated board (range code 1, ±10 V).</summary>
        public static void SetVoltage(int channel, double volts)
        {
            int counts = (int)Math.Round((volts + 10.0) / 20.0 * 65535.0);
            MccDaq.AOut(0, channel, 1, counts);
        }
    }
}
