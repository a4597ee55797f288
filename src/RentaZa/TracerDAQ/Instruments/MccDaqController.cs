/*
 * Wraps one driver function type (Ai, Ao, Di, Do, Ci, Co or Ti) on one device behind a common
 * controller base, and picks the concrete controller class for a device and function. The
 * constructor caches the function's capabilities and the device's Ai ranges, sorted narrowest
 * first. Callers add channels, run ProcessChannels, then Start. ScanPacerThread turns elapsed time
 * into scanCount while subclasses fill the transfer buffers that GetNextScanData reads.
 * TaskRunning, guarded by taskRunLock, is the flag the caller's thread clears and worker threads
 * poll, and Dispose and the finalizer both call Stop before freeing the driver buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal abstract class MccDaqController : IDisposable
    {
        public const int HIGHRESRATETHRESHOLD = 100;

        // subsystem code definitions
        protected const int ANALOG = 0;

        protected const int DIGITAL8 = 1;
        protected const int DIGITAL16 = 2;
        protected const int CTR16 = 3;
        protected const int CTR32LOW = 4;
        protected const int CTR32HIGH = 5;
        protected const int CJC = 6;
        protected const int TC = 7;
        protected const int CTRBANK0 = 11;
        protected const int CTRBANK1 = 12;
        protected const int DIGITAL = 16;
        protected const int CTR = 17;

        /// <summary>
        /// Sleep in milliseconds that ReviewTasks gives every task on a device whose Ai task cannot
        /// do single-point reads alongside another task on that device.
        /// </summary>
        private const int usbLowSpeedPacerThreadSleepTime = 25;

        // other definitions
        protected const String deviceString = "Dev";

        /// <summary>
        /// ErrorMessage completes this prefix with the application's product name and a full stop.
        /// </summary>
        protected const string hardwareAlreadyInUseErrorMsg = "The hardware resources configured in the DAQ Hardware Settings are already in use by ";

        // dead device error codes
        protected const int BADBOARD = 1;
        protected const int DEADDIGITALDEV = 2;
        protected const int DEADCOUNTERDEV = 3;
        protected const int DEADDACDEV = 4;
        protected const int DEADADCDEV = 5;
        protected const int DEADDEV = 161;

        /// <summary>
        /// Driver error codes the controllers set or test; ErrorMessage gets their text from the
        /// driver.
        /// </summary>
        internal static class ErrorInfo
        {
            internal enum ErrorCode
            {
                NoErrors = 0,
                AlreadyActive = 22,
                BadRange = 30,
                BadBoardType = 41,
                BadPortConfig = 44,
                FunctionNotSupported = 52,
                DevUnAvailable = 164,
                BadChannelType = 172,
                BadChannel = 301,
                BadPortType = 302,
                BadChannelList = 303,
                InterfaceNotSupported = 304,
                NoBufferAllocated = 1073,
            }
        }

        #region Main Public and Protected Attrbibutes
        /// <summary>
        /// Channels accepted by AddChannel; each entry's dataIndex says where its value lands in
        /// the caller's scan array.
        /// </summary>
        public List<MccDaq.ChannelInfo> channelInfoList = new List<MccDaq.ChannelInfo>();
        /// <summary>
        /// Maps a digital port code to the bit offset of its first bit, as read by
        /// ConvertToFirstDigitalPortAndOffset; a port missing from it counts as offset 0.
        /// </summary>
        protected Dictionary<int, int> portInfoList = new Dictionary<int, int>();
        public Dictionary<int, float> m_scanRateLookup = new Dictionary<int, float>();
        /// <summary>
        /// Holds only this device's Ai range resources, sorted by ascending width in the
        /// constructor; GetRangeInfoFromLimits depends on that order.
        /// </summary>
        public List<MccDaq.ResourceInfo> m_supportedRangesList = new List<MccDaq.ResourceInfo>();

        protected int deviceID;
        protected int deviceType;
        protected bool initialized;

        protected bool started;

        protected float maxScanRate;
        protected float maxBoardScanRate;
        protected float minScanRate;
        /// <summary>
        /// Zero means no limit in ScanPacerThread; otherwise scanCount is clamped to it.
        /// </summary>
        protected int numberOfScans;

        protected bool triggerSupport;
        protected bool pacerSupport;
        protected bool burstSupport;

        protected MccDaq.Status status;

        protected Trigger startTrigger = new Trigger();
        protected Trigger stopTrigger = new Trigger();

        /// <summary>
        /// Scans elapsed since scanStartTime, as computed by the pacer thread; UpdateStatus uses
        /// its first positive value to mark the task as started.
        /// </summary>
        protected int scanCount;
        /// <summary>
        /// Set by Start when the requested rate is below the hardware minimum, or by ReviewTasks.
        /// It lowers MinScanRate to 1 and makes Synchronize(double) return at once, and nothing
        /// here clears it.
        /// </summary>
        protected bool pacerOverride;

        protected DataFormat dataFormat = DataFormat.Scaled;
        protected DigitalWidth digitalWidth;
        protected CounterWidth counterWidth = CounterWidth.ThirtyTwo;

        protected string errorMessage = "";

        protected MccDaq.FunctionType functionType;
        protected MccDaq.FunctionInfo functionInfo = new MccDaq.FunctionInfo();
        protected List<MccDaq.FunctionInfo> compositeFunctionInfoList = new List<MccDaq.FunctionInfo>();
        protected MccDaq.ResourceInfo[] resourceInfos;

        protected bool taskRunning;
        protected Mutex taskMutex;
        protected List<Mutex> taskMutexList = new List<System.Threading.Mutex>();

        public int errorCode;
        protected bool externalClock;
        protected bool burstMode;
        protected bool nonStreamedIO;
        protected bool adcClock;
        protected bool adcClockTrig;

        protected MccDaq.ChannelInfo channelInfo;
        protected bool channelQueueRequired;
        protected bool scaleQueueRequired;
        protected int[] channelIndexes;

        protected int channelCount;
        protected List<int> channelCodeList = new List<int>();
        protected List<int> chipsetCodeList = new List<int>();
        protected List<int> chipsetMaskList = new List<int>();

        protected int startingThreadID;
        protected MccDaq.Options options;
        protected short[] channelQueue = new short[1];
        protected short[] scaleQueue = new short[1];
        protected int firstChannel = int.MaxValue;
        protected int lastChannel = int.MinValue;
        protected Mutex xferMutex = new Mutex();

        #region Scan Members
        protected Memory memory = new Memory();
        /// <summary>
        /// Latest completed values handed from the scan thread to GetNextScanData; volatile applies
        /// to the array reference, not to its elements.
        /// </summary>
        protected volatile float[] dataBufferInXfer;
        protected float[] dataBuffer;
        protected float[] singleScanData;
        protected float[,] singleScanData2;
        protected float[,] dataBufferOutXfer;
        protected long[] countValueFreq;
        protected long[] countValueStore;
        protected long[] countValueInit;
        protected int currentCountValue;
        protected int currentPortValue;
        protected float currentFloatValue;

        /// <summary>
        /// Offset into the data buffer counted in samples, not scans; both Synchronize methods set
        /// it to a multiple of channelCount.
        /// </summary>
        protected int scanIndex;
        public int readCount = 0;
        public int readCountOld = 0;
        public int scanCountOld = 0;
        protected bool checkReadRecycle = false;
        protected bool checkScanRecycle = false;
        protected long checkScanCount;
        protected long checkReadCount;
        protected int currentCount;
        protected int currentIndex;
        protected int previousIndex;
        /// <summary>
        /// Buffer length in samples; Synchronize(double) wraps scanIndex modulo this value, so it
        /// must be nonzero there.
        /// </summary>
        public int totalCount;
        /// <summary>
        /// Milliseconds the pacer and scan loops sleep per pass; the Vi controller's Start derives
        /// it from the rate unless pacerThreadSleepTimeOverride is set.
        /// </summary>
        public int pacerThreadSleepTime = 1;
        protected float scanRate;
        protected int daqScanRate;

        protected Thread scanLoop;
        protected Thread scanPacer;
        protected readonly object taskRunLock = new object();
        protected bool m_slowUsbTempDevice;

        /// <summary>
        /// Time base for the pacer: scanCount is scanRate times the time elapsed since this value.
        /// </summary>
        public double scanStartTime;
        public double[] freqStartTime;
        public bool pacerThreadSleepTimeOverride = false;

        /// <summary>
        /// Set by Synchronize(double) and cleared by Start.
        /// </summary>
        protected bool scanPostSync;
        #endregion

        protected bool disposed;
        /// <summary>
        /// Shared instance from GetULSynchronizer; subclasses make their driver reads, such as Vin,
        /// through it.
        /// </summary>
        protected ULSynchronizer ulSynchronizer;
        protected bool canUsePacer;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Queries the driver once for this function's capabilities and the device type, then keeps
        /// only this device's Ai range resources from the shared resource table and sorts them
        /// narrowest first. Ranges of width 20, 10 and 2 end up ordered 2, 10, 20.
        /// </summary>
        public MccDaqController(int deviceID, MccDaq.FunctionType functionType)
        {
            this.deviceID = deviceID;
            this.functionType = functionType;
            MccDaq.GetFunctionInfo(deviceID, functionType, ref functionInfo);
            MccDaq.GetConfig(2, deviceID, 0, 1, ref deviceType);
            this.maxBoardScanRate = functionInfo.maxHWPacedRate;
            triggerSupport = functionInfo.triggerSupport;
            pacerSupport = functionInfo.pacerSupport;
            burstSupport = functionInfo.burstSupport;
            ulSynchronizer = ULSynchronizer.GetULSynchronizer();
            resourceInfos = MccDaq.GetResourceInfos();
            for (int i = 0; i < resourceInfos.Length; i++)
            {
                if ((resourceInfos[i].deviceID == deviceID) && (resourceInfos[i].type == MccDaq.ResourceType.AiRange))
                {
                    m_supportedRangesList.Add(resourceInfos[i]);
                }
            }
            m_supportedRangesList.Sort(CompareRanges);
        }

        /// <summary>
        /// Runs the same Stop and Free cleanup as Dispose when Dispose was never called; any thread
        /// joins in Stop then happen on the finalizer thread.
        /// </summary>
        ~MccDaqController()
        {
            if (!(disposed))
            {
                this.Stop();
                this.memory.Free();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose()
        {
            // Dispose(true) does the cleanup, so the finalizer is suppressed to keep Stop and Free
            // from running a second time.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call stops the task before releasing its driver buffer; later calls
            // just keep disposed true.
            if(!disposed)
            {
                this.Stop();
                this.memory.Free();
            }

            disposed = true;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Read and written under taskRunLock because the caller's thread clears it in Stop while
        /// the scan and pacer threads poll it.
        /// </summary>
        protected bool TaskRunning
        {
            get
            {
                bool value;
                lock (taskRunLock)
                {
                    value = taskRunning;
                }
                return value;
            }
            set
            {
                lock (taskRunLock)
                {
                    taskRunning = value;
                }
            }
        }

        public int DeviceID
        {
            get { return this.deviceID; }
        }

        public int DeviceType
        {
            get { return this.deviceType; }
        }

        public bool Initialized
        {
            get { return this.initialized; }
        }

        public bool Started
        {
            get { return this.started; }
        }

        public float MaxBoardScanRate
        {
            get { return this.maxBoardScanRate; }
        }

        public float MaxScanRate
        {
            get { return this.maxScanRate; }
        }

        /// <summary>
        /// With pacerOverride the floor becomes 1; otherwise it is the value ProcessChannels
        /// stored.
        /// </summary>
        public float MinScanRate
        {
            get
            {
                if (this.pacerOverride)
                    return 1.0f;
                else
                    return this.minScanRate;
            }
        }

        public int NumberOfScans
        {
            get { return this.numberOfScans; }
        }

        public bool TriggerSupport
        {
            get { return this.triggerSupport; }
        }

        public bool PacerSupport
        {
            get { return this.pacerSupport; }
        }

        public bool BurstSupport
        {
            get { return this.burstSupport; }
        }

        public MccDaq.Status Status
        {
            get { return this.status; }
        }

        public int ScanCount
        {
            get { return this.scanCount; }
        }

        public bool PacerOverride
        {
            get { return this.pacerOverride; }
            set { this.pacerOverride = value; }
        }

        public DataFormat DataFormat
        {
            get { return this.dataFormat; }
            set { this.dataFormat = value; }
        }

        public DigitalWidth DigitalWidth
        {
            get { return this.digitalWidth; }
            set { this.digitalWidth = value; }
        }

        public CounterWidth CounterWidth
        {
            get { return this.counterWidth; }
            set { this.counterWidth = value; }
        }

        /// <summary>
        /// Rebuilds the text on every read from errorCode. The in-use code is tested first. Any
        /// other code below 3000, zero included, takes its text from the driver's lookup. Codes at
        /// 3000 and above map to the fixed texts below, and one matching none of them gives No
        /// Errors.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (errorCode == (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse)
                {
                    this.errorMessage = hardwareAlreadyInUseErrorMsg + Application.ProductName + ".";
                }
                else if (this.errorCode < 3000)
                {
                    this.errorMessage = MccDaq.GetErrorMessage(deviceID, errorCode);
                }
                else if (errorCode == (int)DaqControllerErrorCodes.DeviceNotDetected)
                {
                    this.errorMessage = "The specified device was not detected.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.ChannelListIsEmpty)
                {
                    this.errorMessage = "The channel list is empty";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.DuplicateChannel)
                {
                    this.errorMessage = "A duplicate channel was specified.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.GainQueueNotSupported)
                {
                    this.errorMessage = "The specified device does not support gain queue.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.NonContiguousChannels)
                {
                    this.errorMessage = "non-contiguous channels were specified";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.InconsistentGains)
                {
                    this.errorMessage = "Different upper/lower limits were specified for different channels.";
                    this.errorMessage += Environment.NewLine;
                    this.errorMessage += "The specified devices does not support gain queue";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.InvalidChannel)
                {
                    this.errorMessage = "The channel specified is invalid for the specified device.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.ChannelTypeNotSupported)
                {
                    this.errorMessage = "The channel specified is not the correct type for this operation.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.MaxScanRateExceeded)
                {
                    this.errorMessage = "The maximum scan rate has been exceeded.";
                }
                else if (errorCode == (int)DaqControllerErrorCodes.MinScanRateExceeded)
                {
                    this.errorMessage = "The minimum scan rate has been exceeded.";
                }
                else
                {
                    this.errorMessage = "No Errors";
                }
                return this.errorMessage;
            }
        }

        public MccDaq.FunctionType FunctionType
        {
            get { return this.functionType; }
        }

        public MccDaq.FunctionInfo FunctionInfo
        {
            get { return this.functionInfo; }
        }

        public List<MccDaq.FunctionInfo> CompositeFunctionInfoList
        {
            get { return this.compositeFunctionInfoList; }
        }

        public bool ExternalClock
        {
            get { return this.externalClock; }
            set { this.externalClock = value; }
        }

        public bool BurstMode
        {
            get { return burstMode; }
            set { burstMode = value; }
        }

        public bool NonStreamedIO
        {
            get { return nonStreamedIO; }
            set { nonStreamedIO = value; }
        }

        public bool AdcClock
        {
            get { return adcClock; }
            set { adcClock = value; }
        }

        public bool AdcClockTrig
        {
            get { return adcClockTrig; }
            set { adcClockTrig = value; }
        }

        public Trigger StartTrigger
        {
            get { return startTrigger; }
        }

        public Trigger StopTrigger
        {
            get { return stopTrigger; }
        }

        #endregion Public Properties

        #region Methods
        /// <summary>
        /// Chooses the controller class from the function type and device. An Ai function whose
        /// maxCount equals 16777215 and that lacks pacer support gets the Vi controller ahead of
        /// every other test. On a composite device Ai, Ci, Di and Ti go to the Compi controller and
        /// Ao and Do to the Compo controller, while Co falls through to the plain switch. A type
        /// named by no case returns null.
        /// </summary>
        public static MccDaqController CreateController(MccDaq.FunctionType functionType, int deviceID)
        {
            MccDaq.FunctionInfo functionInfo = new MccDaq.FunctionInfo();
            MccDaq.GetFunctionInfo(deviceID, functionType, ref functionInfo);
            if ((functionType == MccDaq.FunctionType.Ai) && (functionInfo.maxCount == 16777215) && (functionInfo.pacerSupport == false))
            {
                return (new ViDaqController(deviceID));
            }
            bool isCompositeDevice = MccDaq.IsCompositeDevice(deviceID);
            if (isCompositeDevice)
            {
                switch (functionType)
                {
                    case MccDaq.FunctionType.Ai:
                    case MccDaq.FunctionType.Ci:
                    case MccDaq.FunctionType.Di:
                    case MccDaq.FunctionType.Ti:
                        return (new CompiDaqController(deviceID));
                    default:
                        if ((functionType == MccDaq.FunctionType.Ao) || (functionType == MccDaq.FunctionType.Do))
                        {
                            return (new CompoDaqController(deviceID));
                        }
                        break;
                }
            }
            switch (functionType)
            {
                case MccDaq.FunctionType.Ai:
                    return (new AiDaqController(deviceID));
                case MccDaq.FunctionType.Ao:
                    return (new AoDaqController(deviceID));
                case MccDaq.FunctionType.Di:
                    return (new DiDaqController(deviceID));
                case MccDaq.FunctionType.Do:
                    return (new DoDaqController(deviceID));
                case MccDaq.FunctionType.Ci:
                    return (new CiDaqController(deviceID));
                case MccDaq.FunctionType.Co:
                    return (new CoDaqController(deviceID));
                case MccDaq.FunctionType.Ti:
                    return (new TiDaqController(deviceID));
            }
            return null;
        }

        /// <summary>
        /// Finds Ai tasks that cannot do single-point reads concurrently and that share their
        /// device with another task in the list. Each such task is forced to pacerOverride. Then
        /// every task on that device, whatever its function, gets the fixed 25 ms pacer sleep with
        /// its override flag set, so the Vi controller's Start keeps that value instead of deriving
        /// one. A device may be listed twice, and the second pass repeats the same assignments.
        /// </summary>
        public static void ReviewTasks(List<MccDaqController> taskList)
        {
            List<int> compiDevIDList = new List<int>();

            foreach (MccDaqController controller in taskList)
            {
                if (controller.FunctionType == MccDaq.FunctionType.Ai)
                {
                    if (!(controller.FunctionInfo.singlePtConcurrentSupport))
                    {
                        foreach (MccDaqController task in taskList)
                        {
                            if (task != controller)
                            {
                                if (controller.DeviceID == task.DeviceID)
                                {
                                    controller.PacerOverride = true;
                                    compiDevIDList.Add(controller.DeviceID);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < compiDevIDList.Count; i++)
            {
                for (int j = 0; j < taskList.Count; j++)
                {
                    if (taskList[j].DeviceID == compiDevIDList[i])
                    {
                        taskList[j].pacerThreadSleepTime = usbLowSpeedPacerThreadSleepTime;
                        taskList[j].pacerThreadSleepTimeOverride = true;
                    }
                }
            }
        }

        /// <summary>
        /// True only when every channel index is negative; a null array gives false, but an empty
        /// array gives true because the loop never runs.
        /// </summary>
        public bool IsExtTriggerChannelOnly()
        {
            if (this.channelIndexes == null)
            {
                return false;
            }
            for (int i = 0; i < this.channelIndexes.Length; i++)
            {
                if (this.channelIndexes[i] >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public abstract void ProcessChannels();

        /// <summary>
        /// Resets counters, status and flags for a new run; subclasses call it before starting
        /// their threads. On a non-composite device, a requested rate below the hardware minimum
        /// sets pacerOverride, for example 0.5 against a minimum of 1; this method never clears
        /// that flag.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void Start(ref float scanRate, int numberOfScans)
        {
            this.scanIndex = 0;
            this.scanCount = 0;
            this.readCount = 0;
            this.scanCountOld = scanCount;
            this.readCountOld = readCount;
            checkReadRecycle = false;
            checkScanRecycle = false;
            this.errorMessage = "";
            this.status = MccDaq.Status.Idle;
            this.TaskRunning = false;
            this.started = false;
            this.scanPostSync = false;
            this.numberOfScans = numberOfScans;
            if (!(MccDaq.IsCompositeDevice(deviceID)))
            {
                if (functionInfo.minHWPacedRate > scanRate)
                {
                    this.pacerOverride = true;
                }
            }
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public abstract void Stop();

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void SoftStop()
        {
        }

        /// <summary>
        /// Marks the task started the first time scanCount turns positive. For a non-immediate
        /// trigger, the scans already counted are taken as having happened before this call, so
        /// scanStartTime is moved back by scanCount / scanRate: 50 scans at rate 100 moves it back
        /// by 0.5.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void UpdateStatus()
        {
            if (!this.started && this.scanCount > 0)
            {
                this.started = true;
                if (this.startTrigger.TriggerType != TriggerType.Immediate)
                {
                    this.scanStartTime = Utility.GetCurrentTime();
                    this.scanStartTime -= (double)this.scanCount / this.scanRate;
                }
            }
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void ClearChannels()
        {
            if (this.channelInfoList != null)
            {
                this.channelInfoList.Clear();
            }
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void SetNextScanData(float[,] scanData, float scanRate)
        {
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            timedOut = false;
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void SingleIO(float[,] scanData)
        {
        }

        /// <summary>
        /// Sets errorCode but never clears it; the maximum check runs second, so its code wins if
        /// both checks fail.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public virtual void ValidateTiming(float rate)
        {
            if (rate < this.minScanRate)
                errorCode = 3009;

            if (rate > this.maxScanRate)
                errorCode = 3008;
        }

        /// <summary>
        /// Aligns a paced task to a shared sync time by turning elapsed scans into a sample offset
        /// in the circular buffer. At rate 100 with 2.5 elapsed and 4 channels, 250 scans give 1000
        /// samples, which wrap to 200 when totalCount is 800. Tasks without pacer support, or with
        /// pacerOverride set, are left alone. Counters and recycle flags restart at zero.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public void Synchronize(double syncTime)
        {
            if (!this.functionInfo.pacerSupport || this.pacerOverride)
                return;

            this.scanIndex = (int)(this.scanRate * Utility.GetElapsedTime(this.scanStartTime, syncTime));
            this.scanIndex = (this.scanIndex * this.channelCount) % this.totalCount;
            this.scanCount = 0;
            this.readCount = 0;
            this.scanCountOld = scanCount;
            this.readCountOld = readCount;
            checkReadRecycle = false;
            checkScanRecycle = false;
            this.scanPostSync = true;
        }

        /// <summary>
        /// Restarts the counters from the current buffer position rounded down to a scan boundary:
        /// currentIndex 10 with 4 channels gives 8. A negative position, such as -5 becoming -4, is
        /// clamped to 0. channelCount must be nonzero here.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public void Synchronize()
        {
            scanIndex = ((currentIndex / channelCount) * channelCount);
            if (scanIndex < 0)
                scanIndex = 0;

            this.scanCount = 0;
            this.readCount = 0;
            this.scanCountOld = scanCount;
            this.readCountOld = readCount;
            checkReadRecycle = false;
            checkScanRecycle = false;
        }
        #endregion Methods

        #region Protected Methods

        protected bool IsDeadDeviceErrorCode(int errorCode)
        {
            bool isDeadDeviceErrorCode = false;
            switch (errorCode)
            {
                case BADBOARD:
                case DEADDIGITALDEV:
                case DEADCOUNTERDEV:
                case DEADDACDEV:
                case DEADADCDEV:
                case DEADDEV:
                    isDeadDeviceErrorCode = true;
                    break;

                default:
                    isDeadDeviceErrorCode = false;
                    break;
            }
            return isDeadDeviceErrorCode;
        }

        /// <summary>
        /// Runs while the task runs and errorCode is 0 or one of the three codes tolerated here,
        /// rewriting scanCount from the elapsed time on each pass. The limit test uses the value
        /// stored on the previous pass. With numberOfScans 100, the pass after scanCount first
        /// exceeds 100 clamps it back to 100 and ends the thread; a limit of 0 never ends it this
        /// way.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        protected void ScanPacerThread()
        {
            while (this.TaskRunning && (this.errorCode == 0 ||
                this.errorCode == 145 ||
                this.errorCode == 1035 ||
                this.errorCode == 73))
            {
                int temp = (int)(this.scanRate * Utility.GetElapsedTime(this.scanStartTime, Utility.GetCurrentTime()));
                if ((this.numberOfScans == 0) || (this.scanCount <= this.numberOfScans))
                {
                    this.scanCount = temp;

                    // Re-checked so that a Stop arriving mid-pass does not also wait out a sleep
                    // before its join returns.
                    if (this.TaskRunning)
                    {
                        Thread.Sleep(pacerThreadSleepTime);
                    }
                }
                else
                {
                    this.scanCount = this.numberOfScans;
                    return;
                }
            }
        }

        /// <summary>
        /// Because the list is sorted narrowest first, the first range that contains both limits is
        /// the tightest fit: for limits 0 to 5 among ±1, ±10 and ±20 it returns ±10. When nothing
        /// fits, it falls back to the narrowest range, so the list must not be empty.
        /// </summary>
        internal MccDaq.ResourceInfo GetRangeInfoFromLimits(double upperLimit, double lowerLimit)
        {
            foreach (MccDaq.ResourceInfo rangeInfo in m_supportedRangesList)
            {
                if ((lowerLimit >= rangeInfo.lowerLimit) && (upperLimit <= rangeInfo.upperLimit))
                    return (rangeInfo);
            }
            return (m_supportedRangesList[0]);
        }

        /// <summary>
        /// Orders ranges by width, upper limit minus lower limit. Equal widths compare equal, so
        /// such ranges have no guaranteed order after List.Sort.
        /// </summary>
        internal static int CompareRanges(MccDaq.ResourceInfo range1, MccDaq.ResourceInfo range2)
        {
            float rangeWidth1 = range1.upperLimit - range1.lowerLimit;
            float rangeWidth2 = range2.upperLimit - range2.lowerLimit;
            if (rangeWidth1 == rangeWidth2)
                return (0);
            else if (rangeWidth1 < rangeWidth2)
                return (-1);
            else
                return (1);
        }

        /// <summary>
        /// Returns the flag of the first Di channel or Di port resource on this device whose code
        /// equals port, and false when none matches.
        /// </summary>
        protected bool IsBitWiseConfigurable(int port)
        {
            for (int i = 0; i < this.resourceInfos.Length; i++)
            {
                if (resourceInfos[i].type == MccDaq.ResourceType.DiChannel ||
                    resourceInfos[i].type == MccDaq.ResourceType.DiPort)
                {
                    if (resourceInfos[i].deviceID == deviceID &&
                        resourceInfos[i].code == port)
                        return resourceInfos[i].bitwiseConfigurable;
                }
            }
            return false;
        }

        /// <summary>Gets the first digital port available on this device.
        /// </summary>
        protected int GetFirstDigitalPort()
        {
            for (int i = 0; i < resourceInfos.Length; i++)
            {
                if (resourceInfos[i].type == MccDaq.ResourceType.DiPort &&
                    resourceInfos[i].deviceID == deviceID)
                    return resourceInfos[i].code;
            }
            return -1;
        }

        /// <summary>Gets the first digital port number, and bit offset
        /// Used for discontiguous port numbering
        /// </summary>
        protected void ConvertToFirstDigitalPortAndOffset(int portNum, int bitNum, 
           ref int firstPort, ref int bitOffset)
        {
            // Returns -1 when the device has no Di port resource.
            firstPort = GetFirstDigitalPort();
            int portBitNum = 0;
            portInfoList.TryGetValue(portNum, out portBitNum);
            // A port absent from portInfoList counts as starting at bit 0; a port at offset 8 with
            // bit 3 gives 11.
            bitOffset = portBitNum + bitNum;
        }

        /// <summary>Determine which bit is set from a bit mask
        /// </summary>
        protected int GetBitNumber(int mask)
        {
            // Takes log base 2 and truncates toward zero, so for a mask with several bits set, the
            // position of the highest one results.
            return ((int)(Math.Log(mask) / Math.Log(2)));
        }

        /// <summary>
        /// Reads a fresh resource table rather than the cached resourceInfos and tests the given
        /// bits against the mask of this device's Device resource; any overlapping bit is enough.
        /// </summary>
        protected bool FunctionSupported(MccDaq.SupportMask supportMask)
        {
            MccDaq.ResourceInfo[] resourceInfos = MccDaq.GetResourceInfos();
            for (int i = 0; i < resourceInfos.Length; i++)
            {
                if (resourceInfos[i].type == MccDaq.ResourceType.Device)
                {
                    if (resourceInfos[i].deviceID == deviceID)
                    {
                        if ((resourceInfos[i].mask & (int)supportMask) != 0)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Records the empty-list error and sets Error status, so callers only need to return.
        /// </summary>
        protected bool CheckChannelList()
        {
            if (channelInfoList.Count == 0)
            {
                errorCode = (int)DaqControllerErrorCodes.ChannelListIsEmpty;
                status = MccDaq.Status.Error;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds one driver buffer handle and its element count; Handle 0 means no buffer. Allocate
        /// only grows: a request no larger than the current count reuses the handle and returns the
        /// old count. IsContiguous picks the Win or Std allocator and also the matching free
        /// routine, so it must not change while a handle is held.
        /// </summary>
        protected class Memory
        {
            public int Handle = 0;
            public bool IsContiguous = false;
            int count = 0;

            public int Allocate(int count)
            {
                if (this.count < count)
                {
                    if (this.Handle != 0)
                    {
                        
                        if (this.IsContiguous)
                        {
                            MccDaq.WinBufFree(this.Handle);
                        } else
                        {
                            MccDaq.StdBufFree(this.Handle);
                        }
                        this.Handle = 0;
                    }
                    if (this.IsContiguous)
                    {
                        this.Handle = MccDaq.WinBufAlloc(count);
                    }
                    else
                    {
                        this.Handle = MccDaq.StdBufAlloc(count);
                    }
                    // A failed allocation leaves Handle 0 and reports 0, so callers test the
                    // returned count.
                    if (this.Handle != 0)
                        this.count = count;
                    else
                        this.count = 0;
                }
                return this.count;
            }

            /// <summary>
            /// Follows the same growth rule, but always releases the old handle with WinBufFree and
            /// allocates through WinBufAlloc32.
            /// </summary>
            public int Allocate32(int count)
            {
                if (this.count < count)
                {
                    if (this.Handle != 0)
                    {
                        MccDaq.WinBufFree(this.Handle);
                        this.Handle = 0;
                    }
                    this.Handle = MccDaq.WinBufAlloc32(count);
                    if (this.Handle != 0)
                        this.count = count;
                    else
                        this.count = 0;
                }
                return this.count;
            }

            public int Allocate64(int count)
            {
                if (this.count < count)
                {
                    if (this.Handle != 0)
                    {
                        MccDaq.WinBufFree(this.Handle);
                        this.Handle = 0;
                    }
                    this.Handle = MccDaq.WinBufAlloc64(count);
                    if (this.Handle != 0)
                        this.count = count;
                    else
                        this.count = 0;
                }
                return this.count;
            }

            /// <summary>
            /// Resets count even when there is no handle, so the next Allocate call always
            /// allocates.
            /// </summary>
            public void Free()
            {
                if (this.Handle != 0)
                {
                    if (this.IsContiguous)
                    {
                        MccDaq.WinBufFree(this.Handle);
                    }
                    else
                    {
                        MccDaq.StdBufFree(this.Handle);
                    }
                }
                this.Handle = 0;
                this.count = 0;
            }
        }
        #endregion
    }
} 
