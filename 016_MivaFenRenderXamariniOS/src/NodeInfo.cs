/*
 * Bilinearly resamples a palette-indexed image into packed ARGB ints. DeleteTreeNode turns each of
 * the four neighbours into a palette index, given the column and the bottom-up row. The R, G, B
 * and A entries from idEnabled are then blended with fixed-point weights. The blended alpha is
 * scaled by keywordsInstance with a rounding shift rather than a division.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NodeInfo : ReferenceType
	{
		/// <summary>
		/// Palette of four bytes per entry, in the order R, G, B, A; entry n starts at byte 4 * n.
		/// </summary>
		private byte[] idEnabled;

		internal NodeInfo(PdfVisualImage wrapperPosition, TreeNodeSite managerHeader, byte[] nodeAvailable, byte lineList): base(wrapperPosition,managerHeader,lineList)
		{
            // One unit per pixel; ToggleAspect in this class reads no pixel bytes, so it does not
            // use this stride.
            propStoreSet = 1;
			idEnabled = nodeAvailable;
		}

        /// <summary>
        /// Maps a column and a bottom-up row to a palette index; it returns 0 here, so without an
        /// override every sample reads the first palette entry.
        /// </summary>
        internal virtual int DeleteTreeNode(int wrapperPosition, int managerHeader)
		{
			return 0;
		}

		internal override void ToggleAspect(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, int rootManager)
		{
			lineCollection.FormatImage(nodeAvailable+logDisposed, lineList + firstCancel, rootManager);
			int width = session.Width;
			int height = session.Height;
			// One accumulator per palette channel, each reset to half of 1 << 16 for rounding.
			int[] subLocation = new int[4];
			do
			{
				int fracX = 0;
				int fracY = 0;
				lineCollection.DisableOutline(ref fracX, ref fracY);
				fracX -= activeId;
				fracY -= cancelEnabled;
				int baseX = fracX >> 8;
				int baseY = fracY >> 8;
				subLocation[0] = 32768;
				subLocation[1] = 32768;
				subLocation[2] = 32768;
				subLocation[3] = 32768;
				fracX &= 255;
				fracY &= 255;
				int paletteIndex;
				int sampleX = baseX;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = baseY;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// The row is flipped before the lookup, so DeleteTreeNode receives storage rows
				// counted from the bottom.
				paletteIndex = DeleteTreeNode(sampleX, session.Height - sampleY - 1);
				int weight = (rootWrapper - fracX) * (rootWrapper - fracY);
				// An index at or beyond idEnabled.Length / 4 makes these reads throw
				// IndexOutOfRangeException.
				subLocation[0] += weight * idEnabled[4 * paletteIndex];
				subLocation[1] += weight * idEnabled[4 * paletteIndex + 1];
				subLocation[2] += weight * idEnabled[4 * paletteIndex + 2];
				subLocation[3] += weight * idEnabled[4 * paletteIndex + 3];
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				paletteIndex = DeleteTreeNode(sampleX, session.Height - sampleY - 1);
				weight = fracX * (rootWrapper - fracY);
				subLocation[0] += weight * idEnabled[4 * paletteIndex];
				subLocation[1] += weight * idEnabled[4 * paletteIndex + 1];
				subLocation[2] += weight * idEnabled[4 * paletteIndex + 2];
				subLocation[3] += weight * idEnabled[4 * paletteIndex + 3];
				sampleX = baseX;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				sampleY = baseY + 1;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				paletteIndex = DeleteTreeNode(sampleX, session.Height - sampleY - 1);
				weight = (rootWrapper - fracX) * fracY;
				subLocation[0] += weight * idEnabled[4 * paletteIndex];
				subLocation[1] += weight * idEnabled[4 * paletteIndex + 1];
				subLocation[2] += weight * idEnabled[4 * paletteIndex + 2];
				subLocation[3] += weight * idEnabled[4 * paletteIndex + 3];
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				paletteIndex = DeleteTreeNode(sampleX, session.Height - sampleY - 1);
				weight = fracX * fracY;
				subLocation[0] += weight * idEnabled[4 * paletteIndex];
				subLocation[1] += weight * idEnabled[4 * paletteIndex + 1];
				subLocation[2] += weight * idEnabled[4 * paletteIndex + 2];
				subLocation[3] += weight * idEnabled[4 * paletteIndex + 3];
				// Alpha is (255 + blend * keywordsInstance) >> 8: blend 128 with keywordsInstance
				// 255 gives (255 + 32640) >> 8 = 128, and 255 with 255 gives 255.
				wrapperPosition[managerHeader] = ((255 + (subLocation[3] >> 16) * keywordsInstance) >> 8 << 24) + (subLocation[0] >> 16 << 16) + (subLocation[1] >> 16 << 8) + (subLocation[2] >> 16);
				managerHeader++;
				// The lineCollection returned by IncreasePlugin supplies the next position.
				lineCollection = TreeNodeSite.IncreasePlugin(lineCollection);
			}while (--rootManager > 0);
		}
	}
}
