/*
 * Writes into a PdfStripRenderingSurface<byte> that holds one byte array per row, with pixel x at
 * byte (x - Bounds.X1) * 3 of row y - Bounds.Y1. Span segments, ARGB runs and rectangles from
 * another strip surface are passed to categoryID.FreeBitmap row by row. Each call also gets a
 * source array, its offset and a mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageProvider : StreamToken
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] buffer;
		/// <summary>
		/// Capacity of buffer in pixels, at four bytes each, so Replace needs count of at most
		/// 65536.
		/// </summary>
		private const int BufferSize = 65536;

		internal ImageProvider(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			buffer = new byte[4 * BufferSize];
		}

		internal override void CheckComponent(ViewOptions span)
		{
			int y = span.AddAspect;
			int count = span.ShowMenu();
			for (int i = 1; i <= count; i++)
			{
				PackageInfo segment = span.childUrl[i];
				categoryID.FreeBitmap(surface.Bitmap[y - surface.Bounds.Y1], (segment.rootSyncObject - surface.Bounds.X1) * 3, segment.childReason, span.windowMap, span.filterSet, segment.uriLength);
			}
		}

		internal override void Replace(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Pixels are staged as R, G, B, A bytes; e.g. 0x80102030 becomes 16, 32, 48, 128.
				buffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] & 0xFF000000) >> 24);
				buffer[4 * i] = (byte)((pixels[pixelOffset + i] & 0xFF0000) >> 16);
				buffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] & 0xFF00) >> 8);
				buffer[4 * i + 2] = (byte)((pixels[pixelOffset + i] & 255) >> 0);
			}
			categoryID.FreeBitmap(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, buffer, 0, mask, maskOffset);
		}

		internal override void CloneDockingPane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskBitmap;
			if (mask != null)
			{
				maskRowStep = 1;
				maskBitmap = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			else
			{
				maskOffset = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[source.Width];
				for (int i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = 255;
				}
			}
			for (int row = 0; row < height; row++)
			{
				// Source offsets step four bytes per pixel while the destination steps three; the
				// mask row follows the copy row only when a mask is given.
				categoryID.FreeBitmap(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3, width, sourceBitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskBitmap[row * maskRowStep], maskOffset);
			}
		}
	}
}
