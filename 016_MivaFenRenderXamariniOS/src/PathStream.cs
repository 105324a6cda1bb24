/*
 * Renderers here write antialiased scanline spans, converted pixel rows and whole source surfaces
 * into target bitmaps of several pixel layouts, each through the PixelBlender field held by the
 * shared base class. Each renderer keeps one target surface and subtracts that surface's Bounds
 * X1/Y1 origin from every incoming coordinate before turning it into an array offset. The same
 * file also holds a reusable linked pool of coverage cells, an integer stepper that spreads a
 * total change over a number of steps, and a cubic Bezier flattener that fills a point list from a
 * PathPointPool. Callers read the flattened points back in order through Vertex. The blender field
 * must be assigned before any render method runs, since none of the constructors shown sets it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Targets a surface whose Bitmap is one byte array per row, at 3 bytes per pixel, so row
	/// selection indexes the outer array and only the column is scaled.
	/// </summary>
	internal class StripRgbSurfaceRenderer : SurfaceRenderer
	{
		private PdfStripRenderingSurface<byte> callback;
		/// <summary>
		/// Scratch row holding 4 bytes per pixel; 262144 bytes fits exactly maxRowLength (65536)
		/// pixels, and a longer row would index past its end.
		/// </summary>
		private byte[] renderedWord;
		private const int maxRowLength = 0x10000;
		internal StripRgbSurfaceRenderer(PdfStripRenderingSurface<byte> callback)
		{
			this.callback = callback;
			renderedWord = new byte[262144];
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			// Spans are read from index 1 up to SpanCount inclusive, so slot 0 of scanline.spans
			// is never read.
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				blender.BlendRgb(
					callback.Bitmap[y - callback.Bounds.Y1],
					(span.x - callback.Bounds.X1) * 3,
					span.length,
					scanline.color,
					scanline.covers,
					span.coverOffset
				);
			}
		}
		/// <summary>
		/// Unpacks each ARGB int into R, G, B, A byte order before blending. For example,
		/// 0x80FF2010 becomes bytes 0xFF, 0x20, 0x10, 0x80 at offsets 4i to 4i+3.
		/// </summary>
		internal override void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				renderedWord[4 * i + 3] = (byte)(pixels[pixelOffset + i] >> 24 & 0xFF);
				renderedWord[4 * i] = (byte)(pixels[pixelOffset + i] >> 16 & 0xFF);
				renderedWord[4 * i + 1] = (byte)(pixels[pixelOffset + i] >> 8 & 0xFF);
				renderedWord[4 * i + 2] = (byte)(pixels[pixelOffset + i] & 0xFF);
			}
			blender.BlendRgb(
				callback.Bitmap[y - callback.Bounds.Y1],
				(x - callback.Bounds.X1) * 3,
				length,
				renderedWord,
				0,
				covers,
				coverOffset
			);
		}
		/// <summary>
		/// The source is read at 4 bytes per pixel from its own per-row arrays. With no mask, a
		/// single row of full coverage (255) is built, and maskHeightLoop of 0 keeps every output
		/// row on that row starting at column 0. With a mask, row h of the mask is read starting at
		/// column sourceX.
		/// </summary>
		internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			// The cast yields null for any other surface type, which would then fail at the first
			// Bitmap access.
			var bits = (source as PdfStripRenderingSurface<byte>).Bitmap;
			var columnX = sourceX;
			var maskHeightLoop = 0;
			byte[][] maskBits;
			if (mask == null)
			{
				columnX = 0;
				maskBits = new[] { new byte[source.Width] };
				for (int c = 0, c_len = source.Width; c < c_len; c++) maskBits[0][c] = 255;
			}
			else
			{
				maskHeightLoop = 1;
				maskBits = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int h = 0; h < height; h++)
			{
				blender.BlendRgb(
					callback.Bitmap[h + y - callback.Bounds.Y1],
					(x - callback.Bounds.X1) * 3,
					width,
					bits[h + sourceY - source.Bounds.Y1],
					(sourceX - source.Bounds.X1) * 4,
					maskBits[h * maskHeightLoop],
					columnX
				);
			}
		}
	}
	/// <summary>
	/// Targets a flat byte bitmap that stores 2 bytes per pixel, gray then alpha, with rows Width
	/// pixels long, so offsets are (row * Width + column) * 2.
	/// </summary>
	internal class GrayAlphaSurfaceRenderer : SurfaceRenderer
	{
		private PdfByteRenderingSurface callback;
		private byte[] renderedWord;
		private const int maxRowLength = 0x4000;
		internal GrayAlphaSurfaceRenderer(PdfByteRenderingSurface callback)
		{
			this.callback = callback;
			// 32 KiB holds maxRowLength (16384) pixels at 2 bytes each.
			renderedWord = new byte[32 * 1024];
		}
		/// <summary>
		/// Packs a colour as alpha in bits 8 to 15 and the integer mean of R, G and B in bits 0 to
		/// 7. For example, 0xFF102030 gives gray (16+32+48)/3 = 32 and returns 0xFF20.
		/// </summary>
		internal override int SetShape(int renderingSurfaceShape)
		{
			byte a = (byte)(renderingSurfaceShape >> 24 & 0xFF);
			byte r = (byte)(renderingSurfaceShape >> 16 & 0xFF);
			byte g = (byte)(renderingSurfaceShape >> 8 & 0xFF);
			byte b = (byte)(renderingSurfaceShape & 0xFF);
			byte Gray = (byte)((r + g + b) / 3);
			return (a << 8 | Gray);
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				blender.BlendGrayAlpha(
					callback.Bitmap,
					((y - callback.Bounds.Y1) * callback.Width + (span.x - callback.Bounds.X1)) * 2,
					span.length,
					scanline.color,
					scanline.covers,
					span.coverOffset
				);
			}
		}
		/// <summary>
		/// Each source pixel becomes a gray byte (the truncated mean of R, G and B) followed by its
		/// alpha byte in the scratch row, which is then blended at the row's 2-byte-per-pixel
		/// offset.
		/// </summary>
		internal override void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
			{
				byte a, r, g, b;
				int i = 0;
				for (; i < length; i++)
				{
					a = (byte)(pixels[pixelOffset + i] >> 24 & 0xFF);
					r = (byte)(pixels[pixelOffset + i] >> 16 & 0xFF);
					g = (byte)(pixels[pixelOffset + i] >> 8 & 0xFF);
					b = (byte)(pixels[pixelOffset + i] & 0xFF);
					renderedWord[2 * i] = (byte)((r + g + b) / 3);
					renderedWord[2 * i + 1] = a;
				}
			}
			blender.BlendGrayAlpha(
				callback.Bitmap,
				((y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1)) * 2,
				length,
				renderedWord,
				0,
				covers,
				coverOffset
			);
		}
		/// <summary>
		/// Without a mask, rowLen and columnX are both zero, so the mask index h * rowLen + columnX
		/// stays 0 and every row reuses one full-coverage row. With a mask, the mask is read with
		/// the source width as its stride, starting at row h and column sourceX.
		/// </summary>
		internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			var bits = (source as PdfByteRenderingSurface).Bitmap;
			var columnX = sourceX;
			var rowLen = source.Width;
			byte[] maskBits;
			if (mask == null)
			{
				columnX = 0;
				rowLen = 0;
				maskBits = new byte[source.Width];
				for (int c = 0, c_len = source.Width; c < c_len; c++) maskBits[c] = 255;
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int h = 0; h < height; h++)
			{
				blender.BlendGrayAlpha(
					callback.Bitmap,
					((h + y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1)) * 2,
					width,
					bits,
					((h + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2,
					maskBits,
					h * rowLen + columnX
				);
			}
		}
	}
	/// <summary>
	/// Same layout handling as the gray-alpha renderer, except that target offsets are 1 byte per
	/// pixel. The scratch row and source offsets still use 2 bytes per pixel.
	/// </summary>
	internal class GraySurfaceRenderer : SurfaceRenderer
	{
		private PdfByteRenderingSurface callback;
		private byte[] renderedWord;
		private const int maxRowLength = 0x4000;
		internal GraySurfaceRenderer(PdfByteRenderingSurface callback)
		{
			this.callback = callback;
			renderedWord = new byte[32 * 1024];
		}
		internal override int SetShape(int renderingSurfaceShape)
		{
			byte a = (byte)(renderingSurfaceShape >> 24 & 0xFF);
			byte r = (byte)(renderingSurfaceShape >> 16 & 0xFF);
			byte g = (byte)(renderingSurfaceShape >> 8 & 0xFF);
			byte b = (byte)(renderingSurfaceShape & 0xFF);
			byte Gray = (byte)((r + g + b) / 3);
			return (a << 8 | Gray);
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				blender.BlendGray(
					callback.Bitmap,
					(y - callback.Bounds.Y1) * callback.Width + (span.x - callback.Bounds.X1),
					span.length,
					scanline.color,
					scanline.covers,
					span.coverOffset
				);
			}
		}
		/// <summary>
		/// Fills the scratch row as gray/alpha byte pairs exactly as the gray-alpha renderer does,
		/// and hands it to BlendGray at offset 0.
		/// </summary>
		internal override void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
			{
				byte a, r, g, b;
				int i = 0;
				for (; i < length; i++)
				{
					a = (byte)(pixels[pixelOffset + i] >> 24 & 0xFF);
					r = (byte)(pixels[pixelOffset + i] >> 16 & 0xFF);
					g = (byte)(pixels[pixelOffset + i] >> 8 & 0xFF);
					b = (byte)(pixels[pixelOffset + i] & 0xFF);
					renderedWord[2 * i] = (byte)((r + g + b) / 3);
					renderedWord[2 * i + 1] = a;
				}
			}
			blender.BlendGray(
				callback.Bitmap,
				(y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1),
				length,
				renderedWord,
				0,
				covers,
				coverOffset
			);
		}
		/// <summary>
		/// The mask handling matches the gray-alpha renderer; only the target offset drops the
		/// factor of 2.
		/// </summary>
		internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			var bits = (source as PdfByteRenderingSurface).Bitmap;
			var columnX = sourceX;
			var rowLen = source.Width;
			byte[] maskBits;
			if (mask == null)
			{
				columnX = 0;
				rowLen = 0;
				maskBits = new byte[source.Width];
				for (int c = 0, c_len = source.Width; c < c_len; c++) maskBits[c] = 255;
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int h = 0; h < height; h++)
			{
				blender.BlendGray(
					callback.Bitmap,
					(h + y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1),
					width,
					bits,
					((h + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2,
					maskBits,
					h * rowLen + columnX
				);
			}
		}
	}
	/// <summary>
	/// Targets a flat byte bitmap at 3 bytes per pixel, with offsets (row * Width + column) * 3.
	/// </summary>
	internal class RgbSurfaceRenderer : SurfaceRenderer
	{
		private PdfByteRenderingSurface callback;
		private byte[] renderedWord;
		private const int maxRowLength = 0x4000;
		internal RgbSurfaceRenderer(PdfByteRenderingSurface callback)
		{
			this.callback = callback;
			// 64 KiB holds maxRowLength (16384) pixels at the 4 bytes per pixel that BlendRow
			// writes.
			renderedWord = new byte[64 * 1024];
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			var w = callback.Width;
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				blender.BlendRgb(
					callback.Bitmap,
					((y - callback.Bounds.Y1) * w + (span.x - callback.Bounds.X1)) * 3,
					span.length,
					scanline.color,
					scanline.covers,
					span.coverOffset
				);
			}
		}
		/// <summary>
		/// Uses the same RGBA unpacking as the strip renderer, but into a single flat target array.
		/// </summary>
		internal override void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				renderedWord[4 * i + 3] = (byte)(pixels[pixelOffset + i] >> 24 & 0xFF);
				renderedWord[4 * i] = (byte)(pixels[pixelOffset + i] >> 16 & 0xFF);
				renderedWord[4 * i + 1] = (byte)(pixels[pixelOffset + i] >> 8 & 0xFF);
				renderedWord[4 * i + 2] = (byte)(pixels[pixelOffset + i] & 0xFF);
			}
			var w = callback.Width;
			blender.BlendRgb(
				callback.Bitmap,
				((y - callback.Bounds.Y1) * w + (x - callback.Bounds.X1)) * 3,
				length,
				renderedWord,
				0,
				covers,
				coverOffset
			);
		}
		/// <summary>
		/// The source is read at 4 bytes per pixel from a flat array. A missing mask becomes one
		/// reused row of full coverage, as in the other renderers.
		/// </summary>
		internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			var bits = (source as PdfByteRenderingSurface).Bitmap;
			var columnX = sourceX;
			var rowLen = source.Width;
			byte[] maskBits;
			if (mask == null)
			{
				columnX = 0;
				rowLen = 0;
				maskBits = new byte[source.Width];
				for (int c = 0, c_len = source.Width; c < c_len; c++) maskBits[c] = 255;
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int h = 0; h < height; h++)
			{
				blender.BlendRgb(
					callback.Bitmap,
					((h + y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1)) * 3,
					width,
					bits,
					((h + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4,
					maskBits,
					h * rowLen + columnX
				);
			}
		}
	}
	/// <summary>
	/// Hands out Cell objects from a singly linked chain that begins at a sentinel head. After
	/// Rewind, later Enqueue calls overwrite the cells already in the chain in the same order, and
	/// only allocate when they run past its end.
	/// </summary>
	internal class CellPool
	{
		private Cell first;
		private Cell current;
		internal CellPool()
		{
			Clear();
		}
		/// <summary>
		/// Takes the cell after current, or creates and links one if none exists, then advances
		/// current to it. A reused cell keeps its next link so the rest of the chain stays
		/// reachable, but its left and right links are reset to null.
		/// </summary>
		internal Cell Enqueue(int x, int y, int cover, int area)
		{
			Cell p = current.next;
			if (p == null)
			{
				p = new Cell(x, y, cover, area);
				current.next = p;
			}
			else
			{
				p.x = x;
				p.y = y;
				p.cover = cover;
				p.area = area;
				p.left = null;
				p.right = null;
			}
			current = current.next;
			return p;
		}
		/// <summary>
		/// Keeps the chain; the following Enqueue returns the first cell after the sentinel.
		/// </summary>
		internal void Rewind()
		{
			current = first;
		}
		/// <summary>
		/// Replaces the whole chain with a fresh sentinel at (0x7fff, 0x7fff), so all earlier cells
		/// are unlinked from the pool.
		/// </summary>
		internal void Clear()
		{
			first = current = new Cell(0x7fff, 0x7fff, 0, 0);
		}
	}
	/// <summary>
	/// Holds a position with cover and area values, a next link used by CellPool, and left and
	/// right links that the pool resets whenever a cell is reused.
	/// </summary>
	internal class Cell
	{
		internal int x;
		internal int y;
		internal int cover;
		internal int area;
		internal Cell left;
		internal Cell next;
		internal Cell right;
		internal Cell(int x, int y, int cover, int area)
		{
			this.x = x;
			this.y = y;
			this.area = area;
			this.cover = cover;
		}
		internal void Rebuild(int x, int y, int cover, int area)
		{
			this.x = x;
			this.y = y;
			this.area = area;
			this.cover = cover;
		}
		internal void SetPosition(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
		internal void Set(int cover, int area)
		{
			this.area = area;
			this.cover = cover;
		}
		/// <summary>
		/// Adds to the stored values, while Set replaces them.
		/// </summary>
		internal void Change(int cover, int area)
		{
			this.area += area;
			this.cover += cover;
		}
	}
	/// <summary>
	/// Writes coverage straight into an 8-bit target by copying span cover bytes over the bitmap,
	/// overwriting what was there with no blending and no colour.
	/// </summary>
	internal class MaskSurfaceRenderer : SurfaceRenderer
	{
		private PdfGray8RenderingSurface callback;
		internal MaskSurfaceRenderer(PdfGray8RenderingSurface callback)
		{
			this.callback = callback;
		}
		/// <summary>
		/// Exposes the target so that other renderers can receive it as the mask argument of
		/// DrawSurface.
		/// </summary>
		internal override IMaskRenderingSurface GetMaskSurface()
		{
			return callback;
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			var w = callback.Width;
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				// The target row stride is Width bytes, one coverage byte per pixel, and
				// span.length bytes are copied from the span's cover offset.
				System.Buffer.BlockCopy(
					scanline.covers,
					span.coverOffset,
					callback.Bitmap,
					(y - callback.Bounds.Y1) * w + (span.x - callback.Bounds.X1),
					span.length
				);
			}
		}
	}
	/// <summary>
	/// Base whose render methods do nothing, whose GetMaskSurface returns null and whose SetShape
	/// returns its input unchanged. Subclasses override only what their pixel layout needs.
	/// </summary>
	internal class SurfaceRenderer
	{
		internal PixelBlender blender;
		public SurfaceRenderer()
		{
		}
		internal virtual void RenderScanline(Scanline scanline)
		{
		}
		internal virtual void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
		}
		internal virtual void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
		}
		internal virtual IMaskRenderingSurface GetMaskSurface()
		{
			return null;
		}
		internal virtual int SetShape(int renderingSurfaceShape)
		{
			return renderingSurfaceShape;
		}
	}
	/// <summary>
	/// Targets an int bitmap with one packed ARGB value per pixel, so offsets need no byte scaling
	/// and BlendRow passes the caller's pixels through unconverted.
	/// </summary>
	internal class ArgbSurfaceRenderer : SurfaceRenderer
	{
		private PdfIntRenderingSurface callback;
		internal ArgbSurfaceRenderer(PdfIntRenderingSurface callback)
		{
			this.callback = callback;
		}
		internal override void RenderScanline(Scanline scanline)
		{
			var y = scanline.Y;
			for (int i = 1, i_len = scanline.SpanCount(); i <= i_len; i++)
			{
				var span = scanline.spans[i];
				blender.BlendArgb(
					callback.Bitmap,
					(y - callback.Bounds.Y1) * callback.Width + (span.x - callback.Bounds.X1),
					span.length,
					scanline.color,
					scanline.covers,
					span.coverOffset
				);
			}
		}
		internal override void BlendRow(int x, int y, int length, int[] pixels, int pixelOffset, byte[] covers, int coverOffset)
		{
			blender.BlendArgb(
				callback.Bitmap,
				(y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1),
				length,
				pixels,
				pixelOffset,
				covers,
				coverOffset
			);
		}
		/// <summary>
		/// Source and target are both int arrays indexed per pixel. The mask handling matches the
		/// byte renderers: one reused full-coverage row when mask is null, otherwise stride
		/// source.Width starting at column sourceX.
		/// </summary>
		internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			var bits = (source as PdfIntRenderingSurface).Bitmap;
			var columnX = sourceX;
			var rowLen = source.Width;
			byte[] maskBits;
			if (mask == null)
			{
				columnX = 0;
				rowLen = 0;
				maskBits = new byte[source.Width];
				for (int c = 0, c_len = source.Width; c < c_len; c++) maskBits[c] = 255;
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int h = 0; h < height; h++)
			{
				blender.BlendArgb(
					callback.Bitmap,
					(h + y - callback.Bounds.Y1) * callback.Width + (x - callback.Bounds.X1),
					width,
					bits,
					(h + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1),
					maskBits,
					h * rowLen + columnX
				);
			}
		}
	}
	/// <summary>
	/// Steps an integer from y1 toward y2 in count steps. Each step adds the truncated quotient
	/// left and carries one extra unit whenever the accumulated remainder in modulo turns positive.
	/// </summary>
	internal class LineInterpolator
	{
		private int count;
		private int left;
		private int remainder;
		private int modulo;
		private int y;
		internal LineInterpolator()
		{
		}
		/// <summary>
		/// A count of 0 or less is treated as 1 for the division. For a remainder of 0 or less, the
		/// quotient is lowered by one and count is added to the remainder, so modulo always steps
		/// by a positive amount. Worked case: 0 to 10 in 4 steps gives left 2, remainder 2, modulo
		/// -2, and repeated ++ yields y = 2, 5, 7, 10.
		/// </summary>
		internal LineInterpolator(int y1, int y2, int count)
		{
			this.count = count <= 0 ? 1 : count;
			this.left = (y2 - y1) / this.count;
			remainder = (y2 - y1) % this.count;
			modulo = remainder;
			y = y1;
			if (modulo <= 0)
			{
				modulo += count;
				remainder += count;
				left--;
			}
			modulo -= count;
		}
		/// <summary>
		/// Splits the single total y over count steps, starting from 0. Unlike the two-point
		/// constructor, it leaves modulo at the adjusted remainder with no final subtraction of
		/// count.
		/// </summary>
		internal LineInterpolator(int y, int count)
		{
			LineInterpolator p = this;
			int divisor;
			if (count > 0)
			{
				divisor = count;
			}
			else
			{
				divisor = 1;
			}
			p.count = divisor;
			left = y / this.count;
			remainder = y % this.count;
			modulo = remainder;
			this.y = 0;
			if (modulo <= 0)
			{
				modulo += count;
				remainder += count;
				left--;
			}
		}
		internal int Left
		{
			get { return left; }
		}
		internal int Remainder
		{
			get { return remainder; }
		}
		internal int Modulo
		{
			get { return modulo; }
		}
		internal int Y
		{
			get { return y; }
		}
		/// <summary>
		/// Mutates and returns the same instance. y advances by left, plus 1 whenever modulo goes
		/// positive, and modulo then drops by count.
		/// </summary>
		public static LineInterpolator operator ++(LineInterpolator instance)
		{
			instance.modulo += instance.remainder;
			instance.y += instance.left;
			if (instance.modulo > 0)
			{
				instance.modulo -= instance.count;
				instance.y++;
			}
			return instance;
		}
		/// <summary>
		/// Undoes one ++ step. The test checks whether that step had taken the extra unit; in the
		/// 0-to-10 case, y 5 with modulo -2 meets -2 &lt;= 2 - 4 and returns to y 2 with modulo 0.
		/// </summary>
		public static LineInterpolator operator --(LineInterpolator instance)
		{
			if (instance.modulo <= instance.remainder - instance.count)
			{
				instance.modulo += instance.count;
				instance.y--;
			}
			instance.modulo -= instance.remainder;
			instance.y -= instance.left;
			return instance;
		}
		internal void AdjustForward()
		{
			modulo -= count;
		}
		internal void AdjustBackward()
		{
			modulo += count;
		}
	}
	internal class CurveFlattener
	{
		/// <summary>
		/// Threshold under which a control point's deviation from the chord counts as zero for
		/// choosing the flatness test.
		/// </summary>
		private const double margin = 1.0000000031710769e-30;
		private double distanceTolerance;
		private double flatnessTolerance;
		private int index;
		private System.Collections.Generic.List<PathPoint> points;
		private PathPointPool pool;
		/// <summary>
		/// Flattens the curve immediately on construction; the resulting points come from the
		/// shared pool and are kept in points.
		/// </summary>
		internal CurveFlattener(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PathPointPool pool)
		{
			this.points = new System.Collections.Generic.List<PathPoint>();
			this.pool = pool;
			Init(x1, y1, x2, y2, x3, y3, x4, y4, scale);
		}
		internal void Clear()
		{
			points.Clear();
			index = 0;
		}
		/// <summary>
		/// Resets both tolerances on every call, so each curve is judged against the same fixed
		/// thresholds.
		/// </summary>
		private void Init(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale)
		{
			this.points.Clear();
			this.distanceTolerance = 0.25;
			this.flatnessTolerance = 4d;
			// Works on the curve scaled so the fixed tolerances act at that scale; results are
			// divided back by any non-zero scale other than 1, so points return to original units.
			Bezier(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
			if (scale != 1d && scale != 0d)
			{
				int i = 0;
				while (i < this.points.Count)
				{
					this.points[i].x = this.points[i].x / scale;
					this.points[i].y = this.points[i].y / scale;
					i++;
				}
			}
			this.index = 0;
		}
		internal void Rewind()
		{
			index = 0;
		}
		/// <summary>
		/// Returns 0 once all points have been read, 1 for the first point (the curve start) and 2
		/// for every later point. Rewind restarts the sequence.
		/// </summary>
		internal int Vertex(ref double x, ref double y)
		{
			if (index >= points.Count)
				return 0;
			PathPoint point = points[index++];
			x = point.x;
			y = point.y;
			if (index != 1)
				return 2;
			return 1;
		}
		/// <summary>
		/// Same sequencing as the two-argument overload, but also returns the command stored with
		/// the point: 0 for the endpoints and 128 for points added by subdivision.
		/// </summary>
		internal int Vertex(ref double x, ref double y, ref int command)
		{
			if (index >= points.Count)
				return 0;
			PathPoint point = points[index++];
			x = point.x;
			y = point.y;
			command = point.command;
			if (index != 1)
				return 2;
			return 1;
		}
		internal int Count()
		{
			return points.Count;
		}
		/// <summary>
		/// Emits the start point, the subdivision points in curve order (the first half is always
		/// processed before the second), then the end point.
		/// </summary>
		internal void Bezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			this.points.Add(this.pool.Enqueue(x1, y1, 0));
			Subdivide(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pool.Enqueue(x4, y4, 0));
		}
		/// <summary>
		/// Splits the cubic at t = 0.5 by repeated midpoints. The point (x1234, y1234) lies on the
		/// curve, and the two halves share it. Calls deeper than level 12 return without adding a
		/// point, so at most 4096 interior points can be produced.
		/// </summary>
		internal void Subdivide(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
		{
			if (level > 12)
				return;
			// d2 and d3 are the cross products of each control point with the chord, which equal
			// its distance from the chord times the chord length. For a chord from (0,0) to (10,0)
			// and P2 at (3,2), d2 is 20.
			double x12 = (x1 + x2) / 2d,
				y12 = (y1 + y2) / 2d,
				x23 = (x2 + x3) / 2d,
				y23 = (y2 + y3) / 2d,
				x34 = (x3 + x4) / 2d,
				y34 = (y3 + y4) / 2d,
				x123 = (x12 + x23) / 2d,
				y123 = (y12 + y23) / 2d,
				x234 = (x23 + x34) / 2d,
				y234 = (y23 + y34) / 2d,
				x1234 = (x123 + x234) / 2d,
				y1234 = (y123 + y234) / 2d,
				dx = x4 - x1,
				dy = y4 - y1,
				d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx),
				d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			switch ((d2 > CurveFlattener.margin ? 2 : 0) + (d3 > CurveFlattener.margin ? 1 : 0))
			{
				// Both control points lie on the chord line, so flatness is measured by the summed
				// second differences against flatnessTolerance (4) and the on-curve midpoint is
				// emitted.
				case 0:
					if (System.Math.Abs(x1 + x3 - x2 - x2)
						+ System.Math.Abs(y1 + y3 - y2 - y2)
						+ System.Math.Abs(x2 + x4 - x3 - x3)
						+ System.Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
					{
						this.points.Add(this.pool.Enqueue(x1234, y1234, 128));
						return;
					}
					break;
				// Only the third control point deviates; its squared deviation is compared with
				// 0.25 times the squared chord length. In the example chord, 400 against 25 forces
				// another split.
				case 1:
					if (d3 * d3 <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Enqueue(x23, y23, 128));
						return;
					}
					break;
				case 2:
					if (d2 * d2 <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Enqueue(x23, y23, 128));
						return;
					}
					break;
				// Both control points deviate, and their summed deviation is tested. This case,
				// and the two single-point cases, emit the midpoint of the two control points
				// rather than a point on the curve.
				case 3:
					if ((d2 + d3) * (d2 + d3) <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Enqueue(x23, y23, 128));
						return;
					}
					break;
			}
			Subdivide(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
			Subdivide(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
		}
	}
}
