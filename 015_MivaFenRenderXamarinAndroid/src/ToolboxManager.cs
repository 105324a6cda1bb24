/*
 * Writes rendered pixels into a PdfStripRenderingSurface<int>, one int array per row and one int
 * per pixel. Offsets are therefore plain pixel counts with no factor of four, and pixels are
 * passed through unchanged, so this class needs no staging buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	class ToolboxManager: PageFactory
	{
		PdfStripRenderingSurface<int> surface;

		internal ToolboxManager(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}

        internal override void UpdateFile(MethodEventArgs args)
		{
			int y = args.UpdateAssistant;
			// The spans are indexed from 1 through ExtractStream() inclusive, and each writes
			// span.firstOutput pixels at column span.nextName - Bounds.X1 of row y.
			for (int i = args.ExtractStream(), m = 1; m <= i; m++)
			{
				PackageLayout span = args.urlInitialized[m];
				lockCache.JoinDrive(surface.Bitmap[y - surface.Bounds.Y1],
								  span.nextName - surface.Bounds.X1, span.firstOutput, args.variableList, args.pathInstance, span.optionsHandle);
			}
		}
        internal override void InsertTreeNode(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			// The int pixels go straight to the destination row from pixelOffset, without being
			// unpacked into bytes.
			this.lockCache.JoinDrive(surface.Bitmap[y - surface.Bounds.Y1],
						  x - surface.Bounds.X1, count, pixels, pixelOffset, mask, maskOffset);
		}
        internal override void ProcessCommand(PdfRenderingSurface source, int sourceX, int sourceY,
													int width, int height,
													int targetX, int targetY,
													IMaskRenderingSurface maskSurface,
													int maskOffset)
		{
			int[][] rawBytes = (source as PdfStripRenderingSurface<int>).Bitmap;
			int maskpB = sourceX;
			int maskpCA = 0;
			byte[][] maskRawBytes;
			// Without a mask, one all-0xFF row serves every j because maskpCA stays 0. With a
			// mask, maskpCA is 1, so row j of the mask is read from column sourceX.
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
				maskpCA = 1;
				maskRawBytes = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < height; j++)
			{
				// The source column is passed as sourceX itself, while the target column is
				// measured from the destination's Bounds.X1.
				this.lockCache.JoinDrive(surface.Bitmap[j + targetY - surface.Bounds.Y1],
								  targetX - surface.Bounds.X1, width,
								  rawBytes[j + sourceY - source.Bounds.Y1],
								  sourceX, maskRawBytes[j * maskpCA], maskpB);
			}
		}
	}
} // Namespace MivaFen.Render.Xamarin.Android
