/*
 * Reads analog inputs one channel at a time through single-value Vin calls; CreateController picks
 * this controller for Ai functions without pacer support, so the scan is paced in software. Start
 * takes a per-device named mutex and reads every channel once. It then launches a loop thread that
 * keeps rereading all channels into a staging buffer, and a pacer thread that turns elapsed time
 * into scanCount. GetNextScanData copies the latest completed values to the caller by dataIndex.
 * Stop clears TaskRunning, joins both threads and releases the mutex.
 */
using System;
using System.Globalization;
using System.Threading;

using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    internal class ViDaqController : MccDaqController
    {
        #region Constructors

        public ViDaqController(int deviceID)
            :base(deviceID, MccDaq.FunctionType.Ai)
        {}

        #endregion

        
        #region Methods              
        /// <summary>
        /// Must run before Start: Start clamps the requested rate to maxScanRate, which stays 0
        /// until this method sets it, and with 0 the rate collapses to the hardware minimum.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void ProcessChannels()
        {
            if (!CheckChannelList())
                return;
            channelCount = channelInfoList.Count;
            this.maxScanRate = this.functionInfo.maxHWPacedRate;
            this.minScanRate = this.functionInfo.minHWPacedRate;
        }
             
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void Start(ref float scanRate, int numberOfScans)
        {
            if (!CheckChannelList())
                return;
            startingThreadID = Thread.CurrentThread.ManagedThreadId;
            base.Start(ref scanRate, numberOfScans);
            // Named per device, so a second start on the same device, from any process, fails
            // immediately instead of waiting. ReleaseMutex must later run on this same thread, the
            // one recorded in startingThreadID.
            this.taskMutex = new Mutex(false, "MCC-Daq ViScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture));
            if (!(this.taskMutex.WaitOne(0, true)))
            {
                this.status = MccDaq.Status.Error;
                return;
            }
            // A request of 500 with maxScanRate 100 and minimum 1 runs at 100; on success the
            // clamped value is written back to the caller's scanRate.
            this.scanRate = Math.Max(this.functionInfo.minHWPacedRate,
                Math.Min(scanRate, this.maxScanRate));
            this.dataBufferInXfer = new float[channelCount];
            this.dataBuffer = new float[channelCount];
            this.scanLoop = new Thread(this.ScanLoopThread);
            scanLoop.Name = "ViScanLoop";
            this.scanPacer = new Thread(this.ScanPacerThread);
            scanPacer.Name = "ViScanPacer";
            
            this.errorCode = 0;
            int tempIndex = 0;
            for (int j = 0; j < channelInfoList.Count; j++)
            {
                // This first pass fills dataBufferInXfer, so GetNextScanData has values before the
                // loop thread completes its first pass.
                errorCode = this.ulSynchronizer.Vin
                (
                   deviceID,
                   channelInfoList[j].channel,
                   channelInfoList[j].scale,
                   out dataBufferInXfer[tempIndex++],
                   options
                );
                if (errorCode != 0) break;
            }

            // Two nonzero codes count as success here; on any other failure the mutex is released
            // and no thread is started.
            if (errorCode != 0 && errorCode != 145 &&
                errorCode != 1035)
            {
                this.status = MccDaq.Status.Error;
                this.taskMutex.ReleaseMutex();
            }
            else
            {
                scanRate = this.scanRate;

                if (!pacerThreadSleepTimeOverride)
                {
                    // Half the scan period in milliseconds, truncated: rate 10 gives 50, and any
                    // rate above 500 gives 0.
                    this.pacerThreadSleepTime = (int)(1000 / (2 * scanRate));
                }
                this.TaskRunning = true;
                this.status = MccDaq.Status.Running;
                // The loop may start before scanStartTime is stamped, but the pacer, which reads
                // it, starts only after.
                this.scanLoop.Start();
                this.scanStartTime = Utility.GetCurrentTime();
                this.scanPacer.Start();
            }
            this.initialized = true;
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void Stop()
        {
            // Clearing TaskRunning first lets both threads leave their loops before the joins. A
            // loop thread that already returned on an error leaves TaskRunning true, so this still
            // joins and releases; with no task running the call does nothing.
            if (this.TaskRunning)
            {
                this.TaskRunning = false;
                this.scanLoop.Join();
                this.scanLoop = null;
                this.scanPacer.Join();
                this.scanPacer = null;
                this.status = MccDaq.Status.Idle;
                this.taskMutex.ReleaseMutex();
            }
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void UpdateStatus()
        {
            if (!CheckChannelList())
                return;

            // Any nonzero errorCode reports Error, including the codes the scan loop tolerates.
            if (this.errorCode != 0)
            {
                this.status = MccDaq.Status.Error;
            }
            else
            {
                this.status = this.TaskRunning ? MccDaq.Status.Running :
                    MccDaq.Status.Idle;
            }
            base.UpdateStatus();
        }
        
        
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            if (!CheckChannelList())
                return;
            // Element i of the transfer buffer belongs to channelInfoList[i], and dataIndex places
            // it in the caller's array. Only the latest scan is kept, so bufferOverrun is always
            // false.
            for (int i = 0; i < channelCount; i++)
            {                
                scanData[channelInfoList[i].dataIndex] = dataBufferInXfer[i];
            }
            bufferOverrun = false;
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        private void ScanLoopThread()
        {
            int tempIndex;

            while (this.TaskRunning)
            {
                tempIndex = 0;
                for (int j = 0; j < channelInfoList.Count; j++)
                {
                    if (!(this.TaskRunning))
                        break;
                    this.errorCode = this.ulSynchronizer.Vin(deviceID,
                        channelInfoList[j].channel,
                        this.channelInfoList[j].scale,
                        out this.dataBuffer[tempIndex], options);
                    tempIndex++;
                    if (errorCode != 0) break;
                }

                if (errorCode != 0 &&
                    errorCode != 145 &&
                    errorCode != 1035)
                    return;

                for (int i = 0; i < channelCount; i++)
                {
                    this.dataBufferInXfer[i] = this.dataBuffer[i];
                }
                Thread.Sleep(pacerThreadSleepTime);
            }
        }

        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void SingleIO(float[] scanData, double timeOutValue, out bool timedOut)
        {
            timedOut = false;
            if (!CheckChannelList())
                return;
            // Uses a differently named per-device mutex taken without waiting, and refuses while a
            // scan task runs. Unlike the scan path, any nonzero code counts as an error here.
            Mutex singleMutex = new Mutex(false, "MCC-Daq TiScan Dev#" + this.deviceID.ToString(CultureInfo.InvariantCulture));
            if (this.TaskRunning || !(singleMutex.WaitOne(0, true)))
            {
                this.status = MccDaq.Status.Error;
                return;
            }
            // Allocated at the channel count of the first call and reused by later calls.
            if (this.singleScanData == null)
            {
                this.singleScanData = new float[channelCount];
            }            
            int tempIndex = 0; 
            for (int j = 0; j < channelInfoList.Count; j++)
            {
                errorCode = this.ulSynchronizer.Vin
                (
                   deviceID,
                   channelInfoList[j].channel,
                   channelInfoList[j].scale,
                   out singleScanData[tempIndex++],
                   options
                );
                if (errorCode != 0) break;
            }

            if (this.errorCode != 0)
                this.status = MccDaq.Status.Error;

            else
            {
                for (int i = 0; i < channelCount; i++)
                {
                    scanData[channelInfoList[i].dataIndex] = singleScanData[i];
                }

                // A completed single read counts as one scan.
                this.scanCount = 1;
                this.status = MccDaq.Status.Idle;
            }
            singleMutex.ReleaseMutex();
        }

        /// <summary>
        /// Checks run in order: device detected, Ai channel type, device Ai support, channel number
        /// from 0 to numberOfChannels - 1, then no duplicate channel number. The first failing
        /// check sets errorCode and Error status and adds nothing. With 8 channels, channel 8 is
        /// rejected.
        /// </summary>
        [Obfuscation(ApplyToMembers = true, Exclude = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo)
        {
            this.errorCode = 0;
            if (!MccDaq.DeviceDetected(deviceID, false))
            {
                this.errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                this.status = MccDaq.Status.Error;
                return;
            }

            if (channelInfo.type != MccDaq.ResourceType.AiChannel)
            {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

            if (!FunctionSupported(MccDaq.SupportMask.AiSupport))
            {
                this.errorCode = (int)DaqControllerErrorCodes.ChannelTypeNotSupported;
                this.status = MccDaq.Status.Error;
                return;
            }

            if ((channelInfo.channel < 0) || (channelInfo.channel > functionInfo.numberOfChannels - 1))
            {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

            for (int i = 0; i < channelInfoList.Count; i++)
            {
                if (channelInfoList[i].channel == channelInfo.channel)
                {
                    this.errorCode = (int)DaqControllerErrorCodes.DuplicateChannel;
                    this.status = MccDaq.Status.Error;
                    return;
                }
            }

            // dataIndex is the channel's order of addition, so the first channel added fills
            // scanData[0].
            channelInfo.dataIndex = channelInfoList.Count;
            channelInfoList.Add(channelInfo);
        }        
        #endregion
    }

}
