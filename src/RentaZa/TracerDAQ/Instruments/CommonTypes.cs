/*
 * Defines the shared vocabulary of the instrument code: plug-in interfaces for acquisition,
 * alarms, export, math, measurement, scaling and triggering, the owner interface modules query,
 * the enums and numeric error codes they exchange, one summary struct and several callback
 * delegate signatures. There is no executable logic. The plug-in interfaces share one convention:
 * a two-dimensional float scan buffer plus a start index, a scan count and the scan rate, so one
 * buffer can be handed to each kind of module in turn. The three error-code enums occupy separate
 * numeric blocks (1000s, 2000s, 3000s), so the int-based error delegates can carry any of them
 * without two meaning the same number. Enums marked with Editor or TypeConverter attributes get
 * custom editing or text conversion in design-time property grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using RentaZa.TracerDAQ;

namespace RentaZa.TracerDAQ.Instruments
{
    #region DAQ Controller Error Codes

    /// <summary>
    /// NoErrors is 0, then the values restart at 3000 and count up by one: ChannelListIsEmpty is
    /// 3001 and DeviceTimedOutOnStart is 3010. Inserting a member in the middle renumbers every
    /// member after it.
    /// </summary>
    public enum DaqControllerErrorCodes
    {
        #region Error Codes

        NoErrors = 0,
        DeviceNotDetected = 3000,
        ChannelListIsEmpty,
        DuplicateChannel,
        GainQueueNotSupported,
        NonContiguousChannels,
        InconsistentGains,
        InvalidChannel,
        ChannelTypeNotSupported,
        MaxScanRateExceeded,
        MinScanRateExceeded,
        DeviceTimedOutOnStart,

        #endregion
    }
    #endregion

    #region Interface IAlarmModule

    /// <summary>
    /// One call evaluates the window of scans given by startScanIndex and numberOfScans and
    /// condenses it into a single AlarmState for the whole window.
    /// </summary>
    public interface IAlarmModule
    {
        AlarmState ProcessData(float[,] scanDataBuffer, int startScanIndex, int numberOfScans, float scanRate);
    }

    #endregion

    #region Interface IApplicationConfigModule

    /// <summary>
    /// Both methods share one binary stream. BinaryReader reads values in sequence with no names or
    /// markers, so RecallApplicationConfig must read exactly the types, in exactly the order, that
    /// SaveApplicationConfig wrote. Otherwise later reads get misaligned data or hit the end of the
    /// stream.
    /// </summary>
    public interface IApplicationConfigModule
    {
        void SaveApplicationConfig(System.IO.BinaryWriter binaryWriter);
        void RecallApplicationConfig(System.IO.BinaryReader binaryReader);

    }

    #endregion

    #region Interface IDaqModule
    /// <summary>
    /// The acquisition back end. Initialize receives the owner, whether the module serves as
    /// primary or auxiliary, and a filter, and Initialized reports whether that has happened.
    /// Configurations travel as plain object, so each implementation defines and checks its own
    /// config type.
    /// </summary>
    internal interface IDaqModule
    {
        bool Initialized { get; }
        void Initialize(IOwner owner, ModuleType type, DaqFilter daqFilter);
        string CompanyName { get; }
        Image CompanyLogo { get; }
        /// <summary>
        /// GetConfigStreamMaxLength, GetConfigStream and ConvertStreamToConfig form a round trip: a
        /// config written to a MemoryStream can be turned back into a config object by the same
        /// module.
        /// </summary>
        int GetConfigStreamMaxLength();
        System.IO.MemoryStream GetConfigStream();
        object ConvertStreamToConfig(System.IO.MemoryStream configStream);
        string[] GetDeviceIdentifiers();
        bool IsConfigUserEditable { get; }
        bool PacerOverride { get; }
        /// <summary>
        /// The owner window parents the dialog, and the returned DialogResult lets the caller tell
        /// acceptance from cancellation.
        /// </summary>
        System.Windows.Forms.DialogResult ShowConfigDialog(object config, IWin32Window owner);
        /// <summary>
        /// Scan-rate bounds come back as floats and the largest packet as a count.
        /// MaxScanRateExceeded and MinScanRateExceeded name the matching controller errors.
        /// </summary>
        float GetMaxScanRate();
        float GetMinScanRate();
        int GetMaxPacketSize();
        Range[] GetChannelRanges();
        /// <summary>
        /// scanRate is passed by ref, so the implementation can overwrite the caller's variable.
        /// Callers should read it back after the call rather than assume the requested rate was
        /// kept. The second overload adds a scan count.
        /// </summary>
        DaqModuleStatus Start(ref float scanRate);
        DaqModuleStatus Start(ref float scanRate, int numberOfScans);
        DaqModuleStatus SingleIO(float[] scanData);
        DaqModuleStatus GetStatus();
        /// <summary>
        /// The caller supplies the array to be filled. An overrun is reported only through the ref
        /// flag, not through a return value or exception, so the flag has to be checked after each
        /// call.
        /// </summary>
        void GetNextScanData(float[] scanData, ref bool bufferOverrun);
        void SetNextScanData(float[,] scanData, float scanRate);
        /// <summary>
        /// ValidateConfig takes only the config. ReviewConfig and UpdateConfig also take a
        /// DaqFilter, and ReviewConfig's extra flag says whether the config is a temporarily
        /// recalled one.
        /// </summary>
        bool ValidateConfig(object config);
        bool ReviewConfig(object config, DaqFilter daqFilter, bool recallingTempConfig);
        void UpdateConfig(object config, DaqFilter daqFilter);
        object GetConfig();
        DaqFilter GetDaqFilter();
        DaqModuleStatus Synchronize();
        bool UsingHiResRate(float rate);
        void CopyConfigClusters(ConfigCluster[] sourceClusters);
        void Stop();
        int GetTaskCount();
	}

    #endregion

    #region Interface IExportModule

    /// <summary>
    /// GetFileFormats lists format names, and one of them comes back as fileFormat in ProcessData.
    /// ProcessData also receives channel names, 64-bit timestamps, a delimiter string, a precision
    /// and the memo list, along with the usual window of scans.
    /// </summary>
    public interface IExportModule
    {
        string[] GetFileFormats();
        void Close();
        void ProcessData(
            string path,
            string fileFormat,
            string[] channelNames,
            Int64[] timestamps,
            string dataDelimiter,
            float[,] scanDataBuffer,
            int startScanIndex,
            int numberOfScans,
            float scanRate,
            int precision,
            List<Memo> memoList);
    }

    #endregion

    #region Interface IItem

    /// <summary>
    /// Links an item to the Control that owns it and a TypeTag string. IOwner exposes a TypeTag of
    /// the same kind.
    /// </summary>
    internal interface IItem
    {
        Control Owner { get; }
        string TypeTag { get; }
    }

    #endregion

    #region Interface IMathModule

    /// <summary>
    /// ProcessData takes one of the names from GetFunctions and returns a new float array instead
    /// of a status. The scale factors are supplied with each call rather than held by the module.
    /// </summary>
    public interface IMathModule
    {
        string[] GetFunctions();
        float[] ProcessData(
            string function,
            float[,] visualDataBuffer,
            int startScanIndex,
            int numberOfScans,
            float[] scaleFactors,
            float scanRate);
    }

    #endregion

    #region Interface IMeasureModule

    /// <summary>
    /// The bool array flags which measurements to compute, and results come back as a
    /// two-dimensional Measure array.
    /// </summary>
    public interface IMeasureModule
    {
        Measure[,] ProcessData(float[,] scanDataBuffer, bool[] measure, int startScanIndex, int numberOfScans, float scanRate);
    }

    #endregion

    #region Interface IOwner
    /// <summary>
    /// The host as modules see it: current counts of lanes, channels and alarms next to their Max
    /// limits. The item queries take the caller's ModuleType, so primary and auxiliary callers can
    /// get different answers.
    /// </summary>
    internal interface IOwner
    {
        int NumberOfLanes { get; }
        int NumberOfChannels { get; }
        int NumberOfAlarms { get; }

        int MaxLanes { get; }
        int MaxChannels { get; }
        int MaxAlarms { get; }
        int MaxMarkers { get; }

        bool DesignMode { get; }

        System.Drawing.Color ForeColor { get; set; }
        System.Drawing.Color BackColor { get; set; }

        string TypeTag { get; }
        int GetMaxItems(ModuleType callerModuleType);
        int GetNumberOfItems(ModuleType callerModuleType);
        List<string> GetItemNames(ModuleType callerModuleType);

        /// <summary>
        /// These three are settable, so any module holding an IOwner can replace the host's
        /// DaqSettings, ChannelGroup or TriggerSource, not just read them.
        /// </summary>
        DaqSettings DaqSettings { get;  set; }
        ChannelGroup ChannelGroup { get; set; }
        TriggerSource TriggerSource { get; set; }
    }

    #endregion

    #region Interface IScaleModule

    /// <summary>
    /// Returns nothing, so results can reach the caller only by writing into the buffer passed in
    /// (arrays are passed as references) or into the module's own state.
    /// </summary>
    public interface IScaleModule
    {
        void ProcessData(float[,] scanDataBuffer, float scanRate);
    }

    #endregion

    #region Interface ITrigModule

    /// <summary>
    /// TrigConditionMet returns whether the trigger fired. Its scan index, display mode and trigger
    /// time are ref parameters: the caller sets them, and the module may overwrite them to pass
    /// results back.
    /// </summary>
    public interface ITrigModule
    {
        TimeSpan StopConditionTimespan();
        bool TrigConditionMet(float[,] scanDataBuffer, float scanRate, ref int scanIndex, ref CustomTriggerDisplayMode mode, ref DateTime triggerTime);
        double GetSamplesPerTrigger();
    }

    #endregion

    #region Enum ActiveStatus

    /// <summary>
    /// Members are numbered implicitly from Ready = 0 to WaitingForRestart = 10, so reordering them
    /// changes their integer values.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ActiveStatus
    {
        Ready,
        Armed,
        Triggered,
        AutoTriggered,
        Scanning,
        Stopped,
        Paused,
        Started,
        Resumed,
        Waiting,
        WaitingForRestart,
    }

    #endregion

    #region Enum AdjustDirection

    /// <summary>
    /// The values are -1 and +1, so the cast value works as a sign. For example, a step of 5
    /// multiplied by (int)Down gives -5.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum AdjustDirection
    {
        Down = -1,
        Up = 1,
    }

    #endregion

    #region Enum AdjustLevel

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum AdjustLevel
    {
        Coarse,
        Medium,
        Fine,
    }

    #endregion

    #region Enum AlarmState

    /// <summary>
    /// Implicit values run NoAlarm 0, Warning 1, Alarm 2, so integer comparison puts Alarm above
    /// Warning above NoAlarm.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum AlarmState
    {
        NoAlarm,
        Warning,
        Alarm,
    }
    #endregion

    #region Enum ChangeNature

    /// <summary>
    /// Each member above Generic is a distinct power of two, so members can be combined with
    /// bitwise OR and tested with AND. For example, Trigger | Scale is 0x24, and 0x24 &amp; Scale
    /// is non-zero. Generic is 0, carries no bit and cannot be detected with AND. Without a Flags
    /// attribute, ToString on a combined value gives the number (36) rather than member names.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum ChangeNature
    {
        Generic = 0x00,
        ChannelEnable = 0x01,
        MarkerEnable = 0x02,
        // At this point we start lumping changes into categories
        Trigger = 0x04,
        Pattern = 0x08,
        Pulse = 0x10,
        Scale = 0x20,
        Timing = 0x40,

        /// <summary>
        /// The two reset levels are separate bits, so one value can carry both, 0x180.
        /// </summary>
        PartialReset = 0x80,
        FullReset = 0x100,

        /// <summary>
        /// This bit can be ORed onto any other member. For example, Scale | IgnoreDesignMode is
        /// 0x220.
        /// </summary>
        IgnoreDesignMode = 0x200
    }

    #endregion

    #region Enum Condition

    /// <summary>
    /// Four fixed comparisons take values 0 to 3, and Custom is 4.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum Condition
    {
        LessThan,
        LessThanOrEqual,
        GreaterThanOrEqual,
        GreaterThan,
        Custom,
    }

    #endregion

    #region Enum ConfigId

    /// <summary>
    /// Eight user slots, User0 = 0 through User7 = 7.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum ConfigId
    {
        User0,
        User1,
        User2,
        User3,
        User4,
        User5,
        User6,
        User7,
    }

    #endregion

    #region Enum ConfigHandling

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ConfigHandling
    {
        Native,
        User,
        History,
    }

    #endregion

    #region Enum CountStyle

    /// <summary>
    /// Chooses whether a count is expressed as a time span or as a number of scans.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum CountStyle
    {
        TimeSpan,
        Scans,
    }

    #endregion

    #region Enum CounterWidth
    public enum CounterWidth
    {
        Sixteen,
        ThirtyTwoLow,
        ThirtyTwoHigh,
        ThirtyTwo,
    }
    #endregion

    #region Enum CriticalChange

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum CriticalChange
    {
        Popup,
        AutoApply,
        AutoDiscard,
    }

    #endregion

    #region Enum CustomTriggerMode

    /// <summary>
    /// This is the type of the mode that ITrigModule.TrigConditionMet passes back by ref.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum CustomTriggerDisplayMode
    {
        None,
        TimespanRemaining,
    }

    #endregion

    #region Enum DaqConfigErrorCodes

    /// <summary>
    /// FirstDaqConfigErrorCode (2000) and LastDaqConfigErrorCode (2008) bracket the real codes 2001
    /// to 2007. A code is one of them exactly when it lies strictly between the two: 2007 passes,
    /// 2008 does not.
    /// </summary>
    internal enum DaqConfigErrorCodes
    {
        #region Error Codes

        FirstDaqConfigErrorCode = 2000,
        DaqSettinmgsConfigInvalid = 2001,
        DaqSettingsFilterInvalid = 2002,
        DaqSettingsInvalid = 2003,
        DaqSettingsPrimaryConfigInvalid = 2004,
        DaqSettingsAuxConfigInvalid = 2005,
        DaqSettingsExtTriggeyConfigInvalid = 2006,
        HardwareResourceAlreadyInUse = 2007,
        /// <summary>
        /// This member has no explicit value, so it takes 2008, one past the previous member. A new
        /// code added just before it pushes it up automatically.
        /// </summary>
        LastDaqConfigErrorCode,
        #endregion
    }
    #endregion

    #region Enum DaqGenerator

    /// <summary>
    /// The Editor attribute makes property grids edit this enum with DaqGeneratorEditor instead of
    /// the default drop-down.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Editor(typeof(DaqGeneratorEditor), typeof(UITypeEditor))]
    public enum DaqGenerator
    {
        Internal,
        External,
    }
    #endregion

    #region Enum DataFormat

    public enum DataFormat
    {
        Raw,
        Scaled,
    }

    #endregion

    #region Enum DataSource

    /// <summary>
    /// Same editor arrangement as DaqGenerator, with a third History member (value 2).
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Editor(typeof(DataSourceEditor), typeof(UITypeEditor))]
    public enum DataSource
    {
        Internal,
        External,
        History,
    }

    #endregion

    #region Enum Delimiter

    /// <summary>
    /// Holds only the choice of delimiter. IExportModule receives the delimiter as a string, so the
    /// characters are not stored here.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum Delimiter
    {
        Comma,
        Space,
        Tab,
        Semicolon,
    }
    #endregion

    #region Enum Destination

    /// <summary>
    /// Thirty-two members, Lane0 = 0 to Lane31 = 31, so the integer value is the lane index.
    /// ProbeTypeConverter-style text conversion comes from DestinationTypeConverter.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [TypeConverter(typeof(DestinationTypeConverter))]
    public enum Destination
    {
        Lane0,
        Lane1,
        Lane2,
        Lane3,
        Lane4,
        Lane5,
        Lane6,
        Lane7,
        Lane8,
        Lane9,
        Lane10,
        Lane11,
        Lane12,
        Lane13,
        Lane14,
        Lane15,
        Lane16,
        Lane17,
        Lane18,
        Lane19,
        Lane20,
        Lane21,
        Lane22,
        Lane23,
        Lane24,
        Lane25,
        Lane26,
        Lane27,
        Lane28,
        Lane29,
        Lane30,
        Lane31,
    }

    #endregion

    #region Enum DigitalWidth

    public enum DigitalWidth
    {
        OneBit,
        EightBits,
        SixteenBits,
        PortBased,
    }
    #endregion

    #region Enum Direction

    public enum Direction
    {
        Increment,
        Decrement,
    }
    #endregion

    #region Enum Edition

    public enum Edition
    {
        Standard,
        Professional,
    }
    #endregion

    #region Enum ErrorAction

    /// <summary>
    /// Travels with the instrument, config and DirectX error delegates to say how the receiver
    /// should respond to an error.
    /// </summary>
    internal enum ErrorAction
    {
        NoAction,
        ShowErrorDialog,
        ShowDaqConfigDialog,
    }

    #endregion

    #region Enum ImageFileFormat

    /// <summary>
    /// The eight member names match properties of System.Drawing.Imaging.ImageFormat.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum ImageFileFormat
    {
        Bmp,
        Emf,
        Exif,
        Gif,
        Jpeg,
        Png,
        Tiff,
        Wmf,
    }
    #endregion

    #region Enum InstrumentErrorCode

    /// <summary>
    /// Names the family an error code belongs to, because codes from several sources share the int
    /// errorCode parameter.
    /// </summary>
    internal enum InstrumentErrorCodeType
    {
        InstrumentErrorCode,
        UniversalLibraryErrorCode,
        DaqConfigErrorCode,
        DirectXErrorCode,
        TryCatchErrorCode,
    }

    /// <summary>
    /// FirstInstrumentErrorCode is 1000 and each following member adds one, blank lines included,
    /// so ActionInvalid is 1001, TriggerSourceInvalid is 1117 and LastInstrumentErrorCode is 1118.
    /// Inserting a member in the middle renumbers every member after it.
    /// </summary>
    internal enum InstrumentErrorCodes
    {
        #region Error Codes

        FirstInstrumentErrorCode = 1000,
        ActionInvalid,
        ActionExportDataInvalid,
        ActionPlaybackStartInvalid,
        ActionRunInvalid,
        ActionSaveDataInvalid,
        AlarmColorInvalid,
        AlarmConditionInvalid,
        AlarmGroupInvalid,
        AlarmLatencyInvalid,
        AlarmNameInvalid,
        AlarmNotificationInvalid,
        AlarmNumberInvalid,
        AlarmProximityInvalid,
        AlarmSourceInvalid,
        AuxConfigInvalid,
        AuxFilterInvalid,
        AuxSettingsInvalid,
        BorderStyleInvalid,
        ChannelColorInvalid,
        ChannelDestinationInvalid,
        ChannelGroupInvalid,
        ChannelNumberInvalid,
        ChannelNameInvalid,
        ColorInvalid,
        ColorSchemeInvalid,
        ConfigFileCorrupt,
        ConfigFileFormatInvalid,
        ConfigFileInvalid,
        ConfigFileRecallError,
        ConfigFileSaveError,
        ConfigFileVersionInvalid,
        ConfigFolderInvalid,
        ConfigIdInvalid,
        ContrastInvalid,
        CountStyleInvalid,
        DaqConfigInvalid,
        DaqFilterInvalid,
        DaqGeneratorInvalid,
        DaqSettingsInvalid,
        DataSourceInvalid,
        DelimiterInvalid,
        DeviceInitializationError,
        DeviceRefreshError,
        DMABufferTooSmall,
        DutyCycleInvalid,

        ExportDelimiterInvalid,
        ExportEngineInvalid,
        ExportFileFormatInvalid,
        ExportFolderInvalid,
        ExternalDataInvalid,
        FileFormatInvalid,
        FilterInvalid,
        FunctionInvalid,
        HistoryDataInvalid,
        HistoryFileInvalid,
        HistoryFolderInvalid,
        LaneGroupInvalid,
        LaneLabelInvalid,
        LaneNumberInvalid,
        LaneRangeInvalid,
        LaneRangeStyleInvalid,
        LogFileCorrupt,
        LogFileFormatInvalid,
        LogFileVersionInvalid,
        MarkerColorInvalid,
        MarkerGroupInvalid,
        MarkerNumberInvalid,
        MarkerOrientationInvalid,

        MathChannelColorInvalid,
        MathChannelInvalid,
        MemoryAllocationError,
        NoCustomExportModuleError,
        NoDataSpecified,
        NoDataToSaveError,
        NoExportDataError,
        NumberOfAlarmsInvalid,
        NumberOfChannelsInvalid,
        NumberOfLanesInvalid,
        PathInvalid,
        PatternAmplitudeInvalid,
        PatternDutyCycleInvalid,
        PatternGateRatioInvalid,
        PatternInvalid,
        PatternRateMultiplierInvalid,
        PatternTypeInvalid,
        PlaybackModeInvalid,
        PlaybackRateInvalid,
        PlotStyleInvalid,
        PrinterError,
        ProbeInvalid,
        PulseDutyCycleInvalid,
        PulseFrequencyInvalid,
        PulseInitialStateInvalid,
        PulseInvalid,

        SaveAnnotationError,
        ScaleInvalid,
        ScanRateInvalid,
        ScanStartTimeInvalid,
        ScanTimeoutInvalid,
        ScanTimespanInvalid,
        SelectionTimeInvalid,
        SnapshotFileFormatInvalid,
        SnapshotFolderInvalid,
        SnapshotImageNotAvailable,
        SnapshotSaveError,
        SweepEndFrequencyInvalid,
        SweepInvalid,
        SweepModeInvalid,
        SweepStartFrequencyInvalid,
        SweepTimeInvalid,
        TimebaseFrequencyInvalid,
        TimebaseInvalid,
        TimebaseScaleInvalid,
        TriggerCountInvalid,
        TriggerModeInvalid,
        TriggerSlopeInvalid,
        TriggerSourceInvalid,
        LastInstrumentErrorCode,
        #endregion
    }
    #endregion

    #region Enum MemoType

    /// <summary>
    /// DaqArm is last with value 10. Appending new members keeps the earlier values unchanged.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum MemoType
    {
        DaqStart,
        DaqStop,
        DaqPause,
        DaqResume,
        DaqError,
        DaqTrig,
        DaqTimeout,
        LogStart,
        LogStop,
        User,
        DaqArm,
    }

    #endregion

    #region Enum MenuPage

    /// <summary>
    /// The pages have explicit values 0 to 5, and None is -1, outside that range. default(MenuPage)
    /// is Channels, not None.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum MenuPage
    {
        None = -1,
        Channels = 0,
        Markers = 1,
        Display = 2,
        Math = 3,
        MemosEdit = 4,
        MemosView = 5,
    }

    #endregion

    #region Enum ModuleType

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum ModuleType
    {
        Primary,
        Auxiliary,
    }

    #endregion

    #region Enum Multiplier

    /// <summary>
    /// Explicit values equal the factor, so (int)X4 is 4.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum Multiplier
    {
        X1 = 1,
        X2 = 2,
        X3 = 3,
        X4 = 4,
        X5 = 5,
        X6 = 6,
        X7 = 7,
        X8 = 8,
        X9 = 9,
        X10 = 10,
    }
    #endregion

    #region Enum Notification

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum Notification
    {
        VisualOnly,
        VisualAndHardware,
    }
    #endregion

    #region Enum Orientation

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum Orientation
    {
        Vertical,
        Horizontal,
    }

    #endregion

    #region Enum Origin

    /// <summary>
    /// Three values: -1, 0 and +1.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Origin
    {
        FromBelow = -1,
        NotKnown = 0,
        From = 1,
    }

    #endregion

    #region Enum PatternType

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum PatternType
    {
        Flat,
        Square,
        Pulse,
        Sine,
        Triangle,
        Ramp,
        Random,
        Arbitrary,
    }

    #endregion

    #region Enum Probe

    /// <summary>
    /// Values are implicit 0 to 3, so (int)X100 is 2, not 100. Unlike Multiplier, the factor cannot
    /// be taken from the integer value. Text display goes through ProbeTypeConverter.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [TypeConverter(typeof(ProbeTypeConverter))]
    public enum Probe
    {
        X1,
        X10,
        X100,
        X1000,
    }

    #endregion

    #region Enum PropertyIncrement

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum PropertyIncrement
    {
        Fine,
        Normal,
        Course,
    }

    #endregion

    #region Enum PulseState

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum PulseState
    {
        Low,
        High,
    }

    #endregion

    #region Enum RangeStyle

    /// <summary>
    /// Fixed is 0, Auto is 1 and NonOverlapped is 2.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum RangeStyle
    {
        Fixed,
        Auto,
        NonOverlapped,
    }

    #endregion

    #region Enum PlotStyle

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Editor(typeof(PlotStyleEditor), typeof(UITypeEditor))]
    public enum PlotStyle
    {
        Solid,
        Dashed,
        Dots,
    }

    #endregion

    #region Enum Slope

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Editor(typeof(SlopeEditor), typeof(UITypeEditor))]
    public enum Slope
    {
        Rising,
        Falling,
    }

    #endregion

    #region Enum Selection

    /// <summary>
    /// Contiguous blocks: Timebase 0, Player 1, Math 2, markers 3 to 34, lanes 35 to 66, upper
    /// handles 67 to 98, lower handles 99 to 130, channels 131 to 178, trigger Y 179 to 210,
    /// trigger X 211 to 242, references 243 to 274. A member's position within its block is its
    /// value minus the block's first member; for example, Lane5 is 40 and 40 minus 35 gives 5.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Selection
    {
        /// <summary>
        /// Because None is -1, Timebase falls to 0, so default(Selection) is Timebase, not None.
        /// </summary>
        None = -1,

        Timebase,
        Player,
        Math,

        Marker0,
        Marker1,
        Markerk2,
        Marker3,
        Marker4,
        Marker5,
        Marker6,
        Marker7,
        Marker8,
        Marker9,
        Marker10,
        Marker11,
        Marker12,
        Marker13,
        Marker14,
        Marker15,
        Marker16,
        Marker17,
        Marker18,
        Marker19,
        Marker20,
        Marker21,
        Marker22,
        Marker23,
        Marker24,
        Marker25,
        Marker26,
        Marker27,
        Marker28,
        Marker29,
        Marker30,
        Marker31,


        Lane0,
        Lane1,
        Lane2,
        Lane3,
        Lane4,
        Lane5,
        Lane6,
        Lane7,
        Lane8,
        Lane9,
        Lane10,
        Lane11,
        Lane12,
        Lane13,
        Lane14,
        Lane15,
        Lane16,
        Lane17,
        Lane18,
        Lane19,
        Lane20,
        Lane21,
        Lane22,
        Lane23,
        Lane24,
        Lane25,
        Lane26,
        Lane27,
        Lane28,
        Lane29,
        Lane30,
        Lane31,

        Lane0Upper, 
        Lane1Upper,  
        Lane2Upper,
        Lane3Upper, 
        Lane4Upper,
        Lane5Upper,  
        Lane6Upper,  
        Lane7Upper,  
        Lane8Upper,  
        Lane9Upper,  
        Lane10Upper, 
        Lane11Upper, 
        Lane12Upper, 
        Lane13Upper, 
        Lane14Upper, 
        Lane15Upper, 
        Lane16Upper, 
        Lane17Upper, 
        Lane18Upper, 
        Lane19Upper, 
        Lane20Upper, 
        Lane21Upper, 
        Lane22Upper, 
        Lane23Upper, 
        Lane24Upper, 
        Lane25Upper, 
        Lane26Upper, 
        Lane27Upper, 
        Lane28Upper, 
        Lane29Upper, 
        Lane30Upper, 
        Lane31Upper, 

        Lane0Lower, 
        Lane1Lower, 
        Lane2Lower, 
        Lane3Lower, 
        Lane4Lower, 
        Lane5Lower, 
        Lane6Lower, 
        Lane7Lower, 
        Lane8Lower, 
        Lane9Lower, 
        Lane10Lower,
        Lane11Lower,
        Lane12Lower,
        Lane13Lower,
        Lane14Lower,
        Lane15Lower,
        Lane16Lower,
        Lane17Lower,
        Lane18Lower,
        Lane19Lower,
        Lane20Lower,
        Lane21Lower,
        Lane22Lower,
        Lane23Lower,
        Lane24Lower,
        Lane25Lower,
        Lane26Lower,
        Lane27Lower,
        Lane28Lower,
        Lane29Lower,
        Lane30Lower,
        Lane31Lower,

        Channel0,
        Channel1,
        Channel2,
        Channel3,
        Channel4,
        Channel5,
        Channel6,
        Channel7,
        Channel8,
        Channel9,
        Channel10,
        Channel11,
        Channel12,
        Channel13,
        Channel14,
        Channel15,
        Channel16,
        Channel17,
        Channel18,
        Channel19,
        Channel20,
        Channel21,
        Channel22,
        Channel23,
        Channel24,
        Channel25,
        Channel26,
        Channel27,
        Channel28,
        Channel29,
        Channel30,
        Channel31,
        Channel32,
        Channel33,
        Channel34,
        Channel35,
        Channel36,
        Channel37,
        Channel38,
        Channel39,
        Channel40,
        Channel41,
        Channel42,
        Channel43,
        Channel44,
        Channel45,
        Channel46,
        Channel47,

        Trigger0Y,
        Trigger1Y,
        Trigger2Y,
        Trigger3Y,
        Trigger4Y,
        Trigger5Y,
        Trigger6Y,
        Trigger7Y,
        Trigger8Y,
        Trigger9Y,
        Trigger10Y,
        Trigger11Y,
        Trigger12Y,
        Trigger13Y,
        Trigger14Y,
        Trigger15Y,
        Trigger16Y,
        Trigger17Y,
        Trigger18Y,
        Trigger19Y,
        Trigger20Y,
        Trigger21Y,
        Trigger22Y,
        Trigger23Y,
        Trigger24Y,
        Trigger25Y,
        Trigger26Y,
        Trigger27Y,
        Trigger28Y,
        Trigger29Y,
        Trigger30Y,
        Trigger31Y,

        Trigger0X,
        Trigger1X,
        Trigger2X,
        Trigger3X,
        Trigger4X,
        Trigger5X,
        Trigger6X,
        Trigger7X,
        Trigger8X,
        Trigger9X,
        Trigger10X,
        Trigger11X,
        Trigger12X,
        Trigger13X,
        Trigger14X,
        Trigger15X,
        Trigger16X,
        Trigger17X,
        Trigger18X,
        Trigger19X,
        Trigger20X,
        Trigger21X,
        Trigger22X,
        Trigger23X,
        Trigger24X,
        Trigger25X,
        Trigger26X,
        Trigger27X,
        Trigger28X,
        Trigger29X,
        Trigger30X,
        Trigger31X,

        Reference0,
        Reference1,
        Reference2,
        Reference3,
        Reference4,
        Reference5,
        Reference6,
        Reference7,
        Reference8,
        Reference9,
        Reference10,
        Reference11,
        Reference12,
        Reference13,
        Reference14,
        Reference15,
        Reference16,
        Reference17,
        Reference18,
        Reference19,
        Reference20,
        Reference21,
        Reference22,
        Reference23,
        Reference24,
        Reference25,
        Reference26,
        Reference27,
        Reference28,
        Reference29,
        Reference30,
        Reference31Marker,
    }

    #endregion

    #region Enum ChannelScale

    /// <summary>
    /// ToAutoScale is 0, followed by 1-2-5 steps from To1mVPerDiv = 1 through To1VPerDiv = 10 up to
    /// To1000VPerDiv = 19. Text conversion and grid editing use the named converter and editor.
    /// </summary>
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [TypeConverter(typeof(ScaleTypeConverter)), Editor(typeof(ScaleEditor), typeof(UITypeEditor))]
    public enum ChannelScale
    {
        ToAutoScale,
        To1mVPerDiv,
        To2mVPerDiv,
        To5mVPerDiv,
        To10mVPerDiv,
        To20mVPerDiv,
        To50mVPerDiv,
        To100mVPerDiv,
        To200mVPerDiv,
        To500mVPerDiv,
        To1VPerDiv,
        To2VPerDiv,
        To5VPerDiv,
        To10VPerDiv,
        To20VPerDiv,
        To50VPerDiv,
        To100VPerDiv,
        To200VPerDiv,
        To500VPerDiv,
        To1000VPerDiv,
    }

    #endregion

    #region Enum ColorScheme

    /// <summary>
    /// Custom is 0, so default(ColorScheme) is Custom. The preset schemes follow from 1 to 11.
    /// </summary>
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [TypeConverter(typeof(ColorSchemeTypeConverter)), Editor(typeof(ColorSchemeEditor), typeof(UITypeEditor))]
    public enum ColorScheme
    {
        Custom,

        Lcd1,
        Lcd2,
        SeaGreen,
        DeepSea,
        BigTop,
        Rainbow,
        WhiteGold,
        YellowGold,
        NavyBlue,
        Maroon,
        Midnight,
    }

    #endregion

    #region Enum PlaybackRate

    /// <summary>
    /// Starts at -3, and the implicit values continue -2, -1, 0, 1, 2, 3, so X1 is 0 and X1000 is
    /// 3. default(PlaybackRate) is therefore X1.
    /// </summary>
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [TypeConverter(typeof(PlaybackRateTypeConverter))]
    public enum PlaybackRate
    {
        X0Pt001 = -3,
        X0Pt01,
        X0Pt1,
        X1,
        X10,
        X100,
        X1000,
    }

    #endregion

    #region Structure RangeInfo

    /// <summary>
    /// Summarizes device capacity: channel counts per kind, alarm and lane counts, the scan-rate
    /// bounds and the channel ranges. Copying the struct copies the counts but shares the same
    /// ranges array, and a default instance has ranges null.
    /// </summary>
    public struct RangeInfo
    {
        public int numberOfAiChannels;
        public int numberOfTiChannels;
        public int numberOfDiChannels;
        public int numberOfCiChannels;
        public int numberOfAoChannels;
        public int numberOfDoChannels;
        public int numberOfCoChannels;
        public int numberOfAlarms;
        public int numberOfLanes;
        public float minScanRate;
        public float maxScanRate;
        public Range[] ranges;
    }

    #endregion

    #region Delegate Definitions

    internal delegate void InternalErrorDelegate(string errorArgument, string errorMessage);

    /// <summary>
    /// errorCode is a plain int, so codes from any family can be passed. The ErrorAction says what
    /// the receiver should do next.
    /// </summary>
    internal delegate void InstrumentErrorDelegate(int errorCode, string errorMessage, ErrorAction action);

    internal delegate void DaqConfigErrorDelegate(DaqConfigErrorCodes errorCode, string errorMessage, ErrorAction action);

    internal delegate void DirctXErrorDelegate(int errorCode, string errorMessage, ErrorAction action);

    /// <summary>
    /// The argument may hold several ChangeNature bits ORed together, so handlers should test bits
    /// rather than compare for equality.
    /// </summary>
    internal delegate void PropertyChangedDelegate(ChangeNature changeNature);

    internal delegate void SimpleDelegate();

    internal delegate void ExecuteActionDelegate(Action action);

    /// <summary>
    /// Takes the target path, start time, a scan-count span, whether appending is allowed, and a
    /// scan-count offset.
    /// </summary>
    internal delegate void AsyncLogDataDelegate(string path, DateTime startTime, int startScanCount, int endScanCount, bool allowAppend, int scanCountOffset);
    internal delegate void AppendSysMemoDelegate(MemoType memoType);
    #endregion
}
