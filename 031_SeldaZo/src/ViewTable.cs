/*
 * Wraps a strip surface of int pixel rows and passes rows of it to keywordsCache.EditEmulator.
 * Absolute coordinates become row and column indices by subtracting the surface's Bounds.Y1 and
 * X1. The three overrides cover a list of spans on one row, a single span with a source alpha
 * array, and a block of rows copied into another strip surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ViewTable : TextFileQueue
	{
		private PdfStripRenderingSurface<int> surface;

		internal ViewTable(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}

		internal override void SearchAspect(ConfigCollection info)
		{
			int num = info.PrintDeployment;
			int num2 = info.ToggleSelection();
			// Spans are read from info.firstData at indices 1 through the ToggleSelection result,
			// so index 0 is not visited.
			for (int i = 1; i <= num2; i++)
			{
				StoreSet storeSet = info.firstData[i];
				keywordsCache.EditEmulator(surface.Bitmap[num - surface.Bounds.Y1], storeSet.urlList - surface.Bounds.X1, storeSet.colorHeader, info.filterCollection, info.lastPath, storeSet.propStoreAvailable);
			}
		}

		internal override void DisconnectPage(int x, int y, int length, int[] destination, int destinationOffset, byte[] sourceAlpha, int sourceAlphaOffset)
		{
			this.keywordsCache.EditEmulator(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, length, destination, destinationOffset, sourceAlpha, sourceAlphaOffset);
		}

		internal override void AllocateStub(PdfRenderingSurface destination, int x, int y, int length, int rowCount, int sourceX, int sourceY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[][] bitmap = (destination as PdfStripRenderingSurface<int>).Bitmap;
			int num = x;
			int num2 = 0;
			byte[][] array;
			// Without a mask, one row of 255 bytes as wide as the destination stands in, and num2
			// of 0 makes every row read it from offset 0.
			if (mask == null)
			{
				maskOffset = 0;
				num = 0;
				array = new byte[1][];
				array[0] = new byte[destination.Width];
				for (int i = 0; i < array[0].Length; i++)
				{
					array[0][i] = byte.MaxValue;
				}
			}
			else
			{
				num2 = 1;
				array = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < rowCount; j++)
			{
				// With a mask, row j of the mask is read from offset x, counted from the mask's
				// first row rather than by its Bounds.
				this.keywordsCache.EditEmulator(this.surface.Bitmap[j + sourceY - this.surface.Bounds.Y1], sourceX - this.surface.Bounds.X1, length, bitmap[j + y - destination.Bounds.Y1], x, array[j * num2], num);
			}
		}
	}
}
