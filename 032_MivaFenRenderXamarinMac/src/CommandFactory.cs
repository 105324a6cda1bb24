/*
 * Turns path commands into coverage rows. Coordinates are scaled by 256 into fixed point,
 * optionally clipped against a box, and passed as move and line points to the cell store
 * activeColor; PrintMethod then walks that store row by row and turns accumulated cover and area
 * into pixel alphas and spans on a scanline. Callers feed a path through QuoteDatabase, JoinAction
 * or ClearReference, which strokes and optionally dashes it first. They then call UncheckMenuItem
 * once and PrintMethod until it returns false. Status, start point, previous point and its outcode
 * are shared between the point methods, so points must arrive in path order.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class CommandFactory
	{
		private enum CoverScale : int
		{
			One = 256,
			Mask = 255,
			Two = 512,
			TwoMask = 511
		}

		private enum PathStatus
		{
			Initial,
			Open,
			Closed
		}

		private FunctionInvoker firstStrokeBuffer;

		private SymbolDesigner secondStrokeBuffer;

		/// <summary>
		/// Stroker reused by every ClearReference call and built over the two stroke buffers; its
		/// join, cap, miter limit and width are set again on each call.
		/// </summary>
		private BookmarkInvoker stroker;

		/// <summary>
		/// Reused output path of the stroker, which JoinAction replays.
		/// </summary>
		private OptionsType strokePath;

		private const int StatusInitial = 0;

		private const int StatusOpen = 1;

		private const int StatusClosed = 2;

		private PdfFillMode fillMode;

		/// <summary>
		/// Fixed-point first point of the current figure; JoinResource closes the figure back to
		/// it.
		/// </summary>
		private int startX;

		private int startY;

		/// <summary>
		/// Unclipped move-to point, kept so that UnregisterIcon can send the closing edge through
		/// the clipper.
		/// </summary>
		private int moveToX;

		private int moveToY;

		/// <summary>
		/// Last unclipped point; with previousClipFlags it is the start of the next segment that
		/// CopyConnection clips.
		/// </summary>
		private int previousX;

		private int previousY;

		private int previousClipFlags;

		private PathStatus status;

		private BoundingBox clipBox;

		private bool clipping;

		/// <summary>
		/// Next row PrintMethod reads; UncheckMenuItem sets it.
		/// </summary>
		private int currentY;

		/// <summary>
		/// Cell store that receives every point; TreeNodeInfo also reads its colorEnabled and
		/// lineLength.
		/// </summary>
		internal GroupConverter activeColor;

		internal CommandFactory(GroupConverter cellStore)
		{
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			status = PathStatus.Initial;
			clipping = false;
			clipBox = new BoundingBox();
			activeColor = cellStore;
			firstStrokeBuffer = new FunctionInvoker();
			secondStrokeBuffer = new SymbolDesigner();
			stroker = new BookmarkInvoker(firstStrokeBuffer, secondStrokeBuffer);
			strokePath = new OptionsType();
		}

		internal void FormatActivity(PdfFillMode fillMode)
		{
			this.fillMode = fillMode;
		}

		/// <summary>
		/// Resets activeColor and the path state for a new path. Clipping is turned off but clipBox
		/// keeps its values, so CopyAspect can switch it back on with the same box.
		/// </summary>
		internal void SplitDialog()
		{
			activeColor.ReplaceActivator();
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			status = PathStatus.Initial;
			clipping = false;
			status = PathStatus.Initial;
			firstStrokeBuffer.OpenDomain();
			secondStrokeBuffer.OpenDomain();
		}

		/// <summary>
		/// The clip box is stored in the same ×256 units as points, so 12.5 becomes 3200; only
		/// points sent afterwards are clipped.
		/// </summary>
		internal void ResolveView(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipping = true;
		}

		/// <summary>
		/// Commands matching ConnectionOptions.ResolveView close the figure, Delete starts one at
		/// (x, y), and DisconnectContext extends it; any other command is dropped.
		/// </summary>
		internal void PublishCommand(double x, double y, int command)
		{
			if (ConnectionOptions.ResolveView(command))
			{
				UnregisterIcon();
			}
			else if (ConnectionOptions.Delete(command))
			{
				// The int cast truncates toward zero: 10.7 * 256 = 2739.2 becomes 2739.
				CopyAspect((int)(x * 256.0), (int)(y * 256.0));
			}
			else
			{
				bool isLine = ConnectionOptions.DisconnectContext(command);
				if (isLine)
				{
					ResolveSolution((int)(x * 256.0), (int)(y * 256.0));
				}
			}
		}

		internal void CopyAspect(int x, int y)
		{
			if (clipping)
			{
				// When activeColor.DisconnectActivator is set, the store is reset, and the fill
				// mode and clipping flag, which SplitDialog clears, are put back.
				if (activeColor.DisconnectActivator)
				{
					PdfFillMode savedFillMode = fillMode;
					SplitDialog();
					fillMode = savedFillMode;
					clipping = true;
				}
				if (status == PathStatus.Open)
				{
					UnregisterIcon();
				}
				previousX = (moveToX = x);
				previousY = (moveToY = y);
				// The figure stays in Initial state and starts here only when the point lies
				// inside the box; otherwise CopyConnection starts it at the first clipped point.
				status = PathStatus.Initial;
				previousClipFlags = SelectNetwork(x, y, clipBox);
				if (previousClipFlags == 0)
				{
					AddImage(x, y);
				}
				return;
			}
			AddImage(x, y);
		}

		internal void ResolveSolution(int x, int y)
		{
			if (clipping)
			{
				CopyConnection(x, y);
				return;
			}
			ClearFile(x, y);
		}

		/// <summary>
		/// Closes an open figure. With clipping on, the closing edge back to the move-to point is
		/// clipped first so the clipped outline is sealed as well.
		/// </summary>
		internal void UnregisterIcon()
		{
			if (status != PathStatus.Open)
			{
				return;
			}
			if (clipping)
			{
				CopyConnection(moveToX, moveToY);
			}
			JoinResource();
		}

		/// <summary>
		/// Cover is area shifted right by 9, and its sign is dropped so either winding direction
		/// counts. With Alternate fill it folds modulo 512 so overlaps cancel: 512 becomes 0 and
		/// 300 becomes 212. Aliased mode snaps to 0 or 255 at 127, and anything above 255 clamps,
		/// e.g. 256 becomes 255.
		/// </summary>
		internal int ExitTreeNode(int area, bool aliased)
		{
			int cover = area >> 9;
			if (cover < 0)
			{
				cover = -cover;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				cover &= 511;
				if (cover > 256)
				{
					cover = 512 - cover;
				}
			}
			if (aliased)
			{
				cover = ((cover > 127) ? 255 : 0);
			}
			if (cover > 255)
			{
				cover = 255;
			}
			return cover;
		}

		/// <summary>
		/// Must run before PrintMethod. It closes any open figure and calls
		/// activeColor.ResolveView, and it returns false without touching currentY when
		/// activeColor.NavigatePage is null.
		/// </summary>
		internal bool UncheckMenuItem()
		{
			UnregisterIcon();
			activeColor.ResolveView();
			if (activeColor.NavigatePage == null)
			{
				return false;
			}
			currentY = activeColor.windowDisposed;
			return true;
		}

		/// <summary>
		/// Fills scanline with the next row that has visible pixels and returns true, or returns
		/// false once currentY passes activeColor.currentVariable. A row's cells are walked as a
		/// list through colorEnabled, and cover runs on across the row.
		/// </summary>
		internal bool PrintMethod(MemoryStream scanline, bool aliased)
		{
			bool found = true;
			while (found)
			{
				if (currentY > activeColor.currentVariable)
				{
					found = false;
					continue;
				}
				scanline.Delete(currentY);
				PackageQueue cell = activeColor.PublishCommand((uint)currentY);
				int cover = 0;
				while (cell != null)
				{
					// Cells sharing one x are merged by summing their area (windowHeader) and
					// cover (outputToken).
					int x = cell.firstTimer;
					int area = cell.windowHeader;
					cover += cell.outputToken;
					while ((cell = cell.colorEnabled) != null && cell.firstTimer == x)
					{
						area += cell.windowHeader;
						cover += cell.outputToken;
					}
					// The cell's own pixel subtracts its partial area. With cover 256 and area
					// 65536, (131072 − 65536) >> 9 = 128.
					if (area != 0)
					{
						int alpha = ExitTreeNode((cover << 9) - area, aliased);
						if (alpha != 0)
						{
							scanline.DisconnectContext(x, alpha);
						}
						x++;
					}
					// Pixels from x up to the next cell's x depend on cover alone, so they go out
					// as one span of cell.firstTimer − x pixels; nothing follows the last cell.
					if (cell != null && cell.firstTimer > x)
					{
						int spanAlpha = ExitTreeNode(cover << 9, aliased);
						if (spanAlpha != 0)
						{
							scanline.NavigatePage(x, cell.firstTimer - x, spanAlpha);
						}
					}
				}
				// Rows that emit nothing are skipped without ResolveVector, so every true return
				// carries at least one entry.
				if (scanline.PublishWindow() == 0)
				{
					currentY++;
					continue;
				}
				break;
			}
			if (found)
			{
				scanline.ResolveVector(currentY);
				currentY++;
			}
			return found;
		}

		/// <summary>
		/// Rewinds the path to pathId and feeds each command until ConnectionOptions.ResolveVector
		/// matches.
		/// </summary>
		internal void QuoteDatabase(OptionsType path, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.SplitStream(pathId);
			int command;
			while (!ConnectionOptions.ResolveVector(command = path.BatchBuildMethod(ref x, ref y)))
			{
				PublishCommand(x, y, command);
			}
		}

		internal void QuoteDatabase(SymbolToken path, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.SplitStream(pathId);
			int command;
			while (!ConnectionOptions.ResolveVector(command = path.BatchBuildMethod(ref x, ref y)))
			{
				PublishCommand(x, y, command);
			}
		}

		/// <summary>
		/// Each point is transformed by matrix before PublishCommand scales it by 256.
		/// </summary>
		internal void JoinAction(OptionsType path, PdfMatrix matrix, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.SplitStream(pathId);
			int command;
			while (!ConnectionOptions.ResolveVector(command = path.BatchBuildMethod(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				PublishCommand(x, y, command);
			}
		}

		/// <summary>
		/// Begins a figure at (x, y), first closing any open figure so that every figure is sealed.
		/// </summary>
		private void AddImage(int x, int y)
		{
			if (status == PathStatus.Open)
			{
				JoinResource();
			}
			activeColor.FormatActivity(x, y);
			startX = x;
			startY = y;
			status = PathStatus.Open;
		}

		/// <summary>
		/// Adds a line point. It is ignored while status is Initial, and after Closed it reopens
		/// the figure.
		/// </summary>
		private void ClearFile(int x, int y)
		{
			if (status != PathStatus.Initial)
			{
				activeColor.SplitDialog(x, y);
				status = PathStatus.Open;
			}
		}

		internal void JoinResource()
		{
			if (status == PathStatus.Open)
			{
				activeColor.SplitDialog(startX, startY);
				status = PathStatus.Closed;
			}
		}

		internal void CopyConnection(int x, int y)
		{
			int flags = SelectNetwork(x, y, clipBox);
			// Equal outcodes: if both points are inside, the segment is kept as is; if both are in
			// the same outside region, it cannot cross the box and is dropped.
			if (previousClipFlags == flags)
			{
				if (flags == 0)
				{
					if (status == PathStatus.Initial)
					{
						AddImage(x, y);
					}
					else
					{
						ClearFile(x, y);
					}
				}
			}
			else
			{
				// Each point SelectDomain returns starts the figure if none is open, or extends it
				// otherwise.
				int[] clippedX = new int[4];
				int[] clippedY = new int[4];
				int count = SelectDomain(previousX, previousY, x, y, clipBox, clippedX, clippedY);
				int index = 0;
				while (count-- > 0)
				{
					if (status == PathStatus.Initial)
					{
						AddImage(clippedX[index], clippedY[index]);
					}
					else
					{
						ClearFile(clippedX[index], clippedY[index]);
					}
					index++;
				}
			}
			previousClipFlags = flags;
			previousX = x;
			previousY = y;
		}

		/// <summary>
		/// Outcode bits: 1 right, 2 above, 4 left, 8 below, and 0 inside. A point left of and above
		/// the box gives 4 | 2 = 6.
		/// </summary>
		internal int SelectNetwork(int x, int y, BoundingBox box)
		{
			int left = ((x < box.X1) ? 1 : 0);
			int below = ((y < box.Y1) ? 1 : 0);
			int right = ((x > box.X2) ? 1 : 0);
			int above = ((y > box.Y2) ? 1 : 0);
			return right | (above << 1) | (left << 2) | (below << 3);
		}

		/// <summary>
		/// Parametric clip of segment (x1,y1)–(x2,y2) against box; returns how many points were
		/// written. Example: box 0..1000 on both axes, segment (−500,500) to (500,500). dy becomes
		/// −1e−30, tInX = 0.5, tOut1 = 1.5, and the output is (0,500) then (500,500), count 2.
		/// </summary>
		internal int SelectDomain(int x1, int y1, int x2, int y2, BoundingBox box, int[] resultX, int[] resultY)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;
			if (dx == 0.0)
			{
				// A zero dx becomes ±1e−30 so the divisions stay finite; the sign depends on
				// whether x1 is at or left of box.X1.
				dx = ((x1 <= box.X1) ? 1E-30f : (-1E-30f));
			}
			float xOut;
			float xIn;
			if (dx > 0.0)
			{
				xIn = box.X1;
				xOut = box.X2;
			}
			else
			{
				xOut = box.X1;
				xIn = box.X2;
			}
			double tInX = ((xIn - x1) / dx);
			if (dy == 0.0)
			{
				dy = ((y1 <= box.Y1) ? 1E-30f : (-1E-30f));
			}
			double yIn;
			double yOut;
			if (dy > 0.0)
			{
				yIn = box.Y1;
				yOut = box.Y2;
			}
			else
			{
				yOut = box.Y1;
				yIn = box.Y2;
			}
			double tInY = ((yIn - y1) / dy);
			double tIn1;
			double tIn2;
			if (tInX < tInY)
			{
				tIn1 = tInX;
				tIn2 = tInY;
			}
			else
			{
				tIn1 = tInY;
				tIn2 = tInX;
			}
			// When the earlier entry parameter lies inside (0,1], the box corner (xIn, yIn) is
			// emitted, keeping the clipped outline on the box edge.
			if (tIn1 <= 1.0)
			{
				if (0.0 < tIn1)
				{
					resultX[index] = (int)xIn;
					resultY[index] = (int)yIn;
					index++;
					count++;
				}
				if (tIn2 <= 1.0)
				{
					double tOutX = ((xOut - x1) / dx);
					double tOutY = ((yOut - y1) / dy);
					double tOut1 = ((tOutX < tOutY) ? tOutX : tOutY);
					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
						// tIn2 ≤ tOut1 means the segment really crosses the box: it emits the
						// entry point, with +0.5 rounding, then the exit point or (x2, y2) if the
						// exit lies beyond the end.
						if (tIn2 <= tOut1)
						{
							if (tIn2 > 0.0)
							{
								if (tInX > tInY)
								{
									resultX[index] = (int)(xIn + 0.5);
									resultY[index] = (int)(y1 + dy * tInX + 0.5);
								}
								else
								{
									resultX[index] = (int)(x1 + dx * tInY + 0.5);
									resultY[index] = (int)(yIn + 0.5);
								}
								index++;
								count++;
							}
							if (tOut1 < 1.0)
							{
								if (tOutX < tOutY)
								{
									resultX[index] = (int)(xOut + 0.5);
									resultY[index] = (int)(y1 + dy * tOutX + 0.5);
								}
								else
								{
									resultX[index] = (int)(x1 + dx * tOutY + 0.5);
									resultY[index] = (int)(yOut + 0.5);
								}
							}
							else
							{
								resultX[index] = x2;
								resultY[index] = y2;
							}
							index++;
							count++;
						}
						else
						{
							// The segment passes by the box, so a box corner is emitted instead of
							// a crossing.
							if (tInX > tInY)
							{
								resultX[index] = (int)(xIn + 0.5);
								resultY[index] = (int)(yOut + 0.5);
							}
							else
							{
								resultX[index] = (int)(xOut + 0.5);
								resultY[index] = (int)(yIn + 0.5);
							}
							index++;
							count++;
						}
					}
				}
			}
			return count;
		}

		internal void ClearReference(SymbolToken path, StrokeContext stroke, PdfMatrix matrix, double scale = 1.0, bool option = false, bool reduceWidth = false)
		{
			// A width thinner than 0.3 after scaling becomes 1 / matrixScale, e.g. scale 2 and
			// width 0.1 gives 0.5. With reduceWidth, widths of 1 or more are cut to 70%.
			double matrixScale = LineTable.ViewWindow(matrix);
			double lineWidth = stroke.LineWidth;
			if (lineWidth * matrixScale < 0.3)
			{
				lineWidth = 1.0 / matrixScale;
			}
			if (lineWidth >= 1.0 && reduceWidth)
			{
				lineWidth *= 0.7;
			}
			// A null or empty pattern strokes the path directly; otherwise the path is dashed
			// first and the dashed path is stroked.
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				stroker.RebuildNetwork();
				stroker.SelectEmulator = stroke.LineJoin;
				stroker.DisableEditor = stroke.LineCap;
				stroker.SelectDomain = (float)stroke.MiterLimit;
				stroker.SelectNetwork = (float)lineWidth;
				strokePath.DisconnectActivator(path, stroker);
				JoinAction(strokePath, matrix);
				return;
			}
			BookmarkResolver dasher = new BookmarkResolver();
			double[] pattern = stroke.DashPattern;
			// An odd-length pattern is repeated to pair every dash with a gap: [2, 1, 4] becomes
			// [2, 1, 4, 2, 1, 4].
			if (pattern.Length % 2 == 1)
			{
				double[] doubledPattern = new double[pattern.Length * 2];
				Array.Copy(pattern, 0, doubledPattern, 0, pattern.Length);
				Array.Copy(pattern, 0, doubledPattern, pattern.Length, pattern.Length);
				pattern = doubledPattern;
			}
			for (int i = 0; i < pattern.Length; i += 2)
			{
				double dash = pattern[i];
				// Dashes no longer than about 1e−6 become about 0.1 and negative gaps become 0;
				// every length and the phase are multiplied by scale.
				if (dash <= 9.9999999747524271E-07)
				{
					dash = 0.10000000149011612;
				}
				double gap = pattern[i + 1];
				if (gap < 0.0)
				{
					gap = 0.0;
				}
				dasher.AddImage(dash * scale, gap * scale);
			}
			dasher.ClearFile(stroke.DashPhase * scale);
			stroker.RebuildNetwork();
			stroker.SelectEmulator = stroke.LineJoin;
			stroker.DisableEditor = stroke.LineCap;
			stroker.SelectDomain = (float)stroke.MiterLimit;
			stroker.SelectNetwork = (float)lineWidth;
			OptionsType dashedPath = new OptionsType();
			dashedPath.DisconnectActivator(path, dasher);
			strokePath.DisconnectActivator(dashedPath, stroker);
			JoinAction(strokePath, matrix);
		}
	}
}
