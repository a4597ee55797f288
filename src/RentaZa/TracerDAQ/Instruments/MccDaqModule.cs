/*
 * Adapts the MccDaq device layer to the IDaqModule interface for one owner and module type.
 * Initialize records the owner, reads the resource table and builds a config. UpdateConfig applies
 * settings and rebuilds the list of MccDaqController tasks, one per device and function, plus a
 * task for an external trigger. Start, GetStatus, Synchronize, SingleIO, GetNextScanData,
 * SetNextScanData and Stop pass work to every task in list order and merge the results into one
 * DaqModuleStatus. GetConfigStream and ConvertStreamToConfig write and read settings in a fixed
 * binary layout, and ValidateConfig checks the result. Until UpdateConfig has run, the task list
 * is empty and the validity flags are false, so Start, SingleIO and GetStatus return a
 * configuration error.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Text;

namespace RentaZa.TracerDAQ.Instruments
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    class MccDaqModule : IDaqModule
    {
        // The MCC USB-ERB08 and MCC USB-TEMP devices are low speed devices.
        const int usbLowSpeedPacerThreadSleepTime = 25;
        const int usbTempDevicePacerThreadSleepTime = 50;
        const string deviceString = "Dev";
        # region define errors

        /// <summary>
        /// Start, SingleIO and GetStatus report this with code 2004 for a Primary module whose
        /// channel settings failed the check in UpdateConfig. Any other module type gets
        /// auxDAQConfigError with code 2005.
        /// </summary>
        const string primaryDAQConfigError = "The DAQ input settings contain " +
            "invalid entries.\n\nIf this error occurs as a result " +
            "of recent changes in your\nhardware configuration, it is " +
            "recommended to run InstaCal\nthen adjust the DAQ input " +
            "settings accordingly.";
        const string auxDAQConfigError = "The DAQ output settings contain " +
            "invalid entries.\n\nIf this error occurs as a result " +
            "of recent changes in your\nhardware configuration, it is " +
            "recommended to run InstaCal\nthen adjust the DAQ output " +
            "settings accordingly.";
        /// <summary>
        /// Start and GetStatus report this with code 2006 when the stored trigger source is
        /// External but the last ChannelInfos entry, which holds the trigger, was invalid at the
        /// last UpdateConfig.
        /// </summary>
        const string extTriggerConfigError = "The DAQ settings contains an " +
            "invalid entry\nfor the trigger source. Since the trigger " +
            "source is set\nfor External, the DAQ setting must contain " +
            "a valid\ntrigger source in order to proceeed.\n\nIf this error " +
            "occurs as a result of recent changes in your\nhardware " +
            "configuration, it is recommended to run InstaCal\nthen adjust " +
            "the DAQ settings accordingly.";

        #endregion //define errors
        #region members

        // mandatory members (see IDaqModule)
        System.Drawing.Image companyLogo;

        /// <summary>
        /// Start, SingleIO and GetStatus repopulate and return this single object. A status a
        /// caller keeps is overwritten by the next of those calls.
        /// </summary>
        private DaqModuleStatus daqModuleStatus = new DaqModuleStatus();
        private string companyName = "MCC-DAQ";

        // local members
        internal MccDaqConfig config;

        /// <summary>
        /// The owner is dereferenced without null checks in most members, so Initialize must run
        /// before them.
        /// </summary>
        IOwner owner;
        DaqFilter daqFilter;
        ModuleType type;

        /// <summary>
        /// Snapshots taken in Initialize and again in UpdateConfig. Start, GetStatus and
        /// UpdateConfig act on this copy, not on the owner's live value. ReviewConfig compares the
        /// snapshot with the live value to detect a change.
        /// </summary>
        TriggerSource ownerTriggerSource;
        int ownerNumberOfItems;

        /// <summary>
        /// Read once in Initialize and used by GetDeviceIdentifiers, GetConfig and the trigger
        /// setup in UpdateConfig. ConvertStreamToConfig queries a fresh table instead.
        /// </summary>
        MccDaq.ResourceInfo[] resourceInfos;

        /// <summary>
        /// Both start false and only UpdateConfig sets them. Until it runs, Start, SingleIO and
        /// GetStatus return the configuration error.
        /// </summary>
        bool channelConfigValid;
        bool triggerConfigValid;

        /// <summary>
        /// UpdateConfig sets these from the tasks' pacerSupport. pacerPresent is set by the first
        /// pacing task and multiPacerPresent by any later one. They decide which tasks count toward
        /// the rate and scan-count minimums, and which branch Synchronize takes.
        /// </summary>
        bool pacerPresent;
        bool multiPacerPresent;

        /// <summary>
        /// Start clears this, and GetStatus sets it after its single alignment attempt. Tasks are
        /// therefore aligned at most once per start.
        /// </summary>
        bool tasksSyncronized;

        /// <summary>
        /// Built by UpdateConfig. Every run-time member walks the list in this order, and Start
        /// defers the non-Immediate task.
        /// </summary>
        List<MccDaqController> taskList = new List<MccDaqController>();

        /// <summary>
        /// The smallest rate reported by the counted tasks in the last Start. Synchronize restarts
        /// with this value.
        /// </summary>
        float scanRate;
        /// <summary>
        /// Reused for each task in GetNextScanData. It is reset before every task, so one task's
        /// overrun is not carried into the next task's check.
        /// </summary>
        bool taskBufferOverrun;
        /// <summary>
        /// Copied from the filter's allowAI in Initialize and not re-read by UpdateConfig. When it
        /// is true and a pacer is present, tasks without pacer support are left out of the minimums
        /// in Start and GetStatus.
        /// </summary>
        bool discriminateTasks;
        /// <summary>
        /// Scratch buffer that GetChannelRanges refills for each counter-output channel.
        /// </summary>
        MccDaq.CounterOutputClockInfo counterOutputClockInfo = new MccDaq.CounterOutputClockInfo();

        #endregion //members
        #region construction

        /// <summary>
        /// Copies the embedded resource into a new Bitmap, which CompanyLogo then returns.
        /// </summary>
        public MccDaqModule()
        {
            companyLogo = new System.Drawing.Bitmap(global::TracerDAQ.Properties.Resources.MccDaq);
        }

        #endregion //construction
        #region IDaqModule specified public methods

        /// <summary>
        /// Must run before the other members. It stores the owner and type, keeps a copy of the
        /// filter, snapshots the trigger source and item count, reads the resource table and builds
        /// the initial config. It creates no tasks; UpdateConfig does that.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public void Initialize(IOwner owner, ModuleType type, DaqFilter daqFilter)
        {
            this.owner = owner;
            this.type = type;

            // work with a clone of the filter to protect the source
            // from the other guys (in the mean time make sure all 
            // clones are treated as deep copies)
            this.daqFilter = new DaqFilter(daqFilter);
            if (daqFilter.allowAI)
                discriminateTasks = true;
            else
                discriminateTasks = false;

            ownerTriggerSource = owner.TriggerSource;
            ownerNumberOfItems = owner.GetNumberOfItems(type);

            resourceInfos = MccDaq.GetResourceInfos();

            config = new MccDaqConfig(owner, type, daqFilter, resourceInfos);
        }

        public override string ToString()
        {
            return CompanyName + " Module";
        }

        public string CompanyName
        {
            get { return companyName; }
        }

        public System.Drawing.Image CompanyLogo
        {
            get { return companyLogo; }
        }

        /// <summary>
        /// Returns null when no resources were found. When resources exist but none has type
        /// Device, it returns an empty array. Otherwise it returns the Device names in resource
        /// order.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public string[] GetDeviceIdentifiers()
        {
            if (resourceInfos != null && resourceInfos.Length > 0)
            {
                List<string> deviceList = new List<string>();
                for (int i = 0; i < resourceInfos.Length; i++)
                    if (resourceInfos[i].type == MccDaq.ResourceType.Device)
                        deviceList.Add(resourceInfos[i].name);

                return deviceList.ToArray();
            }
            return null;
        }

        #endregion //IDaqModule specified public methods
        #region Framework specified public methods

        /// <summary>
        /// Measures a stream in the GetConfigStream layout sized for GetMaxItems plus one clusters.
        /// In UTF-16 a 64-character string takes 128 bytes plus a 2-byte length prefix, which is
        /// 130 bytes. For GetMaxItems of 8 the result is 130 + 4 + 9 × 390 = 3644. It returns 0
        /// when no owner is set.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public int GetConfigStreamMaxLength()
        {
            if (owner != null)
            {
                MemoryStream stream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(stream, UnicodeEncoding.Unicode);

                string dummyString = new string(' ', 64);

                writer.Write(dummyString);
                writer.Write(owner.GetMaxItems(type) + 1);

                for (int i = 0; i < owner.GetMaxItems(type) + 1; i++)
                {
                    writer.Write(dummyString);
                    writer.Write(dummyString);
                    writer.Write(dummyString);
                }

                return (int)stream.Length;
            }
            return 0;
        }

        /// <summary>
        /// Writes the select filter, an Int32 cluster count, then alpha, beta and gamma for each
        /// cluster. Each string is right-padded to 64 characters and written length-prefixed in
        /// UTF-16, and ConvertStreamToConfig reads the same order. PadRight never shortens, so the
        /// fixed size assumed by GetConfigStreamMaxLength holds only for values of 64 characters or
        /// fewer. The stream is returned positioned at its end. The method returns null when there
        /// is no config or no clusters.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public MemoryStream GetConfigStream()
        {
            if (config != null)
            {
                ConfigCluster[] clusters = config.ConfigClusters;
                if (clusters != null)
                {
                    MemoryStream stream = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(stream, UnicodeEncoding.Unicode);

                    writer.Write(config.SelectFilter.PadRight(64));
                    writer.Write(clusters.Length);
                    for (int i = 0; i < clusters.Length; i++)
                    {
                        writer.Write(clusters[i].alpha.PadRight(64));
                        writer.Write(clusters[i].beta.PadRight(64));
                        writer.Write(clusters[i].gamma.PadRight(64));
                    }
                    return stream;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Reads the layout written by GetConfigStream into a new MccDaqConfig built against a
        /// freshly queried resource table. It casts the owner's current DaqSettings.Config to
        /// MccDaqConfig to copy the tool-tip setting. The new config is returned only if
        /// ValidateConfig accepts it; otherwise, or when the stream is null, the result is null.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public object ConvertStreamToConfig(MemoryStream configStream)
        {
            if (configStream != null)
            {
                char[] trimChars = { ' ' };
                int length = 0;
                ConfigCluster[] clusters = null;
                object cfg = null;

                string filter = "";

                BinaryReader reader = new BinaryReader(configStream, UnicodeEncoding.Unicode);
                // BinaryReader reads from the stream's current position. Without this reset, a
                // stream just returned by GetConfigStream would be read from its end.
                configStream.Position = 0;

                // TrimEnd removes the padding, but it also removes any spaces a stored value
                // originally ended with.
                filter = reader.ReadString().TrimEnd(trimChars);

                length = reader.ReadInt32();
                clusters = new ConfigCluster[length];
                for (int i = 0; i < clusters.Length; i++)
                {
                    clusters[i] = new ConfigCluster();
                    clusters[i].alpha = reader.ReadString().TrimEnd(trimChars);
                    clusters[i].beta = reader.ReadString().TrimEnd(trimChars);
                    clusters[i].gamma = reader.ReadString().TrimEnd(trimChars);
                }

                MccDaq.ResourceInfo[] ri = MccDaq.GetResourceInfos();
                cfg = new MccDaqConfig(owner, type, daqFilter, ri, filter, clusters);
                // Its editor shows the application's tool tips as the owner's current one does.
                ((MccDaqConfig)cfg).editor.showApplicationToolTips =
                    ((MccDaqConfig)owner.DaqSettings.Config).editor.showApplicationToolTips;
                if (ValidateConfig(cfg))
                    return cfg;
                return null;
            }
            return null;
        }

        /// <summary>
        /// Builds a separate MccDaqConfig instance from the current select filter and clusters,
        /// using the resource table from Initialize. It needs config to exist, so Initialize must
        /// have run.
        /// </summary>
        public object GetConfig()
        {
            MccDaqConfig copy = new MccDaqConfig(owner, type, daqFilter,
                resourceInfos, config.SelectFilter, config.ConfigClusters);
            // The copy's editor shows the application's tool tips as the config's editor did.
            copy.editor.showApplicationToolTips = config.editor.showApplicationToolTips;
            return copy;
        }

        /// <summary>
        /// Copies Alpha, Beta and Gamma into the existing cluster objects, index by index, up to
        /// the shorter array. With 5 source and 3 target clusters only the first 3 are copied. No
        /// cluster object is replaced.
        /// </summary>
        public void CopyConfigClusters(ConfigCluster[] sourceClusters)
        {
            for (int i = 0; i < sourceClusters.Length && i < config.ConfigClusters.Length; i++)
            {
                config.ConfigClusters[i].Alpha = sourceClusters[i].Alpha;
                config.ConfigClusters[i].Beta = sourceClusters[i].Beta;
                config.ConfigClusters[i].Gamma = sourceClusters[i].Gamma;
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot alter the module's stored filter.
        /// </summary>
        public DaqFilter GetDaqFilter()
        {
            return new DaqFilter(daqFilter);
        }

        public bool IsConfigUserEditable
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the editor of the config passed in, not this module's config. The owner parameter
        /// here is the dialog's parent window.
        /// </summary>
        public DialogResult ShowConfigDialog(object config, IWin32Window owner)
        {
            return ((MccDaqConfig)config).DaqEditor.ShowDialog(owner);
        }

        /// <summary>
        /// Reports only the first task's value, and false when there are no tasks.
        /// </summary>
        public bool PacerOverride
        {
            get
            {
                if (taskList.Count > 0)
                {
                    return taskList[0].PacerOverride;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True when every task reports Initialized, and therefore also true when the task list is
        /// empty.
        /// </summary>
        public bool Initialized
        {
            get
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    if (!taskList[i].Initialized)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Passes 0 as numberOfScans to the full overload.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public DaqModuleStatus Start(ref float scanRate)
        {
            return Start(ref scanRate, 0);
        }

        /// <summary>
        /// Checks the settings, then starts every task whose start trigger is Immediate, and after
        /// them the non-Immediate task. UpdateConfig makes the external-trigger task Digital, which
        /// is why it comes last here. Each task receives the caller's rate in its own copy, and the
        /// controller may change that copy. The caller gets back the smallest resulting rate among
        /// counted tasks: if devices report 1000 and 500, the caller receives 500. With an empty
        /// task list the rate returned is float.MaxValue.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public DaqModuleStatus Start(ref float scanRate, int numberOfScans)
        {
            // Startup all tasks. Tasks with a software trigger are started
            // first, the externally triggered task is started last.
            int i;
            int pacerIndex = -1;
            bool error = false;
            bool atLeastOneTaskStarted = false;

            float deviceScanRate = scanRate;
            float smallestScanRate = float.MaxValue;
            string errorMessage = "";
            int errorCode = 0;
            Status status = Status.Running;

            // Verify configuration before starting scan.
            if (!channelConfigValid)
            {
                if (type == ModuleType.Primary)
                    daqModuleStatus.Populate(Status.Error, 0, 2004, primaryDAQConfigError);
                else
                    daqModuleStatus.Populate(Status.Error, 0, 2005, auxDAQConfigError);
                return daqModuleStatus;
            }
            if (ownerTriggerSource == TriggerSource.External && !triggerConfigValid)
            {
                daqModuleStatus.Populate(Status.Error, 0, 2006, extTriggerConfigError);
                return daqModuleStatus;
            }


            tasksSyncronized = false;

            for (i = 0; i < taskList.Count; i++)
            {
                deviceScanRate = scanRate;
                MccDaqController controller = taskList[i];

                if (controller.StartTrigger.TriggerType == TriggerType.Immediate)
                {
                   
                    controller.Start(ref deviceScanRate, numberOfScans);

                    // Error codes 145 and 1035 are recorded only while no error code has been
                    // recorded yet, and any other code replaces the recorded one. Errors 145 then
                    // 7 report 7; errors 7 then 145 also report 7.
                    if (controller.Status == MccDaq.Status.Error)
                        if (((controller.errorCode != 145) &&
                            (controller.errorCode != 1035)) ||
                            (errorCode == 0))
                        {
                            errorMessage = controller.ErrorMessage;
                            errorCode = controller.errorCode;
                            error = true;
                        }
                    // A controller left in Idle status by its Start call makes the module report
                    // Idle, unless an error was recorded.
                    if (controller.Status == MccDaq.Status.Idle)
                        atLeastOneTaskStarted = true;
                    // When a pacer is present and tasks are discriminated, a non-pacing task's
                    // rate is ignored. Otherwise every immediate task's rate counts.
                    if ((!pacerPresent || controller.FunctionInfo.pacerSupport || !discriminateTasks) 
                        && smallestScanRate > deviceScanRate)
                    {
                        smallestScanRate = deviceScanRate;
                    }
                }
                else
                    pacerIndex = i;
            }

            // The deferred task's rate always counts toward the minimum, whatever its pacer
            // support.
            if (pacerIndex >= 0)
            {
                deviceScanRate = scanRate;
                MccDaqController controller = taskList[pacerIndex];
                controller.Start(ref deviceScanRate, numberOfScans);

                if (controller.Status == MccDaq.Status.Error)
                    if (((controller.errorCode != 145) &&
                        (controller.errorCode != 1035)) ||
                        (errorCode == 0))
                    {
                        errorMessage = controller.ErrorMessage;
                        errorCode = controller.errorCode;
                        error = true;
                    }
                if (controller.Status == MccDaq.Status.Idle)
                    atLeastOneTaskStarted = true;
                if (smallestScanRate > deviceScanRate)
                    smallestScanRate = deviceScanRate;
            }

            // Status stays Running only when no error was recorded and no controller ended in
            // Idle.
            if (error)
                status = Status.Error;
            else if (atLeastOneTaskStarted)
                status = Status.Idle;

            // The field keeps the rate for a later Synchronize, and the ref parameter hands the
            // same value back to the caller.
            this.scanRate = smallestScanRate;
            scanRate = this.scanRate;  // set scanRate to smallestScanRate 
            daqModuleStatus.Populate(status, 0, errorCode, errorMessage);
            return daqModuleStatus;
        }


        /// <summary>
        /// Runs one immediate transfer on every task with the same scanData array and offset 0. The
        /// nothingInStream output is not used. Errors follow the same recording rule as Start.
        /// Success is reported as Idle with a count of 1. Only channel validity is checked, not the
        /// trigger setting.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public DaqModuleStatus SingleIO(float[] scanData)
        {
            string errorMessage = "";
            bool error = false;
            bool nothingInStream;
            int errorCode = 0;

            if (!channelConfigValid)
            {
                if (type == ModuleType.Primary)
                    daqModuleStatus.Populate(Status.Error, 0, 2004, primaryDAQConfigError);
                else
                    daqModuleStatus.Populate(Status.Error, 0, 2005, auxDAQConfigError);
                return daqModuleStatus;
            }

            for (int i = 0; i < taskList.Count; i++)
            {
                MccDaqController controller = taskList[i];
                controller.SingleIO(scanData, 0, out nothingInStream);
                
                if (controller.Status == MccDaq.Status.Error)
                    if (((controller.errorCode != 145) &&
                        (controller.errorCode != 1035)) ||
                        (errorCode == 0))
                    {
                        errorMessage = controller.ErrorMessage;
                        errorCode = controller.errorCode;
                        error = true;
                    }
            }

            if (error)
                daqModuleStatus.Populate(Status.Error, 0, errorCode, errorMessage);
            else
                daqModuleStatus.Populate(Status.Idle, 1, errorCode, errorMessage);

            return daqModuleStatus;
        }

        /// <summary>
        /// Every task receives the same scanData array. bufferOverrun is only ever set to true
        /// here, never cleared, so the caller must pass false to see whether this call overran.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public void GetNextScanData(float[] scanData, ref bool bufferOverrun)
        {
            for (int i = 0; i < taskList.Count; i++)
            {
                taskBufferOverrun = false;
                taskList[i].GetNextScanData(scanData, ref taskBufferOverrun);
                if (taskBufferOverrun)
                    bufferOverrun = true;
            }
        }

        /// <summary>
        /// Passes the same output array and rate to every task.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public void SetNextScanData(float[,] scanData, float scanRate)
        {
            for (int i = 0; i < taskList.Count; i++)
            {
                taskList[i].SetNextScanData(scanData, scanRate);
            }
        }

        /// <summary>
        /// Polls each task through UpdateStatus and merges the results. Errors follow Start's
        /// recording rule, and any Idle task makes the status Idle. The scan count reported is the
        /// smallest ScanCount among counted tasks, so counts of 500 and 480 report 480. With no
        /// counted task it stays int.MaxValue.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public DaqModuleStatus GetStatus()
        {
            Status status = Status.Running;
            bool taskStarted = true;
            bool atLeastOneTaskInIdle = false;
            bool error = false;
            int errorCode = 0;
            string errorMessage = "";

            int scanCount = int.MaxValue;
            MccDaqController controller = null;
            double longestScanStartTime = double.MinValue;

            if (!channelConfigValid)
            {
                if (type == ModuleType.Primary)
                    daqModuleStatus.Populate(Status.Error, 0, 2004, primaryDAQConfigError);
                else
                    daqModuleStatus.Populate(Status.Error, 0, 2005, auxDAQConfigError);
                return daqModuleStatus;
            }
            if (ownerTriggerSource == TriggerSource.External && !triggerConfigValid)
            {
                daqModuleStatus.Populate(Status.Error, 0, 2006, extTriggerConfigError);
                return daqModuleStatus;
            }

            for (int i = 0; i < taskList.Count; i++)
            {
                controller = taskList[i];

                controller.UpdateStatus();

                if (controller.Status == MccDaq.Status.Error)
                    if (((controller.errorCode != 145) &&
                        (controller.errorCode != 1035)) ||
                        (errorCode == 0))
                    {
                        errorMessage = controller.ErrorMessage;
                        errorCode = controller.errorCode;
                        error = true;
                    }
                if (controller.Status == MccDaq.Status.Idle)
                    atLeastOneTaskInIdle = true;

                if (!pacerPresent || controller.FunctionInfo.pacerSupport || !discriminateTasks)
                {
                    // using the scan count of the paced devices only
                    // keeps a low speed device from reporting readiness
                    // too early (partial scans would be returned).
                    
                    if (scanCount > controller.ScanCount)
                        scanCount = controller.ScanCount;

                    if (longestScanStartTime < controller.scanStartTime)
                        longestScanStartTime = controller.scanStartTime;

                    // One counted task that has not yet started postpones alignment to a later
                    // call.
                    if (!controller.Started)
                        taskStarted = false;
                }
            }

            if (error)
                status = Status.Error;
            else if (atLeastOneTaskInIdle)
                status = Status.Idle;

            if (status == Status.Running)
            {
                // check if all the tasks are started so we can synchronize them
                if (taskStarted && !tasksSyncronized)
                {
                    //If we have a pacer present, use it.
                    if (multiPacerPresent)
                    {
                        // Each pacing task is aligned to the latest scan start time among counted
                        // tasks, and the others are synchronized without a time. The scan count is
                        // reported as 0 for this call.
                        for (int i = 0; i < taskList.Count; i++)
                        {
                            controller = taskList[i];
                            if (controller.FunctionInfo.pacerSupport)
                                controller.Synchronize(longestScanStartTime);
                            else
                                controller.Synchronize();
                        }
                        scanCount = 0;
                    }
                    // Set even when nothing needed aligning, so this check runs only once per
                    // Start.
                    tasksSyncronized = true;

                }
            }

            daqModuleStatus.Populate(status, scanCount, errorCode, errorMessage);
            return daqModuleStatus;
        }

        /// <summary>
        /// Tasks are synchronized in place when there are not multiple pacers and the stored
        /// trigger source is ordered below External in its enum; the status is then refreshed
        /// through GetStatus. Otherwise tasks are stopped and the module is restarted through Start
        /// at the rate the previous Start achieved.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public DaqModuleStatus Synchronize()
        {
            // no pacer
            if(!multiPacerPresent && ownerTriggerSource < TriggerSource.External)
            {
                for (int i = 0; i < taskList.Count; i++)
                {
                    taskList[i].UpdateStatus();
                    taskList[i].Synchronize();
                }

                daqModuleStatus = GetStatus();
            }
            // pacer present
            else
            {
                // For an owner tagged Oscilloscope, tasks whose DeviceType lies from 165 to 168
                // inclusive get SoftStop and all others get Stop. For any other owner, every task
                // is stopped.
                if (owner.TypeTag == "Oscilloscope")
                {
                    for (int i = 0; i < taskList.Count; i++)
                    {
                        if (taskList[i].DeviceType >= 165 &&
                            taskList[i].DeviceType <= 168)
                        {
                            taskList[i].SoftStop();
                        }
                        else
                        {
                            taskList[i].Stop();
                        }
                    }
                }
                else
                {
                    Stop();
                }
                // Restarts with numberOfScans 0 and writes the newly achieved rate back into the
                // scanRate field.
                daqModuleStatus = Start(ref scanRate);
            }

            return daqModuleStatus;
        }

        /// <summary>
        /// Stops every task but leaves it in the list, so a later Start can run it again. Only
        /// UpdateConfig disposes tasks.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public void Stop()
        {
            for (int i = 0; i < taskList.Count; i++)
            {
                taskList[i].Stop();
            }
        }

        /// <summary>
        /// Returns one entry per owner item, in item order, with null for an invalid channel.
        /// Digital input and output use the channel limits with a third argument of true. A counter
        /// output uses the device's base clock for that channel as the upper value and passes true
        /// only when scale is 0. Every other type uses the limits with false.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public Range[] GetChannelRanges()
        {
            Range[] ranges = new Range[owner.GetNumberOfItems(type)];

            MccDaq.ChannelInfo info;

            for (int i = 0; i < owner.GetNumberOfItems(type); i++)
            {
                info = config.ChannelInfos[i];
                if (info.valid == true)
                {
                    switch (info.type)
                    {
                        case MccDaq.ResourceType.DiChannel:
                        case MccDaq.ResourceType.DoChannel:
                            ranges[i] = new Range(info.upperLimit, info.lowerLimit, true);
                            break;
                        case MccDaq.ResourceType.CoChannel:
                            MccDaq.GetCounterOutputClockInfo(info.deviceID, ref counterOutputClockInfo);
                            ranges[i] = new Range(counterOutputClockInfo.coBaseClock[info.channel], 
                                info.lowerLimit, (info.scale == 0) ?
                                true : false);
                            break;
                        default:
                            ranges[i] = new Range(info.upperLimit, info.lowerLimit, false);
                            break;
                    }
                }
                else
                {
                    ranges[i] = null;
                }
            }

            return ranges;
        }

        /// <summary>
        /// Returns the largest packetSize among the tasks, or 512 when there are no tasks.
        /// </summary>
        public int GetMaxPacketSize()
        {
            int maxPacket = int.MinValue;

            for (int i = 0; i < taskList.Count; i++)
            {
                if (maxPacket < taskList[i].FunctionInfo.packetSize)
                {
                    maxPacket = taskList[i].FunctionInfo.packetSize;
                }
            }

            if (maxPacket == int.MinValue)
            {
                maxPacket = 512;
            }
 
            return maxPacket;
        }

        /// <summary>
        /// Takes the lowest MaxScanRate among tasks that are not external-trigger-only, returning
        /// 10000000 when there is none. If a rate was found and any task has the low-speed sleep
        /// time, the rate is halved. For example, rates of 100000 and 2000 with a low-speed task
        /// give 1000.
        /// </summary>
        public float GetMaxScanRate()
        {
            float maxScanRate = float.MaxValue;

            bool usbLowSpeedDeviceFound = false;


         for (int i = 0; i < taskList.Count; i++)
            {
                if ((maxScanRate > taskList[i].MaxScanRate) &&
                    (!taskList[i].IsExtTriggerChannelOnly()))
                {
                    maxScanRate = taskList[i].MaxScanRate;
                }

                if ((taskList[i].pacerThreadSleepTime == usbLowSpeedPacerThreadSleepTime))
                    usbLowSpeedDeviceFound = true;
            }

            // retain default scan rate if not set
            if( maxScanRate >= float.MaxValue)
            {
                maxScanRate = 10000000;
            }
            else if(usbLowSpeedDeviceFound == true)
            {
                // give some room to work between 8/16 chan data gathering
                maxScanRate = maxScanRate / 2.0F;
            }

            return maxScanRate;
        }

        /// <summary>
        /// Takes the highest positive MinScanRate among the tasks and ignores zero or negative
        /// values. Minimums of 0, 0.5 and 2 give 2. With no positive value the result is 1.0.
        /// </summary>
        public float GetMinScanRate()
        {
            float minScanRate = float.MinValue;

            for (int i = 0; i < taskList.Count; i++)
            {
                if (taskList[i].MinScanRate > 0)
                {
                    if (minScanRate < taskList[i].MinScanRate)
                    {
                        minScanRate = taskList[i].MinScanRate;
                    }
                }
            }

            if (minScanRate == float.MinValue)
            {
                minScanRate = 1.0F;
            }

            return minScanRate;
        }

        /// <summary>
        /// True only when the rate is below 100 and every task supports the high-resolution rate.
        /// With no tasks and a rate below 100 it returns true.
        /// </summary>
        public bool UsingHiResRate(float rate)
        {
            bool supportedDevice = true;
            for (int i=0;i<taskList.Count;i++)
            {
                if (!taskList[i].FunctionInfo.supportsHiResRate)
                {
                    supportedDevice = false;
                    break;
                }
            }

            // current supported min rate = 100Hz
            if (rate<100.0F)
            {
                return supportedDevice;
            }
            else
            {
                return false;
            }
        }

        public int GetTaskCount()
        {
            return taskList.Count;
        }

        /// <summary>
        /// Returns true when the proposed config differs from the module's current state. Outside a
        /// temporary-config recall, a carrier returns true at once, and so does a filter that
        /// differs from the stored copy. Otherwise clusters are compared up to the shorter list,
        /// excluding each list's last entry, and the last entries are compared only when the
        /// owner's trigger is External.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public bool ReviewConfig(object config, DaqFilter daqFilter, bool recallingTempConfig)
        {
            MccDaqConfig cfg = (MccDaqConfig)config;

            // Carriers are pre-configured and not normally user editable,
            // so a carrier is not reset to a default state here.
            if (!recallingTempConfig && cfg.IsCarier)
                return true;

            if (!this.daqFilter.Equals(daqFilter))
                return true;

            bool configChanged = false;
            ConfigCluster[] cfgClusters = cfg.ConfigClusters;
            ConfigCluster[] ownerClusters = this.config.ConfigClusters;

            for (int i = 0; i < cfgClusters.Length - 1 && i < ownerClusters.Length - 1; i++)
            {
                if (ownerClusters[i].alpha != cfgClusters[i].alpha ||
                    ownerClusters[i].beta != cfgClusters[i].beta ||
                    ownerClusters[i].gamma != cfgClusters[i].gamma)
                {
                    configChanged = true;
                    break;
                }
            }

            //the trigger is stored as the last item in the cluster list
           if (!configChanged &&
                    owner.TriggerSource == TriggerSource.External)
            {
                if (ownerClusters[ownerClusters.Length - 1].alpha != cfgClusters[cfgClusters.Length - 1].alpha ||
                    ownerClusters[ownerClusters.Length - 1].beta != cfgClusters[cfgClusters.Length - 1].beta ||
                    ownerClusters[ownerClusters.Length - 1].gamma != cfgClusters[cfgClusters.Length - 1].gamma)
                {
                    configChanged = true;
                }
            }
            // Compared with the snapshot from Initialize or the last UpdateConfig. A trigger
            // source or item count changed on the owner since then counts as a change even when
            // every cluster matches.
            if (owner.TriggerSource != ownerTriggerSource)
                configChanged = true;

            if (owner.GetNumberOfItems(type) != ownerNumberOfItems)
                configChanged = true;

            return configChanged;
        }

        /// <summary>
        /// Reads the object's TypeTag property by reflection before casting. An object without that
        /// property, or with another tag value, returns false. It then requires a non-null select
        /// filter, at least one cluster, and non-null alpha, beta and gamma in every cluster.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public bool ValidateConfig(object config)
        {
            if (config == null)
                return false;

            PropertyInfo prop = config.GetType().GetProperty("TypeTag");
            if (prop == null)
                return false;
            object obj = prop.GetValue(config, null);
            if (obj == null || (string)obj != "MccDaqConfig")
                return false;

            MccDaqConfig cfg = (MccDaqConfig)config;

            string selectFilter = cfg.SelectFilter;
            if (selectFilter == null)
                return false;

            ConfigCluster[] clusters = cfg.ConfigClusters;
            if (clusters == null)
                return false;

            if (clusters.Length < 1)
                return false;

            for (int i = 0; i < clusters.Length; i++)
            {
                ConfigCluster cluster = clusters[i];
                if (cluster == null)
                    return false;
                if (cluster.alpha == null)
                    return false;
                if (cluster.beta == null)
                    return false;
                if (cluster.gamma == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Applies a config and rebuilds all tasks. It copies settings into this.config, snapshots
        /// the owner again and recomputes the flags. It then disposes the old controllers and, if
        /// the channels are valid, groups the channels into controllers, attaches the trigger and
        /// counts the pacers. It must follow Initialize and precede Start.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public void UpdateConfig(object config, DaqFilter daqFilter)
        {
            this.daqFilter = new DaqFilter(daqFilter);
            MccDaqConfig cfg = (MccDaqConfig)config;

            ownerTriggerSource = owner.TriggerSource;
            ownerNumberOfItems = owner.GetNumberOfItems(type);

            // Only these values are copied; the config object passed in is not kept.
            this.config.DaqFilter = this.daqFilter;
            this.config.SelectFilter = cfg.SelectFilter;
            this.config.ConfigClusters = cfg.ConfigClusters;
            // Kept for the configs GetConfig builds from this one.
            this.config.editor.showApplicationToolTips = cfg.editor.showApplicationToolTips;

            // The four flags are recomputed from scratch on every call.
            pacerPresent = false;
            multiPacerPresent = false;
            channelConfigValid = true;
            triggerConfigValid = true;

            // One invalid entry among the first item-count ChannelInfos entries marks the whole
            // channel configuration invalid. No tasks are then built.
            for (int i = 0; i < owner.GetNumberOfItems(type); i++)
            {
                if (!this.config.ChannelInfos[i].valid)
                {
                    channelConfigValid = false;
                    break;
                }
            }

            // The trigger entry is checked whatever the trigger source. Its result is only used
            // when the source is External.
            if (!this.config.ChannelInfos[this.config.ChannelInfos.Length - 1].valid)
            {
                triggerConfigValid = false;
            }

            // The old controllers are disposed even when the new configuration is invalid, which
            // leaves an empty task list.
            for (int i = 0; i < taskList.Count; i++)
                taskList[i].Dispose();

            taskList.Clear();

            // if channel config valid, allow scanning
            if (channelConfigValid)
            {
                MccDaq.ChannelInfo channelInfo = null;
                MccDaqController controller = null;
                bool controllerFound = false;
                MccDaq.FunctionType functionType = MccDaq.FunctionType.None;
                
                for (int i = 0; i < owner.GetNumberOfItems(type); i++)
                {
                    channelInfo = this.config.ChannelInfos[i];
                    functionType = MccDaq.ChannelToFunctionType(channelInfo.type);
                    controllerFound = false;
                    
                    // A channel joins an existing controller on the same device if the function
                    // types match, or if that controller is Compi or Compo, whatever the channel's
                    // type. Otherwise a new controller is created. Channels are appended in item
                    // order.
                    for (int j = 0; j < taskList.Count; j++)
                    {
                        controller = taskList[j];
                        if (channelInfo.deviceID == controller.DeviceID)
                        {
                            if (functionType == controller.FunctionType ||
                                controller.FunctionType == MccDaq.FunctionType.Compi ||
                                controller.FunctionType == MccDaq.FunctionType.Compo)
                            {
                                controllerFound = true;
                                break;
                            }
                        }
                    }

                    if (!controllerFound)
                    {
                        // set up the instrument here
                        controller = MccDaqController.CreateController(
                            functionType, channelInfo.deviceID);

                        taskList.Add(controller);
                    }

                    controller.channelInfoList.Add(channelInfo);
                }

                if (triggerConfigValid && ownerTriggerSource == TriggerSource.External)
                {
                    channelInfo = this.config.ChannelInfos[this.config.ChannelInfos.Length - 1];
                    // For the trigger entry, the function type comes from its mask field read as a
                    // ResourceType, not from its type field.
                    functionType = MccDaq.ChannelToFunctionType((MccDaq.ResourceType)channelInfo.mask);
                    controllerFound = false;

                    for (int i = 0; i < taskList.Count; i++)
                    {
                        controller = taskList[i];

                        // if we are using a single trigger channel, we will only make a little
                        // controller...
                        if (channelInfo.type == MccDaq.ResourceType.TriggerSource &&
                            channelInfo.deviceID == controller.DeviceID)
                        {
                            controllerFound = true;
                            break;
                        }
                        // normal case, make one device has the right task.
                        else if( channelInfo.deviceID == controller.DeviceID &&
                            functionType == controller.FunctionType)
                        {
                            controllerFound = true;
                            break;
                        }
                        else if( channelInfo.deviceID == controller.DeviceID &&
                            controller.FunctionType == MccDaq.FunctionType.Compi)
                        {
                            if(functionType == MccDaq.FunctionType.Ai ||
                                functionType == MccDaq.FunctionType.Di ||
                                functionType == MccDaq.FunctionType.Ci ||
                                functionType == MccDaq.FunctionType.Ti)
                            {
                                controllerFound = true;
                                break;
                            }
                        }
                        else if (channelInfo.deviceID == controller.DeviceID &&
                            controller.FunctionType == MccDaq.FunctionType.Compo)
                        {
                            if(functionType == MccDaq.FunctionType.Ao ||
                                 functionType == MccDaq.FunctionType.Do)
                            {
                                controllerFound = true;
                                break;
                            }
                        }
                    }

                    // With no matching controller, a new one is created whose only channel is a
                    // placeholder with dataIndex -1.
                    if (!controllerFound)
                    {
                        // set up the instrument here
                        MccDaq.ChannelInfo fakeChannelInfo = new MccDaq.ChannelInfo();
                        fakeChannelInfo.deviceID = channelInfo.deviceID;
                        fakeChannelInfo.dataIndex = -1;
                        
                        // we need a gain value, take the first analog input range of the device.
                        for (int i = 0; i < resourceInfos.Length; i++)
                        {
                            // Scale and type are set only when the device has an AiRange resource;
                            // otherwise the placeholder keeps its default values.
                            if (resourceInfos[i].deviceID == channelInfo.deviceID &&
                                resourceInfos[i].type == MccDaq.ResourceType.AiRange)
                            {
                                fakeChannelInfo.scale = resourceInfos[i].code;
                                fakeChannelInfo.type = MccDaq.ResourceType.None;
                                break;
                            }
                        }
                        controller= MccDaqController.CreateController(
                            functionType, channelInfo.deviceID);

                        taskList.Add(controller);
                        controller.channelInfoList.Add(fakeChannelInfo);
                    }

                    // Setting the trigger type away from Immediate is what makes Start defer this
                    // controller, whether it was found or newly created. Scale 10 selects
                    // TrigHigh, 11 TrigLow, 12 EdgeRising, and any other value EdgeFalling.
                    controller.StartTrigger.TriggerType = TriggerType.Digital;
                    if (channelInfo.scale == 10)
                    {
                        controller.StartTrigger.TriggerSense = TriggerSense.TrigHigh;
                    }
                    else if (channelInfo.scale == 11)
                    {
                        controller.StartTrigger.TriggerSense = TriggerSense.TrigLow;
                    }
                    else if (channelInfo.scale == 12)
                    {
                        controller.StartTrigger.TriggerSense = TriggerSense.EdgeRising;

                    }
                    else
                    {
                        controller.StartTrigger.TriggerSense = TriggerSense.EdgeFalling;
                    }
                }

                // ReviewTasks runs over the whole list before any controller processes its
                // channels.
                MccDaqController.ReviewTasks(taskList);

                for (int i = 0; i < taskList.Count; i++)
                {
                    controller = taskList[i];
                    controller.ProcessChannels();

                    // The first pacing controller sets pacerPresent, and any later one sets
                    // multiPacerPresent. With three pacing tasks both flags end up true.
                    if (controller.FunctionInfo.pacerSupport)
                    {
                        if (pacerPresent)
                            multiPacerPresent = true;
                        else
                            pacerPresent = true;
                    }
                }
            }
        }

        #endregion
    }
}
