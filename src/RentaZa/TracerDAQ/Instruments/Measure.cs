using System;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>Represents an instance of a characteristic measurement.</summary>
    /// <seealso cref="Measure(System.String,System.Single,System.String)"/>
    public class Measure
    {
        /// <summary>
        /// NaN marks "no data yet"; ResetData and the internal constructor return to it.
        /// </summary>
        private float numericValue = float.NaN;
        private string stringValue = "";
        private string units = "";
        private string name = "";

        /// <summary>Constructs and initializes a characteristic measurement.</summary>
        /// <param name="name">Measurement name.</param>
        /// <param name="value">Measurement value.</param>
        /// <param name="units">Measurement units.</param>
        public Measure(string name, float value, string units)
        {
            this.name = name;
            this.units = units;
            this.numericValue = value;
            // The display string is computed once here and in each Value set, so ToString does not
            // reformat on every call.
            this.stringValue = Utility.MeasureString(numericValue, units);
        }

        internal Measure(string name, string units)
        {
            this.name = name;
            this.units = units;
            this.numericValue = float.NaN;
            this.stringValue = Utility.MeasureString(numericValue, units);
        }

        /// <summary>
        /// Clears the value to NaN while keeping name and units.
        /// </summary>
        internal void ResetData()
        {
            this.numericValue = float.NaN;
            this.stringValue = Utility.MeasureString(numericValue, units);
        }

        /// <summary>Specifies the measurement value.</summary>
        public float Value
        {
            get
            {
                return numericValue;
            }

            internal set
            {
                this.numericValue = value;
                this.stringValue = Utility.MeasureString(numericValue, units);
            }
        }

        /// <summary>Specifies the measurement units.</summary>
        public string Units
        {
            get
            {
                return units;
            }

            // Changing units does not rebuild stringValue; ToString keeps the old units until
            // Value is set again or ResetData runs.
            internal set
            {
                this.units = value;
            }
        }

        /// <summary>Specifies the measurement name.</summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>Returns the string representation of the measurement.</summary>
        /// <returns>The string representation of the measurement.</returns>
        public override string ToString()
        {
            return stringValue;
        }
    }
}
