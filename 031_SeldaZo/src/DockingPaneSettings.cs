/*
 * Blends colors into a byte surface through parentNames.DeleteMenu, converting packed ARGB into
 * gray and alpha pairs. Destination offsets are passed as pixel indices, (y - Y1) * Width + (x -
 * X1). Source colors are laid out at two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class DockingPaneSettings : TreeNodeType {
		PdfByteRenderingSurface surface;
		byte[] lineBuffer;
		const int MaxPixels = 16384;
		internal DockingPaneSettings(PdfByteRenderingSurface surface) {
			this.surface = surface;
			lineBuffer = new byte[MaxPixels * 2];
		}
		/// <summary>
		/// Gray is the truncated mean of red, green and blue. For example, 10, 20 and 31 give 20,
		/// which is returned in the low byte below alpha.
		/// </summary>
		internal override int InsertAction(int color) {
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			byte Gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | Gray;
		}
		internal override void ListVector(NodeDesigner scanline) {
			int y = scanline.AttachQueue;
			// Spans are read from index 1 through the scanline's span count. Each passes its
			// absolute start x, its length and its offset into the shared cover buffer.
			for(int spanCount = scanline.EditAssistant(), spanIndex = 1; spanIndex <= spanCount; spanIndex++) {
				ControlSerializer span = scanline.lastSession[spanIndex];
				parentNames.DeleteMenu(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.queryToken - surface.Bounds.X1), span.dataInitialized, scanline.rootOptions,
					scanline.handlerMap, span.currentNames);
			}
		}
		internal override void DetachTeltanex(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			UnpackDeviceColors(length, colors, colorOffset);
			parentNames.DeleteMenu(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, lineBuffer,
				0, covers, coverOffset);
		}
		/// <summary>
		/// Source rows are read at two bytes per pixel. With a mask, the mask row start advances by
		/// source.Width each row; without one, a single row of 255s is reused through a zero
		/// stride.
		/// </summary>
		internal override void DeployCommand(PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[] Bitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int MaskWidth = source.Width;
			byte[] maskBitmap;
			if(mask == null) {
				maskOffset = 0;
				maskStart = 0;
				MaskWidth = 0;
				maskBitmap = new byte[source.Width];
				for(int index = 0; index < source.Width; index++)
					maskBitmap[index] = 255;
			} else
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			for(int row = 0; row < rows; row++)
				parentNames.DeleteMenu(surface.Bitmap, (row + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, Bitmap,
					((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, row * MaskWidth + maskStart);
		}
		/// <summary>
		/// Fills lineBuffer from index 0 with gray and then alpha for each pixel, up to MaxPixels
		/// pixels.
		/// </summary>
		private void UnpackDeviceColors(int length, int[] colors, int offset) {
			for(int index = 0; index < length; index++) {
				byte alpha = (byte)(colors[offset + index] >> 24 & 255);
				byte red = (byte)(colors[offset + index] >> 16 & 255);
				byte green = (byte)(colors[offset + index] >> 8 & 255);
				byte blue = (byte)(colors[offset + index] & 255);
				lineBuffer[2 * index] = (byte)((red + green + blue) / 3);
				lineBuffer[2 * index + 1] = alpha;
			}
		}
	}
}
