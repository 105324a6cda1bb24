/*
 * Bilinear sampler for palette-indexed images: subclasses supply CloseContext to turn a column and
 * stored row into a palette index, and each of the four neighbouring indices selects four R, G, B,
 * A palette bytes. The weighted sums are rounded and packed as ARGB with alpha scaled by opacity.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileOptions : AddinTable
	{
		private byte[] nameAvailable;

		internal TextFileOptions(PdfVisualImage previousOutput, DriveInvoker activeLock, byte[] lastNames, byte firstColor)
			: base(previousOutput, activeLock, firstColor)
		{
			propStorePosition = 1;
			nameAvailable = lastNames;
		}

		/// <summary>
		/// Returns palette index 0 here; ClearSymbol has already clamped the column to the image
		/// and flipped the row to stored order.
		/// </summary>
		internal virtual int CloseContext(int previousOutput, int activeLock)
		{
			return 0;
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			int width = previousAddress.Width;
			int height = previousAddress.Height;
			int[] sums = new int[4];
			do
			{
				int x = 0;
				int y = 0;
				variableHeader.RegisterAssembly(ref x, ref y);
				// Moving back 128, half a pixel in 1/256 units, centres the 2x2 footprint: x = 384
				// becomes 256, which is column 1 with fraction 0, so only pixel 1 is weighted.
				x -= windowMap;
				y -= previousFont;
				int column = x >> 8;
				int row = y >> 8;
				// Sums start at 32768, half of 65536, so the final >> 16 rounds; the four weights
				// total 65536, so no channel can exceed 255.
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
				x &= 255;
				y &= 255;
				int paletteIndex;
				int sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = row;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				paletteIndex = CloseContext(sampleX, previousAddress.Height - sampleY - 1);
				// With fractions x = 128, y = 128, each of the four taps gets 128 * 128 = 16384, a
				// quarter of the total.
				int weight = (sessionInitialized - x) * (sessionInitialized - y);
				sums[0] += weight * nameAvailable[4 * paletteIndex];
				sums[1] += weight * nameAvailable[4 * paletteIndex + 1];
				sums[2] += weight * nameAvailable[4 * paletteIndex + 2];
				sums[3] += weight * nameAvailable[4 * paletteIndex + 3];
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				paletteIndex = CloseContext(sampleX, previousAddress.Height - sampleY - 1);
				weight = x * (sessionInitialized - y);
				sums[0] += weight * nameAvailable[4 * paletteIndex];
				sums[1] += weight * nameAvailable[4 * paletteIndex + 1];
				sums[2] += weight * nameAvailable[4 * paletteIndex + 2];
				sums[3] += weight * nameAvailable[4 * paletteIndex + 3];
				sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				sampleY = row + 1;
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
				paletteIndex = CloseContext(sampleX, previousAddress.Height - sampleY - 1);
				weight = (sessionInitialized - x) * y;
				sums[0] += weight * nameAvailable[4 * paletteIndex];
				sums[1] += weight * nameAvailable[4 * paletteIndex + 1];
				sums[2] += weight * nameAvailable[4 * paletteIndex + 2];
				sums[3] += weight * nameAvailable[4 * paletteIndex + 3];
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				paletteIndex = CloseContext(sampleX, previousAddress.Height - sampleY - 1);
				weight = x * y;
				sums[0] += weight * nameAvailable[4 * paletteIndex];
				sums[1] += weight * nameAvailable[4 * paletteIndex + 1];
				sums[2] += weight * nameAvailable[4 * paletteIndex + 2];
				sums[3] += weight * nameAvailable[4 * paletteIndex + 3];
				// Adding 255 before >> 8 rounds the opacity scaling: alpha 255 with opacity 255
				// gives (255 + 65025) >> 8 = 255.
				previousOutput[activeLock] = (sessionInitialized - 1 + (sums[3] >> 16) * outputInstance >> 8 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
