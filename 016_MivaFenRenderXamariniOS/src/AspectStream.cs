/*
 * Bilinearly resamples a 4-byte-per-pixel image from the first strip of the session's image stream
 * into a span of packed ARGB ints. For each output pixel it reads a fixed-point source position
 * with 8 fractional bits from lineCollection. It weights the four neighbouring pixels by their
 * fractional distances and scales the blended alpha by keywordsInstance. When a second
 * ReferenceType is given, that sampler runs first over the same span into a scratch buffer, and
 * its low byte then replaces the alpha of every written pixel.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectStream : ReferenceType
	{
		/// <summary>
		/// Optional second sampler; when it is non-null, its output overrides the alpha channel
		/// after the main loop.
		/// </summary>
		private ReferenceType categoryID;

        internal AspectStream(PdfVisualImage wrapperPosition, TreeNodeSite managerHeader, byte nodeAvailable, ReferenceType lineList): base(wrapperPosition,managerHeader,nodeAvailable)
		{
            // Four bytes per source pixel, the stride used in every offset calculation.
            propStoreSet = 4;
			categoryID = lineList;
		}

		internal override void ToggleAspect(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, int rootManager)
		{
			lineCollection.FormatImage(nodeAvailable+logDisposed, lineList + firstCancel, rootManager);
			byte[] pixels = (session.ImageStream as PdfImageStream).Strips[0];
            int width = session.Width;
			int height = session.Height;
			int[] subLocation = new int[4];
			int[] maskValues = new int[rootManager];
			int offset;
			// Saved because managerHeader is advanced in the loop, but the mask pass must rewrite
			// the same span.
			int startIndex = managerHeader;
			if (categoryID != null)
			{
				// Runs before the loop counts rootManager down, so the mask sampler sees the full
				// span length and the same start coordinates.
				categoryID.ToggleAspect(maskValues, 0, nodeAvailable, lineList, rootManager);
			}
			// This is a do-while, so one pixel is written even when rootManager is 0 or less.
			do
			{
				int fracX = 0;
				int fracY = 0;
				lineCollection.DisableOutline(ref fracX, ref fracY);
				fracX -= activeId;
				fracY -= cancelEnabled;
				// With fracX of 896 after subtracting activeId, baseX is 3 and the masked fraction
				// is 128. The arithmetic shift floors negatives, so -1 gives baseX -1, which is
				// then clamped to 0.
				int baseX = fracX >> 8;
				int baseY = fracY >> 8;
				// 32768 is half of 1 << 16, so the later >> 16 rounds each channel to nearest
				// instead of truncating.
				subLocation[0] = 32768;
				subLocation[1] = 32768;
				subLocation[2] = 32768;
				subLocation[3] = 32768;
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
				// Rows are addressed from the bottom: image row sampleY is stored at row Height -
				// sampleY - 1.
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				// Each weight is a product of a fraction or its complement against rootWrapper, so
				// the four always sum to rootWrapper squared.
				weight = (rootWrapper - fracX) * (rootWrapper - fracY);
				// A neighbour with alpha 0 adds a full 255 to red, green and blue and nothing to
				// alpha, so blending next to transparent pixels moves toward white rather than
				// black.
				if (pixels[offset + 3] == 0)
				{
					subLocation[0] += weight * 255;
					subLocation[1] += weight * 255;
					subLocation[2] += weight * 255;
				}
				else
				{
					subLocation[0] += weight * pixels[offset++];
					subLocation[1] += weight * pixels[offset++];
					subLocation[2] += weight * pixels[offset++];
					subLocation[3] += weight * pixels[offset];
				}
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
				if (pixels[offset + 3] == 0)
				{
					subLocation[0] += weight * 255;
					subLocation[1] += weight * 255;
					subLocation[2] += weight * 255;
				}
				else
				{
					subLocation[0] += weight * pixels[offset++];
					subLocation[1] += weight * pixels[offset++];
					subLocation[2] += weight * pixels[offset++];
					subLocation[3] += weight * pixels[offset];
				}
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
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				weight = (rootWrapper - fracX) * fracY;
				if (pixels[offset + 3] == 0)
				{
					subLocation[0] += weight * 255;
					subLocation[1] += weight * 255;
					subLocation[2] += weight * 255;
				}
				else
				{
					subLocation[0] += weight * pixels[offset++];
					subLocation[1] += weight * pixels[offset++];
					subLocation[2] += weight * pixels[offset++];
					subLocation[3] += weight * pixels[offset];
				}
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
				if (pixels[offset + 3] == 0)
				{
					subLocation[0] += weight * 255;
					subLocation[1] += weight * 255;
					subLocation[2] += weight * 255;
				}
				else
				{
					subLocation[0] += weight * pixels[offset++];
					subLocation[1] += weight * pixels[offset++];
					subLocation[2] += weight * pixels[offset++];
					subLocation[3] += weight * pixels[offset];
				}
				// Alpha is the rounded blend times keywordsInstance divided by 255, so with
				// keywordsInstance 255 the blended alpha passes through unchanged.
				wrapperPosition[managerHeader] = ((subLocation[3] >> 16) * keywordsInstance / 255 << 24) + (subLocation[0] >> 16 << 16) + (subLocation[1] >> 16 << 8) + (subLocation[2] >> 16);
				managerHeader++;
				// The lineCollection returned by IncreasePlugin supplies the next DisableOutline
				// position.
				lineCollection = TreeNodeSite.IncreasePlugin(lineCollection);
			}while (--rootManager > 0);
			if (categoryID != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// Keeps the colour bits and sets alpha from the mask's low byte: mask 255 with
					// keywordsInstance 255 gives (65025 + 255) >> 8 = 255.
					wrapperPosition[startIndex + i] = (wrapperPosition[startIndex + i] & 0xFFFFFF) + (((maskValues[i] & 0xFF) * keywordsInstance + 255) >> 8 << 24);
				}
			}
		}
	}
}
