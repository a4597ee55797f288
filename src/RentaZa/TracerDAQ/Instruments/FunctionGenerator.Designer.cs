namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Drawing.Text;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System.Reflection;

    /// <summary>
    /// TracerDAQ Instrument.Function generator functions to evaluate and output mathematical functions between a start and end location.
    /// </summary>
    [ToolboxBitmap(typeof(FunctionGenerator))]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class FunctionGenerator : Controller, IOwner
    {
        #region Private Event handlers
        private EventHandler<ScanDataEventArgs> PatternChangedEvent;
        #endregion

        #region Private Constants
        // Function Generator specific
        private const int maxChannelsConst = 16;
        #endregion

        #region Private Variables
        private System.ComponentModel.IContainer components;

        // Function Generator specific
        private TextBox valueEditor;

        // Software script
        private double defaultScansPerCycle;

        private VertexBuffer patternDisplay;
        private VertexBuffer warningSign;

        private float[,] scanData;

        // Function Generator specific
        private double timePerCycle;
        private float reducedScanRate;
        private IApplicationConfigModule customApplicationConfigModule=null;

        private int defaultScansPerBuffer = 262144;
        private float maxScanRate = 1000000.0f;
        private int maxPacketSize = 512;
        private int maxScansPerBuffer = 1000000;
        private float maxWaveformFrequency = 100.0f;
        private float minWaveformFrequency = 0.1f;
        private float maxFrequencyDivisor = 1.0f;
        #endregion Private Variables
        #region DisplayRectangles
        private Controller.DisplayRectangles displayRectangles;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            GlobalStop();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Design time form initialization.
        /// </summary>
        /// <remarks>
        /// Design code editing is not recommended.
        /// </remarks>
        private void InitializeComponent()
        {
            this.valueEditor = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
            this.SuspendLayout();
            // 
            // displayPanel
            // 
            this.displayPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.displayPanel.Size = new System.Drawing.Size(500, 187);
            this.displayPanel.TabIndex = 2;
            // 
            // mouseDownEventCloner
            // 
            this.mouseDownEventCloner.Enabled = false;
            // 
            // valueEditor
            // 
            this.valueEditor.BackColor = System.Drawing.Color.White;
            this.valueEditor.ForeColor = System.Drawing.Color.Black;
            this.valueEditor.Location = new System.Drawing.Point(0, 0);
            this.valueEditor.MaxLength = 10;
            this.valueEditor.Name = "valueEditor";
            this.valueEditor.Size = new System.Drawing.Size(100, 20);
            this.valueEditor.TabIndex = 1;
            this.valueEditor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.valueEditor.Visible = false;
            // 
            // UserControl1
            // 
            this.BackColor = System.Drawing.Color.Ivory;
            this.Controls.Add(this.valueEditor);
            this.Controls.Add(this.displayPanel);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "FunctionGenerator";
            this.Size = new System.Drawing.Size(500, 187);
            this.Controls.SetChildIndex(this.displayPanel, 0);
            this.Controls.SetChildIndex(this.valueEditor, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #region Component Designer generated code
        /// <summary>
        /// add raise event functions.
        /// </summary>
        public event EventHandler<ScanDataEventArgs> PatternChanged
                {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { PatternChangedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { PatternChangedEvent -= value; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor for the FunctionGenerator component startup initializations.
        /// </summary>
        /// <remarks>
        /// Do not mess with these initialization parameters.
        /// </remarks>
        public FunctionGenerator()
        {
            // Initialization.
            configExtension = ".fgc";
            configType = "VIFNG";
            daqFilter = new DaqFilter(false, false, false, false, true, false, false, false);
            maxAlarms = 0;
            maxChannels = maxChannelsConst;
            maxLanes = 0;
            maxMarkers = 0;
            m_DxTFont = 0.04f;
            m_DxMFont = 0.05f;
            m_DxSFont = 0.0f;
            m_DyTFont = 0.15f;
            m_DyMFont = 0.0f;
            m_DySFont = 0.0f;
            vertsDataLength = 128;
            defaultUserChannels = 2;
            scanRate = 0.0f;
            maxCountPerScreen = 1024;
            daqChannelRanges = new Range[maxChannelsConst];
            // Designer initialization for visible components.
            InitializeComponent();

            // Call back delegate assignments for the display panel.
            displayPanel.SizeChanged += new System.EventHandler(this.OnDisplaySizeChanged);
            displayPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnDisplayPaint);
            displayPanel.MouseEnter += new System.EventHandler(this.OnDisplayMouseEnter);
            displayPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnDisplayMouseMove);
            displayPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnDisplayMouseWheel);
            displayPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnDisplayMouseDown);
            displayPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnDisplayMouseUp);

            // Instrument specific initialization for non visible components.
            channelGroup = new ChannelGroup(defaultUserChannels, this);
            channelGroup.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            channelGroup.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            daqSettings = new DaqSettings(this, ModuleType.Primary, daqFilter);
            daqSettings.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            daqSettings.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            for (int i = 0; i < maxChannels; i++)
            {
                daqChannelRanges[i] = new Range(20, -20, false);
            }

            randomPick = new float[maxCountPerScreen];
            for (int j = 0; j < maxCountPerScreen; j++)
            {
                randomPick[j] = 0.99f * Convert.ToSingle(random.NextDouble());
            }

            timebase = new Timebase(this);
            timebase.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            timebase.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            Application.ApplicationExit += new EventHandler(OnApplicationExit);

            // Set up the previous measured maximum and minimum limits.
            adjustLevel = AdjustLevel.Fine;

            displayRectangles = new DisplayRectangles();

            valueEditor.Enabled = false;
            valueEditor.Visible = false;
            valueEditor.TextChanged += new System.EventHandler(this.valueEditor_ValueChanged);
            valueEditor.LostFocus += new System.EventHandler(this.valueEditor_LostFocus);
            valueEditor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valueEditor_KeyPress);
            valueEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }
        private void OnApplicationExit(object sender, EventArgs e)
        {
            globalStop = true;
        }
        #endregion

        #region IOwner Properties
        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// The value of this property should be the same as the ProgId.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            get { return "FunctionGenerator"; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int NumberOfLanes
        {
            get { return maxLanes; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int NumberOfChannels
        {
            get { return channelGroup.numberOfChannelsClone; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int NumberOfAlarms
        {
            get { return maxAlarms; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxLanes
        {
            get { return maxLanes; }
        }

        /// <summary>
        /// Public read-write property of this COM interface.
        /// </summary>
        /// <remarks>
        /// Setting this property resizes the channel array of the channel group.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxChannels
        {
            get { return maxChannels; }
            set { maxChannels = value; Array.Resize<Channel>(ref this.ChannelGroup.channel, maxChannels); this.ChannelGroup.FillChannels(this); }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxAlarms
        {
            get { return maxAlarms; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxMarkers
        {
            get { return maxMarkers; }
        }

        /// <summary>
        /// Public read-only property of this COM interface.
        /// </summary>
        /// <remarks>
        /// This property mainly returns a constant value.
        /// The value is set once in the constructor.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DesignMode
        {
            get { return base.DesignMode; }
        }
        #endregion

        #region IOwner Methods

        /// <summary>
        /// TriggerSource read-write property.
        /// </summary>
        /// <value>
        /// Must be one of the TriggerSource enumerated values defined for this device.
        /// </value>
        /// <remarks>
        /// The value of this property is not changeable for this device.
        /// Setting it will have no effect.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggerSource TriggerSource
        {
            get { return TriggerSource.None; }
            set { /* Empty on purpose. */ }
        }
        #endregion

        #region Public IOwner Properties
        /// <summary>
        /// ChannelGroup read-write property.
        /// </summary>
        /// <remarks>
        /// ChannelGroup stores channels per channel group configurations
        /// such as the number of channels and input configuration for this group.
        /// </remarks>
        [Category("Channel Settings")]
        [Description("The channel group.")]
        public ChannelGroup ChannelGroup
        {
            get { return channelGroup; }
            set
            {
                int i;

                if (value == null || value.channel==null)
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, "ChannelGroup was set to an invalid value.", ErrorAction.NoAction);
                }
                else
                {
                    // NumberOfChannels.
                    if (value.numberOfChannels >= 1 && value.numberOfChannels <= maxChannels || DesignMode)
                    {
                        if (value.numberOfChannels < 1)
                        {
                            value.numberOfChannels = 1;
                        }
                        if (value.numberOfChannels > maxChannels)
                        {
                            value.numberOfChannels = maxChannels;
                        }
                        channelGroup.numberOfChannels = value.numberOfChannels;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfChannelsInvalid, String.Format(CultureInfo.InvariantCulture, "NumberOfChannels was set to an invalid value. The valid range for this device is (1-{0}).", maxChannels), ErrorAction.NoAction);
                    }

                    for (i = 0; i < maxChannels && i < value.channel.Length; i++)
                    {
                        // Channel settings.
                        if (value.channel[i] == null)
                        {
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0} was set to an invalid value.", i), ErrorAction.NoAction);
                        }
                        else
                        {
                            channelGroup.channel[i].enabled = value.channel[i].enabled;

                            if (value.channel[i].pattern != null)
                            {
                                if (Enum.IsDefined(typeof(PatternType), value.channel[i].pattern.patternType))
                                {
                                    channelGroup.channel[i].pattern.patternType = value.channel[i].pattern.patternType;
                                }
                                else
                                {
                                    OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternTypeInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern.PatternType was set to an invalid value.", i), ErrorAction.NoAction);
                                }
                                if (value.channel[i].pattern.amplitude >= 0.0f)
                                {
                                    channelGroup.channel[i].pattern.amplitude = value.channel[i].pattern.amplitude;
                                }
                                else
                                {
                                    OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternAmplitudeInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern.Amplitude was set to an invalid value.", i), ErrorAction.NoAction);
                                }
                                channelGroup.channel[i].pattern.dcLevel = value.channel[i].pattern.dcLevel;
                                channelGroup.channel[i].pattern.phaseDegree = value.channel[i].pattern.phaseDegree;
                                if (value.channel[i].pattern.dutyCyclePercent >= 0 && value.channel[i].pattern.dutyCyclePercent <= 100.0f)
                                {
                                    channelGroup.channel[i].pattern.dutyCyclePercent = value.channel[i].pattern.dutyCyclePercent;
                                }
                                else
                                {
                                    OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternDutyCycleInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern.DutyCycle was set to an invalid value.", i), ErrorAction.NoAction);
                                }
                                // Professional only properties
                                if (Instrument.m_edition == Edition.Professional)
                                {
                                    if (Enum.IsDefined(typeof(Multiplier), value.channel[i].pattern.multiplier))
                                    {
                                        channelGroup.channel[i].pattern.multiplier = value.channel[i].pattern.multiplier;
                                    }
                                    else
                                    {
                                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternRateMultiplierInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern.RateMultiplier was set to an invalid value.", i), ErrorAction.NoAction);
                                    }
                                    if (value.channel[i].pattern.gateRatioPercent >= 0 && value.channel[i].pattern.gateRatioPercent <= 100)
                                    {
                                        channelGroup.channel[i].pattern.gateRatioPercent = value.channel[i].pattern.gateRatioPercent;
                                    }
                                    else
                                    {
                                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternGateRatioInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern.GateRatio was set to an invalid value.", i), ErrorAction.NoAction);
                                    }
                                }
                            }
                            else
                            {
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.PatternInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pattern was set to an invalid value.", i), ErrorAction.NoAction);
                            }
                        }
                    }

                    OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pattern);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// ExecuteAction public read-write method.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ExecuteAction(Action action)
        {
            if (DesignMode)
            {
                return;
            }

            if (errorMutex.WaitOne(0, true))
            {
                errorMutex.ReleaseMutex();
            }
            else
            {
                return;
            }

            switch (action)
            {
                case Action.Start:
                    if (activeStatus == ActiveStatus.Stopped)
                    {
                        // Set the ActiveStatus/
                        activeStatus = ActiveStatus.Started;
                        // Apply changes to the instrument.
                        OnPropertyChanged(ChangeNature.FullReset);
                    };
                    break;
                case Action.Stop:
                    if (activeStatus != ActiveStatus.Stopped)
                    {
                        // Set the ActiveStatus/
                        activeStatus = ActiveStatus.Stopped;
                        // Apply the DAQ filter.
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                    break;
                case Action.SaveConfig:
                    SaveConfig(true);
                    break;
                case Action.RecallConfig:
                    RecallConfig(true);
                    break;
                case Action.RecallFactoryConfig:
                    RecallFactoryConfig();
                    break;
                case Action.Reset:
                    Reset();
                    break;
                default:
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "Action was set to an invalid value for this device.", ErrorAction.NoAction);
                    break;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Timebase read-write property.
        /// </summary>
        /// <remarks>
        /// This is a read/write property that returns a 
        /// pointer to an object of type Timebase. This type contains 
        /// the following fields:
        /// 
        /// double Frequency: Specifies the frequency of the wave form in Hertz.
        /// 
        /// Sweep* Sweep: Specifies the sweep settings used to control the rate at
        /// which the device scans through the selected pattern.
        /// </remarks>
        [Category("Timing Settings")]
        [Description("The Timebase.")]
        [RefreshProperties(RefreshProperties.All)]
        public Timebase Timebase
        {
            get { return timebase; }
            set
            {
                if (value == null)
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseInvalid, "Timebase was set to an invalid value.", ErrorAction.NoAction);
                }
                else
                {
                    // Frequency.
                    if (value.frequency >= 0.1f && value.frequency <= 10000000.0f)
                    {
                        timebase.frequency = value.frequency;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseFrequencyInvalid, "Frequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.", ErrorAction.NoAction);
                    }
                    // Professional only properties
                    if (Instrument.m_edition == Edition.Professional)
                    {
                        if (value.sweep != null)
                        {
                            // Sweep mode.
                            if (Enum.IsDefined(typeof(SweepMode), value.sweep.sweepMode))
                            {
                                timebase.sweep.sweepMode = value.sweep.sweepMode;
                            }
                            else
                            {
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.SweepModeInvalid, "SweepMode was set to an invalid value.", ErrorAction.NoAction);
                            }
                            // Start frequency.
                            if (value.sweep.startFrequency >= 0.1f && value.sweep.startFrequency <= 10000000.0f)
                            {
                                timebase.sweep.startFrequency = value.sweep.startFrequency;
                            }
                            else
                            {
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.SweepStartFrequencyInvalid, "StartFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.", ErrorAction.NoAction);
                            }
                            // End frequency.
                            if (value.sweep.endFrequency >= 0.1f && value.sweep.endFrequency <= 10000000.0f)
                            {
                                timebase.sweep.endFrequency = value.sweep.endFrequency;
                            }
                            else
                            {
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.SweepEndFrequencyInvalid, "EndFrequency was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10000000(Hz) range.", ErrorAction.NoAction);
                            }
                            // Sweep time.
                            if (value.sweep.sweepTime >= 0.1f && value.sweep.sweepTime <= 100.0f)
                            {
                                timebase.sweep.sweepTime = value.sweep.sweepTime;
                            }
                            else
                            {
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.SweepTimeInvalid, "SweepTime was set to an invalid value.\nThe valid values for this parameter are within 0.1 - 10(s) range.", ErrorAction.NoAction);
                            }
                        }
                        else
                        {
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.SweepInvalid, "Sweep was set to an invalid value.", ErrorAction.NoAction);
                        }
                    }

                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }

        /// <summary>
        /// CustomConfigModule read-write property.
        /// </summary>
        /// <remarks>
        /// The property provides access to the custom configuration module the instrument is using to customize application configuration and file i/o.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IApplicationConfigModule CustomConfigModule
        {
            get { return customApplicationConfigModule; }
            set { customApplicationConfigModule = value; OnPropertyChanged(ChangeNature.Generic); }
        }
        #endregion

        #region Daq Settings
        /// <summary>
        /// DaqSettings read-write method.
        /// </summary>
        /// <remarks>
        /// The property provides access to DaqSettings specified.
        /// </remarks>
        [Category("Daq")]
        [Description("Specifies the Daq module settings.")]
        public DaqSettings DaqSettings
        {
            get { return daqSettings; }
            set
            {
                if (value != null)
                {
                    if (daqSettings.moduleClone == null || daqSettings.moduleClone.ValidateConfig(value.config))
                    {
                        if (daqSettings.config != value.config)
                        {
                            daqSettings.config = value.config;
                            OnPropertyChanged(ChangeNature.Generic);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqConfigInvalid, "Config was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }

                    if (value.filter != null)             // No checks necessary on filter
                    {
                        if (!daqSettings.filter.Equals(value.filter))
                        {
                            daqSettings.filter.Update(value.filter);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqFilterInvalid, "Daq Filter was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqSettingsInvalid, "DaqSettings was set to an invalid value", ErrorAction.NoAction);
                }
            }
        }
        #endregion

        #region Protected Methods
        // Method to set up the vertices to display that are re-calculated.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void FastRefreshGraphics()
        {
            if (device == null)
            {
                return;
            }
            refreshMutex.WaitOne();
            try
            {
                PopulateChannelVerts();
                PopulateDisplayVerts();
                RenderGraphics();
            }
            catch (DirectXException e)
            {
                // The E_FAIL result code is ignored. If the window is too small, this call fails during VBuffer refresh.
                // The observed failure resulting in E_FAIL is a failure caused by sudden lack of VideoBuffer handle.
                // This is seen on some notebooks when the notebook screen saver kicks in or
                // in case of a resource configureation error - driver blows out causing "Device Internal" error
                if (e.ErrorString != "E_FAIL" && e.ErrorString != "D3DERR_DRIVERINTERNALERROR")
                {
                    if (activeStatus != ActiveStatus.Stopped)
                    {
                        activeStatus = ActiveStatus.Stopped;
                        RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
                    }
                    errorMessage = "There was an error trying to refresh the device.\n\nError Message: " + e.ErrorString;
                    OnDirectXErrorOccurred(e.ErrorCode, errorMessage, ErrorAction.ShowErrorDialog);
                }
            }
            refreshMutex.ReleaseMutex();
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnSizeChanged(EventArgs e)
        {
            if (e != null)
            {
                base.OnSizeChanged(e);
            }
            if (Width < 16 || Height < 16)
            {
                return;
            }

            refreshMutex.WaitOne();

            int newWidth = 0;
            int newHeight = 0;
            
            if (this.Width <= m_MaxWidth)
            {
                newWidth = this.Width;
            }
            else
            {
                newWidth = m_MaxWidth;
            }
            if (this.Height <= m_MaxHeight)
            {
                newHeight = this.Height;
            }
            else
            {
                newHeight = m_MaxHeight;
            }
            if (BorderStyle == BorderStyle.None)
            {
                displayPanel.Location = new Point(0, 0);
                displayPanel.Size = new Size(newWidth, newHeight);
            }
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                displayPanel.Location = new Point(1, 1);
                displayPanel.Size = new Size(newWidth - 2, newHeight - 2);
            }
            if (BorderStyle == BorderStyle.Fixed3D)
            {
                displayPanel.Location = new Point(2, 2);
                displayPanel.Size = new Size(newWidth - 4, newHeight - 4);
            }

            if (valueEditor.ContainsFocus)
            {
                string s = valueEditor.Tag.ToString();
            }

            refreshMutex.ReleaseMutex();
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransformedX(float position)
        {
            return (int)Math.Round((position * (displayPanel.Width / 2.0f - displayPanel.Width / m_XPositionCoeficient) + displayPanel.Width / 2.0f));
        }
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransformedY(float position)
        {
            return (int)Math.Round((displayPanel.Height / 2.0f - position * (displayPanel.Height / 2.0f - displayPanel.Height / m_YPositionCoeficient)));
        }
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransDeltaX(float delta)
        {
            return (int)Math.Round((delta * (displayPanel.Width / 2.0f - displayPanel.Width / m_XPositionCoeficient)));
        }
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override int TransDeltaY(float delta)
        {
            return (int)Math.Round((delta * (displayPanel.Height / 2.0f - displayPanel.Height / m_YPositionCoeficient)));
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDown(object sender, MouseEventArgs e)
        {
            if (!graphicsReady || globalStop)
            {
                return;
            }

            if (!DesignMode)
            {
                displayPanel.Focus();                        // OnDisplayGotFocus() not always called when tab to functionGenerator
            }

            // Relative on the display (0.0,0.0) to (1.0,1.0)
            m_mouseDown = true;
            PositionX(e.X);
            PositionY(e.Y);

            mouseEventArgsClone = e;
            if ((e.Button == MouseButtons.Left) || (e.Delta != 0))
            {
                if (hotspotEnabled)
                {
                    if (processDisplayHotspotDelegate != null)
                    {
                        processDisplayHotspotDelegate(e);
                    }
                    if (processValueEditHandler != null)
                    {
                        processValueEditHandler();
                    }
                }
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseDownClone(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (displayPanel.Cursor == System.Windows.Forms.Cursors.Hand)
            {
                ++mouseEventCloneCount;              // MouseDown operations are not often enough for
                // turning the mouse wheel so, create clones timed.
                if (propertyChangeMutex.WaitOne(0, true))
                {
                    OnDisplayMouseDown(this, mouseEventArgsClone);
                    OnDisplayMouseMove(this, mouseEventArgsClone);
                    propertyChangeMutex.ReleaseMutex();
                }
            }
            else
            {
                mouseDownEventCloner.Stop();
                mouseDownEventCloner.Interval = 300;
                mouseEventCloneCount = 0;
            }
        }
        #endregion
    }
}
