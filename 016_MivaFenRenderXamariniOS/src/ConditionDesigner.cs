/*
 * Draws gray-plus-alpha pixels into a surface whose bitmap is one flat byte array, two bytes per
 * pixel, so every position is the row times keywordsMap plus the column, all doubled. ExitOptions
 * packs an ARGB color as (alpha << 8) | gray, and LoadComponent stages colors as gray/alpha pairs
 * in a reused buffer. Spans, runs and surface copies each go to wrapperAvailable.ViewProject with
 * that flat offset.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ConditionDesigner : BitmapEventArgs
	{
		private PdfByteRenderingSurface renderingSurface;

		private byte[] buffer;

		/// <summary>
		/// The buffer holds 0x4000 pixels in 0x8000 bytes, so LoadComponent's count must stay at or
		/// below 16384.
		/// </summary>
		private const int MaxPixels = 0x4000;

		internal ConditionDesigner(PdfByteRenderingSurface renderingSurface)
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
			byte gray = (byte)((r + g + b) / 3);

			return ((a << 8) | gray);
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
				// With y=3, Y1=0, keywordsMap=200, messageHandle=10 and X1=0 the offset is
				// (3*200+10)*2=1220.
				wrapperAvailable.ViewProject(this.renderingSurface.Bitmap,
					((y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (span.messageHandle - this.renderingSurface.Bounds.X1)) * 2,
					span.idLength, scanline.queryLength, scanline.colorMap,
					span.fontPosition);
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

				this.buffer[2 * i] = (byte)((r + g + b) / 3);
				this.buffer[2 * i + 1] = a;
			}
			this.wrapperAvailable.ViewProject(this.renderingSurface.Bitmap,
							((y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (x - this.renderingSurface.Bounds.X1)) * 2,
							count, this.buffer, 0, alpha, alphaOffset);
		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			// The mask is flat too, so each row advances by the source width; with no mask,
			// maskStride and maskOffset drop to 0 and every row reads the same all-255 row from
			// its start.
			int maskStride = source.keywordsMap;

			byte[] maskBitmap;

			if (mask == null)
			{
				maskOffset = 0;
				maskStride = 0;
                maskBitmap = new byte[source.keywordsMap];

				for (int i = 0; i < source.keywordsMap; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.wrapperAvailable.ViewProject(this.renderingSurface.Bitmap,
								((i + y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (x - this.renderingSurface.Bounds.X1)) * 2,
								width, sourceBitmap,
								((i + sourceY - source.Bounds.Y1) * source.keywordsMap + (sourceX - source.Bounds.X1)) * 2,
								maskBitmap, i * maskStride + maskOffset);
			}
		}
	}
}
