/*
 * Writes to a byte surface that uses two bytes per pixel: a gray level, which is the average of
 * the three lower color bytes, followed by alpha. Span runs, solid color strips and rectangles
 * copied from another byte surface all go through lastSession.UpdateForm with byte offsets doubled
 * for the pixel size.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SelectionOptions : LineSettings
	{
		MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] pixelBuffer;
		private const int MaxPixelCount = 16384;

		internal SelectionOptions(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;

			// 32768 bytes holds 16384 pixels at two bytes each.
			pixelBuffer = new byte[32768];
		}

		/// <summary>
		/// Packs the top byte above the average of the other three bytes. For example, 0xFF306090
		/// gives (48 + 96 + 144) / 3 = 96, so the result is 0xFF60.
		/// </summary>
		internal override int ReduceAssistant(int color)
		{
			byte x = (byte)((color >> 24) & 0xFF);
			byte g = (byte)((color >> 16) & 0xFF);
			byte b = (byte)((color >> 8) & 0xFF);
			byte a = (byte)(color & 0xFF);
			byte m = (byte)((g + b + a) / 3);
			return (x << 8) | m;
		}

		internal override void DisableQueue(PackageSet span)
		{
			int y = span.CheckStore;
			var runCount = span.NavigateImage();
			for(int index = 1; index <= runCount; index++)
			{
				PackageInvoker run = span.previousVariable[index];

				// Multiplying by 2 turns the pixel index into a byte index for two-byte pixels.
				lastSession.UpdateForm(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.generatorID + (run.logCount - surface.Bounds.X1)) * 2,
					run.activeCaption, span.activeGenerator, span.nextLock, run.keywordsInitialized);
			}
		}

		internal override void UpdateStream(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			for(int index = 0; index < count; index++)
			{
				byte alpha = (byte)((colors[colorOffset + index] >> 24) & 0xFF);
				byte g = (byte)((colors[colorOffset + index] >> 16) & 0xFF);
				byte b = (byte)((colors[colorOffset + index] >> 8) & 0xFF);
				byte a = (byte)(colors[colorOffset + index] & 0xFF);
				byte m = (byte)((g + b + a) / 3);
				
				// Each pixel is staged as gray then alpha, matching the surface layout.
				pixelBuffer[2 * index] = m;
				pixelBuffer[2 * index + 1] = alpha;
			}

			// The source start is 0, matching where staging began.
			this.lastSession.UpdateForm(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.generatorID + (x - surface.Bounds.X1)) * 2, 
				count, pixelBuffer, 0, mask, maskOffset);
		}

		internal override void SaveView(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY,
			int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.generatorID;

			byte[] maskBitmap;
			// Without a mask, a single row of 255 stands in for it.
			if(mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				// A stride of 0 makes every row read that same all-255 row. That row is
				// source.generatorID bytes long.
				maskStride = 0;
				maskBitmap = new byte[source.generatorID];
				for(int index = 0; index < source.generatorID; index++)
				{
					maskBitmap[index] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for(int row = 0; row < height; row++)
			{
				// The source row is offset by its bounds Y1 and sourceX by its bounds X1.
				this.lastSession.UpdateForm(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.generatorID + (destX - surface.Bounds.X1)) * 2,
					width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.generatorID + (sourceX - source.Bounds.X1)) * 2,
					maskBitmap, row * maskStride + maskX);
			}
		}
	}
}
