namespace RentaZa.TracerDAQ.Instruments {
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Drives counter outputs of three kinds, chosen by each channel's mask: 2 for chipset counters
    /// programmed through registers, 7 for timer outputs and 9 for pulse outputs. Any other mask
    /// gets a mutex, but no hardware is programmed for it.
    /// </summary>
    internal class CoDaqController : MccDaqController {

        /// <summary>
        /// Refreshed from the driver in ProcessChannels and SetNextScanData. The base clock is
        /// indexed by row position in the channel list, so it holds one entry per channel.
        /// </summary>
        MccDaq.CounterOutputClockInfo counterOutputClockInfo = new MccDaq.CounterOutputClockInfo();

        public CoDaqController(int deviceID)
            : base(deviceID, MccDaq.FunctionType.Co) {
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void ProcessChannels() {
            if (!this.CheckChannelList()) {
                return;
            }
                
            //  If there are no channels, report this to the caller
            if (base.channelInfoList.Count == 0) {
                // An empty channel list is reported as an error status rather than raised as an
                // exception.
                base.errorCode = (int)DaqControllerErrorCodes.ChannelListIsEmpty;
                base.status = MccDaq.Status.Error;
            } else {
                // Get the current timer output configuration information
                MccDaq.GetCounterOutputClockInfo(base.deviceID, ref this.counterOutputClockInfo);
                
                //  Save the important information to the Controller           
                base.maxScanRate = this.counterOutputClockInfo.coMaxHWPacedRate[0]; 
                // Only the first entry of the hardware-paced rate arrays is used for the
                // controller-wide limits.
                base.minScanRate = this.counterOutputClockInfo.coMinHWPacedRate[0];
                base.channelCount = this.channelInfoList.Count;

                // Build a list of chipsets and channels per chipset
                // The port where the counter's mode register exists is : 1 + 4 * (Chipset#-1), where the chipset # ranges from 1-10
                // An array of chipset numbers is built, per counter channel.
                // An array of bit masks is built, indicating counters per chipset.
                for (int i = 0; i < this.channelCount; i++) {
                    // Only mask-2 channels belong to a chipset. Timer and pulse outputs are
                    // programmed through the driver instead.
                    if (base.channelInfoList[i].mask == 2) {

                        // Five counters share one chipset, and channels count from 1. Channels 1
                        // to 5 map to chipset 1 and channels 6 to 10 to chipset 2. For example,
                        // ceil(7 / 5) = 2.
                        int chipset = (int)Math.Ceiling(((float)base.channelInfoList[i].channel / 5));
                        // Each chipset appears once. The code list and the mask list stay
                        // parallel, so index j in one matches index j in the other.
                        if (!this.chipsetCodeList.Contains(chipset)) {
                            this.chipsetCodeList.Add(chipset);
                            // A new mask starts at zero, and the second loop ORs the channel bits
                            // into it.
                            this.chipsetMaskList.Add(0);
                        }
                    }
                    this.channelInfoList[i].upperLimit = this.functionInfo.maxHWPacedRate;
                    this.channelInfoList[i].lowerLimit = this.functionInfo.minHWPacedRate;
                    // Scale is set to 1 when the board can vary duty cycle and to 0 when it
                    // cannot.
                    this.channelInfoList[i].scale = this.functionInfo.dutyCycleSupport ? 1 : 0;
                } 
                // Now calculate the channel bit mask, per chipset#, to enable each channel
                for (int i = 0; i < this.channelCount; i++) {
                    if (base.channelInfoList[i].mask == 2) {

                        // The chipset number is worked out the same way as in the loop above, so
                        // the lookup below always finds a matching entry.
                        int chipset = (int)Math.Ceiling(((float)base.channelInfoList[i].channel / 5));
                        for (int j = 0; j < this.chipsetCodeList.Count; j++) {
                            if (this.chipsetCodeList[j] == chipset) {
                                // The bit inside a chipset is (channel - 1) % 5. Channel 7 sets
                                // bit 1, so chipset 2 gets a mask of 0x02. Channels 6 and 8
                                // together give 0x05.
                                this.chipsetMaskList[j] |= (1 << (((base.channelInfoList[i].channel - 1) % 5)));
                            }
                        }
                    }
                }
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Start(ref float scanRate, int numberOfScans) {
            if (!this.CheckChannelList()) {
                return;
            }
            // Records the thread that started the scan. The mutexes taken below are owned by this
            // thread.
            this.startingThreadID = Thread.CurrentThread.ManagedThreadId;
            base.Start(ref scanRate, numberOfScans);

            // SetNextScanData must run before Start, because it creates and fills the transfer
            // buffer.
            if (this.dataBufferOutXfer == null) {
                base.status = MccDaq.Status.Error;
                base.errorCode = 0x0000043B;  //  BAD_BUFFER_STATE;
                return;
            } else {

                //  Create the Mutex objects that are used to ensure that the counter output channels are
                //  not shared with other users.
                this.taskMutexList.Clear();
                for (int i = 0; i < (int)this.channelCount; i++) {
                    // Timer and pulse channels (mask 7 or 9) use a "TmrScan" name and all others
                    // use "CioScan". Both names carry the device and channel, so another process
                    // using the same counter contends for the same named mutex.
                    if ((this.channelInfoList[i].mask != 9) && (this.channelInfoList[i].mask != 7)) {
                        string objectName = "MCC-Daq CioScan Dev#" + base.deviceID.ToString(CultureInfo.InvariantCulture) + "Counter#" + this.channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture);
                        base.taskMutex = new System.Threading.Mutex(false, objectName);
                    } else {
                        string objectName = "MCC-Daq TmrScan Dev#" + base.deviceID.ToString(CultureInfo.InvariantCulture) + "Counter#" + this.channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture);
                        base.taskMutex = new System.Threading.Mutex(false, objectName);
                    }
                    // The zero timeout returns at once rather than blocking. When the wait fails,
                    // every mutex already taken in this pass is released so that no channel stays
                    // reserved.
                    if (!this.taskMutex.WaitOne(0, true)) {
                        // Could not get a valid Mutex, so release them
                        // and exit.
                        for (int j = 0; j < this.taskMutexList.Count; j++) {
                            this.taskMutexList[j].ReleaseMutex();
                        }
                        this.taskMutexList.Clear();
                        base.status = MccDaq.Status.Error;
                        base.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
                        return;
                    } else {
                        this.taskMutexList.Add(base.taskMutex);
                        
                    }
                }

                // The pacer thread is created here but only started after every channel has been
                // programmed.
                base.scanRate = this.functionInfo.baseClock;
                base.scanPacer = new Thread(new ThreadStart(base.ScanPacerThread));
                int portLocation = 0;
                for (int i = 0; i < this.channelCount; i++) {
                    if (base.channelInfoList[i].mask == 2) {

                        // Boards with up to 10 channels space the chipset ports 4 apart, and
                        // larger boards space them 2 apart. Channel 7 maps to port 5 on a small
                        // board and to port 3 on a large one.
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (((base.channelInfoList[i].channel - 1) / 5)));   
                        } else {
                            portLocation = 1 + (2 * (((base.channelInfoList[i].channel - 1) / 5)));
                        }


                        // Column 6 carries the clock exponent, offset by 0xa when passed to
                        // Config9513. Column 0 enables the output. Config9513 leaves the port
                        // selection changed, so the port is written again below.
                        this.errorCode = this.ulSynchronizer.Config9513(base.deviceID, base.channelInfoList[i].channel, (int)this.dataBufferOutXfer[i, 6] + 0xa, (this.dataBufferOutXfer[i, 0] != 0F), (numberOfScans != 0) ? false : true); //  Config9513 changes port to A-3
                        if (this.errorCode != 0) {
                            this.status = MccDaq.Status.Error;
                            for (int j = 0; j < this.taskMutexList.Count; j++) {
                                this.taskMutexList[j].ReleaseMutex();
                            }
                            this.taskMutexList.Clear();
                            return;
                        } else {
                            // Channel + 100 addresses the second load register of the same
                            // counter. Column 5 goes there, and column 4 goes into the main
                            // register on the next line.
                            this.ulSynchronizer.CLoad(base.deviceID, 100 + base.channelInfoList[i].channel, (uint)this.dataBufferOutXfer[i, 5]);
                            this.ulSynchronizer.CLoad(base.deviceID, base.channelInfoList[i].channel, (uint)this.dataBufferOutXfer[i, 4]);
                            this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0xc0 + (int)(1 << ((base.channelInfoList[i].channel - 1) % 5)));          //  enable the source sel
                            this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0x40 + (int)(1 << ((base.channelInfoList[i].channel - 1) % 5)));          //  enable the gate sel
                            // Column 3 chooses the pulse polarity. Zero arms the counter for a low
                            // pulse, and any other value arms it for a high pulse.
                            if (this.dataBufferOutXfer[i, 3] == 0F) {
                                this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, (int)(0xe0 + ((uint)(((base.channelInfoList[i].channel - 1) % 5) + 1))));     //  Armed - low pulse
                            } else {
                                this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, (int)(0xe8 + ((uint)(((base.channelInfoList[i].channel - 1) % 5) + 1))));      //  armed - high pulse
                            }
                        }
                        

                    } else if (base.channelInfoList[i].mask == 7) {

                        // The timer is always stopped first and restarted only when enabled, so a
                        // disabled channel stays stopped.
                        this.ulSynchronizer.TimerOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                        if (this.dataBufferOutXfer[i, 0] != 0F) {
                            double pFreq = this.dataBufferOutXfer[i, 1];
                            this.errorCode = this.ulSynchronizer.TimerOutStart(this.deviceID, this.channelInfoList[i].channel, ref pFreq);    //  start the counter
                        }
                        // The error code is checked even when the channel was disabled and no
                        // start was attempted.
                        if (this.errorCode != 0) {
                            this.status = MccDaq.Status.Error;
                            for (int j = 0; j < this.taskMutexList.Count; j++) {
                                this.taskMutexList[j].ReleaseMutex();
                            }
                            this.taskMutexList.Clear();
                            return;
                        }

                    } else if (base.channelInfoList[i].mask == 9) {

                        this.ulSynchronizer.PulseOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                        if (this.dataBufferOutXfer[i, 0] != 0F) {
                            // The frequency is rounded to two decimal places before it is passed
                            // to the driver.
                            double frequency = Math.Round((double)this.dataBufferOutXfer[i, 1], 2);
                            double dutyCycle = (double)this.dataBufferOutXfer[i, 2];
                            int idleState = (int)this.dataBufferOutXfer[i, 3];
                            double initialDelay = 0;
                            int pulseCount = 0;
                            // Starts a free-running pulse train: the initial delay is zero, and a
                            // pulse count of zero is passed.
                            this.errorCode = this.ulSynchronizer.PulseOutStart(this.deviceID, this.channelInfoList[i].channel, ref frequency, ref dutyCycle, 0, ref initialDelay, idleState, pulseCount);    //  start the counter
                        }
                        if (this.errorCode != 0) {
                            this.status = MccDaq.Status.Error;
                            for (int j = 0; j < this.taskMutexList.Count; j++) {
                                this.taskMutexList[j].ReleaseMutex();
                            }
                            this.taskMutexList.Clear();
                            return;
                        }

                    }
                }



                // Only the first channel's mask decides whether the chipset-wide registers are
                // written. One command is written per chipset, with that chipset's channel mask in
                // the low bits.
                if (this.channelInfoList[0].mask == 2) {
                    for (int j = 0; j < this.chipsetCodeList.Count; j++) {
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (this.chipsetCodeList[j] - 1));
                        } else {
                            portLocation = 1 + (2 * (this.chipsetCodeList[j] - 1));
                        }
                        this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0x20 + this.chipsetMaskList[j]); //  reset the masks
 
                    }
                }

                // Reports the rate actually used (the base clock) back through the ref parameter
                // before the pacer starts.
                scanRate = this.scanRate;
                base.TaskRunning = true;
                base.status = MccDaq.Status.Running;
                base.scanStartTime = Utility.GetCurrentTime();
                this.scanPacer.Start();
                base.initialized = true;
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void Stop() {
            if (this.TaskRunning) {
                // Clearing TaskRunning lets the pacer thread leave its loop. The wait below makes
                // sure it has exited before the hardware registers are rewritten, so the two do
                // not write at the same time.
                TaskRunning = false;
                while (this.scanPacer.IsAlive) {
                    System.Threading.Thread.Sleep(1);
                }

                int portLocation = 0;
                if (this.channelInfoList[0].mask == 2) {
                    for (int j = 0; j < this.chipsetCodeList.Count; j++) {
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (this.chipsetCodeList[j] - 1));
                        } else {
                            portLocation = 1 + (2 * (this.chipsetCodeList[j] - 1));
                        }
                        // Written once per chipset with the channel mask, before the individual
                        // counters are returned to their idle state below.
                        this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0xc0 + this.chipsetMaskList[j]); //  reset the masks
 
                    }
                }

                for (int i = 0; i < this.channelCount; i++) {
                    if (this.channelInfoList[i].mask == 2) {
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (((this.channelInfoList[i].channel - 1) / 5)));   
                        } else {
                            portLocation = 1 + (2 * (((this.channelInfoList[i].channel - 1) / 5)));
                        }
                        this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0xe0 + (int)(((base.channelInfoList[i].channel - 1) % 5) + 1)); //  trigger off (identity)
                    } else if (this.channelInfoList[i].mask == 7) {
                        this.ulSynchronizer.TimerOutStop(this.deviceID, this.channelInfoList[i].channel);                                   //  stop the timer output 

                    } else if (this.channelInfoList[i].mask == 9) {
                        this.ulSynchronizer.PulseOutStop(this.deviceID, this.channelInfoList[i].channel);                                   //  stop the pulse output 

                    }
                }
                
                // The reservations are released only after every output has been stopped, so
                // another user cannot take a channel that is still driving.
                for (int i = 0; i < this.taskMutexList.Count; i++) {
                    this.taskMutexList[i].ReleaseMutex();
                }
                this.taskMutexList.Clear();
            }
        }

        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void UpdateStatus() {
            if (!this.CheckChannelList()) {
                return;
            }                

            if (base.errorCode != 0) {
                base.status = MccDaq.Status.Error;
            } else {
                base.status = (base.TaskRunning) ? MccDaq.Status.Running : MccDaq.Status.Idle;
            }
            base.UpdateStatus();
        }

        /// <summary>
        /// Function accepts a 2D array of scan data and applies the values to the current scanData buffer.
        /// The rows of the scanData array (first dimension) correspond to the channels passed to the Add Channel function.
        /// The columns (second dimension) of scanData array correspond to the following values:
        ///     [0] - Enable.
        ///     [1] - Frequency.
        ///     [2] - Duty Cycle.
        ///     [3] - High or Low Output pulse.
        /// Note:  The readback columns 4-6 are filled in based on the actual programmed value and the array is passed back to the user.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void SetNextScanData(float[,] scanData, float scanRate) {

            if (!this.CheckChannelList()) {
                return;
            }

            // Checked before xferMutex is taken, so an early return here never leaves that mutex
            // held.
            if (this.channelInfoList.Count == 0) {
                base.errorCode = (int)DaqControllerErrorCodes.ChannelListIsEmpty;
                base.status = MccDaq.Status.Error;
                return;
            }

            // Held for the whole conversion and hardware update. There is no return between this
            // line and the release at the end.
            this.xferMutex.WaitOne();   //  wait for the mutex before we update
            try {

            //  Make sure the data buffer has been initialized
            if (this.dataBufferOutXfer == null) {
                // Seven columns: 0 to 3 are copied from the caller and 4 to 6 are computed. For
                // chipset channels these are the two load counts and the clock exponent.
                this.dataBufferOutXfer = new float[this.channelCount, 7];
            }

            // Get the current counter configuration information
            MccDaq.GetCounterOutputClockInfo(base.deviceID, ref this.counterOutputClockInfo);


            // Step 1.  Make the frequency and Duty Cycle number "pretty"
            for (int i = 0; i < (int)this.channelCount; i++) {

                // Copy the enable, frequency, duty cycle and OutA/OutB config values into the local xfer buffer
                for (int j = 0; j < 4 && j < scanData.GetLength(1); j++) {
                    // Rows are looked up through dataIndex, which is each channel's position when
                    // it was added.
                    this.dataBufferOutXfer[i, j] = scanData[this.channelInfoList[i].dataIndex, j];
                }
                // Handle the dataBufferOutXfer[i, 6] values, depending on the mask type and the requirements of the function block.
                if (base.channelInfoList[i].mask == 2) {  // For the AMD9513 CIO, initialize the exponent value to 0
                    this.dataBufferOutXfer[i, 6] = 0;
                    // ***********************
                    // Step 1.  Implement the exponent code from the UL C# Function Library for the getBestFreqValues function block
                    float count = 4;
                    float newFrequency = 0.0F;
                    float actualExponentFreq = 0.0F;
                    float newDutyCycleIncrement = 0.0F;

                    System.String unitstr = System.String.Empty;

                    // Need to recalculate duty cycle to make sure the actual hi and low channel counts are a whole number
                    float newDC = scanData[this.channelInfoList[i].dataIndex, 2];       // Get the duty cycle, as a percentage value form 0.00 to 1.00
                    // The duty cycle is rounded to whole percent. For example, 0.736 becomes 0.74.
                    newDC = (float)Math.Round((100 * newDC)) / 100F;

                    do {
                        // Each pass divides the base clock by 16 to the power of the exponent.
                        // With a 1,000,000 Hz clock that is 1,000,000 at exponent 0 and 62,500 at
                        // exponent 1.
                        actualExponentFreq = this.counterOutputClockInfo.coBaseClock[i] / (float)Math.Pow(16, dataBufferOutXfer[i, 6]);
                        // The count is the total clocks per period, never below 4. With a
                        // 1,000,000 Hz clock and 100 Hz requested, the count is 10,000.
                        count = (float)Math.Max(4.0, Math.Round((double)actualExponentFreq) / dataBufferOutXfer[i, 1]);
                        if (count > 4) {
                            // One count's share of the period, as a whole percent with a minimum
                            // of 1. A count of 20 gives 5, so the duty cycle moves in 5 % steps. A
                            // count of 10,000 gives 1.
                            newDutyCycleIncrement = (float)Math.Max(1F, (float)(100.0 * (1.0 / count)));   //  Step size - how many bits does a single duty cycle count represent?
                            newDutyCycleIncrement = (float)Math.Round(newDutyCycleIncrement);                       // the value must be a whole bit
                            // Check if the new desired DC and base clock yield more clock cycles, that the hardware clock divided by the increment value
                            newDC = GetActualDutyCycle(newDC, newDutyCycleIncrement);
                        } else {
                            newDutyCycleIncrement = 0;
                            // At the minimum count of 4 the duty cycle is fixed at 50 % and no
                            // step is reported.
                            newDC = 0.5F;
                        }
                        // Need to check if Counter Config indicates the clock output should begin High or Low
                        if (dataBufferOutXfer[i, 3] == 0) {
                            // With a low idle level, column 4 takes the low fraction of the count.
                            // For example, a count of 20 with a 0.7 duty cycle gives 20 × 0.3 = 6.
                            this.dataBufferOutXfer[i, 4] = count * (1 - newDC);
                        } else {
                            this.dataBufferOutXfer[i, 4] = count * (newDC);
                        }
                        // Check if equations supports minimum count of 2
                        if (dataBufferOutXfer[i, 4] < 2) {
                            // Both halves of the period are held to at least 2 clocks. If the
                            // second half is forced up to 2, the first half is recomputed so the
                            // two still add up to the count.
                            dataBufferOutXfer[i, 4] = 2;
                        }
                        dataBufferOutXfer[i, 5] = count - dataBufferOutXfer[i, 4];
                        // Falls below min count of 2 to less than two clocks, don't care about the duty cycle, at that point
                        // A single cycle is mathematically as close to infinite frequency as this board can get....
                        if (dataBufferOutXfer[i, 5] < 2) {
                            dataBufferOutXfer[i, 5] = 2;
                            dataBufferOutXfer[i, 4] = count - dataBufferOutXfer[i, 5];
                        }
                        dataBufferOutXfer[i, 6]++;
                    } while (((dataBufferOutXfer[i, 4] > this.functionInfo.maxCount) || (dataBufferOutXfer[i, 5] > this.functionInfo.maxCount)));
                    dataBufferOutXfer[i, 4] = (float)Math.Round(dataBufferOutXfer[i, 4]);
                    dataBufferOutXfer[i, 5] = (float)Math.Round(dataBufferOutXfer[i, 5]);
                    // When 50 % is requested and rounding left the halves unequal, the shorter
                    // half gains one clock. For example, 6 and 7 become 7 and 7, which changes the
                    // period.
                    if ((dataBufferOutXfer[i, 2] == 0.5) && (dataBufferOutXfer[i, 4] != dataBufferOutXfer[i, 5])) {
                        if (dataBufferOutXfer[i, 4] < dataBufferOutXfer[i, 5]) {
                            dataBufferOutXfer[i, 4] = dataBufferOutXfer[i, 4] + 1;
                        } else {
                            dataBufferOutXfer[i, 5] = dataBufferOutXfer[i, 5] + 1;
                        }
                    }
                    count = dataBufferOutXfer[i, 4] + dataBufferOutXfer[i, 5];
                    // The frequency is recomputed from the rounded halves, so the value reported
                    // back is what the counter will produce.
                    dataBufferOutXfer[i, 1] = actualExponentFreq / count;      //  Set the frequency to the value determined by the exponent

                    // The frequency is rescaled through Utility.AdjustScaleValue, and the
                    // resulting value is what is stored and returned.
                    Utility.AdjustScaleValue(dataBufferOutXfer[i, 1], out newFrequency, ref unitstr);
                    dataBufferOutXfer[i, 1] = newFrequency;
                    
                    //  End of code implemented from the UL C# Function Library for the getBestFreqValues function block

                    // ***********************
                    // Step 2. Copy the dataBufferOutXfer values to the readback fields in the data array
                    for (int j = 0; j < 4 && j < scanData.GetLength(1); j++) {
                        scanData[this.channelInfoList[i].dataIndex, j] = dataBufferOutXfer[i, j];
                    }
                    // ***********************
                    // Step 3.  Set readback fields 5 thru 7
                    if (count < 65534) {
                        scanData[this.channelInfoList[i].dataIndex, 5] = actualExponentFreq / (float)(count + 2);
                    } else {
                        scanData[this.channelInfoList[i].dataIndex, 5] = scanData[this.channelInfoList[i].dataIndex, 1];
                    }
                    if (count > 4) {
                        scanData[this.channelInfoList[i].dataIndex, 6] = actualExponentFreq / (float)(count - 2);
                    } else {
                        scanData[this.channelInfoList[i].dataIndex, 6] = scanData[this.channelInfoList[i].dataIndex, 1];
                    }

                    // Report the duty cycle step size in the readback column
                    scanData[this.channelInfoList[i].dataIndex, 4] = newDutyCycleIncrement;
                    // Set the Duty cycle to the new actual duty cycle, limiting the duty cycle to what the board can produce
                    float actualDC = (float)Math.Min(0.99F, Math.Max(0.01F, newDC));

                    // The stored duty cycle is clamped to the range 0.01 to 0.99, and the same
                    // value is written back to the caller.
                    scanData[this.channelInfoList[i].dataIndex, 2] = dataBufferOutXfer[i, 2] = actualDC;
                    // ***********************

                } else if (this.channelInfoList[i].mask == 9) {    //  Pulse out
                    // The pulse output frequency is kept between the base clock / maxCount and the
                    // base clock / 4.
                    float minT1T2Time = this.counterOutputClockInfo.coBaseClock[i] / (uint)(this.functionInfo.maxCount);
                    float maxT1T2Time = this.counterOutputClockInfo.coBaseClock[i] / 4;

                    // The requested frequency is snapped to a whole divisor of the base clock. A
                    // 1,000,000 Hz clock and 3,000 Hz requested give a divisor of 333 and an
                    // output of about 3,003 Hz.
                    int divideValue = (int)Math.Round(this.counterOutputClockInfo.coBaseClock[i] / scanData[this.channelInfoList[i].dataIndex, 1]);
                    float newFrequency = Math.Min(maxT1T2Time, this.counterOutputClockInfo.coBaseClock[i] / divideValue);
                    newFrequency = Math.Max(minT1T2Time, newFrequency);
                    // Clock periods per output cycle, less one. The duty cycle step below is
                    // worked out from this value.
                    uint count = (uint)(this.counterOutputClockInfo.coBaseClock[i] / newFrequency) - 1;

                    float newDutyCycleIncrement = (float)Math.Max(1F, (float)(100.0 * (1.0 / count)));   //  Step size - how many bits does a single duty cycle count represent?
                    newDutyCycleIncrement = (float)Math.Round(newDutyCycleIncrement);                       // the value must be a whole bit

                    float newDutyCycle = scanData[this.channelInfoList[i].dataIndex, 2];       // Get the duty cycle, as a percentage value form 0.00 to 1.00
                    newDutyCycle = (float)Math.Round((100 * newDutyCycle)) / 100F;
                    newDutyCycle = GetActualDutyCycle(newDutyCycle, newDutyCycleIncrement);

                    // Calculate/limit new count value
                    this.dataBufferOutXfer[i, 1] = scanData[this.channelInfoList[i].dataIndex, 1] = newFrequency;

                    // Calculate Max and Min frequency values
                    if (newFrequency > minT1T2Time)
                        scanData[this.channelInfoList[i].dataIndex, 5] = this.functionInfo.baseClock / (divideValue + 1);
                    else
                        scanData[this.channelInfoList[i].dataIndex, 5] = newFrequency;

                    // Neighbouring frequencies for divisors one above and one below, reported only
                    // away from the limits.
                    if (newFrequency < maxT1T2Time)
                        scanData[this.channelInfoList[i].dataIndex, 6] = this.functionInfo.baseClock / (divideValue - 1);
                    else
                        scanData[this.channelInfoList[i].dataIndex, 6] = newFrequency;

                    // Calculate duty cycle
                    scanData[this.channelInfoList[i].dataIndex, 4] = newDutyCycleIncrement;
                    float actualDC = (float)Math.Min(0.99f, Math.Max(0.01f, newDutyCycle));
                    scanData[this.channelInfoList[i].dataIndex, 2] = this.dataBufferOutXfer[i, 2] = actualDC;



                } else if ((base.channelInfoList[i].mask == 7) ) {    //  Timer Output
                    // The timer range runs from the base clock / 65535 up to the full base clock.
                    // For example, a 1,000,000 Hz clock gives about 15.26 Hz to 1,000,000 Hz.
                    float minTimerFreq = this.counterOutputClockInfo.coBaseClock[i] / 65535F; // max timer value is 65535
                    float maxTimerFreq = this.counterOutputClockInfo.coBaseClock[i];
                    
                    // Convert.ToInt32 rounds halves to even. The pulse branch above uses
                    // Math.Round instead.
                    int divideValue = Convert.ToInt32(this.counterOutputClockInfo.coBaseClock[i] / scanData[this.channelInfoList[i].dataIndex, 1]);
                    float newFrequency = Math.Min(maxTimerFreq, this.counterOutputClockInfo.coBaseClock[i] / divideValue);
                    newFrequency = Math.Max(minTimerFreq, newFrequency);

                    // Calculate/limit new count value
                    this.dataBufferOutXfer[i, 1] = scanData[this.channelInfoList[i].dataIndex, 1] = newFrequency;
                    
                    // Calculate Max and Min frequency values
                    if (newFrequency > minTimerFreq)
                        scanData[this.channelInfoList[i].dataIndex, 5] = this.functionInfo.baseClock / (divideValue + 1);
                    else
                        scanData[this.channelInfoList[i].dataIndex, 5] = newFrequency;

                    if (newFrequency < maxTimerFreq)
                        scanData[this.channelInfoList[i].dataIndex, 6] = this.functionInfo.baseClock / (divideValue - 1);
                    else
                        scanData[this.channelInfoList[i].dataIndex, 6] = newFrequency;
                }
            }

            // While a task is running, the new values are applied to the hardware at once. When no
            // task is running, they are only stored for Start.
            if (TaskRunning) {
                int portLocation = 0;
                for (int i = 0; i < this.channelCount; i++) {
                    if (this.channelInfoList[i].mask == 2) {
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (((this.channelInfoList[i].channel - 1) / 5)));   
                        } else {
                            portLocation = 1 + (2 * (((this.channelInfoList[i].channel - 1) / 5)));
                        }
                        this.ulSynchronizer.Config9513(this.deviceID, this.channelInfoList[i].channel, (int)this.dataBufferOutXfer[i, 6] + 0xa, (this.dataBufferOutXfer[i, 0] != 0F), (numberOfScans != 0) ? false : true); //  Config9513 changes port to A-3
                        this.ulSynchronizer.CLoad(this.deviceID, 100 + this.channelInfoList[i].channel, (uint)this.dataBufferOutXfer[i, 5]);
                        this.ulSynchronizer.CLoad(this.deviceID, this.channelInfoList[i].channel, (uint)this.dataBufferOutXfer[i, 4]);
                        this.ulSynchronizer.WriteByteToRegister(this.deviceID, portLocation, 0xc0 + (int)(1 << ((this.channelInfoList[i].channel - 1) % 5)));          //  enable the source sel
                        this.ulSynchronizer.WriteByteToRegister(this.deviceID, portLocation, 0x40 + (int)(1 << ((this.channelInfoList[i].channel - 1) % 5)));          //  enable the gate sel
                        if (this.dataBufferOutXfer[i, 3] == 0F) { //  idle state low
                            this.ulSynchronizer.WriteByteToRegister(this.deviceID, portLocation, 0xe0 + ((int)((this.channelInfoList[i].channel - 1) % 5)+1));     //  Armed - low pulse
                        } else {
                            this.ulSynchronizer.WriteByteToRegister(this.deviceID, portLocation, 0xe8 + ((int)((this.channelInfoList[i].channel - 1) % 5)+1));      //  armed - high pulse
                        }
                    } else if (this.channelInfoList[i].mask == 7) {
                        this.ulSynchronizer.TimerOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                        if (this.dataBufferOutXfer[i, 0] != 0F) {
                            double pFreq = this.dataBufferOutXfer[i, 1];
                            this.ulSynchronizer.TimerOutStart(this.deviceID, this.channelInfoList[i].channel, ref pFreq);    //  start the counter
                        }
                    } else if (this.channelInfoList[i].mask == 9) {
                        this.ulSynchronizer.PulseOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                        // The pulse output gets 50 ms to settle between the stop and the restart.
                        System.Threading.Thread.Sleep(50);  //sleep 50 ms
                        if (this.dataBufferOutXfer[i, 0] != 0F) {
                            double frequency = this.dataBufferOutXfer[i, 1];
                            double dutyCycle = (double)this.dataBufferOutXfer[i, 2];
                            int idleState = (int)this.dataBufferOutXfer[i, 3];
                            double initialDelay = 0;
                            int pulseCount = 0;
                            this.ulSynchronizer.PulseOutStart(this.deviceID, this.channelInfoList[i].channel, ref frequency, ref dutyCycle, 0, ref initialDelay, idleState, pulseCount);    //  start the counter
                        }
                    }
                }

                if (this.channelInfoList[0].mask == 2) {
                    for (int j = 0; j < this.chipsetCodeList.Count; j++) {
                        if (this.functionInfo.numberOfChannels <= 10) {
                            portLocation = 1 + (4 * (this.chipsetCodeList[j] - 1));
                        } else {
                            portLocation = 1 + (2 * (this.chipsetCodeList[j] - 1));
                        }
                        this.ulSynchronizer.WriteByteToRegister(this.deviceID, portLocation, 0x20 + this.chipsetMaskList[j]); //  reset the masks
 
                    }
                }
            }
            } finally {
            this.xferMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Snaps a duty cycle to the grid of steps that spreads out from 50 %. With a step of 5,
        /// 0.73 becomes 0.70 and 0.27 becomes 0.30. A value of exactly 0.50 is returned unchanged.
        /// </summary>
        protected float GetActualDutyCycle(float desiredDutyCycle, float dutyCycleIncrement) {
            int newDC = (int)Math.Round((double)(100F * desiredDutyCycle));
            // Need to check if the new desired DC and base clock yield more clock cycles, that the hardware clock divided by the increment value   
            if (newDC > 50) {
                // We are to the right of 50, so head down towards 50 until the next duty cycle values satisfy the clock count value.
                for (int dcIndex = 50; dcIndex < 99; dcIndex += (int)(dutyCycleIncrement)) {
                    // The first grid point within one step below the value is taken. If no grid
                    // point qualifies before 99, the value is returned unchanged.
                    if ((newDC - dcIndex) < dutyCycleIncrement) {
                        newDC = dcIndex;
                        break;
                    }
                }
            } else if (newDC < 50) {
                // We are to the left of 50, so head up towards 50 until the next duty cycle values satisfy the clock count value.
                for (int dcIndex = 50; dcIndex > 1; dcIndex -= (int)(dutyCycleIncrement)) {
                    // This is the mirror of the branch above, working down from 50 toward the
                    // value. It also leaves the value unchanged if no grid point qualifies before
                    // 1.
                    if ((dcIndex - newDC) < dutyCycleIncrement) {
                        newDC = dcIndex;
                        break;
                    }
                }
            }
            // Returns a fraction. For example, 70 becomes 0.70.
            return (float)Math.Round((double)newDC) / 100;
        }

        /// <summary>
        /// Function accepts a 2D array of scan data and programs the counter outputs once with these values.
        /// The rows of the scanData array (first dimension) correspond to the channels passed to the Add Channel function.
        /// The columns (second dimension) of scanData array correspond to the following values:
        ///     [0] - Enable.
        ///     [1] - Frequency.
        ///     [2] - Duty Cycle.
        ///     [3] - High or Low Output pulse.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void SingleIO(float[,] scanData) {
            if (!this.CheckChannelList()) {
                return;
            }

            // Refused while a scan owns the channels, because the mutexes below would clash with
            // those held by Start.
            if (this.TaskRunning) {
                this.status = MccDaq.Status.Error;
                this.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
                return;
            }

            // Handle Mutex assignment for a CIO Scan or a Timer Scan (mask = 0x7 or 0x9)
            this.taskMutexList.Clear();
            for (int i = 0; i < (int)this.channelCount; i++) {
                if ((this.channelInfoList[i].mask != 9) && (this.channelInfoList[i].mask != 7)) {
                    string objectName = "MCC-Daq CioScan Dev#" + base.deviceID.ToString(CultureInfo.InvariantCulture) + "Counter#" + this.channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture);
                    base.taskMutex = new System.Threading.Mutex(false, objectName);
                } else {
                    string objectName = "MCC-Daq TmrScan Dev#" + base.deviceID.ToString(CultureInfo.InvariantCulture) + "Counter#" + this.channelInfoList[i].channel.ToString(CultureInfo.InvariantCulture);
                    base.taskMutex = new System.Threading.Mutex(false, objectName);
                }
                if (!this.taskMutex.WaitOne(0, true)) {
                    // Could not get a valid Mutex, so release them
                    // and exit.
                    for (int j = 0; j < this.taskMutexList.Count; j++) {
                        this.taskMutexList[j].ReleaseMutex();
                    }
                    this.taskMutexList.Clear();
                    base.status = MccDaq.Status.Error;
                    base.errorCode = (int)DaqConfigErrorCodes.HardwareResourceAlreadyInUse;
                    return;
                } else {
                    this.taskMutexList.Add(base.taskMutex);
                }
            }


            // Handle the Board specific SWPWM setup
            int portLocation = 0;
            // Use an exponent value to set the base clock frequency.
            if (this.singleScanData2 == null) {
                // Uses a buffer of its own, separate from the scan transfer buffer, so a one-shot
                // write does not overwrite the scan settings.
                this.singleScanData2 = new float[this.channelCount, 7];
            }
            for (int i = 0; i < (int)this.channelCount; i++) {
                // Copy the enable, frequency, duty cycle and OutA/OutB config values into the local xfer buffer
                for (int j = 0; j < 4 && j < scanData.GetLength(1); j++) {
                    this.singleScanData2[i, j] = scanData[this.channelInfoList[i].dataIndex, j];
                }
                // Handle the singleScanData2[i, 6] values, depending on the mask type and the requirements of the function block.
                if (base.channelInfoList[i].mask == 2) {  // For the AMD9513 CIO, initialize the exponent value to 0
                    this.singleScanData2[i, 6] = 0;

                    // ***********************
                    // Step 1.  Implement the exponent code from the UL C# Function Library for the getBestFreqValues function block
                    float actualExponentFreq = 4;
                    do {
                        // Here the exponent divides by powers of 16 and the count is rounded to
                        // whole clocks, never below 4. For example, a 1,000,000 Hz clock and 1,000
                        // Hz requested give 1,000 at exponent 0.
                        actualExponentFreq = (float)Math.Max(4, Math.Round(this.functionInfo.baseClock / (Math.Pow(16, singleScanData2[i, 6]) * singleScanData2[i, 1])) ); // Using max/min from UL INsight file, unlike ProgramInterface (max = 0x10000 (65536+600), min = 4)
                        // Need to check if Counter Config indicates the clock output should being High or Low
                        if (singleScanData2[i, 3] == 0) {
                            // The halves are truncated to whole clocks. The same minimum of 2
                            // clocks per half applies as in SetNextScanData.
                            this.singleScanData2[i, 4] = (int)(actualExponentFreq * (1 - this.singleScanData2[i, 2]));
                        } else {
                            this.singleScanData2[i, 4] = (int)(actualExponentFreq * this.singleScanData2[i, 2]);
                        }
                        // Check if equations supports minimum count of 2
                        if (singleScanData2[i, 4] < 2) {
                            singleScanData2[i, 4] = 2;
                        }
                        singleScanData2[i, 5] = actualExponentFreq - singleScanData2[i, 4];
                        // Falls below min count of 2 to less than two clocks, don't care about the duty cycle, at that point
                        // A single cycle is mathematically as close to infinite frequency as this board can get....
                        if (singleScanData2[i, 5] < 2) {
                            singleScanData2[i, 5] = 2;
                            singleScanData2[i, 4] = actualExponentFreq - singleScanData2[i, 5];
                        }
                        singleScanData2[i, 6]++;
                    } while (((singleScanData2[i, 4] > this.functionInfo.maxCount) || (singleScanData2[i, 5] > this.functionInfo.maxCount)));
                 }
            }

            for (int i = 0; i < (int)this.channelCount; i++) {
                if (base.channelInfoList[i].mask == 2) {
                    if (this.functionInfo.numberOfChannels <= 10) {
                        portLocation = 1 + (4 * (((this.channelInfoList[i].channel - 1) / 5)));   
                    } else {
                        portLocation = 1 + (2 * (((this.channelInfoList[i].channel - 1) / 5)));
                    }
                    this.errorCode = this.ulSynchronizer.Config9513(base.deviceID, base.channelInfoList[i].channel, (int)this.singleScanData2[i, 6] + 0xa, (this.singleScanData2[i, 0] != 0F), (numberOfScans != 0) ? false : true); //  Config9513 changes port to A-3
                    if (this.errorCode != 0) {
                        this.status = MccDaq.Status.Error;
                        for (int j = 0; j < this.taskMutexList.Count; j++) {
                            this.taskMutexList[j].ReleaseMutex();
                        }
                        this.taskMutexList.Clear();
                        return;
                    } else {
                        this.ulSynchronizer.CLoad(base.deviceID, 100 + base.channelInfoList[i].channel, (uint)this.singleScanData2[i, 5]);
                        this.ulSynchronizer.CLoad(base.deviceID, base.channelInfoList[i].channel, (uint)this.singleScanData2[i, 4]);
                        this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0xc0 + (int)(1 << ((base.channelInfoList[i].channel - 1) % 5)));          //  enable the source sel
                        this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0x40 + (int)(1 << ((base.channelInfoList[i].channel - 1) % 5)));          //  enable the gate sel
                        if (this.singleScanData2[i, 3] == 0F) {
                            this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, (int)(0xe0 + ((uint)(((base.channelInfoList[i].channel - 1) % 5) + 1))));     //  Armed - low pulse
                        } else {
                            this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, (int)(0xe8 + ((uint)(((base.channelInfoList[i].channel - 1) % 5) + 1))));      //  armed - high pulse
                       }
                    }
                    
                } else if (base.channelInfoList[i].mask == 7) {
                    this.ulSynchronizer.TimerOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                    // The timer branch reads this call's buffer.
                    if (this.singleScanData2[i, 0] != 0F) {
                        double pFreq = this.singleScanData2[i, 1];
                        this.errorCode = this.ulSynchronizer.TimerOutStart(this.deviceID, this.channelInfoList[i].channel, ref pFreq);    //  start the counter
                    }
                    if (this.errorCode != 0) {
                        this.status = MccDaq.Status.Error;
                        for (int j = 0; j < this.taskMutexList.Count; j++) {
                            this.taskMutexList[j].ReleaseMutex();
                        }
                        this.taskMutexList.Clear();
                        return;
                    }
                    // The timer is left running after the start.
                } else if (base.channelInfoList[i].mask == 9) {
                    this.ulSynchronizer.PulseOutStop(this.deviceID, this.channelInfoList[i].channel);                            //  stop the counter
                    if (this.singleScanData2[i, 0] != 0F) {
                        double frequency = Math.Round((double)this.singleScanData2[i, 1], 2);
                        double dutyCycle = (double)this.singleScanData2[i, 2];
                        int idleState = (int)this.singleScanData2[i, 3];
                        double initialDelay = 0;
                        int pulseCount = 0;
                        this.errorCode = this.ulSynchronizer.PulseOutStart(this.deviceID, this.channelInfoList[i].channel, ref frequency, ref dutyCycle, 0, ref initialDelay, idleState, pulseCount);    //  start the counter
                    }
                    if (this.errorCode != 0) {
                        this.status = MccDaq.Status.Error;
                        for (int j = 0; j < this.taskMutexList.Count; j++) {
                            this.taskMutexList[j].ReleaseMutex();
                        }
                        this.taskMutexList.Clear();
                        return;
                    }
                }
            }


            if (this.channelInfoList[0].mask == 2) {
                for (int j = 0; j < this.chipsetCodeList.Count; j++) {
                    if (this.functionInfo.numberOfChannels <= 10) {
                        portLocation = 1 + (4 * (this.chipsetCodeList[j] - 1));
                    } else {
                        portLocation = 1 + (2 * (this.chipsetCodeList[j] - 1));
                    }
                    this.ulSynchronizer.WriteByteToRegister(base.deviceID, portLocation, 0x20 + this.chipsetMaskList[j]); //  reset the masks
 
                }
            }
            
            // Counts as a single completed scan.
            this.scanCount = 1;
            base.status = MccDaq.Status.Idle;

            // Every reservation taken above is released before returning.
            for (int i = 0; i < this.taskMutexList.Count; i++) {
                this.taskMutexList[i].ReleaseMutex();
            }
            this.taskMutexList.Clear();
        }

        /// <summary>
        /// Adds a counter output channel to the channel list
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override void AddChannel(MccDaq.ChannelInfo channelInfo) {
            // Make sure the specified device is installed 
          
            this.errorCode = 0;
            // The device is checked first. Each failure sets an error code and status without
            // adding the channel.
            if (!MccDaq.DeviceDetected(this.deviceID, false)) {
                this.errorCode = (int)DaqControllerErrorCodes.DeviceNotDetected;
                this.status = MccDaq.Status.Error;
                return;
            }

            // Verify the channel type
            if (channelInfo.type != MccDaq.ResourceType.CoChannel) {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;  
            }

            if (!FunctionSupported(MccDaq.SupportMask.CoSupport)) {
                this.errorCode = (int)DaqControllerErrorCodes.ChannelTypeNotSupported;
                this.status = MccDaq.Status.Error;
                return;
            }
            
            // Verify the input channel.
            int firstChannel = (channelInfo.mask == 2) ? 1 : 0;
            if ((channelInfo.channel < firstChannel)||(channelInfo.channel > (this.functionInfo.numberOfChannels-1+firstChannel))) {
                this.errorCode = (int)DaqControllerErrorCodes.InvalidChannel;
                this.status = MccDaq.Status.Error;
                return;
            }

            // Check if this channel allready exists
            for (int i = 0; i < this.channelInfoList.Count; i++) {
                if (this.channelInfoList[i].channel == channelInfo.channel) {
                    this.errorCode = (int)DaqControllerErrorCodes.DuplicateChannel;
                    this.status = MccDaq.Status.Error;
                    return;
                }
            }

            // Append channel
            channelInfo.dataIndex = this.channelInfoList.Count;
            this.channelInfoList.Add(channelInfo);
        }   
    }
}
