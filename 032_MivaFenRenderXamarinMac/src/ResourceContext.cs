/*
 * Renders into a PdfByteRenderingSurface that stores two bytes per pixel, gray then alpha, in one
 * flat array. Colors are reduced to gray by averaging red, green and blue. Each method converts a
 * surface position to a byte offset by subtracting the bounds origin, multiplying the row by Width
 * and doubling. It then passes the data to currentUrl.BatchBuildSelection.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac;

internal class ResourceContext : EditorHelper
{
	private PdfByteRenderingSurface surface;

	private byte[] spanBuffer;

	private const int MaxSpanLength = 16384;

	internal ResourceContext(PdfByteRenderingSurface surface)
	{
		this.surface = surface;
		// Sized for MaxSpanLength pixels at two bytes each: 16384 × 2 = 32768.
		spanBuffer = new byte[32768];
	}

	internal override int InsertPlugin(int color)
	{
		byte alpha = (byte)((color >> 24) & 0xFF);
		byte red = (byte)((color >> 16) & 0xFF);
		byte green = (byte)((color >> 8) & 0xFF);
		byte blue = (byte)(color & 0xFF);
		// The integer average truncates: red 10, green 10 and blue 11 give 31 / 3 = 10.
		byte gray = (byte)((red + green + blue) / 3);
		return (alpha << 8) | gray;
	}

	internal override void SelectProcess(NodeProvider scanLine)
	{
		int y = scanLine.AddSelection;
		int count = scanLine.QuoteFile();
		// Offset example: Bounds (0,5), Width 50, y 7, x 3 gives ((2×50)+3)×2 = 206.
		for (int i = 1; i <= count; i++)
		{
			BookmarkEditor span = scanLine.lineAvailable[i];
			currentUrl.BatchBuildSelection(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + span.optionsDisposed - surface.Bounds.X1) * 2, span.nextOptions, scanLine.windowCollection, scanLine.propStoreLength, span.pathMap);
		}
	}

	internal override void SplitAspect(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
	{
		for (int i = 0; i < length; i++)
		{
			int color = colors[colorOffset + i];
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			spanBuffer[2 * i] = (byte)((red + green + blue) / 3);
			spanBuffer[2 * i + 1] = alpha;
		}
		currentUrl.BatchBuildSelection(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + x - surface.Bounds.X1) * 2, length, spanBuffer, 0, coverage, coverageOffset);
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
			maskPixels = new byte[source.Width];
			// With no mask, one all-255 row of source.Width bytes is reused for every line because
			// both maskStart and maskRowStep are zero.
			for (int i = 0; i < maskPixels.Length; i++)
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
			// The source offset is also doubled, since the source bitmap is read at two bytes per
			// pixel.
			currentUrl.BatchBuildSelection(surface.Bitmap, ((i + destinationY - surface.Bounds.Y1) * surface.Width + destinationX - surface.Bounds.X1) * 2, width, sourcePixels, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, i * maskRowStep + maskStart);
		}
	}
}
