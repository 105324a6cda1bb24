/*
 * Draws into a strip surface of byte rows where destination columns are multiplied by 3 and source
 * columns, whether from the buffer or another surface, by 4, so the two sides are laid out at
 * three and four bytes per pixel. Scanline spans, color runs and surface copies all end in
 * wrapperAvailable.BuildXmlFile on row y - Bounds.Y1.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ComponentScope : BitmapEventArgs
	{
		private PdfStripRenderingSurface<byte> renderingSurface;

		private byte[] buffer;

		/// <summary>
		/// buffer holds MaxPixels four-byte pixels, so LoadComponent's count must be at most
		/// 0x10000.
		/// </summary>
		private const int MaxPixels = 0x10000;

		internal ComponentScope(PdfStripRenderingSurface<byte> renderingSurface)
		{
			this.renderingSurface = renderingSurface;

			buffer = new byte[MaxPixels * 4];
		}

		internal override void BatchBuildTreeNode(WindowOptions scanline)
		{
			int y = scanline.DeletePackage;
			int spans = scanline.OrderAction();
			int i;
			QueueSet span;

			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];


				wrapperAvailable.BuildXmlFile(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1],
					(span.messageHandle - this.renderingSurface.Bounds.X1) * 3, span.idLength, scanline.queryLength,
					scanline.colorMap, span.fontPosition);

			}
		}

		internal override void LoadComponent(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each color is unpacked as r, g, b, a at byte offsets 0 to 3; alpha is written
				// first but lands last.
				this.buffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 255);
				this.buffer[4 * i] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xff);
			}

			this.wrapperAvailable.BuildXmlFile(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1],
							(x - this.renderingSurface.Bounds.X1) * 3, count, this.buffer, 0,
							alpha, alphaOffset);
		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;

			int maskStep = 0;
			byte[][] maskBitmap;

			// No mask: one all-255 row of source width, read from index 0 for every row because
			// maskStep stays 0; otherwise row i of the gray mask strip from column sourceX.
			if (mask == null)
			{
				maskOffset = 0;
                maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[source.keywordsMap];

				for (int i = 0; i < source.keywordsMap; i++)
				{
					maskBitmap[0][i] = 255;
				}
			}
			else
			{
				maskStep = 1;
				maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.wrapperAvailable.BuildXmlFile(this.renderingSurface.Bitmap[(i + y) - this.renderingSurface.Bounds.Y1],
								(x - this.renderingSurface.Bounds.X1) * 3, width,
								sourceBitmap[(i + sourceY) - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4,
								maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
