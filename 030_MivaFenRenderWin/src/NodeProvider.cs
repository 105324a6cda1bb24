/*
 * Composites pixel runs onto a byte surface through dataPosition.JoinLine, passing a pixel index
 * rather than a byte offset into the array. Packed int colors are reduced to a luminance and alpha
 * pair, by ReplaceEmulator for one color and in lineBuffer for runs. DetachPane copies from a byte
 * surface holding two bytes per pixel.
 */
namespace MivaFen.Render.Win
{
	class NodeProvider : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		const int maxPixels = 16384;
		byte[] lineBuffer;

		internal NodeProvider (Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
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
			// Luminance is the plain mean of red, green and blue, with alpha placed above it:
			// 0xFF3060C0 gives (48+96+192)/3 = 112, so the result is 0xFF70.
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
				// The destination index is not doubled, unlike the source offsets in DetachPane.
				// With Width 200, row 3 and column 10 relative to Bounds, it is 610.
				dataPosition.JoinLine(this.surface.Bitmap, ((row - this.surface.Bounds.Y1) * this.surface.Width) + (segment.reasonSet - this.surface.Bounds.X1), segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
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
				// Each pixel takes 2 buffer bytes, luminance then alpha, so the 32768-byte buffer
				// fits 16384 pixels.
				this.lineBuffer[(i << 1) + 0] = luminance;
				this.lineBuffer[(i << 1) + 1] = alpha;
			}

			// The buffer offset passed is 0, matching where filling starts.
			this.dataPosition.JoinLine(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1), count, this.lineBuffer, 0, mask, maskOffset);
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
			// Without a mask, widthGray and mapx are 0, so each row reads one all-0xFF array from
			// index 0. With a mask, row j starts at j*source.Width+sourceX.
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
				// The source offset is doubled because the source holds two bytes per pixel.
				this.dataPosition.JoinLine(this.surface.Bitmap, ((j + destY - this.surface.Bounds.Y1) * this.surface.Width) + (destX - this.surface.Bounds.X1), width, argb, (((j + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 1), gray, j * widthGray + mapx);
			}
		}
	}
}
