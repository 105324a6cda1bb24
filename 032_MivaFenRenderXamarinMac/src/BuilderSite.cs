/*
 * Writes rasterized rows into a surface whose bitmap is one flat byte array with four bytes per
 * pixel. Every byte offset is ((row − Bounds.Y1) * lineLength + (x − Bounds.X1)) * 4. Scanline
 * spans, single color rows and rectangles copied from another byte surface all end in
 * windowDisposed.ViewWindow.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BuilderSite : QueueTree
	{
		private PdfByteRenderingSurface surface;

		/// <summary>
		/// Scratch row for DisconnectView at four bytes per color; its 131072 bytes hold 32768
		/// colors, and a larger count overruns it.
		/// </summary>
		private byte[] lineBuffer;

		private const int MaxLineLength = 32768;

		internal BuilderSite(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[131072];
		}

		internal override void DisconnectPage(MemoryStream scanline)
		{
			int y = scanline.UnregisterXmlFile;
			for (int spanCount = scanline.PublishWindow(), i = 1; i <= spanCount; i++)
			{
				EmulatorInvoker span = scanline.firstNode[i];
				// Example: with Bounds at (0,0), lineLength 100, y 2 and span start 5, the offset
				// is (200 + 5) * 4 = 820.
				windowDisposed.ViewWindow(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.lineLength + (span.firstTimer - surface.Bounds.X1)) * 4, span.versionMap, scanline.pathInitialized, scanline.timerInstance, span.outputToken);
			}
		}

		internal override void DisconnectView(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Same unpacking as the other byte painters: the top byte goes last, so 0x80FF4020
				// is stored as FF, 40, 20, 80.
				lineBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				lineBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				lineBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			windowDisposed.ViewWindow(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.lineLength + (x - surface.Bounds.X1)) * 4, count, lineBuffer, 0, coverage, coverageOffset);
		}

		internal override void InsertActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourceBitmap = ((source as PdfByteRenderingSurface).Bitmap);

			int maskOffset = sourceX;
			int maskRowStep = source.lineLength;
			byte[] maskBitmap;
			// Without a mask, maskRowStep 0 and maskOffset 0 make every row read the same line of
			// 255s, which is source.lineLength long.
			if (mask == null)
			{
				maskY = 0;
				maskOffset = 0;
				maskRowStep = 0;
				maskBitmap = new byte[source.lineLength];
				for (int i = 0; i < source.lineLength; i++)
					maskBitmap[i] = 255;
			}
			else
			{
				maskBitmap = ((mask as PdfGray8RenderingSurface).Bitmap);
			}
			// Mask offsets step by source.lineLength per row and are counted in mask bytes, not
			// times four; source offsets use the same formula as the destination, applied to the
			// source bounds.
			for (int row = 0; row < height; row++)
				windowDisposed.ViewWindow(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.lineLength + (destinationX - surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.lineLength + sourceX) * 4, maskBitmap, row * maskRowStep + maskOffset);
		}
	}
}
