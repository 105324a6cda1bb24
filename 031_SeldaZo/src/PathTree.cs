/*
 * Blends colors into a byte surface at three bytes per destination pixel through
 * parentNames.SaveQueue. It handles whole scanlines, single spans of packed ARGB colors, and
 * rectangular copies from a source surface with four bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class PathTree : TreeNodeType {
		PdfByteRenderingSurface surface;
		byte[] lineBuffer;
		const int MaxPixels = 16384;
		internal PathTree(PdfByteRenderingSurface surface) {
			this.surface = surface;
			// Uses four bytes per pixel, so one span can hold at most MaxPixels colors.
			lineBuffer = new byte[MaxPixels * 4];
		}
		internal override void ListVector(NodeDesigner scanline) {
			int y = scanline.AttachQueue;
			for(int spanCount = scanline.EditAssistant(), spanIndex = 1; spanIndex <= spanCount; spanIndex++) {
				ControlSerializer span = scanline.lastSession[spanIndex];
				parentNames.SaveQueue(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.queryToken - surface.Bounds.X1)) * 3, span.dataInitialized, scanline.rootOptions,
					scanline.handlerMap, span.currentNames);
			}
		}
		internal override void DetachTeltanex(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			for(int index = 0; index < length; index++) {
				// Reorders packed ARGB into red, green, blue, alpha. For example, 0x80FF4020
				// becomes 0xFF, 0x40, 0x20, 0x80.
				lineBuffer[4 * index + 3] = (byte)(colors[colorOffset + index] >> 24 & 255);
				lineBuffer[4 * index] = (byte)(colors[colorOffset + index] >> 16 & 255);
				lineBuffer[4 * index + 1] = (byte)(colors[colorOffset + index] >> 8 & 255);
				lineBuffer[4 * index + 2] = (byte)(colors[colorOffset + index] & 255);
			}
			parentNames.SaveQueue(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, length, lineBuffer,
				0, covers, coverOffset);
		}
		internal override void DeployCommand(PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			byte[] Bitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int MaskWidth = source.Width;
			byte[] maskBitmap;
			// Without a mask, one row of 255s sized to the source width is reused for every row by
			// giving it a zero stride and a zero start.
			if(mask == null) {
				maskOffset = 0;
				maskStart = 0;
				MaskWidth = 0;
				maskBitmap = new byte[source.Width];
				for(int index = 0; index < source.Width; index++)
					maskBitmap[index] = 255;
			} else
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			// Source offsets step four bytes per pixel and destination offsets step three.
			for(int row = 0; row < rows; row++)
				parentNames.SaveQueue(surface.Bitmap, ((row + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, length, Bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4,
					maskBitmap, row * MaskWidth + maskStart);
		}
	}
}
