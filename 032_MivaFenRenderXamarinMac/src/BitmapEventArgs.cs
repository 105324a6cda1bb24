/*
 * Writes rasterized rows into a strip surface, whose bitmap is an array of byte rows, and
 * addresses each destination pixel as three bytes. A QueueTree caller hands it one of three
 * inputs: a finished scanline of spans (DisconnectPage), one row of per-pixel colors with coverage
 * (DisconnectView), or a rectangle copied from another byte strip surface (InsertActivator). In
 * every case the destination row is y minus surface.Bounds.Y1, and the work goes to
 * windowDisposed.OpenDomain.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BitmapEventArgs : QueueTree
	{
		private PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// Scratch row that DisconnectView unpacks colors into at four bytes per color; its 262144
		/// bytes hold 65536 colors, so a larger count runs past its end.
		/// </summary>
		private byte[] lineBuffer;

		private const int MaxLineLength = 65536;

		internal BitmapEventArgs(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			lineBuffer = new byte[262144];
		}

		internal override void DisconnectPage(MemoryStream scanline)
		{
			int y = scanline.UnregisterXmlFile;
			// Spans are read from firstNode at indices 1 through PublishWindow(), so index 0 is
			// never used.
			for (int spanCount = scanline.PublishWindow(), i = 1; i <= spanCount; i++)
			{
				EmulatorInvoker span = scanline.firstNode[i];
				windowDisposed.OpenDomain(surface.Bitmap[y - surface.Bounds.Y1], (span.firstTimer - surface.Bounds.X1) * 3, span.versionMap, scanline.pathInitialized, scanline.timerInstance, span.outputToken);
			}
		}

		internal override void DisconnectView(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each int is split so that bits 24–31 land last, e.g. 0x80FF4020 becomes the
				// bytes FF, 40, 20, 80.
				lineBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				lineBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				lineBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			// The destination offset counts three bytes per pixel, while lineBuffer is read from
			// index 0 at four bytes per color.
			windowDisposed.OpenDomain(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, lineBuffer, 0, coverage, coverageOffset);
		}

		internal override void InsertActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] sourceRows = ((source as PdfStripRenderingSurface<byte>).Bitmap);

			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, a single row of 255s stands in for every row, because maskRowStep
			// stays 0 and maskOffset becomes 0.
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
			// With a mask, maskRowStep 1 selects mask row number row and maskOffset is sourceX;
			// source bytes start at sourceX * 4 in the source row.
			for (int row = 0; row < height; row++)
				windowDisposed.OpenDomain(surface.Bitmap[row + destinationY - surface.Bounds.Y1], (destinationX - surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
		}
	}
}
