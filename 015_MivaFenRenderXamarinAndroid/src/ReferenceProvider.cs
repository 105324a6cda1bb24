/*
 * Blends into a PdfByteRenderingSurface at 3 bytes per pixel, with offsets measured from the
 * surface bounds and the row width firstHandler. Scanline spans use the scanline's covers and its
 * single color previousData. PrintFile first repacks ARGB ints into 4-byte staging entries.
 * IncreaseAspect copies a rectangle from another byte surface, read at 4 bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceProvider : BookmarkCollection
	{
		private PdfByteRenderingSurface surface;
		private byte[] spanBuffer;
		private const int MaxSpanLength = 16384;
		internal ReferenceProvider(PdfByteRenderingSurface surface)
			: base()
		{
			this.surface = surface;
			// 65536 bytes give 4 bytes for each of up to 16384 pixels, which limits the length of
			// a PrintFile span.
			spanBuffer = new byte[65536];
		}
		internal override void ExtractRegistry(SymbolHelper scanline)
		{
			int y = scanline.RemoveWindow;
			int spanCount = scanline.GeneratePartition();
			for (int i = 1; i <= spanCount; i++)
			{
				FunctionInvoker span = scanline.propStoreDisposed[i];
				keywordsList.EditActivator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.firstHandler + (span.handlerDisposed - surface.Bounds.X1)) * 3, span.logID, scanline.previousData, scanline.propStoreHandle, span.variable);
			}
		}
		internal override void PrintFile(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// The staging order is red, green, blue, alpha, so the color 0x80FF0000 is stored
				// as 255, 0, 0, 0x80.
				spanBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				spanBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				spanBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				spanBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			// The staging buffer starts at index 0, so it is read from index 0.
			this.keywordsList.EditActivator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.firstHandler + (x - surface.Bounds.X1)) * 3, length, spanBuffer, 0, covers, coverOffset);
		}
		internal override void IncreaseAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int coverStart = sourceX;
			int coverStride = source.firstHandler;
			byte[] covers;
			// Without a mask, every pixel gets full cover: a single row of 255s is read with
			// stride 0, so each row starts at index 0 of the same array. With a mask, covers start
			// at row * source width + sourceX.
			if (mask == null)
			{
				maskOffset = 0;
				coverStart = 0;
				coverStride = 0;
				covers = new byte[source.firstHandler];
				for (int i = 0; i < source.firstHandler; i++)
				{
					covers[i] = 255;
				}
			}
			else
			{
				covers = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				this.keywordsList.EditActivator(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.firstHandler + (destX - surface.Bounds.X1)) * 3, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.firstHandler + sourceX) * 4, covers, row * coverStride + coverStart);
			}
		}
	}
}
