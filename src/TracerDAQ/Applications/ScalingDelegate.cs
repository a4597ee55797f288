/*
 * Scales sample buffers in place, one channel at a time, with the multiplier and offset the owning
 * channel editor currently holds.
 */
using RentaZa.TracerDAQ.Instruments;
namespace TracerDAQ.Applications
{
  public class ScalingDelegate : IScaleModule 
  {

     #region ScalingDelegate Class Fields
     private StripChartChannelConfigEditor m_Owner;
     private ScalingParams[] m_ScalingParams;
     #endregion


     #region Class Functions
     public ScalingDelegate(StripChartChannelConfigEditor owner, ScalingParams[] scalingParams)
     {
        m_Owner= owner;
        m_ScalingParams = scalingParams;
     }
     #endregion


     #region Interface Member Functions
     public void ProcessData(float[,] scanDataBuffer, float scanRate)
     {
        int numChannels = scanDataBuffer.GetLength(0);
        int numSamples = scanDataBuffer.GetLength(1);

        // The parameters are fetched again on every buffer, so edits in the editor take effect on
        // the next buffer. The array must hold at least one entry per buffer row.
        m_ScalingParams = m_Owner.ScalingParameters;

        for (int channel = 0; channel < numChannels; channel++)
        {
           bool isChannelEnabled = m_ScalingParams[channel].enabled;
           float multiplier = m_ScalingParams[channel].multiplier;
           float offset = m_ScalingParams[channel].offset;

           if (isChannelEnabled)
           {
              for (int sample = 0; sample < numSamples; sample++)
              {
                 // Multiplier first, then offset. A sample of 3.0 with multiplier 2 and offset 1
                 // becomes 7.0. Rows of disabled channels are left untouched.
                 scanDataBuffer[channel, sample] =
                    (scanDataBuffer[channel, sample] * multiplier) + offset;
              }
           }
        }
     }
     #endregion
  }
}
