namespace TracerDAQ.Applications
{
#region Enumerations
    public enum DownloadMode
    {
        Binary,
        Text
    }
    /// <summary>
    /// Values match operating-system major version numbers, with -1 and 0 kept for failure and
    /// unknown.
    /// </summary>
    public enum OS_MJVERSION
    {
        OS_MJ_VERSION_ERROR = -1,
        OS_MJ_VERSION_UNKNOWN = 0,
        OS_MJ_VERSION_NT4 = 4,
        OS_MJ_VERSION_NT5 = 5,
        OS_MJ_VERSION_VISTA = 6
    }
    internal enum ControlState
    {
        Initializing,
        Initialized
    }
    public enum ETriggerType
    {
        None,  // (Manual) - default value if it wasn't specifically set
        Internal,
        External,
        TimeInterval
    }
    public enum EStopCondition
    {
        /// <summary>
        /// Stops once a set count of triggers has been processed.
        /// </summary>
        eNumberOfTriggers, // finish processing data at a specific count
        eTimespan          // finish processing data at a specific time.
    }
    /// <summary>
    /// The tab indexes of a trigger page's settings: Scan, Arm, Stop.
    /// </summary>
    public enum ETabs
    {
        eScanTab,
        eArmTab,
        eStopTab
    }
    
    /// <summary>
    /// Codes that the applications compare with InstrumentException.ErrorCode: invalid DAQ input
    /// settings, and the driver's code for output data that could not keep up with the pacer.
    /// PacerOverrunError is the output underrun that the function generator detects by the
    /// driver's text "The FIFO went empty", slows down and restarts on (code 78,
    /// FunctionGenerator.DeviceAndData.cs).
    /// </summary>
    internal static class ErrorCode
    {
        public const int DaqConfiguration = (int)RentaZa.TracerDAQ.Instruments.DaqConfigErrorCodes.DaqSettingsPrimaryConfigInvalid;
        public const int PacerOverrunError = 78;
    }
#endregion
   #region delegates
    internal delegate void
    ProcessNumericUpDownValueChanged(System.Windows.Forms.NumericUpDown sender);
    internal delegate void 
    ProcessNumericUpDownEdit(System.Windows.Forms.NumericUpDown sender);
#endregion

}
