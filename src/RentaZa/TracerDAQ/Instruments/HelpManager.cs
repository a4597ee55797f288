using System;
using System.Windows.Forms;


namespace RentaZa.TracerDAQ.Instruments
{
	public class HelpManager
	{
		#region Class Data
		/// <summary>
		/// The path is fixed when the class is first used, relative to the executable's folder.
		/// </summary>
		static string m_helpFile = Application.StartupPath + "\\tracerdaqhelp.chm";
		const string m_helpFileName = "\\tracerdaqhelp.chm";
		#endregion

		#region Object Constructor
		protected HelpManager() { }
		#endregion

		#region Public Methods
		/// <summary>
		/// This method is used to open the HTML help file.
		/// </summary>
		/// <param name="parentForm">The parent form.</param>
		/// <param name="URL">The URL is used to open a specific help page.</param>
		public static void ShowHelp(Form parentForm, string URL)
		{
			try
			{
				// Any failure to open the help file is ignored, so the call never throws to the
				// caller.
				Help.ShowHelp(parentForm, m_helpFile, URL);
			}
			catch (Exception) { }
		}
		#endregion
	}
}
