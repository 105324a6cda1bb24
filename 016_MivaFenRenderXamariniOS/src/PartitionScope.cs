/*
 * Converts double path coordinates to 24.8 fixed point (x * 256), optionally clips them against a
 * box, and feeds moveTo and lineTo into the shared MenuSite cell store. After a path is added,
 * CopyForm closes and sorts the cells. OpenAssistant is then called repeatedly, each call filling
 * a scanline for the next row with spans, using alpha derived from cover and area. HideDatabase
 * strokes or dashes a path before sending it along the same route. Previous point, outcode and
 * path status persist between calls, so commands must arrive in path order.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class PartitionScope
	{
		private enum SubpixelScale
		{
			Scale = 256,
			Mask = 255,
			DoubleScale = 512,
			DoubleMask = 511
		}
		private enum PathStatus
		{
			Initial,
			Open,
			Closed
		}
		private AddinResolver strokeVertices;
		private TreeNodeDesigner strokeOutput;
		private SolutionLayout stroker;
		private QueueStream strokeConverter;
		private const int StatusInitial = 0;
		private const int StatusOpen = 1;
		private const int StatusClosed = 2;
		private PdfFillMode fillMode;
		private int startX;
		private int startY;
		private int moveToX;
		private int moveToY;
		private int previousX;
		private int previousY;
		private int previousFlags;
		private PartitionScope.PathStatus status;
		private BoundingBox clipBox;
		private bool clipping;
		private int currentScanY;
		internal MenuSite lastWrapper;
		internal PdfFillMode RegisterActivity
		{
			get
			{
				return this.fillMode;
			}
			set
			{
				this.fillMode = value;
			}
		}
		internal PartitionScope(MenuSite cells)
		{
			this.fillMode = PdfFillMode.Winding;
			this.startX = 0;
			this.startY = 0;
			this.status = PartitionScope.PathStatus.Initial;
			this.clipping = false;
			this.clipBox = new BoundingBox();
			this.lastWrapper = cells;
			this.strokeVertices = new AddinResolver();
			this.strokeOutput = new TreeNodeDesigner();
			this.stroker = new SolutionLayout(this.strokeVertices, this.strokeOutput);
			this.strokeConverter = new QueueStream();
		}
		/// <summary>
		/// Resets cells and path state; clipBox keeps its value, but clipping stays off until
		/// SplitQueue runs again.
		/// </summary>
		internal void DisconnectClient()
		{
			this.lastWrapper.CloseMenuItem();
			this.fillMode = PdfFillMode.Winding;
			this.startX = 0;
			this.startY = 0;
			this.status = PartitionScope.PathStatus.Initial;
			this.clipping = false;
			this.status = PartitionScope.PathStatus.Initial;
			this.strokeVertices.LoadConfig();
			this.strokeOutput.LoadConfig();
		}
		internal void SplitQueue(double x1, double y1, double x2, double y2)
		{
			this.clipBox.X1 = (int)(x1 * 256.0);
			this.clipBox.Y1 = (int)(y1 * 256.0);
			this.clipBox.X2 = (int)(x2 * 256.0);
			this.clipBox.Y2 = (int)(y2 * 256.0);
			this.clipping = true;
		}
		internal void SelectDevice(double x, double y, int command)
		{
			// The first test closes the current subpath, the second starts one at the point and
			// the third draws a line to it; any other command is ignored.
			if (NodeSet.SplitQueue(command))
			{
				this.ListEditor();
				return;
			}
			if (NodeSet.DeployToolbar(command))
			{
				this.SortPane((int)(x * 256.0), (int)(y * 256.0));
				return;
			}
			if (NodeSet.FormatPackage(command))
			{
				this.ChangeView((int)(x * 256.0), (int)(y * 256.0));
			}
		}
		internal void SortPane(int x, int y)
		{
			if (this.clipping)
			{
				// Once cells are sorted, a new moveTo restarts the rasterizer, and fill mode and
				// clipping are restored because the reset clears them.
				if (this.lastWrapper.JoinToolbar)
				{
					PdfFillMode mode = this.fillMode;
					this.DisconnectClient();
					this.fillMode = mode;
					this.clipping = true;
				}
				if (this.status == PartitionScope.PathStatus.Open)
				{
					this.ListEditor();
				}
				this.previousX = (this.moveToX = x);
				this.previousY = (this.moveToY = y);
				this.status = PartitionScope.PathStatus.Initial;
				// A start point inside the box opens the subpath at once; from outside, opening
				// waits until UncheckMethod finds a segment that enters the box.
				this.previousFlags = this.ReplaceProject(x, y, this.clipBox);
				if (this.previousFlags == 0)
				{
					this.StartPath(x, y);
					return;
				}
			}
			else
			{
				this.StartPath(x, y);
			}
		}
		internal void ChangeView(int x, int y)
		{
			if (this.clipping)
			{
				this.UncheckMethod(x, y);
				return;
			}
			this.ContinuePath(x, y);
		}
		internal void ListEditor()
		{
			if (this.status != PartitionScope.PathStatus.Open)
			{
				return;
			}
			if (this.clipping)
			{
				// The closing edge back to the unclipped moveTo point goes through the clipper
				// first; ViewSelection then closes to the first point actually sent to the cells.
				this.UncheckMethod(this.moveToX, this.moveToY);
			}
			this.ViewSelection();
		}
		internal int EnableDatabase(int area, bool aliased)
		{
			// The argument is (cover << 9) - area, so area >> 9 is back in cover units, where a
			// full cell row is 256. Even-odd folds with period 512, so 300 becomes 212, and 256 is
			// clamped to 255.
			int alpha = area >> 9;
			if (alpha < 0)
			{
				alpha = -alpha;
			}
			if (this.fillMode == PdfFillMode.Alternate)
			{
				alpha &= 511;
				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}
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
		internal bool CopyForm()
		{
			// Closes any open subpath, sorts the cells and sets the sweep to the top cell row;
			// false means there is nothing to draw.
			this.ListEditor();
			this.lastWrapper.SplitQueue();
			if (this.lastWrapper.BatchBuildVector == null)
			{
				return false;
			}
			this.currentScanY = this.lastWrapper.childPath;
			return true;
		}
		internal bool OpenAssistant(MenuService scanline, bool aliased, double coverScale)
		{
			bool more = true;
			while (more)
			{
				if (this.currentScanY > this.lastWrapper.userDataCount)
				{
					more = false;
				}
				else
				{
					scanline.DeployToolbar(this.currentScanY);
					BookmarkResolver cell = this.lastWrapper.SelectDevice((uint)this.currentScanY);
					int cover = 0;
					int scaledCover = 0;
					// Cells at the same x are merged, and cover accumulates from left to right.
					// The pixel at a cell uses cover minus its area, and the run up to the next
					// cell uses the full cover.
					while (cell != null)
					{
						int x = cell.wrapperHeader;
						int area = cell.rootQuery;
						cover += cell.urlCount;
						while ((cell = cell.address) != null && cell.wrapperHeader == x)
						{
							area += cell.rootQuery;
							cover += cell.urlCount;
						}
						if (area != 0)
						{
							scaledCover = (int)((double)cover * coverScale);
							int alpha = this.EnableDatabase((scaledCover << 9) - area, aliased);
							if (alpha != 0)
							{
								scanline.FormatPackage(x, alpha);
							}
							x++;
						}
						if (cell != null && cell.wrapperHeader > x)
						{
							scaledCover = (int)((double)cover * coverScale);
							int alpha = this.EnableDatabase(scaledCover << 9, aliased);
							if (alpha != 0)
							{
								scanline.BatchBuildVector(x, cell.wrapperHeader - x, alpha);
							}
						}
					}
					// Rows that produce no spans are skipped, and the loop stops at the first row
					// with spans.
					if (scanline.PublishTemplate() != 0)
					{
						break;
					}
					this.currentScanY++;
				}
			}
			// more is still true only after a break, so ClearClient receives the row just filled
			// and the next call starts one row lower; false means all rows are done.
			if (more)
			{
				scanline.ClearClient(this.currentScanY);
				this.currentScanY++;
			}
			return more;
		}
		internal void ReplaceVector(DockingPaneService path, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.SplitControl(pathId);
			int command;
			while (!NodeSet.ClearClient(command = path.JoinToolbar(ref x, ref y)))
			{
				this.SelectDevice(x, y, command);
			}
		}
		internal void AddMenuItem(QueueStream source, PdfMatrix transform)
		{
			double x = 0.0;
			double y = 0.0;
			source.SplitControl(0);
			int command;
			while (!NodeSet.ClearClient(command = source.JoinToolbar(ref x, ref y)))
			{
				transform.TransformPoint(ref x, ref y);
				this.SelectDevice(x, y, command);
			}
		}
		private void StartPath(int x, int y)
		{
			// Starting a subpath closes any open one first, so every subpath reaches the cells as
			// a closed outline.
			if (this.status == PartitionScope.PathStatus.Open)
			{
				this.ViewSelection();
			}
			this.lastWrapper.RegisterActivity(x, y);
			this.startX = x;
			this.startY = y;
			this.status = PartitionScope.PathStatus.Open;
		}
		private void ContinuePath(int x, int y)
		{
			if (this.status != PartitionScope.PathStatus.Initial)
			{
				this.lastWrapper.DisconnectClient(x, y);
				this.status = PartitionScope.PathStatus.Open;
			}
		}
		internal void ViewSelection()
		{
			if (this.status == PartitionScope.PathStatus.Open)
			{
				this.lastWrapper.DisconnectClient(this.startX, this.startY);
				this.status = PartitionScope.PathStatus.Closed;
			}
		}
		internal void UncheckMethod(int x, int y)
		{
			// Equal outcodes mean both ends share one outside region, so the segment is dropped,
			// or both are inside and it is drawn directly. Otherwise the clipper returns up to
			// three points to emit.
			int flags = this.ReplaceProject(x, y, this.clipBox);
			if (this.previousFlags == flags)
			{
				if (flags == 0)
				{
					if (this.status == PartitionScope.PathStatus.Initial)
					{
						this.StartPath(x, y);
					}
					else
					{
						this.ContinuePath(x, y);
					}
				}
			}
			else
			{
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = this.ReduceDevice(this.previousX, this.previousY, x, y, this.clipBox, xs, ys);
				int index = 0;
				while (count-- > 0)
				{
					if (this.status == PartitionScope.PathStatus.Initial)
					{
						this.StartPath(xs[index], ys[index]);
					}
					else
					{
						this.ContinuePath(xs[index], ys[index]);
					}
					index++;
				}
			}
			this.previousFlags = flags;
			this.previousX = x;
			this.previousY = y;
		}
		internal int ReplaceProject(int x, int y, BoundingBox box)
		{
			// Outcode bits are 1 right, 2 above, 4 left and 8 below, so a point left of and below
			// the box gives 12.
			int left = (x < box.X1) ? 1 : 0;
			int below = (y < box.Y1) ? 1 : 0;
			int right = (x > box.X2) ? 1 : 0;
			int above = (y > box.Y2) ? 1 : 0;
			return right | above << 1 | left << 2 | below << 3;
		}
		internal int ReduceDevice(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			// Parametric clipping: t runs from 0 at (x1, y1) to 1 at (x2, y2), and tInX, tInY,
			// tOutX and tOutY are where the line meets the entry and exit sides.
			int index = 0;
			double dx = (double)(x2 - x1);
			double dy = (double)(y2 - y1);
			int count = 0;
			// A zero dx or dy becomes ±1e-30, so the divisions give huge t values instead of
			// dividing by zero; the sign depends on which side of the box's low edge the start
			// lies.
			if (dx == 0.0)
			{
				dx = ((x1 > box.X1) ? -1E-30f : 1E-30f);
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
			double tInX = (xIn - x1) / dx;
			if (dy == 0.0)
			{
				dy = ((y1 > box.Y1) ? -1E-30f : 1E-30f);
			}
			double yIn;
			double yOut;
			if (dy > 0.0)
			{
				yIn = (double)box.Y1;
				yOut = (double)box.Y2;
			}
			else
			{
				yIn = (double)box.Y2;
				yOut = (double)box.Y1;
			}
			double tInY = (yIn - (double)y1) / dy;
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
			// When the nearer entry crossing lies within the segment, the box corner (xIn, yIn) is
			// added so the clipped outline runs along the box border.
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
					double tOutX = (xOut - x1) / dx;
					double tOutY = (yOut - (double)y1) / dy;
					double tOut1 = (tOutX < tOutY) ? tOutX : tOutY;
					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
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
		internal double HideDatabase(DockingPaneService path, StrokeContext stroke, PdfMatrix transform, double dashScale = 1.0, bool reserved = false, bool narrowLines = false)
		{
			double scale = MenuItemLoader.CheckClient(transform);
			double lineWidth = stroke.LineWidth;
			// Widths under 0.3 device units become one device unit; at scale 2, a width of 0.1
			// gives 0.2, so lineWidth becomes 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1.0 / scale;
			}
			if (lineWidth >= 1.0 & narrowLines)
			{
				lineWidth *= 0.7;
			}
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				this.stroker.SortView();
				this.stroker.DeployRegistry = stroke.LineJoin;
				this.stroker.ToggleAssistant = stroke.LineCap;
				this.stroker.ReduceDevice = (float)stroke.MiterLimit;
				this.stroker.ReplaceProject = (float)lineWidth;
				this.strokeConverter.FormatPackage(path, this.stroker);
				this.AddMenuItem(this.strokeConverter, transform);
			}
			else
			{
				BitmapStream dasher = new BitmapStream();
				double[] dashPattern = stroke.DashPattern;
				// Odd-length patterns are repeated into dash and gap pairs, so [3] becomes [3, 3]
				// and [1, 2, 3] becomes [1, 2, 3, 1, 2, 3].
				if (dashPattern.Length % 2 == 1)
				{
					double[] doubled = new double[dashPattern.Length * 2];
					Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
					Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
					dashPattern = doubled;
				}
				for (int index = 0; index < dashPattern.Length; index += 2)
				{
					double dash = dashPattern[index];
					// Zero or tiny dashes become 0.1 and negative gaps become 0 before both are
					// multiplied by dashScale.
					if (dash <= 1E-06f)
					{
						dash = 0.10000000149011612;
					}
					double gap = dashPattern[index + 1];
					if (gap < 0.0)
					{
						gap = 0.0;
					}
					dasher.SaveSelection(dash * dashScale, gap * dashScale);
				}
				dasher.CleanActivity(stroke.DashPhase * dashScale);
				this.stroker.SortView();
				this.stroker.DeployRegistry = stroke.LineJoin;
				this.stroker.ToggleAssistant = stroke.LineCap;
				this.stroker.ReduceDevice = (float)stroke.MiterLimit;
				this.stroker.ReplaceProject = (float)lineWidth;
				QueueStream dashedPath = new QueueStream();
				dashedPath.FormatPackage(path, dasher);
				this.strokeConverter.FormatPackage(dashedPath, this.stroker);
				this.AddMenuItem(this.strokeConverter, transform);
			}
			// 2.5 is returned only for strokes thinner than 0.1 that were not widened, and only
			// without narrowLines. Width 0.05 at scale 10 is 0.5 device units and gives 2.5; at
			// scale 2 it is widened to 1/scale and gives 1.0.
			if (stroke.LineWidth < 0.1 && lineWidth * scale < 0.75 && !narrowLines)
			{
				return 2.5;
			}
			return 1.0;
		}
	}
}
