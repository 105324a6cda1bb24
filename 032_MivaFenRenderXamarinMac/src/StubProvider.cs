/*
 * Renders into a surface of byte rows with two bytes per pixel, gray then alpha, so every x offset
 * into a destination row is doubled. Colours become gray by averaging red, green and blue.
 * DeleteView turns a run of packed int pixels into pairs in a shared buffer, then blends them with
 * nodeCollection.SplitAddin. UncheckPartition copies a rectangle from another surface with the
 * same layout, with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class StubProvider : SolutionSettings
	{
		private ViewList surface;
		private byte[] buffer;

		private const int MaxPixels = 65536;

		internal StubProvider(ViewList surface)
		{
			this.surface = surface;
			// The scratch buffer holds MaxPixels gray-alpha pairs and is reused by every
			// DeleteView call.
			this.buffer = new byte[2 * MaxPixels];
		}

		internal override int UnregisterView(int color)
		{
			byte red, green, blue, alpha;

			alpha = (byte)((color >> 24) & 0xFF);
			red = (byte)((color >> 16) & 0xFF);
			green = (byte)((color >> 8) & 0xFF);
			blue = (byte)(color & 0xFF);

			byte col = (byte)((red + green + blue) / 3);

			// Example: 0x80FF0000 gives alpha 128 and gray (255+0+0)/3 = 85, returned as (128 <<
			// 8) | 85 = 0x8055; the division truncates.
			int val = (alpha << 8) | col;

			return val;
		}

		internal override void ShowDisk(DiskLoader scanline)
		{
			int y = scanline.DisableNetwork;
			int index;
			int total = scanline.CleanOptions();

            for (index = 1; index <= total; index++)
            {
                IconType span = scanline.colorEnabled[index];

                nodeCollection.SplitAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.fontHeader - this.surface.Bounds.X1) * 2, span.reasonPosition, scanline.childData, scanline.categoryEnabled, span.messageToken);
            }
        }

		internal override void DeleteView(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
		{
			byte red, green, blue, alpha;

			for (int iter = 0; iter < count; iter++)
			{
				// Each packed pixel has alpha in the top byte, then red, green and blue; masking
				// with 0xFF after each shift keeps one byte.
				alpha = (byte)((pixels[pixelOffset + iter] >> 24) & 0xFF);
				red = (byte)((pixels[pixelOffset + iter] >> 16) & 0xFF);
				green = (byte)((pixels[pixelOffset + iter] >> 8) & 0xFF);
				blue = (byte)((pixels[pixelOffset + iter]) & 0xFF);

				// The buffer is filled from index 0, and the blend call below reads it from
				// index 0.
				this.buffer[2 * iter] = (byte)((red + green + blue) / 3);
				this.buffer[2 * iter + 1] = alpha;
			}

			byte[][] bitmap = this.surface.Bitmap;
			this.nodeCollection.SplitAddin(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckPartition(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
		{
			byte[][] source = (sourceSurface as ViewList).Bitmap;
			int source_x = sourceX, channels = 0;
			byte[][] mask;

			if (maskSurface == null)
			{
				maskX = 0;
				source_x = 0;

				mask = new byte[1][];
				mask[0] = new byte[sourceSurface.Width];

				for (int iter = 0; iter < mask[0].Length; iter++)
				{
					mask[0][iter] = 0xFF;
				}
			}
			else
			{
				channels = 1;
				mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] bitmap = this.surface.Bitmap;

            for (int iter = 0; iter < height; iter++)
            {
                // The source x is doubled for the two-byte layout, but the mask offset source_x is
                // not, because the gray mask has one byte per pixel. Without a mask, the single
                // 0xFF row serves every line.
                this.nodeCollection.SplitAddin(bitmap[iter + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 2, width, source[iter + sourceY - sourceSurface.Bounds.Y1], sourceX * 2, mask[iter * channels], source_x);
            }
        }
    }
}
