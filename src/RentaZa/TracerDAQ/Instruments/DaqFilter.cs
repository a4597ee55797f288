namespace RentaZa.TracerDAQ.Instruments {
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Design;
    
    
    /// <summary>Represents a Daq filter.</summary>
    /// <seealso cref="Instrument.DaqSettings"/>
    ///
    /// <remarks>
    /// This class serves as a filter for Daq resources on some objects. Each filter allows for a value of 
    /// "on/true" or "off/false" for the available types of channels. These filter values are used to restrict the
    /// capabilities of an object so that it matches any overriding restrictions imposed due to shared Daq resources
    /// or differing hardware capabilities. Filters can only be restricted 
    /// further by objects with a limited set of configurable capabilities such as description, configuration, etc..
    /// For example, if the <i>filter.AI</i> flag is "false" it cannot be set to "true". But if <i>filter.AI</i> is 
    /// "true" it can be changed to "false".
    /// </remarks>
    [
    TypeConverter(typeof(DaqFilterConverter)),
    Editor(typeof(DaqFilterEditor), typeof(UITypeEditor))
    ]
    public class DaqFilter {
        internal Image companyLogo;
        internal bool allowAI;
        internal bool allowTI;
        internal bool allowDI;
        internal bool allowCI;
        internal bool allowAO;
        internal bool allowDO;
        internal bool allowCO;
        internal bool allowHT;
        /// <summary>
        /// Ceiling filter: Update and the Allow setters change a flag only where core allows it, so
        /// a flag false in core can never turn true.
        /// </summary>
        internal DaqFilter core;
        internal string companyName = "";

        /// <summary>
        /// Parameterless form leaves every flag false; it serves as the all-denying core when none
        /// is supplied.
        /// </summary>
        private DaqFilter() {
        }

        /// <summary>Returns the string name representation of the object.</summary>
        /// <returns>The string name representation of the object.</returns>
        public override string ToString() {
            return (companyName + @" Filter");
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Image CompanyLogo {
            get {
                return companyLogo;
            }
        }
        /// <summary>
        /// Starts as a copy of core's flags; with a null core every flag stays false and the empty
        /// core denies all later changes.
        /// </summary>
        internal DaqFilter(DaqFilter core) {
            if (core != null) {
                this.core = core;
                allowAI = core.allowAI;
                allowTI = core.allowTI;
                allowDI = core.allowDI;
                allowCI = core.allowCI;
                allowAO = core.allowAO;
                allowDO = core.allowDO;
                allowCO = core.allowCO;
                allowHT = core.allowHT;
            } else {
                this.core = new DaqFilter();
            }
        }

        /// <summary>
        /// Copies only the flags core permits; the rest keep their current values. Throws if
        /// sourceFilter is null, or if core is null (as after the public constructor).
        /// </summary>
        internal void Update(DaqFilter sourceFilter) {
            if (core.allowAI) {
                this.allowAI = sourceFilter.allowAI;
            }
            if (core.allowTI) {
                this.allowTI = sourceFilter.allowTI;
            }
            if (core.allowDI) {
                this.allowDI = sourceFilter.allowDI;
            }
            if (core.allowCI) {
                this.allowCI = sourceFilter.allowCI;
            }

            if (core.allowAO) {
                this.allowAO = sourceFilter.allowAO;
            }
            if (core.allowDO) {
                this.allowDO = sourceFilter.allowDO;
            }
            if (core.allowCO) {
                this.allowCO = sourceFilter.allowCO;
            }

            if (core.allowHT) {
                this.allowHT = sourceFilter.allowHT;
            }
        }

        /// <summary>
        /// Compares only the eight flags, not core, name or logo. This overload does not replace
        /// object.Equals.
        /// </summary>
        internal bool Equals(DaqFilter sourceFilter) {
            if (this.allowAI != sourceFilter.allowAI) {
                return false;
            }
            if (this.allowTI != sourceFilter.allowTI) {
                return false;
            }
            if (this.allowDI != sourceFilter.allowDI) {
                return false;
            }
            if (this.allowCI != sourceFilter.allowCI) {
                return false;
            }

            if (this.allowAO != sourceFilter.allowAO) {
                return false;
            }
            if (this.allowDO != sourceFilter.allowDO) {
                return false;
            }
            if (this.allowCO != sourceFilter.allowCO) {
                return false;
            }

            if (this.allowHT != sourceFilter.allowHT) {
                return false;
            }

            return true;
        }

        /// <summary>Constructs and initializes a Daq filter.</summary>
        ///
        /// <param name="allowAI">Allows/disallows analog input channels.</param>
        /// <param name="allowTI">Allows/disallows temperature channels.</param>
        /// <param name="allowDI">Allows/disallows digital input channels.</param>
        /// <param name="allowCI">Allows/disallows counter input channels.</param>
        /// <param name="allowAO">Allows/disallows analog output channels.</param>
        /// <param name="allowDO">Allows/disallows digital output channels.</param>
        /// <param name="allowCO">Allows/disallows counter output channels.</param>
        /// <param name="allowHT">Allows/disallows heater channels.</param>
        /// <remarks>The constructor is used to create a filter in the specified state.</remarks>
        public DaqFilter(
            bool allowAI, bool allowTI, bool allowDI, bool allowCI,
            bool allowAO, bool allowDO, bool allowCO, bool allowHT) {
            this.allowAI = allowAI;
            this.allowTI = allowTI;
            this.allowDI = allowDI;
            this.allowCI = allowCI;

            this.allowAO = allowAO;
            this.allowDO = allowDO;
            this.allowCO = allowCO;

            this.allowHT = allowHT;
        }

        /// <summary>Specifies whether an analog input channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowAI {
            get {
                return this.allowAI;
            }

            internal set {
                // A denied channel type ignores the assignment silently.
                if (core.allowAI) {
                    this.allowAI = value;
                }
            }
        }

        /// <summary>Specifies whether a temperature channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowTI {
            get {
                return this.allowTI;
            }

            internal set {
                if (core.allowTI) {
                    this.allowTI = value;
                }
            }
        }

        /// <summary>Specifies whether a digital input channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowDI {
            get {
                return this.allowDI;
            }

            internal set {
                if (core.allowDI) {
                    this.allowDI = value;
                }
            }
        }

        /// <summary>Specifies whether a counter input channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowCI {
            get {
                return this.allowCI;
            }

            internal set {
                if (core.allowCI) {
                    this.allowCI = value;
                }
            }
        }

        /// <summary>Specifies whether an analog output channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowAO {
            get {
                return this.allowAO;
            }

            internal set {
                if (core.allowAO) {
                    this.allowAO = value;
                }
            }
        }

        /// <summary>Specifies whether a digital output channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowDO {
            get {
                return this.allowDO;
            }

            internal set {
                if (core.allowDO) {
                    this.allowDO = value;
                }
            }
        }

        /// <summary>Specifies whether a counter output channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowCO {
            get {
                return this.allowCO;
            }

            internal set {
                if (core.allowCO) {
                    this.allowCO = value;
                }
            }
        }

        /// <summary>Specifies whether a heater channel is allowed.</summary>
        [Browsable(false)]
        public bool AllowHT {
            get {
                return this.allowHT;
            }

            internal set {
                if (core.allowHT) {
                    this.allowHT = value;
                }
            }
        }
    }
}
