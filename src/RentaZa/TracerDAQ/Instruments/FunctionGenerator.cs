/*
 * Turns pointer moves and wheel steps over the function generator's drawn display into hover
 * state. It hit-tests the pointer against the top-level controls, the selected channel's pattern
 * controls and the shared timebase sweep controls. The result goes into shared fields: three
 * mouseOn flags, processDisplayHotspotDelegate and processValueEditHandler. Each pass resets these
 * fields to their defaults, and whichever rectangle matches then overwrites them. Which rectangles
 * are tested depends on the pattern type, the edition and the sweep mode. Last, the display
 * panel's cursor is chosen from those flags and from the sign of the wheel delta.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace RentaZa.TracerDAQ.Instruments
{
    public partial class FunctionGenerator : Controller, IOwner
    {
//
// Methods ---------------------------------------------------------------------
//    
        [global::System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void OnDisplayMouseMove(object sender, MouseEventArgs e)
        {
            // The whole handler is skipped until graphics are ready and while globalStop is set.
            // Neither the position nor the hover state changes then, so the flags and delegates
            // keep whatever the last full pass left in them.
            if ((graphicsReady == true) && (globalStop == false))
            {
                // PositionX and PositionY receive the raw client coordinates before any hit test.
                // They run even when sender is null, which is the one case where the rest of the
                // update is skipped.
                PositionX(e.X);
                PositionY(e.Y);

                // With a null sender only the position is refreshed. Flags, delegates and the
                // cursor are left exactly as the previous call set them.
                if (sender !=null)
                {
                    // Every pass starts from "over nothing": the three flags are cleared and both
                    // handlers return to their defaults, so a spot the pointer has left never
                    // keeps its delegate. mouseOnActiveHotspot means the value under the pointer
                    // can still move in the current direction. The up and down flags record that
                    // direction even when the value already sits at its limit.
                    mouseOnActiveHotspot        = false;
                    mouseOnUpArrowHotspot       = false;
                    mouseOnDownArrowHotspot     = false;
                    // ProcessHotspotDefault and ProcessValueEditDefault stay in place whenever no
                    // rectangle below matches. That includes every pass made while hotspotEnabled
                    // is false.
                    processDisplayHotspotDelegate = ProcessHotspotDefault;
                    processValueEditHandler = ProcessValueEditDefault;

                    // With hotspots disabled no rectangle is tested at all. The cleared flags and
                    // default handlers stand, and the cursor code at the end falls through to
                    // Arrow.
                    if (hotspotEnabled == true)
                    { 
                        //
                        // Determine if the mouse is over a top level menu hotspot. Top level menu hotspots are always enabled.
                        //
                        if (displayRectangles.daqRun.Contains(e.X, e.Y))
                        {
                            // Run is only offered while the status is Stopped. At any other time
                            // the pointer over the run button leaves the flag false, so the
                            // pattern tests further down still run for this position.
                            if (activeStatus == ActiveStatus.Stopped)
                            {
                                mouseOnActiveHotspot    = true;
                                // Run and Stop set only processDisplayHotspotDelegate and raise no
                                // arrow flag, so the cursor over them is Hand even during a wheel
                                // step.
                                processDisplayHotspotDelegate = ProcessDaqRunChange;
                            }
                        }
                        else if (displayRectangles.daqStop.Contains(e.X, e.Y))
                        {
                            // Stop mirrors Run: it is active for every status other than Stopped
                            // and inactive while already stopped.
                            if (activeStatus != ActiveStatus.Stopped)
                            {
                                mouseOnActiveHotspot    = true;
                                processDisplayHotspotDelegate = ProcessDaqStopChange;
                            }
                        }
                        
                        else if (displayRectangles.channelEnable.Contains(e.X, e.Y))
                        {
                            // The channel enable box reacts only to a plain move. During a wheel
                            // event (nonzero Delta) it stays inactive and no delegate is set, so a
                            // wheel turn over it changes nothing.
                            if (e.Delta == 0)
                            {
                                mouseOnActiveHotspot    = true;
                                processDisplayHotspotDelegate = ProcessChannelEnableChange;
                            }
                        }
                        else if (displayRectangles.channelNumberUpArrow.Contains(e.X, e.Y))
                        {
                            // Direction rule shared by every arrow pair below. Over an up arrow, a
                            // Delta of zero or more counts as up, so a plain move points up and
                            // only a backward wheel step turns it down. Over a down arrow only a
                            // forward wheel counts as up. Without a wheel each arrow therefore
                            // acts in its own direction, and with a wheel the sign of Delta
                            // decides over either arrow.
                            if (e.Delta >= 0)
                            {                                  
                                // Channels run from 0 to numberOfChannelsClone minus 1. With 4
                                // channels and channelItem 2, the test 2 < 3 makes the arrow
                                // active. At channelItem 3 the up flag is still set but the
                                // hotspot stays inactive, which the cursor code shows as PanSouth
                                // during a wheel step.
                                if (channelItem < (channelGroup.numberOfChannelsClone - 1))
                                {
                                    mouseOnActiveHotspot    = true;
                                }
                                // The direction flag is set outside the limit check, so the cursor
                                // can tell "at the limit" apart from "not over an arrow".
                                mouseOnUpArrowHotspot   = true;
                            }                                      
                            else
                            {
                                // Downward stepping stops at channel 0. At channel 0 a backward
                                // wheel step sets only the down flag, which the cursor code shows
                                // as PanNorth.
                                if (channelItem > 0)
                                {
                                    mouseOnActiveHotspot = true;
                                }
                                mouseOnDownArrowHotspot    = true;
                            }
                            
                            // The delegate is assigned even when the channel is at a limit. Only
                            // mouseOnActiveHotspot tells whether a step is actually possible from
                            // here.
                            processDisplayHotspotDelegate = ProcessChannelUpArrowChange;
                        }                          
                        else if (displayRectangles.channelNumberDownArrow.Contains(e.X, e.Y))
                        {                               
                            // The test is strictly greater than zero, so a plain move (Delta 0)
                            // over the down arrow counts as a downward step. A forward wheel still
                            // turns it into an upward one.
                            if (e.Delta > 0)
                            {
                                if (channelItem < (channelGroup.numberOfChannelsClone - 1))
                                {
                                    mouseOnActiveHotspot    = true;
                                }
                                mouseOnUpArrowHotspot   = true;
                            }                                     
                            else
                            {
                                // At channelItem 0 with a plain move over this arrow, only the
                                // down flag is set and the hotspot stays inactive. With no wheel
                                // step the cursor is then Arrow.
                                if (channelItem > 0)
                                {
                                    mouseOnActiveHotspot = true;
                                }
                                mouseOnDownArrowHotspot    = true;
                            }
                            
                            // This arrow keeps its own delegate whatever the wheel direction. The
                            // direction the step should take is carried only by the up and down
                            // flags.
                            processDisplayHotspotDelegate = ProcessChannelDownArrowChange;
                        } 
                        
                        //
                        // Determine if the mouse is over a pattern hotspot.
                        //
                        if (mouseOnActiveHotspot == false)
                        {
                            // This block runs only when no active top-level hotspot was found, so
                            // an available top-level control takes priority. A top-level spot at
                            // its limit, such as Run while running, leaves the flag false and lets
                            // these tests run for the same point. Every pattern rectangle and
                            // value here is read from the channel at channelItemClone.
                            if (channelGroup.channel[channelItemClone].pattern.patternUpArrowHotspotRect.Contains(e.X, e.Y))
                            {                              
                                // Pattern type steps through its enum between Flat and Arbitrary.
                                // At Arbitrary an upward step is inactive, and at Flat a downward
                                // one is.
                                if (e.Delta >= 0)
                                {                                  
                                    // The pattern limits rely on PatternType being ordered with
                                    // Flat lowest and Arbitrary highest; the casts to int compare
                                    // their positions in that order.
                                    if ((int)channelGroup.channel[channelItemClone].pattern.patternType < (int)PatternType.Arbitrary)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    // As with the channel arrows, the direction flag is raised
                                    // even when the pattern is already at the matching end of its
                                    // range.
                                    mouseOnUpArrowHotspot   = true;
                                }                                      
                                else
                                {
                                    if ((int)channelGroup.channel[channelItemClone].pattern.patternType > (int)PatternType.Flat)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnDownArrowHotspot = true;
                                }
                                
                                // The groups below are separate if statements rather than one
                                // else-if chain. If rectangles overlapped, a later matching group
                                // would overwrite the delegate or edit handler set by an earlier
                                // one. The flags are only ever set to true, never cleared again
                                // within a pass.
                                processDisplayHotspotDelegate = ProcessPatternUpArrowChange;
                            }                        
                            else if (channelGroup.channel[channelItemClone].pattern.patternDownArrowHotspotRect.Contains(e.X, e.Y))
                            {
                                // Same direction rule as the channel down arrow: a plain move
                                // means down, and a forward wheel means up.
                                if (e.Delta > 0)
                                {
                                    if ((int)channelGroup.channel[channelItemClone].pattern.patternType < (int)PatternType.Arbitrary)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnUpArrowHotspot = true;
                                }
                                else
                                {
                                    if ((int)channelGroup.channel[channelItemClone].pattern.patternType > (int)PatternType.Flat)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnDownArrowHotspot = true;
                                }
                                
                                // Changing the pattern type changes which of the following groups
                                // are tested from the next mouse move onward, since every
                                // condition below reads patternType afresh.
                                processDisplayHotspotDelegate = ProcessPatternDownArrowChange;
                            } 
                                
                            // Amplitude is hidden while the pattern is Flat, so its rectangles are
                            // ignored and the pointer can fall through to the controls tested
                            // later.
                            if (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat)
                            {
                                // Amplitude is capped above by the channel's upperLimit in
                                // daqChannelRanges, indexed by the same channelItemClone as the
                                // channel array.
                                if (channelGroup.channel[channelItemClone].pattern.amplitudeUpArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta >= 0)
                                    {                                   
                                        if (channelGroup.channel[channelItemClone].pattern.amplitude < daqChannelRanges[channelItemClone].upperLimit)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                      
                                    else
                                    {
                                        // The downward floor is the larger of 0 and lowerLimit, so
                                        // amplitude never steps below zero. With a range of -10 to
                                        // 10 the floor is 0, and an amplitude of 0 makes the down
                                        // step inactive. With a lowerLimit of 1 the floor is 1.
                                        if (channelGroup.channel[channelItemClone].pattern.amplitude > Math.Max(0, daqChannelRanges[channelItemClone].lowerLimit))
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    // The up arrow's delegate is stored even at a limit; whether a
                                    // step can happen is left to mouseOnActiveHotspot.
                                    processDisplayHotspotDelegate = ProcessAmplitudeUpArrowChange;
                                }                        
                                else if (channelGroup.channel[channelItemClone].pattern.amplitudeDownArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta > 0)
                                    {                                     
                                        if (channelGroup.channel[channelItemClone].pattern.amplitude < daqChannelRanges[channelItemClone].upperLimit)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                      
                                    else
                                    {
                                        // Same floor as the up arrow's downward case. For example,
                                        // with lowerLimit -5 and amplitude 0, the bound is Max(0,
                                        // -5) = 0, so a down step is inactive.
                                        if (channelGroup.channel[channelItemClone].pattern.amplitude > Math.Max(0, daqChannelRanges[channelItemClone].lowerLimit))
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessAmplitudeDownArrowChange;
                                } 
                                else if (channelGroup.channel[channelItemClone].pattern.AmplitudeEditRect.Contains(e.X, e.Y))
                                {
                                    // Edit boxes have no direction. They are always active, set no
                                    // up or down flag and leave processDisplayHotspotDelegate at
                                    // its default, filling processValueEditHandler instead.
                                    // Because no arrow flag is set, the cursor is Hand here even
                                    // during a wheel event.
                                    mouseOnActiveHotspot = true;

                                    processValueEditHandler = ProcessAmplitudeEdit;
                                }
                            }
                                
                            // The DC level is tested for every pattern, including Flat, and is
                            // bounded by both range limits with no clamp at zero, since an offset
                            // may be negative.
                            if (channelGroup.channel[channelItemClone].pattern.dcLevelUpArrowHotspotRect.Contains(e.X, e.Y))
                            {
                                // Up is capped by upperLimit exactly as amplitude is. For example,
                                // with a range of -10 to 10, a DC level of 10 makes the up step
                                // inactive.
                                if (e.Delta >= 0)
                                {                                 
                                    if (channelGroup.channel[channelItemClone].pattern.dcLevel < daqChannelRanges[channelItemClone].upperLimit)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnUpArrowHotspot   = true;
                                }                                    
                                else
                                {
                                    if (channelGroup.channel[channelItemClone].pattern.dcLevel > daqChannelRanges[channelItemClone].lowerLimit)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnDownArrowHotspot = true;
                                }
                                
                                processDisplayHotspotDelegate = ProcessDCLevelUpArrowChange;
                            }                        
                            else if (channelGroup.channel[channelItemClone].pattern.dcLevelDownArrowHotspotRect.Contains(e.X, e.Y))
                            {
                                // Plain moves over the down arrow count as down. With a range of
                                // -10 to 10, a DC level of -10 leaves the hotspot inactive.
                                if (e.Delta > 0)
                                {                                   
                                    if (channelGroup.channel[channelItemClone].pattern.dcLevel < daqChannelRanges[channelItemClone].upperLimit)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnUpArrowHotspot   = true;
                                    
                                }                                     
                                else
                                {
                                    if (channelGroup.channel[channelItemClone].pattern.dcLevel > daqChannelRanges[channelItemClone].lowerLimit)
                                    {
                                        mouseOnActiveHotspot = true;
                                    }
                                    mouseOnDownArrowHotspot = true;
                                }
                                
                                processDisplayHotspotDelegate = ProcessDCLevelDownArrowChange;
                            }  
                            else if (channelGroup.channel[channelItemClone].pattern.dcLevelEditRect.Contains(e.X, e.Y))
                            {
                                // The DC level edit box sits outside the Flat exclusion, so it
                                // stays editable for a Flat pattern, unlike the amplitude box.
                                mouseOnActiveHotspot = true;

                                processValueEditHandler = ProcessDCLevelEdit;
                            }                 
                            
                            // Phase and everything nested under it, including duty cycle,
                            // multiplier, gating and sweep, are skipped for Random and Flat
                            // patterns.
                            if ((channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Random) &&
                                (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat))
                            {
                                // Phase bounds are symmetric in degrees: an up step is possible
                                // below 360 and a down step above -360. At exactly 360 only the
                                // downward direction stays active, and at -360 only the upward
                                // one.
                                if (channelGroup.channel[channelItemClone].pattern.phaseUpArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta >= 0)
                                    {                                      
                                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree < 360f)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                      
                                    else
                                    {
                                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree > -360f)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessPhaseUpArrowChange;
                                }                        
                                else if (channelGroup.channel[channelItemClone].pattern.phaseDownArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    // Same limits as the phase up arrow; only the direction rule
                                    // differs, with a plain move counting as down.
                                    if (e.Delta > 0)
                                    {                                    
                                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree < 360f)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                      
                                    else
                                    {
                                        if (channelGroup.channel[channelItemClone].pattern.phaseDegree > -360f)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessPhaseDownArrowChange;
                                } 
                                else if (channelGroup.channel[channelItemClone].pattern.phaseEditRect.Contains(e.X, e.Y))
                                {
                                    // The phase edit box is active for any phase value, since no
                                    // bound is checked for edit rectangles.
                                    mouseOnActiveHotspot = true;

                                    processValueEditHandler = ProcessPhaselEdit;
                                }                  

                                // Duty cycle is offered only in the Professional edition, and only
                                // for pattern types other than Ramp, Arbitrary, Random and Flat.
                                if ((m_edition == Edition.Professional)                             && 
                                    (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Ramp)     &&
                                    (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Arbitrary) &&
                                    (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Random)    &&
                                    (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat))
                                {
                                    // Duty cycle is a percentage kept between 0 and 100. At 100 an
                                    // upward step is inactive, and at 0 a downward one is.
                                    if (channelGroup.channel[channelItemClone].pattern.dutyCycleUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta >= 0)
                                        {                                     
                                            if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent < 100)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                     
                                        else
                                        {
                                            if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent > 0)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessDutyCycleUpArrowChange;
                                    }                        
                                    else if (channelGroup.channel[channelItemClone].pattern.dutyCycleDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // The down arrow compares against the same 0 and 100
                                        // bounds, so at 0 a plain move over it raises only the
                                        // down flag.
                                        if (e.Delta > 0)
                                        {
                                            if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent < 100)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                    
                                        else
                                        {
                                            if (channelGroup.channel[channelItemClone].pattern.dutyCyclePercent > 0)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessDutyCycleDownArrowChange;
                                    } 
                                    else if (channelGroup.channel[channelItemClone].pattern.dutyCycleEditRect.Contains(e.X, e.Y))
                                    {
                                        // The duty cycle edit handler is set only when the edition
                                        // and pattern checks above pass. Otherwise the pointer
                                        // over this box keeps the default handler and an Arrow
                                        // cursor.
                                        mouseOnActiveHotspot = true;

                                        processValueEditHandler = ProcessDutyCyleEdit;
                                    }
                                }
        
                                // This repeats the Random/Flat exclusion of the enclosing block, so
                                // the multiplier is shown under the same conditions as phase.
                                if ((channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Random) && 
                                    (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat))
                                {
                                    // The multiplier has arrows but no edit rectangle in these
                                    // tests, so it can only be stepped, never typed.
                                    if (channelGroup.channel[channelItemClone].pattern.multiplierUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta >= 0)
                                        {                                     
                                            // The multiplier limits rely on the Multiplier enum
                                            // being ordered from X1 up to X10.
                                            if (channelGroup.channel[channelItemClone].pattern.multiplier < Multiplier.X10)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (channelGroup.channel[channelItemClone].pattern.multiplier > Multiplier.X1)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessMultiplierUpArrowChange;
                                    }                        
                                    else if (channelGroup.channel[channelItemClone].pattern.multiplierDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // At X1, a plain move over the down arrow sets the down
                                        // flag without activating the hotspot. At X10, a forward
                                        // wheel over it sets the up flag the same way.
                                        if (e.Delta > 0)
                                        {                                   
                                            if (channelGroup.channel[channelItemClone].pattern.multiplier < Multiplier.X10)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (channelGroup.channel[channelItemClone].pattern.multiplier > Multiplier.X1)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessMultiplierDownArrowChange;
                                    }   
                                }
        
                                // Gate ratio sits outside the duty cycle and multiplier blocks. It
                                // needs only the Random/Flat exclusion of the enclosing phase
                                // block and has no edition check. Its percentage runs from 0 to
                                // 100, like duty cycle.
                                if (channelGroup.channel[channelItemClone].pattern.gateRatioUpArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta >= 0)
                                    {                                     
                                        if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent < 100)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                          
                                    else
                                    {
                                        if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent > 0)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessGateRatioUpArrowChange;
                                }                        
                                else if (channelGroup.channel[channelItemClone].pattern.gateRatioDownArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    // Same 0 to 100 bounds as the gate ratio up arrow. A gate
                                    // ratio of 0 with a plain move over this arrow raises only the
                                    // down flag.
                                    if (e.Delta > 0)
                                    {                                  
                                        if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent < 100)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                      
                                    else
                                    {
                                        if (channelGroup.channel[channelItemClone].pattern.gateRatioPercent > 0)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessGateRatioDownArrowChange;
                                } 
                                else if (channelGroup.channel[channelItemClone].pattern.gateRatioEditRect.Contains(e.X, e.Y))
                                {
                                    mouseOnActiveHotspot = true;

                                    processValueEditHandler = ProcessGateRatioEdit;
                                }
                                else if (timebase.sweep.sweepModeUpArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    // The sweep mode rectangles belong to the shared timebase
                                    // rather than to the channel. They are tested only as later
                                    // branches of the gate ratio else-if chain, so they are
                                    // reached only when the pointer misses all three gate ratio
                                    // rectangles and the pattern is neither Random nor Flat. The
                                    // mode steps between Off and Exponential in enum order.
                                    if (e.Delta >= 0)
                                    {                                   
                                        if (timebase.sweep.sweepMode < SweepMode.Exponential)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                                       
                                    else
                                    {
                                        // Off is the lower end, so at Off a backward wheel step
                                        // (or a plain move over the down arrow) is inactive.
                                        if (timebase.sweep.sweepMode > SweepMode.Off)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessSweepModeUpArrowChange;
                                }                        
                                else if (timebase.sweep.sweepModeDownArrowHotspotRect.Contains(e.X, e.Y))
                                {
                                    if (e.Delta > 0)
                                    {
                                        if (timebase.sweep.sweepMode < SweepMode.Exponential)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnUpArrowHotspot   = true;
                                    }                               
                                    else
                                    {
                                        if (timebase.sweep.sweepMode > SweepMode.Off)
                                        {
                                            mouseOnActiveHotspot = true;
                                        }
                                        mouseOnDownArrowHotspot = true;
                                    }
                                    
                                    processDisplayHotspotDelegate = ProcessSweepModeDownArrowChange;
                                }      
                                                                                                    
                                // The sweep mode picks which frequency controls are tested. With
                                // sweeping on, sweep time, end frequency and start frequency are
                                // tested; with Off, only the base frequency is. A mode change made
                                // through the arrows above takes effect here on the next move,
                                // because the mode is read again each pass.
                                if (timebase.sweep.sweepMode != SweepMode.Off)
                                {                                                                                                              
                                    if (timebase.sweep.sweepTimeUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta >= 0)
                                        {                                   
                                            // Sweep time ranges from 0.1 to 100, and the 0.1 floor
                                            // keeps a downward step from reaching zero. At 0.1 a
                                            // plain move over the down arrow raises the flag only.
                                            if (timebase.sweep.sweepTime < 100)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                        
                                        else
                                        {
                                            if (timebase.sweep.sweepTime > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessSweepTimeUpArrowChange;
                                    }                        
                                    else if (timebase.sweep.sweepTimeDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta > 0)
                                        {
                                            if (timebase.sweep.sweepTime < 100)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (timebase.sweep.sweepTime > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessSweepTimeDownArrowChange;
                                    } 
                                    else if (timebase.sweep.sweepTimeEditRect.Contains(e.X, e.Y))
                                    {
                                        // The sweep time edit box is active at any current value;
                                        // only the arrow steps are bounded.
                                        mouseOnActiveHotspot = true;

                                        processValueEditHandler = ProcessSweepTimeEdit;
                                    } 
                                    else if (timebase.sweep.endFrequencyUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta >= 0)
                                        {                                   
                                            // End and start frequencies are capped by maxScanRate,
                                            // while the base frequency below uses
                                            // maxWaveformFrequency. All three share the 0.1 floor.
                                            if (timebase.sweep.endFrequency < maxScanRate)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                        
                                        else
                                        {
                                            if (timebase.sweep.endFrequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessEndFrequencyUpArrowChange;
                                    }                        
                                    else if (timebase.sweep.endFrequencyDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // Down-arrow direction rule again: a plain move counts as
                                        // down, so an end frequency of 0.1 leaves this hotspot
                                        // inactive.
                                        if (e.Delta > 0)
                                        {
                                            if (timebase.sweep.endFrequency < maxScanRate)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (timebase.sweep.endFrequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessEndFrequencyDownArrowChange;
                                    } 
                                    else if (timebase.sweep.endFrequencyEditRect.Contains(e.X, e.Y))
                                    {
                                        mouseOnActiveHotspot = true;

                                        processValueEditHandler = ProcessEndFrequencyEdit;
                                    } 
                                    else if (timebase.sweep.startFrequencyUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // The start frequency uses the same bounds as the end
                                        // frequency. Neither is checked against the other here.
                                        if (e.Delta >= 0)
                                        {                                   
                                            if (timebase.sweep.startFrequency < maxScanRate)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                       
                                        else
                                        {
                                            if (timebase.sweep.startFrequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessStartFrequencyUpArrowChange;
                                    }                        
                                    else if (timebase.sweep.startFrequencyDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // A start frequency equal to maxScanRate with a forward
                                        // wheel step sets only the up flag, which the cursor code
                                        // turns into PanSouth.
                                        if (e.Delta > 0)
                                        {
                                            if (timebase.sweep.startFrequency < maxScanRate)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (timebase.sweep.startFrequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessStartFrequencyDownArrowChange;
                                    } 
                                    else if (timebase.sweep.startFrequencyEditRect.Contains(e.X, e.Y))
                                    {
                                        mouseOnActiveHotspot = true;

                                        processValueEditHandler = ProcessStartFrequencyEdit;
                                    } 
                                }
                                else
                                {
                                    // Without a sweep, the base-frequency arrows work on
                                    // timebase.frequency itself, between 0.1 and
                                    // maxWaveformFrequency. Their rectangles are still read from
                                    // timebase.sweep.
                                    if (timebase.sweep.baseFrequencyUpArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        if (e.Delta >= 0)
                                        {                                     
                                            if (timebase.frequency < maxWaveformFrequency)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                       
                                        else
                                        {
                                            if (timebase.frequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessBaseFrequencyUpArrowChange;
                                    }                        
                                    else if (timebase.sweep.baseFrequencyDownArrowHotspotRect.Contains(e.X, e.Y))
                                    {
                                        // At 0.1 a plain move over this arrow raises only the down
                                        // flag. At maxWaveformFrequency a forward wheel raises
                                        // only the up flag.
                                        if (e.Delta > 0)
                                        {
                                            if (timebase.frequency < maxWaveformFrequency)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnUpArrowHotspot   = true;
                                        }                                      
                                        else
                                        {
                                            if (timebase.frequency > 0.1f)
                                            {
                                                mouseOnActiveHotspot = true;
                                            }
                                            mouseOnDownArrowHotspot = true;
                                        }
                                        
                                        processDisplayHotspotDelegate = ProcessBaseFrequencyDownArrowChange;
                                    } 
                                    else if (timebase.sweep.baseFrequencyEditRect.Contains(e.X, e.Y))
                                    {
                                        // The base frequency edit box is reachable only while the
                                        // sweep mode is Off, because it sits in the else branch of
                                        // the sweep test.
                                        mouseOnActiveHotspot = true;

                                        processValueEditHandler = ProcessBaseFrequencyEdit;
                                    } 
                                }
                            }
                        }
                    }
                
                    // The cursor is chosen from the flags left above. An active spot gets
                    // NoMoveVert during a wheel step over an arrow and Hand otherwise. An inactive
                    // arrow during a wheel step gets PanSouth on the up side and PanNorth on the
                    // down side. Everything else gets Arrow.
                    if (mouseOnActiveHotspot == true)
                    {
                        // The arrow-flag test matters because edit boxes and the Run, Stop and
                        // enable controls set neither flag. A wheel step over one of them
                        // therefore still shows Hand.
                        if ((e.Delta != 0) && ((mouseOnUpArrowHotspot == true) || (mouseOnDownArrowHotspot == true)))
                        {
                            displayPanel.Cursor = Cursors.NoMoveVert; 
                        }
                        else
                        {
                            displayPanel.Cursor = Cursors.Hand;            
                        }
                    }
                    else
                    {
                        if ((e.Delta != 0) && ((mouseOnUpArrowHotspot == true) || (mouseOnDownArrowHotspot == true))) 
                        {
                            // An inactive hotspot with a wheel step and a direction flag means the
                            // value is at its limit. For example, channel 3 of 4 with a forward
                            // wheel sets the up flag but not the active flag, giving PanSouth.
                            if (mouseOnUpArrowHotspot == true)
                            {
                                displayPanel.Cursor = Cursors.PanSouth; 
                            }
                            else
                            {
                                displayPanel.Cursor = Cursors.PanNorth; 
                            }
                        }                        
                        else
                        {
                            // Plain moves over an inactive arrow, and every position that matched
                            // no rectangle, get the standard arrow cursor.
                            displayPanel.Cursor = Cursors.Arrow;            
                        }
                    } 
                } 
            }            
        } // OnDisplayMouseMove()

        /// <summary>
        /// Entering the display runs no code here. Hotspot flags, handlers and the cursor change
        /// only when OnDisplayMouseMove next runs.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        private void OnDisplayMouseEnter(object sender, EventArgs e)
        {            
        } // OnMouseEnter()        
    } // class FunctionGenerator        
} // namespace RentaZa.TracerDAQ.Instruments
