/*
 * Rebuilds the strip chart's on-screen geometry by rewriting the vertices of a series of Direct3D
 * vertex buffers: a grid of dots, the top-row and bottom-row control glyphs, a menu cover, a
 * playback progress bar and cursor, and a menu border. Each buffer is locked, filled with
 * position-colored vertices and unlocked before the next one is taken, so only one buffer is
 * locked at a time. The shared field vertsColor carries the color chosen by a status test into the
 * block that follows it, so each test must stay directly above the block it colors. Hit rectangles
 * for clickable areas are taken from the filled vertex arrays through GetRectangle and stored in
 * displayRectangles and menuRectangles.
 */
namespace RentaZa.TracerDAQ.Instruments
{
	using System;
	using System.Drawing;
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;

	public partial class StripChart : Graph, IOwner
	{
		/// <summary>
		/// Fills every display vertex buffer from the current run, playback, data-source and menu
		/// state. Coordinates are mostly in the -1..1 space, with one glyph row placed above it (y
		/// 1.075 to 1.15) and one below it (y -1.2 to -1.125).
		/// </summary>
		[System.Reflection.ObfuscationAttribute(	Exclude = false, 
												Feature = "default",
												StripAfterObfuscation = false)]
		protected override void PopulateDisplayVerts()
		{
			// When no main-display update is pending, nothing is rewritten and all stored hit
			// rectangles keep their previous values.
			if ( !updateMainDisplay )
				return;

			// vb and verts are reused for every buffer below; verts always refers to the array
			// returned by the most recent Lock.
			VertexBuffer vb = null;
			CustomVertex.PositionColored[] verts = null;
			vb = this.yPointListGrid;
			int vertsIndex = 0;
			// Locking at offset 0 returns the whole buffer as a vertex array, so each index
			// written below must exist in that buffer.
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			// Dots sit on a 10 by 40 lattice, skipping column 0 and row 0, which gives 9 times 39
			// = 351 dots.
			for ( int i = 0; i < 10 ; i++ )
			{
				for ( int j = 0 ; j < 40 ; j++ )
				{
					// Points on the i = 0 column and the j = 0 row are left out, so no dot lands
					// on x = -1 or y = -1.
					if ( !(0 == j || 0 == i) )
					{
						// X steps by 0.2 from -0.8 to 0.8 and Y steps by 0.05 from -0.95 to 0.95;
						// for example, i = 5 and j = 20 give the point (0, 0).
						verts[vertsIndex].X = 2.0F * i / 10.0F - 1.0F;
						verts[vertsIndex].Y = 2.0F * j / 40.0F - 1.0F;
						verts[vertsIndex].Z = 0.0F;
						verts[vertsIndex++].Color = ForeColor.ToArgb();
					}
				}
			}
			// The count of dots actually written, 351, is kept so that drawing can use exactly
			// this many vertices.
			m_DotsPerYGrid = vertsIndex;
			vb.Unlock();

			// By operator precedence this reads as (stopped and playback neither started nor
			// paused) or paused, so the run glyph is shown in ForeColor only in those states and
			// in basicFadeColor otherwise.
			if ( ActiveStatus.Stopped == this.activeStatus && ( ActiveStatus.Started != playbackStatus && ActiveStatus.Paused != playbackStatus ) || ActiveStatus.Paused == this.activeStatus)
				this.vertsColor = ForeColor.ToArgb();
			else
				this.vertsColor = basicFadeColor;
			// Vertices 0 to 5 are two triangles filling the box x -1.00..-0.94, y 1.075..1.15, and
			// vertices 6 to 9 form a closed right-pointing triangle inside that box.
			vb = this.daqRunHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.94f;
			verts[0].Y = 1.15F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.94f;
			verts[1].Y = 1.075F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-1.00f;
			verts[2].Y = 1.075F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-1.00f;
			verts[3].Y = 1.075F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-1.00f;
			verts[4].Y = 1.15F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.94f;
			verts[5].Y = 1.15F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;

			verts[6].X =-0.99f;
			verts[6].Y = 1.1375F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.95f;
			verts[7].Y = 1.1125F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.99f;
			verts[8].Y = 1.0875F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;
			verts[9].X =-0.99f;
			verts[9].Y = 1.1375F;
			verts[9].Z = 0.0F;
			verts[9].Color = this.vertsColor;
			// The same rectangle serves as the hit area for both DaqRun and HistoryEdit.
			this.displayRectangles.DaqRun=
				this.displayRectangles.HistoryEdit = this.GetRectangle(verts);
			vb.Unlock();
			// The pause glyph is shown in ForeColor only while activeStatus is none of Stopped,
			// Paused or WaitingForRestart.
			if ( ActiveStatus.Stopped != this.activeStatus &&
				ActiveStatus.Paused != this.activeStatus &&
				ActiveStatus.WaitingForRestart !=this.activeStatus )
				this.vertsColor = ForeColor.ToArgb();
			else
				this.vertsColor = basicFadeColor;

			// Vertices 0 to 5 fill the box x -0.92..-0.86; vertices 6 to 11 and 12 to 17 are each
			// two triangles forming one of two vertical bars, each bar 0.012 wide.
			vb = this.daqPauseHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.86f;
			verts[0].Y = 1.15F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.86f;
			verts[1].Y = 1.075F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-0.92f;
			verts[2].Y = 1.075F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-0.92f;
			verts[3].Y = 1.075F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-0.92f;
			verts[4].Y = 1.15F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.86f;
			verts[5].Y = 1.15F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			// First bar: x -0.908..-0.896, y 1.090..1.135.
			verts[6].X =-0.896f;
			verts[6].Y = 1.135F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.896f;
			verts[7].Y = 1.090F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.908f;
			verts[8].Y = 1.090F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;

			verts[9].X =-0.908f;
			verts[9].Y = 1.090F;
			verts[9].Z = 0.0F;
			verts[9].Color = this.vertsColor;
			verts[10].X =	-0.908f;
			verts[10].Y = 1.135F;
			verts[10].Z = 0.0F;
			verts[10].Color = this.vertsColor;
			verts[11].X =-0.896f;
			verts[11].Y = 1.135F;
			verts[11].Z = 0.0F;
			verts[11].Color = this.vertsColor;

			// Second bar: x -0.884..-0.872, with the same height as the first.
			verts[12].X =-0.872f;
			verts[12].Y = 1.135F;
			verts[12].Z = 0.0F;
			verts[12].Color = this.vertsColor;
			verts[13].X =	-0.872f;
			verts[13].Y = 1.090F;
			verts[13].Z = 0.0F;
			verts[13].Color = this.vertsColor;
			verts[14].X =-0.884f;
			verts[14].Y = 1.090F;
			verts[14].Z = 0.0F;
			verts[14].Color = this.vertsColor;

			verts[15].X =-0.884f;
			verts[15].Y = 1.090F;
			verts[15].Z = 0.0F;
			verts[15].Color = this.vertsColor;
			verts[16].X =	-0.884f;
			verts[16].Y = 1.135F;
			verts[16].Z = 0.0F;
			verts[16].Color = this.vertsColor;
			verts[17].X =-0.872f;
			verts[17].Y = 1.135F;
			verts[17].Z = 0.0F;
			verts[17].Color = this.vertsColor;
			this.displayRectangles.DaqPause = this.GetRectangle(verts);
			vb.Unlock();

			// A history source that is not editable fades the stop glyph whatever the run state
			// is; otherwise it fades only when stopped.
			if ( RentaZa.TracerDAQ.Instruments.DataSource.History == dataSourceClone &&
				!historyEditable )
				this.vertsColor = basicFadeColor;
			else if ( ActiveStatus.Stopped == this.activeStatus )
				this.vertsColor = basicFadeColor;
			else
				this.vertsColor = ForeColor.ToArgb();
			// Vertices 0 to 5 fill the box x -0.84..-0.78, and vertices 6 to 11 are two triangles
			// forming the inner square x -0.828..-0.792, y 1.090..1.135.
			vb = this.daqStopHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.78f;
			verts[0].Y = 1.15F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.78f;
			verts[1].Y = 1.075F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-0.84f;
			verts[2].Y = 1.075F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-0.84f;
			verts[3].Y = 1.075F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-0.84f;
			verts[4].Y = 1.15F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.78f;
			verts[5].Y = 1.15F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;

			verts[6].X =-0.792f;
			verts[6].Y = 1.135F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.792f;
			verts[7].Y = 1.090F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.828f;
			verts[8].Y = 1.090F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;

			verts[9].X =-0.828f;
			verts[9].Y = 1.090F;
			verts[9].Z = 0.0F;
			verts[9].Color = this.vertsColor;
			verts[10].X =	-0.828f;
			verts[10].Y = 1.135F;
			verts[10].Z = 0.0F;
			verts[10].Color = this.vertsColor;
			verts[11].X =-0.792f;
			verts[11].Y = 1.135F;
			verts[11].Z = 0.0F;
			verts[11].Color = this.vertsColor;
			// One rectangle is stored for both DaqStop and HistorySave, so these two share a hit
			// area.
			this.displayRectangles.DaqStop = this.displayRectangles.HistorySave = this.GetRectangle(verts);
			vb.Unlock();

			// The color mixes ForeColor with its RGB inverse at the same alpha; for example,
			// ForeColor (A 255, R 200, G 100, B 0) is mixed with (A 255, R 55, G 155, B 255) using
			// a factor of 0.5.
			vertsColor = Utility.ColorBlending(0.5f,ForeColor,
				Color.FromArgb((int)ForeColor.A,255 - ForeColor.R,
				255 - ForeColor.G,
				255 - ForeColor.B));
			// alphaFactor then scales the opacity of that mix, so the cover color also changes
			// with alphaFactor.
			this.vertsColor = Utility.AlphaAdjust(alphaFactor, Color.FromArgb(vertsColor));
			// Vertices 0 to 5 are two triangles over the corners (-1, -1) to (1, 1), passed
			// through FixPosX and FixPosY.
			vb = this.menuFadeCover;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	FixPosX(1);
			verts[0].Y = FixPosY(-1);
			verts[0].Z = 0.0f;
			verts[0].Color = this.vertsColor;
			verts[1].X =FixPosX(1);
			verts[1].Y = FixPosY(1);
			verts[1].Z = 0.0f;
			verts[1].Color = this.vertsColor;
			verts[2].X =FixPosX(-1);
			verts[2].Y = FixPosY(1);
			verts[2].Z = 0.0f;
			verts[2].Color = this.vertsColor;
			verts[3].X =FixPosX(-1);
			verts[3].Y = FixPosY(1);
			verts[3].Z = 0.0f;
			verts[3].Color = this.vertsColor;
			verts[4].X =	FixPosX(-1);
			verts[4].Y = FixPosY(-1);
			verts[4].Z = 0.0f;
			verts[4].Color = this.vertsColor;
			verts[5].X =FixPosX(1);
			verts[5].Y = FixPosY(-1);
			verts[5].Z = 0.0f;
			verts[5].Color = this.vertsColor;
			// GetRectangle is called here, before vertices 6 to 8 of this same array are written
			// below.
			this.menuRectangles.Menu = this.GetRectangle(verts);

			// Turns the scan distance between DisplayLastCount() and memoScanCount into an x
			// offset from the right edge; for example, a difference of 100 with scaleFactor 1 and
			// scanRateClone 100 gives 1 - 1 = 0.
			float dispLast = 1.0f - (DisplayLastCount() - memoScanCount) * timebase.scaleFactor / this.scanRateClone;

			// When the span count is exactly 1 and the offset lands exactly on 1, it is moved to
			// 0; the first two range tests always hold when dispLast is 1.
			if (-1f <= dispLast &&
				1f >= dispLast &&
				1 == DisplaySpanCount() &&
				1 == dispLast)
				dispLast = 0.0f;

			// The value is clamped to -1..1 so that vertex 8 stays inside the horizontal range.
			if (1.0f < dispLast)
				dispLast = 1.0f;
			if (-1.0f > dispLast)
				dispLast = -1.0f;

			// Vertices 6 and 7 both sit on the right edge, with vertex 7's height following
			// alphaFactor; vertex 8 uses dispLast and m_YScalingCoeficient directly, without
			// FixPosX or FixPosY.
			verts[6].X =	FixPosX(1);
			verts[6].Y = FixPosY(1);
			verts[6].Z = 0.0f;
			verts[6].Color = this.vertsColor;
			verts[7].X =FixPosX(1);
			verts[7].Y = FixPosY(alphaFactor);
			verts[7].Z = 0.0f;
			verts[7].Color = this.vertsColor;
			verts[8].X =dispLast;
			verts[8].Y = m_YScalingCoeficient;
			verts[8].Z = 0.0f;
			verts[8].Color = this.vertsColor;

			vb.Unlock();

			// The menu glyph is shown in ForeColor only while hotspots are enabled and neither
			// memo page is open.
			if ( this.hotspotEnabled && 
				MenuPage.MemosEdit != this.menuPage &&
				MenuPage.MemosView != this.menuPage)
				this.vertsColor = ForeColor.ToArgb();
			else
				this.vertsColor = basicFadeColor;
			// Two triangles fill the box x 0.36..0.5 in the top row, and the result becomes the
			// PropertySet hit area.
			vb = this.menuHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =0.36f;
			verts[0].Y = 1.15F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =0.36f;
			verts[1].Y = 1.075F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	0.5f;
			verts[2].Y = 1.075F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =0.5f;
			verts[3].Y = 1.075F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	0.5f;
			verts[4].Y = 1.15F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =0.36f;
			verts[5].Y = 1.15F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			this.displayRectangles.PropertySet = this.GetRectangle(verts);
			vb.Unlock();
			vb = this.playerModeHotspot;
			// The player-mode glyph is shown in ForeColor only when the data source is Internal.
			if ( RentaZa.TracerDAQ.Instruments.DataSource.Internal == this.dataSource )
				this.vertsColor = ForeColor.ToArgb();
			else
				this.vertsColor = basicFadeColor;

			// Two triangles fill the box x 0.2..0.34 in the top row, and the result becomes the
			// PlaybackMode hit area.
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	0.2f;
			verts[0].Y = 1.15F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =0.2F;
			verts[1].Y = 1.075F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	0.34F;
			verts[2].Y = 1.075F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =0.34F;
			verts[3].Y = 1.075F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	0.34F;
			verts[4].Y = 1.150F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =0.2F;
			verts[5].Y = 1.15F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			this.displayRectangles.PlaybackMode = this.GetRectangle( verts );
			vb.Unlock();

			// Outside playback mode, every bottom-row control below is faded; within it, run is
			// shown only while playback is paused or stopped.
			if ( this.playbackMode )
			{
				if ( ActiveStatus.Paused != playbackStatus && ActiveStatus.Stopped != playbackStatus )
					this.vertsColor = basicFadeColor;
				else
					this.vertsColor = ForeColor.ToArgb();
			}
			else
				this.vertsColor = basicFadeColor;

			// Bottom-row glyphs use a five-point closed outline (the first point repeated at index
			// 4) instead of two filled triangles; vertices 5 to 8 close a right-pointing triangle.
			vb = this.playerRunHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.94f;
			verts[0].Y = -1.125F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.94f;
			verts[1].Y = -1.2F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-1.00f;
			verts[2].Y = -1.2F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-1.00f;
			verts[3].Y = -1.125F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-0.94f;
			verts[4].Y = -1.125F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.99f;
			verts[5].Y = -1.1375F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			verts[6].X =-0.95f;
			verts[6].Y = -1.1625F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.99f;
			verts[7].Y = -1.1875F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.99f;
			verts[8].Y = -1.1375F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;
			this.displayRectangles.PlayerRun = this.GetRectangle(verts);
			vb.Unlock();

			// This is the reverse of the run test: pause is shown in ForeColor only while playback
			// is neither paused nor stopped.
			if ( this.playbackMode )
			{
				if ( ActiveStatus.Paused != playbackStatus && ActiveStatus.Stopped != playbackStatus )
					this.vertsColor =  ForeColor.ToArgb();
				else
					this.vertsColor = basicFadeColor;
			}
			else
				this.vertsColor = basicFadeColor;
			// Vertices 0 to 4 outline the box x -0.92..-0.86, and vertices 5 to 10 and 11 to 16
			// are each two triangles forming one of two bars, 17 vertices in all.
			vb = this.playerPauseHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.86f;
			verts[0].Y = -1.125F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.86f;
			verts[1].Y = -1.2F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-0.92f;
			verts[2].Y = -1.2F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-0.92f;
			verts[3].Y = -1.125F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-0.86f;
			verts[4].Y = -1.125F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.896f;
			verts[5].Y = -1.14F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			verts[6].X =-0.896f;
			verts[6].Y = -1.185F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.908f;
			verts[7].Y = -1.185F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.908f;
			verts[8].Y = -1.185F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;
			verts[9].X =-0.908f;
			verts[9].Y = -1.14F;
			verts[9].Z = 0.0F;
			verts[9].Color = this.vertsColor;
			verts[10].X =	-0.896f;
			verts[10].Y = -1.140F;
			verts[10].Z = 0.0F;
			verts[10].Color = this.vertsColor;
			verts[11].X =-0.872f;
			verts[11].Y = -1.140F;
			verts[11].Z = 0.0F;
			verts[11].Color = this.vertsColor;
			verts[12].X =-0.872f;
			verts[12].Y = -1.185F;
			verts[12].Z = 0.0F;
			verts[12].Color = this.vertsColor;
			verts[13].X =	-0.884f;
			verts[13].Y = -1.185F;
			verts[13].Z = 0.0F;
			verts[13].Color = this.vertsColor;
			verts[14].X =-0.884f;
			verts[14].Y = -1.185F;
			verts[14].Z = 0.0F;
			verts[14].Color = this.vertsColor;
			verts[15].X =-0.884f;
			verts[15].Y = -1.140F;
			verts[15].Z = 0.0F;
			verts[15].Color = this.vertsColor;
			verts[16].X =	-0.872f;
			verts[16].Y = -1.140F;
			verts[16].Z = 0.0F;
			verts[16].Color = this.vertsColor;
			this.displayRectangles.PlayerPause = this.GetRectangle(verts);
			vb.Unlock();

			// Stop is shown in ForeColor in playback mode unless playback is already stopped.
			if ( this.playbackMode )
			{
				if ( ActiveStatus.Stopped != playbackStatus )
					this.vertsColor = ForeColor.ToArgb();
				else
					this.vertsColor = basicFadeColor;
			}
			else
				this.vertsColor = basicFadeColor;
			// Vertices 0 to 4 outline the box x -0.84..-0.78, and vertices 5 to 10 are two
			// triangles forming the square x -0.828..-0.792, y -1.185..-1.14.
			vb = this.playerStopHotspot;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	-0.78f;
			verts[0].Y = -1.125F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =-0.78f;
			verts[1].Y = -1.2F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	-0.84f;
			verts[2].Y = -1.2F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;
			verts[3].X =-0.84f;
			verts[3].Y = -1.125F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	-0.78f;
			verts[4].Y = -1.125F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =-0.792f;
			verts[5].Y = -1.14F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;
			verts[6].X =-0.792f;
			verts[6].Y = -1.185F;
			verts[6].Z = 0.0F;
			verts[6].Color = this.vertsColor;
			verts[7].X =	-0.828f;
			verts[7].Y = -1.185F;
			verts[7].Z = 0.0F;
			verts[7].Color = this.vertsColor;
			verts[8].X =-0.828f;
			verts[8].Y = -1.185F;
			verts[8].Z = 0.0F;
			verts[8].Color = this.vertsColor;
			verts[9].X =-0.828f;
			verts[9].Y = -1.14F;
			verts[9].Z = 0.0F;
			verts[9].Color = this.vertsColor;
			verts[10].X =	-0.792f;
			verts[10].Y = -1.140F;
			verts[10].Z = 0.0F;
			verts[10].Color = this.vertsColor;
			this.displayRectangles.PlayerStop = this.GetRectangle(verts);
			vb.Unlock();

			// The track outline runs from playerScaleFactor to -0.65 as a closed five-point loop
			// and is always drawn in ForeColor, whatever the playback state.
			vb = this.playerBorder;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	playerScaleFactor; 
			verts[0].Y = -1.2F;
			verts[0].Z = 0.0F;
			verts[0].Color = ForeColor.ToArgb();
			verts[1].X =	playerScaleFactor; 
			verts[1].Y =-1.125F;
			verts[1].Z = 0.0F;
			verts[1].Color = ForeColor.ToArgb();
			verts[2].X =	-0.65f;
			verts[2].Y = -1.125F;
			verts[2].Z = 0.0F;
			verts[2].Color = ForeColor.ToArgb();
			verts[3].X =	-0.65f;
			verts[3].Y = -1.200F;
			verts[3].Z = 0.0F;
			verts[3].Color = ForeColor.ToArgb();
			verts[4].X =	playerScaleFactor; 
			verts[4].Y = -1.200F;
			verts[4].Z = 0.0F;
			verts[4].Color = ForeColor.ToArgb();
			vb.Unlock();
			// The reduced-opacity ForeColor set here colors both the progress fill and the cursor
			// below.
			this.vertsColor = Utility.AlphaAdjust(0.19999999f,ForeColor );
			// The fill edge moves from playerScaleFactor toward -playerScaleFactor as
			// scanCountClone grows from 0 to dataBufferLength; half the buffer gives 0. The
			// division is floating point, so a zero dataBufferLength yields an infinite or NaN
			// result rather than an exception.
			float scrollLast	= playerScaleFactor * 
				(1.0F - 2.0f * scanCountClone / dataBufferLength );

			// Two triangles fill the track from playerScaleFactor to scrollLast, so the fill width
			// tracks the scan count.
			vb = this.playerProgress;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X =	playerScaleFactor;
			verts[0].Y = -1.2F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =	playerScaleFactor;
			verts[1].Y =-1.125F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	scrollLast;
			verts[2].Y =-1.125F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;

			verts[3].X =	scrollLast;
			verts[3].Y = -1.125F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	scrollLast;
			verts[4].Y =-1.2F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X =	playerScaleFactor; 
			verts[5].Y = -1.2F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;

			vb.Unlock();

			// The cursor position is measured back from the latest scan by playerCursorCount and
			// clamped to -0.62..0.62. For example, with playerScaleFactor 0.6, dataBufferLength
			// 1000 and a difference of 250, the result is 0.6 times 0.5 = 0.3.
			scrollLast	= System.Math.Max( -0.62f,
				System.Math.Min(0.62f,
				playerScaleFactor * 
				(1.0F - 2.0f * (scanCountClone -playerCursorCount) / 
				dataBufferLength ) )) ;
			// Two triangles form a block 0.04 wide centered on scrollLast, so with the clamp the
			// block never reaches past x 0.64 on either side.
			vb = this.playerCursor;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			verts[0].X = scrollLast + 0.02f;
			verts[0].Y = -1.188F;
			verts[0].Z = 0.0F;
			verts[0].Color = this.vertsColor;
			verts[1].X =	scrollLast + 0.02f;
			verts[1].Y =-1.137F;
			verts[1].Z = 0.0F;
			verts[1].Color = this.vertsColor;
			verts[2].X =	scrollLast	- 0.02f;
			verts[2].Y =-1.137F;
			verts[2].Z = 0.0F;
			verts[2].Color = this.vertsColor;

			verts[3].X =scrollLast	- 0.02f;
			verts[3].Y =-1.137F;
			verts[3].Z = 0.0F;
			verts[3].Color = this.vertsColor;
			verts[4].X =	scrollLast	- 0.02f;
			verts[4].Y = -1.188F;
			verts[4].Z = 0.0F;
			verts[4].Color = this.vertsColor;
			verts[5].X = scrollLast + 0.02f;
			verts[5].Y = -1.188F;
			verts[5].Z = 0.0F;
			verts[5].Color = this.vertsColor;

			// The cursor rectangle becomes the PlayerScroll hit area, so hit testing follows the
			// clamped position.
			this.displayRectangles.PlayerScroll= this.GetRectangle(verts);
			vb.Unlock();

			// Vertices 0 to 14 trace a closed outline whose top edge, at m_XScalingCoeficient,
			// dips in V notches down to 0.76 at x -0.33 and 0.33. All points pass through FixPosX
			// and FixPosY and are drawn in ForeColor.
			vb = this.menuBodyBorder;
			verts = (CustomVertex.PositionColored[]) vb.Lock( 0, LockFlags.None );
			// m_XScalingCoeficient is used both as the right x and as the top y of the outline.
			verts[0].X =	FixPosX(-0.95f);
			verts[0].Y = FixPosY(m_XScalingCoeficient);
			verts[0].Z = 0.0F;
			verts[0].Color = ForeColor.ToArgb();
			verts[1].X =	FixPosX(-0.95f);
			verts[1].Y = FixPosY(-0.95f);
			verts[1].Z = 0.0F;
			verts[1].Color = ForeColor.ToArgb();
			verts[2].X =	FixPosX(m_XScalingCoeficient);
			verts[2].Y = FixPosY(-0.95f);
			verts[2].Z = 0.0F;
			verts[2].Color = ForeColor.ToArgb();
			verts[3].X =	FixPosX(m_XScalingCoeficient);
			verts[3].Y = FixPosY(m_XScalingCoeficient);
			verts[3].Z = 0.0F;
			verts[3].Color = ForeColor.ToArgb();
			verts[4].X =	FixPosX(0.34f);
			verts[4].Y = FixPosY(m_XScalingCoeficient);
			verts[4].Z = 0.0F;
			verts[4].Color = ForeColor.ToArgb();
			verts[5].X =	FixPosX(0.34f);
			verts[5].Y = FixPosY(0.78f);
			verts[5].Z = 0.0F;
			verts[5].Color = ForeColor.ToArgb();
			verts[6].X =	FixPosX(0.33f);
			verts[6].Y = FixPosY(0.76f);
			verts[6].Z = 0.0F;
			verts[6].Color = ForeColor.ToArgb();
			verts[7].X =	FixPosX(0.32f);
			verts[7].Y = FixPosY(0.78f);
			verts[7].Z = 0.0F;
			verts[7].Color = ForeColor.ToArgb();
			verts[8].X =	FixPosX(0.32f);
			verts[8].Y = FixPosY(m_XScalingCoeficient);
			verts[8].Z = 0.0F;
			verts[8].Color = ForeColor.ToArgb();
			verts[9].X =	FixPosX(-0.32f);
			verts[9].Y = FixPosY(m_XScalingCoeficient);
			verts[9].Z = 0.0F;
			verts[9].Color = ForeColor.ToArgb();
			verts[10].X =	FixPosX(-0.32f);
			verts[10].Y = FixPosY(0.78f);
			verts[10].Z = 0.0F;
			verts[10].Color = ForeColor.ToArgb();
			verts[11].X =	FixPosX(-0.33f);
			verts[11].Y = FixPosY(0.76f);
			verts[11].Z = 0.0F;
			verts[11].Color = ForeColor.ToArgb();
			verts[12].X =	FixPosX(-0.34f);
			verts[12].Y = FixPosY(0.78f);
			verts[12].Z = 0.0F;
			verts[12].Color = ForeColor.ToArgb();
			verts[13].X =	FixPosX(-0.34f);
			verts[13].Y = FixPosY(m_XScalingCoeficient);
			verts[13].Z = 0.0F;
			verts[13].Color = ForeColor.ToArgb();

			verts[14].X =	FixPosX(-0.95f);
			verts[14].Y = FixPosY(m_XScalingCoeficient);
			verts[14].Z = 0.0F;
			verts[14].Color = ForeColor.ToArgb();
			// Vertices 15 to 22 all lie on y 0.76 and run between -0.95, the notch tips and
			// m_XScalingCoeficient, giving a horizontal rule level with the notch tips.
			verts[15].X =	FixPosX(-0.33f);
			verts[15].Y = FixPosY(0.76f);
			verts[15].Z = 0.0F;
			verts[15].Color = ForeColor.ToArgb();
			verts[16].X =	FixPosX(m_XScalingCoeficient);
			verts[16].Y = FixPosY(0.76f);
			verts[16].Z = 0.0F;
			verts[16].Color = ForeColor.ToArgb();

			verts[17].X =	FixPosX(-0.95f);
			verts[17].Y = FixPosY(0.76f);
			verts[17].Z = 0.0F;
			verts[17].Color = ForeColor.ToArgb();
			verts[18].X =	FixPosX(-0.33f);
			verts[18].Y = FixPosY(0.76f);
			verts[18].Z = 0.0F;
			verts[18].Color = ForeColor.ToArgb();
			verts[19].X =	FixPosX(0.33f);
			verts[19].Y = FixPosY(0.76f);
			verts[19].Z = 0.0F;
			verts[19].Color = ForeColor.ToArgb();

			verts[20].X =	FixPosX(m_XScalingCoeficient);
			verts[20].Y = FixPosY(0.76f);
			verts[20].Z = 0.0F;
			verts[20].Color = ForeColor.ToArgb();
			verts[21].X =	FixPosX(0.33f);
			verts[21].Y = FixPosY(0.76f);
			verts[21].Z = 0.0F;
			verts[21].Color = ForeColor.ToArgb();
			verts[22].X =	FixPosX(-0.95f);
			verts[22].Y = FixPosY(0.76f);
			verts[22].Z = 0.0F;
			verts[22].Color = ForeColor.ToArgb();
			vb.Unlock();

		}

	}
}
