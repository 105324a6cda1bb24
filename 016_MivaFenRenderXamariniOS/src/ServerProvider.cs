/*
 * Samples a palette-indexed bitmap by nearest neighbour. AllocateReference turns a clamped,
 * bottom-up pixel position into a palette index, and the index selects a four-byte entry from the
 * table passed to the constructor. The base version always returns index 0, so PaneList overrides
 * it to read real indexes.
 */
using MivaFen.Content;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ServerProvider : BitmapLayout
	{
		private byte[] versionInstance;

		internal ServerProvider(PdfVisualImage wrapperMap, AddinOptions rootLog, byte[] nextPath, byte windowPosition)
			: base(wrapperMap, rootLog, windowPosition)
		{
			timerHeader = 1;
			// Four bytes per entry: index 2 uses bytes 8 to 11.
			versionInstance = nextPath;
		}

		internal virtual int AllocateReference(int wrapperMap, int rootLog)
		{
			return 0;
		}

		internal override void ConnectAssistant(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, int managerPosition)
		{
			lineCollection.ShowMenu(nextPath + currentHandler, windowPosition + nextLog, managerPosition);
			int width = propStoreCollection.Width;
			int height = propStoreCollection.Height;
			do
			{
				int index;
				int x = 0;
				int y = 0;
				lineCollection.SplitComponent(ref x, ref y);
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
				// The row is flipped here, so overrides of AllocateReference receive the stored
				// row directly.
				index = AllocateReference(column, propStoreCollection.Height - row - 1);
				// Each palette entry is 4 bytes: bytes 0 to 2 become red, green and blue, and byte
				// 3, scaled by the opacity, becomes alpha.
				wrapperMap[rootLog] = (versionInstance[4 * index + 3] * currentVariable / 255 << 24) + (versionInstance[4 * index] << 16) + (versionInstance[4 * index + 1] << 8) + versionInstance[4 * index + 2];
				rootLog++;
				lineCollection = AddinOptions.CheckXmlFile(lineCollection);
				managerPosition--;
			}
			while (managerPosition > 0);
		}
	}
}
