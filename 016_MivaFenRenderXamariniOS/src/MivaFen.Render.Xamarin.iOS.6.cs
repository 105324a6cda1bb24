/*
 * Rasterises outlines into per-cell coverage and writes coverage spans and pixel rows onto several
 * bitmap layouts. SelectionProvider takes a move with CleanAssistant and lines with OrderTemplate
 * in 24.8 fixed point (cell = value >> 8, fraction = value & 255). It draws cells from a shared
 * PluginProvider pool, and BatchBuildMenuItem links them into per-row lists sorted by x that
 * RemoveBitmap returns. The OptionsDictionary subclasses each target one surface layout (4, 3 or 2
 * bytes, an int per pixel, or a gray mask). They turn span and row requests into destination row
 * arrays and offsets, and pass these to the inherited nextCategory, or copy straight into a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Targets byte strips holding four bytes per pixel, so every destination and source column is
	/// scaled by 4 before it is passed to nextCategory.FindView.
	/// </summary>
	internal class TemplateDictionary : OptionsDictionary {
		internal TemplateDictionary(PdfStripRenderingSurface<byte> surface) {
			this.surface = surface;
			// Room for 65536 pixels of four bytes each; RebuildAddin with a count above 65536 runs
			// past the end and throws IndexOutOfRangeException.
			rowBuffer = new byte[65536 * 4];
		}

		private PdfStripRenderingSurface<byte> surface;
		private byte[] rowBuffer;
		const int MaxRowPixels = 65536;

		/// <summary>
		/// Reads span entries 1 through LoadNetwork() inclusive, so entry 0 of lastHandler is never
		/// read. Rows and columns are made relative to surface.Bounds: with X1 = 100 and a span at
		/// x = 110, the byte offset is (110 - 100) * 4 = 40.
		/// </summary>
		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				nextCategory.FindView(surface.Bitmap[row - surface.Bounds.Y1], (span.previousOutput - surface.Bounds.X1) * 4,
				                 span.activeLock, spans.wrapperCollection, spans.pathCache, span.lastNames);
			}
		}

		/// <summary>
		/// Unpacks each ARGB colour into rowBuffer starting at 0, and passes 0 as the start.
		/// </summary>
		internal override void RebuildAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			for (int i = 0; i < count; i++) {
				// The int is packed as alpha, red, green, blue from the top byte down, and the
				// buffer holds red, green, blue, alpha; for example 0x80FF4020 gives buffer bytes
				// 0xFF, 0x40, 0x20, 0x80.
				rowBuffer[4 * i + 3] = (byte) (colors[colorOffset + i] >> 24 & 255);
				rowBuffer[4 * i] = (byte) (colors[colorOffset + i] >> 16 & 255);
				rowBuffer[4 * i + 1] = (byte) (colors[colorOffset + i] >> 8 & 255);
				rowBuffer[4 * i + 2] = (byte) (colors[colorOffset + i] & 255);
			}
			this.nextCategory.FindView(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4,
			                 count, rowBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// The source must be the same strip type as the destination, because otherwise the as cast
		/// yields null and reading Bitmap throws.
		/// </summary>
		internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// With no mask, a single row of source.Width bytes set to 255 is built, and step 0
			// makes every loop row reuse it from column 0. With a mask, row step 1 picks mask row
			// r for loop row r, read from column sourceX.
			if (mask == null) {
				maskX = 0;
				maskRows = new byte [1][];
				maskRows[0] = new byte [source.Width];
				for (int i = 0; i < maskRows[0].Length; i++) {
					maskRows[0][i] = 255;
				}
			} else {
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			// Destination and source rows advance together, each offset by its own surface's
			// Bounds.Y1, so the two surfaces may have different origins.
			for (int row = 0; row < height; row++) {
				this.nextCategory.FindView(surface.Bitmap[row + y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4,
				                 width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4,
				                 maskRows[row * maskRowStep], maskX);
			}
		}
	}

	/// <summary>
	/// Targets byte strips holding two bytes per pixel, a gray value followed by alpha; colours are
	/// reduced to gray by the plain average of red, green and blue.
	/// </summary>
	internal class ConnectionLoader : OptionsDictionary {
		internal ConnectionLoader(ActivityLayout surface) {
			this.surface = surface;
			rowBuffer = new byte[65536 * 2];
		}

		private ActivityLayout surface;
		private byte[] rowBuffer;
		const int MaxRowPixels = 65536;

		/// <summary>
		/// Packs alpha into the high byte and the gray into the low byte; for 0xFF306090 the
		/// channels 48, 96 and 144 average to 96, giving 0xFF60. The division truncates, so 1 + 1 +
		/// 2 gives gray 1.
		/// </summary>
		internal override int RegisterAssembly(int color) {
			byte alpha = (byte) (color >> 24 & 255);
			byte red = (byte) (color >> 16 & 255);
			byte green = (byte) (color >> 8 & 255);
			byte blue = (byte) (color & 255);
			byte gray = (byte) ((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			int count = spans.LoadNetwork();
			int i = 1;
			AddinList span;
			byte[][] rows = surface.Bitmap;
			for (; i <= count; i++) {
				span = spans.lastHandler[i];
				// Column offsets are scaled by 2 for the two bytes per pixel.
				nextCategory.OrderImage(rows[row - surface.Bounds.Y1], (span.previousOutput - surface.Bounds.X1) * 2,
				                 span.activeLock, spans.wrapperCollection, spans.pathCache, span.lastNames);
			}
		}

		internal override void RebuildAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			byte red, green, blue, alpha;
			byte[][] rows;
			for (int i = 0; i < count; i++) {
				alpha = (byte) (colors[colorOffset + i] >> 24 & 255);
				red = (byte) (colors[colorOffset + i] >> 16 & 255);
				green = (byte) (colors[colorOffset + i] >> 8 & 255);
				blue = (byte) (colors[colorOffset + i] & 255);
				// Gray goes first and alpha second within each pair, which is the reverse of the
				// packed int from RegisterAssembly.
				rowBuffer[2 * i] = (byte) ((red + green + blue) / 3);
				rowBuffer[2 * i + 1] = alpha;
			}
			rows = surface.Bitmap;
			this.nextCategory.OrderImage(rows[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2,
			                 count, rowBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// Same row walk and default mask handling as the four-byte variant, with source and
		/// destination columns both scaled by 2 and the source cast to ActivityLayout.
		/// </summary>
		internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[][] sourceRows = (source as ActivityLayout).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows, rows;
			if (mask == null) {
				maskX = 0;
				maskRows = new byte [1][];
				maskRows[0] = new byte [source.Width];
				for (int i = 0; i < maskRows[0].Length; i++) {
					maskRows[0][i] = 255;
				}
			} else {
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			rows = surface.Bitmap;
			for (int row = 0; row < height; row++) {
				this.nextCategory.OrderImage(rows[row + y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2,
				                 width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2,
				                 maskRows[row * maskRowStep], maskX);
			}
		}
	}

	/// <summary>
	/// Targets int strips with one int per pixel, so offsets are plain pixel indices, and colours
	/// are passed straight through with no unpacking or buffer.
	/// </summary>
	internal class ResourceCollection : OptionsDictionary {
		internal ResourceCollection(PdfStripRenderingSurface<int> surface) {
			this.surface = surface;
		}

		private PdfStripRenderingSurface<int> surface;

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				nextCategory.FindView(surface.Bitmap[row - surface.Bounds.Y1], span.previousOutput - surface.Bounds.X1,
				                 span.activeLock, spans.wrapperCollection, spans.pathCache, span.lastNames);
			}
		}

		internal override void RebuildAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			this.nextCategory.FindView(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1,
			                 count, colors, colorOffset, covers, coverOffset);
		}

		internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			if (mask == null) {
				maskX = 0;
				maskRows = new byte [1][];
				maskRows[0] = new byte [source.Width];
				for (int i = 0; i < maskRows[0].Length; i++) {
					maskRows[0][i] = 255;
				}
			} else {
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++) {
				this.nextCategory.FindView(surface.Bitmap[row + y - surface.Bounds.Y1], x - surface.Bounds.X1, width,
				                 sourceRows[row + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRows[row * maskRowStep], maskX);
			}
		}
	}

	/// <summary>
	/// Writes into byte strips at three bytes per destination pixel, while colours are still
	/// unpacked into a four-byte-per-pixel buffer. In RebuildTextFile the source column is scaled
	/// by 4 and the destination column by 3.
	/// </summary>
	internal class DriveTree : OptionsDictionary {
		internal DriveTree(PdfStripRenderingSurface<byte> surface) {
			this.surface = surface;
			rowBuffer = new byte[65536 * 4];
		}

		private PdfStripRenderingSurface<byte> surface;
		private byte[] rowBuffer;
		const int MaxRowPixels = 65536;

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				nextCategory.NavigateTemplate(surface.Bitmap[row - surface.Bounds.Y1], (span.previousOutput - surface.Bounds.X1) * 3,
				                 span.activeLock, spans.wrapperCollection, spans.pathCache, span.lastNames);
			}
		}

		internal override void RebuildAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			for (int i = 0; i < count; i++) {
				rowBuffer[4 * i + 3] = (byte) (colors[colorOffset + i] >> 24 & 255);
				rowBuffer[4 * i] = (byte) (colors[colorOffset + i] >> 16 & 255);
				rowBuffer[4 * i + 1] = (byte) (colors[colorOffset + i] >> 8 & 255);
				rowBuffer[4 * i + 2] = (byte) (colors[colorOffset + i] & 255);
			}
			this.nextCategory.NavigateTemplate(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3,
			                 count, rowBuffer, 0, covers, coverOffset);
		}

		internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			if (mask == null) {
				maskX = 0;
				maskRows = new byte [1][];
				maskRows[0] = new byte [source.Width];
				for (int i = 0; i < maskRows[0].Length; i++) {
					maskRows[0][i] = 255;
				}
			} else {
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++) {
				this.nextCategory.NavigateTemplate(surface.Bitmap[row + y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3,
				                 width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4,
				                 maskRows[row * maskRowStep], maskX);
			}
		}
	}

	/// <summary>
	/// Writes span coverage bytes straight into a gray strip mask with no colour step; FreeDisk
	/// hands that same mask back as the mask surface.
	/// </summary>
	internal class ActivityConverter : OptionsDictionary {
		internal ActivityConverter(PdfGray8StripRenderingSurface mask) {
			this.mask = mask;
		}

		private PdfGray8StripRenderingSurface mask;

		internal override IMaskRenderingSurface FreeDisk() {
			return this.mask;
		}

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				// Buffer.BlockCopy counts bytes, and because both arrays are byte arrays
				// activeLock is also the number of pixels copied from pathCache starting at
				// lastNames.
				System.Buffer.BlockCopy(spans.pathCache, span.lastNames, this.mask.Bitmap[row - this.mask.Bounds.Y1],
				              span.previousOutput - this.mask.Bounds.X1, span.activeLock);
			}
		}
	}

	/// <summary>
	/// Targets a single flat byte bitmap rather than strips, so each position is found as (row -
	/// Y1) * Width + (column - X1); colours become gray and alpha pairs as in ConnectionLoader.
	/// </summary>
	internal class AddinStack : OptionsDictionary {
		internal AddinStack(PdfByteRenderingSurface surface) {
			this.surface = surface;
			// Room for 16384 pixels of two bytes each; a count above 16384 in RebuildAddin throws
			// IndexOutOfRangeException.
			rowBuffer = new byte[16384 * 2];
		}

		private PdfByteRenderingSurface surface;
		private byte[] rowBuffer;
		const int MaxRowPixels = 16384;

		internal override int RegisterAssembly(int color) {
			byte alpha = (byte) (color >> 24 & 255);
			byte red = (byte) (color >> 16 & 255);
			byte green = (byte) (color >> 8 & 255);
			byte blue = (byte) (color & 255);
			byte gray = (byte) ((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				nextCategory.EditConnection(this.surface.Bitmap, (row - this.surface.Bounds.Y1) * this.surface.Width + (span.previousOutput - this.surface.Bounds.X1)
				                 , span.activeLock, spans.wrapperCollection, spans.pathCache, span.lastNames);
			}
		}

		internal override void RebuildAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			{
				byte red, green, blue, alpha;
				int i = 0;
				for (; i < count; i++) {
					alpha = (byte) (colors[colorOffset + i] >> 24 & 255);
					red = (byte) (colors[colorOffset + i] >> 16 & 255);
					green = (byte) (colors[colorOffset + i] >> 8 & 255);
					blue = (byte) (colors[colorOffset + i] & 255);
					rowBuffer[2 * i] = (byte) ((red + green + blue) / 3);
					rowBuffer[2 * i + 1] = alpha;
				}
			}
			this.nextCategory.EditConnection(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)
			                 , count, rowBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// With no mask, stride 0 makes every row read the same 255-filled row from offset 0. With
		/// a mask, the flat mask is read at row * source.Width + sourceX, so the mask stride
		/// follows the source width.
		/// </summary>
		internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			if (mask == null) {
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte [source.Width];
				int i = 0;
				while (i < source.Width) {
					maskBitmap[i] = 255;
					i++;
				}
			} else {
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++) {
				// The source position is the flat pixel index within the source bitmap multiplied
				// by 2.
				this.nextCategory.EditConnection(this.surface.Bitmap, (row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)
				                 , width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, row * maskStride + maskX);
			}
		}
	}

	/// <summary>
	/// Pool of cells chained through nextCategory, handed out in order and reused after a rewind so
	/// that repeated rasterising does not allocate new cells once the chain is long enough.
	/// </summary>
	internal class PluginProvider {
		private DirectoryContext firstCell;
		private DirectoryContext currentCell;

		internal PluginProvider() {
			SplitStore();
		}

		/// <summary>
		/// Returns the cell after currentCell, creating and linking it when the chain ends there. A
		/// reused cell gets the new position and values, and its row link and list link are set to
		/// null.
		/// </summary>
		internal DirectoryContext OrderImage(int x, int y, int cover, int area) {
			DirectoryContext cell = currentCell.nextCategory;
			if (cell == null) {
				cell = new DirectoryContext(x, y, cover, area);
				currentCell.nextCategory = cell;
			} else {
				cell.previousOutput = x;
				cell.activeLock = y;
				cell.lastNames = cover;
				cell.firstColor = area;
				// Stale links from an earlier use are cleared so the cell cannot carry old row or
				// list neighbours into the new pass; nextCategory is kept because it is the pool
				// chain itself.
				cell.rootSession = null;
				cell.lastPath = null;
			}
			currentCell = currentCell.nextCategory;
			return cell;
		}

		/// <summary>
		/// Rewinds to the head so later OrderImage calls overwrite cells from the start; any cell
		/// obtained before the rewind will be changed by those calls.
		/// </summary>
		internal void NavigateTemplate() {
			currentCell = firstCell;
		}

		/// <summary>
		/// Replaces the chain with a new head cell, dropping every earlier cell; the constructor
		/// calls it so currentCell is never null.
		/// </summary>
		internal void SplitStore() {
			firstCell = currentCell = new DirectoryContext(0x7fff, 0x7fff, 0, 0);
		}
	}

	/// <summary>
	/// One cell: previousOutput and activeLock are its x and y cell position, lastNames the summed
	/// cover and firstColor the summed area. rootSession links to the next cell of its row in x
	/// order, lastPath to the next cell in the list, and nextCategory to the next pool cell.
	/// </summary>
	internal class DirectoryContext {
		internal int previousOutput, activeLock, lastNames, firstColor;
		internal DirectoryContext rootSession, nextCategory, lastPath;

		internal DirectoryContext(int x, int y, int cover, int area) {
			this.previousOutput = x;
			this.activeLock = y;
			this.firstColor = area;
			this.lastNames = cover;
		}

		internal void RebuildAddin(int x, int y, int cover, int area) {
			this.previousOutput = x;
			this.activeLock = y;
			this.firstColor = area;
			this.lastNames = cover;
		}

		internal void RebuildTextFile(int x, int y) {
			this.previousOutput = x;
			this.activeLock = y;
		}

		/// <summary>
		/// Overwrites cover and area, while FreeDisk adds to them; overwriting matches adding only
		/// on a cell whose totals are still zero.
		/// </summary>
		internal void RegisterAssembly(int cover, int area) {
			firstColor = area;
			lastNames = cover;
		}

		internal void FreeDisk(int cover, int area) {
			firstColor += area;
			lastNames += cover;
		}
	}

	internal class ConnectionLayout : OptionsDictionary {
		internal ConnectionLayout(PdfGray8RenderingSurface mask) {
			this.mask = mask;
		}

		private PdfGray8RenderingSurface mask;

		internal override IMaskRenderingSurface FreeDisk() {
			return this.mask;
		}

		internal override void ShowQueue(QueueCollection spans) {
			int row = spans.ShowDatabase;
			for (int count = spans.LoadNetwork(), i = 1; i <= count; i++) {
				AddinList span = spans.lastHandler[i];
				System.Buffer.BlockCopy(spans.pathCache, span.lastNames, this.mask.Bitmap, (row - this.mask.Bounds.Y1) * this.mask.Width +
				              (span.previousOutput - this.mask.Bounds.X1), span.activeLock);
			}
		}
	}

	/// <summary>
	/// Accumulates outline edges into cells, keeps the bounding cell range, and after
	/// BatchBuildMenuItem exposes the cells as rows sorted by x.
	/// </summary>
	internal class SelectionProvider {
		internal SelectionProvider(PluginProvider cellPool) {
			headCell = new DirectoryContext(0x7fff, 0x7fff, 0, 0);
			this.cellPool = cellPool;
			rows = new DirectoryContext [0];
			CopyDevice();
		}

		private DirectoryContext currentCell;
		private PluginProvider cellPool;
		private int currentX, currentY;
		/// <summary>
		/// Bounding cell range: rootSession and lastPath are the least and greatest x, nextCategory
		/// and childGenerator the least and greatest y; CopyDevice resets them to int.MaxValue and
		/// int.MinValue so the first cell sets them.
		/// </summary>
		internal int rootSession, nextCategory, lastPath, childGenerator;
		private bool sorted;
		private DirectoryContext tailCell, headCell;
		private DirectoryContext[] rows;

		internal bool ResolveReference {
			get { return sorted; }
		}

		/// <summary>
		/// True once any cell position has been recorded, because rootSession only leaves
		/// int.MaxValue in SetCurrentCell.
		/// </summary>
		internal bool AttachConfig {
			get { return rootSession != int.MaxValue; }
		}

		/// <summary>
		/// First cell of the unsorted list, in the order cells were committed.
		/// </summary>
		internal DirectoryContext DetachMenuItem {
			get { return headCell.lastPath; }
		}

		/// <summary>
		/// A move within the same cell keeps adding to it. A move to another cell commits the old
		/// one, takes a zeroed cell from the pool and widens the bounds, so a cell visited again
		/// later gets a second, separate entry.
		/// </summary>
		private void SetCurrentCell(int x, int y) {
			if (currentCell.previousOutput != x || currentCell.activeLock != y) {
				AddCurrentCell();
				currentCell = cellPool.OrderImage(x, y, 0, 0);
				if (x < rootSession)
					rootSession = x;
				if (x > lastPath)
					lastPath = x;
				if (y < nextCategory)
					nextCategory = y;
				if (y > childGenerator)
					childGenerator = y;
			}
		}

		/// <summary>
		/// Only cells with some cover or area join the list; the tailCell check stops the same cell
		/// from being appended twice when this runs again without a move.
		/// </summary>
		private void AddCurrentCell() {
			if (currentCell != tailCell && (currentCell.firstColor != 0 || currentCell.lastNames != 0)) {
				tailCell.lastPath = currentCell;
				tailCell = currentCell;
			}
		}

		/// <summary>
		/// Covers one cell row: x1 and x2 are full 24.8 x values, and y1 and y2 are y fractions
		/// within the row from 0 to 256. Each crossed cell gets cover equal to its y change and
		/// area equal to (left fraction + right fraction) * y change.
		/// </summary>
		private void RenderHorizontalLine(int cellY, int x1, int y1, int x2, int y2) {
			int cellX1 = x1 >> 8;
			int cellX2 = x2 >> 8;
			int fractionX1 = x1 & 255;
			int fractionX2 = x2 & 255;
			// A flat segment adds no cover or area, so only the current cell moves to the end
			// point's cell.
			if (y1 == y2) {
				SetCurrentCell(cellX2, cellY);
				return;
			}
			int delta;
			// Both ends lie in one cell; for example fractions 64 and 192 across the full row
			// height (y change 256) give cover 256 and area 256 * 256 = 65536.
			if (cellX1 == cellX2) {
				delta = y2 - y1;
				currentCell.FreeDisk(delta, (fractionX1 + fractionX2) * delta);
				return;
			}
			// p is the x distance to the first cell's edge times the y change, so p / dx is the y
			// change up to that edge. Moving left measures to the left edge instead, and each
			// later cell is entered at fraction 0 rather than 256.
			int p = (256 - fractionX1) * (y2 - y1);
			int first = 256;
			int dx;
			int increment = 1;
			dx = x2 - x1;
			if (dx < 0) {
				p = fractionX1 * (y2 - y1);
				first = 0;
				increment = -1;
				dx = -dx;
			}
			// C# division truncates toward zero, so a negative remainder is folded to turn this
			// into floor division: p = -300 and dx = 256 give -1 and -44, adjusted to -2 and 212.
			delta = p / dx;
			int lift;
			int mod = p % dx;
			if (mod < 0) {
				delta--;
				mod += dx;
			}
			currentCell.FreeDisk(delta, (fractionX1 + first) * delta);
			cellX1 = cellX1 + increment;
			SetCurrentCell(cellX1, cellY);
			y1 = y1 + delta;
			if (cellX1 != cellX2) {
				// y1 has already advanced by delta, so y2 - y1 + delta is the whole y change and p
				// is that change for one full cell width.
				p = 256 * (y2 - y1 + delta);
				lift = p / dx;
				int rem = p % dx;
				if (rem < 0) {
					lift--;
					rem += dx;
				}
				// Offsetting mod by -dx makes the test mod >= 0 fire each time the summed
				// remainders reach a whole step, adding one to delta so the steps add up exactly
				// without rounding drift.
				mod = mod - dx;
				while (cellX1 != cellX2) {
					delta = lift;
					mod = mod + rem;
					if (mod >= 0) {
						mod = mod - dx;
						delta++;
					}
					currentCell.FreeDisk(delta, 256 * delta);
					y1 = y1 + delta;
					cellX1 = cellX1 + increment;
					SetCurrentCell(cellX1, cellY);
				}
			}
			// The last cell takes whatever y change is left, so the cover across all cells always
			// sums to y2 - y1.
			delta = y2 - y1;
			currentCell.FreeDisk(delta, (fractionX2 + 256 - first) * delta);
		}

		private void RenderLine(int x1, int y1, int x2, int y2) {
			// Lines wider than 2^22 units are split in half, which keeps products such as 256 * dx
			// below 2^30 and within int range.
			int dxLimit = 1 << 22;
			int dx = x2 - x1;
			int dy;
			int cellY1;
			int cellY2;
			int fractionY1;
			int fractionY2;
			int xFrom;
			int xTo;
			int rem;
			int mod;
			int p;
			int delta;
			int lift;
			int first;
			int increment;
			if (dx >= dxLimit || dx <= -dxLimit) {
				// Addition binds tighter than the shift, so this is (x1 + x2) >> 1, the midpoint.
				int centerX = x1 + x2 >> 1;
				int centerY = y1 + y2 >> 1;
				RenderLine(x1, y1, centerX, centerY);
				RenderLine(centerX, centerY, x2, y2);
				return;
			}
			dy = y2 - y1;
			cellY1 = y1 >> 8;
			cellY2 = y2 >> 8;
			fractionY1 = y1 & 255;
			fractionY2 = y2 & 255;
			// A line that stays inside one cell row needs only the horizontal pass.
			if (cellY1 == cellY2) {
				RenderHorizontalLine(cellY1, x1, fractionY1, x2, fractionY2);
				return;
			}
			increment = 1;
			// A vertical line stays in one cell column, so every cell gets area 2 * fraction *
			// cover. Going up, first is 0, covers are negative, and for fraction 100 in row 5 up
			// to fraction 50 in row 3 the covers are -100, -256 and -206, totalling -562.
			if (dx == 0) {
				int cellX = x1 >> 8;
				int twoFractionX = x1 - (cellX << 8) << 1;
				first = 256;
				if (dy < 0) {
					first = 0;
					increment = -1;
				}
				delta = first - fractionY1;
				currentCell.FreeDisk(delta, twoFractionX * delta);
				cellY1 = cellY1 + increment;
				SetCurrentCell(cellX, cellY1);
				// Each full middle row adds cover 256 downward or -256 upward; RegisterAssembly
				// can set the totals directly because each of these cells comes from the pool with
				// zero cover and area.
				delta = first + first - 256;
				int area = twoFractionX * delta;
				while (cellY1 != cellY2) {
					currentCell.RegisterAssembly(delta, area);
					cellY1 = cellY1 + increment;
					SetCurrentCell(cellX, cellY1);
				}
				delta = fractionY2 - 256 + first;
				currentCell.FreeDisk(delta, twoFractionX * delta);
				return;
			}
			// The x distance to the first row boundary is (256 - fraction) * dx / dy going down,
			// or fraction * dx / dy going up, using the same floor and remainder scheme as the
			// horizontal pass.
			p = (256 - fractionY1) * dx;
			first = 256;
			if (dy < 0) {
				p = fractionY1 * dx;
				first = 0;
				increment = -1;
				dy = -dy;
			}
			delta = p / dy;
			mod = p % dy;
			if (mod < 0) {
				delta--;
				mod += dy;
			}
			xFrom = x1 + delta;
			// The first row runs from the start fraction to the row edge (256 going down, 0 going
			// up), ending at xFrom.
			RenderHorizontalLine(cellY1, x1, fractionY1, xFrom, first);
			cellY1 = cellY1 + increment;
			// Before each new row the current cell moves to the cell where that row's part of the
			// line begins.
			SetCurrentCell(xFrom >> 8, cellY1);
			if (cellY1 != cellY2) {
				p = 256 * dx;
				lift = p / dy;
				rem = p % dy;
				if (rem < 0) {
					lift--;
					rem += dy;
				}
				mod = mod - dy;
				while (cellY1 != cellY2) {
					delta = lift;
					mod = mod + rem;
					if (mod >= 0) {
						mod = mod - dy;
						delta++;
					}
					xTo = xFrom + delta;
					// Each middle row spans its full height, entering at one edge and leaving at
					// the other, and moves lift units along x plus one when the remainder carries
					// over.
					RenderHorizontalLine(cellY1, xFrom, 256 - first, xTo, first);
					xFrom = xTo;
					cellY1 = cellY1 + increment;
					SetCurrentCell(xFrom >> 8, cellY1);
				}
			}
			// The last row runs from the edge it entered to the end point's y fraction, ending
			// exactly at x2.
			RenderHorizontalLine(cellY1, xFrom, 256 - first, x2, fractionY2);
		}

		/// <summary>
		/// Empties the cell list and row table and resets the bounds. The pool is not rewound, so
		/// the new current cell comes from the pool's current position.
		/// </summary>
		internal void CopyDevice() {
			headCell.lastPath = null;
			tailCell = headCell;
			Array.Clear(rows, 0, rows.Length);
			// The 0x7fff position is an off-range marker, so the first SetCurrentCell call moves
			// away from it unless that exact cell is wanted.
			currentCell = cellPool.OrderImage(0x7fff, 0x7fff, 0, 0);
			currentX = 0;
			currentY = 0;
			rootSession = int.MaxValue;
			nextCategory = int.MaxValue;
			lastPath = int.MinValue;
			childGenerator = int.MinValue;
			sorted = false;
		}

		/// <summary>
		/// Starts a new path at a 24.8 point; when the cells were already sorted, the old shape is
		/// cleared first, so moves after sorting begin a new outline.
		/// </summary>
		internal void CleanAssistant(int x, int y) {
			if (sorted) {
				CopyDevice();
			}
			SetCurrentCell(x >> 8, y >> 8);
			currentX = x;
			currentY = y;
		}

		/// <summary>
		/// Adds a line from the last point to (x, y) and makes (x, y) the new last point; the new
		/// cells make any earlier sort out of date.
		/// </summary>
		internal void OrderTemplate(int x, int y) {
			RenderLine(currentX, currentY, x, y);
			currentX = x;
			currentY = y;
			sorted = false;
		}

		/// <summary>
		/// Commits the pending cell, then links each listed cell into its row by ascending x.
		/// Calling it again does nothing until new lines are added; when no cell has any coverage
		/// it returns without marking the cells sorted.
		/// </summary>
		internal void BatchBuildMenuItem() {
			if (sorted)
				return;
			AddCurrentCell();
			if (headCell.lastPath == null)
				return;
			// The row table covers the whole bounding y range and only grows; it is cleared each
			// time so rows left from a taller earlier shape read as null.
			int rowCount = childGenerator - nextCategory + 1;
			if (rows.Length < rowCount)
				rows = new DirectoryContext [rowCount];
			Array.Clear(rows, 0, rows.Length);
			{
				DirectoryContext next, previous;
				DirectoryContext cell = headCell.lastPath;
				for (; cell != null; cell = cell.lastPath) {
					// Cells whose rows are inserted as 5, 2, 7 end as 2, 5, 7: 2 goes before 5 at
					// the head, and 7 goes after 5 with its link set to null.
					if (rows[cell.activeLock - nextCategory] == null) {
						cell.rootSession = null;
						rows[cell.activeLock - nextCategory] = cell;
					} else {
						previous = null;
						next = rows[cell.activeLock - nextCategory];
						// Stops at the first cell whose x is not less, so a cell goes before any
						// existing cells with the same x, and cells repeated at one position stay
						// as separate neighbours.
						for (; next != null && next.previousOutput < cell.previousOutput; next = next.rootSession)
							previous = next;
						if (previous == null) {
							cell.rootSession = next;
							rows[cell.activeLock - nextCategory] = cell;
						} else {
							previous.rootSession = cell;
							cell.rootSession = next;
						}
					}
				}
			}
			sorted = true;
		}

		/// <summary>
		/// Returns the head of row y's x-sorted list, or null when the row has no coverage; it is
		/// valid only after BatchBuildMenuItem. uint minus int is worked out as long, and a y below
		/// the least row gives a negative index that throws.
		/// </summary>
		internal DirectoryContext RemoveBitmap(uint y) {
			return rows[(int) (y - nextCategory)];
		}
	}
}
