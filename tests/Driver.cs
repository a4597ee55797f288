using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// Installs the simulated board's driver files (stubs/daq/install.sh) into a registry folder
    /// of the test run, once, and reads the vendor file as the main window does. The user's own
    /// settings of the program (HKCU\Software\RentaZa\TracerDAQ, which the tests and the forms
    /// write) are put back as they were after each test class that changes them, and when the
    /// test run ends.
    /// </summary>
    public static class Driver
    {
        private static bool installed;

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs/daq/install.sh")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        public static void Install()
        {
            if (installed)
                return;
            string registry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            ProcessStartInfo start = new ProcessStartInfo("sh", "stubs/daq/install.sh");
            start.WorkingDirectory = Root;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process install = Process.Start(start))
            {
                install.WaitForExit();
                if (install.ExitCode != 0)
                    throw new InvalidOperationException("install.sh failed");
            }
            ULPropsInfo.ReadULPropsFile();
            Save(SettingsKey);
            AppDomain.CurrentDomain.DomainUnload += delegate { Restore(); };
            installed = true;
        }

        private const string SettingsKey = @"Software\RentaZa\TracerDAQ";
        private static readonly List<System.Action> restore = new List<System.Action>();

        /// <summary>Puts the user's settings of the program back as they were before the first test.</summary>
        public static void Restore()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            restore.ForEach(action => action());
        }

        /// <summary>Adds the steps that write the key, its values and its subkeys back as they are now.</summary>
        private static void Save(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                if (key == null)
                    return;
                restore.Add(() => Registry.CurrentUser.CreateSubKey(path).Close());
                foreach (string name in key.GetValueNames())
                {
                    object value = key.GetValue(name);
                    RegistryValueKind kind = key.GetValueKind(name);
                    restore.Add(delegate
                    {
                        using (RegistryKey back = Registry.CurrentUser.CreateSubKey(path))
                            back.SetValue(name, value, kind);
                    });
                }
                foreach (string sub in key.GetSubKeyNames())
                    Save(path + "\\" + sub);
            }
        }
    }
}
