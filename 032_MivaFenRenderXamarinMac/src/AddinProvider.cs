/*
 * Writes spans and image blocks into a PdfByteRenderingSurface whose flat bitmap uses 3 bytes per
 * pixel. Each method turns a surface position into a byte offset by subtracting the bounds origin,
 * then hands the data to currentUrl.PrintStore.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac;

internal class AddinProvider : EditorHelper
{
	private PdfByteRenderingSurface surface;

	private byte[] spanBuffer;

	private const int MaxSpanLength = 16384;

	internal AddinProvider(PdfByteRenderingSurface surface)
	{
		this.surface = surface;
		// Holds 4 bytes per pixel for MaxSpanLength pixels: 16384 × 4 = 65536.
		spanBuffer = new byte[65536];
	}

	internal override void SelectProcess(NodeProvider scanLine)
	{
		int y = scanLine.AddSelection;
		int count = scanLine.QuoteFile();
		// Spans run from index 1 to QuoteFile(). Offset example: Bounds (10,20), Width 100, y 22,
		// x 15 gives ((2×100)+5)×3 = 615.
		for (int i = 1; i <= count; i++)
		{
			BookmarkEditor span = scanLine.lineAvailable[i];
			currentUrl.PrintStore(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + span.optionsDisposed - surface.Bounds.X1) * 3, span.nextOptions, scanLine.windowCollection, scanLine.propStoreLength, span.pathMap);
		}
	}

	internal override void SplitAspect(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
	{
		for (int i = 0; i < length; i++)
		{
			// Bytes go out in R, G, B, A order; the & 0xFF drops the sign extension that a
			// negative color would carry into the alpha.
			spanBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
			spanBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
			spanBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
			spanBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
		}
		currentUrl.PrintStore(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + x - surface.Bounds.X1) * 3, length, spanBuffer, 0, coverage, coverageOffset);
	}

	internal override void ExtractStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
	{
		byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
		int maskStart = sourceX;
		int maskRowStep = source.Width;
		byte[] maskPixels;
		if (mask == null)
		{
			maskStart = 0;
			maskRowStep = 0;
			// With no mask, one all-255 row is reused for every line because maskRowStep is 0.
			// Source offsets use 4 bytes per pixel.
			maskPixels = new byte[source.Width];
			for (int i = 0; i < source.Width; i++)
			{
				maskPixels[i] = byte.MaxValue;
			}
		}
		else
		{
			maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
		}
		for (int i = 0; i < height; i++)
		{
			currentUrl.PrintStore(surface.Bitmap, ((i + destinationY - surface.Bounds.Y1) * surface.Width + destinationX - surface.Bounds.X1) * 3, width, sourcePixels, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, i * maskRowStep + maskStart);
		}
	}
}
