/*
 * Turns 32-bit ARGB colours into two-byte pixels and hands them to currentUrl.BatchBuildSelection,
 * which receives a row of a ToolbarLayout bitmap. The first byte of each pixel is the unweighted
 * average of red, green and blue, and the second byte is alpha. Every write finds its row as y
 * minus surface.Bounds.Y1. Its byte offset is twice the pixel distance from Bounds.X1, so
 * coordinates must lie inside the surface bounds.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Standard alpha converter.
	/// </summary>
	class ContextSite : EditorHelper
	{
		ToolbarLayout surface;
		/// <summary>
		/// Scratch span that SplitAspect reuses, at two bytes per pixel; a span longer than
		/// MaxPixels (65536) runs past its end and throws IndexOutOfRangeException.
		/// </summary>
		byte[] buffer;
		const Int32 MaxPixels = 65536;

		/// <summary>
		/// Creates new alpha convertor.
		/// </summary>
		internal ContextSite(ToolbarLayout surface)
		{
			this.surface = surface;
			buffer = new byte[MaxPixels * 2];
		}

		internal override Int32 InsertPlugin(Int32 color)
		{
			// Masking each shifted value with 0xff stops the arithmetic shift of a negative Int32
			// from leaking sign bits. Example: 0x80FF0000 gives alpha 0x80 and luma (255+0+0)/3 =
			// 85, so the result is 0x8055.
			Byte alpha = (byte)((color >> 24) & 0xff);
			Byte r = (byte)((color >> 16) & 0xff);
			Byte g = (byte)((color >> 8) & 0xff);
			Byte b = (byte)(color & 0xff);

			Byte luma = (byte)((r + g + b) / 3);

			return ((alpha << 8) | luma);
		}

		internal override void SelectProcess(NodeProvider provider)
		{
			Int32 y = provider.AddSelection;
			Int32 cl = provider.QuoteFile();
			Int32 i = 1;
			BookmarkEditor node;
			Byte[][] bmp = surface.Bitmap;
			// The provider's entries are read from index 1 up to and including the count that
			// QuoteFile returns.
			for (; i <= cl; i++)
			{
				node = provider.lineAvailable[i];
				currentUrl.BatchBuildSelection(bmp[y - surface.Bounds.Y1], (node.optionsDisposed - surface.Bounds.X1) * 2, node.nextOptions, provider.windowCollection, provider.propStoreLength, node.pathMap);
			}
		}

		internal override void SplitAspect(Int32 x, Int32 y, Int32 length, Int32[] colors, Int32 colorsOffset, Byte[] mask, Int32 maskOffset)
		{
			Byte alpha, r, g, b;
			for (Int32 i = 0; i < length; i++)
			{
				alpha = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
				r = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
				g = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
				b = (byte)(colors[colorsOffset + i] & 0xff);

				buffer[2 * i] = (byte)((r + g + b) / 3);
				buffer[2 * i + 1] = alpha;
			}

			Byte[][] bmp = surface.Bitmap;
			// The buffer is filled from 0, so it is read from 0.
			currentUrl.BatchBuildSelection(bmp[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, length, buffer, 0, mask, maskOffset);
		}

		internal override void ExtractStore(PdfRenderingSurface sourceSurface, Int32 sourceX, Int32 sourceY, Int32 width, Int32 height, Int32 destX, Int32 destY, IMaskRenderingSurface maskSurface, Int32 maskY)
		{
			Byte[][] source = (sourceSurface as ToolbarLayout).Bitmap;
			Int32 sty = sourceX;
			Int32 sll = 0;
			Byte[][] mask;
			// Without a mask surface, one all-0xff row of the source width is built; sll stays 0,
			// so every line reads mask[0], starting at offset 0. With a mask, sll is 1, so line i
			// reads mask row i from offset sourceX.
			if (maskSurface == null)
			{
				sty = 0;
				mask = new Byte[1][] { new Byte[sourceSurface.Width] };
				for (Int32 k = 0; k < mask[0].Length; k++) mask[0][k] = 0xff;
			}
			else
			{
				sll = 1;
				mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			Byte[][] bmp = surface.Bitmap;
			for (Int32 i = 0; i < height; i++)
			{
				currentUrl.BatchBuildSelection(bmp[i + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 2, width, source[i + sourceY - sourceSurface.Bounds.Y1], sourceX * 2, mask[i * sll], sty);
			}
		}
	}
}
