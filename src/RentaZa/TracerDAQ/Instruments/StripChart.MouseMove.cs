/*
 * Handles pointer movement over the strip chart's display panel in two stages. Unless sender is
 * null, it first hit-tests the point against the menu, memo, transport, lane, marker, timebase and
 * player rectangles. It records in three flags whether the spot is actionable and whether it
 * counts as an up or a down arrow. It also stores the matching handler in one of three delegate
 * fields, which this method never calls. Those flags, the wheel delta and the grip-and-move state
 * then choose the cursor. If no double click is under way and the left button is held, it then
 * drives dragging: player scrolling, marker moves, the zoom lasso over a selected lane, or
 * grip-and-move.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;

    public partial class StripChart : Graph, IOwner
    {
        /// <summary>
        /// Earlier checks take priority. Most later display checks run only while
        /// mouseOnActiveHotspot is still false, and each page's else-if chain stops at the first
        /// rectangle that contains the point. The wheel delta sets the direction of arrow hotspots.
        /// With Delta 0, an up-arrow region reads as up (Delta &gt;= 0) and a down-arrow region
        /// reads as down (Delta &gt; 0 is false). Any positive delta makes both regions read as up,
        /// and any negative delta makes both read as down.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseMove(object sender, MouseEventArgs e)
        {
            // Nothing is hit-tested or dragged until the graphics are ready, and a set globalStop
            // suppresses all handling. In both cases the cursor, flags and delegates keep whatever
            // they held before.
            if (this.graphicsReady == false || globalStop == true) { return; }

            // The pointer pixel is converted once here. These values are used only by the zoom
            // lasso and grip-and-move steps at the end; every hit test compares raw e.X and e.Y
            // against pixel rectangles.
            float xPosition = PositionX(e.X);
            float yPosition = PositionY(e.Y);

            // A null sender skips hit-testing and the cursor update entirely. The flags and
            // delegates then keep their values from the previous call, and control goes straight
            // to the drag handling at the end.
            if (sender != null)
            {
                // The flags are cleared on every move so a hotspot under an earlier position does
                // not stay lit. Each branch below sets only what applies at the new point.
                this.mouseOnActiveHotspot = false;
                this.mouseOnUpArrowHotspot = false;
                this.mouseOnDownArrowHotspot = false;

                // All three handler slots fall back to ProcessHotspotDefault before testing. At
                // most one of them is then pointed at a specific handler, so a handler chosen for
                // a previous position cannot survive a move away from it.
                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessHotspotDefault);
                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessHotspotDefault);
                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessHotspotDefault);

                // With hotspots disabled, the flags stay false and the delegates stay at the
                // default. The cursor logic below then sets Arrow, unless a grip-and-move stage is
                // pending.
                if (this.hotspotEnabled == true)
                {
                    // The menu branch is taken only while a page is open and the pointer is inside
                    // the menu area. In every other case the display branch runs, which is why
                    // several display checks still test menuPage.
                    if (menuPage != MenuPage.None && menuRectangles.Menu.Contains(e.X, e.Y))
                    {
                        // The page tabs are not offered on the memo pages; those pages have their
                        // own Exit hotspot handled further down.
                        if (menuPage != MenuPage.MemosEdit && menuPage != MenuPage.MemosView)
                        {
                            if (menuRectangles.Channels.Contains(e.X, e.Y))
                            {
                                // A tab for the page already shown is not actionable. Hovering it
                                // leaves the default handler in place and the cursor as Arrow.
                                if (menuPage != MenuPage.Channels)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    // The handler goes into the menu delegate; the display and
                                    // annotation delegates stay at the default.
                                    processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuChannelsChange);
                                }
                            }

                            else if (menuRectangles.Markers.Contains(e.X, e.Y))
                            {
                                if (menuPage != MenuPage.Markers)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuMarkersChange);
                                }
                            }

                            else if (menuRectangles.Display.Contains(e.X, e.Y))
                            {
                                if (menuPage != MenuPage.Display)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuDisplayChange);
                                }
                            }

                            else if (menuRectangles.Exit.Contains(e.X, e.Y))
                            {
                                // Exit has no page condition and is actionable from every non-memo
                                // page.
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuExitChange);
                            }
                        }

                        // The page blocks are separate if statements, but only the block matching
                        // menuPage does anything. An arrow region sets its direction flag even
                        // when the value is already at its limit, so the cursor can show a pan
                        // shape instead of a hand.
                        if (menuPage == MenuPage.Channels)
                        {
                            if (menuRectangles.ChannelNumberUpArrow.Contains(e.X, e.Y))
                            {
                                // Worked case: with numberOfChannelsClone 4 and channelItem 3,
                                // moving up is not possible, so only mouseOnUpArrowHotspot is set.
                                // With a nonzero delta the cursor becomes PanSouth rather than
                                // NoMoveVert; with Delta 0 it is Arrow.
                                if (e.Delta >= 0)
                                {
                                    if (channelItem < channelGroup.numberOfChannelsClone - 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    // The down direction is actionable only above channel 0. At
                                    // channelItem 0 only the down flag is set.
                                    if (channelItem > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                // The handler is chosen by region, not direction, so this same
                                // handler is stored whether the wheel reads up or down here.
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelUpArrowChange);
                            }

                            else if (menuRectangles.ChannelNumberDownArrow.Contains(e.X, e.Y))
                            {
                                // The down-arrow region uses a strict test, so a zero delta falls
                                // to the down case, mirroring the up arrow's >= test.
                                if (e.Delta > 0)
                                {
                                    if (channelItem < channelGroup.numberOfChannelsClone - 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (channelItem > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelDownArrowChange);
                            }

                            else if (menuRectangles.ChannelName.Contains(e.X, e.Y))
                            {
                                // The name and colour fields have no limits and are always
                                // actionable while the channels page is shown.
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelNameChange);
                            }

                            else if (menuRectangles.ChannelColor.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelColorChange);
                            }

                            else if (menuRectangles.PlotStyleUpArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta >= 0)
                                {
                                    // Plot styles are compared as ordered enum values, from Solid
                                    // at the bottom to Dots at the top.
                                    if (channelGroup.channel[channelItem].plotStyle < PlotStyle.Dots) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    // At Solid only the down flag is set, so with a negative delta
                                    // the cursor shows PanNorth instead of NoMoveVert.
                                    if (channelGroup.channel[channelItem].plotStyle > PlotStyle.Solid) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessPlotStyleUpArrowChange);
                            }

                            else if (menuRectangles.PlotStyleDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (channelGroup.channel[channelItem].plotStyle < PlotStyle.Dots) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (channelGroup.channel[channelItem].plotStyle > PlotStyle.Solid) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessPlotStyleDownArrowChange);
                            }

                            else if (menuRectangles.ChannelVisibleUpArrow.Contains(e.X, e.Y))
                            {
                                // Visibility acts as a two-state value: up is actionable only
                                // while the channel is hidden, and down only while it is visible.
                                if (e.Delta >= 0)
                                {
                                    if (channelGroup.channel[channelItem].visible == false) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (channelGroup.channel[channelItem].visible == true) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelVisibleUpArrowChange);
                            }

                            else if (menuRectangles.ChannelVisibleDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (channelGroup.channel[channelItem].visible == false) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (channelGroup.channel[channelItem].visible == true) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelVisibleDownArrowChange);
                            }

                            else if (menuRectangles.DestinationLaneUpArrow.Contains(e.X, e.Y))
                            {
                                // The destination enum is cast to int and compared with the lane
                                // count. For example, with 3 lanes a destination of 2 is the top,
                                // so the up direction becomes inactive.
                                if (e.Delta >= 0)
                                {
                                    if ((int)channelGroup.channel[channelItem].destination < laneGroup.numberOfLanesClone - 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    // destination > 0 compares the enum with zero directly, making
                                    // the first lane the lower limit.
                                    if (channelGroup.channel[channelItem].destination > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelDestintaionUpArrowChange);
                            }

                            else if (menuRectangles.DestinationLaneDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if ((int)channelGroup.channel[channelItem].destination < laneGroup.numberOfLanesClone - 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (channelGroup.channel[channelItem].destination > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelDestintaionDownArrowChange);
                            }
                        }

                        if (menuPage == MenuPage.Markers)
                        {
                            if (menuRectangles.MarkerNumberUpArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta >= 0)
                                {
                                    // markerItem + 1 < maxMarkers keeps the index within 0 to
                                    // maxMarkers - 1. For example, with maxMarkers 4 and
                                    // markerItem 3, the up direction is inactive.
                                    if (markerItem + 1 < maxMarkers) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (markerItem > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerUpArrowChange);
                            }

                            else if (menuRectangles.MarkerNumberDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (markerItem + 1 < maxMarkers) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (markerItem > 0) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerDownArrowChange);
                            }

                            else if (menuRectangles.MarkerEnabledUpArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta >= 0)
                                {
                                    // Enabled behaves like channel visibility: up is actionable
                                    // only while the marker is disabled, and down only while it is
                                    // enabled.
                                    if (markerGroup.marker[markerItem].enabled == false) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (markerGroup.marker[markerItem].enabled == true) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerEnabledUpArrowChange);
                            }

                            else if (menuRectangles.MarkerEnabledDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (markerGroup.marker[markerItem].enabled == false) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (markerGroup.marker[markerItem].enabled == true) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerEnabledDownArrowChange);
                            }

                            else if (menuRectangles.MarkerColor.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerColorChange);
                            }

                            else if (menuRectangles.MarkerOrientationUpArrow.Contains(e.X, e.Y))
                            {
                                // Orientation changes are offered only when there is a single lane
                                // or some lane selection exists. Otherwise neither direction flag
                                // nor the active flag is set, yet the handler is still stored
                                // below, and the cursor stays Arrow.
                                if (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None)
                                {
                                    if (e.Delta >= 0)
                                    {
                                        // Orientation is compared as an ordered enum value, from
                                        // Vertical up to Horizontal.
                                        if (markerGroup.marker[markerItem].orientation < Orientation.Horizontal) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnUpArrowHotspot = true;
                                    }
                                    else
                                    {
                                        // At Vertical the down direction is inactive; at
                                        // Horizontal the up direction is inactive.
                                        if (markerGroup.marker[markerItem].orientation > Orientation.Vertical) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnDownArrowHotspot = true;
                                    }
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerOrientationUpArrowChange);
                            }

                            else if (menuRectangles.MarkerOrientationDownArrow.Contains(e.X, e.Y))
                            {
                                if (laneGroup.numberOfLanesClone == 1 || laneSelectionClone != Selection.None)
                                {
                                    if (e.Delta > 0)
                                    {
                                        if (markerGroup.marker[markerItem].orientation < Orientation.Horizontal) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnUpArrowHotspot = true;
                                    }
                                    else
                                    {
                                        if (markerGroup.marker[markerItem].orientation > Orientation.Vertical) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnDownArrowHotspot = true;
                                    }
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerOrientationDownArrowChange);
                            }
                        }

                        if (menuPage == MenuPage.Display)
                        {
                            // Contrast is bounded to 0.0 through 1.0 here. At 1.0 the up direction
                            // is inactive, and at 0.0 the down direction is.
                            if (menuRectangles.ContrastUpArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta >= 0)
                                {
                                    if (contrastFactor < 1.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (contrastFactor > 0.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessContrastUpArrowChange);
                            }

                            else if (menuRectangles.ContrastDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (contrastFactor < 1.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (contrastFactor > 0.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessContrastDownArrowChange);
                            }

                            else if (menuRectangles.ColorSchemeUpArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta >= 0)
                                {
                                    // Colour schemes are compared as ordered enum values, from
                                    // Lcd1 up to Midnight.
                                    if (this.ColorScheme < Instruments.ColorScheme.Midnight) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (this.ColorScheme > Instruments.ColorScheme.Lcd1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessColorSchemeUpArrowChange);
                            }

                            else if (menuRectangles.ColorSchemeDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (this.ColorScheme < Instruments.ColorScheme.Midnight) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (this.ColorScheme > Instruments.ColorScheme.Lcd1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessColorSchemeDownArrowChange);
                            }

                            else if (menuRectangles.ForeColor.Contains(e.X, e.Y))
                            {
                                // The foreground and background colour fields are always
                                // actionable on the display page.
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessForeColorChange);
                            }

                            else if (menuRectangles.BackColor.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessBackColorChange);
                            }

                            else if (menuRectangles.SelectionTimeUpArrow.Contains(e.X, e.Y))
                            {
                                // The selection time range checked here is 0 to 100. For example,
                                // at exactly 100.0 the up direction is inactive.
                                if (e.Delta >= 0)
                                {
                                    if (selectionTime < 100.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (selectionTime > 0.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessSelectionTimeUpArrowChange);
                            }

                            else if (menuRectangles.SelectionTimeDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (selectionTime < 100.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (selectionTime > 0.0f) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessSelectionTimeDownArrowChange);
                            }

                            else if (menuRectangles.UserLanesUpArrow.Contains(e.X, e.Y))
                            {
                                // The lane count here is read from numberOfLanes rather than
                                // numberOfLanesClone, and it stays between 1 and maxLanes. With
                                // one lane, the down direction is inactive.
                                if (e.Delta >= 0)
                                {
                                    if (laneGroup.numberOfLanes < maxLanes) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (laneGroup.numberOfLanes > 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessUserLaneUpArrowChange);
                            }

                            else if (menuRectangles.UserLanesDownArrow.Contains(e.X, e.Y))
                            {
                                if (e.Delta > 0)
                                {
                                    if (laneGroup.numberOfLanes < maxLanes) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if (laneGroup.numberOfLanes > 1) { this.mouseOnActiveHotspot = true; }
                                    this.mouseOnDownArrowHotspot = true;
                                }

                                processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessUserLaneDownArrowChange);
                            }
                        }

                        // The memo pages write to processAnnotationHotspotDelegate instead of the
                        // menu delegate. This includes the shared Exit rectangle, which maps to
                        // ProcessMenuExitChange.
                        if (menuPage == MenuPage.MemosEdit)
                        {
                            // Goto needs at least one memo. Apply and Ok need non-empty text in
                            // memoLabelEdit, so an empty label leaves both inactive. Review and
                            // Exit have no condition.
                            if (annotationRectangles.Goto.Contains(e.X, e.Y) && memoList.Count > 0)
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationGotoChange);
                            }

                            else if (annotationRectangles.Apply.Contains(e.X, e.Y) && memoLabelEdit.Text != string.Empty)
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationApplyChange);
                            }

                            else if (annotationRectangles.Review.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationReviewChange);
                            }

                            else if (annotationRectangles.Ok.Contains(e.X, e.Y) && memoLabelEdit.Text != string.Empty)
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationOkChange);
                            }

                            else if (menuRectangles.Exit.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessMenuExitChange);
                            }
                        }

                        // In the view page, Goto also needs a selected memo (memoSelectedIndex >=
                        // 0). Display, Edit, Remove and Exit are offered unconditionally.
                        if (menuPage == MenuPage.MemosView)
                        {
                            if (annotationRectangles.Display.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationDisplayChange);
                            }

                            else if (annotationRectangles.Goto.Contains(e.X, e.Y) && memoList.Count > 0 && memoSelectedIndex >= 0)
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationGotoChange);
                            }

                            else if (annotationRectangles.Edit.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationEditChange);
                            }

                            else if (annotationRectangles.Remove.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessAnnotationRemoveChange);
                            }

                            else if (menuRectangles.Exit.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processAnnotationHotspotDelegate = new ProcessAnnotationHotspotDelegate(ProcessMenuExitChange);
                            }
                        }
                    }

                    else
                    {
                        // Run is offered only for the internal source, and the Pause and Stop
                        // buttons are ignored for the history source.
                        if (dataSourceClone == DataSource.Internal && displayRectangles.DaqRun.Contains(e.X, e.Y))
                        {
                            // Run is allowed when acquisition is paused, or when it is stopped
                            // with playback neither started nor paused. For example, stopped
                            // acquisition while playback is Started fails both clauses, so Run
                            // stays inactive.
                            if ((activeStatus == ActiveStatus.Stopped && playbackStatus != ActiveStatus.Started && playbackStatus != ActiveStatus.Paused) ||
                                activeStatus == ActiveStatus.Paused)
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessDaqRunChange);
                            }
                        }

                        else if (dataSourceClone != DataSource.History && displayRectangles.DaqPause.Contains(e.X, e.Y))
                        {
                            // Pause is actionable only while acquisition is running, meaning it is
                            // not stopped, paused or waiting for restart.
                            if (activeStatus != ActiveStatus.Stopped &&
                                activeStatus != ActiveStatus.Paused &&
                                activeStatus != ActiveStatus.WaitingForRestart)
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessDaqPauseChange);
                            }
                        }

                        else if (dataSourceClone != DataSource.History && displayRectangles.DaqStop.Contains(e.X, e.Y))
                        {
                            // Stop is actionable in every state except Stopped, including Paused
                            // and WaitingForRestart.
                            if (activeStatus != ActiveStatus.Stopped)
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessDaqStopChange);
                            }
                        }

                        else if (displayRectangles.PlaybackMode.Contains(e.X, e.Y))
                        {
                            // The playback mode button is inactive for any data source other than
                            // Internal.
                            if (dataSourceClone == DataSource.Internal)
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlaybackModeChange);
                            }
                        }

                        else if (displayRectangles.PropertySet.Contains(e.X, e.Y) && menuPage != MenuPage.MemosEdit && menuPage != MenuPage.MemosView)
                        {
                            // The property set button is not offered on the memo pages, even when
                            // the pointer is outside the menu area there.
                            this.mouseOnActiveHotspot = true;
                            processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPropertySetChange);
                        }

                        else if (timebase.autoHotspotRect.Contains(e.X, e.Y))
                        {
                            // The timebase auto button is actionable whenever the pointer is over
                            // it and no earlier check matched.
                            this.mouseOnActiveHotspot = true;
                            processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseAutoChange);
                        }

                        else
                        {
                            // Lanes are tested in index order, and the first matching lane wins.
                            // Each test needs menuPage None, because this branch also runs while a
                            // menu is open and the pointer is outside it.
                            for (int lane = 0; lane < laneGroup.numberOfLanesClone; lane++)
                            {
                                if (laneGroup.lane[lane].autoHotspotRect.Contains(e.X, e.Y) && menuPage == MenuPage.None)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    // Lane.CurrentLane is assigned through the type rather than an
                                    // instance, and it changes only on a hit, so it keeps its old
                                    // value otherwise.
                                    Lane.CurrentLane = lane;
                                    processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessLaneScaleStyleChange);
                                    break;
                                }

                                else if (laneGroup.lane[lane].laneRect.Contains(e.X, e.Y) && menuPage == MenuPage.None)
                                {
                                    // Hitting a lane's body sets the current lane and handler but
                                    // not mouseOnActiveHotspot. The cursor therefore stays Arrow,
                                    // and the marker, scale, timebase and player checks below
                                    // still run and can replace this handler.
                                    Lane.CurrentLane = lane;
                                    processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessLaneSelectionChange);
                                    break;
                                }
                            }

                            // Markers are checked only if no lane auto hotspot matched. The first
                            // enabled marker whose rectangle contains the point is chosen and
                            // recorded in Marker.CurrentMarker; disabled markers are never hit.
                            if (this.mouseOnActiveHotspot == false)
                            {
                                for (int marker = 0; marker < maxMarkers; marker++)
                                {
                                    if (markerGroup.marker[marker].enabled == true && markerGroup.marker[marker].Rectangle.Contains(e.X, e.Y))
                                    {
                                        Marker.CurrentMarker = marker;
                                        this.mouseOnActiveHotspot = true;
                                        processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessMarkerSelect);
                                        break;
                                    }
                                }
                            }
                        }

                        if (this.mouseOnActiveHotspot == false)
                        {
                            // The upper scale hotspot responds only for a lane whose range style
                            // is Auto, and again only with no menu page open.
                            for (int lane = 0; lane < laneGroup.numberOfLanesClone; lane++)
                            {
                                if (laneGroup.lane[lane].upperScaleHotspotRect.Contains(e.X, e.Y) &&
                                    laneGroup.lane[lane].Range.RangeStyle == RangeStyle.Auto &&
                                    menuPage == MenuPage.None)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    Lane.CurrentLane = lane;
                                    processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessLaneUpperScaleChange);
                                    break;
                                }
                            }
                        }

                        if (this.mouseOnActiveHotspot == false)
                        {
                            for (int lane = 0; lane < laneGroup.numberOfLanesClone; lane++)
                            {
                                // The lower scale loop repeats the upper scale rules; an upper hit
                                // keeps it from running.
                                if (laneGroup.lane[lane].lowerScaleHotspotRect.Contains(e.X, e.Y) &&
                                    laneGroup.lane[lane].Range.RangeStyle == RangeStyle.Auto &&
                                    menuPage == MenuPage.None)
                                {
                                    this.mouseOnActiveHotspot = true;
                                    Lane.CurrentLane = lane;
                                    processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessLaneLowerScaleChange);
                                    break;
                                }
                            }
                        }

                        // The timebase text is always actionable. The arrows are tested only when
                        // the scale is not ToAutoScale, so in auto mode they do nothing.
                        if (this.mouseOnActiveHotspot == false)
                        {
                            if (timebase.textHotspotRect.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseShowRateChange);
                            }
                            else if (timebase.scale != TimebaseScale.ToAutoScale)
                            {
                                // Unlike the menu arrows, the timebase picks its handler by
                                // direction. An up reading stores ProcessTimebaseUpArrowChange
                                // from either region, and a down reading stores
                                // ProcessTimebaseDownArrowChange.
                                if (timebase.upArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta >= 0)
                                    {
                                        // The timebase runs from To1µsPerDiv up to To100dPerDiv,
                                        // compared as ordered enum values.
                                        if (timebase.scale < TimebaseScale.To100dPerDiv) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnUpArrowHotspot = true;
                                        processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseUpArrowChange);
                                    }
                                    else
                                    {
                                        if (timebase.scale > TimebaseScale.To1µsPerDiv) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnDownArrowHotspot = true;
                                        processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseDownArrowChange);
                                    }
                                }
                                else if (timebase.downArrayHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta > 0)
                                    {
                                        if (timebase.Scale < TimebaseScale.To100dPerDiv) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnUpArrowHotspot = true;
                                        processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseUpArrowChange);
                                    }
                                    else
                                    {
                                        if (timebase.Scale > TimebaseScale.To1µsPerDiv) { this.mouseOnActiveHotspot = true; }
                                        this.mouseOnDownArrowHotspot = true;
                                        processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseDownArrowChange);
                                    }
                                }
                            }
                        }

                        // Player controls are considered only in playback mode. Run is offered
                        // when playback is paused or stopped, Pause when it is neither, and Stop
                        // whenever it is not stopped.
                        if (this.mouseOnActiveHotspot == false && playbackMode == true)
                        {
                            if ((playbackStatus == ActiveStatus.Paused || playbackStatus == ActiveStatus.Stopped) &&
                                    displayRectangles.PlayerRun.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerRunChange);
                            }
                            else if (playbackStatus != ActiveStatus.Paused &&
                                         playbackStatus != ActiveStatus.Stopped &&
                                         displayRectangles.PlayerPause.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerPauseChange);
                            }
                            else if (playbackStatus != ActiveStatus.Stopped &&
                                         displayRectangles.PlayerStop.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerStopChange);
                            }
                            else if (displayRectangles.PlayerRateDecrement.Contains(e.X, e.Y))
                            {
                                // The rate buttons and the scroll bar check no status or limit
                                // here and are always actionable in playback mode.
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerRateDecrementChange);
                            }
                            else if (displayRectangles.PlayerRateIncrement.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerRateIncrementChange);
                            }
                            else if (displayRectangles.PlayerScroll.Contains(e.X, e.Y))
                            {
                                this.mouseOnActiveHotspot = true;
                                processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPlayerScrollChange);
                            }
                        }

                        // History editing is the last check, reached only when nothing else
                        // matched and the source is History.
                        if (this.mouseOnActiveHotspot == false &&
                                dataSourceClone == DataSource.History &&
                                displayRectangles.HistoryEdit.Contains(e.X, e.Y))
                        {
                            this.mouseOnActiveHotspot = true;
                            processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessHistoryEditChange);
                        }
                    }
                }

                // The cursor is left alone while any grip-and-move stage is pending or running, so
                // the cursor it uses is not overwritten here.
                if (this.readyForGripAndMove == false &&
                        this.startGripAndMove == false &&
                        this.gripAndMoveInProgress == false)
                {
                    // An actionable arrow with a nonzero delta gives NoMoveVert, and any other
                    // actionable spot gives Hand. An arrow at its limit with a nonzero delta gives
                    // PanSouth for up or PanNorth for down, and everything else gives Arrow.
                    if (this.mouseOnActiveHotspot == true)
                    {
                        if (e.Delta != 0 &&
                            (this.mouseOnUpArrowHotspot == true ||
                                 this.mouseOnDownArrowHotspot == true))
                        {
                            displayPanel.Cursor = Cursors.NoMoveVert;
                        }
                        else { displayPanel.Cursor = Cursors.Hand; }
                    }

                    else
                    {
                        // Example: with contrast at 1.0 and a positive delta over either contrast
                        // arrow, only the up flag is set, so the cursor becomes PanSouth.
                        if (e.Delta != 0 && (this.mouseOnUpArrowHotspot == true || this.mouseOnDownArrowHotspot == true))
                        {
                            if (this.mouseOnUpArrowHotspot == true) { displayPanel.Cursor = Cursors.PanSouth; }
                            else { displayPanel.Cursor = Cursors.PanNorth; }
                        }
                        else { displayPanel.Cursor = Cursors.Arrow; }
                    }
                }
                else if (this.startGripAndMove == true)
                {
                    // A requested grip-and-move is marked as in progress on the next move. The
                    // drag code below does the same.
                    this.gripAndMoveInProgress = true;
                }
            }

            // During a double click the drag logic is skipped, although the hotspot state above
            // has already been refreshed.
            if (doubleClickInProgress == true) { return; }

            // Drag handling applies only while the left button is held. The player, marker, lasso
            // and grip checks are independent ifs, so more than one can run, except that the lasso
            // returns early.
            if (e.Button == MouseButtons.Left)
            {
                if (selection == Selection.Player)
                {
                    // Player scrolling follows the pointer on every move while the player is
                    // selected.
                    ProcessPlayerScrollChange(e);
                }

                // Selection values from Marker0 onward map to marker indices. For example, Marker0
                // + 2 gives index 2, which must be below maxMarkers and belong to an enabled
                // marker before the marker is moved.
                if (selection >= Selection.Marker0 && selection < Selection.Marker0 + maxMarkers &&
                        markerGroup.marker[selection - Selection.Marker0].enabled == true)
                {
                    ProcessMarkerPositionChange(e);
                }

                // The zoom lasso needs a selected lane within the current lane count, no Ctrl key
                // held, and a finished grip-and-move.
                if (selection >= Selection.Lane0 && selection < Selection.Lane0 + laneGroup.numberOfLanesClone &&
                        isCtrlKeyPressed == false && gripAndMoveComplete == true)
                {
                    // Positions are clamped to -1..1 so the lasso corners stay inside that range.
                    // For example, an x of 1.3 from a drag past the edge becomes 1.0.
                    xPosition = (float)Math.Min(1.0f, Math.Max(-1.0f, xPosition));
                    yPosition = (float)Math.Min(1.0f, Math.Max(-1.0f, yPosition));

                    // The first drag move pins both lasso corners to one point and turns off the
                    // channel and lane display updates. Later moves only move the stop corner and
                    // mark the zoom as in progress.
                    if (zoomStarted == false)
                    {
                        lassoStartPt.X = lassoStopPt.X = xPosition;
                        lassoStartPt.Y = lassoStopPt.Y = yPosition;
                        zoomStarted = true;

                        updateChannelsDisplay = false;
                        updateLanesDisplay = false;
                    }
                    else
                    {
                        zoomInProgress = true;
                        lassoStopPt.X = xPosition;
                        lassoStopPt.Y = yPosition;
                    }

                    // The fast redraw shows the lasso. The return keeps a lasso drag from also
                    // running grip-and-move.
                    FastRefreshGraphics();
                    return;
                }

                // Grip-and-move shifts the current point into the previous point before storing
                // the new position, so GripAndMove works on the step between two successive moves.
                if (startGripAndMove == true)
                {
                    gripAndMoveInProgress = true;

                    // While gripAndMoveStepTooSmall is set, the previous X is not advanced. Small
                    // horizontal steps are then measured against an older X and add up until they
                    // are large enough; Y always advances.
                    if (this.gripAndMoveStepTooSmall == false)
                    {
                        gripAndMovePreviousPt.X = gripAndMoveCurrentPt.X;
                    }

                    gripAndMovePreviousPt.Y = gripAndMoveCurrentPt.Y;

                    gripAndMoveCurrentPt.X = xPosition;
                    gripAndMoveCurrentPt.Y = yPosition;

                    // GripAndMove runs on every qualifying move with the updated pair of points.
                    GripAndMove();
                }
            }
        }
    }
}
