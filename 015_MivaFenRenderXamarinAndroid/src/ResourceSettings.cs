/*
 * Writes into a PdfStripRenderingSurface<byte> that holds one byte array per row, with pixel x at
 * byte (x - Bounds.X1) * 4 of row y - Bounds.Y1. Span segments, ARGB runs and rectangles from
 * another strip surface go through categoryID.PublishDevice one row at a time. Each call also gets
 * a source array, its offset and a mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ResourceSettings : StreamToken
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] buffer;
		/// <summary>
		/// Capacity of buffer in pixels, at four bytes each, so Replace needs count of at most
		/// 65536.
		/// </summary>
		private const int BufferSize = 65536;

		internal ResourceSettings(PdfStripRenderingSurface<byte> surface)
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
				// Segments run from index 1 to ShowMenu() inclusive; each passes its x as a byte
				// offset, childReason as pixel count and uriLength as the start within
				// span.filterSet.
				categoryID.PublishDevice(surface.Bitmap[y - surface.Bounds.Y1], (segment.rootSyncObject - surface.Bounds.X1) * 4, segment.childReason, span.windowMap, span.filterSet, segment.uriLength);
			}
		}

		internal override void Replace(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] & 0xFF000000) >> 24);
				// ARGB integers are staged as R, G, B, A bytes, so the source here uses the same
				// four-byte pixel layout as the destination.
				buffer[4 * i] = (byte)((pixels[pixelOffset + i] & 0xFF0000) >> 16);
				buffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] & 0xFF00) >> 8);
				buffer[4 * i + 2] = (byte)((pixels[pixelOffset + i] & 255) >> 0);
			}
			// The buffer is filled from index 0 and is read from index 0.
			categoryID.PublishDevice(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, count, buffer, 0, mask, maskOffset);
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
				// Without a mask, maskRowStep stays 0, so all rows share one row of 255s read from
				// offset 0.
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
				categoryID.PublishDevice(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 4, width, sourceBitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskBitmap[row * maskRowStep], maskOffset);
			}
		}
	}
}
