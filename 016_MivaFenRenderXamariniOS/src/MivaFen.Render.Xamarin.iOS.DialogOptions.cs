/*
 * Turns path commands into anti-aliased scanline spans. Points arrive as doubles and are
 * multiplied by 256, the Subpixel.Scale value, into integers. They are optionally clipped against
 * clipBox and fed as move and line calls into the logSet cell layout. After a path is fed,
 * AllocateAssembly closes it and starts the row sweep. Each SaveTreeNode call then fills the
 * scanline with the next row that has spans, turning each cell's accumulated cover and area into
 * alpha through CloseVector. JoinSymbol first wraps a path in a dasher and stroker so outlines
 * take the same route.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DialogOptions
	{
		private ImageLoader strokeVertices;
		private DialogInfo strokeState;
		private FormToken stroker;
		private ControlContext strokeConverter;
		private const int StatusNone = 0;
		private const int StatusOpen = 1;
		private const int StatusClosed = 2;
		private PdfFillMode fillMode;
		private int startX;
		private int startY;
		/// <summary>
		/// First point of the current subpath before clipping; the closing edge is clipped back to
		/// it.
		/// </summary>
		private int clipStartX;
		private int clipStartY;
		/// <summary>
		/// Previous unclipped point and its outcode, the start of the next segment RebuildDatabase
		/// clips.
		/// </summary>
		private int lastX;
		private int lastY;
		private int lastOutcode;
		/// <summary>
		/// None until a subpath is started (with clipping, until a point lies inside the box), Open
		/// while edges are added, Closed after the edge back to startX/startY was emitted.
		/// </summary>
		private PathStatus status;
		private BoundingBox clipBox;
		private bool clipping;
		/// <summary>
		/// Row the next SaveTreeNode call begins at.
		/// </summary>
		private int currentLine;
		internal PathLayout logSet;

		internal DialogOptions(PathLayout layout)
		{
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			status = PathStatus.None;
			clipping = false;
			clipBox = new BoundingBox();
			logSet = layout;
			strokeVertices = new ImageLoader();
			strokeState = new DialogInfo();
			stroker = new FormToken(strokeVertices, strokeState);
			strokeConverter = new ControlContext();
		}

		internal void FindFile(PdfFillMode mode)
		{
			fillMode = mode;
		}

		/// <summary>
		/// Clears logSet and the path state for a new path; clipBox keeps its value, but clipping
		/// is turned off, so DeployMenu must be called again to clip.
		/// </summary>
		internal void ReplaceTreeNode()
		{
			logSet.Reduce();
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			status = PathStatus.None;
			clipping = false;
			status = PathStatus.None;
			strokeVertices.CloseBookmark();
			strokeState.CloseBookmark();
		}

		/// <summary>
		/// Stores the box in the same fixed scale as the points, e.g. 10.5 becomes 2688, and turns
		/// clipping on.
		/// </summary>
		internal void DeployMenu(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256d);
			clipBox.Y1 = (int)(y1 * 256d);
			clipBox.X2 = (int)(x2 * 256d);
			clipBox.Y2 = (int)(y2 * 256d);
			clipping = true;
		}

		/// <summary>
		/// A command for which NetworkDictionary.DeployMenu holds closes the subpath, AllocatePath
		/// starts a new one at (x, y), ExitDatabase adds a line to it; any other command is
		/// ignored.
		/// </summary>
		internal void CloseSolution(double x, double y, int command)
		{
			if (NetworkDictionary.DeployMenu(command))
			{
				RegisterNode();
				return;
			}
			if (NetworkDictionary.AllocatePath(command))
			{
				QuoteStream((int)(x * 256d), (int)(y * 256d));
				return;
			}
			if (NetworkDictionary.ExitDatabase(command))
			{
				AllocateAddin((int)(x * 256d), (int)(y * 256d));
			}
		}

		/// <summary>
		/// Starts a subpath at a fixed-point point. With clipping on, a point outside the box is
		/// only recorded, and the outline begins later where a segment enters the box.
		/// </summary>
		internal void QuoteStream(int x, int y)
		{
			if (clipping)
			{
				// When logSet reports BatchBuildSymbol, everything is reset first; fill mode and
				// the clipping flag are put back because ReplaceTreeNode clears them.
				if (logSet.BatchBuildSymbol)
				{
					PdfFillMode mode = fillMode;
					ReplaceTreeNode();
					fillMode = mode;
					clipping = true;
				}
				if (status == PathStatus.Open)
				{
					RegisterNode();
				}
				lastX = clipStartX = x;
				lastY = clipStartY = y;
				// None, so the first point inside the box starts the clipped outline with a move
				// rather than a line.
				status = PathStatus.None;
				lastOutcode = HideDatabase(x, y, clipBox);
				if (lastOutcode == 0)
				{
					CloneDevice(x, y);
				}
			}
			else
			{
				CloneDevice(x, y);
			}
		}

		/// <summary>
		/// Adds a line to (x, y); clipped lines go through RebuildDatabase, which also advances the
		/// previous point.
		/// </summary>
		internal void AllocateAddin(int x, int y)
		{
			if (clipping)
			{
				RebuildDatabase(x, y);
				return;
			}
			FindControl(x, y);
		}

		/// <summary>
		/// Closes an open subpath; with clipping, the edge back to the clip start is clipped first
		/// so the closed shape stays inside the box.
		/// </summary>
		internal void RegisterNode()
		{
			if (status != PathStatus.Open)
			{
				return;
			}
			if (clipping)
			{
				RebuildDatabase(clipStartX, clipStartY);
			}
			SaveTextFile();
		}

		/// <summary>
		/// Turns accumulated area into alpha 0..255; shifting by 9 divides by 512. In Winding mode
		/// the magnitude is clamped, so 131072 gives 256 and then 255. In Alternate mode the value
		/// wraps every 512 and folds above 256, so 384 becomes 128, which aliased output then snaps
		/// to 255.
		/// </summary>
		internal int CloseVector(int area, bool aliased)
		{
			int alpha = area >> 9;
			if (alpha < 0)
			{
				alpha = -alpha;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				alpha &= 511;
				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}
			if (aliased)
			{
				alpha = alpha > 127 ? 255 : 0;
			}
			if (alpha > 255)
			{
				alpha = 255;
			}
			return alpha;
		}

		/// <summary>
		/// Must run after the path is fed and before SaveTreeNode: closes the open subpath, has
		/// logSet run DeployMenu, and returns false if it then has no PublishDockingPane; otherwise
		/// the sweep starts at logSet.managerCollection.
		/// </summary>
		internal bool AllocateAssembly()
		{
			RegisterNode();
			logSet.DeployMenu();
			if (logSet.PublishDockingPane == null)
			{
				return false;
			}
			currentLine = logSet.managerCollection;
			return true;
		}

		/// <summary>
		/// Fills scanline with the next row, from currentLine up to logSet.nodeAvailable, that
		/// yields at least one span, and returns true; returns false once rows run out. currentLine
		/// moves past the returned row, so repeated calls walk rows in order.
		/// </summary>
		internal bool SaveTreeNode(CommandScope scanline, bool aliased)
		{
			bool more = true;
			while (more)
			{
				if (currentLine > logSet.nodeAvailable)
				{
					more = false;
				}
				else
				{
					scanline.AllocatePath(currentLine);
					RegistryProvider cell = logSet.CloseSolution((uint)currentLine);
					int cover = 0;
					// Cells are walked in list order; cells at the same x are merged by summing
					// their area, while cover keeps running across the whole row.
					while (cell != null)
					{
						int x = cell.optionsToken;
						int area = cell.reasonPosition;
						cover += cell.nodeSet;
						while ((cell = cell.idHeader) != null)
						{
							if (cell.optionsToken != x)
							{
								break;
							}
							area += cell.reasonPosition;
							cover += cell.nodeSet;
						}
						int alpha;
						// A nonzero area means an edge crosses this pixel, so it gets its own
						// alpha from the running cover minus that area, and any following span
						// starts one pixel later.
						if (area != 0)
						{
							alpha = CloseVector((cover << 9) - area, aliased);
							if (alpha != 0)
							{
								scanline.ExitDatabase(x, alpha);
							}
							x++;
						}
						// Between this pixel and the next cell only the running cover counts: with
						// cover 256 and area 0 at x 10 and the next cell at x 15, a 5-pixel span
						// from x 10 gets CloseVector(131072), which is 255.
						if (cell != null && cell.optionsToken > x)
						{
							alpha = CloseVector(cover << 9, aliased);
							if (alpha != 0)
							{
								scanline.PublishDockingPane(x, cell.optionsToken - x, alpha);
							}
						}
					}
					// Stops at the first row with spans so the caller can write it; empty rows are
					// skipped.
					if (scanline.UnregisterDatabase() != 0)
					{
						break;
					}
					currentLine++;
				}
			}
			// Hands the finished row number to the scanline and moves past it.
			if (more)
			{
				scanline.BatchBuildBitmap(currentLine);
				currentLine++;
			}
			return more;
		}

		/// <summary>
		/// Rewinds the source to pathId and feeds each command to CloseSolution until
		/// NetworkDictionary.BatchBuildBitmap marks the end.
		/// </summary>
		internal void TestSelection(ControlContext source, int pathId = 0)
		{
			double x = 0d;
			double y = 0d;
			source.UpdateConfig(pathId);
			int command;
			while (!NetworkDictionary.BatchBuildBitmap(command = source.DeleteMenu(ref x, ref y)))
			{
				CloseSolution(x, y, command);
			}
		}

		internal void TestSelection(AspectScope source, int pathId = 0)
		{
			double x = 0d;
			double y = 0d;
			source.UpdateConfig(pathId);
			int command;
			while (!NetworkDictionary.BatchBuildBitmap(command = source.DeleteMenu(ref x, ref y)))
			{
				CloseSolution(x, y, command);
			}
		}

		/// <summary>
		/// Same loop as TestSelection, but each point goes through matrix before it is scaled and
		/// added.
		/// </summary>
		internal void ExtractTeltanex(ControlContext source, PdfMatrix matrix, int pathId = 0)
		{
			double x = 0d;
			double y = 0d;
			source.UpdateConfig(pathId);
			int command;
			while (!NetworkDictionary.BatchBuildBitmap(command = source.DeleteMenu(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				CloseSolution(x, y, command);
			}
		}

		/// <summary>
		/// Emits a move: an open subpath is first closed with its edge back to the start, then (x,
		/// y) becomes the new start.
		/// </summary>
		private void CloneDevice(int x, int y)
		{
			if (status == PathStatus.Open)
			{
				SaveTextFile();
			}
			logSet.FindFile(x, y);
			startX = x;
			startY = y;
			status = PathStatus.Open;
		}

		/// <summary>
		/// Emits a line only after a subpath was started; a Closed subpath becomes Open again
		/// without a new move.
		/// </summary>
		private void FindControl(int x, int y)
		{
			if (status != PathStatus.None)
			{
				logSet.ReplaceTreeNode(x, y);
				status = PathStatus.Open;
			}
		}

		/// <summary>
		/// Emits the closing edge to the subpath start, once per subpath.
		/// </summary>
		internal void SaveTextFile()
		{
			if (status == PathStatus.Open)
			{
				logSet.ReplaceTreeNode(startX, startY);
				status = PathStatus.Closed;
			}
		}

		/// <summary>
		/// Clips the segment from the previous point to (x, y). Equal outcodes mean both ends lie
		/// inside, giving a plain line, or both lie past the same edge, giving nothing; otherwise
		/// FindOutline supplies the points, the first of which becomes a move when no subpath is
		/// open.
		/// </summary>
		internal void RebuildDatabase(int x, int y)
		{
			int outcode = HideDatabase(x, y, clipBox);
			if (lastOutcode == outcode)
			{
				if (outcode == 0)
				{
					if (status == PathStatus.None)
					{
						CloneDevice(x, y);
					}
					else
					{
						FindControl(x, y);
					}
				}
			}
			else
			{
				// FindOutline writes at most three points.
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = FindOutline(lastX, lastY, x, y, clipBox, xs, ys);
				int index = 0;
				while (count-- > 0)
				{
					if (status == PathStatus.None)
					{
						CloneDevice(xs[index], ys[index]);
					}
					else
					{
						FindControl(xs[index], ys[index]);
					}
					index++;
				}
			}
			lastOutcode = outcode;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Bit 1 for x past X2, 2 for y past Y2, 4 for x before X1, 8 for y before Y1; 0 means
		/// inside or on the box. E.g. x &lt; X1 and y &gt; Y2 gives 4 | 2 = 6.
		/// </summary>
		internal int HideDatabase(int x, int y, BoundingBox box)
		{
			int left = x < box.X1 ? 1 : 0;
			int top = y < box.Y1 ? 1 : 0;
			int right = x > box.X2 ? 1 : 0;
			int bottom = y > box.Y2 ? 1 : 0;
			return right | bottom << 1 | left << 2 | top << 3;
		}

		/// <summary>
		/// Clips parametrically, t running from 0 at (x1, y1) to 1 at (x2, y2), and writes the
		/// resulting points to xs/ys, returning their count. The segment is inside between the
		/// later per-axis entry time and the earlier exit time.
		/// </summary>
		internal int FindOutline(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;
			// A zero delta becomes ±1e-30 so the divisions give very large times; the sign makes a
			// segment outside that axis range never enter and one inside it never leave.
			if (dx == 0d)
			{
				dx = x1 > box.X1 ? -1e-30f : 1e-30f;
			}
			float xIn, xOut;
			if (dx > 0d)
			{
				xIn = box.X1;
				xOut = box.X2;
			}
			else
			{
				xIn = box.X2;
				xOut = box.X1;
			}
			double tInX = (xIn - x1) / dx;
			if (dy == 0d)
			{
				dy = y1 > box.Y1 ? -1e-30f : 1e-30f;
			}
			double yIn, yOut;
			if (dy > 0d)
			{
				yIn = box.Y1;
				yOut = box.Y2;
			}
			else
			{
				yIn = box.Y2;
				yOut = box.Y1;
			}
			double tInY = (yIn - y1) / dy;
			double tInFirst, tInSecond;
			if (tInX < tInY)
			{
				tInFirst = tInX;
				tInSecond = tInY;
			}
			else
			{
				tInFirst = tInY;
				tInSecond = tInX;
			}
			// tInFirst above 1 means the segment ends before reaching either entry line, so
			// nothing is written.
			if (tInFirst <= 1d)
			{
				// Crossing the first entry line within the segment adds that box corner, keeping
				// the clipped outline on the box edge.
				if (0d < tInFirst)
				{
					xs[index] = (int)xIn;
					ys[index] = (int)yIn;
					index++;
					count++;
				}
				if (tInSecond <= 1d)
				{
					double tOutX = (xOut - x1) / dx;
					double tOutY = (yOut - y1) / dy;
					double tOutFirst = tOutX < tOutY ? tOutX : tOutY;
					if (tInSecond > 0d || tOutFirst > 0d)
					{
						// Entry before exit: the segment passes through the box, so the entry
						// point is added if it lies after the start, then the exit point, or (x2,
						// y2) when the end is inside.
						if (tInSecond <= tOutFirst)
						{
							if (tInSecond > 0d)
							{
								if (tInX > tInY)
								{
									xs[index] = (int)(xIn + 0.5);
									ys[index] = (int)(y1 + dy * tInX + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tInY + 0.5);
									ys[index] = (int)(yIn + 0.5);
								}
								index++;
								count++;
							}
							if (tOutFirst < 1d)
							{
								if (tOutX < tOutY)
								{
									xs[index] = (int)(xOut + 0.5);
									ys[index] = (int)(y1 + dy * tOutX + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tOutY + 0.5);
									ys[index] = (int)(yOut + 0.5);
								}
							}
							else
							{
								xs[index] = x2;
								ys[index] = y2;
							}
							index++;
							count++;
						}
						else
						{
							// Exit before entry: the segment misses the box, and only the corner
							// the outline turns around is added.
							if (tInX > tInY)
							{
								xs[index] = (int)(xIn + 0.5);
								ys[index] = (int)(yOut + 0.5);
							}
							else
							{
								xs[index] = (int)(xOut + 0.5);
								ys[index] = (int)(yIn + 0.5);
							}
							index++;
							count++;
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Strokes path with stroke and rasterizes the outline through matrix. A device width under
		/// 0.3 is raised to one device unit: with scale 2, width 0.1 gives 0.2 and becomes 0.5.
		/// thinLines then narrows widths of at least 1 by 0.7.
		/// </summary>
		internal void JoinSymbol(AspectScope path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1d, bool reserved = false, bool thinLines = false)
		{
			double scale = StoreStream.RemoveGroup(matrix);
			double width = stroke.LineWidth;
			if (width * scale < 0.3)
			{
				width = 1d / scale;
			}
			if (width >= 1d & thinLines)
			{
				width *= 0.7;
			}
			// Without a dash pattern the stroker wraps the path directly.
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				stroker.DisconnectCondition();
				stroker.ClearReference = stroke.LineJoin;
				stroker.HidePlugin = stroke.LineCap;
				stroker.FindOutline = (float)stroke.MiterLimit;
				stroker.HideDatabase = (float)width;
				strokeConverter.BatchBuildSymbol(path, stroker);
				ExtractTeltanex(strokeConverter, matrix, 0);
				return;
			}
			ProcessHelper dasher = new ProcessHelper();
			double[] pattern = stroke.DashPattern;
			ControlContext dashed;
			// An odd-length pattern is repeated once so every dash has a gap: [3] becomes [3, 3],
			// [1, 2, 3] becomes [1, 2, 3, 1, 2, 3].
			if (pattern.Length % 2 == 1)
			{
				double[] doubled = new double[pattern.Length * 2];
				Array.Copy(pattern, 0, doubled, 0, pattern.Length);
				Array.Copy(pattern, 0, doubled, pattern.Length, pattern.Length);
				pattern = doubled;
			}
			for (int i = 0; i < pattern.Length; i += 2)
			{
				double dash = pattern[i];
				// Near-zero dashes become 0.1 and negative gaps 0 before dashScale is applied.
				if (dash <= 1e-6f)
				{
					dash = 0.1f;
				}
				double gap = pattern[i + 1];
				if (gap < 0d)
				{
					gap = 0d;
				}
				dasher.CloneDevice(dash * dashScale, gap * dashScale);
			}
			dasher.FindControl(stroke.DashPhase * dashScale);
			stroker.DisconnectCondition();
			stroker.ClearReference = stroke.LineJoin;
			stroker.HidePlugin = stroke.LineCap;
			stroker.FindOutline = (float)stroke.MiterLimit;
			stroker.HideDatabase = (float)width;
			// Dashing runs first and the stroker then outlines the dashed path.
			dashed = new ControlContext();
			dashed.BatchBuildSymbol(path, dasher);
			strokeConverter.BatchBuildSymbol(dashed, stroker);
			ExtractTeltanex(strokeConverter, matrix, 0);
		}

		/// <summary>
		/// Fixed-point constants matching the factor 256 used for points and the 512 and 511 used
		/// in CloseVector.
		/// </summary>
		private enum Subpixel : int
		{
			Scale = 256,
			Mask = 255,
			DoubleScale = 512,
			DoubleMask = 511,
		}

		private enum PathStatus : int
		{
			None = 0,
			Open = 1,
			Closed = 2,
		}
	}
}
