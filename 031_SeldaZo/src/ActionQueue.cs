/*
 * Writes into a byte surface that holds 4 bytes per pixel, always through lockHeader.CopyBookmark.
 * There are three kinds of input: coverage spans of a scanline, runs of packed int colors with
 * per-pixel coverage, and rows copied from another byte surface under an optional gray mask. Each
 * write turns a surface coordinate into a byte offset: subtract Bounds.X1 and Bounds.Y1, multiply
 * the row by pathCount, and scale the result by 4.
 */
namespace SeldaZo {
	internal class ActionQueue : StoreTree {
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		/// <summary>
		/// Scratch row reused by every DisableQueue call. It holds BufferPixels pixels, so count
		/// there must not exceed 32768.
		/// </summary>
		private byte [] pixelBuffer;

		private const int BufferPixels = 32768;

		internal ActionQueue (MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface) {
			this.surface = surface;
			pixelBuffer = new byte [4 * BufferPixels];
		}

		internal override void DeleteNetwork (DeploymentFactory scanline) {
			int y = scanline.ExitIcon;

			// Spans are read from index 1 up to CheckDevice()'s count. Example: y = 10, Bounds.Y1
			// = 0, pathCount = 100, span start 5 and X1 = 0 give byte offset (10 * 100 + 5) * 4 =
			// 4020.
			for (int spanCount = scanline.CheckDevice (), k = 1; k <= spanCount; k++) {
				MenuOptions span = scanline.categoryInstance [k];

				lockHeader.CopyBookmark (
					surface.Bitmap,
					((y - surface.Bounds.Y1) * surface.pathCount + (span.windowToken - surface.Bounds.X1)) * 4,
					span.childAddress,
					scanline.handlerAvailable,
					scanline.messageLength,
					span.nodeList
				);
			}
		}

		internal override void DisableQueue (int x, int y, int count, int [] colors, int colorOffset, byte [] coverage, int coverageOffset) {
			// Bits 16–23 land in byte 0, bits 8–15 in byte 1, bits 0–7 in byte 2 and the top byte
			// in byte 3, so 0x80FF2010 becomes FF 20 10 80.
			for (int k = 0; k < count; ++k) {
				pixelBuffer [4 * k + 3] = (byte) (colors [colorOffset + k] >> 24 & 255);
				pixelBuffer [4 * k] = (byte) (colors [colorOffset + k] >> 16 & 255);
				pixelBuffer [4 * k + 1] = (byte) (colors [colorOffset + k] >> 8 & 255);
				pixelBuffer [4 * k + 2] = (byte) (colors [colorOffset + k] & 255);
			}

			lockHeader.CopyBookmark (
				surface.Bitmap,
				((y - surface.Bounds.Y1) * surface.pathCount + (x - surface.Bounds.X1)) * 4,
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

			// A null mask becomes one row of 255s read with stride 0 from start 0, so every copied
			// row reuses it as full coverage.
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
				lockHeader.CopyBookmark (
					surface.Bitmap,
					((k + targetY - surface.Bounds.Y1) * surface.pathCount + (targetX - surface.Bounds.X1)) * 4,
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
