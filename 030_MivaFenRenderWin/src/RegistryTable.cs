/*
 * Composites pixel runs onto a Gray8 strip surface, whose rows are byte arrays, through
 * dataPosition.JoinLine, passing a column index rather than a byte offset. Packed int colors are
 * reduced to a luminance and alpha pair, by ReplaceEmulator for one color and into lineBuffer for
 * runs. DetachPane copies rows from an ActionToken whose pixels take two bytes.
 */
namespace MivaFen.Render.Win
{
	class RegistryTable : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
		const int maxPixels = 65536;
		byte[] lineBuffer;

		internal RegistryTable (Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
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
			luminance = ((byte)(((red + green + blue) / 3)));
			// For example, 0x40FFFFFF gives luminance 255 and alpha 64, so the result is 0x40FF.
			return (alpha << 8) | luminance;
		}

		internal override void IncreaseStream (GroupResolver scanline)
		{
			int row;
			int segmentCount;
			byte[][] gray;
			ConfigEditor segment;
			row = scanline.IncreaseControl;
			segmentCount = scanline.OrderOptions();
			int i;

			gray = this.surface.Bitmap;

			for (i = 1; i <= segmentCount; i++) {
				segment = scanline.keywordsSet[i];
				// Row and column are made relative to Bounds. The column is passed unscaled, as it
				// is in ProcessResource and DetachPane.
				dataPosition.JoinLine(gray[row - this.surface.Bounds.Y1], segment.reasonSet - this.surface.Bounds.X1, segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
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
			byte[][] gray;
			int grayIndex;

			for (i = 0; i < count; i++) {
				alpha = ((byte)((colors[colorOffset + i] >> 24) & 0xFF));
				red = ((byte)((colors[colorOffset + i] >> 16) & 0xFF));
				green = ((byte)((colors[colorOffset + i] >> 8) & 0xFF));
				blue = ((byte)((colors[colorOffset + i] >> 0) & 0xFF));
				luminance = ((byte)(((red + green + blue) / 3)));
				// Each pixel takes two bytes, luminance first, so the 131072-byte buffer fits
				// 65536 pixels.
				this.lineBuffer[(i << 1) + 0] = luminance;
				this.lineBuffer[(i << 1) + 1] = alpha;
			}

			gray = this.surface.Bitmap;
			grayIndex = ((y - this.surface.Bounds.Y1));
			// The buffer was filled from index 0, so the source offset is 0.
			this.dataPosition.JoinLine(gray[grayIndex], x - this.surface.Bounds.X1, count, this.lineBuffer, 0, mask, maskOffset);
		}

		internal override void DetachPane (Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			ActionToken argbToken;
			byte[][] argb;
			byte[][] gray;
			byte[][] maskBitmap;
			byte[] white;
			int i;
			int mapx;
			int indexAlpha;
			int j;

			argbToken = (source as ActionToken);
			argb = argbToken.Bitmap;
			mapx = sourceX;
			indexAlpha = 0;
			// Without a mask, indexAlpha stays 0, so every row reads the single all-0xFF row from
			// index 0. With a mask, indexAlpha 1 picks mask row j.
			if (mask == null) {
				maskOffset = 0;
				mapx = 0;
				white = new byte[source.Width];
				for (i = 0; i < white.Length; i++) {
					white[i] = 0xFF;
				}
				gray = new byte[1][] { white };
			}
			else {
				indexAlpha = 1;
				gray = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			maskBitmap = this.surface.Bitmap;

			for (j = 0; j < height; j++) {
				// The source offset is sourceX*2 because ActionToken rows hold two bytes per
				// pixel, so sourceX 7 starts at byte 14.
				this.dataPosition.JoinLine(maskBitmap[j + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, argb[j + sourceY - source.Bounds.Y1], (sourceX << 1), gray[j * indexAlpha], mapx);
			}
		}
	}
}
