/*
 * Writes rasterized rows into a strip surface of byte rows at four bytes per destination pixel.
 * Scanline spans, color rows and rectangles copied from another byte strip surface go to
 * windowDisposed.ViewWindow, with the row chosen as y minus surface.Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessService : QueueTree
	{
		private PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// Scratch row of 262144 bytes, room for 65536 colors at four bytes each.
		/// </summary>
		private byte[] lineBuffer;

		private const int MaxLineLength = 65536;

		internal ProcessService(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			lineBuffer = new byte[262144];
		}

		internal override void DisconnectPage(MemoryStream scanline)
		{
			int y = scanline.UnregisterXmlFile;
			for (int spanCount = scanline.PublishWindow(), i = 1; i <= spanCount; i++)
			{
				EmulatorInvoker span = scanline.firstNode[i];
				// Byte offset within the row is (x − Bounds.X1) * 4, e.g. x 10 with X1 2 gives 32.
				windowDisposed.ViewWindow(surface.Bitmap[y - surface.Bounds.Y1], (span.firstTimer - surface.Bounds.X1) * 4, span.versionMap, scanline.pathInitialized, scanline.timerInstance, span.outputToken);
			}
		}

		internal override void DisconnectView(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// The top byte goes last: 0x80FF4020 becomes FF, 40, 20, 80.
				lineBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				lineBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				lineBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			windowDisposed.ViewWindow(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, count, lineBuffer, 0, coverage, coverageOffset);
		}

		internal override void InsertActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] sourceRows = ((source as PdfStripRenderingSurface<byte>).Bitmap);

			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, row 0 of 255s is reused for every row via maskRowStep 0.
			if (mask == null)
			{
				maskY = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.lineLength];
				for (int i = 0; i < source.lineLength; i++)
					maskRows[0][i] = 255;
			}
			else
			{
				maskRowStep = 1;
				maskRows = ((mask as PdfGray8StripRenderingSurface).Bitmap);
			}
			// With a mask, mask row number row is read from offset sourceX, and source bytes start
			// at sourceX * 4.
			for (int row = 0; row < height; row++)
				windowDisposed.ViewWindow(surface.Bitmap[row + destinationY - surface.Bounds.Y1], (destinationX - surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
		}
	}
}
