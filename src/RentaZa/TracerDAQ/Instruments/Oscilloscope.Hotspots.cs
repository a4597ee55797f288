/*
 * Handles the oscilloscope control's mouse hotspots and keys. Mouse handlers get a MouseEventArgs
 * in which a zero Delta takes the click path and a nonzero Delta takes the wheel path, change
 * timebase, channel, trigger, math-channel or marker state in the shared channelGroup, markerGroup
 * and selection fields, and then call OnPropertyChanged or FastRefreshGraphics. Select handlers
 * write selection on a press, and the matching Change handlers read it while dragging, so a Select
 * must run before its Change has any effect. Ctrl and Shift set propertyIncrementLevel, which sets
 * how many steps each arrow handler takes per event. F5 and Pause build synthetic clicks on the
 * run and stop rectangles.
 */
namespace RentaZa.TracerDAQ.Instruments
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Reflection;
   using System.Windows.Forms;

   using Microsoft.DirectX.Direct3D;

   public partial class Oscilloscope : Graph, IOwner
   {
      //*******************************************************************
      protected void ProcessTimebaseUpArrowChange(MouseEventArgs e)
      {
         // The step count comes from PropertyIncrementValues.Timebase at the level that Ctrl
         // (Fine), Shift (Course) or neither (Normal) selects. If that entry is 3, one wheel notch
         // or click moves the scale three enum steps, unless a limit is reached first.
         int count =
            PropertyIncrementValues.Timebase[(int)propertyIncrementLevel];

         // On the up arrow, Delta >= 0 sends both a click (Delta 0) and a wheel-up notch to the
         // raising branch. Only a wheel-down notch lowers the scale here.
         if (e.Delta >= 0)
         {
            // suppressRefresh stays true for the whole step loop and is cleared before the single
            // PartialReset notification, so one event sends one notification however many steps it
            // takes.
            suppressRefresh = true;
            for (int i = 0; i < count; ++i)
            {
               // The limit is checked on every step, so a coarse step near To10sPerDiv stops at
               // To10sPerDiv instead of going past it.
               if ((int)timebase.scale < (int)TimebaseScale.To10sPerDiv)
               {
                  timebase.scale += 1;
                  // scaleClone is kept equal to scale after every step, so the saved copy always
                  // holds the last timebase reached.
                  timebase.scaleClone = timebase.scale;
               }
            }
            suppressRefresh = false;
            OnPropertyChanged(ChangeNature.PartialReset);
            if (e.Delta == 0)
            {
               // A click with the button still held starts mouseDownEventCloner. The Enabled check
               // keeps a timer that is already running from being started again.
               if (!mouseDownEventCloner.Enabled && m_mouseDown)
               {
                  mouseDownEventCloner.Start();
               }
            }
         }
         else
         {
            suppressRefresh = true;
            for (int i = 0; i < count; ++i)
            {
               // Lowering stops at To1µsPerDiv. Like the upper limit, it is checked on each step,
               // so extra steps past the limit do nothing.
               if ((int)timebase.scale > (int)TimebaseScale.To1µsPerDiv)
               {
                  timebase.scale -= 1;
                  timebase.scaleClone = timebase.scale;
               }
            }
            suppressRefresh = false;
            OnPropertyChanged(ChangeNature.PartialReset);
         }

         // The trigger wait limit depends on the timebase, so it is recomputed after every change
         // in either direction.
         SetWaitTimeTriggerLimit();
      }

      //*******************************************************************
      protected void ProcessTimebaseDownArrowChange(MouseEventArgs e)
      {
         int count =
            PropertyIncrementValues.Timebase[(int)propertyIncrementLevel];

         // This mirrors the up arrow with the directions swapped. Only Delta > 0 raises the scale,
         // and a click (Delta 0) lowers it, so the held-click timer start sits in the lowering
         // branch.
         if (e.Delta > 0)
         {
            suppressRefresh = true;
            for (int i = 0; i < count; ++i)
            {
               if ((int)timebase.scale < (int)TimebaseScale.To10sPerDiv)
               {
                  timebase.scale += 1;
                  timebase.scaleClone = timebase.scale;
               }
            }
            suppressRefresh = false;
            OnPropertyChanged(ChangeNature.PartialReset);
         }
         else
         {
            suppressRefresh = true;
            for (int i = 0; i < count; ++i)
            {
               if ((int)timebase.scale > (int)TimebaseScale.To1µsPerDiv)
               {
                  timebase.scale -= 1;
                  timebase.scaleClone = timebase.scale;
               }
            }
            suppressRefresh = false;
            OnPropertyChanged(ChangeNature.PartialReset);
            if (e.Delta == 0)
            {
               if (!mouseDownEventCloner.Enabled && m_mouseDown)
               {
                  mouseDownEventCloner.Start();
               }
            }
         }

         SetWaitTimeTriggerLimit();
      }

      //---------------------- Oscilloscope::SetWaitTimeTriggerLimit --------------------
      private void SetWaitTimeTriggerLimit()
      {
         if (triggerMode == TriggerMode.Normal)
         {
            // Converting Scale to its name and parsing it back as TimebaseScale gives the enum's
            // integer value, which is then used as the index into TimebaseValues.
            int index = Convert.ToInt32((TimebaseScale)Enum.Parse(typeof(TimebaseScale), timebase.Scale.ToString()));
            // In Normal trigger mode the limit is ten times the current per-division value, capped
            // at 1.0. For example, 0.01 gives 0.1, and 0.5 gives 5.0, which the cap turns into
            // 1.0.
            waitTimeTriggerLimit = (float)Math.Min(1.0F, timebase.TimebaseValues[index] * 10.0F);
         }
         else
         {
            // In every other trigger mode the limit is the cap value of 1.0.
            waitTimeTriggerLimit = 1.0F;
         }
      }

      //******************** Oscilloscope::ProcessTimebaseShowRateChange ********************
      protected void ProcessTimebaseShowRateChange(MouseEventArgs e)
      {
         // Clears both selection and its clone to 0. The mouse argument is not read.
         selectionClone = selection = 0;
      }

      //***************
      protected void ProcessChannelRangeUpArrowChange(MouseEventArgs e)
      {
         // The step count per event comes from the ChannelRange table, at the same Ctrl/Shift
         // level as the timebase handlers.
         int count = PropertyIncrementValues.ChannelRange[(int)propertyIncrementLevel];

         // A zero scale is replaced by the saved scaleClone before stepping. Without this, the
         // raise guard below, which needs scale > 0, would block every step.
         if ((int)channelGroup.channel[Channel.CurrentChannel].scale == 0)
         {
            channelGroup.channel[Channel.CurrentChannel].scale = channelGroup.channel[Channel.CurrentChannel].scaleClone;
         }

         // Wheel-up or a click raises the range. The step guard also needs scale below
         // To1000VPerDiv.
         if (e.Delta >= 0)
         {
            for (int k = 0; k < count; ++k)
            {
               // Steps happen only while scale lies strictly between 0 and To1000VPerDiv. Once a
               // step reaches To1000VPerDiv, the rest of the steps do nothing.
               if ((int)channelGroup.channel[Channel.CurrentChannel].scale < (int)ChannelScale.To1000VPerDiv && (int)channelGroup.channel[Channel.CurrentChannel].scale > 0)
               {
                  channelGroup.channel[Channel.CurrentChannel].scale += 1;
                  channelGroup.channel[Channel.CurrentChannel].scaleClone = channelGroup.channel[Channel.CurrentChannel].scale;
               }
            }
            // Range changes send a Generic notification, unlike timebase changes, which send
            // PartialReset.
            OnPropertyChanged(ChangeNature.Generic);
            if (e.Delta == 0)
            {
               if (!mouseDownEventCloner.Enabled && m_mouseDown)
               {
                  mouseDownEventCloner.Start();
               }
            }
         }
         else
         {
            for (int k = 0; k < count; ++k)
            {
               // Lowering stops at To1mVPerDiv, as from the down arrow.
               if ((int)channelGroup.channel[Channel.CurrentChannel].scale > (int)ChannelScale.To1mVPerDiv)
               {
                  channelGroup.channel[Channel.CurrentChannel].scale -= 1;
                  channelGroup.channel[Channel.CurrentChannel].scaleClone = channelGroup.channel[Channel.CurrentChannel].scale;
               }
            }
            OnPropertyChanged(ChangeNature.Generic);
         }
      }

      //***************
      protected void ProcessChannelRangeDownArrowChange(MouseEventArgs e)
      {
         // Same step count as the up arrow. Only the direction mapping differs.
         int count = PropertyIncrementValues.ChannelRange[(int)propertyIncrementLevel];

         // A zero scale is restored from scaleClone here as well, so both arrows start from the
         // saved range.
         if ((int)channelGroup.channel[Channel.CurrentChannel].scale == 0)
         {
            channelGroup.channel[Channel.CurrentChannel].scale = channelGroup.channel[Channel.CurrentChannel].scaleClone;
         }

         // On the down arrow, only a wheel-up notch raises the range. Clicks and wheel-down
         // notches lower it.
         if (e.Delta > 0)
         {
            for (int k = 0; k < count; ++k)
            {
               if ((int)channelGroup.channel[Channel.CurrentChannel].scale < (int)ChannelScale.To1000VPerDiv && (int)channelGroup.channel[Channel.CurrentChannel].scale > 0)
               {
                  channelGroup.channel[Channel.CurrentChannel].scale += 1;
                  channelGroup.channel[Channel.CurrentChannel].scaleClone = channelGroup.channel[Channel.CurrentChannel].scale;
               }
            }
            OnPropertyChanged(ChangeNature.Generic);
         }
         else
         {
            for (int k = 0; k < count; ++k)
            {
               // Lowering from the down arrow stops at To1mVPerDiv.
               if ((int)channelGroup.channel[Channel.CurrentChannel].scale > (int)ChannelScale.To1mVPerDiv)
               {
                  channelGroup.channel[Channel.CurrentChannel].scale -= 1;
                  channelGroup.channel[Channel.CurrentChannel].scaleClone = channelGroup.channel[Channel.CurrentChannel].scale;
               }
            }
            OnPropertyChanged(ChangeNature.Generic);
            // A held click on the down arrow starts mouseDownEventCloner, as the up arrow does in
            // its raising branch.
            if (e.Delta == 0)
            {
               if (!mouseDownEventCloner.Enabled && m_mouseDown)
               {
                  mouseDownEventCloner.Start();
               }
            }
         }
      }

      //****** Oscilloscope::ProcessChannelAutoScaleChange ******
      protected void ProcessChannelAutoScaleChange(MouseEventArgs e)
      {
         // Only clicks toggle auto scale. Wheel events on this hotspot are ignored.
         if (e.Delta == 0)
         {
            // A channel not on auto scale is switched to it. scaleClone is read after the
            // notification, so it stores currentAutoScale as it stands at that point. This is the
            // value a later range step or a second click restores.
            if (channelGroup.channel[Channel.CurrentChannel].scale != ChannelScale.ToAutoScale)
            {
               channelGroup.channel[Channel.CurrentChannel].scale = ChannelScale.ToAutoScale;
               OnPropertyChanged(ChangeNature.Generic);
               channelGroup.channel[Channel.CurrentChannel].scaleClone = channelGroup.channel[Channel.CurrentChannel].currentAutoScale;

               // Only switching auto scale on redraws at once. Switching it off relies on the
               // notification alone.
               FastRefreshGraphics();
            }
            else
            {
               // When the channel is already on auto scale, this restores the saved manual or
               // auto scale from scaleClone.
               channelGroup.channel[Channel.CurrentChannel].scale = channelGroup.channel[Channel.CurrentChannel].scaleClone;
               OnPropertyChanged(ChangeNature.Generic);
            }
         }
      }

      //****** Oscilloscope::ProcessChannelDisplayNameSelect ******
      protected void ProcessChannelDisplayNameSelect(MouseEventArgs e)
      {
         if (e.Delta == 0)
         {
            // Clicking the channel name opens the Channels menu page with channelItem set to the
            // current channel.
            menuPage = MenuPage.Channels;
            channelItem = Channel.CurrentChannel;
            OnPropertyChanged(ChangeNature.Generic);
         }
      }

      //****** Oscilloscope::ProcessChannelEnableChange ******
      protected void ProcessChannelEnableChange(MouseEventArgs e)
      {
         if (e.Delta == 0)
         {
            // Toggles the channel on or off and sends the ChannelEnable change kind rather than
            // Generic.
            channelGroup.channel[Channel.CurrentChannel].enabled = !channelGroup.channel[Channel.CurrentChannel].enabled;
            OnPropertyChanged(ChangeNature.ChannelEnable);
         }
      }

      //****** Oscilloscope::ProcessChannelMeasureChange ******
      protected void ProcessChannelMeasureChange(MouseEventArgs e)
      {
         if (e.Delta == 0)
         {
            // The measure flag toggled here is what ProcessMarkerSelect checks before it sets
            // readyForMarkerData.
            channelGroup.channel[Channel.CurrentChannel].measure = !channelGroup.channel[Channel.CurrentChannel].measure;
            OnPropertyChanged(ChangeNature.Generic);
         }
      }

      //****** Oscilloscope::ProcessChannelReferenceSelect ******
      protected void ProcessChannelReferenceSelect(MouseEventArgs e)
      {
         // Note that we can never select both ref traces simultaneously. Also, the channel must have refLength > zero.
         if ((int)selection != (int)(Channel.CurrentReference + Selection.Reference0) && channelGroup.channel[Channel.CurrentReference].refLength > 0 && channelGroup.channel[Channel.CurrentReference].recall)
         {
            // The selection value is Reference0 offset by CurrentReference. For example, reference
            // 1 gives Reference0 + 1. Nothing changes if that reference is already selected, holds
            // no data, or is not recalled.
            selection = (Selection)((int)Channel.CurrentReference + (int)Selection.Reference0);
         }
      }

      //****** Oscilloscope::ProcessChannelReferenceChange ******
      protected void ProcessChannelReferenceChange(MouseEventArgs e)
      {
         // Recall is cleared on every channel except the current one before the click is checked.
         // Afterwards at most the current channel can be recalled, even if the toggle below does
         // not run.
         for (int k = 0; k < channelGroup.numberOfChannels; ++k)
         {
            if (Channel.CurrentChannel != k)
            {
               channelGroup.GetChannel(k).recall = false;
            }
         }

         // Only a left click, with live vertex data and a stored reference on the current channel,
         // copies the reference and toggles its recall.
         if (e.Delta == 0 && e.Button == MouseButtons.Left && vertsDataLength > 0 && channelGroup.channel[Channel.CurrentChannel].refLength > 0)
         {
            // Copies each stored reference point into refCloneVerts. The loop runs over
            // refX.Length, and k is fixed to the current channel.
            for (int k = Channel.CurrentChannel, j = 0; j < channelGroup.channel[k].refX.Length; ++j)
            {
               refCloneVerts[j].X = channelGroup.channel[k].refX[j];
               refCloneVerts[j].Y = channelGroup.channel[k].refY[j];
               refCloneVerts[j].Z = channelGroup.channel[k].refZ[j];
               // Points stored in refBaseColor are drawn as a 50% blend of the channel colour and
               // the background. Every other point gets the background colour.
               if (channelGroup.channel[k].refColor[j] == channelGroup.channel[k].refBaseColor)
               {
                  refCloneVerts[j].Color = Utility.ColorBlending(0.5F, channelGroup.channel[k].color, this.BackColor);
               }
               else
               {
                  refCloneVerts[j].Color = this.BackColor.ToArgb();
               }
            }

            // Recall is toggled after the copy, so refCloneVerts already holds the current
            // reference when the notification fires.
            channelGroup.channel[Channel.CurrentChannel].recall = !channelGroup.channel[Channel.CurrentChannel].recall;
            OnPropertyChanged(ChangeNature.Generic);
         }
      }

      //****** Oscilloscope::ProcessChannelTriggerChange ******
      protected void ProcessChannelTriggerChange(MouseEventArgs e)
      {
         // With an external trigger source, clicks on a channel's trigger hotspot do nothing.
         if (triggerSource == TriggerSource.External)
         {
            return;
         }

         if (e.Delta == 0)
         {
            // A trigger mode with integer value 0 or 1 advances by one, for example 1 becomes 2.
            // Any other value goes back to TriggerMode.Auto. Both paths make the current channel
            // the trigger source.
            if ((int)channelGroup.channel[Channel.CurrentChannel].triggerMode >= 0 && (int)channelGroup.channel[Channel.CurrentChannel].triggerMode < 2)
            {
               channelGroup.channel[Channel.CurrentChannel].triggerMode += 1;
               if ((int)channelGroup.channel[Channel.CurrentChannel].triggerMode > 2)
               {
                  channelGroup.channel[Channel.CurrentChannel].triggerMode = TriggerMode.Auto;
               }
               else
               {
                  // The channel index is cast straight to TriggerSource, so source values 0 to n-1
                  // stand for channels 0 to n-1.
                  triggerSource = (TriggerSource)Channel.CurrentChannel;
               }
            }
            else
            {
               channelGroup.channel[Channel.CurrentChannel].triggerMode = TriggerMode.Auto;
               triggerSource = (TriggerSource)Channel.CurrentChannel;
            }
            // Trigger mode changes send PartialReset, the same kind used for timebase changes.
            OnPropertyChanged(ChangeNature.PartialReset);
         }
      }

      // **** Oscilloscope::ProcessChannelTriggerSlopeChange ****
      protected void ProcessChannelTriggerSlopeChange(MouseEventArgs e)
      {
         if (e.Delta == 0)
         {
            // A slope with integer value 0 becomes Falling. Any other value becomes Rising.
            if ((int)channelGroup.channel[Channel.CurrentChannel].triggerSlope == 0)
            {
               channelGroup.channel[Channel.CurrentChannel].triggerSlope = Slope.Falling;
            }
            else
            {
               channelGroup.channel[Channel.CurrentChannel].triggerSlope = Slope.Rising;
            }
            OnPropertyChanged(ChangeNature.PartialReset);
         }
      }

      //****** Oscilloscope::ProcessChannelTriggerLevelSelect ******
      protected void ProcessChannelTriggerLevelSelect(MouseEventArgs e)
      {
         // this code ensures that the Trigger Level Cursor will only be selected when
         // the double-click is used (since we are using a single click)!
         selection = (Selection)((int)Channel.CurrentChannel + (int)Selection.Trigger0Y);

         // On a double click, the trigger level of the selected channel is reset onto its trace: Y
         // position equals the channel position, and both delta and level are zero.
         if (e.Clicks == 2)
         {
            float y = PositionY(e.Y);
            // The selected index must be below numberOfChannelsClone, trigger must be allowed on
            // it, the channel must be enabled, and it must be the current trigger source.
            if (selection >= Selection.Trigger0Y && selection < Selection.Trigger0Y + channelGroup.numberOfChannelsClone && ChannelTriggerAllowed((int)selection - (int)Selection.Trigger0Y) && channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0Y))
            {
               channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYPosition = channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].position;
               channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYDelta = 0f;
               channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerLevel = 0f;

               // this block is *critical*, it saves having to move the mouse twice to make a selection active!
               if (y < channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYPosition - .05f || y > channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYPosition + .05f)
               {
                  displayPanel.Cursor = Cursors.Arrow;
               }
            }
         }
      }

      //****** Oscilloscope::ProcessChannelTriggerLevelChange ******
      protected void ProcessChannelTriggerLevelChange(MouseEventArgs e)
      {
         float x = PositionX(e.X);
         float y = PositionY(e.Y);

         // The same guard as the level Select. A drag on a channel that is not the trigger source,
         // or is disabled, changes nothing.
         if (selection >= Selection.Trigger0Y && selection < Selection.Trigger0Y + channelGroup.numberOfChannelsClone && channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0Y) && ChannelTriggerAllowed((int)selection - (int)Selection.Trigger0Y))
         {
            // persistTimer is stopped while the level is dragged. Nothing in this file restarts
            // it.
            if (persistTimer.Enabled)
            {
               persistTimer.Stop();
            }

            // Y is truncated down to hundredths. For example, 0.347 becomes 0.34, and -0.341
            // becomes -0.35, because Math.Floor rounds toward negative infinity.
            channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYPosition = (float)(Math.Floor(100.0F * y)) / 100.0F;
            // The delta is stored relative to the trace position, so ProcessChannelOffsetChange
            // can move the trigger along with the trace.
            channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYDelta = channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYPosition - channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].position;
            // The level is the delta divided by scaleFactor. For example, position 0.2 and trigger
            // Y 0.34 give a delta of 0.14, and a scaleFactor of 0.1 gives a level of 1.4.
            channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerLevel = channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].triggerYDelta / channelGroup.channel[(int)selection - (int)Selection.Trigger0Y].scaleFactor;

            FastRefreshGraphics();
         }
      }

      //****** Oscilloscope::ProcessChannelTriggerPositionSelect ******
      protected void ProcessChannelTriggerPositionSelect(MouseEventArgs e)
      {
         // this code ensures that the Trigger Level Cursor will only be selected when
         // the double-click is used (since we are using a single click)!
         selection = (Selection)((int)Channel.CurrentChannel + (int)Selection.Trigger0X);

         // A double click resets the selected channel's trigger X position to the centre, 0, if
         // the same guard as the level select passes.
         if (e.Clicks == 2)
         {
            float x = PositionX(e.X);
            if (selection >= Selection.Trigger0X && selection < Selection.Trigger0X + channelGroup.numberOfChannelsClone && ChannelTriggerAllowed((int)selection - (int)Selection.Trigger0X) && channelGroup.channel[(int)selection - (int)Selection.Trigger0X].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0X))
            {
               channelGroup.channel[(int)selection - (int)Selection.Trigger0X].triggerXPosition = 0f;

               // this block is *critical*, it saves having to move the mouse twice to make a selection active!
               if (x < channelGroup.channel[(int)selection - (int)Selection.Trigger0X].triggerXPosition - .04f || x > channelGroup.channel[(int)selection - (int)Selection.Trigger0X].triggerXPosition + .04f)
               {
                  displayPanel.Cursor = Cursors.Arrow;
               }
            }
         }
      }

      //****** Oscilloscope::ProcessChannelTriggerPositionChange ******
      protected void ProcessChannelTriggerPositionChange(MouseEventArgs e)
      {
         float x = PositionX(e.X);

         if (selection >= Selection.Trigger0X && selection < Selection.Trigger0X + channelGroup.numberOfChannelsClone && channelGroup.channel[(int)selection - (int)Selection.Trigger0X].enabled && triggerSource == (TriggerSource)((int)selection - (int)Selection.Trigger0X) && ChannelTriggerAllowed((int)selection - (int)Selection.Trigger0X))
         {
            if (persistTimer.Enabled)
            {
               persistTimer.Stop();
            }

            // X is truncated to hundredths and then clamped to [-1, 1]. For example, 1.237 becomes
            // 1.23 and then 1.0.
            float tmp = (float)(Math.Floor(100 * x)) / 100;
            channelGroup.channel[(int)selection - (int)Selection.Trigger0X].TriggerPosition = Math.Min(1.0F, Math.Max(-1.0F, tmp));

            FastRefreshGraphics();
         }
      }

      //****** Oscilloscope::ProcessChannelSelectChange ******
      protected void ProcessChannelSelectChange(MouseEventArgs e)
      {
         // this code ensures that a cursor will only be selected when the
         // double-click is used (since we are using a single click)!
         selection = Channel.CurrentChannel + Selection.Channel0;

         // On a double click, the selected channel's position toggles. A channel at 0 moves to its
         // stacked slot, and a channel already off centre goes back to 0.
         if (e.Clicks == 2 && selection >= Selection.Channel0 && selection < Selection.Channel0 + channelGroup.numberOfChannelsClone)
         {
            float y = PositionY(e.Y);

            // count holds the number of enabled channels before k. It is the slot index in the
            // stacking formula.
            int count = 0;
            for (int k = 0; k < channelGroup.numberOfChannelsClone; ++k)
            {
               if (channelGroup.channel[k].enabled)
               {

                  if ((int)selection == k + (int)Selection.Channel0)
                  {


                     if (channelGroup.channel[k].position == 0f)
                     {
                        // With N enabled channels, slot c sits at (2(N-c)-1)/N - 1. For N = 4,
                        // that gives 0.75, 0.25, -0.25 and -0.75, one band per channel from top to
                        // bottom. For N = 3, slot 1 comes out as 0.
                        channelGroup.channel[k].position = (2f * (m_EnabledChannels - count) - 1f) / m_EnabledChannels - 1;


                        // Trigger Y is the delta plus the new position. A sum outside [-1, 1] is
                        // divided by its absolute value, giving ±1. For example, 0.5 + 0.75 = 1.25
                        // becomes 1.0. A sum of 0 never reaches the division.
                        if (Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) <= 1F)
                        {
                           channelGroup.channel[k].triggerYPosition = channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position;
                        }
                        else
                        {
                           channelGroup.channel[k].triggerYPosition = (channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) / Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position);
                        }

                        // If the slot formula left the position at 0, the toggle had no visible
                        // effect. The code then gives slots to the following enabled channels that
                        // sit at 0, and moves selection to the first one whose slot is nonzero.
                        if (channelGroup.channel[k].position == 0f)
                        {
                           ++count;
                           for (int i = k + 1; i < channelGroup.numberOfChannelsClone; ++i)
                           {
                              if (channelGroup.channel[i].enabled)
                              {
                                 if (channelGroup.channel[i].position == 0f)
                                 {
                                    channelGroup.channel[i].position = (2f * (m_EnabledChannels - count) - 1f) / m_EnabledChannels - 1f;


                                    if (Math.Abs(channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position) <= 1F)
                                    {
                                       channelGroup.channel[i].triggerYPosition = channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position;
                                    }
                                    else
                                    {
                                       channelGroup.channel[i].triggerYPosition = (channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position) / Math.Abs(channelGroup.channel[i].triggerYDelta + channelGroup.channel[i].position);
                                    }

                                    if (channelGroup.channel[i].position != 0f)
                                    {
                                       // Selection moves to channel i, so a later drag moves that
                                       // channel instead of k.
                                       selection = (Selection)(i + (int)Selection.Channel0);
                                       break;
                                    }
                                 }
                                 ++count;
                              }
                           }

                           // If selection moved to another channel, the outer loop ends here,
                           // which skips ProcessScale and the count increment for k.
                           if (selection != (Selection)(k + (int)Selection.Channel0))
                           {
                              break;
                           }
                        }
                     }
                     else
                     {
                        // A channel that was off centre goes back to 0, and its trigger Y is
                        // clamped the same way as above.
                        channelGroup.channel[k].position = 0f;

                        if (Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) <= 1F)
                        {
                           channelGroup.channel[k].triggerYPosition = channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position;
                        }
                        else
                        {
                           channelGroup.channel[k].triggerYPosition = (channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) / Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position);
                        }
                     }

                     // ProcessScale runs for the toggled channel with the enabled-channel count,
                     // after its position has changed.
                     channelGroup.channel[k].ProcessScale(m_EnabledChannels);
                  }
                  ++count;
               }
            }

            // reset the cursor only if ****NO***** position is within range!
            bool activeSelect = false;
            // Looks for any enabled channel whose new position lies within ±0.05 of the click's Y.
            for (int k = 0; k < channelGroup.numberOfChannelsClone; ++k)
            {
               if (channelGroup.channel[k].enabled && y >= channelGroup.channel[k].position - .05f && y <= channelGroup.channel[k].position + .05f)
               {
                  activeSelect = true;
                  break;
               }
            }
            // The math trace counts as under the cursor only in the Professional edition and only
            // while it is enabled.
            if (Instrument.m_edition == Edition.Professional && !activeSelect && mathChannel.enabled && y >= mathChannel.position - .05f && y <= mathChannel.position + .05f)
            {
               activeSelect = true;
            }

            if (!activeSelect)
            {
               displayPanel.Cursor = Cursors.Arrow;
            }
         }
      }

      //****** Oscilloscope::ProcessChannelOffsetChange ******
      protected void ProcessChannelOffsetChange(MouseEventArgs e)
      {
         // A drag acts only if a channel was selected beforehand and that channel is enabled.
         if (selection >= Selection.Channel0 && selection < Selection.Channel0 + channelGroup.numberOfChannelsClone && channelGroup.channel[(int)selection - (int)Selection.Channel0].enabled)
         {
            float y = PositionY(e.Y);
            // Y is clamped to [-1, 1] before truncation. For example, 1.3 gives a position of 1.0.
            y = (float)Math.Min(1.0F, Math.Max(-1.0F, y));

            if (persistTimer.Enabled)
            {
               persistTimer.Stop();
            }

            channelGroup.channel[(int)selection - (int)Selection.Channel0].position = (float)(Math.Floor(100.0F * y)) / 100.0F;

            // The trigger keeps its triggerYDelta offset from the trace as the trace moves, and is
            // clamped to ±1 in the same way as in the select handler.
            if (Math.Abs(channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYDelta + channelGroup.channel[(int)selection - (int)Selection.Channel0].position) <= 1F)
            {
               channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYPosition = channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYDelta + channelGroup.channel[(int)selection - (int)Selection.Channel0].position;
            }
            else
            {
               channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYPosition = (channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYDelta + channelGroup.channel[(int)selection - (int)Selection.Channel0].position) / Math.Abs(channelGroup.channel[(int)selection - (int)Selection.Channel0].triggerYDelta + channelGroup.channel[(int)selection - (int)Selection.Channel0].position);
            }

            FastRefreshGraphics();
         }
      }

      //****** Oscilloscope::ProcessMathChannelSelectChange ******
      protected void ProcessMathChannelSelectChange(MouseEventArgs e)
      {
         // Selection becomes Math in every edition. Only the double-click work below is limited to
         // Professional.
         selection = Selection.Math;

         if (Instrument.m_edition == Edition.Professional && e.Clicks == 2)
         {
            float y = PositionY(e.Y);

            if (selection == Selection.Math && mathChannel.enabled)
            {
               // If the math trace is at 0, the math position is left alone. Instead, the first
               // enabled channel at 0 whose slot is nonzero gets that slot and takes the
               // selection. Channels whose slot is also 0 stay where they are.
               if (mathChannel.position == 0f)
               {
                  int count = 0;
                  for (int k = 0; k < channelGroup.numberOfChannelsClone; ++k)
                  {
                     if (channelGroup.channel[k].enabled)
                     {
                        if (channelGroup.channel[k].position == 0f)
                        {
                           channelGroup.channel[k].position = (2f * (m_EnabledChannels - count) - 1f) / m_EnabledChannels - 1;

                           if (Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) <= 1F)
                           {
                              channelGroup.channel[k].triggerYPosition = channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position;
                           }
                           else
                           {
                              channelGroup.channel[k].triggerYPosition = (channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position) / Math.Abs(channelGroup.channel[k].triggerYDelta + channelGroup.channel[k].position);
                           }

                           if (channelGroup.channel[k].position != 0f)
                           {
                              // Selection moves from Math to that channel, so the next drag moves
                              // the channel rather than the math trace.
                              selection = (Selection)((int)(k + Selection.Channel0));
                              break;
                           }
                        }
                        ++count;
                     }
                  }
               }
               else
               {
                  // A math trace that is off centre goes back to 0.
                  mathChannel.position = 0F;
               }

               // reset the cursor only if ****NO***** position is within range!
               bool activeSelect = false;
               // The cursor check matches the channel version, but the math trace counts without
               // an edition test because this block already runs only in Professional.
               for (int k = 0; k < channelGroup.numberOfChannelsClone; ++k)
               {
                  if (channelGroup.channel[k].enabled && y >= channelGroup.channel[k].position - .05f && y <= channelGroup.channel[k].position + .05f)
                  {
                     activeSelect = true;
                     break;
                  }
               }
               if (!activeSelect && y >= mathChannel.position - .05f && y <= mathChannel.position + .05f)
               {
                  activeSelect = true;
               }

               if (!activeSelect)
               {
                  displayPanel.Cursor = Cursors.Arrow;
               }
            }
         }
      }

      //****** Oscilloscope::ProcessMathChannelOffsetChange ******
      protected void ProcessMathChannelOffsetChange(MouseEventArgs e)
      {
         // Y is read and clamped to [-1, 1] before the guard, then truncated to hundredths for the
         // math position.
         float y = PositionY(e.Y);
         y = (float)Math.Min(1.0F, Math.Max(-1.0F, y));

         // Moves the math trace only while Math is selected and the math channel is enabled.
         if (selection == Selection.Math && mathChannel.enabled)
         {
            if (persistTimer.Enabled)
            {
               persistTimer.Stop();
            }

            mathChannel.position = (float)(Math.Floor(100.0F * y)) / 100.0F;

            FastRefreshGraphics();
         }
      }

      //****** Oscilloscope::ProcessMarkerSelect ******
      protected void ProcessMarkerSelect(MouseEventArgs e)
      {
         // this code ensures that a cursor will only be selected when the
         // double-click is used (since we are using a single click)!
         selection = Marker.CurrentMarker + Selection.Marker0;

         // readyForMarkerData is set when vertex data exists and at least one channel has measure
         // on. This handler never clears it.
         if (vertsDataLength > 0)
         {
            for (int i = 0; i < channelGroup.numberOfChannelsClone; ++i)
            {
               if (channelGroup.channel[i].measure)
               {
                  readyForMarkerData = true;
                  break;
               }
            }
         }

         // A double click flips the marker between vertical and horizontal and negates its
         // position. For example, a vertical marker at 0.3 becomes a horizontal marker at -0.3.
         if (e.Clicks == 2 && selection >= Selection.Marker0 && selection < Selection.Marker0 + maxMarkers)
         {
            if (markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation == Orientation.Vertical)
            {
               markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation = Orientation.Horizontal;
               markerGroup.marker[(int)selection - (int)Selection.Marker0].position *= -1;
            }
            else
            {
               markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation = Orientation.Vertical;
               markerGroup.marker[(int)selection - (int)Selection.Marker0].position *= -1;
            }
         }
      }

      //****** Oscilloscope::ProcessMarkerPositionChange ******
      protected void ProcessMarkerPositionChange(MouseEventArgs e)
      {
         float x = PositionX(e.X);
         float y = PositionY(e.Y);

         // A drag acts only on a marker that was selected by ProcessMarkerSelect and is enabled.
         if (selection >= Selection.Marker0 && selection < Selection.Marker0 + maxMarkers && markerGroup.marker[(int)selection - (int)Selection.Marker0].enabled)
         {
            if (persistTimer.Enabled)
            {
               persistTimer.Stop();
            }

            // Vertical markers follow the mouse X and horizontal markers follow the mouse Y. Both
            // are clamped to [-1, 1] and truncated to hundredths.
            if (markerGroup.marker[(int)selection - (int)Selection.Marker0].orientation == Orientation.Vertical)
            {
               x = (float)Math.Min(1.0F, Math.Max(-1.0F, x));
               markerGroup.marker[(int)selection - (int)Selection.Marker0].position = (float)(Math.Floor(100.0F * x)) / 100.0F;
            }
            else
            {
               y = (float)Math.Min(1.0F, Math.Max(-1.0F, y));
               markerGroup.marker[(int)selection - (int)Selection.Marker0].position = (float)(Math.Floor(100.0F * y)) / 100.0F;
            }

            // New marker readings are requested after a move only when vertex data exists.
            if (vertsDataLength > 0)
            {
               readyForMarkerData = true;
            }

            FastRefreshGraphics();
         }
      }

      //*****************************************************************************

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected bool ProcessF5KeyDown()
      {
         MouseEventArgs e;

         // Shift+F5 stops a capture that is not already stopped. F5 on its own starts one that is
         // not already scanning. In any other case, false is returned and nothing happens.
         if (isShiftKeyPressed && activeStatus != ActiveStatus.Stopped)
         {
            // Builds a left single click with zero Delta at the DaqStop rectangle's corner, so
            // ProcessDaqStopChange runs as if that button had been clicked.
            e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.DaqStop.X, displayRectangles.DaqStop.Y, 0);
            ProcessDaqStopChange(e);
            return true;
         }
         else if (!isShiftKeyPressed && activeStatus != ActiveStatus.Scanning)
         {
            // Likewise, this builds a click at the DaqRun rectangle's corner for
            // ProcessDaqRunChange.
            e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.DaqRun.X, displayRectangles.DaqRun.Y, 0);
            ProcessDaqRunChange(e);
            return true;
         }
         return false;
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected bool ProcessBreakKeyDown()
      {
         // Pause works while a capture runs (not Stopped) without Shift; it acts like clicking Stop.
         if (!isShiftKeyPressed && activeStatus != ActiveStatus.Stopped)
         {
            // Sends the same synthetic Stop click that Shift+F5 uses.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, displayRectangles.DaqStop.X, displayRectangles.DaqStop.Y, 0);
            ProcessDaqStopChange(e);
            return true;
         }

         return false;
      }

      // Process Windows keyboard events
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      public override bool ProcessKeyMessage(ref Message m)
      {
         // Holds the chosen handler's return value. The Ctrl handlers return false, the Shift
         // handlers return true, and unhandled keys leave it false.
         bool refresh = false;

         if (m.Msg == WM_KEYDOWN)
         {
            // For key messages, WParam holds the virtual-key code, which is compared against the
            // Keys enum values.
            int keyValue = m.WParam.ToInt32();

            switch (keyValue)
            {
               case (int)Keys.ControlKey:
                  refresh = ProcessCtrlKeyDown();
                  break;

               case (int)Keys.ShiftKey:
                  refresh = ProcessShiftKeyDown();
                  break;

               case (int)Keys.C:
                  refresh = ProcessCKeyDown();                  // Clear
                  break;

               case (int)Keys.F5:
                  refresh = ProcessF5KeyDown();
                  break;

               case (int)Keys.Pause:
                  if (!isShiftKeyPressed)                             // BreakKey
                  {
                     refresh = ProcessBreakKeyDown();
                  }
                  break;

               default:
                  // Any other key clears isCtrlKeyPressed, but propertyIncrementLevel stays Fine
                  // until the Ctrl key-up arrives.
                  isCtrlKeyPressed = false;
                  break;
            }
         }
         else if (m.Msg == WM_KEYUP)
         {
            int keyValue = m.WParam.ToInt32();

            // Only Ctrl and Shift key-ups are handled, because they reset the step level. Other
            // key-ups return false.
            if (keyValue == (int)Keys.ControlKey)
            {
               refresh = ProcessCtrlKeyUp();
            }
            else if (keyValue == (int)Keys.ShiftKey)
            {
               refresh = ProcessShiftKeyUp();
            }
         }

         return refresh;
      }

      //****************
      protected bool ProcessCtrlKeyDown()
      {
         isCtrlKeyPressed = true;
         // While Ctrl is held, the arrow handlers use the Fine entries of the increment tables.
         propertyIncrementLevel = PropertyIncrement.Fine;
         return false;
      }

      //****************
      protected bool ProcessCtrlKeyUp()
      {
         isCtrlKeyPressed = false;
         // Releasing either modifier sets the level back to Normal, even if the other is still
         // held. If Ctrl and Shift are both held, the one pressed last sets the level.
         propertyIncrementLevel = PropertyIncrement.Normal;
         return false;
      }

      //****************
      protected bool ProcessShiftKeyDown()
      {
         isShiftKeyPressed = true;
         // While Shift is held, the arrow handlers use the Course entries. This handler returns
         // true, unlike the Ctrl handlers.
         propertyIncrementLevel = PropertyIncrement.Course;
         return true;
      }

      //****************
      protected bool ProcessShiftKeyUp()
      {
         isShiftKeyPressed = false;
         propertyIncrementLevel = PropertyIncrement.Normal;
         return true;
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void ZoomIn()
      {
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void ZoomOut()
      {
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      protected override void ZoomNormal()
      {
      }

      //****************
      // Oscilloscope
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      private void oscilloscopeContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // The context menu does not open while zoomLevel is below 1.
         e.Cancel = (zoomLevel < 1);
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
      {
         // Redraws after the zoom call so the display matches the new zoom state.
         ZoomOut();
         FastRefreshGraphics();
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      private void zoomNormalToolStripMenuItem_Click(object sender, EventArgs e)
      {
         ZoomNormal();
         FastRefreshGraphics();
      }

      //****************
      [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
      private void displayPanel_SizeChanged(object sender, EventArgs e)
      {
         // Sizes below 16 pixels in either dimension are ignored, so the edit box is not resized
         // into a tiny panel.
         if (this.Width < 16 || this.Height < 16)
         {
            return;
         }

         // refreshMutex is held while the channel name edit box is resized and moved. WaitOne
         // blocks until the mutex is free, and the release below must run on this same thread.
         refreshMutex.WaitOne();

         if (channelNameEdit.Visible)
         {
            // The font size and box width scale with m_DxMFont through FixDeltaY and FixDeltaX, so
            // the edit box tracks the panel's current size.
            channelNameEdit.Font = new System.Drawing.Font("Lucida Console", FixDeltaY(1.5F * m_DxMFont) + .5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            channelNameEdit.Width = FixDeltaX(9.5F * m_DxMFont);
            // The box is placed relative to alphaFactor and near the top of the panel, in
            // transformed coordinates from FixTransX and FixTransY.
            channelNameEdit.Location = new Point(FixTransX(alphaFactor - 18.75F * m_DxMFont), FixTransY(0.25F));
         }


         refreshMutex.ReleaseMutex();
      }

      //---------------------------- Oscilloscope::AcquireDaqMutex -----------------------------
      // wrapper function
      private bool AcquireDaqMutex()
      {
         // Blocks with no timeout until the calling thread owns daqModuleMutex, then returns true.
         // Each successful acquire needs one ReleaseDaqMutex on the same thread.
         bool returnValue = daqModuleMutex.WaitOne();

         return returnValue;
      }

      //---------------------------- Oscilloscope::AcquireDaqMutex -----------------------------
      // wrapper function
      private bool AcquireDaqMutex(int timeOut, bool exitContext)
      {
         // Waits up to timeOut milliseconds and returns false if the mutex was not acquired, in
         // which case ReleaseDaqMutex must not be called. exitContext is passed straight to
         // WaitOne.
         bool returnValue = daqModuleMutex.WaitOne(timeOut, exitContext);

         return returnValue;
      }

      //---------------------------- Oscilloscope::ReleaseDaqMutex -----------------------------
      // wrapper function
      private void ReleaseDaqMutex()
      {
         // ReleaseMutex must be called by the thread that owns the mutex, once for each successful
         // AcquireDaqMutex.
         daqModuleMutex.ReleaseMutex();
      }
   }
}
