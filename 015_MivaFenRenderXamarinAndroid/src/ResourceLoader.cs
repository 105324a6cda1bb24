/*
 * Writes rendered pixels into a PdfStripRenderingSurface<byte>, where Bitmap holds one byte array
 * per row and each pixel takes four bytes. The row is picked by y - Bounds.Y1, and the offset
 * within it is (x - Bounds.X1) * 4, all passed to lockCache.JoinDrive.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	class ResourceLoader: PageFactory
	{
		PdfStripRenderingSurface<byte> surface;
		byte[] pixelBuffer;
		const int BufferPixels = 64 * 1024;
		internal ResourceLoader(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// The buffer holds 256 KiB, which is BufferPixels pixels at four bytes each.
			pixelBuffer = new byte[256 * 1024];
		}

        internal override void UpdateFile(MethodEventArgs args)
		{
			int y = args.UpdateAssistant;
			// The spans are read from index 1 through ExtractStream() inclusive, and all of them
			// land in the single row array for y.
			for (int i = args.ExtractStream(), m = 1; m <= i; m++)
			{
				PackageLayout span = args.urlInitialized[m];
				lockCache.JoinDrive(surface.Bitmap[y - surface.Bounds.Y1],
								  (span.nextName - surface.Bounds.X1) * 4,
								  span.firstOutput, args.variableList, args.pathInstance, span.optionsHandle);
			}
		}
        internal override void InsertTreeNode(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each int is split by bit position, with bits 24 to 31 going to byte 3 and the
				// lower three bytes going to bytes 0, 1 and 2.
				pixelBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xFF);
				pixelBuffer[4 * i + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xFF);
				pixelBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xFF);
				pixelBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i] >> 0) & 0xFF);
			}
			this.lockCache.JoinDrive(surface.Bitmap[y - surface.Bounds.Y1],
						  (x - surface.Bounds.X1) * 4, count,
						  pixelBuffer, 0, mask, maskOffset);
		}
        internal override void ProcessCommand(PdfRenderingSurface source, int sourceX, int sourceY,
													int width, int height,
													int targetX, int targetY,
													IMaskRenderingSurface maskSurface,
													int maskOffset)
		{
			byte[][] rawBytes = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskpB = sourceX;
			int maskpCA = 0;
			byte[][] maskRawBytes;
			// Without a mask, a single all-0xFF row is used and maskpCA stays 0, so maskRawBytes[j
			// * 0] always picks that row.
			if (maskSurface == null)
			{
				maskOffset = 0;
				maskpB = 0;
				maskRawBytes = new byte[1][];
				maskRawBytes[0] = new byte[source.captionSet];
				for (int k = 0; k < source.captionSet; k++)
					maskRawBytes[0][k] = 0xFF;
			}
			else
			{
				// With a mask, maskpCA of 1 makes row j of the copy read row j of the mask, at
				// column offset sourceX.
				maskpCA = 1;
				maskRawBytes = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				this.lockCache.JoinDrive(surface.Bitmap[j + targetY - surface.Bounds.Y1],
								  (targetX - surface.Bounds.X1) * 4, width,
								  rawBytes[j + sourceY - source.Bounds.Y1],
								  (sourceX - source.Bounds.X1) * 4, maskRawBytes[j * maskpCA], maskpB);
			}
		}
	}
} // Namespace MivaFen.Render.Xamarin.Android
