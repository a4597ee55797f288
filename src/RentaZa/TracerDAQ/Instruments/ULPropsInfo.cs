/*
 * Looks up an install directory in the registry, then parses a text file in that directory into
 * static contact fields. GoToTracerDAQProURL later reads one of those fields to open a web page.
 * The fields start null and get values only when ReadULPropsFile runs. It must therefore run
 * before GoToTracerDAQProURL, or that method does nothing. Because the class is static, values
 * persist until the next read overwrites them.
 */
using System;
using Microsoft.Win32;
using RentaZa.TracerDAQ.Instruments;
using System.IO;

namespace RentaZa.TracerDAQ.Instruments
{
    public static class ULPropsInfo
    {
        // Universal Library section
        public static string companyName;
        public static string phoneNumber;
        public static string faxNumber;
        public static string address1;
        public static string address2;
        public static string email;
        public static string website;

        //*************************************************************************************
        // Reads the install path from the RootDir value of HKLM:\Software\Universal Library
        //*************************************************************************************
        public static string GetInstallPath()
        {
            string keyName = @"Software\Universal Library";
            RegistryKey regKey;
            object dataVal = "";

            // When the key is missing, OpenSubKey returns null and dataVal stays the empty string.
            // A missing RootDir value gives null, which Convert.ToString also turns into an empty
            // string, so the file is then looked up relative to the working directory.
            regKey = Registry.LocalMachine.OpenSubKey(keyName);
            if (regKey != null)
                dataVal = regKey.GetValue("RootDir");
            return Convert.ToString(dataVal);
        }
        //*************************************************************************************
        // Read install path to ULProps.txt and sets the company name, address, email, and website
        //*************************************************************************************
        public static void ReadULPropsFile()
        {
            string line;
            // The path is built by plain concatenation, so RootDir must already end with a
            // separator: a RootDir of C:\UL\ gives C:\UL\ULProps.txt.
            string filePath = GetInstallPath() + "ULProps.txt";
            try
            {
                TextReader tr = new StreamReader(filePath);
                while ((line = tr.ReadLine()) != null)
                {
                    // pos is one past the last colon, so the value is everything after the last
                    // ':' on the line. For example, "email:abc" yields "abc".
                    int pos = line.LastIndexOf(':') + 1;
                    // Keys are matched anywhere in the line and tested in this order, and only the
                    // first match on a line sets a field. A key that appears again later
                    // overwrites the earlier value.
                    if (line.Contains("company:"))
                        companyName = line.Substring(pos);
                    else if (line.Contains("phone1:"))
                        phoneNumber = line.Substring(pos);
                    else if (line.Contains("fax:"))
                        faxNumber = line.Substring(pos);
                    else if (line.Contains("address1:"))
                        address1 = line.Substring(pos);
                    else if (line.Contains("address2:"))
                        address2 = line.Substring(pos);
                    else if (line.Contains("email:"))
                        email = line.Substring(pos);
                    else if (line.Contains("website:"))
                        website = line.Substring(pos);
                }
                tr.Close();
            }
            catch (Exception)
            {
                // Any failure, whether opening or reading, is replaced by a plain Exception naming
                // the path. The caught exception is not attached to it.
                string errMsg = String.Format("Unable to open the following Universal Library file;\n{0}\n\nPlease make sure that the Universal Library is properly installed.", filePath);
                throw new Exception(errMsg);
            }
        }
        public static void GoToTracerDAQProURL()
        {
            // Stays silent while website is null, either because ReadULPropsFile has not run or
            // because the file had no "website:" line. It also stays silent when website is empty.
            if (website != null && website != String.Empty)
            {
                // Process.Start hands this string to the shell, which opens it with the default
                // handler for URLs.
                string tracerDAQProURL = website + "/TracerDAQPro";
                System.Diagnostics.Process.Start(tracerDAQProURL);
            }
        }
    }
}
