using RentaZa.TracerDAQ.Instruments;
using System.ComponentModel;
using System.Security.Permissions;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Class encapsulating the channel measurements that are displayed in the 
    /// PropertyGrid on an Oscilloscope form.
    /// </summary>
    internal class OscilloscopeMeasurement
    {
        #region Private Members

        // Hold the data passed in from the oscilloscope in a 2d array for the
        // Oscilloscope to select which measurements to show.
        private int m_ChannelNumber;
        private string m_Name;
        /// <summary>
        /// Indexed [channel, measure]. The getters read fixed columns: 0 Frequency, 1 Maximum, 2
        /// Minimum, 3 Mean, 4 PeakToPeak, 5 Rms. It stays null until the first UpdateMeasurements
        /// call.
        /// </summary>
        private Measure[,] m_Measurement;

        // Hold on to invalid data to display in the event of the wrong channel's measurements
        // are provided.
        private Measure m_DummyMax = new Measure("Maximum", 0, "V");
        /// <summary>
        /// The getters use these zero-valued placeholders only while m_Measurement is null. The
        /// grid then still shows each row with its expected units.
        /// </summary>
        private Measure m_DummyMin = new Measure("Minimum", 0, "V");
        private Measure m_DummyMean = new Measure("Mean", 0, "V");
        private Measure m_DummyFrequency = new Measure("Frequency", 0, "Hz");
        private Measure m_DummyPeakToPeak = new Measure("PeakToPeak", 0, "V");
        private Measure m_DummyRms = new Measure("Rms", 0, "V");
         #endregion

        #region Constructors

        /// <summary>
        /// This constructor is used for adding channel measurements to the form's
        /// OscilloscopeMeasurement list
        /// </summary>
        /// <param name="channelNumber">Channel number to retreive the correct measures</param>
        /// <param name="name">Name of the channel to be displayed</param>
        public OscilloscopeMeasurement(int channelNumber, string name)
        {
            // Used as the row index into every measurement array. It must be below GetLength(0) of
            // each array passed in, or every measurement getter throws IndexOutOfRangeException.
            this.m_ChannelNumber = channelNumber;
            this.m_Name = name;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update the OscilloscopeMeasurement's measurement array with the
        /// most current measurements.  
        /// </summary>
        /// <param name="measurement"></param>
        public void UpdateMeasurements(Measure[,] measurement)
        {
            // Only the array reference is kept, so later writes by the caller show up on the next
            // grid refresh. Passing null brings back the placeholders.
            this.m_Measurement = measurement;
        }

        /// <summary>
        /// Creates a string to display in the PropertyGrid.
        /// </summary>
        /// <param name="measurement"></param>
        /// <returns></returns>
        private string MakeMeasurementString(Measure measurement)
        {
            return measurement.ToString();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposes the channel's name to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// Exposes the channel's frequency measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string Frequency
        {
            get
            {
                // Return an invalid measurement if no measurement is available
               if(this.m_Measurement != null)
                {
                    // The PropertyGrid calls these getters on each refresh, so the shown value is
                    // whatever the held array contains at that moment.
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 0]);
                }
                return MakeMeasurementString(m_DummyFrequency);
            }
        }

        /// <summary>
        /// Exposes the channel's maximum measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string Maximum
        {
            get
            {
                // Return an invalid measurement if no measurement is available
                if(this.m_Measurement != null)
                {
                    // Column 1 holds the maximum. The column order must match the order the
                    // oscilloscope fills the array.
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 1]);
                }
                return MakeMeasurementString(m_DummyMax);
            }
        }

        /// <summary>
        /// Exposes the channel's minimum measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string Minimum
        {
            get
            {
                // Return an invalid measurement if no measurement is available
                if (this.m_Measurement != null)
                {
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 2]);
                }
                return MakeMeasurementString(m_DummyMin);
            }
        }

        /// <summary>
        /// Exposes the channel's mean measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string Mean
        {
            get
            {
                // Return an invalid measurement if no measurement is available
                if(this.m_Measurement != null)
                {
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 3]);
                }
                return MakeMeasurementString(m_DummyMean);
            }
        }

        /// <summary>
        /// Exposes the channel's peak to peak measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string PeakToPeak
        {
            get
            {
                // Return an invalid measurement if no measurement is available
                if(this.m_Measurement != null)
                {
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 4]);
                }
                return MakeMeasurementString(m_DummyPeakToPeak);
            }
        }
        /// <summary>
        /// Exposes the channel's rms measurement to display in a PropertyGrid
        /// </summary>
        [Category("Channel Measurements")]                                      //  Category that the PropertyGrid will display the property under
        public string RMS
        {
            get
            {
                // Return an invalid measurement if no measurement is available
                if (this.m_Measurement != null)
                {
                    return MakeMeasurementString(m_Measurement[this.m_ChannelNumber, 5]);
                }
                return MakeMeasurementString(m_DummyRms);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The toString method of the ChannelMeasurement cannot be overridden.
        /// This is done to overcome the PropertyGrid's column width problems.
        /// It uses the ToString method to set the width of its Name column.
        /// Since we don't really need more than the name field, just return it.
        /// </summary>
        /// <returns></returns>
        sealed public override string ToString()
        {
            // The PropertyGrid sizes its name column from this string, so it returns only the
            // name. It returns null if the object was built with a null name.
            return m_Name;
        }

        #endregion
    }
}
