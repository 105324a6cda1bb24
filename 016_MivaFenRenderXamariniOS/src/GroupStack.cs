/*
 * Bilinearly resamples a 3-byte-per-pixel image from the first strip of the session's image stream
 * into packed ints. It uses the same fixed-point positions, bottom-up row addressing and
 * four-neighbour weighting as the 4-byte sampler. No alpha is read from the source, so every
 * written pixel takes keywordsInstance as its top byte.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class GroupStack: ReferenceType
	{
        internal GroupStack(PdfVisualImage wrapperPosition, TreeNodeSite managerHeader, byte nodeAvailable): base(wrapperPosition,managerHeader,nodeAvailable)
		{
			// Three bytes per pixel, the stride for each offset.
			propStoreSet = 3;
		}

		internal override void ToggleAspect(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, int rootManager)
		{
			lineCollection.FormatImage(nodeAvailable+logDisposed, lineList + firstCancel, rootManager);
			byte[] pixels = (session.ImageStream as PdfImageStream).Strips[0];
            int width = session.Width;
			int height = session.Height;
			int[] subLocation = new int[3];
			do
			{
				int offset;
				int fracX = 0;
				int fracY = 0;
				// Fills fracX and fracY with the current source position, 8 fractional bits each,
				// before the activeId and cancelEnabled offsets are subtracted.
				lineCollection.DisableOutline(ref fracX, ref fracY);
				fracX -= activeId;
				fracY -= cancelEnabled;
				int baseX = fracX >> 8;
				int baseY = fracY >> 8;
				// Starting at half of 1 << 16 makes the final >> 16 round to nearest.
				subLocation[0] = 32768;
				subLocation[1] = 32768;
				subLocation[2] = 32768;
				fracX &= 255;
				fracY &= 255;
				int weight;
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
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				// For fracX 64 and fracY 0, only the upper row counts: this pixel gets
				// (rootWrapper - 64) * rootWrapper, its right neighbour 64 * rootWrapper, and both
				// lower weights are 0.
				weight = (rootWrapper - fracX) * (rootWrapper - fracY);
				subLocation[0] += weight * pixels[offset++];
				subLocation[1] += weight * pixels[offset++];
				subLocation[2] += weight * pixels[offset];
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				weight = fracX * (rootWrapper - fracY);
				subLocation[0] += weight * pixels[offset++];
				subLocation[1] += weight * pixels[offset++];
				subLocation[2] += weight * pixels[offset];
				sampleX = baseX;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				// The lower row is clamped as well, so at the bottom edge both rows read the last
				// row.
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
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				weight = (rootWrapper - fracX) * fracY;
				subLocation[0] += weight * pixels[offset++];
				subLocation[1] += weight * pixels[offset++];
				subLocation[2] += weight * pixels[offset];
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				weight = fracX * fracY;
				subLocation[0] += weight * pixels[offset++];
				subLocation[1] += weight * pixels[offset++];
				subLocation[2] += weight * pixels[offset];
				// The top byte is keywordsInstance itself, unscaled; the three channels are the
				// rounded blends.
				wrapperPosition[managerHeader] = (keywordsInstance << 24) + (subLocation[0] >> 16 << 16) + (subLocation[1] >> 16 << 8) + (subLocation[2] >> 16);
				managerHeader++;
				// The lineCollection returned by IncreasePlugin supplies the next position.
				lineCollection = TreeNodeSite.IncreasePlugin(lineCollection);
			}while (--rootManager > 0);
		}
	}
}
