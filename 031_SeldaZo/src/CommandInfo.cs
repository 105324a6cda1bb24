/*
 * Nearest-neighbour sampler for images stored as four bytes per pixel. For each step it reads one
 * resolver position, clamps it to the image and packs that pixel's bytes into an int.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class CommandInfo : DatabaseHelper
	{
		internal CommandInfo(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte childVersion) : base(uriInitialized, generatorDisposed, childVersion)
		{
			this.managerPosition = 4;
		}

		/// <summary>
		/// Writes activeSession packed values into uriInitialized, starting at index
		/// generatorDisposed. Because the loop is a do-while, it writes at least one value even
		/// when the count is zero.
		/// </summary>
		internal override void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{
			this.nodeHandle.PublishPartition(
				childVersion + this.nodeHeader,
				previousCaption + this.categoryInstance,
				activeSession);
			byte[] wList = (this.nextColor.ImageStream as Core.PdfImageStream).Strips[0];
			int width = this.nextColor.Width, height = this.nextColor.Height;

			do
			{
				int n;
				int tmpx = 0, tmpy = 0;

				this.nodeHandle.AddPackage(ref tmpx, ref tmpy);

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

				// Rows are read bottom-up. For example, width 10, height 5, xp 3 and yp 0 give n =
				// (4*10+3)*4 = 172.
				n = ((this.nextColor.Height - yp - 1) * width + xp) * this.managerPosition;
				// Byte 3 becomes the top byte, and bytes 0, 1 and 2 fill the three bytes below it.
				uriInitialized[generatorDisposed] = (wList[n + 3] << 24) + (wList[n] << 16) + (wList[n + 1] << 8) + wList[n + 2];
				generatorDisposed++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
				activeSession--;
			}
			while (activeSession > 0);
		}
	}
}
