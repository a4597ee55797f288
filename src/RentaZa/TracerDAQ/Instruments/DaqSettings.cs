namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Runtime.Remoting;
    using System.Drawing.Design;
    using System.Windows.Forms;

    /// <summary>Represents an instance of Daq settings.</summary>
    /// <seealso cref="DaqSettings(System.Object,RentaZa.TracerDAQ.Instruments.DaqFilter)"/>

    [
    TypeConverter(typeof(DaqSettingsConverter)),
    Editor(typeof(DaqSettingsEditor), typeof(UITypeEditor)),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public class DaqSettings : IDisposable
    {
        internal IDaqModule module;
        internal IDaqModule moduleClone;
        internal object config;
        internal int configStreamMaxLength;
        internal IOwner owner;
        internal Image companyLogo;
        private bool disposed = false;

        internal DaqFilter ownerFilter;
        internal DaqFilter filter;

        internal string companyName = "";

        private PropertyChangedDelegate propertyChanged;
        private InternalErrorDelegate errorOccurred;

        /// <summary>
        /// Internal setup: creates the module, derives the working filter from ownerFilter and
        /// reads config, stream length and branding from the module.
        /// </summary>
        internal DaqSettings(IOwner owner, ModuleType type, DaqFilter ownerFilter)
        {
            this.owner = owner;
            this.module = new MccDaqModule();

            this.ownerFilter = ownerFilter;
            // Working filter capped by ownerFilter, so the user can only narrow the owner's
            // resources.
            this.filter = new DaqFilter(ownerFilter);

            this.module.Initialize(owner, type, filter);
            // The clone is the same instance as the module, so changes through either reference
            // affect both.
            this.moduleClone = this.module;

            this.config = this.moduleClone.GetConfig();
            // Clamped so a negative length reported by the module becomes 0.
            this.configStreamMaxLength = Math.Max(this.moduleClone.GetConfigStreamMaxLength(), 0);

            if (this.moduleClone.CompanyName != null)
            {
                this.companyName = this.moduleClone.CompanyName;
            }
            else
            {
                this.companyName = "";
            }

            if (this.moduleClone.CompanyLogo != null)
            {
                this.companyLogo = this.moduleClone.CompanyLogo;
            }
            else
            {
                // Built-in fallback image when the module provides no logo; copied so Dispose
                // disposes a bitmap this object owns.
                this.companyLogo = new System.Drawing.Bitmap(global::TracerDAQ.Properties.Resources.Internal);
            }

            // Shared with the filter so its ToString and logo show the same branding.
            this.filter.companyName = this.companyName;
            this.filter.companyLogo = this.companyLogo;
        }

        /// <summary>Constructs and initializes a Daq settings.</summary>
        /// <param name="config">Daq configuration.</param>
        /// <param name="filter">Daq filter.</param>
        public DaqSettings(object config, DaqFilter filter)
        {
            this.config = config;
            this.filter = filter;
        }

        /// <summary>Indicates the default graphical image used to represent the DAQ object</summary>
        /// <seealso cref="DaqFilter"/>
        /// <remarks>This read-only default image is not editable via an object's property sheet.</remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Image CompanyLogo
        {
            get
            {
                return companyLogo;
            }
        }

        /// <summary>Returns the string name representation of the Daq settings object.</summary>
        /// <returns>The string name representation of the Daq settings object.</returns>
        public override string ToString()
        {
            return companyName;
        }
        /// <summary>Specifies the Daq module.</summary>
        [Description("Indicates the current Daq module."),
        Editor(typeof(DaqModuleEditor), typeof(UITypeEditor))]
        public object Module
        {
            // Returns text, not the module object; there is no setter.
            get
            {
                if (moduleClone != null)
                {
                    return moduleClone.ToString();
                }
                return "(none)";
            }
        }

        /// <summary>Specifies the Daq configuration.</summary>
        [Description("Specifies the Daq module configuration."),
        TypeConverter(typeof(DaqConfigConverter)),
        Editor(typeof(DaqConfigEditor), typeof(UITypeEditor))]
        public object Config
        {
            get
            {
                return config;
            }

            set
            {
                // With no module any value is accepted unchecked.
                if (moduleClone == null || moduleClone.ValidateConfig(value))
                {
                    config = value;
                    if (propertyChanged != null)
                    {
                        propertyChanged(ChangeNature.Generic);
                    }
                }
                else
                {
                    // Rejected values are reported only when an owner exists and is not in design
                    // mode; otherwise they are dropped silently.
                    if (errorOccurred != null && owner != null && !owner.DesignMode)
                    {
                        errorOccurred(@"DaqSettings.Config", @"Config was set to an invalid value or the value is inconsistent with the current Daq module");
                    }
                }
            }
        }

        /// <summary>Specifies the Daq filter.</summary>
        [Description("Specifies the allowable Daq resources.")]
        public DaqFilter Filter
        {
            get
            {
                return filter;
            }

            set
            {
                if (value != null)
                {
                    // Values are merged into the existing filter, not assigned, so the object
                    // reference stays the same and core limits still apply.
                    if (!filter.Equals(value))
                    {
                        filter.Update(value);

                        if (propertyChanged != null)
                        {
                            propertyChanged(ChangeNature.Generic);
                        }
                    }
                }
                else
                {
                    if (errorOccurred != null && owner != null && !owner.DesignMode)
                    {
                        errorOccurred(@"DaqSettings.Filter", @"Filter was set to an invalid value.");
                    }
                }
            }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public DaqFilter OwnerFilter
        {
            get
            {
                return ownerFilter;
            }
        }

        /// <summary>Specifies whether a DIALOG BOX configuration editing capability is enabled.</summary>
        [Browsable(false)]
        public bool IsConfigUserEditable
        {
            get {
                if (moduleClone == null) {
                    return false;
                } else {
                    return moduleClone.IsConfigUserEditable;
                }
            }
        }

        /// <summary>Displays unique user dialog box editing capability if this feature is supported.</summary>
        /// <param name="owner">Owner window.</param>
        ///<returns>
        /// <b>DialogResult.OK</b>, if the configuration settings were accepted by the user; otherwise
        /// <b>DialogResult.Cancel</b>, if the configuration settings were canceled by the user.
        /// </returns>
        ///
        /// <remarks>
        /// If the specified object supports configuration editing capability, a object-specific dialog box
        /// is shown. Otherwise no action is performed.
        /// </remarks>
        public DialogResult ShowConfigDialog(IWin32Window owner)
        {
            // Returns Ignore when there is no module or it cannot edit config, so callers can tell
            // "no dialog" apart from Cancel.
            if (moduleClone != null && moduleClone.IsConfigUserEditable)
            {
                // The module edits config in place. A channel-count change in the dialog refreshes
                // the owner, which may replace config meanwhile, so OK puts the edited one back.
                object edited = config;
                DialogResult result = moduleClone.ShowConfigDialog(edited, owner);

                if ((result == DialogResult.OK) && (propertyChanged != null))
                {
                    config = edited;
                    propertyChanged(ChangeNature.Generic);
                }

                return result;
            }

            return DialogResult.Ignore;
        }

        /// <summary>Returns an identifier array for the current configuration.</summary>
        /// <returns>An identifier array for the current configuration.</returns>
        /// <remarks>
        /// One identifier is returned for each device required to support the current configuration.
        /// </remarks>
        public string[] GetDeviceIdentifiers()
        {
            // Null with no module; callers must handle null, not an empty array.
            if (moduleClone != null)
            {
                return moduleClone.GetDeviceIdentifiers();
            }

            return null;
        }

        /// <summary>Returns an array of supported channel ranges.</summary>
        /// <returns>An array of supported channel ranges.</returns>
        /// <remarks>
        /// One array item is returned for each channel.
        /// </remarks>
        public Range[] GetChannelRanges()
        {
            if (moduleClone != null)
            {
                return moduleClone.GetChannelRanges();
            }

            return null;
        }

        /// <summary>Called to clean up the instance when it is being destroyed.</summary>
        /// <remarks>Do not call explicitly.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose()
        {
            // Dispose of the instance by calling an internal version.
            Dispose(true);

            // Tell the Garbage Collector not to call the Finalize function
            // thereby freeing the resources associated with this instance
            GC.SuppressFinalize(this);
        }

        // This the function that called when the class is destroyed
        protected virtual void Dispose(bool disposing)
        {
            // Make sure we have not already been called
            if (!this.disposed)
            {
                // Dispose of any managed classes.
                if (disposing)
                {
                    // Disposes the logo even when it came from the module, so that logo becomes
                    // unusable for other holders too.
                    if (companyLogo != null)
                    {
                        companyLogo.Dispose();
                        companyLogo = null;
                    }
                }
            }
            // Set outside the check, so repeated calls do nothing further.
            this.disposed = true;
        }

        internal event PropertyChangedDelegate PropertyChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                propertyChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                propertyChanged -= value;
            }
        }

        internal event InternalErrorDelegate ErrorOccurred
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                errorOccurred += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                errorOccurred -= value;
            }
        }
    }
}
