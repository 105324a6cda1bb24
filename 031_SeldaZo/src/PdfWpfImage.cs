/*
 * Writes pixel runs and rectangles onto raster surfaces of several layouts through parentFilter
 * routines chosen by layout: SearchTextFile for gray-and-alpha pairs, ViewDomain for one-byte
 * gray, OrderMemory for int pixels and four-byte RGBA, ExtractIcon for three-byte RGB.
 * CloneXmlFile writes the runs listed in a DriveList for one scanline, HideActivity repacks a run
 * of ARGB ints into a scratch buffer first (except for int pixels), and BatchBuildForm copies a
 * rectangle row by row through a coverage mask. Strip surfaces index a row array by y minus
 * Bounds.Y1; byte surfaces compute a flat offset from Width.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using System.Windows;


namespace SeldaZo
{
	// Gray + alpha strip surface, 2 bytes per pixel
	class GrayAlphaStripSpanRenderer : OutlineFactory
	{
		/// <summary>
		/// Strip surface being written; its Bitmap holds one byte array per row, indexed by y minus
		/// Bounds.Y1, and Bounds.X1 is subtracted from every x before scaling to bytes.
		/// </summary>
		NetworkContext source;
		/// <summary>
		/// Scratch run of two bytes per pixel, gray then alpha, filled by HideActivity; a run
		/// longer than MaxRunLength pixels would index past its end and throw.
		/// </summary>
		byte[] buffer;
		const int MaxRunLength = 65536;

		internal GrayAlphaStripSpanRenderer(NetworkContext source)
		{
			this.source = source;
			this.buffer = new byte[MaxRunLength * 2];
		}

		/// <summary>
		/// Packs alpha into bits 8 to 15 and the truncated channel average into bits 0 to 7; for
		/// 0x80FF0000, r = 255, g = 0, b = 0 gives gray 85 and the result 0x8055.
		/// </summary>
		internal override int Build(int color)
		{
			var alpha = (byte)((color >> 24) & 0xff);
			var r = (byte)((color >> 16) & 0xff);
			var g = (byte)((color >> 8) & 0xff);
			var b = (byte)(color & 0xff);

			var gray = (byte)((r + g + b) / 3);

			// alpha, gray
			return (alpha << 8) | gray;
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			// Runs at indices 1 through ExitLine() are written, so index 0 of parentAddress is
			// never read here; urlDisposed and syncObject are shared by every run on the line.
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Each run starts at valuesEnabled and covers optionsCollection pixels; the start
				// is doubled for two bytes per pixel, so with Bounds.X1 = 100 a run at x = 130
				// begins at byte 60 of the row.
				parentFilter.SearchTextFile(source.Bitmap[y - source.Bounds.Y1], (delta.valuesEnabled - source.Bounds.X1) * 2, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			// Each ARGB int becomes a gray, alpha pair; 0xFF336699 gives alpha 255 and gray (51 +
			// 102 + 153) / 3 = 102.
			for (var i = 0; i < length; i++)
			{
				var alpha = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				var r = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				var g = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				var b = (byte)(colors[colorsStart + i] & 0xff);

				var gray = (byte)((r + g + b) / 3);

				this.buffer[2 * i + 0] = gray;
				this.buffer[2 * i + 1] = alpha;
			}

			parentFilter.SearchTextFile(source.Bitmap[y - source.Bounds.Y1], (x - source.Bounds.X1) * 2, length, buffer, colorsStart * 2, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			// The destination must be a NetworkContext; for any other surface the as-cast yields
			// null and reading Bitmap throws NullReferenceException.
			var destinationBitmap = (destination as NetworkContext).Bitmap;

			var maskTileStart = destinationX;
			var useMask = 0;
			byte[][] maskBitmap;
			// Without a mask a single row of 255s as wide as the destination stands in, and
			// useMask = 0 makes every copied row read that row from index 0, so each pixel is
			// copied at full coverage.
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[destination.Width];
				for (var i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = (byte)255;
				}
			}
			else
			{
				useMask = 1;
				// With a mask, useMask = 1 pairs mask row r with copy row r and reading starts at
				// destinationX; the mask must be a PdfGray8StripRenderingSurface or the cast gives
				// null.
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Source and destination x offsets are both doubled because both surfaces store
				// two bytes per pixel.
				parentFilter.SearchTextFile(source.Bitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, width, destinationBitmap[row + destinationY - destination.Bounds.Y1], destinationX * 2, maskBitmap[row * useMask], maskTileStart);
			}
		}

	}

	// Gray8 strip surface
	class Gray8StripSpanRenderer : OutlineFactory
	{
		/// <summary>
		/// Gray8 strip surface holding one byte per pixel, so x offsets into its rows are used
		/// unscaled.
		/// </summary>
		MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface source;
		byte[] buffer;
		const int MaxRunLength = 65536;

		internal Gray8StripSpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface target)
		{
			this.source = target;
			// HideActivity stores gray and alpha pairs here, so the buffer is sized at two bytes
			// per pixel even though the surface itself holds one.
			this.buffer = new byte[MaxRunLength * 2];
		}

		/// <summary>
		/// Same packing as the other gray classes; opaque black 0xFF000000 gives 0xFF00 and opaque
		/// white 0xFFFFFFFF gives 0xFFFF.
		/// </summary>
		internal override int Build(int color)
		{
			var alpha = (byte)((color >> 24) & 0xff);
			var r = (byte)((color >> 16) & 0xff);
			var g = (byte)((color >> 8) & 0xff);
			var b = (byte)(color & 0xff);

			var gray = (byte)((r + g + b) / 3);

			// alpha, gray
			return (alpha << 8) | gray;
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// The start x is not scaled: with Bounds.X1 = 100 a run at x = 130 begins at byte
				// 30 of the row.
				parentFilter.ViewDomain(source.Bitmap[y - source.Bounds.Y1], delta.valuesEnabled - source.Bounds.X1, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				var alpha = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				var r = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				var g = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				var b = (byte)(colors[colorsStart + i] & 0xff);

				var gray = (byte)((r + g + b) / 3);

				this.buffer[2 * i + 0] = gray;
				this.buffer[2 * i + 1] = alpha;
			}

			// The buffer offset is colorsStart * 2 because each converted pixel occupies two
			// buffer bytes.
			parentFilter.ViewDomain(source.Bitmap[y - source.Bounds.Y1], x - source.Bounds.X1, length, buffer, colorsStart * 2, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			// As in the strip classes above, a destination that is not a NetworkContext makes the
			// cast null and the Bitmap access throw.
			var destinationBitmap = (destination as NetworkContext).Bitmap;

			var maskTileStart = destinationX;
			var useMask = 0;
			byte[][] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[destination.Width];
				for (var i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = (byte)255;
				}
			}
			else
			{
				useMask = 1;
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Without a mask, row * useMask is always 0, so every row reuses the single opaque
				// mask row.
				parentFilter.ViewDomain(source.Bitmap[row + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, width, destinationBitmap[row + destinationY - destination.Bounds.Y1], destinationX * 2, maskBitmap[row * useMask], maskTileStart);
			}
		}

	}

	// 32 bit strip surface, one int per pixel
	class Int32StripSpanRenderer : OutlineFactory
	{
		/// <summary>
		/// Strip surface of int pixels; ARGB ints go to OrderMemory unconverted, so this class
		/// keeps no scratch buffer and does not override Build.
		/// </summary>
		MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> source;

		internal Int32StripSpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> target)
		{
			this.source = target;
		}


		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Offsets here count ints rather than bytes, so a run at x = 130 with Bounds.X1 =
				// 100 starts at element 30.
				parentFilter.OrderMemory(source.Bitmap[y - source.Bounds.Y1], delta.valuesEnabled - source.Bounds.X1, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			// colors and colorsStart are passed through unchanged, so no buffer limit applies to
			// length here.
			this.parentFilter.OrderMemory(source.Bitmap[y - source.Bounds.Y1], x - source.Bounds.X1, length, colors, colorsStart, coverage, coverageStart);
		}


		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			// The destination must be an int strip surface; any other type makes the as-cast null.
			var rgbxBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;


			var maskTileStart = destinationX;
			var useMask = 0;
			byte[][] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[destination.Width];
				for (var i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = (byte)255;
				}
			}
			else
			{
				useMask = 1;
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// destinationX is passed unscaled because destination rows are int arrays, one
				// element per pixel.
				parentFilter.OrderMemory(source.Bitmap[row + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, width, rgbxBitmap[row + destinationY - destination.Bounds.Y1], destinationX, maskBitmap[row * useMask], maskTileStart);
			}

		}

	}

	// RGB24 strip surface, 3 bytes per pixel
	class Rgb24StripSpanRenderer : OutlineFactory
	{
		MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> source;
		/// <summary>
		/// Scratch run of four bytes per pixel in R, G, B, A order, although the surface stores
		/// three bytes per pixel.
		/// </summary>
		byte[] buffer;
		const int MaxRunLength = 65536;

		internal Rgb24StripSpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> target)
		{
			this.source = target;
			this.buffer = new byte[MaxRunLength * 4];
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// The start x is tripled for three bytes per pixel: with Bounds.X1 = 0 a run at x
				// = 10 begins at byte 30.
				parentFilter.ExtractIcon(source.Bitmap[y - source.Bounds.Y1], (delta.valuesEnabled - source.Bounds.X1) * 3, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				// 0x40102030 is stored as the bytes 0x10, 0x20, 0x30, 0x40, so alpha sits last in
				// each four-byte group.
				this.buffer[4 * i + 3] = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				this.buffer[4 * i + 0] = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)(colors[colorsStart + i] & 0xff);
			}

			// The surface offset is scaled by 3 while the buffer offset is scaled by 4, matching
			// the two layouts.
			parentFilter.ExtractIcon(source.Bitmap[y - source.Bounds.Y1], (x - source.Bounds.X1) * 3, length, buffer, colorsStart * 4, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			var destinationBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;

			var maskTileStart = destinationX;
			var useMask = 0;
			byte[][] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[destination.Width];
				for (var i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = (byte)255;
				}
			}
			else
			{
				useMask = 1;
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Source rows use three bytes per pixel and destination rows four, so destinationX
				// is multiplied by 4.
				parentFilter.ExtractIcon(source.Bitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 3, width, destinationBitmap[row + destinationY - destination.Bounds.Y1], destinationX * 4, maskBitmap[row * useMask], maskTileStart);
			}
		}

	}

	// 32 bit byte surface, 4 bytes per pixel
	class Rgba32SpanRenderer : OutlineFactory
	{
		/// <summary>
		/// Byte surface holding the whole image in one row-major array, Width pixels per row and
		/// four bytes per pixel.
		/// </summary>
		MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface source;
		byte[] buffer;
		/// <summary>
		/// Allows runs of up to 32768 pixels, giving a buffer of 131072 bytes.
		/// </summary>
		const int MaxRunLength = 32768;

		internal Rgba32SpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface target)
		{
			this.source = target;
			this.buffer = new byte[MaxRunLength * 4];
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Flat byte offset of the run start; with Bounds at 0, 0 and Width 200, a run at y
				// = 3, x = 5 begins at (3 * 200 + 5) * 4 = 2420.
				parentFilter.OrderMemory(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (delta.valuesEnabled - source.Bounds.X1)) * 4, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				this.buffer[4 * i + 3] = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				this.buffer[4 * i + 0] = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)(colors[colorsStart + i] & 0xff);
			}

			// The buffer was filled in R, G, B, A order just above, four bytes per pixel.
			this.parentFilter.OrderMemory(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (x - source.Bounds.X1)) * 4, length, buffer, colorsStart * 4, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			var destinationBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			var maskTileStart = destinationX;
			byte[] maskBitmap;
			// The mask is read as a one-byte-per-pixel image with the destination's width; without
			// a mask this stride becomes 0 so every row reads the opaque row.
			var maskRowBytes = destination.Width;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskRowBytes = 0;
				maskBitmap = new byte[destination.Width];
				for (var i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = (byte)255;
				}
			}
			else
			{
				// The mask must be a PdfGray8RenderingSurface; any other type makes the cast null.
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Mask offset is row * maskRowBytes + maskTileStart: for row 2, Width 100 and
				// destinationX 10 it is 210, and without a mask it is always 0.
				parentFilter.OrderMemory(source.Bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, width, destinationBitmap, (((row + destinationY - destination.Bounds.Y1) * destination.Width) + destinationX) * 4, maskBitmap, row * maskRowBytes + maskTileStart);
			}
		}

	}

	// Gray + alpha byte surface, 2 bytes per pixel
	class GrayAlphaSpanRenderer : OutlineFactory
	{
		MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface source;
		byte[] buffer;
		/// <summary>
		/// Allows runs of up to 16384 pixels at two bytes each, 32768 bytes in all.
		/// </summary>
		const int MaxRunLength = 16384;

		internal GrayAlphaSpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface target)
		{
			this.source = target;
			this.buffer = new byte[MaxRunLength * 2];
		}

		/// <summary>
		/// Same packing as the other gray classes: alpha in the high byte, channel average in the
		/// low byte.
		/// </summary>
		internal override int Build(int color)
		{
			var alpha = (byte)((color >> 24) & 0xff);
			var r = (byte)((color >> 16) & 0xff);
			var g = (byte)((color >> 8) & 0xff);
			var b = (byte)(color & 0xff);

			var gray = (byte)((r + g + b) / 3);

			// alpha, gray
			return (alpha << 8) | gray;
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Flat offset scaled by 2; with Bounds at 0, 0 and Width 200, a run at y = 3, x =
				// 5 begins at byte 1210.
				parentFilter.SearchTextFile(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (delta.valuesEnabled - source.Bounds.X1)) * 2, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				var alpha = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				var r = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				var g = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				var b = (byte)(colors[colorsStart + i] & 0xff);

				var gray = (byte)((r + g + b) / 3);

				this.buffer[2 * i + 0] = gray;
				this.buffer[2 * i + 1] = alpha;
			}

			// Converted pairs start at buffer index 0 and are read from offset colorsStart * 2.
			this.parentFilter.SearchTextFile(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (x - source.Bounds.X1)) * 2, length, buffer, colorsStart * 2, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			var destinationBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			var maskTileStart = destinationX;
			byte[] maskBitmap;
			var maskRowBytes = destination.Width;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskRowBytes = 0;
				maskBitmap = new byte[destination.Width];
				for (var i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = (byte)255;
				}
			}
			else
			{
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Source and destination share the same flat layout, so both offsets are row index
				// times Width plus x, doubled.
				parentFilter.SearchTextFile(source.Bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, width, destinationBitmap, (((row + destinationY - destination.Bounds.Y1) * destination.Width) + destinationX) * 2, maskBitmap, row * maskRowBytes + maskTileStart);
			}
		}

	}

	// Gray8 byte surface, 1 byte per pixel
	class Gray8SpanRenderer : OutlineFactory
	{
		/// <summary>
		/// Byte surface with one byte per pixel, so flat offsets here are not scaled.
		/// </summary>
		MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface source;
		byte[] buffer;
		const int MaxRunLength = 16384;

		internal Gray8SpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface target)
		{
			this.source = target;
			// HideActivity writes gray and alpha pairs, so two buffer bytes are reserved per
			// pixel.
			this.buffer = new byte[MaxRunLength * 2];
		}

		internal override int Build(int color)
		{
			var alpha = (byte)((color >> 24) & 0xff);
			var r = (byte)((color >> 16) & 0xff);
			var g = (byte)((color >> 8) & 0xff);
			var b = (byte)(color & 0xff);

			var gray = (byte)((r + g + b) / 3);

			// alpha, gray
			return (alpha << 8) | gray;
		}

		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Flat offset in pixels equals bytes: with Bounds at 0, 0 and Width 200, a run at
				// y = 3, x = 5 begins at byte 605.
				parentFilter.ViewDomain(source.Bitmap, (y - source.Bounds.Y1) * source.Width + (delta.valuesEnabled - source.Bounds.X1), delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				var alpha = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				var r = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				var g = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				var b = (byte)(colors[colorsStart + i] & 0xff);

				var gray = (byte)((r + g + b) / 3);

				this.buffer[2 * i + 0] = gray;
				this.buffer[2 * i + 1] = alpha;
			}

			// Only the source offset is unscaled; the buffer offset still counts two bytes per
			// converted pixel.
			this.parentFilter.ViewDomain(source.Bitmap, (y - source.Bounds.Y1) * source.Width + (x - source.Bounds.X1), length, buffer, colorsStart * 2, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			var destinationBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			var maskTileStart = destinationX;
			byte[] maskBitmap;
			var maskRowBytes = destination.Width;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskRowBytes = 0;
				maskBitmap = new byte[destination.Width];
				// The fill covers the full destination width so any destinationX within the
				// surface finds an opaque entry.
				for (var i = 0; i < destination.Width; i++)
				{
					maskBitmap[i] = (byte)255;
				}
			}
			else
			{
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// The source offset is unscaled while the destination offset is doubled, as
				// written here.
				parentFilter.ViewDomain(source.Bitmap, (row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), width, destinationBitmap, (((row + destinationY - destination.Bounds.Y1) * destination.Width) + destinationX) * 2, maskBitmap, row * maskRowBytes + maskTileStart);
			}
		}

	}

	// RGB24 byte surface, 3 bytes per pixel
	class Rgb24SpanRenderer : OutlineFactory
	{
		MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface source;
		byte[] buffer;
		const int MaxRunLength = 16384;

		internal Rgb24SpanRenderer(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface target)
		{
			this.source = target;
			// Scratch run of four bytes per pixel, 65536 bytes for 16384 pixels.
			this.buffer = new byte[MaxRunLength * 4];
		}



		internal override void CloneXmlFile(DriveList deltas)
		{
			var y = deltas.DetachDomain;
			var length = deltas.ExitLine();
			for (var i = 1; i <= length; i++)
			{
				var delta = deltas.parentAddress[i];
				// Flat offset tripled: with Bounds at 0, 0 and Width 200, a run at y = 3, x = 5
				// begins at byte 1815.
				parentFilter.ExtractIcon(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (delta.valuesEnabled - source.Bounds.X1)) * 3, delta.optionsCollection, deltas.urlDisposed, deltas.syncObject, delta.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int length, int[] colors, int colorsStart, byte[] coverage, int coverageStart)
		{
			for (var i = 0; i < length; i++)
			{
				// Each int is split into R, G, B, A bytes, with alpha stored last in its group of
				// four.
				this.buffer[4 * i + 3] = (byte)((colors[colorsStart + i] >> 24) & 0xff);
				this.buffer[4 * i + 0] = (byte)((colors[colorsStart + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((colors[colorsStart + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)(colors[colorsStart + i] & 0xff);
			}

			this.parentFilter.ExtractIcon(source.Bitmap, ((y - source.Bounds.Y1) * source.Width + (x - source.Bounds.X1)) * 3, length, buffer, colorsStart * 4, coverage, coverageStart);
		}

		internal override void BatchBuildForm(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface destination, int destinationX, int destinationY, int width, int height, int sourceX, int sourceY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
		{
			var destinationBitmap = (destination as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			var maskTileStart = destinationX;
			byte[] maskBitmap;
			var maskRowBytes = destination.Width;
			if (mask == null)
			{
				maskX = 0;
				maskTileStart = 0;
				maskRowBytes = 0;
				maskBitmap = new byte[destination.Width];
				for (var i = 0; i < destination.Width; i++)
				{
					maskBitmap[i] = (byte)255;
				}
			}
			else
			{
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (var row = 0; row < height; row++)
			{
				// Source offsets use three bytes per pixel while destination offsets use four, so
				// the two surfaces need not share a layout.
				parentFilter.ExtractIcon(source.Bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 3, width, destinationBitmap, (((row + destinationY - destination.Bounds.Y1) * destination.Width) + destinationX) * 4, maskBitmap, row * maskRowBytes + maskTileStart);
			}
		}

	}
}
