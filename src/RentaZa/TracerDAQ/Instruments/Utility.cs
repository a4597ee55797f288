using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Static helpers shared by the instruments: colours, display text, stepping and timing.
    /// </summary>
    internal static class Utility
    {
        /// <summary>SI prefixes from pico (10^-12) to tera (10^12), one per power of 1000.</summary>
        private const string Prefixes = "pnµm kMGT";

        #region Colours

        /// <summary>
        /// Mixes two colours, alpha included: factor 1 gives <paramref name="first"/>, 0 gives
        /// <paramref name="second"/>. For example 0.3 is 30% of first and 70% of second.
        /// </summary>
        /// <returns>The mix as an ARGB value.</returns>
        internal static int ColorBlending(float factor, Color first, Color second)
        {
            return Color.FromArgb(
                Mix(factor, first.A, second.A), Mix(factor, first.R, second.R),
                Mix(factor, first.G, second.G), Mix(factor, first.B, second.B)).ToArgb();
        }

        /// <summary>
        /// Scales the colour's alpha by <paramref name="alpha"/> and keeps its RGB. For example 0.2
        /// on an opaque colour gives alpha 51.
        /// </summary>
        /// <returns>The colour as an ARGB value.</returns>
        internal static int AlphaAdjust(float alpha, Color color)
        {
            return Color.FromArgb(Mix(alpha, color.A, 0), color).ToArgb();
        }

        /// <summary>
        /// Colour of the translucent contrast cover drawn over the channel area. The cover is tinted
        /// from the foreground toward the background by <paramref name="contrast"/> and is just as
        /// transparent, so the area seen through it keeps (1 - contrast)² of the foreground: 25% at
        /// the default 0.5, nothing at 1 (full contrast), a solid foreground at 0.
        /// </summary>
        /// <returns>The cover colour as an ARGB value.</returns>
        internal static int ContrastAdjust(float contrast, Color foreColor, Color backColor)
        {
            return AlphaAdjust(1.0f - contrast, Color.FromArgb(ColorBlending(contrast, backColor, foreColor)));
        }

        /// <summary>Channel value factor * a + (1 - factor) * b, rounded and kept within 0 - 255.</summary>
        private static int Mix(float factor, int a, int b)
        {
            return Math.Max(0, Math.Min(255, (int)Math.Round(factor * a + (1.0f - factor) * b)));
        }

        #endregion

        #region Display text

        /// <summary>
        /// Formats a value to three significant digits with an SI prefix and the units, with no
        /// space between: 1234 Hz gives "1.23kHz", 0.0125 V gives "12.5mV", 0 s gives "0.00s".
        /// Percent and degree values take no prefix ("50.0%", "0.100%"). NaN, the "no data yet"
        /// value, gives "---" and the units.
        /// </summary>
        internal static string MeasureString(float value, string units)
        {
            if (float.IsNaN(value))
                return "---" + units;
            if (float.IsInfinity(value))
                return (value < 0 ? "-∞" : "∞") + units;

            // "E2" rounds to three significant digits first, so 999.7 becomes 1.00E+003 and then
            // "1.00k" rather than "1000".
            string text = ((double)value).ToString("E2", CultureInfo.InvariantCulture);
            int exponentIndex = text.IndexOf('E');
            double mantissa = double.Parse(text.Substring(0, exponentIndex), CultureInfo.InvariantCulture);
            int exponent = int.Parse(text.Substring(exponentIndex + 1), CultureInfo.InvariantCulture);

            if (units == "%" || units == "º" || units == "°")
            {
                int places = Math.Max(0, Math.Min(3, 2 - exponent));
                return (mantissa * Math.Pow(10, exponent)).ToString("F" + places, CultureInfo.InvariantCulture) + units;
            }

            // The prefix is the power of 1000 at or below the value; the mantissa then has one to
            // three integer digits and the rest of the three digits after the point.
            int group = Math.Max(-4, Math.Min(4, (int)Math.Floor(exponent / 3.0)));
            int shift = exponent - 3 * group;
            string number = (mantissa * Math.Pow(10, shift)).ToString(
                "F" + Math.Max(0, 2 - shift), CultureInfo.InvariantCulture);
            return number + Prefixes[group + 4].ToString().Trim() + units;
        }

        /// <summary>
        /// Rounds a scale limit to four significant digits and writes it, as the current culture
        /// reads it back (Convert.ToSingle), into <paramref name="displayValue"/>: 10.04876 gives
        /// 10.05 and "10.05", -12345 gives -12350 and "-12350" (halves round away from zero).
        /// </summary>
        internal static void AdjustScaleValue(float value, out float adjustedValue, ref string displayValue)
        {
            adjustedValue = value;
            if (value != 0 && !float.IsNaN(value) && !float.IsInfinity(value))
            {
                double unit = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))) - 3);
                adjustedValue = (float)(Math.Round(value / unit, MidpointRounding.AwayFromZero) * unit);
            }
            displayValue = adjustedValue.ToString("0.########", CultureInfo.CurrentCulture);
        }

        #endregion

        #region Stepping

        /// <summary>
        /// Steps a value up or down by one unit of its third (Fine), second (Medium) or first
        /// (Coarse) significant digit, onto a multiple of that unit, and keeps it within
        /// [<paramref name="min"/>, <paramref name="max"/>]. For example 1.23 goes to 1.24 (Fine),
        /// 1.3 (Medium) or 2 (Coarse). Near zero the step is at least a ten-thousandth of the
        /// larger limit's decade (times 10 or 100 for Medium or Coarse).
        /// </summary>
        internal static void SmartAdjust(ref float value, float max, float min, AdjustLevel level, AdjustDirection direction)
        {
            float limit = Math.Max(Math.Abs(max), Math.Abs(min));
            float step = limit > 0 ? (float)Math.Pow(10, Math.Floor(Math.Log10(limit)) - 4) : 0f;
            SmartAdjust(ref value, max, min, step, level, direction);
        }

        /// <summary>
        /// As the overload above, but the step is never smaller than <paramref name="step"/> for
        /// Fine, 10 * step for Medium and 100 * step for Coarse. For example a percentage with step
        /// 0.1 at 50% moves by 0.1, 1 or 10.
        /// </summary>
        internal static void SmartAdjust(ref float value, float max, float min, float step, AdjustLevel level, AdjustDirection direction)
        {
            double scale = level == AdjustLevel.Coarse ? 100 : (level == AdjustLevel.Medium ? 10 : 1);
            double increment = value != 0
                ? DigitStep(value, (value > 0) == (direction == AdjustDirection.Down)) * scale : 0;
            increment = Math.Max(increment, step * scale);
            double result = value;
            if (increment > 0)
            {
                // A value off the grid moves only to the next grid point: 1.234 up Fine is 1.24.
                // The tolerance absorbs float error, such as 1.23f being 1.2300000191.
                double units = value / increment;
                units = direction == AdjustDirection.Up ? Math.Floor(units + 1e-3) + 1 : Math.Ceiling(units - 1e-3) - 1;
                result = units * increment;
            }
            value = (float)Math.Max(min, Math.Min(max, result));
        }

        /// <summary>
        /// Returns the frequency step for one press of the frequency arrows: one unit of the third
        /// significant digit, the last one shown. For example 1234 Hz gives 10 Hz. Decrementing from
        /// an exact power of ten uses the decade below, so 100 Hz goes down to 99.9 Hz.
        /// </summary>
        internal static float GetIncrement(float frequency, Direction direction)
        {
            return (float)DigitStep(frequency > 0 ? frequency : 1f, direction == Direction.Decrement);
        }

        /// <summary>
        /// One unit of the third significant digit of <paramref name="value"/> (non-zero). Moving
        /// toward zero from an exact power of ten uses the decade below, so 1.00 steps to 0.999.
        /// </summary>
        private static double DigitStep(float value, bool towardZero)
        {
            double exponent = Math.Log10(Math.Abs(value));
            double decade = Math.Floor(exponent + 1e-6);
            if (towardZero && Math.Abs(exponent - Math.Round(exponent)) < 1e-6)
                decade = Math.Round(exponent) - 1;
            return Math.Pow(10, decade - 2);
        }

        #endregion

        #region Timing

        /// <summary>Returns a high-resolution time in seconds, for measuring intervals only.</summary>
        internal static double GetCurrentTime()
        {
            return Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency;
        }

        /// <summary>Returns the seconds from <paramref name="startTime"/> to <paramref name="endTime"/>.</summary>
        internal static double GetElapsedTime(double startTime, double endTime)
        {
            return endTime - startTime;
        }

        #endregion

        #region Data, windows and units

        /// <summary>
        /// Copies external or history data into a new [channel, scan] array of
        /// <paramref name="numberOfChannels"/> rows. The data must be a 1D array (one channel) or a
        /// 2D [channel, scan] array of numbers with at least that many rows; extra rows are ignored.
        /// </summary>
        /// <returns>"No Errors" on success, otherwise the reason; the array is then empty.</returns>
        internal static string ParseDataArray(object data, int numberOfChannels, out float[,] freshData)
        {
            freshData = new float[Math.Max(0, numberOfChannels), 0];
            Array array = data as Array;
            if (array == null || array.Rank > 2 || array.Length < 1)
                return "Data must be 1D or 2D array of numeric values with at least one element.";
            int rows = array.Rank == 1 ? 1 : array.GetLength(0);
            if (numberOfChannels < 1 || rows < numberOfChannels)
                return string.Format(CultureInfo.InvariantCulture,
                    "Data has {0} channel row(s) but {1} channel(s) are configured.", rows, numberOfChannels);

            int scans = array.GetLength(array.Rank - 1);
            int scanBase = array.GetLowerBound(array.Rank - 1);
            float[,] floats = data as float[,];
            float[,] result = new float[numberOfChannels, scans];
            for (int i = 0; i < numberOfChannels; i++)
            {
                for (int j = 0; j < scans; j++)
                {
                    if (floats != null)
                    {
                        result[i, j] = floats[i, j];
                        continue;
                    }
                    object item = array.Rank == 1
                        ? array.GetValue(scanBase + j)
                        : array.GetValue(array.GetLowerBound(0) + i, scanBase + j);
                    // TypeCode SByte to Decimal are exactly the numeric types.
                    TypeCode code = Convert.GetTypeCode(item);
                    if (code < TypeCode.SByte || code > TypeCode.Decimal)
                        return "Data must be 1D or 2D array of numeric values.";
                    result[i, j] = Convert.ToSingle(item, CultureInfo.InvariantCulture);
                }
            }
            freshData = result;
            return "No Errors";
        }

        /// <summary>
        /// Tells whether the window is layered (WS_EX_LAYERED), which a form is when its Opacity is
        /// below 1 or it has a TransparencyKey. Read from the Form itself, so it needs no native
        /// call; a handle that is not a form's gives false.
        /// </summary>
        internal static bool IsLayeredForm(IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            return form != null && (form.Opacity < 1.0 || !form.TransparencyKey.IsEmpty);
        }

        /// <summary>
        /// Builds mouse-move arguments for the pointer's current position in the control's client
        /// coordinates, with the buttons now pressed, no clicks and no wheel delta.
        /// </summary>
        internal static MouseEventArgs GenerateMouseEventArgs(Control control)
        {
            Point point = control.PointToClient(Control.MousePosition);
            return new MouseEventArgs(Control.MouseButtons, 0, point.X, point.Y, 0);
        }

        /// <summary>Converts degrees Celsius to degrees Fahrenheit.</summary>
        internal static float DegCtoF(float celsius)
        {
            return celsius * 9.0f / 5.0f + 32.0f;
        }

        /// <summary>Converts degrees Celsius to kelvin.</summary>
        internal static float DegCtoK(float celsius)
        {
            return celsius + 273.15f;
        }

        #endregion
    }
}
