/*
 * Samples a palette-indexed image by nearest neighbour and writes one packed ARGB value per
 * destination pixel. RegisterToolbox sets up the coordinate mapper for the span. For each pixel it
 * then reads the fixed-point source position, clamps it to the image, gets a palette index from
 * the overridable RegisterToolbar and builds the colour from that palette entry. The
 * RegisterToolbar here returns 0, so subclasses supply the real index.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	class ActionResolver : PageEditor
	{
		private byte[] keywordsID;

		internal ActionResolver (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte[] generatorList, byte queryInstance)
			: base (previousMessage, firstColor, queryInstance)
		{
			this.uriHeader = 1;
			this.keywordsID = generatorList;
		}

		internal virtual int RegisterToolbar (int previousMessage, int firstColor)
		{
			return 0;
		}

		internal override void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
			this.childId.SearchClient (generatorList + currentQuery, queryInstance + uriDisposed, nextCategory);
			int width = nameToken.Width;
			int height = nameToken.Height;
			do {
				int index;
				int fixedX = 0;
				int fixedY = 0;
				this.childId.PrintCondition (ref fixedX, ref fixedY);
				// Dropping the low 8 fractional bits gives the whole source pixel; 2690 >> 8 = 10.
				int x = fixedX >> 8;
				int y = fixedY >> 8;
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				if (y < 0) {
					y = 0;
				}
				if (y >= height) {
					y = height - 1;
				}
				// The row is passed flipped, so y = 0 reads stored row Height - 1.
				index = RegisterToolbar (x, nameToken.Height - y - 1);
				// Palette bytes are R, G, B, A; alpha comes from the palette entry scaled by the
				// opacity.
				previousMessage [firstColor] = (keywordsID [4 * index + 3] * this.containerEnabled / 255 << 24) + (keywordsID [4 * index + 0] << 16) + (keywordsID [4 * index + 1] << 8) + keywordsID [4 * index + 2];
				++firstColor;

				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
