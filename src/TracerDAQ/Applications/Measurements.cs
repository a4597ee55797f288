/*
 * Holds the live per-channel statistics (maximum, minimum, mean and current value) of a strip
 * chart and exposes them as properties with category and type-converter attributes, which a
 * Windows Forms PropertyGrid reads. ChannelMeasurements wraps an array of StripChartMeasurement
 * objects and four checkbox flags, and presents each array element as a separate ChannelN
 * property. Each StripChartMeasurement keeps a reference to a two-dimensional Measure array given
 * to it through UpdateMeasurements, and formats one cell of its own row on every property read.
 * Until that array is supplied, the getters return zero-valued placeholder measures in the
 * channel's units, so the objects can be shown right after construction.
 */
using System.ComponentModel;
using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Groups the channel objects for display; every ChannelN property reads the same array, so its
    /// elements should be filled before any of these properties is read.
    /// </summary>
    [TypeConverter(typeof(MeasureConfigTypeConverter))]
    class ChannelMeasurements
    {
        /// <summary>
        /// Element i is what ChannelI returns and the array length is what NumberOfChannels
        /// reports; the field is public, so replacing the array also changes every ChannelN result.
        /// </summary>
        public StripChartMeasurement[] m_StripChartMeasurementArray;
        
        /// <summary>
        /// These four flags are set once in the constructor and only read back through their
        /// properties; nothing in this class uses them to select or hide statistics.
        /// </summary>
        bool m_MaxChecked;
        bool m_MinChecked;
        bool m_MeanChecked;
        bool m_currentValueChecked;
        
        public ChannelMeasurements(
            StripChartMeasurement[] stripChartMeasurementArray,
            bool maxChecked,
            bool minChecked,
            bool meanChecked,
            bool currentValueChecked)
        {
            // Arrays are reference types, so this stores the caller's array itself and later
            // changes to its elements by the caller show up here.
            m_StripChartMeasurementArray = stripChartMeasurementArray;
            
            m_MaxChecked = maxChecked;
            m_MinChecked = minChecked;
            m_MeanChecked = meanChecked;
            m_currentValueChecked = currentValueChecked;
        }

        public int NumberOfChannels
        {
            // For a one-dimensional array GetLength(0) equals Length; a null array passed to the
            // constructor makes this throw a NullReferenceException.
            get { return m_StripChartMeasurementArray.GetLength(0); }
        }

        public bool MaxChecked
        {
            get { return m_MaxChecked; }
        }

        public bool MinChecked
        {
            get { return m_MinChecked; }
        }

        public bool MeanChecked
        {
            get { return m_MeanChecked; }
        }

        public bool CurrentValueChecked
        {
            get { return m_currentValueChecked; }
        }

        /// <summary>
        /// Channel0 through Channel47 give 48 fixed properties that each index the array directly,
        /// so reading ChannelN when the array has N or fewer elements throws an
        /// IndexOutOfRangeException; with 8 channels, Channel0 to Channel7 work and Channel8
        /// throws.
        /// </summary>
        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel0
        {
            // A null element is returned as null; no check is made here.
            get { return m_StripChartMeasurementArray[0]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel1
        {
            get { return m_StripChartMeasurementArray[1]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel2
        {
            get { return m_StripChartMeasurementArray[2]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel3
        {
            get { return m_StripChartMeasurementArray[3]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel4
        {
            get { return m_StripChartMeasurementArray[4]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel5
        {
            get { return m_StripChartMeasurementArray[5]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel6
        {
            get { return m_StripChartMeasurementArray[6]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel7
        {
            get { return m_StripChartMeasurementArray[7]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel8
        {
            get { return m_StripChartMeasurementArray[8]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel9
        {
            get { return m_StripChartMeasurementArray[9]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel10
        {
            get { return m_StripChartMeasurementArray[10]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel11
        {
            get { return m_StripChartMeasurementArray[11]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel12
        {
            get { return m_StripChartMeasurementArray[12]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel13
        {
            get { return m_StripChartMeasurementArray[13]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel14
        {
            get { return m_StripChartMeasurementArray[14]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel15
        {
            get { return m_StripChartMeasurementArray[15]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel16
        {
            get { return m_StripChartMeasurementArray[16]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel17
        {
            get { return m_StripChartMeasurementArray[17]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel18
        {
            get { return m_StripChartMeasurementArray[18]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel19
        {
            get { return m_StripChartMeasurementArray[19]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel20
        {
            get { return m_StripChartMeasurementArray[20]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel21
        {
            get { return m_StripChartMeasurementArray[21]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel22
        {
            get { return m_StripChartMeasurementArray[22]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel23
        {
            get { return m_StripChartMeasurementArray[23]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel24
        {
            get { return m_StripChartMeasurementArray[24]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel25
        {
            get { return m_StripChartMeasurementArray[25]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel26
        {
            get { return m_StripChartMeasurementArray[26]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel27
        {
            get { return m_StripChartMeasurementArray[27]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel28
        {
            get { return m_StripChartMeasurementArray[28]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel29
        {
            get { return m_StripChartMeasurementArray[29]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel30
        {
            get { return m_StripChartMeasurementArray[30]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel31
        {
            get { return m_StripChartMeasurementArray[31]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel32
        {
            get { return m_StripChartMeasurementArray[32]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel33
        {
            get { return m_StripChartMeasurementArray[33]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel34
        {
            get { return m_StripChartMeasurementArray[34]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel35
        {
            get { return m_StripChartMeasurementArray[35]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel36
        {
            get { return m_StripChartMeasurementArray[36]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel37
        {
            get { return m_StripChartMeasurementArray[37]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel38
        {
            get { return m_StripChartMeasurementArray[38]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel39
        {
            get { return m_StripChartMeasurementArray[39]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel40
        {
            get { return m_StripChartMeasurementArray[40]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel41
        {
            get { return m_StripChartMeasurementArray[41]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel42
        {
            get { return m_StripChartMeasurementArray[42]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel43
        {
            get { return m_StripChartMeasurementArray[43]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel44
        {
            get { return m_StripChartMeasurementArray[44]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel45
        {
            get { return m_StripChartMeasurementArray[45]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel46
        {
            get { return m_StripChartMeasurementArray[46]; }
        }

        [TypeConverter(typeof(StripChartMeasurementTypeConverter))]
        [Category(
"Channel Measurements")]
        public StripChartMeasurement Channel47
        {
            // Last fixed property, so an array longer than 48 elements has no property for its
            // extra entries and they are reachable only through m_StripChartMeasurementArray.
            get { return m_StripChartMeasurementArray[47]; }
        }
    }

    /// <summary>
    /// One channel's view of the shared statistics table: it knows only its row index and display
    /// name, and reads the table through the reference stored by UpdateMeasurements.
    /// </summary>
    class StripChartMeasurement
    {
        /// <summary>
        /// Row index into m_Measurement; nothing ties it to this object's position in a
        /// ChannelMeasurements array, so the two must be kept matching by whoever builds them.
        /// </summary>
        private int m_ChannelNumber;
        private string m_Name;

        /// <summary>
        /// Indexed as [channel, statistic], with column 0 read as maximum, 1 as minimum, 2 as mean
        /// and 3 as current value by the getters below; it stays null until UpdateMeasurements is
        /// called.
        /// </summary>
        private RentaZa.TracerDAQ.Instruments.Measure[,] m_Measurement;

        /// <summary>
        /// Placeholders with value 0 returned while m_Measurement is null, so the properties show a
        /// formatted zero in the right units instead of failing.
        /// </summary>
        private RentaZa.TracerDAQ.Instruments.Measure m_DummyMax;
        private RentaZa.TracerDAQ.Instruments.Measure m_DummyMin;
        private RentaZa.TracerDAQ.Instruments.Measure m_DummyMean;
        private RentaZa.TracerDAQ.Instruments.Measure m_DummyCurrentValue;
        
        public StripChartMeasurement(int channelNumber, string name, string units)
        {
            m_ChannelNumber = channelNumber;
            m_Name = name;

            // The units argument is used only for these placeholders; once real data arrives, the
            // units come from each Measure in the shared array.
            m_DummyMax = new Measure("Maximum", 0f, units);
            m_DummyMin = new Measure("Minimum", 0f, units);
            m_DummyMean = new Measure("Mean", 0f, units);
            m_DummyCurrentValue = new Measure("Current Value", 0f, units);
        }

        /// <summary>
        /// Stores the reference rather than copying, so one array can be shared by every channel
        /// and refilled in place; each getter reads the current contents. Passing null makes the
        /// getters fall back to the placeholders again.
        /// </summary>
        public void UpdateMeasurements(RentaZa.TracerDAQ.Instruments.Measure[,] measurement)
        {
            m_Measurement = measurement;
        }

        [Category(
"Channel Measurements")]
        public string Name
        {
            get { return m_Name; }
            // The name is writable and is also what ToString returns, so renaming changes the text
            // shown wherever the object is converted to a string.
            set { m_Name = value; }
        }

        [Category(
"Channel Measurements")]
        public string Maximum
        {
            get 
            {
                // The null check only covers the array as a whole; the array must also have at
                // least m_ChannelNumber + 1 rows and 4 columns, otherwise the indexer throws an
                // IndexOutOfRangeException.
                if (m_Measurement != null)
                {
                    // Worked case: with m_ChannelNumber 2 this reads m_Measurement[2, 0], the
                    // maximum in row 2.
                    return MakeMeasurementString(m_Measurement[m_ChannelNumber, 0]);
                }
                else
                {
                    return MakeMeasurementString(m_DummyMax);
                }
            }
        }

        [Category(
"Channel Measurements")]
        public string Minimum
        {
            get 
            {
                if (m_Measurement != null)
                {
                    // Column 1 of this channel's row; for channel 2 that is m_Measurement[2, 1].
                    return MakeMeasurementString(m_Measurement[m_ChannelNumber, 1]);
                }
                else
                {
                    return MakeMeasurementString(m_DummyMin);
                }
            }
        }

        [Category(
"Channel Measurements")]
        public string Mean
        {
            get
            {
                if (m_Measurement != null)
                {
                    // Column 2 of this channel's row; for channel 2 that is m_Measurement[2, 2].
                    return MakeMeasurementString(m_Measurement[m_ChannelNumber, 2]);
                }
                else
                {
                    return MakeMeasurementString(m_DummyMean);
                }
            }
        }

        [Category(
"Channel Measurements")]
        public string CurrentValue
        {
            get
            {
                if (m_Measurement != null)
                {
                    // Column 3 of this channel's row; for channel 2 that is m_Measurement[2, 3].
                    return MakeMeasurementString(m_Measurement[m_ChannelNumber, 3]);
                }
                else
                {
                    return MakeMeasurementString(m_DummyCurrentValue);
                }
            }
        }

        /// <summary>
        /// Returns the name alone, so the text for a channel is its label and not its statistics; a
        /// null name passed to the constructor gives null here.
        /// </summary>
        public sealed override string ToString()
        {
            return m_Name;
        }

        /// <summary>
        /// Single formatting point for all four getters, so changing the displayed text of a
        /// statistic means changing only this method; a null cell in the array makes the ToString
        /// call throw a NullReferenceException.
        /// </summary>
        private string MakeMeasurementString(RentaZa.TracerDAQ.Instruments.Measure measurement)
        {
            return measurement.ToString();
        }
    }
}
