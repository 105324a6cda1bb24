/*
 * Renders into a strip surface holding one int per pixel, where each row is its own array. Spans
 * and rows are passed to fontHeader.JoinNode without colour conversion. Rows are picked by
 * subtracting Bounds.Y1, and columns are given relative to Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class QueueTable : ImageTable
	{
		PdfStripRenderingSurface<int> s_filter;

		internal QueueTable(PdfStripRenderingSurface<int> filter)
		{
			s_filter = filter;
		}

		internal override void SplitOutline(AssemblyInfo s_process)
		{

			int y = s_process.TestDirectory;

			int processed_count = s_process.EditOutline();

			for (int i = 1; i <= processed_count; i++)
			{
				BookmarkTable source = s_process.messageInitialized[i];

				fontHeader.JoinNode(
				  s_filter.Bitmap[y - s_filter.Bounds.Y1],
				  source.fontMap - s_filter.Bounds.X1, source.namesMap,
				  s_process.idHandle, s_process.activeCategory, source.pathPosition);
			}
		}

		internal override void DisableToolbar(int fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			this.fontHeader.JoinNode(
			   s_filter.Bitmap[namesMap - s_filter.Bounds.Y1],
			   fontMap - s_filter.Bounds.X1, pathPosition,
			   filterDisposed, previousOutput, fontHeader, rootReason);
		}

		internal override void TestServer(PdfRenderingSurface s_top, int previousOutput, int s_result, int s_scaleFactor, int s_width, int fontHeader, int rootReason, IMaskRenderingSurface maskSurface, int indexTest)
		{
			int[][] dest = (s_top as PdfStripRenderingSurface<int>).Bitmap;
			int clipx = previousOutput;

			int channels = 0;
			byte[][] clip;

			if (maskSurface == null)
			{
				// With no mask, a single all-255 clip row is built and channels stays 0. Then
				// clip[i * channels] is row 0 for every i.
				indexTest = 0;
				clipx = 0;

				clip = new byte[1][]; clip[0] = new byte[s_top.rootReason];

				for (int i = 0; i < s_top.rootReason; i++)
				{
					clip[0][i] = 255;
				}
			}
			else
			{
				// With a mask, channels 1 selects mask row i for destination row i.
				channels = 1;
				clip = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < s_width; i++)
			{
				// The source row is offset by rootReason and the destination row by s_result. The
				// fontHeader parameter gives the source column.
				this.fontHeader.JoinNode(
				  s_filter.Bitmap[i + rootReason - s_filter.Bounds.Y1],
				  fontHeader - s_filter.Bounds.X1, s_scaleFactor, dest[i + s_result - s_top.Bounds.Y1], previousOutput, clip[i * channels], clipx);
			}
		}
	}
}
