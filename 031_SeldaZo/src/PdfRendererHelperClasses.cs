/*
 * Rasterizer helpers for drawing into a byte surface that stores two bytes per pixel, a gray value
 * and an alpha value. ViewCollection collects path vertices, optionally mapped through a
 * PdfMatrix, and flattens curves through VectorEventArgs. DeploymentInvoker walks line segments in
 * fixed point with 8 fraction bits, builds a chain of cells that hold cover and area, and then
 * buckets and sorts those cells into rows. ContextSet writes spans, color rows and
 * surface-to-surface copies into the gray-alpha bitmap. LineConverter samples a palette image
 * bilinearly, with TemplateManager mapping each span's ends through a matrix and stepping between
 * them. For DeploymentInvoker, FormatDisk must come before CleanSymbol, and FreeContext must run
 * before rows are read through DeleteForm.
 */
using System.Windows;
using System.Windows.Documents;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.RenderingSurfaces.Wpf;
using MivaFen.Rendering.Sampling;
using MivaFen.Rendering.Scanning;

namespace SeldaZo
{
	/// <summary>
	/// A mutable pair of doubles: ResolvePane holds x and ListStub holds y.
	/// </summary>
	internal class TextFileList
	{
		private double x;
		private double y;

		internal TextFileList()
		{
		}

		internal TextFileList(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double ResolvePane
		{
			get { return x; }
			set { x = value; }
		}

		internal double ListStub
		{
			get { return y; }
			set { y = value; }
		}
	}

	/// <summary>
	/// Writes into a PdfByteRenderingSurface whose pixels are gray and alpha byte pairs, converting
	/// 32-bit ARGB colors on the way.
	/// </summary>
	internal class ContextSet : DialogQueue
	{
		private PdfByteRenderingSurface surface;
		private byte[] lineBuffer;

		/// <summary>
		/// The line buffer holds two bytes per pixel, so its 32768 bytes fit at most 16384 pixels.
		/// Any count passed to ListImage must stay within that.
		/// </summary>
		private const int MaxLinePixels = (1 << 14);

		internal ContextSet(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.lineBuffer = new byte[MaxLinePixels << 1];
		}

		/// <summary>
		/// Packs alpha into the high byte and the plain average of red, green and blue into the low
		/// byte. For example, 0xFF336699 gives (51 + 102 + 153) / 3 = 102, which returns 0xFF66.
		/// </summary>
		internal override int HideResource(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)(color & 0xff);

			byte gray = (byte)((red + green + blue) / 3);

			return (alpha << 8) | gray;
		}

		/// <summary>
		/// Cells are read from index 1 through PrintActivity's count. Each write starts at the
		/// cell's column, taken relative to the surface bounds on the span's row, and passes the
		/// span's own two arguments with the cell's length and value.
		/// </summary>
		internal override void ReduceMemory(ToolbarSite span)
		{
			int y = span.ShowDockingPane;
			for (int count = span.PrintActivity(), index = 1; index <= count; index++)
			{
				SymbolTable cell = span.wrapperList[index];
				this.rootFilter.DetachAction(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.wrapperPosition + (cell.colorAvailable - this.surface.Bounds.X1), cell.outputCount, span.parentName, span.urlInitialized, cell.session);
			}
		}

		/// <summary>
		/// Converts the colors into gray and alpha pairs in the shared line buffer, then hands that
		/// buffer to a single write at the row offset of (x, y).
		/// </summary>
		internal override void ListImage(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte alpha = (byte)((colors[colorOffset + index] >> 24) & 0xff);
				byte red = (byte)((colors[colorOffset + index] >> 16) & 0xff);
				byte green = (byte)((colors[colorOffset + index] >> 8) & 0xff);
				byte blue = (byte)(colors[colorOffset + index] & 0xff);

				this.lineBuffer[index << 1] = (byte)((red + green + blue) / 3);
				this.lineBuffer[(index << 1) + 1] = alpha;
			}

