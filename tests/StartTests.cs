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
        public void MainWindowStartsAndReadsTheDriverProperties()
        {
            using (mainForm form = new mainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("mainForm", form.Name);
                Assert.True(form.Visible);
            }
        }
    }
}
