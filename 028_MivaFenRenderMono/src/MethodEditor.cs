/*
 * Writes rendered pixels into a surface that stores two bytes per pixel, gray followed by alpha.
 * Colours arrive as 32-bit ARGB and are turned to gray by averaging red, green and blue. Each
 * write converts x and y into a bitmap row and byte offset against the surface Bounds, then hands
 * the bytes and a mask to uriList.UpdateConfig.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MethodEditor : AssemblySerializer
	{
		private DirectorySite surface;
		private byte[] pixelBuffer;
		private const int MaxPixelCount = 0x10000;
			
		internal MethodEditor(DirectorySite surface)
		{
			this.surface = surface;			
			// This is a scratch row for InsertStore with 2 bytes for each of up to MaxPixelCount
			// (65536) pixels, so one call can pack at most that many.
			pixelBuffer = new byte[2 * MaxPixelCount];
		}

		internal override int PublishMenuItem(int color)
		{
			// Masking with the unsigned constant widens to long, so alpha comes out 0..255 even
			// when the sign bit is set. For example, 0x80FF0000 gives alpha 0x80 and gray
			// (255+0+0)/3 = 85, returned as 0x8055.
			byte i_a = (byte) (((color & 0xFF000000) >> 24));
			byte i_r = (byte) ((color & 0x00FF0000) >> 16);
			byte i_g = (byte) ((color & 0x0000FF00) >> 8);
			byte i_b = (byte) (color & 0x000000FF);
			byte i_l = (byte) ((i_r + i_g + i_b) / 3);

			return (i_a << 8) | i_l;
		}

		internal override void DeployIcon(MivaFen.Render.Mono.OutlineFactory spans)
		{
			int image_scanline = spans.ExitBookmark;
			int image_row = spans.CleanPartition();
			MivaFen.Render.Mono.DialogDesigner point_descriptor;
			byte[][] image = this.surface.Bitmap;			
			// Runs are read from index 1 through the count from CleanPartition inclusive. Each
			// run's fontMap becomes a byte offset by subtracting Bounds.X1 and doubling.
			for (int i = 1; i <= image_row; i++)
			{
				point_descriptor = spans.lineCount[i];
				uriList.UpdateConfig(image[image_scanline - this.surface.Bounds.Y1], (point_descriptor.fontMap - this.surface.Bounds.X1)*2, point_descriptor.logToken, spans.valuesInstance, spans.currentContainer, point_descriptor.sessionToken);
			}
		}

		internal override void InsertStore(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			byte r;
			byte g;
			byte b;
			byte a;
			for (int i = 0; i < count; i++)
			{
				a = (byte) (((pixels[pixelOffset + i] & 0xFF000000) >> 24));
				r = (byte) ((pixels[pixelOffset + i] & 0x00FF0000) >> 16);
				g = (byte) ((pixels[pixelOffset + i] & 0x0000FF00) >> 8);
				b = (byte) (pixels[pixelOffset + i] & 0x000000FF);
				// Gray goes at the even byte and alpha at the odd byte of each pixel pair, from
				// buffer offset 0.
				this.pixelBuffer[2*i] = (byte) ((r + g + b) / 3);					
				this.pixelBuffer[2*i+1] = a;
			}
			byte[][] local_bitmap = this.surface.Bitmap;
			this.uriList.UpdateConfig(local_bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*2, count, this.pixelBuffer, 0, mask, maskOffset);

		}

		internal override void ResolveAddin(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskRow)
		{
			byte[][] image_buffer = ((DirectorySite) source).Bitmap;
			int image_offset = sourceX;
			int image_inc = 0;
			byte[][] mask_buffer;
			// Without a mask, one all-255 row of source.dataLength bytes is built, and image_inc
			// stays 0 so every row reuses that row from offset 0. With a mask, row i is used from
			// offset sourceX.
			if (mask == null)
			{
				maskRow = 0;
				image_offset = 0;
				mask_buffer = new byte[1][];
				mask_buffer[0] = new byte[source.dataLength];
				for (int i = 0; i < source.dataLength; i++)
				{
					mask_buffer[0][i] = 255;
				}
			}
			else
			{
				image_inc = 1;
				mask_buffer = ((PdfGray8StripRenderingSurface) mask).Bitmap;
			}
			byte[][] local_bitmap = this.surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				this.uriList.UpdateConfig(local_bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1)*2, width, image_buffer[i + sourceY - source.Bounds.Y1], sourceX*2, mask_buffer[i*image_inc], image_offset);
			}				
		}
	}
}
