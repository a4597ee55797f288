using System;
using System.Diagnostics;
using System.IO;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Tests
{
    /// <summary>
    /// Installs the simulated board's driver files (stubs/daq/install.sh) into a registry folder
    /// of the test run, once, and reads the vendor file as the main window does.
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
            installed = true;
        }
    }
}
