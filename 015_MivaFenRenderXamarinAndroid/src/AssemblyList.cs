/*
 * Writes into a flat PdfByteRenderingSurface at four bytes per pixel, with pixel (x, y) at byte
 * ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 4. Span segments, ARGB integer runs and rectangles
 * copied from another surface of the same kind all become calls to categoryID.PublishDevice. Each
 * call gets a destination offset, a pixel count, a source array with its offset, and a mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AssemblyList : StreamToken
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		/// <summary>
		/// Capacity of buffer in pixels, at four bytes each, so Replace needs count of at most
		/// 32768.
		/// </summary>
		private const int BufferSize = 32768;

		internal AssemblyList(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[4 * BufferSize];
		}

		internal override void CheckComponent(ViewOptions span)
		{
			int y = span.AddAspect;
			int count = span.ShowMenu();
			// Segments are read from index 1 through ShowMenu() inclusive; e.g. Bounds X1 = 10, Y1
			// = 20, Width = 100, y = 22 and segment x = 15 give offset (200 + 5) * 4 = 820.
			for (int i = 1; i <= count; i++)
			{
				PackageInfo segment = span.childUrl[i];
				categoryID.PublishDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (segment.rootSyncObject - surface.Bounds.X1)) * 4, segment.childReason, span.windowMap, span.filterSet, segment.uriLength);
			}
		}

		internal override void Replace(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each ARGB integer is staged as bytes in R, G, B, A order.
				buffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] & 0xFF000000) >> 24);
				buffer[4 * i] = (byte)((pixels[pixelOffset + i] & 0xFF0000) >> 16);
				buffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] & 0xFF00) >> 8);
				buffer[4 * i + 2] = (byte)((pixels[pixelOffset + i] & 255) >> 0);
			}
			categoryID.PublishDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, count, buffer, 0, mask, maskOffset);
		}

		internal override void CloneDockingPane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			if (mask != null)
			{
				maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			else
			{
				// With no mask, one row of 255s and a stride of 0 make every copied row read that
				// same row from offset 0.
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = byte.MaxValue;
				}
			}
			for (int row = 0; row < height; row++)
			{
				categoryID.PublishDevice(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBitmap, row * maskStride + maskOffset);
			}
		}
	}
}
