/*
 * Writes gray-plus-alpha pixels into a surface whose bitmap is an array of byte rows, each pixel
 * taking two bytes. ExitOptions folds an ARGB integer into alpha and gray. The other overrides
 * turn scanline spans, color runs and surface-to-surface copies into calls on
 * wrapperAvailable.AddConnection, each aimed at row y - Bounds.Y1 and column x - Bounds.X1.
 * LoadComponent packs its colors into one buffer that every call reuses.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class BitmapResolver : BitmapEventArgs
	{
		private PdfGray8StripRenderingSurface renderingSurface;

		private byte[] buffer;

		/// <summary>
		/// Pixel capacity of buffer; LoadComponent's count must not exceed it, since each pixel
		/// takes two bytes.
		/// </summary>
		private const int MaxPixels = 0x10000;

		internal BitmapResolver(PdfGray8StripRenderingSurface renderingSurface)
		{
			this.renderingSurface = renderingSurface;
			
			buffer = new byte[MaxPixels * 2];

		}

		internal override int ExitOptions(int color)
		{

			byte a = (byte)((color >> 24) & 0xff);

			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)(color & 0xff);
			// Gray is the integer mean of the three channels, e.g. r=255, g=0, b=0 gives 85; with
			// alpha 0x80 the result is 0x8055.
			byte gray = (byte)((r + g + b) / 3);

			return ((a << 8) | gray);
		}

		internal override void BatchBuildTreeNode(WindowOptions scanline)
		{
			int y = scanline.DeletePackage;
			int spans = scanline.OrderAction();
			int i;
			QueueSet span;

			byte[][] renderingSurfaceBitmap = this.renderingSurface.Bitmap;

			// Spans are read from index 1 through the count from OrderAction inclusive, so
			// reasonCount[0] is not read here.
			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];
				wrapperAvailable.AddConnection(renderingSurfaceBitmap[y - this.renderingSurface.Bounds.Y1], span.messageHandle - this.renderingSurface.Bounds.X1, span.idLength, scanline.queryLength, scanline.colorMap, span.fontPosition);
			}
		}

		internal override void LoadComponent(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
		{
			byte a, r, g, b;

			for (int i = 0; i < count; i++)
			{
				a = (byte)((colors[colorsOffset + i] >> 24) & 0xff);

				r = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
				g = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
				b = (byte)(colors[colorsOffset + i] & 0xff);

				// Gray goes in the even byte and alpha in the odd byte of each pixel pair.
				this.buffer[2 * i] = (byte)((r + g + b) / 3);
				this.buffer[2 * i + 1] = a;
			}

			byte[][] renderingSurfaceBitmap = this.renderingSurface.Bitmap;
			this.wrapperAvailable.AddConnection(renderingSurfaceBitmap[y - this.renderingSurface.Bounds.Y1],
							x - this.renderingSurface.Bounds.X1, count, this.buffer, 0,
							alpha, alphaOffset);
		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = (source as DatabaseContext).Bitmap;
			int maskOffset = sourceX;

			int maskStep = 0;
			byte[][] maskBitmap;
			byte[][] renderingSurfaceBitmap;

			// With no mask, one row of 255s as wide as the source is built and maskStep 0 makes
			// every output row read that row from index 0; with a mask, maskStep 1 reads mask row
			// i for output row i starting at column sourceX.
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

			renderingSurfaceBitmap = this.renderingSurface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				// The source column is doubled because source rows hold two bytes per pixel, while
				// the destination column is passed undoubled.
				this.wrapperAvailable.AddConnection(renderingSurfaceBitmap[(i + y) - this.renderingSurface.Bounds.Y1],
								x - this.renderingSurface.Bounds.X1, width,
								sourceBitmap[(i + sourceY) - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2,
								maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
