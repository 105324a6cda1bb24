/*
 * Has the same three write paths as the byte surfaces, but on an int-per-pixel surface. Offsets
 * therefore count pixels rather than bytes, and DisableQueue passes the color ints to
 * lockHeader.CopyBookmark unchanged.
 */
namespace SeldaZo {
	internal class ControlSet : StoreTree {
		private MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface;

		internal ControlSet (MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface) => this.surface = surface;

		internal override void DeleteNetwork (DeploymentFactory scanline) {
			int y = scanline.ExitIcon;

			// Offset example: y = 4, Y1 = 2, pathCount = 50, span start 7 and X1 = 0 give 2 * 50 +
			// 7 = 107.
			for (int spanCount = scanline.CheckDevice (), k = 1; k <= spanCount; k++) {
				MenuOptions span = scanline.categoryInstance [k];

				lockHeader.CopyBookmark (
					surface.Bitmap,
					(y - surface.Bounds.Y1) * surface.pathCount + (span.windowToken - surface.Bounds.X1),
					span.childAddress,
					scanline.handlerAvailable,
					scanline.messageLength,
					span.nodeList
				);
			}
		}

		internal override void DisableQueue (int x, int y, int count, int [] colors, int colorOffset, byte [] coverage, int coverageOffset) {
			lockHeader.CopyBookmark (
				surface.Bitmap,
				(y - surface.Bounds.Y1) * surface.pathCount + (x - surface.Bounds.X1),
				count,
				colors,
				colorOffset,
				coverage,
				coverageOffset
			);
		}

		internal override void ShowPane (MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int rows, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset) {
			int [] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.pathCount;
			byte [] maskBitmap;

			// A null mask becomes one row of 255s read with stride 0, so every copied row gets
			// full coverage from the same array.
			if (mask == null) {
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte [source.pathCount];

				for (int i = 0; i < source.pathCount; i++)
					maskBitmap [i] = 255;
			} else {
				maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (int k = 0; k < rows; k++) {
				// Each of the rows iterations copies width ints. Source rows are located through
				// source.Bounds.Y1 and source.pathCount, independent of the target's layout.
				lockHeader.CopyBookmark (
					this.surface.Bitmap,
					(k + targetY - this.surface.Bounds.Y1) * this.surface.pathCount + (targetX - this.surface.Bounds.X1),
					width,
					sourceBitmap,
					(k + sourceY - source.Bounds.Y1) * source.pathCount + sourceX,
					maskBitmap,
					k * maskStride + maskX
				);
			}
		}
	}
}
