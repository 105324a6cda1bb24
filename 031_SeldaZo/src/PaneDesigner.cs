/*
 * Writes through lockHeader.ResolveView into a byte surface whose target offsets are pixel index
 * times 3. The inputs are scanline spans, runs of packed int colors with coverage, and rows of a
 * 4-bytes-per-pixel byte source under an optional gray mask. Source offsets and pixelBuffer stay
 * at 4 bytes per pixel.
 */
namespace SeldaZo {
	internal class PaneDesigner : StoreTree {
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		/// <summary>
		/// Holds up to 16384 pixels at 4 bytes each and is reused by every DisableQueue call, so
		/// count there must not exceed 16384.
		/// </summary>
		private byte [] pixelBuffer;

		private const int BufferPixels = 16384;

		internal PaneDesigner (MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface) {
			this.surface = surface;
			pixelBuffer = new byte [4 * BufferPixels];
		}

		internal override void DeleteNetwork (DeploymentFactory scanline) {
			int y = scanline.ExitIcon;

			for (int spanCount = scanline.CheckDevice (), k = 1; k <= spanCount; k++) {
				MenuOptions span = scanline.categoryInstance [k];

				// Example: y = 2, Y1 = 0, pathCount = 10, span start 4 and X1 = 0 give (2 * 10 +
				// 4) * 3 = 72.
				lockHeader.ResolveView (
					surface.Bitmap,
					((y - surface.Bounds.Y1) * surface.pathCount + (span.windowToken - surface.Bounds.X1)) * 3,
					span.childAddress,
					scanline.handlerAvailable,
					scanline.messageLength,
					span.nodeList
				);
			}
		}

		internal override void DisableQueue (int x, int y, int count, int [] colors, int colorOffset, byte [] coverage, int coverageOffset) {
			// Byte 0 gets bits 16–23, byte 1 gets bits 8–15, byte 2 gets bits 0–7 and byte 3 gets
			// the top byte.
			for (int k = 0; k < count; ++k) {
				pixelBuffer [4 * k + 3] = (byte) (colors [colorOffset + k] >> 24 & 255);
				pixelBuffer [4 * k] = (byte) (colors [colorOffset + k] >> 16 & 255);
				pixelBuffer [4 * k + 1] = (byte) (colors [colorOffset + k] >> 8 & 255);
				pixelBuffer [4 * k + 2] = (byte) (colors [colorOffset + k] & 255);
			}

			lockHeader.ResolveView (
				surface.Bitmap,
				((y - surface.Bounds.Y1) * surface.pathCount + (x - surface.Bounds.X1)) * 3,
				count,
				pixelBuffer,
				0,
				coverage,
				coverageOffset
			);
		}

		internal override void ShowPane (MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int rows, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset) {
			byte [] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.pathCount;
			byte [] maskBitmap;

			// A null mask is one row of 255s read with stride 0 from start 0, giving full coverage
			// for every row.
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
				lockHeader.ResolveView (
					surface.Bitmap,
					((k + targetY - surface.Bounds.Y1) * surface.pathCount + (targetX - surface.Bounds.X1)) * 3,
					width,
					sourceBitmap,
					((k + sourceY - source.Bounds.Y1) * source.pathCount + sourceX) * 4,
					maskBitmap,
					k * maskStride + maskX
				);
			}
		}
	}
}
