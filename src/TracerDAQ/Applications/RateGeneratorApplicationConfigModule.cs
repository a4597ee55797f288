using System.Drawing;
using System.IO;
using RentaZa.TracerDAQ.Instruments;
using System.Windows.Forms;

namespace TracerDAQ.Applications
{
    public class RateGeneratorApplicationConfigModule : IApplicationConfigModule
    {
        private string chunkAppConfig = "appConfig";
        private float m_CurrentVersion = 1.0f;

        private RateGeneratorForm m_RateGenerator;

        /// <summary>
        /// Initializes a new instance of the RateGeneratorApplicationConfigModule class.
        /// </summary>
        /// <param name="rateGenerator">
        /// <para>
        /// The rateGeneratorForm, containing the settings we need to save.</para>
        /// <para></para>
        /// </param>
        public RateGeneratorApplicationConfigModule(RateGeneratorForm rateGenerator)
        {
            m_RateGenerator = rateGenerator;
        }

        /// <summary>
        /// Saves the application specific part of our configuration.
        /// </summary>
        /// <param name="binaryWriter">
        /// <para>
        /// The BinaryWriter used by the ApplicationController.</para>
        /// <para></para>
        /// </param>
        public void SaveApplicationConfig(System.IO.BinaryWriter binaryWriter)
        {
            // Write order is the file format: tag, version, X, Y, height, width; the recall reads
            // in that same order.
            binaryWriter.Write(chunkAppConfig);
            binaryWriter.Write(m_CurrentVersion);
            binaryWriter.Write(m_RateGenerator.Location.X);
            binaryWriter.Write(m_RateGenerator.Location.Y);
            binaryWriter.Write(m_RateGenerator.Size.Height);
            binaryWriter.Write(m_RateGenerator.Size.Width);
        }

        /// <summary>
        /// Recovers the application specific part of our configuration file, if it exists.
        /// </summary>
        /// <param name="binaryReader">
        /// <para>
        /// The BinaryReader used by the ApplicationController.</para>
        /// <para></para>
        /// </param>
        public void RecallApplicationConfig(System.IO.BinaryReader binaryReader)
        {
            // The tag and version are read only to advance the stream; their values are not
            // checked.
            binaryReader.ReadString();
            binaryReader.ReadSingle();
            int locationX = binaryReader.ReadInt32();
            int locationY = binaryReader.ReadInt32();
            // A negative saved position is ignored, but both size values are still read so the
            // stream stays aligned.
            if (locationX < 0 || locationY < 0)
            {
                binaryReader.ReadInt32();
                binaryReader.ReadInt32();
            }
            else
            {
                Point p = new Point(locationX, locationY);
                m_RateGenerator.Location = p;
                // Height is stored before width, so they are read in that order and swapped into
                // the Size.
                int height = binaryReader.ReadInt32();
                int width = binaryReader.ReadInt32();
                Size s = new Size(width, height);

                Size maximumV = SystemInformation.PrimaryMonitorMaximizedWindowSize;
                // A saved size equal to the primary monitor's maximized size restores the window
                // maximized instead of at that size.
                if (s.Width == maximumV.Width && s.Height == maximumV.Height)
                    m_RateGenerator.WindowState = FormWindowState.Maximized;
                else
                    m_RateGenerator.Size = s;
            }
        }
    }
}
