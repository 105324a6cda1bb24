/*
 * Writes coverage straight into a gray surface with one byte per pixel. OrderVector also returns
 * that surface as the mask surface.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class OutlineSet : TreeNodeType {
		PdfGray8RenderingSurface surface;
		internal OutlineSet(PdfGray8RenderingSurface surface) {
			this.surface = surface;
		}
		internal override IMaskRenderingSurface OrderVector() {
			return surface;
		}
		internal override void ListVector(NodeDesigner scanline) {
			int y = scanline.AttachQueue;
			for(int spanCount = scanline.EditAssistant(), spanIndex = 1; spanIndex <= spanCount; spanIndex++) {
				ControlSerializer span = scanline.lastSession[spanIndex];
				// Copies each span's cover bytes from handlerMap into the matching row without
				// blending.
				System.Buffer.BlockCopy(scanline.handlerMap, span.currentNames, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.queryToken - surface.Bounds.X1), span.dataInitialized);
			}
		}
	}
}
