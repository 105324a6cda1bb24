/*
 * Blends colors into a surface that stores one int per pixel, through parentNames.EnableTextFile.
 * Every offset is therefore a pixel index, (y - Y1) * Width + (x - X1). Packed colors are passed
 * through without conversion.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class TreeNodeStream : TreeNodeType {
		PdfIntRenderingSurface surface;
		internal TreeNodeStream(PdfIntRenderingSurface surface) {
			this.surface = surface;
		}
		internal override void ListVector(NodeDesigner scanline) {
			int y = scanline.AttachQueue;
			// Each span from slot 1 onward passes its start, its length and its cover offset,
			// together with the scanline's color.
			for(int spanCount = scanline.EditAssistant(), spanIndex = 1; spanIndex <= spanCount; spanIndex++) {
				ControlSerializer span = scanline.lastSession[spanIndex];
				parentNames.EnableTextFile(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.queryToken - surface.Bounds.X1), span.dataInitialized, scanline.rootOptions,
					scanline.handlerMap, span.currentNames);
			}
		}
		internal override void DetachTeltanex(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset) {
			parentNames.EnableTextFile(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colors, colorOffset,
				covers, coverOffset);
		}
		internal override void DeployCommand(PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
			int[] Bitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskStart = sourceX;
			int MaskWidth = source.Width;
			byte[] maskBitmap;
			// A missing mask becomes one row of 255s at the source width, reused for each row
			// through a zero stride and a zero start.
			if(mask == null) {
				maskOffset = 0;
				maskStart = 0;
				MaskWidth = 0;
				maskBitmap = new byte[source.Width];
				for(int index = 0; index < source.Width; index++)
					maskBitmap[index] = 255;
			} else
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			// Source rows start at sourceX within each row of the int bitmap.
			for(int row = 0; row < rows; row++)
				parentNames.EnableTextFile(surface.Bitmap, ((row + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)), length, Bitmap,
					(row + sourceY - source.Bounds.Y1) * source.Width + sourceX, maskBitmap, row * MaskWidth + maskStart);
		}
	}
}
