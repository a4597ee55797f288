namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Provides the status of the DaqModule.
    /// </summary>
	internal struct DaqModuleStatus
	{
        /// <summary>
        /// Contains the current status as held by the DaqModule.
        /// </summary>
		public Status Status;

        /// <summary>
        /// Contains the number of scans that have been processed
        /// by the daqModule. ScanCount is valid continuously as long
        /// as the DaqModule is running a scan.
        /// </summary>
		public int ScanCount;

        /// <summary>
        /// Contains the error code for the operation; for a scan, anywhere before
        /// JobComplete, the error code will be 0, since the error code isn't actually
        /// set until the scan completes. At JobComplete time, the error code will
        /// contain the error from the scan; if the error is greater than zero
        /// then the scan failed; otherwise the scan completed it went smoothly
        /// and either has overruns or its stopped because it hit a stopping point
        /// as determined by user input.
        /// </summary>
		public int ErrorCode;

        /// <summary>
        /// Contains the error message associated with the error code.
        /// This will always be something meaningful.
        /// </summary>
		public string ErrorMessage;

        /// <summary>
        /// Populates the status data structure.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="scanCount">The scan count.</param>
        /// <param name="errorMessage">The error message.</param>
		public void Populate(Status status, int scanCount, string errorMessage)
		{
			// This overload always sets ErrorCode to -1 for calls that give no code.
			Status = status;
			ScanCount = scanCount;
			// -1 is not greater than zero, so by the ErrorCode rule it does not read as a failed
			// scan.
			ErrorCode = -1;
			ErrorMessage = errorMessage;
		}

        /// <summary>
        /// Populates the status data structure with an error message.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="scanCount">The scan count.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorMessage">The error message.</param>
        public void Populate(Status status, int scanCount, int errorCode, string errorMessage)
        {
            Status = status;
            ScanCount = scanCount;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
	}
}
