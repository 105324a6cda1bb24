/*
 * Copies coverage spans straight into a gray 8-bit surface, with no blending, and exposes that
 * surface as a mask.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class DiskService : ConfigTable
	{
		private PdfGray8RenderingSurface surface;

		internal DiskService(PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface InsertPartition()
		{
			return surface;
		}

		internal override void FindStub(NodeTree scanline)
		{
			int spanY = scanline.SaveSolution;

			int spanCount = scanline.OpenXmlFile();
			int pathPtr = 1;

			while (pathPtr <= spanCount)
			{
				PluginCollection spanX = scanline.queryInitialized[pathPtr];

				// The destination index is row times width plus column, both relative to Bounds.
				// For example, with Y1 10, X1 0 and width 100, a span at y 12, x 5 starts at 205.
				System.Buffer.BlockCopy(scanline.fontCollection, spanX.versionList, surface.Bitmap, (spanY - surface.Bounds.Y1) * surface.Width + (spanX.previousName - surface.Bounds.X1), spanX.nextLog);

				pathPtr++;
			}
		}
	}
}
