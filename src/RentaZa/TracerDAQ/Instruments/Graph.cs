using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Device = Microsoft.DirectX.Direct3D.Device;

namespace RentaZa.TracerDAQ.Instruments
{
    // Summary:
    //     The base class for all graph types.
    //     Implements the base class communications protocol (core functionality) and controls/customizes shared by all derived graph types.
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class Graph : Instrument
    {
        #region "Private/Protected Fields"

        protected const int m_DotsPerXTrace = 150;
        protected const int m_DotsPerYTrace = 120;

        // Description:
        //     Required designer variable.
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.PrintDialog printDialog;
        public System.Windows.Forms.Timer persistTimer;
        public System.Windows.Forms.ColorDialog colorDialog;

        // Description:
        //     References the menu page type.
        internal MenuPage menuPage = MenuPage.None;

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        internal MenuPage menuPageClone = MenuPage.Display;

        // Description:
        //     Operational support field (internal). Stores the starting time of each scan.
        internal DateTime scanStartTime = DateTime.Now; // time scan started
        // CodeCop: AvoidPropertiesWithoutGetAccessor-off
        internal Selection selection = Selection.None;
        // CodeCop: AvoidPropertiesWithoutGetAccessor-restore

        // Description:
        //     Determines Selection.
        internal Selection selectionClone = Selection.None;

        // Description:
        //     Specifies the number of seconds to display the Selection. The valid range is 0 - 100.
        //     The value of 0 means to display selection forever (no timeout).  The default value is 5.
        internal float selectionTime = 5.0f; // persist selection time in seconds

        // Description:
        //     Specifies the location to which the graph started by the Run method takes live photo snapshots.
        internal string snapshotFolder = Application.StartupPath + "\\Snapshot";

        /// <summary>
        /// The default lies under Application.StartupPath. Only the ExportFolder setter creates a
        /// folder.
        /// </summary>
        internal string exportFolder = Application.StartupPath + "\\Export";

        // Description:
        //     Specifies the location from which a previous configuration (specific to the device and graph type combination)
        //     can be recalled or the name and location to which a new TDH file should be saved (review MSDN: Recalling Configuration).
        internal string historyFile = "";

        internal string historyExtension;

        /// <summary>
        /// The default lies under Application.StartupPath. Only the HistoryFolder setter creates a
        /// folder.
        /// </summary>
        internal string historyFolder = Application.StartupPath + "\\History";

        // Description:
        //     Determines the specific trigger source in use (static/dynamic).
        internal TriggerSource triggerSource = TriggerSource.None;

        // Description:
        //      This thread-safe field serves as a flag.  It is set to true when GUI changes have been made that require initialization.
        protected bool gripAndMoveComplete = true;

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        protected float maxScanRateLimit = 100000000;

        protected System.Drawing.Rectangle[] rectangleArray = new Rectangle[1];

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        protected float refreshTime = 0.1f;

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        protected float scanRateClone = 1000.0f;

        // Description:
        //     Path of the current snapshot.
        protected string snapshotPath = "";

        // Description:
        //     Index of the channel used for triggering.
        protected int triggerChannelIndex = -1;

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        protected TriggerSource triggerSourceClone = TriggerSource.None;

        /// <summary>
        /// The default CSV export precision is 4. It is exposed through CsvDataPrecision.
        /// </summary>
        protected int precision = 4;
        #endregion

        #region "Public Events"

        // Description:
        //     Occurs when data is available for a measure operation as specified by the Marker.
        //     The list of applicable graph types is: Strip Chart, XY, Bar, and Polar.
        public event EventHandler<Instruments.MeasureDataEventArgs> MarkerDataReady;

        // Description:
        //     Occurs when data is available for a photo snapshot.
        public event EventHandler<Instruments.ScanDataEventArgs> SnapshotDataReady;

        // Description:
        //     Occurs when data is available for a measure operation as specified by the ScaleModule.
        //     The list of applicable graph types is: Bar and Polar.
        public event EventHandler<Instruments.MeasureDataEventArgs> MeasureDataReady;
        #endregion

        #region "Constructors/Destructor"

#pragma warning disable 3003
        // Description:
        //     The constructor initializes a new instance of the graph class.
        public Graph()
        {
            components = new System.ComponentModel.Container();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            // The timer is added to components, so Dispose(true) releases it.
            this.persistTimer = new System.Windows.Forms.Timer(this.components);
            this.colorDialog = new System.Windows.Forms.ColorDialog();
#pragma warning restore 3003

            // Auto-repeat stays off until an arrow handler starts it on a held click.
            this.mouseDownEventCloner.Enabled = false;

            this.printDialog.AllowPrintToFile = false;

            this.colorDialog.AnyColor = true;

            this.channelNameEdit = new System.Windows.Forms.TextBox();

            // Graph
            this.printDialog.Document = new System.Drawing.Printing.PrintDocument();
            // Pages print in landscape by default. OnDisplayPrint fills the whole printable area
            // with one image.
            this.printDialog.Document.DefaultPageSettings.Landscape = true;
            this.printDialog.Document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnDisplayPrint);
            // The initial interval follows the default selectionTime: 5 s gives 5000 ms. Later
            // changes go through the SelectionTime setter.
            this.persistTimer.Interval = (int)(1000 * selectionTime);
            this.persistTimer.Tick += new EventHandler(OnPersistTimerTick);
        }


        // Description:
        //     Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal, not from the finalizer
            // path.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }


        // Description:
        //     Required method for Designer support.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.persistTimer = new System.Windows.Forms.Timer(this.components);
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
            this.SuspendLayout();
            // 
            // mouseDownEventCloner
            // 
            this.mouseDownEventCloner.Enabled = false;
            // 
            // printDialog
            // 
            this.printDialog.AllowPrintToFile = false;
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            // 
            // Graph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "Graph";
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region "Public Properties"

