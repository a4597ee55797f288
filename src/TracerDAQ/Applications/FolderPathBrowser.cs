using System.Windows.Forms;

namespace TracerDAQ.Applications
{
    public class FolderPathBrowser
    {
        private string m_Path = null;

        public FolderPathBrowser()
        {
        }

        /// <summary>
        /// Returns the chosen folder, or defaultPath unchanged when the dialog is cancelled or
        /// closed.
        /// </summary>
        public string Browse(string defaultPath)
        {
            m_Path = defaultPath;

            // Create a new folder browser dialog
            System.Windows.Forms.FolderBrowserDialog FolderBrowser = new System.Windows.Forms.FolderBrowserDialog();

            // Start browsing at the given default path
            FolderBrowser.SelectedPath = m_Path;

            // Add a button to create a new folder
            FolderBrowser.ShowNewFolderButton = true;

            if (FolderBrowser.ShowDialog() == DialogResult.OK)
            {
                m_Path = FolderBrowser.SelectedPath;
            }

            return m_Path;
        }
    }
}
