/*
 * Stores coverage spans straight into a gray8 strip surface whose Bitmap is an array of rows, and
 * hands that surface out as a mask through InsertResource.
 */
namespace SeldaZo {
	internal class ActivityEventArgs : StoreTree {
		MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
		internal ActivityEventArgs (MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface) => this.surface = surface;
		internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface InsertResource () => surface;
		internal override void DeleteNetwork (DeploymentFactory scanline) {
			int y = scanline.ExitIcon;
			for (int spanCount = scanline.CheckDevice (), k = 1; k <= spanCount; k++) {
				MenuOptions span = scanline.categoryInstance [k];
				// Overwrites rather than blends: childAddress bytes from messageLength at nodeList
				// go into row y - Y1 at column windowToken - X1.
				System.Buffer.BlockCopy(scanline.messageLength, span.nodeList, surface.Bitmap [y - surface.Bounds.Y1], span.windowToken - surface.Bounds.X1, span.childAddress);
			}
		}
	}
}
