/*
 * Draws into a byte surface with two bytes per pixel, gray then alpha, through the inherited
 * outputToken. Input is coverage spans, converted color runs, or rectangles copied from another
 * surface of the same kind. Byte offsets are ((y - Bounds.Y1) * filterDisposed + (x - Bounds.X1))
 * * 2, so filterDisposed serves as the row width in pixels.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
	internal class MenuItemTree : Activator
	{
		private PdfByteRenderingSurface surface;

		private byte[] lineBuffer;

		private const int MaxLinePixels = 16384;

		internal MenuItemTree(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[MaxLinePixels * 2];
		}

		internal override int UncheckDeployment(int color)
		{
			byte alpha = (byte)(color >> 24 & 0xFF);
			byte red = (byte)(color >> 16 & 0xFF);
			byte green = (byte)(color >> 8 & 0xFF);
			byte blue = (byte)(color & 0xFF);
			// Gray is the plain average of red, green and blue, packed with alpha in the byte
			// above it.
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void SortOutline(ActivityCollection coverage)
		{
			int row = coverage.ProcessForm;
			int spanCount = coverage.ShowBitmap();
			for (int i = 1; i <= spanCount; i++)
			{
				SolutionList span = coverage.previousNode[i];
				// Each span passes its coverage slice in valuesMap, starting at currentData, with
				// the single color from colorCollection.
				this.outputToken.RebuildOptions(surface.Bitmap, ((row - surface.Bounds.Y1) * surface.filterDisposed + (span.messageInitialized - surface.Bounds.X1)) * 2, span.userDataCache, coverage.colorCollection, coverage.valuesMap, span.currentData);
			}
		}

		internal override void PrintDevice(int x, int y, int length, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			// lineBuffer holds MaxLinePixels gray/alpha pairs, so length must not exceed 16384.
			for (int i = 0; i < length; i++)
			{
				byte alpha = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				byte red = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				byte green = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				byte blue = (byte)(colors[colorOffset + i] & 0xFF);
				byte gray = (byte)((red + green + blue) / 3);
				lineBuffer[2 * i] = gray;
				lineBuffer[2 * i + 1] = alpha;
			}
			this.outputToken.RebuildOptions(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.filterDisposed + (x - surface.Bounds.X1)) * 2, length, lineBuffer, 0, mask, maskOffset);
		}

		internal override void UnregisterToolbar(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.filterDisposed;
			byte[] maskPixels;
			// Without a mask, one row of 255s with a row stride of 0 is reused for every row, so
			// each pixel is copied at full coverage.
			if (mask == null)
			{
				maskOffset = (maskX = (maskStride = 0));
				maskPixels = new byte[source.filterDisposed];
				for (int i = 0; i < source.filterDisposed; i++)
				{
					maskPixels[i] = 255;
				}
			}
			else
			{
				maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				this.outputToken.RebuildOptions(surface.Bitmap, ((j + targetY - surface.Bounds.Y1) * surface.filterDisposed + (targetX - surface.Bounds.X1)) * 2, width, sourcePixels, ((j + sourceY - source.Bounds.Y1) * source.filterDisposed + sourceX) * 2, maskPixels, j * maskStride + maskX);
			}
		}
	}
}
