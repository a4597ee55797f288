using System;
using RentaZa.TracerDAQ.Instruments;
using System.ServiceProcess;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Fires strip-chart captures at fixed intervals. Elapsed time is tracked as samples counted
    /// divided by scan rate, not by reading the clock, except when resuming from a pause.
    /// </summary>
    public class TimeIntervalTriggerDelegate : ITrigModule
    {
        #region Private Members

        StripChartTriggerTypeTimeInterval m_Owner;

        DateTime m_AcquireStartTime;       // Time the StripChart status changes to Running
        DateTime m_CurrentTriggerTime;
        TimeSpan m_Interval;
        TimeSpan m_StopConditionTimespan;  // The total acquisition time
        Int32 m_TotalSampleCount;            //// the total number of samples so far
        Boolean m_Starting;
        Boolean m_Paused;
        Boolean m_StartImmediately;
        DateTime m_LastBufferEndTime;
        Status m_StripChartStatus;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The owning StripChartTriggerTypeTimeInterval object</param>
        public TimeIntervalTriggerDelegate(StripChartTriggerTypeTimeInterval owner)
        {
            m_Owner = owner;
            // The first trigger is the owner's ScanStartTime unless StartImmediately replaces it
            // on the first buffer.
            m_CurrentTriggerTime = m_Owner.ScanStartTime;
            m_Interval = m_Owner.IntervalTimespan;
            m_StartImmediately = m_Owner.StartImmediately;
            m_TotalSampleCount = 0;
            m_Starting = false;
            m_Paused = false;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the total aquisition timespan.
        /// </summary>
        /// <returns>TimeSpan</returns>
        public TimeSpan StopConditionTimespan()
        {
            m_StopConditionTimespan = m_Owner.DisplayableStopConditionTimespan;
            return m_StopConditionTimespan;
        }

        /// <summary>
        /// Returns the number of samples per trigger.
        /// </summary>
        /// <returns>Double</returns>
        public Double GetSamplesPerTrigger()
        {
            // Example: a 1000 Hz scan rate with a 2 s acquire span gives 2000 samples per trigger.
            return m_Owner.ScanRate * m_Owner.AcquireTimespan.TotalSeconds;
        }

        /// <summary>
        /// Tests to see if the Custom Trigger Condition has been met.  If it has
        /// been met, then return the scanIndex relative to the original scanDataBuffer.
        /// This amount is needed to locate the start of the trigger.
        /// </summary>
        /// <param name="scanDataBuffer">buffer to be tested</param>
        /// <param name="scanRate">scanRate</param>
        /// <param name="scanIndex">index of the scandata buffer where the trigger condition was met</param>
        /// <param name="displayMode">What the StripChart should use as its X Axis.</param>
        /// <param name="triggerTime">Sets the m_TriggerTime associated with the current scan data.</param>
        /// <returns>True if the trigger has been met, False otherwise</returns>
        public Boolean TrigConditionMet(Single[,] scanDataBuffer, Single scanRate, ref Int32 scanIndex, ref CustomTriggerDisplayMode displayMode, ref DateTime triggerTime)
        {
            // No samples are counted while paused. StatusChanged adds the pause gap when
            // acquisition resumes.
            if (m_StripChartStatus == Status.Paused)
            {
                return false;
            }

            if (m_Starting)
            {
                DateTime dateTime = DateTime.Now;
                // Truncated to whole seconds. For example, 12:00:05.730 becomes 12:00:05, so
                // triggers fall on second boundaries.
                DateTime dateTime1 = new DateTime(dateTime.Year, dateTime.Month,
                    dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                if (m_StartImmediately)
                    m_CurrentTriggerTime = dateTime1;
                m_AcquireStartTime = dateTime1;
                m_TotalSampleCount = 0;
                m_Starting = false;
            }
            // The buffer start equals acquire start plus samples so far divided by rate. Example:
            // 5000 samples at 1000 Hz gives 5000 ms. The milliseconds are computed in double precision.
            TimeSpan bufferAcquireStartTime = TimeSpan.FromMilliseconds((Double)m_TotalSampleCount / scanRate * 1000);
            DateTime bufferReadStartTime = m_AcquireStartTime.Add(bufferAcquireStartTime);
            TimeSpan bufferAcquireTime = TimeSpan.FromMilliseconds(((Double)m_TotalSampleCount + scanDataBuffer.GetLength(1)) / scanRate * 1000);
            DateTime bufferReadTime = m_AcquireStartTime.Add(bufferAcquireTime);

            m_LastBufferEndTime = bufferReadTime;

            // This advances by at most one interval per buffer.
            if (m_CurrentTriggerTime < bufferReadStartTime)
                m_CurrentTriggerTime = m_CurrentTriggerTime.Add(m_Interval);
            // The trigger must fall in the half-open span from buffer start to buffer end.
            if (bufferReadStartTime <= m_CurrentTriggerTime
                && bufferReadTime > m_CurrentTriggerTime)
            {
                TimeSpan readSpan = m_CurrentTriggerTime.Subtract(bufferReadStartTime);
                // Example: a trigger 0.25 s after buffer start at 1000 Hz gives scanIndex 250.
                scanIndex = Convert.ToInt32(Math.Abs(readSpan.TotalSeconds) * scanRate);

                triggerTime = m_CurrentTriggerTime;    // set StripChart's m_TriggerTime property
                m_CurrentTriggerTime = m_CurrentTriggerTime.Add(m_Interval);
                // After a trigger, the count advances by one acquire span of samples, not by this
                // buffer's width.
                m_TotalSampleCount += Convert.ToInt32(m_Owner.AcquireTimespan.TotalSeconds * scanRate);

                displayMode = CustomTriggerDisplayMode.TimespanRemaining;
                return true;
            }
            else
            {
                // The buffer's second dimension is its sample count.
                m_TotalSampleCount += scanDataBuffer.GetLength(1);
                displayMode = CustomTriggerDisplayMode.TimespanRemaining;
                return false;
            }
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// This method is called when the StripChart Status property
        /// changes.  Upon receiving a Running state, the trigger delegate
        /// either starts a new acquisition or resumes after a pause.
        /// </summary>
        /// <param name="statusEventArgs">StatusEventArgs</param>
        public void StatusChanged(StatusEventArgs statusEventArgs)
        {
            DateTime dt = DateTime.Now;
            // Stored first so TrigConditionMet sees Paused on the very next buffer.
            m_StripChartStatus = statusEventArgs.Status;
            if (m_StripChartStatus == Status.Paused) // a pause/resume button on the StripChart has been pressed
            {
                m_Paused = true;
            }
            else if (m_StripChartStatus == Status.Running)
            {
                // Running after a pause resumes. Any other Running change marks a fresh start,
                // which resets the clock and count on the next buffer.
                if (m_Paused)
                {
                    TimeSpan timeSpan = dt.Subtract(m_LastBufferEndTime);
                    // Converts the pause gap into samples so the sample timeline keeps pace with
                    // wall-clock time. Example: a 3 s pause at 1000 Hz adds 3000.
                    m_TotalSampleCount += Convert.ToInt32((timeSpan.TotalMilliseconds * m_Owner.ScanRate) / 1000.0);

                    if (m_CurrentTriggerTime <= dt)
                    {
                        timeSpan = dt.Subtract(m_CurrentTriggerTime);
                        // Example: with a 2 s interval and a trigger 7 s overdue, 3.5 + 1 = 4.5
                        // is floored to 4, so 8 s is added and the next trigger lands 1 s ahead.
                        int numIntervalsSinceLastTrigger = Convert.ToInt32(Math.Floor((timeSpan.Duration().TotalMilliseconds / m_Interval.TotalMilliseconds) + 1));
                        // The skip is rounded to whole seconds, so fractional intervals do not add
                        // up exactly.
                        TimeSpan trigTime = new TimeSpan(0, 0, 0,
                            Convert.ToInt32(numIntervalsSinceLastTrigger * m_Interval.TotalSeconds));
                        m_CurrentTriggerTime = m_CurrentTriggerTime.Add(trigTime);

                    }
                    m_Paused = false;
                }
                else
                    m_Starting = true;
            }
        }

        #endregion

        #region Private Methods

        private void SetWindowsTimerServiceState(Boolean enableService)
        {
            ServiceController windowsTimerController = new ServiceController("W32Time");
            if (enableService == true)
            {
                if (windowsTimerController.Status.Equals(ServiceControllerStatus.Stopped)
                    || windowsTimerController.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    windowsTimerController.Start();
                }
            }
            else if (windowsTimerController.CanStop
                && windowsTimerController.Status.Equals(ServiceControllerStatus.Stopped) == false
                && windowsTimerController.Status.Equals(ServiceControllerStatus.StopPending) == false)
            {
                /// Stop the Windows Timer Service
                windowsTimerController.Stop();
            }
        }
        #endregion
    }
}
