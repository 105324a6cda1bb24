/*
 * Bilinearly samples a palette-indexed image and writes packed ARGB values. For each destination
 * pixel, RegisterToolbox reads the fixed-point source position and moves it back half a pixel. It
 * clamps the four neighbouring positions to the image, gets each palette index from the
 * overridable RegisterToolbar and blends the four RGBA palette entries with weights that total
 * 65536. The RegisterToolbar here returns 0; subclasses decode the real indices.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	class IconEventArgs : PageEditor
	{
		/// <summary>
		/// Palette of four bytes per entry in R, G, B, A order, read at 4 * index.
		/// </summary>
		private byte[] keywordsID;

		internal IconEventArgs (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte[] generatorList, byte queryInstance)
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
			int[] sum = new int[4];
			do {
				int index;
				int fractionX = 0;
				int fractionY = 0;
				this.childId.PrintCondition (ref fractionX, ref fractionY);
				fractionX -= parentPropStore;
				fractionY -= currentTimer;
				int column = fractionX >> 8;
				int row = fractionY >> 8;
				// Sums start at 1 << 15 so that the later >> 16 rounds to nearest.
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
				} index = RegisterToolbar (x, nameToken.Height - y - 1);
				weight = ((256 - fractionX) * (256 - fractionY));
				sum [0] += weight * keywordsID [4 * index + 0];
				sum [1] += weight * keywordsID [4 * index + 1];
				sum [2] += weight * keywordsID [4 * index + 2];
				sum [3] += weight * keywordsID [4 * index + 3];

				// The right neighbour keeps the row clamped above.
				x = (column + 1);
				if (x < 0) {
					x = 0;

				} if (x >= width) {
					x = width - 1;
				} index = RegisterToolbar (x, nameToken.Height - y - 1);
				// With fractionX 64 and fractionY 0, this weight is 16384, a quarter of the total.
				weight = (fractionX * (256 - fractionY));
				sum [0] += weight * keywordsID [4 * index + 0];
				sum [1] += weight * keywordsID [4 * index + 1];
				sum [2] += weight * keywordsID [4 * index + 2];
				sum [3] += weight * keywordsID [4 * index + 3];

				x = column;
				if (x < 0) {
					x = 0;
				} if (x >= width) {
					x = width - 1;
				} y = (row + 1);
				if (y < 0) {
					y = 0;
				} if (y >= height) {
					y = height - 1;
				} index = RegisterToolbar (x, nameToken.Height - y - 1);
				weight = ((256 - fractionX) * fractionY);
				sum [0] += weight * keywordsID [4 * index + 0];
				sum [1] += weight * keywordsID [4 * index + 1];
				sum [2] += weight * keywordsID [4 * index + 2];
				sum [3] += weight * keywordsID [4 * index + 3];

				x = (column + 1);
				if (x < 0) {
					x = 0;
				}
				if (x >= width) {
					x = width - 1;
				}
				index = RegisterToolbar (x, nameToken.Height - y - 1);
				weight = (fractionX * fractionY);
				sum [0] += weight * keywordsID [4 * index + 0];
				sum [1] += weight * keywordsID [4 * index + 1];
				sum [2] += weight * keywordsID [4 * index + 2];
				sum [3] += weight * keywordsID [4 * index + 3];

				// Palette alpha is scaled by the opacity byte; 255 and 255 give (255 + 65025) >> 8
				// = 255, and opacity 0 gives 0.
				int alpha = ((255 + (sum [3] >> 16) * this.containerEnabled) >> 8) << 24;
				previousMessage [firstColor] = alpha + ((sum [0] >> 16) << 16) + ((sum [1] >> 16) << 8) + (sum [2] >> 16);
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
