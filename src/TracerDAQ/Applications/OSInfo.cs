using System;
using System.Windows.Forms;
using System.IO;

namespace TracerDAQ.Applications
{
    public class OSInfo
    {
        /// <summary>
        /// Vista reports major version 6. Only that exact value counts as Vista; every other major
        /// version counts as not Vista.
        /// </summary>
        private const int m_majorVersionVista = 6;

        // our member objects
        private System.OperatingSystem m_Os;
        /// <summary>
        /// These values are captured once in the constructor, so the properties return a snapshot
        /// rather than querying the OS again.
        /// </summary>
        private System.Version m_OsVersion;
        private System.PlatformID m_PlatformId;
        private string m_SystemDirectory;
        private string m_userAppDataPathBase;
        private string m_pathSeparator;

        /// <summary>
        /// constructor
        /// </summary>
        public OSInfo()
        {
            // get OS specific info
            m_Os = Environment.OSVersion;
            m_OsVersion = m_Os.Version;
            m_PlatformId = m_Os.Platform;
            m_SystemDirectory = Environment.SystemDirectory;

            // Get the database path used by Windows
            // Since this path has a version number and lot changed between Windows2000 and Vista the same code must work
            // for both OSes.

            // Notes: the code removes the last 3 entries of the application's user data path
            // to find the "UserAppDataPath" base.

            string temp = Application.UserAppDataPath;
            string userAppDataPath = temp;

            // UserAppDataPath ends in three folders below the base. For example,
            // "C:\a\b\Co\Prod\1.0" splits into 6 parts, and keeping the first 3 gives "C:\a\b".
            string[] userAppData = userAppDataPath.Split(System.IO.Path.DirectorySeparatorChar);

            // Kept as a string because String.Join takes a string separator. The same value is
            // exposed through PathSeparator.
            m_pathSeparator = Char.ToString(System.IO.Path.DirectorySeparatorChar);

            // With 3 or fewer parts nothing is left once the three trailing folders are dropped,
            // so UserAppDataPathBase stays null.
            if (userAppData.Length > 3)
            {
                m_userAppDataPathBase = String.Join(m_pathSeparator, userAppData, 0, userAppData.Length - 3);
            }
        }

        /// <summary>
        /// properties used to access member object OperatingSystem
        /// </summary>
        public System.OperatingSystem Os
        {
            get { return m_Os; }
        }

        /// <summary>
        /// properties used to access member object OsVersion
        /// </summary>
        public System.Version OsVersion
        {
            get { return m_OsVersion; }
        }

        /// <summary>
        /// properties used to access member object PlatformId
        /// </summary>
        public System.PlatformID PlatformID
        {
            get { return m_PlatformId; }
        }

        /// <summary>
        /// property used to check if OS is not a Vista derivative
        /// </summary>
        public bool IsWindows2000
        {
            // Always the exact opposite of IsWindowsVista.
            get { return !IsWindowsVista; }
        }

        /// <summary>
        /// property used to check if OS is a Vista derivative. Other platforms report their own
        /// version numbers (a Linux kernel 6.x also has major version 6), so only Windows counts.
        /// </summary>
        public bool IsWindowsVista
        {
            get { return (m_PlatformId == PlatformID.Win32NT && m_Os.Version.Major == m_majorVersionVista); }
        }

        /// <summary>
        /// property used to get the "system directory" -ie C:\Windows\system32
        /// </summary>
        public string SystemDirectory
        {
            get { return m_SystemDirectory; }
        }

        /// <summary>
        /// property used to get the drive where windows is located
        /// </summary>
        public string SystemDrive
        {
            // use first two chars [x:] since it will be a root drive letter
            get { return (m_SystemDirectory.Substring(0, 2)); }
        }

        /// <summary>
        /// property used to get the partial path where user's configuration file is located.
        /// The path will be OS dependent.
        /// </summary>
        public string UserAppDataPathBase
        {
            get { return m_userAppDataPathBase; }
        }

        /// <summary>
        /// property used to get the path separator from the OS
        /// </summary>
        public string PathSeparator
        {
            get { return m_pathSeparator; }
        }
    }
}
