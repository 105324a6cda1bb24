/*
 * Composites pixel runs onto an ActionToken surface whose rows are byte arrays holding two bytes
 * per pixel, through dataPosition.SortTeltanex. Packed int colors are reduced to a luminance and
 * alpha pair, by ReplaceEmulator for one color and into lineBuffer for runs. DetachPane copies
 * rows from another ActionToken.
 */
namespace MivaFen.Render.Win
{
	class ServerManager : MethoselneNoer
	{
		ActionToken surface;
		const int maxPixels = 65536;
		byte[] lineBuffer;
		internal ServerManager (ActionToken surface)
		{
			this.surface = surface;
			this.lineBuffer = new byte[maxPixels * 2];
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
			// Luminance is the plain mean of red, green and blue: 0xC0102030 gives (16+32+48)/3 =
			// 32, so the result is 0xC020.
			return (alpha << 8) | luminance;
		}

		internal override void IncreaseStream (GroupResolver scanline)
		{
			int row;
			int segmentCount;
			byte[][] bitmap;
			ConfigEditor segment;
			row = scanline.IncreaseControl;
			segmentCount = scanline.OrderOptions();
			int i;

			bitmap = this.surface.Bitmap;

			for (i = 1; i <= segmentCount; i++) {
				segment = scanline.keywordsSet[i];
				// The destination column is made relative to Bounds.X1 and doubled into a byte
				// offset, so x 105 with X1 100 starts at byte 10.
				dataPosition.SortTeltanex(bitmap[row - this.surface.Bounds.Y1], ((segment.reasonSet - this.surface.Bounds.X1) << 1), segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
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
			byte[][] bitmap;
			int bitmapIndex;

			for (i = 0; i < count; i++) {
				alpha = ((byte)((colors[colorOffset + i] >> 24) & 0xFF));
				red = ((byte)((colors[colorOffset + i] >> 16) & 0xFF));
				green = ((byte)((colors[colorOffset + i] >> 8) & 0xFF));
				blue = ((byte)((colors[colorOffset + i] >> 0) & 0xFF));
				luminance = ((byte)(((red + green + blue) / 3)));
				// Pairs are written luminance then alpha, starting at index 0. The buffer holds
				// maxPixels*2 bytes, which is 65536 pixels.
				this.lineBuffer[(i * 2) + 0] = luminance;
				this.lineBuffer[(i * 2) + 1] = alpha;
			}

			bitmap = this.surface.Bitmap;
			bitmapIndex = ((y - this.surface.Bounds.Y1));
			this.dataPosition.SortTeltanex(bitmap[bitmapIndex], ((x - this.surface.Bounds.X1) << 1), count, this.lineBuffer, (colorOffset << 1), mask, maskOffset);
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
			// Without a mask, indexAlpha stays 0, so each row reads the one all-0xFF row from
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
				// Both the source and destination offsets are doubled because both surfaces hold
				// two bytes per pixel.
				this.dataPosition.SortTeltanex(maskBitmap[j + destY - this.surface.Bounds.Y1], ((destX - this.surface.Bounds.X1) << 1), width, argb[j + sourceY - source.Bounds.Y1], (sourceX << 1), gray[j * indexAlpha], mapx);
			}
		}
	}
}
