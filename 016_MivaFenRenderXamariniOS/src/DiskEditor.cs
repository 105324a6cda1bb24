using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Nearest-neighbour palette sampler. There is no half-pixel shift, and the alpha is scaled by
	/// the opacity.
	/// </summary>
	internal class DiskEditor : AddinTable
	{
		private byte[] nameAvailable;

		internal DiskEditor(PdfVisualImage previousOutput, DriveInvoker activeLock, byte[] lastNames, byte firstColor)
			: base(previousOutput, activeLock, firstColor)
		{
			propStorePosition = 1;
			nameAvailable = lastNames;
		}

		/// <summary>
		/// Returns index 0 unless a subclass overrides this.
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
			do
			{
				int x = 0;
				int y = 0;
				variableHeader.RegisterAssembly(ref x, ref y);

				// The 8.8 coordinate is truncated to the containing pixel.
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
				// The row is flipped because the data is stored bottom-up.
				int paletteIndex = CloseContext(column, previousAddress.Height - row - 1);

				// Palette bytes are in R, G, B, A order and are repacked as ARGB. The alpha is
				// scaled by the opacity.
				previousOutput[activeLock] = (nameAvailable[4 * paletteIndex + 3] * outputInstance / 255 << 24) + (nameAvailable[4 * paletteIndex] << 16) + (nameAvailable[4 * paletteIndex + 1] << 8) + nameAvailable[4 * paletteIndex + 2];

				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
