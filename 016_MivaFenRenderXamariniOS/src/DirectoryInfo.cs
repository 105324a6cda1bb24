/*
 * Bilinearly samples an RGB image stored three bytes per pixel, with rows addressed as Height - y
 * - 1, and writes packed ARGB values whose alpha is the opacity byte. For each destination pixel,
 * RegisterToolbox reads the fixed-point source position and blends the four surrounding pixels
 * with weights that sum to 65536. It then steps the coordinate mapper.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class DirectoryInfo : PageEditor
	{
		internal DirectoryInfo (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte generatorList)
			: base (previousMessage, firstColor, generatorList)
		{
			this.uriHeader = 3;
		}

		internal override void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
			this.childId.SearchClient (generatorList + currentQuery, queryInstance + uriDisposed, nextCategory);
			byte[] data = (nameToken.ImageStream as PdfImageStream).Strips [0];
			int width = nameToken.Width;
			int height = nameToken.Height;
			int[] sum = new int[3];
			do {
				int offset;
				int fractionX = 0;
				int fractionY = 0;
				this.childId.PrintCondition (ref fractionX, ref fractionY);
				// Subtracting half a pixel (128) lines the sample points up with pixel centres.
				fractionX -= parentPropStore;
				fractionY -= currentTimer;
				// Arithmetic shifts round negatives down: -10 gives column -1 and, after the mask
				// below, fraction 246; the column is then clamped to 0.
				int column = fractionX >> 8;
				int row = fractionY >> 8;
				// Each sum starts at 1 << 15, half of 65536, so the final >> 16 rounds to nearest.
				sum [0] = sum [1] = sum [2] = 1 << 15;
				fractionX &= 255;
				fractionY &= 255;
				int weight;
				int x = column;
				if (x < 0) {
					x = 0;
				} if (x >= width) {
					x = width - 1;
				} int y = row;
				if (y < 0) {
					y = 0;
				} if (y >= height) {
					y = height - 1;
				} offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				// The four weights total 65536; with fractionX 64 and fractionY 0 they are 49152,
				// 16384, 0 and 0.
				weight = ((256 - fractionX) * (256 - fractionY));
				sum [0] += weight * data [offset++];
				sum [1] += weight * data [offset++];
				sum [2] += weight * data [offset];
				x = (column + 1);
				if (x < 0) {
					x = 0;

				} if (x >= width) {
					x = width - 1;
				} offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = (fractionX * (256 - fractionY));
				sum [0] += weight * data [offset++];
				sum [1] += weight * data [offset++];
				sum [2] += weight * data [offset];

				x = column;
				if (x < 0) {
					x = 0;
				} if (x >= width) {
					x = width - 1;
				} y = (row + 1);
				if (y < 0) {
					y = 0;
				}
				if (y >= height) {
					y = height - 1;
				} offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = ((256 - fractionX) * fractionY);
				sum [0] += weight * data [offset++];
				sum [1] += weight * data [offset++];
				sum [2] += weight * data [offset];

				x = (column + 1);
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = (fractionX * fractionY);
				sum [0] += weight * data [offset++];
				sum [1] += weight * data [offset++];
				sum [2] += weight * data [offset];

				// Alpha is the opacity byte alone, since the source bytes carry no alpha.
				previousMessage [firstColor] = (this.containerEnabled << 24) + ((sum [0] >> 16) << 16) + ((sum [1] >> 16) << 8) + (sum [2] >> 16);
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
