using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Security.Principal;

namespace TracerDAQ.Applications
{
    static class Program
    {
        private static bool m_mutexCreated = false;
        private static Mutex m_applicatonMutex = null;
        private static string m_mutexName = String.Empty;

        // <summary>
        // The main entry point for the application.
        // </summary>
        [STAThread]
        static void Main()
        {
            //session-wide mutex so we don't run the application multiple times. This is neccessary because hardware resources need to be assigned and we can't have them assigned to diferent processes
            m_mutexName = "Local\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            // initiallyOwned is false; only the created flag decides whether this is the first
            // copy in the session.
            m_applicatonMutex = new Mutex(false, m_mutexName, out m_mutexCreated);
            // The mutex stays referenced in a static field so it lives until the process exits and
            // keeps later copies out.
            if (m_mutexCreated)
            {
                
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new mainForm());
            }
            else
            {
                string userMessage = string.Format("An instance of {0} is already running.", Assembly.GetExecutingAssembly().GetName().Name);
                userMessage += Environment.NewLine;
                userMessage += Environment.NewLine;
                userMessage += "Only one instance is permitted to run to ensure exclusive use of daq hardware resources.";
                MessageBox.Show(userMessage, Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // No message loop is running here, so Main simply returns after this and the
                // process exits.
                Application.Exit();
            }

        }
    }
}
