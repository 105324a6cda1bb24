/*
 * Blends into a PdfByteRenderingSurface that stores 2 bytes per pixel, gray then alpha, so byte
 * offsets are pixel offsets times 2. PrintFile converts ARGB ints into that format in a staging
 * buffer before blending, and UncheckPlugin converts a single color the same way. IncreaseAspect
 * copies a rectangle from another 2-byte surface row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class WindowLoader : BookmarkCollection
	{
		private PdfByteRenderingSurface surface;
		private byte[] spanBuffer;
		private const int MaxSpanLength = 16384;
		internal WindowLoader(PdfByteRenderingSurface surface)
			: base()
		{
			this.surface = surface;
			// 32768 bytes give 2 bytes for each of up to 16384 pixels, which limits the span
			// length PrintFile accepts.
			spanBuffer = new byte[32768];
		}
		internal override int UncheckPlugin(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			// Gray is the plain average of the three channels. Example: 0x80FF0000 has alpha 0x80
			// and gray 255 / 3 = 85, so the result is 0x8055.
			byte gray = (byte)((red + green + blue) / 3);
			return (alpha << 8) | gray;
		}
		internal override void ExtractRegistry(SymbolHelper scanline)
		{
			int y = scanline.RemoveWindow;
			int spanCount = scanline.GeneratePartition();
			for (int i = 1; i <= spanCount; i++)
			{
				FunctionInvoker span = scanline.propStoreDisposed[i];
				keywordsList.FormatMethod(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.firstHandler + (span.handlerDisposed - surface.Bounds.X1)) * 2, span.logID, scanline.previousData, scanline.propStoreHandle, span.variable);
			}
		}
		internal override void PrintFile(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			byte red, green, blue, alpha;
			for (int i = 0; i < length; i++)
			{
				alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				blue = (byte)(colors[colorOffset + i] & 0xFF);
				spanBuffer[2 * i] = (byte)((red + green + blue) / 3);
				spanBuffer[2 * i + 1] = alpha;
			}
			// The colors are packed from spanBuffer index 0, and the read starts there too.
			this.keywordsList.FormatMethod(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.firstHandler + (x - surface.Bounds.X1)) * 2, length, spanBuffer, 0, covers, coverOffset);
		}
		internal override void IncreaseAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int coverStart = sourceX;
			int coverStride = source.firstHandler;
			byte[] covers;
			// Without a mask, one row of 255 covers is reused for every row through stride 0. With
			// a mask, covers start at row * source width + sourceX.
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
				this.keywordsList.FormatMethod(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.firstHandler + (destX - surface.Bounds.X1)) * 2, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.firstHandler + sourceX) * 2, covers, row * coverStride + coverStart);
			}
		}
	}
}
