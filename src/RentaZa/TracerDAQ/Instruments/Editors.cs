/*
 * These property-grid editors draw small previews of instrument settings and let the user choose
 * sweep and pattern modes from a drop-down list. Each PaintValue reads the edited object's TypeTag
 * and Owner by reflection to pick colors, then either recolors a bundled bitmap or draws lines
 * into the swatch bounds. The two drop-down editors keep the editor service in a field so that
 * their SelectedIndexChanged handler can close the list. After the list closes, they read the
 * chosen name and build a new Sweep or Pattern through a constructor found by reflection, copying
 * the other settings from the old value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ServiceProcess;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Shows a drop-down list of SweepMode names for a Sweep value and paints a recolored sweep
    /// icon beside it. A single instance holds one editor service at a time in its field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SweepEditor : UITypeEditor
    {
        /// <summary>
        /// Set by EditValue before the list is shown and read by listBox_SelectedIndexChanged. The
        /// handler closes the drop-down only because this field already holds the service from the
        /// current edit.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        public SweepEditor()
        { }

        /// <summary>
        /// DropDown makes the grid show an arrow button, and clicking it calls EditValue.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Returning true makes the grid call PaintValue to draw a small swatch in front of the
        /// value text.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override void PaintValue(PaintValueEventArgs e)
        {

            // A null argument draws nothing.
            if (e == null)
            {
                return;
            }

            // Black line on ivory is the default for every case except the timebase case below.
            Color lineColor = Color.Black;
            Color boxColor = Color.Ivory;

            // The edited object (Context.Instance) and its Owner are both expected to expose a
            // TypeTag property, read here by name through reflection.
            object context = e.Context.Instance;
            object typeTag = context.GetType().GetProperty("TypeTag").GetValue(context, null);
            //	if it is the timebase in the function generator, other values are used
            object owner = context.GetType().GetProperty("Owner").GetValue(context, null);
            object ownerTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
            // Both tags must match exactly. Any other combination keeps the black-on-ivory
            // default.
            if ((string)typeTag == "Timebase" && (string)ownerTag == "FunctionGenerator")
            {
                lineColor = (Color)owner.GetType().GetProperty("ForeColor").GetValue(owner, null);
                boxColor = (Color)owner.GetType().GetProperty("BackColor").GetValue(owner, null);
            }
            

            // The recoloring below writes into a new Bitmap built from the resource image.
            Bitmap sweep = new Bitmap(global::TracerDAQ.Properties.Resources.Sweep);
            if(sweep != null)
            {
                // Each pixel is mapped to one of two colors by its green channel alone. Black
                // (0,0,0) and pure red (255,0,0) both have G = 0 and become lineColor. White, or
                // any pixel with nonzero green, becomes boxColor.
                for (int i = 0; i < sweep.Width; i++)
                {
                    for (int j = 0; j < sweep.Height; j++)
                    {
                        if (sweep.GetPixel(i, j).G == 0)
                        {
                            sweep.SetPixel(i, j, lineColor);
                        }
                        else
                        {
                            sweep.SetPixel(i, j, boxColor);
                        }
                    }
                }
                // The bitmap is stretched to the swatch bounds, so its pixel size does not need to
                // match the grid's swatch.
                e.Graphics.DrawImage(sweep, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            }
        }

        /// <summary>
        /// Returns the incoming value unchanged when context, provider or value is null, or when no
        /// editor service is available.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null && value != null)
            {
                // Stored in the field so that the list's selection handler can close the
                // drop-down.
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (editorService != null)
                {
                    // preselect item that matches the current mode
                    string currentMode = Enum.GetName(typeof(SweepMode), value.GetType().GetProperty("SweepMode").GetValue(value, null));
                    // Enum.GetNames yields every SweepMode name in declaration order, and these
                    // become the list items.
                    string[] sweepModes = Enum.GetNames(typeof(SweepMode)); ;


                    ListBox myListBox = new ListBox();
                    myListBox.BorderStyle = BorderStyle.None;
                    myListBox.Items.AddRange(sweepModes);
                    // Sizing the list to item height times item count shows every mode without a
                    // scroll bar. For example, an ItemHeight of 13 with four names gives 52
                    // pixels.
                    myListBox.Height = myListBox.ItemHeight * sweepModes.Length;
                    // The preselection is made before the handler is attached. If the order were
                    // reversed, setting SelectedItem would fire SelectedIndexChanged and close the
                    // drop-down at once.
                    myListBox.SelectedItem = currentMode;
                    myListBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);

                    // DropDownControl returns only when the drop-down closes, either through the
                    // handler after a click or when the user dismisses it.
                    editorService.DropDownControl(myListBox);

                    // If the user dismisses the list without clicking, SelectedItem is still the
                    // preselected current mode, so that same mode is parsed back.
                    SweepMode selectedMode = (SweepMode)Enum.Parse(typeof(SweepMode), (string)myListBox.SelectedItem);

                    // The other three settings are read from the old value by property name and
                    // passed through unchanged.
                    object startFrequency = value.GetType().GetProperty("StartFrequency").GetValue(value, null);
                    object endFrequency = value.GetType().GetProperty("EndFrequency").GetValue(value, null);
                    object sweepTime = value.GetType().GetProperty("SweepTime").GetValue(value, null);
                    object[] values = { selectedMode, startFrequency, endFrequency, sweepTime };
                    // The types must match the constructor's parameter list exactly and in the
                    // same order as the values array. Invoke needs each boxed value to fit its
                    // parameter type.
                    Type[] paramTypes = { typeof(SweepMode), typeof(float), typeof(float), typeof(float) };
                    ConstructorInfo pi = typeof(Sweep).GetConstructor(paramTypes);
                    // A new Sweep instance replaces the old value even when the same mode is
                    // reselected. The old object is not modified.
                    value = pi.Invoke(values);
                }
            }
            return value;
        }

        /// <summary>
        /// Any selection change closes the drop-down. This is how a single click commits the
        /// choice.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (editorService != null)
            {
                editorService.CloseDropDown();
            }
        }
    }

    /// <summary>
    /// Shows a drop-down list of PatternType names for a Pattern value and paints a recolored
    /// waveform preview chosen by the pattern type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PatternEditor : UITypeEditor
    {
        /// <summary>
        /// Shared between EditValue and the selection handler, the same way as in SweepEditor.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        public PatternEditor()
        { }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override void PaintValue(PaintValueEventArgs e)
        {

            // A null argument draws nothing.
            if (e == null)
            {
                return;
            }

            Color lineColor = Color.Black;
            Color boxColor = Color.Ivory;

            // e.Value is the edited Pattern, and its PatternType decides which bitmap is used.
            object patternType = e.Value.GetType().GetProperty("PatternType").GetValue(e.Value, null);

            object context = e.Context.Instance;
            object typeTag = context.GetType().GetProperty("TypeTag").GetValue(context, null);
            //	only a channel of the function generator gets a pattern preview
            object owner = context.GetType().GetProperty("Owner").GetValue(context, null);
            object ownerTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
            // For any other type or owner, nothing at all is drawn, not even a background.
            if ((string)typeTag == "Channel" && (string)ownerTag == "FunctionGenerator")
            {
                // The line takes the channel's own Color, and the background takes the function
                // generator's BackColor.
                lineColor = (Color)context.GetType().GetProperty("Color").GetValue(context, null);
                boxColor = (Color)owner.GetType().GetProperty("BackColor").GetValue(owner, null);
                Bitmap pattern = null;

                // A pattern type outside these eight cases leaves pattern null, and the swatch
                // stays empty. Flat uses the ConstantPattern image.
                switch ((int)patternType)
                {
                    case (int)PatternType.Sine:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.SinePattern);
                        break;
                    case (int)PatternType.Square:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.SquarePattern);
                        break;
                    case (int)PatternType.Pulse:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.PulsePattern);
                        break;
                    case (int)PatternType.Triangle:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.TrianglePattern);
                        break;
                    case (int)PatternType.Ramp:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.RampPattern);
                        break;
                    case (int)PatternType.Flat:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.ConstantPattern);
                        break;
                    case (int)PatternType.Random:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.RandomPattern);
                        break;
                    case (int)PatternType.Arbitrary:
                        pattern = new Bitmap(global::TracerDAQ.Properties.Resources.ArbitraryPattern);
                        break;
                }

                if (pattern != null)
                {
                    // The same two-color mapping as SweepEditor is used: G = 0 becomes the channel
                    // color, and anything else becomes the background.
                    for (int i = 0; i < pattern.Width; i++)
                    {
                        for (int j = 0; j < pattern.Height; j++)
                        {
                            if (pattern.GetPixel(i, j).G == 0)
                            {
                                pattern.SetPixel(i, j, lineColor);
                            }
                            else
                            {
                                pattern.SetPixel(i, j, boxColor);
                            }
                        }
                    }
                    // Stretched to the swatch bounds regardless of the bitmap's size.
                    e.Graphics.DrawImage(pattern, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                }
            }
        }

        /// <summary>
        /// Works like SweepEditor.EditValue but rebuilds a Pattern from seven values. Null
        /// arguments or a missing editor service return the value unchanged.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null && value != null)
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (editorService != null)
                {
                    // preselect item that matches the current pattern type
                    string currentPatternType = Enum.GetName(typeof(PatternType), value.GetType().GetProperty("PatternType").GetValue(value, null));
                    // Every PatternType name, in declaration order, becomes a list item.
                    string[] patternTypes = Enum.GetNames(typeof(PatternType)); ;


                    ListBox myListBox = new ListBox();
                    myListBox.BorderStyle = BorderStyle.None;
                    myListBox.Items.AddRange(patternTypes);
                    // One row per pattern type, so the whole list is visible without scrolling.
                    myListBox.Height = myListBox.ItemHeight * patternTypes.Length;
                    // The current type is preselected before the handler is attached, so this
                    // assignment does not close the drop-down.
                    myListBox.SelectedItem = currentPatternType;
                    myListBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);

                    // Blocks until the drop-down closes.
                    editorService.DropDownControl(myListBox);

                    // A dismissed list keeps the preselected name, so the pattern type is
                    // unchanged.
                    PatternType selectedPatternType = (PatternType)Enum.Parse(typeof(PatternType), (string)myListBox.SelectedItem);

                    // All six remaining settings are copied from the old value by property name.
                    object amplitude = value.GetType().GetProperty("Amplitude").GetValue(value, null);
                    object dcLevel = value.GetType().GetProperty("DCLevel").GetValue(value, null);
                    object phase = value.GetType().GetProperty("Phase").GetValue(value, null);
                    object dutyCycle = value.GetType().GetProperty("DutyCycle").GetValue(value, null);
                    object rateMultiplier = value.GetType().GetProperty("RateMultiplier").GetValue(value, null);
                    object gateRatio = value.GetType().GetProperty("GateRatio").GetValue(value, null);
                    object[] values = { selectedPatternType, amplitude, dcLevel, phase, dutyCycle, rateMultiplier, gateRatio };
                    // The seventh type list must line up with the values array one to one.
                    // RateMultiplier is passed as a Multiplier, and the rest after the pattern
                    // type are floats.
                    Type[] paramTypes = { typeof(PatternType), typeof(float), typeof(float), typeof(float), typeof(float), typeof(Multiplier), typeof(float) };
                    ConstructorInfo pi = typeof(Pattern).GetConstructor(paramTypes);
                    // The grid receives a new Pattern instance rather than a modified one.
                    value = pi.Invoke(values);
                }
            }
            return value;
        }

        /// <summary>
        /// Closes the drop-down as soon as the selection changes.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (editorService != null)
            {
                editorService.CloseDropDown();
            }
        }

    }

    /// <summary>
    /// Paints a preview for a color scheme stored as an integer. It offers no edit UI of its own
    /// because GetEditStyle returns None.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ColorSchemeEditor : UITypeEditor
    {
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // None means the grid shows no button and never calls EditValue for this editor.
            return UITypeEditorEditStyle.None;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override void PaintValue(PaintValueEventArgs e)
        {

            // A null argument draws nothing.
            if (e == null)
            {
                return;
            }

            Pen pen = null;

            // Scheme 0 takes its colors from the edited object's own ForeColor and BackColor. It
            // fills the bounds with the back color and a centered half-size square with the fore
            // color. For bounds 20x12 at (0,0), the square sits at (5,3) with size 10x6. It then
            // falls through to the four shared lines drawn in the fore color.
            if ((int)e.Value == 0) // Default case
            {
                object context = e.Context.Instance;
                object foreColor = context.GetType().GetProperty("ForeColor").GetValue(context, null);
                object backColor = context.GetType().GetProperty("BackColor").GetValue(context, null);


                e.Graphics.FillRectangle(new SolidBrush((Color)backColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                e.Graphics.FillRectangle(new SolidBrush((Color)foreColor), e.Bounds.X + e.Bounds.Width / 4, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.Width / 2, e.Bounds.Height / 2);
                pen = new Pen(new SolidBrush((Color)foreColor), 2);
            }
            // Scheme 6 draws each of the four lines in its own color and returns early, so the
            // shared line drawing at the end is skipped.
            if ((int)e.Value == 6) // Bold below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Red), 2);
                // Lines stand at 1/5, 2/5, 3/5 and 4/5 of the width and run from 1/4 to 3/4 of the
                // height, using integer division. For bounds 20x12 at (0,0), x is 4, 8, 12 and 16,
                // and y runs from 3 to 9.
                e.Graphics.DrawLine(pen, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Orange), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Green), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Blue), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                return;
            }
            // Scheme 5 also uses four differently colored lines and returns before the shared
            // drawing.
            if ((int)e.Value == 5) // Classic below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Yellow), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Red), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Cyan), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                pen = new Pen(new SolidBrush(Color.Orange), 2);
                e.Graphics.DrawLine(pen, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
                return;
            }
            // Each remaining scheme only fills the background and picks one pen. The four lines
            // are drawn with that pen after the chain.
            if ((int)e.Value == 4) // TracerLab below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Cyan), 2);
            }
            else if ((int)e.Value == 1) // Jade below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Ivory), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Black), 2);
            }
            else if ((int)e.Value == 2) // Jaguar below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0xFF, 0xE3, 0xDB, 0xBB)), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Black), 2);
            }
            else if ((int)e.Value == 3) // Liquid Emerald below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0xFF, 0xB8, 0xCC, 0xB7)), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Black), 2);
            }
            else if ((int)e.Value == 7) // Monochrome below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.White), 2);
            }
            else if ((int)e.Value == 8) // Yellow below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0x80)), 2);
            }
            else if ((int)e.Value == 9) // Bluebook below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Navy), 2);
            }
            else if ((int)e.Value == 10) // Redbook below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.Maroon), 2);
            }
            else if ((int)e.Value == 11) // Postscript below
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.MidnightBlue), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                pen = new Pen(new SolidBrush(Color.LightSteelBlue), 2);
            }

            // Reached for schemes 0 to 4 and 7 to 11. The same pen draws all four lines at the
            // positions used above.
            e.Graphics.DrawLine(pen, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
            e.Graphics.DrawLine(pen, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 2 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
            e.Graphics.DrawLine(pen, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 3 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
            e.Graphics.DrawLine(pen, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + e.Bounds.Height / 4, e.Bounds.X + 4 * e.Bounds.Width / 5, e.Bounds.Y + 3 * e.Bounds.Height / 4);
        }
    }

    /// <summary>
    /// Paints a small step waveform whose direction depends on the slope value, in the channel's
    /// colors when the channel belongs to an oscilloscope or strip chart.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SlopeEditor : UITypeEditor
    {
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Paint only: the grid offers no button and does not call EditValue.
            return UITypeEditorEditStyle.None;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]

        public override void PaintValue(PaintValueEventArgs e)
        {

            // A null argument draws nothing.
            if (e == null)
            {
                return;
            }

            // The colors are held as object and cast back to Color where the pen and brush are
            // made.
            object lineColor = Color.Black;
            object boxColor = Color.Ivory;

            object context = e.Context.Instance;
            object typeTag = context.GetType().GetProperty("TypeTag").GetValue(context, null);
            //	if it is a channel of the oscilloscope or strip chart, its colors are used
            object owner = context.GetType().GetProperty("Owner").GetValue(context, null);
            object ownerTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
            // Only a Channel owned by an Oscilloscope or a StripChart switches to its own Color on
            // the owner's BackColor. Every other case keeps black on ivory.
            if ((string)typeTag == "Channel")
            {
                if ((string)ownerTag == "Oscilloscope" || (string)ownerTag == "StripChart")
                {
                    lineColor = (Color)context.GetType().GetProperty("Color").GetValue(context, null);
                    boxColor = (Color)owner.GetType().GetProperty("BackColor").GetValue(owner, null);
                }
            }



            Pen pen = new Pen(new SolidBrush((Color)lineColor), 1);
            Point[] points = null;
            // The background is filled for every value, including values that draw no line.
            e.Graphics.FillRectangle(new SolidBrush((Color)boxColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);


            // Value 0 gives a four-point polyline that starts at 3/4 of the height and steps to
            // 1/4. With bounds 22x12 at (0,0), Math.Round gives the points (4,9), (9,9), (13,3)
            // and (18,3).
            if ((int)e.Value == 0) // EdgeSlope.Falling
            {
                points = new Point[] {
                new Point(e.Bounds.X + (int)Math.Round(1.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(3.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(2.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(3.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(3.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(1.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(4.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(1.0D * e.Bounds.Height / 4.0D))
                };

            }
            // Value 1 mirrors value 0 vertically. With the same 22x12 bounds, the points are
            // (4,3), (9,3), (13,9) and (18,9).
            if ((int)e.Value == 1) // EdgeSlope.Rising
            {
                points = new Point[] {
                new Point(e.Bounds.X + (int)Math.Round(1.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(1.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(2.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(1.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(3.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(3.0D * e.Bounds.Height / 4.0D)),
                new Point(e.Bounds.X + (int)Math.Round(4.0D * e.Bounds.Width / 5.0D), e.Bounds.Y + (int)Math.Round(3.0D * e.Bounds.Height / 4.0D))
                };
            }
            // Values other than 0 and 1 leave points null, so only the background is drawn.
            if (points != null)
                e.Graphics.DrawLines(pen, points);
        }
    }

    /// <summary>
    /// Design-time editors named by [Editor] attributes. They add nothing to UITypeEditor.
    /// </summary>
    public class DaqConfigEditor : UITypeEditor { }
    /// <summary>
    /// With no overrides, these keep the base UITypeEditor behaviour: no edit button, no call to
    /// EditValue in the grid, and no painted swatch.
    /// </summary>
    public class DaqModuleEditor : UITypeEditor { }
    public class DaqSettingsEditor : UITypeEditor { }
    public class DaqGeneratorEditor : UITypeEditor { }
    public class DataSourceEditor : UITypeEditor { }
    public class FileFormatEditor : UITypeEditor { }
    public class FunctionEditor : UITypeEditor { }
    public class MccDaqConfigEditor : UITypeEditor { }
}