			// The line buffer is filled from index 0, so it is read starting at index 0.
			this.rootFilter.DetachAction(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.wrapperPosition + ((x - this.surface.Bounds.X1)), count, this.lineBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// Copies a rectangle row by row from another byte surface, blending through a Gray8 mask
		/// when one is given.
		/// </summary>
		internal override void ListDrive(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.wrapperPosition;

			byte[] maskBitmap;

			// With no mask, one row of 255 values is built and the stride is set to 0. Every row
			// then reads that same opaque row from offset 0. The row is source.wrapperPosition
			// long, so width must not exceed it.
			if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskStride = 0;

				maskBitmap = new byte[source.wrapperPosition];
				for (int i = 0; i < source.wrapperPosition; i++)
				{
					maskBitmap[i] = (byte)255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			// The target offset is relative to this surface's bounds. The source offset is
			// relative to the source's Y bounds and is shifted left by one to reach two bytes per
			// pixel.
			for (int i = 0; i < height; i++)
			{
				this.rootFilter.DetachAction(this.surface.Bitmap, ((i + targetY - this.surface.Bounds.Y1) * this.surface.wrapperPosition) + (targetX - this.surface.Bounds.X1), width, sourceBitmap, ((((i + sourceY - source.Bounds.Y1) * source.wrapperPosition) + sourceX) << 1), maskBitmap, i * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// Cell record: colorAvailable and outputCount are cell coordinates, session is cover and
	/// generatorHandle is area. wrapperPosition links cells in insertion order, and fontToken links
	/// cells within a sorted row.
	/// </summary>
	internal class ClientLayout
	{
		internal int colorAvailable;
		internal int outputCount;

		internal int session;
		internal int generatorHandle;

		internal ClientLayout fontToken;
		internal ClientLayout rootFilter;
		internal ClientLayout wrapperPosition;

		internal ClientLayout(int x, int y, int cover, int area)
		{
			this.colorAvailable = x;
			this.outputCount = y;
			this.generatorHandle = area;
			this.session = cover;
		}

		/// <summary>
		/// Resets position, cover and area together so the record can be reused.
		/// </summary>
		internal void ListImage(int x, int y, int cover, int area)
		{
			this.colorAvailable = x;
			this.outputCount = y;
			this.generatorHandle = area;
			this.session = cover;
		}

		internal void ListDrive(int x, int y)
		{
			this.colorAvailable = x;
			this.outputCount = y;
		}

		/// <summary>
		/// Overwrites cover and area, unlike InsertMenu, which adds to them.
		/// </summary>
		internal void HideResource(int cover, int area)
		{
			generatorHandle = area;
			session = cover;
		}

		/// <summary>
		/// Accumulates a segment's contribution. Many pieces of one or more segments can land in
		/// the same cell.
		/// </summary>
		internal void InsertMenu(int cover, int area)
		{
			generatorHandle += area;
			session += cover;
		}
	}

	/// <summary>
	/// Turns line segments given in 24.8 fixed point into cells. Each cell holds the signed height
	/// the edge covers (cover) and an area term weighted by its horizontal position, with 256
	/// subpixels per cell side.
	/// </summary>
	internal class DeploymentInvoker
	{
		private const int CellShift = 8;
		private const int CellMask = 255;
		private const int CellScale = 256;
		/// <summary>
		/// Coordinate pair for the placeholder head and the initial current cell, kept apart from
		/// real cells.
		/// </summary>
		private const int EmptyCoordinate = 32767;

		private ClientLayout currentCell;
		private NetworkInvoker cellFactory;

		private int lastX;
		private int lastY;

		/// <summary>
		/// Running cell bounds: fontToken is min x, wrapperPosition is max x, rootFilter is min y
		/// and handlerDisposed is max y. PublishStub resets them to the opposite extremes.
		/// </summary>
		internal int fontToken;
		internal int rootFilter;
		internal int wrapperPosition;
		internal int handlerDisposed;

		/// <summary>
		/// Set by FreeContext once rows are built. Any new CleanSymbol clears it, and FormatDisk
		/// then starts over.
		/// </summary>
		private bool sorted;

		private ClientLayout lastCell;
		private ClientLayout headCell;

		/// <summary>
		/// Row heads indexed by cell y minus rootFilter. The array only grows, and PublishStub
		/// clears it.
		/// </summary>
		private ClientLayout[] rows;

		internal DeploymentInvoker(NetworkInvoker cellFactory)
		{
			headCell = new ClientLayout(EmptyCoordinate, EmptyCoordinate, 0, 0);
			this.cellFactory = cellFactory;
			rows = new ClientLayout[0];

			PublishStub();
		}

		internal bool CloneDialog
		{
			get { return sorted; }
		}

		/// <summary>
		/// True once SetCell has recorded any cell, because min x then drops below int.MaxValue.
		/// </summary>
		internal bool CheckView
		{
			get { return fontToken != int.MaxValue; }
		}

		/// <summary>
		/// First cell in the insertion-order chain, or null when nothing was added.
		/// </summary>
		internal ClientLayout UncheckDomain
		{
			get { return headCell.wrapperPosition; }
		}

		/// <summary>
		/// Nothing happens when the position is unchanged, so pieces of the same cell keep adding
		/// into one record. On a change, the old cell is committed and the bounds widen to include
		/// the new one.
		/// </summary>
		private void SetCell(int x, int y)
		{
			if (this.currentCell.colorAvailable != x || this.currentCell.outputCount != y)
			{
				AddCurrentCell();

				this.currentCell = this.cellFactory.ResolvePane(x, y, 0, 0);

				if (x < fontToken)
				{
					fontToken = x;
				}

				if (x > wrapperPosition)
				{
					wrapperPosition = x;
				}

				if (y < rootFilter)
				{
					rootFilter = y;
				}

				if (y > handlerDisposed)
				{
					handlerDisposed = y;
				}
			}
		}

		/// <summary>
		/// Cells whose cover and area are both zero are dropped. Only cells that carry coverage
		/// enter the chain.
		/// </summary>
		private void AddCurrentCell()
		{
			if (!(currentCell.generatorHandle == 0 && currentCell.session == 0))
			{
				lastCell.wrapperPosition = currentCell;
				lastCell = currentCell;
			}
		}

		/// <summary>
		/// Handles a piece of the edge that stays inside one cell row, spreading the vertical
		/// change fractionY1 to fractionY2 across the cell columns from x1 to x2.
		/// </summary>
		private void RenderScanline(int cellY, int x1, int fractionY1, int x2, int fractionY2)
		{
			int cellX1 = x1 >> CellShift;
			int cellX2 = x2 >> CellShift;

			int fractionX1 = x1 & CellMask;
			int fractionX2 = x2 & CellMask;

			// A horizontal piece adds no cover. It only moves the current cell to the end column.
			if (fractionY1 == fractionY2)
			{
				SetCell(cellX2, cellY);
				return;
			}

			int delta;

			// Inside one cell, the area is cover times the sum of the entry and exit x fractions,
			// which is twice the mean x.
			if (cellX1 == cellX2)
			{
				delta = fractionY2 - fractionY1;

				this.currentCell.InsertMenu(delta, (fractionX1 + fractionX2) * delta);
				return;
			}

			// Cover gained up to the first column boundary is proportional to the x distance to
			// that boundary. Moving left, the boundary is the cell's left edge, so first becomes 0
			// and the step is -1.
			int product = ((CellScale - fractionX1) * (fractionY2 - fractionY1));

			int first = CellScale;
			int increment = 1;

			int dx = x2 - x1;

			if (dx < 0)
			{
				product = (fractionX1 * (fractionY2 - fractionY1));
				first = 0;
				increment = -1;
				dx = -dx;
			}

			// Integer division truncates toward zero, so a negative remainder is moved up by dx
			// and delta is lowered by one. This gives floor division, which keeps the leftover
			// modulo in the range from 0 to dx.
			delta = product / dx;

			int lift;
			int remainder;

			int modulo = product % dx;
			if (modulo < 0)
			{
				delta--;
				modulo += dx;
			}

			this.currentCell.InsertMenu(delta, (fractionX1 + first) * delta);

			cellX1 += increment;
			SetCell(cellX1, cellY);

			fractionY1 += delta;

			if (cellX1 != cellX2)
			{
				// Each full cell width of 256 receives lift cover, and the remainder accumulates
				// in modulo to add one more where needed. For example, x1 = 100, x2 = 612 and
				// fractions 0 to 256 give 78, then 128, then a final 50, which totals 256.
				product = (CellScale * (fractionY2 - fractionY1 + delta));

				lift = product / dx;

				remainder = product % dx;
				if (remainder < 0)
				{
					lift--;
					remainder += dx;
				}

				// Offsetting modulo by -dx lets the loop test modulo >= 0 to decide when to carry
				// the extra unit.
				modulo -= dx;

				while (cellX1 != cellX2)
				{
					delta = lift;

					modulo += remainder;
					if (modulo >= 0)
					{
						modulo -= dx;
						delta++;
					}

					this.currentCell.InsertMenu(delta, CellScale * delta);

					fractionY1 += delta;

					cellX1 += increment;
					SetCell(cellX1, cellY);
				}
			}

			// The last cell takes whatever cover is left, so the pieces always sum exactly to
			// fractionY2 - fractionY1.
			delta = fractionY2 - fractionY1;

			this.currentCell.InsertMenu(delta, (fractionX2 + CellScale - first) * delta);
		}

		/// <summary>
		/// Splits a segment at each cell-row boundary and passes each piece to RenderScanline.
		/// </summary>
		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			// Segments whose dx reaches 2^22 are halved recursively. This keeps 256 * dx below
			// 2^30, so the products below stay within int.
			int dxLimit = 1 << 22;

			int dx = x2 - x1;
			if (dx >= dxLimit || dx <= -dxLimit)
			{
				int centerX = (x1 + x2) >> 1;
				int centerY = (y1 + y2) >> 1;

				RenderLine(x1, y1, centerX, centerY);
				RenderLine(centerX, centerY, x2, y2);
				return;
			}

			int dy = y2 - y1;

			int cellY1 = y1 >> CellShift;
			int cellY2 = y2 >> CellShift;

			int fractionY1 = y1 & CellMask;
			int fractionY2 = y2 & CellMask;

			int increment = 1;

			if (cellY1 == cellY2)
			{
				RenderScanline(cellY1, x1, fractionY1, x2, fractionY2);
				return;
			}

			int first;

			// A vertical edge stays in one column, so each cell's area is just cover times twice
			// the x fraction.
			if (dx == 0)
			{
				int cellX = x1 >> CellShift;
				int twoFractionX = (int)(((uint)(x1 - (cellX << CellShift))) << 1);

				first = CellScale;
				if (dy < 0)
				{
					first = 0;
					increment = -1;
				}

				int coverDelta = first - fractionY1;
				this.currentCell.InsertMenu(coverDelta, twoFractionX * coverDelta);

				cellY1 += increment;
				SetCell(cellX, cellY1);

				// Each full middle row gets a cover of +256 going up or -256 going down, set on
				// the cell SetCell has just switched to.
				coverDelta = first + first - CellScale;
				int area = twoFractionX * coverDelta;

				while (cellY1 != cellY2)
				{
					this.currentCell.HideResource(coverDelta, area);

					cellY1 += increment;

					SetCell(cellX, cellY1);
				}

				coverDelta = fractionY2 - CellScale + first;
				this.currentCell.InsertMenu(coverDelta, twoFractionX * coverDelta);

				return;
			}

			// Finds the x where the segment crosses the first row boundary, using floor division
			// as in RenderScanline. Later rows are then stepped with lift and remainder instead of
			// dividing each time.
			int product = ((CellScale - fractionY1) * dx);

			first = CellScale;
			if (dy < 0)
			{
				product = (fractionY1 * dx);
				first = 0;
				increment = -1;
				dy = -dy;
			}

			int delta = product / dy;

			int modulo = product % dy;

			if (modulo < 0)
			{
				delta--;
				modulo += dy;
			}

			int x = x1 + delta;

			RenderScanline(cellY1, x1, fractionY1, x, first);

			cellY1 += increment;
			SetCell(x >> CellShift, cellY1);

			if (cellY1 != cellY2)
			{
				product = (CellScale * dx);

				int lift = product / dy;

				int remainder = product % dy;
				if (remainder < 0)
				{
					lift--;
					remainder += dy;
				}

				modulo -= dy;
				while (cellY1 != cellY2)
				{
					delta = lift;

					modulo += remainder;
					if (modulo >= 0)
					{
						modulo -= dy;
						delta++;
					}

					int nextX = x + delta;

					// Each middle row is crossed from one full edge to the other, from 256 - first
					// to first.
					RenderScanline(cellY1, x, CellScale - first, nextX, first);

					x = nextX;

					cellY1 += increment;

					SetCell(x >> CellShift, cellY1);
				}
			}

			// The final piece runs from the last boundary crossing to the true endpoint.
			RenderScanline(cellY1, x, CellScale - first, x2, fractionY2);
		}

		/// <summary>
		/// Resets to an empty outline, with no chain, cleared rows, extreme bounds and a
		/// placeholder current cell.
		/// </summary>
		internal void PublishStub()
		{
			headCell.wrapperPosition = null;
			lastCell = headCell;
			System.Array.Clear(rows, 0, rows.Length);

			currentCell = cellFactory.ResolvePane(EmptyCoordinate, EmptyCoordinate, 0, 0);

			lastX = 0;
			lastY = 0;
			fontToken = int.MaxValue;
			rootFilter = int.MaxValue;
			wrapperPosition = int.MinValue;
			handlerDisposed = int.MinValue;
			sorted = false;
		}

		/// <summary>
		/// Move-to in 24.8 fixed point. If the previous outline was already sorted, it is discarded
		/// first.
		/// </summary>
		internal void FormatDisk(int x, int y)
		{
			if (sorted)
			{
				PublishStub();
			}

			SetCell(x >> CellShift, y >> CellShift);
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Line-to from the last point. Adding geometry clears the sorted state.
		/// </summary>
		internal void CleanSymbol(int x, int y)
		{
			RenderLine(lastX, lastY, x, y);
			lastX = x;
			lastY = y;
			sorted = false;
		}

		/// <summary>
		/// Commits the current cell and inserts each chained cell into its row, keeping rows
		/// ordered by x. A second call returns early while sorted is still set.
		/// </summary>
		internal void FreeContext()
		{
			if (sorted)
			{
				return;
			}

			AddCurrentCell();

			if (headCell.wrapperPosition == null)
			{
				return;
			}

			// The row count comes from the y bounds. For example, a min of 3 and a max of 7 gives
			// 5 rows.
			int rowCount = handlerDisposed - rootFilter + 1;
			if (this.rows.Length < rowCount)
			{
				this.rows = new ClientLayout[rowCount];
			}

			ClientLayout next;
			ClientLayout cell = this.headCell.wrapperPosition;
			while (cell != null)
			{
				if (this.rows[cell.outputCount - rootFilter] == null)
				{
					this.rows[cell.outputCount - rootFilter] = cell;
				}
				else
				{
					ClientLayout previous = null;
					next = this.rows[cell.outputCount - rootFilter];
					// Insertion stops at the first cell whose x is not smaller, so a cell with an
					// equal x goes in front of existing ones.
					while (next != null && next.colorAvailable < cell.colorAvailable)
					{
						previous = next;
						next = next.fontToken;
					}

					if (previous == null)
					{
						cell.fontToken = next;
						this.rows[cell.outputCount - rootFilter] = cell;
					}
					else
					{
						previous.fontToken = cell;
						cell.fontToken = next;
					}
				}

				cell = cell.wrapperPosition;
			}

			sorted = true;
		}

		/// <summary>
		/// Returns the head of row y, or null if that row is empty. y must lie between rootFilter
		/// and handlerDisposed.
		/// </summary>
		internal ClientLayout DeleteForm(uint y)
		{
			return rows[(int)((y) - rootFilter)];
		}
	}

	/// <summary>
	/// Binds a mask surface with an origin and width, and forwards pixel-index and line lookups to
	/// it. The parameterless constructor leaves the mask null, so ListImage must run before any
	/// lookup.
	/// </summary>
	internal class GroupHelper
	{
		private int maskX;
		private int maskY;
		private int maskWidth;
		private int maskHeight;

		internal IMaskRenderingSurface fontToken;

		internal GroupHelper()
		{
			maskX = 0;
			maskY = 0;
			maskWidth = 0;
			maskHeight = 0;
			fontToken = null;
		}

		internal GroupHelper(IMaskRenderingSurface mask, int maskX, int maskY, int maskWidth, int maskHeight)
		{
			ListImage(mask, maskX, maskY, maskWidth, maskHeight);
		}

		internal int QuoteServer(int x, int y)
		{
			return fontToken.GetIndexForPixel(x, y, this.maskX, this.maskY, maskWidth);
		}

		internal byte[] ReduceMemory(int line)
		{
			return fontToken.GetMaskLine(line, maskY);
		}

		internal void ListImage(IMaskRenderingSurface mask, int maskX, int maskY, int maskWidth, int maskHeight)
		{
			this.fontToken = mask;

			this.maskX = maskX;
			this.maskY = maskY;
			this.maskWidth = maskWidth;
			this.maskHeight = maskHeight;
		}
	}

	internal class DeviceConverter
	{
		public DeviceConverter()
		{
		}

		internal void NavigateProject()
		{
		}

		internal void DetachAction(double x, double y, int command)
		{
		}

		private void ResetState()
		{
		}

		private void SetState(int state)
		{
		}

		internal int DisconnectServer(ref double x, ref double y)
		{
			return 0;
		}
	}

	/// <summary>
	/// Vertex list for one path. Each StreamSerializer stores a command in colorAvailable, x in
	/// outputCount and y in session. SearchToolbar reads the list back sequentially.
	/// </summary>
	internal class ViewCollection : ContextSite
	{
		private MethodDictionary vertexFactory;

		private double approximationScale;
		internal System.Collections.Generic.List<StreamSerializer> firstOptions;

		private int readIndex;

		internal ViewCollection(double approximationScale, MethodDictionary vertexFactory)
		{
			firstOptions = new System.Collections.Generic.List<StreamSerializer>();
			this.approximationScale = approximationScale;
			this.vertexFactory = vertexFactory;
		}

		private int GetVertex(int index, ref double x, ref double y)
		{
			x = firstOptions[index].outputCount;
			y = firstOptions[index].session;
			return firstOptions[index].colorAvailable;
		}

		private int GetCommand(int index)
		{
			return firstOptions[index].colorAvailable;
		}

		/// <summary>
		/// Keeps only bit 128 of the command.
		/// </summary>
		private int GetCloseFlag(int index)
		{
			return firstOptions[index].colorAvailable & 128;
		}

		internal void FindProcess(double approximationScale)
		{
			firstOptions.Clear();
			this.approximationScale = approximationScale;
		}

		/// <summary>
		/// Returns the next vertex's command and coordinates, or 0 once every vertex has been read.
		/// InsertMenu repositions the reading index.
		/// </summary>
		internal override int SearchToolbar(ref double x, ref double y)
		{
			if (readIndex >= firstOptions.Count)
			{
				return 0;
			}
			return GetVertex(readIndex++, ref x, ref y);
		}

		/// <summary>
		/// Second-to-last vertex, or 0 with x and y unchanged when there are fewer than two.
		/// </summary>
		internal int Disconnect(ref double x, ref double y)
		{
			if (firstOptions.Count > 1)
			{
				return GetVertex(firstOptions.Count - 2, ref x, ref y);
			}
			return 0;
		}

		internal int ShowDockingPane(ref double x, ref double y)
		{
			if (firstOptions.Count > 0)
			{
				return GetVertex(firstOptions.Count - 1, ref x, ref y);
			}
			return 0;
		}

		internal void PrintActivity(double x, double y, int command)
		{
			firstOptions.Add(vertexFactory.ResolvePane(x, y, command));
		}

		/// <summary>
		/// PublishStub records command 1 and FormatDisk records command 2.
		/// </summary>
		internal void PublishStub(double x, double y)
		{
			PrintActivity(x, y, 1);
		}

		internal void FormatDisk(double x, double y)
		{
			PrintActivity(x, y, 2);
		}

		internal override void InsertMenu(int index)
		{
			readIndex = index;
		}

		/// <summary>
		/// Restarts the curve and pulls vertices until DriveSerializer.FindProcess accepts the
		/// returned command. commandFlags carries extra bits from the curve into each stored
		/// command.
		/// </summary>
		private void AddCurve(VectorEventArgs curve, int depth = 0, bool joinToPath = true)
		{
			double x = 0;
			double y = 0;

			int command;
			int commandFlags = 0;

			curve.ListDrive();
			while (!DriveSerializer.FindProcess(command =
					curve.InsertMenu(ref x, ref y, ref commandFlags)))
			{
				// When a path already has vertices, a command accepted by
				// DriveSerializer.Disconnect is stored as command 2, like a FormatDisk vertex,
				// rather than as its own command.
				if (DriveSerializer.Disconnect(command) && joinToPath)
				{
					if (this.firstOptions.Count > 0)
						command = 2 | commandFlags;
				}
				PrintActivity(x, y, command | commandFlags);
			}
		}

		/// <summary>
		/// Appends a vertex with command 79 at (0, 0), but only when the last stored command passes
		/// DriveSerializer.CheckView. An empty list is left as is.
		/// </summary>
		internal void FreeContext()
		{
			if (firstOptions.Count > 0)
			{
				if (DriveSerializer.CheckView(GetCommand(firstOptions.Count - 1)))
				{
					PrintActivity(0, 0, 79);
				}
			}
		}

		/// <summary>
		/// Walks the path items, maps each point through matrix and records it. lastX and lastY
		/// keep the transformed current point, because every curve starts from it.
		/// </summary>
		internal void DeleteForm(GraphicPathItem path, PdfMatrix matrix, bool close, OptionsHelper options)
		{
			double lastX = 0, lastY = 0;

			for (; path != null; path = path.Next)
			{
				switch (path.ItemCommand)
				{
					case PathCommand.Move:
						lastX = (double)path.Points[0];
						lastY = (double)path.Points[1];

						matrix.TransformPoint(ref lastX, ref lastY);

						PublishStub(lastX, lastY);
						break;
					case PathCommand.Line:
						lastX = (double)path.Points[0];
						lastY = (double)path.Points[1];

						matrix.TransformPoint(ref lastX, ref lastY);

						FormatDisk(lastX, lastY);
						break;
					case PathCommand.Curve:
						double x1 = (double)path.Points[0];
						double y1 = (double)path.Points[1];

						double x2 = (double)path.Points[2];
						double y2 = (double)path.Points[3];

						double endX = (double)path.Points[4];
						double endY = (double)path.Points[5];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref endX, ref endY);

						VectorEventArgs curve = new VectorEventArgs(lastX, lastY, x1, y1, x2, y2, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					// Only one control point is given here. The current point serves as the first
					// control point.
					case PathCommand.ToYCurve:
						x2 = (double)path.Points[0];
						y2 = (double)path.Points[1];

						endX = (double)path.Points[2];
						endY = (double)path.Points[3];

						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref endX, ref endY);

						curve = new VectorEventArgs(lastX, lastY, lastX, lastY, x2, y2, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					// The second control point is taken to be the end point.
					case PathCommand.FromYCurve:
						x1 = (double)path.Points[0];
						y1 = (double)path.Points[1];

						endX = (double)path.Points[2];
						endY = (double)path.Points[3];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref endX, ref endY);

						curve = new VectorEventArgs(lastX, lastY, x1, y1, endX, endY, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					case PathCommand.ClosePath:
						FreeContext();
						break;
				}
			}

			// close closes the final figure even without an explicit ClosePath item.
			if (close)
			{
				FreeContext();
			}
		}

		/// <summary>
		/// Same walk as DeleteForm, except the points are stored exactly as given, with no matrix
		/// applied.
		/// </summary>
		internal void ToggleConfig(GraphicPathItem path, bool close, OptionsHelper options)
		{
			double lastX = 0, lastY = 0;

			for (; path != null; path = path.Next)
			{
				switch (path.ItemCommand)
				{
					case PathCommand.Move:
						lastX = (double)path.Points[0];
						lastY = (double)path.Points[1];

						PublishStub(lastX, lastY);
						break;
					case PathCommand.Line:
						lastX = (double)path.Points[0];
						lastY = (double)path.Points[1];

						FormatDisk(lastX, lastY);
						break;
					case PathCommand.Curve:
						double x1 = (double)path.Points[0];
						double y1 = (double)path.Points[1];

						double x2 = (double)path.Points[2];
						double y2 = (double)path.Points[3];

						double endX = (double)path.Points[4];
						double endY = (double)path.Points[5];

						VectorEventArgs curve = new VectorEventArgs(lastX, lastY, x1, y1, x2, y2, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					case PathCommand.ToYCurve:
						x2 = (double)path.Points[0];
						y2 = (double)path.Points[1];

						endX = (double)path.Points[2];
						endY = (double)path.Points[3];

						curve = new VectorEventArgs(lastX, lastY, lastX, lastY, x2, y2, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					case PathCommand.FromYCurve:
						x1 = (double)path.Points[0];
						y1 = (double)path.Points[1];

						endX = (double)path.Points[2];
						endY = (double)path.Points[3];

						curve = new VectorEventArgs(lastX, lastY, x1, y1, endX, endY, endX, endY, approximationScale, options);
						AddCurve(curve);

						lastX = endX;
						lastY = endY;
						break;
					case PathCommand.ClosePath:
						FreeContext();
						break;
				}
			}

			if (close)
			{
				FreeContext();
			}
		}
	}

	/// <summary>
	/// Vertex record holding a command, x, y and a link to another vertex.
	/// </summary>
	internal class StreamSerializer
	{
		internal int colorAvailable;

		internal double outputCount;
		internal double session;
		internal StreamSerializer generatorHandle;

		internal StreamSerializer(double x, double y, int command)
		{
			this.colorAvailable = command;
			this.outputCount = x;
			this.session = y;
		}
	}

	/// <summary>
	/// Palette image whose color indices come from the first strip of the image stream, one value
	/// per pixel in row-major order.
	/// </summary>
	internal class StoreScope : LineConverter
	{
		internal StoreScope(PdfVisualImage image, TemplateManager interpolator, byte opacity) : base(image, interpolator, image.Palette, opacity)
		{
			childLock = 1;
		}

		internal override int ChangeComponent(int x, int y)
		{
			return (int)((namesList.ImageStream as PdfImageStream).Strips[0][y * namesList.Width + x]);
		}
	}

	/// <summary>
	/// Samples a palette image bilinearly, with four palette bytes per index, for every pixel of a
	/// span.
	/// </summary>
	internal class LineConverter : DiskContext
	{
		private byte[] palette;

		internal LineConverter(PdfVisualImage image, TemplateManager interpolator, byte[] palette, byte opacity)
			: base(image, interpolator, opacity)
		{
			childLock = 1;
			this.palette = palette;
		}

		internal virtual int ChangeComponent(int x, int y)
		{
			return (int)0;
		}

		/// <summary>
		/// For each pixel, the position comes from the interpolator in 1/256 pixel units and the
		/// integer and fraction parts are split. The four neighbors are then weighted and packed
		/// into an ARGB int, after which the interpolator steps once.
		/// </summary>
		internal override void UnregisterDeployment(int[] span, int offset, int startX, int startY, int length)
		{
			sessionCount.ReduceMemory(startX + userDataHeader, startY + propStoreLength, length);

			int w = namesList.Width;
			int h = namesList.Height;

			int[] rgba = new int[4];

			do
			{
				int x_origin = 0; int y_origin = 0;

				int ratioX; int ratioY;

				sessionCount.HideResource(ref x_origin, ref y_origin);
				x_origin -= addressInstance; y_origin -= keywordsSet;

				int x = x_origin >> 8; int y = y_origin >> 8;

				// Each channel starts at half of 1 << 16, so the final >> 16 rounds to the nearest
				// value instead of truncating.
				rgba[0] = rgba[1] = rgba[2] = rgba[3] = 1 << 15;

				ratioX = ((x_origin & 0xff));
				ratioY = ((y_origin & 0xff));

				int xx; int yy;

				// Neighbors outside the image are clamped to the edge rows and columns.
				xx = x; if(xx < 0) xx = 0;
				if(xx >= w) xx = w - 1;
				yy = y; if(yy < 0) yy = 0;
				if(yy >= h) yy = h - 1;

				// The row is flipped, with yy counted from the bottom of the image.
				int index = ChangeComponent(xx, namesList.Height - yy - 1);

				// Weights come from the fractions and userDataInitialized. The nearer a neighbor
				// lies to the sample point, the larger its share.
				int weight = (userDataInitialized - ratioX)*(userDataInitialized - ratioY);
				rgba[0] += weight*palette[(index << 2)];
				rgba[1] += weight*palette[(index << 2) + 1];
				rgba[2] += weight*palette[(index << 2) + 2];
				rgba[3] += weight*palette[(index << 2) + 3];

				xx = x + 1; if(xx < 0) xx = 0;
				if(xx >= w) xx = w - 1;
				index = ChangeComponent(xx, namesList.Height - yy - 1);

				weight = ratioX*(userDataInitialized - ratioY);
				rgba[0] += weight*palette[(index << 2)];
				rgba[1] += weight*palette[(index << 2) + 1];
				rgba[2] += weight*palette[(index << 2) + 2];
				rgba[3] += weight*palette[(index << 2) + 3];

				xx = x; if(xx < 0) xx = 0;
				if(xx >= w) xx = w - 1;
				yy = y + 1; if(yy < 0) yy = 0;
				if(yy >= h) yy = h - 1;

				index = ChangeComponent(xx, namesList.Height - yy - 1);

				weight = (userDataInitialized - ratioX)*ratioY;
				rgba[0] += weight*palette[(index << 2)];
				rgba[1] += weight*palette[(index << 2) + 1];
				rgba[2] += weight*palette[(index << 2) + 2];
				rgba[3] += weight*palette[(index << 2) + 3];

				xx = x + 1; if(xx < 0) xx = 0;
				if(xx >= w) xx = w - 1;
				index = ChangeComponent(xx, namesList.Height - yy - 1);

				weight = ratioX*ratioY;
				rgba[0] += weight*palette[(index << 2)];
				rgba[1] += weight*palette[(index << 2) + 1];
				rgba[2] += weight*palette[(index << 2) + 2];
				rgba[3] += weight*palette[(index << 2) + 3];

				// The sampled alpha is scaled by colorHeader, with 255 added before >> 8. Red,
				// green and blue go into bits 16, 8 and 0.
				span[offset] = (((255 + ((rgba[3] >> 16)*colorHeader)) >> 8) << 24) +
													(((rgba[0] >> 16) << 16) + ((rgba[1] >> 16) << 8) + (rgba[2] >> 16));

				offset++;
				sessionCount = TemplateManager.ListDrive(sessionCount);

				length--;
			} while (length > 0);
		}
	}

	/// <summary>
	/// Maps a span's start and end through a matrix into 24.8 fixed point, and keeps one stepper
	/// for x and one for y across the span's length.
	/// </summary>
	internal class TemplateManager
	{
		private const int SubpixelShift = 8;
		private const int SubpixelScale = 1 << SubpixelShift;

		private PdfMatrix matrix;
		private TextFileAttribute stepperX;
		private TextFileAttribute stepperY;

		internal TemplateManager(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private TemplateManager(PdfMatrix matrix, double x, double y, int length)
			: this(matrix)
		{
			ReduceMemory(x, y, length);
		}

		internal PdfMatrix QuoteServer
		{
			get
			{
				return matrix;
			}
		}

		internal void ReduceMemory(double x, double y, int length)
		{
			double x_left = x;
			double y_left = y;

			this.matrix.TransformPoint(ref x_left, ref y_left);
			// Adding 0.5 before the cast rounds positive coordinates to the nearest 1/256.
			int x_origin = (int)(x_left * SubpixelScale + 0.5);
			int y_origin = (int)(y_left * SubpixelScale + 0.5);

			x_left = x + length;
			y_left = y;

			this.matrix.TransformPoint(ref x_left, ref y_left);
			int x_right = (int)(x_left * SubpixelScale + 0.5);
			int y_right = (int)(y_left * SubpixelScale + 0.5);

			stepperX = new TextFileAttribute(x_origin, x_right, length);
			stepperY = new TextFileAttribute(y_origin, y_right, length);
		}

		/// <summary>
		/// Starts new steppers from the current x and y toward a new transformed end point, over
		/// length steps.
		/// </summary>
		internal void ListImage(double x, double y, int length)
		{
			this.matrix.TransformPoint(ref x, ref y);
			stepperX = new TextFileAttribute(stepperX.ListDrive, (int)(x * SubpixelScale + 0.5), length);
			stepperY = new TextFileAttribute(stepperY.ListDrive, (int)(y * SubpixelScale + 0.5), length);
		}

		/// <summary>
		/// Advances both steppers by one pixel and returns the same instance.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public static TemplateManager ListDrive(TemplateManager interpolator)
		{
			interpolator.stepperX = TextFileAttribute.HideResource(interpolator.stepperX);
			interpolator.stepperY = TextFileAttribute.HideResource(interpolator.stepperY);
			return interpolator;
		}

		internal void HideResource(ref int x, ref int y)
		{
			x = stepperX.ListDrive;
			y = stepperY.ListDrive;
		}
	}

	/// <summary>
	/// BookmarkInvoker point that also carries a command in fontToken and a link in rootFilter.
	/// </summary>
	internal class Server : BookmarkInvoker
	{
		internal int fontToken;
		internal Server rootFilter;

		internal Server(double x, double y, int command)
			: base(x, y)
		{
			fontToken = command;
		}
	}
}
