/*
 * Turns path commands into per-row coverage. Double coordinates become integers in 1/256 units,
 * optionally pass a rectangle clipper, and reach managerHandle as move and line calls.
 * TestAssistant closes the open subpath and prepares managerHandle; then each ProcessNetwork call
 * fills a scanline with the next row that has spans. Subpath state decides whether a point becomes
 * a move, a line, or is dropped. Strokes and dashes are first turned into a new path by the
 * stroker, then fed through the same command loop after the matrix transform.
 */
using System;
using CoreText;
using Mivoza.Common;
using MivaFen.Graphics;
using MivaFen.Memory;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorAttribute
	{
		private enum PathState
		{
			Initial,
			Open,
			Closed
		}

		/// <summary>
		/// Point and command stores shared with the stroker; AddPane clears both.
		/// </summary>
		private ResourceOptions pointStore;

		private TreeNodeEventArgs commandStore;

		private ClientFactory stroker;

		private MethodEventArgs strokePath;

		private enum CoverageScale
		{
			/// <summary>
			/// These values match the 256-per-unit scale and the 512 and 0x1FF wrap used in
			/// HideConnection.
			/// </summary>
			Scale = 256,
			Mask = 255,
			DoubleScale = 512,
			DoubleMask = 511
		}

		private const int StatusInitial = 0;

		private const int StatusOpen = 1;

		private const int StatusClosed = 2;

		private PdfFillMode fillMode = PdfFillMode.Winding;

		private int startX = 0;

		private int startY = 0;

		/// <summary>
		/// The requested move point, which may lie outside the clip box. LoadEmulator draws a line
		/// back to it through the clipper, so the closing edge is clipped too.
		/// </summary>
		private int moveToX;

		private int moveToY;

		/// <summary>
		/// The previous point and its outcode, compared against each new point in NavigateDrive.
		/// </summary>
		private int lastX;

		private int lastY;

		private int lastFlags;

		private PathState state = PathState.Initial;

		private BoundingBox clipBox = new BoundingBox();

		private bool clipping;

		/// <summary>
		/// Row cursor set by TestAssistant and advanced by ProcessNetwork.
		/// </summary>
		private int currentY;

		internal PageStream managerHandle;

		internal EmulatorAttribute(PageStream outline)
		{
			managerHandle = outline;
			pointStore = new ResourceOptions();
			commandStore = new TreeNodeEventArgs();
			stroker = new ClientFactory(pointStore, commandStore);
			strokePath = new MethodEventArgs();
		}

		internal void SplitConfig(PdfFillMode mode)
		{
			fillMode = mode;
		}

		/// <summary>
		/// Resets for a new path: clears managerHandle, returns to winding fill, turns clipping off
		/// and empties both stores. BatchBuildPage must be called again afterwards to clip.
		/// </summary>
		internal void AddPane()
		{
			managerHandle.SplitConfig();
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			state = PathState.Initial;
			clipping = false;
			state = PathState.Initial;
			pointStore.EnablePackage();
			commandStore.EnablePackage();
		}

		internal void BatchBuildPage(double x1, double y1, double x2, double y2)
		{
			// Clip bounds use the same 1/256 units as points, and the casts truncate; for example,
			// 10.7 becomes 2739.
			clipBox.X1 = (int)(x1 * 256);
			clipBox.Y1 = (int)(y1 * 256);
			clipBox.X2 = (int)(x2 * 256);
			clipBox.Y2 = (int)(y2 * 256);
			clipping = true;
		}

		internal void ShowServer(double x, double y, int command)
		{
			// Commands that match none of the three tests are ignored. Coordinates are scaled and
			// truncated, so x 1.5 becomes 384.
			if (DriveScope.ShowServer(command))
			{
				LoadEmulator();
			}
			else if (DriveScope.SelectMenuItem(command))
			{
				DisableAction((int)(x * 256), (int)(y * 256));
			}
			else if (DriveScope.ClearWindow(command))
			{
				ConnectSymbol((int)(x * 256), (int)(y * 256));
			}
		}

		internal void DisableAction(int x, int y)
		{
			if (clipping)
			{
				// If managerHandle reports EnableGroup, all state is reset first, which also
				// switches clipping off for later calls.
				if (managerHandle.EnableGroup)
				{
					AddPane();
				}
				if (state == PathState.Open)
				{
					LoadEmulator();
				}
				lastX = (moveToX = x);
				lastY = (moveToY = y);
				state = PathState.Initial;
				// A move inside the box is emitted at once. Outside the box it is held, since
				// state stays Initial, until NavigateDrive finds where a later line enters the
				// box.
				lastFlags = HideOptions(x, y, clipBox);
				if (lastFlags == 0)
				{
					MoveToUnclipped(x, y);
				}
			}
			else
			{
				MoveToUnclipped(x, y);
			}
		}

		internal void ConnectSymbol(int x, int y)
		{
			if (clipping)
			{
				NavigateDrive(x, y);
			}
			else
			{
				LineToUnclipped(x, y);
			}
		}

		internal void LoadEmulator()
		{
			// Only an open subpath is closed, so closing twice or before any line does nothing.
			if (state != PathState.Open)
			{
				return;
			}
			if (clipping)
			{
				NavigateDrive(moveToX, moveToY);
			}
			ReduceGroup();
		}

		internal int HideConnection(int area, bool aliased)
		{
			// The arithmetic shift divides by 512, rounding down. The sign is then dropped, so
			// both winding directions give the same coverage.
			int alpha = area >> 9;
			if (alpha < 0)
			{
				alpha = -alpha;
			}
			// Even-odd mode: the count wraps every 512 and folds above 256, so 300 becomes 212 and
			// 512 becomes 0. Winding mode instead clamps 512 to 255 below.
			if (fillMode == PdfFillMode.Alternate)
			{
				alpha &= 0x1FF;
				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}
			// Aliased output is all or nothing, split at 127.
			if (aliased)
			{
				alpha = ((alpha > 127) ? 255 : 0);
			}
			if (alpha > 255)
			{
				alpha = 255;
			}
			return alpha;
		}

		internal bool TestAssistant()
		{
			LoadEmulator();
			managerHandle.ShowServer();
			// A null BatchBuildMenu ends the sweep before it starts; otherwise rows start at
			// managerHandle.reasonLength.
			if (managerHandle.BatchBuildMenu == null)
			{
				return false;
			}
			currentY = managerHandle.reasonLength;
			return true;
		}

		/// <summary>
		/// Fills scanline with the next row that yields any spans and returns true. It returns
		/// false once currentY passes managerHandle.keywordsSet, so callers repeat it until false.
		/// Rows with no spans are skipped inside the loop.
		/// </summary>
		internal bool ProcessNetwork(XmlFileList scanline, bool aliased)
		{
			bool hasMore = true;
			while (hasMore)
			{
				if (currentY > managerHandle.keywordsSet)
				{
					hasMore = false;
					continue;
				}
				scanline.SelectMenuItem(currentY);
				BookmarkQueue cell = managerHandle.DisableAction((uint)currentY);
				int cover = 0;
				while (cell != null)
				{
					int x = cell.keywords;
					int area = cell.lineSet;
					cover += cell.windowEnabled;
					// Only consecutive cells with the same x are merged, so cells for one x must
					// be adjacent. cover keeps running across the whole row.
					while ((cell = cell.reasonMap) != null && cell.keywords == x)
					{
						area += cell.lineSet;
						cover += cell.windowEnabled;
					}
					int alpha;
					if (area != 0)
					{
						// A cell with area is a partly covered pixel: its alpha comes from the
						// running cover minus that cell's area, and it is written alone before x
						// moves past it.
						alpha = HideConnection((cover << 9) - area, aliased);
						if (alpha != 0)
						{
							scanline.ClearWindow(x, alpha);
						}
						x++;
					}
					// The gap up to the next cell has constant coverage from cover alone and is
					// written as one span.
					if (cell != null && cell.keywords > x)
					{
						alpha = HideConnection(cover << 9, aliased);
						if (alpha != 0)
						{
							scanline.BatchBuildMenu(x, cell.keywords - x, alpha);
						}
					}
				}
				if (scanline.UnregisterSymbol() != 0)
				{
					break;
				}
				currentY++;
			}
			// Reached only through break: the row is finished and the cursor advances, so the next
			// call starts at the following row.
			if (hasMore)
			{
				scanline.ExtractStub(currentY);
				currentY++;
			}
			return hasMore;
		}

		/// <summary>
		/// Calls path.ClonePartition(pathId), then forwards each command until
		/// DriveScope.ExtractStub reports the stop command. Points are used untransformed.
		/// </summary>
		internal void BuildPackage(MethodEventArgs path, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.ClonePartition(pathId);
			int command;
			while (!DriveScope.ExtractStub(command = path.DisposeGroup(ref x, ref y)))
			{
				ShowServer(x, y, command);
			}
		}

		/// <summary>
		/// Same loop as the MethodEventArgs overload, for a ViewToken path.
		/// </summary>
		internal void BuildPackage(ViewToken path, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.ClonePartition(pathId);
			int command;
			while (!DriveScope.ExtractStub(command = path.DisposeGroup(ref x, ref y)))
			{
				ShowServer(x, y, command);
			}
		}

		internal void PublishGroup(MethodEventArgs path, PdfMatrix matrix, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.ClonePartition(pathId);
			int command;
			while (!DriveScope.ExtractStub(command = path.DisposeGroup(ref x, ref y)))
			{
				// Each point is transformed by matrix before ShowServer scales it to 1/256 units.
				matrix.TransformPoint(ref x, ref y);
				ShowServer(x, y, command);
			}
		}

		private void MoveToUnclipped(int x, int y)
		{
			// Moving while a subpath is open closes it first, so each subpath sent to
			// managerHandle ends at its start.
			if (state == PathState.Open)
			{
				ReduceGroup();
			}
			managerHandle.AddPane(x, y);
			startX = x;
			startY = y;
			state = PathState.Open;
		}

		private void LineToUnclipped(int x, int y)
		{
			// In the Initial state there is no current point, so the line is dropped.
			if (state != PathState.Initial)
			{
				managerHandle.BatchBuildPage(x, y);
				state = PathState.Open;
			}
		}

		internal void ReduceGroup()
		{
			if (state == PathState.Open)
			{
				// Closes the subpath with a line back to its start.
				managerHandle.BatchBuildPage(startX, startY);
				state = PathState.Closed;
			}
		}

		internal void NavigateDrive(int x, int y)
		{
			int flags = HideOptions(x, y, clipBox);
			// Equal outcodes mean either both ends are inside, so the line is emitted as is, or
			// both are outside on the same sides, where the segment cannot touch the box and is
			// dropped.
			if (lastFlags == flags)
			{
				if (flags == 0)
				{
					if (state == PathState.Initial)
					{
						MoveToUnclipped(x, y);
					}
					else
					{
						LineToUnclipped(x, y);
					}
				}
			}
			else
			{
				// Otherwise SortMenu yields at most three points on or inside the box. The first
				// becomes a move if no subpath has started yet.
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = SortMenu(lastX, lastY, x, y, clipBox, xs, ys);
				int index = 0;
				while (count-- > 0)
				{
					if (state == PathState.Initial)
					{
						MoveToUnclipped(xs[index], ys[index]);
					}
					else
					{
						LineToUnclipped(xs[index], ys[index]);
					}
					index++;
				}
			}
			// Stored even when the segment was dropped, so the next segment starts from this
			// point.
			lastFlags = flags;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Outcode bits are 1 for right of X2, 2 for beyond Y2, 4 for left of X1 and 8 for before
		/// Y1. Points on an edge count as inside; for example, x below X1 with y above Y2 gives 6.
		/// </summary>
		internal int HideOptions(int x, int y, BoundingBox box)
		{
			int left = ((x < box.X1) ? 1 : 0);
			int top = ((y < box.Y1) ? 1 : 0);
			int right = ((x > box.X2) ? 1 : 0);
			int bottom = ((y > box.Y2) ? 1 : 0);
			return right | (bottom << 1) | (left << 2) | (top << 3);
		}

		/// <summary>
		/// Parametric clip of the segment: t values where the line crosses the entering and leaving
		/// edges choose which points go into xs and ys. Outside parts are replaced by box corners
		/// or edge crossings. For example, with box 0..100 and segment (-50,50)-(50,50), txIn is
		/// 0.5 and the exit t is 1.5, giving (0,50) then the end point (50,50), count 2.
		/// </summary>
		internal int SortMenu(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;
			// A zero delta becomes a signed 1e-30, so the divisions give huge t values instead of
			// dividing by zero.
			if (dx == 0.0)
			{
				dx = ((x1 > box.X1) ? (-1E-30f) : 1E-30f);
			}
			float xIn;
			float xOut;
			if (dx > 0.0)
			{
				xIn = box.X1;
				xOut = box.X2;
			}
			else
			{
				xIn = box.X2;
				xOut = box.X1;
			}
			double txIn = (xIn - x1) / dx;
			if (dy == 0.0)
			{
				dy = ((y1 > box.Y1) ? (-1E-30f) : 1E-30f);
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
				yIn = box.Y2;
				yOut = box.Y1;
			}
			double tyIn = (yIn - y1) / dy;
			double tIn1;
			double tIn2;
			if (txIn < tyIn)
			{
				tIn1 = txIn;
				tIn2 = tyIn;
			}
			else
			{
				tIn1 = tyIn;
				tIn2 = txIn;
			}
			// When the first entry crossing lies within the segment after its start, the corner
			// where both entry edges meet is added.
			if (tIn1 <= 1.0)
			{
				if (0.0 < tIn1)
				{
					xs[index] = (int)xIn;
					ys[index] = (int)yIn;
					index++;
					count++;
				}
				if (tIn2 <= 1.0)
				{
					double txOut = (xOut - x1) / dx;
					double tyOut = (yOut - y1) / dy;
					double tOut1 = ((txOut < tyOut) ? txOut : tyOut);
					// tIn2 <= tOut1 means the segment really crosses the box: the entry point (if
					// after the start) and the exit point or end point are added. Otherwise it
					// misses, and only one corner made from an entry edge and an exit edge is
					// added.
					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
						if (tIn2 <= tOut1)
						{
							if (tIn2 > 0.0)
							{
								if (txIn > tyIn)
								{
									xs[index] = (int)(xIn + 0.5);
									ys[index] = (int)(y1 + dy * txIn + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tyIn + 0.5);
									ys[index] = (int)(yIn + 0.5);
								}
								index++;
								count++;
							}
							if (tOut1 < 1.0)
							{
								if (txOut < tyOut)
								{
									xs[index] = (int)(xOut + 0.5);
									ys[index] = (int)(y1 + dy * txOut + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tyOut + 0.5);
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
							if (txIn > tyIn)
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
		/// The stroker, and the dasher if there is one, build the outline in path units;
		/// PublishGroup then transforms and rasterizes it. This is why lineWidth is compared after
		/// multiplying by the matrix scale.
		/// </summary>
		internal void SelectDirectory(ViewToken path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool ignored = false, bool thinLines = false)
		{
			double scale = ActionFactory.GenerateDockingPane(matrix);
			double lineWidth = stroke.LineWidth;
			// Widths under 0.3 after scaling are widened to exactly 1 after scaling; for example,
			// scale 2 and width 0.1 gives 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1.0 / scale;
			}
			// thinLines narrows widths of 1 or more to 70%.
			if (lineWidth >= 1.0 & thinLines)
			{
				lineWidth *= 0.7;
			}
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				stroker.GenerateStore();
				stroker.BuildConnection = stroke.LineJoin;
				stroker.Enable = stroke.LineCap;
				stroker.HideOptions = (float)stroke.MiterLimit;
				stroker.NavigateDrive = (float)lineWidth;
				strokePath.EnableGroup(path, stroker);
				PublishGroup(strokePath, matrix);
				return;
			}
			ViewDictionary dashes = new ViewDictionary();
			double[] dashPattern = stroke.DashPattern;
			// An odd pattern is repeated once so entries pair up as dash then gap; for example,
			// [2,1,4] becomes [2,1,4,2,1,4].
			if (dashPattern.Length % 2 == 1)
			{
				double[] doubled = new double[dashPattern.Length * 2];
				Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
				Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
				dashPattern = doubled;
			}
			for (int i = 0; i < dashPattern.Length; i += 2)
			{
				double dash = dashPattern[i];
				// Dashes of about 1e-6 or less become about 0.1, and negative gaps become 0.
				// Dashes, gaps and the phase are all multiplied by dashScale.
				if (dash <= 9.999999974752427E-07)
				{
					dash = 0.10000000149011612;
				}
				double gap = dashPattern[i + 1];
				if (gap < 0.0)
				{
					gap = 0.0;
				}
				dashes.PublishGroup(dash * dashScale, gap * dashScale);
			}
			dashes.EditActivator(stroke.DashPhase * dashScale);
			stroker.GenerateStore();
			stroker.BuildConnection = stroke.LineJoin;
			stroker.Enable = stroke.LineCap;
			stroker.HideOptions = (float)stroke.MiterLimit;
			stroker.NavigateDrive = (float)lineWidth;
			MethodEventArgs dashedPath = new MethodEventArgs();
			dashedPath.EnableGroup(path, dashes);
			// The dashes are cut first, then the dashed path is stroked.
			strokePath.EnableGroup(dashedPath, stroker);
			PublishGroup(strokePath, matrix);
		}
	}
}
