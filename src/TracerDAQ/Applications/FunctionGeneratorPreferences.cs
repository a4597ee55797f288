/*
 * Function generator preferences dialog: it reads two folder paths and two flags from a per-user
 * registry key, lets the user edit them, and writes them back when OK is pressed. When the key is
 * missing, CreatePrefsInRegistry builds default Config and Data folders under an application-data
 * base and seeds the key; later reads fill any single missing value with a default and write that
 * default back. Each path box records its validity in its Tag, and the Validate methods enable OK
 * from it; leaving a box marked invalid restores the stored path. okButton_Click creates missing
 * folders, collects the ones that fail, stores the settings and sets DialogResult, and OnClosing
 * then keeps the dialog open while failures are listed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using RentaZa.TracerDAQ.Instruments;

using Microsoft.Win32;

namespace TracerDAQ.Applications
{
  public partial class FunctionGeneratorPreferences : System.Windows.Forms.Form
  {

     #region Class Properties
     /// <summary>
     /// These properties only read or write the backing fields that GetPrefsFromRegistry fills and
     /// okButton_Click updates; setting one changes neither the controls nor the registry.
     /// </summary>
     public string ConfigurationFilePath 
     {
         set { m_ConfigurationFilePath = value; }
         get { return m_ConfigurationFilePath; }
     }

     public string ArbitraryWaveformPath
     {
         set { m_ArbitraryWaveformPath = value; }
         get { return m_ArbitraryWaveformPath; }
     }

     public bool LoadLastConfig 
     {
         set{m_LoadLastConfig = value;}
         get{return m_LoadLastConfig;}
     }

     public bool ShowToolTips
     {
         set{m_ShowToolTips = value;}
         get{return m_ShowToolTips;}
     }
     #endregion


     #region Class Definition
     public FunctionGeneratorPreferences(FunctionGeneratorForm owner)
     {
        InitializeComponent();

        m_Owner = owner;
        m_CompanyName = ULPropsInfo.companyName;

        // An exact match on the full company name drops its " Corporation" suffix, so the registry
        // key and folder names use the short form; any other name is used unchanged.
        if (m_CompanyName.Equals("RentaZa Corporation"))
        {
           m_CompanyName = m_CompanyName.Replace(" Corporation", "");
        }

        GetPrefsFromRegistry();
     }
     #endregion

  
     #region Event Handlers
     /// <summary>
     /// Rereads the registry before filling the controls, so the dialog shows what is stored now,
     /// not what the constructor read. Tool tips follow the owner's ShowToolTips rather than this
     /// dialog's checkbox.
     /// </summary>
     private void StripChartPreferences_Load(object sender, System.EventArgs e)
     {
        GetPrefsFromRegistry();
        configurationFilePathTextBox.Text = m_ConfigurationFilePath;
        arbitraryWaveformPathTextBox.Text = m_ArbitraryWaveformPath;
        loadLastConfigCheckBox.Checked = m_LoadLastConfig;
        showToolTipsCheckBox.Checked = m_ShowToolTips;

        toolTip1.Active = m_Owner.ShowToolTips;
     }
      private void okButton_Click(object sender, System.EventArgs e)
      {
          // Reset on every OK press, so a second attempt after a failed close reports only that
          // attempt's paths.
          m_invalidPaths.Clear();
          m_validatePaths = true;

          m_LoadLastConfig = loadLastConfigCheckBox.Checked;
          m_ShowToolTips = showToolTipsCheckBox.Checked;

          string configPath = configurationFilePathTextBox.Text;
          string waveformPath = arbitraryWaveformPathTextBox.Text;

          // A folder that cannot be created, including an empty entry, which CreateDirectory
          // rejects, goes into m_invalidPaths and leaves m_ConfigurationFilePath at its previous
          // value. StorePrefsInRegistry then writes that previous value.
          if (!Directory.Exists(configPath))
          {
              try
              {
                  Directory.CreateDirectory(configPath);
                  m_ConfigurationFilePath = configurationFilePathTextBox.Text;
              }
              catch 
              {
                  m_invalidPaths.Add(configPath);
              }
          }
          else 
          {
              m_ConfigurationFilePath = configurationFilePathTextBox.Text;
          }

         if (!Directory.Exists(waveformPath))
         {
             try
             {
                 Directory.CreateDirectory(waveformPath);
                 m_ArbitraryWaveformPath = arbitraryWaveformPathTextBox.Text;
             }
             catch 
             {
                 m_invalidPaths.Add(waveformPath);
             }
         }
         else 
         {
             m_ArbitraryWaveformPath = arbitraryWaveformPathTextBox.Text;
         }

         StorePrefsInRegistry();
         // OK is given only now: Mono raises the closing events as soon as DialogResult is set,
         // and OnClosing needs the paths checked above.
         DialogResult = DialogResult.OK;
     }


     /// <summary>
     /// Turning validation off lets OnClosing close the dialog without reporting paths left over
     /// from an earlier OK attempt.
     /// </summary>
     private void CancelButton_Click(object sender, System.EventArgs e)
     {
        m_validatePaths = false;
     }


     protected override void OnClosing(CancelEventArgs e)
     {
        base.OnClosing(e);

        // Cancelling the close keeps the dialog open, with one message shown per path that failed.
        // Mono closes a Cancel before CancelButton_Click clears the flag, hence the result test.
        if (m_validatePaths && m_invalidPaths.Count > 0 && DialogResult == DialogResult.OK)
        {
           e.Cancel = true;

           string msg;
           foreach (string path in m_invalidPaths)
           {
              msg = string.Format
                 ("The path {0} could not be created.   ", path);
              msg += Environment.NewLine;
              msg += "Please verify the drive letter is valid and specify a new path.   ";

              MessageBox.Show(msg, Application.ProductName, 
                 MessageBoxButtons.OK, MessageBoxIcon.Hand);
           }
        }
     }


     protected override void OnHelpButtonClicked(CancelEventArgs e)
     {
        // Cancelling stops the form's own context-help mode, so a click shows the help page at
        // once.
        e.Cancel = true;
        HelpManager.ShowHelp(this, "/3-Function_Generator/Data_Operations/FG_Preferences.htm");
        base.OnHelpButtonClicked(e);
     }


      private void configurationFilePathBrowseButton_Click(object sender, System.EventArgs e)
      {
          // The browser starts at the current path, and its result goes straight into the field;
          // setting the text box then raises TextChanged, which validates it.
          m_ConfigurationFilePath = m_Browser.Browse(m_ConfigurationFilePath);
          configurationFilePathTextBox.Text = m_ConfigurationFilePath;
      }


      private void configurationFilePathTextBox_TextChanged(object sender, System.EventArgs e)
      {
          ValidateConfigFilePath();
      }


      // restores original value when failing validation test
      private void configurationFilePathTextBox_Leave(object sender, System.EventArgs e)
      {
          // Tag is null until the first TextChanged, so a box that was never edited is left alone.
          if (configurationFilePathTextBox.Tag != null)
          {
              if (!(bool)configurationFilePathTextBox.Tag)
              {
                  configurationFilePathTextBox.Text = m_ConfigurationFilePath;
              }
          }
      }


      private void arbitraryWaveformPathBrowseButton_Click(object sender, System.EventArgs e)
      {
          m_ArbitraryWaveformPath = m_Browser.Browse(m_ArbitraryWaveformPath);
          arbitraryWaveformPathTextBox.Text = m_ArbitraryWaveformPath;
      }


      private void arbitraryWaveformPathTextBox_TextChanged(object sender, System.EventArgs e)
      {
          ValidateArbitraryFilePath();
      }


      // restores original value when failing validation test
      private void arbitraryWaveformPathTextBox_Leave(object sender, System.EventArgs e)
      {
          if (arbitraryWaveformPathTextBox.Tag != null)
          {
              if (!(bool)arbitraryWaveformPathTextBox.Tag)
              {
                  arbitraryWaveformPathTextBox.Text = m_ArbitraryWaveformPath;
              }
          }
      }
      #endregion

     #region Private Member Functions
     /// <summary>
     /// Builds the path under HKEY_CURRENT_USER, for example "Software\" + "X" +
     /// "\TracerDAQ\Preferences\FunctionGenerator" for a company name X.
     /// </summary>
     private string CreateRegistrySubKey()
     {
        string subKey;
        subKey = regSubKeyPrefix + @m_CompanyName + regSubKeyPostfix;
        return subKey;
     }


     /// <summary>
     /// Runs only when the key does not exist. Suppose SystemDrive is "C:" and the separator is
     /// "\": on Vista the defaults become C:\ProgramData\&lt;company&gt;\TracerDAQ\Config and
     /// ...\Data. The folders are created outside the try, so a failure there reaches the caller
     /// instead of the message box. Returns null if the key cannot be created or if creation
     /// throws.
     /// </summary>
     private RegistryKey CreatePrefsInRegistry()
     {
        RegistryKey regKey = null;
        bool showToolTips = true;

        string userAppData;
        if (m_OSInfo.IsWindowsVista)
        {
            userAppData = m_OSInfo.SystemDrive + m_OSInfo.PathSeparator + "ProgramData";
        }
        else
        {
            userAppData = m_OSInfo.UserAppDataPathBase;
        }

        string  companyName = userAppData;
        companyName += m_OSInfo.PathSeparator + m_CompanyName;
        companyName += m_OSInfo.PathSeparator + "TracerDAQ";

        string configPath = companyName + m_OSInfo.PathSeparator + "Config";
        string waveformPath = companyName + m_OSInfo.PathSeparator + "Data";

        if (!Directory.Exists(companyName))
           Directory.CreateDirectory(companyName);

        if (!Directory.Exists(configPath))
           Directory.CreateDirectory(configPath);

        if (!Directory.Exists(waveformPath))
           Directory.CreateDirectory(waveformPath);

        try
        {
           regKey = Registry.CurrentUser.CreateSubKey(CreateRegistrySubKey());

           if (regKey != null)
           {
              regKey.SetValue("ConfigPath", 
                              configPath, RegistryValueKind.String);
              regKey.SetValue("ArbitraryWaveformPath", 
                              waveformPath, RegistryValueKind.String);
              regKey.SetValue("LoadLastConfig",       
                              showToolTips, RegistryValueKind.DWord);
              regKey.SetValue("ShowToolTips",         
                              showToolTips, RegistryValueKind.DWord);
           }
        }

        catch
        {
           MessageBox.Show("Unable to create registry sub key");
        }
        return regKey;
     }


     private RegistryKey OpenRegistrySubKey()
     {
        RegistryKey regKey = null;
        string subKey = CreateRegistrySubKey();

        // OpenSubKey returns null when the key is absent, which is how GetPrefsFromRegistry
        // detects a first run. Write access is requested because missing values are written back
        // later.
        regKey = Registry.CurrentUser.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
        return regKey;
     }
     
     
     private void GetPrefsFromRegistry()
     {
        // A freshly created key already holds all four values, so the StartupPath defaults below
        // apply only to values removed from an existing key.
        RegistryKey regKey = OpenRegistrySubKey();
        if (regKey == null)
        {
           regKey = CreatePrefsInRegistry();
        }

        if (regKey != null)
        {
            m_ConfigurationFilePath = 
               GetRegistryObject(regKey, "ConfigPath", Application.StartupPath + @"\Config");

            m_ArbitraryWaveformPath = 
               GetRegistryObject(regKey, "ArbitraryWaveformPath", Application.StartupPath + @"\Data");

            m_LoadLastConfig = 
               GetRegistryObject(regKey, "LoadLastConfig", true);

            m_ShowToolTips = 
               GetRegistryObject(regKey, "ShowToolTips", true);

           regKey.Close();
        }
     }


     private string GetRegistryObject(RegistryKey regKey, 
                              string valueName, string defaultValue)
     {
        string val;

        // A missing value is written back with its default, so later reads find it. A value that
        // is present is returned as text whatever its registry kind.
        object obj = regKey.GetValue(valueName);
        if (obj != null)
        {
            val = obj.ToString(); 
        }
        else
        {
           regKey.SetValue(valueName, defaultValue, RegistryValueKind.String);
           val = defaultValue;
        }

        return val;
     }


     private bool GetRegistryObject(RegistryKey regKey, string valueName, bool defaultValue)
     {
        bool val;
        // Booleans are stored as DWords. Convert.ToBoolean maps any nonzero number to true, so a
        // DWord of 1 reads as true.
        object obj = regKey.GetValue(valueName);
        if (obj != null)
            val = System.Convert.ToBoolean(obj);
        else
        {
           regKey.SetValue(valueName, defaultValue, RegistryValueKind.DWord);
           val = defaultValue;
        }

        return val;
     }


     private void StorePrefsInRegistry()
     {
        // If the key has disappeared since the dialog opened, nothing is written and the key is
        // not recreated.
        RegistryKey regKey = OpenRegistrySubKey();
        if (regKey != null)
        {
           // Write new values to registry
            regKey.SetValue("ConfigPath", 
               m_ConfigurationFilePath, RegistryValueKind.String);

            regKey.SetValue("ArbitraryWaveformPath", 
               m_ArbitraryWaveformPath, RegistryValueKind.String);

            regKey.SetValue("LoadLastConfig", 
               m_LoadLastConfig, RegistryValueKind.DWord);

            regKey.SetValue("ShowToolTips", 
               m_ShowToolTips, RegistryValueKind.DWord);
        }

        if (regKey != null)
        {
           regKey.Close();
        }
     }


     /// <summary>
     /// The flag picks only the colour, red or black; the text is shown either way. Both callers
     /// clear the label.
     /// </summary>
     private void UpdateStatusLabel(string msg, bool visible)
     {
         toolStripStatusLabel1.Text = msg;

         if (visible)
             toolStripStatusLabel1.ForeColor = Color.Red;
         else
             toolStripStatusLabel1.ForeColor = Color.Black;
     }


     /// <summary>
     /// OK stays disabled and Tag stays false while the box is empty; any other text counts as
     /// valid here. Whether the folder exists is checked later, in okButton_Click.
     /// </summary>
     private void ValidateConfigFilePath()
     {
         okButton.Enabled = false;
         configurationFilePathTextBox.Tag = false;

         if (configurationFilePathTextBox.Text == string.Empty)
         {
             okButton.Enabled = false;
             configurationFilePathTextBox.Tag = false;
             return;
         }

         UpdateStatusLabel("", false);
         okButton.Enabled = true;
         configurationFilePathTextBox.Tag = true;
     }


     private void ValidateArbitraryFilePath()
     {
         okButton.Enabled = false;
         arbitraryWaveformPathTextBox.Tag = false;
         
         if (arbitraryWaveformPathTextBox.Text == string.Empty)
         {
             okButton.Enabled = false;
             arbitraryWaveformPathTextBox.Tag = false;
             return;
         }

         UpdateStatusLabel("", false);
         okButton.Enabled = true;
         arbitraryWaveformPathTextBox.Tag = true;
     }
     #endregion
  }
}
