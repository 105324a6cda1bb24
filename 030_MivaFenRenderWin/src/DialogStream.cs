/*
 * Composites pixel runs onto a byte surface with 3 bytes per pixel, held in one array whose rows
 * are surface.Width pixels, through dataPosition.CloneStore. Packed int colors are first split
 * into lineBuffer at 4 bytes per pixel, and DetachPane copies from a byte surface that also uses 4
 * bytes per pixel.
 */
namespace MivaFen.Render.Win
{
	class DialogStream : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		const int maxPixels = 16384;
		byte[] lineBuffer;

		internal DialogStream (Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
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

			for (i = 1; i <= segmentCount; i++) {
				segment = scanline.keywordsSet[i];
				// The offset is (row index * Width + column index) * 3. With Width 100, row 2 and
				// column 5 relative to Bounds, it is 615.
				dataPosition.CloneStore(this.surface.Bitmap, ((((row - this.surface.Bounds.Y1) * this.surface.Width) + (segment.reasonSet - this.surface.Bounds.X1)) * 3), segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
			}
		}

		internal override void ProcessResource (int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			int i;
			for (i = 0; i < count; i++) {
				// The top byte goes to slot 3 and the next three bytes to slots 0 to 2. The buffer
				// fits 16384 pixels at 4 bytes each.
				this.lineBuffer[(i << 2) + 3] = ((byte)((colors[colorOffset + i] >> 24) & 0xFF));
				this.lineBuffer[(i << 2) + 0] = ((byte)((colors[colorOffset + i] >> 16) & 0xFF));
				this.lineBuffer[(i << 2) + 1] = ((byte)((colors[colorOffset + i] >> 8) & 0xFF));
				this.lineBuffer[(i << 2) + 2] = ((byte)((colors[colorOffset + i] >> 0) & 0xFF));
			}

			// The source offset is 0, matching where the buffer was filled starting at index
			// 0.
			this.dataPosition.CloneStore(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 3, count, this.lineBuffer, 0, mask, maskOffset);
		}

		internal override void DetachPane (Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			Rendering.RenderingSurfaces.PdfByteRenderingSurface argbToken;
			byte[] argb;
			byte[] gray;
			byte[] whitePixel;
			int widthGray;
			int mapx;
			int i;
			int j;

			argbToken = (source as Rendering.RenderingSurfaces.PdfByteRenderingSurface);
			argb = argbToken.Bitmap;
			mapx = sourceX;
			widthGray = source.Width;
			// Without a mask, widthGray and mapx are 0, so every row reads the same all-0xFF array
			// from index 0. With a mask, row j starts at j*source.Width+sourceX.
			if (mask == null) {
				maskOffset = 0;
				mapx = 0;
				widthGray = 0;
				whitePixel = new byte[source.Width];
				for (i = 0; i < source.Width; i++) {
					whitePixel[i] = 0xFF;
				}
				gray = whitePixel;
			}
			else {
				gray = (mask as Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (j = 0; j < height; j++) {
				this.dataPosition.CloneStore(this.surface.Bitmap, ((((j + destY - this.surface.Bounds.Y1) * this.surface.Width) + (destX - this.surface.Bounds.X1)) * 3), width, argb, (((j + sourceY - source.Bounds.Y1) * source.Width) + sourceX) << 2, gray, j * widthGray + mapx);
			}
		}
	}
}
