/*
 * Writes rendered pixels into a PdfByteRenderingSurface whose Bitmap is one flat array of four
 * bytes per pixel. Each write goes through lockCache.JoinDrive, with the byte offset computed as
 * ((y - Bounds.Y1) * captionSet + (x - Bounds.X1)) * 4, so captionSet acts as the row stride in
 * pixels. With Y1 = X1 = 0, captionSet 100 and pixel (5,2), the offset is (200 + 5) * 4 = 820.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    class PluginStream : PageFactory
	{
		PdfByteRenderingSurface surface;
		byte[] pixelBuffer;
		const int BufferPixels = 32 * 1024;
		internal PluginStream(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// The buffer holds 128 KiB, which is BufferPixels pixels at four bytes each, and that
			// limits count in InsertTreeNode.
			pixelBuffer = new byte[128 * 1024];
		}

        internal override void UpdateFile(MethodEventArgs args)
		{
			int y = args.UpdateAssistant;
			// The spans are indexed from 1 through ExtractStream() inclusive, and each writes
			// span.firstOutput pixels starting at span.nextName on row y.
			for (int i = args.ExtractStream(), m = 1; m <= i; m++)
			{
				PackageLayout span = args.urlInitialized[m];
				lockCache.JoinDrive(surface.Bitmap,
								  ((y - surface.Bounds.Y1) * surface.captionSet + (span.nextName - surface.Bounds.X1)) * 4,
								  span.firstOutput, args.variableList, args.pathInstance, span.optionsHandle);
			}
		}

        internal override void InsertTreeNode(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each int is split by bit position: bits 24 to 31 go to byte 3, bits 16 to 23 to
				// byte 0, bits 8 to 15 to byte 1, and bits 0 to 7 to byte 2.
				pixelBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xFF);
				pixelBuffer[4 * i + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xFF);
				pixelBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xFF);
				pixelBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i] >> 0) & 0xFF);
			}
			this.lockCache.JoinDrive(surface.Bitmap,
					   ((y - surface.Bounds.Y1) * surface.captionSet + (x - surface.Bounds.X1)) * 4, count,
					   pixelBuffer, 0, mask, maskOffset);
		}

        internal override void ProcessCommand(PdfRenderingSurface source, int sourceX, int sourceY,
													int width, int height,
													int targetX, int targetY,
													IMaskRenderingSurface maskSurface,
													int maskOffset)
		{
			byte[] rawBytes = (source as PdfByteRenderingSurface).Bitmap;
			int maskpB = sourceX;
			int maskpCA = source.captionSet;
			byte[] maskRawBytes;
			// Without a mask, one row of 0xFF bytes is built, and both stride and offset are
			// zeroed, so every row j reads that same all-0xFF row.
			if (maskSurface == null)
			{
				maskOffset = 0;
				maskpB = 0;
				maskpCA = 0;
				maskRawBytes = new byte[source.captionSet];
				for (int k = 0; k < source.captionSet; k++)
					maskRawBytes[k] = 0xFF;
			}
			else
			{
				maskRawBytes = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < height; j++)
			{
				// The mask offset for row j is j * source.captionSet + sourceX when a mask is
				// present, and 0 otherwise.
				this.lockCache.JoinDrive(surface.Bitmap,
								  ((j + targetY - surface.Bounds.Y1) * surface.captionSet + (targetX - surface.Bounds.X1)) * 4, width,
								  rawBytes,
								  ((j + sourceY - source.Bounds.Y1) * source.captionSet + sourceX) * 4, maskRawBytes, j * maskpCA + maskpB);
			}
		}
	}
} // Namespace MivaFen.Render.Xamarin.Android
