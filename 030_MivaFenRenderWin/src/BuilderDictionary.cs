/*
 * Composites pixel runs onto a byte surface that stores each pixel as two bytes, luminance then
 * alpha, in one array with rows of surface.Width pixels. Packed int colors are reduced to that
 * pair, by ReplaceEmulator for a single color and in lineBuffer for runs. All writes go through
 * dataPosition.SortTeltanex, and DetachPane copies rows from another surface with the same layout.
 */
namespace MivaFen.Render.Win
{
	class BuilderDictionary : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		const int maxPixels = 16384;
		byte[] lineBuffer;

		internal BuilderDictionary (Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[maxPixels << 1];
		}

		internal override int ReplaceEmulator (int color)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte luminance;

			alpha = (byte)((color >> 24) & 0xFF);
			red = (byte)((color >> 16) & 0xFF);
			green = (byte)((color >> 8) & 0xFF);
			blue = (byte)((color >> 0) & 0xFF);
			// Luminance is the plain mean of red, green and blue, and the result keeps alpha above
			// it: 0x80FF0000 gives alpha 128 and luminance 85, so the result is 0x8055.
			luminance = ((byte)(((red + green + blue) / 3)));
			return (alpha << 8) | luminance;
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
				// The byte offset is (row index * Width + column index) * 2. With Width 200, row 3
				// and column 10 relative to Bounds, it is 1220.
				dataPosition.SortTeltanex(this.surface.Bitmap, (((row - this.surface.Bounds.Y1) * this.surface.Width + (segment.reasonSet - this.surface.Bounds.X1)) << 1), segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
			}
		}

		internal override void ProcessResource (int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte red;
			byte green;
			byte blue;
			byte alpha;
			byte luminance;
			for (i = 0; i < count; i++) {
				alpha = ((byte)((colors[colorOffset + i] >> 24) & 0xFF));
				red = ((byte)((colors[colorOffset + i] >> 16) & 0xFF));
				green = ((byte)((colors[colorOffset + i] >> 8) & 0xFF));
				blue = ((byte)((colors[colorOffset + i] >> 0) & 0xFF));
				luminance = ((byte)(((red + green + blue) / 3)));
				// The pair is luminance then alpha, the same order the surface holds. The
				// 32768-byte buffer fits 16384 pixels.
				this.lineBuffer[(i << 1) + 0] = luminance;
				this.lineBuffer[(i << 1) + 1] = alpha;
			}

			// The source offset is 0, matching where the data was written.
			this.dataPosition.SortTeltanex(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) << 1), count, this.lineBuffer, 0, mask, maskOffset);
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
			// Without a mask, widthGray and mapx are 0, so every row reads one all-0xFF array from
			// index 0. With a mask, row j starts at j*source.Width+sourceX in the gray bitmap.
			if (mask == null) {
				maskOffset = 0;
				mapx = 0;
				widthGray = 0;
				whitePixel = new byte[source.Width];
				for (i = 0; i < whitePixel.Length; i++) {
					whitePixel[i] = 0xFF;
				}
				gray = whitePixel;
			}
			else {
				gray = (mask as Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (j = 0; j < height; j++) {
				this.dataPosition.SortTeltanex(this.surface.Bitmap, (((j + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) << 1), width, argb, (((j + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 1), gray, j * widthGray + mapx);
			}
		}
	}
}
