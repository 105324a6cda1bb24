/*
 * Exposes the wrapped PdfGray8StripRenderingSurface as the mask surface, and in FreeForm copies
 * each span of the converter's current row from converter.nodeDisposed into that surface's bitmap,
 * offset by the surface bounds.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac {
	
	internal class DirectoryEditor : NodeSet {
		private PdfGray8StripRenderingSurface surface;

		internal DirectoryEditor(PdfGray8StripRenderingSurface surface) {
			this.surface = surface;
		}

		internal override IMaskRenderingSurface UncheckView() {
			return surface;
		}

		internal override void FreeForm(ComponentConverter converter) {
			int row = converter.UncheckActivator;
			// Spans are read at indices 1 through IncreaseCommand() inclusive; index 0 is never
			// read.
			for (int count = converter.IncreaseCommand(), i = 1; i <= count; i++) {
				TextFileStream span = converter.parentTimer[i];
				System.Buffer.BlockCopy(converter.nodeDisposed, span.rootVersion, surface.Bitmap[row - surface.Bounds.Y1], span.versionMap - surface.Bounds.X1, span.uriLength);
			}
		}
	}
}
