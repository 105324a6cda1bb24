/*
 * Samples the first strip of a PDF image into packed pixels. PackageInfo returns single bytes read
 * through the palette. MemoryProvider and DialogSet fill runs of ints from three-byte pixels:
 * MemoryProvider blends four neighbours bilinearly and DialogSet takes the nearest pixel. Both
 * read source positions in 8.8 fixed point from syncObjectSet, advance it with
 * ComponentService.DetachAction after each pixel, clamp to the image edge and read rows bottom-up.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class PackageInfo : XmlFileSettings
	{
		internal PackageInfo(PdfVisualImage propStoreAvailable, ComponentService handlerEnabled, byte logDisposed)
			: base(propStoreAvailable, handlerEnabled, propStoreAvailable.Palette, logDisposed)
		{
			rootWrapper = 1;
		}

		internal override int ProcessVector(int propStoreAvailable, int handlerEnabled)
		{
			// Rows are width bytes long, so the byte for (propStoreAvailable, handlerEnabled) sits
			// at row*width+column. Unlike the three-byte samplers, this read does not flip the
			// row.
			return ((rootVersion.ImageStream as PdfImageStream).Strips[0][(handlerEnabled * rootVersion.Width) + propStoreAvailable]);
		}
	}

	internal class MemoryProvider : MenuItemTree
	{
		internal MemoryProvider(PdfVisualImage propStoreAvailable, ComponentService handlerEnabled, byte logDisposed)
			: base(propStoreAvailable, handlerEnabled, logDisposed)
		{
			rootWrapper = 3;
		}

		internal override void ExitTreeNode(int[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, int rootSession)
		{
			// Sets up syncObjectSet from the start coordinates shifted by lockList and
			// valuesInitialized, plus the run length. Output goes into propStoreAvailable starting
			// at index handlerEnabled.
			syncObjectSet.FindMenuItem((logDisposed + lockList), (colorHandle + valuesInitialized), rootSession);

			var plane = (rootVersion.ImageStream as PdfImageStream).Strips[0];

			int width = rootVersion.Width;
			int height = rootVersion.Height;

			var weightAdjust = new int[3];
			do
			{
				int p, q;
				int srcOffset;
				int x, y;
				int weight;

				byte[] src = plane;

				x = y = 0;
				syncObjectSet.DisconnectConnection(ref x, ref y);

				x -= firstId;
				y -= linePosition;

				p = (int)(x >> 8);
				q = (int)(y >> 8);

				// Each channel starts at 32768, half of the 65536 divisor, so the final >>16
				// rounds to nearest instead of truncating.
				weightAdjust[0] = weightAdjust[1] = weightAdjust[2] = 32768;

				// The high bits give the integer pixel p,q and the low byte gives the fraction
				// inside it. Example: x = 0x0340 gives p 3 and fraction 0x40.
				x &= 0xFF;
				y &= 0xFF;

				{
					int i, j;

					i = p;
					if (i < 0)
						i = 0;
					if (i >= width)
						i = width - 1;
					j = q;
					if (j < 0)
						j = 0;
					if (j >= height)
						j = height - 1;

					// Row j counts from the top but the strip is stored bottom-up, hence Height -
					// j - 1. Each pixel takes rootWrapper (3) bytes.
					srcOffset = ((((rootVersion.Height - j - 1) * width) + i) * rootWrapper);

					// Each corner weight pairs a fraction or its complement against optionsLength,
					// so the top-left pixel dominates when both fractions are small.
					weight = (optionsLength - x) * (optionsLength - y);

					weightAdjust[0] += weight * src[srcOffset++];
					weightAdjust[1] += weight * src[srcOffset++];
					weightAdjust[2] += weight * src[srcOffset];
				}

				{
					int i, j;

					i = p + 1;
					if (i < 0)
						i = 0;
					if (i >= width)
						i = width - 1;
					j = q;
					if (j < 0)
						j = 0;
					if (j >= height)
						j = height - 1;

					srcOffset = ((((rootVersion.Height - j - 1) * width) + i) * rootWrapper);

					weight = x * (optionsLength - y);

					weightAdjust[0] += weight * src[srcOffset++];
					weightAdjust[1] += weight * src[srcOffset++];
					weightAdjust[2] += weight * src[srcOffset];

				}
				{
					int i, j;

					i = p;
					if (i < 0)
						i = 0;
					if (i >= width)
						i = width - 1;
					j = q + 1;
					if (j < 0)
						j = 0;
					if (j >= height)
						j = height - 1;
					if (j >= height)
						j = height - 1;

					srcOffset = ((((rootVersion.Height - j - 1) * width) + i) * rootWrapper);

					weight = (optionsLength - x) * y;

					weightAdjust[0] += weight * src[srcOffset++];
					weightAdjust[1] += weight * src[srcOffset++];
					weightAdjust[2] += weight * src[srcOffset];
				}
				{
					int i, j;

					i = p + 1;
					if (i < 0)
						i = 0;
					if (i >= width)
						i = width - 1;

					j = q + 1;
					if (j < 0)
						j = 0;

					if (j >= height)
						j = height - 1;

					srcOffset = ((((rootVersion.Height - j - 1) * width) + i) * rootWrapper);

					weight = x * y;

					weightAdjust[0] += weight * src[srcOffset++];
					weightAdjust[1] += weight * src[srcOffset++];
					weightAdjust[2] += weight * src[srcOffset];
				}

				// Packs activeColor into the top byte and places the three channels below it after
				// dropping their 16 fixed-point bits.
				propStoreAvailable[handlerEnabled] = ((activeColor << 24) + ((weightAdjust[0] >> 16) << 16) + ((weightAdjust[1] >> 16) << 8) + (weightAdjust[2] >> 16));

				handlerEnabled++;

				syncObjectSet = ComponentService.DetachAction(syncObjectSet);

				// The do-while writes at least one pixel even when rootSession starts at zero or
				// below.
				rootSession--;

			} while (rootSession > 0);
		}
	}

	internal class DialogSet : MenuItemTree
	{
		internal DialogSet(PdfVisualImage propStoreAvailable, ComponentService handlerEnabled, byte logDisposed)
			: base(propStoreAvailable, handlerEnabled, logDisposed)
		{
			rootWrapper = 3;
		}

		internal override void ExitTreeNode(int[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, int rootSession)
		{
			syncObjectSet.FindMenuItem((logDisposed + lockList), (colorHandle + valuesInitialized), rootSession);

			var plane = (rootVersion.ImageStream as PdfImageStream).Strips[0];

			int width = rootVersion.Width;
			int height = rootVersion.Height;

			do
			{
				int srcOffset;
				int x, y;

				byte[] src = plane;

				x = y = 0;
				syncObjectSet.DisconnectConnection(ref x, ref y);

				// Only the integer pixel is used here; the fraction is dropped and the pixel is
				// clamped to the image.
				int tX = x >> 8;
				int tY = y >> 8;

				if (tX < 0)
					tX = 0;

				if (tX >= width)
					tX = width - 1;

				if (tY < 0)
					tY = 0;

				if (tY >= height)
					tY = height - 1;

				srcOffset = (((rootVersion.Height - tY - 1) * width) + tX) * rootWrapper;

				propStoreAvailable[handlerEnabled] = ((activeColor << 24) + (src[srcOffset] << 16) + (src[srcOffset + 1] << 8) + (src[srcOffset + 2]));

				handlerEnabled++;

				syncObjectSet = ComponentService.DetachAction(syncObjectSet);

				rootSession--;

			} while (rootSession > 0);
		}
	}
}
