/*
 * Writes into a surface whose rows hold three bytes per pixel, with the blending done by
 * previousLog.CleanFunction. Pixels come as converter spans, as a colour run staged four bytes per
 * pixel in a scratch buffer, or as row copies from another byte strip surface with an optional
 * mask. Destination offsets step by 3 per pixel, while staged and source data step by 4.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;
	
	internal class VectorSettings : ActivatorDesigner
	{
		PdfStripRenderingSurface<byte> handler;
		byte[] next;
		const int Cap = 0x10000;

		internal VectorSettings(PdfStripRenderingSurface<byte> handler)
		{
			this.handler = handler;
			// Four bytes per pixel give the scratch room for 0x10000 pixels in one call.
			next = new byte[0x40000];
		}

		internal override void SelectOptions(DatabaseConverter converter)
		{
			int row = converter.FreeContext;
			int m = converter.ReduceBookmark();
			for (int i = 1; i <= m; i++)
			{
				var result = converter.lineID[i];
				previousLog.CleanFunction(handler.Bitmap[row - handler.Bounds.Y1], (result.lastPropStore - handler.Bounds.X1) * 3, result.userDataSet, converter.rootUri, converter.logCollection, result.nextFilter);
			}
		}

		internal override void BuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
			byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Channels are staged as R, G, B at offsets 0–2 with alpha last at offset 3,
				// unlike the ARGB packing of the input int.
				next[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
				next[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
				next[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
				next[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 0xff);
			}
			byte[][] bitmap = handler.Bitmap;
			this.previousLog.CleanFunction(bitmap[y - handler.Bounds.Y1], ((x - handler.Bounds.X1) * 3), count, (byte[])next, 0, mask, maskOffset);
		}


		internal override void IncreaseConfig(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
			int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] bitmap1 = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int k = 0;
			byte[][] bitmap2;
			if (mask == null)
			{
				maskY = 0;
				maskOffset = 0;
				bitmap2 = new byte[1][];
				bitmap2[0] = new byte[source.categoryAvailable];
				// Without a mask, one all-0xff row is shared by every row, since k stays 0; a real
				// mask uses row j.
				for (int i = 0; i < source.categoryAvailable; i++)
					bitmap2[0][i] = 0xff;
			}
			else
			{
				k = 1;
				bitmap2 = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			byte[][] bitmap = handler.Bitmap;

			for (int j = 0; j < height; j++)
			{
				// The destination offset is x*3 but the source offset is sourceX*4, since the
				// source rows hold four bytes per pixel.
				this.previousLog.CleanFunction(bitmap[j + destY - handler.Bounds.Y1], (destX - handler.Bounds.X1) * 3, width, bitmap1[j + sourceY - source.Bounds.Y1], sourceX * 4, bitmap2[j * k], maskOffset);
			}
		}
	}
}
