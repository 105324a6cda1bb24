/*
 * Draws into a strip surface of byte rows with three bytes per pixel through the inherited
 * outputToken. Input is coverage spans, runs of packed colors, or another strip surface of the
 * same type. Sources on the color paths are four bytes per pixel, in red, green, blue, alpha
 * order.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
	internal class TreeNodeSet : Activator
	{
		private PdfStripRenderingSurface<byte> surface;

		private byte[] lineBuffer;

		private const int MaxLinePixels = 65536;

		internal TreeNodeSet(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			lineBuffer = new byte[MaxLinePixels * 4];
		}

		internal override void SortOutline(ActivityCollection coverage)
		{
			int row = coverage.ProcessForm;
			int spanCount = coverage.ShowBitmap();
			for (int i = 1; i <= spanCount; i++)
			{
				SolutionList span = coverage.previousNode[i];
				this.outputToken.AddOutline(surface.Bitmap[row - surface.Bounds.Y1], (span.messageInitialized - surface.Bounds.X1) * 3, span.userDataCache, coverage.colorCollection, coverage.valuesMap, span.currentData);
			}
		}

		internal override void PrintDevice(int x, int y, int length, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// ARGB ints are unpacked to red, green, blue and alpha bytes. lineBuffer fits
				// MaxLinePixels, so length must not exceed 65536.
				lineBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				lineBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				lineBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			this.outputToken.AddOutline(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, length, lineBuffer, 0, mask, maskOffset);
		}

		internal override void UnregisterToolbar(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			if (mask == null)
			{
				// Without a mask, one 255-filled row with a step of 0 gives every row full
				// coverage. With a mask, mask row j is used for target row j.
				maskOffset = (maskX = (maskRowStep = 0));
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.filterDisposed];
				for (int i = 0; i < source.filterDisposed; i++)
				{
					maskRows[0][i] = 255;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				// Source offsets use sourceX * 4 within the row, counted from the row start.
				this.outputToken.AddOutline(surface.Bitmap[j + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 3, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[j * maskRowStep], maskX);
			}
		}
	}
}
