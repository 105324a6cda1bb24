/*
 * Samples an RGB image stored three bytes per pixel by nearest neighbour and writes packed ARGB
 * values whose alpha is the opacity byte. RegisterToolbox sets up the coordinate mapper for the
 * span. For each pixel it then drops the 8 fractional bits of the source position, clamps the
 * position to the image and reads that pixel with its row flipped.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class MenuOptions : PageEditor
	{
		internal MenuOptions (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte generatorList)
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
			do {
				int offset;
				int fixedX = 0;
				int fixedY = 0;
				this.childId.PrintCondition (ref fixedX, ref fixedY);
				int x = fixedX >> 8;
				int y = fixedY >> 8;
				if (x < 0) {
					x = 0;
				} if (x >= width) {
					x = width - 1;
				} if (y < 0) {
					y = 0;
				}
				if (y >= height) {
					y = height - 1;
				}
				// Row y is read at stored row Height - y - 1.
				offset = ((((nameToken.Height - y - 1) * width) + x) * this.uriHeader);
				previousMessage [firstColor] = (this.containerEnabled << 24) + (data [offset] << 16) + (data [offset + 1] << 8) + data [offset + 2];
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
