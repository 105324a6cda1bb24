/*
 * Writes pixel spans into a PdfStripRenderingSurface<int>, whose Bitmap holds one int array per
 * row. Each method turns page coordinates into surface-relative ones by subtracting Bounds.Y1 from
 * the row and Bounds.X1 from the column, then hands the row, start and source to
 * handlerCache.ConnectSelection.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DriveDictionary : PackageTable
	{
		private PdfStripRenderingSurface<int> surface;
		internal DriveDictionary(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}
		internal override void FindMenuItem(DiskService scanLine)
		{
			int row = scanLine.RegisterXmlFile;
			int count = scanLine.TestXmlFile();
			// Spans are read from index 1 up to the count, so slot 0 is never read.
			for (int i = 1; i <= count; i++)
			{
				CommandStack span = scanLine.lastAddress[i];
				// With Bounds X1 = 10 and Y1 = 100, row 105 and a span starting at x 30 write into
				// Bitmap[5] from column 20.
				this.handlerCache.ConnectSelection(this.surface.Bitmap[row - this.surface.Bounds.Y1], span.propStoreAvailable - this.surface.Bounds.X1, span.handlerEnabled, scanLine.firstSession, scanLine.rootQuery, span.logDisposed);
			}
		}
		internal override void RegisterForm(int x, int y, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			this.handlerCache.ConnectSelection(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, source, sourceOffset, mask, maskOffset);
		}
		internal override void DetachAction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// With no mask, one row of byte.MaxValue values is built and read from column 0, and a
			// row step of 0 reuses it for every row.
			if (mask == null)
			{
				maskX = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.timerInitialized];
				for (int i = 0; i < source.timerInitialized; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				// With a mask, row j of the copy uses mask row j, read from column sourceX.
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				this.handlerCache.ConnectSelection(this.surface.Bitmap[j + destinationY - this.surface.Bounds.Y1], destinationX - this.surface.Bounds.X1, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX, maskRows[j * maskRowStep], maskX);
			}
		}
	}
}
