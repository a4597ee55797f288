using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents an editor for the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Channel.CurrentScale"/> and
    /// the <see cref="RentaZa.TracerDAQ.Instruments.Oscilloscope.Timebase.CurrentScale"/> properties.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ScaleEditor : UITypeEditor
    {
        /// <summary>
        /// Gets the editor style used by <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // None means this editor only paints the dial preview; the value is picked from the
            // converter's list.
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
            object context = e.Context.Instance;
            object littleTag = context.GetType().GetProperty("TypeTag").GetValue(context, null);
            object owner = context.GetType().GetProperty("Owner").GetValue(context, null);
            object bigTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
            // Channels use their own color for the dial face, while a timebase has no color and
            // borrows the owner's ForeColor.
            if ((string)littleTag == "Channel" || (string)littleTag == "Timebase")
            {
                if ((string)bigTag == "Oscilloscope" || (string)bigTag == "StripChart")
                {
                    if ((string)littleTag == "Channel")
                    {
                        borderColor = (Color)context.GetType().GetProperty("Color").GetValue(context, null);
                    }
                    else
                    {
                        borderColor = (Color)owner.GetType().GetProperty("ForeColor").GetValue(owner, null);
                    }

                    backColor = (Color)owner.GetType().GetProperty("BackColor").GetValue(owner, null);
                }
            }

            //Draw the dial
            int midPointX = e.Bounds.Width / 2;
            int midPointY = e.Bounds.Height / 2;
            e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            // The dial is a circle as tall as the cell less three pixels, centred horizontally, so
            // a cell 16 high gives a 13-pixel disc.
            e.Graphics.FillEllipse(new SolidBrush(borderColor), e.Bounds.X + midPointX - midPointY + 1, e.Bounds.Y + 1, e.Bounds.Height - 3, e.Bounds.Height - 3);
            // A three-pixel dot in the background color marks the pivot at the cell centre.
            e.Graphics.FillEllipse(new SolidBrush(backColor), midPointX + e.Bounds.X - 1, midPointY + e.Bounds.Y - 1, 3, 3);

            //Compute end of line
            Pen thePen = new Pen(new SolidBrush(backColor), 1);
            // Each scale step turns the pointer by a fifteenth of a half turn, 12 degrees,
            // starting straight up at minus half pi; step 15 points straight down and step 30
            // comes back to the top.
            double angle = (int)e.Value * Math.PI / 15 - Math.PI / 2; 

            //Draw the pointer line
            e.Graphics.DrawLine(thePen, midPointX + e.Bounds.X, midPointY + e.Bounds.Y, e.Bounds.X + midPointX + (int)(midPointY * Math.Cos(angle)), e.Bounds.Y + midPointY + (int)(midPointY * Math.Sin(angle)));
        }
    }
}
