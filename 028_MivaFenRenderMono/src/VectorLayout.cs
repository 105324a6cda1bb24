/*
 * Writes pixels onto an int bitmap surface through fontHeader.JoinNode. Every destination index is
 * (y - Bounds.Y1) * rootReason + (x - Bounds.X1). With Y1 = 20, X1 = 10 and rootReason 100, pixel
 * (15, 22) lands at index 205.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class VectorLayout : ImageTable
	{
		private PdfIntRenderingSurface pdfRenderingSurface;

		internal VectorLayout(PdfIntRenderingSurface pdfRenderingSurface)
		{
			this.pdfRenderingSurface = pdfRenderingSurface;
		}

		/// <summary>
		/// Emits each span that AssemblyInfo stored for its current row. Spans start at index 1
		/// because AssemblyInfo increments its count before filling the first one.
		/// </summary>
		internal override void SplitOutline(AssemblyInfo ras)
		{

			int iy = ras.TestDirectory;



			int num = ras.EditOutline();


			var filler = this.fontHeader;


			for (int i = 1; i <= num; i++) {
				BookmarkTable currentSpan = ras.spans[i];
				
				filler.JoinNode(pdfRenderingSurface.Bitmap, ((iy - pdfRenderingSurface.Bounds.Y1) * pdfRenderingSurface.rootReason) + (currentSpan.fontMap - pdfRenderingSurface.Bounds.X1), currentSpan.namesMap, ras.spanCount, ras.mask, currentSpan.pathPosition);
			}
		}

        internal override void DisableToolbar(int x, int y, int count, int[] srcData, int srcOffset, byte[] mask, int maskOffset)
		{
            this.fontHeader.JoinNode(this.pdfRenderingSurface.Bitmap, ((y - this.pdfRenderingSurface.Bounds.Y1) * this.pdfRenderingSurface.rootReason) + (x - this.pdfRenderingSurface.Bounds.X1), count, srcData, srcOffset, mask, maskOffset);
		}

		/// <summary>
		/// Copies a width × height block from source row by row, and each row is clipped by a mask
		/// row.
		/// </summary>
		internal override void TestServer(PdfRenderingSurface source, int sx, int sy, int width, int height, int dx, int dy, IMaskRenderingSurface clipRegion, int clipRegionOffset)
		{

			int[] srcBitmap = (source as PdfIntRenderingSurface).Bitmap;
			int clipX = sx;
			int clipLineInc = source.rootReason;
			byte[] clipBuf;
			// Without a clip region, one row of 255 values is built and reused for every row,
			// because the line increment is 0.
			if (clipRegion == null)
			{
				clipRegionOffset = 0;
				clipX = 0;
				clipLineInc = 0;
				clipBuf = new byte[source.rootReason];
				for (int clipIndex = 0; clipIndex < source.rootReason; clipIndex++)
				{
					clipBuf[clipIndex] = 255;
				}
			}
			else
			{
				clipBuf = (clipRegion as PdfGray8RenderingSurface).Bitmap;
			}

            for (int j = 0; j < height; j++) {
			    this.fontHeader.JoinNode(this.pdfRenderingSurface.Bitmap, ((j + dy - this.pdfRenderingSurface.Bounds.Y1) * this.pdfRenderingSurface.rootReason) + (dx - this.pdfRenderingSurface.Bounds.X1), width, srcBitmap, ((j + sy - source.Bounds.Y1) * source.rootReason) + sx, clipBuf, (j * clipLineInc) + clipX);
            }
		}
	}
}
