/*
 * Sets up and shuts down a strip-chart instrument control: a Graph subclass built from Windows
 * Forms controls that draws with Direct3D. The constructor fixes the chart's limits and defaults,
 * then runs InitializeComponent to build the memo, lane-scale, timer and zoom-menu controls. It
 * then wires their handlers and creates the timebase, export engine, lane, channel, alarm and
 * marker groups, and a primary and an auxiliary DaqSettings, all reporting through the shared
 * OnPropertyChanged and OnErrorOccurred handlers. GlobalStop, which Dispose calls, stops the
 * timers, takes the acquisition, playback and refresh mutexes in that order, stops acquisition,
 * frees the Direct3D device and clears alarm outputs, then releases the mutexes in reverse. The
 * remaining members hand out copies of snapshot and alarm data, report capacity limits and declare
 * the chart's change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
namespace RentaZa.TracerDAQ.Instruments {
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[ToolboxBitmap(typeof(StripChart))]
	public partial class StripChart : Graph, IOwner {

		/// <summary>
		/// Sets maxChannels in the constructor, which in turn sizes both running-total arrays and
		/// is what GetMaxItems reports for the primary module.
		/// </summary>
		const   int							maxChannelsConst=48;
		const   int							defaultUserAlarms=0;
		const float							playerScaleFactor=0.65f;
		/// <summary>
		/// Limit for restartOnOverrunCount, which starts at 0 and is set to 0 again in the
		/// constructor.
		/// </summary>
		const   int							restartOnOverrunCountMax=5;

		/// <summary>
		/// Messages for three acquisition failures; each text ends by announcing a restart attempt.
		/// </summary>
		const string						dataOverrun="Data Overrun - Attempting to restart";
		const string						remoteCommError="Lost communication with remote device - Attempting to restart";
		const string						remoteTimeOut="The device reported a timeout - Attempting to restart";

		string								chunkMarks="marks";
		string								chunkAlarm="alarm";
		string								chunkLanes="lanes";
		string								chunkMemos="memos";
		string								chunkData="data";

		bool								configChanged=true;
		int									defaultUserLanes=4;
		List<Memo>						    memoList=new List<Memo>();
		/// <summary>
		/// Both start at -1, a value that no list index or count can take.
		/// </summary>
		int									memoScanCount=-1;
		int									memoSelectedIndex=-1;
		bool								displayMemos;
		bool								trigConditionMet;
		int									trigMetAtIndex;
		Origin								triggerOrigin;
		int									triggerIncrement;
		int									breakDataLength;
		int									scanCountOut;
		/// <summary>
		/// Settings with a Clone twin start equal to it here, as do the timebase scale, lane bounds
		/// and channel destinations in the constructor.
		/// </summary>
		int									triggerCount=1;
		int									triggerCountClone=1;
		List<int>                            breakList=new List<int>();
		Selection							laneSelectionScale=Selection.None;
		Selection							laneSelectionClone=Selection.None;
		ActiveStatus						playbackStatus=ActiveStatus.Stopped;
		string								historyPath="";
		string								historyPathClone="";
		/// <summary>
		/// Every timestamp starts at DateTime.MinValue except triggerTime and timeoutStartTime,
		/// which take the moment the chart is constructed.
		/// </summary>
		DateTime							firstDaqTime=DateTime.MinValue;
		DateTime							startDaqTime=DateTime.MinValue;
		DateTime							lastStartDaqTime=DateTime.MinValue;
		DateTime							proxiDaqTime=DateTime.MinValue;
		DateTime							blockDaqTime=DateTime.MinValue;
		DateTime							startLogTime=DateTime.MinValue;
		DateTime							triggerTime=DateTime.Now;
		Material							material=new Material();
		protected VertexBuffer				yPointListGrid=null;
		Microsoft.DirectX.Matrix			verticalTextWorld=Microsoft.DirectX.Matrix.Identity;
		DateTime							timeoutStartTime=DateTime.Now;
		protected VertexBuffer				daqPauseHotspot=null;
		protected Rectangle					daqPauseHotspotRect=new Rectangle();
		VertexBuffer						playerModeHotspot=null;
		VertexBuffer						playerRunHotspot=null;
		VertexBuffer						playerPauseHotspot=null;
		VertexBuffer						playerStopHotspot=null;
		VertexBuffer						playerBorder=null;
		VertexBuffer						playerProgress=null;
		VertexBuffer						playerCursor=null;
		int									playerCursorCount=0;
		MenuRectangles						menuRectangles;
		AnnotationRectangles				annotationRectangles;
		DisplayRectangles					displayRectangles;
		bool								writeLogHeader=true;
		CountStyle								countStyle;
		bool								loggerEnabled=false;
		bool								dataWasLoggedToDisk=false;
		bool								unsavedData=false;
		float								scanTimeSpan=100;
		float								scanTimeSpanClone=100;
		float								maxScanTimeSpan=86400000;
		bool								updateChannelsDisplay=true;
		bool								updateMainDisplay=true;
		bool								updateLanesDisplay=true;
		bool								updateMarkersDisplay=true;
		bool								updateLassoDisplay=true;
		/// <summary>
		/// 10e+6f is ten million (1e7), not one million.
		/// </summary>
		float								criticalScanRate=10e+6f;
		int									samplesProcessedSinceLastStart=0;
		PlaybackRate						playbackRate;
		int									playbackStepSize=1;
		bool								playbackMode=false;
		Thread								playbackThread=null;
		bool								historyEditable=false;
		long								currentDaqCount=0;
		long								daqCountSinceLastStart=0;
		int									startLogCount=0;
		Microsoft.DirectX.Direct3D.Font		smallFont=null;
		LaneGroup							laneGroup=null;
		AlarmGroup							alarmGroup=null;
		float								scanTimeout=0;
		int									scanTimeoutIntervalCount=0;
		int									restartOnOverrunCount=0;
		bool								reduceScanRate=false;
		DaqModuleStatus						auxModuleStatus=new DaqModuleStatus();
		/// <summary>
		/// A Mutex belongs to the thread that acquires it, so GlobalStop releases this one on the
		/// same thread that took it.
		/// </summary>
		Mutex								playbackModuleMutex=new Mutex();
		Mutex								historyMutex=new Mutex();
		bool								disablePlaybackOnExit=false;
		int									maxBufferDataLength=0;
		internal Stack<ZoomInfo>			zoomStack=new Stack<ZoomInfo>();
		internal bool						timeoutOccurred=false;
		private ProcessAnnotationHotspotDelegate processAnnotationHotspotDelegate=null;
		private AsyncLogDataDelegate		AsyncLogData=null;
		private AsyncCallback				AsyncLogDataCallback=null;
		private long						numberOfDataBlocksToSave=0;
		private long						dataBlocksSavingCount=0;
		/// <summary>
		/// Static, so one count is shared by every StripChart in the process; LogDataCallback
		/// increments it.
		/// </summary>
		private static long					dataBlocksSavedCount=0;
		private DaqSettings					auxSettings=null;
		private float[]						scanData=null;
		private AlarmState[]				alarmData=null;
		private bool						readyForAlarmData=false;
		private float[]						alarmDaqData=null;
		private ITrigModule					customTrigModule=null;
		private ITrigModule					customTrigModuleClone=null;
		private IApplicationConfigModule	customApplicationConfigModule=null;
		private bool						customTrigConditionMet=false;
		private int							timeIntervalTriggerIndex=0;
		private CustomTriggerDisplayMode	customTriggerDisplayMode;
		private object						customTriggerDisplayObject=null;
		private float						m_mean=0.0f;
		private float						m_maximum=0.0f;
		private float						m_minimum=0.0f;
		private int							m_meanCount=0;
		private bool						m_openThermocoupleDetected=false;
		private bool						m_logError=false;
		/// <summary>
		/// One slot per channel, sized to maxChannels (48) in the constructor.
		/// </summary>
		private double[]					m_RunningTotal=null;
		private double[]					m_RunningSampleCount=null;
		private DateTime					externalDataStartTime;
		private string						m_previousErrorMessage=null;
		/// <summary>
		/// volatile, so each read sees the latest write made by any thread.
		/// </summary>
		private volatile bool readyForErrorAndPauseMemos=false; 

		private DaqFilter auxFilter;

		/// <summary>
		/// Sets the inherited limits and defaults first, then builds the controls and sub-objects;
		/// the lane group must exist before the channel group, whose destinations are clamped
		/// against it.
		/// </summary>
		public StripChart() {
			configExtension=".scc";
			configType="VISCH";
			daqFilter=new DaqFilter(true, true, true, true, false, false, false, true);
			maxAlarms=64;
			maxChannels=maxChannelsConst;
			maxLanes=8;
			maxMarkers=2;
			m_DxTFont=0.04f;
			m_DxMFont=0.05f;
			m_DxSFont=0.03f;
			m_DyTFont=0.075f;
			m_DyMFont=0.1f;
			m_DySFont=0.0625f;
			vertsDataLength=0;
			defaultUserChannels=4;
			scanRate=1000f;
			maxCountPerScreen=2048;
			restartOnOverrunCount=0;
			dataBufferLength=100000;
			historyExtension=".sch";
			snapshotName="StripChart";

			// Must run before the subscriptions below, because it creates laneScaleEdit, the
			// timers and the memo controls, which are null until then.
			InitializeComponent();

			channelNameEdit.LostFocus+=new EventHandler(OnChannelNameLostFocus);
			channelNameEdit.TextChanged+=new EventHandler(OnChannelNameChanged);
			// InitializeComponent also attaches displayPanel_SizeChanged to this event, so both
			// handlers run on every resize.
			displayPanel.SizeChanged+=new EventHandler(OnDisplaySizeChanged);
			displayPanel.MouseUp+=new MouseEventHandler(OnDisplayMouseUp);
			displayPanel.Paint+=new PaintEventHandler(OnDisplayPaint);
			displayPanel.MouseEnter+=new EventHandler(OnDisplayMouseEnter);
			displayPanel.MouseMove+=new MouseEventHandler(OnDisplayMouseMove);
			displayPanel.MouseWheel+=new MouseEventHandler(OnDisplayMouseWheel);
			displayPanel.MouseDown+=new MouseEventHandler(OnDisplayMouseDown);
			laneScaleEdit.LostFocus+=new EventHandler(OnLaneScaleEditLostFocus);
			startTimer.Tick+=new EventHandler(OnStartTimerTick);
			pendingTimer.Tick+=new EventHandler(OnPendingTimerTick);
			timeoutTimer.Tick+=new EventHandler(OnTimeoutTimerTick);
			memoListView.Click+=new EventHandler(OnMemoListViewClick);
			memoListView.KeyUp+=new KeyEventHandler(OnMemoListView_KeyUp);
			memoListView.MouseDown+=new MouseEventHandler(OnMemoListViewMouseDown);
			memoListView.MouseEnter+=new EventHandler(OnMemoListViewMouseEnter);
			memoLabelEdit.TextChanged+=new EventHandler(OnMemoLabelEditTextChanged);

			timebase=new Timebase(this);
			timebase.scale=TimebaseScale.To1sPerDiv;
			timebase.scaleClone=timebase.scale;
			// This handler pair is shared by every sub-object created below, so one place sees all
			// their changes and errors.
			timebase.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			timebase.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);

			exportEngine=new ExportEngine(this);
			exportEngine.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			exportEngine.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);

			laneGroup=new LaneGroup(defaultUserLanes, this);
			laneGroup.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			laneGroup.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);
			// Spread the lanes evenly over the display, the outer lanes reaching its edges.
			for(int laneIndex=0; laneIndex<maxLanes; laneIndex++) {
				// The lane count is read from the clone, and indexes at or past it are skipped, so
				// with zero lanes nothing divides by the count.
				int lanes=laneGroup.numberOfLanesClone;
				if(laneIndex>=lanes) continue;
				// With 4 lanes the half height is 0.225 and lane 1's median is (2*3-1)/4-1 = 0.25,
				// giving bounds 0.475 and 0.025 and a 0.05 gap between neighbours.
				float halfHeight=1f/lanes-0.025f;
				laneGroup.lane[laneIndex].medianPosition=(2f*(lanes-laneIndex)-1f)/lanes-1f;
				laneGroup.lane[laneIndex].upperPosition=laneGroup.lane[laneIndex].medianPosition+halfHeight;
				laneGroup.lane[laneIndex].upperPositionClone=laneGroup.lane[laneIndex].upperPosition;
				laneGroup.lane[laneIndex].lowerPosition=laneGroup.lane[laneIndex].medianPosition-halfHeight;
				laneGroup.lane[laneIndex].lowerPositionClone=laneGroup.lane[laneIndex].lowerPosition;
				// The first lane is stretched to the top edge and the last to the bottom,
				// recentring the median: with 4 lanes lane 0 becomes 1 to 0.525, median 0.7625.
				// With one lane both branches run, leaving upper 1, lower -1, median 0.
				if(laneIndex==0) {
					laneGroup.lane[laneIndex].upperPosition=1f;
					laneGroup.lane[laneIndex].upperPositionClone=1f;
					laneGroup.lane[laneIndex].medianPosition=(laneGroup.lane[laneIndex].upperPosition+laneGroup.lane[laneIndex].lowerPosition)/2f;
				}
				if(laneIndex==lanes-1) {
					laneGroup.lane[laneIndex].lowerPosition=-1f;
					laneGroup.lane[laneIndex].lowerPositionClone=-1f;
					laneGroup.lane[laneIndex].medianPosition=(laneGroup.lane[laneIndex].upperPosition+laneGroup.lane[laneIndex].lowerPosition)/2f;
				}
			}
			laneScaleEdit.BorderStyle=BorderStyle.FixedSingle;

			// Built after the lane group because the loop below reads
			// laneGroup.numberOfLanesClone.
			channelGroup=new ChannelGroup(defaultUserChannels, this);
			channelGroup.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			channelGroup.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);
			// Channels pointing past the last lane are moved onto it.
			for(int channelIndex=0; channelIndex<maxChannels; channelIndex++) {
				if(channelIndex>=channelGroup.numberOfChannelsClone) continue;
				// The cast treats Destination values as lane indexes: with 4 lanes a channel whose
				// destination casts to 6 gets destinationClone 3, while destination itself keeps
				// its value.
				if((int)channelGroup.channel[channelIndex].destination>=laneGroup.numberOfLanesClone)
					channelGroup.channel[channelIndex].destinationClone=(Destination)(laneGroup.numberOfLanesClone-1);
				else
					channelGroup.channel[channelIndex].destinationClone=channelGroup.channel[channelIndex].destination;
			}

			alarmGroup=new AlarmGroup(defaultUserAlarms, this);
			alarmGroup.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			alarmGroup.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);

			markerGroup=new MarkerGroup(this);
			markerGroup.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			markerGroup.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);
			for(int markerIndex=0; markerIndex<maxMarkers; markerIndex++) {
				// Places markers at equal spacing: with maxMarkers 2 they sit at -0.5 and 0.5.
				markerGroup.marker[markerIndex].position=(2f*markerIndex+1f)/maxMarkers-1f;
			}

			daqSettings=new DaqSettings(this, ModuleType.Primary, daqFilter);
			daqSettings.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			daqSettings.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);

			// The auxiliary module gets its own filter and ModuleType; GlobalStop clears alarm
			// outputs through this settings object's moduleClone.
			auxFilter=new DaqFilter(false, false, false, false, true, true, false, false);
			auxSettings=new DaqSettings(this, ModuleType.Auxiliary, auxFilter);
			auxSettings.PropertyChanged+=new PropertyChangedDelegate(OnPropertyChanged);
			auxSettings.ErrorOccurred+=new InternalErrorDelegate(OnErrorOccurred);

			// ApplicationExit is process-wide; its handler only raises globalStop.
			Application.ApplicationExit+=new EventHandler(OnApplicationExit);

			menuRectangles=new MenuRectangles();
			annotationRectangles=new AnnotationRectangles();
			displayRectangles=new DisplayRectangles();

			// The Professional edition shows memos and allows a 1,000,000 buffer length; any other
			// edition hides them and allows 32,000.
			if(Instrument.m_edition==Edition.Professional) {
				displayMemos=true;
				maxBufferDataLength=1000000;
			}
			else {
				displayMemos=false;
				maxBufferDataLength=32000;
			}

			m_RunningTotal=new double[maxChannels];
			m_RunningSampleCount=new double[maxChannels];

			// Both delegates are created once here and reused for every asynchronous log call.
			AsyncLogData=new AsyncLogDataDelegate(LogData);
			AsyncLogDataCallback=new AsyncCallback(LogDataCallback);
		}

		/// <summary>
		/// Casts AsyncState back to the delegate, so the state passed with the call must be that
		/// AsyncLogDataDelegate. EndInvoke finishes the call and rethrows any exception from
		/// LogData, in which case the count is not incremented.
		/// </summary>
		private static void LogDataCallback(IAsyncResult result) {
			AsyncLogDataDelegate logDelegate=(AsyncLogDataDelegate)result.AsyncState;
			logDelegate.EndInvoke(result);
			dataBlocksSavedCount++;
		}

		/// <summary>
		/// Sets the flag only; it takes no mutex and leaves the timers and the device alone.
		/// </summary>
		private void OnApplicationExit(object sender, EventArgs e) {
			globalStop=true;
		}

		/// <summary>
		/// GlobalStop runs before the component container is disposed, so timers and the device are
		/// stopped while the controls still exist.
		/// </summary>
		protected override void Dispose(bool disposing) {
			GlobalStop();
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region COMPONENT DESIGNER INITIALIZATION

		private System.ComponentModel.IContainer components;
		private TextBox laneScaleEdit;
		private TextBox memoCommentEdit;
		private TextBox memoLabelEdit;
		private ListView memoListView;
		private ColumnHeader IconColumn;
		private ColumnHeader IndexColumn;
		private ColumnHeader LabelColumn;
		private ColumnHeader CommentsColumn;
		private ImageList memoImageList;
		private System.Windows.Forms.Timer startTimer;
		private System.Windows.Forms.Timer pendingTimer;
		private System.Windows.Forms.Timer timeoutTimer;
		private ContextMenuStrip stripChartContextMenu;
		private ToolStripMenuItem zoomOutToolStripMenuItem;
		private ToolStripMenuItem zoomNormalToolStripMenuItem;
		private System.Windows.Forms.Timer customTriggerTimer;

		/// <summary>
		/// Builds the memo list and its two editors, the lane-scale editor and the zoom context
		/// menu, all initially hidden. It sets the pending timer to 250 ms and the custom trigger
		/// timer to 1 s. Components created with this.components are disposed through it in
		/// Dispose.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripChart));
			this.stripChartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.memoCommentEdit = new System.Windows.Forms.TextBox();
			this.memoListView = new System.Windows.Forms.ListView();
			this.IconColumn = new System.Windows.Forms.ColumnHeader();
			this.LabelColumn = new System.Windows.Forms.ColumnHeader();
			this.IndexColumn = new System.Windows.Forms.ColumnHeader();
			this.CommentsColumn = new System.Windows.Forms.ColumnHeader();
			this.memoImageList = new System.Windows.Forms.ImageList(this.components);
			this.memoLabelEdit = new System.Windows.Forms.TextBox();
			this.laneScaleEdit = new System.Windows.Forms.TextBox();
			this.startTimer = new System.Windows.Forms.Timer(this.components);
			this.pendingTimer = new System.Windows.Forms.Timer(this.components);
			this.timeoutTimer = new System.Windows.Forms.Timer(this.components);
			this.customTriggerTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
			this.displayPanel.SuspendLayout();
			this.stripChartContextMenu.SuspendLayout();
			this.SuspendLayout();
			//
			// channelNameEdit
			//
			this.channelNameEdit.BackColor = System.Drawing.Color.White;
			this.channelNameEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.channelNameEdit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.channelNameEdit.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.channelNameEdit.ForeColor = System.Drawing.Color.Black;
			this.channelNameEdit.Location = new System.Drawing.Point(16, 16);
			this.channelNameEdit.MaxLength = 10;
			this.channelNameEdit.Size = new System.Drawing.Size(88, 18);
			this.channelNameEdit.TabIndex = 8;
			this.channelNameEdit.Visible = false;
			//
			// mouseDownEventCloner
			//
			this.mouseDownEventCloner.Enabled = false;
			//
			// displayPanel
			//
			this.displayPanel.ContextMenuStrip = this.stripChartContextMenu;
			this.displayPanel.Controls.Add(this.memoCommentEdit);
			this.displayPanel.Controls.Add(this.memoListView);
			this.displayPanel.Controls.Add(this.memoLabelEdit);
			this.displayPanel.Controls.Add(this.laneScaleEdit);
			this.displayPanel.Controls.Add(this.channelNameEdit);
			this.displayPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.displayPanel.Size = new System.Drawing.Size(500, 375);
			this.displayPanel.TabIndex = 1;
			this.displayPanel.SizeChanged += new System.EventHandler(this.displayPanel_SizeChanged);
			this.displayPanel.Controls.SetChildIndex(this.channelNameEdit, 0);
			this.displayPanel.Controls.SetChildIndex(this.laneScaleEdit, 0);
			this.displayPanel.Controls.SetChildIndex(this.memoLabelEdit, 0);
			this.displayPanel.Controls.SetChildIndex(this.memoListView, 0);
			this.displayPanel.Controls.SetChildIndex(this.memoCommentEdit, 0);
			//
			// stripChartContextMenu
			//
			this.stripChartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.zoomOutToolStripMenuItem,this.zoomNormalToolStripMenuItem});
			this.stripChartContextMenu.Name = "stripChartContextMenu";
			this.stripChartContextMenu.Size = new System.Drawing.Size(148, 48);
			this.stripChartContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.stripChartContextMenu_Opening);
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
			// memoCommentEdit
			//
			this.memoCommentEdit.BackColor = System.Drawing.Color.White;
			this.memoCommentEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.memoCommentEdit.ForeColor = System.Drawing.Color.Black;
			this.memoCommentEdit.Location = new System.Drawing.Point(272, 208);
			this.memoCommentEdit.MaxLength = 256;
			this.memoCommentEdit.Multiline = true;
			this.memoCommentEdit.Name = "memoCommentEdit";
			this.memoCommentEdit.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.memoCommentEdit.Size = new System.Drawing.Size(144, 112);
			this.memoCommentEdit.TabIndex = 7;
			this.memoCommentEdit.Visible = false;
			//
			// memoListView
			//
			this.memoListView.BackColor = System.Drawing.Color.White;
			this.memoListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.memoListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.IconColumn,this.LabelColumn,this.IndexColumn,this.CommentsColumn});
			this.memoListView.ForeColor = System.Drawing.Color.Black;
			this.memoListView.FullRowSelect = true;
			this.memoListView.GridLines = true;
			this.memoListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.memoListView.HideSelection = false;
			this.memoListView.Location = new System.Drawing.Point(120, 176);
			this.memoListView.MultiSelect = false;
			this.memoListView.Name = "memoListView";
			this.memoListView.Size = new System.Drawing.Size(136, 144);
			this.memoListView.SmallImageList = this.memoImageList;
			this.memoListView.TabIndex = 6;
			this.memoListView.UseCompatibleStateImageBehavior = false;
			this.memoListView.View = System.Windows.Forms.View.Details;
			this.memoListView.Visible = false;
			//
			// IconColumn
			//
			this.IconColumn.Text = "";
			//
			// LabelColumn
			//
			this.LabelColumn.Text = "Label";
			//
			// IndexColumn
			//
			this.IndexColumn.Text = "Date/Time";
			this.IndexColumn.Width = 100;
			//
			// CommentsColumn
			//
			this.CommentsColumn.Text = "Notes";
			//
			// memoImageList
			//
			this.memoImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("memoImageList.ImageStream")));
			this.memoImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.memoImageList.Images.SetKeyName(0, "");
			this.memoImageList.Images.SetKeyName(1, "");
			//
			// memoLabelEdit
			//
			this.memoLabelEdit.BackColor = System.Drawing.Color.White;
			this.memoLabelEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.memoLabelEdit.ForeColor = System.Drawing.Color.Black;
			this.memoLabelEdit.Location = new System.Drawing.Point(272, 176);
			this.memoLabelEdit.MaxLength = 64;
			this.memoLabelEdit.Name = "memoLabelEdit";
			this.memoLabelEdit.Size = new System.Drawing.Size(144, 20);
			this.memoLabelEdit.TabIndex = 2;
			this.memoLabelEdit.Visible = false;
			//
			// laneScaleEdit
			//
			this.laneScaleEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.laneScaleEdit.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.laneScaleEdit.Location = new System.Drawing.Point(16, 48);
			this.laneScaleEdit.MaxLength = 6;
			this.laneScaleEdit.Name = "laneScaleEdit";
			this.laneScaleEdit.Size = new System.Drawing.Size(52, 11);
			this.laneScaleEdit.TabIndex = 1;
			this.laneScaleEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.laneScaleEdit.Visible = false;
			this.laneScaleEdit.WordWrap = false;
			this.laneScaleEdit.KeyPress += new KeyPressEventHandler(this.laneScaleEdit_KeyPress);
			//
			// pendingTimer
			//
			this.pendingTimer.Interval = 250;
			//
			// customTriggerTimer
			//
			this.customTriggerTimer.Interval = 1000;
			this.customTriggerTimer.Tick += new EventHandler(this.customTriggerTimer_Tick);
			//
			// StripChart
			//
			this.BackColor = System.Drawing.Color.Ivory;
			this.Controls.Add(this.displayPanel);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "StripChart";
			this.Size = new System.Drawing.Size(500, 375);
			this.Controls.SetChildIndex(this.displayPanel, 0);
			((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
			this.displayPanel.ResumeLayout(false);
			this.displayPanel.PerformLayout();
			this.stripChartContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Idempotent shutdown: calling it again takes the same locks and changes nothing further
		/// once the status is Stopped and the device is null.
		/// </summary>
		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		protected override void GlobalStop() {
			globalStop = true;    //We need to set this first to make sure nothing else executes after we get one thread to stop.
			startTimer.Stop(); 
			pendingTimer.Stop();
			timeoutTimer.Stop();
			// Polls with a zero timeout and pumps the message queue between tries, so the window
			// keeps processing messages while another thread holds the mutex.
			while(!daqModuleMutex.WaitOne(0, true)) {
				Application.DoEvents();
			}
			while(!playbackModuleMutex.WaitOne(0, true)) {
				Application.DoEvents();
			}
			// Unlike the two locks above, this one blocks without pumping messages.
			refreshMutex.WaitOne();
			// The DaqStop memo is added only on the change from a running state, so repeated calls
			// add just one.
			if(activeStatus!=ActiveStatus.Stopped){
				activeStatus=ActiveStatus.Stopped;
				AppendSysMemo(MemoType.DaqStop);	
			}
			// The Disposed check avoids disposing the device twice; clearing the field stops later
			// code from using it.
			if(device != null && !device.Disposed) {
				device.Dispose();
			}
			device=null;
			// Writes zeros to every alarm output in a single call, only for the Professional
			// edition and only when alarm output data exists.
			if(Instrument.m_edition==Edition.Professional && alarmDaqData!=null && alarmDaqData.Length>0) {
				// Reset the Alarm Digital I/O lines.
				for(int index=0; index<alarmDaqData.Length; index++) {
					alarmDaqData[index]=0.0f;
				}
				auxSettings.moduleClone.SingleIO(alarmDaqData);
			}
			// Releases in the reverse order of acquisition, on the same thread that acquired them.
			refreshMutex.ReleaseMutex();
			playbackModuleMutex.ReleaseMutex();
			daqModuleMutex.ReleaseMutex();
		}

		/// <summary>
		/// True only when scanCountOut is positive; zero or a negative count reports no data.
		/// </summary>
		[Browsable(false)]
		public override bool IsDataAvailable {
			get {
				if(scanCountOut<=0) return false;
				else				return true;
			}
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the chart's snapshot buffer; returns null when
		/// there is no snapshot.
		/// </summary>
		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		public override float[,] GetSnapshotData() {
			if(snapshotData!=null) return((float[,])snapshotData.Clone());
			else return null;
		}

		/// <summary>
		/// Returns null, not an empty array, when there is no alarm data.
		/// </summary>
		[Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
		public AlarmState[,] GetAlarmData() {
			// alarmData is declared as a one-dimensional array, so it is copied into the single row
			// of a new two-dimensional array; callers cannot change the chart's buffer.
			if(alarmData!=null) {
				AlarmState[,] result=new AlarmState[1, alarmData.Length];
				for(int index=0; index<alarmData.Length; index++) result[0, index]=alarmData[index];
				return result;
			}
			else return null;
		}

		/// <summary>
		/// A constant tag, unaffected by the control's Name; hidden from the property grid and from
		/// IntelliSense.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeTag {
			get {
				return "StripChart";
			}
		}

		/// <summary>
		/// The primary module is limited to maxChannels (48); any other caller type gets 128.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetMaxItems(ModuleType callerModuleType) {
			if((int)callerModuleType==(int)ModuleType.Primary) return maxChannels;
			else return 128;
		}

		/// <summary>
		/// Notifications for alarm state and for the lane count, alarm count, scan rate, time span,
		/// trigger source, trigger count and data source; the value-change events share one
		/// argument type.
		/// </summary>
		public event EventHandler<AlarmEventArgs> AlarmStateChanged;
		public event EventHandler<ValueChangedEventArgs> NumberOfLanesChanged;
		public event EventHandler<ValueChangedEventArgs> NumberOfAlarmsChanged;
		public event EventHandler<ValueChangedEventArgs> ScanRateChanged;
		public event EventHandler<ValueChangedEventArgs> ScanTimeSpanChanged;
		public event EventHandler<TriggerSourceChangedEventArgs> TriggerSourceChanged;
		public event EventHandler<ValueChangedEventArgs> ScanTriggerCountChanged;
		public event EventHandler<DataSourceChangedEventArgs> DataSourceChanged;
	}
}
