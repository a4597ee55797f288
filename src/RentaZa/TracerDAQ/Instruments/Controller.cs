/*
 * Implements a display instrument that applies named color schemes, selects a DAQ generator, steps
 * a selected channel index from arrow hotspots, and keeps a Direct3D device alive through loss,
 * reset and shutdown. A scheme is applied through the ColorScheme setter, which writes the back,
 * fore and channel colors and the contrast factor in one pass. The getter compares those values
 * back against the preset and falls back to Custom once any of them has drifted. Device handling
 * runs through GlobalStop, OnDeviceLost, OnDeviceReset and RefreshGraphics, with refreshMutex
 * serializing scheme changes and device disposal. Wheel and click input on the arrow hotspots are
 * routed through ProcessChannelUpArrowChange and ProcessChannelDownArrowChange, which keep
 * channelItem within the active channel count.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class Controller : Instrument
    {

        /// <summary>
        /// Backing field for the DaqGenerator property. It is changed only through the setter,
        /// which raises a FullReset change.
        /// </summary>
        internal DaqGenerator daqGenerator;
        /// <summary>
        /// Timestamp of the previous wheel event. OnDisplayMouseWheel measures the interval from
        /// this value to adjustCurrentTime and then copies the current time into it.
        /// </summary>
        protected double adjustPreviousTime;
        protected double adjustCurrentTime;
        #region Protected Class Members
        protected Range[] daqChannelRanges;
        protected Microsoft.DirectX.Direct3D.VertexBuffer zeroPosition;
        protected ProcessValueEditDelegate processValueEditHandler;
        #endregion
        #region Private Class Members
        IContainer components = null;
        #endregion
        #region Protected Disposal Method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose; when called from a
            // finalizer, only the base class cleans up.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Unmodified Code
        /// <summary>
        /// Designer layout code. BeginInit and EndInit bracket the setup of mouseDownEventCloner,
        /// and layout stays suspended until all properties are set so that only one layout pass
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).BeginInit();
            this.SuspendLayout();
            // 
            // Controller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "Controller";
            ((System.ComponentModel.ISupportInitialize)(this.mouseDownEventCloner)).EndInit();
            this.ResumeLayout(false);

       }
        #endregion
        #region Internal Structures
        /// <summary>
        /// Holds the hit areas for the run, stop and channel-enable controls and the two
        /// channel-number arrows, so mouse positions can be tested against them.
        /// </summary>
        internal class DisplayRectangles
        {
            internal Rectangle daqRun;
            internal Rectangle daqStop;
            internal Rectangle channelEnable;
            internal Rectangle channelNumberUpArrow;
            internal Rectangle channelNumberDownArrow;
        }
        #endregion
        /// <summary>
        /// Step size chosen from the wheel-event rate. It starts at Medium until the first wheel
        /// event reclassifies it.
        /// </summary>
        internal AdjustLevel adjustLevel = AdjustLevel.Medium;

        #region Constructor

        public Controller()
        {
        }
        #endregion
        #region Record - Controller specific
        /// <summary>
        /// Gets and sets the color scheme.
        /// </summary>
        /// <value>The ColorScheme type.</value>
        [DefaultValue(typeof(RentaZa.TracerDAQ.Instruments.ColorScheme), "Lcd1")]
        [Description("Specifies the color scheme.")]
        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public override RentaZa.TracerDAQ.Instruments.ColorScheme ColorScheme
        {
            // The getter checks the preset colors again before reporting a named scheme. If any
            // active channel color, the ForeColor, the BackColor or contrastFactor differs from
            // the preset, the stored field itself is set to Custom, so the downgrade persists.
            // Only the first numberOfChannelsClone channels are compared.
            get
            {
                // Rainbow cycles four colors by channel index modulo 4. For example, channel 5
                // gives 5 % 4 = 1, so its color must be Orange for the scheme to stay Rainbow.
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Rainbow)
                {
                    Color color = Color.Black;
                    // Once colorScheme turns Custom inside this loop, the remaining checks in this
                    // block still run, but none of the later scheme blocks match, because their
                    // conditions test the already downgraded field.
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        switch (channel % 4)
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
                            case 3:
                                color = Color.Blue;
                                break;
                        }
                        if (channelGroup.channel[channel].color != color)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;

                    }
                    if (this.ForeColor != Color.Navy)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.White)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    // The contrast check uses exact float equality against the same literal the
                    // setter assigns. Any contrastFactor computed some other way counts as a
                    // departure from the preset.
                    if (contrastFactor != 0.55f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                // BigTop uses the same modulo-4 cycle as Rainbow with a different palette. For
                // example, channel 6 gives 6 % 4 = 2 and must be Cyan.
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.BigTop)
                {
                    Color color = Color.Black;
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        switch (channel % 4)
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
                            case 3:
                                color = Color.Orange;
                                break;
                        }
                        if (channelGroup.channel[channel].color != color)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;

                    }
                    if (this.ForeColor != Color.Lime)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.5f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                // The single-color schemes from here on require every active channel to carry one
                // uniform color that matches the preset.
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.DeepSea)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Aqua)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Aqua)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.7f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Lcd1)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Black)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.Ivory)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.5f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Lcd2)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Black)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    // Lcd2 and SeaGreen compare against explicit ARGB values, so a back color that
                    // only looks the same but is a different named or system color will still
                    // downgrade to Custom.
                    if (this.BackColor != Color.FromArgb(0xFF, 0xE3, 0xDB, 0xBB))
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.55f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.SeaGreen)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Black)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.FromArgb(0xFF, 0xB8, 0xCC, 0xB7))
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.55f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.WhiteGold)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.White)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.White)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.7f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
               }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.YellowGold)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.FromArgb(0xFF, 0xFF, 0xFF, 0x80))
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.FromArgb(0xFF, 0xFF, 0xFF, 0x80))
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.Black)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.7f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.NavyBlue)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Navy)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Navy)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.White)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.6f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Maroon)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.Maroon)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.Maroon)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.White)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.54f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Midnight)
                {
                    for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    {
                        if (channelGroup.channel[channel].color != Color.LightSteelBlue)
                            colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    }
                    if (this.ForeColor != Color.LightSteelBlue)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (this.BackColor != Color.MidnightBlue)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                    if (contrastFactor != 0.6f)
                        colorScheme = RentaZa.TracerDAQ.Instruments.ColorScheme.Custom;
                }
                // Returns the field after any downgrade, so reading the property can change state
                // that later reads will see.
                return colorScheme;
            }
            set
            {
                // Undefined enum values never reach the mutex; they are reported through the
                // instrument error path and leave the current state unchanged.
                if (Enum.IsDefined(typeof(RentaZa.TracerDAQ.Instruments.ColorScheme), value))
                {
                    // The scheme change holds refreshMutex, so a refresh or device disposal that
                    // takes the same mutex cannot observe a half-applied set of colors.
                    refreshMutex.WaitOne();
                    // Assigning Custom, or assigning the scheme already stored in the field, skips
                    // the whole block and raises no property change. Custom is only ever produced
                    // by the getter's drift checks.
                    if ((colorScheme != value) && (value != RentaZa.TracerDAQ.Instruments.ColorScheme.Custom))
                    {
                        colorScheme = value;
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Rainbow)
                        {
                            BackColor = System.Drawing.Color.White;
                            ForeColor = System.Drawing.Color.Navy;
                            contrastFactor = 0.55f;
                            // The setter writes all maxChannels channels, while the getter checks
                            // only the active numberOfChannelsClone. Channels that are enabled
                            // later therefore already carry the scheme color.
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                Color color = Color.Black;
                                switch (channel % 4)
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
                                    case 3:
                                        color = Color.Blue;
                                        break;
                                }
                                channelGroup.channel[channel].color = color;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.BigTop)
                        {
                            BackColor = System.Drawing.Color.Black;
                            ForeColor = System.Drawing.Color.Lime;
                            contrastFactor = 0.5f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                Color color = Color.Black;
                                switch (channel % 4)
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
                                    case 3:
                                        color = Color.Orange;
                                        break;
                                }
                                channelGroup.channel[channel].color = color;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.DeepSea)
                        {
                            BackColor = System.Drawing.Color.Black;
                            ForeColor = System.Drawing.Color.Aqua;
                            contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Aqua;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Lcd1)
                        {
                            BackColor = System.Drawing.Color.Ivory;
                            ForeColor = System.Drawing.Color.Black;
                            contrastFactor = 0.5f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Black;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Lcd2)
                        {
                            BackColor = System.Drawing.Color.FromArgb(0xFF, 0xE3, 0xDB, 0xBB);
                            ForeColor = System.Drawing.Color.Black;
                            contrastFactor = 0.55f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Black;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.SeaGreen)
                        {
                            BackColor = System.Drawing.Color.FromArgb(0xFF, 0xB8, 0xCC, 0xB7);
                            ForeColor = System.Drawing.Color.Black;
                            contrastFactor = 0.55f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Black;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.WhiteGold)
                        {
                            BackColor = System.Drawing.Color.Black;
                            ForeColor = System.Drawing.Color.White;
                            contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.White;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.YellowGold)
                        {
                            BackColor = System.Drawing.Color.Black;
                            ForeColor = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF, 0x80);
                            contrastFactor = 0.7f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF, 0x80);
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.NavyBlue)
                        {
                            BackColor = System.Drawing.Color.White;
                            ForeColor = System.Drawing.Color.Navy;
                            contrastFactor = 0.6f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Navy;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Maroon)
                        {
                            BackColor = System.Drawing.Color.White;
                            ForeColor = System.Drawing.Color.Maroon;
                            contrastFactor = 0.54f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.Maroon;
                            }
                        }
                        if (colorScheme == RentaZa.TracerDAQ.Instruments.ColorScheme.Midnight)
                        {
                            BackColor = System.Drawing.Color.MidnightBlue;
                            ForeColor = System.Drawing.Color.LightSteelBlue;
                            contrastFactor = 0.6f;
                            for (int channel = 0; channel < maxChannels; channel++)
                            {
                                channelGroup.channel[channel].color = System.Drawing.Color.LightSteelBlue;
                            }
                        }

                        // The fade color is recomputed after ForeColor and BackColor are final, as
                        // an equal blend of the two. For example, a Black fore on a White back
                        // yields a mid gray.
                        basicFadeColor = Utility.ColorBlending(0.5f, ForeColor, BackColor);

                        // A Generic change is raised once, after all colors are written, rather
                        // than once per channel.
                        OnPropertyChanged(ChangeNature.Generic);
                    }
                    // The release runs whether or not the block was entered, which keeps the
                    // WaitOne and ReleaseMutex calls paired.
                    refreshMutex.ReleaseMutex();
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorSchemeInvalid, "Invalid color scheme.", ErrorAction.NoAction);
                }
            }
        }
        /// <summary>
        /// Gets and sets the daq generator.
        /// </summary>
        /// <value>The DaqGenerator type.</value>
        [Category("Daq")]
        [DefaultValue(DaqGenerator.Internal)]
        [Description("Specifies the daq generator.")]
        public DaqGenerator DaqGenerator
        {
            get
            {
                return daqGenerator;
            }
            set
            {
                if (Enum.IsDefined(typeof(DaqGenerator), value))
                {
                    // Only an actual change triggers a FullReset, which is a heavier notification
                    // than the Generic one used for scheme and channel changes.
                    if (daqGenerator != value)
                    {
                        daqGenerator = value;
                        OnPropertyChanged(ChangeNature.FullReset);
                    }
                }
                else
                {
                    OnInstrumentErrorOccurred(InstrumentErrorCodes.DaqGeneratorInvalid, "Invalid DaqGenerator.", ErrorAction.NoAction);
                }
            }
        }
        #endregion
        #region Delegates
        protected delegate void ProcessValueEditDelegate();
        #endregion
        #region Single Instance of Instrument
        /// <summary>
        /// Reports the channel names to other modules. The list is built fresh on each call, so
        /// callers can modify it without affecting the channel group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override List<string> GetItemNames(ModuleType callerModuleType)
        {
            List<string> list = new List<string>();
            
            // Only Primary modules get the channel names. Every other caller gets an empty list,
            // matching the zero count from GetNumberOfItems.
            if (callerModuleType == ModuleType.Primary)
            {
                // Names are returned in channel index order for the active channels only, so
                // position i in the list matches channel i.
                for (int channel = 0; channel < channelGroup.numberOfChannelsClone; channel++)
                    list.Add(channelGroup.channel[channel].name);
            }
            return list;
        }
        /// <summary>
        /// Must stay consistent with GetItemNames: Primary callers get the active channel count and
        /// all others get zero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNumberOfItems(ModuleType callerModuleType)
        {
            if (callerModuleType == ModuleType.Primary)
                return channelGroup.numberOfChannelsClone;
            return 0;
        }
        #endregion
        #region Instrument Overrides
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void GlobalStop()
        {
            // The flag is set before any waiting so that input handlers such as
            // OnDisplayMouseWheel start bailing out immediately while shutdown proceeds.
            globalStop = true;
            // Polls daqModuleMutex with a zero timeout and pumps window messages between attempts.
            // This keeps the UI thread responsive instead of blocking while another holder
            // finishes its work.
            while (!daqModuleMutex.WaitOne(0, true) == true)
                Application.DoEvents();
            // Lock order here is daqModuleMutex first, then refreshMutex. Releases happen in the
            // reverse order.
            refreshMutex.WaitOne();
            if ((device != null) && (!device.Disposed))
                device.Dispose();
            // The field is cleared even if the device was already disposed, so RefreshGraphics
            // returns early on its null check from now on.
            device = null;
            refreshMutex.ReleaseMutex();
            daqModuleMutex.ReleaseMutex();
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnDeviceLost(object sender, EventArgs e)
        {
            // Font resources tied to the device must be released before a reset. OnDeviceReset
            // restores them.
            if ((this.defaultFont != null) && (!this.defaultFont.Disposed))
                this.defaultFont.OnLostDevice();
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnDeviceReset(object sender, EventArgs e)
        {
            // A Direct3D reset discards render states and transforms, so all of them are reapplied
            // here on every reset.
            Microsoft.DirectX.Direct3D.Device device = (Microsoft.DirectX.Direct3D.Device)sender;
            device.RenderState.CullMode = (Microsoft.DirectX.Direct3D.Cull.None);
            device.RenderState.Lighting = false;
            device.RenderState.PointSizeMin = 1.0f;
            device.RenderState.PointSizeMax = 2.0f;
            device.RenderState.AlphaBlendEnable = false;
            device.RenderState.SourceBlend = (Microsoft.DirectX.Direct3D.Blend.SourceAlpha);
            device.RenderState.DestinationBlend = (Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha);
            // The world transform scales x and y by the instrument's coefficients and leaves z at
            // 1.
            device.Transform.World = Microsoft.DirectX.Matrix.Scaling(m_XScalingCoeficient, m_YScalingCoeficient, 1.0f);
            // The camera sits at z = -2 looking at the origin with y up, paired with a 60-degree
            // (PI/3) field of view, an aspect ratio of 1, and near and far planes at 1 and 100.
            device.Transform.View = Microsoft.DirectX.Matrix.LookAtLH(new Microsoft.DirectX.Vector3(0.0f, 0.0f, -2.0f),
                                                                      new Microsoft.DirectX.Vector3(0.0f, 0.0f, 0.0f),
                                                                      new Microsoft.DirectX.Vector3(0.0f, 1.0f, 0.0f));
            device.Transform.Projection = Microsoft.DirectX.Matrix.PerspectiveFovLH((float)Math.PI / 3, 1, 1, 100);
            // The vertex format declares position plus diffuse color; vertex data fed to the
            // device must match this layout.
            device.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Diffuse | Microsoft.DirectX.Direct3D.VertexFormats.Position;
            if ((this.defaultFont != null) && (!this.defaultFont.Disposed))
                this.defaultFont.OnResetDevice();
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnDisplayMouseUp(object sender, MouseEventArgs e)
        {
            // Ends any press-and-hold repeat: the held flag is cleared, mouseDownEventCloner is
            // stopped, and its repeat count is reset so the next press starts from zero.
            m_mouseDown = false;
            if (mouseDownEventCloner.Enabled)
                mouseDownEventCloner.Stop();
            mouseEventCloneCount = 0;
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void OnDisplayMouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel input is ignored until the graphics are ready and after a global stop has
            // begun.
            if (!graphicsReady || globalStop)
                return;
            adjustCurrentTime = Utility.GetCurrentTime();
            // The rate is the reciprocal of the interval between wheel events. For example, an
            // interval of 0.05 gives a rate of 20, which selects Medium. A zero interval yields
            // infinity in double arithmetic and selects Coarse.
            double rate = 1.0/Utility.GetElapsedTime(adjustPreviousTime, adjustCurrentTime);
            if (rate < 10)
                adjustLevel = AdjustLevel.Fine;
            else if (rate < 50)
                adjustLevel = AdjustLevel.Medium;
            else
                adjustLevel = AdjustLevel.Coarse;
            adjustPreviousTime = adjustCurrentTime;
            // Over an arrow hotspot, the wheel is replayed as a synthetic mouse down with one
            // click, followed by a move with zero clicks, so the usual arrow handling runs. The
            // wheel Delta is carried along so the arrow handlers can read its sign.
            if (mouseOnUpArrowHotspot || mouseOnDownArrowHotspot)
            {
                // MouseButtons.None, together with a nonzero Delta, lets the arrow handlers tell a
                // wheel step apart from a real click, which has Delta 0.
                MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 1, e.X, e.Y, e.Delta);
                OnDisplayMouseDown(sender, args);
                args = new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta);
                OnDisplayMouseMove(sender, args);
            }
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void RefreshGraphics(bool forceReset)
        {
            // Once GlobalStop has cleared the device, refreshing does nothing.
            if (device == null)
                return;

            // Allows exactly one retry after a transient driver failure. The flag is cleared
            // before the retry, so a second failure falls through to the final break.
            bool deviceBusy = true;
            // The loop body normally runs once. It only repeats through the continue in the catch
            // block.
            while (true)
            {
                try
                {
                    int result;
                    device.CheckCooperativeLevel(out result);
                    // result holds the device's cooperative level, so the reset branch below is
                    // entered when the device needs a reset or through forceReset.
                    if ((result == (int)Microsoft.DirectX.Direct3D.ResultCode.DeviceLost) && (!forceReset))
                        break;
                    
                    // Any non-success level, or a forced reset, resizes the back buffer to the
                    // current panel size and rebuilds device resources around Reset. Disposal
                    // before the reset and re-creation after it must stay in this order.
                    if ((result != (int)Microsoft.DirectX.Direct3D.ResultCode.Succeeded) || forceReset)
                    {
                        presentParams.BackBufferHeight = this.displayPanel.Height;
                        presentParams.BackBufferWidth = this.displayPanel.Width;
                        OnDeviceDispose(device, null);
                        device.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[]{ presentParams });
                        OnDeviceCreate(device, null);
                    }

                    // After a reset, the cooperative level is checked again, so drawing happens in
                    // the same pass once the device has recovered.
                    if ((result == (int)Microsoft.DirectX.Direct3D.ResultCode.Succeeded) || (device.CheckCooperativeLevel() == true))
                    {
                        // Channel vertices and display vertices are rebuilt before rendering, so
                        // each frame reflects current data and layout.
                        PopulateChannelVerts();
                        PopulateDisplayVerts();
                        RenderGraphics();
                    }
                }
                catch (Microsoft.DirectX.DirectXException DXErr)
                {
                    // E_FAIL and D3DERR_DRIVERINTERNALERROR are treated as transient and retried.
                    // Any other DirectX error stops the instrument and reports it.
                    if ((DXErr.ErrorString != "E_FAIL") && (DXErr.ErrorString != "D3DERR_DRIVERINTERNALERROR"))
                    {
                        // The status event is raised only on a transition into Stopped, so
                        // repeated errors do not raise repeated Idle notifications.
                        if (activeStatus != RentaZa.TracerDAQ.Instruments.ActiveStatus.Stopped)
                        {
                            activeStatus = RentaZa.TracerDAQ.Instruments.ActiveStatus.Stopped;
                            RaiseStatusChangedEvent(new object[2] { this, new StatusEventArgs(Instruments.Status.Idle) });
                        }
                        errorMessage = "There was an error trying to refresh the device.\n\n" + "Error Message: " + DXErr.ErrorString;
                        OnDirectXErrorOccurred(DXErr.ErrorCode, errorMessage, ErrorAction.ShowErrorDialog);
                    }
                    else
                    {
                        if (deviceBusy)
                        {
                            // Waits 100 ms and reinitializes the graphics. The loop is re-entered
                            // only if initialization succeeded; otherwise the loop exits with
                            // graphicsReady false.
                            Thread.Sleep(100);
                            deviceBusy = false;
                            graphicsReady = this.InitializeGraphics();
                            if (graphicsReady)
                                continue;
                        }
                    }
                }
                break;
            }
        }
        [Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        protected override void RecallConfig(bool userConfig)
        {
            // Nothing is loaded in the designer. Before the first paint, only an explicit user
            // configuration may be loaded; the default one waits.
            if ((this.DesignMode == true) || ((!firstPaintExecuted) && (!userConfig)))
                return;
            // Builds the path from the config folder plus either configName (the default config)
            // or the numeric configId (a user config), followed by configExtension.
            string path = configFolder + "\\";
            if (!userConfig)
                path = path + configName + configExtension;
            else
                path = path + configId.ToString() + configExtension;
            // A missing file is not an error here: the current settings simply stay in place.
            if (!File.Exists(path))
                return;
            RecallConfig(path);
        }

        /// <summary>
        /// Unlike the bool overload, this reports a missing file by returning false. Otherwise it
        /// passes on the load result from RecallConfig.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude=false, Feature="default", StripAfterObfuscation=false)]
        public override bool RecallTempConfig(string path)
        {
            if (!File.Exists(path))
                return false;
            return RecallConfig(path);
        }
        #endregion
        #region Protected Support Methods
        /// <summary>
        /// Handles input on the up arrow. A Delta of zero or more (a click, or a wheel turned
        /// forward) increments channelItem, and a negative Delta decrements it. The index stays
        /// within 0 to numberOfChannelsClone - 1.
        /// </summary>
        protected void ProcessChannelUpArrowChange(MouseEventArgs e)
        {
            if (e.Delta >= 0)
            {
                if (channelItem < channelGroup.numberOfChannelsClone - 1)
                {
                    channelItem++;
                    OnPropertyChanged(ChangeNature.Generic);
                    // Only a real held click (Delta 0 with the button still down) starts
                    // mouseDownEventCloner. Wheel steps never start it, and it is not restarted
                    // while already running.
                    if ((e.Delta == 0) && (!mouseDownEventCloner.Enabled) && (m_mouseDown))
                        mouseDownEventCloner.Start();
                }
            }
            else
            {
                if (channelItem > 0)
                {
                    channelItem--;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
        }
        /// <summary>
        /// Mirrors the up arrow with the default direction flipped: only a positive Delta
        /// increments, while a click (Delta 0) or a backward wheel step decrements. For example, a
        /// click with channelItem at 0 changes nothing and starts no repeat.
        /// </summary>
        protected void ProcessChannelDownArrowChange(MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (channelItem < channelGroup.numberOfChannelsClone - 1)
                {
                    channelItem++;
                    OnPropertyChanged(ChangeNature.Generic);
                }
            }
            else
            {
                if (channelItem > 0)
                {
                    channelItem--;
                    OnPropertyChanged(ChangeNature.Generic);
                    // Starts the repeat only for a held real click that actually moved the index,
                    // matching the rule used for the up arrow.
                    if ((e.Delta == 0) && (!mouseDownEventCloner.Enabled) && (m_mouseDown))
                        mouseDownEventCloner.Start();
                }
            }
        }
        #endregion
    }
}
