/*
 * A Windows Forms control that sets up and runs pulse outputs on a Daq module, one pulse per
 * channel, and draws its panel with Direct3D. User input arrives as mouse moves, clicks, wheel
 * steps, key messages and an in-place text box. OnDisplayMouseMove picks a handler for the hotspot
 * under the pointer, OnDisplayMouseDown runs it, and each handler edits the shown channel's pulse
 * and then calls OnPropertyChanged. OnPropertyChanged is the one pass that reconciles settings
 * with the module's limits, pushes scanData to the module, redraws, and starts the background
 * thread that runs the module while the control is started. Three mutexes coordinate this:
 * propertyChangeMutex serializes change passes, refreshMutex guards scanData and drawing, and the
 * Daq thread holds daqModuleMutex for its whole run, so a full reset can wait for that thread to
 * end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace RentaZa.TracerDAQ.Instruments
{
   /// <summary>
   /// The <b>RateGenerator</b> control is a TracerDAQ(tm) control module that generates pulse outputs on the
   /// selected Daq device. For each channel you can set the frequency, the duty cycle and the initial state,
   /// enable or disable the channel, and start or stop the output.
   /// </summary>
   [System.Drawing.ToolboxBitmap(typeof(RateGenerator)), Obfuscation(Exclude = true, ApplyToMembers = true)]
   public class RateGenerator : Controller, IOwner
   {
      #region --- Member Variables ---------------------------------------------
      //
      private const int maxChannelsConst = 20;
      //

      #region --- Designer Generated Objects 

      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Text box hosted inside displayPanel. It stays hidden and disabled until
      /// ProcessFrequencyEdit or ProcessDutyCylceEdit place it over an edit rectangle. Its text is
      /// committed only in valueEditor_LostFocus.
      /// </summary>
      private TextBox valueEditor;

      #endregion ----------------------------

      /// <summary>
      /// Six vertices forming two filled triangles that make the channel-colored panel behind the
      /// waveform. The buffer is created in OnDeviceCreate, filled in PopulateDisplayVerts and
      /// released in OnDeviceDispose.
      /// </summary>
      private VertexBuffer pulseDisplay;
      // Scan data, sent as an event.
      private float[,] scanData;

      /// <summary>
      /// Pixel hit areas for the run, stop, channel-enable and channel-number arrow hotspots.
      /// PopulateDisplayVerts and RenderGraphics rewrite them on every redraw, and
      /// OnDisplayMouseMove tests the pointer against them, so hit testing follows the last drawn
      /// layout.
      /// </summary>
      private Controller.DisplayRectangles displayRectangles;
      /// <summary>
      /// Optional hook. When it is set, SaveConfig lets it append data after the Daq stream and
      /// RecallConfig lets it read from the same position. Its save and recall methods must
      /// therefore write and read exactly the same bytes, or nothing after them would line up.
      /// </summary>
      private IApplicationConfigModule customApplicationConfigModule = null;
      #endregion
      //
      #region- Component Designer generated code ---------------------

      ///------------------------------------------------///
      /// Required method for Designer support - do not  ///
      /// modify the contents of this method with the    ///
      /// code editor.                                   ///
      ///------------------------------------------------///

      protected override void Dispose(bool disposing)
      {
         // GlobalStop runs first, while the components and the base control still exist.
         GlobalStop();

         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout. valueEditor is added to displayPanel rather than to the control itself,
      /// so its Location is in panel coordinates, the same space as the edit rectangles that
      /// RenderGraphics computes. MaxLength 10 caps how many characters can be typed.
      /// </summary>
      private void InitializeComponent()
      {
         this.valueEditor = new System.Windows.Forms.TextBox();
         this.displayPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
         this.SuspendLayout();
         // 
         // displayPanel
         // 
         this.displayPanel.Controls.Add(this.valueEditor);
         this.displayPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.displayPanel.Size = new System.Drawing.Size(500, 140);
         // 
         // valueEditor
         // 
         this.valueEditor.BackColor = System.Drawing.Color.White;
         this.valueEditor.ForeColor = System.Drawing.Color.Black;
         this.valueEditor.Location = new System.Drawing.Point(3, 3);
         this.valueEditor.MaxLength = 10;
         this.valueEditor.Name = "valueEditor";
         this.valueEditor.Size = new System.Drawing.Size(100, 20);
         this.valueEditor.TabIndex = 2;
         this.valueEditor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.valueEditor.Visible = false;
         // 
         // RateGenerator
         // 
         this.BackColor = System.Drawing.Color.Ivory;
         this.Controls.Add(this.displayPanel);
         this.ForeColor = System.Drawing.Color.Black;
         this.Name = "RateGenerator";
         this.Size = new System.Drawing.Size(500, 140);
         this.displayPanel.ResumeLayout(false);
         this.displayPanel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      /// <summary>
      /// Event that is triggered when new scan data is generated or refreshed.
      /// </summary>
      public event EventHandler<ScanDataEventArgs> PulseChanged;

      /// <summary>
      /// Sets the fields the base class reads for layout and file handling, builds the child
      /// controls, wires the panel's events to this class's handlers, and creates the channel group
      /// and Daq settings. Their change and error events are routed into OnPropertyChanged and
      /// OnErrorOccurred. The order matters: InitializeComponent must run before the panel events
      /// are attached, and daqChannelRanges must be filled before any change pass clamps
      /// frequencies against it.
      /// </summary>
      public RateGenerator()
      {
         // SaveConfig writes configType as the first string of the file, and RecallConfig refuses
         // any file whose first string differs.
         this.configExtension = ".rgc";
         this.configType = "VIRTG";
         this.daqFilter = new DaqFilter(false, false, false, false, false, false, true, false);
         this.maxAlarms = 0;
         this.maxChannels = maxChannelsConst;
         this.maxLanes = 0;
         this.maxMarkers = 0;

         // m_DyTFont is the height of every text row in RenderGraphics and, through TransDeltaY,
         // the font height chosen in OnDeviceCreate. m_DxTFont gives the font width the same way,
         // and the remaining font fields are zero.
         this.m_DxTFont = 0.04f;
         this.m_DxMFont = 0f;
         this.m_DxSFont = 0f;
         this.m_DyTFont = 0.225f;
         this.m_DyMFont = 0f;
         this.m_DySFont = 0f;
         // Three line segments, which need the four vertices that OnDeviceCreate gives each
         // channel's curData buffer.
         this.vertsDataLength = 3;
         this.defaultUserChannels = 1;
         this.scanRate = 0f;
         this.maxCountPerScreen = 0;

         // One Range per possible channel. OnPropertyChanged overwrites the limits of the active
         // channels from the module, and frequency clamping, hotspot activation and arrow fading
         // all read this array.
         this.daqChannelRanges = new Range[maxChannelsConst];
         InitializeComponent();
         this.displayPanel.SizeChanged += new EventHandler(this.OnDisplaySizeChanged);
         this.displayPanel.Paint += new PaintEventHandler(this.OnDisplayPaint);
         this.displayPanel.MouseEnter += new EventHandler(this.OnDisplayMouseEnter);
         this.displayPanel.MouseMove += new MouseEventHandler(this.OnDisplayMouseMove);
         this.displayPanel.MouseWheel += new MouseEventHandler(this.OnDisplayMouseWheel);
         this.displayPanel.MouseDown += new MouseEventHandler(this.OnDisplayMouseDown);
         this.displayPanel.MouseUp += new MouseEventHandler(this.OnDisplayMouseUp);

         // The group starts with defaultUserChannels (one) active channel. It and the Daq settings
         // both report changes into the same OnPropertyChanged pass.
         this.channelGroup = new ChannelGroup(this.defaultUserChannels, this);
         this.channelGroup.PropertyChanged += new PropertyChangedDelegate(this.OnPropertyChanged);
         this.channelGroup.ErrorOccurred += new InternalErrorDelegate(this.OnErrorOccurred);
         this.daqSettings = new DaqSettings(this, ModuleType.Primary, daqFilter);
         this.daqSettings.PropertyChanged += new PropertyChangedDelegate(this.OnPropertyChanged);
         this.daqSettings.ErrorOccurred += new InternalErrorDelegate(this.OnErrorOccurred);
         for (int i = 0; i < this.maxChannels; i++)
         {
            // Each slot starts from the same numbers that OnPropertyChanged falls back to when the
            // module reports no range for a channel: 1 Hz to 1e7 Hz, not discrete.
            this.daqChannelRanges[i] = new Range(1e7f, 1f, false);
         }

         // Static application event. It sets globalStop at exit, so later change passes, mouse
         // handlers and the Daq thread loop stop doing work.
         Application.ApplicationExit += new EventHandler(this.OnApplicationExit);

         this.displayRectangles = new Controller.DisplayRectangles();

         // The editor stays hidden until a click on a frequency or duty-cycle edit rectangle.
         // Pressing Enter in it moves focus to the panel, which raises LostFocus and commits the
         // text.
         this.valueEditor.Enabled = false;
         this.valueEditor.Visible = false;
         this.valueEditor.TextChanged += new System.EventHandler(this.valueEditor_ValueChanged);
         this.valueEditor.LostFocus += new System.EventHandler(this.valueEditor_LostFocus);
         this.valueEditor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valueEditor_KeyPress);
         this.valueEditor.BorderStyle = BorderStyle.FixedSingle;
      }

      private void OnApplicationExit(object sender, EventArgs e)
      {
         this.globalStop = true;
      }

      #region --- Unused Properties ------------------------------------------

      /// <summary>
      /// This property is provided as a backup when IntelliSense doesn't pickup a <b>RateGenerator</b> type control.
      ///</summary>
      [EditorBrowsable(EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
      public string TypeTag { get { return ("RateGenerator"); } }

      /// <summary>
      /// This property is not used. It is set to 0 and is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int NumberOfLanes { get { return this.maxLanes; } }

      /// <summary>
      /// This property is retained only for legacy project compatibility and is read only.
      /// You should rely on the <b>ChannelGroup.Length</b> property to reflect the true 
      /// number of channels, as set by the user or by TracerDAQ Pro during runtime 
      /// initialization.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int NumberOfChannels { get { return this.channelGroup.numberOfChannelsClone; } }

      /// <summary>
      /// This property is not used. It is set to 0 and is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int NumberOfAlarms { get { return this.maxAlarms; } }

      /// <summary>
      /// This property is not used. It is set to 0 and is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int MaxLanes { get { return this.maxLanes; } }

      /// <summary>
      /// Gets or sets the maximum number of channels. Setting it resizes the channel array.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int MaxChannels
      {
         get { return this.maxChannels; }
         set
         {
            this.maxChannels = value;
            // Resizing keeps existing channel objects and truncates or adds new ones; code that
            // loops to maxChannels, such as OnDeviceCreate and SaveConfig, expects every slot up
            // to this count to be filled, with a range as the constructor gives.
            Array.Resize(ref this.ChannelGroup.channel, this.maxChannels);
            this.ChannelGroup.FillChannels(this);
            // Only slots beyond the old array length get new ranges. Existing ranges keep their
            // limits, and shrinking leaves the array longer than maxChannels. For example, raising
            // 20 to 24 adds ranges 20 to 23, and lowering to 10 afterwards keeps all 24.
            int rangeCount = this.daqChannelRanges.Length;
            if (rangeCount < this.maxChannels)
            {
               Array.Resize(ref this.daqChannelRanges, this.maxChannels);
            }
            for (int i = rangeCount; i < this.maxChannels; i++)
            {
               this.daqChannelRanges[i] = new Range(1e7f, 1f, false);
            }
         }
      }

      /// <summary>
      /// This property is not used. It is set to 0 and is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int MaxAlarms { get { return this.maxAlarms; } }

      /// <summary>
      /// This property is not used. It is set to 0 and is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public int MaxMarkers { get { return this.maxMarkers; } }

      /// <summary>
      /// This property is used to determine whether or not the controller is in designer mode.  It
      /// is read only.
      /// </summary>
      [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
      public new bool DesignMode { get { return base.DesignMode; } }

      /// <summary>
      /// Not used for this control.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
      public TriggerSource TriggerSource
      {
         // Always reports None, and the setter ignores its value.
         get { return RentaZa.TracerDAQ.Instruments.TriggerSource.None; }
         set { }
      }
      #endregion --- Unused Properties ---------------------------------------
      #region --- Used Properties ---------------------------------------------

      /// <summary>
      ///<para>
      /// Gets or sets a <see cref="ChannelGroup"/> object which contains channel definitions for the
      /// rate generator. The ChannelGroup object has properties for editing
      /// the number of active channels, and specifying the frequency, duty cycle and initial
      /// state of the pulse for each channel.
      /// </para>
      /// </summary>
      [
         System.ComponentModel.Category("Channel Settings"),
         System.ComponentModel.Description("The channel group.")
      ]
      public ChannelGroup ChannelGroup
      {
         get { return this.channelGroup; }
         set
         {
            // A null group or channel array is rejected before anything is copied. The setter
            // copies values into the existing channelGroup instead of replacing it, so its event
            // subscriptions and each channel's vertex buffers stay in place.
            if (value == null || value.channel == null)
            {
               OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, "ChannelGroup was set to an invalid value.", ErrorAction.NoAction);
               return;
            }
            int i;
            // Outside design mode, the count must already lie in 1..maxChannels. In design mode
            // any count is clamped instead, and the clamp writes back into the passed object. With
            // maxChannels 20, a count of 25 becomes 20 in the designer but is rejected at run
            // time; the count then stays unchanged, while the per-channel copy below still runs.
            if (value.numberOfChannels >= 1 && value.numberOfChannels <= this.maxChannels || this.DesignMode == true)
            {
               if (value.numberOfChannels < 1)
               {
                  value.numberOfChannels = 1;
               }
               if (value.numberOfChannels > this.maxChannels)
               {
                  value.numberOfChannels = this.maxChannels;
               }
               this.channelGroup.numberOfChannels = value.numberOfChannels;
            }
            else
            {
               OnInstrumentErrorOccurred(InstrumentErrorCodes.NumberOfChannelsInvalid, string.Format(CultureInfo.InvariantCulture, "NumberOfChannels was set to an invalid value. The valid range for this device is (1-{0}).", this.maxChannels), ErrorAction.NoAction);
            }
            // Copies at most maxChannels entries, and never more than the passed array holds. Each
            // field is checked on its own, so one invalid value raises its error while the
            // channel's other fields are still applied. Frequency must lie in 100..1e7 and duty
            // cycle in 0..100 here; the module's own limits are applied later by
            // OnPropertyChanged.
            for (i = 0; i < maxChannels && i < value.channel.Length; i++)
            {
               if (value.channel[i] == null)
               {
                  OnInstrumentErrorOccurred(InstrumentErrorCodes.ChannelGroupInvalid, string.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0} was set to an invalid value.", i), ErrorAction.NoAction);
               }
               else
               {
                  this.channelGroup.channel[i].enabled = value.channel[i].enabled;

                  if (value.channel[i].pulse != null)
                  {
                     if (value.channel[i].pulse.frequency >= 100f && value.channel[i].pulse.frequency <= 1e7f)
                     {
                        this.channelGroup.channel[i].pulse.frequency = value.channel[i].pulse.frequency;
                     }
                     else
                     {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PulseFrequencyInvalid, string.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pulse.Frequency was set to an invalid value.", i), ErrorAction.NoAction);
                     }
                     if (value.channel[i].pulse.dutyCyclePercent >= 0f && value.channel[i].pulse.dutyCyclePercent <= 100f)
                     {
                        this.channelGroup.channel[i].pulse.dutyCyclePercent = value.channel[i].pulse.dutyCyclePercent;
                     }
                     else
                     {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PulseDutyCycleInvalid, string.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pulse.DutyCycle was set to an invalid value.", i), ErrorAction.NoAction);
                     }
                     // Enum.IsDefined rejects integers cast to PulseState that do not name a
                     // member.
                     if (Enum.IsDefined(typeof(PulseState), value.channel[i].pulse.initialState))
                     {
                        this.channelGroup.channel[i].pulse.initialState = value.channel[i].pulse.initialState;
                     }
                     else
                     {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.PulseInitialStateInvalid, string.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pulse.InitialState was set to an invalid value.", i), ErrorAction.NoAction);
                     }
                  }
                  else
                  {
                     OnInstrumentErrorOccurred(InstrumentErrorCodes.PulseInvalid, string.Format(CultureInfo.InvariantCulture, "ChannelGroup.Channel{0}.Pulse was set to an invalid value.", i), ErrorAction.NoAction);
                  }
               }
            }
            // One ChannelEnable | Pulse pass applies everything, including a full reset if the
            // channel count changed.
            this.OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pulse);
         }
      }

      /// <summary>
      /// This property can be set to an instance of an IApplicationConfigModule implementation. It's
      /// main purpose is to allow TracerDAQ acquisition controls to save and restore data in 
      /// their application configuration files that are not already persisted by the default mechanisms within the Instruments/Controls. 
      /// If you want your custom data to save at the same time that the Instrument or Control configuration file is 
      /// saved, this is the way to do it.  Whenever the Instrument/Control has an opportunity to save its configuration, 
      /// it will invoke the SaveApplicationConfig method of the specified IApplicationConfigModule.  Similarly, when the 
      /// Instrument/Control is restored from its configuration file, it will invoke the RecallApplicationConfig method of the
      /// specified IApplicationConfigModule.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public IApplicationConfigModule CustomConfigModule
      {
         get
         {
            return this.customApplicationConfigModule;
         }
         set
         {
            this.customApplicationConfigModule = value;
            // A Generic pass, so the change is reported through the change events raised at the
            // end of OnPropertyChanged.
            OnPropertyChanged(ChangeNature.Generic);
         }
      }

      /// <summary>
      /// Specifies the Daq module settings. The DaqSettings class has properties that
      /// let you select the primary Daq device and then set the Daq port and the
      /// Daq configuration for that device.
      /// </summary>
      [
      System.ComponentModel.Description("Specifies the Daq module settings."),
      System.ComponentModel.Category("Daq")
      ]
      public DaqSettings DaqSettings
      {
         get
         {
            return this.daqSettings;
         }
         set
         {
            // Only config and filter are taken from the passed object; the daqSettings instance
            // itself is kept. The config is accepted when no module has been adopted yet or when
            // the adopted module validates it. A change pass runs only when the new config differs
            // from the current one.
            if (value != null)
            {
               if (this.daqSettings.moduleClone == null || this.daqSettings.moduleClone.ValidateConfig(value.config))
               {
                  if (this.daqSettings.config != value.config)
                  {
                     this.daqSettings.config = value.config;
                     this.OnPropertyChanged(ChangeNature.Generic);
                  }
               }
               else
               {
                  OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqConfigInvalid, "Config was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
               }
               // The filter is updated in place, and this branch starts no change pass of its own.
               if (value.filter != null)
               {
                  if (!this.daqSettings.filter.Equals(value.filter))
                  {
                     this.daqSettings.filter.Update(value.filter);
                  }
               }
               else
               {
                  OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqFilterInvalid, "Filter was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.NoAction);
               }
            }
            else
            {
               OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqSettingsInvalid, "DaqSettings was set to an invalid value", ErrorAction.NoAction);
            }
         }
      }
      #endregion
      //
      #region --- Protected Methods ------------------------------------------

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      public override void ExecuteAction(Action action)
      {
         // Actions are ignored in the designer. They are also ignored while errorMutex is held
         // elsewhere: the zero-timeout WaitOne only probes it, and the mutex is released at once
         // when the probe succeeds.
         if (this.DesignMode == true)
         {
            return;
         }
         if (this.errorMutex.WaitOne(0, true) == false)
         {
            return;
         }
         else
         {
            this.errorMutex.ReleaseMutex();
         }
         switch (action)
         {
            case Action.Start:
               // Start acts only from Stopped. Its FullReset pass waits for any old Daq thread to
               // end and then starts a new one, because activeStatus is now Started.
               if (this.activeStatus == ActiveStatus.Stopped)
               {
                  this.activeStatus = ActiveStatus.Started;
                  this.OnPropertyChanged(ChangeNature.FullReset);
               }
               break;
            case Action.Stop:
               // Stop covers both Started and Paused. The running Daq thread sees the Stopped
               // status in ShouldProcessFurther at its next poll, about 100 ms at most, and stops
               // the module itself.
               if (this.activeStatus != ActiveStatus.Stopped)
               {
                  this.activeStatus = ActiveStatus.Stopped;
                  this.OnPropertyChanged(ChangeNature.Generic);
               }
               break;
            case Action.SaveConfig:
               this.SaveConfig(true);
               break;
            case Action.RecallConfig:
               this.RecallConfig(true);
               break;
            case Action.RecallFactoryConfig:
               this.RecallFactoryConfig();
               break;
            default:
               OnInstrumentErrorOccurred(InstrumentErrorCodes.ActionInvalid, "Action was set to an invalid value for this device.", ErrorAction.NoAction);
               break;
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void FastRefreshGraphics()
      {
         // There is nothing to draw before the Direct3D device exists.
         if (this.device == null)
         {
            return;
         }
         // refreshMutex keeps vertex updates and drawing from interleaving with scanData updates
         // on the Daq thread. A Mutex can be re-entered by the thread that owns it, so callers
         // that already hold it, such as OnPropertyChanged, do not block here.
         this.refreshMutex.WaitOne();
         try
         {
            this.PopulateChannelVerts();
            this.PopulateDisplayVerts();
            this.RenderGraphics();
         }
         catch (DirectXException dex)
         {
            // E_FAIL and driver-internal errors silently drop this frame. Any other DirectX error
            // stops the output, reports Idle and shows an error dialog.
            if (dex.ErrorString != "E_FAIL" && dex.ErrorString != "D3DERR_DRIVERINTERNALERROR")
            {
               if (this.activeStatus != ActiveStatus.Stopped)
               {
                  this.activeStatus = ActiveStatus.Stopped;
                  this.RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(RentaZa.TracerDAQ.Instruments.Status.Idle) });
               }
               this.errorMessage = "There was an error trying to refresh the device.\n\nError Message: " + dex.ErrorString;
               OnDirectXErrorOccurred(dex.ErrorCode, this.errorMessage, ErrorAction.ShowErrorDialog);
            }
         }
         this.refreshMutex.ReleaseMutex();
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnSizeChanged(EventArgs e)
      {
         // A null argument lets the sizing logic run without the base SizeChanged handling.
         if (e != null)
         {
            base.OnSizeChanged(e);
         }
         // Below 16 pixels in either direction, the panel is left as it is. Otherwise the size is
         // capped at m_MaxWidth by m_MaxHeight, and the panel is inset by the border's width.
         if (this.Width >= 16 && this.Height >= 16)
         {
            this.refreshMutex.WaitOne();
            int w = 0, h = 0;
            if(this.Width <= m_MaxWidth)
            {
               w = this.Width;
            }
            else
            {
               w = m_MaxWidth;
            }
            if (this.Height <= m_MaxHeight)
            {
               h = this.Height;
            }
            else
            {
               h = m_MaxHeight;
            }

            if (this.BorderStyle == System.Windows.Forms.BorderStyle.None)
            {
               this.displayPanel.Location = new System.Drawing.Point(0, 0);
               this.displayPanel.Size = new System.Drawing.Size(w, h);
            }
            // For a 500 by 140 control within the maximums, FixedSingle gives a panel at (1,1) of
            // 498 by 138, and Fixed3D a panel at (2,2) of 496 by 136.
            if (this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
            {
               this.displayPanel.Location = new System.Drawing.Point(1, 1);
               this.displayPanel.Size = new System.Drawing.Size(w - 2, h - 2);
            }
            if (this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
            {
               this.displayPanel.Location = new System.Drawing.Point(2, 2);
               this.displayPanel.Size = new System.Drawing.Size(w - 4, h - 4);
            }
            
            this.refreshMutex.ReleaseMutex();
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override int TransformedX(float position)
      {
         // Maps a normalized position in -1..1 to a pixel column, leaving a margin of Width /
         // m_XPositionCoeficient on each side. With a panel 500 wide and a coefficient of 50,
         // position 1 gives 240 + 250 = 490, and -1 gives 10.
         return ((int)Math.Round((double)(position * (this.displayPanel.Width / 2f - this.displayPanel.Width / m_XPositionCoeficient) + this.displayPanel.Width / 2f)));
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override int TransformedY(float position)
      {
         // The same mapping for rows, but subtracted from the center because pixel rows grow
         // downward. With a height of 140 and a coefficient of 14, position 1 gives 70 - 60 = 10,
         // and -1 gives 130.
         return ((int)Math.Round((double)(this.displayPanel.Height / 2f - position * (this.displayPanel.Height / 2f - this.displayPanel.Height / m_YPositionCoeficient))));
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override int TransDeltaX(float delta)
      {
         // Scales a normalized length without the center offset, so lengths match TransformedX.
         // With the numbers above, a length of 2 gives 480 pixels.
         return ((int)Math.Round((double)(delta * (this.displayPanel.Width / 2f - this.displayPanel.Width / m_XPositionCoeficient))));
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override int TransDeltaY(float delta)
      {
         // Vertical counterpart of TransDeltaX. The result is positive, so rectangles built from
         // it extend downward from a TransformedY top edge.
         return ((int)Math.Round((double)(delta * (this.displayPanel.Height / 2f - this.displayPanel.Height / m_YPositionCoeficient))));
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnDisplayMouseDown(object sender, MouseEventArgs e)
      {
         // Runs the handlers that the last OnDisplayMouseMove chose for the hotspot under the
         // pointer, so a move must come before the press for a hotspot to respond. The arguments
         // are kept in mouseEventArgsClone so the auto-repeat timer can replay this press.
         if (this.graphicsReady == false || this.globalStop == true)
         {
            return;
         }
         if (this.DesignMode == false)
         {
            // Focus is taken outside the designer so that key messages such as F5 and Shift reach
            // this control, and so that an open value editor loses focus and commits.
            this.displayPanel.Focus();
         }
         this.m_mouseDown = true;
         this.PositionX(e.X);
         this.PositionY(e.Y);
         this.mouseEventArgsClone = e;
         // The hotspot handler and the value-edit handler are both invoked.
         // processValueEditHandler falls back to ProcessValueEditDefault, which does nothing when
         // no edit rectangle was hit.
         if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Delta != 0)
         {
            if (this.hotspotEnabled == true)
            {
               if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Delta != 0)
               {
                  if (this.hotspotEnabled == true)
                  {
                     if (this.processDisplayHotspotDelegate != null)
                     {
                        this.processDisplayHotspotDelegate(e);
                     }
                     if (this.processValueEditHandler != null)
                     {
                        this.processValueEditHandler();
                     }
                  }
               }
            }
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnDisplayMouseDownClone(object sender, System.Timers.ElapsedEventArgs e)
      {
         // Auto-repeat for held arrow clicks, driven by mouseDownEventCloner. It repeats only
         // while the last move left the Hand cursor, which means the pointer is over a hotspot
         // that can still act. The interval starts at 300 ms, drops to 150 ms after three ticks
         // and to 50 ms after fifteen.
         if (this.displayPanel.Cursor == System.Windows.Forms.Cursors.Hand)
         {
            this.mouseEventCloneCount++;
            if (mouseEventCloneCount > 15 && this.mouseDownEventCloner.Interval != 50D)
            {
               this.mouseDownEventCloner.Interval = 50D;
            }
            else if (this.mouseEventCloneCount > 3 && this.mouseDownEventCloner.Interval != 150D)
            {
               this.mouseDownEventCloner.Interval = 150D;
            }
            // A zero-timeout try skips this tick while another change pass holds
            // propertyChangeMutex. The replayed move refreshes the hotspot state after the change,
            // so once a limit is reached the cursor leaves Hand and the next tick stops the timer.
            if (this.propertyChangeMutex.WaitOne(0, true) == true)
            {
               this.OnDisplayMouseDown(this, this.mouseEventArgsClone);
               this.OnDisplayMouseMove(this, this.mouseEventArgsClone);
               this.propertyChangeMutex.ReleaseMutex();
            }
         }
         else
         {
            // Stopping also restores the 300 ms first delay and clears the tick count for the next
            // press.
            this.mouseDownEventCloner.Stop();
            this.mouseDownEventCloner.Interval = 300D;
            this.mouseEventCloneCount = 0L;
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnDisplayMouseMove(object sender, MouseEventArgs e)
      {
         if (this.graphicsReady == false || this.globalStop == true)
         {
            return;
         }
         this.PositionX(e.X);
         this.PositionY(e.Y);
         // A null sender only updates the pointer position; hotspot flags, handlers and cursor are
         // left as they were. Otherwise every move first resets the flags and handlers to their
         // defaults, so a stale handler never fires after the pointer leaves its area.
         if (sender != null)
         {
            this.mouseOnActiveHotspot = false;
            this.mouseOnUpArrowHotspot = false;
            this.mouseOnDownArrowHotspot = false;
            this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessHotspotDefault);
            this.processValueEditHandler = new ProcessValueEditDelegate(this.ProcessValueEditDefault);
            if (this.hotspotEnabled == true)
            {
               // Run is active only while stopped, and Stop only while not stopped. This matches
               // the icons that PopulateDisplayVerts draws faded in the other state.
               if (this.displayRectangles.daqRun.Contains(e.X, e.Y) == true)
               {
                  if (this.activeStatus == Instruments.ActiveStatus.Stopped)
                  {
                     this.mouseOnActiveHotspot = true;
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessDaqRunChange);
                  }
               }
               else if (this.displayRectangles.daqStop.Contains(e.X, e.Y) == true)
               {
                  if (this.activeStatus != Instruments.ActiveStatus.Stopped)
                  {
                     this.mouseOnActiveHotspot = true;
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessDaqStopChange);
                  }
               }
               else if (this.displayRectangles.channelEnable.Contains(e.X, e.Y) == true)
               {
                  if (e.Delta == 0)
                  {
                     this.mouseOnActiveHotspot = true;
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessChannelEnableChange);
                  }
               }
               else if (this.displayRectangles.channelNumberUpArrow.Contains(e.X, e.Y) == true)
               {
                  // A click counts as upward on the up arrow (Delta >= 0) but as downward on the
                  // down arrow, where upward needs Delta > 0. A wheel step goes by its sign on
                  // either arrow. The up or down flag is always set, but the hotspot is active
                  // only if the step is possible: with four channels and channelItem 3, an upward
                  // step is inactive.
                  if (e.Delta >= 0)
                  {
                     if (this.channelItem < this.channelGroup.numberOfChannelsClone - 1)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnUpArrowHotspot = true;
                  }
                  else
                  {
                     if (this.channelItem > 0)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnDownArrowHotspot = true;
                  }
                  this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessChannelUpArrowChange);
               }
               else if (this.displayRectangles.channelNumberDownArrow.Contains(e.X, e.Y) == true)
               {
                  if (e.Delta > 0)
                  {
                     if (this.channelItem < this.channelGroup.numberOfChannelsClone - 1)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnUpArrowHotspot = true;
                  }
                  else
                  {
                     if (this.channelItem > 0)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnDownArrowHotspot = true;
                  }
                  this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessChannelDownArrowChange);
               }
               else if (this.channelGroup.channel[this.channelItemClone].pulse.frequencyUpArrowHotspotRect.Contains(e.X, e.Y) == true)
               {
                  if (e.Delta >= 0)
                  {
                     if (this.channelGroup.channel[this.channelItemClone].pulse.frequency < this.daqChannelRanges[this.channelItemClone].upperLimit)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnUpArrowHotspot = true;
                  }
                  else
                  {
                     if (this.channelGroup.channel[this.channelItemClone].pulse.frequency > this.daqChannelRanges[this.channelItemClone].lowerLimit)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnDownArrowHotspot = true;
                  }
                  this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessFrequencyUpArrowChange);
               }
               else if (this.channelGroup.channel[this.channelItemClone].pulse.frequencyDownArrowHotspotRect.Contains(e.X, e.Y) == true)
               {
                  if (e.Delta > 0)
                  {
                     if (this.channelGroup.channel[this.channelItemClone].pulse.frequency < this.daqChannelRanges[this.channelItemClone].upperLimit)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnUpArrowHotspot = true;
                  }
                  else
                  {
                     if (this.channelGroup.channel[this.channelItemClone].pulse.frequency > this.daqChannelRanges[this.channelItemClone].lowerLimit)
                     {
                        this.mouseOnActiveHotspot = true;
                     }
                     this.mouseOnDownArrowHotspot = true;
                  }
                  this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessFrequencyDownArrowChange);
               }
               else if (this.channelGroup.channel[this.channelItemClone].pulse.frequencyEditRect.Contains(e.X, e.Y) == true)
               {
                  this.mouseOnActiveHotspot = true;
                  this.processValueEditHandler = new ProcessValueEditDelegate(this.ProcessFrequencyEdit);
               }
               // Duty-cycle and initial-state hotspots exist only for non-discrete ranges. For a
               // discrete range, OnPropertyChanged fixes these values and RenderGraphics draws
               // them faded.
               if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
               {
                  if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleUpArrowHotspotRect.Contains(e.X, e.Y) == true)
                  {
                     if (e.Delta >= 0)
                     {
                        // Duty-cycle limits are dutyCycleMinValue and dutyCycleMaxValue, which
                        // OnPropertyChanged derives from the module's minimum adjustment.
                        if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent < this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnUpArrowHotspot = true;
                     }
                     else
                     {
                        if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent > this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnDownArrowHotspot = true;
                     }
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessDutyCycleUpArrowChange);
                  }
                  else if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleDownArrowHotspotRect.Contains(e.X, e.Y) == true)
                  {
                     if (e.Delta > 0)
                     {
                        if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent < this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnUpArrowHotspot = true;
                     }
                     else
                     {
                        if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent > this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnDownArrowHotspot = true;
                     }
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessDutyCycleDownArrowChange);
                  }
                  else if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleEditRect.Contains(e.X, e.Y) == true)
                  {
                     this.mouseOnActiveHotspot = true;
                     this.processValueEditHandler = new ProcessValueEditDelegate(this.ProcessDutyCylceEdit);
                  }
                  else if (this.channelGroup.channel[this.channelItemClone].pulse.initStateUpArrowHotspotRect.Contains(e.X, e.Y) == true)
                  {
                     if (e.Delta >= 0)
                     {
                        // Initial state is stepped only through its integer values 0 and 1.
                        if ((int)(this.channelGroup.channel[this.channelItemClone].pulse.initialState) < 1)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnUpArrowHotspot = true;
                     }
                     else
                     {
                        if ((int)(this.channelGroup.channel[this.channelItemClone].pulse.initialState) > 0)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnDownArrowHotspot = true;
                     }
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessInitialStateUpArrowChange);
                  }
                  else if (this.channelGroup.channel[this.channelItemClone].pulse.initStateDownArrowHotspotRect.Contains(e.X, e.Y) == true)
                  {
                     if (e.Delta > 0)
                     {
                        if ((int)(this.channelGroup.channel[this.channelItemClone].pulse.initialState) < 1)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnUpArrowHotspot = true;
                     }
                     else
                     {
                        if ((int)(this.channelGroup.channel[this.channelItemClone].pulse.initialState) > 0)
                        {
                           this.mouseOnActiveHotspot = true;
                        }
                        this.mouseOnDownArrowHotspot = true;
                     }
                     this.processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(this.ProcessInitialStateDownArrowChange);
                  }
               }
            }
            // Cursor feedback. An active arrow under the wheel shows NoMoveVert, and any other
            // active hotspot shows Hand. An inactive arrow under the wheel shows PanSouth for an
            // upward try or PanNorth for a downward one, and everything else shows the arrow. The
            // Hand cursor is also the signal OnDisplayMouseDownClone reads to keep repeating.
            if (this.mouseOnActiveHotspot == true)
            {
               if (e.Delta != 0)
               {
                  if (this.mouseOnUpArrowHotspot == true || this.mouseOnDownArrowHotspot == true)
                  {
                     this.displayPanel.Cursor = System.Windows.Forms.Cursors.NoMoveVert;
                     return;
                  }
               }
               this.displayPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            }
            else
            {
               if (e.Delta != 0)
               {
                  if (this.mouseOnUpArrowHotspot == true || this.mouseOnDownArrowHotspot == true)
                  {
                     if (this.mouseOnUpArrowHotspot == true)
                     {
                        this.displayPanel.Cursor = System.Windows.Forms.Cursors.PanSouth;
                        return;
                     }
                     this.displayPanel.Cursor = System.Windows.Forms.Cursors.PanNorth;
                     return;
                  }
               }
               this.displayPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      private void OnDisplayMouseEnter(object sender, EventArgs e)
      {
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnPropertyChanged(ChangeNature changeNature)
      {
         // The single reconciliation pass run after any setting changes. It does nothing without a
         // parent or once globalStop is set. propertyChangeMutex makes passes run one at a time,
         // and nested calls from the same thread still get through because a Mutex counts its
         // owner's repeated waits.
         if (this.globalStop == true || this.Parent == null)
         {
            return;
         }
         this.propertyChangeMutex.WaitOne();
         bool moduleChanged = false, forceReset = false;
         // A different module object counts as a module change. Otherwise the module's
         // ReviewConfig decides, given the current config and filter and whether a recall is in
         // progress.
         if (this.daqSettings.module != this.daqSettings.moduleClone)
         {
            moduleChanged = true;
         }
         else
         {
            moduleChanged = this.daqSettings.module.ReviewConfig(this.daqSettings.config, this.daqSettings.filter, this.m_recallingConfig);
         }
         // Channel-enable and pulse changes both require the forceReset branch below, which pushes
         // new scan data to the module.
         if ((changeNature & ChangeNature.ChannelEnable) == ChangeNature.ChannelEnable)
         {
            forceReset = true;
         }
         if ((changeNature & ChangeNature.Pulse) == ChangeNature.Pulse)
         {
            forceReset = true;
         }
         // A new module while the internal generator is in use, or a changed channel count,
         // escalates the pass to a full reset.
         if ((moduleChanged == true) && (daqGenerator == DaqGenerator.Internal))
         {
            changeNature |= ChangeNature.FullReset;
         }
         if (this.channelGroup.numberOfChannelsClone != this.channelGroup.numberOfChannels)
         {
            changeNature |= ChangeNature.FullReset;
         }
         // Full reset: daqThreadBreak makes ShouldProcessFurther return false, and the loop waits
         // until the Daq thread, which holds daqModuleMutex for its whole run, lets it go.
         // Application.DoEvents keeps window messages flowing during the wait instead of blocking
         // the UI thread. The mutex is released again at once so that a new thread can take it.
         if ((changeNature & ChangeNature.FullReset) == ChangeNature.FullReset)
         {
            this.daqThreadBreak = true;
            while (this.daqModuleMutex.WaitOne(0, true) == false)
            {
               Application.DoEvents();
            }
            this.daqModuleMutex.ReleaseMutex();
            forceReset = true;
         }
         this.refreshMutex.WaitOne();
         bool channelNumberChanged = false;
         // Adopts the new channel count and keeps channelItem valid; with four active channels and
         // channelItem 5, it falls back to 0. channelItemClone is the index that drawing and hit
         // testing use until the next pass.
         if (this.channelGroup.numberOfChannelsClone != this.channelGroup.numberOfChannels)
         {
            channelNumberChanged = true;
            this.channelGroup.numberOfChannelsClone = this.channelGroup.numberOfChannels;
         }
         if (this.channelItem >= this.channelGroup.numberOfChannelsClone)
         {
            this.channelItem = 0;
         }
         this.channelItemClone = this.channelItem;
         // On a module change, the module's config replaces the settings' config, and the
         // per-channel limits are copied from the module. A missing or null range falls back to 1
         // Hz to 1e7 Hz, not discrete. Only the active channels are updated.
         if (moduleChanged == true)
         {
            this.daqSettings.moduleClone = this.daqSettings.module;
            this.daqSettings.moduleClone.UpdateConfig(this.daqSettings.config, this.daqSettings.filter);
            this.daqSettings.config = null;
            this.daqSettings.config = this.daqSettings.moduleClone.GetConfig();
            Range[] channelRanges = this.daqSettings.moduleClone.GetChannelRanges();
            for (int i = 0; i < this.channelGroup.numberOfChannelsClone; i++)
            {
               if (channelRanges != null && i < channelRanges.Length && channelRanges[i] != null)
               {
                  this.daqChannelRanges[i].lowerLimit = channelRanges[i].lowerLimit;
                  this.daqChannelRanges[i].upperLimit = channelRanges[i].upperLimit;
                  this.daqChannelRanges[i].discrete = channelRanges[i].discrete;
               }
               else
               {
                  this.daqChannelRanges[i].lowerLimit = 1f;
                  this.daqChannelRanges[i].upperLimit = 1e7f;
                  this.daqChannelRanges[i].discrete = false;
               }
            }
         }
         // Every active frequency is clamped into its channel's range, so values from the arrows,
         // the edit box or a recall never leave the module's limits. With limits of 1 and 1e7, a
         // value of 2e7 becomes 1e7.
         for (int i = 0; i < this.channelGroup.numberOfChannelsClone; i++)
         {
            this.channelGroup.channel[i].pulse.frequency = Math.Min(this.daqChannelRanges[i].upperLimit, Math.Max(this.daqChannelRanges[i].lowerLimit, this.channelGroup.channel[i].pulse.frequency));
         }
         // scanData has one row per active channel and seven columns. ProcessNewChannelData fills
         // columns 0 to 3 (enabled, frequency, duty fraction, initial state). Columns 4, 5 and 6
         // are only read in this class, after the array has passed through SetNextScanData. The
         // array is reallocated whenever the channel count changes.
         if (this.scanData == null || this.scanData.GetLength(0) != this.channelGroup.numberOfChannelsClone)
         {
            this.scanData = new float[this.channelGroup.numberOfChannelsClone, 7];
         }
         this.m_isDaqConfigurationValid = ((MccDaqConfig)this.daqSettings.Config).IsDaqChannelsValid();
         // When a setting changed but the count did not, each active channel's pulse is pushed to
         // the module, and the values read back replace what was entered. This step is skipped in
         // a pass where the channel count changed.
         if (forceReset == true && channelNumberChanged == false)
         {
            for (int i = 0; i < this.channelGroup.numberOfChannelsClone; i++)
            {
               if (this.daqChannelRanges[i].IsDiscrete == false)
               {
                  if (this.m_isDaqConfigurationValid == true)
                  {
                     // For a non-discrete channel with a valid config, the read-back duty fraction
                     // and frequency replace the entered values, and column 4 sets the duty
                     // limits. An adjustment of 5 gives 5..95; 0.5 gives 1..99 because of the 1
                     // and 99 caps; 0 or less pins the duty cycle at 50..50.
                     this.ProcessNewChannelData();
                     this.daqSettings.moduleClone.SetNextScanData(this.scanData, 0f);
                     this.channelGroup.channel[i].pulse.dutyCyclePercent = 100f * this.scanData[i, 2];
                     this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment = this.scanData[i, 4];
                     if (this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment > 0f)
                     {
                        this.channelGroup.channel[i].pulse.dutyCycleMinValue = Math.Max(1f, (0f + this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment));
                        this.channelGroup.channel[i].pulse.dutyCycleMaxValue = Math.Min(99f, (100f - this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment));
                     }
                     else
                     {
                        this.channelGroup.channel[i].pulse.dutyCycleMinValue = 50f;
                        this.channelGroup.channel[i].pulse.dutyCycleMaxValue = 50f;
                     }
                     this.channelGroup.channel[i].pulse.frequency = this.scanData[i, 1];
                  }
                  else
                  {
                     // Without a valid config the adjustment is 1, which gives fixed limits of 2
                     // to 98 percent.
                     this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment = 1f;
                     this.channelGroup.channel[i].pulse.dutyCycleMinValue = (0f + 2f * this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment);
                     this.channelGroup.channel[i].pulse.dutyCycleMaxValue = (100f - 2f * this.channelGroup.channel[i].pulse.dutyCycleMinAdjustment);
                  }
               }
               else
               {
                  // Discrete ranges take the module's frequency and force a 50 percent duty cycle
                  // and a Low initial state. The Frequency property is used here instead of the
                  // field.
                  this.ProcessNewChannelData();
                  this.daqSettings.moduleClone.SetNextScanData(this.scanData, 0f);
                  this.channelGroup.channel[i].pulse.Frequency = this.scanData[i, 1];
                  this.channelGroup.channel[i].pulse.dutyCyclePercent = 50f;
                  this.channelGroup.channel[i].pulse.initialState = PulseState.Low;
               }
            }
            // resetBuffer asks the Daq thread to push scanData again at its next poll and compare
            // the accepted frequencies.
            this.resetBuffer = true;
         }
         // The redraw happens under refreshMutex and before any thread start, so the panel shows
         // the reconciled values.
         this.FastRefreshGraphics();
         this.refreshMutex.ReleaseMutex();
         // A new Daq thread starts only outside the designer, while started, with the internal
         // generator, with graphics ready, and when no other thread holds daqModuleMutex. The UI
         // thread keeps holding that mutex until the new thread has left the Unstarted state, so
         // the WaitOne at the thread's entry blocks until this release.
         if (this.DesignMode == false && this.activeStatus != ActiveStatus.Stopped && this.daqGenerator == DaqGenerator.Internal && this.graphicsReady == true && this.daqModuleMutex.WaitOne(0, true) == true)
         {
            this.daqThreadBreak = false;
            this.ProcessNewChannelData();
            this.daqSettings.moduleClone.SetNextScanData(this.scanData, 0f);
            // Before the thread starts, frequencies are replaced by what the module accepted for
            // each channel.
            for (int i = 0; i < this.channelGroup.numberOfChannelsClone; i++)
            {
               this.channelGroup.channel[i].pulse.frequency = this.scanData[i, 1];
            }
            this.resetBuffer = false;
            daqModuleThread = new Thread(DaqModuleHandler);
            daqModuleThread.Priority = ThreadPriority.Normal;
            daqModuleThread.Start();
            while (daqModuleThread.ThreadState == ThreadState.Unstarted)
            {
               Application.DoEvents();
            }
            this.daqModuleMutex.ReleaseMutex();
            Cursor oldCursorStyle = this.displayPanel.Cursor;
            // Shows a wait cursor and keeps messages flowing while the module initializes. The
            // wait also ends if the thread exits first.
            while (this.daqModuleThread.IsAlive == true && this.daqSettings.moduleClone.Initialized == false)
            {
               if (this.displayPanel.Cursor != System.Windows.Forms.Cursors.WaitCursor)
               {
                  this.displayPanel.Cursor = System.Windows.Forms.Cursors.WaitCursor;
               }
               Application.DoEvents();

            }
            this.displayPanel.Cursor = oldCursorStyle;
            this.FastRefreshGraphics();
         }
         // Events raised after the pass: Status only when it changed, the channel count only when
         // it changed, and the generic change every time.
         if (this.status != this.GetCurrentStatus())
         {
            this.status = this.GetCurrentStatus();
            this.RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(this.status) });
         }
         if (channelNumberChanged == true)
         {
            this.RaiseNumberOfChannelsChangedEvent(new object[] { this, new ValueChangedEventArgs(this.channelGroup.numberOfChannelsClone) });
         }
         base.RaiseGenericChangeEvent(new object[] { this, new System.EventArgs() });
         this.propertyChangeMutex.ReleaseMutex();
      }

      /// <summary>
      /// Draws one frame. The order is the translucent contrast cover, the border, the run and stop
      /// icons and the status word, then the channel, frequency, duty-cycle, initial-state and
      /// base-clock lines for channelItemClone, plus the waveform. While laying out the text lines
      /// it also stores the pixel rectangles of their arrows and edit fields for
      /// OnDisplayMouseMove. The vertex buffers must already hold current values, which is why
      /// FastRefreshGraphics fills them first.
      /// </summary>
      protected override void RenderGraphics()
      {
         if (this.IsDirect3dDeviceAvailable() == false)
         {
            return;
         }
         this.device.Clear(ClearFlags.Target, this.BackColor, 1.0f, 0);
         this.device.BeginScene();
         this.device.RenderState.AlphaBlendEnable = true;
         // The contrast cover is the only alpha-blended draw; blending is switched off again for
         // the lines and icons.
         this.device.SetStreamSource(0, this.contrastCover, 0);
         this.device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
         this.device.RenderState.AlphaBlendEnable = false;
         this.device.SetStreamSource(0, this.displayBorder, 0);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
         // daqRunHotspot holds nine vertices. The first five outline a box as four segments;
         // vertices 5 to 8 outline the icon, and vertices 5 to 7 fill it as one triangle.
         this.device.SetStreamSource(0, this.daqRunHotspot, 0);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 5, 3);
         this.device.DrawPrimitives(PrimitiveType.TriangleList, 5, 1);
         // daqStopHotspot holds eleven vertices. The first five outline a box; vertices 5 to 10
         // are drawn both as a five-segment outline and as two filled triangles that make a
         // square.
         this.device.SetStreamSource(0, this.daqStopHotspot, 0);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 5, 5);
         this.device.DrawPrimitives(PrimitiveType.TriangleList, 5, 2);

         // The status is copied once, so the word drawn matches a single reading. Paused also
         // reads as Running.
         this.activeStatusClone = this.activeStatus;
         switch (this.activeStatusClone)
         {
            case Instruments.ActiveStatus.Stopped:
               this.drawString = "Stopped";
               break;

            case Instruments.ActiveStatus.Paused:
            case Instruments.ActiveStatus.Started:
            default:
               this.drawString = "Running";
               break;
         }
         this.UpdateRectangle(this.TransformedX(-0.84f), this.TransformedY((0.86f + this.m_DyTFont / 2)), this.TransDeltaX(1.2f), this.TransDeltaY(this.m_DyTFont));
         this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.None, this.ForeColor);

         this.UpdateRectangle(this.TransformedX(-1f), this.TransformedY((0.86f + this.m_DyTFont / 2)), this.TransDeltaX(2f - (defaultFontGlyphWidth / 2)), this.TransDeltaY(this.m_DyTFont));
         int hotspotX = this.rectangle.X + (int)(0.9583333f * this.rectangle.Width);
         this.displayRectangles.channelNumberUpArrow = new Rectangle(hotspotX, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.displayRectangles.channelNumberDownArrow = new Rectangle(this.displayRectangles.channelNumberUpArrow.Right + 1, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.drawString = "CHANNEL   :" + string.Format(CultureInfo.InvariantCulture, "CH{0}", this.channelItemClone).PadLeft(9) + " ▲▼";
         this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.ForeColor);
         // Arrows are greyed by overdrawing. The full line is drawn right-aligned in the normal
         // color; then the trailing glyphs are drawn right-aligned in the fade color, and at the
         // upper limit the down arrow is drawn again in the normal color, leaving only the up
         // arrow faded. With a single channel both arrows end up faded. The fixed-pitch font makes
         // the overdrawn glyphs land exactly on the originals.
         if (this.hotspotEnabled == true)
         {
            if (this.channelItemClone >= (this.channelGroup.numberOfChannelsClone-1))
            {
               this.drawString = "▲▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.basicFadeColor);
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.ForeColor);
            }
            if (this.channelItemClone <= 0)
            {
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.basicFadeColor);
            }
         }
         else
         {
            this.drawString = "▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.basicFadeColor);
         }

         this.device.SetStreamSource(0, this.pulseDisplay, 0);
         this.device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
         this.device.SetStreamSource(0, this.zeroPosition, 0);
         this.device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
         // The waveform is drawn as vertsDataLength (3) connected segments from the shown
         // channel's four-vertex curData buffer.
         this.device.SetStreamSource(0, this.channelGroup.channel[this.channelItemClone].curData, 0);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 0, this.vertsDataLength);

         // The enable box outline is always drawn. When the channel is enabled the box is also
         // filled and the E is drawn in the channel color; otherwise the E is drawn in the
         // background color.
         this.device.SetStreamSource(0, this.channelGroup.channel[this.channelItemClone].enableHotspot, 0);
         this.device.DrawPrimitives(PrimitiveType.LineStrip, 0, 5);
         this.UpdateRectangle(this.TransformedX((-0.89f - defaultFontGlyphWidth / 2)), this.TransformedY(0.26f + this.m_DyTFont / 2), this.TransDeltaX(1f), this.TransDeltaY(this.m_DyTFont));
         this.drawString = "E";
         if (this.channelGroup.channel[this.channelItemClone].enabled == true)
         {
            this.device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.None, this.channelGroup.channel[this.channelItemClone].color);
         }
         else
         {
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.None, this.BackColor);
         }
         this.UpdateRectangle(this.TransformedX(-0.84f), this.TransformedY((0.26f + this.m_DyTFont / 2)), this.TransDeltaX(1f), this.TransDeltaY(this.m_DyTFont));
         if (this.channelGroup.channel[this.channelItemClone].enabled == true)
         {
            this.drawString = "Enabled";
         }
         else
         {
            this.drawString = "Disabled";
         }
         // Enabled or Disabled is drawn in the background color, over the channel-colored panel
         // that pulseDisplay fills.
         this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.None, this.BackColor);

         // vertsColor is reused here as this channel's fade color: its own color blended half and
         // half with the background.
         this.vertsColor = Utility.ColorBlending(0.5f, this.channelGroup.channel[this.channelItemClone].color, this.BackColor);
         this.UpdateRectangle(this.TransformedX(-1f), this.TransformedY(0.435f), this.TransDeltaX(2f - (defaultFontGlyphWidth / 2)), this.TransDeltaY(this.m_DyTFont));
         hotspotX = this.rectangle.X + (int)(0.9583333f * this.rectangle.Width);
         this.channelGroup.channel[this.channelItemClone].pulse.frequencyUpArrowHotspotRect = new Rectangle(hotspotX, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.channelGroup.channel[this.channelItemClone].pulse.frequencyDownArrowHotspotRect = new Rectangle(this.channelGroup.channel[this.channelItemClone].pulse.frequencyUpArrowHotspotRect.Right + 1, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);

         // The edit rectangle starts at three quarters of the line and is ten arrow widths wide,
         // so it covers the right-aligned value.
         hotspotX = this.rectangle.X + (int)(0.75f * this.rectangle.Width);
         this.channelGroup.channel[this.channelItemClone].pulse.frequencyEditRect = new Rectangle(hotspotX, this.rectangle.Y, 10 * (this.rectangle.Width / 48), this.rectangle.Height);
         this.drawString = "FREQUENCY :" + Utility.MeasureString(this.channelGroup.channel[this.channelItemClone].pulse.frequency, "Hz").PadLeft(9) + " ▲▼";
         this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
         if (this.hotspotEnabled == true)
         {
            if (this.channelGroup.channel[this.channelItemClone].pulse.frequency >= this.daqChannelRanges[this.channelItemClone].upperLimit)
            {
               this.drawString = "▲▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
            }
            if (this.channelGroup.channel[this.channelItemClone].pulse.frequency <= this.daqChannelRanges[this.channelItemClone].lowerLimit)
            {
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
            }
         }
         else
         {
            this.drawString = "▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
         }

         this.UpdateRectangle(this.TransformedX(-1f), this.TransformedY((this.m_DyTFont / 2)), this.TransDeltaX(2f - (defaultFontGlyphWidth / 2)), this.TransDeltaY(this.m_DyTFont));
         hotspotX = this.rectangle.X + (int)(0.9583333f * this.rectangle.Width);
         this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleUpArrowHotspotRect = new Rectangle(hotspotX, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleDownArrowHotspotRect = new Rectangle(this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleUpArrowHotspotRect.Right + 1, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);

         hotspotX = this.rectangle.X + (int)(0.75f * this.rectangle.Width);
         this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleEditRect = new Rectangle(hotspotX, this.rectangle.Y, 10 * (this.rectangle.Width / 48), this.rectangle.Height);
         this.drawString = "DUTY CYCLE:" + Utility.MeasureString(this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent, "%").PadLeft(9) + " ▲▼";
         // Duty cycle and initial state are drawn faded for discrete ranges, whose values
         // OnPropertyChanged fixes.
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
         }
         else
         {
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
         }
         if (this.hotspotEnabled == true && this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent >= this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
            {
               this.drawString = "▲▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
            }
            if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent <= this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
            {
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
            }
         }
         else
         {
            this.drawString = "▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
         }

         this.UpdateRectangle(this.TransformedX(-1f), this.TransformedY(-0.435f + this.m_DyTFont), this.TransDeltaX(2f - (defaultFontGlyphWidth / 2)), this.TransDeltaY(this.m_DyTFont));
         hotspotX = this.rectangle.X + (int)(0.9583333f * this.rectangle.Width);
         this.channelGroup.channel[this.channelItemClone].pulse.initStateUpArrowHotspotRect = new Rectangle(hotspotX, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.channelGroup.channel[this.channelItemClone].pulse.initStateDownArrowHotspotRect = new Rectangle(this.channelGroup.channel[this.channelItemClone].pulse.initStateUpArrowHotspotRect.Right + 1, this.rectangle.Y, this.rectangle.Width / 48, this.rectangle.Height);
         this.drawString = "INIT STATE:" + this.channelGroup.channel[this.channelItemClone].pulse.initialState.ToString().PadLeft(9) + " ▲▼";
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
         }
         else
         {
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
         }
         if (this.hotspotEnabled == true && this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState >= 1)
            {
               this.drawString = "▲▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.channelGroup.channel[this.channelItemClone].color);
            }
            if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState <= 0)
            {
               this.drawString = "▼";
               this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
            }
         }
         else
         {
            this.drawString = "▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.vertsColor);
         }

         this.UpdateRectangle(this.TransformedX(-1f), this.TransformedY(-0.86f + this.m_DyTFont / 2f), this.TransDeltaX(2f - (defaultFontGlyphWidth / 2)), this.TransDeltaY(this.m_DyTFont));
         // The base clock line shows the range's upper limit, and only with a valid config. Its
         // arrows are drawn in the background color, so the text stays aligned with the other
         // lines while no arrows show.
         if (this.m_isDaqConfigurationValid == true)
         {
            this.drawString = "BASE CLOCK:" + Utility.MeasureString(this.daqChannelRanges[this.channelItemClone].upperLimit, "Hz").PadLeft(9) + " ▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.ForeColor);
            this.drawString = "▲▼";
            this.defaultFont.DrawText(null, this.drawString, this.rectangle, DrawTextFormat.Right, this.BackColor);
         }

         this.device.EndScene();
         // On a layered parent form the frame is not presented. Instead it is copied into the
         // panel's background image and the graphics are initialized again, with graphicsReady
         // taking the result.
         if (this.IsDirect3dDeviceAvailable() == true)
         {
            if (Utility.IsLayeredForm(this.ParentForm.Handle) == false)
            {
               this.device.Present();
            }
            else
            {
               this.backgroundChanged = true;
               this.displayPanel.BackgroundImage = this.ImageExtractor(this.device);
               this.graphicsReady = this.InitializeGraphics();
            }
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnDeviceCreate(object sender, EventArgs e)
      {
         // Creates the font and every vertex buffer when the device is created. The font's height
         // and width come from m_DyTFont and m_DxTFont converted to pixels. defaultFontGlyphWidth
         // is one glyph's width in normalized units, which RenderGraphics subtracts from line
         // widths. The buffers use Pool.Default and so belong to this device, and OnDeviceDispose
         // must release each one. Every channel slot up to maxChannels gets its own waveform and
         // enable buffers, so switching channels allocates nothing.
         Microsoft.DirectX.Direct3D.Device device = (Device)sender;
         int deltaY = TransDeltaY(this.m_DyTFont);
         int deltaX = TransDeltaX(this.m_DxTFont);
         this.defaultFont = new Microsoft.DirectX.Direct3D.Font(device, deltaY, deltaX, FontWeight.Normal, 0, false, CharacterSet.Default, Precision.Default, FontQuality.NonAntiAliased, PitchAndFamily.DefaultPitch, "Lucida Console");
         this.defaultFontGlyphWidth = this.PosDeltaX(this.defaultFont.MeasureString(null, "G", DrawTextFormat.None, this.ForeColor).Width);
         this.displayBorder = new VertexBuffer(typeof(CustomVertex.PositionColored), 5, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
         this.daqRunHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 9, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
         this.daqStopHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 11, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
         this.contrastCover = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);

         this.pulseDisplay = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
         this.zeroPosition = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);

         for (int ch = 0; ch < this.maxChannels; ch++)
         {
            // The six enable-box vertices are ordered so they serve both as a closed five-segment
            // outline and as two fill triangles in RenderGraphics.
            this.channelGroup.channel[ch].enableHotspot = new VertexBuffer(typeof(CustomVertex.PositionColored), 6, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            this.channelGroup.channel[ch].curData = new VertexBuffer(typeof(CustomVertex.PositionColored), 4, device, 0, CustomVertex.PositionColored.Format, Pool.Default);
            this.channelGroup.channel[ch].bufValue = new float[4];
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void OnDeviceDispose(object sender, EventArgs e)
      {
         if (this.defaultFont != null && !this.defaultFont.Disposed)
         {
            this.defaultFont.Dispose();
         }
         if (this.displayBorder != null && !this.displayBorder.Disposed)
         {
            this.displayBorder.Dispose();
         }
         if (this.daqRunHotspot != null && !this.daqRunHotspot.Disposed)
         {
            this.daqRunHotspot.Dispose();
         }
         if (this.daqStopHotspot != null && !this.daqStopHotspot.Disposed)
         {
            this.daqStopHotspot.Dispose();
         }
         if (this.contrastCover != null && !this.contrastCover.Disposed)
         {
            this.contrastCover.Dispose();
         }
         if (this.pulseDisplay != null && !this.pulseDisplay.Disposed)
         {
            this.pulseDisplay.Dispose();
         }
         if (this.zeroPosition != null && !this.zeroPosition.Disposed)
         {
            this.zeroPosition.Dispose();
         }
         // Walks the same slots that OnDeviceCreate filled. The null and Disposed checks make a
         // repeated call harmless.
         for (int ch = 0; ch < this.maxChannels; ch++)
         {
            if (this.channelGroup.channel[ch].enableHotspot != null && !this.channelGroup.channel[ch].enableHotspot.Disposed)
            {
               this.channelGroup.channel[ch].enableHotspot.Dispose();
            }
            if (this.channelGroup.channel[ch].curData != null && !this.channelGroup.channel[ch].curData.Disposed)
            {
               this.channelGroup.channel[ch].curData.Dispose();
            }
         }
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void PopulateChannelVerts()
      {
         // Builds the four-vertex square wave for the shown channel, spanning 0.7 normalized units
         // from -0.86 to -0.16. y0 is the first level and y1 the second: Low starts at -0.3, the
         // level the zeroPosition markers point at, and High swaps the two. With Low and 25
         // percent duty, the step is at 0.7 × 0.75 = 0.525, so the wave is low up to -0.335 and
         // high for the last 0.175, a quarter of the width; with High, the first 0.175 is high.
         float y0 = -(0.3f), y1 = 0.05f;

         VertexBuffer v = this.channelGroup.channel[this.channelItemClone].curData;
         CustomVertex.PositionColored[] verts = (CustomVertex.PositionColored[])v.Lock(0, 0);
         if ((this.channelGroup.channel[this.channelItemClone].pulse.initialState) == PulseState.High)
         {
            y0 = (0.05f);
            y1 = -(0.3f);
         }
         if (this.channelGroup.channel[this.channelItemClone].enabled == true)
         {
            float xVal1;
            if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState == 0)
            {
               xVal1 = (0.7f * (1f - this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent / 100f));
            }
            else
            {
               xVal1 = (0.7f * (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent / 100f));
            }
            verts[0].X = (-0.86f);
            verts[0].Y = y0;
            verts[0].Z = 0f;
            verts[0].Color = this.BackColor.ToArgb();
            verts[1].X = (xVal1 - 0.86f);
            verts[1].Y = y0;
            verts[1].Z = 0f;
            verts[1].Color = this.BackColor.ToArgb();
            verts[2].X = (xVal1 - 0.86f);
            verts[2].Y = y1;
            verts[2].Z = 0f;
            verts[2].Color = this.BackColor.ToArgb();
            verts[3].X = (-0.16f);
            verts[3].Y = y1;
            verts[3].Z = 0f;
            verts[3].Color = this.BackColor.ToArgb();

            this.channelGroup.channel[this.channelItemClone].bufValue[0] = 0f;
            this.channelGroup.channel[this.channelItemClone].bufValue[1] = 0f;
            this.channelGroup.channel[this.channelItemClone].bufValue[2] = 1f;
            this.channelGroup.channel[this.channelItemClone].bufValue[3] = 1f;
         }
         else
         {
            // A disabled channel draws a short flat line at the first level, from -0.86 to -0.7.
            verts[0].X = (-0.86f);
            verts[0].Y = y0;
            verts[0].Z = 0f;
            verts[0].Color = this.BackColor.ToArgb();
            verts[1].X = -0.86f;
            verts[1].Y = y0;
            verts[1].Z = 0f;
            verts[1].Color = this.BackColor.ToArgb();
            verts[2].X = -0.86f;
            verts[2].Y = y0;
            verts[2].Z = 0f;
            verts[2].Color = this.BackColor.ToArgb();
            verts[3].X = -0.7f;
            verts[3].Y = y0;
            verts[3].Z = 0f;
            verts[3].Color = this.BackColor.ToArgb();

            this.channelGroup.channel[this.channelItemClone].bufValue[0] = 0f;
            this.channelGroup.channel[this.channelItemClone].bufValue[1] = 0f;
            this.channelGroup.channel[this.channelItemClone].bufValue[2] = 0f;
            this.channelGroup.channel[this.channelItemClone].bufValue[3] = 0f;
         }
         v.Unlock();
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void PopulateDisplayVerts()
      {
         // Fills the fixed display geometry in normalized coordinates. It stores the hit
         // rectangles of the run, stop and enable hotspots from the same vertices, so the hit
         // areas follow the drawn shapes. Colors depend on the state at the time of the call, so
         // it runs before every RenderGraphics.
         VertexBuffer vertexBuffer = null;
         CustomVertex.PositionColored[] verts = null;
         // Display border.
         vertexBuffer = this.displayBorder;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (1.0f);
         verts[0].Y = (-0.56f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.ForeColor.ToArgb();
         verts[1].X = (1.0f);
         verts[1].Y = (0.56f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.ForeColor.ToArgb();
         verts[2].X = (-1.0f);
         verts[2].Y = (0.56f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.ForeColor.ToArgb();
         verts[3].X = (-1.0f);
         verts[3].Y = (-0.56f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.ForeColor.ToArgb();
         verts[4].X = (1.0f);
         verts[4].Y = (-0.56f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.ForeColor.ToArgb();
         vertexBuffer.Unlock();

         // The run icon is faded while running and the stop icon while stopped, matching which one
         // OnDisplayMouseMove treats as active.
         if (this.activeStatus != ActiveStatus.Stopped)
         {
            this.vertsColor = this.basicFadeColor;
         }
         else
         {
            this.vertsColor = this.ForeColor.ToArgb();
         }

         vertexBuffer = this.daqRunHotspot;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (-0.94f);
         verts[0].Y = (0.9725f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = (-0.94f);
         verts[1].Y = (0.7475f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-1f);
         verts[2].Y = (0.7475f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-1f);
         verts[3].Y = (0.9725f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = (-0.94f);
         verts[4].Y = (0.9725f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (-0.99f);
         verts[5].Y = (0.935f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         verts[6].X = (-0.95f);
         verts[6].Y = (0.86f);
         verts[6].Z = (0.0f);
         verts[6].Color = this.vertsColor;
         verts[7].X = (-0.99f);
         verts[7].Y = (0.785f);
         verts[7].Z = (0.0f);
         verts[7].Color = this.vertsColor;
         verts[8].X = (-0.99f);
         verts[8].Y = (0.935f);
         verts[8].Z = (0.0f);
         verts[8].Color = this.vertsColor;
         this.displayRectangles.daqRun = this.GetRectangle(verts);
         vertexBuffer.Unlock();

         if (this.activeStatus == ActiveStatus.Stopped)
         {
            this.vertsColor = this.basicFadeColor;
         }
         else
         {
            this.vertsColor = this.ForeColor.ToArgb();
         }

         vertexBuffer = this.daqStopHotspot;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (-0.86f);
         verts[0].Y = (0.9725f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = (-0.86f);
         verts[1].Y = (0.7475f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-0.92f);
         verts[2].Y = (0.7475f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-0.92f);
         verts[3].Y = (0.9725f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = (-0.86f);
         verts[4].Y = (0.9725f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (-0.872f);
         verts[5].Y = (0.935f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         verts[6].X = (-0.872f);
         verts[6].Y = (0.785f);
         verts[6].Z = (0.0f);
         verts[6].Color = this.vertsColor;
         verts[7].X = (-0.908f);
         verts[7].Y = (0.785f);
         verts[7].Z = (0.0f);
         verts[7].Color = this.vertsColor;
         verts[8].X = (-0.908f);
         verts[8].Y = (0.785f);
         verts[8].Z = (0.0f);
         verts[8].Color = this.vertsColor;
         verts[9].X = (-0.908f);
         verts[9].Y = (0.935f);
         verts[9].Z = (0.0f);
         verts[9].Color = this.vertsColor;
         verts[10].X = (-0.872f);
         verts[10].Y = (0.935f);
         verts[10].Z = (0.0f);
         verts[10].Color = this.vertsColor;
         this.displayRectangles.daqStop = this.GetRectangle(verts);
         vertexBuffer.Unlock();

         // The cover color comes from contrastFactor applied to the foreground and background
         // colors.
         this.vertsColor = Utility.ContrastAdjust(this.contrastFactor, this.ForeColor, this.BackColor);

         vertexBuffer = this.contrastCover;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (1.0f);
         verts[0].Y = (-0.56f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = (1.0f);
         verts[1].Y = (0.56f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-1.0f);
         verts[2].Y = (0.56f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-1.0f);
         verts[3].Y = (0.56f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = (-1.0f);
         verts[4].Y = (-0.56f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (1.0f);
         verts[5].Y = (-0.56f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         vertexBuffer.Unlock();


         // Used to display the pulse output.
         this.vertsColor = this.channelGroup.channel[this.channelItemClone].color.ToArgb();
         vertexBuffer = this.pulseDisplay;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (-0.06f);
         verts[0].Y = (-0.45f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = (-0.06f);
         verts[1].Y = (0.45f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-0.96f);
         verts[2].Y = (0.45f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-0.96f);
         verts[3].Y = (0.45f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = (-0.96f);
         verts[4].Y = (-0.45f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (-0.06f);
         verts[5].Y = (-0.45f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         vertexBuffer.Unlock();

         // Two small triangles centered on y = -0.3, one at each end of the waveform, marking the
         // low level that PopulateChannelVerts uses.
         this.vertsColor = this.BackColor.ToArgb();
         vertexBuffer = this.zeroPosition;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (-0.94f);
         verts[0].Y = (-0.3625f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = -0.90999997f;
         verts[1].Y = (-0.3f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-0.94f);
         verts[2].Y = (-0.23750001f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-0.08f);
         verts[3].Y = (-0.3625f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = -0.11f;
         verts[4].Y = (-0.3f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (-0.08f);
         verts[5].Y = (-0.23750001f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         vertexBuffer.Unlock();

         this.vertsColor = this.BackColor.ToArgb();
         vertexBuffer = this.channelGroup.channel[this.channelItemClone].enableHotspot;
         verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
         verts[0].X = (-0.86f);
         verts[0].Y = (0.14750001f);
         verts[0].Z = (0.0f);
         verts[0].Color = this.vertsColor;
         verts[1].X = (-0.86f);
         verts[1].Y = (0.3725f);
         verts[1].Z = (0.0f);
         verts[1].Color = this.vertsColor;
         verts[2].X = (-0.92f);
         verts[2].Y = (0.3725f);
         verts[2].Z = (0.0f);
         verts[2].Color = this.vertsColor;
         verts[3].X = (-0.92f);
         verts[3].Y = (0.3725f);
         verts[3].Z = (0.0f);
         verts[3].Color = this.vertsColor;
         verts[4].X = (-0.92f);
         verts[4].Y = (0.14750001f);
         verts[4].Z = (0.0f);
         verts[4].Color = this.vertsColor;
         verts[5].X = (-0.86f);
         verts[5].Y = (0.14750001f);
         verts[5].Z = (0.0f);
         verts[5].Color = this.vertsColor;
         this.displayRectangles.channelEnable = this.GetRectangle(verts);
         vertexBuffer.Unlock();
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void DaqModuleHandler()
      {
         // Body of the background thread. It holds daqModuleMutex from entry to exit, which is how
         // a full reset in OnPropertyChanged knows the thread has ended. It starts the module,
         // polls every 100 ms for as long as ShouldProcessFurther allows, and stops the module
         // when the loop ends.
         bool incrementChannelGenerators = false;
         this.daqModuleMutex.WaitOne();
         if (this.ShouldProcessFurther(Status.Running) == false)
         {
            this.daqModuleMutex.ReleaseMutex();
            return;
         }
         float sampleDelay = 0f;
         this.daqModuleStatus = this.daqSettings.moduleClone.Start(ref sampleDelay);
         while (this.ShouldProcessFurther(this.daqModuleStatus.Status) == true)
         {
            // A zero-timeout try skips this poll while another thread holds refreshMutex, so the
            // Daq thread never waits on a redraw or change pass.
            if (this.refreshMutex.WaitOne(0, true))
            {
               // When resetBuffer asks for it, scanData is pushed again. The first channel whose
               // accepted frequency differs from the stored one takes the module's frequency and
               // duty cycle and triggers a Pulse pass. The break means at most one channel is
               // handled per poll.
               if (this.resetBuffer == true)
               {
                  this.ProcessNewChannelData();
                  this.daqSettings.moduleClone.SetNextScanData(this.scanData, 0f);
                  for (int ch = 0; ch < this.channelGroup.numberOfChannels; ch++)
                  {
                     if (this.scanData[ch, 1] != this.channelGroup.GetChannel(ch).pulse.frequency)
                     {
                        this.channelGroup.GetChannel(ch).pulse.frequency = this.scanData[ch, 1];
                        this.channelGroup.GetChannel(ch).pulse.dutyCyclePercent = 100f * this.scanData[ch, 2];
                        incrementChannelGenerators = true;
                        break;
                     }
                  }
                  this.resetBuffer = false;
               }
               this.daqModuleStatus = this.daqSettings.moduleClone.GetStatus();
               this.refreshMutex.ReleaseMutex();
               // The Pulse pass runs through DynamicInvoke after refreshMutex has been released,
               // with resetBuffer set for the duration of the call.
               if (incrementChannelGenerators == true)
               {
                  this.resetBuffer = true;
                  this.DynamicInvoke(new PropertyChangedDelegate(this.OnPropertyChanged), new object[] { ChangeNature.Pulse });
                  this.resetBuffer = false;
                  incrementChannelGenerators = false;
               }
            }
            Thread.Sleep(100);
         }
         this.daqSettings.moduleClone.Stop();
         // If the loop ended on its own rather than through globalStop, the control is marked
         // stopped and redrawn, and Idle is reported.
         if (this.globalStop == false && this.daqModuleStatus.Status != Status.Running)
         {
            this.activeStatus = ActiveStatus.Stopped;
            this.DynamicInvoke(new SimpleDelegate(this.FastRefreshGraphics), new object[] { });
            if (this.daqModuleStatus.Status == Status.Error)
            {
               // daqModuleMutex is released while the error handlers run and taken again
               // afterwards, which keeps the final ReleaseMutex balanced. Codes 2001 to 2007 are
               // treated as Daq config errors and shown with the config dialog; any other code
               // goes to the general error handler.
               this.daqModuleMutex.ReleaseMutex();
               if (this.daqModuleStatus.ErrorCode > 2000 && this.daqModuleStatus.ErrorCode < 2008)
               {
                  this.DynamicInvoke(new DaqConfigErrorDelegate(this.OnDaqConfigErrorOccurred), new object[] { (DaqConfigErrorCodes)this.daqModuleStatus.ErrorCode, this.daqModuleStatus.ErrorMessage, ErrorAction.ShowDaqConfigDialog });
               }
               else
               {
                  this.DynamicInvoke(new ULErrorDelegate(this.OnULErrorOccurred), new object[] { this.daqModuleStatus, ErrorAction.ShowErrorDialog });
               }
               this.daqModuleMutex.WaitOne();
            }
            this.RaiseStatusChangedEvent(new object[] { this, new StatusEventArgs(Status.Idle) });
         }
         this.daqModuleMutex.ReleaseMutex();
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override bool ShouldProcessFurther(Status daqStatus)
      {
         // The thread continues only while all five conditions hold: the module is Running, the
         // generator is internal, the control is not Stopped, daqThreadBreak is clear, and
         // globalStop is clear. Any one of them failing ends the loop at the next poll.
         if (daqStatus != Status.Running)
         {
            return false;
         }
         if (this.daqGenerator != DaqGenerator.Internal)
         {
            return false;
         }
         if (this.activeStatus == ActiveStatus.Stopped)
         {
            return false;
         }
         if (this.daqThreadBreak == true)
         {
            return false;
         }
         if (this.globalStop == true)
         {
            return false;
         }
         return true;
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void ProcessNewChannelData()
      {
         // Writes columns 0 to 3 of scanData for every active channel, then raises PulseChanged
         // with the current time. Enabled and initial state become 1 or 0, and duty is stored as a
         // fraction, so 40 percent becomes 0.4. The method takes refreshMutex, which callers that
         // already own it simply re-enter.
         if (this.globalStop == true)
         {
            return;
         }
         this.refreshMutex.WaitOne();
         for (int ch = 0; ch < this.channelGroup.numberOfChannelsClone; ch++)
         {
            this.scanData[ch, 0] = (this.channelGroup.channel[ch].enabled == true ? 1 : 0);
            this.scanData[ch, 1] = this.channelGroup.channel[ch].pulse.frequency;
            this.scanData[ch, 2] = this.channelGroup.channel[ch].pulse.dutyCyclePercent / 100f;
            this.scanData[ch, 3] = (this.channelGroup.channel[ch].pulse.initialState == PulseState.High ? 1 : 0);
         }
         this.DynamicInvoke(this.PulseChanged, new object[] { this, new ScanDataEventArgs(DateTime.Now, 0f, this.scanData) });
         this.refreshMutex.ReleaseMutex();
      }


      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override bool SaveConfig(string path)
      {
         // Writes the binary config that RecallConfig reads back field by field, so the order of
         // writes here is the file format. A read-only file is first made writable by setting its
         // attributes to Archive. Any exception closes the stream, shows a dialog and returns
         // false.
         FileStream streamWriter = null;
         BinaryWriter binaryWriter = null;
         try
         {
            if (System.IO.File.Exists(path) && ((System.IO.File.GetAttributes(path) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly))
            {
               System.IO.File.SetAttributes(path, System.IO.FileAttributes.Archive);
            }
            streamWriter = new FileStream(path, FileMode.Create, FileAccess.Write);
            binaryWriter = new BinaryWriter(streamWriter);
            binaryWriter.Write(this.configType);
            // Placeholder for the total file length, which is patched at the end. RecallConfig
            // rejects a file whose stored length differs from its actual size.
            binaryWriter.Write(0L);
            binaryWriter.Write(chunkVerNu);
            binaryWriter.Write(1.0f);
            // The chunk strings serve as section markers; RecallConfig reads and discards each
            // one.
            binaryWriter.Write(chunkConfg);
            binaryWriter.Write(this.ForeColor.Name);
            binaryWriter.Write(this.ForeColor.ToArgb());
            binaryWriter.Write(this.BackColor.Name);
            binaryWriter.Write(this.BackColor.ToArgb());
            binaryWriter.Write((int)this.ColorScheme);
            binaryWriter.Write((int)this.BorderStyle);
            binaryWriter.Write(this.contrastFactor);
            binaryWriter.Write((int)daqGenerator);
            binaryWriter.Write(this.hotspotEnabled);
            binaryWriter.Write(chunkChans);
            binaryWriter.Write(this.channelGroup.numberOfChannelsClone);
            binaryWriter.Write(this.maxChannels);
            // Records are written for every slot up to maxChannels, not only the active ones. The
            // slot count written just before lets a reader skip records it cannot use.
            for (int i = 0; i < this.maxChannels; i++)
            {
               binaryWriter.Write(this.channelGroup.channel[i].name);
               binaryWriter.Write(this.channelGroup.channel[i].enabled);
               binaryWriter.Write(this.channelGroup.channel[i].color.Name);
               binaryWriter.Write(this.channelGroup.channel[i].color.ToArgb());
               binaryWriter.Write(this.channelGroup.channel[i].pulse.frequency);
               binaryWriter.Write(this.channelGroup.channel[i].pulse.dutyCyclePercent);
               binaryWriter.Write((int)(this.channelGroup.channel[i].pulse.initialState));
            }
            binaryWriter.Write(chunkDaqHw);
            binaryWriter.Write(this.daqSettings.filter.allowAI);
            binaryWriter.Write(this.daqSettings.filter.allowTI);
            binaryWriter.Write(this.daqSettings.filter.allowDI);
            binaryWriter.Write(this.daqSettings.filter.allowCI);
            binaryWriter.Write(this.daqSettings.filter.allowAO);
            binaryWriter.Write(this.daqSettings.filter.allowDO);
            binaryWriter.Write(this.daqSettings.filter.allowCO);
            binaryWriter.Write(this.daqSettings.filter.allowHT);

            // The Daq stream is written as its length followed by a buffer of exactly
            // configStreamMaxLength bytes, zero-padded, and a longer stream is cut to that size.
            // If the maximum were 256 and the stream 100 bytes, 100 is written, then 256 bytes of
            // which the last 156 are zero.
            MemoryStream daqStream = this.daqSettings.moduleClone.GetConfigStream();
            int validStreamLength = 0;
            if (daqStream != null)
            {
               validStreamLength = Math.Min(daqSettings.configStreamMaxLength, (Int32)daqStream.Length);
            }
            binaryWriter.Write(validStreamLength);
            if (validStreamLength > 0)
            {
               byte[] validTempConfig = new byte[daqSettings.configStreamMaxLength];
               daqStream.Position = 0;
               daqStream.Read(validTempConfig,0,validStreamLength);
               binaryWriter.Write(validTempConfig);
            }
            if (this.customApplicationConfigModule != null)
            {
               this.customApplicationConfigModule.SaveApplicationConfig(binaryWriter);
            }
            // Seeks back to the placeholder. configType was written with a one-byte length prefix,
            // so the Int64 starts at its length plus one, offset 6 for the five-character type.
            // This offset holds while configType is ASCII and shorter than 128 characters.
            streamWriter.Position = this.configType.Length + sizeof(byte);
            binaryWriter.Write(streamWriter.Length);
            streamWriter.Close();
            streamWriter = null;
         }
         catch (Exception ex)
         {
            if (streamWriter != null)
            {
               streamWriter.Close();
            }
            streamWriter = null;
            this.OnTryCatchErrorOccurred("Config Save Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
            return false;
         }
         return true;
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override bool RecallConfig(string path)
      {
         // Returns false without a dialog when the file is missing. Otherwise the header is
         // checked first (type string, stored length against the real length, version no higher
         // than 1.0), and each failed check shows a dialog and returns false.
         if (!System.IO.File.Exists(path))
         {
            return false;
         }
         FileStream streamReader = null;
         BinaryReader binaryReader = null;
         string colorName = ""; ;
         int colorArgb = 0;
         bool refreshMutexHeld = false;
         try
         {
            streamReader = new FileStream(path, FileMode.Open, FileAccess.Read);
            binaryReader = new BinaryReader(streamReader);
            if (binaryReader.ReadString() != this.configType)
            {
               binaryReader.Close();
               this.OnTryCatchErrorOccurred("The config file has an invalid format for this device.", ErrorAction.ShowErrorDialog);
               return false;
            }
            if (binaryReader.ReadInt64() != streamReader.Length)
            {
               binaryReader.Close();
               this.OnTryCatchErrorOccurred("The config file is corrupted.", ErrorAction.ShowErrorDialog);
               return false;
            }
            binaryReader.ReadString();
            float cVersion = binaryReader.ReadSingle();
            if (cVersion > 1.0f)
            {
               binaryReader.Close();
               this.OnTryCatchErrorOccurred("The config file version is unsupported by this device. Please update the control to the latest version.", ErrorAction.ShowErrorDialog);
               return false;
            }
            // refreshMutex is held while the fields change, so a redraw or the Daq thread never
            // sees a half-loaded state. refreshMutexHeld lets the catch block release it only if
            // it was taken.
            this.refreshMutex.WaitOne();
            refreshMutexHeld = true;

            binaryReader.ReadString();
            colorName = binaryReader.ReadString();
            colorArgb = binaryReader.ReadInt32();
            // A color saved under a known name is rebuilt from that name; otherwise its ARGB value
            // is used.
            if (System.Drawing.Color.FromName(colorName).IsKnownColor)
            {
               this.ForeColor = System.Drawing.Color.FromName(colorName);
            }
            else
            {
               this.ForeColor = System.Drawing.Color.FromArgb(colorArgb);
            }
            colorName = binaryReader.ReadString();
            colorArgb = binaryReader.ReadInt32();
            if (System.Drawing.Color.FromName(colorName).IsKnownColor)
            {
               this.BackColor = System.Drawing.Color.FromName(colorName);
            }
            else
            {
               this.BackColor = System.Drawing.Color.FromArgb(colorArgb);
            }

            this.colorScheme = (ColorScheme)(binaryReader.ReadInt32());
            this.BorderStyle = (System.Windows.Forms.BorderStyle)(binaryReader.ReadInt32());
            this.contrastFactor = binaryReader.ReadSingle();
            this.daqGenerator = (DaqGenerator)(binaryReader.ReadInt32());
            this.hotspotEnabled = binaryReader.ReadBoolean();

            binaryReader.ReadString();

            // The active count is capped at this control's maxChannels. Every stored record is
            // read to keep the stream aligned, but only records below both limits are applied. A
            // file with 20 slots and 4 active channels, loaded into a control with 20 slots, fills
            // channels 0 to 3 and reads past the other 16.
            this.channelGroup.numberOfChannelsCfg = binaryReader.ReadInt32();
            this.channelGroup.maxChannelsCfg = binaryReader.ReadInt32();
            this.channelGroup.numberOfChannels = Math.Min(this.maxChannels, this.channelGroup.numberOfChannelsCfg);
            for (int ch = 0; ch < this.channelGroup.maxChannelsCfg; ch++)
            {
               if (ch < this.maxChannels && ch < this.channelGroup.numberOfChannelsCfg)
               {
                  this.channelGroup.channel[ch].name = binaryReader.ReadString();
                  this.channelGroup.channel[ch].enabled = binaryReader.ReadBoolean();
                  colorName = binaryReader.ReadString();
                  colorArgb = binaryReader.ReadInt32();
                  if (System.Drawing.Color.FromName(colorName).IsKnownColor)
                  {
                     this.channelGroup.channel[ch].color = System.Drawing.Color.FromName(colorName);
                  }
                  else
                  {
                     this.channelGroup.channel[ch].color = System.Drawing.Color.FromArgb(colorArgb);
                  }
                  // Frequency is only capped at 1e7 here; the lower limit is applied by the change
                  // pass at the end. Duty cycle is clamped to 1..100.
                  this.channelGroup.channel[ch].pulse.frequency = Math.Min(1e7f, binaryReader.ReadSingle());
                  this.channelGroup.channel[ch].pulse.dutyCyclePercent = Math.Max(1f, Math.Min(100f, binaryReader.ReadSingle()));
                  this.channelGroup.channel[ch].pulse.initialState = (PulseState)(binaryReader.ReadInt32());
               }
               else
               {
                  binaryReader.ReadString();
                  binaryReader.ReadBoolean();
                  binaryReader.ReadString();
                  binaryReader.ReadInt32();
                  binaryReader.ReadSingle();
                  binaryReader.ReadSingle();
                  binaryReader.ReadInt32();
               }
            }
            binaryReader.ReadString();
            this.daqSettings.filter.AllowAI = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowTI = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowDI = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowCI = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowAO = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowDO = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowCO = binaryReader.ReadBoolean();
            this.daqSettings.filter.AllowHT = binaryReader.ReadBoolean();

            // The fixed-size buffer is always read in full, since SaveConfig writes it that way,
            // and only the first streamLength bytes are converted. A null conversion keeps the
            // current config.
            int streamLength = binaryReader.ReadInt32();
            if (streamLength > 0)
            {
                byte[] tempConfig = binaryReader.ReadBytes(this.daqSettings.configStreamMaxLength);
                MemoryStream cfgStream = new MemoryStream(tempConfig, 0, streamLength);
                object convertedConfig = this.daqSettings.moduleClone.ConvertStreamToConfig(cfgStream);
                if (convertedConfig != null)
                {
                    this.daqSettings.config = convertedConfig;
                }
            }
            // The custom module reads from the position right after the Daq buffer, where
            // SaveConfig let it write.
            if(this.customApplicationConfigModule != null)
            {
               this.customApplicationConfigModule.RecallApplicationConfig(binaryReader);
            }
            streamReader.Close();
            streamReader = null;
            // The mutex is released before the change pass, which reconciles the loaded values
            // with the module and redraws.
            this.refreshMutex.ReleaseMutex();
            refreshMutexHeld = false;
            this.OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pulse);
         }
         catch (Exception ex)
         {
            if (refreshMutexHeld == true)
            {
               this.refreshMutex.ReleaseMutex();
            }
            if (streamReader != null)
            {
               streamReader.Close();
            }
            streamReader = null;
            this.OnTryCatchErrorOccurred("Config Recall Error.\n\nError Message: " + ex.Message, ErrorAction.ShowErrorDialog);
            return false;
         }
         return true;
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void RecallFactoryConfig()
      {
         // Restores the default look and sets every channel slot to enabled, black, 100 Hz, 50
         // percent duty and Low. The Daq filter is reset from the filter given in the constructor.
         // One change pass then clamps these values and syncs them with the module.
         this.refreshMutex.WaitOne();
         this.ForeColor = System.Drawing.Color.Black;
         this.BackColor = System.Drawing.Color.Ivory;
         this.colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Lcd1;
         this.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.contrastFactor = 0.5f;
         this.daqGenerator = RentaZa.TracerDAQ.Instruments.DaqGenerator.Internal;
         this.hotspotEnabled = true;
         for (int i = 0; i < this.maxChannels; i++)
         {
            this.channelGroup.channel[i].enabled = true;
            this.channelGroup.channel[i].color = System.Drawing.Color.Black;
            this.channelGroup.channel[i].pulse.frequency = 1e2f;
            this.channelGroup.channel[i].pulse.dutyCyclePercent = 50f;
            channelGroup.channel[i].pulse.initialState = Instruments.PulseState.Low;
         }
         this.daqSettings.filter.AllowAI = this.daqFilter.allowAI;
         this.daqSettings.filter.AllowTI = this.daqFilter.allowTI;
         this.daqSettings.filter.AllowDI = this.daqFilter.allowDI;
         this.daqSettings.filter.AllowCI = this.daqFilter.allowCI;
         this.daqSettings.filter.AllowAO = this.daqFilter.allowAO;
         this.daqSettings.filter.AllowDO = this.daqFilter.allowDO;
         this.daqSettings.filter.AllowCO = this.daqFilter.allowCO;
         this.daqSettings.filter.AllowHT = this.daqFilter.allowHT;
         this.refreshMutex.ReleaseMutex();
         this.OnPropertyChanged(ChangeNature.ChannelEnable | ChangeNature.Pulse);
      }

      protected void ProcessDaqRunChange(MouseEventArgs e)
      {
         // Requiring Delta 0 limits the run and stop icons to clicks; a wheel step over them does
         // nothing.
         if (e.Delta == 0 && this.activeStatus == Instruments.ActiveStatus.Stopped)
         {
            this.activeStatus = Instruments.ActiveStatus.Started;
            this.OnPropertyChanged(ChangeNature.FullReset);
         }
      }

      protected void ProcessDaqStopChange(MouseEventArgs e)
      {
         if (e.Delta == 0 && this.activeStatus != Instruments.ActiveStatus.Stopped)
         {
            this.activeStatus = Instruments.ActiveStatus.Stopped;
            this.OnPropertyChanged(ChangeNature.Generic);
         }
      }

      protected void ProcessChannelEnableChange(MouseEventArgs e)
      {
         // Toggles enable for the shown channel. The Pulse pass makes OnPropertyChanged push the
         // new state to the module.
         if (e.Delta == 0)
         {
            this.channelGroup.channel[this.channelItemClone].enabled = !this.channelGroup.channel[this.channelItemClone].enabled;
            this.OnPropertyChanged(ChangeNature.Pulse);
         }
      }

      /// <summary>
      /// Steps the shown channel's frequency by Utility.GetIncrement. With a valid config, if the
      /// module's next frequency in the step direction (scanData column 6 going up, column 5 going
      /// down) lies at least one increment away, the frequency jumps to it instead. At 1000 with an
      /// increment of 10, a column 6 value of 1250 gives 1250, while 1005 gives 1010. The change
      /// pass then clamps the result.
      /// </summary>
      protected void ProcessFrequencyUpArrowChange(MouseEventArgs e)
      {
         float increment = 0f;
         float frequency_clone = 0f;
         if (e.Delta >= 0)
         {
               if (this.channelGroup.channel[this.channelItemClone].pulse.frequency < this.daqChannelRanges[this.channelItemClone].upperLimit)
               {
                  frequency_clone = this.channelGroup.channel[this.channelItemClone].pulse.frequency;
                  increment = Utility.GetIncrement(this.channelGroup.channel[this.channelItemClone].pulse.frequency, Direction.Increment);
                  if (this.m_isDaqConfigurationValid == true && (this.scanData[this.channelItemClone, 6] - frequency_clone) >= increment)
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.frequency = this.scanData[this.channelItemClone, 6];
                  }
                  else
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.frequency = frequency_clone + increment;
                  }
                  this.OnPropertyChanged(ChangeNature.Pulse);
                  // Only a click (Delta 0) with the button held starts the auto-repeat timer, so
                  // wheel steps never repeat.
                  if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && this.m_mouseDown == true)
                  {
                     this.mouseDownEventCloner.Start();
                  }
            }
         }
         else
         {
            if (this.channelGroup.channel[this.channelItemClone].pulse.frequency > this.daqChannelRanges[this.channelItemClone].lowerLimit)
            {
               frequency_clone = this.channelGroup.channel[this.channelItemClone].pulse.frequency;
               increment = Utility.GetIncrement(this.channelGroup.channel[this.channelItemClone].pulse.frequency, Direction.Decrement);
               if (this.m_isDaqConfigurationValid == true && ((frequency_clone - this.scanData[this.channelItemClone, 5]) >= increment))
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = this.scanData[this.channelItemClone, 5];
               }
               else
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = frequency_clone - increment;
               }
               this.OnPropertyChanged(ChangeNature.Pulse);
            }
         }
      }

      /// <summary>
      /// Mirror of the up-arrow handler for the down arrow. A click takes the decrement path, which
      /// is also where this handler starts the auto-repeat timer.
      /// </summary>
      protected void ProcessFrequencyDownArrowChange(MouseEventArgs e)
      {
         float increment = 0f;
         float frequency_clone = 0f;
         if (e.Delta > 0)
         {
            if (this.channelGroup.channel[this.channelItemClone].pulse.frequency < this.daqChannelRanges[this.channelItemClone].upperLimit)
            {
               frequency_clone = this.channelGroup.channel[this.channelItemClone].pulse.frequency;
               increment = Utility.GetIncrement(this.channelGroup.channel[this.channelItemClone].pulse.frequency, Direction.Increment);
               if (this.m_isDaqConfigurationValid == true && (this.scanData[this.channelItemClone, 6] - frequency_clone) >= increment)
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = this.scanData[this.channelItemClone, 6];
               }
               else
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = frequency_clone + increment;
               }
               this.OnPropertyChanged(ChangeNature.Pulse);
            }
         }
         else
         {
            if (this.channelGroup.channel[this.channelItemClone].pulse.frequency > this.daqChannelRanges[this.channelItemClone].lowerLimit)
            {
               frequency_clone = this.channelGroup.channel[this.channelItemClone].pulse.frequency;
               increment = Utility.GetIncrement(this.channelGroup.channel[this.channelItemClone].pulse.frequency, Direction.Decrement);
               if (this.m_isDaqConfigurationValid == true && ((frequency_clone - this.scanData[this.channelItemClone, 5]) >= increment))
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = this.scanData[this.channelItemClone, 5];
               }
               else
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.frequency = frequency_clone - increment;
               }
               this.OnPropertyChanged(ChangeNature.Pulse);
               if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && this.m_mouseDown == true)
               {
                  this.mouseDownEventCloner.Start();
               }
            }
         }
      }

      /// <summary>
      /// Steps the duty cycle by dutyCycleMinAdjustment when that exceeds 1, and by 1 otherwise,
      /// but only while below the maximum or above the minimum; with an adjustment of 5, 50 becomes
      /// 55. With a valid config, the change pass then replaces the value with what the module
      /// returns.
      /// </summary>
      protected void ProcessDutyCycleUpArrowChange(MouseEventArgs e)
      {
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if (e.Delta >= 0)
            {
               if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent < this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
               {
                  if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment > 1f)
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent += this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment;
                  }
                  else
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent++;
                  }
                  this.OnPropertyChanged(ChangeNature.Pulse);
                  if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && this.m_mouseDown == true)
                  {
                     this.mouseDownEventCloner.Start();
                  }
               }
            }
            else
            {
               if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent > this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
               {
                  if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment > 1f)
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent -= this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment;
                  }
                  else
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent--;
                  }
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
         }
      }

      /// <summary>
      /// Mirror of the up-arrow handler. Here a click decrements and starts the auto-repeat timer.
      /// </summary>
      protected void ProcessDutyCycleDownArrowChange(MouseEventArgs e)
      {
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if (e.Delta > 0)
            {
               if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent < this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
               {
                  if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment > 1f)
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent += this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment;
                  }
                  else
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent++;
                  }
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
            else
            {
               if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent > this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
               {
                  if (this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment > 1f)
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent -= this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinAdjustment;
                  }
                  else
                  {
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent--;
                  }
                  this.OnPropertyChanged(ChangeNature.Pulse);
                  if (e.Delta == 0 && this.mouseDownEventCloner.Enabled == false && this.m_mouseDown == true)
                  {
                     this.mouseDownEventCloner.Start();
                  }
               }
            }
         }
      }

      /// <summary>
      /// Moves the initial state one step within 0..1 and runs a Pulse pass. Discrete ranges ignore
      /// the input.
      /// </summary>
      protected void ProcessInitialStateUpArrowChange(MouseEventArgs e)
      {
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if (e.Delta >= 0)
            {
               if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState < 1)
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.initialState += 1;
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
            else
            {
               if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState > 0)
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.initialState -= 1;
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
         }
      }

      protected void ProcessInitialStateDownArrowChange(MouseEventArgs e)
      {
         if (this.daqChannelRanges[this.channelItemClone].IsDiscrete == false)
         {
            if (e.Delta > 0)
            {
               if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState < 1)
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.initialState += 1;
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
            else
            {
               if ((int)this.channelGroup.channel[this.channelItemClone].pulse.initialState > 0)
               {
                  this.channelGroup.channel[this.channelItemClone].pulse.initialState -= 1;
                  this.OnPropertyChanged(ChangeNature.Pulse);
               }
            }
         }
      }

      /// <summary>
      /// Placeholder set as the value-edit handler on every move, so OnDisplayMouseDown always has
      /// a target even when no edit rectangle is under the pointer.
      /// </summary>
      protected void ProcessValueEditDefault()
      {
      }

      /// <summary>
      /// Opens the editor over the frequency field. Tag records which value is being edited, for
      /// valueEditor_LostFocus, and the font is half the field's pixel height, given in points. The
      /// text uses the current culture, as does the parse on commit.
      /// </summary>
      protected void ProcessFrequencyEdit()
      {
         this.valueEditor.Tag = "Frequency";
         this.valueEditor.Width = this.channelGroup.channel[this.channelItemClone].pulse.frequencyEditRect.Width;
         this.valueEditor.Location = this.channelGroup.channel[this.channelItemClone].pulse.frequencyEditRect.Location;
         this.valueEditor.Font = new System.Drawing.Font("Lucida Console", 0.5f * this.channelGroup.channel[this.channelItemClone].pulse.frequencyEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
         this.valueEditor.Text = this.channelGroup.channel[this.channelItemClone].pulse.frequency.ToString();
         this.valueEditor.Enabled = true;
         this.valueEditor.Visible = true;
         this.valueEditor.Focus();
      }

      /// <summary>
      /// Same as ProcessFrequencyEdit, but for the duty-cycle field, with the value shown in
      /// percent.
      /// </summary>
      protected void ProcessDutyCylceEdit()
      {
         this.valueEditor.Tag = "DutyCycle";
         this.valueEditor.Width = this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleEditRect.Width;
         this.valueEditor.Location = this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleEditRect.Location;
         this.valueEditor.Font = new System.Drawing.Font("Lucida Console", 0.5f * this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
         this.valueEditor.Text = this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent.ToString();
         this.valueEditor.Enabled = true;
         this.valueEditor.Visible = true;
         this.valueEditor.Focus();
      }

      #region --- message processing ---------------------

      /// <summary>
      /// F5 starts the output when Shift is not held and the output is not Started; Shift+F5 stops
      /// it when it is not Stopped. Both go through the click handlers with a synthesized Delta of
      /// 0, so their guards pass.
      /// </summary>
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected bool ProcessF5KeyDown()
      {
         if (this.isShiftKeyPressed == true && this.activeStatus != Instruments.ActiveStatus.Stopped)
         {
            MouseEventArgs eStop = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, this.displayRectangles.daqStop.X, this.displayRectangles.daqStop.Y, 0);
            this.ProcessDaqStopChange(eStop);
            return (true);
         }
         else if (this.isShiftKeyPressed == false && this.activeStatus != Instruments.ActiveStatus.Started)
         {
            MouseEventArgs eRun = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, this.displayRectangles.daqRun.X, this.displayRectangles.daqRun.Y, 0);
            this.ProcessDaqRunChange(eRun);
            return (true);
         }
         else
         {
            return (false);
         }
      }

      /// <summary>
      /// Returns true when it acted on the key, so ProcessKeyMessage can report the message as
      /// consumed.
      /// </summary>
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected bool ProcessBreakKeyDown()
      {
         // Break stops only while the output runs (Started).
         if (this.isShiftKeyPressed == false && this.activeStatus == ActiveStatus.Started)
         {
            MouseEventArgs eStop = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, this.displayRectangles.daqStop.X, this.displayRectangles.daqStop.Y, 0);
            this.ProcessDaqStopChange(eStop);
            return (true);
         }
         else
         {
            return (false);
         }
      }

      /// <summary>
      /// Shift selects the Course increment level until it is released. Both Shift handlers report
      /// the key as handled.
      /// </summary>
      protected bool ProcessShiftKeyDown()
      {
         this.isShiftKeyPressed = true;
         this.propertyIncrementLevel = PropertyIncrement.Course;
         return (true);
      }

      protected bool ProcessShiftKeyUp()
      {
         this.isShiftKeyPressed = false;
         this.propertyIncrementLevel = PropertyIncrement.Normal;
         return (true);
      }

      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      public override bool ProcessKeyMessage(ref Message m)
      {
         // Handles raw key messages: Shift, F5 and Pause on key down, and Shift on key up. The
         // return value tells the caller whether the message was consumed. Any other key-down
         // clears isCtrlKeyPressed and returns false.
         bool eventProcessed = false;
         int keyEvent;
         if (m.Msg == WM_KEYDOWN)
         {
            keyEvent = m.WParam.ToInt32();
            switch (keyEvent)
            {
               case (int)Keys.ShiftKey:
                  eventProcessed = this.ProcessShiftKeyDown();
                  break;
               case (int)Keys.F5:
                  eventProcessed = this.ProcessF5KeyDown();
                  break;
               case (int)Keys.Pause:
                  if (this.isShiftKeyPressed == false)
                  {
                     eventProcessed = this.ProcessBreakKeyDown();
                  }
                  break;
               default:
                  this.isCtrlKeyPressed = false;
                  break;
            }
         }
         else if (m.Msg == WM_KEYUP)
         {
            keyEvent = m.WParam.ToInt32();
            switch (keyEvent)
            {
               case (int)Keys.ShiftKey:
                  eventProcessed = this.ProcessShiftKeyUp();
                  break;
            }
         }
         return (eventProcessed);
      }
      #endregion

      protected void valueEditor_ValueChanged(object sender, EventArgs e)
      {
      }

      protected void valueEditor_LostFocus(object sender, EventArgs e)
      {
         // Commits the editor text for the field named by Tag, then hides the editor. A parse
         // failure is caught and ignored, leaving the value unchanged. A frequency is clamped by
         // the change pass, after which a valid config also sets the duty cycle from the module's
         // read-back. A duty cycle is clamped to the current limits only without a valid config;
         // with one, the change pass replaces it with the module's value.
         string valueEditorTag = this.valueEditor.Tag.ToString();
         string valueEditorText = this.valueEditor.Text.Trim();
         try
         {
            switch (valueEditorTag)
            {
               case "Frequency":
                  {
                     // Convert.ToSingle parses with the current culture, matching how
                     // ProcessFrequencyEdit formatted the value.
                     float value = Convert.ToSingle(valueEditorText);
                     this.channelGroup.channel[this.channelItemClone].pulse.frequency = value;
                     this.OnPropertyChanged(ChangeNature.Pulse);
                     if (this.m_isDaqConfigurationValid == true)
                     {
                        this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent = 100f * this.scanData[this.channelItemClone, 2];
                     }
                     break;
                  }
               case "DutyCycle":
                  {
                     float value = Convert.ToSingle(valueEditorText);
                     if (this.m_isDaqConfigurationValid == false)
                     {
                        if (value < this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue)
                           value = this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMinValue;
                        else if (value > this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue)
                           value = this.channelGroup.channel[this.channelItemClone].pulse.dutyCycleMaxValue;
                     }
                     this.channelGroup.channel[this.channelItemClone].pulse.dutyCyclePercent = value;
                     this.OnPropertyChanged(ChangeNature.Pulse);
                     break;
                  }
            }
         }
         catch (Exception)
         {
         }
         this.valueEditor.Visible = false;
         this.valueEditor.Enabled = false;
      }

      /// <summary>
      /// Enter moves focus to the panel, which raises LostFocus and commits the value; any other
      /// key is left to the text box.
      /// </summary>
      protected void valueEditor_KeyPress(object sender, KeyPressEventArgs e)
      {
         if (e.KeyChar == '\r')
         {
            this.displayPanel.Focus();
         }
      }
      #endregion --- Protected Methods ----------------------------------------
   }
}
