using RentaZa.TracerDAQ;
using RentaZa.TracerDAQ.Instruments;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Saves and restores the function generator window's location and size as one chunk of the
    /// application configuration file.
    /// </summary>
    public class FunctionGeneratorApplicatonConigModule : IApplicationConfigModule
    {
        private FunctionGeneratorForm m_FunctionGenerator;
        private string chunkAppConfig = "appConfig";
        private float m_CurrentVersion = 1.0f;

        public FunctionGeneratorApplicatonConigModule(FunctionGeneratorForm functionGenerator)
            : base()
        {
            m_FunctionGenerator = functionGenerator;
        }

        #region IApplicationConfigModule Members

        public void SaveApplicationConfig(BinaryWriter binaryWriter)
        {
            // First write "unique" data to signify this chunk.
            binaryWriter.Write(chunkAppConfig);

            // Next, write the current revision for this chunk.
            binaryWriter.Write(m_CurrentVersion);

            // Field order is X, Y, height, width; RecallApplicationConfig reads them back in
            // exactly this order, so both methods must change together.
            binaryWriter.Write(m_FunctionGenerator.Location.X);
            binaryWriter.Write(m_FunctionGenerator.Location.Y);
            binaryWriter.Write(m_FunctionGenerator.Size.Height);
            binaryWriter.Write(m_FunctionGenerator.Size.Width);
        }

        public void RecallApplicationConfig(BinaryReader binaryReader)
        {
            // The first data read is the "unique" chunk title.
            binaryReader.ReadString();

            // Next read the current revision.
            binaryReader.ReadSingle();

            // The title string and version are read but not checked, so this assumes the reader is
            // positioned at this module's chunk.
            int locationX = binaryReader.ReadInt32();
            int locationY = binaryReader.ReadInt32();

            // If the function generator window was minimized when we saved the configuration,
            // its location is negative and its size is not meaningful, so the saved size is skipped.
            if (locationX < 0 || locationY < 0)
            {
                // read the rest of the sizes and discard them
                binaryReader.ReadInt32();
                // Both size values must still be consumed even when unused, or every chunk read
                // after this one would start four bytes too early.
                binaryReader.ReadInt32();
                // Leave the window where it is.

            }
            else
            {
                Point newLocation = new Point(locationX, locationY);
                m_FunctionGenerator.Location = newLocation;

                int height = binaryReader.ReadInt32();
                int width = binaryReader.ReadInt32();
                // Size takes width first, while the file stores height first, hence the swapped
                // order here.
                Size FuncGenSize = new Size(width, height);
                // see of the window was maximized when we saved it.
                Size maxSize = SystemInformation.PrimaryMonitorMaximizedWindowSize;
                // A saved size exactly equal to the primary monitor's maximized size is taken to
                // mean the window was maximized, so it is maximized rather than given that size.
                if (FuncGenSize.Width == maxSize.Width && FuncGenSize.Height == maxSize.Height)
                {
                    m_FunctionGenerator.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    m_FunctionGenerator.Size = FuncGenSize;
                }
            }

            

        }
        #endregion
    }
}
