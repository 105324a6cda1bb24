/*
 * Copies scanline coverage bytes straight into an 8-bit gray mask surface, one run at a time;
 * DeployAction hands that same surface back as a mask surface.
 */
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 8bit per pixel (gray mask) pixels provider.
	internal class ConnectionSite : ToolboxEditor
	{
		private PdfGray8RenderingSurface maskSurface;


		internal ConnectionSite(PdfGray8RenderingSurface surface)
		{
			maskSurface = surface;
		}


		internal override IMaskRenderingSurface DeployAction()
		{
			return maskSurface;
		}


        internal override void HideBuilder(DockingPaneStream scanline)
        {
			int y = scanline.NavigateAspect;
			int count = scanline.OrderImage();
            int j = 1;

		    BookmarkTree s;

			// Runs in pathPosition are read from index 1 up to and including the count from
			// OrderImage, so index 0 is never read.
			while (j <= count)
			{
				s = scanline.pathPosition[j];
				// The target index is row-major: (y - Y1)*Width + (x - X1). For example, Y1 0,
				// Width 100, y 2, versionAvailable 5 and X1 0 give 205. generator bytes are copied
				// from nameCollection starting at parentCaption.
				System.Buffer.BlockCopy(scanline.nameCollection, s.parentCaption,
					maskSurface.Bitmap, (y - maskSurface.Bounds.Y1)*maskSurface.Width + (s.versionAvailable - maskSurface.Bounds.X1),
					s.generator);
				j++;
			}
		}
	}
}
