using System;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

namespace RentaZa.TracerDAQ.Instruments
{
    internal class CiDaqController : MccDaqController
    {

        /// <summary>
        /// Constructor for the CiDaqController class
        /// </summary>
        /// <param name="deviceID">System assigned deviceID</param>
        public CiDaqController(int deviceID) : base(deviceID, MccDaq.FunctionType.Ci)
        {
        }


        /// <summary>
        /// Validates the channelInfoList and sets up the channelCount, minScanRate and maxScanRate.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ProcessChannels()
        {
            //make sure channelInfoList is not empty
            if (!CheckChannelList())
                return;

            channelCount = channelInfoList.Count;

            // The pacer override forces the software-paced limits even on hardware that supports
            // pacing.
            if (functionInfo.pacerSupport && !pacerOverride)
            {
                maxScanRate = functionInfo.maxHWPacedRate;
                minScanRate = functionInfo.minHWPacedRate;
            }
            else
            {
                minScanRate = functionInfo.minSWPacedRate;
                maxScanRate = functionInfo.maxSWPacedRate;
            }

        }

        /// <summary>
        /// Starts the scan loops for collecting data
        /// </summary>
        /// <param name="scanRate">Scan Rate in Hz (1/PacerPeroid)</param>
        /// <param name="numberOfScans">The total number of scans desired.</param>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            //make sure channelInfoList is not empty
            if (!CheckChannelList())
                return;

            startingThreadID = Thread.CurrentThread.ManagedThreadId;

            base.Start(ref scanRate, numberOfScans);


            taskMutexList.Clear();
            for (int i = 0; i < channelCount; i++)
            {
                // The named mutex is shared across every process on the machine, so any other task
                // using this device and counter number blocks this one.
                taskMutex = new Mutex(false, "MCC-Daq CioScan Dev#" + deviceID.ToString(CultureInfo.InvariantCulture) +
                                      "Counter#" + channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture));

                // A zero timeout means the call never waits; if any counter is already held, every
                // mutex taken so far is released and Start fails as a whole.
                if (!taskMutex.WaitOne(0, true))
                {
                    //release all mutex that have already been aquired.
                    for (int x = 0; x < taskMutexList.Count; x++)
                        taskMutexList[x].ReleaseMutex();
                    taskMutexList.Clear();

                    status = MccDaq.Status.Error;
                    errorCode = (int)ErrorInfo.ErrorCode.DevUnAvailable;
                    return;
                }//if(!taskMutex.WaitOne(0,true))
                taskMutexList.Add(taskMutex);
            }//end for


            // The requested rate is capped at maxScanRate and raised to at least minHWPacedRate;
            // the result is written back to the caller's scanRate further down.
            this.scanRate = Math.Max(functionInfo.minHWPacedRate, Math.Min(scanRate, maxScanRate));
            dataBufferInXfer = new float[channelCount];
            dataBuffer = new float[channelCount];
            countValueStore = new long[channelCount];
            countValueInit = new long[channelCount];
            countValueFreq = new long[channelCount];
            freqStartTime = new double[channelCount];
            scanLoop = new Thread(ScanLoopThread);
            scanPacer = new Thread(ScanPacerThread);

