/*
 * Builds a four-channel, two-marker oscilloscope display on the Graph base class and checks every
 * setting assigned through its public properties. The constructor sets the base-class limits and
 * font sizes, builds the designer controls and hooks the display panel events. It then creates the
 * timebase, math channel, channel group, marker group, DAQ settings and export engine, and each of
 * these reports to the shared OnPropertyChanged and OnErrorOccurred handlers. The property setters
 * report a rejected value through OnInstrumentErrorOccurred with NoAction, keep the current value
 * and then raise a change notification. GlobalStop takes the DAQ mutex and then the refresh mutex
 * before it disposes the Direct3D device, and Dispose calls it first.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;

    [ToolboxBitmap(typeof(Oscilloscope))]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    public partial class Oscilloscope : Graph, IOwner
    {
        #region IOwner members
        /// <summary>
        /// Declared as part of the IOwner contract.
        /// </summary>
        public event EventHandler FrameCompleted;

        #endregion // IOwner members

        #region Constants
        /// <summary>
        /// Starting value for m_EnabledChannels, so the control begins with all four channels
        /// enabled.
        /// </summary>
        private const int maxChannelsConst = 4;
        private string chunkMatCh = "match";
        private string chunkMarks = "marks";
        private string chunkData = "data";
        private float waitTimeTriggerLimit = 1.0f;
        #endregion

        #region Member Variables
        /// <summary>
        /// Starts equal to maxChannelsConst. It is not tied to later changes of maxChannels through
        /// the MaxChannels setter.
        /// </summary>
        private int m_EnabledChannels = maxChannelsConst;
        private IContainer components;
        private ContextMenuStrip oscilloscopeContextMenuStrip;
        private ToolStripMenuItem zoomOutToolStripMenuItem;
        private ToolStripMenuItem zoomNormalToolStripMenuItem;

        private string[] channelNames;
        private VertexBuffer refBufferClone;
        private CustomVertex.PositionColored[] refCloneVerts;
        private float[,] dataBufferClone;
        private int[] dataBufferIndexClone;
        private float[] bufferTrigDataRotor;
        private int bufferRotorIndex;
        private int triggerMetAtCount;
        private bool preTriggerConditionMet;
        private bool triggerConditionMet;
        private bool dataAvailableForCloning;
        private bool autoTrigConditionMet;
        private int dataRotorIndex;
        private Origin trigOrigin;
        private bool triggerConditionMetClone;
        private float triggerXPosition;
        private int trigDataCount;
        private int preTriggerTargetCount;
        private int postTriggerTargetCount;
        private int trigLastIndex;
        private TriggerMode triggerMode;
        private int m_EnabledMarkers;
        private VertexBuffer xPointListGrid;
        private VertexBuffer yPointListGrid;
        private VertexBuffer xLineListGrid;
        private VertexBuffer yLineListGrid;
        private VertexBuffer trigFadeCover;
        private VertexBuffer markFadeCover;
        private VertexBuffer mathHotspot;
        private float[] scanData;
        private MathChannel mathChannel;
        private MenuRectangles menuRectangles;
        private DisplayRectangles displayRectangles;
        private IApplicationConfigModule customApplicationConfigModule;

        /// <summary>
        /// Both mutexes are created unowned. A thread must call WaitOne before it can release
        /// either of them.
        /// </summary>
        Mutex historyFileMutex = new Mutex();
        Mutex m_mouseClonerMutex = new Mutex();

        /// <summary>
        /// Internal, so other types in this assembly can push and pop zoom states directly.
        /// </summary>
        internal Stack<ZoomInfo> zoomStack = new Stack<ZoomInfo>();

        private List<string> debugList = new List<string>();

        #endregion

        #region Constructors
        /// <summary>
        /// Sets the base-class limits before anything that reads them. The channel and marker loops
        /// below depend on maxChannels and maxMarkers, and markerData is sized from maxMarkers.
        /// </summary>
        public Oscilloscope()
        {
            configExtension = ".osc";
            configType = "VIOSC";
            // The same filter object is later passed to DaqSettings, and the TriggerSource setter
            // reads its allowHT flag to decide whether External is allowed.
            daqFilter = new DaqFilter(true, false, false, false, false, false, false, true);
            maxAlarms = 0;
            maxChannels = 4;
            maxLanes = 0;
            maxMarkers = 2;

            // The horizontal and vertical font factors for T and M are non-zero. Both S factors
            // are set to zero.
            m_DxTFont = 0.04f;
            m_DxMFont = 0.05f;
            m_DxSFont = 0.0f;

            m_DyTFont = 0.075f;
            m_DyMFont = 0.1f;
            m_DySFont = 0.0f;

            vertsDataLength = 0; // how many data points are uploaded to device

            defaultUserChannels = maxChannels;
            scanRate = 1000.0f;
            // 2048 points make up the screen width, so the total is 2049.
            maxCountPerScreen = 2048 + 1; // add one for onscreen trigger
            dataBufferLength = 0;
            historyExtension = ".osh";
            snapshotName = "StripChart";


            // Adds the name editor to the display panel, sets its styling and builds the zoom
            // context menu. The event hooks that follow are attached after this call.
            InitializeComponent();

            m_EnabledMarkers = maxMarkers;

            channelNameEdit.LostFocus += new EventHandler(OnChannelNameLostFocus);
            channelNameEdit.TextChanged += new EventHandler(OnChannelNameChanged);
            // This is a second SizeChanged handler. InitializeComponent also attaches
            // displayPanel_SizeChanged, so both handlers run on every resize.
            displayPanel.SizeChanged += new EventHandler(OnDisplaySizeChanged);
            displayPanel.MouseUp += new MouseEventHandler(OnDisplayMouseUp);
            displayPanel.Paint += new PaintEventHandler(OnDisplayPaint);
            displayPanel.MouseEnter += new EventHandler(OnDisplayMouseEnter);
            displayPanel.MouseMove += new MouseEventHandler(OnDisplayMouseMove);
            displayPanel.MouseWheel += new MouseEventHandler(OnDisplayMouseWheel);
            displayPanel.MouseDown += new MouseEventHandler(OnDisplayMouseDown);

            // Taken from the working area of the screen that holds the control, which excludes
            // taskbars. The size is read once here and is not updated if the control later moves
            // to another screen.
            m_MaxWidth = Screen.GetWorkingArea(this).Width;
            m_MaxHeight = Screen.GetWorkingArea(this).Height;

            timebase = new Timebase(this);
            timebase.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            timebase.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            mathChannel = new MathChannel(this);
            mathChannel.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            mathChannel.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            channelGroup = new ChannelGroup(this);
            channelGroup.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            channelGroup.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            // Spreads the channels evenly over the -1..1 range from top to bottom. With four
            // channels, position = (2*(4-i)-1)/4 - 1 gives 0.75, 0.25, -0.25 and -0.75.
            for (int i = 0; i < maxChannels; i++)
            {
                // The trigger line sits at triggerYDelta above the channel position. If that sum
                // falls outside -1..1, dividing it by its absolute value clamps it to the nearest
                // edge. For example, position 0.75 with delta 0.5 gives 1.25, which becomes 1.
                channelGroup.channel[i].position = ((2 * (maxChannels - i) - 1) / (float)maxChannels) - 1;
                // make sure default trigger level within range
                if (Math.Abs(channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position) <= 1)
                {
                    channelGroup.channel[i].triggerYPosition = channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position;
                }
                else
                {
                    channelGroup.channel[i].triggerYPosition = ((channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position) / Math.Abs(channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position));
                }
            }

            markerGroup = new MarkerGroup(this);
            markerGroup.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            markerGroup.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            // With two markers, (2*i+1)/2 - 1 places them at -0.5 and 0.5, at the quarter points
            // of the screen width.
            for (int i = 0; i < maxMarkers; i++)
            {
                markerGroup.marker[i].position = ((2 * i + 1) / (float)maxMarkers) - 1;
            }

            daqSettings = new DaqSettings(this, ModuleType.Primary, daqFilter);
            daqSettings.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            daqSettings.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            exportEngine = new ExportEngine(this);
            exportEngine.PropertyChanged += new PropertyChangedDelegate(OnPropertyChanged);
            exportEngine.ErrorOccurred += new InternalErrorDelegate(OnErrorOccurred);

            // The first dimension follows the channel group's numberOfChannelsClone rather than
            // maxChannels. It is sized once here and is not resized when MaxChannels changes.
            markerData = new Measure[channelGroup.numberOfChannelsClone, maxMarkers];

            // allow global shutdown of device if process is closed
            Application.ApplicationExit += new EventHandler(OnApplicationExit);

            menuRectangles = new MenuRectangles();
            displayRectangles = new DisplayRectangles();

            // Set after InitializeComponent, which leaves this component disabled. This assignment
            // only sets the period, in milliseconds, and does not start it.
            mouseDownEventCloner.Interval = 300;
        }

        /// <summary>
        /// Only sets the flag. The device release and mutex handling are done in GlobalStop.
        /// </summary>
        private void OnApplicationExit(object sender, EventArgs e)
        {
            globalStop = true;
        }
        #endregion

        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void GlobalStop()
        {
            // global shutdown needs to request all daqMutexes
            globalStop = true;
            // Retries until the DAQ mutex is obtained. Application.DoEvents keeps the message loop
            // running meanwhile, so a UI-thread holder can still finish and release it.
            while (!AcquireDaqMutex(0, true))
            {
                Application.DoEvents();
            }

            // Held only while the device is disposed and set to null. It is released before the
            // DAQ mutex, the reverse of the order in which the two were taken.
            refreshMutex.WaitOne();

            // The Disposed check and the null assignment let GlobalStop run more than once, for
            // example from Dispose after an earlier stop, without disposing the device twice.
            if (device != null && !device.Disposed)
            {
                device.Dispose();
            }
            device = null;

            refreshMutex.ReleaseMutex();

            ReleaseDaqMutex();
        }

        #region Public Properties
        /// <summary>
        /// Reports true as soon as the cloned data buffer exists. It does not check whether that
        /// buffer holds any samples.
        /// </summary>
        [Browsable(false)]
        public override bool IsDataAvailable
        {
            get
            {
                if (dataBufferClone == null)
                {
                    return false;
                }
                return true;
            }
        }

        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        public override float[,] GetSnapshotData()
        {
            // The copy is a new float array, so a caller that edits the result does not change
            // snapshotData. Returns null before any snapshot is taken.
            if (snapshotData != null)
            {
                return (float[,])snapshotData.Clone();
            }
            return null;
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string TypeTag { get { return "Oscilloscope"; } }

        /// <summary>
        /// Gets the number of items based off of the calling module type
        /// </summary>
        /// <remarks>If the call is from a <b>Primary</b> module type, then the number of channels is returned; for any other module type, zero is returned</remarks>
        /// <param name="callerModuleType">Type of the caller module.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override int GetNumberOfItems(ModuleType callerModuleType)
        {
            // Uses numberOfChannelsClone, the same count that GetItemNames and NumberOfChannels
            // report.
            int numItems = 0;
            if (callerModuleType == ModuleType.Primary)
            {
                numItems = channelGroup.numberOfChannelsClone;
            }
            return numItems;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override System.Collections.Generic.List<string> GetItemNames(ModuleType callerModuleType)
        {
            // Returns the names of the first numberOfChannelsClone channels in index order for a
            // Primary caller. Any other caller gets an empty list, never null.
            System.Collections.Generic.List<string> itemNames = new System.Collections.Generic.List<string>();
            if (callerModuleType == ModuleType.Primary)
            {
                for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
                {
                    itemNames.Add(channelGroup.channel[i].name);
                }
            }
            return itemNames;
        }

        #region Browsable(false) Properties
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int NumberOfLanes
        {
            // maxLanes and maxAlarms are set to zero in the constructor, so the lane and alarm
            // getters here report 0.
            get { return maxLanes; }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int NumberOfChannels
        {
            get { return channelGroup.numberOfChannelsClone; }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int NumberOfAlarms
        {
            get { return maxAlarms; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int MaxLanes
        {
            get { return maxLanes; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int MaxChannels 
        {
            get { return maxChannels; }
            // Stores the value without a range check. The TriggerSource and ChannelGroup setters
            // then validate against the new value.
            set 
            { 
                maxChannels = value;
                // Resizing keeps the channel array length equal to maxChannels. Growing it adds
                // new channels, and shrinking it drops the higher channels.
                Array.Resize(ref this.ChannelGroup.channel, maxChannels);
                this.ChannelGroup.FillChannels(this);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int MaxAlarms
        {
            get { return maxAlarms; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int MaxMarkers
        {
            get { return maxMarkers; }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool DesignMode
        {
            // Makes the protected Component.DesignMode visible publicly. The ChannelGroup setter
            // uses it to accept an out-of-range channel count at design time.
            get { return base.DesignMode; }
        }
        #endregion // Browsable(false) Properties

        #region Data properties

        [Category("Trigger Settings"), DefaultValue(TriggerSource.None), Description("Specifies the trigger source. Select None to disable the trigger.")]
        public TriggerSource TriggerSource
        {
            get { return this.triggerSource; }
            set
            {
                // Rejects values outside the enum and Custom. It also rejects analog sources at or
                // above the channel count, which relies on Channel0 through Channel47 having the
                // integer values 0 through 47. Invalid values are reported and leave the current
                // source as it was.
                if (!Enum.IsDefined(typeof(TriggerSource), value) ||
                    (value == TriggerSource.Custom) ||
                    ((value >= TriggerSource.Channel0 && value <= TriggerSource.Channel47) && ((int)value >= this.maxChannels)))
                {
                    this.OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerSourceInvalid, "Invalid trigger source for this device.", ErrorAction.NoAction);
                    return;
                }

                // External is accepted only when the DAQ filter allows it, even though the enum
                // check above already passed.
                if (value == TriggerSource.External && !this.daqSettings.filter.allowHT)
                {
                    this.OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerSourceInvalid, "Invalid trigger source for this device.", ErrorAction.NoAction);
                    return;
                }

                // Assigning the current source again does nothing, so PartialReset is raised only
                // when the source actually changes.
                if (this.triggerSource != value)
                {
                    this.triggerSource = value;
                    this.OnPropertyChanged(ChangeNature.PartialReset);
                }
            }
        }

        [Category("Timing Settings"), Description("The Timebase.")]
        public override Timebase Timebase
        {
            get { return base.Timebase; }
            set
            {
                if (value == null)
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseInvalid, "Timebase was set to an invalid value.", ErrorAction.NoAction);
                    return;
                }
                // The comparison runs before the range check, so a different but out-of-range
                // scale still sets resetBuffer.
                if (value.scale != timebase.scale)
                {
                    resetBuffer = true;
                }

                // Only the scale is copied from the incoming Timebase, and only if it lies in the
                // enum range from ToAutoScale to To10sPerDiv. PartialReset below is raised whether
                // or not the scale was accepted.
                if (value.scale >= TimebaseScale.ToAutoScale && value.scale <= TimebaseScale.To10sPerDiv)
                {
                    timebase.scale = value.scale;
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.TimebaseScaleInvalid, "Scale was set to an invalid value for this device.", ErrorAction.NoAction);
                }

                // scaleClone keeps the last scale that is not ToAutoScale. A value of ToAutoScale
                // leaves the previous scale in place.
                if (timebase.scale != TimebaseScale.ToAutoScale) timebase.scaleClone = timebase.scale;
                OnPropertyChanged(ChangeNature.PartialReset);
            }
        }

        [Category("Channel Settings"), Description("The channel group.")]
        public ChannelGroup ChannelGroup
        {
            get { return this.channelGroup; }
            set
            {
                // A null group or a null channel array is rejected before anything is copied.
                if (value == null || value.channel == null)
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, "ChannelGroup was set to an invalid value.", ErrorAction.NoAction);
                    return;
                }

                // Outside design mode, a count outside 1..maxChannels is reported and the current
                // count is kept. In design mode it is clamped instead, so 6 with four channels
                // becomes 4 and 0 becomes 1.
                if ((value.numberOfChannels >= 1 && value.numberOfChannels <= this.maxChannels) || DesignMode)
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
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfChannelsInvalid, String.Format(CultureInfo.InvariantCulture, "NumberOfChannels was set to an invalid value. The valid range for this device is (1-{0}).", this.maxChannels), ErrorAction.NoAction);
                }

                // Copies at most min(maxChannels, value.channel.Length) channels. A null entry is
                // reported and skipped without stopping the loop, and later entries are still
                // copied.
                for (int i = 0; i < this.maxChannels && i < value.channel.Length; i++)
                {
                    if (value.channel[i] == null)
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, String.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0} was set to an invalid value.", i), ErrorAction.NoAction);
                        continue;
                    }

                    // Names are cut to 8 characters and upper-cased with the invariant culture,
                    // which matches the name editor's MaxLength and casing. An empty name becomes
                    // CHANNEL plus the index, such as CHANNEL2. A null name is reported and the
                    // old name is kept.
                    if (value.channel[i].name != null)
                    {
                        if (value.channel[i].name.Length > 0)
                        {
                            if (value.channel[i].name.Length > 8)
                            {
                                this.channelGroup.channel[i].name = value.channel[i].name.Substring(0, 8).ToUpper(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.channelGroup.channel[i].name = value.channel[i].name.ToUpper(CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            this.channelGroup.channel[i].name = "CHANNEL" + i.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelNameInvalid, "Name was set to an invalid value.", ErrorAction.NoAction);
                    }

                    // Relies on the ChannelScale values being ordered from ToAutoScale to
                    // To1000VPerDiv. A value outside that range is reported and the old scale is
                    // kept.
                    if (value.channel[i].scale >= ChannelScale.ToAutoScale && value.channel[i].scale <= ChannelScale.To1000VPerDiv)
                    {
                        this.channelGroup.channel[i].scale = value.channel[i].scale;
                    }
                    else
                    {
                        this.OnInstrumentErrorOccurred(InstrumentErrorCodes.ScaleInvalid, "Scale was set to an invalid value.", ErrorAction.NoAction);
                    }

                    if (Enum.IsDefined(typeof(PlotStyle), value.channel[i].plotStyle))
                    {
                        this.channelGroup.channel[i].plotStyle = value.channel[i].plotStyle;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PlotStyleInvalid, "PlotStyle was set to an invalid value.", ErrorAction.NoAction);
                    }

                    if (Enum.IsDefined(typeof(Slope), value.channel[i].triggerSlope))
                    {
                        this.channelGroup.channel[i].triggerSlope = value.channel[i].triggerSlope;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerSlopeInvalid, "TriggerSlope was set to an invalid value.", ErrorAction.NoAction);
                    }

                    if (Enum.IsDefined(typeof(TriggerMode), value.channel[i].triggerMode))
                    {
                        this.channelGroup.channel[i].triggerMode = value.channel[i].triggerMode;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.TriggerModeInvalid, "TriggerMode was set to an invalid value.", ErrorAction.NoAction);
                    }

                    // Accepted only within the Probe enum range from X1 to X1000.
                    if (value.channel[i].probe >= Probe.X1 && value.channel[i].probe <= Probe.X1000)
                    {
                        this.channelGroup.channel[i].probe = value.channel[i].probe;
                    }
                    else
                    {
                        this.OnInstrumentErrorOccurred(InstrumentErrorCodes.ProbeInvalid, "Probe was set to an invalid value.", ErrorAction.NoAction);
                    }

                    // Only the default Color value is IsEmpty, so any named or ARGB color,
                    // including transparent ones, is accepted.
                    if (!value.channel[i].color.IsEmpty)
                    {
                        this.channelGroup.channel[i].color = value.channel[i].color;
                    }
                    else
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorInvalid, "Color was set to an invalid value.", ErrorAction.NoAction);
                    }

                    // These three fields are copied without any validation.
                    this.channelGroup.channel[i].measure = value.channel[i].measure;
                    this.channelGroup.channel[i].enabled = value.channel[i].enabled;
                    this.channelGroup.channel[i].triggerLevel = value.channel[i].triggerLevel;

                    // scaleClone keeps the last scale that is not ToAutoScale, the lower bound of
                    // the accepted range.
                    if (this.channelGroup.channel[i].scale != ChannelScale.ToAutoScale) this.channelGroup.channel[i].scaleClone = this.channelGroup.channel[i].scale;

                }

                // Raised once after all channels, even if some of the values above were rejected.
                OnPropertyChanged(ChangeNature.ChannelEnable);
            }
        }

        #endregion // Data properties
        #endregion // Public Properties

        #region Private Methods


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs on both the disposing and the finalizer path, so the device is released before
            // the designer components and the base class are disposed.
            GlobalStop();

            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the hidden channel name editor (bold, upper case, at most 8 characters), leaves
        /// mouseDownEventCloner disabled and adds the Zoom Out and Zoom Normal context menu items.
        /// The layout is suspended around these steps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.oscilloscopeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
            this.oscilloscopeContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelNameEdit
            // 
            this.channelNameEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.channelNameEdit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.channelNameEdit.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.channelNameEdit.Location = new System.Drawing.Point(16, 18);
            this.channelNameEdit.MaxLength = 8;
            this.channelNameEdit.Size = new System.Drawing.Size(88, 18);
            this.channelNameEdit.Visible = false;
            // 
            // displayPanel
            // 
            this.displayPanel.Controls.Add(this.channelNameEdit);
            this.displayPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.displayPanel.Size = new System.Drawing.Size(500, 375);
            this.displayPanel.TabIndex = 1;
            this.displayPanel.SizeChanged += new System.EventHandler(this.displayPanel_SizeChanged);
            // 
            // mouseDownEventCloner
            // 
            this.mouseDownEventCloner.Enabled = false;
            // 
            // oscilloscopeContextMenuStrip
            // 
            this.oscilloscopeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomOutToolStripMenuItem,
            this.zoomNormalToolStripMenuItem});
            this.oscilloscopeContextMenuStrip.Name = "oscilloscopeContextMenuStrip";
            this.oscilloscopeContextMenuStrip.Size = new System.Drawing.Size(148, 48);
            this.oscilloscopeContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.oscilloscopeContextMenu_Opening);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zoomOutToolStripMenuItem.Text = "Zoom Out";
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // zoomNormalToolStripMenuItem
            // 
            this.zoomNormalToolStripMenuItem.Name = "zoomNormalToolStripMenuItem";
            this.zoomNormalToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zoomNormalToolStripMenuItem.Text = "Zoom Normal";
            this.zoomNormalToolStripMenuItem.Click += new System.EventHandler(this.zoomNormalToolStripMenuItem_Click);
            // 
            // Oscilloscope
            // 
            this.BackColor = System.Drawing.Color.Ivory;
            this.ContextMenuStrip = this.oscilloscopeContextMenuStrip;
            this.Controls.Add(this.displayPanel);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "Oscilloscope";
            this.Size = new System.Drawing.Size(500, 375);
            this.Controls.SetChildIndex(this.displayPanel, 0);
            this.displayPanel.ResumeLayout(false);
            this.displayPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
            this.oscilloscopeContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion // Private Methods

        #region MouseEvents
        /// <summary>
        /// Stays at 0 until it is assigned. It is internal, so other types in this assembly can
        /// read and write it.
        /// </summary>
        internal float zoomStartRatio;

        #endregion // Mouse Events
    }
}
