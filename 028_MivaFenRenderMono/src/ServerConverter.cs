/*
 * Writes rendered pixels into a byte strip surface holding four bytes per pixel. Incoming 32-bit
 * ARGB values are unpacked into red, green, blue, alpha byte order. Each write converts
 * coordinates into a bitmap row and a byte offset relative to the surface Bounds, then hands the
 * bytes and a mask to uriList.ReduceComponent.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ServerConverter : AssemblySerializer
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] pixelBuffer;
		private const int MaxPixelCount = 0x10000;

		internal ServerConverter(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// This holds 4 bytes for each of up to 65536 pixels, so the count passed to
			// InsertStore must stay within that.
			pixelBuffer = new byte[4*MaxPixelCount];
		}

		internal override void DeployIcon(MivaFen.Render.Mono.OutlineFactory spans)
		{
			int image_scanline = spans.ExitBookmark;
			int image_row = spans.CleanPartition();
			// Run indices start at 1 and end at the count inclusive, and byte offsets are (fontMap
			// - Bounds.X1) * 4.
			for (int i = 1; i <= image_row; i++)
			{
				MivaFen.Render.Mono.DialogDesigner point_descriptor = spans.lineCount[i];
				uriList.ReduceComponent(this.surface.Bitmap[image_scanline - this.surface.Bounds.Y1], (point_descriptor.fontMap - this.surface.Bounds.X1)*4, point_descriptor.logToken, spans.valuesInstance, spans.currentContainer, point_descriptor.sessionToken);
			}
		}

		internal override void InsertStore(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Alpha is stored last: 0x80FF4020 becomes the bytes FF, 40, 20, 80.
				this.pixelBuffer[4*i+3] = (byte) ((pixels[pixelOffset + i] & 0xFF000000) >> 24);
				this.pixelBuffer[4*i] = (byte)((pixels[pixelOffset + i] & 0x00FF0000) >> 16);
				this.pixelBuffer[4*i+1] = (byte)((pixels[pixelOffset + i] & 0x0000FF00) >> 8);
				this.pixelBuffer[4*i+2] = (byte)(pixels[pixelOffset + i] & 0x000000FF);
			}
			this.uriList.ReduceComponent(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*4, count, this.pixelBuffer, 0, mask, maskOffset);
		}

		internal override void ResolveAddin(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskRow)
		{

			PdfStripRenderingSurface<byte> sourceSurface = ((PdfStripRenderingSurface<byte>) source);
			byte[][] image_buffer = sourceSurface.Bitmap;
			int image_offset = sourceX;
			int image_inc = 0;
			byte[][] mask_buffer;
			// A null mask is replaced by one all-255 row reused for every line, with image_inc 0
			// and offset 0. Otherwise, mask row i is read from offset sourceX.
			if (mask == null)
			{
				maskRow = 0;
				image_offset = 0;
				mask_buffer = new byte[1][];
				mask_buffer[0] = new byte[source.dataLength];
				for (int i = 0; i < source.dataLength;i++)
				{
					mask_buffer[0][i] = 255;
				}
			}
			else
			{
				image_inc = 1;
				mask_buffer = ((PdfGray8StripRenderingSurface) mask).Bitmap;					
			}
			for (int i = 0; i < height; i++)
			{
				// Source rows are indexed relative to the source's own Bounds.Y1, and destination
				// rows relative to this surface's, so the two surfaces may start at different y
				// values.
				this.uriList.ReduceComponent(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1)*4, width, image_buffer[i + sourceY - source.Bounds.Y1], sourceX*4, mask_buffer[i*image_inc], image_offset);
			}				
		}
	}
}
