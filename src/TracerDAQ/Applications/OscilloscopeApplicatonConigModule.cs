using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Handles the Saving and Recalling of the size and location of the Oscilloscope Form.
    /// </summary>
    public class OscilloscopeApplicatonConigModule : RentaZa.TracerDAQ.Instruments.IApplicationConfigModule
    {
        OscilloscopeForm m_Oscilloscope;
        string chunkAppConfig = "appConfig";
        float m_CurrentVersion = 1.0F;  // if this changes, this should also change everywhere you see the word #DAQPATHWAY HOOK#

        public OscilloscopeApplicatonConigModule(OscilloscopeForm oscilloscope)
        {
            m_Oscilloscope = oscilloscope;
        }


        public void SaveApplicationConfig(BinaryWriter binaryWriter)
        {
            //Save current postion of oscilloscope form on the screen.

            binaryWriter.Write(chunkAppConfig);
            binaryWriter.Write(m_CurrentVersion);

            binaryWriter.Write(m_Oscilloscope.Location.X);
            binaryWriter.Write(m_Oscilloscope.Location.Y);

            // Height is written before width, and RecallApplicationConfig reads them in the same
            // order.
            binaryWriter.Write(m_Oscilloscope.Size.Height);
            binaryWriter.Write(m_Oscilloscope.Size.Width);
        }



        public void RecallApplicationConfig(BinaryReader binaryReader)
        {
            //Recall position and size of Oscilloscope form.

            binaryReader.ReadString();
            // The chunk tag and version are read only to advance the stream and are not checked.
            binaryReader.ReadSingle();

            int locX = binaryReader.ReadInt32();
            int locY = binaryReader.ReadInt32();

            // A negative coordinate means the form is not restored at all, so it keeps its current
            // position and size.
            if (locX < 0 || locY < 0)
            {
                // Both size values are still read when the position is skipped, so the reader ends
                // past this chunk and the next module starts at its own data.
                binaryReader.ReadInt32();
                binaryReader.ReadInt32();

                return;
            }

            Point position = new Point(locX, locY);
            m_Oscilloscope.Location = position;

            int height = binaryReader.ReadInt32();
            int width  = binaryReader.ReadInt32();

            Size newSize = new Size(width, height);
            Size maximumSize = SystemInformation.PrimaryMonitorMaximizedWindowSize;

            // A saved size equal to the primary monitor's maximized size reopens the form
            // maximized instead of at that fixed size.
            if (newSize.Width == maximumSize.Width && newSize.Height == maximumSize.Height)
                m_Oscilloscope.WindowState = FormWindowState.Maximized;
            else
                m_Oscilloscope.Size = newSize;
        }


    }
}
