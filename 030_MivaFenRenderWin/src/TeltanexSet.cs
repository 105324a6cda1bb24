/*
 * Samples a 4-byte-per-pixel image along a path and writes packed int colours. The stepper is set
 * up once and then advanced after each sample.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class TeltanexSet : AddinToken
	{
		internal TeltanexSet(PdfVisualImage outputToken, BitmapService idInstance, byte valuesEnabled)
			: base(outputToken, idInstance, valuesEnabled)
		{
			this.urlCollection = 4;
		}

		internal override void ToggleAspect(int[] outputToken, int idInstance, int valuesEnabled, int rootUrl, int firstPath)
		{
			captionDisposed.DetachProject(((valuesEnabled + captionList)), rootUrl + childFont, firstPath);

			byte[] data = (this.containerSet.ImageStream as PdfImageStream).Strips[0];
			int width = containerSet.Width;
			int height = containerSet.Height;

			// The do-while takes at least one sample, even when firstPath is zero or less.
			do
			{
				int offset;
				int sx = 0;
				int sy = 0;
				captionDisposed.SavePane(ref sx, ref sy);

				// The coordinates carry 8 fractional bits: 0x0380 (896) becomes 3.
				int x = sx >> 8;
				int y = sy >> 8;

				if (x < 0)
					x = 0;

				if (x >= width)
					x = width - 1;

				if (y < 0)
					y = 0;

				if (y >= height)
					y = height - 1;

				// Image rows are stored bottom-up, so y=0 reads the last row of the data.
				offset = ((((containerSet.Height - y - 1) * width) + x) * urlCollection);
				// This packs bytes 3, 0, 1 and 2 into bits 24, 16, 8 and 0, the reverse of
				// StoreManager's unpacking.
				outputToken[idInstance] = ((data[offset + 3] << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2]);

				++idInstance;

				captionDisposed = BitmapService.LoadVector(captionDisposed);
			}
			while (--firstPath > 0);
		}
	}
}
