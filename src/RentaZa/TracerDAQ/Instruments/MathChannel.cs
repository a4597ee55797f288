/*
 * A math channel picks one function name from a merged list and holds its display settings: color,
 * plot style, position and enabled state. Update rebuilds that list from the built-in module and
 * then the optional custom module, skipping duplicate names, and resets the selection if it falls
 * past the end. Each public setter checks its input and stores it only when it differs, raising
 * PropertyChanged. Bad input raises ErrorOccurred instead of throwing. The CustomModule setter
 * does not rebuild the list itself; the custom functions reach the list when Update next runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;
using Microsoft.DirectX.Direct3D;

namespace RentaZa.TracerDAQ.Instruments
{
    // These attributes tie the class to its own property-grid editor and converter, and make the
    // grid repaint when a value changes.
    [Editor(typeof(ItemEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ItemTypeConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]

    #region MathChannel
    /// <summary>
    /// Represents a math channel.
    /// </summary>
    public class MathChannel : IItem
    {
        /// <summary>
        /// Always created here, so its functions always head the list that Update builds.
        /// </summary>
        internal IMathModule internalModule = new InternalMathModule();
        internal IMathModule customModule;
        /// <summary>
        /// Snapshot of customModule taken by Update; the list is built from this snapshot, not from
        /// the live field.
        /// </summary>
        internal IMathModule customModuleClone;
        internal bool enabled;
        internal Color color = Color.Black;
        internal float position;
        internal Microsoft.DirectX.Direct3D.VertexBuffer curData;
        internal float[] bufValue;
        internal float[] bufValueOut;
        internal float[,] visualBuffer;
        internal float[] scaleFactors;
        internal Microsoft.DirectX.Direct3D.VertexBuffer positionTrace;
        internal Microsoft.DirectX.Direct3D.VertexBuffer positionMarker;
        internal Rectangle positionMarkerRect;
        internal PlotStyle plotStyle;
        internal string function = "";
        internal List<string> functionList = new List<string>();
        /// <summary>
        /// Position of function within functionList; the FunctionIndex and Function setters keep
        /// the two in step.
        /// </summary>
        internal int functionIndex;
        /// <summary>
        /// Stays null when the public constructor is used, which is why several members test it
        /// before use.
        /// </summary>
        internal IOwner owner;

        internal event PropertyChangedDelegate PropertyChanged;
        internal event InternalErrorDelegate ErrorOccurred;

        #region MathChannel(bool enabled, Color color, PlotStyle plotStyle, string function, IMathModule customModule)
        /// <summary>
        /// MathChannel constructor.
        /// </summary>
        public MathChannel(bool enabled, Color color, PlotStyle plotStyle, string function, IMathModule customModule)
        {
            this.enabled = enabled;
            this.color = color;
            this.plotStyle = plotStyle;
            this.function = function;
            this.customModule = customModule;
            // With no owner, and with functionIndex still 0 on a non-empty list, Update leaves the
            // selection alone. The function passed in is therefore kept as given and never checked
            // against the list.
            Update();
        }
        #endregion

        #region MathChannel(IOwner owner)
        internal MathChannel(IOwner owner)
        {
            this.owner = owner;
            Update();
            // Selects the first entry of the new list, replacing the empty default function
            // string.
            FunctionIndex = 0;
        }
        #endregion

        #region Update()
        internal void Update()
        {
            // Rebuilt from scratch on each call. For example, internal functions {"A","B"} and
            // custom {"B","C"} give A, B, C, because the second "B" is skipped.
            functionList.Clear();
            for (int i = 0; i < internalModule.GetFunctions().Length; i++)
            {
                if (false == functionList.Contains(internalModule.GetFunctions()[i]))
                    functionList.Add(internalModule.GetFunctions()[i]);
            }
            customModuleClone = customModule;
            if (customModuleClone != null)
            {
                for (int i = 0; i < customModuleClone.GetFunctions().Length; i++)
                {
                    if (false == functionList.Contains(customModuleClone.GetFunctions()[i]))
                        functionList.Add(customModuleClone.GetFunctions()[i]);
                }
            }
            // Covers a list that has become shorter. Going through the setter also resets the
            // function string to the first entry, not just the index.
            if (FunctionIndex >= functionList.Count)
                FunctionIndex = 0;
        }
        #endregion

        #region Owner
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control Owner
        {
            // A null owner yields null. An owner that is not a Control makes this cast throw
            // InvalidCastException.
            get { return (Control)owner; }
        }
        #endregion

        #region TypeTag
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeTag
        {
            get { return "MathChannel"; }
        }
        #endregion

        #region ToString()
        /// <summary>
        /// Converts the function to its equivalent string representation.
        /// </summary>
        public override string ToString()
        {
            return function;
        }
        #endregion

        #region CustomModule
        /// <summary>
        /// Gets or sets the custom math module.
        /// </summary>
        /// <remarks>The functions embedded with the module will be appended to the default device math functions.</remarks>
        [Description("Specifies the custom math module. The functions embedded with the module will be appended to the default device math functions.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public IMathModule CustomModule
        {
            get { return customModule; }
            set
            {
                // A module whose function list is null or empty counts as no module, so assigning
                // one clears the custom module.
                if (value != null)
                    if (value.GetFunctions() == null || value.GetFunctions().Length == 0)
                        value = null;

                // Both sides are of an interface type, so this compares references. Assigning the
                // same instance again raises no event.
                if (customModule != value)
                {
                    customModule = value;
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Generic);
                }
            }
        }
        #endregion

        #region GetWaveform()
        /// <summary>
        /// Gets the math waveform if the math channel is enabled or returns null.
        /// </summary>
        public float[] GetWaveform()
        {
            if (enabled && bufValueOut != null && owner != null)
                return bufValueOut.Clone() as float[];
            else
                return null;
        }
        #endregion

        #region Enabled
        /// <summary>
        /// Gets or sets the math channel enabled state.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies the channel enabled state.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    if (PropertyChanged != null)
                        PropertyChanged(ChangeNature.Generic);
                }
            }
        }
        #endregion

        #region PlotStyle
        /// <summary>
        /// Gets or sets the way the channel is plotted.
        /// </summary>
        [Description("Specifies the way the channel is plotted.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(PlotStyle.Solid)]
        public PlotStyle PlotStyle
        {
            get { return plotStyle; }
            set
            {
                // Rejects integers cast to PlotStyle that match no declared member; such a value
                // is reported, not stored.
                if (Enum.IsDefined(typeof(PlotStyle), value))
                {
                    if (plotStyle != value)
                    {
                        plotStyle = value;
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    if (ErrorOccurred != null)
                        ErrorOccurred("MathChannel.PlotStyle", "PlotStyle was set to an invalid value.");
            }
        }
        #endregion

        #region Position
        /// <summary>
        /// Gets or sets the position of the channel, which has the range of (+/-1).
        /// </summary>
        [Browsable(false)]
        public float Position
        {
            get { return position; }
            set
            {
                // The range is inclusive at both ends. NaN fails both comparisons, so it is
                // reported as an error too.
                if (value >= -1 && value <= 1)
                {
                    if (position != value)
                    {
                        position = value;
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    if (ErrorOccurred != null)
                        ErrorOccurred("MathChannel.Position", "Position was set to an invalid value. The valid values are within (+/-1) range.");
            }
        }
        #endregion

        #region Color
        /// <summary>
        /// Gets or sets the channel color.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        [Description("Specifies the color of the channel.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color Color
        {
            get { return color; }
            set
            {
                // Without an owner the channel counts as not in design mode, so an empty color
                // becomes an error.
                bool designMode = false;
                if (owner != null)
                    designMode = owner.DesignMode;

                // An empty color is accepted only in design mode, and then turns into Black, the
                // declared default. At run time it raises ErrorOccurred and the color is kept.
                if (false == value.IsEmpty || designMode)
                {
                    if (value.IsEmpty)
                        value = Color.Black;
                    if (color != value)
                    {
                        color = value;
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    if (ErrorOccurred != null)
                        ErrorOccurred("MathChannel.Color", "Color was set to an invalid value.");
            }
        }
        #endregion

        #region MathChannel.FunctionIndex
        internal int FunctionIndex
        {
            get { return functionIndex; }
            set
            {
                // An out-of-range index falls back to 0 without raising ErrorOccurred, and the
                // function string follows the index. If the list is empty, the lookup below has no
                // entry to read.
                if (value < 0 || value >= functionList.Count)
                    value = 0;
                functionIndex = value;
                function = functionList[functionIndex];
            }
        }
        #endregion

        #region MathChannel.Function
        /// <summary>
        /// Gets or sets the function of the math channel.
        /// </summary>
        [Description("Specifies the current math function.")]
        [Editor(typeof(FunctionEditor), typeof(UITypeEditor))]
        [DefaultValue("CH0 + CH1")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Function
        {
            get { return function; }
            set
            {
                // Only names already in the list are accepted, matched by ordinal string equality,
                // so letter case counts. A rejected name is reported unless an owner exists and is
                // in design mode.
                if (functionList.Contains(value))
                {
                    if (function != value)
                    {
                        function = value;
                        // Keeps the index pointing at the chosen name, so a later Update does not
                        // reset it unless the list shrinks past it.
                        functionIndex = functionList.IndexOf(function);
                        if (PropertyChanged != null)
                            PropertyChanged(ChangeNature.Generic);
                    }
                }
                else
                    if ((owner != null && owner.DesignMode == false) || owner == null)
                        if (ErrorOccurred != null)
                            ErrorOccurred("MathChannel.Function", "Function was set to an invalid value.");
            }
        }
        
        #endregion

        #region GetFunctions()
        /// <summary>
        /// Gets the supported functions.
        /// </summary>
        public string[] GetFunctions()
        {
            // Returns a copy, so callers cannot add to or remove from the channel's list.
            return functionList.ToArray();
        }
        #endregion
    }
    #endregion
}
