/*
 * Strip chart event handlers and nested helper types. Mouse hotspot handlers toggle memo display
 * or leave the menu page. The display panel's resize handler rescales and repositions whichever
 * in-place editors are visible, and a timer counts down the custom trigger display value. The
 * resize handler holds refreshMutex while it moves controls. The Daq mutex helpers wrap
 * daqModuleMutex, so each acquire must be paired with ReleaseDaqMutex on the same thread.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class StripChart : Graph, IOwner
    {
        /// <summary>
        /// Only an event with no wheel movement (Delta 0) toggles memo display. It then marks the
        /// configuration changed and redraws at once; wheel movement over the hotspot is ignored.
        /// </summary>
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected void ProcessAnnotationDisplayChange(MouseEventArgs e)
        {

            if (e.Delta == 0)
            {
                this.displayMemos = !this.displayMemos;
                this.configChanged = true;

                this.FastRefreshGraphics();
            }
        }

        protected override void ProcessMenuExitChange(MouseEventArgs e)
        {
            // With no wheel movement, the menu page closes. If acquisition is running with
            // disablePlaybackOnExit set, that flag is cleared and playback mode is turned off
            // before a generic property change is raised.
            if (e.Delta == 0)
            {
                this.menuPage = MenuPage.None;
                if ((this.status == RentaZa.TracerDAQ.Instruments.Status.Running) && this.disablePlaybackOnExit)
                {
                    this.disablePlaybackOnExit = false;
                    this.playbackMode = false;
                }
                this.OnPropertyChanged(ChangeNature.Generic);
            }
            // Focus returns to the display panel even for wheel events.
            this.displayPanel.Focus();
        }

        private void laneScaleEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter ends scale editing by moving focus from the edit box to the display panel.
            if (e.KeyChar == '\r')
            {
                this.displayPanel.Focus();
            }
        }

        private void displayPanel_SizeChanged(object sender, EventArgs e)
        {
            // Layout is skipped while the chart is narrower or shorter than 16 pixels.
            if ((this.Width >= 0x10) && (this.Height >= 0x10))
            {

                // refreshMutex is held for the whole repositioning block so that the editors are
                // not moved while another holder of the same mutex is working.
                this.refreshMutex.WaitOne();
                if (this.channelNameEdit.Visible)
                {
                    // Each editor's point size is 1.5 font units of m_DxMFont converted through
                    // FixDeltaY, plus 0.5.
                    this.channelNameEdit.Font = new Font("Lucida Console", this.FixDeltaY((1.5f * this.m_DxMFont)) + 0.5f, FontStyle.Bold, GraphicsUnit.Point, 0);

                    this.channelNameEdit.Width = this.FixDeltaX((11.5f * this.m_DxMFont));
                    this.channelNameEdit.Location = new System.Drawing.Point(this.FixTransX(alphaFactor - (18.75f * this.m_DxMFont)), this.FixTransY(0.25f));
                }
                if (this.memoLabelEdit.Visible)
                {
                    this.memoLabelEdit.Font = new Font("Lucida Console", this.FixDeltaY((1.5f * this.m_DxMFont)) + 0.5f, FontStyle.Bold, GraphicsUnit.Point, 0);
                    this.memoLabelEdit.Width = this.FixDeltaX(1.8f);
                    this.memoLabelEdit.Location = new System.Drawing.Point(this.FixTransX(-0.9f), this.FixTransY(0.7f));
                }
                if (this.memoCommentEdit.Visible)
                {
                    this.memoCommentEdit.Font = new Font("Lucida Console", this.FixDeltaY((1.5f * this.m_DxMFont)) + 0.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
                    this.memoCommentEdit.Width = this.FixDeltaX(1.8f);
                    this.memoCommentEdit.Height = this.FixDeltaY(1f);
                    this.memoCommentEdit.Location = new System.Drawing.Point(this.FixTransX(-0.9f), this.FixTransY(0.3f));
                }
                if (this.memoListView.Visible)
                {
                    this.memoListView.Font = new Font("Lucida Console", this.FixDeltaY((1.5f * this.m_DxMFont)) + 0.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
                    this.memoListView.Width = this.FixDeltaX(1.8f);
                    this.memoListView.Height = this.FixDeltaY(1.4f);
                    // Column widths scale with m_DxMFont, and the last column is 1.4 times the
                    // list's own width, which makes it wider than the list.
                    this.memoListView.Columns[0].Width = this.FixDeltaX((3f * this.m_DxMFont));
                    this.memoListView.Columns[1].Width = this.FixDeltaX((13f * this.m_DxMFont));
                    this.memoListView.Columns[2].Width = this.FixDeltaX((35f * this.m_DxMFont));
                    this.memoListView.Columns[3].Width = (int) (1.4 * this.memoListView.Width);
                    this.memoListView.Location = new System.Drawing.Point(this.FixTransX(-0.9f), this.FixTransY(0.7f));
                }
                if (this.laneScaleEdit.Visible)
                {
                    this.laneScaleEdit.BackColor = this.BackColor;
                    this.laneScaleEdit.ForeColor = this.ForeColor;
                    // The lane scale editor takes the chart's colors and is sized with the Trans*
                    // conversions and m_DxSFont/m_DySFont, not the Fix* conversions used for the
                    // editors above.
                    this.laneScaleEdit.Font = new Font("Lucida Console", this.TransDeltaY((1.5f * this.m_DxSFont)) + 0.5f, FontStyle.Bold, GraphicsUnit.Point, 0);
                    this.laneScaleEdit.Width = this.TransDeltaX((7f * this.m_DxSFont));
                    this.laneScaleEdit.Height = this.TransDeltaY((float) (1.5 * this.m_DySFont));
                    // Selections from Lane0Upper up to, but not including, Lane0Upper plus the lane count
                    // address lane index (selection - Lane0Upper), so Lane0Upper + 2 places the editor at
                    // lane 2's upper position.
                    if (((this.laneSelectionScale >= Selection.Lane0Upper)) && ((this.laneSelectionScale < (Selection.Lane0Upper + this.laneGroup.numberOfLanesClone))))
                    {
                        this.laneScaleEdit.Location = new Point(0, this.TransformedY(this.laneGroup.lane[(int) (this.laneSelectionScale - Selection.Lane0Upper)].upperPositionClone));
                    }
                    else
                    {
                        // Any other selection is indexed from Lane0Lower, and the editor sits at that
                        // lane's lower position offset by one m_DySFont.
                        this.laneScaleEdit.Location = new Point(0, this.TransformedY(this.laneGroup.lane[(int) (this.laneSelectionScale - Selection.Lane0Lower)].lowerPositionClone + this.m_DySFont));
                    }
                }
                // Release must come from the thread that waited, as Mutex requires.
                this.refreshMutex.ReleaseMutex();
            }
        }

        private void customTriggerTimer_Tick(object sender, EventArgs e)
        {
            // customTriggerDisplayObject holds the remaining seconds, and each tick subtracts the
            // interval in seconds. For example, 2.0 with a 500 ms interval becomes 1.5, then 1.0,
            // and the timer stops once the value reaches zero or below. The final stored value may
            // be negative.
            double secondsLeft = Convert.ToDouble(this.customTriggerDisplayObject) - this.customTriggerTimer.Interval / 1000.0;
            if (secondsLeft <= 0.0)
            {
                this.customTriggerTimer.Stop();
            }
            this.customTriggerDisplayObject = secondsLeft;
        }

        private void MemoView_KeyUp(object sender, KeyEventArgs e)
        {
            // Only a Shift key release is forwarded; other key-ups in the memo view are ignored.
            if (e.KeyValue == Convert.ToInt32(Keys.ShiftKey))
            {
                this.ProcessShiftKeyUp();
            }
        }

        /// <summary>
        /// Blocks until daqModuleMutex is owned.
        /// </summary>
        private bool AcquireDaqMutex()
        {
      new StackTrace();

      return this.daqModuleMutex.WaitOne();
        }

        /// <summary>
        /// Returns false if timeout milliseconds pass without gaining ownership; exitContext is
        /// passed straight to WaitHandle.WaitOne.
        /// </summary>
        private bool AcquireDaqMutex(int timeout, bool exitContext)
        {
      new StackTrace();
      return this.daqModuleMutex.WaitOne(timeout, exitContext);
        }

        /// <summary>
        /// ReleaseMutex throws ApplicationException if the calling thread does not own the mutex.
        /// </summary>
        private void ReleaseDaqMutex()
        {
      new StackTrace();
      this.daqModuleMutex.ReleaseMutex();
        }

        internal class MenuRectangles
        {
            internal Rectangle Menu;
            internal Rectangle Exit;
            internal Rectangle Channels;
            internal Rectangle Markers;
            internal Rectangle Display;
            internal Rectangle ChannelNumberUpArrow;
            internal Rectangle ChannelNumberDownArrow;
            internal Rectangle ChannelName;
            internal Rectangle ChannelColor;
            internal Rectangle PlotStyleUpArrow;
            internal Rectangle PlotStyleDownArrow;
            internal Rectangle ChannelVisibleUpArrow;
            internal Rectangle ChannelVisibleDownArrow;
            internal Rectangle DestinationLaneUpArrow;
            internal Rectangle DestinationLaneDownArrow;
            internal Rectangle MarkerNumberUpArrow;
            internal Rectangle MarkerNumberDownArrow;
            internal Rectangle MarkerEnabledUpArrow;
            internal Rectangle MarkerEnabledDownArrow;
            internal Rectangle MarkerColor;
            internal Rectangle MarkerOrientationUpArrow;
            internal Rectangle MarkerOrientationDownArrow;
            internal Rectangle ContrastUpArrow;
            internal Rectangle ContrastDownArrow;
            internal Rectangle ColorSchemeUpArrow;
            internal Rectangle ColorSchemeDownArrow;
            internal Rectangle ForeColor;
            internal Rectangle BackColor;
            internal Rectangle SelectionTimeUpArrow;
            internal Rectangle SelectionTimeDownArrow;
            internal Rectangle UserLanesUpArrow;
            internal Rectangle UserLanesDownArrow;
        }

        internal class AnnotationRectangles
        {
            internal Rectangle Goto;
            internal Rectangle Ok;
            internal Rectangle Apply;
            internal Rectangle Review;
            internal Rectangle Edit;
            internal Rectangle Remove;
            internal Rectangle Display;
            
        }

        internal class DisplayRectangles
        {
            internal Rectangle DaqRun;
            internal Rectangle DaqPause;
            internal Rectangle DaqStop;
            internal Rectangle PlaybackMode;
            internal Rectangle PropertySet;
            internal Rectangle PlayerRun;
            internal Rectangle PlayerPause;
            internal Rectangle PlayerStop;
            internal Rectangle PlayerRateIncrement;
            internal Rectangle PlayerRateDecrement;
            internal Rectangle PlayerScroll;
            internal Rectangle HistoryEdit;
            internal Rectangle HistorySave;
        }

        private delegate void ProcessAnnotationHotspotDelegate(MouseEventArgs e);
        /// <summary>
        /// Groups the timebase scale, Y range and range style, player cursor count, selected lane
        /// and visible channel indices. channelsVisibleList is a reference, so copying the struct
        /// shares the same list.
        /// </summary>
        internal struct ZoomInfo
        {

            public TimebaseScale TimeScale;
            public float YScaleMin;
            public float YScaleMax;
            public RangeStyle YRangeStyle;
            public int PlayerCursorCount;
            public int SelectedLaneIndex;
            public System.Collections.Generic.List<int> channelsVisibleList;
        }
    }
}
