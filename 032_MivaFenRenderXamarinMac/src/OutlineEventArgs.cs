/*
 * Draws into a PdfGray8StripRenderingSurface whose bitmap is an array of rows, each holding a gray
 * byte and then an alpha byte per pixel. Colors are reduced to gray by averaging red, green and
 * blue. Spans, solid runs and image blocks all pick the row for y, compute an x offset relative to
 * the bounds and pass both to currentUrl.InsertToolbox.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac;

internal class OutlineEventArgs : EditorHelper
{
	private PdfGray8StripRenderingSurface surface;

	private byte[] spanBuffer;

	private const int MaxSpanLength = 65536;

	internal OutlineEventArgs(PdfGray8StripRenderingSurface surface)
	{
		this.surface = surface;
		// Holds two bytes per pixel for MaxSpanLength pixels: 65536 × 2 = 131072.
		spanBuffer = new byte[131072];
	}

	internal override int InsertPlugin(int color)
	{
		byte alpha = (byte)((color >> 24) & 0xFF);
		byte red = (byte)((color >> 16) & 0xFF);
		byte green = (byte)((color >> 8) & 0xFF);
		byte blue = (byte)(color & 0xFF);
		byte gray = (byte)((red + green + blue) / 3);
		// Example: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, so the method returns
		// 0x8055.
		return (alpha << 8) | gray;
	}

	internal override void SelectProcess(NodeProvider scanLine)
	{
		int y = scanLine.AddSelection;
		int count = scanLine.QuoteFile();
		byte[][] rows = surface.Bitmap;
		// Spans are 1-based and run from index 1 up to QuoteFile().
		for (int i = 1; i <= count; i++)
		{
			BookmarkEditor span = scanLine.lineAvailable[i];
			currentUrl.InsertToolbox(rows[y - surface.Bounds.Y1], span.optionsDisposed - surface.Bounds.X1, span.nextOptions, scanLine.windowCollection, scanLine.propStoreLength, span.pathMap);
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
		byte[][] rows = surface.Bitmap;
		currentUrl.InsertToolbox(rows[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, spanBuffer, 0, coverage, coverageOffset);
	}

	internal override void ExtractStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
	{
		byte[][] sourceRows = (source as ToolbarLayout).Bitmap;
		int maskStart = sourceX;
		int maskRowStep = 0;
		byte[][] maskRows;
		if (mask == null)
		{
			maskStart = 0;
			maskRows = new byte[1][];
			maskRows[0] = new byte[source.Width];
			// With no mask, a single all-255 row is shared by every line because maskRowStep stays
			// 0. With a mask, row i is used.
			for (int i = 0; i < maskRows[0].Length; i++)
			{
				maskRows[0][i] = byte.MaxValue;
			}
		}
		else
		{
			maskRowStep = 1;
			maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
		}
		byte[][] destinationRows = surface.Bitmap;
		for (int i = 0; i < height; i++)
		{
			// The source offset scales sourceX by 2, which matches two bytes per source pixel.
			currentUrl.InsertToolbox(destinationRows[i + destinationY - surface.Bounds.Y1], destinationX - surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskStart);
		}
	}
}
