/*
 * Base WinForms control for Direct3D-drawn data-acquisition instruments. It holds the shared state
 * (settings, buffers, fonts, mutexes, flags) and defines virtual hooks that derived instruments
 * fill in for rendering, device events, mouse input and config I/O. Painting and resizing are
 * serialized by refreshMutex. They create the Direct3D device on the inner display panel when it
 * is missing, choose a light refresh or a forced reset, and on the very first paint either recall
 * remembered settings or signal a property change. Coordinate helpers map normalized positions,
 * with the origin at the panel centre and Y pointing up, to pixels and back. Errors and status
 * changes are raised through DynamicInvoke, which marshals handlers onto the subscriber's UI
 * thread and stops waiting once the global stop flag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class Instrument : UserControl
	{
		protected const float configVersion = 1.0F;
		protected const float alphaFactor = 0.80F;
		/// <summary>
		/// Weight passed to Utility.ColorBlending when deriving basicFadeColor from the fore and
		/// back colours.
		/// </summary>
		protected const float blendFactor = 0.50F;
		/// <summary>
		/// Margin divisors for the normalized-to-pixel mapping. The usable half-span is half the
		/// panel size minus size/11.35 horizontally and size/9.25 vertically, so a 400-pixel-wide
		/// panel gives 200 - 35.24 = 164.76 pixels per unit.
		/// </summary>
		protected const float m_XPositionCoeficient = (float)11.35;
		protected const float m_YPositionCoeficient = (float)9.25;
		protected const float m_XScalingCoeficient = (float)0.95;
		protected const float m_YScalingCoeficient = (float)0.90;

		#region "API messages/keys constants"
		/// <summary>
		/// Win32 keyboard message ids and virtual-key codes, available for code that inspects raw
		/// messages passed to ProcessKeyMessage.
		/// </summary>
		public const int WM_KEYDOWN = 0x100;
		public const int WM_KEYUP = 0x101;
		public const int WM_SYSKEYDOWN = 0x104;
		public const int WM_SYSKEYUP = 0x105;
		public const int CTRL_KEY = 17;
		public const int ALT_KEY = 18;
		public const int LEFT_ARROW = 37;
		public const int UP_ARROW = 38;
		public const int RIGHT_ARROW = 39;
		public const int DOWN_ARROW = 40;
		public const int SHIFT_KEY = 16;
		public const int C_KEY = 67;
		public const int T_KEY = 84;
		public const int F5 = 116;
		public const int PAUSE = 19;
		#endregion

		#region "Variables"
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Timer wired to OnDisplayMouseDownClone in the constructor. It ticks every 300 ms, and
		/// because SynchronizingObject is this control, Elapsed is marshalled to the control's
		/// thread.
		/// </summary>
		public System.Timers.Timer mouseDownEventCloner;
		/// <summary>
		/// Acquisition state. Any value other than Stopped makes Status report Running, and a
		/// reported device-creation failure forces it back to Stopped.
		/// </summary>
		internal ActiveStatus	activeStatus	= ActiveStatus.Stopped;
		internal ActiveStatus	activeStatusClone = ActiveStatus.Stopped;
		internal ChannelGroup	channelGroup;
		internal ColorScheme	colorScheme	= ColorScheme.Lcd1;
		internal ConfigId		configId;
		internal DaqSettings	daqSettings;
		/// <summary>
		/// volatile, so a value written on one thread is read fresh on another without a lock.
		/// </summary>
		internal volatile bool	daqThreadBreak;
		internal DataSource		dataSource;
		internal Microsoft.DirectX.Direct3D.Font			defaultFont;
		internal DaqModuleStatus	daqModuleStatus = new DaqModuleStatus();
		internal object externalData;
		internal bool hotspotEnabled = true;
		internal bool popupOnError = true;
		internal bool rememberSettings = false;
		internal float scanRate;
		internal Status status;
		internal Timebase timebase;
		internal int maxAlarms;
		internal int maxChannels;
		internal int maxLanes;
		internal int maxMarkers;
		/// <summary>
		/// Default folder for user configs, under the application's startup directory; the
		/// ConfigFolder setter can replace it.
		/// </summary>
		internal string configFolder = Application.StartupPath + "\\Config";

		protected string chunkChans = "chans";
		protected string chunkConfg = "confg";
		protected string chunkDaqHw = "daqhw";
		protected string chunkTBase = "tbase";
		protected string chunkVerNu = "vernu";
		/// <summary>
		/// Base file name of the automatic (non-user) config written into the temp directory, with
		/// configExtension appended.
		/// </summary>
		protected string configName = "PreHistory";
		protected string configType;
		protected string configExtension;
		protected float contrastFactor = 0.50F;
		protected int channelItem;
		protected int channelItemClone;
		protected CriticalChange criticalChange;
		protected Mutex daqModuleMutex = new Mutex();
		protected VertexBuffer contrastCover;
		protected DaqFilter daqFilter;
		protected Thread daqModuleThread = null;
		protected VertexBuffer daqRunHotspot = null;
		protected VertexBuffer daqStopHotspot = null;
		protected float[,] dataBuffer;
		protected DataSource dataSourceClone;
		protected Material direct3dMaterial = new Material();
		protected float defaultFontGlyphWidth;
		protected int defaultUserChannels;
		protected Microsoft.DirectX.Direct3D.Device device;
		protected string drawString = "";
		protected string errorMessage = "No Errors";
		protected Mutex errorMutex = new Mutex();
		protected Mutex externalDataMutex = new Mutex();
		protected Surface backBuffer;
		protected Microsoft.DirectX.Direct3D.Font direct3dTFont;
		protected Microsoft.DirectX.Direct3D.Font direct3dSFont;
		protected Microsoft.DirectX.Direct3D.Font direct3dMFont;
		protected PresentParameters presentParams = new PresentParameters();
		protected Mutex propertyChangeMutex = new Mutex();
		/// <summary>
		/// Fixed seed 0, so the generated sequence is the same on every run.
		/// </summary>
		protected Random random = new Random(0);
		protected Rectangle rectangle = new Rectangle();
		/// <summary>
		/// Serializes OnDisplayPaint and OnDisplaySizeChanged so device creation and refresh never
		/// overlap. Each of their return paths must release it.
		/// </summary>
		protected Mutex refreshMutex = new Mutex();
		protected VertexBuffer displayBorder;
		/// <summary>
		/// Set by the first OnDisplayPaint. Until then resize handling is skipped and
		/// SaveConfig(false) writes nothing.
		/// </summary>
		protected bool firstPaintExecuted = false;
		/// <summary>
		/// Result of the last InitializeGraphics. While false, resizes skip refreshing and
		/// IsDirect3dDeviceAvailable reports false.
		/// </summary>
		protected bool graphicsReady;
		/// <summary>
		/// Working-area size of the screen holding the control, captured in the constructor.
		/// </summary>
		protected int m_MaxWidth;
		protected int m_MaxHeight;
		protected System.Windows.Forms.MouseEventArgs mouseEventArgsClone;
		protected float m_DxTFont;
		protected float m_DyTFont;
		protected float m_DxSFont;
		protected float m_DySFont;
		protected float m_DxMFont;
		protected float m_DyMFont;
		protected long mouseEventCloneCount;
		protected bool mouseOnActiveHotspot;
		protected bool mouseOnDownArrowHotspot;
		protected bool mouseOnUpArrowHotspot;
		protected float[] randomPick;
		protected bool resetBuffer;
		/// <summary>
		/// Cumulative scale factors from ScaleCore. They are applied to scaleCoreRectangle, the
		/// bounds before the first scaling, so rounding does not compound across calls.
		/// </summary>
		protected float scaleCoreX = 1.0F;
		protected float scaleCoreY = 1.0F;
		protected Rectangle scaleCoreRectangle = Rectangle.Empty;
		protected int vertsColor = Color.Black.ToArgb();
		protected int vertsDataLength;
		protected int maxCountPerScreen;
		/// <summary>
		/// Starts as a blend of the default Black and Ivory; OnDisplayPaint recomputes it from the
		/// current ForeColor and BackColor on every paint.
		/// </summary>
		protected int basicFadeColor = Utility.ColorBlending(blendFactor, Color.Black, Color.Ivory);
		/// <summary>
		/// When set, the next OnDisplayPaint clears it and returns without touching the device.
		/// </summary>
		protected bool backgroundChanged = false;
		protected bool suppressRefresh = false;
		protected bool m_isDaqConfigurationValid = false;
		protected bool isCtrlKeyPressed = false;
		protected bool isRightArrowKeyPressed = false;
		protected bool isLeftArrowKeyPressed = false;
		protected bool isShiftKeyPressed = false;
		protected string m_TempDirectory;
		protected ProcessDisplayHotspotDelegate processDisplayHotspotDelegate = null;
		protected ProcessMenuHotspotDelegate processMenuHotspotDelegate = null;
		protected PropertyIncrement propertyIncrementLevel = PropertyIncrement.Normal;
		/// <summary>
		/// static, so the edition is shared by every instance.
		/// </summary>
		internal static Edition m_edition = Edition.Professional;
		protected bool m_recallingConfig;
		protected bool m_mouseDown;
		/// <summary>
		/// Global stop flag and its lock; read and write it through the globalStop property so
		/// cross-thread access is locked.
		/// </summary>
		internal bool m_globalStop;
		protected readonly object globalStopLock = new object();
		/// <summary>
		/// Inner panel whose window handle hosts the Direct3D device and whose size drives every
		/// coordinate conversion.
		/// </summary>
		protected InstrumentPanel displayPanel;
		#endregion

		#region "Methods"
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here; base.Dispose takes care of the control
			// and its children.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region " Component Designer generated code "
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mouseDownEventCloner = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
			this.SuspendLayout();

			// 
			// mouseDownEventCloner
			// 
			this.mouseDownEventCloner.Interval = 300;
			this.mouseDownEventCloner.SynchronizingObject = this;
			// 
			// Instrument
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "Instrument";
			this.Size = new System.Drawing.Size(241, 227);
			((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region "Delegates & Events"
		/// <summary>
		/// Signatures for the processDisplayHotspotDelegate and processMenuHotspotDelegate fields;
		/// ProcessHotspotDefault matches both.
		/// </summary>
		protected delegate void ProcessDisplayHotspotDelegate(MouseEventArgs e);
		protected delegate void ProcessMenuHotspotDelegate(MouseEventArgs e);
		/// <summary>
		/// All five error helpers below raise ErrorOccurred through DynamicInvoke.
		/// </summary>
		public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
		public event EventHandler<ErrorOccurredEventArgs> InstrumentErrorOccurred;
		public event EventHandler<StatusEventArgs> StatusChanged;
		public event EventHandler GenericChange;
		public event EventHandler<ValueChangedEventArgs> NumberOfChannelsChanged;
		#endregion

		#region "Constructor"
		public Instrument()
		{
			// Timer setup: 300 ms ticks, with Elapsed marshalled to this control's thread.
			mouseDownEventCloner = new System.Timers.Timer();
			mouseDownEventCloner.Interval = 300;
			mouseDownEventCloner.SynchronizingObject = this;

			// 
			// presentParams
			// 
			presentParams.Windowed = true;
			// Discard lets the driver drop back-buffer contents after each Present.
			presentParams.SwapEffect = Microsoft.DirectX.Direct3D.SwapEffect.Discard;

			// Get the max size of the control
			m_MaxWidth = Screen.GetWorkingArea(this).Width;
			// Working area of the screen that shows the control, so the taskbar is excluded.
			m_MaxHeight = Screen.GetWorkingArea(this).Height;

			// 
			// direct3dPanel
			// 
			displayPanel = new InstrumentPanel();

			//
			// Timer display mouse down clone
			//
			mouseDownEventCloner.Elapsed += new System.Timers.ElapsedEventHandler(this.OnDisplayMouseDownClone);

			// 
			// Instrument temp directoy
			// 
			m_TempDirectory = System.Environment.GetEnvironmentVariable("TEMP");
			// Without a TEMP variable the temp path falls back to drive C; a trailing backslash is
			// then always appended.
			if (m_TempDirectory == null)
				m_TempDirectory = @"c:";
			m_TempDirectory += @"\";
		}
		#endregion

		#region "Properties"
		/// <summary>
		/// Locked wrapper over m_globalStop. DynamicInvoke's wait loop polls it while another
		/// thread may be setting it.
		/// </summary>
		protected bool globalStop
		{
			get
			{
				lock (globalStopLock)
				{
					return m_globalStop;
				}
			}
			set
			{
				lock (globalStopLock)
				{
					m_globalStop = value;
				}
			}
		}

		/// <summary>
		/// Not applicable
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			// The setter ignores the value, so AutoSize keeps its base value.
			set
			{
				return;
			}
		}

		/// <summary>
		/// Not applicable
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new AutoSizeMode AutoSizeMode
		{
			get
			{
				return base.AutoSizeMode;
			}
			// The setter ignores the value, as with AutoSize.
			set
			{
				return;
			}
		}

		/// <summary>
		/// The DefaultValue attributes tell the designer that Black and Ivory are defaults; sealed
		/// so derived instruments cannot override the colour properties.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		public override sealed Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		// Base methods to be sealed
		[DefaultValue(typeof(Color), "Ivory")]
		public override sealed Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Specifies the border style.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(BorderStyle), "None")]
		[Description("Specifies the border style.")]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				// Require BorderStyle be defined in the BorderStyle enum.
				if (Enum.IsDefined(typeof(BorderStyle), value))
				{
					// Only a real change calls OnSizeChanged, re-running size-dependent handlers
					// because the border changes the client area.
					if (base.BorderStyle != value)
					{
						base.BorderStyle = value;
						OnSizeChanged(null);
					}
				}
				else
				{
					// Undefined enum values are reported and the old style is kept.
					OnInstrumentErrorOccurred(InstrumentErrorCodes.BorderStyleInvalid, "Invalid BorderStyle value.", ErrorAction.NoAction);
				}
				return;
			}
		}

		/// <summary>
		/// Gets or sets the color scheme of the control.
		/// </summary>
		public virtual ColorScheme ColorScheme
		{
			get
			{
				return colorScheme;
			}
			set
			{
				colorScheme = value;
			}
		}

		/// <summary>
		/// Gets or sets the config folder.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ConfigFolder
		{
			get
			{
				return configFolder;
			}
			set
			{
				// A missing folder is created. If creation fails, the error is raised and the
				// previous folder stays in effect.
				if (System.IO.Directory.Exists(value))
				{
					configFolder = value;
				}
				else
				{
					// The specified folder does not exist, try creating it.
					try
					{
						System.IO.Directory.CreateDirectory(value);
						configFolder = value;
					}
					catch
					{
						// Fail to create this folder.
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ConfigFolderInvalid, "ConfigFolder was set to an invalid value.", ErrorAction.NoAction);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Specifies the user configuration ID to be saved / loaded.
		/// </summary>
		[Category("Configurations")]
		[Description("Specifies the user configuration ID to be saved / loaded.")]
		[DefaultValue(typeof(ConfigId), "User0")]
		public ConfigId ConfigId
		{
			get
			{
				return configId;
			}
			set
			{
				// Require value be defined in the enum.
				if (Enum.IsDefined(typeof(ConfigId), value))
				{
					configId = value;
				}
				else
				{
					OnInstrumentErrorOccurred(InstrumentErrorCodes.ConfigIdInvalid, "ConfigId was set to an invalid value.", ErrorAction.NoAction);
				}
				return;
			}
		}

		/// <summary>
		/// Specifies the contrast of the channel area. Valid values are within 0 - 1 range. The device is set for optimum contrast at 0.50.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies the contrast of the channel area. Valid values are within 0 - 1 range. The device is set for optimum contrast at 0.50.")]
		[DefaultValue(0.50F)]
		public float Contrast
		{
			get
			{
				return contrastFactor;
			}
			set
			{
				// Require value be between 0 and 1 inclusive.
				if ((value >= 0) && (value <= 1))
				{
					// The value is stored rounded to two decimals, so 0.456 becomes 0.46, and a
					// generic property change follows.
					if (contrastFactor != value)
					{
						contrastFactor = (float) System.Math.Round((double) value, 2);
						OnPropertyChanged(ChangeNature.Generic);
					}
				}
				else
				{
					// Out-of-range input keeps the previous contrast.
					OnInstrumentErrorOccurred(InstrumentErrorCodes.ContrastInvalid, "Invalid Contrast value.", ErrorAction.NoAction);
				}
				return;
			}
		}

		/// <summary>
		/// Specifies if the device should pop-up an error message when an error occurs.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies if the device should pop-up an error message when an error occurs.")]
		[DefaultValue(true)]
		public bool PopupOnError
		{
			get
			{
				return popupOnError;
			}
			set
			{
				popupOnError = value ;
			}
		}


		/// <summary>
		/// Specifies if the control should remember the current settings upon exit.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies if the control should remember the current settings upon exit.")]
		[DefaultValue(false)]
		public bool RememberSettings
		{
			get
			{
				return rememberSettings;
			}
			set
			{
				rememberSettings = value;
			}
		}

		/// <summary>
		/// Gets the status of the instrument. 
		/// </summary>
		[Browsable(false)]
		public Status Status
		{
			get
			{
				// Computed on each read from activeStatus through the overridable
				// GetCurrentStatus.
				return GetCurrentStatus();
			}
		}

		/// <summary>
		/// Specifies the enable state of the mouse hot spots.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies the enable state of the mouse hot spots.")]
		[DefaultValue(true)]
		public bool HotspotEnabled
		{
			get
			{
				return hotspotEnabled;
			}
			set
			{
				// Only a real change triggers OnPropertyChanged.
				if (hotspotEnabled != value)
				{
					hotspotEnabled = value;
					OnPropertyChanged(ChangeNature.Generic);
				}
			}
		}
		#endregion

		/// <summary>
		/// Recalls the device configuration from a specified path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool RecallTempConfig(string path)
		{
			// The base recall does nothing and reports failure.
			return false;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		public virtual void ExecuteAction(Action action)
		{
		}

		protected virtual void Reset()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool SaveTempConfig(string path)
		{
			// Delegates to the path overload of SaveConfig, which returns false unless a derived
			// class overrides it.
			return SaveConfig(path);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual RangeInfo GetRangeInfo()
		{
			RangeInfo returnValue = new RangeInfo();
			// Counts each resource reported by the DAQ library under its type; types not listed in
			// the switch are ignored.
			MccDaq.ResourceInfo[] resourceInfoArray = MccDaq.GetResourceInfos();
			for (int i = 0; i < resourceInfoArray.GetLength(0); i++)
			{
				switch (resourceInfoArray[i].type)
				{
					case MccDaq.ResourceType.AiChannel:
						returnValue.numberOfAiChannels++;
						break;
					case MccDaq.ResourceType.TiChannel:
						returnValue.numberOfTiChannels++;
						break;
					case MccDaq.ResourceType.DiChannel:
						returnValue.numberOfDiChannels++;
						break;
					case MccDaq.ResourceType.CiChannel:
						returnValue.numberOfCiChannels++;
						break;
					case MccDaq.ResourceType.AoChannel:
						returnValue.numberOfAoChannels++;
						break;
					case MccDaq.ResourceType.DoChannel:
						returnValue.numberOfDoChannels++;
						break;
					case MccDaq.ResourceType.CoChannel:
						returnValue.numberOfCoChannels++;
						break;
				}
			}

			// Scan-rate limits and channel ranges come from daqSettings.moduleClone, so
			// daqSettings must be set before this is called.
			returnValue.minScanRate = daqSettings.moduleClone.GetMinScanRate();
			returnValue.maxScanRate = daqSettings.moduleClone.GetMaxScanRate();
			returnValue.ranges = daqSettings.moduleClone.GetChannelRanges();
			// Lane and alarm limits exist only for StripChart; other instruments report zero.
			if (this is StripChart)
			{
				StripChart sc = this as StripChart;
				returnValue.numberOfLanes = sc.MaxLanes;
				returnValue.numberOfAlarms = sc.MaxAlarms;
			}
			else
			{
				returnValue.numberOfLanes = 0;
				returnValue.numberOfAlarms = 0;
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the DAQ library's resource list unchanged.
		/// </summary>
		internal MccDaq.ResourceInfo[] GetResourceInfo()
		{
			MccDaq.ResourceInfo[] returnValue;
			returnValue = MccDaq.GetResourceInfos();
			return returnValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Collections.Generic.List<string> GetItemNames(ModuleType callerModuleType)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetMaxItems(ModuleType callerModuleType)
		{
			// Only the primary module has items here; any other caller type gets 0.
			if (callerModuleType == ModuleType.Primary)
				return maxChannels;
			else 
				return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetNumberOfItems(ModuleType callerModuleType)
		{
			return 0;
		}

		/// <summary>
		/// The device callback if a dialog box has focus. Please refer to the SDK for more information.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		public virtual bool ProcessKeyMessage(ref System.Windows.Forms.Message m)
		{
			return false;
		}

		// Instrument level methods
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual Status GetCurrentStatus()
		{
			// Any state other than Stopped counts as Running.
			if (activeStatus == ActiveStatus.Stopped) 
			{
				return Status.Idle;
			}
			else
			{
				return Status.Running;
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int FixDeltaX(float delta)
		{
			// Converts a normalized distance to pixels using at most 400 pixels of width, so the
			// step stops growing on wide panels. Width 800 gives 1 × (200 - 35.24) = 164.76,
			// rounded to 165, where TransDeltaX would give 330.
			return (int) System.Math.Round(delta * (System.Math.Min(400F, displayPanel.Width) / 2F - System.Math.Min(400F, displayPanel.Width) / m_XPositionCoeficient));
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int FixDeltaY(float delta)
		{
			// Vertical version of FixDeltaX with a 300-pixel cap: height 300 gives 150 - 32.43 =
			// 117.57 pixels per unit, rounded to 118.
			return (int) System.Math.Round(delta * (System.Math.Min(300F, displayPanel.Height) / 2F - System.Math.Min(300F, displayPanel.Height) / m_YPositionCoeficient));
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual float FixPosX(float position)
		{
			// Places the position around the panel centre using the capped scale, then PositionX
			// turns that pixel back into a full-panel normalized value. Width 800, position 1:
			// 164.76 + 400 = 564.76 px, and PositionX gives 164.76 / 329.52 = 0.5.
			float returnValue = (float) position * (System.Math.Min(400F, displayPanel.Width) / 2F - System.Math.Min(400F, displayPanel.Width) / m_XPositionCoeficient) + displayPanel.Width / 2F;
			return PositionX(returnValue);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual float FixPosY(float position)
		{
			// Same as FixPosX on the vertical axis with a 300-pixel cap; subtracting from the
			// centre makes positive positions go up.
			float returnValue = displayPanel.Height / 2F - ((float) position * (System.Math.Min(300F, displayPanel.Height) / 2F - System.Math.Min(300F, displayPanel.Height) / m_YPositionCoeficient));
			return PositionY(returnValue);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int FixTransX(float position)
		{
			// Pixel X for a normalized position with the capped scale, rounded and not converted
			// back.
			return (int) System.Math.Round((float) position * (System.Math.Min(400F, displayPanel.Width) / 2F - System.Math.Min(400F, displayPanel.Width) / m_XPositionCoeficient) + displayPanel.Width / 2F);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int FixTransY(float position)
		{
			return (int) System.Math.Round((float) displayPanel.Height / 2 - ((float) position * (System.Math.Min(300F, displayPanel.Height) / 2F - System.Math.Min(300F, displayPanel.Height) / m_YPositionCoeficient)));
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void SaveConfig(bool userConfig)
		{
			// Design mode never saves. The automatic config is also not written before the first
			// paint, which is where it gets recalled. User configs may be saved at any time.
			if (this.DesignMode || !firstPaintExecuted && !userConfig)
				return;

			bool bConfigValid = true;
			string fullPath;

			// The automatic config goes to the temp directory under configName. User configs go to
			// configFolder, named after the ConfigId (for example User0) plus configExtension.
			if (!userConfig)
			{
				// Not user config
				fullPath = m_TempDirectory + @"\";
				fullPath += configName + configExtension;
			}
			else
			{
				// User Config
				fullPath = configFolder + @"\";
				fullPath += configId.ToString() + configExtension;
			}

			// configFolder is created if missing; on failure an error dialog is requested and
			// nothing is written.
			if (!System.IO.Directory.Exists(configFolder))
			{
				try
				{
					System.IO.Directory.CreateDirectory(configFolder);
				}
				catch (Exception e)
				{
					bConfigValid = false;
					OnTryCatchErrorOccurred("Config Save Error.\n\nError Message: " + e.Message, ErrorAction.ShowErrorDialog);
				}
			}
			if (bConfigValid)
				SaveConfig(fullPath);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		protected virtual void OnDisplayPaint(object sender, PaintEventArgs e)
		{
			// After a global stop the control no longer paints.
			if (globalStop)
				return;
			
			refreshMutex.WaitOne();
			// Recomputed on every paint so fore and back colour changes reach the fade colour.
			basicFadeColor = Utility.ColorBlending(blendFactor, ForeColor, BackColor);

			// If the background color has changed, no need to refresh
			if (backgroundChanged)
			{
				backgroundChanged = false;
				refreshMutex.ReleaseMutex();
				return;
			}

			// Verify first if device is created (High priority display locking)
			if (device == null)
			{
				// The device is created on the first paint, or again after an earlier
				// InitializeGraphics failure left it null.
				graphicsReady = InitializeGraphics();
			}

			// A usable device gets a light refresh; a lost or otherwise unavailable one gets a
			// forced reset.
			if (graphicsReady)
			{
				// Verify device is availabe for display
				if (IsDirect3dDeviceAvailable())
				{
					// Reset device if possible to refresh
					RefreshGraphics(false);
				}
				else
				{
					// Reset device all
					RefreshGraphics(true);
				}
			}

			// Recall config on first paint
			if (!firstPaintExecuted)
			{
				// Set first, so this block runs once per control instance.
				firstPaintExecuted = true;
		
				// Settings are recalled only at run time and only when RememberSettings is on;
				// otherwise a generic property change is signalled instead.
				if (!this.DesignMode && rememberSettings)
				{
					RecallConfig(false);
				}
				else
				{
					OnPropertyChanged(ChangeNature.Generic);
				}

			}
			// Released on the normal path; the early return above releases it on its own.
			refreshMutex.ReleaseMutex();
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual bool InitializeGraphics()
		{
			bool returnValue;
			try
			{
				// Any previous device is disposed before its replacement is created.
				if (device != null && !device.Disposed)
					device.Dispose();

				// Hardware device on adapter 0, rendering into the display panel's window, with
				// vertex processing done in software.
				device = new Device(0, DeviceType.Hardware, displayPanel.Handle, CreateFlags.SoftwareVertexProcessing, presentParams);
			
				// Hook-up events for lost / reset device
				device.DeviceReset += new EventHandler(this.OnDeviceReset);
				device.DeviceLost += new EventHandler(this.OnDeviceLost);
				device.Disposing += new EventHandler(OnDeviceDispose);

				// Exectute the create and reset event handlers
				OnDeviceCreate(device, null);
				// The create and reset handlers are run once by hand so resources for the new
				// device are built before any rendering.
				OnDeviceReset(device, null);

				// Return a success flag
				returnValue = true;
			}
			catch (DirectXException directxError)
			{
				// E_FAIL and driver-internal errors fail quietly. Any other DirectX error stops
				// acquisition, announces Idle and requests an error dialog. In every case the
				// device is dropped and false is returned, so the next paint tries creation again.
				if ((directxError.ErrorString != "E_FAIL") && (directxError.ErrorString != "D3DERR_DRIVERINTERNALERROR"))
				{
					if (activeStatus != ActiveStatus.Stopped)
					{
						activeStatus = ActiveStatus.Stopped;
						DynamicInvoke(StatusChanged, this, new StatusEventArgs(Status.Idle));
					}

					errorMessage = 
						"There was an error trying to initialize the device.\n\n" +
						"Error Message: " + directxError.ErrorString + "\n\n" + 
						"Make sure you have at least 8MB of free video memory.\n"+
						"You might want to reduce the size of the control, reduce the screen\n" +
						"resolution and / or set the screen color quality to a lower value.";

					OnTryCatchErrorOccurred(errorMessage, ErrorAction.ShowErrorDialog);
				}
				device = null;
				returnValue = false;
			}
			return returnValue;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDisplaySizeChanged(object sender, EventArgs e)
		{
			if (globalStop)
				return;

			refreshMutex.WaitOne();

			// Resizes before the first paint are ignored; that paint creates the device at the
			// size current then.
			if (!firstPaintExecuted)
			{
				refreshMutex.ReleaseMutex();
				return;
			}

			// Verify first if device is created (High priority display locking)
			if (device == null)
			{
				graphicsReady = InitializeGraphics();
			}

			if (!graphicsReady)
			{
				refreshMutex.ReleaseMutex();
				return;
			}

			// A resize always forces a full reset rather than the light refresh that paint may
			// use.
			RefreshGraphics(true);

			refreshMutex.ReleaseMutex();
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual bool IsDirect3dDeviceAvailable()
		{
			// Checks run in order and any failure means no drawing. CheckCooperativeLevel reports
			// false when the device is lost or cannot be used right now.
			if (globalStop)
				return false;

			if (this.displayPanel.Disposing)
				return false;

			if(!this.displayPanel.Visible)
				return false;

			if (this.Disposing)
				return false;

			// Verify graphics state
			if (!graphicsReady)
				return false;

			// Verify the ParentForm value
			if (this.ParentForm == null)
				return false;

			// Verify device
			if (device == null)
				return false;

			// Verify device is not disposed
			if (device.Disposed)
				return false;

			// Verify the device cooperativeness
			if (!device.CheckCooperativeLevel())
				return false;

			// Return all passed flag
			return true;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual float PosDeltaX(float transformedDelta)
		{
			// Inverse of TransDeltaX using the full panel width: 330 pixels on an 800-wide panel
			// gives about 1.0.
			return transformedDelta / (displayPanel.Width / 2F - displayPanel.Width / m_XPositionCoeficient);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual float PosDeltaY(float transformedDelta)
		{
			// Negated because pixel Y grows downward while normalized Y grows upward.
			return -1 * transformedDelta / (displayPanel.Height / 2F - displayPanel.Height / m_YPositionCoeficient);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int TransformedX(float position)
		{
			// Full-width counterpart of FixTransX: normalized 0 is the panel centre and ±1 sits
			// width/11.35 in from each edge.
			return (int) System.Math.Round(position * (displayPanel.Width / 2F - displayPanel.Width / m_XPositionCoeficient) + displayPanel.Width / 2F);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int TransformedY(float position)
		{
			// Normalized 1 lands height/9.25 below the top: height 300 gives 150 - 117.57 = 32.43,
			// rounded to 32.
			return (int) System.Math.Round((float) displayPanel.Height / 2 - ((float) position * (displayPanel.Height / 2F - displayPanel.Height / m_YPositionCoeficient)));
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int TransDeltaX(float delta)
		{
			return (int) System.Math.Round(delta * (displayPanel.Width / 2F - displayPanel.Width / m_XPositionCoeficient));
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual int TransDeltaY(float delta)
		{
			return (int) System.Math.Round(delta * (displayPanel.Height / 2F - displayPanel.Height / m_YPositionCoeficient));
		}

		protected virtual void UpdateRectangle(int x, int y, int width, int height)
		{
			// Overwrites the shared rectangle field in place rather than creating a new one.
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;
		}
		/// <summary>
		/// Empty hooks from here on: derived instruments override them, and in this class they do
		/// nothing.
		/// </summary>
		protected virtual void OnPropertyChanged(ChangeNature changeNature)
		{
			return;
		}

		protected virtual void OnDisplayMouseDownClone(object sender, System.Timers.ElapsedEventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void DaqModuleHandler()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void FastRefreshGraphics()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void GlobalStop()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual bool SaveConfig(string path)
		{
			// The base version saves nothing and reports failure, so SaveTempConfig returns false
			// unless this is overridden.
			return false;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDeviceCreate(object sender, EventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		protected virtual void OnDeviceDispose(object sender, EventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDeviceLost(object sender, EventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDeviceReset(object sender, EventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDisplayMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDisplayMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDisplayMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void OnDisplayMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void RefreshGraphics(bool forceReset)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void PopulateChannelVerts()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void PopulateDisplayVerts()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void RecallConfig(bool userConfig)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual bool RecallConfig(string path)
		{
			return false;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void RenderGraphics()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void ProcessNewChannelData()
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected virtual void RecallFactoryConfig()
		{
			return;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldProcessFurther(Status daqStatus)
		{
			// The base answer is false for both overloads.
			bool returnValue = false;
			return returnValue;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldProcessFurther(Status daqStatus, int errorCode)
		{
			bool returnValue = false;
			return returnValue;
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Shrinking and regrowing the width by 5 raises two size changes while leaving the
			// final width unchanged.
			if (!graphicsReady)
			{
				this.Width -= 5;
				this.Width += 5;
			}
			OnPropertyChanged(ChangeNature.Generic);
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void ScaleCore(float dx, float dy)
		{
			// A zero factor is ignored, so scaling can never collapse the control to nothing.
			if (dx != 0 && dy != 0)
			{
				// The baseline bounds are captured on the first scaling only. Later calls multiply
				// the cumulative factors and rescale from that baseline: two factors of 1.25 give
				// 1.5625, and a 100×80 control at (10,20) becomes 156×125 at (16,31).
				if (scaleCoreX == 1.0F && scaleCoreY == 1.0F && scaleCoreRectangle == Rectangle.Empty)
				{
					scaleCoreRectangle = new Rectangle(this.Location, this.Size);
				}

				scaleCoreX *= dx;
				scaleCoreY *= dy;

				Location = new Point( (int) System.Math.Round(scaleCoreRectangle.Left * scaleCoreX), (int) System.Math.Round(scaleCoreRectangle.Top * scaleCoreY));
				Size = new Size( (int) System.Math.Round(scaleCoreRectangle.Width * scaleCoreX), (int) System.Math.Round(scaleCoreRectangle.Height * scaleCoreY));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void OnULErrorOccurred(DaqModuleStatus daqModuleStatus, ErrorAction action)
		{
			// No error is raised in design mode; the library's code and message travel in the
			// exception.
			if (this.DesignMode == false)
			{
				InstrumentException ex = new InstrumentException(InstrumentErrorCodeType.UniversalLibraryErrorCode, daqModuleStatus.ErrorCode, daqModuleStatus.ErrorMessage, action);
				DynamicInvoke(ErrorOccurred, this, new ErrorOccurredEventArgs(ex));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void OnInstrumentErrorOccurred(InstrumentErrorCodes errorCode, string message, ErrorAction action)
		{
			if (this.DesignMode == false)
			{
				// The instrument error enum is carried as its integer value.
				InstrumentException ex = new InstrumentException(InstrumentErrorCodeType.InstrumentErrorCode, (int) errorCode, message, action);
				DynamicInvoke(ErrorOccurred, this, new ErrorOccurredEventArgs(ex));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void OnDirectXErrorOccurred(int errorCode, string message, ErrorAction action)
		{
			if (this.DesignMode == false)
			{
				InstrumentException ex = new InstrumentException(InstrumentErrorCodeType.DirectXErrorCode, errorCode, message, action);
				DynamicInvoke(ErrorOccurred, this, new ErrorOccurredEventArgs(ex));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void OnDaqConfigErrorOccurred(DaqConfigErrorCodes errorCode, string message, ErrorAction action)
		{
			if (this.DesignMode == false)
			{
				InstrumentException ex = new InstrumentException(InstrumentErrorCodeType.DaqConfigErrorCode, (int) errorCode, message, action);
				DynamicInvoke(ErrorOccurred, this, new ErrorOccurredEventArgs(ex));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void OnTryCatchErrorOccurred(string message, ErrorAction action)
		{
			if (this.DesignMode == false)
			{
				// Caught exceptions carry -1 as their code, since they have no numeric code of
				// their own.
				InstrumentException ex = new InstrumentException(InstrumentErrorCodeType.TryCatchErrorCode, -1, message, action);
				DynamicInvoke(ErrorOccurred, this, new ErrorOccurredEventArgs(ex));
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		protected virtual void OnErrorOccurred(string errorArgument, string errorMessage)
		{
			return;
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected void DynamicInvoke(Delegate method, params object[] args)
		{
			// Nothing is raised after a global stop; a null delegate (no subscribers) is skipped.
			if (globalStop)
				return;

			if (method != null)
			{
				ISynchronizeInvoke control = null;
				// Only the delegate's Target is tested. A target that is not an
				// ISynchronizeInvoke, or one already on its own thread, is invoked directly on the
				// calling thread.
				if (method.Target is ISynchronizeInvoke)
				{
					control = method.Target as ISynchronizeInvoke;
				}

				if (!globalStop && control != null && control.InvokeRequired)
				{
					try
					{
						// Marshalled asynchronously and waited on in 10 ms slices, so the wait
						// ends as soon as globalStop is set instead of blocking while the UI
						// thread is busy.
						IAsyncResult result = control.BeginInvoke(method,args );
						if (result != null)
						{
							while (!globalStop && !result.IsCompleted)
							{
								result.AsyncWaitHandle.WaitOne(10, true);
							}
							// EndInvoke runs only for a finished call; exceptions from marshalling
							// or from the handler are caught and dropped here.
							if (!globalStop && result.IsCompleted)
								control.EndInvoke(result);
						}
					}
					catch (Exception )
					{
					}
				}
				else
				{
					// On the direct path, handler exceptions reach the caller wrapped in
					// TargetInvocationException.
					method.DynamicInvoke(args);
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected float PositionX(float transformedPosition)
		{
			// Inverse of TransformedX without rounding: pixel width/2 maps to 0.
			return ((float) transformedPosition - displayPanel.Width / 2F) / (displayPanel.Width / 2F - displayPanel.Width / m_XPositionCoeficient);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected float PositionY(float transformedPosition)
		{
			// Vertical inverse of TransformedY: pixels above the centre give positive values.
			return (displayPanel.Height / 2F - (float) transformedPosition) / (displayPanel.Height / 2F - displayPanel.Height / m_YPositionCoeficient);
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void RaiseStatusChangedEvent(params object[] eventArgs)
		{
			// eventArgs must hold the sender and then the event args, such as (this, new
			// StatusEventArgs(...)), because they become the handler's arguments.
			DynamicInvoke(StatusChanged, eventArgs );
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void RaiseGenericChangeEvent(params object[] eventArgs)
		{
			DynamicInvoke(GenericChange, eventArgs );
		}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)] 
		internal void RaiseNumberOfChannelsChangedEvent(params object[] eventArgs)
		{
			DynamicInvoke(NumberOfChannelsChanged, eventArgs );
		}

		/// <summary>
		/// Finds the min and max X and Y of the vertices in normalized space, then converts that
		/// box to pixels with the full-panel mapping.
		/// </summary>
		protected Rectangle GetRectangle(CustomVertex.PositionColored[] cv)
		{
			int nVerts = cv.Length ;
			// The extremes start at the int limits so the first vertex replaces all four.
			float nLeft = int.MaxValue;
			float nTop = int.MaxValue;
			float nRight = int.MinValue;
			float nBottom = int.MinValue;
			int i;

			for (i = 0; i < nVerts; i++)
			{
				if (cv[i].X < nLeft)
				{
					nLeft = cv[i].X;
				}
				if (cv[i].Y < nTop)
				{
					nTop = cv[i].Y;
				}
				if (cv[i].X > nRight)
				{
					nRight = cv[i].X;
				}
				if (cv[i].Y > nBottom)
				{
					nBottom = cv[i].Y;
				}
			}

			// The top edge comes from nBottom because the smallest normalized Y maps to the
			// largest pixel Y. Height 300 with Y from -1 to 1 gives rows 268 and 32, so y = 268
			// and the Abs height is 236.
			int x = TransformedX(nLeft);
			int y = TransformedY(nBottom);
			int width = TransformedX(nRight) - TransformedX(nLeft);
			int height = (int) System.Math.Abs(TransformedY(nBottom) - TransformedY(nTop));

			return new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// No-op handler that matches both hotspot delegate signatures.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected void ProcessHotspotDefault(MouseEventArgs e)
		{}

		[System.Reflection.Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected void SaveSnapshot(Device device, string path, ImageFileFormat fileFormat)
		{
			if (System.IO.File.Exists(path))
			{
				// A read-only file would block FileMode.Create, so its attributes are first reset
				// to Archive alone.
				if ((System.IO.File.GetAttributes(path) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) 
					System.IO.File.SetAttributes(path, System.IO.FileAttributes.Archive);
			} 
			// Create truncates an existing file or makes a new one; the image is then encoded in
			// the requested format before the stream and image are released.
			System.IO.FileStream	fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write); 
			System.Drawing.Image img = ImageExtractor(device); 
			img.Save(fs, ImageFormatConverter(fileFormat));
			fs.Close();
			fs = null;
			img.Dispose();
			img = null;
			System.GC.Collect();
		} 
		
		protected System.Drawing.Image  ImageExtractor(Device device)
		{
			// Back buffer 0 is encoded to PNG in memory, copied into a byte array and decoded by
			// System.Drawing. The MemoryStream over those bytes stays open, as System.Drawing
			// requires for the image's lifetime.
			Surface pS = device.GetBackBuffer(0, 0, BackBufferType.Mono);
			GraphicsStream gS = SurfaceLoader.SaveToStream(Microsoft.DirectX.Direct3D.ImageFileFormat.Png, pS);
			// Extract the byte stream
			byte[] byteStream = new byte[gS.Length];
			gS.Read(byteStream, 0, byteStream.Length);
			gS.Dispose();
			gS = null;
			// Convert 
			System.Drawing.Image img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(byteStream)); 
			byteStream = null;
			System.GC.Collect();
			return img;
		} 
		
		protected System.Drawing.Imaging.ImageFormat  ImageFormatConverter(ImageFileFormat imageFileCormat)
		{
			// Maps the Direct3D file-format enum to the matching System.Drawing format.
			switch (imageFileCormat)
			{
				case ImageFileFormat.Bmp:
					return System.Drawing.Imaging.ImageFormat.Bmp;
				case ImageFileFormat.Emf:
					return System.Drawing.Imaging.ImageFormat.Emf;
				case ImageFileFormat.Exif:
					return System.Drawing.Imaging.ImageFormat.Exif;
				case ImageFileFormat.Gif:
					return System.Drawing.Imaging.ImageFormat.Gif;
				case ImageFileFormat.Jpeg:
					return System.Drawing.Imaging.ImageFormat.Jpeg;
				case ImageFileFormat.Png:
					return System.Drawing.Imaging.ImageFormat.Png;
				case ImageFileFormat.Tiff:
					return System.Drawing.Imaging.ImageFormat.Tiff;
				case ImageFileFormat.Wmf:
					return System.Drawing.Imaging.ImageFormat.Wmf;
				// Any value not matched above falls back to BMP.
				default:
					return System.Drawing.Imaging.ImageFormat.Bmp;
			}
		}
	}
}
