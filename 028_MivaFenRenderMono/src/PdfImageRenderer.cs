/*
 * Turns paths into per-cell coverage and writes coverage spans onto byte bitmaps of several pixel
 * layouts. ActivatorQueue takes points in 24.8 fixed point through DisconnectEmulator and
 * JoinContext, walks each segment across pixel cells and accumulates a signed cover and an area
 * term per cell in DriveStream objects taken from a GroupList pool. AllocateTextFile then buckets
 * the committed cells by row and sorts each row by x, so BuildDrive can hand out one row's cells.
 * The ConditionCollection subclasses form the write side: Uncheck writes the spans of one
 * ServerTable scanline, CopyActivity writes a run of packed 32-bit colors, and UpdateCommand
 * composites a rectangle from another surface. Destination offsets are always taken relative to
 * the surface's Bounds X1 and Y1.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Writes coverage into a strip surface whose Bitmap is indexed by row first, so each span
	/// lands in its own row array rather than at a flat offset; TestServer exposes that surface as
	/// a mask.
	/// </summary>
	internal class AddinDictionary : ConditionCollection
	{
		private PdfGray8StripRenderingSurface surface;

		internal AddinDictionary(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface TestServer()
		{
			return surface;
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			// Spans are numbered from 1 to NavigateAspect() inclusive; index 0 of
			// handlerCollection is not read.
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				// Coverage bytes are copied unchanged, one byte per pixel: span.variableCache is
				// the start in captionMap, span.previousName the first x and span.idInstance the
				// byte count.
				Buffer.BlockCopy(scanline.captionMap, span.variableCache, surface.Bitmap[y - surface.Bounds.Y1], span.previousName - surface.Bounds.X1, span.idInstance);
			}
		}
	}

	/// <summary>
	/// Target with four bytes per pixel; each destination offset is the pixel index ((y - Y1) *
	/// Width + (x - X1)) times 4, and the write itself is left to reasonCount.CloseDevice.
	/// </summary>
	internal class ProjectToken : ConditionCollection
	{
		private PdfByteRenderingSurface surface;
		/// <summary>
		/// Scratch row of 32768 pixels at four bytes each; CopyActivity needs length within
		/// MaxPixels or it writes past the end.
		/// </summary>
		private byte[] rowBuffer;
		private const int MaxPixels = 1 << 15;

		internal ProjectToken(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxPixels * 4];
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				// Example: with Bounds X1 10, Y1 20 and Width 100, a span at x 15 on row 22 starts
				// at byte (2 * 100 + 5) * 4 = 820.
				reasonCount.CloseDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.previousName - surface.Bounds.X1)) * 4, span.idInstance, scanline.parentReason, scanline.captionMap, span.variableCache);
			}
		}

		internal override void CopyActivity(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// Unpacks a 0xAARRGGBB int into bytes ordered R, G, B, A; 0x80FF4020 becomes 0xFF,
				// 0x40, 0x20, 0x80.
				rowBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				rowBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				rowBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				rowBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
			}
			this.reasonCount.CloseDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, length, rowBuffer, colorOffset * 4, covers, coverOffset);
		}

		internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			// Without a mask, one row of 255s with stride 0 and x 0 is reused for every row, so
			// every source pixel gets the full mask value.
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				// A given mask must be a PdfGray8RenderingSurface laid out with the source's
				// width, since its offset is row * source.Width + sourceX.
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// Rows are passed one at a time because destination and source use different
				// strides, surface.Width and source.Width.
				this.reasonCount.CloseDevice(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBitmap, row * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// Target with two bytes per pixel, gray then alpha, where gray is the mean of red, green and
	/// blue.
	/// </summary>
	internal class IconTable : ConditionCollection
	{
		private PdfByteRenderingSurface surface;
		private byte[] rowBuffer;
		private const int MaxPixels = 1 << 14;

		internal IconTable(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// Scratch row of 16384 pixels at two bytes each; CopyActivity needs length within
			// MaxPixels.
			this.rowBuffer = new byte[MaxPixels * 2];
		}

		/// <summary>
		/// Packs alpha into bits 8 to 15 and the truncated mean of R, G and B into bits 0 to 7;
		/// 0xFF306090 gives (48 + 96 + 144) / 3 = 96, so 0xFF60.
		/// </summary>
		internal override int AllocateToolbar(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte r = (byte)((color >> 16) & 0xFF);
			byte g = (byte)((color >> 8) & 0xFF);
			byte b = (byte)((color) & 0xFF);
			byte gray = (byte)((r + g + b) / 3);
			return (alpha << 8 | gray);
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				// Byte offset is the pixel index times 2.
				reasonCount.BatchBuildTemplate(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.previousName - surface.Bounds.X1)) * 2, span.idInstance, scanline.parentReason, scanline.captionMap, span.variableCache);
			}
		}

		internal override void CopyActivity(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			{
				byte r, g, b, a;
				int i = 0;
				for (; i < length; i++)
				{
					a = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
					r = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
					g = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
					b = (byte)((colors[colorOffset + i]) & 0xFF);
					// Same truncated mean as AllocateToolbar, stored as gray byte then alpha byte.
					rowBuffer[2 * i] = (byte)((r + g + b) / 3);
					rowBuffer[2 * i + 1] = a;
				}
			}
			this.reasonCount.BatchBuildTemplate(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, length, rowBuffer, colorOffset * 2, covers, coverOffset);
		}

		internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			// A null mask again becomes one reused row of 255s with stride 0.
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				this.reasonCount.BatchBuildTemplate(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 2, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, row * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// Uses the same gray-plus-alpha conversion as IconTable, but hands reasonCount.OrderToolbar
	/// the destination position as a plain pixel index with no byte multiplier.
	/// </summary>
	internal class DiskQueue : ConditionCollection
	{
		private PdfByteRenderingSurface surface;
		private byte[] rowBuffer;
		private const int MaxPixels = 1 << 14;

		internal DiskQueue(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxPixels * 2];
		}

		internal override int AllocateToolbar(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte r = (byte)((color >> 16) & 0xFF);
			byte g = (byte)((color >> 8) & 0xFF);
			byte b = (byte)((color) & 0xFF);
			byte gray = (byte)((r + g + b) / 3);
			return (alpha << 8 | gray);
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				reasonCount.OrderToolbar(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.previousName - surface.Bounds.X1), span.idInstance, scanline.parentReason, scanline.captionMap, span.variableCache);
			}
		}

		internal override void CopyActivity(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			{
				byte r, g, b, a;
				int i = 0;
				for (; i < length; i++)
				{
					a = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
					r = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
					g = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
					b = (byte)((colors[colorOffset + i]) & 0xFF);
					rowBuffer[2 * i] = (byte)((r + g + b) / 3);
					rowBuffer[2 * i + 1] = a;
				}
			}
			// The row buffer offset is in bytes, two per pixel, while the destination position is
			// in pixels.
			this.reasonCount.OrderToolbar(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, rowBuffer, colorOffset * 2, covers, coverOffset);
		}

		internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				this.reasonCount.OrderToolbar(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, row * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// Target whose destination offsets are multiplied by 3, while color rows handed to OpenToolbar
	/// hold four bytes per pixel.
	/// </summary>
	internal class IconCollection : ConditionCollection
	{
		private PdfByteRenderingSurface surface;
		private byte[] rowBuffer;
		private const int MaxPixels = 1 << 14;

		internal IconCollection(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxPixels * 4];
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				reasonCount.OpenToolbar(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.previousName - surface.Bounds.X1)) * 3, span.idInstance, scanline.parentReason, scanline.captionMap, span.variableCache);
			}
		}

		internal override void CopyActivity(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// Colors are unpacked into four-byte R, G, B, A groups even though destination
				// offsets step by three bytes.
				rowBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				rowBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				rowBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				rowBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
			}
			this.reasonCount.OpenToolbar(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, length, rowBuffer, colorOffset * 4, covers, coverOffset);
		}

		internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// Source offsets step four bytes per pixel, destination offsets three.
				this.reasonCount.OpenToolbar(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 3, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBitmap, row * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// One pixel cell of the rasterizer: whole-pixel x and y, accumulated cover and area, and two
	/// links, one for commit order and one for the sorted row.
	/// </summary>
	internal class DriveStream
	{
		internal int previousName;
		internal int idInstance;
		/// <summary>
		/// Summed signed vertical extent of the edge pieces in this cell, in 1/256 pixel.
		/// </summary>
		internal int variableCache;
		/// <summary>
		/// Summed area term: for each edge piece, its cover times the sum of its entry and exit x
		/// fractions.
		/// </summary>
		internal int dataHeader;
		/// <summary>
		/// Next cell of the same row in ascending x, set by ActivatorQueue.AllocateTextFile.
		/// </summary>
		internal DriveStream pathToken;
		internal DriveStream reasonCount;
		/// <summary>
		/// Next cell in the order ActivatorQueue.AddCurrentCell committed them.
		/// </summary>
		internal DriveStream parentAddress;

		internal DriveStream(int x, int y, int cover, int area)
		{
			previousName = x;
			idInstance = y;
			dataHeader = area;
			variableCache = cover;
		}

		internal void CopyActivity(int x, int y, int cover, int area)
		{
			previousName = x;
			idInstance = y;
			dataHeader = area;
			variableCache = cover;
		}

		internal void UpdateCommand(int x, int y)
		{
			previousName = x;
			idInstance = y;
		}

		internal void AllocateToolbar(int cover, int area)
		{
			dataHeader = area;
			variableCache = cover;
		}

		/// <summary>
		/// Adds to cover and area, used when several edge pieces fall in one cell; AllocateToolbar
		/// overwrites them instead.
		/// </summary>
		internal void TestServer(int cover, int area)
		{
			dataHeader += area;
			variableCache += cover;
		}
	}

	/// <summary>
	/// Writes coverage into a gray surface held as one flat byte array, one byte per pixel, and
	/// returns that surface as the mask from TestServer.
	/// </summary>
	internal class ToolboxSerializer : ConditionCollection
	{
		private PdfGray8RenderingSurface surface;

		internal ToolboxSerializer(PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface TestServer()
		{
			return surface;
		}

		internal override void Uncheck(ServerTable scanline)
		{
			int y = scanline.IncreaseMenuItem;
			for (int spanCount = scanline.NavigateAspect(), i = 1; i <= spanCount; i++)
			{
				MenuItemResolver span = scanline.handlerCollection[i];
				Buffer.BlockCopy(scanline.captionMap, span.variableCache, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.previousName - surface.Bounds.X1), span.idInstance);
			}
		}
	}

	/// <summary>
	/// Accumulates edge coverage per pixel cell for paths in 24.8 fixed point, 256 steps per pixel,
	/// keeps committed cells in a list hung off head and tracks their bounding box.
	/// </summary>
	internal class ActivatorQueue
	{
		/// <summary>
		/// Cell now receiving cover and area; it joins the list only when the walk leaves it.
		/// </summary>
		private DriveStream currentCell;
		private GroupList cellPool;
		private int lastX;
		private int lastY;
		/// <summary>
		/// Bounding box of visited cells: pathToken min x, parentAddress max x, reasonCount min y,
		/// wrapperDisposed max y.
		/// </summary>
		internal int pathToken;
		internal int reasonCount;
		internal int parentAddress;
		internal int wrapperDisposed;
		private bool sorted;
		private DriveStream lastCell;
		private DriveStream head;
		/// <summary>
		/// Row heads after sorting, indexed by y - reasonCount; it grows but never shrinks.
		/// </summary>
		private DriveStream[] sortedRows;

		internal ActivatorQueue(GroupList cellPool)
		{
			// Head only serves through parentAddress as the start of the committed list.
			head = new DriveStream(0x7FFF, 0x7FFF, 0, 0);
			this.cellPool = cellPool;
			sortedRows = new DriveStream[0];
			CloseDisk();
		}

		internal bool DeployControl
		{
			get
			{
				return sorted;
			}
		}

		internal bool OpenDatabase
		{
			get
			{
				// True once any cell has been visited since the last reset, as that pulls min x
				// below int.MaxValue.
				return pathToken != int.MaxValue;
			}
		}

		internal DriveStream AttachMethod
		{
			get
			{
				return head.parentAddress;
			}
		}

		private void SetCurrentCell(int x, int y)
		{
			// Only a change of cell commits the old one, so consecutive pieces in one cell add to
			// one record.
			if (currentCell.previousName != x || currentCell.idInstance != y)
			{
				AddCurrentCell();
				currentCell = cellPool.BatchBuildTemplate(x, y, 0, 0);
				if (x < pathToken) pathToken = x;
				if (x > parentAddress) parentAddress = x;
				if (y < reasonCount) reasonCount = y;
				if (y > wrapperDisposed) wrapperDisposed = y;
			}
		}

		private void AddCurrentCell()
		{
			// Cells with zero cover and area are skipped; comparing with lastCell keeps a cell
			// from being linked twice when called again without a move.
			if (currentCell != lastCell && (currentCell.dataHeader != 0 || currentCell.variableCache != 0))
			{
				lastCell.parentAddress = currentCell;
				lastCell = currentCell;
			}
		}

		/// <summary>
		/// Walks one edge piece inside cell row ey, x1 and x2 in 24.8 and y1, y2 as fractions
		/// 0..256 of the row, splitting its y change over the cells it crosses in x.
		/// </summary>
		private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
		{
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 255;
			int fx2 = x2 & 255;

			// A flat piece adds no cover, so only the current cell moves to the end column.
			if (y1 == y2)
			{
				SetCurrentCell(ex2, ey);
				return;
			}
			int delta;

			// Both ends in one cell: cover is the whole y change and area uses both x fractions.
			if (ex1 == ex2)
			{
				delta = y2 - y1;
				currentCell.TestServer(delta, (fx1 + fx2) * delta);
				return;
			}
			// Example: x1 64, x2 576, y 0 to 256, dx 512: first cell gets 192 * 256 / 512 = 96
			// with area (64 + 256) * 96, the middle 128 with area 256 * 128, the last 32 with area
			// 64 * 32, total 256.
			int p = (256 - fx1) * (y2 - y1);
			int first = 256;
			int dx;
			int incr = 1;
			dx = x2 - x1;
			// Walking left, the first cell is left through its x = 0 side, so its share uses fx1
			// instead of 256 - fx1.
			if (dx < 0)
			{
				p = fx1 * (y2 - y1);
				first = 0;
				incr = -1;
				dx = -dx;
			}
			delta = p / dx;
			int mod = p % dx;
			// Turns truncating division into floor division so mod stays in 0..dx-1 when y2 < y1
			// makes p negative.
			if (mod < 0)
			{
				delta--;
				mod += dx;
			}
			currentCell.TestServer(delta, (fx1 + first) * delta);
			ex1 += incr;
			SetCurrentCell(ex1, ey);
			y1 += delta;
			if (ex1 != ex2)
			{
				// y1 has already moved by delta, so y2 - y1 + delta is the whole y change; each
				// full cell gets lift, plus one whenever the error term mod reaches zero.
				p = 256 * (y2 - y1 + delta);
				int lift = p / dx;
				int rem = p % dx;
				if (rem < 0)
				{
					lift--;
					rem += dx;
				}
				mod -= dx;
				while (ex1 != ex2)
				{
					delta = lift;
					mod += rem;
					if (mod >= 0)
					{
						mod -= dx;
						delta++;
					}
					currentCell.TestServer(delta, 256 * delta);
					y1 += delta;
					ex1 += incr;
					SetCurrentCell(ex1, ey);
				}
			}
			// The last cell takes whatever y change is left, so rounding loses no cover.
			delta = y2 - y1;
			currentCell.TestServer(delta, (fx2 + 256 - first) * delta);
		}

		/// <summary>
		/// Splits a segment in 24.8 into one piece per cell row and passes each to
		/// RenderHorizontalLine.
		/// </summary>
		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			int dxLimit = 4 << 20;
			int dx = x2 - x1;

			// Segments with |dx| of 4 << 20 (16384 pixels) or more are halved recursively, keeping
			// 256 * dx and (256 - fy1) * dx below 2^30 and so inside int.
			if (dx >= dxLimit || dx <= -dxLimit)
			{
				int cx = (x1 + x2) >> 1;
				int cy = (y1 + y2) >> 1;

				RenderLine(x1, y1, cx, cy);
				RenderLine(cx, cy, x2, y2);
				return;
			}
			int dy = y2 - y1;
			int ey1 = y1 >> 8;

			int ey2 = y2 >> 8;
			int fy1 = y1 & 255;
			int fy2 = y2 & 255;

			if (ey1 == ey2)
			{
				RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
				return;
			}
			int incr = 1;

			// Vertical edge: x fraction is fixed, so twoFx * cover matches the general area term
			// (fx + fx) * cover.
			if (dx == 0)
			{
				int ex = x1 >> 8;
				int twoFx = (x1 - (ex << 8)) << 1;
				int start = 256;

				if (dy < 0)
				{
					start = 0;
					incr = -1;
				}
				int cover = start - fy1;
				currentCell.TestServer(cover, twoFx * cover);
				ey1 += incr;
				SetCurrentCell(ex, ey1);
				// Full rows get +256 cover going down and -256 going up.
				cover = start + start - 256;
				int area = twoFx * cover;
				while (ey1 != ey2)
				{
					// Overwrites rather than adds, since SetCurrentCell has just moved to a cell
					// in a new row.
					currentCell.AllocateToolbar(cover, area);
					ey1 += incr;
					SetCurrentCell(ex, ey1);
				}
				cover = fy2 - 256 + start;
				currentCell.TestServer(cover, twoFx * cover);
				return;
			}

			// p / dy is the x distance covered before the edge meets the first row boundary; for
			// dy < 0 that boundary is the row's top, fy1 away.
			int p = (256 - fy1) * dx;

			int first = 256;

			if (dy < 0)
			{
				p = fy1 * dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}
			int delta = p / dy;

			int mod = p % dy;
			if (mod < 0)
			{
				delta--;
				mod += dy;
			}
			// Example: (0, 128) to (512, 640): delta = 128 * 512 / 512 = 128, so row 0 spans x
			// 0..128, row 1 x 128..384 from lift 256, and row 2 the rest to 512.
			int x = x1 + delta;
			RenderHorizontalLine(ey1, x1, fy1, x, first);
			ey1 += incr;
			SetCurrentCell(x >> 8, ey1);
			if (ey1 != ey2)
			{
				p = 256 * dx;
				int lift = p / dy;
				int rem = p % dy;
				if (rem < 0)
				{
					lift--;
					rem += dy;
				}
				mod -= dy;
				while (ey1 != ey2)
				{
					delta = lift;
					mod += rem;
					if (mod >= 0)
					{
						mod -= dy;
						delta++;
					}
					int xNext = x + delta;
					// Middle rows are crossed fully, entering at 256 - first and leaving at first.
					RenderHorizontalLine(ey1, x, 256 - first, xNext, first);
					x = xNext;
					ey1 += incr;
					SetCurrentCell(x >> 8, ey1);
				}
			}
			RenderHorizontalLine(ey1, x, 256 - first, x2, fy2);
		}

		/// <summary>
		/// Unlinks the list from head, starts a current cell at (0x7FFF, 0x7FFF) with no coverage,
		/// which AddCurrentCell skips, and resets the box to extremes so the first visited cell
		/// sets it.
		/// </summary>
		internal void CloseDisk()
		{
			head.parentAddress = null;
			lastCell = head;
			Array.Clear(sortedRows, 0, sortedRows.Length);
			currentCell = cellPool.BatchBuildTemplate(0x7FFF, 0x7FFF, 0, 0);
			lastX = 0;
			lastY = 0;
			pathToken = int.MaxValue;
			reasonCount = int.MaxValue;

			parentAddress = int.MinValue;
			wrapperDisposed = int.MinValue;
			sorted = false;
		}

		internal void DisconnectEmulator(int x, int y)
		{
			// After a sort, a new move starts a fresh set of cells and drops the previous ones.
			if (sorted)
			{
				CloseDisk();
			}
			// >> 8 gives the cell, while the full 24.8 value is kept as the next segment's start.
			SetCurrentCell(x >> 8, y >> 8);
			lastX = x;
			lastY = y;
		}

		internal void JoinContext(int x, int y)
		{
			// Needs a prior DisconnectEmulator for the start point; after a reset it would start
			// at (0, 0).
			RenderLine(lastX, lastY, x, y);
			lastX = x;
			lastY = y;
			sorted = false;
		}

		/// <summary>
		/// Commits the current cell, buckets committed cells by row into sortedRows and
		/// insertion-sorts each row by x through pathToken; a second call before new lines returns
		/// at once.
		/// </summary>
		internal void AllocateTextFile()
		{
			if (sorted)
			{
				return;
			}
			AddCurrentCell();
			if (head.parentAddress == null)
			{
				return;
			}
			// When the row range reaches from below zero to above zero, nothing is sorted and
			// sorted stays false.
			if (wrapperDisposed > 0 && reasonCount < 0)
			{
				return;
			}
			int rowCount = wrapperDisposed - reasonCount + 1;
			if (sortedRows.Length < rowCount)
			{
				sortedRows = new DriveStream[rowCount];
			}
			Array.Clear(sortedRows, 0, sortedRows.Length);
			DriveStream cell = head.parentAddress;
			while (cell != null)
			{
				// The first cell of a row starts its list; a stale pathToken from an earlier sort
				// is cleared.
				if (sortedRows[cell.idInstance - reasonCount] == null)
				{
					cell.pathToken = null;
					sortedRows[cell.idInstance - reasonCount] = cell;
				}
				else
				{
					DriveStream previous = null;
					DriveStream next = sortedRows[cell.idInstance - reasonCount];
					// Stops at the first cell with x not below the new one, so a new cell goes
					// before earlier cells with the same x.
					while (next != null && next.previousName < cell.previousName)
					{
						previous = next;
						next = next.pathToken;
					}
					if (previous == null)
					{
						cell.pathToken = next;
						sortedRows[cell.idInstance - reasonCount] = cell;
					}
					else
					{
						previous.pathToken = cell;
						cell.pathToken = next;
					}
				}
				cell = cell.parentAddress;
			}
			sorted = true;
		}

		/// <summary>
		/// Returns row y's x-sorted cells, or null for an empty row; y must lie between reasonCount
		/// and wrapperDisposed, and the result is meaningful only after AllocateTextFile.
		/// </summary>
		internal DriveStream BuildDrive(uint y)
		{
			return sortedRows[(int)(y - reasonCount)];
		}
	}
}