            //Configure the counter
            for (int i = 0; i < channelCount; i++)
            {
                if (channelInfoList[i].mask == (int)MccDaq.ChannelType.Ctr)
                {
                    errorCode = ulSynchronizer.Config9513(deviceID,
                        channelInfoList[i].channel, (channelInfoList[i].channel - 1) % 5 + 1, false, true);
                    if (errorCode == (int)ErrorInfo.ErrorCode.NoErrors)
                    {
                        errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, (uint)functionInfo.maxCount);
                        // countValueStore starts at the value just loaded, so the first delta in
                        // ScanLoopThread is measured from the preload rather than from zero.
                        countValueStore[i] = functionInfo.maxCount;
                    }

                }
                else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.Ctr32)
                {
                    errorCode = ulSynchronizer.Config8254(deviceID, channelInfoList[i].channel);
                    if (errorCode == (int)ErrorInfo.ErrorCode.NoErrors)
                    {
                        errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, (uint)functionInfo.maxCount);
                        countValueStore[i] = functionInfo.maxCount;
                    }

                }
                else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.CtrFreq)
                {
                    errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, 0);
                }
                else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.CtrEvent)
                {
                    errorCode = ulSynchronizer.CClear(deviceID, channelInfoList[i].channel);
                }

                //if no error, then read in the initial count of the counter
                if (errorCode == (int)ErrorInfo.ErrorCode.NoErrors)
                {
                    freqStartTime[i] = Utility.GetCurrentTime();
                    // The raw first reading is kept in countValueInit, so the scan loop
                    // accumulates only when the counter moves away from it.
                    errorCode = ulSynchronizer.CIn(deviceID, channelInfoList[i].channel, ref currentCountValue);
                    countValueInit[i] = currentCountValue;
                }

                //if error, return
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                {
                    status = MccDaq.Status.Error;
                    for (int x = 0; x < taskMutexList.Count; x++)
                        taskMutexList[x].ReleaseMutex();
                    taskMutexList.Clear();
                    return;
                }//if(errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
            }//for(int i=0;i<channelCount;i++)

            // this.scanRate holds the clamped value, so the caller learns the rate actually used.
            scanRate = this.scanRate; //get the scan rate back (it might have canged)

            //update the value of the SleepTime if the pacerThreadSleepTimeOverride flag isn't set.
            //this flag is set by the MccDaqController.pacerSleepTime property
            if (pacerThreadSleepTimeOverride == false)
                pacerThreadSleepTime = (int)(1000.0F / (2.0F * scanRate));

            // TaskRunning must be true before the threads start, because both loops exit as soon
            // as they see it false.
            TaskRunning = true;
            status = MccDaq.Status.Running;

            scanLoop.Start();

            // The start time is taken after the loop thread starts but before the pacer starts, so
            // the pacer measures from this point.
            scanStartTime = Utility.GetCurrentTime();

            scanPacer.Start();


            initialized = true;
        }

        /// <summary>
        /// Stops the current task
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Stop()
        {
            // Calling Stop when no task is running does nothing, and nothing is released twice.
            if (TaskRunning == true)
            {

                TaskRunning = false;
                // Both threads are joined before the mutexes are released, so no counter is read
                // after another task can claim it.
                scanLoop.Join();
                scanLoop = null;
                scanPacer.Join();
                scanPacer = null;

                status = MccDaq.Status.Idle;

                for (int i = 0; i < taskMutexList.Count; i++)
                    taskMutexList[i].ReleaseMutex();
                taskMutexList.Clear();

            }
        }//Stop()

        /// <summary>
        /// Updates MccDaq.status based on the current state
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void UpdateStatus()
        {
            if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                status = MccDaq.Status.Error;
            else
                status = (TaskRunning) ? MccDaq.Status.Running : MccDaq.Status.Idle;

            base.UpdateStatus();
        }

        /// <summary>
        /// Transfers a scan of counter values to the ScanData array.
        /// </summary>
        /// <param name="scanData">Pointer to the ScanData array.  Contains the first
        /// element of the ScanData Array.</param>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            //make sure channelInfoList is not empty
            if (!CheckChannelList())
                return;

            for (int i = 0; i < channelCount; i++)
            {
                // dataIndex places each value at the slot given to the channel when it was added,
                // not at the loop index.
                scanData[channelInfoList[i].dataIndex] = dataBufferInXfer[i];
            }//for(int i=0;i<channelCount;i++)

            // Values are overwritten in place rather than queued, so an overrun can never occur
            // here.
            bufferOverrun = false;
        }//GetNextScanData


        /// <summary>
        /// Thread for reading counts
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void ScanLoopThread()
        {
            currentCountValue = 0;
            long countValue = 0;

            while (TaskRunning == true)
            {
                // The loop also checks TaskRunning so that Stop does not wait for a full pass over
                // the channels.
                for (int i = 0; i < channelCount && TaskRunning == true; i++)
                {
                    errorCode = ulSynchronizer.CIn(deviceID, channelInfoList[i].channel, ref currentCountValue);

                    if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                        break;

                    //check to see if counter has updated
                    if (currentCountValue != countValueInit[i])
                    {
                        //full scale count returns -(2^31)
                        if (currentCountValue < 0)
                            countValue = currentCountValue + (long)uint.MaxValue + 1;
                        else
                            countValue = currentCountValue;

                        // Counts are only accumulated for the Count scale; the stored values still
                        // update below, so switching scales never replays old counts.
                        if (channelInfoList[i].scale == (int)MccDaq.Scale.Count)
                        {
                            if (!functionInfo.countUp)
                            {
                                // Counting down, a smaller stored value means the counter wrapped.
                                // With maxCount 65535, a stored 3 and a reading of 65533 give 3 -
                                // 65533 + 65536 = 6 counts.
                                if (countValueStore[i] >= countValue)
                                    dataBuffer[i] = Math.Min(float.MaxValue, dataBuffer[i] + (countValueStore[i] - countValue));
                                else
                                    dataBuffer[i] = Math.Min(float.MaxValue, dataBuffer[i] + (countValueStore[i] - countValue + functionInfo.maxCount + 1));
                            }
                            else
                            {
                                // Counting up, a drop means a wrap. With maxCount 65535, a stored
                                // 65530 and a reading of 4 give 4 - 65530 + 65536 = 10 counts.
                                if (countValueStore[i] <= countValue)
                                    dataBuffer[i] = Math.Min(float.MaxValue, dataBuffer[i] + (countValue - countValueStore[i]));
                                else
                                    dataBuffer[i] = Math.Min(float.MaxValue, dataBuffer[i] + (countValue - countValueStore[i] + functionInfo.maxCount + 1));
                            }
                        }//if (channelInfoList[i].scale == MccDaq.Scale.Count)

                        // The adjusted value is kept for the next delta, and the raw value for the
                        // next change check.
                        countValueStore[i] = countValue;
                        countValueInit[i] = currentCountValue;
                    }//if (currentCountValue != countValueInit[i])
                }//for(int i=0; i<channelCount; i++)

                // A read error ends the thread without publishing this pass, so dataBufferInXfer
                // keeps the last complete set.
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                    return;

                for (int i = 0; i < channelCount; i++)
                {
                    // GetNextScanData reads only this copy, never dataBuffer, which the loop may
                    // be updating mid-pass.
                    dataBufferInXfer[i] = dataBuffer[i];
                }//for(int i = 0; i < channelCount; i++)

                //sleep
                Thread.Sleep(pacerThreadSleepTime);
            }
        }

        /// <summary>
        /// Reads the current count of each counter once and moves it into the scanData buffer.
        /// </summary>
        /// <param name="scanData">Pointer the the scanData buffer.  Points to the first element.</param>
        /// <param name="timeOutValue">Not used by counter inputs.</param>
        /// <param name="timedOut">output parameter - always false.</param>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            timedOut = false;

            //make sure channelInfoList is not empty
            if (!CheckChannelList())
                return;

            //get all the mutex for the device
            taskMutexList.Clear();
            for (int i = 0; i < channelCount; i++)
            {
                taskMutex = new Mutex(false, "MCC-Daq CioScan Dev#" + deviceID.ToString(CultureInfo.InvariantCulture) +
                                      "Counter#" + channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture));
                // SingleIO takes the same named mutexes as Start, so it fails with DevUnAvailable
                // while a scan holds any of these counters.
                if (!taskMutex.WaitOne(0, true))
                {
                    //release all the mutexs and return an error.
                    for (int j = 0; j < taskMutexList.Count; j++)
                        taskMutexList[j].ReleaseMutex();
                    taskMutexList.Clear();

                    status = MccDaq.Status.Error;
                    errorCode = (int)ErrorInfo.ErrorCode.DevUnAvailable;
                    return;
                }//if(!taskMutex.WaitOne(0,true))
                taskMutexList.Add(taskMutex);
            }//end for

            //if this is the first time through the this function, then
            //configure the counters.
            if (singleScanData == null)
            {
                // singleScanData being non-null marks the counters as configured; later calls skip
                // configuration and read the current counts.
                singleScanData = new float[channelCount];

                //Configure the counter
                for (int i = 0; i < channelCount; i++)
                {
                    if (channelInfoList[i].mask == (int)MccDaq.ChannelType.Ctr)
                    {
                        errorCode = ulSynchronizer.Config9513(deviceID,
                            channelInfoList[i].channel, (channelInfoList[i].channel - 1) % 5 + 1, false, true);
                        if (errorCode == (int)ErrorInfo.ErrorCode.NoErrors)
                            errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, (uint)functionInfo.maxCount);
                    }
                    else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.Ctr32)
                    {
                        errorCode = ulSynchronizer.Config8254(deviceID, channelInfoList[i].channel);
                        if (errorCode == (int)ErrorInfo.ErrorCode.NoErrors)
                            errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, (uint)functionInfo.maxCount);
                    }
                    else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.CtrFreq)
                    {
                        errorCode = ulSynchronizer.CLoad(deviceID, channelInfoList[i].channel, 0);
                    }
                    else if (channelInfoList[i].mask == (int)MccDaq.ChannelType.CtrEvent)
                    {
                        errorCode = ulSynchronizer.CClear(deviceID, channelInfoList[i].channel);
                    }
                }
            }

            for (int i = 0; i < channelCount; i++)
            {
                errorCode = ulSynchronizer.CIn(deviceID, channelInfoList[i].channel, ref currentCountValue);

                //check for errors
                if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                    break;

                // Channels with NoScale or lower report 0 instead of the raw count.
                if (channelInfoList[i].scale > (int)MccDaq.Scale.NoScale)
                {
                    singleScanData[i] = currentCountValue;
                }//if (channelInfoList[i].scale > (int)MccDaq.Scale.NoScale)
                else //no scale
                {
                    singleScanData[i] = 0.0F;
                }//else (channelInfoList[i].scale == (int)MccDaq.Scale.NoScale)

            }//for (int i = 0; i < channelCount; i++)


            // On an error, scanData is left untouched and the loop above stops at the first
            // failing channel.
            if (errorCode != (int)ErrorInfo.ErrorCode.NoErrors)
                status = MccDaq.Status.Error;
            else
            {
                for (int i = 0; i < channelCount; i++)
                {
                    scanData[channelInfoList[i].dataIndex] = singleScanData[i];
                }//for (int i = 0; i < channelCount; i++)
                scanCount = 1;
                status = MccDaq.Status.Idle;
            }

            //release all the mutexs
            for (int i = 0; i < taskMutexList.Count; i++)
                taskMutexList[i].ReleaseMutex();
            // The mutexes are released on both the success and the error path, so a single read
            // never keeps the counters locked.
            taskMutexList.Clear();

        }//public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)


        /// <summary>
        /// Adds a MccDaq.ChannelInfo object to the list of channels to use during
        /// Start, and SingleIO funtions
        /// </summary>
        /// <param name="channelInfo">the MccDaq.ChannelInfo object to add to the list
        /// of active channels.</param>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {

            // The error code is cleared first, so an earlier failure does not carry over to this
            // call.
            errorCode = (int)ErrorInfo.ErrorCode.NoErrors;

            // Each check below sets both errorCode and an Error status and adds nothing on
            // failure.
            if (!MccDaq.DeviceDetected(deviceID, false))
            {
                errorCode = (int)ErrorInfo.ErrorCode.BadBoardType;
                status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.CiChannel)
            {
                errorCode = (int)ErrorInfo.ErrorCode.BadChannelType;
                status = MccDaq.Status.Error;
                return;
            }

            //Check to see if counter supported
            if (!FunctionSupported(MccDaq.SupportMask.CiSupport))
            {
                errorCode = (int)ErrorInfo.ErrorCode.FunctionNotSupported;
                status = MccDaq.Status.Error;
                return;
            }

            //check for valid channel
            if (channelInfo.channel < 0 || channelInfo.channel > functionInfo.numberOfChannels - 1)
            {
                errorCode = (int)ErrorInfo.ErrorCode.BadChannelType;
                status = MccDaq.Status.Error;
                return;
            }

            //check to see if the channel is already in the list, if it is, return error.
            for (int i = 0; i < channelInfoList.Count; i++)
            {
                // The same counter may not appear twice; duplicates would take the same named
                // mutex twice and get two data slots.
                if (channelInfoList[i].channel == channelInfo.channel)
                {
                    errorCode = (int)ErrorInfo.ErrorCode.BadChannelList;
                    status = MccDaq.Status.Error;
                    return;
                }//if
            }//for

            // The data index equals the list position at insert time, so slots stay dense from 0
            // in the order channels were added.
            channelInfo.dataIndex = channelInfoList.Count;
            channelInfoList.Add(channelInfo);

        }//AddChannel
    }//class
}//namespace
