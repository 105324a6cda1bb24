/*
 * Composites pixel runs onto a strip surface whose rows are int arrays holding one packed color
 * per element, through dataPosition.AttachEditor. No conversion is needed, so ProcessResource
 * passes the caller's colors array and offset straight on, and DetachPane copies rows of another
 * int strip surface.
 */
namespace MivaFen.Render.Win
{
	class LineLayout : MethoselneNoer
	{
		Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

		internal LineLayout (Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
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
				// Row and column are made relative to Bounds.Y1 and Bounds.X1. The column is an
				// element index and is not scaled, since each pixel is one int.
				dataPosition.AttachEditor(surface.Bitmap[row - surface.Bounds.Y1], segment.reasonSet - surface.Bounds.X1, segment.wrapperSet, scanline.containerToken, scanline.variableLength, segment.queryID);
			}
		}

		internal override void ProcessResource (int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			this.dataPosition.AttachEditor(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, mask, maskOffset);
		}

		internal override void DetachPane (Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> argbToken;
			int[][] argb;
			byte[][] gray;
			byte[] whitePixel;
			int widthGray;
			int mapx;
			int i;
			int j;

			widthGray = 0;
			argbToken = (source as Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>);
			argb = argbToken.Bitmap;
			mapx = sourceX;
			// widthGray acts as a row selector here. A value of 0 keeps every row on the single
			// all-0xFF row, read from index 0, while 1 with a mask picks mask row j.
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
				widthGray = 1;
				gray = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (j = 0; j < height; j++) {
				this.dataPosition.AttachEditor(this.surface.Bitmap[j + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, argb[j + sourceY - source.Bounds.Y1], sourceX, gray[j * widthGray], mapx);
			}
		}
	}
}
