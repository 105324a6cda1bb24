/*
 * Nearest-neighbour sampling for three-byte pixels, where the top byte of every output comes from
 * the constructor's firstVersion byte instead of from the image.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class DatabaseFactory : DatabaseHelper
	{
		internal DatabaseFactory(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte childVersion)
			: base(uriInitialized, generatorDisposed, childVersion)
		{
			managerPosition = 3;
		}

		internal override void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{
			nodeHandle.PublishPartition(
				childVersion + nodeHeader,
				previousCaption + categoryInstance,
				activeSession);
			byte[] wList = (nextColor.ImageStream as Core.PdfImageStream).Strips[0];
			int width = nextColor.Width, height = nextColor.Height, n;

			do
			{
				int tmpx = 0, tmpy = 0;

				nodeHandle.AddPackage(ref tmpx, ref tmpy);

				// AddPackage positions carry eight fraction bits, so the shift keeps the whole
				// pixel. Positions outside the image are clamped to the nearest edge.
				int xp = tmpx >> lineToken;
				int yp = tmpy >> lineToken;

				if (xp < 0)
				{
					xp = 0;
				}

				if (xp >= width)
				{
					xp = width - 1;
				}

				if (yp < 0)
				{
					yp = 0;
				}

				if (yp >= height)
				{
					yp = height - 1;
				}

				// For example, width 4, height 2, xp 1 and yp 1 give n = (0*4+1)*3 = 3, since
				// storage row 0 holds yp 1.
				n = ((nextColor.Height - yp - 1) * width + xp) * managerPosition;
				uriInitialized[generatorDisposed] = (firstVersion << 24) +
						(wList[n] << 16) +
						(wList[n + 1] << 8) + wList[n + 2];
				generatorDisposed++;
				nodeHandle = SymbolResolver.ClearView(nodeHandle);
				activeSession--;
			}
			while (activeSession > 0);
		}
	}
}
