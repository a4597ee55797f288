/*
 * Decides, on each mouse move over the scope display, which on-screen control lies under the
 * pointer and what a later click or wheel step there would do. It tests the pointer against the
 * menu rectangles when a menu page is open, and otherwise against the display controls in a fixed
 * order where the first match wins. A match sets the mouseOnActiveHotspot, mouseOnUpArrowHotspot
 * and mouseOnDownArrowHotspot flags and stores a handler in processMenuHotspotDelegate or
 * processDisplayHotspotDelegate for other code to invoke. Hovering over per-channel or marker
 * controls also sets Channel.CurrentChannel, Channel.CurrentReference or Marker.CurrentMarker. The
 * cursor shape comes from those flags and the wheel delta. While the left button is held, the
 * pointer position is clamped and sent to the offset, trigger or marker handler that matches the
 * current selection, and the display is redrawn quickly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using System.ServiceProcess;
namespace RentaZa.TracerDAQ.Instruments
{
	// Class TracerDAQ.Oscilloscope  - This is the interface between the software and the GUI.
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public partial class Oscilloscope : Graph, IOwner
	{

		// GUI Display Control Methods -  Directly called from the GUI to control the display.

		
		// Mouse Move - This method detects the position of the mouse. If a scope control is moused over, 
		// its hotspot action is selected and the cursor changes.
		[Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)] 
		protected override void OnDisplayMouseMove(object sender, MouseEventArgs e)
		{
			// Nothing is hit-tested or dragged until the graphics are ready, and nothing runs
			// after a global stop, so the delegates keep whatever they last held.
			if (!graphicsReady || globalStop) return;
			// x and y are in display coordinates, the same space the reference-label test below
			// compares against and the drag code clamps to -1..1, while the rectangle tests use
			// the raw pixel e.X and e.Y.
			float x = PositionX(e.X);
			float y = PositionY(e.Y);
			// With a null sender, hit-testing and cursor changes are skipped and only the drag
			// handling at the end runs.
			if (sender != null)
			{
				// Every flag is cleared and both delegates are reset to the default handler on
				// each move, so a control the pointer has left can never stay armed.
				mouseOnActiveHotspot = false;
				mouseOnUpArrowHotspot = false;
				mouseOnDownArrowHotspot = false;
				processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessHotspotDefault);
				processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessHotspotDefault);
				// With hotspots disabled, the flags stay cleared and the default handlers stay in
				// place, and the cursor is left unchanged.
				if (hotspotEnabled)
				{
					// An open menu page takes the whole test when the pointer is inside the menu
					// area, so display controls under the menu are never armed.
					if (menuPage != MenuPage.None && menuRectangles.Menu.Contains(e.X, e.Y))
					{
						// A page tab is active only when it differs from the page already shown,
						// so clicking the current tab does nothing.
						if (menuRectangles.Math.Contains(e.X, e.Y))
						{
							if (menuPage != MenuPage.Math)
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuMathChange);
							}
						}
						else if (menuRectangles.Channels.Contains(e.X, e.Y))
						{
							if (menuPage != MenuPage.Channels)
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuChannelsChange);
							}
						}
						else if (menuRectangles.Markers.Contains(e.X, e.Y))
						{
							if (menuPage != MenuPage.Markers)
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuMarkersChange);
							}
						}
						else if (menuRectangles.Display.Contains(e.X, e.Y))
						{
							if (menuPage != MenuPage.Display)
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuDisplayChange);
							}
						}
						else if (menuRectangles.Exit.Contains(e.X, e.Y))
						{
							// Exit has no page of its own, so it is armed on any open page.
							mouseOnActiveHotspot = true;
							processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMenuExitChange);
						}

						else if (menuPage == MenuPage.Math)
						{



							// The direction comes from the wheel delta, while the handler comes
							// from the rectangle. On the up-arrow rectangle a delta of zero (a
							// plain move) counts as up. A negative wheel step counts as down.
							if (menuRectangles.MathFunctionUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The arrow is active only when there is room to step; with 3
									// functions and FunctionIndex 2 it is not active, but the up
									// flag is still set for the cursor choice.
									if (mathChannel.FunctionIndex < mathChannel.functionList.Count - 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (mathChannel.FunctionIndex > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMathFunctionUpArrowChange);
							}
							else if (menuRectangles.MathFunctionDownArrow.Contains(e.X, e.Y))
							{
								// On the down-arrow rectangle only a positive delta counts as up,
								// so a plain move with delta zero marks the down direction.
								if (e.Delta > 0)
								{
									if (mathChannel.FunctionIndex < mathChannel.functionList.Count - 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (mathChannel.FunctionIndex > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMathFunctionDownArrowChange);
							}
							else if (menuRectangles.MathColor.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMathColorChange);
							}
							else if (menuRectangles.MathPlotStyleUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// Plot style steps between Solid and Dots, and each end
									// disables the arrow that would move past it.
									if (mathChannel.plotStyle < PlotStyle.Dots) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (mathChannel.plotStyle > PlotStyle.Solid) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMathPlotStyleUpArrowChange);
							}
							else if (menuRectangles.MathPlotStyleDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (mathChannel.plotStyle < PlotStyle.Dots) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (mathChannel.plotStyle > PlotStyle.Solid) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMathPlotStyleDownArrowChange);
							}
						}
						else if (menuPage == MenuPage.Channels)
						{
							if (menuRectangles.ChannelNumberUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The channel number runs from 0 to numberOfChannelsClone - 1;
									// with 4 channels and channelItem 3 the up arrow is inactive.
									if (channelItem < channelGroup.numberOfChannelsClone - 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelItem > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelUpArrowChange);
							}
							else if (menuRectangles.ChannelNumberDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (channelItem < channelGroup.numberOfChannelsClone - 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelItem > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelDownArrowChange);
							}
							else if (menuRectangles.ChannelName.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelNameChange);
							}
							else if (menuRectangles.ChannelColor.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelColorChange);
							}
							else if (menuRectangles.PlotStyleUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The plot style, trigger mode and probe checks read the
									// channel at channelItem, so they act on the channel chosen in
									// this menu page.
									if (channelGroup.channel[channelItem].plotStyle < PlotStyle.Dots) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].plotStyle > PlotStyle.Solid) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessPlotStyleUpArrowChange);
							}
							else if (menuRectangles.PlotStyleDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (channelGroup.channel[channelItem].plotStyle < PlotStyle.Dots) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].plotStyle > PlotStyle.Solid) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessPlotStyleDownArrowChange);
							}
							else if (menuRectangles.TriggerModeUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// Trigger mode steps between Auto and Single.
									if (channelGroup.channel[channelItem].triggerMode < TriggerMode.Single) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].triggerMode > TriggerMode.Auto) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelTriggerModeUpArrowChange);
							}
							else if (menuRectangles.TriggerModeDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (channelGroup.channel[channelItem].triggerMode < TriggerMode.Single) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].triggerMode > TriggerMode.Auto) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelTriggerModeDownArrowChange);
							}
							else if (menuRectangles.ProbeUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The probe factor steps between X1 and X1000.
									if (channelGroup.channel[channelItem].probe < Probe.X1000) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].probe > Probe.X1) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelProbeUpArrowChange);
							}
							else if (menuRectangles.ProbeDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (channelGroup.channel[channelItem].probe < Probe.X1000) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (channelGroup.channel[channelItem].probe > Probe.X1) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessChannelProbeDownArrowChange);
							}
						}
						else if (menuPage == MenuPage.Markers)
						{
							if (menuRectangles.MarkerNumberUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// markerItem is zero-based, so with maxMarkers 4 the up arrow
									// stops being active at markerItem 3.
									if (markerItem + 1 < maxMarkers) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerItem > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerUpArrowChange);
							}
							else if (menuRectangles.MarkerNumberDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (markerItem + 1 < maxMarkers) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerItem > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerDownArrowChange);
							}
							else if (menuRectangles.MarkerEnabledUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The enabled field is a two-state value: up is active only
									// while the marker is disabled and down only while it is
									// enabled.
									if (!markerGroup.marker[markerItem].enabled) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerGroup.marker[markerItem].enabled) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerEnabledUpArrowChange);
							}
							else if (menuRectangles.MarkerEnabledDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (!markerGroup.marker[markerItem].enabled) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerGroup.marker[markerItem].enabled) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerEnabledDownArrowChange);
							}
							else if (menuRectangles.MarkerColor.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerColorChange);
							}
							else if (menuRectangles.MarkerOrientationUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// Orientation steps between Vertical and Horizontal.
									if (markerGroup.marker[markerItem].orientation < Orientation.Horizontal) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerGroup.marker[markerItem].orientation > Orientation.Vertical) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerOrientationUpArrowChange);
							}
							else if (menuRectangles.MarkerOrientationDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (markerGroup.marker[markerItem].orientation < Orientation.Horizontal) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (markerGroup.marker[markerItem].orientation > Orientation.Vertical) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessMarkerOrientationDownArrowChange);
							}
						}
						else if (menuPage == MenuPage.Display)
						{
							if (menuRectangles.ContrastUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// Contrast is bounded by 0 and 1; at exactly 1 only the down
									// direction is active.
									if (contrastFactor < 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (contrastFactor > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessContrastUpArrowChange);
							}
							else if (menuRectangles.ContrastDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (contrastFactor < 1) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (contrastFactor > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessContrastDownArrowChange);
							}
							else if (menuRectangles.ColorSchemeUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// The color scheme steps between Lcd1 and Midnight.
									if (ColorScheme < ColorScheme.Midnight) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (ColorScheme > ColorScheme.Lcd1) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessColorSchemeUpArrowChange);
							}
							else if (menuRectangles.ColorSchemeDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (ColorScheme < ColorScheme.Midnight) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (ColorScheme > ColorScheme.Lcd1) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessColorSchemeDownArrowChange);
							}
							else if (menuRectangles.ForeColor.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessForeColorChange);
							}
							else if (menuRectangles.BackColor.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessBackColorChange);
							}
							else if (menuRectangles.SelectionTimeUpArrow.Contains(e.X, e.Y))
							{
								if (e.Delta >= 0)
								{
									// Selection time is bounded by 0 and 100.
									if (selectionTime < 100) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (selectionTime > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessSelectionTimeUpArrowChange);
							}
							else if (menuRectangles.SelectionTimeDownArrow.Contains(e.X, e.Y))
							{
								if (e.Delta > 0)
								{
									if (selectionTime < 100) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
								}
								else
								{
									if (selectionTime > 0) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
								}
								processMenuHotspotDelegate = new ProcessMenuHotspotDelegate(ProcessSelectionTimeDownArrowChange);
							}
						}
					}
					else
					{
						// Outside the menu, Run and Stop are not offered for History data, and
						// only one of them can arm at a time, chosen by activeStatus.
						if (dataSource != DataSource.History)
						{
							if (activeStatus == ActiveStatus.Stopped && displayRectangles.DaqRun.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessDaqRunChange);
							}
							else if (activeStatus != ActiveStatus.Stopped && displayRectangles.DaqStop.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessDaqStopChange);
							}
						}

						// Timebase
						if (timebase.textHotspotRect.Contains(e.X, e.Y))
						{
							// The timebase text test is not guarded by mouseOnActiveHotspot, so a
							// timebase hit here replaces a Run or Stop choice made just above.
							mouseOnActiveHotspot = true;
							processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseShowRateChange);
						}
						else if (timebase.scale != TimebaseScale.ToAutoScale)
						{
							// No timebase arrows are armed while the timebase is in auto-scale
							// mode.
							if (timebase.upArrowHotspotRect.Contains(e.X, e.Y))
							{
								if (0 <= e.Delta)
								{
									// The timebase range runs from To1µsPerDiv up to To10sPerDiv,
									// and the arrow is active only when there is room to step.
									if (timebase.scale < TimebaseScale.To10sPerDiv) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseUpArrowChange);
								}
								else
								{
									if (timebase.scale > TimebaseScale.To1µsPerDiv) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseDownArrowChange);
								}
							}
							else if (timebase.downArrayHotspotRect.Contains(e.X, e.Y))
							{
								// As with the menu arrows, only a positive delta counts as up on
								// the down-arrow rectangle.
								if (0 < e.Delta)
								{
									if (timebase.Scale < TimebaseScale.To10sPerDiv) mouseOnActiveHotspot = true;
									mouseOnUpArrowHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseUpArrowChange);
								}
								else
								{
									if (timebase.Scale > TimebaseScale.To1µsPerDiv) mouseOnActiveHotspot = true;
									mouseOnDownArrowHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessTimebaseDownArrowChange);
								}
							}
						}
						// From here each block runs only if nothing earlier matched. The order is
						// the Math and Property Set buttons, then channel controls, position
						// markers, reference labels, trigger markers, markers and last the math
						// marker.
						if (!mouseOnActiveHotspot)
						{
							// Math button.
							if (displayRectangles.MathMode.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessMathModeChange);
							}
							// Property Set.
							else if (displayRectangles.PropertySet.Contains(e.X, e.Y))
							{
								mouseOnActiveHotspot = true;
								processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessPropertySetChange);
							}
						}
						if (!mouseOnActiveHotspot)
						{
							// The break in each branch makes the lowest-numbered channel win where
							// rectangles overlap. Hovering a control also moves
							// Channel.CurrentChannel, which the stored handler then acts on.
							for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
							{
								if (channelGroup.channel[i].rangeUpArrowHotspotRect.Contains(e.X, e.Y))
								{
									if (e.Delta >= 0)
									{
										// Range arrows step between To1mVPerDiv and
										// To1000VPerDiv. CurrentChannel is updated only when a
										// step is possible, so hovering an arrow at its limit does
										// not change the current channel.
										if (channelGroup.channel[i].scaleClone < ChannelScale.To1000VPerDiv)
										{
											// The range arrows set the current channel only when
											// the step is possible; the direction flags and
											// handler are still stored at the limits, so the
											// cursor can show the blocked direction.
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
										}
										mouseOnUpArrowHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelRangeUpArrowChange);
									}
									else
									{
										if (channelGroup.channel[i].scaleClone > ChannelScale.To1mVPerDiv)
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
										}
										mouseOnDownArrowHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelRangeDownArrowChange);
									}
									break;
								}
								else if (channelGroup.channel[i].rangeDownArrowHotspotRect.Contains(e.X, e.Y))
								{
									// A plain move with delta zero over the range down arrow
									// selects the down handler.
									if (e.Delta > 0)
									{
										if (channelGroup.channel[i].scaleClone < ChannelScale.To1000VPerDiv)
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
										}
										mouseOnUpArrowHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelRangeUpArrowChange);
									}
									else
									{
										if (channelGroup.channel[i].scaleClone > ChannelScale.To1mVPerDiv)
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
										}
										mouseOnDownArrowHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelRangeDownArrowChange);
									}
									break;
								}
								else if (channelGroup.channel[i].enableHotspotRect.Contains(e.X, e.Y))
								{
									Channel.CurrentChannel = i;
									mouseOnActiveHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelEnableChange);
									break;
								}
								else if (channelGroup.channel[i].displayNameHotspotRect.Contains(e.X, e.Y))
								{
									Channel.CurrentChannel = i;
									mouseOnActiveHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelDisplayNameSelect);
									break;
								}
								else if (channelGroup.channel[i].enabled)
								{
									// measure
									if (channelGroup.channel[i].measureHotspotRect.Contains(e.X, e.Y))
									{
										Channel.CurrentChannel = i;
										mouseOnActiveHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelMeasureChange);
										break;
									}
									// reference
									else if (channelGroup.channel[i].referenceHotspotRect.Contains(e.X, e.Y))
									{
										// Without a stored reference (refLength 0) there is no
										// break, so the loop goes on to later channels.
										if (channelGroup.channel[i].refLength > 0)
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
											processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelReferenceChange);
											break;
										}
									}
									// trigger
									else if (channelGroup.channel[i].triggerHotspotRect.Contains(e.X, e.Y))
									{
										// In History mode the trigger control is not armed, but
										// the break still ends the channel scan.
										if (dataSource != DataSource.History)
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
											processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelTriggerChange);
										}
										break;
									}
									// trigger polarity
									else if (channelGroup.channel[i].triggerPolarityHotspotRect.Contains(e.X, e.Y))
									{
										Channel.CurrentChannel = i;
										mouseOnActiveHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelTriggerSlopeChange);
										break;
									}
									// auto-range
									else if (channelGroup.channel[i].autoRangeHotspotRect.Contains(e.X, e.Y))
									{
										Channel.CurrentChannel = i;
										mouseOnActiveHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelAutoScaleChange);
										break;
									}
								}
							}
						}
						if (!mouseOnActiveHotspot)
						{

							// Position markers are tested only after every channel control, so a
							// control that overlaps a marker takes priority.
							for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
							{
								if (channelGroup.channel[i].positionMarkerRect.Contains(e.X, e.Y))
								{
									Channel.CurrentChannel = i;
									mouseOnActiveHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelSelectChange);
									break;
								}
							}
						}
						if (!mouseOnActiveHotspot)
						{

							for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
							{
								if (channelGroup.channel[i].refLabelRect.Contains(e.X, e.Y))
								{
									// A reference label that also covers the channel's position
									// marker is skipped, and the scan moves to the next channel.
									if (channelGroup.channel[i].positionMarkerRect.Contains(e.X, e.Y))
										continue;
									// Selecting a reference needs the channel enabled and its
									// recall set; otherwise the break ends the scan with nothing
									// armed. The channel index goes into Channel.CurrentReference,
									// not CurrentChannel.
									if (channelGroup.channel[i].enabled && channelGroup.channel[i].recall)
									{
										Channel.CurrentReference = i;
										mouseOnActiveHotspot = true;
										processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelReferenceSelect);
									}
									break;
								}
							}
						}
						if (!mouseOnActiveHotspot)
						{
							// Trigger markers are draggable only with the Internal data source.
							// Each is tested only on the one enabled channel whose index, cast to
							// TriggerSource, equals triggerSource and for which
							// ChannelTriggerAllowed holds.
							if (dataSource == DataSource.Internal)
							{
								for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
								{
									if (channelGroup.channel[i].enabled && ChannelTriggerAllowed(i) && triggerSource == (TriggerSource)i)
									{
										// The level (Y) marker is tested before the position (X)
										// marker, so where they overlap the level handler is
										// chosen.
										if (channelGroup.channel[i].triggerYMarkerRect.Contains(e.X, e.Y))
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
											processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelTriggerLevelSelect);
											break;
										}

										if (channelGroup.channel[i].triggerXMarkerRect.Contains(e.X, e.Y))
										{
											Channel.CurrentChannel = i;
											mouseOnActiveHotspot = true;
											processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessChannelTriggerPositionSelect);
											break;
										}
									}
								}
							}
						}
						if (!mouseOnActiveHotspot)
						{

							// Only enabled markers can be picked, and the lowest index wins.
							for (int i = 0; i < maxMarkers; i++)
							{
								if (markerGroup.marker[i].enabled && markerGroup.marker[i].Rectangle.Contains(e.X, e.Y))
								{
									Marker.CurrentMarker = i;
									mouseOnActiveHotspot = true;
									processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessMarkerSelect);
									break;
								}
							}
						}
						// The math channel marker has the lowest priority of all the display
						// targets.
						if (!mouseOnActiveHotspot && mathChannel.positionMarkerRect.Contains(e.X, e.Y))
						{
							mouseOnActiveHotspot = true;
							processDisplayHotspotDelegate = new ProcessDisplayHotspotDelegate(ProcessMathChannelSelectChange);
						}
					}
					// The Professional-edition reference test runs whether or not a menu is open.
					// It only sets the active flag and leaves the delegate alone, so it changes
					// just the cursor. For example, with m_DxTFont 0.01 and refPosition 0.2 it
					// covers x from -1.08 up to but not including -1, and y from 0.15 to 0.25.
					for (int i = 0; i < channelGroup.numberOfChannelsClone; i++)
					{
						if ((Instrument.m_edition == Edition.Professional) && channelGroup.channel[i].enabled && x >= -1.05f - 3f * m_DxTFont && x < -1f && y >= channelGroup.channel[i].refPosition - 0.05f && y <= channelGroup.channel[i].refPosition + 0.05f && channelGroup.channel[i].refLength > 0 && channelGroup.channel[i].recall)
						{
							mouseOnActiveHotspot = true;
						}
					}

					// cursor style.
					if (mouseOnActiveHotspot)
					{
						// An active arrow turned by a nonzero wheel delta shows NoMoveVert; any
						// other active target shows Hand.
						if (e.Delta != 0 && (mouseOnUpArrowHotspot || mouseOnDownArrowHotspot))
							displayPanel.Cursor = Cursors.NoMoveVert;
						else displayPanel.Cursor = Cursors.Hand;
					}
					else
					{
						// An inactive arrow turned by the wheel shows which way is blocked:
						// PanSouth for up, PanNorth for down. With no wheel delta the cursor is
						// the plain arrow.
						if (e.Delta != 0 && (mouseOnUpArrowHotspot || mouseOnDownArrowHotspot))
						{
							if (mouseOnUpArrowHotspot) displayPanel.Cursor = Cursors.PanSouth;
							else displayPanel.Cursor = Cursors.PanNorth;
						}
						else displayPanel.Cursor = Cursors.Arrow;
					}
				}
			}
			// During a double click the drag handling is skipped, though the hotspot flags and
			// cursor above were already updated.
			if (doubleClickInProgress) return;
			// mouse move while button down.
			if (e.Button == MouseButtons.Left)
			{
				// The clamp keeps drags that leave the plot area at the -1 or 1 edge.
				x = (float)Math.Min(1, Math.Max(-1, x));
				y = (float)Math.Min(1, Math.Max(-1, y));
				// Selection values for channels are consecutive from Channel0. For example,
				// Channel0 + 2 maps to channel index 2. Offsets change only on enabled channels.
				if (selection >= Selection.Channel0 && selection < Selection.Channel0 + maxChannels)
				{
					// The channel index comes from the offset of selection past Channel0, and
					// dragging a disabled channel's offset is ignored.
					if (channelGroup.channel[(int)selection - (int)Selection.Channel0].enabled)
						ProcessChannelOffsetChange(e);
				}
				// Dragging the math channel offset needs the Professional edition and an enabled
				// math channel.
				if (Edition.Professional == m_edition && selection == Selection.Math && mathChannel.enabled)
				{
					ProcessMathChannelOffsetChange(e);
				}
				// Trigger selections run from Trigger0Y for numberOfChannelsClone entries. A level
				// drag applies only while that channel is enabled and is still the trigger source.
				if (selection >= Selection.Trigger0Y && selection < Selection.Trigger0Y + channelGroup.numberOfChannelsClone)
				{
					if (channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0Y))
						ProcessChannelTriggerLevelChange(e);
				}
				// Position drags follow the same rule from Trigger0X, so a change of trigger
				// source during a drag stops it from taking effect.
				if (selection >= Selection.Trigger0X && selection < Selection.Trigger0X + channelGroup.numberOfChannelsClone)
				{
					if (channelGroup.channel[(int)selection - (int)Selection.Trigger0X].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0X))
						ProcessChannelTriggerPositionChange(e);
				}
				// Marker selections are likewise consecutive from Marker0, up to maxMarkers of
				// them.
				if (selection >= Selection.Marker0 && selection < Selection.Marker0 + maxMarkers)
				{
					// A marker that has been disabled no longer moves, even if it is still the
					// selection.
					if (markerGroup.marker[(int)selection - (int)Selection.Marker0].enabled)
						ProcessMarkerPositionChange(e);
				}
				x = (float)Math.Min(1, Math.Max(-1, x));
				y = (float)Math.Min(1, Math.Max(-1, y));
				// The fast refresh runs on every left-button move, whether or not any selection
				// matched, so a drag shows up at once.
				FastRefreshGraphics();
			}
		}
	}
}
