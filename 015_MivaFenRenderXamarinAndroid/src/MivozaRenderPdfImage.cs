/*
 * Converts vector paths into scanline coverage and hands each covered row to a pixel renderer.
 * ResourceScope scales path points to fixed point with 8 fractional bits and can clip them to a
 * rectangle before passing edges to a DirectorySite. After CopyOutline, each FindSolution call
 * turns one row of that site's cells into alpha spans held by a BookmarkScope. BookmarkScope can
 * multiply those spans by a clip mask held in a MethodList. ReferenceConverter runs the row loop
 * and passes rows to a MethodTable such as ConditionContext, which writes them into an int bitmap
 * through an AddinLayout.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Feeds path commands as edges to a DirectorySite, with optional rectangle clipping, and later
	/// reads that site's cells back as per-row coverage. Every input double is multiplied by 256
	/// and truncated, so 1.5 becomes 384.
	/// </summary>
	internal class ResourceScope
	{
		private enum PathState
		{
			Initial,
			Drawing,
			Closed
		}

		private enum AreaConstants
		{
			Scale = 256,
			MaxAlpha = 255,
			EvenOddPeriod = 512,
			EvenOddMask = 511
		}

		/// <summary>
		/// Selects how EnableSymbol maps accumulated area to coverage; the constructor and
		/// RemoveFunction both set it back to Winding.
		/// </summary>
		private PdfFillMode fillMode;

		/// <summary>
		/// Start of the current subpath in fixed point; ExitCondition draws back to this point to
		/// close the subpath.
		/// </summary>
		private int moveX;

		private int moveY;

		/// <summary>
		/// Unclipped start of the subpath; BatchBuildProject clips the closing segment back to this
		/// point.
		/// </summary>
		private int firstX;

		private int firstY;

		/// <summary>
		/// Previous unclipped point; with lastOutcode it is the start of the next segment given to
		/// the clipper.
		/// </summary>
		private int lastX;

		private int lastY;

		private int lastOutcode;

		/// <summary>
		/// Initial means no subpath has been started on the site, Drawing means segments can be
		/// appended, and Closed means the last subpath was joined back to its start.
		/// </summary>
		private PathState state;

		/// <summary>
		/// Fixed-point clip rectangle. RemoveFunction clears clipEnabled but keeps the box, so
		/// HideTextFile can turn clipping back on after a reset.
		/// </summary>
		private BoundingBox clipBox;

		private bool clipEnabled;

		/// <summary>
		/// Next row FindSolution will examine; CopyOutline sets it.
		/// </summary>
		private int currentScanline;

		internal DirectorySite addressEnabled;

		private FunctionToken cellStore;

		private MenuFactory spanStore;

		private PartitionScope strokeSettings;

		/// <summary>
		/// Stroke outline reused by every ExitOptions call.
		/// </summary>
		private AspectTree strokeOutline;

		private const int StateInitial = 0;

		private const int StateDrawing = 1;

		private const int StateClosed = 2;

		internal PdfFillMode FreeDomain
		{
			get
			{
				return fillMode;
			}
			set
			{
				fillMode = value;
			}
		}

		internal ResourceScope(DirectorySite rasterizer)
		{
			fillMode = PdfFillMode.Winding;
			moveX = 0;
			moveY = 0;
			state = PathState.Initial;
			clipEnabled = false;
			clipBox = new BoundingBox();
			addressEnabled = rasterizer;
			cellStore = new FunctionToken();
			spanStore = new MenuFactory();
			strokeSettings = new PartitionScope(cellStore, spanStore);
			strokeOutline = new AspectTree();
		}

		/// <summary>
		/// Resets the site through InsertStub and returns this instance to its constructed state,
		/// clipping off included; clipBox itself is kept.
		/// </summary>
		internal void RemoveFunction()
		{
			addressEnabled.InsertStub();
			fillMode = PdfFillMode.Winding;
			moveX = 0;
			moveY = 0;
			state = PathState.Initial;
			clipEnabled = false;
			state = PathState.Initial;
			cellStore.ExitTreeNode();
			spanStore.ExitTreeNode();
		}

		/// <summary>
		/// Sets the clip box in user units, scaled like path points: (0,0,100,50) becomes
		/// (0,0,25600,12800). ResolveNode treats X1/Y1 as the minimum corner and X2/Y2 as the
		/// maximum.
		/// </summary>
		internal void CheckForm(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipEnabled = true;
		}

		/// <summary>
		/// Dispatches one command. The command PathManager.CheckForm accepts closes the subpath,
		/// BatchBuildPane's starts a new subpath at the point, and SelectCondition's appends a
		/// segment; any other command is ignored.
		/// </summary>
		internal void SplitActivator(double x, double y, int command)
		{
			if (PathManager.CheckForm(command))
			{
				BatchBuildProject();
			}
			else if (PathManager.BatchBuildPane(command))
			{
				HideTextFile((int)(x * 256.0), (int)(y * 256.0));
			}
			else if (PathManager.SelectCondition(command))
			{
				ClearSolution((int)(x * 256.0), (int)(y * 256.0));
			}
		}

		/// <summary>
		/// Starts a subpath at a fixed-point position. With clipping on, the point reaches the site
		/// only if it lies inside the box. Otherwise BatchBuildDirectory starts the subpath later,
		/// at the first clipped point.
		/// </summary>
		internal void HideTextFile(int x, int y)
		{
			if (clipEnabled)
			{
				// The site is reset when it reports SortCommand. The fill mode and clipping are
				// saved around RemoveFunction because it resets both.
				if (addressEnabled.SortCommand)
				{
					PdfFillMode mode = fillMode;
					RemoveFunction();
					fillMode = mode;
					clipEnabled = true;
				}
				if (state == PathState.Drawing)
				{
					BatchBuildProject();
				}
				lastX = (firstX = x);
				lastY = (firstY = y);
				state = PathState.Initial;
				lastOutcode = ResolveNode(x, y, clipBox);
				// Outcode 0 means the point is inside the box.
				if (lastOutcode == 0)
				{
					PublishDirectory(x, y);
				}
			}
			else
			{
				PublishDirectory(x, y);
			}
		}

		/// <summary>
		/// Appends a segment ending at the fixed-point position, through the clipper when clipping
		/// is on.
		/// </summary>
		internal void ClearSolution(int x, int y)
		{
			if (clipEnabled)
			{
				BatchBuildDirectory(x, y);
			}
			else
			{
				ClearQueue(x, y);
			}
		}

		/// <summary>
		/// With clipping on, the segment back to the unclipped first point is clipped, then
		/// ExitCondition joins back to the subpath start on the site. The method does nothing
		/// unless the state is Drawing.
		/// </summary>
		internal void BatchBuildProject()
		{
			if (state == PathState.Drawing)
			{
				if (clipEnabled)
				{
					BatchBuildDirectory(firstX, firstY);
				}
				ExitCondition();
			}
		}

		/// <summary>
		/// Maps signed area, where one full pixel is 256·512, to an alpha of 0..255. Winding takes
		/// |area&gt;&gt;9| and clamps it, so 300 becomes 255. Even-odd folds the value with period
		/// 512: 700 becomes 188 and 300 becomes 212. Aliased output is 255 for values of 128 or
		/// more and 0 otherwise.
		/// </summary>
		internal int EnableSymbol(int area, bool aliased)
		{
			int coverage = area >> 9;
			if (coverage < 0)
			{
				coverage = -coverage;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				coverage &= 0x1FF;
				if (coverage > 256)
				{
					coverage = 512 - coverage;
				}
			}
			if (aliased)
			{
				coverage = ((coverage > 127) ? 255 : 0);
			}
			// Winding sums above one pixel, and the even-odd value 256, are clamped to 255.
			if (coverage > 255)
			{
				coverage = 255;
			}
			return coverage;
		}

		/// <summary>
		/// Closes any open subpath, lets the site prepare its cells through CheckForm, and points
		/// FindSolution at the site's first row, addressEnabled.idPosition. Returns false, with
		/// nothing to read, when RegisterComponent is null.
		/// </summary>
		internal bool CopyOutline()
		{
			BatchBuildProject();
			addressEnabled.CheckForm();
			if (addressEnabled.RegisterComponent == null)
			{
				return false;
			}
			currentScanline = addressEnabled.idPosition;
			return true;
		}

		/// <summary>
		/// Fills the scanline with the next row that produces at least one span and returns true.
		/// Returns false once the row passes addressEnabled.sessionDisposed. Rows with no spans are
		/// skipped.
		/// </summary>
		internal bool FindSolution(BookmarkScope scanline, bool aliased, double coverageScale)
		{
			bool hasLine = true;
			while (hasLine)
			{
				if (currentScanline > addressEnabled.sessionDisposed)
				{
					hasLine = false;
					continue;
				}
				scanline.BatchBuildPane(currentScanline);
				// Cells arrive as a list linked through pathCount; consecutive cells that share
				// handlerID belong to one pixel.
				XmlFileConverter cell = addressEnabled.SplitActivator((uint)currentScanline);
				// cover runs across the whole row, because each cell's previousReason adds to
				// every pixel to its right; area is summed per pixel only.
				int cover = 0;
				int scaledCover = 0;
				while (cell != null)
				{
					int x = cell.handlerID;
					int area = cell.fontHeader;
					cover += cell.previousReason;
					while ((cell = cell.pathCount) != null && cell.handlerID == x)
					{
						area += cell.fontHeader;
						cover += cell.previousReason;
					}
					// A nonzero area means the pixel at x is partly covered. Its alpha uses the
					// running cover minus that pixel's area, and x then moves past it.
					if (area != 0)
					{
						// coverageScale multiplies only cover, never area; at 1.0 values pass
						// through unchanged.
						scaledCover = (int)((double)cover * coverageScale);
						int alpha = EnableSymbol((scaledCover << 9) - area, aliased);
						if (alpha != 0)
						{
							scanline.SelectCondition(x, alpha);
						}
						x++;
					}
					// Pixels between this cell and the next take the running cover alone and are
					// filled as one run. For example, cover 256 at scale 1.0 gives
					// EnableSymbol(131072) = 256, clamped to 255.
					if (cell != null && cell.handlerID > x)
					{
						scaledCover = (int)((double)cover * coverageScale);
						int alpha = EnableSymbol(scaledCover << 9, aliased);
						if (alpha != 0)
						{
							scanline.RegisterComponent(x, cell.handlerID - x, alpha);
						}
					}
				}
				// A row with any span ends the search, and currentScanline stays on that row.
				if (scanline.GenerateDevice() != 0)
				{
					break;
				}
				currentScanline++;
			}
			// ToggleDisk sets the row's y and applies any clip mask. The counter then advances, so
			// the next call starts at the following row.
			if (hasLine)
			{
				scanline.ToggleDisk(currentScanline);
				currentScanline++;
			}
			return hasLine;
		}

		/// <summary>
		/// Rewinds the path to pathId and passes each untransformed point to SplitActivator until
		/// PathManager.ToggleDisk accepts the returned command as the end.
		/// </summary>
		internal void CopyFunction(ClientQueue path, int pathId = 0)
		{
			double xPosition = 0.0;
			double yPosition = 0.0;
			path.DisposeStub(pathId);
			int command;
			while (!PathManager.ToggleDisk(command = path.SortCommand(ref xPosition, ref yPosition)))
			{
				SplitActivator(xPosition, yPosition, command);
			}
		}

		/// <summary>
		/// Works like CopyFunction, but always reads path id 0 and maps each point through
		/// transform before it is scaled to fixed point.
		/// </summary>
		internal void ListControl(AspectTree source, PdfMatrix transform)
		{
			double xPosition = 0.0;
			double yPosition = 0.0;
			source.DisposeStub(0);
			int command;
			while (!PathManager.ToggleDisk(command = source.SortCommand(ref xPosition, ref yPosition)))
			{
				transform.TransformPoint(ref xPosition, ref yPosition);
				SplitActivator(xPosition, yPosition, command);
			}
		}

		/// <summary>
		/// Moves the site to the point and records it for ExitCondition. Any open subpath is closed
		/// first, so each subpath ends where it began.
		/// </summary>
		private void PublishDirectory(int x, int y)
		{
			if (state == PathState.Drawing)
			{
				ExitCondition();
			}
			addressEnabled.FreeDomain(x, y);
			moveX = x;
			moveY = y;
			state = PathState.Drawing;
		}

		/// <summary>
		/// Adds a line to the point on the site. It is ignored while the state is Initial, so a
		/// segment before any move-to adds nothing. A Closed subpath becomes Drawing again.
		/// </summary>
		private void ClearQueue(int x, int y)
		{
			if (state != PathState.Initial)
			{
				addressEnabled.RemoveFunction(x, y);
				state = PathState.Drawing;
			}
		}

		/// <summary>
		/// Draws the closing edge to (moveX, moveY) and marks the subpath Closed; a repeated call
		/// does nothing.
		/// </summary>
		internal void ExitCondition()
		{
			if (state == PathState.Drawing)
			{
				addressEnabled.RemoveFunction(moveX, moveY);
				state = PathState.Closed;
			}
		}

		/// <summary>
		/// Clips the segment from (lastX, lastY) to (x, y). Equal outcodes mean both ends lie in
		/// the same region: if inside, the end point is emitted; if outside, nothing is emitted.
		/// Different outcodes send the segment to EditDisk, and each returned point either starts a
		/// subpath or extends the current one.
		/// </summary>
		internal void BatchBuildDirectory(int x, int y)
		{
			int outcode = ResolveNode(x, y, clipBox);
			if (lastOutcode == outcode)
			{
				if (outcode == 0)
				{
					if (state == PathState.Initial)
					{
						PublishDirectory(x, y);
					}
					else
					{
						ClearQueue(x, y);
					}
				}
			}
			else
			{
				int[] xs = new int[4];
				int[] ys = new int[4];
				int pointCount = EditDisk(lastX, lastY, x, y, clipBox, xs, ys);
				int index = 0;
				while (pointCount-- > 0)
				{
					if (state == PathState.Initial)
					{
						PublishDirectory(xs[index], ys[index]);
					}
					else
					{
						ClearQueue(xs[index], ys[index]);
					}
					index++;
				}
			}
			// The unclipped end always becomes the next segment's start, even when nothing was
			// emitted.
			lastOutcode = outcode;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Returns a bit mask: 1 for x &gt; X2, 2 for y &gt; Y2, 4 for x &lt; X1 and 8 for y &lt;
		/// Y1. Points on the edges count as inside, and a point left of X1 with y above Y2 gives 6.
		/// </summary>
		internal int ResolveNode(int x, int y, BoundingBox box)
		{
			int left = (x < box.X1) ? 1 : 0;
			int top = (y < box.Y1) ? 1 : 0;
			int right = (x > box.X2) ? 1 : 0;
			int bottom = (y > box.Y2) ? 1 : 0;
			return right | (bottom << 1) | (left << 2) | (top << 3);
		}

		/// <summary>
		/// Clips one segment, written as x1 + t·dx, against the box and fills xs/ys with at most
		/// three points, returning how many. The start point is never written. Only t values
		/// between 0 and 1 lie on the segment.
		/// </summary>
		internal int EditDisk(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;
			// A vertical segment gets a tiny dx whose sign depends on which side of X1 x1 lies, so
			// the divisions give huge finite t values instead of dividing by zero. dy is treated
			// the same way below.
			if (dx == 0.0)
			{
				dx = ((x1 <= (float)box.X1) ? 1E-30f : (-1E-30f));
			}
			float xIn;
			float xOut;
			// xIn and xOut are the x edges crossed first and last for the segment's direction; yIn
			// and yOut work the same way for y.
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
			double tInX = (xIn - x1) / dx;
			if (dy == 0.0)
			{
				dy = ((y1 <= (float)box.Y1) ? 1E-30f : (-1E-30f));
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
			double tInY = (yIn - y1) / dy;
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
			// tIn1 and tIn2 are the crossings of the two entry edge lines, in order. When the
			// first crossing falls inside the segment, the corner (xIn, yIn) is written.
			if (tIn1 <= 1.0)
			{
				if (tIn1 > 0.0)
				{
					xs[index] = (int)xIn;
					ys[index] = (int)yIn;
					index++;
					count++;
				}
				if (tIn2 <= 1.0)
				{
					double tOutX = (xOut - x1) / dx;
					double tOutY = (yOut - y1) / dy;
					double tOut1 = (tOutX < tOutY) ? tOutX : tOutY;
					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
						// The segment passes through the box. Its entry point is written if it
						// lies after the start, then its exit point if it leaves before the end,
						// or else (x2, y2) itself. Points on crossed edges are rounded with +0.5.
						if (tIn2 <= tOut1)
						{
							if (tIn2 > 0.0)
							{
								if (tInX > tInY)
								{
									xs[index] = (int)((double)xIn + 0.5);
									ys[index] = (int)((double)y1 + dy * tInX + 0.5);
								}
								else
								{
									xs[index] = (int)((double)x1 + dx * tInY + 0.5);
									ys[index] = (int)(yIn + 0.5);
								}
								index++;
								count++;
							}
							if (tOut1 < 1.0)
							{
								if (tOutX < tOutY)
								{
									xs[index] = (int)((double)xOut + 0.5);
									ys[index] = (int)((double)y1 + dy * tOutX + 0.5);
								}
								else
								{
									xs[index] = (int)((double)x1 + dx * tOutY + 0.5);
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
							if (tInX > tInY)
							{
								xs[index] = (int)((double)xIn + 0.5);
								ys[index] = (int)(yOut + 0.5);
							}
							else
							{
								xs[index] = (int)((double)xOut + 0.5);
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
		/// Strokes the path, dashing it first if a pattern is set, and rasterises the outline
		/// through ListControl. Returns 2.5 only if stroke.LineWidth &lt; 0.1, the device width is
		/// at least 0.3 but below 0.75, and thinLines is off; otherwise 1.0. For example, width
		/// 0.05 at scale 10 gives 0.5, so the result is 2.5.
		/// </summary>
		internal double ExitOptions(ClientQueue path, StrokeContext stroke, PdfMatrix transform, double dashScale = 1.0, bool reserved = false, bool thinLines = false)
		{
			double scale = SelectionTree.ExtractActivator(transform);
			double lineWidth = stroke.LineWidth;
			// Widths below 0.3 device units become exactly one device unit; width 0.1 at scale 2
			// becomes 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1.0 / scale;
			}
			// thinLines narrows widths of 1 or more by 30%, after the widening above.
			if (lineWidth >= 1.0 & thinLines)
			{
				lineWidth *= 0.7;
			}
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				strokeSettings.DeployTeltanex();
				strokeSettings.UncheckComponent = stroke.LineJoin;
				strokeSettings.SearchClient = stroke.LineCap;
				strokeSettings.EditDisk = (float)stroke.MiterLimit;
				strokeSettings.ResolveNode = (float)lineWidth;
				strokeOutline.SelectCondition(path, strokeSettings);
				ListControl(strokeOutline, transform);
			}
			else
			{
				DeploymentScope dasher = new DeploymentScope();
				double[] dashPattern = stroke.DashPattern;
				// An odd-length pattern is repeated once so that entries pair as dash and gap.
				// [2,1,4] becomes [2,1,4,2,1,4]: dashes 2, 4, 1 with gaps 1, 2, 4.
				if (dashPattern.Length % 2 == 1)
				{
					double[] doubledPattern = new double[dashPattern.Length * 2];
					System.Array.Copy(dashPattern, 0, doubledPattern, 0, dashPattern.Length);
					System.Array.Copy(dashPattern, 0, doubledPattern, dashPattern.Length, dashPattern.Length);
					dashPattern = doubledPattern;
				}
				for (int i = 0; i < dashPattern.Length; i += 2)
				{
					double dashLength = dashPattern[i];
					// Dashes of about 1e-6 or less get length 0.1 and negative gaps become 0,
					// before both are multiplied by dashScale.
					if (dashLength <= 9.9999999747524271E-07)
					{
						dashLength = 0.10000000149011612;
					}
					double gapLength = dashPattern[i + 1];
					if (gapLength < 0.0)
					{
						gapLength = 0.0;
					}
					dasher.PublishDirectory(dashLength * dashScale, gapLength * dashScale);
				}
				dasher.ClearQueue(stroke.DashPhase * dashScale);
				strokeSettings.DeployTeltanex();
				strokeSettings.UncheckComponent = stroke.LineJoin;
				strokeSettings.SearchClient = stroke.LineCap;
				strokeSettings.EditDisk = (float)stroke.MiterLimit;
				strokeSettings.ResolveNode = (float)lineWidth;
				// The dashes are built in a fresh outline that is then stroked, so dashing happens
				// before widening.
				AspectTree pathElements = new AspectTree();
				pathElements.SelectCondition(path, dasher);
				strokeOutline.SelectCondition(pathElements, strokeSettings);
				ListControl(strokeOutline, transform);
			}
			return (!(stroke.LineWidth < 0.1) || !(lineWidth * scale < 0.75) || thinLines) ? 1.0 : 2.5;
		}
	}
	/// <summary>
	/// Base renderer whose methods do nothing; CheckBookmark returns its input and ExtractSelection
	/// returns null. idPosition is the AddinLayout that ConditionContext writes pixels through.
	/// </summary>
	internal class MethodTable
	{
		internal AddinLayout idPosition;

		internal virtual void ViewServer(BookmarkScope scanline)
		{
		}

		internal virtual void SearchImage(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
		}

		internal virtual void OpenImage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface ExtractSelection()
		{
			return null;
		}

		internal virtual int CheckBookmark(int value)
		{
			return value;
		}
	}
	internal class ReferenceConverter
	{
		internal int[] handlerID;

		internal ReferenceConverter(int[] colors)
		{
			handlerID = colors;
		}

		/// <summary>
		/// Sizes the scanline to the site's x range, pathCount..activeOptions, with no mask, then
		/// passes every row that has spans to renderer.ViewServer. Nothing is drawn when
		/// CopyOutline returns false.
		/// </summary>
		internal void EditDockingPane(ResourceScope rasterizer, BookmarkScope scanline, MethodTable renderer, bool aliased, double coverageScale)
		{
			if (rasterizer.CopyOutline())
			{
				scanline.SortCommand(rasterizer.addressEnabled.pathCount, rasterizer.addressEnabled.activeOptions, null);
				while (rasterizer.FindSolution(scanline, aliased, coverageScale))
				{
					renderer.ViewServer(scanline);
				}
			}
		}

		/// <summary>
		/// Runs the same row loop with anti-aliasing on and coverage scale 1.0, clearing the queue
		/// first and sending each row through ExitTreeNode.
		/// </summary>
		internal void ReplaceVector(ResourceScope rasterizer, BookmarkScope scanline, MethodTable renderer, ActivityQueue queue)
		{
			if (rasterizer.CopyOutline())
			{
				scanline.SortCommand(rasterizer.addressEnabled.pathCount, rasterizer.addressEnabled.activeOptions, null);
				queue.ClearQueue();
				while (rasterizer.FindSolution(scanline, false, 1.0))
				{
					ExitTreeNode(scanline, renderer, queue);
				}
			}
		}

		/// <summary>
		/// For spans 1..count, records each span in the queue and has the renderer blend it, using
		/// colours from the start of handlerID and coverage at the span's buffer offset.
		/// </summary>
		internal void ExitTreeNode(BookmarkScope scanline, MethodTable renderer, ActivityQueue queue)
		{
			int y = scanline.RemoveDrive;
			int spanCount = scanline.GenerateDevice();
			for (int i = 1; i <= spanCount; i++)
			{
				queue.PublishDirectory(handlerID, 0, scanline.filterToken[i].handlerID, y, scanline.filterToken[i].wrapperHandle);
				renderer.SearchImage(scanline.filterToken[i].handlerID, y, scanline.filterToken[i].wrapperHandle, handlerID, 0, scanline.dataList, scanline.filterToken[i].previousReason);
			}
		}
	}
	/// <summary>
	/// One span of a row: handlerID is its absolute start x, wrapperHandle its pixel count, and
	/// previousReason its start index relative to the scanline origin.
	/// </summary>
	internal class XmlFileEditor
	{
		internal int handlerID;

		internal int wrapperHandle;

		internal int previousReason;
	}
	/// <summary>
	/// Coverage for a single row. Spans are stored from index 1, so GenerateDevice gives both the
	/// span count and the last index.
	/// </summary>
	internal class BookmarkScope
	{
		private int originX;

		private int capacity;

		/// <summary>
		/// Sentinel 2147483632 forces the next pixel to open a new span and stays below
		/// int.MaxValue when 1 is added.
		/// </summary>
		private int lastX;

		private int currentY;

		private int spanCount;

		private int bufferOffset;

		private IMaskRenderingSurface maskSurface;

		/// <summary>
		/// When set, every alpha written becomes 255.
		/// </summary>
		internal bool sessionDisposed;

		internal MethodList keywordsSet;

		internal byte[] dataList;

		internal XmlFileEditor[] filterToken;

		internal int childReason;

		internal BookmarkScope()
		{
			originX = 0;
			capacity = 0;
			lastX = 2147483632;
			dataList = null;
			filterToken = null;
			spanCount = 0;
			bufferOffset = 0;
		}

		/// <summary>
		/// Prepares rows spanning minX..maxX with width + 2 slots, so 0..99 gives 102. Span records
		/// grow but never shrink, and old ones are kept. The byte buffer exists only without a
		/// mask, because otherwise coverage goes into the mask.
		/// </summary>
		internal void SortCommand(int minX, int maxX, IMaskRenderingSurface mask)
		{
			maskSurface = mask;
			bufferOffset = 0;
			int size = maxX - minX + 2;
			if (size > capacity)
			{
				dataList = ((mask == null) ? new byte[size] : null);
				XmlFileEditor[] spans = new XmlFileEditor[size];
				if (filterToken == null)
				{
					filterToken = spans;
				}
				else
				{
					System.Array.Copy(filterToken, spans, filterToken.Length);
					filterToken = spans;
				}
				for (int i = capacity; i < size; i++)
				{
					filterToken[i] = new XmlFileEditor();
				}
				capacity = size;
			}
			else if (mask == null && (dataList == null || dataList.Length < size))
			{
				dataList = new byte[size];
			}
			lastX = 2147483632;
			originX = minX;
			spanCount = 0;
		}

		/// <summary>
		/// Writes one pixel's alpha. The current span grows when the pixel directly follows lastX;
		/// otherwise the next span slot opens. Pixels therefore only merge when they arrive in
		/// increasing x.
		/// </summary>
		internal void SelectCondition(int x, int alpha)
		{
			if (sessionDisposed)
			{
				alpha = 255;
			}
			x -= originX;
			if (maskSurface != null)
			{
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				byte[] maskLine = maskSurface.GetMaskLine(x, currentY);
				maskLine[indexForPixel] = (byte)alpha;
			}
			else
			{
				dataList[bufferOffset + x] = (byte)alpha;
			}
			if (x == lastX + 1)
			{
				filterToken[spanCount].wrapperHandle++;
			}
			else
			{
				spanCount++;
				filterToken[spanCount].handlerID = x + originX;
				filterToken[spanCount].wrapperHandle = 1;
				filterToken[spanCount].previousReason = x;
			}
			lastX = x;
		}

		/// <summary>
		/// Writes a run of length pixels with one alpha. A span ending at 9, followed by a run at
		/// 10 of length 5, grows by 5 and sets lastX to 14.
		/// </summary>
		internal void RegisterComponent(int x, int length, int alpha)
		{
			if (sessionDisposed)
			{
				alpha = 255;
			}
			x -= originX;
			if (maskSurface != null)
			{
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				byte[] maskLine = maskSurface.GetMaskLine(x, currentY);
				ConnectionInfo.ExtractActivator(maskLine, indexForPixel, (byte)alpha, length);
			}
			else
			{
				ConnectionInfo.ExtractActivator(dataList, bufferOffset + x, (byte)alpha, length);
			}
			if (x == lastX + 1)
			{
				filterToken[spanCount].wrapperHandle += length;
			}
			else
			{
				spanCount++;
				filterToken[spanCount].handlerID = x + originX;
				filterToken[spanCount].wrapperHandle = length;
				filterToken[spanCount].previousReason = x;
			}
			lastX = x + length - 1;
		}

		/// <summary>
		/// Sets the row. When keywordsSet holds a clip mask, each span's coverage a is multiplied
		/// by the clip value c as (255 + a·c) &gt;&gt; 8: 255 with 255 stays 255, 128 with 255
		/// stays 128, and c = 0 gives 0.
		/// </summary>
		internal void ToggleDisk(int y)
		{
			currentY = y;
			if (keywordsSet == null)
			{
				return;
			}
			int clipIndex;
			byte[] clipLine;
			// With a mask surface the product is written into the mask lines; otherwise it goes
			// into dataList.
			if (maskSurface != null)
			{
				for (int i = 1; i <= GenerateDevice(); i++)
				{
					int maskIndex = maskSurface.GetIndexForPixel(filterToken[i].handlerID, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
					byte[] maskLine = maskSurface.GetMaskLine(filterToken[i].handlerID, y);
					clipIndex = keywordsSet.RemoveVector(filterToken[i].handlerID, y);
					clipLine = keywordsSet.ViewServer(y);
					for (int j = 0; j < filterToken[i].wrapperHandle; j++)
					{
						maskLine[maskIndex + j] = (byte)((255 + maskLine[maskIndex + j] * clipLine[clipIndex + j]) >> 8);
					}
				}
				return;
			}
			for (int k = 1; k <= GenerateDevice(); k++)
			{
				clipIndex = keywordsSet.RemoveVector(filterToken[k].handlerID, y);
				clipLine = keywordsSet.ViewServer(y);
				for (int l = 0; l < filterToken[k].wrapperHandle; l++)
				{
					dataList[bufferOffset + filterToken[k].previousReason + l] = (byte)((255 + dataList[bufferOffset + filterToken[k].previousReason + l] * clipLine[clipIndex + l]) >> 8);
				}
			}
		}

		/// <summary>
		/// Clears the spans and selects row y before FindSolution adds that row's coverage.
		/// </summary>
		internal void BatchBuildPane(int y)
		{
			lastX = 2147483632;
			spanCount = 0;
			currentY = y;
		}

		internal int RemoveDrive
		{
			get
			{
				return currentY;
			}
		}

		internal int GenerateDevice()
		{
			return spanCount;
		}
	}
	/// <summary>
	/// Writes spans into a PdfIntRenderingSurface through idPosition. Bitmap indices are row-major
	/// from the bounds, (y − Y1)·Width + (x − X1); with bounds at (10,20) and width 100, pixel
	/// (15,22) is index 205.
	/// </summary>
	internal class ConditionContext : MethodTable
	{
		private PdfIntRenderingSurface surface;

		internal ConditionContext(PdfIntRenderingSurface targetSurface)
		{
			surface = targetSurface;
		}

		/// <summary>
		/// Each span is written with scanline.childReason as its value and coverage read from
		/// dataList at the span's offset.
		/// </summary>
		internal override void ViewServer(BookmarkScope scanline)
		{
			int y = scanline.RemoveDrive;
			int spanCount = scanline.GenerateDevice();
			for (int i = 1; i <= spanCount; i++)
			{
				XmlFileEditor span = scanline.filterToken[i];
				idPosition.ExtractActivator(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.handlerID - surface.Bounds.X1), span.wrapperHandle, scanline.childReason, scanline.dataList, span.previousReason);
			}
		}

		internal override void SearchImage(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			idPosition.ExtractActivator(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colors, colorOffset, coverage, coverageOffset);
		}

		/// <summary>
		/// Copies a height×width block from an int surface, row by row. With no mask, one row of
		/// 255 bytes is reused for every row through stride 0 and offset 0. With a mask, its Gray8
		/// bytes are read at j·source.Width + sourceX.
		/// </summary>
		internal override void OpenImage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] bitmap = ((PdfIntRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBytes;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBytes = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskBytes[i] = byte.MaxValue;
				}
			}
			else
			{
				maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				idPosition.ExtractActivator(surface.Bitmap, (j + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, bitmap, (j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), maskBytes, j * maskStride + maskX);
			}
		}
	}
	/// <summary>
	/// Clip mask used by BookmarkScope.ToggleDisk. pathCount is the mask surface, and the stored
	/// offsets and stride are passed to it when locating a pixel.
	/// </summary>
	internal class MethodList
	{
		private int offsetX;

		private int offsetY;

		private int maskStride;

		private int maskHeight;

		internal IMaskRenderingSurface pathCount;

		internal MethodList()
		{
			offsetX = 0;
			offsetY = 0;
			maskStride = 0;
			maskHeight = 0;
			pathCount = null;
		}

		internal MethodList(IMaskRenderingSurface mask, int x, int y, int stride, int height)
		{
			SearchImage(mask, x, y, stride, height);
		}

		internal int RemoveVector(int x, int y)
		{
			return pathCount.GetIndexForPixel(x, y, offsetX, offsetY, maskStride);
		}

		/// <summary>
		/// Returns the mask line for row y, passing offsetY as the second argument.
		/// </summary>
		internal byte[] ViewServer(int y)
		{
			return pathCount.GetMaskLine(y, offsetY);
		}

		internal void SearchImage(IMaskRenderingSurface mask, int x, int y, int stride, int height)
		{
			pathCount = mask;
			offsetX = x;
			offsetY = y;
			maskStride = stride;
			maskHeight = height;
		}
	}
}
