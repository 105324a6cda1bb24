/*
 * Repacks 32-bit ARGB colours into four-byte pixels in R, G, B, A order and passes them to
 * currentUrl.SearchFunction with a destination row of the surface bitmap. The byte offset is four
 * times the pixel distance from Bounds.X1, and rows are indexed relative to surface.Bounds.Y1.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Standard RGBA image converter.
	/// </summary>
	class ImageConverter : EditorHelper
	{
		PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// Scratch span at four bytes per pixel, sized for MaxPixels (65536); longer spans throw
		/// IndexOutOfRangeException.
		/// </summary>
		byte[] buffer;
		const Int32 MaxPixels = 65536;

		/// <summary>
		/// Creates new image converter.
		/// </summary>
		internal ImageConverter(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			buffer = new byte[MaxPixels * 4];
		}

		internal override void SelectProcess(NodeProvider provider)
		{
			Int32 y = provider.AddSelection;
			for (Int32 count = provider.QuoteFile(), i = 1; i <= count; i++)
			{
				BookmarkEditor node = provider.lineAvailable[i];
				currentUrl.SearchFunction(surface.Bitmap[y - surface.Bounds.Y1], (node.optionsDisposed - surface.Bounds.X1) * 4, node.nextOptions, provider.windowCollection, provider.propStoreLength, node.pathMap);
			}
		}

		internal override void SplitAspect(Int32 x, Int32 y, Int32 length, Int32[] colors, Int32 colorsOffset, byte[] mask, Int32 maskOffset)
		{
			for (Int32 i = 0; i < length; i++)
			{
				// Example: 0x80102030 is stored as the bytes 0x10, 0x20, 0x30, 0x80, so alpha
				// moves from the top byte into the last slot.
				buffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
				buffer[4 * i + 0] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
				buffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
				buffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xff);
			}
			// The buffer is filled from index 0 and read from index 0.
			currentUrl.SearchFunction(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, length, buffer, 0, mask, maskOffset);
		}

		internal override void ExtractStore(PdfRenderingSurface sourceSurface, Int32 sourceX, Int32 sourceY, Int32 width, Int32 height, Int32 destX, Int32 destY, IMaskRenderingSurface maskSurface, Int32 maskY)
		{
			Byte[][] source = (sourceSurface as PdfStripRenderingSurface<Byte>).Bitmap;
			Int32 sty = sourceX;
			Int32 sll = 0;
			Byte[][] mask;
			// A null mask surface is replaced by one all-0xff row that every line reuses (sll 0,
			// offset 0); otherwise line i reads mask row i from offset sourceX. If the source is
			// not a PdfStripRenderingSurface<Byte>, the as cast yields null and reading Bitmap
			// throws.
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

			for (Int32 i = 0; i < height; i++)
			{
				currentUrl.SearchFunction(surface.Bitmap[i + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 4, width, source[i + sourceY - sourceSurface.Bounds.Y1], sourceX * 4, mask[i * sll], sty);
			}
		}
	}
}
