/*
 * Bundles per-control NumericUpDown settings as plain fields: value bounds, decimal handling, edit
 * and value-changed callbacks, and accepted key codes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TracerDAQ.Applications
{
    internal class NumericUpDownTagInfo
    {
        internal NumericUpDownTagInfo()
        {

        }

        internal Decimal MinValue;
        internal Decimal MaxValue;
        internal Int32 MinDecimalPlaces;
        internal Boolean AcceptsDecimal;
        internal ProcessNumericUpDownEdit ProcessEdit;
        internal ProcessNumericUpDownValueChanged ProcessValueChanged;
        /// <summary>
        /// Created empty, so callers can add keys directly.
        /// </summary>
        internal List<Int32> ValidKeys = new List<Int32>();
        
    }
}
