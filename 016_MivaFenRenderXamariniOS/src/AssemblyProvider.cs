/*
 * Each call writes rootSession packed ARGB ints from index activeLock, reading the 4-byte pixel
 * nearest to each coordinate the DriveInvoker yields.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Nearest-neighbour RGBA sampler. Alpha is scaled by the global opacity.
	/// </summary>
	internal class AssemblyProvider : AddinTable
	{
		internal AssemblyProvider(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames)
			: base(previousOutput, activeLock, lastNames)
		{
			propStorePosition = 4;
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			byte[] strip = (previousAddress.ImageStream as PdfImageStream).Strips[0];
			int width = previousAddress.Width;
			int height = previousAddress.Height;
			do
			{
				int x = 0;
				int y = 0;
				variableHeader.RegisterAssembly(ref x,ref y);
				// Shifting out the low 8 bits floors the 1/256 fixed-point coordinate;
				// out-of-range results are clamped to the edge pixel.
				int column = x >> 8;
				int row = y >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are read bottom-up: with height 10, row 2 reads stored row 7.
				int offset = ((previousAddress.Height - row - 1) * width + column) * propStorePosition;
				// With opacity 128 and stored alpha 255, the output alpha is 255 * 128 / 255 =
				// 128.
				previousOutput[activeLock] = (strip[offset + 3] * outputInstance / 255 << 24) + (strip[offset] << 16) + (strip[offset + 1] << 8) + strip[offset + 2];
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
