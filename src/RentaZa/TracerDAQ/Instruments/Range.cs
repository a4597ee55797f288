/*
 * Describes the range used by the TracerDAQ instrument: user-set fixed limits, plus the working
 * limits that ProcessRange computes for the Fixed, Auto and ExpandOnly styles. Limits pass through
 * Utility.AdjustScaleValue, which also fills the display strings by reference. For Auto and
 * ExpandOnly, ProcessRange reads maximorum and minimorum as input, replaces them with the scale to
 * use, and then derives medianLimit and deltaLimit. ExpandOnly remembers the previous pass's
 * limits, and the RangeStyle setter clears them. ComputeAutoLimit rounds a single limit outward to
 * a 1-2-5 value.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a Range type definition, which is used by the TracerDAQ instrument.
    /// </summary>
    [TypeConverter(typeof(ItemTypeConverter))]
#pragma warning disable 1570
    [Editor(typeof(ItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
#pragma warning restore 1570
    public class Range : IItem
    {
        internal event PropertyChangedDelegate PropertyChanged;
        internal event InternalErrorDelegate ErrorOccurred;

        /// <summary>
        /// The default limits 10 and -10 give deltaLimit (10 - (-10)) / 2 = 10 and medianLimit 0,
        /// the same values ProcessRange computes for them.
        /// </summary>
        internal float upperLimit = 10F;
        internal float lowerLimit = -10F;
        internal float deltaLimit = 10F;
        internal float medianLimit;

        /// <summary>
        /// Working limits. In Auto and ExpandOnly, ProcessRange reads them as input and overwrites
        /// them with the computed scale; in Fixed it copies the user limits into them.
        /// AutoScaleUpperLimit and AutoScaleLowerLimit expose them.
        /// </summary>
        internal float maximorum;
        internal float minimorum;
        /// <summary>
        /// Limits from the previous ExpandOnly pass. The RangeStyle setter resets them to
        /// float.MinValue and float.MaxValue, so the first pass after a style change adds no delta.
        /// </summary>
        internal float previousMax;
        internal float previousMin;

        internal int subRegions;
        internal bool discrete;

        /// <summary>
        /// Filled by Utility.AdjustScaleValue through ref each time a limit is adjusted.
        /// </summary>
        internal string displayLowerLimit = string.Empty;
        internal string displayUpperLimit = string.Empty;
        internal RangeStyle rangeStyle;

        internal IOwner owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        internal Range(IOwner owner)
        {
            // Runs the default 10 and -10 limits through AdjustScaleValues so the display strings
            // are set from the start.
            this.owner = owner;
            AdjustScaleValues(this.upperLimit, this.lowerLimit);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="upperLimitValue">The upper limit value.</param>
        /// <param name="lowerLimitValue">The lower limit value.</param>
        /// <param name="discrete">if set to <c>true</c> [discrete].</param>
        internal Range(float upperLimitValue, float lowerLimitValue, bool discrete)
        {
            // Owner stays null and rangeStyle stays at its default enum value.
            AdjustScaleValues(upperLimitValue, lowerLimitValue);
            this.discrete = discrete;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Range"/> class.
		/// </summary>
		/// <param name="upperLimitValue">The upper limit value.</param>
		/// <param name="lowerLimitValue">The lower limit value.</param>
		/// <param name="rangeStyle">The range style.</param>
		public Range(float upperLimitValue, float lowerLimitValue, RangeStyle rangeStyle)
        {
            // Owner stays null and discrete stays false.
            AdjustScaleValues(upperLimitValue, lowerLimitValue);
            this.rangeStyle = rangeStyle;
        }

        /// <summary>
        /// Adjusts the scale values.
        /// </summary>
        /// <param name="upperLimitValue">The upper limit value.</param>
        /// <param name="lowerLimitValue">The lower limit value.</param>
        protected void AdjustScaleValues(float upperLimitValue, float lowerLimitValue)
        {
            float adjustedUpperLimitValue;
            // Each limit goes through Utility.AdjustScaleValue, which returns the value to store
            // and updates the matching display string. Both fields are written only after both
            // calls have run.
            Utility.AdjustScaleValue(upperLimitValue, out adjustedUpperLimitValue, ref this.displayUpperLimit);

            float adjustedLowerLimitValue;
            Utility.AdjustScaleValue(lowerLimitValue, out adjustedLowerLimitValue, ref this.displayLowerLimit);

            this.upperLimit = adjustedUpperLimitValue;
            this.lowerLimit = adjustedLowerLimitValue;
        }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>
        /// A String that represents the current Object.
        /// </returns>
        public override string ToString()
        {
            if (this.rangeStyle == RangeStyle.Fixed)
            {
                // Only Fixed shows numbers, e.g. "Hi: 10  Lo: -10"; every other style shows
                // "Auto".
                return String.Format(CultureInfo.InvariantCulture, "Hi: {0}  Lo: {1}", upperLimit, lowerLimit);
            }

            return "Auto";
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            get
            {
                // The cast throws InvalidCastException if the owner is not a Control, and returns
                // null when no owner is set.
                return (Control)this.owner;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            get
            {
                return "Range";
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(10.0F)]
        [Description("Specifies the range upper limit.")]
        public float UpperLimit
        {
            get
            {
                return this.upperLimit;
            }
            set
            {
                // The incoming raw value is compared with the stored, already adjusted limit. The
                // value is then passed through AdjustScaleValue, which also refreshes
                // displayUpperLimit, before it is stored.
                if (this.upperLimit != value)
                {
                    // Adjust scale values, which generates correctly scaled upper limit and display upper limit
                    float adjustedUpperLimitValue;
                    Utility.AdjustScaleValue(value, out adjustedUpperLimitValue, ref this.displayUpperLimit);
                    this.upperLimit = adjustedUpperLimitValue;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(-10.0F)]
        [Description("Specifies the range lower limit.")]
        public float LowerLimit
        {
            get
            {
                return this.lowerLimit;
            }
            set
            {
                if (this.lowerLimit != value)
                {
                    // Adjust scale values, which generates correctly scaled lower limit and display lower limit
                    float adjustedLowerLimitValue;
                    // Same as UpperLimit: the adjusted value is stored and displayLowerLimit is
                    // refreshed in the same call.
                    Utility.AdjustScaleValue(value, out adjustedLowerLimitValue, ref this.displayLowerLimit);
                    this.lowerLimit = adjustedLowerLimitValue;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(ChangeNature.Generic);
                    }
                }
            }
        }

        [Browsable(false)]
        public float AutoScaleLowerLimit
        {
            get
            {
                // In Fixed mode this equals lowerLimit after ProcessRange; in the other modes it
                // is the computed lower scale.
                return this.minimorum;
            }
        }

        [Browsable(false)]
        public float AutoScaleUpperLimit
        {
            get
            {
                return this.maximorum;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DisplayLowerLimit
        {
            get
            {
                return this.displayLowerLimit;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DisplayUpperLimit
        {
            get
            {
                return this.displayUpperLimit;
            }
        }

        [DefaultValue(RangeStyle.Fixed)]
        [Description("Specifies the state of the range style.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public RangeStyle RangeStyle
        {
            get
            {
                return this.rangeStyle;
            }
            set
            {
                // Undefined values go to ErrorOccurred with the key "Range.RangeStyle". A real
                // change also clears the ExpandOnly history.
                if (Enum.IsDefined(typeof(RangeStyle), value))
                {
                    if (this.rangeStyle != value)
                    {
                        this.rangeStyle = value;
                        this.previousMax = float.MinValue;
                        this.previousMin = float.MaxValue;

                        if (this.PropertyChanged != null)
                        {
                            this.PropertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred("Range.RangeStyle", "RangeStyle was set to an invalid value.");
                    }
                }
            }
        }

        [Browsable(false)]
        public bool IsDiscrete
        {
            get
            {
                return this.discrete;
            }
        }

#region Private Methods

        /// <summary>
        /// Computes AutoLimit
        /// </summary>
        /// <param name="limitValue">The limit value.</param>
        /// <param name="isMaximorum">if set to <c>true</c>, the limit is an upper limit.</param>
        /// <returns>The rounded limit.</returns>
        private static float ComputeAutoLimit(float limitValue, bool isMaximorum)
        {
            // If LimitValue is zero, return +/-0.001 depending on the isMaximorum flag.
            if ((float)Math.Abs(limitValue) <= 0.001F)
            {
                // Magnitudes up to 0.001 snap to ±0.001, so the result is never zero.
                if (isMaximorum)
                    return 0.001F;
                else
                    return -0.001F;
            }
            else
            {
                // Get absolute value of LimitValue
                float localLimit = (float)Math.Abs(limitValue);
                // Holds value of 1 or -1, indicating the sign of limitValue
                int sign = Math.Sign(limitValue);
                // power is the decade of the magnitude and log10Value its mantissa in [1, 10); 37
                // gives power 1 and mantissa 3.7.
                int power = (int)Math.Floor(Math.Log10(localLimit));
                float log10Value = localLimit / (float)Math.Pow(10d, power);

                // The mantissa is rounded along a 1-2-5 series. It moves away from zero for an
                // upper limit on a positive value or a lower limit on a negative one, and toward
                // zero otherwise. Examples: 37 as an upper limit gives 50, as a lower limit 20;
                // -37 as a lower limit gives -50, and as an upper limit -20.
                if (log10Value >= 5F) // Add 5 or 10 depending on the Sign of limitValue and the isMaximorum flag
                {
                    if ((sign > 0 && isMaximorum) || (sign < 0 && !isMaximorum))
                        limitValue = sign * 10;
                    else
                        limitValue = sign * 5;

                    limitValue = limitValue * (float)Math.Pow(10d, power);
                    // Rounding to three decimals removes float noise from Math.Pow with negative
                    // powers: 0.0037 as an upper limit has power -3 and mantissa 3.7, giving
                    // 0.005.
                    return (float)Math.Round(limitValue, 3);
                }
                else if (log10Value >= 2F && log10Value < 5F) // Add 2 or 5 depending on the Sign of limitValue and the isMaximorum flag
                {
                    if ((sign > 0 && isMaximorum) || (sign < 0 && !isMaximorum))
                        limitValue = sign * 5;
                    else
                        limitValue = sign * 2;
                    limitValue = limitValue * (float)Math.Pow(10d, power);
                    return (float)Math.Round(limitValue, 3);
                }
                else if (log10Value >= 1F && log10Value < 2F) // Add 1 or 2 depending on the Sign of limitValue and the isMaximorum flag
                {
                    if ((sign > 0 && isMaximorum) || (sign < 0 && !isMaximorum))
                        limitValue = sign * 2;
                    else
                        limitValue = sign;
                    limitValue = limitValue * (float)Math.Pow(10d, power);
                    return (float)Math.Round(limitValue, 3);
                }
                else
                {
                    // A mantissa below 1 can arise only from floating-point rounding. This branch
                    // returns sign × 10^power in both directions.
                    if ((sign > 0 && isMaximorum) || (sign < 0 && !isMaximorum))
                        limitValue = sign;
                    else
                        limitValue = sign;

                    limitValue = limitValue * (float)Math.Pow(10d, power);
                    return (float)Math.Round(limitValue, 3);
                }
            }
        }

        internal void ProcessRange()
        {
            // In Fixed mode the scale is the user limits. AdjustScaleValue runs only to refresh
            // the display strings, and its adjusted numbers are discarded.
            if (this.rangeStyle == RangeStyle.Fixed)
            {
                this.maximorum = this.upperLimit;
                this.minimorum = this.lowerLimit;

                float temporaryMax;
                Utility.AdjustScaleValue(this.maximorum, out temporaryMax, ref this.displayUpperLimit);

                float temporaryMin;
                Utility.AdjustScaleValue(this.minimorum, out temporaryMin, ref this.displayLowerLimit);
            }
            else if (this.rangeStyle == RangeStyle.Auto)
            {
                float adjustedUpperLimitValue = 0F;
                float adjustedLowerLimitValue = 0F;

                // Normalize limits
                float tempDivisor = this.maximorum - this.minimorum;
                // tempDivisor holds the span before padding. Each limit moves outward by the
                // larger of 1e-7 of itself and a tenth of the span. Example: max 8 and min 2 give
                // span 6; both pads are 0.6, giving 8.6 and 1.4.
                this.maximorum = this.maximorum + (float)Math.Max(1E-07F * this.maximorum, 0.1F * tempDivisor);
                this.minimorum = this.minimorum - (float)Math.Max(1E-07F * this.minimorum, 0.1F * tempDivisor);

                if (tempDivisor > 0F)
                {
                    float temporary = 1E-07F;
                    // The loop leaves temporary at the largest power of ten from 1e-7 upward that
                    // is below the span; for span 6 this is about 1, since repeated ×10 in float
                    // is inexact. The limits are then ceiled and floored to multiples of it,
                    // turning 8.6 and 1.4 into 9 and 1.
                    for (float i = temporary; i < tempDivisor; i *= 10)
                    {
                        temporary = i;
                    }

                    this.maximorum = this.maximorum / temporary;
                    this.maximorum = (float)Math.Ceiling(this.maximorum);
                    this.maximorum = this.maximorum * temporary;
                    this.minimorum = this.minimorum / temporary;
                    this.minimorum = (float)Math.Floor(this.minimorum);
                    this.minimorum = this.minimorum * temporary;
                }
                else
                {
                    // With a zero or negative span, a zero max becomes 1 and a zero min becomes
                    // -1; other values move by a tenth of themselves. Example: both limits -5 get
                    // no padding above, because 1e-7 × -5 is below 0. Max then becomes -5.5 and
                    // min -4.5, and the swap below turns them into -4.5 and -5.5.
                    if (this.maximorum == 0F)
                    {
                        this.maximorum = 1;
                    }
                    else
                    {
                        this.maximorum = this.maximorum + (0.1F * this.maximorum);
                    }

                    if (this.minimorum == 0F)
                    {
                        this.minimorum = -1;
                    }
                    else
                    {
                        this.minimorum = this.minimorum - (0.1F * this.minimorum);
                    }

                    if (this.maximorum < this.minimorum)
                    {
                        float temporary = this.minimorum;
                        this.minimorum = this.maximorum;
                        this.maximorum = temporary;
                    }
                }

                // Obtain display limit values
                Utility.AdjustScaleValue(this.maximorum, out adjustedUpperLimitValue, ref this.displayUpperLimit);
                // In Auto only the display strings are taken from these calls. The adjusted values
                // stay in locals, and maximorum and minimorum keep the rounded numbers computed
                // above.
                Utility.AdjustScaleValue(this.minimorum, out adjustedLowerLimitValue, ref this.displayLowerLimit);
            }
            else // == RangeStyle.ExpandOnly
            {
                // delta is the half span itself when the half span is at most 1, otherwise a tenth
                // of it: max 3 and min 1 give delta 1, while a half span of 20 gives delta 2.
                float tempDivisor = (this.maximorum - this.minimorum) / 2F;
                float delta = 0F;

                if (tempDivisor > 0F)
                {
                    if (tempDivisor <= 1F) delta = tempDivisor;
                    else delta = tempDivisor * 0.1F;
                    
                    // A limit moves outward by delta only when it has fallen inside the previous
                    // pass's limit. Example: previousMax 4 and a new max of 3 with delta 1 give 4.
                    // After a style change the previous values are float extremes, so neither test
                    // passes on the first pass.
                    if (this.maximorum < this.previousMax)
                        this.maximorum = this.maximorum + delta;
                    
                    if (this.minimorum > this.previousMin)
                        this.minimorum = this.minimorum - delta;
                }
                else
                {
                    // With a zero or negative span, each side widens by 1, so 5 and 5 become 6 and
                    // 4.
                    this.maximorum += 1;
                    this.minimorum -= 1;
                }

                // Obtain display limit values ( and adjust limits to match if scaling occurred)
                float temporaryMax;
                Utility.AdjustScaleValue(this.maximorum, out temporaryMax, ref this.displayUpperLimit);

                float temporaryMin;
                Utility.AdjustScaleValue(this.minimorum, out temporaryMin, ref this.displayLowerLimit);

                // Unlike Fixed and Auto, ExpandOnly writes the adjusted values back, and they
                // become the previous limits for the next pass.
                this.maximorum = temporaryMax;
                this.minimorum = temporaryMin;

                this.previousMin = this.minimorum;
                this.previousMax = this.maximorum;
            }

            // Computed for every style from the final maximorum and minimorum: 9 and 1 give median
            // 5 and deltaLimit 4.
            this.medianLimit = (this.maximorum + this.minimorum) / 2F;
            this.deltaLimit = (this.maximorum - this.minimorum) / 2F;
        }

#endregion
    }
}
