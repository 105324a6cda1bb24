/*
 * Blends colors into a byte surface that stores two bytes per pixel: a gray level followed by
 * alpha. Whole scanlines of spans, single spans of packed ARGB colors, and rectangular copies from
 * another byte surface all reach parentNames.FindCondition. Each passes a destination byte offset
 * of ((y - Y1) * Width + (x - X1)) * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class ClientContext : TreeNodeType {
		PdfByteRenderingSurface surface;
		byte[] lineBuffer;
		const int MaxPixels = 16384;
		internal ClientContext(PdfByteRenderingSurface surface) {
			this.surface = surface;
			lineBuffer = new byte[MaxPixels * 2];
		}
		/// <summary>
		/// Puts gray in the low byte and alpha in the next byte. Red 200, green 100, blue 0 and
		/// alpha 255 give gray 100 and the result 65380.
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
			// Span slots start at index 1. Each span passes its start x, its length and its cover
			// offset, together with the scanline's one color and its cover buffer.
			for(int spanCount = scanline.EditAssistant(), spanIndex = 1; spanIndex <= spanCount; spanIndex++) {
				ControlSerializer span = scanline.lastSession[spanIndex];
				parentNames.FindCondition(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.queryToken - surface.Bounds.X1)) * 2, span.dataInitialized, scanline.rootOptions,
					scanline.handlerMap, span.currentNames);
			}
		}
		/// <summary>
		/// Colors are unpacked into lineBuffer from index 0, and the blend reads it from
		/// index 0.
		/// </summary>
		internal override void DetachTeltanex(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			UnpackDeviceColors(length, colors, colorOffset);
			parentNames.FindCondition(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, length, lineBuffer,
				0, covers, coverOffset);
		}
		internal override void DeployCommand(PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[] Bitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int MaskWidth = source.Width;
			byte[] maskBitmap;
			// Without a mask, one row of 255s is built and the mask stride is set to zero, so
			// every row reads that same row from offset 0.
			if(mask == null) {
				maskOffset = 0;
				maskStart = 0;
				MaskWidth = 0;
				maskBitmap = new byte[source.Width];
				for(int index = 0; index < maskBitmap.Length; index++)
					maskBitmap[index] = 255;
			} else
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			for(int row = 0; row < rows; row++)
				parentNames.FindCondition(surface.Bitmap, ((row + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, length, Bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2,
					maskBitmap, row * MaskWidth + maskStart);
		}
		/// <summary>
		/// Writes gray and alpha pairs. The length must not exceed MaxPixels, or the index runs
		/// past the end of the buffer.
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
