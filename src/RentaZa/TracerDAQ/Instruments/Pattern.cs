/*
 * Holds the settings of one waveform and turns them into sample values on request. GetPointValue
 * maps a scan index to a position within the waveform cycle, shapes it by pattern type, duty cycle
 * and phase, and adds the DC level. The three-argument overload also applies the rate multiplier
 * and the gate ratio. Setters either clamp or reject input, raise PropertyChanged with
 * ChangeNature.Pattern only when the stored value actually changes, and raise ErrorOccurred for
 * rejected values. The random generator and the normalized arbitrary data are state kept between
 * calls.
 */
namespace RentaZa.TracerDAQ.Instruments {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>Represents an instance of a waveform pattern.</summary>
    /// <seealso cref="Pattern(RentaZa.TracerDAQ.Instruments.PatternType,System.Single,System.Single,System.Single,System.Single,RentaZa.TracerDAQ.Instruments.Multiplier,System.Single)"/>
    /// <seealso cref="Pattern(RentaZa.TracerDAQ.Instruments.PatternType,System.Single,System.Single,System.Single,System.Single)"/>
    /// <seealso cref="Pattern(System.Single)"/>
    [
    TypeConverter(typeof(ItemTypeConverter)),
    Editor(typeof(PatternEditor), typeof(UITypeEditor))
    ]
    public class Pattern : IItem {
        /// <summary>
        /// Listeners are invoked with ChangeNature.Pattern after an accepted change; the field is
        /// null while nothing is subscribed, so every raise checks it first.
        /// </summary>
        private PropertyChangedDelegate propertyChanged;
        /// <summary>
        /// Invoked with the property name and a message when a setter rejects a value; unlike
        /// DaqSettings, it is not suppressed in design mode.
        /// </summary>
        private InternalErrorDelegate errorOccurred;
        internal PatternType patternType = PatternType.Sine;
        internal float amplitude = 1f;
        internal float dcLevel = 0f;
        internal float phaseDegree = 0f;
        internal float dutyCyclePercent = 50f;
        /// <summary>
        /// The Phase setter copies each new phase into this field or the next one, depending on the
        /// owning FunctionGenerator's sweep mode.
        /// </summary>
        internal float sweepOffPhaseDegree = 0f;
        internal float sweepOnPhaseDegree = -90;
        internal Multiplier multiplier = Multiplier.X1;
        /// <summary>
        /// 100 percent leaves the output ungated in the three-argument GetPointValue.
        /// </summary>
        internal float gateRatioPercent = 100f;
        /// <summary>
        /// Normalized copy set by SetArbitraryData; while null, the Arbitrary pattern outputs only
        /// the DC level.
        /// </summary>
        internal float[] arbitraryData = null;
        /// <summary>
        /// Fixed seed 0, so the Random pattern produces the same sequence after each reseed at scan
        /// index 0.
        /// </summary>
        internal Random random = new Random(0);
        internal IOwner owner;

        // User interface
        internal Rectangle patternUpArrowHotspotRect;
        internal Rectangle patternDownArrowHotspotRect;
        internal Rectangle amplitudeUpArrowHotspotRect;
        internal Rectangle amplitudeDownArrowHotspotRect;
        internal Rectangle dcLevelUpArrowHotspotRect;
        internal Rectangle dcLevelDownArrowHotspotRect;
        internal Rectangle phaseUpArrowHotspotRect;
        internal Rectangle phaseDownArrowHotspotRect;
        internal Rectangle dutyCycleUpArrowHotspotRect;
        internal Rectangle dutyCycleDownArrowHotspotRect;
        internal Rectangle multiplierUpArrowHotspotRect;
        internal Rectangle multiplierDownArrowHotspotRect;
        internal Rectangle gateRatioUpArrowHotspotRect;
        internal Rectangle gateRatioDownArrowHotspotRect;

        internal Rectangle AmplitudeEditRect;
        internal Rectangle dcLevelEditRect;
        internal Rectangle phaseEditRect;
        internal Rectangle dutyCycleEditRect;
        internal Rectangle gateRatioEditRect;

