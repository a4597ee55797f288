/*
 * Turns mouse and keyboard input on the function generator display into changes of channel pattern
 * and timebase settings. The arrow handlers step a value up or down for clicks and wheel turns,
 * clamp it, and raise OnPropertyChanged(ChangeNature.Pattern). A plain click made while the button
 * is still held also starts mouseDownEventCloner. The edit handlers place the shared valueEditor
 * box over a field's edit rectangle and store the field name in its Tag. When the box loses focus,
 * valueEditor_LostFocus parses the text according to that Tag, writes it back and hides the box.
 * ProcessKeyMessage maps raw key messages to Shift, F5 and Break actions, and Shift changes the
 * step level that the frequency arrows use.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;



namespace RentaZa.TracerDAQ.Instruments
{
    public partial class FunctionGenerator : Controller, IOwner
    {
        /// <summary>
        /// Step sizes for each editable property, three per array. An entry is picked by casting
        /// propertyIncrementLevel to an index, so that enum's values must stay within 0 to 2 or the
        /// lookup throws IndexOutOfRangeException.
        /// </summary>
        internal class PropertyIncrementValues
        {
            internal static int[] Amplitude = new int[] { 1, 10, 100 };
            internal static int[] DCLevel = new int[] { 1, 10, 100 };
            internal static int[] Phase = new int[] { 1, 10, 100 };
            internal static int[] DutyCycle = new int[] { 1, 10, 50 };
            /// <summary>
            /// The frequency steps are floats, unlike the integer arrays, so fractional steps such
            /// as 0.1 are possible. The arrow handlers replace the table step with 0.001 when
            /// maxScanRate is 100 or less.
            /// </summary>
            internal static float[] Frequency = new float[] { 0.1F, 1.0F, 10.0F };
            internal static int[] SweepTime = new int[] { 1, 10, 100 };
        }

        /// <summary>
        /// Handles the multiplier's down arrow. A click (Delta 0) or a downward wheel turn lowers
        /// the multiplier by one enum step and stops at X1. Each change raises a Pattern property
        /// change. Adding or subtracting 1 on the enum assumes the values from X1 to X10 are
        /// consecutive.
        /// </summary>
        protected void ProcessMultiplierDownArrowChange(MouseEventArgs e)
        {
            // Random and Flat patterns ignore the multiplier arrows entirely. Both comparisons
            // are always evaluated because the operator is the non-short-circuit &.
            if (channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Random
                 & channelGroup.channel[channelItemClone].pattern.patternType != PatternType.Flat)
            {
                // A wheel step up on the down arrow raises the multiplier. It stops at X10 and
                // never starts the repeat timer.
                if (e.Delta > 0)
                {
                    if (channelGroup.channel[channelItemClone].pattern.multiplier < Multiplier.X10)
                    {
                        channelGroup.channel[channelItemClone].pattern.multiplier = channelGroup.channel[channelItemClone].pattern.multiplier + 1;
                        OnPropertyChanged(ChangeNature.Pattern);
                    }
                    return;
                }
                else if (channelGroup.channel[channelItemClone].pattern.multiplier > Multiplier.X1)
                {
                    channelGroup.channel[channelItemClone].pattern.multiplier = channelGroup.channel[channelItemClone].pattern.multiplier - 1;
                    OnPropertyChanged(ChangeNature.Pattern);
                    // Only a click (Delta 0) arms the repeat. A wheel-down notch changes the value
                    // once. The timer starts only when it is idle and m_mouseDown says the button
                    // is still held, so a running timer is not restarted.
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }    
                }
            }
        }

        /// <summary>
        /// Gate ratio up arrow. A click or an upward wheel turn raises gateRatioPercent, and a
        /// downward wheel turn lowers it. Utility.SmartAdjust changes the field in place through
        /// ref, given 100, 0, 0.1 and the current adjustLevel. The Math.Min or Math.Max that
        /// follows keeps the result within 0 to 100, whatever SmartAdjust leaves.
        /// </summary>
        protected void ProcessGateRatioUpArrowChange(MouseEventArgs e)
        {
            // Delta >= 0 groups the click (0) with wheel up, so a click on the up arrow always
            // increases the value.
            if (e.Delta >= 0)
            {
                Utility.SmartAdjust(ref channelGroup.channel[channelItemClone].pattern.gateRatioPercent, 100.0F, 0.0F, 0.1F, adjustLevel, AdjustDirection.Up);
                channelGroup.channel[channelItemClone].pattern.gateRatioPercent = (float)Math.Min(100, channelGroup.channel[channelItemClone].pattern.gateRatioPercent);
                OnPropertyChanged(ChangeNature.Pattern);
                // Only clicks start the repeat timer; each wheel notch gives exactly one step.
                if (e.Delta == 0)
                {
                    if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }       
            }
            else
            {
                Utility.SmartAdjust(ref channelGroup.channel[channelItemClone].pattern.gateRatioPercent, 100.0F, 0.0F, 0.1F, adjustLevel, AdjustDirection.Down);
                channelGroup.channel[channelItemClone].pattern.gateRatioPercent = (float)Math.Max(0.0F, channelGroup.channel[channelItemClone].pattern.gateRatioPercent);
                OnPropertyChanged(ChangeNature.Pattern);
            }
        }

        /// <summary>
        /// Mirror of the up arrow. Here only a positive Delta (wheel up) increases the value, while
        /// a click (Delta 0) or wheel down decreases it. Only the click may start the repeat timer.
        /// </summary>
        protected void ProcessGateRatioDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                Utility.SmartAdjust(ref channelGroup.channel[channelItemClone].pattern.gateRatioPercent, 100.0F, 0.0F, 0.1F, adjustLevel, AdjustDirection.Up);
                channelGroup.channel[channelItemClone].pattern.gateRatioPercent = (float)Math.Min(100, channelGroup.channel[channelItemClone].pattern.gateRatioPercent);
                OnPropertyChanged(ChangeNature.Pattern);
            }
            else
            {
                Utility.SmartAdjust(ref channelGroup.channel[channelItemClone].pattern.gateRatioPercent, 100.0F, 0.0F, 0.1F, adjustLevel, AdjustDirection.Down);
                channelGroup.channel[channelItemClone].pattern.gateRatioPercent = (float)Math.Max(0.0F, channelGroup.channel[channelItemClone].pattern.gateRatioPercent);
                OnPropertyChanged(ChangeNature.Pattern);
                if (e.Delta == 0)
                {
                    if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    } 
                }
            }
        }

        /// <summary>
        /// Steps timebase.sweep.sweepMode through its enum. A click or wheel up moves toward
        /// Exponential, and wheel down moves toward Off. When the mode is already Exponential, a
        /// click neither changes it nor starts the repeat timer, because the timer start sits
        /// inside the range check.
        /// </summary>
        protected void ProcessSweepModeUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                // The sweep mode runs from Off up to Exponential and relies on consecutive values.
                // At either end the arrow does nothing.
                if (timebase.sweep.sweepMode < SweepMode.Exponential)
                {
                    timebase.sweep.sweepMode = timebase.sweep.sweepMode + 1;
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }    
                }
            }
            else if (timebase.sweep.sweepMode > SweepMode.Off)
            {
                timebase.sweep.sweepMode = timebase.sweep.sweepMode - 1;
                OnPropertyChanged(ChangeNature.Pattern);
            }
        }

        /// <summary>
        /// Down-arrow counterpart. Wheel up moves toward Exponential, while a click or wheel down
        /// moves toward Off. The repeat timer is armed only for a click that actually changed the
        /// mode.
        /// </summary>
        protected void ProcessSweepModeDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (timebase.sweep.sweepMode < SweepMode.Exponential)
                {
                    timebase.sweep.sweepMode = timebase.sweep.sweepMode + 1;
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
            else if (timebase.sweep.sweepMode > SweepMode.Off)
            {
                timebase.sweep.sweepMode = timebase.sweep.sweepMode - 1;
                OnPropertyChanged(ChangeNature.Pattern);
                if (e.Delta == 0)
                {
                    if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                    {
                        mouseDownEventCloner.Start();
                    }
                }     
            }
        }

        /// <summary>
        /// Base frequency applies only with the sweep off, so these arrows do nothing while any
        /// sweep mode is active; the start and end frequency arrows act only while sweeping. Every
        /// new value passes through ProcessFrequencyRequest, so stepping below 0.1 lands on 0.1
        /// instead of going negative.
        /// </summary>
        protected void ProcessBaseFrequencyUpArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode == SweepMode.Off)
            {
                // The step is taken from PropertyIncrementValues.Frequency at the current
                // increment level, which is Course while Shift is held.
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                // A maxScanRate of 100 or less (100 / 100 = 1.0) forces a fine 0.001 step at every
                // level. With maxScanRate 1000 the ratio is 10, so the table step is kept.
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta >= 0)
                {
                    // Example: a frequency of 5.0 with a 0.1 step becomes 5.1, unless
                    // maxWaveformFrequency is lower, in which case the value is held at that
                    // maximum.
                    timebase.frequency = ProcessFrequencyRequest(timebase.frequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else
                {
                    timebase.frequency = ProcessFrequencyRequest(timebase.frequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }

        /// <summary>
        /// Down-arrow twin of the base frequency handler. Only wheel up (Delta &gt; 0) raises the
        /// frequency. A click or wheel down lowers it, and only a click starts the repeat timer.
        /// </summary>
        protected void ProcessBaseFrequencyDownArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode == SweepMode.Off)
            {
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta > 0)
                {
                    timebase.frequency = ProcessFrequencyRequest(timebase.frequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);                    
                }
                else
                {
                    timebase.frequency = ProcessFrequencyRequest(timebase.frequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the sweep start frequency, only while sweepMode is not Off. Writes go straight
        /// to the startFrequency field rather than the StartFrequency property that the edit box
        /// commits through, and ProcessFrequencyRequest clamps them. Nothing here compares the
        /// start frequency with the end frequency.
        /// </summary>
        protected void ProcessStartFrequencyUpArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta >= 0)
                {
                    timebase.sweep.startFrequency = ProcessFrequencyRequest(timebase.sweep.startFrequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else
                {
                    timebase.sweep.startFrequency = ProcessFrequencyRequest(timebase.sweep.startFrequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }

        /// <summary>
        /// Down-arrow form. Wheel up raises startFrequency, while a click or wheel down lowers it,
        /// and only the click arms the repeat timer.
        /// </summary>
        protected void ProcessStartFrequencyDownArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta > 0)
                {
                    timebase.sweep.startFrequency = ProcessFrequencyRequest(timebase.sweep.startFrequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);                    
                }
                else
                {
                    timebase.sweep.startFrequency = ProcessFrequencyRequest(timebase.sweep.startFrequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// End frequency counterpart of the start frequency arrows. It uses the same sweep-on
        /// condition, step choice and clamping, and writes the endFrequency field directly.
        /// </summary>
        protected void ProcessEndFrequencyUpArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta >= 0)
                {
                    timebase.sweep.endFrequency = ProcessFrequencyRequest(timebase.sweep.endFrequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else
                {
                    timebase.sweep.endFrequency = ProcessFrequencyRequest(timebase.sweep.endFrequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }

        /// <summary>
        /// Wheel up raises endFrequency. A click or wheel down lowers it, and a click may start the
        /// repeat timer.
        /// </summary>
        protected void ProcessEndFrequencyDownArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                float incrementValue = PropertyIncrementValues.Frequency[(int)propertyIncrementLevel];
                if (maxScanRate / 100.0F <= 1.0F)
                {
                    incrementValue = 0.001F;
                }
                if (e.Delta > 0)
                {
                    timebase.sweep.endFrequency = ProcessFrequencyRequest(timebase.sweep.endFrequency + incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);                    
                }
                else
                {
                    timebase.sweep.endFrequency = ProcessFrequencyRequest(timebase.sweep.endFrequency - incrementValue);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sweep time applies only while sweeping, so with sweepMode Off these arrows do nothing.
        /// SmartAdjust changes sweepTime in place, and the Min or Max that follows keeps it within
        /// 0.1 to 100, whatever SmartAdjust leaves.
        /// </summary>
        protected void ProcessSweepTimeUpArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                if (e.Delta >= 0)
                {
                    Utility.SmartAdjust(ref timebase.sweep.sweepTime, 100, 0.1F, adjustLevel, AdjustDirection.Up);
                    timebase.sweep.sweepTime = (float)Math.Min(100, timebase.sweep.sweepTime);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
                else
                {
                    Utility.SmartAdjust(ref timebase.sweep.sweepTime, 100, 0.1F, adjustLevel, AdjustDirection.Down);
                    // Math.Max with the double 0.1 produces a double, hence the cast back to
                    // float. A value that dropped to 0.05 comes back as 0.1.
                    timebase.sweep.sweepTime = (float)Math.Max(0.1, timebase.sweep.sweepTime);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
            }
        }

        /// <summary>
        /// Down-arrow form. Wheel up lengthens the sweep time, while a click or wheel down shortens
        /// it, and only a click can start the repeat timer.
        /// </summary>
        protected void ProcessSweepTimeDownArrowChange(MouseEventArgs e)
        {
            if (timebase.sweep.sweepMode != SweepMode.Off)
            {
                if (e.Delta > 0)
                {
                    Utility.SmartAdjust(ref timebase.sweep.sweepTime, 100, 0.1F, adjustLevel, AdjustDirection.Up);
                    timebase.sweep.sweepTime = (float)Math.Min(100, timebase.sweep.sweepTime);
                    OnPropertyChanged(ChangeNature.Pattern);
                }
                else
                {
                    Utility.SmartAdjust(ref timebase.sweep.sweepTime, 100, 0.1F, adjustLevel, AdjustDirection.Down);
                    timebase.sweep.sweepTime = (float)Math.Max(0.1, timebase.sweep.sweepTime);
                    OnPropertyChanged(ChangeNature.Pattern);
                    if (e.Delta == 0)
                    {
                        if (mouseDownEventCloner.Enabled == false && m_mouseDown == true)
                        {
                            mouseDownEventCloner.Start();
                        }
                    }
                }
            }
        }

        protected void ProcessValueEditDefault()
        {
        }

        /// <summary>
        /// Opens the shared valueEditor over the amplitude field. The box takes the edit
        /// rectangle's width and location, a bold font of half the rectangle height in points
        /// (height 30 gives 15), and the current value as text. Tag records "Amplitude" so
        /// valueEditor_LostFocus knows where to write the result. The Tag strings set here must
        /// match the case labels there.
        /// </summary>
        protected void ProcessAmplitudeEdit()
        {
            valueEditor.Tag = "Amplitude";
            valueEditor.Width = channelGroup.channel[channelItemClone].pattern.AmplitudeEditRect.Width;
            valueEditor.Location = channelGroup.channel[channelItemClone].pattern.AmplitudeEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * channelGroup.channel[channelItemClone].pattern.AmplitudeEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = channelGroup.channel[channelItemClone].pattern.Amplitude.ToString();       
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            // Focus is needed so that leaving the box later fires LostFocus, which commits the
            // value and hides the editor.
            valueEditor.Focus();
        }

        /// <summary>
        /// Same setup for the DC level field, tagged "DCLevel"; typed values are stored without
        /// clamping.
        /// </summary>
        protected void ProcessDCLevelEdit()
        {
            valueEditor.Tag = "DCLevel";
            valueEditor.Width = channelGroup.channel[channelItemClone].pattern.dcLevelEditRect.Width;
            valueEditor.Location = channelGroup.channel[channelItemClone].pattern.dcLevelEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * channelGroup.channel[channelItemClone].pattern.dcLevelEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = channelGroup.channel[channelItemClone].pattern.DCLevel.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// Phase field, tagged "Phase". On commit, the value is also copied to the phase slot for
        /// the current sweep mode.
        /// </summary>
        protected void ProcessPhaselEdit()
        {
            valueEditor.Tag = "Phase";
            valueEditor.Width = channelGroup.channel[channelItemClone].pattern.phaseEditRect.Width;
            valueEditor.Location = channelGroup.channel[channelItemClone].pattern.phaseEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * channelGroup.channel[channelItemClone].pattern.phaseEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = channelGroup.channel[channelItemClone].pattern.Phase.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// Duty cycle field, tagged "DutyCycle"; values typed here are clamped to 0 to 100 when
        /// committed.
        /// </summary>
        protected void ProcessDutyCyleEdit()
        {
            valueEditor.Tag = "DutyCycle";
            valueEditor.Width = channelGroup.channel[channelItemClone].pattern.dutyCycleEditRect.Width;
            valueEditor.Location = channelGroup.channel[channelItemClone].pattern.dutyCycleEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * channelGroup.channel[channelItemClone].pattern.dutyCycleEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = channelGroup.channel[channelItemClone].pattern.DutyCycle.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// Gate ratio field. The box shows the GateRatio property, while the arrows adjust the
        /// gateRatioPercent field directly.
        /// </summary>
        protected void ProcessGateRatioEdit()
        {
            valueEditor.Tag = "GateRatio";
            valueEditor.Width = channelGroup.channel[channelItemClone].pattern.gateRatioEditRect.Width;
            valueEditor.Location = channelGroup.channel[channelItemClone].pattern.gateRatioEditRect.Location;
            valueEditor.Font = new Font("Lucida Console",
                0.5F * channelGroup.channel[channelItemClone].pattern.gateRatioEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = channelGroup.channel[channelItemClone].pattern.GateRatio.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// The base frequency edit takes its rectangle from timebase.sweep but shows
        /// timebase.Frequency, whereas the arrows change the frequency field.
        /// </summary>
        protected void ProcessBaseFrequencyEdit()
        {
            valueEditor.Tag = "BaseFrequency";
            valueEditor.Width = timebase.sweep.baseFrequencyEditRect.Width;
            valueEditor.Location = timebase.sweep.baseFrequencyEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * timebase.sweep.baseFrequencyEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = timebase.Frequency.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// Start frequency edit. It shows the raw startFrequency field, while the commit goes
        /// through the StartFrequency property.
        /// </summary>
        protected void ProcessStartFrequencyEdit()
        {
            valueEditor.Tag = "StartFrequency";
            valueEditor.Width = timebase.sweep.startFrequencyEditRect.Width;
            valueEditor.Location = timebase.sweep.startFrequencyEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * timebase.sweep.startFrequencyEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = timebase.sweep.startFrequency.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// End frequency edit. It shows endFrequency, and the commit goes through EndFrequency
        /// after clamping.
        /// </summary>
        protected void ProcessEndFrequencyEdit()
        {
            valueEditor.Tag = "EndFrequency";
            valueEditor.Width = timebase.sweep.endFrequencyEditRect.Width;
            valueEditor.Location = timebase.sweep.endFrequencyEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * timebase.sweep.endFrequencyEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = timebase.sweep.endFrequency.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// Sweep time edit; typed values are clamped to 0.1 to 100 when committed.
        /// </summary>
        protected void ProcessSweepTimeEdit()
        {
            valueEditor.Tag = "SweepTime";
            valueEditor.Width = timebase.sweep.sweepTimeEditRect.Width;
            valueEditor.Location = timebase.sweep.sweepTimeEditRect.Location;
            valueEditor.Font = new Font("Lucida Console", 0.5F * timebase.sweep.sweepTimeEditRect.Height, FontStyle.Bold, GraphicsUnit.Point, 0);
            valueEditor.Text = timebase.sweep.sweepTime.ToString();
            valueEditor.Enabled = true;
            valueEditor.Visible = true;
            valueEditor.Focus();
        }

        /// <summary>
        /// F5 drives the run and stop controls from the keyboard. Shift+F5 stops unless the status
        /// is already Stopped, and plain F5 runs unless it is already Started. Each case builds a
        /// single left click at the top-left corner of the matching display rectangle and passes it
        /// to the same handler the mouse uses. The method returns true only when it acted, so
        /// Shift+F5 while Stopped and F5 while Started both return false.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected bool ProcessF5KeyDown()
        {
            MouseEventArgs e;
            if (isShiftKeyPressed && activeStatus != ActiveStatus.Stopped)
            {
                // Delta 0 makes this synthetic event look like a plain click rather than a wheel
                // turn.
                e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.daqStop.X, displayRectangles.daqStop.Y, 0);
                ProcessDaqStopChange(e);
                return true;
            }
            else if (!isShiftKeyPressed && activeStatus != ActiveStatus.Started)
            {
                e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.daqRun.X, displayRectangles.daqRun.Y, 0);
                ProcessDaqRunChange(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pause/Break stops the output without the mouse. Like Shift+F5, it sends a synthetic
        /// click at the corner of the stop rectangle to ProcessDaqStopChange.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected bool ProcessBreakKeyDown()
        {
            // Break stops the output only while it runs (Started) and without Shift.
            if (!isShiftKeyPressed && activeStatus == ActiveStatus.Started)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.daqStop.X, displayRectangles.daqStop.Y, 0);
                ProcessDaqStopChange(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Holding Shift switches propertyIncrementLevel to Course, which changes the frequency
        /// arrow step until the key is released. Auto-repeated key-down messages simply set the
        /// same values again.
        /// </summary>
        protected bool ProcessShiftKeyDown()
        {
            isShiftKeyPressed = true;
            propertyIncrementLevel = PropertyIncrement.Course;
            return true;
        }

        /// <summary>
        /// Releasing Shift restores the Normal step level. The Course level stays in effect until a
        /// Shift key-up reaches this handler.
        /// </summary>
        protected bool ProcessShiftKeyUp()
        {
            isShiftKeyPressed = false;
            propertyIncrementLevel = PropertyIncrement.Normal;
            return true;
        }

        /// <summary>
        /// Filters raw key messages. WParam carries the Windows virtual-key code: 16 (Shift), 116
        /// (F5) and 19 (Pause/Break) are handled on key down, and only 16 on key up. The return
        /// value tells the caller whether the key was consumed. Every other key, and every other
        /// message type, returns false.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        public override bool ProcessKeyMessage(ref Message m)
        {
            bool retVal = false;
            int vkeyValue;
            if (m.Msg == WM_KEYDOWN)
            {
                vkeyValue = m.WParam.ToInt32();
                switch (vkeyValue)
                {
                    case 16:
                        retVal = ProcessShiftKeyDown();
                        return retVal;
                    case 116:
                        retVal = ProcessF5KeyDown();
                        return retVal;
                    // Pause is ignored while Shift is held, and the result then stays false.
                    case 19:
                        if (isShiftKeyPressed == false)
                        {
                            retVal = ProcessBreakKeyDown();
                        }
                        return retVal;
                    default:
                        // Any other key clears isCtrlKeyPressed, and this method never sets it.
                        isCtrlKeyPressed = false;
                        return retVal;
                }
            }
            else if (m.Msg == WM_KEYUP)
            {
                vkeyValue = m.WParam.ToInt32();
                switch (vkeyValue)
                {
                    case 16:
                        retVal = ProcessShiftKeyUp();
                        return retVal;
                    default:
                        return retVal;
                }
            }
            return retVal;
        }

        protected void valueEditor_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Commits the edit box when it loses focus, which also happens after Enter through
        /// valueEditor_KeyPress. The Tag set by a Process...Edit method picks the target, and an
        /// unmatched Tag changes nothing. Tag must already be set, because the ToString call on it
        /// sits outside the try.
        /// </summary>
        protected void valueEditor_LostFocus(object sender, EventArgs e)
        {
            String editType = valueEditor.Tag.ToString();
            String editBuffer = valueEditor.Text;
            // Convert.ToSingle parses with the current culture. Text it cannot read, including an
            // empty box, throws. The catch discards the exception, so the previous value stays.
            try
            {
                switch (editType)
                {
                    case "Amplitude":
                        float amplitude = System.Convert.ToSingle(editBuffer);
                        channelGroup.channel[channelItemClone].pattern.Amplitude = amplitude;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "DCLevel":
                        float dcLevel = System.Convert.ToSingle(editBuffer);
                        channelGroup.channel[channelItemClone].pattern.DCLevel = dcLevel;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "Phase":
                        float phase = System.Convert.ToSingle(editBuffer);
                        channelGroup.channel[channelItemClone].pattern.Phase = phase;
                        // The phase is kept separately for sweep off and sweep on. Besides Phase,
                        // only the slot for the current mode is updated.
                        if (timebase.sweep.sweepMode == SweepMode.Off)
                        {
                            channelGroup.channel[channelItemClone].pattern.sweepOffPhaseDegree = phase;
                        }
                        else
                        {
                            channelGroup.channel[channelItemClone].pattern.sweepOnPhaseDegree = phase;
                        }
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "DutyCycle":
                        // Typed duty cycles are clamped to 0 to 100: 120 becomes 100 and -5
                        // becomes 0.
                        float dutyCycle = (float)Math.Max(0, Math.Min(100, System.Convert.ToSingle(editBuffer)));
                        channelGroup.channel[channelItemClone].pattern.DutyCycle = dutyCycle;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "GateRatio":
                        float gateRatio = (float)Math.Max(0, Math.Min(100, System.Convert.ToSingle(editBuffer)));
                        channelGroup.channel[channelItemClone].pattern.GateRatio = gateRatio;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "BaseFrequency":
                        // Typed frequencies go through the same clamp as the arrows. With
                        // maxWaveformFrequency at 1000, typing 2500 stores 1000 and typing 0
                        // stores 0.1.
                        float baseFrequency = ProcessFrequencyRequest(System.Convert.ToSingle(editBuffer));
                        timebase.Frequency = baseFrequency;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "StartFrequency":
                        float startFrequency = ProcessFrequencyRequest(System.Convert.ToSingle(editBuffer));
                        timebase.sweep.StartFrequency = startFrequency;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "EndFrequency":
                        float endFrequency = ProcessFrequencyRequest(System.Convert.ToSingle(editBuffer));
                        timebase.sweep.EndFrequency = endFrequency;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    case "SweepTime":
                        // Sweep time is held within 0.1 to 100, so 0.01 becomes 0.1 and 250
                        // becomes 100.
                        float sweepTime = (float)Math.Max(0.1F, Math.Min(100, System.Convert.ToSingle(editBuffer)));
                        timebase.sweep.SweepTime = sweepTime;
                        OnPropertyChanged(ChangeNature.Pattern);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception) { }
            // The editor is hidden and disabled whether or not the value was accepted.
            valueEditor.Visible = false;
            valueEditor.Enabled = false;
        }

        /// <summary>
        /// Clamps a requested frequency to the range from 0.1 up to maxWaveformFrequency. Example:
        /// with a maximum of 500, 800 gives 500, 0.02 gives 0.1 and 42 stays 42. The lower bound
        /// wins, so if maxWaveformFrequency were below 0.1 the result would still be 0.1.
        /// </summary>
        protected float ProcessFrequencyRequest(float requestedFrequency)
        {
            float newRequestedFrequency = (float)Math.Max(0.1F, Math.Min(maxWaveformFrequency, requestedFrequency));
            return (float)Math.Max(0.1F, newRequestedFrequency);
        }

        /// <summary>
        /// Enter moves focus to displayPanel, taking it from the editor and so firing
        /// valueEditor_LostFocus to commit the value. Other keys are left to the text box.
        /// </summary>
        protected void valueEditor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                displayPanel.Focus();
            }
        }
    }
}
