/*
 * Bilinearly samples an RGBA image stored four bytes per pixel and writes packed ARGB values,
 * optionally taking alpha from another sampler instead. When parentWindow is set, RegisterToolbox
 * first has it render the same span into a separate mask buffer. It then samples the image pixel
 * by pixel. Finally it replaces each written pixel's alpha with the low byte of the matching mask
 * entry, scaled by opacity.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class StreamScope : PageEditor
	{
		/// <summary>
		/// Optional sampler whose output for the same span supplies the alpha; null keeps the
		/// image's own alpha.
		/// </summary>
		private PageEditor parentWindow;

		internal StreamScope (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte generatorList, PageEditor queryInstance)
			: base (previousMessage, firstColor, generatorList)
		{
			this.uriHeader = 4;
			this.parentWindow = queryInstance;
		}

		internal override void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
			this.childId.SearchClient (generatorList + currentQuery, queryInstance + uriDisposed, nextCategory);
			byte[] data = (nameToken.ImageStream as PdfImageStream).Strips [0];
			int width = nameToken.Width;
			int height = nameToken.Height;
			int[] sum = new int[4];
			// Sized from the pixel count before the loop decrements it; start records the first
			// output slot, since firstColor advances.
			int[] mask = new int[nextCategory];
			int offset;
			int start = firstColor;
			if (this.parentWindow != null) {
				// The mask is rendered before the main loop, starting at index 0 with the same
				// span coordinates.
				this.parentWindow.RegisterToolbox (mask, 0, generatorList, queryInstance, nextCategory);
			}
			do {
				int fractionX = 0;
				int fractionY = 0;
				this.childId.PrintCondition (ref fractionX, ref fractionY);
				fractionX -= parentPropStore;
				fractionY -= currentTimer;
				int column = fractionX >> 8;
				int row = fractionY >> 8;
				// Sums start at 1 << 15 so that >> 16 rounds to nearest.
				sum [0] = sum [1] = sum [2] = sum [3] = 1 << 15;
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
				weight = ((256 - fractionX) * (256 - fractionY));
				// A pixel with zero alpha adds white and no alpha, so its stored colour bytes are
				// ignored.
				if (data [offset + 3] == 0) {
					sum [0] += weight * 255;
					sum [1] += weight * 255;
					sum [2] += weight * 255;
				} else {
					sum [0] += weight * data [offset++];
					sum [1] += weight * data [offset++];
					sum [2] += weight * data [offset++];
					sum [3] += weight * data [offset];
				}

				x = (column + 1);
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = (fractionX * (256 - fractionY));
				if (data [offset + 3] == 0) {
					sum [0] += weight * 255;
					sum [1] += weight * 255;
					sum [2] += weight * 255;
				} else {
					sum [0] += weight * data [offset++];
					sum [1] += weight * data [offset++];
					sum [2] += weight * data [offset++];
					sum [3] += weight * data [offset];
				}

				x = column;
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				y = (row + 1);
				if (y < 0) {
					y = 0;
				}
				if (y >= height) {
					y = height - 1;
				}
				offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = ((256 - fractionX) * fractionY);
				if (data [offset + 3] == 0) {
					sum [0] += weight * 255;
					sum [1] += weight * 255;
					sum [2] += weight * 255;
				} else {
					sum [0] += weight * data [offset++];
					sum [1] += weight * data [offset++];
					sum [2] += weight * data [offset++];
					sum [3] += weight * data [offset];
				}

				x = (column + 1);
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				weight = (fractionX * fractionY);
				if (data [offset + 3] == 0) {
					sum [0] += weight * 255;
					sum [1] += weight * 255;
					sum [2] += weight * 255;
				} else {
					sum [0] += weight * data [offset++];
					sum [1] += weight * data [offset++];
					sum [2] += weight * data [offset++];
					sum [3] += weight * data [offset];
				}

				// Blended alpha is scaled by opacity / 255; full alpha with opacity 128 gives 255
				// * 128 / 255 = 128.
				previousMessage [firstColor] = (((sum [3] >> 16) * this.containerEnabled / 255) << 24) + ((sum [0] >> 16) << 16) + ((sum [1] >> 16) << 8) + (sum [2] >> 16);
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
			if (this.parentWindow != null) {
				for (int index = 0; index < mask.Length; index++) {
					// Keeps the low 24 colour bits and puts the mask's lowest byte in as alpha;
					// mask 255 with opacity 255 gives (65025 + 255) >> 8 = 255.
					previousMessage [start + index] = (previousMessage [start + index] & 16777215) + ((((mask [index] & 255) * this.containerEnabled) + 255) >> 8 << 24);
				}
			}
		}
	}
}
