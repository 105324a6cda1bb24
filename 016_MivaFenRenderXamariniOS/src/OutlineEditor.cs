/*
 * Writes gray-plus-alpha pixels, two bytes each, into a surface whose bitmap is an array of byte
 * rows. Spans, color runs and surface copies are routed to wrapperAvailable.ViewProject on row y -
 * Bounds.Y1. Every column here, destination and source alike, is doubled into a byte offset.
 * ExitOptions folds an ARGB int into (alpha << 8) | gray.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class OutlineEditor : BitmapEventArgs
	{
		private DatabaseContext renderingSurface;
		private byte[] buffer;

		/// <summary>
		/// buffer has two bytes for each of 0x10000 pixels, so LoadComponent's count must be at
		/// most 65536.
		/// </summary>
		private const int MaxPixels = 0x10000;

		internal OutlineEditor(DatabaseContext renderingSurface)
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
			// E.g. r=30, g=60, b=91 sums to 181, and integer division by 3 gives 60.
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

			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];
				// Column example: messageHandle=40 and X1=8 give byte offset (40-8)*2=64 in the
				// row.
				wrapperAvailable.ViewProject(renderingSurfaceBitmap[y - this.renderingSurface.Bounds.Y1], (span.messageHandle - this.renderingSurface.Bounds.X1) * 2, span.idLength, scanline.queryLength, scanline.colorMap, span.fontPosition);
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

				// Gray first, alpha second, matching the two-byte layout the doubled offsets
				// assume.
				this.buffer[2 * i] = (byte)((r + g + b) / 3);
				this.buffer[2 * i + 1] = a;
			}

			byte[][] renderingSurfaceBitmap = this.renderingSurface.Bitmap;
			this.wrapperAvailable.ViewProject(renderingSurfaceBitmap[y - this.renderingSurface.Bounds.Y1],
							(x - this.renderingSurface.Bounds.X1) * 2, count, this.buffer, 0,
							alpha, alphaOffset);

		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = (source as DatabaseContext).Bitmap;
			int maskOffset = sourceX;

			int maskStep = 0;
			byte[][] maskBitmap;
			byte[][] renderingSurfaceBitmap;

			// With no mask, maskStep 0 keeps every row on a single 255-filled row read from index
			// 0; with a mask, maskStep 1 pairs output row i with mask row i from column sourceX.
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
				this.wrapperAvailable.ViewProject(renderingSurfaceBitmap[(i + y) - this.renderingSurface.Bounds.Y1],
								(x - this.renderingSurface.Bounds.X1) * 2, width,
								sourceBitmap[(i + sourceY) - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2,
								maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
