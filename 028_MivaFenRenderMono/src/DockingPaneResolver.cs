/*
 * Renders into a two-byte-per-pixel byte surface. Each pixel holds a gray level averaged from R, G
 * and B, plus an alpha byte. SplitOutline, DisableToolbar and TestServer all compute byte offsets
 * as ((row - Y1) * rootReason + (column - X1)) * 2 and pass spans to fontHeader.RemoveNode.
 * DisableToolbar first converts ARGB ints into a scratch buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DockingPaneResolver : ImageTable
	{
		PdfByteRenderingSurface s_filter;
		private byte[] selectedItem;
		/// <summary>
		/// The maximum number of pixels one DisableToolbar span may convert into the scratch
		/// buffer.
		/// </summary>
		private const int enableTool = 16384;

		internal DockingPaneResolver(PdfByteRenderingSurface Filter)
		{
			s_filter = Filter;
			selectedItem = new byte[2 * enableTool];
		}

		internal override int NavigatePlugin(int u)
		{
			byte a = (byte)((u >> 24) & 0xFF);
			byte r = (byte)((u >> 16) & 0xFF);
			byte g = (byte)((u >> 8) & 0xFF);
			byte b = (byte)((u >> 0) & 0xFF);

			byte l = (byte)((r + g + b) / 3);

			// Packs alpha into the high byte and gray into the low byte. For 0xFF306090, gray is
			// (48+96+144)/3 = 96, which gives 0xFF60.
			return ((int)a << 8) | ((int)l << 0);
		}

		internal override void SplitOutline(AssemblyInfo s_process)
		{

			int y = s_process.TestDirectory;

			int processed_count = s_process.EditOutline();

			for (int i = 1; i <= processed_count; i++)
			{
				BookmarkTable source = s_process.messageInitialized[i];

				fontHeader.RemoveNode(
				  s_filter.Bitmap,
				  ((y - s_filter.Bounds.Y1) * s_filter.rootReason +
				  (source.fontMap - s_filter.Bounds.X1)) * 2, source.namesMap,
				  s_process.idHandle, s_process.activeCategory, source.pathPosition);
			}
		}

		internal override void DisableToolbar(int fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			// copy to second color resolution buffer
			byte a, r, g, b;
			// Writes gray to even indices and alpha to odd indices of the scratch buffer, starting
			// at 0 for each span.
			for (int i = 0; i < pathPosition; i++)
			{
				a = (byte)((filterDisposed[previousOutput + i] >> 24) & 0xFF);
				r = (byte)((filterDisposed[previousOutput + i] >> 16) & 0xFF);
				g = (byte)((filterDisposed[previousOutput + i] >> 8) & 0xFF);
				b = (byte)((filterDisposed[previousOutput + i] >> 0) & 0xFF);

				selectedItem[2 * i] = (byte)((r + g + b) / 3);
				selectedItem[2 * i + 1] = a;
			}

			this.fontHeader.RemoveNode(
			  s_filter.Bitmap,
			  ((namesMap - s_filter.Bounds.Y1) * s_filter.rootReason +
				(fontMap - s_filter.Bounds.X1)) * 2, pathPosition,
			   selectedItem, 0, fontHeader, rootReason);
		}

		internal override void TestServer(PdfRenderingSurface s_top, int previousOutput, int s_result, int s_scaleFactor, int s_width, int fontHeader, int rootReason, IMaskRenderingSurface maskSurface, int indexTest)
		{
			byte[] dest = (s_top as PdfByteRenderingSurface).Bitmap;
			int clipx = previousOutput;
			int stride = s_top.rootReason;

			byte[] clip;

			// With no mask, one all-255 row is built and stride is set to 0. Every row then reads
			// the same fully open clip.
			if (maskSurface == null)
			{
				indexTest = 0;
				clipx = 0;
				stride = 0;

				clip = new byte[s_top.rootReason];

				for (int i = 0; i < s_top.rootReason; i++)
				{
					clip[i] = 255;
				}
			}
			else
			{
				// With a mask, row i of the clip is found at i*stride + clipx, so stride steps
				// through the mask rows.
				clip = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}

			// Processes s_width rows. Source rows are offset by rootReason, destination rows by
			// s_result, and the source column is the fontHeader parameter.
			for (int i = 0; i < s_width; i++)
			{
				this.fontHeader.RemoveNode(
				  s_filter.Bitmap,
				  ((i + rootReason - s_filter.Bounds.Y1) * s_filter.rootReason + (fontHeader - s_filter.Bounds.X1)) * 2, s_scaleFactor,
				  dest,
				  ((i + s_result - s_top.Bounds.Y1) * s_top.rootReason + previousOutput) * 2,
				  clip, i * stride + clipx);
			}
		}
	}
}
