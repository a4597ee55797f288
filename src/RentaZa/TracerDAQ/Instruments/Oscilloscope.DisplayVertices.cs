/*
 * Fills the Direct3D vertex buffers that hold the oscilloscope's frame geometry: the outer border,
 * dotted and tick grids, the DAQ run and stop buttons, the menu and math buttons, the translucent
 * cover quads and the menu body outline. Each block follows the same order: pick a buffer, Lock it
 * from offset 0 to get a CustomVertex.PositionColored array, write X, Y, Z and a packed ARGB color
 * for each vertex, then Unlock before moving on. Coordinates lie in a -1 to 1 square, with the
 * button hotspots placed just above it at Y 1.075 to 1.15, while menu geometry passes through
 * FixPosX and FixPosY. Colors are baked into the vertices from ForeColor, BackColor,
 * basicFadeColor and the alpha and contrast factors, so changes to those show only after this
 * method runs again. Side results are the dot counts m_DotsPerXGrid and m_DotsPerYGrid and the
 * hotspot rectangles kept in displayRectangles and menuRectangles.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Reflection;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Class Oscilloscope.
    /// </summary>
    public partial class Oscilloscope : Graph, IOwner
    {
        /// <summary>
        /// Populates the display verts.
        /// </summary>
        [Obfuscation(Exclude = false, Feature = "default", StripAfterObfuscation = false)]
        protected override void PopulateDisplayVerts()
        {
            // Both references are reused by every block below, and each block reassigns both
            // before writing, so a block never writes into the previous buffer's array.
            VertexBuffer vertices = null;
            CustomVertex.PositionColored[] tempVerts = null;

            // Fill out display border
            // -----------------------

            vertices = displayBorder;
            // Locking at offset 0 with no flags exposes the whole buffer as one array. The cast
            // only succeeds if the buffer was created for PositionColored vertices, and the array
            // must hold at least 5 entries for the writes below.
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Five points trace the square counterclockwise from the bottom right, (1,-1) to (1,1)
            // to (-1,1) to (-1,-1), and the fifth repeats the first so the outline closes.
            tempVerts[0].X = 1.0f;
            tempVerts[0].Y = -1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = ForeColor.ToArgb();

            tempVerts[1].X = 1.0f;
            tempVerts[1].Y = 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = ForeColor.ToArgb();

            tempVerts[2].X = -1.0f;
            tempVerts[2].Y = 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = ForeColor.ToArgb();

            tempVerts[3].X = -1.0f;
            tempVerts[3].Y = -1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = ForeColor.ToArgb();

            tempVerts[4].X = 1.0f;
            tempVerts[4].Y = -1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = ForeColor.ToArgb();

            // The buffer is unlocked before the next one is locked, and every block below keeps
            // this lock, write, unlock order.
            vertices.Unlock();


            // Fill out x grid
            // ---------------

            vertices = xPointListGrid;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // counter is the next free slot. Skipped positions do not advance it, so the kept dots
            // are packed contiguously from index 0.
            int counter = 0;
            // j picks one of 8 rows and i one of 50 columns, giving 400 candidate dots before
            // skipping.
            for (int j = 0; j < 8; j++)
            {
                for (int i = 0; i < 50; i++)
                {
                    // Column 0 is the left edge and column 25 maps to X 0. Both are skipped,
                    // leaving 48 columns per row.
                    if((i == 0) || (i == 25)){
                        continue;
                    }

                    // Row 0 is the bottom edge at Y -1 and row 4 is Y 0. Skipping them leaves rows
                    // at Y -0.75, -0.5, -0.25, 0.25, 0.5 and 0.75.
                    if((j == 0) || (j == 4)){
                        continue;
                    }

                    // Select desired points
                    // ---------------------

                    tempVerts[counter].X = 2.0f * (float)i / 50.0f - 1.0f;
                    // Because 2.0f * j is already float, the division by 8 is not an integer
                    // quotient and the row step is 0.25. For example, j 3 gives 6/8 - 1 = -0.25.
                    tempVerts[counter].Y = 2.0f * j / 8 - 1.0f;
                    tempVerts[counter].Z = 0.0f;
                    tempVerts[counter].Color = ForeColor.ToArgb();
                    counter++;
                }
            }

            // With these bounds, 6 rows × 48 columns = 288 dots are written, so the locked array
            // must hold at least 288 entries.
            m_DotsPerXGrid = counter;

            vertices.Unlock();


            // Fill out y grid
            // ---------------

            vertices = yPointListGrid;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            int counter2 = 0;
            // This is the same pattern turned sideways: j picks one of 10 columns and i one of 40
            // positions up that column.
            for (int j = 0; j < 10; j++)
            {
                for (int i = 0; i < 40; i++)
                {
                    // Position 0 is the bottom edge and position 20 maps to Y 0, so 38 dots remain
                    // per column.
                    if((i == 0) || (i == 20)){
                        continue;
                    }

                    // Column 0 is the left edge at X -1 and column 5 is X 0. The remaining 8
                    // columns sit at X -0.8, -0.6, -0.4, -0.2, 0.2, 0.4, 0.6 and 0.8.
                    if((j == 0) || (j == 5)){
                        continue;
                    }

                    // Select desired points
                    // ---------------------

                    tempVerts[counter2].X = 2.0f * (float)j / 10 - 1.0f;
                    // Dots step 0.05 up the column; for example, i 1 gives 2/40 - 1 = -0.95.
                    tempVerts[counter2].Y = 2.0f * (float)i / 40 - 1.0f;
                    tempVerts[counter2].Z = 0.0f;
                    tempVerts[counter2].Color = ForeColor.ToArgb();
                    counter2++;
                }
            }

            // 8 columns × 38 dots = 304 entries written, which sets the minimum array size for
            // this buffer.
            m_DotsPerYGrid = counter2;

            vertices.Unlock();


            // Fill out x line grid
            // --------------------

            vertices = xLineListGrid;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // There are three rows of ticks, each taking 100 vertices, so indices run from 0 to
            // 299 and the buffer must hold at least 300 entries.
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 100; i++)
                {
                    // Integer division i / 2 gives both vertices of a pair the same X. That yields
                    // 50 ticks per row, from X -1 (i 0 and 1) to 0.96 (i 98 and 99).
                    tempVerts[j * 2 * 50 + i].X = 2.0f * ((float)(i / 2)) / 50.0f - 1.0f;
                    // i % 2 picks the low or high end of a tick, j places the row, and each tick
                    // is 1/40 = 0.025 tall. For j 0 the pair is Y -1 and -0.975, rising from the
                    // bottom edge; for j 1 it is -0.0125 and 0.0125, centred on Y 0; for j 2 it is
                    // 0.975 and 1, hanging from the top edge.
                    tempVerts[j * 2 * 50 + i].Y = ((float)j + ((i % 2) - (float)j / 2.0f) / 40.0f - 1.0f);
                    tempVerts[j * 2 * 50 + i].Z = 0.0f;
                    tempVerts[j * 2 * 50 + i].Color = ForeColor.ToArgb();
                }
            }

            vertices.Unlock();


            // Fill out y line grid
            // --------------------

            vertices = yLineListGrid;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // This is the same layout rotated: three columns of 40 horizontal ticks at 80 vertices
            // each, 240 in all.
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 80; i++)
                {
                    // These ticks are 1/50 = 0.02 wide. j 0 gives X -1 and -0.98 on the left edge,
                    // j 1 gives -0.01 and 0.01 across X 0, and j 2 gives 0.98 and 1 on the right
                    // edge.
                    tempVerts[j * 2 * 40 + i].X = ((float)j + ((i % 2) - (float)j / 2.0f) / 50.0f - 1.0f);
                    // Each pair shares a Y through i / 2, stepping 0.05 from -1 up to 0.95.
                    tempVerts[j * 2 * 40 + i].Y = 2.0f * ((float)(i / 2)) / 40.0f - 1.0f;
                    tempVerts[j * 2 * 40 + i].Z = 0.0f;
                    tempVerts[j * 2 * 40 + i].Color = ForeColor.ToArgb();
                }
            }

            vertices.Unlock();

            // Fill out DAQ RUN hotspot
            // ------------------------

            if (dataSourceClone != DataSource.History)
            {
                // Outside History, the run button is bright only while activeStatus is Stopped and
                // faded otherwise. With History as the source, it is always faded.
                if (activeStatus != ActiveStatus.Stopped)
                    vertsColor = basicFadeColor;
                else
                    vertsColor = ForeColor.ToArgb();
            }
            else
                vertsColor = basicFadeColor;

            vertices = daqRunHotspot;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Vertices 0 to 4 outline a box from X -1 to -0.94 and Y 1.075 to 1.15, above the
            // border's top edge at 1, and close on the starting corner. The / 1.0f divisors leave
            // each value unchanged.
            tempVerts[0].X = -0.94f / 1.0f;
            tempVerts[0].Y = 1.15f / 1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = -0.94f / 1.0f;
            tempVerts[1].Y = 1.075f / 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = -1.00f / 1.0f;
            tempVerts[2].Y = 1.075f / 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = -1.0f / 1.0f;
            tempVerts[3].Y = 1.15f / 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = -0.94f / 1.0f;
            tempVerts[4].Y = 1.15f / 1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            // Vertices 5 to 8 form a closed triangle: a vertical side at X -0.99 and a point at
            // (-0.95, 1.1125) to its right, ending where it began.
            tempVerts[5].X = -0.99f / 1.0f;
            tempVerts[5].Y = 1.1375f / 1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            tempVerts[6].X = -0.95f / 1.0f;
            tempVerts[6].Y = 1.1125f / 1.0f;
            tempVerts[6].Z = 0.0f;
            tempVerts[6].Color = vertsColor;

            tempVerts[7].X = -0.99f / 1.0f;
            tempVerts[7].Y = 1.0875f / 1.0f;
            tempVerts[7].Z = 0.0f;
            tempVerts[7].Color = vertsColor;

            tempVerts[8].X = -0.99f / 1.0f;
            tempVerts[8].Y = 1.1375f / 1.0f;
            tempVerts[8].Z = 0.0f;
            tempVerts[8].Color = vertsColor;

            // GetRectangle reads the vertex array just filled, and its result becomes the DaqRun
            // entry of displayRectangles.
            displayRectangles.DaqRun = GetRectangle(tempVerts);
            vertices.Unlock();


            // Fill out DAQ STOP hotspot
            // -------------------------

            if (dataSourceClone != DataSource.History)
            {
                // This is the reverse of the run button: outside History, the stop button is faded
                // while stopped and bright otherwise, so in live mode exactly one of the two
                // buttons is bright.
                if (activeStatus == ActiveStatus.Stopped)
                    vertsColor = basicFadeColor;
                else
                    vertsColor = ForeColor.ToArgb();

            }
            else
                vertsColor = basicFadeColor;

            vertices = daqStopHotspot;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Vertices 0 to 4 outline a box from X -0.92 to -0.86, 0.02 right of the run button,
            // over the same Y span. Eleven entries are written in total.
            tempVerts[0].X = -0.86f / 1.0f;
            tempVerts[0].Y = 1.15f / 1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = -0.86f / 1.0f;
            tempVerts[1].Y = 1.075f / 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = -0.92f / 1.0f;
            tempVerts[2].Y = 1.075f / 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = -0.92f / 1.0f;
            tempVerts[3].Y = 1.15f / 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = -0.86f / 1.0f;
            tempVerts[4].Y = 1.15f / 1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            // Vertices 5 to 10 trace a smaller square inside the box, X -0.908 to -0.872 and Y
            // 1.090 to 1.135, finishing at vertex 5's point.
            tempVerts[5].X = -0.872f / 1.0f;
            tempVerts[5].Y = 1.135f / 1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            tempVerts[6].X = -0.872f / 1.0f;
            tempVerts[6].Y = 1.090f / 1.0f;
            tempVerts[6].Z = 0.0f;
            tempVerts[6].Color = vertsColor;

            tempVerts[7].X = -0.908f / 1.0f;
            tempVerts[7].Y = 1.090f / 1.0f;
            tempVerts[7].Z = 0.0f;
            tempVerts[7].Color = vertsColor;

            tempVerts[8].X = -0.908f / 1.0f;
            tempVerts[8].Y = 1.090f / 1.0f;
            tempVerts[8].Z = 0.0f;
            tempVerts[8].Color = vertsColor;

            tempVerts[9].X = -0.908f / 1.0f;
            tempVerts[9].Y = 1.135f / 1.0f;
            tempVerts[9].Z = 0.0f;
            tempVerts[9].Color = vertsColor;

            tempVerts[10].X = -0.872f / 1.0f;
            tempVerts[10].Y = 1.135f / 1.0f;
            tempVerts[10].Z = 0.0f;
            tempVerts[10].Color = vertsColor;

            // The rectangle from the stop button's vertices is stored as the DaqStop entry of
            // displayRectangles.
            displayRectangles.DaqStop = GetRectangle(tempVerts);
            vertices.Unlock();


            // Fill out trig fade cover
            // ------------------------

            vertsColor = Utility.AlphaAdjust(alphaFactor, BackColor);

            vertices = trigFadeCover;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Six vertices make two triangles, (1,-1),(1,1),(-1,1) and (-1,1),(-1,-1),(1,-1),
            // which together cover the whole -1 to 1 square. All six use one color: BackColor
            // passed through Utility.AlphaAdjust with alphaFactor.
            tempVerts[0].X = 1.0f;
            tempVerts[0].Y = -1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = 1.0f;
            tempVerts[1].Y = 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = -1.0f;
            tempVerts[2].Y = 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = -1.0f;
            tempVerts[3].Y = 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = -1.0f;
            tempVerts[4].Y = -1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = 1.0f;
            tempVerts[5].Y = -1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            vertices.Unlock();


            // Fill out mark fade cover
            // ------------------------

            vertsColor = Utility.AlphaAdjust(alphaFactor, BackColor);

            vertices = markFadeCover;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            tempVerts[0].X = 1.0f;
            tempVerts[0].Y = -1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = 1.0f;
            tempVerts[1].Y = 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            // This cover uses the same two-triangle layout as the trigger cover, but its left edge
            // is X 0.5, so it covers only the right quarter of the width, X 0.5 to 1.
            tempVerts[2].X = 0.5f;
            tempVerts[2].Y = 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = 0.5f;
            tempVerts[3].Y = 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = 0.5f;
            tempVerts[4].Y = -1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = 1.0f;
            tempVerts[5].Y = -1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            vertices.Unlock();


            // Fill out menu fade cover
            // ------------------------

            vertsColor = Utility.AlphaAdjust(alphaFactor, Color.FromArgb(Utility.ColorBlending(0.5f, ForeColor, Color.FromArgb(ForeColor.A, 255 - ForeColor.R, 255 - ForeColor.G, 255 - ForeColor.B))));

            // The color above blends ForeColor with its RGB complement through
            // Utility.ColorBlending at weight 0.5, keeps ForeColor's alpha, then applies
            // alphaFactor. For a ForeColor of (255, 0, 200, 50), the complement passed in is (255,
            // 255, 55, 205).
            vertices = menuFadeCover;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Corners pass through FixPosX and FixPosY instead of being written raw, so this cover
            // follows whatever mapping those helpers apply. The triangle order matches the other
            // covers.
            tempVerts[0].X = FixPosX(1.0f);
            tempVerts[0].Y = FixPosY(-1.0f);
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = FixPosX(1.0f);
            tempVerts[1].Y = FixPosY(1.0f);
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = FixPosX(-1.0f);
            tempVerts[2].Y = FixPosY(1.0f);
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = FixPosX(-1.0f);
            tempVerts[3].Y = FixPosY(1.0f);
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = FixPosX(-1.0f);
            tempVerts[4].Y = FixPosY(-1.0f);
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = FixPosX(1.0f);
            tempVerts[5].Y = FixPosY(-1.0f);
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            // This rectangle goes into menuRectangles rather than displayRectangles, unlike the
            // button rectangles.
            menuRectangles.Menu = GetRectangle(tempVerts);
            vertices.Unlock();


            // Fill out MENU hotspot
            // ---------------------

            if (hotspotEnabled == true)
                vertsColor = ForeColor.ToArgb();
            else
                vertsColor = basicFadeColor;

            // The menu button is drawn in ForeColor when hotspotEnabled is true and in
            // basicFadeColor otherwise.
            vertices = menuHotspot;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // Two triangles fill the box X 0.36 to 0.50, Y 1.075 to 1.15:
            // (0.36,1.15),(0.36,1.075),(0.50,1.075) and (0.50,1.075),(0.50,1.15),(0.36,1.15).
            tempVerts[0].X = 0.36f / 1.0f;
            tempVerts[0].Y = 1.15f / 1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = 0.36f / 1.0f;
            tempVerts[1].Y = 1.075f / 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = 0.50f / 1.0f;
            tempVerts[2].Y = 1.075f / 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = 0.50f / 1.0f;
            tempVerts[3].Y = 1.075f / 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = 0.50f / 1.0f;
            tempVerts[4].Y = 1.15f / 1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = 0.36f / 1.0f;
            tempVerts[5].Y = 1.15f / 1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            // The menu button's rectangle is kept under the PropertySet entry.
            displayRectangles.PropertySet = GetRectangle(tempVerts);
            vertices.Unlock();


            // Fill out MATH MODE hotspot
            // --------------------------

            if (Instrument.m_edition == Edition.Professional)
                vertsColor = mathChannel.color.ToArgb();
            else
                vertsColor = basicFadeColor;

            // Only the Professional edition colors this button with the math channel's color;
            // other editions get basicFadeColor.
            vertices = mathHotspot;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // This is the same two-triangle box as the menu button, shifted left to X 0.20 to
            // 0.34, leaving a 0.02 gap before the menu button.
            tempVerts[0].X = 0.20f / 1.0f;
            tempVerts[0].Y = 1.15f / 1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = 0.20f / 1.0f;
            tempVerts[1].Y = 1.075f / 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = 0.34f / 1.0f;
            tempVerts[2].Y = 1.075f / 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = 0.34f / 1.0f;
            tempVerts[3].Y = 1.075f / 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = 0.34f / 1.0f;
            tempVerts[4].Y = 1.15f / 1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = 0.20f / 1.0f;
            tempVerts[5].Y = 1.15f / 1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            // The math button's rectangle is stored as the MathMode entry of displayRectangles.
            displayRectangles.MathMode = GetRectangle(tempVerts);
            vertices.Unlock();

            // Populate menuBodyBorder

            // Fill out properties boarder
            // ---------------------------
            vertices = menuBodyBorder;
            // Thirty-two vertices follow, so the locked array must hold at least that many.
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            // m_XScalingCoeficient serves as both the right X and the top Y of this outline, so
            // changing it moves both edges. Every point passes through FixPosX and FixPosY.
            tempVerts[0].X = FixPosX(-0.95f);
            tempVerts[0].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = ForeColor.ToArgb();

            tempVerts[1].X = FixPosX(-0.95f);
            tempVerts[1].Y = FixPosY(-0.95f);
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = ForeColor.ToArgb();

            tempVerts[2].X = FixPosX(m_XScalingCoeficient);
            tempVerts[2].Y = FixPosY(-0.95f);
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = ForeColor.ToArgb();

            tempVerts[3].X = FixPosX(m_XScalingCoeficient);
            tempVerts[3].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = ForeColor.ToArgb();

            // Vertices 4 to 19 walk the top edge from right to left, dipping into three V notches.
            // Their tips sit at Y 0.76 at X 0.475, 0 and -0.475, and each notch is 0.02 wide at Y
            // 0.78. Vertex 19 returns to vertex 0's point.
            tempVerts[4].X = FixPosX(0.485f);
            tempVerts[4].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = ForeColor.ToArgb();

            tempVerts[5].X = FixPosX(0.485f);
            tempVerts[5].Y = FixPosY(0.78f);
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = ForeColor.ToArgb();

            tempVerts[6].X = FixPosX(0.475f);
            tempVerts[6].Y = FixPosY(0.76f);
            tempVerts[6].Z = 0.0f;
            tempVerts[6].Color = ForeColor.ToArgb();

            tempVerts[7].X = FixPosX(0.465f);
            tempVerts[7].Y = FixPosY(0.78f);
            tempVerts[7].Z = 0.0f;
            tempVerts[7].Color = ForeColor.ToArgb();

            tempVerts[8].X = FixPosX(0.465f);
            tempVerts[8].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[8].Z = 0.0f;
            tempVerts[8].Color = ForeColor.ToArgb();

            tempVerts[9].X = FixPosX(0.01f);
            tempVerts[9].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[9].Z = 0.0f;
            tempVerts[9].Color = ForeColor.ToArgb();

            tempVerts[10].X = FixPosX(0.01f);
            tempVerts[10].Y = FixPosY(0.78f);
            tempVerts[10].Z = 0.0f;
            tempVerts[10].Color = ForeColor.ToArgb();

            tempVerts[11].X = FixPosX(0.0f);
            tempVerts[11].Y = FixPosY(0.76f);
            tempVerts[11].Z = 0.0f;
            tempVerts[11].Color = ForeColor.ToArgb();

            tempVerts[12].X = FixPosX(-0.01f);
            tempVerts[12].Y = FixPosY(0.78f);
            tempVerts[12].Z = 0.0f;
            tempVerts[12].Color = ForeColor.ToArgb();

            tempVerts[13].X = FixPosX(-0.01f);
            tempVerts[13].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[13].Z = 0.0f;
            tempVerts[13].Color = ForeColor.ToArgb();

            tempVerts[14].X = FixPosX(-0.465f);
            tempVerts[14].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[14].Z = 0.0f;
            tempVerts[14].Color = ForeColor.ToArgb();

            tempVerts[15].X = FixPosX(-0.465f);
            tempVerts[15].Y = FixPosY(0.78f);
            tempVerts[15].Z = 0.0f;
            tempVerts[15].Color = ForeColor.ToArgb();

            tempVerts[16].X = FixPosX(-0.475f);
            tempVerts[16].Y = FixPosY(0.76f);
            tempVerts[16].Z = 0.0f;
            tempVerts[16].Color = ForeColor.ToArgb();

            tempVerts[17].X = FixPosX(-0.485f);
            tempVerts[17].Y = FixPosY(0.78f);
            tempVerts[17].Z = 0.0f;
            tempVerts[17].Color = ForeColor.ToArgb();

            tempVerts[18].X = FixPosX(-0.485f);
            tempVerts[18].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[18].Z = 0.0f;
            tempVerts[18].Color = ForeColor.ToArgb();

            tempVerts[19].X = FixPosX(-0.95f);
            tempVerts[19].Y = FixPosY(m_XScalingCoeficient);
            tempVerts[19].Z = 0.0f;
            tempVerts[19].Color = ForeColor.ToArgb();

            // Vertices 20 to 31 all lie on Y 0.76 and pair up X values along that line: (-0.475,
            // coefficient), (-0.95, -0.475), (0, coefficient), (-0.95, 0), (0.475, coefficient)
            // and (0.475, -0.95).
            tempVerts[20].X = FixPosX(-0.475f);
            tempVerts[20].Y = FixPosY(0.76f);
            tempVerts[20].Z = 0.0f;
            tempVerts[20].Color = ForeColor.ToArgb();

            tempVerts[21].X = FixPosX(m_XScalingCoeficient);
            tempVerts[21].Y = FixPosY(0.76f);
            tempVerts[21].Z = 0.0f;
            tempVerts[21].Color = ForeColor.ToArgb();

            tempVerts[22].X = FixPosX(-0.95f);
            tempVerts[22].Y = FixPosY(0.76f);
            tempVerts[22].Z = 0.0f;
            tempVerts[22].Color = ForeColor.ToArgb();

            tempVerts[23].X = FixPosX(-0.475f);
            tempVerts[23].Y = FixPosY(0.76f);
            tempVerts[23].Z = 0.0f;
            tempVerts[23].Color = ForeColor.ToArgb();

            tempVerts[24].X = FixPosX(0f);
            tempVerts[24].Y = FixPosY(0.76f);
            tempVerts[24].Z = 0.0f;
            tempVerts[24].Color = ForeColor.ToArgb();

            tempVerts[25].X = FixPosX(m_XScalingCoeficient);
            tempVerts[25].Y = FixPosY(0.76f);
            tempVerts[25].Z = 0.0f;
            tempVerts[25].Color = ForeColor.ToArgb();

            tempVerts[26].X = FixPosX(-0.95f);
            tempVerts[26].Y = FixPosY(0.76f);
            tempVerts[26].Z = 0.0f;
            tempVerts[26].Color = ForeColor.ToArgb();

            tempVerts[27].X = FixPosX(0f);
            tempVerts[27].Y = FixPosY(0.76f);
            tempVerts[27].Z = 0.0f;
            tempVerts[27].Color = ForeColor.ToArgb();

            tempVerts[28].X = FixPosX(0.475f);
            tempVerts[28].Y = FixPosY(0.76f);
            tempVerts[28].Z = 0.0f;
            tempVerts[28].Color = ForeColor.ToArgb();

            tempVerts[29].X = FixPosX(m_XScalingCoeficient);
            tempVerts[29].Y = FixPosY(0.76f);
            tempVerts[29].Z = 0.0f;
            tempVerts[29].Color = ForeColor.ToArgb();

            tempVerts[30].X = FixPosX(0.475f);
            tempVerts[30].Y = FixPosY(0.76f);
            tempVerts[30].Z = 0.0f;
            tempVerts[30].Color = ForeColor.ToArgb();

            tempVerts[31].X = FixPosX(-0.95f);
            tempVerts[31].Y = FixPosY(0.76f);
            tempVerts[31].Z = 0.0f;
            tempVerts[31].Color = ForeColor.ToArgb();

            vertices.Unlock();


            // Fill out contrast cover
            // -----------------------

            vertsColor = Utility.ContrastAdjust(this.contrastFactor, ForeColor, BackColor);

            // The color above comes from Utility.ContrastAdjust with contrastFactor, ForeColor and
            // BackColor. The geometry is the same full-square two-triangle layout as the trigger
            // cover.
            vertices = contrastCover;
            tempVerts = (CustomVertex.PositionColored[])vertices.Lock(0, LockFlags.None);

            tempVerts[0].X = 1.0f;
            tempVerts[0].Y = -1.0f;
            tempVerts[0].Z = 0.0f;
            tempVerts[0].Color = vertsColor;

            tempVerts[1].X = 1.0f;
            tempVerts[1].Y = 1.0f;
            tempVerts[1].Z = 0.0f;
            tempVerts[1].Color = vertsColor;

            tempVerts[2].X = -1.0f;
            tempVerts[2].Y = 1.0f;
            tempVerts[2].Z = 0.0f;
            tempVerts[2].Color = vertsColor;

            tempVerts[3].X = -1.0f;
            tempVerts[3].Y = 1.0f;
            tempVerts[3].Z = 0.0f;
            tempVerts[3].Color = vertsColor;

            tempVerts[4].X = -1.0f;
            tempVerts[4].Y = -1.0f;
            tempVerts[4].Z = 0.0f;
            tempVerts[4].Color = vertsColor;

            tempVerts[5].X = 1.0f;
            tempVerts[5].Y = -1.0f;
            tempVerts[5].Z = 0.0f;
            tempVerts[5].Color = vertsColor;

            vertices.Unlock();
        }
    }
}
