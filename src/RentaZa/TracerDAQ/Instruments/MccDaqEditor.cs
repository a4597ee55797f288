/*
 * Lets the user set, for each acquisition channel row and for one extra trigger row, a device, a
 * channel on that device and a range or mode. The hardware resources handed in are split into
 * device, channel and range lists. PopulateListView builds rows from the stored clusters, and
 * ValidateListViewItem checks each row: it colours cells, stores tooltip error text and fills the
 * row's channel-info entry. A click on a cell's arrow lays a hidden combo box over the cell, fills
 * it through PopulateSelectionLists and opens it after a timer; committing a choice revalidates
 * the whole list. Undo and redo each keep one snapshot of the row texts, and OK copies the rows
 * back into the cluster array that callers read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using Timer = System.Timers.Timer;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class MccDaqEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shown in the filter cell in place of a filter name: the first when no device was passed
        /// in at all, the second when devices exist but none passed the filter. The delayed context
        /// menu compares the filter cell with these two texts to decide whether the channel-count
        /// item may be enabled.
        /// </summary>
        const string noHardwareDetected = @"NO DAQ HARDWARE DETECTED!!!";
        const string noAppropriateDAQ = @"NO COMPATIBLE DAQ!!!";
        /// <summary>
        /// Win32 combo-box notification codes, read from the high word of WM_COMMAND's WParam in
        /// WndProc: 7 is sent when a combo's list opens and 8 when it closes again.
        /// </summary>
        const int CBN_DROPDOWN = 7;
        const int CBN_CLOSEUP = 8;

        /// <summary>
        /// List-view column of each sub-item: the label, then alpha, beta and gamma, each followed
        /// by its drop-down arrow.
        /// </summary>
        enum TextIndex
        {
            /// <summary>
            /// Zero is the row label; One, Three and Five hold the device, channel and range texts;
            /// Two, Four and Six hold the arrow glyphs. An arrow's fore colour, black or light
            /// grey, tells the mouse handlers whether that drop-down may be used.
            /// </summary>
            Zero = 0,
            One = 1,
            Two = 2,
            Three = 3,
            Four = 4,
            Five = 5,
            Six = 6,
        }

        /// <summary>
        /// Index of the alpha, beta and gamma selection lists in dropDownVisible and
        /// dropDownExecute.
        /// </summary>
        enum EditIndex
        {
            /// <summary>
            /// Alpha, Beta and Gamma stand for the device, channel and range combo boxes.
            /// </summary>
            Alpha = 0,
            Beta = 1,
            Gamma = 2,
        }

        /// <summary>
        /// Set from outside the dialog. When true, the hint tooltips for the device, channel and
        /// range cells may appear over a row that has no error text.
        /// </summary>
        internal bool showApplicationToolTips;

        /// <summary>
        /// One entry per channel row, indexed by row, with the final slot reserved for the trigger
        /// row. When its row passes, ValidateListViewItem fills an entry with the resolved device,
        /// channel code, type, scale and limits.
        /// </summary>
        MccDaq.ChannelInfo[] channelInfos;
        /// <summary>
        /// Saved device, channel and range texts per row, with the last slot for the trigger. Rows
        /// are built from it when the list is repopulated, and OK writes the edited texts back into
        /// it.
        /// </summary>
        ConfigCluster[] configClusters;
        /// <summary>
        /// undoClusters holds the texts from before the latest edit and redoClusters those from
        /// after it. Each editing command overwrites both, so only one step can be undone or
        /// redone.
        /// </summary>
        ConfigCluster[] undoClusters;
        ConfigCluster[] redoClusters;
        /// <summary>
        /// Per-row error messages written during validation, one text each for the device, channel
        /// and range cells. An empty text means that cell has no error; the mouse-move handler
        /// shows a non-empty one as a balloon tooltip.
        /// </summary>
        ConfigCluster[] errorClusters;
		/// <summary>
		/// Supplies the maximum and current row counts, the row names, the channel group whose
		/// count this dialog changes, and the TypeTag text that picks help pages and the
		/// oscilloscope-only device exclusions.
		/// </summary>
		IOwner owner;
        ModuleType type;
        /// <summary>
        /// Allow flags, one per function kind. They decide which filters are offered, which devices
        /// and channels validation accepts, and whether the trigger page is kept.
        /// </summary>
        DaqFilter daqFilter;

        /// <summary>
        /// The full hardware resource array handed in. InitializeResources splits it into the
        /// device, channel and range lists that every lookup in the dialog searches.
        /// </summary>
        MccDaq.ResourceInfo[] resourceInfos;
        /// <summary>
        /// Validity of the daq rows as of the last validation pass. Each row ANDs its result into
        /// it, so every pass first resets it to true. The trigger flag instead takes the trigger
        /// row's latest result alone.
        /// </summary>
        bool m_isDaqChannelsValid;
        bool m_isTriggerChannelValid;

        /// <summary>
        /// True when configClusters holds the texts to show, and PopulateListView then rebuilds
        /// every row from it. It is false only after a channel-count change, so that rows still on
        /// screen keep their unsaved texts.
        /// </summary>
        bool m_configClustersUpdated;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public MccDaqEditor()
        {
            // Required for Windows Form Designer support.
            this.InitializeComponent();
        }

        /// <summary>
        /// Second constructor which allows the caller to specify what selectList filter this dialog box applies to.
        /// </summary>
        public MccDaqEditor(string selectFilter, ConfigCluster[] configClusters)
            : this()
        {
            // This constructor does not call InitializeResources, so the owner stays null, and the
            // SelectFilter and ConfigClusters setters take their plain-assignment branches for an
            // editor built this way.
            this.selectFilter = selectFilter;
            this.configClusters = configClusters;
            // Marks the supplied clusters as the source for the next PopulateListView.
            this.m_configClustersUpdated = true;
        }

        /// <summary>
        /// Third constructor which allows the caller to specify the owner.
        /// </summary>
        internal MccDaqEditor(IOwner owner, ModuleType type, DaqFilter daqFilter, MccDaq.ResourceInfo[] resourceInfos)
            : this()
        {
            // Builds the header hooks, the per-row arrays, the hardware lists and the single
            // filter row. The channel rows are only created when the form loads and calls
            // PopulateListView.
            InitializeResources(owner, type, daqFilter, resourceInfos);
        }

        /// <summary>
        /// Forth constructor which allows the caller to specify all aspects of this dialog box.
        /// </summary>
        internal MccDaqEditor(IOwner owner, ModuleType type, DaqFilter daqFilter,
            MccDaq.ResourceInfo[] resourceInfos, string selectFilter, ConfigCluster[] clustersToCopy)
            : this()
        {
            // InitializeResources runs first so that the owner is set and the filter list is
            // filled. The SelectFilter setter ignores any filter text that is not among those
            // offered.
            InitializeResources(owner, type, daqFilter, resourceInfos);
            this.SelectFilter = selectFilter;

            // Copies every channel slot that both arrays have, stopping before each array's last
            // slot, which holds the trigger. For example, a 5-entry source copied into a 9-entry
            // array fills slots 0 to 3, and the trigger then moves from source slot 4 to slot 8.
            for (int j = 0; j < clustersToCopy.Length - 1 && j < configClusters.Length - 1; ++j)
            {
                // Parsed from the stored device text. It is -1 when that text is empty, has no
                // space after the ID or does not convert, as GetDeviceIdFromAlphaValue shows.
                int deviceID = GetDeviceIdFromAlphaValue(clustersToCopy[j].alpha);
                configClusters[j].alpha = clustersToCopy[j].alpha;
                configClusters[j].beta  = clustersToCopy[j].beta;

                // Disregard AiRange setting for device that have 
                // channel-indepedent gain settings.
                if (configClusters[j].beta.Contains("Ai") && 
                    !clustersToCopy[j].alpha.Contains("USB-2404-UI") &&
                    !clustersToCopy[j].alpha.Contains("USB-2404-BR"))
                {
                    // Applies to an analog-input channel on any device except the two excluded
                    // model names. When the driver's analog-input function info reports individual
                    // scale support, the stored range text is dropped. It is replaced by the name
                    // of the range the device is currently set to, and the loop then skips the
                    // plain copy below.
                    MccDaq.FunctionInfo aiInfo = new MccDaq.FunctionInfo();
                    MccDaq.GetFunctionInfo(deviceID, MccDaq.FunctionType.Ai, ref aiInfo);
                    if (aiInfo.individualScaleSupport)
                    {
                        int channelNumber = GetAiChannelNumberFromBetaValue(clustersToCopy[j].beta);
                        configClusters[j].gamma = GetRangeValue(deviceID, channelNumber, MccDaq.ResourceType.AiRange);
                        continue;
                    }
                }

                // Every other case keeps the stored range text unchanged.
                configClusters[j].gamma = clustersToCopy[j].gamma;
            }

            // The trigger slot is copied from last to last, so the source and destination arrays
            // may differ in length.
            configClusters[configClusters.Length - 1].alpha = clustersToCopy[clustersToCopy.Length - 1].alpha;
            configClusters[configClusters.Length - 1].beta  = clustersToCopy[clustersToCopy.Length - 1].beta;
            configClusters[configClusters.Length - 1].gamma = clustersToCopy[clustersToCopy.Length - 1].gamma;

            // Makes the copied clusters, not any existing rows, the source when the form loads and
            // populates.
            this.m_configClustersUpdated = true;
        }

        /// <summary>
        /// Looks in the resource info array of the current editor instance 
        /// for the name of the current range setting. 
        /// This method is used to back out specific range, channel and device IDs
        /// to find out what the scaling factor was from the last editor session.
        /// (original binary TracerDAQ worked with scaling factors only)
        /// </summary>
        private string GetRangeValue(int deviceID, int channelNumber, MccDaq.ResourceType resourceType)
        {
            // scaleMask is overwritten by the channel's current gain code read from the driver. If
            // nothing matches that code, the result stays empty.
            int scaleMask = -1;
            string string_result = String.Empty;
            MccDaq.GetConfig((int)MccDaq.InfoType.BOARDINFO, deviceID, channelNumber,
                (int)MccDaq.BoardInfo.CURGAIN, ref scaleMask);
            // Scans every range of the requested type on this device. When several entries share
            // the gain code the last one wins; with no match the method returns the empty string.
            for (int j = 0; j < this.rangeInfoList.Count; ++j)
            {
                if (resourceType == this.rangeInfoList[j].type 
                    && this.rangeInfoList[j].deviceID == deviceID
                    && this.rangeInfoList[j].code == scaleMask)
                {
                    string_result = this.rangeInfoList[j].name;
                }
            }
            return string_result;
        }

        /// <summary>
        /// Returns 0 based channel number for a given channel value string.
        /// </summary>
        private int GetAiChannelNumberFromBetaValue(string betaValue)
        {
            // Null or empty text, text without "Ai", and text whose remainder does not convert all
            // give -1, so callers can test for a negative channel number.
            if (betaValue == null || betaValue == String.Empty)
            {
                return -1;
            }

            string channel_number;
            Int32 result;
            if (betaValue.Contains("Ai"))
            {
                // TrimStart removes every leading 'A' or 'i' character. So "Ai12" becomes "12" and
                // converts to 12.
                channel_number = betaValue.TrimStart(new char[] {'A', 'i'});
                try { result = Convert.ToInt32(channel_number); }
                catch (Exception /*ex*/) { result = -1; }
            }
            else
            {
                return -1;
            }

            return result;
        }

        /// <summary>
        /// The device ID is taken as the text from index 3 up to the first space. For "abc12 rest"
        /// the space is at index 5, so Substring(3, 2) gives "12" and the result is 12. With no
        /// space, IndexOf returns -1, the length goes negative, Substring throws and the catch
        /// returns -1. Non-numeric text also ends in -1.
        /// </summary>
        private int GetDeviceIdFromAlphaValue(string alphaValue)
        {
            if (alphaValue == null || alphaValue == String.Empty)
            {
                return -1;
            }

            try
            {
                string device_id = alphaValue.Substring(3, alphaValue.IndexOf(' ') - 3);
                return Convert.ToInt32(device_id);
            }
            catch (Exception /*ex*/)
            {
                return -1;
            }
        }

		/// <summary>
		/// Prepares everything that depends on the hardware resources: the header hooks, per-row
		/// arrays sized from the owner's maximum, the device, channel and range lists, the offered
		/// filters and the single filter row. It has to run before PopulateListView, because rows,
		/// validation and the selection lists index these arrays and read these lists.
		/// </summary>
		void InitializeResources(IOwner owner, ModuleType type, DaqFilter daqFilter, MccDaq.ResourceInfo[] resourceInfos)
		{
            // Each Header takes over one list view's header control. A mouse move there turns off
            // the error balloon, and the cursor and left-button messages are answered without
            // being passed on. As a result the header cannot start a column drag, which keeps the
            // column widths that the combo positions are computed from.
            daqHeader = new Header(toolTip);
            trigHeader = new Header(toolTip);
            filterHeader = new Header(toolTip);

            // LVM_GETHEADER returns the handle of the list view's header control. Reading Handle
            // here creates the list view's window if it does not exist yet.
            daqHeader.AssignHandle(NativeMethods.SendMessage(daqListView.Handle, NativeMethods.LVM_GETHEADER, 0, IntPtr.Zero));
            trigHeader.AssignHandle(NativeMethods.SendMessage(trigListView.Handle, NativeMethods.LVM_GETHEADER, 0, IntPtr.Zero));
            filterHeader.AssignHandle(NativeMethods.SendMessage(selectListView.Handle, NativeMethods.LVM_GETHEADER, 0, IntPtr.Zero));

			this.owner = owner;
            this.type = type;
            this.daqFilter = daqFilter;
			this.resourceInfos = resourceInfos;

            // Without hardware-trigger permission, the trigger tab page is removed from the tab
            // control.
            if (daqFilter.allowHT)
                trigListView.Visible = true;
            else
            {
                daqTabControl.TabPages.Remove(hwTriggerPage);
                trigListView.Visible = true;
            }

            // Every per-row array gets the owner's maximum row count plus one slot, and that extra
            // last slot belongs to the trigger row however many channels are shown. With a maximum
            // of 8, indices 0 to 7 are channels and 8 is the trigger.
            channelInfos  = new MccDaq.ChannelInfo[owner.GetMaxItems(this.type) + 1];
            configClusters = new ConfigCluster[owner.GetMaxItems(this.type) + 1];
            undoClusters   = new ConfigCluster[owner.GetMaxItems(this.type) + 1];
            redoClusters   = new ConfigCluster[owner.GetMaxItems(this.type) + 1];
            errorClusters  = new ConfigCluster[owner.GetMaxItems(this.type) + 1];

            // Every slot of all four arrays gets a fresh object, so later code can write fields
            // without null checks.
            for (int i = 0; i < this.configClusters.Length; ++i)
            {
                channelInfos[i] = new MccDaq.ChannelInfo();
                channelInfos[i].dataIndex = i;

                configClusters[i] = new ConfigCluster();
                undoClusters[i]   = new ConfigCluster();
                redoClusters[i]   = new ConfigCluster();
                errorClusters[i]  = new ConfigCluster();
            }

            // Each flag becomes true when a device advertises that function in its support mask.
            // Together with the daq filter, the flags decide below which filter names are offered.
            bool aiExists = false, tiExists = false, diExists = false, ciExists = false;
            bool aoExists = false, doExists = false, coExists = false;

            this.deviceInfoList.Clear();
            for (int i = 0; i < resourceInfos.Length; ++i)
            {
                // Only device entries go into deviceInfoList; channel and range entries are
                // gathered by the next two loops.
                if (resourceInfos[i].type == MccDaq.ResourceType.Device)
                {
                    this.deviceInfoList.Add(resourceInfos[i]);

                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.AiSupport) != 0)
                    {
                        aiExists = true;
                        //if ai exist s and this is an oscilloscope instance with
                        //a device that has only an AiSha then exclude it from
                        //the list
                        if (resourceInfos[i].name.Contains("-AI") &&
                           owner.TypeTag == "Oscilloscope")
                        {
                            // For an oscilloscope owner, a device whose name contains "-AI" clears
                            // the analog-input flag that its support bit has just set.
                            aiExists = false;
                        }
                    }
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.TiSupport) != 0)
                        tiExists = true;
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.DiSupport) != 0)
                        diExists = true;
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.CiSupport) != 0)
                        ciExists = true;
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.AoSupport) != 0)
                    {
                        // The analog-output flag is set unless the name of the first resource in
                        // the array contains the tested model text; in that case it is cleared.
                        if (resourceInfos[0].name.Contains("BTH-1208LS"))
                        {
                            aoExists = false;
                        }
                        else
                        {
                            aoExists = true;
                        }
                    }
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.DoSupport) != 0)
                        doExists = true;
                    if ((resourceInfos[i].mask & (int)MccDaq.SupportMask.CoSupport) != 0)
                        coExists = true;
                }
            }

            // channelInfoList receives every resource whose type has any of the channel or
            // trigger-source bits set.
            this.channelInfoList.Clear();
            for (int i = 0; i < resourceInfos.Length; ++i)
            {
                if (resourceInfos[i].type == MccDaq.ResourceType.CoChannel)
                {
                    // For counter-output channels, the driver's base clock is stored in upperLimit
                    // before the entry is collected. Later readers of the channel list therefore
                    // see that clock as the channel's upper limit.
                    MccDaq.FunctionInfo fi = new MccDaq.FunctionInfo();
                    MccDaq.GetFunctionInfo(resourceInfos[i].deviceID, MccDaq.FunctionType.Co, ref fi);
                    resourceInfos[i].upperLimit = fi.baseClock;
                }
                
                if ((resourceInfos[i].type & MccDaq.ResourceType.AiChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.AoChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.TiChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.DiChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.DoChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.CiChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.CoChannel) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.TriggerSource) != 0)
                {
                    this.channelInfoList.Add(resourceInfos[i]);
                }
            }

            // rangeInfoList collects every range and trigger-edge entry. Validation and
            // PopulateSelectionLists read each entry's mask as either negative, meaning any
            // channel, or as the number of the channel it belongs to.
            this.rangeInfoList.Clear();
            for (int i = 0; i < resourceInfos.Length; ++i)
            {
                if ((resourceInfos[i].type & MccDaq.ResourceType.AiRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.AoRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.TiRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.DiRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.DoRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.CiRange) != 0 ||
                    (resourceInfos[i].type & MccDaq.ResourceType.TrigEdge) != 0)
                {
                    this.rangeInfoList.Add(resourceInfos[i]);
                }
            }

            // A filter is offered only when some device supports that function and the daq filter
            // allows it. The order of these tests is the order of the filter drop-down.
            if (aiExists && daqFilter.allowAI)
                this.mccDaqFilters.Add("Analog In Only");
            if (tiExists && daqFilter.allowTI)
                this.mccDaqFilters.Add("Temperature In Only");
            if (diExists && daqFilter.allowDI)
                this.mccDaqFilters.Add("Digital In Only");
            if (ciExists && daqFilter.allowCI)
                this.mccDaqFilters.Add("Counter In Only");
            if (aoExists && daqFilter.allowAO)
                this.mccDaqFilters.Add("Analog Out Only");
            if (doExists && daqFilter.allowDO)
                this.mccDaqFilters.Add("Digital Out Only");
            if (coExists && daqFilter.allowCO)
                this.mccDaqFilters.Add("Counter Out Only");

            // "All Supported..." is put first only when at least two specific filters exist. With
            // a single filter, that filter becomes the default; with none, the row shows a warning
            // instead.
            if (mccDaqFilters.Count > 1)
                this.mccDaqFilters.Insert(0, "All Supported...");

            // The filter row has the label "SELECT", icon 0, and the first offered filter as its
            // initial choice. The delayed menu, the mouse handlers and the validation passes all
            // read the chosen filter from this row's second cell.
            ListViewItem lvi = new ListViewItem("SELECT", 0);
            if (this.mccDaqFilters.Count > 0)
            {
                lvi.SubItems.Add(this.mccDaqFilters[0].ToString());
            }
            else
            {
                // Icon 1 marks a warning. The text separates "no devices at all" from "devices
                // exist but none passed the filter".
                lvi.ImageIndex = 1;
                if (deviceInfoList.Count == 0)
                    lvi.SubItems.Add(MccDaqEditor.noHardwareDetected);
                else
                    lvi.SubItems.Add(MccDaqEditor.noAppropriateDAQ);
            }
            // An arrow cell plus four empty cells give the filter row the same seven-cell layout
            // as the channel rows, so the sub-item indices mean the same thing in all three list
            // views.
            lvi.SubItems.Add("▼");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            // Needed so that the per-cell colours set below are used instead of the item's own
            // colours.
            lvi.UseItemStyleForSubItems = false;
            if (this.mccDaqFilters.Count > 0)
            {
                lvi.SubItems[1].BackColor = Color.White;
                lvi.SubItems[1].ForeColor = Color.Black;
                lvi.SubItems[2].ForeColor = Color.Black;
            }
            else
            {
                // A pink background with red text marks an unusable filter cell. The light-grey
                // arrow makes hot tracking show the plain arrow cursor instead of the hand.
                lvi.SubItems[1].BackColor = Color.LightPink;
                lvi.SubItems[1].ForeColor = Color.Red;
                lvi.SubItems[2].ForeColor = Color.LightGray;
            }
            lvi.SubItems[2].BackColor = Color.White;
            this.selectListView.Items.Add(lvi);

            // Win32 requires cbSize to hold the structure's size before GetComboBoxInfo fills it.
            // The delayed drop-down handler reuses this structure each time.
            this.comboBoxInfo.cbSize = Marshal.SizeOf(comboBoxInfo);
		}

        /// <summary>
        /// Override the Windows message processor to trap the Drop Down message of the combo box.  When this message is trapped,
        /// provide for displaying the cuem item in the text area.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // For WM_COMMAND, the high word of WParam carries the notification code and LParam the
            // handle of the control that sent it. Comparing LParam with each combo's Handle
            // identifies which list opened or closed.
            switch (m.Msg)
            {
                case NativeMethods.WM_COMMAND:
                    // dropDownVisible records an open list. Hot tracking then clears
                    // dropDownExecute for that combo, so a click on the same arrow does not try to
                    // open the list again.
                    if ((int)(m.WParam) >> 16 == CBN_DROPDOWN)
                    {
                        if (m.LParam == this.alphaSelectionList.Handle)
                            this.dropDownVisible[(int)EditIndex.Alpha] = true;
                        if (m.LParam == this.betaSelectionList.Handle)
                            this.dropDownVisible[(int)EditIndex.Beta] = true;
                        if (m.LParam == this.gammaSelectionList.Handle)
                            this.dropDownVisible[(int)EditIndex.Gamma] = true;
                    }
                    if ((int)(m.WParam) >> 16 == CBN_CLOSEUP)
                    {
                        // On close-up, the combo's Tag gives the row it was editing. Focus returns
                        // to that row's list view; if the list view already has focus, a mouse
                        // move is replayed so that cursor, tooltips and dropDownExecute are
                        // recomputed. The GotFocus handler does the same replay.
                        ListView lv = null;
                        ComboBox cb = null;
                        if (m.LParam == alphaSelectionList.Handle)
                        {
                            this.dropDownVisible[(int)EditIndex.Alpha] = false;
                            cb = alphaSelectionList;
                        }
                        if (m.LParam == betaSelectionList.Handle)
                        {
                            this.dropDownVisible[(int)EditIndex.Beta] = false;
                            cb = betaSelectionList;
                        }
                        if (m.LParam == gammaSelectionList.Handle)
                        {
                            this.dropDownVisible[(int)EditIndex.Gamma] = false;
                            cb = gammaSelectionList;
                        }
                        if (cb != null)
                        {
                            lv = ((ConfigTag)cb.Tag).listViewItem.ListView;
                            if (lv.Focused)
                                ListView_MouseMove(lv, Utility.GenerateMouseEventArgs(lv));
                            else
                                lv.Focus();
                        }
                    }
                    break;
            }

            // The message always goes on to the base handler, so the form's normal processing is
            // unchanged.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Validate a ListViewItem control and fill the drop-down selection lists with respective content given the input parameters.
        /// </summary>
        private bool ValidateListViewItem(ref ListViewItem listViewItem, string selectFilter)
        {
            // Works in stages: build the allowed device list, then the channel list for the row's
            // device, then the range list for its channel. Each stage runs only if the row's text
            // for the previous stage is in that stage's list. Results leave through cell colours
            // and icon, the row's errorClusters entry, its channelInfos entry, the OK button and
            // the two validity flags. The three validation lists are left filled for this row.
            MccDaq.ResourceType resourceType;
            MccDaq.ChannelInfo channelInfo;
            ConfigCluster configCluster;
            MccDaq.FunctionInfo functionInfo = new MccDaq.FunctionInfo();
            MccDaq.ResourceInfo alphaData = new MccDaq.ResourceInfo();
            MccDaq.ResourceInfo betaData = new MccDaq.ResourceInfo();
            MccDaq.ResourceInfo gammaData = new MccDaq.ResourceInfo();

            bool alphaStatus = true;
            bool betaStatus = true;
            bool gammaStatus = true;

            // These six lists are shared fields, cleared here, so they always describe the row
            // validated last.
            alphaValidationStringList.Clear();
            betaValidationStringList.Clear();
            gammaValidationStringList.Clear();

            alphaValidationInfoList.Clear();
            betaValidationInfoList.Clear();
            gammaValidationInfoList.Clear();

            ListView listView = listViewItem.ListView;
            int alphaData_deviceID = -1;
            int betaData_channelNum = -1;
            bool fAiTi = false;
            // The device ID is the trimmed text at positions 3 and 4 of the device cell, so "abc7
            // x" gives 7. Non-empty text must have digits there, or int.Parse throws. Empty text
            // leaves -1, which skips the channel parsing below.
            if(listViewItem.SubItems[1].Text != null && listViewItem.SubItems[1].Text != String.Empty)
            {
                alphaData_deviceID = int.Parse(listViewItem.SubItems[1].Text.Substring(3, 2).Trim(), CultureInfo.InvariantCulture);
            }
            // Channel rows use their own slot in channelInfos and errorClusters; the trigger row
            // uses the last slot of each.
            if (String.Compare(selectFilter, "Trigger", false, CultureInfo.InvariantCulture) != 0)
            {
                if (listViewItem.SubItems[3].Text != null && listViewItem.SubItems[3].Text != String.Empty && alphaData_deviceID >= 0)
                {
                    // Whenever both the device and channel cells have text, the channel cell's Tag
                    // must hold the boxed range type from GetRangeType, because it is unboxed
                    // here.
                    resourceType = (MccDaq.ResourceType)listViewItem.SubItems[3].Tag;
                    // The channel number is parsed from the channel text. For a port text it
                    // starts after the "/" plus two more characters; for a text containing "Cjc"
                    // it starts at index 3; otherwise it starts at index 2, so "Ai5" gives 5.
                    if (listViewItem.SubItems[3].Text.Contains("Port"))
                    {
                        int index = listViewItem.SubItems[3].Text.IndexOf("/") + 3;
                        betaData_channelNum = int.Parse(listViewItem.SubItems[3].Text.Substring(index).Trim(), CultureInfo.InvariantCulture);
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Cjc"))
                    {
                        betaData_channelNum = int.Parse(listViewItem.SubItems[3].Text.Substring(3).Trim(), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        betaData_channelNum = int.Parse(listViewItem.SubItems[3].Text.Substring(2).Trim(), CultureInfo.InvariantCulture);
                    }

                    // check if we have an AiTi supported device
                    MccDaq.FunctionInfo temp_fi = new MccDaq.FunctionInfo();
                    // Applies to analog-input ranges on a device whose function info reports both
                    // analog and temperature ranges. The channel's sensor-type setting is read,
                    // and a value of 3 or less on any device except one excluded model sets fAiTi,
                    // so that only temperature ranges are accepted.
                    MccDaq.GetFunctionInfo(alphaData_deviceID, MccDaq.FunctionType.Ai, ref temp_fi);
                    if (temp_fi.supportsAiAndTiRanges && resourceType == MccDaq.ResourceType.AiRange)
                    {
                        int tiMask = 0;
                        MccDaq.GetConfig((int)MccDaq.InfoType.BOARDINFO, alphaData_deviceID, betaData_channelNum, (int)MccDaq.BoardInfo.SENSORTYPE, ref tiMask);
                        if(tiMask <= 3 && !listViewItem.SubItems[1].Text.Contains("USB-2404-UI"))
                        {
                            fAiTi = true; //set flag this is going to be Ai & Ti device (alpha id <= 3).
                        }
                    }
                }
                channelInfo = channelInfos[listViewItem.Index];
                configCluster = errorClusters[listViewItem.Index];
            }
            else
            {
                channelInfo = channelInfos[channelInfos.Length - 1];
                configCluster = errorClusters[errorClusters.Length - 1];
            }
            // The error texts start empty on each pass; only the checks that fail below fill them.
            configCluster.alpha = "";
            configCluster.beta = "";
            configCluster.gamma = "";

            // Stays None when the channel text contains none of the known prefixes. The range
            // check is then skipped and the range arrow greyed.
            MccDaq.ResourceType rangeType = MccDaq.ResourceType.None;

            // The device candidates depend on the whole daq filter, not on the filter chosen in
            // the SELECT row: any device with any allowed function passes. The trigger row accepts
            // only devices with trigger support.
            if (deviceInfoList != null && deviceInfoList.Count > 0)
            {
                MccDaq.SupportMask sm = MccDaq.SupportMask.None;
                switch (selectFilter)
                {
                    case "Trigger":
                        sm = MccDaq.SupportMask.TrigSupport;
                        break;
                    default:
                        if (daqFilter != null)
                        {
                            if (daqFilter.allowAI)
                                sm |= MccDaq.SupportMask.AiSupport;
                            if (daqFilter.allowTI)
                                sm |= MccDaq.SupportMask.TiSupport;
                            if (daqFilter.allowDI)
                                sm |= MccDaq.SupportMask.DiSupport;
                            if (daqFilter.allowCI)
                                sm |= MccDaq.SupportMask.CiSupport;
                            if (daqFilter.allowAO)
                                sm |= MccDaq.SupportMask.AoSupport;
                            if (daqFilter.allowDO)
                                sm |= MccDaq.SupportMask.DoSupport;
                            if (daqFilter.allowCO)
                                sm |= MccDaq.SupportMask.CoSupport;
                        }
                        break;
                }

                for (int i = 0; i < deviceInfoList.Count; ++i)
                {
                    if ((deviceInfoList[i].mask & (int)sm) != 0)
                    {
                        alphaValidationStringList.Add(deviceInfoList[i].ToString());
                        alphaValidationInfoList.Add(deviceInfoList[i]);
                    }
                }
            }

            // Channels are looked up only when the row names a device that the list accepts. They
            // are matched by the ID parsed from the cell text, not by alphaData.
            if (alphaValidationStringList.Contains(listViewItem.SubItems[1].Text))
            {
                alphaData = alphaValidationInfoList[alphaValidationStringList.IndexOf(listViewItem.SubItems[1].Text)];

                MccDaq.ResourceType resType = MccDaq.ResourceType.None;
                switch (selectFilter)
                {
                    case "Trigger":
                        resType = MccDaq.ResourceType.TriggerSource;
                        break;
                    default:
                        if (daqFilter != null)
                        {
                            if (daqFilter.allowAI)
                                resType |= MccDaq.ResourceType.AiChannel;
                            if (daqFilter.allowTI)
                                resType |= MccDaq.ResourceType.TiChannel;
                            if (daqFilter.allowDI)
                                resType |= MccDaq.ResourceType.DiChannel;
                            if (daqFilter.allowCI)
                                resType |= MccDaq.ResourceType.CiChannel;
                            if (daqFilter.allowAO)
                                resType |= MccDaq.ResourceType.AoChannel;
                            if (daqFilter.allowDO)
                                resType |= MccDaq.ResourceType.DoChannel;
                            if (daqFilter.allowCO)
                                resType |= MccDaq.ResourceType.CoChannel;
                        }
                        break;
                }

                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    if (channelInfoList[i].deviceID == alphaData_deviceID && (channelInfoList[i].type & resType) != 0)
                    {
                        betaValidationStringList.Add(channelInfoList[i].ToString());
                        betaValidationInfoList.Add(channelInfoList[i]);
                    }
                }
            }

            // The range type follows the first prefix found in the channel text, tested in a fixed
            // order; the trigger texts map to edge selections.
            if (betaValidationStringList.Contains(listViewItem.SubItems[3].Text))
            {
                betaData = betaValidationInfoList[betaValidationStringList.IndexOf(listViewItem.SubItems[3].Text)];

                if (listViewItem.SubItems[3].Text.Contains("Ai"))
                {
                    rangeType = MccDaq.ResourceType.AiRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("Ao"))
                {
                    rangeType = MccDaq.ResourceType.AoRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("Ti"))
                {
                    rangeType = MccDaq.ResourceType.TiRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("Di"))
                {
                    rangeType = MccDaq.ResourceType.DiRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("Do"))
                {
                    rangeType = MccDaq.ResourceType.DoRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("Ci"))
                {
                    rangeType = MccDaq.ResourceType.CiRange;
                }
                else if (listViewItem.SubItems[3].Text.Contains("DTRIG") || 
                         listViewItem.SubItems[3].Text.Contains("AUXIN") ||
                         listViewItem.SubItems[3].Text.Contains("DAQ-SYNC"))
                {
                    rangeType = MccDaq.ResourceType.TrigEdge;
                }

                // With fAiTi, every temperature range of the device is a candidate. Otherwise,
                // ranges of the channel's type qualify when their mask is negative (any channel)
                // or equals the channel number, and trigger edges qualify whatever their mask.
                for (int i = 0; i < rangeInfoList.Count; ++i)
                {
                    if (fAiTi)
                    {
                        // only allow Ti type ranges
                        if (rangeInfoList[i].deviceID == alphaData_deviceID && rangeInfoList[i].type == MccDaq.ResourceType.TiRange)
                        {
                            gammaValidationStringList.Add(rangeInfoList[i].ToString());
                            gammaValidationInfoList.Add(rangeInfoList[i]);
                        }
                    }
                    else //Selects voltage ranges for different AiTi-channels!
                    {
                        if (rangeInfoList[i].deviceID == alphaData_deviceID && rangeInfoList[i].type == rangeType)
                        {
                            if (rangeInfoList[i].mask < 0 || rangeInfoList[i].mask == betaData_channelNum ||
                                rangeType == MccDaq.ResourceType.TrigEdge)
                            {
                                gammaValidationStringList.Add(rangeInfoList[i].ToString());
                                gammaValidationInfoList.Add(rangeInfoList[i]);
                            }
                        }
                    }
                }
            }

            // On a device failure, the device arrow stays black only if candidate devices exist,
            // and the channel arrow is greyed. The messages tell apart an unknown device, an empty
            // device cell, and no candidates at all; the last case is worded differently for the
            // trigger row.
            if (!alphaValidationStringList.Contains(listViewItem.SubItems[1].Text))
            {
                if (alphaValidationStringList.Count == 0)
                    listViewItem.SubItems[2].ForeColor = Color.LightGray;
                else
                    listViewItem.SubItems[2].ForeColor = Color.Black;

                listViewItem.SubItems[4].ForeColor = Color.LightGray;
                alphaStatus = false;

                if (alphaValidationStringList.Count > 0)
                {
                    if (listViewItem.SubItems[1].Text.Length > 0)
                    {
                        configCluster.alpha = "The specified device does not exist in your\n" +
                                              "current hardware configuration.\n" +
                                              "\n" +
                                              "If this error occurs as a result of recent changes\n" +
                                              "in your hardware configuration, please run InstaCal\n" +
                                              "to refresh the list of the currently available devices.";
                    }
                    else
                    {
                        configCluster.alpha = "No device specified. Please select one from\n" +
                                              "the drop-down list.";
                        // With no device chosen, messages for the channel and range cells are
                        // written only if those cells still hold text, so empty cells show no
                        // tooltip.
                        if (listViewItem.SubItems[3].Text.Length > 0)
                            configCluster.beta = "No device specified. Please select one from\n" +
                                                 "the drop-down list.";
                        if (listViewItem.SubItems[5].Text.Length > 0)
                            configCluster.gamma = "No device specified. Please select one from\n" +
                                                  "the drop-down list.";
                    }
                }
                else if (String.Compare(selectFilter, "Trigger", false, CultureInfo.InvariantCulture) != 0)
                {
                    if (deviceInfoList.Count == 0)
                        configCluster.alpha = "No device detected in your current hardware\n" +
                                              "configuration.\n" +
                                              "\n" +
                                              "If this error occurs as a result of recent changes\n" +
                                              "in your hardware configuration, please run InstaCal\n" +
                                              "to refresh the list of the currently available devices.";
                    else
                        configCluster.alpha = "No appropriate device detected in your current\n" +
                                              "hardware configuration.\n" +
                                              "\n" +
                                              "If this error occurs as a result of recent changes\n" +
                                              "in your hardware configuration, please run InstaCal\n" +
                                              "to refresh the list of the currently available devices.";
                }
                else
                {
                    configCluster.alpha = "Your current hardware configuration does not\n" +
                                          "contain any devices provided with trigger support.\n" +
                                          "\n" +
                                          "If you've recently installed new hardware,\n" +
                                          "be sure to run InstaCal to refresh the list\n" +
                                          "of the currently installed devices.";
                }
            }
            else
                listViewItem.SubItems[4].ForeColor = Color.Black;

            // A channel missing from the list fails both the channel and the range. This includes
            // every case where the device failed, because the channel list is then empty. Messages
            // are written only when candidate channels exist.
            if (!betaValidationStringList.Contains(listViewItem.SubItems[3].Text))
            {
                listViewItem.SubItems[6].ForeColor = Color.LightGray;

                betaStatus = false;
                gammaStatus = false;

                if (betaValidationStringList.Count > 0)
                {
                    if (listViewItem.SubItems[3].Text.Length > 0)
                    {
                        configCluster.beta = "The specified channel does not exist\n" +
                                             "in your current hardware configuration\n" +
                                             "or is invalid in the context of the\n" +
                                             "specified device as configured in InstaCal.";
                        if (listViewItem.SubItems[5].Text.Length > 0)
                            configCluster.gamma = "The channel this range is associated with\n" +
                                                  "does not exist in your current hardware\n" +
                                                  "configuration or is invalid in the context of the\n" +
                                                  "specified device as configured in InstaCal.";
                    }
                    else
                    {
                        configCluster.beta = "No channel specified. Please select one from\n" +
                                             "the drop-down list.";
                        if (listViewItem.SubItems[5].Text.Length > 0)
                            configCluster.gamma = "No channel specified. Please select one from\n" +
                                                  "the drop-down list.";
                    }
                }
            }
            else
            {
                // For a listed channel whose function lacks channel-queue support, another row
                // with the same device and channel text makes this row fail. Each of the two rows
                // finds the other, so two rows both set to one device's "Ai0" both turn red.
                MccDaq.GetFunctionInfo(alphaData.deviceID, MccDaq.ChannelToFunctionType(betaData.type), ref functionInfo);
                if (!functionInfo.channelQueueSupport)
                {
                    for (int i = 0; i < listView.Items.Count; ++i)
                    {
                        ListViewItem lvi = listView.Items[i];
                        if (i != listViewItem.Index)
                        {
                            if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                String.Compare(listViewItem.SubItems[3].Text, lvi.SubItems[3].Text, false, CultureInfo.InvariantCulture) == 0)
                            {
                                betaStatus = false;
                                configCluster.beta = "The specified channel duplicates another channel\n" +
                                                      "of the same device.\n" +
                                                      "\n" +
                                                      "Duplicate channels may only be selected for devices,\n" +
                                                      "that support channel gain queue for the specified channel type.";
                                break;
                            }
                        }
                    }
                }

                // On devices whose name contains either tested model text, an "Ai" channel and a
                // "Ti" channel with the same text after their first two characters cannot both be
                // used: "Ai3" together with "Ti3" fails.
                if (listViewItem.SubItems[1].Text.Contains("USB-25") ||
                    listViewItem.SubItems[1].Text.Contains("USB-1616HS"))
                {
                    for (int i = 0; i < listView.Items.Count; ++i)
                    {
                        ListViewItem lvi = listView.Items[i];
                        if (i != listViewItem.Index)
                        {
                            if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0)
                            {
                                if (listViewItem.SubItems[3].Text.Contains("Ai") && lvi.SubItems[3].Text.Contains("Ti") ||
                                    listViewItem.SubItems[3].Text.Contains("Ti") && lvi.SubItems[3].Text.Contains("Ai"))
                                {
                                    if (listViewItem.SubItems[3].Text.Substring(2) == lvi.SubItems[3].Text.Substring(2))
                                    {
                                        betaStatus = false;
                                        configCluster.beta = "Ai channels and Ti channels with the same channel number" +
                                                              System.Environment.NewLine;
                                        configCluster.beta += "cannot be used in conjunction with each other";
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }

                if (listViewItem.SubItems[1].Text.Contains("PCI-CTR20HD"))
                {
                    // Since the PCI-CTR20HD requires that the Co channels ask for conversions with a baserate that is an integer divisor
                    // of each other, we need to make sure that the channels do not have two base rates used.

                    // read the base frequency of the current channel
                    int infoType = (int)MccDaq.InfoType.BOARDINFO;
                    int readValue = (int)MccDaq.BoardInfo.BASECLOCK;
                    int curchannelBasefreq = 0;
                    // Dividing the channel number by 5 picks the clock source: channels 0 to 4
                    // read source 0, and channels 5 to 9 read source 1. Every other counter-output
                    // row on the same device must report the same base clock, or this row fails.
                    int curchannel = System.Convert.ToInt32(listViewItem.SubItems[3].Text.Substring(2)) / 5;  // values 0 through 7
                    MccDaq.GetConfig(infoType, alphaData.deviceID, curchannel, readValue, ref curchannelBasefreq);
                    for (int i = 0; i < listView.Items.Count; ++i)
                    {
                        ListViewItem lvi = listView.Items[i];
                        if (i != listViewItem.Index)
                        {
                            if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0)
                            {
                                if (listViewItem.SubItems[3].Text.Contains("Co") && lvi.SubItems[3].Text.Contains("Co"))
                                {
                                    int lvichannelBasefreq = 0;
                                    int lvichannel = System.Convert.ToInt32(lvi.SubItems[3].Text.Substring(2)) / 5;  // values 0 through 7
                                    MccDaq.GetConfig(infoType, alphaData.deviceID, lvichannel, readValue, ref lvichannelBasefreq);

                                    if (curchannelBasefreq != lvichannelBasefreq)
                                    {
                                        betaStatus = false;
                                        configCluster.beta = "This device does not support multiple base frequencies.  You " +
                                                              "\nmust use InstaCal to configure the device so that the 4 clock " +
                                                              "\nsources are all using the same base frequncy.";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Range checks run only for a channel type that has ranges. The range text must be
                // among the candidates. On a device with neither scale-queue nor individual scale
                // support, every other row on that device whose range is also a candidate must use
                // the same range text.
                if (rangeType != MccDaq.ResourceType.None)
                {
                    listViewItem.SubItems[6].ForeColor = Color.Black;
                    // A failing range gets a message only if candidates exist; otherwise the cell
                    // turns red without a tooltip.
                    if (!gammaValidationStringList.Contains(listViewItem.SubItems[5].Text))
                    {
                        gammaStatus = false;
                        if (gammaValidationStringList.Count > 0)
                        {
                            if (listViewItem.SubItems[5].Text.Length > 0)
                                configCluster.gamma = "The specified range is not supported\n" +
                                                      "in your current hardware configuration\n" +
                                                      "or is invalid in the context of the\n" +
                                                      "specified device as configured in InstaCal.";
                            else
                                configCluster.gamma = "No range specified. Please select one from\n" +
                                                      "the drop-down list.";
                        }
                    }
                    else
                    {
                        gammaData = gammaValidationInfoList[gammaValidationStringList.IndexOf(listViewItem.SubItems[5].Text)];

                        MccDaq.GetFunctionInfo(alphaData.deviceID, MccDaq.ChannelToFunctionType(betaData.type), ref functionInfo);
                        if (!functionInfo.scaleQueueSupport && !functionInfo.individualScaleSupport)
                        {
                            for (int i = 0; i < listView.Items.Count; ++i)
                            {
                                ListViewItem lvi = listView.Items[i];
                                if (i != listViewItem.Index)
                                {
                                    if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                          gammaValidationStringList.Contains(lvi.SubItems[5].Text) &&
                                          lvi.SubItems[5].Text.Length != 0)
                                    {
                                        if (String.Compare(listViewItem.SubItems[5].Text, lvi.SubItems[5].Text, false, CultureInfo.InvariantCulture) != 0)
                                        {
                                            gammaStatus = false;
                                            configCluster.gamma = "In conjunction with the specified device,\n" +
                                                                  "all the channels of the same type must be\n" +
                                                                  "set to the same range.\n";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    listViewItem.SubItems[6].ForeColor = Color.LightGray;
            }

            // Icon 0 is the normal row image; only the failure branch below switches it to icon 1.
            listViewItem.ImageIndex = 0;

            // A fully valid row gets its colours reset and writes the resolved device, channel
            // code, type and mask into its channelInfo. Scale and limits follow only when a range
            // was found.
            if (alphaStatus == true && betaStatus == true && gammaStatus == true)
            {
                listViewItem.SubItems[1].BackColor = Color.White;
                listViewItem.SubItems[3].BackColor = Color.White;
                listViewItem.SubItems[5].BackColor = Color.White;

                listViewItem.SubItems[1].ForeColor = Color.Black;
                listViewItem.SubItems[3].ForeColor = Color.Black;
                listViewItem.SubItems[5].ForeColor = Color.Black;

                channelInfo.valid = true;
                channelInfo.deviceID = alphaData.deviceID;
                channelInfo.channel = betaData.code;
                channelInfo.type = betaData.type;
                channelInfo.mask = betaData.mask;

                if (gammaData.name != null)
                {
                    // An analog channel given a temperature range with a positive mask takes that
                    // mask as its own.
                    if (channelInfo.type == MccDaq.ResourceType.AiChannel &&
                        gammaData.type == MccDaq.ResourceType.TiRange && 
                        gammaData.mask > 0)
                    {
                        channelInfo.mask = gammaData.mask;
                    }
                    channelInfo.scale = gammaData.code;
                    channelInfo.upperLimit = gammaData.upperLimit;
                    channelInfo.lowerLimit = gammaData.lowerLimit;

                    // Temperature rows, and analog rows in fAiTi mode, replace the range's limits
                    // with sensor-based ones; counter rows get fixed count limits.
                    if (channelInfo.type == MccDaq.ResourceType.TiChannel || fAiTi)
                    {
                        GetTiChannelRange(channelInfo, gammaData.name);
                    }
                    else if (channelInfo.type == MccDaq.ResourceType.CiChannel)
                    {
                        GetCiChannelRange(channelInfo);
                    }
                    else if (channelInfo.type == MccDaq.ResourceType.CoChannel)
                    {
                        GetCoChannelRange(channelInfo);
                    }
                }
            }
            else if ((selectFilter == "Trigger" &&
                listViewItem.SubItems[1].Text != String.Empty &&
                listViewItem.SubItems[3].Text != String.Empty &&
                listViewItem.SubItems[5].Text != String.Empty) ||
                selectFilter != "Trigger")
            {
                // Failing rows are marked pink with icon 1, and the failing cells get red text. A
                // trigger row is marked only when all three of its cells have text, so an empty or
                // partly filled trigger row keeps its colours.
                channelInfo.valid = false;
                listViewItem.ImageIndex = 1;

                listViewItem.SubItems[1].BackColor = Color.LightPink;
                listViewItem.SubItems[3].BackColor = Color.LightPink;
                listViewItem.SubItems[5].BackColor = Color.LightPink;

                if (alphaStatus == false)
                    listViewItem.SubItems[1].ForeColor = Color.Red;
                else
                    listViewItem.SubItems[1].ForeColor = Color.Black;
                if (betaStatus == false)
                    listViewItem.SubItems[3].ForeColor = Color.Red;
                else
                    listViewItem.SubItems[3].ForeColor = Color.Black;
                if (gammaStatus == false)
                    listViewItem.SubItems[5].ForeColor = Color.Red;
                else
                    listViewItem.SubItems[5].ForeColor = Color.Black;
            }

            // Only daq rows are greyed again against the filter chosen in the SELECT row.
            if (listView.Handle == daqListView.Handle)
                FilterDaqDropLabels(ref listViewItem);

            // Only channel rows affect the OK button; the trigger row never changes it.
            // foundInvalidChannel keeps OK disabled for the rest of a pass once any row fails, so
            // if row 0 is invalid and row 1 valid, OK stays disabled. Each pass needs the flag
            // cleared beforehand.
            if (listViewItem.ListView != trigListView)
            {
                if (alphaStatus && betaStatus && gammaStatus && !foundInvalidChannel)
                    okButton.Enabled = true;
                else
                {
                    foundInvalidChannel = true;
                    okButton.Enabled = false;
                }
            }
            // The trigger row is recognised by the label "TRIGGER" that PopulateListView gives it.
            if (listViewItem.Text != "TRIGGER")
                m_isDaqChannelsValid = m_isDaqChannelsValid && alphaStatus && betaStatus && gammaStatus;
            else
                m_isTriggerChannelValid = alphaStatus && betaStatus && gammaStatus;

            return (alphaStatus && betaStatus && gammaStatus);

        }

        /// <summary>
        /// Filtes the daq drop labels for groups that don't fit selected criteria.
        /// </summary>
        private void FilterDaqDropLabels(ref ListViewItem listViewItem)
        {
            // Text shorter than five characters, including empty text, is skipped. This also keeps
            // the two-character ID parse below inside the string.
            if (listViewItem.SubItems[1].Text.Length < 5) return;

            // Only a device cell that is not flagged red is refined. Arrows are first set back to
            // black for a good channel and a non-empty range, then greyed again if the device or
            // channel falls outside the chosen filter.
            if (listViewItem.SubItems[1].ForeColor == Color.Black)
            {
                if (listViewItem.SubItems[3].ForeColor == Color.Black)
                    listViewItem.SubItems[4].ForeColor = Color.Black;
                if (listViewItem.SubItems[3].ForeColor == Color.Black &&
                    listViewItem.SubItems[5].Text.Length > 0)
                    listViewItem.SubItems[6].ForeColor = Color.Black;

                bool deviceIDLabelMustDisappear = false;
                bool chanNumberLabelMustDisappear = false;

                // The filter is read live from the SELECT row, so the arrows reflect the current
                // choice even before OK.
                string selectFilter = this.selectListView.Items[0].SubItems[1].Text;
                string deviceName = listViewItem.SubItems[3].Text;
                int deviceID = int.Parse(listViewItem.SubItems[1].Text.Substring(3, 2).Trim(), CultureInfo.InvariantCulture);

                MccDaq.SupportMask sm = MccDaq.SupportMask.None;
                MccDaq.ResourceType resType = MccDaq.ResourceType.None;
                // "All Supported..." expands to all input or all output functions, depending on
                // whether the module type is Primary. Any text not listed here, such as a warning,
                // leaves both masks at None, which greys the arrows.
                switch (selectFilter)
                {
                    case "Analog In Only":
                        sm = MccDaq.SupportMask.AiSupport;
                        resType = MccDaq.ResourceType.AiChannel;
                        break;
                    case "Temperature In Only":
                        sm = MccDaq.SupportMask.TiSupport;
                        resType = MccDaq.ResourceType.TiChannel;
                        break;
                    case "Counter In Only":
                        sm = MccDaq.SupportMask.CiSupport;
                        resType = MccDaq.ResourceType.CiChannel;
                        break;
                    case "Digital In Only":
                        sm = MccDaq.SupportMask.DiSupport;
                        resType = MccDaq.ResourceType.DiChannel;
                        break;
                    case "Analog Out Only":
                        sm = MccDaq.SupportMask.AoSupport;
                        resType = MccDaq.ResourceType.AoChannel;
                        break;
                    case "Digital Out Only":
                        sm = MccDaq.SupportMask.DoSupport;
                        resType = MccDaq.ResourceType.DoChannel;
                        break;
                    case "Counter Out Only":
                        sm = MccDaq.SupportMask.CoSupport;
                        resType = MccDaq.ResourceType.CoChannel;
                        break;
                    case "All Supported...":
                        if ((int)type == (int)ModuleType.Primary)
                        {
                            sm = MccDaq.SupportMask.AllInputSupport;
                            resType = MccDaq.ResourceType.AllInputChannels;
                        }
                        else
                        {
                            sm = MccDaq.SupportMask.AllOutputSupport;
                            resType = MccDaq.ResourceType.AllOutputChannels;
                        }
                        break;
                }

                // deviceIDLabelMustDisappear is set when the row's device supports the chosen
                // filter; when it stays false, both the channel and range arrows are greyed.
                for (int i = 0; i < deviceInfoList.Count; ++i)
                {
                    if (deviceInfoList[i].deviceID == deviceID && (deviceInfoList[i].mask & (int)sm) != 0)
                    {
                        deviceIDLabelMustDisappear = true;
                        break;
                    }
                }

                // deviceName holds the channel cell's text. chanNumberLabelMustDisappear is set
                // when that text names a channel of this device with a filtered type; when only
                // this test fails, just the range arrow is greyed.
                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    if (channelInfoList[i].deviceID == deviceID && (channelInfoList[i].type & resType) != 0 &&
                        channelInfoList[i].name == deviceName)
                        {
                            chanNumberLabelMustDisappear = true;
                            break;
                        }
                }

                if (!deviceIDLabelMustDisappear)
                {
                    listViewItem.SubItems[4].ForeColor = Color.LightGray;
                    listViewItem.SubItems[6].ForeColor = Color.LightGray;
                    return;
                }
                else if (!chanNumberLabelMustDisappear)
                    listViewItem.SubItems[6].ForeColor = Color.LightGray;

            }
        }

        /// <summary>
        /// Rebuilds the daq rows and the single trigger row, resets both undo and redo snapshots to
        /// the new texts, and validates every row. Rows come from configClusters, except after a
        /// channel-count change, when rows that still exist keep the texts already on screen.
        /// </summary>
        private void PopulateListView()
        {
            // Does nothing while the list views do not exist.
            if (daqListView == null || trigListView == null) return;

            List<string> lastTopItem_Labels = new List<string>();
            List<string> lastTopItem_Sources = new List<string>();
            List<string> lastTopItem_Ranges = new List<string>();

            // The owner's current channel count decides how many daq rows appear. A count of zero
            // leaves both lists empty, including the trigger row.
            int numChannels = owner.GetNumberOfItems(type);

            int lastupper = -1;

            // lastupper is the number of on-screen rows to carry over: the smaller of the new
            // count and the current row count. Going from 4 rows to 6 keeps rows 0 to 3 and fills
            // rows 4 and 5 from configClusters; going to 2 keeps rows 0 and 1. It stays -1 when
            // configClusters is the source.
            if (!this.m_configClustersUpdated)
            {
                if (numChannels > daqListView.Items.Count)
                {
                    lastupper = daqListView.Items.Count;
                }
                else
                {
                    lastupper = numChannels;
                }

                for (int i = 0; i < lastupper; i++)
                {
                    lastTopItem_Labels.Add(this.daqListView.Items[i].SubItems[1].Text);
                    lastTopItem_Sources.Add(this.daqListView.Items[i].SubItems[3].Text);
                    lastTopItem_Ranges.Add(this.daqListView.Items[i].SubItems[5].Text);
                }
            }
            
            daqListView.Items.Clear();
            trigListView.Items.Clear();

            if (owner != null && numChannels > 0)
            {
                ListViewItem lvi = null;
                // names must hold at least numChannels entries; each one becomes a row's label.
                List<string> names = owner.GetItemNames(type);
                for (int i = 0; i < numChannels; ++i)
                {
                    lvi = new ListViewItem(names[i]);

                    // Get the previous cluster strings if they exist.
                    if (i >= 0 && i < lastupper)
                    {
                        lvi.SubItems.Add(lastTopItem_Labels[i]);
                    }
                    else
                    {
                        lvi.SubItems.Add(configClusters[i].alpha);
                    }

                    lvi.SubItems.Add("▼");

                    if (i >= 0 && i < lastupper)
                    {
                        lvi.SubItems.Add(lastTopItem_Sources[i]);
                    }
                    else
                    {
                        lvi.SubItems.Add(configClusters[i].beta);
                    }

                    lvi.SubItems.Add("▼");
                    if (i >= 0 && i < lastupper)
                    {
                        lvi.SubItems.Add(lastTopItem_Ranges[i]);
                    }
                    else
                    {
                        lvi.SubItems.Add(configClusters[i].gamma);
                    }
                    
                    lvi.SubItems.Add("▼");
                    // Every cell starts with black text on white. Validation then recolours
                    // failing cells and greys unusable arrows.
                    lvi.UseItemStyleForSubItems = false;
                    lvi.SubItems[1].BackColor = Color.White;
                    lvi.SubItems[1].ForeColor = Color.Black;
                    lvi.SubItems[2].BackColor = Color.White;
                    lvi.SubItems[2].ForeColor = Color.Black;
                    lvi.SubItems[3].BackColor = Color.White;
                    lvi.SubItems[3].ForeColor = Color.Black;
                    lvi.SubItems[4].BackColor = Color.White;
                    lvi.SubItems[4].ForeColor = Color.Black;
                    lvi.SubItems[5].BackColor = Color.White;
                    lvi.SubItems[5].ForeColor = Color.Black;
                    lvi.SubItems[6].BackColor = Color.White;
                    lvi.SubItems[6].ForeColor = Color.Black;
                    daqListView.Items.Add(lvi);

                    // Both snapshots equal the new rows, so right after a rebuild undo and redo
                    // have nothing to change.
                    undoClusters[i].alpha = lvi.SubItems[1].Text;
                    undoClusters[i].beta  = lvi.SubItems[3].Text;
                    undoClusters[i].gamma = lvi.SubItems[5].Text;
                    redoClusters[i].alpha = lvi.SubItems[1].Text;
                    redoClusters[i].beta  = lvi.SubItems[3].Text;
                    redoClusters[i].gamma = lvi.SubItems[5].Text;

                    // Stores the range type that the channel text implies. Validation unboxes it,
                    // and the channel handler compares against it to detect a change of type.
                    lvi.SubItems[3].Tag = GetRangeType(lvi.SubItems[3].Text);
                }

                // Reset before the pass because each row ANDs its result into it. The filter row's
                // text is the filter used for every daq row.
                m_isDaqChannelsValid = true;
                for (int i = 0; i < daqListView.Items.Count; ++i)
                {
                    lvi = daqListView.Items[i];
                    ValidateListViewItem(ref lvi, this.selectListView.Items[0].SubItems[1].Text);
                }

                // The trigger row always reads the last cluster slot. It is validated with the
                // fixed "Trigger" filter, which uses the trigger-support mask and the trigger
                // sources.
                lvi = new ListViewItem("TRIGGER");
                lvi.SubItems.Add(configClusters[configClusters.Length - 1].alpha);
                lvi.SubItems.Add("▼");
                lvi.SubItems.Add(configClusters[configClusters.Length - 1].beta);
                lvi.SubItems.Add("▼");
                lvi.SubItems.Add(configClusters[configClusters.Length - 1].gamma);
                lvi.SubItems.Add("▼");
                lvi.UseItemStyleForSubItems = false;
                lvi.SubItems[1].BackColor = Color.White;
                lvi.SubItems[1].ForeColor = Color.Black;
                lvi.SubItems[2].BackColor = Color.White;
                lvi.SubItems[2].ForeColor = Color.Black;
                lvi.SubItems[3].BackColor = Color.White;
                lvi.SubItems[3].ForeColor = Color.Black;
                lvi.SubItems[4].BackColor = Color.White;
                lvi.SubItems[4].ForeColor = Color.Black;
                lvi.SubItems[5].BackColor = Color.White;
                lvi.SubItems[5].ForeColor = Color.Black;
                lvi.SubItems[6].BackColor = Color.White;
                lvi.SubItems[6].ForeColor = Color.Black;
                trigListView.Items.Add(lvi);

                undoClusters[undoClusters.Length - 1].alpha = lvi.SubItems[1].Text;
                undoClusters[undoClusters.Length - 1].beta  = lvi.SubItems[3].Text;
                undoClusters[undoClusters.Length - 1].gamma = lvi.SubItems[5].Text;
                redoClusters[undoClusters.Length - 1].alpha = lvi.SubItems[1].Text;
                redoClusters[undoClusters.Length - 1].beta  = lvi.SubItems[3].Text;
                redoClusters[undoClusters.Length - 1].gamma = lvi.SubItems[5].Text;

                ValidateListViewItem(ref lvi, "Trigger");
            }
        }

        /// <summary>
        /// Handle the Got Focus event of the list view control.
        /// </summary>
        private void ListView_GotFocus(object sender, EventArgs e)
        {
            // Replays a mouse move when focus arrives, so cursor, tooltips and dropDownExecute
            // match where the pointer is.
            ListView_MouseMove(sender, Utility.GenerateMouseEventArgs((Control)sender));
        }

        /// <summary>
        /// Clear the desktop cursor when it leaves the list view client area.
        /// </summary>
        private void ListView_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Handle the Mouse Move event of the list view control.
        /// </summary>
        private void ListView_MouseMove(object sender, MouseEventArgs e)
        {
            // Hot tracking runs only while no button is held, so dragging leaves the cursor, the
            // tooltips and the drop-down arm flags alone.
            if (e.Button != MouseButtons.None)
                return;

            ListView listView = (ListView)sender;

            // The row is found by y alone, probing at half the label column's width (47 for its
            // width of 94), so a pointer in any column resolves to the row under it.
            ListViewItem listViewItem = listView.GetItemAt(daqBaseColumn.Width / 2, e.Y);
            if (listViewItem == null)
            {
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
                toolTip.Active = this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                return;
            }

            // The arrow cells are 2, 4 and 6; hovering over one arms the matching drop-down.
            ListViewItem.ListViewSubItem alphaSubItem = listViewItem.SubItems[2];
            ListViewItem.ListViewSubItem betaSubItem = listViewItem.SubItems[4];
            ListViewItem.ListViewSubItem gammaSubItem = listViewItem.SubItems[6];
            ConfigCluster configCluster;

            #region ListView Item 0 Hot Tracking Code
            // The label cell's bounds are tested together with an x below the label column's
            // width, which keeps the hit inside the first column.
            Rectangle subRect = listViewItem.SubItems[(int)TextIndex.Zero].Bounds;
            if (subRect.Contains(e.X, e.Y) && e.X < daqBaseColumn.Width)
            {
                this.Cursor = System.Windows.Forms.Cursors.Hand;
                toolTip.Active = this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                return;
            }
            #endregion
            #region ListView + ListViewItem 1 Hot Tracking Code
            subRect = alphaSubItem.Bounds;
            if (subRect.Contains(e.X, e.Y))
            {
                if (listViewItem.SubItems[(int)TextIndex.Two].ForeColor == Color.Black)
                    this.Cursor = System.Windows.Forms.Cursors.Hand;
                else
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;

                // dropDownExecute arms a click on this arrow only while its list is closed.
                // MouseDown opens a list only when the flag is set, so clicking the arrow of an
                // open list does not reopen it.
                dropDownExecute[(int)EditIndex.Alpha] = !this.dropDownVisible[(int)EditIndex.Alpha];
                toolTip.Active = this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                return;
            }
            #endregion
            #region ListView + ListViewItem 2 Hot Tracking Code
            subRect = betaSubItem.Bounds;
            if (subRect.Contains(e.X, e.Y))
            {
                if (listViewItem.SubItems[(int)TextIndex.Four].ForeColor == Color.Black)
                    this.Cursor = System.Windows.Forms.Cursors.Hand;
                else
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;

                dropDownExecute[(int)EditIndex.Beta] = !this.dropDownVisible[(int)EditIndex.Beta];
                toolTip.Active = false;
                return;
            }
            #endregion
            #region ListView + ListViewItem 3 Hot Tracking Code
            subRect = gammaSubItem.Bounds;
            if (subRect.Contains(e.X, e.Y))
            {
                if (listViewItem.SubItems[(int)TextIndex.Six].ForeColor == Color.Black)
                    this.Cursor = System.Windows.Forms.Cursors.Hand;
                else
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;

                dropDownExecute[(int)EditIndex.Gamma] = !this.dropDownVisible[(int)EditIndex.Gamma];
                toolTip.Active = this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                return;
            }
            #endregion
            #region ListView + ListViewItem 1,3,5 Tool Tip Code
            // Tooltips apply to daq and trigger rows only; the filter row has no error entry. Over
            // a text cell with an error, the balloon shows that text with the help cursor. The
            // text is set only while the balloon is inactive, so moving within the cell does not
            // restart it.
            if (listView.Handle == daqListView.Handle || listView.Handle == trigListView.Handle)
            {
                if (listView.Handle == daqListView.Handle)
                    configCluster = errorClusters[listViewItem.Index];
                else
                    configCluster = errorClusters[errorClusters.Length - 1];

                subRect = listViewItem.SubItems[(int)TextIndex.One].Bounds;
                if (subRect.Contains(e.X, e.Y))
                {
                    if (configCluster.alpha.Length > 0)
                    {
                        if (!toolTip.Active)
                        {
                            toolTip.SetToolTip(listView, configCluster.alpha);
                            toolTip.Active = true;
                            this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                        }
                        this.Cursor = System.Windows.Forms.Cursors.Help;
                    }
                    else
                    {
                        // Hint tooltips show only when the row has no error at all and
                        // showApplicationToolTips is on, and only the hint for the hovered cell is
                        // made active.
                        if (configCluster.alpha.Length == 0 &&
                            configCluster.beta.Length == 0 &&
                            configCluster.gamma.Length == 0)
                        {
                            this.daqDeviceToolTip.Active = this.showApplicationToolTips;
                            this.daqChannelToolTip.Active = false;
                            this.daqRangeToolTip.Active = false;
                        }
                        toolTip.Active = false;
                        this.Cursor = System.Windows.Forms.Cursors.Arrow;
                    }
                    return;
                }

                subRect = listViewItem.SubItems[(int)TextIndex.Three].Bounds;
                if (subRect.Contains(e.X, e.Y))
                {
                    if (configCluster.beta.Length > 0)
                    {
                        if (!toolTip.Active)
                        {
                            toolTip.SetToolTip(listView, configCluster.beta);
                            toolTip.Active = true;
                            this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                        }
                        this.Cursor = System.Windows.Forms.Cursors.Help;
                    }
                    else
                    {
                        if (configCluster.alpha.Length == 0 &&
                            configCluster.beta.Length == 0 &&
                            configCluster.gamma.Length == 0)
                        {
                            this.daqDeviceToolTip.Active = false;
                            this.daqChannelToolTip.Active = this.showApplicationToolTips;
                            this.daqRangeToolTip.Active = false;
                        }
                        toolTip.Active = false;
                        this.Cursor = System.Windows.Forms.Cursors.Arrow;
                    }
                    return;
                }

                subRect = listViewItem.SubItems[(int)TextIndex.Five].Bounds;
                if (subRect.Contains(e.X, e.Y))
                {
                    if (configCluster.gamma.Length > 0)
                    {
                        if (!toolTip.Active)
                        {
                            toolTip.SetToolTip(listView, configCluster.gamma);
                            toolTip.Active = true;
                            this.daqDeviceToolTip.Active = this.daqChannelToolTip.Active = this.daqRangeToolTip.Active = false;
                        }
                        this.Cursor = System.Windows.Forms.Cursors.Help;
                    }
                    else
                    {
                        if (configCluster.alpha.Length == 0 &&
                            configCluster.beta.Length == 0 &&
                            configCluster.gamma.Length == 0)
                        {
                            this.daqDeviceToolTip.Active = false;
                            this.daqChannelToolTip.Active = false;
                            this.daqRangeToolTip.Active = this.showApplicationToolTips;
                        }
                        toolTip.Active = false;
                        this.Cursor = System.Windows.Forms.Cursors.Arrow;
                    }
                    return;
                }
            }
            #endregion

            // Anywhere else, including the filter row's text cells, turns the balloon off and
            // restores the arrow cursor.
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            toolTip.Active = false;
        }

        /// <summary>
        /// Handle the Key Down event of the list view control.
        /// </summary>
        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Control with the numeric-keypad plus key is marked handled and goes no further.
            if (e.KeyCode == Keys.Add && e.Modifiers == Keys.Control)
            {
                e.Handled = true;
                return;
            }

            ListView listView = (ListView)sender;
            // Shortcuts act on the daq and trigger list views. Each calls a menu handler with null
            // EventArgs, which tells that handler to use sender as the list view.
            if (listView.Handle == daqListView.Handle || listView.Handle == trigListView.Handle)
            {
                if (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control)
                    Undo_Click(sender, null);
                if (e.KeyCode == Keys.Y && e.Modifiers == Keys.Control)
                    Redo_Click(sender, null);

                // currentListView has to be set first, because the channel-count handler saves
                // currentListView's rows for undo.
                if (e.KeyCode == Keys.N && e.Modifiers == Keys.Control)
                {
                    currentListView = listView;
                    NumberOfChannels_Click(sender, null);
                }

                // Insert auto-fills the selected rows and Shift+Insert all rows; Delete clears the
                // selected rows and Shift+Delete all rows.
                if (e.KeyCode == Keys.Insert)
                {
                    if (e.Modifiers == Keys.Shift)
                        AutoFillAll_Click(sender, null);
                    else
                        AutoFillSelection_Click(sender, null);
                }
                if (e.KeyCode == Keys.Delete)
                {
                    if (e.Modifiers == Keys.Shift)
                        ClearAll_Click(sender, null);
                    else
                        ClearSelection_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// Handle the Mouse Down event of the list view control.
        /// </summary>
        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            // The mutex is taken with a zero timeout, and the click is ignored when that fails.
            // After a successful take, each exit that opens nothing releases it; otherwise it
            // stays held until a timer handler has shown the menu or list.
            if (this.mouseDownMutex.WaitOne(0, true) == false)
                return;

            // Double and further clicks are ignored.
            if (e.Clicks != 1)
            {
                this.mouseDownMutex.ReleaseMutex();
                return;
            }

            ListView listView = (ListView)sender;

            ListViewItem listViewItem = listView.GetItemAt(daqBaseColumn.Width / 2, e.Y);
            if (listViewItem == null)
            {
                this.mouseDownMutex.ReleaseMutex();
                return;
            }

            ListViewItem.ListViewSubItem alphaSubItem = listViewItem.SubItems[2];
            ListViewItem.ListViewSubItem betaSubItem = listViewItem.SubItems[4];
            ListViewItem.ListViewSubItem gammaSubItem = listViewItem.SubItems[6];

            #region ListViewItem Right Mouse Down Code
            // A right click on a daq row's label cell records the point and the list view for the
            // menu handler.
            if (e.Button == MouseButtons.Right)
            {
                Rectangle subRect = listViewItem.SubItems[(int)TextIndex.Zero].Bounds;
                if (subRect.Contains(e.X, e.Y) && e.X < daqBaseColumn.Width && listView.Handle == daqListView.Handle)
                {
                    currentPosition = new Point(e.X, e.Y);
                    currentListView = listView;
                    // delayedMenu fires once, since AutoReset is off, after its interval. The
                    // designer leaves that interval at the Timer default of 100 ms.
                    this.delayedMenu.Start();
                    return;
                }
            }
            #endregion
            #region ListView & ListViewItem Left Mouse Down Code
            if (e.Button == MouseButtons.Left)
            {
                // The filter for the edited row is the SELECT row's text, or the list view's Tag
                // when it has one: "Trigger" for the trigger list and "Select" for the filter
                // list.
                string selectFilter = this.selectListView.Items[0].SubItems[1].Text;
                if (listView.Tag != null)
                    selectFilter = listView.Tag.ToString();

                 
                if (listViewItem == null)
                {                
                   this.mouseDownMutex.ReleaseMutex();
                   return;
                }
                // listTop puts a combo over the row: the list view's top plus the row's top, less
                // 2 pixels.
                int listTop = listView.Top + listViewItem.Bounds.Top - 2;

                #region ListViewItem + ComboBox 1 Mouse Down Code
                if (this.dropDownExecute[(int)EditIndex.Alpha])
                {
                    Rectangle subRect = alphaSubItem.Bounds;
                    
                    if (subRect.Contains(e.X, e.Y))
                    {
                        // The lists are filled before the combo is placed, so a click whose list
                        // comes out empty does nothing. The combo covers the device cell and its
                        // arrow: with the designer's widths, left is 12 + 94 + 2 = 108 and width
                        // is 166 + 20 - 1 = 185.
                        PopulateSelectionLists(new ConfigTag(listViewItem, selectFilter));

                        if (this.alphaSelectionList.Items.Count > 0)
                        {
                            this.alphaSelectionList.Left = listView.Left + daqBaseColumn.Width + 2;
                            this.alphaSelectionList.Width = daqAlphaColumn.Width + daqAlphaDrop.Width - 1;
                            this.alphaSelectionList.Top = listTop;

                            this.currentSelectionList = this.alphaSelectionList;
                            // The combo is not opened here; the timer handler opens it and then
                            // releases the mutex.
                            this.delayedDropDown.Start(); // delay showing the drop-down list to allow for user hot-tracking.
                            return;
                        }
                    }
                }
                #endregion
                #region ListViewItem + ComboBox 2 Mouse Down Code
                if (this.dropDownExecute[(int)EditIndex.Beta])
                {
                    Rectangle subRect = betaSubItem.Bounds;
                    if (subRect.Contains(e.X, e.Y))
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, selectFilter));
                        
                        if (this.betaSelectionList.Items.Count > 0)
                        {
                            // The channel combo starts after the label, the device cell and its
                            // arrow: 12 + 94 + 166 + 20 + 2 = 294 from the left, and 110 + 20 - 1
                            // = 129 wide. Every list view is laid out with the daq list's column
                            // widths.
                            this.betaSelectionList.Left = listView.Left + daqBaseColumn.Width + daqAlphaColumn.Width + daqAlphaDrop.Width + 2;
                            this.betaSelectionList.Width = daqBetaColumn.Width + daqBetaDrop.Width - 1;
                            this.betaSelectionList.Top = listTop;

                            this.currentSelectionList = this.betaSelectionList;
                            this.delayedDropDown.Start(); // delay showing the drop-down list to allow for user hot-tracking.
                            return;
                        }
                    }
                }
                #endregion
                #region ListViewItem + ComboBox 3 Mouse Down Code
                if (this.dropDownExecute[(int)EditIndex.Gamma])
                {
                    Rectangle subRect = gammaSubItem.Bounds;
                    if (subRect.Contains(e.X, e.Y))
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, selectFilter));
                        
                        if (this.gammaSelectionList.Items.Count > 0)
                        {
                            // The range combo is 12 + 94 + 166 + 20 + 110 + 20 + 2 = 424 from the
                            // left and 125 + 20 - 2 = 143 wide, unless the ConfigClusters setter
                            // has narrowed the range column.
                            this.gammaSelectionList.Left = listView.Left + daqBaseColumn.Width + daqAlphaColumn.Width + daqAlphaDrop.Width + daqBetaColumn.Width + daqBetaDrop.Width + 2;
                            this.gammaSelectionList.Width = daqGammaColumn.Width + daqGammaDrop.Width - 2;
                            this.gammaSelectionList.Top = listTop;

                            this.currentSelectionList = this.gammaSelectionList;
                            this.delayedDropDown.Start(); // delay showing the drop-down list to allow for user hot-tracking.
                            return;
                        }
                    }
                }
                #endregion
            }
            #endregion

            // Clicks that open nothing release the mutex here.
            this.mouseDownMutex.ReleaseMutex();
        }

        /// <summary>
        /// Handler for the delayed-menu time-out event.
        /// </summary>
        private void delayedMenu_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs once on the form's thread after a right click. Every item starts disabled, and
            // only the checks below enable them.
            this.undoToolStripMenuItem.Enabled = false;
            this.redoToolStripMenuItem.Enabled = false;
            this.autoFillSelectionToolStripMenuItem.Enabled = false;
            this.autoFillAllToolStripMenuItem.Enabled = false;
            this.clearSelectionToolStripMenuItem.Enabled = false;
            this.clearAllToolStripMenuItem.Enabled = false;
            this.numberOfChannelsToolStripMenuItem.Enabled = false;

            // The channel-count item needs a usable filter, so it stays off while the filter cell
            // shows either warning text.
            if (this.selectListView.Items[0].SubItems[1].Text != noHardwareDetected &&
                this.selectListView.Items[0].SubItems[1].Text != noAppropriateDAQ)
                this.numberOfChannelsToolStripMenuItem.Enabled = true;

            // After a channel-count change a saved row array exists. If its length differs from
            // the current row count, undo can restore the old count.
            if (lastListViewArray != null && lastListViewArray.GetLength(0) != this.currentListView.Items.Count)
            {
                this.undoToolStripMenuItem.Enabled = true;
            }

            // Undo or redo is enabled as soon as any row differs from its snapshot. A list view
            // with a Tag compares each row with the last (trigger) slot; the others compare row i
            // with slot i.
            for (int i = 0; i < this.currentListView.Items.Count; ++i)
            {
                ListViewItem listViewItem = this.currentListView.Items[i];
                if (this.currentListView.Tag != null)
                {
                    if (undoClusters[undoClusters.Length - 1].alpha != listViewItem.SubItems[1].Text ||
                        undoClusters[undoClusters.Length - 1].beta  != listViewItem.SubItems[3].Text ||
                        undoClusters[undoClusters.Length - 1].gamma != listViewItem.SubItems[5].Text)
                        undoToolStripMenuItem.Enabled = true;
                    if (redoClusters[redoClusters.Length - 1].alpha != listViewItem.SubItems[1].Text ||
                        redoClusters[redoClusters.Length - 1].beta  != listViewItem.SubItems[3].Text ||
                        redoClusters[redoClusters.Length - 1].gamma != listViewItem.SubItems[5].Text)
                        redoToolStripMenuItem.Enabled = true;
                }
                else
                {
                    if (undoClusters[i].alpha != listViewItem.SubItems[1].Text ||
                        undoClusters[i].beta  != listViewItem.SubItems[3].Text ||
                        undoClusters[i].gamma != listViewItem.SubItems[5].Text)
                        undoToolStripMenuItem.Enabled = true;
                    if (redoClusters[i].alpha != listViewItem.SubItems[1].Text ||
                        redoClusters[i].beta  != listViewItem.SubItems[3].Text ||
                        redoClusters[i].gamma != listViewItem.SubItems[5].Text)
                        redoToolStripMenuItem.Enabled = true;
                }
            }

            // Auto-fill is offered for rows whose device cell is pink while its arrow is black:
            // the row failed, but devices exist to try. Clear is offered for rows with any
            // non-empty cell. The first loop checks the selected rows, the second all rows.
            for (int i = 0; i < this.currentListView.SelectedItems.Count; ++i)
            {
                ListViewItem listViewItem = this.currentListView.SelectedItems[i];
                if (listViewItem.SubItems[1].BackColor == Color.LightPink &&
                    listViewItem.SubItems[2].ForeColor == Color.Black)
                {
                    this.autoFillSelectionToolStripMenuItem.Enabled = true;
                }
                if (listViewItem.SubItems[1].Text.Length != 0 || 
                    listViewItem.SubItems[3].Text.Length != 0 || 
                    listViewItem.SubItems[5].Text.Length != 0)
                    this.clearSelectionToolStripMenuItem.Enabled = true;
            }
            for (int i = 0; i < this.currentListView.Items.Count; ++i)
            {
                ListViewItem listViewItem = this.currentListView.Items[i];
                if (listViewItem.SubItems[1].BackColor == Color.LightPink &&
                    listViewItem.SubItems[2].ForeColor == Color.Black)
                {
                    this.autoFillAllToolStripMenuItem.Enabled = true;
                }
                if (listViewItem.SubItems[1].Text.Length != 0 || 
                    listViewItem.SubItems[3].Text.Length != 0 || 
                    listViewItem.SubItems[5].Text.Length != 0)
                    this.clearAllToolStripMenuItem.Enabled = true;
            }
            
            // The menu opens at the point recorded by MouseDown, and only then is the mutex
            // released.
            this.fillMenuStrip.Show(this.currentListView, this.currentPosition);
            this.mouseDownMutex.ReleaseMutex();
        }

        /// <summary>
        /// Handler for the delayed-drop-down time-out event.
        /// </summary>
        private void delayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Opens the positioned combo's list, hidden combo and all, through the managed property
            // (Mono's combo has no native window to take a CB_SHOWDROPDOWN message). The timer's
            // SynchronizingObject makes this run on the form's thread.
            this.currentSelectionList.DroppedDown = true;

            // GetComboBoxInfo fills hWndCombo with the combo's window handle, and focus moves
            // there so keyboard input reaches the opened list.
            NativeMethods.GetComboBoxInfo(this.currentSelectionList.Handle, ref this.comboBoxInfo);
            NativeMethods.SetFocus(this.comboBoxInfo.hWndCombo);

            // Releases the mutex taken in MouseDown, so the next click can open a list again.
            this.mouseDownMutex.ReleaseMutex();
        }

        /// <summary>
        /// Handle the Selection Changed event of the alpha selection combo box.
        /// </summary>
        private void AlphaSelectionList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A commit starts a fresh validation pass, so the OK lock from the previous pass is
            // cleared.
            foundInvalidChannel = false;

            ListViewItem listViewItem = ((ConfigTag)this.alphaSelectionList.Tag).listViewItem;
            ListView listView = listViewItem.ListView;
            string selectFilter = ((ConfigTag)this.alphaSelectionList.Tag).selectFilter;
            if (this.alphaSelectionList.SelectedIndex >= 0)
            {
                #region Replicate code for filter results event
                // For the filter row, a commit only changes the filter text and re-greys the
                // arrows on all daq rows; no row is revalidated.
                if (selectFilter == "Select")
                {
                    listViewItem.SubItems[(int)TextIndex.One].Text = this.alphaSelectionList.Items[this.alphaSelectionList.SelectedIndex].ToString();
                    for (int i = 0; i < daqListView.Items.Count; ++i)
                    {
                        listViewItem = daqListView.Items[i];
                        FilterDaqDropLabels(ref listViewItem);
                    }
                    listView.Focus();
                    return;
                }
                #endregion

                // e is null when auto-fill calls this handler; the undo and redo snapshots are
                // then left to that caller.
                if (e != null)
                {
                    for (int i = 0; i < listView.Items.Count; ++i)
                    {
                        ListViewItem lvi = listView.Items[i];

                        if (listView.Handle == trigListView.Handle)
                        {
                            undoClusters[undoClusters.Length - 1].alpha = lvi.SubItems[1].Text;
                            undoClusters[undoClusters.Length - 1].beta = lvi.SubItems[3].Text;
                            undoClusters[undoClusters.Length - 1].gamma = lvi.SubItems[5].Text;
                        }
                        else
                        {
                            undoClusters[i].alpha = lvi.SubItems[1].Text;
                            undoClusters[i].beta = lvi.SubItems[3].Text;
                            undoClusters[i].gamma = lvi.SubItems[5].Text;
                        }
                    }
                }

                // The chosen device replaces the cell text. PopulateSelectionLists then fills the
                // channel and range combos for it.
                listViewItem.SubItems[(int)TextIndex.One].Text = this.alphaSelectionList.Items[this.alphaSelectionList.SelectedIndex].ToString();

                PopulateSelectionLists((ConfigTag)this.alphaSelectionList.Tag);
                // An empty channel cell gets the first channel of the new device that no row
                // already uses with that device. If another row uses "Ai0" on it, a list starting
                // "Ai0", "Ai1" gives "Ai1". If every channel is taken, the cell stays empty.
                if (listViewItem.SubItems[(int)TextIndex.Three].Text.Length == 0 &&
                    this.betaSelectionList.Items.Count > 0)
                {
                    for (int i = 0; i < this.betaSelectionList.Items.Count; ++i)
                    {
                        bool isDuplicate = false;

                        for (int j = 0; j < listView.Items.Count; ++j)
                        {
                            ListViewItem lvi = listView.Items[j];
                            if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                String.Compare(this.betaSelectionList.Items[i].ToString(), lvi.SubItems[3].Text, false, CultureInfo.InvariantCulture) == 0)
                            {
                                isDuplicate = true;
                                break;
                            }
                        }

                        if (!isDuplicate)
                        {
                            listViewItem.SubItems[(int)TextIndex.Three].Text = this.betaSelectionList.Items[i].ToString();
                            break;
                        }
                    }
                }

                #region AiTi Validation Code
                // A wrong range may be selected for a Ti channel selected in AiTi mode
                if (this.betaSelectionList.Items.Contains(listViewItem.SubItems[3].Text))
                {                    
                    // The Tag is refreshed because the channel may just have been filled in.
                    listViewItem.SubItems[3].Tag = GetRangeType(listViewItem.SubItems[3].Text);
                    MccDaq.ResourceType rangeType = MccDaq.ResourceType.None;
                    if (listViewItem.SubItems[3].Text.Contains("Ai"))
                    {
                        rangeType = MccDaq.ResourceType.AiRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Ao"))
                    {
                        rangeType = MccDaq.ResourceType.AoRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Ti"))
                    {
                        rangeType = MccDaq.ResourceType.TiRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Di"))
                    {
                        rangeType = MccDaq.ResourceType.DiRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Do"))
                    {
                        rangeType = MccDaq.ResourceType.DoRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("Ci"))
                    {
                        rangeType = MccDaq.ResourceType.CiRange;
                    }
                    else if (listViewItem.SubItems[3].Text.Contains("DTRIG") || 
                        listViewItem.SubItems[3].Text.Contains("AUXIN") ||
                         listViewItem.SubItems[3].Text.Contains("DAQ-SYNC"))
                    {
                        rangeType = MccDaq.ResourceType.TrigEdge;
                    }
                                            
                    if (rangeType != MccDaq.ResourceType.None)
                    {
                        // An empty range is taken from the last earlier row that has the same
                        // device and the same two-character channel prefix; if that yields
                        // nothing, later rows are scanned until one supplies a range. With row 0
                        // "Ai0" at range R, this "Ai1" row gets R. The value is used only if the
                        // refreshed range combo lists it; otherwise the first listed range is
                        // used.
                        if (listViewItem.SubItems[5].Text.Length == 0)
                        {
                            string gamma_value_from_queue = "";
                            for (int i = 0; i < listView.Items.Count; ++i)
                            {
                                if (gamma_value_from_queue.Length > 0 && i >= listViewItem.Index)
                                {
                                    break;
                                }

                                ListViewItem lvi = listView.Items[i];
                                if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                    String.Compare(listViewItem.SubItems[3].Text, 0, lvi.SubItems[3].Text, 0, 2, false, CultureInfo.InvariantCulture) == 0) //Ai + Ti
                                {
                                    gamma_value_from_queue = lvi.SubItems[5].Text;
                                }
                            }

                            // Filled again because the channel may have changed since the first
                            // fill, and the range list depends on it.
                            PopulateSelectionLists((ConfigTag)this.alphaSelectionList.Tag);
                            if (this.gammaSelectionList.Items.Count > 0)
                            {
                                if (this.gammaSelectionList.Items.Contains(gamma_value_from_queue))
                                {
                                    listViewItem.SubItems[5].Text = gamma_value_from_queue;
                                }
                                else
                                {
                                    listViewItem.SubItems[5].Text = this.gammaSelectionList.Items[0].ToString();
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        // A channel with no range type gets an empty range.
                        listViewItem.SubItems[(int)TextIndex.Five].Text = "";
                    }
                }
                #endregion

                if (e != null)
                {
                    if (listView.Handle == trigListView.Handle)
                    {
                        redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[redoClusters.Length - 1].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        redoClusters[listViewItem.Index].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[listViewItem.Index].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[listViewItem.Index].gamma = listViewItem.SubItems[5].Text;
                    }
                }
                // Every row is revalidated, not only this one, because the duplicate and
                // same-range rules depend on the other rows.
                m_isDaqChannelsValid = true;
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem lvi = listView.Items[i];
                    ValidateListViewItem(ref lvi, selectFilter);
                }
            }
            listView.Focus();
        }

        /// <summary>
        /// Handle the Selection Changed event of the beta selection combo box.
        /// </summary>
        private void BetaSelectionList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            foundInvalidChannel = false;

            ListViewItem listViewItem = ((ConfigTag)this.betaSelectionList.Tag).listViewItem;
            ListView listView = listViewItem.ListView;
            string selectFilter = ((ConfigTag)this.betaSelectionList.Tag).selectFilter;
            bool rangeTypeChanged = false;
            if (this.betaSelectionList.SelectedIndex >= 0)
            {
                // The whole list is saved before the change, and the edited row's redo slot after
                // it, so one undo restores the state from before this commit.
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem lvi = listView.Items[i];

                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = lvi.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = lvi.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = lvi.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = lvi.SubItems[1].Text;
                        undoClusters[i].beta = lvi.SubItems[3].Text;
                        undoClusters[i].gamma = lvi.SubItems[5].Text;
                    }
                }

                listViewItem.SubItems[(int)TextIndex.Three].Text = this.betaSelectionList.Items[this.betaSelectionList.SelectedIndex].ToString();

                MccDaq.ResourceType rangeType =  MccDaq.ResourceType.None;
                rangeType = GetRangeType(listViewItem.SubItems[(int)TextIndex.Three].Text);
                // Comparing with the stored Tag detects a change of channel type, such as "Ai" to
                // "Ti". The range is then refilled even if it was already set, because the old one
                // belongs to another type.
                if (!rangeType.Equals(listViewItem.SubItems[(int)TextIndex.Three].Tag))
                {
                    rangeTypeChanged = true;
                    listViewItem.SubItems[(int)TextIndex.Three].Tag = rangeType;
                }

                if (rangeType != MccDaq.ResourceType.None)
                {
                    if (listViewItem.SubItems[5].Text.Length == 0 || rangeTypeChanged)
                    {
                        string gamma_value_from_queue = "";
                        for (int i = 0; i < listView.Items.Count; ++i)
                        {
                            if (gamma_value_from_queue.Length > 0 && i >= listViewItem.Index)
                            {
                                break;
                            }

                            ListViewItem lvi = listView.Items[i];
                            if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                String.Compare(listViewItem.SubItems[3].Text, 0, lvi.SubItems[3].Text, 0, 2, false, CultureInfo.InvariantCulture) == 0)
                            {
                                gamma_value_from_queue = lvi.SubItems[5].Text;
                            }
                        }

                        PopulateSelectionLists((ConfigTag)this.betaSelectionList.Tag);
                        if (this.gammaSelectionList.Items.Count > 0)
                        {
                            if (this.gammaSelectionList.Items.Contains(gamma_value_from_queue))
                            {
                                listViewItem.SubItems[5].Text = gamma_value_from_queue;
                            }
                            else
                            {
                                listViewItem.SubItems[5].Text = this.gammaSelectionList.Items[0].ToString();
                            }
                        }
                    }
                }
                else
                {
                    // A channel with no range type clears the range.
                    listViewItem.SubItems[5].Text = "";
                }

                if (listView.Handle == trigListView.Handle)
                {
                    redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[redoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                    redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                }
                else
                {
                    redoClusters[listViewItem.Index].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[listViewItem.Index].beta = listViewItem.SubItems[3].Text;
                    redoClusters[listViewItem.Index].gamma = listViewItem.SubItems[5].Text;
                }
                m_isDaqChannelsValid = true;
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem lvi = listView.Items[i];
                    ValidateListViewItem(ref lvi, selectFilter);
                }
            }
            listView.Focus();
        }

        /// <summary>
        /// Handle the Selection Changed event of the gamma selection combo box.
        /// </summary>
        private void GammaSelectionList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            foundInvalidChannel = false;

            ListViewItem listViewItem = ((ConfigTag)this.gammaSelectionList.Tag).listViewItem;
            ListView listView = listViewItem.ListView;
            string selectFilter = ((ConfigTag)this.gammaSelectionList.Tag).selectFilter;

            #region Column 3 DAQ gains
            // Applies to a range picked on a daq row whose device function for that channel has
            // neither scale-queue nor individual scale support. The range is copied to every row
            // with the same device and the same two-character channel prefix, matching the rule
            // that validation enforces.
            MccDaq.FunctionInfo fi = new MccDaq.FunctionInfo();
            if (this.gammaSelectionList.SelectedIndex >= 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem lvi = listView.Items[i];

                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = lvi.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = lvi.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = lvi.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = lvi.SubItems[1].Text;
                        undoClusters[i].beta = lvi.SubItems[3].Text;
                        undoClusters[i].gamma = lvi.SubItems[5].Text;
                    }
                }

                listViewItem.SubItems[(int)TextIndex.Five].Text = this.gammaSelectionList.Items[this.gammaSelectionList.SelectedIndex].ToString();

                if (listView.Handle == daqListView.Handle)
                {
                    for (int i = 0; i < deviceInfoList.Count; ++i)
                    {
                        MccDaq.ResourceInfo ri = deviceInfoList[i];
                        // The device and channel are found by comparing their display texts with
                        // the cells, and the first match ends each search.
                        if (String.Compare(ri.ToString(), listViewItem.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0)
                        {
                            for (int j = 0; j < channelInfoList.Count; ++j)
                            {
                                if (String.Compare(channelInfoList[j].ToString(), listViewItem.SubItems[3].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                  (channelInfoList[j].deviceID == deviceInfoList[i].deviceID))
                                {
                                    MccDaq.GetFunctionInfo(deviceInfoList[i].deviceID, MccDaq.ChannelToFunctionType(channelInfoList[j].type), ref fi);
                                    if (fi.scaleQueueSupport || fi.individualScaleSupport)
                                        break;

                                    for (int k = 0; k < listView.Items.Count; ++k)
                                    {
                                        ListViewItem lvi = listView.Items[k];
                                        if (String.Compare(listViewItem.SubItems[1].Text, lvi.SubItems[1].Text, false, CultureInfo.InvariantCulture) == 0 &&
                                            String.Compare(listViewItem.SubItems[3].Text, 0, lvi.SubItems[3].Text, 0, 2, false, CultureInfo.InvariantCulture) == 0)
                                            lvi.SubItems[5].Text = listViewItem.SubItems[5].Text;
                                    }

                                    break;
                                }
                            }

                            break;
                        }
                    }
                }

                if (listView.Handle == trigListView.Handle)
                {
                    redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[redoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                    redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                }
                else
                {
                    redoClusters[listViewItem.Index].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[listViewItem.Index].beta = listViewItem.SubItems[3].Text;
                    redoClusters[listViewItem.Index].gamma = listViewItem.SubItems[5].Text;
                }
                m_isDaqChannelsValid = true;
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    ListViewItem lvi = listView.Items[i];
                    ValidateListViewItem(ref lvi, selectFilter);
                }
            }
            listView.Focus();
            #endregion
        }

        /// <summary>
        /// Fills the drop-down selection lists for the list view item held by the given tag.
        /// </summary>
        private void PopulateSelectionLists(ConfigTag configTag)
        {
            // Fills the three combos for one row in cascade: devices that match the filter, then
            // channels if the row's device is among them, then ranges if its channel is among
            // those. Each filled combo gets the ConfigTag, so its commit handler knows the row and
            // the filter. A combo further down stays empty when an earlier level does not match.
            ListViewItem listViewItem = configTag.listViewItem;
            string selectFilter = configTag.selectFilter;

            MccDaq.FunctionInfo fi = new MccDaq.FunctionInfo();

            int deviceID = -1;
            int channelNumber = -1;

            this.alphaSelectionList.Items.Clear();
            this.betaSelectionList.Items.Clear();
            this.gammaSelectionList.Items.Clear();

            #region Filter results event
            // For the filter row, the list is just the offered filter names.
            if (selectFilter == "Select")
            {
                for (int i = 0; i < this.mccDaqFilters.Count; ++i)
                {
                    this.alphaSelectionList.Items.Add(this.mccDaqFilters[i].ToString());
                }
                this.alphaSelectionList.Tag = configTag;
                this.alphaSelectionList.Text = listViewItem.SubItems[(int)TextIndex.One].Text;
                return;
            }
            #endregion

            // Unlike validation, the device list here follows the filter text chosen for this row.
            // An unknown text leaves the mask at None, so no device is listed.
            if (deviceInfoList != null && deviceInfoList.Count > 0)
            {
                MccDaq.SupportMask sm = MccDaq.SupportMask.None;
                switch (selectFilter)
                {
                    case "Analog In Only":
                        sm = MccDaq.SupportMask.AiSupport;
                        break;
                    case "Temperature In Only":
                        sm = MccDaq.SupportMask.TiSupport;
                        break;
                    case "Counter In Only":
                        sm = MccDaq.SupportMask.CiSupport;
                        break;
                    case "Digital In Only":
                        sm = MccDaq.SupportMask.DiSupport;
                        break;
                    case "Analog Out Only":
                        sm = MccDaq.SupportMask.AoSupport;
                        break;
                    case "Digital Out Only":
                        sm = MccDaq.SupportMask.DoSupport;
                        break;
                    case "Counter Out Only":
                        sm = MccDaq.SupportMask.CoSupport;
                        break;
                    case "Trigger":
                        sm = MccDaq.SupportMask.TrigSupport;
                        break;
                    case "All Supported...":
                        if ((int)type == (int)ModuleType.Primary)
                        {
                            sm = MccDaq.SupportMask.AllInputSupport;
                        }
                        else
                        {
                            sm = MccDaq.SupportMask.AllOutputSupport;
                        }
                        break;
                }

                for (int i = 0; i < deviceInfoList.Count; ++i)
                {
                    // For an oscilloscope owner, a device is listed only if its analog-input
                    // function reports a hardware-paced rate of at least 1000 and its name
                    // contains neither of the two excluded model texts.
                    if (owner.TypeTag == "Oscilloscope")
                    {
                        // Workaround for AoUsbBoards and DioUsbBoards that
                        // do not have enough sample rate to be used as an OSC.
                        MccDaq.GetFunctionInfo(deviceInfoList[i].deviceID, MccDaq.FunctionType.Ai, ref fi);
                        if (fi.maxHWPacedRate >= 1000.0f)
                        {
                            if ((deviceInfoList[i].mask & (int)sm) != 0)
                            {   
                                if (!deviceInfoList[i].ToString().Contains("USB-2416"))
                                {//exclude USB-2416 because its sampling frequency is too low
                                    if (!deviceInfoList[i].ToString().Contains("USB-2408"))
                                    {
                                        this.alphaSelectionList.Items.Add(deviceInfoList[i].ToString());
                                    }
                                }                                
                                //END exclusion section.
                            }
                        }
                    }
                    else
                    {
                        if ((deviceInfoList[i].mask & (int)sm) != 0 )
                        {
                            this.alphaSelectionList.Items.Add(deviceInfoList[i].ToString());
                        }
                    }
                }
                this.alphaSelectionList.Tag = configTag;
                this.alphaSelectionList.Text = listViewItem.SubItems[(int)TextIndex.One].Text;
            }

            if (alphaSelectionList.Items.Contains(listViewItem.SubItems[1].Text))
            {
                // The device ID comes from characters 3 and 4 of the cell text, as in validation.
                deviceID = int.Parse(listViewItem.SubItems[1].Text.Substring(3, 2).Trim(), CultureInfo.InvariantCulture);
                MccDaq.ResourceType resType = MccDaq.ResourceType.None;
                switch (selectFilter)
                {
                    case "Analog In Only":
                        resType = MccDaq.ResourceType.AiChannel;
                        break;
                    case "Temperature In Only":
                        resType = MccDaq.ResourceType.TiChannel;
                        break;
                    case "Counter In Only":
                        resType = MccDaq.ResourceType.CiChannel;
                        break;
                    case "Digital In Only":
                        resType = MccDaq.ResourceType.DiChannel;
                        break;
                    case "Analog Out Only":
                        resType = MccDaq.ResourceType.AoChannel;
                        break;
                    case "Digital Out Only":
                        resType = MccDaq.ResourceType.DoChannel;
                        break;
                    case "Counter Out Only":
                        resType = MccDaq.ResourceType.CoChannel;
                        break;
                    case "Trigger":
                        resType = MccDaq.ResourceType.TriggerSource;
                        break;
                    case "All Supported...":
                        if ((int)type == (int)ModuleType.Primary)
                        {
                            resType = MccDaq.ResourceType.AllInputChannels;
                        }
                        else
                        {
                            resType = MccDaq.ResourceType.AllOutputChannels;
                        }
                        break;
                }

                for (int i = 0; i < channelInfoList.Count; ++i)
                {
                    //Avoid inappropriate channel grouping for TC-types!
                    if (channelInfoList[i].mask >= 128 &&
                        channelInfoList[i].type == MccDaq.ResourceType.TiChannel)
                    {
                        // Temperature channels with a mask of 128 or more are left out of the
                        // channel list.
                        continue;
                    }
                    if (channelInfoList[i].deviceID == deviceID && (channelInfoList[i].type & resType) != 0)
                    {
                        this.betaSelectionList.Items.Add(channelInfoList[i].ToString());
                    }
                }
                this.betaSelectionList.Tag = configTag;
                this.betaSelectionList.Text = listViewItem.SubItems[(int)TextIndex.Three].Text;
            }

            if (betaSelectionList.Items.Contains(listViewItem.SubItems[(int)TextIndex.Three].Text))
            {
                channelNumber = -1;
                int aiChannelNumber = -1;
 
                MccDaq.ResourceType resType = MccDaq.ResourceType.None;
                // Range types follow the same prefix order as GetRangeType. Analog, output and
                // temperature channels also take a channel number from index 2, while digital,
                // counter and trigger channels keep -1.
                if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Ai"))
                {
                    //maintain backward compatibility for Ai chans and "AiXX" strings
                    string channelNumberText = listViewItem.SubItems[(int)TextIndex.Three].Text.Substring(2);
                    aiChannelNumber = System.Convert.ToInt32(channelNumberText);
                    resType = MccDaq.ResourceType.AiRange;
                    channelNumber = int.Parse(listViewItem.SubItems[(int)TextIndex.Three].Text.Substring(2).Trim(), CultureInfo.InvariantCulture);
                }
                else if(listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Ao"))
                {
                    resType = MccDaq.ResourceType.AoRange;
                    channelNumber = int.Parse(listViewItem.SubItems[(int)TextIndex.Three].Text.Substring(2).Trim(), CultureInfo.InvariantCulture);
                }
                else if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Ti"))
                {
                    resType = MccDaq.ResourceType.TiRange;
                    channelNumber = int.Parse(listViewItem.SubItems[(int)TextIndex.Three].Text.Substring(2).Trim(), CultureInfo.InvariantCulture);
                }
                else if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Di"))
                {
                    resType = MccDaq.ResourceType.DiRange;
                }
                else if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Do"))
                {
                    resType = MccDaq.ResourceType.DoRange;
                }
                else if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("Ci"))
                {
                    resType = MccDaq.ResourceType.CiRange;
                }
                else if (listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("DTRIG")||
                         listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("AUXIN") ||
                         listViewItem.SubItems[(int)TextIndex.Three].Text.Contains("DAQ-SYNC"))
                {
                    resType = MccDaq.ResourceType.TrigEdge;
                }

                // The same temperature-range test as in validation, here using the analog channel
                // number, which stays -1 for a channel without "Ai".
                MccDaq.GetFunctionInfo(deviceID, MccDaq.FunctionType.Ai, ref fi);
                // Check for AiTi hw.
                bool fAiTi = false;
                if(fi.supportsAiAndTiRanges)
                {
                    int tiMask = 0;
                    MccDaq.GetConfig((int)MccDaq.InfoType.BOARDINFO, deviceID, aiChannelNumber, (int)MccDaq.BoardInfo.SENSORTYPE, ref tiMask);
                    if(tiMask <= 3 && !listViewItem.SubItems[1].Text.Contains("USB-2404-UI"))
                    {
                        fAiTi = true; //set flag this is going to be Ai & Ti device (device id <= 3).
                    }
                }

                // For the two tested model names, analog ranges whose mask equals the analog
                // channel number are also listed.
                for (int i = 0; i < rangeInfoList.Count; ++i)
                {
                    // This is a hack for USB-2404-UI cards.
                    // If there is a USB-2404-UI or USB-2404-BR card selected,
                    // the AI ranges that belong to the selected channel
                    // are added to the gains combo box.
                    if (listViewItem.SubItems[1].Text.Contains("USB-2404-UI") ||
                        listViewItem.SubItems[1].Text.Contains("USB-2404-BR"))
                    {
                        if (rangeInfoList[i].deviceID == deviceID &&
                            rangeInfoList[i].type == MccDaq.ResourceType.AiRange &&
                            rangeInfoList[i].mask == aiChannelNumber)
                        {
                            this.gammaSelectionList.Items.Add(rangeInfoList[i].ToString());
                        }
                    }

                    // AiTi software support
                    if (fAiTi)
                    {
                        if (rangeInfoList[i].deviceID == deviceID && rangeInfoList[i].type == MccDaq.ResourceType.TiRange)
                        {
                            this.gammaSelectionList.Items.Add(rangeInfoList[i].ToString());
                        }
                    }
                    else if (rangeInfoList[i].deviceID == deviceID && rangeInfoList[i].type == resType)
                    {
                        // If this device has queue support, the mask of an AiRange 
                        // has a value of -1 and all AiRanges are added 
                        // to the list box.
                        // Otherwise the mask contains the channel number and
                        // only AiRanges, that correspond to the selected
                        // device and channel are added.
                        if (resType == MccDaq.ResourceType.AiRange)
                        {
                            // Get USB-20xx-AC cards to list only the current
                            // gain setting because they have channel
                            // independent gain settings.
                            if (fi.individualScaleSupport)
                            {
                                // With individual scale support, only the range whose code equals
                                // the channel's current gain, read from the device, is listed, so
                                // no other range can be picked.
                                int currentGainMask = -1;
                                MccDaq.GetConfig((int)MccDaq.InfoType.BOARDINFO, deviceID,
                                    channelNumber, (int)MccDaq.BoardInfo.CURGAIN, ref currentGainMask);
                                if (rangeInfoList[i].code != currentGainMask)
                                {
                                    continue;
                                }
                            }
                        }
                        // A negative mask means the range applies to every channel; a mask equal
                        // to the channel number means it belongs to that channel alone.
                        if (rangeInfoList[i].mask < 0 || rangeInfoList[i].mask == channelNumber)
                        {
                            this.gammaSelectionList.Items.Add(rangeInfoList[i].ToString());
                        }
                        // Trigger edges are listed whatever their mask.
                        if (resType == MccDaq.ResourceType.TrigEdge)
                        {
                            this.gammaSelectionList.Items.Add(rangeInfoList[i].ToString());
                        }
                    }
                }
                // The combo text is set to the row's current range, so the combo shows it when it
                // opens.
                this.gammaSelectionList.Tag = configTag;
                this.gammaSelectionList.Text = listViewItem.SubItems[(int)TextIndex.Five].Text;
            }
        }

        /// <summary>
        /// Handle the Redo menu item clicked event.
        /// </summary>
        private void Redo_Click(Object sender, EventArgs e)
        {
            // Writes redoClusters back into the target list, then revalidates all its rows using
            // the list view's Tag or the SELECT filter.
            ListView listView = null;
            ListViewItem listViewItem = null;

            // A non-null EventArgs means the call came from the context menu, which is shown on
            // currentListView (Mono leaves its SourceControl null). Keyboard shortcuts pass the list
            // view itself and null.
            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = listView.Items[i];
                // The trigger list has one row, restored from the last slot; daq rows are restored
                // from their own slots.
                if (listView.Handle == trigListView.Handle)
                {
                    listViewItem.SubItems[1].Text = redoClusters[redoClusters.Length - 1].alpha;
                    listViewItem.SubItems[3].Text = redoClusters[redoClusters.Length - 1].beta;
                    listViewItem.SubItems[5].Text = redoClusters[redoClusters.Length - 1].gamma;
                }
                else
                {
                    listViewItem.SubItems[1].Text = redoClusters[i].alpha;
                    listViewItem.SubItems[3].Text = redoClusters[i].beta;
                    listViewItem.SubItems[5].Text = redoClusters[i].gamma;
                }
            }
            // Validation starts clean: the OK lock and the daq validity flag are reset before the
            // pass.
            foundInvalidChannel = false;
            m_isDaqChannelsValid = true;
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = listView.Items[i];
                if (listView.Tag != null)
                {
                    ValidateListViewItem(ref listViewItem, (string)listView.Tag);
                }
                else
                {
                    ValidateListViewItem(ref listViewItem, this.selectListView.Items[0].SubItems[1].Text);
                }
            }
        }

        /// <summary>
        /// Handle the Undo menu item clicked event.
        /// </summary>
        private void Undo_Click(Object sender, EventArgs e)
        {
            // Mirrors Redo using the undo snapshot. After restoring the texts it also resets each
            // channel cell's Tag from its text.
            ListView listView = null;
            ListViewItem listViewItem = null;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = listView.Items[i];
                if (listView.Handle == trigListView.Handle)
                {
                    listViewItem.SubItems[1].Text = undoClusters[undoClusters.Length - 1].alpha;
                    listViewItem.SubItems[3].Text = undoClusters[undoClusters.Length - 1].beta;
                    listViewItem.SubItems[5].Text = undoClusters[undoClusters.Length - 1].gamma;
                }
                else
                {
                    listViewItem.SubItems[1].Text = undoClusters[i].alpha;
                    listViewItem.SubItems[3].Text = undoClusters[i].beta;
                    listViewItem.SubItems[5].Text = undoClusters[i].gamma;
                }
                // The clear commands leave the channel cell's Tag null; validation reads it back.
                listViewItem.SubItems[(int)TextIndex.Three].Tag = GetRangeType(listViewItem.SubItems[3].Text);
            }
            foundInvalidChannel = false;
            m_isDaqChannelsValid = true;
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = listView.Items[i];
                if (listView.Tag != null)
                {
                    ValidateListViewItem(ref listViewItem, (string)listView.Tag);
                }
                else
                {
                    ValidateListViewItem(ref listViewItem, this.selectListView.Items[0].SubItems[1].Text);
                }
            }

            // If the channel count was changed in this session, undo also restores the count saved
            // before that change and rebuilds the rows. Because m_configClustersUpdated is false
            // after a count change, the rebuild keeps the restored texts for rows that still
            // exist.
            if (lastListViewArray != null)
            {
                this.owner.ChannelGroup.NumberOfChannels = lastListViewArray.GetLength(0);
                this.PopulateListView();
            }
        }

        /// <summary>
        /// Handle the Auto Fill All menu item clicked event.
        /// </summary>
        private void AutoFillAll_Click(Object sender, EventArgs e)
        {
            // Auto-fills every row: saves undo, blanks red cells, tries devices for each row
            // through the device commit handler until the row validates, then stores the result as
            // redo.
            ListView listView = null;
            // selectFilter holds the device text that last produced a valid row, so the next row
            // tries that device first.
            string selectFilter = "";
            ListViewItem listViewItem = null;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            if (listView.Items.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[i].beta = listViewItem.SubItems[3].Text;
                        undoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }

                // Red cells are blanked because the device handler only fills the channel and
                // range when they are empty.
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listViewItem.SubItems[1].ForeColor == Color.Red)
                        listViewItem.SubItems[1].Text = "";
                    if (listViewItem.SubItems[3].ForeColor == Color.Red)
                        listViewItem.SubItems[3].Text = "";
                    if (listViewItem.SubItems[5].ForeColor == Color.Red)
                        listViewItem.SubItems[5].Text = "";
                }

                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];

                    if (listView.Tag != null)
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, (string)listView.Tag));
                    }
                    else
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, 
                            this.selectListView.Items[0].SubItems[1].Text));
                    }

                    // The loop starts with the row's own device if it is listed, else the last
                    // good device, else the first device, and then walks the list cyclically. With
                    // 3 devices and a start at 1 that fails, 2 is tried, then 0, and reaching 1
                    // again stops. A row that never turns white loses its device text.
                    if (this.alphaSelectionList.Items.Count > 0)
                    {
                        int lastSelectedIndex = -2;
                        int newSelectedIndex = -1;
                        while (true)
                        {
                            if (this.alphaSelectionList.Items.Contains(listViewItem.SubItems[1].Text))
                                this.alphaSelectionList.SelectedIndex =
                                    this.alphaSelectionList.Items.IndexOf(listViewItem.SubItems[1].Text);
                            else if (this.alphaSelectionList.Items.Contains(selectFilter))
                                this.alphaSelectionList.SelectedIndex =
                                    this.alphaSelectionList.Items.IndexOf(selectFilter);
                            else
                                this.alphaSelectionList.SelectedIndex = 0;

                            // Called with null EventArgs, so it skips the snapshots. It fills the
                            // channel and range and revalidates the list; the row's device cell
                            // ends up white only when all three cells pass.
                            this.AlphaSelectionList_SelectionChangeCommitted(this.alphaSelectionList, null);
                            if (listViewItem.SubItems[1].BackColor == Color.White)
                            {
                                selectFilter = listViewItem.SubItems[1].Text;
                                break;
                            }

                            // If the selection comes back at the starting index, the device text
                            // was not taken up, and the loop stops instead of repeating.
                            if (lastSelectedIndex == this.alphaSelectionList.SelectedIndex)
                                break;
                            else if (lastSelectedIndex == -2)
                            {
                                lastSelectedIndex = this.alphaSelectionList.SelectedIndex;
                                newSelectedIndex = this.alphaSelectionList.SelectedIndex + 1;
                            }
                            else
                                ++newSelectedIndex;

                            if (newSelectedIndex >= this.alphaSelectionList.Items.Count)
                                newSelectedIndex = 0;

                            if (newSelectedIndex == lastSelectedIndex)
                                break;

                            listViewItem.SubItems[1].Text = this.alphaSelectionList.Items[newSelectedIndex].ToString();
                        }

                        if (listViewItem.SubItems[1].BackColor != Color.White)
                            listViewItem.SubItems[1].Text = "";
                    }
                }

                // Redo holds the filled result, so undo and redo switch between the state before
                // the auto-fill and after it.
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[redoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        redoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[i].beta = listViewItem.SubItems[3].Text;
                        redoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the Auto Fill Selection menu item clicked event.
        /// </summary>
        private void AutoFillSelection_Click(Object sender, EventArgs e)
        {
            // Works like AutoFillAll but only on the selected rows; undo and redo still save the
            // whole list.
            ListView listView = null;
            string selectFilter = "";
            ListViewItem listViewItem = null;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            if (listView.Items.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[i].beta = listViewItem.SubItems[3].Text;
                        undoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }

                for (int i = 0; i < listView.SelectedItems.Count; ++i)
                {
                    listViewItem = listView.SelectedItems[i];
                    if (listViewItem.SubItems[1].ForeColor == Color.Red)
                        listViewItem.SubItems[1].Text = "";
                    if (listViewItem.SubItems[3].ForeColor == Color.Red)
                        listViewItem.SubItems[3].Text = "";
                    if (listViewItem.SubItems[5].ForeColor == Color.Red)
                        listViewItem.SubItems[5].Text = "";
                }

                for (int i = 0; i < listView.SelectedItems.Count; ++i)
                {
                    listViewItem = listView.SelectedItems[i];
                    if (listView.Tag != null)
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, (string)listView.Tag));
                    }
                    else
                    {
                        PopulateSelectionLists(new ConfigTag(listViewItem, 
                            selectListView.Items[0].SubItems[1].Text));
                    }

                    if (this.alphaSelectionList.Items.Count > 0)
                    {
                        int lastSelectedIndex = -2;
                        int newSelectedIndex = -1;
                        while (true)
                        {
                            if (this.alphaSelectionList.Items.Contains(listViewItem.SubItems[1].Text))
                                this.alphaSelectionList.SelectedIndex =
                                    this.alphaSelectionList.Items.IndexOf(listViewItem.SubItems[1].Text);
                            else if (this.alphaSelectionList.Items.Contains(selectFilter))
                                this.alphaSelectionList.SelectedIndex =
                                    this.alphaSelectionList.Items.IndexOf(selectFilter);
                            else
                                this.alphaSelectionList.SelectedIndex = 0;

                            this.AlphaSelectionList_SelectionChangeCommitted(this.alphaSelectionList, null);
                            if (listViewItem.SubItems[1].BackColor == Color.White)
                            {
                                selectFilter = listViewItem.SubItems[1].Text;
                                break;
                            }

                            if (lastSelectedIndex == this.alphaSelectionList.SelectedIndex)
                                break;
                            else if (lastSelectedIndex == -2)
                            {
                                lastSelectedIndex = this.alphaSelectionList.SelectedIndex;
                                newSelectedIndex = this.alphaSelectionList.SelectedIndex + 1;
                            }
                            else
                                ++newSelectedIndex;

                            if (newSelectedIndex >= this.alphaSelectionList.Items.Count)
                                newSelectedIndex = 0;

                            if (newSelectedIndex == lastSelectedIndex)
                                break;

                            listViewItem.SubItems[1].Text = this.alphaSelectionList.Items[newSelectedIndex].ToString();
                        }

                        if (listViewItem.SubItems[1].BackColor != Color.White)
                            listViewItem.SubItems[1].Text = "";
                    }
                }

                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[redoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        redoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[i].beta = listViewItem.SubItems[3].Text;
                        redoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the Clear All menu item clicked event.
        /// </summary>
        private void ClearAll_Click(Object sender, EventArgs e)
        {
            // Blanks the three cells and the channel Tag of every row. The state before is saved
            // as undo and the cleared state as redo.
            ListView listView = null;
            ListViewItem listViewItem = null;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            if (listView.Items.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[i].beta = listViewItem.SubItems[3].Text;
                        undoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }

                // A null Tag is allowed only because the channel text is blanked with it;
                // validation unboxes the Tag only when channel text exists.
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    listViewItem.SubItems[1].Text = "";
                    listViewItem.SubItems[3].Text = "";
                    listViewItem.SubItems[5].Text = "";
                    listViewItem.SubItems[(int)TextIndex.Three].Tag = null;

                    if (listView.Handle == trigListView.Handle)
                    {
                        redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[redoClusters.Length - 1].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        redoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[i].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }
                m_isDaqChannelsValid = true;
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Tag != null)
                    {
                        ValidateListViewItem(ref listViewItem, (string)listView.Tag);
                    }
                    else
                    {
                        ValidateListViewItem(ref listViewItem, this.selectListView.Items[0].SubItems[1].Text);
                    }
                }
            }
        }

        /// <summary>
        /// Handle the Clear Selection menu item clicked event.
        /// </summary>
        private void ClearSelection_Click(Object sender, EventArgs e)
        {
            ListView listView = null;
            ListViewItem listViewItem = null;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            // Does nothing, not even an undo snapshot, when no row is selected.
            if (listView.SelectedItems.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta = listViewItem.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[i].beta = listViewItem.SubItems[3].Text;
                        undoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }

                for (int i = 0; i < listView.SelectedItems.Count; ++i)
                {
                    listViewItem = listView.SelectedItems[i];
                    // j is the row index of the selected item and addresses its redo slot.
                    int j = listView.SelectedIndices[i];
                    listViewItem.SubItems[1].Text = "";
                    listViewItem.SubItems[3].Text = "";
                    listViewItem.SubItems[5].Text = "";
                    listViewItem.SubItems[(int)TextIndex.Three].Tag = null;

                    if (listView.Handle == trigListView.Handle)
                    {
                        redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[redoClusters.Length - 1].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        redoClusters[j].alpha = listViewItem.SubItems[1].Text;
                        redoClusters[j].beta  = listViewItem.SubItems[3].Text;
                        redoClusters[j].gamma = listViewItem.SubItems[5].Text;
                    }
                }
                m_isDaqChannelsValid = true;
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Tag != null)
                    {
                        ValidateListViewItem(ref listViewItem, (string)listView.Tag);
                    }
                    else
                    {
                        ValidateListViewItem(ref listViewItem, this.selectListView.Items[0].SubItems[1].Text);
                    }
                }
            }
        }

        /// <summary>
        /// Handle the Click event of the OK button.
        /// </summary>
        private void OK_Click(Object sender, EventArgs e)
        {
            // Saves the filter text, then copies each daq row into its cluster slot.
            this.selectFilter = this.selectListView.Items[0].SubItems[(int)TextIndex.One].Text;
            for (int i = 0; i < daqListView.Items.Count; ++i)
            {
                this.configClusters[i].alpha = daqListView.Items[i].SubItems[(int)TextIndex.One].Text;
                this.configClusters[i].beta  = daqListView.Items[i].SubItems[(int)TextIndex.Three].Text;
                this.configClusters[i].gamma = daqListView.Items[i].SubItems[(int)TextIndex.Five].Text;
            }
            // Blanks the unused channel slots up to, but not including, the trigger slot, then
            // copies the trigger row into the last slot. With 9 slots and 3 rows, slots 0 to 2 are
            // filled, 3 to 7 blanked and 8 holds the trigger.
            for (int i = daqListView.Items.Count; i < this.configClusters.GetLength(0) - 1; ++i)
            {
                this.configClusters[i].alpha = "";
                this.configClusters[i].beta  = "";
                this.configClusters[i].gamma = "";
            }
            if (trigListView.Items.Count > 0)
            {
                this.configClusters[configClusters.Length - 1].alpha = trigListView.Items[0].SubItems[(int)TextIndex.One].Text;
                this.configClusters[configClusters.Length - 1].beta  = trigListView.Items[0].SubItems[(int)TextIndex.Three].Text;
                this.configClusters[configClusters.Length - 1].gamma = trigListView.Items[0].SubItems[(int)TextIndex.Five].Text;
            }

            // Marks configClusters as the source for any later rebuild. The button's DialogResult
            // of OK is what the caller gets once the form closes.
            m_configClustersUpdated = true;
            Close();
        }

        /// <summary>
        /// Handle the Click event of the Cancel button.
        /// </summary>
        private void Cancel_Click(Object sender, EventArgs e)
        {
            // Only OK writes the rows to configClusters, so they stay as the dialog opened with them.
            // A channel-count change made during this session is reverted to the count at opening.
            if (lastListViewArray != null)
            {
                // numberOfChannelsAtOpening is recorded when the form loads.
                this.owner.ChannelGroup.NumberOfChannels = numberOfChannelsAtOpening;
            }

            this.Close();
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            // Cancelling stops the title-bar help button's default behaviour. Help opens through
            // HelpManager instead, with a page chosen by the owner's TypeTag; any unrecognised tag
            // gets the last page.
            e.Cancel = true;

            string link;
            if (owner.TypeTag == "StripChart")
            {
                link = @"/1-Strip_Chart/Data_Operations/SC_Hardware.htm";
            }
            else if (owner.TypeTag == "Oscilloscope")
            {
                link = @"/2-Oscilloscope/Setup/os_Configuring_DAQ_hardware.htm";
            }
            else if (owner.TypeTag == "FunctionGenerator")
            {
                link = @"/3-Function_Generator/Data_Operations/FG_Hardware.htm";
            }
            else
            {
                link = @"/4-Rate_Generator/Data_Operations/RG_Hardware.htm";
            }

            HelpManager.ShowHelp(this, link);

            base.OnHelpButtonClicked(e);
        }

        /// <summary>
        /// The channel count when the form loaded; Cancel restores it after a count change.
        /// </summary>
        private int numberOfChannelsAtOpening;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Recorded before PopulateListView, which reads the count but does not change it.
            numberOfChannelsAtOpening = this.owner.ChannelGroup.NumberOfChannels;

            PopulateListView();

            this.daqTabControl.SelectedIndex = 0; // show the first page always

            // Cleared after the initial pass so that the first edit is not blocked by a row that
            // failed during loading. The OK button keeps whatever state that pass left.
            foundInvalidChannel = false;

            // In the Standard edition the trigger row cannot be edited. The link text starts empty
            // in both cases; the tab handler fills it.
            if (Instrument.m_edition == Edition.Standard)
            {
                trigListView.Enabled = false;
                proLinkLabel.Text = string.Empty;
            }
            else
            {
                trigListView.Enabled = true;
                proLinkLabel.Text = string.Empty;
            }
        }

        public bool IsDaqChannelsValid()
        {
            // With no rows yet, the form has not loaded, so the rows are built and validated now.
            // Otherwise the flag from the last pass is returned.
            if (daqListView.Items.Count == 0)
                PopulateListView();

            return m_isDaqChannelsValid;
        }

        public bool IsTriggerChannelValid()
        {
            // The test uses the daq list because PopulateListView builds the trigger row in the
            // same call.
            if (daqListView.Items.Count == 0)
                PopulateListView();

            return m_isTriggerChannelValid;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ConfigCluster[] GetConfigClusters()
        {
            // With a maximum of 8 and 3 channels, result slots 0 to 2 are configClusters 0 to 2,
            // and slot 3 is configClusters[8], the trigger. Clone returns a new array with the
            // same elements.
            if (configClusters != null && configClusters.Length > 0 && owner !=null)
            {
                //configClusters array is longer than number of channels from channel group!!
                //Also, Trigger cluster is located after the cluster corresponding to the last group in the list
                //for feeding next logical operations we need to trancate array to standard length 
                //(number of effective items + trigger cluster)
                ConfigCluster[] res = new ConfigCluster[owner.GetNumberOfItems(type) + 1];
                for (int count = 0; count < owner.GetNumberOfItems(type); count++)
                {
                    res[count] = configClusters[count];
                }
                res[owner.GetNumberOfItems(type)] = configClusters[owner.GetMaxItems(type)];
                return (ConfigCluster[])res.Clone();
            }
            // Without an owner, the stored array is returned as it is.
            return configClusters;

        }

        /// <summary>
        /// Takes a string subitem and returns the corresponding
        /// resource type
        /// </summary>
        internal MccDaq.ResourceType GetRangeType(string subItemText)
        {
            // Matching is by substring in a fixed order, so the first marker found wins: a text
            // containing both "Ai" and "Ti" gives AiRange. A text with none of the markers,
            // including empty text, gives None.
            if (subItemText.Contains("Ai"))
            {
                return MccDaq.ResourceType.AiRange;
            }
            else if (subItemText.Contains("Ao"))
            {
                return MccDaq.ResourceType.AoRange;
            }
            else if (subItemText.Contains("Ti"))
            {
                return MccDaq.ResourceType.TiRange;
            }
            else if (subItemText.Contains("Di"))
            {
                return MccDaq.ResourceType.DiRange;
            }
            else if (subItemText.Contains("Do"))
            {
                return MccDaq.ResourceType.DoRange;
            }
            else if (subItemText.Contains("Ci"))
            {
                return MccDaq.ResourceType.CiRange;
            }
            else if (subItemText.Contains("DTRIG") || 
                subItemText.Contains("AUXIN") ||
                subItemText.Contains("DAQ-SYNC"))
            {
                return MccDaq.ResourceType.TrigEdge;
            }
            else
            {
                return MccDaq.ResourceType.None;
            }
        }

        [Browsable(false)]
        public String SelectFilter
        {
            get
            {
                return selectFilter;
            }
            internal set
            {
                // With an owner, only a filter from the offered list is accepted, and it is
                // written to the filter row so that validation and the combos use it; any other
                // value is ignored without error.
                if (owner != null)
                {
                    if (mccDaqFilters.Contains(value))
                    {
                        selectListView.Items[0].SubItems[(int)TextIndex.One].Text = value;
                        selectFilter = value;
                    }
                }
                else
                {
                    selectFilter = value;
                }
            }
        }

        internal DaqFilter DaqFilter
        {
            get
            {
                return daqFilter;
            }
            set
            {
                // Setting the filter only toggles the trigger list's visibility; the offered
                // filters and tab pages stay as built.
                daqFilter = value;
                trigListView.Visible = daqFilter.allowHT;
            }
        }

        internal ConfigCluster[] ConfigClusters
        {
            get
            {
                return configClusters;
            }
            set
            {
                // With an owner, the values are copied into the existing arrays: channel slots up
                // to the shorter length, and the trigger from last to last. The rows are then
                // rebuilt from them. Without an owner, the array reference is simply replaced.
                if (owner != null)
                {
                    for (int i = 0; i < value.Length - 1 && i < configClusters.Length - 1; ++i)
                    {
                        configClusters[i].alpha = value[i].alpha;
                        configClusters[i].beta  = value[i].beta;
                        configClusters[i].gamma = value[i].gamma;
                    }
                    configClusters[configClusters.Length - 1].alpha = value[value.Length - 1].alpha;
                    configClusters[configClusters.Length - 1].beta  = value[value.Length - 1].beta;
                    configClusters[configClusters.Length - 1].gamma = value[value.Length - 1].gamma;
                    m_configClustersUpdated = true;

                    daqListView.Focus(); //needed for proper Column widths
                    PopulateListView();
                        
                    //indent ranges label within
                    if (daqListView.Items.Count > 8)
                    {
                        // Over 8 rows, the range column of both lists loses 16 pixels, for example
                        // 125 to 109 in the daq list. The range combo, whose width is computed
                        // from that column, narrows with it.
                        daqListView.Columns[5].Width -= 16;
                        trigListView.Columns[5].Width -= 16;
                    }
                }
                else
                {
                    configClusters = value;
                }
            }
        }

        /// <summary>
        /// Filled during validation, one entry per row with the trigger last; callers read the
        /// resolved channels from it.
        /// </summary>
        internal MccDaq.ChannelInfo[] ChannelInfos
        {
            get
            {
                return this.channelInfos;
            }
        }

        /// <summary>
        /// These return the dialog's own lists, so changes made by callers affect the dialog's
        /// lookups.
        /// </summary>
        internal List<MccDaq.ResourceInfo> ChannelInfoList
        {
            get 
            {
                return this.channelInfoList;
            }
        }

        internal List<MccDaq.ResourceInfo> DeviceInfoList
        {
            get
            {
                return this.deviceInfoList;
            }
        }

        private void NumberOfChannels_Click(Object sender, EventArgs e)
        {
            ListView listView = null;
            ListViewItem listViewItem = null;

            // Clears the OK lock before the new validation pass.
            foundInvalidChannel = false;

            int oldNumberOfChannels = owner.ChannelGroup.NumberOfChannels;

            if (e != null)
            {
                listView = this.currentListView;
            }
            else
            {
                listView = (ListView)sender;
            }
            if (listView.Items.Count > 0)
            {
                for (int i = 0; i < listView.Items.Count; ++i)
                {
                    listViewItem = listView.Items[i];
                    if (listView.Handle == trigListView.Handle)
                    {
                        undoClusters[undoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[undoClusters.Length - 1].beta  = listViewItem.SubItems[3].Text;
                        undoClusters[undoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                    }
                    else
                    {
                        undoClusters[i].alpha = listViewItem.SubItems[1].Text;
                        undoClusters[i].beta  = listViewItem.SubItems[3].Text;
                        undoClusters[i].gamma = listViewItem.SubItems[5].Text;
                    }
                }
            }

            // The rows are saved from currentListView, which the keyboard path sets before
            // calling. Undo restores the channel count from this array's length, the menu compares
            // that length with the row count, and Cancel reads the array's presence as a count
            // change.
            lastListViewArray = new ListViewItem[this.currentListView.Items.Count];
            this.currentListView.Items.CopyTo(lastListViewArray, 0);

            NumberOfChannelsDlg numberOfChannelsDlg = new NumberOfChannelsDlg(owner);
            // Only an OK from the count dialog changes anything. Setting m_configClustersUpdated
            // to false makes PopulateListView keep the on-screen texts of rows that still exist.
            if (numberOfChannelsDlg.ShowDialog() == DialogResult.OK)
            {
                this.m_configClustersUpdated = false;
                owner.ChannelGroup.NumberOfChannels = numberOfChannelsDlg.NumberOfChannels;
                PopulateListView();
            }

            // The resulting rows become the redo snapshot.
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = listView.Items[i];
                if (listView.Handle == trigListView.Handle)
                {
                    redoClusters[redoClusters.Length - 1].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[redoClusters.Length - 1].beta  = listViewItem.SubItems[3].Text;
                    redoClusters[redoClusters.Length - 1].gamma = listViewItem.SubItems[5].Text;
                }
                else
                {
                    redoClusters[i].alpha = listViewItem.SubItems[1].Text;
                    redoClusters[i].beta  = listViewItem.SubItems[3].Text;
                    redoClusters[i].gamma = listViewItem.SubItems[5].Text;
                }
            }
            m_isDaqChannelsValid = true;
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                listViewItem = daqListView.Items[i];
                ValidateListViewItem(ref listViewItem, listView.Items[0].SubItems[1].Text);
            }
        }

        /// <summary>
        /// Determines the temperature limits of the channel from its sensor
        /// type and thermocouple type, in Celsius, °F, or Kelvin.
        /// </summary>
        private void GetTiChannelRange(MccDaq.ChannelInfo channelInfo,
            string name)
        {
            // Reads the sensor type from the device configuration and picks Celsius limits for it;
            // an unknown type keeps 0 to 100.
            int sensorType = 0;
            int boardType = 0;
            int tcType = 0;
            int infoType = (int)MccDaq.InfoType.BOARDINFO;
            int sensorTypeReadValue = (int)MccDaq.BoardInfo.SENSORTYPE;
            int boardTypeReadValue = (int)MccDaq.BoardInfo.BOARDTYPE;
            int tcTypeReadValue = (int)MccDaq.BoardInfo.TCTYPE;


            // read the board type and sensor type.
            MccDaq.GetConfig(infoType, channelInfo.deviceID,
                channelInfo.channel, boardTypeReadValue, ref boardType);
            MccDaq.GetConfig(infoType, channelInfo.deviceID,
                channelInfo.channel, sensorTypeReadValue, ref sensorType);

            // use the sensor type and tc type to determine the minimum and maximum.
            float min = 0.0f;
            float max = 100.0f;
            switch (sensorType)
            {
                case (int)MccDaq.SensorType.RTD:
                    min = -200.0f;
                    max =  600.0f;
                    break;
                case (int)MccDaq.SensorType.Semiconductor:
                    min = -40.0f;
                    max = 120.0f;
                    break;
                // Thermocouple limits depend on the thermocouple type read from the device; an
                // unlisted type keeps 0 to 100.
                case (int)MccDaq.SensorType.TC:
                    MccDaq.GetConfig(infoType, channelInfo.deviceID,
                        channelInfo.channel, tcTypeReadValue, ref tcType);
                    switch (tcType)
                    {
                        case (int)MccDaq.TCType.J:
                            min = -210.0f;
                            max = 1200.0f;
                            break;
                        case (int)MccDaq.TCType.K:
                            min = -270.0f;
                            max = 1372.0f;
                            break;
                        case (int)MccDaq.TCType.T:
                            min = -270.0f;
                            max =  400.0f;
                            break;
                        case (int)MccDaq.TCType.E:
                            min = -270.0f;
                            max = 1000.0f;
                            break;
                        case (int)MccDaq.TCType.R:
                        case (int)MccDaq.TCType.S:
                            min = -50.0f;
                            max = 1768.0f;
                            break;
                        case (int)MccDaq.TCType.B:
                            min = 0.0f;
                            max = 1820.0f;
                            break;
                        case (int)MccDaq.TCType.NNM:
                            min = -270.0f;
                            max = 1300.0f;
                            break;
                    }
                    // Only the thermocouple branch converts: a range named "°F" or "K" converts
                    // both limits through Utility, and any other name keeps Celsius. The other
                    // sensor types keep Celsius whatever the name.
                    if (name == "°F")
                    {
                        min = Utility.DegCtoF(min);
                        max = Utility.DegCtoF(max);
                    }
                    else if (name == "K")
                    {
                        min = Utility.DegCtoK(min);
                        max = Utility.DegCtoK(max);
                    }
                    break;
                case (int)MccDaq.SensorType.Thermistor:
                    min = -40.0f;
                    max = 150.0f;
                    break;
            }

            channelInfo.lowerLimit = min;
            channelInfo.upperLimit = max;
        }

        /// <summary>
        /// Sets the count range of a CI channel
        /// from its counter type.
        /// </summary>
        private void GetCiChannelRange(MccDaq.ChannelInfo channelInfo)
        {
            int counterType = 0;
            int infoType = (int)MccDaq.InfoType.CTRINFO;
            int readValue = (int)MccDaq.CounterInfo.COUNTERTYPE;

            //get the counter type for this channel
            MccDaq.GetConfig(infoType, channelInfo.deviceID, channelInfo.channel,
                readValue, ref counterType);

            channelInfo.lowerLimit = 0.0f;
            // The 16-bit counter types are limited to 65535, which is 2^16 - 1; every other type
            // gets 4294967295, which is 2^32 - 1. The lower limit is 0 in both cases.
            switch (counterType)
            {
                case (int)MccDaq.CounterType.CTR16:
                case (int)MccDaq.CounterType.CTRDAC:
                case (int)MccDaq.CounterType.CTR16A:
                    channelInfo.upperLimit = 65535.0f;
                    break;
                default:
                    channelInfo.upperLimit = 4294967295.0f; //CTR32, CTR48 and CTR48A and QCTR32 
                    break;
            }
        }

        /// <summary>
        /// Sets the count range of a CO channel.
        /// COs are only 16 bits in this driver.
        /// </summary>
        private void GetCoChannelRange(MccDaq.ChannelInfo channelInfo)
        {
            channelInfo.lowerLimit = 0.0f;
            channelInfo.upperLimit = 65535.0f;
        }

        /// <summary>
        /// Drive user to the TracerDAQ Pro comparison page on click
        /// </summary>
        private void proLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ULPropsInfo.GoToTracerDAQProURL();
        }

        /*
         * Toggle HW Trigger tab warning message*
         */
        private void DaqTabIndexChanged(object sender, EventArgs e)
        {
            // Only the Standard edition shows a notice, and only while a page other than the first
            // is selected; other editions leave the label empty.
            if (Instrument.m_edition == Edition.Standard)
            {
                if (this.daqTabControl.SelectedIndex == 0)
                {
                    proLinkLabel.Text = string.Empty;
                }
                else
                {
                    proLinkLabel.Text = "Available in TracerDAQ Pro";
                }
            }
        }


	}
}
