/*
 * Declares plain data holders for the oscilloscope: a value-type snapshot of timebase scale,
 * trigger source and trigger position, and two classes that only group Rectangle fields. One class
 * holds the display-box regions and the other holds the top-level and contextual menu regions.
 * None of these types has behaviour of its own. Their fields are internal or public, so code in
 * the assembly fills and reads them directly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.XPath;

namespace RentaZa.TracerDAQ.Instruments
{
    public partial class Oscilloscope : Graph, IOwner
    {
        #region operation

        // zoom using full scale button
        internal struct ZoomInfo
        {
            /// <summary>
            /// Because ZoomInfo is a struct, assigning it copies all three fields, so a saved copy
            /// keeps its values when the live settings change.
            /// </summary>
            public TimebaseScale TimeScale;
            public TriggerSource triggerSource;
            /// <summary>
            /// No range is checked here; whatever position is written is kept as is.
            /// </summary>
            public float triggerPosition;
        }

        #endregion
    
        #region display layout

        /// <summary>
        /// Layout rectangles for DisplayBox
        /// </summary>
        internal class DisplayRectangles
        {
            // full rectangle for display
            internal Rectangle  DaqRun;
            internal Rectangle  DaqStop;
            internal Rectangle  MathMode;
            internal Rectangle  PropertySet;

            /// <summary>
            /// The empty constructor sets no field, so each Rectangle starts at its default: zero
            /// size at the origin.
            /// </summary>
            public DisplayRectangles()
            {

            }

        }

        /// <summary>
        /// Layout rectangles for Menu
        /// </summary>
        internal class MenuRectangles
        {
            // Top-level Menu layout rectangles
            internal Rectangle  Menu;
            internal Rectangle  Exit;
            internal Rectangle  Math;
            internal Rectangle  Channels;
            internal Rectangle  Markers;
            internal Rectangle  Display;  

            // Contextual Menu layout rectangles
            // Math Menu
            internal Rectangle  MathFunctionUpArrow;
            /// <summary>
            /// Each stepped setting has an up and down arrow pair, while each colour setting has a
            /// single region.
            /// </summary>
            internal Rectangle  MathFunctionDownArrow;
            internal Rectangle  MathColor;
            internal Rectangle  MathPlotStyleUpArrow;
            internal Rectangle  MathPlotStyleDownArrow;
            //Channel Menu
            internal Rectangle  ChannelNumberUpArrow;
            internal Rectangle  ChannelNumberDownArrow;
            internal Rectangle  ChannelName;
            internal Rectangle  ChannelColor;
            internal Rectangle  PlotStyleUpArrow;
            internal Rectangle  PlotStyleDownArrow;
            internal Rectangle  TriggerModeUpArrow;
            internal Rectangle  TriggerModeDownArrow;
            internal Rectangle  ProbeUpArrow;
            internal Rectangle  ProbeDownArrow;
            //Marker Menu
            internal Rectangle  MarkerNumberUpArrow;
            internal Rectangle  MarkerNumberDownArrow;
            internal Rectangle  MarkerEnabledUpArrow;
            internal Rectangle  MarkerEnabledDownArrow;
            internal Rectangle  MarkerColor;
            internal Rectangle  MarkerOrientationUpArrow;
            internal Rectangle  MarkerOrientationDownArrow;
            // Display Menu
            internal Rectangle  ContrastUpArrow;
            /// <summary>
            /// Contrast, colour scheme and selection time use arrow pairs; fore and back colour
            /// each have one rectangle.
            /// </summary>
            internal Rectangle  ContrastDownArrow;
            internal Rectangle  ColorSchemeUpArrow;
            internal Rectangle  ColorSchemeDownArrow;
            internal Rectangle  ForeColor;
            internal Rectangle  BackColor;
            internal Rectangle  SelectionTimeUpArrow;  
            internal Rectangle  SelectionTimeDownArrow;             

            /// <summary>
            /// As with DisplayRectangles, no field is set here, so every menu region starts as an
            /// empty rectangle.
            /// </summary>
            public MenuRectangles()
            {

            }

        }// class MenuRectangles

        #endregion
    }
}
