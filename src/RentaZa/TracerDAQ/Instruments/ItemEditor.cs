/*
 * Paints a small preview thumbnail for instrument items shown in a property grid, and never opens
 * an edit UI. PaintValue reads everything through reflection: the TypeTag of the value and of its
 * Owner, and the owner's ForeColor and BackColor. It clears the bounds to the back colour and then
 * picks a drawing from the pair of tags. Only owners tagged Oscilloscope, StripChart,
 * FunctionGenerator or RateGenerator get anything beyond the cleared background. The pen and
 * points fields are overwritten by the branches that draw lines and keep their values between
 * calls, and Dispose releases whichever Pen is held at that moment.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Reflection;
using System.Globalization;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using TracerDAQ;
using TracerDAQ.Properties;

namespace RentaZa.TracerDAQ.Instruments
{
/// <summary>
/// Hidden from IntelliSense. The type acts as a UITypeEditor whose only job is painting a value
/// preview, and it implements IDisposable to release its cached Pen.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
						public class ItemEditor : UITypeEditor, IDisposable
{
#region Fields

/// <summary>
/// Pen from the most recent line-drawing branch. Each branch assigns a fresh Pen rather than
/// reusing this one, and Dispose releases only the instance held when it runs.
/// </summary>
private Pen pen;
/// <summary>
/// Vertex array shared by the curve, line and polygon branches. It keeps the last array assigned to
/// it, even across separate PaintValue calls.
/// </summary>
private Point[] points;

#endregion

#region Public Methods

/// <summary>
/// Under code access security, each of the three overrides demands full trust from every caller on
/// the stack.
/// </summary>
[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
{
	// None tells the property grid there is no drop-down or modal editor, so this class only
	// contributes the painted thumbnail.
	return UITypeEditorEditStyle.None;
}

[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
public override Boolean GetPaintValueSupported(ITypeDescriptorContext context)
{
	// Returning true makes the property grid call PaintValue to draw a preview box beside the
	// value.
	return true;
}

[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
public override void PaintValue(PaintValueEventArgs e)
{
	// Only a null argument object is guarded. The reflective reads below dereference e.Value and
	// its Owner directly, so both must be non-null and expose the named properties; otherwise
	// GetProperty returns null and the chained call throws.
	if (e == null) return;

	// Quarter and half sizes use integer division. For example, bounds of 20 by 13 give width4 5,
	// height4 3, width2 10 and height2 6. These values fix the vertex grid used by the Lane,
	// MathChannel, Channel, ChannelGroup, Marker and crosshair drawings.
	Int32 width4 = e.Bounds.Width / 4;
	Int32 height4 = e.Bounds.Height / 4;
	Int32 width2 = e.Bounds.Width / 2;
	Int32 height2 = e.Bounds.Height / 2;

	Object value = e.Value;
	// TypeTag selects which drawing below is used. It is compared as a string, so a tag that
	// matches no test leaves only the cleared background, plus the crosshair for scope and chart
	// owners.
	Object typeTag = value.GetType().GetProperty("TypeTag").GetValue(value, null);

	Object owner = value.GetType().GetProperty("Owner").GetValue(value, null);
	// The owner's tag gates all drawing and also changes how Channel and ChannelGroup items are
	// rendered. Its ForeColor and BackColor supply the default line colour and the background for
	// blends and recoloured bitmaps.
	Object ownerTypeTag = owner.GetType().GetProperty("TypeTag").GetValue(owner, null);
	Object foreColor = owner.GetType().GetProperty("ForeColor").GetValue(owner, null);
	Object backColor = owner.GetType().GetProperty("BackColor").GetValue(owner, null);

	// Clear canvas.
	e.Graphics.FillRectangle(new SolidBrush((Color)backColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

	// Draw
	if ((String)ownerTypeTag == "Oscilloscope" ||
		(String)ownerTypeTag == "StripChart" ||
		(String)ownerTypeTag == "FunctionGenerator" ||
		(String)ownerTypeTag == "RateGenerator")
	{
		// Alarm
		if ((String)typeTag == "Alarm")
		{
			// Condition chooses which part of the box is shaded. A value outside the three handled
			// groups draws no band or line, but the warning icon is still drawn.
			Object condition = value.GetType().GetProperty("Condition").GetValue(value, null);
			Object color = value.GetType().GetProperty("Color").GetValue(value, null);
			pen = new Pen(new SolidBrush((Color)color), 1.0f);
			// The fill colour is the integer returned by Utility.ColorBlending with weight 0.3
			// between the alarm colour and the background, read as a packed ARGB value.
			Color fillColor = Color.FromArgb(Utility.ColorBlending(0.3f, (Color)color, (Color)backColor));

			// Greater-than shades the top third, and less-than the bottom third. Custom shades
			// a right-hand band and draws both threshold lines.
			if ((Condition)condition == Condition.GreaterThan || (Condition)condition == Condition.GreaterThanOrEqual)
			{
				// For a height of 18 this shades rows Y to Y+5 (height 6) and puts the threshold
				// line at Y+6.
				e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height / 3);
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + e.Bounds.Height / 3);
			}
			else if ((Condition)condition == Condition.LessThan || (Condition)condition == Condition.LessThanOrEqual)
			{
				// For a height of 18 the band starts at Y+12 (2*18/3) with height 6, and the
				// threshold line sits on its top edge.
				e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X, e.Bounds.Y + 2 * e.Bounds.Height / 3, e.Bounds.Width, e.Bounds.Height / 3);
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + 2 * e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + 2 * e.Bounds.Height / 3);
			}
			else if ((Condition)condition == Condition.Custom)
			{
				// The band begins at three quarters of the width and is one third of the width
				// wide. Both horizontal lines, at one and two thirds of the height, are then drawn
				// over it.
				e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X + 3 * e.Bounds.Width / 4, e.Bounds.Y, e.Bounds.Width / 3, e.Bounds.Height);
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + e.Bounds.Height / 3);
				e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + 2 * e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + 2 * e.Bounds.Height / 3);
			}

			// Draw the icon on top of it as well.
			Icon rot1 = new Icon(Resources.Warning, e.Bounds.Height, e.Bounds.Height);
			// The icon is built square at the bounds height and centred horizontally. With bounds
			// of 40 by 18 it lands at X+12, Y+1, in an 18 by 16 rectangle that leaves a one-pixel
			// margin above and below.
			e.Graphics.DrawIcon(rot1, new Rectangle(e.Bounds.X + (e.Bounds.Width - e.Bounds.Height + 2) / 2, e.Bounds.Y + 1, e.Bounds.Height, e.Bounds.Height - 2));

			// Returning here keeps the crosshair and the later tag branches from drawing over the
			// alarm.
			return;
		}

		// AlarmGroup
		if ((String)typeTag == "AlarmGroup")
		{
			// Draw the icon.
			Icon rot2 = new Icon(Resources.Warning, e.Bounds.Height, e.Bounds.Height);
			// Same centred icon as the Alarm branch, without any shaded band.
			e.Graphics.DrawIcon(rot2, new Rectangle(e.Bounds.X + (e.Bounds.Width - e.Bounds.Height + 2) / 2, e.Bounds.Y + 1, e.Bounds.Height, e.Bounds.Height - 2));

			return;
		}

		// Range
		if ((String)typeTag == "Range")
		{
			// Range has no colour of its own. It uses the owner's fore colour, blended at 0.3 with
			// the background as in the Alarm branch.
			Color fillColor = Color.FromArgb(Utility.ColorBlending(0.3f, (Color)foreColor, (Color)backColor));
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);
			// Shades the middle third. The extra pixel of height lets the fill reach the lower
			// line at 2*Height/3 as well as the upper one at Height/3.
			e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 3, e.Bounds.Width, e.Bounds.Height / 3 + 1);
			e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + 2 * e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + 2 * e.Bounds.Height / 3);
			e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 3, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + e.Bounds.Height / 3);

			return;
		}

		// Lane
		if ((String)typeTag == "Lane")
		{
			Color fillColor = Color.FromArgb(Utility.ColorBlending(0.3f, (Color)foreColor, (Color)backColor));
			// The box is inset 2 pixels on the left and 3 on the right (width minus 5), starts at
			// height4 and is height2 rows tall. It is then outlined in the fore colour on the same
			// rectangle.
			e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X + 2, e.Bounds.Y + height4, e.Bounds.Width - 5, height2);
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);
			e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + height4, e.Bounds.Width - 5, height2);

			// The same pen, now dotted, draws a centre line one pixel inside the outline on each
			// side.
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			e.Graphics.DrawLine(pen, e.Bounds.X + 3, e.Bounds.Y + height2, e.Bounds.X + e.Bounds.Width - 4, e.Bounds.Y + height2);

			return;
		}

		// LaneGroup
		if ((String)typeTag == "LaneGroup")
		{
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);

			// Lanes are read as properties named Lane0, Lane1 and so on, up to NumberOfLanes minus
			// one. A count of zero or less draws nothing.
			Object numberOfLanes = value.GetType().GetProperty("NumberOfLanes").GetValue(value, null);

			for (int i = 0; i < (Int32)numberOfLanes; i++)
			{
				Object lane = value.GetType().GetProperty("Lane" + i.ToString(CultureInfo.InvariantCulture)).GetValue(value, null);
				Object lanePositionL = lane.GetType().GetProperty("LowerPosition").GetValue(lane, null);
				Object lanePositionU = lane.GetType().GetProperty("UpperPosition").GetValue(lane, null);

				// Maps a lane position to pixel rows above the bottom margin. With height 21,
				// position -1 gives 0 and position 1 gives 16. The drawing row is then Y + Height
				// - value - 3, so 16 becomes Y+2 and 0 becomes Y+18.
				Single LanePositionL = ((Single)lanePositionL + 1) * (e.Bounds.Height - 5.0f) / 2.0f;
				Single LanePositionU = ((Single)lanePositionU + 1) * (e.Bounds.Height - 5.0f) / 2.0f;

				// With fewer than five lanes, each lane is a filled, outlined box from its upper
				// to its lower position, kept at least one pixel tall by Math.Max. With five or
				// more lanes, only a line at each upper position is drawn.
				if ((Int32)numberOfLanes < 5)
				{
					Color fillColor = Color.FromArgb(Utility.ColorBlending(0.3f, (Color)foreColor, (Color)backColor));
					e.Graphics.FillRectangle(new SolidBrush(fillColor), e.Bounds.X + 2, e.Bounds.Y + e.Bounds.Height - (Int32)LanePositionU - 3, e.Bounds.Width - 5, (Int32)Math.Max(LanePositionU - LanePositionL, 1.0f));
					e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + e.Bounds.Height - (Int32)LanePositionU - 3, e.Bounds.Width - 5, (Int32)Math.Max(LanePositionU - LanePositionL, 1.0f));
				}
				else
					e.Graphics.DrawLine(pen, e.Bounds.X + 2, e.Bounds.Y + e.Bounds.Height - (Int32)LanePositionU - 3, e.Bounds.X + e.Bounds.Width - 5, e.Bounds.Y + e.Bounds.Height - (Int32)LanePositionU - 3);
			}

			return;
		}

		// Every tag not handled above gets a dotted crosshair through width2 and height2 when the
		// owner is Oscilloscope or StripChart; generator owners skip it. With bounds of 20 by 13
		// the lines run along column 10 and row 6. The tag branches below draw on top of this
		// grid.
		if ((String)ownerTypeTag != "FunctionGenerator" && (String)ownerTypeTag != "RateGenerator")
		{
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			e.Graphics.DrawLine(pen, e.Bounds.X, e.Bounds.Y + height2, e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + height2);
			e.Graphics.DrawLine(pen, e.Bounds.X + width2, e.Bounds.Y, e.Bounds.X + width2, e.Bounds.Y + e.Bounds.Height - 1);
		}

		// ExportEngine
		if ((String)typeTag == "ExportEngine")
		{
			// The Export resource is copied into a new Bitmap and stretched over the whole bounds,
			// covering the crosshair.
			Bitmap bitmap = new Bitmap(Resources.Export);
			e.Graphics.DrawImage(bitmap, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
		}

		// MathChannel
		if ((String)typeTag == "MathChannel")
		{
			// Enabled, Color and PlotStyle are all read before the enabled test, so the value must
			// expose all three even when it is disabled.
			Object enabled = value.GetType().GetProperty("Enabled").GetValue(value, null);
			Object color = value.GetType().GetProperty("Color").GetValue(value, null);
			Object plotStyle = value.GetType().GetProperty("PlotStyle").GetValue(value, null);

			if ((Boolean)enabled)
			{
				// Five fixed vertices give a wave shape. With bounds of 20 by 12 they are (0,6),
				// (5,9), (10,3), (15,6) and (19,3) relative to the top-left corner.
				points = new Point[] {
					new Point(e.Bounds.X, e.Bounds.Y + 2 * height4),			// Left edge.
					new Point(e.Bounds.X + width4, e.Bounds.Y + 3 * height4),
					new Point(e.Bounds.X + 2 * width4, e.Bounds.Y + height4),
					new Point(e.Bounds.X + 3 * width4, e.Bounds.Y + 2 * height4),
					new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + height4)	// Right edge.
					};

				pen = new Pen(new SolidBrush((Color)color), 1.0f);
				// Dots and Dashed set a dash pattern; any other PlotStyle keeps the solid line.
				if ((PlotStyle)plotStyle == PlotStyle.Dots) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				if ((PlotStyle)plotStyle == PlotStyle.Dashed) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				e.Graphics.DrawCurve(pen, points);
			}

			return;
		}

		// Pulse
		if ((String)typeTag == "Pulse")
		{
			// The channel colour is read from the property grid's selected object, so e.Context
			// and its Instance must be non-null on this path.
			Object channel = e.Context.Instance;
			Color chColor = (Color)channel.GetType().GetProperty("Color").GetValue(channel, null);

			Object initialState = value.GetType().GetProperty("InitialState").GetValue(value, null);
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);

			// InitialState 0 draws a level at half height from 1/5 to 3/5 of the width, then steps
			// up to quarter height until 4/5. State 1 starts at quarter height and steps down to
			// half height at 2/5. With bounds of 20 by 16, state 0 gives (4,8), (12,8), (12,4) and
			// (16,4).
			if ((Int32)initialState == 0)
				points = new Point[]
				{
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 1.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 3.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 3.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 4.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
				};
			else if ((Int32)initialState == 1)
				points = new Point[]
				{
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 1.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 2.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 2.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
					new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 4.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
				};

			// No return follows this branch, but none of the later tag tests can match Pulse, so
			// drawing ends after these lines.
			if (points != null)
				e.Graphics.DrawLines(pen, points);
		}

		// Channel
		if ((String)typeTag == "Channel")
		{
			Object enabled = value.GetType().GetProperty("Enabled").GetValue(value, null);
			Object visible = value.GetType().GetProperty("Visible").GetValue(value, null);
			Object color = value.GetType().GetProperty("Color").GetValue(value, null);

			Boolean draw = false;

			// Oscilloscope and generator owners show a channel only when it is Enabled, and
			// StripChart only when it is Visible. The outer owner test means no other owner
			// reaches this switch.
			switch ((String)ownerTypeTag)
			{
				case "Oscilloscope":
				case "FunctionGenerator":
				case "RateGenerator":
					if ((Boolean)enabled) draw = true;
					break;

				case "StripChart":
					if ((Boolean)visible) draw = true;
					break;
			}

			if (draw)
			{
				if ((String)ownerTypeTag == "Oscilloscope" || (String)ownerTypeTag == "StripChart")
				{
					Object plotStyle = value.GetType().GetProperty("PlotStyle").GetValue(value, null);
					// Same five-vertex wave as the MathChannel branch, in the channel's colour and
					// plot style.
					points = new Point[] {
						new Point(e.Bounds.X, e.Bounds.Y + 2 * height4),			// Left edge.
						new Point(e.Bounds.X + width4, e.Bounds.Y + 3 * height4),
						new Point(e.Bounds.X + 2 * width4, e.Bounds.Y + height4),
						new Point(e.Bounds.X + 3 * width4, e.Bounds.Y + 2 * height4),
						new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + height4)	// Right edge.
						};

					pen = new Pen(new SolidBrush((Color)color), 1.0f);
					if ((PlotStyle)plotStyle == PlotStyle.Dots) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					if ((PlotStyle)plotStyle == PlotStyle.Dashed) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					e.Graphics.DrawCurve(pen, points);
				}

				if ((String)ownerTypeTag == "FunctionGenerator")
				{
					Bitmap bitmap = null;

					Object pattern = value.GetType().GetProperty("Pattern").GetValue(value, null);
					Object patternType = pattern.GetType().GetProperty("PatternType").GetValue(pattern, null);

					// PatternType is an integer that maps to one pattern resource for each value
					// from 0 to 7. Any other value leaves bitmap null, and nothing is drawn.
					switch ((Int32)patternType)
					{
						case 3:
							bitmap = new Bitmap(Resources.SinePattern);
							break;

						case 1:
							bitmap = new Bitmap(Resources.SquarePattern);
							break;

						case 2:
							bitmap = new Bitmap(Resources.PulsePattern);
							break;

						case 4:
							bitmap = new Bitmap(Resources.TrianglePattern);
							break;

						case 5:
							bitmap = new Bitmap(Resources.RampPattern);
							break;

						case 0:
							bitmap = new Bitmap(Resources.ConstantPattern);
							break;

						case 6:
							bitmap = new Bitmap(Resources.RandomPattern);
							break;

						case 7:
							bitmap = new Bitmap(Resources.ArbitraryPattern);
							break;
					}

					if (bitmap != null)
					{
						// Recolours the copied pattern pixel by pixel. Pixels whose green
						// component is 0 take the channel colour and all others take the
						// background, so the resource works as a two-tone mask. Because of the new
						// Bitmap copy, the shared resource image is left unchanged.
						for (int i = 0; i < bitmap.Width; i++)
						{
							for (int j = 0; j < bitmap.Height; j++)
							{
								if (bitmap.GetPixel(i, j).G == 0)
									bitmap.SetPixel(i, j, (Color)color);
								else
									bitmap.SetPixel(i, j, (Color)backColor);
							}
						}

						e.Graphics.DrawImage(bitmap, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
					}
				}
				else if ((String)ownerTypeTag == "RateGenerator")
				{
					// A RateGenerator channel draws the same step shapes as the Pulse branch. They
					// are driven by the InitialState of its Pulse property and drawn in the
					// owner's fore colour, not the channel colour.
					Object pulse = value.GetType().GetProperty("Pulse").GetValue(value, null);
					Object initialState = pulse.GetType().GetProperty("InitialState").GetValue(pulse, null);
					pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);

					if ((Int32)initialState == 0)
						points = new Point[]
						{
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 1.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 3.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 3.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 4.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
						};
					else if ((Int32)initialState == 1)
						points = new Point[]
						{
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 1.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 2.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(1 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 2.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
							new Point(e.Bounds.X + (Int32)System.Math.Round(e.Bounds.Width * 4.0 / 5), e.Bounds.Y + (Int32)System.Math.Round(2 * e.Bounds.Height * 1.0 / 4)),
						};

					if (points != null)
						e.Graphics.DrawLines(pen, points);
				}
			}

			return;
		}

		// ChannelGroup
		if ((String)typeTag == "ChannelGroup")
		{
			// Channels are read as Channel0 up to NumberOfChannels minus one. Each is judged by
			// the same Enabled or Visible rule as a single Channel.
			Int32 numberOfChannels = (Int32)value.GetType().GetProperty("NumberOfChannels").GetValue(value, null);

			for (int i = 0; i < numberOfChannels; i++)
			{
				Object channel = value.GetType().GetProperty("Channel" + i.ToString(CultureInfo.InvariantCulture)).GetValue(value, null);
				Object enabled = channel.GetType().GetProperty("Enabled").GetValue(channel, null);
				Object visible = channel.GetType().GetProperty("Visible").GetValue(channel, null);
				Object position = channel.GetType().GetProperty("Position").GetValue(channel, null);
				Object color = channel.GetType().GetProperty("Color").GetValue(channel, null);

				Boolean draw = false;

				switch ((String)ownerTypeTag)
				{
					case "Oscilloscope":
					case "FunctionGenerator":
					case "RateGenerator":
						if ((Boolean)enabled) draw = true;
						break;

					case "StripChart":
						if ((Boolean)visible) draw = true;
						break;
				}

				if (draw)
				{
					if ((String)ownerTypeTag == "Oscilloscope" || (String)ownerTypeTag == "StripChart")
					{
						Object plotStyle = channel.GetType().GetProperty("PlotStyle").GetValue(channel, null);
						// Each shown scope or chart channel becomes a horizontal line at its
						// Position, with y = Y + height2 - Position*height2. With height 20,
						// position 0 lands at Y+10, 0.5 at Y+5 and 1 at the top edge. DrawCurve
						// through two points draws a straight line.
						points = new Point[] {
							new Point(e.Bounds.X, e.Bounds.Y - (Int32)((Single)position * height2) + height2),			// Left edge.
							new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y - (Int32)((Single)position * height2) + height2)	// Right edge.
							};

						pen = new Pen(new SolidBrush((Color)color), 1.0f);
						if ((PlotStyle)plotStyle == PlotStyle.Dots) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						if ((PlotStyle)plotStyle == PlotStyle.Dashed) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						e.Graphics.DrawCurve(pen, points);
					}
					else if ((String)ownerTypeTag == "FunctionGenerator" || (String)ownerTypeTag == "RateGenerator")
					{
						// With one or two generator channels, the box is split into equal
						// horizontal strips with one pattern bitmap per channel. With more
						// channels, each one is reduced to a line at the top of its strip.
						if (numberOfChannels <= 2)
						{
							// A RateGenerator channel always uses the pulse pattern resource.
							// FunctionGenerator channels choose by PatternType, as in the
							// single-channel case.
							Bitmap bitmap = null;

							if ((String)ownerTypeTag == "FunctionGenerator")
							{
								Object pattern = channel.GetType().GetProperty("Pattern").GetValue(channel, null);
								Object patternType = pattern.GetType().GetProperty("PatternType").GetValue(pattern, null);

								switch ((Int32)patternType)
								{
									case 3:
										bitmap = new Bitmap(Resources.SinePattern);
										break;

									case 1:
										bitmap = new Bitmap(Resources.SquarePattern);
										break;

									case 2:
										bitmap = new Bitmap(Resources.PulsePattern);
										break;

									case 4:
										bitmap = new Bitmap(Resources.TrianglePattern);
										break;

									case 5:
										bitmap = new Bitmap(Resources.RampPattern);
										break;

									case 0:
										bitmap = new Bitmap(Resources.ConstantPattern);
										break;

									case 6:
										bitmap = new Bitmap(Resources.RandomPattern);
										break;

									case 7:
										bitmap = new Bitmap(Resources.ArbitraryPattern);
										break;
								}
							}
							else
								bitmap = new Bitmap(Resources.PulsePattern);

							if (bitmap != null)
							{
								for (int i1 = 0; i1 < bitmap.Width; i1++)
								{
									for (int j = 0; j < bitmap.Height; j++)
									{
										// Mask pixels become the channel colour. The remaining
										// pixels take the background for the first channel and
										// Transparent for later ones, so whatever is already
										// painted underneath shows through.
										if (bitmap.GetPixel(i1, j).G == 0)
											bitmap.SetPixel(i1, j, (Color)color);
										else if (i == 0)
											bitmap.SetPixel(i1, j, (Color)backColor);
										else
											bitmap.SetPixel(i1, j, Color.Transparent);
									}
								}

								// Strip i starts at Y + i*Height/n and is Height/n tall. With n of
								// 2 and height 16, the strips cover rows 0 to 7 and 8 to 15.
								e.Graphics.DrawImage(bitmap, e.Bounds.X, e.Bounds.Y + i * e.Bounds.Height / numberOfChannels, e.Bounds.Width, e.Bounds.Height / numberOfChannels);
							}
						}
						else
						{
							// With n of 4 and height 20, the lines sit at rows 0, 5, 10 and 15
							// from the top.
							points = new Point[] {
								new Point(e.Bounds.X, e.Bounds.Y + i * e.Bounds.Height / numberOfChannels),			// Left edge.
								new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + i * e.Bounds.Height / numberOfChannels)	// Right edge.
								};

							pen = new Pen(new SolidBrush((Color)color), 1.0f);
							e.Graphics.DrawCurve(pen, points);
						}
					}
				}
			}

			return;
		}

		// Marker
		if ((String)typeTag == "Marker")
		{
			// All four marker properties and the owner's NumberOfLanes are read before the enabled
			// test, so they must exist even for a disabled marker.
			Object enabled = value.GetType().GetProperty("Enabled").GetValue(value, null);
			Object position = value.GetType().GetProperty("Position").GetValue(value, null);
			Object color = value.GetType().GetProperty("Color").GetValue(value, null);
			Object orientation = value.GetType().GetProperty("Orientation").GetValue(value, null);
			Object numberOfLanes = owner.GetType().GetProperty("NumberOfLanes").GetValue(owner, null);

			if ((Boolean)enabled)
			{
				// A vertical line is drawn whenever the orientation is Vertical or the owner has
				// anything other than exactly one lane. Only a single-lane owner with a
				// non-vertical marker gets a horizontal line. The vertical x is X + width2 +
				// Position*width2, so with width 40, position -0.5 gives X+10.
				if ((Orientation)orientation == Orientation.Vertical || (Int32)numberOfLanes != 1)
					points = new Point[] {
						new Point(e.Bounds.X + (Int32)((Single)position * width2) + width2, e.Bounds.Y),	// Top edge.
						new Point(e.Bounds.X + (Int32)((Single)position * width2) + width2, e.Bounds.Y + e.Bounds.Height - 1)	// Bottom edge.
						};
				else
					points = new Point[] {
						new Point(e.Bounds.X, e.Bounds.Y + height2 - (Int32)((Single)position * height2)),										// Left edge.
						new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + height2 - (Int32)((Single)position * height2))	// Right edge.
							};

				pen = new Pen(new SolidBrush((Color)color), 1.0f);
				e.Graphics.DrawCurve(pen, points);
			}

			return;
		}

		// MarkerGroup
		if ((String)typeTag == "MarkerGroup")
		{
			// Markers are read as Marker0 up to the owner's MaxMarkers minus one, so the value
			// must expose that many Marker properties. Each is drawn with the single-Marker rules.
			Object maxMarkers = owner.GetType().GetProperty("MaxMarkers").GetValue(owner, null);
			Object numberOfLanes = owner.GetType().GetProperty("NumberOfLanes").GetValue(owner, null);

			for (int i = 0; i < (Int32)maxMarkers; i++)
			{
				Object marker = value.GetType().GetProperty("Marker" + i.ToString(CultureInfo.InvariantCulture)).GetValue(value, null);
				Object enabled = marker.GetType().GetProperty("Enabled").GetValue(marker, null);
				Object position = marker.GetType().GetProperty("Position").GetValue(marker, null);
				Object color = marker.GetType().GetProperty("Color").GetValue(marker, null);
				Object orientation = marker.GetType().GetProperty("Orientation").GetValue(marker, null);

				if ((Boolean)enabled)
				{
					if ((Orientation)orientation == Orientation.Vertical || (Int32)numberOfLanes != 1)
						points = new Point[] {
							new Point(e.Bounds.X + (Int32)((Single)position * width2) + width2, e.Bounds.Y),	// Top edge.
							new Point(e.Bounds.X + (Int32)((Single)position * width2) + width2, e.Bounds.Y + e.Bounds.Height - 1)	// Bottom edge.
							};
					else
						points = new Point[] {
							new Point(e.Bounds.X, e.Bounds.Y + height2 - (Int32)((Single)position * height2)),
							new Point(e.Bounds.X + e.Bounds.Width - 1, e.Bounds.Y + height2 - (Int32)((Single)position * height2))
							};

					pen = new Pen(new SolidBrush((Color)color), 1.0f);
					e.Graphics.DrawCurve(pen, points);
				}
			}

			return;
		}

		// Timebase
		if ((String)typeTag == "Timebase")
		{
			pen = new Pen(new SolidBrush((Color)foreColor), 1.0f);
			// Four vertices form a trapezoid. The bottom edge runs from 2/8 to 6/8 of the width at
			// 7/8 of the height, and the narrower top edge runs from 3/8 to 5/8 at 1/8 of the
			// height.
			points = new Point[] {
				new Point(e.Bounds.X + 2 * e.Bounds.Width / 8, e.Bounds.Y + 7 * e.Bounds.Height / 8),
				new Point(e.Bounds.X + 6 * e.Bounds.Width / 8, e.Bounds.Y + 7 * e.Bounds.Height / 8),
				new Point(e.Bounds.X + 5 * e.Bounds.Width / 8, e.Bounds.Y + 1 * e.Bounds.Height / 8),
				new Point(e.Bounds.X + 3 * e.Bounds.Width / 8, e.Bounds.Y + 1 * e.Bounds.Height / 8)
				};
			e.Graphics.DrawPolygon(pen, points);

			// A two-pixel pen then draws a diagonal from the bottom centre to the point at 7/8
			// width and 2/8 height, and redraws the bottom edge thicker.
			pen = new Pen(new SolidBrush((Color)foreColor), 2.0f);
			e.Graphics.DrawLine(pen, e.Bounds.X + 4 * e.Bounds.Width / 8, e.Bounds.Y + 7 * e.Bounds.Height / 8, e.Bounds.X + 7 * e.Bounds.Width / 8, e.Bounds.Y + 2 * e.Bounds.Height / 8);
			e.Graphics.DrawLine(pen, e.Bounds.X + 2 * e.Bounds.Width / 8, e.Bounds.Y + 7 * e.Bounds.Height / 8, e.Bounds.X + 6 * e.Bounds.Width / 8, e.Bounds.Y + 7 * e.Bounds.Height / 8);
		}
	}
}

#endregion

#region Dispose

/// <summary>
/// Public entry of the dispose pattern. It releases the held Pen and then suppresses finalization
/// for this instance.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}

/// <summary>
/// Cleanup of the Pen runs only when disposing is true, and only on the first call. The flag is set
/// on either path, so repeated calls do nothing further.
/// </summary>
protected virtual void Dispose(bool disposing)
{
	if (!disposed)
	{
		if (disposing)
		{
			if (pen != null) { pen.Dispose(); pen = null; }
		}
	}

	disposed = true;
}

/// <summary>
/// Set by Dispose(bool) so that the Pen is released at most once.
/// </summary>
private Boolean disposed;

#endregion
}

}
