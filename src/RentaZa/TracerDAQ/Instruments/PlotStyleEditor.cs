using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents an editor for the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Channel.PlotStyle"/> properties.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PlotStyleEditor : UITypeEditor
    {
        /// <summary>
        /// Gets the editor style used by <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // None means the grid offers no drop-down or dialog here, so this editor only paints
            // the preview swatch.
            return UITypeEditorEditStyle.None; 
        }

        /// <summary>
        /// Gets a value indicating whether the editor draws the representation of an object. 
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
                return true;
        }


        /// <summary>
        /// Paints a representation of the value of an object using the specified 
        /// <see cref="T:System.Drawing.Design.PaintValueEventArgs"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            //Get the PropertyGridView context info
            Color borderColor = Color.Black;
            Color backColor = Color.Ivory; 
            // Everything below reads members by name through reflection, so the edited object must
            // expose TypeTag and Owner, and the owner must expose TypeTag, or GetValue throws on a
            // null PropertyInfo.
            object context = e.Context.Instance;
            object littleTag = context.GetType().GetProperty("TypeTag").GetValue(context, null);
            object owner = context.GetType().GetProperty("Owner").GetValue(context, null);
            object bigTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
            // Only a channel under an oscilloscope or strip chart takes its own trace color and
            // the owner's background; anything else keeps the black on ivory defaults.
            if ((string)littleTag == "Channel")
            {
                if ((string)bigTag == "Oscilloscope" || (string)bigTag == "StripChart")
                {
                    borderColor = (Color)context.GetType().GetProperty("Color").GetValue(context, null);
                    backColor = (Color)owner.GetType().GetProperty("BackColor").GetValue(owner, null);
                }
            }

            //Draw border rectangle
            e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

            //Draw lines
            int midPoint = e.Bounds.Height / 2;
            Pen thePen = new Pen(new SolidBrush(borderColor), 1);
            // The value is unboxed as int, so the property must be an int-backed enum; values
            // other than 0, 1 and 2 keep the default solid one-pixel pen.
            if ((int)e.Value == 0)
            {
                thePen.DashStyle = DashStyle.Solid;
            }

            if ((int)e.Value == 1)
            {
                thePen.DashStyle = DashStyle.DashDot;
            }

            if ((int)e.Value == 2)
            {
                // The dotted style is drawn two pixels wide so the dots stay visible in the small
                // preview cell.
                thePen.Width = 2;
                thePen.DashStyle = DashStyle.Dot;
            }

            // The line runs across the vertical middle with a two-pixel inset at each end so it
            // does not touch the cell edges.
            e.Graphics.DrawLine(thePen, new Point(e.Bounds.X + 2, e.Bounds.Y + midPoint), new Point(e.Bounds.X + e.Bounds.Width - 2, e.Bounds.Y + midPoint));
        }
    }
}
