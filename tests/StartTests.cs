/*
 * Opens the main window with the simulated driver and checks that it reads the company name. It
 * then opens the Rate Generator from its button and exits through File > Exit, checking that both
 * windows are disposed and that the generator has written Last.rgc into its configuration folder.
 */
using System.IO;
using System.Windows.Forms;
using RentaZa.TracerDAQ.Instruments;
using TracerDAQ.Applications;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TracerDAQ.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowReadsTheDriverAndExitClosesTheApplicationsFirst()
        {
            Driver.Install();
            // Cleared first, so the later assertion shows that the window filled it in.
            ULPropsInfo.companyName = null;
            using (mainForm form = new mainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("mainForm", form.Name);
                Assert.Equal("RentaZa Corporation", ULPropsInfo.companyName);

                ((Button)form.Controls["rateGeneratorButton"]).PerformClick();
                Form application = Application.OpenForms["RateGeneratorForm"];
                Assert.NotNull(application);
                string last = Path.Combine(((RateGeneratorForm)application).Controls.Count > 0 ? LastConfigFolder(application) : "", "Last.rgc");
                // Deleted here, so that only the save made during Exit can make the file exist.
                File.Delete(last);

                ((ToolStripMenuItem)((ToolStripMenuItem)form.MainMenuStrip.Items["fileToolStripMenuItem"]).DropDownItems["exitToolStripMenuItem"]).PerformClick();
                Application.DoEvents();
                Assert.True(application.IsDisposed, "application");
                Assert.True(form.IsDisposed, "main");
                Assert.True(File.Exists(last), last);
            }
        }

        private static string LastConfigFolder(Form application)
        {
            return ((RateGenerator)application.Controls[0]).ConfigFolder;
        }
    }
}