        // Description:
        //     Specifies the device and associated commands from which the instrument (such as Strip Chart) will acquire its data.
        public virtual DataSource DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; }
        }


        // Description:
        //     Specifies the export engine settings.
        [Category("Export"), Description("Specifies the export engine settings.")]
        public ExportEngine ExportEngine
        {
            get { return this.exportEngine; }
            set
            {
                // A null engine changes nothing and only reports ExportEngineInvalid.
                if (value != null)
                {
                    // The custom module is applied only in the Professional edition. In other
                    // editions the current custom module is kept whatever the caller passes.
                    if (m_edition == Edition.Professional)
                    {
                        if (value.customModule != null)
                        {
                            // A custom module that reports no file formats (null or empty) is
                            // cleared on the caller's object and is stored as null.
                            if (value.customModule.GetFileFormats() == null || value.customModule.GetFileFormats().Length == 0)
                                value.customModule = null;
                        }
                        this.exportEngine.customModule = value.customModule;
                    }

                    // Each part of the engine is validated on its own. An invalid delimiter or
                    // format keeps the previous setting and reports an error, while the valid
                    // parts are still copied. OnPropertyChanged is raised either way.
                    if (Enum.IsDefined(typeof(Delimiter), value.delimiter))
                        this.exportEngine.delimiter = value.delimiter;
                    else
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ExportDelimiterInvalid, "Delimiter was set to an invalid value.", ErrorAction.NoAction);
                    
                    // File format test.
                    if (value.fileFormatList.Contains(value.FileFormat.ToLower(CultureInfo.InvariantCulture)))
                        this.exportEngine.FileFormatIndex = this.exportEngine.fileFormatList.IndexOf(value.FileFormat.ToLower(CultureInfo.InvariantCulture));
                    else
                        if (!this.DesignMode)
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.ExportFileFormatInvalid, "FileFormat was set to an invalid value.", ErrorAction.NoAction);
                    
                    OnPropertyChanged(ChangeNature.Generic);
                }
                else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ExportEngineInvalid, "ExportEngine was set to an invalid value.", ErrorAction.NoAction);
            }
        }


        // Description:
        //     Specifies the location to which the graph will target its data when the ExportData method is called.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string ExportFolder
        {
            get { return this.exportFolder; }
            set
            {
                // An existing folder is accepted as is. Otherwise the setter tries to create it.
                // If creation fails (null, empty or invalid path, or access denied), the previous
                // folder is kept and ExportFolderInvalid is raised.
                if (Directory.Exists(value))
                    this.exportFolder = value;
                else
                {
                    try
                    {
                        Directory.CreateDirectory(value);
                        this.exportFolder = value;
                    }
                    catch
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.ExportFolderInvalid, "ExportFolder was set to an invalid value.", ErrorAction.NoAction);
                    }
                }
            }
        }


        // Description:
        //     Gets or sets a reference to arbitrary application data.  The control does not do anything with this property except make it available through programming.
        public virtual object ExternalData
        {
            get { return this.externalData; }
            set { this.externalData = value; }
        }


        // Description:
        //     <c>Option: Optional</c><br /><br />Specifies the path and file name of a history file to recall or create (review MSDN: Recalling Configuration).
        public virtual string HistoryFile
        {
            get { return this.historyFile; }
            set { this.historyFile = value; }
        }


        // Description:
        //     Specifies the location from which a previous configuration (specific to the device and graph type combination)
        //     can be recalled or the location to which a new TDH file should be saved (review MSDN: Recalling Configuration).
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string HistoryFolder
        {
            get { return this.historyFolder; }
            set
            {
                // An existing folder is accepted. Otherwise the setter creates it. If creation
                // throws, the previous folder is kept and HistoryFolderInvalid is raised.
                if (Directory.Exists(value))
                    this.historyFolder = value;
                else
                {
                    try
                    {
                        Directory.CreateDirectory(value);
                        this.historyFolder = value;
                    }
                    catch
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.HistoryFolderInvalid, "HistoryFolder was set to an invalid value.", ErrorAction.NoAction);
                    }
                }
            }
        }


        // Description:
        //     Gets a Boolean value that indicates whether a complete input or output waveform is available for the current instrument session when using the GetData method.
        //     For output waveform generators, a True value indicates that output pattern acquisition is complete. If the property returns a
        //     False value, use AddData to acquire the next available pattern segment.
        [Browsable(false)]
        public virtual bool IsDataAvailable
        {
            // The base graph never has data available. Derived graphs override this.
            get { return false; }
        }


        // Description:
        //     The marker group.
        [Description("The marker group.")]
        [Category("Marker Setting")]
        public MarkerGroup MarkerGroup
        {
            get { return this.markerGroup; }
            set
            {
                // The incoming group's settings are copied into the existing markerGroup, and its
                // reference is not kept. A null group or null marker array changes nothing and
                // reports MarkerGroupInvalid.
                if (value != null && value.marker != null)
                {
                    // At most maxMarkers entries are copied. If the incoming array is shorter, the
                    // remaining markers keep their current settings.
                    for (int t = 0; t < maxMarkers && t < value.marker.Length; t++)
                    {
                        // A null entry is reported with its index and skipped. The other entries
                        // are still applied.
                        if (value.marker[t] != null)
                        {
                            // An empty color is rejected for that marker only. Its orientation and
                            // enabled state are still applied.
                            if (!value.marker[t].color.IsEmpty)
                                this.markerGroup.marker[t].color = value.marker[t].color;
                            else
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.MarkerColorInvalid, string.Format(CultureInfo.InvariantCulture, "MarkerGroup.Marker{0}.Color was set to an invalid value.", t), ErrorAction.NoAction);

                            if (Enum.IsDefined(typeof(Orientation), value.marker[t].orientation))
                                this.markerGroup.marker[t].orientation = value.marker[t].orientation;
                            else
                                OnInstrumentErrorOccurred(InstrumentErrorCodes.MarkerOrientationInvalid, string.Format(CultureInfo.InvariantCulture, "MarkerGroup.Marker{0}.Orientation was set to an invalid value.", t), ErrorAction.NoAction);

                            // Enabled is copied without validation, because a bool has no invalid
                            // values.
                            this.markerGroup.marker[t].enabled = value.marker[t].enabled;
                        }
                        else
                            OnInstrumentErrorOccurred(InstrumentErrorCodes.MarkerGroupInvalid, string.Format(CultureInfo.InvariantCulture, "MarkerGroup.Marker{0} was set to an invalid value.", t), ErrorAction.NoAction);
                    }
                    // Raised once for the whole group after all markers are copied, even if some
                    // entries were rejected.
                    OnPropertyChanged(ChangeNature.MarkerEnable);
                }
                else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.MarkerGroupInvalid, "MarkerGroup was set to an invalid value.", ErrorAction.NoAction);
            }
        }


        // Description:
        //     Apply the custom measure behavior specified via this property to the  input data of the graph control.
        //     Assigning the ScaleModule property automatically enables the measure operation and makes available the
        //     associated measure data.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IScaleModule ScaleModule
        {
            get { return this.scaleModule; }
            set
            {
                // The reference is stored as given, and null is accepted. It is followed by a
                // Generic change notification.
                scaleModule = value;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Implements the ScanRate
        public virtual float ScanRate
        {
            get { return this.scanRate; }
            set { this.scanRate = value; }
        }


        // Description:
        //     Gets or sets the amount of time (in seconds) the user selection will persist after the related hotspot is released.
        //     This includes the dynamic information associated with the selection (if any). The valid range is 0 - 100. The default value is 5.
        [DefaultValue(5.0f), Category("Behavior"), Description("Specifies the amount of time (in seconds) the user selection will persist after the related hotspot is released. This includes the dynamic information associated with the selection (if any). The valid range is 0 - 100. The value of 0 is the equivalent of infinite persistency.")]
        public float SelectionTime
        {
            get { return this.selectionTime; }
            set
            {
                // Outside design mode, a value outside 0 - 100 is rejected: it raises
                // SelectionTimeInvalid and leaves the current time and timer untouched. In design
                // mode it is accepted and clamped to the range instead.
                if ((value >= 0 && value <= 100) || this.DesignMode)
                {
                    if (value < 0)
                        value = 0;

                    if (value > 100)
                        value = 100;

                    // An unchanged value skips the timer reset and does not raise
                    // OnPropertyChanged.
                    if (value != selectionTime)
                    {
                        // Timer.Interval must be at least 1 ms, so the 0 ("persist forever")
                        // setting is stored as a 1 ms interval. The 0 case is meaningful only
                        // through selectionTime itself. For example, 2.5 s gives 2500 ms, and 0 s
                        // gives 1 ms.
                        persistTimer.Interval = Math.Max((int)(1000 * value), 1);
                        // The timer is restarted so the new interval counts from now. This happens
                        // when the timer was already running or when the previous time was 0. The
                        // test reads the old selectionTime, so it must run before the assignment
                        // below.
                        if (persistTimer.Enabled || selectionTime == 0)
                        {
                            persistTimer.Stop();
                            persistTimer.Start();
                        }
                        // Assigned only after the timer logic, because the restart test above
                        // depends on the previous value.
                        selectionTime = value;
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.SelectionTimeInvalid, "Invalid SelectionTime value. Please consider a values within 0 - 100 range.", ErrorAction.NoAction);
            }
        }


        // Description:
        //     Determines the snapshot file format.
        [Description("Specifies the snapshot file format."), DefaultValue(ImageFileFormat.Bmp), Category("Snapshot")]
        public ImageFileFormat SnapshotFileFormat
        {
            get { return this.snapshotFileFormat; }
            set
            {
                if (Enum.IsDefined(typeof(ImageFileFormat), value))
                    this.snapshotFileFormat = value;
                else
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.SnapshotFileFormatInvalid, "SnapshotFileFormat was set to an invalid value.", ErrorAction.NoAction);
            }
        }


        // Description:
        //     Specifies the location to which the graph started by the Run method takes live photo snapshots.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SnapshotFolder
        {
            get { return this.snapshotFolder; }
            set
            {
                // An existing folder is accepted. Otherwise the setter creates it. If creation
                // throws, the previous folder is kept and SnapshotFolderInvalid is raised.
                if (Directory.Exists(value))
                    this.snapshotFolder = value;
                else
                {
                    try
                    {
                        Directory.CreateDirectory(value);
                        this.snapshotFolder = value;
                    }
                    catch
                    {
                        OnInstrumentErrorOccurred(InstrumentErrorCodes.SnapshotFolderInvalid, "SnapshotFolder was set to an invalid value.", ErrorAction.NoAction);
                    }
                }
            }
        }


        // Description:
        //     The Timebase.
        [Description("The Timebase."), Category("Timing Settings")]
        virtual public Timebase Timebase
        {
            get { return this.timebase; }
            // Assignments are ignored in the base class, so Timebase is read-only here unless a
            // derived graph overrides it.
            set { }
        }

        // Description: precision of export to CSV (not applicable to XY Graphs)
        public int CsvDataPrecision
        {
            get { return this.precision; }
            // No range check is made. The value is stored as given and used for CSV export.
            set { this.precision = value; }
        }
        #endregion

        #region "Public Methods"

        // Description:
        //     Saves the current configuration to the TDH file specified in the HistoryFile property.
        public virtual bool SaveData(string path)
        {
            // The base implementation saves nothing and reports failure.
            return false;
        }


        // Description:
        //     Obtains a bitmap image of the entire graph control.
        // Returns: A Microsoft .Net Bitmap object.
        // CodeCop: AvoidSentenceFormatting-off
        // CodeCop: AvoidUntestedPublicProperties-off
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public virtual Image GetSnapshotImage()
        // CodeCop: AvoidUntestedPublicProperties-restore
        // CodeCop: AvoidSentenceFormatting-restore
        {
            Image image = null;

            // refreshMutex keeps rendering off the device while the image is extracted. It returns
            // null when no Direct3D device is available.
            refreshMutex.WaitOne();
            if (IsDirect3dDeviceAvailable())
            {
            image = ImageExtractor(device);
            // Graphics are reinitialised after extraction, and graphicsReady records whether that
            // succeeded. The same order is used in OnDisplayPrint.
            graphicsReady = InitializeGraphics();
            }
            refreshMutex.ReleaseMutex();

            return image;
        }


        // Description:
        //     Returns a snapshot of scan data that corresponds to the output of the current channel selections and color assignments.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public virtual float[,] GetSnapshotData()
        {
            return null;
        }


        // Description:
        //     Returns current measure engine data.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public virtual Measure[,] GetMeasureData()
        {
            // Array.Clone makes a shallow copy. The caller gets its own array, so replacing
            // entries in it does not touch the stored data. It returns null until measure data
            // exists.
            if (this.measureData != null)
                return (Measure[,])this.measureData.Clone();
            else
                return null;
        }


        // Description:
        //     Returns current marker engine data.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public virtual Measure[,] GetMarkerData()
        {
            // Array.Clone makes a shallow copy of the marker array. It returns null until marker
            // data exists.
            if (markerData != null)
                return (Measure[,])this.markerData.Clone();
            else
                return null;
        }


        // Description:
        //     Exports the current graph configuration and signal data according to the custom module or registered file format specified in FileFormat.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public virtual bool ExportData(string path, string fileFormat)
        {
            // A null or empty path is rejected before the mutex is taken, so this exit needs no
            // release.
            if (path == null || path.Length == 0)
            {
                OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: Invalid path specified.", ErrorAction.ShowErrorDialog);
                return false;
            }

            // refreshMutex is taken before the format checks, so every early return below has to
            // release it first. The export itself runs entirely while the mutex is held, which
            // keeps rendering from running at the same time.
            this.refreshMutex.WaitOne();
            if (fileFormat == null)
            {
                this.refreshMutex.ReleaseMutex();
                OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: Unsupported file format.", ErrorAction.ShowErrorDialog);
                return false;
            }
            else
            {
                // Formats are matched in lower case with the invariant culture, so "CSV" and "csv"
                // are the same entry in fileFormatList.
                string fileFormatClone = fileFormat.ToLower(CultureInfo.InvariantCulture);
                if (!this.exportEngine.fileFormatList.Contains(fileFormatClone))
                {
                    this.refreshMutex.ReleaseMutex();
                    OnTryCatchErrorOccurred("Data Export Error.\n\nError Message: Unsupported file format.", ErrorAction.ShowErrorDialog);
                    return false;
                }
                else
                {
                    bool exportPass = false;

                    // The extension is appended unless the path already ends in "." plus the
                    // format, compared case-insensitively. The length test keeps Substring from
                    // getting a negative start on short paths. For example, "run1" with "csv"
                    // gives "run1.csv", and "RUN1.CSV" is kept. "run1.txt" gives "run1.txt.csv",
                    // and "ab" gives "ab.csv".
                    if ((path.Length < fileFormatClone.Length + 1) || string.Compare(path.Substring(path.Length - (fileFormatClone.Length + 1), fileFormatClone.Length + 1), "." + fileFormatClone, true, CultureInfo.InvariantCulture) != 0)
                        path = path + "." + fileFormatClone;

                    // The protected ExportData(path) overload takes no format argument, so the
                    // chosen format is passed through the engine. It must be set before that call.
                    this.exportEngine.fileFormatClone = fileFormatClone;
                    exportPass = ExportData(path);
                    this.refreshMutex.ReleaseMutex();
                    return exportPass;
                }
            }
        }
        #endregion

        #region "Protected Properties"

#pragma warning disable 0169
        // CodeCop: AvoidRedundantNames-off
        // CodeCop: AvoidPropertiesWithoutGetAccessor-off
        internal new ExportEngine exportEngine;

        internal ImageFileFormat snapshotFileFormat;

        internal MarkerGroup markerGroup;
        // CodeCop: AvoidRedundantNames-restore
        // CodeCop: AvoidPropertiesWithoutGetAccessor-restore

        protected int[] dataBufferIndex;
        protected int dataBufferLength;

        protected bool doubleClickInProgress;
        // Description:
        //     Stores device data after a frame swap for use in setting the window title bar.
        //     The data is stored as floats for speed considerations, and converted to the Integer type each time the window title bar is updated.
        protected float[,] freshData;
        // Description:
        //     Holds effective grip-and-move drag-down location delta information.
        protected PointF gripAndMoveCurrentPt;
        // Description:
        //     True while a grip-and-move operation is in progress.
        protected bool gripAndMoveInProgress;
        // Description:
        //     Holds effective grip-and-move drag-down location delta information.
        protected PointF gripAndMovePreviousPt;
        // Description:
        //     Set when mouse can not be moved further down beacuse new lasso step is going to be lees than 2 pixels. Should be cleraed when the mouse is moved a leftt.
        protected bool gripAndMoveStepTooSmall;
        protected bool readyForGripAndMove;
        // Description:
        //     Becomes true after the mouse was released right after GripAndMove was performed on a lasso once.
        protected bool startGripAndMove;

        // Description:
        //     Holds the vertices associated with the lasso used to measure data within a user-defined rectangular window.
        protected VertexBuffer lasso;

        // Description:
        //     Location of the upper left corner.
        protected PointF lassoStartPt;
        // Description:
        //     Location of the lower right corner.
        protected PointF lassoStopPt;

        protected int m_DotsPerXGrid;
        protected int m_DotsPerYGrid;

        // Description:
        //     normalized marker data store.
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-off
        protected Measure[,] markerData; // cartesian to polar data (for marker measurements)
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-restore
        protected int markerItem;
        // Description:
        //     Holds the vertices defining the menu body border on column two, row 2.
        protected VertexBuffer menuBodyBorder;
        // Description:
        //     Holds the vertices defining the fade cover for the menu.
        protected VertexBuffer menuFadeCover;
        // Description:
        //     Holds the DX generated font information for the menu.
        protected Microsoft.DirectX.Direct3D.Font menuFont;
        // Description:
        //     The point size of the menu font.
        protected int menuFontGlyphFixWidth;
        protected VertexBuffer menuHotspot;

        protected bool readyForMarkerData;

        // Description:
        //     Current snapshot data within scope of the disk IO mutex.
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-off
        protected float[,] snapshotData;
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-restore

        protected bool readyForSnapshotData;
        // Description:
        //     Used to track how many scans have been acquired (only pertinent to XY, Strip, and MultiChart).
        protected int scanCount;

        protected int scanCountClone;

        protected int snapshotIndex;

        protected string snapshotName;

        // Description:
        //     Stores timestamps per acquired scan.
        protected long[] timestamps;

        // Description:
        //     The highest value to be acquired over the channels selected for triggering.
        protected float triggerDataMaximum;
        // Description:
        //     The lowest value to be acquired over the channels selected for triggering.
        protected float triggerDataMinimum;

        // Description:
        //     Specifies whether the trigger is set on a falling edge or a rising edge.
        protected Slope triggerSlope;
        // Description:
        //     Specifies the trigger threshold value.
        protected float triggerLevel;
        // Description:
        //     Specifies the slightly reduced or negative trigger threshold value which supports a non-zero deadband around the trigger threshold.
        //     This feature prevents chatter in the trigger detector.
        protected float triggerLevelLess;
        // Description:
        //     Specifies the slightly elevated or positive trigger threshold value which supports a non-zero deadband around the trigger threshold.
        //     This feature prevents chatter in the trigger detector.
        protected float triggerLevelMore;

        // Description:
        //     When true, a zoom operation is in progress (and no scan should be started).
        protected bool zoomStarted;
        // Description:
        //     When true, a zoom operation is in progress (and no scan should be started).
        protected bool zoomInProgress;
        // Description:
        //     Specifies whether or not best-fit-to-buffer is engaged. 0 = Best-Fit, 1 = X1, 2 = X2, etc.
        protected int zoomLevel;

        protected IScaleModule scaleModuleClone;

        protected bool readyForMeasureData;

        // Description:
        //     normalized measure data store.
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-off
        protected Measure[,] measureData; // cartesian to polar data (for Aux measurements)
        // CodeCop: StoreJaggedArraysAsMultidimensionalArray-restore

        // Description:
        //     user state measure data.
        protected Measure[,] customMeasureData;

        protected IMeasureModule customMeasureModuleClone;

        // Description:
        //     The edit box used to rename the current channel.
        protected TextBox channelNameEdit;
#pragma warning restore 0169
        #endregion

        #region "Internal Properties"

        // CodeCop: AvoidPropertiesWithoutGetAccessor-off
        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        //     A clone of the user's scale module.
        internal IScaleModule scaleModule;

        // Description:
        //     This thread-safe field is a backup store of the current value of the corresponding property.
        internal IMeasureModule customMeasureModule;
        // CodeCop: AvoidPropertiesWithoutGetAccessor-restore
        #endregion

        #region "Protected Properties"

        // Description:
        //     This thread-safe property gets or sets the custom measure process via the ICustomMeasure interface for the associated XY Graph control.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual IMeasureModule CustomMeasureModule
        {
            get { return this.customMeasureModule; }
            set
            {
                // The reference is stored as given, and null is accepted. It is followed by a
                // Generic change notification.
                this.customMeasureModule = value;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }
        #endregion

        #region "Virtual Event Handlers"

        // Description:
        //     Called after the markerDataReady event is raised. Used internally to manage the persistence of the selection.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void OnPersistTimerTick(object sender, EventArgs e)
        {
        }

        #endregion

        #region "Other Virtual Methods"

        // Description:
        //     Use this method to return the graph to its native state after a selection zoom operation.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ZoomNormal()
        {
        }


        // Description:
        //     Use this method to shrink the current selection view by approximately 50 percent.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ZoomOut()
        {
        }


        // Description:
        //     Use this method to expand the current selection view by approximately by 50 percent.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ZoomIn()
        {
        }


        // Description:
        //     RenderStatus
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void RenderStatus()
        {
        }


        // Description:
        //     Recalls a previous configuration (specific to the device and graph type combination) via the service provider (.tdh file).
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual bool RecallConfigFromHistoryFile(string path)
        {
            return false;
        }


        // Description:
        //     Calls an external module to perform an internal measure operation (internal data manipulation) to the data which has not yet been displayed.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ProcessInternalMeasure()
        {
        }


        // Description:
        //     Normalizes data from raw to mV. Replaces datum values at flagged points with last known good datum.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ProcessGlobalScaling()
        {
        }


        // Description:
        //     Processes all global customizations that are mouse driven.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ProcessGlobalEvents()
        {
        }


        // Description:
        //     Builds the verts from the scratch to draw the markers.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void PopulateMarkerVerts()
        {
        }


        // Description:
        //     Relocate the current lasso or any of the measure markers (based on the current value of the internal LassoRectangle or MarkerMouse global).
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void GripAndMove()
        {
        }


        // Description:
        //     Detects when a user-generated trigger is active and the graph should start or has already started a run.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual bool ExternalTriggerActive()
        {
            return false;
        }


        // Description:
        //     Implements the interface for acquiring the relevant scan data, creating the associated internal objects, and setting the objects' initial values.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual bool ExportData(string path)
        {
            return false;
        }


        // Description:
        //     Detects when an internal or user-generated trigger is active and the graph should start or has already started a run.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual bool ChannelTriggerActive(int channelIndex)
        {
            return false;
        }

        #endregion

        #region "Protected (Event Raising) Methods"

        // Description:
        //     Raises the MarkerDataReady event.
        internal void RaiseMarkerDataReadyEvent(object[] eventArgs)
        {
            this.DynamicInvoke(MarkerDataReady, eventArgs);
        }


        // Description:
        //     Raises the SnapshotDataReady event via one of the GetDataReady private methods.
        internal void RaiseSnapshotDataReadyEvent(object[] eventArgs)
        {
            this.DynamicInvoke(SnapshotDataReady, eventArgs);
        }


        // Description:
        //     Raises the MeasureDataReady event via one of the GetDataReady private methods.
        internal void RaiseMeasureDataReadyEvent(object[] eventArgs)
        {
            this.DynamicInvoke(MeasureDataReady, eventArgs);
        }

        #endregion

        #region "Protected (Graph Control Customization) Methods"

        // Description:
        //     Transitions from Overview page to Channels Page.
        protected void ProcessMenuChannelsChange(System.Windows.Forms.MouseEventArgs e)
        {
            // Unlike the Markers and Display transitions, this one requires the menu to be open
            // and does not check whether Channels is already shown. Only a click (Delta 0) acts,
            // and wheel events are ignored.
            if (menuPage != MenuPage.None && e.Delta == 0)
            {
                this.menuPage = MenuPage.Channels;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Transitions to the markers page.
        protected void ProcessMenuMarkersChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.menuPage != MenuPage.Markers && e.Delta == 0)
            {
                this.menuPage = MenuPage.Markers;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Transitions to the display page.
        protected void ProcessMenuDisplayChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.menuPage != MenuPage.Display && e.Delta == 0)
            {
                this.menuPage = MenuPage.Display;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Increments the current channel pointer.
        protected void ProcessChannelUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            int increment = PropertyIncrementValues.Channel[(int)propertyIncrementLevel];

            // The up arrow acts on a click (Delta 0) or a positive wheel delta. A negative wheel
            // delta moves the other way. The down arrow handler treats Delta 0 as a decrement
            // instead.
            if (e.Delta >= 0)
            {
                // The step is applied one unit at a time so the channel stays within 0 ..
                // numberOfChannelsClone - 1. For example, with 10 channels, channelItem 8 and a
                // step of 5, the result is 9. With no channels the upper bound is -1, so the index
                // never rises.
                for (int idx = 0; idx < increment; idx++)
                {
                    if (this.channelItem < this.channelGroup.numberOfChannelsClone - 1)
                        this.channelItem++;
                }
                OnPropertyChanged(ChangeNature.Generic);

                // Auto-repeat is started only for a real click held down (Delta 0, m_mouseDown
                // set) and only when it is not already running. Wheel events never start it.
                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
            else
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if (this.channelItem > 0)
                        this.channelItem--;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Decrements the current channel pointer.
        protected void ProcessChannelDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            int increment = PropertyIncrementValues.Channel[(int)propertyIncrementLevel];

            // Mirror of the up arrow: only a positive wheel delta increments. A click or a
            // negative delta decrements and may start auto-repeat.
            if (e.Delta > 0)
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if (this.channelItem < this.channelGroup.numberOfChannelsClone - 1)
                        this.channelItem++;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
            else
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if (this.channelItem > 0)
                        this.channelItem--;
                }
                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
        }


        // Description:
        //     Presents the edit box for changing the current channel name.
        protected void ProcessChannelNameChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                channelNameEdit.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5f * m_DxMFont) + 0.5f, FontStyle.Bold, GraphicsUnit.Point, 0);
                channelNameEdit.Width = FixDeltaX(11.5f * m_DxMFont);
                channelNameEdit.Location = new Point(FixTransX(alphaFactor - 18.75f * m_DxMFont), FixTransY(0.25f));
                // The edit box is refilled from the current channel each time it is shown.
                // OnChannelNameLostFocus hides it again.
                channelNameEdit.Text = this.channelGroup.channel[this.channelItem].name;
                channelNameEdit.Visible = true;
                channelNameEdit.Focus();
            }
        }


        // Description:
        //     Opens a form to set the current channel color.
        protected void ProcessChannelColorChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // The dialog is preloaded with the current color and its result is not checked. On
                // Cancel, the dialog still holds the preloaded color, so the channel color is
                // unchanged.
                this.colorDialog.Color = this.channelGroup.channel[this.channelItem].color;
                this.colorDialog.ShowDialog();
                this.channelGroup.channel[this.channelItem].color = this.colorDialog.Color;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Transitions from main customization menu to overview menu.
        protected virtual void ProcessMenuExitChange(System.Windows.Forms.MouseEventArgs e)
        {
            // Only a click closes the menu. Focus goes back to displayPanel on every call,
            // including wheel events.
            if (e.Delta == 0)
            {
                this.menuPage = MenuPage.None;
                OnPropertyChanged(ChangeNature.Generic);
            }
            // Runs even when the menu stays open, so keyboard input returns to the display panel.
            displayPanel.Focus();
        }


        // Description:
        //     Increments the current channel plotting style.
        protected void ProcessPlotStyleUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            int increment = PropertyIncrementValues.Generic[(int)propertyIncrementLevel];

            if (e.Delta >= 0)
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    // The plot style is kept within 0 .. 2, one step per loop pass.
                    if ((int)this.channelGroup.channel[this.channelItem].plotStyle < 2)
                        this.channelGroup.channel[this.channelItem].plotStyle++;
                }
                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
            else
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if ((int)this.channelGroup.channel[this.channelItem].plotStyle > 0)
                        this.channelGroup.channel[this.channelItem].plotStyle--;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Decrements the current channel plotting style.
        protected void ProcessPlotStyleDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            int increment = PropertyIncrementValues.Generic[(int)propertyIncrementLevel];

            if (e.Delta > 0)
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if ((int)this.channelGroup.channel[this.channelItem].plotStyle < 2)
                        this.channelGroup.channel[this.channelItem].plotStyle++;
                }
                OnPropertyChanged(ChangeNature.Generic);
            }
            else
            {
                for (int idx = 0; idx < increment; idx++)
                {
                    if ((int)this.channelGroup.channel[this.channelItem].plotStyle > 0)
                        this.channelGroup.channel[this.channelItem].plotStyle--;
                }
                OnPropertyChanged(ChangeNature.Generic);

                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
        }


        // Description:
        //     Increments the pointer into the marker list.
        protected void ProcessMarkerUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // markerItem stays within 0 .. maxMarkers - 1. Auto-repeat starts only when a step
                // was actually taken, so holding at the limit does not start the repeater.
                if (this.markerItem < maxMarkers - 1)
                {
                    this.markerItem++;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
            else
            {
                if (this.markerItem > 0)
                {
                    this.markerItem--;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }


        // Description:
        //     Decrements the pointer into the marker list.
        protected void ProcessMarkerDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.markerItem < maxMarkers - 1)
                {
                    this.markerItem++;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (this.markerItem > 0)
                {
                    this.markerItem--;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
        }


        // Description:
        //     Enables the marker at the current marker pointer index.
        protected void ProcessMarkerEnabledUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // OnPropertyChanged(MarkerEnable) fires only when the enabled state actually
                // flips. A click on the up arrow enables the marker.
                if (!this.markerGroup.marker[this.markerItem].enabled)
                {
                    this.markerGroup.marker[this.markerItem].enabled = true;
                    OnPropertyChanged(ChangeNature.MarkerEnable);
                }
            }
            else
            {
                if (this.markerGroup.marker[this.markerItem].enabled)
                {
                    this.markerGroup.marker[this.markerItem].enabled = false;
                    OnPropertyChanged(ChangeNature.MarkerEnable);
                }
            }
        }


        // Description:
        //     Disables the marker at the current marker pointer index.
        protected void ProcessMarkerEnabledDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            // Here only a positive wheel delta enables the marker. A click (Delta 0) disables it.
            if (e.Delta > 0)
            {
                if (!this.markerGroup.marker[this.markerItem].enabled)
                {
                    this.markerGroup.marker[this.markerItem].enabled = true;
                    OnPropertyChanged(ChangeNature.MarkerEnable);
                }
            }
            else
            {
                if (this.markerGroup.marker[this.markerItem].enabled)
                {
                    this.markerGroup.marker[this.markerItem].enabled = false;
                    OnPropertyChanged(ChangeNature.MarkerEnable);
                }
            }
        }


        // Description:
        //     Opens a color selection form.
        protected void ProcessMarkerColorChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // The dialog is preloaded so that Cancel writes the current marker color back
                // unchanged.
                this.colorDialog.Color = this.markerGroup.marker[this.markerItem].color;
                this.colorDialog.ShowDialog();
                this.markerGroup.marker[this.markerItem].color = this.colorDialog.Color;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Increments the marker orientation selection and inverts the current marker position member (zero stays zero).
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ProcessMarkerOrientationUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // Orientation has two values, 0 and 1. Each change also negates position, so 0.3
                // becomes -0.3 and 0 stays 0. Orientation and sign must change together.
                if ((int)this.markerGroup.marker[this.markerItem].orientation < 1)
                {
                    this.markerGroup.marker[this.markerItem].orientation++;
                    this.markerGroup.marker[this.markerItem].position *= -1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
            else
            {
                if ((int)this.markerGroup.marker[this.markerItem].orientation > 0)
                {
                    this.markerGroup.marker[this.markerItem].orientation--;
                    this.markerGroup.marker[this.markerItem].position *= -1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }


        // Description:
        //     Decrements the marker orientation selection and inverts the current marker position member (zero stays zero).
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void ProcessMarkerOrientationDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                // Same two-value range as the up arrow, but only a positive delta increments here.
                // A click decrements.
                if ((int)this.markerGroup.marker[this.markerItem].orientation < 1)
                {
                    this.markerGroup.marker[this.markerItem].orientation++;
                    this.markerGroup.marker[this.markerItem].position *= -1;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if ((int)this.markerGroup.marker[this.markerItem].orientation > 0)
                {
                    this.markerGroup.marker[this.markerItem].orientation--;
                    this.markerGroup.marker[this.markerItem].position *= -1;
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
        }


        // Description:
        //     Increments the graph background darkness setting.
        protected void ProcessContrastUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            float increment = PropertyIncrementValues.Contrast[(int)propertyIncrementLevel];

            if (e.Delta >= 0)
            {
                if (this.contrastFactor < 1)
                {
                    // Rounding to 2 decimals keeps repeated steps from drifting, and the result is
                    // then clamped to 0 .. 1. For example, 0.95 + 0.1 = 1.05, which is clamped to
                    // 1.
                    this.contrastFactor = (float)Math.Round(this.contrastFactor + increment, 2);
                    this.contrastFactor = Math.Min(1, this.contrastFactor);
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
            else
            {
                if (this.contrastFactor > 0)
                {
                    // Rounding to 2 decimals, then clamping, keeps contrastFactor from going below
                    // 0. For example, 0.05 - 0.1 = -0.05, which becomes 0.
                    this.contrastFactor = (float)Math.Round(this.contrastFactor - increment, 2);
                    this.contrastFactor = Math.Max(0, this.contrastFactor);
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }


        // Description:
        //     Decrements the graph background darkness setting.
        protected void ProcessContrastDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            float increment = PropertyIncrementValues.Contrast[(int)propertyIncrementLevel];

            if (e.Delta > 0)
            {
                if (this.contrastFactor < 1)
                {
                    this.contrastFactor = (float)Math.Round(this.contrastFactor + increment, 2);
                    this.contrastFactor = Math.Min(1, this.contrastFactor);
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (this.contrastFactor > 0)
                {
                    this.contrastFactor = (float)Math.Round(this.contrastFactor - increment, 2);
                    this.contrastFactor = Math.Max(0, this.contrastFactor);
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
        }


        // Description:
        //     Increments the graph background color setting.
        protected void ProcessColorSchemeUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // ColorScheme is kept between Lcd1 and Midnight. The change goes through
                // the ColorScheme property, and no OnPropertyChanged call is made here.
                if (this.ColorScheme < ColorScheme.Midnight)
                    this.ColorScheme++;

                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
            else
            {
                if (this.ColorScheme > ColorScheme.Lcd1)
                    this.ColorScheme--;
            }
        }


        // Description:
        //     Decrements the graph background color setting.
        protected void ProcessColorSchemeDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.ColorScheme < ColorScheme.Midnight)
                    this.ColorScheme++;
            }
            else
            {
                if (this.ColorScheme > ColorScheme.Lcd1)
                    this.ColorScheme--;

                if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                    this.mouseDownEventCloner.Start();
            }
        }


        // Description:
        //     Loads the color selection form.
        protected void ProcessBackColorChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // The dialog is preloaded so that Cancel leaves BackColor as it was.
                this.colorDialog.Color = this.BackColor;
                this.colorDialog.ShowDialog();
                this.BackColor = this.colorDialog.Color;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Loads the color selection form.
        protected void ProcessForeColorChange(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                // The dialog is preloaded so that Cancel leaves ForeColor as it was.
                this.colorDialog.Color = this.ForeColor;
                this.colorDialog.ShowDialog();
                this.ForeColor = this.colorDialog.Color;
                OnPropertyChanged(ChangeNature.Generic);
            }
        }


        // Description:
        //     Increments the number of seconds that the selection persists.
        protected void ProcessSelectionTimeUpArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            float increment = PropertyIncrementValues.SelectionTime[(int)propertyIncrementLevel];

            if (e.Delta >= 0)
            {
                if (this.selectionTime < 100)
                {
                    // The change goes through the SelectionTime property so the persist timer
                    // interval is updated too. The value is rounded to 1 decimal and capped at
                    // 100. For example, 4.9 + 0.1 gives 5.0.
                    this.SelectionTime = Math.Min(100, (float)Math.Round(this.selectionTime + increment, 1));
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
            else
            {
                if (this.selectionTime > 0)
                {
                    // The value is rounded to 2 decimals and floored at 0, which is the "persist
                    // forever" value. The property setter then makes the timer interval 1 ms.
                    this.SelectionTime = Math.Max(0, (float)Math.Round(this.selectionTime - increment, 2));
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }


        // Description:
        //     Decrements the number of seconds that the selection persists.
        protected void ProcessSelectionTimeDownArrowChange(System.Windows.Forms.MouseEventArgs e)
        {
            float increment = PropertyIncrementValues.SelectionTime[(int)propertyIncrementLevel];

            if (e.Delta > 0)
            {
                if (this.selectionTime < 100)
                {
                    this.SelectionTime = Math.Min(100, (float)Math.Round(this.selectionTime + increment, 1));
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (this.selectionTime > 0)
                {
                    this.SelectionTime = Math.Max(0, (float)Math.Round(this.selectionTime - increment, 2));
                    OnPropertyChanged(ChangeNature.Generic);

                    if (e.Delta == 0 && !this.mouseDownEventCloner.Enabled && this.m_mouseDown)
                        this.mouseDownEventCloner.Start();
                }
            }
        }


        // Description:
        //     Captures the current graph image and coies it to the clipboard.
        protected bool ProcessCKeyDown()
        {
            // Returns true whenever Ctrl is held, even if no image could be taken because the
            // device was unavailable. Clipboard.SetImage needs an STA thread, such as the UI
            // thread.
            if (isCtrlKeyPressed)
            {
                Image b = GetSnapshotImage();
                if (b != null)
                    Clipboard.SetImage(b);
                return true;
            }
            return false;
        }
        #endregion

        // Description:
        //     Used internally to handle the printing of the graphic display of the graph.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void OnDisplayPrint(object sender, PrintPageEventArgs e)
        {
            if (e != null && e.Graphics != null)
            {
                // Printing holds refreshMutex for the same reason as GetSnapshotImage. The
                // captured image is stretched to the printable area, and output is always a single
                // page.
                this.refreshMutex.WaitOne();
                try
                {
                e.Graphics.DrawImage(ImageExtractor(this.device), e.Graphics.VisibleClipBounds);
                // Restores the graphics after the extraction, as GetSnapshotImage does.
                this.graphicsReady = InitializeGraphics();
                e.HasMorePages = false;
                }
                finally
                {
                this.refreshMutex.ReleaseMutex();
                }
            }
        }

        // Description:
        //    Handler to the protected instance of the channel name TextBox OnLostFocus event to hide the control.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void OnChannelNameLostFocus(object sender, EventArgs e)
        {
            this.channelNameEdit.Visible = false;
        }


        // Description:
        //     Used to rename the channels.
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected virtual void OnChannelNameChanged(object sender, EventArgs e)
        {
            // The name is written through the Name property only when the text actually differs
            // from the stored name.
            if (channelNameEdit.Text != channelGroup.channel[channelItem].name)
                channelGroup.channel[channelItem].Name = channelNameEdit.Text;
        }
    }
}
