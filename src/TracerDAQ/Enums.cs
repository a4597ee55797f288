/*
 * Groups the enumerations used for run status, time format and zone, field delimiters, error
 * reporting and temperature scales; the Enums class itself holds no state.
 */
using System;

namespace TracerDAQ
{
    public class Enums
    {
        public Enums()
        {
        }

        public enum Status : short
        {
            Error = -1,
            Idle = 0,
            Running = 1
        };

        public enum TimeFormat
        {
            TwelveHour,
            TwentyFourHour
        };

        public enum TimeZone
        {
            Local,
            GMT
        };

        public enum FieldDelimiter
        {
            Comma,
            Semicolon,
            Space,
            Tab
        }

        public enum ErrorReporting
        {
            DontPrint,
            PrintWarnings,
            PrintFatal,
            PrintAll
        }

        /// <summary>
        /// The values are explicit and skip 3, with Kelvin at 2 and Volts at 4, so they should be
        /// stored by value, not by position.
        /// </summary>
        public enum TempScale
        {
            // Celsius
            Celsius = 0,
            // Fahrenheit
            Fahrenheit = 1,
            // Kelvin
            Kelvin = 2,
            // Volts
            Volts = 4,
            // NoScale
            NoScale = 5
        }
    }
}
