/*
 * Composites pixel runs onto a strip surface whose rows are byte arrays with 3 bytes per pixel,
 * through dataPosition.CloneStore. Packed int colors are first split into lineBuffer at 4 bytes
 * per pixel, and DetachPane copies rows from another strip surface whose pixels take 4 bytes.
 */
namespace MivaFen.Render.Win
{
	class AssistantCollection : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
		const int maxPixels = 65536;
		byte[] lineBuffer;

		internal AssistantCollection (Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			this.lineBuffer = new byte[maxPixels << 2];
		}

		internal override void IncreaseStream (GroupResolver scanline)
		{
			int row;
			int segmentCount;
			ConfigEditor segment;
			int i;
			row = scanline.IncreaseControl;
			segmentCount = scanline.OrderOptions();

			// Segments are indexed from 1 through OrderOptions(). Each column is made relative to
			// Bounds.X1 and multiplied by 3, so x 110 with X1 100 starts at byte 30.
			for (i = 1; i <= segmentCount; i++) {
				segment = scanline.keywordsSet[i];
				dataPosition.CloneStore(this.surface.Bitmap[row - this.surface.Bounds.Y1], ((segment.reasonSet - this.surface.Bounds.X1) * 3), segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
			}
		}

		internal override void ProcessResource (int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			int i;
			for (i = 0; i < count; i++) {
				// The top byte goes to slot 3 and the lower three bytes to slots 0 to 2, so
				// 0x80102030 becomes 10 20 30 80 in hex. The buffer fits 65536 pixels.
				this.lineBuffer[(i << 2) + 3] = ((byte)((colors[colorOffset + i] >> 24) & 0xFF));
				this.lineBuffer[(i << 2) + 0] = ((byte)((colors[colorOffset + i] >> 16) & 0xFF));
				this.lineBuffer[(i << 2) + 1] = ((byte)((colors[colorOffset + i] >> 8) & 0xFF));
				this.lineBuffer[(i << 2) + 2] = ((byte)((colors[colorOffset + i] >> 0) & 0xFF));
			}

			// The buffer offset is 0, since packing starts at index 0.
			this.dataPosition.CloneStore(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.lineBuffer, 0, mask, maskOffset);
		}

		internal override void DetachPane (Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> argbToken;
			byte[][] argb;
			byte[][] gray;
			byte[] whitePixel;
			int i;
			int mapx;
			int indexAlpha;
			int j;

			argbToken = (source as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>);
			argb = argbToken.Bitmap;
			mapx = sourceX;
			indexAlpha = 0;
			// Without a mask, one row of 0xFF bytes stands in for coverage, and because indexAlpha
			// stays 0, every row reads gray[0] from index 0. With a mask, indexAlpha 1 picks mask
			// row j.
			if (mask == null) {
				maskOffset = 0;
				mapx = 0;
				whitePixel = new byte[source.Width];
				for (i = 0; i < whitePixel.Length; i++) {
					whitePixel[i] = 0xFF;
				}
				gray = new byte[1][] { whitePixel };
			}
			else {
				indexAlpha = 1;
				gray = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (j = 0; j < height; j++) {
				this.dataPosition.CloneStore(this.surface.Bitmap[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, argb[j + sourceY - source.Bounds.Y1], (sourceX << 2), gray[j * indexAlpha], mapx);
			}
		}
	}
}