        /// <summary>
        /// The Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
        /// calls do not lose delegates.
        /// </summary>
        internal event PropertyChangedDelegate PropertyChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                propertyChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                propertyChanged -= value;
            }
        }

        internal event InternalErrorDelegate ErrorOccurred {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                errorOccurred += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                errorOccurred -= value;
            }
        }

        /// <summary>
        /// Keeps every field default: Sine, amplitude 1, DC level 0, phase 0, duty cycle 50, X1,
        /// gate ratio 100.
        /// </summary>
        internal Pattern(IOwner owner) {
            this.owner = owner;
        }

        /// <summary>Constructs and initializes a waveform pattern.</summary>
        /// <param name="patternType">Waveform pattern.</param>
        /// <param name="amplitude">Waveform amplitude, typically in volts.</param>
        /// <param name="dcLevel">Waveform DC level.</param>
        /// <param name="phase">Waveform phase in degrees.</param>
        /// <param name="dutyCycle">Waveform duty cycle in percent.</param>
        /// <param name="rateMultiplier">Waveform frequency relative to the base frequency.</param>
        /// <param name="gateRatio">Waveform cycle gate ratio in percent.</param>
        public Pattern(PatternType patternType, float amplitude, float dcLevel, float phase, float dutyCycle, Multiplier rateMultiplier, float gateRatio) {
            this.patternType = patternType;
            this.amplitude = amplitude;
            this.dcLevel = dcLevel;
            this.phaseDegree = phase;
            this.dutyCyclePercent = dutyCycle;
            this.multiplier = rateMultiplier;
            // Values are stored as given, without the clamping or checks the property setters
            // apply, and no PropertyChanged is raised.
            this.gateRatioPercent = gateRatio;
        }

        /// <summary>Constructs and initializes a waveform pattern.</summary>
        /// <param name="patternType">Waveform pattern.</param>
        /// <param name="amplitude">Waveform amplitude, typically in volts.</param>
        /// <param name="dcLevel">Waveform DC level.</param>
        /// <param name="phase">Waveform phase in degrees.</param>
        /// <param name="dutyCycle">Waveform duty cycle in percent.</param>
        public Pattern(PatternType patternType, float amplitude, float dcLevel, float phase, float dutyCycle) {
            this.patternType = patternType;
            this.amplitude = amplitude;
            this.dcLevel = dcLevel;
            this.phaseDegree = phase;
            // The rate multiplier stays X1 and the gate ratio stays 100.
            this.dutyCyclePercent = dutyCycle;
        }

        /// <summary>Constructs and initializes a waveform pattern.</summary>
        /// <param name="dutyCycle">Waveform duty cycle in percent.</param>
        public Pattern(float dutyCycle) {
            // All other settings keep their defaults, so the pattern is a Sine.
            this.dutyCyclePercent = dutyCycle;
        }

        /// <summary>Returns the string name representation of the waveform.</summary>
        /// <returns>The string name representation of the waveform.</returns>
        public override string ToString() {
            return patternType.ToString();
        }

        /// <summary>Specifies the arbitrary pattern data points.</summary>
        /// <param name="arbitraryData">Arbitrary pattern data points.</param>
        /// <remarks>The specified data array can be any length. The data will be normalized to the range +/-1.</remarks>
        public void SetArbitraryData(float[] arbitraryData) {
            // A null or empty array clears the data rather than storing an empty array.
            if (arbitraryData != null && arbitraryData.Length > 0) {
                // A private copy is taken, so later changes to the caller's array do not alter the
                // pattern, and normalizing does not alter the caller's array.
                this.arbitraryData = (float[]) arbitraryData.Clone();
                // The largest absolute value becomes the scale; for example, [2, -4, 1] gives 4
                // and becomes [0.5, -1, 0.25].
                float maxValue = float.MinValue;
                for (int i = 0; i < this.arbitraryData.Length; i++) {
                    if (maxValue < Math.Abs(this.arbitraryData[i])) {
                        maxValue = Math.Abs(this.arbitraryData[i]);
                    }
                }
                // An all-zero array skips the division, so no value becomes NaN and the data stays
                // zeros.
                if (maxValue > 0) {
                    for (int i = 0; i < this.arbitraryData.Length; i++) {
                        this.arbitraryData[i] /= maxValue;
                    }
                }
            } else {
                this.arbitraryData = null;
            }

            // Raised on every call, including when the data was cleared or is unchanged.
            if (propertyChanged != null) {
                propertyChanged(ChangeNature.Pattern);
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner {
            get {
                // A null owner yields null; the cast requires the owner to be a Control.
                return (Control) owner;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public string TypeTag { get { return "Pattern"; } }

        /// <summary>Specifies the waveform pattern.</summary>
        [
        Description("Specifies the pattern type."),
        RefreshProperties(RefreshProperties.All),
        DefaultValue(PatternType.Sine)
        ]
        public PatternType PatternType {
            get {
                return patternType;
            }

            set {
                // Enum.IsDefined rejects integers cast to PatternType that match no named member.
                if (Enum.IsDefined(typeof(PatternType), value)) {
                    if (this.patternType != value) {
                        this.patternType = value;

                        if (propertyChanged != null) {
                            propertyChanged(ChangeNature.Pattern);
                        }
                    }
                } else {
                    if (errorOccurred != null) {
                        errorOccurred("Pattern.PatternType", "PatternType was set to an invalid value.");
                    }
                }
            }
        }
        /// <summary>Specifies the waveform amplitude.</summary>
        [Description("Specifies the waveform amplitude."), DefaultValue(1f)]
        public float Amplitude {
            get {
                return amplitude;
            }

            set {
                // Negative amplitudes are clamped to 0 silently, with no error raised.
                if (value < 0) {
                    value = 0;
                }
                if (amplitude != value) {
                    amplitude = value;

                    if (propertyChanged != null) {
                        propertyChanged(ChangeNature.Pattern);
                    }
                }
            }
        }
        /// <summary>Specifies the waveform DC level.</summary>
        [Description("Specifies the waveform DC level."), DefaultValue(0f)]
        public float DCLevel {
            get {
                return dcLevel;
            }

            set {
                // Any value is accepted, including negative ones, because the level is only added
                // to the output.
                if (this.dcLevel != value) {
                    this.dcLevel = value;

                    if (propertyChanged != null) {
                        propertyChanged(ChangeNature.Pattern);
                    }
                }
            }
        }

        /// <summary>Specifies the waveform phase (in degrees).</summary>
        [Description("Specifies the waveform phase (in degrees)."), DefaultValue(0f), Category("Signal Info")]
        public float Phase {
            get {
                return phaseDegree;
            }

            set {
                if (this.phaseDegree != value) {
                    this.phaseDegree = value;

                    // The phase is also kept in a slot for the current sweep mode, so the sweep-on
                    // and sweep-off phases are tracked separately.
                    if (owner is FunctionGenerator) {
                        FunctionGenerator functionGenerator = owner as FunctionGenerator;
                        if (functionGenerator.Timebase.Sweep.SweepMode == SweepMode.Off) {
                            this.sweepOffPhaseDegree = this.phaseDegree;
                        } else {
                            this.sweepOnPhaseDegree = this.phaseDegree;
                        }
                    }

                    if (propertyChanged != null) {
                        propertyChanged(ChangeNature.Pattern);
                    }
                }
            }
        }
        /// <summary>Specifies the waveform duty cycle in percent.</summary>
        [Description("Specifies the waveform duty cycle in percent."), DefaultValue(50f)]
        public float DutyCycle {
            get {
                return dutyCyclePercent;
            }

            set {
                // Outside design mode, out-of-range values are rejected with an error. In design
                // mode they are clamped instead; for example, 120 becomes 100.
                if ((value >= 0 && value <= 100) || (owner != null && owner.DesignMode)) {
                    if (value < 0) {
                        value = 0;
                    }
                    if (value > 100) {
                        value = 100;
                    }
                    if (this.dutyCyclePercent!= value) {
                        this.dutyCyclePercent = value;

                        if (propertyChanged != null) {
                            propertyChanged(ChangeNature.Pattern);
                        }
                    }
                } else {
                    if (errorOccurred != null) {
                        errorOccurred("Pattern.DutyCycle", "DutyCycle was set to an invalid value.");
                    }
                }
            }
        }
        /// <summary>Specifies the waveform frequency relative to the base frequency.</summary>
        [Description("Specifies the waveform frequency relative to the base frequency."), DefaultValue(Multiplier.X1)]
        public Multiplier RateMultiplier {
            get {
                return multiplier;
            }

            set {
                // Same validation as PatternType; undefined multiplier values leave the current
                // one in place.
                if (Enum.IsDefined(typeof(Multiplier), value)) {
                    if (this.multiplier != value) {
                        this.multiplier = value;

                        if (propertyChanged != null) {
                            propertyChanged(ChangeNature.Pattern);
                        }
                    }
                } else {
                    if (errorOccurred != null) {
                        errorOccurred("Pattern.RateMultiplier", "RateMultiplier was set to an invalid value.");
                    }
                }
            }
        }
        /// <summary>Specifies the waveform cycle gate ratio in percent.</summary>
        [Description("Specifies the waveform cycle gate ratio in percent."), DefaultValue(100f)]
        public float GateRatio {
            get {
                return gateRatioPercent;
            }

            set {
                // The comparison happens before clamping. If the ratio is 100 and 150 is set, the
                // value differs, is clamped to 100, and PropertyChanged fires although nothing
                // changed.
                if (gateRatioPercent!= value) {
                    if (value < 0) {
                        value = 0;
                    }
                    if (value > 100) {
                        value = 100;
                    }
                    gateRatioPercent = value;

                    if (propertyChanged != null) {
                        propertyChanged(ChangeNature.Pattern);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one sample without the rate multiplier or the gate ratio; instantScansPerCycle
        /// is the number of scans in one full cycle.
        /// </summary>
        internal float GetPointValue(double instantScanIndex, double instantScansPerCycle) {
            int index0 = 0;
            int index1 = 0;
            double interpolationFactor = 0;

            double y;
            // Converts degrees to a cycle fraction in [0, 1); for example, -90 gives -0.25, which
            // is shifted to 0.75.
            double phase = phaseDegree % 360 / 360;
            if (phase < 0) {
                phase = phase + 1;
            }
            double dutyCycle = dutyCyclePercent / 100;

            // Gives the position within the current cycle; for example, index 25 with 100 scans
            // per cycle and phase 0.75 gives (0.25 + 0.75) % 1 = 0.
            double xInCycle = ((instantScanIndex / instantScansPerCycle) + phase) % 1;

            switch (patternType) {
                case PatternType.Flat:
                    y = dcLevel;
                    break;
                case PatternType.Square:
                    // The output is high for the first dutyCycle fraction of the cycle and low
                    // after it; at 50 percent the two halves are equal.
                    if (xInCycle >= dutyCycle) {
                        y = -1 * amplitude;
                    } else {
                        y = amplitude;
                    }
                    y += dcLevel;
                    break;
                case PatternType.Pulse:
                    if (xInCycle >= dutyCycle) {
                        y = 0;
                    } else {
                        y = amplitude;
                    }
                    y += dcLevel;
                    break;
                case PatternType.Sine:
                    // The duty cycle is the fraction of the cycle spent falling from +amplitude to
                    // -amplitude in the middle branch; the outer branches share the rest. At 50
                    // percent each branch reduces to sin(2πx). At 0 or 100 percent, the branch
                    // whose divisor would be zero is never reached.
                    if (xInCycle >= 0.5 + dutyCycle / 2) {
                        y = amplitude * Math.Sin(2 * Math.PI * (xInCycle - 1) * 0.5 / (1 - dutyCycle));
                    } else if (xInCycle >= 0.5 - dutyCycle / 2) {
                        y = amplitude * Math.Sin(2 * Math.PI * (0.5 - xInCycle) * 0.5 / dutyCycle);
                    } else {
                        y = amplitude * Math.Sin(2 * Math.PI * xInCycle * 0.5 / (1 - dutyCycle));
                    }
                    y += dcLevel;
                    break;
                case PatternType.Triangle:
                    // Same three-segment layout as Sine but linear; each segment meets its
                    // neighbour at +amplitude or -amplitude, so the waveform has no jumps.
                    if (xInCycle >= 0.5 + dutyCycle / 2) {
                        y = 4 * amplitude * (xInCycle - 1) * 0.5 / (1 - dutyCycle);
                    } else if (xInCycle >= 0.5 - dutyCycle / 2) {
                        y = 4 * amplitude * (0.5 - xInCycle) * 0.5 / dutyCycle;
                    } else {
                        y = 4 * amplitude * xInCycle * 0.5 / (1 - dutyCycle);
                    }
                    y += dcLevel;
                    break;
                case PatternType.Ramp:
                    // Rises linearly from -amplitude at the cycle start toward +amplitude at its
                    // end, then jumps back.
                    y = amplitude * (xInCycle * 2 - 1);
                    y += dcLevel;
                    break;
                case PatternType.Random:
                    // Reseeding at scan 0 makes each run repeat the same values, uniform in
                    // [-amplitude, amplitude). Calls with other indices continue the shared
                    // sequence regardless of their order.
                    if (instantScanIndex == 0) {
                        random = new Random(0);
                    }
                    y = 2 * amplitude * random.NextDouble() - amplitude;
                    y += dcLevel;
                    break;
                case PatternType.Arbitrary:
                    if (arbitraryData != null && arbitraryData.Length > 0) {
                        // Interpolates linearly between neighbouring points. With 4 points and x =
                        // 0.6, the position 2.4 gives indices 2 and 3 and a factor of 0.4. At x =
                        // 0.9, index1 is capped at 3, so the last point is held and not blended
                        // with the first.
                        index0 = (int) (xInCycle * arbitraryData.Length);
                        index1 = (int) Math.Min(arbitraryData.Length - 1, Math.Ceiling(xInCycle * arbitraryData.Length));
                        interpolationFactor = (xInCycle * arbitraryData.Length) % 1;
                        y = amplitude * (arbitraryData[index0] + (arbitraryData[index1] - arbitraryData[index0]) * interpolationFactor);
                    } else {
                        y = 0;
                    }
                    y += dcLevel;
                    break;
                // Unknown pattern types output 0 without the DC level.
                default:
                    y = 0;
                    break;
            }

            return (float) y;
        }

        /// <summary>
        /// Same shaping as the two-argument overload, plus the rate multiplier and the gate ratio
        /// measured against baseScansPerCycle.
        /// </summary>
        internal float GetPointValue(double instantScanIndex, double instantScansPerCycle, double baseScansPerCycle) {
            int index0 = 0;
            int index1 = 0;
            double interpolationFactor = 0;

            double y;

            double phase = phaseDegree % 360 / 360;
            if (phase < 0) {
                phase = phase + 1;
            }

            double dutyCycle = dutyCyclePercent / 100;

            // Dividing by the multiplier's integer value shortens the cycle; with a value of 2,
            // the pattern completes two cycles in the scans that one base cycle spans.
            instantScansPerCycle = instantScansPerCycle / (int) multiplier;
            double xInCycle = ((instantScanIndex / instantScansPerCycle) + phase) % 1;

            switch (patternType) {
                case PatternType.Flat:
                    y = dcLevel;
                    break;
                case PatternType.Square:
                    if (xInCycle >= dutyCycle) {
                        y = -1 * amplitude;
                    } else {
                        y = amplitude;
                    }
                    y += dcLevel;
                    break;
                case PatternType.Pulse:
                    if (xInCycle >= dutyCycle) {
                        y = 0;
                    } else {
                        y = amplitude;
                    }
                    y += dcLevel;
                    break;
                case PatternType.Sine:
                    if (xInCycle >= 0.5 + dutyCycle / 2) {
                        y = amplitude * Math.Sin(2 * Math.PI * (xInCycle - 1) * 0.5 / (1 - dutyCycle));
                    } else if (xInCycle >= 0.5 - dutyCycle / 2) {
                        y = amplitude * Math.Sin(2 * Math.PI * (0.5 - xInCycle) * 0.5 / dutyCycle);
                    } else {
                        y = amplitude * Math.Sin(2 * Math.PI * xInCycle * 0.5 / (1 - dutyCycle));
                    }
                    y += dcLevel;
                    break;
                case PatternType.Triangle:
                    if (xInCycle >= 0.5 + dutyCycle / 2) {
                        y = 4 * amplitude * (xInCycle - 1) * 0.5 / (1 - dutyCycle);
                    } else if (xInCycle >= 0.5 - dutyCycle / 2) {
                        y = 4 * amplitude * (0.5 - xInCycle) * 0.5 / dutyCycle;
                    } else {
                        y = 4 * amplitude * xInCycle * 0.5 / (1 - dutyCycle);
                    }
                    y += dcLevel;
                    break;
                case PatternType.Ramp:
                    y = amplitude * (xInCycle * 2 - 1);
                    y += dcLevel;
                    break;
                case PatternType.Random:
                    if (instantScanIndex == 0) {
                        random = new Random(0);
                    }
                    y = 2 * amplitude * random.NextDouble() - amplitude;
                    y += dcLevel;
                    break;
                case PatternType.Arbitrary:
                    if (arbitraryData != null && arbitraryData.Length > 0) {
                        index0 = (int) (xInCycle * arbitraryData.Length);
                        index1 = (int) Math.Min(arbitraryData.Length - 1, Math.Ceiling(xInCycle * arbitraryData.Length));
                        interpolationFactor = (xInCycle * arbitraryData.Length) % 1;
                        y = amplitude * (arbitraryData[index0] + (arbitraryData[index1] - arbitraryData[index0]) * interpolationFactor);
                    } else {
                        y = 0;
                    }
                    y += dcLevel;
                    break;
                default:
                    y = 0;
                    break;
            }

            // Apply gate cycle ratio.
            double gateRatio = gateRatioPercent / 100;
            // Uses the raw index against the base cycle, not the multiplied one. With a gate ratio
            // of 0.5 and 100 base scans per cycle, indices above 50 output 0, DC level included.
            if ((instantScanIndex / baseScansPerCycle) > gateRatio) {
                y = 0;
            }

            return (float) y;
        }
    }

}
