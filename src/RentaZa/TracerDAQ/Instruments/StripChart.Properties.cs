/*
 * Sets and reports the strip chart's preset color palette and its acquisition duration. The
 * ColorScheme setter takes a preset and writes the background color, foreground color, contrast
 * factor and the colors of every channel, marker and alarm slot up to the maximum counts. It then
 * recomputes the fade color and raises a generic property change. It does all of this while
 * holding refreshMutex. The getter checks the active channels, markers and alarms, the fore and
 * back colors and the contrast factor against the stored preset, and overwrites the stored field
 * with Custom when any of them differs. ScanTimeSpan accepts durations from 1E-06 up to
 * maxScanTimeSpan, shortens a duration whose sample count at the current scan rate would exceed
 * maxBufferDataLength, and reports out-of-range values through OnInstrumentErrorOccurred instead
 * of throwing.
 */
namespace RentaZa.TracerDAQ.Instruments

{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public partial class StripChart : Graph, IOwner
    {
        /// <summary>
        /// RefreshProperties.Repaint makes the property grid redraw after a change. DefaultValue
        /// marks Lcd1 as the designer default, so Lcd1 is not serialized. Because the getter can
        /// report Custom while the field still held Lcd1, the value the designer compares against
        /// the default is the one the getter returns after its checks.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), Description("Specifies the color scheme."), DefaultValue(ColorScheme.Lcd1), Category("Appearance")]
        public override ColorScheme ColorScheme
        {
            // Reading the property also validates it. The stored preset is compared against the
            // live colors and contrast, and on any mismatch the field itself is overwritten with
            // Custom. The getter therefore has a side effect: every later read returns Custom
            // until the setter applies a preset again.
            get
            {
                // Holds the expected palette entry for the current index. The Black starting value
                // is replaced by every switch arm before it is compared.
                Color color;

                // The preset blocks are separate if statements, not an else-if chain. Once a block
                // demotes the field to Custom, the following blocks test for their own preset and
                // do not match, so only the block for the preset stored at entry does any
                // checking.
                if (this.colorScheme == ColorScheme.Rainbow)
                {
                    color = Color.Black;
                    // Only the active channels (numberOfChannelsClone) are compared, while the
                    // setter colors all maxChannels slots, so inactive slots never affect the
                    // result. With zero active channels this loop is skipped, and the markers,
                    // alarms, fore and back colors and contrast decide alone.
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        // Rainbow cycles four colors by index. Channel 5 gives 5 % 4 = 1 and must
                        // be Orange; channel 8 wraps back to 0 and must be Red.
                        switch ((channel % 4))
                        {
                            case 0:
                                color = Color.Red;
                                break;

                            case 1:
                                color = Color.Orange;
                                break;

                            case 2:
                                color = Color.Green;
                                break;

                            default:
                                color = Color.Blue;
                                break;
                        }
                        // This uses Color equality, which also compares the known-color identity.
                        // A color built with FromArgb that has the same ARGB value as Color.Red is
                        // not equal to Color.Red and still demotes the scheme. The loop keeps
                        // running after a mismatch; assigning Custom again changes nothing.
                        if (this.channelGroup.channel[channel].color != color)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    // In Rainbow, markers and alarms all share Navy, the same color as the
                    // foreground.
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Navy)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Navy)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    // ForeColor and BackColor are read through base, the same members the setter
                    // assigns, so the check sees exactly what the setter wrote unless something
                    // else changed them.
                    if (base.ForeColor != Color.Navy)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.White)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    // The contrast factor is compared exactly as a float, so it must hold the same
                    // literal the setter stores (0.55 for Rainbow). A nearby value produced any
                    // other way counts as a change.
                    if (this.contrastFactor != 0.55f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // BigTop expects channels to cycle Yellow, Red, Cyan, Orange by index % 4.
                if (this.colorScheme == ColorScheme.BigTop)
                {
                    color = Color.Black;
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        switch ((channel % 4))
                        {
                            case 0:
                                color = Color.Yellow;
                                break;

                            case 1:
                                color = Color.Red;
                                break;

                            case 2:
                                color = Color.Cyan;
                                break;

                            default:
                                color = Color.Orange;
                                break;
                        }
                        if (this.channelGroup.channel[channel].color != color)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    // All BigTop markers must be SlateBlue.
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.SlateBlue)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    // BigTop alarms use their own four-color cycle, which differs from the channel
                    // cycle only in the third slot. Alarm 2 must be Blue, whereas channel 2 must
                    // be Cyan.
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        switch ((alarm % 4))
                        {
                            case 0:
                                color = Color.Yellow;
                                break;

                            case 1:
                                color = Color.Red;
                                break;

                            case 2:
                                color = Color.Blue;
                                break;

                            default:
                                color = Color.Orange;
                                break;
                        }
                        if (this.alarmGroup.alarm[alarm].color != color)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    // A Lime foreground on a Black background with contrast 0.5 completes the
                    // BigTop signature.
                    if (base.ForeColor != Color.Lime)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.5f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // DeepSea and every preset after it use one color for channels, markers, alarms
                // and foreground alike. The presets differ only in that color, the background and
                // the contrast. Here everything is Aqua on Black at 0.7.
                if (this.colorScheme == ColorScheme.DeepSea)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Aqua)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Aqua)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Aqua)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Aqua)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.7f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // Lcd1, the designer default, is Black on Ivory at 0.55.
                if (this.colorScheme == ColorScheme.Lcd1)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.Ivory)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.55f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // Lcd2 matches Lcd1 except for its ARGB background. The setter builds that
                // background with the same FromArgb arguments, and two FromArgb colors with equal
                // ARGB compare equal, so an unedited chart still matches here.
                if (this.colorScheme == ColorScheme.Lcd2)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    // This literal must stay identical to the one in the setter's Lcd2 block. If
                    // the two differ, the getter reports Custom immediately after Lcd2 is applied.
                    if (base.BackColor != Color.FromArgb(0xff, 0xe3, 0xdb, 0xbb))
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.55f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // SeaGreen is again Black at 0.55 on its own ARGB background. Lcd1, Lcd2 and
                // SeaGreen are told apart only by BackColor.
                if (this.colorScheme == ColorScheme.SeaGreen)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Black)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    // This literal must stay identical to the one the setter's SeaGreen block
                    // writes.
                    if (base.BackColor != Color.FromArgb(0xff, 0xb8, 0xcc, 0xb7))
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.55f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // WhiteGold is all White on Black at 0.7.
                if (this.colorScheme == ColorScheme.WhiteGold)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.White)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.White)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.White)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.White)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.7f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // YellowGold uses one FromArgb color for every element. Both sides of each
                // comparison are unnamed ARGB colors, so equal components compare equal.
                if (this.colorScheme == ColorScheme.YellowGold)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.FromArgb(0xff, 0xff, 0xff, 0x80))
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.FromArgb(0xff, 0xff, 0xff, 0x80))
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.FromArgb(0xff, 0xff, 0xff, 0x80))
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.FromArgb(0xff, 0xff, 0xff, 0x80))
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.Black)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.7f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // NavyBlue shares Rainbow's Navy-on-White fore and back colors. It is
                // distinguished by Navy channels and a contrast of 0.6 instead of 0.55.
                if (this.colorScheme == ColorScheme.NavyBlue)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Navy)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Navy)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Navy)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Navy)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.White)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.6f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // Maroon is Maroon on White, with a contrast of 0.54.
                if (this.colorScheme == ColorScheme.Maroon)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.Maroon)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.Maroon)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.Maroon)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.Maroon)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.White)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.54f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // Midnight is LightSteelBlue on MidnightBlue at 0.6.
                if (this.colorScheme == ColorScheme.Midnight)
                {
                    for (int channel = 0; channel < this.channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (this.channelGroup.channel[channel].color != Color.LightSteelBlue)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int marker = 0; marker < this.markerGroup.numberOfMarkersClone; marker++)
                    {
                        if (this.markerGroup.marker[marker].color != Color.LightSteelBlue)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    for (int alarm = 0; alarm < this.alarmGroup.numberOfAlarmsClone; alarm++)
                    {
                        if (this.alarmGroup.alarm[alarm].color != Color.LightSteelBlue)
                        {
                            this.colorScheme = ColorScheme.Custom;
                        }
                    }
                    if (base.ForeColor != Color.LightSteelBlue)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (base.BackColor != Color.MidnightBlue)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                    if (this.contrastFactor != 0.6f)
                    {
                        this.colorScheme = ColorScheme.Custom;
                    }
                }
                // Returns the field after any demotion. A preset is returned only if every checked
                // element still matched it.
                return this.colorScheme;
            }
            // Applies a preset by overwriting the background, foreground, contrast and the colors
            // of every channel, marker and alarm slot, then refreshing the derived fade color.
            set
            {
                // Receives the per-index color for the cyclic presets before it is stored in a
                // slot.
                Color color;
                // Enum.IsDefined rejects numeric values with no named member, such as an arbitrary
                // int cast to ColorScheme. The error is raised with ErrorAction.NoAction, nothing
                // else changes, and the mutex is not taken on this path.
                if (!Enum.IsDefined(typeof(ColorScheme), value))
                {
                    base.OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorSchemeInvalid, "Invalid color scheme.", ErrorAction.NoAction);
                }
                else
                {
                    // The mutex is held for the whole palette rewrite and released after it,
                    // whether or not anything was applied.
                    base.refreshMutex.WaitOne();
                    // Work is skipped when the value equals the stored field or when its
                    // underlying value is zero. Because the field is only demoted to Custom when
                    // the getter runs, re-assigning the current preset after colors were edited by
                    // hand leaves those edits in place, unless the getter was read first. A
                    // defined value that no block below handles is stored without changing any
                    // color, but the fade color is still recomputed and the change is still
                    // raised.
                    if ((this.colorScheme != value) && (value != 0))
                    {
                        // The field is stored first so that each following if tests the new value
                        // and only the matching block writes colors.
                        this.colorScheme = value;
                        if (this.colorScheme == ColorScheme.Rainbow)
                        {
                            // These are the same background, foreground and contrast values the
                            // getter's Rainbow block checks. Changing a value here without
                            // changing the getter makes the chart read back as Custom.
                            base.BackColor = Color.White;
                            base.ForeColor = Color.Navy;
                            this.contrastFactor = 0.55f;
                            // Every slot up to maxChannels is recolored, not only the active ones.
                            // Channels enabled later already carry the preset colors, so the
                            // getter's check over the active count still passes after the count
                            // grows.
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                color = Color.Black;
                                // Same cycle as the getter uses: channel 6 gives 6 % 4 = 2 and is
                                // colored Green.
                                switch ((channel % 4))
                                {
                                    case 0:
                                        color = Color.Red;
                                        break;

                                    case 1:
                                        color = Color.Orange;
                                        break;

                                    case 2:
                                        color = Color.Green;
                                        break;

                                    default:
                                        color = Color.Blue;
                                        break;
                                }
                                this.channelGroup.channel[channel].color = color;
                            }
                            // Markers and alarms all get Navy, matching the getter's Rainbow
                            // expectations.
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Navy;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Navy;
                            }
                        }
                        // BigTop places the Lime foreground on a Black background with contrast
                        // 0.5.
                        if (this.colorScheme == ColorScheme.BigTop)
                        {
                            base.BackColor = Color.Black;
                            base.ForeColor = Color.Lime;
                            this.contrastFactor = 0.5f;
                            // Channels cycle Yellow, Red, Cyan, Orange, so channel 7 gives 7 % 4 =
                            // 3 and becomes Orange.
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                color = Color.Black;
                                switch ((channel % 4))
                                {
                                    case 0:
                                        color = Color.Yellow;
                                        break;

                                    case 1:
                                        color = Color.Red;
                                        break;

                                    case 2:
                                        color = Color.Cyan;
                                        break;

                                    default:
                                        color = Color.Orange;
                                        break;
                                }
                                this.channelGroup.channel[channel].color = color;
                            }
                            // All marker slots become SlateBlue.
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.SlateBlue;
                            }
                            // Alarms follow their own cycle: alarm 2 becomes Blue while channel 2
                            // is Cyan, exactly as the getter checks.
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                color = Color.Black;
                                switch ((alarm % 4))
                                {
                                    case 0:
                                        color = Color.Yellow;
                                        break;

                                    case 1:
                                        color = Color.Red;
                                        break;

                                    case 2:
                                        color = Color.Blue;
                                        break;

                                    default:
                                        color = Color.Orange;
                                        break;
                                }
                                this.alarmGroup.alarm[alarm].color = color;
                            }
                        }
                        // DeepSea sets one color, Aqua, for the foreground and every slot, on
                        // Black at 0.7.
                        if (this.colorScheme == ColorScheme.DeepSea)
                        {
                            base.BackColor = Color.Black;
                            base.ForeColor = Color.Aqua;
                            this.contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Aqua;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Aqua;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Aqua;
                            }
                        }
                        // Lcd1 sets Black on Ivory at 0.55 for the foreground and every slot.
                        if (this.colorScheme == ColorScheme.Lcd1)
                        {
                            base.BackColor = Color.Ivory;
                            base.ForeColor = Color.Black;
                            this.contrastFactor = 0.55f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Black;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Black;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Black;
                            }
                        }
                        // Lcd2 sets Black at 0.55 on the ARGB background that the getter's Lcd2
                        // block compares against.
                        if (this.colorScheme == ColorScheme.Lcd2)
                        {
                            base.BackColor = Color.FromArgb(0xff, 0xe3, 0xdb, 0xbb);
                            base.ForeColor = Color.Black;
                            this.contrastFactor = 0.55f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Black;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Black;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Black;
                            }
                        }
                        // SeaGreen sets Black at 0.55 on its own ARGB background. Only that
                        // background separates it from Lcd1 and Lcd2.
                        if (this.colorScheme == ColorScheme.SeaGreen)
                        {
                            base.BackColor = Color.FromArgb(0xff, 0xb8, 0xcc, 0xb7);
                            base.ForeColor = Color.Black;
                            this.contrastFactor = 0.55f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Black;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Black;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Black;
                            }
                        }
                        // WhiteGold sets White everywhere on Black at 0.7.
                        if (this.colorScheme == ColorScheme.WhiteGold)
                        {
                            base.BackColor = Color.Black;
                            base.ForeColor = Color.White;
                            this.contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.White;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.White;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.White;
                            }
                        }
                        // YellowGold creates the same ARGB color for the foreground and every
                        // slot, matching the getter's FromArgb comparisons.
                        if (this.colorScheme == ColorScheme.YellowGold)
                        {
                            base.BackColor = Color.Black;
                            base.ForeColor = Color.FromArgb(0xff, 0xff, 0xff, 0x80);
                            this.contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.FromArgb(0xff, 0xff, 0xff, 0x80);
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.FromArgb(0xff, 0xff, 0xff, 0x80);
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.FromArgb(0xff, 0xff, 0xff, 0x80);
                            }
                        }
                        // NavyBlue sets Navy on White like Rainbow but with Navy channels and
                        // contrast 0.6.
                        if (this.colorScheme == ColorScheme.NavyBlue)
                        {
                            base.BackColor = Color.White;
                            base.ForeColor = Color.Navy;
                            this.contrastFactor = 0.6f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Navy;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Navy;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Navy;
                            }
                        }
                        // Maroon sets Maroon on White with contrast 0.54, the only preset that
                        // uses that value.
                        if (this.colorScheme == ColorScheme.Maroon)
                        {
                            base.BackColor = Color.White;
                            base.ForeColor = Color.Maroon;
                            this.contrastFactor = 0.54f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.Maroon;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.Maroon;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.Maroon;
                            }
                        }
                        // Midnight sets LightSteelBlue on MidnightBlue at 0.6.
                        if (this.colorScheme == ColorScheme.Midnight)
                        {
                            base.BackColor = Color.MidnightBlue;
                            base.ForeColor = Color.LightSteelBlue;
                            this.contrastFactor = 0.6f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                this.channelGroup.channel[channel].color = Color.LightSteelBlue;
                            }
                            for (int marker = 0; marker < maxMarkers; marker++)
                            {
                                this.markerGroup.marker[marker].color = Color.LightSteelBlue;
                            }
                            for (int alarm = 0; alarm < maxAlarms; alarm++)
                            {
                                this.alarmGroup.alarm[alarm].color = Color.LightSteelBlue;
                            }
                        }
                        // Recomputed after the palette is written, so it blends the new ForeColor
                        // and BackColor with a factor of 0.5. It only runs when a change was
                        // applied.
                        base.basicFadeColor = Utility.ColorBlending(0.5f, base.ForeColor, base.BackColor);
                        // Raised while the mutex is still held, after all colors are in place.
                        base.OnPropertyChanged(ChangeNature.Generic);
                    }
                    // Releases the mutex taken above on every path that passed validation.
                    base.refreshMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The property grid repaints after a change, and a value of 100 seconds is treated as the
        /// designer default and not serialized.
        /// </summary>
        [Category("Daq"), Description("Specifies the amount of time (in seconds) to acquire data."), DefaultValue((float) 100f), RefreshProperties(RefreshProperties.Repaint)]
        public float ScanTimeSpan
        {
            // Returns the stored duration, which the setter keeps within the limits below.
            get
            {
                return this.scanTimeSpan;
            }
            // Accepts a duration in seconds. It clamps the value to the allowed range and to what
            // the buffer can hold at the current scan rate, and reports rejected values as
            // instrument errors rather than exceptions.
            set
            {
                // Values in [1E-06, maxScanTimeSpan] are accepted. In DesignMode any value passes
                // this test and is clamped into that range instead of raising an error.
                if (((value >= 1E-06f) && (value <= this.maxScanTimeSpan)) || this.DesignMode)
                {
                    // Only reachable in DesignMode: too small a value is raised to the
                    // one-microsecond floor.
                    if (value < 1E-06f)
                    {
                        value = 1E-06f;
                    }
                    // Only reachable in DesignMode: too large a value is lowered to
                    // maxScanTimeSpan.
                    if (value > this.maxScanTimeSpan)
                    {
                        value = this.maxScanTimeSpan;
                    }
                    // A value equal to the current one, after the range clamp, neither changes
                    // anything nor raises a notification.
                    if (value != this.scanTimeSpan)
                    {
                        // Caps the number of samples, duration times scanRate, at
                        // maxBufferDataLength. For example, with scanRate 1000 and
                        // maxBufferDataLength 50000, a request of 100 s gives 100000 > 50000, so
                        // the duration is cut to 50000 / 1000 = 50 s. This cut is silent: no error
                        // is reported, and the stored value ends up below the request.
                        if ((value * base.scanRate) > this.maxBufferDataLength)
                        {
                            value = this.maxBufferDataLength / base.scanRate;
                        }
                        // The stored value is the result after both clamps, so reading the
                        // property back can return less than was assigned.
                        this.scanTimeSpan = value;
                        // The change notification is raised even when the buffer cap brings the
                        // value back to the previous one.
                        base.OnPropertyChanged(ChangeNature.Generic);
                    }
                }
                else if (value < 1E-06f)
                {
                    // Reached outside DesignMode for values below one microsecond.
                    // InvariantCulture keeps the number's formatting independent of the user's
                    // locale, and the current value is left untouched.
                    base.OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanTimespanInvalid, string.Format(CultureInfo.InvariantCulture, "ScanTimeSpan too small ({0}s).\n\nThe minimum acquisition time supported by this device is 1µs.", new object[] { value }), ErrorAction.NoAction);
                }
                else
                {
                    // Any other rejected value lies above maxScanTimeSpan. Both the requested
                    // value and the limit are formatted into the message, and the current value is
                    // left untouched.
                    base.OnInstrumentErrorOccurred(InstrumentErrorCodes.ScanTimespanInvalid, string.Format(CultureInfo.InvariantCulture, "ScanTimeSpan too high ({0}s).\n\nThe maximum acquisition time supported by this device is {1}s,\ni.e. the equivalent in seconds of 999days, 23h, 59min and 59sec.", new object[] { value, this.maxScanTimeSpan }), ErrorAction.NoAction);
                }
            }
        }
    }
}
