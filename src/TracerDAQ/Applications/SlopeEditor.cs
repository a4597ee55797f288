using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// A PropertyGrid editor that draws a small step icon for a Slope value instead of offering a
    /// drop-down or dialog. GetEditStyle returns None, so the grid shows no edit button.
    /// GetPaintValueSupported returns true, so the grid calls PaintValue for the thumbnail box
    /// beside the value. The colours come by reflection from the object being edited. That object
    /// must therefore expose ForeColor and BackColor properties of type Color.
    /// </summary>
    class SlopeEditor : System.Drawing.Design.UITypeEditor
    {
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            // With no paint arguments nothing is drawn.
            if (e == null)
                return;
            object forecolor = System.Drawing.Color.Black;
            object backcolor = System.Drawing.Color.Ivory;

            object o = e.Context.Instance;
            // These lookups throw if the edited object lacks either property. The later casts to
            // Color throw if the property holds another type.
            forecolor = o.GetType().GetProperty("ForeColor").GetValue(o, null);
            backcolor = o.GetType().GetProperty("BackColor").GetValue(o, null);

            Pen pen = new Pen(new SolidBrush((Color)forecolor), 1);
            Point[] points = null;

            // The whole thumbnail is filled with the object's BackColor first, so the line is
            // drawn over a matching background.
            e.Graphics.FillRectangle(new SolidBrush((Color)backcolor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

            // Falling draws a step down: flat at one quarter height from 1/5 to 2/5 of the width,
            // then down to three quarters height at 3/5, then flat to 4/5. For 20x16 bounds at
            // (0,0) this gives (4,4), (8,4), (12,12) and (16,12). The cast throws if e.Value is
            // not a Slope.
            if ((Slope)e.Value == Slope.Falling)
            {
                Point[] downPoints = new Point[4];
                downPoints[0] = new Point(e.Bounds.X + (int)Math.Round(1 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(1 * (double)e.Bounds.Height / 4));
                downPoints[1] = new Point(e.Bounds.X + (int)Math.Round(2 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(1 * (double)e.Bounds.Height / 4));
                downPoints[2] = new Point(e.Bounds.X + (int)Math.Round(3 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(3 * (double)e.Bounds.Height / 4));
                downPoints[3] = new Point(e.Bounds.X + (int)Math.Round(4 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(3 * (double)e.Bounds.Height / 4));
                points = downPoints;
            }

            // Rising mirrors Falling vertically: it starts at three quarters height and steps up
            // to one quarter.
            if ((Slope)e.Value == Slope.Rising)
            {
                Point[] upPoints = new Point[4];
                upPoints[0] = new Point(e.Bounds.X + (int)Math.Round(1 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(3 * (double)e.Bounds.Height / 4));
                upPoints[1] = new Point(e.Bounds.X + (int)Math.Round(2 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(3 * (double)e.Bounds.Height / 4));
                upPoints[2] = new Point(e.Bounds.X + (int)Math.Round(3 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(1 * (double)e.Bounds.Height / 4));
                upPoints[3] = new Point(e.Bounds.X + (int)Math.Round(4 * (double)e.Bounds.Width / 5), e.Bounds.Y + (int)Math.Round(1 * (double)e.Bounds.Height / 4));
                points = upPoints;
            }
            
            // Any other Slope value leaves points null, so only the background is painted.
            if (points != null)
                e.Graphics.DrawLines(pen, points);
        }
    }
}
