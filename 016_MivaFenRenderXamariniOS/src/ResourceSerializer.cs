/*
 * Nearest-neighbour resampling of a palette-indexed image. Each output position is truncated to
 * whole source pixels and clamped, and DeleteTreeNode maps it to a palette index. That entry's
 * four bytes in idEnabled become the packed output.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ResourceSerializer: ReferenceType
	{
		private byte[] idEnabled;

        internal ResourceSerializer(PdfVisualImage wrapperPosition, TreeNodeSite managerHeader, byte[] nodeAvailable, byte lineList): base(wrapperPosition,managerHeader,lineList)
		{
            propStoreSet = 1;
			idEnabled = nodeAvailable;
		}

        /// <summary>
        /// Returns 0 here, so without an override every output pixel takes the first palette entry.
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
			do
			{
				int paletteIndex;
				int x = 0;
				int y = 0;
				lineCollection.DisableOutline(ref x, ref y);
				int sampleX = x >> 8;
				int sampleY = y >> 8;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// The row passed in is counted from the bottom. An index at or beyond
				// idEnabled.Length / 4 makes the reads below throw.
				paletteIndex = DeleteTreeNode(sampleX, session.Height - sampleY - 1);
				// Packs the palette entry as ARGB from bytes stored R, G, B, A, the alpha scaled
				// by the opacity.
				wrapperPosition[managerHeader] = (idEnabled[4 * paletteIndex + 3] * keywordsInstance / 255 << 24) + (idEnabled[4 * paletteIndex] << 16) + (idEnabled[4 * paletteIndex + 1] << 8) + idEnabled[4 * paletteIndex + 2];
				managerHeader++;
				lineCollection = TreeNodeSite.IncreasePlugin(lineCollection);
			}while (--rootManager > 0);
		}
	}
}
